using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using PelreLia.Revit.BID.LorroZo.Common;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    /// <summary>
    /// Files of the add-in under the user's application data: the folder of the product and
    /// sub-product set at start (ConfigAppDomain), and the tools folder shared by the products.
    /// </summary>
    public static class ApplicationData
    {
        public enum FileExistsAction
        {
            None,
            Delete
        }

        private static string Product
        {
            get { return ConfigAppDomain.GetValue("ApplicationData_Product", Properties.Resources.ApplicationData_Product); }
        }

        private static string SubProduct
        {
            get { return ConfigAppDomain.GetValue("ApplicationData_SubProduct", Properties.Resources.ApplicationData_SubProduct); }
        }

        private static string GetFileName(string fileName, string product, string subProduct, bool deleteIfExist)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product ?? "", subProduct ?? "");
            string fullFileName = Path.Combine(folder, fileName);
            // A name may hold subfolders (the saved configurations: MC\<category>\sp_<name>.xml).
            Directory.CreateDirectory(Path.GetDirectoryName(fullFileName));
            if (deleteIfExist && File.Exists(fullFileName))
            {
                File.Delete(fullFileName);
            }
            return fullFileName;
        }

        public static string GetFileName(string fileName)
        {
            return GetFileName(fileName, false);
        }

        /// <summary>
        /// The full name of the file in the product's folder, which is made when missing; with
        /// deleteIfExist an existing file is deleted first.
        /// </summary>
        public static string GetFileName(string fileName, bool deleteIfExist)
        {
            return GetFileName(fileName, Product, SubProduct, deleteIfExist);
        }

        public static string GetFileName(string fileName, FileExistsAction fileExistsAction)
        {
            return GetFileName(fileName, fileExistsAction == FileExistsAction.Delete);
        }

        /// <summary>
        /// The full name of the file in the tools folder that the products share.
        /// </summary>
        public static string GetFileNameInToolsFolder(string fileName, bool deleteIfExist)
        {
            return GetFileName(fileName, Product, "Tools", deleteIfExist);
        }

        public static object DeserializeXml(Type type, string fileName)
        {
            return DeserializeXml(type, fileName, false);
        }

        /// <summary>
        /// The object read from the product's file; null when there is no file or it cannot be
        /// read, which is reported unless silent.
        /// </summary>
        public static object DeserializeXml(Type type, string fileName, bool silent)
        {
            return Deserialize(type, GetFileName(fileName), silent);
        }

        public static object DeserializeXml(Type type, string fileName, string product, string subProduct)
        {
            return Deserialize(type, GetFileName(fileName, product, subProduct, false), false);
        }

        internal static object Deserialize(Type type, string fullFileName, bool silent)
        {
            if (!File.Exists(fullFileName))
            {
                return null;
            }
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(fullFileName, settings))
                {
                    return new XmlSerializer(type).Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" DeserializeXml  " + fullFileName, ex);
                if (!silent)
                {
                    MessageBoxUtilities.ShowText(ex.Message + "\n" + fullFileName);
                }
            }
            return null;
        }

        public static void SerializeXml(object serializationObject, string fileName)
        {
            Serialize(serializationObject, GetFileName(fileName));
        }

        public static void SerializeXml(object serializationObject, string fileName, string product, string subProduct)
        {
            Serialize(serializationObject, GetFileName(fileName, product, subProduct, false));
        }

        private static void Serialize(object serializationObject, string fullFileName)
        {
            using (FileStream stream = new FileStream(fullFileName, FileMode.Create))
            {
                new XmlSerializer(serializationObject.GetType()).Serialize(stream, serializationObject);
            }
        }
    }
}
