/*
 * Declares the callback type that carries an entity handle, a parameter name and a new value.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
namespace QUATEZO {
	public delegate void ModificatorPointer(string EntityHandle, string parameter, string Value);
}
