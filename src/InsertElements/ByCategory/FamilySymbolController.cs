using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls;
using PelreLia.Revit.BID.LorroZo.Common.Controls.DataSerializations;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers;
using PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.RulesConfiguration;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory
{
    /// <summary>
    /// The controller of the family type browser: its columns and grouping are kept in
    /// sp_FamilySymbols.xml and grouping_sp_FamilySymbols.xml, and it gives each type the insert
    /// rules that fit the type's hosting and the category of the related elements.
    /// </summary>
    public class FamilySymbolController : ElementInfoControlerModify2
    {
        /// <summary>
        /// The columns the type browser adds, and the keys of a type's additional properties: the
        /// rules that fit it (a List of RulesConfigurationItem) and the rule chosen of them.
        /// </summary>
        public const string HostType_ParameterName = "Host Type";
        public const string InsertRule_ParameterName = "Insert Rule";
        public const string SelectedConfigurationRule_ParameterName = "SelectedConfigurationRule";
        public const string ConfigurationRulesList_ParameterName = "ConfigurationRulesList";

        /// <summary>
        /// The category of the related elements (windows), when they are of one category.
        /// </summary>
        public Category RelatedCategory { get; set; }

        /// <summary>
        /// The type browser starts with the family and type names, the host type and the rule.
        /// </summary>
        public FamilySymbolController()
        {
            FormDefaultParameters = new List<ParameterInfo>
            {
                new ParameterInfo("Family Name", StorageType.String),
                new ParameterInfo("Type Name", StorageType.String),
                new ParameterInfo(HostType_ParameterName, StorageType.String),
                new ParameterInfo(InsertRule_ParameterName, StorageType.String)
            };
        }

        /// <summary>
        /// The column file of the type browser, whatever the categories: "sp_FamilySymbols.xml"
        /// (name is set to "FamilySymbols").
        /// </summary>
        public string GetCategorySelectedParameterXmlFile(HashSet<ElementId> categories, SelElementSet selection, ref string name)
        {
            name = "FamilySymbols";
            return "sp_" + name + ".xml";
        }

        /// <summary>
        /// Points the controller at the grouping file (prefix + column file) and the column file,
        /// and returns the field groups of its grouping: Common and the groups named in it (all of
        /// them with getAllGroups), or the groups of its fields when it names fields only.
        /// </summary>
        public ElementInfoCS.ElementFieldGroups GetAgregattedGroups(string categorySelectedParametersXmlFile, bool getAllGroups, ElementInfoControlerModify2 controller, string groupingFilePreffix)
        {
            controller.Init(groupingFilePreffix + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            Common.Controls.DataSerializations.ElementFilter filter;
            ElementFilterSelected filterSelected;
            controller.GetFilter(out filter, out filterSelected);

            ElementInfoCS.ElementFieldGroups groups = ElementInfoCS.ElementFieldGroups.Common;
            if (filterSelected == null)
            {
                return groups;
            }
            foreach (ElementInfoCS.ElementFieldGroups group in Enum.GetValues(typeof(ElementInfoCS.ElementFieldGroups)))
            {
                if (getAllGroups || filterSelected.Groups.Contains(GroupUtils.GetGroupName(group)))
                {
                    groups |= group;
                }
            }
            if (filterSelected.Groups.Count == 0 && filterSelected.Fields.Count != 0)
            {
                groups = GroupUtils.GetAgregattedGroupsFromFields(filterSelected, filter);
            }
            return groups;
        }

        /// <summary>
        /// Stores in the type's additional properties the rules that fit it: a wall-hosted type
        /// goes under windows (UnderWindowsPower) when the related elements are windows; other
        /// types get none.
        /// </summary>
        public void SetRulesConfiguration(ref ElementInfoCS elementInfo, FamilyHostingBehavior hostingBehavior)
        {
            List<RulesConfigurationItem> rules = new List<RulesConfigurationItem>();
            if (RelatedCategory != null && RelatedCategory.Id.IntegerValue == (int)BuiltInCategory.OST_Windows
                && hostingBehavior == FamilyHostingBehavior.Hosted)
            {
                RulesConfigurationItem item = new RulesConfigurationItem();
                item.Rule = ElementInserRulesType.UnderWindowsPower;
                item.RuleName = Ac.Mui.Localization.GetString("captionRuleUnderWindowsPower");
                rules.Add(item);
            }
            elementInfo.AddOrRefreshAdditionalProperty(ConfigurationRulesList_ParameterName, rules);
        }
    }
}
