/*
 * Represents an analog location cell that carries a location guid and name, a constraint type and
 * an exclusive-use flag, all given at construction. The cell counts as a reserve when its connect
 * signal is null and as a constraint otherwise, so those two properties always disagree and follow
 * the signal as it is assigned. Only the NetConstraint type makes the cell always static at
 * construction, though IsAlwaysStatic stays writable afterwards.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("E1A0D983-AB53-47db-9DE6-4954659EEC83")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 1)]
    internal class CyPkAnalogLocationCell : CyPkCell
    {
        /// <summary>
        /// Field initializers run for both constructors, so as far as these constructors go, a cell
        /// built from an archive starts with empty guid and name strings, Legacy as its constraint
        /// type and no exclusive use.
        /// </summary>
        private string m_guid = string.Empty;
        private string m_name = string.Empty;
        private CyPkAnalogLocationCell.ConstraintType m_constraintType;
        private bool m_isExclusiveUse;
        /// <summary>
        /// The numeric values are explicit; Legacy is 0 and so is the value of an unset field of
        /// this type.
        /// </summary>
        [Guid("089ED6A0-2EA8-4d7f-882D-E4D2C1B74596")]
        [CyTypeMapperAttribute]
        public enum ConstraintType
        {
            Legacy = 0,
            NetConstraint = 1,
            MuxConstraint = 2
        }
        protected CyPkAnalogLocationCell(CyArchiver ar)
            : base(ar)
        {
        }
        public CyPkAnalogLocationCell(DralaLix design, CyName name, string guid, string locName, CyPkAnalogLocationCell.ConstraintType constraintType, bool exclusiveUse)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefAnalogLocationCell.RawName), name)
        {
            this.m_guid = guid;
            this.m_name = locName;
            // Taken from the argument, so a NetConstraint cell starts as always static and Legacy
            // or MuxConstraint cells start as not.
            this.IsAlwaysStatic = (constraintType == CyPkAnalogLocationCell.ConstraintType.NetConstraint);
            this.m_constraintType = constraintType;
            this.m_isExclusiveUse = exclusiveUse;
        }
        public CyPkCompDefAnalogLocationCell MyCompDef
        {
            get
            {
                return (CyPkCompDefAnalogLocationCell)this.CompDef;
            }
        }
        public string Guid
        {
            get
            {
                return this.m_guid;
            }
        }
        public string LocationName
        {
            get
            {
                return this.m_name;
            }
        }
        public bool IsAnalogReserve
        {
            get
            {
                // Tied to the signal on the connect port: assigning a non-null signal through
                // Connect turns a reserve into a constraint.
                return this.Connect == null;
            }
        }
        public bool IsAnalogConstraint
        {
            get
            {
                return this.Connect != null;
            }
        }
        public bool IsAlwaysStatic
        {
            get;
            set;
        }
        public bool IsMuxConstraint
        {
            get
            {
                return this.m_constraintType == CyPkAnalogLocationCell.ConstraintType.MuxConstraint;
            }
        }
        public bool IsLegacy
        {
            get
            {
                return this.m_constraintType == CyPkAnalogLocationCell.ConstraintType.Legacy;
            }
        }
        public bool IsExclusiveUse
        {
            get
            {
                return this.m_isExclusiveUse;
            }
        }
        public CySignal Connect
        {
            get
            {
                return base.GetSignal(this.MyCompDef.Connect);
            }
            set
            {
                base.SetSignal(value, this.MyCompDef.Connect);
            }
        }
        public override bool IsVeraAnalogControl
        {
            get
            {
                return true;
            }
        }
    }
}
