/*
 * Specializes the timing-path base class into three path types. Each type keeps its own source
 * and/or sink clock in a private field, taken from the path passed to its copy constructor or set
 * through the property. The inverted-clock flags read through the base getter but write the base's
 * protected fields. Clone builds a new instance through these copy constructors.
 */
using System;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyStaPathTsu : CyStaPath
    {
        /// <summary>
        /// Stays null after the parameterless constructor until SinkClock is set.
        /// </summary>
        private CyGraphNode<CyStaNode, CyStaEdge> m_sinkClock;

        public CyStaPathTsu()
        {

        }
        public CyStaPathTsu(CyStaPath path)
            : base(path)
        {
            m_sinkClock = path.SinkClock;
        }

        /// <summary>
        /// The second-to-last node's arrival time minus the last node's, so the path needs at least
        /// two nodes; for example, 7.5 and 2.0 give 5.5.
        /// </summary>
        public override double ArrivalTime
        {
            get
            {
                return NodeList[NodeList.Count - 2].ArrivalTime - NodeList[NodeList.Count - 1].ArrivalTime;
            }
        }

        public override CyGraphNode<CyStaNode, CyStaEdge> SinkClock
        {
            get { return m_sinkClock; }
            set { m_sinkClock = value; }
        }
        /// <summary>
        /// Reads through the base getter but writes the protected base field directly.
        /// </summary>
        public override bool IsSinkClockInverted
        {
            get
            {
                return base.IsSinkClockInverted;
            }
            set
            {
                m_isSinkClockInverted = value;
            }
        }
        /// <summary>
        /// Walks back from the path's end: true if a SYNC node comes before any REGD node; an empty
        /// path, or a REGD reached first, gives false.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                bool isSync = false;
                for (int i = NodeList.Count - 1; i >= 0; i--)
                {
                    if (NodeList[i].Kind == CyStaNodeKind.SYNC)
                    {
                        isSync = true;
                        break;
                    }
                    else if (NodeList[i].Kind == CyStaNodeKind.REGD)
                        break;
                }
                return isSync;
            }
        }
        public CyStaViolationType Violation { get; set; }

        #region ICloneable Members

        /// <summary>
        /// Goes through the copy constructor, which also takes SinkClock from this path.
        /// </summary>
        public override object Clone()
        {
            CyStaPathTsu path = new CyStaPathTsu(this);
            return path;
        }

        #endregion
    }
    /// <summary>
    /// Keeps its own source clock, taken from the copied path or set later through the property.
    /// </summary>
    internal class CyStaPathTco : CyStaPath
    {
        private CyGraphNode<CyStaNode, CyStaEdge> m_sourceClock;

        public CyStaPathTco()
        { }

        public CyStaPathTco(CyStaPath path)
            : base(path)
        {
            m_sourceClock = path.SourceClock;
        }

        public override CyGraphNode<CyStaNode, CyStaEdge> SourceClock
        {
            get { return m_sourceClock; }
            set { m_sourceClock = value; }
        }
        public override bool IsSourceClockInverted
        {
            get
            {
                return base.IsSourceClockInverted;
            }
            set
            {
                m_isSourceClockInverted = value;
            }
        }
        #region ICloneable Members
        public override object Clone()
        {
            return new CyStaPathTco(this);
        }
        #endregion
    }
    /// <summary>
    /// Keeps both clocks, plus a skew and a clock-to-D value whose sum is its arrival time.
    /// </summary>
    internal class CyStaPathTscs : CyStaPath
    {
        private double m_skew;
        private double m_clockToD;

        private CyGraphNode<CyStaNode, CyStaEdge> m_sourceClock;
        private CyGraphNode<CyStaNode, CyStaEdge> m_sinkClock;
        private CyGraphNode<CyStaNode, CyStaEdge> m_effClock = null;
        private CyStaViolationType m_violation;

        public CyStaPathTscs()
        { }
        public CyStaPathTscs(CyStaPath path)
            : base(path)
        {
            m_sourceClock = path.SourceClock;
            m_sinkClock = path.SinkClock;
        }
        /// <summary>
        /// Chains to the CyStaPath copy constructor for the nodes and clocks, then copies Skew and
        /// ClockToD.
        /// </summary>
        protected CyStaPathTscs(CyStaPathTscs pathTscs)
            : this((CyStaPath)pathTscs)
        {
            //for cloned object
            Skew = pathTscs.Skew;
            ClockToD = pathTscs.ClockToD;
        }

        public double Skew
        {
            get { return m_skew; }
            set { m_skew = value; }
        }
        public double ClockToD
        {
            get { return m_clockToD; }
            set { m_clockToD = value; }
        }
        public override double ArrivalTime
        {
            get
            {
                // For example, a ClockToD of 3.2 and a Skew of -0.4 give 2.8.
                return ClockToD + Skew;
            }
        }
        public override CyGraphNode<CyStaNode, CyStaEdge> SourceClock
        {
            get { return m_sourceClock; }
            set { m_sourceClock = value; }
        }
        public override bool IsSourceClockInverted
        {
            get
            {
                return base.IsSourceClockInverted;
            }
            set
            {
                m_isSourceClockInverted = value;
            }
        }
        public override CyGraphNode<CyStaNode, CyStaEdge> SinkClock
        {
            get { return m_sinkClock; }
            set { m_sinkClock = value; }
        }
        public override bool IsSinkClockInverted
        {
            get
            {
                return base.IsSinkClockInverted;
            }
            set
            {
                m_isSinkClockInverted = value;
            }
        }
        /// <summary>
        /// Starts null and changes only when the property is set.
        /// </summary>
        public CyGraphNode<CyStaNode, CyStaEdge> EffectiveClock
        {
            get { return m_effClock; }
            set { m_effClock = value; }
        }

        public CyStaViolationType Violation
        {
            get { return m_violation; }
            set { m_violation = value; }
        }
        /// <summary>
        /// Empty for NONE, otherwise the enum member's name.
        /// </summary>
        public string ViolationString
        {
            get 
            { 
                if (m_violation != CyStaViolationType.NONE)
                    return m_violation.ToString();
                return string.Empty; 
            }
        }

        /// <summary>
        /// Same scan as in the other path type: SYNC before any REGD, walking back from the end.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                bool isSync = false;
                for (int i = NodeList.Count - 1; i >= 0; i--)
                {
                    if (NodeList[i].Kind == CyStaNodeKind.SYNC)
                    {
                        isSync = true;
                        break;
                    }
                    else if (NodeList[i].Kind == CyStaNodeKind.REGD)
                        break;
                }
                return isSync;
            }
        }
        #region ICloneable Members
        /// <summary>
        /// Uses the protected copy constructor so that skew and clock-to-D carry over.
        /// </summary>
        public override object Clone()
        {
            return new CyStaPathTscs(this);
        }
        #endregion
    }
}
