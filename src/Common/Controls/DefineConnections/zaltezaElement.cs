/*
 * Wraps a Revit Element to read and write its parameters and location geometry, and offers static
 * helpers that find elements by class, by category or from the current selection. Each static
 * helper builds a throwaway wrapper around the element passed in and forwards to the matching
 * instance method, so no state is shared between calls. Parameter reads go through two private
 * converters keyed on the parameter's storage type: one returns a typed object, the other returns
 * display text. Most helpers catch exceptions and return null, "", false or 0 instead of throwing,
 * so callers must check those values rather than catch errors.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using PelreLia.Revit.BID.LorroZo.Common.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.DefineConnections
{
    public class zaltezaElement
    {
        private Element _element;

        /// <summary>
        /// Returns -1 for a null element, so callers get a sentinel instead of a
        /// NullReferenceException; otherwise it returns the integer id.
        /// </summary>
        public static int GetElementIdValue(Element Element)
        {
            if (Element == null)
                return -1;
            return Element.Id.IntegerValue;
        }

        /// <summary>
        /// Searches the document of the active UI document in the session that supplied
        /// commandData.
        /// </summary>
        public static HashSet<zaltezaElement> GetElementsByType(ExternalCommandData commandData, Type oType)
        {
            return GetElementsByType(commandData.Application.ActiveUIDocument.Document, oType);
        }

        /// <summary>
        /// Collects every element of the exact class given (e.g. typeof(Wall)) through an
        /// ElementClassFilter. zaltezaElement does not override Equals, so the set compares
        /// wrappers by reference and holds one new wrapper per collected element.
        /// </summary>
        public static HashSet<zaltezaElement> GetElementsByType(Document document, Type oType)
        {
            HashSet<zaltezaElement> listResult = new HashSet<zaltezaElement>();
            ElementClassFilter filter = new ElementClassFilter(oType);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            foreach (Element oElement in collector.WherePasses(filter))
            {
                listResult.Add(new zaltezaElement(oElement));
            }
            return listResult;
        }

        /// <summary>
        /// Wraps every element in the current selection; an empty selection gives an empty set.
        /// </summary>
        public static HashSet<zaltezaElement> GetElementsSelected(ExternalCommandData commandData)
        {
            HashSet<zaltezaElement> listResult = new HashSet<zaltezaElement>();
            foreach (Element element in commandData.Application.ActiveUIDocument.Selection.Elements)
            {
                listResult.Add(new zaltezaElement(element));
            }
            return listResult;
        }

        /// <summary>
        /// The loop returns on its first pass, so the result is the first selected element, or null
        /// when nothing is selected.
        /// </summary>
        public static Element GetElementSelected(ExternalCommandData commandData)
        {
            foreach (Element element in commandData.Application.ActiveUIDocument.Selection.Elements)
            {
                return element;
            }
            return null;
        }

        /// <summary>
        /// Like the other static wrappers below, this wraps the element for this one call and
        /// forwards to the instance method. oElement must not be null here, because the instance
        /// method calls get_Parameter on it without a check.
        /// </summary>
        public static object GetParameterValue(Element oElement, BuiltInParameter oBuiltInParameter)
        {
            zaltezaElement oMyElement = new zaltezaElement(oElement);
            return oMyElement.GetParameterValue(oBuiltInParameter);
        }

        public static object GetParameterValue(Element oElement, string paramName)
        {
            zaltezaElement oMyElement = new zaltezaElement(oElement);
            return oMyElement.GetParameterValue(paramName);
        }

        /// <summary>
        /// Only a parameter stored as ElementId yields an element, looked up in the owning
        /// element's document. Any other storage type, a missing parameter, an id with no element,
        /// or any exception gives null.
        /// </summary>
        public static Element GetParameterValueAsElement(Element oElement, BuiltInParameter oBuiltInParameter)
        {
            try
            {
                zaltezaElement oMyElement = new zaltezaElement(oElement);
                object oResult = oMyElement.GetParameterValue(oBuiltInParameter);
                if (oResult is ElementId)
                {
                    ElementId oElementId = oResult as ElementId;
                    Element oSysElement = oElement.Document.GetElement(oElementId);
                    return oSysElement;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// A missing parameter gives "" rather than null; the Nullable variants are the ones that
        /// tell a missing parameter apart from an empty value.
        /// </summary>
        public static string GetParameterValueString(Element oElement, string ParameterName)
        {
            zaltezaElement oMyElement = new zaltezaElement(oElement);
            return oMyElement.GetParameterValueString(ParameterName);
        }

        public static string GetParameterValueString(Element oElement, BuiltInParameter oBuiltInParameter)
        {
            zaltezaElement oMyElement = new zaltezaElement(oElement);
            return oMyElement.GetParameterValueString(oBuiltInParameter);
        }

        public static string GetParameterValueStringNullable(Element oElement, BuiltInParameter oBuiltInParameter)
        {
            zaltezaElement oMyElement = new zaltezaElement(oElement);
            return oMyElement.GetParameterValueStringNullable(oBuiltInParameter);
        }

        public static string GetParameterValueStringNullable(Element oElement, string paramName)
        {
            zaltezaElement oMyElement = new zaltezaElement(oElement);
            return oMyElement.GetParameterValueStringNullable(paramName);
        }

        public static bool SetParameterValue(Element oElement, BuiltInParameter oBuiltInParameter, object value)
        {
            zaltezaElement oMyElement = new zaltezaElement(oElement);
            return oMyElement.SetParameterValue(oBuiltInParameter, value);
        }

        public static bool SetParameterValue(Element oElement, string parameterName, object value)
        {
            zaltezaElement oMyElement = new zaltezaElement(oElement);
            return oMyElement.SetParameterValue(parameterName, value);
        }

        /// <summary>
        /// Returns null when the element has no curve-based location, e.g. a point-located family
        /// instance.
        /// </summary>
        public static Curve GetLocationCurveCurve(Element element)
        {
            zaltezaElement oMyElement = new zaltezaElement(element);
            return oMyElement.GetLocationCurveCurve();
        }

        public static XYZ GetLocationLineVector(Element element)
        {
            try
            {
                zaltezaElement oMyElement = new zaltezaElement(element);
                Curve xCurve = oMyElement.GetLocationCurveCurve();
                if (xCurve is Line)
                {
                    // Gives the direction from the start point to the end point, scaled to unit
                    // length: a line from (0,0,0) to (3,4,0) gives (0.6,0.8,0). Curves other than
                    // Line, such as arcs, and any exception give null.
                    XYZ oXYZ = (xCurve.get_EndPoint(1) - xCurve.get_EndPoint(0)).Normalize();
                    return oXYZ;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Both filters must pass: e.g. typeof(FamilyInstance) with BuiltInCategory.OST_Doors keeps
        /// only door instances.
        /// </summary>
        public static HashSet<zaltezaElement> GetElementsByTypeAndCategory(Document document, Type oType, BuiltInCategory oBuiltInCategory)
        {
            HashSet<zaltezaElement> listResult = new HashSet<zaltezaElement>();
            ElementClassFilter filter1 = new ElementClassFilter(oType);
            ElementCategoryFilter filter2 = new ElementCategoryFilter(oBuiltInCategory);
            LogicalAndFilter filter = new LogicalAndFilter(filter1, filter2);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            foreach (Element oElement in collector.WherePasses(filter))
            {
                listResult.Add(new zaltezaElement(oElement));
            }
            return listResult;
        }

        public static object GetParameterValueInstaceOrType(Element oElement, string ParameterName)
        {
            zaltezaElement oMyElement = new zaltezaElement(oElement);
            return oMyElement.GetParameterValueInstaceOrType(ParameterName);
        }

        public static double? GetParameterValueAsDouble(Element oElement, string paramName)
        {
            try
            {
                zaltezaElement oMyElement = new zaltezaElement(oElement);
                object oResult = oMyElement.GetParameterValue(paramName);
                if (oResult == null)
                    return null;
                else
                {
                    var doubleValue = Convert.ToDouble(oResult);
                    return doubleValue;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public static double? GetParameterValueAsDouble(Element oElement, BuiltInParameter param)
        {
            try
            {
                zaltezaElement oMyElement = new zaltezaElement(oElement);
                object oResult = oMyElement.GetParameterValue( param);
                if (oResult == null)
                    return null;
                else
                {
                    var doubleValue = Convert.ToDouble(oResult);
                    return doubleValue;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// A missing parameter, an unconvertible value such as an ElementId, or any exception all
        /// give false, so false cannot tell "No" from "not found". Integers convert as non-zero is
        /// true, so 2 gives true.
        /// </summary>
        public static bool GetParameterValueAsBoolean(Element oElement, BuiltInParameter param)
        {
            try
            {
                zaltezaElement oMyElement = new zaltezaElement(oElement);
                object oResult = oMyElement.GetParameterValue(param);
                if (oResult == null)
                    return false;
                else
                {
                    var boolValue = Convert.ToBoolean(oResult);
                    return boolValue;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
        public static bool GetParameterValueAsBoolean(Element oElement, string name)
        {
            try
            {
                zaltezaElement oMyElement = new zaltezaElement(oElement);
                object oResult = oMyElement.GetParameterValue(name);
                if (oResult == null)
                    return false;
                else
                {
                    var boolValue = Convert.ToBoolean(oResult);
                    return boolValue;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Unlike the plain Boolean version, a missing parameter gives null here, but a conversion
        /// failure still lands in the catch and returns false.
        /// </summary>
        public static bool? GetParameterValueAsBooleanNullable(Element oElement, string name)
        {
            try
            {
                zaltezaElement oMyElement = new zaltezaElement(oElement);
                object oResult = oMyElement.GetParameterValue(name);
                if (oResult == null)                
                    return null;
                var boolValue = Convert.ToBoolean(oResult);
                return boolValue;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Uses the same conversion as GetParameterValueAsDouble, but a missing parameter or a
        /// failure collapses to 0, which cannot be told apart from a stored zero.
        /// </summary>
        public static double GetParameterValueAsDoubleNotNullable(Element oElement, string paramName)
        {
            try
            {
                zaltezaElement oMyElement = new zaltezaElement(oElement);
                object oResult = oMyElement.GetParameterValue(paramName);
                if (oResult == null)
                    return 0;
                else
                {
                    var doubleValue = Convert.ToDouble(oResult);
                    return doubleValue;
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }
        public static double GetParameterValueAsDoubleNotNullable(Element oElement, BuiltInParameter param)
        {
            try
            {
                zaltezaElement oMyElement = new zaltezaElement(oElement);
                object oResult = oMyElement.GetParameterValue(param);
                if (oResult == null)
                    return 0;
                else
                {
                    var doubleValue = Convert.ToDouble(oResult);
                    return doubleValue;
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Returns null when the wrapped element is not a FamilyInstance, including when no element
        /// is wrapped.
        /// </summary>
        public FamilyInstance GetElementAsFamilyInstance()
        {
            FamilyInstance result=null;

            if (_element is FamilyInstance)
                result = _element as FamilyInstance;

            return result;
        }

        /// <summary>
        /// Leaves _element null. ElementIdValue, GetElementAsFamilyInstance and GetGridCurve handle
        /// that, while the parameter and location members dereference it.
        /// </summary>
        public zaltezaElement()
        {
        }

        public zaltezaElement(Element oElement)
        {
            _element = oElement;
        }

        public Element Element
        {
            get { return _element; }
        }

        public int ElementIdValue
        {
            get
            {
                if (_element == null)
                    return -1;
                return _element.Id.IntegerValue;
            }
        }

        /// <summary>
        /// Returns the curve only for a curve-based location such as a wall's; a point location, no
        /// location or a null curve gives null.
        /// </summary>
        public Curve GetLocationCurveCurve()
        {
            if (_element.Location != null)
                if (_element.Location is LocationCurve)
                {
                    LocationCurve oLocationCurve = _element.Location as LocationCurve;
                    if (oLocationCurve.Curve != null)
                        return oLocationCurve.Curve;
                }
            return null;
        }

        /// <summary>
        /// Counterpart for point-based locations: returns the insertion point, or null for a curve
        /// location or no location.
        /// </summary>
        public XYZ GetLocationPointPoint()
        {
            if (_element.Location != null)
                if (_element.Location is LocationPoint)
                {
                    LocationPoint oLocationPoint = _element.Location as LocationPoint;
                    if (oLocationPoint.Point != null)
                        return oLocationPoint.Point;
                }
            return null;
        }

        public object GetParameterValue(BuiltInParameter oBuiltInParameter)
        {
            // get_Parameter returns null when the element lacks this built-in parameter, and that
            // null is passed straight back to the caller.
            Parameter oParam = _element.get_Parameter(oBuiltInParameter);
            if (oParam == null)
                return null;
            return GetParameterValue(oParam);
        }

        public object GetParameterValue(string ParameterName)
        {
            // A name with no matching parameter on the instance gives null.
            Parameter oParam = _element.get_Parameter(ParameterName);

            if (oParam == null)
                return null;
            return GetParameterValue(oParam);
        }

        /// <summary>
        /// Maps the storage type to a boxed .NET value: integers stay int, doubles come back in
        /// Revit's internal units without display formatting, strings are returned as AsString
        /// gives them, and ids come back as ElementId.
        /// </summary>
        private object GetParameterValue(Parameter p)
        {
            try
            {
                switch (p.StorageType)
                {
                    case (StorageType.Integer):
                        // Yes/No parameters are stored as integers; only 1 maps to true, so 0 or
                        // any other value gives false.
                        if (p.Definition.ParameterType == ParameterType.YesNo)
                        {
                            if (p.AsInteger() == 1)
                                return true;
                            else
                                return false;
                        }
                        return p.AsInteger();
                    case (StorageType.Double):
                        // Returns the raw value in Revit internal units (feet for lengths), unlike
                        // the string converter, which formats with AsValueString.
                        return p.AsDouble();
                    case (StorageType.String):
                        return p.AsString();
                    case (StorageType.ElementId):
                        return p.AsElementId();
                }
            }
            catch (Exception)
            {
            }
            // Reached for StorageType.None, which no case handles, and after any exception.
            return null;
        }

        public string GetParameterValueString(string ParameterName)
        {
            Parameter oParam = _element.get_Parameter(ParameterName);
            if (oParam == null)
                return "";
            return GetParameterValueString(oParam);
        }

        public string GetParameterValueString(BuiltInParameter oBuiltIn)
        {
            Parameter oParam = _element.get_Parameter(oBuiltIn);
            if (oParam == null)
                return "";
            return GetParameterValueString(oParam);
        }

        /// <summary>
        /// Returns null only when the parameter is missing; an existing parameter whose value
        /// cannot be read still gives "" from the converter.
        /// </summary>
        public string GetParameterValueStringNullable(BuiltInParameter oBuiltIn)
        {
            Parameter oParam = _element.get_Parameter(oBuiltIn);
            if (oParam == null)
                return null;
            return GetParameterValueString(oParam);            
        }

        public string GetParameterValueStringNullable(string paramName)
        {
            Parameter oParam = _element.get_Parameter(paramName);
            if (oParam == null)
                return null;
            return GetParameterValueString(oParam);
        }

        /// <summary>
        /// Produces display text per storage type: Yes/No as "True" or "False", integers as decimal
        /// text, doubles through AsValueString so the text follows the document's unit formatting,
        /// strings as stored, and ids as the referenced element's Name.
        /// </summary>
        private string GetParameterValueString(Parameter p)
        {
            try
            {
                switch (p.StorageType)
                {
                    case (StorageType.Integer):
                        if (p.Definition.ParameterType == ParameterType.YesNo)
                        {
                            if (p.AsInteger() == 1)
                                return Convert.ToString(true);
                            else
                                return Convert.ToString(false);
                        }
                        return Convert.ToString(p.AsInteger());
                    case (StorageType.Double):
                        return p.AsValueString();
                    case (StorageType.String):
                        return p.AsString();
                    case (StorageType.ElementId):
                        // Rebuilds the id from its integer value before looking it up; an id with
                        // no element, or an element with a null name, gives "".
                        ElementId oElementId = new ElementId(p.AsElementId().IntegerValue);
                        Element oSysElement = p.Element.Document.GetElement(oElementId);
                        if (oSysElement == null)
                            return "";
                        if (oSysElement.Name == null)
                            return "";
                        return oSysElement.Name;
                }
            }
            catch (Exception)
            {
            }
            // Returns "" for StorageType.None or after any exception.
            return "";
        }

        /// <summary>
        /// Writes the value according to the parameter's storage type and returns the result of
        /// Set. A null parameter, StorageType.None or any exception gives false. Set changes the
        /// document, so callers need an open transaction; without one the call throws and this
        /// method returns false.
        /// </summary>
        private bool SetParameterValue(Parameter p, object value)
        {
            try
            {
                if (p != null)
                {
                    if (p.StorageType == StorageType.Integer)
                        if (p.Definition.ParameterType == ParameterType.YesNo)
                        {
                            // Convert.ToBoolean accepts a bool, a non-zero number or the strings
                            // "True" and "False", so 1, true and "true" all store 1.
                            bool bl = Convert.ToBoolean(value);
                            if (bl)
                                return p.Set(1);
                            else
                                return p.Set(0);
                        }
                        else
                            return p.Set((int)value);
                    // The casts here and above are unboxing casts: a plain integer parameter needs
                    // a boxed int and a double parameter needs a boxed double. Passing the int 5
                    // to a double parameter therefore throws and returns false rather than
                    // converting.
                    if (p.StorageType == StorageType.Double)
                        return p.Set((double)value);
                    // ElementId parameters take an ElementId directly, or a boxed int that is
                    // wrapped in a new ElementId.
                    if (p.StorageType == StorageType.ElementId)
                        return p.Set(value is ElementId ? (ElementId)value : new ElementId((int)value));
                    if (p.StorageType == StorageType.String)
                        return p.Set((string)value);
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A missing parameter gives false without touching the document.
        /// </summary>
        public bool SetParameterValue(BuiltInParameter oBuiltInParameter, object value)
        {
            Parameter oParam = _element.get_Parameter(oBuiltInParameter);
            if (oParam == null)
                return false;
            return SetParameterValue(oParam, value);
        }

        public bool SetParameterValue(string parameterName, object value)
        {
            Parameter oParam = _element.get_Parameter(parameterName);
            if (oParam == null)
                return false;
            return SetParameterValue(oParam, value);
        }

        /// <summary>
        /// Reads the instance parameter first and falls back to the element's type only when the
        /// instance has no such parameter or its value came back null. The type element comes from
        /// MyElement.GetObjectTypeAsElement. When that is null, the null instance result is
        /// returned; when the type lacks the parameter, the result is also null.
        /// </summary>
        public object GetParameterValueInstaceOrType(string ParameterName)
        {
            try
            {
                object oResult = null;

                Parameter parameter = _element.get_Parameter(ParameterName);
                if (parameter != null)
                    oResult = GetParameterValue(parameter);

                if (oResult == null)
                {
                    Element elemType = MyElement.GetObjectTypeAsElement(_element);
                    if (elemType != null)
                    {
                        Parameter parameterType = elemType.get_Parameter(ParameterName);
                        if (parameterType == null)
                            return null;
                        oResult = GetParameterValue(parameterType);
                    }
                }
                return oResult;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Only a Grid yields its curve; any other element, or a grid whose Curve is null, gives
        /// null.
        /// </summary>
        public Curve GetGridCurve()
        {
            if (_element is Grid)
            {
                Grid oGrid = _element as Grid;
                if (oGrid.Curve != null)
                {
                    return oGrid.Curve;
                }
            }
            return null;
        }
    }
}
