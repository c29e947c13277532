/*
 * Writes a label as multiline text at a segment's midpoint, turned to match the segment, in a
 * named text style. Initialize must run first, because Draw only reuses the style id that
 * Initialize stored. Draw appends to the current space inside the caller's transaction and leaves
 * committing to the caller.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;

using Library;

namespace ZWGeo
{
	/// <summary>
	/// Draws a marker as an MText along the segment, in a text style that is created on first use.
	/// </summary>
	public class ZWGEO_Marker_MText : ZWGEO_Marker_Drawer
	{
		protected ObjectId styleId;

		public ZWGEO_Marker_MText(string styleName)
		{
			StyleName = styleName;
		}

		protected string StyleName { get; set;}


		public override void Initialize()
		{
			Database db = HostApplicationServices.WorkingDatabase;
			using (Transaction tr = db.TransactionManager.StartTransaction())
			{
				TextStyleTable tst = (TextStyleTable) tr.GetObject(db.TextStyleTableId, OpenMode.ForWrite);

				// An existing style of that name is reused unchanged; only a missing one is
				// created, and then with default properties.
				if (tst.Has(StyleName))
					styleId = tst[StyleName];
				else
				{
					TextStyleTableRecord style = new TextStyleTableRecord();
					style.Name = StyleName;

					styleId = tst.Add(style);
					tr.AddNewlyCreatedDBObject(style, true);
				}

				tr.Commit();
			}
		}

		public override void Draw(Transaction tr, Point3d sp, Point3d ep, string label)
		{
			Database db = HostApplicationServices.WorkingDatabase;
			BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
			Matrix3d ucs = Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;

			MText tag = new MText();
			tag.Contents = label;
			// Midpoint: sp (0,0,0) and ep (10,0,0) put the text at (5,0,0).
			tag.Location = sp + (ep - sp) * 0.5;
			// The reference axis handed over is the world X axis carried through the current UCS,
			// not the plain world X axis.
			tag.Rotation = UIMath.ComputeAngle(sp, ep, Vector3d.XAxis.TransformBy(ucs), ucs);
			tag.TextStyleId = styleId;
			tag.TextHeight = new ZWGeo_Current_Settings().GetSettings().FM_Height;

			space.AppendEntity(tag);
			tr.AddNewlyCreatedDBObject(tag, true);
		}
	}
}
