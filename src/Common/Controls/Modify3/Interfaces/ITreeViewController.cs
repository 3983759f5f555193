/*
 * Contract for rebuilding a tree view from a list of grouping fields.
 */
using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify3.Interfaces
{
    public interface ITreeViewController
    {
        void UpdateTree(List<string> groupFields);
    }
}
