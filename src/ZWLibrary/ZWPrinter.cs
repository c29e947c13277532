using ZwSoft.ZwCAD.ApplicationServices;

namespace ZWLibrary
{
    /// <summary>
    /// Writes messages to the command line of the active document.
    /// </summary>
    public class ZWPrinter
    {
        public static void Print(System.Exception e)
        {
            Print(e.Message);
        }

        public static void Print(string message)
        {
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n" + message + "\n");
        }
    }
}
