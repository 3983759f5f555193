using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Enums;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands;

namespace PelreLia.Revit.BID.LorroZo.BID.WallJoins
{
    /// <summary>
    /// The work of the click-on-wall-end tools. An end is shortened or lengthened by the gap
    /// distance, measured from where the end was before the first change, and joins are
    /// disallowed there so the host does not pull the end back to its neighbour. What was done is
    /// kept on the wall (WallJoinsPersistance), so it can be reversed or given a new gap later.
    /// Only straight walls are changed.
    /// </summary>
    public class WallJoinsManager
    {
        private readonly ExternalCommandData _commandData;

        public WallJoinsManager(ExternalCommandData commandData)
        {
            _commandData = commandData;
        }

        /// <summary>
        /// Shortens the end by the gap in a transaction of its own.
        /// </summary>
        public void ClickOnWallShorthen(Wall wall, WallEndType wallEnd, double gapDistanceInFeet)
        {
            Transaction t = new Transaction(wall.Document, "Shorten wall end");
            t.Start();
            MoveEnd(wall, wallEnd, WallShorteningType.ShorthenOneEnd, gapDistanceInFeet);
            t.Commit();
        }

        /// <summary>
        /// Lengthens the end by the gap in a transaction of its own.
        /// </summary>
        public void ClickOnWallLengthen(Wall wall, WallEndType wallEnd, double gapDistanceInFeet)
        {
            Transaction t = new Transaction(wall.Document, "Lengthen wall end");
            t.Start();
            MoveEnd(wall, wallEnd, WallShorteningType.LenthenOneEnd, gapDistanceInFeet);
            t.Commit();
        }

        /// <summary>
        /// Undoes what was done at the end: the end goes back to its point and its joins are
        /// allowed again if they were before. An end with nothing kept is left as it is.
        /// </summary>
        public void ClickOnWallReverse(Wall wall, WallEndType wallEnd)
        {
            WallEnds information = WallJoinsPersistance.GetWallJoinInformation(wall);
            if (information == null || !information.wallEnds.ContainsKey(wallEnd))
            {
                return;
            }

            Transaction t = new Transaction(wall.Document, "Reverse wall end");
            t.Start();
            WallEndInformation endInformation = information.wallEnds[wallEnd];
            RestoreEnd(wall, wallEnd, endInformation);
            if (endInformation.JoinWasAllowed)
            {
                WallUtilities.AllowWallJoinAtEnd(wall, wallEnd);
            }
            information.wallEnds.Remove(wallEnd);
            if (information.wallEnds.Count == 0)
            {
                WallJoinsPersistance.DeleteWallJoinsInformation(wall);
            }
            else
            {
                WallJoinsPersistance.SetWallJoinInformation(wall, information);
            }
            t.Commit();
        }

        /// <summary>
        /// Gives every end changed before the new gap, keeping whether it was shortened or
        /// lengthened. The caller opens the transaction.
        /// </summary>
        public void ChangeGapDistanceFromConfigClick(Wall wall, double gapDistanceInFeet)
        {
            WallEnds information = WallJoinsPersistance.GetWallJoinInformation(wall);
            if (information == null)
            {
                return;
            }

            foreach (KeyValuePair<WallEndType, WallEndInformation> end in information.wallEnds)
            {
                RestoreEnd(wall, end.Key, end.Value);
                Move(wall, end.Key, end.Value.ShorteningType, gapDistanceInFeet);
                end.Value.GapDistanceInFeet = gapDistanceInFeet;
            }
            WallJoinsPersistance.SetWallJoinInformation(wall, information);
        }

        /// <summary>
        /// Records the end's first point and join state (or puts the end back there when it was
        /// changed before), disallows joins at it and moves it by the gap.
        /// </summary>
        private void MoveEnd(Wall wall, WallEndType wallEnd, WallShorteningType shorteningType, double gapDistanceInFeet)
        {
            if (!WallUtilities.IsWallEndValid(wallEnd) || !(MyGeometry.GetLocationCurveCurve(wall) is Line))
            {
                return;
            }

            WallEnds information = WallJoinsPersistance.GetWallJoinInformation(wall);
            if (information == null)
            {
                information = new WallEnds();
                information.Id = wall.Id;
            }

            WallEndInformation endInformation;
            if (information.wallEnds.TryGetValue(wallEnd, out endInformation))
            {
                RestoreEnd(wall, wallEnd, endInformation);
            }
            else
            {
                endInformation = new WallEndInformation(
                    WallUtilities.GetWallEndPoint(wall, (int)wallEnd),
                    WallUtils.IsWallJoinAllowedAtEnd(wall, (int)wallEnd));
            }

            WallUtilities.DisallowWallJoinAtEnd(wall, wallEnd);
            Move(wall, wallEnd, shorteningType, gapDistanceInFeet);

            endInformation.ShorteningType = shorteningType;
            endInformation.GapDistanceInFeet = gapDistanceInFeet;
            information.wallEnds[wallEnd] = endInformation;
            WallJoinsPersistance.SetWallJoinInformation(wall, information);
        }

        private void Move(Wall wall, WallEndType wallEnd, WallShorteningType shorteningType, double gapDistanceInFeet)
        {
            if (shorteningType == WallShorteningType.LenthenOneEnd)
            {
                WallUtilities.MakeWallLonger(wall, (int)wallEnd, gapDistanceInFeet, _commandData);
            }
            else
            {
                WallUtilities.MakeWallShorter(wall, (int)wallEnd, gapDistanceInFeet, _commandData);
            }
        }

        private void RestoreEnd(Wall wall, WallEndType wallEnd, WallEndInformation endInformation)
        {
            LocationCurve location = MyGeometry.GetLocationCurve(wall);
            Line line = location.Curve as Line;
            if (line == null)
            {
                return;
            }
            XYZ point = endInformation.GetOriginalPoint();
            location.Curve = wallEnd == WallEndType.Start
                ? _commandData.Application.Application.Create.NewLineBound(point, line.get_EndPoint(1))
                : _commandData.Application.Application.Create.NewLineBound(line.get_EndPoint(0), point);
        }
    }
}
