/*
 * Links the palette UI to the drawing side by creating a QUATEZOPalette and a QUATEZO_DWG and
 * giving each a back-reference to this mediator. Drawing events pass to the palette: inserted
 * items, modified, selected and erased objects. Palette requests pass to the CAD side: changing a
 * parameter, or selecting an entity by its handle. The IsEvaluating flag guards Insert, Modify,
 * SelectEntity and OnObjectModified. While any one of them runs, a call to any of the four returns
 * at once and does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace QUATEZO {
	public class QUATEZO_Mediator
	{
		QUATEZOPalette _palette;
		QUATEZO_DWG _dwg;

		public QUATEZO_Mediator() {
			_palette = new QUATEZOPalette();
			_palette.Mediator = this;		 

			_dwg = new QUATEZO_DWG();
			_dwg.Mediator = this;

			IsEvaluating = false;
		}


		bool _isEvaluating;
		bool IsEvaluating {
			get { return _isEvaluating; }
			set { _isEvaluating = value; }
		}


		List<ZwSoft.ZwCAD.DatabaseServices.ObjectId> _entities;
		public List<ZwSoft.ZwCAD.DatabaseServices.ObjectId> Entities {
			get { return _entities; }
			set { _entities = value; }
		}



		public void Start() {
			_palette.Start();
		}
		public void Insert(ObjectIdCollection items) {
			// When another guarded call is in progress, the method returns and leaves items
			// untouched.
			if(IsEvaluating) { return; }
			IsEvaluating = true;
			Document docCAD = Application.DocumentManager.MdiActiveDocument;
			Database dbCAD = docCAD.Database;
			try
			{
				// The loop consumes the caller's collection in place, one id from the front on
				// each pass. It ends empty unless an exception stops the loop early.
				while(items.Count>0) {
					ObjectId id =items[0];
					items.Remove(id);

					// Each id gets its own transaction. Objects are only opened ForRead, and the
					// transaction is disposed without Commit.
					using(Transaction tr = dbCAD.TransactionManager.StartTransaction()) {
						Entity entity = tr.GetObject(id, OpenMode.ForRead) as Entity;
						if(entity != null) {
							// Every group that contains the entity is sent to the palette before
							// the entity itself. An entity that belongs to two groups therefore
							// causes two group insertions.
							ObjectIdCollection groupIds = ZWLibrary.GroupReader.GetGroups(entity, tr);
							foreach(ObjectId groupId in groupIds)
							{
								DBObject groupObject = tr.GetObject(groupId, OpenMode.ForRead);
								if(groupObject is Group)
								{
									Group group = (Group)groupObject;
									Insert(group);
								}
							}


							// Only block references, polylines and points are sent to the palette;
							// other entity types contribute only their groups.
							if(entity is BlockReference){
								Insert((BlockReference)entity);
							}
							else if(entity is Polyline){
								Insert((Polyline)entity);
							}
							else if(entity is DBPoint){
								Insert((DBPoint)entity);
							}
						}
					}
				}
			}
			catch(System.Exception ex)
			{
				ZWLibrary.ZWPrinter.Print(ex);
			}
				// The flag is reset after the catch, so it is cleared whether or not an exception
				// was caught.
				IsEvaluating = false;
		}
		void Insert(Group group) { _palette.Insert(group); }
		void Insert(DBPoint point) { _palette.Insert(point); }
		void Insert(Polyline polyline) { _palette.Insert(polyline); }
		void Insert(BlockReference blockReference) { _palette.Insert(blockReference); }
	

		public void OnObjectModified(ObjectId id) {
			if(IsEvaluating) { return; }
			IsEvaluating = true;
			_palette.Update(id);
			IsEvaluating = false;
		}

		/// <summary>
		/// Selection is not guarded, so it reaches the palette even while an evaluation is running.
		/// </summary>
		public void OnObjectSelected(ObjectId id) {
			_palette.Select(id);

		}

		public void Modify(string EntityHandle, string parameter, string val)
		{
			if(IsEvaluating) { return; }
			IsEvaluating = true;
			try
			{
				QUATEZO_EntityModificator modificator = new QUATEZO_EntityModificator(EntityHandle);
				modificator.Modify(parameter, val);
			}
			catch(ZwSoft.ZwCAD.Runtime.Exception ex)
			{
				ZWLibrary.ZWPrinter.Print(ex.ToString());
			}
			catch(System.Exception ex)
			{
				ZWLibrary.ZWPrinter.Print(ex.ToString());
			}
			finally
			{

				// A new modificator is built from the same handle to get its Id, so the palette
				// row is refreshed whether or not Modify succeeded.
				QUATEZO_EntityModificator modificator = new QUATEZO_EntityModificator(EntityHandle);
				_palette.Update(modificator.Id);
				IsEvaluating = false;
			}
		}

		internal void OnObjectSelected(ObjectId[] items)
		{
			_palette.Select(items);
		}


		internal void SelectEntity(string EntityHandle)
		{
			if(IsEvaluating) { return; }
			IsEvaluating = true;
			try
			{
				ZWLibrary.EntitySelector.Select(EntityHandle);
			}
			catch(ZwSoft.ZwCAD.Runtime.Exception ex)
			{
				ZWLibrary.ZWPrinter.Print(ex.ToString());
			}
			catch(System.Exception ex)
			{
				ZWLibrary.ZWPrinter.Print(ex.ToString());
			}
			finally
			{
				// The palette row for the handle is refreshed after the selection attempt, even
				// when that attempt threw.
				QUATEZO_EntityModificator modificator = new QUATEZO_EntityModificator(EntityHandle);
				_palette.Update(modificator.Id);
				IsEvaluating = false;
			}


		}
		/// <summary>
		/// Erasure is not guarded and is passed to the palette at once.
		/// </summary>
		internal void OnObjectErased(ObjectId objectId)
		{
			_palette.Remove(objectId);
		}
	}
}
