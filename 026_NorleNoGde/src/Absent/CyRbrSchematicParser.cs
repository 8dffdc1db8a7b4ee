// Written from its callers (the editor's rubber-banding, ValleRixEditor.2.cs): reads the schematic on a
// canvas for the rubber-band router. The router is not rebuilt (030's RoutingManager is a stand-in), and
// neither is this parser: it keeps the selection as it is and finds no wire ends to band, so a move
// with rubber-banding on moves the shapes as a move with it off does.
using System.Collections.Generic;
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Gde.Common
{
    public static class CyRbrSchematicParser
    {
        /// <summary>How far a wire is cut back from a moved shape before it is banded again (-.wiremovedepth).</summary>
        public static int WireRemovalDepth { get; set; }

        /// <summary>Whether each banding is written out as a test case (-.rbrgentestcase).</summary>
        public static bool GenerateTestCase { get; set; }


        /// <summary>The shapes selected now, to select again once the move is dropped.</summary>
        public static List<CyShape> CaptureCurrentSelection(CyCanvas canvas)
        {
            return new List<CyShape>(canvas.SelectedShapes);
        }

        /// <summary>Readies the selection for banding; this stand-in leaves it as it is.</summary>
        public static void TouchUpSelection(CyCanvas canvas)
        {
        }

        /// <summary>The wire ends to band, and the wires the banded routes replace; this stand-in finds none.</summary>
        public static List<CyRbrAnchorPointPair> FindBandingPoints(CyCanvas canvas, out List<CyWireShape> wiresToDrop)
        {
            wiresToDrop = new List<CyWireShape>();
            return new List<CyRbrAnchorPointPair>();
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

        /// <summary>The start and end of each wire to band.</summary>
        public static IEnumerable<KeyValuePair<CyVertex, CyVertex>> DeriveStartEnd(List<CyRbrAnchorPointPair> connections, CyDictionary<uint, int> idCounts)
        {
            foreach (CyRbrAnchorPointPair pair in connections)
            {
                yield return pair.StartEnd;
            }
        }
    }

    /// <summary>A preview of a banded wire: a line of the preview color.</summary>
    public class CyRbrWirePreviewShape : CyWirePreviewShape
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
