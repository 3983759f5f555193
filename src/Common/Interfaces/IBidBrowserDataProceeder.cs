/*
 * Contract that fills a browser DataTable. The parameter dictionary is passed by ref, so the
 * implementation may replace the caller's instance.
 */
using System.Collections.Generic;
using System.Data;

using PelreLia.Revit.BID.LorroZo.Common.Controls;

namespace PelreLia.Revit.BID.LorroZo.Common.Interfaces
{
    public interface IBidBrowserDataProceeder
    {
        void PrepareBidBrowserData(DataTable dt, ref Dictionary<string, ParameterInfo> allParameters);
    }
}
