/*
 * Declares the callback type that receives an entity handle as a string.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;

namespace QUATEZO {
	public delegate void EntitySelectorPointer(string EntityHandle);
}
