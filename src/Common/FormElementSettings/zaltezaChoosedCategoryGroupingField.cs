namespace PelreLia.Revit.BID.LorroZo.Common.FormElementSettings
{
    /// <summary>
    /// A field (one of FilterFieldNames) by which the filtered elements are grouped in the tree.
    /// </summary>
    public class zaltezaChoosedCategoryGroupingField
    {
        public string FieldName { get; set; }

        public zaltezaChoosedCategoryGroupingField()
        {
        }

        public zaltezaChoosedCategoryGroupingField(string fieldName)
        {
            FieldName = fieldName;
        }
    }
}
