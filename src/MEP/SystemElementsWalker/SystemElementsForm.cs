using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.MEP.SystemElementsWalker
{
    /// <summary>
    /// Lists a walked system as a tree (element, category, id) and selects its elements in the
    /// model on OK. In design-point mode it works out the fixtures served through each node and the
    /// design points, the elements where that changes.
    /// </summary>
    public partial class SystemElementsForm : Form
    {
        private ExternalCommandData _commandData;
        private bool _checkBoxes;
        private SystemTreeElement _root;

        /// <summary>
        /// Categories of the system ends (terminals, equipment, accessories, fixtures, sprinklers).
        /// </summary>
        private static readonly HashSet<int> fixtureCategoryIds = new HashSet<int> { -2008013, -2001140, -2008016, -2008055, -2001160, -2008099 };

        public bool DesignPointMode;

        /// <param name="checkBoxes">When true, only the checked elements of the tree are selected.</param>
        /// <param name="flowDirection">The system's flow-direction text, shown in the caption.</param>
        public SystemElementsForm(ExternalCommandData commandData, bool checkBoxes, string flowDirection)
        {
            InitializeComponent();
            Localization.SetControlsText(this);
            _commandData = commandData;
            _checkBoxes = checkBoxes;
            treeViewSystem.CheckBoxes = checkBoxes;
            labelDirectionValue.Text = flowDirection;
        }

        /// <summary>
        /// Fills the tree from the walked system, expanded.
        /// </summary>
        public void Init(SystemTreeElement ste)
        {
            _root = ste;
            treeViewSystem.Nodes.Clear();
            int count = 0;
            treeViewSystem.Nodes.Add(CreateNode(ste, ref count));
            treeViewSystem.ExpandAll();
            labelCountValue.Text = count.ToString();
        }

        private TreeNode CreateNode(SystemTreeElement ste, ref int count)
        {
            count++;
            Element e = ste.Element;
            string text = (e.Category != null ? e.Category.Name + ": " : "") + e.Name + " [" + e.Id.IntegerValue + "]";
            if (ste.PipeFixtureInformation != null && ste.PipeFixtureInformation.Fixtures.Count > 0)
            {
                text += " (" + ste.PipeFixtureInformation + ")";
            }
            TreeNode node = new TreeNode(text);
            node.Tag = ste;
            node.Checked = true;
            foreach (SystemTreeElement child in ste.Childs)
            {
                node.Nodes.Add(CreateNode(child, ref count));
            }
            return node;
        }

        private static bool IsFixture(Element e)
        {
            return e is FamilyInstance && e.Category != null && fixtureCategoryIds.Contains(e.Category.Id.IntegerValue);
        }

        /// <summary>
        /// Adds the fixtures of the tree below ste (counted by family type) to pfi.
        /// </summary>
        public PipeFixtureInformation CalculateTreeFixtures(SystemTreeElement ste, PipeFixtureInformation pfi)
        {
            if (ste.Element != null && IsFixture(ste.Element))
            {
                pfi.Add(ste.Element.Name, 1);
            }
            foreach (SystemTreeElement child in ste.Childs)
            {
                CalculateTreeFixtures(child, pfi);
            }
            return pfi;
        }

        /// <summary>
        /// Sets the fixtures served through each node of the tree.
        /// </summary>
        public void CalculateFixtureElements(SystemTreeElement ste)
        {
            foreach (SystemTreeElement child in ste.Childs)
            {
                child.PipeFixtureInformation = CalculateTreeFixtures(child, new PipeFixtureInformation());
                CalculateFixtureElements(child);
            }
        }

        /// <summary>
        /// Adds the design points below ste: each MEP curve whose served fixtures differ from those
        /// of the curve before it, the start curve included.
        /// </summary>
        public void SetDesignPoints(SystemTreeElement ste, ref List<Element> elements)
        {
            SetDesignPoints(ste, null, ref elements);
        }

        private void SetDesignPoints(SystemTreeElement ste, PipeFixtureInformation previous, ref List<Element> elements)
        {
            if (ste.Element is MEPCurve)
            {
                if (ste.PipeFixtureInformation != null && !ste.PipeFixtureInformation.SameAs(previous))
                {
                    elements.Add(ste.Element);
                }
                previous = ste.PipeFixtureInformation;
            }
            foreach (SystemTreeElement child in ste.Childs)
            {
                SetDesignPoints(child, previous, ref elements);
            }
        }

        private void CollectElements(TreeNode node, List<Element> elements)
        {
            if (!_checkBoxes || node.Checked)
            {
                elements.Add(((SystemTreeElement)node.Tag).Element);
            }
            foreach (TreeNode child in node.Nodes)
            {
                CollectElements(child, elements);
            }
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            List<Element> elements = new List<Element>();
            foreach (TreeNode node in treeViewSystem.Nodes)
            {
                CollectElements(node, elements);
            }
            if (_commandData != null)
            {
                PelreLia.Revit.BID.LorroZo.Utilities.SelectionUtils.SelectElementsInDocument(_commandData.Application.ActiveUIDocument, elements);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
