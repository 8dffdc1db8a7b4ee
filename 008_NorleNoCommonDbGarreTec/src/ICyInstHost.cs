using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Hosts instances and also provides HDL names, from the base interface.
    /// </summary>
    public interface ICyInstHost : ICyHdlNameProvider
    {
        string FileName { get; }

        ICyComponentManager Project { get; }

        /// <summary>
        /// Convenience interface for cleaner multi-stage iteration (foreach)..
        /// </summary>
        IEnumerable<CyInst> Insts { get; }

        // rather than an instance being deleted remotely from this collection, we will call methods
        // on each instance individually, prior to delete, to give them an opportunity to clean up.

        CyErr RemoveInst( CyInst inst );

        /// <summary>
        /// Insert and Remove report failure through the returned error rather than by throwing.
        /// </summary>
        CyErr InsertInst( CyInst inst );

        // sheet or component:

        bool IsAvailableShapeName( string name );

        /// <summary>
        /// GetAvailableShapeName generates a name; IsAvailableShapeName checks a given one.
        /// </summary>
        string GetAvailableShapeName();

        /// <summary>
        /// This function should the backing ICyParamsDocument, providing access to the CyParamSet and CySsModel for editing parameters.
        /// Normally this function will reference the backing ICyParamsDocument for which it is performing the edits.
        /// However there are cases where the actual editing is being performed on a different document.
        /// </summary>
        ICyParamsDocument ParamEvaluationDocument { get; }

        /// <summary>
        /// Parent instance of this host.
        /// </summary>
        CyInst ParentInst { get; }

        /// <summary>
        /// Callback used to edit one instance's parameters.
        /// </summary>
        CyEditInstParams EditInstParamDelegate { get; }

        /// <summary>
        /// Returns {@code true} if this C{CyInstHost} is in the elaborated state else returns {@code false}.
        /// </summary>
        bool IsElaborated { get; } 

        /// <summary>
        /// Notice set for status messages.
        /// </summary>
        CyStsMsgNoticeSet NoticeSet { get; }

        /// <summary>
        /// Called when an instance is renamed, with the new name.
        /// </summary>
        void NotifyNameChange( CyInst inst, string newName );

        /// <summary>
        /// Typed as object, so callers must cast these agents.
        /// </summary>
        object InvisibleInstAgent { get; }

        object VisExprAgent { get; }

        /// <summary>
        /// Overloads build document locations from an instance, a shape name with readable text, or
        /// an instance terminal.
        /// </summary>
        CyDocLoc CreateDocLoc( CyInst inst );

        CyDocLoc CreateDocLoc( string shapeName, string readable );

        CyDocLoc CreateDocLoc( CyInstTerminal term );

        /// <summary>
        /// Returns the same ICyComponentManager type as Project.
        /// </summary>
        ICyComponentManager ComponentManager { get; }

        /// <summary>
        /// Component selector and component name for this host.
        /// </summary>
        DralaZaelector ComponentSelector { get; }

        /// <summary>
        /// Name of the component.
        /// </summary>
        string CompName { get; }
    }
}
