// Written from its callers (the FM clock model, its editors and the code generator): the IDs of the FM
// system clocks, each the GUID its clock is stored under.
namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal static class CyFmClocks
    {
        public const string ClockCLKLC = CyFMClockInfoCLKLC.GUID;
        public const string ClockCLKMO = CyFMClockInfoCLKMO.GUID;
        public const string ClockCLKHC = CyFMClockInfoCLKHC.GUID;
        public const string ClockCLKSO = CyFMClockInfoCLKSO.GUID;
        public const string ClockCLKPLL = CyFMClockInfoCLKPLL.GUID;
        public const string ClockCLKMASTER = CyFMClockInfoCLKMaster.GUID;
        public const string ClockCLKBASE = CyFMClockInfoCLKBase.GUID;
        public const string ClockCLKAPB0 = CyFMClockInfoCLKAPB0.GUID;
        public const string ClockCLKAPB1 = CyFMClockInfoCLKAPB1.GUID;
        public const string ClockCLKSWDOGCLK = CyFMClockInfoCLKSWDOGCLK.GUID;
        public const string ClockFRCK = CyFMClockInfoFRCK.GUID;
    }
}
