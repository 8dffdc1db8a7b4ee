// Written from its callers: the verifier's interrupt, one per box of an interrupt controller. Its input jack takes
// the signal of the controller's irq mux, and it checks that the signal the bitstream routes there is the one the
// fitter's interrupt box (whose jack it maps) carries.
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal class CyPkBVInterrupt : CyPkBVChipResource
    {
        private readonly CyPkBVJack m_ijack;

        public CyPkBVInterrupt(CyLocation location, string name, CyPkBVLog log)
            : base(location, name, log)
        {
            m_ijack = new CyPkBVJack(this, CyPkBVJack.InputJackPrefix, CyDirection.INPUT, log);
            m_isJackOwner = true;
        }

        public CyPkBVJack IJack
        {
            get { return m_ijack; }
        }

        /// <summary>Takes the input jack of the fitter's interrupt box; the interrupt is used when the box carries a cell.</summary>
        public override void MapJacks(CyCarrier carrier)
        {
            CyBox box = carrier as CyBox;
            if (box != null)
            {
                m_ijack.Jack = box.Jacks.FirstOrDefault(j => j.Direction == CyDirection.INPUT);
                m_isUtilized = box.IsCarryingCell;
            }
        }

        /// <summary>Checks the input's signal when the fitter put one there.</summary>
        public CyErr VerifySignals()
        {
            return m_ijack.Jack != null && m_ijack.Jack.Signal != null ? m_ijack.VerifySignal() : CyErr.Ok;
        }
    }
}
