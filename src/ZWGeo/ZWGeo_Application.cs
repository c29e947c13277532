using ZwSoft.ZwCAD.Runtime;

using QUATEZO;

namespace ZWGeo
{
	/// <summary>
	/// The plug-in's entry: restores the QUATEZO module's on/off flag on load and saves it on unload.
	/// </summary>
	public class ZWGeo_Application : IExtensionApplication
	{
		public void Initialize()
		{
			QUATEZO_Module_mem.Initialize();
		}

		public void Terminate()
		{
			QUATEZO_Module_mem.Terminate();
		}
	}
}
