/*
 * Stores wall join data on Revit walls through Extensible Storage, as one entity per wall holding
 * a version number, a wall ElementId and the wall-end dictionary serialized to an XML string.
 * Writing goes through SetSchemaEntity, which finds the schema by its fixed GUID and builds it on
 * first use. Reading and deleting instead look the schema up by name through MySchema, passing the
 * wall as the only element. Reads return null when there is no schema or no valid entity, so
 * callers get either full data or nothing.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

using PelreLia.Revit.BID.LorroZo.Utilities;
using PelreLia.Revit.BID.LorroZo.Common.FormSettings;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Enums;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;



namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands
{
    public class WallJoinsGlobalParameters
    {
        public const string SchemaField = "WallJoinsInformation";
        /// <summary>
        /// The write path looks the schema up by SchemaGuid, while reads and deletes look it up by
        /// SchemaName, so both must describe the same schema.
        /// </summary>
        public const string SchemaName = "WallJoinsSchema";
        public static string SchemaGuid = "2842CC65-885D-454D-91F5-79B5AACCC518";
    }
    
    public class WallJoinsPersistance
    {
        #region class methods

        public static void SetWallJoinInformation(Wall wall, WallEnds information)
        {
            SetSchemaEntity(wall, information);
        }

        public static WallEnds GetWallJoinInformation(Wall wall)
        {
            // The object is filled only when a valid entity exists; otherwise the method returns
            // null rather than an empty WallEnds, so callers must check for null.
            WallEnds wallEnds = new WallEnds();
            const string schemaName = WallJoinsGlobalParameters.SchemaName;
            Schema schema = MySchema.GetSchemaByNameAndValidEntityByElements(schemaName, new List<Element> { wall });
            if (schema != null)
            {
                Entity entity = wall.GetEntity(schema);
                if (entity.IsValid())
                {
                    // Field names must match those declared in CreateSchema, and the double field
                    // needs a display unit because it was declared with a unit type.
                    wallEnds.Ver = entity.Get<double>("SchemaVersion", DisplayUnitType.DUT_GENERAL);
                    wallEnds.Id = entity.Get<ElementId>("WallId");
                    // The as cast yields null if the stored XML deserializes to some other type.
                    wallEnds.wallEnds = Serializer.DeserializeXml(entity.Get<string>("WallEnds"), typeof(SerializableDictionary<WallEndType, WallEndInformation>)) as SerializableDictionary<WallEndType, WallEndInformation>;
                    return wallEnds;
                }
            }
            return null;
        }

        public static void DeleteWallJoinsInformation(Wall wall)
        {
            // Any exception from the lookup or from DeleteEntity is swallowed, so the caller gets
            // no sign that the entity was left in place.
            try
            {

                const string schemaName = WallJoinsGlobalParameters.SchemaName;
                Schema schema = MySchema.GetSchemaByNameAndValidEntityByElements(schemaName, new List<Element> { wall });
                if (schema != null)
                {
                    wall.DeleteEntity(schema);
                }
            }
            catch { }

        }


        #endregion


        #region schema functions

        public static void SetSchemaEntity(Wall wall, WallEnds information)
        {
            Schema schema = CreateAccesSchema(WallJoinsGlobalParameters.SchemaName, new Guid(WallJoinsGlobalParameters.SchemaGuid), information);
            if (schema != null)
            {
                // SetEntity replaces any existing entity of this schema on the wall, so each save
                // overwrites the previous data instead of adding to it.
                Entity entity = new Entity(schema);
                entity.Set<double>("SchemaVersion", information.Ver, DisplayUnitType.DUT_GENERAL);
                entity.Set<ElementId>("WallId", information.Id);
                // The dictionary is kept as an XML string because it is not a simple field type
                // that the schema can hold directly.
                entity.Set<string>("WallEnds", Serializer.SerializeXml(information.wallEnds));
                wall.SetEntity(entity);
            }
        }

        public static Schema CreateAccesSchema(string schemaName, Guid guid, WallEnds information)
        {
            // Lookup finds a schema already registered in the session, so CreateSchema runs only
            // when no schema with this GUID exists yet.
            Schema schema = Schema.Lookup(guid);
            if (schema == null)
            {
                schema = CreateSchema(schemaName, guid, information);
            }
            return schema;
        }

        public static Schema CreateSchema(string SchemaName, Guid guid, WallEnds information)
        {
            SchemaBuilder schemaBuilder = new SchemaBuilder(guid);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            // Anyone may read the data, but writing is limited to applications whose vendor id
            // matches the one set below.
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);
            schemaBuilder.SetVendorId("EXMP");

            FieldBuilder field = null;



            field = schemaBuilder.AddSimpleField("SchemaVersion", typeof(double));
            // Double fields need a unit type, which is why Get and Set pass DUT_GENERAL for this
            // field.
            field.SetUnitType(UnitType.UT_Number);

            field = schemaBuilder.AddSimpleField("WallId", typeof(ElementId));

            field = schemaBuilder.AddSimpleField("WallEnds", typeof(string));

            schemaBuilder.SetSchemaName(SchemaName);
            // Once Finish registers the schema its fields are fixed, so changing the field set
            // would need a new GUID.
            Schema schema = schemaBuilder.Finish();
            return schema;
        }

        #endregion
    }
}
