using System.Collections.Generic;
using System.Text.RegularExpressions;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    /// <summary>
    /// SCB wrapper that routes a 4-bit spi_select bus through one permute per block instead of
    /// plain muxes.
    /// </summary>
    class CyMxS40ScbHod : CyPkFFbHod
    {
        private const string SPI_SELECT = "spi_select";
        private const int SPI_SELECT_WIDTH = 4;
        /// <summary>
        /// spi_select is left out of the generic port handling because GenerateBlocksForArch builds
        /// its ports and permutes by hand.
        /// </summary>
        private HashSet<string> m_excludedPortDefs = new HashSet<string>() {SPI_SELECT};
        protected override HashSet<string> ExcludedPortDefs
        {
            get { return m_excludedPortDefs; }
        }

        public CyMxS40ScbHod(CyHod owner, CyPkFFbHodLocation loc) : base(owner, loc)
        {
        }

        /// <summary>
        /// Create a FFB block for this design and add it to an Sj architecture.
        /// <param name="arch">Architecture to add FFB into</param>
        /// <param name="parent">parent block type to add FFB to</param>
        /// <returns>names of FFB boxes added</returns>
        /// </summary>
        public override IEnumerable<string> GenerateBlocksForArch(CySjArch arch, CySjBlockType parent)
        {
            // The base call must run first so that the wrapper block type and the block instances
            // exist before the ports are added.
            IEnumerable<string> retval= base.GenerateBlocksForArch(arch, parent);
            // get the parent
            CySjBlockType wrapper = arch.GetBlockType(this.Location.BlkType.ToString());
            // generate the special ports we need in the wrapper
            CySjPort[] spiSelects = new CySjPort[SPI_SELECT_WIDTH];
            for (int i = 0; i < SPI_SELECT_WIDTH; i++)
            {
                string portName = CyPkSjArchGeneratorBase.CreateSignalName(SPI_SELECT, i);
                spiSelects[i] = wrapper.CreatePort(portName, CyDirection.Input);
            }
            
            CySjBlockType bt = arch.GetBlockType(m_name);
            foreach (CyPkFixedFunctionBlockBox ffb in this)
            {
                string ffbName = ffb.BaseName.ToString();

                CySjInst ffbInst = bt.Insts[ffbName];


                // For each block, internal net j feeds permute input in_j, and output out_j drives
                // that block's own wrapper port j.
                CySjPermute spiSelPermute = bt.CreatePermute(ffbName + "_ss_permute", SPI_SELECT_WIDTH);
                for (int j = 0; j < SPI_SELECT_WIDTH; j++)
                {
                    CySjPort spiSelect = spiSelects[j];
                    // up in the wrapper, create a matching net -- we need a matching port to the one created in the ffb.
                    string wrapperName = CyPkSjArchGeneratorBase.GetBlockWrapperPortName(ffbInst, spiSelect);
                    CySjPort wrapperPort = bt.CreatePortAndNet(wrapperName, spiSelect.Direction);
                    CySjNet internalNet = bt.CreateNet(wrapperName + "_internal");
                    ffbInst.CreateTerm(spiSelect, internalNet);
                    spiSelPermute.AddInput("in_" + j, internalNet);
                    spiSelPermute.AddOutput("out_" + j, wrapperPort.Net);
                }

            }
            return retval;
        }

        /// <summary>
        /// Handle the permute switches properly in our wrapper.  No need for the generic Sj router to handle them.
        /// Return true so it doesn't go through as well.
        /// </summary>
        public override bool ApplySwitch(CySignal sig, CySjRoutedSwitch sw, bool from, bool routeSuccess)
        {
            // Permute input and output switches need no configuration. Returning true stops the
            // generic router from handling them too.
            if (Regex.IsMatch(sw.Fullname, @"==>:SCBcontainer:SCB\[\d+\]_ss_permute\.in_\d+$") || 
                Regex.IsMatch(sw.Fullname, @"^:SCBcontainer:SCB\[\d+\]_ss_permute\.out_\d+==>"))
            {
                // nothing to do
                return true;
            }

            return base.ApplySwitch(sig, sw, from, routeSuccess);
        }

    }

    /// <summary>
    /// USB wrapper whose pad ports are left out of the generic port handling.
    /// </summary>
    class CyMxS40UsbHod : CyPkFFbHod
    {
        private HashSet<string> m_excludedPortDefs = new HashSet<string>()
        {
            // the two ports that actually have no muxes on them
            "usb_dp_pad", 
            "usb_dm_pad"
        };

        // we don't need any muxes on these two ports
        protected override HashSet<string> ExcludedPortDefs
        {
            get { return m_excludedPortDefs; }
        }

        public CyMxS40UsbHod(CyHod owner, CyPkFFbHodLocation loc) : base(owner, loc)
        {
        }
    }

}
