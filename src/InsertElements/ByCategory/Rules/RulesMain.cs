/*
 * Turns the insert rule stored on a family symbol's element info into a rule object and runs it.
 * It also provides static helpers that place a symbol under a window on the window's host wall.
 * The constructor reads the rule item, the symbol and the related elements once, and
 * InsertElements executes whatever GetRuleObject returns. InsetUnderWindow2SpatialElement calls
 * HaveSingleSpatialElementOnLocationPoint before creating the instance and NeedFlip4SpatialElement
 * after it. Both helpers probe for a spatial element one wall width to either side of a point.
 */
using System.Collections.Generic;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.Serializations.RuleParameters;
using PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.Interfaces;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.RulesConfiguration;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Category = Autodesk.Revit.DB.Category;
using Document = Autodesk.Revit.DB.Document;
using Element = Autodesk.Revit.DB.Element;
using Parameter = Autodesk.Revit.DB.Parameter;
using StorageType = Autodesk.Revit.DB.StorageType;
using Wall = Autodesk.Revit.DB.Wall;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.ByCategory.Rules
{
    public class RulesMain
    {
        private readonly ElementInfoCS _elementInfo4Symbol;
        private readonly RulesConfigurationItem _rulesConfigurationItem;
        private readonly List<ElementInfoCS> _relatedElements;
        private FamilySymbol _familySymbol;

        public RulesMain(ElementInfoCS elementInfo, List<ElementInfoCS> relatedElements)
        {
            _elementInfo4Symbol = elementInfo;
            var o = elementInfo.AdditionalProperties.GetValue(FamilySymbolController.SelectedConfigurationRule_ParameterName);
            _rulesConfigurationItem = o as RulesConfigurationItem;
            _familySymbol = elementInfo.Element as FamilySymbol;
            _relatedElements = relatedElements;
        }

        /// <summary>
        /// Only the UnderWindowsPower type produces an object, which is initialized with the
        /// symbol's element info and the related elements. Any other type returns null.
        /// </summary>
        public IRule GetRuleObject()
        {
            if (_rulesConfigurationItem.Rule == ElementInserRulesType.UnderWindowsPower)
            {
                var underWindowsPower = new UnderWindowsPower();
                return underWindowsPower.Init(_elementInfo4Symbol, _relatedElements);
            }
            return null;
        }

        /// <summary>
        /// Returns the rule's Execute result. A null rule object or any exception lands in the
        /// catch, which logs it and returns false; a false result stops the loop in
        /// GenericButton_Click.
        /// </summary>
        public bool InsertElements()
        {
            try
            {
                var ruleObject = GetRuleObject();
                return ruleObject.Execute();

            }
            catch (System.Exception e)
            {
                DebugUtilities.WriteLine(" aaaa  ", e);
            }
            return false;
        }

          /// <summary>
          /// oWindows can be a window hosted by a wall, or a curtain wall mullion whose super
          /// component is a family instance hosted by a wall. If the method returns early or
          /// throws, familyInstance keeps the value the caller passed in.
          /// </summary>
          public static void InsetUnderWindow2SpatialElement(Autodesk.Revit.DB.FamilySymbol symbol,
            Autodesk.Revit.DB.FamilyInstance oWindows,
            RuleParameterSet oRuleParameterSet,
            ref Autodesk.Revit.DB.FamilyInstance familyInstance
            )
        {
            try
            {
                Document _doc = symbol.Document;


                Wall wall = null;
                FamilyInstance window = null;
                if (oWindows.Category.Id.IntegerValue == (int)BuiltInCategory.OST_CurtainWallMullions
                    && oWindows.SuperComponent != null)
                {
                    window = oWindows.SuperComponent as FamilyInstance;
                    if (window != null)
                    {
                        wall = window.Host as Wall;
                    }
                }

                if (oWindows.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows)
                {
                    wall = oWindows.Host as Wall;
                }


                if (wall == null)
                    return;
                bool needFlip = false;
                List<SpatialElement> foundSE = null;
                // If spatial elements are found on both sides of the wall, needFlip is set. If one
                // is found only on the orientation side, or none is found, the method returns
                // without creating an instance. If one is found only on the opposite side,
                // insertion continues with needFlip still false.
                if (!HaveSingleSpatialElementOnLocationPoint(oWindows, wall.Orientation.Normalize(), wall.Width,  ref foundSE))
                {
                    if (foundSE.Count == 2)
                    {
                        needFlip = true;
                    }
                    else
                    {
                        return;
                    }
                }
               
                XYZ hostPoint = MyGeometry.GetLocationPointPoint(oWindows);
                familyInstance = _doc.Create.NewFamilyInstance(hostPoint, symbol,
                    wall,
                    oWindows.Level,
                          Autodesk.Revit.DB.Structure.StructuralType.NonStructural);

                // The document is regenerated after creation and again after the phase change. If
                // setting the phase fails, the error is ignored and the instance keeps the phase
                // it got when created.
                DocumentManager.RegenerateDocument(_doc);
                try
                {
                    familyInstance.get_Parameter(BuiltInParameter.PHASE_CREATED).Set(oWindows.PhaseCreated.Id);
                }
                catch (System.Exception e1)
                {

                }
                DocumentManager.RegenerateDocument(_doc);

                // set elevation
                Parameter pInstance1 = familyInstance.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM);
                if (pInstance1 != null)
                {
                    if (pInstance1.StorageType == StorageType.Double)
                    {
                        // The elevation comes from the Elevation value of the rule parameter set.
                        // It is applied only when the instance has an elevation parameter stored
                        // as a double.
                        double elevaion = oRuleParameterSet.GetValueDouble("Elevation");
                        pInstance1.Set(elevaion);
                    }
                }

                // When both sides have spatial elements, the instance is flipped at once.
                // Otherwise NeedFlip4SpatialElement probes along the instance's own facing
                // direction.
                if (needFlip)
                {
                    familyInstance.flipFacing();
                    familyInstance.flipHand();
                }
                else
                {
                    if (NeedFlip4SpatialElement(familyInstance, familyInstance.FacingOrientation.Normalize(), wall.Width))
                    {
                        familyInstance.flipFacing();
                        familyInstance.flipHand();
                    }
                }
            }
            catch (System.Exception e)
            {

            }
        }

        /// <summary>
        /// Returns false when the probe at the point plus delta times vector finds a spatial
        /// element in the creation phase. Returns true when only the probe at the point minus delta
        /// times vector finds one, and false when neither does. For example, at (10, 0, 0) with
        /// vector (1, 0, 0) and delta 0.5, it probes (10.5, 0, 0) first and then (9.5, 0, 0).
        /// </summary>
        public static bool NeedFlip4SpatialElement(FamilyInstance familyInstance, XYZ vector, double delta)
        {
            try
            {
                XYZ hostPoint = MyGeometry.GetLocationPointPoint(familyInstance);
                Document document = familyInstance.Document;
                var newHostPoint = hostPoint + vector * delta;
                SpatialElement foundSE = MyElement.GetSpatialElementAtPoint(document,
                    familyInstance.PhaseCreated,
                    newHostPoint, true);
                if (foundSE != null)
                {
                    return false;
                }
                newHostPoint = hostPoint + vector * delta * (-1);
                foundSE = MyElement.GetSpatialElementAtPoint(document, familyInstance.PhaseCreated, newHostPoint, true);
                if (foundSE != null)
                {
                    return true;
                }
            }
            catch (System.Exception e1)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns true only when a spatial element is found on the minus side and none on the plus
        /// side. foundSE is replaced by a new list, with the plus-side element added first. After a
        /// false result, a count of 2 means both sides had an element, 1 means only the plus side
        /// did, and 0 means neither did.
        /// </summary>
        public static bool HaveSingleSpatialElementOnLocationPoint(Element element, XYZ vector, double delta, ref List<SpatialElement> foundSE)
        {
            try
            {
                SpatialElement foundSE1 = null;
                foundSE = new List<SpatialElement>();

                bool haveBlannedSE = false;
                XYZ mPoint = MyGeometry.GetLocationPointPoint(element);
                Document document = element.Document;
                var newHostPoint = mPoint + vector * delta;
                foundSE1 = MyElement.GetSpatialElementAtPoint(document,
                   element.PhaseCreated,
                    newHostPoint, true);
                if (foundSE1 != null)
                {
                    haveBlannedSE = true;
                    var se = MyElement.GetSpatialElementAtPoint(document,
                        element.PhaseCreated, newHostPoint, true);
                    foundSE.Add(se);
                }
                newHostPoint = mPoint + vector * delta * (-1);
                foundSE1 = MyElement.GetSpatialElementAtPoint(document, element.PhaseCreated, newHostPoint, true);
                if (foundSE1 != null)
                {

                    var se = MyElement.GetSpatialElementAtPoint(document,
                        element.PhaseCreated, newHostPoint, true);
                    foundSE.Add(se);
                    if (!haveBlannedSE)
                    {
                        return true;
                    }
                }
            }
            catch (System.Exception e1)
            {
            }
            return false;
        }
    }
}
