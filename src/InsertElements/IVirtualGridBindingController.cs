/*
 * Contract that checks the bindings of a given virtual grid manager and returns a list of
 * InsertedElement.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

using PelreLia.Revit.BID.LorroZo.Common.Controls;
using BIDAcad = Ac;
using PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid;
using PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Binding;

namespace PelreLia.Revit.BID.LorroZo.InsertElements
{
    public interface IVirtualGridBindingController
    {
        List<InsertedElement> CheckBinding(IVirtualGridManager vgManger);
    }
}
