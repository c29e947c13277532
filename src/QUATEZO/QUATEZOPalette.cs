/*
 * Wraps one QUATEZO_Paleta in a ZWCAD PaletteSet and wires traffic both ways. Insert, Update,
 * Select and Remove go straight to the paleta's Grid with no checks of their own. Grid edits and
 * entity picks come back through two delegates as handle strings and are passed to Mediator
 * unchanged. The constructor builds and wires everything but shows nothing; Start makes the set
 * visible, and hiding the set tells the paleta to close.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Windows;

namespace QUATEZO
{
    /// <summary>
    /// The palette side of the mediator: hosts one QUATEZO_Paleta in a PaletteSet, hands its grid
    /// edits and [*] clicks on to the mediator and reaches its grid for the mediator.
    /// </summary>
    public class QUATEZOPalette : QUATEZO_Mediable
    {
        private PaletteSet _paletteSet;
        private QUATEZO_Paleta _paleta;

        public QUATEZOPalette()
        {
            _paleta = new QUATEZO_Paleta();
            // Edits arrive as three strings: the entity's handle, the parameter name and the new
            // value.
            _paleta.modificator = new ModificatorPointer(OnModify);
            _paleta.selector = new EntitySelectorPointer(OnSelect);

            _paletteSet = new PaletteSet("QUATEZO");
            _paletteSet.Add("QUATEZO", _paleta);
            _paletteSet.StateChanged += new PaletteSetStateEventHandler(OnStateChanged);
        }

        public void Start() { _paletteSet.Visible = true; }

        public void Insert(Group group) { _paleta.Grid.Insert(group); }
        public void Insert(DBPoint point) { _paleta.Grid.Insert(point); }
        public void Insert(Polyline polyline) { _paleta.Grid.Insert(polyline); }
        public void Insert(BlockReference blockReference) { _paleta.Grid.Insert(blockReference); }
        public void Update(ObjectId id) { _paleta.Grid.Update(id); }
        public void Select(ObjectId id) { _paleta.Grid.Select(id); }
        public void Select(ObjectId[] items) { _paleta.Grid.Select(items); }
        public void Remove(ObjectId id) { _paleta.Grid.Remove(id); }

        private void OnModify(string EntityHandle, string parameter, string val)
        {
            Mediator.Modify(EntityHandle, parameter, val);
        }

        private void OnSelect(string EntityHandle)
        {
            Mediator.SelectEntity(EntityHandle);
        }

        private void OnStateChanged(object sender, PaletteSetStateEventArgs e)
        {
            // Only the Hide state is acted on; showing the set again or any other state change
            // leaves the paleta alone.
            if (e.NewState == StateEventIndex.Hide) _paleta.OnClose();
        }
    }
}
