/*
 * Flags for the ECO dialog, and a clock query interface that extends ICyClockInfoQuery. The
 * interface adds checks on whether a clock may serve as a local, design-wide or phase-align
 * source, how it is derived, and its divider settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    /// <summary>
    /// Flags lets values combine with bitwise OR; None is 0, meaning no flags set, and ShowC0 is
    /// bit 0.
    /// </summary>
    [Flags]
    enum CyEcoDialogFlags
    {
        None  =  0x0,
        ShowC0 = 0x1
    }

    /// <summary>
    /// Also comparable against any ICyClockInfoQuery, so such queries can be sorted by CompareTo.
    /// </summary>
    public interface ICyHobtoClockInfoQuery : ICyClockInfoQuery, System.IComparable<ICyClockInfoQuery>
    {
        Boolean RequiresSolving { get; }
        Boolean IsValidNewDividedLocalClkSrc { get; }
        Boolean IsValidExistingLocalClkSrc { get; }

        Boolean IsValidNewDividedDesignWideClkSrc { get; }
        Boolean IsValidExistingDesignWideClkSrc { get; }

        Boolean IsValidPhaseAlignClkSrc { get; }

        /// <summary>How the clock is derived (its kind of source), and whether it starts running at reset.</summary>
        NorleNo.Common.Db.GarreTec.CyClockDeriveType DeriveType { get; }
        Boolean StartOnReset { get; }

        Int32 NumDividersUsed { get; }
        IEnumerable<UInt32> Dividers { get; }
        Boolean FractDividerInUse { get; }
        UInt32 FractDividerNumerator { get; }
        UInt32 FractDividerDenominator { get; }
    }
}
