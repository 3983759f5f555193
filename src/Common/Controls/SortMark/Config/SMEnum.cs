using System;
using System.Xml.Serialization;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
    /// <summary>
    /// The marks of the values of an integer parameter that stands for an enumeration (as the
    /// structural usage): the value read is written as its mark. Marks are kept with the
    /// configuration, so the user's marks replace the default ones; names are only shown.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(SMEnumStructuralUsage))]
    public abstract class SMEnum
    {
        public abstract SerializableDictionary<int, string> Marks { get; set; }

        public abstract SerializableDictionary<int, string> Names { get; }
    }
}
