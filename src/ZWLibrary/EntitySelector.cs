/*
 * Sets the editor's implied selection to one object, given by handle or by id, and expands a group
 * into its member entities.
 */
using System;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZWLibrary
{
	class EntitySelector
	{
		public static void Select(string handle)
		{
			ObjectId id = new ZWObjectId(handle).Id();
			Select(id);
		}

		public static void Select(ObjectId id)
		{
			if (!id.IsValid) return;

			Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
			ObjectId[] ids = new ObjectId[] { id };

			Document doc = Application.DocumentManager.MdiActiveDocument;
			if (doc == null) return;

			ZwSoft.ZwCAD.DatabaseServices.TransactionManager tm = doc.Database.TransactionManager;
			if (tm == null) return;

			try
			{
				// The transaction is only read from and is never committed.
				using (Transaction tr = tm.StartTransaction())
				{
					DBObject obj = tr.GetObject(id, OpenMode.ForRead);
					if (obj is Group)
					{
						Group group = (Group)obj;
						ids = group.GetAllEntityIds();
					}
				}

				// Any exception raised while opening the object or setting the selection is
				// printed rather than thrown.
				ed.SetImpliedSelection(ids);
			}
			catch (Exception e)
			{
				ZWPrinter.Print(e);
			}
		}
	}
}
