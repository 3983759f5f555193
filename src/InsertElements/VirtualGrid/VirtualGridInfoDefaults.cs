using Autodesk.Revit.DB;

using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    /// <summary>
    /// The distances, rounding, wall clearance and elevation a new virtual grid starts with, saved
    /// by the user; space-based and wall-based grids keep their own file. Lengths in feet.
    /// </summary>
    public class VirtualGridInfoDefaults
    {
        private const string SpaceFileName = "VirtualGridDefaultsSpace.xml";

        private const string WallFileName = "VirtualGridDefaultsWall.xml";

        public double Distance_X = 13.123359580039999; // in feet (4 m)

        public double Distance_Y = 13.123359580039999; // in feet (4 m)

        public double Distances_Round_To = 0.1640419947505; // in feet (50 mm)

        public double Min_Distance_From_Wall;

        public double Diffuser_Elevation = 5.905511811018; // in feet (1.8 m)

        public VirtualGridInfoDefaults()
        {
        }

        /// <summary>
        /// The saved defaults of space-based grids; null when none were saved.
        /// </summary>
        public static VirtualGridInfoDefaults GetVirtualGridDefaultsSpace(Document doc)
        {
            return ApplicationData.DeserializeXml(typeof(VirtualGridInfoDefaults), SpaceFileName, true) as VirtualGridInfoDefaults;
        }

        /// <summary>
        /// The saved defaults of wall-based grids; null when none were saved.
        /// </summary>
        public static VirtualGridInfoDefaults GetVirtualGridDefaultsWall(Document doc)
        {
            return ApplicationData.DeserializeXml(typeof(VirtualGridInfoDefaults), WallFileName, true) as VirtualGridInfoDefaults;
        }

        public static void SetVirtualGridDefaultsSpace(VirtualGridInfoDefaults defaults)
        {
            ApplicationData.SerializeXml(defaults, SpaceFileName);
        }

        public static void SetVirtualGridDefaultsWall(VirtualGridInfoDefaults defaults)
        {
            ApplicationData.SerializeXml(defaults, WallFileName);
        }
    }
}
