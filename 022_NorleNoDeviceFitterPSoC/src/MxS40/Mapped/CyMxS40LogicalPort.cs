/*
 * Specializes the logical port for MxS40. Both design constructors request spanning and a
 * non-contiguous layout, and the overrides supply the MxS40 IO cell type and the rules for reading
 * per-pin settings. Pin properties arrive as comma-separated strings: ParsePinPropList turns them
 * into integers and writes back a binary form, GetPinMode folds mode characters into PortMode
 * flags, and GetVTrip and ParseInputSyncModes map numeric codes to enums. FixupPortModeForPlacer
 * works the other way, rewriting pin_mode with one character per pin taken from each pin's mode.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [Guid("79004639-4324-4541-B2AE-416B855D0DFD")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    class CyMxS40LogicalPort : CyPkLogicalPort
    {
        #region Construction

        public CyMxS40LogicalPort(DralaLix d, CyName nm, int width)
            : base(d, nm, width)
        {
            // These are set after the base constructor runs, so they override whatever the base
            // set; the archiver constructor does not set them.
            m_spanningRequested = true;
            m_layoutMode = LayoutMode.NONCONTIGUOUS;
        }

        public CyMxS40LogicalPort(DralaLix d, CyName nm, int width, CySignalType portType) : 
            base(d, nm, width, portType)
        {
            m_spanningRequested = true;
            m_layoutMode = LayoutMode.NONCONTIGUOUS;
        }

        protected CyMxS40LogicalPort(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion 

        #region Overrides

        /// <summary>
        /// Each pin of this port gets a CyMxS40IOCell that refers back to this port.
        /// </summary>
        protected override CyPkIOCell CreateIOCell(DralaLix d, CyName ioName)
        {
            return new CyMxS40IOCell(d, ioName, this);
        }
        protected override string HotSwapNeededParamName
        {
            get { return "hotswap_needed"; }
        }

        /// <summary>
        /// Returns one int per entry; if ParseCSV yields null, the array stays all zeros and the
        /// property is not touched. Example with bitsPerEntry 2: entries "1" and "3" give {1,3} and
        /// the binary string "01_11", which is stored on the property named propName.
        /// </summary>
        protected override int[] ParsePinPropList(string propName, int bitsPerEntry, int numEntries)
        {
            // Get the configured values from the API/schematic as strings.
            string[] pinProp = ParseCSV(propName, numEntries);

            // Parse the string values into ints.
            int[] intProp = new int[numEntries];

            // Store the binary form of the property value in this
            // array so that we can write it into the HDL.
            string[] binPropEntries = new string[numEntries];

            if (pinProp != null)
            {
                for (int i = 0; i < pinProp.Length; i++)
                {
                    // int.Parse throws on a non-numeric entry; PadLeft only widens, so a value
                    // that needs more than bitsPerEntry bits keeps its full length.
                    int val = int.Parse(pinProp[i]);
                    intProp[i] = val;
                    binPropEntries[i] = Convert.ToString(val, 2).PadLeft(bitsPerEntry, '0');
                }

                // Join all the binary representations of the port pin
                // properties into a single string and then write that
                // string into a name object.
                string allPinsBin = string.Join("_", binPropEntries);
                // The binary string is stored as a name object on the property whose name is
                // propName.
                CyName binaryParamValue = Design.NameMgr.FindName(propName); 
                CyProp p = GetProp(binaryParamValue);
                CyName prvName =  Design.NameMgr.FindName(allPinsBin);
                p.SetValue(prvName);
            }

            return intProp;
        }


        /// <summary>
        /// Codes 0 to 2 map one to one; 3 and any other value, negatives included, fall to EITHER.
        /// </summary>
        protected override CyPkIOCell.VTripSetting GetVTrip(int vtrip)
        {
            switch (vtrip)
            {
                case 0:
                    return CyPkIOCell.VTripSetting.CMOS;
                case 1:
                    return CyPkIOCell.VTripSetting.LVTTL;
                case 2:
                    return CyPkIOCell.VTripSetting.AUTO;
                case 3:
                default:
                    return CyPkIOCell.VTripSetting.EITHER;
            }
        }
        /// <summary>
        /// paramVal holds one comma-separated field per pin, each a string of mode characters whose
        /// flags are OR-ed together. A null or empty value, or a pin index past the last field,
        /// yields NONE. For "IO,B" and pin 0, the flags ParsePortModeChar returns for 'I' and 'O'
        /// are combined.
        /// </summary>
        protected override CyPkLogicalPort.PortMode GetPinMode(string paramVal, int pin)
        {
            CyPkLogicalPort.PortMode retVal = CyPkLogicalPort.PortMode.NONE;

            if (!String.IsNullOrEmpty(paramVal))
            {
                string[] paramPinValues = paramVal.Split(',');

                if (pin < paramPinValues.Length)
                {
                    String pinModes = paramPinValues[pin];
                    for (int i = 0; i < pinModes.Length; i++)
                    {
                        retVal = retVal | CyPkLogicalPort.ParsePortModeChar(pinModes[i]);
                    }
                }
            }
            return retVal;

        }


        /// <summary>
        /// Reads input_sync for Width entries, and a null result becomes an empty array. Codes "0",
        /// "1" and "2" map to NONE, SINGLE and DOUBLE; any other string leaves that element at the
        /// enum's default value.
        /// </summary>
        protected override CyPkIOCell.InSyncModeSetting[] ParseInputSyncModes()
        {
            // Get the configured values from the API/schematic as strings.
            string[] pinProp = ParseCSV("input_sync", Width) ?? new string[0];
            CyPkIOCell.InSyncModeSetting[] islm = new CyPkIOCell.InSyncModeSetting[pinProp.Length];

            // Parse the string values into ints.
            for (int i = 0; i < pinProp.Length; i++)
            {
                switch (pinProp[i])
                {
                    case "0":
                        islm[i] = CyPkIOCell.InSyncModeSetting.NONE;
                        break;
                    case "1":
                        islm[i] = CyPkIOCell.InSyncModeSetting.SINGLE;
                        break;
                    case "2":
                        islm[i] = CyPkIOCell.InSyncModeSetting.DOUBLE;
                        break;
                }
            }

            return islm;
        }


        /// <summary>
        /// Rebuilds pin_mode as a string of Width characters, one per pin in index order. The
        /// checks test for any shared bit rather than an exact match, and they run in priority
        /// order: bidirectional or inout first, then input, then output, with 'A' when none of
        /// these applies.
        /// </summary>
        protected override void FixupPortModeForPlacer()
        {
            CyName p = Design.NameMgr.FindName("pin_mode");
            CyProp pinmode = GetProp(p);
            char[] pinVals = new char[Width];

            for (int i = 0; i < Width; ++i)
            {
                // Pins is indexed for every position up to Width, so it must hold at least Width
                // entries.
                CyPkLogicalPort.PortMode mode = Pins[i].PinMode;
                if ((mode & PortMode.BIDIRECTIONAL) != 0 || (mode & PortMode.INOUT) != 0)
                {
                    pinVals[i] = 'B';
                }
                else if ((mode & PortMode.INPUT) != 0)
                {
                    pinVals[i] = 'I';
                }
                else if ((mode & PortMode.OUTPUT) != 0)
                {
                    pinVals[i] = 'O';
                }
                else
                {
                    pinVals[i] = 'A';
                }
            }
            // The joined characters become a name object that replaces the value of the pin_mode
            // property.
            CyName newVal = Design.NameMgr.FindName(string.Join(string.Empty, pinVals));
            pinmode.SetValue(newVal);
        }
        #endregion

    }
}
