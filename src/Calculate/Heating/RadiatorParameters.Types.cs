/*
 * Holds the names, thresholds and types that radiator placement uses, centred on
 * FoundRadiatorsData, which sorts the radiators of a room by whether they sit at a window. Each
 * radiator passed to AddRadiator starts as IncludeInPowerCalculation. It is paired with a window
 * either from stored inserted-radiator data or by searching for windows in a box along its facing
 * direction, first in the host document and then in each linked document in turn. A paired
 * radiator becomes ChangeType unless its Size Lock parameter is set. CheckBehavior can later send
 * mismatched families back to IncludeInPowerCalculation, and InserRadiatorData reads the
 * ChangeType list to find the radiator already standing at its window.
 */
namespace PelreLia.Revit.BID.LorroZo.Calculate.Heating
{
    using System; 
    using System.Data;
    using System.Collections.Generic;

    using PelreLia.Revit.BID.LorroZo.Utilities;  
    using PelreLia.Revit.BID.LorroZo.Common;  

    using Autodesk.Revit.DB;

    using System.Linq; 

    public partial class RadiatorParameters
    {

        #region Fields
        /// <summary>
        /// Name, field name, documentation text and GUID string of the inserted-radiator data
        /// schema; the four values identify one schema and belong together.
        /// </summary>
        public static string InsertedRadiatorData1_SchemaName = "InsertedRadiatorDataSchema1";
        public static string InsertedRadiatorData1_FieldName = "InsertedRadiatorDataField1";
        public static string InsertedRadiatorData1_Documentation = "InsertedRadiatorDataField Schema";
        public static string InsertedRadiatorData1_GUID = "30a7cf80-38a9-4c8b-87e2-ba5ae6f87d8b";
        public static string WindowCenter_FamilyName = "Window Center";

        public static string Factor_ParameterName = "Factor";
        public static string FactorTC_ParameterName = "Factor TC";
        public static string Flow_ParameterName = "Flow";
        public static string SizeLock_ParameterName = "Size Lock";

        public static string Power_ParameterName = "Power";
        public static string PressureDropV_ParameterName = "Pressure Drop V";
        public static string PressureDropR_ParameterName = "Pressure Drop R"; 
        public static string PowerCalculated_ParameterName = "Power Calculated";

        public static string Temperature_Values_ParameterName = "Temperature-Values";

        public static string DesignHeatingLoad_ParameterName = "Design Heating Load";
        public static string Teta_it_ParameterName = "θit";

        public static double MinimalRadiatorWidthPercent = 0.75;
        public static double MinimalRadiatorWidthPercent_Delta = 0.0;
        /// <summary>
        /// 700 W and 60 W are passed through Common.MyUnit.CovertToAPI with DUT_WATTS, so these
        /// fields hold API-unit values and must be compared with loads in the same units.
        /// </summary>
        public static double DesignHeatingLoad_MinimumReductionThreshold = Common.MyUnit.CovertToAPI(700.0, DisplayUnitType.DUT_WATTS);
        public static double DesignHeatingLoad_ReductionPerRoom = Common.MyUnit.CovertToAPI(60.0, DisplayUnitType.DUT_WATTS); 
        public static string LayoutValue = "1";

        /// <summary>
        /// Integer value of the mechanical equipment category, kept so it can be compared against
        /// stored integer category ids.
        /// </summary>
        private static int iMechanicalEquipmentBuiltInCategory = (int)BuiltInCategory.OST_MechanicalEquipment;
        #endregion



        #region Types

        /// <summary>
        /// One radiator insertion: the element it relates to, the family symbol to place, the TC
        /// factor, the recalculated power and whether the room has windows.
        /// </summary>
        public class InserRadiatorData
        {
            public Element RelatedElement;
            public Element FamilySymbol;
            public double FactorTC;
            public double RecalculatedPower;
            public string FoundRadiatorUid;
            public bool RoomWithWindows;

            public InserRadiatorData()
            {
            }

            /// <summary>
            /// When addtitionalRadiators is given, FoundRadiatorUid is set to the radiator whose
            /// ChangeType entry points at RelatedElement as its window, so RelatedElement must not
            /// be null in that case.
            /// </summary>
            public InserRadiatorData(Element RelatedElement, Element FamilySymbol, double FactorTC, double RecalculatedPower, FoundRadiatorsData addtitionalRadiators, bool roomWithWindows)
            {

                this.RoomWithWindows = roomWithWindows;
                this.RelatedElement = RelatedElement;
                this.FamilySymbol = FamilySymbol;
                this.FactorTC = FactorTC;
                this.RecalculatedPower = RecalculatedPower;

                if (addtitionalRadiators != null)
                {
                    // GetChangeTypeCalculation returns null rather than an empty list when nothing
                    // matches, hence the null check.
                    List<FoundRadiator> foundRadiators2 = addtitionalRadiators.GetChangeTypeCalculation();
                    if (foundRadiators2 != null)
                    {
                        foreach (var rad in foundRadiators2)
                        {
                            // No break, so if several ChangeType radiators name the same window,
                            // the last one in list order wins. With no match, FoundRadiatorUid
                            // stays null.
                            if (this.RelatedElement.UniqueId == rad.WindowsUid)
                            {
                                FoundRadiatorUid = rad.RadiatorUid;
                            }
                        }
                    }
                } 

            }

        }

        /// <summary>
        /// Pairs a position index with a width. WidthFactor is not set by the constructor and stays
        /// 0 until assigned.
        /// </summary>
        class WidthDtata
        {
            public int Index;
            public double Width;
            public double WidthFactor;

            internal WidthDtata(int index, double width)
            {
                Index = index;
                Width = width;
            }
        }

        /// <summary>
        /// Undefined is the enum default (0). Radiators added through AddRadiator never keep it,
        /// because SetAction overwrites it first.
        /// </summary>
        public enum RadiatorAction
        {
            Undefined,
            ChangeType,
            IncludeInPowerCalculation
        }

        /// <summary>
        /// A radiator found in a room, with the action chosen for it. WindowsUid, RadiatorUid and
        /// LinkedInstanceUID are filled only once a window has been paired with it.
        /// </summary>
        public class FoundRadiator
        {

            public ElementInfoCS Radiator;
            public RadiatorAction Action;
            public string WindowsUid;
            /// <summary>
            /// Unique id of the link instance whose document holds the window. It is null when the
            /// window is in the radiator's own document.
            /// </summary>
            public string LinkedInstanceUID;
            public string RadiatorUid;

            public FoundRadiator(ElementInfoCS Radiator)
            {
                this.Radiator = Radiator;
            }
        }

        public class InsertedRadiatorData
        {
            public string WindowUID;
            public string LinkedInstanceUID;
        }


        public partial class FoundRadiatorsData
        {
            /// <summary>
            /// Every radiator added, in insertion order, whatever its action.
            /// </summary>
            public List<FoundRadiator> Radiators;
            /// <summary>
            /// Windows known to be in the room. It is either the caller's list (same reference) or
            /// a list built up during the search.
            /// </summary>
            List<ElementInfoCS> _windowsInRoom;
            /// <summary>
            /// When true, windows are collected into _windowsInRoom as they are paired, and
            /// SetWindowsInRoom hands that list back.
            /// </summary>
            bool _initWindowsInRoom;
            List<LinkedDocumentInformation> _linkedDocumentInformationData;
            RadiatorParameters _radiatorParameters;

            public FoundRadiatorsData()
            {
                Radiators = new List<FoundRadiator>();
            }

            /// <summary>
            /// With initNew true the windowsInRoom argument is ignored and a new empty list is
            /// used, so nothing found during the search touches the caller's list until
            /// SetWindowsInRoom is called.
            /// </summary>
            public FoundRadiatorsData(List<ElementInfoCS> windowsInRoom, List<LinkedDocumentInformation> _linkedDocumentInformationData, RadiatorParameters radiatorParameters, bool initNew = false) : this()
            {
                _initWindowsInRoom = initNew;
                this._linkedDocumentInformationData = _linkedDocumentInformationData;
                _radiatorParameters = radiatorParameters;

                if (_initWindowsInRoom)
                {
                    _windowsInRoom = new List<ElementInfoCS>();
                }
                else
                {
                    _windowsInRoom = windowsInRoom;
                }
            }


            /// <summary>
            /// Classifies the radiator before storing it. The spatialElement argument is not read
            /// by the classification.
            /// </summary>
            public void AddRadiator(ElementInfoCS Radiator, SpatialElement spatialElement)
            {

                FoundRadiator foundRadiator = new FoundRadiator(Radiator);
                SetAction(ref foundRadiator, spatialElement);
                Radiators.Add(foundRadiator);
            }


            /// <summary>
            /// Default result is IncludeInPowerCalculation. It is changed only when a window is
            /// paired, and any exception leaves whatever action was set so far and is only logged.
            /// </summary>
            private void SetAction(ref FoundRadiator foundRadiator, SpatialElement spatialElement)
            {
                try
                {
                    foundRadiator.Action = RadiatorAction.IncludeInPowerCalculation;
                    ElementInfoCS eics = foundRadiator.Radiator;
                    FamilyInstance radiator = eics.Element as FamilyInstance;
                    bool sizeLock = ElementInfoCS.GetParameterValueAsBooleanNotNullable(radiator, SizeLock_ParameterName);

                    if (radiator != null && _windowsInRoom != null)
                    {

                        // Half-size of the search box. For a radiator hosted in a wall 0.5 units
                        // wide, delta = 0.5 × 2.0 = 1.0; otherwise it stays 2.0.
                        double delta = 2.0;
                        Wall wall;
                        try
                        {

                            if (eics.HostElement != null)
                            {
                                wall = eics.HostElement as Wall;
                                if (wall != null)
                                {
                                    delta = wall.Width * 2.0;
                                }
                            }
                        }
                        catch
                        {
                        }



                        string linkedInstanceUID_1st = null;
                        Instance fromInstance_1st = null;
                        Element window_1st = null;

                        // A stored pairing takes precedence. If it yields a window, that window is
                        // used and the geometric search below is skipped entirely.
                        _radiatorParameters.InsertedRadiatorDataPersistenceData.GetData(radiator, out fromInstance_1st, out window_1st);

                        if (fromInstance_1st !=null)
                        {
                            linkedInstanceUID_1st = fromInstance_1st.UniqueId;
                        } 
                        
                        if (window_1st != null)
                        {
                            if (_initWindowsInRoom)
                            {
                                AddWindow(ref _windowsInRoom, window_1st);
                            }

                            SetAction(ref foundRadiator, sizeLock, window_1st, radiator, linkedInstanceUID_1st);
                            return; 
                        }

                        // Search box spans the radiator location shifted delta in front of and
                        // delta behind its facing direction. With delta 1.0 and a facing of
                        // (0,1,0), the points are location ±(0,1,0).
                        Autodesk.Revit.DB.XYZ point = MyGeometry.GetLocationPointPoint(radiator);
                        Autodesk.Revit.DB.XYZ facingNormilized = radiator.FacingOrientation.Normalize();

                        Autodesk.Revit.DB.XYZ point1 = point + (facingNormilized * delta);
                        Autodesk.Revit.DB.XYZ point2 = point + (facingNormilized * delta * (-1.0));

                        Autodesk.Revit.DB.Document document = radiator.Document;

                        bool fixedWindow = false;

                        // -1 means the first pass searches the radiator's own document; each later
                        // pass advances to the next linked document.
                        int linkedInstanceIndex = -1;

                        while (true)
                        {

                            FilteredElementCollector collector = FilteredElementCollectorUtilities.GetFilteredElementCollectorByOutlinePoints(document, point1, point2, delta);
                            if (collector != null)
                            {
                                // Narrows the collector to windows only, so every element iterated
                                // below is a window from the current document.
                                collector.OfCategory(BuiltInCategory.OST_Windows);
                                
                                foreach (Element element in collector)
                                {
                                    bool found1 = false;

                                    // A window already known to be in the room is paired directly
                                    // and ends both the element loop and the document search.
                                    foreach (ElementInfoCS wallCS in _windowsInRoom)
                                    {
                                        if (wallCS.Element.UniqueId == element.UniqueId)
                                        {
                                            SetAction(ref foundRadiator, sizeLock, element, radiator, linkedInstanceUID_1st);
                                            found1 = true;
                                            fixedWindow = true;
                                            break;
                                        }
                                    }

                                    // Leaves the element loop on the first known window. Otherwise
                                    // the next window in the box is tried.
                                    if (found1)
                                    {
                                        break;
                                    }

                                    // Windows not yet known go through SetAction1, which pairs
                                    // only when the window and radiator share a spatial element.
                                    // This path does not set fixedWindow, so the search goes on
                                    // into linked documents and a later match can overwrite the
                                    // action.
                                    Element windowElement_ = GetWindow(element);
                                    SetAction1(ref foundRadiator, sizeLock, windowElement_, radiator, linkedInstanceUID_1st);

                                    // The pairing is recorded in the inserted-radiator data; row
                                    // stays null when nothing is added, and then position
                                    // correction is skipped.
                                    DataRow row=null;
                                    List<string> list_ = new List<string>();
                                    _radiatorParameters.InsertedRadiatorDataPersistenceData.AddInsertedRadiatorData(ref row, radiator, windowElement_, true);
                                    if (row != null)
                                    {
                                        _radiatorParameters.CorrectRadiatorsPositions(row, ref list_);
                                    }
                                }
                            }

                            // The search ends on a direct match, when there is no link
                            // information, after the last linked document, or at a link entry
                            // without an instance.
                            if (fixedWindow || _linkedDocumentInformationData == null)
                            {
                                break;
                            }
                            else
                            {
                                linkedInstanceIndex = linkedInstanceIndex + 1;

                                if (linkedInstanceIndex >= _linkedDocumentInformationData.Count)
                                {
                                    break;
                                }
                                else
                                {
                                    LinkedDocumentInformation linkedDocumentInformation = _linkedDocumentInformationData[linkedInstanceIndex];

                                    if (linkedDocumentInformation != null && linkedDocumentInformation.instance != null)
                                    {
                                        // Windows found from here on are tagged with this link
                                        // instance's id instead of the one from stored data.
                                        linkedInstanceUID_1st = linkedDocumentInformation.instance.UniqueId;
                                        Autodesk.Revit.DB.Transform transform = linkedDocumentInformation.instance.GetTransform();
                                        Autodesk.Revit.DB.Transform reverseTransform = transform.Inverse;

                                        // Link documents use their own coordinates, so both box
                                        // corners are mapped through the inverse of the link
                                        // transform before the next collector is built.
                                        point1 = MyGeometry.GetPointTransformed(reverseTransform, point + (facingNormilized * delta));
                                        point2 = MyGeometry.GetPointTransformed(reverseTransform, point + (facingNormilized * delta * (-1.0)));

                                        document = linkedDocumentInformation.document;
                                    }
                                    else
                                    {
                                        break; 
                                    }
                                }
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Logged and swallowed, so AddRadiator still adds the radiator with its
                    // current action.
                    DebugUtilities.WriteLine(" Check4Windows(ref FoundRadiator radiator)  ", ex);
                }
            }

            /// <summary>
            /// Acts only when windows are being collected. The window is added to the room list and
            /// paired only when its spatial element and the radiator's spatial element have the
            /// same unique id; otherwise nothing changes.
            /// </summary>
            private void SetAction1(ref FoundRadiator foundRadiator, bool fix, Element window, FamilyInstance radiator, string linkedInstanceUID = null)
            {
                if (_initWindowsInRoom)
                {
                    ElementInfoCS eics = new ElementInfoCS(window, null, true, _linkedDocumentInformationData);
                    Autodesk.Revit.DB.SpatialElement spatialElement1 = MyElement.GetSpatialElement(eics, false);
                    Autodesk.Revit.DB.SpatialElement spatialElement2 = MyElement.GetSpatialElement(foundRadiator.Radiator, false);

                    if (spatialElement1.UniqueId == spatialElement2.UniqueId)
                    {
                        AddWindow(ref _windowsInRoom, eics.Element);
                        SetAction(ref foundRadiator, fix, window, radiator, linkedInstanceUID);
                    }
                }
            }

            /// <summary>
            /// Records the pairing. A size-locked radiator (fix true) stays in the power
            /// calculation, and any other radiator under a window is marked for a type change.
            /// </summary>
            private void SetAction(ref FoundRadiator foundRadiator, bool fix, Element el, FamilyInstance radiator, string linkedInstanceUID=null)
            {
                if (fix)
                {
                    foundRadiator.Action = RadiatorAction.IncludeInPowerCalculation;
                }
                else
                {
                    foundRadiator.Action = RadiatorAction.ChangeType;
                }

                foundRadiator.WindowsUid = el.UniqueId;
                foundRadiator.RadiatorUid = radiator.UniqueId;
                foundRadiator.LinkedInstanceUID = linkedInstanceUID;
            }


            /// <summary>
            /// Returns null, not an empty list, when no radiator matches or the query throws, so
            /// callers must check for null.
            /// </summary>
            public List<FoundRadiator> GetIncludeInPowerCalculation()
            {
                try
                {
                    var list1 = Radiators.Where(item => item.Action == RadiatorAction.IncludeInPowerCalculation).ToList();

                    if (list1.Count == 0)
                    {
                        return null;
                    }
                    else
                    {
                        return list1;
                    }
                }
                catch (Exception ex)
                {
                    DebugUtilities.WriteLine("   GetIncludeInPowerCalculation()  ", ex);
                }
                return null;
            }

            /// <summary>
            /// Same filtering as GetIncludeInPowerCalculation for ChangeType, with the same
            /// null-on-empty result.
            /// </summary>
            public List<FoundRadiator> GetChangeTypeCalculation()
            {
                try
                {
                    var list1 = Radiators.Where(item => item.Action == RadiatorAction.ChangeType).ToList();

                    if (list1.Count == 0)
                    {
                        return null;
                    }
                    else
                    {
                        return list1;
                    }
                } 
                catch (Exception ex)
                {
                    DebugUtilities.WriteLine("   GetChangeTypeCalculation()  ", ex);
                }
                return null;
            }

            /// <summary>
            /// Replaces the caller's reference with the collected list only when the instance built
            /// its own list; otherwise windowsInRoom is left untouched.
            /// </summary>
            public void SetWindowsInRoom(ref List<ElementInfoCS> windowsInRoom)
            {
                if (_initWindowsInRoom)
                {
                    windowsInRoom = _windowsInRoom;
                }
            }

            /// <summary>
            /// Any radiator whose family's FAMILY_STRUCT_MATERIAL_TYPE value differs from that of
            /// the given family is put back into the power calculation, even if it was marked
            /// ChangeType. Radiators that are not family instances are skipped.
            /// </summary>
            public void CheckBehavior(Family family)
            {
                foreach(var radiator in Radiators)
                {
                    FamilyInstance familyInstance = radiator.Radiator.Element as FamilyInstance;

                    if (familyInstance!=null)
                    {
                        int bhav1 = (int)ElementInfoCS.GetParameterValue(familyInstance.Symbol.Family, BuiltInParameter.FAMILY_STRUCT_MATERIAL_TYPE);
                        int bhav2 = (int)ElementInfoCS.GetParameterValue(family, BuiltInParameter.FAMILY_STRUCT_MATERIAL_TYPE);

                        if (bhav1 != bhav2)
                        {
                            radiator.Action = RadiatorAction.IncludeInPowerCalculation;
                        }

                    } 
                }

            } 
               
        }

        #endregion
    }
}
