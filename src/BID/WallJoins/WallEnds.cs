using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Enums;
using PelreLia.Revit.BID.LorroZo.Common;

namespace PelreLia.Revit.BID.LorroZo.BID.WallJoins
{
    /// <summary>
    /// Join data kept on a wall (WallJoinsPersistance): what the wall-end tools did at each of its
    /// ends.
    /// </summary>
    public class WallEnds
    {
        public double Ver { get; set; }
        public ElementId Id { get; set; }
        public SerializableDictionary<WallEndType, WallEndInformation> wallEnds;

        public WallEnds()
        {
            // Version of the stored layout.
            Ver = 1.0;
            Id = ElementId.InvalidElementId;
            wallEnds = new SerializableDictionary<WallEndType, WallEndInformation>();
        }
    }
}
