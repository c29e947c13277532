using System;
using ZwSoft.ZwCAD.Geometry;

namespace Library
{
	public class UIMath
	{
        //-----------------------------------------------------------------
        /// <summary>
        /// Calculate the angle in radians between the x-axis and the point (x, y).
        /// Acad x-axis is west primary (counterclock rotation) while ZWCad
        /// is east primary (clockwise rotation), and acad calls this routine to
        /// get the angle between the direction of the vector and the x-axis,
        /// so we need to reverse the calculation.
        /// </summary>
        /// <param name="y"></param>
        /// <param name="x"></param>
        /// <returns></returns>
        public static double Atan(double y, double x)
        {
            // Math.Atan on y/x gives a range of only (-pi/2, pi/2); these branches extend it to
            // the full circle.
            if (x > 0)
                return (Math.Atan(y / x));          // 1st or 4th quadrant.

            // For x<0 the result is shifted by -pi, so (-1,1) gives -pi/4 - pi = -5pi/4 rather
            // than 3pi/4.
            if (x < 0)
                return (Math.Atan(y / x) - Math.PI); // 2nd or 3rd quadrant.

            // x == 0, infinity, check y.
            if (y > 0)
                return (Math.PI / 2);

            // With x equal to 0, the direction is straight up or down: pi/2 or -pi/2.
            if (y < 0)
                return (-Math.PI / 2);

            //x + y == 0, return 0 rather than undefined.
            return (0);
        }
        //------------------------------------------------------------------------------------
        public static double ComputeAngle(Point3d startPoint, Point3d endPoint, Vector3d xdir, Matrix3d ucs)
        {
            // Halving both parts does not change the angle; only the direction counts.
            Vector3d diff = new Vector3d((endPoint.X - startPoint.X) / 2, (endPoint.Y - startPoint.Y) / 2, (endPoint.Z - startPoint.Z) / 2);
            double x = diff.DotProduct(xdir);
            // The y axis of the label frame is the UCS normal crossed with xdir, so the angle is
            // measured in the UCS plane.
            double y = Vector3d.ZAxis.TransformBy(ucs).CrossProduct(xdir).DotProduct(diff);
            return UIMath.Atan(y, x);
        }
        //-----------------------------------------------------------------
        public static string DecToHex(int dec, int digits)
        {

            /* Saved format */
            string format = "X" + digits.ToString();
            /* Convert decimal to hexadecimal */
            string hexOut = dec.ToString(format);
            // With digits 4, a value of 255 gives "00FF"; a longer value is not cut short.
            return hexOut;
        }
        //-----------------------------------------------------------------
        public static long HexToDec(string hexval)
        {
            // Throws on a null, empty or non-hex string; there is no 0x prefix.
            return long.Parse(hexval, System.Globalization.NumberStyles.HexNumber);
        }
        //-----------------------------------------------------------------
    }}
