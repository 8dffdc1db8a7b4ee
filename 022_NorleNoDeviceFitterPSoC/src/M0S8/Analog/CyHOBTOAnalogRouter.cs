/*
 * Adds device checks and a failure diagnostic to the M0S8 analog router. Before a port is routed,
 * ProcessPort rejects SAR mux cells on chips with no SAR ADC. It also rejects hardware-controlled
 * analog muxes on chips that lack switch control, and reports both through the fitter message
 * manager. DoRoute runs the base routing. Only when that fails does it scan the routing graph for
 * overused amuxbus split switches and emit one warning naming the nets on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Arch;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    internal class CyHOBTOAnalogRouter : CyM0S8AnalogRouter
    {
        public CyHOBTOAnalogRouter(CyHOBTOAnalogMgr mgr, CyM0S8AnalogRrg rrg, CyHOBTOAnalogPlacer placer)
            : base(mgr, rrg, placer)
        {}

        protected override bool DoRoute(bool bailOnFailure)
        {
            var res = base.DoRoute(bailOnFailure);

            // Only a failed route triggers the splitter scan; the base result is returned
            // unchanged in both cases.
            if (res == false)
                WarnIfBusSplittersConsumed();

            return res;
        }

        /// <summary>
        /// Scans every trigger group's outputs, flattened across their lists, and returns true at
        /// the first fixed-function target whose FFB is the PASSBLOCK type and whose signal name
        /// contains "data_o"; an empty trigger map gives false.
        /// </summary>
        protected static bool HasSwitchControlTriggers(CyDcDeviceParams devParams)
        {
            foreach (var tg in devParams.TriggerMap)
            {
                foreach (var trigRef in tg.Outputs.SelectMany(ls => ls))
                {
                    CyFixedFunction ff = trigRef.Item1;
                    if ((ff.FFB == CyPkFFBLocation.FFBType.PASSBLOCK.ToString()) && ff.Signal.Contains("data_o"))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        protected override bool ProcessPort(CyPort port, out Boolean isMuxOutput, ref Int32 netTieCount)
        {

            CyDcDeviceParams devParams = m_mgr.MappedDesign.Chip.DeviceNode.DeviceParams;
            // A nonzero UDB column count alone grants switch control, so the || below skips the
            // trigger-map scan in that case.
            bool isBlitzOrhigher = devParams.UDBColumnsInChop > 0;
            bool hasSwitchControl = isBlitzOrhigher || HasSwitchControlTriggers(devParams);

            bool hasSarAdc = false;
            // The loop only tests whether at least one SAR ADC FFB exists and stops at the first
            // one.
            foreach (var ff in m_mgr.MappedDesign.Chip.GetFFBsOfType(CyPkFFBLocation.FFBType.SARADC))
            {
                hasSarAdc = true;
                break;
            }

            // process PORT.isMuxOutput here
            isMuxOutput = false;
            // isMuxOutput is cleared first so both early false returns still leave the out
            // parameter assigned, as C# requires.
            var amuxCell = port.Comp as CyPkAmuxCell;
            // The SAR mux check comes before the hardware-mux check, so a port failing both
            // reports only the SAR mux error.
            if (!hasSarAdc && port.Comp is CyP4SarMuxCell)
            {
                apr.SarMuxNotSupported(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName);
                return false;
            }
            if (!hasSwitchControl && amuxCell != null && amuxCell.IsHardwareControl)
            {
                apr.HwMuxNotSupported(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName);
                return false;
            }
            // Ports passing both checks go to the base router, which assigns isMuxOutput and may
            // update netTieCount.
            return base.ProcessPort(port, out isMuxOutput, ref netTieCount);
        }

        private void WarnIfBusSplittersConsumed()
        {
            var itemsToWarn = new HashSet<string>();
            // Only switch nodes flagged as amuxbus split switches are examined; for those, an FW
            // counter whose usage exceeds its capacity marks every primary net on it.
            foreach (CyPkRtrNode node in m_rrg.Nodes)
            {
                var switchNode = node as CyPkRtrSwitchNode;
                if ((switchNode != null) && switchNode.IsAmuxbusSplitSwitch)
                {
                    CyUseCounter span = node.Counters[CyUseCounterType.FW];
                    if ((span != null) && (span.GetUsage() > span.Capacity))
                    {
                        // This is actually inaccurate because only one FW counter will be used to make this switch work which means that maybe a capacity of 1 is all that we need
                        // At the moment we don't have any way of distinguishing counters in to shared sets so removing the item from the message might result in nothing being reported
                        foreach (CyPkRtrNet primaryNet in span.PrimaryNets)
                        {
                            // The HashSet drops duplicates, so a net overusing several splitters
                            // is named once.
                            itemsToWarn.Add(primaryNet.Name);
                        }
                    }
                }
            }

            if (itemsToWarn.Count > 0)
            {
                // All collected names go into a single comma-separated warning; nothing is
                // reported when no splitter was overused.
                apr.AMuxbusSplittersUsed(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, String.Join(", ", itemsToWarn));
            }
        }
    }
}
