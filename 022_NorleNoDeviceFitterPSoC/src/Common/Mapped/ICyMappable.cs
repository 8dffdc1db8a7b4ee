/*
 * Small capability interfaces that mapped cells implement as needed. They cover partition
 * eligibility, analog mux and routing data, device viewer data, and code generation names and
 * output. They also cover clock and reset signals, Pm register and mask, smart I/O signals, UDB
 * content and Vref checks. Several gather methods fill sets the caller supplies rather than
 * returning new ones.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    interface ICyPartitionPlacementInfo
    {
        Boolean ValidForPartitioning { get; }
    }

    interface ICyPkAnalogMuxCell
    {
        CyName Name { get; }
        int MuxinWidth { get; }
        bool IsHardwareControl { get; }
        CyPropSet PropSet { get; }
        CyPkAmuxCell.SwitchType MuxSwitchType { get; }
        bool OnlyOneInputActive { get; }

        IEnumerable<CySignal> PassThrough(CyPort port);
    }

    interface ICyPkAnalogRoutingInfo
    {
        /// <summary>
        /// Fills the caller's two sets, inputs and outputs, with the analog signals that can be
        /// routed.
        /// </summary>
        void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs);
        Boolean IsValidForAnalogPlaceAndRoute { get; }
    }

    interface ICyPkCellDevViewerHelper
    {
        IEnumerable<String> UserCompNames { get; }
        Boolean IsValidForAnalogPlaceAndRoute { get; }
        Boolean FixedByUser { get; }
        CyName Name { get; }
    }

    // Things can have multiple RDL 
    // Things can have no trim dles
    // Things ( such as the IOs may have a single trim dle
    interface ICyPkCgCell
    {
        IEnumerable<string> RDLNames { get; }
        IEnumerable<String> TrimPrefixes { get; }
    }

    interface ICyPkCgSpecialCell
    {
        void GenerateHeader(Dictionary<string, string> cgDict);
    }

    interface ICyPkCgSpecialCodeCell : ICyPkCgSpecialCell
    {
        /// <summary>
        /// Each generated source is a string paired with a CyBuildItem.
        /// </summary>
        IEnumerable<Tuple<String, CyBuildItem>> GenerateSource();
    }

    interface ICyPkClkdItem
    {
        /// <summary>
        /// routeableOnly narrows the clock and reset signals gathered; the enable gatherer has no
        /// such flag.
        /// </summary>
        void GatherClockSignals(CySet<CySignal> inputs, Boolean routeableOnly);
        void GatherClockResetSignals(CySet<CySignal> inputs, Boolean routeableOnly);
        void GatherClockEnableSignal(CySet<CySignal> inputs);
    }

    interface ICyPkPmCell
    {
        int PmRegister();
        int PmMask();
    }

    interface ICyPkResetableCell
    {
        /// <summary>
        /// GetReset returns the signal and hands its polarity back through the out parameter;
        /// SetReset takes the same pair.
        /// </summary>
        CySignal GetReset(out CyPolarity pol);
        void SetReset(CySignal sig, CyPolarity pol);
    }

    interface ICyPkSmartIOCell
    {
        CyName Name { get; }
        CyPkLocation Location { get; set; }

        Boolean FixedByUser { get; set; }

        /// <summary>
        /// The four getters take an index i and return the signal at that position.
        /// </summary>
        CySignal GetDataIn(int i);
        CySignal GetDataOut(int i);
        CySignal GetGpioIn(int i);
        CySignal GetGpioOut(int i);
    }

    interface ICyPkUdbContent
    {
        CyBag<CySignal> RCInNeeded();

        Boolean ExtClkUsed { get; set; }

        CyEnableType EnableMode { get; set; }

        Boolean RoutedClockUsed { get; }

        /// <summary>
        /// The clock enable signal and its polarity are set separately, while GetClock returns the
        /// clock and its polarity together.
        /// </summary>
        CySignal ClkEnable { get; set; }

        CyPolarity ClkEnablePolarity { get; set; }

        CySignal GetClock(out CyPolarity clkPol);
    }

    interface ICyPkVrefTarget
    {
        /// <summary>
        /// Asks whether a Vref cell is meant for this target on the given port definition.
        /// </summary>
        Boolean IsIntendedTarget(CyPkVrefCell vref, CyPortDef portDef);
    }
    interface ICyPkVrefUser
    {
        Boolean HasRestrictedVref();

        Boolean IsValidForVref(CyPkFFBLocation location);
    }
}
