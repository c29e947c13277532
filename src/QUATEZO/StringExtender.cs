/*
 * Formats numbers as text and checks whether text parses as a number. Rtos uses a chosen decimal
 * separator and a fixed count of decimals. IsNumeric accepts digits and a decimal point only.
 */
using System;
using System.Globalization;


namespace QUATEZO
{
    //-------------------------------------------------------------------------
    public class UIS_String
    {
        //-------------------------------------------------------------------------
        public static string Rtos(double val, string decSeparator, int precision)
        {
            System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
            nfi.NumberDecimalSeparator = decSeparator;
            // With "F", this count rounds the output. For example, Rtos(1234.5678, ",", 2) gives
            // "1234,57".
            nfi.NumberDecimalDigits = precision;
            nfi.NumberGroupSeparator = ""; // spacja pomiedzy 1000 2000 

            string format = "F";
            return val.ToString(format, nfi);
        }
        //-------------------------------------------------------------------------
    }
    //-------------------------------------------------------------------------
    public static class stringExtender
    {
        public static bool IsNumeric(this string val, IFormatProvider format)
        {
            double num;
            // AllowDecimalPoint alone rejects a sign, spaces, thousands separators and exponents,
            // so "-1.5" and " 2" both fail. The decimal separator comes from format.
            bool status = Double.TryParse(val, NumberStyles.AllowDecimalPoint, format, out num);
            return status;
        }
    }
    //-------------------------------------------------------------------------}
}
