/*
 * Extension methods move block references by a displacement and write attribute text.
 * QUATEZO_EntityModificator turns a handle, or a handle plus a vertex number, into an ObjectId.
 * Its Modify method then edits that entity inside a locked document and a transaction. X, Y and Z
 * edits move blocks, polyline vertices or points, and any other parameter sets block attributes.
 */
using System;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace QUATEZO
{
	public static class QUATEZO_BlockExtender
	{
		public static void SetX(this BlockReference block, double val)
		{
			// The displacement is the target minus the current coordinate, so X=10 with val=25
			// moves the block by 15 and leaves Y and Z unchanged.
			Matrix3d mat = Matrix3d.Displacement(Vector3d.XAxis * (val - block.Position.X));
			block.TransformBy(mat);
		}
		public static void SetY(this BlockReference block, double val)
		{
			Matrix3d mat = Matrix3d.Displacement(Vector3d.YAxis * (val - block.Position.Y));
			block.TransformBy(mat);
		}
		public static void SetZ(this BlockReference block, double val)
		{
			Matrix3d mat = Matrix3d.Displacement(Vector3d.ZAxis * (val - block.Position.Z));
			block.TransformBy(mat);
		}

		/// <summary>
		/// Writes val into every attribute whose tag equals parameter exactly, case included, and
		/// opens each attribute for write in the given transaction.
		/// </summary>
		public static void SetAttribute(this BlockReference block, string parameter, string val, Transaction trans)
		{

			//przejrzyj i modyfikuj tekst etykiet

			foreach (ObjectId attrib in block.AttributeCollection)
			{
				AttributeReference atr = (AttributeReference)trans.GetObject(attrib, OpenMode.ForWrite);
				if (atr == null) continue;

				if (atr.Tag.Equals(parameter))
				{
					atr.TextString = val;
				}

			}

		}

		/// <summary>
		/// If the transform fails, the exception is printed and AmbiguousOutput is returned instead
		/// of throwing.
		/// </summary>
		public static ErrorStatus Move(this BlockReference block, Vector3d v)
		{
			try
			{
				Matrix3d mx = Matrix3d.Displacement(v);
				block.TransformBy(mx);  
			}
			catch(System.Exception e)
			{
				ZWLibrary.ZWPrinter.Print(e);
				return ErrorStatus.AmbiguousOutput;
			}

			return ErrorStatus.OK;
		}
		public static ErrorStatus Move(this BlockReference block, Point3d px)
		{
			try
			{
				// The displacement runs from the current insertion point to px, so the block's
				// Position ends up at px.
				Matrix3d mx = Matrix3d.Displacement(px - block.Position);
				block.TransformBy(mx);
			}
			catch (System.Exception e)
			{
				ZWLibrary.ZWPrinter.Print(e);
				return ErrorStatus.AmbiguousOutput;
			}

			return ErrorStatus.OK;
		}
	}

	public class QUATEZO_EntityModificator
	{
		/// <summary>
		/// Stays an invalid id until a handle resolves.
		/// </summary>
		private ObjectId _id = new ObjectId();
		/// <summary>
		/// The vertex index is used only for polylines, and it stays 0 when the whole string
		/// resolves as a handle.
		/// </summary>
		private int pointNr;

		public ObjectId Id { get { return _id; } }

		/// <summary>
		/// Field initializers capture the active document at construction, so Modify acts on that
		/// document even if another one becomes active later.
		/// </summary>
		private Document doc = Application.DocumentManager.MdiActiveDocument;
		private Database db = Application.DocumentManager.MdiActiveDocument.Database;
		private Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

		public QUATEZO_EntityModificator(string EntityHandle)
		{
			// A plain handle is tried first; otherwise the text is split on the grid's column id
			// separator, so a handle, the separator and "2" selects vertex 2.
			if (initByHandle(EntityHandle))
				return;

			//get from Columns

			string[] csv = EntityHandle.Split(new string[] { QUATEZO_Grid.COLUMN_ID_SEPARATOR }, StringSplitOptions.None);

			if (csv.Length < 1) throw new ZwSoft.ZwCAD.Runtime.Exception(ErrorStatus.InvalidInput);
			// If the handle part does not resolve either, the constructor returns quietly and Id
			// stays invalid.
			if (initByHandle(csv[0]))
			{
				if (csv.Length < 2)
					throw new ZwSoft.ZwCAD.Runtime.Exception(ErrorStatus.InvalidInput);

				// Throws a FormatException if the part after the separator is not an integer.
				pointNr = Convert.ToInt32(csv[1]);
			}

		}

		private bool initByHandle(string handle)
		{
			ObjectId id = new ZWLibrary.ZWObjectId(handle).Id();

			if (id.IsValid)
			{
				_id = id;
				return true;
			}

			return false;
		}


		/// <summary>
		/// Entity kinds other than block reference, polyline and point are left unchanged, and
		/// polylines and points ignore parameters other than X, Y and Z.
		/// </summary>
		public void Modify(string parameter, string val)
		{
			using (doc.LockDocument())
			using (Transaction trans = db.TransactionManager.StartTransaction())
			{
				Entity entity = trans.GetObject(_id, OpenMode.ForWrite) as Entity;
				if (entity != null )
				{

					//BlockReference
					if (entity is BlockReference)
					{
						BlockReference block = (BlockReference)entity;

						if (block != null)
						{ 
							if (IsMoveParameter(parameter))
							{
								Point3d p = RecalculatePosition(block.Position, parameter, val);
								block.Move(p);
							}
							else
							block.SetAttribute(parameter, val, trans);
						}
					}

					//Polyline
					else if (entity is Polyline)
					{
						Polyline polyline = (Polyline)entity;

						if(IsMoveParameter(parameter))
						{ 
							Point3d p = RecalculatePosition(polyline.GetPoint3dAt(pointNr), parameter, val);
							ZWLibrary.PolylineExtender.SetPointAt(polyline, pointNr, p);
						}
					}

					//DBPoint
					else if(entity is DBPoint)
					{
						DBPoint point = (DBPoint)entity;

						if(IsMoveParameter(parameter))
						{ 
							Point3d p = RecalculatePosition(point.Position, parameter, val);
							point.Position = p;
						}
					}

				}

				// The transaction is committed even when nothing was changed, and the screen is
				// redrawn afterwards.
				trans.Commit();
				trans.Dispose();
				Regen.UpdateScreen();
			}
		}

		/// <summary>
		/// Only an exact uppercase "X", "Y" or "Z" counts as a coordinate edit.
		/// </summary>
		private bool IsMoveParameter(string parameter)
		{
			if (parameter.Equals("X")) return true;
			if (parameter.Equals("Y")) return true;
			if (parameter.Equals("Z")) return true;

			return false;
		}

		/// <summary>
		/// Replaces one coordinate with val parsed through QUATEZO_CoordinatesFormat: base (1,2,3)
		/// with "Y" and a value that parses to 7.5 gives (1,7.5,3).
		/// </summary>
		private Point3d RecalculatePosition(Point3d basePoint, string parameter, string val)
		{
			QUATEZO_CoordinatesFormat digitFormat = new QUATEZO_CoordinatesFormat();

			if (parameter.Equals("X"))
				return new Point3d(Convert.ToDouble(val, digitFormat), basePoint.Y, basePoint.Z);

			if (parameter.Equals("Y"))
				return new Point3d(basePoint.X, Convert.ToDouble(val, digitFormat), basePoint.Z);

			if (parameter.Equals("Z"))
				return new Point3d(basePoint.X, basePoint.Y, Convert.ToDouble(val, digitFormat));

			// Modify never reaches this line because it calls the method only for X, Y or Z; any
			// other parameter yields the origin.
			return new Point3d();
		}

	}
}
