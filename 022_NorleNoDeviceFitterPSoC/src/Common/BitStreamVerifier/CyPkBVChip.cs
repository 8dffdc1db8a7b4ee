/*
 * Builds a bitstream-verifier model of one chip and checks a fitted design against it. The
 * constructor creates the UDB array, the DSI, one interrupt controller per chip interrupt and one
 * IO port per chip port, then links the DSI top and bottom channels to the edge UDB pair rows.
 * ConnectDsiPins wires DSI port-interface wires into IO ports, interrupt controllers and
 * fixed-function blocks; the blocks are created lazily and cached by location. MapJacks copies the
 * fitted chip's jacks onto these resources, and PropagateSignals, VerifySignals and VerifyConfig
 * each work in stages that stop at the first failing result. GetBitSectionType and GetLocation
 * sort configuration-bit sections into resource kinds and find where each one sits.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    /// <summary>
    /// Subclasses supply the IO port type through CreateIOPort and the bitstream decoding through
    /// ProcessBitstream; the base class owns the routing resources and the staged verification.
    /// </summary>
    internal abstract class CyPkBVChip
    {
        protected CyPkBVDsi m_dsi;
        protected CyPkBVIntrController[] m_intrControllers;
        private CyPkBVUdbArray m_udbArray;
        /// <summary>
        /// GetBitSectionType checks these names with an exact match before anything else, so a
        /// section with one of these names is Ignored whatever its carrier is.
        /// </summary>
        protected IList<string> m_ignoredSections = new string[] { "MFGCFG", "INTC_CLOCK_EN", "INTC_CSR_EN",
			"UCFG_BCTL0", "UCFG_BCTL1", "MFGCFG", "TR_CFG", "TR_CLK_CTL"};
        protected CyPkBVIOPort[] m_ioports;
        /// <summary>
        /// Filled only by CreateFixedFunctionBlock, so it holds just the blocks that some DSI
        /// destination named; propagation, verification and jack mapping of fixed-function blocks
        /// see only these.
        /// </summary>
        private CyDictionary<CyPkFFBLocation, CyPkBVFixedFunctionBlock> m_ffbs;
        private CyPkBVLog m_log;
        protected CyPkChip m_chip;
        /// <summary>
        /// Left null by the base class; a MapClockCell override sets it before the UDB array
        /// receives it in the constructor.
        /// </summary>
        protected CyPkClockBlockCell m_clockCell;

        public CyPkBVChip(int udbPairRows, int udbPairCols, CyPkChip chip, CyPkBVLog log)
        {
            m_log = log;
            m_chip = chip;

            // Runs before the UDB array is built because the array is given m_clockCell. As a
            // virtual call from the base constructor, an override sees derived field initializers
            // but not anything set in the derived constructor body.
            MapClockCell();
            m_udbArray = new CyPkBVUdbArray(udbPairRows, udbPairCols, log, m_clockCell, chip.DeviceNode);
            m_dsi = new CyPkBVDsi(udbPairCols, log, chip.DeviceNode);

            // One entry per logical port index; each port's location also carries the real port id
            // from GetRealPortId.
            m_ioports = new CyPkBVIOPort[m_chip.Params.NumPorts];
            m_ffbs = new CyDictionary<CyPkFFBLocation, CyPkBVFixedFunctionBlock>();
            m_intrControllers = new CyPkBVIntrController[chip.Interrupts.Count];

            for (int intrIdx = 0; intrIdx < m_intrControllers.Length; intrIdx++)
            {
                // Every controller sits on chip 0, and its hod id is its array index, so
                // GetIntrControllerAt(location) finds it again by that index.
                var intrLocation = new CyPkIntrHodLocation(0, (byte) intrIdx);
                m_intrControllers[intrIdx] = new CyPkBVIntrController(m_chip, intrLocation, String.Format("intrcont_{0}", intrIdx), log);
            }
            for (int portIdx = 0; portIdx < m_ioports.Length; portIdx++)
            {
                var portLocation = new CyPkIOPortLocation(0, portIdx, chip.GetRealPortId(portIdx));
                // Virtual call from the constructor, so the derived constructor body has not run
                // yet when CreateIOPort executes.
                m_ioports[portIdx] = CreateIOPort(portLocation, String.Format("ioport_{0}", portIdx), log);
            }

            // Only the outer pair rows meet the DSI. With 2 pair rows and 4 columns, the top
            // channel of each column links to the HV of pair row 0 and the bottom channel links to
            // the HV of pair row 1.
            for (int col = 0; col < udbPairCols; col++)
            {
                ConnectDsiTopToUdb(0, col);
                ConnectDsiBottomToUdb(udbPairRows - 1, col);
            }
        }

        /// <summary>
        /// Returns the subclass-specific IO port. It is called once per port during construction,
        /// and its result is stored at that port's loop index.
        /// </summary>
        protected abstract CyPkBVIOPort CreateIOPort(CyLocation location, string name, CyPkBVLog log);

        public abstract CyErr ProcessBitstream(CyConfigBits bitstream);

        /// <summary>
        /// For each DSI location, decodes every destination pair with GetDsiInfo into a subtype, a
        /// subtype index, a jack type and a jack index, then connects that location's wire
        /// according to the subtype.
        /// </summary>
        protected virtual void ConnectDsiPins()
        {
            foreach (var dsiLocation in m_chip.DeviceNode.DeviceParams.DsiLocationMap.Keys)
            {
                List<KeyValuePair<string, string>> dsiDests = m_chip.DeviceNode.DeviceParams.DsiLocationMap[dsiLocation];
                foreach (KeyValuePair<string, string> kvPair in dsiDests)
                {
                    // A default pair has a null key and a null value. Such entries carry no
                    // destination and are skipped before decoding.
                    if (!Object.Equals(kvPair, default(KeyValuePair<string, string>)))
                    {
                        int subtypeIdx;
                        string subtype;
                        string jackType;
                        int jackIdx;
                        CyPkDsi.GetDsiInfo(kvPair, out subtype, out subtypeIdx, out jackType, out jackIdx);
                        if (subtype == CyPkBVResource.IO)
                        {
                            ConnectIOPortPin(dsiLocation, subtypeIdx, jackType, jackIdx);
                        }
                        else if (subtype == CyPkBVResource.DMAC)
                        {
                        }
                        else if (subtype == CyPkBVResource.Interrupt)
                        {
                            ConnectInterruptPin(dsiLocation, subtypeIdx, jackType, jackIdx);
                        }
                        else
                        {
                            //Fixed Function Block
                            var ffb = CreateFixedFunctionBlock(subtype, subtypeIdx);
                            // Null means the subtype is not a name of CyPkFFBLocation.FFBType, so
                            // the destination gets no connection.
                            if (ffb != null)
                            {
                                string jackName = CreateJackName(jackType, jackIdx);
                                ConnectFixedBlockPin(ffb, dsiLocation, jackName);
                            }
                        }
                    }
                }
            }

            //Connect fixed function irq's
            ConnectFixedFunctionIrqs();
        }

        /// <summary>
        /// Every controller gets the same mapping: each irq line from 0 to
        /// NumInterruptsPerController - 1 is joined to the DSI wire at IrqToFFBDsiLocation(irq).
        /// When that location is null, GetDsiWire returns null and the line is skipped.
        /// </summary>
        private void ConnectFixedFunctionIrqs()
        {
            var dcParams = m_chip.DeviceNode.DeviceParams;
            for (int intrIdx = 0; intrIdx < m_chip.Interrupts.Count; intrIdx++)
            {
                for (int irq = 0; irq < dcParams.NumInterruptsPerController; irq++)
                {
                    CyDSILocation dsiLoc = dcParams.IrqToFFBDsiLocation(irq);
                    CyPkBVWire wire = GetDsiWire(dsiLoc);
                    if (wire != null)
                    {
                        m_intrControllers[intrIdx].ConnectFFBToIrqMux(wire, irq);
                    }
                }
            }

        }

        /// <summary>
        /// Callers pass the jack type and jack index; the name is built entirely by
        /// CyPkChip.CreateFFBJackName.
        /// </summary>
        private string CreateJackName(string subtype, int subtypeIdx)
        {
            return CyPkChip.CreateFFBJackName(subtype, subtypeIdx);
        }

        private void ConnectFixedBlockPin(CyPkBVFixedFunctionBlock ffb, CyDSILocation dsiLocation, string jackName)
        {
            var wire = GetDsiWire(dsiLocation);
            if (wire != null)
            {
                // The pin number alone sets the jack direction. For example, pin 5 becomes an
                // output jack of the block and pin 30 becomes an input jack.
                if (dsiLocation.Pin < 24)
                {
                    ffb.AddOutputJack(jackName, wire);
                }
                else
                {
                    ffb.AddInputJack(jackName, wire);
                }
            }
        }

        /// <summary>
        /// Enum.Parse is case-sensitive, and any failure to parse the type returns null instead of
        /// throwing. A second request for the same location returns the cached block, so jacks from
        /// several DSI pins accumulate on one block.
        /// </summary>
        private CyPkBVFixedFunctionBlock CreateFixedFunctionBlock(string type, int typeIdx)
        {            
            CyPkFFBLocation.FFBType ffbType;
            try
            {
                ffbType = (CyPkFFBLocation.FFBType)Enum.Parse(typeof(CyPkFFBLocation.FFBType), type);
            }
            catch
            {
                return null;
            }

            var location = GetFFBLocation(typeIdx, ffbType);

            CyPkBVFixedFunctionBlock ffb;
            if (m_ffbs.TryGetValue(location, out ffb))
            {
                return ffb;
            }

            // For example, type "ABC" with index 2 gives the name "abc2".
            string ffbName = type.ToLower() + typeIdx.ToString();
            ffb = CreateFFBAt(location, ffbName);        

            // Registration happens here only. Calling CreateFFBAt directly builds a block that the
            // chip never propagates, verifies or maps.
            m_ffbs.Add(location, ffb);

            return ffb;
        }

        /// <summary>
        /// The base class places every block on chip 0; overrides can change how the type and index
        /// become a location.
        /// </summary>
        protected virtual CyPkFFBLocation GetFFBLocation(int typeIdx, CyPkFFBLocation.FFBType ffbType)
        {
            return new CyPkFFBLocation(0, ffbType, typeIdx);
        }

        public virtual CyPkBVFixedFunctionBlock CreateFFBAt(CyPkFFBLocation location, string ffbName)
        {
            return new CyPkBVFixedFunctionBlock(location, ffbName, Log);
        }

        /// <summary>
        /// Returns null for any location that ConnectDsiPins never reached, and for every location
        /// before ConnectDsiPins has run.
        /// </summary>
        public CyPkBVFixedFunctionBlock GetFixedFunctionBlockAt(CyPkFFBLocation location)
        {
            CyPkBVFixedFunctionBlock ffb;
            if (m_ffbs.TryGetValue(location, out ffb))
            {
                return ffb;
            }
            return null;
        }

        /// <summary>
        /// Only the jack type "intr" connects. In that case the jack index selects the irq line on
        /// controller intrIdx, which must lie below the chip's interrupt count or the array lookup
        /// throws.
        /// </summary>
        private void ConnectInterruptPin(CyDSILocation dsiLocation, int intrIdx, string subtype, int subtypeIdx)
        {
            var wire = GetDsiWire(dsiLocation);
            if (wire != null && subtype == "intr")
            {
                m_intrControllers[intrIdx].ConnectUdbToIrqMux(wire, subtypeIdx);
            }
        }

        /// <summary>
        /// Inbound "in" wires feed the port's output muxes at jackIdx, and "oe" wires feed its
        /// output-enable muxes. For "out", the port's own output jack jackIdx drives the wire. Any
        /// other jack type leaves the wire unconnected.
        /// </summary>
        private void ConnectIOPortPin(CyDSILocation dsiLocation, int ioportIdx, string jackType, int jackIdx)
        {
            var wire = GetDsiWire(dsiLocation);
            if (wire != null)
            {
                if (jackType == "in")
                {
                    m_ioports[ioportIdx].ConnectToOutputMuxes(wire, jackIdx);
                }
                else if (jackType == "oe")
                {
                    m_ioports[ioportIdx].ConnectToOutputEnMuxes(wire);
                }
                else if (jackType == "out")
                {
                    CyPkBVJack jack = m_ioports[ioportIdx].OJacks[jackIdx];
                    jack.Connect(wire);
                }
                else
                {
                    string.Format(CyPkBVResource.UnknownJackTypeForIOPort, jackType, ioportIdx);
                }
            }
        }

        /// <summary>
        /// Column selects the top or bottom channel and Pin selects that channel's port interface,
        /// whose destination wire is returned. A null location gives null, and an out-of-range
        /// column or pin throws.
        /// </summary>
        protected CyPkBVWire GetDsiWire(CyDSILocation dsiLocation)
        {
            CyPkBVWire wire = null;
            if (dsiLocation != null)
            {
                if (dsiLocation.Side == CyDSILocation.DSISide.TOP)
                {
                    wire = m_dsi.TopChannels[dsiLocation.Column].PiTile.AllPortInterfaces[dsiLocation.Pin].DestinationWire;
                }
                else
                {
                    wire = m_dsi.BottomChannels[dsiLocation.Column].PiTile.AllPortInterfaces[dsiLocation.Pin].DestinationWire;
                }
            }
            return wire;
        }

        private void ConnectDsiTopToUdb(int row, int col)
        {
            var hvUdb = GetUdbHVAt(row, col);
            var hvDsi = m_dsi.TopChannels[col].HV;
            m_dsi.ConnectDsiTopHVToUdbHV(hvDsi, hvUdb);
        }

        private void ConnectDsiBottomToUdb(int row, int col)
        {
            var hvUdb = GetUdbHVAt(row, col);
            var hvDsi = m_dsi.BottomChannels[col].HV;
            m_dsi.ConnectDsiBottomHVToUdbHV(hvDsi, hvUdb);
        }

        /// <summary>
        /// The UDB and DSI lookups below forward to m_udbArray and m_dsi without checks of their
        /// own. Integer row and column overloads convert to chip-0 locations.
        /// </summary>
        public CyPkBVUdbPair GetUdbPairAt(CyPkBVUdbPairLocation location)
        {
            return m_udbArray.GetUdbPairAt(location);
        }

        public CyPkBVUdb GetUdbAt(CyPkUdbLocation location)
        {
            return m_udbArray.GetUdbAt(location);
        }

        public CyPkBVUdb GetUdbAt(int row, int col)
        {
            // Row and column are cast to byte, so values above 255 wrap before the lookup.
            return m_udbArray.GetUdbAt(new CyPkUdbLocation(0, (byte)row, (byte)col));
        }

        public CyPkBVHorizontalChannel GetUdbHCAt(CyPkBVUdbPairLocation location)
        {
            return m_udbArray.GetHCAt(location);
        }

        public CyPkBVHorizontalChannel GetUdbHCAt(int row, int col)
        {
            return m_udbArray.GetHCAt(row, col);
        }

        public CyPkBVHVSwitch GetUdbHVAt(CyPkBVUdbPairLocation location)
        {
            return m_udbArray.GetHVAt(location);
        }

        public CyPkBVHVSwitch GetUdbHVAt(int row, int col)
        {
            return m_udbArray.GetHVAt(row, col);
        }


        public CyPkBVHorizontalChannel GetDsiHCAt(CyPkDsiSwitchLocation location)
        {
            return m_dsi.GetHCAt(location);
        }

        public CyPkBVHVSwitch GetDsiHVAt(CyPkDsiSwitchLocation location)
        {
            return m_dsi.GetHVAt(location);
        }


        public CyPkBVDsiChannel GetDsiChannelAt(CyPkDsiSwitchLocation location)
        {
            return m_dsi.GetChannelAt(location);
        }

        public CyPkBVIOPort GetIOPortAt(CyPkIOPortLocation location)
        {
            // Indexes m_ioports directly by PortId and throws if PortId falls outside 0 to
            // NumPorts - 1.
            return m_ioports[location.PortId];
        }

        public CyPkBVIntrController GetIntrControllerAt(CyPkIntrHodLocation location)
        {
            // Uses IntrHodId directly as the array index, which matches the index the constructor
            // gave each controller.
            return m_intrControllers[location.IntrHodId];
        }

        public CyPkBVIntrController GetIntrControllerAt(int idx)
        {
            return m_intrControllers[idx];
        }

        public CyPkBVLog Log
        {
            [DebuggerStepThrough]
            get { return m_log; }
        }

        /// <summary>
        /// Propagate signals from source nets to destination nets.
        /// </summary>
        public virtual CyErr PropagateSignals()
        {
            // IO ports and fixed-function blocks are propagated only after the UDB array succeeds,
            // and the first failing port or block is returned at once. Interrupt controllers are
            // not propagated here.
            var result = m_udbArray.PropagateSignals();
            if (result.IsOk)
            {
                //IO Ports         
                for (int i = 0; i < m_ioports.Length; i++)
                {
                    result = m_ioports[i].PropagateSignals();
                    if (result.IsNotOk)
                        return result;
                }

                foreach (var ffb in m_ffbs.Values)
                {
                    result = ffb.PropagateSignals();
                    if (result.IsNotOk)
                        return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Verify the signals.
        /// </summary>
        public virtual CyErr VerifySignals()
        {
            // Same staging as PropagateSignals, but fixed-function blocks not marked IsUtilized
            // are skipped, and every interrupt controller is verified last.
            var result = m_udbArray.VerifySignals();
            if (result.IsOk)
            {
                //IO Ports         
                for (int i = 0; i < m_ioports.Length; i++)
                {
                    result = m_ioports[i].VerifySignals();
                    if (result.IsNotOk)
                        return result;
                }

                foreach (var ffb in m_ffbs.Values)
                {
                    if (ffb.IsUtilized)
                    {
                        result = ffb.VerifySignals();
                        if (result.IsNotOk)                        
                            return result;                        
                    }
                }

                foreach (var intrCtl in this.m_intrControllers)
                {
                    result = intrCtl.VerifySignals();
                    if (result.IsNotOk)
                        return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Verify the bitstream's config against what's passed in on the configuration bits
        /// </summary>
        public virtual CyErr VerifyConfig()
        {
            // Only the UDB array and the cached fixed-function blocks have their configuration
            // checked. IO ports and interrupt controllers are not checked here.
            var result = m_udbArray.VerifyConfig();
            if (result.IsOk)
            {
                foreach (var ffb in m_ffbs.Values)
                {
                    result = ffb.VerifyConfig();
                    if (result.IsNotOk)
                        return result;
                }
            }
            return result;            
        }

        public virtual CyErr VerifyIomatrix()
        {
            // The base chip has no IO matrix check and always reports success.
            return CyErr.Ok;
        }

        /// <summary>
        /// UDB array resources come first in the result, then DSI resources, each list in its own
        /// scan order.
        /// </summary>
        public CyVector<CyPkBVChipResource> FindUtilizedResources()
        {
            var result = new CyVector<CyPkBVChipResource>();

            var udbResources = FindUtilizedUdbArrayResources();
            var dsiResources = FindUtilizedDsiResources();

            result.AddRange(udbResources);
            result.AddRange(dsiResources);            

            return result;
        }

        public CyVector<CyPkBVChipResource> FindUtilizedUdbArrayResources()
        {
            // The 10 is only an initial capacity; the vector grows as resources are added.
            var result = new CyVector<CyPkBVChipResource>(10);
            
            for (int pairRow = 0; pairRow < m_udbArray.UDBPairs.Length; pairRow++)
            {
                for (int pairCol = 0; pairCol < m_udbArray.UDBPairs[pairRow].Length; pairCol++)
                {
                    // Pairs are scanned row by row. Within each pair, the order is HV, HC, upper
                    // UDB, then lower UDB, and only utilized items are added.
                    CyPkBVUdbPair upair = m_udbArray.UDBPairs[pairRow][pairCol];
                    if (upair.HV.IsUtilized)
                    {
                        result.Add(upair.HV);
                    }
                    if (upair.HC.IsUtilized)
                    {
                        result.Add(upair.HC);
                    }
                    if (upair.UpperUdb.IsUtilized)
                    {
                        result.Add(upair.UpperUdb);
                    }
                    if (upair.LowerUdb.IsUtilized)
                    {
                        result.Add(upair.LowerUdb);
                    }
                }
            }
            return result;  
        }

        public CyVector<CyPkBVChipResource> FindUtilizedDsiResources()
        {
            var result = new CyVector<CyPkBVChipResource>(10);
            // The column count comes from the device parameters, not from the udbPairCols given to
            // the constructor. Each column adds top HC, top HV, bottom HC and bottom HV when they
            // are utilized.
            for (int col = 0; col < m_chip.DeviceNode.DeviceParams.UDBColumnsInChop; col++)
            {                
                if (m_dsi.TopChannels[col].HC.IsUtilized)
                {
                    result.Add(m_dsi.TopChannels[col].HC);
                }
                if (m_dsi.TopChannels[col].HV.IsUtilized)
                {
                    result.Add(m_dsi.TopChannels[col].HV);
                }
                if (m_dsi.BottomChannels[col].HC.IsUtilized)
                {
                    result.Add(m_dsi.BottomChannels[col].HC);
                }
                if (m_dsi.BottomChannels[col].HV.IsUtilized)
                {
                    result.Add(m_dsi.BottomChannels[col].HV);
                }
            }            
            return result;
        }

        /// <summary>
        /// Map the jacks of the fitted chip onto the verifier's resources.
        /// </summary>
        public virtual CyErr MapJacks()
        {
            // The stages run in order UDB, fixed-function block, IO port, interrupt. A failing
            // stage skips all later ones and its error is returned.
            var result = MapUdbJacks();
            if (result.IsOk)
            {
                result = MapFFBJacks();
            }

            if (result.IsOk)
            {
                result = MapIOPortJacks();
            }

            if (result.IsOk)
            {
                result = MapIntrJacks();
            }

            return result;
        }

        /// <summary>
        /// Hook run from the constructor before the UDB array exists; overrides set m_clockCell.
        /// </summary>
        virtual protected void MapClockCell()
        { }

        private CyErr MapIOPortJacks()
        {
            // An exception from any port stops the loop and becomes the returned CyErr, so later
            // ports stay unmapped.
            var error = CyErr.Ok;
            try
            {
                for (int portIdx = 0; portIdx < m_chip.Params.NumPorts; portIdx++)
                {
                    // The chip id here differs from the constructor's 0, but GetIOPortAt reads
                    // only PortId, so the lookup is unaffected.
                    var location = new CyPkIOPortLocation(m_chip.Location.ChipId, portIdx, m_chip.GetRealPortId(portIdx));
                    var bvPort = GetIOPortAt(location);
                    var fitPort = m_chip.GetPortAt(portIdx);
                    if (bvPort != null && fitPort != null)
                    {
                        bvPort.MapJacks(fitPort);
                    }
                }
            }
            catch (Exception exc)
            {
                error = new CyErr(exc);
            }
            return error;
        }

        private CyErr MapFFBJacks()
        {
            var error = CyErr.Ok;
            try
            {
                
                // Fitted blocks with no verifier block at the same location are skipped silently.
                // This covers all of them when ConnectDsiPins has not run.
                foreach (var fitFFB in this.m_chip.FixedFunctionBlocks)
                {
                    var location = fitFFB.Location;
                    var bvFFB = GetFixedFunctionBlockAt(location);
                    if (bvFFB != null && fitFFB != null)
                    {
                        bvFFB.MapJacks(fitFFB);
                    }
                }
            }
            catch (Exception exc)
            {
                error = new CyErr(exc);
            }
            return error;
        }
        private CyErr MapUdbJacks()
        {
            var error = CyErr.Ok;
            try
            {                
                // Walks individual UDB rows and columns from the chip parameters, not UDB pairs. A
                // position missing on either side is skipped.
                for (int row = 0; row < m_chip.Params.UDBRowsInChop; row++)
                {
                    for (int col = 0; col < m_chip.Params.UDBColumnsInChop; col++)
                    {
                        var bvUdb = GetUdbAt(row, col);
                        var fitUdb = m_chip.GetUdbAt(row, col);
                        if (bvUdb != null && fitUdb != null)
                        {
                            bvUdb.MapJacks(fitUdb);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                error = new CyErr(exc);
            }
            return error;
        }
        private CyErr MapIntrJacks()
        {
            var error = CyErr.Ok;
            try
            {
                // Index i is used for both the verifier controller and the fitted interrupt, so
                // the two lists are paired by position.
                for (int i = 0; i < m_chip.Interrupts.Count; i++)
                {
                    var bvIntr = GetIntrControllerAt(i);
                    var fitIntr = m_chip.GetInterruptAt(i);
                    if (fitIntr != null && bvIntr != null)
                    {
                        bvIntr.MapJacks(fitIntr);
                    }
                }
            }
            catch (Exception exc)
            {
                error = new CyErr(exc);
            }
            return error;
        }
        
        /// <summary>
        /// Returns null when the section has no carrier. Box locations are cast with "as", so a box
        /// whose location has another type gives null, or throws when its row is then read.
        /// </summary>
        protected virtual CyPkChipLocation GetLocation(CyConfigBitsSection section, CyPkBVBitSectionType resType)
        {
            if (section.Carrier1 == null)
            {
                return null;
            }
            if (section.Carrier1.IsBox)
            {
                CyBox box = section.Carrier1.AsBox;
                if (resType == CyPkBVBitSectionType.HC)
                {
                    CyPkUdbLocation loc = box.Location as CyPkUdbLocation;
                    // An HC switch maps to the UDB pair that contains its UDB location.
                    return CyPkBVUdbPairLocation.GetPairLocation(loc);
                }
                else if (resType == CyPkBVBitSectionType.HV)
                {
                    CyPkUdbLocation loc = box.Location as CyPkUdbLocation;
                    // An HV box at UDB row 3, column 2 maps to pair location (2, 2). Edge-row HVs
                    // never reach here because GetBitSectionType classifies them as DsiHV.
                    return new CyPkBVUdbPairLocation(loc.RowId - 1, loc.ColId);
                }
                else if (resType == CyPkBVBitSectionType.DsiHV)
                {
                    CyPkUdbLocation loc = box.Location as CyPkUdbLocation;
                    // Row 0 gives side 0 and any other row gives side 1, and n repeats the side.
                    // Row 0, column 5 becomes (0, 0, 5, 0), and a bottom-edge HV at column 5
                    // becomes (0, 1, 5, 1).
                    int side = (loc.RowId == 0) ? 0 : 1;
                    int n = side;
                    return new CyPkDsiSwitchLocation(0, (byte)side, (byte)loc.ColId, (byte)n);
                }
                else if (resType == CyPkBVBitSectionType.DsiHC)
                {
                    CyPkDsiSwitchLocation loc = box.Location as CyPkDsiSwitchLocation;
                    return loc;
                }
                else if (resType == CyPkBVBitSectionType.FixedFunctionBlock)
                {
                    CyPkFFBLocation loc = box.Location as CyPkFFBLocation;
                    return loc;
                }
            }
            else if (section.Carrier1.IsHod)
            {
                if (resType == CyPkBVBitSectionType.IOPort)
                {
                    // The cast yields null when the hod is not a CyPkIOPort, and reading Location
                    // then throws.
                    CyPkIOPort hod = section.Carrier1.AsHod as CyPkIOPort;
                    return hod.Location;
                }
            }
            // Every other case falls back to the carrier's own location, or null if that location
            // is not a CyPkChipLocation.
            return section.Carrier1.Location as CyPkChipLocation;            
        }

        protected virtual CyPkBVBitSectionType GetBitSectionType(CyConfigBitsSection section)
        {
            // The ignore list is checked before the carrier, so a listed section is ignored even
            // when it has no carrier.
            if (m_ignoredSections.Contains(section.Name))
            {
                return CyPkBVBitSectionType.Ignored;
            }

            if (section.Carrier1 != null)
            {
                if (section.Carrier1.IsBox)
                {
                    CyBox box = section.Carrier1.AsBox;
                    if (box is CyPkUdbSwitch)
                    {
                        return CyPkBVBitSectionType.HC;
                    }
                    else if (box is CyPkHVSwitch)
                    {
                        // With UDBRowsInChop = 4, HV boxes in rows 0 and 3 become DsiHV and those
                        // in rows 1 and 2 become HV.
                        CyPkUdbLocation loc = box.Location as CyPkUdbLocation;
                        //HV on top or bottom edge are actually dsi switches
                        if (loc.RowId == 0 || loc.RowId == m_chip.DeviceNode.DeviceParams.UDBRowsInChop - 1)
                            return CyPkBVBitSectionType.DsiHV;
                        return CyPkBVBitSectionType.HV;
                    }
                    else if (box is CyPkDsiSwitch)
                    {
                        return CyPkBVBitSectionType.DsiHC;
                    }
                    else if (box is CyPkFixedFunctionBlockBox)
                    {
                        return CyPkBVBitSectionType.FixedFunctionBlock;
                    }
                    else
                    {
                        // An unrecognised box type is reported here and returns at once, so the
                        // report at the end is not repeated.
                        UnknownSectionError(section);
                        return CyPkBVBitSectionType.Unknown;
                    }
                }
                else if (section.Carrier1.IsHod)
                {
                    CyHod hod = section.Carrier1.AsHod;
                    if (hod is CyPkUdb)
                    {
                        // UDB_CONFIG sections are ignored. Any other section kind on a UDB falls
                        // through to the unknown-section report.
                        if (section.Section == CyDevSection.UDB_CONFIG)
                        {
                            return CyPkBVBitSectionType.Ignored;
                        }
                        else if (section.Section == CyDevSection.UDB)
                        {
                            return CyPkBVBitSectionType.Udb;
                        }
                    }
                    else if (hod is CyPkIOPort)
                    {
                        if (section.Section == CyDevSection.IO)
                        {
                            return CyPkBVBitSectionType.IOPort;
                        }
                        else if (section.Section == CyDevSection.SCIO)
                        {
                            if (section.Name.StartsWith("IOPINS0_"))
                            {
                                //The always true bits section is buggy
                                if (section.NumWords == 16 && section.NextNonZeroWord(0) == -1)
                                {
                                    return CyPkBVBitSectionType.Ignored;
                                }
                                return CyPkBVBitSectionType.IOPinsConfig;
                            }
                            else if (section.Name.StartsWith("IOPINS1_"))
                            {
                                return CyPkBVBitSectionType.Ignored;
                            }
                        }
                        else if (section.Section == CyDevSection.ALWAYS_TRUE)
                        {
                            return CyPkBVBitSectionType.Ignored;
                        }
                    }
                    else if (hod is CyPkDrqHod)
                    {
                        // On a DRQ hod, an INTC section is classed as DMAC and a DMA section as
                        // DMA.
                        if (section.Section == CyDevSection.INTC)
                        {
                            return CyPkBVBitSectionType.DMAC;
                        }
                        else if (section.Section == CyDevSection.DMA)
                        {
                            return CyPkBVBitSectionType.DMA;
                        }
                    }
                    else if (hod is CyPkIntrHod)
                    {
                        if (section.Section == CyDevSection.INTC)
                        {
                            return CyPkBVBitSectionType.InterruptController;                            
                        }
                    }
                }
            }

            // Sections with no carrier, and hod sections matching none of the cases above, end
            // here as Unknown after being reported.
            UnknownSectionError(section);
            return CyPkBVBitSectionType.Unknown;
        }

        /// <summary>
        /// Reports the section through bvf.InternalErrorDisplayWarning together with the current
        /// application's executable name. It neither throws nor returns an error, so classification
        /// continues.
        /// </summary>
        protected void UnknownSectionError(CyConfigBitsSection section)
        {
            CyApp currentApp = CyApp.GetCurrentApp();
            // The offset is appended in hex only when it is non-zero; an offset of 16 gives
            // "+0x10". Size is NumWords times BytesPerWord, so 4 words of 2 bytes prints 8.
            bvf.InternalErrorDisplayWarning(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, String.Format("Unrecognized section: \"{0}\" at {1}{2} size {3} owned by \"{4}\"",
                    section.Name, section.StartElement.ShortDefineAddress, section.Offset != 0 ? String.Format("+0x{0:X}", section.Offset) : String.Empty,
                    section.NumWords * section.BytesPerWord, Convert.ToString(section.Carrier1)));
        }
    }
}
