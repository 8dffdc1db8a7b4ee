/*
 * Builds the DSI routing model as two equal-length rows of channels, a top row and a bottom row,
 * each channel holding its own HC and HV switch. Neighbouring channels in a row are chained by
 * connecting one channel's right HV half to the next channel's HC horizontal wires. Callers look
 * up channels and their parts by a switch location whose RowId picks the row and whose ColId picks
 * the index. Callers can also link a DSI HV switch to a UDB HV switch at the top or bottom edge.
 */
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal class CyPkBVDsi
    {
        public CyPkBVDsi(int nchannels, CyPkBVLog log, ICyDcDevice device)
        {
            m_log = log;

            m_topChannels = new CyPkBVDsiChannel[nchannels];

            bool isPSoC4A = CyDcUtils.IsPSoC4A(device);

            // The top row's first HV type is A on a PSoC4A device and B otherwise, and the loop
            // alternates it from there. For nchannels = 4 off PSoC4A, the top row gets B, A, B, A.
            CyPkBVHVType type = CyPkBVHVType.B;
            if (isPSoC4A)
            {
                type = CyPkBVHVType.A;
            }

            for (int i = 0; i < nchannels; i++ )
            {
                CyPkDsiSwitchLocation location = new CyPkDsiSwitchLocation(0, 0, (byte) i, 1);
                string name = CyPkBVResource.DSI;
                m_topChannels[i] = new CyPkBVDsiChannel(type, location, name, log);

                type = (type == CyPkBVHVType.B)? CyPkBVHVType.A : CyPkBVHVType.B;
            }
            // Chaining runs only after every channel in the row exists, because each step needs
            // the next channel's HC.
            ConnectHVSwitchesToHC(m_topChannels);

            m_bottomChannels = new CyPkBVDsiChannel[nchannels];
            // The bottom row always starts at A whatever the device, so with 4 channels it gets A,
            // B, A, B.
            type = CyPkBVHVType.A;

            for (int i = 0; i < nchannels; i++)
            {
                CyPkDsiSwitchLocation location = new CyPkDsiSwitchLocation(0, 1, (byte) i, 3);
                string name = CyPkBVResource.DSI;
                m_bottomChannels[i] = new CyPkBVDsiChannel(type, location, name, log);

                type = (type == CyPkBVHVType.B) ? CyPkBVHVType.A : CyPkBVHVType.B;
            }
            ConnectHVSwitchesToHC(m_bottomChannels);

        }

        public CyPkBVDsiChannel[] TopChannels
        {
            get { return m_topChannels; }
        }
        
        public CyPkBVDsiChannel[] BottomChannels
        {
            get { return m_bottomChannels; }
        }

        public CyPkBVLog Log
        {
            get { return m_log; }
        }


        // Bound checks
        public CyPkBVHorizontalChannel GetHCAt(CyPkDsiSwitchLocation location)
        {
            // Returns null instead of throwing when the location is outside the two rows or past
            // the last column. RowId 0 selects the top row and RowId 1 the bottom row; the two
            // getters below follow the same rule.
            if (!IsInBounds(location))
            {
                return null;
            }

            return (location.RowId == 0) ? m_topChannels[location.ColId].HC : m_bottomChannels[location.ColId].HC;                
        }

        public CyPkBVHVSwitch GetHVAt(CyPkDsiSwitchLocation location)
        {
            if (!IsInBounds(location))
            {
                return null;
            }

            return (location.RowId == 0)? m_topChannels[location.ColId].HV : m_bottomChannels[location.ColId].HV;
        }

        public CyPkBVDsiChannel GetChannelAt(CyPkDsiSwitchLocation location)
        {
            if (!IsInBounds(location))
            {
                return null;
            }

            return (location.RowId == 0) ? m_topChannels[location.ColId] : m_bottomChannels[location.ColId];
        }

        /// <summary>
        /// Each switch is told about the other's vertical wires, for the left and right halves
        /// alike. In both this method and the bottom variant, the Top setter gets 0 and 8 and the
        /// Bottom setter gets 8 and 16.
        /// </summary>
        public void ConnectDsiTopHVToUdbHV(CyPkBVHVSwitch dsihv, CyPkBVHVSwitch udbhv)
        {
            dsihv.HVL.TopVSTile.SetConnectableWiresBottom(udbhv.HVL.VerticalWires, 8, 16);
            udbhv.HVL.TopVSTile.SetConnectableWiresTop(dsihv.HVL.VerticalWires, 0, 8);

            dsihv.HVR.TopVSTile.SetConnectableWiresBottom(udbhv.HVR.VerticalWires, 8, 16);
            udbhv.HVR.TopVSTile.SetConnectableWiresTop(dsihv.HVR.VerticalWires, 0, 8);
        }

        /// <summary>
        /// Mirror of the top variant: it uses the bottom tiles of both switches, so the DSI side
        /// now uses the Top setter and the UDB side the Bottom setter.
        /// </summary>
        public void ConnectDsiBottomHVToUdbHV(CyPkBVHVSwitch dsihv, CyPkBVHVSwitch udbhv)
        {
            dsihv.HVL.BottomVSTile.SetConnectableWiresTop(udbhv.HVL.VerticalWires, 0, 8);
            udbhv.HVL.BottomVSTile.SetConnectableWiresBottom(dsihv.HVL.VerticalWires, 8, 16);

            dsihv.HVR.BottomVSTile.SetConnectableWiresTop(udbhv.HVR.VerticalWires, 0, 8);
            udbhv.HVR.BottomVSTile.SetConnectableWiresBottom(dsihv.HVR.VerticalWires, 8, 16);
        }

        private void ConnectHVSwitchesToHC(CyPkBVDsiChannel[] channels)
        {
            // Stops one short of the end, so the last channel's right HV half is left unchained.
            // With zero or one channel nothing is connected.
            for (int i = 0; i < channels.Length - 1; i++)
            {
                channels[i].HV.HVR.ConnectToHorizontalWires(channels[i + 1].HC.HorizontalWires);
            }
        }

        private bool IsInBounds(CyPkDsiSwitchLocation location)
        {
            // Both rows are checked against the top row's length, which works because the
            // constructor makes both arrays nchannels long.
            bool status = (location.RowId >= 0 && location.RowId <= 1 &&
                            location.ColId >= 0 && location.ColId < this.TopChannels.Length);
            return status;
        }
        private CyPkBVDsiChannel[] m_topChannels;
        private CyPkBVDsiChannel[] m_bottomChannels;
        private CyPkBVLog m_log;
    }
}
