// Written from its callers (part 022's clock editors and the PSoC 3/5 clock automation): what the design-wide
// clock dialog gives the clock model when the user adds or changes a design-wide clock.
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>
    /// A design-wide clock as the user set it: automatic (a wanted frequency within a tolerance) or from a source
    /// clock, by a wanted frequency (UseFreq) or a divider (whole or fractional), and the clock it aligns its phase to.
    /// An existing clock (IsNewClk false) keeps only its source and synchronization.
    /// </summary>
    public class DralaLixWideClockEditorResultInfo
    {
        public DralaLixWideClockEditorResultInfo(string clkID, string clkName, CyFrequency clkFreq,
            double plusTolerance, double minusTolerance, bool checkTolerance, bool isAuto, bool syncWithMaster,
            bool useFreq, string srcID, string srcName, uint divider, bool useFractDivider,
            uint fractDividerNumerator, uint fractDividerDenominator, bool startOnReset,
            string phaseAlignClkID, string phaseAlignClkName, bool isNewClk)
        {
            ClkID = clkID;
            ClkName = clkName;
            ClkFreq = clkFreq;
            PlusTolerance = plusTolerance;
            MinusTolerance = minusTolerance;
            CheckTolerance = checkTolerance;
            IsAuto = isAuto;
            SyncWithMaster = syncWithMaster;
            UseFreq = useFreq;
            SrcID = srcID;
            SrcName = srcName;
            Divider = divider;
            UseFractDivider = useFractDivider;
            FractDividerNumerator = fractDividerNumerator;
            FractDividerDenominator = fractDividerDenominator;
            StartOnReset = startOnReset;
            PhaseAlignClkID = phaseAlignClkID;
            PhaseAlignClkName = phaseAlignClkName;
            IsNewClk = isNewClk;
        }

        public string ClkID { get; private set; }
        public string ClkName { get; private set; }
        public CyFrequency ClkFreq { get; private set; }
        public double PlusTolerance { get; private set; }
        public double MinusTolerance { get; private set; }
        public bool CheckTolerance { get; private set; }
        public bool IsAuto { get; private set; }
        public bool SyncWithMaster { get; private set; }
        public bool UseFreq { get; private set; }
        public string SrcID { get; private set; }
        public string SrcName { get; private set; }
        public uint Divider { get; private set; }
        public bool UseFractDivider { get; private set; }
        public uint FractDividerNumerator { get; private set; }
        public uint FractDividerDenominator { get; private set; }
        public bool StartOnReset { get; private set; }
        public string PhaseAlignClkID { get; private set; }
        public string PhaseAlignClkName { get; private set; }
        public bool IsNewClk { get; private set; }
    }
}
