/*
 * Read-only view of an I/O cell's settings. It covers name and port, voltage trip, slew and drive
 * mode, and input, output and OE use. It also covers interrupts, SIO options including pairing,
 * I/O voltage, required capabilities and power-on state.
 */
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins
{
    interface ICyPkIOCell
    {
        string Name { get; }
        CyPkIOCell.VTripSetting VTrip { get; }

        string LogicalPortName { get; }
        bool GeneratesInterrupt { get; }

        bool IsOutputUsed { get; }
        bool IsInputUsed { get; }
        bool UsesOE { get; }
        CyPkIOCell.SlewSetting Slew { get; }
        CyPkIOCell.DriveModes DriveMode { get; }

        /// <summary>
        /// The Sio settings below sit alongside IsSIO, which tells whether the cell is an SIO.
        /// </summary>
        bool IsSIO { get; }
        CyPkIOCell.SioInputBuffer SioInputBuf { get; }
        CyPkIOCell.SioRefSel SioRefSelSetting { get; }
        CyPkIOCell.SioVtrip SioVtripSetting { get; }

        CyPkIOCell.SioHiFreq SioHiFreqSetting { get; }
        CyPkIOCell.SioHysteresis SioHystSetting { get; }
        bool IsPairedSIO { get; }
        int SIOPairIdx { get; }
        bool HasRoutedVref { get; }

        float IOVoltage { get; }

        CyIOCapability RequiredCapabilities { get; }
        CyPkIOCell.PORModes PORState { get; }
    }
}
