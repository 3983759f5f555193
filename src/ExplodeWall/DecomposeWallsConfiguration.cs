using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.ExplodeWall
{
    /// <summary>
    /// Settings of the wall split, kept in DecomposeWallsConfiguration.xml: which layer gets the
    /// doors and windows.
    /// </summary>
    public class DecomposeWallsConfiguration
    {
        private const string XmlFileName = "DecomposeWallsConfiguration.xml";

        /// <summary>
        /// The openings go to the structural layer unless the file says otherwise.
        /// </summary>
        public DecomposeWallConfigurationType ConfigurationType { get; set; }

        public DecomposeWallsConfiguration()
        {
            ConfigurationType = DecomposeWallConfigurationType.PutOpeningsToStructuralLayer;
        }

        /// <summary>
        /// The stored configuration, or the default one when there is no readable file.
        /// </summary>
        public static DecomposeWallsConfiguration GetConfiguration()
        {
            DecomposeWallsConfiguration configuration =
                ApplicationData.DeserializeXml(typeof(DecomposeWallsConfiguration), XmlFileName, true) as DecomposeWallsConfiguration;
            if (configuration == null)
                configuration = new DecomposeWallsConfiguration();
            return configuration;
        }
    }
}
