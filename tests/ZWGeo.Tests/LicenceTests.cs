/*
 * Tests the licence check against codes stored in the registry under a fixed local-machine key.
 * Each test's constructor and Dispose delete that key, so no stored code carries over between
 * tests. Check runs the reader and asserts that every case here ends in the unknown state and
 * unknown licence type, whether no code or a bad code is stored. CodeExploded is also tested
 * directly, splitting a code into application, licence type and time fields and throwing on bad
 * ones.
 */
using System;
using License;
using Microsoft.Win32;
using UserPC;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGeo.Tests
{
    public class LicenceTests : IDisposable
    {
        const string KeyPath = @"SOFTWARE\Kestrelsoft\ZWGeo\2020";

        public LicenceTests()
        {
            // Passing false lets the delete pass silently when the key is absent.
            Registry.LocalMachine.DeleteSubKeyTree(KeyPath, false);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(KeyPath, false);
        }

        static LicenseReader Check()
        {
            LicenseReader reader = new LicenseReader(new Aktywator.ZWGeo2020());
            reader.Check();
            Assert.IsType<UnKnownState>(reader.GetState());
            Assert.IsType<LicUnknown>(reader.GetLicType());
            return reader;
        }

        [Fact]
        public void WithNoCodeTheCommandDoesNothing()
        {
            Check();
            Drawing drawing = new Drawing();
            Polyline poly = drawing.Polyline("Road", false, 0, 0, 10, 0);

            Drawing.Type(Drawing.Handles(poly));
            // The command runs with the polyline's handle queued as its answer.
            FrontMeasure_cmd.Front_Measure();

            Assert.Empty(drawing.All<AlignedDimension>());
            // The queued handle is still unread, showing the command never prompted for a
            // selection.
            Assert.Equal(Drawing.Handles(poly), Console.In.ReadLine());
        }

        [Theory]
        [InlineData("ZG200000K0000000")] // wrong checksum
        [InlineData("ZG200000X0000000")] // unknown type letter
        [InlineData("AB200000K0000000")] // another application
        [InlineData("ZG200000K000")] // too short
        public void ABadCodeIsNoLicence(string code)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath))
            {
                // The code goes under value name c; t holds the same text in every case, so only
                // the code varies.
                key.SetValue("c", code);
                key.SetValue("t", "5052531");
            }

            // Every bad code must leave the reader in the same unknown state as no code at all.
            Check();
            Assert.False(ZWGeo_License.IsActive());
        }

        [Fact]
        public void CodeFieldsAreReadAndTheirErrorsThrown()
        {
            Assert.Throws<CodeTypeError>(() => new CodeExploded("ZG200000X0000000").GetLicType());
            Assert.Throws<CodeForNoneOfApplicationError>(() => new CodeExploded("AB200000K0000000").GetApp());
            Assert.IsType<FullModule>(new CodeExploded("ZG200000K0000000").GetApp().GetModule());
            Assert.IsType<UnlimitedLic>(new CodeExploded("ZG200000E0000000").GetTime());

            // A time-boxed code carries a period in days counted from the installation date; this
            // one gives 30, so expiry falls thirty days after installation.
            TimeBoxedLic time = Assert.IsType<TimeBoxedLic>(new CodeExploded("ZG200000T01E0000").GetTime());
            time.SetInstalationDate(new DateTime(2026, 1, 15));
            Assert.Equal(30, time.getLicensePeriod());
            Assert.Equal(new DateTime(2026, 2, 14), time.ExpirationDate());
        }
    }
}
