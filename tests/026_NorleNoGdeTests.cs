using System;
using System.Collections.Generic;
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Gde.Common;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The editor's undo of moves, resizes and grouping on a schematic (008's model and cartons, 028's
    /// shapes): the editor's session scope and undo helper (ValleRixSessionScope, ValleRixUndoHelper)
    /// over the document's undo stack, pushed in the order the editor's commands push
    /// (CommitMoveOnSelectedShapes for moves and the edit handles' resizes, GroupShapesToolClicked).
    /// The editor class itself is not in the build (README); the test plays its document's
    /// selection (IValleRixDocument).
    /// </summary>
    [Collection("serial")]
    public class P026_EditorUndoTests
    {
        private class Document : IValleRixDocument
        {
            public List<string> Selection = new List<string>();
            public readonly List<string> Restored = new List<string>();

            public List<string> GetSelectedShapeIds(CySheet sheet) { return new List<string>(Selection); }

            public void SetActive(CySheet sheet, List<string> selectedShapeIds)
            {
                if (selectedShapeIds != null)
                {
                    Restored.Add(string.Join(",", selectedShapeIds));
                }
            }
        }

        private static RectangleF Bounds(CySchematic sch, string name)
        {
            return sch.GetShape(name).EditBounds;
        }

        /// <summary>CommitMoveOnSelectedShapes: one session; each carton is pushed, then its previewed edit committed.</summary>
        private static void Commit(CyUndoStack<ValleRixUndoHelper> stack, ValleRixUndoHelper helper, Action<CyShape> edit, params CyShape[] shapes)
        {
            using (ValleRixSessionScope.Create(stack, helper))
            {
                foreach (CyShape shape in shapes)
                {
                    shape.EditStart(false);
                    edit(shape);
                    stack.PushModify(((CyCarton)shape.Tag).UndoObj, helper);
                    shape.EditCommit();
                }
            }
        }

        [Fact]
        public void MovingResizingAndGroupingEachUndoAndRedo()
        {
            CySchematic sch = new CySchematic("Top", null, "top.cysch");
            CyUndoStack<ValleRixUndoHelper> stack = new CyUndoStack<ValleRixUndoHelper>(sch);
            Document doc = new Document();
            ValleRixUndoHelper helper = new ValleRixUndoHelper(doc, new CySheet("Page 1"));
            CyCrate a = sch.InsertShape(new CyGdeRectangleShape(new RectangleF(10, 10, 40, 20)));
            CyCrate b = sch.InsertShape(new CyGdeRectangleShape(new RectangleF(100, 10, 20, 20)));
            string nameA = a.ShapeName, nameB = b.ShapeName;

            doc.Selection = new List<string> { nameA, nameB };
            Commit(stack, helper, s => s.EditMoveBy(5, 3), a.Shape, b.Shape);
            Assert.Equal(new RectangleF(15, 13, 40, 20), Bounds(sch, nameA));

            doc.Selection = new List<string> { nameA };
            Commit(stack, helper, s => s.EditScaleAt(2, 1, new PointF(15, 13)), sch.GetShape(nameA));
            Assert.Equal(new RectangleF(15, 13, 80, 20), Bounds(sch, nameA));

            // GroupShapesToolClicked: the originals are deleted, a group of their clones inserted
            string groupName;
            using (ValleRixSessionScope.Create(stack, helper))
            {
                List<CyShape> clones = new List<CyShape>();
                foreach (string name in new[] { nameA, nameB })
                {
                    CyShape shape = sch.GetShape(name);
                    clones.Add((CyShape)shape.Clone());
                    ICyUndoObj undoObj = ((CyCarton)shape.Tag).UndoObj;
                    stack.Push(CyUndoAction.Delete, undoObj, sch.IsModified, helper);
                    undoObj.RemoveFromHost(sch);
                }
                CyCrate group = sch.InsertShape(new CyGdeCompositeShape(clones.ToArray()));
                stack.Push(CyUndoAction.Do, group, sch.IsModified, helper);
                groupName = group.ShapeName;
                doc.Selection = new List<string> { groupName };
            }
            Assert.Single(sch.GetAllSortedCartons(true));
            Assert.IsType<CyGdeCompositeShape>(sch.GetShape(groupName));
            Assert.Equal(new RectangleF(15, 13, 110, 20), Bounds(sch, groupName));

            stack.Undo();
            Assert.Equal(2, sch.GetAllSortedCartons(true).Count);
            Assert.Equal(new RectangleF(15, 13, 80, 20), Bounds(sch, nameA));
            Assert.Equal(new RectangleF(105, 13, 20, 20), Bounds(sch, nameB));
            Assert.Equal(nameA, doc.Restored[doc.Restored.Count - 1]);

            stack.Undo();
            Assert.Equal(new RectangleF(15, 13, 40, 20), Bounds(sch, nameA));

            stack.Undo();
            Assert.Equal(new RectangleF(10, 10, 40, 20), Bounds(sch, nameA));
            Assert.Equal(new RectangleF(100, 10, 20, 20), Bounds(sch, nameB));
            Assert.Equal(nameA + "," + nameB, doc.Restored[doc.Restored.Count - 1]);
            Assert.False(stack.CanUndo);

            stack.Redo();
            Assert.Equal(new RectangleF(15, 13, 40, 20), Bounds(sch, nameA));
            Assert.Equal(new RectangleF(105, 13, 20, 20), Bounds(sch, nameB));
            stack.Redo();
            Assert.Equal(new RectangleF(15, 13, 80, 20), Bounds(sch, nameA));
            stack.Redo();
            Assert.Single(sch.GetAllSortedCartons(true));
            Assert.Equal(new RectangleF(15, 13, 110, 20), Bounds(sch, groupName));
            Assert.Equal(groupName, doc.Restored[doc.Restored.Count - 1]);
        }

        /// <summary>
        /// A session begun with nothing selected starts from the selection the last step kept, so
        /// its undo selects that again (ValleRixSessionScope's empty-selection rule).
        /// </summary>
        [Fact]
        public void ASessionBegunWithNothingSelectedUndoesToTheLastStepsSelection()
        {
            CySchematic sch = new CySchematic("Top", null, "top.cysch");
            CyUndoStack<ValleRixUndoHelper> stack = new CyUndoStack<ValleRixUndoHelper>(sch);
            Document doc = new Document();
            ValleRixUndoHelper helper = new ValleRixUndoHelper(doc, new CySheet("Page 1"));
            CyCrate a = sch.InsertShape(new CyGdeRectangleShape(new RectangleF(10, 10, 40, 20)));

            doc.Selection = new List<string> { a.ShapeName };
            Commit(stack, helper, s => s.EditMoveBy(5, 0), a.Shape);
            doc.Selection = new List<string>();
            Commit(stack, helper, s => s.EditMoveBy(5, 0), sch.GetShape(a.ShapeName));

            stack.Undo();
            Assert.Equal(15f, Bounds(sch, a.ShapeName).X);
            Assert.Equal(a.ShapeName, doc.Restored[doc.Restored.Count - 1]);
        }
    }
}
