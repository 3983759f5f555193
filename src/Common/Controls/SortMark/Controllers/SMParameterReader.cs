/*
 * Reads the value a sort/mark configuration parameter takes for one Revit element.
 * GetParameterValueAsDBValue calls GetParameterValue and turns a null result into DBNull.Value.
 * GetParameterValue first picks the element that holds the value from the parameter's source: the
 * element itself, its type, family, host, host type or space. It then does one of three things:
 * maps an integer through a configured enum, reads a named or built-in parameter according to its
 * storage type, or computes a predefined value such as a coordinate, level, room or curve-based
 * mark. The element list given to the constructor is used only when the configuration has no sort
 * curves yet.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config;
using System;
using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Controllers
{
    /// <summary>
    /// Класс по чтению значения параметра
    /// </summary>
    public class SMParameterReader
    {
        /// <summary>
        /// Семейства для которых получаются параметры
        /// </summary>
        private List<Element> _elements;
        
        /// <summary>
        /// Конструкор
        /// </summary>
        /// <param name="elements">Семейства для которых нужно будет получать параметры</param>
        public SMParameterReader(List<Element> elements)
        {
            // Keeps the caller's list reference. It is handed to config.PickSortCurves when a
            // model-lines parameter is read while config.SortCurves is null.
            _elements = elements;
        }

        /// <summary>
        /// Прочитать и получить значение параметра
        /// </summary>
        /// <param name="element">Семейство</param>
        /// <param name="param">Информация о параметре</param>
        /// <param name="config">Настройки</param>
        /// <returns>Значение параметра</returns>
        public object GetParameterValueAsDBValue(Element element,  SMParameter param, SMConfig config , List<Document> linkedDocuments)
        {
            // Every unreadable or unsupported case comes back as null and is returned as
            // DBNull.Value, the ADO.NET marker for a missing value; other values pass through
            // unchanged.
            object paramValue = GetParameterValue(element , param , config, linkedDocuments);
            if (paramValue != null)
            {
                return paramValue;
            }
            return System.DBNull.Value;
        }

        /// <summary>
        /// Прочитать и получить значение параметра
        /// </summary>
        /// <param name="element">Семейство</param>
        /// <param name="param">Информация о параметре</param>
        /// <param name="config">Настройки</param>
        /// <returns>Значение параметра</returns>
        private object GetParameterValue(Element element, SMParameter param, SMConfig config , List<Document> linkedDocuments)
        {
            // The element whose parameters are read. It stays null when the source has no holder,
            // for example a Family source on anything that is not a FamilyInstance with a symbol.
            Element paramHolder = null;

            switch (param.Source)
            {
                //Параметр принадлежит экземпляру
                case SMParameter.ParameterSource.Instance:
                    paramHolder = element;
                    break;

                //Параметр принадлежит типу
                case SMParameter.ParameterSource.Type:
                    paramHolder = ElementInfoCS.GetObjectTypeAsElement(element);
                    
                    break;

                case SMParameter.ParameterSource.Family:
                    if (element is Autodesk.Revit.DB.FamilyInstance)
                    {
                        FamilyInstance fi = element as FamilyInstance;
                        if (fi.Symbol != null)
                        {
                            paramHolder = fi.Symbol.Family;
                        }
                    }
                    break;

                //Параметр принадлежит хосту
                case SMParameter.ParameterSource.Host:
                    ElementInfoCS ehrHost = ElementInfoCS.GetHostData(element);
                    paramHolder = ehrHost.HostElement;
                    break;

                //Параметр принадлежит типу хоста
                case SMParameter.ParameterSource.HostType:
                    ElementInfoCS ehrHostInfo = ElementInfoCS.GetHostData(element);
                    // HostType needs a host; an element without one leaves the holder null.
                    if (ehrHostInfo.HostElement != null)
                    {
                        paramHolder = ElementInfoCS.GetObjectTypeAsElement(ehrHostInfo.HostElement);
                    }
                    break;

                case SMParameter.ParameterSource.Space:
                    ElementInfoCS ehrSpace = new ElementInfoCS(element , true );
                    paramHolder = ehrSpace.Space;
                    break;
            }
            // This check applies to every parameter type. Predefined values are computed from
            // element itself, yet they still give null when no holder exists for param.Source.
            if (paramHolder == null)
            {
                return null;
            }




            // Every path in this block returns, so configurable parameters never reach the general
            // reading below.
            if (config.IsConfigurableParameter(param))
            {
                switch (param.Type)
                {
                    case SMParameter.ParameterType.Parameter:
                    case SMParameter.ParameterType.ExternalDefinition:



                        Parameter paramToGetValue = null;
                        switch (param.Type)
                        {
                            case SMParameter.ParameterType.Parameter:
                                paramToGetValue = paramHolder.get_Parameter(param.InternalName);
                                break;
                            case SMParameter.ParameterType.ExternalDefinition:
                                // InternalName must be the name of a BuiltInParameter member;
                                // otherwise Enum.Parse throws an ArgumentException, which is not
                                // caught in this method.
                                BuiltInParameter builtInParameter = (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), param.InternalName);
                                paramToGetValue = paramHolder.get_Parameter(builtInParameter);
                                break;

                        }
                        if (paramToGetValue == null)
                        {
                            return null;
                        }
                        int paramIntValue = 0;
                        // Only integer-stored configurable parameters are mapped; any other
                        // storage type gives null.
                        switch (param.StorageType)
                        {
                            case SMParameter.ParameterStorageType.Integer:
                                paramIntValue = paramToGetValue.AsInteger();
                                break;
                            default:
                                return null;
                        }
                        SMEnum en = config.Enums[param.ID()];
                        // The raw integer picks the mark from the enum configured under
                        // param.ID(); for example, a stored value of 2 returns Marks[2].
                        return en.Marks[Convert.ToInt32( paramIntValue )];
                    default:
                        return null;
                }
            }



            // General reading for parameters that are not configurable.
            switch (param.Type)
            {
                case SMParameter.ParameterType.Parameter:
                case SMParameter.ParameterType.ExternalDefinition:



                    Parameter paramToGetValue = null;
                    switch (param.Type)
                    {
                        case SMParameter.ParameterType.Parameter:
                            paramToGetValue = paramHolder.get_Parameter(param.InternalName);
                            break;
                        case SMParameter.ParameterType.ExternalDefinition:
                            BuiltInParameter builtInParameter = (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), param.InternalName);
                            paramToGetValue = paramHolder.get_Parameter(builtInParameter);
                            break;

                    }
                    if (paramToGetValue == null)
                    {
                        return null;
                    }
                    switch (param.StorageType)
                    {
                        case SMParameter.ParameterStorageType.Integer:
                            return paramToGetValue.AsInteger();


                        case SMParameter.ParameterStorageType.Double:
                            // The value is converted out of Revit's internal units using the
                            // parameter's display unit type, then rounded to 2 decimals (a
                            // converted 1.234567 becomes 1.23).
                            return Math.Round(MyUnit.CovertFromAPI(paramToGetValue.DisplayUnitType, paramToGetValue.AsDouble()), 2);


                        case SMParameter.ParameterStorageType.String:
                            return paramToGetValue.AsString();


                        case SMParameter.ParameterStorageType.ElementId:
                            switch (param.DisplayType)
                            {
                                case SMParameter.ParameterStorageType.Integer:
                                    // Returns the raw integer of the referenced id.
                                    return paramToGetValue.AsElementId().IntegerValue;

                                // An element id has no double form, so this combination ends in
                                // the final null.
                                case SMParameter.ParameterStorageType.Double:
                                    break;

                                case SMParameter.ParameterStorageType.String:
                                    // The id is resolved in element's document. A missing
                                    // referenced element gives an empty string rather than null.
                                    Element elt = element.Document.get_Element(paramToGetValue.AsElementId());
                                    if (elt != null)
                                    {
                                        return elt.Name;
                                    }
                                    return "";
                            }
                            break;
                    }
                    break;

                case SMParameter.ParameterType.Predefined:
                    // All six position parameters share one location lookup; an element without a
                    // point or curve location gives null.
                    if ((param == config.PredefinedParameters.ParameterPositionMinusZ) ||
                        (param == config.PredefinedParameters.ParameterPositionX) ||
                        (param == config.PredefinedParameters.ParameterPositionMinusX) ||
                        (param == config.PredefinedParameters.ParameterPositionY) ||
                        (param == config.PredefinedParameters.ParameterPositionMinusY) ||
                        (param == config.PredefinedParameters.ParameterPositionZ))
                    {
                        XYZ point = GetElementLocationPoint(element);
                        if (point == null)
                        {
                            return null;
                        }
                        if (param == config.PredefinedParameters.ParameterPositionX)
                        {
                            // Coordinates stay in the API's internal units, unlike Double
                            // parameters, which go through MyUnit, and are rounded to 5 decimals.
                            return Math.Round(point.X, 5);
                        }
                        if (param == config.PredefinedParameters.ParameterPositionMinusX)
                        {
                            // The Minus variants negate the coordinate, so ascending order of the
                            // value is descending order of the coordinate: X = 3.5 gives -3.5.
                            return Math.Round(-point.X, 5);
                        }
                        if (param == config.PredefinedParameters.ParameterPositionY)
                        {
                            return Math.Round(point.Y, 5);
                        }
                        if (param == config.PredefinedParameters.ParameterPositionMinusY)
                        {
                            return Math.Round(-point.Y, 5);
                        }
                        if (param == config.PredefinedParameters.ParameterPositionZ)
                        {
                            return Math.Round(point.Z, 5);
                        }
                        if (param == config.PredefinedParameters.ParameterPositionMinusZ)
                        {
                            return Math.Round(-point.Z, 5);
                        }


                    }
                    if (param == config.PredefinedParameters.ParameterByModelLines)
                    {
                        List<SortCurvesData> asser = config.SortCurves;
                        if (asser == null)
                        {
                            // When config.SortCurves is null, PickSortCurves runs with the
                            // constructor's element list before this element's mark is looked up.
                            config.PickSortCurves(_elements);
                        }

                        return config.GetPickSortCurvesDataMark(element);
                    }

                    if (param == config.PredefinedParameters.ParameterLevelName)
                    {
                        try
                        {
                            // An exception from the lookup is swallowed, and the method then ends
                            // with null.
                            return LevelUtil.GetLevelName(element);
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    if (param == config.PredefinedParameters.ParameterLevelNumber)
                    {
                        try
                        {
                            string strLevelName = LevelUtil.GetLevelName(element);
                            if (strLevelName != null)
                            {
                                string ret = "";
                                bool isReading = false;
                                // Scans from the end and keeps the last run of digits and '-'
                                // characters. "Level 03" gives "03" and returns 3, and "Level -1"
                                // returns -1. "B2-3" collects "2-3", which TryParse rejects, so it
                                // gives null, and a name without digits gives "" and null.
                                for (int i = strLevelName.Length - 1; i >= 0; i--)
                                {
                                    char chr = strLevelName[i];
                                    if((char.IsNumber(chr))   || (chr == '-' ))
                                    {
                                        ret = chr + ret;
                                        isReading = true;
                                    }
                                    else
                                    {
                                        if (isReading)
                                        {
                                            break;
                                        }
                                    }
                                }
                                int value = 0;
                                if (int.TryParse(ret, out value))
                                {
                                    return value;
                                }
                                return null;
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    if (param == config.PredefinedParameters.ParameterElementUniqueId)
                    {
                        try
                        {
                            return element.UniqueId;
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    if (param == config.PredefinedParameters.ParameterLevelElevation)
                    {
                        try
                        {
                            Level lev = ElementInfoCS.GetLevel(element);
                            if (lev != null)
                            {
                                // The elevation is converted from internal units as a length in
                                // the level's document and rounded to 2 decimals; an element with
                                // no level falls through to null.
                                return Math.Round(MyUnit.CovertFromAPI( lev.Document , UnitType.UT_Length , lev.Elevation ) , 2 );
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    if (param == config.PredefinedParameters.ParameterRoomName ||
                        param == config.PredefinedParameters.ParameterRoomNumber)
                    {
                        try
                        {
                            // A space is found first, from the element's kind; it is used only if
                            // no room is found directly.
                            Space sp = null;
                            if (element is Space)
                            {
                                sp = element as Space;
                            }
                            if (element is FamilyInstance)
                            {
                                FamilyInstance fi = element as FamilyInstance;
                                try
                                {
                                    // Reading Space on a family instance can throw; that only
                                    // leaves sp unset.
                                    if (fi.Space != null)
                                    {
                                        sp = fi.Space;
                                    }
                                }
                                catch (Exception e)
                                {

                                }
                            }

                            // For an Area with a point location, the space at that point is taken,
                            // in the area's creation phase when it has one.
                            if (element is Autodesk.Revit.DB.Area)
                            {
                                if (element.Location is Autodesk.Revit.DB.LocationPoint)
                                {
                                    if (element.PhaseCreated != null)
                                    {
                                        sp = element.Document.GetSpaceAtPoint((element.Location as Autodesk.Revit.DB.LocationPoint).Point, element.PhaseCreated);
                                    }
                                    else
                                    {
                                        sp = element.Document.GetSpaceAtPoint((element.Location as Autodesk.Revit.DB.LocationPoint).Point);
                                    }
                                }
                                
                            }

                            // The room lookup receives linkedDocuments; this is the only place
                            // that list is used.
                            Room r = ElementInfoCS.GetRoom(element, linkedDocuments);

                            // If there is no room but there is a space, the space's own Room is
                            // used. Otherwise the space's associated room number or name parameter
                            // is returned directly.
                            if (r == null && sp != null)
                            {
                                if (sp.Room != null)
                                {
                                    r = sp.Room;
                                }
                                else
                                {
                                    if (param == config.PredefinedParameters.ParameterRoomNumber)
                                    {
                                        Parameter par = sp.get_Parameter(BuiltInParameter.SPACE_ASSOC_ROOM_NUMBER);
                                        if (par != null)
                                        {
                                            return par.AsString();
                                        }
                                    }
                                    if (param == config.PredefinedParameters.ParameterRoomName)
                                    {
                                        Parameter par = sp.get_Parameter(BuiltInParameter.SPACE_ASSOC_ROOM_NAME);
                                        if (par != null)
                                        {
                                            return par.AsString();
                                        }
                                    }
                                }
                            }


                            // ROOM_NUMBER is read for the number parameter and ROOM_NAME for the
                            // name; a missing parameter falls through to null.
                            if (r != null)
                            {
                                if (param == config.PredefinedParameters.ParameterRoomNumber)
                                {
                                    Parameter par = r.get_Parameter(BuiltInParameter.ROOM_NUMBER);
                                    if (par != null)
                                    {
                                        return par.AsString();
                                    }
                                }
                                if (param == config.PredefinedParameters.ParameterRoomName)
                                {
                                    Parameter par = r.get_Parameter(BuiltInParameter.ROOM_NAME);
                                    if (par != null)
                                    {
                                        return par.AsString();
                                    }
                                }
                            }


                            


                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    if (param == config.PredefinedParameters.ParameterToRoomName ||
                        param == config.PredefinedParameters.ParameterFromRoomNumber ||
                        param == config.PredefinedParameters.ParameterFromRoomName ||
                        param == config.PredefinedParameters.ParameterToRoomNumber)
                    {
                        try
                        {

                            // Only family instances, such as doors, are asked for from/to rooms;
                            // any other element gives null.
                            if (element is FamilyInstance)
                            {
                                FamilyInstance fi = element as FamilyInstance;

                                Room r = null;
                                // Both rooms are looked up in the phase in which the instance was
                                // created.
                                Phase ph = fi.PhaseCreated;

                                if (param == config.PredefinedParameters.ParameterFromRoomNumber || param == config.PredefinedParameters.ParameterFromRoomName)
                                {

                                    r = fi.get_FromRoom(ph);
                                }
                                if (param == config.PredefinedParameters.ParameterToRoomNumber || param == config.PredefinedParameters.ParameterToRoomName)
                                {

                                    r = fi.get_ToRoom(ph);
                                }


                                if (r != null)
                                {
                                    if (param == config.PredefinedParameters.ParameterFromRoomNumber || param == config.PredefinedParameters.ParameterToRoomNumber)
                                    {
                                        Parameter par = r.get_Parameter(BuiltInParameter.ROOM_NUMBER);
                                        if (par != null)
                                        {
                                            return par.AsString();
                                        }
                                    }
                                    if (param == config.PredefinedParameters.ParameterFromRoomName || param == config.PredefinedParameters.ParameterToRoomName)
                                    {
                                        Parameter par = r.get_Parameter(BuiltInParameter.ROOM_NAME);
                                        if (par != null)
                                        {
                                            return par.AsString();
                                        }
                                    }
                                }






                            }
                            
                            
                            



                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    
                    break;
                default:
                    break;
            }
            

            // Reached by unsupported storage/display combinations and by predefined parameters
            // that produced no value.
            return null;
        }

        /// <summary>
        /// получить точку позиционирования семейства
        /// </summary>
        /// <param name="element">семейство</param>
        /// <returns>Точка позиционирования</returns>
        private static XYZ GetElementLocationPoint(Element element)
        {
            XYZ point = null;
            // A point location gives the point itself and a curve location gives the curve's start
            // point (index 0); any other location, or none, gives null.
            if (element.Location != null)
            {
                if (element.Location is LocationPoint)
                {
                    LocationPoint locPoint = (LocationPoint)element.Location;
                    point = locPoint.Point;
                }
                else if (element.Location is LocationCurve)
                {
                    LocationCurve locCurve = (LocationCurve)element.Location;
                    Curve crv = locCurve.Curve;
                    // For a curve from (0,0,0) to (10,0,0) this is (0,0,0), so curve-based
                    // elements are positioned by their start.
                    point = crv.get_EndPoint(0);
                }
            }
            return point;
        }

        

        

    }
}
