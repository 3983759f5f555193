/*
 * Rule contract. Init takes an element and its related elements and returns an IRule, which allows
 * Init(...).Execute() in one expression.
 */
using System.Collections.Generic;

using PelreLia.Revit.BID.LorroZo.Common;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.Interfaces
{
    public interface IRule
    {
        IRule Init(ElementInfoCS elementInfo4Symbol, List<ElementInfoCS> relatedElements);
        bool Execute();
    }
}
