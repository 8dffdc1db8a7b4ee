using System;
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    //Used with CyVADFTests to organize the interface between the unit tests and the Analog Device Editor Control
    interface ICyUnitTestAnalogDeviceEditorControl
    {
        String GetAssociatedAdvNameFromKeyword(String keyword);
        Boolean IsWireProxy(String keyword);
        /// <summary>
        /// Same out-parameter layout as GetAdvInfo on ICyUnitTestAnalogDeviceEditor, so the three
        /// lists can be passed straight through.
        /// </summary>
        void GetWireAndSwitchNames(out List<CyADVentName> wireAndSwitchNames, out List<String> terminalConnections, out List<String> allAdvNames);
    }
}
