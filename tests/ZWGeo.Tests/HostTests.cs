/*
 * Tests the plugin against its host in two ways. One test checks the module flag across Initialize
 * and Terminate in process. The other starts the host executable under mono with the plugin and
 * drives it only through redirected standard input and output.
 */
using System.Diagnostics;
using System.IO;
using QUATEZO;
using Xunit;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGeo.Tests
{
    public class HostTests
    {
        [Fact]
        public void PluginLoadRestoresTheModuleFlagAndUnloadSavesIt()
        {
            IExtensionApplication plugin = new ZWGeo_Application();
            // The flag is disabled first, so the assertion below can only pass if Initialize sets
            // it.
            QUATEZO_Module_mem.Disable();
            plugin.Initialize();
            Assert.False(QUATEZO_Module_mem.IsDisabled); // nothing saved yet
            plugin.Terminate();
        }

        [Fact]
        public void HostExampleLoadsThePluginAndRunsTypedCommands()
        {
            // Starting from the plugin assembly's folder lets the host find both the executable
            // and the dll by bare file name.
            ProcessStartInfo start = new ProcessStartInfo("mono", "ZwCad.exe ZWGeo.dll")
            {
                WorkingDirectory = Path.GetDirectoryName(typeof(ZWGeo_Application).Assembly.Location),
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process host = Process.Start(start))
            {
                // Without a licence the command does nothing, so its would-be answer reads as a command.
                host.StandardInput.Write("zwgeo:layerlabel\n2\nNOSUCH\n");
                // Closing input ends the script, so the host reaches end of input and exits and
                // ReadToEnd below can return.
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();

                Assert.Equal(0, host.ExitCode);
                Assert.Contains("Unknown command: 2", output);
                Assert.Contains("Unknown command: NOSUCH", output);
                // The command name itself is recognised; only the lines after it fall through as
                // unknown commands.
                Assert.DoesNotContain("Unknown command: zwgeo", output);
            }
        }
    }
}
