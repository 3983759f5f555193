/*
 * Holds static folder, file and column-label strings for reading classification files, with two
 * column labels taken from Revit's built-in parameter labels.
 */
using System.Text;

using Ac.Mui;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.UniformatClasificationReader
{
    public class GlobalParameters
    {
        public static string directory_MetricLibrary = "Metric Library";
        public static string directory_ImperialLibrary = "Imperial Library";
        public static string File_uniformatClassification = "UniformatClassifications.txt";
        public static string File_omniClassClassification = "OmniClassTaxonomy.txt";
        public static string Column_Category = LabelUtils.GetLabelFor(BuiltInParameter.SPECTYPE_LEVEL);
        public static string Column_Code = Localization.GetString("columnNameCode");
        public static string Column_Title = LabelUtils.GetLabelFor(BuiltInParameter.SPEC_TYPE_NAME);
        public static string All_CategoryName = Localization.GetString("globalCaptionAll");

        public static string GetLevelNameTitle(string levelTitle, int i)
        {
            // The string[] binds directly as string.Format's argument array, so {0} receives i:
            // "Level {0}" with 2 gives "Level 2".
            return string.Format(levelTitle, new string[] { i.ToString() });
        }
    }
}
