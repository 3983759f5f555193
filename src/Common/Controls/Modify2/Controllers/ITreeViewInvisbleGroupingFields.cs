/*
 * Contract exposing a settable list of grouping field names kept invisible.
 */
using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers
{
    internal interface ITreeViewInvisbleGroupingFields
    {
        List<string> InvisibleGroupingFields { get; set; }
    }
}
