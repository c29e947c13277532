/*
 * Reads a license code and an installation date from the machine registry under a path built from
 * the application, version and module. From these it derives the license type, expiry and state.
 * Check runs the three steps in order. If the result is not active and the module is not
 * FullModule, Check repeats them for FullModule and adopts that result.
 */
using System;

using License;

namespace UserPC
{
	public class LicenseReader : Apka
	{
		private LicTypes _lictype;
		private LicenseStateComponent _licstate;
		private TimeLicComponent _licexpiration;
		private CodeComponent _code;

		private DateTime _instalationDate;

		/// <summary>
		/// Unknown type and state with an unlimited expiry remain in place if the registry reads
		/// fail.
		/// </summary>
		public LicenseReader(Apka app) : base(app)
		{
			_licstate	= new UnKnownState();
			_code		= new CodeComponent();
			_lictype	= new LicUnknown();
			_licexpiration = new UnlimitedLic();
		}


		public LicTypes GetLicType() { return _lictype; }
		public LicenseStateComponent GetState() { return _licstate; }
		public TimeLicComponent GetExpirationDate() { return _licexpiration; }
		public CodeComponent GetCode() { return _code; }


		public void Check()
		{
			readTheCode();

			readInstalationDate();

			encodeLic();

			if (_licstate.IsActive()) return;
			if (_module is FullModule) return;

			// The nested reader retries with FullModule, and the recursion ends because a
			// FullModule reader returns at the check above.
			LicenseReader others = new LicenseReader(this);
			others._module = new FullModule();
			others.Check();

			_lictype = others._lictype;
			_licstate = others._licstate;
			_licexpiration = others._licexpiration;
			_code = others._code;

		}


		void readTheCode()
		{
			try
			{
				// Any read failure, including a missing key, is printed and leaves the current
				// code unchanged.
				string code = Rejestr.Read(getRegPath(), "c");
				_code = new CodeComponent(code);
			}
			catch (Exception e)
			{
				System.Console.WriteLine(e.Message);
			}
		}

		private LicenseStateComponent GetLicState() { return _licstate; }
		private TimeLicComponent GetTimeLic() { return _licexpiration; }

		private string getRegPath()
		{
			string path = "SOFTWARE\\Kestrelsoft\\" + _app.ToString() + "\\" + _ver.ToString();
			// A module whose name is empty adds no extra key level.
			if (_module.ToString().Length != 0) path += "\\" + _module.ToString();

			return path;
		}

		private void readInstalationDate()
		{
			try
			{
				string foo = Rejestr.Read(getRegPath(), "t");
				encodeInstalationDate(foo);
			}
			catch (Exception e)
			{
				System.Console.WriteLine(e.Message);
			}

		}

		void encodeInstalationDate(string instalationDate)
		{
			// The stored text is reversed, read as hexadecimal and split into decimal digits
			// yyyymmdd, so 20200315 gives 2020, March 15; an invalid date throws into the caller's
			// catch.
			instalationDate = Library.UI_String.Reverse(instalationDate);

			long number = Library.UIMath.HexToDec(instalationDate);

			int year = (int)(number / 10000);
			int month = (int)(number % 10000 / 100);
			int day = (int)(number % 100);

			_instalationDate = new DateTime(year, month, day, 0, 0, 0);
		}

		//ustala stan licencji oraz czas licencji
		void encodeLic()
		{
			_lictype = _code.GetLicType();
			// An unknown type stops here and leaves the state and expiry as they were.
			if (_lictype is LicUnknown) return;

			CodeExploded ce = new CodeExploded(_code.ToString());
			// A FullModule reader proceeds only when the code itself names the full module.
			if (_module is FullModule)
				if (!(ce.GetApp().GetModule() is FullModule)) return;

			//ustala stan licenji w zaleności od wybranego rodzaju licencji

			_licexpiration = _code.GetTime();

			if (_licexpiration is TimeBoxedLic)
			{
				TimeBoxedLic box = (TimeBoxedLic)_licexpiration;
				box.SetInstalationDate(_instalationDate);
                box.getLicensePeriod();
                // Compared with UTC now, a date past expiry means expired, the last 15 days before
                // expiry mean expiring, and any other date means active.
                if (DateTime.UtcNow > box.ExpirationDate())
				{
					_licstate = new ExpiredState();
					return;
				}

				if (DateTime.UtcNow > box.ExpirationDate() - new TimeSpan(15, 0, 0, 0))
				{
					_licstate = new ExpiringState();
					return;
				}
			}

			// Codes that are not time-boxed become active once their type is known.
			_licstate = new ActiveState();
		}


	}
}
