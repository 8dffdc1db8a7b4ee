/*
 * Editor services for shapes, centred on undo: StartingUndoableModify takes either a CyShape or an
 * ICyUndoObj, FinishedUndoableModify takes nothing, and PushInsert and PushRemove record single
 * objects. It also covers notices, restrictions, preferences and the framework.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IDrateZaupporter
    {
        void StartingUndoableModify( CyShape shape );

        void StartingUndoableModify( ICyUndoObj undoObj );

        void FinishedUndoableModify();

        /// <summary>
        /// The session scope comes back as an IDisposable, so a using block fits it; IsInSession is
        /// the matching query.
        /// </summary>
        IDisposable CreateUndoSessionScope();

        bool IsInSession { get; }
        void PushRemove( ICyUndoObj undoObj );
        void PushInsert( ICyUndoObj undoObj );

        void PutAnnotationInEditMode( CyAnnotation annotation );

        CySsModel Model { get; }

        bool IsCommandValid( ICyGdeShape shape );

        void PublishNotices();

        CyDocRestrictions GetRestrictions();

        void RestrictionsUpdated( bool clearCache );

        NorleNoFramework DesignerFramework { get; }

        ICyShapePreferences ShapePreference { get; }

        bool AllowHyperLinkEditing { get; }
    }
}
