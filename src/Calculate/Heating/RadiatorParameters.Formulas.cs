namespace PelreLia.Revit.BID.LorroZo.Calculate.Heating
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using PelreLia.Revit.BID.LorroZo.Utilities;
    using PelreLia.Revit.BID.LorroZo.Common;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;

    /// <summary>
    /// The radiator's own values and the heating formulas: the type's "Temperature-Values" give the
    /// design supply, return and room temperatures in °C (e.g. "75/65/20"), its "Power" the heat
    /// output at them and its "Factor" the catalogue factor at the design room temperature.
    /// </summary>
    public partial class RadiatorParameters
    {
        #region Fields

        /// <summary>
        /// Exponent of the radiator's heat output over the mean temperature difference (EN 442).
        /// </summary>
        public static double RadiatorExponent = 1.3;
        /// <summary>
        /// Specific heat of water, J/(kg·K), and its density at heating temperatures, kg/l.
        /// </summary>
        public static double WaterSpecificHeat = 4186.0;
        public static double WaterDensity = 0.98;
        public static string Width_ParameterName = "Width";

        private Document _document;
        private Element radiatorElement;

        /// <summary>
        /// The radiator to window pairings kept in the project.
        /// </summary>
        public Common.Persistence.InsertedRadiatorDataPersistenceData InsertedRadiatorDataPersistenceData { get; private set; }

        #endregion

        /// <summary>
        /// The calculation for the radiator; with fillSpatialInfo the radiator's room is looked up
        /// when needed (it always is).
        /// </summary>
        public RadiatorParameters(FamilyInstance radiator, bool fillSpatialInfo)
        {
            radiatorElement = radiator;
            _document = radiator.Document;
            InsertedRadiatorDataPersistenceData = new Common.Persistence.InsertedRadiatorDataPersistenceData(_document);
        }

        /// <summary>
        /// The calculation for the radiators of the document.
        /// </summary>
        public RadiatorParameters(Document document)
        {
            _document = document;
            InsertedRadiatorDataPersistenceData = new Common.Persistence.InsertedRadiatorDataPersistenceData(_document);
        }

        #region Values

        /// <summary>
        /// The value of the named parameter of the radiator, else of its type: a number in internal
        /// units (0.0 when neither has it), or a text.
        /// </summary>
        public object GetValue(string parameterName)
        {
            return GetValue(radiatorElement, parameterName);
        }

        private static object GetValue(Element element, string parameterName)
        {
            Parameter parameter = ElementInfoCS.GetParameter(element, parameterName);
            if (parameter == null && !(element is ElementType))
            {
                parameter = ElementInfoCS.GetParameter(ElementInfoCS.GetObjectTypeAsElementType(element), parameterName);
            }
            if (parameter != null)
            {
                if (parameter.StorageType == StorageType.String)
                {
                    return parameter.AsString();
                }
                if (parameter.StorageType == StorageType.Double)
                {
                    return parameter.AsDouble();
                }
                if (parameter.StorageType == StorageType.Integer)
                {
                    return (double)parameter.AsInteger();
                }
            }
            return 0.0;
        }

        /// <summary>
        /// Supply, return and room temperature (°C) from "Temperature-Values"; null when unreadable.
        /// </summary>
        private static double[] GetTemperatures(Element element)
        {
            string text = GetValue(element, Temperature_Values_ParameterName) as string;
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            string[] parts = text.Split(new[] { '/', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 3)
            {
                return null;
            }
            double[] values = new double[3];
            for (int i = 0; i < 3; i++)
            {
                if (!double.TryParse(parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out values[i]))
                {
                    return null;
                }
            }
            return values;
        }

        /// <summary>
        /// The design room temperature of the radiator, °C.
        /// </summary>
        public double GetTroom()
        {
            double[] t = GetTemperatures(radiatorElement);
            return t == null ? 0 : t[2];
        }

        #endregion

        #region Formulas

        /// <summary>
        /// Logarithmic mean temperature difference between the water (supply ts, return tr) and the
        /// room (ti), in K; 0 when the room is not colder than the return water.
        /// </summary>
        private static double GetMeanTemperatureDifference(double ts, double tr, double ti)
        {
            if (tr <= ti || ts <= tr)
            {
                return 0;
            }
            return (ts - tr) / Math.Log((ts - ti) / (tr - ti));
        }

        /// <summary>
        /// The factor of the element's (a radiator's or a type's) output at the room temperature
        /// (internal units): its catalogue factor times (ΔT / ΔTn)^n; 0 when the temperatures give
        /// no difference.
        /// </summary>
        private static double GetFactorTC(Element element, double roomTemperature)
        {
            double[] t = GetTemperatures(element);
            if (t == null)
            {
                return 0;
            }
            double factor = (double)GetValue(element, Factor_ParameterName);
            double celsius = Common.MyUnit.CovertFromAPI(DisplayUnitType.DUT_CELSIUS, roomTemperature);
            double dTn = GetMeanTemperatureDifference(t[0], t[1], t[2]);
            double dT = GetMeanTemperatureDifference(t[0], t[1], celsius);
            if (dTn <= 0 || dT <= 0)
            {
                return 0;
            }
            return factor * Math.Pow(dT / dTn, RadiatorExponent);
        }

        /// <summary>
        /// Factor TC of the radiator at the room temperature (internal units).
        /// </summary>
        public double GetFactorTC(double roomTemperature)
        {
            return GetFactorTC(radiatorElement, roomTemperature);
        }

        /// <summary>
        /// The water flow (internal units) that carries the power (internal units) at the
        /// radiator's supply and return temperatures: Q = P / (c · ρ · (ts - tr)).
        /// </summary>
        public double GetFlow(double power)
        {
            double[] t = GetTemperatures(radiatorElement);
            if (t == null || t[0] <= t[1])
            {
                return 0;
            }
            double watts = Common.MyUnit.CovertFromAPI(DisplayUnitType.DUT_WATTS, power);
            double litersPerSecond = watts / (WaterSpecificHeat * (t[0] - t[1])) / WaterDensity;
            return Common.MyUnit.CovertToAPI(litersPerSecond, DisplayUnitType.DUT_LITERS_PER_SECOND);
        }

        /// <summary>
        /// Pressure drop of the radiator valve (internal units) at the flow (internal units):
        /// Δp = (Q / kv)² bar with Q in m³/h; 0 without a kv.
        /// </summary>
        public double GetPressureDropV(double flow)
        {
            double kv = (double)GetValue("kv");
            if (kv <= 0)
            {
                return 0;
            }
            double cubicMetersPerHour = Common.MyUnit.CovertFromAPI(DisplayUnitType.DUT_LITERS_PER_SECOND, flow) * 3.6;
            double pascals = Math.Pow(cubicMetersPerHour / kv, 2) * 100000.0;
            return Common.MyUnit.CovertToAPI(pascals, DisplayUnitType.DUT_PASCALS);
        }

        /// <summary>
        /// The design temperature (internal units) of the room or space: its "θit", else the
        /// temperature of the zone of its space (the space itself, or the one of allSpaces, or of
        /// the model, that holds the room); null when neither is set.
        /// </summary>
        public static double? GetRoomSpaceZoneTemperature(SpatialElement spatialElement, List<Space> allSpaces)
        {
            if (spatialElement == null)
            {
                return null;
            }
            double temperature = ElementInfoCS.GetParameterValueAsDoubleNotNullable(spatialElement, Teta_it_ParameterName);
            if (temperature >= 1)
            {
                return temperature;
            }
            Space space = spatialElement as Space;
            if (space == null)
            {
                if (allSpaces == null)
                {
                    allSpaces = new FilteredElementCollector(spatialElement.Document).OfClass(typeof(Space)).Cast<Space>().ToList();
                }
                space = allSpaces.FirstOrDefault(s => s.Room != null && s.Room.Id == spatialElement.Id);
            }
            if (space != null && space.Zone != null)
            {
                temperature = ElementInfoCS.GetParameterValueAsDoubleNotNullable(space.Zone, BuiltInParameter.ZONE_TEMPERATURE);
                if (temperature >= 1)
                {
                    return temperature;
                }
            }
            return null;
        }

        #endregion

        #region Update

        private static double GetWidth(Element element)
        {
            return (double)GetValue(element, Width_ParameterName);
        }

        /// <summary>
        /// The type of the family for the power: among the types whose width lies between the
        /// minimal share of maxWidth and maxWidth (all types when none does, or without maxWidth),
        /// the least powerful one that gives the power at the room temperature, else the most
        /// powerful one. factorTC and power are those of the type chosen.
        /// </summary>
        private static FamilySymbol ChooseSymbol(Family family, double requiredPower, double roomTemperature, double maxWidth, ref double factorTC, ref double power)
        {
            List<FamilySymbol> symbols = family.Symbols.Cast<FamilySymbol>().ToList();
            if (maxWidth > 0)
            {
                double minWidth = maxWidth * (MinimalRadiatorWidthPercent - MinimalRadiatorWidthPercent_Delta);
                List<FamilySymbol> fitting = symbols.Where(s => GetWidth(s) >= minWidth - 0.001 && GetWidth(s) <= maxWidth + 0.001).ToList();
                if (fitting.Count > 0)
                {
                    symbols = fitting;
                }
            }
            FamilySymbol chosen = null;
            double chosenPower = 0, chosenFactor = 0;
            FamilySymbol strongest = null;
            double strongestPower = -1, strongestFactor = 0;
            foreach (FamilySymbol symbol in symbols)
            {
                double factor = GetFactorTC(symbol, roomTemperature);
                double p = (double)GetValue(symbol, Power_ParameterName) * factor;
                if (p >= requiredPower && (chosen == null || p < chosenPower))
                {
                    chosen = symbol;
                    chosenPower = p;
                    chosenFactor = factor;
                }
                if (p > strongestPower)
                {
                    strongest = symbol;
                    strongestPower = p;
                    strongestFactor = factor;
                }
            }
            if (chosen == null)
            {
                chosen = strongest;
                chosenPower = strongestPower;
                chosenFactor = strongestFactor;
            }
            factorTC = chosenFactor;
            power = chosenPower;
            return chosen;
        }

        /// <summary>
        /// The data for the update of the radiators, room by room for the rooms with a heating
        /// load: a locked radiator, or one in a room with windows but under none of them, keeps
        /// its type and its output counts against the room's load; the rest of the load is shared
        /// out over the radiators under windows by the windows' widths (each gets the type that
        /// gives its share and fits under its window), or, in a room without windows, evenly over
        /// the unlocked radiators. The split flags of the layout are not used here.
        /// </summary>
        public List<InserRadiatorData> GetData4Update(List<FamilyInstance> radiators, bool splitRadiators, bool splitRadiatorsDifferentHeights)
        {
            List<InserRadiatorData> list = new List<InserRadiatorData>();
            List<Space> allSpaces = new FilteredElementCollector(_document).OfClass(typeof(Space)).Cast<Space>().ToList();

            Dictionary<string, List<ElementInfoCS>> radiatorsByRoom = new Dictionary<string, List<ElementInfoCS>>();
            Dictionary<string, SpatialElement> rooms = new Dictionary<string, SpatialElement>();
            foreach (FamilyInstance radiator in radiators)
            {
                ElementInfoCS info = new ElementInfoCS(radiator, true);
                SpatialElement spatialElement = MyElement.GetSpatialElement(info, false);
                if (spatialElement == null)
                {
                    continue;
                }
                if (!radiatorsByRoom.ContainsKey(spatialElement.UniqueId))
                {
                    radiatorsByRoom[spatialElement.UniqueId] = new List<ElementInfoCS>();
                    rooms[spatialElement.UniqueId] = spatialElement;
                }
                radiatorsByRoom[spatialElement.UniqueId].Add(info);
            }

            foreach (KeyValuePair<string, List<ElementInfoCS>> pair in radiatorsByRoom)
            {
                try
                {
                    double? designHeatingLoad = null;
                    double roomTemperature = 0;
                    GetData_LoadAndTemperature(allSpaces, pair.Value[0], ref designHeatingLoad, ref roomTemperature);
                    if (!designHeatingLoad.HasValue || roomTemperature < 1)
                    {
                        continue;
                    }

                    FoundRadiatorsData found = new FoundRadiatorsData(null, null, this, true);
                    foreach (ElementInfoCS info in pair.Value)
                    {
                        found.AddRadiator(info, rooms[pair.Key]);
                    }
                    List<FoundRadiator> changing = found.GetChangeTypeCalculation();
                    List<FoundRadiator> included = found.GetIncludeInPowerCalculation() ?? new List<FoundRadiator>();

                    double remaining = designHeatingLoad.Value;
                    List<FamilyInstance> free = new List<FamilyInstance>();
                    foreach (FoundRadiator foundRadiator in included)
                    {
                        FamilyInstance radiator = foundRadiator.Radiator.Element as FamilyInstance;
                        bool sizeLock = ElementInfoCS.GetParameterValueAsBooleanNotNullable(radiator, SizeLock_ParameterName);
                        if (changing != null || sizeLock)
                        {
                            double factor = GetFactorTC(radiator.Symbol, roomTemperature);
                            double power = (double)GetValue(radiator.Symbol, Power_ParameterName) * factor;
                            remaining -= power;
                            list.Add(new InserRadiatorData(radiator, radiator.Symbol, factor, power, null, false));
                        }
                        else
                        {
                            free.Add(radiator);
                        }
                    }
                    remaining = Math.Max(remaining, 0);

                    if (changing != null)
                    {
                        double totalWidth = 0;
                        foreach (FoundRadiator foundRadiator in changing)
                        {
                            totalWidth += GetWidth(GetElementByUid(foundRadiator.WindowsUid, foundRadiator.LinkedInstanceUID));
                        }
                        foreach (FoundRadiator foundRadiator in changing)
                        {
                            Element window = GetElementByUid(foundRadiator.WindowsUid, foundRadiator.LinkedInstanceUID);
                            FamilyInstance radiator = foundRadiator.Radiator.Element as FamilyInstance;
                            double windowWidth = GetWidth(window);
                            double share = totalWidth > 0 ? remaining * windowWidth / totalWidth : remaining / changing.Count;
                            double factor = 0, power = 0;
                            FamilySymbol symbol = ChooseSymbol(radiator.Symbol.Family, share, roomTemperature, windowWidth, ref factor, ref power);
                            list.Add(new InserRadiatorData(window, symbol, factor, power, found, true));
                        }
                    }
                    else
                    {
                        foreach (FamilyInstance radiator in free)
                        {
                            double factor = 0, power = 0;
                            FamilySymbol symbol = ChooseSymbol(radiator.Symbol.Family, remaining / free.Count, roomTemperature, 0, ref factor, ref power);
                            list.Add(new InserRadiatorData(radiator, symbol, factor, power, null, false));
                        }
                    }
                }
                catch (Exception ex)
                {
                    DebugUtilities.WriteLine(" GetData4Update  ", ex);
                }
            }
            return list;
        }

        /// <summary>
        /// The element of the project, or of the link instance's document, with the unique id.
        /// </summary>
        private Element GetElementByUid(string uniqueId, string linkedInstanceUid)
        {
            Document document = _document;
            if (!string.IsNullOrEmpty(linkedInstanceUid))
            {
                RevitLinkInstance link = _document.GetElement(linkedInstanceUid) as RevitLinkInstance;
                if (link != null && link.GetLinkDocument() != null)
                {
                    document = link.GetLinkDocument();
                }
            }
            return document.GetElement(uniqueId);
        }

        /// <summary>
        /// The stored (old) and the current (new) insert point of the window paired with the
        /// radiator; the current one is stored from now on. Both stay null without a pairing.
        /// </summary>
        public void GetInsertedRadiatorData(Element room, Element radiator, ref XYZ newInsertPoint, ref XYZ oldInsertPoint)
        {
            DataRow row = Common.Persistence.InsertedRadiatorDataPersistenceData.GetRow(radiator);
            if (row == null)
            {
                return;
            }
            Element window = Common.Persistence.InsertedRadiatorDataPersistenceData.GetWindow(row);
            if (window == null)
            {
                return;
            }
            oldInsertPoint = Common.Persistence.InsertedRadiatorDataPersistenceData.GetInsertPoint(row);
            newInsertPoint = MyGeometry.GetLocationPointPoint(window);
            if (!newInsertPoint.IsAlmostEqualTo(oldInsertPoint))
            {
                Common.Persistence.InsertedRadiatorDataPersistenceData.SetInsertPoint(radiator, newInsertPoint);
            }
        }

        #endregion

        public partial class FoundRadiatorsData
        {
            /// <summary>
            /// The window itself for a window nested in another family instance: the outermost
            /// instance.
            /// </summary>
            public Element GetWindow(Element element)
            {
                FamilyInstance familyInstance = element as FamilyInstance;
                while (familyInstance != null && familyInstance.SuperComponent is FamilyInstance)
                {
                    familyInstance = (FamilyInstance)familyInstance.SuperComponent;
                }
                return familyInstance ?? element;
            }

            /// <summary>
            /// Adds the window to the list unless it is there.
            /// </summary>
            public void AddWindow(ref List<ElementInfoCS> windows, Element window)
            {
                if (window != null && !windows.Any(w => w.Element.UniqueId == window.UniqueId))
                {
                    windows.Add(new ElementInfoCS(window));
                }
            }
        }
    }
}
