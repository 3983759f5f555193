/*
 * Holds one optional string per element field and tests an ElementInfoCS against them. Passes
 * walks FieldNames, reads each filter value through the reflection-based indexer and compares it
 * with GetFieldValue, which derives the element's value from ElementInfoCS helpers or Revit
 * parameters. A null filter value is skipped, so a new instance passes every element, while ""
 * matches only elements that have no value for that field. Comparison is exact and case-sensitive.
 */
using System.IO;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.ElementsFilter;

namespace PelreLia.Revit.BID.LorroZo.Common.FormElementSettings
{
    /// <summary>
    /// A filter of elements by the values of their fields (the names of FilterFieldNames and
    /// Document, the file name of the element's document); a field left null matches any value.
    /// </summary>
    public class ElementFilterInfo
    {
        public string Document { get; set; }
        public string Category { get; set; }
        public string Level { get; set; }
        public string Family { get; set; }
        public string Type { get; set; }
        public string RoomName { get; set; }
        public string RoomNumber { get; set; }
        public string Department { get; set; }
        public string SpaceName { get; set; }
        public string Phase { get; set; }
        public string Id { get; set; }

        /// <summary>
        /// The value of the filter's field of that name.
        /// </summary>
        public string this[string fieldName]
        {
            // Looks the property up by name, so fieldName must exactly match a public property of
            // this class; otherwise GetProperty returns null and the access throws.
            get { return (string)GetType().GetProperty(fieldName).GetValue(this, null); }
            set { GetType().GetProperty(fieldName).SetValue(this, value, null); }
        }

        /// <summary>
        /// Whether every field the filter sets has the element's value.
        /// </summary>
        public bool Passes(ElementInfoCS elementInfo)
        {
            foreach (string fieldName in FieldNames)
            {
                string value = this[fieldName];
                // Stops at the first mismatch.
                if (value != null && value != GetFieldValue(elementInfo, fieldName))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The fields Passes checks, in this order; each entry must equal a property name for the
        /// indexer to work, so a new property needs an entry here too.
        /// </summary>
        public static readonly string[] FieldNames = { "Document", FilterFieldNames.Category, FilterFieldNames.Level, FilterFieldNames.Family, FilterFieldNames.Type, FilterFieldNames.RoomName,
                                                        FilterFieldNames.RoomNumber, FilterFieldNames.Department, FilterFieldNames.SpaceName, FilterFieldNames.Phase, FilterFieldNames.Id };

        /// <summary>
        /// The element's value of the field ("" when it has none).
        /// </summary>
        public static string GetFieldValue(ElementInfoCS elementInfo, string fieldName)
        {
            Element element = elementInfo.Element;
            switch (fieldName)
            {
                case "Document":
                    // Only the file name with its extension counts, so for example two models both
                    // saved as Model.rvt in different folders compare equal.
                    return Path.GetFileName(element.Document.PathName);
                case FilterFieldNames.Category:
                    return elementInfo.Category;
                case FilterFieldNames.Level:
                    return elementInfo.Level == null ? "" : elementInfo.Level.Name;
                case FilterFieldNames.Family:
                case FilterFieldNames.Type:
                    string familyName = "", typeName = "", familyAndTypeName = "";
                    Autodesk.Revit.DB.Mechanical.Space space = null;
                    // Family and Type share one lookup; the space it also returns is not used, and
                    // a null name becomes "".
                    ElementInfoCS.GetFamilyAndTypeInfo(element, ref familyName, ref typeName, ref familyAndTypeName, ref space);
                    return (fieldName == FilterFieldNames.Family ? familyName : typeName) ?? "";
                case FilterFieldNames.RoomName:
                case FilterFieldNames.RoomNumber:
                case FilterFieldNames.Department:
                    // Prefers the room already stored on elementInfo and looks one up only when
                    // that is null.
                    Autodesk.Revit.DB.Architecture.Room room = elementInfo.Room ?? ElementInfoCS.GetRoom(element);
                    if (room == null)
                        return "";
                    if (fieldName == FilterFieldNames.RoomName)
                        return room.Name;
                    if (fieldName == FilterFieldNames.RoomNumber)
                        return room.Number;
                    Parameter department = room.get_Parameter("Department");
                    // Reads the room's "Department" parameter; a missing parameter or a null
                    // string both give "".
                    return department == null ? "" : department.AsString() ?? "";
                case FilterFieldNames.SpaceName:
                    Autodesk.Revit.DB.Mechanical.Space elementSpace = elementInfo.Space ?? ElementInfoCS.GetSpace(element, null);
                    return elementSpace == null ? "" : elementSpace.Name;
                case FilterFieldNames.Phase:
                    return ElementInfoCS.GetParameterValueString(element, BuiltInParameter.PHASE_CREATED) ?? "";
                case FilterFieldNames.Id:
                    return elementInfo.Id.ToString();
            }
            // A field name with no case here gives "".
            return "";
        }
    }
}
