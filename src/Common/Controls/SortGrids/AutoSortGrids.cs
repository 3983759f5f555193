/*
 * Renames the Revit document's grids from saved sort settings. AutomaticSort reads every grid into
 * a DataTable with its endpoint coordinates, curve type and orientation. It loads the settings
 * from an application-data XML file or writes defaults, then reorders the requested setting codes.
 * For each code it filters and sorts a copy of the rows, writes a NewName per row from the
 * setting's start mark, and, if any name differs, renames the grids in two passes so that names
 * held by other grids are freed first. EnableDisableAutoSortGridsTrigger reads the same file to
 * register or unregister GridUpdater.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.Mui;

using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortGrids
{
    public class AutoSortGrids
    {
        /// <summary>
        /// settingsList holds setting codes such as "H" or "V" and is changed in place by
        /// PreCheckList; each code is looked up in the loaded settings on every pass. Each code is
        /// handled on its own against the same full grid table, and the document is written once
        /// for each code whose names changed.
        /// </summary>
        public static void AutomaticSort(Document doc, List<string> settingsList)
        {
            Dictionary<string, string> settingsDefaultMap = new Dictionary<string, string>();
            settingsDefaultMap["A"] = "1";
            settingsDefaultMap["H"] = "A";
            settingsDefaultMap["V"] = "1";

            DataTable dtGridData = BuildDataTable(doc);

            FormProgressThread.ProgressStatus(Localization.GetString("messageSortingGrids"));

            // Never null: when deserialization gives null, defaults are created, saved and
            // returned.
            SortGridsXmlObject xmlSettings = DeserializeSettings();
         
            PreCheckList(settingsList, xmlSettings);

            foreach (string setting in settingsList)
            {

                //
                // 1. Apply the configuration filter to the rows
                //
                DataTable dtGridDataCustom = ApplyFilterToDataTable(dtGridData, xmlSettings.settings[setting]);

                //
                // 2. Apply naming algorithm
                //
                string startMarkValue = xmlSettings.settings[setting].startMarkValue;


                // True means the general prefix/number/postfix algorithm still has to run. It is
                // cleared only when the repeated-letter case has already filled every NewName, a
                // path tried only for marks of two or more characters with changeLastSymbol off.
                bool didPerformMarkPreCheck = true;
                if (startMarkValue.Length >= 2 && !xmlSettings.settings[setting].changeLastSymbol)
                {
                    if (CheckAndMarkAASituations(dtGridDataCustom, startMarkValue))
                    {
                        didPerformMarkPreCheck = false;
                    }                    
                }

                if (didPerformMarkPreCheck)
                {
                    int prefixIndex = -1;
                    string postfix = "";
                    // Example: "GR1." gives prefixIndex 2, where letters change to digits, and
                    // postfix ".", so the prefix is "GR" and the number part "1". "1-A" gives
                    // prefixIndex -1 and postfix "-A", leaving the number part "1".
                    GetMarkAlgorithm(startMarkValue, ref prefixIndex, ref postfix);

                    // -2 means the start mark changes character type more than once (for example
                    // "A1B"). This setting is skipped and the run goes on with the next one.
                    if (prefixIndex == -2)
                    {
                        continue;
                    }

                    string prefix = "";
                    string startMarkValueNumber = startMarkValue;

                    if (prefixIndex > 0)
                    {
                        prefix = startMarkValue.Substring(0, prefixIndex);
                        startMarkValueNumber = startMarkValue.Substring(prefixIndex);
                    }

                    // The number part still holds the postfix, since the split above only removed
                    // the prefix, so it is cut at the postfix's first occurrence.
                    if (!string.IsNullOrEmpty(postfix))
                    {
                        int postPosition = startMarkValueNumber.IndexOf(postfix);
                        startMarkValueNumber = startMarkValueNumber.Substring(0, postPosition);
                    }

                    // Uppercase means the number part has at least one uppercase letter; a part
                    // made only of digits counts as lowercase, which has no effect on digits.
                    bool uppercase = startMarkValueNumber != startMarkValueNumber.ToLower();

                    if (uppercase)
                    {
                        startMarkValueNumber = startMarkValueNumber.ToUpper();
                    }
                    else
                    {
                        startMarkValueNumber = startMarkValueNumber.ToLower();
                    }

                    string startMarkNumber = startMarkValueNumber;

                    int number = 0;
                    bool isNumeric = false;

                    // Only FormatException is caught, so letters fall through to the letter
                    // conversion below, while a digit string too large for int throws
                    // OverflowException out of AutomaticSort.
                    try
                    {
                        number = Convert.ToInt32(startMarkNumber);
                        isNumeric = true;
                    }
                    catch (FormatException ex)
                    { }

                    // If the letter conversion throws, number stays 0 and naming starts from
                    // number 0 in the chosen scheme.
                    try
                    {
                        if (!isNumeric)
                        {
                            if (uppercase)
                            {
                                number = MyFunc.LetterToNumber(startMarkNumber);
                            }
                            else
                            {
                                number = MyFunc.LetterToNumberLower(startMarkNumber);
                            }
                        }
                    }
                    catch (Exception ex)
                    { }

                    int nextMarkNumber = number;
                    nextMarkNumber = BuildMark(dtGridDataCustom, prefix, postfix, uppercase, isNumeric, nextMarkNumber);
                }

                // Rows whose names already match are left alone; an empty filtered table also
                // counts as equal, so no rename is attempted.
                if (!IsNewNamesEqualToOldNames(dtGridDataCustom))
                {
                    UpdateDocument(doc, dtGridDataCustom);
                }
            }

            FormProgressThread.Finish();
        }

        /// <summary>
        /// Handles start marks made of one letter repeated, such as "AA" or "aA", with case
        /// ignored. Each row gets as many copies of one letter as the mark is long, following the
        /// mark's case pattern, and the letter advances by one per row. Returns false and leaves
        /// NewName untouched when the mark is not of that form, when the letter conversion throws,
        /// or when there are too many rows.
        /// </summary>
        private static bool CheckAndMarkAASituations(DataTable dtGridData, string startMarkValue)
        {

            if (IsAllSymbolsEqualAndLetters(startMarkValue))
            {
                char smbl = startMarkValue[0];
                char capSmbl = char.ToUpper(smbl);
                int startMarkCapValue = MyFunc.LetterToNumber(capSmbl.ToString());
                int startMarkSmallValue = 0;
                try
                {
                    if (char.IsUpper(smbl))
                    {
                        startMarkSmallValue = MyFunc.LetterToNumber(smbl.ToString());
                    }
                    else
                    {
                        startMarkSmallValue = MyFunc.LetterToNumberLower(smbl.ToString());
                    }
                }
                catch (Exception e)
                {
                    return false;
                }

                // The row limit is 27 minus the number of the letter's uppercase form, so a later
                // start letter leaves room for fewer grids; above the limit the general algorithm
                // runs instead.
                if (dtGridData.Rows.Count <= (27 - startMarkCapValue))
                {
                    for(int i = 0; i< dtGridData.Rows.Count; i++)
                    {
                        string symbolsString = "";
                        for (int j = 0; j <= (startMarkValue.Length - 1); j++)
                        {
                            if (char.IsUpper(startMarkValue[j]))
                            {
                                symbolsString = symbolsString + MyFunc.NumberToLetter(startMarkSmallValue);
                            }
                            else
                            {
                                symbolsString = symbolsString + MyFunc.NumberToLetterLower(startMarkSmallValue);
                            }
                        }
                        dtGridData.Rows[i]["NewName"] = symbolsString;
                        startMarkSmallValue++;
                    }
                    return true;
                }
             }

            return false;
        }

        /// <summary>
        /// Compares case-insensitively after ToUpper, so "aA" counts as equal letters. Strings of
        /// length 0 or 1 return true without a check; the only caller passes at least two
        /// characters.
        /// </summary>
        private static bool IsAllSymbolsEqualAndLetters(string text)
        {
            if (text.Length > 1)
            {
                text = text.ToUpper();
                char smbl = text[0];
                for (int i = 0; i <= (text.Length - 1); i++)
                {
                    if (char.IsLetter(text[i]))
                    {
                        if (smbl != text[i])
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }


            return true;
        }


        /// <summary>
        /// Check if the grids need to be updated
        /// </summary>
        /// <param name="dtGridData"></param>
        private static bool IsNewNamesEqualToOldNames(DataTable dtGridData)
        {
            for (int i = 0; i < dtGridData.Rows.Count; i++)
            {
                if (dtGridData.Rows[i]["NewName"].ToString() !=
                    dtGridData.Rows[i]["Name"].ToString())
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Precheck if there is a conflict between the View and the grid type.
        /// </summary>
        /// <param name="settingsList"></param>
        /// <param name="xmlSettings"></param>
        private static void PreCheckList(List<string> settingsList, SortGridsXmlObject xmlSettings)
        {
            // When the V setting, or else the H setting, already includes diagonal grids, the
            // separate D pass is dropped and that setting is moved to the end of the list, or
            // added if absent. Example: ["V", "D", "H"] with V.showDiagonal becomes ["H", "V"]. V
            // is checked first, so when both include diagonals only V is moved.
            if (settingsList.Contains("D"))
            {
                if (xmlSettings.settings["V"].showDiagonal)
                {
                    settingsList.Remove("D");
                    settingsList.Remove("V");
                    settingsList.Add("V");
                }
                else if (xmlSettings.settings["H"].showDiagonal)
                {
                    settingsList.Remove("D");
                    settingsList.Remove("H");
                    settingsList.Add("H");
                }
            }

            // Same treatment for arc grids: C is dropped when V or H already includes arcs. This
            // runs after the diagonal step, so a code moved there may be moved again.
            if (settingsList.Contains("C"))
            {
                if (xmlSettings.settings["V"].showArc)
                {
                    settingsList.Remove("C");
                    settingsList.Remove("V");
                    settingsList.Add("V");
                }
                else if (xmlSettings.settings["H"].showArc)
                {
                    settingsList.Remove("C");
                    settingsList.Remove("H");
                    settingsList.Add("H");
                }
            }
        }

        /// <summary>
        /// The product and subproduct values choose where the XML file is read from. When the
        /// configured subproduct is empty, the AutoSortGrids-specific keys are read instead, each
        /// falling back to the value already found.
        /// </summary>
        private static SortGridsXmlObject DeserializeSettings()
        {
            SortGridsXmlObject xmlSettings;

            string defaultProduct = PelreLia.Revit.BID.LorroZo.Properties.Resources.ApplicationData_Product;
            string defaultSubProduct = PelreLia.Revit.BID.LorroZo.Properties.Resources.ApplicationData_SubProduct;

            // Backward compatable until new version of BID Common Controls is released.
            string product = ConfigAppDomain.GetValue("ApplicationData_Product", defaultProduct);
            string subProduct = ConfigAppDomain.GetValue("ApplicationData_SubProduct", defaultSubProduct);
            string subProductNew = subProduct;
            string productNew = product;

            if (string.IsNullOrEmpty(subProduct))
            {
                productNew = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_Product", product);
                subProductNew = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_SubProduct", subProduct);
            }

            xmlSettings = ApplicationData.DeserializeXml(typeof(SortGridsXmlObject), FormSortGrids.XmlFileName,
                productNew, subProductNew) as SortGridsXmlObject;
             
            if (xmlSettings == null)
            {
                InitalizeDefaultSettings(ref xmlSettings);
            }

            return xmlSettings;
        }

        /// <summary>
        /// Creates settings for the five codes A, H, V, D and C, where H starts with the letter "A"
        /// and the others with "1". It saves them with the same product lookup as
        /// DeserializeSettings, so the next run reads them back.
        /// </summary>
        private static void InitalizeDefaultSettings(ref SortGridsXmlObject xmlSettings)
        {
            xmlSettings = new SortGridsXmlObject();
            xmlSettings.Add("A", new SortGridsSettings("A", "1", false, false, true));
            xmlSettings.Add("H", new SortGridsSettings("H", "A", false, false, true));
            xmlSettings.Add("V", new SortGridsSettings("V", "1", false, false, true));
            xmlSettings.Add("D", new SortGridsSettings("D", "1", false, false, true));
            xmlSettings.Add("C", new SortGridsSettings("C", "1", false, false, true));
            xmlSettings.previouslySelectedSettings = "A";

            string defaultProduct = PelreLia.Revit.BID.LorroZo.Properties.Resources.ApplicationData_Product;
            string defaultSubProduct = PelreLia.Revit.BID.LorroZo.Properties.Resources.ApplicationData_SubProduct;

            // Backward compatable until new version of BID Common Controls is released.
            string product = ConfigAppDomain.GetValue("ApplicationData_Product", defaultProduct);
            string subProduct = ConfigAppDomain.GetValue("ApplicationData_SubProduct", defaultSubProduct);
            string subProductNew = subProduct;
            string productNew = product;

            if (string.IsNullOrEmpty(subProduct))
            {
                productNew = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_Product", product);
                subProductNew = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_SubProduct", subProduct);
            }
            
            ApplicationData.SerializeXml(xmlSettings, FormSortGrids.XmlFileName, productNew, subProductNew);
        }

        /// <summary>
        /// Renaming runs in two passes because grid names must be unique in the document. The first
        /// pass gives each grid that needs a new name that name plus one or more trailing quotes,
        /// which frees names that other grids need. The second pass then assigns the final names.
        /// Rows whose NewName is DBNull are skipped in both passes.
        /// </summary>
        private static void UpdateDocument(Document doc, DataTable dtGridData)
        {
            dtGridData.AcceptChanges();
            // The grid count bounds how many quotes the first pass may append for one grid.
            int gridCount = new FilteredElementCollector(doc).OfClass(typeof(Grid)).ToElements().Count;

            // Only updates the grids which are selected
            foreach (DataRow dataRow in dtGridData.Rows)
            {
                if (!object.ReferenceEquals(dataRow["NewName"], System.DBNull.Value))
                {
                    // The column was created as "Id"; a DataRow lookup by name falls back to a
                    // case-insensitive match, so "id" finds it.
                    ElementId id = new ElementId(Convert.ToInt32(dataRow["id"]));
                    Grid grid = doc.get_Element(id) as Grid;
                    bool hasUpdatedAllGridNames = true;
                    string endOfName = "'";

                    // If the quoted name is already taken, the loop adds one more quote and tries
                    // again. It repeats until the assignment does not throw, or until more quotes
                    // have been tried than there are grids in the document.
                    do
                    {
                        try
                        {
                            if (grid.Name != dataRow["NewName"].ToString())
                            {
                                grid.Name = dataRow["NewName"].ToString() + endOfName;
                            }
                            hasUpdatedAllGridNames = false;
                        }
                        catch (Exception ex)
                        {
                            endOfName = endOfName + "'";
                        }
                    }
                    while (hasUpdatedAllGridNames && grid != null && endOfName.Length <= gridCount + 1);
                }
            }

            // A failure in this pass leaves that grid with its quoted temporary name, and the loop
            // moves on to the next row.
            bool hasUsedUpdatedGridName = false;
            // Only updates the grids which are selected
            foreach (DataRow dataRow in dtGridData.Rows)
            {
                if (!object.ReferenceEquals(dataRow["NewName"], System.DBNull.Value))
                {
                    ElementId id = new ElementId(Convert.ToInt32(dataRow["id"]));
                    Grid grid = doc.get_Element(id) as Grid;

                    try
                    {
                        if (grid.Name != dataRow["NewName"].ToString())
                        {
                            grid.Name = dataRow["NewName"].ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!hasUsedUpdatedGridName)
                        {
                            string mainInformation = Localization.GetString("messageUnableChangeGridNames");
                            string gridInformation = Localization.GetString("messageNamesUseOtherGrids");
                            string pseudoMarks = Localization.GetString("messagePseudoMarks");
                            string boxCaptionMessage = Localization.GetString("messageBoxCaptionMessage");
                            hasUsedUpdatedGridName = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes consecutive marks starting from number into every row in table order and returns
        /// the number after the last row. Example: prefix "GR", postfix ".", numeric, number 1 and
        /// three rows give "GR1.", "GR2.", "GR3." and return 4. Letters use the upper or lower
        /// conversion chosen by uppercase.
        /// </summary>
        private static int BuildMark(DataTable dtGridData,
            string prefix,
            string postfix,
            bool uppercase,
            bool numeric,
            int number)
        {
            for (int i = 0; i < dtGridData.Rows.Count; i++)
            {
                if (numeric)
                {
                    dtGridData.Rows[i]["NewName"] =
                        prefix +
                        number.ToString() + postfix;
                }
                else if (uppercase)
                {
                    dtGridData.Rows[i]["NewName"] =
                        prefix + MyFunc.NumberToLetter(number) + postfix;
                }
                else
                {
                    dtGridData.Rows[i]["NewName"] =
                        prefix + MyFunc.NumberToLetterLower(number) + postfix;
                }


                number++;
            }

            return number;
        }

        /// <summary>
        /// Same scan as GetMarkAlgorithm without postfix detection. It returns -1 if the symbol
        /// type never changes, the index of a single change, or -2 on a second change. Example:
        /// "A-1" gives -2, since '-' counts as Lower and then '1' as Numeric.
        /// </summary>
        private static int GetMarkAlgorithm1(string markStartvalue)
        {
            int prefixIndex = -1;
            char currentCharacter = markStartvalue[0];
            FormSortGridsOld.SymbolType currentChractherType = GetSymbolType(currentCharacter);

            for (int i = 1; i <= (markStartvalue.Length - 1); i++)
            {
                char character = markStartvalue[i];
                FormSortGridsOld.SymbolType symbolType = GetSymbolType(character);

                if (symbolType != currentChractherType)
                {
                    if (prefixIndex >= 0)
                    {
                        prefixIndex = -2;
                        return prefixIndex;
                    }
                    else
                    {
                        prefixIndex = i;
                    }
                }

                currentChractherType = symbolType;
            }

            return prefixIndex;
        }

        /// <summary>
        /// text must not be empty, since text[0] is read first. postfix is assigned only when a
        /// punctuation character is found, so the caller must initialise it. The scan stops at the
        /// first character from '!' to '/' and takes the rest of the string as postfix, keeping any
        /// prefixIndex found before that character.
        /// </summary>
        public static void GetMarkAlgorithm(string text, ref int prefixIndex, ref string postfix)
        {
            prefixIndex = -1;
            char currentCharacter = text[0];
            FormSortGridsOld.SymbolType currentChractherType = GetSymbolType(currentCharacter);

            for (int i = 1; i <= (text.Length - 1); i++)
            {
                char character = text[i];
                // The range '!' to '/' covers the ASCII characters ! " # $ % & ' ( ) * + , - . /;
                // other punctuation, such as ':' or '_', is classed by symbol type instead.
                if (character >= '!' && character <= '/')
                {
                    postfix = text.Substring(i);
                    return;
                }

                FormSortGridsOld.SymbolType symbolType = GetSymbolType(character);

                if (symbolType != currentChractherType)
                {
                    if (prefixIndex >= 0)
                    {
                        prefixIndex = -2;
                        return;
                    }
                    else
                    {
                        prefixIndex = i;
                    }
                }

                currentChractherType = symbolType;
            }
        }

        /// <summary>
        /// Digits (any Unicode number) are Numeric, anything whose lowercase form differs is Upper,
        /// and everything else, including lowercase letters, punctuation and spaces, is Lower.
        /// </summary>
        private static FormSortGridsOld.SymbolType GetSymbolType(char character)
        {
            FormSortGridsOld.SymbolType symbolType = FormSortGridsOld.SymbolType.Undefined;
            try
            {
                if (Char.IsNumber(character))
                {
                    symbolType = FormSortGridsOld.SymbolType.Numeric;
                }
                else
                {



                    bool uppercase = (character != Char.ToLower(character));

                    if (uppercase)
                    {
                        symbolType = FormSortGridsOld.SymbolType.Upper;
                    }
                    else
                    {
                        symbolType = FormSortGridsOld.SymbolType.Lower;
                    }
                }
            }
            catch (Exception ex)
            { }


            return symbolType;
        }

        /// <summary>
        /// Filters and sorts through the shared table's DefaultView, and ToTable returns a new
        /// copy, so NewName values written later do not reach dtGridData. Sorting is ascending by
        /// the lower Y for H and by the lower X for the other codes. Arc rows carry Orientation
        /// "Arc", so they enter only through the CurveType condition.
        /// </summary>
        private static DataTable ApplyFilterToDataTable(DataTable dtGridData, SortGridsSettings gridSortSettings)
        {

            if (gridSortSettings.configurationCode == "H")
            {
                string filter = "Orientation='Horizontal'";

                if (gridSortSettings.showDiagonal)
                {
                    filter += " OR Orientation='Diagonal'";
                }

                if (gridSortSettings.showArc)
                {
                    filter += " OR CurveType='Arc'";
                }

                dtGridData.DefaultView.RowFilter = filter;
                dtGridData.DefaultView.Sort = "Y0";

                return dtGridData.DefaultView.ToTable();
            }
            else if (gridSortSettings.configurationCode == "V")
            {
                string filter = "Orientation='Vertical'";

                if (gridSortSettings.showDiagonal)
                {
                    filter += " OR Orientation='Diagonal'";
                }

                if (gridSortSettings.showArc)
                {
                    filter += " OR CurveType='Arc'";
                }

                dtGridData.DefaultView.RowFilter = filter;
                dtGridData.DefaultView.Sort = "X0";

                return dtGridData.DefaultView.ToTable();

            }
            else if (gridSortSettings.configurationCode == "D")
            {
                string filter = "Orientation='Diagonal'";

                if (gridSortSettings.showArc)
                {
                    filter += " OR CurveType='Arc'";
                }

                dtGridData.DefaultView.RowFilter = filter;
                dtGridData.DefaultView.Sort = "X0";

                return dtGridData.DefaultView.ToTable();

            }
            else if (gridSortSettings.configurationCode == "C")
            {
                string filter = "CurveType='Arc'";

                if (gridSortSettings.showDiagonal)
                {
                    filter += " OR Orientation='Diagonal'";
                }

                dtGridData.DefaultView.RowFilter = filter;
                dtGridData.DefaultView.Sort = "X0";

                return dtGridData.DefaultView.ToTable();
            }
            else
            {
                // Any other code, such as "A", returns the shared table itself, unfiltered and
                // unsorted, so names written in that pass stay in the table used by later passes.
                return dtGridData;
            }
        }

        /// <summary>
        /// Returns an empty table when the document has no grids. The caller passes that result on
        /// to the filter step.
        /// </summary>
        private static DataTable BuildDataTable(Document doc)
        {
            // Default Configuration for the Sort Grids table data.
            DataTable dtGridData = new DataTable("dtGridData");
            dtGridData.Columns.Add("Id", typeof(int));
            dtGridData.Columns.Add("NewName", typeof(string));
            dtGridData.Columns.Add("Name", typeof(string));
            dtGridData.Columns.Add("X0", typeof(double));
            dtGridData.Columns.Add("Y0", typeof(double));
            dtGridData.Columns.Add("X1", typeof(double));
            dtGridData.Columns.Add("Y1", typeof(double));
            dtGridData.Columns.Add("CurveType", typeof(string));
            dtGridData.Columns.Add("Orientation", typeof(string));

            DataSet dsData = new DataSet("dsData");
            dsData.Tables.Add(dtGridData);

            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector = collector.OfClass(typeof(Grid));

            List<Element> gridList = collector.ToElements().ToList();

            //Populate the data table with the grid information.
            foreach (Grid item in gridList)
            {
                Curve curve = item.Curve;

                DataRow dr = dtGridData.NewRow();
                // Curves other than Line or Arc leave CurveType and Orientation as DBNull; such
                // rows get no orientation below and match none of the filters.
                if (curve is Line)
                {
                    dr["CurveType"] = "Line";
                }
                else if (curve is Arc)
                {
                    dr["CurveType"] = "Arc";
                }

                dr["Id"] = item.Id.IntegerValue;
                dr["Name"] = item.Name;

                // X0/X1 and Y0/Y1 hold the smaller and larger endpoint coordinates, so X0 <= X1
                // and Y0 <= Y1 whichever way the curve was drawn.
                double x = curve.get_EndPoint(0).X;
                double y = curve.get_EndPoint(1).X;

                if (x < y)
                {
                    dr["X0"] = x;
                    dr["X1"] = y;
                }
                else
                {
                    dr["X0"] = y;
                    dr["X1"] = x;
                }

                x = curve.get_EndPoint(0).Y;
                y = curve.get_EndPoint(1).Y;

                if (x < y)
                {
                    dr["Y0"] = x;
                    dr["Y1"] = y;
                }
                else
                {
                    dr["Y0"] = y;
                    dr["Y1"] = x;
                }

                dtGridData.Rows.Add(dr);
            }

            if (dtGridData.Rows.Count == 0)
            {
                return dtGridData;
            }

            // Decide the orientation of the grids based on the points for the algorithm to utilize when sorting the grids.
            foreach (DataRow dr in dtGridData.Rows)
            {
                if (dr["CurveType"].ToString() == "Line")
                {
                    // The tolerance is 0.001 in Revit internal units. Vertical is tested first, so
                    // a line whose X and Y both stay within tolerance is Vertical.
                    if (Math.Abs((double)dr["X0"] - (double)dr["X1"]) < 0.001)
                    {

                        dr["Orientation"] = "Vertical";
                    }
                    else if (Math.Abs((double)dr["Y0"] - (double)dr["Y1"]) < 0.001)
                    {
                        dr["Orientation"] = "Horizontal";
                    }
                    else
                    {
                        dr["Orientation"] = "Diagonal";
                    }
                }
                else if (dr["CurveType"].ToString() == "Arc")
                {
                    dr["Orientation"] = "Arc";
                }
            }

            return dtGridData;
        }

        /// <summary>
        /// Enable or disable the automatic sorting of grids..
        /// </summary>
        /// <param name="activeAddInId"></param>
        public static void EnableDisableAutoSortGridsTrigger(AddInId activeAddInId)
            {
            // Does nothing when no settings can be read, so the updater's registration is then
            // left as it is.
            string defaultProduct = PelreLia.Revit.BID.LorroZo.Properties.Resources.ApplicationData_Product;
            string defaultSubProduct = PelreLia.Revit.BID.LorroZo.Properties.Resources.ApplicationData_SubProduct;

            // Backward compatable until new version of BID Common Controls is released.
            string product = ConfigAppDomain.GetValue("ApplicationData_Product", defaultProduct);
            string subProduct = ConfigAppDomain.GetValue("ApplicationData_SubProduct", defaultSubProduct);
            string subProductNew = subProduct;
            string productNew = product;

            if (string.IsNullOrEmpty(subProduct))
            {
                productNew = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_Product", product);
                subProductNew = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_SubProduct", subProduct);
            }

            SortGridsXmlObject xmlSettings = ApplicationData.DeserializeXml(typeof(SortGridsXmlObject),
                FormSortGrids.XmlFileName, productNew, subProductNew) as SortGridsXmlObject;

            if (xmlSettings != null)
            {
                if (xmlSettings.automaticallySortGrids)
                {
                    GridUpdater.RegisterUpdater(activeAddInId);
                }
                else
                {
                    GridUpdater.UnregisterUpdater(activeAddInId);
                }
            }
        }
    }
}
