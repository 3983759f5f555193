// Part of the host API stand-in, not of the host's API itself: reads and writes the plain XML
// model file, and reports what a command changed in the model (used by the host stand-in).
//
// <Model title="..."> <Element class="FamilyInstance" id="30" uniqueId="..." category="OST_Doors"
//   name="..." type="20" level="10" host="5" family="21" elevation="0" width="0.5"
//   facing="0,1,0" hand="1,0,0" structuralType="Beam" viewType="FloorPlan">
//   (a wall type's layers: layers="Finish1:0.3:11;Structure:0.6:12", see Walls.cs)
//   <Point x="0" y="0" z="0" rotation="0"/>  or  <Line start="x,y,z" end="x,y,z"/>  or
//   <Arc start="x,y,z" end="x,y,z" mid="x,y,z"/>
//   <Parameter name="Mark" storage="String" value="A1" builtin="ALL_MODEL_MARK" type="Text"
//     readonly="false" guid="..." unit="DUT_MILLIMETERS"/>
// </Element> </Model>
// Lengths are in feet, angles in radians.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.StandIn
{
    public static class ModelFile
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static readonly string[] IdKeys = { "type", "level", "host", "family", "superComponent", "ownerView", "assembly", "zone", "room", "phase", "group", "sketchPlane" };
        private static readonly string[] VectorKeys = { "facing", "hand" };
        private static readonly string[] NumberKeys = { "elevation", "width", "depth", "height", "diameter" };

        public static Document Load(string path, Autodesk.Revit.ApplicationServices.Application application)
        {
            XElement root = XDocument.Load(path).Root;
            Document doc = new Document(application);
            doc.PathName = System.IO.Path.GetFullPath(path);
            doc.Title = (string)root.Attribute("title") ?? System.IO.Path.GetFileNameWithoutExtension(path);
            foreach (XElement x in root.Elements("Element"))
            {
                string cls = (string)x.Attribute("class") ?? "Element";
                Type t = typeof(Element).Assembly.GetTypes().FirstOrDefault(c => c.Name == cls && typeof(Element).IsAssignableFrom(c));
                if (t == null) throw new FormatException("Unknown element class " + cls);
                Element e = (Element)Activator.CreateInstance(t);
                e.UniqueId = (string)x.Attribute("uniqueId");
                doc.Add(e, (int)x.Attribute("id"));
                ReadState(e, x);
            }
            foreach (XElement b in root.Elements("Binding"))
            {
                ExternalDefinition def = new ExternalDefinition { Name = (string)b.Attribute("name"), GUID = new Guid((string)b.Attribute("guid")), Visible = true,
                    ParameterType = (ParameterType)Enum.Parse(typeof(ParameterType), (string)b.Attribute("type")) };
                CategorySet categories = new CategorySet();
                foreach (string c in ((string)b.Attribute("categories")).Split(',')) categories.Insert(doc.Settings.Categories.get_Item((BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), c)));
                ElementBinding binding = (string)b.Attribute("kind") == "Type" ? (ElementBinding)new TypeBinding(categories) : new InstanceBinding(categories);
                doc.ParameterBindings.Items.Add(Tuple.Create((Definition)def, binding, (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), (string)b.Attribute("group"))));
            }
            XAttribute active = root.Attribute("activeView");
            if (active != null) doc.ActiveViewId = (int)active;
            return doc;
        }

        private static void ReadState(Element e, XElement x)
        {
            foreach (XAttribute a in x.Attributes())
            {
                string k = a.Name.LocalName;
                if (k == "class" || k == "id" || k == "uniqueId") continue;
                if (k == "category") e.Put(k, new ElementId((BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), a.Value)));
                else if (IdKeys.Contains(k)) e.Put(k, new ElementId(int.Parse(a.Value, Inv)));
                else if (VectorKeys.Contains(k)) e.Put(k, ParseXYZ(a.Value));
                else if (NumberKeys.Contains(k)) e.Put(k, double.Parse(a.Value, Inv));
                else if (k == "structuralType") e.Put(k, Enum.Parse(typeof(Autodesk.Revit.DB.Structure.StructuralType), a.Value));
                else if (k == "viewType") e.Put(k, Enum.Parse(typeof(ViewType), a.Value));
                else if (k == "kind") e.Put(k, Enum.Parse(typeof(WallKind), a.Value));
                else if (k == "scale") e.Put(k, int.Parse(a.Value, Inv));
                else if (a.Value == "true" || a.Value == "false") e.Put(k, a.Value == "true");
                else e.Put(k, a.Value);
            }
            XElement loc = x.Element("Point");
            if (loc != null) e.SetLocation(new LocationPoint(new XYZ((double)loc.Attribute("x"), (double)loc.Attribute("y"), (double)loc.Attribute("z")), (double?)loc.Attribute("rotation") ?? 0));
            loc = x.Element("Line");
            if (loc != null) e.SetLocation(new LocationCurve(Line.CreateBound(ParseXYZ((string)loc.Attribute("start")), ParseXYZ((string)loc.Attribute("end")))));
            loc = x.Element("Arc");
            if (loc != null) e.SetLocation(new LocationCurve(Arc.Create(ParseXYZ((string)loc.Attribute("start")), ParseXYZ((string)loc.Attribute("end")), ParseXYZ((string)loc.Attribute("mid")))));
            foreach (XElement en in x.Elements("Entity"))
            {
                Guid guid = new Guid((string)en.Attribute("schema"));
                Schema schema = Schema.Lookup(guid);
                if (schema == null)
                {
                    SchemaBuilder sb = new SchemaBuilder(guid);
                    sb.SetSchemaName((string)en.Attribute("name"));
                    foreach (XElement f in en.Elements("Field")) sb.AddSimpleField((string)f.Attribute("name"), FieldType((string)f.Attribute("type")));
                    schema = sb.Finish();
                }
                Entity entity = new Entity(schema);
                foreach (XElement f in en.Elements("Field"))
                    if (f.Attribute("value") != null) entity.Values[(string)f.Attribute("name")] = ParseField(FieldType((string)f.Attribute("type")), (string)f.Attribute("value"));
                e.Put(Element.EntityKey(guid), entity);
            }
            foreach (XElement p in x.Elements("Parameter"))
            {
                StorageType storage = (StorageType)Enum.Parse(typeof(StorageType), (string)p.Attribute("storage") ?? "String");
                BuiltInParameter builtIn = p.Attribute("builtin") == null ? BuiltInParameter.INVALID : (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), (string)p.Attribute("builtin"));
                ParameterType type = p.Attribute("type") != null ? (ParameterType)Enum.Parse(typeof(ParameterType), (string)p.Attribute("type"))
                    : storage == StorageType.Double ? ParameterType.Number : storage == StorageType.Integer ? ParameterType.Integer : ParameterType.Text;
                Definition def = p.Attribute("guid") != null
                    ? (Definition)new ExternalDefinition { Name = (string)p.Attribute("name"), ParameterType = type, GUID = new Guid((string)p.Attribute("guid")), Visible = true }
                    : new InternalDefinition { Name = (string)p.Attribute("name"), ParameterType = type, BuiltInParameter = builtIn };
                Parameter par = new Parameter(e, def, storage, builtIn);
                par.readOnly = (bool?)p.Attribute("readonly") ?? false;
                if (p.Attribute("unit") != null) par.DisplayUnitType = (DisplayUnitType)Enum.Parse(typeof(DisplayUnitType), (string)p.Attribute("unit"));
                par.value = ParseValue(storage, (string)p.Attribute("value"));
                e.OwnParameters.Add(par);
            }
        }

        private static object ParseValue(StorageType storage, string text)
        {
            if (text == null) return null;
            switch (storage)
            {
                case StorageType.Double: return double.Parse(text, Inv);
                case StorageType.Integer: return int.Parse(text, Inv);
                case StorageType.ElementId: return new ElementId(int.Parse(text, Inv));
                default: return text;
            }
        }

        private static readonly Type[] FieldTypes = { typeof(string), typeof(double), typeof(int), typeof(bool), typeof(XYZ), typeof(ElementId), typeof(Guid) };
        private static Type FieldType(string name) { return FieldTypes.First(t => t.Name == name); }

        private static object ParseField(Type t, string text)
        {
            if (t == typeof(double)) return double.Parse(text, Inv);
            if (t == typeof(int)) return int.Parse(text, Inv);
            if (t == typeof(bool)) return text == "true";
            if (t == typeof(XYZ)) return ParseXYZ(text);
            if (t == typeof(ElementId)) return new ElementId(int.Parse(text, Inv));
            if (t == typeof(Guid)) return new Guid(text);
            return text;
        }

        internal static XYZ ParseXYZ(string s)
        {
            double[] v = s.Split(',').Select(p => double.Parse(p, Inv)).ToArray();
            return new XYZ(v[0], v[1], v[2]);
        }

        private static string Format(object v)
        {
            XYZ p = v as XYZ;
            if (p != null) return string.Format(Inv, "{0:R},{1:R},{2:R}", p.X, p.Y, p.Z);
            if (v is double) return ((double)v).ToString("R", Inv);
            if (v is bool) return (bool)v ? "true" : "false";
            ElementId id = v as ElementId;
            if (id != null) return id.IntegerValue.ToString(Inv);
            return Convert.ToString(v, Inv);
        }

        public static void Save(Document doc, string path)
        {
            XElement root = new XElement("Model", new XAttribute("title", doc.Title));
            if (doc.ActiveViewId != -1) root.Add(new XAttribute("activeView", doc.ActiveViewId));
            foreach (Tuple<Definition, ElementBinding, BuiltInParameterGroup> b in doc.ParameterBindings.Items.Where(b => b.Item1 is ExternalDefinition))
                root.Add(new XElement("Binding", new XAttribute("name", b.Item1.Name), new XAttribute("guid", ((ExternalDefinition)b.Item1).GUID),
                    new XAttribute("type", b.Item1.ParameterType), new XAttribute("kind", b.Item2 is TypeBinding ? "Type" : "Instance"), new XAttribute("group", b.Item3),
                    new XAttribute("categories", string.Join(",", b.Item2.Categories.Select(c => ((BuiltInCategory)c.Id.IntegerValue).ToString())))));
            foreach (Element e in doc.Elements)
            {
                XElement x = new XElement("Element", new XAttribute("class", e.GetType().Name), new XAttribute("id", e.Id.IntegerValue), new XAttribute("uniqueId", e.UniqueId));
                foreach (KeyValuePair<string, object> kv in e.State.Where(kv => kv.Value != null && !(kv.Value is Entity)))
                    x.Add(new XAttribute(kv.Key, kv.Key == "category" ? ((BuiltInCategory)((ElementId)kv.Value).IntegerValue).ToString() : Format(kv.Value)));
                LocationPoint lp = e.Location as LocationPoint;
                if (lp != null) x.Add(new XElement("Point", new XAttribute("x", Format(lp.Point.X)), new XAttribute("y", Format(lp.Point.Y)), new XAttribute("z", Format(lp.Point.Z)), new XAttribute("rotation", Format(lp.Rotation))));
                LocationCurve lc = e.Location as LocationCurve;
                if (lc != null && lc.Curve is Arc) x.Add(new XElement("Arc", new XAttribute("start", Format(lc.Curve.get_EndPoint(0))), new XAttribute("end", Format(lc.Curve.get_EndPoint(1))), new XAttribute("mid", Format(lc.Curve.Evaluate(0.5, true)))));
                else if (lc != null) x.Add(new XElement("Line", new XAttribute("start", Format(lc.Curve.get_EndPoint(0))), new XAttribute("end", Format(lc.Curve.get_EndPoint(1)))));
                foreach (Parameter p in e.OwnParameters)
                {
                    XElement px = new XElement("Parameter", new XAttribute("name", p.Definition.Name), new XAttribute("storage", p.StorageType), new XAttribute("type", p.Definition.ParameterType));
                    if (p.BuiltIn != BuiltInParameter.INVALID) px.Add(new XAttribute("builtin", p.BuiltIn));
                    if (p.IsShared) px.Add(new XAttribute("guid", p.GUID));
                    if (p.IsReadOnly) px.Add(new XAttribute("readonly", "true"));
                    if (p.DisplayUnitType != DisplayUnitType.DUT_GENERAL) px.Add(new XAttribute("unit", p.DisplayUnitType));
                    if (p.value != null) px.Add(new XAttribute("value", Format(p.value)));
                    x.Add(px);
                }
                foreach (Entity en in e.State.Values.OfType<Entity>())
                {
                    XElement ex = new XElement("Entity", new XAttribute("schema", en.Schema.GUID), new XAttribute("name", en.Schema.SchemaName));
                    foreach (Field f in en.Schema.Fields)
                    {
                        object v;
                        en.Values.TryGetValue(f.FieldName, out v);
                        ex.Add(new XElement("Field", new XAttribute("name", f.FieldName), new XAttribute("type", f.ValueType.Name), v == null ? null : new XAttribute("value", Format(v))));
                    }
                    x.Add(ex);
                }
                root.Add(x);
            }
            new XDocument(root).Save(path);
        }

        /// <summary>A readable picture of every element: its class and, per line, each state value, location and parameter.</summary>
        public static Dictionary<int, Dictionary<string, string>> Capture(Document doc)
        {
            Dictionary<int, Dictionary<string, string>> all = new Dictionary<int, Dictionary<string, string>>();
            foreach (Element e in doc.Elements)
            {
                Dictionary<string, string> d = new Dictionary<string, string>();
                d["class"] = e.GetType().Name + " '" + e.Name + "'";
                foreach (KeyValuePair<string, object> kv in e.State)
                {
                    Entity en = kv.Value as Entity;
                    d[kv.Key] = en == null ? Format(kv.Value) : string.Join("; ", en.Values.Select(v => v.Key + "=" + Format(v.Value)));
                }
                LocationPoint lp = e.Location as LocationPoint;
                if (lp != null) { d["location"] = Format(lp.Point); d["rotation"] = Format(lp.Rotation); }
                LocationCurve lc = e.Location as LocationCurve;
                if (lc != null) d["location"] = Format(lc.Curve.get_EndPoint(0)) + " - " + Format(lc.Curve.get_EndPoint(1));
                FamilyInstance fi = e as FamilyInstance;
                if (fi != null) d["facing"] = Format(fi.FacingOrientation);
                foreach (Parameter p in e.OwnParameters) d["parameter " + p.Definition.Name] = p.value == null ? "" : Format(p.value);
                all[e.Id.IntegerValue] = d;
            }
            return all;
        }

        /// <summary>The lines that tell what changed between two captures.</summary>
        public static List<string> Diff(Dictionary<int, Dictionary<string, string>> before, Dictionary<int, Dictionary<string, string>> after)
        {
            List<string> lines = new List<string>();
            foreach (int id in after.Keys.Where(k => !before.ContainsKey(k)).OrderBy(k => k)) lines.Add("added " + id + " " + after[id]["class"]);
            foreach (int id in before.Keys.Where(k => !after.ContainsKey(k)).OrderBy(k => k)) lines.Add("deleted " + id + " " + before[id]["class"]);
            foreach (int id in after.Keys.Where(before.ContainsKey).OrderBy(k => k))
                foreach (string key in after[id].Keys.Union(before[id].Keys))
                {
                    string old, now;
                    before[id].TryGetValue(key, out old);
                    after[id].TryGetValue(key, out now);
                    if (old != now) lines.Add("changed " + id + " " + key + ": " + (old ?? "(none)") + " -> " + (now ?? "(none)"));
                }
            return lines;
        }
    }
}
