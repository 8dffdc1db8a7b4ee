/*
 * Models an interrupt controller for the bitstream verifier, in which each interrupt line has an
 * interrupt box fed by its own 4-input IRQ mux. Wires from UDBs, fixed-function blocks and DMA
 * demux outputs are added at fixed mux input slots. MapJacks ties the interrupts to the placed
 * design and copies each design mux's set state into the verifier mux's enable. ProcessBitstream
 * sets each mux's select from two bits per mux, and VerifySignals then checks the interrupts in
 * turn.
 */
using System;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal class CyPkBVIntrController : CyPkBVChipResource
    {
        protected CyPkBVInterrupt[] m_interrupts;
        protected CyPkBVMux[] m_irqMuxes;
        /// <summary>
        /// Chip on which the interrupt is placed
        /// </summary>
        protected CyPkChip m_chip;

        public CyPkBVIntrController(CyPkChip chip, CyPkIntrHodLocation location, string name, CyPkBVLog log) :
            base(location, name, log)
        {
            m_chip = chip;
            m_interrupts = new CyPkBVInterrupt[chip.Params.NumInterruptsPerController];
            m_irqMuxes = new CyPkBVMux[chip.Params.NumInterruptsPerController];
            for (int i = 0; i < chip.Params.NumInterruptsPerController; i++)
            {
                var box_loc = new CyPkIntrBoxLocation(location, (byte)i);
                //interrupt boxes
                m_interrupts[i] = new CyPkBVInterrupt(box_loc, "interrupt", log);
                //irq muxes
                m_irqMuxes[i] = new CyPkBVMux(box_loc, "irq_mux", 4, log);
                // Mux i drives interrupt i, so the mux's select decides which source reaches that
                // interrupt.
                m_irqMuxes[i].Output.Connect(m_interrupts[i].IJack);                
            }
        }

        public CyPkBVInterrupt GetInterruptAt(int idx)
        {
            return m_interrupts[idx];
        }

        public CyPkBVMux GetIrqMuxAt(int idx)
        {
            return m_irqMuxes[idx];
        }
        public override void MapJacks(CyCarrier carrier)
        {
            CyPkIntrHod intrHod = carrier as CyPkIntrHod;
            
            //Map any jacks                       
            for (int i = 0; i < intrHod.InterruptBoxCount; i++)
            {
                // The loop runs to the design's box count, so the design must not have more boxes
                // than NumInterruptsPerController.
                var intrBox = intrHod.GetInterruptBox(i);
                m_interrupts[i].MapJacks(intrBox);
            }

            //If cy muxes are not enabled, set bv muxes to not enabled.
            CheckMuxEnables(intrHod.IrqMuxes, m_irqMuxes);
        }
        
        //connecting to irq mux inputs
        public void ConnectUdbToIrqMux(CyPkBVWire wire, int idx)
        {            
            // A UDB wire occupies both terminal-output slots, so either of those select values
            // routes it to the interrupt.
            m_irqMuxes[idx].AddInput(wire, (int)CyPkIrqMuxInput.MUX_TERMOUT0);
            m_irqMuxes[idx].AddInput(wire, (int)CyPkIrqMuxInput.MUX_TERMOUT1);
        }

        public void ConnectFFBToIrqMux(CyPkBVWire wire, int idx)
        {
            m_irqMuxes[idx].AddInput(wire, (int)CyPkIrqMuxInput.MUX_FFB);
        }

        /// <summary>
        /// Connects dmamux outputs to irq mux inputs   
        /// </summary>
        public void ConnectDmaMuxOutToIrqMux(CyPkBVDeMux[] muxes, int idx, int wireIdx)
        {
            string wireName = "termout_int_mux_wire";            
            // One intermediate wire joins output wireIdx of every given demux, so whichever demux
            // drives it reaches the DMA slot of mux idx.
            var wire = CyPkBVWire.CreateIntermediateWire(this, wireName, Log);

            //connect every mux to same wire.
            foreach (var mux in muxes)
                wire.Connect(mux.Outputs[wireIdx]);
            
            m_irqMuxes[idx].AddInput(wire, (int)CyPkIrqMuxInput.MUX_DMA);
        }

        /// <summary>
        /// Check signals of every interrupt and irq mux.
        /// </summary>
        public CyErr VerifySignals()
        {
            CyErr err = CyErr.Ok;
            // Stops at the first interrupt that reports an error and returns it; later interrupts
            // are not checked.
            foreach (CyPkBVInterrupt inter in m_interrupts)
            {
                err = inter.VerifySignals();
                if (err.IsNotOk)
                    return err;
            }

            return err;
        }      
        
        public virtual CyErr ProcessBitstream(CyConfigBitsSection section, byte hodId)
        {
            int bitIdx = 0;
            int wordIdx = 0;
            // hodId picks the design's interrupt controller whose mux values are compared against
            // the bitstream.
            var chipinter = m_chip.GetInterruptAt(hodId);
            
            //IRQ MUXES
            var muxes = chipinter.IrqMuxes;
            for (int i = 0; i < m_irqMuxes.Length; i++)
            {
                var cyMux = muxes[i];

                // Each mux takes two consecutive bits, so with 32 bits per word mux 16 starts at
                // word 1 bit 0 after the wrap below.
                bool isMsbSet = section.GetBit(wordIdx, bitIdx++);
                bool isLsbSet = section.GetBit(wordIdx, bitIdx++);

                int selected = CyPkBVBitUtility.CombineBits(isMsbSet, isLsbSet);
                if (cyMux.IsCarryingCell)
                {
                    int check = ((CyMuxBox)cyMux).GetValue();
                    // A mismatch with the placed mux value is logged only when the select names an
                    // existing input; an out-of-range select is neither reported nor applied, and
                    // the mux keeps its previous select.
                    if (selected < m_irqMuxes[i].Inputs.Count && check != selected)
                    {
                        string error = string.Format(CyPkBVResource.InvalidMuxSelect, m_irqMuxes[i].Name);
                        Log.WriteError(error);
                    }
                }
                if (selected < m_irqMuxes[i].Inputs.Count)
                    m_irqMuxes[i].Select = selected;
               
                if (bitIdx == section.BitsPerWord)
                {
                    wordIdx += 1;
                    bitIdx = 0;
                }
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// The design vector is indexed up to the verifier's mux count, so it must hold at least
        /// that many muxes.
        /// </summary>
        private void CheckMuxEnables(CyVector<CyMuxBox> muxes, CyPkBVMux[] bvMuxes)
        {           
            for (int i = 0; i < bvMuxes.Length; i++)
            {
                bvMuxes[i].IsEnabled = muxes[i].IsSet;
            }
        }
    }
}
