// Stand-in of the host program: its main window takes the keys typed while a command runs, and
// afterwards runs the host commands whose keyboard shortcuts (KeyboardShortcuts.xml beside the
// host) were typed, each in its own transaction, as the host does when the command has ended.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Forms = System.Windows.Forms;

namespace RevitHost
{
    public class Shortcuts
    {
        private readonly StringBuilder typed = new StringBuilder();
        private Forms.Form window;

        /// <summary>The host's main window on the command's thread; without a display there is none.</summary>
        public Forms.Form Open(string title)
        {
            try
            {
                window = new Forms.Form { Text = "RevitHost - " + title, KeyPreview = true, Width = 320, Height = 120 };
                window.KeyPress += (s, e) => typed.Append(e.KeyChar);
                window.Show();
                window.Activate();
                Forms.Application.DoEvents();
            }
            catch (Exception) { window = null; }
            return window;
        }

        private static readonly Dictionary<string, Action<Document>> Commands = new Dictionary<string, Action<Document>>
        {
            { "ID_DUPLICATE_WITH_DETAILING", doc => doc.ActiveView.Duplicate(ViewDuplicateOption.WithDetailing) },
        };

        /// <summary>Runs the commands whose shortcuts were typed, in order; prints each.</summary>
        public void RunTyped(Document doc, Action<string> print)
        {
            if (window != null)
            {
                Forms.Application.DoEvents();
                // Dialogs it owned must not reach back to it once it is gone.
                foreach (Forms.Form owned in window.OwnedForms) owned.Owner = null;
                window.Close();
            }
            string file = Path.Combine(doc.Application.CurrentUsersDataFolderPath, "KeyboardShortcuts.xml");
            if (typed.Length == 0 || !File.Exists(file)) return;
            var keys = XDocument.Load(file).Root.Elements("ShortcutItem")
                .SelectMany(i => ((string)i.Attribute("Shortcuts") ?? "").Split('#').Where(k => k.Length > 0)
                    .Select(k => new { Keys = k.ToUpperInvariant(), Id = (string)i.Attribute("CommandId"), Name = (string)i.Attribute("CommandName") }))
                .OrderByDescending(k => k.Keys.Length).ToList();
            string rest = typed.ToString().ToUpperInvariant();
            while (rest.Length > 0)
            {
                var hit = keys.FirstOrDefault(k => rest.StartsWith(k.Keys));
                if (hit == null) { rest = rest.Substring(1); continue; }
                rest = rest.Substring(hit.Keys.Length);
                Action<Document> command;
                if (!Commands.TryGetValue(hit.Id, out command)) continue;
                Transaction t = new Transaction(doc, hit.Name);
                t.Start();
                command(doc);
                t.Commit();
                print("Host: " + hit.Name);
            }
        }
    }
}
