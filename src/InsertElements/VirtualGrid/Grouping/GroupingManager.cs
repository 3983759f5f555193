/*
 * Records and finds virtual grid group membership through one extensible storage schema with two
 * string fields. SetGroup builds the schema on first use and writes a new entity on the element.
 * GetGroupElementsVG only looks the schema up, so while it is not yet registered the search
 * returns an empty list instead of creating it. Members are matched on the stored group id and on
 * their placement point lying inside the given space.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Grouping
{
    /// <summary>
    /// Keeps the virtual grid's group on its elements: each element carries the group's id in
    /// extensible storage, and the grid's proxy also carries the grid's values (as XML).
    /// </summary>
    public class GroupingManager : IGroupingManager
    {
        private static readonly Guid SchemaGuid = new Guid("6b1f0d6e-4a63-4a8e-9d3c-2f5a7c0e91b4");

        private const string GroupIdField = "GroupID";

        private const string GridInfoField = "GridInfo";

        public List<FamilyInstance> GetGroupElementsVG(Space space, string groupID)
        {
            Schema schema = Schema.Lookup(SchemaGuid);
            // With no registered schema, no element can carry a group id yet, so nothing is
            // searched.
            if (schema == null || space == null)
            {
                return new List<FamilyInstance>();
            }

            return new FilteredElementCollector(space.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(fi =>
            {
                Entity entity = fi.GetEntity(schema);
                LocationPoint location = fi.Location as LocationPoint;
                // An element without an entity of this schema yields an invalid entity, which
                // IsValid filters out. Elements with no point location, or placed outside the
                // space, are left out even when their id matches.
                return entity != null && entity.IsValid() && entity.Get<string>(GroupIdField) == groupID
                    && location != null && space.IsPointInSpace(location.Point);
            }).ToList();
        }

        /// <summary>
        /// Marks the element as a member of the group; gridInfoXml, when given, is kept with it.
        /// </summary>
        public void SetGroup(Element element, string groupID, string gridInfoXml = null)
        {
            Schema schema = GetSchema();
            Entity entity = new Entity(schema);
            entity.Set<string>(GroupIdField, groupID);
            // Members placed without grid values store an empty string in this field.
            entity.Set<string>(GridInfoField, gridInfoXml ?? "");
            // SetEntity replaces any earlier entity of this schema, so calling this again moves
            // the element to the new group. Like any model change, it needs an open transaction.
            element.SetEntity(entity);
        }

        private static Schema GetSchema()
        {
            Schema schema = Schema.Lookup(SchemaGuid);
            // The schema is built only once, after which the lookup returns the registered one.
            // The field names and types below must stay as they are, or data already stored under
            // this GUID cannot be read back.
            if (schema == null)
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(SchemaGuid);
                schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
                schemaBuilder.AddSimpleField(GroupIdField, typeof(string));
                schemaBuilder.AddSimpleField(GridInfoField, typeof(string));
                schemaBuilder.SetSchemaName("VirtualGridGroup");
                schema = schemaBuilder.Finish();
            }
            return schema;
        }
    }
}
