/*
 * Verifier model of a TCPWM block with five input muxes (start, reload, stop, count, capture) of
 * 14 inputs each. CreateJacks adds one input jack per mux type, named by the lower-cased type.
 * AddInputJack feeds each routed wire into the same input index of all five muxes. When the mapped
 * box carries a timer cell, MapJacks links each jack whose signal is one of the cell's trigger
 * signals to the output of the matching mux. ProcessBitstream only defers to the base class, so no
 * mux select is set here.
 */
using System;

namespace NorleNo.Device.FitterPSoC.M0S8.BitStreamVerifier
{
    using NorleNo.Common.Base;
	using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
    using NorleNo.Device.FitterPSoC.M0S8.Mapped;

    internal class CyM0S8BVTcpwm : CyPkBVFixedFunctionBlock
    {
        const int TCPWM_MUX_INPUTS = 14;
        const int TCPWM_INPUTS = 5; //start, reload, stop, count, capture  
        const int CONFIG_REG_OFFSET = 32; //timer config registers offset
        /// <summary>
        /// Indexed by MuxType, so the enum order must match array positions 0–4 and TCPWM_INPUTS
        /// must equal the enum's member count.
        /// </summary>
        CyPkBVMux[] m_muxes; //start, reload, stop, count, capture muxes

        /// <summary>
        /// Set only when the mapped box carries a cell; its signals decide which mux drives each
        /// input jack.
        /// </summary>
        CyP4TcpwmCell m_timerCell;

        /// <summary>
        /// Its five members give both the mux array indexes and the suffixes of the mux and jack
        /// names.
        /// </summary>
        enum MuxType
        {
            Start,
            Reload,
            Stop,
            Count,
            Capture
        };

        public CyM0S8BVTcpwm(CyPkFFBLocation location, string name, CyPkBVLog log)
            : base(location, name, log)
        {
            m_muxes = new CyPkBVMux[TCPWM_INPUTS];
            for (int i = 0; i < m_muxes.Length; i++)
            {
                string muxName = name + "_mux_" + ((MuxType)i).ToString();
                m_muxes[i] = new CyPkBVMux(location, muxName, TCPWM_MUX_INPUTS, Log);
            }
        }

        public override void CreateJacks()
        {
            base.CreateJacks();

            //Define the out inputJacks.
            foreach (MuxType type in Enum.GetValues(typeof(MuxType)))
            {
                string jackName = type.ToString().ToLower();
                CyPkBVJack j = new CyPkBVJack(this, jackName, CyDirection.INPUT, Log);
                m_ijacks.Add(jackName, j);
            }
        }

        public override void AddInputJack(string jackName, CyPkBVWire wire)
        {
            // Drops the first six characters and the last one and parses the rest as the index, so
            // a 9-character name yields characters 6 and 7. int.Parse throws if they are not
            // digits.
            int index = int.Parse(jackName.Substring(6, jackName.Length - 7));
            //Found this wire -- connect it to the same index in all input muxes.
            for (int i = 0; i < m_muxes.Length; i++)
            {
                m_muxes[i].AddInput(wire, index);
            }
        }

        public override CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            CyErr err = base.ProcessBitstream(section);
            return err;
        }

        public override void MapJacks(CyCarrier ffb)
        {
            base.MapJacks(ffb);
            // Only a box carrying a cell gets mux outputs; otherwise no jack is linked to a mux. A
            // jack whose signal matches none of the five cell signals is also left unlinked, and
            // each match gets its own new wire.
            if (m_box.IsCarryingCell)
            {
                m_timerCell = (m_box.CarriedAsCell as CyP4TcpwmCell);
                foreach (CyPkBVJack j in m_ijacks.Values)
                {
                    if (j.Jack.Signal == m_timerCell.Start)
                    {
                        CyPkBVWire startMuxOut = new CyPkBVWire(this, "start_mux_out", Log);
                        startMuxOut.Connect(j);
                        m_muxes[(int)MuxType.Start].AddOutput(startMuxOut);
                    }
                    else if (j.Jack.Signal == m_timerCell.Stop)
                    {
                        CyPkBVWire stopMuxOut = new CyPkBVWire(this, "stop_mux_out", Log);
                        stopMuxOut.Connect(j);
                        m_muxes[(int)MuxType.Stop].AddOutput(stopMuxOut);
                    }
                    else if (j.Jack.Signal == m_timerCell.Capture)
                    {
                        CyPkBVWire captureMuxOut = new CyPkBVWire(this, "capture_mux_out", Log);
                        captureMuxOut.Connect(j);
                        m_muxes[(int)MuxType.Capture].AddOutput(captureMuxOut);
                    }
                    else if (j.Jack.Signal == m_timerCell.Reload)
                    {
                        CyPkBVWire reloadMuxOut = new CyPkBVWire(this, "reload_mux_out", Log);
                        reloadMuxOut.Connect(j);
                        m_muxes[(int)MuxType.Reload].AddOutput(reloadMuxOut);
                    }
                    else if (j.Jack.Signal == m_timerCell.Count)
                    {
                        CyPkBVWire countMuxOut = new CyPkBVWire(this, "count_mux_out", Log);
                        countMuxOut.Connect(j);
                        m_muxes[(int)MuxType.Count].AddOutput(countMuxOut);
                    }
                }
            }
        }

    }
}
