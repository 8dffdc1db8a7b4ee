using System;
using System.Collections.Generic;
using System.Diagnostics;

// Framework
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;

// Chip
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    /// <summary>
    /// Represents a PsoC5 chip wire. Propagates signals to PsoC5 jacks.
    /// </summary>
    [DebuggerDisplay("Name={Name}, ConnectedWireCount={ConnectedWires.Count}")]
    internal class CyPkBVWire
    {
        #region Members

        /// <summary>
        /// Neighbours are linked both ways by Connect(CyPkBVWire), so a traversal can reach this
        /// wire from either side; the visited map is what stops it bouncing back.
        /// </summary>
        private CyVector<CyPkBVWire> m_connected;
        private CyPkBVChipResource m_owner;
        private CyPkChipLocation m_location;
        private CyPkBVRelativePosition m_position;
        private CyPkBVJack m_bvjack;
        private string m_name;
        private CySignal m_signal;
        private CyPkBVLog m_log;
        #endregion

        #region Creators

        /// <summary>
        /// The owner must not be null because its Location and Name are read. The location is null
        /// when the owner's Location is not a CyPkChipLocation.
        /// </summary>
        public CyPkBVWire(CyPkBVChipResource owner, string name, 
            CyPkBVLog log)
        {
            m_connected = new CyVector<CyPkBVWire>();
            m_owner = owner;
            m_location = owner.Location as CyPkChipLocation;
            m_name = name;
            m_log = log;
            // Plain wires start as DontCare. Only the left and right wires of a horizontal segbuf
            // get a real side, and a segbuf wire uses that side to decide whether it passes the
            // signal.
            m_position = CyPkBVRelativePosition.DontCare;
        }

        #endregion

        #region Properties

        //
        // All the wires that this wire object connects to.
        //
        public CyVector<CyPkBVWire> ConnectedWires
        {
            get { return m_connected; }
            set { m_connected = value; }
        }

        public CyPkBVJack ConnectedJack
        {
            get { return m_bvjack; }
            set { m_bvjack = value; }
        }

        public bool IsJackConnected
        {
            get { return null != m_bvjack; }
        }

        public CyPkBVRelativePosition Position 
        { 
            [DebuggerStepThrough] get { return m_position; } 
            [DebuggerStepThrough] set { m_position = value; }
        }

        //
        // Name for this wire. This will not specify an ordinal on the chip.
        // This is used for keys in the dictionary, so this has to be unique
        // for a particular chip (owner resource).
        //
        public string Name
        {
            get 
            { 
                // This composed name is the dictionary key, so two wires with the same name tag on
                // one owner would collide.
                string result = string.Format(
                    CyPkBVResource.WireNameOwner, m_name, m_owner.Name);
                return result; 
            }
        }

        //
        // This is just the name. It is not unique and is used for debugging 
        // only.
        //
        public string NameTag
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public CySignal PropagatedSignal
        {
            get { return m_signal; }
        }

        public CyPkBVLog Log
        {
            get { return m_log; }
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// This keeps reference identity, so wires used as keys in the visited and route
        /// dictionaries compare by instance and not by name.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Methods

        /// <summary>
        /// fromWirePosition is the Position of the wire the signal came from; only the segbuf
        /// overrides read it. A wire accepts one signal. A second arrival only logs a warning and
        /// stops there, so the first signal to reach a wire wins.
        /// </summary>
        protected virtual void PropagateSignalWrapped(CySignal signal,
            CyPkBVRelativePosition fromWirePosition, 
            CyDictionary<CyPkBVJack, CyPkBVWire[]> connectedJackRoutes, 
            CyDictionary<CyPkBVWire, bool> visited, 
            Stack<CyPkBVWire> route,
            out CyErr err)
        {
            err = CyErr.Ok;

            //
            // Set signal 
            //
            if (null == m_signal)
                m_signal = signal;
            else
            {
                string msg = string.Format(CyPkBVResource.SignalAlreadyPropagated,
                    m_signal.Name.ToString(), Name, signal.Name.ToString());
                Log.WriteWarning(msg);
                return;
            }

            //
            // If there's a jack connected to this wire, propagate the
            // signal.
            //
            if (IsJackConnected)
            {
                Log.WriteJackFound(ConnectedJack);

                // Propagate source signal to jack and map the jack to this route.
                ConnectedJack.PropagatedSignal = signal;
                // Stack.ToArray yields the top first, so it is reversed to give source-to-jack
                // order, for example [source, w1, w2, jackWire].
                CyPkBVWire[] jackRoute = route.ToArray();
                Array.Reverse(jackRoute);
                // Dictionary Add, so reaching the same jack through a second path would hit a
                // duplicate key.
                connectedJackRoutes.Add(ConnectedJack, jackRoute);

                // Continue doing the route even though we found a jack. 
                // Because there could be another jack.
                PropagateConnected(signal, connectedJackRoutes, visited, route,
                    out err);
            }
            else
                PropagateConnected(signal, connectedJackRoutes, visited, route,
                    out err);

        }

        private void PropagateConnected(CySignal signal,
            CyDictionary<CyPkBVJack, CyPkBVWire[]> connectedJackRoutes,
            CyDictionary<CyPkBVWire, bool> visited,
            Stack<CyPkBVWire> route,
            out CyErr err)
        {
            err = CyErr.Ok;

            //
            // Jump on all our connected wires and propagate the signal.
            //
            foreach (CyPkBVWire wire in ConnectedWires)
            {
                //
                // Don't recurse to wires we've identified as visited. e.g.
                // cyclical connections.
                //
                bool isVisited;
                // The wire is marked before recursing, so a cycle such as A-B-A stops at the
                // second visit. Marks are never cleared, so each wire is entered on one path only,
                // the first in depth-first order.
                if (!visited.TryGetValue(wire, out isVisited) || !isVisited)
                {
                    visited.Add(wire, true);
                    // route mirrors the current depth-first path. Push and Pop must stay paired so
                    // that the snapshots taken at jacks are correct.
                    route.Push(wire);
                    Log.IncreaseIndent();
                    Log.WriteWireTrace(wire);
                    // This wire's own Position is passed as the "from" side, which lets a segbuf
                    // wire tell which neighbour drove it.
                    wire.PropagateSignalWrapped(signal, Position, 
                        connectedJackRoutes, visited, route, out err);
                    Log.DecreaseIndent();
                    route.Pop();
                }

                // The first error aborts the whole walk, and the remaining neighbours are not
                // visited.
                if (err.IsNotOk)
                    return;
            }
        }


        public void Connect(CyPkBVWire wire)
        {
            //
            // Hook us up...
            //
            ConnectedWires.Add(wire);
            wire.ConnectedWires.Add(this);
        }

        public void Connect(CyPkBVJack bvjack)
        {
            //
            // Link me and you...
            //
            bvjack.ConnectedWire = this;
            // A disabled jack still records its wire, but the wire never treats it as a target, so
            // it gets no signal and no route.
            if (bvjack.IsEnabled)
                ConnectedJack = bvjack;
        }

        public bool IsConnected(CyPkBVWire wire)
        {
            return ConnectedWires.Contains(wire);
        }

        //
        // The connected jack routes are used by the parent object to map jacks
        // to the routes they've traversed to connect to each other.
        //
        // Parameters:
        //      signal:     Source signal that sits on this wire.
        // Returns the jack routes dictionary: Key = jack hits, Value = list of
        // wires from source to jack.
        //
        public CyDictionary<CyPkBVJack, CyPkBVWire[]> PropagateSignal(
            CySignal signal, out CyErr err)
        {
            CyDictionary<CyPkBVJack, CyPkBVWire[]> routes = 
                new CyDictionary<CyPkBVJack,CyPkBVWire[]>();
            CyDictionary<CyPkBVWire, bool> visited = 
                new CyDictionary<CyPkBVWire, bool>();
            Stack<CyPkBVWire> route = new Stack<CyPkBVWire>();
            // The source is pre-marked and on the route, so its neighbours cannot loop back into
            // it and every route starts with the source.
            visited.Add(this, true);
            route.Push(this);
            // A null signal is still walked. Only the trace header is skipped.
            if (null != signal)
                Log.StartWireTrace(signal.Name.ToString());
            Log.WriteWireTrace(this);
            PropagateConnected(signal, routes, visited, route, out err);
            return routes;
        }

        public static CyPkBVWire CreateIntermediateWire(
            CyPkBVChipResource owner, string prefix, CyPkBVLog log)
        {
            string name = string.Format(CyPkBVResource.IntermediateWireName, prefix);
            CyPkBVWire result = new CyPkBVWire(owner, name, log);
            return result;
        }

        #endregion
    }

    internal class CyPkBVSegBufWire : CyPkBVWire
    {
        #region Members

        CyPkBVSegBufMode m_mode;

        #endregion

        #region Creators

        public CyPkBVSegBufWire(CyPkBVChipResource owner, string name,
            CyPkBVLog log) : base(owner, name, log)
        {
        }

        #endregion

        #region Properties

        public CyPkBVSegBufMode Mode 
        { 
            //
            // Stepping into these property accessors leads to janky debugging
            // because they don't have line numbers; entering or leaving them
            // causes the debugger to launch the disassembler.
            //
            [DebuggerStepThrough] get { return m_mode; } 
            [DebuggerStepThrough] set { m_mode = value; }
        }

        #endregion
    }

    /// <summary>
    /// Represents a wire that connects horizontal segbufs together. Those
    /// segbufs are parallel with this wire and connected to it.
    /// </summary>
    internal class CyPkBVHorizSegBufWire : CyPkBVSegBufWire
    {
        #region Creators
        public CyPkBVHorizSegBufWire(CyPkBVChipResource owner, string name, 
            CyPkBVLog log) : base(owner, name, log) { }
        #endregion

        /// <summary>
        /// The signal passes only if the buffer drives away from the side it came from. Left with
        /// DriveRight or Right with DriveLeft both pass. Any other non-Off mode, including Invalid
        /// or a wrong direction, is logged as an error but still propagated so the walk can
        /// continue. Off drops the signal silently, and this wire is then never marked with a
        /// signal.
        /// </summary>
        protected override void PropagateSignalWrapped(CySignal signal, 
            CyPkBVRelativePosition fromWirePosition, 
            CyDictionary<CyPkBVJack, CyPkBVWire[]> connectedJackRoutes, 
            CyDictionary<CyPkBVWire, bool> visited, Stack<CyPkBVWire> route,
            out CyErr err)
        {
            err = CyErr.Ok;

            //
            // Haven't checked other segbufs, but they will check drive mode
            // and if they're correct, bail after getting us to propagate 
            // the signal.
            //
            if (CyPkBVRelativePosition.Left == fromWirePosition &&
                CyPkBVSegBufMode.DriveRight == Mode)
            {
                base.PropagateSignalWrapped(signal, fromWirePosition,
                    connectedJackRoutes, visited, route, out err);
                return;
            }
            else if (CyPkBVRelativePosition.Right == fromWirePosition &&
                CyPkBVSegBufMode.DriveLeft == Mode)
            {
                base.PropagateSignalWrapped(signal, fromWirePosition,
                    connectedJackRoutes, visited, route, out err);
                return;
            }
            else if (CyPkBVSegBufMode.Off != Mode)
            {
                string msg = string.Format(CyPkBVResource.IncorrectSegBufMode, 
                    fromWirePosition.ToString(), Mode.ToString(), Name);
                Log.WriteError(msg);
                base.PropagateSignalWrapped(signal, fromWirePosition,
                    connectedJackRoutes, visited, route, out err);
                return;
            }
        }
    }

    internal class CyPkBVVertSegBufWire : CyPkBVSegBufWire
    {
        #region Creators
        public CyPkBVVertSegBufWire(CyPkBVChipResource owner, string name,
            CyPkBVLog log)
            : base(owner, name, log)
        {
        }
        #endregion


        /// <summary>
        /// Same rule vertically: Bottom with DriveUp or Top with DriveDown passes. A wrong non-Off
        /// mode logs an error and still passes. Off blocks.
        /// </summary>
        protected override void PropagateSignalWrapped(CySignal signal,
            CyPkBVRelativePosition fromWirePosition,
            CyDictionary<CyPkBVJack, CyPkBVWire[]> connectedJackRoutes,
            CyDictionary<CyPkBVWire, bool> visited, Stack<CyPkBVWire> route,
            out CyErr err)
        {
            err = CyErr.Ok;


            //
            // Haven't checked other segbufs, but they will check drive mode
            // and if they're correct, bail after getting us to propagate 
            // the signal.
            //
            if (CyPkBVRelativePosition.Bottom == fromWirePosition &&
                CyPkBVSegBufMode.DriveUp == Mode)
            {
                base.PropagateSignalWrapped(signal, fromWirePosition,
                    connectedJackRoutes, visited, route, out err);
                return;
            }
            else if (CyPkBVRelativePosition.Top == fromWirePosition &&
                CyPkBVSegBufMode.DriveDown == Mode)
            {
                base.PropagateSignalWrapped(signal, fromWirePosition,
                    connectedJackRoutes, visited, route, out err);
                return;
            }
            else if (CyPkBVSegBufMode.Off != Mode)
            {
                string msg = string.Format(CyPkBVResource.IncorrectSegBufMode,
                    fromWirePosition.ToString(), Mode.ToString(), Name);
                Log.WriteError(msg);
                base.PropagateSignalWrapped(signal, fromWirePosition,
                    connectedJackRoutes, visited, route, out err);
                return;
            }
        }
    }

}
