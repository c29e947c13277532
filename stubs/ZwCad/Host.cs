// Stand-in for ZWCAD's host program (ZWCAD is not rebuilt): the host example `ZwCad.exe <plug-in dll>`.
// It opens an empty drawing, loads the plug-in, starts its IExtensionApplications, then runs each typed
// command on the WinForms UI thread; a command's prompts read the lines that follow.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;

namespace ZwSoft.ZwCAD
{
    static class Host
    {
        private static readonly BlockingCollection<string> answers = new BlockingCollection<string>();
        private static volatile bool prompting;

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ZwCad.exe <plug-in dll>");
                return 2;
            }
            Document doc = new Document();
            ApplicationServices.Application.DocumentManager.MdiActiveDocument = doc;

            Type[] types = Assembly.LoadFrom(args[0]).GetTypes();
            List<IExtensionApplication> apps = types
                .Where(t => typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (IExtensionApplication)Activator.CreateInstance(t)).ToList();
            Dictionary<string, MethodInfo> commands = types.SelectMany(t => t.GetMethods())
                .Where(m => m.IsStatic && m.IsDefined(typeof(CommandMethodAttribute)))
                .ToDictionary(m => m.GetCustomAttribute<CommandMethodAttribute>().GlobalName, StringComparer.OrdinalIgnoreCase);
            apps.ForEach(a => a.Initialize());

            Editor.ReadLine = () =>
            {
                prompting = true;
                return answers.Take();
            };

            Control ui = new Control();
            ui.CreateControl();
            IntPtr created = ui.Handle;
            new Thread(() => ReadCommands(ui, doc, commands, apps)) { IsBackground = true }.Start();
            System.Windows.Forms.Application.Run();
            return 0;
        }

        /// <summary>
        /// A line answers a waiting prompt, else it names a command; after each line the reader waits
        /// until the UI thread is idle again or a prompt waits.
        /// </summary>
        private static void ReadCommands(Control ui, Document doc, Dictionary<string, MethodInfo> commands, List<IExtensionApplication> apps)
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (prompting)
                {
                    prompting = false;
                    answers.Add(line);
                }
                else if (line.Trim().Length > 0)
                    ui.BeginInvoke((Action)(() => Run(line.Trim(), doc, commands)));

                ManualResetEventSlim idle = new ManualResetEventSlim();
                ui.BeginInvoke((Action)idle.Set);
                while (!idle.Wait(20) && !prompting) { }
            }
            if (prompting)
            {
                prompting = false;
                answers.Add("");
            }
            ui.Invoke((Action)(() =>
            {
                apps.ForEach(a => a.Terminate());
                System.Windows.Forms.Application.Exit();
            }));
        }

        private static void Run(string name, Document doc, Dictionary<string, MethodInfo> commands)
        {
            MethodInfo command;
            if (!commands.TryGetValue(name, out command))
            {
                Console.WriteLine("Unknown command: " + name);
                return;
            }
            try
            {
                command.Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
            doc.OnCommandEnded();
        }
    }
}
