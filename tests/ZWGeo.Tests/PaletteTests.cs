using System;
using System.Linq;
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

        public PaletteTests()
        {
            ZWGeo_Commands.mediator = new QUATEZO_Mediator();
            ZWGeo_Commands.mediator.Start();
            palette = System.Windows.Forms.Application.OpenForms.OfType<PaletteSet>().Last();
            grid = (DataGridView)palette.Controls.Find("Grid", true).Single();
        }

        public void Dispose()
        {
            palette.Dispose();
        }

        void Press(string button, params string[] typed)
        {
            Drawing.Type(typed);
            ((Button)palette.Controls.Find(button, true).Single()).PerformClick();
        }

        string[] Keys => grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ID"].Value.ToString()).ToArray();

        DataGridViewRow Row(DBObject obj) => grid.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["ID"].Value.ToString() == obj.Handle.ToString());

        string Shown(DataGridViewRow row, string column) => row.Cells[column].FormattedValue.ToString();

        [Fact]
        public void AddButtonListsBlocksPolylinesPointsAndGroups()
        {
            BlockReference block = drawing.Block("Door", new Point3d(1, 2, 3), "WIDTH", "90", "MAKER", "Acme");
            Polyline poly = drawing.Polyline("Plot", true, 0, 0, 4, 0, 4, 3, 0, 3);
            DBPoint point = drawing.Add(new DBPoint(new Point3d(5.5, 6, 0)));
            Group group = drawing.Group("Fence", poly);

            Press("Add_btn", Drawing.Handles(block, poly, point));

            Assert.Equal(new[] { block.Handle.ToString(), group.Handle.ToString(), poly.Handle.ToString() }
                .Concat(Enumerable.Range(0, 4).Select(i => poly.Handle + "_" + i)).Concat(new[] { point.Handle.ToString() }), Keys);
            Assert.Equal("Door", Row(block).Cells["Name"].Value);
            Assert.Equal(new[] { "1.000", "2.000", "3.000", "90", "Acme" }, new[] { "X", "Y", "Z", "WIDTH", "MAKER" }.Select(c => Shown(Row(block), c)));
            Assert.Equal("Fence", Row(group).Cells["Name"].Value);
            Assert.Equal(new[] { "12.000", "14.000" }, new[] { "Area", "Length" }.Select(c => Shown(Row(poly), c)));
            Assert.Equal("4.000", Shown(grid.Rows[5], "X"));
            Assert.Equal("5.500", Shown(Row(point), "X"));

            Press("Add_btn", Drawing.Handles(poly));
            Assert.Equal(8, grid.Rows.Count);
        }
    }
}
