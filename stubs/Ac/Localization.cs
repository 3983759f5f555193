// Stand-in of the maker's shared library `Ac` (Ac.Mui): texts by key from the key=text table
// Strings.txt embedded in this assembly. A key the table lacks comes back as itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Ac.Mui
{
    public static class Localization
    {
        private static Dictionary<string, string> table;

        public static string Language = "en";

        private static Dictionary<string, string> Table
        {
            get
            {
                if (table == null)
                {
                    table = new Dictionary<string, string>();
                    using (Stream s = typeof(Localization).Assembly.GetManifestResourceStream("Ac.Strings.txt"))
                    using (StreamReader r = new StreamReader(s))
                    {
                        string line;
                        while ((line = r.ReadLine()) != null)
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0 && !line.StartsWith("#")) table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
                        }
                    }
                }
                return table;
            }
        }

        public static string GetString(string key)
        {
            string text;
            if (key != null && Table.TryGetValue(key, out text)) return text;
            return key;
        }

        public static string GetString(string key, params object[] args)
        {
            string text = GetString(key);
            try { return string.Format(text, args); }
            catch (FormatException) { return text; }
        }

        /// <summary>Sets the Text of the control and of all its children from the table, by control name.</summary>
        public static void SetControlsText(Control control)
        {
            SetControlText(control);
            foreach (Control child in control.Controls) SetControlsText(child);
            if (control.ContextMenuStrip != null)
                foreach (ToolStripItem item in control.ContextMenuStrip.Items) SetItemText(item);
            if (control is ToolStrip)
                foreach (ToolStripItem item in ((ToolStrip)control).Items) SetItemText(item);
        }

        public static void SetControlText(Control control)
        {
            string text;
            if (!string.IsNullOrEmpty(control.Name) && Table.TryGetValue(control.Name, out text)) control.Text = text;
        }

        private static void SetItemText(ToolStripItem item)
        {
            string text;
            if (!string.IsNullOrEmpty(item.Name) && Table.TryGetValue(item.Name, out text)) item.Text = text;
            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
            if (menuItem != null) foreach (ToolStripItem sub in menuItem.DropDownItems) SetItemText(sub);
        }
    }
}
