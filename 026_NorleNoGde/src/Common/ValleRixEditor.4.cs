/*
 * Manages the editor's design palette: restoring or hiding its command links, filling it with the
 * drawing tools, and turning mouse gestures on those links into canvas actions. A left press on an
 * enabled link picks an interaction mode and records a dead-zone rectangle at the press point.
 * Moving out of that zone with the left button held switches m_depState to Dragging and starts a
 * default shape. Later moves, and the release, are converted to canvas coordinates and passed to
 * the canvas handlers as if they happened there. m_depState is shared by the three mouse handlers,
 * and every mouse-up sets it back to Ready.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;
using NorleNo.Gde.Common.Properties;

namespace NorleNo.Gde.Common
{
    public partial class ValleRixEditor<Tdoc, Tmodel> : ValleRixSheetEditor<Tdoc, Tmodel>,
                                            ICyPasteHelperController, 
                                            ICyZoomTarget
        where Tdoc : ValleRixDocument<Tmodel>
        where Tmodel : CySsModel
    {
        #region Design Palette Interface

        /// <summary>
        /// Adds the hidden links of the given commands back to the design palette.
        /// </summary>
        protected void EnableHiddenDesignPaletteLinks(NorleNoFramework framework, CyDictionary<CyCommandID, string> cmds)
        {
            // Set only when some command was missing from the palette, so the palette is re-added
            // at most once per call, however many commands were restored.
            var invalidatePalette = false;
            foreach (var pair in cmds)
            {
                var cmd = CyButtonCommand.Obtain(framework, pair.Key, pair.Value);
                // A command already shown is skipped. Otherwise every link in m_designPaletteLinks
                // whose CommandCore equals the obtained command is added back.
                if (!m_designPalette.CommandLinks.Contains(cmd.FullName))
                {
                    invalidatePalette = true;
                    foreach (var link in m_designPaletteLinks)
                    {
                        if (link.CommandCore == cmd)
                        {
                            m_designPalette.CommandLinks.Add(link);
                        }
                    }
                }
            }

            if (invalidatePalette)
            {
                // Removing the palette from DisplayControl and adding it again refreshes it after
                // its link collection changed.
                DisplayControl.Controls.Remove(m_designPalette);
                DisplayControl.Controls.Add(m_designPalette);
            }
        }

        /// <summary>
        /// Mirror of EnableHiddenDesignPaletteLinks: for each command currently shown, its matching
        /// stored links are removed, and the palette is re-added only if something changed.
        /// </summary>
        protected void DisableHiddenDesignPaletteLinks(NorleNoFramework framework, CyDictionary<CyCommandID, string> cmds)
        {
            var invalidatePalette = false;
            foreach (var pair in cmds)
            {
                var cmd = CyButtonCommand.Obtain(framework, pair.Key, pair.Value);
                if (m_designPalette.CommandLinks.Contains(cmd.FullName))
                {
                    invalidatePalette = true;
                    foreach (var link in m_designPaletteLinks)
                    {
                        if (link.CommandCore == cmd)
                        {
                            m_designPalette.CommandLinks.Remove(link);
                        }
                    }
                }
            }

            if (invalidatePalette)
            {
                DisplayControl.Controls.Remove(m_designPalette);
                DisplayControl.Controls.Add(m_designPalette);
            }
        }

        #endregion

        #region Design Palette Event Handlers

        private void FillDesignPalette(NorleNoFramework framework)
        {
            // All seven tools share the group m_shapeDrawingID and the same two flags. Only the
            // resource and the fourth argument differ, and the call order does not follow that
            // argument (the line tool, with 1, is added after rectangle and ellipse).
            AddDesignPaletteLink(framework, m_selectionToolId, ValleRixResource.SelectionTool, 0, m_shapeDrawingID, false, true);

            AddDesignPaletteLink(framework, m_rectangleToolId, ValleRixResource.RectangleTool, 2, m_shapeDrawingID, false, true);
            AddDesignPaletteLink(framework, m_ellipseToolId, ValleRixResource.EllipseTool, 3, m_shapeDrawingID, false, true);
            AddDesignPaletteLink(framework, m_lineToolId, ValleRixResource.LineTool, 1, m_shapeDrawingID, false, true);
            AddDesignPaletteLink(framework, m_arcToolId, ValleRixResource.ArcTool, 4, m_shapeDrawingID, false, true);
            AddDesignPaletteLink(framework, m_annotationToolId, ValleRixResource.TextTool, 7, m_shapeDrawingID, false, true);

            AddDesignPaletteLink(framework, m_pictureToolId, ValleRixResource.PictureTool, 5, m_shapeDrawingID, false, true);
        }

        /// <summary>
        /// Detaches the four palette mouse handlers from the given link.
        /// </summary>
        private void UnHookDesignPaletteEvents(BarCommandLink link)
        {
            link.MouseDown -= Link_MouseDown;
            link.MouseUp -= Link_MouseUp;
            link.MouseMove -= Link_MouseMove;
            link.DoubleClick -= Link_MouseDoubleClick;
        }

        /// <summary>
        /// Maps a tool command to a canvas interaction mode. The selection tool resets to ready
        /// instead, and an unmatched id leaves the mode unchanged. Being virtual, a derived editor
        /// can override it to handle further ids.
        /// </summary>
        protected virtual void HandleLinkMouseDown(BarCommand cmd, CyCommandID commandId)
        {
            if (commandId == m_rectangleToolId)
            {
                InteractionMode = CyInteractionMode.CreatingRect;
            }
            else if (commandId == m_ellipseToolId)
            {
                InteractionMode = CyInteractionMode.CreatingEllipse;
            }
            else if (commandId == m_pictureToolId)
            {
                InteractionMode = CyInteractionMode.InsertPicture;
            }
            else if (commandId == m_arcToolId)
            {
                InteractionMode = CyInteractionMode.CreatingArc;
            }
            else if (commandId == m_lineToolId)
            {
                InteractionMode = CyInteractionMode.CreatingLine;
            }
            else if (commandId == m_selectionToolId)
            {
                ResetInteractionModeToReady(true);
            }
            else if (commandId == m_annotationToolId)
            {
                InteractionMode = CyInteractionMode.CreatingAnnotation;
            }
        }

        private void Link_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a left double-click on an enabled link switches to sticky adding. WinForms
            // raises the presses of a double-click first, so this runs after Link_MouseDown has
            // set m_depAddMode to Normal.
            if (e.Button == MouseButtons.Left)
            {
                var link = sender as BarCommandLink;
                Debug.Assert(link != null, "link != null");
                if (link.CommandCore.Enabled)
                {
                    DepAddMode = CyAddElementsMode.Sticky;
                }
            }
        }

        private void Link_MouseMove(object sender, MouseEventArgs e)
        {
            // The translation is done up front, although only the Dragging case uses it.
            var args = TranslateDepToCanvas(e);
            switch (m_depState)
            {
                case CyDEPState.MouseDown:
                    // The dead zone starts at the press point and has the link's size. For a press
                    // at (10,5) on a 24×24 link it spans (10,5)-(34,29): a move to (12,8) does
                    // nothing, while (40,8), or any point left of x=10, starts the drag.
                    if (e.Button == MouseButtons.Left &&
                        !m_depDeadZoneRect.RectangleF.Contains(e.Location))
                    {
                        var barCommand = sender as BarCommandLink;
                        Debug.Assert(barCommand != null, "barCommand != null");
                        if (barCommand.CommandCore.Enabled)
                        {
                            m_depState = CyDEPState.Dragging;
                            // The id is rebuilt from the command's category and name so it can be
                            // compared with the tool ids in AddDefaultShapeForDep.
                            var commandID = CyCommandID.ObtainID(barCommand.CommandCore.Category, barCommand.CommandCore.Name);
                            AddDefaultShapeForDep(commandID);
                        }
                    }
                    break;
                case CyDEPState.Dragging:
                    // While dragging, each move reaches the canvas handler in canvas coordinates,
                    // so the creation started in AddDefaultShapeForDep receives pointer positions.
                    OnCanvasMouseMoveHandler(Canvas, args);
                    break;
                case CyDEPState.Ready:
                // fall through
                default:
                    // nothing to do here
                    break;
            }
        }

        private void Link_MouseUp(object sender, MouseEventArgs e)
        {
            var args = TranslateDepToCanvas(e);
            switch (m_depState)
            {
                case CyDEPState.Dragging:
                    // Releasing after a drag replays a canvas press and release at the drop point,
                    // which ends the creation there. A release without a drag only resets the
                    // state.
                    OnCanvasMouseDownHandler(Canvas, args);
                    OnCanvasMouseUpHandler(Canvas, args);
                    break;
            }

            // Runs for every release, so a press that never left the dead zone leaves no pending
            // drag.
            m_depState = CyDEPState.Ready;
        }

        private void Link_MouseDown(object sender, MouseEventArgs e)
        {
            // If the user is editing a text shape and uses the palette to switch to another mode,
            // the editing has to be finished first.

            if (InteractionMode == CyInteractionMode.EditingTextShape)
            {
                AttemptCommitTextEdit();
            }

            var barCommand = sender as BarCommandLink;
            Debug.Assert(barCommand != null, "barCommand != null");
            // Validity is refreshed first so the Enabled check below sees the current state of the
            // command.
            Framework.UpdateCommandValidity(barCommand.CommandCore);
            if (e.Button == MouseButtons.Left &&
                barCommand.CommandCore.Enabled)
            {
                var commandID = CyCommandID.ObtainID(barCommand.CommandCore.Category, barCommand.CommandCore.Name);
                m_depState = CyDEPState.MouseDown;
                m_depAddMode = CyAddElementsMode.Normal;
                // The mode is chosen on the press itself, so a plain click on a tool selects it
                // even without any drag.
                HandleLinkMouseDown(barCommand.CommandCore, commandID);
                // The new dead zone replaces any earlier one and is measured in palette
                // coordinates, the same space as e.Location in Link_MouseMove.
                m_depDeadZoneRect = new CyRectangleF(e.Location, barCommand.Bounds.Width, barCommand.Bounds.Height);
            }
        }

        /// <summary>
        /// Starts creating a default shape at the origin for the tool being dragged. Rectangle,
        /// ellipse and arc use a 36×36 box, the line runs 36 units to the right, and the annotation
        /// uses 36×10 with CyAnnotationTool instead of CyShapeCreationTool. The picture and
        /// selection ids start nothing.
        /// </summary>
        protected virtual void AddDefaultShapeForDep(CyCommandID commandID)
        {
            var p = new PointF(0, 0);
            var size = new Size(36, 36);
            var defaultBounds = new RectangleF(p, size);
            var annotationBounds = new RectangleF(p, new Size(36, 10));

            if (commandID == m_rectangleToolId)
            {
                // Every default shape is created with Enabled and Editable both set to true.
                var rectangle = new CyGdeRectangleShape(
                    defaultBounds)
                                    {
                                        Enabled = true,
                                        Editable = true
                                    };
                CyShapeCreationTool.Instance.StartCreation(Canvas, p, rectangle);
            }

            if (commandID == m_ellipseToolId)
            {
                var ellipse = new CyGdeEllipseShape(
                    defaultBounds)
                                  {
                                      Enabled = true,
                                      Editable = true
                                  };
                CyShapeCreationTool.Instance.StartCreation(Canvas, p, ellipse);
            }

            if (commandID == m_arcToolId)
            {
                // The arc gets the fixed angle arguments 270 and 90 inside the 36×36 box.
                var arc = new CyGdeArcShape(
                    defaultBounds,
                    270f,
                    90f)
                              {
                                  Enabled = true,
                                  Editable = true
                              };
                CyShapeCreationTool.Instance.StartCreation(Canvas, p, arc);
            }

            if (commandID == m_lineToolId)
            {
                // A two-point horizontal polyline from p to p plus 36 on X.
                var line = new CyGdePolylineShape(new[]
                                                      {
                                                          p,
                                                          new PointF(p.X + 36, p.Y)
                                                      })
                               {
                                   Enabled = true,
                                   Editable = true
                               };
                CyShapeCreationTool.Instance.StartCreation(Canvas, p, line);
            }

            if (commandID == m_annotationToolId)
            {
                var annotation = new CyGdeRectangleShape(
                    annotationBounds)
                                     {
                                         Enabled = true,
                                         Editable = true
                                     };

                CyAnnotationTool.Instance.StartCreation(Canvas, p, annotation);
            }
        }

        /// <summary>
        /// Converts a palette point to screen coordinates and then into canvas client coordinates,
        /// keeping the button, clicks and delta. For example, a palette point of (5,5) with the
        /// palette at screen (100,200) and the canvas at screen (300,150) gives the canvas point
        /// (-195,55).
        /// </summary>
        private MouseEventArgs TranslateDepToCanvas(MouseEventArgs depArgs)
        {
            var global = m_designPalette.PointToScreen(depArgs.Location);
            var depPoint = Canvas.PointToClient(global);
            var args = new MouseEventArgs(depArgs.Button, depArgs.Clicks, depPoint.X, depPoint.Y, depArgs.Delta);
            return args;
        }

        #endregion
    }
}
