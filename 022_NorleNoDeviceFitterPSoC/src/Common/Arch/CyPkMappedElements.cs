/*
 * Models the UDB routing pieces of a mapped chip: a block placed at a UDB location, a bus of
 * tracks, and a switch that exposes a UDB's local jacks. Setting a block's Location looks up the
 * UDB at that row and column on the design's chip and makes it the block's carrier. The switch
 * creates its jacks with consecutive indices, and WireUpLocalBus later finds them by those indices
 * when it connects them one to one to the first 128 tracks of its bus. Two buses with the same
 * track count can be interleaved into one bus with alternating tracks.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Extensions.Common;
using System.Diagnostics;
using System.Linq;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [CySerializable]
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("65696B59-4B0A-4814-B6CC-131491B33DC3")]
    internal class CyPkUdbBlock : CyBlock
    {
        public CyPkUdbBlock(Mapped.CyPkDesignMapped design, CyPkUdbLocation udbLoc)
            : base(design)
        {
            // Location is set before the block is registered. The setter reads Design.Chip, which
            // works because the base constructor has already stored the design.
            Location = udbLoc;
            design.AddOrphanedBlock(this);
        }

        /// <summary>
        /// Only the base archiver constructor runs here, so the Location setter and its carrier
        /// lookup are not run.
        /// </summary>
        protected CyPkUdbBlock(NorleNo.Common.Base.CyArchiver ar)
            : base(ar)
        {

        }

        /// <summary>
        /// The setter stores the location first, then resolves the carrier. It takes the UDB at
        /// Location.RowId and Location.ColId from the design's chip and casts it to CyPkUdb, so any
        /// other returned type throws InvalidCastException.
        /// </summary>
        public CyPkUdbLocation Location { get { return (CyPkUdbLocation) m_location; } set { m_location = value;
            CyPkUdb carrier = (CyPkUdb) (Design.Chip.GetUdbAt(Location.RowId, Location.ColId));
            Carrier = carrier;
        } }

        public Mapped.CyPkDesignMapped Design { get { return (Mapped.CyPkDesignMapped) m_design; } }
    }

    // A bus of UDB tracks internal to a UDB
    [DebuggerDisplay("Name={Name} SizeInBits={SizeInBits} OwnedWireCount={OwnedWireCount}")]
    internal class CyPkUdbBus : CyPkBus
    {
        #region construction

        public CyPkUdbBus(CyHod owner, CyPkBusLocation loc, int trackCount, string busName)
            : base(owner, loc, trackCount, 0, 1, BusType.UDB, busName)
        { }
        #endregion construction

        // Interleave 2 busses together
        public static CyPkUdbBus InterleaveBusses(CyPkUdbBus bus1, CyPkUdbBus bus2)
        {
            // Equal track counts are needed because the loop below reads track i from both buses
            // for the same range of i.
            Trace.Assert(bus1.TrackCount == bus2.TrackCount);

            // The result takes its owner and location from bus1, has twice the tracks, and joins
            // the two names, so buses "A" and "B" give a bus named "AB".
            var interleaved = new CyPkUdbBus(bus1.Owner, bus1.Location, bus1.TrackCount * 2, bus1.Name + bus2.Name);

            // Track i of bus1 goes to index 2i and track i of bus2 goes to index 2i+1. With 4
            // tracks each, bus1 track 3 lands at 6 and bus2 track 3 at 7. Only the wire at
            // sub-index 0 of each track is taken.
            for (var i = 0; i < bus1.TrackCount; i++)
            {
                interleaved.AddOwnedWire(bus1.GetOwnedWireAt(i, 0), i * 2);
                interleaved.AddOwnedWire(bus2.GetOwnedWireAt(i, 0), i * 2 + 1);
            }
            return interleaved;
        }

        public void ConnectConsecutiveJacks(ICyJackOwner jackOwner, int busBase, int busOffset, int jackBase, int numJacks)
        {
            ConnectNonConsecutiveJacks(jackOwner, busBase, busOffset, jackBase, numJacks, 1);
        }

        public void ConnectNonConsecutiveJacks(ICyJackOwner jackOwner, int busBase, int busOffset, int jackBase, int numJacks,
                                                 int stepSize)
        {
            // The step applies to both sides: wire busBase + busOffset + i*stepSize is connected
            // to jack jackBase + i*stepSize. For example, busBase 0, busOffset 4, jackBase 10,
            // step 2 and 3 jacks connect tracks 4, 6 and 8 to jacks 10, 12 and 14. A count of 0
            // connects nothing.
            for (var i = 0; i < numJacks; i++)
            {
                var wire = GetOwnedWireAt(busBase + busOffset + i * stepSize, 0);
                var jack = jackOwner.GetOwnedJackAt(jackBase + i * stepSize);
                jack.ConnectToWire(wire);
            }
        }
    }

    // A UDB hz switch
    [DebuggerDisplay("Name={Name}")]
    internal class CyPkUdbSwitch : CyPkHozChanSwitch
    {
        #region Construction

        public CyPkUdbSwitch(CyHod owner, CyPkUdbSwitchLocation loc, string boxName, int nLabs,
                              CyPkUdbBus udbBus, CyPkBus channel)
            : base(owner, loc, boxName, channel)
        {
            m_nLabs = nLabs;
            m_udbBus = udbBus;
        }

        #endregion Construction

        #region private data

        /// <summary>
        /// Number of lab groups to create jacks for; each group adds 24 input and 8 output jacks.
        /// </summary>
        int m_nLabs;
        /// <summary>
        /// Bus whose tracks WireUpLocalBus connects to this switch's jacks.
        /// </summary>
        CyPkUdbBus m_udbBus;

        #endregion private data

        #region public properties

        public CyPkUdbSwitchLocation Location { get { return (CyPkUdbSwitchLocation) m_location; } }

        #endregion public properties

        #region bus manipulation methods

        protected override int WireUpLocalBus()
        {
            // Tracks 0 to 127 are connected to jacks 0 to 127. With the counts in
            // CreateLocalBusJacks, two labs give exactly 2*32 + 12 + 12 + 16 + 16 + 8 = 128 jacks.
            var nJacks = 64 * 2;
            m_udbBus.ConnectConsecutiveJacks(this, 0, 0, 0, nJacks);
            return nJacks;
        }

        protected override int CreateLocalBusJacks()
        {
            var nLabJackPinsIn = 24;
            var nLabJackPinsOut = 8;
            var nDcellJackPinsIn = 12;
            var nDcellJackPinsOut = 12;
            var nStatusJackPins = 16;
            var nControlJackPins = 16;
            var nRCJackPins = 8;
            // index runs across every group, so each jack gets a unique consecutive index, and its
            // final value is the jack count returned.
            var index = 0;

            // Side shifts the numbering of the data path output names below.
            var udbBlockSide = Location.Side;

            // Each lab gets 24 inputs, then 8 outputs. Even pins are named top and odd pins
            // bottom, and pin/2 gives the number, so input pin 5 of lab 1 becomes
            // "input_bottom_2_to_lab_1".
            for (var lab = 0; lab < m_nLabs; lab++)
            {
                for (var pin = 0; pin < nLabJackPinsIn; pin++)
                {
                    // The jack is created with this switch as owner and with the next running
                    // index.
                    var jack = new CyJack(this, CyDirection.Input, index++,
                                     ("input_" + (((pin % 2) == 0) ? "top" : "bottom") + '_' + (pin / 2) + "_to_lab_" + lab));
                }
                for (var pin = 0; pin < nLabJackPinsOut; pin++)
                {
                    var jack = new CyJack(this, CyDirection.Output, index++,
                                     ("output_" + (((pin % 2) == 0) ? "top" : "bottom") + '_' + (pin / 2) + "_from_lab_" + lab));
                }
            }
            for (var pin = 0; pin < nDcellJackPinsIn; pin++)
            {
                var jack = new CyJack(this, CyDirection.Input, index++,
                                 ("input_" + (((pin % 2) == 0) ? "top" : "bottom") + '_' + (pin / 2) + "_to_dp"));
            }
            for (var pin = 0; pin < nDcellJackPinsOut; pin++)
            {
                // pinNum is 6*Side + pin/2, so side 1, pin 3 gives 7 and the name
                // "output_bottom_7_from_dp".
                var pinNum = ((nDcellJackPinsOut / 2) * udbBlockSide) + (pin / 2);
                var jack = new CyJack(this, CyDirection.Output, index++,
                                 ("output_" + (((pin % 2) == 0) ? "top" : "bottom") + '_' + pinNum + "_from_dp"));
            }
            for (var pin = 0; pin < nStatusJackPins; pin++)
            {
                var jack = new CyJack(this, CyDirection.Input, index++,
                                 ("input_" + (((pin % 2) == 0) ? "top" : "bottom") + '_' + (pin / 2) + "_to_status"));

            }
            for (var pin = 0; pin < nControlJackPins; pin++)
            {
                var jack = new CyJack(this, CyDirection.Output, index++,
                                 ("output_" + (((pin % 2) == 0) ? "top" : "bottom") + '_' + (pin / 2) + "_to_control"));
            }
            for (var pin = 0; pin < nRCJackPins; pin++)
            {
                var jack = new CyJack(this, CyDirection.Input, index++,
                                 ("input_" + (((pin % 2) == 0) ? "top" : "bottom") + '_' + (pin / 2) + "_to_rc"));
            }
            return index;
        }

        protected override string GetBitstreamName()
        {
            // RowId/2 is integer division, so rows 4 and 5 map to the same name; row 5, column 3
            // gives "UDBSWITCH_2_3".
            var name = "UDBSWITCH_" + Location.RowId/2 + "_" + Location.ColId;
            return name;
        }

        protected override CyBlockElement GetBlockElement()
        {
            // get routing RegBank from Chip Register Map
            //   get this chips design
            //   get this chips UDB
            //   convert that UDB row & col to a string name
            //   find that RegBank from the chip register map (CyRegisterMap)
            var chip = (CyPkChip) Chip;
            // Chip is this switch's own Chip property cast to CyPkChip; any other chip type throws
            // InvalidCastException on that cast.
            CyPkUdb udb = chip.GetUdbAt(Location.RowId, Location.ColId);
            var regBankName = udb.GetUDBPairRouteNameForHW();
            var regBank = chip.DeviceNode.RegisterMap.GetElementByFullName(regBankName);
            return regBank;
        }

        #endregion bus manipulation methods
    }

}
