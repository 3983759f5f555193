using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    public static class SpecialGrid
    {
        /// <summary>
        /// The first type of a loaded family whose name starts with one of the base names, tried
        /// in the order given; null when none is loaded.
        /// </summary>
        public static Element GetSpecialGridFamilySymbol(Document document, List<string> familyBaseNames)
        {
            List<FamilySymbol> symbols = new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToList();

            foreach (string baseName in familyBaseNames)
            {
                FamilySymbol symbol = symbols.FirstOrDefault(s => s.Family != null && s.Family.Name.StartsWith(baseName));

                if (symbol != null)
                {
                    return symbol;
                }
            }

            return null;
        }
    }
}
