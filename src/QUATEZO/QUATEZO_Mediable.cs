/*
 * Forwards CAD editor events to a mediator. QUATEZO_Mediable only holds the mediator reference.
 * QUATEZO_DWG, when built, subscribes to the active database's object-modified and object-erased
 * events, the document's command-ended event and the editor's selection-added event. Its handlers
 * pass object ids to Mediator unless QUATEZO_Module_mem.IsDisabled is set. Mediator must be
 * assigned before any of these events fire, because the handlers call it directly.
 */
using System;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace QUATEZO
{
    public class QUATEZO_Mediable
    {
        private QUATEZO_Mediator _mediator;

        public QUATEZO_Mediator Mediator
        {
            get { return _mediator; }
            set { _mediator = value; }
        }
    }

    public class QUATEZO_DWG : QUATEZO_Mediable
    {
        //Enganchar un evento
        public QUATEZO_DWG()
        {
            // The subscriptions bind to whichever document is active at construction; documents
            // opened later raise nothing here.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            db.ObjectModified += new ObjectEventHandler(OnObjectModified);
            db.ObjectErased += new ObjectErasedEventHandler(OnObjectErased);
            doc.CommandEnded += new ZwSoft.ZwCAD.ApplicationServices.CommandEventHandler(OnCommandEnded);
            ZwSoft.ZwCAD.EditorInput.Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            ed.SelectionAdded += new ZwSoft.ZwCAD.EditorInput.SelectionAddedEventHandler(OnObjectSelected);
        } 

        /// <summary>
        /// Runs on the finalizer thread, and the catch swallows any exception so that none escapes
        /// the finalizer.
        /// </summary>
        ~QUATEZO_DWG()
        {
            try
            {
                Document doc = Application.DocumentManager.MdiActiveDocument;
                Database db = doc.Database;
                // A freshly built delegate still removes the original, since delegate equality
                // compares target and method.
                db.ObjectModified -= new ObjectEventHandler(OnObjectModified);
                db.ObjectErased -= new ObjectErasedEventHandler(OnObjectErased);
                doc.CommandEnded -= new ZwSoft.ZwCAD.ApplicationServices.CommandEventHandler(OnCommandEnded);
                ZwSoft.ZwCAD.EditorInput.Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
                ed.SelectionAdded -= new ZwSoft.ZwCAD.EditorInput.SelectionAddedEventHandler(OnObjectSelected);
            }
            catch (Exception)
            {
            }

        }

        private void OnObjectSelected(object sender, ZwSoft.ZwCAD.EditorInput.SelectionAddedEventArgs e)
        {
            if (QUATEZO_Module_mem.IsDisabled)
                return;

            // Only the ids newly added to the selection are passed on, as one array in a single
            // call.
            var ids = e.AddedObjects.GetObjectIds();
            Mediator.OnObjectSelected (ids);
        }

        private void OnObjectModified(object sender, ObjectEventArgs e)
        {
            if (QUATEZO_Module_mem.IsDisabled)
                return;

            // Only the ObjectId is passed, so the mediator has to open the object itself to read
            // its data.
            Mediator.OnObjectModified (e.DBObject.ObjectId);
        }

        private void OnCommandEnded(object sender, ZwSoft.ZwCAD.ApplicationServices.CommandEventArgs e)
        {
        }

        private void OnObjectErased(object sender, ObjectErasedEventArgs e)
        {
            if (QUATEZO_Module_mem.IsDisabled)
                return;

            Mediator.OnObjectErased (e.DBObject.ObjectId);
        }
    }
}
