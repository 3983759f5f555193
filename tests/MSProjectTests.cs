/*
 * Checks that AddChild and a direct add to ChildNodes go into the same live list, and that
 * serializing with XmlSerializer leaves out both the children and the phase.
 */
using System.IO;
using System.Xml.Serialization;
using PelreLia.Revit.BID.LorroZo.MSProject;
using Xunit;

namespace BID.Tests
{
    /// <summary>ProjectTaskNode builds the task tree; children and phase stay out of the XML.</summary>
    public class MSProjectTests
    {
        [Fact]
        public void ChildrenAreLiveAndNotSerialized()
        {
            // Phase is set to a value other than the default so that it would show up in the XML
            // if it were serialized.
            ProjectTaskNode root = new ProjectTaskNode { Phase = 2 };
            ProjectTaskNode child = new ProjectTaskNode();
            root.AddChild(child);
            root.ChildNodes.Add(new ProjectTaskNode());

            Assert.Equal(2, root.ChildNodes.Count);
            // Assert.Same proves the list holds the object that was added, not a copy of it.
            Assert.Same(child, root.ChildNodes[0]);

            StringWriter xml = new StringWriter();
            new XmlSerializer(typeof(ProjectTaskNode)).Serialize(xml, root);
            Assert.DoesNotContain("ChildNodes", xml.ToString());
            Assert.DoesNotContain("Phase", xml.ToString());
        }
    }
}
