/*
 * Extends a project task with a phase number and a list of child task nodes, forming a tree built
 * through AddChild. Both members are marked XmlIgnore, so XML serialization skips them. ChildNodes
 * hands out the live list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PelreLia.Revit.BID.LorroZo.MSProject
{
    public class ProjectTaskNode : ProjectTask
    {
        private List<ProjectTaskNode> childs;

        public ProjectTaskNode()
        {
            childs = new List<ProjectTaskNode>();
        }

        public void AddChild(ProjectTaskNode task)
        {
            childs.Add(task);
        }

        private int phase;

        [XmlIgnore]
        public int Phase
        {
            get { return phase; }
            set { phase = value; }
        }

        [XmlIgnore]
        public List<ProjectTaskNode> ChildNodes
        {
            get { return childs; }
        }
    }
}
