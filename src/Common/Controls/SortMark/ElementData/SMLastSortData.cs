/*
 * Keeps the last sort settings for one category and sort-mark parameter, and turns them into an
 * XML string and back with XmlSerializer. GetName builds a file name for each category and
 * parameter pair.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.ElementData
{
    [Serializable]
    public class SMLastSortData
    {
        /// <summary>
        /// Both names are written as attributes on the root element, not as child elements.
        /// </summary>
        [XmlAttribute]
        public string CategoryName;
        [XmlAttribute]
        public string SortMarkParameterInternalName;
        public SMLastSortDataItems DataItems = new SMLastSortDataItems();

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the instance when
        /// deserializing.
        /// </summary>
        public SMLastSortData()
        {
        }
        public SMLastSortData(
            string categoryName,
            string parameterName)
            : this()
        {
            this.SortMarkParameterInternalName = parameterName;
            this.CategoryName = categoryName;
        }

        public string GetName()
        {
            return GetName(this.CategoryName, this.SortMarkParameterInternalName);
        }
        /// <summary>
        /// For example, "Walls" and "Mark" give
        /// "PelreLia.Revit.BID.SortMark.ElementData.SMLastSortData-Walls-Mark.xml".
        /// </summary>
        public static string GetName(string categoryName, string parameterName)
        {
            return "PelreLia.Revit.BID.SortMark.ElementData.SMLastSortData-" + categoryName + "-" + parameterName + ".xml";
        }

        public static SMLastSortData DeSerialize(string content)
        {
            SMLastSortData data = null;

            XmlSerializer s = new XmlSerializer(typeof(SMLastSortData));

            StringReader stream = new StringReader(content);
            // Null content makes StringReader throw, and malformed XML makes Deserialize throw
            // InvalidOperationException.
            data = (SMLastSortData)s.Deserialize(stream);
            
            return data;
        }
        public string Serialize()
        {
            string content = null;

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to an empty namespace stops the serializer from writing the
            // default xsi and xsd declarations on the root.
            ns.Add("", "");
            XmlSerializer s = new XmlSerializer(typeof(SMLastSortData));
            var w = new StringWriter();
            s.Serialize(w, this, ns);
            content = w.ToString();

            return content;
        }

    }
}
