using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using CyBox = NorleNo.Common.Db.DeviceDb.Arch.CyBox;
using CyWire = NorleNo.Common.Db.DeviceDb.Arch.CyWire;
using NorleNo.Common.ProjMgmt.DWR;
using CyFitterMessages = NorleNo.Device.FitterPSoC.pft;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [DebuggerDisplay("Name={Name}")]
    abstract class CyPkChip : CyChip, ICyPhysicalBitstreamGenerator
    {
        #region Constants
        internal const string DSI_TRIGGER_GROUP_NAME = "UDB";
        internal const string CHAINED_TRIGGER_GROUP_NAME = "TR_GROUP";
        internal const string PERI_TRIGGER_GROUP_NAME  = "PERI";
        internal const string PERI_TRIGGER_PREFIX = "tr_io";
        internal const string PERI_TRIGGER_INPUT_NAME = "tr_io_input";
        internal const string PERI_TRIGGER_OUTPUT_NAME = "tr_io_output";
        public const int ANALOG_CODE_DEFAULT_VAL = 0;
        public const string ANALOG_CODE_DEFAULT_STRING = "Default";
        public const string ANALOG_CODE_DEFINE_STRING = "Define";
        protected const string SetAnalogRoutingPumpsMethodName = "SetAnalogRoutingPumps";
        #endregion

        #region Fields
        protected readonly CyPkChipParams m_params;

        private CyPkIOBoxLocation[] m_pinLocUsbDp;
        private CyPkIOBoxLocation[] m_pinLocUsbDm;
        private CyPkIOBoxLocation[] m_pinLocAbufVout;
        private CyPkIOBoxLocation[] m_pinLocAbufVplus;
        private CyPkIOBoxLocation[] m_pinLocAbufVminus;
        private CyPkIOBoxLocation[] m_pinLocVidacIout;
        private CyPkIOBoxLocation[] m_pinLocDsmExvref;
        protected CyPkIOBoxLocation[] m_pinLocSarExtVref;

        private string m_chipName;
        private byte m_busAllocId = 0;

        #region Boxes
        protected CyVector<CyPkIOPort> m_ports = new CyVector<CyPkIOPort>();
        protected CyPkUdb[,] m_udbs;
        protected CyPkDsi[,] m_dsi;
        protected CyPkBus[] m_horizChans;
        protected CyPkBus[] m_vertChans;
        protected CyPkUdbSwitch[,] m_udbSwitches;
        protected CyPkDsiSwitch[,] m_dsiSwitches;
        protected CyPkHVSwitch[,,] m_hvSwitches;
        protected CyPkIntrHod[] m_interrupts;
        protected CyPkDrqHod[] m_drqs;
        protected Dictionary<CyPkFFBLocation.FFBType, CyPkFFbHod> m_ffbHods = new Dictionary<CyPkFFBLocation.FFBType, CyPkFFbHod>();
        #endregion

        protected CyDictionary<string, CyVector<CyVector<string>>> m_analogRoutingResultsSet;
        protected CyDictionary<string, CyVector<CyVector<string>>> m_analogRoutingResultsUnset;
        protected CyDictionary<string, string[]> m_analogRoutingMuxAddrTable;
        protected CyDictionary<string, uint[]> m_analogRoutingMuxDataTable;
        protected CyVector<bool> m_pumpSettings;

        private IList<string> m_removedComponents = new List<string>();

        #endregion

        #region Constructors
        protected CyPkChip( string chipName, DralaLix design, CyLocation loc, CyPkChipParams chipParams, ICyDcDevice devNode )
            : base(design, loc, devNode)
        {
            this.m_chipName = chipName;
            this.m_params = chipParams;
        }
        #endregion

        #region Public methods
        public override string GenerateBaseName()
        {
            return m_chipName;
        }

        public static CyPkChip FindRoot( CyHod startHod)
        {
            CyHod hod = startHod;
            while( !(hod is CyPkChip) )
                hod = hod.Owner;
            return ( hod as CyPkChip );
        }

        public CyPkChipParams Params { get { return this.m_params; } }

        public new CyPkChipLocation Location { get { return (CyPkChipLocation) base.Location; } }

        public CySystemModel SystemModel
        {
            get
            {
                CyDWRMgr mgr = (DB as CyPkDB).DWRMgr;
                CySystemModel sysModel = mgr.GetResourceModel<CySystemModel>(CyResourceType.RES_TYPE_SYSTEMRES);
                return sysModel;
            }
        }

        public IEnumerable<ICyResourceModel> DwrModels
        {
            get
            {
                CyDWRMgr mgr = (DB as CyPkDB).DWRMgr;
                foreach (ICyResourceModel resourceModel in mgr.AllModels)
                {
                    yield return resourceModel;
                }
            }
        }
        #endregion


        #region Hod and Bus construction

        protected override void CreateHodsAndBuses()
        {
            CreateHodsAndBusesUDB();
            CreateHodsAndBusesDSI();
            CreateHodsAndBusesInterrupts();
            CreateHodsAndBusesDMA();
            base.CreateHodsAndBuses();
        }

        public CyPkLabLocation GetLabLocationAtOffset(CyPkLabLocation origLoc, int offset)
        {
            foreach (List<CyPair<int, int>> cChain in Params.UdbCarryChains)
            {
                int idxInChain = cChain.FindIndex(t => origLoc.RowId == t.First && origLoc.ColId == t.Second);
                if (idxInChain != -1)
                {
                    idxInChain = idxInChain * 2;
                    idxInChain = idxInChain + origLoc.LogBlkId;
                    idxInChain = idxInChain + offset;
                    int jj = idxInChain / 2;
                    if (jj >= 0 && jj < cChain.Count)
                    {
                        CyPair<int, int> loc = cChain[jj];
                        CyPkUdb udb = GetUdbAt(loc.First, loc.Second);
                        if (udb != null)
                        {
                            int lab = idxInChain % 2;
                            CyPkLabBox box = udb.GetLabAt(lab);
                            if (null != box)
                                return box.Location;
                        }
                    }
                }
            }
            return null;
        }


        #endregion

        #region Box construction
        protected override void CreateBoxes()
        {
            CreateBoxesUDB();
            CreateBoxesFFB();
            CreateBoxesDSI();
            CreateBoxesPorts();
            CreateBoxesHVSwitches();
            base.CreateBoxes();

            // connect UDB/DSI boxes to the local HOD busses
            CreateBoxesDSI_Initialize();

            CreateBoxesConnectDRQs();
            CreateBoxesConnectInterrupts();

            // This needs to happen late so other parts of CreateBoxes can depend
            // on all FFB boxes to exist.
            foreach (CyPkFFbHod ffbHod in m_ffbHods.Values)
                ffbHod.Initialize();
        }
        protected void CreateHodsAndBusesUDB()
        {
            //  ##UDBs & Chans & Switches##

            int rows = Params.UDBRowsInChop;
            int udbCols = Params.UDBColumnsInChop;
            int dsiCols = Params.NumDSIColumns;

            int numCols = Math.Max(udbCols, dsiCols);

            m_udbs = new CyPkUdb[rows, numCols];
            for (byte uRow = 0; uRow < rows; uRow++)
                for (byte uCol = (byte)(numCols - udbCols); uCol < numCols; uCol++)
                {
                    CyPkUdbLocation loc = new CyPkUdbLocation(Location, uRow, uCol);
                    m_udbs[uRow, uCol] = CreateUDB(loc);
                }


            int trackCount = 96;
            int trackLen = (numCols * trackCount) - 1;

            int numDsiRows = Params.NumDSIRows;
            m_horizChans = new CyPkBus[(rows / 2) + numDsiRows];
            for (int chanId = 0; chanId < m_horizChans.Length; chanId++)
            {
                CyPkBusLocation loc = new CyPkBusLocation(Location, GetNextBusAllocId(), Location);
                CyPkBus cBus = new CyPkBus(this, loc, trackCount, 0, trackLen, CyPkBus.BusType.HCHAN, "hchan_" + chanId);

                // Layout spanning wires in the basic pattern
                LayoutWires(cBus, trackCount, 88);

                cBus.InitializeJumps();
                cBus.AssertConsistent();
                m_horizChans[chanId] = cBus;
            }

            //  Create VBUSSs.  Must be after the HBUSSs.

            trackCount = 32;
            trackLen = (m_horizChans.Length / 2) * trackCount;
            m_vertChans = new CyPkBus[numCols];
            for (int offCol = (numCols - udbCols); offCol < numCols; offCol++)
            {
                CyPkBusLocation loc = new CyPkBusLocation(Location, GetNextBusAllocId(), Location);
                CyPkBus cBus = new CyPkBus(this, loc, trackCount, 0, trackLen, CyPkBus.BusType.VCHAN, "vchan_" + offCol);

                // Layout spanning wires in the basic pattern
                LayoutSomeWires(cBus, trackCount,
                                            trackCount / m_horizChans.Length,
                                            cBus.OwnedTrackEnd - (trackCount / m_horizChans.Length),
                                            0, trackCount);

                cBus.InitializeJumps();
                cBus.AssertConsistent();
                m_vertChans[offCol] = cBus;
            }
        }

        private static void LayoutWires(CyPkBus bus, int trackCount, int startOffset)
        {
            int startTrack = 0;
            int endTrack = bus.TrackCount;
            LayoutSomeWires(bus, trackCount, startOffset, startTrack, endTrack);
        }
        private static void LayoutSomeWires(CyPkBus bus, int trackCount, int startOffset, int startTrack, int endTrack)
        {
            LayoutSomeWires(bus, trackCount, startOffset, startOffset, startTrack, endTrack);
        }
        private static void LayoutSomeWires(CyPkBus bus, int trackCount, int startOffset1, int startOffset2, int startTrack, int endTrack)
        {
            int wireLen = trackCount;
            int offset = startOffset1;
            int wireSpace = trackCount;
            int trackLen = bus.OwnedTrackEnd;
            CyBitSet points = new CyBitSet(trackLen);
            for (int trackId = startTrack; trackId < endTrack; trackId++)
            {
                points.Clear();
                int idx;
                for (idx = offset; idx <= trackLen; idx += wireSpace)
                {
                    points.SetAt(idx);
                }
                for (idx = offset - wireSpace; idx >= 0; idx -= wireSpace)
                {
                    points.SetAt(idx);
                }
                points.SetAt(startOffset2);
                points.SetAt(trackLen);
                points.SetAt(0);

                IEnumerator<int> scan = points.GetEnumerator();
                scan.MoveNext();
                idx = scan.Current;
                while (scan.MoveNext())
                {
                    new CyWire(bus, trackId, idx, scan.Current);
                    idx = scan.Current;
                }

                offset += wireLen;
                if (offset > trackLen || wireSpace > trackLen)
                    offset = startOffset1;
            }
        }

        public byte GetNextBusAllocId()
        {
            return m_busAllocId++;
        }
        protected void CreateBoxesUDB()
        {
            //  Create switch boxes
            int rows = Params.UDBRowsInChop;
            int udbCols = Params.UDBColumnsInChop;
            int dsiCols = Params.NumDSIColumns;

            int numCols = Math.Max(udbCols, dsiCols);
            int cho = Params.UsesTopDSIRow ? 1 : 0;

            m_udbSwitches = new CyPkUdbSwitch[rows / 2,numCols];
            for (int idxRow = 0; idxRow < rows; idxRow += 2)
            {
                for (int offCol = (dsiCols - udbCols); offCol < numCols; offCol++)
                {
                    CyPkUdb cTopUDB = m_udbs[idxRow, offCol];
                    CyPkUdb cBottomUDB = m_udbs[idxRow + 1, offCol];
                    CyPkUdbBus cUdbBus = CyPkUdbBus.InterleaveBusses(cTopUDB.UdbBus, cBottomUDB.UdbBus);
                    CyPkUdbSwitchLocation cLoc = new CyPkUdbSwitchLocation(cTopUDB.Location, (byte)1);
                    CyPkUdbSwitch sw = new CyPkUdbSwitch(this, cLoc, "udbswitch", 2, cUdbBus, m_horizChans[cho]);
                    sw.Initialize();
                    m_udbSwitches[idxRow / 2, offCol] = sw;
                }
                cho++;
            }
        }
        protected void CreateBoxesHVSwitches()
        {
            int udbCols = Params.UDBColumnsInChop;
            int dsiCols = Params.NumDSIColumns;

            int numCols = Math.Max(udbCols, dsiCols);

            m_hvSwitches = new CyPkHVSwitch[m_horizChans.Length, numCols, 2];
            for (int chanId = 0; chanId < m_horizChans.Length; chanId++)
            {
                bool isDsi = ((chanId == 0 && Params.UsesTopDSIRow) || (chanId == m_horizChans.Length - 1 && Params.UsesBottomDSIRow));
                for (int offCol = 0; offCol < numCols; offCol++)
                {
                    if ((isDsi && (offCol >= numCols - dsiCols)) || (offCol >= numCols - udbCols))
                    {
                        // Top switch
                        CyPkHVSwitchLocation cLocT = new CyPkHVSwitchLocation(Location.ChipId, (byte)chanId, (byte)offCol, (byte)0);
                        CyPkBus chanBus = m_horizChans[chanId];
                        CyPkBus colBus = m_vertChans[offCol];
                        CyPkHVSwitch hvSwT = new CyPkHVSwitch(this, cLocT, "hvswitch", chanBus, colBus);
                        hvSwT.Initialize();

                        // Bottom switch
                        CyPkHVSwitchLocation cLocB = new CyPkHVSwitchLocation(Location.ChipId, (byte)chanId, (byte)offCol, (byte)2);
                        CyPkHVSwitch hvSwB = new CyPkHVSwitch(this, cLocB, "hvswitch", chanBus, colBus);
                        hvSwB.Initialize();

                        m_hvSwitches[chanId, offCol, 0] = hvSwT;
                        m_hvSwitches[chanId, offCol, 1] = hvSwB;
                    }
                }
            }
        }

        public CyPkUdb GetUdbAt(int row, int col)
        {
            return m_udbs[row, col];
        }
        public CyPkUdbSwitch GetUdbSwitchAt(int row, int col)
        {
            return m_udbSwitches[row / 2, col];
        }
        public CyPkBus GetHorizontalChannel(int row)
        {
            return m_horizChans[row];
        }
        public CyPkBus GetVerticalChannel(int col)
        {
            return m_vertChans[col];
        }
        public CyPkHVSwitch GetHVSwitchAt(int i, int j, bool leftNright)
        {
            return m_hvSwitches[i, j, leftNright ? 0 : 1];
        }
        public CyPkHVSwitch GetHVSwitchAt(CyPkHVSwitchLocation loc)
        {
            return m_hvSwitches[loc.RowId, loc.ColId, (loc.Side == 0) ? 0 : 1];
        }

        protected bool AreUdbsUsed()
        {
            foreach (CyPkUdb udb in m_udbs)
            {
                if ((udb != null) && udb.InUse)
                    return true;
            }
            return false;
        }

        protected virtual void CreateHodsAndBusesDSI()
        {
            // Create dsi hods

            int numCols = Params.NumDSIColumns;

            m_dsi = new CyPkDsi[2, numCols];

            for( byte row = 0; row < 2; row++)
                if( ( Params.UsesTopDSIRow && row == 0 ) || ( Params.UsesBottomDSIRow && row == 1 ) )
                    for( byte col = 0; col < numCols; col++)
                    {
                        CyPkDsiLocation loc = new CyPkDsiLocation(Location, row, col);
                        m_dsi[row, col] = new CyPkDsi(this, loc, "dsi");
                    }
        }
        protected virtual void CreateBoxesDSI()
        {
            int numCols = Params.NumDSIColumns;
            m_dsiSwitches = new CyPkDsiSwitch[2, numCols];

            if (Params.UsesTopDSIRow)
            {
                int trackIdx = 0;
                for (int c = 0; c < numCols; c++)
                {
                    CyPkDsi dsi = m_dsi[0, c];
                    CyPkDsiSwitchLocation loc = new CyPkDsiSwitchLocation(dsi.Location, (byte)1);
                    CyPkDsiSwitch sw = new CyPkDsiSwitch(this, loc, "dsiswitch_top", dsi.DsiBus, m_horizChans[trackIdx]);
                    sw.Initialize();
                    m_dsiSwitches[0, c] = sw;
                }
            }

            if (Params.UsesBottomDSIRow)
            {
                int trackIdx = (Params.UDBRowsInChop / 2) + (Params.UsesTopDSIRow ? 1 : 0);
                for (int c = 0; c < numCols; c++)
                {
                    CyPkDsi dsi = m_dsi[1, c];
                    CyPkDsiSwitchLocation loc = new CyPkDsiSwitchLocation(dsi.Location, (byte)3);
                    CyPkDsiSwitch sw = new CyPkDsiSwitch(this, loc, "dsiswitch_bottom", dsi.DsiBus, m_horizChans[trackIdx]);
                    sw.Initialize();
                    m_dsiSwitches[1, c] = sw;
                }
            }
        }
        protected void GetDsiInfo(KeyValuePair<string, string> box, out string type, out int id, out string subtype, out int pos)
        {
            id = -1;
            pos = -1;
            type = "";
            subtype = "";
            ParseDsiInfo(ref type, ref id, box.Key);
            ParseDsiInfo(ref subtype, ref pos, box.Value);
        }
        private static void ParseDsiInfo(ref string type, ref int id, string data)
        {
            var ends = data.Split(new[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
            if (ends.Length == 2)
            {
                type = ends[0];
                id = int.Parse(ends[1]);
            }
            if (ends.Length == 1)
            {
                type = ends[0];
            }
        }
        protected void CreateBoxesDSI_Initialize()
        {
            int numCols = Params.UDBColumnsInChop;

            for (byte row = 0; row < 2; row++)
                if ((Params.UsesTopDSIRow && row == 0) || (Params.UsesBottomDSIRow && row == 1))
                    for (byte col = 0; col < numCols; col++)
                    {
                        m_dsi[row, col].Intialize();
                    }
        }

        public CyPkDsiSwitch GetDsiSwitchAt(int row, int col)
        {
            return m_dsiSwitches[row, col];
        }
        public CyWire GetDsiWire(CyDSILocation location)
        {
            if (location != null)
            {
                int col = location.Column;
                int side = 0;
                if(location.Side == CyDSILocation.DSISide.DSI_BOTTOM)
                    side = 1;
                return m_dsi[side, col].DsiBus.GetOwnedWireAt((int)location.Pin, 0);
            }
            return null;
        }
        public bool FFBDSIConnectionExists(string ffbType, string signal, int signalIndex = -1)
        {
            int numFFBs = DeviceNode.DeviceParams.DSIBlockCount(ffbType);

            for (int dsiIndex = 0; dsiIndex < numFFBs; dsiIndex++)
            {
                // is connection between this FF block and other DSI clock plan members exist?
                if (FFBDSIConnectionExists(ffbType, dsiIndex, signal, signalIndex))
                {
                    return true;
                }
            }
            return false;
        }
        public virtual bool FFBDSIConnectionExists(string ffbType, int blockIndex, string signal, int signalIndex = -1)
        {
            var testSignals = new List<string> {signal};
            testSignals.AddRange(CyPin.GetAdditionalTermsForFunction(ffbType, signal));

            bool connectionExists = testSignals.Exists(sigName =>
            {
                var dsiLocation = signalIndex >= 0
                                       ? Params.LocationOnDSI(ffbType, blockIndex, sigName, signalIndex)
                                       : Params.LocationOnDSI(ffbType, blockIndex, sigName);
                return dsiLocation != null;
            });
            if (!connectionExists)
            {
                foreach (var sigName in testSignals)
                {
                    int cBlockId = blockIndex;
                    int cSignalIndex = signalIndex;

                    // TCPWM blocks are referenced by hardware id in the trigger map.
                    if (ffbType == CyPkFFBLocation.FFBType.TCPWM.ToString() && cBlockId != -1)
                    {
                        Tuple<int, int> ids = CyMxS40TcpwmV1_0Cell.ConvertToHwIds(Params.Device, blockIndex);
                        cBlockId = ids.Item1; 
                        cSignalIndex = -1;
                    }

                    var udbSwitch = new CyFixedFunction(DSI_TRIGGER_GROUP_NAME, -1, "tr_udb");
                    var dsiSwitch = new CyFixedFunction(DSI_TRIGGER_GROUP_NAME, -1, "dsi_out_tr");
                    var udbSwitchIn = new CyFixedFunction(DSI_TRIGGER_GROUP_NAME, -1, "tr_in");

                    var trigFunc = new CyFixedFunction(ffbType, cBlockId, sigName, cSignalIndex);
                    connectionExists = FFBsConnectThroughTriggers(udbSwitch, trigFunc) || FFBsConnectThroughTriggers(dsiSwitch, trigFunc)
                                       || FFBsConnectThroughTriggers(trigFunc, udbSwitchIn);
                    if (connectionExists)
                    {
                        break;
                    }
                }
            }
            return connectionExists;
        }
        
        /**
        Check whether there is connection between output and input signal through trigger nodes.
        @param input input signal
        @param output output signal
        */
        public bool FFBsConnectThroughTriggers( CyFixedFunction input, CyFixedFunction output, bool[] groupsSeen = null)
        {
            groupsSeen = groupsSeen ?? new bool[Params.TriggerMap.Count];

            for (int idx = 0; idx < Params.TriggerMap.Count; idx++)
            {
                CyTriggerGroup grp = Params.TriggerMap[idx];

                for (int inputIdx = 0; inputIdx < grp.Inputs.Length; inputIdx++)
                {
                    CyFixedFunction cGrIn = grp.Inputs[inputIdx].Item1;

                    if (!cGrIn.EqualsIgnoringUnspecified(input))
                        continue;                   // this block is not connected to input block, try next one.

                    // Already visited this node? - avoid loops
                    if (groupsSeen[idx]) continue;
                    groupsSeen[idx] = true;

                    if (!TriggerGroupReachesFFB(idx, output, groupsSeen)) break;
                    return true;
                }

            }
            return false;
        }
        /**
        Check whether trigger group reaches UDB or other block thought chain of trigger groups.
        */
        private bool TriggerGroupReachesFFB( int groupNum, CyFixedFunction target, bool[] groupsSeen)
        {
            var targetsTerminals = new List<CyFixedFunction> { target };
            targetsTerminals.AddRange(CyPin.GetAdditionalTermsForFunction(target.FFB, target.Signal).Select(s => new CyFixedFunction(target.FFB, target.Inst, s, target.Wire, target.AltID)));
            Queue<int> searchQ = new Queue<int>();

            searchQ.Enqueue(groupNum);

            while (searchQ.Count > 0)
            {
                int idx = searchQ.Dequeue();
                CyTriggerGroup grp = Params.TriggerMap[idx];

                for (int outputIdx = 0; outputIdx < grp.Outputs.Length; outputIdx++)
                {
                    foreach (var outputFF in grp.Outputs[outputIdx].Select(tuple => tuple.Item1))
                    {
                        // Short circuit, we found what we are looking for
                        if(targetsTerminals.Any(ff => outputFF.EqualsIgnoringUnspecified(ff)))
                            return true;

                        if (outputFF.FFB == DSI_TRIGGER_GROUP_NAME)
                        {
                            // If there is a connection between UDB and target, or between output (that could be with a switch between them) and target, than we are happy
                            var udbSwitch = new CyFixedFunction(DSI_TRIGGER_GROUP_NAME, -1, "tr_udb");
                            var dsiSwitch = new CyFixedFunction(DSI_TRIGGER_GROUP_NAME, -1, "dsi_out_tr");

                            if(!FFBsConnectThroughTriggers(udbSwitch, target, groupsSeen)
                                && !FFBsConnectThroughTriggers(dsiSwitch, target, groupsSeen))
                                continue;
                            return true;
                        }

                        // if it is chained, add new trigger group to things to check
                        if (outputFF.FFB == CHAINED_TRIGGER_GROUP_NAME)
                        {
                            var cGrOut = outputFF;
                            var tg = cGrOut.Inst;
                            if (!groupsSeen[tg])
                            {
                                groupsSeen[tg] = true;
                                searchQ.Enqueue(tg);
                            }
                        }
                    }
                }
            }
            return false;
        }


        protected virtual void CreateBoxesFFB()
        {
            CyDictionary<string, CySortedDictionary<string, CyDSILocation>> dsiFfbMap = new CyDictionary<string, CySortedDictionary<string, CyDSILocation>>();

            foreach (CyDSILocation location in Params.DsiLocationMap.Keys)
            {
                List<KeyValuePair<string, string>> cons = Params.DsiLocationMap[location];
                foreach (KeyValuePair<string, string> dsiConn in cons)
                {
                    if (dsiConn.Equals(default(KeyValuePair<string, string>)))
                        continue;

                    string type;
                    int id;
                    string jackName;
                    int pos;
                    GetDsiInfo(dsiConn, out type, out id, out jackName, out pos);

                    // Filter out IO, DMAC, and Interrupt
                    if (type == "IO" || type == "DMAC" || type == "Interrupt")
                        continue;

                    string ffbLocation = string.Format("F({0},{1})", type, id);
                    if (!dsiFfbMap.ContainsKey(ffbLocation))
                    {
                        dsiFfbMap.Add(ffbLocation, new CySortedDictionary<string, CyDSILocation>());
                    }

                    string ffbConnectionName = CreateFFBJackName(jackName, pos);
                    dsiFfbMap[ffbLocation].Add(ffbConnectionName, location);
                }
            }

            // Create Interconnected Boxes
            foreach (string key in dsiFfbMap.Keys)
            {
                CreateFFB(CyPkFFBLocation.CreateFromString(key, Location.ChipId), dsiFfbMap[key]);
            }

            // Make sure ffbs with inputs connected to interrupts are created.
            for (int intcId = 0; intcId < Params.NumInterruptControllers; intcId++)
            {
                for (int intId = 0; intId < Params.NumInterruptsPerController; intId++)
                {
                    CyPkFFBLocation.FFBType ffbType;
                    int ffbId;
                    string unused1;
                    int unused2;
                    if (Params.FFBConnectedToIRQ(intId, out ffbType, out ffbId, out unused1, out unused2))
                        if (!WasFFBCreated(ffbType, ffbId))
                        {
                            CyPkFFBLocation loc = new CyPkFFBLocation(Location.ChipId, ffbType, ffbId);
                            CreateFFB(loc, new CySortedDictionary<string, CyDSILocation>());
                        }
                 }
           }

            // Make sure that all the feeders of the master clock are created
            {
                CyPkFFBLocation.FFBType ffbType;
                CyPClkDistribution clockDistribution = Params.ClockDistribution;
                if (clockDistribution != null)
                {
                    foreach (CyPClkLocation loc in clockDistribution.GetFFClockLocations(CyPClkDistribution.ClockType.MASTER))
                    {

                        Enum.TryParse(loc.BlockType, out ffbType);
                        if (!WasFFBCreated(ffbType, loc.BlockIndex))
                        {
                            CyPkFFBLocation cLoc = new CyPkFFBLocation(Location.ChipId, ffbType, loc.BlockIndex);
                            CreateFFB(cLoc, new CySortedDictionary<string, CyDSILocation>());
                        }
                    }
                }
            }

        }

        protected virtual void CreateFFB(CyPkFFBLocation boxLoc, CySortedDictionary<string, CyDSILocation> dsiCon )
        {
            CyPkFFbHod hod;
            m_ffbHods.TryGetValue(boxLoc.BlkType, out hod);

            if (hod == null)
            {
                hod = CreateFFBHod(boxLoc.BlkType);
                m_ffbHods.Add(boxLoc.BlkType, hod);
            }

            string name = string.Format("{0}[{1}]", boxLoc.BlkType, boxLoc.BlkId);
            CyPkFixedFunctionBlockBox box = new CyPkFixedFunctionBlockBox(hod, boxLoc, name, dsiCon);
            DisableFFB(box);
            box.Initialize();
            hod.AddFFb(box);

        }

        protected virtual CyPkFFbHod CreateFFBHod(CyPkFFBLocation.FFBType ffbType)
        {
            CyPkFFbHodLocation ffbHodLoc = new CyPkFFbHodLocation(Location, ffbType);
            return new CyPkFFbHod(this, ffbHodLoc);
        }

        public int GetMaxFFBIndex(CyPkFFBLocation.FFBType type)
        {
            return GetMaxFFBIndex(type, false);
        }
        public int GetMaxFFBIndex(CyPkFFBLocation.FFBType type, bool includeAll)
        {
            CyPkFFbHod hod;
            if (m_ffbHods.TryGetValue(type, out hod))
            {
                int maxIdx = -1;
                foreach (CyPkFixedFunctionBlockBox box in hod)
                {
                    if( includeAll || !box.IsDisabled ) {
                        if( box.Location.BlkId > maxIdx ) {
                            maxIdx = box.Location.BlkId;
                        }
                    }
                }
                return maxIdx;
            }
            return -1;
        }

        internal static string CreateFFBJackName(string subtype, int pos)
        {
            if (pos >= 0)
                return string.Format("{0}[{1}]", subtype, pos);
            return string.Format("{0}", subtype);
        }

        public IEnumerable<CyPkFixedFunctionBlockBox> FixedFunctionBlocks
        {
            get
            {
                foreach (CyPkFFbHod hod in m_ffbHods.Values)
                {
                    foreach (CyPkFixedFunctionBlockBox box in hod)
                    {
                        yield return box;
                    }
                }
            }
        }

        protected bool WasFFBCreated(CyPkFFBLocation.FFBType blkType, int id)
        {
            CyPkFFbHod hod;
            CyPkFixedFunctionBlockBox box = null;
            m_ffbHods.TryGetValue(blkType, out hod);
            if( hod != null ) {
                hod.TryGetValue(id, out box);
            }
            return (null != box);
        }

        #region Fixed Function Block - Box Methods
        public CyPkFixedFunctionBlockBox GetFFBAt(CyPkFFBLocation.FFBType blkType, int id)
        {
            return GetFFBAt(blkType, id, true);
        }
        private CyPkFixedFunctionBlockBox GetFFBAt(CyPkFFBLocation.FFBType blkType, int id, bool ignoreDisabled)
        {
            CyPkFFbHod hod;
            CyPkFixedFunctionBlockBox box = null;
            m_ffbHods.TryGetValue(blkType, out hod);
            if (hod != null)
            {
                hod.TryGetValue(id, out box);
            }
            if (box != null)
            {
                if (!box.IsDisabled || !ignoreDisabled)
                {
                    return box;
                }
            }
            return null;
        }
        
        public bool IsFFBWounded(CyPkFFBLocation.FFBType blkType, int id)
        {
            CyPkFixedFunctionBlockBox box = GetFFBAt(blkType, id, false);
            return box != null && box.IsDisabled;
        }

        public IEnumerable<CyPkFixedFunctionBlockBox> GetFFBsOfType(CyPkFFBLocation.FFBType blkType)
        {
            CyPkFFbHod hod;
            m_ffbHods.TryGetValue(blkType, out hod);
            if (hod != null)
            {
                foreach( CyPkFixedFunctionBlockBox fFb in hod)
                {
                    if(!fFb.IsDisabled )
                        yield return fFb;
                }
            }
        }
        #endregion

        public IList<string> OptimizedOutComponents { get { return m_removedComponents; } }

        protected virtual void DisableFFB(CyPkFixedFunctionBlockBox box)
        {
            CyPkFFBLocation loc = box.Location;
            CyDevCatRsc rsc = MapFFBTypeToDevCatResource(loc.BlkType);

            if (IsResourceRemoved(rsc, loc.BlkId))
            {
                box.SetDisabledState(CyDisabled.Disabled);
            }
        }

        protected bool IsResourceRemoved(CyDevCatRsc rsc, int index)
        {
            if (DeviceNode != null)
            {
                CyDcResource devRsc = DeviceNode.GetResource(rsc);
                if (devRsc != null)
                {
                    return CyResourceMap.IsResourceRemoved(devRsc, index);
                }
            }
            return false;
        }
        public static CyDevCatRsc MapFFBTypeToDevCatResource(CyPkFFBLocation.FFBType ffbType)
        {
            return CyResourceMap.MapFFBTypeToDevCatWoundingResource(ffbType.ToString());
        }

        protected CyPinPackage PinPackage { get { return DeviceNode.PinPackage; } }

        protected void FindFixedPins()
        {
            int maxabuf = GetMaxFFBIndex(CyPkFFBLocation.FFBType.ABUF);
            int maxvidac = GetMaxFFBIndex(CyPkFFBLocation.FFBType.VIDAC);
            int maxcsabuf = GetMaxFFBIndex(CyPkFFBLocation.FFBType.CSABUF);

            int numUsbBlocks =  DeviceNode.IpBlocks.GetIPBlockInfo("P3_USB").DeviceCount
                              + DeviceNode.IpBlocks.GetIPBlockInfo("m0s8usbdss").DeviceCount;

            m_pinLocUsbDp = new CyPkIOBoxLocation[numUsbBlocks];
            m_pinLocUsbDm = new CyPkIOBoxLocation[numUsbBlocks];
            m_pinLocAbufVout = new CyPkIOBoxLocation[maxabuf + 1];
            m_pinLocAbufVplus = new CyPkIOBoxLocation[maxabuf + 1];
            m_pinLocAbufVminus = new CyPkIOBoxLocation[maxabuf + 1];
            m_pinLocVidacIout = new CyPkIOBoxLocation[maxvidac + 1];
            m_pinLocDsmExvref = new CyPkIOBoxLocation[2 * maxcsabuf + 2];

            int maxSarCount = Math.Max(GetMaxFFBIndex(CyPkFFBLocation.FFBType.SAR, true) + 1,
                GetMaxFFBIndex(CyPkFFBLocation.FFBType.SARADC, true) + 1);
            m_pinLocSarExtVref = new CyPkIOBoxLocation[maxSarCount];

            for (int port = 0; port < Params.NumPorts; port++)
            {
                CyPkIOPort ioport = GetPortAt( port);

                for (int pin = 0; pin < Params.NumIoBoxesPerPort; pin++)
                {
                    CyPkIOBoxLocation loc = ( ioport.GetIo( pin ) ).Location;
                    CyPad pad = PinPackage.GetPad(GetRealPortId(port), pin);

                    if (pad != null)
                    {
                        if( numUsbBlocks > 0 ) {
                            if( pad.HasIoCapability( CyIOCapability.dm ) )
                                m_pinLocUsbDm[0] = loc;
                            if( pad.HasIoCapability( CyIOCapability.dp ) )
                                m_pinLocUsbDp[0] = loc;
                        }
                        if( pad.HasIoCapability(CyIOCapability.AbuEmitter ) )
                        {
                            CyFixedFunction pref = pad.GetFFBFromPad(CyPkFFBLocation.FFBType.OpAmp.ToString());
                            if(pref == null)
                                pref = pad.GetFFBFromPad(CyPkFFBLocation.FFBType.OA.ToString());

                            int pinNumber = pref.Inst;
                            if (pinNumber >= 0 && pinNumber < m_pinLocAbufVout.Length)
                                m_pinLocAbufVout[pinNumber] = loc;
                        }
                        if( pad.HasIoCapability(CyIOCapability.AbuVplus ) )
                        {
                            CyFixedFunction pref = pad.GetFFBFromPad(CyPkFFBLocation.FFBType.OpAmp.ToString());
                            if(pref == null)
                                pref = pad.GetFFBFromPad(CyPkFFBLocation.FFBType.OA.ToString());

                            int pinNumber = pref.Inst;
                            if (pinNumber >= 0 && pinNumber < m_pinLocAbufVplus.Length)
                                m_pinLocAbufVplus[pinNumber] = loc;
                        }
                        if( pad.HasIoCapability(CyIOCapability.AbuVneg ) )
                        {
                            CyFixedFunction pref = pad.GetFFBFromPad(CyPkFFBLocation.FFBType.OpAmp.ToString());
                            if(pref == null)
                                pref = pad.GetFFBFromPad(CyPkFFBLocation.FFBType.OA.ToString());

                            int pinNumber = pref.Inst;
                            if (pinNumber >= 0 && pinNumber < m_pinLocAbufVminus.Length)
                                m_pinLocAbufVminus[pinNumber] = loc;
                        }

                        if( pad.HasIoCapability( CyIOCapability.CsDacOut ))
                        {        // CSVIDAC_OA00 or CSVIDAC_OA01
                            CyFixedFunction pref = pad.GetFFBFromPad(CyPkFFBLocation.FFBType.VIDAC.ToString());
                            int pinNumber = pref.Inst;
                            if (pinNumber >= 0 && pinNumber < m_pinLocVidacIout.Length)
                                m_pinLocVidacIout[pinNumber] = loc;
                        }
                        if( pad.HasIoCapability( CyIOCapability.DsmExvref ))
                        {
                            int pinNumber = -1;
                            if( pad.HasIoCapability( CyIOCapability.AOID8 ))
                                pinNumber = 0;
                            else if( pad.HasIoCapability( CyIOCapability.AOID9 ))
                                pinNumber = 1;

                            if (pinNumber >= 0 && pinNumber < m_pinLocDsmExvref.Length)
                                m_pinLocDsmExvref[pinNumber] = loc;
                        }
                        // find ExtRef lines
                        IList<CyPin> pins = PinPackage.GetPins(pad);
                        CyPad extVref =
                            pins.SelectMany(cyPin => cyPin.Pads).FirstOrDefault(p => p.HasIoCapability(CyIOCapability.VsarRefin));
                        if (extVref != null)
                        {
                            CyFixedFunction sar = extVref.GetFFBFromPad(CyPkFFBLocation.FFBType.SAR.ToString());
                            if( null == sar ) {
                                sar = extVref.GetFFBFromPad(CyPkFFBLocation.FFBType.SARADC.ToString());
                            }
                            int pinNumber = sar.Inst;
                            if (pinNumber >= 0 && pinNumber < m_pinLocSarExtVref.Length)
                                m_pinLocSarExtVref[pinNumber] = loc;
                        }
                    }
                }
            }
        }
        public bool GetFixedIoForAbufVout(int abufIdx, out int port, out int ioIdx)
        {
            port = -1;
            ioIdx = -1;
            if (abufIdx >= 0 && abufIdx < m_pinLocAbufVout.Length &&
                null != m_pinLocAbufVout[abufIdx])
            {
                port = m_pinLocAbufVout[abufIdx].PortId;
                ioIdx = m_pinLocAbufVout[abufIdx].IoId;

                return true;
            }
            return false;
        }

        public bool GetFixedIoForAbufVneg(int abufIdx, out int port, out int ioIdx)
        {
            port = -1;
            ioIdx = -1;
            if (abufIdx >= 0 && abufIdx < m_pinLocAbufVminus.Length &&
                null != m_pinLocAbufVminus[abufIdx])
            {
                port = m_pinLocAbufVminus[abufIdx].PortId;
                ioIdx = m_pinLocAbufVminus[abufIdx].IoId;

                return true;
            }
            return false;
        }

        public bool GetFixedIoForAbufVpos(int abufIdx, out int port, out int ioIdx)
        {
            port = -1;
            ioIdx = -1;
            if (abufIdx >= 0 && abufIdx < m_pinLocAbufVplus.Length &&
                null != m_pinLocAbufVplus[abufIdx])
            {
                port = m_pinLocAbufVplus[abufIdx].PortId;
                ioIdx = m_pinLocAbufVplus[abufIdx].IoId;

                return true;
            }
            return false;
        }
        

        public bool GetFixedAbufForIo(out int abufIdx, int port, int ioIdx)
        {
            CyPad pad = PinPackage.GetPad( GetRealPortId( port ), ioIdx);

            CyFixedFunction opAmp = pad != null
                          ? pad.GetFFBFromPad(CyPkFFBLocation.FFBType.OpAmp.ToString())
                          : null;
            abufIdx = opAmp != null ? opAmp.Inst : -1;

            if (abufIdx != -1)
                return GetFFBAt(CyPkFFBLocation.FFBType.OpAmp, abufIdx) != null;

            return false;
        }
        public bool GetFixedIosForUsb(int usbId, out CyPkIOBoxLocation dplus, out CyPkIOBoxLocation dminus)
        {
            dplus = null;
            dminus = null;

            if(GetFFBAt(CyPkFFBLocation.FFBType.USB, usbId) == null)
                return false;

            dplus = m_pinLocUsbDp[usbId];
            dminus = m_pinLocUsbDm[usbId];

            return (dplus != null && dminus != null);
        }
        public bool GetFixedUsbForIo(int portId, int ioId, out int usbId)
        {
            usbId = -1;
            foreach (CyPkFixedFunctionBlockBox ffb in GetFFBsOfType(CyPkFFBLocation.FFBType.USB))
            {
                int blkId = ffb.Location.BlkId;
                CyPkIOBoxLocation dplus = m_pinLocUsbDp[blkId];
                CyPkIOBoxLocation dminus = m_pinLocUsbDm[blkId];
                if (dplus != null && dminus != null)
                {
                    if ((dplus.PortId == portId && dplus.IoId == ioId) ||
                        (dminus.PortId == portId && dminus.IoId == ioId)
                        )
                    {
                        usbId = blkId;
                        return true;
                    }
                }
            }
            return false;
        }
        public static bool GetFixedVidacForCsAbuf(int csabufIdx, out int vidacIdx)
        {
            vidacIdx = -1;
            switch (csabufIdx)
            {
                case 0: // Vcsdac_OA00 = vIdac1
                    vidacIdx = 2;
                    break;
                case 1: // Vcsdac_OA01 = vIdac2
                    vidacIdx = 3;
                    break;
            }

            return vidacIdx != -1;
        }

        #region SAR
        public bool GetPreferedFixedIoForDsmExvref(out int port, out int ioIdx)
        {
            return GetFixedIoForDsmExvref(0, out port, out ioIdx);
        }
        public bool GetAlterFixedIoForDsmExvref(out int port, out int ioIdx)
        {
            return GetFixedIoForDsmExvref(1, out port, out ioIdx);
        }

        public bool GetFixedIoForDsmExvref(int dsmExvrefIdx, out int port, out int ioIdx)
        {
            port = -1;
            ioIdx = -1;
            if (dsmExvrefIdx >= 0 && dsmExvrefIdx < m_pinLocDsmExvref.Length &&
                null != m_pinLocDsmExvref[dsmExvrefIdx])
            {
                port = m_pinLocDsmExvref[dsmExvrefIdx].PortId;
                ioIdx = m_pinLocDsmExvref[dsmExvrefIdx].IoId;
                return true;
            }
            return false;
        }

        public virtual CyRsltOrErr<CyPkIOBoxLocation> GetFixedIosForSAR(int sarId)
        {
            CyPkIOBoxLocation ioLoc = null;
            if (GetFFBAt(CyPkFFBLocation.FFBType.SAR, sarId) != null)
            {
                ioLoc = m_pinLocSarExtVref[sarId];
            }
            if (ioLoc == null)
            {
                return new CyRsltOrErr<CyPkIOBoxLocation>(new CyErr("Could not find SAR pin"));
            }
            return new CyRsltOrErr<CyPkIOBoxLocation>(ioLoc);
        }
        #endregion

        protected void CreateBoxesPorts()
        {
            for (int i = 0; i < Params.NumPorts; i++)
            {
                CyPkIOPortLocation loc = new CyPkIOPortLocation(Location, i, GetRealPortId(i));
                CyPkIOPort port = CreatePort(loc, CyPkIOPort.GetPortName(i));
                port.Initialize();
                m_ports.Add(port);
            }
        }

        protected abstract CyPkUdb CreateUDB(CyPkUdbLocation loc);

        public int PortCount { get { return m_ports.Count; } }

        public IEnumerable<CyPkIOPort> Ports { get { return m_ports.NonNull; } }

        public CyPkIOPort GetPortAt(int idx)
        {
            return m_ports[idx];
        }
        internal CyPkIOBox GetBoxForIO(int portNum, int pinNum)
        {
            CyPkIOBox io = null;

            CyPkIOPort port = GetPortAt(portNum);
            if (port != null)
            {
                io = port.GetIo(pinNum);
            }
            return io;
        }

        public virtual int GetRealPortId(int internalPortId)
        {
            return internalPortId; // most non-Rev16 parts have an identity map here
        }
        public virtual int GetInternalPortId(int realPortId)
        {
            return realPortId; // most non-Rev16 parts have an identity map here
        }

        public string GeneratePortAliasTables(out string headerString)
        {
            const string indent = "    ";

            StringBuilder sourceString = new StringBuilder();
            StringBuilder headerSB = new StringBuilder();

            var rangeMap = new Dictionary<CyPkLogicalPort, List<CyPortRange>>();

            int lastPin = GetRealPortId(0) - 1;
            CyPkLogicalPort lastPort = null;

            for (int i = 0; i < Params.NumPorts; i++)
            {
                CyPkIOPort port = GetPortAt(i);

                if (null == port)
                    continue;

                int pin = GetRealPortId(i);

                CyPkLogicalPort lastPin_sPort = null;

                var portNames = new SortedList<string, CyPkLogicalPort>(Params.NumIoBoxesPerPort);

                for (int j = 0; j < Params.NumIoBoxesPerPort; j++)
                {
                    CyPkIOBox io = port.GetIo(j);

                    var carried = io.Carrying as CyPkIOCell;
                    if (null != carried && null != carried.LogicalPort && carried.LogicalPort.PortAliasRequired)
                    {
                        lastPin_sPort = carried.LogicalPort;
                        if (!portNames.ContainsKey(lastPin_sPort.Name.Value))
                            portNames.Add(lastPin_sPort.Name.Value, lastPin_sPort);
                    }
                }

                if (null != lastPin_sPort)
                {
                    if (lastPin_sPort == lastPort)
                    {
                        // extend previous
                        List<CyPortRange> tmp = rangeMap[lastPin_sPort];
                        tmp[tmp.Count - 1].Count += (pin - lastPin);
                    }
                    else
                    {
                        var range = new CyPortRange { Start = pin, Count = 1 };
                        List<CyPortRange> list;
                        if (rangeMap.TryGetValue(lastPin_sPort, out list))
                        {
                            // add new
                            list.Add(range);
                        }
                        else
                        {
                            // start new
                            rangeMap.Add(lastPin_sPort, new List<CyPortRange> { range });
                        }
                    }
                }
                lastPort = lastPin_sPort;
                lastPin = pin;
            }

            if (rangeMap.Count > 0)
            {
                headerSB.AppendLine(
@"
/* The CY_DMA_TD_PROTO_ENTRY structures are deprecated and will be removed in
 * a future version of PSoC Creator. These structures have been replaced by
 * entries in cyfitter.h, which can be accessed via ICyAPICustomize_v2. */
#if defined(__GNUC__) || defined(__ARMCC_VERSION)
#define CY_DEPRECATED __attribute__ ((deprecated))
#else
#define CY_DEPRECATED
#endif

struct CY_DMA_TD_PROTO_ENTRY
{
	uint8 offset;	/* offset of the first register in this TD */
	uint8 length;	/* length of the register block in this TD */
};
");
                foreach (var pair in rangeMap)
                {
                    CyPkLogicalPort port = pair.Key;
                    List<CyPortRange> ranges = pair.Value;

                    string portName = CyRTLUtils.ConvertRTLNameToHierName(port.Name);
                    string variableName = portName + "__DMA_TD_PROTO_BLOCK";

                    string commonDefinition = String.Format("const {0} CYCODE {1}[{2}]", "struct CY_DMA_TD_PROTO_ENTRY",
                                                            variableName, ranges.Count);
                    headerSB.AppendLine("extern " + commonDefinition + " CY_DEPRECATED;");
                    headerSB
                        .AppendFormat("#define {0}__DMA_TD_PROTO_COUNT {1}", portName, ranges.Count)
                        .AppendLine();

                    // add definition to source
                    sourceString.Append(commonDefinition).AppendLine(" =");
                    sourceString.AppendLine("{");

                    foreach (CyPortRange range in ranges)
                    {
                        sourceString.AppendFormat(
                            "{0}{{{1}, {2}}},{3}", indent, range.Start, range.Count, Environment.NewLine);
                    }

                    sourceString.AppendLine("};").AppendLine();
                }

                headerSB.AppendLine();
                headerSB.AppendLine("#undef CY_DEPRECATED");
                headerSB.AppendLine();
            }

            headerString = headerSB.ToString();

            return sourceString.ToString();
        }

        internal IList<CyPortAliasGroup> PortAliasGroups()
        {
            var groupMap = new Dictionary<string, List<int>>();
            for (int i = 0; i < Params.NumPorts; i++)
            {
                CyPkIOPort port = GetPortAt(i);
                if (port == null)
                    continue;

                int pin = GetRealPortId(i);

                var groups = new List<string>();
                for (int j = 0; j < Params.NumIoBoxesPerPort; j++)
                {
                    CyPkIOBox io = port.GetIo(j);
                    var carried = io.Carrying as CyPkIOCell;
                    if (carried != null &&
                        carried.LogicalPort != null &&
                        carried.LogicalPort.PortAliasRequired)
                    {
                        string group = carried.LogicalPort.PortAliasGroup;
                        if (!groups.Contains(group))
                        {
                            groups.Add(group);
                        }
                        List<int> ports;
                        if (!groupMap.TryGetValue(group, out ports))
                        {
                            ports = new List<int>();
                            groupMap.Add(group, ports);
                        }
                        // avoid dupes
                        if (ports.Count == 0 || ports[ports.Count - 1] != pin)
                        {
                            ports.Add(pin);
                        }
                    }
                }
                if (groups.Count > 1)
                {
                    CyFitterMessages.SharedPortAlias(CyFitter.DsFitMsgMgr, pin.ToString(), String.Join(", ", groups.ToArray()));
                }
            }

            var result = new List<CyPortAliasGroup>();
            foreach (var kvp in groupMap)
            {
                result.Add(new CyPortAliasGroup(kvp.Key, kvp.Value));
            }
            return new ReadOnlyCollection<CyPortAliasGroup>(result);
        }
        #endregion

        public int BurnedPins
        {
            get
            {
                int count = 0;
                foreach (CyPkIOPort port in Ports)
                {
                    for (int j = 0; j < Params.NumIoBoxesPerPort; j++)
                    {
                        CyPkIOBox io = port.GetIo(j);
                        if( io != null && io.Burned != CyPkIOBox.BurnReason.NOT_AVAILABLE ) {
                            count++;
                        }
                    }
                }
                return count;
            }
        }
        public void BurnPad(CyPad pad, CyPkIOBox.BurnReason reason)
        {
            CyPkIOPort port = GetPortAt(pad.Port);
            CyPkIOBox io = port.GetIo(pad.PortPin);
            io.Burned = reason;
        }

        #region get boxes
        public IEnumerable<CyBox> GetBoxes(CyCompDef def, bool isAnalog)
        {
            return GetBoxes(def, isAnalog, false);
        }
        public IEnumerable<CyBox> GetBoxes(CyCompDef def, bool isAnalog, bool includeSwWounded)
        {
            List<CyBox> list = new List<CyBox>();
            if( def is CyPkFFBCompDef ) {
                foreach( CyPkFixedFunctionBlockBox box in FixedFunctionBlocks ) {
                    if( !(!includeSwWounded && box.IsDisabled) ) {
                        if(box.Location.BlkType == ( (CyPkFFBCompDef)def ).FFBType ) {
                            list.Add( box );
                        }
                    }
                }
            }
            else if( def is CyPkCompDefIOCell )
            {
                for( int i = 0; i < m_ports.Count; i++)
                {
                    int port = GetRealPortId( i);
                    for( int io = 0; io < Params.NumIoBoxesPerPort; io++)
                    {
                        CyPad pad = PinPackage.GetPad(port, io);

                        if(isAnalog)
                        {
                            if (pad != null && (pad.HasIoCapability(CyIOCapability.analog) && !pad.IsSIO
                                || pad.HasIoCapability(CyIOCapability.dp) || pad.HasIoCapability(CyIOCapability.dm)))
                            {
                                list.Add(m_ports[i].GetIo(io));
                            }
                        }
                        else
                        {
                            list.Add( m_ports[i].GetIo( io ) );
                        }
                    }
                }
            } 
            else if( def is CyPkCompDefSIORef )
            {
                if(isAnalog)
                {
                    for (int i = 0; i < m_ports.Count; i++)
                    {
                        for (int io = 0; io < Params.NumIoBoxesPerPort; io++)
                        {
                            CyPad pad = PinPackage.GetPad(GetRealPortId(i), io);

                            if (pad != null && pad.IsSIO)
                            {
                                list.Add( m_ports[i].GetIo(io) );
                            }
                        }
                    }
                }
            }
            else if( def is CyPkCompDefControlCell || def is CyPkCompDefControlPOCell )
            {
                for (int row = 0; row < m_udbs.GetLength(0); row++)
                {
                    for (int col = 0; col < m_udbs.GetLength(1); col++)
                    {
                        list.Add( m_udbs[row,col].Control );
                    }
                }
            }
            else if( def is CyPkCompDefDatapathCell )
            {
                for (int row = 0; row < m_udbs.GetLength(0); row++)
                {
                    for (int col = 0; col < m_udbs.GetLength(1); col++)
                    {
                        list.Add(m_udbs[row, col].Dp);
                    }
                }
            }
            // Add DRQ Boxes
            else if( def is CyPkCompDefDrqCell )
            {
                for( int cid = 0; cid < m_drqs.Length; cid ++ )
                {
                    for( int did = 0; did < m_drqs[cid].DrqBoxCount; did ++ )
                    {
                        list.Add( m_drqs[cid].GetDrqBox( did ));
                    }
                }
            }
            // Add Interrupts
            else if( def is CyPkCompDefInterruptCell )
            {
                for( int chipInt = 0; chipInt < m_interrupts.Length; chipInt ++ )
                {
                    for( int intInt = 0; intInt < Params.NumInterruptsPerController; intInt++ )
                    {
                        list.Add( m_interrupts[chipInt].GetInterruptBox( intInt ));
                    }
                }
            }
            // MacroCells
            else if( def is CyPkCompDefMacroCell )
            {
                for( int row = 0; row < m_udbs.GetLength(0); row ++ )
                {
                    for( int col = 0; col < m_udbs.GetLength(1); col++ )
                    {
                        for( int lab = 0; lab < 2; lab ++ )
                        {
                            list.Add( m_udbs[ row, col ].GetLabAt( lab ));
                        }
                    }
                }
            }
            else if( def is CyPkCompDefStatusCell || def is CyPkCompDefStatusICell || def is CyPkCompDefStatusPICell )
            {
                for (int row = 0; row < m_udbs.GetLength(0); row++)
                {
                    for (int col = 0; col < m_udbs.GetLength(1); col++)
                    {
                        list.Add(m_udbs[row, col].Status);
                    }
                }
            }
            return list;
        }
        #endregion

        #region Interrupts
        protected virtual void CreateHodsAndBusesInterrupts()
        {
            m_interrupts = new CyPkIntrHod[Params.NumInterruptControllers];
            for (int intcId = 0; intcId < m_interrupts.Length; intcId++)
            {
                CyPkIntrHodLocation intcLoc = new CyPkIntrHodLocation(Location, (byte)intcId);
                CyPkIntrHod intrHod = CreateInterruptHod(this, intcLoc, "intc_" + intcId);
                m_interrupts[intcId] = intrHod;
            }
        }
        protected void CreateBoxesConnectInterrupts()
        {
            for (int i = 0; i < m_interrupts.Length; i++)
            {
                m_interrupts[i].ConnectFFBWires();
            }
        }
        public IList<CyPkIntrHod> Interrupts { get { return new ReadOnlyCollection<CyPkIntrHod>(m_interrupts); } }
        public CyPkIntrHod GetInterruptAt(int j)
        {
            return m_interrupts[j];
        }
        public bool ContainsRoutedInterrupts(out IList<CyPkInterruptCell> interrupts)
        {
            interrupts = new List<CyPkInterruptCell>();
            foreach (CyPkIntrHod intr in Interrupts)
            {
                for (int i = 0; i < intr.InterruptBoxCount; i++)
                {
                    if (intr.InterruptIsRouted(i))
                    {
                        interrupts.Add(intr.GetInterruptBox(i).Carrying as CyPkInterruptCell);
                    }
                }
            }
            return interrupts.Count > 0;
        }
        #endregion

        #region S3 Results
        public CyDictionary<string, CyDictionary<string, CyPair<int, int>>> GetPinResults()
        {
            CyDictionary<string, CyDictionary<string, CyPair<int, int>>> s3Results = new CyDictionary<string, CyDictionary<string, CyPair<int, int>>>();
            foreach (CyPkIOPort port in Ports)
            {
                for (int j = 0; j < Params.NumIoBoxesPerPort; j++)
                {
                    CyPkIOBox io = port.GetIo(j);

                    if (io.IsCarryingCell)
                    {
                        CyPkIOCell cell = io.CarriedAsCell as CyPkIOCell;
                        if (cell != null)
                        {
                            string pkg = "terminal";    // if not in logical port - return this key and its name
                            string name = cell.Name.Value;
                            if (cell.InLogicalPort)  // no need to look for optimized components - they are not saved in s3 results anyway
                            {
                                pkg = cell.LogicalPort.Id;
                                name = cell.LogicalPort.PinIdx(cell).ToString();
                            }
                            if (!s3Results.ContainsKey(pkg))
                            {
                                s3Results[pkg] = new CyDictionary<string, CyPair<int, int> >();
                            }
                            s3Results[pkg][name] = new CyPair<int, int>(GetRealPortId(io.Location.PortId), (int)io.Location.IoId);
                        }
                    }
                }
            }
            return s3Results;
        }
        public CyDictionary<int,CyPkIOCell.PORModes> GetPortPORResults()
        {
            CyDictionary<int, CyPkIOCell.PORModes> s3Results = new CyDictionary<int,CyPkIOCell.PORModes>();
            foreach (CyPkIOPort port in Ports)
            {
                s3Results[GetRealPortId(port.Location.PortId)] = port.PORMode;
            }
            return s3Results;
        }
        #endregion

        #region DRQ

        protected void CreateBoxesConnectDRQs()
        {
            for (int i = 0; i < m_drqs.Length; i++)
            {
                m_drqs[i].ConnectFFBWires(); 
            }
        }

        public IList<CyPkDrqHod> DRQs { get { return new ReadOnlyCollection<CyPkDrqHod>(m_drqs); } }

        public CyPkDrqHod GetDrqAt(int j)
        {
            return m_drqs[j];
        }
        #endregion

        #region Bitstream Generation
        public override IEnumerator<CyCarrier> GetEnumerator()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Writes the chip's hierarchy, every detail, to the file (chip.dump in the working folder when none is
        /// named): the fitter's chip-dump option.
        /// </summary>
        public void DebugPrintChip(string fileName)
        {
            using (System.IO.TextWriter fp = new System.IO.StreamWriter(fileName ?? "chip.dump"))
            {
                Print(fp, new CyPrintStyle(0, CyPrintStyleLevel.EVERYTHING));
            }
        }

        public virtual CyConfigBits GeneratePhysicalBitstream()
        {
            var cPhysicalBs = new CyConfigBits();

            foreach (CyCarrier tmpCarrier in this.Owned)
            {
                if( !(tmpCarrier is CySwitchBox || tmpCarrier is CyPkUdb) && (tmpCarrier is ICyPhysicalBitstreamGenerator) ) 
                {
                    CyConfigBits tmpBs = ((ICyPhysicalBitstreamGenerator)tmpCarrier).GeneratePhysicalBitstream();
                    if (tmpBs != null)
                    {
                        cPhysicalBs.Append(tmpBs);
                    }
                }
                
            }
            cPhysicalBs.Append( GenerateUdbConfig() );
            return cPhysicalBs;
        }

        protected virtual CyConfigBits GenerateUdbConfig()
        {
            var retBits = new CyConfigBits();

            List<CyPkUdb> udbs = this.Owned.OfType<CyPkUdb>().ToList();

            if (udbs.Count > 0)
            {
                retBits.Append(CyPkUdb.OrganizeConfigBits(udbs));

                GenerateUdbBankCtrl(retBits);

                int horzChanOffset = 0;

                // Add DSI/UDB Routing Overrides
                if (Params.UsesTopDSIRow)
                {
                    for (int i = 0; i < Params.UDBColumnsInChop; i++)
                    {
                        retBits.Append(GetDsiSwitchAt(0, i).GeneratePhysicalBitstream());
                        GenHVRoutingBitstream(retBits, 0, i);
                    }
                    horzChanOffset += 1;
                }
                for (int col = 0; col < Params.UDBColumnsInChop; col++)
                {
                    for (int row = 0; row < (Params.UDBRowsInChop / 2); row++)
                    {
                        GenUDBRoutingBitstream(retBits, row, col);
                        GenHVRoutingBitstream(retBits, row + horzChanOffset, col);
                    }

                }
                if (Params.UsesBottomDSIRow)
                {
                    for (int i = 0; i < Params.UDBColumnsInChop; i++)
                    {
                        retBits.Append(GetDsiSwitchAt(1, i).GeneratePhysicalBitstream());
                        GenHVRoutingBitstream(retBits, Params.UDBRowsInChop / 2 + horzChanOffset, i);
                    }
                }
            }

            return retBits;
        }
        [Conditional("DEBUG")]
        private static void SanityCheckBits(CyConfigBits bitstream)
        {
            var addrMap = new Dictionary<string, List<CyConfigBitsSection>>();
            foreach (CyConfigBitsSection sec in bitstream)
            {
                if (sec.StartElement != null)
                {
                    List<CyConfigBitsSection> finalSections;
                    if (addrMap.TryGetValue(sec.AddressWithOffset, out finalSections))
                    {
                        finalSections.Add(sec);
                        addrMap[sec.AddressWithOffset] = finalSections;
                    }
                    else
                    {
                        finalSections = new List<CyConfigBitsSection> {sec};
                        addrMap[sec.AddressWithOffset] = finalSections;
                    }
                }
            }
        }

        private void GenHVRoutingBitstream(CyConfigBits bitstream, int row, int col)
        {
            CyConfigBits intBits = new CyConfigBits();
            int numWords = 0;
            numWords += CombineBS(intBits, GetHVSwitchAt(row, col, true));
            numWords += CombineBS(intBits, GetHorizontalChannel(row).GenerateBitstreamAt(col));
            numWords += CombineBS(intBits, GetHVSwitchAt(row, col, false));

            // Add the "blank" section in the middle if so chosen
            const bool useSafeMap = true;
            CyConfigBits safeBits = new CyConfigBits();
            CyConfigBitsSection holdsOffsetSec = new CyConfigBitsSection(string.Empty, null, CyDevSection.Udb, ConfigBitsWordSize.cWORD_SIZE_32, 64);
            safeBits.Append(holdsOffsetSec);
            numWords += CombineBS(intBits, safeBits);

            int extID = 0;

            if (Params.UsesTopDSIRow)
            {
                extID = 1;
            }
            bool rowIsDSI = (row < extID) || (row == extID + Params.UDBRowsInChop / 2);

            if (rowIsDSI)
            {
                numWords += CombineBS(intBits, GetDsiSwitchAt(row < extID ? 0 : 1, col).GeneratePortInterface());
            }
            else
            {
                numWords += CombineBS(intBits, GetUdbAt((row - extID) * 2, col).GeneratePortInterface());
            }
            numWords += CombineBS(intBits, GetVerticalChannel(col).GenerateBitstreamAt(row));

            if (useSafeMap)
            {
                numWords += 128;
            }

            if (numWords > 0)
            {
                CyConfigBitsSection section;
                if (rowIsDSI)
                {
                    var cocBlk  = GetDSIHVBlock((byte)row, (byte)col, out var offset);
                    section = new CyConfigBitsSection(
                    string.Format("DSI{0}_{1}_HV_ROUTING", row, col), cocBlk, offset,
                    CyDevSection.Udb, ConfigBitsWordSize.cWORD_SIZE_32, (numWords + 7) / 8,
                    GetHVSwitchAt(row, col, true));
                }
                else
                {
                    var cocBlk = GetUDBHVBlock((byte)row, (byte)col, out var offset);
                    section = new CyConfigBitsSection(
                    string.Format("UDB_{0}_{1}_HV_ROUTING", row, col), cocBlk, offset,
                    CyDevSection.Udb, ConfigBitsWordSize.cWORD_SIZE_32, (numWords + 7) / 8,
                    GetHVSwitchAt(row, col, true));
                }

                // push old stuff into this section
                bitstream.Append(section);

                int secWordCount = 0;

                foreach (CyConfigBitsSection cSec in intBits)
                {
                    int bitStart;
                    int bitEnd;
                    int bitStep;

                    // the HV switch sections are written with their byte bits flipped
                    string cName = cSec.Name;
                    if ((cName == GetHVSwitchAt(row, col, true).Name) || (cName == GetHVSwitchAt(row, col, false).Name))
                    {
                        bitStart = 7;
                        bitEnd = -1;
                        bitStep = -1;
                    }
                    else
                    {
                        bitStart = 0;
                        bitEnd = 8;
                        bitStep = 1;
                    }
                    int bitPos = bitStart;
                    for (int i = 0; i < cSec.NumWords; i++)
                    {
                        section.SetBit(secWordCount, bitPos, cSec.GetBit(i, 0));
                        bitPos += bitStep;

                        if (bitPos == bitEnd)
                        {
                            secWordCount++;
                            bitPos = bitStart;
                        }
                    }
                }
            }
        }
        private CyBlockInst GetDSIHVBlock(byte dsiChan, byte dsiCol, out uint offset)
        {
            int side = dsiChan == 0 ? 0 : 1;
            var loc = new CyPkDsiSwitchLocation((byte)0, (byte)side, dsiCol, (byte)255);

            var dsiNum = CyPkHozChanSwitch.GetHVCHardwareNumber(loc, DeviceNode);

            var dsiName = GetDSIBlockName(dsiNum);
            var regName = GetDSIHVRegisterName(dsiNum);
            CyBlockElement regElem = Params.Device.RegisterMap.GetElementByFullName(regName);
            uint offsetInDSIBlock = ((CyRegister)regElem).Address;
            CyBlockElement dsiBlock = Params.Device.RegisterMap.GetElementByFullName(dsiName);
            var cocBlk = (CyBlockInst) dsiBlock;
            uint baseAddr = cocBlk.Address;
            offset = offsetInDSIBlock - baseAddr;
            return cocBlk;
        }

        private CyBlockInst GetUDBHVBlock(byte dsiChan, byte dsiCol, out uint offset)
        {
            var extID = 0;
            if (Params.UsesTopDSIRow)
            {
                extID = 1;
            }
            var row = (byte)((dsiChan - extID) * 2);
            var udb = GetUdbAt(row, dsiCol);
            var udbName = udb.GetUDBPairRouteNameForHW();
            
            CyBlockElement regElem = Params.Device.RegisterMap.GetElementByFullName(udbName + "_HV_L0");
            uint offsetInUDBBlock = ((CyRegister)regElem).Address;
            CyBlockElement udbBlock = Params.Device.RegisterMap.GetElementByFullName(udbName);
            var cocBlk = (CyBlockInst)udbBlock;
            uint baseAddr = cocBlk.Address;
            offset = offsetInUDBBlock - baseAddr;
            return cocBlk;
        }

        private void GenUDBRoutingBitstream(CyConfigBits bitstream, int row, int col)
        {
            bitstream.Append(GetUdbSwitchAt(2 * row, col).GeneratePhysicalBitstream().GetSectionAt(0));
        }

        public byte ComputeFlashCycles(CyFrequency freq)
        {
            byte flashCycles = 0;
            CyFrequency maxFreqUsed = null;
            foreach(CyFrequency f in Params.FlashCycles.Keys)
            {
                if (maxFreqUsed == null || CyBasic.CompareFloats((float)f.FreqValue, (float)maxFreqUsed.FreqValue) > 0)
                {
                    if (CyBasic.CompareFloats((float)freq.FreqValue, (float)f.FreqValue) > 0)
                    {
                        flashCycles = Params.FlashCycles[f];
                        maxFreqUsed = f;
                    }
                }
            }
            return flashCycles;
        }

        #region generate physical bitstream
        internal static int CombineBS(CyConfigBits physicalBs, ICyPhysicalBitstreamGenerator target)
        {
            CyConfigBits tmpBs = target.GeneratePhysicalBitstream();
            return CombineBS(physicalBs, tmpBs);
        }
        internal static int CombineBS(CyConfigBits physicalBs, CyConfigBits tmpBs)
        {
            int idx = 0;
            foreach (CyConfigBitsSection sec in tmpBs)
            {
                idx += sec.NumWords;
            }
            physicalBs.Append(tmpBs);
            return idx;
        }
        internal static int CombineBS(CyConfigBits physicalBs, int wordcount, CyCarrier car)
        {
            CyConfigBits tmpBs = ((ICyPhysicalBitstreamGenerator)car).GeneratePhysicalBitstream();
            foreach (CyConfigBitsSection sec in tmpBs)
            {
                wordcount += sec.NumWords;
            }
            physicalBs.Append(tmpBs);
            return wordcount;
        }
        #endregion
      
        public virtual string GetDSIHVRegisterName(int dsi)
        {
            return GetDSIBlockName(dsi) + "_HV_L0";
        }


        #endregion
        #region SerializationData and restore
        internal void StoreAnalogRoutingInfo(CyPkChipSerData serData)
        {
            serData.AnalogSet = m_analogRoutingResultsSet;
            serData.AnalogUnSet = m_analogRoutingResultsUnset;
            serData.AnalogMuxAddr = m_analogRoutingMuxAddrTable;
            serData.AnalogMuxData = m_analogRoutingMuxDataTable;
            serData.PumpSettings = m_pumpSettings;
        }
        internal void RestoreAnalogRoutingInfo(CyPkChipSerData serData)
        {
            m_analogRoutingResultsSet = serData.AnalogSet;
            m_analogRoutingResultsUnset = serData.AnalogUnSet;
            m_analogRoutingMuxAddrTable = serData.AnalogMuxAddr ?? new CyDictionary<string, string[]>();
            m_analogRoutingMuxDataTable = serData.AnalogMuxData ?? new CyDictionary<string, uint[]>();
            m_pumpSettings = serData.PumpSettings;
        }
        public override CyChipSerData SerializationData()
        {
            return new CyPkChipSerData(this);
        }
        #endregion

        #region Analog Routing
        internal bool HasAnalog
        {
            get
            {
                return !string.IsNullOrEmpty(Params.AnalogRRGFile) ||
                    !string.IsNullOrEmpty(Params.AnalogPlaceRouteFile);
            }
        }
        public virtual void ResetAnalogRoutingInfo()
        {
            m_analogRoutingResultsSet = new CyDictionary<string, CyVector<CyVector<string>>>();
            m_analogRoutingResultsUnset = new CyDictionary<string, CyVector<CyVector<string>>>();
            m_analogRoutingMuxAddrTable = new CyDictionary<string, string[]>();
            m_analogRoutingMuxDataTable = new CyDictionary<string, uint[]>();

            if (m_pumpSettings == null)
            {
                m_pumpSettings = new CyVector<bool>();
            }
            for (int i = 0; i < NumPumpTypes; i++)
            {
                m_pumpSettings.Add(false);
            }
        }
        public CyDictionary<string, CyVector<CyVector<string>>> AnalogRoutingResultsSet
        {
            get
            {
                return m_analogRoutingResultsSet;
            }
        }
        public CyDictionary<string, CyVector<CyVector<string>>> AnalogRoutingResultsUnset
        {
            get
            {
                return m_analogRoutingResultsUnset;
            }
        }


        public CyDictionary<string, string[]> AnalogRoutingMuxAddrTable
        {
            get
            {
                return m_analogRoutingMuxAddrTable;
            }
        }


        public CyDictionary<string, uint[]> AnalogRoutingMuxDataTable
        {
            get
            {
                return m_analogRoutingMuxDataTable;
            }
        }

        public void AddAnalogRoutingInfo(string muxName, int index, string code, bool set)
        {
            CyDictionary<string, CyVector<CyVector<string>>> results = set ? m_analogRoutingResultsSet : m_analogRoutingResultsUnset;

            if (!results.ContainsKey(muxName))
            {
                results.Add(muxName, new CyVector<CyVector<string>>());
            }
            CyVector<CyVector<string>> muxResults = results[muxName];
            while (muxResults.Count <= index)
            {
                muxResults.Add(new CyVector<string>());
            }
            muxResults[index].Add(code);
        }

        public void AddAnalogRoutingInfo(string muxName, int muxWidth)
        {
            CyVector<CyVector<string>> setCodes = new CyVector<CyVector<string>>();
            CyVector<CyVector<string>> unsetCodes = new CyVector<CyVector<string>>();
            for (int i = 0; i < muxWidth; i++)
            {
                setCodes.Add(new CyVector<string>());
                unsetCodes.Add(new CyVector<string>());
            }
            m_analogRoutingResultsSet.Add(muxName, setCodes);
            m_analogRoutingResultsUnset.Add(muxName, unsetCodes);
        }

        public void AddAnalogMuxTable(string muxName, string[] addresses, uint[] masks)
        {
            m_analogRoutingMuxAddrTable.Add(muxName, addresses);
            m_analogRoutingMuxDataTable.Add(muxName, masks);
        }

        protected abstract int NumPumpTypes { get; }
        #endregion

        #region DMA
        protected abstract void CreateHodsAndBusesDMA();
        #endregion

        #region Systems and comm sync
        public abstract string GenUDBArrayEnable(string indent);
        public abstract string GenStbyInit(string indent);
        #endregion

        #region Bank control
        protected abstract void GenerateUdbBankCtrl(CyConfigBits bitstream);
        #endregion

        #region Chip specific header file generation
        /// <summary>
        /// Note this function needs to be overwritten by its parent for chip specific part
        /// </summary>
        /// <param name="cgDict"></param>
        public abstract void GenerateChipDebugHeaders(Dictionary<string, string> cgDict);
        public abstract void GenerateChipClockHeaders(Dictionary<string, string> cgDict);

        #endregion

        #region Analog pump setup
        public abstract string GenAnalogPumpEnableAPI(string prefix, string indent, out string headerInfo);
        public abstract string GenInitializeAnalogPumps(string prefix);

        #endregion

        public abstract bool IsValidFFBCompForArch(CyPkFFBCompDef ffbCompDef);

        protected abstract CyPkIOPort CreatePort(CyPkIOPortLocation loc, string name);
        protected abstract CyPkIntrHod CreateInterruptHod(CyHod owner, CyPkIntrHodLocation loc, string ioInterruptName);

        public abstract CyDictionary<string, CyClockPlacement> GetClockResults();

        public abstract CyDictionary<string, CyClockDomains> GetClockDomainResults();

        public abstract string GetDSIBlockName(int dsi);

        protected internal abstract ICySjArchGenerator GetSjArchGen();

        protected internal virtual bool IsValidDirectInternalConnection(CyPort source, CyPort target)
        {
            return false;
        }
    }
}
