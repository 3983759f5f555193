/*
 * Runs interactive pick loops in Revit's active document. Each pass prompts for a wall, takes the
 * clicked point from the returned reference and works out which wall end was clicked. It then
 * passes the wall to WallJoinsManager to shorten, lengthen or reverse that end, or to change its
 * gap. Each Start method builds one WallJoinsManager from the stored command data and reuses it
 * for every pick. The shorten, lengthen and gap loops read WallJoinsConfiguration before looping,
 * and only the gap loop opens and commits a transaction itself.
 */
using System.Collections.Generic;
using System.Text;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using PelreLia.Revit.BID.LorroZo.Common.SelectionFilter;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Configuration;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins;
using PelreLia.Revit.BID.LorroZo.Utilities;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Enums;

namespace PelreLia.Revit.BID.LorroZo.BID.WallJoins.AutoClick
{
    public class AutoJoinUnjoinManager
    {
        private readonly ExternalCommandData _commandData;

        private readonly List<Wall> _selectedWalls;

        public AutoJoinUnjoinManager(
            ExternalCommandData commandData,
            List<Wall> selectedWalls)
        {
            _commandData = commandData;
            _selectedWalls = selectedWalls;
        }

        /// <summary>
        /// Shortens the clicked end of each picked wall by the configured gap, prompting again
        /// after every edit until a pick ends the loop.
        /// </summary>
        public void StartShorten()
        {
            Reference r = null;
            r = GetWallEndFromSelection();

            WallJoinsConfiguration configuration = WallJoinsConfiguration.GetConfiguration();

            WallJoinsManager wjm = new WallJoinsManager(this._commandData);

            while (r != null)
            {
                // exit with esc .. no reference is returned
                Wall wall = null;
                XYZ point = null;
                GetWallAndPoint(r, out wall, out point);

                // A reference that does not resolve to a Wall ends the loop. Nothing follows the
                // loop, so this break and the return below both end the method.
                if (wall == null)
                {
                    break;
                }

                if (point == null)
                {
                    return;
                }

                // Maps the clicked point to a WallEndType, which tells the manager which end to
                // change.
                WallEndType wallEnd = WallUtilities.GetWallEndFromClickedPoint(wall, point);

                wjm.ClickOnWallShorthen(wall, wallEnd, configuration.GapDistanceInFeet);

                r = GetWallEndFromSelection();
            }
        }

        /// <summary>
        /// Same loop as StartShorten, but lengthens the clicked end by the configured gap.
        /// </summary>
        public void StartLengthen()
        {
            Reference r = null;
            r = GetWallEndFromSelection();

            WallJoinsConfiguration configuration = WallJoinsConfiguration.GetConfiguration();

            WallJoinsManager wjm = new WallJoinsManager(this._commandData);

            while (r != null)
            {
                // exit with esc .. no reference is returned
                Wall wall = null;
                XYZ point = null;
                GetWallAndPoint(r, out wall, out point);

                if (wall == null)
                {
                    break;
                }

                if (point == null)
                {
                    return;
                }

                WallEndType wallEnd = WallUtilities.GetWallEndFromClickedPoint(wall, point);

                wjm.ClickOnWallLengthen(wall, wallEnd, configuration.GapDistanceInFeet);

                r = GetWallEndFromSelection();
            }
        }

        /// <summary>
        /// Same loop without reading the configuration, because the reverse call takes only the
        /// wall and its clicked end.
        /// </summary>
        public void StartReverse()
        {
            Reference r = null;
            r = GetWallEndFromSelection();

            WallJoinsManager wjm = new WallJoinsManager(this._commandData);

            while (r != null)
            {
                // exit with esc .. no reference is returned
                Wall wall = null;
                XYZ point = null;
                GetWallAndPoint(r, out wall, out point);

                if (wall == null)
                {
                    break;
                }

                if (point == null)
                {
                    return;
                }

                WallEndType wallEnd = WallUtilities.GetWallEndFromClickedPoint(wall, point);

                wjm.ClickOnWallReverse(wall, wallEnd);

                r = GetWallEndFromSelection();
            }
        }

        /// <summary>
        /// Same loop, but ChangeGapDistanceFromConfigClick receives the wall and the configured
        /// gap.
        /// </summary>
        public void StartChangeGap()
        {
            Reference r = null;
            r = GetWallEndFromSelection();

            WallJoinsConfiguration configuration = WallJoinsConfiguration.GetConfiguration();

            // One Transaction object is reused: it is started and committed around each pick, so
            // every gap change is a separate commit in the document.
            Transaction t = new Transaction(_commandData.Application.ActiveUIDocument.Document, "aa");

            WallJoinsManager wjm = new WallJoinsManager(this._commandData);

            while (r != null)
            {
                // exit with esc .. no reference is returned
                Wall wall = null;
                XYZ point = null;
                GetWallAndPoint(r, out wall, out point);

                if (wall == null)
                {
                    break;
                }

                if (point == null)
                {
                    return;
                }

                WallEndType wallEnd = WallUtilities.GetWallEndFromClickedPoint(wall, point);

                t.Start();
                wjm.ChangeGapDistanceFromConfigClick(wall, configuration.GapDistanceInFeet);
                t.Commit();

                r = GetWallEndFromSelection();
            }
        }
        
        /// <summary>
        /// Both outputs are cleared first. The wall stays null for a missing or non-Wall element,
        /// while the point is always taken from the reference's GlobalPoint.
        /// </summary>
        private void GetWallAndPoint(Reference r, out Wall wall, out XYZ point)
        {
            wall = null;
            point = null;

            Element element = _commandData.Application.ActiveUIDocument.Document.GetElement(r);

            if (element != null)
            {
                if (element is Wall)
                {
                    wall = element as Wall;
                }
            }

            point = r.GlobalPoint;
        }

        /// <summary>
        /// Prompts for an element limited to the walls category, shows a localized message and
        /// returns the picked reference.
        /// </summary>
        private Reference GetWallEndFromSelection()
        {
            return SelectionUtils.PromptUserToSelectInModelReference(
                _commandData,
                ObjectType.Element,
                new PelreLia.Revit.BID.LorroZo.Common.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_Walls }, false),
                Ac.Mui.Localization.GetString("messageSelectWallEnd")
                );
        }

    }
}
