/*
 * Adds element-editing commands to the element browser's grid context menu and, each time the menu
 * opens, shows only those that fit the current selection. InitController binds the controller to
 * one browser, builds and positions the menu items, hooks the menu's Opening event and takes over
 * the grid's own change-value item. Most click handlers follow one pattern: read the selected rows
 * or cells, often ask a shared grid helper which parameter to target, write values to Revit
 * elements, then register that parameter with the browser and refresh the grid. Every field stays
 * null until InitController runs, so no handler works before it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Forms;
using System.Drawing;
using Ac;
using Ac.Gui.Forms;
using Ac.Mui;
using System.Linq;
using System.Xml.Linq;
using PelreLia.Revit.BID.LorroZo.Utilities;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark;
using PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands;
using PelreLia.Revit.BID.LorroZo.Common.Controls.RoomData.HellperClasses;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortGrids;
using System.Collections;
using System.Data;
using PelreLia.Revit.BID.LorroZo.Common.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Controls.RoomData.Forms;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Forms;
using PelreLia.Revit.BID.LorroZo.Forms;
using PelreLia.Revit.BID.LorroZo.BID;
using PelreLia.Revit.BID.LorroZo.ExplodeWall;
using PelreLia.Revit.BID.LorroZo.Common.Controls.SwingDirection;
using PelreLia.Revit.BID.LorroZo.Common.Controls.CalculateDimensions;
using System.ComponentModel;
using PelreLia.Revit.BID.LorroZo.Common.Interfaces;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// Keeps every menu item it creates as a field, so cmGrid_Opening can show or hide the same
    /// objects on every opening without looking them up. Items are mostly hidden rather than
    /// disabled; only copy value and calculate value, owned by the browser, are disabled here.
    /// </summary>
    public class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2 
    {
        #region Variables

        /// <summary>
        /// Set once by InitController. Almost every method reads the grid, the selection, the
        /// refresh methods and the parameter lists through it, so it must be set before any item is
        /// built or clicked.
        /// </summary>
        public ElementBrowserModify2 _elementBrowser;
        /// <summary>
        /// Copied from the browser in InitController. It gives each handler the application and the
        /// active UI document, and most handlers read the document from it at click time.
        /// </summary>
        ExternalCommandData _commandData;
        /// <summary>
        /// Captured once in InitController from the active UI document. Gravity-point link lookups,
        /// the classification subtransaction and the wall refresh after explode use it. Most other
        /// handlers read ActiveUIDocument.Document at click time, so the two can point at different
        /// documents if the active document changes after initialization.
        /// </summary>
        Document _document;
        /// <summary>
        /// Each menu item field is created in InitalizeMenuCommands or one of its helpers. Items
        /// that sit inside a submenu are kept as fields too, so their visibility can be set
        /// together with their parent.
        /// </summary>
        protected ToolStripMenuItem menuItemCalculateAreas;

        /// <summary>
        /// Coordinates parent and its six children, built by InitalizeCalculateCoordinatesMenuItem
        /// and always shown or hidden together by SetRecalculateSharedCoordinatesMenu.
        /// </summary>
        protected ToolStripMenuItem menuItemCalculateCoordinates;
        protected ToolStripMenuItem menuItemCalculateCoordinatesSharedByStartPoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesSharedByMiddlePoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesSharedByEndPoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesProjectByStartPoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesProjectByMiddlePoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesProjectByEndPoint;

        /// <summary>
        /// Elevations parent and its four children, built by InitalizeCalculateElevationsMenuItem
        /// and toggled together by SetCalculateElevationsMenu.
        /// </summary>
        protected ToolStripMenuItem menuItemCalculateElevations;
        protected ToolStripMenuItem menuItemCalculateElevationsSharedTop;
        protected ToolStripMenuItem menuItemCalculateElevationsSharedBottom;
        protected ToolStripMenuItem menuItemCalculateElevationsProjectTop;
        protected ToolStripMenuItem menuItemCalculateElevationsProjectBottom;

        protected ToolStripMenuItem menuItemCopyHostElementMark;
        protected ToolStripMenuItem menuItemExplodeWall;

        /// <summary>
        /// Framing location-mark parent and its start, location and end children, built by
        /// InitalizeSetFramingLocationMarkMenuItem and toggled together by
        /// SetSetFramingLocationMarkMenu.
        /// </summary>
        protected ToolStripMenuItem menuItemSetFramingLocationMark;
        protected ToolStripMenuItem menuItemSetFramingLocationMarkStart;
        protected ToolStripMenuItem menuItemSetFramingLocationMarkLocation;
        protected ToolStripMenuItem menuItemSetFramingLocationMarkEnd;


        /// <summary>
        /// Parent item with no click handler of its own; its two children call ShowRoomsData with
        /// different wall calculation methods.
        /// </summary>
        protected ToolStripMenuItem menuItemShowRoomData;

        protected ToolStripMenuItem menuItemShowRoomDataLessWall;
        protected ToolStripMenuItem menuItemShowRoomsDataByCeilingHeight;

        protected ToolStripMenuItem menuItemSetSwingDirection;

        protected ToolStripMenuItem menuItemReplaceWindow;
        protected ToolStripMenuItem menuItemReplaceDoor;
        protected ToolStripMenuItem menuItemReplaceCurtainWallWithWindow;

        /// <summary>
        /// Public, unlike its neighbours. Its visibility is recomputed on every opening from
        /// SetSortMarkMenuVisible.
        /// </summary>
        public ToolStripMenuItem menuItemSortMark;
        protected ToolStripMenuItem menuItemSetZone;
        
        /// <summary>
        /// The browser's grid menu. Every new item is inserted into this collection, and the move
        /// helpers look items up and reposition them here.
        /// </summary>
        protected ContextMenuStrip GridContextMenu;


        /// <summary>
        /// menuItemWallJoins is the parent of the four allow/disallow children. All of them, plus
        /// explode wall, follow the single all-walls rule in cmGrid_Opening.
        /// </summary>
        protected ToolStripMenuItem menuItemCalculateOrientation;
        protected ToolStripMenuItem menuItemAllowWallJoinsAtEnd;
        protected ToolStripMenuItem menuItemDisallowWallJoinsAtEnd;
        protected ToolStripMenuItem menuItemAllowWallJoinsAtEndOnlyIntersections;
        protected ToolStripMenuItem menuItemDisallowWallJoinsAtEndOnlyIntersections;
        protected ToolStripMenuItem menuItemDisallowWallJoinsToSelected;
        protected ToolStripMenuItem menuItemWallJoinsConfiguration;
        protected ToolStripMenuItem menuItemWallJoins;
        protected ToolStripMenuItem menuItemReplaceType;
        protected ToolStripMenuItem menuItemChangeType;
        protected ToolStripMenuItem menuItemChangeTypeParameterValue;
        /// <summary>
        /// Shown only when every selected element is in one of the seven categories listed in
        /// SetInsertGravityPointMenuItemVisibility.
        /// </summary>
        protected ToolStripMenuItem menuItemInsertGravityPoint;
        /// <summary>
        /// The four classification items are built only when createClassificationMenu is true.
        /// Otherwise they stay null, and both classification visibility helpers check for null
        /// before touching them.
        /// </summary>
        protected ToolStripMenuItem menuItemUniformatClassificationFlat;
        protected ToolStripMenuItem menuItemUniformatClassification;
        protected ToolStripMenuItem menuItemOmniClassClassificationFlat;
        protected ToolStripMenuItem menuItemOmniClassClassification;

        #endregion
        /// <summary>
        /// Read inside InitalizeMenuCommands, so it only has an effect when set before
        /// InitController. Setting it later leaves the four classification items unbuilt and
        /// hidden.
        /// </summary>
        public bool createClassificationMenu = false;
        #region IModifyElementInfoController Members

        /// <summary>
        /// Binds the controller to one browser and must run once before the menu opens. Nothing
        /// checks for an earlier call, so a second call would insert another set of items and
        /// subscribe the Opening handler again.
        /// </summary>
        public void InitController(ref ElementBrowserModify2 elementBrowser)
        {
            _elementBrowser = elementBrowser;
            _commandData = _elementBrowser.commandData;
            _document = _elementBrowser.commandData.Application.ActiveUIDocument.Document;
            GridContextMenu = elementBrowser.bidBrowser.GridContextMenu;
            // Items are built before the Opening handler is attached. cmGrid_Opening dereferences
            // most item fields directly, and a missing field would send it to its catch block.
            InitalizeMenuCommands();
            elementBrowser.bidBrowser.cmGrid.Opening += new CancelEventHandler(cmGrid_Opening);

            try
            {
                // Replaces the grid's own change-value handler with menuItemChangeValue_Click,
                // which still calls miChangeValue_Click for ordinary parameters. Removing a
                // freshly built delegate works because delegates compare equal by target and
                // method. If the grid has no item by that name, the indexer yields null, the
                // exception is swallowed, and the original handler stays.
                elementBrowser.bidBrowser.cmGrid.Items["menuItemChangeValue"].Click -= new EventHandler(elementBrowser.bidBrowser.miChangeValue_Click);
                elementBrowser.bidBrowser.cmGrid.Items["menuItemChangeValue"].Click += new EventHandler(menuItemChangeValue_Click);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes one value into a type parameter for the selected cells, or, for a material
        /// column, lets the user pick a material and applies it to the selected elements' types.
        /// Types are resolved first, and a selection whose elements all lack a type does nothing.
        /// </summary>
        public void menuItemChangeTypeParameterValue_Click(object sender, EventArgs e)
        {
            List<Element> selectedElements = _elementBrowser.GetSelectedElements();

            List<Element> typesList = ConvertElementsToElementTypes(selectedElements);

            // An empty type list ends here, before the column checks below index into the selected
            // columns.
            if (typesList.Count == 0) { return; }

            // Check4ChangeTypeParametersVisible passes only when every element's type has the
            // column's parameter and it is not stored as an element id. Those columns go through
            // the value dialog; element-id columns fall to the material branch below.
            if (Check4ChangeTypeParametersVisible(selectedElements, _elementBrowser.GetSelectedColumns()[0].Name))
            {
                // The dialog's expected value type comes from the first selected cell's column.
                // With no selected cells the method returns without changing anything.
                if (_elementBrowser.bidBrowser.dataGridView.SelectedCells.Count > 0)
                {
                    FormGetValue formGetValue = new FormGetValue("Change Value", _elementBrowser.bidBrowser.dataGridView.SelectedCells[0].OwningColumn.ValueType);

                    formGetValue.ShowDialog();

                    if (formGetValue.DialogResult == DialogResult.OK)
                    {
                        // While the new value is written, CellValueChanged is routed to the
                        // type-parameter handler instead of the instance one, so each cell write
                        // is applied to the element's type. The instance handler is attached again
                        // right after the writes.
                        _elementBrowser.bidBrowser.dataGridView.CellValueChanged -= new DataGridViewCellEventHandler(_elementBrowser.DataGridView_CellValueChanged);
                        _elementBrowser.bidBrowser.dataGridView.CellValueChanged += new DataGridViewCellEventHandler(_elementBrowser.DataGridView_CellValueChangedTypeParam);

                        // Every selected cell receives the same ReturnValue, and each assignment
                        // fires CellValueChanged while the type-parameter handler is attached.
                        foreach (DataGridViewCell item in _elementBrowser.bidBrowser.dataGridView.SelectedCells)
                        {
                            item.Value = formGetValue.ReturnValue;
                        }

                        // Focus leaves the grid while the type-parameter handler is still
                        // attached, before the original handler is restored.
                        _elementBrowser.bidBrowser.buttonExport2Excel.Focus();

                        _elementBrowser.bidBrowser.dataGridView.CellValueChanged -= new DataGridViewCellEventHandler(_elementBrowser.DataGridView_CellValueChangedTypeParam);
                        _elementBrowser.bidBrowser.dataGridView.CellValueChanged += new DataGridViewCellEventHandler(_elementBrowser.DataGridView_CellValueChanged);

                        // A heavy refresh follows, since a change to one type can alter every row
                        // whose element shares that type, not only the selected rows.
                        _elementBrowser.RefreshDataHEAVY(false);
                    }
                }
                return;
            }
            else
            {
                // Only the first type is tested for a material column; the chosen material is then
                // applied to every type in typesList, repeats included.
                if (Check4Material(typesList[0]))
                {
                    var selectedMaterialName = ChangeMaterial(typesList[0], _elementBrowser.GetSelectedColumns()[0], typesList);

                    try
                    {
                        // ChangeMaterial returns an empty name when the dialog is cancelled or no
                        // material is chosen, and no refresh is done then. A failed refresh is
                        // swallowed.
                        if (!string.IsNullOrWhiteSpace(selectedMaterialName))
                        {
                            _elementBrowser.RefreshDataHEAVY(false);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Maps each element to its type element through ElementInfoCS.GetObjectTypeAsElement.
        /// Elements without a type are dropped and repeats are kept, so three instances of one type
        /// give three entries, and a list of untyped elements gives an empty list.
        /// </summary>
        private List<Element> ConvertElementsToElementTypes(List<Element> selectedElements)
        {
            List<Element> lstRes = new List<Element>();

            foreach (Element oEl in selectedElements)
            {
                Element elType = ElementInfoCS.GetObjectTypeAsElement(oEl);
                if (elType != null)
                {
                    lstRes.Add(elType);
                }
            }

            return lstRes;
        }

        /// <summary>
        /// Builds every item and inserts them in a fixed order near the top of the grid menu, then
        /// repositions three existing items around them. It is virtual so a derived controller can
        /// build its own menu; cmGrid_Opening still expects the item fields to be set.
        /// </summary>
        public virtual void InitalizeMenuCommands()
        {
            // Re-reads the menu from the browser, which keeps this method usable when a derived
            // class calls it outside InitController.
            GridContextMenu = _elementBrowser.bidBrowser.GridContextMenu;

            int firstIndex = FormsUtilities.GetFirstMenuSeparatorIndex(GridContextMenu.Items);

            // currIndex is pre-incremented, so the first item lands at index 2, the next at 3, and
            // so on. For example change type goes to 3 and replace type to 4. With the
            // classification items off, the curtain-wall item lands four places higher than with
            // them on. Inserting at index 2 needs at least two items already in the menu.
            int currIndex = 1;

            #region menu item changeTypeParameterValue
            menuItemChangeTypeParameterValue = new ToolStripMenuItem();
            menuItemChangeTypeParameterValue.Name = "menuItemChangeTypeParameterValue";
            menuItemChangeTypeParameterValue.Size = new System.Drawing.Size(203, 22);
            menuItemChangeTypeParameterValue.Text = Localization.GetString("menuItemChangeTypeParameterValue");
            menuItemChangeTypeParameterValue.Click += new System.EventHandler(menuItemChangeTypeParameterValue_Click);
            GridContextMenu.Items.Insert(++currIndex, menuItemChangeTypeParameterValue);
            // Moves the item just inserted at index 2 to directly above the grid's change-value
            // item. currIndex still advances, so the next item goes to index 3 of the collection
            // as it stands after the move.
            this.AddChangeTypeparameterItemBeforeItem(this._elementBrowser.bidBrowser.cmGrid.Items["menuItemChangeValue"] as ToolStripMenuItem);

            #endregion menu item changeTypeParameterValue

            #region menu item menuItemChangeType
            menuItemChangeType = new ToolStripMenuItem();
            menuItemChangeType.Name = "menuItemChangeType";
            menuItemChangeType.Size = new System.Drawing.Size(203, 22);
            menuItemChangeType.Text = Localization.GetString("menuItemChangeType");
            menuItemChangeType.Click += new System.EventHandler(this.menuItemChangeType_Click);
            GridContextMenu.Items.Insert(++currIndex, menuItemChangeType);
            #endregion menu item menuItemChangeType

            #region menu item menuItemReplaceType
            menuItemReplaceType = new ToolStripMenuItem();
            menuItemReplaceType.Name = "menuItemReplaceType";
            menuItemReplaceType.Size = new System.Drawing.Size(203, 22);
            menuItemReplaceType.Text = Localization.GetString("menuItemReplaceElement");
            menuItemReplaceType.Click += new System.EventHandler(this.menuItemReplaceType_Click);
            GridContextMenu.Items.Insert(++currIndex, menuItemReplaceType);
            #endregion menu item menuItemReplaceType

            #region menu item menuItemReplaceWindow
            menuItemReplaceWindow = new ToolStripMenuItem();
            menuItemReplaceWindow.Name = "menuItemReplaceWindow";
            menuItemReplaceWindow.Size = new System.Drawing.Size(203, 22);
            menuItemReplaceWindow.Text = Localization.GetString("menuItemReplaceWindow");
            menuItemReplaceWindow.Click += new System.EventHandler(this.ReplaceWindowClick);
            GridContextMenu.Items.Insert(++currIndex, menuItemReplaceWindow);
            #endregion menu item menuItemReplaceWindow

            #region menu item menuItemReplaceDoor
            menuItemReplaceDoor = new ToolStripMenuItem();
            menuItemReplaceDoor.Name = "menuItemReplaceDoor";
            menuItemReplaceDoor.Size = new System.Drawing.Size(203, 22);
            menuItemReplaceDoor.Text = Localization.GetString("menuItemReplaceDoor");
            menuItemReplaceDoor.Click += new System.EventHandler(this.ReplaceDoorClick);
            GridContextMenu.Items.Insert(++currIndex, menuItemReplaceDoor);
            #endregion menu item menuItemReplaceDoor

            #region menu item menuItemSetDoorOrientation
            menuItemCalculateOrientation = new ToolStripMenuItem();
            menuItemCalculateOrientation.Name = "menuItemCalculateOrientation";
            menuItemCalculateOrientation.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateOrientation.Text = Localization.GetString("menuItemCalculateOrientation");
            menuItemCalculateOrientation.Click += new System.EventHandler(this.menuItemCalculateOrientation_Click);
            GridContextMenu.Items.Insert(++currIndex, menuItemCalculateOrientation);
            #endregion menu item menuItemSetDoorOrientation

            #region menu item menuItemSetSwingDirection
            menuItemSetSwingDirection = new ToolStripMenuItem();
            menuItemSetSwingDirection.Name = "menuItemSetSwingDirection";
            menuItemSetSwingDirection.Size = new System.Drawing.Size(203, 22);
            menuItemSetSwingDirection.Text = Localization.GetString("menuItemSetSwingDirection");
            menuItemSetSwingDirection.Click += new System.EventHandler(this.menuItemSetSwingDirection_Click);
            GridContextMenu.Items.Insert(++currIndex, menuItemSetSwingDirection);
            #endregion menu item menuItemSetSwingDirection

            #region menu item menuItemWallJoins
            // Built with the text, image, handler and name constructor. The two only-intersections
            // children receive no click handler in this method.
            menuItemAllowWallJoinsAtEnd = new ToolStripMenuItem(Localization.GetString("menuItemAllowWallJoinsAtEnd"), null, this.menuItemAllowWallJoinsAtEnd_Click, "menuItemAllowWallJoinsAtEnd");
            menuItemDisallowWallJoinsAtEnd = new ToolStripMenuItem(Localization.GetString("menuItemDisallowWallJoinsAtEnd"), null, this.menuItemDisallowWallJoinsAtEnd_Click, "menuItemDisallowWallJoinsAtEnd");
            menuItemAllowWallJoinsAtEndOnlyIntersections = new ToolStripMenuItem(Localization.GetString("menuItemAllowWallJoinsAtEndOnlyIntersections"), null, null, "menuItemAllowWallJoinsAtEndOnlyIntersections");
            menuItemDisallowWallJoinsAtEndOnlyIntersections = new ToolStripMenuItem(Localization.GetString("menuItemDisallowWallJoinsAtEndOnlyIntersections"), null, null, "menuItemDisallowWallJoinsAtEndOnlyIntersections");
            // The parent is built from its four children and has no click handler of its own; it
            // only opens the submenu.
            menuItemWallJoins = new ToolStripMenuItem(Localization.GetString("menuItemWallJoins"), null, new ToolStripItem[] { menuItemAllowWallJoinsAtEnd, menuItemDisallowWallJoinsAtEnd, menuItemAllowWallJoinsAtEndOnlyIntersections, menuItemDisallowWallJoinsAtEndOnlyIntersections });
            menuItemWallJoins.Name = "menuItemWallJoins";
            GridContextMenu.Items.Insert(++currIndex, menuItemWallJoins);
            #endregion menu item menuItemWallJoins

            #region menu item menuItemExplodeWall
            // Explode wall shares the all-walls visibility rule of the wall-join items.
            menuItemExplodeWall = new ToolStripMenuItem(Localization.GetString("menuItemExplodeWall"), null, this.menuItemExplodeWall_Click, "menuItemExplodeWall");
            GridContextMenu.Items.Insert(++currIndex, menuItemExplodeWall);
            #endregion menu item menuItemExplodeWall

            #region menu item menuItemCopyHostElementMark
            menuItemCopyHostElementMark = new ToolStripMenuItem();
            menuItemCopyHostElementMark.Name = "menuItemCopyHostElementMark";
            menuItemCopyHostElementMark.Size = new System.Drawing.Size(203, 22);
            menuItemCopyHostElementMark.Text = Localization.GetString("menuItemCopyHostElementMark");
            menuItemCopyHostElementMark.Click += new System.EventHandler(this.menuItemCopyHostElementMark_Click);
            GridContextMenu.Items.Insert(++currIndex, menuItemCopyHostElementMark);
            #endregion menu item menuItemCopyHostElementMark

            #region menu item menuItemCalculateAreas
            menuItemCalculateAreas = new ToolStripMenuItem();
            menuItemCalculateAreas.Name = "menuItemCalculateAreas";
            menuItemCalculateAreas.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateAreas.Text = Localization.GetString("menuItemCalculateAreas");
            menuItemCalculateAreas.Click += new System.EventHandler(this.menuItemCalculateAreas_Click);
            GridContextMenu.Items.Insert(++currIndex, menuItemCalculateAreas);
            #endregion menu item menuItemCalculateAreas

            #region menu item menuItemShowRoomsData
            // Parent only. The less-wall child and the ceiling-height child pass different
            // WallCalculationMetod values to ShowRoomsData.
            menuItemShowRoomData = new ToolStripMenuItem();
            menuItemShowRoomData.Name = "menuItemShowRoomsData";
            menuItemShowRoomData.Size = new System.Drawing.Size(203, 22);
            menuItemShowRoomData.Text = Localization.GetString("menuItemShowRoomsData");

            menuItemShowRoomDataLessWall = new ToolStripMenuItem();
            menuItemShowRoomDataLessWall.Name = "menuItemShowRoomDataLessWall";
            menuItemShowRoomDataLessWall.Size = new System.Drawing.Size(203, 22);
            menuItemShowRoomDataLessWall.Text = Localization.GetString("menuItemShowRoomDataLessWall");
            menuItemShowRoomDataLessWall.Click += new EventHandler(this.menuItemShowRoomDataLessWall_Click);

            menuItemShowRoomData.DropDownItems.Add(menuItemShowRoomDataLessWall);

            menuItemShowRoomsDataByCeilingHeight = new ToolStripMenuItem();
            menuItemShowRoomsDataByCeilingHeight.Name = "menuItemShowRoomDataLessWall";
            menuItemShowRoomsDataByCeilingHeight.Size = new System.Drawing.Size(203, 22);
            menuItemShowRoomsDataByCeilingHeight.Text = Localization.GetString("menuItemShowRoomsDataByCeilingHeight");
            menuItemShowRoomsDataByCeilingHeight.Click += new EventHandler(this.menuItemShowRoomsDataByCeilingHeight_Click);

            menuItemShowRoomData.DropDownItems.Add(menuItemShowRoomsDataByCeilingHeight);

            GridContextMenu.Items.Insert(++currIndex, this.menuItemShowRoomData);
            #endregion menu item menuItemShowRoomsData
            #region menu item menuItemSetZone
            menuItemSetZone = new ToolStripMenuItem();
            menuItemSetZone.Name = "menuItemSetZone";
            menuItemSetZone.Size = new System.Drawing.Size(203, 22);
            menuItemSetZone.Text = Localization.GetString("menuItemSetZone");
            // Set-zone clicks are handled by the browser itself. This controller only decides the
            // item's visibility, through SetMenuItemSetZone.
            menuItemSetZone.Click += new EventHandler(_elementBrowser.menuItemSetZone_Click);
            GridContextMenu.Items.Insert(++currIndex, menuItemSetZone);
            #endregion menu item menuItemSetZone

            // insert set framing location marks menu item here
            this.InitalizeSetFramingLocationMarkMenuItem(++currIndex);

            #region menu item menuItemInsertGravityPoint
            // Visible only for selections made entirely of the seven categories accepted by
            // SetInsertGravityPointMenuItemVisibility.
            menuItemInsertGravityPoint = new ToolStripMenuItem();
            menuItemInsertGravityPoint.Name = "menuItemInsertGravityPoint";
            menuItemInsertGravityPoint.Size = new System.Drawing.Size(203, 22);
            menuItemInsertGravityPoint.Text = Localization.GetString("menuItemInsertGravityPoint");
            menuItemInsertGravityPoint.Click += new System.EventHandler(this.menuItemInsertGravityPoint_Click);
            GridContextMenu.Items.Insert(++currIndex, menuItemInsertGravityPoint);
            #endregion menu item menuItemInsertGravityPoint



            // The four classification items are inserted only when the flag was set before
            // InitController; otherwise their fields stay null and no index is consumed.
            if (createClassificationMenu)
            {
                #region menu item menuItemUniformatClassificationFlat
                // Flat items write one code into a single text parameter; the hierarchical items
                // further down create one shared parameter per code.
                menuItemUniformatClassificationFlat = new ToolStripMenuItem();
                menuItemUniformatClassificationFlat.Name = "menuItemUniformatClassificationFlat";
                menuItemUniformatClassificationFlat.Size = new System.Drawing.Size(203, 22);
                menuItemUniformatClassificationFlat.Text = Localization.GetString("menuItemUniformatClassificationFlat");
                menuItemUniformatClassificationFlat.Click += new System.EventHandler(this.menuItemUniformatClassificationFlat_Click);
                GridContextMenu.Items.Insert(++currIndex, menuItemUniformatClassificationFlat);
                #endregion menu item menuItemUniformatClassificationFlat


                #region menu item menuItemUniformatClassification
                menuItemUniformatClassification = new ToolStripMenuItem();
                menuItemUniformatClassification.Name = "menuItemUniformatClassification";
                menuItemUniformatClassification.Size = new System.Drawing.Size(203, 22);
                menuItemUniformatClassification.Text = Localization.GetString("menuItemUniformatClassification");
                menuItemUniformatClassification.Click += new System.EventHandler(this.menuItemUniformatClassification_Click);
                GridContextMenu.Items.Insert(++currIndex, menuItemUniformatClassification);
                #endregion menu item menuItemUniformatClassification

                #region menu item menuItemOmniClassClassificationFlat
                menuItemOmniClassClassificationFlat = new ToolStripMenuItem();
                menuItemOmniClassClassificationFlat.Name = "menuItemOmniClassClassificationFlat";
                menuItemOmniClassClassificationFlat.Size = new System.Drawing.Size(203, 22);
                menuItemOmniClassClassificationFlat.Text = Localization.GetString("menuItemOmniClassClassificationFlat");
                menuItemOmniClassClassificationFlat.Click += new System.EventHandler(this.menuItemOmniClassClassificationFlat_Click);
                GridContextMenu.Items.Insert(++currIndex, menuItemOmniClassClassificationFlat);
                #endregion menu item menuItemOmniClassClassificationFlat

                #region menu item menuItemOmniClassClassification
                menuItemOmniClassClassification = new ToolStripMenuItem();
                menuItemOmniClassClassification.Name = "menuItemOmniClassClassification";
                menuItemOmniClassClassification.Size = new System.Drawing.Size(203, 22);
                menuItemOmniClassClassification.Text = Localization.GetString("menuItemOmniClassClassification");
                menuItemOmniClassClassification.Click += new System.EventHandler(this.menuItemOmniClassClassification_Click);
                GridContextMenu.Items.Insert(++currIndex, menuItemOmniClassClassification);
                #endregion menu item menuItemOmniClassClassification
            }


            #region menu item menuItemReplaceCurtainWallWithWindow
            // Curtain-wall replacement opens the window family picker; it is shown only for
            // selections of curtain walls.
            menuItemReplaceCurtainWallWithWindow = new ToolStripMenuItem();
            menuItemReplaceCurtainWallWithWindow.Name = "menuItemReplaceCurtainWallWithWindow";
            menuItemReplaceCurtainWallWithWindow.Size = new System.Drawing.Size(203, 22);
            menuItemReplaceCurtainWallWithWindow.Text = Localization.GetString("menuItemReplaceCurtainWallWithWindow");
            menuItemReplaceCurtainWallWithWindow.Click += new System.EventHandler(this.ReplaceCurtainWallClick);
            GridContextMenu.Items.Insert(++currIndex, menuItemReplaceCurtainWallWithWindow);
            #endregion menu item menuItemReplaceCurtainWallWithWindow

            #region SEPARATOR
            // Separates the editing commands above from the sort mark, elevation and coordinate
            // items below.
            ToolStripSeparator separator1 = new ToolStripSeparator();
            separator1.Size = new System.Drawing.Size(203, 6);
            separator1.Name = "menuItemSeparator";
            GridContextMenu.Items.Insert(++currIndex, separator1);
            #endregion SEPARATOR


            #region menu item menuItemSortMark
            // Its text comes from a sort-mark form tab key rather than a menu key.
            menuItemSortMark = new ToolStripMenuItem();
            menuItemSortMark.Name = "menuItemSortMark";
            menuItemSortMark.Size = new System.Drawing.Size(203, 22);
            menuItemSortMark.Text = Localization.GetString("FormSortMark_TabPageSortMark");
            menuItemSortMark.Click += new System.EventHandler(this.menuItemSortMark_Click);
            GridContextMenu.Items.Insert(++currIndex, menuItemSortMark);
            #endregion menu item menuItemSortMark

            // insert calculate elevations menu item here
            this.InitalizeCalculateElevationsMenuItem(++currIndex);

            // insert calculate coordinates menu item here
            this.InitalizeCalculateCoordinatesMenuItem(++currIndex);


            // add copy value after calculate coordinates menu item
            this.AddCopyValueItemAfterItem(this.menuItemCalculateCoordinates);

            // add calculate value menu item in popup sheet
            // after copy value menu item
            this.AddCalculateValueItemAfterItem(this._elementBrowser.menuItemCopyValue);
        }

        /// <summary>
        /// Hierarchical OmniClass: passes flat false, a localized level title and
        /// createSharedParameters true, so each selected row code becomes its own shared text
        /// parameter.
        /// </summary>
        private void menuItemOmniClassClassification_Click(object sender, EventArgs e)
        {
            InvokeClassificationForm(UniformatClasificationReader.GlobalParameters.File_omniClassClassification, Localization.GetString("menuItemOmniClassClassification"), false, Localization.GetString("globalCaptionOmniTitle"),true);
        }
        /// <summary>
        /// Flat OmniClass: no level title and no shared parameters, so the code picked in the form
        /// is written into one text parameter chosen from the grid.
        /// </summary>
        private void menuItemOmniClassClassificationFlat_Click(object sender, EventArgs e)
        {
            InvokeClassificationForm(UniformatClasificationReader.GlobalParameters.File_omniClassClassification, Localization.GetString("menuItemOmniClassClassificationFlat"), true, "", false);
        }
        /// <summary>
        /// Hierarchical Uniformat, handled like the hierarchical OmniClass item but with the
        /// Uniformat file and title.
        /// </summary>
        private void menuItemUniformatClassification_Click(object sender, EventArgs e)
        {
            InvokeClassificationForm(UniformatClasificationReader.GlobalParameters.File_uniformatClassification, Localization.GetString("menuItemUniformatClassification"),false, Localization.GetString("globalCaptionUniTitle"),true);
        }
        /// <summary>
        /// Flat Uniformat, handled like the flat OmniClass item but with the Uniformat file.
        /// </summary>
        private void menuItemUniformatClassificationFlat_Click(object sender, EventArgs e)
        {
            InvokeClassificationForm(UniformatClasificationReader.GlobalParameters.File_uniformatClassification, Localization.GetString("menuItemUniformatClassificationFlat"),true, "", false);
        }
        /// <summary>
        /// Shows the classification picker for one file and applies the result in one of two ways.
        /// With createSharedParameters false, the chosen code goes into one text parameter. With it
        /// true, each selected row code becomes a shared text parameter bound to the involved
        /// categories and filled on the selected elements. Any exception escaping the inner blocks
        /// is shown in a message box.
        /// </summary>
        private void InvokeClassificationForm(string fileName, string formName, bool flat = true, string levelTitle = "" , bool createSharedParameters = false)
        {
            try
            {
                List<Element> selectedElements = _elementBrowser.GetSelectedElements();

                // Collects distinct category names from the selection; elements without a
                // category, or whose category name is empty, are skipped.
                List<string> selectedElementsCategories = new List<string>();
                if (selectedElements != null)
                {
                    foreach (Element oSelection in selectedElements)
                    {
                        if (oSelection != null && oSelection.Category != null && !string.IsNullOrEmpty(oSelection.Category.Name))
                        {
                            if (!selectedElementsCategories.Contains(oSelection.Category.Name))
                            {
                                selectedElementsCategories.Add(oSelection.Category.Name);
                            }
                        }
                    }
                }

                PelreLia.Revit.BID.LorroZo.UniformatClasificationReader.Forms.UniformatClassificationForm frm = new PelreLia.Revit.BID.LorroZo.UniformatClasificationReader.Forms.UniformatClassificationForm(_commandData, _elementBrowser.BidLibraryLocation, fileName);
                frm.LevelTitleString = levelTitle;

                frm.Text = formName;
                frm.isFlat = flat;
                // Hierarchical mode builds the code column title from the first word of
                // levelTitle. For example a title "Alpha Beta" with a Column_Code of "Code" gives
                // "Alpha Code". An empty title would give a leading space before the column code.
                if(!flat)
                {
                    string[] temp = levelTitle.Split(' ');
                    string text = temp[0];

                    frm.Column_Code = text + " " + UniformatClasificationReader.GlobalParameters.Column_Code;
                }
                // The form starts on all categories and narrows to one only when the selection has
                // exactly one category name; two or more names, or none, keep the all-categories
                // value.
                frm.SelectedElementCategoryName = UniformatClasificationReader.GlobalParameters.All_CategoryName;

                
                if (selectedElementsCategories != null && selectedElementsCategories.Count == 1)
                {
                    frm.SelectedElementCategoryName = selectedElementsCategories[0];
                }

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // A cancelled dialog or an empty code leaves everything unchanged.
                    if (!string.IsNullOrEmpty(frm.codeValue))
                    {
                        if (!createSharedParameters)
                        {
                            #region assign code value to the text parameter

                            string parameterName = null; List<Element> listOfObjectsSelected = null;
                            DataGridView dgv = _elementBrowser.bidBrowser.DataGridView;
                            bool multipleParameterValues = false;
                            Category dataGridCategory = null;
                            // The shared grid helper fills the category, parameter name and
                            // element list from the grid selection, restricted to string storage,
                            // and sets multipleParameterValues. A false result ends the flat path
                            // without changes.
                            if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out multipleParameterValues, ref dataGridCategory, ref parameterName, ref listOfObjectsSelected, ref dgv, _commandData.Application.ActiveUIDocument.Document, StorageType.String))
                            {
                                if (multipleParameterValues)
                                {
                                    // With multipleParameterValues set, the user picks or names a
                                    // text parameter of the grid's category instead of using the
                                    // clicked column. An empty answer ends the command.
                                    parameterName = InstaceTextParametersGetter.GetParameter(_commandData.Application.ActiveUIDocument.Document, dataGridCategory, "", ParameterType.Text, "", 0, 0);
                                }

                                if (string.IsNullOrWhiteSpace(parameterName)) { return; }

                                // An empty list falls back to the selected elements of that
                                // category, and a single element widens to every grid element of
                                // the category; so clicking one cell writes the code to the whole
                                // category in the grid.
                                if (listOfObjectsSelected.Count == 0)
                                {
                                    listOfObjectsSelected = _elementBrowser.GetSelectedElementsCategory(dataGridCategory.Id.IntegerValue);
                                }

                                if (listOfObjectsSelected.Count == 1)
                                {
                                    listOfObjectsSelected = _elementBrowser.GetAllElementsAsElementsForCategory(dataGridCategory.Id.IntegerValue);
                                }


                                // Only string-storage parameters are written. Elements missing the
                                // parameter, or failing to set it, are skipped without a message.
                                foreach (Element element in listOfObjectsSelected)
                                {
                                    try
                                    {
                                        Parameter parameter = element.get_Parameter(parameterName);
                                        if (parameter != null && parameter.StorageType == StorageType.String)
                                        {
                                            parameter.Set(frm.codeValue);
                                        }
                                    }
                                    catch { }
                                }

                                // add parameter name to allParameters
                                _elementBrowser.AddToAllParametersIfNeeded(parameterName, listOfObjectsSelected);

                                // add parameter name to selectedParameters
                                _elementBrowser.AddToSelectedParameters(parameterName);

                                // refresh bid browser
                                _elementBrowser.RefreshDataLIGHT(parameterName, null, true);
                            }
                            #endregion assign code value to the text parameter
                        }
                        else
                        {
                            // The selection is read again here and must be non-empty; otherwise a
                            // message is shown and nothing is created.
                            List<Element> selectedElementsSharedParameters = _elementBrowser.GetSelectedElements();

                            if (selectedElementsSharedParameters != null && selectedElementsSharedParameters.Count > 0)
                            {
                                // Categories come from the selected elements and from
                                // frm.OpenedFileCategories. Only categories that allow bound
                                // parameters are added, each once.
                                CategorySet categorySet = new CategorySet();

                                foreach (var element in selectedElementsSharedParameters)
                                {
                                    try
                                    {
                                        if (element != null && element.Category != null && element.Category.AllowsBoundParameters)
                                        {
                                            if (!categorySet.Contains(element.Category))
                                            {
                                                categorySet.Insert(element.Category);
                                            }
                                        }
                                    }
                                    catch { }
                                }

                                if (frm.OpenedFileCategories != null && frm.OpenedFileCategories.Count > 0)
                                {
                                    foreach (var category in frm.OpenedFileCategories)
                                    {
                                        try
                                        {
                                            if (category.Value != null && category.Value.Id != null && category.Value.AllowsBoundParameters)
                                            {
                                                if (!categorySet.Contains(category.Value))
                                                {
                                                    categorySet.Insert(category.Value);
                                                }
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            DebugUtilities.WriteLine("Uniformat Classification - shared parameters categories assignement", e);
                                        }
                                    }
                                }

                                // Nothing is created unless there is at least one bindable
                                // category and at least one selected row code; otherwise the
                                // method ends silently.
                                if (categorySet != null && categorySet.Size > 0)
                                {
                                    if (frm.SelectedRowCodes != null && frm.SelectedRowCodes.Count > 0)
                                    {
                                        // A SubTransaction requires an already open transaction on
                                        // the document. It lets the shared-parameter creation be
                                        // undone on its own when the user cancels the
                                        // confirmation.
                                        Autodesk.Revit.DB.SubTransaction subTransaction = new SubTransaction(_document);

                                        subTransaction.Start();

                                        try
                                        {
                                            Dictionary<string, PelreLia.Revit.BID.LorroZo.Utilities.SharedParameters.Definition> creationParameterNames = new Dictionary<string, PelreLia.Revit.BID.LorroZo.Utilities.SharedParameters.Definition>();

                                            foreach (var item in frm.SelectedRowCodes)
                                            {
                                                // One text definition per row code key, in the
                                                // general group, bound to every collected category.
                                                // Keys come from a dictionary, so each is used once.
                                                creationParameterNames[item.Key] = new PelreLia.Revit.BID.LorroZo.Utilities.SharedParameters.Definition(item.Key, ParameterType.Text, categorySet, BuiltInParameterGroup.PG_GENERAL, true, false);
                                            }
                                            #region shared parameters

                                            // CreatedParameters and ExistingParameters are static
                                            // properties filled by this call, so they are read
                                            // immediately after it.
                                            PelreLia.Revit.BID.LorroZo.Utilities.SharedParameters.CreateSharedParametersNew(_commandData.Application.ActiveUIDocument.Document, "C_S_P.txt", ConfigAppDomain.GetComponentDisplayName(), creationParameterNames,false, true);
                                            string createdParameters = PelreLia.Revit.BID.LorroZo.Utilities.SharedParameters.CreatedParameters;
                                            string existingParameters = PelreLia.Revit.BID.LorroZo.Utilities.SharedParameters.ExistingParameters;

                                            string mess2 = string.Empty;

                                            bool hasNotProperlyBeenCreated = false;

                                            #region created parameters
                                            // When nothing is reported as created, the message
                                            // gets a placeholder and hasNotProperlyBeenCreated is
                                            // set. That skips the confirmation below, so the
                                            // subtransaction is committed without asking.
                                            if (string.IsNullOrEmpty(createdParameters))
                                            {
                                                createdParameters = createdParameters + " - \n";
                                                hasNotProperlyBeenCreated = true;
                                            }
                                            mess2 = mess2 + string.Format(Localization.GetString("messageSharedParametersCreatedNew"), createdParameters);
                                            #endregion created parameters


                                            bool sharedParametersCreated = true;
                                            // The confirmation is shown only when something was
                                            // reported as created. Cancel clears
                                            // sharedParametersCreated, which rolls back every
                                            // parameter created by this call and ends the command.
                                            if (!string.IsNullOrEmpty(mess2) && hasNotProperlyBeenCreated == false)
                                            {
                                                DialogResult resultOk = System.Windows.Forms.MessageBox.Show(mess2, ConfigAppDomain.GetComponentName(),
                                                    System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Information);
                                                if (resultOk != System.Windows.Forms.DialogResult.OK)
                                                {
                                                    sharedParametersCreated = false;
                                                }
                                            }
                                            if (sharedParametersCreated == false)
                                            {
                                                subTransaction.RollBack();
                                                return;
                                            }

                                            // Parameter values are written after this commit, so
                                            // they belong to the enclosing transaction, not to the
                                            // subtransaction just closed.
                                            subTransaction.Commit();

                                            #endregion shared parameters

                                            #region add assigned parameters to bid browserFORM

                                            //to refersh bidBrowser formObject
                                            List<string> AddedParameters = new List<string>();

                                            // Writes each code's value into the same-named
                                            // parameter of every selected element. A null or empty
                                            // value writes an empty string, parameters not stored
                                            // as strings are left alone, and AddedParameters
                                            // receives each key once.
                                            foreach (Element element in selectedElementsSharedParameters)
                                            {

                                                foreach (var item in frm.SelectedRowCodes)
                                                {
                                                    try
                                                    {
                                                        if (!AddedParameters.Contains(item.Key))
                                                        {
                                                            AddedParameters.Add(item.Key);
                                                        }
                                                        Parameter parameter = element.get_Parameter(item.Key);
                                                        if (parameter != null && parameter.StorageType == StorageType.String)
                                                        {
                                                            if (!string.IsNullOrEmpty(item.Value))
                                                            {
                                                                parameter.Set(item.Value);
                                                            }
                                                            else
                                                            {
                                                                parameter.Set("");
                                                            }
                                                        }
                                                    }
                                                    catch { }
                                                }
                                            }



                                            // Each new parameter is registered with the browser's
                                            // full and selected lists; one failing key is logged
                                            // and does not stop the rest.
                                            foreach (var item in frm.SelectedRowCodes)
                                            {
                                                try
                                                {
                                                    // add parameter name to allParameters
                                                    _elementBrowser.AddToAllParametersIfNeeded(item.Key, selectedElementsSharedParameters);

                                                    // add parameter name to selectedParameters
                                                    _elementBrowser.AddToSelectedParameters(item.Key);
                                                }
                                                catch (Exception e)
                                                {
                                                    DebugUtilities.WriteLine("Uniformat Classification - shared parameters bidbrowser refresh error", e);
                                                }
                                            }

                                            try
                                            {
                                                // apply changes in parameter values
                                                // refresh bid browser
                                                _elementBrowser.RefreshDataLIGHT("", AddedParameters, false);
                                            }
                                            catch (Exception e)
                                            {
                                                DebugUtilities.WriteLine("Uniformat Classification - shared parameters elementbrowser refresh error", e);
                                            }

                                            #endregion add assigned parameters to bid browserFORM
                                        }
                                        catch (Exception e)
                                        {
                                            // Any failure inside rolls back the subtransaction
                                            // while it is still open, so a partly created
                                            // parameter set is not kept. The error goes to the
                                            // debug log only.
                                            if (subTransaction != null && subTransaction.GetStatus() == TransactionStatus.Started)
                                            {
                                                subTransaction.RollBack();
                                            }
                                            DebugUtilities.WriteLine("Uniformat Classification - shared parameters creation error", e);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show(Localization.GetString("messageNoSelectedElementsInTable"), ConfigAppDomain.GetComponentName(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }

            return;
        }

        /// <summary>
        /// Moves the browser's copy-value item to just after menuItemBefore, and does nothing if
        /// the menu does not hold it. The index is read after removal, so it stays correct even
        /// when copy-value sat above menuItemBefore. For example, with menuItemBefore at 25 after
        /// removal, copy-value goes to 26, or is appended when 25 is the last index.
        /// </summary>
        private void AddCopyValueItemAfterItem(ToolStripMenuItem menuItemBefore)
        {
            // remove copy value menu item from popup sheet
            if (GridContextMenu.Items.Contains(this._elementBrowser.menuItemCopyValue))
            {
                GridContextMenu.Items.Remove(this._elementBrowser.menuItemCopyValue);

                int calculateCoordinatesIndex = GridContextMenu.Items.IndexOf(menuItemBefore);

                if (calculateCoordinatesIndex + 1 != GridContextMenu.Items.Count)
                {
                    GridContextMenu.Items.Insert(calculateCoordinatesIndex + 1, this._elementBrowser.menuItemCopyValue);
                }
                else
                {
                    GridContextMenu.Items.Add(this._elementBrowser.menuItemCopyValue);
                }
            }
        }
        /// <summary>
        /// Moves the change-type-parameter item to the index menuItemBefore has after the removal,
        /// which places it directly above that item.
        /// </summary>
        private void AddChangeTypeparameterItemBeforeItem(ToolStripMenuItem menuItemBefore)
        {
            // remove change type parameter value menu item from popup sheet
            if (GridContextMenu.Items.Contains(this.menuItemChangeTypeParameterValue))
            {
                GridContextMenu.Items.Remove(this.menuItemChangeTypeParameterValue);

                int calculateCoordinatesIndex = GridContextMenu.Items.IndexOf(menuItemBefore);
                GridContextMenu.Items.Insert(calculateCoordinatesIndex, this.menuItemChangeTypeParameterValue);
            }
        }

        /// <summary>
        /// Same move as AddCopyValueItemAfterItem, for the browser's calculate-value item. It is
        /// called after copy value has been placed, so the order ends with coordinates, copy value,
        /// calculate value.
        /// </summary>
        private void AddCalculateValueItemAfterItem(ToolStripMenuItem menuItemBefore)
        {
            // remove calculate value menu item from popup sheet
            if (GridContextMenu.Items.Contains(this._elementBrowser.miCalculateValue))
            {
                GridContextMenu.Items.Remove(this._elementBrowser.miCalculateValue);

                int calculateCoordinatesIndex = GridContextMenu.Items.IndexOf(menuItemBefore);

                if (calculateCoordinatesIndex + 1 != GridContextMenu.Items.Count)
                {
                    GridContextMenu.Items.Insert(calculateCoordinatesIndex + 1, this._elementBrowser.miCalculateValue);
                }
                else
                {
                    GridContextMenu.Items.Add(this._elementBrowser.miCalculateValue);
                }
            }
        }

        /// <summary>
        /// Runs each time the grid menu opens and shows only the commands that fit the current
        /// selection. The gravity-point and classification checks run for every selection; all
        /// other items depend on whether the categorized elements share one category. Any exception
        /// is logged and leaves the remaining items as they were.
        /// </summary>
        public virtual void cmGrid_Opening(object sender, EventArgs e)
        {
            try
            {
                List<Element> selectedElements = _elementBrowser.GetSelectedElements();

                ElementId singleCategoryId;
                // IsElementsOfSingleCategory ignores elements without a category, and an empty
                // selection counts as a single category with a null id.
                bool isSingleCategory = this.IsElementsOfSingleCategory(selectedElements, out singleCategoryId);

                this.SetInsertGravityPointMenuItemVisibility(selectedElements);


                this.SetFlatUniformatAndOmniClassReaderMenuItemVisibility();
                this.SetUniformatAndOmniClassReaderMenuItemVisibility(selectedElements);

                // Mixed categories hide every category-specific command and disable copy value and
                // calculate value. menuItemChangeTypeParameterValue is not touched here and keeps
                // its earlier visibility.
                if (!isSingleCategory)
                {
                    menuItemSortMark.Visible = false;
                    menuItemSetZone.Visible = false;
                    this.menuItemCalculateAreas.Visible = false;
                    this.SetRecalculateSharedCoordinatesMenu(false);

                    
                    this.SetCalculateElevationsMenu(false);
                    this.menuItemCopyHostElementMark.Visible = false;
                    this.SetSetFramingLocationMarkMenu(false);
                    this.menuItemSetSwingDirection.Visible = false;
                    this.menuItemShowRoomData.Visible = false;
                    this.menuItemReplaceWindow.Visible = false;
                    this.menuItemReplaceDoor.Visible = false;
                    this.menuItemReplaceCurtainWallWithWindow.Visible = false;
                    this.menuItemCalculateOrientation.Visible = false;
                    this.menuItemAllowWallJoinsAtEnd.Visible = false;
                    this.menuItemDisallowWallJoinsAtEnd.Visible = false;
                    this.menuItemAllowWallJoinsAtEndOnlyIntersections.Visible = false;
                    this.menuItemDisallowWallJoinsAtEndOnlyIntersections.Visible = false;
                    this.menuItemWallJoins.Visible = false;
                    this.menuItemExplodeWall.Visible = false;
                    this.menuItemReplaceType.Visible = false;
                    this.menuItemChangeType.Visible = false;
                    this._elementBrowser.miCalculateValue.Enabled = false;
                    this._elementBrowser.menuItemCopyValue.Enabled = false;
                }
                else
                {
                    // Replace-type is hidden when the selection is all doors or all windows, since
                    // the dedicated replace-door and replace-window commands are offered for
                    // those.
                    this.menuItemReplaceType.Visible = this.SetReplaceTypeVisible(selectedElements, this._commandData);

                    this.menuItemChangeType.Visible = this.SetChangeTypeVisible(selectedElements, this._commandData);
                    if (this.SetReplaceDoorVisible(selectedElements, this._commandData)
                            || this.SetReplaceWindowVisible(selectedElements, this._commandData))
                    {
                        this.menuItemReplaceType.Visible = false;
                    }

                    // Room data visibility comes from RoomsData.SetShowRoomDataMenu on the actual
                    // selection.
                    this.menuItemShowRoomData.Visible = RoomsData.SetShowRoomDataMenu(selectedElements, this._commandData);

                    this.menuItemReplaceWindow.Visible = this.SetReplaceWindowVisible(selectedElements, this._commandData);

                    this.menuItemReplaceDoor.Visible = this.SetReplaceDoorVisible(selectedElements, this._commandData);

                    this.menuItemReplaceCurtainWallWithWindow.Visible = this.SetReplaceCurtainWallWithWindow(selectedElements, this._commandData);

                    // The checks up to here use the actual selection; the block below may widen
                    // the list before the remaining checks run.
                    this.menuItemChangeTypeParameterValue.Visible = CheckForTypeParameters(this._commandData);
                    // With one selected element, the remaining checks run on every grid element of
                    // its category, which matches the click handlers that widen a one-element
                    // selection the same way. For example one door row shows sort mark only if no
                    // door in the grid is a grid element or from another document.
                    if (selectedElements.Count == 1)
                    {
                        selectedElements = this._elementBrowser.GetAllElementsAsElementsForCategory(singleCategoryId.IntegerValue);
                    }


                    this.menuItemSortMark.Visible = SetSortMarkMenuVisible(selectedElements, this._commandData);

                    
                    this.menuItemSetZone.Visible = this.SetMenuItemSetZone(this._commandData); 

                    // The result from all grid elements is overwritten by the check on the
                    // possibly widened selection just below, so that later check alone decides.
                    this.menuItemCalculateAreas.Visible =CalculateAreas.SetCalculateAreasMenu2(_elementBrowser.GetAllElements(),this._commandData);

                    if (CalculateAreas.SetCalculateAreasMenu(selectedElements, this._commandData))
                    {
                        this.menuItemCalculateAreas.Visible = true;
                    }
                    else
                    {
                        this.menuItemCalculateAreas.Visible = false;
                    }

                    // Elevations and coordinates share one check, so they are always shown or
                    // hidden together.
                    if (CalculateElevations.SetCalculateElevationsMenu(selectedElements, this._commandData))
                    {
                        this.SetCalculateElevationsMenu(true);
                        this.SetRecalculateSharedCoordinatesMenu(true);
                    }
                    else
                    {
                        this.SetCalculateElevationsMenu(false);
                        this.SetRecalculateSharedCoordinatesMenu(false);
                    }

                    this.menuItemCopyHostElementMark.Visible = CopyHostElementMarkCommand.SetCopyHostElementMarkMenu(selectedElements, this._commandData);

                    // Only the parent's visibility is set here; its three children keep whatever
                    // visibility they had.
                    this.menuItemSetFramingLocationMark.Visible = SetFramingLocationMark.SetSetFramingLocationMarkMenu(selectedElements, this._commandData);

                    this.menuItemSetSwingDirection.Visible = SwingDirection.SwingDirection.SetSetSwingDirectionMenu(selectedElements, this._commandData);

                    this.menuItemCalculateOrientation.Visible = OrientationServices.SetWriteOrientationMenu(selectedElements, this._commandData);

                    try
                    {
                        // All four wall-join children, their parent and explode wall follow one
                        // rule: every element is a wall of the active document. Their Enabled
                        // state is always set to true here.
                        bool alowDisallowWallJoinsEndMenu = this.SetAllowDisallowWallJoinsEndMenu(selectedElements, this._commandData);
                        this.menuItemAllowWallJoinsAtEnd.Visible = alowDisallowWallJoinsEndMenu;
                        this.menuItemDisallowWallJoinsAtEnd.Visible = alowDisallowWallJoinsEndMenu;
                        this.menuItemAllowWallJoinsAtEndOnlyIntersections.Visible = alowDisallowWallJoinsEndMenu;
                        this.menuItemDisallowWallJoinsAtEndOnlyIntersections.Visible = alowDisallowWallJoinsEndMenu;
                        this.menuItemWallJoins.Visible = alowDisallowWallJoinsEndMenu;
                        this.menuItemExplodeWall.Visible = alowDisallowWallJoinsEndMenu;
                        bool isEnabled = true;
                        this.menuItemAllowWallJoinsAtEnd.Enabled = isEnabled;
                        this.menuItemAllowWallJoinsAtEndOnlyIntersections.Enabled = isEnabled;
                        this.menuItemDisallowWallJoinsAtEnd.Enabled = isEnabled;
                        this.menuItemDisallowWallJoinsAtEndOnlyIntersections.Enabled = isEnabled;
                    }
                    catch { }
                }
            }
            catch (Exception exception)
            {
                DebugUtilities.WriteLine(" EnableOrDisableMenuItems(object sender, EventArgs e)  ", exception);
            }
        }

        /// <summary>
        /// Shows both flat classification items only for a single selected column whose first
        /// selected cell holds a string and is editable. Both are hidden first, so any other case,
        /// or an error, leaves them hidden. Nothing happens when the items were never built.
        /// </summary>
        private void SetFlatUniformatAndOmniClassReaderMenuItemVisibility()
        {
            try
            {
                if (menuItemUniformatClassificationFlat != null && this.menuItemOmniClassClassificationFlat != null)
                {
                    
                    this.menuItemUniformatClassificationFlat.Visible = false;
                    this.menuItemOmniClassClassificationFlat.Visible = false;
                    
                    if (this._elementBrowser.bidBrowser.dataGridView.SelectedCells.Count > 0)
                    {
                        List<DataGridViewColumn> selectedColumns = this._elementBrowser.bidBrowser.GetSelectedColumns();
                        if (selectedColumns != null && selectedColumns.Count == 1 && this._elementBrowser.bidBrowser.dataGridView.SelectedCells[0].ValueType == typeof(string) && !this._elementBrowser.bidBrowser.dataGridView.SelectedCells[0].ReadOnly)
                        {
                            this.menuItemUniformatClassificationFlat.Visible = true;
                            this.menuItemOmniClassClassificationFlat.Visible = true;
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Shows both hierarchical classification items unless the selection is empty or any
        /// element's category does not allow bound parameters; the first such element hides both
        /// and stops the scan. An exception also hides both.
        /// </summary>
        private void SetUniformatAndOmniClassReaderMenuItemVisibility(List<Element> selectedElements)
        {
            try
            {
                
                if (menuItemUniformatClassification != null && this.menuItemOmniClassClassification != null)
                {


                    this.menuItemUniformatClassification.Visible = true;
                    this.menuItemOmniClassClassification.Visible = true;
                    if (selectedElements != null && selectedElements.Count > 0)
                    {
                        foreach (Element element in selectedElements)
                        {
                            if (element != null && element.Category != null && element.Category.Id != null && !element.Category.AllowsBoundParameters)
                            {
                                this.menuItemUniformatClassification.Visible = false;
                                this.menuItemOmniClassClassification.Visible = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        this.menuItemUniformatClassification.Visible = false;
                        this.menuItemOmniClassClassification.Visible = false;
                    }
                }
            }
            catch
            {
                this.menuItemUniformatClassification.Visible = false;
                this.menuItemOmniClassClassification.Visible = false;
            }
        }
        /// <summary>
        /// Shows insert gravity point only when the selection is non-empty and every element has a
        /// category from the list below. The first element without a category, or outside the list,
        /// hides the item.
        /// </summary>
        private void SetInsertGravityPointMenuItemVisibility(List<Element> selectedElements)
        {
            if(this.menuItemInsertGravityPoint != null)
            {
                this.menuItemInsertGravityPoint.Visible = true;
                List<int> validCategoriesList = new List<int>();
                // Comparisons use the integer value of each element's category id against these
                // seven built-in categories.
                validCategoriesList.Add((int)BuiltInCategory.OST_Walls);
                validCategoriesList.Add((int)BuiltInCategory.OST_Roofs);
                validCategoriesList.Add((int)BuiltInCategory.OST_Floors);
                validCategoriesList.Add((int)BuiltInCategory.OST_Columns);
                validCategoriesList.Add((int)BuiltInCategory.OST_StructuralFoundation);
                validCategoriesList.Add((int)BuiltInCategory.OST_StructuralColumns);
                validCategoriesList.Add((int)BuiltInCategory.OST_StructuralFraming);


                if (selectedElements != null && selectedElements.Count > 0)
                {
                    foreach (Element element in selectedElements)
                    {
                        if(element != null && element.Category != null && element.Category.Id != null)
                        {
                            if (validCategoriesList.Contains(element.Category.Id.IntegerValue))
                            {
                                continue;
                            }
                            else
                            {
                                this.menuItemInsertGravityPoint.Visible = false;
                                break;
                            }
                        }
                        else
                        {
                            this.menuItemInsertGravityPoint.Visible = false;
                            break;
                        }
                    }
                }
                else
                {
                    this.menuItemInsertGravityPoint.Visible = false;
                }
            }
        }
        /// <summary>
        /// Places a chosen point-based generic model instance at the gravity center of each
        /// selected element, hosted on that element. Results and errors are summarised in message
        /// boxes, and any exception outside the per-element loop is shown to the user.
        /// </summary>
        private void menuItemInsertGravityPoint_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Only generic model types with point-based hosting behavior are offered. When
                // none exist a message is shown and nothing else happens.
                ElementId generalModelFamiliesCategoryId = new ElementId((int)BuiltInCategory.OST_GenericModel);
                HashSet<ElementId> pointBasedSymbolIds = new HashSet<ElementId>();


                FilteredElementCollector filteredElementCollector = new FilteredElementCollector(_commandData.Application.ActiveUIDocument.Document);
                IList<Element> pictoralViewPlanTypes = filteredElementCollector.OfCategoryId(generalModelFamiliesCategoryId)
                                       .WhereElementIsElementType().ToElements();
                foreach (Element element in pictoralViewPlanTypes)
                {
                    if (element is FamilySymbol)
                    {
                        FamilySymbol fSymbol = (FamilySymbol)element;

                        if (ElementInfoCS.GetFamilyHostingBehavior(fSymbol) == FamilyHostingBehavior.PointBased)
                        {
                            pointBasedSymbolIds.Add(fSymbol.Id);
                        }
                    }
                }
                if (pointBasedSymbolIds == null || (pointBasedSymbolIds != null && pointBasedSymbolIds.Count == 0))
                {
                    MessageBox.Show(Localization.GetString("messageNoPointBasedGenericSymbols"), Localization.GetString("menuItemInsertGravityPoint"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                List<Element> selectedelements = _elementBrowser.GetSelectedElements();
                int allSelectedElements = selectedelements.Count;
                int insertedMarks = 0;
                string report = string.Empty;

                // report is passed by ref and may gain text from this call; it is shown at the end
                // when non-empty. Nothing is placed when no gravity point comes back.
                Dictionary<Element, XYZ> gravityPoints = ManageElement.GetLocationPointForGravityCenter(selectedelements, ref report);

                if (gravityPoints != null && gravityPoints.Count > 0)
                {
                    FamilySymbol selectedFamilySymbol = null;

                    CategoryBrowserForm form = new CategoryBrowserForm(null);
                    form.ShowKeepOldDimensionsCheckBox(false);
                    form.buttonEditFamilySetVisible(false);
                    form.buttonCloseVisible(true);
                    form.buttonOkVisible(true);
                    form.InitializeForSpecifiedFamilies(_commandData, pointBasedSymbolIds);
                    form.Text = Localization.GetString("menuItemInsertGravityPoint");

                    // Repeats the picker until a type is placed or the user stops. Cancel or no
                    // selection breaks out; a selection that is not a FamilySymbol asks whether to
                    // retry, and Cancel there returns at once, skipping the regeneration and
                    // report below.
                    while (true)
                    {
                        if (form.ShowDialog() != DialogResult.OK || form.SelectedElementId == null)
                        {
                            break;
                        }

                        #region Create a new Document Information List List With Manually added Current document
                        // Builds the linked-document list and adds the current document with a
                        // null instance at the end. If reading links fails, the list holds only
                        // the current document.
                        List<LinkedDocumentInformation> linkedDocInfos = new List<LinkedDocumentInformation>();
                        try
                        {
                            List<RevitLinkInstance> linkInstances = DocumentManager.GetLinkedDocumentsInstances(this._document);

                            linkedDocInfos = DocumentManager.GetLinkedDocumentsInformation(this._document, DocumentManager.GetLinkedDocumentsFromLinkElements(linkInstances, this._document));
                        }
                        catch { }
                        if (linkedDocInfos == null) { linkedDocInfos = new List<LinkedDocumentInformation>(); }
                        linkedDocInfos.Add(new LinkedDocumentInformation(this._document, null));

                        #endregion Create a new Document Information List List

                        Element element;

                        element = _commandData.Application.ActiveUIDocument.Document.get_Element(form.SelectedElementId);

                        // A selected id that resolves to no element in the active document ends
                        // the loop without placing anything.
                        if (element == null)
                        {
                            break;
                        }

                        selectedFamilySymbol = element as FamilySymbol;
                        if (selectedFamilySymbol != null)
                        {
                            foreach (var pair in gravityPoints)
                            {
                                if (pair.Key != null && pair.Value != null)
                                {
                                    try
                                    {

                                        // The gravity point is used as is for elements matched to
                                        // no link entry; for elements matched to link entries it
                                        // is moved by the link instance transform before
                                        // placement.
                                        XYZ pointTransform = pair.Value;

                                        #region Get Transformation
                                        List<LinkedDocumentInformation> linkedDocInfosEpi = DocumentManager.GetLinkedDocumentEPP(linkedDocInfos, pair.Key);

                                        FamilyInstance fInstance = null;
                                        if (linkedDocInfosEpi != null && linkedDocInfosEpi.Count > 0)
                                        {
                                            foreach (LinkedDocumentInformation linkedDoc in linkedDocInfosEpi)
                                            {
                                                if (linkedDoc != null && linkedDoc.instance != null)
                                                {
                                                    try
                                                    {
                                                        pointTransform = linkedDoc.instance.GetTransform().OfPoint(pointTransform);
                                                        // The element itself is passed as host, so each
                                                        // instance is created hosted on the element whose
                                                        // gravity point it marks. A failed placement in a
                                                        // link branch is swallowed.
                                                        fInstance = _commandData.Application.ActiveUIDocument.Document.Create.NewFamilyInstance(pointTransform, selectedFamilySymbol, pair.Key, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                                                    }
                                                    catch
                                                    {

                                                    }
                                                }
                                            }

                                        }
                                        else
                                        {
                                            fInstance = _commandData.Application.ActiveUIDocument.Document.Create.NewFamilyInstance(pointTransform, selectedFamilySymbol, pair.Key, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                                        }
                                        #endregion Get Transformation

                                        // insertedMarks counts elements that ended with a placed
                                        // instance, not instances. A failure instead adds the
                                        // element's id, name and error text to the report.
                                        if (fInstance != null)
                                        {
                                            insertedMarks++;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        report = report + " - " + string.Format(Localization.GetString("messageErrorWhileInsertingGravityCenter"),
                                            pair.Key.Id.IntegerValue.ToString(), pair.Key.Name, ex.Message) + ";\n";
                                    }
                                }
                            }
                            // The summary compares placed marks with the full selection count; for
                            // example 5 selected and 3 placed passes 3 and 5, even if some
                            // elements had no gravity point.
                            MessageBox.Show(string.Format(Localization.GetString("messageInsertedGravityPoints"), insertedMarks, allSelectedElements), Localization.GetString("menuItemInsertGravityPoint"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        }

                        if (MessageBox.Show(Localization.GetString("messageFamilySymbolWasNotRetrieved"), Localization.GetString("menuItemInsertGravityPoint"), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
                        {
                            return;
                        }
                    }
                }

                try
                {
                    _commandData.Application.ActiveUIDocument.Document.Regenerate();
                    _commandData.Application.ActiveUIDocument.RefreshActiveView();
                }
                catch { }

                if (!string.IsNullOrEmpty(report))
                {
                    MessageBox.Show(report, Localization.GetString("menuItemInsertGravityPoint"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message, ConfigAppDomain.GetComponentName(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }







        /// <summary>
        /// Returns false if any element is not from the active document or is a grid.
        /// </summary>
        private static bool SetSortMarkMenuVisible(List<Element> elements, ExternalCommandData commandData)
        {
            // Elements are checked in order and the first failure decides. An empty list gives
            // true, and any exception, such as an element with no category, gives false.
            int gridId = (int)BuiltInCategory.OST_Grids;

            foreach (var element in elements)
            {
                try
                {
                    // do not execute command for not activeUi document elements
                    if (!DocumentManager.IsActiveUIDocument(commandData.Application, element.Document))
                    {
                        return false;
                    }

                    if (element.Category.Id.IntegerValue == gridId)
                    {
                        return false;
                    }
                }
                catch (Exception e)
                {
                    PelreLia.Revit.BID.LorroZo.Utilities.DebugUtilities.WriteLine(" aaaa  ", e);

                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Decides whether the type-parameter command applies to the selected cells. All cells must
        /// be in one column, and each row must belong to the active document and pass the column
        /// test below.
        /// </summary>
        private bool CheckForTypeParameters(ExternalCommandData commandData)
        {
            if(DataGridViewUtilities.IsSelectedCellsOnSameColumn(this._elementBrowser.bidBrowser.dataGridView.SelectedCells))
            {
                foreach (DataGridViewCell sCell in this._elementBrowser.bidBrowser.dataGridView.SelectedCells)
                {
                    // Each row carries two hidden cells: ZALTEZAElementHIDParameters holds a set
                    // of column names and ZALTEZAElementHid holds the row's ElementInfoCS.
                    HashSet<string> extensibleStoragePA = (HashSet<string>)this._elementBrowser.bidBrowser.dataGridView.Rows[sCell.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value;
                    ElementInfoCS eHid = (ElementInfoCS)this._elementBrowser.bidBrowser.dataGridView.Rows[sCell.RowIndex].Cells["ZALTEZAElementHid"].Value;

                    // do not execute command for not activeUi document elements
                    if (!DocumentManager.IsActiveUIDocument(commandData.Application, eHid.Element.Document))
                    {
                        return false;
                    }

                    // A column named in the row's set, on a writable row, passes without further
                    // checks. Otherwise the grid column must be editable and the element's type
                    // must have a writable parameter of that name; anything else hides the item.
                    if (!extensibleStoragePA.Contains("" + this._elementBrowser.bidBrowser.dataGridView.Columns[sCell.ColumnIndex].Name) || eHid.ReadOnly)
                    {
                        if (!this._elementBrowser.bidBrowser.dataGridView.Columns[sCell.ColumnIndex].ReadOnly)
                        {
                            Element elType = ElementInfoCS.GetObjectTypeAsElement(eHid.Element);
                            if (elType != null)
                            {
                                Parameter parameter = elType.get_Parameter(sCell.OwningColumn.Name);
                                if (parameter != null)
                                {
                                    if (!parameter.IsReadOnly)
                                    {
                                        continue;
                                    }
                                }
                            }
                            return false;
                        }
                        return false;
                    }
                } 

                // True only when every selected cell passed; cells spread over several columns
                // give false.
                return true;
            }
            return false;
        }


        /// <summary>
        /// Tracks the first category id seen and returns false at the first element with a
        /// different one. Elements without a category are skipped, and an empty or
        /// all-uncategorized list returns true with a null id.
        /// </summary>
        public bool IsElementsOfSingleCategory(List<Element> elements, out ElementId singleCategoryId)
        {
            singleCategoryId = null;

            foreach (Element element in elements)
            {
                if (element.Category != null)
                {
                    if (singleCategoryId == null)
                    {
                        singleCategoryId = element.Category.Id;
                    }
                    else if (singleCategoryId.IntegerValue != element.Category.Id.IntegerValue)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// True only when every element is a family instance of the active document that can have a
        /// type assigned. Any other element returns false at once, and an empty list gives true.
        /// </summary>
        private bool SetReplaceTypeVisible(List<Element> selectedElements, ExternalCommandData commandData)
        {
            foreach (Element element in selectedElements)
            {
                // do not execute command for not activeUi document elements
                if (!DocumentManager.IsActiveUIDocument(commandData.Application, element.Document))
                {
                    return false;
                }

                if (element is FamilyInstance)
                {
                    FamilyInstance fi = element as FamilyInstance;
                    if (!fi.CanHaveTypeAssigned())
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Like SetReplaceTypeVisible, but all instances must also come from one family. i holds
        /// the first family's integer id, with -1 meaning none seen yet; for example two instances
        /// of family 100 and then one of family 200 return false at the third.
        /// </summary>
        private bool SetChangeTypeVisible(List<Element> selectedElements, ExternalCommandData commandData)
        {
            int i = -1;
            foreach (Element element in selectedElements)
            {
                // do not execute command for not activeUi document elements
                if (!DocumentManager.IsActiveUIDocument(commandData.Application, element.Document))
                {
                    return false;
                }

                if (element is FamilyInstance)
                {
                    FamilyInstance fi = element as FamilyInstance;
                    if (!fi.CanHaveTypeAssigned())
                    {
                        return false;
                    }
                    if (i == -1)
                    {
                        i = fi.Symbol.Family.Id.IntegerValue;
                    }
                    else
                    {
                        if (i != fi.Symbol.Family.Id.IntegerValue)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Decides from the first element only, since every path returns in the first pass. A
        /// non-wall gives false, a wall allowing joins at both ends (0 and 1) gives false, and any
        /// other wall gives true. An empty list gives false.
        /// </summary>
        private bool SetAllowWallJoinsEndEnabled(List<Element> elements, ExternalCommandData commandData)
        {
            Wall wall = null;
            foreach (var element in elements)
            {
                if (element is Wall)
                {
                    wall = element as Wall;
                    if (wall == null)
                    {
                        continue;
                    }
                    bool WallAllowsJoinsAtStart = WallUtils.IsWallJoinAllowedAtEnd(wall, 0);
                    bool WallAllowsJoinsAtEnd = WallUtils.IsWallJoinAllowedAtEnd(wall, 1);
                    if (WallAllowsJoinsAtStart && WallAllowsJoinsAtEnd)
                    {
                        return false;
                    }
                    else if (!WallAllowsJoinsAtStart && !WallAllowsJoinsAtEnd)
                    {
                        return true;
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Mirror of SetAllowWallJoinsEndEnabled, also decided by the first element: a wall
        /// disallowing joins at both ends gives false, any other wall gives true, and a non-wall or
        /// an empty list gives false.
        /// </summary>
        private bool SetDisallowWallJoinsEndEnabled(List<Element> elements, ExternalCommandData commandData)
        {
            Wall wall = null;
            foreach (var element in elements)
            {
                if (element is Wall)
                {
                    wall = element as Wall;
                    if (wall == null)
                    {
                        continue;
                    }
                    var WallAllowsJoinsAtStart = WallUtils.IsWallJoinAllowedAtEnd(wall, 0);
                    var WallAllowsJoinsAtEnd = WallUtils.IsWallJoinAllowedAtEnd(wall, 1);
                    if (WallAllowsJoinsAtStart && WallAllowsJoinsAtEnd)
                    {
                        return true;
                    }
                    else if (!WallAllowsJoinsAtStart && !WallAllowsJoinsAtEnd)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// True only when every element is from the active document, has a category, and that
        /// category is Walls. An empty list gives false because of the non-zero count check.
        /// </summary>
        private bool SetAllowDisallowWallJoinsEndMenu(List<Element> elements, ExternalCommandData commandData)
        {
            int wallCategoryId = (int)BuiltInCategory.OST_Walls;
            int allCatSelElem = 0;

            foreach (var element in elements)
            {
                // do not execute command for not activeUi document elements
                if (!DocumentManager.IsActiveUIDocument(commandData.Application, element.Document))
                {
                    return false;
                }

                if (element.Category == null)
                {
                    return false;
                }

                if (element.Category.Id.IntegerValue == wallCategoryId)
                {
                    allCatSelElem = allCatSelElem + 1;
                }
            }

            if (allCatSelElem == elements.Count && allCatSelElem != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when every element is a wall of the active document whose wall type is a
        /// curtain wall. Any other element returns false at once, and an empty list gives true.
        /// </summary>
        private bool SetReplaceCurtainWallWithWindow(List<Element> selectedElements, ExternalCommandData commandData)
        {
            foreach (Element element in selectedElements)
            {
                // do not execute command for not activeUi document elements
                if (!DocumentManager.IsActiveUIDocument(commandData.Application, element.Document))
                {
                    return false;
                }

                Wall wall = element as Wall;
                if (wall != null)
                {
                    if (wall.WallType.Kind != WallKind.Curtain)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }



        /// <summary>
        /// Room data computed with the less-wall method.
        /// </summary>
        public void menuItemShowRoomDataLessWall_Click(object sender, EventArgs e)
        {
            ShowRoomsData(WallCalculationMetod.LessWall);
        }

        /// <summary>
        /// Room data computed by ceiling height.
        /// </summary>
        public void menuItemShowRoomsDataByCeilingHeight_Click(object sender, EventArgs e)
        {
            ShowRoomsData(WallCalculationMetod.CeilingHeight);
        }

        /// <summary>
        /// Builds a table of the selected elements, lets RoomWalls compute room segment data for
        /// them with the given method, and shows the RoomCurves table in a dialog. An empty
        /// selection skips the lookup and the dialog.
        /// </summary>
        private void ShowRoomsData(WallCalculationMetod oWallCalculationMetod)
        {
            DataTable dtSelectionIds = GetSelectionIds();
            DataSet lkRoomData = new DataSet();
            if (dtSelectionIds != null)
            {
                bool returnedToFormValue = false;

                // GetRoomsWalls fills lkRoomData and may replace dtSelectionIds through ref. A
                // false result ends the method before the cleanup below.
                returnedToFormValue = RoomWalls.GetRoomsWalls(_commandData, ref lkRoomData, ref dtSelectionIds, oWallCalculationMetod, false, true, null, true);

                if (!returnedToFormValue) { return; }

                FormShowRoomsData oFormShowRoomsData = new FormShowRoomsData(lkRoomData.Tables["RoomCurves"], dtSelectionIds, this._commandData, "MultipleSegmentDataCompact");

                oFormShowRoomsData.ShowDialog();
            }

            // Removes RoomCurves from the set after the dialog closes, and also when there was no
            // selection; the Contains check avoids an error when the table was never created.
            if (lkRoomData.Tables.Contains("RoomCurves"))
            {
                lkRoomData.Tables.Remove("RoomCurves");
            }
        }
        /// <summary>
        /// Returns null for a null or empty selection, which makes ShowRoomsData skip the room
        /// lookup. The Id column is added without a type, so it is a string column and ids are
        /// stored as text, for example 12345 becomes "12345".
        /// </summary>
        internal DataTable GetSelectionIds()
        {
            List<Autodesk.Revit.DB.Element> lstElements = this._elementBrowser.GetSelectedElements();

            if (lstElements == null)
            {
                return null;
            }

            if (lstElements.Count <= 0)
            {
                return null;
            }

            var dtRooms = new DataTable("Selection");
            dtRooms.Columns.Add("Id");
            dtRooms.Columns.Add("ElementObject", typeof(Autodesk.Revit.DB.Element));
            foreach (Autodesk.Revit.DB.Element e in lstElements)
            {
                dtRooms.Rows.Add(e.Id.IntegerValue, e);
            }

            return dtRooms;
        }


        /// <summary>
        /// Shows set-zone only when every element involved is a space in the active document; with
        /// one row, one cell or one row of cells, every row in the grid is checked, not just the
        /// selection.
        /// </summary>
        private bool SetMenuItemSetZone(ExternalCommandData commandData)
        {
            // ifShow starts true and only ever falls to false, so one non-space element hides the
            // item while the scan continues. An element from another document returns false at
            // once, and any exception hides the item.
            bool ifShow = true;

            try
            {
                if (this._elementBrowser.bidBrowser.dataGridView.SelectedRows.Count == 1 || this._elementBrowser.bidBrowser.dataGridView.SelectedCells.Count == 1
                || DataGridViewUtilities.IsSelectedCellsOnSameRow(this._elementBrowser.bidBrowser.dataGridView.SelectedCells))
                {
                    foreach (DataGridViewRow sRow in this._elementBrowser.bidBrowser.dataGridView.Rows)
                    {
                        // do not execute command for not activeUi document elements
                        if (!DocumentManager.IsActiveUIDocument(commandData.Application, ((ElementInfoCS)sRow.Cells["ZALTEZAElementHid"].Value).Element.Document))
                        {
                            return false;
                        }

                        if (((ElementInfoCS)sRow.Cells["ZALTEZAElementHid"].Value).Element.Category.Id.IntegerValue != (int)BuiltInCategory.OST_MEPSpaces)
                        {
                            ifShow = false;
                        }
                    }
                }
                else
                {
                    // Both selected rows and selected cells are scanned here, so a full-row
                    // selection is tested twice with the same outcome.
                    if (this._elementBrowser.bidBrowser.dataGridView.SelectedRows.Count > 1 || !DataGridViewUtilities.IsSelectedCellsOnSameRow(this._elementBrowser.bidBrowser.dataGridView.SelectedCells))
                    {
                        foreach (DataGridViewRow sRow in this._elementBrowser.bidBrowser.dataGridView.SelectedRows)
                        {
                            // do not execute command for not activeUi document elements
                            if (!DocumentManager.IsActiveUIDocument(commandData.Application, ((ElementInfoCS)sRow.Cells["ZALTEZAElementHid"].Value).Element.Document))
                            {
                                return false;
                            }

                            if (((ElementInfoCS)sRow.Cells["ZALTEZAElementHid"].Value).Element.Category.Id.IntegerValue != (int)BuiltInCategory.OST_MEPSpaces)
                            {
                                ifShow = false;
                            }
                        }
                        foreach (DataGridViewCell sRow in this._elementBrowser.bidBrowser.dataGridView.SelectedCells)
                        {
                            // do not execute command for not activeUi document elements
                            if (!DocumentManager.IsActiveUIDocument(commandData.Application, ((ElementInfoCS)sRow.OwningRow.Cells["ZALTEZAElementHid"].Value).Element.Document))
                            {
                                return false;
                            }

                            if (((ElementInfoCS)sRow.OwningRow.Cells["ZALTEZAElementHid"].Value).Element.Category.Id.IntegerValue != (int)BuiltInCategory.OST_MEPSpaces)
                            {
                                ifShow = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                ifShow = false;
            }
            return ifShow;
        }
        /// <summary>
        /// Writes computed areas into a parameter chosen from the grid, then registers that
        /// parameter and refreshes the grid. A false answer from the grid helper or an empty
        /// parameter name ends the command.
        /// </summary>
        private void menuItemCalculateAreas_Click(object sender, EventArgs e)
        {

            Category dataGridCategory = null;
            string parameterName = string.Empty; List<Element> elementsToCalculateAreas = new List<Element>();
            DataGridView dgv = _elementBrowser.bidBrowser.DataGridView;
            if (CalculateAreas.CalculateAreasGetDataFromDataGrid(ref dataGridCategory, ref parameterName, ref elementsToCalculateAreas, ref dgv, _commandData.Application.ActiveUIDocument.Document))
            {
                if (string.IsNullOrWhiteSpace(parameterName)) { return; }

                // The element list from the grid helper is replaced by the selection. One selected
                // element widens to every grid element of the category; for example one row of a
                // category fills areas for every element of that category in the grid.
                elementsToCalculateAreas = _elementBrowser.GetSelectedElements();
                if (elementsToCalculateAreas.Count == 1 && dataGridCategory != null)
                {
                    elementsToCalculateAreas = _elementBrowser.GetAllElementsAsElementsForCategory(dataGridCategory.Id.IntegerValue);
                }

                BID.ModifyElementsMenuItems.CalculateAreas ca = new BID.ModifyElementsMenuItems.CalculateAreas(_commandData);
                ca.Calculate(elementsToCalculateAreas, parameterName);



                // add parameter name to allParameters
                _elementBrowser.AddToAllParametersIfNeeded(parameterName, elementsToCalculateAreas);

                // add parameter name to selectedParameters
                _elementBrowser.AddToSelectedParameters(parameterName);

                // refresh bid browser
                _elementBrowser.RefreshDataLIGHT(parameterName, null, true);
            }
        }
        /// <summary>
        /// Sorts and numbers a mark parameter for the selected elements or, when fewer than two are
        /// selected, for the whole category, then registers and refreshes that parameter.
        /// </summary>
        private void menuItemSortMark_Click(object sender, EventArgs e)
        {
            Category category = null;
            string parameterName = null;
            List<Element> elements = null;

            List<Element> selectedElements = _elementBrowser.GetSelectedElements();
            // Grids are left out: when the first selected element is a grid nothing is sorted. An
            // empty selection still goes on to read the target from the grid.
            if (selectedElements.Count <= 0 || selectedElements[0].Category.Id.IntegerValue != (int)BuiltInCategory.OST_Grids)
            {
                if (this.ToolStripMenuItemSortMarkGetData(ref category, ref parameterName, ref elements))
                {
                    if (elements.Count == 1 || elements.Count == 0)
                    {
                        elements = null; //empty list will get the AllElements
                    }

                    if (string.IsNullOrWhiteSpace(parameterName)) { return; }

                    // Sort receives the element list by ref. The same list, null or filled, is
                    // then used for the parameter bookkeeping, and nothing is registered when Sort
                    // returns false.
                    if (SortMark.SortMark.Sort(this._commandData, category, parameterName, ref elements))
                    {
                        _elementBrowser.AddToAllParametersIfNeeded(parameterName, elements);
                        _elementBrowser.AddToSelectedParameters(parameterName);
                        _elementBrowser.RefreshDataLIGHT(parameterName, null, true);
                    }
                }
            }
            // Hides the progress window at the end of the normal path, also when nothing was
            // sorted.
            Progress.Hide();
        }

        /// <summary>
        /// Reads the sort target from the grid selection, testing four shapes in order: one cell,
        /// one row, cells in one column, and anything else. Each branch sets category;
        /// parameterName becomes either the clicked column or a text parameter the user picks with
        /// SortMark as the suggested name. Mixed categories, a missing category or any exception
        /// return false.
        /// </summary>
        private bool ToolStripMenuItemSortMarkGetData(ref Category category, ref string parameterName, ref List<Element> elements)
        {
            try
            {
                // if single cell selected
                if (this._elementBrowser.bidBrowser.dataGridView.SelectedCells.Count == 1)
                {
                    bool differentParameterValues = false;
                    Element dataGridViewObject = null;
                    elements = new List<Element>();
                    // The column name is used as the parameter name. For a single cell under a
                    // writable text column that name is kept and the one element is returned,
                    // which the caller turns into the whole category.
                    parameterName = this._elementBrowser.bidBrowser.dataGridView.Columns[this._elementBrowser.bidBrowser.dataGridView.SelectedCells[0].ColumnIndex].Name;

                    // The hidden ZALTEZAElementHid cell may hold either an Element or an
                    // ElementInfoCS; both are unwrapped to the Element.
                    var objToCheck = this._elementBrowser.bidBrowser.dataGridView.Rows[this._elementBrowser.bidBrowser.dataGridView.SelectedCells[0].OwningRow.Index].Cells["ZALTEZAElementHid"].Value;

                    if (objToCheck is Element)
                    {
                        dataGridViewObject = objToCheck as Element;
                    }
                    else if (objToCheck is ElementInfoCS)
                    {
                        dataGridViewObject = (objToCheck as ElementInfoCS).Element;
                    }

                    if (dataGridViewObject.Category != null)
                    {
                        category = dataGridViewObject.Category;
                    }

                    StorageType compareStorageType = StorageType.None;
                    if (dataGridViewObject != null)
                    {
                        Parameter parameter = dataGridViewObject.get_Parameter(parameterName);

                        // If the element has no parameter of the column's name, nothing is added
                        // to elements and the column name is kept as the target.
                        if (parameter != null)
                        {
                            // if the storage type of the parameter is not of text storage type then the parameter value of elements will be different
                            if (parameter.StorageType != StorageType.String)
                            {
                                // A non-text or read-only parameter sets differentParameterValues,
                                // which makes the user pick a text parameter below instead of
                                // writing into this column.
                                differentParameterValues = true;
                            }
                            if (compareStorageType == StorageType.None)
                            {
                                compareStorageType = parameter.StorageType;
                            }
                            if (parameter.StorageType != compareStorageType)
                            {
                                differentParameterValues = true;
                            }
                            if (!parameter.IsReadOnly)
                            {
                                category = dataGridViewObject.Category;
                                elements.Add(dataGridViewObject);
                            }
                            else
                            {
                                elements.Add(dataGridViewObject);
                                differentParameterValues = true;
                            }
                        }
                    }

                    if (category != null)
                    {
                        if (differentParameterValues)
                        {
                            parameterName = InstaceTextParametersGetter.GetTextParameter(_commandData.Application.ActiveUIDocument.Document, category, "SortMark", null, 0, 0);
                        }

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                // if one row/one cell is selected
                if (this._elementBrowser.bidBrowser.dataGridView.SelectedRows.Count == 1 || DataGridViewUtilities.IsSelectedCellsOnSameRow(this._elementBrowser.bidBrowser.dataGridView.SelectedCells))
                {
                    // With one row selected no single column applies, so the user is always asked
                    // for a text parameter and no elements are collected, leaving the caller to
                    // use all elements.
                    Element dataGridViewObject = null;
                    elements = new List<Element>();

                    var objToCheck = this._elementBrowser.bidBrowser.dataGridView.Rows[this._elementBrowser.bidBrowser.dataGridView.SelectedCells[0].OwningRow.Index].Cells["ZALTEZAElementHid"].Value;

                    if (objToCheck is Element)
                    {
                        dataGridViewObject = objToCheck as Element;
                    }
                    else if (objToCheck is ElementInfoCS)
                    {
                        dataGridViewObject = (objToCheck as ElementInfoCS).Element;
                    }

                    if (dataGridViewObject.Category != null)
                    {
                        category = dataGridViewObject.Category;
                    }

                    if (category != null)
                    {
                        parameterName = InstaceTextParametersGetter.GetTextParameter(_commandData.Application.ActiveUIDocument.Document, category, "SortMark", null, 0, 0);

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                // if column is selected
                if (DataGridViewUtilities.IsSelectedCellsOnSameColumn(this._elementBrowser.bidBrowser.dataGridView.SelectedCells))
                {
                    // Every selected row must share one category. Rows are collected only when
                    // their element has the column's parameter, and one non-text or read-only
                    // parameter sends the user to the parameter prompt.
                    Element dataGridViewObject = null;
                    bool differentParameterValues = false;
                    elements = new List<Element>();

                    parameterName = this._elementBrowser.bidBrowser.dataGridView.Columns[this._elementBrowser.bidBrowser.dataGridView.SelectedCells[0].ColumnIndex].Name;

                    List<DataGridViewRow> selectedRows = this._elementBrowser.GetSelectedRows();
                    foreach (var row in selectedRows)
                    {
                        var objToCheck = row.Cells["ZALTEZAElementHid"].Value;

                        if (objToCheck is Element)
                        {
                            dataGridViewObject = objToCheck as Element;
                        }
                        else if (objToCheck is ElementInfoCS)
                        {
                            dataGridViewObject = (objToCheck as ElementInfoCS).Element;
                        }

                        if (dataGridViewObject.Category != null)
                        {
                            if (category == null)
                            {
                                category = dataGridViewObject.Category;
                            }
                            else if (category.Id != dataGridViewObject.Category.Id)
                            {
                                return false;
                            }
                        }

                        StorageType compareStorageType = StorageType.None;
                        if (dataGridViewObject != null)
                        {
                            Parameter parameter = dataGridViewObject.get_Parameter(parameterName);
                            if (parameter != null)
                            {
                                // if the storage type of the parameter is not of text storage type then the parameter value of elements will be different
                                if (parameter.StorageType != StorageType.String)
                                {
                                    differentParameterValues = true;
                                }
                                if (compareStorageType == StorageType.None)
                                {
                                    compareStorageType = parameter.StorageType;
                                }
                                if (parameter.StorageType != compareStorageType)
                                {
                                    differentParameterValues = true;
                                }

                                if (!parameter.IsReadOnly)
                                {
                                    category = dataGridViewObject.Category;
                                    elements.Add(dataGridViewObject);
                                }
                                else
                                {
                                    elements.Add(dataGridViewObject);
                                    differentParameterValues = true;
                                }
                            }
                        }
                    }

                    if (category != null)
                    {
                        if (differentParameterValues)
                        {
                            parameterName = InstaceTextParametersGetter.GetTextParameter(_commandData.Application.ActiveUIDocument.Document, category, "SortMark", null, 0, 0);
                        }

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                // multiple cells or rows are selected
                if (this._elementBrowser.bidBrowser.dataGridView.SelectedRows.Count > 1 || !DataGridViewUtilities.IsSelectedCellsOnSameRow(this._elementBrowser.bidBrowser.dataGridView.SelectedCells))
                {
                    // Cells spread over rows and columns: each categorized element is collected,
                    // categories must match, and the user is always asked for the target text
                    // parameter.
                    Element dataGridViewObject = null;
                    elements = new List<Element>();

                    List<DataGridViewRow> selectedRows = this._elementBrowser.GetSelectedRows();
                    foreach (var row in selectedRows)
                    {
                        var objToCheck = row.Cells["ZALTEZAElementHid"].Value;

                        if (objToCheck is Element)
                        {
                            dataGridViewObject = objToCheck as Element;
                        }
                        else if (objToCheck is ElementInfoCS)
                        {
                            dataGridViewObject = (objToCheck as ElementInfoCS).Element;
                        }

                        if (dataGridViewObject.Category != null)
                        {
                            elements.Add(dataGridViewObject);

                            if (category == null)
                            {
                                category = dataGridViewObject.Category;
                            }
                            else if (category.Id != dataGridViewObject.Category.Id)
                            {
                                return false;
                            }
                        }
                    }

                    if (category != null)
                    {
                        parameterName = InstaceTextParametersGetter.GetTextParameter(_commandData.Application.ActiveUIDocument.Document, category, "SortMark", null, 0, 0);

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }

            // Reached only when no branch matched, leaving category and parameterName as they
            // were.
            return false;
        }

        /// <summary>
        /// Shows or hides the framing location-mark parent and its three children together.
        /// </summary>
        private void SetSetFramingLocationMarkMenu(bool visible)
        {
            this.menuItemSetFramingLocationMark.Visible = visible;
            this.menuItemSetFramingLocationMarkStart.Visible = visible;
            this.menuItemSetFramingLocationMarkLocation.Visible = visible;
            this.menuItemSetFramingLocationMarkEnd.Visible = visible;
        }

        /// <summary>
        /// Builds the three children and the parent that holds them, then inserts the parent at the
        /// given index. The children pass the start, location and end mark types to
        /// SetFramingLocationMarkClick.
        /// </summary>
        private void InitalizeSetFramingLocationMarkMenuItem(int index)
        {

            #region menu start
            menuItemSetFramingLocationMarkStart = new ToolStripMenuItem();
            menuItemSetFramingLocationMarkStart.Name = "menuItemSetFramingLocationMarkStart";
            menuItemSetFramingLocationMarkStart.Size = new System.Drawing.Size(203, 22);
            menuItemSetFramingLocationMarkStart.Text = Localization.GetString("menuItemSetFramingLocationMarkStart");
            menuItemSetFramingLocationMarkStart.Click += new System.EventHandler(this.menuItemSetFramingLocationMarkStart_Click);
            #endregion menu start

            #region menu location
            menuItemSetFramingLocationMarkLocation = new ToolStripMenuItem();
            menuItemSetFramingLocationMarkLocation.Name = "menuItemSetFramingLocationMarkLocation";
            menuItemSetFramingLocationMarkLocation.Size = new System.Drawing.Size(203, 22);
            menuItemSetFramingLocationMarkLocation.Text = Localization.GetString("menuItemSetFramingLocationMarkLocation");
            menuItemSetFramingLocationMarkLocation.Click += new System.EventHandler(this.menuItemSetFramingLocationMark_Click);
            #endregion menu location

            #region menu end
            menuItemSetFramingLocationMarkEnd = new ToolStripMenuItem();
            menuItemSetFramingLocationMarkEnd.Name = "menuItemSetFramingLocationMarkEnd";
            menuItemSetFramingLocationMarkEnd.Size = new System.Drawing.Size(203, 22);
            menuItemSetFramingLocationMarkEnd.Text = Localization.GetString("menuItemSetFramingLocationMarkEnd");
            menuItemSetFramingLocationMarkEnd.Click += new System.EventHandler(this.menuItemSetFramingLocationMarkEnd_Click);
            #endregion menu end

            #region menu item - set framing location mark
            menuItemSetFramingLocationMark = new ToolStripMenuItem();
            menuItemSetFramingLocationMark.DropDownItems.AddRange(new ToolStripItem[] { this.menuItemSetFramingLocationMarkStart, this.menuItemSetFramingLocationMarkLocation, this.menuItemSetFramingLocationMarkEnd });
            menuItemSetFramingLocationMark.Name = "menuItemSetFramingLocationMark";
            menuItemSetFramingLocationMark.Size = new System.Drawing.Size(203, 22);
            menuItemSetFramingLocationMark.Text = Localization.GetString("menuItemSetFramingLocationMark");
            this.GridContextMenu.Items.Insert(index, this.menuItemSetFramingLocationMark);
            #endregion menu item - set framing location mark
        }

        /// <summary>
        /// Sorts grids through SortGrids and then runs a heavy refresh, since the sort may touch
        /// many rows.
        /// </summary>
        void menuItemSortGrids_Click(object sender, EventArgs e)
        {
            SortGrids.SortGrids.Sort(_commandData, "TestingSortGrids");
            _elementBrowser.RefreshDataHEAVY(false);
        }
        /// <summary>
        /// Replaces the grid's own change-value click. Ordinary parameters still go to the grid's
        /// handler, material columns open a material picker, and element-id columns on instances of
        /// one family open the family type picker.
        /// </summary>
        private void menuItemChangeValue_Click(object sender, EventArgs e)
        {
            List<Element> selectedElements = this._elementBrowser.GetSelectedElements();
            Family fam = null;
            // Ordinary parameters, present on every element and not stored as element ids, go to
            // the grid's own change-value handler unchanged.
            if (Check4ChangeParametersVisible(selectedElements, this._elementBrowser.GetSelectedColumns()[0].Name))
            {
                _elementBrowser.bidBrowser.miChangeValue_Click(null, null);
                return;
            }
            else
            {
                // Otherwise, if the first element's column parameter points at a material, the
                // picked material is applied to every selected element.
                if (Check4Material(selectedElements[0]))
                {
                    var selectedMaterialName = ChangeMaterial(selectedElements[0], this._elementBrowser.GetSelectedColumns()[0], selectedElements);
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(selectedMaterialName))
                        {
                            // After the light refresh, the selected rows' cells in that column are
                            // set to the material name. Errors here are swallowed.
                            _elementBrowser.RefreshDataLIGHT(_elementBrowser.GetSelectedColumns()[0].Name, null, true);

                            foreach(DataGridViewRow row in this._elementBrowser.GetSelectedRows())
                            {
                                row.Cells[_elementBrowser.GetSelectedColumns()[0].Name].Value = selectedMaterialName;
                            }
                        }
                    }
                    catch { }
                }
                else if (this.CheckIfChangeTypeIsAvailable(selectedElements, out fam))
                {
                    // Element-id columns on instances that all share one family open the family
                    // type picker.
                    this.ChangeFamilyTypeEPP();
                }
                else
                {
                    // Anything else falls back to the grid's own handler.
                    _elementBrowser.bidBrowser.miChangeValue_Click(null, null);
                }
            }

        }

        /// <summary>
        /// True when every element has a parameter of that name that is not stored as an element
        /// id. A missing or element-id parameter gives false, an empty list gives true, and any
        /// exception gives false.
        /// </summary>
        private bool Check4ChangeParametersVisible(List<Element> selectedElements, string parameterNames)
        {
            try
            {
                foreach (Element element in selectedElements)
                {
                    Parameter parameter = element.get_Parameter(parameterNames);
                    if (parameter != null)
                    {
                        if (parameter.StorageType != StorageType.ElementId)
                        {
                            continue;
                        }
                    }
                    return false;
                }
            }
            catch { return false; }
            return true;
        }
        /// <summary>
        /// Same test as Check4ChangeParametersVisible, applied to each element's type; an element
        /// without a type gives false.
        /// </summary>
        private bool Check4ChangeTypeParametersVisible(List<Element> selectedElements, string parameterNames)
        {
            try
            {
                foreach (Element element in selectedElements)
                {
                    Element elType = ElementInfoCS.GetObjectTypeAsElement(element);
                    if (elType != null)
                    {
                        Parameter parameter = elType.get_Parameter(parameterNames);
                        if (parameter != null)
                        {
                            if (parameter.StorageType != StorageType.ElementId)
                            {
                                continue;
                            }
                        }
                    }
                    return false;
                }
            }
            catch { return false; }
            return true;
        }
        /// <summary>
        /// True when the element's parameter for the first selected column is writable, stores an
        /// element id, and that id resolves to an element in the Materials category. A null
        /// element, a non-material reference or any exception gives false.
        /// </summary>
        private bool Check4Material(Element oElement)
        {
            try
            {
                if (oElement != null)
                {
                    Parameter parameterMaterial = oElement.get_Parameter(this._elementBrowser.GetSelectedColumns()[0].Name);

                    if (parameterMaterial != null && !parameterMaterial.IsReadOnly && parameterMaterial.StorageType == StorageType.ElementId)
                    {
                        Element elementMaterial = MyElement.GetElement(oElement.Document, parameterMaterial.AsElementId().IntegerValue);

                        if (elementMaterial != null && elementMaterial.Category != null && elementMaterial.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Materials)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception) { }

            return false;
        }

        /// <summary>
        /// Lets the user pick one material and writes its id into the column's parameter of every
        /// element in elementsToChange. Returns the chosen material's name, or an empty string when
        /// the parameter does not qualify, the dialog is cancelled, or the id resolves to nothing.
        /// </summary>
        private string ChangeMaterial(Element element, DataGridViewColumn dataGridViewColumn, List<Element> elementsToChange)
        {
            string materialChosenName = string.Empty;


            Parameter parameterMaterial = element.get_Parameter(dataGridViewColumn.Name);
            if (parameterMaterial != null && !parameterMaterial.IsReadOnly && parameterMaterial.StorageType == StorageType.ElementId)
            {
                Element elementMaterial = element.Document.get_Element(parameterMaterial.AsElementId());

                // && binds tighter than ||, so this passes either when the current value is a
                // material element, or when the parameter's definition type is Material, even with
                // no material assigned yet.
                if (elementMaterial != null && elementMaterial.Category != null && elementMaterial.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Materials || (parameterMaterial.Definition.ParameterType == ParameterType.Material && element.get_Parameter(parameterMaterial.Definition) != null ))
                {
                    DataTable dtMaterial = PrepareDataTAbleForChangeMaterial(element, elementMaterial);

                    // A single visible column of 300 pixels; the hidden id column carries the
                    // ElementId read after the dialog.
                    FormShowData formShowData = new FormShowData(dtMaterial.DefaultView, "Change Material", DataGridViewSelectionMode.FullRowSelect, new bool[] { true, false }, new int[] { 300,0 }, new string[] { "Material", "" }, 0);

                    formShowData.Width = 300;
                    formShowData.EnableDoubleClick();
                    formShowData.dataGrid.MultiSelect = false;
                    if (formShowData.ShowDialog() == DialogResult.OK)
                    {
                        DataGridViewSelectedRowCollection dataGridViewSelectedRows = formShowData.dataGrid.SelectedRows;

                        ElementId materialElementIdSelected = null;
                        foreach (DataGridViewRow dataGridViewRow in dataGridViewSelectedRows)
                        {
                            // Only the first selected row is read; MultiSelect is off, so there is
                            // at most one.
                            materialElementIdSelected = (ElementId)dataGridViewRow.Cells["CategoryId"].Value;
                            break;
                        }

                        if (materialElementIdSelected != null)
                        {
                            Element materialNew = element.Document.get_Element(materialElementIdSelected);

                            if (materialNew != null)
                            {
                                // The chosen id is written into each element's parameter of that
                                // column name. Elements without it are skipped and failures are
                                // swallowed, so a returned name does not prove that every element
                                // changed.
                                foreach (Element currentElement in elementsToChange)
                                {
                                    try
                                    {
                                        parameterMaterial = currentElement.get_Parameter(dataGridViewColumn.Name);
                                        if (parameterMaterial != null)
                                        {
                                            parameterMaterial.Set(materialElementIdSelected);
                                        }
                                    }
                                    catch { }
                                }

                                materialChosenName = materialNew.Name;

                            }
                        }
                    }
                }
            }

            return materialChosenName;
        }

        /// <summary>
        /// Offers every non-type element in the current material's category, or in the Materials
        /// category when there is no current material, sorted by name through the default view. The
        /// columns are named CategoryName and CategoryId but hold each element's name and id.
        /// </summary>
        private static DataTable PrepareDataTAbleForChangeMaterial(Element element, Element elMaterial)
        {
            FilteredElementCollector col = new FilteredElementCollector(element.Document);
            List<Element> materialsList = new List<Element>();

            if (elMaterial != null && elMaterial.Category != null)
            {
                materialsList = col.OfCategoryId(elMaterial.Category.Id).WhereElementIsNotElementType().ToElements() as List<Element>;
            }
            else
            {
                materialsList = col.OfCategory(BuiltInCategory.OST_Materials).WhereElementIsNotElementType().ToElements() as List<Element>;
            }

            DataTable dtMaterial = new DataTable();
            dtMaterial.Columns.Add("CategoryName", typeof(string));
            dtMaterial.Columns.Add("CategoryId", typeof(ElementId));

            foreach (Element matEl in materialsList)
            {
                dtMaterial.Rows.Add(matEl.Name, matEl.Id);
            }

            dtMaterial.DefaultView.Sort = "CategoryName";
            return dtMaterial;
        }


        /// <summary>
        /// True when every element is a family instance that can take a type and all share one
        /// family, which is returned in fam. The first non-instance, non-assignable instance or
        /// second family returns false; an empty list returns true with fam null.
        /// </summary>
        public bool CheckIfChangeTypeIsAvailable(List<Element> selectedElements, out Family fam)
        {
            fam = null;
            foreach (var element in selectedElements)
            {
                if (element is FamilyInstance)
                {
                    FamilyInstance fInst = element as FamilyInstance;
                    if (!fInst.CanHaveTypeAssigned())
                    {
                        return false;
                    }
                    if (fam == null)
                    {
                        fam = fInst.Symbol.Family;
                        continue;
                    }
                    if (fam.Id == ((FamilyInstance)element).Symbol.Family.Id)
                    {
                        continue;
                    }
                    return false;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Looser check used by ReplaceFamilyType: every element must be a family instance that can
        /// take a type, with no same-family rule. An empty list gives true.
        /// </summary>
        public bool CheckIfChangeTypeIsAvailable(List<Element> selectedElements)
        {
            foreach (var element in selectedElements)
            {
                if (element is FamilyInstance)
                {
                    FamilyInstance fInst = element as FamilyInstance;
                    if (fInst.CanHaveTypeAssigned())
                    {
                        continue;
                    }
                    return false;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Offers the types of the selection's shared family and switches the selected instances to
        /// the one picked. A selection failing CheckIfChangeTypeIsAvailable ends the method
        /// silently.
        /// </summary>
        private void ChangeFamilyTypeEPP()
        {
            List<Element> selectedElements = this._elementBrowser.GetSelectedElements();

            Family fam = null;
            #region check if change type available
            if (!this.CheckIfChangeTypeIsAvailable(selectedElements, out fam)) { return; } 
            #endregion

            #region select Family Type
            DataTable dtFamTemp = new DataTable();
            dtFamTemp.Columns.Add("FamilySymbolName", typeof(string));
            dtFamTemp.Columns.Add("FamilySymbolId", typeof(ElementId));

            // fam is not null past this point, because the selection was checked above and an
            // empty selection returns here.
            if (fam == null) { return; }
            // Lists every type of the shared family, sorted by name; the hidden id column carries
            // the ElementId read after the dialog.
            foreach (FamilySymbol famSym in fam.Symbols)
            {
                dtFamTemp.Rows.Add(famSym.Name, famSym.Id);
            }

            dtFamTemp.DefaultView.Sort = "FamilySymbolName";

            FormShowData formShowData = new FormShowData(dtFamTemp.DefaultView, "Change Family Type", DataGridViewSelectionMode.FullRowSelect, new bool[] { true, false }, new int[] { 300,0 }, new string[] { "Family Type", "" }, 0);

            formShowData.EnableDoubleClick();
            formShowData.dataGrid.MultiSelect = false;


            #endregion
            if (formShowData.ShowDialog() == DialogResult.OK)
            {
                DataGridViewSelectedRowCollection dataGridViewSelectedRows = formShowData.dataGrid.SelectedRows;

                ElementId fsElementIdSelected = null;
                foreach (DataGridViewRow dataGridViewRow in dataGridViewSelectedRows)
                {
                    fsElementIdSelected = (ElementId)dataGridViewRow.Cells["FamilySymbolId"].Value;
                    break;
                }
                bool hasChanged = false;

                if (fsElementIdSelected != null)
                {
                    // Only instances not already of the chosen type are changed, and a heavy
                    // refresh runs only if at least one changed.
                    foreach (var element in selectedElements)
                    {
                        if (((FamilyInstance)(element)).Symbol.Id != fsElementIdSelected)
                        {
                            element.ChangeTypeId(fsElementIdSelected);
                            hasChanged = true;
                        }
                    }
                }

                if (hasChanged)
                {
                    this._elementBrowser.RefreshDataHEAVY(false);
                }
            }
        }

        private void menuItemReplaceType_Click(object sender, EventArgs e)
        {
            this.ReplaceFamilyType();
        }
        private void menuItemChangeType_Click(object sender, EventArgs e)
        {
            this.ChangeFamilyTypeEPP();
        }

        /// <summary>
        /// Snapshots writable parameters whose names match the selected grid columns; for example
        /// selected columns Mark and Comments give up to two entries. Read-only or missing
        /// parameters are skipped.
        /// </summary>
        private List<ParameterInformation> SaveParameters(FamilyInstance fi, List<string> neededParameters)
        {
            List<ParameterInformation> retVal = new List<ParameterInformation>();

            Parameter param = null;
            ParameterInformation paramInfo = null;

            foreach (string sParameter in neededParameters)
            {
                param = fi.get_Parameter(sParameter);

                if (param != null && !param.IsReadOnly)
                {
                    paramInfo = new ParameterInformation(param);
                    retVal.Add(paramInfo);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Writes saved values back by parameter name. A parameter that fails to restore is
        /// skipped, so the rest are still attempted.
        /// </summary>
        public void RestoreParameters(Autodesk.Revit.DB.FamilyInstance fi, List<ParameterInformation> parameters)
        {
            foreach (ParameterInformation param in parameters)
            {
                try
                {
                    param.RestoreParameterByName(fi);
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Replaces the type of every selected instance with one chosen in the family browser,
        /// keeping the values of the parameters shown in the selected columns. An empty selection,
        /// or one that fails CheckIfChangeTypeIsAvailable, ends silently.
        /// </summary>
        private void ReplaceFamilyType()
        {
            List<Element> selectedElements = this._elementBrowser.GetSelectedElements();
            List<string> neededParameters = this._elementBrowser.GetSelectedColumnsNames();

            if (selectedElements.Count == 0) { return; }

            if (!this.CheckIfChangeTypeIsAvailable(selectedElements))
            {
                return;
            }

            CategoryBrowserForm form = new CategoryBrowserForm(null);
            form.ShowKeepOldDimensionsCheckBox(false);
            form.buttonEditFamilySetVisible(false);
            form.buttonCloseVisible(true);
            form.buttonOkVisible(true);
            // The picker is filled for the first element's category and with the whole selection.
            form.InitializeForTypeChange(_commandData, selectedElements[0].Category.Id, selectedElements);
            form.Text = Localization.GetString("menuItemReplaceElement");

            if ((form.ShowDialog() == DialogResult.OK) && form.SelectedElementId != null)
            {
                List<ParameterInformation> parameters = null;

                bool hasChanged = false;

                foreach (var element in selectedElements)
                {
                    if (!Progress.IsShown)
                    {
                        Progress.Show(Localization.GetString("globalCaptionProceedingData"), true);
                    }

                    // IsValidType guards each element, so elements that cannot take the chosen
                    // type are skipped silently. Values of the selected columns are saved before
                    // ChangeTypeId and restored after it, and instances already of that type are
                    // left alone.
                    if (element.IsValidType(form.SelectedElementId))
                    {
                        if (((FamilyInstance)(element)).Symbol.Id != form.SelectedElementId)
                        {
                            parameters = this.SaveParameters((FamilyInstance)element, neededParameters);

                            element.ChangeTypeId(form.SelectedElementId);

                            this.RestoreParameters((FamilyInstance)element, parameters);
                            hasChanged = true;
                        }
                    }
                }
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }


                if (hasChanged)
                {
                    // Refresh is limited to the first element's category and runs only if some
                    // element changed.
                    this._elementBrowser.RefreshData(selectedElements[0].Category);
                }
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }

        }

        /// <summary>
        /// Returns the selected elements that are walls, in selection order; other elements are
        /// dropped.
        /// </summary>
        public List<Wall> GetSelectwedWalls()
        {
            List<Element> selectedElements = this._elementBrowser.GetSelectedElements();
            List<Wall> walls = new List<Wall>();

            foreach (var element in selectedElements)
            {
                if (element is Wall)
                {
                    Wall wall = element as Wall;
                    if (wall != null)
                    {
                        walls.Add(wall);
                    }
                }
            }

            return walls;
        }


        /// <summary>
        /// Allows joins at both ends, indices 0 and 1, of every selected wall; non-walls are
        /// ignored. The grid is not refreshed afterwards.
        /// </summary>
        public void menuItemAllowWallJoinsAtEnd_Click(object sender, EventArgs e)
        {
            List<Element> elements = this._elementBrowser.GetSelectedElements();
            foreach (var element in elements)
            {
                if (element is Wall)
                {
                    WallUtils.AllowWallJoinAtEnd(element as Wall, 0);
                    WallUtils.AllowWallJoinAtEnd(element as Wall, 1);
                }
            }
        }
        /// <summary>
        /// Disallows joins at both ends of every selected wall; non-walls are ignored, with no
        /// refresh afterwards.
        /// </summary>
        public void menuItemDisallowWallJoinsAtEnd_Click(object sender, EventArgs e)
        {
            List<Element> elements = this._elementBrowser.GetSelectedElements();
            foreach (var element in elements)
            {
                if (element is Wall)
                {
                    WallUtils.DisallowWallJoinAtEnd(element as Wall, 0);
                    WallUtils.DisallowWallJoinAtEnd(element as Wall, 1);
                }
            }
        }






        #region menuItemCalculateOrientation

        /// <summary>
        /// Writes each element's orientation into a text parameter chosen from the grid, then
        /// registers and refreshes that parameter.
        /// </summary>
        private void menuItemCalculateOrientation_Click(object sender, EventArgs e)
        {
            string parameterName = null; List<Element> listOfObjectsSelected = null;
            DataGridView dgv = _elementBrowser.bidBrowser.DataGridView;
            bool multipleParameterValues = false;
            Category dataGridCategory = null;
            if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out multipleParameterValues, ref dataGridCategory, ref parameterName, ref listOfObjectsSelected, ref dgv, _commandData.Application.ActiveUIDocument.Document, StorageType.String))
            {
                if (multipleParameterValues)
                {
                    parameterName = InstaceTextParametersGetter.GetParameter(_commandData.Application.ActiveUIDocument.Document, dataGridCategory, "", ParameterType.Text, "", 0, 0);
                }


                if (string.IsNullOrWhiteSpace(parameterName)) { return; }

                // Unlike the other handlers, an empty list is not refilled from the category here;
                // only a single element widens to every grid element of the category.
                if (listOfObjectsSelected.Count == 1)
                {
                    listOfObjectsSelected = _elementBrowser.GetAllElementsAsElementsForCategory(dataGridCategory.Id.IntegerValue);
                }
                foreach (var element in listOfObjectsSelected)
                {
                    PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands.OrientationServices.SaveElementOrientation(element, parameterName);
                }

                // add parameter name to allParameters
                _elementBrowser.AddToAllParametersIfNeeded(parameterName, listOfObjectsSelected);

                // add parameter name to selectedParameters
                _elementBrowser.AddToSelectedParameters(parameterName);

                // refresh bid browser
                _elementBrowser.RefreshDataLIGHT(parameterName, null, true);
            }
        }

        #endregion menuItemCalculateOrientation

        #region menuItemSetSwingDirection

        /// <summary>
        /// Writes swing direction into a text parameter chosen from the grid for the selection or
        /// the whole category.
        /// </summary>
        private void menuItemSetSwingDirection_Click(object sender, EventArgs e)
        {
            string parameterName = null; List<Element> listOfObjectsSelected = null;
            DataGridView dgv = _elementBrowser.bidBrowser.DataGridView;
            bool multipleParameterValues = false;
            Category dataGridCategory = null;
            if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out multipleParameterValues, ref dataGridCategory, ref parameterName, ref listOfObjectsSelected, ref dgv, _commandData.Application.ActiveUIDocument.Document, StorageType.String))
            {

                if (multipleParameterValues)
                {
                    parameterName = InstaceTextParametersGetter.GetParameter(_commandData.Application.ActiveUIDocument.Document, dataGridCategory, "", ParameterType.Text, "", 0, 0);
                }


                if (string.IsNullOrWhiteSpace(parameterName)) { return; }

                // Zero or one element becomes null before Write. If Write leaves it null, every
                // grid element, across categories, is used for the parameter bookkeeping
                // afterwards.
                if (listOfObjectsSelected.Count == 0 || listOfObjectsSelected.Count == 1)
                {
                    listOfObjectsSelected = null;
                }

                if (SwingDirection.SwingDirection.Write(_commandData.Application.ActiveUIDocument.Document, dataGridCategory, parameterName, ref listOfObjectsSelected, null
                                            , null, false, null, false))
                {
                    if (listOfObjectsSelected == null)
                    {
                        listOfObjectsSelected = _elementBrowser.GetAllElementsAsElements();
                    }

                    // add parameter name to allParameters
                    _elementBrowser.AddToAllParametersIfNeeded(parameterName, listOfObjectsSelected);

                    // add parameter name to selectedParameters
                    _elementBrowser.AddToSelectedParameters(parameterName);

                    // refresh bid browser
                    _elementBrowser.RefreshDataLIGHT(parameterName, null, true);
                }
            }
        }

        #endregion menuItemSetSwingDirection

        #region menuItemCalculateCoordinates
        /// <summary>
        /// Builds the six coordinate children, shared start, middle and end followed by project
        /// start, middle and end, and inserts their parent at the given index.
        /// </summary>
        private void InitalizeCalculateCoordinatesMenuItem(int index)
        {
            #region menu item - shared by start point
            menuItemCalculateCoordinatesSharedByStartPoint = new ToolStripMenuItem();
            menuItemCalculateCoordinatesSharedByStartPoint.Name = "menuItemSharedByStartPoint";
            menuItemCalculateCoordinatesSharedByStartPoint.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinatesSharedByStartPoint.Text = Localization.GetString("menuItemSharedByStartPoint");
            menuItemCalculateCoordinatesSharedByStartPoint.Click += new System.EventHandler(this.menuItemCalculateCoordinatesSharedByStartPoint_Click);
            #endregion menu item - shared by start point

            #region menu item - shared by middle point
            menuItemCalculateCoordinatesSharedByMiddlePoint = new ToolStripMenuItem();
            menuItemCalculateCoordinatesSharedByMiddlePoint.Name = "menuItemSharedByMiddlePoint";
            menuItemCalculateCoordinatesSharedByMiddlePoint.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinatesSharedByMiddlePoint.Text = Localization.GetString("menuItemSharedByMiddlePoint");
            menuItemCalculateCoordinatesSharedByMiddlePoint.Click += new System.EventHandler(this.menuItemCalculateCoordinatesSharedByMiddlePoint_Click);
            #endregion menu item - shared by middle point

            #region menu item - shared by end point
            menuItemCalculateCoordinatesSharedByEndPoint = new ToolStripMenuItem();
            menuItemCalculateCoordinatesSharedByEndPoint.Name = "menuItemSharedByEndPoint";
            menuItemCalculateCoordinatesSharedByEndPoint.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinatesSharedByEndPoint.Text = Localization.GetString("menuItemSharedByEndPoint");
            menuItemCalculateCoordinatesSharedByEndPoint.Click += new System.EventHandler(this.menuItemCalculateCoordinatesSharedByEndPoint_Click);
            #endregion menu item - shared by end point

            #region menu item - project by start point
            menuItemCalculateCoordinatesProjectByStartPoint = new ToolStripMenuItem();
            menuItemCalculateCoordinatesProjectByStartPoint.Name = "menuItemProjectByStartPoint";
            menuItemCalculateCoordinatesProjectByStartPoint.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinatesProjectByStartPoint.Text = Localization.GetString("menuItemProjectByStartPoint");
            menuItemCalculateCoordinatesProjectByStartPoint.Click += new System.EventHandler(this.menuItemCalculateCoordinatesProjectByStartPoint_Click);
            #endregion menu item - project by start point

            #region menu item - project by middle point
            menuItemCalculateCoordinatesProjectByMiddlePoint = new ToolStripMenuItem();
            menuItemCalculateCoordinatesProjectByMiddlePoint.Name = "menuItemProjectByMiddlePoint";
            menuItemCalculateCoordinatesProjectByMiddlePoint.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinatesProjectByMiddlePoint.Text = Localization.GetString("menuItemProjectByMiddlePoint");
            menuItemCalculateCoordinatesProjectByMiddlePoint.Click += new System.EventHandler(this.menuItemCalculateCoordinatesProjectByMiddlePoint_Click);
            #endregion menu item - project by middle point

            #region menu item - project by end point
            menuItemCalculateCoordinatesProjectByEndPoint = new ToolStripMenuItem();
            menuItemCalculateCoordinatesProjectByEndPoint.Name = "menuItemProjectByEndPoint";
            menuItemCalculateCoordinatesProjectByEndPoint.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinatesProjectByEndPoint.Text = Localization.GetString("menuItemProjectByEndPoint");
            menuItemCalculateCoordinatesProjectByEndPoint.Click += new System.EventHandler(this.menuItemCalculateCoordinatesProjectByEndPoint_Click);
            #endregion menu item - project by end point

            #region menu item - calculate shared point location of grids
            menuItemCalculateCoordinates = new ToolStripMenuItem();
            menuItemCalculateCoordinates.DropDownItems.AddRange(new ToolStripItem[] {   this.menuItemCalculateCoordinatesSharedByStartPoint,
                                                                                        this.menuItemCalculateCoordinatesSharedByMiddlePoint,
                                                                                        this.menuItemCalculateCoordinatesSharedByEndPoint, 
                                                                                        this.menuItemCalculateCoordinatesProjectByStartPoint,
                                                                                        this.menuItemCalculateCoordinatesProjectByMiddlePoint,
                                                                                        this.menuItemCalculateCoordinatesProjectByEndPoint});
            menuItemCalculateCoordinates.Name = "menuItemCalculateCoordinates";
            menuItemCalculateCoordinates.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinates.Text = Localization.GetString("menuItemCalculateCoordinates");

            this.GridContextMenu.Items.Insert(index, this.menuItemCalculateCoordinates);
            #endregion menu item - calculate shared point location of grids
        }
        #endregion menuItemCalculateCoordinates



        #region menuItemCalculateElevations
        /// <summary>
        /// The four children are created project-first but shown as shared top, shared bottom,
        /// project top and project bottom, the order given by AddRange. The parent is inserted at
        /// the given index.
        /// </summary>
        private void InitalizeCalculateElevationsMenuItem(int index)
        {
            #region menu item - project top
            menuItemCalculateElevationsProjectTop = new ToolStripMenuItem();
            menuItemCalculateElevationsProjectTop.Name = "menuItemCalculateElevationsProjectTop";
            menuItemCalculateElevationsProjectTop.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateElevationsProjectTop.Text = Localization.GetString("menuItemCalculateElevationsProjectTop");
            menuItemCalculateElevationsProjectTop.Click += new System.EventHandler(this.menuItemCalculateElevationsProjectTop_Click);
            #endregion menu item - project top

            #region menu item - project bottom
            menuItemCalculateElevationsProjectBottom = new ToolStripMenuItem();
            menuItemCalculateElevationsProjectBottom.Name = "menuItemCalculateElevationsProjectBottom";
            menuItemCalculateElevationsProjectBottom.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateElevationsProjectBottom.Text = Localization.GetString("menuItemCalculateElevationsProjectBottom");
            menuItemCalculateElevationsProjectBottom.Click += new System.EventHandler(this.menuItemCalculateElevationsProjectBottom_Click);
            #endregion menu item - project bottom

            #region menu item - shared top
            menuItemCalculateElevationsSharedTop = new ToolStripMenuItem();
            menuItemCalculateElevationsSharedTop.Name = "menuItemCalculateElevationsSharedTop";
            menuItemCalculateElevationsSharedTop.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateElevationsSharedTop.Text = Localization.GetString("menuItemCalculateElevationsSharedTop");
            menuItemCalculateElevationsSharedTop.Click += new System.EventHandler(this.menuItemCalculateElevationsSharedTop_Click);
            #endregion menu item - shared top

            #region menu item - shared bottom
            menuItemCalculateElevationsSharedBottom = new ToolStripMenuItem();
            menuItemCalculateElevationsSharedBottom.Name = "menuItemCalculateElevationsSharedBottom";
            menuItemCalculateElevationsSharedBottom.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateElevationsSharedBottom.Text = Localization.GetString("menuItemCalculateElevationsSharedBottom");
            menuItemCalculateElevationsSharedBottom.Click += new System.EventHandler(this.menuItemCalculateElevationsSharedBottom_Click);
            #endregion menu item - shared bottom

            #region menu item - calculate shared point location of levels
            menuItemCalculateElevations = new ToolStripMenuItem();
            menuItemCalculateElevations.DropDownItems.AddRange(new ToolStripItem[] {   this.menuItemCalculateElevationsSharedTop,
                                                                                       this.menuItemCalculateElevationsSharedBottom,
                                                                                       this.menuItemCalculateElevationsProjectTop,
                                                                                        this. menuItemCalculateElevationsProjectBottom});
            menuItemCalculateElevations.Name = "menuItemCalculateElevations";
            menuItemCalculateElevations.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateElevations.Text = Localization.GetString("menuItemCalculateElevations");

            this.GridContextMenu.Items.Insert(index, this.menuItemCalculateElevations);
            #endregion menu item - calculate shared point location of levels
        }
        #endregion menuItemCalculateElevations

        /// <summary>
        /// Explodes the selected walls through CommandRunner, then rebuilds the browser's element
        /// list and runs a heavy refresh.
        /// </summary>
        private void menuItemExplodeWall_Click(object sender, EventArgs e)
        {
            CommandRunner runner = new CommandRunner(_commandData);
            List<Element> selectedElements = this._elementBrowser.GetSelectedElements();
            runner.Explode(selectedElements);

            #region new element info created in new documents

            List<ElementInfoCS> allElements = new List<ElementInfoCS>();

            // After exploding, the browser's list is rebuilt from the walls of every document
            // GetAllDocuments returns. Walls from a document whose path differs from the active
            // one are marked read-only.
            List<Document> allUiDocuments = DocumentManager.GetAllDocuments(_commandData.Application.ActiveUIDocument.Document);

            foreach (Document doc in allUiDocuments)
            {
                FilteredElementCollector collectorAll = new FilteredElementCollector(doc);
                foreach (Element element in collectorAll.OfCategory(BuiltInCategory.OST_Walls).WhereElementIsNotElementType())
                {
                    ElementInfoCS eInfo = new ElementInfoCS(element, true);
                    if (_commandData.Application.ActiveUIDocument.Document.PathName != doc.PathName)
                    {
                        eInfo.ReadOnly = true;
                    }
                    allElements.Add(eInfo); //added here the new elements
                }
            }
            _elementBrowser.SetAllElememts(allElements); 
            #endregion new element info created in new documents

            // A heavy refresh follows, since the browser's element list was replaced as a whole.
            _elementBrowser.RefreshDataHEAVY(true);
        }

        /// <summary>
        /// Copies host element marks into a text parameter chosen from the grid and, only when the
        /// copy reports success, registers and refreshes that parameter.
        /// </summary>
        private void menuItemCopyHostElementMark_Click(object sender, EventArgs e)
        {
            string parameterName = null; List<Element> listOfObjectsSelected = null;
            DataGridView dgv = _elementBrowser.bidBrowser.DataGridView;
            bool multipleParameterValues = false;
            Category dataGridCategory = null;
            if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out multipleParameterValues, ref dataGridCategory, ref parameterName, ref listOfObjectsSelected, ref dgv, _commandData.Application.ActiveUIDocument.Document, StorageType.String))
            {
                if (multipleParameterValues)
                {
                    parameterName = InstaceTextParametersGetter.GetParameter(_commandData.Application.ActiveUIDocument.Document, dataGridCategory, "", ParameterType.Text, "", 0, 0);
                }


                if (string.IsNullOrWhiteSpace(parameterName)) { return; }

                if (listOfObjectsSelected.Count == 0)
                {
                    listOfObjectsSelected = _elementBrowser.GetSelectedElementsCategory(dataGridCategory.Id.IntegerValue);
                }

                if (listOfObjectsSelected.Count == 1)
                {
                    listOfObjectsSelected = _elementBrowser.GetAllElementsAsElementsForCategory(dataGridCategory.Id.IntegerValue);
                }



                if (CopyHostElementMarkCommand.CopyHostElementMark(parameterName, listOfObjectsSelected))
                {
                    // add parameter name to allParameters
                    _elementBrowser.AddToAllParametersIfNeeded(parameterName, listOfObjectsSelected);

                    // add parameter name to selectedParameters
                    _elementBrowser.AddToSelectedParameters(parameterName);

                    // refresh bid browser
                    _elementBrowser.RefreshDataLIGHT(parameterName, null, true);
                }
            }
        }

        /// <summary>
        /// Shows or hides the coordinates parent and all six children together.
        /// </summary>
        private void SetRecalculateSharedCoordinatesMenu(bool visible)
        {
            this.menuItemCalculateCoordinates.Visible = visible;
            this.menuItemCalculateCoordinatesSharedByStartPoint.Visible = visible;
            this.menuItemCalculateCoordinatesSharedByMiddlePoint.Visible = visible;
            this.menuItemCalculateCoordinatesSharedByEndPoint.Visible = visible;
            this.menuItemCalculateCoordinatesProjectByStartPoint.Visible = visible;
            this.menuItemCalculateCoordinatesProjectByMiddlePoint.Visible = visible;
            this.menuItemCalculateCoordinatesProjectByEndPoint.Visible = visible;
        }

        /// <summary>
        /// Shows or hides the elevations parent and all four children together.
        /// </summary>
        private void SetCalculateElevationsMenu(bool visible)
        {
            this.menuItemCalculateElevations.Visible = visible;
            this.menuItemCalculateElevationsProjectTop.Visible = visible;
            this.menuItemCalculateElevationsProjectBottom.Visible = visible;
            this.menuItemCalculateElevationsSharedTop.Visible = visible;
            this.menuItemCalculateElevationsSharedBottom.Visible = visible;
        }
        private void menuItemCalculateElevationsProjectTop_Click(object sender, EventArgs e)
        {
            this.RecalculateElevations("PT");
        }
        private void menuItemCalculateElevationsProjectBottom_Click(object sender, EventArgs e)
        {
            this.RecalculateElevations("PB");
        }
        /// <summary>
        /// Shared path for the four elevation items, which pass PT, PB, T or B. Unlike the
        /// text-based commands, the grid helper is asked for a Length parameter, and the prompt for
        /// a new target is a Length parameter too.
        /// </summary>
        private void RecalculateElevations(string code)
        {
            string parameterName = null; List<Element> listOfObjectsSelected = null;
            DataGridView dgv = _elementBrowser.bidBrowser.DataGridView;
            bool multipleParameterValues = false;
            Category dataGridCategory = null;
            if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(
                out multipleParameterValues, ref dataGridCategory, ref parameterName, ref listOfObjectsSelected, ref dgv, _commandData.Application.ActiveUIDocument.Document, ParameterType.Length))
            {
                if (multipleParameterValues)
                {
                    parameterName = InstaceTextParametersGetter.GetParameter(_commandData.Application.ActiveUIDocument.Document, dataGridCategory, "", ParameterType.Length, "", 0, 0);
                }


                if (string.IsNullOrWhiteSpace(parameterName)) { return; }

                if (listOfObjectsSelected.Count == 0)
                {
                    listOfObjectsSelected = _elementBrowser.GetSelectedElementsCategory(dataGridCategory.Id.IntegerValue);
                }

                if (listOfObjectsSelected.Count == 1)
                {
                    listOfObjectsSelected = _elementBrowser.GetAllElementsAsElementsForCategory(dataGridCategory.Id.IntegerValue);
                }


                CalculateElevations.CalculateElevationss(code, listOfObjectsSelected, parameterName, _commandData);

                // add parameter name to allParameters
                _elementBrowser.AddToAllParametersIfNeeded(parameterName, listOfObjectsSelected);

                // add parameter name to selectedParameters
                _elementBrowser.AddToSelectedParameters(parameterName);

                // refresh bid browser
                _elementBrowser.RefreshDataLIGHT(parameterName, null, true);
            }
        }
        private void menuItemCalculateElevationsSharedTop_Click(object sender, EventArgs e)
        {
            this.RecalculateElevations("T");
        }
        private void menuItemCalculateElevationsSharedBottom_Click(object sender, EventArgs e)
        {
            this.RecalculateElevations("B");
        }
        private void menuItemCalculateCoordinatesSharedByStartPoint_Click(object sender, EventArgs e)
        {
            this.CalculateCoordinates(Modify2MenuCommands.CalculateCoordinates.CurveCalculationtype.SharedStartPoint);
        }
        private void menuItemCalculateCoordinatesSharedByMiddlePoint_Click(object sender, EventArgs e)
        {
            this.CalculateCoordinates(Modify2MenuCommands.CalculateCoordinates.CurveCalculationtype.SharedMiddlePoint);
        }
        private void menuItemCalculateCoordinatesSharedByEndPoint_Click(object sender, EventArgs e)
        {
            this.CalculateCoordinates(Modify2MenuCommands.CalculateCoordinates.CurveCalculationtype.SharedEndPoint);
        }
        private void menuItemCalculateCoordinatesProjectByStartPoint_Click(object sender, EventArgs e)
        {
            this.CalculateCoordinates(Modify2MenuCommands.CalculateCoordinates.CurveCalculationtype.ProjectStartPoint);
        }
        private void menuItemCalculateCoordinatesProjectByMiddlePoint_Click(object sender, EventArgs e)
        {
            this.CalculateCoordinates(Modify2MenuCommands.CalculateCoordinates.CurveCalculationtype.ProjectMiddlePoint);
        }
        private void menuItemCalculateCoordinatesProjectByEndPoint_Click(object sender, EventArgs e)
        {
            this.CalculateCoordinates(Modify2MenuCommands.CalculateCoordinates.CurveCalculationtype.ProjectEndPoint);
        }
        private void menuItemSetFramingLocationMarkStart_Click(object sender, EventArgs e)
        {
            this.SetFramingLocationMarkClick(StructuralFramingGrids.LocationMarkType.StartLocationMark);
        }
        private void menuItemSetFramingLocationMark_Click(object sender, EventArgs e)
        {
            this.SetFramingLocationMarkClick(StructuralFramingGrids.LocationMarkType.LocationMark);
        }
        private void menuItemSetFramingLocationMarkEnd_Click(object sender, EventArgs e)
        {
            this.SetFramingLocationMarkClick(StructuralFramingGrids.LocationMarkType.EndLocationMark);
        }
        /// <summary>
        /// Writes framing location marks of the given type into a text parameter chosen from the
        /// grid, with the same empty and one-element widening as the other text commands.
        /// </summary>
        private void SetFramingLocationMarkClick(StructuralFramingGrids.LocationMarkType locationMarkType)
        {
            string parameterName = null; List<Element> listOfObjectsSelected = null;
            DataGridView dgv = _elementBrowser.bidBrowser.DataGridView;
            bool multipleParameterValues = false;
            Category dataGridCategory = null;
            if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out multipleParameterValues, ref dataGridCategory, ref parameterName, ref listOfObjectsSelected, ref dgv, _commandData.Application.ActiveUIDocument.Document, StorageType.String))
            {
                if (multipleParameterValues)
                {
                    parameterName = InstaceTextParametersGetter.GetParameter(_commandData.Application.ActiveUIDocument.Document, dataGridCategory, "", ParameterType.Text, "", 0, 0);
                }


                if (string.IsNullOrWhiteSpace(parameterName)) { return; }

                if (listOfObjectsSelected.Count == 0)
                {
                    listOfObjectsSelected = _elementBrowser.GetSelectedElementsCategory(dataGridCategory.Id.IntegerValue);
                }

                if (listOfObjectsSelected.Count == 1)
                {
                    listOfObjectsSelected = _elementBrowser.GetAllElementsAsElementsForCategory(dataGridCategory.Id.IntegerValue);
                }


                StructuralFramingGrids _structuralFramingGrids = new StructuralFramingGrids(_commandData);
                _structuralFramingGrids.SetLocationMarks(listOfObjectsSelected, parameterName, locationMarkType);

                // add parameter name to allParameters
                _elementBrowser.AddToAllParametersIfNeeded(parameterName, listOfObjectsSelected);

                // add parameter name to selectedParameters
                _elementBrowser.AddToSelectedParameters(parameterName);

                // refresh bid browser
                _elementBrowser.RefreshDataLIGHT(parameterName, null, true);
            }
        }
        /// <summary>
        /// Writes computed coordinate text into the chosen parameter of each element, using the
        /// point type of the clicked item. Only parameters whose definition type is Text are
        /// written; others are skipped without notice.
        /// </summary>
        private void CalculateCoordinates(Modify2MenuCommands.CalculateCoordinates.CurveCalculationtype pointType)
        {
            string parameterName = null; List<Element> listOfObjectsSelected = null;
            DataGridView dgv = _elementBrowser.bidBrowser.DataGridView;
            bool multipleParameterValues = false;
            Category dataGridCategory = null;
            if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out multipleParameterValues, ref dataGridCategory, ref parameterName, ref listOfObjectsSelected, ref dgv, _commandData.Application.ActiveUIDocument.Document, StorageType.String))
            {
                if (multipleParameterValues)
                {
                    parameterName = InstaceTextParametersGetter.GetParameter(_commandData.Application.ActiveUIDocument.Document, dataGridCategory, "", ParameterType.Text, "", 0, 0);
                }


                if (string.IsNullOrWhiteSpace(parameterName)) { return; }

                if (listOfObjectsSelected.Count == 0)
                {
                    listOfObjectsSelected = _elementBrowser.GetSelectedElementsCategory(dataGridCategory.Id.IntegerValue);
                }

                if (listOfObjectsSelected.Count == 1)
                {
                    listOfObjectsSelected = _elementBrowser.GetAllElementsAsElementsForCategory(dataGridCategory.Id.IntegerValue);
                }


                Modify2MenuCommands.CalculateCoordinates clcGrd = new Modify2MenuCommands.CalculateCoordinates(_commandData, true);

                foreach (Element elGrid in listOfObjectsSelected)
                {
                    Parameter param = elGrid.get_Parameter(parameterName);
                    if (param != null && param.Definition.ParameterType == ParameterType.Text)
                    {
                        string gridValue = clcGrd.CalculateCoordinatess(elGrid, pointType);

                        param.Set(gridValue);
                    }
                }

                Dictionary<string, PelreLia.Revit.BID.LorroZo.Utilities.SharedParameters.Definition> creationParameterNames = new Dictionary<string, PelreLia.Revit.BID.LorroZo.Utilities.SharedParameters.Definition>();

                PelreLia.Revit.BID.LorroZo.Utilities.SharedParameters.CreateSharedParametersNew(_commandData.Application.ActiveUIDocument.Document, InstaceTextParametersGetter.tools4RevitSharedFile, "", creationParameterNames, false, true);

                // add parameter name to allParameters
                _elementBrowser.AddToAllParametersIfNeeded(parameterName, listOfObjectsSelected);

                // add parameter name to selectedParameters
                _elementBrowser.AddToSelectedParameters(parameterName);

                // refresh bid browser
                _elementBrowser.RefreshDataLIGHT(parameterName, null, true);
            }
        }
        /// <summary>
        /// Opens the family browser on the Windows category to replace the selected elements. Which
        /// controller callback and which family filter are used depends on whether every selected
        /// element is a skylight.
        /// </summary>
        private void ReplaceWindowClick(object sender, EventArgs e)
        {
            List<Element> selectedElements = this._elementBrowser.GetSelectedElements();
            List<int> selectedIds = EPUtils.GetElementIds(selectedElements);

            ElementId catId = new ElementId(BuiltInCategory.OST_Windows);

            System.Windows.Forms.Form formBackground = new System.Windows.Forms.Form();
            CategoryBrowserForm catForm = new CategoryBrowserForm(null);

            // If every selected id is a skylight, the picker replaces with skylights and lists
            // only families whose CASEWORK_TOP_TREAD_WIDTH integer equals
            // SkylightCenterLocation.Horizontal. Otherwise it replaces with windows and excludes
            // exactly those families.
            if (CategoryBrowserController.isAllSelectedSkylights(selectedIds, _elementBrowser.commandData))
            {
                #region skylight brach
                CategoryBrowserController controller = new CategoryBrowserController();
                controller.Initialize(_elementBrowser.commandData, catId, selectedIds, formBackground);

                catForm.buttonOkCallBack(new EventHandler(controller.replaceWithSkylightCall));
                catForm.cbKeepOldDimensionsCallBack(controller.cbKeepOldDimensionsCheckedChanged);
                catForm.Initialize(_elementBrowser.commandData, catId, selectedIds, formBackground, controller);
                catForm.IncludeOnlyCategoryFamilyHavingBuiltinParameter(catId, BuiltInParameter.CASEWORK_TOP_TREAD_WIDTH, StorageType.Integer, (int)SkylightCenterLocation.Horizontal);
                #endregion skylight branch
            }
            else
            {
                #region window branch
                CategoryBrowserController controller = new CategoryBrowserController();
                controller.Initialize(_elementBrowser.commandData, catId, selectedIds, formBackground);

                catForm.buttonOkCallBack(new EventHandler(controller.replaceWithWindowCall));
                catForm.cbKeepOldDimensionsCallBack(controller.cbKeepOldDimensionsCheckedChanged);
                catForm.Initialize(_elementBrowser.commandData, catId, selectedIds, formBackground, controller);
                catForm.buttonTypeNameConfigurationVisible(true);

                catForm.ExcludeCategoryFamilyHavingBuiltinParameter(catId, BuiltInParameter.CASEWORK_TOP_TREAD_WIDTH, StorageType.Integer, (int)SkylightCenterLocation.Horizontal);
                #endregion window branch
            }

            catForm.SetFormCaption(Localization.GetString("menuItemReplaceWindow"));
            catForm.ShowDialog();
        }

        /// <summary>
        /// The active-document check skips null elements, but the category checks below dereference
        /// each element. A selection whose first element is a window is decided by the skylight
        /// helpers; any other selection needs every element to be a window.
        /// </summary>
        public bool SetReplaceWindowVisible(List<Element> selectedElements, ExternalCommandData commandData)
        {
            int windowId = (int)BuiltInCategory.OST_Windows;
            int allCatSelElem = 0;

            int selectedElementsCount = selectedElements.Count;

            foreach (Element element in selectedElements)
            {
                // do not execute command for not activeUi document elements
                if (element != null && !DocumentManager.IsActiveUIDocument(commandData.Application, element.Document))
                {
                    return false;
                }
            }
            
            // Only the first element's category is checked in this branch; an empty list goes to
            // the other branch.
            if (selectedElements.Count > 0 && selectedElements[0].Category.Id.IntegerValue == windowId)
            {
                List<int> selectedIds = EPUtils.GetElementIds(selectedElements);

                // A mix of at least one skylight and one window hides the item; all skylights, or
                // windows without skylights, show it.
                if (CategoryBrowserController.isAtLeastOneSkylightAndOneWindow(selectedIds, _commandData))
                {
                    #region atLeastOneSkylightAndOneWindow
                    return false;
                    #endregion atLeastOneSkylightAndOneWindow
                }
                else if (CategoryBrowserController.isAllSelectedSkylights(selectedIds, _commandData))
                {
                    #region isAllSelectedSkylights
                    return true;
                    #endregion isAllSelectedSkylights
                }
                else
                {
                    #region is window
                    return true;
                    #endregion is window
                }
            }
            else
            {
                foreach (var element in selectedElements)
                {
                    if (element.Category == null)
                    {
                        return false;
                    }

                    if (element.Category.Id.IntegerValue == windowId)
                    {
                        allCatSelElem = allCatSelElem + 1;
                    }
                }

                if (allCatSelElem == selectedElements.Count && allCatSelElem != 0 )
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True only when every element is from the active document, has a category, and that
        /// category is Doors. An empty list gives false.
        /// </summary>
        public bool SetReplaceDoorVisible(List<Element> selectedElements, ExternalCommandData commandData)
        {
            int selectedElementsCount = selectedElements.Count;
            int doorId = (int)BuiltInCategory.OST_Doors;
            int allCatSelElem = 0;
            foreach (var element in selectedElements)
            {
                // do not execute command for not activeUi document elements
                if (!DocumentManager.IsActiveUIDocument(commandData.Application, element.Document))
                {
                    return false;
                }

                if (element.Category == null)
                {
                    return false;
                }

                if (element.Category.Id.IntegerValue == doorId)
                {
                    allCatSelElem = allCatSelElem + 1;
                }
            }

            if (allCatSelElem == selectedElements.Count && allCatSelElem != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens the family browser on the Doors category with the keep-old-dimensions box shown.
        /// The replacement itself runs in the controller's replaceWithDoorCall when OK is pressed.
        /// </summary>
        private void ReplaceDoorClick(object sender, EventArgs e)
        {
            List<Element> selectedElements = this._elementBrowser.GetSelectedElements();
            List<int> selectedIds = EPUtils.GetElementIds(selectedElements);

            ElementId catId = new ElementId(BuiltInCategory.OST_Doors);

            System.Windows.Forms.Form formBackground = new System.Windows.Forms.Form();
            CategoryBrowserForm catForm = new CategoryBrowserForm(null);
            CategoryBrowserController controller = new CategoryBrowserController();
            controller.Initialize(_commandData, catId, selectedIds, formBackground);

            catForm.buttonOkCallBack(new EventHandler(controller.replaceWithDoorCall));
            catForm.cbKeepOldDimensionsCallBack(controller.cbKeepOldDimensionsCheckedChanged);
            catForm.Initialize(_commandData, catId, selectedIds, formBackground, controller);
            catForm.ShowKeepOldDimensionsCheckBox(true);
            catForm.buttonTypeNameConfigurationVisible(true);

            catForm.SetFormCaption(Localization.GetString("menuItemReplaceDoor"));
            catForm.ShowDialog();
        }

        /// <summary>
        /// Opens the window family browser for the selected curtain walls;
        /// replaceCurtainWallWithWindowCall does the replacement on OK, and families matching the
        /// skylight parameter value are excluded as in the window branch.
        /// </summary>
        private void ReplaceCurtainWallClick(object sender, EventArgs e)
        {
            List<Element> selectedElements = this._elementBrowser.GetSelectedElements();
            List<int> selectedIds = EPUtils.GetElementIds(selectedElements);

            ElementId catId = new ElementId(BuiltInCategory.OST_Windows);

            System.Windows.Forms.Form formBackground = new System.Windows.Forms.Form();
            CategoryBrowserForm catForm = new CategoryBrowserForm(null);
            CategoryBrowserController controller = new CategoryBrowserController();
            controller.Initialize(_commandData, catId, selectedIds, formBackground);

            catForm.buttonOkCallBack(new EventHandler(controller.replaceCurtainWallWithWindowCall));
            catForm.cbKeepOldDimensionsCallBack(controller.cbKeepOldDimensionsCheckedChanged);
            catForm.Initialize(_commandData, catId, selectedIds, formBackground, controller);

            catForm.ExcludeCategoryFamilyHavingBuiltinParameter(catId, BuiltInParameter.CASEWORK_TOP_TREAD_WIDTH, StorageType.Integer, (int)SkylightCenterLocation.Horizontal);
            catForm.ShowKeepOldDimensionsCheckBox(true);
            catForm.buttonTypeNameConfigurationVisible(true);

            catForm.SetFormCaption(Localization.GetString("menuItemReplaceCurtainWallWithWindow"));
            catForm.ShowDialog();
        }

        #endregion
    }
}
