namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This just helps out with Input/Output/Variable undo/redo.
    // Since we re-use indices after deletion (some other objects
    // depend on that), we need to make sure that we don't reuse
    // an index multiple times during a single undo operation.
    public interface ICalroLiaInOutVarUndoHelper
    {
        /// <summary>
        /// Index the item held before deletion, reused on undo so dependent objects match again.
        /// </summary>
        int IndexForUndoRedo { get; }
    }
}
