using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;

using QUATEZO;

namespace ZWGeo
{
	/// <summary>
	/// The QUATEZO palette's commands, and what its + and # buttons call.
	/// </summary>
	public class ZWGeo_Commands
	{
		// The session's one palette, made by the first ZWGEO:QUATEZO.
		internal static QUATEZO_Mediator mediator;

		[CommandMethod("ZWGEO:QUATEZO")]
		public static void QUATEZO_Open()
		{
			if (!ZWGeo_License.IsActive()) return;

			if (mediator == null) mediator = new QUATEZO_Mediator();
			mediator.Start();
		}

		[CommandMethod("ZWGEO:QUATEZO_Disable")]
		public static void QUATEZO_Disable()
		{
			if (!ZWGeo_License.IsActive()) return;

			QUATEZO_Module_mem.Disable();
		}

		[CommandMethod("ZWGEO:QUATEZO_Enable")]
		public static void QUATEZO_Enable()
		{
			if (!ZWGeo_License.IsActive()) return;

			QUATEZO_Module_mem.Enable();
		}

		//-----------------------------------------------------------------
		// Called by the open palette's + button: the chosen objects go to the palette.
		public static void QUATEZO_Add()
		{
			Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
			PromptSelectionResult result = ed.GetSelection();
			if (result.Status != PromptStatus.OK) return;

			mediator.Insert(new ObjectIdCollection(result.Value.GetObjectIds()));
		}

		// Called by the open palette's # button.
		public static void QUATEZO_Settings()
		{
			QUATEZO_Settings_cmd.Run();
		}
	}
}
