/*
 * Bundles values passed between editor operations into small immutable holders, each setting its
 * readonly fields once in its constructor. CySwitchData differs from the others. Its two public
 * constructors chain into one private constructor, so the pin flag always matches whether a port
 * and index were supplied, and it copies the connected wire names into a list of its own.
 */
using System.Collections.Generic;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal class CyAdvOhmMeterInfo
    {
        public readonly CyInst Inst;
        public readonly CyOhmData StartData;

        public CyAdvOhmMeterInfo(CyInst inst, CyOhmData startData)
        {
            Inst = inst;
            StartData = startData;
        }
    }

    internal class CyAdvLockInfo
    {
        /// <summary>
        /// Both sequences keep the caller's collection reference as given, so later changes to that
        /// collection show through here.
        /// </summary>
        public readonly IEnumerable<string> RtlNames;
        public readonly IEnumerable<string> NetNames;
        public readonly bool DoLock;
        public readonly bool DoUltranetCleanup;

        public CyAdvLockInfo(IEnumerable<string> rtlNames, IEnumerable<string> netNames, bool doLock, bool doUltranetCleanup)
        {
            RtlNames = rtlNames;
            NetNames = netNames;
            DoLock = doLock;
            DoUltranetCleanup = doUltranetCleanup;
        }
    }

    internal class CyAdvRelocateInfo
    {
        public readonly string RtlName;
        public readonly CyPkFFBLocation Location;

        public CyAdvRelocateInfo(string rtlName, CyPkFFBLocation location)
        {
            RtlName = rtlName;
            Location = location;
        }
    }

    internal class CyAdvMuxArmInfo
    {
        internal readonly CyADVMuxInfo MuxInfo;
        internal readonly int Arm;

        internal CyAdvMuxArmInfo(CyADVMuxInfo muxInfo, int arm)
        {
            MuxInfo = muxInfo;
            Arm = arm;
        }
    }

    internal class CyAdvSwitchStateInfo
    {
        internal readonly string SwitchAdvName;
        internal readonly bool PerformOpen;

        internal CyAdvSwitchStateInfo(string switchAdvName, bool performOpen)
        {
            SwitchAdvName = switchAdvName;
            PerformOpen = performOpen;
        }
    }

    internal class CySwitchData
    {
        public readonly string AdvName;
        public readonly CyADVSwitchRegisterInfo RegInfo;
        public readonly IEnumerable<string> ConnectedWireAdvNames;
        public readonly bool IsPinSwitch;
        /// <summary>
        /// When IsPinSwitch is false these hold -1 and 0 from the non-pin constructor, so check
        /// IsPinSwitch before using them.
        /// </summary>
        public readonly int PinPort;
        public readonly byte PinIndex;

        /// <summary>
        /// Non-pin switch: passes false, -1 and 0 to the private constructor.
        /// </summary>
        public CySwitchData(string advName, CyADVSwitchRegisterInfo regInfo, IEnumerable<string> connectedWireAdvNames)
            : this(advName, regInfo, connectedWireAdvNames, false, -1, 0)
        {}

        /// <summary>
        /// Pin switch: sets IsPinSwitch to true with the given port and index. Callers cannot set
        /// the flag directly, because the full constructor is private.
        /// </summary>
        public CySwitchData(string advName, CyADVSwitchRegisterInfo regInfo, IEnumerable<string> connectedWireAdvNames, int pinPort, byte pinIndex)
            : this(advName, regInfo, connectedWireAdvNames, true, pinPort, pinIndex)
        {}

        private CySwitchData(string advName, CyADVSwitchRegisterInfo regInfo, IEnumerable<string> connectedWireAdvNames, bool isPinSwitch, int pinPort, byte pinIndex)
        {
            AdvName = advName;
            RegInfo = regInfo;
            // Copies the names into a new list by enumerating the sequence once, so later changes
            // to the caller's collection do not reach this object. A null argument throws
            // ArgumentNullException here.
            ConnectedWireAdvNames = new List<string>(connectedWireAdvNames);
            IsPinSwitch = isPinSwitch;
            PinPort = pinPort;
            PinIndex = pinIndex;
        }
    }

    internal class CySwitchBreakpointInfo
    {
        public readonly string SwitchAdvName;
        public readonly CyAutomation.CyAutoDbgSwitchBreakOnState SwitchOnState;

        public CySwitchBreakpointInfo(string switchAdvName, CyAutomation.CyAutoDbgSwitchBreakOnState switchOnState)
        {
            SwitchAdvName = switchAdvName;
            SwitchOnState = switchOnState;
        }
    }
}
