/*
 * Forces the editor of the active drawing to redraw the screen.
 */
using ZwSoft.ZwCAD.ApplicationServices;

namespace QUATEZO
{
    class Regen
    {
        public static void UpdateScreen()
        {
            Application.DocumentManager.MdiActiveDocument.Editor.UpdateScreen();
        }
    }
}
