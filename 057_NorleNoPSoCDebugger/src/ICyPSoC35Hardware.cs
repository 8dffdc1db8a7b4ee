using System;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Common;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Transport;

namespace NorleNo.PSoC.Debugger
{
    /// <summary>
    /// PSoC 3/5 hardware view: ARM hardware plus device registers and address conversion.
    /// </summary>
    public interface ICyPSoC35Hardware : ICyArmHardware, ICyDeviceHardware, ICyAddressConverter
    {
         /// <summary>
         /// Gets the Debug Enabled Register of the device
         /// </summary>
         CyRegister DebugEnabledRegister { get; }
         
         /// <summary>
         /// Gets the Cord Enable bytes (flash enabled bytes) of the device
         /// </summary>
         Byte[] CordEnable { get; }

        /// <summary>
        /// Gets the Power Mode Control Register of the device
        /// </summary>
        ICyPowerModeControlRegister PowerModeControlRegister { get; }
    }
}
