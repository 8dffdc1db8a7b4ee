using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// This information is taken from the routing results database, muxDefs section.  There
    /// are 4 or more rows for every row in muxDefs, and four or more fields for every field.
    /// One set of 4 rows or 4 fields for each of the arms of the mux, plus additional ones
    /// to contain the root and guts info.  Row 1 contains the root, row 2 contains at least
    /// the guts, and additional columns occur depending on the number of arms.  
    /// Row 3 and the fields set in Row 3 contain the outer switches, and Row 4 and
    /// the fields in Row 4 contain the inner switches.
    /// 
    /// For the purpose of CyADVentMuxInfo, the pair (m_mouthName, m_gutsName) gets you to the root
    /// of the muxDef, plus to the root of the mux java2verilog module name.  ArmCount indicates
    /// the number of arms in the mux.  m_muxArmInfo gets you to the specific names that
    /// form the routing info for that arm.  The name level, Which arm is at which level, is in the same
    /// order as the net level is in within the "netDefs" section of the database.
    /// </summary>
    [CyTypeMapper]
    [Guid("B3D3B68E-2FF5-4444-B502-CA41FBC27F73")]
    [CySerializable(Version = 2)]
    class CyADVentMuxInfo
    {
        internal CyADVentMuxInfo(string mouth, string eye, string nose, string guts,
                                           string rtlName,
                                           bool isSingleSwitching, bool isStaticSwitching, bool isAtMostOne,
                                           bool isHwControl,
                                           int armCount)
        {
            m_mouthName          = mouth;
            m_eyeName            = eye;
            m_noseName           = nose;
            m_gutsName           = guts;
            RtlName              = rtlName;
            m_isSingleSwitching  = isSingleSwitching;
            m_isStaticSwitching  = isStaticSwitching;
            m_isAtMostOneSwitch  = isAtMostOne;
            m_isHWControl        = isHwControl;
            m_armCount           = armCount;
            m_muxArmInfo         = new CyVector<CyADVentMuxArmInfo>(m_armCount);
            Side                 = CyAMuxSide.NA;
        }

        /// <summary>
        /// Copies everything from src but gives every arm the same route, so each arm path starts
        /// as a copy of that one route rather than the arm's own path from src.
        /// </summary>
        internal CyADVentMuxInfo(CyADVentMuxInfo src, IEnumerable<CyADVentName> route)
        {
            m_mouthName         = src.m_mouthName;
            m_eyeName           = src.m_eyeName;
            m_noseName          = src.m_noseName;
            m_gutsName          = src.m_gutsName;
            m_isSingleSwitching = src.m_isSingleSwitching;
            m_isStaticSwitching = src.m_isStaticSwitching;
            m_isAtMostOneSwitch = src.m_isAtMostOneSwitch;
            m_isHWControl       = src.m_isHWControl;
            m_armCount          = src.m_armCount;
            m_muxArmInfo        = new CyVector<CyADVentMuxArmInfo>(m_armCount);
            for (int ii = 0; ii < m_armCount; ++ii)
            {
                CyADVentMuxArmInfo armInfo = new CyADVentMuxArmInfo(src.GetArmInfo(ii), route);
                m_muxArmInfo.Add(armInfo);
            }
            RtlName = src.RtlName;
            Side    = src.Side;
        }

        /// <summary>
        /// Builds the mux from a packer mux net. Eye and nose names are not known here and stay
        /// null, and static switching is left false.
        /// </summary>
        internal CyADVentMuxInfo(CyPkADVMuxNet muxNet)
        {
            m_eyeName           = null;
            m_noseName          = null;
            Side                = muxNet.Side;
            m_mouthName         = muxNet.Name;
            RtlName             = muxNet.MuxRtlName;
            m_gutsName          = CyPkAnalogResultsDB.GetMuxGutsName(muxNet.MuxName);
            m_isAtMostOneSwitch = muxNet.AtMostOne;
            m_isSingleSwitching = muxNet.IsSingleSwitching;
            m_armCount          = muxNet.ArmList.Count;
            m_isHWControl       = muxNet.IsHwControl;
            m_muxArmInfo        = new CyVector<CyADVentMuxArmInfo>(m_armCount);
            // Arm order follows muxNet.ArmList, so arm index ii means the same arm in the switch
            // lists and in MuxedRoute.
            for (int ii = 0; ii < muxNet.ArmList.Count; ++ii)
            {
                string outerSwitch = muxNet.GetOuterSwitch(ii);
                string innerSwitch = muxNet.GetInnerSwitch(ii);
                string netName     = muxNet.ArmList[ii];
                CyADVentMuxArmInfo armInfo = new CyADVentMuxArmInfo(netName, outerSwitch, innerSwitch);
                m_muxArmInfo.Add(armInfo);
            }

            // Must run after all arms are added, because it indexes m_muxArmInfo by arm number.
            GatherArmRoutes(muxNet);
        }

        protected CyADVentMuxInfo(CyArchiver ar)
        {
            CyDebug.SuppressUnused(ar);
        }

        [CyOnDeserializationFixup]
        public void fixup(CyInstanceDesc oldID, CyClassDesc oldCD)
        {
            CyDebug.SuppressUnused(oldID);

            uint version = oldCD.Version;
            // Only version 2 archives are accepted; anything else, older or newer, fails the load.
            if (version != 2)
            { throw new Exception("Unsupported version encountered."); }
        }

        bool IsOnPath(int armIndex, string name)
        {
            return m_muxArmInfo[armIndex].IsOnPath(name);
        }

        void AddToPath(int armIndex, CyADVentName advItem)
        {
            m_muxArmInfo[armIndex].AddToPath(advItem);
        }

        public string RtlName { get; private set;}
        public CyAMuxSide Side { get; private set;}
        public string MouthName { get { return m_mouthName; } }
        public string GutsName { get { return m_gutsName; } }
        public bool IsSingleSwitching { get { return m_isSingleSwitching; } }
        public bool IsStaticSwitching { get { return m_isStaticSwitching; } }
        public bool IsAtMostOneSwitch { get { return m_isAtMostOneSwitch; } }
        public int ArmCount { get { return m_armCount; } }
        public bool IsHardwareControl { get { return m_isHWControl; } }

        // This is the name of the mux instance, i.e. the RTL name with any
        // "_CYAMUXSIDE" suffix removed.
        public string InstName {
            get 
            {
                // RtlName must not be null here. Example: "amux1_CYAMUXSIDE_L" gives "amux1", and
                // a name without the suffix is returned unchanged.
                if (!RtlName.Contains("_CYAMUXSIDE"))
                {
                    return RtlName;
                }
                return RtlName.Substring(0, RtlName.IndexOf("_CYAMUXSIDE"));
            }
        }

        public CyADVentMuxArmInfo GetArmInfo(int armIndex)
        {
            return m_muxArmInfo[armIndex];
        }

        internal void AddArmInfo(CyADVentMuxArmInfo armInfo)
        {
            m_muxArmInfo.Add(armInfo);
        }

        internal void AddSwitchToPath(int armIndex, string advName)
        {
            // Skips names already on the arm's path, so an item appears only once per arm.
            if (! IsOnPath(armIndex, advName))
            {
                AddToPath(armIndex, new CyADVentName(advName, CyADVentNameType.Switch));
            }
        }

        internal void AddWireToPath(int armIndex, string advName)
        {
            if (! IsOnPath(armIndex, advName))
            {
                AddToPath(armIndex, new CyADVentName(advName, CyADVentNameType.Wire));
            }
        }

        private void GatherArmRoutes(CyPkADVMuxNet muxNet)
        {
            for (int armIndex = 0; armIndex < m_armCount; ++armIndex)
            {
                foreach (var node in muxNet.MuxedRoute[armIndex])
                {
                    // Only wire and switch nodes go onto the path. Any other node type is dropped.
                    if (node.Type == CyPkRtrNodeType.WIRE)
                    {
                        AddWireToPath(armIndex, CyPkAnalogResultsDB.ConvertName(node.Name));
                    }
                    else if (node.Type == CyPkRtrNodeType.SWITCH)
                    {
                        AddSwitchToPath(armIndex, CyPkAnalogResultsDB.ConvertName(node.Name));
                    }
                }
            }
        }

        public void Print(System.IO.TextWriter dst, string prefix)
        {
            dst.WriteLine("{0} Mouth: {1}", prefix, this.MouthName);
            dst.WriteLine("{0} Guts:  {1}", prefix, this.GutsName);
            dst.WriteLine("{0} IsSingleSwitching: {1}", prefix, this.IsSingleSwitching);
            dst.WriteLine("{0} IsStaticSwitching: {1}", prefix, this.IsStaticSwitching);
            dst.WriteLine("{0} IsAtMostOneSwitch: {1}", prefix, this.IsAtMostOneSwitch);
            for (int ii = 0; ii < this.ArmCount; ++ii)
            {
                GetArmInfo(ii).Print(dst, ii, prefix);
            }

        }

        private string m_mouthName;
        private string m_eyeName;
        private string m_noseName;
        private string m_gutsName;
        private bool m_isSingleSwitching;
        private bool m_isStaticSwitching;
        private bool m_isAtMostOneSwitch;
        private bool m_isHWControl;
        private int m_armCount;
        private CyVector<CyADVentMuxArmInfo> m_muxArmInfo;
    }
}
