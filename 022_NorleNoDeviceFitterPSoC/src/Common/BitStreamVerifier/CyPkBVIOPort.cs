/*
 * Models one I/O port for the bitstream verifier. The constructor builds an output mux and an
 * output-enable mux for each pin, and wires are then attached to those muxes. MapJacks ties the
 * port's input, output and output-enable jacks to the placed design's I/O boxes. The two bitstream
 * methods set mux selects and jack enables from configuration words. PropagateSignals then pushes
 * each output jack's design signal along its wires, and VerifySignals compares what arrived with
 * the design. MapJacks must run before ProcessConfigBitstream, which reads the port it stores.
 */
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    /// <summary>
    /// The three jack arrays are not created in this class's code, yet MapJacks, ProcessMuxes and
    /// the signal methods index them, so they must be filled before those calls.
    /// </summary>
    internal abstract class CyPkBVIOPort : CyPkBVChipResource
    {        
        protected CyPkBVJack[] m_ojacks;
        protected CyPkBVJack[] m_ijacks;
        protected CyPkBVJack[] m_oejacks;
        protected CyPkBVMux[] m_omuxes;
        protected CyPkBVMux[] m_oemuxes;
        protected CyPkIOPort m_ioport;

        private List<int> m_decoded_hsiom_value = new List<int>();
        public virtual List<int> DecodedHSIOMValue { get { return m_decoded_hsiom_value; } }
        /// <summary>
        /// A pin is checked when its decoded value is 1, 2 or 3, or still -1 because it was never
        /// decoded; 0 or anything above 3 returns false.
        /// </summary>
        public virtual bool NeedsVerification(int i)
        {            
            List<int> decoded = DecodedHSIOMValue;
            if (decoded[i] >= 1 && decoded[i] <= 3)
                return true;

            //hsiom value not decoded.
            else if (decoded[i] == -1)
                return true;            

            return false;
        }

        public CyPkBVIOPort(CyLocation location, string name, int pinsPerPort, CyPkBVLog log) :
            base(location, name, log)
        {
            //create muxes
            m_omuxes = new CyPkBVMux[pinsPerPort];
            for (int i = 0; i < m_omuxes.Length; i++)
                m_omuxes[i] = new CyPkBVMux(location, "omux_" + i, log);

            //create oe muxes
            m_oemuxes = new CyPkBVMux[pinsPerPort];
            for (int i = 0; i < m_oemuxes.Length; i++)
                m_oemuxes[i] = new CyPkBVMux(location, "oemux_" + i, log);
            
            m_isJackOwner = true;

            //initialize decoded hsiom value
            for (int i = 0; i < pinsPerPort; i++)
            {
                // Every pin starts at -1, so all pins count as needing verification until a value
                // is decoded.
                m_decoded_hsiom_value.Add(-1);
            }
        }

        /// <summary>
        /// Wires are shared per half port: a jack index below 4 feeds muxes 0 to 3, and any other
        /// index feeds mux 4 through the last, so with 8 pins index 5 reaches muxes 4 to 7.
        /// </summary>
        public virtual void ConnectToOutputMuxes(CyPkBVWire wire, int jackIdx)
        {
            //based on half of port connections
            if (jackIdx < 4)
            {
                for (int i = 0; i < 4; i++)
                    m_omuxes[i].AddInput(wire);
            }
            else
            {
                for (int i = 4; i < m_omuxes.Length; i++)
                    m_omuxes[i].AddInput(wire);
            }
        }

        public virtual void ConnectToOutputEnMuxes(CyPkBVWire wire)
        {
            // The same wire goes to every output-enable mux, but to no more than the first 8.
            for (int i = 0; i < 8 && i < m_oemuxes.Length; i++)
                m_oemuxes[i].AddInput(wire);
        }
        
        public virtual CyErr ProcessBitstream(CyConfigBitsSection section)
        {            
            //IN PUTS
            int idx = 0;
            // Words 0 and 1 drive the output muxes and words 2 and 3 the output-enable muxes; word
            // 1 is passed as selectHigher and word 0 as selectLower.
            uint inHigh = section.GetWord(idx++);
            uint inLow = section.GetWord(idx++);
            ProcessMuxes((int)inLow, (int)inHigh, m_omuxes, m_ijacks);

            //OUT EN
            inHigh = section.GetWord(idx++);
            inLow = section.GetWord(idx++);
            ProcessMuxes((int)inLow, (int)inHigh, m_oemuxes, m_oejacks);

            return CyErr.Ok;
        }

        /// <summary>
        /// Seperate from map jacks because all the port pins have the same configurations.
        /// </summary>
        public virtual CyErr ProcessConfigBitstream(CyConfigBitsSection section)
        {     
            int extraWords = 0;
            // A 10-word section shifts the enable registers by two words, so inputs come from word
            // 6 and output enables from word 7 instead of words 4 and 5.
            if (section.NumWords == 10)
                extraWords = 2;

            //Input Enables
            byte inbuffersReg = (byte)section.GetWord(4 + extraWords);
            for (int i = 0; i < 8; i++)
            {
                bool inpEn = CyPkBVBitUtility.GetBit(inbuffersReg, i);
                
                //enable current sense
                if (m_ioport.GetIo(i).IsCarryingCell)
                {
                    var cell = m_ioport.GetIo(i).CarriedAsCell as CyPkIOCell;
                    if (cell != null && cell.CsShieldEnable)
                        inpEn = true;

                    if (cell != null && cell.Input != null && cell.AnalogTerminal != null)
                        inpEn = true;
                }
                m_ijacks[i].IsEnabled = inpEn;
            }

            //OE Enables
            byte oebuffersReg = (byte)section.GetWord(5 + extraWords);
            for (int i = 0; i < 8; i++)
            {
                bool outpEn = CyPkBVBitUtility.GetBit(oebuffersReg, i);
                if (m_ioport.GetIo(i).IsCarryingCell)
                {
                    var cell = m_ioport.GetIo(i).CarriedAsCell as CyPkIOCell;
                    // Any routed analog control on the cell forces the output enable off, whatever
                    // the register bit says.
                    if (cell != null && cell.HasRoutedAnalogControl != CyPkIOCell.AnalogControl.NONE)
                        outpEn = false;
                }
                                
                m_oejacks[i].IsEnabled = outpEn;
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Ojack is set because in shared ports there are other jacks associated
        /// with port.
        /// </summary>
        public override void MapJacks(CyCarrier ioport)
        {
            // The cast result is stored for ProcessConfigBitstream, and owned jacks 0, 1 and 2 of
            // each box become that pin's input, output and output-enable jacks.
            m_ioport = ioport as CyPkIOPort;
            for (int i = 0; i < 8; i++)
            {
                //Get the box at index
                CyPkIOBox box = m_ioport.GetIo(i);
                m_ijacks[i].Jack = box.GetOwnedJackAt(0);
                m_ojacks[i].Jack = box.GetOwnedJackAt(1);
                m_oejacks[i].Jack = box.GetOwnedJackAt(2);                
            }
        }

        /// <summary>
        /// Converts two bits to decimal and selects output of corresponding jack.
        /// If the corresponding jack is not enabled then output is set to unknown.
        /// </summary>
        public virtual void ProcessMuxes(int selectHigher, int selectLower, CyPkBVMux[] muxes, CyPkBVJack[] jacks)
        {
            for (int i = 0; i < muxes.Length; i++)
            {
                // Bit i of each select word belongs to mux i, and the two bits are combined into
                // that mux's select before jack i is attached to the mux output.
                bool isLsbSet = CyPkBVBitUtility.GetBit(selectLower, i);
                bool isMsbSet = CyPkBVBitUtility.GetBit(selectHigher, i);
                
                muxes[i].Select = CyPkBVBitUtility.CombineBits(isLsbSet, isMsbSet);
                jacks[i].Connect(muxes[i].Output);
            }
        }

        public virtual CyErr PropagateSignals()
        {
            CyErr err = CyErr.Ok;
            for (int i = 0; i < m_ojacks.Length; i++)
            {
                // Every jack is propagated even after an error, and only the last jack's error is
                // returned.
                err = m_ojacks[i].PropagateSignal();
            }
            return err;
        }

        public virtual CyErr VerifySignals()
        {
            CyErr err = CyErr.Ok;
            
            // One pin index gates all three jack kinds, so a skipped pin skips its output, input
            // and output-enable jacks; the returned error is that of the last jack checked.
            for (int i = 0; i < m_ojacks.Length; i++)
                if (NeedsVerification(i))
                   err = m_ojacks[i].VerifySignal();

            for (int i = 0; i < m_ijacks.Length; i++)
                if (NeedsVerification(i))
                    err = m_ijacks[i].VerifySignal();

            for (int i = 0; i < m_oejacks.Length; i++)
                if (NeedsVerification(i))
                    err = m_oejacks[i].VerifySignal();

            return err;
        }

        public CyPkBVJack[] OJacks { get { return m_ojacks; } }

        public CyPkBVJack[] OEJacks { get { return m_oejacks; } }

        public CyPkBVJack[] IJacks { get { return m_ijacks; } }

        public CyPkBVMux[] OMuxes { get { return m_omuxes; } }

        public CyPkBVMux[] OEMuxes { get { return m_oemuxes; } }
    }
}
