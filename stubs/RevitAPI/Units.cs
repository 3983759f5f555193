// Stand-in of the CAD host's API (Autodesk.Revit.DB): the project's units. Lengths show in
// millimetres, areas in square metres, volumes in cubic metres, angles in degrees; the model may
// set another display unit for a unit type ("units": "UT_Length=DUT_METERS;...") and the rounding
// ("rounding": "UT_Length=0.1;..."). A model without a units element reads the default units;
// they become its element when an entity is stored on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FormatOptions : APIObject
    {
        public DisplayUnitType Units { get; set; }
        public double Rounding { get; set; }
        public double Accuracy { get { return Rounding; } set { Rounding = value; } }
    }

    public class ProjectUnit : Element
    {
        private static readonly Dictionary<UnitType, DisplayUnitType> Defaults = new Dictionary<UnitType, DisplayUnitType>
        {
            { UnitType.UT_Length, DisplayUnitType.DUT_MILLIMETERS },
            { UnitType.UT_Area, DisplayUnitType.DUT_SQUARE_METERS },
            { UnitType.UT_Volume, DisplayUnitType.DUT_CUBIC_METERS },
            { UnitType.UT_Angle, DisplayUnitType.DUT_DECIMAL_DEGREES },
            { UnitType.UT_Pipe_Size, DisplayUnitType.DUT_MILLIMETERS },
        };

        private string Setting(string key, UnitType unitType)
        {
            string all = Get<string>(key);
            if (string.IsNullOrEmpty(all)) return null;
            return all.Split(';').Select(p => p.Split('=')).Where(p => p.Length == 2 && p[0] == unitType.ToString()).Select(p => p[1]).FirstOrDefault();
        }

        public FormatOptions get_FormatOptions(UnitType unitType)
        {
            string units = Setting("units", unitType), rounding = Setting("rounding", unitType);
            DisplayUnitType d = DisplayUnitType.DUT_GENERAL;
            if (units != null) d = (DisplayUnitType)Enum.Parse(typeof(DisplayUnitType), units);
            else if (!Defaults.TryGetValue(unitType, out d)) d = DisplayUnitType.DUT_GENERAL;
            return new FormatOptions { Units = d, Rounding = rounding == null ? 0.01 : double.Parse(rounding, System.Globalization.CultureInfo.InvariantCulture) };
        }

        public FormatOptions GetFormatOptions(UnitType unitType) { return get_FormatOptions(unitType); }
    }

    public partial class Document
    {
        private ProjectUnit defaultUnits;

        /// <summary>The model's units element; a model without one uses the default units, which are not an element of it.</summary>
        public ProjectUnit ProjectUnit
        {
            get { return Elements.OfType<ProjectUnit>().FirstOrDefault() ?? defaultUnits ?? (defaultUnits = new ProjectUnit { doc = this }); }
        }

        /// <summary>Something stored on the default units makes them the model's units element, so it is saved and rolled back.</summary>
        internal void KeepDefaultUnits(Element e)
        {
            if (e != defaultUnits) return;
            defaultUnits = null;
            Add(e);
        }
    }
}
