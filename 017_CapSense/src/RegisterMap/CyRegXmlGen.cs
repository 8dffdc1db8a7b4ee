/*
 * Converts the in-memory register tree into XML register-map objects. GetXmlRegItem copies an
 * item's common fields. For a plain register it then adds bit fields and a parameter id; for
 * arrays and groups it recurses through the child items. SaveToXml builds fresh RAM and flash
 * trees, applies the resource database to them and serializes both into one RegMap. LoadFromXml
 * only deserializes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XmlRegMap = CapSense.RegisterMap.XML;

namespace CapSense.RegisterMap
{
    public static class CyRegXmlGen
    {
        #region XML generation

        public static XmlRegMap.RegItem GetXmlRegItem(CyRegItem regItem)
        {
            XmlRegMap.RegItem xmlReg = new XmlRegMap.RegItem();
            xmlReg.Name = regItem.Name;
            xmlReg.Description = regItem.Description;
            xmlReg.Type = GetXmlRegType(regItem.RegType);
            xmlReg.Offset = regItem.Address;
            xmlReg.Size = regItem.Size;
            xmlReg.ApiType = regItem.ApiType;
            xmlReg.FieldName = regItem.FieldName;
            xmlReg.Access = GetXmlRegAccess(regItem.HostAccess);
            xmlReg.ReInitRequired = regItem.ReInitRequired;
            if (regItem.RegType == CyERegType.Register)
            {
                CyRegister reg = regItem as CyRegister;
                if (reg != null && reg.BitFieldList != null)
                {
                    List<XmlRegMap.RegField> fieldList = new List<XmlRegMap.RegField>();
                    foreach (CyRegBitField field in reg.BitFieldList)
                    {
                        XmlRegMap.RegField fldItem = GetXmlRegField(field);
                        fieldList.Add(fldItem);
                    }
                    xmlReg.RegFields = fieldList.ToArray();
                }
                // ParamID is written as eight upper-case hex digits. For example, an id of 0x1A2B
                // becomes 0x00001A2B.
                xmlReg.ParamID = string.Format("0x{0:X8}", CyRegParamID.GetParamID(reg));
                // Following the XmlSerializer Specified convention, these flags decide whether
                // Access and ReInitRequired are emitted. Access is emitted only for RAM registers,
                // and ReInitRequired only for writable flash registers.
                xmlReg.AccessSpecified = (reg.Location == CyERegLocation.Ram);
                xmlReg.ReInitRequiredSpecified = (reg.Location == CyERegLocation.Flash && reg.HostAccess == CyEAccess.RW);
            }
            else
            {
                List<XmlRegMap.RegItem> regItems = new List<XmlRegMap.RegItem>();
                // Arrays and groups recurse through each child in order, and both optional
                // attributes are suppressed for them.
                foreach (CyRegItem childItem in regItem.GetChildItems())
                {
                    XmlRegMap.RegItem regItemXmlChild = GetXmlRegItem(childItem);
                    regItems.Add(regItemXmlChild);
                }
                xmlReg.RegItems = regItems.ToArray();
                xmlReg.AccessSpecified = false;
                xmlReg.ReInitRequiredSpecified = false;
            }

            return xmlReg;
        }

        public static XmlRegMap.RegField GetXmlRegField(CyRegBitField regField)
        {
            XmlRegMap.RegField field = new XmlRegMap.RegField()
            {
                Name = regField.Name,
                Description = regField.Description,
                BitOffset = regField.StartBit,
                BitWidth = regField.BitCount
            };
            return field;
        }

        private static XmlRegMap.RegType GetXmlRegType(CyERegType type)
        {
            switch (type)
            {
                case CyERegType.Register:
                    return XmlRegMap.RegType.Register;
                case CyERegType.RegArray:
                    return XmlRegMap.RegType.RegArray;
                case CyERegType.RegGroup:
                    return XmlRegMap.RegType.RegGroup;
                default:
                    // A type outside the three known kinds aborts the whole conversion with
                    // ArgumentException.
                    throw new ArgumentException("Unhandled register type", "type");
            }
        }

        private static XmlRegMap.RegAccess GetXmlRegAccess(CyEAccess access)
        {
            switch (access)
            {
                // NA falls through to RO, so the XML never holds a no-access value. Any other mode
                // throws ArgumentException.
                case CyEAccess.NA:
                case CyEAccess.RO:
                    return XmlRegMap.RegAccess.RO;
                    
                case CyEAccess.RW:
                    return XmlRegMap.RegAccess.RW;
                default:
                    throw new ArgumentException("Unhandled register access mode", "mode");
            }
        }
        #endregion XML generation

        #region XML Parsing
        public static string SaveToXml(CyParameters parameters)
        {
            CyRegRam regRam = new CyRegRam(parameters);
            CyRegFlash regFlash = new CyRegFlash(parameters);
            // Resource database values are applied before conversion, so the serialized trees
            // carry them.
            parameters.ResourceDb.ApplyToRegRam(regRam);
            parameters.ResourceDb.ApplyToRegFlash(regFlash);

            string xml = CySerializer.Serialize<XmlRegMap.RegMap>(new XmlRegMap.RegMap
                {
                    RegRam = GetXmlRegItem(regRam),
                    RegFlash = GetXmlRegItem(regFlash)
                });
            return xml;
        }

        public static XmlRegMap.RegMap LoadFromXml(string xml, CyParameters parameters)
        {
            // Returns the deserialized map as it is; nothing is applied to the parameters here.
            XmlRegMap.RegMap map = CySerializer.Deserialize<XmlRegMap.RegMap>(xml, true);

            return map;
        }
        #endregion XML Parsing

    }
}
