/*
 * Maps an MCWDT instance to a cell bound to the "MCWDT" comp def and picks the register block name
 * for the location where the cell is placed.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CyTypeMapper]
    [CySerializable]
 [Guid("F51EE260-DB16-57D6-AB94-3114DBB188BB")]
    class CyMxS40McwdtV1_0Cell : CyMxS40Cell
    {
        protected CyMxS40McwdtV1_0Cell(CyArchiver ar) : base(ar) { }

        public CyMxS40McwdtV1_0Cell(DralaLix design, CyName name) : base(design, (design.CompDefMgr).Locate("MCWDT"), name) { }

        public CyCompDefMxS40McwdtV1_0 MyCompDef
        {
            get { return(CyCompDefMxS40McwdtV1_0) CompDef; }
        }

        /// <summary>
        /// Uses the bare block-type name if the device register map has an element by that name;
        /// otherwise it appends "_STRUCT" and the block id. For a type named X at id 1 with no X
        /// element, the result is "X_STRUCT1".
        /// </summary>
        protected override string GetRegisterBlockName()
        {
            // Assumes the cell is placed on a fixed-function block location; any other location
            // type makes the cast throw.
            var loc = (CyPkFFBLocation) Location;

            string baseName = loc.BlkType.ToString();
            // Invariant culture keeps the id digits independent of the machine's locale.
            string idStr = loc.BlkId.ToString(CultureInfo.InvariantCulture);
            return DB.MappedDesign.Chip.DeviceNode.RegisterMap.GetElementByFullName(baseName) != null
                       ? baseName
                       : baseName + "_STRUCT" + idStr;
        }
    }
}
