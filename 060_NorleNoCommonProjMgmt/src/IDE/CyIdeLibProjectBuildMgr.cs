// Written from its caller (part 006, cyidevalidate): the check that an IDE project targets the
// device and memory layout it is built for. The IDE project is the XML project file of the ARM IDE
// the generated library is exported to: its Device element names the device, and its IROM and IRAM
// elements (StartAddress, Size) give the flash and SRAM regions.
using System;
using System.Linq;
using System.Xml.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Common.ProjMgmt.IDE
{
    public static class CyIdeLibProjectBuildMgr
    {
        /// <summary>
        /// Checks that the IDE project names the device and gives the flash and SRAM regions
        /// (start address and size) expected for it; the first difference is the error.
        /// </summary>
        public static CyErr ValidateIdeProjectDevice(string ideFileName, ICyDcDevice device,
            uint flsStartAddr, uint flsSize, uint sramStartAddr, uint sramSize)
        {
            if (!System.IO.File.Exists(ideFileName))
            {
                return new CyErr("IDE project {0} does not exist.", ideFileName);
            }
            XDocument doc;
            try
            {
                doc = XDocument.Load(ideFileName);
            }
            catch (System.Xml.XmlException e)
            {
                return new CyErr(e, "IDE project {0} could not be read.", ideFileName);
            }
            XElement devElem = doc.Descendants().FirstOrDefault(e => e.Name.LocalName == "Device");
            string projectDevice = devElem == null ? String.Empty : devElem.Value.Trim();
            if (!String.Equals(projectDevice, device.PartNumber, StringComparison.OrdinalIgnoreCase))
            {
                return new CyErr("IDE project {0} targets device '{1}', not {2}.", ideFileName, projectDevice, device.PartNumber);
            }
            CyErr err = ValidateMemory(doc, ideFileName, "IROM", "Flash", flsStartAddr, flsSize);
            return err.IsOk ? ValidateMemory(doc, ideFileName, "IRAM", "SRAM", sramStartAddr, sramSize) : err;
        }

        static CyErr ValidateMemory(XDocument doc, string ideFileName, string element, string memory, uint startAddr, uint size)
        {
            XElement mem = doc.Descendants().FirstOrDefault(e => e.Name.LocalName == element
                && e.Elements().Any(c => c.Name.LocalName == "StartAddress") && e.Elements().Any(c => c.Name.LocalName == "Size"));
            uint projectStart, projectSize;
            if (mem == null
                || !CyBasic.ParseUnsignedIntegerStrict(mem.Elements().First(c => c.Name.LocalName == "StartAddress").Value.Trim(), out projectStart)
                || !CyBasic.ParseUnsignedIntegerStrict(mem.Elements().First(c => c.Name.LocalName == "Size").Value.Trim(), out projectSize))
            {
                return new CyErr("IDE project {0} gives no {1} region ({2}).", ideFileName, memory, element);
            }
            if (projectStart != startAddr || projectSize != size)
            {
                return new CyErr("IDE project {0}: {1} is at 0x{2:X8} size 0x{3:X}, expected 0x{4:X8} size 0x{5:X}.",
                    ideFileName, memory, projectStart, projectSize, startAddr, size);
            }
            return CyErr.Ok;
        }
    }
}
