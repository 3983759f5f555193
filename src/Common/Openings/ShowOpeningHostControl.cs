using System;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers.ModifyModlessFormControls;

namespace PelreLia.Revit.BID.LorroZo.Common.Openings
{
    /// <summary>
    /// The configurations of the modeless openings browser that shows the openings' hosts; the
    /// form hands it the callback that refreshes the browser's data.
    /// </summary>
    public class ShowOpeningHostControl : Modless_MulticonfigurationController
    {
        public Func<string, bool> refreshCallback;

        public ShowOpeningHostControl(string configurationFolder)
            : base(configurationFolder)
        {
        }
    }
}
