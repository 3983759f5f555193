/*
 * String constants for filter field keys, so callers share one spelling per field; each value is
 * the same text as its constant's name.
 */
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.ElementsFilter
{
    public class FilterFieldNames
    {
        public const string Category = "Category";
        public const string Level = "Level";
        public const string Family = "Family";
        public const string Type = "Type";
        public const string RoomName = "RoomName";
        public const string RoomNumber = "RoomNumber";
        public const string Department = "Department";
        public const string SpaceName = "SpaceName";
        public const string Phase = "Phase";
        public const string Id = "Id";
    }
}
