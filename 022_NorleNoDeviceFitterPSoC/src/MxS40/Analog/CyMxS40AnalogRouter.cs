/*
 * Specializes the HOBTO analog router for MxS40 devices through three overrides. During
 * hardware-control handling, SAR mux nets are skipped and all other mux nets go to the base
 * router. A hardware switch whose DSI control name matches a PASSBLOCK port is bound to the
 * PASSBLOCK cell; any other switch falls back to the base behaviour. Amuxbus switches are
 * configured by selecting an HSIOM mode for the pin on the owning MxS40 I/O port.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

using NorleNo.Device.FitterPSoC.M0S8.Analog;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Analog
{
    internal class CyMxS40AnalogRouter : CyHOBTOAnalogRouter
    {
        public CyMxS40AnalogRouter(CyMxS40AnalogMgr mgr, CyMxS40AnalogRrg rrg, CyHOBTOAnalogPlacer placer)
            : base(mgr, rrg, placer)
        { }

        protected override void HandleMuxHwControls(CyPkRtrHwMuxNet mux, Dictionary<KeyValuePair<int, int>, CyPkIOCell> iocellsByPort, Dictionary<CyCompDef, List<CyPkCell>> otherCells)
        {
            // SAR mux nets receive no hardware-control hookup here; only other mux nets reach the
            // base implementation.
            var sarMux = mux as CyP4RtrSarMuxNet;
            if (sarMux == null)
                base.HandleMuxHwControls(mux, iocellsByPort, otherCells);
        }

        protected override void HookupHwMuxSignal(CyPkRtrSwitchNode hwSwitch, CySignal ctrlSig, Dictionary<KeyValuePair<int, int>, CyPkIOCell> iocellsByPort, Dictionary<CyCompDef, List<CyPkCell>> otherCells)
        {
            String dsiControl = hwSwitch.GraphNode.DsiControl;
            String sigName;
            String unusedInstName;
            Int32 expectedInt;
            // Of the parsed parts, only the expected integer is used below, as the value passed to
            // SetSignal.
            CyPkAnalogMgr.ParseDsiSignal(dsiControl, out sigName, out unusedInstName, out expectedInt);

            var passblockCompDef = (CyMxS40CompDefPassBlockCell)m_mgr.MappedDesign.CompDefMgr.Locate("PASSBLOCK");
            var sigPortDef = passblockCompDef.GetPortDef(dsiControl);
            if (sigPortDef != null)
            {
                // Looks up or creates the PASSBLOCK cell through otherCells, then binds the
                // control signal to the matching port with the expected value and skips the base
                // handling.
                var newCell = GetOrCreateSoleCell(passblockCompDef, otherCells, name => new CyMxS40PassBlockCell(m_mgr.MappedDesign, name), "PASSBLOCK");
                newCell.SetSignal(ctrlSig, sigPortDef, expectedInt);
                return;
            }

            base.HookupHwMuxSignal(hwSwitch, ctrlSig, iocellsByPort, otherCells);
        }

        protected override Boolean ConfigureHSIOMForAmuxbus(CyPkRtrSwitchNode switchNode, Int32 amuxBus, Boolean dsiControl)
        {
            Int32 port;
            Int32 pin;
            m_mgr.GetPortPinFromHSIOMRegister(switchNode.Info, out port, out pin);

            var ioPort = m_mgr.MappedDesign.Chip.GetPortAt(port) as CyMxS40IOPort;
            if (ioPort != null)
            {
                // Bus 0 selects AMUXA and any other bus number AMUXB; the _DSI variants are used
                // when the switch is under DSI control.
                CyMxS40HsiomSel hsiom = dsiControl ? (amuxBus == 0 ? CyMxS40HsiomSel.AMUXA_DSI : CyMxS40HsiomSel.AMUXB_DSI) :
                                        (amuxBus == 0 ? CyMxS40HsiomSel.AMUXA : CyMxS40HsiomSel.AMUXB);
                ioPort.SetHsiomForAnalog(pin, hsiom);
                return true;
            }
            // Returns false, leaving HSIOM untouched, when the port found is not an MxS40 I/O
            // port.
            return false;
        }
    }
}
