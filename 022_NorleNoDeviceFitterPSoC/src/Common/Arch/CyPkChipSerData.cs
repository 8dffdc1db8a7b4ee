/*
 * Captures chip state to save with the design: the chip's analog routing tables and pump settings,
 * and the burn reason of every IO box keyed by port and IO index. The constructor taking a chip
 * fills this object, while the archiver constructor leaves the fields to deserialization.
 * RestoreSerializationInfo then hands the analog info back to the chip and reapplies each stored
 * burn reason.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [Guid("61D6C965-329B-4c00-8F66-701E24B7C24B"), CyTypeMapper]
    [CySerializable(Version = 4)]
    internal class CyPkChipSerData : CyChipSerData
    {
        /// <summary>
        /// The pump vector is created before the chip is asked to store its analog routing info
        /// here, so it exists during that call; pins are then recorded for every port and every box
        /// up to NumIoBoxesPerPort, one entry per pair.
        /// </summary>
        public CyPkChipSerData(CyPkChip chip) : base(chip)
        {
            m_pumpSettings = new CyVector<bool>();
            chip.StoreAnalogRoutingInfo(this);

            m_burnedPins = new CyDictionary<CyPair<int, int>, CyPkIOBox.BurnReason>();

            for (int i = 0; i < chip.PortCount; ++i)
            {
                var port = chip.GetPortAt(i);
                for (int j = 0; j < chip.Params.NumIoBoxesPerPort; j++)
                {
                    var io = port.GetIo(j);
                    m_burnedPins.Add(new CyPair<int, int>(i, j), io.Burned);
                }
            }
        }

        #region Properties
        /// <summary>
        /// Key is (port index, IO index within that port).
        /// </summary>
        private CyDictionary<CyPair<int, int>, CyPkIOBox.BurnReason> m_burnedPins;

        private CyDictionary<string, CyVector<CyVector<string>>> m_analogRoutingResultsSet;
        private CyDictionary<string, CyVector<CyVector<string>>> m_analogRoutingResultsUnset;
        private CyDictionary<string, string[]> m_analogRoutingMuxAddrTable;
        private CyDictionary<string, uint[]> m_analogRoutingMuxDataTable;

        internal CyDictionary<string, CyVector<CyVector<string>>> AnalogSet
        {
            get { return m_analogRoutingResultsSet; }
            set { m_analogRoutingResultsSet = value; }
        }

        internal CyDictionary<string, CyVector<CyVector<string>>> AnalogUnSet
        {
            get { return m_analogRoutingResultsUnset; }
            set { m_analogRoutingResultsUnset = value; }
        }

        internal CyDictionary<string, string[]> AnalogMuxAddr
        {
            get { return m_analogRoutingMuxAddrTable; }
            set { m_analogRoutingMuxAddrTable = value; }
        }

        internal CyDictionary<string, uint[]> AnalogMuxData
        {
            get { return m_analogRoutingMuxDataTable; }
            set { m_analogRoutingMuxDataTable = value; }
        }
        #endregion

        private CyVector<bool> m_pumpSettings;

        internal CyVector<bool> PumpSettings
        {
            get { return m_pumpSettings; }
            set { m_pumpSettings = value; }
        }

        protected CyPkChipSerData(CyArchiver ar)
            : base(ar)
        {
        }

        public override void RestoreSerializationInfo(CyChip chip)
        {
            base.RestoreSerializationInfo(chip);

            // The chip must be a CyPkChip; the cast throws otherwise.
            CyPkChip c = (CyPkChip)chip;
            c.RestoreAnalogRoutingInfo(this);

            // Loaded data without a burned-pin table leaves the chip's burn state untouched.
            if (m_burnedPins != null)
            {
                foreach(KeyValuePair<CyPair<int,int>, CyPkIOBox.BurnReason> kvp in m_burnedPins)
                {
                    int port = kvp.Key.First;
                    int ioNum = kvp.Key.Second;
                    CyPkIOBox.BurnReason reason = kvp.Value;
                    // Stored indices are used as they are, so the chip needs the same port and IO
                    // layout it had when saved.
                    c.GetPortAt(port).GetIo(ioNum).Burned = reason;
                }
            }
        }

        /// <summary>
        /// Registered through the attribute as a deserialization hook; it receives the archiver's
        /// descriptors and does nothing with them.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [CyOnDeserializationFixup]
        void DeserializationFixUp(CyInstanceDesc id, CyClassDesc cd)
        {
            CyDebug.SuppressUnused(id);
            CyDebug.SuppressUnused(cd);
        }
    }
}
