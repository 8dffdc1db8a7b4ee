using System;
using System.Collections.Generic;
using System.ComponentModel;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Common.Base;
using System.Windows.Forms;
using NorleNo.Common.GdeGfxlib;


namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    //Used with CyVADFTests to organize the interface between the unit tests and the Analog Device Editor
    interface ICyUnitTestAnalogDeviceEditor
    {
        void InitializeControl();

        /// <summary>
        /// All three lists are out parameters and must be assigned before return; the first holds
        /// CyADVentName values and the other two hold strings.
        /// </summary>
        void GetAdvInfo(
            out List<CyADVentName> wireAndSwitchNames,
            out List<String> terminalConnections,
            out List<String> allAdvNames
            );
    }
}
