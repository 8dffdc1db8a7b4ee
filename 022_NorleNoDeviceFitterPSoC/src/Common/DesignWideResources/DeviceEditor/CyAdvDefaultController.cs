/*
 * Keeps three views of an analog device editor in step: a table of design items, a drawing canvas
 * and a properties panel. It also builds the right-click menus for the canvas, draws rats-nest
 * lines for nets that are not yet fully routed, and passes clicks, cursor moves and restarts to an
 * ohm-meter helper. The table's selection is what the other views follow: each selection path
 * changes the table first, then copies its selection into the diagram and the properties panel,
 * then redraws the rats nest from the selected rows. The m_updating flag is held during that
 * sequence so that table selection events raised by the controller's own changes are not handled a
 * second time. Menu builders return lists of command links whose Tag carries the data each command
 * needs, and CreatePopupMenu turns such a list into a menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Device.FitLib;
using NorleNo.Framework;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.CyAutomation;
using NorleNo.Device.FitterPSoC.Common;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    /// <summary>
    /// Every view, map and model it works on is passed in through the constructor and shared with
    /// the editor that creates it. The only object it makes itself is the ohm-meter controller.
    /// </summary>
    internal class CyAdvDefaultController : ICyAdvController
    {
        /// <summary>
        /// Maps a device element name to the canvas shapes drawn for it. Only read here, when a
        /// selection is pushed into the diagram.
        /// </summary>
        private readonly Dictionary<String, List<CyShape>> AdvNameToShapeMap;
        /// <summary>
        /// Maps a location key to the instance shape drawn at that location. Passed along with the
        /// name map whenever the diagram selection is set.
        /// </summary>
        private readonly Dictionary<String, CyInstShape> LocToInstShapesMap;
        /// <summary>
        /// Properties-panel control used when nothing is selected. ClearSelection hands it to the
        /// properties selection helper.
        /// </summary>
        private readonly CyCenteredTextControl NoSelectionControl;
        /// <summary>
        /// Properties-panel grid used when the helper shows a single selected item.
        /// </summary>
        private readonly System.Windows.Forms.PropertyGrid SingleSelectionControl;
        /// <summary>
        /// Properties-panel control passed to the properties helper for table selections. Shape
        /// clicks use the overload that does not take it.
        /// </summary>
        private readonly ICyAmuxSynthesisControl MuxSelectedControl;
        /// <summary>
        /// Supplies the per-signal colour used for rats-nest lines, and the colours passed on to
        /// the properties helper.
        /// </summary>
        private readonly ICyADVColorStore ColorStore;
        private readonly CyAnalogDeviceModel ResModel;
        private readonly CyTableView<CyTableViewMultiRowSelector> TableView;
        private readonly NorleNoCanvas Canvas;
        private readonly CyOhmMeterController m_ohmMeterController;
        private readonly NorleNoFramework Framework;
        private readonly ICyResourceEditorMgr EditorMgr;
        private readonly CyAnalogDeviceEditorControl AdvControl;
        /// <summary>
        /// Key of the canvas layer that holds only rats-nest lines. ClearRatsNest empties that
        /// whole layer, so no other shapes should be put on it.
        /// </summary>
        private readonly int RatsNestLayerKey;
        /// <summary>
        /// Width handed to the outline pen of each rats-nest line.
        /// </summary>
        private readonly float WireSize;
        /// <summary>
        /// True while this controller is itself changing the selection.
        /// ProcessTableSelectionChanged does nothing while it is set, because the table raises
        /// selection events for the controller's own changes as well.
        /// </summary>
        private bool m_updating;

        public CyAdvDefaultController(CyAnalogDeviceModel resModel, CyTableView<CyTableViewMultiRowSelector> tableView,
                                      NorleNoCanvas canvas, CyCenteredTextControl noSelectionControl, System.Windows.Forms.PropertyGrid singleSelectionControl, ICyAmuxSynthesisControl muxSelectedControl,
                                      Dictionary<String, List<CyShape>> advNameToShapeMap, Dictionary<String, CyInstShape> locToInstShapesMap, ICyADVColorStore colorStore, 
                                      Cursor ohmCursor, NorleNoFramework framework, ICyResourceEditorMgr editorMgr, CyAnalogDeviceEditorControl advControl,
                                      int ratsNestLayerKey, float wireSize)
        {
            ResModel = resModel;
            TableView = tableView;
            Canvas = canvas;
            AdvNameToShapeMap = advNameToShapeMap;
            LocToInstShapesMap = locToInstShapesMap;
            NoSelectionControl = noSelectionControl;
            SingleSelectionControl = singleSelectionControl;
            MuxSelectedControl = muxSelectedControl;
            ColorStore = colorStore;
            Framework = framework;
            EditorMgr = editorMgr;
            AdvControl = advControl;
            RatsNestLayerKey = ratsNestLayerKey;
            WireSize = wireSize;

            // Built after ResModel and Canvas are assigned, because it takes those fields and not
            // the parameters. Moving this line above the assignments would pass it nulls.
            m_ohmMeterController = new CyOhmMeterController(ResModel, Canvas, ohmCursor);
        }

        /// <summary>
        /// Reads the physically selected names from the table. The locations that the table helper
        /// also returns are thrown away.
        /// </summary>
        public void GetCurrentSelection(out List<string> rtlNames, out List<string> fsNames)
        {
            List<CyPkLocation> fakeLocs;
            CyAdvTableSelectionController.GetPhysicallySelectedItemsFromTable(TableView, out rtlNames, out fsNames, out fakeLocs);
        }

        public void ClearSelection()
        {
            // Set before the table is cleared, so the selection-changed event from that clear does
            // not run the full sync again.
            m_updating = true;
            CyAdvTableSelectionController.ClearSelectionInTable(TableView);
            CyAdvDiagramSelectionController.ClearSelectionInDiagram(Canvas);
            CyAdvPropertiesSelectionController.ClearSelection(NoSelectionControl);
            // The table now has no selected rows, so this call only empties the rats-nest layer
            // and the model's rats-nest data.
            UpdateRatsNest();
            m_updating = false;
        }

        public void Select(List<string> rtlNames, List<string> fsNames)
        {
            m_updating = true;
            IEnumerable<string> extraRtlNames;
            // The table helper may report extra names that it did not select as rows. Their
            // locations are added to the diagram selection only, through
            // UpdateDiagramSelectionFromTable.
            CyAdvTableSelectionController.SelectInTable(TableView, rtlNames, fsNames, out extraRtlNames);
            UpdateDiagramSelectionFromTable(extraRtlNames);
            UpdatePropertiesSelectionFromTable();
            UpdateRatsNest();
            m_updating = false;
        }

        /// <summary>
        /// Adds every fs name tied to the given rtl names, in the order first seen and without
        /// duplicates, then selects. For example, A tied to {x, y} and B tied to {y, z} gives fs
        /// names [x, y, z].
        /// </summary>
        public void SelectIncludingAssociatedFsNames(List<string> rtlNames)
        {
            List<string> fsNames = new List<string>();
            foreach (string rtlName in rtlNames)
            {
                IEnumerable<string> names = CyAdvTableSelectionController.GetAssociatedFsNames(TableView, rtlName);
                foreach (string name in names)
                {
                    if (!fsNames.Contains(name))
                    {
                        fsNames.Add(name);
                    }
                }
            }
            Select(rtlNames, fsNames);
        }

        public void SelectAll()
        {
            m_updating = true;
            // Follows the same order as Select: table, then diagram, then properties, then rats
            // nest. The later steps read the table's selection, so they must run after it changes.
            CyAdvTableSelectionController.SelectAllInTable(TableView);
            UpdateDiagramSelectionFromTable();
            UpdatePropertiesSelectionFromTable();
            UpdateRatsNest();
            m_updating = false;
        }

        /// <summary>
        /// Handles selection changes made by the user in the table. It spreads each change to all
        /// descendant rows, expands the ancestors of every selected row, and then syncs the
        /// diagram, the properties panel and the rats nest.
        /// </summary>
        private void ProcessTableSelectionChanged(CyTableViewMultiSelectionEventArgs<CyTableViewRow> e)
        {
            if (!m_updating)
            {
                // Held for the rest of the method, because SetSelected below raises selection
                // events of its own.
                m_updating = true;

                // True only when no suspension was already active. This call then resumes only a
                // suspension it began itself, and leaves a caller's suspension in place.
                bool suspended = !TableView.BoundsUpdatesSuspended;
                if (suspended)
                {
                    TableView.SuspendBoundsUpdates();
                }

                // Get all sub rows as well. For example, ignore the parent net row and just
                // have the child net items processed
                List<CyTableViewRow> extraItemsChanged = new List<CyTableViewRow>();
                foreach (CyTableViewRow item in e.ItemsChanged)
                {
                    GatherSubRows(item, extraItemsChanged);
                }

                // Descendants take the same selected or unselected state as the rows the user
                // changed. For example, selecting a net row also selects every child row under it,
                // however deep.
                TableView.Selection.SetSelected(extraItemsChanged, e.ItemsSelected);

                // Expand any parent cells of selected items
                foreach (CyTableViewRow row in TableView.Selection.SelectedItems)
                {
                    CyTableViewRow parent;
                    for (parent = row.ParentRow; parent != null; parent = parent.ParentRow)
                    {
                        parent.Expanded = true;
                    }
                }

                if (suspended)
                {
                    TableView.ResumeBoundsUpdates();
                }

                // Runs after bounds updates resume, so the scroll uses the layout as it is after
                // expanding.
                TableView.EnsureCurrentCellVisible(CyScrollPosition.Center);

                UpdateDiagramSelectionFromTable();
                UpdatePropertiesSelectionFromTable();
                UpdateRatsNest();

                m_updating = false;
            }
        }

        /// <summary>
        /// Handles a left click on the canvas that the ohm meter did not take. When
        /// GatherSelectionData reports no match, nothing changes.
        /// </summary>
        private void ProcessLeftDiagramClick(MouseEventArgs e)
        {
            List<string> rtlNames, fsNames;
            CyShape shapeClicked;
            bool leftAllUnselected;

            // The lambda gives the helper the table's fs names for each rtl name, so a clicked
            // item brings along its associated signals.
            bool matches = CyAdvDiagramSelectionController.GatherSelectionData(
                    ResModel, Canvas, e, (string rtlName)=>CyAdvTableSelectionController.GetAssociatedFsNames(TableView, rtlName),
                    out shapeClicked, out rtlNames, out fsNames, out leftAllUnselected);
            if (matches)
            {
                m_updating = true;
                CyAdvTableSelectionController.SelectInTable(TableView, rtlNames, fsNames);
                // Names without a location are dropped here, so a name can be selected in the
                // table yet not be highlighted on the canvas.
                List<CyPkLocation> locs = GetLocationsFromRtlNames(rtlNames);
                CyAdvDiagramSelectionController.SelectInDiagram(ResModel, Canvas, AdvNameToShapeMap, LocToInstShapesMap, locs, fsNames);
                // When the click left nothing selected on the canvas, the panel shows the table's
                // selection. Otherwise it describes the clicked shape itself.
                if (leftAllUnselected)
                {
                    UpdatePropertiesSelectionFromTable();
                }
                else
                {
                    UpdatePropertiesSelection(shapeClicked);
                }
                UpdateRatsNest();
                m_updating = false;
            }
        }

        /// <summary>
        /// Appends the descendants of row depth-first, each child before its own children, but not
        /// row itself. A row with child A, which has child A1, and then child B, gives [A, A1, B].
        /// </summary>
        private void GatherSubRows(CyTableViewRow row, List<CyTableViewRow> subRows)
        {
            foreach (CyTableViewRow child in row.Rows)
            {
                subRows.Add(child);
                GatherSubRows(child, subRows);
            }
        }

        /// <summary>
        /// Shows the clicked shape in the properties panel, using the overload that works from a
        /// single shape.
        /// </summary>
        private void UpdatePropertiesSelection(CyShape shapeClicked)
        {
            CyAdvPropertiesSelectionController.Select(ResModel, SingleSelectionControl, NoSelectionControl, shapeClicked);
        }

        /// <summary>
        /// Uses the highest-level selected items, such as a parent row, whereas the diagram sync
        /// uses the physically selected leaf items.
        /// </summary>
        private void UpdatePropertiesSelectionFromTable()
        {
            List<string> rtlNames, fsNames;
            List<CyPkLocation> locs;
            CyAdvTableSelectionController.GetHighestLevelSelectedItemsFromTable(TableView, out rtlNames, out fsNames, out locs);
            CyAdvPropertiesSelectionController.Select(ResModel, SingleSelectionControl, NoSelectionControl, MuxSelectedControl, ColorStore, rtlNames, fsNames, locs);
        }

        /// <summary>
        /// Asks the model for each name's location and skips names that have none, so the list can
        /// be shorter than the input. An empty input gives an empty list.
        /// </summary>
        private List<CyPkLocation> GetLocationsFromRtlNames(IEnumerable<string> rtlNames)
        {
            List<CyPkLocation> locs = new List<CyPkLocation>();
            foreach(string rtlName in rtlNames)
            {
                CyPkLocation loc = ResModel.GetLocation(rtlName);
                if(loc != null)
                {
                    locs.Add(loc);
                }
            }
            return locs;
        }

        /// <summary>
        /// Diagram sync with no extra names.
        /// </summary>
        private void UpdateDiagramSelectionFromTable()
        {
            UpdateDiagramSelectionFromTable(null);
        }
        /// <summary>
        /// Extra names add only locations. The fs names always come from the table.
        /// </summary>
        private void UpdateDiagramSelectionFromTable(IEnumerable<string> extraRtlNames)
        {
            List<string> rtlNames, fsNames;
            List<CyPkLocation> locs;
            CyAdvTableSelectionController.GetPhysicallySelectedItemsFromTable(TableView, out rtlNames, out fsNames, out locs);
            if (extraRtlNames != null)
            {
                locs.AddRange(GetLocationsFromRtlNames(extraRtlNames));
            }
            CyAdvDiagramSelectionController.SelectInDiagram(ResModel, Canvas, AdvNameToShapeMap, LocToInstShapesMap, locs, fsNames);
        }

        /// <summary>
        /// Builds the links common to every component menu. Go to in schematic always comes first;
        /// ohm-meter links follow when the component is placed and its instance is found on the
        /// canvas; Lock or Unlock comes last when the editor can be edited and the component is
        /// placed.
        /// </summary>
        private List<BarCommandLink> CreateComponentContextMenuLinks(string rtlName, List<CyElabInfoDB.CyElabPathInfo> pathInfo)
        {
            List<BarCommandLink> links = new List<BarCommandLink>();

            CyPkLocation loc = ResModel.GetLocation(rtlName);

            // Perform translation
            string translatedName = null;
            // Only the last element of the path is looked up. With no path the schematic item
            // stays null and the link falls back to rtlName for its label.
            ICySchematicItem goToSchematicItem = pathInfo == null ? 
                null : 
                CyElabInfoDB.FindSchematicItem(ResModel.BGEElabDesign, pathInfo[pathInfo.Count - 1].InstPath, out translatedName);
            string name = !String.IsNullOrEmpty(translatedName) ? translatedName : rtlName;

            BarCommand gotoSchematicCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.GoToInSchematicId);
            BarCommandLink newGotoSchematicLink = gotoSchematicCmd.CreateCommandLink();
            newGotoSchematicLink.Text = String.Format("Go to '{0}' in schematic", name);
            // The Tag carries the schematic item, which may be null, and the display name to
            // whatever handles the command.
            newGotoSchematicLink.Tag = new CyAdvGotoInfo(goToSchematicItem, name);
            links.Add(newGotoSchematicLink);

            if (loc != null)
            {
                CyPkChip chip = ResModel.MappedDesign.Chip;
                // Finds the canvas instance at the component's location. Ohm-meter links are added
                // only when one is found.
                CyInst inst = CyAdvDiagramSelectionController.Find(chip, ResModel.DWRMgr, Canvas, loc);

                if (inst != null)
                {
                    List<BarCommandLink> menuLinks = m_ohmMeterController.CreateOhmMeterContextMenuLinks(Framework, inst);
                    if (menuLinks.Count > 0)
                    {
                        links.AddRange(menuLinks);
                    }
                }
            }

            // only display the Lock/Unlock option if the resource is placed
            if (!AdvControl.Readonly && loc != null)
            {
                BarCommand lockCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.LockId);
                BarCommandLink newLink = lockCmd.CreateCommandLink();
                // Starts a new group, so a separator sits above the lock entry.
                newLink.BeginAGroup = true;

                // The model's internal lock state decides which way the link works. The tag holds
                // the rtl name, an empty net list and the lock flag; its last flag is false here,
                // and only the obsolete-route entry in CreateNetContextMenuLinks sets it true.
                bool locked = ResModel.LockedInternally(rtlName);
                if (locked)
                {
                    newLink.Text = "Unlock from " + loc.LocationForCtl;
                    newLink.Tag = new CyAdvLockInfo(new []{ rtlName }, new string[0], false, false);
                }
                else
                {
                    newLink.Text = "Lock to " + loc.LocationForCtl;
                    newLink.Tag = new CyAdvLockInfo(new []{ rtlName }, new string[0], true, false);
                }
                links.Add(newLink);
            }

            return links;
        }

        /// <summary>
        /// Adds a Relocate entry to the common links when the editor can be edited, the component
        /// sits at an FFB location and the model supports route editing.
        /// </summary>
        internal List<BarCommandLink> CreateFfbComponentContextMenuLinks(string rtlName)
        {
            // There is only a single Element path for this object
            int warning;
            List<CyElabInfoDB.CyElabPathInfo> path = ResModel.ElabInfoDB.CreateElabPathInfo(rtlName, false, out warning);
            List<BarCommandLink> links = CreateComponentContextMenuLinks(rtlName, path);

            CyPkLocation loc = ResModel.GetLocation(rtlName);
            CyPkFFBLocation ffbLoc = loc as CyPkFFBLocation;
            if (!AdvControl.Readonly && ffbLoc != null && ResModel.SupportsRouteEditing())
            {
                bool hasValidLoc = false;
                bool isCurrentLoc = false;
                string locKey = CyAnalogDeviceAdaptor.GetLocKey(ffbLoc);
                CyPkFFBLocation.FFBType fType = ffbLoc.BlkType;

                // Popup menu for all possible relocations
                BarPopupButtonCommand relocatePopUp = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.EnabledPopUpId) as BarPopupButtonCommand;
                BarPopupButtonLink relocatePopUpLink = relocatePopUp.CreateCommandLink() as BarPopupButtonLink;
                relocatePopUpLink.Text = "Relocate";

                bool isCurrLocation;
                // Each valid location of the same block type becomes an entry. hasValidLoc turns
                // true as soon as any location other than the current one is found. With valid
                // locations L0 (current) and L1, L0 is shown checked and disabled and L1 can be
                // chosen; with only L0, hasValidLoc stays false.
                foreach (CyPkFFBLocation fLoc in ResModel.GetValidLocations(fType))
                {
                    isCurrLocation = (CyAnalogDeviceAdaptor.GetLocKey(fLoc) == locKey);
                    hasValidLoc = hasValidLoc || !isCurrLocation;
                    isCurrentLoc = isCurrentLoc || isCurrLocation;
                    _addRelocateOption(rtlName, relocatePopUpLink, fLoc, isCurrLocation);
                }
                // if somehow the ffb being relocated is invalid in it's current location (ie. fixed/digital and not assigned to a fixed/digital)
                if (!isCurrentLoc)
                {
                    _addRelocateOption(rtlName, relocatePopUpLink, (CyPkFFBLocation)loc, true);
                }
                // has more than just a disabled option
                if (hasValidLoc)
                {
                    links.Add(relocatePopUpLink);
                }
                else
                {
                    // No alternative: the popup built above and its entries are dropped, and a
                    // plain link from the disabled-popup command labelled Relocate is used
                    // instead.
                    BarCommand disabledPopUp = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.DisabledPopUpId);
                    BarCommandLink relocatePopUpDisabledLink = disabledPopUp.CreateCommandLink();
                    relocatePopUpDisabledLink.Text = "Relocate";
                    links.Add(relocatePopUpDisabledLink);
                }
            }

            return links;
        }

        /// <summary>
        /// Adds one location entry to the Relocate popup. The label reads as the location alone, or
        /// as the location followed by " - " and the rtl name that occupies it. The current
        /// location uses the disabled relocate command, so it cannot be chosen.
        /// </summary>
        private void _addRelocateOption(string rtlName, BarPopupButtonLink relocatePopUpLink, CyPkFFBLocation loc, bool isCurrentLocation)
        {
            string otherRtlName = ResModel.GetRtlNameAt(loc);
            string label = String.IsNullOrEmpty(otherRtlName) ? loc.LocationForCtl : loc.LocationForCtl + " - " + otherRtlName;
            CyAnalogDeviceAdaptor.CyLockedSource lockedSource;
            bool locked = ResModel.Locked(loc, out lockedSource);
            BarCommand cmd = isCurrentLocation ? Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.DisabledRelocateId) : Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.EnabledRelocateId);
            BarButtonLink relocateLink = cmd.CreateCommandLink() as BarButtonLink;
            relocateLink.Text = label;
            // Tells the relocate handler which item to move and where to move it.
            relocateLink.Tag = new CyAdvRelocateInfo(rtlName, loc);

            // Icons: check mark for the current location, with a locked variant; padlock for
            // another location that is locked; no icon for another location that is free.
            if (isCurrentLocation)
            {
                if (locked)
                {
                    relocateLink.Image = cyfitlib.LockedCheckMarkImage;
                }
                else
                {
                    relocateLink.Image = cyfitlib.CheckMarkImage;
                }
            }
            else
            {
                if (locked)
                {
                    relocateLink.Image = cyfitlib.LockImage;
                }
                else
                {
                    relocateLink.Image = null;
                }
            }
            relocatePopUpLink.CommandLinks.Add(relocateLink);
        }

        /// <summary>
        /// Adds a link to the pin editor after the common component links. The handler for that
        /// link must accept either of two Tag types.
        /// </summary>
        internal List<BarCommandLink> CreatePinComponentContextMenuLinks(ICyResourceEditorMgr mgr, string rtlName)
        {
            // There is only a single Element path for this object
            int warning;
            List<CyElabInfoDB.CyElabPathInfo> path = ResModel.ElabInfoDB.CreateElabPathInfo(rtlName, true, out warning);
            List<BarCommandLink> links = CreateComponentContextMenuLinks(rtlName, path);

            CyPkLocation loc = ResModel.GetLocation(rtlName);

            CyPkPinModel pkRes = mgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pin);
            List<CyDocLoc> docLocs = pkRes.CreateDocLocFor(rtlName);
            BarCommand gotoPinCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.GoToInPinEditorId);
            BarCommandLink newGotoPinLink = gotoPinCmd.CreateCommandLink();
            // The Tag is the list of document locations when the pin model gives any, and the
            // plain rtl name when it gives none.
            if (docLocs.Count > 0)
            {
                newGotoPinLink.Tag = docLocs;
            }
            else
            {
                newGotoPinLink.Tag = rtlName;
            }

            links.Add(newGotoPinLink);

            return links;
        }

        /// <summary>
        /// Builds the menu links for a switch: an open/close toggle when allowed, and a breakpoint
        /// popup. Returns an empty list when the model does not support route editing.
        /// </summary>
        internal List<BarCommandLink> CreateSwitchContextMenuLinks(string advName)
        {
            List<BarCommandLink> links = new List<BarCommandLink>();

            if (!ResModel.SupportsRouteEditing())
            {
                return links;
            }

            // Only show toggling commands for switches we actually know something about
            // - switches that are being driven off chip don't have a known state until routing,
            // and switches that are psoc-controlled get set by routing
            if (ResModel.IsSwitchTogglingSupported
                && !ResModel.RoutingResults.IsSwitchDSIControlled(advName)
                && ResModel.RoutingResults.IsSwitchStateKnown(advName))
            {
				BarCommand toggleCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.ToggleSwitchStateId);
				BarCommandLink toggleLink = toggleCmd.CreateCommandLink();
				// The label offers the opposite of the current state: a used switch offers Open,
				// an unused one offers Close. The tag stores the current state for the handler.
				bool used = ResModel.RoutingResults.IsUsed(advName);
				toggleLink.Text = used ? "Open switch" : "Close switch";
				toggleLink.Tag = new CyAdvSwitchStateInfo(advName, used);

				links.Add(toggleLink);
            }

            // Breakpoint information
            ICollection<ICyBreakpoint> breakpoints = ResModel.GetBreakpoints(advName);
            CyPopupButtonCommand breakpointsPopup = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.EnabledPopUpId) as CyPopupButtonCommand;
            // With no breakpoints, the popup offers three ways to add one. All three use the same
            // command and differ only in the break state stored in their tags.
            if (breakpoints.Count == 0)
            {
                BarPopupButtonLink breakpointLink = breakpointsPopup.CreateCommandLink() as BarPopupButtonLink;
                breakpointLink.Text = "Add breakpoint";

                // Add all breakpoint options
                CyButtonCommand addBreakpointCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.AddSwitchBreakpointId) as CyButtonCommand;

                // On changed
                BarCommandLink changedCmdLink = addBreakpointCmd.CreateCommandLink();
                changedCmdLink.Text = "On changed";
                changedCmdLink.Tag = new CySwitchBreakpointInfo(advName, CyAutoDbgSwitchBreakOnState.Changed);
                breakpointLink.CommandLinks.Add(changedCmdLink);

                // On opened
                BarCommandLink openedCmdLink = addBreakpointCmd.CreateCommandLink();
                openedCmdLink.Text = "On opened";
                openedCmdLink.Tag = new CySwitchBreakpointInfo(advName, CyAutoDbgSwitchBreakOnState.Open);
                breakpointLink.CommandLinks.Add(openedCmdLink);

                // On closed
                BarCommandLink closedCmdLink = addBreakpointCmd.CreateCommandLink();
                closedCmdLink.Text = "On closed";
                closedCmdLink.Tag = new CySwitchBreakpointInfo(advName, CyAutoDbgSwitchBreakOnState.Closed);
                breakpointLink.CommandLinks.Add(closedCmdLink);

                // add it
                links.Add(breakpointLink);
            }
            else
            {
                BarPopupButtonLink breakpointLink = breakpointsPopup.CreateCommandLink() as BarPopupButtonLink;
                breakpointLink.Text = "Edit breakpoint";

                // With existing breakpoints, the debugger provider builds the edit menu for them,
                // and its links are copied into this popup.
                CyPopupMenu breakpointMenu = AdvControl.ParentEditor.DebuggerProvider.GetBreakpointMenu(breakpoints);
                breakpointLink.CommandLinks.AddRange(breakpointMenu.CommandLinks.ToArray());

                // add it
                links.Add(breakpointLink);
            }

            return links;
        }

        /// <summary>
        /// Builds the route commands for a net when the editor can be edited and route editing is
        /// supported, otherwise returns an empty list. Lock and unlock links both come from the
        /// lock command; the flag in the tag tells which way each one works.
        /// </summary>
        internal List<BarCommandLink> CreateNetContextMenuLinks(string ultraNetName)
        {
            List<BarCommandLink> links = new List<BarCommandLink>();
            if (!AdvControl.Readonly && ResModel.SupportsRouteEditing())
            {
                CyAnalogDeviceAdaptor.CyLockedState lockedState = ResModel.NetLockedInternally(ultraNetName);
                bool routedIsValid = ResModel.IsRoutingInfoValidFor(ultraNetName);
                bool routed = ResModel.IsRouted(ultraNetName);
                bool hasSubNets = ResModel.NetHasSubNets(ultraNetName);
                BarCommand lockCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.LockId);

                BarCommandLink lockLink = lockCmd.CreateCommandLink();
                BarCommandLink unlockLink = lockCmd.CreateCommandLink();

                // NotLocked gives Lock route, but only if the net is routed and that routing is
                // valid. FullyLocked gives Unlock route. PartiallyLocked gives Lock remaining
                // route under the same routed-and-valid test, and always gives Unlock remaining
                // route.
                switch (lockedState)
                {
                    case CyAnalogDeviceAdaptor.CyLockedState.NotLocked:
                        if (routed)
                        {
                            if (routedIsValid)
                            {
                                lockLink.Text = "Lock route";
                                lockLink.Tag = new CyAdvLockInfo(new string[0], new []{ ultraNetName }, true, false);
                                links.Add(lockLink);
                            }
                        }
                        break;
                    case CyAnalogDeviceAdaptor.CyLockedState.FullyLocked:
                        unlockLink.Text = "Unlock route";
                        unlockLink.Tag = new CyAdvLockInfo(new string[0], new []{ ultraNetName }, false, false);
                        links.Add(unlockLink);
                        break;
                    case CyAnalogDeviceAdaptor.CyLockedState.PartiallyLocked:
                        if (routed)
                        {
                            if (routedIsValid)
                            {
                                lockLink.Text = "Lock remaining route";
                                lockLink.Tag = new CyAdvLockInfo(new string[0], new []{ ultraNetName }, true, false);
                                links.Add(lockLink);
                            }
                        }
                        unlockLink.Text = "Unlock remaining route";
                        unlockLink.Tag = new CyAdvLockInfo(new string[0], new []{ ultraNetName }, false, false);
                        links.Add(unlockLink);
                        break;
                }
                // If net has sub nets, then don't provide rip-up and re-route for the entire net.
                // Instead, supply subnet listings in sub-fly-outs.
                if (!hasSubNets)
                {
                    bool hasConcreteLoc = ResModel.HasConcreteLocation(ultraNetName);
                    BarCommand ripUpCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.RipUpId);
                    BarCommandLink ripUpLink = ripUpCmd.CreateCommandLink();
                    ripUpLink.Enabled = hasConcreteLoc ? DefaultableBoolean.True : DefaultableBoolean.False;
                    ripUpLink.Tag = ultraNetName;
                    links.Add(ripUpLink);

                    BarCommand reRouteCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.RerouteId);
                    var reRouteLink = reRouteCmd.CreateCommandLink();
                    reRouteLink.Enabled = hasConcreteLoc ? DefaultableBoolean.True : DefaultableBoolean.False;
                    reRouteLink.Text = "Re-route";
                    reRouteLink.Tag = ultraNetName;
                    links.Add(reRouteLink);

                    // Check if net had complete locked route with locked route having 
                    // net name reflective of entire net and not that of the subnet name, if exists.
                    if (ResModel.NetHasUltraNetLockedRoute(ultraNetName))
                    {
                        BarCommandLink unlockObsoleteRouteLink = lockCmd.CreateCommandLink();
                        unlockObsoleteRouteLink.Text = "Remove obsolete \"Entire Net\" route data";
                        unlockObsoleteRouteLink.Tag = new CyAdvLockInfo(new string[0], new[] { ultraNetName }, false, true);
                        links.Add(unlockObsoleteRouteLink);
                    }
                }
                else
                {
                    // With subnets, Rip up and Re-route each become a popup. The first entry is
                    // Entire net, followed by one Subnet entry for each subnet. Each subnet entry
                    // is enabled by that subnet's own concrete location; the Entire net entries
                    // leave Enabled as it is.
                    BarCommand popupDropDownCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.EnabledPopUpId);
                    BarPopupButtonLink popupDropDownLink =
                        popupDropDownCmd.CreateCommandLink() as BarPopupButtonLink;
                    popupDropDownLink.Text = "Rip up";
                    BarPopupButtonLink popupReRouteLink =
                        popupDropDownCmd.CreateCommandLink() as BarPopupButtonLink;
                    popupReRouteLink.Text = "Re-route";
                    BarCommand ripUpCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.RipUpId);
                    BarCommand reRouteCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.RerouteId);
                    BarCommandLink ripUpLink = ripUpCmd.CreateCommandLink();
                    ripUpLink.Text = "Entire net";
                    ripUpLink.Tag = ultraNetName;
                    popupDropDownLink.CommandLinks.Add(ripUpLink);
                    BarCommandLink reRouteLink = reRouteCmd.CreateCommandLink();
                    reRouteLink.Text = "Entire net";
                    reRouteLink.Tag = ultraNetName;
                    popupReRouteLink.CommandLinks.Add(reRouteLink);
                    foreach (string subNetName in ResModel.GetNetsFromUltraNet(ultraNetName))
                    {
                        bool hasConcreteLoc = ResModel.HasConcreteLocation(subNetName);
                        BarCommandLink ripUpSubNetLink = ripUpCmd.CreateCommandLink();
                        ripUpSubNetLink.Text = "Subnet: " + subNetName;
                        ripUpSubNetLink.Tag = subNetName;
                        ripUpSubNetLink.Enabled = hasConcreteLoc ? DefaultableBoolean.True : DefaultableBoolean.False;
                        popupDropDownLink.CommandLinks.Add(ripUpSubNetLink);
                        BarCommandLink reRouteSubNetLink = reRouteCmd.CreateCommandLink();
                        reRouteSubNetLink.Text = "Subnet: " + subNetName;
                        reRouteSubNetLink.Enabled = hasConcreteLoc ? DefaultableBoolean.True : DefaultableBoolean.False;
                        reRouteSubNetLink.Tag = subNetName;
                        popupReRouteLink.CommandLinks.Add(reRouteSubNetLink);
                    }
                    links.Add(popupDropDownLink);
                    links.Add(popupReRouteLink);
                }
            }
            return links;
        }

        /// <summary>
        /// muxName keys the common links and the mux info; muxInstName is used only to build the
        /// element path. When editing is allowed, the method adds popups for lock, unlock, rip-up
        /// and re-route, with one "Channel i" entry for each arm, counted from 0.
        /// </summary>
        internal List<BarCommandLink> CreateMuxContextMenuLinks(string muxName, string muxInstName)
        {
            // There is only a single Element path for this object
            int warning;
            List<CyElabInfoDB.CyElabPathInfo> path = ResModel.ElabInfoDB.CreateElabPathInfo(muxInstName, false, out warning);
            List<BarCommandLink> links = CreateComponentContextMenuLinks(muxName, path);
            if (!AdvControl.Readonly && ResModel.SupportsRouteEditing())
            {
                BarCommand popupDropDownCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.EnabledPopUpId);
                BarPopupButtonLink reRoutePopDownLink = (BarPopupButtonLink)popupDropDownCmd.CreateCommandLink();
                reRoutePopDownLink.Text = "Re-route";

                BarPopupButtonLink lockPopDownLink = (BarPopupButtonLink)popupDropDownCmd.CreateCommandLink();
                lockPopDownLink.Text = "Lock";

                BarPopupButtonLink unlockPopDownLink = (BarPopupButtonLink)popupDropDownCmd.CreateCommandLink();
                unlockPopDownLink.Text = "Unlock";

                BarPopupButtonLink ripUpPopDownLink = (BarPopupButtonLink)popupDropDownCmd.CreateCommandLink();
                ripUpPopDownLink.Text = "Rip-up";

                BarCommand rerouteArmCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.RerouteMuxArmId);
                BarCommand lockArmCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.LockMuxArmId);
                BarCommand unlockArmCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.UnlockMuxArmId);
                BarCommand ripUpArmCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.RipUpMuxId);

                CyADVMuxInfo muxInfo = ResModel.GetMuxInfo(muxName);

                BarCommandLink ripUpMuxArmLink = ripUpArmCmd.CreateCommandLink();
                ripUpMuxArmLink.Text = "Entire Mux";
                // The whole-mux rip-up is tagged with the mux info itself. Each arm entry is
                // tagged with a CyAdvMuxArmInfo that holds the mux and the arm index.
                ripUpMuxArmLink.Tag = muxInfo;
                ripUpPopDownLink.CommandLinks.Add(ripUpMuxArmLink);
                for (int i = 0; i < muxInfo.ArmCount; i++)
                {
                    string armName = String.Format("Channel {0}", i);
                    CyAdvMuxArmInfo info = new CyAdvMuxArmInfo(muxInfo, i);

                    string armNet = muxInfo.Arm(i);
                    bool hasArmConcreteLoc = ResModel.HasConcreteLocation(armNet);
                    CyAnalogDeviceAdaptor.CyLockedState lockedState = ResModel.MuxArmLockedInternally(muxInfo, i);

                    BarCommandLink rerouteLink = rerouteArmCmd.CreateCommandLink();
                    rerouteLink.Text = armName;
                    rerouteLink.Tag = info;
                    rerouteLink.Enabled = hasArmConcreteLoc ? DefaultableBoolean.True : DefaultableBoolean.False;
                    reRoutePopDownLink.CommandLinks.Add(rerouteLink);

                    // An arm that is partially locked shows up in both the Lock and the Unlock
                    // popups.
                    if (lockedState == CyAnalogDeviceAdaptor.CyLockedState.NotLocked ||
                        lockedState == CyAnalogDeviceAdaptor.CyLockedState.PartiallyLocked)
                    {
                        BarCommandLink lockLink = lockArmCmd.CreateCommandLink();
                        lockLink.Text = armName;
                        lockLink.Tag = info;
                        lockPopDownLink.CommandLinks.Add(lockLink);
                    }

                    if (lockedState == CyAnalogDeviceAdaptor.CyLockedState.FullyLocked ||
                        lockedState == CyAnalogDeviceAdaptor.CyLockedState.PartiallyLocked)
                    {
                        BarCommandLink unlockLink = unlockArmCmd.CreateCommandLink();
                        unlockLink.Text = armName;
                        unlockLink.Tag = info;
                        unlockPopDownLink.CommandLinks.Add(unlockLink);
                    }

                    BarCommandLink ripUpLink = ripUpArmCmd.CreateCommandLink();
                    ripUpLink.Text = armName;
                    ripUpLink.Tag = info;
                    ripUpLink.Enabled = hasArmConcreteLoc ? DefaultableBoolean.True : DefaultableBoolean.False;
                    ripUpPopDownLink.CommandLinks.Add(ripUpLink);
                }
                // The separator goes only on the first of lock, unlock and re-route to be added;
                // rip-up never starts a group. If routing is not valid and no arm is locked, lock
                // and unlock are both left out, and re-route carries the separator.
                bool beginGroup = true;
                bool routedIsValid = ResModel.IsRoutingInfoValidFor(muxInfo.Guts());
                if (routedIsValid && lockPopDownLink.CommandLinks.Count > 0)
                {
                    lockPopDownLink.BeginAGroup = beginGroup;
                    links.Add(lockPopDownLink);
                    beginGroup = false;
                }
                if (unlockPopDownLink.CommandLinks.Count > 0)
                {
                    unlockPopDownLink.BeginAGroup = beginGroup;
                    links.Add(unlockPopDownLink);
                    beginGroup = false;
                }
                // Rip-up and Re-route are always added, even when the loop had no arms to list.
                links.Add(ripUpPopDownLink);
                reRoutePopDownLink.BeginAGroup = beginGroup;
                links.Add(reRoutePopDownLink);
            }

            return links;
        }

        /// <summary>
        /// Builds the canvas-wide links: Lock all, which starts a group, Unlock all, Refresh only
        /// while the debugger is running, Copy, and Select all.
        /// </summary>
        internal List<BarCommandLink> CreateDiagramContextMenuLinks()
        {
            List<BarCommandLink> links = new List<BarCommandLink>();
            BarCommand lockAllCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.LockAllId);
            BarCommandLink lockAllLink = lockAllCmd.CreateCommandLink();
            lockAllLink.BeginAGroup = true;
            links.Add(lockAllLink);

            BarCommand unlockAllCmd = Framework.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.UnlockAllId);
            links.Add(unlockAllCmd.CreateCommandLink());

            if (AdvControl.ParentEditor.DebuggerProvider.Debugging)
            {
                BarCommand refreshCmd = Framework.GetCommand(AdvControl.ParentEditor.DebuggerProvider.RefreshCommandId);
                links.Add(refreshCmd.CreateCommandLink());
            }

            BarCommand copyCmd = Framework.GetCommand(CyCommandIDs.EditCopy);
            links.Add(copyCmd.CreateCommandLink());

            BarCommand selectAllCmd = Framework.GetCommand(CyCommandIDs.EditSelectAll);
            links.Add(selectAllCmd.CreateCommandLink());

            return links;
        }

        /// <summary>
        /// Builds a popup menu from the links. It returns null when the menu ends up empty, so
        /// callers must check for null before showing it.
        /// </summary>
        public static CyPopupMenu CreatePopupMenu(NorleNoFramework framework, IEnumerable<BarCommandLink> links)
        {
            // First create our menu item
            CyPopupMenu contextMenu = new CyPopupMenu(framework, new CyUniqueID(typeof(CyAnalogDeviceEditor).FullName, 
                                                                                typeof(CyAnalogDeviceEditor).GUID, 
                                                                                "Analog device editor popup menu"));

            // Add all links
            foreach (BarCommandLink link in links)
            {
                contextMenu.CommandLinks.Add(link);
                // Refreshes each command's validity as its link is added, so enabled states are
                // current when the menu opens.
                framework.UpdateCommandValidity(link.CommandCore);
            }

            return contextMenu.CommandLinks.Count == 0 ? null : contextMenu;
        }

        /// <summary>
        /// On a shape, CallMethod sends the click to one of three handlers according to the kind of
        /// shape: instance, device element with a switch flag, or net name. On empty canvas the
        /// diagram-only menu is shown.
        /// </summary>
        private void ProcessRightDiagramClick(MouseEventArgs e)
        {
            Point clientPos = e.Location;
            CyShape shape = Canvas.GetItemAt(clientPos);
            if (shape != null)
            {
                CyAnalogDeviceAdaptor.CallMethod(ResModel, shape,
                    (CyInst ffbInst) => _mouseRightClick(shape, ffbInst, e.Location), 
                    (string advName, bool isSwitch) => _mouseRightClick(shape, isSwitch, e.Location), 
                    (string netName) => _mouseRightClick(shape, netName, e.Location), false);
            }
            else
            {
                _mouseRightClick(e.Location);
            }
        }

        /// <summary>
        /// Shows the diagram-only menu at the clicked point.
        /// </summary>
        private void _mouseRightClick(Point clientPoint)
        {
            CyPopupMenu contextMenu = CreatePopupMenu(Framework, CreateDiagramContextMenuLinks());
            if(contextMenu.CommandLinks.Count > 0)
            {
                contextMenu.Show(Canvas, clientPoint);
            }
        }

        /// <summary>
        /// Menu for an instance shape. FFB or port-pin links are added only when exactly one rtl
        /// name uses the shape, and the canvas-wide links always follow. Each section's first link
        /// starts a group.
        /// </summary>
        private bool _mouseRightClick(CyShape shape, CyInst inst, Point clientPoint)
        {
            List<BarCommandLink> links = new List<BarCommandLink>();

            CyPkFFBLocation.FFBType ffbType;
            int advNameIndex, portIndex;

            if (CyAnalogDeviceAdaptor.IsFFB(inst, out ffbType, out advNameIndex))
            {
                List<string> rtlNames = new List<string>(ResModel.UsedBy(shape));
                if (rtlNames.Count == 1)
                {
                    List<BarCommandLink> ffbLinks = CreateFfbComponentContextMenuLinks(rtlNames[0]);
                    if (ffbLinks.Count > 0)
                    {
                        ffbLinks[0].BeginAGroup = true;
                        links.AddRange(ffbLinks);
                    }
                }
            }
            else if (CyAnalogDeviceAdaptor.IsPortPin(ResModel.DWRMgr, inst, out portIndex, out advNameIndex))
            {
                List<string> rtlNames = new List<string>(ResModel.UsedBy(shape));
                if (rtlNames.Count == 1)
                {
                    List<BarCommandLink> pinLinks = CreatePinComponentContextMenuLinks(EditorMgr, rtlNames[0]);
                    if (pinLinks.Count > 0)
                    {
                        pinLinks[0].BeginAGroup = true;
                        links.AddRange(pinLinks);
                    }
                }
            }
            List<BarCommandLink> diagramLinks = CreateDiagramContextMenuLinks();
            if (diagramLinks.Count > 0)
            {
                diagramLinks[0].BeginAGroup = true;
                links.AddRange(diagramLinks);
            }
            
            CyPopupMenu contextMenu = CreatePopupMenu(Framework, links);
            if (contextMenu != null)
            {
                contextMenu.Show(Canvas, clientPoint);
            }
            // Always reports the click as handled.
            return true;
        }

        /// <summary>
        /// Every name using the shape is treated as a net name. Only a single name leads to net or
        /// mux links.
        /// </summary>
        private bool _mouseRightClick(CyShape shape, bool isSwitch, Point clientPoint)
        {
            List<string> netNames = new List<string>(ResModel.UsedBy(shape));
            return _mouseRightClick(shape, netNames, isSwitch, clientPoint);
        }
        /// <summary>
        /// Wraps a single net name as a list and treats it as not a switch.
        /// </summary>
        private bool _mouseRightClick(CyShape shape, string netName, Point clientPoint)
        {
            return _mouseRightClick(shape, new List<string>{ netName }, false, clientPoint);
        }
        /// <summary>
        /// Switch links come first. If exactly one net name is given, the signal's mux lookup
        /// decides between mux links and net links; zero or several names give only switch and
        /// diagram links.
        /// </summary>
        private bool _mouseRightClick(CyShape shape, List<string> netNames, bool isSwitch, Point clientPoint)
        {
            List<BarCommandLink> links = new List<BarCommandLink>();

            if (isSwitch)
            {
                string advName = CyAnalogDeviceAdaptor.GetAdvName(shape);
                List<BarCommandLink> switchLinks = CreateSwitchContextMenuLinks(advName);
                if (switchLinks.Count > 0)
                {
                    switchLinks[0].BeginAGroup = true;
                    links.AddRange(switchLinks);
                }
            }
            if (netNames.Count == 1)
            {
                string ultraNetName;
                // For a mux signal, the menu is built under the net name returned by this lookup,
                // not under the name that was passed in.
                CyADVentMuxInfo muxInfo = ResModel.RoutingResults.GetMuxInfoFromSignalName(netNames[0], out ultraNetName);
                if (muxInfo != null)
                {
                    List<BarCommandLink> muxLinks = CreateMuxContextMenuLinks(ultraNetName, muxInfo.InstName);
                    if (muxLinks.Count > 0)
                    {
                        muxLinks[0].BeginAGroup = true;
                        links.AddRange(muxLinks);
                    }
                }
                else
                {
                    List<BarCommandLink> netLinks = CreateNetContextMenuLinks(netNames[0]);
                    if (netLinks.Count > 0)
                    {
                        netLinks[0].BeginAGroup = true;
                        links.AddRange(netLinks);
                    }
                }
            }
            List<BarCommandLink> diagramLinks = CreateDiagramContextMenuLinks();
            if (diagramLinks.Count > 0)
            {
                diagramLinks[0].BeginAGroup = true;
                links.AddRange(diagramLinks);
            }

            CyPopupMenu contextMenu = CreatePopupMenu(Framework, links);
            if (contextMenu != null)
            {
                contextMenu.Show(Canvas, clientPoint);
            }
            return true;
        }

        /// <summary>
        /// Passes the start request to the ohm-meter controller.
        /// </summary>
        public void StartOhmMeter(CyInst inst, CyOhmData startData)
        {
            m_ohmMeterController.StartOhmMeter(inst, startData);
        }

        public void RestartOhmMeter()
        {
            m_ohmMeterController.Restart();
        }

        /// <summary>
        /// Redraws the rats nest from scratch for the selected Net and MuxNet rows. Other row kinds
        /// are skipped. A signal gets lines only when routing results are missing, or its routing
        /// is invalid or incomplete.
        /// </summary>
        private void UpdateRatsNest()
        {
            // Need to clear the ratsnest
            ClearRatsNest();

            // Used only as a set of signal names, so a signal shared by several selected rows is
            // drawn once.
            Dictionary<string, string> ratsnestAdded = new Dictionary<string, string>();

            foreach (CyTableViewRow selectedRow in TableView.Selection.SelectedItems)
            {
                CyAdvRowEntry rowData = selectedRow.Tag as CyAdvRowEntry;
                switch (rowData.Type)
                {
                    case CyAdvRowEntryType.Net:
                    case CyAdvRowEntryType.MuxNet:
                        CyAdvRowFitterSignalEntry rowFit = (CyAdvRowFitterSignalEntry)rowData;
                        if (!ratsnestAdded.ContainsKey(rowFit.FitterSignalName))
                        {
                            // Fully and validly routed signals are not recorded in the set, so
                            // they are checked again for each further row that shares them.
                            if (ResModel.RoutingResults == null || !ResModel.IsRoutingInfoValidFor(rowFit.FitterSignalName) || !ResModel.IsRoutingInfoCompleteFor(rowFit.FitterSignalName))
                            {
                                // Add ratsnest from start to end nodes of sub nets
                                ratsnestAdded.Add(rowFit.FitterSignalName, null);

                                // Get connected accessnames
                                var accessNames = ResModel.GetConnectedTerminals(rowFit.FitterSignalName, false);

                                // Build colors
                                var locs = CyOhmMeterController.FindAccessNameLocations(ResModel, Canvas, accessNames);
                                Color color = ColorStore.LoadSelectedColor(rowFit.FitterSignalName);
                                // Links every pair of terminal locations, i < j. Four locations
                                // give 6 lines, 4·3/2; zero or one location gives none.
                                for (int i = 0; i < locs.Count - 1; i++)
                                {
                                    for (int j = i + 1; j < locs.Count; j++)
                                    {
                                        PointF start = locs[i];
                                        PointF end = locs[j];
                                        CyRatsNestLine ratsNest = new CyRatsNestLine(start, end);
                                        ratsNest.Selectable = true;
                                        ratsNest.Editable = false;
                                        // Outline in the signal's selected colour and WireSize
                                        // width, with no fill brush.
                                        Pen pen = CyAnalogDeviceEditorControl.GetUpdatedSelectedOutline(ratsNest, CyAnalogDeviceAdaptor.CyShapeType.Wire, true, false, color, WireSize);
                                        ratsNest.SetAllStyles(new CyStyle(pen, (Brush)null));
                                        Canvas.Add(RatsNestLayerKey, new[] { ratsNest });


                                        // Each line is also registered in the model under its
                                        // signal. That is why ClearRatsNest has to clear both the
                                        // layer and the model.
                                        ResModel.UpdateRatsNestData(rowFit.FitterSignalName, ratsNest);
                                    }
                                }
                            }
                        }
                        break;
                    case CyAdvRowEntryType.FFB:
                    case CyAdvRowEntryType.Pin:
                    case CyAdvRowEntryType.Mux:
                        // Don't do anything with these types
                        break;
                }
            }
        }

        /// <summary>
        /// Empties the rats-nest layer and the model's copy together, so the two never disagree.
        /// </summary>
        private void ClearRatsNest()
        {
            CyLayer layer = Canvas.GetLayer(RatsNestLayerKey);
            Canvas.ClearLayer(layer);
            ResModel.ClearRatsNestData();
        }

        /// <summary>
        /// Picks the canvas cursor in order of priority: an ohm-meter endpoint first, then a shape
        /// that has info data. Otherwise it puts back the default cursor, setting it only when it
        /// differs.
        /// </summary>
        private void UpdateCursor(Point clientPt)
        {
            // First see if we're on the ohmmeter endpoint
            bool isOhmCursor = m_ohmMeterController.UpdateCanvasCursorForOhmEndPoint(Canvas, clientPt);

            if (!isOhmCursor)
            {
                // Secondly, see if we're on a shape that has info data
                bool cursorOverInfoShape = CyAdvDiagramSelectionController.UpdateCanvasCursorForItemsWithInfo(ResModel, Canvas, clientPt);
                if (!cursorOverInfoShape)
                {
                    // If not, check if we need to restore the original cursor
                    if (Canvas.Cursor != Cursors.Default)
                    {
                        Canvas.Cursor = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Starts with an empty selection, which also clears the rats nest, and a cursor that fits
        /// the current point.
        /// </summary>
        void ICyAdvController.TakeControl(Point clientPoint)
        {
            ClearSelection();
            UpdateCursor(clientPoint);
        }

        /// <summary>
        /// Removes the rats-nest lines and cancels the ohm meter. The table selection is not
        /// cleared here.
        /// </summary>
        void ICyAdvController.RelinquishControl()
        {
            ClearRatsNest();
            m_ohmMeterController.Cancel();
        }

        void ICyAdvController.DiagramMouseMove(MouseEventArgs e)
        {
            UpdateCursor(e.Location);
        }

        /// <summary>
        /// The ohm meter gets the first chance at a left click; selection runs only if it did not
        /// take the click. A right click opens a context menu. Other buttons are ignored.
        /// </summary>
        void ICyAdvController.DiagramMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                bool handled = m_ohmMeterController.ProcessLeftClick(e);
                if (!handled)
                {
                    ProcessLeftDiagramClick(e);
                }
            }
			else if (e.Button == MouseButtons.Right)
			{
				ProcessRightDiagramClick(e);
			}
        }

        void ICyAdvController.TableSelectionChanged(CyTableViewMultiSelectionEventArgs<CyTableViewRow> e)
        {
            ProcessTableSelectionChanged(e);
        }

        /// <summary>
        /// SelectAll is always available with this controller.
        /// </summary>
        bool ICyAdvController.SelectAllSupported
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Only the ohm meter is cancelled when the editor is hidden. The rats nest and the
        /// selection stay.
        /// </summary>
        void ICyAdvController.EditorHidden()
        {
            m_ohmMeterController.Cancel();
        }

        /// <summary>
        /// Restarts the ohm meter after the model changes, so its readings follow the new data.
        /// </summary>
        void ICyAdvController.DataChanged()
        {
            m_ohmMeterController.Restart();
        }

        /// <summary>
        /// Redraws the rats nest, since its pens take colours from the colour store.
        /// </summary>
        void ICyAdvController.StylesUpdated()
        {
            UpdateRatsNest();
        }

        /// <summary>
        /// Two-point canvas polyline used for rats-nest lines. It can be selected but not edited,
        /// and it widens its hit area so thin lines are easier to click.
        /// </summary>
        [CyTypeMapper]
        [System.Runtime.InteropServices.Guid("BD2000F3-AC41-4359-9CA3-6BDD89C9FF9C")]
        private class CyRatsNestLine : CyGdePolylineShape
        {
            public CyRatsNestLine(PointF start, PointF end)
                : base(new[] { start, end })
            {
                return;
            }

            /// <summary>
            /// Constructor that rebuilds the shape from a CyArchiver. Nothing in this class calls
            /// it.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            protected CyRatsNestLine(CyArchiver ar)
                : base(ar)
            {
            }

            /// <summary>
            /// Grows the edit bounds by 1 on every side, so a 10 by 4 box becomes 12 by 6.
            /// </summary>
            public override System.Drawing.RectangleF pvt_CalcMaxHitTestBounds()
            {
                RectangleF rect = pvt_CalcEditBounds();
                rect.Inflate(new SizeF(1, 1));
                return rect;
            }

            /// <summary>
            /// Hits only when the line is visible and has an outline. The test pen is 2 units wider
            /// than the outline and centred on the path, so an outline of width 1 is tested with
            /// width 3. The pen's colour has no effect on the test, and the pen is disposed
            /// afterwards.
            /// </summary>
            public override bool IsHitting(System.Drawing.PointF pt_world)
            {
                bool matches = false;
                if (Visible)
                {
                    CyStyle s = GetCurrentStyle();
                    if (s.Outline != null)
                    {
                        using (Pen aPen = new Pen(Color.Red, s.Outline.Width + 2))
                        {
                            aPen.Alignment = System.Drawing.Drawing2D.PenAlignment.Center;
                            matches = m_gpath.IsOutlineVisible(pt_world, aPen);
                        }
                    }
                }
                return matches;
            }
        }
    }
}
