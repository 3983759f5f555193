namespace PelreLia.Revit.BID.LorroZo.MSProject {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project/2007")]
    public enum ProjectAssignmentCostRateTable {
        
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Item0,
        
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,
        
        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Item2,
        
        [System.Xml.Serialization.XmlEnumAttribute("3")]
        Item3,
        
        [System.Xml.Serialization.XmlEnumAttribute("4")]
        Item4,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project/2007")]
    public enum ProjectAssignmentExtendedAttributeDurationFormat {
        
        [System.Xml.Serialization.XmlEnumAttribute("3")]
        Item3,

        [System.Xml.Serialization.XmlEnumAttribute("4")]
        Item4,

        [System.Xml.Serialization.XmlEnumAttribute("5")]
        Item5,

        [System.Xml.Serialization.XmlEnumAttribute("6")]
        Item6,

        [System.Xml.Serialization.XmlEnumAttribute("7")]
        Item7,

        [System.Xml.Serialization.XmlEnumAttribute("8")]
        Item8,

        [System.Xml.Serialization.XmlEnumAttribute("9")]
        Item9,

        [System.Xml.Serialization.XmlEnumAttribute("10")]
        Item10,

        [System.Xml.Serialization.XmlEnumAttribute("11")]
        Item11,

        [System.Xml.Serialization.XmlEnumAttribute("12")]
        Item12,

        [System.Xml.Serialization.XmlEnumAttribute("19")]
        Item19,

        [System.Xml.Serialization.XmlEnumAttribute("20")]
        Item20,

        [System.Xml.Serialization.XmlEnumAttribute("21")]
        Item21,

        [System.Xml.Serialization.XmlEnumAttribute("35")]
        Item35,

        [System.Xml.Serialization.XmlEnumAttribute("36")]
        Item36,

        [System.Xml.Serialization.XmlEnumAttribute("37")]
        Item37,

        [System.Xml.Serialization.XmlEnumAttribute("38")]
        Item38,

        [System.Xml.Serialization.XmlEnumAttribute("39")]
        Item39,

        [System.Xml.Serialization.XmlEnumAttribute("40")]
        Item40,

        [System.Xml.Serialization.XmlEnumAttribute("41")]
        Item41,

        [System.Xml.Serialization.XmlEnumAttribute("42")]
        Item42,

        [System.Xml.Serialization.XmlEnumAttribute("43")]
        Item43,

        [System.Xml.Serialization.XmlEnumAttribute("44")]
        Item44,

        [System.Xml.Serialization.XmlEnumAttribute("51")]
        Item51,

        [System.Xml.Serialization.XmlEnumAttribute("52")]
        Item52,

        [System.Xml.Serialization.XmlEnumAttribute("53")]
        Item53,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project/2007")]
    public enum ProjectAssignmentBookingType {
        
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Item0,
        
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,
    }
}
