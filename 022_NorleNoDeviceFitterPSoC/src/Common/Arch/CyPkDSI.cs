/*
 * Represents one DSI block of the chip. CreateHodsAndBuses builds a 56-track bus with one wire per
 * track. Intialize then connects each track's wire to IO ports, DMA request blocks, interrupts or
 * fixed-function blocks, as listed for that column, side and track in the chip parameters' DSI
 * location map. Each map entry is a pair of strings of the form name<number>, parsed into a type,
 * id, subtype and position. Intialize uses m_dsiBus, so CreateHodsAndBuses must have run first.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Globalization;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitterPSoC.Common.Arch {
    [Guid("C24436F5-69F0-4d22-8844-6CBA9CDE7A0F")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyPkDsi : CyHod {
        /// <summary>
        /// Name given at construction and returned unchanged by GenerateBaseName.
        /// </summary>
        private string m_dsiName;
        private CyPkBus m_dsiBus;

        public CyPkDsi(CyHod owner, CyPkDsiLocation loc, string dsiName)
            : base(owner, loc) {
            m_dsiName = dsiName;
        }

        protected CyPkDsi(CyArchiver ar)
            : base(ar) {
        }

        public CyPkDsiLocation Location {
            get {
                return (CyPkDsiLocation)m_location;
            }
        }

        public override string GenerateBaseName() {
            return m_dsiName;
        }

        protected override void CreateHodsAndBuses() {
            //chip
            CyPkChip chip = CyPkChip.FindRoot(this);
            //dsi bus
            CyPkBusLocation dsiBusLoc = new CyPkBusLocation(chip.Location.ChipId,
                                                            (int)chip.GetNextBusAllocId(),
                                                            Location);
            // The bus location takes the chip id, the next bus allocation id from the root chip,
            // and this DSI's location.
            m_dsiBus = new CyPkBus(this, dsiBusLoc, 56, 0, 1, CyPkBus.BusType.UDB, Name + "_dsi_bus");


            // Creates one wire per track, each spanning the bus's owned track range. Intialize
            // later fetches these wires with GetOwnedWireAt(i, 0).
            for (int i = 0; i < 56; ++i) {
                new CyWire(m_dsiBus, i, m_dsiBus.OwnedTrackStart, m_dsiBus.OwnedTrackEnd);
            }

            // The base call runs after the bus and its wires exist.
            base.CreateHodsAndBuses();
        }

        public void Intialize() {
            CyPkChip chip = CyPkChip.FindRoot(this);
            CyPkChipParams chipParams = chip.Params;
            for (byte i = 0; i < m_dsiBus.TrackCount; ++i) {
                // Row 0 maps to the TOP side and any other row maps to BOT. The byte loop variable
                // i is the track number used in the lookup key.
                CyDSILocation loc = new CyDSILocation(Location.ColId, Location.RowId == 0 ? CyDSILocation.DSISide.TOP : CyDSILocation.DSISide.BOT, i);

                List<KeyValuePair<string, string>> values;
                if (chipParams.DsiLocationMap.TryGetValue(loc, out values)) {
                    foreach (KeyValuePair<string, string> box in values) {
                        // Entries equal to the default pair, with null key and value, are skipped.
                        if (!Equals(box, default(KeyValuePair<string, string>))) {
                            string type;
                            int id;
                            string subtype;
                            int pos;

                            GetDsiInfo(box, out type, out id, out subtype, out pos);

                            // For IO, subtype "out" connects through ConnectInputWire and "in"
                            // through ConnectOutputWire. "oe" connects the output enable. Any
                            // other subtype is ignored.
                            if (type == "IO") {
                                CyPkIOPort port = chip.GetPortAt(id);

                                if (subtype == "out") {
                                    port.ConnectInputWire(pos, m_dsiBus.GetOwnedWireAt(i, 0));
                                } else if (subtype == "in") {
                                    port.ConnectOutputWire(pos, m_dsiBus.GetOwnedWireAt(i, 0));
                                } else if (subtype == "oe") {
                                    port.ConnectOutputEnableWire(pos, m_dsiBus.GetOwnedWireAt(i, 0));
                                }
                            } else if (type == "DMAC") {
                                CyPkDrqHod drq = chip.GetDrqAt(id);

                                if (subtype == "dmareq") {
                                    drq.ConnectDrqDsiWire(subtype, pos, m_dsiBus.GetOwnedWireAt(i, 0));
                                } else if (subtype == "termin") {
                                    //  This signal is very tricky. It's input is upper part of the boudary, but its output on the
                                    //  lower part of UDB/DSI block. So we need to find out what the drq connection location is, 
                                    //  and connect the lower part to it
                                    int posDrqIn = chipParams.LocateDSIinTermin(id, "termin", pos);
                                    drq.ConnectTerminWire(posDrqIn, m_dsiBus.GetOwnedWireAt(i, 0));
                                } else if (subtype == "termout0") {
                                    drq.ConnectTermout0Wire(pos, m_dsiBus.GetOwnedWireAt(i, 0));
                                } else if (subtype == "termout1") {
                                    drq.ConnectTermout1Wire(pos, m_dsiBus.GetOwnedWireAt(i, 0));
                                }
                            } else if (type == "CPUSS") {
                                // The CPUSS DRQ is special, but it does have a connection, so we need to handle it
                                CyPkDrqHod drq = chip.GetDrqAt(id);

                                if (subtype == "dmac_tr_out") {
                                    drq.ConnectTermout0Wire(pos, m_dsiBus.GetOwnedWireAt(i, 0));
                                }
                            } else if (type == "Interrupt") {
                                if (subtype == "intr") {
                                    CyPkIntrHod intrHod = chip.GetInterruptAt(id);

                                    intrHod.ConnectIrqDsiWire(pos, m_dsiBus.GetOwnedWireAt(i, 0));
                                }
                            } else {
                                // We are constructing FFB here
                                CyPkFFBLocation.FFBType ffbType = (CyPkFFBLocation.FFBType)System.Enum.Parse(typeof(CyPkFFBLocation.FFBType), type, true);
                                CyPkFixedFunctionBlockBox ffb = chip.GetFFBAt(ffbType, id);
                                if (ffb != null) {
                                    ffb.GetOwnedJackAt(subtype, pos).ConnectToWire(m_dsiBus.GetOwnedWireAt(i, 0));
                                }
                            }


                        }
                    }
                }
            }
        }

        /// <summary>
        /// The key supplies type and id, and the value supplies subtype and position. For example,
        /// key "IO&lt;2&gt;" with value "out&lt;5&gt;" gives type "IO", id 2, subtype "out" and pos
        /// 5.
        /// </summary>
        internal static void GetDsiInfo(KeyValuePair<string, string> box, out string type, out int id, out string subtype, out int pos) {
            KeyValuePair<string, int> infoPair = GetInfo(box.Key);
            type = infoPair.Key;
            id = infoPair.Value;

            infoPair = GetInfo(box.Value);
            subtype = infoPair.Key;
            pos = infoPair.Value;
        }

        /// <summary>
        /// Splits on angle brackets and drops empty parts, so "IO&lt;3&gt;" becomes ["IO","3"] and
        /// yields ("IO", 3). Text without a number keeps id -1, an empty string yields ("", -1),
        /// and parts after the second are ignored. A non-numeric second part makes int.Parse throw.
        /// </summary>
        private static KeyValuePair<string, int> GetInfo(string data) {
            string type = "";
            int id = -1;

            string[] values = data.Split(new char[] { '<', '>' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (values.Length >= 1) {
                type = values[0];
            }

            if (values.Length >= 2) {
                id = int.Parse(values[1], CultureInfo.InvariantCulture);
            }

            return new KeyValuePair<string, int>(type, id);
        }

        public CyPkBus DsiBus {
            get {
                return m_dsiBus;
            }
        }
    }
}
