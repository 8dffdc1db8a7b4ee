/*
 * Decides, for each command id, whether an editor command is enabled, and keeps the zoom in step
 * across the canvas, the sheet and the zoom display. The first time IsValid sees an id, it builds
 * one dispatch entry for it and stores it in m_dispatchMap; later calls reuse that entry. An entry
 * either answers a fixed true, defers to the base class, or runs a closure that reads the live
 * selection, interaction mode, sheet state and clipboard. Because the closures are cached and not
 * their results, each answer still follows state changes. ZoomScale writes a value to both Canvas
 * and Sheet, and UpdateDisplayedZoom passes it to m_zoomProxy only while this editor is displayed.
 */
namespace NorleNo.Gde.Common {
    #region Namespace Dependencies

    using System;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Windows.Forms;
    using NorleNo.Common.GdeGfxlib;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db;
    using NorleNo.Common.Db.GarreTec;
    using NorleNo.Framework;
    using NorleNo.Gde.Common;

    #endregion

    public partial class ValleRixEditor<Tdoc, Tmodel> : ValleRixSheetEditor<Tdoc, Tmodel>, NorleNo.Common.Db.GarreTec.ICyPasteHelperController, NorleNo.Framework.ICyZoomTarget
        where Tdoc : ValleRixDocument<Tmodel>
        where Tmodel : NorleNo.Common.Db.GarreTec.CySsModel {

        #region Public and Protected Interface

        #region Interface CyComponent

        // override the IsValid method here to control visibility/state of menus and toolbar controls
        protected override bool IsValid(CyCommandID commandId) {
            CyIsValidDispatch dispatch;
            int count;
            bool rval;

            // A miss leaves dispatch null, which sends control into the one-time build below; a
            // hit skips straight to evaluating the stored entry.
            m_dispatchMap.TryGetValue(commandId, out dispatch);
            if(dispatch == null) {
                // The loop makes exactly one pass and serves as a block that a matched branch can
                // break out of. Branches with no break end the same way, because the else-if chain
                // runs no further branch and the loop stops after its single pass.
                for(count = 0; count < 1; ++count) {
                    if(commandId == ValleRixPlugin.FormatShapeId) {
                        // Format Shape is enabled only in None or Select mode, and then only as
                        // the selection allows, traced below.
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            if(InteractionMode != CyInteractionMode.None && InteractionMode != CyInteractionMode.Select) {
                                return false;
                            }

                            // A single selected shape that implements ICyGdeFormatShape enables
                            // the command outright. The count test runs first, so index 0 is read
                            // only when exactly one shape is selected.
                            if(Canvas.SelectedShapesCount == 1 && Canvas.SelectedShapes[0] is ICyGdeFormatShape) {
                                return true;
                            }

                            // Each flag starts true and is ANDed across the selection, so it stays
                            // true only if every selected shape allows that style.
                            bool bLineControlsVisibleValue = true;
                            bool bFillControlsVisibleValue = true;
                            bool bTextControlsVisibleValue = true;

                            // This point is reached with one non-format shape, several shapes, or
                            // none; an empty selection disables the command.
                            if(Canvas.SelectedShapesCount == 0) {
                                return false;
                            }

                            foreach(ICyGdeShape tCurShape in Canvas.SelectedShapes) {
                                bLineControlsVisibleValue &= tCurShape.EditorControlsLineStyle;
                                bFillControlsVisibleValue &= tCurShape.EditorControlsFillStyle;
                                if(tCurShape is ICyGdeTextShape) {
                                    bTextControlsVisibleValue &= ((ICyGdeTextShape)tCurShape).EditorControlsFontStyle;
                                } else {
                                    // A single shape that is not a text shape clears the text flag
                                    // for the whole selection.
                                    bTextControlsVisibleValue = false;
                                }
                            }

                            // Example: a polyline with line style off plus a non-text shape with
                            // line style off gives line false and text false, so the result is the
                            // fill flag, which is true only if both shapes allow fill style. If
                            // either the line flag or the text flag survives, the command is
                            // enabled.
                            if(!bLineControlsVisibleValue &&
                                    !bTextControlsVisibleValue) {
                                return bFillControlsVisibleValue;
                            }

                            return true;
                        });
                        break;
                    } else if(commandId == ValleRixSheetEditor.ShapeId) {
                        // The shape menu is always enabled, whatever the selection or mode.
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.True, null);
                        break;
                    } else if(commandId == ValleRixDocumentFactory<Tmodel>.ZoomMenuId) {
                        // The zoom menu is always enabled, with no check on selection or mode.
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.True, null);
                        break;
                    } else if(commandId == ValleRixPlugin.FontBoldId || commandId == ValleRixPlugin.FontFamiliesId ||
                            commandId == ValleRixPlugin.FontItalicId || commandId == ValleRixPlugin.FontSizeId ||
                            commandId == ValleRixPlugin.FontUnderlineId ||
                            commandId == ValleRixPlugin.FontColorCommandId ||
                            commandId == ValleRixPlugin.FontOpenCustomColorsCommandId) {
                        // Font commands are enabled when GetFirstSelectedTextShape finds a text
                        // shape in the selection, or when nothing is selected at all.
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            ICyGdeTextShape textShape = GetFirstSelectedTextShape();
                            return  (textShape != null) || (Canvas.SelectedShapesCount == 0);
                        });
                        break;
                    } else if(commandId == ValleRixPlugin.FontCenterId || commandId == ValleRixPlugin.FontLeftId ||
                            commandId == ValleRixPlugin.FontRightId) {
                        // Alignment commands use their own finder, so a selection can allow font
                        // style and still not allow text alignment.
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            ICyGdeTextShape textShape = GetFirstSelectedTextAlignmentShape();
                            return (textShape != null) || (Canvas.SelectedShapesCount == 0);
                        });
                        break;
                    } else if(commandId == ValleRixDocumentFactory<Tmodel>.MoveUpId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            // Nudging up needs the canvas to hold keyboard focus and at least one
                            // selected shape; the down, left and right branches below use the same
                            // test.
                            return Canvas.Focused && Canvas.SelectedShapesCount > 0;
                        });
                        break;
                    } else if(commandId == ValleRixDocumentFactory<Tmodel>.MoveDownId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return Canvas.Focused && Canvas.SelectedShapesCount > 0;
                        });
                        break;
                    } else if(commandId == ValleRixDocumentFactory<Tmodel>.MoveLeftId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return Canvas.Focused && Canvas.SelectedShapesCount > 0;
                        });
                        break;
                    } else if(commandId == ValleRixDocumentFactory<Tmodel>.MoveRightId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return Canvas.Focused && Canvas.SelectedShapesCount > 0;
                        });
                        break;
                    } else if(commandId == ValleRixDocumentFactory<Tmodel>.CancelOperationId) {
                        // Cancel operation is always enabled.
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.True, null);
                    } else if(commandId == m_rectangleToolId) {
                        // The drawing-tool ids are instance fields, compared when an id is first
                        // queried. Each tool is enabled whenever the sheet is not disabled; the
                        // six tool branches below use the same test.
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return !Sheet.Disabled;
                        });
                        break;
                    } else if(commandId == m_ellipseToolId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return !Sheet.Disabled;
                        });
                        break;
                    } else if(commandId == m_selectionToolId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return !Sheet.Disabled;
                        });
                        break;
                    } else if(commandId == m_lineToolId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return !Sheet.Disabled;
                        });
                        break;
                    } else if(commandId == m_annotationToolId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return !Sheet.Disabled;
                        });
                        break;
                    } else if(commandId == m_arcToolId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return !Sheet.Disabled;
                        });
                        break;
                    } else if(commandId == m_pictureToolId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return !Sheet.Disabled;
                        });
                        break;
                    } else if(commandId == ValleRixPlugin.CreateClosedShapeToolId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            // Closing into a shape needs an enabled sheet and at least two
                            // selected shapes; a single polyline is refused by the count test
                            // alone.
                            if(!Sheet.Disabled && Canvas.SelectedShapesCount > 1) {
                                CyShape[] selectedShapes = Canvas.SelectedShapes;
                                Type polyLineShapeType = typeof(CyGdePolylineShape);
                                Type arcShapeType = typeof(CyGdeArcShape);

                                // all shapes must currently be line or arc shapes, since we are
                                // allowing them to become polygons.
                                foreach(CyShape curShape in selectedShapes) {
                                    // The runtime type is compared with the exact Type objects, so
                                    // a subclass of either type does not count. Example: two
                                    // polylines and an arc enable the command; a polyline and a
                                    // rectangle disable it.
                                    Type currentShapeType = curShape.GetType();
                                    if(currentShapeType != polyLineShapeType &&
                                            currentShapeType != arcShapeType) {
                                        return false;
                                    }
                                }
                                return true;
                            }
                            return false;
                        });
                        break;
                    } else if(commandId == ValleRixPlugin.SelectMenuId || commandId == ValleRixPlugin.SelectShapeId) {
                        // The select menu and select-shape commands are always enabled.
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.True, null);
                        break;
                    } else if(commandId == ValleRixPlugin.GroupShapesToolId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            // Grouping needs an enabled sheet and at least two selected shapes.
                            // Each shape is cast to ICyGdeShape and must report IsBasicShape; one
                            // non-basic shape disables the command.
                            if(!Sheet.Disabled) {
                                CyShape[] selectedShapes = Canvas.SelectedShapes;

                                if(selectedShapes.Length > 1) {
                                    foreach(CyShape curShape in selectedShapes) {
                                        ICyGdeShape cyShape = (ICyGdeShape)curShape;
                                        if(!cyShape.IsBasicShape) {
                                            return false;
                                        }
                                    }
                                    return true;
                                }
                            }
                            return false;
                        });
                    } else if(commandId == ValleRixPlugin.AlignMenuId
                            || commandId == ValleRixPlugin.AlignShapesLeftId
                            || commandId == ValleRixPlugin.AlignShapesCenterId
                            || commandId == ValleRixPlugin.AlignShapesRightId
                            || commandId == ValleRixPlugin.AlignShapesTopId
                            || commandId == ValleRixPlugin.AlignShapesMiddleId
                            || commandId == ValleRixPlugin.AlignShapesRightId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            // Alignment needs two or more selected shapes; this branch checks
                            // neither the mode nor the disabled state of the sheet.
                            if(Canvas.SelectedShapesCount > 1) {
                                return true;
                            }
                            return false;
                        });
                    } else if(commandId == ValleRixPlugin.UngroupShapesToolId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            // Ungrouping needs exactly one selected shape that is a
                            // CyGdeCompositeShape or a derived type. The && stops before index 0
                            // is read when the count is not one.
                            return Canvas.SelectedShapesCount == 1 && Canvas.SelectedShapes[0] is CyGdeCompositeShape;
                        });
                    } else if(commandId == NorleNo.Framework.CyCommandIDs.EditUndo) {
                        // Undo is answered here only for text editing; in every other mode it is
                        // reported disabled, and base.IsValid is never consulted for this id. Redo
                        // below follows the same rule.
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return InteractionMode == CyInteractionMode.EditingTextShape && CyAnnotationEditingTool.Instance.CanUndoEditText;
                        });
                    } else if(commandId == NorleNo.Framework.CyCommandIDs.EditRedo) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return InteractionMode == CyInteractionMode.EditingTextShape && CyAnnotationEditingTool.Instance.CanRedoEditText;
                        });
                    } else if(commandId == ValleRixPlugin.BringToFrontId) {
                        // Z-order, rotate and flip commands, here and in the five branches below,
                        // all need None or Select mode and at least one selected shape.
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return (InteractionMode == CyInteractionMode.None || InteractionMode == CyInteractionMode.Select)
                                && Canvas.SelectedShapesCount > 0;
                        });
                    } else if(commandId == ValleRixPlugin.SendToBackId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return (InteractionMode == CyInteractionMode.None || InteractionMode == CyInteractionMode.Select)
                                && Canvas.SelectedShapesCount > 0;
                        });
                    } else if(commandId == ValleRixPlugin.RotateLeftId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return (InteractionMode == CyInteractionMode.None || InteractionMode == CyInteractionMode.Select)
                                && Canvas.SelectedShapesCount > 0;
                        });
                    } else if(commandId == ValleRixPlugin.RotateRightId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return (InteractionMode == CyInteractionMode.None || InteractionMode == CyInteractionMode.Select)
                                && Canvas.SelectedShapesCount > 0;
                        });
                    } else if(commandId == ValleRixPlugin.FlipVerticalId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return (InteractionMode == CyInteractionMode.None || InteractionMode == CyInteractionMode.Select)
                                && Canvas.SelectedShapesCount > 0;
                        });
                    } else if(commandId == ValleRixPlugin.FlipHorizontalId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            return (InteractionMode == CyInteractionMode.None || InteractionMode == CyInteractionMode.Select)
                                && Canvas.SelectedShapesCount > 0;
                        });
                    } else if(commandId == ValleRixPlugin.FillOpenCustomColorsId ||
                            commandId == ValleRixPlugin.FillColorId || commandId == ValleRixPlugin.NoFillId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            // Fill commands are enabled when GetFirstSelectedFillShape finds a
                            // shape, or when nothing is selected.
                            ICyGdeShape fillShape = GetFirstSelectedFillShape();
                            return (fillShape != null) || (Canvas.SelectedShapesCount == 0);
                        });
                        break;
                    } else if(commandId == ValleRixPlugin.LineOpenCustomColorsId ||
                            commandId == ValleRixPlugin.LineColorId || commandId == ValleRixPlugin.NoLineId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            // Line commands follow the fill rule but look up the shape with
                            // GetFirstSelectedLineShape.
                            ICyGdeShape lineShape = GetFirstSelectedLineShape();
                            return (lineShape != null) || (Canvas.SelectedShapesCount == 0);
                        });
                        break;
                    } else if(commandId == NorleNo.Framework.CyCommandIDs.EditCopy) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            // Outside text editing, copy needs None or Select mode and a
                            // selection; during text editing, the annotation editing tool alone
                            // decides.
                            return InteractionMode != CyInteractionMode.EditingTextShape ? (InteractionMode == CyInteractionMode.None ||
                                    InteractionMode == CyInteractionMode.Select) && Canvas.SelectedShapesCount > 0 :
                                    CyAnnotationEditingTool.Instance.CanCopyTextEdit;
                        });
                        break;
                    } else if(commandId == NorleNo.Framework.CyCommandIDs.EditPaste) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            // A disabled sheet refuses paste before any mode is checked.
                            if(Sheet.Disabled) {
                                return false;
                            }

                            if(InteractionMode == CyInteractionMode.EditingTextShape) {
                                // While text is being edited, only clipboard data in the text
                                // format enables paste.
                                return CyClipboard.ContainsData(DataFormats.Text);
                            } else if(InteractionMode == CyInteractionMode.None || InteractionMode == CyInteractionMode.Select) {
                                // In None or Select mode, any one supported clipboard format is
                                // enough; every other mode falls through to false.
                                foreach(string formatName in SupportedClipboardFormats) {
                                    if(CyClipboard.ContainsData(formatName)) {
                                        return true;
                                    }
                                }
                            }
                            return false;
                        });
                        break;
                    } else if(commandId == NorleNo.Framework.CyCommandIDs.EditCut) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            // Cut follows the copy rule but asks the editing tool whether cutting
                            // is possible.
                            return InteractionMode != CyInteractionMode.EditingTextShape ? (InteractionMode == CyInteractionMode.None ||
                                        InteractionMode == CyInteractionMode.Select) && Canvas.SelectedShapesCount > 0 :
                                        CyAnnotationEditingTool.Instance.CanCutTextEdit;
                        });
                        break;
                    } else if(commandId == NorleNo.Framework.CyCommandIDs.EditDelete) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            // Delete is enabled by a selection in None or Select mode; otherwise
                            // it is enabled only during text editing when the tool allows
                            // deletion.
                            if(InteractionMode == CyInteractionMode.None ||
                                        InteractionMode == CyInteractionMode.Select) {
                                if(Canvas.SelectedShapesCount > 0) {
                                    return true;
                                }
                            }
                            return InteractionMode == CyInteractionMode.EditingTextShape &&
                                    CyAnnotationEditingTool.Instance.CanDeleteTextEdit;
                        });
                        break;
                    } else if(commandId == NorleNo.Framework.CyCommandIDs.EditSelectAll) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            // Select All is refused on a disabled sheet and in any mode other than
                            // None or Select.
                            if(Sheet.Disabled) {
                                return false;
                            }

                            if(InteractionMode == CyInteractionMode.None ||
                                    InteractionMode == CyInteractionMode.Select) {
                                // The scan stops at the first selectable shape; a canvas holding
                                // only unselectable shapes disables Select All.
                                foreach(CyShape curShape in Canvas.Shapes) {
                                    if(curShape.Selectable) {
                                        return true;
                                    }
                                }
                            }
                            return false;
                        });
                        break;
                    } else if(commandId == ValleRixSheetEditor.PropertiesId) {
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Delegate, delegate() {
                            // The field is read at each query, so changes to m_propertiesToDisplay
                            // show up without rebuilding the entry.
                            return m_propertiesToDisplay;
                        });
                        break;
                    } else if(dispatch == null) {
                        // dispatch is still null here for every id not matched above, so this
                        // branch catches all remaining ids and makes them defer to base.IsValid on
                        // each query.
                        dispatch = new CyIsValidDispatch(CyIsValidDispatch.CyDispatchOption.Check, null);
                        break;
                    }
                }
                // Storing the entry after the build means the chain runs at most once per id;
                // every later query for that id reuses this entry.
                m_dispatchMap.Add(commandId, dispatch);
            }

            // The build above never produces False, but the switch handles it; an unrecognised
            // option also yields false.
            switch(dispatch.Option) {
                case CyIsValidDispatch.CyDispatchOption.True: rval = true; break;
                case CyIsValidDispatch.CyDispatchOption.False: rval = false; break;
                case CyIsValidDispatch.CyDispatchOption.Check: rval = base.IsValid(commandId); break;
                case CyIsValidDispatch.CyDispatchOption.Delegate: rval = dispatch.Delegate(); break;
                default: rval = false; break;
            }
            return rval;
        }
        #endregion

        private void UpdateDisplayedZoom() {
            // Parent.IsEditorDisplayed gates the update; when this editor is not displayed,
            // nothing is sent and the zoom display keeps whatever it was last given.
            if(Parent.IsEditorDisplayed(this)) {
                m_zoomProxy.SetDisplayedZoom(ZoomScale);
            }
        }
        #endregion

        #region Helper Methods

        private bool ZoomedToPage {
            // True only while the zoom text stored in the sheet equals ZoomToPageText; setting
            // ZoomScale replaces that text with the number's ToString form, which makes this false
            // unless the two texts match.
            get { return Sheet.ZoomScale == CyZoomCommandProxy.ZoomToPageText; }
        }

        /// <summary>
        /// The getter reads the canvas; the setter writes the canvas first and then the sheet, and
        /// calls neither UpdateDisplayedZoom nor m_zoomProxy.
        /// </summary>
        public float ZoomScale {
            get {
                return Canvas.ZoomScale;
            }
            set {
                Canvas.ZoomScale = value;
                // The sheet keeps the zoom as text, for example 2f is stored as "2", so that text
                // can also hold the page-fit marker read by ZoomedToPage.
                Sheet.ZoomScale = value.ToString();
            }
        }

        #endregion
    }
}
