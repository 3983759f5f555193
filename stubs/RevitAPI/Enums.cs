// Stand-in of the CAD host's API (Autodesk.Revit.DB): the enumerations the add-in uses. A member
// keeps the host's number where the add-in relies on it (category ids are compared as integers).
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Only the categories listed here are members; the host's BuiltInCategory has far more, so any
    /// other host category name or id has no named member in this stub.
    /// </summary>
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Windows = -2000014,
        OST_Doors = -2000023,
        OST_Floors = -2000032,
        OST_Roofs = -2000035,
        OST_Ceilings = -2000038,
        OST_Lines = -2000051,
        OST_GenericModel = -2000151,
        OST_Columns = -2000100,
        OST_Rooms = -2000160,
        OST_CurtainWallMullions = -2000171,
        OST_Grids = -2000220,
        OST_Levels = -2000240,
        OST_TitleBlocks = -2000280,
        OST_Materials = -2000700,
        OST_MechanicalEquipment = -2001140,
        OST_PlumbingFixtures = -2001160,
        OST_StructuralFoundation = -2001300,
        OST_StructuralFraming = -2001320,
        OST_StructuralColumns = -2001330,
        OST_RvtLinks = -2001352,
        OST_ProjectInformation = -2003101,
        OST_MEPSpaces = -2003600,
        OST_DuctCurves = -2008000,
        OST_DuctFitting = -2008010,
        OST_DuctTerminal = -2008013,
        OST_DuctAccessory = -2008016,
        OST_FlexDuctCurves = -2008020,
        OST_PipeCurves = -2008044,
        OST_PipeFitting = -2008049,
        OST_FlexPipeCurves = -2008050,
        OST_PipeAccessory = -2008055,
        OST_Sprinklers = -2008099,
        OST_CableTray = -2008130,
        OST_PlaceHolderDucts = -2008160,
        OST_PlaceHolderPipes = -2008161,
    }

    /// <summary>
    /// Only these parameters are defined here, a small part of the host's BuiltInParameter.
    /// </summary>
    public enum BuiltInParameter
    {
        INVALID = -1,
        ALL_MODEL_FAMILY_NAME = -1002002,
        ALL_MODEL_TYPE_NAME = -1002001,
        ALL_MODEL_MARK = -1001203,
        CASEWORK_TOP_TREAD_WIDTH = -1001800,
        FAMILY_STRUCT_MATERIAL_TYPE = -1001801,
        HOST_ROOM_ID = -1001802,
        INSTANCE_ELEVATION_PARAM = -1001360,
        PHASE_CREATED = -1012100,
        RBS_DUCT_FLOW_DIRECTION_PARAM = -1140300,
        RBS_PIPE_DIAMETER_PARAM = -1140220,
        ROOM_DESIGN_COOLING_LOAD = -1150101,
        ROOM_DESIGN_HEATING_LOAD = -1150100,
        ROOM_NAME = -1006901,
        ROOM_NUMBER = -1006900,
        ROOM_PHASE = -1006903,
        ROOM_HEIGHT = -1006917,
        SPACE_ASSOC_ROOM_NAME = -1150002,
        SPACE_ASSOC_ROOM_NUMBER = -1150001,
        SPECTYPE_LEVEL = -1001803,
        SPEC_TYPE_NAME = -1001804,
        STRUCTURAL_BEAM_END0_CUT_PARAM = -1001805,
        STRUCTURAL_BEAM_END1_ELEVATION = -1001806,
        STRUCTURAL_SECTION_COMMON_REF_LEVEL_PARAM = -1001807,
        SYMBOL_FAMILY_NAME_PARAM = -1002003,
        TEXT_FONT = -1005200,
        TEXT_SIZE = -1005201,
        VIEW_DETAIL_LEVEL = -1005100,
        ZONE_TEMPERATURE = -1150200,
        ID_PARAM = -1009101,
        INSTANCE_STRUCT_USAGE_PARAM = -1009102,
        SPACE_ZONE_NAME = -1009103,
    }

    public enum BuiltInParameterGroup
    {
        INVALID = -1,
        PG_GENERAL = -5000101,
        PG_MECHANICAL_AIRFLOW = -5000102,
    }

    public enum StorageType
    {
        None = 0,
        Integer = 1,
        Double = 2,
        String = 3,
        ElementId = 4,
    }

    public enum ParameterType
    {
        Invalid = 0,
        Text = 1,
        Integer = 2,
        Number = 3,
        Length = 4,
        Area = 5,
        Volume = 6,
        Angle = 7,
        URL = 8,
        Material = 9,
        YesNo = 10,
        HVACAirflow = 11,
        HVACHeatingLoad = 12,
    }

    public enum DisplayUnitType
    {
        DUT_UNDEFINED = -2,
        DUT_GENERAL = -1,
        DUT_METERS = 0,
        DUT_CENTIMETERS = 1,
        DUT_MILLIMETERS = 2,
        DUT_DECIMAL_FEET = 3,
        DUT_SQUARE_METERS = 12,
        DUT_CUBIC_METERS = 20,
        DUT_DECIMAL_DEGREES = 28,
        DUT_WATTS = 50,
        DUT_LITERS_PER_SECOND = 60,
        DUT_PASCALS = 70,
        DUT_CELSIUS = 80,
    }

    public enum UnitType
    {
        UT_Undefined = -2,
        UT_Custom = -1,
        UT_Length = 0,
        UT_Area = 1,
        UT_Volume = 2,
        UT_Angle = 3,
        UT_Number = 4,
        UT_HVAC_Velocity = 30,
        UT_Pipe_Size = 60,
    }
}
