using System.IO;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    /// <summary>
    /// File helpers.
    /// </summary>
    public static class InputOutputUtilities
    {
        /// <summary>
        /// Copies the file over the destination; a missing source copies nothing.
        /// </summary>
        public static void CopyFile(string sourceFileName, string destinationFileName)
        {
            if (File.Exists(sourceFileName))
            {
                File.Copy(sourceFileName, destinationFileName, true);
            }
        }

        public static void DeleteFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }
    }
}
