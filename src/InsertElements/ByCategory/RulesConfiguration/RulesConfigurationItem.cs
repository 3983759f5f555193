namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.RulesConfiguration
{
    /// <summary>
    /// An insert rule offered for a family type: the rule and the name the type browser shows.
    /// </summary>
    public class RulesConfigurationItem
    {
        public ElementInserRulesType Rule;
        public string RuleName;
    }
}
