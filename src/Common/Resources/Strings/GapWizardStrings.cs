namespace PelreLia.Revit.BID.LorroZo.Common.Resources.Strings
{
    /// <summary>
    /// Names the heating wizard looks for in the model.
    /// </summary>
    public static class GapWizardStrings
    {
        /// <summary>
        /// The family name of the radiators the wizard places and updates.
        /// </summary>
        public const string RadiatorFamilyName = "Radiator";
    }
}
