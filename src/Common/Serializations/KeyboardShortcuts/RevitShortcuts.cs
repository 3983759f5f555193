using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.ApplicationServices;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Serializations.KeyboardShortcuts
{
    /// <summary>
    /// The host's keyboard shortcuts, read from KeyboardShortcuts.xml in the user's host settings
    /// folder: one ShortcutItem per command, its shortcuts separated by '#'.
    /// </summary>
    [XmlRoot("Shortcuts")]
    public class RevitShortcuts
    {
        public class ShortcutItem
        {
            [XmlAttribute]
            public string CommandName;
            [XmlAttribute]
            public string CommandId;
            [XmlAttribute]
            public string Shortcuts;
            [XmlAttribute]
            public string Paths;
        }

        [XmlElement("ShortcutItem")]
        public List<ShortcutItem> Items = new List<ShortcutItem>();

        /// <summary>
        /// The shortcuts of the host, or null when its file is missing or cannot be read.
        /// </summary>
        public static RevitShortcuts Init(Application application)
        {
            string fileName = Path.Combine(application.CurrentUsersDataFolderPath, "KeyboardShortcuts.xml");
            return ApplicationData.Deserialize(typeof(RevitShortcuts), fileName, true) as RevitShortcuts;
        }

        /// <summary>
        /// The shortcuts bound to the command, in the file's order; empty when there are none.
        /// </summary>
        public List<string> GetShortcuts(string commandId)
        {
            return Items.Where(item => item.CommandId == commandId && !string.IsNullOrEmpty(item.Shortcuts))
                .SelectMany(item => item.Shortcuts.Split('#'))
                .Where(shortcut => shortcut.Length > 0)
                .ToList();
        }
    }
}
