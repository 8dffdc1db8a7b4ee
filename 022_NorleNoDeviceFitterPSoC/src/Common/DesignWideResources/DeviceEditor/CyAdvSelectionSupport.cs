/*
 * Keeps the selection of a canvas diagram and a hierarchical table view in step by turning each
 * side's selection into rtl names, fitter signal names and package locations that the other side
 * can consume. On the diagram side, SelectInDiagram takes locations and signal names, picks
 * matching shapes through caller-supplied maps and scrolls to them. GatherSelectionData turns a
 * mouse click into the name lists a caller should apply. On the table side, SelectInTable selects
 * and expands the rows that match given names. The two Get…SelectedItemsFromTable methods read
 * selected rows back as names and locations. Both classes are static and hold no state, so every
 * canvas, model, map and table is passed in by the caller.
 */
namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;

    using NorleNo.Common.Base.Controls;
    using NorleNo.Common.GdeGfxlib;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Common.Db.DeviceDb.Catalog;
    using NorleNo.Common.Db.GarreTec;
    using NorleNo.Device.FitterPSoC.Common.Analog;
    using NorleNo.Framework;
    using CySelectionType = NorleNo.Common.GdeGfxlib.CySelectionTypes;

    /// <summary>
    /// Stateless helpers that translate between canvas shapes and the model's names and locations,
    /// using the CyAnalogDeviceAdaptor and CyAnalogDeviceModel passed in.
    /// </summary>
    internal static class CyAdvDiagramSelectionController
    {
        #region Delegate

        /// <summary>
        /// Callback that maps an rtl name to its associated fitter signal names;
        /// GatherSelectionData calls it for each rtl name it adds or removes, so those names'
        /// signals follow them.
        /// </summary>
        public delegate IEnumerable<string> CyStringGetter(string rtlName);

        #endregion


        #region Diagram Support (for both Analog and Digital)

        /// <summary>
        /// Both lists are null, so SelectInDiagram takes its clear branch, which never reads the
        /// model or either map; that is why passing null for them is acceptable here.
        /// </summary>
        public static void ClearSelectionInDiagram(NorleNoCanvas canvas)
        {
            SelectInDiagram(null, canvas, null, null, null, null);
        }

        /// <summary>
        /// Linear scan over every canvas shape that returns the first instance whose package
        /// location has the same long value as the given one, or null when none matches. Matching
        /// is by GetLocationAsLong, not by object identity, so a distinct but equal location object
        /// still finds the instance.
        /// </summary>
        public static CyInst Find(CyPkChip chip, ICyResourceModelMgr mgr, NorleNoCanvas canvas, CyPkLocation location)
        {
            // Computed once before the loop rather than for each shape.
            long lookForLoc = location.GetLocationAsLong();
            foreach (CyShape shape in canvas.Shapes)
            {
                CyAnalogDeviceAdaptor.CyShapeType shapeType;
                CyAnalogDeviceAdaptor.GetAdvName(shape, out shapeType);
                // The name that GetAdvName returns is discarded; only the out shape type is used,
                // so wires, switches, nets and terminals are skipped.
                if (shapeType == CyAnalogDeviceAdaptor.CyShapeType.Inst)
                {
                    CyInstShape instShape = shape as CyInstShape;
                    CyPkLocation loc = CyAnalogDeviceAdaptor.GetInstPkLocation(chip, mgr, instShape.Instance);
                    if (loc != null && loc.GetLocationAsLong() == lookForLoc)
                    {
                        return instShape.Instance;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Select in the diagram (based on the passed in locations and fitter signal names).
        /// 
        /// In Analog, locations is the primary selection mechanism (particularly for masters).
        /// In digital, not all elements in the diagram contain a location.
        /// </summary>
        public static void SelectInDiagram(CyAnalogDeviceModel resModel, NorleNoCanvas canvas,
                Dictionary<string, List<CyShape>> advNameToShapeMap, Dictionary<string, CyInstShape> locToInstShapesMap, List<CyPkLocation> locations, List<string> fsNames)
        {
            // Rendering stays suspended until the end of the method, so un-styling, the selection
            // change and scrolling appear as one update; each branch reaches ResumeRendering.
            canvas.SuspendRendering();
            // The previously selected shapes lose their selection style first, so shapes dropped
            // from the selection are not left highlighted; the new set is styled further down.
            CyAnalogDeviceEditorControl.UpdateStyleForSelection(canvas.SelectedShapes, false);
            // Only when both lists are null or empty is the selection cleared. If locations is
            // non-empty, resModel and locToInstShapesMap must be non-null. If fsNames is
            // non-empty, resModel and advNameToShapeMap must be non-null.
            if ((locations == null || locations.Count == 0) && (fsNames == null || fsNames.Count == 0))
            {
                canvas.ClearSelectedItems();
            }
            else
            {
                // Hash sets keep a shape reached by several locations or signals to a single
                // entry. Shapes found by location go to the primary scroll set; wire and switch
                // shapes found by signal go only to the fallback set.
                HashSet < CyShape > shapesToSelect  = new HashSet<CyShape>();                    
                HashSet<CyShape> shapesToScrollTo  = new HashSet<CyShape>();
                HashSet<CyShape> fallbackShapesToScrollTo = new HashSet<CyShape>();
                if(locations != null)
                {
                    foreach (CyPkLocation loc in locations)
                    {
                        // The map holds one shape per location key, so each location can add at
                        // most one shape.
                        string key = CyAnalogDeviceAdaptor.GetLocKey(loc);
                        if (locToInstShapesMap.ContainsKey(key))
                        {  // Since some shapes (for example fb4_comp) in Analog has same location, must find the one that is used.
                            CyShape shape = locToInstShapesMap[key];
                            // A location alone is not enough: hidden shapes and shapes the model
                            // does not report as used are not selected.
                            if(shape.Visible && resModel.Used(shape))
                            {
                                shapesToSelect.Add(shape);                            
                                shapesToScrollTo.Add(shape);
                            }
                        }
                    }
                }

                if (fsNames != null)
                {                   
                    foreach (string fsName in fsNames)
                    {
                        // Each signal name expands to the adv names of its active route; only Wire
                        // and Switch entries are mapped to shapes, and any other type falls
                        // through the switch unused.
                        IEnumerable<CyADVentName> advNames = resModel.GetActiveRouteByFitterSignal(fsName);
                        foreach (CyADVentName advName in advNames)
                        {
                            switch (advName.Type)
                            {
                                case CyADVentNameType.Wire:
                                case CyADVentNameType.Switch:
                                    if (advNameToShapeMap.ContainsKey(advName.Name))
                                    {
                                        // One adv name can map to several shapes; every visible
                                        // one is selected.
                                        foreach (CyShape shape in advNameToShapeMap[advName.Name])
                                        {
                                            if (shape.Visible)
                                            {
                                                shapesToSelect.Add(shape);
                                                fallbackShapesToScrollTo.Add(shape);
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }

                // remove the shapes already explicitly selected from scroll list
                foreach (CyShape shape in canvas.SelectedShapes)
                {
                    // canvas.SelectedShapes still holds the old selection here, so only newly
                    // selected shapes remain as scroll targets; if every target was already
                    // selected, the view does not move.
                    shapesToScrollTo.Remove(shape);
                    fallbackShapesToScrollTo.Remove(shape);
                }
                
                // Select the shapes and try to bring into view (be careful about leaving a shape selected and scrolled off screen
                CyAnalogDeviceEditorControl.UpdateStyleForSelection(shapesToSelect, true);

                // Replace makes the canvas selection exactly shapesToSelect; if nothing visible
                // and used matched, the canvas ends with nothing selected.
                canvas.SetSelectedItems(CySelectionType.Replace, shapesToSelect);
                // Location-found shapes take priority. For example, if location L hits instance A
                // and signal N hits wires W1 and W2, the view scrolls to A alone; the wires are
                // scroll targets only when no new instance was found.
                if (shapesToScrollTo.Count > 0)
                {
                    canvas.ScrollToShapes(shapesToScrollTo);
                }
                else if (fallbackShapesToScrollTo.Count > 0)
                {
                    canvas.ScrollToShapes(fallbackShapesToScrollTo);
                }
            }
            canvas.ResumeRendering();
        }

        /// <summary>
        /// Interprets a mouse click. It returns true when the caller should apply rtlNames and
        /// fsNames as the new selection; empty lists then mean clear. It returns false when the
        /// selection should stay as it is. The out lists are always new and non-null, even when it
        /// returns false.
        /// </summary>
        public static bool GatherSelectionData(CyAnalogDeviceModel resModel, NorleNoCanvas canvas, MouseEventArgs e, CyStringGetter getAssociatedFsNames,
            out CyShape shapeClicked, out List<string> rtlNames, out List<string> fsNames, out bool isMultSelect)
        {
            shapeClicked = null;
            isMultSelect = false;
            rtlNames = new List<string>();
            fsNames = new List<string>();
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Keys modifierKeysPressed = Control.ModifierKeys;
                // Only Control alone counts as multi-select; Ctrl+Shift or other combinations
                // behave like a plain click.
                isMultSelect = modifierKeysPressed == Keys.Control;
                shapeClicked = canvas.GetItemAt(e.Location);
                if (shapeClicked == null)
                {
                    if (isMultSelect)
                    {
                        // In multselect (ctrl-click) on a blank area in the  canvas, we 
                        // simply want to do nothing.  -- don't clear the list.
                        return false;
                    }
                    else
                    {
                        // A plain click on empty canvas returns true with empty lists, which the
                        // Select methods treat as clearing the selection.
                        return true;
                    }
                }
                // A ctrl-click starts from the names of the diagram's current selection and then
                // toggles only the clicked shape's contribution, so the lists describe the whole
                // resulting selection.
                if (isMultSelect)
                {
                    // if ctrl-click, then we will "add" or "remove" (toggle) the  selection state of the  the item the user 
                    // has ctrl-clicked and emit a list that is the exact set of things in the table that need to be selected.
                    // (in theory, other views could support multselect, but if not or not as granular, the sorta must treat
                    // the new selection as a replace).
                    GetSelectedInfoFromDiagram(resModel, canvas, rtlNames, fsNames);

                    CyPkLocation shapeLoc = null;
                    string shapeFsName = null;
                    // CallMethod dispatches on the shape's kind. An instance records its package
                    // location in shapeLoc; an adv wire or switch records the UltraNet name of its
                    // adv name in shapeFsName; a net records its own name in shapeFsName.
                    CyAnalogDeviceAdaptor.CallMethod(resModel, shapeClicked, 
                        // doInstance
                        ffbInst =>
                        {
                            CyPkChip chip = resModel.MappedDesign.Chip;
                            shapeLoc = resModel.GetInstLocation(chip, resModel.DWRMgr, ffbInst);
                            return true;
                        },
                        // doAdv
                        (advName, isSwitch)  =>
                        {
                            shapeFsName = resModel.AdvNameToUltraNetName(advName);
                            return true;
                        },
                        // doNet
                        netName =>
                        {
                            shapeFsName = netName;
                            return true;
                        },
                        // doTerminal (just ignore)
                        true);

                    // Selected is the canvas state before this click is applied, so a selected
                    // shape is removed and an unselected one is added.
                    if (shapeClicked.Selected)
                    {
                        // if click on an already selected shape, then we 
                        // should be removing items from selection list.

                        if (shapeLoc != null)
                        {
                            // UsedBy on the location gives the rtl names occupying it; each is
                            // removed along with the signal names the callback associates with it.
                            // A single Remove suffices because GetSelectedInfoFromDiagram never
                            // adds duplicates.
                            foreach (string s in resModel.UsedBy(shapeLoc))
                            {
                                rtlNames.Remove(s);
                                foreach (string fsName in getAssociatedFsNames(s))
                                {
                                    fsNames.Remove(fsName);
                                }
                            }
                        }
                        if (!String.IsNullOrEmpty(shapeFsName))
                        {
                            fsNames.Remove(shapeFsName);
                        }
                    }
                    else
                    {
                        // Else add things to selection list...
                        if (shapeLoc != null)
                        {
                            // An rtl name already present is not re-added, and its associated
                            // signal names are then not added again either.
                            foreach (string s in resModel.UsedBy(shapeLoc))
                            {
                                if (!rtlNames.Contains(s))
                                {
                                    rtlNames.Add(s);
                                    foreach (string fsName in getAssociatedFsNames(s))
                                    {
                                        if (!fsNames.Contains(fsName))
                                        {
                                            fsNames.Add(fsName);
                                        }
                                    }
                                }
                            }
                        }
                        if (!String.IsNullOrEmpty(shapeFsName) && !fsNames.Contains(shapeFsName))
                        {
                            fsNames.Add(shapeFsName);
                        }
                    }
                    return true;
                }
                else
                {
                    // A plain click on a shape that is already selected skips this block and
                    // returns false, so the current selection stays unchanged.
                    if (!shapeClicked.Selected)
                    {
                        // Replacement case: the lists start empty, so the result holds only what
                        // the clicked shape contributes.
                        CyPkLocation loc = null;
                        string fsName = null;
                        CyAnalogDeviceAdaptor.CallMethod(resModel, shapeClicked,
                            // doInstance
                            ffbInst =>
                            {
                                CyPkChip chip = resModel.MappedDesign.Chip;
                                loc = resModel.GetInstLocation(chip, resModel.DWRMgr, ffbInst);
                                return true;
                            },
                            // doAdv
                            (advName, isSwitch) =>
                            {
                                fsName = resModel.AdvNameToUltraNetName(advName);
                                return true;
                            },
                            // doNet
                            netName =>
                            {
                                fsName = netName;
                                return true;
                            },
                            // doTerminal (just ignore)
                            true);

                        // Same expansion as the ctrl-click add path: each rtl name using the
                        // location, plus its associated signal names, each added once.
                        if (loc != null)
                        {
                            foreach (string s in resModel.UsedBy(loc))
                            {
                                if (!rtlNames.Contains(s))
                                {
                                    rtlNames.Add(s);
                                    foreach (string fs in getAssociatedFsNames(s))
                                    {
                                        if (!fsNames.Contains(fs))
                                        {
                                            fsNames.Add(fs);
                                        }
                                    }
                                }
                            }
                        }
                        if (!String.IsNullOrEmpty(fsName))
                        {
                            fsNames.Add(fsName);
                        }
                        return true;
                    }
                }
            }

            // Reached for any non-left button and for a plain click on an already selected shape.
            return false;
        }

        /// <summary>
        /// Sets the hand cursor when the model has info for the shape under the point and returns
        /// true. Otherwise it returns false and leaves the cursor as it is for the caller to reset.
        /// </summary>
        public static bool UpdateCanvasCursorForItemsWithInfo(CyAnalogDeviceModel resModel, NorleNoCanvas canvas, Point clientPoint)
        {
            CyShape shape = canvas.GetItemAt(clientPoint);            
            if (resModel.GetInfo(shape) != null)
            {
                // Assigns only when the cursor differs, so repeated mouse moves over the same
                // shape do not reassign it.
                if (canvas.Cursor != Cursors.Hand)
                {
                    canvas.Cursor = Cursors.Hand;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Converts the canvas's current selection into names, appending to the lists passed in
        /// without duplicates. An instance shape adds UsedBy(shape) to rtlNames, an adv shape adds
        /// UsedBy(shape) to fsNames, and a net adds its own name to fsNames.
        /// </summary>
        private static void GetSelectedInfoFromDiagram(CyAnalogDeviceModel resModel, NorleNoCanvas canvas, List<string> rtlNames, List<string> fsNames)
        {
            CyShape[] selectedShapes = canvas.SelectedShapes;
            for (int i = 0; i < selectedShapes.Length; i++)
            {
                CyShape shape = selectedShapes[i];
                CyAnalogDeviceAdaptor.CallMethod(resModel, shape,
                    inst =>
                    {
                        foreach (string s in resModel.UsedBy(shape))
                        {
                            if (!rtlNames.Contains(s))
                            {
                                rtlNames.Add(s);
                            }
                        }
                        return true;
                    },
                    (advName, isSwitch) =>
                    {
                        foreach (string s in resModel.UsedBy(shape))
                        {
                            if (!fsNames.Contains(s))
                            {
                                fsNames.Add(s);
                            }
                        }
                        return true;
                    },
                    netName =>
                    {
                        if (!fsNames.Contains(netName))
                        {
                            fsNames.Add(netName);
                        }
                        return true;
                    },
                    true);
            }
        }

        #endregion
    }

    /// <summary>
    /// Stateless table helpers. Rows are identified through their Tag: instance entries carry
    /// RtlName and Location, and fitter signal entries carry FitterSignalName.
    /// </summary>
    internal static class CyAdvTableSelectionController
    {
        #region Table Support

        /// <summary>
        /// Both lists are null, so SelectInTable unselects everything and clears the current cell.
        /// </summary>
        public static void ClearSelectionInTable(CyTableView<CyTableViewMultiRowSelector> tableView)
        {
            SelectInTable(tableView, null, null);
        }

        /// <summary>
        /// ExpandAll runs before SelectAll and the current cell moves to the first row; an empty
        /// table is left untouched.
        /// </summary>
        public static void SelectAllInTable(CyTableView<CyTableViewMultiRowSelector> tableView)
        {
            if (tableView.Rows.Count > 0)
            {
                tableView.ExpandAll();
                tableView.CurrentCell = tableView.Rows[0].Cells[0];
                tableView.Selection.SelectAll();
                tableView.EnsureCurrentCellVisible();
            }
        }
        /// <summary>
        /// Same selection, with the not-in-table output discarded.
        /// </summary>
        public static void SelectInTable(CyTableView<CyTableViewMultiRowSelector> tableView, List<string> rtlNames, List<string> fsNames)
        {
            IEnumerable<string> ignored;
            SelectInTable(tableView, rtlNames, fsNames, out ignored);
        }

        /// <summary>
        /// The out value lists the rtl names that added no new row. This includes a name whose rows
        /// were all added already by an earlier name. For example, if A and B both match row R, A
        /// adds R, B adds nothing, and B is reported.
        /// </summary>
        public static void SelectInTable(CyTableView<CyTableViewMultiRowSelector> tableView, List<string> rtlNames, List<string> fsNames,
            out IEnumerable<string> rtlNamesNotInTable)
        {
            // If asked to select nothing, then select nothing.
            HashSet<string> tmpRtlNamesNotInTable = new HashSet<string>();
            // Assigned before the early return, so the out value is always non-null and is empty
            // when clearing.
            rtlNamesNotInTable = tmpRtlNamesNotInTable;
            if ((rtlNames == null || rtlNames.Count == 0) && (fsNames == null || fsNames.Count == 0))
            {
                // cancel selection
                if (tableView.Rows.Count > 0)
                {
                    tableView.CurrentCell = null;
                    tableView.Selection.UnselectAll();
                }
                return;
            }

            // The list keeps first-seen order, with rtl-matched rows before signal-matched rows,
            // and its first row becomes the current cell.
            List<CyTableViewRow> rows = new List<CyTableViewRow>();
            if (rtlNames != null)
            {
                foreach (string sel in rtlNames)
                {
                    // pRtlNamesNotInTable becomes true once this name contributes a new row; if it
                    // stays false, the name goes into the not-in-table set.
                    bool pRtlNamesNotInTable = false;
                    foreach (CyTableViewRow row in GetAssociatedInstRowsByRtlName(tableView, sel))
                    {
                        if (!rows.Contains(row))
                        {
                            pRtlNamesNotInTable = true;
                            rows.Add(row);
                        }
                    }
                    if(!pRtlNamesNotInTable)
                        tmpRtlNamesNotInTable.Add(sel);
                }
            }
            if (fsNames != null)
            {
                foreach (string sel in fsNames)
                {
                    // Signal names that match no row are not reported anywhere.
                    foreach (CyTableViewRow row in GetAssociatedRows(tableView, sel))
                    {
                        if (!rows.Contains(row))
                        {
                            rows.Add(row);
                        }
                    }
                }
            }
            if (rows.Count > 0)
            {
                // The current cell is the first collected row's first cell, and
                // ReplaceSelectedItems drops any earlier selection.
                tableView.CurrentCell = rows[0].Cells[0];
                tableView.Selection.ReplaceSelectedItems(rows);
                // Bounds updates are suspended while every ancestor of each selected row is
                // expanded, so rows inside collapsed parents become reachable. The current cell is
                // made visible before updates resume.
                tableView.SuspendBoundsUpdates();
                for (int i = 0; i < rows.Count; i++)
                {
                    for (CyTableViewRow row = rows[i].ParentRow; row != null; row = row.ParentRow)
                    {
                        row.Expanded = true;
                    }
                }
                tableView.EnsureCurrentCellVisible(); // Make sure the first cell is visible
                tableView.ResumeBoundsUpdates();
            }
            else
            {
                // cancel selection
                if (tableView.Rows.Count > 0)
                {
                    // Names were given but no row matched, which ends the same way as an explicit
                    // clear.
                    tableView.CurrentCell = null;
                    tableView.Selection.UnselectAll();
                }
            }
        }

        /// <summary>
        /// Every selected row counts, including children of selected parents. An FFB or Pin row
        /// gives its rtl name plus every location in its subtree. A Mux row gives its rtl name
        /// only, with no locations. A Net or MuxNet row gives its signal name, and other types are
        /// ignored. Each output list is free of duplicates.
        /// </summary>
        public static void GetPhysicallySelectedItemsFromTable(CyTableView<CyTableViewMultiRowSelector> tableView, out List<string> rtlNames, out List<string> fsNames, out List<CyPkLocation> locations)
        {
            rtlNames = new List<string>();
            fsNames = new List<string>();
            locations = new List<CyPkLocation>();

            foreach (CyTableViewRow row in tableView.Selection.SelectedItems)
            {
                CyAdvRowEntry rEntry = row.Tag as CyAdvRowEntry;
                switch(rEntry.Type)
                {
                    case CyAdvRowEntryType.FFB:
                    case CyAdvRowEntryType.Pin:
                        CyAdvRowInstEntry ffbRowEntry = row.Tag as CyAdvRowInstEntry;
                        if (ffbRowEntry != null)
                        {
                            if (!rtlNames.Contains(ffbRowEntry.RtlName))
                            {
                                rtlNames.Add(ffbRowEntry.RtlName);
                            }
                        }

                        // GetLocations recurses, so a selected parent row also yields the
                        // locations of its child instance rows.
                        foreach (CyPkLocation loc in GetLocations(row))
                        {
                            if (!locations.Contains(loc))
                            {
                                locations.Add(loc);
                            }
                        }
                        break;
                    case CyAdvRowEntryType.Mux:
                        CyAdvRowInstEntry muxRowEntry = row.Tag as CyAdvRowInstEntry;
                        if (muxRowEntry != null)
                        {
                            if (!rtlNames.Contains(muxRowEntry.RtlName))
                            {
                                rtlNames.Add(muxRowEntry.RtlName);
                            }
                        }
                        break;
                    case CyAdvRowEntryType.Net:
                    case CyAdvRowEntryType.MuxNet:
                        CyAdvRowFitterSignalEntry netRowEntry = (CyAdvRowFitterSignalEntry)rEntry;
                        if (!fsNames.Contains(netRowEntry.FitterSignalName))
                            fsNames.Add(netRowEntry.FitterSignalName);
                        break;
                }
            }
        }

        /// <summary>
        /// Like the physical variant, but a row with any selected ancestor is skipped, so a
        /// selected parent stands for its subtree. Each newly added FFB, Pin or Mux rtl name queues
        /// the signal names under its row for removal. Removal happens after the loop, so a signal
        /// under a taken instance is dropped even if it was also selected as a separate top-level
        /// row.
        /// </summary>
        public static void GetHighestLevelSelectedItemsFromTable(CyTableView<CyTableViewMultiRowSelector> tableView, out List<string> rtlNames, out List<string> fsNames, out List<CyPkLocation> locations)
        {
            rtlNames = new List<string>();
            fsNames = new List<string>();
            locations = new List<CyPkLocation>();
            List<string> fsNamesToRemove = new List<string>();

            foreach (CyTableViewRow row in tableView.Selection.SelectedItems)
            {
                // check to see if there is a parent row that is already selected.  If row has a selected parent, 
                // then we dont want to add it to the list of selected things.
                bool hasSelectedParentRow = false;
                // Walks all the way to the root, so a selected grandparent also hides the row.
                for (CyTableViewRow parentRow = row.ParentRow; parentRow != null; parentRow = parentRow.ParentRow)
                {
                    if (parentRow.Selected)
                    {
                        hasSelectedParentRow = true;
                        break;
                    }
                }
                if (!hasSelectedParentRow)
                {
                    CyAdvRowEntry rEntry = row.Tag as CyAdvRowEntry;
                    switch(rEntry.Type)
                    {
                        case CyAdvRowEntryType.FFB:
                        case CyAdvRowEntryType.Pin:
                            CyAdvRowInstEntry ffbRowEntry = row.Tag as CyAdvRowInstEntry;
                            if (ffbRowEntry != null)
                            {
                                if (!rtlNames.Contains(ffbRowEntry.RtlName))
                                {
                                    rtlNames.Add(ffbRowEntry.RtlName);

                                    // Remove things like fs "Net_22\routes" in table for UDB
                                    fsNamesToRemove.AddRange(GetFsNames(row));
                                }
                            }

                            // Locations are collected even when the rtl name was already present,
                            // since another row with the same name can hold different locations.
                            foreach (CyPkLocation loc in GetLocations(row))
                            {
                                if (!locations.Contains(loc))
                                {
                                    locations.Add(loc);
                                }
                            }
                            break;
                        case CyAdvRowEntryType.Mux:
                            CyAdvRowInstEntry muxRowEntry = row.Tag as CyAdvRowInstEntry;
                            if (muxRowEntry != null)
                            {
                                if (!rtlNames.Contains(muxRowEntry.RtlName))
                                {
                                    rtlNames.Add(muxRowEntry.RtlName);

                                    // Remove things like fs "Net_22\routes" in table for UDB
                                    fsNamesToRemove.AddRange(GetFsNames(row));
                                }
                            }
                            break;
                        case CyAdvRowEntryType.Net:
                        case CyAdvRowEntryType.MuxNet:
                            CyAdvRowFitterSignalEntry netRowEntry = (CyAdvRowFitterSignalEntry)rEntry;
                            if (!fsNames.Contains(netRowEntry.FitterSignalName))
                            {
                                fsNames.Add(netRowEntry.FitterSignalName);
                            }
                            break;
                        default:
                            break;
                    }
				}
			}
            // remove garbage things like fs "Net_22\routes" in table
            foreach (string fs in fsNamesToRemove)
            {
                // fsNames holds no duplicates, so one Remove per name clears it; names not present
                // are ignored.
                fsNames.Remove(fs);
            }
        }

        /// <summary>
        /// Returns the subtree signal names of the first row whose instance entry has this rtl
        /// name, or an empty array. Later rows with the same rtl name are not consulted.
        /// </summary>
        public static IEnumerable<string> GetAssociatedFsNames(CyTableViewBase tableView, string rtlName)
        {
            foreach (CyTableViewRow row in tableView.GetAllRows())
            {
                CyAdvRowInstEntry rEntry = row.Tag as CyAdvRowInstEntry;
                if (rEntry != null && rEntry.RtlName == rtlName)
                {
                    return GetFsNames(row);
                }
            }
            return new string[] {};
        }

        /// <summary>
        ///     All location rows (contained in the specified row level or down).
        /// </summary>
        public static IEnumerable<CyPkLocation> GetLocations(CyTableViewRow row)
        {
            List<CyPkLocation> ret = new List<CyPkLocation>();

            CyAdvRowInstEntry rEntry = row.Tag as CyAdvRowInstEntry;
            if (rEntry != null)
            {
                if (rEntry.Location != null && !ret.Contains(rEntry.Location))
                {
                    ret.Add(rEntry.Location);
                }
            }

            foreach (CyTableViewRow subRow in row.Rows)
            {
                foreach (CyPkLocation si in GetLocations(subRow))
                {
                    if (!ret.Contains(si))
                    {
                        ret.Add(si);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// The row's own tag is not read, only its descendants'. A fitter signal sub-row is taken
        /// as a leaf and its children are not searched; any other sub-row is descended into.
        /// </summary>
        public static IEnumerable<string> GetFsNames(CyTableViewRow row)
        {
            List<string> ret = new List<string>();

            foreach (CyTableViewRow subRow in row.Rows)
            {
                CyAdvRowFitterSignalEntry col0Entry = subRow.Tag as CyAdvRowFitterSignalEntry;
                if (col0Entry != null)
                {
                    if (!ret.Contains(col0Entry.FitterSignalName))
                    {
                        ret.Add(col0Entry.FitterSignalName);
                    }

                }
                else
                {
                    // if the subrow isnt a field, then its probably a FFB or something.
                    // drill on in again...
                    foreach (string fsName in GetFsNames(subRow))
                    {
                        if (!ret.Contains(fsName))
                        {
                            ret.Add(fsName);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Includes the row's own rtl name when it is an instance entry, then every rtl name in its
        /// subtree, without duplicates.
        /// </summary>
        public static IEnumerable<string> GetRtlNames(CyTableViewRow row)
        {
            List<string> ret = new List<string>();

            CyAdvRowInstEntry rtlEntry = row.Tag as CyAdvRowInstEntry;
            if (rtlEntry != null)
            {
                if (!ret.Contains(rtlEntry.RtlName))
                {
                    ret.Add(rtlEntry.RtlName);
                }
            }
            foreach (CyTableViewRow subRow in row.Rows)
            {
                foreach (string rtlName in GetRtlNames(subRow))
                {
                    if (!ret.Contains(rtlName))
                    {
                        ret.Add(rtlName);
                    }
                }
            }
            return ret;
        }


        /// <summary>
        /// Every row from GetAllRows whose fitter signal entry has exactly this name; several rows
        /// can match.
        /// </summary>
        private static List<CyTableViewRow> GetAssociatedRows(CyTableViewBase tableView, string fsName)
        {
            List<CyTableViewRow> ret = new List<CyTableViewRow>();
            foreach (CyTableViewRow row in tableView.GetAllRows())
            {
                CyAdvRowFitterSignalEntry fsEntry = row.Tag as CyAdvRowFitterSignalEntry;
                if (fsEntry != null && fsEntry.FitterSignalName == fsName)
                {
                    ret.Add(row);
                }
            }
            return ret;
        }
        /// <summary>
        /// Every row from GetAllRows whose instance entry has exactly this rtl name; SelectInTable
        /// relies on an empty result to report the name as not in the table.
        /// </summary>
        private static List<CyTableViewRow> GetAssociatedInstRowsByRtlName(CyTableViewBase tableView, string rtlName)
        {
            List<CyTableViewRow> ret = new List<CyTableViewRow>();

            foreach (CyTableViewRow row in tableView.GetAllRows())
            {
                CyAdvRowInstEntry rtlEntry = row.Tag as CyAdvRowInstEntry;
                if (rtlEntry != null && rtlEntry.RtlName == rtlName)
                {
                    ret.Add(row);
                }
            }
            return ret;
        }

        #endregion
    }
}
