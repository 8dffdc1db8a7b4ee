/*
 * Models the TSS cell, exposing its input signals through properties that read the ports of
 * CyM0S8CompDefTssCell. Callers can attach individual phase_num output bits, and the cell tells IO
 * placement which extra pin features its external reject and sync inputs need. For code generation
 * it reports the single name TSS and no trim prefixes.
 */
using System.Collections;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System.Collections.Generic;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("14FE89A8-99D9-4a4c-BE0C-BC0B632EAE8E")]
    internal class CyM0S8TssCell : CyPkFFBCell, ICyPkCgCell
    {
        protected CyM0S8TssCell(CyArchiver ar) : base(ar) { }

        public CyM0S8TssCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyM0S8CompDefTssCell.RawName), name)
        {
        }

        /// <summary>
        /// Uses a cast with as, so it is null if the cell was built from another definition, and
        /// the signal properties below would then throw.
        /// </summary>
        public CyM0S8CompDefTssCell MyCompDef
        {
            get
            {
                return CompDef as CyM0S8CompDefTssCell;
            }
        }

        /// <summary>
        /// Each getter reads the port on every call rather than caching, so it reflects later
        /// rewiring.
        /// </summary>
        public CySignal ClkSeq
        {
            get
            {
                return GetSignal(MyCompDef.ClkSeq);
            }
        }

        public CySignal ClkAdc
        {
            get
            {
                return GetSignal(MyCompDef.ClkAdc);
            }
        }

        public CySignal ExtSync
        {
            get
            {
                return GetSignal(MyCompDef.ExtSync);
            }
        }

        public CySignal ExtReject
        {
            get
            {
                return GetSignal(MyCompDef.ExtReject);
            }
        }

        public CySignal TxSync
        {
            get
            {
                return GetSignal(MyCompDef.TxSync);
            }
        }

        /// <summary>
        /// i selects one of the PHASE_NUM_OUTPUTS bits of the phase_num bus.
        /// </summary>
        public void SetPhaseNum(int i, CySignal sig)
        {
            SetSignal(sig, MyCompDef.PhaseNum, i);
        }

        /// <summary>
        /// Starts from the base class's needs and adds to them: a pin carrying ExtReject also needs
        /// TrueAnalogIO, one carrying ExtSync needs AnalogIO, and any other signal gets only the
        /// base result.
        /// </summary>
        public override CyIOCapability RequiredIOFeatures(CySignal sig)
        {
            CyIOCapability ret = base.RequiredIOFeatures(sig);

            // Compares against the ports' current signals; if both ports carried the same signal,
            // only the TrueAnalogIO branch would run.
            if (sig == this.ExtReject)
            {
                ret |= CyIOCapability.TrueAnalogIO;
            }
            else if (sig == this.ExtSync)
            {
                ret |= CyIOCapability.AnalogIO;
            }
            return ret;
        }
        #region ICyPkCgCell Implementation
        public IEnumerable<string> RDLNames
        {
            get
            {
                yield return "TSS";
            }

        }
        public IEnumerable<string> TrimPrefixes
        {
            get
            {
                yield break;
            }
        }
        #endregion



    }
}
