using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    public static class VirtualGridTypeUtilities
    {
        /// <summary>
        /// Sprinkler types make sprinkler grids; air terminals make Return grids, which carry the
        /// air speed and throw rows.
        /// </summary>
        public static VirtualGridType GetGridType(FamilySymbol familySymbol)
        {
            if (familySymbol != null && familySymbol.Category != null && familySymbol.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Sprinklers)
            {
                return VirtualGridType.Sprinkler;
            }

            return VirtualGridType.Return;
        }
    }
}
