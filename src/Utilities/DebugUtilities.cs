/*
 * Helpers for debugging: reads the current process's private memory size in bytes and formats
 * element ids as text for logging.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics; 

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    public class DebugUtilities
    {
        public static void WriteLine(string source)
        {
        }

        public static void WriteLine(string source, Exception exception)
        {

        }

        public static void WriteLine(string source, Exception exception, Object sourceObject)
        {
            try
            {
                if (null != sourceObject)
                {
                    sourceObject.ToString();
                }
            }
            catch { }
        }
        public static void WriteLine(Exception exception)
        {

        }

        public static long GetCurrentProcessPrivateMemorySize64()
        {
            Process proc = Process.GetCurrentProcess();
            // PrivateMemorySize64 is memory not shared with other processes, in bytes.
            long TotalBytesOfMemoryUsed = proc.PrivateMemorySize64;

            return TotalBytesOfMemoryUsed;
        }
        public static string GetElementListIds(List<Element> elements)
        {
            try
            {
                string result = "";
                // Each id is followed by a comma and a space, so ids 5 and 7 give "5, 7, ", and an
                // empty list gives an empty string.
                foreach (Element e1 in elements)
                {
                    result = result + e1.Id.IntegerValue + ", ";
                }
                return result;
            }
            catch(Exception ex)
            {
                // Any exception while building the text, such as from a null list, is passed to
                // WriteLine, and an empty string is returned.
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }
            return "";
        }
    }
}
