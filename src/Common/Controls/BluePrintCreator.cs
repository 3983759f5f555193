/*
 * Builds a three-view drawing set for each element in a set: a front section, a side section and a
 * top section. Each view is sized from the element's bounding box and centred on its location, and
 * all three are then placed together on a new sheet. The constructor does all the work, so the
 * document, scale and title block are assigned through the properties before CreateViewSection
 * runs. For each element the views are named, scaled and wrapped in a BluePrint. Other model
 * elements returned by DocumentManager are hidden in those views, and once all elements are done
 * one sheet per BluePrint is laid out.
 */
using System.Collections.Generic;
using System.Linq;
using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    public class BluePrintCreator
    {
        /// <summary>
        /// Elements to draw; CreateViewSection walks this set, so the order of BluePrints and
        /// sheets follows the set's enumeration order.
        /// </summary>
        private HashSet<ElementInfoCS> _elements;
        private ExternalCommandData _commandData;
        private Document _document;
        private UIDocument _uidoc;
        private Autodesk.Revit.Creation.Application _appCreation;
        /// <summary>
        /// Filled by CreateViewSection with one entry per element, even when some of that element's
        /// views are null, and exposed through BluePrints.
        /// </summary>
        private List<BluePrint> _bluePrints;
        private FamilySymbol _titleBlock;
        private View _template;
        /// <summary>
        /// Used twice: as each new view's scale, and as the divisor that turns crop-box model
        /// lengths into sheet lengths in CreateSheets.
        /// </summary>
        private int _scale;
        private string _sheetName;

        public List<BluePrint> BluePrints
        {
            get { return this._bluePrints; }
        }

        public string SheetName
        {
            set { this._sheetName = value; }
        }

        public int Scale
        {
            set { this._scale = value; }
        }

        public HashSet<ElementInfoCS> Elements
        {
            get { return _elements; }
            set { _elements = value; }
        }

        public FamilySymbol TitleBlock
        {
            set { _titleBlock = value; }
        }

        public ExternalCommandData CommandData
        {
            set
            {
                _commandData = value;
                // A null value stores nothing else, leaving _document, _uidoc and _appCreation as
                // they were.
                if (value != null)
                {
                    _document = _commandData.Application.ActiveUIDocument.Document;
                    _uidoc = new UIDocument(_document);
                    _appCreation = _document.Application.Create;
                }
            }
        }

        /// <summary>
        /// Creates nothing: views and sheets are made only by the parameterized constructor.
        /// </summary>
        public BluePrintCreator()
        {

        }

        public BluePrintCreator(HashSet<ElementInfoCS> elements, ExternalCommandData commandData, FamilySymbol titleBlock, int scale, string sheetName)
        {
            // Order matters: CommandData supplies _document, and Scale and TitleBlock are read
            // while views and sheets are made, so all are set before CreateViewSection.
            Elements = elements;
            CommandData = commandData;
            TitleBlock = titleBlock;
            SheetName = sheetName;
            Scale = scale;
            CreateViewSection(elements);
        }

        private void CreateViewSection(HashSet<ElementInfoCS> elements)
        {
            // Resets the list, so each call replaces any earlier BluePrints.
            _bluePrints = new List<BluePrint>();
            foreach (ElementInfoCS elemInfo in elements)
            {
                Element elem = elemInfo.Element;
                ViewSection viewFront = GetFrontView(elem);
                if (viewFront != null)
                {
                    // The names use the element id; running this twice on the same element in one
                    // document gives the new views numbered names.
                    viewFront.Name = GetFreeViewName(viewFront, "Front - " + elem.Id.IntegerValue);
                    viewFront.Scale = _scale;
                }

                ViewSection viewSide = GetSideView(elem);
                if (viewSide != null)
                {
                    viewSide.Name = GetFreeViewName(viewSide, "Side - " + elem.Id.IntegerValue);
                    viewSide.Scale = _scale;
                }

                ViewSection viewTop = GetTopView(elem);
                if (viewTop != null)
                {
                    viewTop.Name = GetFreeViewName(viewTop, "Top - " + elem.Id.IntegerValue);
                    viewTop.Scale = _scale;
                }

                BluePrint print = new BluePrint(viewFront, viewSide, viewTop);
                _bluePrints.Add(print);

                HideElementsInView(elem, print);
            }
            // A BluePrint is added for every element, so this skips sheet creation only when the
            // element set is empty.
            if (_bluePrints.Count > 0)
            {
                CreateSheets(_bluePrints);
            }
        }

        /// <summary>
        /// The name, or the name with " (2)", " (3)" and so on when another view of the same class
        /// has it already.
        /// </summary>
        private string GetFreeViewName(View view, string name)
        {
            string freeName = name;
            // The collector is rebuilt on each pass and matches on the view's runtime type; the
            // view itself is excluded so its own current name never counts as a clash. Each
            // candidate is built from the base name: if 'Side - 17' is taken the next is 'Side -
            // 17 (2)', then 'Side - 17 (3)'.
            for (int n = 2; new FilteredElementCollector(_document).OfClass(view.GetType()).Any(v => v.Id != view.Id && v.Name == freeName); n++)
            {
                freeName = name + " (" + n + ")";
            }
            return freeName;
        }

        /// <summary>
        /// Makes a floor plan on the element's level, cropped to the element's world bounding box
        /// at fine detail, and names it 'Top - ' plus the element id.
        /// </summary>
        private ViewPlan CreateTopViewPlan(Element elem)
        {
            string plancount = "Top - " + elem.Id.IntegerValue;
            ElementInfoCS.GetLevel(elem);
            ViewPlan viewPlan = _document.Create.NewViewPlan(plancount, elem.Level, ViewPlanType.FloorPlan);
            viewPlan.CropBox = elem.get_BoundingBox(null);
            viewPlan.CropBoxActive = true;
            viewPlan.get_Parameter(BuiltInParameter.VIEW_DETAIL_LEVEL).Set((int)ViewDetailLevel.Fine);
            viewPlan.Name = plancount;
            viewPlan.ViewName = plancount;

            return viewPlan;
        }

        /// <summary>
        /// Builds a horizontal section box around the element and creates it at medium detail
        /// inside a sub-transaction, then regenerates the document.
        /// </summary>
        private ViewSection GetTopView(Element elem)
        {
            FamilyInstance fi = elem as FamilyInstance;
            XYZ facingOrientation = null;
            if (fi != null)
            {
                facingOrientation = fi.FacingOrientation;
            }
            // A wall's orientation takes precedence; elements that are neither family instances
            // nor walls keep a null direction and use the fixed axes below.
            if (elem is Wall)
            {
                Wall w = elem as Wall;
                facingOrientation = w.Orientation;
            }

            BoundingBoxXYZ bb = elem.get_BoundingBox(null);
            double dx = bb.Max.X - bb.Min.X;
            double dz = bb.Max.Z - bb.Min.Z;
            double dy = bb.Max.Y - bb.Min.Y;

            // All signs here are the reverse of the other two views, and the assignments
            // below swap them back. For a box of dx=4, dy=2, dz=6 the result is Min=(-2,-1,-3) and
            // Max=(2,1,3).
            XYZ max = new XYZ(-dx / 2, -dy / 2, -dz / 2);
            XYZ min = new XYZ(dx / 2, dy / 2, dz / 2);
            BoundingBoxXYZ bbox = new BoundingBoxXYZ();
            bbox.Enabled = true;
            bbox.Max = min;
            bbox.Min = max;

            Transform trans = Transform.Identity;

            XYZ central = (0.5 * (bb.Max + bb.Min));
            LocationPoint lp = elem.Location as LocationPoint;
            LocationCurve lc = elem.Location as LocationCurve;
            XYZ point = null;
            // Origin priority: a location point, then the middle of a location line, then the
            // bounding-box centre.
            if (lp != null)
            {
                point = lp.Point;
            }
            else if (lc != null)
            {
                Line line = lc.Curve as Line;
                point = MyGeometry._GetLineMiddle(line);
            }
            else
            {
                point = central;
            }
            // The origin keeps the location's X and Y but sits 0.2 below the bounding-box centre
            // height.
            XYZ location = new XYZ(point.X, point.Y, central.Z - 0.2);
            trans.Origin = location;
            XYZ basisXvector = null; ;
            XYZ basisYvector = null;
            XYZ basisZvector = null;
            // With facing f the local Y axis is f and X is f turned a quarter-turn left; for
            // f=(1,0,0) this gives X=(0,1,0), Y=(1,0,0), Z=(0,0,-1), and X cross Y equals Z, so
            // the frame stays right-handed.
            if (facingOrientation != null)
            {
                basisXvector = new XYZ(-facingOrientation.Y, facingOrientation.X, 0);
                basisYvector = new XYZ(facingOrientation.X, facingOrientation.Y, 0);
                basisZvector = -XYZ.BasisZ;
            }
            else
            {
                basisXvector = new XYZ(-1, 0, 0);
                basisYvector = new XYZ(0, -1, 0);
                basisZvector = new XYZ(0, 0, 1);
            }
            trans.set_Basis(0, basisXvector);
            trans.set_Basis(1, basisYvector);
            trans.set_Basis(2, basisZvector);

            ViewSection viewSection = null;
            bbox.Transform = trans;

            // Only this view is created inside a sub-transaction, which Revit allows only while a
            // transaction is already open on the document.
            SubTransaction sub = new SubTransaction(_document);
            sub.Start();
            viewSection = _document.Create.NewViewSection(bbox);
            viewSection.get_Parameter(BuiltInParameter.VIEW_DETAIL_LEVEL).Set((int)ViewDetailLevel.Medium);
            sub.Commit();
            _document.Regenerate();

            return viewSection;
        }

        /// <summary>
        /// Builds a vertical section whose local X spans the element's width and local Y its height
        /// dz, with its origin at the location point or line middle and at the box's mid height.
        /// </summary>
        private ViewSection GetFrontView(Element elem)
        {
            FamilyInstance fi = elem as FamilyInstance;
            XYZ facingOrientation = null;
            if (fi != null)
            {
                facingOrientation = fi.FacingOrientation;
            }
            if (elem is Wall)
            {
                Wall w = elem as Wall;
                facingOrientation = w.Orientation;
            }

            // Extents come from the world-aligned bounding box, so the local widths follow world X
            // and Y rather than the element's own axes.
            BoundingBoxXYZ bb = elem.get_BoundingBox(null);
            double dx = bb.Max.X - bb.Min.X;
            double dy = bb.Max.Y - bb.Min.Y;
            double dz = bb.Max.Z - bb.Min.Z;

            // Min.Z is -dy/2 and Max.Z is +dy/2, so the depth range spans the box's Y extent.
            XYZ max = new XYZ(dx / 2, dz / 2, dy / 2);
            XYZ min = new XYZ(-dx / 2, -dz / 2, -dy / 2);
            BoundingBoxXYZ bbox = new BoundingBoxXYZ();
            bbox.Enabled = true;
            bbox.Max = max;
            bbox.Min = min;

            Transform trans = Transform.Identity;

            XYZ central = (0.5 * (bb.Max + bb.Min));
            LocationPoint lp = elem.Location as LocationPoint;
            LocationCurve lc = elem.Location as LocationCurve;
            XYZ point = null;
            if (lp != null)
            {
                point = lp.Point;
            }
            else if (lc != null)
            {
                Line line = lc.Curve as Line;
                point = MyGeometry._GetLineMiddle(line);
            }
            else
            {
                point = central;
            }
            XYZ location = new XYZ(point.X, point.Y, central.Z);
            trans.Origin = location;
            XYZ basisXvector = null; ;
            XYZ basisYvector = null;
            XYZ basisZvector = null;
            // For f=(0,1,0) this gives X=(1,0,0), Y up and Z=(0,-1,0); the fallback below equals
            // the result for f=(0,-1,0).
            if (facingOrientation != null)
            {
                basisXvector = new XYZ(facingOrientation.Y, -facingOrientation.X, 0);
                basisYvector = new XYZ(0, 0, 1);
                basisZvector = new XYZ(-facingOrientation.X, -facingOrientation.Y, 0);
            }
            else
            {
                basisZvector = XYZ.BasisY;
                basisXvector = -XYZ.BasisX;
                basisYvector = XYZ.BasisZ;
            }
            trans.BasisX = basisXvector;
            trans.BasisY = basisYvector;
            trans.BasisZ = basisZvector;
            bbox.Transform = trans;
            return _document.Create.NewViewSection(bbox);
        }

        /// <summary>
        /// Same frame construction as the front view, turned a quarter-turn about the vertical,
        /// with a shallower box.
        /// </summary>
        private ViewSection GetSideView(Element elem)
        {
            FamilyInstance fi = elem as FamilyInstance;
            XYZ facingOrientation = null;
            if (fi != null)
            {
                facingOrientation = fi.FacingOrientation;
            }
            if (elem is Wall)
            {
                Wall w = elem as Wall;
                facingOrientation = w.Orientation;
            }

            BoundingBoxXYZ bb = elem.get_BoundingBox(null);
            double dx = bb.Max.X - bb.Min.X;
            double dy = bb.Max.Y - bb.Min.Y;
            double dz = bb.Max.Z - bb.Min.Z;
            // The depth is a quarter of the Y extent: for dy=8 the local Z range runs from -1 to
            // 1.
            dy = dy / 4.0;

            XYZ min = new XYZ(-dx / 2, -dz / 2, -dy / 2);
            XYZ max = new XYZ(dx / 2, dz / 2, dy / 2);

            BoundingBoxXYZ bbox = new BoundingBoxXYZ();
            bbox.Enabled = true;
            bbox.Max = max;
            bbox.Min = min;

            Transform trans = Transform.Identity;

            XYZ central = (0.5 * (bb.Max + bb.Min));
            LocationPoint lp = elem.Location as LocationPoint;
            LocationCurve lc = elem.Location as LocationCurve;
            XYZ point = null;
            if (lp != null)
            {
                point = lp.Point;
            }
            else if (lc != null)
            {
                Line line = lc.Curve as Line;
                point = MyGeometry._GetLineMiddle(line);
            }
            else
            {
                point = central;
            }
            XYZ location = new XYZ(point.X, point.Y, central.Z);
            trans.Origin = location;
            XYZ basisXvector = null; ;
            XYZ basisYvector = null;
            XYZ basisZvector = null;
            // For f=(0,1,0) this gives X=(0,-1,0), Y up and Z=(-1,0,0), which is exactly the
            // fallback frame below.
            if (facingOrientation != null)
            {
                basisXvector = new XYZ(-facingOrientation.X, -facingOrientation.Y, 0);
                basisYvector = new XYZ(0, 0, 1);
                basisZvector = new XYZ(-facingOrientation.Y, facingOrientation.X, 0);
            }
            else
            {
                basisXvector = new XYZ(0, -1, 0);
                basisYvector = new XYZ(0, 0, 1);
                basisZvector = new XYZ(-1, 0, 0);
            }
            trans.BasisX = basisXvector;
            trans.BasisY = basisYvector;
            trans.BasisZ = basisZvector;
            bbox.Transform = trans;
            return _document.Create.NewViewSection(bbox);
        }

        /// <summary>
        /// In each of the BluePrint's views, hides every model element except the target, compared
        /// by integer id. It also hides the sibling views so their markers do not show. Side and
        /// top additionally hide their siblings in the document's active view.
        /// </summary>
        private void HideElementsInView(Element elem, BluePrint print)
        {
            HashSet<Element> hs = DocumentManager.GetAllElementFromModel(_document, true);
            ElementSet es = new ElementSet();
            foreach (Element e in hs)
            {
                if (e.Id.IntegerValue != elem.Id.IntegerValue)
                {
                    es.Insert(e);
                }
            }

            // Null views are skipped, and a sibling set is hidden only when it has members.
            if (print.ViewFront != null)
            {
                print.ViewFront.Hide(es);
                ElementSet esview = new ElementSet();
                if (print.ViewSide != null)
                {
                    esview.Insert(print.ViewSide);
                }
                if (print.ViewTop != null)
                {
                    esview.Insert(print.ViewTop);
                }
                if (esview.Size > 0)
                {
                    print.ViewFront.Hide(esview);
                }
            }
            if (print.ViewSide != null)
            {
                print.ViewSide.Hide(es);
                ElementSet esView = new ElementSet();
                if (print.ViewFront != null)
                {
                    esView.Insert(print.ViewFront);
                }
                if (print.ViewTop != null)
                {
                    esView.Insert(print.ViewTop);
                }
                if (esView.Size > 0)
                {
                    print.ViewSide.Hide(esView);
                    _document.ActiveView.Hide(esView);
                }
            }
            if (print.ViewTop != null)
            {
                print.ViewTop.Hide(es);
                ElementSet esView = new ElementSet();
                if (print.ViewSide != null)
                {
                    esView.Insert(print.ViewSide);
                }
                if (print.ViewFront != null)
                {
                    esView.Insert(print.ViewFront);
                }
                if (esView.Size > 0)
                {
                    print.ViewTop.Hide(esView);
                    _document.ActiveView.Hide(esView);
                }
            }
        }

        /// <summary>
        /// Returns the element's type element, or the element itself when no element is found for
        /// its type id; static and independent of the rest of the class.
        /// </summary>
        public static Element GetDistinctObjectType(Element element)
        {
            Element type;
            ElementId typeId = element.GetTypeId();
            Element typeElement = element.Document.get_Element(typeId);
            if (typeElement != null)
            {
                type = typeElement;
            }
            else
            {
                type = element;
            }

            return type;
        }

        /// <summary>
        /// Makes one sheet per BluePrint from _titleBlock and lays out its views: the front at the
        /// top left, the side to its right and the top beneath the front. Sizes are crop-box
        /// extents divided by _scale.
        /// </summary>
        private void CreateSheets(List<BluePrint> _bluePrints)
        {
            if (_bluePrints != null && _bluePrints.Count > 0)
            {
                foreach (BluePrint print in _bluePrints)
                {
                    ViewSheet sheet = _document.Create.NewViewSheet(_titleBlock);
                    // dy is the usable height: the outline height less a 0.1 margin.
                    double dy = sheet.Outline.Max.V - sheet.Outline.Min.V - 0.1;

                    UV front = null;
                    UV side = null;
                    UV top = null;

                    double dzFront = 0.0;
                    double dyFront = 0.0;
                    if (print.ViewFront != null)
                    {
                        // dzFront holds the front crop width and dyFront its height, both in sheet
                        // units. Both stay 0 without a front view, which moves the side view to
                        // u=0.2 and lifts the top view.
                        dzFront = ((print.ViewFront.CropBox.Max.X - print.ViewFront.CropBox.Min.X) / _scale);
                        dyFront = ((print.ViewFront.CropBox.Max.Y - print.ViewFront.CropBox.Min.Y) / _scale);
                        front = new UV(0.1, dy - dyFront);
                    }

                    double dySide = 0.0;
                    if (print.ViewSide != null)
                    {
                        dySide = ((print.ViewSide.CropBox.Max.Y - print.ViewSide.CropBox.Min.Y) / _scale);
                        side = new UV(0.2 + dzFront, dy - dySide);
                    }

                    double dyTop = 0.0;
                    if (print.ViewTop != null)
                    {
                        dyTop = ((print.ViewTop.CropBox.Max.Y - print.ViewTop.CropBox.Min.Y) / _scale);
                        // Example: outline height 2.0 gives dy=1.9. At scale 50, a front crop 10
                        // wide and 5 high gives dzFront=0.2 and dyFront=0.1, so the front sits at
                        // (0.1, 1.8) and the side at u=0.4. A top crop 5 high puts the top at
                        // v=1.9-0.1-0.1-0.1=1.6.
                        top = new UV(0.1, dy - dyFront - dyTop - 0.1);
                    }

                    // Views are added only after all positions are computed; a null view is left
                    // off the sheet.
                    if (print.ViewFront != null)
                    {
                        sheet.AddView(print.ViewFront, front); 
                    }
                    if (print.ViewSide != null)
                    {
                        sheet.AddView(print.ViewSide, side);
                    }
                    if (print.ViewTop != null)
                    {
                        sheet.AddView(print.ViewTop, top);
                    }
                }
                
            }
        }
    }
}
