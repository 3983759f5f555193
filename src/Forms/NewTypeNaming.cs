namespace PelreLia.Revit.BID.LorroZo.Forms
{
    /// <summary>
    /// The naming of a new family type that the naming form returns.
    /// </summary>
    public class NewTypeNaming
    {
        /// <summary>
        /// The name of the new type.
        /// </summary>
        public string Name { get; set; }
    }
}
