#region Using declarations

using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// CyPkLvdCell is a CyPkCell that represents a "Lvd" cell
    /// in cyloc.
    /// </summary>
    [CySerializable(Version=1)]
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("A3857DA9-1E9D-41da-BCF2-8400A4978467")]
    internal class CyPkLvdCell : CyPkFFBCell
    {
        #region Constructors
        
        /// <summary>
        /// Constructor used for building custom archives.
        /// </summary>
        /// <param name="ar">The archiver to use.</param>
        protected CyPkLvdCell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// Looks up the shared definition by RawName, so the definition must already be registered
        /// with the manager.
        /// </summary>
        public CyPkLvdCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefLvdCell.RawName), name)
        {
        }
        public static CyPkLvdCell Create(DralaLix d, CyName nm)
        {
            return new CyPkLvdCell(d, nm);
        }
        #endregion

        #region Definition Accessor

        public CyPkCompDefLvdCell MyCompDef
        {
            get { return (CyPkCompDefLvdCell)CompDef; }
        }

        #endregion

        #region Accessors
        /// <summary>
        /// Returns the LVD interrupt signal.
        /// </summary>
        public CySignal Interrupt
        {
            get { return GetSignal(MyCompDef.Interrupt); }
            set { SetSignal(value, MyCompDef.Interrupt); }
        }
        #endregion
    }
}
