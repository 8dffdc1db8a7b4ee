/*
 * Maps an opamp onto the fitter as a buffer cell plus a component definition registered as
 * mxs40_opamp with out_1x and out_10x outputs. The cell records three flags at construction. It
 * writes header entries for its block index, its register block name and its index within its
 * hierarchical block, and adds a design-rule check. That check runs after the base checks and
 * warns when the opamp can use deep sleep, the system deep-sleep reference setting is off, and one
 * of its inputs reaches a particular voltage reference cell.
 */
using System;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using System.Runtime.InteropServices;
using NorleNo.Device.FitterPSoC.Common.Arch;

using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Systems;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [Guid("21753AC2-B80A-589A-B3C7-1B44C927A16B")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyMxS40OpampV1_0Cell : CyP4AbufCell, ICyDedicatedPinUser
    {
        #region serialization
        protected CyMxS40OpampV1_0Cell(CyArchiver ar) : base(ar) { }
        #endregion

        #region constructors

        /// <summary>
        /// The literal "mxs40_opamp" must match RAW_NAME of the definition below; the flags are set
        /// only after the base constructor has run.
        /// </summary>
        public CyMxS40OpampV1_0Cell(DralaLix design, CyName name, bool hasResistor, bool deepsleepAvailable, bool needsDsab)
            : base(design, name, "mxs40_opamp")
        {
            this.HasResistor = hasResistor;
            this.DeepSleepAvailable = deepsleepAvailable;
            this.NeedsDSAB = needsDsab;
        }

        public CyCompDefMxS40OpampV1_0 MyCompDef
        {
            get { return (CyCompDefMxS40OpampV1_0)CompDef; }
        }

        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            // There is no null check, so Location must already be a CyHierarchicalFFBLocation when
            // headers are generated.
            CyHierarchicalFFBLocation loc = (CyHierarchicalFFBLocation)Location;

            string prefix = CyRTLUtils.ConvertRTLNameToHierName(Name);

            string blockId = loc.BlkId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            string oaId = loc.IdInHod.ToString(System.Globalization.CultureInfo.InvariantCulture);
            cgDict.Add(prefix + "__IDX", blockId);
            cgDict.Add(prefix + "__HW", GetRegisterBlockName());
            // With BlkId 1, IdInHod 0 and HodId 1 on a part with pacc above zero, this writes
            // __IDX = "1", __HW = "CTBM1" and __OA_IDX = "0u"; __IDX uses BlkId, while the
            // register name uses HodId.
            cgDict.Add(prefix + "__OA_IDX", oaId + "u");
        }

        protected string GetRegisterBlockName()
        {
            int adcCount, pacc, bufferCount;
            // Only pacc decides the name; the ADC and buffer counts are fetched but not used.
            CyPkAnalogUtils.GetCtbCount(DB.MappedDesign.Chip.DeviceNode, out adcCount, out pacc, out bufferCount);
            CyHierarchicalFFBLocation loc = (CyHierarchicalFFBLocation)Location;

            string blockId = loc.HodId.ToString(System.Globalization.CultureInfo.InvariantCulture);

            return (pacc > 0 ? @"CTBM" : @"CTB") + blockId;
        }

        public override void RunDRC(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string appName)
        {
            base.RunDRC(msgMgr, appName);

            CyMxS40SystemModel systemModel = ((CyPkDB)DB).DWRMgr.GetResourceModel<CyMxS40SystemModel>(CyResourceType.CY_SYSTEM);
            // bool.Parse accepts only "true" or "false" in any case, so any other stored value
            // throws FormatException.
            var deepsleepEnabled = bool.Parse(systemModel.GetSystemData(@"CYDEV_SYSTEM_AREF_DEEPSLEEP").Value);

            if (DeepSleepAvailable && !deepsleepEnabled)
            {
                // Cells reached from both inputs go into one list, and each matching entry is
                // reported, so a reference returned for both inputs produces two reports.
                List<CyPkCell> connectorList = new List<CyPkCell>();
                connectorList.AddRange(ProcessSignal(Vplus, this, msgMgr, appName));
                connectorList.AddRange(ProcessSignal(Vminus, this, msgMgr, appName));

                foreach (var conn in connectorList)
                {
                    var vrefCell = conn as CyPkVrefCell;
                    if (vrefCell != null)
                    {
                        // Guid.ToString() gives lowercase hex, so the value is upper-cased before
                        // it is compared with the fixed literal.
                        if (vrefCell.Id.Guid.ToString().ToUpperInvariant() == @"6E0C5DC9-D531-4D01-9B49-536487FE4A82")
                        {
                            apr.OpampDeepSleepReferenceNotEnabled(msgMgr, appName, Name);
                        }
                    }
                }
            }
        }

        #endregion
    }

    [CySerializable]
    [Guid("793D4298-E0B9-58df-9B22-7C497B5A2316")]
    [CyTypeMapper]
    internal class CyCompDefMxS40OpampV1_0 : CyP4CompDefAbufCell, ICyResourceMeterHelper
    {
        #region serialization

        protected CyCompDefMxS40OpampV1_0(CyArchiver ar)
            : base(ar)
        { }

        #endregion

        #region constructors

        public const string RAW_NAME = "mxs40_opamp";

        #region Properties

        /// <summary>
        /// Category and FriendlyName give this definition the ADC category and the label "Opamp"
        /// through ICyResourceMeterHelper.
        /// </summary>
        public CyUsedResourceCategory Category
        {
            get { return CyUsedResourceCategory.ADC; }
        }

        #endregion

        #region ICyResourceMeterHelper Members

        public string FriendlyName
        {
            get { return @"Opamp"; }
        }

        #endregion

        public CyCompDefMxS40OpampV1_0(DralaLix design)
            : base(design, RAW_NAME, "out_1x", "out_10x", false)
        {
        }
        #endregion
    }
}
