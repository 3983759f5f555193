using System;
using T = PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config.SMParameter.ParameterType;
using S = PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config.SMParameter.ParameterSource;
using D = PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config.SMParameter.ParameterStorageType;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
    /// <summary>
    /// The parameters every configuration knows whatever the elements: the mark parameter
    /// written, the number and sub-number given, and the values read through the host's built-in
    /// parameters (ExternalDefinition: the internal name is the BuiltInParameter's name) or worked
    /// out by SMParameterReader (Predefined). The reader tells the predefined ones by reference,
    /// so each configuration has its own instances.
    /// </summary>
    public class SMPredefinedParameters
    {
        // The mark parameter; its internal name is the parameter the configuration writes, and
        // Exists tells whether the elements have it.
        public SMParameter ParameterSortMark = new SMParameter(T.Parameter, S.Instance, D.String, D.String, "SortMark", "Sort Mark", false);
        // The number and sub-number that the numbering gives each element.
        public SMParameter ParameterSortMarkNumber = new SMParameter(T.Predefined, S.Instance, D.String, D.String, "SortMarkNumber", "<Number>", true);
        public SMParameter ParameterSortMarkSubNumber = new SMParameter(T.Predefined, S.Instance, D.String, D.String, "SortMarkSubNumber", "<SubNumber>", true);

        public SMParameter ParameterStructuralMaterialType = new SMParameter(T.ExternalDefinition, S.Family, D.Integer, D.Integer, "FAMILY_STRUCT_MATERIAL_TYPE", "Structural Material Type", true);
        public SMParameter ParameterStructuralUsage = new SMParameter(T.ExternalDefinition, S.Instance, D.Integer, D.Integer, "INSTANCE_STRUCT_USAGE_PARAM", "Structural Usage", true);
        public SMParameter ParameterFamilyName = new SMParameter(T.ExternalDefinition, S.Instance, D.String, D.String, "ALL_MODEL_FAMILY_NAME", "Family Name", true);
        public SMParameter ParameterTypeName = new SMParameter(T.ExternalDefinition, S.Instance, D.String, D.String, "ALL_MODEL_TYPE_NAME", "Type Name", true);
        public SMParameter ParameterElementId = new SMParameter(T.ExternalDefinition, S.Instance, D.ElementId, D.Integer, "ID_PARAM", "Element Id", true);
        public SMParameter ParameterElementUniqueId = new SMParameter(T.Predefined, S.Instance, D.String, D.String, "ElementUniqueId", "Element Unique Id", true);

        public SMParameter ParameterHostFamilyName = new SMParameter(T.ExternalDefinition, S.Host, D.String, D.String, "ALL_MODEL_FAMILY_NAME", "Host Family Name", true);
        public SMParameter ParameterHostTypeName = new SMParameter(T.ExternalDefinition, S.Host, D.String, D.String, "ALL_MODEL_TYPE_NAME", "Host Type Name", true);
        public SMParameter ParameterHostMark = new SMParameter(T.ExternalDefinition, S.Host, D.String, D.String, "ALL_MODEL_MARK", "Host Mark", true);
        public SMParameter ParameterHostElementId = new SMParameter(T.ExternalDefinition, S.Host, D.ElementId, D.Integer, "ID_PARAM", "Host Element Id", true);

        public SMParameter ParameterSpaceName = new SMParameter(T.ExternalDefinition, S.Space, D.String, D.String, "ROOM_NAME", "Space Name", true);
        public SMParameter ParameterSpaceNumber = new SMParameter(T.ExternalDefinition, S.Space, D.String, D.String, "ROOM_NUMBER", "Space Number", true);
        public SMParameter ParameterSpaceZoneName = new SMParameter(T.ExternalDefinition, S.Space, D.String, D.String, "SPACE_ZONE_NAME", "Space Zone Name", true);

        public SMParameter ParameterLevelName = new SMParameter(T.Predefined, S.Instance, D.String, D.String, "LevelName", "Level Name", true);
        public SMParameter ParameterLevelNumber = new SMParameter(T.Predefined, S.Instance, D.Integer, D.Integer, "LevelNumber", "Level Number", true);
        public SMParameter ParameterLevelElevation = new SMParameter(T.Predefined, S.Instance, D.Double, D.Double, "LevelElevation", "Level Elevation", true);

        // Positions of the element's location point (a curve's start); the minus ones sort the
        // other way along the axis.
        public SMParameter ParameterPositionX = new SMParameter(T.Predefined, S.Instance, D.Double, D.Double, "PositionX", "Position X", true);
        public SMParameter ParameterPositionMinusX = new SMParameter(T.Predefined, S.Instance, D.Double, D.Double, "PositionMinusX", "Position -X", true);
        public SMParameter ParameterPositionY = new SMParameter(T.Predefined, S.Instance, D.Double, D.Double, "PositionY", "Position Y", true);
        public SMParameter ParameterPositionMinusY = new SMParameter(T.Predefined, S.Instance, D.Double, D.Double, "PositionMinusY", "Position -Y", true);
        public SMParameter ParameterPositionZ = new SMParameter(T.Predefined, S.Instance, D.Double, D.Double, "PositionZ", "Position Z", true);
        public SMParameter ParameterPositionMinusZ = new SMParameter(T.Predefined, S.Instance, D.Double, D.Double, "PositionMinusZ", "Position -Z", true);
        // Order along model curves picked when the numbering reads it (SMConfig.PickSortCurves).
        public SMParameter ParameterByModelLines = new SMParameter(T.Predefined, S.Instance, D.String, D.String, "ByModelLines", "By Model Lines", true);

        public SMParameter ParameterRoomName = new SMParameter(T.Predefined, S.Instance, D.String, D.String, "RoomName", "Room Name", true);
        public SMParameter ParameterRoomNumber = new SMParameter(T.Predefined, S.Instance, D.String, D.String, "RoomNumber", "Room Number", true);
        public SMParameter ParameterFromRoomName = new SMParameter(T.Predefined, S.Instance, D.String, D.String, "FromRoomName", "From Room Name", true);
        public SMParameter ParameterFromRoomNumber = new SMParameter(T.Predefined, S.Instance, D.String, D.String, "FromRoomNumber", "From Room Number", true);
        public SMParameter ParameterToRoomName = new SMParameter(T.Predefined, S.Instance, D.String, D.String, "ToRoomName", "To Room Name", true);
        public SMParameter ParameterToRoomNumber = new SMParameter(T.Predefined, S.Instance, D.String, D.String, "ToRoomNumber", "To Room Number", true);

        public SMPredefinedParameters()
        {
        }
    }
}
