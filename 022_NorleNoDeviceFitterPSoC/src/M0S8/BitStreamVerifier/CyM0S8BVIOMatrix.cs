using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.BitStreamVerifier
{
    /// <summary>
    /// This is the architecture-specific class used to represent the IOMatrix.
    /// </summary>
    internal class CyM0S8BVIOMatrix
    {
        #region Converting bitstream bits to iomatrix values

        // offset of the first value at the bitstream start
        private const int STARTOFFSET = 0;

        // ext sync value selecting pin P1[4]
        private const int SYNCP14 = 2;

        // ext sync value selecting pin P0[2]
        private const int SYNCP02 = 3;

        // ext reject value selecting pin P0[3]
        private const int REJECT03 = 3;

        // ext reject value selecting pin P1[3]
        private const int REJECT13 = 2;

        // ext clock value selecting pin P0[5]
        private const int EXTCLK05 = 2;

        // ext clock value selecting pin P0[3]
        private const int EXTCLK03 = 3;

        // swd sel value with alternate debug pins
        private const int ALTDBG = 3;

        // swd sel value without alternate debug pins
        private const int NOALTDBG = 2;

        // 1 bit         - I2C Mode: COMM = '01';
        private const int I2CMODE = 1;

        // 2 bit         - SPI Mode: COMM = '10';
        private const int SPIMODE = 2;

        #endregion

        #region Value length of component entries (in bits)

        // VALUE_LENGTH:    2 bits
        private const int CommCfgWidth = 2;

        // VALUE_LENGTH:    2 bits
        private const int ExtSyncWidth = 2;

        // VALUE_LENGTH:    2 bits
        private const int ExtClockWidth = 2;

        // VALUE_LENGTH:    2 bits
        private const int ExtRejectWidth = 2;

        // VALUE_LENGTH:    2 bits
        private const int SwdSelWidth = 2;

        #endregion

        #region Type definitions

        /// <summary>
        /// This enum defines the proper offsets in the bitstream for each 
        /// io matrix drop-down element.
        /// </summary>
        private enum IoMatrixOffsets
        { 
            /// <summary>
            /// 2 bit value for communication config
            /// </summary>
            CommCfgOffset    = 0,

            /// <summary>
            /// 2 bit value for external sync
            /// </summary>
            ExtSyncOffset    = 2,

            /// <summary>
            /// 2 bits for external clock
            /// </summary>
            ExtClockOffset   = 4,

            /// <summary>
            /// 2 bits for external reject
            /// </summary>
            ExtRejectOffset  = 6,

            /// <summary>
            /// 2 bits for SWDCLK/SWDIO vs SCL/SDA
            /// </summary>
            SwdSelOffset    = 8,
        }

        #endregion

        /// <summary>
        /// Gets the masked value of the given word starting at the specified offset (counting
        /// from LSB to MSB starting at 0) with the given width. For example, GetValue(0x0400, 4, 8)
        /// will return 0x40, as 0x40 masked consists of the 4th through 11th bits of 0x0400.
        /// </summary>
        /// <param name="word">The 16-bit value to parse.</param>
        /// <param name="offset">Offset in bits from LSB to MSB.</param>
        /// <param name="width">The width to back up from offset. The offset is the beginning bit for the value.</param>
        /// <returns>The blocked value.</returns>
        private static int GetValue(int word, int offset, int width)
        {           
            // set start to the offset
            int start = offset;
            // set end to width, taking start into account
            int end = offset + width;
            // Collects bits offset..offset+width-1 of word into the low bits of the result. For
            // example, word 0x0134 with offset 4 and width 2 gives 3, because bits 4 and 5 are
            // both set.
            int mask = 0x00;
            // This is the result bit position and moves in step with start. It is why the field
            // comes back shifted down to bit 0.
            int newBit = 0;
            // start goes until end and then increments
            while (start < end)
            {
                // if the test is true
                if ((word & (1 << start)) != 0)
                {
                    // or the mask
                    mask |= (1 << newBit);
                }
                // increment start
                start++;
                // and increment the bit
                newBit++;
            }
            // return the mask
            return mask;
        }

        /// <summary>
        /// Contains the value of the iomatrix CommCfg within the bitstream. -1 is none selected
        /// </summary>
        public int m_commCfgValue;

        /// <summary>
        /// Contains the value of the iomatrix ExtSync within the bitstream. -1 is none selected
        /// </summary>
        public int m_extSyncValue;

        /// <summary>
        /// Contains the value of the iomatrix ExtClock within the bitstream. -1 is none selected
        /// </summary>
        public int m_extClockValue;

        /// <summary>
        /// Contains the value of the iomatrix ExtReject within the bitstream. -1 is none selected
        /// </summary>
        public int m_extRejectValue;

        /// <summary>
        /// Contains the value of the iomatrix Swd Sel within the bitstream. -1 is none selected
        /// </summary>
        public int m_swdSelValue;

        /// <summary>
        /// Constructor that initializes values that represent the IOMatrix within the bitstream to
        /// -1, the no option value.
        /// </summary>
        public CyM0S8BVIOMatrix()
        {
            // -1 marks a field that has not been read yet. ProcessBitstream overwrites all five
            // fields with a value from 0 to 3, since every width is 2 bits.
            m_commCfgValue = -1;
            m_extSyncValue = -1;
            m_extClockValue = -1;
            m_extRejectValue = -1;
            m_swdSelValue = -1;
        }


        #region Properties

        /// <summary>
        /// Gets or sets the CommCfg within the bitstream
        /// </summary>
        public int commCfg
        {
            get { return m_commCfgValue; }
            set { m_commCfgValue = value; }
        }

        /// <summary>
        /// Gets or sets the external sync option value within the bitstream
        /// </summary>
        public int extSync
        {
            get { return m_extSyncValue; }
            set { m_extSyncValue = value; }
        }

        /// <summary>
        /// Gets or sets the external clock option value within the bitstream
        /// </summary>
        public int extClock
        {
            get { return m_extClockValue; }
            set { m_extClockValue = value; }
        }

        /// <summary>
        /// Gets or sets the external reject value within the bitstream
        /// </summary>
        public int extReject
        {
            get { return m_extRejectValue; }
            set { m_extRejectValue = value; } 
        }

        /// <summary>
        /// Gets or sets the swd sel value within the bitstream
        /// </summary>
        public int swdSel
        {
            get { return m_swdSelValue; }
            set { m_swdSelValue = value; }
        }

        #endregion

        /// <summary>
        /// This method processes the iomatrix section of the bitstream. It updates values
        /// within the CyIOMatrix structure for later verification.
        /// </summary>
        /// <param name="section">Section represents bitstream data to be verified.</param>
        /// <returns>Err</returns>
        public CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            // get word 0
            int word = section.GetIntWord(0);

            // set value based on bits 0 and 1
            m_commCfgValue = GetValue(word, (int)IoMatrixOffsets.CommCfgOffset, CommCfgWidth);

            // set value based on bits 2 and 3
            m_extSyncValue = GetValue(word, (int)IoMatrixOffsets.ExtSyncOffset, ExtSyncWidth);

            // set value based on bits 4 and 5
            m_extClockValue = GetValue(word, (int)IoMatrixOffsets.ExtClockOffset, ExtClockWidth);

            // set value based on bits 6 and 7
            m_extRejectValue = GetValue(word, (int)IoMatrixOffsets.ExtRejectOffset, ExtRejectWidth);

            // set value based on bits 8 and 9
            m_swdSelValue = GetValue(word, (int)IoMatrixOffsets.SwdSelOffset, SwdSelWidth);

            // return good
            return CyErr.Ok;
        }

        /// <summary>
        /// This method verifies the correctness of the io matrix against 
        /// the CyIOMatrix structure in the hex.
        /// </summary>
        /// <param name="chip">Chip object is the correctly built chip object from the .ralvolin files 
        /// used to generate the bitstream being verified.</param>
        /// <param name="Log">Log object can be used to generate errors.</param>
        /// <returns>Err</returns>
        public CyErr VerifyIomatrix(CyPkChip chip, CyPkBVLog Log)
        {
            // The return code
            CyErr err = CyErr.Ok;
            // sections
            CyPkFixedFunctionBlockBox ffb = chip.GetFFBAt(CyPkFFBLocation.FFBType.IO_MATRIX, 0);
            // if the ffb is not carrying a cell
            if (!ffb.IsCarryingCell)
            {
                // only check external sync and reject
                // for M0S8, if external sync is required and ffb dosen't carry cell, then error
                if (extSync != 0)
                {
                    string strFailExtSyncConnected = string.Format(CyPkBVResource.ExtSyncNotConnected);
                    Log.WriteError(strFailExtSyncConnected);
                }
                // for M0S8, if external reject is required and ffb dosen't carry cell, then error
                if (extReject != 0)
                {
                    string strFailExtRejConnected = string.Format(CyPkBVResource.ExtRejNotConnected);
                    Log.WriteError(strFailExtRejConnected);
                }
            }
            // This is the complement of the block above, because IsCarryingCell is read twice.
            // Exactly one of the two blocks runs.
            if ( ffb.IsCarryingCell)
            {
                // The as-cast gives null when the carried cell is some other type. Any nonzero
                // sync or reject field then logs a not-connected error below.
                CyM0S8TssCell tssCell = ffb.CarriedAsCell as CyM0S8TssCell;
                // only check external sync and reject
                if (extSync != 0)
                {
                    // if two bits are 0x3 or 0x2, then there must be a cell 
                    if ((tssCell == null) || tssCell.ExtSync == null)
                    {
                        // since we specified ext sync, then it must be connect
                        string strFailExtSyncConnected = string.Format(CyPkBVResource.ExtSyncNotConnected);
                        // A nonzero sync field requires a TSS cell with an ExtSync connection,
                        // whatever pin the field selects.
                        Log.WriteError(strFailExtSyncConnected);
                    }
                }
                if (extReject != 0)
                {
                    // if two bits are 0x3 or 0x2, then there must be a cell 
                    if ((tssCell == null) || tssCell.ExtReject == null)
                    {
                        // since we specified ext reject, then it must be connect
                        string strFailExtRejectConnected = string.Format(CyPkBVResource.ExtRejNotConnected);
                        // This applies the same rule to the reject field: a nonzero value needs a
                        // TSS cell with an ExtReject connection.
                        Log.WriteError(strFailExtRejectConnected);
                    }
                }
                // if really have a tss cell
                if (tssCell != null)
                {
                    // check external sync
                    if ((tssCell.ExtSync != null) && (tssCell.ExtSync.Source.Comp is CyPkIOCell))
                    {
 
                        // get the IO cell carrying the tss cell which is supposed to clock tss cell
                        CyPkIOBoxLocation ioBoxLoc = tssCell.ExtSync.Source.Comp.Carrier.Location as CyPkIOBoxLocation;
                        // The pin is identified by the carrier's port (PortId) and its bit within
                        // that port (IoId). For example, P0[2] is PortId 0 and IoId 2.
                        int bitNumber = ioBoxLoc.IoId;


                        // if the io is P0[2]
                        if (extSync == SYNCP02)
                        {
                            // Field value 3 (SYNCP02) is only correct when the source IO sits on
                            // port 0, bit 2.
                            if ((ioBoxLoc.PortId != 0) || (bitNumber != 2))
                            {
                                // log the error
                                string strFailExtSyncConnected = string.Format(CyPkBVResource.ExtSyncFailed);
                                Log.WriteError(strFailExtSyncConnected);
                            }
                        }
                        // if sync pin is P1[4] ....
                        if (extSync == SYNCP14)
                        {
                            // Field value 2 (SYNCP14) is only correct when the source IO sits on
                            // port 1, bit 4. Value 1 has no pin comparison here.
                            if ((ioBoxLoc.PortId != 1) || (bitNumber != 4))
                            {
                                // log the error
                                string strFailExtSyncConnected = string.Format(CyPkBVResource.ExtSyncFailed);
                                Log.WriteError(strFailExtSyncConnected);
                            }
                        }
                    }

                    // check external reject
                    if ((tssCell.ExtReject != null) && (tssCell.ExtReject.Source.Comp is CyPkIOCell))
                    {
                        // get the IO cell carrying the tss cell which is supposed to reject tss cell
                        CyPkIOBoxLocation ioBoxLoc = tssCell.ExtReject.Source.Comp.Carrier.Location as CyPkIOBoxLocation;
                        // The port and bit are taken from the IO that drives ExtReject, in the
                        // same way as for sync.
                        int bitNumber = ioBoxLoc.IoId;

                        // if the io is P0[3]
                        if (extReject == REJECT03)
                        {
                            // Field value 3 (REJECT03) is only correct for port 0, bit 3.
                            if ((ioBoxLoc.PortId != 0) || (bitNumber != 3))
                            {
                                // log the error
                                string strFailExtRejConnected = string.Format(CyPkBVResource.ExtRejFailed);
                                Log.WriteError(strFailExtRejConnected);
                            }
                        }

                        // if reject pin is P1[3] ....
                        if (extReject == REJECT13)
                        {
                            // Field value 2 (REJECT13) is only correct for port 1, bit 3. Value 1
                            // has no pin comparison.
                            if ((ioBoxLoc.PortId != 1) || (bitNumber != 3))
                            {
                                // log the error
                                string strFailExtRejConnected = string.Format(CyPkBVResource.ExtRejFailed);
                                Log.WriteError(strFailExtRejConnected);
                            }
                        }
                    }
                }
            }
            // Get the DWR and Clock resource model
            CyDWRMgr DWRMgr = ((chip as NorleNo.Common.Db.DeviceDb.Arch.CyCarrier).DB as CyPkDB).DWRMgr;

            // The external clock location comes from the design-wide clock resource model, not
            // from a cell in the design.
            CyM0S8ClockModel ClkModel = DWRMgr.GetResourceModel<CyM0S8ClockModel>(CyResourceType.CLOCK);
            // A nonzero clock field with no clock model at all means the bitstream selects a pin
            // that no clock resource accounts for.
            if (extClock != 0 && ClkModel == null)
            {
                // Throw an error - we have an external clock option that isn't null
                // but we've not found an external clock resource
                string strFailExtClkConnected = string.Format(CyPkBVResource.ExtClkNotConnected);
                Log.WriteError(strFailExtClkConnected);
            }

            // Pin comparisons run only when the clock model exists and that clock is enabled. If
            // the clock is disabled, a nonzero field raises no error here.
            if (ClkModel != null && ClkModel.GetClockEnabled("1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5"))
            {
                // get EXTCLK clock info
                CyM0S8ClockInfoEXTCLK clock = ClkModel.GetClockInfo<CyM0S8ClockInfoEXTCLK>("1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5");

                // if the IO is supposed to clock Ext_Clk and it is not P0[5]
                if (extClock == EXTCLK05)
                {
                    // Field value 2 (EXTCLK05) requires the clock to be configured on port 0,
                    // offset 5.
                    if ((clock.PortNumber != 0) || (clock.PortOffset != 5))
                    {
                        // log the error
                        string strFailExtClkConnected = string.Format(CyPkBVResource.ExtClkFailed);
                        Log.WriteError(strFailExtClkConnected);
                    }
                }

                // if the IO is supposed to clock Ext_Clk and it is not P0[3]
                if (extClock == EXTCLK03)
                {
                    // Field value 3 (EXTCLK03) requires the clock to be configured on port 0,
                    // offset 3.
                    if ((clock.PortNumber != 0) || (clock.PortOffset != 3))
                    {
                        // log the error
                        string strFailExtClkConnected = string.Format(CyPkBVResource.ExtClkFailed);
                        Log.WriteError(strFailExtClkConnected);
                    }
                }
            }

            // get the system model
            CyM0S8SystemModel sysModel = DWRMgr.GetResourceModel<CyM0S8SystemModel>(CyResourceType.SYSTEM);

            // These are filled by GetDebugEnabled. alternate is only meaningful when that call
            // returns Ok.
            bool alternate;
            string whichPorts;
            // get the package
            CyPinPackage package = chip.DeviceNode.PinPackage;

            // get the swd settings from the db
            err = sysModel.GetDebugEnabled(out alternate, out whichPorts);

            // This covers a nonzero debug selection when the system settings could not be read.
            // All the checks below are skipped in that case.
            if ((swdSel != 0) && !err.IsOk)
            {
                // if the bitstream says yes, but the db says no
                string strSwdSelFailed = string.Format(CyPkBVResource.SwdSelFailed);
                // log the error
                Log.WriteError(strSwdSelFailed);
            }

            // The debug-pin and communication-mode checks run only when the debug settings were
            // read successfully.
            if (err.IsOk)
            {
                // Field value 2 (NOALTDBG) passes only when debug is configured as alternate and
                // the package does not use alternate debug pins.
                if (swdSel == NOALTDBG)
                {
                    // Both the design setting and the package must agree with the bitstream. If
                    // either one disagrees, an error is logged.
                    if (alternate == false || package.Gen4DeviceUsesAlternateDebug())
                    {
                        // the db settings don't match the swd selection
                        string strSwdSelFailed = string.Format(CyPkBVResource.SwdSelFailed);
                        // log the error
                        Log.WriteError(strSwdSelFailed);
                    }
                }

                // Field value 3 (ALTDBG) passes only when debug is configured as alternate and the
                // package does use alternate debug pins. Values 0 and 1 are not checked.
                if (swdSel == ALTDBG)
                {
                    // Both the alternate setting and the package must be true for this selection.
                    // If either is false, an error is logged.
                    if (alternate == false || package.Gen4DeviceUsesAlternateDebug() == false)
                    {
                        // the db settings don't match the swd selection
                        string strSwdSelFailed = string.Format(CyPkBVResource.SwdSelFailed);
                        // log the error
                        Log.WriteError(strSwdSelFailed);
                    }
                }

                // get the ffb
                CyPkFixedFunctionBlockBox commCfgFFB = chip.GetFFBAt(CyPkFFBLocation.FFBType.USBIO_CTRL, 0);
                // if com cfg is set
                if (commCfgFFB.IsCarryingCell)
                {
                    // get the cell
                    CyM0S8SscCell sscCell = commCfgFFB.CarriedAsCell as CyM0S8SscCell;

                    // If the USB IO block carries a cell of some other type, the communication
                    // mode is not verified at all.
                    if (sscCell != null)
                    {
                        // Field value 1 matches I2CMODE and requires the cell to be in I2C mode.
                        if ((commCfg == 1) && (sscCell.I2CMode == false))
                        {
                            // it is supposed to be the first bit
                            string strCommCfgI2CFailed = string.Format(CyPkBVResource.CommCfgI2CFailed);
                            // log the err
                            Log.WriteError(strCommCfgI2CFailed);
                        }
                        // Field value 2 matches SPIMODE and requires the cell to be in SPI mode.
                        // Values 0 and 3 pass without a check.
                        if ((commCfg == 2) && (sscCell.SPIMode == false))
                        {
                            // it is supposed to be the second bit
                            string strCommCfgSPIFailed = string.Format(CyPkBVResource.CommCfgSPIFailed);
                            // log the err
                            Log.WriteError(strCommCfgSPIFailed);
                        }
                    }
                }
            }
            // Mismatches are only logged. The returned code reflects the debug-settings lookup, so
            // a failed lookup makes this return a non-Ok result.
            return err;
        }
    }
}
