// Stand-in of the CAD host's API (Autodesk.Revit.DB): the family document and its family manager.
// A model is a family document when it holds its own family, <Element class="Family"
// familyDocument="true" category="..."/>. Its family parameters are elements of class
// FamilyParameterRecord (name, parameterType, parameterGroup, instance="true|false") and its types elements
// of class FamilyTypeRecord (name, and a <Parameter> per family parameter holding the type's
// value), so they load, save, roll back and show in the host's report like other elements.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        private FamilyManager familyManager;

        /// <summary>The family manager of a family document; null in a project.</summary>
        public FamilyManager FamilyManager
        {
            get
            {
                if (!Elements.OfType<Family>().Any(f => f.Get<bool>("familyDocument"))) return null;
                return familyManager ?? (familyManager = new FamilyManager(this));
            }
        }
    }

    internal class FamilyTypeRecord : Element { }

    internal class FamilyParameterRecord : Element { }

    public class FamilyParameter : APIObject
    {
        internal readonly FamilyParameterRecord Record;

        internal FamilyParameter(FamilyParameterRecord record)
        {
            Record = record;
            Definition = new InternalDefinition
            {
                Name = record.Name,
                ParameterType = (ParameterType)Enum.Parse(typeof(ParameterType), record.Get<string>("parameterType") ?? "Number"),
                ParameterGroup = (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), record.Get<string>("parameterGroup") ?? "INVALID"),
            };
        }

        public Definition Definition { get; private set; }
        public bool IsInstance { get { return Record.Get<bool>("instance"); } }

        public StorageType StorageType
        {
            get
            {
                ParameterType t = Definition.ParameterType;
                return t == ParameterType.Text || t == ParameterType.URL ? StorageType.String
                    : t == ParameterType.Integer || t == ParameterType.YesNo ? StorageType.Integer : StorageType.Double;
            }
        }
    }

    public class FamilyType : APIObject
    {
        internal readonly FamilyTypeRecord Record;
        internal FamilyType(FamilyTypeRecord record) { Record = record; }

        public string Name { get { return Record.Name; } }

        /// <summary>The type's value of the parameter; null when it has none.</summary>
        public double? AsDouble(FamilyParameter familyParameter)
        {
            Parameter p = Record.OwnParameters.FirstOrDefault(o => o.Definition.Name == familyParameter.Definition.Name);
            return p == null || !(p.value is double) ? (double?)null : (double)p.value;
        }

        public override bool Equals(object obj) { FamilyType o = obj as FamilyType; return o != null && o.Record == Record; }
        public override int GetHashCode() { return Record.Id.IntegerValue; }
    }

    public class FamilyTypeSet : APIObject, IEnumerable<FamilyType>
    {
        private readonly List<FamilyType> items;
        internal FamilyTypeSet(IEnumerable<FamilyType> items) { this.items = items.ToList(); }
        public int Size { get { return items.Count; } }
        public bool IsEmpty { get { return items.Count == 0; } }
        public IEnumerator<FamilyType> GetEnumerator() { return items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>The types and parameters of a family document; values are read and set on the current type.</summary>
    public class FamilyManager : APIObject
    {
        private readonly Document document;
        private FamilyType currentType;

        internal FamilyManager(Document document) { this.document = document; }

        public FamilyTypeSet Types { get { return new FamilyTypeSet(document.Elements.OfType<FamilyTypeRecord>().Select(r => new FamilyType(r))); } }

        /// <summary>The type that values are set on; at first the first type.</summary>
        public FamilyType CurrentType
        {
            get { return currentType ?? Types.FirstOrDefault(); }
            set { currentType = value; }
        }

        public FamilyParameter get_Parameter(string name)
        {
            FamilyParameterRecord record = document.Elements.OfType<FamilyParameterRecord>().FirstOrDefault(r => r.Name == name);
            return record == null ? null : new FamilyParameter(record);
        }

        public FamilyParameter AddParameter(string parameterName, BuiltInParameterGroup parameterGroup, ParameterType parameterType, bool isInstance)
        {
            if (get_Parameter(parameterName) != null) throw new Autodesk.Revit.Exceptions.ArgumentException("The parameter " + parameterName + " already exists.");
            FamilyParameterRecord record = document.New(new FamilyParameterRecord());
            record.Put("name", parameterName);
            record.Put("parameterType", parameterType.ToString());
            record.Put("parameterGroup", parameterGroup.ToString());
            record.Put("instance", isInstance);
            return new FamilyParameter(record);
        }

        /// <summary>Sets the value of the parameter for the current type.</summary>
        public void Set(FamilyParameter familyParameter, double value)
        {
            if (familyParameter == null) throw new ArgumentNullException("familyParameter");
            document.CheckModifiable();
            FamilyTypeRecord type = CurrentType.Record;
            Parameter p = type.OwnParameters.FirstOrDefault(o => o.Definition.Name == familyParameter.Definition.Name);
            if (p == null)
            {
                p = new Parameter(type, familyParameter.Definition, familyParameter.StorageType, BuiltInParameter.INVALID);
                type.OwnParameters.Add(p);
            }
            p.value = value;
        }
    }
}
