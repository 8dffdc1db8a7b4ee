using System;
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using Xunit;

namespace NorleNo.Tests
{
    [Collection("serial")]
    public class P008_ModelUndoTests
    {
        /// <summary>
        /// What 026's editor does for a move: the carton's undo object is copied before the move;
        /// undoing puts the shape back where it was, redoing moves it again.
        /// </summary>
        [Fact]
        public void MovingAShapeUndoesAndRedoes()
        {
            var sch = new CySchematic("Top", null, "top.cysch");
            CyCrate crate = sch.InsertShape(new CyGdeRectangleShape(new RectangleF(10, 10, 40, 20)));
            ICyUndoObj before = ((CyCarton)crate.Shape.Tag).UndoObj.CopyForUndo();
            crate.Shape.MoveBy(5, 0);

            ICyUndoObj redo = before.UndoModify(sch);
            CyCarton live = ((ICyS3Owner)before).Carton;
            Assert.Equal(10f, live.Shape.EditBounds.X);
            Assert.Single(sch.GetAllSortedCartons(true));

            redo.UndoModify(sch);
            Assert.Equal(15f, sch.GetAllSortedCartons(true)[0].Shape.EditBounds.X);
        }
    }
}
