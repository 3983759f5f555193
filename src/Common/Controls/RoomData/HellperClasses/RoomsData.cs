/*
 * Decides whether a list of elements qualifies by checking each one's type and, through
 * DocumentManager.IsActiveUIDocument, its document.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.RoomData.HellperClasses
{
    public static class RoomsData
    {
        /// <summary>
        /// True when every element is a room of the active document.
        /// </summary>
        public static bool SetShowRoomDataMenu(List<Element> elements, ExternalCommandData commandData)
        {
            // A null or empty list gives false, so an empty selection never counts as all rooms.
            if (elements == null || elements.Count == 0)
                return false;
            foreach (Element element in elements)
            {
                // The loop returns false at the first element that fails either check, so later
                // elements are not examined.
                if (!(element is Room))
                    return false;
                if (!DocumentManager.IsActiveUIDocument(commandData.Application, element.Document))
                    return false;
            }
            return true;
        }
    }
}
