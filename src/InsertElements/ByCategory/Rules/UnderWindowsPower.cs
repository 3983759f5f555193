using System.Collections.Generic;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Serializations.RuleParameters;
using PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.Interfaces;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.Rules
{
    /// <summary>
    /// Puts one instance of the type under each related window, in the window's wall and facing
    /// the room. Its parameter is the instances' Elevation (a number in the model's internal
    /// length unit), kept in RuleUnderWindowsPower.xml and edited in FormRuleParameters.
    /// </summary>
    public class UnderWindowsPower : IRule
    {
        public const string SerializationName = "RuleUnderWindowsPower.xml";

        private ElementInfoCS _elementInfo4Symbol;
        private List<ElementInfoCS> _relatedElements;

        public UnderWindowsPower()
        {
        }

        public IRule Init(ElementInfoCS elementInfo4Symbol, List<ElementInfoCS> relatedElements)
        {
            _elementInfo4Symbol = elementInfo4Symbol;
            _relatedElements = relatedElements;
            return this;
        }

        /// <summary>
        /// Places the instances; a window with no room or space beside it gets none. False when
        /// the row is not a family type.
        /// </summary>
        public bool Execute()
        {
            FamilySymbol symbol = _elementInfo4Symbol.Element as FamilySymbol;
            if (symbol == null)
            {
                return false;
            }
            RuleParameterSet ruleParameterSet = GetRuleParameterSet(symbol.Document);
            foreach (ElementInfoCS relatedElement in _relatedElements)
            {
                FamilyInstance window = relatedElement.Element as FamilyInstance;
                if (window != null)
                {
                    FamilyInstance familyInstance = null;
                    RulesMain.InsetUnderWindow2SpatialElement(symbol, window, ruleParameterSet, ref familyInstance);
                }
            }
            return true;
        }

        /// <summary>
        /// The saved parameters of the rule, or its defaults (Elevation 0.5) when none are saved;
        /// FormRuleParameters saves them back on OK.
        /// </summary>
        public static RuleParameterSet GetRuleParameterSet(Document document)
        {
            RuleParameterSet ruleParameterSet = ApplicationData.DeserializeXml(typeof(RuleParameterSet), SerializationName, true) as RuleParameterSet;
            if (ruleParameterSet == null)
            {
                ruleParameterSet = new RuleParameterSet();
                RuleParameter elevation = new RuleParameter();
                elevation.Name = "Elevation";
                elevation.Caption = Ac.Mui.Localization.GetString("globalCaptionElevation");
                elevation.SetDataType(typeof(double));
                elevation.ValueString = "0.5";
                ruleParameterSet.RuleParameters.Add(elevation);
            }
            else
            {
                foreach (RuleParameter ruleParameter in ruleParameterSet.RuleParameters)
                {
                    ruleParameter.SetDataFromSerialization(document);
                }
            }
            ruleParameterSet.SerializationName = SerializationName;
            return ruleParameterSet;
        }
    }
}
