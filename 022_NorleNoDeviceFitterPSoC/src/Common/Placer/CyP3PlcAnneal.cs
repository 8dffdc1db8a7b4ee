#define CODE_ANALYSIS

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.IO;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitLib.Tools;
    using NorleNo.Device.FitterPSoC.Common.Arch;

    /// <summary>
    /// Simulated annealer for the PLC3.
    /// </summary>
    internal class CyP3PlcAnneal : ICySimAnnealSoln<object>
    {
        #region interface implementation for ICyPlcAnnealGridComponent

        public interface ICyPlcAnnealGridComponent
        {
            /// <summary>
            /// Compute the grid row number on which the supplied signal resides, given the location it occupies and the
            /// supplied already-computed vector of connection locations, at the given (physical) slot number.
            /// 
            /// This really has to be virtual because the Udbs have to account for the fact that syncs and DPs are in separate columns from the rest of the stuff.
            /// </summary>
            /// <param name="slot">The slot number on which the search should be made.</param>
            /// <param name="sig">The signal flowing from or to this object.</param>
            /// <param name="locations">Vector of signal locations; </param>
            /// <returns>The computed row number.</returns>
            int AnnealGridRow(int slot, CySignal sig, CyVector<string> locations);

            /// <summary>
            /// Compute the grid column number on which the supplied signal appears. Typically, you will simply return the index of the slot.
            /// 
            /// This really has to be virtual because the Udbs have to account for the fact that syncs and DPs are in separate columns from the rest of the stuff.
            /// </summary>
            /// <param name="slot">The slot number on which the search should be made.</param>
            /// <param name="sig">The signal flowing from or to this object.</param>
            /// <param name="locations">Vector of signal locations; </param>
            /// <returns>The computed column number.</returns>
            int AnnealGridCol(int slot, CySignal sig, CyVector<string> locations);

            /// <summary>
            /// Compute the downstream key associated with the given (presumably already computed) signal locations and the indicated slot.
            /// </summary>
            /// <param name="slot">The slot number on which the search should be made.</param>
            /// <param name="sig">The signal flowing from or to this object.</param>
            /// <param name="locations">Vector of signal locations; </param>
            /// <returns>The computed column number.</returns>
            int AnnealGridKey(int slot, CySignal sig, CyVector<string> locations);

            /// <summary>
            /// Fetch the cell at the given slot.
            /// </summary>
            /// <param name="slot">The slot to query.</param>
            /// <returns>The graph node for the associated block in the slot, or null if the cell is empty.</returns>
            CyHGraphNode<CyP3PlcBlock, CySignal> AnnealGridGetSlot(int slot);

            /// <summary>
            /// Clear the cell at the indicated slot of the ICyPlcGridComponent.
            /// </summary>
            /// <param name="slot">The slot to clear out.</param>
            void AnnealGridClearSlot(int slot);

            /// <summary>
            /// Jam the indicated cell into the ICyPlcAnnealGridComponent at the provided slot.  Also return
            /// the cell that was in the slot prior to the jam.
            /// </summary>
            /// <param name="slot">The slot number to jam.</param>
            /// <param name="cell">The cell (or null) to jam.</param>
            /// <param name="replacedCell">The cell that was replaced.  It's like an std::swap.</param>
            void AnnealGridJam(int slot, CyHGraphNode<CyP3PlcBlock, CySignal> cell, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedCell);
        }

        #endregion

        #region Class NetCostInfo

        /// <summary>
        /// Class holding the net cost information.
        /// </summary>
        [DebuggerDisplay("({X},{Y},{Key})")]
        private class GridPoint : ICyCloneable<GridPoint>
        {
            private int m_x, m_y, m_key;

            public GridPoint(int x, int y, int key)
            {
                m_x = x;
                m_y = y;
                m_key = key;
            }

            public override bool Equals(object obj)
            {
                GridPoint other = obj as GridPoint;
                // works for GridPoints and nulls.  null.Equals(whatever)
                // does not work
                if (other == null)
                {
                    return false;
                }
                return (X == other.X) && (Y == other.Y) && (Key == other.Key);
            }

            public override int GetHashCode()
            {
                // Points with swapped coordinates share a hash, for example (1,2,3) and (2,1,3).
                // Equals still tells them apart.
                return m_x ^ m_y ^ m_key;
            }

            public override string ToString()
            {
                return "(" + m_x + "," + m_y + "," + m_key + ")";
            }

            #region Accessors
            public int X { get { return m_x; } }
            public int Y { get { return m_y; } }
            public int Key { get { return m_key; } }
            #endregion

            #region ICyCloneable<GridPoint> Members

            public GridPoint Clone()
            {
                return new GridPoint(m_x, m_y, m_key);
            }

            #endregion

            #region ICloneable Members

            object System.ICloneable.Clone()
            {
                return Clone();
            }

            #endregion
        }

        /// <summary>
        /// Holds the grid points of one net and its cached cost. The cost is valid only after
        /// UpdateCost, or after Exchange outside batch mode.
        /// </summary>
        private class NetCostInfo : ICyCloneable<NetCostInfo>
        {
            private CySet<GridPoint> m_gridPoints;
            private int m_cost;

            public NetCostInfo(CySet<GridPoint> gridPoints)
            {
                m_gridPoints = gridPoints;
            }

            protected NetCostInfo()
            {
            }

            // this is used only when reverting an unapplied batch move
            public void ShallowCopyFrom(NetCostInfo srcNCI)
            {
                m_cost = srcNCI.m_cost;
                m_gridPoints = srcNCI.m_gridPoints;
            }

            /// <summary>
            /// Computes the cost of the net's bounding box on the grid. X is used as the row and Y
            /// as the column. When swapA or swapB is given, any point equal to one is read as the
            /// other, so the cost of a possible move is found without changing the point set.
            /// Worked example: points (0,0) and (3,2) give rows 0..3 and columns 0..2, so
            /// deltaRows=4 and deltaCols=3. The box spans the row 1/2 boundary, so glCost=4. It
            /// does not span the row 5/6 boundary, and because glCost is already nonzero the column
            /// charge is not added. colDelta=2, so the cost is 12+4+2=18. The set must not be
            /// empty, or the min and max stay at their sentinel values; InitialCostCalculation only
            /// creates nets with two or more points.
            /// </summary>
            public int CalcCost(out int minRow, out int minCol, out int maxRow, out int maxCol, GridPoint swapA, GridPoint swapB)
            {
                minRow = minCol = int.MaxValue;
                maxRow = maxCol = int.MinValue;

                foreach (GridPoint gp in m_gridPoints)
                {
                    GridPoint gpp = null;

                    if ((swapA != null) && gp.Equals(swapA))
                    {
                        gpp = swapB;
                    }
                    else if ((swapB != null) && gp.Equals(swapB))
                    {
                        gpp = swapA;
                    }
                    else
                    {
                        gpp = gp;
                    }

                    minRow = Math.Min(minRow, gpp.X);
                    minCol = Math.Min(minCol, gpp.Y);
                    maxRow = Math.Max(maxRow, gpp.X);
                    maxCol = Math.Max(maxCol, gpp.Y);
                }

                int deltaRows = 1 + maxRow - minRow;
                int deltaCols = 1 + maxCol - minCol;

                int glCost = 0;

                // A box that reaches both row 1 or above and row 2 or below adds 4. A box that
                // spans the row 5/6 boundary adds another 4. Both together add 8.
                if ((minRow < 2) && (maxRow > 1))
                {
                    glCost += 4;
                }
                if ((minRow < 6) && (maxRow > 5))
                {
                    glCost += 4;
                }
                // The extra column charge of 1 applies only when neither row boundary is crossed.
                // Example: points (2,0) and (3,1) give 2*2 + 1 + 1 = 6. Points (4,3) and (5,3)
                // share one column and give 2*1 + 0 + 0 = 2.
                if ((deltaCols > 1) && (0 == glCost))
                {
                    // assign a cost of delta columns-1 for change in columns
                    // so cost rewards computation being localized to 1 column
                    // if only a global clock then assume there are 3 routes for the price of 1 so don't charge in the route across
                    glCost = 1;
                }

                int colDelta = deltaCols - 1;

                // cost is area of bounding box + 4 global clock routes + column route + slop factor
                return (deltaRows * deltaCols) + glCost + colDelta;
            }

            public int CalcCost(GridPoint swapA, GridPoint swapB)
            {
                int minRow, minCol, maxRow, maxCol;
                return (CalcCost(out minRow, out minCol, out maxRow, out maxCol, swapA, swapB));
            }

            /// <summary>
            /// If both points are already in the net, exchanging them leaves the same set of
            /// points, so the method returns at once. In that case the cost is not recomputed even
            /// outside batch mode. If neither point is present, nothing is replaced, but the cost
            /// is still recomputed when not in batch mode.
            /// </summary>
            public void Exchange(GridPoint a, GridPoint b, bool isBatchMode)
            {
                int aIndex = m_gridPoints.IndexOf(a);
                int bIndex = m_gridPoints.IndexOf(b);

                if (aIndex >= 0 && bIndex >= 0)
                {
                    return;
                }
                if (aIndex >= 0)
                {
                    m_gridPoints[aIndex] = b;
                }
                if (bIndex >= 0)
                {
                    m_gridPoints[bIndex] = a;
                }
                // Batch mode leaves m_cost stale on purpose. The caller must call UpdateCost once
                // after all exchanges; MoveBatch.Apply and ComputeCostHelper both do this.
                if (false == isBatchMode)
                {
                    UpdateCost();
                }
            }

            public int UpdateCost()
            {
                return (m_cost = CalcCost(null, null));
            }

            public int Cost { get { return m_cost; } }

            public void Print(TextWriter dst)
            {
                int minRow, minCol, maxRow, maxCol;
                CalcCost(out minRow, out minCol, out maxRow, out maxCol, null, null);

                dst.Write("Component points: ");
                foreach (GridPoint ij in m_gridPoints)
                {
                    dst.Write("({0},{1},{2}) ", ij.X, ij.Y, ij.Key);
                }
                dst.WriteLine();
                dst.WriteLine("Grid upper-left: {0},{1}; grid lower-right: {2},{3}. Cost={4}", minRow, minCol, maxRow, maxCol, m_cost);
            }

#pragma warning disable 169
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            internal GridPoint[] GridPoints
            {
                get
                {
                    GridPoint[] points = new GridPoint[m_gridPoints.Count];
                    int i = 0;
                    foreach (GridPoint p in m_gridPoints)
                    {
                        points[i++] = p;
                    }
                    return points;
                }
            }
#pragma warning restore
            #region ICyCloneable<NetCostInfo> Members

            public NetCostInfo Clone()
            {
                NetCostInfo clonedNCI = new NetCostInfo();
                clonedNCI.m_cost = this.m_cost;
                clonedNCI.m_gridPoints = CySet.Clone(this.m_gridPoints);
                return clonedNCI;
            }

            #endregion

            #region ICloneable Members

            object System.ICloneable.Clone()
            {
                return Clone();
            }

            #endregion
        }

        #region struct DPMoveInfo

        /// <summary>
        /// Used when grabbing info about all DP swap executions.  Is used as input to GenerateDPMove().
        /// </summary>
        private struct DPMoveInfo
        {
            public CyHGraphNode<CyP3PlcBlock, CySignal> m_srcDPNode;
            public CyP3PlcUdb m_destUdb;

            public DPMoveInfo(CyHGraphNode<CyP3PlcBlock, CySignal> srcDPNode, CyP3PlcUdb destUdb)
            {
                m_srcDPNode = srcDPNode;
                m_destUdb = destUdb;
            }
        }

        #endregion

        #region struct LabMoveInfo

        /// <summary>
        /// Used when grabbing info about all LAB swap executions.  Is used as input to GenerateLabMove().
        /// </summary>
        private struct LabMoveInfo
        {
            public CyHGraphNode<CyP3PlcBlock, CySignal> m_srcLabNode;
            public CyP3PlcUdb m_destUdb;
            public int m_destSlot;

            public LabMoveInfo(CyHGraphNode<CyP3PlcBlock, CySignal> srcLabNode, CyP3PlcUdb destUdb, int destSlot)
            {
                m_srcLabNode = srcLabNode;
                m_destUdb = destUdb;
                m_destSlot = destSlot;
            }
        }

        #endregion

        #region class MoveBatch

        /// <summary>
        /// An executable batch, necessary when there are moves that must be made together.
        /// </summary>
        private class MoveBatch
        {
            /// <summary>
            /// m_ncis lists each affected net once. The map may hold several exchanges for the same
            /// net.
            /// </summary>
            private CySet<NetCostInfo> m_ncis;                                      // set of all NCIs affected by this soln
            private CyDictionary<NetCostInfo, CyVector<CyPair<GridPoint, GridPoint>>> m_moveMap;    // map of NCI -> exchanges
            private CySet<NetCostInfo> m_origNCIData;                               // true copy of origianl data before moves
            private bool m_bCanRevert;                                              // flag to denote whether this is revertable

            public MoveBatch(bool canRevert)
            {
                m_bCanRevert = canRevert;
                m_ncis = new CySet<NetCostInfo>();
                m_moveMap = new CyDictionary<NetCostInfo, CyVector<CyPair<GridPoint, GridPoint>>>();
            }

            public MoveBatch()
                : this(false)
            {
            }

            public bool CanRevert { get { return m_bCanRevert; } }

            /// <summary>
            /// Exchanges are only queued here. Nothing changes until Apply.
            /// </summary>
            public void AddMove(NetCostInfo nci, GridPoint src, GridPoint dst)
            {
                m_ncis.Add(nci);
                CyVector<CyPair<GridPoint, GridPoint>> exchanges = null;
                if (false == m_moveMap.TryGetValue(nci, out exchanges))
                {
                    exchanges = new CyVector<CyPair<GridPoint, GridPoint>>();
                    m_moveMap[nci] = exchanges;
                }
                exchanges.Add(new CyPair<GridPoint, GridPoint>(src, dst));
            }

            /// <summary>
            /// Sums the cached costs before any exchange. It then runs every queued exchange with
            /// cost updates deferred and recomputes each affected net once. The return value is the
            /// total cost change. m_moveMap is set to null afterwards, so a batch can be applied
            /// only once. When the batch can revert, the clone must be taken before the exchanges,
            /// or there would be nothing to restore.
            /// </summary>
            public int Apply()
            {
                if (this.CanRevert)
                {
                    // make a copy of all the original NCI data for later reversion
                    m_origNCIData = CySet.Clone(m_ncis);
                }

                int oldCost = 0;
                int newCost = 0;
                // compute the "old" net cost of all affected NCIs
                foreach (NetCostInfo nci in m_ncis)
                {
                    oldCost += nci.Cost;
                }
                foreach (KeyValuePair<NetCostInfo, CyVector<CyPair<GridPoint, GridPoint>>> ncid in m_moveMap)
                {
                    foreach (CyPair<GridPoint, GridPoint> swap in ncid.Value)
                    {
                        ncid.Key.Exchange(swap.First, swap.Second, true);
                    }
                }
                // update map of each affected NCI
                foreach (NetCostInfo nci in m_ncis)
                {
                    newCost += nci.UpdateCost();
                }
                // Dropping the map means a second Apply call would fail. Create a new MoveBatch
                // for every move.
                m_moveMap = null;
                return (newCost - oldCost);
            }

            /// <summary>
            /// Used to revert the temporary changes wrought by the supplied MoveBatch object.
            /// Called only when not applying a move.
            /// </summary>
            public void RevertNCIs()
            {
                Debug.Assert(this.CanRevert);
                // This pairs each net with its clone by index. It relies on CySet.Clone keeping
                // the element order of m_ncis.
                for (int i = 0; i < m_ncis.Count; ++i)
                {
                    m_ncis[i].ShallowCopyFrom(m_origNCIData[i]);
                }
            }
        }

        #endregion

        #region abstract class PlcMove

        /// <summary>
        /// Abstract container class for all PLC moves, since the cost computations and undo functions are ubiquitous.
        /// </summary>
        private abstract class PlcMove : IPlcMove
        {
            #region Data members

            protected CyHGraphNode<CyP3PlcBlock, CySignal> m_srcObj;
            protected ICyPlcAnnealGridComponent m_dest;
            protected int m_srcSlot;														// src, dest slot if batch type, or add'l info if not.
            protected int m_destSlot;														// batch types, dest lab # if a shared-lab type::Id stored in signal
            private CyBitSet m_affectedSet;

            #endregion

            #region Constructors

            protected PlcMove(CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, ICyPlcAnnealGridComponent dest, int srcSlot, int destSlot)
            {
                m_srcObj = srcObj;
                m_dest = dest;
                m_srcSlot = srcSlot;						// semantics overloaded
                m_destSlot = destSlot;						// semantics overloaded
                Debug.Assert(null != m_srcObj.Data.Owner);
            }

            #endregion

            public void Init(CyDictionary<CyP3PlcBlock, CyBitSet> affectedSetCache)
            {
                m_affectedSet = GetAffectedSet(affectedSetCache);
            }

            #region Protected helpers

            /// <summary>
            /// The signals touched by a move are those of the source block, plus those of the block
            /// it will displace if the destination slot is occupied. Every block placed by
            /// InitialCostCalculation must have an entry in the cache, or the indexer will fail.
            /// </summary>
            protected CyBitSet GetAffectedSet(CyDictionary<CyP3PlcBlock, CyBitSet> affectedSetCache)
            {
                CyBitSet srcBitSet = affectedSetCache[m_srcObj.Data];
                CyHGraphNode<CyP3PlcBlock, CySignal> destBlk = m_dest.AnnealGridGetSlot(m_destSlot);
                if (null == destBlk)
                {
                    return srcBitSet;
                }
                Debug.Assert(null != destBlk.Data);
                CyBitSet destBitSet = affectedSetCache[destBlk.Data];
                CyBitSet unionSet = new CyBitSet(srcBitSet);
                unionSet.Or(destBitSet);
                return unionSet;
            }

            /// <summary>
            /// For one signal, builds the point exchanges that this move causes. The first pair
            /// moves the source block's point from the source slot to the destination slot. A
            /// second pair moves the displaced destination block's point back. The second pair is
            /// added only when its locations are not already covered by the first, and only when
            /// its points differ from the first pair. Otherwise it would undo the first exchange.
            /// </summary>
            protected void ComputeSwapSet(CySignal sig, CyVector<CyPair<GridPoint, GridPoint>> swaps)
            {
                ICyPlcAnnealGridComponent srcContainer = m_srcObj.Data.Owner as ICyPlcAnnealGridComponent;
                CyHGraphNode<CyP3PlcBlock, CySignal> dest = m_dest.AnnealGridGetSlot(m_destSlot);

                GridPoint srcSwap = null;
                GridPoint destSwap = null;

                GridPoint destSrcSwap = null;
                GridPoint destDestSwap = null;

                CyVector<string> destLocations = null;

                CyVector<string> locations = m_srcObj.Data.SignalLocations(sig);
                if (null != locations)
                {
                    // Always add it to the collection
                    srcSwap = new GridPoint(srcContainer.AnnealGridRow(m_srcSlot, sig, locations), srcContainer.AnnealGridCol(m_srcSlot, sig, locations), srcContainer.AnnealGridKey(m_srcSlot, sig, locations));
                    destSwap = new GridPoint(m_dest.AnnealGridRow(m_destSlot, sig, locations), m_dest.AnnealGridCol(m_destSlot, sig, locations), m_dest.AnnealGridKey(m_destSlot, sig, locations));
                }
                bool destIsEmpty = dest == null;
                if (false == destIsEmpty)
                {
                    // It's not always the case that the destination slot isn't null
                    destLocations = dest.Data.SignalLocations(sig);
                    if (null != destLocations)
                    {
                        destSrcSwap = new GridPoint(srcContainer.AnnealGridRow(m_srcSlot, sig, destLocations), srcContainer.AnnealGridCol(m_srcSlot, sig, destLocations), srcContainer.AnnealGridKey(m_srcSlot, sig, destLocations));
                        destDestSwap = new GridPoint(m_dest.AnnealGridRow(m_destSlot, sig, destLocations), m_dest.AnnealGridCol(m_destSlot, sig, destLocations), m_dest.AnnealGridKey(m_destSlot, sig, destLocations));
                    }
                }
                bool locationsAreCovered;
                // When the destination is empty, the source's owner decides whether a null
                // location set matches. Otherwise the destination block compares its own locations
                // with the source's.
                locationsAreCovered = destIsEmpty ? m_srcObj.Data.Owner.LocationsMatch(null, locations) : dest.Data.LocationsMatch(destLocations, locations);

                if (null != locations)
                {
                    swaps.Add(new CyPair<GridPoint, GridPoint>(srcSwap, destSwap));
                    // Add a swap for the source <-> destination
                }

                if ((null != destLocations) && (false == locationsAreCovered))
                {
                    Debug.Assert(false == destIsEmpty);
                    if ((destDestSwap.Equals(destSwap) == false) || (destSrcSwap.Equals(srcSwap) == false))
                    {
                        swaps.Add(new CyPair<GridPoint, GridPoint>(destDestSwap, destSrcSwap));
                        // Add a swap for destination -> source, if they are not already on grid points that were
                        // added to the swap map
                    }
                }
            }

            /// <summary>
            /// Called by both Apply() and ComputeCost() to insert a set of allocated resource swaps into the MoveBatch
            /// </summary>
            /// <param name="batch">MoveBatch object to insert entries into</param>
            protected void InsertIntoBatch(MoveBatch batch, CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo)
            {
                ICyPlcAnnealGridComponent adt = m_srcObj.Data.Owner as ICyPlcAnnealGridComponent;
                CyHGraphNode<CyP3PlcBlock, CySignal> dest = m_dest.AnnealGridGetSlot(m_destSlot);

                NetCostInfo nci;
                foreach (int sigId in m_affectedSet)
                {
                    if (false == sigIdToCostInfo.TryGetValue(sigId, out nci))
                    {
                        continue;
                    }

                    CySignal sig = signals.GetKeyById(sigId);
                    CyVector<CyPair<GridPoint, GridPoint>> moveSwaps = new CyVector<CyPair<GridPoint, GridPoint>>();

                    ComputeSwapSet(sig, moveSwaps);

                    for (int i = 0; i < moveSwaps.Count; ++i)
                    {
                        GridPoint srcSwap = moveSwaps[i].First;
                        GridPoint destSwap = moveSwaps[i].Second;

                        // insert a move into the batch for all GPs that correspond to the net
                        batch.AddMove(nci, srcSwap, destSwap);
                    }
                }
            }

            /// <summary>
            /// Returns the sum of new cost minus old cost over every net touched by the move's
            /// blocks. Signals with no cost entry, such as single-point, constant or zero nets, are
            /// skipped. updateNCI=true commits the new points and costs; false leaves every net
            /// unchanged.
            /// </summary>
            private int ComputeCostHelper(CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo, bool updateNCI)
            {
                int oldCost = 0;
                int newCost = 0;

                foreach (int sigId in m_affectedSet)
                {
                    NetCostInfo nci;
                    if (false == sigIdToCostInfo.TryGetValue(sigId, out nci))
                    {
                        continue;
                    }

                    int thisOldCost = nci.Cost;
                    int thisNewCost = 0;

                    CySignal sig = signals.GetKeyById(sigId);
                    CyVector<CyPair<GridPoint, GridPoint>> moveSwaps = new CyVector<CyPair<GridPoint, GridPoint>>();

                    ComputeSwapSet(sig, moveSwaps);

                    // With a single swap, the cost can be evaluated without changing anything, by
                    // using the swap arguments of CalcCost. With two or more swaps, the exchanges
                    // must really be made. So for a cost-only query the net is cloned first and
                    // restored afterwards, which leaves the cached state exactly as it was.
                    if (1 == moveSwaps.Count)
                    {
                        GridPoint srcSwap = moveSwaps[0].First;
                        GridPoint destSwap = moveSwaps[0].Second;
                        if (updateNCI)
                        {
                            nci.Exchange(srcSwap, destSwap, false);
                            thisNewCost = nci.Cost;
                        }
                        else
                        {
                            thisNewCost = nci.CalcCost(srcSwap, destSwap);
                        }
                    }
                    else
                    {
                        // Save the current NCI; since this is a batch move, we don't want to risk revision
                        // of the cost by injecting all the spot changes in.  However, since we have all the
                        // changes, we can compute the net cost of the NCI without updating the GPs in it.
                        // But, for the full applied move, we want to exchange everything and update the cost
                        // in the NCI once.
                        NetCostInfo tempNCI = null;
                        if (!updateNCI)
                        {
                            tempNCI = nci.Clone();
                        }

                        for (int i = 0; i < moveSwaps.Count; ++i)
                        {
                            GridPoint srcSwap = moveSwaps[i].First;
                            GridPoint destSwap = moveSwaps[i].Second;
                            // insert a move into the batch for all GPs that correspond to the net
                            nci.Exchange(srcSwap, destSwap, true);
                        }
                        // UpdateCost stores the new cost in the net itself. The restore below is
                        // what undoes this for a cost-only query.
                        thisNewCost = nci.UpdateCost();
                        if (!updateNCI && tempNCI != null)
                        {
                            // The NCI isn't supposed to have changed...
                            nci.ShallowCopyFrom(tempNCI);
                        }
                    }
                    oldCost += thisOldCost;
                    newCost += thisNewCost;
                }
                return (newCost - oldCost);
            }

            /// <summary>
            /// Applies a move, common to all types.  Used internally by subclasses in implementing PlcMove.Apply().
            /// </summary>
            /// <returns>The cost change after applying the move.</returns>
            protected int ApplyCommon(CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo, MoveBatch batch)
            {
                int deltaCost = 0;
                if (batch != null)
                {
                    InsertIntoBatch(batch, signals, sigIdToCostInfo);
                }
                else
                {
                    deltaCost = ComputeCostHelper(signals, sigIdToCostInfo, true);
                }
                ICyPlcAnnealGridComponent srcAdt = (ICyPlcAnnealGridComponent)m_srcObj.Data.Owner;
                CyHGraphNode<CyP3PlcBlock, CySignal> replaced;     // jam will return what it replaced in the dest block
                // The jam returns the previous occupant of the destination. If there was one, it
                // goes into the source slot, making the move a swap. Otherwise the source slot is
                // emptied. The grid occupancy therefore always matches the grid points swapped in
                // the nets.
                m_dest.AnnealGridJam(m_destSlot, m_srcObj, out replaced);
                if (null != replaced)
                {
                    // rotate the dest into the src -- cost calc below will take care of that!
                    CyHGraphNode<CyP3PlcBlock, CySignal> unused;   // chuck the return - should be null: src is getting cleared below unconditionally
                    srcAdt.AnnealGridJam(m_srcSlot, replaced, out unused);
                }
                else
                {
                    srcAdt.AnnealGridClearSlot(m_srcSlot);
                }
                return deltaCost;
            }

            protected int ComputeCostCommon(CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo, MoveBatch batch)
            {
                if (batch != null)
                {
                    InsertIntoBatch(batch, signals, sigIdToCostInfo);
                    return 0;
                }
                else
                {
                    return ComputeCostHelper(signals, sigIdToCostInfo, false);
                }
            }
            #endregion

            #region Virtual methods

            public virtual int Apply(CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo, MoveBatch batch)
            {
                return ApplyCommon(signals, sigIdToCostInfo, batch);
            }

            public virtual int ComputeCost(CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo, MoveBatch batch)
            {
                return ComputeCostCommon(signals, sigIdToCostInfo, batch);
            }

            #endregion

            public override string ToString()
            {
                return string.Format("{0} slot {1} to {2} slot {3}",
                    m_srcObj.Data.Owner.Location.ToString(), m_srcSlot, (m_dest as CyP3PlcBlock).Location.ToString(), m_destSlot);
            }
        }

        #endregion

        #region Batch-capable move types

        #region class PlcIoMove

        /// <summary>
        /// A move that moves a single IO.
        /// 
        /// (Manufacturing note: all of the subordinate IOs in a bundle are created as trailers of the ganging IO -- they're not created into the solution.)
        /// </summary>
        private class PlcIoMove : PlcMove
        {
            private PlcIoMove m_nextIoMove;

            protected PlcIoMove(CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyPkPlcIOPort dest, int srcSlot, int destSlot, PlcIoMove nextIoMove)
                : base(srcObj, dest, srcSlot, destSlot)
            {
                m_nextIoMove = nextIoMove;
            }

            public static PlcIoMove Create(CyDictionary<CyP3PlcBlock, CyBitSet> affectedSetCache, CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, int srcSlot,
                                            CyPkPlcIOPort dest, int destSlot, PlcIoMove nextIoMove)
            {
                PlcIoMove ret = new PlcIoMove(srcObj, dest, srcSlot, destSlot, nextIoMove);
                ret.Init(affectedSetCache);
                return ret;
            }

            public override int Apply(CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo, MoveBatch batch)
            {
                // A bundle with trailing pins must move as one unit. All pin moves go into one
                // batch, so each affected net is recomputed once.
                if (m_nextIoMove != null)
                {
                    batch = new MoveBatch();
                    for (PlcIoMove pim = this; pim != null; pim = pim.m_nextIoMove)
                    {
                        pim.ApplyCommon(signals, sigIdToCostInfo, batch);
                    }
                    int ret = batch.Apply();
                    return (ret);
                }
                else
                {
                    return base.Apply(signals, sigIdToCostInfo, null);
                }
            }

            public override int ComputeCost(CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo, MoveBatch batch)
            {
                if (m_nextIoMove != null)
                {
                    // The batch is reverted after Apply, so a cost query leaves every net
                    // unchanged. The grid itself is never touched here, because ComputeCostCommon
                    // does not jam.
                    batch = new MoveBatch(true);
                    for (PlcIoMove pim = this; pim != null; pim = pim.m_nextIoMove)
                    {
                        pim.ComputeCostCommon(signals, sigIdToCostInfo, batch);
                    }
                    int ret = batch.Apply();
                    batch.RevertNCIs();
                    return ret;
                }
                else
                {
                    return base.ComputeCost(signals, sigIdToCostInfo, null);
                }
            }
        }

        #endregion

        #region class PlcIntrMove

        /// <summary>
        /// A move that moves a single interrupt.
        /// </summary>
        private class PlcIntrMove : PlcMove
        {
            protected PlcIntrMove(CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcIntrHod dest, int srcSlot, int destSlot)
                : base(srcObj, dest, srcSlot, destSlot)
            {
            }

            public static PlcIntrMove Create(CyDictionary<CyP3PlcBlock, CyBitSet> affectedSetCache, CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcIntrHod dest, int destSlot)
            {
                // The interrupt id serves as the source slot.
                int intrId = srcObj.Data.AsIntr.Location.IntrId;
                PlcIntrMove ret = new PlcIntrMove(srcObj, dest, intrId, destSlot);
                ret.Init(affectedSetCache);
                return ret;
            }
        }

        #endregion
        #region class PlcDrqMove

        /// <summary>
        /// A move that moves a single drq.
        /// </summary>
        private class PlcDrqMove : PlcMove
        {
            protected PlcDrqMove(CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcDrqHod dest, int srcSlot, int destSlot)
                : base(srcObj, dest, srcSlot, destSlot)
            {
            }

            public static PlcDrqMove Create(CyDictionary<CyP3PlcBlock, CyBitSet> affectedSetCache, CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcDrqHod dest, int destSlot)
            {
                int drqId = srcObj.Data.AsDrq.Location.DrqId;
                PlcDrqMove ret = new PlcDrqMove(srcObj, dest, drqId, destSlot);
                ret.Init(affectedSetCache);
                return ret;
            }
        }

        #endregion
        #region class PlcFFBlockMove

        /// <summary>
        /// A move that moves a single FFBlock.
        /// </summary>
        private class PlcFFBMove : PlcMove
        {
            protected PlcFFBMove(CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcFFBlockHod dest, int srcSlot, int destSlot)
                : base(srcObj, dest, srcSlot, destSlot)
            {
            }

            public static PlcFFBMove Create(CyDictionary<CyP3PlcBlock, CyBitSet> affectedSetCache, CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcFFBlockHod dest, int destSlot)
            {
                int blockId = srcObj.Data.AsFFBlock.Location.BlkId;
                PlcFFBMove ret = new PlcFFBMove(srcObj, dest, blockId, destSlot);
                ret.Init(affectedSetCache);
                return ret;
            }
        }

        #endregion

        #region class PlcStatusMove

        /// <summary>
        /// A move that moves a single status block.
        /// </summary>
        private class PlcStatusMove : PlcMove
        {
            protected PlcStatusMove(CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcUdb dest)
                : base(srcObj, dest, 3, 3)
            {
            }

            public static PlcStatusMove Create(CyDictionary<CyP3PlcBlock, CyBitSet> affectedSetCache, CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcUdb dest)
            {
                PlcStatusMove ret = new PlcStatusMove(srcObj, dest);
                ret.Init(affectedSetCache);
                return ret;
            }
        }

        #endregion

        #region class PlcCtrlMove

        /// <summary>
        /// A move that moves a single control register.
        /// </summary>
        private class PlcCtrlMove : PlcMove
        {
            protected PlcCtrlMove(CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcUdb dest)
                : base(srcObj, dest, 4, 4)
            {
            }

            public static PlcCtrlMove Create(CyDictionary<CyP3PlcBlock, CyBitSet> affectedSetCache, CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcUdb dest)
            {
                PlcCtrlMove ret = new PlcCtrlMove(srcObj, dest);
                ret.Init(affectedSetCache);
                return ret;
            }
        }

        #endregion

        #region class PlcDPMove

        /// <summary>
        /// A move that moves a single datapath -- but nothing else right now(!!)
        /// </summary>
        private class PlcDPMove : PlcMove
        {
            private PlcDPMove m_nextDPMove;

            protected PlcDPMove(CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcUdb dest, PlcDPMove nextDPMove)
                : base(srcObj, dest, 2, 2)
            {
                m_nextDPMove = nextDPMove;
            }

            public static PlcDPMove Create(CyDictionary<CyP3PlcBlock, CyBitSet> affectedSetCache, CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcUdb dest, PlcDPMove nextDPMove)
            {
                PlcDPMove ret = new PlcDPMove(srcObj, dest, nextDPMove);
                ret.Init(affectedSetCache);
                return ret;
            }

            public override int Apply(CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo, MoveBatch batch)
            {
                if (m_nextDPMove != null)
                {
                    // Every DP in the chain moves in one batch, so the cost change is counted once
                    // per affected net.
                    batch = new MoveBatch();
                    for (PlcDPMove pdm = this; pdm != null; pdm = pdm.m_nextDPMove)
                    {
                        pdm.ApplyCommon(signals, sigIdToCostInfo, batch);
                    }
                    int ret = batch.Apply();
                    return (ret);
                }
                else
                {
                    return base.Apply(signals, sigIdToCostInfo, null);
                }
            }

            public override int ComputeCost(CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo, MoveBatch batch)
            {
                if (m_nextDPMove != null)
                {
                    batch = new MoveBatch(true);
                    for (PlcDPMove pdm = this; pdm != null; pdm = pdm.m_nextDPMove)
                    {
                        pdm.ComputeCostCommon(signals, sigIdToCostInfo, batch);
                    }
                    int ret = batch.Apply();
                    batch.RevertNCIs();
                    return ret;
                }
                else
                {
                    return base.ComputeCost(signals, sigIdToCostInfo, null);
                }
            }
        }

        #endregion

        #region class PlcLabMove

        /// <summary>
        /// A move that moves a single LAB -- but nothing else right now(!!)
        /// </summary>
        private class PlcLabMove : PlcMove
        {
            private PlcLabMove m_nextLabMove;

            protected PlcLabMove(CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcUdb dest, int srcSlot, int destSlot, PlcLabMove nextLabMove)
                : base(srcObj, dest, srcSlot, destSlot)
            {
                m_nextLabMove = nextLabMove;
            }

            public static PlcLabMove Create(CyDictionary<CyP3PlcBlock, CyBitSet> affectedSetCache, CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcUdb dest, int destSlot, PlcLabMove nextLabMove)
            {
                // The lab's logic block id serves as the source slot.
                int logBlkId = srcObj.Data.AsLab.Location.LogBlkId;

                PlcLabMove ret = new PlcLabMove(srcObj, dest, logBlkId, destSlot, nextLabMove);
                ret.Init(affectedSetCache);
                return ret;
            }

            public override int Apply(CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo, MoveBatch batch)
            {
                if (m_nextLabMove != null)
                {
                    // Every lab in the carry chain moves in one batch.
                    batch = new MoveBatch();
                    for (PlcLabMove plm = this; plm != null; plm = plm.m_nextLabMove)
                    {
                        plm.ApplyCommon(signals, sigIdToCostInfo, batch);
                    }
                    int ret = batch.Apply();
                    return (ret);
                }
                else
                {
                    return base.Apply(signals, sigIdToCostInfo, null);
                }
            }

            public override int ComputeCost(CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo, MoveBatch batch)
            {
                if (m_nextLabMove != null)
                {
                    batch = new MoveBatch(true);
                    for (PlcLabMove plm = this; plm != null; plm = plm.m_nextLabMove)
                    {
                        plm.ComputeCostCommon(signals, sigIdToCostInfo, batch);
                    }
                    int ret = batch.Apply();
                    batch.RevertNCIs();
                    return ret;
                }
                else
                {
                    return base.ComputeCost(signals, sigIdToCostInfo, null);
                }
            }
        }

        #endregion

        #region class PlcSyncMove

        /// <summary>
        /// A move that moves a single sync -- but nothing else right now(!!)
        /// </summary>
        private class PlcSyncMove : PlcMove
        {
            protected PlcSyncMove(CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, CyP3PlcUdb dest, int srcSlot, int destSlot)
                : base(srcObj, dest, srcSlot, destSlot)
            {
            }

            public static PlcSyncMove Create(CyDictionary<CyP3PlcBlock, CyBitSet> affectedSetCache, CyHGraphNode<CyP3PlcBlock, CySignal> srcObj, int srcSlot, CyP3PlcUdb dest, int destSlot)
            {
                PlcSyncMove ret = new PlcSyncMove(srcObj, dest, srcSlot, destSlot);
                ret.Init(affectedSetCache);
                return ret;
            }
        }

        #endregion

        #endregion

        #endregion

        #region class IPlcMove

        private interface IPlcMove
        {
            /// <summary>
            /// Applies the move, and adjusts the net costs depending on the way in which the move was made.
            /// </summary>
            /// <returns>The change in cost caused by the move; negative implies cost decrease, positive implies cost increase.</returns>
            int Apply(CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo, MoveBatch batch);
            int ComputeCost(CyIdMap<CySignal> signals, CyDictionary<int, NetCostInfo> sigIdToCostInfo, MoveBatch batch);
        }

        #endregion

        /// <summary>
        /// The kinds of moves the annealer can generate, one per movable block type.
        /// </summary>
        private const int LAB_MOVE = 0;
        private const int DP_MOVE = 1;
        private const int CTRL_MOVE = 2;
        private const int STATUS_MOVE = 3;
        private const int SYNC_MOVE = 4;
        private const int INTR_MOVE = 5;
        private const int DRQ_MOVE = 6;
        private const int IO_MOVE = 7;
        private const int FFB_MOVE = 8;

        // Only one data member of note, which is a reference to the needed annealng input
        // (the rest are ancillary temporaries)
        private CyVector<CyP3PlcUdb> m_udbGrid;
        private CyVector<CyP3PlcIntrHod> m_intrHods;
        private CyVector<CyP3PlcDrqHod> m_drqHods;
        private CyVector<CyPkPlcIOPort> m_ioPorts;
        private CyDictionary<CyPkFFBLocation.FFBType, CyP3PlcFFBlockHod> m_ffBlocks;
        private CyDictionary<CyComp, CyP3PlcBlock> m_compToPlcBlkMap;

        // since this data tends to get accessed in separate parts,
        // might be easier on the brain if each cost-tracking one got its own data item
        private CyDictionary<int, NetCostInfo> m_sigIdToCostInfo;	// signal ID -> NepCostInfo
        private CyDictionary<CyP3PlcBlock, CyBitSet> m_affectedSigIdCache;		// signal Ids that are affected by a block
        private CyDictionary<CyP3PlcLab, CyHGraphNode<CyP3PlcBlock, CySignal>> m_labToPlcNodeMap;	// graph node for CCs
        private CyDictionary<CyP3PlcDP, CyHGraphNode<CyP3PlcBlock, CySignal>> m_dpToPlcNodeMap;	// graph node for DP chains

        private CyHyperGraph<CyP3PlcBlock, CySignal> m_plcGraph;

        private TextWriter m_rptOutput;

        private CyRandom m_rand;

        private CyIdMap<CySignal> m_signalIds;
        private int m_currCost;

        private CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_moveableLabs;
        private CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_moveableDPs;
        private CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_moveableCtrls;
        private CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_moveableStatus;
        private CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_moveableSyncs;
        private CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_moveableInts;
        private CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_moveableDrqs;
        private CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_moveableIOs;
        private CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_moveableFFBs;
        private CyVector<CyPair<CyP3PlcUdb, int>> m_destLabSlots;
        private CyVector<CyP3PlcUdb> m_destDPSlots;
        private CyVector<CyP3PlcUdb> m_destCtrlSlots;
        private CyVector<CyP3PlcUdb> m_destStatusSlots;
        private CyVector<CyPair<CyP3PlcUdb, int>> m_destSyncSlots;
        private CyVector<CyPair<CyP3PlcIntrHod, int>> m_destIntrSlots;
        private CyVector<CyPair<CyP3PlcDrqHod, int>> m_destDrqSlots;
        private CyVector<CyPair<CyPkPlcIOPort, int>> m_destIoSlots;
        private CyVector<CyPair<CyP3PlcFFBlockHod, int>> m_destFFBSlots;

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="udbGrid">Array of UDBs.</param>
        /// <param name="signalIds">The SignalIds map.</param>
        public CyP3PlcAnneal(CyVector<CyP3PlcUdb> udbGrid,
                            CyVector<CyP3PlcIntrHod> intrHods,
                            CyVector<CyP3PlcDrqHod> drqHods,
                            CyVector<CyPkPlcIOPort> ioPorts,
                            CyDictionary<CyPkFFBLocation.FFBType, CyP3PlcFFBlockHod> ffBlocks,
                            CyDictionary<CyComp, CyP3PlcBlock> compToPlcBlkMap,
                            CyIdMap<CySignal> signalIds,
                            CyHyperGraph<CyP3PlcBlock, CySignal> plcGraph,
                            TextWriter rptOutput,
                            uint seed = 0U)
        {
            m_udbGrid = udbGrid;
            m_intrHods = intrHods;
            m_drqHods = drqHods;
            m_ioPorts = ioPorts;
            m_ffBlocks = ffBlocks;
            m_compToPlcBlkMap = compToPlcBlkMap;
            m_rptOutput = rptOutput;
            m_plcGraph = plcGraph;

            // use an arbitrary fixed seed when none is supplied
            if (0U == seed)
            {
                seed = 114161200U;
            }
            m_rand = new CyRandom(seed);
            m_signalIds = signalIds;
        }

        /// <summary>
        /// Computes the current cost of the current solution.  The annealer calls this whenever it determines there is no cached cost.
        /// </summary>
        /// <returns>The net cost of the current solution, computed on-the-fly.</returns>
        public double Cost()
        {
            // The first call builds all net costs. Later calls return the running total that
            // ApplyMove keeps up to date.
            if (null == m_sigIdToCostInfo)
            {
                InitialCostCalculation();
            }
            return (m_currCost);
        }

        /// <summary>
        /// Computes the cost of a given move.  The annealer calls this whenever it wants to know the cost of a move.  The cost should be a differential (since the
        /// net cost is maintained in an member variable).  If the Cost() function was used to determine the cost of the current solution, the m_currCost member variable
        /// will be sync'ed to the current solution, and a differential change is all that is required.
        /// </summary>
        /// <param name="move">An opaque object passed verbatim from a call to GenerateRandomMove.</param>
        /// <returns>The change in cost caused by the move.</returns>
        public double Cost(object move)
        {
            // Returns the total cost the solution would have after the move, meaning the current
            // cost plus the delta, not the delta alone. Nothing is changed, because the batch is
            // null and ComputeCost restores any net it touches. This requires that Cost() has run
            // first, so that m_sigIdToCostInfo exists.
            IPlcMove plcMove = (IPlcMove)move;
            int deltaCost = plcMove.ComputeCost(m_signalIds, m_sigIdToCostInfo, null);

            return (m_currCost + deltaCost);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private int DebugComputeCost()
        {
            int counterCheck = 0;
            foreach (KeyValuePair<int, NetCostInfo> ncipair in m_sigIdToCostInfo)
            {
                counterCheck += ncipair.Value.Cost;
            }
            return counterCheck;
        }

        /// <summary>
        /// Applies the move that was randomly generated by GenerateRandomMove.  The move should apply
        /// exactly the changes encoded in the move, and keep all net costs up to date.
        /// </summary>
        /// <param name="move">The opaque object-type move passed from the annealer.</param>
        public void ApplyMove(object move)
        {
            IPlcMove plcMove = (IPlcMove)move;
            // m_currCost stays equal to the sum of all net costs only if every applied move
            // reports its exact delta. DebugComputeCost can recompute that sum for comparison.
            int deltaCost = plcMove.Apply(m_signalIds, m_sigIdToCostInfo, null);
            m_currCost += deltaCost;
        }

        /// <summary>
        /// Informs the cost function that the temperature has changed.  The cost function is free to do whatever it wants.
        /// </summary>
        public void TemperatureChanged()
        {
        }

        /// <summary>
        /// Generates a random move, somehow.  The move is opaque to the annealer, and presumably its type of exact contents have meanings to the cost
        /// function.  The options for how to make a move, are (this is not exhaustive):
        /// 
        /// - swapping two slots in the PLC
        /// - moving a single item from one PLC slot to another
        /// - jamming an item into a PLC slot, and displacing one currently in that slot somewhere into another slot
        /// </summary>
        /// <param name="fracBudgetConsumed">The fraction of the total anneal budget (timeout period, but could also mean something else) that is currently consumed.</param>
        /// <param name="temperature">The current anneal temperature.</param>
        /// <remarks>Returning null indicates that the anneal is not possible.</remarks>
        public object GenerateRandomMove(double fracBudgetConsumed, double temperature)
        {
            // A negative temperature stops the anneal, because returning null means no move is
            // possible.
            if (temperature < 0)
            {
                return null;
            }

            // Have to generate the candidate moves this late, as all the items must be in the PLC to be considered
            if (m_moveableLabs == null && false == GenerateCandidateMoves())
            {
                return null;
            }

            // Generate the random move type, randomly roll to see if a block of this current type
            // has eligible moves, and then do a move on that block, otherwise go to the next block type.
            bool failLab = false, failDP = false, failCtrl = false, failStatus = false, failSyncs = false;
            bool failIntrs = false, failDrqs = false, failIO = false, failFFB = false;
            while (failLab == false || failDP == false ||
                    failCtrl == false || failStatus == false || failSyncs == false ||
                    failIntrs == false || failDrqs == false || failIO == false ||
                    failFFB == false)
            {
                IPlcMove newMove = null;

                // Each call picks one of the nine move kinds with equal chance. A kind that cannot
                // produce a move is marked failed and not retried in this call. The loop ends only
                // when all nine have failed, and then null is returned. The fail flags start fresh
                // on every call.
                int moveType = m_rand.Next(9);
                switch (moveType)
                {
                    case LAB_MOVE:
                        if (false == failLab)
                        {
                            newMove = GenerateLabMove();
                            if (null == newMove)
                            {
                                failLab = true;
                            }
                            else
                            {
                                return newMove;
                            }
                        }
                        break;
                    case DP_MOVE:
                        if (false == failDP)
                        {
                            newMove = GenerateDPMove();
                            if (null == newMove)
                            {
                                failDP = true;
                            }
                            else
                            {
                                return newMove;
                            }
                        }
                        break;
                    case CTRL_MOVE:
                        if (false == failCtrl)
                        {
                            newMove = GenerateSCMove(moveType);
                            if (null == newMove)
                            {
                                failCtrl = true;
                            }
                            else
                            {
                                return newMove;
                            }
                        }
                        break;
                    case STATUS_MOVE:
                        if (false == failStatus)
                        {
                            newMove = GenerateSCMove(moveType);
                            if (null == newMove)
                            {
                                failStatus = true;
                            }
                            else
                            {
                                return newMove;
                            }
                        }
                        break;
                    case SYNC_MOVE:
                        if (false == failSyncs)
                        {
                            newMove = GenerateSyncMove();
                            if (null == newMove)
                            {
                                failSyncs = true;
                            }
                            else
                            {
                                return newMove;
                            }
                        }
                        break;
                    case INTR_MOVE:
                        if (false == failIntrs)
                        {
                            newMove = GenerateIntrMove();
                            if (null == newMove)
                            {
                                failIntrs = true;
                            }
                            else
                            {
                                return newMove;
                            }
                        }
                        break;
                    case DRQ_MOVE:
                        if (false == failDrqs)
                        {
                            newMove = GenerateDrqMove();
                            if (null == newMove)
                            {
                                failDrqs = true;
                            }
                            else
                            {
                                return newMove;
                            }
                        }
                        break;
                    case IO_MOVE:
                        if (false == failIO)
                        {
                            newMove = GenerateIoMove();
                            if (null == newMove)
                            {
                                failIO = true;
                            }
                            else
                            {
                                return newMove;
                            }
                        }
                        break;
                    case FFB_MOVE:
                        if (false == failFFB)
                        {
                            newMove = GenerateFFBMove();
                            if (null == newMove)
                            {
                                failFFB = true;
                            }
                            else
                            {
                                return newMove;
                            }
                        }
                        break;
                    default:
                        return null;
                }
            }

            return null;
        }

        #region Cost/Schedule Functions

        public static int InnerMoveLimit(CySimAnnealer<object> annealer)
        {
            // Sets a fixed count of 100 moves tried per temperature step.
            return (100);
        }

        public static double ProbDist(CySimAnnealer<object> annealer, double costChange)
        {
            // This is the usual acceptance probability for annealing. Example: a cost change of 4
            // at temperature 2 gives e^-2, about 0.135. A drop in cost gives a value above 1, so
            // the move is always accepted.
            return Math.Exp(-costChange / annealer.Temperature);
        }

        public static double Schedule(CySimAnnealer<object> annealer)
        {
            // arbitrary temperature schedule: geometric cooling by a constant factor
            const double adjustedAlpha = 0.95;
            return (annealer.Temperature * adjustedAlpha);
        }

        #endregion

        #region Private helper methods

        private GridPoint MakeGridPoint(CyP3PlcBlock blk, CySignal sig)
        {
            if (blk.IsLab)
            {
                CyPkLabLocation ll = blk.AsLab.Location;
                return new GridPoint(ll.RowId, ll.ColId, ll.LogBlkId);
            }
            else if (blk.IsSync)
            {
                CyPkSyncLocation sl = blk.AsSync.Location;
                return new GridPoint(sl.RowId, sl.ColId, sl.SyncSlot);
            }
            else if (blk.IsDP || blk.IsStatus || blk.IsCtrl)
            {
                CyPkUdbLocation ul = blk.Location as CyPkUdbLocation;
                // The key tells the DP, status and control blocks of one UDB apart, so they are
                // distinct points in a net.
                int block = blk.IsDP ? CyP3UdbSlotType.Dp : ((blk.IsStatus) ? CyP3UdbSlotType.Status : CyP3UdbSlotType.Ctrl);
                return new GridPoint(ul.RowId, ul.ColId, block);
            }
            else if (blk.IsIntr)
            {
                CyP3PlcIntr plcIntr = blk.AsIntr;
                CyP3PlcIntrHod intrHod = plcIntr.Owner;
                CyVector<string> signalLocations = plcIntr.SignalLocations(sig);
                return new GridPoint(intrHod.AnnealGridRow(plcIntr.Location.IntrId, sig, signalLocations),
                                    intrHod.AnnealGridCol(plcIntr.Location.IntrId, sig, signalLocations),
                                    intrHod.AnnealGridKey(plcIntr.Location.IntrId, sig, signalLocations));
            }
            else if (blk.IsDrq)
            {
                CyP3PlcDrq plcDrq = blk.AsDrq;
                CyP3PlcDrqHod drqHod = plcDrq.Owner;
                CyVector<string> signalLocations = plcDrq.SignalLocations(sig);
                if (null != signalLocations)
                {
                    return new GridPoint(drqHod.AnnealGridRow(plcDrq.Location.DrqId, sig, signalLocations),
                                        drqHod.AnnealGridCol(plcDrq.Location.DrqId, sig, signalLocations),
                                        drqHod.AnnealGridKey(plcDrq.Location.DrqId, sig, signalLocations));
                }
            }
            else if (blk.IsIO)
            {
                CyP3PlcIO plcIO = blk.AsIO;
                CyPkPlcIOPort ioPort = plcIO.Owner;
                CyPkIOBoxLocation ioloc = plcIO.Location;
                CyVector<string> signalLocations = plcIO.SignalLocations(sig);
                if (null != signalLocations)
                {
                    return new GridPoint(ioPort.AnnealGridRow(ioloc.IoId, sig, signalLocations),
                                        ioPort.AnnealGridCol(ioloc.IoId, sig, signalLocations),
                                        ioPort.AnnealGridKey(ioloc.IoId, sig, signalLocations));
                }

            }
            // NOTE: FFBlocks represents its physical blocks, not its virtual blocks.
            // Thus CyP3PlcFFBlockLoc BlkId only contains its physical blocks because that is what FFBlocks represents.
            else if (blk.IsFFBlock)
            {
                if (blk.AsFFBlock.Owner.IsFFBlockHod)
                {
                    CyP3PlcFFBlockHod ffBlockHod = blk.AsFFBlock.Owner.AsFFBlockHod;
                    CyVector<string> signalLocations = blk.AsFFBlock.SignalLocations(sig);
                    return new GridPoint(ffBlockHod.AnnealGridRow(blk.AsFFBlock.Location.BlkId, sig, signalLocations),
                                        ffBlockHod.AnnealGridCol(blk.AsFFBlock.Location.BlkId, sig, signalLocations),
                                        ffBlockHod.AnnealGridKey(blk.AsFFBlock.Location.BlkId, sig, signalLocations));
                }
            }
            return null;
        }

        private void InitialCostCalculation()
        {
            m_currCost = 0;

            // Need to build up the lookups from sig ID to net-cost-info, as well as the map of 
            // ids affected by the blocks.
            {
                m_sigIdToCostInfo = new CyDictionary<int, NetCostInfo>();       // 1-1: sig id -> NCI

                m_affectedSigIdCache = new CyDictionary<CyP3PlcBlock, CyBitSet>();      // 1-1: PLC block -> BitSet of sig IDs

                // first gather all the signals that affect the nodes being considered
                CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> affectedBlks = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();

                // Collects every placed block that can own grid points. Fixed blocks are included,
                // because their positions still add to the cost of each net.
                foreach (CyP3PlcUdb udb in m_udbGrid.NonNull)
                {
                    foreach (CyHGraphNode<CyP3PlcBlock, CySignal> n in udb.Labs.NonNull)
                    {
                        affectedBlks.Add(n);
                    }
                    foreach (CyHGraphNode<CyP3PlcBlock, CySignal> n in udb.Syncs.NonNull)
                    {
                        affectedBlks.Add(n);
                    }
                    if (null != udb.DP)
                    {
                        affectedBlks.Add(udb.DP);
                    }
                    if (null != udb.Status)
                    {
                        affectedBlks.Add(udb.Status);
                    }
                    if (null != udb.Ctrl)
                    {
                        affectedBlks.Add(udb.Ctrl);
                    }
                }

                foreach (CyP3PlcIntrHod intrHod in m_intrHods)
                {
                    foreach (CyHGraphNode<CyP3PlcBlock, CySignal> n in intrHod.Ints.NonNull)
                    {
                        affectedBlks.Add(n);
                    }
                }
                foreach (CyP3PlcDrqHod drqHod in m_drqHods)
                {
                    foreach (CyHGraphNode<CyP3PlcBlock, CySignal> n in drqHod.Drqs.NonNull)
                    {
                        affectedBlks.Add(n);
                    }
                }

                foreach (CyPkPlcIOPort ioPort in m_ioPorts)
                {
                    foreach (CyHGraphNode<CyP3PlcBlock, CySignal> n in ioPort.IOs.Where((i) => { return null != i; }))
                    {
                        affectedBlks.Add(n);
                    }
                }

                foreach (CyP3PlcFFBlockHod ffBlockHod in m_ffBlocks.Values)
                {
                    // Holders that are null or not worth considering add no blocks, here or in
                    // GenerateCandidateMoves.
                    if (null == ffBlockHod || false == ffBlockHod.WorthConsidering)
                    {
                        continue;
                    }
                    foreach (CyHGraphNode<CyP3PlcBlock, CySignal> n in ffBlockHod.Blocks.NonNull)
                    {
                        affectedBlks.Add(n);
                    }
                }

                // The bitsets for all blocks must be filled before the second pass starts. That
                // pass checks whether a driven block carries the signal, and the block may appear
                // later in the list.
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> blkNode in affectedBlks)
                {
                    CyBitSet bset = new CyBitSet(m_signalIds.MaxId);    // calculate the affected sigId mask for it
                    m_affectedSigIdCache[blkNode.Data] = bset;

                    blkNode.Data.GatherSignalIds(m_signalIds, bset);
                }

                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> blkNode in affectedBlks)
                {
                    CyBitSet affectedBSet = m_affectedSigIdCache[blkNode.Data];

                    // foreach affected block, iterate over the signals that affect it
                    // calculate a location for it and either create or update an existing NetCostInfo in the Signal ID hub
                    foreach (int sigId in affectedBSet)
                    {
                        CySignal sig = m_signalIds.GetKeyById(sigId);

                        // Zero signals get no cost entry. Sourceless signals get none either; only
                        // non-constant ones produce a message.
                        if (sig.IsZero)
                        {
                            continue;
                        }
                        // The routing has already checked that all FF and FFMux constants are fitted.
                        // So if we get to here with sig.Source = null, it's got to be a constant...maybe
                        // it shouldn't be in the list, but it might be a constant that isn't used by any
                        // combinational primitive.
                        if (null == sig.Source)
                        {
                            if (false == sig.IsConstant)
                            {
                                // NOTE:
                                // This assert will be seen by a customer if he:
                                // 1. Connects up a 2 or higher input pin (e.g.- DigOut[1]) gets 1 route.
                                // 2. Create but fails to connect other Digout pins he can get it to build.
                                // 3. Go to Classic, and observe this assert.
                                // The clearer solution would be.  If any DigOut pin remains, then fail in FCD.
                                // kinda what is done here, but we would need to reconfigure the PLC for the error
                                // to be sensible to the user
                                CyApp app = CyApp.GetCurrentApp();
                                CyFitter.DsFitMsgMgr.IgnoringUndriven(app.ExecutableName, sig.Name);
                            }
                            continue;
                        }

                        // A signal shared by several blocks is built only once. The first block
                        // that reaches it creates the entry for the whole net.
                        if (m_sigIdToCostInfo.ContainsKey(sigId))
                        {
                            continue;
                        }

                        CySet<GridPoint> gridPoints = new CySet<GridPoint>();

                        // Gather up the grid points

                        {
                            CyP3PlcBlock driver = null;
                            // Utilize the mapping from the compToPlcBlkMap
                            driver = GetPlcBlockForComp(sig.Source.Comp);
                            if (null != driver)
                            {
                                GridPoint driverGp = MakeGridPoint(driver, sig);
                                if (null != driverGp)
                                {
                                    gridPoints.Add(driverGp);
                                }
                            }
                        }

                        // Now build up the driven grid points
                        {
                            foreach (CyPort port in sig.Targets)
                            {
                                CyP3PlcBlock blkDriven = GetPlcBlockForComp(port.Comp);
                                // A target counts only if its block is one of the placed blocks
                                // and carries this signal. Targets outside the annealed grid add
                                // no point.
                                if (null != blkDriven && m_affectedSigIdCache.ContainsKey(blkDriven) && m_affectedSigIdCache[blkDriven][sigId])
                                {
                                    GridPoint destGp = MakeGridPoint(blkDriven, sig);
                                    if (null != destGp)
                                    {
                                        gridPoints.Add(destGp);
                                    }
                                }
                            }
                        }

                        // Can't count a net that has only one point
                        if (gridPoints.Count <= 1)
                        {
                            continue;
                        }
                        
                        NetCostInfo nci = new NetCostInfo(gridPoints);
                        m_sigIdToCostInfo[sigId] = nci;
                        m_currCost += nci.UpdateCost();
                    }
                }
            }
        }

        /// <summary>
        /// Dumps the current state of the Net Costs to a TextWriter.
        /// </summary>
        public void DumpSigEndPointMap()
        {
            DumpSigEndPointMap(m_rptOutput);
        }

        /// <summary>
        /// Writes nothing if there is no writer. The sum printed here should equal the cached
        /// total.
        /// </summary>
        public void DumpSigEndPointMap(TextWriter dst)
        {
            if (null == dst)
            {
                return;
            }

            int counterCheck = 0;

            dst.WriteLine("====== SIGNAL -> ENDPOINTS MAP DUMP =======");
            {
                dst.WriteLine("Collected mappings for {0} signals.", m_sigIdToCostInfo.Keys.Count);
                foreach (KeyValuePair<int, NetCostInfo> kvp in m_sigIdToCostInfo)
                {
                    CySignal sig = m_signalIds.GetKeyById(kvp.Key);
                    dst.WriteLine("Signal {0} has the following grid endpoints:", sig.Name);
                    kvp.Value.Print(dst);
                    dst.WriteLine();
                    counterCheck += kvp.Value.Cost;
                }
                dst.WriteLine("Computed sum of NCIs is {0}.", counterCheck);
                dst.WriteLine("Current (cached) solution cost is {0}.", m_currCost);
            }
            dst.Flush();
        }

        private CyP3PlcBlock GetPlcBlockForComp(CyComp comp)
        {
            CyP3PlcBlock val = null;
            m_compToPlcBlkMap.TryGetValue(comp, out val);
            return val;
        }

        /// <summary>
        /// Generates a move of an IO pin, together with the trailing pins of its bundle.
        /// </summary>
        /// <returns></returns>
        private IPlcMove GenerateIoMove()
        {
            int src, dest;

            // randomize the group order
            m_moveableIOs.Permute(m_rand);
            m_destIoSlots.Permute(m_rand);

            CyHGraphNode<CyP3PlcBlock, CySignal> ioNodeSrc = null;
            CyPair<CyPkPlcIOPort, int> destIoPair = null;

            for (int iSrc = 0; iSrc < m_moveableIOs.Count && null == destIoPair; ++iSrc)
            {
                ioNodeSrc = m_moveableIOs[iSrc];
                for (int iIo = 0; iIo < m_destIoSlots.Count && null == destIoPair; ++iIo)
                {
                    CyPair<CyPkPlcIOPort, int> destInfo = m_destIoSlots[iIo];
                    CyP3PlcIO srcIO = ioNodeSrc.Data.AsIO;

                    CyPkPlcIOPort srcPlcIO = srcIO.Owner;
                    CyPkPlcIOPort dstPlcIO = destInfo.First;

                    src = srcIO.Location.IoId;
                    dest = destInfo.Second;

                    // Some moves are paradoxical: you can't move an IO pin if all the other necessary
                    // pins in the CAN span aren't available.
                    if ((src != dest || srcPlcIO != dstPlcIO) && false == srcPlcIO.SameDSISegment(src, dstPlcIO, dest) && srcPlcIO.CanSwap(src, dstPlcIO, dest))
                    {
                        // found valid move
                        destIoPair = destInfo;
                    }
                }
            }

            if (null == destIoPair)
            {
                return null;
            }

            // Gang as many IO pins as possible given the pin count on the ganging IO
            dest = destIoPair.Second;
            src = ioNodeSrc.Data.AsIO.Location.IoId;
            CyVector<CyPair<int, int>> sites = new CyVector<CyPair<int, int>>();
            CyP3PlcIO io = ioNodeSrc.Data.AsIO;
            // Collects the leading pin and then each following pin of its bundle, at consecutive
            // source and destination ids. Example: a three-pin bundle from id 2 to id 5 gives
            // (2,5), (3,6) and (4,7). Collection stops at the end of the bundle or at a pin that
            // is treated as a pin in its own right.
            do
            {
                sites.Add(new CyPair<int, int>(src, dest));
                io = io.NextInBundle;       // try move the next trailing IO
                ++src;
                ++dest;
                // the pin must not be a ganging pin, and if it was, it must be allocated (pins in ganging bundle might not be contiguously assigned)
            } while (io != null && false == io.AsIO.IO.TreatAsPin);

            CyP3PlcAnneal.PlcIoMove ret = null;
            // Go backwards for CyLinkedList().PushBack to work properly
            // (cause the last move should have nextIoMove = null, and in order for
            // the build up of PlcIoMove to start the move with nextIoMove = null).
            io = ioNodeSrc.Data.AsIO;
            // The list is built from the last site back, so the returned move is the head and the
            // last move has no next move.
            for (int i = sites.MaxIndex; i >= 0; --i)
            {
                CyP3PlcAnneal.PlcIoMove moved = CyP3PlcAnneal.PlcIoMove.Create(m_affectedSigIdCache, io.Owner.IOs[sites[i].First], sites[i].First, destIoPair.First, sites[i].Second, ret);
                ret = moved;        // keep building a linked list
            }
            return ret;
        }

        private IPlcMove GenerateIntrMove()
        {
            CyHGraphNode<CyP3PlcBlock, CySignal> intrSrcNode = null;
            CyPair<CyP3PlcIntrHod, int> destIntrPair = null;

            // randomize the group order
            m_moveableInts.Permute(m_rand);
            m_destIntrSlots.Permute(m_rand);

            for (int iSrc = 0; iSrc < m_moveableInts.Count && null == destIntrPair; ++iSrc)
            {
                intrSrcNode = m_moveableInts[iSrc];
                for (int iIntr = 0; iIntr < m_destIntrSlots.Count && null == destIntrPair; ++iIntr)
                {
                    CyPair<CyP3PlcIntrHod, int> destInfo = m_destIntrSlots[iIntr];
                    CyP3PlcIntrHod srcIntrHod = intrSrcNode.Data.AsIntr.Owner;
                    CyP3PlcIntrHod destIntrHod = destInfo.First;

                    int src = intrSrcNode.Data.AsIntr.Location.IntrId;
                    int dest = destInfo.Second;

                    // Requires a different place in a different DSI segment. Only the interrupt id
                    // is stored as the source slot.
                    if ((src != dest || srcIntrHod != destIntrHod) && false == srcIntrHod.SameDSISegment(src, destIntrHod, dest))
                    {
                        // found valid move
                        destIntrPair = destInfo;
                    }
                }
            }

            if (null == destIntrPair)
            {
                return null;
            }
            return CyP3PlcAnneal.PlcIntrMove.Create(m_affectedSigIdCache, intrSrcNode, destIntrPair.First, destIntrPair.Second);
        }
        private IPlcMove GenerateDrqMove()
        {
            CyHGraphNode<CyP3PlcBlock, CySignal> drqSrcNode = null;
            CyPair<CyP3PlcDrqHod, int> destDrqPair = null;

            // randomize the group order
            m_moveableDrqs.Permute(m_rand);
            m_destDrqSlots.Permute(m_rand);

            for (int iSrc = 0; iSrc < m_moveableDrqs.Count && null == destDrqPair; ++iSrc)
            {
                drqSrcNode = m_moveableDrqs[iSrc];
                for (int iDrq = 0; iDrq < m_destDrqSlots.Count && null == destDrqPair; ++iDrq)
                {
                    CyPair<CyP3PlcDrqHod, int> destInfo = m_destDrqSlots[iDrq];
                    CyP3PlcDrqHod srcDrqHod = drqSrcNode.Data.AsDrq.Owner;
                    CyP3PlcDrqHod destDrqHod = destInfo.First;

                    int src = drqSrcNode.Data.AsDrq.Location.DrqId;
                    int dest = destInfo.Second;

                    // Requires a different place in a different DSI segment. Only the DRQ id is
                    // stored as the source slot.
                    if ((src != dest || srcDrqHod != destDrqHod) && false == srcDrqHod.SameDSISegment(src, destDrqHod, dest))
                    {
                        // found valid move
                        destDrqPair = destInfo;
                    }
                }
            }

            if (null == destDrqPair)
            {
                return null;
            }
            return CyP3PlcAnneal.PlcDrqMove.Create(m_affectedSigIdCache, drqSrcNode, destDrqPair.First, destDrqPair.Second);
        }
        private IPlcMove GenerateFFBMove()
        {
            CyHGraphNode<CyP3PlcBlock, CySignal> ffBlockNode = null;
            CyPair<CyP3PlcFFBlockHod, int> destFFBlockLoc = null;

            // randomize the group order
            m_moveableFFBs.Permute(m_rand);
            m_destFFBSlots.Permute(m_rand);

            for (int iSrc = 0; iSrc < m_moveableFFBs.Count && null == destFFBlockLoc; ++iSrc)
            {
                ffBlockNode = m_moveableFFBs[iSrc];
                for (int i = 0; i < m_destFFBSlots.Count && null == destFFBlockLoc; ++i)
                {
                    CyPair<CyP3PlcFFBlockHod, int> destInfo = m_destFFBSlots[i];
                    // A block whose owner is not a fixed-function holder can never move, so every
                    // destination for it is skipped.
                    if (false == ffBlockNode.Data.AsFFBlock.Owner.IsFFBlockHod)
                    {
                        continue;
                    }
                    CyP3PlcFFBlockHod srcFFBlockHod = ffBlockNode.Data.AsFFBlock.Owner.AsFFBlockHod;
                    CyP3PlcFFBlockHod destFFBlockHod = destInfo.First;

                    int src = ffBlockNode.Data.AsFFBlock.Location.BlkId;
                    int dest = destInfo.Second;

                    // Make sure you only swap with the same FFBlock type, and they're in different DSI segments
                    if ((src != dest || srcFFBlockHod != destFFBlockHod) && srcFFBlockHod.Location.BlkType == destFFBlockHod.Location.BlkType
                        && false == srcFFBlockHod.SameDSISegment(src, destFFBlockHod, dest))
                    {
                        // found valid move
                        destFFBlockLoc = destInfo;
                    }
                }
            }

            if (null == destFFBlockLoc)
            {
                return null;
            }
            return CyP3PlcAnneal.PlcFFBMove.Create(m_affectedSigIdCache, ffBlockNode, destFFBlockLoc.First, destFFBlockLoc.Second);
        }

        /// <summary>
        /// Modifying the way the UDBs are laid out (see CyP3PlcBlock class(es)) has revealed some deficiencies at the DP/UDB level.
        /// And what it ends up being is that the logic doesn't catch that you can't swap a status with a datapath.  The dispatcher
        /// has been modified to ensure you can't do that, but you shouldn't be trying.
        /// </summary>
        /// <returns></returns>
        private IPlcMove GenerateDPMove()
        {
            // What can get moved around in the presence of a chain is DP+Status+Ctrl.
            // Additionally the ins and outs on the ends may be off grid...how do we move those ins and outs? Probably impossible.  See the CanSwapDPs function.

            // randomize the group order
            m_moveableDPs.Permute(m_rand);
            m_destDPSlots.Permute(m_rand);

            CyP3PlcDP srcDP = null;
            PlcDPMove pdm = null;

            CyVector<DPMoveInfo> moveInfo = new CyVector<DPMoveInfo>();

            for (int i = 0; i < m_moveableDPs.Count && null == pdm; ++i)
            {
                srcDP = m_moveableDPs[i].Data.AsDP;
                Debug.Assert(null != srcDP);

                for (int j = 0; j < m_destDPSlots.Count && null == pdm; ++j)
                {
                    moveInfo.Clear();

                    CyP3PlcUdb srcUdb = srcDP.Owner;
                    Debug.Assert(null != srcUdb);

                    CyP3PlcUdb destUdb = m_destDPSlots[j];
                    Debug.Assert(null != destUdb);

                    CyP3PlcDP destDP = null;
                    CyP3PlcDP replacedChainDP = destUdb.GetDP();

                    if (srcUdb == destUdb)
                    {
                        continue;
                    }

                    // If the destination DP is part of a chain, the move is aimed at the head of
                    // that chain instead. Chains are then swapped whole, from their heads.
                    if (null != replacedChainDP && replacedChainDP.IsInChain)
                    {
                        // Just swap on head Status and Ctrl UDBs then.
                        destDP = replacedChainDP.GetChainHead();
                        destUdb = destDP.Owner;

                        if (srcUdb == destUdb)
                        {
                            // not going to work: would be src up onto src
                            continue;
                        }
                    }

                    // RUN THROUGH THE CHAINS, and add entries for all of them.
                    CyP3PlcUdb comingSrcUdb = srcDP.Owner;
                    CyP3PlcUdb goingDestUdb = destUdb;

                    CyP3PlcDP checkSrcChainEntry = comingSrcUdb.GetDP();
                    CyP3PlcDP checkDestChainEntry = goingDestUdb.GetDP();

                    // updated to reflect the fact that the src and dest UDB family could be different lengths
                    // the earlier version exited on src/dest chain being exhausted, the new one does not.
                    bool earlyAbort = false;
                    // Walks the source and destination chains together, one UDB at a time, and
                    // records a DP move for each entry. When one chain is shorter, the longer
                    // chain's remaining entries move into the other side's UDBs. The whole move is
                    // dropped if a chain entry would land on an empty place in the middle of
                    // another chain, if a swap is not allowed, or if the walk runs off the end of
                    // the UDB chain while entries are left.
                    while (null != checkSrcChainEntry || null != checkDestChainEntry)
                    {
                        CyP3PlcDP checkSrcGoingDestUdb = goingDestUdb.GetDP();
                        if (null == checkDestChainEntry && null != checkSrcGoingDestUdb && checkSrcGoingDestUdb.IsInChain)
                        {
                            // can't put this chain into blank space
                            earlyAbort = true;
                            break;
                        }

                        CyP3PlcDP checkDestComingSrcUdb = comingSrcUdb.GetDP();
                        if (null == checkSrcChainEntry && null != checkDestComingSrcUdb && checkDestComingSrcUdb.IsInChain)
                        {
                            // can't put this chain into blank space
                            earlyAbort = true;
                            break;
                        }

                        if (null != checkSrcChainEntry)
                        {
                            CyHGraphNode<CyP3PlcBlock, CySignal> destNode = m_dpToPlcNodeMap[checkSrcChainEntry];
                            if (CanSwapDPs(destNode, goingDestUdb))
                            {
                                moveInfo.Add(new DPMoveInfo(destNode, goingDestUdb));
                            }
                            else
                            {
                                earlyAbort = true;      // can't swap in this direction...
                                break;
                            }
                        }
                        else
                        {
                            // can be coming from a Src UDB that is empty, while the destination UDB isn't, which means it's a straight move.
                            // src and dest family definitely aren't the same size, and since
                            // when the checkSrcChainEntry ran out, this example says the dest family had more entires, we must accomodate it like
                            // any other UDB move.
                            CyHGraphNode<CyP3PlcBlock, CySignal> destNode = m_dpToPlcNodeMap[checkDestChainEntry];
                            if (CanSwapDPs(destNode, comingSrcUdb))
                            {
                                moveInfo.Add(new DPMoveInfo(destNode, comingSrcUdb));
                            }
                            else
                            {
                                earlyAbort = true;        // can't swap in this direction...
                                break;
                            }
                        }

                        if (null != checkSrcChainEntry)
                        {
                            checkSrcChainEntry = checkSrcChainEntry.NextDPInChain;
                        }
                        if (null != checkDestChainEntry)
                        {
                            checkDestChainEntry = checkDestChainEntry.NextDPInChain;
                        }

                        // Advance the UDB pointers as well, when we've come to an end of these chains
                        comingSrcUdb = comingSrcUdb.NextInChain;
                        goingDestUdb = goingDestUdb.NextInChain;

                        // cannot have just comingSrcUdb be null.  goingDestUdb can't be null, because
                        // the destination can't be off the side of the grid (bug #94894)
                        if (null == comingSrcUdb || null == goingDestUdb)
                        {
                            if (null != checkSrcChainEntry || null != checkDestChainEntry)
                            {
                                earlyAbort = true;
                                break;
                            }
                        }
                    }

                    // if an early abort, it's probably because we stepped off the grid somewhere, so no classic error message here.
                    if (false == earlyAbort)
                    {
                        // we want it in the other direction to walk LL correctly
                        for (int index = moveInfo.MaxIndex; index >= 0; --index)
                        {
                            pdm = PlcDPMove.Create(m_affectedSigIdCache, moveInfo[index].m_srcDPNode, moveInfo[index].m_destUdb, pdm);
                        }
                    }
                }
            }
            return pdm;
        }

        /// <summary>
        /// Checks to see if a DP element can be moved into the destUdb slot.
        /// </summary>
        /// <remarks>
        /// old text:  if it's in a chain, i.e. NextInChain or PrevInChain: get other chain entries stack and remove it (from db), add to a list of DP nodes
        ///            then see if a swap is to happen to swap everything along the path
        /// old text:  This is slightly markedly different from PLC2.0 in the main case because we have multiple resources so we can't
        ///            do a simple remove from the reference array
        /// 
        /// Another reasonable question to ask is: why does this function not take into account the movement/emptyness of the
        ///            UDB's Ctrl and Status blocks?  Why does GenerateDPMove() check src.Dp.Chain versus dst.Dp.Chain ( src.Ctrl.Chain versus dst.Ctrl.Chain ),
        ///            and not src.Dp.Chain versus dst.Status.Chain?  Yes, this is the way it works, and yes this is wrong in many cases.
        /// </remarks>
        /// <param name="srcDPNode"></param>
        /// <param name="destUdb"></param>
        /// <returns></returns>
        private bool CanSwapDPs(CyHGraphNode<CyP3PlcBlock, CySignal> srcDPNode, CyP3PlcUdb destUdb)
        {
            // A DP can move only if the destination accepts it. If that displaces a DP, the source
            // UDB must also accept the displaced one, because the move is a swap.
            CyHGraphNode<CyP3PlcBlock, CySignal> destDPNode;
            if (false == destUdb.CanJam(CyP3UdbSlotType.Dp, srcDPNode, out destDPNode))
            {
                return (false);
            }

            if (null != destDPNode)
            {
                // it's a jammed slot, check to see if it can swap (and is in a DP chain)
                CyP3PlcDP reverseSrcDP = srcDPNode.Data.AsDP;
                CyHGraphNode<CyP3PlcBlock, CySignal> unused;
                if (false == reverseSrcDP.Owner.CanJam(CyP3UdbSlotType.Dp, destDPNode, out unused))
                {
                    return (false);
                }
            }

            return (true);
        }

        private IPlcMove GenerateSCMove(int moveType)
        {
            CyP3PlcUdb destUdb = null;
            CyHGraphNode<CyP3PlcBlock, CySignal> scNodeSrc = null;
            CyHGraphNode<CyP3PlcBlock, CySignal> scNodeDest = null;
            int dsiSlot = -1;

            CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> src = null;
            CyVector<CyP3PlcUdb> dest = null;
            switch (moveType)
            {
                case STATUS_MOVE:
                    src = m_moveableStatus;
                    dest = m_destStatusSlots;
                    dsiSlot = CyP3UdbSlotType.Status;
                    break;
                case CTRL_MOVE:
                    src = m_moveableCtrls;
                    dest = m_destCtrlSlots;
                    dsiSlot = CyP3UdbSlotType.Ctrl;
                    break;
                default:
                    return null;
            }

            // randomize the group order
            src.Permute(m_rand);
            dest.Permute(m_rand);

            for (int i = 0; i < src.Count && destUdb == null; ++i)
            {
                scNodeSrc = src[i];

                // The first destination that accepts the block wins. If it displaces a block, the
                // source UDB must accept that block back. The inner break and the outer loop test
                // stop the search at the first legal pair.
                for (int j = 0; j < dest.Count; ++j)
                {
                    CyP3PlcUdb srcUdb = scNodeSrc.Data.Owner as CyP3PlcUdb;
                    Debug.Assert(null != srcUdb);
                    CyP3PlcUdb candidateUdb = dest[j];
                    Debug.Assert(null != candidateUdb);
                    if (candidateUdb == srcUdb)
                    {
                        continue;
                    }

                    if (false == candidateUdb.CanJam(dsiSlot, scNodeSrc, out scNodeDest))
                    {
                        continue;
                    }

                    if (null != scNodeDest)
                    {
                        CyP3PlcUdb origSrc = scNodeSrc.Data.Owner as CyP3PlcUdb;
                        CyHGraphNode<CyP3PlcBlock, CySignal> unused;
                        if (false == origSrc.CanJam(dsiSlot, scNodeDest, out unused))
                        {
                            continue;
                        }
                    }

                    destUdb = candidateUdb;
                    break;
                }
            }

            if (null == destUdb)
            {
                return null;
            }

            switch (moveType)
            {
                case CTRL_MOVE:
                    return PlcCtrlMove.Create(m_affectedSigIdCache, scNodeSrc, destUdb);
                case STATUS_MOVE:
                    return PlcStatusMove.Create(m_affectedSigIdCache, scNodeSrc, destUdb);
                default:
                    return null;
            }
        }

        private IPlcMove GenerateSyncMove()
        {
            CyPair<CyP3PlcUdb, int> destLoc = null;
            CyHGraphNode<CyP3PlcBlock, CySignal> syncNodeSrc = null;

            // randomize the group order
            m_moveableSyncs.Permute(m_rand);
            m_destSyncSlots.Permute(m_rand);

            for (int i = 0; i < m_moveableSyncs.Count && null == destLoc; ++i)
            {
                syncNodeSrc = m_moveableSyncs[i];

                for (int j = 0; j < m_destSyncSlots.Count; ++j)
                {
                    CyPair<CyP3PlcUdb, int> candidateLoc = m_destSyncSlots[j];
                    CyP3PlcUdb destUdb = candidateLoc.First;
                    int syncSlot = candidateLoc.Second;

                    if (destUdb == syncNodeSrc.Data.Owner)
                    {
                        continue;
                    }

                    CyHGraphNode<CyP3PlcBlock, CySignal> syncNodeDest;
                    if (false == destUdb.CanJam(syncSlot, syncNodeSrc, out syncNodeDest))
                    {
                        continue;
                    }

                    if (null != syncNodeDest)
                    {
                        CyP3PlcUdb origSrc = syncNodeSrc.Data.Owner as CyP3PlcUdb;
                        CyHGraphNode<CyP3PlcBlock, CySignal> unused;
                        // The displaced sync goes back into the source's own sync slot, so that
                        // slot must accept it.
                        if (false == origSrc.CanJam(syncNodeSrc.Data.AsSync.Location.SyncSlot, syncNodeDest, out unused))
                        {
                            continue;
                        }
                    }

                    destLoc = candidateLoc;
                    break;
                }
            }

            if (null == destLoc)
            {
                return null;
            }
            int srcSlot = syncNodeSrc.Data.AsSync.Location.SyncSlot;
            return PlcSyncMove.Create(m_affectedSigIdCache, syncNodeSrc, srcSlot, destLoc.First, destLoc.Second);
        }

        private PlcLabMove GenerateLabMove()
        {
            // randomize the block group order
            m_moveableLabs.Permute(m_rand);
            m_destLabSlots.Permute(m_rand);

            CyP3PlcLab labSrc = null;
            PlcLabMove plm = null;

            CyVector<LabMoveInfo> moveInfo = new CyVector<LabMoveInfo>();

            for (int i = 0; i < m_moveableLabs.Count && null == plm; ++i)
            {
                labSrc = m_moveableLabs[i].Data.AsLab;
                // The search starts from the head of a carry chain, so chains move whole. A
                // mid-chain lab can still be picked and then leads to its head.
                if (labSrc.IsInCC)
                {
                    // don't want to iterate over CCs
                    labSrc = labSrc.GetCCHead();
                }

                for (int j = 0; j < m_destLabSlots.Count && null == plm; ++j)
                {
                    moveInfo.Clear();

                    CyPair<CyP3PlcUdb, int> logicDest = m_destLabSlots[j];
                    CyP3PlcUdb destUdb = logicDest.First;
                    int destSlot = logicDest.Second;

                    CyP3PlcLab destLab = null;
                    CyP3PlcLab replacedCCLab = destUdb.GetLab(destSlot);
                    // A destination lab in a carry chain sends the move to that chain's head slot,
                    // so both chains line up from their heads.
                    if (null != replacedCCLab && replacedCCLab.IsInCC)
                    {
                        destLab = replacedCCLab.GetCCHead();
                        destUdb = destLab.Owner;
                        destSlot = destLab.Location.LogBlkId;
                        Debug.Assert(-1 != destSlot);
                    }

                    if (destUdb == labSrc.Owner)
                    {
                        continue;
                    }

                    // RUN THROUGH THE CHAINS, and add entries for all of them.
                    CyP3PlcUdb comingSrcUdb = labSrc.Owner;
                    int comingSrcSlot = labSrc.Location.LogBlkId;
                    CyP3PlcUdb goingDestUdb = destUdb;
                    int goingDestSlot = destSlot;

                    CyP3PlcLab checkSrcChainEntry = comingSrcUdb.GetLab(comingSrcSlot);
                    CyP3PlcLab checkDestChainEntry = goingDestUdb.GetLab(goingDestSlot);

                    // updated to reflect the fact that the src and dest UDB family could be different lengths
                    // the earlier version exited on src/dest chain being exhausted, the new one does not.
                    bool earlyAbort = false;
                    // Walks both carry chains slot by slot, in the lab order that CyP3Placer
                    // defines. The rules are the same as for DP chains: a shorter chain lets the
                    // longer one move into the other side's slots, but an entry may not land on an
                    // empty place in the middle of a chain. Leaving the grid with entries still
                    // left drops the move.
                    while (null != checkSrcChainEntry || null != checkDestChainEntry)
                    {
                        CyP3PlcLab checkSrcGoingDestUdb = goingDestUdb.GetLab(goingDestSlot);
                        if (null == checkDestChainEntry && null != checkSrcGoingDestUdb && checkSrcGoingDestUdb.IsInCC)
                        {
                            // can't put this chain into blank space
                            earlyAbort = true;
                            break;
                        }

                        CyP3PlcLab checkDestComingSrcUdb = comingSrcUdb.GetLab(comingSrcSlot);
                        if (null == checkSrcChainEntry && null != checkDestComingSrcUdb && checkDestComingSrcUdb.IsInCC)
                        {
                            // can't put this chain into blank space
                            earlyAbort = true;
                            break;
                        }

                        if (null != checkSrcChainEntry)
                        {
                            CyHGraphNode<CyP3PlcBlock, CySignal> node = m_labToPlcNodeMap[checkSrcChainEntry];
                            if (CanSwapLabs(node, goingDestUdb, goingDestSlot))
                            {
                                moveInfo.Add(new LabMoveInfo(node, goingDestUdb, goingDestSlot));
                            }
                            else
                            {
                                earlyAbort = true;      // can't swap in this direction...
                                break;
                            }
                        }
                        else
                        {
                            // can be coming from a Src UDB that is empty, while the destination UDB isn't, which means it's a straight move.
                            // src and dest family definitely aren't the same size, and since
                            // when the checkSrcChainEntry ran out, this example says the dest family had more entires, we must accomodate it like
                            // any other UDB move.
                            CyHGraphNode<CyP3PlcBlock, CySignal> node = m_labToPlcNodeMap[checkDestChainEntry];
                            if (CanSwapLabs(node, comingSrcUdb, comingSrcSlot))
                            {
                                moveInfo.Add(new LabMoveInfo(node, comingSrcUdb, comingSrcSlot));
                            }
                            else
                            {
                                earlyAbort = true;        // can't swap in this direction...
                                break;
                            }
                        }

                        if (null != checkSrcChainEntry)
                        {
                            checkSrcChainEntry = checkSrcChainEntry.NextCarry;
                        }
                        if (null != checkDestChainEntry)
                        {
                            checkDestChainEntry = checkDestChainEntry.NextCarry;
                        }

                        // Get next slots if we're not at the end of the chain
                        if (false == CyP3Placer.GetNextOrderedLabSlot(ref comingSrcUdb, ref comingSrcSlot) ||
                            false == CyP3Placer.GetNextOrderedLabSlot(ref goingDestUdb, ref goingDestSlot))
                        {
                            // In PLC 1.1, we required total route replacement along the entire lab chain; allow for bug #94894 by checking whether or not we've walked off the grid.
                            if (null != checkSrcChainEntry || null != checkDestChainEntry)
                            {
                                earlyAbort = true;
                                break;
                            }
                        }
                    }

                    // if an early abort, it's probably because we stepped off the grid somewhere, so no classic error message here.
                    if (false == earlyAbort)
                    {
                        // we want it in the other direction to walk LL correctly
                        for (int k = moveInfo.MaxIndex; k >= 0; --k)
                        {
                            plm = PlcLabMove.Create(m_affectedSigIdCache, moveInfo[k].m_srcLabNode, moveInfo[k].m_destUdb, moveInfo[k].m_destSlot, plm);
                        }
                    }
                }
            }
            return plm;
        }

        /// <summary>
        /// Check whether or not a lab can be swapped into the destination UDB at the given slot.
        /// </summary>
        /// <param name="srcLabNode">The source Lab to move.</param>
        /// <param name="destUdb">The UDB to move it to.</param>
        /// <param name="destSlot">The slot in the UDB to move it to.</param>
        /// <returns>true if the swap can take place, false if not.</returns>
        private bool CanSwapLabs(CyHGraphNode<CyP3PlcBlock, CySignal> srcLabNode, CyP3PlcUdb destUdb, int destSlot)
        {
            CyHGraphNode<CyP3PlcBlock, CySignal> destLabNode;
            if (false == destUdb.CanJam(destSlot, srcLabNode, out destLabNode))
            {
                return (false);
            }

            // If the destination slot holds a lab, that lab must fit back into the source lab's
            // slot, because the move is a swap.
            if (null != destLabNode)
            {
                CyP3PlcLab srcLab = srcLabNode.Data.AsLab;
                int srcSlot = srcLab.Location.LogBlkId;
                CyHGraphNode<CyP3PlcBlock, CySignal> unused;
                if (false == srcLab.Owner.CanJam(srcSlot, destLabNode, out unused))
                {
                    return false;
                }
            }

            return true;
        }

        private bool GenerateCandidateMoves()
        {
            m_moveableLabs = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
            m_labToPlcNodeMap = new CyDictionary<CyP3PlcLab, CyHGraphNode<CyP3PlcBlock, CySignal>>();

            m_moveableDPs = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
            m_dpToPlcNodeMap = new CyDictionary<CyP3PlcDP, CyHGraphNode<CyP3PlcBlock, CySignal>>();

            m_moveableCtrls = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
            m_moveableStatus = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
            m_moveableSyncs = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();

            m_moveableInts = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
            m_moveableDrqs = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
            m_moveableIOs = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
            m_moveableFFBs = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();

            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> node in m_plcGraph.Nodes.NonNull)
            {
                // Fixed blocks are never movable. Below, fixed blocks also never count as
                // destination slots.
                if (node.Data.IsFixed)
                {
                    // bugs#27191+27175(fixed blocks)
                    continue;
                }

                if (node.Data.IsLab)
                {
                    m_moveableLabs.Add(node);
                    m_labToPlcNodeMap.Add(node.Data.AsLab, node);
                }
                else if (node.Data.IsDP)
                {
                    CyP3PlcDP dp = node.Data.AsDP;
                    // Only chain heads are movable. The map holds every DP, because the chain walk
                    // needs a node for each entry.
                    if (null == dp.DP.GetPrevInChain())
                    {
                        // head of a chain
                        m_moveableDPs.Add(node);
                    }
                    m_dpToPlcNodeMap.Add(dp, node);
                }
                else if (node.Data.IsCtrl)
                {
                    m_moveableCtrls.Add(node);
                }
                else if (node.Data.IsStatus)
                {
                    m_moveableStatus.Add(node);
                }
                else if (node.Data.IsSync)
                {
                    m_moveableSyncs.Add(node);
                }
                else if (node.Data.IsIntr)
                {
                    m_moveableInts.Add(node);
                }
                else if (node.Data.IsDrq)
                {
                    m_moveableDrqs.Add(node);
                }
                else if (node.Data.IsIO)
                {
                    CyP3PlcIO io = node.Data.AsIO;
                    // I don't think this check can fail
                    if (null == io.IO.PrevInBundle)
                    {
                        // head of a bundle
                        m_moveableIOs.Add(node);
                    }
                }
                else if (node.Data.IsFFBlock)
                {
                    CyPkPlcFFBlock ffBlock = node.Data.AsFFBlock;
                    // A fixed-function block is movable only when its holder has more than one
                    // slot to choose from.
                    if (ffBlock.Owner.IsFFBlockHod && ffBlock.Owner.AsFFBlockHod.Blocks.Count > 1)
                    {
                        m_moveableFFBs.Add(node);
                    }
                }
            }

            // PLC 3.0 grid max row is 2 rows for each UDB, plus both columns of syncs, so max 10 rows.
            m_destLabSlots = new CyVector<CyPair<CyP3PlcUdb, int>>();
            m_destDPSlots = new CyVector<CyP3PlcUdb>();
            m_destCtrlSlots = new CyVector<CyP3PlcUdb>();
            m_destStatusSlots = new CyVector<CyP3PlcUdb>();
            m_destSyncSlots = new CyVector<CyPair<CyP3PlcUdb, int>>();
            m_destIntrSlots = new CyVector<CyPair<CyP3PlcIntrHod, int>>();
            m_destDrqSlots = new CyVector<CyPair<CyP3PlcDrqHod, int>>();
            m_destIoSlots = new CyVector<CyPair<CyPkPlcIOPort, int>>();
            m_destFFBSlots = new CyVector<CyPair<CyP3PlcFFBlockHod, int>>();

            foreach (CyP3PlcUdb udb in m_udbGrid.NonNull)
            {
                for (int i = 0; i < udb.Labs.Count; ++i)
                {
                    CyHGraphNode<CyP3PlcBlock, CySignal> block = udb.Labs[i];
                    if (null == block || false == block.Data.IsFixed)
                    {
                        // bugs#27191+27175(empty or non-fixed block)
                        m_destLabSlots.Add(new CyPair<CyP3PlcUdb, int>(udb, i));
                    }
                }
                if (null == udb.DP || false == udb.DP.Data.IsFixed)
                {
                    // bugs#27191+27175(empty or non-fixed UDB)
                    m_destDPSlots.Add(udb);
                }
                if (null == udb.Ctrl || false == udb.Ctrl.Data.IsFixed)
                {
                    // bugs#27191+27175(empty or non-fixed UDB)
                    m_destCtrlSlots.Add(udb);
                }
                if (null == udb.Status || false == udb.Status.Data.IsFixed)
                {
                    // bugs#27191+27175(empty or non-fixed UDB)
                    m_destStatusSlots.Add(udb);
                }
                for (int i = 0; i < udb.Syncs.Count; ++i)
                {
                    CyHGraphNode<CyP3PlcBlock, CySignal> block = udb.Syncs[i];
                    if (null == block || false == block.Data.IsFixed)
                    {
                        // bugs#27191+27175(empty or non-fixed block)
                        m_destSyncSlots.Add(new CyPair<CyP3PlcUdb, int>(udb, i + CyP3UdbSlotType.Sync0));       // add 10 for sync
                    }
                }
            }

            foreach (CyP3PlcIntrHod intrHod in m_intrHods)
            {
                for (int i = 0; i < intrHod.Ints.Count; ++i)
                {
                    CyHGraphNode<CyP3PlcBlock, CySignal> block = intrHod.Ints[i];
                    if (null == block || false == block.Data.IsFixed)
                    {
                        // bugs#27191+27175(empty or non-fixed block)
                        m_destIntrSlots.Add(new CyPair<CyP3PlcIntrHod, int>(intrHod, i));
                    }
                }
            }

            foreach (CyP3PlcDrqHod drqHod in m_drqHods)
            {
                for (int i = 0; i < drqHod.Drqs.Count; ++i)
                {
                    CyHGraphNode<CyP3PlcBlock, CySignal> block = drqHod.Drqs[i];
                    if (null == block || false == block.Data.IsFixed)
                    {
                        // bugs#27191+27175(empty or non-fixed block)
                        m_destDrqSlots.Add(new CyPair<CyP3PlcDrqHod, int>(drqHod, i));
                    }
                }
            }

            foreach (CyPkPlcIOPort ioPort in m_ioPorts)
            {
                for (int i = 0; i < ioPort.IOs.Length; ++i)
                {
                    CyHGraphNode<CyP3PlcBlock, CySignal> block = ioPort.IOs[i];
                    if (null == block || false == block.Data.IsFixed)
                    {
                        // bugs#27191+27175(empty or non-fixed block)
                        // only resolved (pin) IOs can be added to the move set.
                        if (ioPort.IOExists(i))
                        {
                            m_destIoSlots.Add(new CyPair<CyPkPlcIOPort, int>(ioPort, i));
                        }
                    }
                }
            }

            foreach (CyP3PlcFFBlockHod ffBlockHod in m_ffBlocks.Values)
            {
                if (null == ffBlockHod || false == ffBlockHod.WorthConsidering)
                {
                    continue;
                }
                for (int i = 0; i < ffBlockHod.Blocks.Count; ++i)
                {
                    CyHGraphNode<CyP3PlcBlock, CySignal> block = ffBlockHod.Blocks[i];
                    if (null == block || false == block.Data.IsFixed)
                    {
                        // bugs#27191+27175(empty or non-fixed block)
                        m_destFFBSlots.Add(new CyPair<CyP3PlcFFBlockHod, int>(ffBlockHod, i));
                    }
                }
            }

            // The anneal can proceed if any one move kind has both a movable block and a
            // destination slot.
            if (m_moveableLabs.Count > 0 && m_destLabSlots.Count > 0)
            {
                return (true);
            }
            if (m_moveableDPs.Count > 0 && m_destDPSlots.Count > 0)
            {
                return (true);
            }
            if (m_moveableCtrls.Count > 0 && m_destCtrlSlots.Count > 0)
            {
                return (true);
            }
            if (m_moveableStatus.Count > 0 && m_destStatusSlots.Count > 0)
            {
                return (true);
            }
            if (m_moveableSyncs.Count > 0 && m_destSyncSlots.Count > 0)
            {
                return (true);
            }
            if (m_moveableInts.Count > 0 && m_destIntrSlots.Count > 0)
            {
                return (true);
            }
            if (m_moveableDrqs.Count > 0 && m_destDrqSlots.Count > 0)
            {
                return (true);
            }
            if (m_moveableIOs.Count > 0 && m_destIoSlots.Count > 0)
            {
                return (true);
            }
            if (m_moveableFFBs.Count > 0 && m_destFFBSlots.Count > 0)
            {
                return (true);
            }
            return (false);
        }

        #endregion
    }
}
