using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortGrids
{
    /// <summary>
    /// The stored grid renumbering settings: one SortGridsSettings per configuration code (A all,
    /// H horizontal, V vertical, D diagonal, C arc), the code last applied, and whether grids are
    /// renumbered automatically when they change.
    /// </summary>
    public class SortGridsXmlObject
    {
        [XmlIgnore]
        public Dictionary<string, SortGridsSettings> settings = new Dictionary<string, SortGridsSettings>();

        public string previouslySelectedSettings;

        public bool automaticallySortGrids;

        /// <summary>
        /// The settings as the XML file holds them; read back keyed by their configuration code.
        /// </summary>
        [XmlArray("settings")]
        public SortGridsSettings[] settingsList
        {
            get { return settings.Values.ToArray(); }
            set { settings = value.ToDictionary(s => s.configurationCode); }
        }

        public void Add(string configurationCode, SortGridsSettings sortGridsSettings)
        {
            settings[configurationCode] = sortGridsSettings;
        }
    }
}
