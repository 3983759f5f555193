using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// Reads a normative data file of the library: tab-separated text whose first line names the
    /// parameters, whose second line gives their types (Text, Integer, Number, Length, Area,
    /// Volume; lengths in millimetres, areas in square metres, volumes in cubic metres) and whose
    /// further lines are rows of values; lines starting with '#' are comments. An empty value is
    /// one the user has to give (shown yellow). Also holds the settings of the dialogs that show
    /// such a file.
    /// </summary>
    public class DataReaderData
    {
        /// <summary>
        /// True when the file has a name line and a type line of known types, and every row has
        /// as many values as there are names.
        /// </summary>
        public bool goodFormat;

        public List<string> Names = new List<string>();
        public List<ParameterType> Types = new List<ParameterType>();
        public List<string[]> Rows = new List<string[]>();

        /// <summary>
        /// Write the values to the project information (the parameters are bound to its category).
        /// </summary>
        public bool UseProjectInfoFilter;
        /// <summary>
        /// Only the values the file leaves empty (the yellow ones) may be edited.
        /// </summary>
        public bool InsertOnlyYellowFieldsToConfigure;
        public string LibraryDirectory;
        /// <summary>
        /// The file shown first.
        /// </summary>
        public string InitialFilePath;

        private static readonly ParameterType[] knownTypes = { ParameterType.Text, ParameterType.Integer, ParameterType.Number, ParameterType.Length, ParameterType.Area, ParameterType.Volume };

        public DataReaderData(Document document)
        {
        }

        public DataReaderData(Document document, string filePath)
        {
            Read(filePath);
        }

        private void Read(string filePath)
        {
            goodFormat = false;
            List<string> lines = File.ReadAllLines(filePath).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).ToList();
            if (lines.Count < 2)
            {
                return;
            }
            Names = lines[0].Split('\t').Select(s => s.Trim()).ToList();
            Types = new List<ParameterType>();
            foreach (string type in lines[1].Split('\t'))
            {
                ParameterType parameterType;
                if (!Enum.TryParse(type.Trim(), out parameterType) || !knownTypes.Contains(parameterType))
                {
                    return;
                }
                Types.Add(parameterType);
            }
            if (Types.Count != Names.Count)
            {
                return;
            }
            Rows = lines.Skip(2).Select(l => l.Split('\t').Select(s => s.Trim()).ToArray()).ToList();
            goodFormat = Rows.All(r => r.Length == Names.Count);
        }

        /// <summary>
        /// The value of the file in internal units: a string, an int or a double; null for an
        /// empty one.
        /// </summary>
        public static object ToInternal(ParameterType type, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            switch (type)
            {
                case ParameterType.Text: return text;
                case ParameterType.Integer: return int.Parse(text, CultureInfo.InvariantCulture);
                case ParameterType.Length: return MyUnit.CovertToAPI(double.Parse(text, CultureInfo.InvariantCulture), DisplayUnitType.DUT_MILLIMETERS);
                case ParameterType.Area: return MyUnit.CovertToAPI(double.Parse(text, CultureInfo.InvariantCulture), DisplayUnitType.DUT_SQUARE_METERS);
                case ParameterType.Volume: return MyUnit.CovertToAPI(double.Parse(text, CultureInfo.InvariantCulture), DisplayUnitType.DUT_CUBIC_METERS);
                default: return double.Parse(text, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The rows as a table, one column per parameter, its values in internal units (DBNull for
        /// an empty value).
        /// </summary>
        public DataTable ToDataTable(Document document)
        {
            DataTable table = new DataTable();
            for (int i = 0; i < Names.Count; i++)
            {
                Type columnType = Types[i] == ParameterType.Text ? typeof(string) : Types[i] == ParameterType.Integer ? typeof(int) : typeof(double);
                table.Columns.Add(Names[i], columnType);
            }
            foreach (string[] row in Rows)
            {
                DataRow dataRow = table.NewRow();
                for (int i = 0; i < Names.Count; i++)
                {
                    dataRow[i] = ToInternal(Types[i], row[i]) ?? DBNull.Value;
                }
                table.Rows.Add(dataRow);
            }
            return table;
        }

        /// <summary>
        /// What a file name tells: prefix, parameter name (up to the first dot), the wizard step and
        /// the category of a part "C_OST_..." (INVALID without one), e.g.
        /// "PV_M_Climate.Project.SN_01.C_OST_ProjectInformation.txt".
        /// </summary>
        public class FileNameInfoData
        {
            public string ParameterName;
            public BuiltInCategory Category = BuiltInCategory.INVALID;

            public static FileNameInfoData Init(string fileName)
            {
                FileNameInfoData info = new FileNameInfoData();
                string[] parts = Path.GetFileNameWithoutExtension(fileName).Split('.');
                info.ParameterName = parts[0];
                foreach (string part in parts.Skip(1))
                {
                    if (part.StartsWith("C_"))
                    {
                        info.Category = (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), part.Substring(2));
                    }
                }
                return info;
            }

            /// <summary>
            /// The first file of the folder (by name) matching the pattern whose name is the
            /// prefix and the parameter name; null when none is.
            /// </summary>
            public static string GetFileNameByCalculationParameterName(string directory, string searchPattern, string fileGroupPrefix, string parameterName)
            {
                foreach (string file in Directory.GetFiles(directory, searchPattern).OrderBy(f => f))
                {
                    if (Init(Path.GetFileName(file)).ParameterName == fileGroupPrefix + parameterName)
                    {
                        return file;
                    }
                }
                return null;
            }
        }
    }
}
