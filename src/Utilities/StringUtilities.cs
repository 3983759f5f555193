/*
 * Groups three sets of helpers used around Revit families and dialogs. ParameterBindingInformation
 * pairs a parameter Binding with its Definition. StringUtilities takes the suffix after a
 * separator in each FamilySymbol name of a family through getSymbolsAfterSeparator, then uses that
 * suffix list to test whether a proposed suffix is already taken or to pick the lowest-ranked one.
 * A suffix ranks as an integer when it parses, otherwise as a letter sequence counted A=1 through
 * Z=26, AA=27, and getNextSymbolFromSymbol steps a suffix to the next rank. MessageBoxUtilities
 * shows Windows Forms message boxes, logging any exception and returning a fallback result instead
 * of throwing.
 */
using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using PelreLia.Revit.BID.LorroZo.Common.Controls.SortGrids;

using System.Text.RegularExpressions;
using PelreLia.Revit.BID.LorroZo.Common;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{

    /// <summary>
    /// Class containing the bindingType and the definitionInformation for a particular parameter
    /// </summary>
    public class ParameterBindingInformation
    {
        /// <summary>
        /// Property containing the BindingType for a parameter
        /// </summary>
        public Autodesk.Revit.DB.Binding BindingType
        {
            get;
            set;
        }
        /// <summary>
        /// Property containing the DefinitionInformation for a parameter
        /// </summary>
        public Definition DefinitionInfo
        {
            get;
            set;
        }
        /// <summary>
        /// Constructor for ParameterBindingInfo class
        /// </summary>
        /// <param name="bindingType">Instance or type binding information of the parameter</param>
        /// <param name="definitionInfo">Definition information of the parameter</param>
        public ParameterBindingInformation(Autodesk.Revit.DB.Binding bindingType, Definition definitionInfo)
        {
            BindingType = bindingType;
            DefinitionInfo = definitionInfo;
        }


        /// <summary>
        /// Leaves BindingType and DefinitionInfo null until a caller sets them.
        /// </summary>
        public ParameterBindingInformation()
        {
        }

    }

    /// <summary>
    /// Holds no state; each family-based method enumerates _family.Symbols again on every call, so
    /// results reflect the family's current types.
    /// </summary>
    public static class StringUtilities
    {
        /// <summary>
        /// Get next symbol of particular symbol.
        /// </summary>
        /// <param name="symbol"> Symbol whose next/ following symbol need to be found.</param>
        /// <returns></returns>
        public static string getNextSymbolFromSymbol(string symbol)
        {
            // Stays empty for an empty input or for a suffix that is neither numeric nor
            // single-case letters, and that empty string is what the caller receives.
            string nextSymbol = "";

            if (symbol != "")
            {
                bool isNumber = false;
                int nextSymbolAsInt = 0;

                // Convert.ToInt32 accepts a sign and surrounding whitespace, so "-3" steps to
                // "-2". A numeric string beyond int range throws OverflowException, which the
                // FormatException catch does not handle.
                try
                {
                    nextSymbolAsInt = Convert.ToInt32(symbol);
                    isNumber = true;
                }
                catch (FormatException fe)
                {
                    DebugUtilities.WriteLine(fe);
                }
                if (isNumber)
                {
                    nextSymbolAsInt = nextSymbolAsInt + 1;
                    nextSymbol = nextSymbolAsInt.ToString();
                    return nextSymbol;
                }
                else
                {
                    // Lowercase is tested first, and IsLower only rejects uppercase characters.
                    // Mixed case such as "Ab" fails both tests and returns "". Example: "b" ranks
                    // 2, so NumberToLetterLower receives 3.
                    if (IsLower(symbol))
                    {
                        int SymbolNumber = LetterToNumberLower(symbol);
                        SymbolNumber += 1;
                        nextSymbol = MyFunc.NumberToLetterLower(SymbolNumber);
                    }
                    else if (IsUpper(symbol))
                    {
                        // Example: "Z" ranks 26 and "AZ" ranks 52, so NumberToLetter receives 27
                        // or 53.
                        int SymbolNumber = LetterToNumber(symbol);
                        SymbolNumber += 1;
                        nextSymbol = MyFunc.NumberToLetter(SymbolNumber);
                    }
                }

            }
            return nextSymbol;

        }

        /// <summary>
        /// Check whether the symbol is valid or not.
        /// </summary>
        /// <param name="separator">Separator of the symbol</param>
        /// <param name="symbolToCheck">Symbol to be checked.</param>
        /// <returns>True if symbol is valid, else return false.</returns>
        public static bool isValidSymbol(string separator, string symbolToCheck, Family fam)
        {
            // A symbol counts as taken when its all-lowercase or all-uppercase form is among the
            // existing suffixes. Contains compares exactly, so an existing mixed-case suffix like
            // "Ab" never blocks "ab". Example: types "Door-A" and "Door-B" with "-" give
            // ["A","B"], and "a" is rejected because "A" is present.
            List<string> AfterSeparator = findFamilyTypesHavingSeparator(separator, fam);
            bool isvalid = true;

            if (AfterSeparator.Contains(symbolToCheck.ToLower()))
            {
                isvalid = false;
            }
            if (AfterSeparator.Contains(symbolToCheck.ToUpper()))
            {
                isvalid = false;
            }

            return isvalid;
        }

        /// <summary>
        /// Find the family Types which has the side specified by the parameter specified by the user.
        /// </summary>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static List<string> findFamilyTypesHavingSeparator(string separator, Family _family)
        {
            // Holds one entry per type whose name yields a non-empty suffix, and duplicates are
            // kept. With an empty separator every suffix comes back empty, so the list stays
            // empty.
            List<string> AfterSeparator = new List<string>();

            string separatedValue = "";

            foreach (FamilySymbol _familySymbol in _family.Symbols)
            {

                separatedValue = getSymbolsAfterSeparator(_familySymbol.Name, separator);
                if (separatedValue != string.Empty)
                {
                    AfterSeparator.Add(separatedValue);
                }
                separatedValue = string.Empty;
            }

            return AfterSeparator;
        }

        /// <summary>
        /// Find the earliest Symbol in all he family Type so as to provide it to the new family
        /// </summary>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static string getEarliestSymbol(string separator, Family _family)
        {
            List<string> _newList = new List<string>();
            int returnIndex = 0;

            // An empty separator returns "" at once, since getSymbolsAfterSeparator would give an
            // empty suffix for every name.
            if (separator != "")
            {
                string separatedValue = "";

                foreach (FamilySymbol _familySymbol in _family.Symbols)
                {

                    separatedValue = getSymbolsAfterSeparator(_familySymbol.Name, separator);
                    if (separatedValue != string.Empty)
                    {
                        _newList.Add(separatedValue);
                    }
                    separatedValue = string.Empty;
                }

                // Numbers and letters share one scale, so "3" loses to "B" (rank 2). A rank of
                // 1000 or more never beats this start value. If no suffix ranks lower, returnIndex
                // stays 0 and the first suffix in the list is returned.
                int smallestNumberFound = 1000;
                int thisNumberFound = 0;
                foreach (string currentNumber in _newList)
                {
                    bool isNumber = false;
                    int currentSymbolValue = 0;

                    try
                    {
                        currentSymbolValue = Convert.ToInt32(currentNumber);
                        isNumber = true;
                    }
                    catch (FormatException fe)
                    {
                        DebugUtilities.WriteLine(fe);
                    }
                    if (isNumber)
                    {
                        thisNumberFound = currentSymbolValue;
                        if (thisNumberFound < smallestNumberFound)
                        {
                            // IndexOf finds the first string equal to currentNumber, which has the
                            // same text, so duplicate suffixes do not change the result.
                            returnIndex = _newList.IndexOf(currentNumber);
                            smallestNumberFound = thisNumberFound;
                        }
                        // A number skips the letter checks, whether it beats the current
                        // smallest or not.
                        continue;
                    }
                    if (IsLower(currentNumber))
                    {
                        thisNumberFound = LetterToNumberLower(currentNumber);
                        if (thisNumberFound < smallestNumberFound)
                        {
                            returnIndex = _newList.IndexOf(currentNumber);
                            smallestNumberFound = thisNumberFound;
                        }
                    }
                    else if (IsUpper(currentNumber))
                    {
                        thisNumberFound = LetterToNumber(currentNumber);
                        if (thisNumberFound < smallestNumberFound)
                        {
                            returnIndex = _newList.IndexOf(currentNumber);
                            smallestNumberFound = thisNumberFound;
                        }
                    }
                }
                // An empty list yields "", as for a family where no type name contains the
                // separator.
                if (_newList.Count == 0) return ""; else return _newList[returnIndex];
            }
            return "";

        }

        /// <summary>
        /// Check whether the name is lower or not.
        /// </summary>
        /// <param name="value">Value to be checked.</param>
        /// <returns>if isLower return TRUE, else false.</returns>
        public static bool IsLower(string value)
        {
            // Only uppercase characters make this false, so an empty string and strings with no
            // letters, such as "12" or "-", return true.
            for (int i = 0; i < value.Length; i++)
            {
                if (char.IsUpper(value[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Check whether the name is upper or not.
        /// </summary>
        /// <param name="value">Value to be checked</param>
        /// <returns>if Upper returns True else False.</returns>
        public static bool IsUpper(string value)
        {
            // Only lowercase characters make this false, so digit-only or empty strings count as
            // upper too.
            for (int i = 0; i < value.Length; i++)
            {
                if (char.IsLower(value[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Convert Letter to number.
        /// </summary>
        /// <param name="letters"> Letters which need to be converted.</param>
        /// <returns>corresponding number of letters.</returns>
        public static int LetterToNumber(string letters)
        {
            // Reads the string as bijective base 26 from the rightmost character, which has weight
            // 1, and each character further left takes the next power of 26. Example: "AB" gives 2
            // + 26*1 = 28, and "ZZ" gives 26 + 26*26 = 702. Any character outside A-Z makes the
            // result 0, and an empty string also gives 0.
            int length = letters.Length - 1;
            int firstChar = (int)'A';
            int number = 0;
            int power = 0;
            for (int i = length; i >= 0; i--)
            {
                if (letters[i] < 'A' || letters[i] > 'Z')
                    return 0;

                // first letter of a multiple digit number
                if (i == length)
                {
                    number += ((int)letters[i] - firstChar + 1);
                }
                else
                {
                    power++;
                    number += (Convert.ToInt32(Math.Pow(26, power)) * ((int)letters[i] - firstChar + 1));
                }
            }

            return number;
        }

        /// <summary>
        /// Convert Letter to number.
        /// </summary>
        /// <param name="letters">Letters which need to be converted.</param>
        /// <returns>Corresponding number of the letters.</returns>
        public static int LetterToNumberLower(string letters)
        {
            // Uses the same scheme over a-z, so "ab" gives 28; any character outside a-z gives 0.
            int length = letters.Length - 1;
            int firstChar = (int)'a';
            int number = 0;
            int power = 0;
            for (int i = length; i >= 0; i--)
            {
                if (letters[i] < 'a' || letters[i] > 'z')
                    return 0;

                // first letter of a multiple digit number
                if (i == length)
                {
                    number += ((int)letters[i] - firstChar + 1);
                }
                else
                {
                    power++;
                    number += (Convert.ToInt32(Math.Pow(26, power)) * ((int)letters[i] - firstChar + 1));
                }
            }

            return number;
        }

        /// <summary>
        /// Retreives the symbol after separator.
        /// </summary>
        /// <param name="name">Name of the symbol from which it is needed to retreive.</param>
        /// <param name="separator">Separator by which the name is divided.</param>
        /// <returns>return the symbol after separator.</returns>
        public static string getSymbolsAfterSeparator(string name, string separator)
        {
            // Only these single regex metacharacters are escaped. Any other separator, including a
            // multi-character one, goes into the pattern as-is and is read as regex syntax.
            if (separator == "*")
                separator = "\\*";
            if (separator == ".")
                separator = "\\.";
            if (separator == "+")
                separator = "\\+";
            if (separator == "?")
                separator = "\\?";
            if (separator == "(")
                separator = "\\(";
            if (separator == ")")
                separator = "\\)";
            if (separator == "[")
                separator = "\\[";
            if (separator == "]")
                separator = "\\]";


            // The leading .* is greedy, so the split happens at the last occurrence of the
            // separator. Example: "Door-A-B" with "-" captures "B", and a name with nothing after
            // its last separator captures "".
            string pattern = ".*" + separator + "(?<afterSeparator>.*)";
            pattern = pattern.ToString();

            Regex _regex = new Regex(pattern);

            // Since . does not match a newline, a name with line breaks can give several matches,
            // and the loop keeps the last capture; no match leaves "".
            MatchCollection _matches = _regex.Matches(name);
            string netValue = "";

            foreach (Match _match in _matches)
            {
                netValue = _match.Groups["afterSeparator"].Value;
            }
            return netValue;
        }

    }

    /// <summary>
    /// Each method catches any exception, logs it through DebugUtilities and returns a fallback
    /// instead of throwing. Every method except the titled ShowTextYesNo overload calls
    /// Ac.Gui.Forms.Progress.Hide unconditionally before showing the box.
    /// </summary>
    public class MessageBoxUtilities
    {

        /// <summary>
        /// The text shown is what Localization.GetString returns for messageCode, and the caption
        /// comes from ConfigAppDomain.GetComponentDisplayName.
        /// </summary>
        public static void ShowMessage(string messageCode, System.Windows.Forms.MessageBoxIcon messageIconType = System.Windows.Forms.MessageBoxIcon.Warning)
        {
            try
            {
                Ac.Gui.Forms.Progress.Hide();
                string message = Ac.Mui.Localization.GetString(messageCode);
                MessageBox.Show(message,
                    Common.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, messageIconType);
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" ShowMessage(string messageCode)  ", ex);
            }
        }

        /// <summary>
        /// Works like ShowMessage but shows message as given, with no localization lookup.
        /// </summary>
        public static void ShowMessage1(string message, System.Windows.Forms.MessageBoxIcon messageIconType = System.Windows.Forms.MessageBoxIcon.Warning)
        {
            try
            {
                Ac.Gui.Forms.Progress.Hide();
                MessageBox.Show(message,
                    Common.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, messageIconType);
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" ShowMessage(string messageCode)  ", ex);
            }
           
        }

        /// <summary>
        /// Hands args to GetString together with the code; the icon is fixed to Warning here.
        /// </summary>
        public static void ShowMessage(string messageCode, string[] args)
        {
            try
            {
                Ac.Gui.Forms.Progress.Hide();
                string message = Ac.Mui.Localization.GetString(messageCode, args);
                MessageBox.Show(message,
                    Common.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" ShowMessage(string messageCode, string[] args)  ", ex);
            }
        }

        /// <summary>
        /// Returns the user's Yes or No; if anything throws, No is returned, so a failure reads the
        /// same as a No answer.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowMessageYesNo(string messageCode, string[] args)
        {
            try
            {
                Ac.Gui.Forms.Progress.Hide();
                string message = Ac.Mui.Localization.GetString(messageCode, args);
                return MessageBox.Show(message,
                    Common.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" ShowMessage(string messageCode, string[] args)  ", ex);
            }
            return System.Windows.Forms.DialogResult.No;
        }

        /// <summary>
        /// Shows raw text rather than a localized code; a failure returns No.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowTextYesNo(string text)
        {
            try
            {
                Ac.Gui.Forms.Progress.Hide();
                return MessageBox.Show(text, Common.ConfigAppDomain.GetComponentDisplayName(),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" ShowMessage(string messageCode, string[] args)  ", ex);
            }
            return System.Windows.Forms.DialogResult.No;
        }

        public static System.Windows.Forms.DialogResult ShowTextOKCancel(string text)
        {
            try
            {
                Ac.Gui.Forms.Progress.Hide();
                return MessageBox.Show(text, Common.ConfigAppDomain.GetComponentDisplayName(),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" ShowMessage(string messageCode, string[] args)  ", ex);
            }
            return System.Windows.Forms.DialogResult.No;
        }

        public static System.Windows.Forms.DialogResult ShowTextYesNoCancel(string text)
        {
            try
            {
                Ac.Gui.Forms.Progress.Hide();
                return MessageBox.Show(text, Common.ConfigAppDomain.GetComponentDisplayName(),
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" ShowMessage(string messageCode, string[] args)  ", ex);
            }
            return System.Windows.Forms.DialogResult.No;
        }

        /// <summary>
        /// Shows raw text with an OK button and a Warning icon, and returns nothing.
        /// </summary>
        public static void ShowText(string text)
        {
            try
            {
                Ac.Gui.Forms.Progress.Hide();
                MessageBox.Show(text, Common.ConfigAppDomain.GetComponentDisplayName(),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" ShowText(string text)  ", ex);
            }
        }
        /// <summary>
        /// Uses the given title in place of the component name and calls Progress.Hide only when
        /// hideProgress is true. It returns defaultResult if showing the box throws.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowTextYesNo(string title, string text, System.Windows.Forms.DialogResult defaultResult, bool hideProgress)
        {
            try
            {
                if (hideProgress)
                {
                    Ac.Gui.Forms.Progress.Hide();
                }
                return MessageBox.Show(text, title,
                       MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" ShowText(string text)  ", ex);
            }
            return defaultResult;
        }



    }
}
