/*
 * Extends the base net with multiplexer data: per-arm node routes, per-arm dynamic switch lists,
 * arm names, the mux side, mux names and hardware-control and switching flags. The public
 * constructor passes the net name and static route to the base and stores every other value
 * unchanged. GetOuterSwitch and GetInnerSwitch read the first and second switch of one arm and
 * return its converted name, or "__open__" when that switch is absent.
 */
#region

using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    [CyTypeMapper]
    [DebuggerDisplay("{Name}")]
    [CySerializable]
    [Guid("E9FDE964-1E94-4f9a-9E8A-FC291FA58226")]
    internal class CyPkADVMuxNet : CyPkADVNet
    {
        public CyVector<CyVector<CyPkADVNode>> MuxedRoute { get; private set; }

        /// <summary>
        /// Indexed by arm id, as both switch getters read it: within an arm, element 0 is the outer
        /// switch and element 1 the inner switch.
        /// </summary>
        public CyVector<CyVector<CyPkADVNode>> DynamicSwitches { get; private set; }

        public List<string> ArmList { get; private set; }

        public CyAMuxSide Side { get; private set; }

        public string MuxName { get; private set; }

        public string MuxRtlName { get; private set; }

        public string GetOuterSwitch(int armId)
        {
            // Both checks are needed. With 3 arms, armId 3 fails the range check, and an arm with
            // an empty list fails the count check; either case yields "__open__".
            if (DynamicSwitches.Count > armId && DynamicSwitches[armId].Count > 0)
            {
                CyVector<CyPkADVNode> temp = DynamicSwitches[armId];
                return CyPkAnalogResultsDB.ConvertName(temp[0].Name);
            }
            return "__open__";
        }

        public string GetInnerSwitch(int armId)
        {
            // An arm with exactly one switch has an outer switch but no inner one, so this returns
            // "__open__" for it.
            if (DynamicSwitches.Count > armId && DynamicSwitches[armId].Count > 1)
            {
                CyVector<CyPkADVNode> temp = DynamicSwitches[armId];
                return CyPkAnalogResultsDB.ConvertName(temp[1].Name);
            }
            return "__open__";
        }

        public bool AtMostOne { get; private set; }
       
        public bool IsHwControl { get; private set; }

        public bool IsSingleSwitching { get; private set; }

        public CyPkADVMuxNet(string name, string muxName, CyVector<CyPkADVNode> staticRoute, CyVector<CyVector<CyPkADVNode>> muxedRoute,
        CyVector<CyVector<CyPkADVNode>> dynamicSwitches, List<string> armList, bool atMostOne,
        CyAMuxSide side, string rtlName, bool isHwControl, bool isSingleSwitching)
        : base(name, staticRoute)
        {
            MuxName = muxName;
            MuxedRoute = muxedRoute;
            AtMostOne = atMostOne;
            DynamicSwitches = dynamicSwitches;
            ArmList = armList;
            Side = side;
            MuxRtlName = rtlName;
            IsHwControl = isHwControl;
            IsSingleSwitching = isSingleSwitching;
        }

        /// <summary>
        /// Forwards only to the base archive constructor and assigns none of the mux properties
        /// here.
        /// </summary>
        protected CyPkADVMuxNet(CyArchiver ar)
            : base(ar)
        { }
    }
}
