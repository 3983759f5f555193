using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// The controller of the element browser that keeps, in the add-in's application data, the
    /// chosen columns of a category (sp_&lt;Category&gt;.xml, a list of ParameterInfo) and its
    /// grouping (grouping_sp_&lt;Category&gt;.xml, an ElementFilterSelected).
    /// </summary>
    public class ElementInfoControlerModify2 : ElementInfoControler
    {
        public string groupingFileName;
        public string selectedParametersFileName;
        public DefaultConfigurations DefaultConfiguration = new DefaultConfigurations();
        private List<ParameterInfo> _formDefaultParameters;

        public ElementInfoControlerModify2()
        {
        }

        public ElementInfoControlerModify2(string groupingFileName, string selectedParametersFileName)
        {
            Init(groupingFileName, selectedParametersFileName);
        }

        public ElementInfoControlerModify2(string groupingFileName, string selectedParametersFileName, List<ParameterInfo> formDefaultParameters)
            : this(groupingFileName, selectedParametersFileName)
        {
            if (formDefaultParameters != null)
            {
                FormDefaultParameters = formDefaultParameters;
            }
        }

        /// <summary>
        /// The columns a form starts with: they are written to the column file when it does not
        /// exist yet.
        /// </summary>
        public List<ParameterInfo> FormDefaultParameters
        {
            get { return _formDefaultParameters; }
            set
            {
                _formDefaultParameters = value;
                WriteDefaultParametersIfMissing();
            }
        }

        public void Init(string groupingFileName, string selectedParametersFileName)
        {
            this.groupingFileName = groupingFileName;
            this.selectedParametersFileName = selectedParametersFileName;
            WriteDefaultParametersIfMissing();
        }

        private void WriteDefaultParametersIfMissing()
        {
            if (_formDefaultParameters != null && _formDefaultParameters.Count > 0 && !string.IsNullOrEmpty(selectedParametersFileName)
                && !System.IO.File.Exists(ApplicationData.GetFileName(selectedParametersFileName)))
            {
                ApplicationData.SerializeXml(_formDefaultParameters, selectedParametersFileName);
            }
        }

        /// <summary>
        /// The column file of the selected categories: "sp_&lt;name&gt;.xml" for a single
        /// category (name is set to the category's name), "sp_Default.xml" otherwise (name "").
        /// </summary>
        public string GetCategorySelectedParameterXmlFile(HashSet<ElementId> categories, SelElementSet selection, ref string name, ref string error, ExternalCommandData commandData, HashSet<int> categoryIds)
        {
            if (categories != null && categories.Count == 1)
            {
                foreach (ElementId id in categories)
                {
                    Category category = commandData.Application.ActiveUIDocument.Document.Settings.Categories.get_Item(id);
                    if (category != null)
                    {
                        name = category.Name;
                        return "sp_" + name + ".xml";
                    }
                }
            }
            name = "";
            return "sp_Default.xml";
        }

        /// <summary>
        /// The grouping fields and the grouping read from the grouping file (an empty grouping
        /// when the file does not exist).
        /// </summary>
        public override void GetFilter(out DataSerializations.ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            base.GetFilter(out filter, out filterSelected);
            if (!string.IsNullOrEmpty(groupingFileName))
            {
                ElementFilterSelected saved = ApplicationData.DeserializeXml(typeof(ElementFilterSelected), groupingFileName, true) as ElementFilterSelected;
                if (saved != null)
                {
                    filterSelected = saved;
                }
            }
        }
    }
}
