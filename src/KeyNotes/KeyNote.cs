/*
 * Holds keynote data: KeyNote links a key and note text to an optional parent keynote, while
 * KeyDataFile, KeyData and PropertyData form an XmlSerializer-ready tree of keyed entries, each
 * with search text, a comment and name/value properties.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
 

namespace PelreLia.Revit.BID.LorroZo.KeyNotes
{
    public class KeyNote
    {
        public String Key;
        public String Note;
        public KeyNote Parent;

        public KeyNote(String key, String note, KeyNote parent)
        {
            Key = key;
            Note = note;
            Parent = parent;
        }
    }

    public class PropertyData
    {
        [XmlAttribute]
        public string PropertyName = "";
        [XmlAttribute]
        public string PropertyValue = "";

        public PropertyData(string PropertyName, string PropertyValue)
        {
            this.PropertyName = PropertyName;
            this.PropertyValue = PropertyValue;
        }
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild instances.
        /// </summary>
        public PropertyData() { }
    }

    public class KeyDataFile
    {
        /// <summary>
        /// XmlElement on a list writes each entry as a sibling element with no wrapping list
        /// element.
        /// </summary>
        [XmlElement]
        public List<KeyData> Elements;

        public KeyDataFile()
        {
            Elements = new List<KeyData>();
        }
    }

    public class KeyData
    {
        [XmlElement]
        public string Key = "";
        [XmlElement]
        public string SearcString = "";
        [XmlElement]
        public string Comment = "";
        public List<PropertyData> Properties;

        public KeyData()
        {
            Properties = new List<PropertyData>();
        }
    }
}
