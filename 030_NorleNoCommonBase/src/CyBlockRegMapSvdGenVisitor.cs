/*
 * Writes a CMSIS-SVD XML description of a block register map by walking it as a visitor. Run opens
 * the document and hands itself to the map, and the map calls back into the Visit overloads. Those
 * overloads nest the output as device, peripherals, peripheral, register, field and
 * enumeratedValue. Each block's lowest element address is kept in m_blockBaseAddr while that block
 * is visited, so register offsets are written relative to it. The field is reset to 0 afterwards.
 * Non-register elements such as memories are visited after the block's peripheral element is
 * closed, so their own peripheral elements become siblings inside peripherals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// These items are needed to support the Keil U-Vision debug *.ddf that needs to be created for the Arm.c 
    /// </summary>
    public class CyBlockRegMapSvdGenVisitor : ICyBlockRegMapVisitor
    {
        /// <summary>
        /// Invariant culture keeps the hex and decimal text the same whatever the machine locale
        /// is.
        /// </summary>
        private IFormatProvider m_format = CultureInfo.InvariantCulture;
        /// <summary>
        /// Base address of the block being visited. Visit(CyBlockInst) sets it and
        /// Visit(CyRegister) subtracts it to get offsets; outside a block visit it is 0.
        /// </summary>
        private uint m_blockBaseAddr;
        private readonly string DeviceName;
        private readonly string DeviceDesc;

        protected CyBlockRegMap BlockRegMap { get; private set; }
        protected XmlWriter Writer { get; private set; }

        public CyBlockRegMapSvdGenVisitor(CyBlockRegMap map, XmlWriter writer, string deviceName, string deviceDesc)
        {
            BlockRegMap = map;
            Writer = writer;
            DeviceName = deviceName;
            DeviceDesc = deviceDesc;
            m_blockBaseAddr = 0;
        }

        /// <summary>
        /// Call once per writer: the map visit is wrapped between the XML document start and end.
        /// </summary>
        public void Run()
        {
            Writer.WriteStartDocument();
            BlockRegMap.Visit(this);
            Writer.WriteEndDocument();
        }

        /// <summary>
        /// Orders elements by ascending Address; List.Sort is not stable, so elements with equal
        /// addresses may come out in any order.
        /// </summary>
        private int AddressComparer(CyBlockElement a, CyBlockElement b)
        {
            return (a.Address.CompareTo(b.Address));
        }

        public void Visit(CyBlockRegMap blockRegMap)
        {
            Writer.WriteStartElement("device");
            Writer.WriteAttributeString("schemaVersion", "1.0");
            // Binds the xs prefix to the XML Schema instance namespace so the next attribute can
            // use xs:noNamespaceSchemaLocation.
            Writer.WriteAttributeString("xmlns", "xs", null, "http://www.w3.org/2001/XMLSchema-instance");
            Writer.WriteAttributeString("xs", "noNamespaceSchemaLocation", null, "CMSIS-SVD_Schema_1_0.xsd");
            // Hyphens in the device name become underscores, so "A-B" is written as "A_B".
            Writer.WriteElementString("name", Regex.Replace(DeviceName, "-", "_"));
            Writer.WriteElementString("version", "0.1");
            Writer.WriteElementString("description", DeviceDesc);
            Writer.WriteElementString("addressUnitBits", "8");
            Writer.WriteElementString("width", "32");
            Writer.WriteStartElement("peripherals");
            // Sorts a copy, so the map's own block order is left unchanged; only blocks with
            // GenerateInclude set are emitted.
            List<CyBlockInst> sortedBlocks = new List<CyBlockInst>(blockRegMap.Blocks);
            sortedBlocks.Sort(AddressComparer);
            foreach (CyBlockInst block in sortedBlocks)
            {
                if (block.GenerateInclude)
                {
                    block.Visit(this);
                }
            }
            // Closes peripherals and then device, matching the two start elements above.
            Writer.WriteEndElement();
            Writer.WriteEndElement();
        }

        public void Visit(CyBlockInst blockInst)
        {
            List<CyBlockElement> sortedElements = new List<CyBlockElement>(blockInst.Elements);
            sortedElements.Sort(AddressComparer);

            bool hasRegister = false;
            // Starts at uint.MaxValue so the first element always lowers it. If the block has no
            // elements it stays at MaxValue, no peripheral is written, and the field is reset at
            // the end.
            uint currentAddress = uint.MaxValue;
            uint lastAddress = 0;

            foreach (CyBlockElement element in sortedElements)
            {
                if (element.Address < currentAddress)
                {
                    currentAddress = element.Address;
                }

                if (element.Address + element.Size > lastAddress)
                {
                    lastAddress = element.Address + element.Size;
                }

                if (element is CyRegister)
                {
                    hasRegister = true;
                }
            }
            // Example: elements at 0x40004000 and 0x40004010 give a base of 0x40004000, and the
            // second register is later written with offset 0x10.
            m_blockBaseAddr = currentAddress;

            // A peripheral element is opened only if the block has at least one register; blocks
            // holding only memories produce just the memories' own peripherals.
            if (hasRegister)
            {
                Writer.WriteStartElement("peripheral");
                // FullName is preferred, with Name used when FullName is null or empty.
                string name = string.IsNullOrEmpty(blockInst.FullName) ? blockInst.Name : blockInst.FullName;
                Writer.WriteElementString("name", CyBasic.MakeStringValidCCppIdentifier(name));
                Writer.WriteElementString("description", string.IsNullOrEmpty(blockInst.Desc) ? 
                                                                    "No description available" : CyBasic.MakeStringASCIIOnly(blockInst.Desc));
                // Uppercase hex without padding, e.g. 1073758208 becomes 0x40004000.
                Writer.WriteElementString("baseAddress", string.Format(m_format, "0x{0:X}", m_blockBaseAddr));
                Writer.WriteStartElement("addressBlock");
                Writer.WriteElementString("offset", "0");
                // The size comes from the block's Size property, not from the element range
                // scanned above.
                Writer.WriteElementString("size", string.Format(m_format, "0x{0:X}", blockInst.Size));
                Writer.WriteElementString("usage", "registers");
                Writer.WriteEndElement();
                // The registers element is left open for the loop below and is closed, together
                // with the peripheral, once all registers are written.
                Writer.WriteStartElement("registers");
                
            }

            // Dump all the registers first
            foreach (CyBlockElement element in sortedElements)
            {
                var register = element as CyRegister;
                if (register != null && element.GenerateInclude)
                {
                    register.Visit(this);
                }
            }

            if (hasRegister)
            {
                Writer.WriteEndElement();
                Writer.WriteEndElement();
            }

            // then all the non-registers
            foreach (CyBlockElement element in sortedElements)
            {
                if (element.GenerateInclude && !(element is CyRegister))
                {
                    element.Visit(this);
                }
            }

            // Restores 0 so a later visit outside a block does not subtract this block's base.
            m_blockBaseAddr = 0;
        }

        public void Visit(CyRegister register)
        {
            Writer.WriteStartElement("register");
            Writer.WriteElementString("name", CyBasic.MakeStringValidCCppIdentifier(register.Name));
            Writer.WriteElementString("description", string.IsNullOrEmpty(register.Desc) ?
                                                                    "No description available" : CyBasic.MakeStringASCIIOnly(register.Desc));
            // Offset is the absolute register address minus the block base, e.g. 0x40004010 -
            // 0x40004000 gives 0x10.
            Writer.WriteElementString("addressOffset", string.Format(m_format, "0x{0:X}", register.Address - m_blockBaseAddr));
            // Register width in bits, in decimal.
            Writer.WriteElementString("size", register.BitWidth.ToString(m_format));
            // Every register is written as read-write with reset value and mask 0; per-field
            // access is given on the fields.
            Writer.WriteElementString("access", "read-write");
            Writer.WriteElementString("resetValue", "0");
            Writer.WriteElementString("resetMask", "0");

            // The fields element is emitted only when the register has at least one field.
            if (register.FieldCount > 0)
            {
                Writer.WriteStartElement("fields");
                foreach (CyRegField field in register.Fields)
                {
                    field.Visit(this);
                }
                Writer.WriteEndElement();
            }
            Writer.WriteEndElement();
        }

        public void Visit(CyRegField regField)
        {
            Writer.WriteStartElement("field");
            Writer.WriteElementString("name", CyBasic.MakeStringValidCCppIdentifier(regField.Name));
            Writer.WriteElementString("description", string.IsNullOrEmpty(regField.Desc) ?
                                                                    "No description available" : CyBasic.MakeStringASCIIOnly(regField.Desc));
            // lsb is taken from To and msb from From.
            Writer.WriteElementString("lsb", regField.To.ToString(m_format));
            Writer.WriteElementString("msb", regField.From.ToString(m_format));
            // Any access value not listed below keeps this default, the same value the clear and
            // set variants get.
            string accessValue = "writeOnce";
            switch (regField.Access)
            {
                case CyRegisterAccess.R:
                    accessValue = "read-only";
                    break;
                case CyRegisterAccess.W:
                    accessValue = "write-only";
                    break;
                case CyRegisterAccess.RW:
                    accessValue = "read-write";
                    break;
                case CyRegisterAccess.RCLR:
                case CyRegisterAccess.RCLRW:
                case CyRegisterAccess.RWCLR:
                case CyRegisterAccess.RWOCLR:
                case CyRegisterAccess.RWOSET:
                case CyRegisterAccess.RWZCLR:
                    accessValue = "writeOnce";
                    break;
            }
            Writer.WriteElementString("access", accessValue);

            // The enumeratedValues element is emitted only when the field has at least one value.
            if (regField.RegFieldValueCount > 0)
            {
                Writer.WriteStartElement("enumeratedValues");
                foreach (CyRegFieldValue fieldValue in regField.RegFieldValues)
                {
                    fieldValue.Visit(this);
                }
                Writer.WriteEndElement();
            }
            Writer.WriteEndElement();
        }

        public void Visit(CyRegFieldValue regFieldValue)
        {
            Writer.WriteStartElement("enumeratedValue");
            Writer.WriteElementString("name", CyBasic.MakeStringValidCCppIdentifier(regFieldValue.Name));
            Writer.WriteElementString("description", string.IsNullOrEmpty(regFieldValue.Desc) ?
                                                                    "No description available" : CyBasic.MakeStringASCIIOnly(regFieldValue.Desc));
            Writer.WriteElementString("value", regFieldValue.Value.ToString());
            Writer.WriteEndElement();
        }

        /// <summary>
        /// A memory becomes its own peripheral at its absolute address, with an address block of
        /// offset 0 and usage buffer, and no registers.
        /// </summary>
        public void Visit(CyMemory memory)
        {
            Writer.WriteStartElement("peripheral");
            Writer.WriteElementString("name", CyBasic.MakeStringValidCCppIdentifier(memory.FullName));
            Writer.WriteElementString("description", string.IsNullOrEmpty(memory.Desc) ?
                                                                    "No description available" : CyBasic.MakeStringASCIIOnly(memory.Desc));
            Writer.WriteElementString("baseAddress", string.Format(m_format, "0x{0:X}", memory.Address));
            Writer.WriteStartElement("addressBlock");
            Writer.WriteElementString("offset", string.Format(m_format, "0x{0:X}", 0));
            Writer.WriteElementString("size", string.Format(m_format, "0x{0:X}", memory.Size));
            Writer.WriteElementString("usage", "buffer");
            Writer.WriteEndElement();
            Writer.WriteEndElement();
        }
    }
}
