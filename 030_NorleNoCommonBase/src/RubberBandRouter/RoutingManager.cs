// Written from its callers (026's graphical editor): the rubber-band wire router. While shapes are
// moved with rubber-banding on, the editor hands the router the wires' ends and the obstacles, and the
// router routes them on its own thread. The routing engine is not rebuilt: this stand-in routes each
// pair of ends as a plain Manhattan path (across, then down), past no obstacle.
using System;
using System.Collections.Generic;
using System.Threading;
using NorleNo.Common.Base.RubberBandRouter;

namespace NorleNo.Common.Base
{
    public class RoutingManager
    {
        /// <summary>What moved the shapes: the router waits longer for a mouse to come to rest.</summary>
        public enum MoveType
        {
            MOUSE_MOVE,
            ARROW_MOVE,
        }

        private readonly Action<CyRbrRoute> m_routeCompleted;

        public RoutingManager(Action<CyRbrRoute> routeCompleted)
        {
            m_routeCompleted = routeCompleted;
            Data = new CyRbrMoveData();
            RouterBusy = new ManualResetEvent(true);
            CalculateRoute = new AutoResetEvent(false);
            WaitForThreadExit = new ManualResetEvent(false);
            MaxExpectedRoutingtime = 5000;
            IdleTimeBeforeRoute = 300;
        }

        /// <summary>The ends and obstacles of the latest move.</summary>
        public CyRbrMoveData Data { get; private set; }
        /// <summary>Reset while a routing pass runs, set when it is done.</summary>
        public ManualResetEvent RouterBusy { get; private set; }
        /// <summary>Set to start a routing pass.</summary>
        public AutoResetEvent CalculateRoute { get; private set; }
        /// <summary>Set when the routing thread has ended.</summary>
        public ManualResetEvent WaitForThreadExit { get; private set; }
        public int MaxExpectedRoutingtime { get; private set; }
        /// <summary>How long, in milliseconds, the move rests before a preview route is made.</summary>
        public int IdleTimeBeforeRoute { get; private set; }
        /// <summary>Set by the editor while a pass's result is no longer wanted.</summary>
        public bool NeverMind { get; set; }
        /// <summary>Set when the shapes are dropped: the next pass is the final one, and the thread ends after it.</summary>
        public bool Dropped { get; set; }
        public bool LatestRouteSucceeded { get; private set; }

        public void AdjustIdleTime(MoveType type)
        {
            IdleTimeBeforeRoute = type == MoveType.MOUSE_MOVE ? 300 : 600;
        }

        /// <summary>The routing thread: one pass each time CalculateRoute is set, until the shapes are dropped.</summary>
        public void ThreadLoop()
        {
            try
            {
                while (true)
                {
                    CalculateRoute.WaitOne();
                    bool final = Dropped;
                    if (!NeverMind)
                    {
                        List<List<CyEdge>> route = new List<List<CyEdge>>();
                        foreach (KeyValuePair<CyVertex, CyVertex> ends in Data.StartEnds)
                        {
                            route.Add(RouteManhattan(ends.Key, ends.Value));
                        }
                        LatestRouteSucceeded = true;
                        m_routeCompleted(new CyRbrRoute(route, final, string.Empty));
                    }
                    RouterBusy.Set();
                    if (final)
                    {
                        break;
                    }
                }
            }
            finally
            {
                WaitForThreadExit.Set();
            }
        }

        private static List<CyEdge> RouteManhattan(CyVertex start, CyVertex end)
        {
            List<CyEdge> edges = new List<CyEdge>();
            CyVertex corner = new CyVertex(end.X, start.Y);
            if (!corner.Equals(start))
            {
                edges.Add(new CyEdge(start, corner));
            }
            if (!corner.Equals(end))
            {
                edges.Add(new CyEdge(corner, end));
            }
            return edges;
        }
    }

    /// <summary>The ends and obstacles of a move, as the router takes them.</summary>
    public class CyRbrMoveData
    {
        private readonly object m_lock = new object();
        private List<KeyValuePair<CyVertex, CyVertex>> m_startEnds = new List<KeyValuePair<CyVertex, CyVertex>>();

        public void SetMoveData(IEnumerable<KeyValuePair<CyVertex, CyVertex>> startEnds, IEnumerable<CyLineObstacle> wireObstacles,
            IEnumerable<CyRectangularObstacle> instanceObstacles)
        {
            lock (m_lock)
            {
                m_startEnds = new List<KeyValuePair<CyVertex, CyVertex>>(startEnds);
            }
        }

        public List<KeyValuePair<CyVertex, CyVertex>> StartEnds
        {
            get
            {
                lock (m_lock)
                {
                    return new List<KeyValuePair<CyVertex, CyVertex>>(m_startEnds);
                }
            }
        }
    }

    /// <summary>A wire to be banded: its start and end, and its name.</summary>
    public class CyRbrAnchorPointPair
    {
        public CyRbrAnchorPointPair(KeyValuePair<CyVertex, CyVertex> startEnd, string wireName)
        {
            StartEnd = startEnd;
            WireName = wireName;
        }

        public virtual KeyValuePair<CyVertex, CyVertex> StartEnd { get; private set; }
        public string WireName { get; private set; }
    }

    /// <summary>An instance the routes keep out of.</summary>
    public class CyInstObstacle
    {
    }

    /// <summary>A wire the routes keep off.</summary>
    public class CyWireObstacle
    {
    }

    /// <summary>An instance obstacle in world coordinates.</summary>
    public class CyRectangularObstacle
    {
    }

    /// <summary>A wire obstacle in world coordinates.</summary>
    public class CyLineObstacle
    {
    }
}

namespace NorleNo.Common.Base.RubberBandRouter
{
    /// <summary>A routing pass's result: the edges of each wire, whether it was the final pass, and why it failed.</summary>
    public class CyRbrRoute
    {
        public CyRbrRoute(List<List<CyEdge>> route, bool final, string errorMessage)
        {
            Route = route;
            Final = final;
            ErrorMessage = errorMessage;
        }

        public List<List<CyEdge>> Route { get; private set; }
        public bool Final { get; private set; }
        public string ErrorMessage { get; private set; }
    }
}
