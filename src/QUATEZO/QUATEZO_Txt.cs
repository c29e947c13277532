/*
 * Gives translated UI strings by ID from a resource table kept in ZWGeoLP.dll, which sits in the
 * same folder as the executing assembly. The ResourceManager is static and loaded on first use. A
 * failed load shows a message and leaves it null, so each later call tries again, fails once more
 * and returns a fallback text.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace QUATEZO
{
    class QUATEZO_Txt
    {
        private static ResourceManager resourceManager;
        //------------------------------------------------------------------------
        public static string Get(string ID)
        {
            // Every call creates a new instance, but they all share the static resourceManager.
            QUATEZO_Txt txt = new QUATEZO_Txt();
            return txt.get(ID);
        }
        //------------------------------------------------------------------------
        private string get(string ID)
        {
            if (resourceManager == null)
            {
                initResources();
            }
            try
            {
                // ResourceManager.GetString returns null for an unknown ID without raising, so the
                // caller can receive null.
                string str = resourceManager.GetString(ID);
                return str;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
            // Reached only after an exception, for example when loading failed. It returns the
            // literal text followed by the ID.
            return "failed to load resource" + ID;
        }
        //------------------------------------------------------------------------
        private void initResources()
        {
            try
            {
                string executionLocation = Assembly.GetExecutingAssembly().Location;
                string path = Path.GetDirectoryName(executionLocation);

                // The path is built from the executing assembly's folder, so the DLL must sit next
                // to it.
                Assembly asm = Assembly.UnsafeLoadFrom(path + "\\ZWGeoLP.dll");
                // Resources are looked up under the base name LP.Properties.Resources in that
                // assembly.
                resourceManager = new ResourceManager("LP.Properties.Resources", asm);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
        }
        //------------------------------------------------------------------------
    }
}
