/*
 * Fills the ZWGeo settings from Appdata/Settings.cfg beside the executing assembly. If the file is
 * unreadable or empty, or parsing throws, fixed defaults overwrite all three values.
 */
using System;

using System.IO;
using System.Reflection;
using System.Text;

using System.Globalization;

using ZWLibrary;

namespace ZWGeo
{
	class ZWGeo_Default_Settings : ZWGeo_Settings
	{

		public ZWGeo_Default_Settings()
		{
			if (!loadFromFile())
			{
				initDefaultValues();
			}
		}


		private bool loadFromFile()
		{
			string path = Assembly.GetExecutingAssembly().Location;
			string file = Path.GetDirectoryName(path) + System.IO.Path.DirectorySeparatorChar +
				"Appdata" + Path.DirectorySeparatorChar +
				"Settings.cfg";

			return loadFromFile(file);
		}

		private bool loadFromFile(string path)
		{
			try
			{
				string[] lines = File.ReadAllLines(path, Encoding.UTF8);

				if (lines.Length == 0) return false;

				int i = 0;
				while (i < lines.Length)
				{
					string line = lines[i];
					i++;

					//remove white spaces
					line = line.Trim();

					//remove comments
					string[] tmpStr = line.Split("//".ToCharArray());
					line = tmpStr[0];
					line = line.Trim();

					if (line.Length == 0) continue;
					// Section headers in square brackets are ignored.
					if (line.StartsWith("[") && line.EndsWith("]")) continue;


					// Only the text between the first and second '=' is taken as the value.
					string[] command = line.Split("=".ToCharArray());
					if (command.Length < 2) continue;

					string variable = command[0];
					variable = variable.Trim();

					string val = command[1];
					// Quotes are stripped but spaces are not trimmed, so FM_Prefix = "- " yields "
					// - ", keeping the space after '='.
					val = val.Replace("\"", "");

					// Keys are matched by substring and checked in this order.
					if (variable.Contains("FM_Prefix"))
					{
						FM_Prefix = val;
						continue;
					}
					if (variable.Contains("FM_Suffix"))
					{
						FM_Suffix = val;
						continue;
					}
					if (variable.Contains("FM_Height"))
					{
						NumberFormatInfo culture = CultureInfo.InstalledUICulture.NumberFormat;
						// A dot becomes the installed UI culture's decimal separator before
						// parsing, so 0.75 reads the same under a culture that uses a comma.
						val = val.Replace(".", culture.NumberDecimalSeparator);
						double height = double.Parse(val, culture);

						FM_Height = height;
						continue;
					}

				}

				// Success needs no particular key, and keys missing from the file leave their
				// fields at their initial values.
				return true;
			}
			catch (System.Exception ex)
			{
				ZWPrinter.Print(ex);

				return false;
			}
		}
		private void initDefaultValues()
		{
			FM_Prefix = "- ";
			FM_Suffix = " ";

			FM_Height = 0.75;
		}
	}
}
