/*
 * Ties a sheet-connector shape to its place in a schematic by wrapping a CySheetConnShape in a
 * crate and passing the crate's lifecycle events on to that shape and to the owning CySchematic.
 * When an owner is accepted or rejected, the shape joins or leaves the schematic's connectivity
 * tracking. The undo operations send the object through a typed undo host and then reapply styles.
 * Paste inserts the connector into a target schematic and gives it a fresh shape name if its
 * current one is taken. Removal and enable or disable are handed straight to the schematic.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Represents a connector between schematic and a sheet (or printed page), specified
    /// as a carton having at least one term.
    /// </summary>
    [Guid("080E4591-4954-456f-AC1A-08D6D6BB2A10")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    public class CySheetConn : CyCrate, ICyDisableable
    {
        #region Constructors
        public CySheetConn(CySheetConnShape sheetConn)
            : base(sheetConn)
        {
        }

        /// <summary>
        /// Serialization compatibleconstructor.
        /// </summary>
        protected CySheetConn(CyArchiver ar)
            : base(ar)
        {
        }

        public CySheetConn(CySheetConn copy)
            : base(copy)
        {
        }
        #endregion Constructors

        #region Properties
        public CySheetConnShape SheetConnShape
        {
            // The cast throws InvalidCastException if the base shape is of another type, while a
            // null shape passes through as null.
            get { return (CySheetConnShape)GdeShape; }
        }

        private CySchematic Schematic
        {
            get { return (CySchematic)SsModel; }
        }

        public bool IsWide
        {
            get
            {
                // A name ending in a closing bracket counts as wide: "bus[3:0]" gives true and
                // "net1" gives false. A null effective name would throw here.
                if (SheetConnShape.EffectiveName.EndsWith("]"))
                    return true;
                return false;
            }
        }
        #endregion Properties

        #region ICyUndoHost Members

        public override void AcceptOwner()
        {
            // The base runs first, and only then does the shape register with the schematic's
            // connection nodes and merge candidates. With no shape, nothing is registered.
            base.AcceptOwner();
            if (SheetConnShape != null)
            {
                SheetConnShape.AcceptConnectable();
            }
        }

        public override void RejectOwner()
        {
            // This mirrors AcceptOwner: the base releases the owner first, and then the shape
            // hands back its connection node.
            base.RejectOwner();
            if (SheetConnShape != null)
            {
                SheetConnShape.RejectConnectable();
            }
        }

        public override ICyUndoObj UndoInsert(ICyUndoHost host)
        {
            // The cast throws if the host cannot undo CySheetConn objects. The object the host
            // returns is passed back unchanged as the restored state.
            ICyUndoHost<CySheetConn> home = (ICyUndoHost<CySheetConn>)host;
            CySheetConn restore = home.UndoInsert(this);
            return restore;
        }

        public override ICyUndoObj UndoRemove(ICyUndoHost host)
        {
            ICyUndoHost<CySheetConn> home = (ICyUndoHost<CySheetConn>)host;
            CySheetConn restore = home.UndoRemove(this);
            // The shape's styles are not serialized, so they are rebuilt from the current
            // preferences after the host restores the connector.
            if (SheetConnShape != null)
            {
                SheetConnShape.SetupStyles();
            }
            return restore;
        }

        public override ICyUndoObj UndoModify(ICyUndoHost host)
        {
            ICyUndoHost<CySheetConn> home = (ICyUndoHost<CySheetConn>)host;
            CySheetConn restore = home.UndoModify(this);
            if (SheetConnShape != null)
            {
                SheetConnShape.SetupStyles();
            }
            return restore;
        }

        public override ICyUndoObj CopyForUndo()
        {
            // The copy is built with the copy constructor and checked with AssertValid before it
            // is stored as an undo snapshot.
            CySheetConn copy = new CySheetConn(this);
            copy.AssertValid();
            return copy;
        }
        #endregion ICyUndoHost Members

        #region ICyPaste Members
        public override void RemoveFromHost(ICyUndoHost host)
        {
            // The host argument is not used; the connector is always removed from its own
            // schematic.
            Schematic.RemoveSheetConn(this);
        }

        protected override CyErr _pasteIntoTarget(ICyPasteTarget tgt, CyNameChangeMap nameMap, CyPasteType type)
        {
            // CanPasteIntoTarget accepts only CySchematic targets; any other target makes this
            // cast null, and the next use of it would throw.
            CySchematic schematic = tgt as CySchematic;

            // apply current preferences styles to this sheet connector
            SheetConnShape.SetupStyles();

            // If the name is already taken, a new one is generated and the old-to-new pair is
            // recorded under the SHAPE namespace, so other pasted items can follow the rename. The
            // rename happens before insertion, so the connector always enters the schematic under
            // a name that is free.
            if (!schematic.IsAvailableShapeName(ShapeName))
            {
                string newName = schematic.GetAvailableShapeName();
                nameMap.Add(CyNamespace.SHAPE, ShapeName, newName);
                ShapeName = newName;
            }
            schematic.InsertSheetConn(this);
            return CyErr.OK;
        }

        public override bool CanPasteIntoTarget(ICyPasteTarget tgt)
        {
            return (tgt is CySchematic);
        }
        #endregion ICyPaste Members

        #region ICyClipboard Members

        public override CyShape GetTemporaryShape(ICyPasteTarget tgt)
        {
            // Styles are set for the current preferences before the shape is handed out for
            // temporary display during paste.
            SheetConnShape.SetupStyles();
            return SheetConnShape;
        }

        #endregion ICyClipboard Members

        #region ICyDisableable Members

        public override void EnableOnSheet(CySchematic schematic)
        {
            // Enabling and disabling are done entirely by the schematic, which receives this
            // connector.
            schematic.EnableSheetCon(this);
        }

        public override void DisableOnSheet(CySchematic schematic)
        {
            schematic.DisableSheetConn(this);
        }

        #endregion ICyDisableable Members
    }
}
