/*
 * Maps a SAR ADC instance to a cell bound to the "SARADC" comp def and fixes its register block
 * name. It also tells trigger routing which kind of trigger each of its signals uses. The kind
 * used by the input trigger is chosen when the cell is created.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.DeviceDb;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CyTypeMapper]
    [CySerializable]
 [Guid("F59C464B-4D60-5D6F-B9F9-D1309030AF59")]
    class CyMxS40SarV1_0Cell : CyMxS40Cell, ICyCustomTriggerType
    {
        /// <summary>
        /// Returned for every instance, regardless of where the cell is placed.
        /// </summary>
        internal const string BLOCK_NAME = "SAR";

        protected CyMxS40SarV1_0Cell(CyArchiver ar) : base(ar) { }

        public CyMxS40SarV1_0Cell(DralaLix design, CyName name, bool edgeTrigger) :
            base(design, design.CompDefMgr.Locate("SARADC"), name)
        {
            EdgeTrigger = edgeTrigger;
        }

        public CyCompDefMxS40SarV1_0 MyCompDef
        {
            get { return(CyCompDefMxS40SarV1_0) CompDef; }
        }

        protected override string GetRegisterBlockName()
        {
            return BLOCK_NAME;
        }

        /// <summary>
        /// Only the TrSarIn signal, matched by name, depends on EdgeTrigger: it gets EDGE when
        /// EdgeTrigger is true and LEVEL when it is false. Every other signal name, including
        /// unknown ones, gets PULSE.
        /// </summary>
        public NorleNo.Common.Db.DeviceDb.Catalog.CyTriggerGroup.TriggerType GetTriggerType(string signal)
        {
            return signal == MyCompDef.TrSarIn.Name
                       ? (EdgeTrigger
                              ? NorleNo.Common.Db.DeviceDb.Catalog.CyTriggerGroup.TriggerType.EDGE
                              : NorleNo.Common.Db.DeviceDb.Catalog.CyTriggerGroup.TriggerType.LEVEL)
                       : NorleNo.Common.Db.DeviceDb.Catalog.CyTriggerGroup.TriggerType.PULSE;
        }

        /// <summary>
        /// Set by the design constructor; it decides how the input trigger is reported.
        /// </summary>
        public readonly bool EdgeTrigger;
    }
}
