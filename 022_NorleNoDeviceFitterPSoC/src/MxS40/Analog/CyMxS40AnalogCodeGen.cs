/*
 * Generates register configuration for MxS40 analog blocks on top of the HOBTO code generator. It
 * names CPUSS_CM0_STATUS as the RO register, adds no device-specific settings, and formats each
 * register write as a CY_SET_REG macro sized by the byte width. EnableVrefs builds the
 * PASS_AREF_AREF_CTRL value and does nothing when no component takes part in analog place and
 * route. Otherwise it reads the AREF deep-sleep, current and source settings from the system
 * resource model, merges them into any value already held for that register, and writes the result
 * back into the map.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Mapped;

using NorleNo.Device.FitterPSoC.M0S8.Analog;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;

namespace NorleNo.Device.FitterPSoC.MxS40.Analog
{
    class CyMxS40AnalogCodeGen : CyHOBTOAnalogCodeGen
    {
        public CyMxS40AnalogCodeGen(CyMxS40AnalogMgr mgr, bool isProfiling)
            : base(mgr, isProfiling)
        { }

        protected override string RORegister
        {
            get { return "CPUSS_CM0_STATUS"; }
        }

        protected override void AddDeviceSpecificSettings(IDictionary<CyRegister, uint> regValues)
        {}

        protected override string WriteConfig(CyRegister reg, int size, uint value)
        {
            // Macro width is size*8 bits and the hex literal is padded to size*2 digits; for size
            // 2 and value 0xAB this yields "CY_SET_REG16(addr, 0x00ABu);".
            return String.Format("CY_SET_REG{0}({1}, 0x{2:X" + size * 2 + "}u);", size * 8, reg.ShortDefineAddress, value);
        }

        /// <summary>
        /// True as soon as any component implements the analog routing info interface and reports
        /// itself valid for analog place and route; an empty component list gives false.
        /// </summary>
        private bool ContainsAnalog()
        {
            foreach (CyComp comp in m_design.CompMgr)
            {
                var pkroutingInfo = comp as ICyPkAnalogRoutingInfo;
                if (pkroutingInfo != null && pkroutingInfo.IsValidForAnalogPlaceAndRoute) return true;
            }
            return false;
        }

        /// <summary>
        /// True when any MxS40 opamp cell reports NeedsDSAB, which forces AREF deep-sleep operation
        /// in EnableVrefs.
        /// </summary>
        private bool ContainsDeepSleepOpamp()
        {
            foreach (CyComp comp in m_design.CompMgr)
            {
                var opamp = comp as CyMxS40OpampV1_0Cell;
                if (opamp != null && opamp.NeedsDSAB) return true;
            }
            return false;
        }

        protected override void EnableVrefs(SortedDictionary<CyRegister, uint> regValues)
        {
            if (!ContainsAnalog()) return;

            var regMap = m_design.Chip.DeviceNode.RegisterMap;
            var arefCtrl = (CyRegister)regMap.GetElementByFullName("PASS_AREF_AREF_CTRL");

            var systemModel = m_mgr.MappedDesign.DB.DWRMgr.GetResourceModel<CyMxS40SystemModel>(CyResourceType.DWR_System);
            var opAmpInClass = ContainsDeepSleepOpamp();
            var arefDeepSleep = Boolean.Parse(systemModel.GetSystemData("CYDEV_SYSTEM_AREF_DEEPSLEEP").Value);
            // Equivalent to opAmpInClass || arefDeepSleep: deep sleep is on if either an opamp
            // needs it or the system setting requests it.
            var useDeepSleep = opAmpInClass == true ? true : arefDeepSleep;

            string errorLog;
            var arefCurrent = systemModel.GetSelectedEnumValue<CyMxS40SystemModel.CyArefCurrent>("CYDEV_SYSTEM_AREF_CURRENT", out errorLog);
            var vrefSel = (uint)systemModel.GetSelectedEnumValue<CyMxS40SystemModel.CyArefSource>("CYDEV_SYSTEM_AREF_SOURCE", out errorLog);

            uint data;
            // When the register has no entry yet, data stays 0 and all fields start cleared;
            // otherwise bits outside the fields set below are kept.
            regValues.TryGetValue(arefCtrl, out data);

            var enabled = arefCtrl.GetFieldByName("ENABLED");
            var arefMode = arefCtrl.GetFieldByName("AREF_MODE");
            var dsOn = arefCtrl.GetFieldByName("DEEPSLEEP_ON");
            var vrefSelField = arefCtrl.GetFieldByName("VREF_SEL");
            var dsMode = arefCtrl.GetFieldByName("DEEPSLEEP_MODE");
            var izTatSel = arefCtrl.GetFieldByName("IZTAT_SEL");
            var ctbIptatScale = arefCtrl.GetFieldByName("CTB_IPTAT_SCALE");

            // Deep-sleep mode follows this rule: when the system setting is on, it is
            // IPTAT_IZTAT_VREF. When only an opamp forces it, it is IPTAT_IZTAT_VREF for HIGH
            // current and IPTAT_IZTAT otherwise. When neither applies, it is OFF.
            var dsValue = "OFF";
            if (useDeepSleep)
            {
                if (arefDeepSleep)
                {
                    dsValue = "IPTAT_IZTAT_VREF";
                }
                else if (opAmpInClass)
                {
                    dsValue = arefCurrent == CyMxS40SystemModel.CyArefCurrent.HIGH ? "IPTAT_IZTAT_VREF" : "IPTAT_IZTAT";
                }
            }
            var arefDS = dsMode.GetRegFieldValue(dsValue);
            var fastStart = arefMode.GetRegFieldValue("FAST_START");

            data = arefCtrl.SetField(data, enabled, 1);
            data = arefCtrl.SetField(data, arefMode, fastStart.Value);
            data = arefCtrl.SetField(data, dsOn, (uint)(useDeepSleep ? 1 : 0));
            data = arefCtrl.SetField(data, vrefSelField, vrefSel);
            // IZTAT_SEL is 1 for any nonzero source selection and 0 for source 0.
            data = arefCtrl.SetField(data, izTatSel, (vrefSel > 0 ? 1u : 0u));
            data = arefCtrl.SetField(data, dsMode, arefDS.Value);
            // CTB_IPTAT_SCALE is 0 for HIGH current and 1 for every other current setting.
            data = arefCtrl.SetField(data, ctbIptatScale, (uint)(arefCurrent == CyMxS40SystemModel.CyArefCurrent.HIGH ? 0 : 1));
            // The merged value replaces or adds the map entry, so later code sees the updated
            // register.
            regValues[arefCtrl] = data;
        }

    }
}
