/*
 * Computes and writes hydraulic values for heating radiators in a Revit document: a temperature
 * correction factor, a flow and two pressure drops per radiator. Radiators are picked either from
 * the whole document or room by room. Before sizing, radiators recorded in the inserted-radiator
 * table are moved back in line with their rooms. Update data is then built for the radiators, and
 * each one is switched to its chosen type before its factor, flow and drops are written. The
 * methods share _document, radiatorElement, LayoutValue and MinimalRadiatorWidthPercent. Almost
 * every write sits in its own try block, so one failing parameter does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Ac.Mui;
using Microsoft.Win32;
using Autodesk.Revit.DB;
using Ac.Gui.Forms;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Utilities;
using PelreLia.Revit.BID.LorroZo.Common.Persistence;

namespace PelreLia.Revit.BID.LorroZo.Calculate.Heating
{
    public partial class RadiatorParameters
    {
        #region Формулы расчет потерь
        /// <summary>
        /// Аргументы должны быть в единицах ВЕВ
        /// </summary>
        public double GetPressureDropR(double Flow)
        {
            // Any failed read or cast of a catalogue coefficient jumps to the catch, which logs
            // the error and returns zero.
            try
            {
                double a = (double)GetValue("kv");
                double K_Coefficient = (double)GetValue("K Coefficient");
                double a_Factor = (double)GetValue("Factor a");
                double b_Factor = (double)GetValue("Factor b");
                double ND = (double)GetValue("Nominal Diameter");

                double helpFlow = (double)GetValue("helpFlow");
                double helpLength = (double)GetValue("helpLength");
                double helpPressure = (double)GetValue("helpPressure");
                
                // Flow arrives in Revit internal units. It is converted to litres per second, and
                // the diameter to metres, so both formulas work in SI units before the pascal
                // result is converted back.
                double _Flow = Common.MyUnit.CovertFromAPI(DisplayUnitType.DUT_LITERS_PER_SECOND, Flow);
                double _ND = Common.MyUnit.CovertFromAPI(DisplayUnitType.DUT_METERS, ND);
                
                double DROP = 0;
                
                // The power-law characteristic is used when there is no positive K coefficient or
                // when kv is positive. Only a positive K together with a kv that is not positive
                // reaches the K formula.
                if (!(K_Coefficient > 0) || a > 0)
                {
                    // flow*3600 turns L/s into L/h, so the result is 10^b times (L/h)^a. Example:
                    // 0.05 L/s is 180 L/h; with a=2 and b=-3 the drop is 180²/1000 = 32.4 Pa.
                    DROP = Math.Pow(10.0, (a_Factor) * Math.Log10(_Flow * 3600.0) + (b_Factor));
                }
                else
                {
                    // Flow squared times K/2 and 0.98, divided by the bore area pi·d²/4 with pi
                    // taken as 3.14. Example: 0.1 L/s, K=2 and d=0.02 m give an area of 0.000314
                    // and 0.0098/0.000314 ≈ 31.2 Pa.
                    DROP = Math.Pow(_Flow, 2) * K_Coefficient / 2 * 0.98 / (3.14 * Math.Pow(_ND, 2) / 4.0) * 1.0;
                }
                return Common.MyUnit.CovertToAPI(DROP, DisplayUnitType.DUT_PASCALS);
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" GetPressureDropR  ", ex);
            }
            return 0;
        }
        #endregion

        #region Радиаторы
        /// <summary>
        /// Проверка, что семейство является радиатором
        /// </summary>
        public static bool IsRadiator1(Element el)
        {
            FamilyInstance fInst = el as FamilyInstance;
            // Only placed instances in the Mechanical Equipment category can qualify; types and
            // other categories return false.
            if (fInst != null && fInst.Category != null && fInst.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
            {
                Parameter paraFamilyName = fInst.Symbol.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);// Get Family Name as Parameter 
                // A symbol that has no family-name parameter is accepted, as well as one whose
                // family name equals the resource string.
                if (paraFamilyName == null || paraFamilyName.AsString() == PelreLia.Revit.BID.LorroZo.Common.Resources.Strings.GapWizardStrings.RadiatorFamilyName)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Обновить значения параметров радиаторов.
        /// </summary>
        public void UpdateParameters1()
        {
            FilteredElementCollector collector = new FilteredElementCollector(_document);
            // Every placed Mechanical Equipment instance in _document is scanned, and each one
            // that IsRadiator1 accepts is updated in turn.
            collector.OfCategory(BuiltInCategory.OST_MechanicalEquipment).WhereElementIsNotElementType();
            foreach (Element el in collector)
            {
                if (IsRadiator1(el))
                {
                    UpdateParameters(el as FamilyInstance);
                }

            }
        }
        /// <summary>
        /// Обновить значения параметров радиаторов.
        /// </summary>
        private void UpdateParameters(FamilyInstance familyInstance)
        {
            // An exception outside the inner blocks, such as one from the constructor or from
            // GetFactorTC, ends the update for this instance silently.
            try
            {
                // Each instance gets its own RadiatorParameters built from it; the factor, flow
                // and drops below all come from that object.
                RadiatorParameters radiatorParameters = new RadiatorParameters(familyInstance, true);
                double power = 0;
                // GetFactorTC fills power through the ref argument. It stays 0 when the zone
                // temperature is unknown, and the flow below is then computed from 0.
                double factorTC = radiatorParameters.GetFactorTC(familyInstance.Symbol, ref power);
                try
                {
                    ElementInfoCS.SetParameterValue(familyInstance, FactorTC_ParameterName, factorTC);
                    try
                    {
                        _document.Regenerate();
                    }
                    catch (Exception ex)
                    {
                    }
                }
                catch (Exception ex)
                {
                }

                // Flow depends on the power set by GetFactorTC, so it must come after that call;
                // both pressure drops then take this flow value.
                double Flow = radiatorParameters.GetFlow(power);

                // --- Расход  ---
                try
                {
                    ElementInfoCS.SetParameterValue(familyInstance, Flow_ParameterName, Flow);
                    try
                    {
                        _document.Regenerate();
                    }
                    catch (Exception ex)
                    {
                    }
                }
                catch (Exception ex)
                {
                }
                // ---  Потеря давления R  ---
                try
                {
                    // The local Flow is used instead of re-reading the parameter, so the drop
                    // matches the computed flow even if the write above failed.
                    double PressureDropR = radiatorParameters.GetPressureDropR(Flow);
                    ElementInfoCS.SetParameterValue(familyInstance, PressureDropR_ParameterName, PressureDropR);
                }
                catch (Exception ex)
                {
                }
                // --- Потеря давления V  ---
                try
                {
                    double PressureDropV = radiatorParameters.GetPressureDropV(Flow);
                    ElementInfoCS.SetParameterValue(familyInstance, PressureDropV_ParameterName, PressureDropV);
                }
                catch (Exception ex)
                {
                }
                try
                {
                    _document.Regenerate();
                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Функции по работе с Zone
        /// <summary>
        /// Температура зоны
        /// </summary>
        public double GetZoneTemperature1()
        {
            double zoneTemperature = 0;
            // The space of radiatorElement is found through ElementInfoCS, and the zone is taken
            // from that space.
            ElementInfoCS ElementInfo = new ElementInfoCS(radiatorElement, true);
            Autodesk.Revit.DB.Mechanical.Space space = ElementInfo.Space;
            Autodesk.Revit.DB.Mechanical.Zone zone = null;
            // A radiator outside any space has no zone and yields zero.
            if (space != null && space.Zone != null)
            {
                zone = space.Zone;
                // The zone value is returned as stored, with no unit conversion.
                zoneTemperature = ElementInfoCS.GetParameterValueAsDoubleNotNullable(zone, BuiltInParameter.ZONE_TEMPERATURE);
            }
            return zoneTemperature;
        }


        #endregion

        #region Методы расчета
        /// <summary>
        /// Returns the temperature correction factor and sets power to the type's Power value times
        /// that factor.
        /// </summary>
        public double GetFactorTC(FamilySymbol symbol, ref double power)
        {
            double factor_TC = 0;

            double roomZoneTemperature = this.GetRoomSpaceZoneTemperature();
            // GetRoomSpaceZoneTemperature returns 0 when it finds no temperature, so any value
            // below 1 is treated as unknown; power keeps the value passed in.
            if (roomZoneTemperature < 1) // Если не определена температура зоны для помещения
            {
                return 0;
            }

            //Экран - параметр на типе, для найденного в фильтре семейства с типом
            double dDesignHeatingLoad = (double)GetValue(Power_ParameterName);
            double T_Room = this.GetTroom();
            // The room temperature is converted from Celsius into internal units so it can be
            // compared with the zone temperature.
            double celsius_T_Room = Common.MyUnit.CovertToAPI(T_Room, DisplayUnitType.DUT_CELSIUS);
            // When the zone and room temperatures match within 0.001, the factor stored on the
            // type is used as is. Otherwise the overload computes a factor for the zone
            // temperature.
            if (Math.Abs(celsius_T_Room - roomZoneTemperature) < 0.001)
            {
                factor_TC = ElementInfoCS.GetParameterValueAsDoubleNotNullable(symbol, Factor_ParameterName);
                // Example: a type power of 1000 and a factor of 0.8 give a power of 800.
                power = dDesignHeatingLoad * factor_TC;
            }
            else
            {
                factor_TC = GetFactorTC(roomZoneTemperature);
                power = dDesignHeatingLoad * factor_TC;
            }

            return factor_TC;

        }

        /// <summary>
        /// Finds the radiator's spatial element and asks the overload for its temperature without a
        /// space list. A null result or any exception yields 0, which GetFactorTC treats as
        /// unknown.
        /// </summary>
        private double GetRoomSpaceZoneTemperature()
        {
            try
            {
                ElementInfoCS radiatorElementInfo = new ElementInfoCS(radiatorElement, true);
                SpatialElement spatialElement = MyElement.GetSpatialElement(radiatorElementInfo, false);
                double? spaceTemperature = null;
                spaceTemperature = GetRoomSpaceZoneTemperature(spatialElement, null);
                if (spaceTemperature.HasValue)
                {
                    return spaceTemperature.Value;
                }
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }
            return 0;
        }

        /// <summary>
        /// Both outputs are reset first, so a radiator with no usable data ends with temperature 0
        /// and a null load. A load of 1 or less from either source counts as absent.
        /// </summary>
        private static void GetData_LoadAndTemperature
        (List<Autodesk.Revit.DB.Mechanical.Space> allSpaces, ElementInfoCS elementInfo, ref double? designHeatingLoad, ref double spaceTemperature)
        {
            spaceTemperature = 0;
            designHeatingLoad = null;
            double resValueD = 0;
            SpatialElement spatialElement = MyElement.GetSpatialElement(elementInfo, false);
            Room r = spatialElement as Room;
            if (r != null)
            {
                Parameter DesignHeatingLoadParameter = ElementInfoCS.GetParameter(r, DesignHeatingLoad_ParameterName);
                // The room parameter is used only if it has a value and is of the HVAC heating
                // load type; otherwise resValueD stays 0 and the space is tried.
                if (DesignHeatingLoadParameter != null && DesignHeatingLoadParameter.HasValue && DesignHeatingLoadParameter.Definition.ParameterType == ParameterType.HVACHeatingLoad)
                {
                    resValueD = ElementInfoCS.GetParameterValueAsDoubleNotNullable(r, DesignHeatingLoad_ParameterName);
                }
            }
            // Если расход тепла не определен, определяем расход тепла помещения 
            if (resValueD > 1)
            {
                designHeatingLoad = resValueD;
            }

            // Если расход тепла не определен, определяем расход тепла для зоны 
            if (!designHeatingLoad.HasValue)
            {
                Autodesk.Revit.DB.Mechanical.Space space = elementInfo.Space;
                // The space comes from elementInfo, not from the room found above.
                resValueD = ElementInfoCS.GetParameterValueAsDoubleNotNullable(space, BuiltInParameter.ROOM_DESIGN_HEATING_LOAD);
                if (resValueD > 1)
                {
                    designHeatingLoad = resValueD;
                }

                // Из-за того что одинаково называются расход тепла и расход тепла летом, иногда при загрузке находится и устанавливает расход лета
                if (designHeatingLoad.HasValue && Math.Abs(designHeatingLoad.Value) < 0.001)
                {
                    designHeatingLoad = ElementInfoCS.GetParameterValueAsDoubleNullable(space, BuiltInParameter.ROOM_DESIGN_COOLING_LOAD);
                }
            }

            // allSpaces is passed on to the overload; when that returns null, spaceTemperature
            // stays 0.
            double? spaceZoneTemperature = GetRoomSpaceZoneTemperature(spatialElement, allSpaces);
            if (spaceZoneTemperature.HasValue)
            {
                spaceTemperature = spaceZoneTemperature.Value;

            }

            // Only loads above DesignHeatingLoad_MinimumReductionThreshold are lowered; smaller
            // loads are kept as found.
            if (designHeatingLoad.HasValue && designHeatingLoad > DesignHeatingLoad_MinimumReductionThreshold)
            {
                //Снижается расход тепла для того чтобы избежать переразмерения радиаторов
                designHeatingLoad = designHeatingLoad - DesignHeatingLoad_ReductionPerRoom;
            }
        }

        /// <summary>
        /// Accepts an instance only when every parameter it needs can be found, including the four
        /// that the update writes: FactorTC, Flow, PressureDropR and PressureDropV. A null
        /// instance, any missing parameter or an exception yields false, which keeps such elements
        /// out of UpdateRadiators.
        /// </summary>
        private bool IsRadiator(FamilyInstance radiator)
        {
            Parameter par;
            try
            {
                if (radiator == null)
                {
                    return false;
                }

                par = ElementInfoCS.GetParameter(radiator, FactorTC_ParameterName);
                if (par == null)
                {
                    return false;
                }

                par = ElementInfoCS.GetParameter(radiator, SizeLock_ParameterName);
                if (par == null)
                {
                    return false;
                }

                par = ElementInfoCS.GetParameter(radiator, Flow_ParameterName);
                if (par == null)
                {
                    return false;
                }

                // Этот параметр или на экземпляре или на типе
                par = ElementInfoCS.GetParameter(radiator, PowerCalculated_ParameterName);
                if (par == null)
                {
                    par = ElementInfoCS.GetParameter(ElementInfoCS.GetObjectTypeAsElement(radiator, null), PowerCalculated_ParameterName);
                    if (par == null)
                    {
                        return false;
                    }
                }
                par = ElementInfoCS.GetParameter(radiator, PressureDropR_ParameterName);
                if (par == null)
                {
                    return false;
                }
                par = ElementInfoCS.GetParameter(radiator, PressureDropV_ParameterName);
                if (par == null)
                {
                    return false;
                }

                // The last three parameters are looked up on the element type only.
                ElementType radiatorType = ElementInfoCS.GetObjectTypeAsElementType(radiator); // Type
                par = ElementInfoCS.GetParameter(radiatorType, Factor_ParameterName);
                if (par == null)
                {
                    return false;
                }
                par = ElementInfoCS.GetParameter(radiatorType, Power_ParameterName);
                if (par == null)
                {
                    return false;
                }
                par = ElementInfoCS.GetParameter(radiatorType, Temperature_Values_ParameterName);
                if (par == null)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" IsRadiator(FamilyInstance radiator)  ", ex);
            }
            return false;
        }
        /// <summary>
        /// Processes every radiator in the document with the progress display shown.
        /// </summary>
        public void UpdateRadiators(ref ElementSet changedElements)
        {
            this.UpdateRadiators(ref changedElements, null, true);
        }
        /// <summary>
        /// Any exception is logged and ends the whole run, except for per-room failures, which are
        /// caught inside the loop.
        /// </summary>
        public void UpdateRadiators(ref ElementSet changedElements, List<Element> roomsElements, bool showProgress)
        {
            try
            {
                bool splitRadiators = false, splitRadiatorsDifferentHeights = false;

                // Layouts 2 and 5 split radiators, and 3 and 4 also allow different heights.
                // Layouts 2 and 3 use a minimum width share of 0.75, while 4 and 5 use 0.65. Any
                // other value turns splitting off and leaves MinimalRadiatorWidthPercent
                // unchanged.
                if (LayoutValue == "2")
                {
                    MinimalRadiatorWidthPercent = 0.75;
                    splitRadiators = true;
                }
                else if (LayoutValue == "3")
                {
                    MinimalRadiatorWidthPercent = 0.75;
                    splitRadiators = true;
                    splitRadiatorsDifferentHeights = true;
                }
                else if (LayoutValue == "4")
                {
                    MinimalRadiatorWidthPercent = 0.65;
                    splitRadiators = true;
                    splitRadiatorsDifferentHeights = true;
                }
                else if (LayoutValue == "5")
                {
                    MinimalRadiatorWidthPercent = 0.65;
                    splitRadiators = true;
                }

                if (showProgress)
                {
                    ProgressUtilities.ShowByCode("globalCaptionProceedingData");
                    Ac.Gui.Forms.Progress.ProgressMargue();
                }

                // Синхронизация перемещения и таблицы
                CorrectRadiatorsPositions();
                FilteredElementCollector collector = new FilteredElementCollector(this._document);
                List<FamilyInstance> radiatorsList = null;
                if (roomsElements == null)
                {
                    collector.OfCategory(BuiltInCategory.OST_MechanicalEquipment).WhereElementIsNotElementType();
                    // An element that is not a FamilyInstance casts to null, and IsRadiator
                    // rejects it.
                    radiatorsList = (from theElement in collector
                                     select new
                                     {
                                         SleElement = theElement,
                                         RadiatorFamilyInstance = theElement as FamilyInstance
                                     } into dis
                                     where this.IsRadiator(dis.RadiatorFamilyInstance)
                                     select dis.RadiatorFamilyInstance).ToList();
                }
                else
                {
                    radiatorsList = new List<FamilyInstance>();
                    // For each room, all placed Mechanical Equipment is rescanned. An instance is
                    // kept when it passes IsRadiator and its spatial element number equals the
                    // room's number. Rooms that share a number add the same radiators more than
                    // once.
                    foreach (Element roomElem in roomsElements)
                    {
                        try
                        {
                            ElementInfoCS roomInfo = new ElementInfoCS(roomElem, true);
                            SpatialElement spatialElement = MyElement.GetSpatialElement(roomInfo, false);
                            // A room element without a spatial element throws here; the catch logs
                            // it and moves on to the next room.
                            string roomNumber = spatialElement.Number;

                            collector = new FilteredElementCollector(this._document);
                            collector.OfCategory(BuiltInCategory.OST_MechanicalEquipment).WhereElementIsNotElementType();

                            List<FamilyInstance> radiatorsRoomList = (from theElement in collector
                                                                      let radiatorInfo = new ElementInfoCS(theElement, true)
                                                                      let radiatorSpatialElement = MyElement.GetSpatialElement(radiatorInfo, false)
                                                                      let radiatorRoomNumber = radiatorSpatialElement != null ? radiatorSpatialElement.Number : null
                                                                      let radiatorFamilyInstance = theElement as FamilyInstance
                                                                      where this.IsRadiator(radiatorFamilyInstance) && radiatorRoomNumber == roomNumber
                                                                      select radiatorFamilyInstance).ToList();
                            foreach (FamilyInstance fi in radiatorsRoomList)
                            {
                                radiatorsList.Add(fi);
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugUtilities.WriteLine(" UpdateRadiators == 1 ", ex);
                        }
                    }
                }
                System.GC.Collect();
                // Builds one InserRadiatorData per update from the collected radiators and split
                // options, then hands the list to the private overload that applies it.
                List<InserRadiatorData> list = this.GetData4Update(radiatorsList, splitRadiators, splitRadiatorsDifferentHeights);
                this.UpdateRadiators(list, ref changedElements);
                System.GC.Collect();
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" UpdateRadiators(ref ElementSet changedElements)  ", ex);
            }
        }
        /// <summary>
        /// Привязать перемещенные радиаторы к зонам 
        /// (При перемещении не происходит перерасчет зон, поэтому при наличии объектов в зоне, не будет проходить перероасчет
        /// )
        /// </summary>
        private void CorrectRadiatorsPositions()
        {
            // Walks every stored inserted-radiator row and gathers the ids of radiators that are
            // gone or were deleted. The stored data is refreshed only when some ids were gathered,
            // and the document is then regenerated.
            try
            {
                List<string> deletedUids = new List<string>();
                DataTable insertedRadiatorsTable = InsertedRadiatorDataPersistenceData.GetDataTableMain();
                foreach (DataRow dr in insertedRadiatorsTable.Rows)
                {
                    this.CorrectRadiatorsPositions(dr, ref deletedUids);
                }
                if (deletedUids.Count > 0)
                {
                    PelreLia.Revit.BID.LorroZo.Common.Persistence.InsertedRadiatorDataPersistenceData.RefreshSerialization(deletedUids);
                }
                DocumentManager.RegenerateDocument(_document);
            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }
        }
        /// <summary>
        /// Reads the radiator, the inserted instance and the room for one row. When both the
        /// radiator and the room exist, the radiator is moved by the offset between the new and old
        /// insert points; offsets of 0.001 or less are ignored.
        /// </summary>
        private void CorrectRadiatorsPositions(DataRow dr, ref List<string> deletedUids)
        {
            Element roomElement = null;
            Instance insertRadiator = null;
            Element radiatorElement = null;
            InsertedRadiatorDataPersistenceData.GetData(dr, out radiatorElement, out insertRadiator, out roomElement);
            if (radiatorElement != null && roomElement != null)
            {
                XYZ newInsertPoint = null, oldInsertPoint = null;
                GetInsertedRadiatorData(roomElement, radiatorElement, ref newInsertPoint, ref oldInsertPoint);
                // Without an old point there is nothing to compare, so the radiator stays where it
                // is.
                if (oldInsertPoint != null)
                {
                    double distanceBetweenPoints = newInsertPoint.DistanceTo(oldInsertPoint);
                    if (distanceBetweenPoints > 0.001)
                    {
                        XYZ translation = newInsertPoint - oldInsertPoint;
                        PelreLia.Revit.BID.LorroZo.Utilities.ElementTransformUtilities.MoveElement(radiatorElement, translation, true);
                    }
                }
            }
            else
            {
                // For a missing radiator, only the row's code is recorded. A radiator whose room
                // is gone is deleted through the persistence helper, which also receives
                // deletedUids.
                if (radiatorElement == null)
                {
                    deletedUids.Add(dr[ProjectInfoPersistence.Code_FieldName].ToString());
                }
                else 
                {
                    InsertedRadiatorDataPersistenceData.DeleteElement(radiatorElement, ref deletedUids);
                }
            }
        }
        #endregion
        #region расчет расхода и подбор радиаторов
        /// <summary>
        /// ProgressNext runs after every item, including failed ones, so the progress count always
        /// reaches list.Count.
        /// </summary>
        private void UpdateRadiators(List<InserRadiatorData> list, ref ElementSet changedElements)
        {
            // The caller's set is replaced, so afterwards it holds only the instances whose type
            // was changed in this run.
            changedElements = new ElementSet();
            Progress.SetStatus(Ac.Mui.Localization.GetString("messgeUpdatingProject"));
            Progress.ProgressInit(list.Count);
            foreach (InserRadiatorData data in list)
            {
                try
                {
                    FamilyInstance radiatorFamilyInstance = null;

                    // For a room without windows, or when the related element is itself Mechanical
                    // Equipment, the related element is the radiator to resize. A null
                    // RelatedElement in the windowless case throws, and the item is logged and
                    // skipped.
                    if (!data.RoomWithWindows || (data.RelatedElement != null && data.RelatedElement.Category != null && data.RelatedElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment))
                    {
                        data.FoundRadiatorUid = data.RelatedElement.UniqueId;
                    }
                    if (!string.IsNullOrEmpty(data.FoundRadiatorUid))
                    {
                        radiatorFamilyInstance = ElementInfoCS.GetElement(_document, data.FoundRadiatorUid) as FamilyInstance;
                        if (radiatorFamilyInstance != null)
                        {
                            Element element = radiatorFamilyInstance;
                            // The type is changed and the document regenerated before the
                            // RadiatorParameters below is built, so that object is built from the
                            // instance with its new type.
                            ElementInfoCS.ChangeTypeId(ref element, data.FamilySymbol.Id);
                            changedElements.Insert(radiatorFamilyInstance);
                        }
                        Utilities.Utilities.RegenerateDocument(_document);
                    }

                    try
                    {
                        // If no radiator was resolved, this receives null. Any failure here is
                        // swallowed, and the item ends without any values written.
                        RadiatorParameters radiatorParameters = new RadiatorParameters(radiatorFamilyInstance, true);
                        // Flow comes from the RecalculatedPower prepared for the item rather than
                        // from GetFactorTC as in UpdateParameters, and the factor written is
                        // data.FactorTC.
                        double Flow = radiatorParameters.GetFlow(data.RecalculatedPower);
                        // --- Коэффициент  ---
                        try
                        {
                            ElementInfoCS.SetParameterValue(radiatorFamilyInstance, FactorTC_ParameterName, data.FactorTC);
                        }
                        catch (Exception ex)
                        {
                        }
                        // --- Расход  ---
                        try
                        {
                            ElementInfoCS.SetParameterValue(radiatorFamilyInstance, Flow_ParameterName, Flow);
                            Utilities.Utilities.RegenerateDocument(_document);
                        }
                        catch (Exception ex)
                        {
                        }
                        // ---  Потеря давления R  ---
                        try
                        {
                            double PressureDropR = radiatorParameters.GetPressureDropR(Flow);
                            ElementInfoCS.SetParameterValue(radiatorFamilyInstance, PressureDropR_ParameterName, PressureDropR);
                        }
                        catch (Exception ex)
                        {
                        }
                        // --- Потеря давления V  ---
                        try
                        {
                            double PressureDropV = radiatorParameters.GetPressureDropV(Flow);
                            ElementInfoCS.SetParameterValue(radiatorFamilyInstance, PressureDropV_ParameterName, PressureDropV);
                        }
                        catch (Exception ex)
                        {
                        }
                        Utilities.Utilities.RegenerateDocument(_document);
                    }
                    catch (Exception ex)
                    {
                    }
                }
                catch (Exception ex)
                {
                    DebugUtilities.WriteLine(" Update(List<RadiatorParameters.InserRadiatorData> list, ref ElementSet changedElements)  ", ex);
                }
                Progress.ProgressNext();
            }

            Progress.ProgressMargue();
        }
        #endregion
    }
}
