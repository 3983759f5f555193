// Stand-in of the CAD host's API (Autodesk.Revit.DB): parameters and their definitions, and the
// unit conversions for the unit types the add-in uses. Values are kept in internal units (feet).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public abstract class Definition : APIObject
    {
        public string Name { get; internal set; }
        public ParameterType ParameterType { get; internal set; }
        public BuiltInParameterGroup ParameterGroup { get; internal set; } = BuiltInParameterGroup.INVALID;
    }

    public class InternalDefinition : Definition
    {
        public BuiltInParameter BuiltInParameter { get; internal set; }
    }

    public class ExternalDefinition : Definition
    {
        public Guid GUID { get; internal set; }
        public bool Visible { get; internal set; }
        public string Description { get; internal set; }
        public DefinitionGroup OwnerGroup { get; internal set; }
    }

    public partial class DefinitionGroup : APIObject
    {
        public string Name { get; internal set; }
    }

    public class Parameter : APIObject
    {
        internal Element owner;
        internal object value;
        internal Func<object> derived;
        internal bool readOnly;

        internal Parameter(Element owner, Definition definition, StorageType storage, BuiltInParameter builtIn)
        {
            this.owner = owner;
            Definition = definition;
            StorageType = storage;
            BuiltIn = builtIn;
            // Display units are fixed here by parameter type: millimetres for length, square
            // metres for area. Revit takes them from the document's unit settings.
            DisplayUnitType = definition.ParameterType == ParameterType.Length ? DisplayUnitType.DUT_MILLIMETERS
                : definition.ParameterType == ParameterType.Area ? DisplayUnitType.DUT_SQUARE_METERS : DisplayUnitType.DUT_GENERAL;
        }

        /// <summary>A read-only parameter whose value the host computes when it is read.</summary>
        internal static Parameter Derived(Element owner, string name, BuiltInParameter builtIn, Func<object> compute, ParameterType type = ParameterType.Text)
        {
            object sample = compute();
            StorageType storage = sample is double ? StorageType.Double : sample is int ? StorageType.Integer : sample is ElementId ? StorageType.ElementId : StorageType.String;
            Parameter p = new Parameter(owner, new InternalDefinition { Name = name, ParameterType = type, BuiltInParameter = builtIn }, storage, builtIn);
            p.derived = compute;
            p.readOnly = true;
            return p;
        }

        internal BuiltInParameter BuiltIn;
        public Definition Definition { get; private set; }
        public StorageType StorageType { get; private set; }
        public Element Element { get { return owner; } }
        public bool IsReadOnly { get { return readOnly; } }
        public bool IsShared { get { return Definition is ExternalDefinition; } }
        public Guid GUID { get { ExternalDefinition e = Definition as ExternalDefinition; if (e == null) throw new InvalidOperationException("The parameter is not shared."); return e.GUID; } }
        /// <summary>
        /// Here a parameter that is not built in gets an id hashed from its name. In Revit it is
        /// the id of the parameter's element in the document.
        /// </summary>
        public ElementId Id { get { return new ElementId(BuiltIn != BuiltInParameter.INVALID ? (int)BuiltIn : Math.Abs(Definition.Name.GetHashCode() % 1000000) + 1); } }
        public DisplayUnitType DisplayUnitType { get; internal set; }
        public bool HasValue { get { return Value != null; } }
        public bool UserModifiable { get { return !readOnly; } }

        internal object Value { get { return derived != null ? derived() : value; } }

        public double AsDouble() { object v = Value; return v is double ? (double)v : v is int ? (int)v : 0; }
        public int AsInteger() { object v = Value; return v is int ? (int)v : v is double ? (int)(double)v : 0; }
        public ElementId AsElementId() { return Value as ElementId ?? ElementId.InvalidElementId; }

        public string AsString()
        {
            object v = Value;
            if (StorageType == StorageType.String) return v as string;
            return null;
        }

        public string AsValueString()
        {
            object v = Value;
            switch (StorageType)
            {
                case StorageType.Double:
                    // Always three decimals at most in invariant culture here. Revit formats with
                    // the document's units and settings.
                    return UnitUtils.ConvertFromInternalUnits(AsDouble(), DisplayUnitType).ToString("0.###", CultureInfo.InvariantCulture);
                case StorageType.Integer:
                    return Definition.ParameterType == ParameterType.YesNo ? (AsInteger() != 0 ? "Yes" : "No") : AsInteger().ToString(CultureInfo.InvariantCulture);
                case StorageType.ElementId:
                    Element e = owner == null || owner.Document == null ? null : owner.Document.GetElement(AsElementId());
                    return e != null ? e.Name : (AsElementId().IntegerValue == -1 ? "" : AsElementId().ToString());
                default:
                    return v as string;
            }
        }

        private bool Store(object v)
        {
            if (readOnly) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter is read-only.");
            if (owner != null && owner.Document != null) owner.Document.CheckModifiable();
            value = v;
            return true;
        }

        public bool Set(double v) { if (StorageType != StorageType.Double) return false; return Store(v); }
        public bool Set(int v)
        {
            if (StorageType == StorageType.Double) return Store((double)v);
            if (StorageType != StorageType.Integer) return false;
            return Store(v);
        }
        public bool Set(string v) { if (StorageType != StorageType.String) return false; return Store(v); }
        public bool Set(ElementId v) { if (StorageType != StorageType.ElementId) return false; return Store(v); }

        /// <summary>Sets the value from text in display units.</summary>
        public bool SetValueString(string text)
        {
            double d;
            switch (StorageType)
            {
                case StorageType.Double:
                    // Only a plain invariant-culture number in the display unit is read here.
                    // Revit parses the text with the document's units.
                    if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return false;
                    return Set(UnitUtils.ConvertToInternalUnits(d, DisplayUnitType));
                case StorageType.Integer:
                    int i;
                    return int.TryParse(text, out i) && Set(i);
                case StorageType.String:
                    return Set(text);
            }
            return false;
        }

        public override string ToString() { return Definition.Name + "=" + AsValueString(); }
    }

    /// <summary>Conversions between internal units (feet, square and cubic feet) and display units.</summary>
    public static class UnitUtils
    {
        private static double Factor(DisplayUnitType unit)
        {
            switch (unit)
            {
                case DisplayUnitType.DUT_METERS: return 0.3048;
                case DisplayUnitType.DUT_CENTIMETERS: return 30.48;
                case DisplayUnitType.DUT_MILLIMETERS: return 304.8;
                case DisplayUnitType.DUT_SQUARE_METERS: return 0.09290304;
                case DisplayUnitType.DUT_CUBIC_METERS: return 0.028316846592;
                case DisplayUnitType.DUT_DECIMAL_DEGREES: return 180 / Math.PI;
                case DisplayUnitType.DUT_WATTS: return 0.09290304;
                case DisplayUnitType.DUT_LITERS_PER_SECOND: return 28.316846592;
                case DisplayUnitType.DUT_PASCALS: return 3.280839895;
                default: return 1;
            }
        }

        public static double ConvertFromInternalUnits(double value, DisplayUnitType unit)
        {
            if (unit == DisplayUnitType.DUT_CELSIUS) return value - 273.15;
            return value * Factor(unit);
        }

        public static double ConvertToInternalUnits(double value, DisplayUnitType unit)
        {
            if (unit == DisplayUnitType.DUT_CELSIUS) return value + 273.15;
            return value / Factor(unit);
        }

        public static double Convert(double value, DisplayUnitType from, DisplayUnitType to)
        {
            return ConvertFromInternalUnits(ConvertToInternalUnits(value, from), to);
        }
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class ApplicationException : System.ApplicationException
    {
        public ApplicationException() { }
        public ApplicationException(string message) : base(message) { }
    }

    public class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException() { }
        public InvalidOperationException(string message) : base(message) { }
    }

    public class ArgumentException : ApplicationException
    {
        public ArgumentException(string message) : base(message) { }
    }

    /// <summary>Thrown when the user cancels a pick (Esc).</summary>
    public class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException() { }
        public OperationCanceledException(string message) : base(message) { }
    }
}
