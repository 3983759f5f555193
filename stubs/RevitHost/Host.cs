// Stand-in of the host program: loads the add-in from its manifest, opens a model, runs a command
// on an STA thread inside the transaction its attribute asks for, and reports what changed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.StandIn;
using Autodesk.Revit.UI;
using Forms = System.Windows.Forms;

namespace RevitHost
{
    /// <summary>What one run of the host gave.</summary>
    public class HostRun
    {
        public Result Result;
        public string Message = "";
        public Document Document;
        public List<string> Changes = new List<string>();
        public List<int> Selection = new List<int>();
        public List<string> Commands = new List<string>();
        public string Output = "";
    }

    public static class Host
    {
        private static readonly object Gate = new object();
        private static Autodesk.Revit.ApplicationServices.Application application;

        /// <summary>The manifest BID.addin beside the host (its original folder, also when the assembly was shadow-copied).</summary>
        public static string ManifestPath()
        {
            string path = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Host).Assembly.CodeBase).LocalPath), "BID.addin");
            if (!File.Exists(path)) throw new FileNotFoundException("BID.addin was not found beside the host.", path);
            return path;
        }

        private static IEnumerable<XElement> Entries(string type)
        {
            return XDocument.Load(ManifestPath()).Root.Elements("AddIn").Where(a => (string)a.Attribute("Type") == type);
        }

        private static object Create(XElement entry)
        {
            string file = Path.Combine(Path.GetDirectoryName(ManifestPath()), ((string)entry.Element("Assembly")).Trim());
            // An add-in already loaded (as by tests that reference it) is used as it is, so its types stay the same.
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == Path.GetFileNameWithoutExtension(file))
                ?? Assembly.LoadFrom(file);
            Type type = assembly.GetType(((string)entry.Element("FullClassName")).Trim(), true);
            return Activator.CreateInstance(type);
        }

        /// <summary>Makes the application and calls OnStartup of the manifest's applications, once per process.</summary>
        private static Autodesk.Revit.ApplicationServices.Application Start()
        {
            lock (Gate)
            {
                if (application != null) return application;
                // Without a display (Mono, no X server) forms cannot start; commands without dialogs still run.
                try { Forms.Application.EnableVisualStyles(); } catch (TypeInitializationException) { }
                application = new Autodesk.Revit.ApplicationServices.Application();
                UIControlledApplication ui = new UIControlledApplication(application);
                // OnShutdown of these applications is never called by this stub, unlike in the
                // host, which calls it as it closes.
                foreach (XElement entry in Entries("Application")) ((IExternalApplication)Create(entry)).OnStartup(ui);
                return application;
            }
        }

        /// <summary>Starts the add-in and opens the model, for calls made on it directly (as by tests).</summary>
        public static ExternalCommandData Open(string modelPath)
        {
            Autodesk.Revit.ApplicationServices.Application app = Start();
            UIApplication uiApp = new UIApplication(app) { ActiveUIDocument = new UIDocument(ModelFile.Load(modelPath, app)) };
            return new ExternalCommandData(uiApp);
        }

        public static HostRun Run(string modelPath, string command, IList<string> select, IList<string> picks, string savePath, TextWriter output)
        {
            HostRun run = new HostRun();
            StringWriter text = new StringWriter();
            Action<string> print = line => { text.WriteLine(line); if (output != null) output.WriteLine(line); };

            run.Commands = Entries("Command").Select(e => ((string)e.Element("Text")).Trim()).ToList();
            if (string.IsNullOrEmpty(command))
            {
                run.Commands.ForEach(print);
                run.Result = Result.Succeeded;
                run.Output = text.ToString();
                return run;
            }
            XElement entry = Entries("Command").FirstOrDefault(e => string.Equals(((string)e.Element("Text")).Trim(), command, StringComparison.OrdinalIgnoreCase));
            if (entry == null) throw new ArgumentException("No command " + command + " in the manifest.");

            Autodesk.Revit.ApplicationServices.Application app = Start();
            Document doc = ModelFile.Load(modelPath, app);
            UIDocument uidoc = new UIDocument(doc);
            UIApplication uiApp = new UIApplication(app) { ActiveUIDocument = uidoc };
            if (select != null) uidoc.Selection.SetElementIds(select.Select(s => new ElementId(int.Parse(s.Trim()))).ToList());
            if (picks != null) uidoc.Selection.PendingPicks.AddRange(picks);
            var before = ModelFile.Capture(doc);

            Shortcuts shortcuts = new Shortcuts();
            // The command runs on a new STA thread that is joined at once, not on the host's own
            // user-interface thread.
            Thread thread = new Thread(() =>
            {
                Forms.Form main = shortcuts.Open(doc.Title);
                string message = "";
                Transaction transaction = null;
                try
                {
                    IExternalCommand cmd = (IExternalCommand)Create(entry);
                    TransactionAttribute attr = (TransactionAttribute)Attribute.GetCustomAttribute(cmd.GetType(), typeof(TransactionAttribute));
                    if (attr != null && attr.Mode == TransactionMode.Automatic)
                    {
                        transaction = new Transaction(doc, command);
                        transaction.Start();
                    }
                    // The element set passed in is new and never read afterward, whereas the host
                    // highlights the elements a failed command puts in it.
                    run.Result = cmd.Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
                }
                catch (Exception ex)
                {
                    // An exception from the command is printed with the output here, not shown in
                    // a dialog as the host does.
                    print("Exception: " + ex);
                    run.Result = Result.Failed;
                }
                run.Message = message ?? "";
                if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
                {
                    if (run.Result == Result.Succeeded) transaction.Commit(); else transaction.RollBack();
                }
                shortcuts.RunTyped(doc, print);
                // A modeless window of the add-in keeps the host running until it closes.
                while (Forms.Application.OpenForms.Cast<Forms.Form>().Any(f => f != main && f.Visible && !f.InvokeRequired))
                {
                    Forms.Application.DoEvents();
                    Thread.Sleep(20);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();

            run.Document = doc;
            run.Changes = ModelFile.Diff(before, ModelFile.Capture(doc));
            run.Selection = uidoc.Selection.GetElementIds().Select(id => id.IntegerValue).ToList();
            print("Result: " + run.Result);
            if (run.Message != "") print("Message: " + run.Message);
            run.Changes.ForEach(print);
            print("Selection: " + string.Join(",", run.Selection));
            if (!string.IsNullOrEmpty(savePath)) ModelFile.Save(doc, savePath);
            run.Output = text.ToString();
            return run;
        }
    }
}
