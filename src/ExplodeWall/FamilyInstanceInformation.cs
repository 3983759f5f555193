using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.ExplodeWall
{
    /// <summary>
    /// A door or window of a wall to be split: where it stands, its type, how it is flipped and
    /// its parameter values, so it can be made again on one of the new walls.
    /// </summary>
    public class FamilyInstanceInformation
    {
        public FamilySymbol familySymbol;

        public XYZ Location { get; private set; }
        public bool FacingFlipped { get; private set; }
        public bool HandFlipped { get; private set; }
        public XYZ FacingOrientation { get; private set; }

        private readonly Dictionary<string, object> _parameterValues;

        public FamilyInstanceInformation(FamilyInstance familyInstance)
        {
            familySymbol = familyInstance.Symbol;
            Location = ((LocationPoint)familyInstance.Location).Point;
            FacingFlipped = familyInstance.FacingFlipped;
            HandFlipped = familyInstance.HandFlipped;
            FacingOrientation = familyInstance.FacingOrientation;
            _parameterValues = ParameterValues.Read(familyInstance);
        }

        public void RestoreParameters(FamilyInstance familyInstance)
        {
            ParameterValues.Write(familyInstance, _parameterValues);
        }
    }
}
