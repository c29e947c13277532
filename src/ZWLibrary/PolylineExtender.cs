/*
 * Adds a SetPointAt overload that takes a Point3d; the point's Z value is discarded.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary{

	public static class PolylineExtender {
		public static void SetPointAt(this Polyline polyline, int index, Point3d px)
		{
			var v2 = new Point2d(px.X, px.Y);
			polyline.SetPointAt(index, v2);
		}
	

	}
}
