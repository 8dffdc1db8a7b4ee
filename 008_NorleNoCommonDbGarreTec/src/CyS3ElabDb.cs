/*
 * Builds an elaborated snapshot of a schematic. CyElabSchematic copies instances, schematic
 * terminals and signals from a CySchematic into name-keyed dictionaries, and each CyElabInst
 * copies its own parameters and instance terminals. Signals are built last because each
 * CyElabSigSeg looks up instances and terminals already stored in the schematic, then links each
 * terminal it finds back to itself through SetSigSeg. A parent instance, when one is given,
 * receives the new schematic as its child, which forms the hierarchy.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    #region CyElabInstObj

    [CySerializable]
    [System.Runtime.InteropServices.Guid("C95E1947-A41B-48ED-B640-3B2D313B9197")]
    public abstract class CyElabInstObj : CyElabNamedObj
    {
        /// <summary>
        /// Owning instance, assigned by the name-based constructor.
        /// </summary>
        private readonly CyElabInst m_parent;

        protected CyElabInstObj(GarreTecName name, CyElabInst elabInst)
            : base(name)
        {
            // The assert only runs in debug builds; in a release build a null elabInst is stored
            // as it is.
            System.Diagnostics.Debug.Assert(elabInst != null);
            m_parent = elabInst;
        }

        /// <summary>
        /// Deserialization path; the base constructor reads the name from the archiver.
        /// </summary>
        protected CyElabInstObj(CyArchiver ar)
            : base(ar)
        {
        }

        public CyElabInst Parent
        {
            get { return m_parent; }
        }
    }

    #endregion

    #region CyElabSchematic

    [CySerializable]
    [System.Runtime.InteropServices.Guid("C3265803-3C84-4CC0-AA7E-32F21A4A7783")]
    public class CyElabSchematic : CyElabBase
    {
        private readonly string m_fileName;
        private readonly CyDictionary<GarreTecName, CyElabInst> m_insts;
        private readonly CyDictionary<GarreTecName, CyElabSchematicTerm> m_terms;
        private readonly CyDictionary<GarreTecName, CyElabSignal> m_signals;
        private CyStsMsgNoticeSet m_noticeSet;

        public CyElabSchematic(CySchematic sch)
            : this(sch, null)
        {
        }

        public override string CanonicalName
        {
            get { return m_fileName; }
        }

        /// <summary>
        /// Order matters here. Instances and terminals must be in their dictionaries before signals
        /// are built, because CyElabSigSeg resolves connectables through GetInstByName and
        /// GetTermByName. If signals came first, those lookups would return null and the
        /// connections would be dropped without any error.
        /// </summary>
        public CyElabSchematic(CySchematic sch, CyElabInst parentInst)
            : base()
        {
            if (parentInst != null)
            {
                // The parent gets this reference before any collections are filled, so until this
                // constructor returns it points to a schematic that is only partly built.
                parentInst.SetChildSchematic(this);
            }

            // Connectivity is refreshed before the segments and connectables are read, below, when
            // signals are elaborated.
            sch.MakeConnUpToDate();
            m_fileName = sch.FileName;

            m_insts = new CyDictionary<GarreTecName, CyElabInst>();
            CyElabInst elabInst;
            foreach (CyInst inst in sch.Insts)
            {
                elabInst = new CyElabInst(inst, this);
                m_insts.Add(elabInst.Name, elabInst);
            }

            m_terms = new CyDictionary<GarreTecName, CyElabSchematicTerm>();
            CyElabSchematicTerm elabTerm;
            foreach (CySchematicTerminal inst in sch.Terminals)
            {
                elabTerm = new CyElabSchematicTerm(inst, this);
                m_terms.Add(elabTerm.Name, elabTerm);
            }

            m_signals = new CyDictionary<GarreTecName, CyElabSignal>();
            CyElabSignal elabSignal;
            foreach (CySignal inst in sch.Signals)
            {
                elabSignal = new CyElabSignal(inst, this);
                m_signals.Add(elabSignal.Name, elabSignal);
            }

            // The notice set is new and bound to the current message manager; the source
            // schematic's notices are inserted into it.
            m_noticeSet = new CyStsMsgNoticeSet(CyApp.CurrentMsgMgr);
            m_noticeSet.InsertFrom(sch.NoticeSet);
        }

        protected CyElabSchematic(CyArchiver ar)
            : base(ar)
        {
        }

        public int InstCount
        {
            get { return m_insts.Count; }
        }

        public IEnumerable<CyElabInst> Insts
        {
            get { return m_insts.Values; }
        }

        /// <summary>
        /// Because inst starts as null, an unknown name yields null. UpdateConnectables relies on
        /// this to skip terminals it cannot resolve.
        /// </summary>
        public CyElabInst GetInstByName(GarreTecName name)
        {
            CyElabInst inst = null;
            m_insts.TryGetValue(name, out inst);

            return inst;
        }

        public int TermCount
        {
            get { return m_terms.Count; }
        }

        public IEnumerable<CyElabSchematicTerm> Terms
        {
            get { return m_terms.Values; }
        }

        /// <summary>
        /// Returns null for an unknown name, which UpdateConnectables treats as an unresolved
        /// schematic terminal.
        /// </summary>
        public CyElabSchematicTerm GetTermByName(GarreTecName name)
        {
            CyElabSchematicTerm term = null;
            m_terms.TryGetValue(name, out term);

            return term;
        }

        public int SignalCount
        {
            get { return m_signals.Count; }
        }

        public IEnumerable<CyElabSignal> Signals
        {
            get { return m_signals.Values; }
        }

        public CyElabSignal GetSignalByName(GarreTecName name)
        {
            CyElabSignal sig = null;
            m_signals.TryGetValue(name, out sig);

            return sig;
        }
    }

    #endregion

    #region CyElabInstParam

    [CySerializable]
    [System.Runtime.InteropServices.Guid("E7632784-6A34-4ADC-8529-BD443F01E70E")]
    public class CyElabParam : CyElabInstObj
    {
        /// <summary>
        /// The object reference is read from ValueAsObject once, at construction; later
        /// reassignment of the source parameter's value does not reach it.
        /// </summary>
        private readonly object m_value;

        public CyElabParam(CyParam param, CyElabInst elabInst)
            : base(new GarreTecName(param.CanonicalName), elabInst)
        {
            m_value = param.ValueAsObject;
        }

        public object Value
        {
            get { return m_value; }
        }
    }

    #endregion

    #region CyElabInstTerm

    [CySerializable]
    [System.Runtime.InteropServices.Guid("369760DD-4BF3-49FD-BD6A-BFDB02EF50D7")]
    public class CyElabInstTerm : CyElabInstObj, ICyElabConnectable
    {
        private readonly CyTermType m_termType;
        private readonly CyTermDir m_direction;
        private readonly bool m_isBuriedPin;
        private readonly string m_defaultVlogValue;
        /// <summary>
        /// Stays null until a CyElabSigSeg resolves this terminal and calls SetSigSeg; a terminal
        /// on no segment keeps null.
        /// </summary>
        private CyElabSigSeg m_sigSeg;

        public CyElabInstTerm(CyInstTerminal term, CyElabInst elabInst)  
            : base(new GarreTecName(term.CanonicalName), elabInst)
        {
            m_termType = term.TermType;
            m_direction = term.Direction;
            m_isBuriedPin = term.IsBuriedPin;
            m_defaultVlogValue = term.DefaultVlogValue;
        }

        public CyTermType TermType
        {
            get { return m_termType; }
        }

        public CyTermDir Direction
        {
            get { return m_direction; }
        }

        public bool IsBuriedPin
        {
            get { return m_isBuriedPin; }
        }

        public string DefaultVlogValue
        {
            get { return m_defaultVlogValue; }
        }

        public bool HasDefaultVlogValue
        {
            // Both a null and an empty string count as having no default value.
            get { return !string.IsNullOrEmpty(m_defaultVlogValue); }
        }

        public CyElabSigSeg SigSeg
        {
            get { return m_sigSeg; }
        }

        /// <summary>
        /// Explicit implementation, so it can only be reached through ICyElabConnectable. Each call
        /// replaces the previous segment, so the last segment that resolves this terminal wins.
        /// </summary>
        void ICyElabConnectable.SetSigSeg(CyElabSigSeg sigSeg)
        {
            m_sigSeg = sigSeg;
        }

        #region ICyElabConnectable Members

        /// <summary>
        /// Exactly one of IsInstTerm and IsSchematicTerm is true. The matching As accessor returns
        /// this and the other returns null, so callers can branch without a type test.
        /// </summary>
        bool ICyElabConnectable.IsSchematicTerm
        {
            get { return false; }
        }

        CyElabSchematicTerm ICyElabConnectable.AsSchematicTerm
        {
            get { return null; }
        }

        bool ICyElabConnectable.IsInstTerm
        {
            get { return true; }
        }
        CyElabInstTerm ICyElabConnectable.AsInstTerm
        {
            get { return this; }
        }

        #endregion
    }

    #endregion

    #region CyElabInst

    [CySerializable]
    [System.Runtime.InteropServices.Guid("0D43122F-FF26-43A9-BD48-9807BD5395BC")]
    public class CyElabInst : CyElabSchematicObj
    {
        /// <summary>
        /// Null until SetChildSchematic is called, which the CyElabSchematic constructor does when
        /// this instance is passed as its parentInst. Leaf instances keep null.
        /// </summary>
        private CyElabSchematic m_child;
        /// <summary>
        /// A standard Dictionary, so Add throws ArgumentException if two parameters or two
        /// terminals of the instance share a name.
        /// </summary>
        private readonly Dictionary<GarreTecName, CyElabParam> m_params;
        private readonly Dictionary<GarreTecName, CyElabInstTerm> m_terms;

        public CyElabInst(CyInst inst, CyElabSchematic elabSch)
            : base(new GarreTecName(inst.HierName), elabSch)
        {
            m_child = null;

            m_params = new Dictionary<GarreTecName, CyElabParam>();
            CyElabParam param;
            foreach (CyParam instParam in inst.Params)
            {
                param = new CyElabParam(instParam, this);
                m_params.Add(param.Name, param);
            }

            m_terms = new Dictionary<GarreTecName, CyElabInstTerm>();
            CyElabInstTerm term;
            foreach (CyInstTerminal instTerm in inst.Terminals)
            {
                term = new CyElabInstTerm(instTerm, this);
                m_terms.Add(term.Name, term);
            }
        }

        public int TermCount
        {
            get { return m_terms.Count; }
        }

        public IEnumerable<CyElabInstTerm> Terms
        {
            get { return m_terms.Values; }
        }

        public CyElabInstTerm GetTermByName(GarreTecName name)
        {
            CyElabInstTerm term = null;
            m_terms.TryGetValue(name, out term);

            return term;
        }

        public CyElabSchematic Child
        {
            get { return m_child; }
        }

        /// <summary>
        /// Replaces any earlier child without checks.
        /// </summary>
        public void SetChildSchematic(CyElabSchematic elabSch)
        {
            m_child = elabSch;
        }
    }

    #endregion

    #region CyElabSignal

    [CySerializable]
    [System.Runtime.InteropServices.Guid("7B6D9DC7-64A6-41F7-86C6-A406AB863165")]
    public class CyElabSignal : CyElabSchematicObj
    {
        /// <summary>
        /// Copied from the source signal at construction.
        /// </summary>
        public readonly CyTermType Type;
        /// <summary>
        /// Keyed by each segment's canonical name.
        /// </summary>
        private CyDictionary<GarreTecName, CyElabSigSeg> m_sigSegs;

        public CyElabSignal(CySignal sig, CyElabSchematic elabSch)
            : base(new GarreTecName(sig.FullNetName), elabSch)
        {
            Type = sig.Type;

            m_sigSegs = new CyDictionary<GarreTecName, CyElabSigSeg>();
            CyElabSigSeg elabSigSeg;
            foreach (CySigSeg seg in sig.SigSegs)
            {
                // Each segment constructor resolves its connectables against elabSch immediately,
                // so the schematic's instances and terminals must already be loaded.
                elabSigSeg = new CyElabSigSeg(seg, elabSch, this);
                m_sigSegs.Add(elabSigSeg.Name, elabSigSeg);
            }
        }
    }

    #endregion

    #region CyElabSigSeg

    [CySerializable]
    [System.Runtime.InteropServices.Guid("60103F08-0449-48EC-887D-AB0A360BDBF7")]
    public class CyElabSigSeg : CyElabNamedObj
    {
        private readonly CyElabSignal m_parent;
        private readonly CyDictionary<GarreTecName, ICyElabConnectable> m_connectables;

        public CyElabSigSeg(CySigSeg seg, CyElabSchematic elabSch, CyElabSignal elabSig)
            : base(new GarreTecName(seg.FullName.CanonicalName))
        {
            m_parent = elabSig;

            m_connectables = new CyDictionary<GarreTecName, ICyElabConnectable>();
            // Fills m_connectables and sets the back-links from the terminals to this segment.
            UpdateConnectables(this, seg, elabSch);
        }

        /// <summary>
        /// For each source connectable, the name comes from EffectiveName. An instance terminal is
        /// found in two steps: the instance by HierName, then the terminal on that instance by
        /// name. A schematic terminal is looked up directly. Connectables that resolve to nothing
        /// are skipped.
        /// </summary>
        private static void UpdateConnectables(CyElabSigSeg self, CySigSeg seg, CyElabSchematic elabSch)
        {
            GarreTecName connName;
            ICyElabConnectable elabConn;
            foreach (ICyConnectable conn in seg.Connectables)
            {
                connName = new GarreTecName(conn.EffectiveName);
                elabConn = null;

                if (conn.IsInstTerm)
                {
                    // Any exception is swallowed and leaves elabConn null. For example, if
                    // GetInstByName finds no instance, elabInst is null and the next call throws,
                    // so that connectable is dropped. The same happens if the cast with as returns
                    // null.
                    try
                    {
                        CyInstTerminal inst = conn as CyInstTerminal;

                        GarreTecName instName = new GarreTecName(inst.Instance.HierName);
                        CyElabInst elabInst = elabSch.GetInstByName(instName);
                        elabConn = elabInst.GetTermByName(connName);
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (conn.IsSchematicTerm)
                {
                    elabConn = elabSch.GetTermByName(connName);
                }

                // SetSigSeg runs after the add, so the terminal's SigSeg points at this segment. A
                // terminal reached from two segments keeps the later one.
                if (elabConn != null)
                {
                    self.m_connectables.Add(elabConn.Name, elabConn);
                    elabConn.SetSigSeg(self);
                }
            }
        }

        public CyElabSignal Parent
        {
            get { return m_parent; }
        }

        public int ConnectableCount
        {
            get { return m_connectables.Count; }
        }

        public IEnumerable<ICyElabConnectable> Connectables
        {
            get { return m_connectables.Values; }
        }

        /// <summary>
        /// Returns null when the name is not among the resolved connectables.
        /// </summary>
        public ICyElabConnectable GetConnectableByName(GarreTecName name)
        {
            ICyElabConnectable conn;
            m_connectables.TryGetValue(name, out conn);

            return conn;
        }
    }

    #endregion

    #region CyElabSchematicTerm

    /// <summary>
    /// Mirrors CyElabInstTerm, but belongs to the schematic instead of an instance.
    /// UpdateConnectables resolves it through CyElabSchematic.GetTermByName.
    /// </summary>
    [CySerializable]
    [System.Runtime.InteropServices.Guid("305DF5A8-19E4-4F2A-8FEB-A00F377ADC5E")]
    public class CyElabSchematicTerm : CyElabSchematicObj, ICyElabConnectable
    {
        private readonly CyTermType m_termType;
        private readonly CyTermDir m_direction;
        private readonly bool m_isBuriedPin;
        private readonly string m_defaultVlogValue;
        /// <summary>
        /// Null until UpdateConnectables links this terminal to a segment.
        /// </summary>
        private CyElabSigSeg m_sigSeg;

        public CyElabSchematicTerm(CySchematicTerminal term, CyElabSchematic elabSch)
            : base(new GarreTecName(term.CanonicalName), elabSch)
        {
            m_termType = term.TermType;
            m_direction = term.Direction;
            m_isBuriedPin = term.IsBuriedPin;
            m_defaultVlogValue = term.DefaultVlogValue;
        }

        public CyTermType TermType
        {
            get { return m_termType; }
        }

        public CyTermDir Direction
        {
            get { return m_direction; }
        }

        public bool IsBuriedPin
        {
            get { return m_isBuriedPin; }
        }

        public string DefaultVlogValue
        {
            get { return m_defaultVlogValue; }
        }

        public bool HasDefaultVlogValue
        {
            get { return !string.IsNullOrEmpty(m_defaultVlogValue); }
        }

        public CyElabSigSeg SigSeg
        {
            get { return m_sigSeg; }
        }

        void ICyElabConnectable.SetSigSeg(CyElabSigSeg sigSeg)
        {
            m_sigSeg = sigSeg;
        }

        #region ICyElabConnectable Members

        /// <summary>
        /// These tags are the reverse of CyElabInstTerm's: true here, and AsSchematicTerm returns
        /// this.
        /// </summary>
        bool ICyElabConnectable.IsSchematicTerm
        {
            get { return true; }
        }

        CyElabSchematicTerm ICyElabConnectable.AsSchematicTerm
        {
            get { return this; }
        }

        bool ICyElabConnectable.IsInstTerm
        {
            get { return false; }
        }

        CyElabInstTerm ICyElabConnectable.AsInstTerm
        {
            get { return null; }
        }

        #endregion
    }

    #endregion
}
