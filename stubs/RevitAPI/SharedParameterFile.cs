// Stand-in of the CAD host's API (Autodesk.Revit.DB): the shared-parameter text file (read and
// written in the host's tab-separated layout) and the document's parameter bindings. Binding a
// definition adds the parameter to every element of the binding's categories: instances for an
// instance binding, types for a type binding.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Autodesk.Revit.DB
{
    public class DefinitionFile : APIObject
    {
        internal readonly List<DefinitionGroup> GroupList = new List<DefinitionGroup>();

        internal DefinitionFile(string filename) { Filename = filename; Groups = new DefinitionGroups(this); }

        public string Filename { get; private set; }
        public DefinitionGroups Groups { get; private set; }

        /// <summary>Reads the file; null when it does not exist.</summary>
        internal static DefinitionFile Open(string filename)
        {
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename)) return null;
            DefinitionFile file = new DefinitionFile(filename);
            Dictionary<string, DefinitionGroup> byId = new Dictionary<string, DefinitionGroup>();
            foreach (string line in File.ReadAllLines(filename))
            {
                string[] f = line.Split('\t');
                if (f[0] == "GROUP" && f.Length >= 3)
                {
                    DefinitionGroup g = new DefinitionGroup(file, f[2]);
                    byId[f[1]] = g;
                    file.GroupList.Add(g);
                }
                else if (f[0] == "PARAM" && f.Length >= 7 && byId.ContainsKey(f[5]))
                {
                    DefinitionGroup g = byId[f[5]];
                    g.Definitions.Items.Add(new ExternalDefinition
                    {
                        GUID = new Guid(f[1]), Name = f[2], ParameterType = TypeOf(f[3]), Visible = f[6] == "1", OwnerGroup = g,
                        Description = f.Length > 7 ? f[7] : "",
                    });
                }
            }
            return file;
        }

        private static ParameterType TypeOf(string dataType)
        {
            foreach (ParameterType t in Enum.GetValues(typeof(ParameterType))) if (t.ToString().ToUpperInvariant() == dataType) return t;
            return ParameterType.Text;
        }

        internal void Write()
        {
            StringBuilder s = new StringBuilder();
            s.Append("# This is a shared parameter file.\r\n# Do not edit manually.\r\n*META\tVERSION\tMINVERSION\r\nMETA\t2\t1\r\n*GROUP\tID\tNAME\r\n");
            for (int i = 0; i < GroupList.Count; i++) s.Append("GROUP\t" + (i + 1) + "\t" + GroupList[i].Name + "\r\n");
            s.Append("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\r\n");
            for (int i = 0; i < GroupList.Count; i++)
                foreach (ExternalDefinition d in GroupList[i].Definitions.Items)
                    s.Append("PARAM\t" + d.GUID + "\t" + d.Name + "\t" + d.ParameterType.ToString().ToUpperInvariant() + "\t\t" + (i + 1) + "\t" + (d.Visible ? "1" : "0") + "\t" + d.Description + "\r\n");
            File.WriteAllText(Filename, s.ToString());
        }
    }

    public class DefinitionGroups : APIObject, IEnumerable<DefinitionGroup>
    {
        private readonly DefinitionFile file;
        internal DefinitionGroups(DefinitionFile file) { this.file = file; }

        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public DefinitionGroup this[string name] { get { return file.GroupList.FirstOrDefault(g => g.Name == name); } }
        public DefinitionGroup get_Item(string name) { return this[name]; }
        public int Size { get { return file.GroupList.Count; } }
        public bool IsEmpty { get { return file.GroupList.Count == 0; } }

        public DefinitionGroup Create(string name)
        {
            if (this[name] != null) throw new Autodesk.Revit.Exceptions.ArgumentException("The group already exists.");
            DefinitionGroup g = new DefinitionGroup(file, name);
            file.GroupList.Add(g);
            file.Write();
            return g;
        }

        public IEnumerator<DefinitionGroup> GetEnumerator() { return file.GroupList.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial class DefinitionGroup
    {
        internal DefinitionGroup(DefinitionFile file, string name) { Name = name; Definitions = new Definitions(file, this); }
        public Definitions Definitions { get; private set; }
    }

    public class Definitions : APIObject, IEnumerable<Definition>
    {
        private readonly DefinitionFile file;
        private readonly DefinitionGroup group;
        internal readonly List<Definition> Items = new List<Definition>();

        internal Definitions(DefinitionFile file, DefinitionGroup group) { this.file = file; this.group = group; }

        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public Definition this[string name] { get { return Items.FirstOrDefault(d => d.Name == name); } }
        public Definition get_Item(string name) { return this[name]; }
        public int Size { get { return Items.Count; } }
        public bool IsEmpty { get { return Items.Count == 0; } }
        public bool Contains(Definition d) { return Items.Contains(d); }

        public Definition Create(string name, ParameterType type) { return Create(name, type, true); }

        public Definition Create(string name, ParameterType type, bool visible)
        {
            if (this[name] != null) throw new Autodesk.Revit.Exceptions.ArgumentException("The definition already exists.");
            ExternalDefinition d = new ExternalDefinition { Name = name, ParameterType = type, Visible = visible, GUID = Guid.NewGuid(), OwnerGroup = group, Description = "" };
            Items.Add(d);
            file.Write();
            return d;
        }

        public IEnumerator<Definition> GetEnumerator() { return Items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public abstract class Binding : APIObject { }

    public abstract class ElementBinding : Binding
    {
        protected ElementBinding() { Categories = new CategorySet(); }
        protected ElementBinding(CategorySet categories) { Categories = categories; }
        public CategorySet Categories { get; set; }
    }

    public class InstanceBinding : ElementBinding
    {
        public InstanceBinding() { }
        public InstanceBinding(CategorySet categories) : base(categories) { }
    }

    public class TypeBinding : ElementBinding
    {
        public TypeBinding() { }
        public TypeBinding(CategorySet categories) : base(categories) { }
    }

    /// <summary>The bound definitions of a document, in the order they were bound.</summary>
    public class BindingMap : APIObject
    {
        private readonly Document document;
        internal List<Tuple<Definition, ElementBinding, BuiltInParameterGroup>> Items = new List<Tuple<Definition, ElementBinding, BuiltInParameterGroup>>();

        internal BindingMap(Document document) { this.document = document; }

        public int Size { get { return Items.Count; } }
        public bool IsEmpty { get { return Items.Count == 0; } }
        public bool Contains(Definition key) { return Items.Any(i => Same(i.Item1, key)); }
        public Binding get_Item(Definition key) { return Items.Where(i => Same(i.Item1, key)).Select(i => i.Item2).FirstOrDefault(); }
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public Binding this[Definition key] { get { return get_Item(key); } }

        private static bool Same(Definition a, Definition b)
        {
            ExternalDefinition ea = a as ExternalDefinition, eb = b as ExternalDefinition;
            return ea != null && eb != null ? ea.GUID == eb.GUID : a.Name == b.Name;
        }

        public bool Insert(Definition key, Binding item) { return Insert(key, item, BuiltInParameterGroup.INVALID); }

        /// <summary>Binds the definition; false when it is bound already.</summary>
        public bool Insert(Definition key, Binding item, BuiltInParameterGroup group)
        {
            document.CheckModifiable();
            if (Contains(key)) return false;
            Items.Add(Tuple.Create(key, (ElementBinding)item, group));
            document.ApplyBinding(key, (ElementBinding)item, group);
            return true;
        }

        public bool ReInsert(Definition key, Binding item) { return ReInsert(key, item, BuiltInParameterGroup.INVALID); }

        /// <summary>Replaces the binding of a bound definition (or binds it); the parameter is added to the elements of new categories.</summary>
        public bool ReInsert(Definition key, Binding item, BuiltInParameterGroup group)
        {
            document.CheckModifiable();
            int i = Items.FindIndex(t => Same(t.Item1, key));
            if (i >= 0) { group = group == BuiltInParameterGroup.INVALID ? Items[i].Item3 : group; Items[i] = Tuple.Create(Items[i].Item1, (ElementBinding)item, group); }
            else Items.Add(Tuple.Create(key, (ElementBinding)item, group));
            document.ApplyBinding(i >= 0 ? Items[i].Item1 : key, (ElementBinding)item, group);
            return true;
        }

        public bool Remove(Definition key)
        {
            document.CheckModifiable();
            return Items.RemoveAll(i => Same(i.Item1, key)) > 0;
        }

        public DefinitionBindingMapIterator ForwardIterator() { return new DefinitionBindingMapIterator(Items.ToList()); }
    }

    public class DefinitionBindingMapIterator : APIObject
    {
        private readonly List<Tuple<Definition, ElementBinding, BuiltInParameterGroup>> items;
        private int index = -1;
        internal DefinitionBindingMapIterator(List<Tuple<Definition, ElementBinding, BuiltInParameterGroup>> items) { this.items = items; }
        public bool MoveNext() { index++; return index < items.Count; }
        public void Reset() { index = -1; }
        public Definition Key { get { return items[index].Item1; } }
        public object Current { get { return items[index].Item2; } }
    }

    public partial class Document
    {
        private BindingMap bindings;
        public BindingMap ParameterBindings { get { return bindings ?? (bindings = new BindingMap(this)); } }

        /// <summary>Adds the bound parameter to the elements of the binding's categories that lack it.</summary>
        internal void ApplyBinding(Definition definition, ElementBinding binding, BuiltInParameterGroup group)
        {
            ExternalDefinition ext = definition as ExternalDefinition;
            if (ext != null) ext.ParameterGroup = group;
            foreach (Element e in Elements)
            {
                ElementId c = e.Get<ElementId>("category");
                if (c == null || !binding.Categories.Cast<Category>().Any(k => k.Id == c)) continue;
                if ((binding is TypeBinding) != (e is ElementType)) continue;
                if (e.OwnParameters.Any(p => p.Definition.Name == definition.Name)) continue;
                ParameterType t = definition.ParameterType;
                StorageType s = t == ParameterType.Text || t == ParameterType.URL ? StorageType.String
                    : t == ParameterType.Integer || t == ParameterType.YesNo ? StorageType.Integer
                    : t == ParameterType.Material ? StorageType.ElementId : StorageType.Double;
                e.OwnParameters.Add(new Parameter(e, definition, s, BuiltInParameter.INVALID));
            }
        }
    }
}
