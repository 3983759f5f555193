using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.ExplodeWall
{
    /// <summary>
    /// A wall to be made for one layer of a split wall: its single-layer type and its location
    /// curve, which the joins extend or trim before the wall is made.
    /// </summary>
    public class NewWallInformation
    {
        private readonly CommandRunner _commandRunner;

        public WallType NewWallType { get; private set; }
        public WallInformation OriginalWall { get; private set; }
        public Curve Curve { get; set; }
        public bool IsLine { get { return Curve is Line; } }
        public bool IsArc { get { return Curve is Arc; } }

        /// <summary>
        /// Set once the curve was joined at the junction being worked on.
        /// </summary>
        public bool WasConnected { get; set; }

        public NewWallInformation(WallType newWallType, WallInformation originalWall, Curve curve, CommandRunner commandRunner)
        {
            NewWallType = newWallType;
            OriginalWall = originalWall;
            Curve = curve;
            _commandRunner = commandRunner;
        }

        /// <summary>
        /// The outline of the wall in its own plane: the curve, up the original wall's height at
        /// its end, back along the top and down at its start.
        /// </summary>
        public IList<Curve> Profile
        {
            get
            {
                Autodesk.Revit.Creation.Application create = _commandRunner.CommandData.Application.Application.Create;
                XYZ up = XYZ.BasisZ * OriginalWall.Height;
                XYZ start = Curve.get_EndPoint(0);
                XYZ end = Curve.get_EndPoint(1);
                Curve top = IsArc
                    ? (Curve)create.NewArc(end + up, start + up, Curve.Evaluate(0.5, true) + up)
                    : create.NewLineBound(end + up, start + up);
                return new List<Curve>
                {
                    Curve,
                    create.NewLineBound(end, end + up),
                    top,
                    create.NewLineBound(start + up, start)
                };
            }
        }

        /// <summary>
        /// Gives the new wall the parameter values of the original wall.
        /// </summary>
        public void RestoreParameters(Wall wall)
        {
            ParameterValues.Write(wall, OriginalWall.ParameterValues);
        }
    }
}
