using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGeo
{
	/// <summary>
	/// Draws the label of one polyline segment; Initialize runs once before the first Draw.
	/// </summary>
	public abstract class ZWGEO_Marker_Drawer
	{
		public abstract void Initialize();

		public abstract void Draw(Transaction tr, Point3d sp, Point3d ep, string label);
	}
}
