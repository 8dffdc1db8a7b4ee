/*
 * Lets an I/O box take part in analog routing. It records which analog side it sits on, keeps one
 * routing-graph node per port through a handler, and marks port edges as unusable before routing.
 * AnnotateEdges combines three inputs: the design's unused-bonded-IO option, the box's burn reason
 * and the cell it carries. From these it decides, port by port, whether a still-valid port may
 * stay routable. Ports that may not have their local edges invalidated once for each cause that
 * applies. Nodes must be registered through AddVeraNode before AnnotateEdges can visit them.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Analog;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb;

namespace NorleNo.Device.FitterPSoC.P35.Arch
{
    [CySerializable,
    Guid("F434A3B1-5315-4D35-A387-2F43E372315A"),
    CyTypeMapperAttribute]
    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    internal class CyP3IOBox : CyPkIOBox, ICyAnalogBox
    {
        #region Variables

        /// <summary>
        /// Stays UNKNOWN until Side is assigned.
        /// </summary>
        private CyAnalogSide m_side = CyAnalogSide.UNKNOWN;

        /// <summary>
        /// Holds the port-name-to-node map; AnnotateEdges walks its PortNames.
        /// </summary>
        private VeraNodeHandler m_handler = new VeraNodeHandler();

        #endregion

        #region Constructors

        protected CyP3IOBox(CyArchiver ar) : base(ar)
        {
        }

        public CyP3IOBox(CyHod owner, CyPkIOBoxLocation loc, string boxName) : base(owner, loc, boxName)
        {
        }

        #endregion

        #region ICyAnalogBox Members

        public CyAnalogSide Side
        {
            get
            {
                return m_side;
            }
            set
            {
                m_side = value;
                // Setting Side also sets AmuxbusIndex to the side's integer value, which keeps the
                // two in step.
                AmuxbusIndex = (int)value;
            }
        }

        public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> GetVeraNode(string portname)
        {
            return m_handler.GetVeraNode(portname);
        }

        public bool AddVeraNode(string portname, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            return m_handler.AddVeraNode(portname, node);
        }

        public CyBox GetAsBox()
        {
            return this;
        }

        public void AnnotateEdges(CyVeraMgr mgr)
        {
            CySystemModel systemModel = (Design.DB as CyPkDB).DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.SystemModel);
            CyUnusedBondedIOsOption unusedIOsOptions = systemModel.GetUnusedBondedIosOptions();
            // A box burned only for analog buffer use still counts as usable by the router. Any
            // other burn reason makes it insufficient.
            bool isInsufficientForRouter = (Burned != BurnReason.None) && (Burned != BurnReason.AnalogAbuf);
            bool isDisallowedByUser = unusedIOsOptions == CyUnusedBondedIOsOption.AS_DISABLED_INPUT;

            // early exit because nothing invalid to invalidate
            if (!IsCarryingCell && !isInsufficientForRouter && !isDisallowedByUser)
                return;
            CyPkCompDefSIORef sioref = Design.CompDefMgr.Locate("siorefcell") as CyPkCompDefSIORef;
            CyCell carryingCell = Carrying as CyCell;                        // could be null

            ICyPkAnalogRoutingInfo analogSignaler = carryingCell as ICyPkAnalogRoutingInfo;
            CySet<CySignal> routableSignals = new CySet<CySignal>();
            // The same set is passed for both parameters, so every signal the cell reports ends up
            // in one set. If the carried object is not an analog-routing cell, the set stays empty
            // and no cell port can be approved.
            if (analogSignaler != null) analogSignaler.GatherRoutableAnalogSignals(routableSignals, routableSignals);

            foreach (string portName in m_handler.PortNames)
            {
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> thisnode = GetVeraNode(portName);
                // Ports whose sole edge is already invalid are skipped, so no further reasons are
                // stacked on them.
                if(!CyVeraMgr.SoleEdge(thisnode).Data.IsValidForRoute)
                    continue;

                bool portok = false;
                // The SIO reference port keeps its edges whatever the box carries or how it is
                // burned.
                if(portName == sioref.Ref.Name)
                {
                    portok = true;
                }
                else
                {
                    if (carryingCell != null)
                    {
                        foreach (CyPort port in carryingCell.Ports)
                        {
                            // A cell port keeps the node routable only when its name matches and
                            // its signal is both gathered and accepted by the net manager.
                            if((string)port.Name == portName &&
                                routableSignals.Contains(port.Signal) &&
                                mgr.NetMgr.IsRoutableSignal(port.Signal))
                            {
                                portok = true;
                                break;
                            }
                        }
                    }
                    else if (isDisallowedByUser && Burned == BurnReason.AnalogAbuf)
                    {
                        portok = true;
                    }
                }

                // Each applicable cause adds its own reason. For example, a box that carries a
                // cell and is disallowed by the user gets both CONTAINS_CELL and USER_DISALLOW.
                if(!portok)
                {
                    if (carryingCell != null)
                        CyVeraNodeData.InvalidateLocalEdges(thisnode, CyVeraNotValidForRouteReason.CONTAINS_CELL);
                    if (isInsufficientForRouter)
                        CyVeraNodeData.InvalidateLocalEdges(thisnode, GetInvalidForRouteReason(Burned));
                    if (isDisallowedByUser)
                        CyVeraNodeData.InvalidateLocalEdges(thisnode, CyVeraNotValidForRouteReason.USER_DISALLOW);      
                }
            }
        }

        /// <summary>
        /// Indexed by the integer value of BurnReason, so entries must follow that enum's order. A
        /// reason beyond the last entry would throw IndexOutOfRangeException.
        /// </summary>
        private static readonly CyVeraNotValidForRouteReason[] INVALID_FOR_ROUTE_REASON = {
                CyVeraNotValidForRouteReason.None,
                CyVeraNotValidForRouteReason.IO_BURN_OPAMP,
                CyVeraNotValidForRouteReason.IO_BURN_MHZ_OSCILLATOR,
                CyVeraNotValidForRouteReason.IO_BURN_KHZ_OSCILLATOR,
                CyVeraNotValidForRouteReason.IO_BURN_XRES,
                CyVeraNotValidForRouteReason.IO_BURN_USB,
                CyVeraNotValidForRouteReason.IO_BURN_SWD_DEBUG,
                CyVeraNotValidForRouteReason.IO_BURN_JTAG_DEBUG,
                CyVeraNotValidForRouteReason.IO_BURN_TRACK_JUMP,
                CyVeraNotValidForRouteReason.IO_BURN_TRACE_ENABLED,
                CyVeraNotValidForRouteReason.IO_BURN_EXT_CLK_ENABLED,
                CyVeraNotValidForRouteReason.IO_BURN_LOCKED_ANALOG_ROUTE,
        };

        public static CyVeraNotValidForRouteReason GetInvalidForRouteReason(CyPkIOBox.BurnReason reason)
        {
            return INVALID_FOR_ROUTE_REASON[(int)reason];
        }

        #endregion
    }
}
