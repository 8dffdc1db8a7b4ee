/*
 * Defines an abstract, serializable CSD (capacitive sensing) fixed-function block cell. The main
 * constructor registers the block's ports: eight analog ports, then six DSM ports whose
 * sense/sample names take a prefix from an overridable method. It also reads the device catalog to
 * decide whether the part supports inductive sensing. The resource meter reports the cell through
 * FriendlyName and Category, and that flag chooses the display name.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CyTypeMapper]
    [Guid("A46032CD-5E23-4c26-A359-8E36EFA08336")]
    [CySerializable(Version = 1)]
    internal abstract class CyHOBTOCompDefCSDCell : CyHOBTOCompDef, ICyResourceMeterHelper
    {
        #region Members

        public readonly CyPortDef Sense;
        public readonly CyPortDef Shield;

        public readonly CyPortDef Rx;
        public readonly CyPortDef Tx;

        public readonly CyPortDef AMuxA;
        public readonly CyPortDef AMuxB;
        /// <summary>
        /// Set by the main constructor from the device catalog; it decides which display name
        /// FriendlyName returns.
        /// </summary>
        private bool m_isIndSense;

        public readonly CyPortDef SampleOut;
        public readonly CyPortDef SenseOut;

        public readonly CyPortDef SampleIn;
        public readonly CyPortDef SenseIn;

        public readonly CyPortDef CMod;
        public readonly CyPortDef CshTank;

        public readonly CyPortDef Irq;
        public readonly CyPortDef CompOut;
        #endregion

        #region Constructor

        /// <summary>
        /// Gives the archiver to the base only; this body assigns none of the readonly port fields.
        /// </summary>
        protected CyHOBTOCompDefCSDCell(CyArchiver ar)
            : base(ar)
        {
        }

        public string FriendlyName
        {
            get
            {
                // A false flag, meaning the catalog gave no inductive-sensor capability, reports
                // the cell under the capacitive-sense name.
                if (!m_isIndSense)
                {
                    return CyDcResourceDisplayNames.NAME_CAPSENSE;
                }
                return CyDcResourceDisplayNames.NAME_INDSENSE;
            }
        }

        public CyUsedResourceCategory Category
        {
            // Constant for every instance, including inductive-sense parts, which are still
            // counted as capacitive resources.
            get { return CyUsedResourceCategory.Capacitive; }
        }

        public CyHOBTOCompDefCSDCell(
            DralaLix d,
            string rawName)
            : base(d, 
                    rawName,
                    CyPkFFBLocation.FFBType.CSD)
        {
            // The field name and the registered port name differ here: Sense is registered as
            // "source".
            Sense = base.AddPortDef("source", CyDirection.Input, null, 0, CySignalType.Analog);
            Rx = base.AddPortDef("rx", CyDirection.Input, null, 0, CySignalType.Analog);
            Tx = base.AddPortDef("tx", CyDirection.Output, null, 0, CySignalType.Analog);
            Shield = base.AddPortDef("shield", CyDirection.Output, null, 0, CySignalType.Analog);
            AMuxA = base.AddPortDef("amuxa", CyDirection.Input, null, 0, CySignalType.Analog);
            AMuxB = base.AddPortDef("amuxb", CyDirection.Input, null, 0, CySignalType.Analog);
            CMod = base.AddPortDef("cmod", CyDirection.Input, null, 0, CySignalType.Analog);
            CshTank = base.AddPortDef("csh", CyDirection.Input, null, 0, CySignalType.Analog);

            // This virtual call runs before any subclass constructor body, so an override must not
            // rely on fields that body sets. With the default empty prefix the ports are named
            // "sense_out" and so on, while a prefix "p_" would give "p_sense_out".
            String prefix = GetSampleSenseDsiPrefix();
            SenseOut = base.AddPortDef(prefix + "sense_out", CyDirection.Output, null, 0, CySignalType.DSM);
            SampleOut = base.AddPortDef(prefix + "sample_out", CyDirection.Output, null, 0, CySignalType.DSM);
            SenseIn = base.AddPortDef(prefix + "sense_in", CyDirection.Input, null, 0, CySignalType.DSM);
            SampleIn = base.AddPortDef(prefix + "sample_in", CyDirection.Input, null, 0, CySignalType.DSM);
            // The irq and comp ports never take the prefix.
            Irq = base.AddPortDef("irq", CyDirection.Output, null, 0, CySignalType.DSM);
            CompOut = base.AddPortDef("comp", CyDirection.Output, null, 0, CySignalType.DSM);

            // The && short-circuits, so GetResource is only reached when HasResource reports the
            // entry exists. The flag is true only when the entry is present and its BoolValue is
            // true.
            m_isIndSense = d.Chip.DeviceNode.HasResource(CyDevCatRsc.DEV_CATEGORY_PSOC5_4_CSD_IND_SENSOR) && d.Chip.DeviceNode.GetResource(CyDevCatRsc.DEV_CATEGORY_PSOC5_4_CSD_IND_SENSOR).BoolValue;
        }

        /// <summary>
        /// Overridden so that the sense_in,sense_out,sample_in,sample_out are dsi's not clocks.
        /// </summary>
        protected virtual string GetSampleSenseDsiPrefix()
        {
            return String.Empty;
        }

        #endregion
    }
}
