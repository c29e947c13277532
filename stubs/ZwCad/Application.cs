// Stand-in for ZWCAD's .NET API (ZWCAD is not rebuilt): the document manager with its active document.
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZwSoft.ZwCAD.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }
    }

    /// <summary>A new document holds an empty drawing.</summary>
    public class Document
    {
        public Document()
        {
            Database = new Database();
            Editor = new Editor(Database);
        }

        public Database Database { get; }
        public Editor Editor { get; }
        public event CommandEventHandler CommandEnded;

        public DocumentLock LockDocument() => new DocumentLock();

        internal void OnCommandEnded() => CommandEnded?.Invoke(this, new CommandEventArgs());
    }

    public class DocumentLock : IDisposable
    {
        public void Dispose() { }
    }

    public class CommandEventArgs : EventArgs { }
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
}
