// Stand-in for ZWCAD's .NET API (ZWCAD is not rebuilt): a palette set as a plain WinForms window.
using System;
using System.Windows.Forms;

namespace ZwSoft.ZwCAD.Windows
{
    public enum StateEventIndex { Hide, Show }

    public class PaletteSetStateEventArgs : EventArgs
    {
        internal PaletteSetStateEventArgs(StateEventIndex state) { NewState = state; }
        public StateEventIndex NewState { get; }
    }
    public delegate void PaletteSetStateEventHandler(object sender, PaletteSetStateEventArgs e);

    /// <summary>Closing it only hides it, as a palette does.</summary>
    public class PaletteSet : Form
    {
        public PaletteSet(string name) { Text = name; }

        public event PaletteSetStateEventHandler StateChanged;

        public void Add(string name, Control control)
        {
            ClientSize = control.Size;
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            StateChanged?.Invoke(this, new PaletteSetStateEventArgs(Visible ? StateEventIndex.Show : StateEventIndex.Hide));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
            if (e.Cancel) Hide();
            base.OnFormClosing(e);
        }
    }
}
