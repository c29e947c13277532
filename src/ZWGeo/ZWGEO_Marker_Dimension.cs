/*
 * Draws markers as aligned dimensions in one named dimension style. Initialize finds or creates
 * the style, and Draw, which needs styleId from Initialize, adds a dimension to the current space.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using QUATEZO;

namespace ZWGeo
{
	public class ZWGEO_Marker_Dimension : ZWGEO_Marker_Drawer
	{
		protected ObjectId styleId;

		public ZWGEO_Marker_Dimension(string styleName)
		{
			StyleName = styleName;
		}

		protected string StyleName { get; set;}
		

		public override void Initialize()
		{
			Database db = HostApplicationServices.WorkingDatabase;
			Transaction tr = db.TransactionManager.StartTransaction();

			using (tr)
			{
				DimStyleTable dst = (DimStyleTable) tr.GetObject(db.DimStyleTableId, OpenMode.ForWrite);

				// An existing style is reused as it is, so later changes to the settings do not
				// reach it.
				if (dst.Has(StyleName))
					styleId = dst[StyleName];
				else
				{
					DimStyleTableRecord dim = new DimStyleTableRecord();
					dim.Name = StyleName;

					ZWGeo_Settings sets = new ZWGeo_Current_Settings().GetSettings();
					QUATEZO_Settings quatezoSets = new QUATEZO_Current_Settings().GetSettings();

					// Extension lines and dimension lines are suppressed and no arrowheads are
					// drawn, which leaves mainly the text.
					dim.Dimse1 = true;
					dim.Dimse2 = true;
					dim.Dimsd1 = true;
					dim.Dimsd2 = true;
					dim.Dimblks = "_NONE";
					dim.Dimexo = 0.0;
					dim.Dimtih = false;
					dim.Dimtoh = false;
					dim.Dimtxt = sets.FM_Height;
					dim.Dimtad = 1;
					// Only the first character of the separator is used, and an empty separator
					// throws.
					dim.Dimdsep = quatezoSets.DecimalSeparator[0];
					dim.Dimzin = 0;
					dim.Dimdec = quatezoSets.DecimalPrecision;
					dim.Dimtix = true;

					styleId = dst.Add(dim);
					tr.AddNewlyCreatedDBObject(dim, true);
				}

				tr.Commit();
			}

		}

		public override void Draw(Transaction tr, Point3d sp, Point3d ep, string label)
		{
			Database db = HostApplicationServices.WorkingDatabase;
			BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);

			// The text sits at the midpoint, so (0,0) to (10,4) puts it at (5,2).
			Point3d textPoint = sp + (ep - sp) * 0.5;

			AlignedDimension tag = new AlignedDimension(sp, ep, textPoint, label, styleId);

			space.AppendEntity(tag);
			tr.AddNewlyCreatedDBObject(tag, true);

		}
	}
}
