/*
 * Defines a fixed-function component with one output port, tfault_dsi, and the cell type that
 * instantiates it. The cell constructor finds the definition by RawName in the design's
 * component-definition manager, so the definition must be registered there before any cell is
 * created. MyCompDef casts the cell's generic CompDef back to this definition, and the TFault
 * property uses the definition's port handle to read or bind the signal on that port.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CySerializable(Version = 1)]
    [Guid("A8DCFBBC-8782-497c-9A4F-3B78636303C3")]
    [CyTypeMapper]
    internal class CyPkCompDefTFaultCell : CyPkFFBCompDef
    {
        public const string RawName = "tfaultcell";

        #region Public Members

        /// <summary>
        /// Port handle created once in the constructor; cells use it as the key when reading or
        /// binding their tfault signal.
        /// </summary>
        public readonly CyPortDef TFault;

        #endregion

        #region Constructors

        public CyPkCompDefTFaultCell(DralaLix d) :
            base(d, RawName, CyPkFFBLocation.FFBType.tFaultcell)
        {
            // Make the ports
            TFault = AddPortDef("tfault_dsi", CyDirection.OUTPUT, CySignalType.STD);
        }

        #endregion

        #region Serialization Routines

        [Obsolete, CySerializationCtorWorkAround]
        protected CyPkCompDefTFaultCell(CyArchiver ar) : base(ar) { }

        #endregion
    }

    [CySerializable(Version = 1)]
    [Guid("50157DA7-3E87-4df4-9ADC-286BD192F337")]
    [CyTypeMapper]
    class CyPkTFaultCell : CyPkFFBCell
    {
        #region Constructors

        public CyPkTFaultCell(DralaLix design, CyName name) :
            base(design, design.CompDefMgr.Locate(CyPkCompDefTFaultCell.RawName), name) { }

        #endregion
        #region Serialization Routines

        [Obsolete, CySerializationCtorWorkAround]
        protected CyPkTFaultCell(CyArchiver ar) : base(ar) { }

        #endregion
        #region Factories

        public static CyPkTFaultCell Create(DralaLix d, CyName nm)
        {
            return new CyPkTFaultCell(d, nm);
        }

        #endregion

        #region Public Members

        public CyPkCompDefTFaultCell MyCompDef
        {
            get { return (CyPkCompDefTFaultCell)CompDef; }
        }

        public CySignal TFault
        {
            get { return GetSignal(MyCompDef.TFault); }
            set { SetSignal(value, MyCompDef.TFault); }
        }
        #endregion
    }
}
