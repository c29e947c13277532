/*
 * Drives two labelling commands on an in-memory drawing holding an open road polyline and a closed
 * plot polyline, answering their prompts through Drawing.Type. Every dimension or text the
 * commands add is checked against the expected segment list. A third test checks how the settings
 * file is parsed and which defaults apply when the file is missing.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGeo.Tests
{
    /// <summary>The labelling commands, run past the licence check with the calls the command makes.</summary>
    public class CommandTests
    {
        class FrontMeasure : FrontMeasure_cmd
        {
            public void Run() { Initialize(); Evaluate(); Finalize(); }
        }

        class LayerLabel : LayerMarker_cmd
        {
            public void Run() { Initialize(); Evaluate(); Finalize(); }
        }

        readonly Drawing drawing = new Drawing();
        readonly Polyline road, plot;

        public CommandTests()
        {
            // Road runs (0,0), (10,0), (10,5) and stays open, giving two segments; the plot is a
            // closed 6 by 8 rectangle from (20,0), giving four.
            road = drawing.Polyline("Road", false, 0, 0, 10, 0, 10, 5);
            plot = drawing.Polyline("Plot", true, 20, 0, 26, 0, 26, 8, 20, 8);
        }

        /// <summary>
        /// The road's two segments come first, then the plot's four, the last of which is the
        /// closing edge back to (20,0).
        /// </summary>
        static readonly Point3d[][] Segments =
        {
            new[] { new Point3d(0, 0, 0), new Point3d(10, 0, 0) }, new[] { new Point3d(10, 0, 0), new Point3d(10, 5, 0) },
            new[] { new Point3d(20, 0, 0), new Point3d(26, 0, 0) }, new[] { new Point3d(26, 0, 0), new Point3d(26, 8, 0) },
            new[] { new Point3d(26, 8, 0), new Point3d(20, 8, 0) }, new[] { new Point3d(20, 8, 0), new Point3d(20, 0, 0) },
        };

        [Fact]
        public void FrontMeasureDimensionsEverySegment()
        {
            // Two runs are made yet only six dimensions are expected, so the run that meets the
            // empty answer must add none.
            Drawing.Type(Drawing.Handles(road, plot), "");
            new FrontMeasure().Run();
            new FrontMeasure().Run();

            AlignedDimension[] dims = drawing.All<AlignedDimension>();
            Assert.Equal(Segments.Select(s => s[0]), dims.Select(d => d.XLine1Point));
            Assert.Equal(Segments.Select(s => s[1]), dims.Select(d => d.XLine2Point));
            // "- " and " " are the default prefix and suffix (see SettingsFileRules). They
            // surround <>, which the dimension replaces with the measured length.
            Assert.All(dims, d => Assert.Equal("- <> ", d.DimensionText));
            using (Transaction tr = drawing.Db.TransactionManager.StartTransaction())
            {
                DimStyleTable styles = (DimStyleTable)tr.GetObject(drawing.Db.DimStyleTableId, OpenMode.ForRead);
                Assert.All(dims, d => Assert.Equal(styles["ZWGeo_FrontMeasure"], d.DimensionStyle));
                DimStyleTableRecord style = (DimStyleTableRecord)tr.GetObject(styles["ZWGeo_FrontMeasure"], OpenMode.ForRead);
                Assert.Equal(new object[] { 0.75, '.', 3 }, new object[] { style.Dimtxt, style.Dimdsep, style.Dimdec });
            }
        }

        [Fact]
        public void LayerLabelWritesTheLayerAlongEverySegment()
        {
            Drawing.Type(Drawing.Handles(road, plot));
            new LayerLabel().Run();

            MText[] texts = drawing.All<MText>();
            Assert.Equal(new[] { "Road", "Road", "Plot", "Plot", "Plot", "Plot" }, texts.Select(t => t.Contents));
            Assert.Equal(Segments.Select(s => new Point3d((s[0].X + s[1].X) / 2, (s[0].Y + s[1].Y) / 2, 0)), texts.Select(t => t.Location));
            // Rounding to whole degrees modulo 180 ignores direction except for sign. C#'s % keeps
            // the dividend's sign, so the leftward top edge at 180 degrees gives 0, while the
            // downward closing edge at -90 stays -90.
            Assert.Equal(new[] { 0, 90, 0, 90, 0, -90 }, texts.Select(t => (int)Math.Round(t.Rotation * 180 / Math.PI) % 180));
            Assert.All(texts, t => Assert.Equal(0.75, t.TextHeight));
        }

        [Fact]
        public void SettingsFileRules()
        {
            // The file is taken from an Appdata folder beside the built assembly, and its shipped
            // text is written back in finally whatever the asserts do.
            string file = Path.Combine(Path.GetDirectoryName(typeof(ZWGeo_Settings).Assembly.Location), "Appdata", "Settings.cfg");
            string shipped = File.ReadAllText(file);
            try
            {
                // The expected values show that comment lines and a line with no = are skipped, a
                // trailing // note is dropped, quotes are removed and spaces around = don't
                // matter. They also show that a second = in "L = " cuts the prefix to "L ".
                File.WriteAllText(file, "// comment\n[FrontMeasure]\nFM_Prefix=\"L = \" // a note\nFM_Suffix=\" m\"\nFM_Height = 1.5\nnot a setting\n");
                ZWGeo_Settings read = new ZWGeo_Default_Settings();
                Assert.Equal(new object[] { "L ", " m", 1.5 }, new object[] { read.FM_Prefix, read.FM_Suffix, read.FM_Height });

                // With the file gone, the defaults apply: prefix "- ", suffix " ", height 0.75.
                File.Delete(file);
                read = new ZWGeo_Default_Settings();
                Assert.Equal(new object[] { "- ", " ", 0.75 }, new object[] { read.FM_Prefix, read.FM_Suffix, read.FM_Height });
            }
            finally
            {
                File.WriteAllText(file, shipped);
            }
        }
    }
}
