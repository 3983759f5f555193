/*
 * Wraps one Revit Element and reads its location, grid curve and parameter values in a forgiving
 * way, plus static helpers for centroids and the current selection. Most readers return null, -1,
 * an empty string or a default supplied by the caller instead of throwing when the element lacks
 * that location or parameter. Parameter reads go through two private converters keyed on
 * StorageType. One returns a typed object: bool for Yes/No, int, double, string or ElementId. The
 * other returns display text: "True"/"False" for Yes/No, Revit-formatted doubles, and referenced
 * elements by name. The class is marked obsolete in favour of ElementInfoCS.
 */
using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ac.Mui;


namespace PelreLia.Revit.BID.LorroZo.Common
{
    [Obsolete("Use ElementInfoCS.")]
    public class ManageElement
    {

        private Element _element;

        /// <summary>
        /// Leaves the element null; ElementIdValue then reports -1.
        /// </summary>
        public ManageElement()
        {
        }

        public ManageElement(Element oElement)
        {
            _element = oElement;
        }

        public Element Element
        {
            get
            {
                return _element;
            }
        }

        /// <summary>
        /// -1 when no element is wrapped, otherwise the element id's integer value.
        /// </summary>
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
        /// Geting Curve wich has location curbe 
        /// </summary>
        /// <returns>value of Revit.Curve type</returns>
        public Curve GetLocationCurveCurve()
        {
            LocationCurve oLocation;

            // Returns a curve only for elements located by a LocationCurve, such as walls;
            // point-located elements and elements without a location give null.
            if (_element.Location != null)
            {
                if (_element.Location is LocationCurve)
                {
                    oLocation = _element.Location as LocationCurve;
                    if (oLocation.Curve != null)
                    {
                        return oLocation.Curve;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Получение координат центра тяжести для элементов
        /// </summary>
        /// <param name="elements">Список элементов для прочитки</param>
        /// <returns>Словарь где элемент и к нему координаты центра тяжести</returns>
        public static Dictionary<Element, XYZ> GetLocationPointForGravityCenter(List<Element> elements, ref string logMessage)
        {

            // For each element, collects its solids, keeps the ones with real geometry, and
            // records a centroid only when exactly one solid is left; problems are appended to
            // logMessage instead of stopping the loop.
            try
            {
                //Определим класс возврата
                Dictionary<Element, XYZ> elementWithPoint = new Dictionary<Element, XYZ>();

                //Скупка солидов
                foreach (Element ele in elements)
                {
                    List<Solid> solids = MyGeometry.GetSolids(ele);

                    // solid filter for valid center
                    List<Solid> solidGood = new List<Solid>();
                    foreach (Solid solid in solids)
                    {
                        try
                        {
                            // Keeps solids with positive surface area and volume and at least one
                            // edge; a solid whose properties throw is dropped silently.
                            if (solid != null && solid.SurfaceArea > 0.0 && solid.Volume > 0.0 && solid.Edges != null && solid.Edges.Size > 0)
                            {
                                // solid good!!!!!
                                solidGood.Add(solid);
                            }
                        }
                        catch { }

                    }

                    // Exactly one valid solid is required. An element with zero valid solids, or
                    // with two or more, is logged and left out of the result.
                    if (solidGood != null && solidGood.Count == 1)
                    {
                        try
                        {
                            XYZ gravityCenterPoint = solidGood[0].ComputeCentroid();
                            if (gravityCenterPoint != null)
                            {
                                // An element listed twice keeps its first centroid.
                                if (!elementWithPoint.ContainsKey(ele))
                                    elementWithPoint.Add(ele, gravityCenterPoint);
                            }
                            else
                            {
                                // Each log entry is written as " - message;\n" with the element id
                                // and name filled in.
                                logMessage += " - " + string.Format(Localization.GetString("messageGravityCenterNotCalculated"), ele.Id.IntegerValue.ToString(), ele.Name) + ";\n";
                            }
                        }
                        catch (Exception ex)
                        {
                            logMessage += " - " + string.Format(Localization.GetString("messageErrorWhileCalculatingGravityCenter"), ele.Id.IntegerValue.ToString(), ele.Name, ex.Message) + ";\n";
                        }
                    }
                    else
                    {
                        if (solids == null)
                        {
                            logMessage += " - " + string.Format(Localization.GetString("messageElementWithoutSolids"), ele.Id.IntegerValue.ToString(), ele.Name) + ";\n";
                        }
                        else
                        {
                            // This message covers both the case where no solid passed the filter
                            // and the case where more than one did.
                            logMessage += " - " + string.Format(Localization.GetString("messageElementSolidCountToBig"), ele.Id.IntegerValue.ToString(), ele.Name) + ";\n";
                        }
                    }

                }

                return elementWithPoint;
            }
            catch (Exception ex)

            {

                // Any exception outside the per-element guards shows a message box, and the method
                // returns null, which discards the centroids already found.
                MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);

                return null;

            }
        }

        /// <summary>
        /// Get Location Point
        /// </summary>
        /// <returns></returns>
        public XYZ GetLocationPointPoint()
        {
            LocationPoint oLocation;

            // Returns a point only for elements located by a LocationPoint, such as point-placed
            // family instances; otherwise null.
            if (_element.Location != null)
            {
                if (_element.Location is LocationPoint)
                {
                    oLocation = _element.Location as LocationPoint;
                    if (oLocation.Point != null)
                    {
                        return oLocation.Point;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Geting parameter value with specific BuiltInParameter any it returning as integer
        /// </summary>
        /// <param name="oBuiltInParameter"></param>
        /// <returns></returns>
        public object GetParameterValue(BuiltInParameter oBuiltInParameter)
        {
            Parameter oParameter = _element.get_Parameter(oBuiltInParameter);

            // A missing parameter gives null, while a parameter that exists but cannot be read
            // also ends as null through the converter.
            if (oParameter == null)
            {
                return null;
            }
            else
            {
                return GetParameterValue(oParameter);
            }
        }

        public static object GetParameterValue(Element element, BuiltInParameter oBuiltInParameter)
        {
            Parameter oParameter = element.get_Parameter(oBuiltInParameter);

            if (oParameter == null)
            {
                return null;
            }
            else
            {
                return GetParameterValue(oParameter);
            }
        }

        /// <summary>
        /// Returns the parameter as an int only when the converter yields an Int32; anything else
        /// gives defaulValue.
        /// </summary>
        public static int GetParameterValueInteger(Element element, BuiltInParameter oBuiltInParameter, int defaulValue)
        {
            try
            {
                int retunValue = defaulValue;

                Parameter oParameter = element.get_Parameter(oBuiltInParameter);

                if (oParameter == null)
                {
                    return defaulValue;
                }
                else
                {
                    object oValue = GetParameterValue(oParameter);

                    // A Yes/No parameter comes back as bool and a length as double, so both return
                    // the default: Yes/No = 1 gives defaulValue, not 1. A null value throws on
                    // GetType and also falls through to the default.
                    if (oValue.GetType() == typeof(System.Int32))
                    {
                        retunValue = Convert.ToInt32(oValue);
                    }
                    return retunValue;
                }
            }
            catch {}
            return defaulValue;
        }

        public object GetParameterValue(string ParameterName)
        {
            try
            {
                // Looks the parameter up by name; any exception during the lookup or the read
                // yields null.
                Parameter oParameter = _element.get_Parameter(ParameterName);

                if (oParameter == null)
                {
                    return null;
                }
                else
                {
                    return GetParameterValue(oParameter);
                }
            }
            catch
            {
            }

            return null;
        }

        private static object GetParameterValue(Parameter p)
        {
            try
            {
                Autodesk.Revit.DB.StorageType storageType = p.StorageType;
                switch (storageType)
                {
                    case Autodesk.Revit.DB.StorageType.Integer:
                        // Yes/No parameters are stored as integers; 1 maps to true and every other
                        // value to false.
                        if (p.Definition.ParameterType == Autodesk.Revit.DB.ParameterType.YesNo)
                        {
                            if (p.AsInteger() == 1)
                                return true;
                            else
                                return false;
                        }
                        return p.AsInteger();
                    case Autodesk.Revit.DB.StorageType.Double:
                        // The raw double in Revit's internal units, for example feet for lengths,
                        // with no formatting.
                        return p.AsDouble();
                    case Autodesk.Revit.DB.StorageType.String:
                        return p.AsString();
                    case Autodesk.Revit.DB.StorageType.ElementId:
                        return p.AsElementId();
                }
            }
            catch (Exception)
            {
                // error accessing parameter value => ignored! 
            }

            // StorageType.None, or any failure while reading, yields null.
            return null;
        }
        public string GetParameterValueString(string ParameterName)
        {
            try
            {
                Parameter oParameter = _element.get_Parameter(ParameterName);

                if (oParameter == null)
                {
                    // The string readers return "" for a missing parameter and for a failed read
                    // alike.
                    return "";
                }
                else
                {
                    return GetParameterValueString(oParameter);
                }
            }
            catch
            {
            }

            return "";
        }

        public string GetParameterValueString(BuiltInParameter oBuiltIn)
        {
            try
            {
                Parameter oParameter = _element.get_Parameter(oBuiltIn);

                if (oParameter == null)
                {
                    return "";
                }
                else
                {
                    return GetParameterValueString(oParameter);
                }
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// Differs from the BuiltInParameter string reader only in returning null instead of ""
        /// when the parameter is missing or the lookup throws.
        /// </summary>
        public string GetParameterValueStringNullable(BuiltInParameter oBuiltIn)
        {
            try
            {
                Parameter oParameter = _element.get_Parameter(oBuiltIn);

                if (oParameter == null)
                {
                    return null;
                }
                else
                {
                    return GetParameterValueString(oParameter);
                }
            }
            catch
            {
            }

            return null;
        }
        public string GetParameterValueStringNullable(string paramName)
        {
            try
            {
                Parameter oParameter = _element.get_Parameter(paramName);

                if (oParameter == null)
                {
                    return null;
                }
                else
                {
                    return GetParameterValueString(oParameter);
                }
            }
            catch
            {
            }

            return null;
        }
        private string GetParameterValueString(Parameter p)
        {
            try
            {
                Autodesk.Revit.DB.StorageType storageType = p.StorageType;
                switch (storageType)
                {
                    case Autodesk.Revit.DB.StorageType.Integer:
                        if (p.Definition.ParameterType == Autodesk.Revit.DB.ParameterType.YesNo)
                        {
                            //Для YesNo элементов интересно иметь текстовке значения
                            if (p.AsInteger() == 1)
                                return System.Convert.ToString(true);
                            else
                                return System.Convert.ToString(false);
                        }
                        return System.Convert.ToString(p.AsInteger());

                    case Autodesk.Revit.DB.StorageType.Double:
                        // AsValueString gives Revit's formatted text with units, not the raw
                        // number.
                        return p.AsValueString();
                    case Autodesk.Revit.DB.StorageType.String:

                        return p.AsString();
                    case Autodesk.Revit.DB.StorageType.ElementId:
                        // The referenced element is fetched by id and its Name returned, so a
                        // level reference shows the level's name. An id with no element, or an
                        // element with a null name, gives "".
                        ElementId oElId = new ElementId(p.AsElementId().IntegerValue);
                        Element e = p.Element.Document.get_Element(oElId);
                        if (e == null)
                            return "";
                        if (e.Name == null)
                            return "";
                        else
                            return e.Name;

                }
            }
            catch (Exception)
            {
                // error accessing parameter value => ignored! 
            }

            return "";
        }

        public Curve GetGridCurve()
        {
            // Only a Grid element yields a curve; every other element gives null.
            if (_element is Autodesk.Revit.DB.Grid)
            {
                Grid oCurve = _element as Autodesk.Revit.DB.Grid;
                if (oCurve.Curve != null)
                {
                    return oCurve.Curve;
                }
            }
            return null;
        }


        /// <summary>
        /// Get selected element
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static Element GetElementSelected(UIDocument document)
        {
            try
            {
                // Returns whichever element the selection set yields first, or null when the
                // selection is empty or cannot be read.
                ElementSet lse = document.Selection.Elements;
                foreach (Element elem in lse)
                {
                    return elem;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

    }
}
