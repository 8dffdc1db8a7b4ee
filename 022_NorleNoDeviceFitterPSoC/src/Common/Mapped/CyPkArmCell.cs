using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// Processor cell whose NMI output can be routed like an interrupt, with its own priority and
    /// trigger type.
    /// </summary>
    [Guid("55837034-EE5E-44DD-81C8-94571F721E8A")]
    [CyTypeMapper]
    [CySerializable(Version=1U)]
    internal class CyPkArmCell : CyPkFFBCell, ICyPkCgSpecialCell
    {
        public readonly int NmiPriority;
        public readonly CyPkInterruptCell.InterruptType IntType;

        public CyPkArmCell(DralaLix design, CyName name, int priority, CyPkInterruptCell.InterruptType type) : base(design, design.CompDefMgr.Locate("armcell"), name)
        {
            NmiPriority = priority;
            IntType = type;
        }

        /// <summary>
        /// Used to support data deserialization.
        /// </summary>
        /// <param name="ar"></param>
        protected CyPkArmCell(CyArchiver ar) : base(ar) { }

        public CyPkCompDefArmCell MyCompDef
        {
            get
            {
                return (CyPkCompDefArmCell)CompDef;
            }
        }

        public CySignal Nmi
        {
            get
            {
                return GetSignal(MyCompDef.Nmi);
            }
            set
            {
                SetSignal(value, MyCompDef.Nmi);
            }
        }

        #region ICyPkCgSpecialCell

        // Called from the code generator.
        public void GenerateHeader(Dictionary<string /* macroName */, string /* macroDef */> cgDict)
        {

            string name = CyRTLUtils.ConvertRTLNameToHierName(Name);
            // this define is used to offset the ISR range by the given value.  This parameterizes the ISR vector starting point
            // but it doesn't adjust any of the fixed addresses for the interrupts in the system.
            cgDict.Add(name + "__INTC_NUMBER", "-CYINT_IRQ_BASE");
        }

        #endregion
    }
}
