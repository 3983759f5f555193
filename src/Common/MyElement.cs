/*
 * Static Revit API helpers that find elements by id or unique id, read a parameter under alternate
 * names, let the user pick elements into the UI selection, make linear arrays without association,
 * tabulate family and type names, choose a room or space for an element or point, derive a beam's
 * top line and split a line-based element at a point. The class has no fields, so calls share no
 * state and may run in any order. Some methods build on others: GetTopBoundLine calls GetBeamH,
 * which falls back to GetObjectTypeAsElementType, and the point-based spatial lookup filters what
 * GetSpatialElementsAtPoint collects. Many methods catch exceptions and return null, false, 0 or
 * an empty result, so callers must check the return value. The array and split helpers change the
 * model and therefore need an open transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI.Selection;

using forms = System.Windows.Forms;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Structure;
using System.Data;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// Holds only static methods; nothing is cached between calls.
    /// </summary>
    public class MyElement
    {
        /// <summary>
        /// Splits a semicolon-separated list of parameter names and tries each trimmed name in
        /// order, returning the first parameter found. For example, "Comments; Kommentare" tries
        /// "Comments", then "Kommentare". Returns null when no name matches or when an exception is
        /// thrown, for example because the list or the element is null.
        /// </summary>
        public static Parameter GetMultiLanguageParameter(Element element, string parameterTranslations)
        {
            try
            {
                // An empty string yields one empty name, which is still tried.
                string[] translations = parameterTranslations.Split(';');
                Parameter parameter = null;

                foreach (string translation in translations)
                {
                    parameter = element.get_Parameter(translation.Trim());
                    if (parameter != null) return parameter;
                }

                // This line is reached only after every name has failed, so the value is null
                // here.
                return parameter;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Builds a new array that holds the first array's elements, then the second's. Order and
        /// duplicates are kept, and the inputs are not modified. A null input array throws, because
        /// nothing here catches the exception.
        /// </summary>
        public static ElementArray MergeElementArrays(ElementArray oElementArray1, ElementArray oElementArray2)
        {
            ElementArray elementArray = new ElementArray();
            foreach (Element oElement in oElementArray1)
            {
                elementArray.Append(oElement);
            }
            foreach (Element oElement in oElementArray2)
            {
                elementArray.Append(oElement);
            }
            return elementArray;
        }
        public static ElementArray MergeElementArrays(ElementArray oElementArray1, ElementArray oElementArray2, ElementArray oElementArray3)
        {
            // Merges from the right. Order is still array 1, then 2, then 3, at the cost of one
            // extra intermediate array.
            return MergeElementArrays(oElementArray1, MergeElementArrays(oElementArray2, oElementArray3));

        }
        public static ElementArray MergeElementArrays(ElementArray oElementArray1, ElementArray oElementArray2, ElementArray oElementArray3, ElementArray oElementArray4)
        {
            return MergeElementArrays(oElementArray1, MergeElementArrays(oElementArray2, MergeElementArrays(oElementArray3, oElementArray4)));

        }

        /// <summary>
        /// Returns the element with this integer id from the first document in the sequence that
        /// contains it. Because the same integer can name unrelated elements in different
        /// documents, the order of the sequence decides the result. Any exception, such as a null
        /// sequence, ends the search and returns null: element is non-null only right before the
        /// break.
        /// </summary>
        public static Element GetElement(IEnumerable<Document> documents, int id)
        {
            Element element = null;
            try
            {
                foreach (Document document in documents)
                {
                    Document doc = document;
                    ElementId elementId = new ElementId(id);

                    element = doc.GetElement(elementId);

                    if (element != null)
                    {
                        break;
                    }
                }

            }
            catch { }
            return element;
        }

        /// <summary>
        /// retrun a element with id of element
        /// </summary>
        /// <param name="oDocument"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Element GetElement(Autodesk.Revit.DB.Document oDocument, int id)
        {
            // No null check is done; an id that matches no element gives null from
            // Document.GetElement.
            Autodesk.Revit.DB.ElementId oElementId = new ElementId(id);
            return oDocument.GetElement(oElementId);
        }

        /// <summary>
        /// retrun a element with elementId of element
        /// </summary>
        /// <param name="oDocument"></param>
        /// <param name="elementId"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Element GetElement(Autodesk.Revit.DB.Document oDocument, Autodesk.Revit.DB.ElementId elementId)
        {
            return oDocument.GetElement(elementId);
        }

        /// <summary>
        /// retrun a element with id of element
        /// </summary>
        /// <param name="oDocument"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Element GetElement(Autodesk.Revit.UI.UIDocument oDocument, int id)
        {
            Autodesk.Revit.DB.ElementId oElementId = new ElementId(id);
            return oDocument.Document.GetElement(oElementId);
        }

        /// <summary>
        /// Returns a point only for point-based elements. Line-based elements (LocationCurve),
        /// unplaced elements and null give null.
        /// </summary>
        public static Autodesk.Revit.DB.XYZ GetElementLocationPoint(Autodesk.Revit.DB.Element oElement)
        {
            if (oElement != null && oElement.Location != null && oElement.Location is Autodesk.Revit.DB.LocationPoint)
            {
                Autodesk.Revit.DB.LocationPoint oLocationPoint = oElement.Location as Autodesk.Revit.DB.LocationPoint;
                if (oLocationPoint != null && oLocationPoint.Point != null)
                {
                    return oLocationPoint.Point;
                }
            }
            return null;
        }

        public static Autodesk.Revit.DB.FamilyInstance GetElementAsFamilyInstance(Autodesk.Revit.DB.Document oDocument, int id)
        {
            Autodesk.Revit.DB.FamilyInstance oFamilyInstance = null;
            // Looks the element up by integer id, then keeps it only when it is a FamilyInstance.
            // Any other element, or a missing one, gives null.
            Autodesk.Revit.DB.Element oElement = GetElement(oDocument, id);

            if (oElement is Autodesk.Revit.DB.FamilyInstance)
            {
                oFamilyInstance = oElement as Autodesk.Revit.DB.FamilyInstance;
            }
            else if (oElement is Autodesk.Revit.DB.Panel)
            {
                Autodesk.Revit.DB.Panel panel = oElement as Autodesk.Revit.DB.Panel;
                oFamilyInstance = panel;
            }
            else
            {
                oFamilyInstance = null;
            }
            return oFamilyInstance;
        }

        /// <summary>
        /// Formats the result as "Family : Type". For example, a family instance of family "Chair"
        /// with type "Standard" gives "Chair : Standard". Any element that is not a family instance
        /// gives " : ", with both sides empty.
        /// </summary>
        public static string GetDisplayName(Autodesk.Revit.DB.Element oElement)
        {
            string subCategoryInfo = "";
            string typeInfo = "";
            if (oElement is Autodesk.Revit.DB.FamilyInstance)
            {
                Autodesk.Revit.DB.FamilyInstance oFamilyInstance = oElement as Autodesk.Revit.DB.FamilyInstance;
                subCategoryInfo = oFamilyInstance.Symbol.Family.Name;
                typeInfo = oFamilyInstance.Symbol.Name;
            }
            return subCategoryInfo + " : " + typeInfo;
        }

        /// <summary>
        /// Scans only the elements owned by the given view, such as view-specific annotations, and
        /// compares UniqueId exactly. A model element that is merely visible in the view is not
        /// found, and a miss returns null. The cost is linear in the number of elements the view
        /// owns.
        /// </summary>
        public static Element GetElement(Autodesk.Revit.DB.View objView, string uid)
        {
            IEnumerator iterate = null;

            FilteredElementCollector collector = new FilteredElementCollector(objView.Document);
            ElementOwnerViewFilter ruleFilter = new ElementOwnerViewFilter(objView.Id);

            iterate = collector.WherePasses(ruleFilter).GetEnumerator();

            while (iterate.MoveNext())
            {
                Element element = iterate.Current as Element;
                if (element.UniqueId == uid)
                {
                    return element;
                }
            }

            return null;

        }

        /// <summary>
        /// Get the type of an element as element
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static Element GetObjectTypeAsElement(Element element)
        {
            // Resolves the element's type through GetTypeId. Elements without a type give an
            // invalid id and therefore null. Exceptions, including a null element, are logged and
            // return null.
            try
            {
                Autodesk.Revit.DB.ElementId elementId = element.GetTypeId();
                Element typeOfElement = ((Element)element.Document.GetElement(elementId));
                return typeOfElement;
            }
            catch (Exception x)
            {
                DebugUtilities.WriteLine(" GetObjectTypeAsElement(Autodesk.Revit.DB.Element element)  ", x);
            }
            return null;
        }

        /// <summary>
        /// Get the type of an element
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static ElementType GetObjectTypeAsElementType(Element element)
        {
            try
            {
                Autodesk.Revit.DB.ElementId elementId = element.GetTypeId();
                // The 'as' cast yields null when the type id resolves to something other than an
                // ElementType.
                Autodesk.Revit.DB.ElementType typeOfElement = element.Document.GetElement(elementId) as ElementType;
                return typeOfElement;
            }
            catch (Exception x)
            {
                DebugUtilities.WriteLine(" GetObjectTypeAsElementType(Autodesk.Revit.DB.Element element)  ", x);
            }
            return null;
        }

        /// <summary>
        /// Lets the user drag a rectangle and adds every picked element to the current UI
        /// selection, without clearing what was already selected. Returns false on an empty pick,
        /// or when picking throws, as it does when the user cancels with Esc.
        /// </summary>
        public static bool WindowSelect(UIDocument uidoc, string prompt)
        {
            try
            {
                Selection slnel = uidoc.Selection;

                System.Collections.Generic.IList<Element> selectelement = slnel.PickElementsByRectangle(prompt);
                if (selectelement.Count == 0) { return false; }
                // This check is always true here, because the zero case has already returned.
                if (selectelement.Count > 0)
                {
                    foreach (Element ele in selectelement)
                    {
                        uidoc.Selection.Elements.Add(ele);
                    }
                    return true;
                }
            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// Asks for a single element pick and adds it to the UI selection. Returns true only when a
        /// reference resolves to an element. Cancelling the pick throws, which is caught and gives
        /// false.
        /// </summary>
        public static bool PickOne(UIDocument uidoc)
        {
            Selection slnel = uidoc.Selection;
            try
            {
                Reference selectedObject = slnel.PickObject(ObjectType.Element);
                if (selectedObject != null)
                {
                    Element wallz = uidoc.Document.GetElement(selectedObject);
                    if (wallz != null)
                    {
                        uidoc.Selection.Elements.Add(wallz);
                        return true;
                    }
                }
            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// Same as the overload above, but shows statusPrompt in the status bar while picking.
        /// </summary>
        public static bool PickOne(UIDocument uidoc, string statusPrompt)
        {
            Selection slnel = uidoc.Selection;
            try
            {
                Reference selectedObject = slnel.PickObject(ObjectType.Element, statusPrompt);
                if (selectedObject != null)
                {
                    Element wallz = uidoc.Document.GetElement(selectedObject);
                    if (wallz != null)
                    {
                        uidoc.Selection.Elements.Add(wallz);
                        return true;
                    }
                }
            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// Arrays one element along moveVector without grouping the copies and returns the created
        /// elements. With ArrayAnchorMember.Second the vector is the spacing between neighbours;
        /// with Last it spans from the original to the final member. For example, with number 4 and
        /// vector (30,0,0), Second places copies at offsets 30, 60 and 90, while Last places them
        /// at 10, 20 and 30.
        /// </summary>
        public static Autodesk.Revit.DB.ElementSet ArrayWithoutAssociate(Autodesk.Revit.DB.Element element, Autodesk.Revit.DB.Document document, Autodesk.Revit.DB.View view, bool moveToLast, Autodesk.Revit.DB.XYZ moveVector, int number)
        {
            Autodesk.Revit.DB.ElementSet oElementSet = new ElementSet();
            List<ElementId> createdIdSet = new List<ElementId>();

            if (moveToLast)
            {
                createdIdSet = Autodesk.Revit.DB.LinearArray.ArrayElementWithoutAssociation(document, view, element.Id, number, moveVector, ArrayAnchorMember.Last).ToList();
            }
            else
            {
                createdIdSet = Autodesk.Revit.DB.LinearArray.ArrayElementWithoutAssociation(document, view, element.Id, number, moveVector, ArrayAnchorMember.Second).ToList();
            }


            // Created ids are resolved back to elements, and ids that no longer resolve are
            // skipped.
            foreach (var item in createdIdSet)
            {
                Element ele = document.GetElement(item);
                if (ele != null)
                {
                    oElementSet.Insert(ele);
                }
            }
            return oElementSet;

        }
        /// <summary>
        /// Arrays a whole set of elements together in one call, with the same anchor rule as the
        /// single-element overload. An empty input set skips the array call and returns an empty
        /// set.
        /// </summary>
        public static Autodesk.Revit.DB.ElementSet ArrayWithoutAssociate(Autodesk.Revit.DB.ElementSet elementSet, Autodesk.Revit.DB.Document document, Autodesk.Revit.DB.View view, bool moveToLast, Autodesk.Revit.DB.XYZ moveVector, int number)
        {
            Autodesk.Revit.DB.ElementSet oElementSet = new ElementSet();
            List<ElementId> oElementIds = new List<ElementId>();
            foreach (var item in elementSet)
            {
                // The explicit cast throws if the set holds anything other than an Element;
                // nothing here catches it.
                Element element = (Element)item;
                if (element.Id != null)
                {
                    oElementIds.Add(element.Id);
                }
            }

            List<ElementId> createdIdSet = new List<ElementId>();

            // oElementIds is never null at this point, so only the count check decides whether the
            // array call runs.
            if (oElementIds != null && oElementIds.Count > 0)
            {
                if (moveToLast)
                {
                    createdIdSet = Autodesk.Revit.DB.LinearArray.ArrayElementsWithoutAssociation(document, view, oElementIds, number, moveVector, ArrayAnchorMember.Last).ToList();
                }
                else
                {
                    createdIdSet = Autodesk.Revit.DB.LinearArray.ArrayElementsWithoutAssociation(document, view, oElementIds, number, moveVector, ArrayAnchorMember.Second).ToList();
                }

                foreach (var item in createdIdSet)
                {
                    Element ele = document.GetElement(item);
                    if (ele != null)
                    {
                        oElementSet.Insert(ele);
                    }
                }
            }
            return oElementSet;
        }

        /// <summary>
        /// Builds a table with one row per element: a 0-based index, the element itself, and the
        /// family, type and combined names filled by ElementInfoCS.GetFamilyAndTypeInfo. The Index
        /// and name columns are added without a type, so they hold strings. For example, three
        /// elements give rows indexed "0", "1" and "2".
        /// </summary>
        public static System.Data.DataTable GetElementsData(List<Autodesk.Revit.DB.Element> elements)
        {
            System.Data.DataTable elementsDataTable = new DataTable();
            elementsDataTable.Columns.Add("Index");
            elementsDataTable.Columns.Add("Element", typeof(Element));
            elementsDataTable.Columns.Add("FamilyName");
            elementsDataTable.Columns.Add("TypeName");
            elementsDataTable.Columns.Add("FamilyTypeName");

            // Starts at -1 so the first increment produces index 0.
            int i = -1;
            foreach (var item in elements)
            {
                i = i + 1;
                string subCategoryOrFamilyNameItem = null;
                string typeNameItem = null;
                string typeInfoItem = null;
                Autodesk.Revit.DB.Mechanical.Space space = null;

                // The space returned through the ref argument is discarded; only the three name
                // strings are stored.
                ElementInfoCS.GetFamilyAndTypeInfo(item, ref subCategoryOrFamilyNameItem, ref typeNameItem, ref typeInfoItem, ref space);

                elementsDataTable.Rows.Add(i.ToString(), item, subCategoryOrFamilyNameItem, typeNameItem, typeInfoItem);

            }
            return elementsDataTable;
        }

        /// <summary>
        /// Returns the element only if reading UniqueId succeeds. If reading it throws, for example
        /// because the element is null or has been deleted from the document, the error is logged
        /// and null is returned.
        /// </summary>
        public static Autodesk.Revit.DB.Element CheckElementDestruction(Autodesk.Revit.DB.Element element)
        {
            try
            {
                string test = element.UniqueId;
                return element;
            }
            catch (Exception x)
            {
                DebugUtilities.WriteLine(" CheckElementDestruction(Element element)  ", x);
            }
            return null;
        }

        //////////////////////////////////////////////SPACES/////////////////////////////

        public static List<SpatialElement> GetSpatialElementsAtPoint(Document document, XYZ point, double distanceUp = 2.0)
        {
            // Collects spatial elements, such as rooms and spaces, from a collector built around
            // the point by a helper, using distanceUp. If an exception occurs partway, the list
            // may already hold some items and is returned as it is.
            List<SpatialElement> spatialElements = new List<SpatialElement>();
            try
            {
                FilteredElementCollector elementCollector = FilteredElementCollectorUtilities.GetFilteredElementCollectorByPoint(document, point, distanceUp);
                // Collector filters narrow the same collector in place, so the returned value does
                // not need to be assigned.
                elementCollector
                  .OfClass(typeof(SpatialElement))
                  .WhereElementIsNotElementType();

                foreach (var element in elementCollector)
                {
                    var spaceItem = element as SpatialElement;
                    if (spaceItem != null)
                    {
                        spatialElements.Add(spaceItem);

                    }
                }

                return spatialElements;
            }
            catch (Exception x)
            {
                DebugUtilities.WriteLine(" GetSpatialElementsAtPoint(Document document, XYZ point, double distanceUp = 2.0)  ", x);

            }
            return spatialElements;
        }

        public static SpatialElement GetSpatialElementAtPoint(Document document, XYZ point, bool roomFirst, double distanceUp = 2.0)
        {
            try
            {
                // Accepts one or two candidates only. Zero candidates, or more than two, returns
                // null so that ambiguous points give no answer.
                List<SpatialElement> spatialElements = GetSpatialElementsAtPoint(document, point, distanceUp);
                Autodesk.Revit.DB.Architecture.Room room = null;
                Autodesk.Revit.DB.Mechanical.Space space = null;
                if (spatialElements.Count == 0) { return null; }
                if (spatialElements.Count > 2) { return null; }

                //Spaces
                List<Autodesk.Revit.DB.Mechanical.Space> spacesOnly = (from item in spatialElements
                                                                       select new
                                                                       {
                                                                           room = item as Autodesk.Revit.DB.Mechanical.Space
                                                                       }
                         into a
                                                                       where a.room != null
                                                                       select a.room).ToList();
                if (spacesOnly.Count == 1)
                {
                    space = spacesOnly.FirstOrDefault();
                }

                //Rooms
                List<Autodesk.Revit.DB.Architecture.Room> roomsOnly = (from item in spatialElements
                                                                       select new
                                                                       {
                                                                           room = item as Autodesk.Revit.DB.Architecture.Room
                                                                       }
                         into a
                                                                       where a.room != null
                                                                       select a.room).ToList();
                if (roomsOnly.Count == 1)
                {
                    room = roomsOnly.FirstOrDefault();
                }
                // The choice follows the same priority as GetSpatialElement. For example, with one
                // room and one space found and roomFirst false, the space is returned; with
                // roomFirst true, the room is returned.
                if (roomFirst && room != null)
                {
                    return room;
                }
                else if (space != null)
                {
                    return space;
                }
                else if (room != null)
                {
                    return room;
                }

            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" aaaa  ", ex);
            }
            return null;

        }

        public static SpatialElement GetSpatialElement(ElementInfoCS ei, bool roomFirst)
        {
            try
            {
                // Priority: the room when roomFirst is set and a room exists, otherwise the space,
                // otherwise the room. Null means the ElementInfoCS carries neither.
                if (roomFirst && ei.Room != null) { return ei.Room; }
                else
                if (ei.Space != null) { return ei.Space; }
                else
                if (ei.Room != null) { return ei.Room; }
            }
            catch (Exception x)
            {
                DebugUtilities.WriteLine(" GetSpatialElement(ElementInfoCS ei, bool roomFirst)  ", x);
            }
            return null;
        }

        public static SpatialElement GetSpatialElement(ElementInfoCS ei, Autodesk.Revit.DB.Architecture.Room room, Autodesk.Revit.DB.Mechanical.Space space, bool roomFirst)
        {
            try
            {
                // Uses the room and space passed in rather than those on ei. When the space is
                // null and the room is not preferred, the room is returned even if it is null.
                if (roomFirst && room != null) { return room; }
                else if (space != null) { return space; }
                else return room;
            }
            catch (Exception x)
            {
                DebugUtilities.WriteLine(" GetSpatialElement(ElementInfoCS ei, bool roomFirst)  ", x);
            }
            return null;
        }

        public static SpatialElement GetSpatialElement(Element element, bool roomFirst)
        {
            // Fills a fresh ElementInfoCS with its space and room before applying the priority
            // rule, so the result depends only on what those two static lookups find.
            var ei = new ElementInfoCS(element);
            ei.Space = ElementInfoCS.GetSpace(element, null);
            ei.Room = ElementInfoCS.GetRoom(element);
            SpatialElement spEl = GetSpatialElement(ei, roomFirst);
            return spEl;
        }

        public static SpatialElement GetSpatialElementAtPoint(Document doc, Phase phase, XYZ checkPoint, bool roomFirst)
        {
            try
            {
                // Both lookups always run for the given phase; the roomFirst flag only chooses
                // between their results afterwards.
                Autodesk.Revit.DB.Architecture.Room oRoom = doc.GetRoomAtPoint(checkPoint, phase);
                Autodesk.Revit.DB.Mechanical.Space oSpace = doc.GetSpaceAtPoint(checkPoint, phase);
                if (oRoom != null && roomFirst) { return oRoom; }
                if (oSpace != null) { return oSpace; }
                if (oRoom != null) { return oRoom; }
            }
            catch (Exception x)
            {
                DebugUtilities.WriteLine(" GetSpatialElementAtPoint(Document doc, Phase phase, XYZ checkPoint, bool roomFirst)  ", x);
            }
            return null;
        }

        /// <summary>
        /// Returns the first symbol whose name matches exactly, using a case-sensitive ordinal
        /// comparison, or null when the family has none with that name.
        /// </summary>
        public static FamilySymbol GetSymbol(Family family, string symbolName)
        {
            foreach (FamilySymbol symbol in family.Symbols)
            {
                if (symbol.Name == symbolName)
                {
                    return symbol;
                }
            }
            return null;
        }

        /// <summary>
        /// Starts from the beam's location line and shifts both endpoints up by a distance chosen
        /// from the integer reference-level parameter. If the end cut parameter is set, the line is
        /// then moved to the nearest face the beam's geometry has on a vertical line through its
        /// midpoint. Returns null for beams that are not on a straight line and on any exception.
        /// </summary>
        public static Line GetTopBoundLine(Autodesk.Revit.ApplicationServices.Application oApplication, Autodesk.Revit.DB.FamilyInstance oBeam)
        {
            try
            {
                if (oBeam.Location == null) return null;
                Autodesk.Revit.DB.Location loc = oBeam.Location;
                if (!(loc is LocationCurve)) return null;

                Autodesk.Revit.DB.LocationCurve LC = loc as Autodesk.Revit.DB.LocationCurve;
                if (!(LC.Curve is Autodesk.Revit.DB.Line)) return null;

                Autodesk.Revit.DB.Line lResult = LC.Curve as Autodesk.Revit.DB.Line;
                Autodesk.Revit.DB.XYZ oPointStart = lResult.get_EndPoint(0);
                Autodesk.Revit.DB.XYZ oPointEnd = lResult.get_EndPoint(1);

                double distance = 0;
                // GetBeamH returns 0 when no height parameter is found; in that case cases 1 and 2
                // add nothing.
                double Height = GetBeamH(oBeam);
                Autodesk.Revit.DB.Parameter oParameter = oBeam.get_Parameter(BuiltInParameter.STRUCTURAL_SECTION_COMMON_REF_LEVEL_PARAM);
                // A missing parameter makes AsInteger throw, which is caught and returns null. A
                // value outside 0 to 3 leaves distance at 0.
                int iRefLevelValue = oParameter.AsInteger();
                switch (iRefLevelValue)
                {

                    case 0:
                        distance = 0;
                        break;

                    case 1:
                        // For example, a height of 2.0 gives distance 1.0, so the line is raised
                        // by 1.0.
                        distance = Height / 2;
                        break;

                    case 2:
                        distance = Height;
                        break;

                    case 3:
                        Autodesk.Revit.DB.Parameter oZOPARameter = (oBeam.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION));
                        if (oZOPARameter != null)
                        {
                            double Zoffset = oZOPARameter.AsDouble();
                            distance = Zoffset;
                            double angle = MyGeometry.GetAngleWithHorizontalPlain((Autodesk.Revit.DB.Element)oBeam);
                            // For a sloped beam, the vertical offset is divided by the cosine of
                            // the angle. For example, an offset of 1.0 at 0.5 rad gives about
                            // 1.1395. Angles within 0.001 of zero are treated as flat.
                            if (Math.Abs(angle) > 0.001)
                            {
                                distance = distance / Math.Cos(angle);
                            }
                        }
                        break;
                }
                // Only Z changes; the X and Y values of both endpoints are kept.
                Autodesk.Revit.DB.Line lStart = oApplication.Create.NewLineBound(new Autodesk.Revit.DB.XYZ(oPointStart.X, oPointStart.Y, oPointStart.Z + distance),
                                                   new Autodesk.Revit.DB.XYZ(oPointEnd.X, oPointEnd.Y, oPointEnd.Z + distance));

                double cut = ElementInfoCS.GetParameterValueAsDoubleNotNullable(oBeam, BuiltInParameter.STRUCTURAL_BEAM_END0_CUT_PARAM);
                // The cut adjustment runs only when the cut's magnitude exceeds 0.001.
                if (Math.Abs(cut) > 0.001)
                {
                    var middlePoint = MyGeometry.GetPointLineMiddle(lStart);
                    Autodesk.Revit.DB.Line middleLine = oApplication.Create.NewLineUnbound(middlePoint, new XYZ(0, 0, 1));
                    List<Autodesk.Revit.DB.Face> fcs = null;
                    // The faces returned through fcs are not used; only the intersection points
                    // are.
                    var ints = MyGeometry.GetIntersections(middleLine, oBeam, ref fcs);

                    var q = from point in ints
                            select new { point = point, dist = middlePoint.DistanceTo(point) };

                    // First() throws when the vertical line hits no face. That exception is caught
                    // and makes the method return null.
                    var result = (from a in q
                                  orderby a.dist
                                  select new { dist = a.dist, point = a.point }).First();

                    XYZ newPoint1 = null;
                    XYZ newPoint2 = null;
                    // The line moves toward the nearest hit, by that distance plus 0.001. For
                    // example, with the middle at Z 10 and the nearest point at Z 9.7, both
                    // endpoints are lowered by 0.301.
                    if ((middlePoint.Z - result.point.Z) > 0)
                    {
                        newPoint1 = new XYZ(lStart.get_EndPoint(0).X, lStart.get_EndPoint(0).Y, lStart.get_EndPoint(0).Z - (result.dist + 0.001));
                        newPoint2 = new XYZ(lStart.get_EndPoint(1).X, lStart.get_EndPoint(1).Y, lStart.get_EndPoint(1).Z - (result.dist + 0.001));
                    }
                    else
                    {
                        newPoint1 = new XYZ(lStart.get_EndPoint(0).X, lStart.get_EndPoint(0).Y, lStart.get_EndPoint(0).Z + (result.dist + 0.001));
                        newPoint2 = new XYZ(lStart.get_EndPoint(1).X, lStart.get_EndPoint(1).Y, lStart.get_EndPoint(1).Z + (result.dist + 0.001));
                    }
                    lStart = oApplication.Create.NewLineBound(newPoint1, newPoint2);

                }
                return lStart;
            }
            catch (Exception)
            {

            }
            return null;
        }


        /// <summary>
        /// Looks for a height value under the names "h", "d", "H" and "D", in that order, first on
        /// the instance and then on its type. Returns the first value found, in Revit internal
        /// units, or 0 when none exists or an exception is thrown.
        /// </summary>
        public static double GetBeamH(Autodesk.Revit.DB.Element oBeam)
        {
            Autodesk.Revit.DB.Parameter oParameter = null;
            try
            {
                if (oBeam != null)//get H (height)
                {
                    oParameter = oBeam.get_Parameter("h");
                    if (oParameter != null)
                    {
                        return oParameter.AsDouble();
                    }
                    oParameter = oBeam.get_Parameter("d");
                    if (oParameter != null)
                    {
                        return oParameter.AsDouble();
                    }
                    oParameter = oBeam.get_Parameter("H");
                    if (oParameter != null)
                    {
                        return oParameter.AsDouble();
                    }
                    oParameter = oBeam.get_Parameter("D");
                    if (oParameter != null)
                    {
                        return oParameter.AsDouble();
                    }
                    // The type is checked only after all four instance names have failed, so an
                    // instance value always takes precedence over the type's value.
                    Autodesk.Revit.DB.ElementType oElementType = MyElement.GetObjectTypeAsElementType(oBeam);
                    if (oElementType != null)
                    {
                        oParameter = oElementType.get_Parameter("h");
                        if (oParameter != null)
                        {
                            return oParameter.AsDouble();
                        }
                        oParameter = oElementType.get_Parameter("d");
                        if (oParameter != null)
                        {
                            return oParameter.AsDouble();
                        }
                        oParameter = oElementType.get_Parameter("H");
                        if (oParameter != null)
                        {
                            return oParameter.AsDouble();
                        }
                        oParameter = oElementType.get_Parameter("D");
                        if (oParameter != null)
                        {
                            return oParameter.AsDouble();
                        }
                    }
                }
            }
            catch (Exception)
            {

            }


            return 0;
        }

        /// <summary>
        /// True only for structural framing category elements that lie on a location curve and have
        /// structural type Beam, Brace or Column. A null argument throws, because nothing here
        /// catches the exception.
        /// </summary>
        public static bool isBeam(Autodesk.Revit.DB.FamilyInstance beam)
        {
            if (beam.Location == null) return false;
            if (!(beam.Location is Autodesk.Revit.DB.LocationCurve)) return false;
            if (beam.Category == null) return false;
            if (beam.Category.Id.IntegerValue != ((int)Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming)) return false;
            if (beam.StructuralType != Autodesk.Revit.DB.Structure.StructuralType.Beam && beam.StructuralType != Autodesk.Revit.DB.Structure.StructuralType.Brace &&
                beam.StructuralType != Autodesk.Revit.DB.Structure.StructuralType.Column)
                return false;
            return true;
        }


        /// <summary>
        /// Splits a straight line-based element at the point's projection onto its curve. The
        /// original is shortened to run from its start to the projection, and a copy is made whose
        /// curve is set to run from the projection to the old end. Returns the copy, or null when
        /// nothing was split or an error occurred.
        /// </summary>
        public static Element SplitElement(Element element, XYZ point)
        {
            Element newEl = null;
            try
            {
                Autodesk.Revit.DB.Document doc = element.Document;
                var curve = MyGeometry.GetLocationCurveCurve(element);

                XYZ endPoint0 = curve.get_EndPoint(0);
                XYZ endPoint1 = curve.get_EndPoint(1);

                var projection = MyGeometry.GetPointProjected(curve, point);

                // The split runs only if the point lies on the curve and more than 0.001 from both
                // ends. For example, on (0,0,0) to (10,0,0), the point (4,0,0) passes, while
                // (4,1,0) or (10,0,0) returns null.
                if (projection.DistanceTo(point) < 0.001 && projection.DistanceTo(endPoint0) > 0.001 && projection.DistanceTo(endPoint1) > 0.001)
                {
                    Line line1 = MyGeometry.GetLocationCurveCurve(element) as Line;
                    LocationCurve lc1 = MyGeometry.GetLocationCurve(element);

                    // Curves other than lines are left unchanged, and null is returned.
                    if (line1 != null)
                    {
                        var aaaLine = doc.Application.Create.NewLineBound(endPoint0, projection);
                        lc1.Curve = aaaLine;
                        // Regenerates after the original is shortened, so the copy taken next
                        // reflects the shortened location.
                        DocumentManager.RegenerateDocument(doc);
                        var vector = aaaLine.get_EndPoint(1) - aaaLine.get_EndPoint(0);
                        // The copy of the 0 to 4 segment is moved by (4,0,0), so it sits at 4 to 8
                        // before its curve is reset to 4 to 10.
                        newEl = ElementTransformUtilities.CopyElement(element, vector);

                        if (newEl != null)
                        {
                            LocationCurve lc2 = MyGeometry.GetLocationCurve(newEl);
                            var bbbLine = doc.Application.Create.NewLineBound(projection, endPoint1);
                            lc2.Curve = bbbLine;
                        }
                        // Regenerates again so the copy's new curve takes effect in the model
                        // before the copy is returned.
                        DocumentManager.RegenerateDocument(doc);
                    }
                }

                return newEl;

            }
            catch (Exception ex)
            {
                DebugUtilities.WriteLine(" SplitElement(Element element, XYZ point)  ", ex);

            }
            return null;
        }
    }
}
