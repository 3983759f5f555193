using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations
{
    /// <summary>
    /// The grouping chosen in the element browser, kept in the grouping file of a category
    /// (grouping_sp_&lt;Category&gt;.xml): the chosen field groups, the grouping fields in their
    /// order, and the name of the saved configuration it belongs to.
    /// </summary>
    public class ElementFilterSelected
    {
        public List<string> Groups = new List<string>();
        public List<string> Fields = new List<string>();
        public string ConfigurationName { get; set; }

        /// <summary>
        /// Writes the configuration name into the grouping file (full name); a missing file is
        /// made with no groups and fields.
        /// </summary>
        public static void SetConfigurationName(string file, string name)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ElementFilterSelected));
            ElementFilterSelected selected = null;
            if (File.Exists(file))
            {
                using (FileStream stream = File.OpenRead(file))
                {
                    selected = serializer.Deserialize(stream) as ElementFilterSelected;
                }
            }
            if (selected == null)
            {
                selected = new ElementFilterSelected();
            }
            selected.ConfigurationName = name;
            using (FileStream stream = File.Create(file))
            {
                serializer.Serialize(stream, selected);
            }
        }
    }
}
