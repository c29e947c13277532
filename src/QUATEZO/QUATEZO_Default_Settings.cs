/*
 * Defaults use three decimals and take the decimal and group separators of the installed UI
 * culture as the decimal and column separators.
 */
using System.Globalization;

namespace QUATEZO
{
	public class QUATEZO_Default_Settings : QUATEZO_Settings
	{
		public QUATEZO_Default_Settings()
		{
			NumberFormatInfo culture = CultureInfo.InstalledUICulture.NumberFormat;
			_decprecision = 3;
			_decseparator = culture.NumberDecimalSeparator;
			_colseparator = culture.NumberGroupSeparator;
		}
	}
}
