/*
 * Lets the user pick a duct, pipe, cable tray or placeholder in the model, walks the connected
 * system into a SystemTreeElement tree, and then shows the element form, sets design points, or
 * selects the tree's elements in the model. ShowSelectedElementsSystem drives the whole flow. If
 * the picked curve has any connector with a non-bidirectional flow direction, the tree is built by
 * flow direction; otherwise it is built from the connector nearest the pick point, which
 * GetNearestConnectorToReferenceGlobalPoint chooses. The constructor flags and DesignPointMode
 * must be set before that call, because they decide which path runs and which tree nodes
 * SelectElementsFromBuildTreeInModel keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using PelreLia.Revit.BID.LorroZo.Common.SelectionFilter;
using System.Windows.Forms;
using Ac.Mui;
using Ac.Gui.Forms;
using ElementCategoryFilter = PelreLia.Revit.BID.LorroZo.Common.SelectionFilter.ElementCategoryFilter;


namespace PelreLia.Revit.BID.LorroZo.MEP.SystemElementsWalker
{
    public class SystemElementsWalkerManager
    {
        #region Свойства и переменные

        /// <summary>
        /// Used for the first pick in ShowSelectedElementsSystem and built in the constructor from
        /// the same seven categories as predefinedCategoryIds, so the picker and the later category
        /// check accept the same elements.
        /// </summary>
        private ElementCategoryFilter selectionFilter;
        /// <summary>
        /// Read when design-point elements are selected; it comes from the constructor or is
        /// overwritten by a non-null commandData passed to ShowSelectedElementsSystem.
        /// </summary>
        private ExternalCommandData _commandData;
        /// <summary>
        /// When true, no form is shown: the tree's elements replace the current model selection.
        /// </summary>
        private bool SelectOnlyInModel;
        /// <summary>
        /// When true, leaf tree nodes whose category is in predefinedSystemEndCategories are left
        /// out of the model selection.
        /// </summary>
        private bool omitEnds;
        /// <summary>
        /// When true, nodes of the seven curve categories are left out of the model selection, so
        /// only the other elements of the walk remain.
        /// </summary>
        private bool justEnds;

        /// <summary>
        /// Passed to BuildLineTree and to the form; when the form path runs, it switches from
        /// showing the element list to computing design points and selecting their elements.
        /// </summary>
        public bool DesignPointMode;

        /// <summary>
        ///  Стандартный список категорий систем
        ///  -2008130 - OST_CableTray
        ///  -2008000 - OST_DuctCurves
        ///  -2008044 - OST_PipeCurves
        ///  -2008020 - OST_FlexDuctCurves
        ///  -2008050 - OST_FlexPipeCurves
        ///  -2008160 - OST_PlaceHolderDucts
        ///  -2008161 - OST_PlaceHolderPipes
        /// </summary>
        private HashSet<int> predefinedCategoryIds = new HashSet<int>();

        /// <summary>
        /// Стандартный список категорий элементов, являющихся окончаниями систем
        /// -2008013 - OST_DuctTerminal
        /// -2001140 - OST_MechanicalEquipment
        /// -2008016 - OST_DuctAccessory
        /// -2008055 - OST_PipeAccessory
        /// -2001160 - OST_PlumbingFixtures
        /// -2008099 - OST_Sprinklers
        /// </summary>
        private HashSet<int> predefinedSystemEndCategories = new HashSet<int>();



        #endregion


        #region Конструкторы

        /// <summary>
        /// Базовый конструктор класса
        /// </summary>
        public SystemElementsWalkerManager()
        {
            //initializing predefined system category Ids
            predefinedCategoryIds = new HashSet<int>();
            // Each id added here has a BuiltInCategory in the selectionFilter list below; if a
            // category is added to one list and not the other, the picker and the category check
            // in ShowSelectedElementsSystem disagree.
            predefinedCategoryIds.Add(-2008130);
            predefinedCategoryIds.Add(-2008000);
            predefinedCategoryIds.Add(-2008044);
            predefinedCategoryIds.Add(-2008020);
            predefinedCategoryIds.Add(-2008050);
            predefinedCategoryIds.Add(-2008160);
            predefinedCategoryIds.Add(-2008161);


            //Initializing predefined system end category Ids
            predefinedSystemEndCategories = new HashSet<int>();
            // Only SelectElementsFromBuildTreeInModel reads this set, and only when omitEnds is
            // true.
            predefinedSystemEndCategories.Add(-2008013);     
            predefinedSystemEndCategories.Add(-2001140);     
            predefinedSystemEndCategories.Add(-2008016);     
            predefinedSystemEndCategories.Add(-2008055);     
            predefinedSystemEndCategories.Add(-2001160);     
            predefinedSystemEndCategories.Add(-2008099);

            //Initializing Element Filter
            selectionFilter = new ElementCategoryFilter(new Autodesk.Revit.DB.BuiltInCategory[]
                                                                 { Autodesk.Revit.DB.BuiltInCategory.OST_CableTray, 
                                                                   Autodesk.Revit.DB.BuiltInCategory.OST_DuctCurves, 
                                                                   Autodesk.Revit.DB.BuiltInCategory.OST_PipeCurves,
                                                                   Autodesk.Revit.DB.BuiltInCategory.OST_FlexDuctCurves,
                                                                   Autodesk.Revit.DB.BuiltInCategory.OST_FlexPipeCurves,
                                                                   Autodesk.Revit.DB.BuiltInCategory.OST_PlaceHolderDucts,
                                                                   Autodesk.Revit.DB.BuiltInCategory.OST_PlaceHolderPipes}, false);
        }


        /// <summary>
        /// Перегруженный конструктор класса.
        /// </summary>
        /// <param name="selectOnlyInModel">Bool - флаг, Если TRUE - то выделялись только соответсвующие системе элементы без отображения формы. 
        /// Если false - отображается форма с перечислением элементов</param>
        /// <param name="omitEnds">Bool - флаг, если TRUE - то элементы окончаний систем исключаются из выборки</param>
        /// <param name="justEnds">Bool - флаг, если TRUE - то выделяются только элементы окончаний систем без их соединений и систем в которые они входят</param>
        public SystemElementsWalkerManager(bool selectOnlyInModel, bool omitEnds = false, bool justEnds = false)
            : this()
        {
            // omitEnds and justEnds only affect the select-only path, because only that path calls
            // SelectElementsFromBuildTreeInModel.
            this.SelectOnlyInModel = selectOnlyInModel;
            this.omitEnds = omitEnds;
            this.justEnds = justEnds;
        }


        /// <summary>
        /// omitEnds and justEnds stay false here, so the select-only path keeps every element of
        /// the tree.
        /// </summary>
        public SystemElementsWalkerManager(bool selectOnlyInModel, ExternalCommandData commandData)
            : this()
        {
            this.SelectOnlyInModel = selectOnlyInModel;
            this._commandData = commandData;
        }
        #endregion
        #region Методы


        /// <summary>
        /// Returns OK only when the user confirms the element form or the design-point message box,
        /// or in the connector path when the message-box step throws. It returns Cancel when the
        /// pick is cancelled or either dialog is declined, after the select-only path, and after
        /// exceptions caught by the outer handlers. The pick loop reads the active document through
        /// commandData.
        /// </summary>
        public DialogResult ShowSelectedElementsSystem(ExternalCommandData commandData, string transactionName = "System Element Walker")
        {
            if (commandData != null)
            {
                _commandData = commandData;
                // The localized strings replace the defaults so that the substring match on the
                // flow-direction parameter value further down works against Russian parameter
                // values.
                if (commandData.Application.Application.Language == Autodesk.Revit.ApplicationServices.LanguageType.Russian)
                {
                    SystemGlobalParameters.supplyDirection = "Приточная";
                    SystemGlobalParameters.returnDirection = "Обратная";
                }
                // Clears the current selection so that the walk's result replaces it instead of
                // being added to it; failures are ignored.
                try
                {
                 ((ElementSet)commandData.Application.ActiveUIDocument.Selection.Elements).Clear();
                }
                catch
                {
                }
            }




            Element element = null;
            Reference sourceRef = null;
            // Repeats until a pick returns an element in one of the seven system categories. A
            // null reference without cancellation, or a rejected element, leads to a new prompt;
            // only cancellation leaves early.
            while (true)
            {
                bool cancel = false;
                if (element == null)
                {
                    string promptMessage = Localization.GetString("messageSelectPipeDuct");
                    cancel = false;
                    sourceRef = PelreLia.Revit.BID.LorroZo.Utilities.SelectionUtils.PromptUserToSelectInModelReference(commandData, Autodesk.Revit.UI.Selection.ObjectType.Element,
                                    selectionFilter, promptMessage, ref cancel);
                    if (cancel)
                    {
                        return DialogResult.Cancel;
                    }
                    if (sourceRef != null)
                        element = commandData.Application.ActiveUIDocument.Document.GetElement(sourceRef);
                }
                // Rejects an element whose category is missing, whose category id is missing, or
                // whose id is not in predefinedCategoryIds. Resetting element to null makes the
                // next pass prompt again instead of reusing it.
                if (((element != null && element.Category != null && element.Category.Id != null && !predefinedCategoryIds.Contains(element.Category.Id.IntegerValue))
                    || (element != null && element.Category == null) || (element != null && element.Category != null && element.Category.Id == null)))
                {
                    element = null;
                }
                else
                    if (element != null)
                    break;
            }

            // Stays true for anything that is not an MEPCurve, for a curve with no connector
            // manager, for a curve whose connectors are all Bidirectional, and when reading
            // connectors throws. True sends the element to the connector-based loop below; false
            // sends it to the flow-direction walk.
            bool doNotToSelectPipesAndDutsCurves = true;
            if (element is MEPCurve)
            {
                try
                {
                    MEPCurve curve = (MEPCurve)element;
                    ConnectorManager manager = curve.ConnectorManager;
                    if (manager != null)
                    {
                        foreach (Connector conn in manager.Connectors)
                        {
                            // A single connector with Supply or Return direction is enough to
                            // select the flow-direction walk.
                            if (conn.Direction != FlowDirectionType.Bidirectional)
                            {
                                doNotToSelectPipesAndDutsCurves = false;
                                break;
                            }
                        }

                    }
                }
                catch
                {
                }

            }

            // The marquee progress stays up while the tree is built; each branch hides it before
            // any dialog or selection change.
            Ac.Gui.Forms.Progress.Show(Localization.GetString("globalCaptionProceedingData"), true);
            Ac.Gui.Forms.Progress.ProgressMargue();

            if (!doNotToSelectPipesAndDutsCurves)
            {
                // Supply is the default. Return is chosen only when the flow-direction parameter
                // value contains the current returnDirection text, for example a value containing
                // "Обратная" when the Revit UI is Russian.
                TreeWalkDirection.Direction direction = TreeWalkDirection.Direction.Supply;
                if (element != null)
                {
                    Parameter param = element.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM);
                    if (param != null)
                    {
                        if (param.AsString().IndexOf(SystemGlobalParameters.returnDirection) >= 0)
                        {
                            direction = TreeWalkDirection.Direction.Return;
                        }
                    }
                }
                try
                {
                    // Unlike the connector path, this SystemManager is given commandData and
                    // builds the tree from a flow direction, not from a start connector.
                    SystemManager systemManager = new SystemManager(commandData);
                    SystemTreeElement ste = systemManager.BuildLineTree(element, direction, SelectOnlyInModel, DesignPointMode);

                    if (!this.SelectOnlyInModel)
                    {
                        // The flow-direction parameter is absent on pipes and cable trays; an
                        // empty string is passed then. An exception is caught by the outer catch,
                        // which hides progress and falls through to return Cancel.
                        SystemElementsForm systemElementsForm = new SystemElementsForm(commandData, false, element.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM) != null ? element.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM).AsString() : string.Empty);
                        systemElementsForm.DesignPointMode = DesignPointMode;

                       

                        // The fixture summary is attached to ste before CalculateFixtureElements
                        // and SetDesignPoints receive ste, and SetDesignPoints fills the list that
                        // is selected next.
                        if (DesignPointMode)
                        {
                            // Вычисляем используемые в иерархии приборы
                            PipeFixtureInformation pfi = new PipeFixtureInformation();
                            pfi = systemElementsForm.CalculateTreeFixtures(ste, pfi);
                            ste.PipeFixtureInformation = pfi;

                            // Вычисляем и созведаем списки элементов по категориям приборов
                            systemElementsForm.CalculateFixtureElements(ste);
                            List<Element> elementsForDesignPoints = new List<Element>();
                            systemElementsForm.SetDesignPoints(ste, ref elementsForDesignPoints);

                            // The model selection is replaced only when design points produced
                            // elements; otherwise the selection cleared at entry stays empty.
                            if (elementsForDesignPoints != null && elementsForDesignPoints.Count > 0)
                            {
                                ((ElementSet)_commandData.Application.ActiveUIDocument.Selection.Elements).Clear();

                                PelreLia.Revit.BID.LorroZo.Utilities.SelectionUtils.SelectElementsInDocument(_commandData.Application.ActiveUIDocument, elementsForDesignPoints);
                            }

                            if (Ac.Gui.Forms.Progress.IsShown)
                            {
                                Ac.Gui.Forms.Progress.Hide(true);
                            }


                            // The message shows how many elements received design points. If this
                            // block throws, execution leaves it; because DesignPointMode is set,
                            // the next block is skipped, the outer try ends, and the method
                            // returns Cancel.
                            try
                            {
                                string str = Localization.GetString("messageSetDesignPoints");
                                int nEl = elementsForDesignPoints.Count;
                                if (MessageBox.Show(string.Format(str, nEl.ToString()), Common.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                                {
                                    return DialogResult.OK;
                                }
                                return DialogResult.Cancel;
                            }
                            catch
                            {
                            }

                        }

                        // This is the normal list view: the form is filled from the tree, the
                        // progress is hidden, and the modal dialog's result becomes the return
                        // value.
                        if (!DesignPointMode)
                        {
                            systemElementsForm.Init(ste);
                            Ac.Gui.Forms.Progress.Hide(true);

                            systemElementsForm.ShowDialog();
                            if (systemElementsForm.DialogResult == DialogResult.OK)
                            {
                                return DialogResult.OK;
                            }
                            return DialogResult.Cancel;
                        }

                    }
                    else
                    {
                        ((ElementSet)commandData.Application.ActiveUIDocument.Selection.Elements).Clear();
                        // Select-only mode builds a new set from the tree and assigns it only when
                        // it is non-empty; assignment errors are ignored. There is no return here,
                        // so the method reaches its final return and the caller gets Cancel.
                        SelElementSet newSelectedElementSet = SelElementSet.Create();
                        this.SelectElementsFromBuildTreeInModel(ste, ref newSelectedElementSet);

                        if (newSelectedElementSet != null && ((ElementSet)newSelectedElementSet).Size > 0)
                        {
                            try
                            {
                                commandData.Application.ActiveUIDocument.Selection.Elements = newSelectedElementSet;
                            }
                            catch
                            {
                            }
                        }
                    }


                }
                catch
                {
                    // Any exception while building or showing the tree hides the progress; because
                    // the flag is false, the loop below is skipped and the method returns Cancel.
                    Ac.Gui.Forms.Progress.Hide(true);
                }
            }
            // On the first pass, sourceRef and element still hold the pick from the first loop, so
            // the user is not prompted again. A rejected element clears sourceRef, and the next
            // pass prompts with the narrower filter below.
            while (doNotToSelectPipesAndDutsCurves)
            {
                try
                {

                    if (sourceRef == null)
                    {
                        if (Ac.Gui.Forms.Progress.IsShown)
                        {
                            Ac.Gui.Forms.Progress.Hide(true);
                        }
                        element = null;
                        // This filter omits the two placeholder categories, so re-prompts here
                        // accept only real or flexible ducts, pipes and cable trays.
                        ElementCategoryFilter ductPipeOrTraySelectionFilter = new ElementCategoryFilter(new Autodesk.Revit.DB.BuiltInCategory[]
                                                                 { Autodesk.Revit.DB.BuiltInCategory.OST_CableTray, 
                                                                   Autodesk.Revit.DB.BuiltInCategory.OST_DuctCurves, 
                                                                   Autodesk.Revit.DB.BuiltInCategory.OST_PipeCurves,
                                                                   Autodesk.Revit.DB.BuiltInCategory.OST_FlexDuctCurves,
                                                                   Autodesk.Revit.DB.BuiltInCategory.OST_FlexPipeCurves}, false);
                        string promptMessage = Localization.GetString("messageSelectPipeDuct");
                        bool cancel = false;
                        sourceRef = PelreLia.Revit.BID.LorroZo.Utilities.SelectionUtils.PromptUserToSelectInModelReference(commandData, Autodesk.Revit.UI.Selection.ObjectType.Element,
                                        ductPipeOrTraySelectionFilter, promptMessage, ref cancel);
                        if (cancel)
                        {
                            return DialogResult.Cancel;
                        }
                        if (sourceRef != null)
                            element = commandData.Application.ActiveUIDocument.Document.GetElement(sourceRef);
                    }
                    // This is the same category check as the first loop; a rejection clears both
                    // element and sourceRef so the next pass prompts.
                    if (((element != null && element.Category != null && element.Category.Id != null && !predefinedCategoryIds.Contains(element.Category.Id.IntegerValue))
                        || (element != null && element.Category == null) || (element != null && element.Category != null && element.Category.Id == null)))
                    {
                        element = null;
                        sourceRef = null;
                        continue;
                    }
                    // Only an MEPCurve has the ConnectorManager that the connector lookup reads. A
                    // placeholder accepted by the first pick can still reach here, and it is
                    // re-prompted if it is not an MEPCurve.
                    if (element == null || (element != null && !(element is MEPCurve)))
                    {
                        element = null;
                        sourceRef = null;
                        continue;
                    }
                    Connector connector = null;
                    // Chooses the start connector from the reference's global point, with
                    // preference rules described on GetNearestConnectorToReferenceGlobalPoint.
                    connector = GetNearestConnectorToReferenceGlobalPoint(element, sourceRef, connector);

                    // Without a start connector the tree cannot be built, so the pick is discarded
                    // and the user is prompted again.
                    if (connector != null)
                    {
                        // Progress may have been hidden before a re-prompt, so it is shown again
                        // before the walk.
                        if (!Ac.Gui.Forms.Progress.IsShown)
                        {
                            Ac.Gui.Forms.Progress.Show(Localization.GetString("globalCaptionProceedingData"), true);
                            Ac.Gui.Forms.Progress.ProgressMargue();
                        }
                        // Here the tree is built from the chosen connector instead of from a flow
                        // direction, and SystemManager is created without commandData.
                        SystemManager systemManager = new SystemManager();
                        SystemTreeElement ste = systemManager.BuildLineTree(element, connector, SelectOnlyInModel, DesignPointMode);

                        if (!this.SelectOnlyInModel)
                        {
                            SystemElementsForm systemElementsForm = new SystemElementsForm(commandData, false, element.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM) != null ? element.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM).AsString() : string.Empty);
                            systemElementsForm.DesignPointMode = DesignPointMode;

                            


                            // These are the same design-point steps as in the flow-direction path,
                            // applied to the tree built from the connector.
                            if (DesignPointMode)
                            {
                                // Вычисляем используемые в иерархии приборы
                                PipeFixtureInformation pfi = new PipeFixtureInformation();
                                pfi = systemElementsForm.CalculateTreeFixtures(ste, pfi);
                                ste.PipeFixtureInformation = pfi;

                                // Вычисляем и созведаем списки элементов по категориям приборов
                                systemElementsForm.CalculateFixtureElements(ste);
                                List<Element> elementsForDesignPoints = new List<Element>();
                                systemElementsForm.SetDesignPoints(ste, ref elementsForDesignPoints);

                                if (elementsForDesignPoints != null && elementsForDesignPoints.Count > 0)
                                {
                                    ((ElementSet)_commandData.Application.ActiveUIDocument.Selection.Elements).Clear();

                                    PelreLia.Revit.BID.LorroZo.Utilities.SelectionUtils.SelectElementsInDocument(_commandData.Application.ActiveUIDocument, elementsForDesignPoints);
                                }

                                if (Ac.Gui.Forms.Progress.IsShown)
                                {
                                    Ac.Gui.Forms.Progress.Hide(true);
                                }


                                try
                                {
                                    string str = Localization.GetString("messageSetDesignPoints");
                                    int nEl = elementsForDesignPoints.Count;
                                    if (MessageBox.Show(string.Format(str, nEl.ToString()), Common.ConfigAppDomain.GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                                    {
                                        return DialogResult.OK;
                                    }
                                    return DialogResult.Cancel;
                                }
                                catch
                                {
                                }

                            }

                            if (!DesignPointMode)
                            {
                                systemElementsForm.Init(ste);
                                Ac.Gui.Forms.Progress.Hide(true);

                                systemElementsForm.ShowDialog();
                                if (systemElementsForm.DialogResult == DialogResult.OK)
                                {
                                    return DialogResult.OK;
                                }
                                return DialogResult.Cancel;
                            }
                            else
                            {
                                return DialogResult.OK;
                            }
                        }
                        else
                        {
                            ((ElementSet)commandData.Application.ActiveUIDocument.Selection.Elements).Clear();
                            SelElementSet newSelectedElementSet = SelElementSet.Create();
                            this.SelectElementsFromBuildTreeInModel(ste, ref newSelectedElementSet);

                            if (newSelectedElementSet != null && ((ElementSet)newSelectedElementSet).Size > 0)
                            {
                                try
                                {
                                    commandData.Application.ActiveUIDocument.Selection.Elements = newSelectedElementSet;
                                }
                                catch
                                {
                                }
                            }
                        }

                        // After a select-only run, the loop ends and the method returns Cancel at
                        // the bottom.
                        break;


                    }
                    else
                    {
                        // A null connector clears the reference, so the next pass prompts instead
                        // of reusing this pick.
                        sourceRef = null;
                        continue;
                    }
                }
                catch
                {
                    // Exceptions end the loop instead of prompting again, so a failing walk
                    // returns Cancel and does not repeat.
                    if (Ac.Gui.Forms.Progress.IsShown)
                    {
                        Ac.Gui.Forms.Progress.Hide(true);
                    }
                    break;
                }
            }
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Walks the tree depth first and adds each node's element unless omitEnds or justEnds
        /// excludes it. A node without an element adds nothing but its children are still visited.
        /// ste.Childs is enumerated unconditionally, so each node passed in must have a non-null
        /// Childs. Each call also hides the progress, which only has an effect on the first call.
        /// </summary>
        private void SelectElementsFromBuildTreeInModel(SystemTreeElement ste, ref SelElementSet newSelectedElementSet)
        {
            if (Ac.Gui.Forms.Progress.IsShown)
            {
                Ac.Gui.Forms.Progress.Hide(true);
            }
            bool SelectElement;
            if (ste.Element != null)
            {
                try
                {
                    SelectElement = true;

                    // Only leaves are candidates. For example, a duct terminal with no children is
                    // dropped, but mechanical equipment that has children in the tree is kept.
                    if (omitEnds && ste != null && ste.Element != null)
                    {
                        if (ste.Childs == null || (ste.Childs != null && ste.Childs.Count == 0))
                        {
                            if (ste.Element.Category != null && ste.Element.Category.Id != null && predefinedSystemEndCategories.Contains(ste.Element.Category.Id.IntegerValue))
                            {
                                SelectElement = false;
                            }
                        }
                    }


                    // The two flags are tested independently. With both set, curves are dropped
                    // and end-category leaves are dropped too, so only the elements matched by
                    // neither test are selected.
                    if (justEnds && ste != null && ste.Element != null && ste.Element.Category != null && ste.Element.Category.Id != null && predefinedCategoryIds.Contains(ste.Element.Category.Id.IntegerValue))

                    {
                        SelectElement = false;
                    }

                    // An exception while reading a node's category skips only that node; its
                    // children are still visited below.
                    if (SelectElement)
                    {
                        newSelectedElementSet.Add(ste.Element);
                    }

                }
                catch
                {

                }
            }
            foreach (SystemTreeElement s in ste.Childs)
            {
                SelectElementsFromBuildTreeInModel(s, ref newSelectedElementSet);
            }

        }

  


        /// <summary>
        /// Among the curve's connectors, the one closest to the reference's global point is found
        /// first. If that connector has at most one entry in AllRefs, the first connector with more
        /// than one entry is returned instead, if one exists. If the closest connector is not
        /// connected, the first connected one is preferred. For example, with origins 0.5 and 3.2
        /// from the pick, the 0.5 connector wins on distance; if its AllRefs size is 1 and the
        /// other's is 2, the other is returned.
        /// </summary>
        public static Connector GetNearestConnectorToReferenceGlobalPoint(Element eSystem, Reference r, Connector nearestConnector)
        {
    
            if (eSystem is MEPCurve)
            {
                try
                {
                    MEPCurve curve = (MEPCurve)eSystem;
                    ConnectorManager manager = curve.ConnectorManager;
                    // The comparison is strictly less, so when two connectors are equally distant
                    // the first one enumerated is kept.
                    double distance = double.MaxValue;
                    if (manager != null)
                    {
                        Connector conn = null;
                        foreach (Connector c in manager.Connectors)
                        {
                            double curDistance = c.Origin.DistanceTo(r.GlobalPoint);
                            if (curDistance < distance)
                            {
                                distance = curDistance;
                                conn = c;
                            }
                        }
                        if(conn != null)
                        {

                            // A missing, empty or single-entry AllRefs set sends the search to a
                            // connector with a larger AllRefs set.
                            if (conn.AllRefs == null || (conn.AllRefs != null && conn.AllRefs.Size == 0) || (conn.AllRefs != null && conn.AllRefs.Size == 1))
                            {
                                foreach (Connector c in manager.Connectors)
                                {
                                    if (c.AllRefs != null && c.AllRefs.Size > 1)
                                    {
                                        nearestConnector = c;
                                        break;
                                    }
                                }
                                // If no connector qualifies, the nearest one is returned. A
                                // non-null connector passed in by the caller is returned unchanged
                                // instead.
                                if (nearestConnector != null)
                                {
                                    return nearestConnector;
                                }
                                else
                                {
                                    nearestConnector = conn;
                                    return nearestConnector;
                                }
                                
                            }
                        }


                        // This runs only when the nearest connector has more than one entry in
                        // AllRefs; if it is not connected, the first connected connector takes its
                        // place.
                        if (conn != null && conn.IsConnected == false)
                        {
                            foreach (Connector c in manager.Connectors)
                            {
                                if (c.IsConnected)
                                {
                                    nearestConnector = c;
                                    break;
                                }
                            }
                            if (nearestConnector == null)
                            {
                                nearestConnector = conn;
                            }
                        }
                        else
                        {
                            nearestConnector = conn;
                        }

                    }

                    return nearestConnector;
                }
                catch
                {
                    // Any exception, including one while reading connector origins or the
                    // reference point, yields null; the caller then prompts for a new pick.
                    return null;
                }

            }
            // For anything that is not an MEPCurve, the caller's connector argument is returned as
            // given.
            return nearestConnector;
        }

        /// <summary>
        /// Returns the connector whose origin is closest to point, with ties going to the first
        /// connector enumerated. It returns null when the element is not an MEPCurve, has no
        /// connector manager, has no connectors, or when an exception occurs.
        /// </summary>
        public static Connector GetNearestConnectorToReferenceGlobalPoint(Element element, XYZ point)
        {
            Connector sc = null;
            if (element is MEPCurve)
            {
                try
                {
                    MEPCurve curve = (MEPCurve)element;
                    ConnectorManager manager = curve.ConnectorManager;
                    double distance = double.MaxValue;
                    if (manager != null)
                    {
                        foreach (Connector c in manager.Connectors)
                        {
                            double curDistance = c.Origin.DistanceTo(point);
                            if (curDistance < distance)
                            {
                                distance = curDistance;
                                sc = c;
                            }
                        }
                    }

                    return sc;
                }
                catch
                {
                    return null;
                }

            }
            return sc;
        }


        #endregion

        public static int FireRatingMaxValue = 18;
    }
}
