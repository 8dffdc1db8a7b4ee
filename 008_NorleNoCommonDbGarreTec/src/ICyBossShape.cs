namespace NorleNo.Common.Db.GarreTec
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using Base;
    using GdeGfxlib;

    /// <summary>
    /// Boss side of a boss/peon shape pair; Peon is the forwarded-to shape.
    /// </summary>
    [CyTypeMapper]
    [Guid("9580A98F-0FCB-454c-BAC0-4E405795B32F")]
    public interface ICyBossShape
    {
        /// <summary>
        /// Validate returns an error for the text without applying it; SetText applies it.
        /// </summary>
        CyErr Validate(string text);

        void SetText(string text);

        bool Selected { get; }

        string DisplayKind { get; }

        /// <summary>
        /// Warning: this method is used in shapes that implement ICyModelHighlightShape.
        /// When updating code to be compatible with the interface you may need to update those shapes.
        /// </summary>
        CyShape Peon { get; }

        CyCanvas Canvas { get; }

        CyShape Parent { get; }

        bool Editing { get; }

        /// <summary>
        /// Detaches the peon from this boss.
        /// </summary>
        void DetachPeon();

        void ShowHidePeon(bool show);

        /// <summary>
        /// Centroid of the owner line.
        /// </summary>
        PointF OwnerLineCentroid { get; }

        RectangleF EditPreviewEditBounds();

        /// <summary>
        /// Tells whether this boss handles edits itself; PeonEdit performs an edit through the
        /// given supporter.
        /// </summary>
        bool HandlesEdits { get; }

        CyErr PeonEdit(IDrateZaupporter editorSupporter);
    }
}
