/*
 * Builds the right-click menus for the schematic canvas and keeps editor state in step with canvas
 * events. GetShapePopupMenu builds the menu for a selection and GetEditorPopupMenu builds the menu
 * for empty space. Both fill their menus from framework commands and from virtual hooks that
 * subclasses override, then refresh each top-level item's validity. The handlers attach or detach
 * editor and framework references as shapes come and go. They rebuild the shared edit-handle shape
 * m_globalHandles when the selection changes and set m_propertiesToDisplay from the selection. On
 * key release they end arrow-key moves or restore the rubber-band mode. GetMove turns one arrow
 * key into a move offset.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Gde.Schematic;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Gde.Common.Properties;
#endregion


namespace NorleNo.Gde.Common
{
    public partial class ValleRixEditor<Tdoc, Tmodel> : ValleRixSheetEditor<Tdoc, Tmodel>, ICyPasteHelperController, ICyZoomTarget
        where Tdoc : ValleRixDocument<Tmodel>
        where Tmodel : CySsModel
   {

        #region Context Menus

        /// <summary>
        /// Builds the menu for a right-click while shapes are selected; loc is in client
        /// coordinates. The top level gets edit commands, a zoom submenu and a shape submenu, then
        /// an optional Select submenu, an optional Align submenu, per-shape entries and finally the
        /// subclass hook.
        /// </summary>
        protected virtual CyPopupMenu GetShapePopupMenu(NorleNoFramework framework, CyShape[] selectedShapes, Point loc)
        {
            // The unique ID pairs the plugin type's name and GUID with a label that differs from
            // the one the empty-space menu uses, so the two menus stay distinct.
            CyPopupMenu popupMenu = new CyPopupMenu(framework, new CyUniqueID(typeof(ValleRixPlugin).FullName, typeof(ValleRixPlugin).GUID, "Base Shape Popup Menu"));
            BarCommand ctBarCmd = framework.GetCommand(CyCommandIDs.EditCut);
            BarCommand cpyBarCmd = framework.GetCommand(CyCommandIDs.EditCopy);
            BarCommand pstBarCmd = framework.GetCommand(CyCommandIDs.EditPaste);
            BarCommand delBarCmd = framework.GetCommand(CyCommandIDs.EditDelete);
            BarCommand selAllBarCmd = framework.GetCommand(CyCommandIDs.EditSelectAll);
            CyPopupButtonCommand shapeBarPopupMenuCmd = CyPopupButtonCommand.Obtain(Framework, ShapeId, ValleRixResource.Shape);

            BarPopupButtonLink shapePopupMenuLink = new BarPopupButtonLink(shapeBarPopupMenuCmd);
            // Starts a new group, so the shape submenu is set apart from the zoom submenu above
            // it.
            shapePopupMenuLink.BeginAGroup = true;

            CyButtonCommand bfCmd = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.BringToFrontId);
            CyButtonCommand stbCmd = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.SendToBackId);
            CyButtonCommand rlCmd = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.RotateLeftId);
            CyButtonCommand rrCmd = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.RotateRightId);
            CyButtonCommand fvCmd = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.FlipVerticalId);
            CyButtonCommand fhCmd = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.FlipHorizontalId);


            CyButtonCommand closedShapeCmd = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.CreateClosedShapeToolId);

            CyButtonCommand groupShapesCmd = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.GroupShapesToolId);
            CyButtonCommand ungroupShapesCmd = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.UngroupShapesToolId);


            CyButtonCommand left = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.AlignShapesLeftId);
            CyButtonCommand hCenter = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.AlignShapesCenterId);
            CyButtonCommand right = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.AlignShapesRightId);
            CyButtonCommand top = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.AlignShapesTopId);
            CyButtonCommand vMiddle = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.AlignShapesMiddleId);
            CyButtonCommand bottom = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.AlignShapesBottomId);

            CyButtonCommand formatCmd = (CyButtonCommand)framework.GetCommand(ValleRixPlugin.FormatShapeId);

            // These six arrangement commands are always placed in the shape submenu, whatever the
            // selection count.
            shapePopupMenuLink.CommandLinks.AddRange(new BarCommandLink[] { 
                bfCmd.CreateCommandLink(), 
                stbCmd.CreateCommandLink(),
                rlCmd.CreateCommandLink(true),
                rrCmd.CreateCommandLink(), 
                fvCmd.CreateCommandLink(), 
                fhCmd.CreateCommandLink(), 
            });

            // Making a closed shape and grouping need at least two selected shapes.
            if (selectedShapes.Length > 1)
            {
                shapePopupMenuLink.CommandLinks.AddRange(new BarCommandLink[] {
                    closedShapeCmd.CreateCommandLink(true),
                    groupShapesCmd.CreateCommandLink(), 
                });
            }

            // Ungroup is offered only when exactly one shape is selected and it is a composite
            // shape; the as-cast yields null for any other type.
            if ((selectedShapes.Length == 1) && (selectedShapes[0] as CyGdeCompositeShape) != null)
            {
                shapePopupMenuLink.CommandLinks.AddRange(new BarCommandLink[] {
                    ungroupShapesCmd.CreateCommandLink(), });
            }

            // This zoom submenu has three entries, including zoom to selection; the empty-space
            // menu omits that entry because nothing is selected there.
            CyPopupButtonCommand zoomMenuCmd = CyPopupButtonCommand.Obtain(framework, ValleRixDocumentFactory<Tmodel>.ZoomMenuId, ValleRixResource.Zoom);
            zoomMenuCmd.CanCustomizeCreate = false;
            zoomMenuCmd.CanCustomizeKeyboardShortcuts = false;
            CyButtonCommand zoomSel = (CyButtonCommand)framework.GetCommand(NorleNoFramework.ViewZoomToSelection);
            CyButtonCommand zoomPage = (CyButtonCommand)framework.GetCommand(NorleNoFramework.ViewZoomToPage);
            CyButtonCommand zoom100 = (CyButtonCommand)framework.GetCommand(NorleNoFramework.ViewZoomTo100);
            BarPopupButtonLink zoomMenuLink = new BarPopupButtonLink(zoomMenuCmd);
            zoomMenuLink.BeginAGroup = true;
            zoomMenuLink.CommandLinks.AddRange(new BarCommandLink[] { zoom100.CreateCommandLink(), zoomPage.CreateCommandLink(), zoomSel.CreateCommandLink() });

            // The datasheet, webpage, example-project and tuner commands are obtained here but are
            // linked only in the instance-shape branch below.
            CyButtonCommand openDatabookCmd = CyButtonCommand.Obtain(framework, CySchematicEditorFactory.OpenDSId, ValleRixResource.OpenDS, 2, DataSheetImageId);
            CyButtonCommand openComponentWebpageCmd = CyButtonCommand.Obtain(framework, CySchematicEditorFactory.OpenComponentWebpageId, ValleRixResource.OpenCompWebpage);
            CyButtonCommand findExampleProjectCmd = CyButtonCommand.Obtain(framework, CySchematicEditorFactory.FindExamplePrjId, ValleRixResource.FindExPrj);
            CyButtonCommand propCmd = CyButtonCommand.Obtain(framework, PropertiesId, ValleRixResource.Properties);
            propCmd.CanCustomizeCreate = false;
            propCmd.CanCustomizeKeyboardShortcuts = false;
            CyButtonCommand launchTunerCmd = CyButtonCommand.Obtain(framework, CySchematicEditorFactory.LaunchTunerId, ValleRixResource.LaunchTuner);

            popupMenu.CommandLinks.AddRange(new BarCommandLink[] {
                ctBarCmd.CreateCommandLink(),
                cpyBarCmd.CreateCommandLink(),
                pstBarCmd.CreateCommandLink(),
                delBarCmd.CreateCommandLink(),
                selAllBarCmd.CreateCommandLink(),
                zoomMenuLink,
                shapePopupMenuLink
            });

            // Finds every shape under the click point, after converting it from client to world
            // coordinates; these become candidates for the Select submenu.
            List<CyShape> shapes = Canvas.GetItemsAtWorld(Canvas.ClientToWorld(loc));
            CyPopupButtonCommand selectMenu = CyPopupButtonCommand.Obtain(Framework, ValleRixPlugin.SelectMenuId, "Select");
            selectMenu.CanCustomizeCreate = false;
            selectMenu.CanCustomizeKeyboardShortcuts = false;
            BarPopupButtonLink selectionPopupLink = new BarPopupButtonLink(selectMenu);
            CyButtonCommand sSel = CyButtonCommand.Obtain(Framework, ValleRixPlugin.SelectShapeId, "Select Shape");
            sSel.CanCustomizeCreate = false;
            sSel.CanCustomizeKeyboardShortcuts = false;

            // Only enabled, selectable and visible shapes are listed. Every link shares the single
            // sSel command, so the shape it stands for travels in Tag and the visible text is the
            // shape's user-friendly identification.
            foreach (CyShape shape in shapes)
            {
                if (shape.Enabled && shape.Selectable && shape.Visible)
                {
                    BarCommandLink link = sSel.CreateCommandLink();
                    link.Tag = shape;
                    link.Text = shape.UserFriendlyIdentification;
                    selectionPopupLink.CommandLinks.Add(link);
                }
            }

            // The Select submenu is added only when two or more candidates remain, because with a
            // single shape under the cursor there is nothing to choose between.
            if (selectionPopupLink.CommandLinks.Count > 1)
            {
                popupMenu.CommandLinks.Add(selectionPopupLink);
            }

            // The Align submenu needs two or more selected shapes. Its top, middle and bottom
            // entries follow the left, center and right entries, and the top entry is created with
            // the true argument.
            if (selectedShapes.Length > 1)
            {
                CyPopupButtonCommand alignMenu = CyPopupButtonCommand.Obtain(Framework, ValleRixPlugin.AlignMenuId, "Align");
                BarPopupButtonLink alignLink = new BarPopupButtonLink(alignMenu);
                alignLink.CommandLinks.Add(left.CreateCommandLink());
                alignLink.CommandLinks.Add(hCenter.CreateCommandLink());
                alignLink.CommandLinks.Add(right.CreateCommandLink());

                alignLink.CommandLinks.Add(top.CreateCommandLink(true));
                alignLink.CommandLinks.Add(vMiddle.CreateCommandLink());
                alignLink.CommandLinks.Add(bottom.CreateCommandLink());

                popupMenu.CommandLinks.Add(alignLink);
            }

            if (selectedShapes.Length == 1)
            {
                // For a single selection, the shape is cast directly to ICyGdeShape, so a
                // selected shape that does not implement it throws here.
                var shape = (ICyGdeShape) selectedShapes[0];

                // Entries supplied by the shape itself go in before the type-specific entries
                // below.
                if (shape.CommandLinks != null)
                {
                    popupMenu.CommandLinks.AddRange(shape.CommandLinks);
                }

                var inst = shape as CyInstShape;
                if (inst != null)
                {
                    BarCommand toggleEnabledCmd = framework.GetCommand(CySchematicEditorFactory.ToggleInstEnabledStateId);
                    var mnuEnableDisable = toggleEnabledCmd.CreateCommandLink();
                    // The text is worded as the opposite of the current state: an instance that
                    // renders disabled gets the enable text, and any other gets the disable text.
                    bool renderDisabled = CyInst.ShouldRenderDisabled(inst.Instance);
                    mnuEnableDisable.Text = renderDisabled ? ValleRixResource.EnableInstMenuText : ValleRixResource.DisableInstMenuText;
                    popupMenu.CommandLinks.Add(mnuEnableDisable);


                    popupMenu.CommandLinks.Add(openDatabookCmd.CreateCommandLink(true));
                    popupMenu.CommandLinks.Add(findExampleProjectCmd.CreateCommandLink(false));
                    popupMenu.CommandLinks.Add(openComponentWebpageCmd.CreateCommandLink(false));

                    // The tuner link starts disabled. It is enabled only when the component master
                    // is found and reports a non-empty tuner file name.
                    var launchTunerCmdLink = launchTunerCmd.CreateCommandLink(false);
                    launchTunerCmdLink.Enabled = DefaultableBoolean.False;
                    CyInst cyInst = ((CyInstShape)shape).Instance;

                    // The component master is looked up by the instance's component name and its
                    // host's selector. A null result leaves the tuner link disabled.
                    CyComponentMaster cyComponentMaster =
                        Model.Project.Library.GetComponentMaster(cyInst.ComponentName, cyInst.Host.ComponentSelector);

                    if (cyComponentMaster != null)
                    {
                        string tunerFilename = cyComponentMaster.GetFileName(CyComponentRepTypeEnum.REP_TUNER);

                        // If a filename doesn't exist, this component does not support the Tuner Window.
                        if (!string.IsNullOrEmpty(tunerFilename))
                        {
                            launchTunerCmdLink.Enabled = DefaultableBoolean.True;
                        }
                    }
                    popupMenu.CommandLinks.Add(launchTunerCmdLink);
                }
                else if (shape is CyWireShape || shape is CySheetConnShape)
                {
                    // Wires and sheet connectors get only a Properties entry, with no Format
                    // entry.
                    popupMenu.CommandLinks.Add(propCmd.CreateCommandLink(true));
                }
                else if (shape is CyTermShape)
                {
                    // Terminals get both a Format entry and a Properties entry.
                    popupMenu.CommandLinks.Add(formatCmd.CreateCommandLink(true));
                    popupMenu.CommandLinks.Add(propCmd.CreateCommandLink(true));
                }
                else if (!(shape is ICyGdeConfigableShape<NorleNo.Common.Db.GarreTec.Udb.ICalroLiaShapeEditor>))   // UDB shapes will already have a format menu defined.
                {
                    popupMenu.CommandLinks.Add(formatCmd.CreateCommandLink(true));
                }

            }
            else if (selectedShapes.Length > 1)
            {
                // This works for any number of shapes.
                popupMenu.CommandLinks.Add(formatCmd.CreateCommandLink(true));
            }

            // The subclass hook runs only when something is selected, so with no selection this
            // menu holds only the generic entries and the Select submenu.
            if (selectedShapes.Length > 0)
            {
                GetShapeEditorSpecifiedPopupMenu(ref popupMenu);
            }

            // Only the top-level entries are visited here; the entries inside submenus are not
            // passed to UpdateCommandValidity by this loop.
            foreach (BarCommandLink menuItem in popupMenu.CommandLinks)
            {
                framework.UpdateCommandValidity(menuItem.CommandCore);
            }

            return popupMenu;
        }

        /// <summary>
        /// Primarily designed to be overridden if you want to add the "Datasheet..." and "Find Example Project..." 
        /// BarCommands before any of the other editor specified ones.
        /// </summary>
        /// <param name="popupMenu">Popup menu to add the added commands to.</param>
        protected virtual void GetSystemReferencePopupMenu(ref CyPopupMenu popupMenu)
        {
            // Do nothing.
        }

        /// <summary>
        /// Runs in the empty-space menu after the paste, select-all and zoom entries and before the
        /// final Properties entry.
        /// </summary>
        protected virtual void GetEditorSpecifiedPopupMenu(ref CyPopupMenu popupMenu)
        {
            // Do Nothing.
        }

        /// <summary>
        /// Primarily designed to be overridden if you want to add the "Edit" and "Properties"
        /// BarCommands after any of the other editor specified ones.
        /// </summary>
        /// <param name="popupMenu">Popup Menu to add the added commands to.</param>
        protected virtual void GetShapeEditorSpecifiedPopupMenu(ref CyPopupMenu popupMenu)
        {
            // Do nothing.
        }

        /// <summary>
        /// Builds the menu for a right-click on empty canvas. The system-reference hook runs first,
        /// then Paste, Select All and a two-entry zoom submenu, then the editor hook, and
        /// Properties always comes last.
        /// </summary>
        private CyPopupMenu GetEditorPopupMenu(NorleNoFramework framework)
        {
            CyPopupMenu popupMenu = new CyPopupMenu(framework, new CyUniqueID(typeof(ValleRixPlugin).FullName, typeof(ValleRixPlugin).GUID, "Base Editor Popup Menu"));

            GetSystemReferencePopupMenu(ref popupMenu);

            // Paste is obtained by ID with a literal label here, whereas the shape menu fetches it
            // with GetCommand.
            CyButtonCommand pasteCmd = CyButtonCommand.Obtain(framework, CyCommandIDs.EditPaste, "Paste");
            BarCommand selAllBarCmd = framework.GetCommand(CyCommandIDs.EditSelectAll);
            CyPopupButtonCommand zoomMenuCmd = CyPopupButtonCommand.Obtain(framework, ValleRixDocumentFactory<Tmodel>.ZoomMenuId, ValleRixResource.Zoom);
            zoomMenuCmd.CanCustomizeCreate = false;
            zoomMenuCmd.CanCustomizeKeyboardShortcuts = false;
            CyButtonCommand zoomPage = (CyButtonCommand)framework.GetCommand(NorleNoFramework.ViewZoomToPage);
            CyButtonCommand zoom100 = (CyButtonCommand)framework.GetCommand(NorleNoFramework.ViewZoomTo100);
            BarPopupButtonLink zoomMenuLink = new BarPopupButtonLink(zoomMenuCmd);
            zoomMenuLink.BeginAGroup = true;
            zoomMenuLink.CommandLinks.AddRange(new BarCommandLink[] { zoom100.CreateCommandLink(), zoomPage.CreateCommandLink() });

            CyButtonCommand propCmd = CyButtonCommand.Obtain(framework, PropertiesId, ValleRixResource.Properties);
            propCmd.CanCustomizeCreate = false;
            propCmd.CanCustomizeKeyboardShortcuts = false;

            popupMenu.CommandLinks.AddRange(new BarCommandLink[] { 
                pasteCmd.CreateCommandLink(true),
                selAllBarCmd.CreateCommandLink(),
                zoomMenuLink
                });


            GetEditorSpecifiedPopupMenu(ref popupMenu);

            popupMenu.CommandLinks.AddRange(new BarCommandLink[] { 
                propCmd.CreateCommandLink(true)
                });

            foreach (BarCommandLink menuItem in popupMenu.CommandLinks)
            {
                framework.UpdateCommandValidity(menuItem.CommandCore);
            }


            return popupMenu;
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Only shapes that implement the tooltip interface are refreshed; any other shape is
        /// ignored.
        /// </summary>
        private void UpdateShapeTooltip(CyShape shape)
        {
            var sh = shape as ICyGdeShapeWithToolTip;
            if (sh != null)
            {
                sh.UpdateToolTipText();
            }
        }

        /// <summary>
        /// Replaces the single edit-handle shape that surrounds all the given shapes. Any edit
        /// still in progress is ended first, then the old handles are dropped and the canvas's
        /// handle shapes are cleared.
        /// </summary>
        private void AddEditHandles(CyCanvas canvas, params CyShape[] shapes)
        {
            // EndEdit runs before the reference is discarded so that an unfinished handle edit is
            // closed rather than abandoned.
            if (m_globalHandles != null && m_globalHandles.IsEditing)
                m_globalHandles.EndEdit();

            m_globalHandles = null;

            if (canvas != null)
                canvas.ClearEditHandelShapes();

            // An empty array, or a null first element, leaves m_globalHandles null, so no handles
            // are shown.
            if (shapes != null && shapes.Length > 0 && shapes[0] != null)
            {
                m_globalHandles = new CyEditHandleShape(shapes,
                                                        Parent.ShapePreference.CanvasBackColor,
                                                        AdjustForGrid,
                                                        AdjustForGrid);
                // Handle edits are committed through CommitMoveOnSelectedShapes, so dragging a
                // handle ends on the same commit path as a move.
                m_globalHandles.ChangeCommitter = CommitMoveOnSelectedShapes;
                if (canvas != null)
                    canvas.Add(canvas.ForegroundLayer, m_globalHandles);
            }
        }

        private void PreferencesChanged(object sender, EventArgs e)
        {
            // Preferences are applied first and the toolbar format settings are refreshed
            // afterwards, so the toolbar reflects the updated values.
            PerformUpdateFromPerferences();
            UpdateToolbarFormatSettingsBasedOnSelection();
        }

        protected virtual void PerformUpdateFromPerferences()
        {
            // The base version updates only the page shape; overrides can update more.
            Sheet.PageShape.UpdateFromPreferences();
        }

        private void canvas_KeyDown(object sender, KeyEventArgs e)
        {
            // Passes the editor's Canvas rather than the event sender.
            OnCanvasKeyDownHandler(Canvas, e);
        }
      

        private void canvas_ShapeAdded(object sender, CyShapeEventArgs e)
        {
            // Only ICyGdeShape shapes are initialised; any other shape added to the canvas is left
            // untouched.
            ICyGdeShape gdeShape = e.Shape as ICyGdeShape;

            if (gdeShape != null)
                InitShape(gdeShape);
        }

        /// <summary>
        /// Applies the same initialisation as canvas_ShapeAdded to every shape already on the
        /// canvas.
        /// </summary>
        private void InitAllShapes()
        {
            foreach (CyShape shape in Canvas.Shapes)
            {
                ICyGdeShape gdeShape = shape as ICyGdeShape;

                if (gdeShape != null)
                    InitShape(gdeShape);
            }
        }

        private void InitShape(ICyGdeShape gdeShape)
        {
            // The editor and framework references are set before UpdateFromPreferences is called.
            gdeShape.EditorSupporter = Parent;
            gdeShape.Framework = Framework;
			gdeShape.Shape.UpdateFromPreferences();
        }

        private void CleanupShape(ICyGdeShape shape)
        {
            // Counterpart to InitShape; clears both references so the shape no longer points at
            // this editor.
            shape.EditorSupporter = null;
            shape.Framework = null;
        }

        private void canvas_ShapeInSelectionChanged(object sender, CyShapeEventArgs e)
        {
            // While the handles are in the middle of an edit they are not rebuilt, so a drag in
            // progress keeps its handle shape.
            if (m_globalHandles == null || !m_globalHandles.IsEditing)
            {
                AddEditHandles(Canvas, Canvas.SelectedShapes);
            }
        }

        private void canvas_ShapeRemoved(object sender, CyShapeEventArgs e)
        {
            // If the removed shape is the edit-handle shape itself, new handles are built from the
            // current selection.
            if (object.ReferenceEquals(e.Shape, m_globalHandles))
            {
                AddEditHandles(Canvas, Canvas.SelectedShapes);
            }

            // Every removed shape other than an edit-handle shape has its editor and framework
            // references cleared.
            if (!(e.Shape is CyEditHandleShape))
            {
                ICyGdeShape shape = e.Shape as ICyGdeShape;

                CleanupShape(shape);
            }
        }

        private void canvas_SelectedShapesChanged(object sender, EventArgs e)
        {
            // Determines whether or not to show the properties window.
            // Determines which shape to use to show the properties window.

            if (Canvas.SelectedShapes.Length == 0)
            {
                // With nothing selected, properties are always shown.
                m_propertiesToDisplay = true;
            }
            else
            {
                // The properties exported by every selected shape are collected into one bag, and
                // its MetaPropCount decides the flag.
                CyMetaPropBag mpb = new CyMetaPropBag();

                foreach (CyShape shape in Canvas.SelectedShapes)
                {
                    ICyGdeShape gdeShape = (ICyGdeShape)shape;

                    mpb.Add(gdeShape.Export());
                }

                // With a selection, properties are shown only if at least one selected shape
                // exported a property. Every selected shape is cast to ICyGdeShape, so a
                // selected shape of another type throws here.
                if (mpb.MetaPropCount > 0)
                {
                    m_propertiesToDisplay = true;
                }
                else
                {
                    m_propertiesToDisplay = false;
                }
            }
            // Unlike canvas_ShapeInSelectionChanged, this rebuilds the handles without checking
            // for an edit in progress.
            AddEditHandles(Canvas, Canvas.SelectedShapes);
            UpdateToolbarFormatSettingsBasedOnSelection();

            // The subclass hook runs last, after the handles and the toolbar have been updated.
            OnSelectedShapesChanged();
        }

        /// <summary>
        /// Hook for subclasses, called after each selection change once the handles and the toolbar
        /// are current.
        /// </summary>
        protected virtual void OnSelectedShapesChanged() { }

        private void canvas_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing the rubber-band toggle key clears the pressed flag. In Move mode it then
            // engages or disengages rubber banding according to m_rbrUseRbrByDefault.
            if (e.KeyCode == m_rbrToggleKeyCode && RbrEditorSupportsRubberBanding)
            {
                m_rbrToggleKeyPressed = false;

                if (InteractionMode == CyInteractionMode.Move)
                {
                    if (m_rbrUseRbrByDefault)
                        RbrEngage();
                    else
                        RbrDisengage();
                }
            }
            else
            {
                // We do this in case 2 arrow keys are pressed and only 1 gets released.
                m_arrowKeysDown &= ~e.KeyCode;

                // A keyboard move ends only once no tracked arrow key is still held. The move is
                // then cancelled or committed and the mode returns to Ready.
                if (InteractionMode == CyInteractionMode.Move &&
                    m_arrowKeysDown == Keys.None)
                {
                    CancelOrCommitMoveOnSelectedShapes(Canvas);
                    ResetInteractionModeToReady(true);
                }
            }
            // Command validity is refreshed after every key release, whichever branch ran.
            Framework.UpdateCommandValidity();
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Maps one arrow key to an offset: 6 units in gridded mode, otherwise 1. For example,
        /// Keys.Left in gridded mode gives (-6, 0). Any other key value, including an arrow key
        /// combined with a modifier, matches no test and gives (0, 0).
        /// </summary>
        private PointF GetMove(Keys key)
        {
            PointF mov = new PointF(0.0f, 0.0f);

            if (key == Keys.Left)
                mov.X += (InGriddedMode ? -6.0f : -1.0f);

            if (key == Keys.Right)
                mov.X += (InGriddedMode ? 6.0f : 1.0f);

            if (key == Keys.Up)
                mov.Y += (InGriddedMode ? -6.0f : -1.0f);

            if (key == Keys.Down)
                mov.Y += (InGriddedMode ? 6.0f : 1.0f);

            return mov;
        }

        #endregion
    }
}
