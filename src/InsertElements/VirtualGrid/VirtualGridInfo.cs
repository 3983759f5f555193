/*
 * Holds the settings of one virtual placement grid (counts, distances, elevations, offsets, throw
 * and the X/Y frame) in a form XmlSerializer can write, and runs the modal dialog that edits them.
 * PromptUserToUpdateParameters builds a RuleParameterSet from the fields with
 * CreateRuleParameterSet, shows FormExtendedRuleParameters in a loop, and on OK reads the edited
 * rows back through UpdateFromRuleParameters before handing this object to the manager's grid. The
 * Apply button and the wall-pick exit push the current values into the grid proxy through the
 * manager, copy the grid's computed results back with UpdateFromVirtualGrid and rebuild the rows.
 * The manager and document captured at the start of a dialog session are kept in fields, one of
 * them static, so the Apply handler can reach them. Defaults are loaded per space or per wall in
 * the constructor and written back by SaveVirtualGridDefaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using Autodesk.Revit.DB.Structure;
using PelreLia.Revit.BID.LorroZo.Common;
using PelreLia.Revit.BID.LorroZo.Common.SelectionFilter;
using PelreLia.Revit.BID.LorroZo.Common.Serializations.RuleParameters;
using PelreLia.Revit.BID.LorroZo.BID.WallJoins.Enums;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using Autodesk.Revit.DB.Mechanical;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using System.Windows.Forms;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid
{
    /// <summary>
    /// Mutable settings object shared by reference: PromptUserToUpdateParameters assigns this very
    /// instance to the manager's grid GridInfo, so later changes to its fields are seen through
    /// that grid as well.
    /// </summary>
    public class VirtualGridInfo
    {
        #region Members

        /// <summary>
        /// Filled in CreateRuleParameterSet from a string parameter of the grid family whenever
        /// that parameter is non-blank; otherwise it keeps its previous value, which may be null.
        /// </summary>
        public string ThrowParameterName;
        /// <summary>
        /// Set the same way, but only while building rows for a Return grid.
        /// </summary>
        public string CalculatedThrowParameterName;

        /// <summary>
        /// Replaced in InitalizeDefaults by the space or wall defaults loaded from the document;
        /// that lookup can yield null, which turns SaveVirtualGridDefaults into a no-op.
        /// </summary>
        [XmlIgnore]
        private VirtualGridInfoDefaults _defaults = new VirtualGridInfoDefaults();

        // General
        private VirtualGridType gridType = VirtualGridType.Return;
        /// <summary>
        /// Only copied in from the grid by UpdateFromVirtualGrid; no dialog row shows or reads it.
        /// </summary>
        private bool use_Predefined_Number = true;
        /// <summary>
        /// Like use_Predefined_Number, refreshed only from the grid; no dialog row carries it.
        /// </summary>
        private double spacing = 13.123359580039999; // in feet (4 m)

        // Diffuser distances
        private bool calculate_Array_Distance;

        // Mechanical Airflow
        private double _throw;
        /// <summary>
        /// defaultDiffuser_Elevation is what SaveVirtualGridDefaults stores as the default, while
        /// diffuser_Elevation is the value used for this grid; InitalizeDefaults starts both from
        /// the same loaded default.
        /// </summary>
        private double defaultDiffuser_Elevation = 5.905511811018; // in feet (1.8 m)
        private double diffuser_Elevation = 5.905511811018; // in feet (1.8 m)
        private bool orCU;
        /// <summary>
        /// For grids other than Return, both update methods overwrite this with the diffuser
        /// elevation, so it can only differ for Return grids.
        /// </summary>
        private double calculation_Elevation = 5.905511811018; // in feet (1.8 m)
        private double min_Distance_From_Wall;
        /// <summary>
        /// Shown as the Distances_Round_To row, and loaded from and saved to the stored defaults.
        /// </summary>
        private double distances_Round_To = 0.1640419947505; // in feet (50 mm) 
        /// <summary>
        /// Width and Length are edited as rows captioned for the Y and X directions respectively,
        /// and refreshed from the grid after each proxy update.
        /// </summary>
        private double width = 39.37007874012; // in feet (12. m)
        private double length = 39.37007874012; // in feet (12. m)
        private double default_X;
        private double default_Y;
        /// <summary>
        /// Shown as read-only rows; their values come only from the grid through
        /// UpdateFromVirtualGrid.
        /// </summary>
        private int x_Number_True;
        private int y_Number_True;

        // Placement parameters
        private int number_X = 2;
        /// <summary>
        /// Number_X and Number_Y both start at 2, so a grid that has not been edited is two by two.
        /// </summary>
        private int number_Y = 2;

        // Diffuser distances
        private double x_Start;
        /// <summary>
        /// X_Start, X_End, Y_Start and Y_End are written into the dialog as rows, but neither
        /// UpdateFromRuleParameters nor UpdateFromVirtualGrid sets them, so they change only
        /// through their public setters.
        /// </summary>
        private double x_End;
        private double y_Start;
        private double y_End;

        // Placement parameters
        private double _offset;
        /// <summary>
        /// Shown as the Mirror X and Mirror Y check boxes and read back with GetValueBoolean, which
        /// is given no fallback value.
        /// </summary>
        private bool reverse_X;
        private bool reverse_Y;
        private bool middle_X;
        private bool middle_Y;

        /// <summary>
        /// Public field rather than property; CreateRuleParameterSet resets it to this same
        /// starting value for Return grids each time the rows are built.
        /// </summary>
        public double Air_Speed_in_Space = 0.6561679790033333; //0.20 m/s

        /// <summary>
        /// -1 is the integer value of Revit's InvalidElementId; the wall constructor and the
        /// pick-wall branch of the dialog replace it with a real wall's id.
        /// </summary>
        private int _wallId = -1;
        /// <summary>
        /// Both distances start at the same value as spacing and are replaced by the stored
        /// defaults in InitalizeDefaults.
        /// </summary>
        private double distance_X = 13.123359580039999;
        private double distance_Y = 13.123359580039999;
        private double _calculated_Throw;

        /// <summary>
        /// Invalid until a caller sets a wall end.
        /// </summary>
        private WallEndType wallEnd = WallEndType.Invalid;
        /// <summary>
        /// Same -1 convention as _wallId until a reference plane is assigned.
        /// </summary>
        private int referencePlaneId = -1;

        /// <summary>
        /// Set at the start of PromptUserToUpdateParameters; buttonApply_Click and the pick-wall
        /// branch read it, so they depend on that call having run first.
        /// </summary>
        [XmlIgnore]
        private IVirtualGridManager vgManager;

        #endregion

        #region Properties

        /// <summary>
        /// The defaults object InitalizeDefaults loaded and SaveVirtualGridDefaults writes back.
        /// </summary>
        [XmlIgnore]
        public VirtualGridInfoDefaults Defaults
        {
            get { return _defaults; }
            set { _defaults = value; }
        }

        
        /// <summary>
        /// Static, so shared by every instance: each PromptUserToUpdateParameters call overwrites
        /// it, and buttonApply_Click uses it because a click handler receives no document.
        /// </summary>
        [XmlIgnore]
        private static Document _docStatic;

        /// <summary>
        /// CreateRuleParameterSet overwrites the field from the grid family each time it runs, so a
        /// value set here lasts only until the rows are next built; it decides which Return-only
        /// rows appear and are read back.
        /// </summary>
        public VirtualGridType GridType
        {
            get
            {
                return gridType;
            }

            set
            {
                gridType = value;
            }
        }

        /// <summary>
        /// Converts between Revit's XYZ and the serializable XYZ in the origin field on every get
        /// and set, so each get builds a new XYZ; changing one coordinate means assigning a whole
        /// new XYZ, as the Z updates in this class do.
        /// </summary>
        [XmlIgnore]
        public XYZ Origin
        {
            get { return origin.GetXYZ(); }
            set { origin = new LorroZo.Serialization.XYZ(value); }
        }

        /// <summary>
        /// The public serializable fields xVec, yVec and origin are what XmlSerializer writes; the
        /// XYZ properties wrap them and are marked XmlIgnore.
        /// </summary>
        public PelreLia.Revit.BID.LorroZo.Serialization.XYZ xVec;

        public PelreLia.Revit.BID.LorroZo.Serialization.XYZ yVec;

        public PelreLia.Revit.BID.LorroZo.Serialization.XYZ origin;

        /// <summary>
        /// Used as the target direction when the placement marker is turned in RotatePlacementFs.
        /// </summary>
        [XmlIgnore]
        public XYZ XVec
        {
            get
            {
                return this.xVec.GetXYZ();
            }
            set { this.xVec = new LorroZo.Serialization.XYZ(value); }
        }

        [XmlIgnore]
        public XYZ YVec
        {
            get { return this.yVec.GetXYZ(); }
            set { this.yVec = new LorroZo.Serialization.XYZ(value); }
        }

        /// <summary>
        /// Loaded into the Default_Diffuser_Elevation row; SaveVirtualGridDefaults writes this, not
        /// Diffuser_Elevation, into the stored defaults.
        /// </summary>
        public double DefaultDiffuser_Elevation
        {
            get
            {
                return this.defaultDiffuser_Elevation;
            }
            set
            {
                this.defaultDiffuser_Elevation = value;
            }
        }

        /// <summary>
        /// Shown with Sy_True as the real-distance rows; nothing in this class assigns either one.
        /// </summary>
        public double Dx_True { get; set; }

        public int X_Number_True
        {
            get
            {
                return this.x_Number_True;
            }
            set
            {
                this.x_Number_True = value;
            }
        }

        public int Y_Number_True
        {
            get
            {
                return this.y_Number_True;
            }
            set
            {
                this.y_Number_True = value;
            }
        }

        public double X_Start
        {
            get
            {
                return this.x_Start;
            }
            set
            {
                this.x_Start = value;
            }
        }

        public double X_End
        {
            get
            {
                return this.x_End;
            }
            set
            {
                this.x_End = value;
            }
        }

        public double Y_Start
        {
            get
            {
                return this.y_Start;
            }
            set
            {
                this.y_Start = value;
            }
        }

        public double Y_End
        {
            get
            {
                return this.y_End;
            }
            set
            {
                this.y_End = value;
            }
        }

        public bool Use_Predefined_Number
        {
            get
            {
                return this.use_Predefined_Number;
            }
            set
            {
                this.use_Predefined_Number = value;
            }
        }

        /// <summary>
        /// Held in stored sense here; the dialog shows the inverse (see UpdateFromRuleParameters),
        /// and when true CreateRuleParameterSet locks the Distance_X and Distance_Y rows.
        /// </summary>
        public bool Calculate_Array_Distance
        {
            get
            {
                return this.calculate_Array_Distance;
            }
            set
            {
                this.calculate_Array_Distance = value;
            }
        }

        public bool OrCU
        {
            get { return this.orCU; }
            set
            {
                this.orCU = value;
            }
        }

        public double Spacing
        {
            get
            {
                return this.spacing;
            }
            set
            {
                this.spacing = value;
            }
        }

        /// <summary>
        /// Read from the dialog or the grid only for Return grids; other grid types keep whatever
        /// value they already had.
        /// </summary>
        public double Throw
        {
            get
            {
                return this._throw;
            }
            set
            {
                this._throw = value;

            }
        }

        public double Diffuser_Elevation
        {
            get
            {
                return this.diffuser_Elevation;
            }
            set
            {
                this.diffuser_Elevation = value;
            }
        }

        public double Calculation_Elevation
        {
            get
            {
                return this.calculation_Elevation;
            }
            set
            {
                this.calculation_Elevation = value;
            }
        }

        public double Distances_Round_To
        {
            get
            {
                return this.distances_Round_To;
            }
            set
            {
                this.distances_Round_To = value;
            }
        }

        public double Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        public double Length
        {
            get
            {
                return this.length;
            }
            set
            {
                this.length = value;
            }
        }

        public double Min_Distance_From_Wall
        {
            get
            {
                return this.min_Distance_From_Wall;
            }
            set
            {
                this.min_Distance_From_Wall = value;
            }
        }

        public double Default_X
        {
            get
            {
                return this.default_X;
            }
            set
            {
                this.default_X = value;
            }
        }

        public double Default_Y
        {
            get
            {
                return this.default_Y;
            }
            set
            {
                this.default_Y = value;
            }
        }

        public int Number_X
        {
            get
            {
                return this.number_X;
            }
            set
            {
                this.number_X = value;
            }
        }

        public int Number_Y
        {
            get
            {
                return this.number_Y;
            }
            set
            {
                this.number_Y = value;
            }
        }

        public double Offset
        {
            get
            {
                return this._offset;
            }
            set
            {
                this._offset = value;
            }
        }

        public double Calculated_Throw
        {
            get
            {
                return this._calculated_Throw;
            }
            set
            {
                this._calculated_Throw = value;
            }
        }

        public bool Middle_X
        {
            get
            {
                return this.middle_X;
            }
            set
            {
                this.middle_X = value;
            }
        }
        public bool Middle_Y
        {
            get
            {
                return this.middle_Y;
            }
            set
            {
                this.middle_Y = value;
            }
        }
        public bool Reverse_Y
        {
            get
            {
                return this.reverse_Y;
            }
            set
            {
                this.reverse_Y = value;
            }
        }

        public bool Reverse_X
        {
            get
            {
                return this.reverse_X;
            }
            set
            {
                this.reverse_X = value;
            }
        }

        public double Distance_Y
        {
            get { return this.distance_Y; }
            set { this.distance_Y = value; }
        }

        public double Distance_X
        {
            get { return this.distance_X; }
            set { this.distance_X = value; }
        }

        public int WallId
        {
            get { return this._wallId; }
            set { this._wallId = value; }
        }

        public double Sy_True { get; set; }

        /// <summary>
        /// Chooses wall or space defaults, face-offset or elevation captions, whether the wall
        /// picker is locked, and whether Origin's Z is reset to Diffuser_Elevation; it must be set
        /// before InitalizeDefaults runs.
        /// </summary>
        public bool WallBased { get; set; }

        public WallEndType WallEnd
        {
            get
            {
                return this.wallEnd;
            }
            set
            {
                this.wallEnd = value;
            }
        }

        public int ReferencePlaneId
        {
            get
            {
                return this.referencePlaneId;
            }
            set
            {
                this.referencePlaneId = value;
            }
        }

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Default constructor for serialization
        /// </summary>
        public VirtualGridInfo()
        {

        }

        /// <summary>
        /// Constructor for virtual grid info object
        /// </summary>
        /// <param name="wall"> The wall that is being used for the grid</param>
        /// <param name="WallBased"> Whether the grid is placed on the wall</param>
        public VirtualGridInfo(Wall wall, bool WallBased = false)
        {

            // A null wall leaves the object as the field initializers made it: WallBased false,
            // WallId -1 and a fresh defaults object.
            if (wall != null)
            {

                // Must come before InitalizeDefaults, which reads WallBased to pick wall or space
                // defaults; the parameter has the same name as the property, hence the explicit
                // this.
                this.WallBased = WallBased;

                this.WallId = wall.Id.IntegerValue;

                // Defaults are read from the wall's own document.
                InitalizeDefaults(wall.Document);
            }
        }

        /// <summary>
        /// Loads the stored defaults for space-based or wall-based grids and copies the distances,
        /// rounding, wall clearance and elevation into this object. With a null document nothing
        /// changes; if the lookup yields null, the fields keep their initial values and _defaults
        /// stays null.
        /// </summary>
        private void InitalizeDefaults(Document doc)
        {
            if (doc != null)
            {
                if (!WallBased)
                {
                    this._defaults = VirtualGridInfoDefaults.GetVirtualGridDefaultsSpace(doc);
                }
                else
                {
                    this._defaults = VirtualGridInfoDefaults.GetVirtualGridDefaultsWall(doc);
                }

                if (_defaults != null)
                {
                    this.Distance_X = _defaults.Distance_X;

                    this.Distance_Y = _defaults.Distance_Y;

                    this.distances_Round_To = _defaults.Distances_Round_To;

                    this.min_Distance_From_Wall = _defaults.Min_Distance_From_Wall;

                    this.diffuser_Elevation = _defaults.Diffuser_Elevation;

                    // Both elevations start equal; afterwards Diffuser_Elevation follows the
                    // dialog's placement row and DefaultDiffuser_Elevation its default row.
                    this.DefaultDiffuser_Elevation = _defaults.Diffuser_Elevation;
                }
            }
        }

        #endregion

        /// <summary>
        /// Turns the placed marker so its hand direction lines up with XVec, and for wall-based
        /// grids also turns it about its hand direction. AngleOnPlaneTo measures counterclockwise
        /// in the plane normal to Z, from 0 up to but not including 2π, so an aligned marker gives
        /// 0 and is left alone; for example a hand direction along +X with XVec along +Y gives π/2.
        /// </summary>
        private void RotatePlacementFs(Document doc, FamilyInstance originFi)
        {
            if (originFi != null)
            {
                var angleOnPlaneTo = originFi.HandOrientation.AngleOnPlaneTo(this.XVec, XYZ.BasisZ);
                var rotationAngle = angleOnPlaneTo;
                if (rotationAngle != 0)
                {
                    // Unbound line through Origin along Z, so the turn pivots about the grid
                    // origin.
                    Line axis = doc.Application.Create.NewLine(this.Origin, XYZ.BasisZ, false);

                    ElementTransformUtilities.RotateElement(doc, originFi.Id, axis, rotationAngle, true);
                }

                if (WallBased)
                {
                    // AngleTo gives the unsigned angle between hand and facing, from 0 to π; the
                    // instance is then turned by that amount about an axis through Origin along
                    // its hand direction.
                    rotationAngle = originFi.HandOrientation.AngleTo(originFi.FacingOrientation);
                    if (rotationAngle != 0)
                    {
                        Line axis = doc.Application.Create.NewLine(this.Origin, originFi.HandOrientation, false);

                        ElementTransformUtilities.RotateElement(doc, originFi.Id, axis, rotationAngle, true);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the edit dialog until the user confirms or leaves. Returns true only when OK is
        /// pressed without an earlier Apply, after the rows were read back into this object;
        /// returns false with cancel false when Apply was used before OK, and false with cancel
        /// true for any other close. A temporary placement marker may be created first and is
        /// deleted on OK and on cancel.
        /// </summary>
        public bool PromptUserToUpdateParameters(Document doc, IVirtualGridManager vgManager, out bool cancel, string formCaption = "")
        {
            cancel = false;
            // Stored for buttonApply_Click and the pick-wall branch, which get no manager
            // parameter.
            this.vgManager = vgManager;

            RuleParameterSet ruleParameterSet = this.CreateRuleParameterSet(doc, vgManager.VGrid._spatialElement, vgManager);

            if (string.IsNullOrWhiteSpace(formCaption))
            {
                formCaption = Localization.GetString("globalCaptionManageVirtualGrid");
            }

            // For example a caption "Manage" with category "Air Terminals", family "Diffuser" and
            // type "600" yields "Manage - Air Terminals, Diffuser:600".
            string caption = formCaption + " - " + vgManager.VgSubComponent.Category.Name + ", " + vgManager.VgSubComponent.Symbol.Family.Name + ":" + vgManager.VgSubComponent.Symbol.Name;

            // Must be set before the dialog opens, because buttonApply_Click reads it while
            // ShowDialog is running.
            _docStatic = doc;

            FamilyInstance instancePlacmentPlan = null;

            Document document = doc;
            // The list is passed to SpecialGrid.GetSpecialGridFamilySymbol; when no symbol comes
            // back, no marker is placed and the dialog runs without one.
            List<string> specialGridFamilyBaseNames = new List<string>() { "M_Planning_Origin", "I_Planning_Origin" };
            FamilySymbol specialGridFamilyPlacementType = PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.SpecialGrid.GetSpecialGridFamilySymbol(document, specialGridFamilyBaseNames) as FamilySymbol;

            if (specialGridFamilyPlacementType != null)
            {
                // The marker is placed only when a level is found for the grid origin.
                var lev = vgManager.VGrid.GetLevelFromSpace(vgManager.VGrid.origin);

                if (lev != null)
                {
                    // All placement below runs in one transaction; a failure inside is swallowed,
                    // the transaction is still committed and instancePlacmentPlan stays null.
                    GlobalTransaction.StartTransaction();
                    try
                    {
                        if (WallBased)
                        {
                            // Wall-based grids use the insert manager's reference plane when there
                            // is one; otherwise, with a wall host, the marker goes on the wall
                            // face nearest the origin.
                            if (vgManager.InsertManager.RPlane != null)
                            {
                                instancePlacmentPlan = doc.Create.NewFamilyInstance(vgManager.InsertManager.RPlane.Reference, this.Origin, vgManager.VGrid.xVec, specialGridFamilyPlacementType);
                            }
                            else if (vgManager.InsertManager.Host != null && vgManager.InsertManager.Host is Wall)
                            {
                                XYZ pointOnWall = null;
                                Face faceOnWall = null;

                                // Fills pointOnWall and faceOnWall through ref; only the face is
                                // used, and with no face found no marker is placed.
                                VGInsertUtilities.GetWallFaceNearestToPoint(vgManager.VGrid.origin, vgManager.InsertManager.Host as Wall, ref pointOnWall, ref faceOnWall);

                                if (faceOnWall != null)
                                {
                                    instancePlacmentPlan = doc.Create.NewFamilyInstance(faceOnWall, this.Origin, vgManager.VGrid.xVec, specialGridFamilyPlacementType);
                                }
                            }
                        }
                        else
                        {
                            // Space grids place the marker on the space's level plane, with Z
                            // taken from the level elevation rather than from Origin.
                            Level level = ElementInfoCS.GetLevel(vgManager.Space);

                            if (level != null)
                            {
                                instancePlacmentPlan = doc.Create.NewFamilyInstance(level.PlaneReference, new XYZ(this.Origin.X, this.Origin.Y, level.Elevation), vgManager.VGrid.xVec, specialGridFamilyPlacementType);
                            }
                        }
                    }
                    catch
                    {
                    }

                    GlobalTransaction.CommitTransaction();

                    // Regenerates so the new marker shows in the view before the modal dialog
                    // takes over.
                    DocumentManager.RegenerateWithRefreshActiveView(doc);
                }
            }

            // Passed into each dialog so rule values can be checked through the manager's
            // CheckRule while editing.
            Func<string, double, bool> checkRule = new Func<string, double, bool>(vgManager.CheckRule);
            
    

            // Each pass builds a fresh form from ruleParameterSet; the AdjustView and PickElement
            // exits loop back, while OK and any other close return.
            while (true)
            {
                FormExtendedRuleParameters formRuleParameters = new FormExtendedRuleParameters(ruleParameterSet, caption, false, doc, checkRule, this.GridType, vgManager);

                // Apply updates the grid while the dialog stays open; see buttonApply_Click.
                formRuleParameters.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);

                if (formRuleParameters.ShowDialog() == DialogResult.OK)
                {
                    // The marker is removed once the user confirms, whether or not Apply was used.
                    if (instancePlacmentPlan != null)
                    {
                        ElementInfoCS.DeleteElement(instancePlacmentPlan);
                    }

                    // applyPerformed is set by buttonApply_Click; after an Apply the grid was
                    // already updated, and this method returns false without reading the rows
                    // again.
                    if (!formRuleParameters.applyPerformed)
                    {
                        formRuleParameters.RefreshParameterSet();

                        var rezultParameters = formRuleParameters.ParameterSet;

                        // Reads display-unit values back into the fields and turns
                        // Calculate_Array_Distance back to stored sense.
                        this.UpdateFromRuleParameters(doc, rezultParameters);

                        if (!WallBased)
                        {
                            // Non-wall grids carry the placement elevation in Origin's Z; for
                            // example Origin (10, 5, 0) with Diffuser_Elevation 5.9 becomes (10,
                            // 5, 5.9). Wall-based grids keep their origin as it is.
                            this.Origin = new XYZ(this.Origin.X, this.Origin.Y, this.Diffuser_Elevation);
                        }

                        // Hands this same instance to the grid, so the grid sees every later
                        // change to it.
                        vgManager.VGrid.GridInfo = this;

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (formRuleParameters.ExitCode == FormExitCodes.AdjustView)
                {
                    formRuleParameters.ExitCode = FormExitCodes.Undefined;
                    formRuleParameters.DialogResult = DialogResult.OK;

                    // Hands control back to the model for a single element pick while the dialog
                    // is closed; the picked element is not used.
                    PelreLia.Revit.BID.LorroZo.Common.MyElement.PickOne(new UIDocument(doc));

                    formRuleParameters.RefreshParameterSet();
                    // Edits made before the view adjustment are carried into the next dialog
                    // through the refreshed set. It holds Calculate_Array_Distance as shown, so the
                    // flag is put back in stored sense for the next dialog's BindData to invert.
                    ruleParameterSet = formRuleParameters.ParameterSet;
                    RuleParameter shownFlag = ruleParameterSet.GetRuleParameter("Calculate_Array_Distance");
                    // bool.Parse accepts only "True" or "False" (any case, surrounding white space
                    // allowed) and throws otherwise, so this row must hold a boolean string.
                    shownFlag.ValueString = (!bool.Parse(shownFlag.ValueString)).ToString();
                }
                else if (formRuleParameters.ExitCode == FormExitCodes.PickElement)
                {
                    formRuleParameters.ExitCode = FormExitCodes.Undefined;
                    formRuleParameters.DialogResult = DialogResult.OK;

                    var uidoc = new UIDocument(doc);

                    // Asks for one element through a filter on the walls category; a result that
                    // is not a Wall becomes null through the as cast.
                    Wall wall = SelectionUtils.PromptUserToSelectInModel(uidoc, ObjectType.Element, new PelreLia.Revit.BID.LorroZo.Common.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_Walls }, false), Localization.GetString("messageSelectWall")) as Wall;

                    if (wall == null)
                    {
                        try
                        {
                            // Fallback pick by point at the height of the space's location point;
                            // any failure leaves wall null.
                            wall = VGSelectionUtilities.PickWallByPoint(uidoc, MyGeometry.GetLocationPointPoint(this.vgManager.Space).Z, "");                            
                        }
                        catch { }
                    }

                    // Dialog edits made before the pick are saved into the fields first, so they
                    // survive the rebuild at the end of this branch.
                    formRuleParameters.RefreshParameterSet();

                    UpdateFromRuleParameters(doc, formRuleParameters.ParameterSet);

                    if (wall != null)
                    {
                        // Outer transaction for pointing the grid at the new wall; a nested start
                        // and commit surrounds the new marker below.
                        GlobalTransaction.StartTransaction();
                        try
                        {
                            if (instancePlacmentPlan != null)
                            {
                                try
                                {

                                    ElementInfoCS.DeleteElement(instancePlacmentPlan);

                                }
                                catch
                                {

                                }
                            }

                            // Both the grid and this object record the chosen wall before the
                            // bounding rectangle is recomputed.
                            this.vgManager.VGrid.Wall = wall;
                            this.WallId = wall.Id.IntegerValue;

                            // Recomputed with this object as input before the proxy is updated
                            // from it.
                            this.vgManager.VGrid.CalculateBoundingRectangle(doc, this);

                            if (!WallBased)
                            {
                                this.Origin = new XYZ(this.Origin.X, this.Origin.Y, this.Diffuser_Elevation);
                            }

                            // Pushes this object's values into the grid proxy; the grid's computed
                            // counts and distances are then copied back by UpdateFromVirtualGrid.
                            this.vgManager.UpdateVirtualGridProxy(this, this.vgManager.VGridID, this.vgManager.Binding, true);
                            this.vgManager.CheckBinding(this.vgManager.Binding);

                            this.UpdateFromVirtualGrid(this.vgManager.VGrid);

                            if (specialGridFamilyPlacementType != null)
                            {
                                var lev = this.vgManager.VGrid.GetLevelFromSpace(this.vgManager.VGrid.origin);

                                if (lev != null)
                                {


                                    GlobalTransaction.StartTransaction();
                                    try
                                    {
                                        // The new marker is placed at Origin on the space's level,
                                        // this time by point and level rather than on a face or
                                        // plane, and then turned to the grid axes.
                                        instancePlacmentPlan = doc.Create.NewFamilyInstance(this.Origin, specialGridFamilyPlacementType, lev, StructuralType.NonStructural);

                                        RotatePlacementFs(doc, instancePlacmentPlan);
                                    }
                                    catch
                                    {
                                    }

                                    GlobalTransaction.CommitTransaction();
                                }
                            }
                        }
                        catch
                        {
                        }

                        GlobalTransaction.CommitTransaction();

                        // Uses the stored document, which at this point is the same one as doc.
                        new UIDocument(_docStatic).RefreshActiveView();
                    }

                    // Rebuilt from the updated fields so the next dialog shows the results for the
                    // new wall; this set carries the flag in stored sense, as BindData expects.
                    ruleParameterSet = this.CreateRuleParameterSet(doc, vgManager.VGrid._spatialElement, this.vgManager);
                }
                else
                {
                    // Any other close removes the marker and reports cancel; fields already read
                    // in earlier pick-wall passes keep their new values.
                    if (instancePlacmentPlan != null)
                    {
                        try
                        {

                            ElementInfoCS.DeleteElement(instancePlacmentPlan);

                        }
                        catch
                        {

                        }
                    }

                    cancel = true;

                    return false;
                }
            }

        }

        /// <summary>
        /// Builds the dialog rows from the current fields in display order: a separator row starts
        /// each group, value rows carry names that UpdateFromRuleParameters looks up, and read-only
        /// rows only inform. Return grids get extra rows for air speed, throw, calculation
        /// elevation and calculated throw. A row name changed here must be changed in the matching
        /// GetValue call too, or that field stops being read back.
        /// </summary>
        public RuleParameterSet CreateRuleParameterSet(Document doc, SpatialElement spatialElement, IVirtualGridManager vgManager)
        {
            // The grid type is derived again from the grid family on every call, overriding any
            // serialized value.
            this.gridType = VirtualGridTypeUtilities.GetGridType(vgManager.GridFs);

 
            if(gridType == VirtualGridType.Return)
            {
                // Return grids start every dialog at the default air speed, replacing whatever
                // value was held before.
                this.Air_Speed_in_Space = 0.6561679790033333;
            }

            // Insert ruleParameterSet
            RuleParameterSet ruleParameterSet = new RuleParameterSet();
            // Column widths for the caption and value columns of the dialog grid.
            ruleParameterSet.CaptionWidth = 220;
            ruleParameterSet.ValueWidth = 90;
            ruleParameterSet.RuleParameters = new List<RuleParameter>();

            // Three spaces indent member captions under their separator row.
            string groupMemberTab = "   ";

            // Decimal places come from the document's display rounding for lengths; see GetFormat
            // for the resulting pattern.
            string strFormat = GetFormat(MyUnit.GetDispalyUnitRounding(UnitType.UT_Length, doc));

            // Diffuser distribution area

            RuleParameter separatorDiffuserDistributionArea = new RuleParameter();
            // Separator rows are read-only headings with an empty value.
            separatorDiffuserDistributionArea.Name = "separatorDiffuserDistributionArea";
            separatorDiffuserDistributionArea.Caption = Localization.GetString("globalCaptionDiffuserDistributionArea");
            separatorDiffuserDistributionArea.ValueString = "";
            separatorDiffuserDistributionArea.SetDataType(typeof(System.String));
            separatorDiffuserDistributionArea.ReadOnly = true;
            separatorDiffuserDistributionArea.Separtator = true;
            ruleParameterSet.RuleParameters.Add(separatorDiffuserDistributionArea);

            ruleParameterSet.AddRuleParameter(doc, "Length", groupMemberTab + Localization.GetString("globalCaptionLengthXDirection"), UnitType.UT_Length, this.Length, strFormat);

            ruleParameterSet.AddRuleParameter(doc, "Width", groupMemberTab + Localization.GetString("globalCaptionWidthYDirection"), UnitType.UT_Length, this.Width, strFormat);

            // boundingWallPicker
            RuleParameter boundingWallPicker = new RuleParameter();
            // Button row that triggers the wall pick; it is read-only for wall-based grids, so
            // picking a wall is offered only for space grids.
            boundingWallPicker.Name = "boundingWallPicker";
            boundingWallPicker.Caption = groupMemberTab + Localization.GetString("globalCaptionXBaseWall");
            boundingWallPicker.ValueString = Localization.GetString("messagePickAWall");
            boundingWallPicker.SetDataType(typeof(DataGridViewButtonCell));
            if (this.WallBased)
            {
                boundingWallPicker.ReadOnly = true;
            }
            ruleParameterSet.RuleParameters.Add(boundingWallPicker);

            // Air speed in space

            RuleParameter separatorAirSpeedInSpace = new RuleParameter();
            separatorAirSpeedInSpace.Name = "separatorAirSpeedInSpace";
            separatorAirSpeedInSpace.Caption = Localization.GetString("globalCaptionRoomSpace");
            separatorAirSpeedInSpace.ValueString = "";
            separatorAirSpeedInSpace.SetDataType(typeof(System.String));
            separatorAirSpeedInSpace.ReadOnly = true;
            separatorAirSpeedInSpace.Separtator = true;
            ruleParameterSet.RuleParameters.Add(separatorAirSpeedInSpace);

            // RoomName
            RuleParameter spaceNameRule = new RuleParameter();
            spaceNameRule.Name = "spaceNameRule";
            spaceNameRule.Caption = groupMemberTab + Localization.GetString("globalCaptionRoomSpaceName");
            // The space rows stay blank when no spatial element is given.
            if (spatialElement != null)
            {
                spaceNameRule.ValueString = spatialElement.Name;
            }
            spaceNameRule.SetDataType(typeof(System.String));
            spaceNameRule.ReadOnly = true;
            ruleParameterSet.RuleParameters.Add(spaceNameRule);
            
            // RoomNumber
            RuleParameter spaceNumberRule = new RuleParameter();
            spaceNumberRule.Name = "spaceNumberRule";
            spaceNumberRule.Caption = groupMemberTab + Localization.GetString("globalCaptionRoomSpaceNumber");
            if (spatialElement != null)
            {
                spaceNumberRule.ValueString = ((SpatialElement)spatialElement).Number;
            }
            spaceNumberRule.SetDataType(typeof(System.String));
            spaceNumberRule.ReadOnly = true;
            ruleParameterSet.RuleParameters.Add(spaceNumberRule);

            // RoomLevel
            RuleParameter spaceLevelRule = new RuleParameter();
            spaceLevelRule.Name = "spaceLevelRule";
            spaceLevelRule.Caption = groupMemberTab + Localization.GetString("globalCaptionRoomSpaceLevel");
            if (spatialElement != null)
            {
                Level level = ElementInfoCS.GetLevel(spatialElement);

                if (level != null)
                {
                    spaceLevelRule.ValueString = level.Name;
                }
            }
            spaceLevelRule.SetDataType(typeof(System.String));
            spaceLevelRule.ReadOnly = true;
            ruleParameterSet.RuleParameters.Add(spaceLevelRule);

            if (this.gridType == VirtualGridType.Return)
            {
                // The velocity row uses the display rounding for HVAC velocity instead of the
                // length format.
                ruleParameterSet.AddRuleParameter(doc, "Air_Speed_in_Space", groupMemberTab + Localization.GetString("globalCaptionMaximalAirSpeedInSpace"), UnitType.UT_HVAC_Velocity, this.Air_Speed_in_Space, GetFormat(MyUnit.GetDispalyUnitRounding(UnitType.UT_HVAC_Velocity, doc)));
            }

            // Constraints

            RuleParameter separatorMechanicaAirFlow = new RuleParameter();
            separatorMechanicaAirFlow.Name = "separatorMechanicaAirFlow";
            separatorMechanicaAirFlow.Caption = Localization.GetString("globalCaptionConstraints");
            separatorMechanicaAirFlow.ValueString = "";
            separatorMechanicaAirFlow.SetDataType(typeof(System.String));
            separatorMechanicaAirFlow.ReadOnly = true;
            separatorMechanicaAirFlow.Separtator = true;
            ruleParameterSet.RuleParameters.Add(separatorMechanicaAirFlow);

            if (!this.WallBased)
            {

                // Same row name in both branches; only the caption differs, a face offset for
                // wall-based grids.
                ruleParameterSet.AddRuleParameter(doc, "Default_Diffuser_Elevation", groupMemberTab + Localization.GetString("globalCaptionDefaultElevation"), UnitType.UT_Length, this.defaultDiffuser_Elevation, strFormat);
            }
            else
            {

                ruleParameterSet.AddRuleParameter(doc, "Default_Diffuser_Elevation", groupMemberTab + Localization.GetString("globalCaptionDefaultFaceOffset"), UnitType.UT_Length, this.defaultDiffuser_Elevation, strFormat);
            }

            if (!this.WallBased)
            {
                ruleParameterSet.AddRuleParameter(doc, "Diffuser_Elevation", groupMemberTab + Localization.GetString("globalCaptionElementPlacementElevation"), UnitType.UT_Length, this.Diffuser_Elevation, strFormat);
            }
            else
            {
                ruleParameterSet.AddRuleParameter(doc, "Diffuser_Elevation", groupMemberTab + Localization.GetString("globalCaptionElementPlacementFaceOffset"), UnitType.UT_Length, this.Diffuser_Elevation, strFormat);
            }

            try
            {
                // List.Find returns null when no row matches, and the resulting exception is
                // caught; the placement elevation is locked when the manager reports that
                // elevation cannot change.
                ruleParameterSet.RuleParameters.Find((x) => x.Name == "Diffuser_Elevation").ReadOnly = !vgManager.CanChangeElementElevation;
            }
            catch
            {

            }


            // Throw
            string paramName = "";
            string paramValue = "";
            try
            {
                // Both family parameters are read in one try: if get_Parameter gives null, the
                // exception leaves the strings not yet read empty.
                paramValue = vgManager.GridFs.get_Parameter(GlobalParametersVG.VirtualGridThrowParameter).AsString();
                paramName = vgManager.GridFs.get_Parameter(GlobalParametersVG.VirtualGridThrowParameterDisplayName).AsString();
            }
            catch
            {
            }

            // A non-blank display name from the family wins over the localized caption.
            string throwDisplayName = Localization.GetString("globalCaptionThrow");
            if (!string.IsNullOrWhiteSpace(paramName))
            {
                throwDisplayName = paramName;
            }

            if (!string.IsNullOrWhiteSpace(paramValue))
            {
                this.ThrowParameterName = paramValue;
            }

            if (this.gridType == VirtualGridType.Return)
            {
                ruleParameterSet.AddRuleParameter(doc, "Throw", groupMemberTab + throwDisplayName, UnitType.UT_Length, this.Throw, strFormat);
            }

            if (this.gridType == VirtualGridType.Return)
            {
                ruleParameterSet.AddRuleParameter(doc, "Calculation_Elevation", groupMemberTab + Localization.GetString("globalCaptionCalculationElevation"), UnitType.UT_Length, this.Calculation_Elevation, strFormat);
            }

            if (this.gridType == VirtualGridType.Return)
            {
                #region Get Parameter for Calculated Throw Visualisation

                // Same lookup pattern as for Throw, using the calculated-throw parameters.
                string paramName2 = "";
                string paramValue2 = "";
                try
                {
                    paramValue2 = vgManager.GridFs.get_Parameter(GlobalParametersVG.VirtualGridCalculatedThrowParameter).AsString();
                    paramName2 = vgManager.GridFs.get_Parameter(GlobalParametersVG.VirtualGridCalculatedThrowParameterDisplayName).AsString();
                }
                catch
                {
                }

                string calcThrowDisplayName = Localization.GetString("globalCaptionCalculatedThrow");
                if (!string.IsNullOrWhiteSpace(paramName2))
                {
                    calcThrowDisplayName = paramName2;
                }

                ruleParameterSet.AddRuleParameter(doc, "Calculated_Throw", groupMemberTab + calcThrowDisplayName, UnitType.UT_Length, this.Calculated_Throw, strFormat, false, true);

                if (!string.IsNullOrWhiteSpace(paramValue2))
                {
                    this.CalculatedThrowParameterName = paramValue2;
                }

                #endregion
            }

            // Diffuser distance

            RuleParameter seperatorDiffuserDistributionPlaning = new RuleParameter();
            seperatorDiffuserDistributionPlaning.Name = "seperatorDiffuserDistributionPlaning";
            seperatorDiffuserDistributionPlaning.Caption = Localization.GetString("globalCaptionDiffuserDistributionPlaning");
            seperatorDiffuserDistributionPlaning.ValueString = "";
            seperatorDiffuserDistributionPlaning.SetDataType(typeof(System.String));
            seperatorDiffuserDistributionPlaning.ReadOnly = true;
            seperatorDiffuserDistributionPlaning.Separtator = true;
            ruleParameterSet.RuleParameters.Add(seperatorDiffuserDistributionPlaning);

            RuleParameter Real_Nr_Of_DiffusersRule = new RuleParameter();
            Real_Nr_Of_DiffusersRule.Name = "Real_Nr_Of_DiffusersRule";
            Real_Nr_Of_DiffusersRule.Caption = groupMemberTab + Localization.GetString("globalCaptionRealNumberOfDiffusers");
            // Count of placed sub-components as reported by the manager, shown read-only.
            Real_Nr_Of_DiffusersRule.ValueString = Convert.ToString(vgManager.RealSubComponentCount);
            Real_Nr_Of_DiffusersRule.SetDataType(typeof(System.Int32));
            Real_Nr_Of_DiffusersRule.ReadOnly = true;
            ruleParameterSet.RuleParameters.Add(Real_Nr_Of_DiffusersRule);

            ruleParameterSet.AddRuleParameter(doc, "Distance_X", groupMemberTab + Localization.GetString("globalCaptionDistance") + " X", UnitType.UT_Length, this.Distance_X, strFormat);

            ruleParameterSet.AddRuleParameter(doc, "Distance_Y", groupMemberTab + Localization.GetString("globalCaptionDistance") + " Y", UnitType.UT_Length, this.Distance_Y, strFormat);

            // With calculation by throw on, the distances become outputs and are locked; a failed
            // GetRuleParameter lookup is ignored.
            if (this.Calculate_Array_Distance)
            {
                try
                {
                    ruleParameterSet.GetRuleParameter("Distance_X").ReadOnly = true;
                    ruleParameterSet.GetRuleParameter("Distance_Y").ReadOnly = true;
                }
                catch
                {
                }
            }

            RuleParameter Number_XRule = new RuleParameter();
            Number_XRule.Name = "Number_X";
            Number_XRule.Caption = groupMemberTab + Localization.GetString("globalCaptionNumberInXDirection");
            Number_XRule.ValueString = Convert.ToString(this.Number_X);
            Number_XRule.SetDataType(typeof(System.Int32));
            ruleParameterSet.RuleParameters.Add(Number_XRule);

            RuleParameter Number_YRule = new RuleParameter();
            Number_YRule.Name = "Number_Y";
            Number_YRule.Caption = groupMemberTab + Localization.GetString("globalCaptionNumberInYDirection");
            Number_YRule.ValueString = Convert.ToString(this.Number_Y);
            Number_YRule.SetDataType(typeof(System.Int32));
            ruleParameterSet.RuleParameters.Add(Number_YRule);

            RuleParameter Calculate_Array_DistanceRule = new RuleParameter();
            Calculate_Array_DistanceRule.Name = "Calculate_Array_Distance";
            Calculate_Array_DistanceRule.Caption = groupMemberTab + Localization.GetString("globalCaptionDistributeByCalculatedThrow");
            // Written in stored sense; as noted in PromptUserToUpdateParameters, BindData inverts
            // it for display.
            Calculate_Array_DistanceRule.ValueString = Convert.ToString(this.Calculate_Array_Distance);
            Calculate_Array_DistanceRule.SetDataType(typeof(System.Boolean));
            ruleParameterSet.RuleParameters.Add(Calculate_Array_DistanceRule);

            // Calculate button

            RuleParameter calculateBySpacingButtonRule = new RuleParameter();
            // Button row whose value text is the localized button label.
            calculateBySpacingButtonRule.Name = "calculateBySpacingButton";
            calculateBySpacingButtonRule.Caption = groupMemberTab + Localization.GetString("globalCaptionCalculateByThrowButton");
            calculateBySpacingButtonRule.ValueString = Localization.GetString("buttonCalculateFormula");
            calculateBySpacingButtonRule.SetDataType(typeof(DataGridViewButtonCell));
            ruleParameterSet.RuleParameters.Add(calculateBySpacingButtonRule);

            // Placement parameters
            RuleParameter seperatorPlacementParameters = new RuleParameter();
            seperatorPlacementParameters.Name = "seperatorPlacementParameters";
            seperatorPlacementParameters.Caption = Localization.GetString("globalCaptionPlacementParameters");
            seperatorPlacementParameters.ValueString = "";
            seperatorPlacementParameters.SetDataType(typeof(System.String));
            seperatorPlacementParameters.ReadOnly = true;
            seperatorPlacementParameters.Separtator = true;
            ruleParameterSet.RuleParameters.Add(seperatorPlacementParameters);

            ruleParameterSet.AddRuleParameter(doc, "Default_X", groupMemberTab + Localization.GetString("globalCaptionOffsetFromOriginInXDirection"), UnitType.UT_Length, this.Default_X, strFormat);

            ruleParameterSet.AddRuleParameter(doc, "Default_Y", groupMemberTab + Localization.GetString("globalCaptionOffsetFromOriginInYDirection"), UnitType.UT_Length, this.Default_Y, strFormat);

            ruleParameterSet.AddRuleParameter(doc, "Distances_Round_To", groupMemberTab + Localization.GetString("globalCaptionDistancesRoundTo"), UnitType.UT_Length, this.Distances_Round_To, strFormat);

            ruleParameterSet.AddRuleParameter(doc, "Min_Distance_From_Wall", groupMemberTab + Localization.GetString("globalCaptionMinimumDistanceFromWall"), UnitType.UT_Length, this.Min_Distance_From_Wall, strFormat);

            RuleParameter Reverse_XRule = new RuleParameter();
            Reverse_XRule.Name = "Reverse_X";
            Reverse_XRule.Caption = groupMemberTab + "Mirror X";
            Reverse_XRule.ValueString = Convert.ToString(this.Reverse_X);
            Reverse_XRule.SetDataType(typeof(System.Boolean));
            ruleParameterSet.RuleParameters.Add(Reverse_XRule);

            RuleParameter Reverse_YRule = new RuleParameter();
            Reverse_YRule.Name = "Reverse_Y";
            Reverse_YRule.Caption = groupMemberTab + "Mirror Y";
            Reverse_YRule.ValueString = Convert.ToString(this.Reverse_Y);
            Reverse_YRule.SetDataType(typeof(System.Boolean));
            ruleParameterSet.RuleParameters.Add(Reverse_YRule);

            // Diffuser distances

            RuleParameter separatorDiffuserDistances = new RuleParameter();
            separatorDiffuserDistances.Name = "separatorDiffuserDistances";
            separatorDiffuserDistances.Caption = Localization.GetString("globalCaptionDiffuserDistancesStartEnd");
            separatorDiffuserDistances.SetDataType(typeof(System.String));
            separatorDiffuserDistances.ValueString = "";
            separatorDiffuserDistances.ReadOnly = true;
            separatorDiffuserDistances.Separtator = true;
            ruleParameterSet.RuleParameters.Add(separatorDiffuserDistances);

            // These rows and the true-count and real-distance rows after them report results;
            // UpdateFromRuleParameters reads none of them back.
            ruleParameterSet.AddRuleParameter(doc, "X_Start", groupMemberTab + Localization.GetString("globalCaptionXDirectionStart"), UnitType.UT_Length, this.X_Start, strFormat, false, true);

            ruleParameterSet.AddRuleParameter(doc, "Y_Start", groupMemberTab + Localization.GetString("globalCaptionYDirectionStart"), UnitType.UT_Length, this.Y_Start, strFormat, false, true);

            ruleParameterSet.AddRuleParameter(doc, "X_End", groupMemberTab + Localization.GetString("globalCaptionXDirectionEnd"), UnitType.UT_Length, this.X_End, strFormat, false, true);

            ruleParameterSet.AddRuleParameter(doc, "Y_End", groupMemberTab + Localization.GetString("globalCaptionYDirectionEnd"), UnitType.UT_Length, this.Y_End, strFormat, false, true);

            RuleParameter X_Number_TrueRule = new RuleParameter();
            X_Number_TrueRule.Name = "X_Number_True";
            X_Number_TrueRule.Caption = groupMemberTab + Localization.GetString("globalCaptionX_Number_True");
            X_Number_TrueRule.ValueString = Convert.ToString(this.X_Number_True);
            X_Number_TrueRule.SetDataType(typeof(System.Int32));
            X_Number_TrueRule.ReadOnly = true;
            ruleParameterSet.RuleParameters.Add(X_Number_TrueRule);

            RuleParameter Y_Number_TrueRule = new RuleParameter();
            Y_Number_TrueRule.Name = "Y_Number_True";
            Y_Number_TrueRule.Caption = groupMemberTab + Localization.GetString("globalCaptionY_Number_True");
            Y_Number_TrueRule.ValueString = Convert.ToString(this.Y_Number_True);
            Y_Number_TrueRule.SetDataType(typeof(System.Int32));
            Y_Number_TrueRule.ReadOnly = true;
            ruleParameterSet.RuleParameters.Add(Y_Number_TrueRule);

            ruleParameterSet.AddRuleParameter(doc, "Dx_True", groupMemberTab + Localization.GetString("globalCaptionRealDistance") + " X", UnitType.UT_Length, this.Dx_True, strFormat, false, true);

            ruleParameterSet.AddRuleParameter(doc, "Sy_True", groupMemberTab + Localization.GetString("globalCaptionRealDistance") + " Y", UnitType.UT_Length, this.Sy_True, strFormat, false, true);

            return ruleParameterSet;
        }

        /// <summary>
        /// Builds a composite format string with up to p optional decimals: p = 2 gives "{0:0.##}",
        /// so 1.5 shows as 1.5 and 1.256 as 1.26; p = 0 gives "{0:0.}" with no decimal places.
        /// </summary>
        private string GetFormat(int p)
        {

            string s = "{0:0.";

            for (int i = 0; i < p; i++)
            {

                s = s + "#";
            }

            s = s + "}";

            return s;
        }

        #region Methods

        /// <summary>
        /// Reads each editable row back by name, converting from display units, with the current
        /// values passed as fallbacks. Return-only rows are read only for Return grids, and for
        /// other types Calculation_Elevation is tied to the new Diffuser_Elevation. Result rows
        /// such as the start/end distances and true counts are not read.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc, RuleParameterSet rezultParameters)
        {
            if (this.gridType == VirtualGridType.Return)
            {
                this.Throw = rezultParameters.GetValueDouble(doc, UnitType.UT_Length, "Throw", this.Throw);
            }


            this.Diffuser_Elevation = rezultParameters.GetValueDouble(doc, UnitType.UT_Length, "Diffuser_Elevation", this.Diffuser_Elevation);

            if (this.gridType == VirtualGridType.Return)
            {
                this.Calculation_Elevation = rezultParameters.GetValueDouble(doc, UnitType.UT_Length, "Calculation_Elevation", this.Calculation_Elevation);
            }
            else
            {
                // Diffuser_Elevation was read just above, so this copies the new value; for
                // example 2.0 entered gives 2.0 for both.
                this.Calculation_Elevation = this.Diffuser_Elevation;
            }

            this.Distances_Round_To = rezultParameters.GetValueDouble(doc, UnitType.UT_Length, "Distances_Round_To", this.Distances_Round_To);
            this.Width = rezultParameters.GetValueDouble(doc, UnitType.UT_Length, "Width", this.Width);
            this.Length = rezultParameters.GetValueDouble(doc, UnitType.UT_Length, "Length", this.Length);
            this.Min_Distance_From_Wall = rezultParameters.GetValueDouble(doc, UnitType.UT_Length, "Min_Distance_From_Wall", this.Min_Distance_From_Wall);

            this.Default_X = rezultParameters.GetValueDouble(doc, UnitType.UT_Length, "Default_X", this.Default_X);
            this.Default_Y = rezultParameters.GetValueDouble(doc, UnitType.UT_Length, "Default_Y", this.Default_Y);
            this.Number_X = rezultParameters.GetValueInteger("Number_X", this.Number_X);
            this.Number_Y = rezultParameters.GetValueInteger("Number_Y", this.Number_Y);
            // GetValueBoolean is called without a fallback, unlike the numeric reads.
            this.Calculate_Array_Distance = rezultParameters.GetValueBoolean("Calculate_Array_Distance");

            // The row holds the shown sense, the inverse of the stored flag (see the note where
            // AdjustView refreshes the set), so it is flipped back: a box shown checked stores
            // false.
            this.Calculate_Array_Distance = !this.Calculate_Array_Distance;

            if (this.gridType == VirtualGridType.Return)
            {
                this.Air_Speed_in_Space = rezultParameters.GetValueDouble(doc, UnitType.UT_HVAC_Velocity, "Air_Speed_in_Space", this.Air_Speed_in_Space);
            }

            this.Distance_X = rezultParameters.GetValueDouble(doc, UnitType.UT_Length, "Distance_X", this.Distance_X);
            this.Distance_Y = rezultParameters.GetValueDouble(doc, UnitType.UT_Length, "Distance_Y", this.Distance_Y);
            
            this.Reverse_X = rezultParameters.GetValueBoolean("Reverse_X");
            this.Reverse_Y = rezultParameters.GetValueBoolean("Reverse_Y");
            // Read into the default elevation only; SaveVirtualGridDefaults is what stores it.
            this.DefaultDiffuser_Elevation = rezultParameters.GetValueDouble(doc, UnitType.UT_Length, "Default_Diffuser_Elevation", this.DefaultDiffuser_Elevation);
        }

        /// <summary>
        /// Updates dialog's group values and variables from virtual grid.
        /// </summary>
        /// <param name="vGrid"> retrieves variables from vGrid and save them  </param>
        private void UpdateFromVirtualGrid(VirtualGrid vGrid)
        {
            // Copies the grid's values after a proxy update, so the rows rebuilt afterwards show
            // what the grid computed, including X_Number_True and Y_Number_True; start/end
            // distances, Dx_True and Sy_True are not copied here.
            if (this.gridType == VirtualGridType.Return)
            {
                this.Throw = vGrid.Throw;
            }


            this.Spacing = vGrid.Spacing;
            this.Diffuser_Elevation = vGrid.Diffuser_Elevation;

            if (this.gridType == VirtualGridType.Return)
            {
                this.Calculation_Elevation = vGrid.Calculation_Elevation;
            }
            else
            {
                // Non-Return grids again tie the calculation elevation to the diffuser elevation.
                this.Calculation_Elevation = this.Diffuser_Elevation;
            }

            this.Distances_Round_To = vGrid.Distances_Round_To;

            this.Width = vGrid.Width;

            this.Length = vGrid.Length;

            this.Min_Distance_From_Wall = vGrid.Min_Distance_From_Wall;

            this.Default_X = vGrid.Default_X;

            this.Default_Y = vGrid.Default_Y;

            this.Reverse_X = vGrid.Reverse_X;

            this.Reverse_Y = vGrid.Reverse_Y;

            this.Number_X = vGrid.Number_X;

            this.Number_Y = vGrid.Number_Y;

            this.Use_Predefined_Number = vGrid.Use_Predefined_Number;

            // The grid's flag is taken as it is, in stored sense, which is what
            // CreateRuleParameterSet expects.
            this.Calculate_Array_Distance = vGrid.Calculate_Array_Distance;

            if (this.gridType == VirtualGridType.Return)
            {
                this.Air_Speed_in_Space = vGrid.Air_Speed_in_Space;
            }
            this.X_Number_True = vGrid.X_Number_True;

            this.Y_Number_True = vGrid.Y_Number_True;

            this.Distance_X = vGrid.Distance_X;

            this.Distance_Y = vGrid.Distance_Y;
        }

        #endregion
        /// <summary>
        /// Reads the open form's rows, pushes them into the grid in one transaction, copies the
        /// grid's results back, rebinds the same form with a fresh set and refreshes the view,
        /// leaving the dialog open. It relies on _docStatic and vgManager having been set by
        /// PromptUserToUpdateParameters.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {


            // The button's own form is the one whose rows are read and rebound; if FindForm gives
            // no FormExtendedRuleParameters, the click does nothing.
            FormExtendedRuleParameters ifrm = (sender as Control).FindForm() as FormExtendedRuleParameters;



            if (ifrm != null)
            {
                ifrm.RefreshParameterSet();

                var rezultParameters = ifrm.ParameterSet;

                // Edits are taken into the fields first, so the proxy update below sees them.
                this.UpdateFromRuleParameters(_docStatic, rezultParameters);

                GlobalTransaction.StartTransaction();
                // Any failure in the update is swallowed; the transaction is still committed and
                // applyPerformed is still set.
                try
                {
                    double length = this.Length;
                    double width = this.Width;

                    if (!this.WallBased)
                    {
                        // Same Z reset as on OK: non-wall grids carry Diffuser_Elevation in
                        // Origin's Z.
                        this.Origin = new XYZ(this.Origin.X, this.Origin.Y, this.Diffuser_Elevation);
                    }

                    this.Width = width;
                    this.Length = length;
                    this.vgManager.UpdateVirtualGridProxy(this, this.vgManager.VGridID, this.vgManager.Binding, true);
                    this.vgManager.CheckBinding(this.vgManager.Binding);


                    this.UpdateFromVirtualGrid(this.vgManager.VGrid);

                    // The rebuilt set is in stored sense, so BindData shows the flag as before;
                    // this call passes vgManager.Space as the spatial element, where the prompt
                    // used VGrid._spatialElement.
                    ifrm.BindData(this.CreateRuleParameterSet(_docStatic, this.vgManager.Space, this.vgManager));

                    ifrm.InitalizeGridLook();

                }
                catch
                {

                }

                GlobalTransaction.CommitTransaction();

                new UIDocument(_docStatic).RefreshActiveView();

                // Tells PromptUserToUpdateParameters that the grid is already updated, so a later
                // OK returns false without reading the rows again.
                ifrm.applyPerformed = true;
            }
        }

        /// <summary>
        /// Save the current properties as the virtual grid defaults
        /// </summary>
        public void SaveVirtualGridDefaults()
        {
            // A null _defaults, from a failed lookup in InitalizeDefaults, means nothing is saved.
            if (this._defaults != null)
            {
                this._defaults.Distance_X = this.Distance_X;
                this._defaults.Distance_Y = this.Distance_Y;
                this._defaults.Distances_Round_To = this.distances_Round_To;
                this._defaults.Min_Distance_From_Wall = this.min_Distance_From_Wall;
                // The default elevation row, not the current placement elevation, becomes the
                // stored default.
                this._defaults.Diffuser_Elevation = this.DefaultDiffuser_Elevation;

                // Saved to the same space or wall store that InitalizeDefaults read from, chosen
                // by WallBased.
                if (!WallBased)
                {
                    VirtualGridInfoDefaults.SetVirtualGridDefaultsSpace(this._defaults);
                }
                else
                {
                    VirtualGridInfoDefaults.SetVirtualGridDefaultsWall(this._defaults);
                }
            }
        }
    }
}
