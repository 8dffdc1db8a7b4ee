/*
 * Describes a drq cell in two parts. CyPkCompDefDrqCell declares four digital ports: dmareq and
 * termin as inputs, termout and interrupt as outputs. CyPkDrqCell finds that definition through
 * the design's CompDefMgr by its raw name, reads and writes its signals through those ports, and
 * carries a priority and an edge type. A deserialization hook sets the edge type to LEGACY for
 * cells restored from data older than class version 2.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    #region CyPkCompDefDrqCell
    [CyTypeMapper]
    [CySerializable]
    [System.Runtime.InteropServices.Guid("6A66CB50-55F5-40b2-9BC9-08E857D737E8")]
    internal class CyPkCompDefDrqCell : CyCompDef
    {
        /// <summary>
        /// CyPkDrqCell passes this string to CompDefMgr.Locate, so the name registered for the
        /// definition and the name used for lookup must stay identical.
        /// </summary>
        internal const string RawName = "drqcell";

        public readonly CyPortDef Drq;
        public readonly CyPortDef Termin;
        public readonly CyPortDef Termout;
        public readonly CyPortDef Interrupt;

        protected CyPkCompDefDrqCell(CyArchiver ar)
            : base(ar)
        {
        }

        internal CyPkCompDefDrqCell(DralaLix design)
            : base(design, RawName)
        {
            Drq = AddPortDef("dmareq", CyDirection.INPUT, CySignalType.DIGITAL);
            Termin = AddPortDef("termin", CyDirection.INPUT, CySignalType.DIGITAL);
            Termout = AddPortDef("termout", CyDirection.OUTPUT, CySignalType.DIGITAL);
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
    }
    #endregion CyPkCompDefDrqCell

    #region CyPkDrqCell
    [CyTypeMapper]
    [CySerializable(Version = 2)]
    [System.Runtime.InteropServices.Guid("4C022999-F3D7-4e32-97E5-E94F08D93BA3")]
    internal class CyPkDrqCell : CyPkCell
    {
        #region Edge Type
        [CyTypeMapper]
        [System.Runtime.InteropServices.Guid("C2442E92-7F2E-4d70-9133-D3AF4862ACB4")]
        public enum DrqEdgeType
        {
            EDGE,
            LEVEL,
            LEGACY,
            AUTODETECT,
            /// <summary>
            /// PosEdge is an alias with the same underlying value as EDGE, so the two compare equal
            /// and the enum has only four distinct values.
            /// </summary>
            PosEdge = EDGE
        }
        #endregion Edge Type

        #region Constructors
        protected CyPkDrqCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkDrqCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefDrqCell.RawName), name)
        {
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Casts the base CompDef to the drq definition. The public constructor locates the
        /// definition by CyPkCompDefDrqCell.RawName, so the cast holds for cells built that way,
        /// and every signal property below depends on it.
        /// </summary>
        public CyPkCompDefDrqCell MyCompDef
        {
            get { return (CyPkCompDefDrqCell)CompDef; }
        }

        public int Priority
        {
            get { return m_priority; }
            set { m_priority = value; }
        }

        public CySignal Drq 
        { 
            get { return GetSignal(MyCompDef.Drq); }
            set { SetSignal(value, MyCompDef.Drq); }
        }

        public CySignal Termin 
        { 
            get { return GetSignal(MyCompDef.Termin); }
            set { SetSignal(value, MyCompDef.Termin); }
        }

        public CySignal Termout 
        {
            get { return GetSignal(MyCompDef.Termout); }
            set { SetSignal(value, MyCompDef.Termout); }
        }

        public DrqEdgeType DrqType
        {
            get { return m_type; }
            set { m_type = value;  }
        }
        #endregion Properties

        #region Members
        private int m_priority = 0;
        /// <summary>
        /// New cells start as EDGE; only the deserialization fixup changes this to LEGACY, for
        /// older archives.
        /// </summary>
        private DrqEdgeType m_type = DrqEdgeType.EDGE;
        public string m_drq_name;
        #endregion Members

        #region Deserialization fixup
        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            CyDebug.SuppressUnused(inst);
            // The class is serialized at version 2, so only data written by an earlier class
            // version takes this branch; for version 2 data this method leaves DrqType untouched.
            if (oldCD.Version < 2)
            {
                DrqType = DrqEdgeType.LEGACY;
            }
        }
        #endregion Deserialization fixup
    }
    #endregion CyPkDrqCell
}
