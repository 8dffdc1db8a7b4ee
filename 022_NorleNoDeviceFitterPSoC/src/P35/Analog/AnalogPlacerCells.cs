/*
 * Sorts the mapped design's components into fixed and movable analog cell lists, once, in the
 * constructor. Components are visited in name order, so both lists keep that order. An SIO
 * reference without a location first borrows one from its IO cells. Analog-routing cells with a
 * location are fixed. Those without one are movable only when valid for analog place and route,
 * and all others are dropped. The properties hand out new lists, so callers cannot change the
 * stored ones.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Device;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    class AnalogPlacerCells
    {
        private CyPkDesignMapped m_design;
        
        List<CyPkCell> m_fixedCells = new List<CyPkCell>();
        List<CyPkCell> m_analogMovableCells = new List<CyPkCell>();

        /// <summary>
        /// Copies the input and sorts it by Name with string CompareTo, which is a
        /// culture-sensitive comparison.
        /// </summary>
        internal static IEnumerable<CyComp> GetSortedComps(IEnumerable<CyComp> compMgr)
        {
            List<CyComp> list = new List<CyComp>(compMgr);
            list.Sort(delegate(CyComp comp0, CyComp comp1)
            {
                return comp0.Name.CompareTo(comp1.Name);
            }
           
            );

            return list;
        }


        /// <summary>
        /// Fixed cells first, then movable ones, in a new list on each call.
        /// </summary>
        public List<CyPkCell> AnalogCells
        {
            get
            {
                List<CyPkCell> list = new List<CyPkCell>(m_fixedCells);
                list.AddRange(m_analogMovableCells);
                return list;
            }
        }

        public List<CyPkCell> AnalogMovableCells
        {
            get
            {
                return new List<CyPkCell>(m_analogMovableCells);
            }
        }

        public List<CyPkCell> FixedCells
        {
            get
            {
                return new List<CyPkCell>(m_fixedCells);
            }
        }

        public AnalogPlacerCells(CyPkDesignMapped mappedDesign)
        {
            m_design = mappedDesign;

            foreach (CyComp comp in GetSortedComps(m_design.CompMgr))
            {
                if (comp.IsCell)
                {
                    CyPkCell curCell = (CyPkCell)comp;

                    // An unplaced SIO reference takes the location of its IO at index 0, or of
                    // index 1 when index 0 returns null. This happens before the fixed or movable
                    // test below.
                    if (curCell is CyPkSIORef
                            && null == curCell.Location)
                    {
                        CyPkSIORef sioRef = (CyPkSIORef)curCell;
                        CyPkIOCell sioCell = sioRef.GetIO(0);
                        if (null != sioCell)
                            curCell.Location = sioCell.Location;
                        else
                            curCell.Location = sioRef.GetIO(1).Location;
                    }

                    if (curCell is ICyPkAnalogRoutingInfo)
                    {
                        ICyPkAnalogRoutingInfo analogCell = (ICyPkAnalogRoutingInfo)curCell;
                        if (null == curCell.Location)
                        {
                            // Unplaced cells that are not valid for analog place and route end up
                            // in neither list.
                            if ((analogCell.IsValidForAnalogPlaceAndRoute))
                                m_analogMovableCells.Add(curCell);
                        }
                        else
                            m_fixedCells.Add(curCell);
                    }

                }
            }
        }

    }
}
