/*
 * Adds the ZWGEO:LayerLabel command. It runs the polyline marking steps and labels each segment of
 * the selected polylines with that polyline's layer name, drawn as MText by a ZWGEO_Marker_MText
 * marker.
 */
using System.Windows.Forms;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGeo
{
    public class LayerMarker_cmd : PolylineMarker_cmd
    {
        //-----------------------------------------------------------------
        [CommandMethod("ZWGEO:LayerLabel")]
        public static void Layer_Label()
        {
            // Nothing runs, and nothing is shown, without an active license.
            if (!ZWGeo_License.IsActive()) return;

            LayerMarker_cmd cmd = new LayerMarker_cmd();
            cmd.Initialize();
            cmd.Evaluate();
            cmd.Finalize();
        }
        //-----------------------------------------------------------------
        protected override string GetValue()
        {
            // Read for each segment, from the polyline that Mark has just opened.
            return poly.Layer;
        }
        //-----------------------------------------------------------------
        protected override void Initialize()
        {
            // The marker must be set before base.Initialize, which calls marker.Initialize.
            marker = new ZWGEO_Marker_MText("ZWGeo_LayerLabel");
            base.Initialize();
        }
    }
}
