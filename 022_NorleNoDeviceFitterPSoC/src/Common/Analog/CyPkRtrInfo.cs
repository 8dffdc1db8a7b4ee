/*
 * Holds collections of CyPkRtrNode: a CyFibonacciHeap named WaveFront, the sets Visited, Reached
 * and LockedPath, and Solutions as a list of node lists. The constructor creates only WaveFront
 * and Visited, so Init must run before the other three are read.
 */
using System.Collections.Generic;

using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    internal class CyPkRtrInfo
    {
        #region Properties

        internal CyFibonacciHeap<CyPkRtrNode> WaveFront { get; private set; }

        internal HashSet<CyPkRtrNode> Visited { get; private set; }

        internal HashSet<CyPkRtrNode> Reached { get; private set; }

        internal HashSet<CyPkRtrNode> LockedPath { get; private set; }

        internal List<List<CyPkRtrNode>> Solutions { get; private set; }

        #endregion

        #region Constructors

        internal CyPkRtrInfo()
        {
            WaveFront = new CyFibonacciHeap<CyPkRtrNode>();
            Visited = new HashSet<CyPkRtrNode>();
        }

        #endregion

        #region Methods

        internal void Init()
        {
            WaveFront.Clear();
            Visited.Clear();
            // WaveFront and Visited are cleared in place, while these three are replaced, so
            // references kept from an earlier run retain their old contents.
            Reached = new HashSet<CyPkRtrNode>();
            LockedPath = new HashSet<CyPkRtrNode>();
            Solutions = new List<List<CyPkRtrNode>>();
        }

        #endregion
    }
}
