/*
 * Items starts as an empty collection and is replaced only when the selection succeeds, so after a
 * cancelled or failed prompt it keeps whatever it held before; the returned status tells the
 * caller which case occurred.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

using QUATEZO;

namespace ZWLibrary
{
    /// <summary>
    /// Asks the user for objects with the text of promptId; Items holds the chosen ids.
    /// </summary>
    public class SSGet
    {
        private string _promptId;

        public SSGet(string promptId)
        {
            _promptId = promptId;
            Items = new ObjectIdCollection();
        }

        public ObjectIdCollection Items { get; private set; }

        public PromptStatus AskForPolyline()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptSelectionOptions options = new PromptSelectionOptions();
            options.MessageForAdding = QUATEZO_Txt.Get(_promptId);
            // Group code 0 filters on entity type, so only lightweight polylines can be picked.
            SelectionFilter filter = new SelectionFilter(new TypedValue[] { new TypedValue(0, "LWPOLYLINE") });

            PromptSelectionResult result = ed.GetSelection(options, filter);
            if (result.Status == PromptStatus.OK)
                Items = new ObjectIdCollection(result.Value.GetObjectIds());
            return result.Status;
        }
    }
}
