/*
 * Adds six sink jacks to the IO box, for the input and output clock, clock enable and reset, and
 * exposes them through properties. CreateJacks builds them after the base jacks, so it must run
 * before GetOwnedJacksForPort, which may add one of them. GetOwnedJacksForPort starts from the
 * base jacks. It adds the extra jack when the box carries an IO cell with a logical port, and the
 * asked port is that cell's matching clock, enable or reset port at the same offset.
 */
using System.Collections;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
    #region CyM0S8IOBox
    // This implements a "system" IO Box.  
    internal class CyM0S8IOBox : CyPkIOBox
    {
        #region CyM0S8IOBox (constructors)
        public CyM0S8IOBox(CyHod owner, CyPkIOBoxLocation loc, string boxName)
            : base(owner, loc, boxName)
        {
        }
        #endregion

        #region CyM0S8IOBox (ar)
        /// <summary>
        /// Constructor used when loading from a design file.
        /// </summary>
        /// <param name="ar">The archiver object used to read from the design file.</param>
        protected CyM0S8IOBox(CyArchiver ar)
            : base(ar)
        {
        }
        #endregion

        #region CyM0S8IOBox (create jacks)
        /// <summary>Create universal jacks.</summary>
        protected override void CreateJacks()
        {
            // The base jacks are created first so that OwnedJackCount already counts them and the
            // new jacks take the next indexes.
            base.CreateJacks();
            
            // For example, if the base leaves 4 owned jacks, these six jacks get indexes 4 through
            // 9 in the order shown.
            int pin_idx = this.OwnedJackCount;
            m_inClk = new CyJack(this, CyDirection.SINK, pin_idx++, "in_clock");
            m_inClkEn = new CyJack(this, CyDirection.SINK, pin_idx++, "in_clock_en");
            m_inReset = new CyJack(this, CyDirection.SINK, pin_idx++, "in_reset");
            m_outClk = new CyJack(this, CyDirection.SINK, pin_idx++, "out_clock");
            m_outClkEn = new CyJack(this, CyDirection.SINK, pin_idx++, "out_clock_en");
            m_outReset = new CyJack(this, CyDirection.SINK, pin_idx++, "out_reset");
        }
        #endregion

        #region CyM0S8IOBox (public methods)

        public CyJack InClock { get { return m_inClk; } }
        public CyJack InClockEnable { get { return m_inClkEn; } }
        public CyJack InReset { get { return m_inReset; } }
        public CyJack OutClock { get { return m_outClk; } }
        public CyJack OutClockEnable { get { return m_outClkEn; } }
        public CyJack OutReset { get { return m_outReset; } }
        #endregion

        #region Overrides
        /// <summary>
        /// Gets the sub set of owner jacks that another jack could carry.
        /// </summary>
        /// <param name="port">The port associated with a carried jack.</param>
        /// <returns>A collection of owner jacks.</returns>
        public override ICollection<CyJack> GetOwnedJacksForPort(CyPort port)
        {
            // Copying into a new List lets jacks be added without changing the collection the base
            // returned.
            List<CyJack> ports = new List<CyJack>(base.GetOwnedJacksForPort(port));
            
            CyPkIOCell ioCell = this.Carrying as CyPkIOCell;
            // An empty box, or one carrying something other than an IO cell, yields only the base
            // jacks.
            if (ioCell == null)
            {
                return ports;
            }

            // Without a logical port no clock, enable or reset jack is offered.
            if (ioCell.LogicalPort != null)
            {
                CyPkCompDefLogicalPort logPortDef = ioCell.LogicalPort.CompDef as CyPkCompDefLogicalPort;

                // Each branch compares against the cell's port at the same offset, and the first
                // match wins, so at most one jack is added; asking for offset 2 of the output
                // clock adds only the output clock jack.
                if (port == ioCell.GetPort(logPortDef.InClock, port.Offset))
                    ports.Add(m_inClk);
                else if (port == ioCell.GetPort(logPortDef.InClkEnable, port.Offset))
                    ports.Add(m_inClkEn);
                else if (port == ioCell.GetPort(logPortDef.InReset, port.Offset))
                    ports.Add(m_inReset);

                else if (port == ioCell.GetPort(logPortDef.OutClock, port.Offset))
                    ports.Add(m_outClk);
                else if (port == ioCell.GetPort(logPortDef.OutClkEnable, port.Offset))
                    ports.Add(m_outClkEn);
                else if (port == ioCell.GetPort(logPortDef.OutReset, port.Offset))
                    ports.Add(m_outReset);
            }
                
            return ports;
        }
        #endregion

        #region CyM0S8IOBox (private)
        // Universal ports.
        CyJack m_inClk;
        CyJack m_inClkEn;
        CyJack m_inReset;
        CyJack m_outClk;
        CyJack m_outClkEn;
        CyJack m_outReset;
        #endregion
    }
    #endregion
}
