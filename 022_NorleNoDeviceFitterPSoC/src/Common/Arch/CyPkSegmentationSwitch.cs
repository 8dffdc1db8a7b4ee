/*
 * Models a switch box joining the wires at a start and an end index of one bus track. CreateJacks
 * builds four jacks and a two-by-two switch pattern, Initialize ties each jack to one of the two
 * wires, and GenerateBitstream turns the pattern's marks into a routing config section.
 */
using System;
using System.Linq;
using System.Diagnostics;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [DebuggerDisplay("Track={m_trackid} Start={m_startIdx} End={m_endIdx} {Location}")]
    class CyPkSegmentationSwitch : CySwitchBox
    {
        private CyPkBus m_bus;
        private int m_trackid;
        private int m_startIdx;
        private int m_endIdx;

        /// <summary>
        /// Stays null until CreateJacks runs, so SwitchPattern returns null before that.
        /// </summary>
        private CySwitchPattern m_switchPattern;

        public CyPkSegmentationSwitch(CyHod owner, CyPkBus bus, CyPkBusSegLocation loc, int trackId, int startIdx, int endIdx, string segName)
            : base(owner, loc, segName)
        {
            m_bus = bus;
            m_startIdx = startIdx;
            m_endIdx = endIdx;
            m_trackid = trackId;
        }/* CyPkSegmentationSwitch */

        public override CySwitchPattern SwitchPattern
        {
            get { return m_switchPattern; }
        }

        protected override void CreateJacks()
        {
            int index = 0;

            // index is passed before the ++ in the name runs, so each jack's index matches its
            // name: SegJack0 and SegJack1 are inputs, SegJack2 and SegJack3 outputs.
            new CyJack(this, CyDirection.INPUT, index, String.Format("SegJack{0}", index++));
            new CyJack(this, CyDirection.INPUT, index, String.Format("SegJack{0}", index++));
            new CyJack(this, CyDirection.OUTPUT, index, String.Format("SegJack{0}", index++));
            new CyJack(this, CyDirection.OUTPUT, index, String.Format("SegJack{0}", index++));

            // Each of the two rows lists one entry, row 0 holding 0 and row 1 holding 1.
            int[][] pattern = new int[2][] { new int[] { 0 }, new int[] { 1 } };
            m_switchPattern = new CySwitchPattern(2, 2, pattern);
        }/* CreateJacks */

        public override void Initialize()
        {
            base.Initialize();

            // Jacks 0 and 3 sit on the start wire and jacks 1 and 2 on the end wire, so each input
            // faces an output on the opposite wire.
            GetOwnedJackAt(0).ConnectToWire(m_bus.GetOwnedWireAt(m_trackid, m_startIdx));
            GetOwnedJackAt(1).ConnectToWire(m_bus.GetOwnedWireAt(m_trackid, m_endIdx));
            GetOwnedJackAt(2).ConnectToWire(m_bus.GetOwnedWireAt(m_trackid, m_endIdx));
            GetOwnedJackAt(3).ConnectToWire(m_bus.GetOwnedWireAt(m_trackid, m_startIdx));
        }

        public override void Mark(int nJackId, int mJackId)
        {
            base.Mark(nJackId, mJackId);
            if(this.SwitchPattern.IsMarked(0,0))
            {
                this.SwitchPattern.IsMarked(1, 1);
            }
        }/* Mark */
        
        public CyConfigBits GenerateBitstream()
        {
            CyConfigBits bits = new CyConfigBits();

            // Segmentation switch
            CyConfigBitsSection section = new CyConfigBitsSection(this.Name,
                null, CyDevSection.ROUTE, ConfigBitsWordSize.X_64, 2);

            // Marks cross over: (1,1) drives bit 0 and (0,0) drives bit 1, so with only (0,0)
            // marked bit 1 is set and bit 0 clear.
            section.SetBit(0, 0, this.SwitchPattern.IsMarked(1, 1));
            section.SetBit(1, 0, this.SwitchPattern.IsMarked(0, 0));
            bits.Append(section);

            return bits;
        }/* GenerateBitstream */
    }
}
