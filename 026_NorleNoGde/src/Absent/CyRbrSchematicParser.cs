// Written from its callers (the editor's rubber-banding, ValleRixEditor.2.cs): reads the schematic on a
// canvas for the rubber-band router. The wire ends to band are the terminals of the selected instances:
// each wire that ends on one is followed back, through its corners, to where it meets another terminal
// or a junction (or WireRemovalDepth segments); that stretch is dropped and routed again from the
// terminal's new place to the point it was followed to. The router keeps out of no obstacle (030's
// RoutingManager is a plain Manhattan router), so no obstacles are gathered.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Gde.Common
{
    public static class CyRbrSchematicParser
    {
        /// <summary>How far a wire is cut back from a moved shape before it is banded again (-.wiremovedepth; 0: to the next terminal or junction).</summary>
        public static int WireRemovalDepth { get; set; }

        /// <summary>Whether each banding is written out as a test case (-.rbrgentestcase).</summary>
        public static bool GenerateTestCase { get; set; }


        /// <summary>The shapes selected now, to select again once the move is dropped.</summary>
        public static List<CyShape> CaptureCurrentSelection(CyCanvas canvas)
        {
            return new List<CyShape>(canvas.SelectedShapes);
        }

        /// <summary>Readies the selection for banding: a wire whose both ends move with the selection moves with it.</summary>
        public static void TouchUpSelection(CyCanvas canvas)
        {
            List<PointF> moving = new List<PointF>();
            foreach (CyShape shape in canvas.SelectedShapes)
            {
                CyWireShape wire = shape as CyWireShape;
                if (wire != null)
                {
                    moving.Add(wire.Point1);
                    moving.Add(wire.Point2);
                }
            }
            List<CyShape> join = new List<CyShape>();
            foreach (KeyValuePair<CyTermShape, CyInstShape> term in SelectedTerminals(canvas))
            {
                moving.Add(term.Key.ContactPoint);
            }
            foreach (KeyValuePair<CyTermShape, CyInstShape> term in SelectedTerminals(canvas))
            {
                foreach (CyWireShape wire in WiresAt(term.Value.Instance.Host, term.Key.ContactPoint, null))
                {
                    PointF end;
                    List<CyWireShape> chain = FollowChain(term.Value.Instance.Host, wire, term.Key.ContactPoint, 0, out end);
                    if (moving.Contains(end))
                    {
                        join.AddRange(chain.FindAll(w => !w.Selected && !join.Contains(w)).ConvertAll(w => (CyShape)w));
                    }
                }
            }
            if (join.Count > 0)
            {
                canvas.SetSelectedItems(CySelectionTypes.ADD, join.ToArray());
            }
        }

        /// <summary>The wire ends to band, and the wires the banded routes replace.</summary>
        public static List<CyRbrAnchorPointPair> FindBandingPoints(CyCanvas canvas, out List<CyWireShape> wiresToDrop)
        {
            wiresToDrop = new List<CyWireShape>();
            List<CyRbrAnchorPointPair> pairs = new List<CyRbrAnchorPointPair>();
            foreach (KeyValuePair<CyTermShape, CyInstShape> term in SelectedTerminals(canvas))
            {
                CySchematic sch = term.Value.Instance.Host;
                foreach (CyWireShape wire in WiresAt(sch, term.Key.ContactPoint, null))
                {
                    if (wire.Selected || wiresToDrop.Contains(wire))
                    {
                        continue;
                    }
                    PointF anchor;
                    List<CyWireShape> chain = FollowChain(sch, wire, term.Key.ContactPoint, WireRemovalDepth, out anchor);
                    wiresToDrop.AddRange(chain);
                    string name = wire.Label != null ? wire.Label.EditText : wire.EffectiveName;
                    pairs.Add(new CyRbrTerminalAnchorPair(term.Key, term.Value, anchor, name));
                }
            }
            return pairs;
        }

        public static CyDictionary<CyShape, ISet<BrileVikionDirection>> GetObstacleShapes(CyCanvas canvas, List<CyInstObstacle> instObstacles,
            List<CyWireObstacle> wireObstacles, List<CyWireShape> wiresToDrop, CyDictionary<CyShape, uint> obstacleTable)
        {
            return new CyDictionary<CyShape, ISet<BrileVikionDirection>>();
        }

        public static void ElaborateStartEndVertices(List<CyRbrAnchorPointPair> connections, CyDictionary<CyShape, uint> obstacleTable,
            CyDictionary<CyShape, ISet<BrileVikionDirection>> shapesAndProjections)
        {
        }

        public static IEnumerable<CyRectangularObstacle> InstanceObstacleCoordinates(List<CyInstObstacle> obstacles, CyDictionary<uint, int> idCounts)
        {
            return new List<CyRectangularObstacle>();
        }

        public static IEnumerable<CyLineObstacle> WireObstacleCoordinates(List<CyWireObstacle> obstacles, CyDictionary<uint, int> idCounts)
        {
            return new List<CyLineObstacle>();
        }

        /// <summary>The start and end of each wire to band, where its moved terminal is now.</summary>
        public static IEnumerable<KeyValuePair<CyVertex, CyVertex>> DeriveStartEnd(List<CyRbrAnchorPointPair> connections, CyDictionary<uint, int> idCounts)
        {
            foreach (CyRbrAnchorPointPair pair in connections)
            {
                yield return pair.StartEnd;
            }
        }

        /// <summary>The terminals of the selected instances, each with its instance's shape.</summary>
        private static IEnumerable<KeyValuePair<CyTermShape, CyInstShape>> SelectedTerminals(CyCanvas canvas)
        {
            foreach (CyShape shape in canvas.SelectedShapes)
            {
                CyInstShape inst = shape as CyInstShape;
                if (inst != null && inst.Instance != null && inst.Instance.Host != null)
                {
                    foreach (CyTermShape term in inst.TermShapes)
                    {
                        yield return new KeyValuePair<CyTermShape, CyInstShape>(term, inst);
                    }
                }
            }
        }

        private static IEnumerable<CyWireShape> WiresAt(CySchematic sch, PointF pt, CyWireShape except)
        {
            foreach (CyWire wire in sch.Wires)
            {
                CyWireShape shape = wire.WireShape;
                if (shape != except && (shape.Point1 == pt || shape.Point2 == pt))
                {
                    yield return shape;
                }
            }
        }

        private static bool IsTerminalAt(CySchematic sch, PointF pt)
        {
            foreach (CyInst inst in sch.Insts)
            {
                foreach (CyTermShape term in inst.Shape.TermShapes)
                {
                    if (term.ContactPoint == pt)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The wires from the start point along the first wire, through the corners where just one
        /// other wire goes on, up to a terminal, a junction or an open end (or depth wires, when
        /// depth is not 0); end is where the chain stops.
        /// </summary>
        private static List<CyWireShape> FollowChain(CySchematic sch, CyWireShape first, PointF start, int depth, out PointF end)
        {
            List<CyWireShape> chain = new List<CyWireShape>();
            CyWireShape wire = first;
            end = start;
            while (wire != null && !chain.Contains(wire))
            {
                chain.Add(wire);
                end = wire.Point1 == end ? wire.Point2 : wire.Point1;
                List<CyWireShape> next = new List<CyWireShape>(WiresAt(sch, end, wire));
                wire = next.Count == 1 && (depth == 0 || chain.Count < depth) && !IsTerminalAt(sch, end) ? next[0] : null;
            }
            return chain;
        }
    }

    /// <summary>A wire end on a moved instance's terminal: its start is where the terminal is now, during the move too.</summary>
    public class CyRbrTerminalAnchorPair : CyRbrAnchorPointPair
    {
        private readonly CyTermShape m_term;
        private readonly CyShape m_mover;

        public CyRbrTerminalAnchorPair(CyTermShape term, CyShape mover, PointF anchor, string wireName)
            : base(new KeyValuePair<CyVertex, CyVertex>(new CyVertex(term.ContactPoint), new CyVertex(anchor)), wireName)
        {
            m_term = term;
            m_mover = mover;
        }

        public override KeyValuePair<CyVertex, CyVertex> StartEnd
        {
            get
            {
                PointF[] pt = { m_term.ContactPoint };
                if (m_mover.Editing)
                {
                    using (Matrix m = m_mover.EditMatrix)
                    {
                        m.TransformPoints(pt);
                    }
                }
                return new KeyValuePair<CyVertex, CyVertex>(new CyVertex(pt[0]), base.StartEnd.Value);
            }
        }
    }

    /// <summary>A preview of a banded wire: a line of the preview color (a GDE shape, as the editor's canvas holds).</summary>
    public class CyRbrWirePreviewShape : CyGdeWirePreviewShape
    {
        public CyRbrWirePreviewShape(PointF[] points, Color color) : base(points)
        {
            SetPreviewColor(color);
        }

        public CyRbrWirePreviewShape(List<PointF> points, Color color) : base(points)
        {
            SetPreviewColor(color);
        }

        private void SetPreviewColor(Color color)
        {
            CyStyle style = new CyStyle(new CyPen(color, 1f), null);
            SetAllStyles(style, style, style, style, style, false);
        }
    }
}
