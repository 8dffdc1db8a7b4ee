// Written from its callers (absent from the first commit): the terminal of a symbol, schematic
// or instance, its name in the HDL namespace, and the symbol's terminal.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// A terminal: its name (which may be a bus, Name[3:0]), direction and type, the Verilog value
    /// it takes when unconnected, and the carton of its shape on the model's sheet.
    /// </summary>
    [CyTypeMapper]
    [Guid("E6A4C8DA-3F5B-4D7C-9A2E-5C4D6E8FA0B7")]
    [CySerializable(Version = 1)]
    public abstract class CyTerminal : CyUndoObjImpl, ICyS3Owner, ICyPastable
    {
        /// <summary>
        /// Holds the terminal's shape. Either this terminal owns it (the carton's UndoObj is this
        /// terminal) or it is shared, as with an elaboration copy.
        /// </summary>
        protected CyCarton m_carton;
        private GarreTecName m_name = new GarreTecName();
        private CyTermDir m_direction;
        private CyTermType m_type;
        private string m_defVlogValue;
        private bool m_requireConnectionIfVisible;
        private bool m_isBuriedPin;

        /// <summary>
        /// Not serialized, so after loading it stays unset until the Model setter gives it a value.
        /// </summary>
        [CyNonSerializable]
        private CySsModel m_model;

        protected CyTerminal(CySsModel model, CyTermDir direction, CyTermType type, string defVlogValue)
        {
            m_model = model;
            m_direction = direction;
            m_type = type;
            m_defVlogValue = defVlogValue;
        }

        /// <summary>A copy for undo, with a copy of the carton (and of its shape) that it owns.</summary>
        protected CyTerminal(CyTerminal copy) : base(copy)
        {
            // The name is copied into a new object, and the model is shared.
            CopyFields(copy, this);
            m_model = copy.m_model;
            if (copy.m_carton != null)
            {
                // The carton is deep-copied only when the source owns it, so the undo copy gets
                // its own shape. A carton the source only shares stays shared.
                bool ownsCarton = ReferenceEquals(copy.m_carton.UndoObj, copy);
                m_carton = ownsCarton ? new CyCarton(copy.m_carton, this, this) : copy.m_carton;
            }
        }

        protected CyTerminal(CyArchiver ar) : base(ar)
        {
        }

        protected CyTerminal()
        {
        }

        private static void CopyFields(CyTerminal src, CyTerminal dst)
        {
            // Each terminal gets its own name object, so the two never share one.
            dst.m_name = new GarreTecName(src.m_name);
            dst.m_direction = src.m_direction;
            dst.m_type = src.m_type;
            dst.m_defVlogValue = src.m_defVlogValue;
            dst.m_requireConnectionIfVisible = src.m_requireConnectionIfVisible;
            dst.m_isBuriedPin = src.m_isBuriedPin;
        }

        /// <summary>Fills result, a terminal of an elaborated copy of the model, with this one's data.</summary>
        protected void CopyForElaboration(CyTerminal result, CySsModel modelCopy)
        {
            // The elaborated terminal shares this terminal's carton and shape instead of copying
            // them, and belongs to the model copy.
            CopyFields(this, result);
            result.m_model = modelCopy;
            result.m_carton = m_carton;
        }

        #region Model and carton
        public CySsModel Model
        {
            get { return m_model; }
            set { m_model = value; }
        }

        public CyCarton Carton
        {
            get { return m_carton; }
        }

        protected void SetCarton(CyCarton carton)
        {
            m_carton = carton;
        }

        public CyTermShape TermShape
        {
            // Null when there is no carton, or when the carton's shape is not a terminal shape.
            get { return m_carton == null ? null : m_carton.GdeShape as CyTermShape; }
        }
        #endregion

        /// <summary>
        /// The segment of the signal on the terminal's net in its elaborated schematic (the signal the flat design
        /// keys the net's bits by); null on a design schematic or a net that no wire names.
        /// </summary>
        /// <summary>The terminal's shape as it connects on its sheet (null without one).</summary>
        public ICyConnectable Connectable
        {
            get { return TermShape; }
        }

        public CySigSeg SigSeg
        {
            get
            {
                // Only a schematic has elaborated nets. The first net that holds this terminal is
                // used, and the first segment of its signals, in order, is returned.
                var sch = Model as CySchematic;
                if (sch != null)
                {
                    foreach (CyElabNet net in sch.ElabNets)
                    {
                        if (!net.Terminals.Contains(this))
                        {
                            continue;
                        }
                        foreach (CySignal signal in net.Signals)
                        {
                            foreach (CySigSeg seg in signal.SigSegs)
                            {
                                return seg;
                            }
                        }
                        // The net holding the terminal had no segments in any signal; later nets
                        // are not searched.
                        return null;
                    }
                }
                return null;
            }
        }

        #region Name
        public GarreTecName FullName
        {
            get { return m_name; }
        }

        public string UserGivenName
        {
            get { return m_name.UserGivenName; }
        }

        public string UserGivenBaseName
        {
            get { return m_name.UserGivenBaseName; }
        }

        public string NameSuffix
        {
            get { return m_name.Suffix; }
        }

        public string BaseName
        {
            get { return m_name.BaseName; }
        }

        public string CanonicalName
        {
            get { return m_name.CanonicalName; }
        }

        public virtual string QualifiedName
        {
            get { return CanonicalName; }
        }

        /// <summary>Whether the text is a well-formed terminal name (Name or Name[left:right]).</summary>
        public static CyErr IsValidUserName(string userName, out GarreTecName name)
        {
            // The text is parsed by the name object itself, and its Error holds the result of that
            // parse.
            name = new GarreTecName(userName);
            return name.Error;
        }

        /// <summary>Whether the terminal may take the name: well-formed and free in the model.</summary>
        public virtual CyErr IsAssignableName(string userName, out GarreTecName name)
        {
            CyErr err = IsValidUserName(userName, out name);
            if (err.IsNotOK)
            {
                return err;
            }
            // When the base names match ignoring case (say "Clk" renamed "CLK"), the model isn't
            // asked, because the name in use is this terminal's own. Otherwise the lower-cased
            // base name is looked up.
            if (m_model != null && !string.Equals(name.BaseName, BaseName, StringComparison.OrdinalIgnoreCase))
            {
                return m_model.IsInUseHdlName(name.BaseName.ToLowerInvariant());
            }
            return CyErr.OK;
        }

        /// <summary>Renames the terminal, re-filing it in its model under the new name.</summary>
        public virtual CyErr SetUserGivenName(string userName)
        {
            GarreTecName name;
            CyErr err = IsAssignableName(userName, out name);
            if (err.IsNotOK)
            {
                return err;
            }
            // A terminal is filed in its model only when it has a model and a name. It is removed
            // under its old name before m_name changes and inserted again under the new one, so
            // the model's index matches its name.
            bool filed = m_model != null && UserGivenName != null;
            if (filed)
            {
                RemoveCommon();
            }
            m_name = name;
            if (filed)
            {
                InsertCommon();
            }
            return CyErr.OK;
        }

        /// <summary>Sets the name as it is (only its form is checked).</summary>
        public CyErr JamUserGivenName(string userName)
        {
            // Unlike SetUserGivenName, this skips the model's in-use check and does not re-file
            // the terminal in its model.
            GarreTecName name;
            CyErr err = IsValidUserName(userName, out name);
            if (err.IsOK)
            {
                m_name = name;
            }
            return err;
        }

        /// <summary>The terminal's shape was given a new name by its user.</summary>
        public void pvt_SetNameFromTermShape(string newName)
        {
            // The CyErr from the rename is dropped, so an invalid or taken name leaves the old
            // name as it was, without any report.
            SetUserGivenName(newName);
        }

        /// <summary>Terminal annotations that do not show their terminal's name are made to.</summary>
        public static void FixImproperlyCreatedTerminalAnnotations(IEnumerable<CyTerminal> terminals)
        {
            // Terminals without a shape, an annotation or a name are skipped; the text is set
            // directly, without going back through the shape's rename path.
            foreach (CyTerminal term in terminals)
            {
                CyTermShape shape = term.TermShape;
                if (shape != null && shape.Annotation != null && term.UserGivenName != null &&
                    shape.Annotation.EditText != term.UserGivenName)
                {
                    shape.Annotation.JamEditText(term.UserGivenName);
                }
            }
        }
        #endregion

        #region Direction, type and flags
        public CyTermDir Direction
        {
            get { return m_direction; }
        }

        public CyTermType TermType
        {
            get { return m_type; }
        }

        public string DefaultVlogValue
        {
            get { return m_defVlogValue; }
            set { m_defVlogValue = value; }
        }

        public bool RequireConnectionIfVisible
        {
            get { return m_requireConnectionIfVisible; }
            set { m_requireConnectionIfVisible = value; }
        }

        public bool IsBuriedPin
        {
            get { return m_isBuriedPin; }
            set { m_isBuriedPin = value; }
        }

        public virtual bool IsInstTerminal
        {
            get { return false; }
        }

        public virtual bool IsSchematicTerminal
        {
            get { return false; }
        }

        public static string GetTermTypeDisplayName(CyTermType type)
        {
            switch (type)
            {
                case CyTermType.ANALOG: return "Analog";
                case CyTermType.DIGITAL: return "Digital";
                case CyTermType.ANNOTATION: return "Annotation";
                // Any type not listed shows as "Undefined", and any direction not listed below
                // shows as "None".
                default: return "Undefined";
            }
        }

        public static string GetTermDirDisplayName(CyTermDir dir)
        {
            switch (dir)
            {
                case CyTermDir.INPUT: return "Input";
                case CyTermDir.OUTPUT: return "Output";
                case CyTermDir.INOUT: return "Bidirectional";
                default: return "None";
            }
        }
        #endregion

        #region Filing in the model
        /// <summary>
        /// Hooks for SetUserGivenName to take the terminal out of its model's index and put it
        /// back; in this base class they do nothing.
        /// </summary>
        protected virtual void RemoveCommon()
        {
        }

        protected virtual void InsertCommon()
        {
        }

        public void AssertValid()
        {
            // The shape's back reference, where there is one, must point at this terminal.
            System.Diagnostics.Debug.Assert(m_carton == null || TermShape == null || TermShape.Terminal == null || ReferenceEquals(TermShape.Terminal, this));
        }
        #endregion

        #region ICyS3Owner
        public virtual void AcceptOwner()
        {
        }

        public virtual void RejectOwner()
        {
        }

        public virtual void Dispose()
        {
        }
        #endregion

        #region ICyPastable
        public virtual void SerializeForPaste(CyArchiver ar)
        {
            ar.Serialize(this);
        }

        public virtual CyErr PasteIntoTarget(ICyPasteTarget tgt, PointF delta, CyNameChangeMap nameMap, CyPasteType type)
        {
            // The base class accepts no paste target, and pasting does nothing and reports
            // success.
            return CyErr.OK;
        }

        public virtual bool CanPasteIntoTarget(ICyPasteTarget tgt)
        {
            return false;
        }

        public virtual void PastedItemsRenamed(CyNameChangeMap nameMap)
        {
        }

        public virtual CyShape GetTemporaryShape(ICyPasteTarget tgt)
        {
            return TermShape;
        }

        public ICyUndoObj UndoObj
        {
            get { return this; }
        }
        #endregion
    }

    /// <summary>A terminal of a symbol; its name also names a signal of the symbol.</summary>
    [CyTypeMapper]
    [Guid("F7B5D9EB-4A6C-4E8D-AB3F-6D5E7F9A0BC8")]
    [CySerializable(Version = 1)]
    public class CySymbolTerminal : CyTerminal
    {
        public CySymbolTerminal(CySymbol symbol, CyTermDir direction, CyTermType type, string defVlogValue, CyTermShape shape)
            : base(symbol, direction, type, defVlogValue)
        {
            // The new carton is owned by this terminal, which passes itself as both arguments, and
            // the shape is pointed back at it as AssertValid expects.
            SetCarton(new CyCarton(shape, this, this));
            shape.pvt_SetTerminal(this);
        }

        protected CySymbolTerminal(CySymbolTerminal copy) : base(copy)
        {
            // The base copy constructor may have given this copy its own shape; that shape must
            // point at the copy, not at the source terminal.
            if (TermShape != null)
            {
                TermShape.pvt_SetTerminal(this);
            }
        }

        protected CySymbolTerminal(CyArchiver ar) : base(ar)
        {
        }

        private CySymbol Symbol
        {
            // The cast throws when the model is not a symbol.
            get { return (CySymbol)Model; }
        }

        public override ICyUndoObj UndoInsert(ICyUndoHost host)
        {
            return ((ICyUndoHost<CySymbolTerminal>)host).UndoInsert(this);
        }

        public override ICyUndoObj UndoRemove(ICyUndoHost host)
        {
            return ((ICyUndoHost<CySymbolTerminal>)host).UndoRemove(this);
        }

        public override ICyUndoObj UndoModify(ICyUndoHost host)
        {
            return ((ICyUndoHost<CySymbolTerminal>)host).UndoModify(this);
        }

        public override ICyUndoObj CopyForUndo()
        {
            return new CySymbolTerminal(this);
        }

        public override void RemoveFromHost(ICyUndoHost host)
        {
            ((CySymbol)host).RemoveTerminal(this);
        }

        protected override void RemoveCommon()
        {
            Symbol.RemoveCommon(this);
        }

        protected override void InsertCommon()
        {
            Symbol.InsertCommon(this);
        }

        private CySignalCreator SignalCreator
        {
            get
            {
                // Any direction other than input or output, including none, counts as an inout
                // creator.
                switch (Direction)
                {
                    case CyTermDir.INPUT: return CySignalCreator.INPUT_TERMINAL;
                    case CyTermDir.OUTPUT: return CySignalCreator.OUTPUT_TERMINAL;
                    default: return CySignalCreator.INOUT_TERMINAL;
                }
            }
        }

        /// <summary>The terminal's name takes hold of the symbol's signal of that name.</summary>
        public void InsertSignalCreator()
        {
            // The name's signal segment is taken (GrabSigSeg) and the terminal's creator is added
            // to that signal. RemoveSignalCreator matches this only while the canonical name and
            // direction are the same as they were at insert.
            Model.GrabSigSeg(CanonicalName).Signal.pvt_Acquire(SignalCreator);
        }

        public void RemoveSignalCreator()
        {
            Model.GrabSigSeg(CanonicalName).Signal.Release(SignalCreator);
        }

        /// <summary>After loading: the shape points back at its terminal again.</summary>
        public void PostDeserializeFixup()
        {
            // The back reference from shape to terminal is not restored by loading, so it is set
            // again here, as in the constructors.
            if (TermShape != null)
            {
                TermShape.pvt_SetTerminal(this);
            }
        }
    }
}
