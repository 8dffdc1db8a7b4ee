/*
 * Pairs a status-count7 component definition, which has digital load and enable inputs, with a
 * cell that shadows an existing CyPkCount7Cell. Create builds the shadow cell, copies the
 * counter's Load and Enable signals onto it and keeps a reference to the counter. Alternate mode
 * and all clock gathering are then forwarded to that counter rather than held locally. A status
 * cell built only through the public constructor has no counter reference, so its gather methods
 * add nothing.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("5699F450-C759-4ed1-8E8F-C5483C63E33C")]
    [CySerializable]
    [CyTypeMapperAttribute]
    internal class CyPkCompDefStatusCount7Cell : CyCompDef
    {
        #region constants
        /// <summary>
        /// Must match the literal "statusc7cell" that CyPkStatusCount7Cell passes to Locate.
        /// </summary>
        internal const string RawName = "statusc7cell";
        #endregion

        #region constructors

        protected CyPkCompDefStatusCount7Cell(CyArchiver ar) : base(ar) { }

        internal CyPkCompDefStatusCount7Cell(DralaLix design) :
            base(design, RawName)
        {
            // Add ports.
            Load = AddPortDef("load", CyDirection.Input, CySignalType.Digital);
            Enable = AddPortDef("enable", CyDirection.Input, CySignalType.Digital);
        }
        #endregion

        #region public data

        public readonly CyPortDef Load;
        public readonly CyPortDef Enable;

        #endregion
    }


    [Guid("B999C664-2C16-45a2-B807-35A234B7734D")]
    [CySerializable]
    [CyTypeMapperAttribute]
    internal class CyPkStatusCount7Cell :
        CyPkStatusControlData, ICyPkClkdItem
    {
        #region constructors

        protected CyPkStatusCount7Cell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// The base receives CyPkCount7Cell.SC_IN_MASK_WIDTH, which is 8.
        /// </summary>
        public CyPkStatusCount7Cell(DralaLix design, CyName name) :
            base(design, design.CompDefMgr.Locate("statusc7cell"), name,
                 CyPkCount7Cell.SC_IN_MASK_WIDTH)
        {
        }

        public static CyPkStatusCount7Cell Create(CyPkCount7Cell c7Cell)
        {
            // The counter's name plus "_ST" goes through GetUniqueName, so a clash with an
            // existing name yields a different unique name instead of a duplicate.
            CyName name = c7Cell.Design.NameMgr.GetUniqueName((string)c7Cell.Name + "_ST");
            CyPkStatusCount7Cell sc7Cell = new CyPkStatusCount7Cell(c7Cell.Design, name);

            sc7Cell.Enable = c7Cell.Enable;
            sc7Cell.Load = c7Cell.Load;
            // m_ref is set only here. Reading or writing AlternateMode dereferences m_ref, so a
            // cell not made by Create must not use it.
            sc7Cell.m_ref = c7Cell;

            return sc7Cell;
        }
        #endregion

        #region public properties

        public CyPkCompDefStatusCount7Cell MyCompDef { get { return (CyPkCompDefStatusCount7Cell)CompDef; } }

        // Reset count.
        public CySignal Load
        {
            get { return GetSignal(MyCompDef.Load); }
            set { SetSignal(value, MyCompDef.Load); }
        }

        // Clock enable in the path of the clock leading to the counter.
        public CySignal Enable
        {
            get { return GetSignal(MyCompDef.Enable); }
            set { SetSignal(value, MyCompDef.Enable); }
        }

        // Some inputs are only acceptable as a constant 1.
        // These accessors say more clearly whether a resource is
        // needed for these inputs.
        public bool HasRoutedLoad { get { return (Load != null); } }
        public bool HasRoutedEnable { get { return (Enable != null); } }

        /// <summary>
        /// Alternate mode lives on the referenced counter, so setting it here changes the counter
        /// itself.
        /// </summary>
        public bool AlternateMode { get { return m_ref.AlternateMode; } set { m_ref.AlternateMode = value; } }

        #endregion

        public bool m_enable;
        public bool m_load;

        private CyPkCount7Cell m_ref = null;

        #region ICyPkClkdItem Members

        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            // Clock signals come from the referenced counter; with no counter, the set is left
            // unchanged.
            if (m_ref != null)
                m_ref.GatherClockSignals(inputs, routeableOnly);
        }

        public void GatherClockResetSignals(CySet<CySignal> inputs,
            bool routeableOnly)
        {
            if (m_ref != null)
                m_ref.GatherClockResetSignals(inputs, routeableOnly);
        }

        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            if (m_ref != null)
                m_ref.GatherClockEnableSignal(inputs);
        }

        #endregion
    }

}
