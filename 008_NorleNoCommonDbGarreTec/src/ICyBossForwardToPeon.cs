using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Forward the following group of methods called on the boss to the peon.
    /// Calculations: pvt_CalcMaxDisplayBounds.
    /// Status updates: pvt_OnStatusChanged.
    /// Preferences: UpdateFromPreferences.
    /// Edits: pvt_SingleMoveBy, pvt_SingleFlipHorizontalAt, pvt_SingleFlipVerticalAt, pvt_SingleRotateAt;
    ///         EditStart, EditCancel, EditCommit, EditDraw, EditScaleAt, EditScaleTo, EditMoveBy, EditMoveTo, EditRotateAt.
    /// Fully override: pvt_SetLayer, pvt_InformClearZorder.
    /// Extend: pvt_Draw.
    /// </summary>
    public interface ICyBossForwardToPeon
    {
        // Forward methods, called by boss.

        RectangleF pvt_CalcMaxDisplayBounds();

        /// <summary>
        /// Forwarded from the boss, so the peon sees the same status change.
        /// </summary>
        void pvt_OnStatusChanged( CyStatusChangedEventArgs e );

        void UpdateFromPreferences();

        /// <summary>
        /// Single-shape edits are forwarded in the same units the boss receives.
        /// </summary>
        void pvt_SingleMoveBy( float deltaX, float deltaY );

        void pvt_SingleFlipHorizontalAt( PointF pt );

        void pvt_SingleFlipVerticalAt( PointF pt );

        /// <summary>
        /// Degrees, not radians.
        /// </summary>
        void pvt_SingleRotateAt( float degrees, PointF pt );

        /// <summary>
        /// The argument selects whether both the original and the edited shape are drawn during the
        /// edit.
        /// </summary>
        void EditStart(bool drawOriginalAndEdited);

        /// <summary>
        /// EditCancel and EditCommit each end an edit started by EditStart.
        /// </summary>
        void EditCancel();

        void EditCommit();

        void EditDraw(PaintEventArgs e);

        void EditScaleAt(float deltaX, float deltaY, PointF location);

        /// <summary>
        /// ScaleAt and ScaleTo take the same arguments; the names distinguish a relative change
        /// from an absolute one.
        /// </summary>
        void EditScaleTo(float deltaX, float deltaY, PointF location);

        void EditMoveBy(float deltaX, float deltaY);

        /// <summary>
        /// MoveTo takes deltas by name like MoveBy; the method name alone distinguishes the two.
        /// </summary>
        void EditMoveTo(float deltaX, float deltaY);

        void EditRotateAt(float degrees, PointF center);

        // Super-call methods, called by peon.

        void pvt_SetLayer( CyLayer layer, bool propogateToPeon );

        /// <summary>
        /// Fully overridden by the implementer, per the summary.
        /// </summary>
        void pvt_InformClearZorder();

        /// <summary>
        /// Extended rather than replaced: the implementer adds to the boss drawing.
        /// </summary>
        void pvt_Draw( PaintEventArgs e, CyStyle style);
    }
}
