/*
 * Drives the coordinates palette end to end. The constructor builds a block with two attributes, a
 * grouped four-vertex polyline, points and more polylines at fixed handles. It then enables the
 * module flag, starts the mediator and takes the newest palette and its grid. Tests act through
 * buttons whose prompts read typed handles, through protected DataGridView handlers raised by
 * reflection, and through transactions that change the drawing. They then check row keys,
 * formatted cells and entity state. Rows are keyed by handle, and each polyline's vertex rows,
 * keyed handle_index, follow it. CoordinatesFormatTests checks number formatting against the
 * shared current settings and restores them afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QUATEZO;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Windows;

namespace ZWGeo.Tests
{
    /// <summary>The palette, opened past the licence check as ZWGEO:QUATEZO opens it.</summary>
    public class PaletteTests : IDisposable
    {
        readonly Drawing drawing = new Drawing();
        readonly PaletteSet palette;
        readonly DataGridView grid;
        readonly BlockReference block;
        readonly Polyline poly, poly2A, poly2A5;
        readonly DBPoint point, point12A;
        readonly Group group;

        public PaletteTests()
        {
            // The attribute pairs give the block's row WIDTH and MAKER columns.
            block = drawing.Block("Door", new Point3d(1, 2, 3), "WIDTH", "90", "MAKER", "Acme");
            // An open rectangle 4 by 3, whose grid row shows area 12 and length 4 + 3 + 4 = 11.
            poly = drawing.Polyline("Plot", false, 0, 0, 4, 0, 4, 3, 0, 3);
            point = drawing.Add(new DBPoint(new Point3d(5.5, 6, 0)));
            // The group holds only poly, so its row appears when poly is listed, and selecting the
            // group selects poly.
            group = drawing.Group("Fence", poly);
            // Fixed handles let tests compare keys as literal text such as "2A5_0"; the padding
            // points fill the handle gaps.
            drawing.SkipTo(0x2A);
            poly2A = drawing.Polyline("Road", false, 100, 0, 100, 9);
            drawing.SkipTo(0x12A);
            point12A = drawing.Add(new DBPoint(new Point3d(10, 0, 0)));
            drawing.SkipTo(0x2A5);
            // Three vertices with length 5 + 15 = 20; the grid's area for it is 37.5, the 15 by 5
            // triangle the path encloses.
            poly2A5 = drawing.Polyline("Road", false, 10, 0, 10, 5, 25, 5);
            // The module flag decides whether drawing changes reach the grid, so every test starts
            // with it on.
            QUATEZO_Module_mem.Enable();

            // A fresh mediator per test; Start opens the palette, which is then taken as the last
            // open PaletteSet form.
            ZWGeo_Commands.mediator = new QUATEZO_Mediator();
            ZWGeo_Commands.mediator.Start();
            palette = System.Windows.Forms.Application.OpenForms.OfType<PaletteSet>().Last();
            // Find searches nested controls, and Single fails unless exactly one control is named
            // Grid.
            grid = (DataGridView)palette.Controls.Find("Grid", true).Single();
        }

        public void Dispose()
        {
            palette.Dispose();
        }

        void Press(string button, params string[] typed)
        {
            // Input is queued before the click because the button's handler runs, and prompts,
            // during PerformClick.
            Drawing.Type(typed);
            ((Button)palette.Controls.Find(button, true).Single()).PerformClick();
        }

        /// <summary>
        /// ID cell text in current row order, which the erase and sort tests compare against.
        /// </summary>
        string[] Keys => grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ID"].Value.ToString()).ToArray();

        DataGridViewRow Row(DBObject obj) => grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["ID"].Value.ToString() == obj.Handle.ToString());

        string Shown(DataGridViewRow row, string column) => row.Cells[column].FormattedValue.ToString();

        string[] HiddenKeys => grid.Rows.Cast<DataGridViewRow>().Where(r => !r.Visible).Select(r => r.Cells["ID"].Value.ToString()).ToArray();

        /// <summary>
        /// Lists all six objects; the group row is added too because poly is one of its members.
        /// </summary>
        void AddAll() => Press("Add_btn", Drawing.Handles(block, poly, point, poly2A, point12A, poly2A5));

        void Raise(string handler, EventArgs e) =>
            typeof(DataGridView).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(grid, new object[] { e });

        /// <summary>
        /// Clicks the object's row in the named column, which is how the Select and Expand columns
        /// are driven.
        /// </summary>
        void Click(DBObject obj, string column) => Raise("OnCellClick", new DataGridViewCellEventArgs(grid.Columns[column].Index, Row(obj).Index));

        /// <summary>Right-clicks the column's header with the mouse over it.</summary>
        ContextMenuStrip HeaderMenu(string column)
        {
            int index = grid.Columns[column].Index;
            // Row -1 gives the header cell's bounds.
            Rectangle header = grid.GetCellDisplayRectangle(index, -1, false);
            // The pointer is placed at the header's centre in screen coordinates before the right
            // click is raised on that header.
            Cursor.Position = grid.PointToScreen(new Point(header.X + header.Width / 2, header.Y + header.Height / 2));
            Raise("OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(index, -1, 1, 1, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)));
            QUATEZO_Paleta paleta = palette.Controls.OfType<QUATEZO_Paleta>().Single();
            // The menu is a private field, so it is read from the palette control by reflection.
            return (ContextMenuStrip)typeof(QUATEZO_Paleta).GetField("ColumnEdit_mnu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(paleta);
        }

        void Change(DBObject obj, Action<DBObject> change)
        {
            using (Transaction tr = drawing.Db.TransactionManager.StartTransaction())
            {
                // The object is reopened for write in a new transaction, and the commit is what
                // the grid must react to before the test checks it.
                change(tr.GetObject(obj.ObjectId, OpenMode.ForWrite));
                tr.Commit();
            }
        }

        string Attribute(string tag)
        {
            // A fresh transaction opens each attribute; Single fails if the tag is missing or
            // repeated.
            using (Transaction tr = drawing.Db.TransactionManager.StartTransaction())
                return block.AttributeCollection.Select(id => (AttributeReference)tr.GetObject(id, OpenMode.ForRead)).Single(a => a.Tag == tag).TextString;
        }

        [Fact]
        public void AddButtonListsBlocksPolylinesPointsAndGroups()
        {
            Press("Add_btn", Drawing.Handles(block, poly, point));

            // Expected order is block, group, poly, poly's four vertex rows 0 to 3, then point.
            Assert.Equal(new[] { block.Handle.ToString(), group.Handle.ToString(), poly.Handle.ToString() }
                .Concat(Enumerable.Range(0, 4).Select(i => poly.Handle + "_" + i)).Concat(new[] { point.Handle.ToString() }), Keys);
            Assert.Equal("Door", Row(block).Cells["Name"].Value);
            Assert.Equal(new[] { "1.000", "2.000", "3.000", "90", "Acme" }, new[] { "X", "Y", "Z", "WIDTH", "MAKER" }.Select(c => Shown(Row(block), c)));
            Assert.Equal("Fence", Row(group).Cells["Name"].Value);
            Assert.Equal(new[] { "12.000", "11.000" }, new[] { "Area", "Length" }.Select(c => Shown(Row(poly), c)));
            // Row 5 is poly's vertex 2, at 4,3.
            Assert.Equal("4.000", Shown(grid.Rows[5], "X"));
            Assert.Equal("5.500", Shown(Row(point), "X"));

            // Listing poly again keeps 8 rows, so an object already listed is not added twice.
            Press("Add_btn", Drawing.Handles(poly));
            Assert.Equal(8, grid.Rows.Count);
        }

        [Fact]
        public void GridEditsMoveObjectsAndSetAttributes()
        {
            AddAll();
            Row(point).Cells["X"].Value = "7.25";
            // Row(poly).Index + 2 is vertex 1 at 4,0, so setting Y to 9.5 moves that vertex to
            // 4,9.5.
            grid["Y", Row(poly).Index + 2].Value = 9.5;
            Row(block).Cells["MAKER"].Value = "Bolt";

            Assert.Equal(7.25, point.Position.X);
            Assert.Equal(new Point3d(4, 9.5, 0), poly.GetPoint3dAt(1));
            Assert.Equal("Bolt", Attribute("MAKER"));
            Assert.False(Row(block).Cells["MAKER"].InheritedState.HasFlag(DataGridViewElementStates.ReadOnly));

            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            // Output is captured to check the message printed for text that is not a number.
            Console.SetOut(printed);
            try
            {
                grid.CurrentCell = Row(point).Cells["X"];
                grid.BeginEdit(true);
                // The edit is rejected: the grid leaves edit mode and both the cell and the point
                // keep 7.25.
                grid.EditingControl.Text = "seven";
                grid.EndEdit();
            }
            finally
            {
                // Restored even if the edit throws, so later output goes to the real console.
                Console.SetOut(console);
            }
            Assert.Contains("seven", printed.ToString());
            Assert.False(grid.IsCurrentCellInEditMode);
            Assert.Equal(7.25, Row(point).Cells["X"].Value);
            Assert.Equal(7.25, point.Position.X);
        }

        [Fact]
        public void SelectButtonSelectsTheObjectOrTheGroupsMembers()
        {
            AddAll();
            Click(block, "Select");
            // SelectImplied returns the editor's current selection, which the Select click set.
            Assert.Equal(new[] { block.ObjectId }, drawing.Doc.Editor.SelectImplied().Value.GetObjectIds());
            Assert.True(Row(block).Selected);

            Click(group, "Select");
            // Clicking the group's row selects its members, here only poly, and moves the row
            // selection from block to poly.
            Assert.Equal(new[] { poly.ObjectId }, drawing.Doc.Editor.SelectImplied().Value.GetObjectIds());
            Assert.True(Row(poly).Selected);
            Assert.False(Row(block).Selected);
        }

        [Fact]
        public void DrawingChangesReachTheGridUnlessDisabled()
        {
            AddAll();
            Change(point, o => ((DBPoint)o).Position = new Point3d(8, 6, 0));
            Assert.Equal(8.0, Row(point).Cells["X"].Value);

            Change(poly2A, o => o.Erase());
            // The first eight keys are block, group, poly, its four vertices and point; with 2A
            // erased, its row and vertex rows are gone, so 12A comes next.
            Assert.Equal(new[] { "12A", "2A5", "2A5_0", "2A5_1", "2A5_2" }, Keys.Skip(8));

            Drawing.Type(Drawing.Handles(block, point));
            // A selection made at the prompt is mirrored in the grid's selected rows.
            drawing.Doc.Editor.GetSelection();
            Assert.Equal(new[] { Row(point), Row(block) }, grid.SelectedRows.Cast<DataGridViewRow>().OrderByDescending(r => r.Index));

            // While the flag is off, neither the move nor the erase reaches the grid; once it is
            // back on, the next move does.
            QUATEZO_Module_mem.Disable();
            Change(point, o => ((DBPoint)o).Position = new Point3d(9, 6, 0));
            Change(point12A, o => o.Erase());
            Assert.Equal(8.0, Row(point).Cells["X"].Value);
            Assert.Contains("12A", Keys);

            QUATEZO_Module_mem.Enable();
            Change(point, o => ((DBPoint)o).Position = new Point3d(10, 6, 0));
            Assert.Equal(10.0, Row(point).Cells["X"].Value);
        }

        [Fact]
        public void ExpandTogglesOnlyThatPolylinesVerticesAndCollapseAllEvery()
        {
            AddAll();
            // Only 2A's two vertex rows are hidden, and the other polylines' vertices stay
            // visible.
            Click(poly2A, "Expand");
            Assert.Equal(new[] { "2A_0", "2A_1" }, HiddenKeys);
            Click(poly2A, "Expand");
            Assert.Empty(HiddenKeys);

            // Collapse all hides every key containing an underscore, that is, every vertex row of
            // every polyline.
            HeaderMenu("Expand").Items.Cast<ToolStripItem>().Single(i => i.Text == "Collapse all vertices").PerformClick();
            Assert.Equal(Keys.Where(k => k.Contains("_")), HiddenKeys);
        }

        [Fact]
        public void HeaderClickOrHeaderValueChangeThrowsNothingAndHidesNoRow()
        {
            AddAll();
            // Row -1 is the header, which the static click handler must ignore.
            QUATEZO_Grid.OnCellClick(grid, grid, new DataGridViewCellEventArgs(grid.Columns["Expand"].Index, -1));
            Assert.Empty(HiddenKeys);
            // .NET reports a header text change as a value change in row -1.
            Raise("OnCellValueChanged", new DataGridViewCellEventArgs(grid.Columns["X"].Index, -1));
        }

        [Fact]
        public void HeaderMenuHidesAColumnAndShowsItAgain()
        {
            AddAll();
            ContextMenuStrip menu = HeaderMenu("Y");
            // Hiding a column works from the header menu opened on that column.
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Hide column").PerformClick();
            Assert.False(grid.Columns["Y"].Visible);

            // Hidden columns are listed under the menu's IDS_ColumnShow item; showing Y removes it
            // again, leaving that list empty.
            ToolStripMenuItem show = (ToolStripMenuItem)menu.Items["IDS_ColumnShow"];
            show.DropDownItems["Y"].PerformClick();
            Assert.True(grid.Columns["Y"].Visible);
            Assert.Equal(0, show.DropDownItems.Count);
        }

        [Fact]
        public void SortComparesNumbersAndKeepsVerticesUnderTheirPolyline()
        {
            AddAll();
            // X is 1 for block, 5.5 for point and 10 for 12A; sorting as text would put "10.000"
            // before "5.500", so this order proves a numeric compare.
            grid.Sort(grid.Columns["X"], ListSortDirection.Ascending);
            string[] byX = Drawing.Handles(block, point, point12A).Split(' ');
            Assert.Equal(byX, Keys.Where(byX.Contains));

            // Lengths are 9 for 2A, 11 for poly and 20 for 2A5, and each polyline's vertex rows
            // stay directly under it after the sort.
            grid.Sort(grid.Columns["Length"], ListSortDirection.Ascending);
            string[] polylines = { "2A", "2A_0", "2A_1", poly.Handle.ToString() };
            Assert.Equal(polylines.Concat(Enumerable.Range(0, 4).Select(i => poly.Handle + "_" + i)).Concat(new[] { "2A5", "2A5_0", "2A5_1", "2A5_2" }),
                Keys.Where(k => k.StartsWith("2A") || k.StartsWith(poly.Handle.ToString())));
        }

        [Fact]
        public void ClearButtonLeavesTheDefaultColumns()
        {
            AddAll();
            Press("Clear_btn");
            Assert.Equal(0, grid.Rows.Count);
            // Clear removes the rows and the attribute, area and length columns added for listed
            // objects, leaving the six fixed columns.
            Assert.Equal(new[] { "ID", "Select", "Name", "X", "Y", "Z" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
        }

        void InSettingsDialog(Action<QUATEZO_Settings_View> edit, string button)
        {
            // Press does not return until the dialog closes, so a WinForms timer ticking every 50
            // ms waits for it to become visible, then edits the view and clicks the button.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form dialog = System.Windows.Forms.Application.OpenForms.OfType<QUATEZO_Settings_dlg>().FirstOrDefault();
                if (dialog == null || !dialog.Visible) return;
                timer.Stop();
                PropertyGrid properties = (PropertyGrid)dialog.Controls["Properties"];
                // Checks that DecPlaces is shown in the property grid as "Decimal places".
                Assert.Equal("Decimal places", TypeDescriptor.GetProperties(properties.SelectedObject)["DecPlaces"].DisplayName);
                edit((QUATEZO_Settings_View)properties.SelectedObject);
                ((Button)dialog.Controls[button]).PerformClick();
            };
            timer.Start();
            Press("Settings_btn");
            // The timer is disposed only after Press has returned with the dialog closed.
            timer.Dispose();
        }

        [Fact]
        public void SettingsDialogSaveAppliesAndCancelDiscards()
        {
            AddAll();
            // A copy of the current settings, restored in finally so later tests see the values
            // they started with.
            QUATEZO_Settings kept = new QUATEZO_Settings();
            kept.SetValues(new QUATEZO_Current_Settings().GetSettings());
            try
            {
                InSettingsDialog(view => { view.DecSeparator = ","; view.DecPlaces = 1; }, "Save_btn");
                // With a comma and one place, point's 5.5 reads 5,5 and 2A5's area 37.5 reads
                // 37,5.
                Assert.Equal("5,5", Shown(Row(point), "X"));
                Assert.Equal("37,5", Shown(Row(poly2A5), "Area"));

                InSettingsDialog(view => { view.DecSeparator = "."; view.DecPlaces = 4; }, "Cancel_btn");
                // Cancel discards the edits, so the saved comma and one place stay in force.
                Assert.Equal("5,5", Shown(Row(point), "X"));
            }
            finally
            {
                new QUATEZO_Current_Settings().SetValues(kept);
            }
        }
    }

    public class CoordinatesFormatTests
    {
        [Fact]
        public void ReadsAndShowsNumbersWithTheSettingsSeparatorAndPlaces()
        {
            // Changes to sets take effect on Format directly, so the original values are copied
            // into kept first.
            QUATEZO_Settings sets = new QUATEZO_Current_Settings().GetSettings();
            QUATEZO_Settings kept = new QUATEZO_Settings();
            kept.SetValues(sets);
            sets.DecimalSeparator = ",";
            sets.DecimalPrecision = 1;
            try
            {
                // 1.26 rounded to one place, with the comma, gives 1,3.
                Assert.Equal("1,3", QUATEZO_CoordinatesFormat.Format(1.26));
                // Text that uses the set separator is parsed and reformatted, while text with the
                // other separator or no number comes back unchanged.
                Assert.Equal("3,1", QUATEZO_CoordinatesFormat.Format("3,14"));
                Assert.Equal("3.14", QUATEZO_CoordinatesFormat.Format("3.14"));
                Assert.Equal("Door", QUATEZO_CoordinatesFormat.Format("Door"));
                // The format object also works as a format provider, so Convert reads "2,5" as
                // 2.5.
                Assert.Equal(2.5, Convert.ToDouble("2,5", new QUATEZO_CoordinatesFormat()));
            }
            finally
            {
                sets.SetValues(kept);
            }
        }
    }
}
