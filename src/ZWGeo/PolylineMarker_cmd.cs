/*
 * Base command that labels each segment of the selected polylines. A derived class sets the marker
 * in Initialize and supplies the text through GetValue. Evaluate asks the user for polylines and
 * calls Mark for each one. Mark opens the polyline in a transaction, stores it in poly so GetValue
 * can read it, and has the marker draw a label for each segment. It also draws the closing segment
 * of a closed polyline unless its ends coincide, so a closed square with four vertices gets four
 * labels. Calls must run in the order Initialize, Evaluate, Finalize.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;
using QUATEZO;

namespace ZWGeo
{
    public class PolylineMarker_cmd
    {
        //-----------------------------------------------------------------
        protected BlockTableRecord ActiveSpace;
        /// <summary>
        /// Holds the polyline currently being marked, and is replaced on each Mark call.
        /// </summary>
        protected Polyline poly;
        protected ZWGEO_Marker_Drawer marker;

        //-----------------------------------------------------------------
        protected virtual string GetValue()
        {
            // The base gives an empty label. Derived commands return the real text.
            return "";
        }
        //-----------------------------------------------------------------
        protected virtual void Initialize()
        {
      
            // Throws if marker is still null, so a derived class must assign it before calling
            // this.
            marker.Initialize();
        }
        //-----------------------------------------------------------------        
        protected void Evaluate() 
        {
              
            //-----------------------------------------------------------------

            SSGet selection = new SSGet("IDS_SelPolyline");
            PromptStatus ps = selection.AskForPolyline();
            // A cancelled or failed selection ends the command with nothing drawn.
            if(ps!=PromptStatus.OK) return;
            foreach (ObjectId objid in selection.Items) Mark(objid);
        }
        //-----------------------------------------------------------------
        protected virtual void Mark(ObjectId polyId)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tx = db.TransactionManager.StartTransaction())
            {
                poly = (Polyline)tx.GetObject(polyId, OpenMode.ForRead);
                if (poly != null)
                {
                    int i;
                    new QUATEZO_Current_Settings().GetSettings();
                    // Runs to NumberOfVertices-1 so the last index pair reaches the final vertex.
                    // For example, 3 vertices give segments 0-1 and 1-2.
                    for (i=0; i<poly.NumberOfVertices-1; i++)
                    {
                        Point3d startPoint = poly.GetPoint3dAt(i);
                        Point3d endPoint = poly.GetPoint3dAt(i+1);
                        marker.Draw(tx, startPoint, endPoint, GetValue());
                    }
                    if (poly.Closed)
                    {
                        // The closing segment is drawn unless the last vertex already lies on the
                        // first, which would give a zero-length label.
                        double dist = poly.GetPoint3dAt(0).DistanceTo(poly.GetPoint3dAt(poly.NumberOfVertices-1));
                        // The tolerance is 0.0001 drawing units.
                        if(dist >= 0.0001)
                        {
                            Point3d startPoint = poly.GetPoint3dAt(poly.NumberOfVertices-1);
                            Point3d endPoint = poly.GetPoint3dAt(0);
                            marker.Draw(tx, startPoint, endPoint, GetValue());
                        }
                    }
                }
                // Committed even when nothing was drawn. Each polyline gets its own transaction.
                tx.Commit();
            }
        }
        //-----------------------------------------------------------------
        protected void Finalize()
        {
        }
    }
}
