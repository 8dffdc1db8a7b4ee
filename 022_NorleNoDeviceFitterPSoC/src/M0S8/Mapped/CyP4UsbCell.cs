/*
 * Maps the USB fixed-function cell. It exposes the cell's DP and DM signals and tells I/O
 * placement which pin capability each needs. It yields one register-map name, chosen by whether
 * the device is pre-HOBTO. It produces an empty physical bitstream. The header step scans the
 * chip's trigger map for this block's burst-end DMA signal and records the group and output index
 * of each match in the code-generation dictionary.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Base;
using System.Runtime.InteropServices;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CySerializable(
        Version = 1)]
    [Guid("3A796044-DE2C-453A-856F-3E2F945EE598")]
    [CyTypeMapper]
    internal class CyP4UsbCell : CyPkFFBCell, ICyPkCgCell, ICyPkCgSpecialCell
    {
        //
        // Serialization 
        //

        protected CyP4UsbCell(CyArchiver ar)
            : base(ar)
        {
        }

        //
        // Constructors
        //
        public CyP4UsbCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("p4usbcell"), name)
        {
        }

        public CyP4CompDefUsbCell MyCompDef
        {
            get { return (CyP4CompDefUsbCell)CompDef; }
        }

        public CySignal DP
        {
            get { return GetSignal(MyCompDef.DP); }
        }

        public CySignal DM
        {
            get { return GetSignal(MyCompDef.DM); }
        }

        public override CyIOCapability RequiredIOFeatures(CySignal sig)
        {
            // DP and DM need USB-specific pin capabilities; any other signal falls back to the
            // base class rule.
            if (sig == DP)
            {
                return CyIOCapability.PKGCG_USBDP;
            }
            else if (sig == DM)
            {
                return CyIOCapability.PKGCG_USBDM;
            }
            else
                return base.RequiredIOFeatures(sig);
        }

        public override CyConfigBits GeneratePhysicalBitstream()
        {
            // Returns a new empty configuration, so this cell adds no physical configuration bits.
            return new CyConfigBits();
        }

        #region ICyPkCgCell

        public IEnumerable<string> RDLNames
        {
            get
            {
                // Pre-HOBTO devices use the "USB" register block; all others use "USBDEVv2".
                yield return ((CyDcUtils.IsPreHobto(Chip.DeviceNode)) ? "USB" : "USBDEVv2");
            }
        }

        public IEnumerable<string> TrimPrefixes { get { yield break; } }

        #endregion

        /// <summary>
        /// Visits every output of every trigger group and tests the first source of each output. A
        /// source matches when its FFB string is "USB", its instance equals this cell's block id
        /// and its signal is the DmaBurstend port's name. Each match adds two entries. For example,
        /// name "USB_1", wire 0, group 2 and output 5 give "USB_1__BURSTEND0_TR_GROUP" = "2u" and
        /// "USB_1__BURSTEND0_TR_OUTPUT" = "5u". Dictionary.Add throws ArgumentException if a key
        /// already exists.
        /// </summary>
        public void GenerateHeader(Dictionary<string, string> cgDict)
        {
            string name = CyRTLUtils.ConvertRTLNameToHierName(Name);
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;

            string ffbType = CyPkFFBLocation.FFBType.USB.ToString();
            string signal = MyCompDef.DmaBurstend.Name;

            CyPkChipParams arch_params = ((CyM0S8Chip)Chip).Params;
            IList<CyTriggerGroup> groups = arch_params.TriggerMap;
            int blkId = ((CyPkFFBLocation)Carrier.Location).BlkId;
            for (int groupIndex = 0; groupIndex < groups.Count; groupIndex++)
            {
                CyTriggerGroup group = groups[groupIndex];

                for (int outIndex = 0; outIndex < group.Outputs.Length; outIndex++)
                {
                    // Only element 0 of each output's source list is compared; later sources of
                    // the same output are not examined.
                    CyFixedFunction fixedFunction = group.Outputs[outIndex][0].Item1;

                    if (fixedFunction.FFB == ffbType &&
                        fixedFunction.Inst == blkId &&
                        fixedFunction.Signal == signal)
                    {
                        // Invariant culture keeps the wire number and the indices below free of
                        // locale formatting.
                        string prefix = string.Format(culture, "{0}__BURSTEND{1}", name, (object)fixedFunction.Wire);
                        cgDict.Add(prefix + "_TR_GROUP", groupIndex.ToString(culture) + "u");
                        cgDict.Add(prefix + "_TR_OUTPUT", outIndex.ToString(culture) + "u");
                    }
                }
            }
        }
    }
}
