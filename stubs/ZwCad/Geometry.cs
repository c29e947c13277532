// Stand-in for ZWCAD's .NET API (ZWCAD is not rebuilt): the geometry types the plug-in calls, with real arithmetic.
using System;
using System.Collections.ObjectModel;

namespace ZwSoft.ZwCAD.Geometry
{
    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);

        public static Vector3d operator *(Vector3d v, double f) => new Vector3d(v.X * f, v.Y * f, v.Z * f);
        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public Vector3d TransformBy(Matrix3d m)
        {
            double[] r = m.Apply(X, Y, Z, 0);
            return new Vector3d(r[0], r[1], r[2]);
        }
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public double DistanceTo(Point3d p) => Math.Sqrt((p - this).DotProduct(p - this));
        public Point3d TransformBy(Matrix3d m)
        {
            double[] r = m.Apply(X, Y, Z, 1);
            return new Point3d(r[0], r[1], r[2]);
        }
        public override string ToString() => "(" + X + "," + Y + "," + Z + ")";
    }

    /// <summary>A 4x4 affine matrix, rows first; the default value is the identity.</summary>
    public struct Matrix3d
    {
        private double[] _m;

        public static Matrix3d Identity => new Matrix3d();

        /// <summary>
        /// Only identity and displacement matrices can be built in this stub, so any UCS here is at
        /// most a shifted origin; ZWCAD's Matrix3d also offers rotation, scaling and other
        /// transforms.
        /// </summary>
        public static Matrix3d Displacement(Vector3d v)
        {
            Matrix3d m = new Matrix3d();
            m._m = new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 };
            return m;
        }

        internal double[] Apply(double x, double y, double z, double w)
        {
            if (_m == null) return new[] { x, y, z };
            double[] r = new double[3];
            for (int i = 0; i < 3; i++)
                r[i] = _m[i * 4] * x + _m[i * 4 + 1] * y + _m[i * 4 + 2] * z + _m[i * 4 + 3] * w;
            return r;
        }
    }

    public class Point3dCollection : Collection<Point3d> { }
}
