/*
 * Reads the 4-bit HSIOM select for every pin out of a configuration section into a per-port table.
 * It then compares each entry with the select value the chip model derives for that pin and logs
 * each mismatch. ProcessBitstream must run before VerifyHSIomatrix, which indexes the table by
 * each port's position in chip.Ports. Each ProcessBitstream call appends a full set of rows, and
 * verification reads only the first set.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.BitStreamVerifier
{
    using System.Collections.Generic;

    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Common.Db.DeviceDb.Catalog;
    using NorleNo.Common.ProjMgmt.DWR;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
    using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
    using NorleNo.Device.FitterPSoC.M0S8.Arch;
    
    class CyM0S8BVHSIOMatrix
    {
        private readonly CyM0S8Chip Chip;
        private readonly int NumPorts;
        private readonly int PinsPerPort;
        /// <summary>
        /// Row p holds port p's select values, one byte per pin in pin order; the list is empty
        /// until ProcessBitstream fills it.
        /// </summary>
        private List<List<byte>> m_pinselect_per_port;

        // returns list(per-port) of list(per pin) of pinselect values
        public List<List<byte>> GetPinSelects
        {
            get { return m_pinselect_per_port; }
        }

        public CyM0S8BVHSIOMatrix(CyM0S8Chip chip)
        {
            PinsPerPort = chip.Params.NumIoBoxesPerPort;
            NumPorts = chip.Params.NumPorts;
            Chip = chip;

            m_pinselect_per_port = new List<List<byte>>();
        }

        /// <summary>
        /// Each word holds two pins and each port takes four words, with even pins in bits 0–3 and
        /// odd pins in bits 4–7. Example: port 1, pin 5 reads word 1*4+5/2 = 6, shifts right by 4
        /// because the pin is odd, and keeps the low nibble.
        /// </summary>
        static protected CyM0S8HsiomSel GetIOConfigBits(CyConfigBitsSection sec, int portid, int pinid)
        {
            int hsiompt = (portid * 4) + (pinid / 2);
            uint val = sec.GetWord(hsiompt);
            val = val >> ((pinid & 1) > 0 ? 4 : 0);
            return (CyM0S8HsiomSel)(val & 0xF);     
        }

        public CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            // fill pinselects values
            for (int p = 0; p < NumPorts; p++)
            {
                List<byte> vals = new List<byte>();
                for (int i = 0; i < PinsPerPort; i++)
                {
                    CyM0S8HsiomSel pinselect = GetIOConfigBits(section, p, i);
                    vals.Add((byte)pinselect);
                }
                m_pinselect_per_port.Add(vals);
            }
            return CyErr.Ok;
        }

        public CyErr VerifyHSIomatrix(CyM0S8Chip chip, CyPkBVLog Log)
        {
            CyErr err = CyErr.Ok;

            int port_index = -1;
            
            // The pin model comes from the stored chip's database, while the ports walked below
            // come from the chip argument.
            CyDWRMgr dwrMgr = (Chip.DB as CyPkDB).DWRMgr;
            CyPkPinModel pinModel = dwrMgr.GetResourceModel<CyPkPinModel>(CyResourceType.PINS);

            foreach (CyPkIOPort ioPort in chip.Ports)
            {
                // The table row is chosen by the port's position in chip.Ports, but the pad is
                // looked up by the port's own PortId.
                port_index++;
                for (int pin_number = 0; pin_number < PinsPerPort; pin_number++)
                {
                    CyPkIOBox box = ioPort.GetIo(pin_number);
                    CyPad pad = pinModel.GetPadFromPackageOrFitter(ioPort.Location.PortId, pin_number);
                    CyRsltOrErr<CyM0S8HsiomSel> SelectValResult =  chip.GetPortSelectVal(box, pad);

                    // A failed result counts as a mismatch, and the short-circuit keeps Value from
                    // being read in that case.
                    if (SelectValResult.IsNotOk || (byte)SelectValResult.Value != m_pinselect_per_port[port_index][pin_number])
                    {
                        string err1 = string.Format(CyPkBVResource.PortSelectValueMismatch, port_index, pin_number);
                        Log.WriteError(err1);
                    }
                }
            }

            // Mismatches go only to Log; err is never changed, so callers get Ok.
            return err;
        }
    }
}
