/*
 * Holds one hypergraph edge's routing state: a wire cost, a history cost, an optional override
 * cost, a use count, a route id, validity reasons and per-search flags. Cost(phase) combines these
 * values: the initial phases use the wire cost alone, and the improve phases scale wire plus
 * history by present sharing. The use count lives on the edge itself unless MuxNode is set. In
 * that case it is read and written through BirthParent, so every edge with that parent shares one
 * count. ClearRouteInfo resets per-route data, and Clean resets search flags and undoes a GPIO
 * wire-cost bump.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Parasitics;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common;
using System.Diagnostics;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    [DebuggerDisplay("Edge={Name} Use={UseCount} Wire$={WireCost} Hist$={HistoryCost} RouteId={RouteId}")]
    internal class CyVeraEdgeData : CyHyperGraph<CyVeraNodeData, CyVeraEdgeData>.PrintData
    {
        /// <summary>
        /// Clean subtracts this amount from WireCost only when IsGPIOWireCostBumped is set, so any
        /// code that adds it must also set that flag, or WireCost will not be restored.
        /// </summary>
        public const double BUMPUPHIGHCOST = 1000.0; // 1000 ohms aka 1k

        string m_name;  // immutable
        string m_ADVentName;
        CyAspNodeData m_birthParent = null;
        double m_wireCost = 0;
        double m_historyCost = 0;
        /// <summary>
        /// A negative value means no override. Any value of zero or more replaces the whole
        /// phase-based result of Cost.
        /// </summary>
        double m_overrideCost = -1;
        private CyAspEdgeData m_parent;
        private CyHGraphNode<CyAspNodeData, CyAspEdgeData> m_muxNode;

        private CyVeraNotValidForRouteReason m_notValidForRouteReason = CyVeraNotValidForRouteReason.None;
        bool m_isConsumedPlace = false;
        /// <summary>
        /// Used only while MuxNode is null. Otherwise UseCount goes through BirthParent and this
        /// field is ignored.
        /// </summary>
        protected int m_pvt_useCount = 0;
        private int m_routeId = 0;
        private bool m_isGathered = false;
        private bool m_isVisited = false;
        private bool m_isGPIOWireCostBumped = false;
        private bool m_GPIOWire = false;

        public CyVeraEdgeData(string name, CyAspEdgeData parent)
        {
            m_name = name;
            m_parent = parent;
            m_muxNode = null;
            m_overrideCost = - 1;
            IsAdvancedVirtual = false;  // initial and default value
            m_isGPIOWireCostBumped = false;
            m_GPIOWire = false;
        }
        public string Info()
        {
            return string.Format("WireCost={0} HistoryCost={1} UseCount={2} RouteId={3}", WireCost, HistoryCost, UseCount, RouteId);
        }


        public string Name
        {
            get { return (m_name); }
        }
        public bool IsGPIOWireCostBumped
        {
            get { return (m_isGPIOWireCostBumped); }
            set { m_isGPIOWireCostBumped = value; }
        }
        public bool GPIOWire
        {
            get { return (m_GPIOWire); }
            set { m_GPIOWire = value; }
        }
        public string ADVentName
        {
            get { return (m_ADVentName); }
            set { m_ADVentName = value; }
        }
        public bool IsADVentOpen
        {
            get { return (CyADVentName.IsOpen(ADVentName)); }
        }
        public bool IsADVentBogus
        {
            get { return (CyADVentName.IsBogus(ADVentName)); }
        }
        public bool IsADVentCanon
        {
            get { return (CyADVentName.IsCanon(ADVentName)); }
        }
        public CyAspNodeData BirthParent
        {
            get { return (m_birthParent); }
            set { m_birthParent = value; }
        }
        public bool IsWithApiAble
        {
            get { return (BirthParent != null); }   // were talking about API'able anchors - CyVeraMgr.VirtualDataNodeMarch - here
        }
        public double WireCost
        {
            get { return (m_wireCost); }
            set { m_wireCost = value; }
        }
        public double HistoryCost
        {
            get { return (m_historyCost); }
            set { m_historyCost = value; }
        }
        public double OverrideCost
        {
            get { return (m_overrideCost); }
            set { m_overrideCost = value; }
        }
        /// <summary>
        /// Returns useCount minus one. A use count of 3 adds 2 to history, a count of 1 adds 0, and
        /// a count of 0 adds -1, which lowers the history.
        /// </summary>
        static private double RouterHistoryCostIncrement(int useCount)
        {
            int uses = useCount - 1;
            double hist = uses;
            return (hist);
        }


        /// <summary>
        /// This multiplier is useCount plus one. An unused edge costs 1x its base, one that is
        /// already used once costs 2x, and one used twice costs 3x.
        /// </summary>
        static private double RouterPresentSharing(int useCount)
        {
            double share = useCount + 1;
            return (share);
        }
        /// <summary>
        /// Only ROUTER_IMPROVE grows the history. Every other phase leaves HistoryCost unchanged.
        /// </summary>
        public void UpdateHistoryCost(CyVeraPhase phase)
        {
            switch (phase)
            {
                case CyVeraPhase.ROUTER_IMPROVE:
                    HistoryCost += RouterHistoryCostIncrement(UseCount);
                    break;
            }
        }
        public CyAspEdgeData AspEdgeData
        {
            get { return (m_parent); }
        }
        public CyAspEdgeData Parent
        {
            get { return(m_parent); }
        }
        public CyHGraphNode<CyAspNodeData, CyAspEdgeData> MuxNode
        {
            get { return (m_muxNode); }
            set { m_muxNode = value; }
        }

        public bool IsPassThruStub
        {
            get { return (Parent != null && Parent.IsPassThruStub); }
        }
        public bool IsValidForRoute
        {
            get { return (m_notValidForRouteReason == CyVeraNotValidForRouteReason.None); }
        }
        public bool IsNotValidForRoute
        {
            get { return (!IsValidForRoute); }
        }
        public CyVeraNotValidForRouteReason NotValidForRouteReason
        {
            get { return(m_notValidForRouteReason); }
        }
        public bool IsConsumedPlace
        {
            get { return(m_isConsumedPlace); }
            set { m_isConsumedPlace = value; }
        }
        /// <summary>
        /// Reasons build up by bitwise OR, so several can be set together. Passing None clears
        /// every reason at once, not just one.
        /// </summary>
        public void SetIsNotValidForRoute(CyVeraNotValidForRouteReason reason)
        {
            if (reason == CyVeraNotValidForRouteReason.None)
            {
                m_notValidForRouteReason = CyVeraNotValidForRouteReason.None;
            }
            else
            {
                m_notValidForRouteReason |= reason;
            }
        }
        public bool IsAtMostOne
        {
            get { return(MuxNode != null); }
        }
        public double UseCountFactor
        {
            // A mux edge gets its mux node's AtMostOne edge count. Any other edge gets a factor of
            // 1.
            get { return (IsAtMostOne ? (double)(MuxNode.Data.AtMostOneEdgeCount(MuxNode)) : 1); }
        }
        /// <summary>
        /// When IsAtMostOne is true, BirthParent must be non-null. Reads and writes then act on the
        /// shared parent count, so changing one edge changes the count seen by its siblings.
        /// </summary>
        public int UseCount
        {
            get
            {
                if (IsAtMostOne)
                {
                    return(BirthParent.UseCount);
                }
                else
                {
                    return(m_pvt_useCount);
                }
            }
            set
            {
                if (IsAtMostOne)
                {
                    BirthParent.UseCount = value;
                }
                else
                {
                    m_pvt_useCount = value;
                }
            }
        }
        public int RouteId
        {
            get
            {
                return(m_routeId);
            }
            set
            {
                m_routeId = value;
            }
        }
        /// <summary>
        /// Over-use means more than one use. A count of exactly 1 is normal occupancy.
        /// </summary>
        public bool IsOverUsed
        {
            get { return(UseCount > 1); }
        }
        public bool IsGathered
        {
            get
            {
                return(m_isGathered);
            }
            set
            {
                m_isGathered = value;
            }
        }
        public bool IsVisited
        {
            get
            {
                return(m_isVisited);
            }
            set
            {
                m_isVisited = value;
            }
        }
        public bool IsAdvancedVirtual { get; set; }
        /// <summary>
        /// The override is checked before the phase. For example, in an improve phase with wire 10,
        /// history 2 and use count 1, the result is (10 + 2) * 2 = 24. Phases that are not listed
        /// return -1.
        /// </summary>
        public double Cost(CyVeraPhase phase)
        {
            if (m_overrideCost >= 0)
            {
                return ((double)m_overrideCost);
            }
            double retVal;
            switch (phase)
            {
                case CyVeraPhase.PLACER_INITIAL:
                    retVal = WireCost;
                    break;
                case CyVeraPhase.PLACER_IMPROVE:
                    retVal = (WireCost + HistoryCost) * RouterPresentSharing(UseCount);
                    break;
                case CyVeraPhase.ROUTER_INITIAL:
                    retVal = WireCost;
                    break;
                case CyVeraPhase.ROUTER_IMPROVE:
                    retVal = (WireCost + HistoryCost) * RouterPresentSharing(UseCount);
                    break;
                default:
                    retVal = -1;
                    break;
            }
            return (retVal);
        }
        public static string GetLeg(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge)
        {
            // The id is zero-padded to three digits, so an edge named "e" with id 7 gives "[e
            // [007]] ".
            return ("[" + edge.Data.Name + " [" + edge.Id.ToString("D3") + "]] ");
        }
        /// <summary>
        /// UseCount is reset through its setter, so for a mux edge this also zeroes the count
        /// shared through BirthParent. WireCost and the validity reasons are kept.
        /// </summary>
        public void ClearRouteInfo(bool preserveHistoryCost)
        {
            if (!preserveHistoryCost)
            {
                m_historyCost = 0.0;
            }
            UseCount = 0;
            RouteId = 0;
        }
        /// <summary>
        /// Leaves the use count, history and route id alone. The bump is undone before the flag is
        /// cleared, because clearing the flag first would skip the subtraction.
        /// </summary>
        public void Clean()
        {
            IsGathered = false;
            IsVisited = false;
            if (IsGPIOWireCostBumped)
                WireCost -= BUMPUPHIGHCOST;
            IsGPIOWireCostBumped = false;
            GPIOWire = false;
        }
        /// <summary>
        /// Checks only the gathered and visited flags. The GPIO fields and costs are not part of
        /// this test.
        /// </summary>
        public bool VerifyIsClean()
        {
            bool bRet = !IsGathered &&
                        !IsVisited;
            return (bRet);
        }
        public void Print(System.IO.TextWriter dst, Object ignore)
        {
            // Share prints the BirthParent name for mux edges and "_self_" otherwise. Cost here is
            // the raw WireCost, not the phase cost.
            dst.Write("Name={0}; Share={1} ADVent={2} Cost={3}", Name, IsAtMostOne ? BirthParent.Name : "_self_", ADVentName, WireCost);
        }
    } // class CyVeraEdgeData
} // namespace NorleNo.Device.FitterPSoC.P35.Analog
