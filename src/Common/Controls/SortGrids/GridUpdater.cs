/*
 * Model updater that, once registered, reruns grid renumbering whenever a grid is added, deleted
 * or has its geometry changed. RegisterUpdater builds an instance, registers it and attaches its
 * three triggers on grid elements; UnregisterUpdater rebuilds the same id from the add-in id and
 * the fixed GUID to remove it. On each trigger, Execute reads the saved settings file and applies
 * the configuration code last stored there to the changed document.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortGrids
{
    /// <summary>
    /// Model updater that renumbers the grids again with the configuration last applied whenever a
    /// grid is added, deleted or moved.
    /// </summary>
    public class GridUpdater : IUpdater
    {
        /// <summary>
        /// Fixed so that RegisterUpdater and UnregisterUpdater build equal ids for the same add-in.
        /// </summary>
        private static readonly Guid UpdaterGuid = new Guid("6a0f3e7c-2b8d-4c1e-9f5a-d4e8b1c7a902");

        private readonly UpdaterId _updaterId;

        public GridUpdater(AddInId addInId)
        {
            _updaterId = new UpdaterId(addInId, UpdaterGuid);
        }

        /// <summary>
        /// Registers the updater with its triggers on grids; an updater already registered is left
        /// as it is.
        /// </summary>
        public static void RegisterUpdater(AddInId addInId)
        {
            GridUpdater updater = new GridUpdater(addInId);
            // The check comes before the triggers are added, so a second call adds no duplicate
            // triggers.
            if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                return;
            }

            UpdaterRegistry.RegisterUpdater(updater);
            ElementClassFilter gridFilter = new ElementClassFilter(typeof(Grid));
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), gridFilter, Element.GetChangeTypeElementAddition());
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), gridFilter, Element.GetChangeTypeElementDeletion());
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), gridFilter, Element.GetChangeTypeGeometry());
        }

        public static void UnregisterUpdater(AddInId addInId)
        {
            // The id is rebuilt directly; no updater instance is needed to unregister.
            UpdaterId updaterId = new UpdaterId(addInId, UpdaterGuid);
            if (UpdaterRegistry.IsUpdaterRegistered(updaterId))
            {
                UpdaterRegistry.UnregisterUpdater(updaterId);
            }
        }

        public void Execute(UpdaterData data)
        {
            SortGridsXmlObject xmlSettings = ApplicationData.DeserializeXml(typeof(SortGridsXmlObject), FormSortGrids.XmlFileName, true) as SortGridsXmlObject;
            // With no settings file or no stored configuration code there is nothing to reapply,
            // so the change passes unsorted.
            if (xmlSettings == null || string.IsNullOrEmpty(xmlSettings.previouslySelectedSettings))
            {
                return;
            }

            // Only the single configuration last chosen in the dialog is applied.
            AutoSortGrids.AutomaticSort(data.GetDocument(), new List<string> { xmlSettings.previouslySelectedSettings });
        }

        public string GetAdditionalInformation()
        {
            return "Renumbers the grids when grids change.";
        }

        public ChangePriority GetChangePriority()
        {
            return ChangePriority.GridsLevelsReferencePlanes;
        }

        public UpdaterId GetUpdaterId()
        {
            return _updaterId;
        }

        public string GetUpdaterName()
        {
            return "Automatic grid sorting";
        }
    }
}
