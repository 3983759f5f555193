// Stand-in of the CAD host's API (Autodesk.Revit.DB.ExtensibleStorage): schemas with simple
// fields, and entities kept per element (in the element's state, so a roll back restores them,
// and in the model file).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel { Public = 1, Vendor = 2, Application = 3 }

    public class Field : APIObject
    {
        internal Field(Schema schema, string name, Type valueType) { Schema = schema; FieldName = name; ValueType = valueType; }
        public string FieldName { get; private set; }
        public Type ValueType { get; private set; }
        public Schema Schema { get; private set; }
        public UnitType UnitType { get; internal set; }
        public string Documentation { get; internal set; }
    }

    public class Schema : APIObject
    {
        private static readonly List<Schema> Registered = new List<Schema>();
        internal readonly List<Field> Fields = new List<Field>();

        internal Schema(Guid guid, string name) { GUID = guid; SchemaName = name; }

        public Guid GUID { get; private set; }
        public string SchemaName { get; internal set; }
        public string VendorId { get; internal set; }
        public string Documentation { get; internal set; }
        public AccessLevel ReadAccessLevel { get; internal set; }
        public AccessLevel WriteAccessLevel { get; internal set; }
        public bool IsValidObject { get { return Registered.Contains(this); } }

        public Field GetField(string name) { return Fields.FirstOrDefault(f => f.FieldName == name); }
        public IList<Field> ListFields() { return Fields.ToList(); }
        public static Schema Lookup(Guid guid) { return Registered.FirstOrDefault(s => s.GUID == guid); }
        public static IList<Schema> ListSchemas() { return Registered.ToList(); }

        internal static Schema Register(Schema schema)
        {
            Schema old = Lookup(schema.GUID);
            if (old != null) return old;
            Registered.Add(schema);
            return schema;
        }

        /// <summary>Removes the schema and its entities from every element of the open documents given.</summary>
        public static void EraseSchemaAndAllEntities(Schema schema, bool overrideWriteAccessWithUserPermission)
        {
            Registered.Remove(schema);
            // The override flag is never read here. Every entity of the schema is removed whatever
            // its write access, and only documents on the stub's Open list are searched.
            foreach (Document d in Document.Open) foreach (Element e in d.Elements) e.State.Remove(Element.EntityKey(schema.GUID));
        }
    }

    public class FieldBuilder : APIObject
    {
        private readonly Field field;
        internal FieldBuilder(Field field) { this.field = field; }
        public FieldBuilder SetUnitType(UnitType unitType) { field.UnitType = unitType; return this; }
        public FieldBuilder SetDocumentation(string documentation) { field.Documentation = documentation; return this; }
    }

    public class SchemaBuilder : APIObject
    {
        private readonly Schema schema;
        public SchemaBuilder(Guid guid) { schema = new Schema(guid, ""); }
        public SchemaBuilder SetSchemaName(string name) { schema.SchemaName = name; return this; }
        public SchemaBuilder SetVendorId(string vendorId) { schema.VendorId = vendorId; return this; }
        public SchemaBuilder SetReadAccessLevel(AccessLevel level) { schema.ReadAccessLevel = level; return this; }
        public SchemaBuilder SetWriteAccessLevel(AccessLevel level) { schema.WriteAccessLevel = level; return this; }
        public SchemaBuilder SetDocumentation(string documentation) { schema.Documentation = documentation; return this; }
        /// <summary>
        /// Any value type is accepted as a field type here, whereas the host rejects types that
        /// extensible storage cannot hold.
        /// </summary>
        public FieldBuilder AddSimpleField(string name, Type type) { Field f = new Field(schema, name, type); schema.Fields.Add(f); return new FieldBuilder(f); }
        public Schema Finish() { return Schema.Register(schema); }
    }

    /// <summary>Values of a schema's fields; numbers and points are kept in internal units.</summary>
    public partial class Entity : APIObject
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public Entity() { }
        public Entity(Schema schema) { Schema = schema; }
        public Entity(Guid guid) { Schema = Schema.Lookup(guid); }

        public Schema Schema { get; internal set; }
        public bool IsValid() { return Schema != null; }

        internal Entity Clone() { Entity e = new Entity(Schema); foreach (KeyValuePair<string, object> kv in Values) e.Values[kv.Key] = kv.Value; return e; }

        public T Get<T>(Field field)
        {
            object v;
            if (Values.TryGetValue(field.FieldName, out v) && v is T) return (T)v;
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return default(T);
        }

        public T Get<T>(string fieldName) { return Get<T>(Schema.GetField(fieldName)); }

        public T Get<T>(Field field, DisplayUnitType unit) { return (T)Convert(Get<T>(field), unit, UnitUtils.ConvertFromInternalUnits); }

        public void Set<T>(Field field, T value)
        {
            if (field.ValueType != typeof(T)) throw new Autodesk.Revit.Exceptions.ArgumentException("The value's type does not match the field.");
            Values[field.FieldName] = value;
        }

        public void Set<T>(string fieldName, T value) { Set(Schema.GetField(fieldName), value); }

        public void Set<T>(Field field, T value, DisplayUnitType unit) { Set(field, (T)Convert(value, unit, UnitUtils.ConvertToInternalUnits)); }

        private static object Convert(object value, DisplayUnitType unit, Func<double, DisplayUnitType, double> f)
        {
            if (value is double) return f((double)value, unit);
            XYZ p = value as XYZ;
            if (p != null) return new XYZ(f(p.X, unit), f(p.Y, unit), f(p.Z, unit));
            return value;
        }
    }
}

namespace Autodesk.Revit.DB
{
    using Autodesk.Revit.DB.ExtensibleStorage;

    public partial class Element
    {
        internal static string EntityKey(Guid guid) { return "entity:" + guid; }

        public Entity GetEntity(Schema schema)
        {
            Entity e = Get<Entity>(EntityKey(schema.GUID));
            return e == null ? new Entity() : e.Clone();
        }

        public void SetEntity(Entity entity)
        {
            if (doc != null) { doc.CheckModifiable(); doc.KeepDefaultUnits(this); }
            // Write access levels and vendor ids are not checked here as they are in the host; any
            // entity with a schema is stored.
            Put(EntityKey(entity.Schema.GUID), entity.Clone());
        }

        public bool DeleteEntity(Schema schema)
        {
            if (doc != null) { doc.CheckModifiable(); doc.KeepDefaultUnits(this); }
            return State.Remove(EntityKey(schema.GUID));
        }

        public IList<Guid> GetEntitySchemaGuids() { return State.Values.OfType<Entity>().Select(e => e.Schema.GUID).ToList(); }
    }

    public partial class Document
    {
        internal static readonly List<Document> Open = new List<Document>();
    }
}
