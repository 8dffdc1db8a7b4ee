/*
 * Implements the editor's arrange and edit commands: send to back, rotate, flip, select all,
 * insert picture, build a polygon, group, ungroup and align. Each command that changes the model
 * opens a ValleRixSessionScope on the parent's undo stack and reaches each shape's undo object
 * through the CyCarton held in its Tag. Modified shapes are pushed as modify entries, and inserted
 * or removed shapes as Do or Delete entries. Canvas changes sit between SuspendRendering and
 * ResumeRendering. Rotate and Flip turn shapes around a pivot taken from the selection's snapped
 * bounds, then call AdjustCenterPoint to move the selection back onto that pivot.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using NorleNo.Framework;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using System.Windows.Forms;
using NorleNo.Gde.Common.Properties;




namespace NorleNo.Gde.Common {
  // Encapsulate canvas and toolbars
  public partial class ValleRixEditor<Tdoc, Tmodel> : ValleRixSheetEditor<Tdoc, Tmodel>, ICyPasteHelperController, ICyZoomTarget where Tdoc : ValleRixDocument<Tmodel> where Tmodel : CySsModel {
    #region Private Command Handlers

    // MoveShapesCommand
    private void SendToBackClicked(object sender, CyCommandClickedEventArgs e) {
      // The using block disposes the session scope even if a step inside throws. Every selected
      // shape is pushed as a modify before SendItemsToBack, so the recorded state is the one
      // before the reorder.
      using(var sessionScope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper)) {
        Canvas.SuspendRendering();
        foreach(CyShape shape in Canvas.SelectedShapes) {
          // Relies on every selected shape carrying a CyCarton in Tag; the as-cast gives null for
          // anything else, and reading UndoObj would then throw.
          var carton = shape.Tag as CyCarton;
          ICyUndoObj cartonUndoObj = carton.UndoObj;
          Parent.UndoStack.PushModify(cartonUndoObj, UndoHelper);
        }
        Canvas.SendItemsToBack(Canvas.SelectedShapes);
        Canvas.ResumeRendering();
      }
    }
#pragma warning disable 169
    private void RotateLeftClicked(object sender, CyCommandClickedEventArgs e) {
      // Left and right rotation differ only in sign, -90 here and 90 below; both run through
      // Rotate.
      Rotate(-90);
    }

#pragma warning restore 169
    private void RotateRightClicked(object sender, CyCommandClickedEventArgs e) {
      Rotate(90);
    }
    // RotateShapesCommand
    private void Rotate(int degrees) {
      using(var sessionScope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper)) {
        // for each selected shape
        RectangleF bounds = CyShape.UnionEditBounds(Canvas.SelectedShapes);
        RectangleF fuzzed = CyGfxMethods.DeFuzzRectangle(bounds);
        // Rotation snaps the bounds to a 12-unit grid, while Flip snaps to 6; the pivot is the
        // center of the snapped rectangle.
        RectangleF snapped = CyGfxMethods.SnapToGrid(fuzzed, 12);
        var cyRectangleF = new CyRectangleF(snapped);
        PointF cardinalPoint = cyRectangleF.Center;
        foreach(CyShape shape in Canvas.SelectedShapes) {
          var carton = shape.Tag as CyCarton;
          ICyUndoObj cartonUndoObj = carton.UndoObj;
          // The modify entry is pushed before RotateAt, so undo restores the geometry from before
          // the turn.
          Parent.UndoStack.PushModify(cartonUndoObj, UndoHelper);
          shape.RotateAt(degrees, cardinalPoint);
        }
        // BoundsCenter mode recenters the rotated selection on the same pivot that was used for
        // the turn. The edit handles are then rebuilt to match the new geometry.
        AdjustCenterPoint(cardinalPoint, Canvas, CySnapMode.BoundsCenter);
        AddEditHandles(Canvas, Canvas.SelectedShapes);
        Canvas.ResumeRendering();
      }
    }

    // MoveShapesCommand
    private void AdjustCenterPoint(PointF desiredCenter, CyCanvas canvas, CySnapMode mode) {
      // The current center comes from the union of the edit bounds, snapped with a step of 6 in
      // the given mode. The offset to desiredCenter is then applied to every selected shape.
      RectangleF bounds = CyShape.UnionEditBounds(canvas.SelectedShapes);

      // Example: desired (60, 60) and snapped center (54, 60) give x = 6 and y = 0, so each
      // selected shape moves 6 units right.
      PointF pointF = CyGfxMethods.GetSnappedCenterPoint(bounds, 6f, mode);

      float x = desiredCenter.X - pointF.X;
      float y = desiredCenter.Y - pointF.Y;
      // When both offsets are effectively zero, no shape is moved. No undo entries are pushed
      // here; callers have already pushed a modify for each shape before calling this.
      if(!CyBasic.FloatEquals(x, 0f) || !CyBasic.FloatEquals(y, 0f)) {
        foreach(CyShape shape in canvas.SelectedShapes) {
          shape.MoveBy(x, y);
        }
      }
    }

    // FlipShapesCommand
    private void FlipVerticalClicked(object sender, CyCommandClickedEventArgs e) {
      Flip(FlipType.VERTICAL);
    }

    // FlipShapesCommand
    private void FlipHorizontalClicked(object sender, CyCommandClickedEventArgs e) {
      Flip(FlipType.HORIZONTAL);
    }

    private void Flip(FlipType type) {
      using(var sessionScope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper)) {
        // for each selected shape
        RectangleF bounds = CyShape.UnionEditBounds(Canvas.SelectedShapes);
        RectangleF fuzzed = CyGfxMethods.DeFuzzRectangle(bounds);
        RectangleF snapped = CyGfxMethods.SnapToGrid(fuzzed, 6f);
        // The pivot is the center of the bounds after snapping them to a 6-unit grid.
        PointF cardinalPoint = CyGfxMethods.Center(snapped);
        Canvas.SuspendRendering();
        foreach(CyShape shape in Canvas.SelectedShapes) {
          // Each shape is checked with AssertValid before its undo state is recorded and it is
          // flipped.
          shape.AssertValid();
          var carton = shape.Tag as CyCarton;
          ICyUndoObj cartonUndoObj = carton.UndoObj;
          Parent.UndoStack.PushModify(cartonUndoObj, UndoHelper);
          switch(type) {
            case FlipType.HORIZONTAL:
              shape.FlipHorizontalAt(cardinalPoint);
              break;
            case FlipType.VERTICAL:
              shape.FlipVerticalAt(cardinalPoint);
              break;
            default:
              // An unexpected FlipType reaches Trace.Fail after that shape's modify entry has
              // already been pushed, and the shape itself is left unflipped.
              Trace.Fail("unknown flip type");
              break;
          }
        }
        // Flip recenters with ContentAlignment mode, where Rotate uses BoundsCenter.
        AdjustCenterPoint(cardinalPoint, Canvas, CySnapMode.ContentAlignment);
        AddEditHandles(Canvas, Canvas.SelectedShapes);
        Canvas.ResumeRendering();
      }
    }

    private void SelectAllClicked(object sender, CyCommandClickedEventArgs e) {
      var shapeList = new List<CyShape>();
      // Only visible shapes are collected, so hidden shapes stay out of the new selection.
      foreach(var shape in Canvas.Shapes) {
        if(shape.Visible) {
          shapeList.Add(shape);
        }
      }
      // The selected-shapes-changed event is suspended around the bulk selection, and each suspend
      // is paired with a resume.
      Canvas.SuspendSelectedShapesChangedEvent();
      Canvas.SetSelectedItems(CySelectionTypes.Unknown, shapeList);
      Canvas.ResumeSelectedShapesChangedEvent();
    }

    private void AddPicture(PointF pictureInsertLoc) {
      // create an open file dialog that will allow the user to browse the file system
      var fileDialog = new OpenFileDialog();
      fileDialog.Title = ValleRixResource.InsertPicture;
      var builder = new System.Text.StringBuilder();
      // Filter entries are description|pattern pairs joined by pipes. The first entry combines
      // every supported extension, and the last entry has no trailing pipe.
      builder.Append("Image Files|*.bmp;*.dib;*.gif;*.exif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.tif;*.tiff|");
      builder.Append("Bitmap Files (*.bmp;*.dib)|*.bmp;*.dib|");
      builder.Append("GIF (*.gif)|*.gif|");
      builder.Append("JPEG (*.jpg;*.jpeg;*.jpe;*.jfif)|*.jpg;*.jpeg;*.jpe;*.jfif|");
      builder.Append("PNG (*.png)|*.png|");
      builder.Append("TIFF (*.tif;*.tiff)|*.tif;*.tiff");
      fileDialog.Filter = builder.ToString();
      // RestoreDirectory makes the dialog put the process's current directory back after browsing.
      fileDialog.RestoreDirectory = true;
      if(fileDialog.ShowDialog() == DialogResult.OK) {
        // A session scope is opened only after the user confirms a file; cancelling the dialog
        // leaves the model and the undo stack untouched.
        using(var sessionScope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper)) {
          Canvas.ClearSelectedItems();
          try {
            // Image.FromFile throws OutOfMemoryException for files GDI+ cannot decode, which is
            // why the first catch reports a fixed unsupported-format message.
            var image = Image.FromFile(fileDialog.FileName);
            // The new bitmap shape is placed at pictureInsertLoc. The fields m_selectedpic and
            // m_crate keep the shape and the crate that InsertShape returns.
            m_selectedpic = new CyGdeBitmapShape(image, pictureInsertLoc);
            SetupShape(m_selectedpic, null, null, false);
            m_crate = Model.InsertShape(m_selectedpic);
            // The Do entry is pushed after the insert and carries the model's current modified
            // flag.
            Parent.UndoStack.Push(CyUndoAction.Do, m_crate, Model.IsModified, UndoHelper);
          } catch(OutOfMemoryException) {
            gde.CannotInsertPicture(CyApp.GetCurrentApp().MessageManager, "unsupported image format");
          } catch(Exception exc) {
            gde.CannotInsertPicture(CyApp.GetCurrentApp().MessageManager, exc.Message);
          }
        }
      }
    }

    private void CreatePolygonToolClicked(object sender, CyCommandClickedEventArgs e) {
      // If the selected shapes are not all connected, a message is shown and the method returns
      // before a session is opened, so nothing is pushed.
      if(!CyGdePolygonShape.AllConnected(Canvas.SelectedShapes)) {
        gde.CannotCreateClosedShape(CyApp.CurrentMsgMgr);
        return;
      }
      using(var sessionScope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper)) {
        Canvas.SuspendRendering();
        var polygon = new CyGdePolygonShape();
        // The polygon is built from the selection before any source shape is removed from the
        // model.
        polygon.CreatePolygonFrom(Canvas.SelectedShapes);
        SetupFilledShape(polygon);
        foreach(CyShape shape in Canvas.SelectedShapes) {
          var carton = shape.Tag as CyCarton;
          ICyUndoObj cartonUndoObj = carton.UndoObj;
          // Shapes whose delete counts as a modify are recorded as modified and kept through
          // DoDeleteAsModify. All others get a Delete entry and are removed from the model.
          if(shape.IsDeleteTreatedAsModify) {
            Parent.UndoStack.PushModify(cartonUndoObj, UndoHelper);
            shape.DoDeleteAsModify();
          } else {
            Parent.UndoStack.Push(CyUndoAction.Delete, cartonUndoObj, Model.IsModified, UndoHelper);
            cartonUndoObj.RemoveFromHost(Model);
          }
        }
        m_crate = Model.InsertShape(polygon);
        Parent.UndoStack.Push(CyUndoAction.Do, m_crate, Model.IsModified, UndoHelper);
        Canvas.ResumeRendering();
      }
    }

    private void GroupShapesToolClicked(object sender, CyCommandClickedEventArgs e) {
      using(var sessionScope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper)) {
        // it is assumed that all the shapes are connected
        var selectedShapes = new List<CyShape>(Canvas.SelectedShapes);
        var sList = new SortedList<int, CyShape>();
        foreach(CyShape shape in selectedShapes) {
          // The SortedList orders the clones by Zorder from lowest to highest. Two shapes with the
          // same Zorder would make Add throw ArgumentException.
          sList.Add(shape.Zorder, (CyShape)shape.Clone());
        }
        var shapesToGroup = new CyShape[sList.Count];
        for(int i = 0; i < shapesToGroup.Length; i++) {
          // The group is built from clones while the originals get Delete entries and are removed
          // from the model.
          shapesToGroup[i] = sList.Values[i];
        }
        Canvas.SuspendRendering();
        // remove shapes from canvas
        foreach(CyShape shape in selectedShapes) {
          var carton = shape.Tag as CyCarton;
          ICyUndoObj cartonUndoObj = carton.UndoObj;
          Parent.UndoStack.Push(CyUndoAction.Delete, cartonUndoObj, Model.IsModified, UndoHelper);
          cartonUndoObj.RemoveFromHost(Model);
        }
        var group = new CyGdeCompositeShape(shapesToGroup);
        // The group is prepared with the static SetupShapeOther rather than the instance
        // SetupShape used for pictures.
        ValleRixSheetEditor.SetupShapeOther(group);
        m_crate = Model.InsertShape(group);
        Parent.UndoStack.Push(CyUndoAction.Do, m_crate, Model.IsModified, UndoHelper);
        Canvas.ResumeRendering();
      }
    }

    private void UngroupShapesToolClicked(object sender, CyCommandClickedEventArgs e) {
      using(var sessionScope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper)) {
        // This requires at least one selected shape, and the first must be an
        // CyGdeCompositeShape; otherwise group is null and reading group.Tag throws.
        var group = Canvas.SelectedShapes[0] as CyGdeCompositeShape;
        Canvas.SuspendRendering();
        CyCarton carton = group.Tag as CyCarton;
        ICyUndoObj undoObj = carton.UndoObj;
        // The group is removed under the same delete-or-modify rule used when building a polygon.
        if(group.IsDeleteTreatedAsModify) {
          Parent.UndoStack.PushModify(undoObj, UndoHelper);
          group.DoDeleteAsModify();
        } else {
          Parent.UndoStack.Push(CyUndoAction.Delete, undoObj, Model.IsModified, UndoHelper);
          undoObj.RemoveFromHost(Model);
        }
        // The children are cloned before insertion, so the model gets new shapes rather than the
        // group's own instances.
        var containedShapes = new List<CyShape>();
        foreach(CyShape containedShape in group.Shapes) {
          containedShapes.Add((CyShape)containedShape.Clone());
        }
        foreach(ICyGdeShape shape in containedShapes) {
          // Each child is inserted with its own Do entry; after the loop, m_crate holds the crate
          // of the last child.
          m_crate = Model.InsertShape(shape);
          Parent.UndoStack.Push(CyUndoAction.Do, m_crate, Model.IsModified, UndoHelper);
        }
        Canvas.ResumeRendering();
      }
    }

    /// <summary>
    /// The align menu handler has an empty body.
    /// </summary>
    private void AlignMenuClicked(object sender, CyCommandClickedEventArgs e) {
      // does nothing
    }

    private void AlignShapesLeftClicked(object sender, CyCommandClickedEventArgs e) {
      AlignAlongXAxis(ContentAlignment.TopLeft);
    }

    private void AlignShapesCenterClicked(object sender, CyCommandClickedEventArgs e) {
      AlignAlongXAxis(ContentAlignment.TopCenter);
    }

    private void AlignShapesRightClicked(object sender, CyCommandClickedEventArgs e) {
      AlignAlongXAxis(ContentAlignment.TopRight);
    }

    private void AlignAlongXAxis(ContentAlignment alignment) {
      using(var sessionScope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper)) {
        CyShape[] selectedShapes = Canvas.SelectedShapes;
        // The first selected shape is the reference and never moves, so at least one shape must be
        // selected for index 0.
        CyShape first = selectedShapes[0];
        RectangleF alignBounds = first.AlignBounds;
        Canvas.SuspendRendering();
        foreach(CyShape shape in selectedShapes) {
          if(shape != first) {
            var carton = shape.Tag as CyCarton;
            ICyUndoObj cartonUndoObj = carton.UndoObj;
            Parent.UndoStack.PushModify(cartonUndoObj, UndoHelper);
            RectangleF rf = CyBasic.AlignRectOnRect(shape.AlignBounds, alignBounds, alignment);
            // Only the horizontal difference between the aligned rectangle and the current
            // AlignBounds is applied; vertical position is unchanged.
            shape.MoveBy(rf.X - shape.AlignBounds.X, 0);
          }
        }
        Canvas.ResumeRendering();
      }
    }

    private void AlignShapesTopClicked(object sender, CyCommandClickedEventArgs e) {
      AlignAlongYAxis(ContentAlignment.TopLeft);
    }

    private void AlignShapesMiddleClicked(object sender, CyCommandClickedEventArgs e) {
      AlignAlongYAxis(ContentAlignment.MiddleLeft);
    }

    private void AlignShapesBottomClicked(object sender, CyCommandClickedEventArgs e) {
      AlignAlongYAxis(ContentAlignment.BottomLeft);
    }

    private void AlignAlongYAxis(ContentAlignment alignment) {
      using(var sessionScope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper)) {
        CyShape[] selectedShapes = Canvas.SelectedShapes;
        CyShape first = selectedShapes[0];
        RectangleF alignBounds = first.AlignBounds;
        Canvas.SuspendRendering();
        foreach(CyShape shape in selectedShapes) {
          if(shape != first) {
            var carton = shape.Tag as CyCarton;
            ICyUndoObj cartonUndoObj = carton.UndoObj;
            Parent.UndoStack.PushModify(cartonUndoObj, UndoHelper);
            RectangleF rf = CyBasic.AlignRectOnRect(shape.AlignBounds, alignBounds, alignment);
            // Only the vertical difference is applied, so the Left part of each ContentAlignment
            // value has no effect here.
            shape.MoveBy(0, rf.Y - shape.AlignBounds.Y);
          }
        }
        Canvas.ResumeRendering();
      }
    }

    private void SelectMenuClicked(object sender, CyCommandClickedEventArgs e) {
      // does nothing
    }

    /// <summary>
    /// Occurs when a select shape command link is clicked from the drop down menu on the select
    /// shape tool
    /// </summary>
    /// <param name="sender">The sender</param>
    /// <param name="e">The args</param>
    private void SelectShapeClicked(object sender, CyCommandClickedEventArgs e) {
      // The shape to select comes from the clicked command link's Tag and replaces the whole
      // current selection.
      var shape = e.CommandLink.Tag as CyShape;
      Canvas.SetSelectedItems(CySelectionTypes.Unknown, shape);
    }

    /// <summary>
    /// Occurs when the cancel operation command link is clicked
    /// </summary>
    /// <param name="sender">The sender</param>
    /// <param name="e">The event args</param>
    private void CancelOperationClicked(object sender, CyCommandClickedEventArgs e) {
      // The add-elements mode goes back to Normal before the interaction mode is reset with true.
      m_depAddMode = CyAddElementsMode.Normal;
      ResetInteractionModeToReady(true);
    }

    #endregion Private Command Handlers
  }
}
