/*
 * Declares the enumerations the tuner uses for trace continuity, graph series kinds, tree view
 * mode, write requests and validation progress.
 */
using NorleNo.Extensions.Common;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public enum CyETracingMode : int
    {
        Continuous,
        Discontinuous
    }

    public enum CySeriesKind : int
    {
        /// <summary>
        /// Explicit values 0 to 3 fix each series kind's integer form.
        /// </summary>
        Raw = 0,
        Baseline = 1,
        Signal = 2,
        On_Off = 3
    }

    public enum CyTreeViewMode : int
    {
        Graphing = 0,
        Logging = 1
    }

    public enum CyMakeWrite : int
    {
        None = 0,
        One_Sensor,
        TMG_Properties,
        Write_All_Sensors,
        Suspend
    }

    internal enum CyValidationStage : int
    {
        stoped = 0,
        preWaiting,
        scanning,
        postWaiting
    }
}
