using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.MEP.SystemElementsWalker
{
    /// <summary>
    /// Walks a duct, pipe or cable-tray system through the connectors of its elements into a tree
    /// rooted at the start element. Each element is taken once.
    /// </summary>
    public class SystemManager
    {
        private ExternalCommandData _commandData;

        public SystemManager()
        {
        }

        public SystemManager(ExternalCommandData commandData)
        {
            _commandData = commandData;
        }

        /// <summary>
        /// Walks from the element in the flow direction (Supply: through the connectors the flow
        /// leaves by) or against it (Return: through the connectors the flow enters by);
        /// bidirectional connectors are followed both ways.
        /// </summary>
        public SystemTreeElement BuildLineTree(Element element, TreeWalkDirection.Direction direction, bool selectOnlyInModel, bool designPointMode)
        {
            FlowDirectionType follow = direction == TreeWalkDirection.Direction.Supply ? FlowDirectionType.Out : FlowDirectionType.In;
            HashSet<int> visited = new HashSet<int>();
            return Walk(element, null, follow, visited);
        }

        /// <summary>
        /// Walks from the element through all its connectors, the given one first, and on through
        /// every connector of the elements reached.
        /// </summary>
        public SystemTreeElement BuildLineTree(Element element, Connector connector, bool selectOnlyInModel, bool designPointMode)
        {
            HashSet<int> visited = new HashSet<int>();
            visited.Add(element.Id.IntegerValue);
            SystemTreeElement root = new SystemTreeElement(element);
            List<Connector> connectors = new List<Connector>();
            connectors.Add(connector);
            foreach (Connector c in GetConnectors(element))
            {
                if (c.Id != connector.Id)
                {
                    connectors.Add(c);
                }
            }
            foreach (Connector c in connectors)
            {
                AddChilds(root, c, FlowDirectionType.Bidirectional, visited);
            }
            return root;
        }

        private SystemTreeElement Walk(Element element, Connector arrivedBy, FlowDirectionType follow, HashSet<int> visited)
        {
            visited.Add(element.Id.IntegerValue);
            SystemTreeElement node = new SystemTreeElement(element);
            foreach (Connector c in GetConnectors(element))
            {
                if (arrivedBy != null && c.Id == arrivedBy.Id)
                {
                    continue;
                }
                if (follow != FlowDirectionType.Bidirectional && c.Direction != follow && c.Direction != FlowDirectionType.Bidirectional)
                {
                    continue;
                }
                AddChilds(node, c, follow, visited);
            }
            return node;
        }

        private void AddChilds(SystemTreeElement node, Connector connector, FlowDirectionType follow, HashSet<int> visited)
        {
            if (connector.AllRefs == null)
            {
                return;
            }
            foreach (Connector other in connector.AllRefs)
            {
                Element owner = other.Owner;
                if (owner == null || visited.Contains(owner.Id.IntegerValue))
                {
                    continue;
                }
                node.Childs.Add(Walk(owner, other, follow, visited));
            }
        }

        /// <summary>
        /// The connectors of a MEP curve or of a family instance's MEP model.
        /// </summary>
        public static ConnectorSet GetConnectors(Element element)
        {
            if (element is MEPCurve)
            {
                return ((MEPCurve)element).ConnectorManager.Connectors;
            }
            FamilyInstance fi = element as FamilyInstance;
            if (fi != null && fi.MEPModel != null && fi.MEPModel.ConnectorManager != null)
            {
                return fi.MEPModel.ConnectorManager.Connectors;
            }
            return new ConnectorSet();
        }
    }
}
