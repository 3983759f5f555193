using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// XML text of objects. Unlike the CORvtUtilities methods, reading throws when the text is not
    /// the type's XML, so callers can fall back to a new object.
    /// </summary>
    public static class Serializer
    {
        public static string SerializeXml(object serializationObject)
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(serializationObject.GetType()).Serialize(writer, serializationObject);
            return writer.ToString();
        }

        /// <summary>
        /// DTDs are ignored and no resolver is set, so nothing outside the text is fetched.
        /// </summary>
        public static object DeserializeXml(string stringValue, Type serializationClass)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(new StringReader(stringValue), settings))
            {
                return new XmlSerializer(serializationClass).Deserialize(reader);
            }
        }
    }
}
