/*
 * Static helpers with no shared state. Positive integers convert to spreadsheet-style column
 * letters and back, in upper or lower case (1 = A, 26 = Z, 27 = AA). The other helpers test a
 * string's prefix or suffix, force '.' as the decimal separator on the current thread, find the
 * smallest value in a double array and strip angle brackets from a file name. For positive numbers
 * the number-to-letter and letter-to-number methods undo each other. NumberToLetter builds the
 * string by recursion, starting from the most significant letter. LetterToNumber reads it back
 * from the last letter as base 26, with digits running 1 to 26.
 */
using System;
using System.Globalization;
using System.Threading;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortGrids
{
    class MyFunc
    {

        /// <summary>
        /// Минимальное значение типа double
        /// </summary>
        public const double DOUBLE_MIN_VALUE = -1E+18;
        /// <summary>
        /// Максимальное значение типа double
        /// </summary>
        public const double DOUBLE_MAX_VALUE = 1E+18;

        /// <summary>
        /// преобразовать число в строчные буквы
        /// </summary>
        /// <param name="number">число</param>
        /// <returns>строчные буквы</returns>
        public static string NumberToLetterLower(int number)
        {
            // Zero ends the recursion, and it also makes an input of 0 return an empty string.
            if (number == 0)
            {
                return "";
            }
            // Subtracting 1 before dividing gives bijective base 26, so 26 maps to 'z' with
            // quotient 0 instead of carrying. Example 28: 27 / 26 = 1 gives the prefix 'a', 27 %
            // 26 = 1 gives 'b', result "ab".
            return NumberToLetterLower((number - 1) / 26) + (char)('a' + (number - 1) % 26);
        }
        /// <summary>
        /// преобразовать маленькие буквы в число
        /// </summary>
        /// <param name="letters">маленькие буквы</param>
        /// <returns>Число</returns>
        public static int LetterToNumberLower(string letters)
        {
            int i = letters.Length - 1;
            int minNumericCode = (int)'a';
            int iNumber = 0;
            int iStep = 0;
            // The last letter adds its value of 1 to 26 directly; each earlier letter is
            // multiplied by the next power of 26.
            for (int k = i; k >= 0; k--)
            {
                // Any character outside 'a'..'z' makes the whole result 0. An empty string also
                // gives 0, because the loop never runs.
                if ((letters[k] < 'a') || (letters[k] > 'z'))
                {
                    return 0;
                }
                if (k == i)
                {
                    iNumber += (letters[k] - minNumericCode + 1);
                }
                else
                {
                    iStep++;
                    // Example "ab": 'b' adds 2, then 'a' adds 26^1 * 1 = 26, total 28, which
                    // NumberToLetterLower(28) turns back into "ab".
                    iNumber += Convert.ToInt32(Math.Pow(26, iStep)) * (letters[k] - minNumericCode + 1);
                }
            }
            return iNumber;
        }


        /// <summary>
        /// Преобразовать число в буквы
        /// </summary>
        /// <param name="number">Число</param>
        /// <returns>Буковки</returns>
        public static string NumberToLetter(int number)
        {
            if (number == 0)
            {
                return "";
            }
            // Same scheme in capitals: 27 gives "AA", and 52 gives 51 / 26 = 1 ('A') followed by
            // 51 % 26 = 25 ('Z'), so "AZ".
            return NumberToLetter((number - 1) / 26) + (char)('A' + (number - 1) % 26);
        }
        /// <summary>
        /// преобразовать буковки в число
        /// </summary>
        /// <param name="letters">буковки</param>
        /// <returns>число</returns>
        public static int LetterToNumber(string letters)
        {
            int i = letters.Length - 1;
            int minNumericCode = (int)'A';
            int iNumber = 0;
            int iStep = 0;
            for (int k = i; k >= 0; k--)
            {
                // Only 'A'..'Z' are accepted, so lower-case or mixed-case input returns 0.
                if ((letters[k] < 'A') || (letters[k] > 'Z'))
                {
                    return 0;
                }
                if (k == i)
                {
                    iNumber += (letters[k] - minNumericCode + 1);
                }
                else
                {
                    iStep++;
                    iNumber += Convert.ToInt32(Math.Pow(26, iStep)) * (letters[k] - minNumericCode + 1);
                }
            }
            return iNumber;
        }

        /// <summary>
        /// Сравнить строки
        /// </summary>
        /// <param name="text">Полная строка</param>
        /// <param name="leftPart">Сравниваемая левая часть</param>
        /// <returns>Совпадают ли строки</returns>
        public static bool CompareByLeft(string text, string leftPart)
        {
            // A null on either side gives false rather than an exception. An empty leftPart
            // matches any non-null text.
            if ((text == null) | (leftPart == null))
            {
                return false;
            }
            // Guards Substring, which would throw if leftPart were longer than text.
            if (text.Length < leftPart.Length)
            {
                return false;
            }
            return (text.Substring(0, leftPart.Length) == leftPart);
        }

        /// <summary>
        /// Сравнить строки
        /// </summary>
        /// <param name="text">Полная строка</param>
        /// <param name="rightPart">Сравниваемая правая часть</param>
        /// <returns>Совпадают ли строки</returns>
        public static bool CompareByRight(string text, string rightPart)
        {
            if ((text == null) | (rightPart == null))
            {
                return false;
            }
            if (text.Length < rightPart.Length)
            {
                return false;
            }
            // Compares the last rightPart.Length characters; string == compares ordinally and
            // case-sensitively.
            return (text.Substring(text.Length - rightPart.Length) == rightPart);
        }

        /// <summary>
        /// Установить десятичные разделители в .
        /// </summary>
        public static void FixDecimalSymbols()
        {
            // A CultureInfo newly built from the current culture's name is writable, so its
            // NumberFormat can be replaced while its other culture settings stay.
            CultureInfo ci = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            // A fresh NumberFormatInfo starts from invariant defaults, so the number settings not
            // assigned below, such as the currency symbol, become invariant as well.
            NumberFormatInfo provider = new NumberFormatInfo();
            provider.CurrencyDecimalSeparator = ".";
            provider.CurrencyGroupSeparator = ",";
            provider.NumberDecimalSeparator = ".";
            provider.NumberGroupSeparator = ",";
            provider.PercentDecimalSeparator = ".";
            provider.PercentGroupSeparator = ",";
            ci.NumberFormat = provider;
            // Only the calling thread's culture changes.
            Thread.CurrentThread.CurrentCulture = ci;
        }

        /// <summary>
        /// Выдать минимальный элемент из массива DOUBLE
        /// </summary>
        /// <param name="DoubleCollection">Массив double</param>
        /// <returns>Минимальный элемент из массива DOUBLE</returns>
        public static double GetMin(double[] DoubleCollection)
        {
            // Because the scan starts at double.MaxValue, an empty array returns double.MaxValue.
            // NaN items never pass the < test, and a null array throws in foreach.
            double min = double.MaxValue;
            foreach (double item in DoubleCollection)
            {
                if (item < min)
                {
                    min = item;
                }
            }
            return min;
        }

        public static string PrepareFileName(string fileName)
        {
            // Removes only '<' and '>'; a null fileName throws on Replace.
            string s = fileName;
            s = s.Replace("<", "");
            s = s.Replace(">", "");
            return s;
        }
    }
}
