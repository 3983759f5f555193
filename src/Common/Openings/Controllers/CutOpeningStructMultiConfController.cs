/*
 * Multi-configuration controller whose sort and filter do not follow the current selection. The
 * constructor switches FromSelection off. CloseDataRefresh switches it off again, calls
 * refreshCallback with an empty string when one is set, and reapplies the element browser's sort
 * filter. Errors in these steps are swallowed.
 */
using System;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers.ModifyModlessFormControls;

namespace PelreLia.Revit.BID.LorroZo.Common.Openings.Controllers
{
    class CutOpeningStructMultiConfController : Modless_MulticonfigurationController
    {

        /// <summary>
        /// Called with an empty string from CloseDataRefresh; its bool result is ignored.
        /// </summary>
        public Func<string, bool> refreshCallback;


        public CutOpeningStructMultiConfController(string ConfigurationFolder)
            : base(ConfigurationFolder)
        {


            try {
                this.SortFilterController.FromSelection = false;
            }
           catch {

               
            }


        }




        public override void CloseDataRefresh()
        {
            if (SortFilterController != null)
            {
                SortFilterController.FromSelection = false;
            }
           
            try
            {
                if (refreshCallback != null)
                {
                    refreshCallback.Invoke("");
                }

                if (_elementBrowser.FormMultiConfigurationController != null)
                {
                    if (_elementBrowser.FormMultiConfigurationController.SortFilterController != null)
                    {

                        _elementBrowser.FormMultiConfigurationController.SetSortFilter();
                    }
                }
            }
            catch
            {
            }
        }

    }
}
