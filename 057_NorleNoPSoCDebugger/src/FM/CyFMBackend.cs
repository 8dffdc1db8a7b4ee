/*
 * ARM GDB backend for FM devices that pairs a new CyFMHardware with the stub executable name;
 * reading ResetVectorAddr throws NotSupportedException.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Debugger.GDB;
using NorleNo.Common.Transport;
using System;

namespace NorleNo.PSoC.Debugger.FM
{
    internal class CyFMBackend : CyArmGdbBackend
    {
        private const string EXE_STUB = "callelor.exe";

        public CyFMBackend()
            : base(new CyFMHardware(), EXE_STUB)
        {

        }

        protected override ulong ResetVectorAddr
        {
            get { throw new NotSupportedException(); }
        }

    }
}
