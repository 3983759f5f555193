/*
 * Splits multi-layer straight or arc walls into several single-layer walls that sit side by side,
 * then rebuilds their joins, hosted family instances and parameters. Explode and
 * ExplodeTransaction follow the same pipeline. They collect a WallInformation for each usable wall
 * and record the joins among those walls as WallsToConnect. They then offset the original location
 * curve once for each new wall type and trim or extend the offset curves at every join. Finally
 * they delete the multi-layer originals and create the new walls from the planned curves.
 * GetNewWallType supplies one-layer wall types and caches them in wallTypes for as long as the
 * runner lives. Every document change runs in the caller's Transaction, either directly or inside
 * SubTransactions started here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using PelreLia.Revit.BID.LorroZo.Utilities;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Enums;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.ExplodeWall;

namespace PelreLia.Revit.BID.LorroZo.ExplodeWall
{
    /// <summary>
    /// Holds the command data, the document captured at construction and a name-keyed cache of wall
    /// types. The cache is never cleared, so one instance should serve one command run, or it may
    /// return wall types from an earlier run on the same document.
    /// </summary>
    public class CommandRunner
    {
        #region members
        /// <summary>
        /// Maps a wall type name to a WallType. GetNewWallType fills it with types found by name in
        /// the document and with types it duplicated and reshaped. Later requests for the same name
        /// then return the stored type without scanning document.WallTypes again.
        /// </summary>
        private Dictionary<string, WallType> wallTypes;
        /// <summary>
        /// Kept so that geometry factories (Application.Create) and the active UI document can be
        /// reached from every method.
        /// </summary>
        private ExternalCommandData commandData;
        /// <summary>
        /// Fixed at construction. Methods that use this field work on that document even where
        /// other lines re-read ActiveUIDocument.Document for their SubTransactions.
        /// </summary>
        private Document document;
        #endregion

        #region property
        public ExternalCommandData CommandData { get { return commandData; } }
        public Document Document { get { return document; } }

        /// <summary>
        /// move wall a little to force rejoin by revit
        /// </summary>
        public bool useMove;

        public bool enableJoinOnRuntime = true;
        #endregion

        /// <summary>
        /// Needs an active UI document, because the document is read from it at once and kept for
        /// every later call.
        /// </summary>
        public CommandRunner(ExternalCommandData commandData)
        {
            this.commandData = commandData;
            // An ActiveUIDocument of null would throw here, so the runner cannot be built without
            // an open project view.
            this.document = commandData.Application.ActiveUIDocument.Document;
            wallTypes = new Dictionary<string, WallType>();
        }

        /// <summary>
        /// Runs the whole split: collect, plan new curves, rebuild end-to-end joins and T-joins,
        /// delete originals, then create new walls with openings. The caller must have an
        /// open Transaction, because only SubTransactions are started here.
        /// </summary>
        public void Explode(IList<Element> elements)
        {
            List<WallInformation> explodeWalls = new List<WallInformation>();
            List<WallsToConnect> listWallsToConnect = new List<WallsToConnect>();
            // Keyed by the original wall's integer id. Each list keeps the order of that wall's
            // NewWallTypeList, and the join passes rely on that order when they pair layer k of
            // one wall with layer k of another.
            Dictionary<int, List<NewWallInformation>> dictNewWallInformation = new Dictionary<int, List<NewWallInformation>>();

            // Collect all walls
            FormProgressThread.Start("Explode wall");
            FormProgressThread.ProgressStatus("Collecting walls");
            FormProgressThread.ProgressMargue();
            // Elements that are not walls, and walls whose type has no compound structure or layer
            // list, are dropped silently. This happens for instance with types that have no
            // CompoundStructure at all.
            foreach (Element element in elements)
            {
                Wall wall = element as Wall;
                if (wall != null)
                {
                    // Reading the compound structure of wall.WallType here only filters input. The
                    // layers used for splitting come from WallInformation's NewWallTypeList and
                    // TotalThickness.
                    CompoundStructure compoundStructure = wall.WallType.GetCompoundStructure();
                    if (compoundStructure != null)
                    {
                        IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();
                        if (layers != null)
                        {
                            // The runner passes itself in, so WallInformation can reach the
                            // document and this runner's members while it works out the
                            // replacement types.
                            WallInformation wi = new WallInformation(this, wall);
                            // Only straight and arc location curves can be offset by the planning
                            // code below. Walls on any other curve kind are not exploded.
                            if (wi.IsArc || wi.IsLine)
                            {
                                // A wall whose replacement types could not all be found is left
                                // untouched. It is neither deleted nor recreated.
                                if (wi.NewWallTypeFound)
                                {
                                    explodeWalls.Add(wi);
                                }
                            }
                        }
                    }
                }
            }

            // Collect wall informations
            foreach (WallInformation i in explodeWalls)
            {
                // Connections are looked up only among walls that will be exploded.
                // InvestigateWallsConnections skips a pair already recorded in either order, so
                // each joined pair yields one WallsToConnect.
                InvestigateWallsConnections(listWallsToConnect, i.Wall, explodeWalls);
            }


            FormProgressThread.ProgressComment("");
            FormProgressThread.ProgressStatus("Calculating new walls");
            FormProgressThread.ProgressMargue();

            // Create new elements
            foreach (WallInformation currentWallInformation in explodeWalls)
            {
                List<NewWallInformation> newWallsInformation = new List<NewWallInformation>();
                // A wall listed twice in elements reaches this Add twice with the same id, and
                // Dictionary.Add then throws an ArgumentException.
                dictNewWallInformation.Add(currentWallInformation.WallId, newWallsInformation);

                // Calculate curve1
                double accumulatedWidth = 0;
                // Each entry in NewWallTypeList becomes one new wall. Its first layer's width
                // places it next to the previous ones, starting on the Orientation side.
                foreach (WallType newWT in currentWallInformation.NewWallTypeList)
                {
                    CompoundStructure newWTCS = newWT.GetCompoundStructure();
                    if (newWTCS != null)
                    {
                        IList<CompoundStructureLayer> newLayers = newWTCS.GetLayers();
                        if (newLayers != null)
                        {
                            // Only layer 0 is read, so each new type is treated as a one-layer
                            // type, as GetNewWallType builds them.
                            double newWidth = newLayers[0].Width;

                            // The centre line of this layer is measured along Orientation from the
                            // original location curve. Example: TotalThickness 0.9 with widths
                            // 0.3, 0.4 and 0.2. The first offset is -0.15-0+0.45=0.3, the second
                            // -0.2-0.3+0.45=-0.05 and the third -0.1-0.7+0.45=-0.35. Each layer
                            // sits half its width inside the space not yet used.
                            double offSet = -0.5 * newWidth - accumulatedWidth + currentWallInformation.TotalThickness / 2;
                            Curve newCurve = null;
                            if (currentWallInformation.IsArc)
                            {
                                // The arc's midpoint at normalized parameter 0.5 serves as the
                                // third point of the new arc. This makes the offset arc bend the
                                // same way as the original.
                                XYZ pointCurve = ((Curve)(Arc)currentWallInformation.Curve).Evaluate(0.5, true);
                                XYZ center = ((Arc)currentWallInformation.Curve).Center;
                                double radius = ((Arc)currentWallInformation.Curve).Radius;
                                XYZ orientation0 = null;
                                XYZ orientation1 = null;
                                XYZ orientation2 = null;

                                // Tests whether Orientation, applied at the start point, points
                                // away from the arc centre. If it does, a positive offset must
                                // increase the radius. Example: with radius 10 and an outward unit
                                // Orientation, the test point lies 11 from the centre, and an
                                // offset of 0.3 gives radius 10.3.
                                if ((currentWallInformation.Curve.get_EndPoint(0) + currentWallInformation.Orientation).DistanceTo(center) > radius)
                                {
                                    // Each point is moved along its own radius, toward or away
                                    // from the centre. The result stays concentric with the
                                    // original arc and spans the same angle.
                                    orientation0 = (center - currentWallInformation.Curve.get_EndPoint(0)).Normalize() * -offSet;
                                    orientation1 = (center - currentWallInformation.Curve.get_EndPoint(1)).Normalize() * -offSet;
                                    orientation2 = (center - pointCurve).Normalize() * -offSet;
                                }
                                else
                                {
                                    orientation0 = (center - currentWallInformation.Curve.get_EndPoint(0)).Normalize() * offSet;
                                    orientation1 = (center - currentWallInformation.Curve.get_EndPoint(1)).Normalize() * offSet;
                                    orientation2 = (center - pointCurve).Normalize() * offSet;
                                }

                                // The arc is rebuilt through three moved points: start, end and
                                // midpoint. For an arc its radius changes by the offset, while a
                                // straight wall gets a parallel line below.
                                newCurve = commandData.Application.Application.Create.NewArc(
                                    currentWallInformation.Curve.get_EndPoint(0) + orientation0,
                                    currentWallInformation.Curve.get_EndPoint(1) + orientation1,
                                    pointCurve + orientation2);
                            }

                            if (currentWallInformation.IsLine)
                            {
                                // A straight wall moves both ends by the same vector, so the new
                                // line is parallel to the original and has the same length.
                                XYZ orientatonZ = currentWallInformation.Orientation * offSet;
                                newCurve = commandData.Application.Application.Create.NewLineBound(
                                    currentWallInformation.Curve.get_EndPoint(0) + orientatonZ,
                                    currentWallInformation.Curve.get_EndPoint(1) + orientatonZ);
                            }

                            // The curve stored here is only the untrimmed offset. The end-to-end
                            // and T-join passes below replace NewWallInformation.Curve before any
                            // wall is created.
                            newWallsInformation.Add(new NewWallInformation(newWT, currentWallInformation, newCurve, this));

                            // The running width pushes the next layer further to the side opposite
                            // Orientation.
                            accumulatedWidth += newWidth;
                        }
                    }
                }
            }

            // Extend curves of new walls
            foreach (WallsToConnect wallsToConnect in listWallsToConnect)
            {
                // T-joins are skipped here and handled in the next pass, once every end-to-end join
                // has set its curves.
                if (wallsToConnect.WallConenctionType != WallConnectionType.TType)
                {
                    // Both lookups always succeed: a connection is recorded only between two walls
                    // of explodeWalls, and each of those walls got a dictionary entry in the loop
                    // above.
                    List<NewWallInformation> wall0s = dictNewWallInformation[wallsToConnect.Wall0Id];
                    List<NewWallInformation> wall1s = dictNewWallInformation[wallsToConnect.Wall1Id];

                    // Resetting WasConnected makes the first ConnectWall call at this join replace
                    // the curve unconditionally. Later calls for the same layer at this join
                    // replace it only with a longer result. Trims made at the wall's other end
                    // survive, because each new curve is built from the current curve's far
                    // endpoint.
                    ClearWasConnected(wall0s);
                    ClearWasConnected(wall1s);

                    // Copies the lists, so the Reverse, the swap and the null padding below do not
                    // change the dictionary. The NewWallInformation objects are shared, however,
                    // so curve changes made through the copies do reach the dictionary.
                    wall0s = wall0s.ToList<NewWallInformation>();
                    wall1s = wall1s.ToList<NewWallInformation>();

                    double v = wallsToConnect.Orientation0.AngleTo(wallsToConnect.Orientation1);

                    // For two straight walls, IsWrapped decides whether layer order runs the other
                    // way around the corner. Reversing wall0s then pairs the first layer of one
                    // wall with the last layer of the other.
                    if (wallsToConnect.IsLine0 && wallsToConnect.IsLine1 && IsWrapped(wallsToConnect))
                    {
                        wall0s.Reverse();
                    }

                    // When Different is false, layer k of one wall is joined to layer k of the
                    // other, so both lists are expected to have the same count.
                    if (!wallsToConnect.Different)
                    {
                        for (int k = 0; k < wall0s.Count; k++)
                        {
                            ConnectWall(wall0s[k], wall1s[k], wallsToConnect.OriginalPoint);
                        }
                    }
                    else
                    {
                        // After the swap wall0s is the longer list, so every one of its layers can
                        // be given a partner.
                        if (wall0s.Count < wall1s.Count)
                        {
                            List<NewWallInformation> temp = wall0s;
                            wall0s = wall1s;
                            wall1s = temp;
                        }
                        // The shorter list is padded with nulls to the same length. Example: 4
                        // layers against 2 adds 2 nulls, and each candidate arrangement then has 4
                        // slots, some of them empty.
                        int count = wall0s.Count - wall1s.Count;
                        for (int count0 = 0; count0 < count; count0++)
                        {
                            wall1s.Add(null);
                        }
                        NewWallInformation[] newWallInformations01s = wall0s.ToArray();
                        NewWallInformation[] newWallInformations11s = wall1s.ToArray();

                        List<NewWallInformation[]> nwis = new List<NewWallInformation[]>();
                        // CombinationGenerator fills nwis with candidate arrangements of the
                        // padded shorter list. ValuateCombination later reads every candidate at
                        // each index of the longer list.
                        CombinationGenerator<NewWallInformation>.Generate(nwis, newWallInformations11s, newWallInformations11s.Length - 1);

                        // Starting below the lowest possible score of 0 guarantees that the first
                        // candidate is taken. Only a strictly higher score replaces it, so ties
                        // keep the earliest candidate.
                        int valwall0 = -1;
                        NewWallInformation[] nwisw = null;
                        foreach (NewWallInformation[] nwi in nwis)
                        {
                            // The score favours arrangements that place a partner beside the
                            // heavier layers of wall0s, such as structure over finish.
                            int val = ValuateCombination(newWallInformations01s, nwi);
                            if (val > valwall0)
                            {
                                valwall0 = val;
                                nwisw = nwi;
                            }
                        }

                        // Empty slots reuse the last non-null partner, and leading empty slots
                        // look ahead to the first one. Example: nwisw = [null, A, null, B] joins
                        // the layers at indexes 0, 1 and 2 to A and index 3 to B, so every layer
                        // of the longer wall is connected.
                        NewWallInformation lastNewWallInformation = null;
                        for (int k = 0; k < newWallInformations01s.Length; k++)
                        {
                            if (nwisw[k] != null)
                            {
                                lastNewWallInformation = nwisw[k];
                            }

                            // Runs only until a first partner is found. After that
                            // lastNewWallInformation is never null again.
                            if (lastNewWallInformation == null)
                            {
                                for (int kk = k; kk < nwisw.Length; kk++)
                                {
                                    if (nwisw[kk] != null)
                                    {
                                        lastNewWallInformation = nwisw[kk];
                                        break;
                                    }
                                }
                            }

                            // It stays null only if the chosen arrangement has no partner at all,
                            // in which case the layer keeps its offset curve.
                            if (lastNewWallInformation != null)
                            {
                                ConnectWall(newWallInformations01s[k], lastNewWallInformation, wallsToConnect.OriginalPoint);
                            }
                        }
                    }
                }
            }

            // Connect walls T-Type before the new walls are made from the curves
            SubTransaction transact = new SubTransaction(commandData.Application.ActiveUIDocument.Document);
            // This SubTransaction wraps the T-join pass. ConnectWallTType opens its own nested
            // SubTransactions inside it when it rewrites original walls' location curves.
            transact.Start();
            try
            {
                // T-joins run after all end-to-end joins have set their curves. A layer's far end
                // may therefore already be trimmed when its T end is fitted.
                foreach (WallsToConnect wallsToConnect in listWallsToConnect)
                {
                    if (wallsToConnect.WallConenctionType == WallConnectionType.TType)
                    {
                        List<NewWallInformation> newWallsInformation0 = dictNewWallInformation[wallsToConnect.Wall0Id];
                        List<NewWallInformation> newWallsInformation1 = dictNewWallInformation[wallsToConnect.Wall1Id];
                        //test wall one layers and skip
                        try
                        {
                            // A T-join between two one-layer walls needs no rebuilding, because
                            // neither wall is replaced. If a list is empty the index throws, the
                            // empty catch swallows it and processing continues below.
                            if (newWallsInformation0[0].OriginalWall.OneLayerWall && newWallsInformation1[0].OriginalWall.OneLayerWall)
                            {
                                continue;
                            }
                        }
                        catch { }

                        // Resetting the flags lets ConnectWallTType apply its first result at this
                        // join even if an end-to-end join already trimmed the same layers.
                        ClearWasConnected(newWallsInformation0);
                        ClearWasConnected(newWallsInformation1);

                        newWallsInformation0 = newWallsInformation0.ToList<NewWallInformation>();
                        newWallsInformation1 = newWallsInformation1.ToList<NewWallInformation>();

                        NewWallInformation newWallInformationFound = null;
                        double minDistance = double.MaxValue;
                        XYZ intersectPoint = null;

                        // connectorId names the wall whose layers are cut. Every layer of that
                        // wall is fitted against one chosen layer of the other wall, at
                        // intersectPoint.
                        if (wallsToConnect.connectorId == wallsToConnect.Wall0Id)
                        {
                            // GetNearestWall chooses the layer of wall 1 closest to the far end of
                            // wall 0's first layer, and the projection of that end onto it.
                            newWallInformationFound = GetNearestWall(newWallsInformation0, minDistance, newWallsInformation1, out intersectPoint);
                            for (int k = 0; k < newWallsInformation0.Count; k++)
                            {
                                ConnectWallTType(newWallsInformation0[k], newWallInformationFound, intersectPoint);
                            }
                        }
                        else if (wallsToConnect.connectorId == wallsToConnect.Wall1Id)
                        {
                            // Mirror image of GetNearestWall with the roles swapped. It searches
                            // wall 0's layers against the endpoints of wall 1's first layer, but
                            // without GetNearestWall's endpoint swap for arcs.
                            foreach (NewWallInformation newWallInformation in newWallsInformation0)
                            {
                                XYZ nearestPoint = null;
                                XYZ startPoint = newWallsInformation1[0].Curve.get_EndPoint(0);
                                // The endpoint is moved to the candidate layer's start height, so
                                // a difference in base height does not change the distance used
                                // for ranking.
                                startPoint = new XYZ(startPoint.X, startPoint.Y, newWallInformation.Curve.get_EndPoint(0).Z);
                                XYZ endPoint = newWallsInformation1[0].Curve.get_EndPoint(1);
                                endPoint = new XYZ(endPoint.X, endPoint.Y, newWallInformation.Curve.get_EndPoint(0).Z);
                                // Keeps the endpoint that is farther from this layer, the free end
                                // of the connecting wall. Example: a connector from (0,5) to
                                // (0,0.5) against a layer on y=0.3 keeps (0,5).
                                if (newWallInformation.Curve.Distance(startPoint) > newWallInformation.Curve.Distance(endPoint))
                                {
                                    nearestPoint = startPoint;
                                }
                                else
                                {
                                    nearestPoint = endPoint;
                                }
                                // minDistance starts at double.MaxValue, so the first layer always
                                // sets a result. The layer with the smallest distance to that free
                                // end wins, which is the layer that faces the connecting wall.
                                if (newWallInformation.Curve.Distance(nearestPoint) < minDistance)
                                {
                                    minDistance = newWallInformation.Curve.Distance(nearestPoint);
                                    newWallInformationFound = newWallInformation;
                                    // The free end projected onto the chosen layer becomes the
                                    // reference point. ConnectWallTType uses it only to choose
                                    // between two circle intersections.
                                    intersectPoint = MyGeometry.GetPointProjected(newWallInformationFound.Curve, nearestPoint);
                                }
                            }
                            // Every layer of the connecting wall is trimmed or extended to the
                            // same chosen layer of the other wall.
                            for (int k = 0; k < newWallsInformation1.Count; k++)
                            {
                                ConnectWallTType(newWallsInformation1[k], newWallInformationFound, intersectPoint);
                            }
                        }

                    }
                }
            }
            finally
            {
                // Commits in finally, so location changes already made to original walls are kept
                // even if an exception leaves the loop.
                transact.Commit();
            }

            // Delete all walls
            FormProgressThread.ProgressStatus("Deleting walls");
            FormProgressThread.ProgressInit(explodeWalls.Count);
            int counterWrapped = 0;
            foreach (WallInformation wi in explodeWalls)
            {
                // One-layer originals are kept in place and are not recreated further down. Any
                // location change the T-join pass gave them therefore remains as their final
                // geometry.
                if (!wi.OneLayerWall)
                {
                    document.Delete(wi.Wall);
                }
                FormProgressThread.ProgressNext();
                FormProgressThread.ProgressComment("Deleting wall " + (++counterWrapped) + " out of " + explodeWalls.Count);
            }

            // Create new walls
            FormProgressThread.ProgressStatus("Creating walls");
            FormProgressThread.ProgressInit(dictNewWallInformation.Values.Count);
            int counterInfo = 0;
            // configuration
            DecomposeWallsConfiguration decomposeWallsConfiguration = DecomposeWallsConfiguration.GetConfiguration();
            // One list per original wall. familyInstanceAdded is reset for each original, so its
            // doors and windows are placed on at most one of its new walls.
            foreach (List<NewWallInformation> newWallInformationList in dictNewWallInformation.Values)
            {
                // Becomes true after the first instance is placed, which stops the remaining
                // layers of this original from receiving the same openings again.
                bool familyInstanceAdded = false;
                foreach (NewWallInformation newWallInfo in newWallInformationList)
                {
                    if (newWallInfo != null && !newWallInfo.OriginalWall.OneLayerWall)
                    {
                        // One SubTransaction per new wall, so a failed orientation repair can be
                        // rolled back for this layer alone.
                        SubTransaction trans0 = new SubTransaction(commandData.Application.ActiveUIDocument.Document);
                        trans0.Start();
                        WallInformation wif = newWallInfo.OriginalWall;
                        Wall wall = null;
                        // Straight walls are built from NewWallInformation.Profile with the
                        // original Orientation as normal. Arc walls use the curve overload with
                        // the original height, an offset of 1, no flip and non-structural.
                        if (!newWallInfo.Curve.IsCyclic)
                        {
                            wall = document.Create.NewWall(
                                newWallInfo.Profile
                                , newWallInfo.NewWallType
                                , wif.Level
                                , false
                                , wif.Orientation);
                        }
                        else
                        {
                            // Arguments after the level are height, offset, flip and structural,
                            // matching the overload NewWall(Curve, WallType, Level, double,
                            // double, bool, bool).
                            wall = document.Create.NewWall(
                                newWallInfo.Curve
                                , newWallInfo.NewWallType
                                , wif.Level
                                , wif.Height
                                , 1
                                , false
                                , false);
                        }

                        // Disallowing joins at both ends before the location curve is reset stops
                        // Revit from attaching the ends to neighbours during the reassignment. The
                        // wall then sits exactly on the planned curve before joins are allowed
                        // again.
                        WallUtils.DisallowWallJoinAtEnd(wall, 0);
                        WallUtils.DisallowWallJoinAtEnd(wall, 1);
                        (wall.Location as LocationCurve).Curve = newWallInfo.Curve;
                        // Joins are allowed again only after the curve is final, so the new wall
                        // can join the other new layers at the planned end points.
                        WallUtils.AllowWallJoinAtEnd(wall, 0);
                        WallUtils.AllowWallJoinAtEnd(wall, 1);
                        ElementTransformUtilities.MoveElement(wall, XYZ.Zero, true);

                        var walls = listWallsToConnect
                            .FindAll(x => (x.Wall0Id == newWallInfo.OriginalWall.WallId || x.Wall1Id == newWallInfo.OriginalWall.WallId)
                                && x.WallConenctionType == WallConnectionType.TType);
                        foreach (WallsToConnect x in walls)
                        {
                            if (x.connectsToId != newWallInfo.OriginalWall.WallId)
                            {
                                var x0I = x.connectorId;
                                var x1I = newWallInfo.OriginalWall.WallId;
                            }
                        }
                        // The original wall's Orientation is the reference that each new layer
                        // wall must face, so its exterior stays on the same side.
                        var orientationWallConnected = wif.Orientation;
                        bool wallDeleted = false;
                        // compare orientation of wall with orientation of wall connected
                        try
                        {
                            // Only straight walls are checked. A profile-built wall that faces the
                            // other way is deleted and created again with the negated normal, then
                            // flipped if it still differs.
                            if ((wall.Orientation != null)
                                && (!wall.Orientation.IsAlmostEqualTo(orientationWallConnected))
                                && !newWallInfo.Curve.IsCyclic)
                            {
                                // problend on create new wall. Delete it and create a new one
                                document.Delete(wall);
                                wallDeleted = true;
                                if (!newWallInfo.Curve.IsCyclic)
                                {
                                    // The negated normal is meant to produce the opposite facing
                                    // from the first attempt. The check below corrects it with
                                    // Flip if the result still does not match.
                                    wall = document.Create.NewWall(
                                        newWallInfo.Profile
                                        , newWallInfo.NewWallType
                                        , wif.Level
                                        , false
                                        , wif.Orientation.Negate());
                                }
                                else
                                {
                                    wall = document.Create.NewWall(
                                        newWallInfo.Curve
                                        , newWallInfo.NewWallType
                                        , wif.Level
                                        , wif.Height
                                        , 1
                                        , true
                                        , false);
                                }
                                wallDeleted = false;
                                ElementTransformUtilities.MoveElement(wall, XYZ.Zero, true);
                                // Flip swaps the wall's exterior and interior sides without moving
                                // its location line, so the offset curve stays where it was
                                // planned.
                                if (!wall.Orientation.IsAlmostEqualTo(orientationWallConnected))
                                {
                                    // whan nwa wall was crated with reversed orientation, for example:
                                    // (wif.Orientation) != (wall.Orientation)                                        
                                    // returning orientation to the correct position
                                    wall.Flip();
                                }
                                WallUtils.DisallowWallJoinAtEnd(wall, 0);
                                WallUtils.DisallowWallJoinAtEnd(wall, 1);
                                (wall.Location as LocationCurve).Curve = newWallInfo.Curve;
                                WallUtils.AllowWallJoinAtEnd(wall, 0);
                                WallUtils.AllowWallJoinAtEnd(wall, 1);
                                ElementTransformUtilities.MoveElement(wall, XYZ.Zero, true);
                                var orientationWallnew = wall.Orientation;
                                orientationWallnew.IsAlmostEqualTo(orientationWallConnected);
                            }
                        }
                        catch (Exception)
                        {
                            // A layer whose wall was deleted and not made again is rolled back
                            // and left out.
                            if (wallDeleted)
                            {
                                trans0.RollBack();
                                continue;
                            }
                        }
                        // An exception raised once a wall exists is swallowed; the commit keeps
                        // that wall.
                        trans0.Commit();

                        // try to restore wall parameters
                        trans0.Start();
                        try
                        {
                            // The SubTransaction is committed whether or not RestoreParameters
                            // throws, so any parameters written before a failure stay.
                            newWallInfo.RestoreParameters(wall);
                            trans0.Commit();
                        }
                        catch
                        {
                            // Committing instead of rolling back keeps a partial parameter restore
                            // and lets the loop continue with the next layer.
                            trans0.Commit();
                        }

                        // add openings
                        // Does the current layer allowed to add openings                        
                        CompoundStructure compoundStructure = newWallInfo.NewWallType.GetCompoundStructure();
                        if (compoundStructure != null)
                        {
                            IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();
                            // Only the first layer of the new type is tested against the
                            // configuration, in line with the one-layer types built for each new
                            // wall.
                            if ((layers != null) && AllowAddOpeningToLayerByConfiguration(layers[0], decomposeWallsConfiguration, newWallInfo, newWallInformationList))
                            {
                                // add family instances
                                if (!familyInstanceAdded)
                                {
                                    // Openings recorded from the original wall are recreated on
                                    // this new wall, directly in the caller's transaction, since
                                    // trans0 is already committed here.
                                    foreach (FamilyInstanceInformation fii in newWallInfo.OriginalWall.FamilyInstances)
                                    {
                                        var ii = wall.Orientation * (wall.Width / 2);
                                        // The new wall becomes the host. The stored location and
                                        // symbol place the instance where it sat in the original
                                        // wall.
                                        FamilyInstance familyInstance = document.Create.NewFamilyInstance(
                                            fii.Location,
                                            fii.familySymbol,
                                            wall,
                                            wall.Level, StructuralType.NonStructural);
                                        // Facing and hand flips are replayed from the original
                                        // instance, because a fresh instance starts unflipped.
                                        if (fii.FacingFlipped)
                                        {
                                            familyInstance.flipFacing();
                                        }
                                        if (fii.HandFlipped)
                                        {
                                            familyInstance.flipHand();
                                        }
                                        familyInstanceAdded = true;
                                        // Parameters are restored after the flips, so values set
                                        // by the stored information are the last ones written.
                                        fii.RestoreParameters(familyInstance);
                                    }
                                }
                            }
                        }
                    }

                }
                FormProgressThread.ProgressNext();
                FormProgressThread.ProgressComment("Creating wall " + (++counterInfo) + " out of " + dictNewWallInformation.Values.Count);
            }
            // Closes the progress window opened at the start. Only a normal return reaches this
            // call.
            FormProgressThread.Finish();
        }

        /// <summary>
        /// Same collection and curve planning as Explode, with three differences. Joins are fitted
        /// before creation only between two multi-layer walls. New walls are auto-joined and their
        /// openings' facing is checked. After creation, a closing SubTransaction fits joins where
        /// exactly one wall is one-layer, using ConnectWallTType2 on the kept original wall. The
        /// caller must have an open Transaction, because only SubTransactions are started here.
        /// </summary>
        public void ExplodeTransaction(IList<Element> elements) {
          List<WallInformation> explodeWalls = new List<WallInformation>();
          List<WallsToConnect> listWallsToConnect = new List<WallsToConnect>();
          Dictionary<int, List<NewWallInformation>> dictNewWallInformation = new Dictionary<int, List<NewWallInformation>>();

          FormProgressThread.Start("Explode wall");
          FormProgressThread.ProgressStatus("Collecting walls");
          FormProgressThread.ProgressMargue();
          foreach (Element element in elements)
          {
            Wall wall = element as Wall;
            if (wall != null)
            {
              CompoundStructure compoundStructure = wall.WallType.GetCompoundStructure();
              if (compoundStructure != null)
              {
                IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();
                if (layers != null)
                {
                  WallInformation wi = new WallInformation(this, wall);
                  if (wi.IsArc || wi.IsLine)
                  {
                    if (wi.NewWallTypeFound)
                    {
                      explodeWalls.Add(wi);
                    }
                  }
                }
              }
            }
          }
          foreach (WallInformation i in explodeWalls)
          {
            InvestigateWallsConnections(listWallsToConnect, i.Wall, explodeWalls);
          }
          FormProgressThread.ProgressComment("");
          FormProgressThread.ProgressStatus("Calculating new walls");
          FormProgressThread.ProgressMargue();
          foreach (WallInformation currentWallInformation in explodeWalls)
          {
            List<NewWallInformation> newWallsInformation = new List<NewWallInformation>();
            dictNewWallInformation.Add(currentWallInformation.WallId, newWallsInformation);
            double accumulatedWidth = 0;
            foreach (WallType newWT in currentWallInformation.NewWallTypeList)
            {
              CompoundStructure newWTCS = newWT.GetCompoundStructure();
              if (newWTCS != null)
              {
                IList<CompoundStructureLayer> newLayers = newWTCS.GetLayers();
                if (newLayers != null)
                {
                  double newWidth = newLayers[0].Width;
                  double offSet = -0.5 * newWidth - accumulatedWidth + currentWallInformation.TotalThickness / 2;
                  Curve newCurve = null;
                  if (currentWallInformation.IsArc)
                  {
                    XYZ pointCurve = ((Curve)(Arc)currentWallInformation.Curve).Evaluate(0.5, true);
                    XYZ center = ((Arc)currentWallInformation.Curve).Center;
                    double radius = ((Arc)currentWallInformation.Curve).Radius;
                    XYZ orientation0;
                    XYZ orientation1;
                    XYZ orientation2;
                    if ((currentWallInformation.Curve.get_EndPoint(0) + currentWallInformation.Orientation).DistanceTo(center) > radius)
                    {
                      orientation0 = (center - currentWallInformation.Curve.get_EndPoint(0)).Normalize() * -offSet;
                      orientation1 = (center - currentWallInformation.Curve.get_EndPoint(1)).Normalize() * -offSet;
                      orientation2 = (center - pointCurve).Normalize() * -offSet;
                    }
                    else
                    {
                      orientation0 = (center - currentWallInformation.Curve.get_EndPoint(0)).Normalize() * offSet;
                      orientation1 = (center - currentWallInformation.Curve.get_EndPoint(1)).Normalize() * offSet;
                      orientation2 = (center - pointCurve).Normalize() * offSet;
                    }
                    newCurve = commandData.Application.Application.Create.NewArc(
                        currentWallInformation.Curve.get_EndPoint(0) + orientation0,
                        currentWallInformation.Curve.get_EndPoint(1) + orientation1,
                        pointCurve + orientation2);
                  }
                  if (currentWallInformation.IsLine)
                  {
                    XYZ orientatonZ = currentWallInformation.Orientation * offSet;
                    newCurve = commandData.Application.Application.Create.NewLineBound(
                        currentWallInformation.Curve.get_EndPoint(0) + orientatonZ,
                        currentWallInformation.Curve.get_EndPoint(1) + orientatonZ);
                  }
                  newWallsInformation.Add(new NewWallInformation(newWT, currentWallInformation, newCurve, this));
                  accumulatedWidth += newWidth;
                }
              }
            }
          }
          // T-joins and end-to-end joins are handled in one loop, in the order
          // InvestigateWallsConnections recorded them, unlike Explode's separate passes.
          foreach (WallsToConnect wallsToConnect in listWallsToConnect)
          {
            if (wallsToConnect.WallConenctionType == WallConnectionType.TType)
            {
              List<NewWallInformation> newWallsInformation0 = dictNewWallInformation[wallsToConnect.Wall0Id];
              List<NewWallInformation> newWallsInformation1 = dictNewWallInformation[wallsToConnect.Wall1Id];
              try
              {
                if (newWallsInformation0[0].OriginalWall.OneLayerWall && newWallsInformation1[0].OriginalWall.OneLayerWall)
                {
                  continue;
                }
              }
              catch { }
              // Mixed pairs, where exactly one wall is one-layer, are skipped here. They are
              // fitted after the new walls exist, in the SubTransaction at the end of the method.
              if (!newWallsInformation0[0].OriginalWall.OneLayerWall && !newWallsInformation1[0].OriginalWall.OneLayerWall)
              {
                ClearWasConnected(newWallsInformation0);
                ClearWasConnected(newWallsInformation1);

                newWallsInformation0 = newWallsInformation0.ToList<NewWallInformation>();
                newWallsInformation1 = newWallsInformation1.ToList<NewWallInformation>();

                NewWallInformation newWallInformationFound = null;
                double minDistance = double.MaxValue;
                XYZ intersectPoint = null;

                if (wallsToConnect.connectorId == wallsToConnect.Wall0Id)
                {
                  newWallInformationFound = GetNearestWall(newWallsInformation0, minDistance, newWallsInformation1, out intersectPoint);
                  for (int k = 0; k < newWallsInformation0.Count; k++)
                  {
                    ConnectWallTType(newWallsInformation0[k], newWallInformationFound, intersectPoint);
                  }
                }
                else if (wallsToConnect.connectorId == wallsToConnect.Wall1Id)
                {
                  // Unlike Explode, the wall-1-connector case also uses GetNearestWall with the
                  // lists swapped, so arc connectors get the same endpoint swap here.
                  newWallInformationFound = GetNearestWall(newWallsInformation1, minDistance, newWallsInformation0, out intersectPoint);
                  for (int k = 0; k < newWallsInformation1.Count; k++)
                  {
                    ConnectWallTType(newWallsInformation1[k], newWallInformationFound, intersectPoint);
                  }
                }
              }
            }
            else
            {
              List<NewWallInformation> wall0s = dictNewWallInformation[wallsToConnect.Wall0Id];
              List<NewWallInformation> wall1s = dictNewWallInformation[wallsToConnect.Wall1Id];

              ClearWasConnected(wall0s);
              ClearWasConnected(wall1s);

              wall0s = wall0s.ToList<NewWallInformation>();
              wall1s = wall1s.ToList<NewWallInformation>();

              // End-to-end pairs involving a one-layer wall are left to the closing pass, which
              // fits them like a T-join.
              if (!wall0s[0].OriginalWall.OneLayerWall && !wall1s[0].OriginalWall.OneLayerWall)
              {
                if (wallsToConnect.IsLine0 && wallsToConnect.IsLine1 && IsWrapped(wallsToConnect))
                {
                  wall0s.Reverse();
                }
                if (!wallsToConnect.Different)
                {
                  for (int k = 0; k < wall0s.Count; k++)
                  {
                    ConnectWall(wall0s[k], wall1s[k], wallsToConnect.OriginalPoint);
                  }
                }
                else
                {
                  if (wall0s.Count < wall1s.Count)
                  {
                    List<NewWallInformation> temp = wall0s;
                    wall0s = wall1s;
                    wall1s = temp;
                  }
                  int count = wall0s.Count - wall1s.Count;
                  for (int count0 = 0; count0 < count; count0++)
                  {
                    wall1s.Add(null);
                  }
                  NewWallInformation[] newWallInformations01s = wall0s.ToArray();
                  NewWallInformation[] newWallInformations11s = wall1s.ToArray();

                  List<NewWallInformation[]> nwis = new List<NewWallInformation[]>();
                  CombinationGenerator<NewWallInformation>.Generate(nwis, newWallInformations11s, newWallInformations11s.Length - 1);

                  int valwall0 = -1;
                  NewWallInformation[] nwisw = null;
                  foreach (NewWallInformation[] nwi in nwis)
                  {
                    int val = ValuateCombination(newWallInformations01s, nwi);
                    if (val > valwall0)
                    {
                      valwall0 = val;
                      nwisw = nwi;
                    }
                  }

                  NewWallInformation lastNewWallInformation = null;
                  for (int k = 0; k < newWallInformations01s.Length; k++)
                  {
                    if (nwisw[k] != null)
                    {
                      lastNewWallInformation = nwisw[k];
                    }

                    if (lastNewWallInformation == null)
                    {
                      for (int kk = k; kk < nwisw.Length; kk++)
                      {
                        if (nwisw[kk] != null)
                        {
                          lastNewWallInformation = nwisw[kk];
                          break;
                        }
                      }
                    }
                    if (lastNewWallInformation != null)
                    {
                      ConnectWall(newWallInformations01s[k], lastNewWallInformation, wallsToConnect.OriginalPoint);
                    }
                  }
                }
              }
            }
          }
          FormProgressThread.ProgressStatus("Deleting walls");
          FormProgressThread.ProgressInit(explodeWalls.Count);
          int counterWrapped = 0;
          foreach (WallInformation wi in explodeWalls)
          {
            if (!wi.OneLayerWall)
            {
               document.Delete(wi.Wall);
            }
            FormProgressThread.ProgressNext();
            FormProgressThread.ProgressComment("Deleting wall " + (++counterWrapped) + " out of " + explodeWalls.Count);
          }
          FormProgressThread.ProgressStatus("Creating walls");
          FormProgressThread.ProgressInit(dictNewWallInformation.Values.Count);
          int counterInfo = 0;
          // configuration
          DecomposeWallsConfiguration decomposeWallsConfiguration = DecomposeWallsConfiguration.GetConfiguration();
          foreach (List<NewWallInformation> newWallInformationList in dictNewWallInformation.Values)
          {
            bool familyInstanceAdded = false;
            foreach (NewWallInformation newWallInfo in newWallInformationList)
            {
              if (newWallInfo != null && !newWallInfo.OriginalWall.OneLayerWall)
              {
                SubTransaction trans0 = new SubTransaction(commandData.Application.ActiveUIDocument.Document);
                trans0.Start();
                WallInformation wif = newWallInfo.OriginalWall;
                Wall wall = null;
                if (!newWallInfo.Curve.IsCyclic)
                {
                  wall = document.Create.NewWall(newWallInfo.Profile, newWallInfo.NewWallType, wif.Level, false, wif.Orientation);
                }
                else
                {
                  wall = document.Create.NewWall(newWallInfo.Curve, newWallInfo.NewWallType, wif.Level, wif.Height, 1, false, false);
                }
                WallUtils.DisallowWallJoinAtEnd(wall, 0);
                WallUtils.DisallowWallJoinAtEnd(wall, 1);
                (wall.Location as LocationCurve).Curve = newWallInfo.Curve;
                WallUtils.AllowWallJoinAtEnd(wall, 0);
                WallUtils.AllowWallJoinAtEnd(wall, 1);
                ElementTransformUtilities.MoveElement(wall, XYZ.Zero, true);
                // AutoJoinElements has Revit join pending elements now, so the new wall is joined
                // to its neighbours before its orientation is compared.
                document.AutoJoinElements();
                var walls = listWallsToConnect
                    .FindAll(x => (x.Wall0Id == newWallInfo.OriginalWall.WallId || x.Wall1Id == newWallInfo.OriginalWall.WallId)
                        && x.WallConenctionType == WallConnectionType.TType);
                foreach (WallsToConnect x in walls)
                {
                  if (x.connectsToId != newWallInfo.OriginalWall.WallId)
                  {
                    var x0 = x.connectorId;
                    var x1 = newWallInfo.OriginalWall.WallId;
                  }
                }
                var orientationWallConnected = wif.Orientation;
                // Same orientation repair as in Explode, but any exception is ignored and trans0
                // is committed as it stands, with no rollback for the layer.
                try
                {
                  if ((wall.Orientation != null)
                      && (!wall.Orientation.IsAlmostEqualTo(orientationWallConnected))
                      && !newWallInfo.Curve.IsCyclic)
                  {
                    document.Delete(wall);
                    if (!newWallInfo.Curve.IsCyclic)
                    {
                      wall = document.Create.NewWall(newWallInfo.Profile, newWallInfo.NewWallType, wif.Level, false, wif.Orientation.Negate());
                    }
                    else
                    {
                      wall = document.Create.NewWall(newWallInfo.Curve, newWallInfo.NewWallType, wif.Level, wif.Height, 1, true, false);
                    }
                    ElementTransformUtilities.MoveElement(wall, XYZ.Zero, true);
                    if (!wall.Orientation.IsAlmostEqualTo(orientationWallConnected))
                    {
                      wall.Flip();
                    }
                    WallUtils.DisallowWallJoinAtEnd(wall, 0);
                    WallUtils.DisallowWallJoinAtEnd(wall, 1);
                    (wall.Location as LocationCurve).Curve = newWallInfo.Curve;
                    WallUtils.AllowWallJoinAtEnd(wall, 0);
                    WallUtils.AllowWallJoinAtEnd(wall, 1);
                    ElementTransformUtilities.MoveElement(wall, XYZ.Zero, true);
                    document.AutoJoinElements();
                    var orientationWallnew = wall.Orientation;
                    orientationWallnew.IsAlmostEqualTo(orientationWallConnected);
                  }
                }
                catch (Exception)
                {
                }
                // The SubTransaction is committed and started again, so parameter restoring runs
                // in its own SubTransaction, separate from wall creation.
                trans0.Commit();
                trans0.Start();
                try
                {
                  newWallInfo.RestoreParameters(wall);
                  trans0.Commit();
                }
                catch
                {
                  trans0.Commit();
                }
                CompoundStructure compoundStructure = newWallInfo.NewWallType.GetCompoundStructure();
                if (compoundStructure != null)
                {
                  IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();
                  if ((layers != null) && AllowAddOpeningToLayerByConfiguration(layers[0], decomposeWallsConfiguration, newWallInfo, newWallInformationList))
                  {
                    if (!familyInstanceAdded)
                    {
                      foreach (FamilyInstanceInformation fii in newWallInfo.OriginalWall.FamilyInstances)
                      {
                        ElementTransformUtils.MoveElement(document, wall.Id, XYZ.Zero);
                        var ii = wall.Orientation * (wall.Width / 2);
                        FamilyInstance familyInstance = document.Create.NewFamilyInstance(
                            fii.Location,
                            fii.familySymbol,
                            wall,
                            wall.Level, StructuralType.NonStructural);
                        // The flips and parameter restore only run when an instance was created.
                        if (familyInstance != null)
                        {
                          ElementTransformUtils.MoveElement(document, familyInstance.Id, XYZ.Zero);
                          if (fii.FacingFlipped)
                          {
                            familyInstance.flipFacing();
                          }
                          if (fii.HandFlipped)
                          {
                            familyInstance.flipHand();
                          }
                          ElementTransformUtils.MoveElement(document, familyInstance.Id, XYZ.Zero);
                          // After the stored flips, the facing is compared with the original
                          // instance's facing vector. One more flipFacing corrects a host whose
                          // orientation differs from the original wall's.
                          if (!fii.FacingOrientation.IsAlmostEqualTo(familyInstance.FacingOrientation))
                          {
                            familyInstance.flipFacing();
                          }
                          familyInstanceAdded = true;
                          fii.RestoreParameters(familyInstance);
                        }
                      }
                    }
                  }
                }
              }
            }
            FormProgressThread.ProgressNext();
            FormProgressThread.ProgressComment("Creating wall " + (++counterInfo) + " out of " + dictNewWallInformation.Values.Count);
          }
          // Runs after every new wall exists. It fits the joins that have exactly one one-layer
          // wall, by moving that kept original wall against a layer of its exploded neighbour.
          SubTransaction transact = new SubTransaction(commandData.Application.ActiveUIDocument.Document);
          transact.Start();
          try
          {
            foreach (WallsToConnect wallsToConnect in listWallsToConnect)
            {
              if (wallsToConnect.WallConenctionType == WallConnectionType.TType)
              {
                List<NewWallInformation> newWallsInformation0 = dictNewWallInformation[wallsToConnect.Wall0Id];
                List<NewWallInformation> newWallsInformation1 = dictNewWallInformation[wallsToConnect.Wall1Id];
                try
                {
                  if (newWallsInformation0[0].OriginalWall.OneLayerWall && newWallsInformation1[0].OriginalWall.OneLayerWall)
                  {
                    continue;
                  }
                }
                catch { }
                // Exclusive-or test: exactly one of the two original walls is one-layer. Pairs of
                // two multi-layer walls were already fitted before creation.
                if ((newWallsInformation0[0].OriginalWall.OneLayerWall) && (!newWallsInformation1[0].OriginalWall.OneLayerWall) ||
                    (!newWallsInformation0[0].OriginalWall.OneLayerWall) && (newWallsInformation1[0].OriginalWall.OneLayerWall))
                {

                  ClearWasConnected(newWallsInformation0);
                  ClearWasConnected(newWallsInformation1);

                  newWallsInformation0 = newWallsInformation0.ToList<NewWallInformation>();
                  newWallsInformation1 = newWallsInformation1.ToList<NewWallInformation>();

                  NewWallInformation newWallInformationFound = null;
                  double minDistance = double.MaxValue;
                  XYZ intersectPoint = null;

                  // ConnectWallTType2 reads wall0's live location curve from its original wall and
                  // writes the fitted line back to that wall.
                  if (wallsToConnect.connectorId == wallsToConnect.Wall0Id)
                  {
                    newWallInformationFound = GetNearestWall(newWallsInformation0, minDistance, newWallsInformation1, out intersectPoint);
                    for (int k = 0; k < newWallsInformation0.Count; k++)
                    {
                      ConnectWallTType2(newWallsInformation0[k], newWallInformationFound, intersectPoint);
                    }
                  }
                  else if (wallsToConnect.connectorId == wallsToConnect.Wall1Id)
                  {
                    newWallInformationFound = GetNearestWall(newWallsInformation1, minDistance, newWallsInformation0, out intersectPoint);
                    for (int k = 0; k < newWallsInformation1.Count; k++)
                    {
                      ConnectWallTType2(newWallsInformation1[k], newWallInformationFound, intersectPoint);
                    }
                  }
                }
              }
              else
              {
                List<NewWallInformation> wall0s = dictNewWallInformation[wallsToConnect.Wall0Id];
                List<NewWallInformation> wall1s = dictNewWallInformation[wallsToConnect.Wall1Id];

                wall0s = wall0s.ToList<NewWallInformation>();
                wall1s = wall1s.ToList<NewWallInformation>();

                try
                {
                  // An end-to-end join between a one-layer wall and an exploded wall is fitted
                  // like a T-join. The one-layer wall is trimmed or extended to the nearest layer
                  // of the other wall.
                  if ((wall0s[0].OriginalWall.OneLayerWall) && (!wall1s[0].OriginalWall.OneLayerWall) ||
                      (!wall0s[0].OriginalWall.OneLayerWall) && (wall1s[0].OriginalWall.OneLayerWall))
                  {
                    XYZ connectPoint = null;
                    double nearestDistance = double.MaxValue;
                    // The one-layer side is always the list passed first, so its first entry is
                    // fitted against the layer GetNearestWall picks from the other list.
                    if (wall0s[0].OriginalWall.OneLayerWall)
                    {
                      NewWallInformation nearestWall0 = GetNearestWall(wall0s, nearestDistance, wall1s, out connectPoint);
                      ConnectWallTType2(wall0s[0], nearestWall0, connectPoint);
                    }
                    else
                    {
                      NewWallInformation nearestWall1 = GetNearestWall(wall1s, nearestDistance, wall0s, out connectPoint);
                      ConnectWallTType2(wall1s[0], nearestWall1, connectPoint);
                    }
                  }
                }
                catch (Exception)
                {
                }
              }
            }
          }
          finally
          {
            // Committed in finally, so fits already applied are kept even if a later pair throws
            // outside the inner try blocks.
            transact.Commit();
          }
          FormProgressThread.Finish();
        }


        /// <summary>
        /// Gets the new wall of list11 nearest to the first wall of list00
        /// and the point where the first wall of list00 is projected onto it.
        /// </summary>
        private static NewWallInformation GetNearestWall(List<NewWallInformation> list00, double minDistance, List<NewWallInformation> list11, out XYZ intersectPoint)
        {

          intersectPoint = null;
          // Defaults to the first candidate. Callers pass double.MaxValue as minDistance, so the
          // first candidate also always sets intersectPoint.
          NewWallInformation newWallInformationFound = list11[0];
          foreach (NewWallInformation newWallInformation in list11)
          {
            XYZ qq = null;
            XYZ qq0 = list00[0].Curve.get_EndPoint(0);
            // Both endpoints take the candidate's start height, so only the plan offset ranks the
            // candidates.
            qq0 = new XYZ(qq0.X, qq0.Y, newWallInformation.Curve.get_EndPoint(0).Z);
            XYZ qq1 = list00[0].Curve.get_EndPoint(1);
            qq1 = new XYZ(qq1.X, qq1.Y, newWallInformation.Curve.get_EndPoint(0).Z);
            // Keeps the endpoint farther from the candidate. Example: list00[0] from (0,0) to
            // (0,4) against a layer on y=-0.1 keeps (0,4), at distance 4.1.
            if (newWallInformation.Curve.Distance(qq0) > newWallInformation.Curve.Distance(qq1))
            {
              qq = qq0;
            }
            else
            {
              qq = qq1;
            }
            // minDistance is a value parameter, so the caller's variable is not updated. Example:
            // layers on y=-0.1 and y=-0.4 give 4.1 and 4.4 from (0,4), so the first is returned
            // with intersectPoint (0,-0.1).
            if (newWallInformation.Curve.Distance(qq) < minDistance)
            {
              minDistance = newWallInformation.Curve.Distance(qq);
              newWallInformationFound = newWallInformation;
              // For an arc the other endpoint is projected instead. The projection then uses the
              // end nearer to the chosen layer, while the ranking still uses the far end.
              if (list00[0].IsArc)
              {
                if (qq.IsAlmostEqualTo(qq0))
                {
                  qq = qq1;
                }
                else if (qq.IsAlmostEqualTo(qq1))
                {
                  qq = qq0;
                }
              }
              // The point is projected onto the chosen layer's curve, and callers receive it as
              // the reference point for the connect methods.
              intersectPoint = MyGeometry.GetPointProjected(newWallInformationFound.Curve, qq);
            }
          }
          return newWallInformationFound;
        }






        #region AllowAddOpeningToLayerByConfiguration 
        /// <summary>
        /// Is it possible to add a door or a window to the layer due to the configuration.
        /// </summary>
        /// <param name="layer">Layer</param>
        /// <param name="dwc">Configuration</param>
        /// <param name="newWallInfo">WallType</param>
        /// <param name="newWallInfoList">List of WallType</param>
        /// <returns></returns>
        public bool AllowAddOpeningToLayerByConfiguration(CompoundStructureLayer layer, DecomposeWallsConfiguration dwc, NewWallInformation newWallInfo, List<NewWallInformation> newWallInfoList)
        {
            // A missing layer or configuration, or a configuration type not handled in the switch,
            // returns false, and the layer gets no openings.
            if (layer != null && dwc != null)
            {
                switch (dwc.ConfigurationType)
                {
                    case DecomposeWallConfigurationType.PutOpeningsToStructuralLayer:
                        {
                            // Every structural layer qualifies, but Explode's familyInstanceAdded
                            // flag lets only the first qualifying layer of an original wall
                            // receive the openings.
                            if (layer.Function == MaterialFunctionAssignment.Structure)
                            {
                                return true;
                            }
                        }
                        break;
                    case DecomposeWallConfigurationType.PutOpeningsToExternalLayer:
                        {
                            try
                            {
                                // Walks the original wall type's layers and uses the same index
                                // into newWallInfoList. This expects one new wall per original
                                // layer, in the same order. An index past the list end throws, and
                                // the catch below turns that into false.
                                IList<CompoundStructureLayer> layers = newWallInfo.OriginalWall.WallType.GetCompoundStructure().GetLayers();

                                int i = 0;
                                foreach (CompoundStructureLayer clayer in layers)
                                {
                                    // Membrane layers advance the index without a match test, so a
                                    // membrane at layer 0 means no later layer can ever have index
                                    // 0.
                                    if (clayer.Function == MaterialFunctionAssignment.Membrane)
                                    {
                                        i++;
                                        continue;
                                    }
                                    else
                                    {
                                        // A new wall is identified by matching both curve
                                        // endpoints with IsAlmostEqualTo, not by reference.
                                        if (
                                            (newWallInfoList[i].Curve.get_EndPoint(0).IsAlmostEqualTo(newWallInfo.Curve.get_EndPoint(0)))
                                            && (newWallInfoList[i].Curve.get_EndPoint(1).IsAlmostEqualTo(newWallInfo.Curve.get_EndPoint(1))))
                                        {
                                            // Only a match at index 0 returns true. Example:
                                            // original layers [Finish1, Structure] accept
                                            // newWallInfoList[0] and reject newWallInfoList[1].
                                            if (i == 0)
                                            {
                                                return true;
                                            }
                                            else
                                            {
                                                // LayersCount not work with two external layers
                                                // as a result openings are not added
                                                int LayersCount = layers.Count;
                                            }
                                        }
                                        i++;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        break;
                }
            }
            return false;
        }

        #endregion



        /// <summary>
        /// Mirrors the wall about a plane built from its first exterior side face. GetSideFaces
        /// returning no exterior face makes First throw.
        /// </summary>
        public void MirrorWall(Document document, Wall wall)
        {
            // HostObjectUtils returns references to the wall's exterior side faces, and the first
            // one is resolved to a Face below.
            Reference sideFace = HostObjectUtils.GetSideFaces(wall, ShellLayerType.Exterior).First();
            Face face = wall.GetGeometryObjectFromReference(sideFace) as Face;
            UV p = face.GetBoundingBox().Min;
            // The plane's normal is the face normal at the face's minimum UV corner. Its origin is
            // the face point there, shifted by a fixed XY vector.
            Plane plane = new Plane(face.ComputeNormal(p), face.Evaluate(p) + new XYZ(10000 * 0.001, 10000 * 0.001, 0 * 0.001));
            ElementTransformUtils.MirrorElement(document, wall.Id, plane);
        }

        /// <summary>
        /// For each wall in the input, creates parts and then divides them by every grid in the
        /// document on a sketch plane built from the active view.
        /// </summary>
        private void TestParts(IList<Element> elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;

            ICollection<ElementId> elementIds
                = new List<ElementId>();

            foreach (Element elem in elements)
            {
                if (elem is Wall)
                {
                    elementIds.Add(elem.Id);

                    SubTransaction trans0 = new SubTransaction(doc);
                    trans0.Start();
                    // elementIds keeps growing, so the call for each wall passes every wall seen
                    // so far in the loop, not only the current one.
                    PartUtils.CreateParts(doc, elementIds);
                    trans0.Commit();

                    PartMaker partMaker = PartUtils.GetAssociatedPartMaker(doc, elem.Id);

                    partMaker.GetDividedElementIds();

                    PartUtils.GetAssociatedParts(doc, elem.Id, true, true);

                    ICollection<ElementId> grids = getGrids();


                    IList<Curve> positionLinesOnWall
                        = new List<Curve>();

                    SketchPlane sketchPlane = CreateSketchPlane();

                    // The parts are divided by all grids found, with no extra sketch curves, on
                    // the sketch plane created for the active view.
                    PartUtils.DivideParts(doc, elementIds, grids, positionLinesOnWall, sketchPlane.Id);
                }
            }
        }

        /// <summary>
        /// Create SketchPlane.
        /// </summary>
        /// <returns></returns>
        private SketchPlane CreateSketchPlane()
        {
            // The plane goes through the active view's origin and is normal to its view direction,
            // so it lies in the view plane.
            View activeview = commandData.Application.ActiveUIDocument.Document.ActiveView;
            XYZ viewloc = activeview.Origin;
            XYZ normal = activeview.ViewDirection;
            Plane geomPlane = commandData.Application.Application.Create.NewPlane(normal, viewloc);
            SketchPlane sketch = commandData.Application.ActiveUIDocument.Document.Create.NewSketchPlane(geomPlane);
            return sketch;
        }

        /// <summary>
        /// This function gets set of all grids in current document.
        /// </summary>
        /// <returns></returns>
        private ICollection<ElementId> getGrids()
        {
            // Collects every element in the Grids category, then keeps only actual Grid instances.
            FilteredElementCollector collector = new FilteredElementCollector(commandData.Application.ActiveUIDocument.Document);
            IList<Element> rawGrids = collector
                                    .OfCategory(BuiltInCategory.OST_Grids)
                                    .ToElements();

            ICollection<ElementId> Grids = new List<ElementId>();

            foreach (Element elem in rawGrids)
            {
                // The type test drops elements of the Grids category that are not Grid objects.
                if (elem is Grid)
                {
                    Grids.Add(elem.Id);
                }
            }

            return Grids;
        }


        #region ValuateCombination
        /// <summary>
        /// Used only for pairs of straight walls, to decide whether the layer order of wall0s must
        /// be reversed before layers are paired at an end-to-end join.
        /// </summary>
        private bool IsWrapped(WallsToConnect wallsToConnect)
        {
            try
            {
                // The sum of the two wall vectors sets the direction of an unbounded line through
                // the join point.
                XYZ xyz = wallsToConnect.WallVector0 + wallsToConnect.WallVector1;
                Line l00 = commandData.Application.Application.Create.NewLineUnbound(wallsToConnect.OriginalPoint, xyz);
                Line iline = commandData.Application.Application.Create.NewLineBound(wallsToConnect.OriginalPoint + wallsToConnect.Orientation0, wallsToConnect.OriginalPoint + wallsToConnect.Orientation1);
                // The bounded test line joins the tips of the two orientation vectors placed at
                // the join point. The pair counts as wrapped unless Intersect reports Superset,
                // and any exception counts as not wrapped.
                if (l00.Intersect(iline) == SetComparisonResult.Superset)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Scores one candidate pairing of c1 against c0. Each index where both sides are present
        /// adds a weight from the function of c0's first layer there, scaled by the list length n.
        /// </summary>
        private int ValuateCombination(NewWallInformation[] c0, NewWallInformation[] c1)
        {
            int val = 0;
            for (int i = 0; i < c0.Length; i++)
            {
                // Empty slots add nothing, so the score depends on which layers of c0 get a
                // partner, not on c1's functions. Example: n=3 with functions [Finish1, Structure,
                // Finish2]: partners at 0 and 1 score 9+18=27, and partners at 1 and 2 score
                // 18+6=24.
                if ((c0[i] != null) && (c1[i] != null))
                {
                    CompoundStructure cs0 = c0[i].NewWallType.GetCompoundStructure();
                    CompoundStructure cs1 = c1[i].NewWallType.GetCompoundStructure();
                    if ((cs0 != null) && (cs1 != null))
                    {
                        IList<CompoundStructureLayer> layers0 = cs0.GetLayers();
                        IList<CompoundStructureLayer> layers1 = cs1.GetLayers();
                        if (layers0 != null && layers1 != null)
                        {
                            // Weights are Structure 6n, Substrate 5n, Finish1 3n, Finish2 2n and
                            // any other function n. Pairing a structural layer therefore outweighs
                            // any two finish layers.
                            MaterialFunctionAssignment mfa = layers0[0].Function;
                            switch (mfa)
                            {
                                case MaterialFunctionAssignment.Structure:
                                    val += c0.Length * 6;
                                    break;
                                case MaterialFunctionAssignment.Substrate:
                                    val += c0.Length * 5;
                                    break;
                                case MaterialFunctionAssignment.Finish1:
                                    val += c0.Length * 3;
                                    break;
                                case MaterialFunctionAssignment.Finish2:
                                    val += c0.Length * 2;
                                    break;
                                default:
                                    val += c0.Length;
                                    break;
                            }
                        }
                    }
                }
            }
            return val;
        }
        #endregion

        #region some methods
        /// <summary>
        /// Resets the flag on every entry so the next connect call at a new join replaces the curve
        /// unconditionally. A list entry of null would throw here.
        /// </summary>
        private void ClearWasConnected(List<NewWallInformation> list)
        {
            foreach (NewWallInformation nwi in list)
            {
                nwi.WasConnected = false;
            }
        }

        /// <summary>
        /// Replaces only the Z coordinate. A null point passes through unchanged, and without a z
        /// argument the point drops to height 0.
        /// </summary>
        public XYZ GetPointWithZ(XYZ p, double z = 0)
        {
            if (p != null)
            {
                return new XYZ(p.X, p.Y, z);
            }
            return p;
        }
        #endregion

        #region Connectors
        /// <summary>
        /// Fits two layer curves at an end-to-end join. Each curve's end nearer the intersection of
        /// the two infinite curves moves to that point, and the far end stays. Line and arc
        /// combinations are handled, a line paired with an arc is handled by swapping the
        /// arguments, and nothing changes when no intersection is reported.
        /// </summary>
        private void ConnectWall(NewWallInformation wall0, NewWallInformation wall1, XYZ originalPoint)
        {

            if (wall0.IsLine && wall1.IsLine)
            {
                Line wall0Curve = (Line)wall0.Curve;
                Line wall1Curve = (Line)wall1.Curve;

                // Both unbounded lines start at Z=0, so the intersection is found in plan,
                // whatever the base heights of the two layers.
                Line wall0BoundLine = commandData.Application.Application.Create.NewLineUnbound(
                    GetPointWithZ(wall0Curve.get_EndPoint(0), 0),
                    wall0Curve.get_EndPoint(0) - wall0Curve.get_EndPoint(1));

                Line wall1BoundLine = commandData.Application.Application.Create.NewLineUnbound(
                    GetPointWithZ(wall1Curve.get_EndPoint(0), 0),
                    wall1Curve.get_EndPoint(0) - wall1Curve.get_EndPoint(1));

                IntersectionResultArray intersectionResultArray;
                // Curves change only when Intersect reports Superset. In every other case, for
                // instance parallel layers, the pair keeps its current curves.
                if (wall0BoundLine.Intersect(wall1BoundLine, out intersectionResultArray) == SetComparisonResult.Superset)
                {
                    var p = intersectionResultArray[0].XYZPoint;

                    // zo = z00
                    p = GetPointWithZ(p, wall0Curve.get_EndPoint(0).Z);

                    Line wall0LineBound;
                    // The new line runs from p to the far endpoint, so its direction can be the
                    // reverse of the old curve. Example: wall0 from (0,0) to (5,0) meets a wall
                    // through x=6, giving the line (6,0) to (0,0).
                    if (p.DistanceTo(wall0Curve.get_EndPoint(0)) > p.DistanceTo(wall0Curve.get_EndPoint(1)))
                    {
                        wall0LineBound = commandData.Application.Application.Create
                            .NewLineBound(p, wall0Curve.get_EndPoint(0));
                    }
                    else
                    {
                        wall0LineBound = commandData.Application.Application.Create
                            .NewLineBound(p, wall0Curve.get_EndPoint(1));
                    }

                    p = GetPointWithZ(p, wall1Curve.get_EndPoint(0).Z);
                    Line wall1LineBound;
                    if (p.DistanceTo(wall1Curve.get_EndPoint(0)) > p.DistanceTo(wall1Curve.get_EndPoint(1)))
                    {
                        wall1LineBound = commandData.Application.Application.Create
                            .NewLineBound(p, wall1Curve.get_EndPoint(0));
                    }
                    else
                    {
                        wall1LineBound = commandData.Application.Application.Create
                            .NewLineBound(p, wall1Curve.get_EndPoint(1));
                    }

                    // Replaces the curve if this is the first result at the current join, or if
                    // the new one is longer. A layer joined to several partners through null
                    // padding keeps the most extended result.
                    if (!wall0.WasConnected || wall0.Curve.Length < wall0LineBound.Length)
                    {
                        wall0.WasConnected = true;
                        wall0.Curve = wall0LineBound;
                    }

                    if (!wall1.WasConnected || wall1.Curve.Length < wall1LineBound.Length)
                    {
                        wall1.WasConnected = true;
                        wall1.Curve = wall1LineBound;
                    }

                }
            }

            // For an arc paired with a line, the arc's full circle is intersected with the line's
            // infinite extension.
            if (wall0.IsArc && wall1.IsLine)
            {
                Arc wall0Curve = (Arc)wall0.Curve;
                Line wall1Curve = (Line)wall1.Curve;


                XYZ pointCurveWall0 = ((Curve)wall0Curve).Evaluate(0.5, true);

                Plane plane = commandData.Application.Application.Create.NewPlane(wall0Curve.Normal, wall0Curve.Center);
                // A full circle with the same plane, centre and radius lets intersections beyond
                // the arc's current ends be found.
                Arc arc = commandData.Application.Application.Create.NewArc(plane, wall0Curve.Radius, 0, 2 * Math.PI);

                Line wall1BoundLine = commandData.Application.Application.Create.NewLineUnbound(
                    GetPointWithZ(wall1Curve.get_EndPoint(0), 0),
                    wall1Curve.get_EndPoint(0) - wall1Curve.get_EndPoint(1));


                IntersectionResultArray intersectionResultArray;
                if (wall1BoundLine.Intersect(arc, out intersectionResultArray) == SetComparisonResult.Superset)
                {

                    XYZ p;
                    // A line meets a circle at up to two points. The one nearer the original join
                    // point is taken as the joint.
                    if (intersectionResultArray.Size == 2)
                    {
                        if (intersectionResultArray[0].XYZPoint.DistanceTo(originalPoint) < intersectionResultArray[1].XYZPoint.DistanceTo(originalPoint))
                        {
                            p = intersectionResultArray[0].XYZPoint;
                        }
                        else
                        {
                            p = intersectionResultArray[1].XYZPoint;
                        }
                    }
                    else
                    {
                        p = intersectionResultArray[0].XYZPoint;
                    }

                    Arc wall0Arc;
                    // The far end and the old midpoint stay, so the new arc keeps the wall's
                    // bending side while its near end moves to p.
                    if (p.DistanceTo(wall0Curve.get_EndPoint(0)) > p.DistanceTo(wall0Curve.get_EndPoint(1)))
                    {
                        wall0Arc = commandData.Application.Application.Create
                            .NewArc(wall0Curve.get_EndPoint(0), p, pointCurveWall0);
                    }
                    else
                    {
                        wall0Arc = commandData.Application.Application.Create
                            .NewArc(p, wall0Curve.get_EndPoint(1), pointCurveWall0);
                    }

                    Line wall1Line;
                    if (p.DistanceTo(wall1Curve.get_EndPoint(0)) > p.DistanceTo(wall1Curve.get_EndPoint(1)))
                    {
                        wall1Line = commandData.Application.Application.Create
                            .NewLineBound(p, wall1Curve.get_EndPoint(0));
                    }
                    else
                    {
                        wall1Line = commandData.Application.Application.Create
                            .NewLineBound(p, wall1Curve.get_EndPoint(1));
                    }

                    if (!wall0.WasConnected || wall0.Curve.Length < wall0Arc.Length)
                    {
                        wall0.WasConnected = true;
                        wall0.Curve = wall0Arc;
                    }

                    if (!wall1.WasConnected || wall1.Curve.Length < wall1Line.Length)
                    {
                        wall1.WasConnected = true;
                        wall1.Curve = wall1Line;
                    }
                }
            }

            // Two arcs: both full circles are intersected, and the hit nearer the original join
            // point is used for both walls.
            if (wall0.IsArc && wall1.IsArc)
            {
                Arc wall0Curve = (Arc)wall0.Curve;
                Arc wall1Curve = (Arc)wall1.Curve;

                XYZ pointCurveWall0 = ((Curve)wall0Curve).Evaluate(0.5, true);
                XYZ pointCurveWall1 = ((Curve)wall1Curve).Evaluate(0.5, true);

                Plane plane0 = commandData.Application.Application.Create.NewPlane(wall0Curve.Normal, wall0Curve.Center);
                Arc arc0 = commandData.Application.Application.Create.NewArc(plane0, wall0Curve.Radius, 0, 2 * Math.PI);
                Plane plane1 = commandData.Application.Application.Create.NewPlane(wall1Curve.Normal, wall1Curve.Center);
                Arc arc1 = commandData.Application.Application.Create.NewArc(plane1, wall1Curve.Radius, 0, 2 * Math.PI);


                IntersectionResultArray intersectionResultArray;
                if (arc0.Intersect(arc1, out intersectionResultArray) == SetComparisonResult.Superset)
                {

                    XYZ p;
                    if (intersectionResultArray.Size == 2)
                    {
                        if (intersectionResultArray[0].XYZPoint.DistanceTo(originalPoint) < intersectionResultArray[1].XYZPoint.DistanceTo(originalPoint))
                        {
                            p = intersectionResultArray[0].XYZPoint;
                        }
                        else
                        {
                            p = intersectionResultArray[1].XYZPoint;
                        }
                    }
                    else
                    {
                        p = intersectionResultArray[0].XYZPoint;
                    }

                    Arc wall0NewArc;
                    if (p.DistanceTo(wall0Curve.get_EndPoint(0)) > p.DistanceTo(wall0Curve.get_EndPoint(1)))
                    {
                        wall0NewArc = commandData.Application.Application.Create
                            .NewArc(wall0Curve.get_EndPoint(0), p, pointCurveWall0);
                    }
                    else
                    {
                        wall0NewArc = commandData.Application.Application.Create
                            .NewArc(p, wall0Curve.get_EndPoint(1), pointCurveWall0);
                    }

                    Arc wall1LineArc;
                    if (p.DistanceTo(wall1Curve.get_EndPoint(0)) > p.DistanceTo(wall1Curve.get_EndPoint(1)))
                    {
                        wall1LineArc = commandData.Application.Application.Create
                            .NewArc(wall1Curve.get_EndPoint(0), p, pointCurveWall1);
                    }
                    else
                    {
                        wall1LineArc = commandData.Application.Application.Create
                            .NewArc(p, wall1Curve.get_EndPoint(1), pointCurveWall1);
                    }

                    // Both arcs are replaced unconditionally, without the WasConnected length test
                    // and without setting the flag.
                    wall0.Curve = wall0NewArc;
                    wall1.Curve = wall1LineArc;
                }
            }

            // A line followed by an arc reuses the arc-and-line branch with the arguments swapped,
            // so only one of the branches runs.
            if (wall0.IsLine && wall1.IsArc)
            {

                ConnectWall(wall1, wall0, originalPoint);

            }
        }


        /// <summary>
        /// Fits only wall0, the connecting layer, at a T-join against wall1, the chosen layer of
        /// the other wall. For a straight or line-to-arc connector it also writes the fitted line
        /// to the original wall's location in its own SubTransaction.
        /// </summary>
        private void ConnectWallTType(NewWallInformation wall0, NewWallInformation wall1, XYZ originalPoint)
        {

            if (wall0.IsLine && wall1.IsLine)
            {
                Line wall0Curve = (Line)wall0.Curve;
                Line wall1Curve = (Line)wall1.Curve;

                Line wall0BoundLine = commandData.Application.Application.Create.NewLineUnbound(
                    GetPointWithZ(wall0Curve.get_EndPoint(0), 0),
                    wall0Curve.get_EndPoint(0) - wall0Curve.get_EndPoint(1));

                Line wall1BoundLine = commandData.Application.Application.Create.NewLineUnbound(
                    GetPointWithZ(wall1Curve.get_EndPoint(0), 0),
                    wall1Curve.get_EndPoint(0) - wall1Curve.get_EndPoint(1));

                IntersectionResultArray intersectionResultArray;
                if (wall0BoundLine.Intersect(wall1BoundLine, out intersectionResultArray) == SetComparisonResult.Superset)
                {

                    var p = intersectionResultArray[0].XYZPoint;

                    p = GetPointWithZ(p, wall0Curve.get_EndPoint(0).Z);

                    Line wall0LineBound;
                    // The end nearer p is replaced and the far end kept, in the curve's original
                    // order. Unlike ConnectWall, the line keeps its direction.
                    if (p.DistanceTo(wall0Curve.get_EndPoint(0)) > p.DistanceTo(wall0Curve.get_EndPoint(1)))
                    {
                        wall0LineBound = commandData.Application.Application.Create
                            .NewLineBound(wall0Curve.get_EndPoint(0), p);
                    }
                    else
                    {
                        wall0LineBound = commandData.Application.Application.Create
                            .NewLineBound(p, wall0Curve.get_EndPoint(1));
                    }

                    p = GetPointWithZ(p, wall1Curve.get_EndPoint(0).Z);
                    if (p.DistanceTo(wall1Curve.get_EndPoint(0)) > p.DistanceTo(wall1Curve.get_EndPoint(1)))
                    {

                        commandData.Application.Application.Create
                            .NewLineBound(p, wall1Curve.get_EndPoint(0));
                    }
                    else
                    {
                        commandData.Application.Application.Create
                            .NewLineBound(p, wall1Curve.get_EndPoint(1));
                    }


                    // Same rule as in ConnectWall: the first fit at this join always applies, and
                    // a later fit applies only if it is longer.
                    if (!wall0.WasConnected || wall0.Curve.Length < wall0LineBound.Length)
                    {
                        wall0.WasConnected = true;

                        try
                        {
                            // The original wall's location is rewritten with joins disabled at
                            // both ends. For a one-layer original, which is kept, this rewritten
                            // location is its final geometry.
                            SubTransaction trans0 = new SubTransaction(commandData.Application.ActiveUIDocument.Document);
                            trans0.Start();
                            try
                            {
                                WallUtils.DisallowWallJoinAtEnd(wall0.OriginalWall.Wall, 0);
                                WallUtils.DisallowWallJoinAtEnd(wall0.OriginalWall.Wall, 1);
                                (wall0.OriginalWall.Wall.Location as LocationCurve).Curve = wall0LineBound;
                                WallUtils.AllowWallJoinAtEnd(wall0.OriginalWall.Wall, 0);
                                WallUtils.AllowWallJoinAtEnd(wall0.OriginalWall.Wall, 1);
                            }
                            finally
                            {
                                trans0.Commit();
                            }

                            try
                            {

                                // When useMove is set, the wall is nudged 0.0001 along its line
                                // direction. Any exception here or in the SubTransaction above is
                                // swallowed, and the planned curve is still updated below.
                                if (useMove)
                                {
                                    wall0.OriginalWall.Wall.Location.Move((MyGeometry.GetLocationCurveCurve(wall0.OriginalWall.Wall) as Line).Direction * 0.0001);
                                }
                            }
                            catch { }

                        }
                        catch { }
                        // The planned curve is updated even if writing the original wall's
                        // location failed.
                        wall0.Curve = wall0LineBound;
                    }


                }
            }

            // An arc connecting to a line changes only the planned arc. The original wall's
            // location is left as it is.
            if (wall0.IsArc && wall1.IsLine)
            {
                Arc wall0Curve = (Arc)wall0.Curve;
                Line wall1Curve = (Line)wall1.Curve;

                XYZ pointCurveWall0 = ((Curve)wall0Curve).Evaluate(0.5, true);

                Plane plane = commandData.Application.Application.Create.NewPlane(wall0Curve.Normal, wall0Curve.Center);
                Arc arcInitial = commandData.Application.Application.Create.NewArc(plane, wall0Curve.Radius, 0, 2 * Math.PI);

                Line wall1BoundLine = commandData.Application.Application.Create.NewLineUnbound(
                    GetPointWithZ(wall1Curve.get_EndPoint(0), 0),
                    wall1Curve.get_EndPoint(0) - wall1Curve.get_EndPoint(1));


                IntersectionResultArray intersectionResultArray;
                if (wall1BoundLine.Intersect(arcInitial, out intersectionResultArray) == SetComparisonResult.Superset)
                {

                    XYZ p;
                    if (intersectionResultArray.Size == 2)
                    {
                        if (intersectionResultArray[0].XYZPoint.DistanceTo(originalPoint) < intersectionResultArray[1].XYZPoint.DistanceTo(originalPoint))
                        {
                            p = intersectionResultArray[0].XYZPoint;
                        }
                        else
                        {
                            p = intersectionResultArray[1].XYZPoint;
                        }
                    }
                    else
                    {
                        p = intersectionResultArray[0].XYZPoint;
                    }

                    Arc wall0NewArc;
                    if (p.DistanceTo(wall0Curve.get_EndPoint(0)) > p.DistanceTo(wall0Curve.get_EndPoint(1)))
                    {
                        wall0NewArc = commandData.Application.Application.Create.NewArc(
                            wall0Curve.get_EndPoint(0), p, pointCurveWall0);
                    }
                    else
                    {
                        wall0NewArc = commandData.Application.Application.Create.NewArc(
                             p, wall0Curve.get_EndPoint(1), pointCurveWall0);
                    }

                    if (p.DistanceTo(wall1Curve.get_EndPoint(0)) > p.DistanceTo(wall1Curve.get_EndPoint(1)))
                    {
                        commandData.Application.Application.Create.NewLineBound(p, wall1Curve.get_EndPoint(0));
                    }
                    else
                    {
                        commandData.Application.Application.Create.NewLineBound(p, wall1Curve.get_EndPoint(1));
                    }

                    // The first fit at this join always applies, and a later one applies only if
                    // it gives a longer arc.
                    if (!wall0.WasConnected || wall0.Curve.Length < wall0NewArc.Length)
                    {
                        wall0.WasConnected = true;
                        wall0.Curve = wall0NewArc;
                    }
                }
            }

            // Two arcs at a T-join: only wall0's arc is replaced, and unconditionally.
            if (wall0.IsArc && wall1.IsArc)
            {
                Arc wall0Curve = (Arc)wall0.Curve;
                Arc wall1Curve = (Arc)wall1.Curve;

                XYZ pointCurveWall0 = ((Curve)wall0Curve).Evaluate(0.5, true);
                XYZ pointCurveWall1 = ((Curve)wall1Curve).Evaluate(0.5, true);

                Plane plane0 = commandData.Application.Application.Create.NewPlane(wall0Curve.Normal, wall0Curve.Center);
                Arc arc0 = commandData.Application.Application.Create.NewArc(plane0, wall0Curve.Radius, 0, 2 * Math.PI);
                Plane plane1 = commandData.Application.Application.Create.NewPlane(wall1Curve.Normal, wall1Curve.Center);
                Arc arc1 = commandData.Application.Application.Create.NewArc(plane1, wall1Curve.Radius, 0, 2 * Math.PI);


                IntersectionResultArray intersectionResultArray;
                if (arc0.Intersect(arc1, out intersectionResultArray) == SetComparisonResult.Superset)
                {

                    XYZ p;
                    if (intersectionResultArray.Size == 2)
                    {
                        if (intersectionResultArray[0].XYZPoint.DistanceTo(originalPoint) < intersectionResultArray[1].XYZPoint.DistanceTo(originalPoint))
                        {
                            p = intersectionResultArray[0].XYZPoint;
                        }
                        else
                        {
                            p = intersectionResultArray[1].XYZPoint;
                        }
                    }
                    else
                    {
                        p = intersectionResultArray[0].XYZPoint;
                    }

                    Arc wall0NewArc;
                    if (p.DistanceTo(wall0Curve.get_EndPoint(0)) > p.DistanceTo(wall0Curve.get_EndPoint(1)))
                    {
                        wall0NewArc = commandData.Application.Application.Create.NewArc(
                            wall0Curve.get_EndPoint(0), p, pointCurveWall0);
                    }
                    else
                    {
                        wall0NewArc = commandData.Application.Application.Create.NewArc(p, wall0Curve.get_EndPoint(1), pointCurveWall0);
                    }

                    if (p.DistanceTo(wall1Curve.get_EndPoint(0)) > p.DistanceTo(wall1Curve.get_EndPoint(1)))
                    {
                        commandData.Application.Application.Create.NewArc(wall1Curve.get_EndPoint(0), p, pointCurveWall1);
                    }
                    else
                    {
                        commandData.Application.Application.Create.NewArc(p, wall1Curve.get_EndPoint(1), pointCurveWall1);
                    }

                    // This assignment skips the WasConnected flag, so a later connect call at the
                    // same join replaces this arc outright.
                    wall0.Curve = wall0NewArc;
                }
            }

            // A line connecting to an arc: the line runs from p to its far endpoint, so its
            // direction may reverse, and the original wall's location is rewritten as well,
            // without the useMove nudge.
            if (wall1.IsArc && wall0.IsLine)
            {
                Arc wall1Curve = (Arc)wall1.Curve;
                Line wall0Curve = (Line)wall0.Curve;

                XYZ pointCurveWall1 = ((Curve)wall1Curve).Evaluate(0.5, true);

                Plane plane = commandData.Application.Application.Create.NewPlane(wall1Curve.Normal, wall1Curve.Center);
                Arc arcInitial = commandData.Application.Application.Create.NewArc(plane, wall1Curve.Radius, 0, 2 * Math.PI);

                Line wall0BoundLine = commandData.Application.Application.Create.NewLineUnbound(
                    GetPointWithZ(wall0Curve.get_EndPoint(0), 0),
                    wall0Curve.get_EndPoint(0) - wall0Curve.get_EndPoint(1));


                IntersectionResultArray intersectionResultArray;
                if (wall0BoundLine.Intersect(arcInitial, out intersectionResultArray) == SetComparisonResult.Superset)
                {

                    XYZ p;
                    if (intersectionResultArray.Size == 2)
                    {
                        if (intersectionResultArray[0].XYZPoint.DistanceTo(originalPoint) < intersectionResultArray[1].XYZPoint.DistanceTo(originalPoint))
                        {
                            p = intersectionResultArray[0].XYZPoint;
                        }
                        else
                        {
                            p = intersectionResultArray[1].XYZPoint;
                        }
                    }
                    else
                    {
                        p = intersectionResultArray[0].XYZPoint;
                    }

                    if (p.DistanceTo(wall1Curve.get_EndPoint(0)) > p.DistanceTo(wall1Curve.get_EndPoint(1)))
                    {
                        commandData.Application.Application.Create.NewArc(wall1Curve.get_EndPoint(0), p, pointCurveWall1);
                    }
                    else
                    {
                        commandData.Application.Application.Create.NewArc(p, wall1Curve.get_EndPoint(1), pointCurveWall1);
                    }

                    Line wall0LineBound;
                    // p is the circle hit nearer the reference point, and the near end of the line
                    // moves there.
                    if (p.DistanceTo(wall0Curve.get_EndPoint(0)) > p.DistanceTo(wall0Curve.get_EndPoint(1)))
                    {
                        wall0LineBound = commandData.Application.Application.Create.NewLineBound(
                            p, wall0Curve.get_EndPoint(0));
                    }
                    else
                    {
                        wall0LineBound = commandData.Application.Application.Create.NewLineBound(
                            p, wall0Curve.get_EndPoint(1));
                    }

                    // The planned curve and the original wall's location are both set to the
                    // fitted line inside this branch.
                    if (!wall0.WasConnected || wall0.Curve.Length < wall0LineBound.Length)
                    {
                        wall0.WasConnected = true;
                        wall0.Curve = wall0LineBound;

                        SubTransaction trans0 = new SubTransaction(commandData.Application.ActiveUIDocument.Document);
                        trans0.Start();
                        try
                        {
                            WallUtils.DisallowWallJoinAtEnd(wall0.OriginalWall.Wall, 0);
                            WallUtils.DisallowWallJoinAtEnd(wall0.OriginalWall.Wall, 1);
                            (wall0.OriginalWall.Wall.Location as LocationCurve).Curve = wall0LineBound;
                            WallUtils.AllowWallJoinAtEnd(wall0.OriginalWall.Wall, 0);
                            WallUtils.AllowWallJoinAtEnd(wall0.OriginalWall.Wall, 1);
                        }
                        finally
                        {
                            trans0.Commit();
                        }
                    }
                }
            }
        }




        /// <summary>
        /// T-join fit used after the new walls exist. For a straight connector it starts from the
        /// original wall's live location rather than the planned curve, so a kept one-layer wall is
        /// moved from where it stands.
        /// </summary>
        private void ConnectWallTType2(
                NewWallInformation wall0,
                NewWallInformation wall1,
                XYZ originalPoint)
        {

            if (wall0.IsLine && wall1.IsLine)
            {
                // Reading the location of the original wall requires that wall to still exist in
                // the document, as one-layer originals do.
                Line wall0Curve = (Line)((wall0.OriginalWall.Wall.Location as LocationCurve).Curve);

                Line wall1Curve = (Line)wall1.Curve;

                Line wall0BoundLine = commandData.Application.Application.Create.NewLineUnbound(
                    GetPointWithZ(wall0Curve.get_EndPoint(0), 0),
                    wall0Curve.get_EndPoint(0) - wall0Curve.get_EndPoint(1));

                Line wall1BoundLine = commandData.Application.Application.Create.NewLineUnbound(
                    GetPointWithZ(wall1Curve.get_EndPoint(0), 0),
                    wall1Curve.get_EndPoint(0) - wall1Curve.get_EndPoint(1));

                IntersectionResultArray intersectionResultArray;
                if (wall0BoundLine.Intersect(wall1BoundLine, out intersectionResultArray) == SetComparisonResult.Superset)
                {

                    var p = intersectionResultArray[0].XYZPoint;

                    p = GetPointWithZ(p, wall0Curve.get_EndPoint(0).Z);

                    Line wall0LineBound;
                    // The replaced end takes p in plan but keeps the height of the endpoint it
                    // replaces. Example: replacing end 1 at Z=3 with p gives p at Z=3.
                    if (p.DistanceTo(wall0Curve.get_EndPoint(0)) > p.DistanceTo(wall0Curve.get_EndPoint(1)))
                    {
                        wall0LineBound = commandData.Application.Application.Create
                            .NewLineBound(wall0Curve.get_EndPoint(0), GetPointWithZ(p, wall0Curve.get_EndPoint(1).Z));
                    }
                    else
                    {
                        wall0LineBound = commandData.Application.Application.Create
                            .NewLineBound(GetPointWithZ(p, wall0Curve.get_EndPoint(0).Z), wall0Curve.get_EndPoint(1));
                    }

                    // The planned curve's length is compared with the line fitted from the live
                    // location. The first fit at this join always applies.
                    if (!wall0.WasConnected || wall0.Curve.Length < wall0LineBound.Length)
                    {
                        wall0.WasConnected = true;

                        try
                        {
                            SubTransaction trans0 = new SubTransaction(commandData.Application.ActiveUIDocument.Document);
                            trans0.Start();
                            try
                            {
                                WallUtils.DisallowWallJoinAtEnd(wall0.OriginalWall.Wall, 0);
                                WallUtils.DisallowWallJoinAtEnd(wall0.OriginalWall.Wall, 1);
                                (wall0.OriginalWall.Wall.Location as LocationCurve).Curve = wall0LineBound;
                                WallUtils.AllowWallJoinAtEnd(wall0.OriginalWall.Wall, 0);
                                WallUtils.AllowWallJoinAtEnd(wall0.OriginalWall.Wall, 1);
                            }
                            finally
                            {
                                trans0.Commit();
                            }

                            try
                            {

                                if (useMove)
                                {
                                    wall0.OriginalWall.Wall.Location.Move((MyGeometry.GetLocationCurveCurve(wall0.OriginalWall.Wall) as Line).Direction * 0.0001);
                                }
                            }
                            catch { }

                        }
                        catch { }
                        wall0.Curve = wall0LineBound;
                    }
                }
            }

            // An arc connector changes only the planned arc, with the height of the replaced end
            // kept as in the straight case.
            if (wall0.IsArc && wall1.IsLine)
            {
                Arc wall0Curve = (Arc)wall0.Curve;
                Line wall1Curve = (Line)wall1.Curve;

                XYZ pointCurveWall0 = ((Curve)wall0Curve).Evaluate(0.5, true);

                Plane plane = commandData.Application.Application.Create.NewPlane(wall0Curve.Normal, wall0Curve.Center);
                Arc arcInitial = commandData.Application.Application.Create.NewArc(plane, wall0Curve.Radius, 0, 2 * Math.PI);

                Line wall1BoundLine = commandData.Application.Application.Create.NewLineUnbound(
                    GetPointWithZ(wall1Curve.get_EndPoint(0), 0),
                    wall1Curve.get_EndPoint(0) - wall1Curve.get_EndPoint(1));


                IntersectionResultArray intersectionResultArray;
                if (wall1BoundLine.Intersect(arcInitial, out intersectionResultArray) == SetComparisonResult.Superset)
                {

                    XYZ p;
                    if (intersectionResultArray.Size == 2)
                    {
                        if (intersectionResultArray[0].XYZPoint.DistanceTo(originalPoint) < intersectionResultArray[1].XYZPoint.DistanceTo(originalPoint))
                        {
                            p = intersectionResultArray[0].XYZPoint;
                        }
                        else
                        {
                            p = intersectionResultArray[1].XYZPoint;
                        }
                    }
                    else
                    {
                        p = intersectionResultArray[0].XYZPoint;
                    }

                    Arc wall0NewArc;
                    // The kept endpoint and the old midpoint stay, and p takes the height of the
                    // endpoint it replaces.
                    if (p.DistanceTo(wall0Curve.get_EndPoint(0)) > p.DistanceTo(wall0Curve.get_EndPoint(1)))
                    {
                        wall0NewArc = commandData.Application.Application.Create.NewArc(
                            wall0Curve.get_EndPoint(0), GetPointWithZ(p, wall0Curve.get_EndPoint(1).Z), pointCurveWall0);
                    }
                    else
                    {
                        wall0NewArc = commandData.Application.Application.Create.NewArc(
                             GetPointWithZ(p, wall0Curve.get_EndPoint(0).Z), wall0Curve.get_EndPoint(1), pointCurveWall0);
                    }

                    if (!wall0.WasConnected || wall0.Curve.Length < wall0NewArc.Length)
                    {
                        wall0.WasConnected = true;
                        wall0.Curve = wall0NewArc;
                    }
                }
            }

            // Same as ConnectWallTType's two-arc branch: wall0's arc is replaced unconditionally.
            if (wall0.IsArc && wall1.IsArc)
            {
                Arc wall0Curve = (Arc)wall0.Curve;
                Arc wall1Curve = (Arc)wall1.Curve;

                XYZ pointCurveWall0 = ((Curve)wall0Curve).Evaluate(0.5, true);
                XYZ pointCurveWall1 = ((Curve)wall1Curve).Evaluate(0.5, true);

                Plane plane0 = commandData.Application.Application.Create.NewPlane(wall0Curve.Normal, wall0Curve.Center);
                Arc arc0 = commandData.Application.Application.Create.NewArc(plane0, wall0Curve.Radius, 0, 2 * Math.PI);
                Plane plane1 = commandData.Application.Application.Create.NewPlane(wall1Curve.Normal, wall1Curve.Center);
                Arc arc1 = commandData.Application.Application.Create.NewArc(plane1, wall1Curve.Radius, 0, 2 * Math.PI);


                IntersectionResultArray intersectionResultArray;
                if (arc0.Intersect(arc1, out intersectionResultArray) == SetComparisonResult.Superset)
                {

                    XYZ p;
                    if (intersectionResultArray.Size == 2)
                    {
                        if (intersectionResultArray[0].XYZPoint.DistanceTo(originalPoint) < intersectionResultArray[1].XYZPoint.DistanceTo(originalPoint))
                        {
                            p = intersectionResultArray[0].XYZPoint;
                        }
                        else
                        {
                            p = intersectionResultArray[1].XYZPoint;
                        }
                    }
                    else
                    {
                        p = intersectionResultArray[0].XYZPoint;
                    }

                    Arc wall0NewArc;
                    if (p.DistanceTo(wall0Curve.get_EndPoint(0)) > p.DistanceTo(wall0Curve.get_EndPoint(1)))
                    {
                        wall0NewArc = commandData.Application.Application.Create.NewArc(
                            wall0Curve.get_EndPoint(0), p, pointCurveWall0);
                    }
                    else
                    {
                        wall0NewArc = commandData.Application.Application.Create.NewArc(p, wall0Curve.get_EndPoint(1), pointCurveWall0);
                    }

                    if (p.DistanceTo(wall1Curve.get_EndPoint(0)) > p.DistanceTo(wall1Curve.get_EndPoint(1)))
                    {
                        commandData.Application.Application.Create.NewArc(wall1Curve.get_EndPoint(0), p, pointCurveWall1);
                    }
                    else
                    {
                        commandData.Application.Application.Create.NewArc(p, wall1Curve.get_EndPoint(1), pointCurveWall1);
                    }

                    wall0.Curve = wall0NewArc;
                }
            }

            // A line connecting to an arc: the new line runs from p to the far end, and the
            // original wall's location is rewritten as well.
            if (wall1.IsArc && wall0.IsLine)
            {
                Arc wall1Curve = (Arc)wall1.Curve;
                Line wall0Curve = (Line)wall0.Curve;

                XYZ pointCurveWall1 = ((Curve)wall1Curve).Evaluate(0.5, true);

                Plane plane = commandData.Application.Application.Create.NewPlane(wall1Curve.Normal, wall1Curve.Center);
                Arc arcInitial = commandData.Application.Application.Create.NewArc(plane, wall1Curve.Radius, 0, 2 * Math.PI);

                Line wall0BoundLine = commandData.Application.Application.Create.NewLineUnbound(
                    GetPointWithZ(wall0Curve.get_EndPoint(0), 0),
                    wall0Curve.get_EndPoint(0) - wall0Curve.get_EndPoint(1));


                IntersectionResultArray intersectionResultArray;
                if (wall0BoundLine.Intersect(arcInitial, out intersectionResultArray) == SetComparisonResult.Superset)
                {

                    XYZ p;
                    if (intersectionResultArray.Size == 2)
                    {
                        if (intersectionResultArray[0].XYZPoint.DistanceTo(originalPoint) < intersectionResultArray[1].XYZPoint.DistanceTo(originalPoint))
                        {
                            p = intersectionResultArray[0].XYZPoint;
                        }
                        else
                        {
                            p = intersectionResultArray[1].XYZPoint;
                        }
                    }
                    else
                    {
                        p = intersectionResultArray[0].XYZPoint;
                    }

                    Line wall0LineBound;
                    // p's height here comes from the arc wall1's endpoints, not from the line's
                    // own endpoints.
                    if (p.DistanceTo(wall0Curve.get_EndPoint(0)) > p.DistanceTo(wall0Curve.get_EndPoint(1)))
                    {
                        wall0LineBound = commandData.Application.Application.Create.NewLineBound(
                            GetPointWithZ(p, wall1Curve.get_EndPoint(1).Z), wall0Curve.get_EndPoint(0));
                    }
                    else
                    {
                        wall0LineBound = commandData.Application.Application.Create.NewLineBound(
                             GetPointWithZ(p, wall1Curve.get_EndPoint(0).Z), wall0Curve.get_EndPoint(1));
                    }


                    // The first fit at this join always applies, and a later one only if longer.
                    // The original wall is then updated with joins disabled during the change.
                    if (!wall0.WasConnected || wall0.Curve.Length < wall0LineBound.Length)
                    {
                        wall0.WasConnected = true;
                        wall0.Curve = wall0LineBound;

                        SubTransaction trans0 = new SubTransaction(commandData.Application.ActiveUIDocument.Document);
                        trans0.Start();
                        try
                        {
                            WallUtils.DisallowWallJoinAtEnd(wall0.OriginalWall.Wall, 0);
                            WallUtils.DisallowWallJoinAtEnd(wall0.OriginalWall.Wall, 1);
                            (wall0.OriginalWall.Wall.Location as LocationCurve).Curve = wall0LineBound;
                            WallUtils.AllowWallJoinAtEnd(wall0.OriginalWall.Wall, 0);
                            WallUtils.AllowWallJoinAtEnd(wall0.OriginalWall.Wall, 1);
                        }
                        finally
                        {
                            trans0.Commit();
                        }
                    }
                }
            }
        }
        #endregion

        #region SimplyInvestigateWallsConnections
        /// <summary>
        /// Records a WallsToConnect for each pair of walls in explodeWalls that Revit reports
        /// joined at either end of wallInQuestion. The join point is wallInQuestion's location
        /// endpoint at that end.
        /// </summary>
        private void InvestigateWallsConnections(List<WallsToConnect> listWallsToConnect, Wall wallInQuestion, List<WallInformation> explodeWalls)
        {
            Autodesk.Revit.DB.LocationCurve wallInQuestionLocationCurve = (Autodesk.Revit.DB.LocationCurve)wallInQuestion.Location;
            // Index 0 is the start and index 1 the end of the location curve, as
            // get_ElementsAtJoin expects.
            for (int testedStartOrEnd = 0; testedStartOrEnd < 2; testedStartOrEnd++)
            {
                foreach (Element joinedElement in wallInQuestionLocationCurve.get_ElementsAtJoin(testedStartOrEnd))
                {
                    Autodesk.Revit.DB.Wall joinedWall = joinedElement as Autodesk.Revit.DB.Wall;
                    if (joinedWall != null)
                    {
                        foreach (WallInformation explodeWall in explodeWalls)
                        {
                            // Only walls being exploded are considered, and a wall never pairs
                            // with itself.
                            if (explodeWall.WallId == joinedWall.Id.IntegerValue && wallInQuestion.Id.IntegerValue != explodeWall.WallId)
                            {
                                bool incompleteConnection = false;
                                // The pair is looked up in both orders. When each wall of a pair
                                // is investigated, the second visit finds the record of the first
                                // and adds nothing.
                                foreach (WallsToConnect currentWallsToConnect in listWallsToConnect)
                                {
                                    if ((currentWallsToConnect.Wall0Id == wallInQuestion.Id.IntegerValue && currentWallsToConnect.Wall1Id == explodeWall.Wall.Id.IntegerValue) ||
                                            (currentWallsToConnect.Wall1Id == wallInQuestion.Id.IntegerValue && currentWallsToConnect.Wall0Id == explodeWall.Wall.Id.IntegerValue))
                                    {
                                        incompleteConnection = true;
                                    }
                                }

                                // muss überprüft werden, weil von zwei Elementen geschaut wird
                                int result00 = 0;
                                int result01 = 0;
                                WallConnectionType wtc;
                                Autodesk.Revit.DB.Wall result10 = null;
                                Autodesk.Revit.DB.Wall result11 = null;
                                // WallConnections.ConnectingByEnds confirms the join and
                                // classifies it. For T-joins it also returns the wall pair that
                                // sets connectorId and connectsToId.
                                if (
                                    !incompleteConnection
                                      && WallConnections.ConnectingByEnds(wallInQuestion, explodeWall.Wall, out result00, out result01,
                                         out wtc, out result10, out result11)
                                   )
                                {

                                    // The location endpoint at the tested end becomes
                                    // OriginalPoint. The connect methods use it to choose between
                                    // two circle intersections.
                                    WallsToConnect curentWallsToConnect = new WallsToConnect(wallInQuestion, explodeWall.Wall, wallInQuestionLocationCurve.Curve.get_EndPoint(testedStartOrEnd), wtc);
                                    // Only T-joins get connectorId and connectsToId. Explode and
                                    // ExplodeTransaction use connectorId to decide which wall's
                                    // layers are trimmed.
                                    if (wtc == WallConnectionType.TType)
                                    {
                                        if (result10 != null)
                                        {
                                            curentWallsToConnect.connectorId = result10.Id.IntegerValue;
                                        }
                                        if (result10 != null)
                                        {
                                            curentWallsToConnect.connectsToId = result11.Id.IntegerValue;
                                        }
                                    }
                                    // Pairs failing the test, or already recorded, add nothing, so
                                    // listWallsToConnect holds at most one entry per pair.
                                    listWallsToConnect.Add(curentWallsToConnect);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This procedure determines whether wall0 and wall1 are on the two ends. This allows them to be joined together.
        /// </summary>
        /// <param name="wall0"></param>
        /// <param name="wall1"></param>
        /// <returns>true if  wall0 and wall1 are on the two ends of the wall. This allows them to be joined together</returns>
        public static bool ConnectingByEnds(Wall wall0, Wall wall1, out WallConnectionType wtc)
        {
            wtc = WallConnectionType.EndToEnd;
            Autodesk.Revit.DB.LocationCurve wall0LocationCurve = (Autodesk.Revit.DB.LocationCurve)wall0.Location;
            Autodesk.Revit.DB.LocationCurve locationCWall2 = (Autodesk.Revit.DB.LocationCurve)wall1.Location;
            bool inStart = false;
            bool inEnd = false;
            // Searches both ends of wall0 for wall1, and then both ends of wall1 for wall0. The
            // break leaves only the inner loop, so both ends are still visited.
            for (int k = 0; k < 2; k++)
            {
                ElementArray ws = wall0LocationCurve.get_ElementsAtJoin(k);
                foreach (Element e in ws)
                {
                    if (e.Id == wall1.Id)
                    {
                        inStart = true;
                        break;
                    }
                }
            }
            for (int k = 0; k < 2; k++)
            {
                ElementArray ws = locationCWall2.get_ElementsAtJoin(k);
                foreach (Element e in ws)
                {
                    if (e.Id == wall0.Id)
                    {
                        inEnd = true;
                        break;
                    }
                }
            }
            // Found from both sides means EndToEnd, from one side means TType, and from neither
            // means false. Example: wall1's end joined to the middle of wall0 typically appears
            // only in wall1's join list, giving TType.
            if (inStart && inEnd)
            {
                wtc = WallConnectionType.EndToEnd;
                return true;
            }
            if (inStart || inEnd)
            {
                wtc = WallConnectionType.TType;
                return true;
            }
            return false;
        }
        #endregion
        #region GetNewWallType
        /// <summary>
        ///Get new wall-type for the wall CompoundStructureLayer currentLayer ie currentLayer must be one-layer wall
        /// Looking for wall-type named newWallTypeName. If not exist, creates a new with name newWallTypeName.
        /// Returns null if the operation fails.
        /// </summary>
        /// <param name="currentLayer"></param>
        /// <param name="newWallTypeName"></param>
        /// <returns>wall-type</returns>
        public WallType GetNewWallType(CompoundStructureLayer currentLayer, string newWallTypeName)
        {
            // Cache hits return at once, before any document scan or change.
            if (wallTypes.ContainsKey(newWallTypeName))
            {
                return wallTypes[newWallTypeName];
            }
            // An existing type with the exact name is cached and returned as it stands, without
            // checking its layers.
            foreach (WallType wt in document.WallTypes)
            {
                if (wt.Name == newWallTypeName)
                {
                    wallTypes.Add(newWallTypeName, wt);
                    return wt;
                }
            }
            WallType similarType = null;
            WallType similarExternalLayerType = null;
            WallType anyTypeType = null;
            //Find similar type
            foreach (WallType wt in document.WallTypes)
            {
                // Template search: the last compound type becomes the general fallback, the last
                // one-layer type the one-layer fallback, and the last one-layer type with the same
                // function the preferred template.
                CompoundStructure cs0 = wt.GetCompoundStructure();
                if (cs0 != null)
                {
                    anyTypeType = wt;
                    IList<CompoundStructureLayer> cescLayers = cs0.GetLayers();
                    if (cescLayers != null)
                    {
                        if ((cs0 != null) && (cescLayers != null) && (cescLayers.Count == 1))
                        {
                            similarExternalLayerType = wt;
                            if (cescLayers[0].Function == currentLayer.Function)
                            {
                                similarType = wt;
                            }
                        }
                    }
                }
            }
            // Without a same-function template, any one-layer type is used. null is returned only
            // when no type in the document has a compound structure.
            if (similarType == null)
            {
                if (similarExternalLayerType != null)
                {
                    similarType = similarExternalLayerType;
                }
                else if (anyTypeType == null)
                {
                    return null;
                }
            }
            SubTransaction trans000 = new SubTransaction(commandData.Application.ActiveUIDocument.Document);
            WallType wallType = null;
            // Duplicating a one-layer template happens in its own SubTransaction, and the copy's
            // single layer is reshaped further down.
            if (similarType != null)
            {
                trans000.Start();
                // Duplicate throws if the name is already taken, but the name scan above has
                // already returned any type with this name.
                wallType = (WallType)similarType.Duplicate(newWallTypeName);
                trans000.Commit();
            }
            else
            {
                // With no one-layer template, a compound type is duplicated and given a single new
                // layer, except for membrane layers, which get no type.
                if (currentLayer.Function != MaterialFunctionAssignment.Membrane && anyTypeType != null)
                {
                    try
                    {
                        trans000.Start();
                        wallType = (WallType)anyTypeType.Duplicate(newWallTypeName);
                        trans000.Commit();
                        // The new structure has one layer with the source layer's width, function
                        // and material.
                        CompoundStructureLayer cs = new CompoundStructureLayer(currentLayer.Width, currentLayer.Function, currentLayer.MaterialId);
                        List<CompoundStructureLayer> lst = new List<CompoundStructureLayer>();
                        lst.Add(cs);
                        CompoundStructure compoundStructure = CompoundStructure.CreateSimpleCompoundStructure(lst);
                        // Runs after trans000 is committed, directly in the caller's transaction.
                        // If anything here throws, the duplicate is returned without a cache
                        // entry.
                        wallType.SetCompoundStructure(compoundStructure);
                        wallTypes.Add(newWallTypeName, wallType);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    wallType = null;
                }
                return wallType;
            }
            // Layer 0 of the duplicated one-layer template is reshaped in a second SubTransaction.
            trans000.Start();
            if (wallType != null)
            {
                CompoundStructure compoundStructure = wallType.GetCompoundStructure();
                if (compoundStructure != null)
                {
                    IList<CompoundStructureLayer> wtDestCompoundStructureLayers = compoundStructure.GetLayers();
                    if (wtDestCompoundStructureLayers != null)
                    {
                        // Width, material and function are copied into layer 0, so the new type
                        // matches the source layer.
                        if (currentLayer.Function != MaterialFunctionAssignment.Membrane)
                        {
                            compoundStructure.SetLayerWidth(0, currentLayer.Width);
                            compoundStructure.SetMaterialId(0, currentLayer.MaterialId);
                            compoundStructure.SetLayerFunction(0, currentLayer.Function);
                            wallType.SetCompoundStructure(compoundStructure);
                            wallTypes.Add(newWallTypeName, wallType);
                        }
                        else
                        {
                            // A membrane layer yields null. The duplicate stays in the document
                            // under the requested name, so a later call with that name finds it in
                            // the name scan.
                            wallType = null;
                        }
                    }
                }
            }
            trans000.Commit();
            return wallType;
        }


        #endregion

    }
}
