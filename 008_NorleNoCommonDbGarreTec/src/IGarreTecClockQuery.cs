/*
 * Read-only queries about clocks, most keyed by a string clkID; ClockIDs, SynthWithMasterClkName
 * and the two GetDefault… methods take none. IsKnownClockID can check an ID before the other
 * lookups, which report scope, derive type, placement, domain tests, actual and desired period and
 * frequency, divider, accuracy, errors and source clock.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IGarreTecClockQuery
    {
        IEnumerable<CyDocLoc> CreateDocLoc(string clkID);
        IEnumerable<string> ClockIDs { get; }
        bool IsKnownClockID(string clkID);

        bool GetClockEnabled(string clkID);
        bool IsValidNewLocalReference(string clkID);
        bool IsValidExistingLocalReference(string clkID);
        bool IsValidPhaseAlignReference(string clkID);

        string GetClockDisplayName(string clkID);
        CyClockScope GetClockScope(string clkID);
        CyClockDeriveType GetClockDeriveType(string clkID);
        bool IsClockDigital(string clkID);
        bool IsClockAnalog(string clkID);
        bool IsClockFF(string clkID);

        double GetClockActualPeriod(string clkID);
        string GetClockAPIName(string clkID);
        string GetDefaultExistingClkID();
        string GetDefaultPhaseAlignClkID();
        CyFrequency GetClockActualFreq(string clkID);
        /// <summary>
        /// This overload returns the frequency through out parameters, a double and a byte unit,
        /// with a bool result; C# requires both outs to be assigned even when it returns false.
        /// </summary>
        bool GetClockActualFreq(string clkID, out double freq, out byte unit);
        uint GetClockDivider(string clkID);
        /// <summary>
        /// Accuracy comes as two separate percentages, one plus and one minus.
        /// </summary>
        double GetClockPlusAccuracyPercent(string clkID);
        double GetClockMinusAccuracyPercent(string clkID);

        double GetClockDesiredPeriod(string clkID);
        CyFrequency GetClockDesiredFreq(string clkID);
        CyClockPlacement GetDesiredClockPlacement(string clkID);
        bool GetStartedOnReset(string clkID);

        CyErr GetClockError(string clkID);
        bool GetClockSyncWithMasterClk(string clkID);
        string SynthWithMasterClkName { get; }

        /// <summary>
        /// HasSourceClockID can test an ID before GetSourceClockId fetches the source.
        /// </summary>
        bool HasSourceClockID(string clkID);
        string GetSourceClockId(string clkID);
    }
}
