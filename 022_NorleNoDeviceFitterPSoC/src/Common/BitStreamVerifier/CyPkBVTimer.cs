/*
 * Models a fixed-function timer block for bitstream checking as four multiplexers (kill, capture,
 * enable and reset) that share every input wire and take their select values from one
 * configuration word. The constructor builds the muxes. AddInputJack feeds each new input wire
 * into all four muxes at the position parsed from the jack name. MapJacks gives each mux an output
 * wire to the jack whose signal matches the carried timer cell, and ProcessBitstream reads the
 * select bits. ProcessBitstream reads chip parameters through the timer cell that MapJacks stores,
 * so MapJacks must first run on a carrier holding a cell, or m_timerCell is null and the call
 * throws.
 */
using System;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    class CyPkBVTimer : CyPkBVFixedFunctionBlock
    {
        /// <summary>
        /// One mux per CyPkBVTimerMuxType value, indexed by casting the enum member to int.
        /// </summary>
        CyPkBVMux[] m_muxes;
        CyPkTimerCell m_timerCell;

        public CyPkBVTimer(CyPkFFBLocation location, string name, CyPkBVLog log)
            : base(location, name, log)
        {
            m_muxes = new CyPkBVMux[4];
            for (int i = 0; i < m_muxes.Length; i++)
            {
                // The enum member's name is appended, so each mux name tells which control it
                // drives.
                string muxName = name + "_mux_" + (CyPkBVTimerMuxType)i;
                m_muxes[i] = new CyPkBVMux(location, muxName, 4, Log );
            }
        }

        public override CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            CyErr err = base.ProcessBitstream(section);
            // The offset passed to GetWord skips the timer-mux bits, Regblocks blocks of FfbBits
            // each, and the interrupt-source bits; e.g. with 4, 2 × 8 and 3 it is 4 + 16 + 3 = 23.
            int bn = m_timerCell.Chip.Params.TimrmuxBits + m_timerCell.Chip.Params.Regblocks * 
                m_timerCell.Chip.Params.FfbBits + m_timerCell.Chip.Params.Irqsrc_bits;
            int data = (int)section.GetWord(bn);
            // Each select is a two-bit field of the same word; e.g. data 0xE4 (11100100) gives
            // kill 0, capture 1, enable 2, reset 3.
            m_muxes[(int)CyPkBVTimerMuxType.Kill].Select = CyPkBVBitUtility.GetBits(data, 0, 1);
            m_muxes[(int)CyPkBVTimerMuxType.Capture].Select = CyPkBVBitUtility.GetBits(data, 2, 3);
            m_muxes[(int)CyPkBVTimerMuxType.Enable].Select = CyPkBVBitUtility.GetBits(data, 4, 5);
            m_muxes[(int)CyPkBVTimerMuxType.Reset].Select = CyPkBVBitUtility.GetBits(data, 6, 7);
            return err;
        }

        public override void AddInputJack(string jackName, CyPkBVWire wire)
        {
            CyPkBVJack jack = new CyPkBVJack(this, jackName, CyDirection.INPUT, Log);
            m_ijacks.Add(jackName, jack);
            // The jack's number becomes the wire's input position on every mux, so any input can
            // be selected by each of the four controls.
            int bitPos = GetWireIdx(jackName);
            for (int i = 0; i < m_muxes.Length; i++)
            {
                m_muxes[i].AddInput(wire, bitPos);
            }
        }

        public override void MapJacks(CyCarrier ffb)
        {
            base.MapJacks(ffb);
            if (m_box.IsCarryingCell )
            {
                // If the carried cell is not a timer cell, the as-cast yields null and the signal
                // comparisons below throw.
                m_timerCell = m_box.CarriedAsCell as CyPkTimerCell;
                foreach (CyPkBVJack jack in m_ijacks.Values)
                {
                    // Only input jacks carrying one of the four control signals get a mux output
                    // wire; other jacks stay unconnected here.
                    if (jack.Jack.Signal == m_timerCell.Timer_reset )
                    {
                        CyPkBVWire wire = new CyPkBVWire(this, "reset_mux_out", Log);
                        wire.Connect(jack);
                        m_muxes[(int)CyPkBVTimerMuxType.Reset].AddOutput(wire);
                    }
                    else if (jack.Jack.Signal == m_timerCell.Enable)
                    {
                        CyPkBVWire wire = new CyPkBVWire(this, "enable_mux_out", Log);
                        wire.Connect(jack);
                        m_muxes[(int)CyPkBVTimerMuxType.Enable].AddOutput(wire);
                    }
                    else if (jack.Jack.Signal == m_timerCell.Capture)
                    {
                        CyPkBVWire wire = new CyPkBVWire(this, "capture_mux_out", Log);
                        wire.Connect(jack);
                        m_muxes[(int)CyPkBVTimerMuxType.Capture].AddOutput(wire);
                    }
                    else if (jack.Jack.Signal == m_timerCell.Kill)
                    {
                        CyPkBVWire wire = new CyPkBVWire(this, "kill_mux_out", Log);
                        wire.Connect(jack);
                        m_muxes[(int)CyPkBVTimerMuxType.Kill].AddOutput(wire);
                    }
                }
            }
        }

        int GetWireIdx(string jackName)
        {
            // Every occurrence of "in" is removed before parsing, so "in3" gives 3; any other
            // leftover text makes int.Parse throw FormatException.
            string name = jackName.Replace("in", "");
            int wireIdx = int.Parse(name);
            return wireIdx;
        }
    }
}
