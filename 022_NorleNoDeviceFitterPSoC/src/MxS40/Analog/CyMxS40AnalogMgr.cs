/*
 * Analog manager for MxS40 devices that swaps in MxS40 versions of the routing graph, code
 * generator, router and placer. It does no pump setup, never needs digital for static switches,
 * and detects PASS from the "mxs40pass" IP block. For CapSense it reads port and pin numbers out
 * of HSIOM register and field names using the graph's "HSIOM_PRT" prefix, and maps the CSD shield
 * pad, CMod and CshTank ports to the Sense port. CyMxS40AnalogRrg adds terminals ending in
 * "out_1x" to the restricted terms and links each one's wire to the matching "10x" terminal when
 * it exists.
 */
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Analog;

using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;


namespace NorleNo.Device.FitterPSoC.MxS40.Analog
{
    internal class CyMxS40AnalogMgr : CyHOBTOAnalogMgr
    {

        internal CyMxS40AnalogMgr(CyPkDesignMapped mapped, TextWriter rptOutput, CyOptions options)
            : base(mapped, rptOutput, options)
        {
        }

        /// <summary>
        /// Non-null once the graph is built, since CreateRrg makes a CyMxS40AnalogRrg;
        /// GetPortPinFromHSIOMRegister reads its prefix.
        /// </summary>
        private CyMxS40AnalogRrg MyGraph
        {
            get { return m_graph as CyMxS40AnalogRrg; }
        }

        private CyMxS40AnalogPlacer MyPlacer
        {
            get { return m_placer as CyMxS40AnalogPlacer; }
        }




        protected override CyPkAnalogRrg CreateRrg()
        {
            return new CyMxS40AnalogRrg(this);
        }
        
        protected override CyPkCodeGen CreateCodeGenerator()
        {
            // Same verbose-level-4 threshold as the base manager.
            return new CyMxS40AnalogCodeGen(this, (Options.VerboseLevel >= 4));
        }
        
        protected override CyPkAnalogRouter CreateRouter()
        {
            return new CyMxS40AnalogRouter(this, MyGraph, MyPlacer);
        }

        protected override CyPkAnalogPlacer CreatePlacer()
        {
            return new CyMxS40AnalogPlacer(this);
        }

        /// <summary>
        /// Left empty, so no pump settings are gathered for this device family.
        /// </summary>
        public override void GetPumpSettings()
        {
            //nothing for MXS40
        }

        #region CapSense Support

        internal override bool StaticSwitchNeedsDigital(CyPkRtrSwitchNode node)
        {
            // Static switches never require digital resources here.
            return false;
        }

        /* Determines if the device has specified pass block */
        internal override bool HasPASS
        {
            get
            {
                ICyDcIpBlocks ips = MappedDesign.Chip.DeviceNode.IpBlocks;
                // True only if at least one mxs40pass instance is present.
                return ips.GetIPBlockInfo("mxs40pass").HwCount > 0;
            }
        }

        /* Gets the port number and pin number from HSIOM register information.*/
        public override void GetPortPinFromHSIOMRegister(
            CyAnalogInfoBase regInfo, out int portNum, out int pinNum)
        {
            CyBlockRegMap regMap = MappedDesign.Chip.DeviceNode.RegisterMap;
            CyRegister reg = regInfo.GetRegister(regMap);
            // -1 remains only when the base name is no longer than the prefix; once parsing
            // starts, a failed int.TryParse sets the value to 0.
            portNum = pinNum = -1;
            string regName, pinName;
            // MXS40 defines this as HSIOM::HSIOM_csdPRT{portnum}:HSIOM_csdPRT{portnum}_csd_pad8_SEL
            if (reg.BaseName.Length > MyGraph.PortSelRegPrefix.Length)
            {
                // With prefix "HSIOM_PRT" (9 characters), base name "HSIOM_PRT3" leaves "3",
                // giving port 3.
                regName = reg.BaseName.Substring(MyGraph.PortSelRegPrefix.Length);
                int.TryParse(regName, out portNum);
                var regField = reg.GetFieldByStartBit(regInfo.Bit);
                // The field at the info's start bit is named by pin, so "IO5_SEL" becomes "5" and
                // gives pin 5.
                pinName = regField.Name.Replace("IO", string.Empty).Replace("_SEL", string.Empty);
                int.TryParse(pinName, out pinNum);
            }
        }
        #endregion CapSense Support

        internal override CyPkIOCell CreateIOCell(CyName cellName)
        {
            // Pin cells made here are always of the analog signal type.
            return new CyMxS40IOCell(MappedDesign, cellName, CySignalType.ANALOG, null);
        }

        internal override CyPortDef MapPort(CyPortDef port)
        {
            CyCompDefMxS40CsdV1_0 csdBuf =
                (CyCompDefMxS40CsdV1_0)MappedDesign.CompDefMgr.Locate("mxs40_csd");
            // The shield pad, CMod and CshTank ports are handled as the CSD Sense port; all other
            // ports go to the base mapping.
            if (port == csdBuf.ShieldPad || port == csdBuf.CMod || port == csdBuf.CshTank)
            {
                return csdBuf.Sense;
            }
            return base.MapPort(port);
        }
    }

    internal class CyMxS40AnalogRrg : CyM0S8AnalogRrg
    {

        internal override string PortSelRegPrefix
        {
            get { return "HSIOM_PRT"; }
        }

        internal CyMxS40AnalogRrg(CyMxS40AnalogMgr mgr)
            : base(mgr)
        {
        }






        protected override CyPkPortWideConstraint CreatePortWideConstraint(int i)
        {
            // Each port index gets its own MxS40 constraint object.
            return new CyMxS40PortWideConstraint(i);
        }

        protected override bool IsRestrictedTerm(CyPkRtrNode node)
        {
            // Besides the base restricted terms, the CSD 100uA range outputs are restricted terms.
            return base.IsRestrictedTerm(node) ||
                   node.Name.EndsWith("out_1x");
        }

        /// <summary>
        /// The base association runs first; 1x outputs then also gain the 10x terminal.
        /// </summary>
        protected override void ProcessRestrictedTerm(CyPkRtrNode termWire, CyPkRtrNode outputTerm)
        {
            base.ProcessRestrictedTerm(termWire, outputTerm);
            // For a 100uA range output, also associate the matching 10x output terminal
            if (outputTerm.Name.EndsWith("out_1x"))
            {
                // Replace changes every "1x" in the name, so "out_1x" becomes "out_10x"; a name
                // with "1x" elsewhere would change there too.
                string bus10 = outputTerm.Name.Replace("1x", "10x");
                CyPkRtrNode node;
                bool found = TryGetNode(bus10, out node);
                // If no node has the 10x name, nothing extra is associated.
                if (found) termWire.AssociatedTerminals.Add(node);
            }
        }
    }
}
