/*
 * Holds routing information about the SAR mux for later lookups. One class gathers switch-node
 * sets, dependency maps and named signal nodes that callers fill in. It can also link a plus
 * switch and a minus switch as a differential pair. A second class records a plus/minus mux pair
 * and sets a flag when the minus mux has any input.
 */
using System.Collections.Generic;

using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
    internal class CyP4SarmuxSpecialNodes
    {
        // special nodes to make it easy to find
        public ISet<CyPkRtrSwitchNode> VPlusSwitches { get; private set; }
        public ISet<CyPkRtrSwitchNode> VNegSelSwitches { get; private set; }
        public ISet<CyPkRtrSwitchNode> VMinusSwitches { get; private set; }
        public ISet<CyPkRtrSwitchNode> AllVplusVminusSwitches { get; private set; }
        public ISet<CyPkRtrSwitchNode> SarMuxDirectSwitches { get; private set; }

        // additional measurement constraint definitions
        public Dictionary<CyPkRtrNode, List<CyPkRtrNode>> DependentNodes { get; private set; }
        public List<CyPkRtrEdge> ForbiddenDependentEdges { get; private set; }

        // Sarmux special signals
        public CyPkRtrNode SarmuxVMinus { get; set; }
        public CyPkRtrNode SarmuxVPlus { get; set; }
        public CyPkRtrNode SarmuxSarBus0 { get; set; }
        public CyPkRtrNode SarmuxSarBus1 { get; set; }
        public CyPkRtrNode VssaKelvin { get; set; }
        
        /// <summary>
        /// Creates an empty collection for every set, map and list property. The five signal-node
        /// properties are left null until a caller assigns them.
        /// </summary>
        public CyP4SarmuxSpecialNodes()
        {
            VPlusSwitches = new HashSet<CyPkRtrSwitchNode>();
            VNegSelSwitches = new HashSet<CyPkRtrSwitchNode>();
            VMinusSwitches = new HashSet<CyPkRtrSwitchNode>();
            DependentNodes = new Dictionary<CyPkRtrNode, List<CyPkRtrNode>>();
            AllVplusVminusSwitches = new HashSet<CyPkRtrSwitchNode>();
            SarMuxDirectSwitches = new HashSet<CyPkRtrSwitchNode>();
            ForbiddenDependentEdges = new List<CyPkRtrEdge>();
        }

        /// <summary>
        /// Links the two switches both ways through their SarInfo, so either one can find its
        /// partner. Any earlier pairing on either switch is overwritten.
        /// </summary>
        public void AssocVPlusWithVMinus(CyPkRtrSwitchNode vplus, CyPkRtrSwitchNode vminus)
        {
            vplus.SarInfo.PairedDifferentialSwitch = vminus;
            vminus.SarInfo.PairedDifferentialSwitch = vplus;
        }
    }

    internal class CyP4SarmuxMinusInfo
    {
        /// <summary>
        /// Stays false unless the constructor finds an input on the minus mux.
        /// </summary>
        public readonly bool HasDifferentialInputs;
        public readonly CyP4RtrSarMuxNet PlusMux;
        public readonly CyP4RtrSarMuxNet MinusMux;
        public readonly IList<CyPkRtrNet> CommonVNeg;

        public CyP4SarmuxMinusInfo(CyP4RtrSarMuxNet plusOut, CyP4RtrSarMuxNet minusOut, IList<CyPkRtrNet> commonVNeg)
        {
            PlusMux = plusOut;
            MinusMux = minusOut;
            CommonVNeg = commonVNeg;

            // NOTE: the approach taken here is not complete and does not catch all
            // p_mux inputs that are set to vss effectively via n_mux
            for (int i = 0; i < minusOut.NumMuxInputs; i++)
            {
                // Any non-null input among the minus mux's first NumMuxInputs positions sets the
                // flag and ends the scan. With no such input the flag keeps its default of false.
                if (minusOut.GetMuxInput(i) != null)
                {
                    HasDifferentialInputs = true;
                    return;
                }
            }
        }
    }
}
