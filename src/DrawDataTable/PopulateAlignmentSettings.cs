using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.DrawDataTable
{
    /// <summary>
    /// Both methods return one code per visible column, in column order, so the two lists line up
    /// only if each visible column's setting matches.
    /// </summary>
    class PopulateAlignmentSettings
    {

        //this uses .Add() method to populate the list properly
        public static List<int> PopulateAlignmentSettingsForHeaders(List<DataFormattingSettings> formatingContent)
        {
            // An empty input list, or one with every column hidden, returns an empty list.
            List<int> validAlignmentSettings = new List<int>();
            int count = formatingContent.Count;

            for (int i = 0; i < count; i++){
                //skip the hidden column
                if (formatingContent[i].hidden == false){
                    string sVal = formatingContent[i].alignment;
                    // Matching is exact and case-sensitive, so any other value, including null,
                    // adds no entry and every later entry shifts one place relative to its column.
                    if (sVal == "Center"){
                        validAlignmentSettings.Add(128);
                    }
                    if (sVal == "Left"){
                        validAlignmentSettings.Add(64);
                    }
                    if (sVal == "Right"){
                        validAlignmentSettings.Add(256);
                    }
                }//end if for hidden column
            }//end for
            return validAlignmentSettings;
        }//end method  

        //does the same thing as the previous method but this one is done for the text, hence the differnt settings names
        public static List<int> PopulateAlignmentSettingsForText(List<DataFormattingSettings> formatingContent)
        {
            List<int> validAlignmentSettings = new List<int>();
            int count = formatingContent.Count;

            for (int i = 0; i < count; i++)
            {
                //skip the hidden column
                if (formatingContent[i].hidden == false)
                {
                    string sVal = formatingContent[i].alignmentText;
                    // Unmatched values add nothing here as well, so the result can be shorter than
                    // the number of visible columns.
                    if (sVal == "Center")
                    {
                        validAlignmentSettings.Add(128);
                    }
                    if (sVal == "Left")
                    {
                        validAlignmentSettings.Add(64);
                    }
                    if (sVal == "Right")
                    {
                        validAlignmentSettings.Add(256);
                    }
                }//end if for hidden column
            }//end for
            return validAlignmentSettings;
        }//end method  
    }//end class
}
