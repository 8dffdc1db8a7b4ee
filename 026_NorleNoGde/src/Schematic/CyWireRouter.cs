/*
 * Declares a wire router. Constraints come from a whole schematic or are added and removed one
 * shape at a time, and GetRoute returns the path as a list of points.
 */
using System.Collections.Generic;
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Gde.Schematic
{
    public enum CyBias
    {
        BIASX,
        BIASY
    }

    public interface ICyWireRouter
    {
        CyErr SetConstraint(CySchematic schematic);
        CyErr AddConstraint(CyShape shape);
        CyErr RemoveConstraint(CyShape shape);
        CyErr SetInitialBias(CyBias initialBias);
        /// <summary>
        /// The route runs from source to destination.
        /// </summary>
        List<PointF> GetRoute(PointF source, PointF destination);
    }
}
