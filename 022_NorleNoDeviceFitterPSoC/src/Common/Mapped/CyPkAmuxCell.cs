/*
 * Represents an analog mux as a fixed-function cell whose input count, hardware control flag, API
 * type, one-active flag and switch type are set at construction. Muxin and HWCtrl bits are
 * addressed by offset within MuxinWidth, and Vout is the single output. For analog routing it
 * reports the muxin signals as inputs and Vout as the output, and treats Vout as the mouth. For
 * partition placement it maps the output port back to its connected inputs and any other port to
 * Vout, while opting out of partitioning.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// A cell used to represent a mux
    /// </summary>
    [CySerializable(Version = 1), CyTypeMapper(), Guid("F405F429-BAB7-4eeb-AB9D-728718792896")]
    class CyPkAmuxCell : CyPkFFBCell, ICyPkAnalogRoutingInfo, ICyPkCellDevViewerHelper, ICyPkAnalogMuxCell, ICyPartitionPlacementInfo
    {
        /// <summary>
        /// API type codes stored in m_apiType; the nested classes below give other names for the
        /// same three numbers.
        /// </summary>
        public const int APITYPE_TABLE = 0;
        public const int APITYPE_SEQUENTIAL = 1;
        public const int APITYPE_HARDWARE = 2;

        // The callers' names for these values (the analog code generators and router nets).
        public static class ApiTag
        {
            /// <summary>
            /// Example: ApiTag.FUNCPTRS, APIType.Dynamic and CyCreationType.Advanced all equal 1,
            /// so comparing ApiType with any of them is the same test.
            /// </summary>
            public const int TABLES = APITYPE_TABLE;
            public const int FUNCPTRS = APITYPE_SEQUENTIAL;
            public const int FUNCS = APITYPE_HARDWARE;
        }
        public static class APIType
        {
            public const int Dynamic = APITYPE_SEQUENTIAL;
        }
        public static class CyCreationType
        {
            public const int Advanced = APITYPE_SEQUENTIAL;
        }
        public static class enumAmuxCellApi
        {
            /// <summary>
            /// EMPTY maps to the hardware code 2.
            /// </summary>
            public const int EMPTY = APITYPE_HARDWARE;
        }

        private int m_muxinWidth;
        private bool m_hwCtrl;
        private int m_apiType;
        private Boolean m_oneActive;
        /// <summary>
        /// This default applies on the archive constructor path, since only the design constructor
        /// assigns the switch type.
        /// </summary>
        private SwitchType m_switchType = SwitchType.DOUBLE_STATIC;

        // Used to mark the sense shield mux
        public readonly bool IsCapsenseSenseShieldMux;

        // This will be how the muxes look in the schematic (if the attributes are set)
        // The rest is really describing what we support and will simplify decision making
        [CyTypeMapper(), Guid("1495874A-1624-49bb-A959-3707E0AF9DC6")]
        public enum SwitchType
        {
            SINGLE,
            DOUBLE_STATIC,
            DOUBLE_DYNAMIC
        }

        protected CyPkAmuxCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkAmuxCell(DralaLix design, CyName name, int width,
            bool hwCtrl, int apiType, bool oneActive,
            SwitchType switchType, bool isCapsenseSenseShieldMux = false)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefAmuxCell.RawName), name)
        {
            // The width bounds every offset-based accessor below; offsets outside 0 to width-1 are
            // ignored or return null.
            m_muxinWidth = width;
            m_hwCtrl = hwCtrl;
            m_apiType = apiType;
            m_oneActive = oneActive;
            m_switchType = switchType;
            IsCapsenseSenseShieldMux = isCapsenseSenseShieldMux;
        }

        public CyPkCompDefAmuxCell MyCompDef { get { return (CyPkCompDefAmuxCell)this.CompDef; } }

        public CySignal Vout
        {
            get
            {
                return GetSignal(MyCompDef.Vout);
            }
            set
            {
                SetSignal(value, MyCompDef.Vout);
            }
        }

        public void SetMuxin(CySignal sig, int off)
        {
            // Out-of-range offsets are ignored rather than reported.
            if (off >= 0 && off < MuxinWidth)
            {
                SetSignal(sig, MyCompDef.Muxin, off);
            }
        }

        public CySignal GetMuxin(int off)
        {
            if (0 <= off && off < MuxinWidth)
            {
                return GetSignal(MyCompDef.Muxin, off);
            }

            return null;
        }

        /// <summary>
        /// HWCtrl bits share MuxinWidth as their bound, one per mux input.
        /// </summary>
        public void SetHWCtrl(CySignal sig, int off)
        {
            if (0 <= off && off < MuxinWidth)
            {
                SetSignal(sig, MyCompDef.HWCtrl, off);
            }
        }

        public CySignal GetHWCtrl(int off)
        {
            if (0 <= off && off < MuxinWidth)
            {
                return GetSignal(MyCompDef.HWCtrl, off);
            }

            return null;
        }

        public int MuxinWidth { get { return m_muxinWidth; } }

        public int ApiType { get { return m_apiType; } }

        public Boolean OnlyOneInputActive { get { return m_oneActive; } }

        public SwitchType MuxSwitchType
        {
            get { return m_switchType; }
            // Unlike the other settings, the switch type can be changed after construction.
            set { m_switchType = value; }
        }

        public Boolean IsHardwareControl { get { return m_hwCtrl; } }
        
        public override bool IsVeraAnalogControl { get { return true; } }

        #region ICyPkAnalogRoutingInfo

        public bool IsMouth(CyPort port)
        {
            // Compares the port's signal with Vout rather than the port def, so any port carrying
            // the output signal counts as the mouth.
            return port.Signal == Vout;
        }

        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            // Visits every offset in range, including unconnected inputs, and leaves it to
            // AddSignalToSet what to do with each value.
            for (int i = 0; i < MuxinWidth; i++)
            {
                CyPkRoutingUtils.AddSignalToSet(inputs, GetMuxin(i));
            }

            CyPkRoutingUtils.AddSignalToSet(outputs, Vout);
        }

        public bool IsValidForAnalogPlaceAndRoute
        {
            get
            {
                // Fresh sets are built on each call, so the result reflects the current
                // connections and nothing is cached.
                CySet<CySignal> inputs = new CySet<CySignal>();
                CySet<CySignal> outputs = new CySet<CySignal>();
                
                GatherRoutableAnalogSignals(inputs, outputs);

                // False only when both gathered sets stay empty.
                return (inputs.Count != 0 || outputs.Count != 0);
            }
        }
        #endregion

        #region ICyPkCellDevViewerHelper
        /// <summary>
        /// The only user component name reported is the cell's own name.
        /// </summary>
        public IEnumerable<string> UserCompNames { get { yield return (string)this.Name; } }

        CyName ICyPkCellDevViewerHelper.Name { get { return this.Name; } }
        #endregion

        #region ICyPkAnalogMuxCell
        CyName ICyPkAnalogMuxCell.Name { get { return this.Name; } }
        CyPropSet ICyPkAnalogMuxCell.PropSet { get { return this.PropSet; } }
        #endregion

        #region ICyPartitionPlacementInfo Members

        public IEnumerable<CySignal> PassThrough(CyPort port)
        {
            // From the output port, the pass-through signals are the connected inputs with nulls
            // skipped; for example, width 3 with input 1 unconnected yields inputs 0 and 2.
            if (port.PortDef == MyCompDef.Vout)
            {
                for (int i = 0; i < this.MuxinWidth; i++)
                {
                    CySignal sig = this.GetMuxin(i);
                    if (sig != null)
                    {
                        yield return sig;
                    }
                }
            }
            else
            {
                // Any other port passes through to Vout, which is yielded even if it is null.
                yield return this.Vout;
            }
        }

        /// <summary>
        /// This mux always opts out of partitioning.
        /// </summary>
        public bool ValidForPartitioning { get { return false; } }

        #endregion
    }
}
