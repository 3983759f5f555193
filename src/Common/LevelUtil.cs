using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    public static class LevelUtil
    {
        /// <summary>
        /// The name of the element's level (ElementInfoCS.GetLevel), null when it has none.
        /// </summary>
        public static string GetLevelName(Element element)
        {
            Level level = ElementInfoCS.GetLevel(element);
            return level == null ? null : level.Name;
        }
    }
}
