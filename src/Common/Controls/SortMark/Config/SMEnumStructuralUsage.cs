/*
 * Holds the structural-usage kind of SMEnum: a nested enum of thirteen usages and two int-keyed
 * dictionaries, one of short marks and one of display names, which the constructor fills through
 * Localization.GetString. Keys are the enum values cast to int, so a caller turns a usage into its
 * text by indexing Marks or Names with (int)value. The Marks and Names overrides hand out the same
 * dictionaries the constructor built, and Marks can also be replaced with another dictionary.
 */
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses;
using Ac.Mui;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
    [System.Serializable]
    public class SMEnumStructuralUsage : SMEnum
    {
        #region Enums

        /// <summary>
        /// Members take implicit values counting from zero in declared order, Undefined = 0 through
        /// TrussWeb = 12. These ints are the dictionary keys, so reordering or inserting a member
        /// shifts every key that follows it.
        /// </summary>
        public enum Values
        {
            Undefined,
            Wall,
            Column,
            Girder,
            Joist,
            Purlin,
            Other,
            Brace,
            HorizontalBracing,
            KickerBracing,
            Automatic,
            TrussChord,
            TrussWeb
        };
        #endregion

        #region Initialize
        public SMEnumStructuralUsage()
        {
            //SMEnumStructuralUsageMarks
            _marks = new SerializableDictionary<int, string>();
            // Undefined gets the literal mark "NA" with no localization lookup. It is also the
            // only member with no entry in the names table below.
            _marks[(int)SMEnumStructuralUsage.Values.Undefined] = "NA";
            // Example: Wall is 1, so _marks[1] holds what Localization.GetString returns for the
            // Wall mark key, with "W" passed as the second argument.
            _marks[(int)SMEnumStructuralUsage.Values.Wall] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Wall", "W");
            _marks[(int)SMEnumStructuralUsage.Values.Column] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Column", "C");
            _marks[(int)SMEnumStructuralUsage.Values.Girder] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Girder", "G");
            _marks[(int)SMEnumStructuralUsage.Values.Joist] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Joist", "J");
            _marks[(int)SMEnumStructuralUsage.Values.Purlin] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Purlin", "P");
            _marks[(int)SMEnumStructuralUsage.Values.Other] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Other", "O");
            _marks[(int)SMEnumStructuralUsage.Values.Brace] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Brace", "B");
            _marks[(int)SMEnumStructuralUsage.Values.HorizontalBracing] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_HorizontalBracing", "HB");
            _marks[(int)SMEnumStructuralUsage.Values.KickerBracing] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_KickerBracing", "KB");
            _marks[(int)SMEnumStructuralUsage.Values.Automatic] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Automatic", "A");
            _marks[(int)SMEnumStructuralUsage.Values.TrussChord] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_TrussChord", "TC");
            _marks[(int)SMEnumStructuralUsage.Values.TrussWeb] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_TrussWeb", "TW");
            // Other is written a second time with the same key and arguments. Indexer assignment
            // overwrites, so the table still has one Other entry.
            _marks[(int)SMEnumStructuralUsage.Values.Other] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Other", "O");

            //SMEnumStructuralUsageNames
            _names = new SerializableDictionary<int, string>();
            _names[(int)SMEnumStructuralUsage.Values.Wall] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Wall", "Wall");
            _names[(int)SMEnumStructuralUsage.Values.Column] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Column", "Column");
            _names[(int)SMEnumStructuralUsage.Values.Girder] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Girder", "Girder");
            _names[(int)SMEnumStructuralUsage.Values.Joist] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Joist", "Joist");
            _names[(int)SMEnumStructuralUsage.Values.Purlin] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Purlin", "Purlin");
            _names[(int)SMEnumStructuralUsage.Values.Other] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Other", "Other");
            _names[(int)SMEnumStructuralUsage.Values.Brace] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Brace", "Brace");
            _names[(int)SMEnumStructuralUsage.Values.HorizontalBracing] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_HorizontalBracing", "Horizontal Bracing");
            _names[(int)SMEnumStructuralUsage.Values.KickerBracing] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_KickerBracing", "Kicker Bracing");
            _names[(int)SMEnumStructuralUsage.Values.Automatic] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Automatic", "Automatic");
            _names[(int)SMEnumStructuralUsage.Values.TrussChord] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_TrussChord", "Truss Chord");
            _names[(int)SMEnumStructuralUsage.Values.TrussWeb] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_TrussWeb", "Truss Web");
            // Same repeated write as for the marks, so the table keeps a single Other name.
            _names[(int)SMEnumStructuralUsage.Values.Other] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Other", "Other");
        }
        #endregion

        #region Marks & Names

        private SerializableDictionary<int, string> _marks;
        /// <summary>
        /// The getter returns the constructor's dictionary itself, so edits made through it change
        /// this instance's marks. The setter swaps in a different dictionary entirely.
        /// </summary>
        public override SerializableDictionary<int, string> Marks
        {
            get { return _marks; }
            set { _marks = value; }
        }

        private SerializableDictionary<int, string> _names;
        /// <summary>
        /// There is no setter, so the names table can change only in place through the returned
        /// dictionary.
        /// </summary>
        public override SerializableDictionary<int, string> Names
        {
            get { return _names; }
        }
        #endregion
    }
}
