using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    /// <summary>
    /// Analog manager for pre-HOBTO PSoC 4 parts; it supplies this family's graph, placer, router
    /// and code generator.
    /// </summary>
    class CyPSoC4PreHOBTOAnalogMgr : CyM0S8AnalogMgr
    {
        internal CyPSoC4PreHOBTOAnalogMgr(CyPkDesignMapped mapped, TextWriter rptOutput, CyOptions options) 
            : base(mapped, rptOutput, options) { }


        private CyPSoC4PreHOBTOAnalogRrg MyGraph
        {
            get { return m_graph as CyPSoC4PreHOBTOAnalogRrg; }
        }

        internal CyPSoC4PreHOBTOAnalogPlacer MyPlacer
        {
            get { return m_placer as CyPSoC4PreHOBTOAnalogPlacer; }
        }

        protected override CyPkAnalogRrg CreateRrg()
        {
            return new CyPSoC4PreHOBTOAnalogRrg(this);
        }

        protected override CyPkAnalogPlacer CreatePlacer()
        {
            return new CyPSoC4PreHOBTOAnalogPlacer(this);
        }

        protected override CyPkAnalogRouter CreateRouter()
        {
            return new CyPSoC4PreHOBTOAnalogRouter(this, MyGraph, m_placer);
        }

        protected override CyPkCodeGen CreateCodeGenerator()
        {
            // Verbose code generation is turned on at VerboseLevel 4 and above.
            return new CyM0S8AnalogCodeGen(this, Options.VerboseLevel >= 4);
        }

        #region M0S8 Analog-specific methods

        // Route() is called by Analog place and route. So wrapping other internal calls within this calls
        public override bool Route()
        {
            if (!IsAnalogPlaceAndRouteNeeded)
            {
                return true;
            }
            // The first attempt runs quietly, and the quiet setting is put back before any retry.
            bool saveIsQuiet = IsQuiet;
            IsQuiet = true;
            bool success = InvokeRouter();
            IsQuiet = saveIsQuiet;
            if (!success)
            {
                // routing failed, try swapping any opamps that are placed randomly
                MyPlacer.SwapOpamps();
                success = InvokeRouter();
                // if routing still failed, this is a condition we need to report unless we terminated
                // due to a user stop event in the placer
                if (!success)
                {
                    // add warning messages about blocking pins
                    foreach (var block in MyGraph.AmuxBlockingPins)
                    {
                        apr.DigitalOutputBlocksAmuxSwitch(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, block.First, block.Second);
                    }
                    apr.UnableToRoute(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName);
                }
            }
            return success;
        }

        #endregion

        #region Abstract member overrides

        internal override string CTB_PREFIX
        {
            get { return "CTB"; }
        }

        internal override bool HasPASS
        {
            // PASS is reported only when the device lists at least one m0s8sar block.
            get { return MappedDesign.Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8sar").HwCount > 0; }
        }

        /// <summary>
        /// Given a net that represents a ctb terminal, return true
        /// if the net is capsense-related. This helps us determine whether
        /// we hack in an amuxbus over SARADC chain for them.
        /// </summary>
        protected override bool CanUseCapsenseControls(CySignal signal)
        {
            foreach (CyPort port in signal.Targets)
            {
                CyHobtoCSDCell csdCell = port.Comp as CyHobtoCSDCell;
                if (csdCell != null && csdCell.IsCapSense)
                {
                    // Only the CMod and AMuxB signals of a capsense CSD cell count as capsense
                    // controls here.
                    if (port.Signal == csdCell.CMod || port.Signal == csdCell.AMuxB)
                    {
                        return true;
                    }
                }
            }
            return base.CanUseCapsenseControls(signal);
        }

        internal override System.Collections.Generic.ISet<string> GetCapabilitiesForPort(CyPort port)
        {
            if (port.PortDef == MappedDesign.CompDefP4CSDCell.AMuxB)
            {
                return new System.Collections.Generic.HashSet<string>() { "AMUXB" };
            }
            else
            {
                return base.GetCapabilitiesForPort(port);
            }
        }

        #endregion
    }
}
