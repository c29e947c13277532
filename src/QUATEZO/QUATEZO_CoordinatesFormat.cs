using System;
using System.Globalization;

namespace QUATEZO
{
    /// <summary>
    /// Number format of the coordinate columns: the decimal separator and places of the QUATEZO
    /// settings.
    /// </summary>
    public class QUATEZO_CoordinatesFormat : IFormatProvider
    {
        public object GetFormat(Type formatType)
        {
            if (formatType != typeof(NumberFormatInfo)) return null;

            NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            nfi.NumberDecimalSeparator = new QUATEZO_Current_Settings().GetSettings().DecimalSeparator;
            return nfi;
        }

        /// <summary>
        /// A double, or a string that reads as a number in this format, is shown with the settings'
        /// separator and decimal places; an empty cell as empty text, anything else as it is.
        /// </summary>
        public static object Format(object value)
        {
            if (value == null) return "";

            QUATEZO_Settings sets = new QUATEZO_Current_Settings().GetSettings();
            QUATEZO_CoordinatesFormat format = new QUATEZO_CoordinatesFormat();

            if (value is string && ((string)value).IsNumeric(format))
                value = Convert.ToDouble(value, format);
            if (value is double)
                return UIS_String.Rtos((double)value, sets.DecimalSeparator, sets.DecimalPrecision);
            return value;
        }
    }
}
