/*
 * Contract for objects that expose their settings as a serializable string-to-object dictionary.
 */
using System.Xml.Serialization;

namespace PelreLia.Revit.BID.LorroZo.Common.FormSettings
{
    public interface ISettingsProvider
    {
        SerializableDictionary<string, object> Settings
        {
            get;
            set;
        }
    }
}
