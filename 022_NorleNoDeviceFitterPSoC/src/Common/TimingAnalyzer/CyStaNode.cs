using System;
using System.Diagnostics;
using System.Globalization;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// A node in the device graph.
    /// </summary>
    [DebuggerDisplay("name={FullName} kind={m_kind} arrival={m_arrivalTime}")]
    internal class CyStaNode
    {
        #region properties
        #region Comp
        /// <summary>
        /// Gets or sets the component that houses this node.
        /// </summary>
        public CyStaComp Comp
        {
            get;
            protected set;
        }
        #endregion
        #region Kind
        /// <summary>
        /// Gets or sets the kind of node.
        /// </summary>
        /// <remarks>
        /// This identifies the type of node to help identify start-end pairs.
        /// </remarks>
        public CyStaNodeKind Kind
        {
            get;
            set;
        }
        #endregion
        #region Extension
        /// <summary>
        /// Gets or sets a string that distinguishes nodes within a component.
        /// </summary>
        /// <remarks>
        /// For components such as I/O, macro, and cell, there are a few
        /// companion nodes (for each bit) that have an additional extension
        /// to help distinguish the different nodes.  This flows into the
        /// full name, which uniquely identifies a node within its arrival
        /// map.
        /// </remarks>
        public string Extension
        {
            get;
            set;
        }
        #endregion
        #region Port
        /// <summary>
        /// Gets the port or null for nodes that do not have ports (such as clocks).
        /// </summary>
        public virtual CyStaPort Port
        {
            // Nodes without a port report no signal, through the Signal getter.
            get
            {
                return null;
            }
            // Only subclasses that override Port can set it; the factory methods depend on this
            // when they choose a subclass.
            protected internal set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #region ArrivalTime
        /// <summary>
        /// The time at which the clock arrives in ns.
        /// </summary>
        /// <remarks>
        /// This is set when the analysis first arrives at the node.
        /// </remarks>
        public double ArrivalTime
        {
            get;
            set;
        }
        #endregion
        #region Setup
        /// <summary>
        /// Constraint properties read as 0 on plain nodes, and setting them throws, so only
        /// register nodes may be given setup or hold.
        /// </summary>
        public virtual double Setup
        {
            get
            {
                return 0;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #region Hold
        public virtual double Hold
        {
            get
            {
                return 0;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #region Recovery
        /// <summary>
        /// Recovery and Removal are never overridden here, so they always read 0 and setting them
        /// always throws.
        /// </summary>
        public virtual double Recovery
        {
            get
            {
                return 0;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #region Removal
        public virtual double Removal
        {
            get
            {
                return 0;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #region Signal
        /// <summary>
        /// A helper to efficiently locate the signal for this node.
        /// </summary>
        public virtual CyStaSignal Signal
        {
            get
            {
                return Port == null ? null : Port.Signal;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #region AssociatedClock
        /// <summary>
        /// The node that arrives at the register node.
        /// </summary>
        public virtual CyGraphNode<CyStaNode, CyStaEdge> AssociatedClock
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #region IsClockInverted
        public virtual bool IsClockInverted
        {
            get
            {
                return false;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #region ClockInfo
        public virtual ICyClockInfoQuery ClockInfo
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #region FullName
        /// <summary>
        /// A means to get at both names in a convenient manner.
        /// </summary>
        /// <remarks>
        /// Identifies nodes within an arrival map.
        /// </remarks>
        public string FullName
        {
            get
            {
                // A clock node is named by its netlist name, so two clock nodes with the same
                // clock share a FullName.
                if (ClockInfo != null)
                    return ClockInfo.NetlistName;
                else if (Comp != null)
                    return string.Format(CultureInfo.InvariantCulture, "{0}:{1}{2}", Comp.Name, Comp.CompDefName, Extension);
                else
                    return Extension;
            }
        }
        #endregion
        #region Predecessor
        /// <summary>
        /// This is used to discover the real arrival of a node.
        /// </summary>
        public CyGraphEdge<CyStaNode, CyStaEdge> Predecessor
        {
            get;
            set;
        }
        #endregion
        #endregion

        #region constructors
        protected CyStaNode()
        {
            Kind = CyStaNodeKind.MISC;
            // Negative infinity marks a node the analysis has not yet reached.
            ArrivalTime = Double.NegativeInfinity;
        }
        #endregion

        #region methods
        // these factory methods are here to avoid creating several constructors that
        // each have a significant number of parameters

        public static CyStaNode Create()
        {
            return new CyStaNode();
        }

        /// <summary>
        /// A plain node; the Port and Signal accessors report null.
        /// </summary>
        public static CyStaNode Create(CyStaComp comp, string extension)
        {
            return new CyStaNode
            {
                Comp                 = comp,
                Extension            = extension
            };
        }

        public static CyStaNode Create(CyStaComp comp, CyStaPort port, string extension)
        {
            return new CyStaNodeWithPort
            {
                Comp                 = comp,
                Port                 = port,
                Extension            = extension
            };
        }

        /// <summary>
        /// signalOverride may be null; Signal then falls back to the port's signal.
        /// </summary>
        public static CyStaNode Create(CyStaComp comp, CyStaPort port, CyStaSignal signalOverride, string extension)
        {
            return new CyStaNodeWithSignal
            {
                Comp                 = comp,
                Port                 = port,
                Signal               = signalOverride,
                Extension            = extension
            };
        }

        /// <summary>
        /// Register nodes are the only ones that can take setup, hold and a clock; recovery and
        /// removal stay at 0.
        /// </summary>
        public static CyStaNode CreateRegNode(CyStaComp comp, CyStaPort port, string extension, CyGraphNode<CyStaNode, CyStaEdge> clockNode, bool isClockInverted, double setup, double hold)
        {
            return new CyStaRegNode
            {
                Comp                 = comp,
                Port                 = port,
                Extension            = extension,
                AssociatedClock      = clockNode,
                IsClockInverted      = isClockInverted,
                Setup                = setup,
                Hold                 = hold
            };
        }

        /// <summary>
        /// Clock source nodes are tagged GCLK and take their name from clockInfo rather than from
        /// the component.
        /// </summary>
        public static CyStaNode CreateClockSourceNode(CyStaComp comp, CyStaPort port, ICyClockInfoQuery clockInfo, string extension)
        {
            return new CyStaClockSourceNode
            {
                Comp                 = comp,
                Port                 = port,
                Extension            = extension,
                ClockInfo            = clockInfo,
                Kind                 = CyStaNodeKind.GCLK
            };
        }
        #endregion

        #region Object methods
        public override string ToString()
        {
            return this.FullName;
        }
        #endregion
    }
}
