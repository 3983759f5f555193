namespace PelreLia.Revit.BID.LorroZo.MSProject {
    using System.Xml.Serialization;


    /// <summary>
    /// A task of the 2007 project XML schema, the base of ProjectTaskNode.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project/2007")]
    public partial class ProjectTask {
    }
}
