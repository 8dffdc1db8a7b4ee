/*
 * Block element shape for an I/O pin that records its logical pin, physical pin and port numbers.
 */
using System.Drawing;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    class CyDvPinShape : CyDvBlockElementShape<CyPkIOBox>
    {
        public int PinNumber { get; set; }
        public int PhysicalPinNumber { get; private set; }
        public int PortNumber { get; private set; }

        public CyDvPinShape(string name, int port, int pinNumber, int physicalPinNumber, int jacks, CyPinLocation loc, RectangleF bounds)
            : base(name, loc, jacks, bounds)
        {
            PinNumber = pinNumber;
            PhysicalPinNumber = physicalPinNumber;
            PortNumber = port;

            // A negative port marks the shape as used at construction and refreshes its display
            // style immediately, so it starts without the unused-pin look.
            if (PortNumber < 0)
            {

                //if already used, do not need to draw as unused pin
                IsUsed = true;
                UpdateDisplayStyleForUsage();
            }
        }
    }
}
