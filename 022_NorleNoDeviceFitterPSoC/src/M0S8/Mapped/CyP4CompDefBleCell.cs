/*
 * Describes the p4blecell fixed-function block with two classes. The component definition
 * registers seven ports. The cell binds to that definition by name and reads the m0s8bless IP
 * block version once, at construction. That version picks the register-map blocks whose header
 * entries GenerateHeader adds to the caller's dictionary.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
   [CyTypeMapper]
   [CySerializable(Version = 1)]
   [System.Runtime.InteropServices.Guid("A32F0E17-B8B3-41e1-8F3F-A50587709081")]
   class CyP4CompDefBleCell : CyPkFFBCompDef
   {
      /// <summary>
      /// Archive constructor; it assigns none of the port fields itself.
      /// </summary>
      protected CyP4CompDefBleCell(CyArchiver ar) : base(ar) {}
      public CyP4CompDefBleCell(DralaLix d) : base(d, RawName, CyPkFFBLocation.FFBType.BleCell)
      {
         // Five ports pass 0 as the fourth argument, while wco_in and wco_out pass only a name and
         // a direction.
         Interrupt = AddPortDef("interrupt", CyDirection.Out, null, 0);
         RfExtPaEn = AddPortDef("rfctrl_extpa_en", CyDirection.Out, null, 0);
         WcoIn = AddPortDef("wco_in", CyDirection.In);
         WcoOut = AddPortDef("wco_out", CyDirection.Out);
         ExtPaTxCtl = AddPortDef("ext_pa_tx_ctl", CyDirection.Out, null, 0);
         ExtLnaRxCtl = AddPortDef("ext_lna_rx_ctl", CyDirection.Out, null, 0);
         ExtPaLnaChipEn = AddPortDef("ext_pa_lna_chip_en", CyDirection.Out, null, 0);
      }
      public const string RawName = "p4blecell";

      public readonly CyPortDef Interrupt;
      public readonly CyPortDef RfExtPaEn;
      public readonly CyPortDef WcoIn;
      public readonly CyPortDef WcoOut;
      public readonly CyPortDef ExtPaTxCtl;
      public readonly CyPortDef ExtLnaRxCtl;
      public readonly CyPortDef ExtPaLnaChipEn;
   }

   [CyTypeMapper]
   [CySerializable(Version = 1)]
   [System.Runtime.InteropServices.Guid("19056D72-C3EF-4ea9-8F7F-075A2DF9E4F6")]
   class CyP4BleCell : CyPkFFBCell, ICyPkCgSpecialCell
   {
      /// <summary>
      /// The literal must equal CyP4CompDefBleCell.RawName, or Locate looks up a different name.
      /// </summary>
      public CyP4BleCell(DralaLix design, CyName name) : base(design, design.CompDefMgr.Locate("p4blecell"), name)
      {
         m_bleversion = design.Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8bless").Version;
      }
      protected CyP4BleCell(CyArchiver ar) : base(ar) {}

      /// <summary>
      /// Contributes no configuration bits: it always returns an empty CyConfigBits.
      /// </summary>
      public override CyConfigBits GeneratePhysicalBitstream() { return new CyConfigBits(); }

      /// <summary>
      /// Version 3 yields BLE_RCB, BLE_BLELL, BLE_BLESS; version 2 or below yields BLE_BLERD,
      /// BLE_BLELL, BLE_BLESS.
      /// </summary>
      private System.Collections.Generic.IEnumerable<string> RDLNames
      {
         get
         {
            if (m_bleversion > 2)
            {
               yield return "BLE_RCB";
            }
            else
            {
               yield return "BLE_BLERD";
            }

            yield return "BLE_BLELL";
            yield return "BLE_BLESS";
         }
      }

      public void GenerateHeader(System.Collections.Generic.Dictionary<string, string> cgDict)
      {
         CyPkFixedFunctionBlockBox bleBox = Carrier as CyPkFixedFunctionBlockBox;

         // Writes nothing unless the carrier is a fixed-function block box.
         if (null == bleBox) return;

         CyPkChip pkChip = Carrier.Chip as CyPkChip;

         string hierName;
         CyBlockInst blockInst;

         foreach (string rdlname in RDLNames)
         {
            hierName = CyRTLUtils.ConvertRTLNameToHierName(Name);
            // The cast throws if the element found under this name is not a CyBlockInst.
            blockInst = (CyBlockInst) pkChip.Params.Device.RegisterMap.GetElementByFullName(rdlname);
            // The last argument is null for version 2 or below and the block name otherwise; for
            // example, version 3 passes "BLE_RCB" on the first pass.
            CyPkFixedFunctionBlockBox.BuildAllHeaderEntries(cgDict, hierName, blockInst,
               (m_bleversion <= 2) ? null : rdlname);
         }
      }

      /// <summary>
      /// Set only by the design constructor; RDLNames and GenerateHeader both branch on it at the
      /// threshold of 2.
      /// </summary>
      private readonly int m_bleversion;
   }
}
