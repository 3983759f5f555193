using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// The add-in's extensible-storage schemas: one field each, found by name.
    /// </summary>
    public static class MySchema
    {
        public static class RvtPersistenceSchemaData
        {
            public const string SchemaName = "RvtPersistenceSchemaData";
        }

        /// <summary>
        /// The schema of that name (preferring one that an element holds a valid entity of), or a
        /// new one with a single field of the given type.
        /// </summary>
        public static Schema GetOrCreateSchema(string schemaName, Element[] elements, UnitType unitType, string fieldName, string documentation, Type fieldType)
        {
            Schema schema = GetSchemaByNameAndValidEntityByElements(schemaName, elements.ToList())
                ?? Schema.ListSchemas().FirstOrDefault(s => s.SchemaName == schemaName);
            if (schema != null)
            {
                return schema;
            }
            SchemaBuilder schemaBuilder = new SchemaBuilder(Guid.NewGuid());
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            schemaBuilder.SetSchemaName(schemaName);
            schemaBuilder.SetDocumentation(documentation);
            FieldBuilder fieldBuilder = schemaBuilder.AddSimpleField(fieldName, fieldType);
            if (fieldType == typeof(double) || fieldType == typeof(XYZ))
            {
                fieldBuilder.SetUnitType(unitType);
            }
            return schemaBuilder.Finish();
        }

        /// <summary>
        /// The schema of that name of which one of the elements holds a valid entity, or null.
        /// </summary>
        public static Schema GetSchemaByNameAndValidEntityByElements(string schemaName, List<Element> elements)
        {
            return Schema.ListSchemas().FirstOrDefault(s => s.SchemaName == schemaName
                && elements.Any(e => e != null && e.GetEntity(s).IsValid()));
        }

        public static void EraseSchemaAndAllEntities(string guid)
        {
            Schema schema = Schema.Lookup(new Guid(guid));
            if (schema != null)
            {
                Schema.EraseSchemaAndAllEntities(schema, false);
            }
        }
    }
}
