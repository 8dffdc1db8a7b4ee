/*
 * Decides whether a hardware memory breakpoint should fire by watching masked bits of a byte range
 * for a change to or from a code value. Each byte position has a mask, a code and an initial
 * value; Masks sets the range length, and the other arrays are read at the same positions. On each
 * hit, ShouldBreakpointTrigger reads the range, compares the masked old and new bytes under the
 * BreakOn rule, keeps the new bytes as the old ones and reports through the callback. ResetState
 * goes back to the initial bytes, and WriteXml and ReadXml persist everything except the current
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using NorleNo.Framework;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    [Guid("2AEA06B1-46B5-4235-8283-D0DF6FAD09B5")]
    [CyTypeMapper]
    internal class CyMemoryWatchpointFilter : ICyBreakpointFilter, IXmlSerializable
    {
        #region Private Member Data
        
        /// <summary>
        /// Written into the type start element; ReadXml accepts only this value.
        /// </summary>
        const int XML_VERSION = 1;

        const String XML_TAG_MASK = "mask";
        const String XML_TAG_CODE = "code";
        const String XML_TAG_INIT_DATA = "data";
        const String XML_TAG_ADDRESS = "address";
        const String XML_TAG_BREAK_ON = "break_on";

        private byte[] Masks { get; set; }
        private byte[] Codes { get; set; }
        private byte[] InitialData { get; set; }
        /// <summary>
        /// The bytes seen at the last successful read; it starts as the same array as InitialData.
        /// </summary>
        private byte[] CurrentData { get; set; }
        private UInt64 Address { get; set; }
        private CyAutoDbgSwitchBreakOnState BreakOn { get; set; }
        
        #endregion

        /// <summary>
        /// After the parameterless constructor, Masks stays null until ReadXml runs, and reading
        /// Length before then throws.
        /// </summary>
        private UInt64 Size { get { return (UInt64)Masks.Length; } }

        #region Constructors
        public CyMemoryWatchpointFilter()
        {
        }
        
        public CyMemoryWatchpointFilter(byte[] mask, byte[] code, byte[] initData, UInt64 address, CyAutoDbgSwitchBreakOnState breakOn)
        {
            this.Masks = mask;
            this.Codes = code;
            this.CurrentData = this.InitialData = initData;
            this.Address = address;
            this.BreakOn = breakOn;
        }
        #endregion

        public bool AppliesTo(UInt64 address, byte bit)
        {
            // The bit number picks byte bit/8 and bit bit%8 within it; for bit 11 that is byte 1
            // with test mask 0x08. Because bit is a byte, only the first 32 mask bytes can be
            // addressed.
            return this.Address == address && ((this.Masks[bit / 8] & (1 << (bit % 8))) > 0);
        }

        public void ShouldBreakpointTrigger(ICyDebuggerProvider debuggerProvider,
            ICyBreakpoint bpt, CyBreakpointTriggerCallback cb)
        {

            UInt64 addrUInt64;

            bpt.GetHardwareAddress(out addrUInt64);
            // The hardware address is cut to 32 bits, and the result arrives in the delegate,
            // which is where the callback is invoked.
            debuggerProvider.ReadMemory((UInt32)addrUInt64, Size, delegate(CyErr err, UInt32 address, byte[] data)
            {
                if (err.IsOk)
                {
                    bool shouldTrigger = false;
                    // Stops at the first byte that triggers. For JustOpened with mask 0x0F and
                    // code 0x05, old byte 0x35 masks to 0x05 and new byte 0x3A masks to 0x0A; old
                    // equals the code and new does not, so it triggers.
                    for (UInt64 i = 0; i < Size && !shouldTrigger; i++)
                    {
                        byte oldValue = (byte)(this.Masks[i] & this.CurrentData[i]);
                        byte newValue = (byte)(this.Masks[i] & data[i]);
                        switch (this.BreakOn)
                        {
                            case CyAutoDbgSwitchBreakOnState.ChangeClosed:
                                shouldTrigger = oldValue != newValue && (oldValue == Codes[i] || newValue == Codes[i]);
                                break;
                            case CyAutoDbgSwitchBreakOnState.JustClosed:
                                shouldTrigger = oldValue != Codes[i] && newValue == Codes[i];
                                break;
                            case CyAutoDbgSwitchBreakOnState.JustOpened:
                                shouldTrigger = oldValue == Codes[i] && newValue != Codes[i];
                                break;
                        }
                    }
                    // Updated on every successful read, whether or not it triggers; on a failed
                    // read the old bytes are kept for the next comparison.
                    this.CurrentData = data;
                    cb(bpt, shouldTrigger);
                }
                else
                {
                    cb(bpt, false);
                }
            });
        }

        public string DisplayString
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                for (UInt64 Index = 0; Index < Size; Index++)
                {
                    // When mask and code are equal only the mask is shown, otherwise both; the X
                    // format does not pad, so mask 0x0F prints as 0xF.
                    if (Masks[Index] == Codes[Index])
                    {
                        builder.Append("Mask: 0x").Append(Masks[Index].ToString("X"));
                    }
                    else
                    {
                        builder.Append(@"Mux mask: 0x").Append(Masks[Index].ToString("X"));
                        builder.Append(",").Append(" Mux code: 0x").Append(Codes[Index].ToString("X"));
                    }
                    builder.Append(",").Append(" Break on: ").Append(GetDisplayString(this.BreakOn))
                        .Append(Environment.NewLine);
                }
                // Trim drops the newline after the last byte's line.
                return builder.ToString().Trim();
            }
        }

        public void ResetState()
        {
            // Restores the reference, not a copy; ShouldBreakpointTrigger only replaces
            // CurrentData and never writes into it, so InitialData keeps its values.
            this.CurrentData = this.InitialData;
        }

        static string GetDisplayString(CyAutoDbgSwitchBreakOnState breakOn)
        {
            switch (breakOn)
            {
                case CyAutoDbgSwitchBreakOnState.ChangeClosed:
                    return "Change";
                case CyAutoDbgSwitchBreakOnState.JustClosed:
                    return "Close";
                case CyAutoDbgSwitchBreakOnState.JustOpened:
                    return "Open";
                default:
                    // An unlisted state shows an empty break-on label.
                    return String.Empty;
            }
        }

        #region Private Member Functions
        private IEnumerable<string> ConvertToStrings(byte[] bytes)
        {
            foreach(byte b in bytes)
            {
                // Each byte becomes its decimal text, so 15 becomes "15", which ConvertToBytes
                // parses back.
                yield return Convert.ToString(b);
            }
        }

        private byte[] ConvertToBytes(IEnumerable<string> strings)
        {
            List<byte> bytes = new List<byte>();
            foreach (string s in strings)
            {
                // Throws on text that is not a whole number from 0 to 255.
                bytes.Add(Convert.ToByte(s));
            }
            return bytes.ToArray();
        }
        #endregion

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void WriteXml(XmlWriter writer)
        {
            CyXmlSerializableTools.WriteTypeStartElement(writer, typeof(CyMemoryWatchpointFilter), XML_VERSION);
            writer.WriteAttributeString(XML_TAG_ADDRESS, Address.ToString());
            writer.WriteAttributeString(XML_TAG_BREAK_ON, BreakOn.ToString());
            // The three lists are written in this order, and DeserializeVersion1 reads them back
            // in the same order.
            CyXmlSerializableTools.WriteStringListNoCount(writer, XML_TAG_MASK, ConvertToStrings(Masks));
            CyXmlSerializableTools.WriteStringListNoCount(writer, XML_TAG_CODE, ConvertToStrings(Codes));
            CyXmlSerializableTools.WriteStringListNoCount(writer, XML_TAG_INIT_DATA, ConvertToStrings(InitialData));
            writer.WriteEndElement();
        }

        public void ReadXml(XmlReader reader)
        {
            int version;
            string objName;
            bool found = CyXmlSerializableTools.ReadTypeStartElement(reader, typeof(CyMemoryWatchpointFilter), out objName, out version);
            // If the expected start element is not found, nothing is read and the fields keep
            // their values.
            if (found)
            {
                switch (version)
                {
                    case 1:
                         DeserializeVersion1(reader);
                         break;
                    default:
                        throw new CyXmlIllFormedVersionException(this.GetType().ToString(), version.ToString(), reader.Depth);
                }
                CyXmlSerializableTools.CheckEndElement(reader, objName);
                CyXmlSerializableTools.ReadToContent(reader);
            }
        }

        private void DeserializeVersion1(XmlReader reader)
        {
            // The attributes are read before ReadToContent moves the reader past the start
            // element.
            Address = UInt64.Parse(reader[XML_TAG_ADDRESS]);
            BreakOn = (CyAutoDbgSwitchBreakOnState)Enum.Parse(typeof(CyAutoDbgSwitchBreakOnState), reader[XML_TAG_BREAK_ON]);
            
            CyXmlSerializableTools.ReadToContent(reader);
            List<String> maskStrings = new List<String>(CyXmlSerializableTools.ReadStringListNoCount(reader, XML_TAG_MASK));
            Masks = ConvertToBytes(maskStrings);
            
            CyXmlSerializableTools.ReadToContent(reader);
            List<String> codeStrings = new List<String>(CyXmlSerializableTools.ReadStringListNoCount(reader, XML_TAG_CODE));
            Codes = ConvertToBytes(codeStrings);
            
            CyXmlSerializableTools.ReadToContent(reader);
            List<String> initDataStrings = new List<String>(CyXmlSerializableTools.ReadStringListNoCount(reader, XML_TAG_INIT_DATA));
            // CurrentData is set to the loaded initial bytes, so a loaded filter starts from its
            // saved starting state.
            CurrentData = InitialData = ConvertToBytes(initDataStrings);
            
            CyXmlSerializableTools.ReadToContent(reader);
        }
    }
}
