/*
 * Represents one instance of the p4lnfecell component in a design and finds its definition through
 * the design's CompDefMgr by that definition's RawName. It exposes the lb and le port signals and
 * reports both as analog outputs for routing. It always allows partitioning, and it writes
 * code-generation defines for two registers of the PASS block.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;



namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CyTypeMapper]
	[Guid("BB8DEDF6-E360-472F-8041-41F6363E30CE")]
    [CySerializable(Version = 1)]
    internal class CyP4LnfeCell : CyHOBTOCell, ICyPkCgSpecialCell, ICyPkAnalogRoutingInfo, ICyPartitionPlacementInfo
    
	{
        #region Constructors

        protected CyP4LnfeCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Locate with CyP4CompDefLnfeCell.RawName ties this cell to the definition registered
        /// under that name, which MyCompDef later casts back.
        /// </summary>
        public CyP4LnfeCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyP4CompDefLnfeCell.RawName), name)
        {
        }


        #endregion

       #region Internals

        public CyP4CompDefLnfeCell MyCompDef
        {
            get
            {
                // Direct cast, which throws InvalidCastException if CompDef is some other
                // definition type.
                return (CyP4CompDefLnfeCell)this.CompDef;
            }
        }

        public CySignal Lb
        {
            get
            {
                return this.GetSignal(this.MyCompDef.Lb);
            }
        }

        public CySignal Le
        {
            get
            {
                return this.GetSignal(this.MyCompDef.Le);
            }
        }


        #region ICyPkAnalogRoutingInfo Members

        /// <summary>
        /// Only lb and le are added, both to outputs; lc is not gathered and inputs is left
        /// unchanged.
        /// </summary>
        public override void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            CyPkRoutingUtils.AddSignalToSet(outputs, this.Lb);
            CyPkRoutingUtils.AddSignalToSet(outputs, this.Le);
        }

        #endregion

        #region ICyPartitionPlacementInfo Members

        public bool ValidForPartitioning
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region ICyPkCgSpecialCell

        /// <summary>
        /// Each key is the hierarchical instance name, two underscores and the register name, for
        /// example inst__LNFE_CTRL; Dictionary.Add throws on a duplicate key, so an instance can
        /// add its entries only once per dictionary.
        /// </summary>
        public void GenerateHeader(Dictionary<string, string> cgDict)
        {
            string instName = CyRTLUtils.ConvertRTLNameToHierName(this.Name);

            // The as cast yields null when Chip is not a CyPkChip, and the next line would then
            // throw NullReferenceException.
            var chip = this.Carrier.Chip as CyPkChip;

            var passSECT = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName("PASS");

            string regName = "LNFE_CTRL";
            CyRegister lnfeCtrl = passSECT.GetRegisterByName(regName);
            cgDict.Add(instName+"__"+regName, lnfeCtrl.ShortDefineAddress);

            regName = "LNFE_SW";
            CyRegister lnfeSwCtrl = passSECT.GetRegisterByName(regName);
            cgDict.Add(instName + "__" + regName, lnfeSwCtrl.ShortDefineAddress);

        }

        #endregion
	}
    #endregion
}
