/*
 * Writes a Liberty cell for a DMA request cell, with clock, dmareq, termin and termout pins. The
 * constructor only stores the cell, a delay table and a model name. GenerateLiberty indexes the
 * table, so the table must hold drq_setup, clk_out and the per-channel entry.
 */
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// This class contains the logic to model the PkDrq cell.
    /// </summary>
    internal class CyPkDrqCellModel
    {
        private readonly CyPkDrqCell m_drq;
        private readonly IDictionary<CyPkDrqParam, CyStaDelay> m_drqParam;
        private readonly string m_modelName;

        public CyPkDrqCellModel(CyPkDrqCell drq, IDictionary<CyPkDrqParam, CyStaDelay> drqParam, string modelName)
        {
            m_drq = drq;
            m_drqParam = drqParam;
            m_modelName = modelName;
        }

        public void GenerateLiberty(ICyLibertyGenerator lib, bool needToCheckDrqSetupHold)
        {
            // A placed cell uses its DRQ box id, and an unplaced one uses 0.
            int id = m_drq.Carrier != null ? ((CyPkDrqBoxLocation)m_drq.Carrier.Location).DrqId : 0;

            // Setup is drq_setup plus a per-channel late delay whose enum value is 2 + id. For
            // example, id 3 reads enum value 5.
            double setupTime =
                m_drqParam[CyPkDrqParam.drq_setup].Late +
                m_drqParam[(CyPkDrqParam)(2 + id)].Late;

			CyStaDelay clkToTermOut = m_drqParam[CyPkDrqParam.clk_out];

			lib.BeginGroup("cell", CyLibertyGenerator.MakeValidIdentifier(m_modelName));
				lib.BeginGroup("pin", "clock");
					lib.AttrRaw("direction", "input");
					lib.AttrBool("clock", true);
				lib.EndGroup();
				lib.BeginGroup("pin", "dmareq");
					lib.AttrRaw("direction", "input");
                    // Unplaced cells always get setup and zero hold arcs on dmareq. Placed cells
                    // get them only when the caller asks.
                    if (m_drq.Carrier == null || needToCheckDrqSetupHold)
					{
						CyLibertyGenerator.GenTimingArc(
							lib,
							"setup_rising",
							"clock",
							setupTime, setupTime, null);
						CyLibertyGenerator.GenTimingArc(
							lib,
							"hold_rising",
							"clock",
							0, 0, null);
					}
				lib.EndGroup();

				// termin is declared with a direction only and no timing arc.
				lib.BeginGroup("pin", "termin");
					lib.AttrRaw("direction", "input");
				lib.EndGroup();

				lib.BeginGroup("pin", "termout");
					lib.AttrRaw("direction", "output");

					//clk -> termout timing
					CyLibertyGenerator.GenTimingArc(
						lib,
						"rising_edge",
						"clock",
						clkToTermOut,
						clkToTermOut,
						null);
				lib.EndGroup();
			lib.EndGroup();
		}
        
    }
}
