/*
 * The ZWGEO:FrontMeasure command runs the polyline marker steps with an aligned-dimension marker,
 * but only while the license is active.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

using QUATEZO;

namespace ZWGeo
{
	public class FrontMeasure_cmd : PolylineMarker_cmd
	{
		[CommandMethod("ZWGEO:FrontMeasure")]
		public static void Front_Measure()
		{
			if (!ZWGeo_License.IsActive()) return;

			FrontMeasure_cmd cmd = new FrontMeasure_cmd();
			cmd.Initialize();
			cmd.Evaluate();
			cmd.Finalize();
		}

		protected override string GetValue()
		{
			ZWGeo_Settings sets = new ZWGeo_Current_Settings().GetSettings();
			// In dimension text, "<>" is replaced by the measured length, so the label becomes
			// prefix, length, suffix.
			return sets.FM_Prefix + "<>" + sets.FM_Suffix;
		}

		protected override void Initialize()
		{
			marker = new ZWGEO_Marker_Dimension("ZWGeo_FrontMeasure");
			base.Initialize();
		}
	}
}
