// Stand-in of the CAD host's API (Autodesk.Revit.DB) for insert by rule: a type's preview image (a
// blank bitmap of the asked size), a type's own Type Name, Family Name and Family (derived), and the Elevation (INSTANCE_ELEVATION_PARAM) of an instance hosted
// by a wall: its height above its level when placed, kept as a value of its own.
using System.Collections.Generic;
using System.Drawing;

namespace Autodesk.Revit.DB
{
    public partial class ElementType
    {
        public Bitmap GetPreviewImage(Size size) { return new Bitmap(size.Width, size.Height); }

        internal override IEnumerable<Parameter> DerivedParameters()
        {
            foreach (Parameter p in base.DerivedParameters()) yield return p;
            FamilySymbol symbol = this as FamilySymbol;
            string familyName = symbol != null && symbol.Family != null ? symbol.Family.Name : Get<string>("familyName") ?? "";
            yield return Parameter.Derived(this, "Type Name", BuiltInParameter.ALL_MODEL_TYPE_NAME, () => Name);
            yield return Parameter.Derived(this, "Family Name", BuiltInParameter.ALL_MODEL_FAMILY_NAME, () => familyName);
            yield return Parameter.Derived(this, "Family", BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM, () => familyName);
        }
    }

    public partial class Document
    {
        internal void AddHostedInstanceParameters(FamilyInstance fi)
        {
            Level level = GetElement(fi.LevelId) as Level;
            LocationPoint lp = fi.Location as LocationPoint;
            Parameter elevation = new Parameter(fi, new InternalDefinition { Name = "Elevation", ParameterType = ParameterType.Length, BuiltInParameter = BuiltInParameter.INSTANCE_ELEVATION_PARAM }, StorageType.Double, BuiltInParameter.INSTANCE_ELEVATION_PARAM);
            elevation.value = (lp == null ? 0 : lp.Point.Z) - (level == null ? 0 : level.Elevation);
            fi.OwnParameters.Add(elevation);
        }
    }
}
