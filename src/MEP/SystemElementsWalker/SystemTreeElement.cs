using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.MEP.SystemElementsWalker
{
    /// <summary>
    /// A node of a walked system: the element and the elements reached through it.
    /// </summary>
    public class SystemTreeElement
    {
        public Element Element;
        public List<SystemTreeElement> Childs = new List<SystemTreeElement>();

        /// <summary>
        /// The fixtures at the ends of the system below this node.
        /// </summary>
        public PipeFixtureInformation PipeFixtureInformation { get; set; }

        public SystemTreeElement(Element element)
        {
            Element = element;
        }
    }
}
