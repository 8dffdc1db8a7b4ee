#region File_Header

//
//  NorleNo.Device.FitterPSoC.Common.Mapped.CyPkFFBCell.cs
//  PSoCDevice
//      FitterPSoC
//          Common
//              Mapped
//
//  A class used for packed cell to imitate data cell(tentative)
//
#endregion File_Header

using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitLib.Tools;

using NorleNo.Common.ProjMgmt.DWR;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    // Galdenia specific GUID
    [global::System.Runtime.InteropServices.Guid("426D4774-5ABE-483d-AC91-38516A476F10")]
    [CySerializable(), CyTypeMapper]
    internal class CyPkFFBCell: CyPkCell, ICyPhysicalBitstreamGenerator
    {
        /// <summary>
        /// Construct a new CyPkFFBCell
        /// </summary>
        /// <param name="design">The design it will live in.</param>
        /// <param name="cDef">The CompDef for this cell.</param>
        /// <param name="name">The name of this cell.</param>
        protected CyPkFFBCell(DralaLix design, CyCompDef cDef, CyName name)
            : base(design, cDef, name)
        {

        }

        /// <summary>
        /// This supports deserialization. User should never call this method.
        /// </summary>
        /// <param name="ar"></param>
        protected CyPkFFBCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Get FFB type
        /// </summary>
        public CyPkFFBLocation.FFBType FFBType
        {
            // For an abuf cell this is the FFBType.Abuf that CyPkCompDefAbufCell's constructor
            // passes to its base.
            get
            {
                CyPkFFBCompDef thisCompDef = CompDef as CyPkFFBCompDef;
                return thisCompDef.FFBType;
            }
        }

        /// <summary>
        /// Parse internal mf registers specified in cy_registers property 
        /// </summary>
        /// <returns>parsed register list</returns>
        /// <remarks>
        /// We don't validate the value is byte, 
        /// because we use integer type to be more general, so users can clear 
        /// partial value in a register. For example, 0xffff00ff.
        /// </remarks>
        private CyDictionary<string, int> ParseRegisterProp()
        {
            // Stays empty when the cell has no cy_registers property, and ApplyRegisterProp then
            // skips all lookups because Count is 0.
            CyDictionary<string, int> regDict = new CyDictionary<string, int>();

            // parse cy_register
            CyName propName = Design.NameMgr.FindName("cy_registers");
            CyProp propReg = GetProp(propName);
            if (propReg != null)
            {
                // The outer catch covers reading or splitting the property as a whole; entries
                // parsed before such a failure stay in regDict and are still returned.
                try
                {
                    string strProp = propReg.GetAs<CyName>().Value;
                    // Entries are comma separated and empty ones are dropped, so a trailing or
                    // doubled comma is ignored. Example: CFG0=0x1F,CFG1=ff yields CFG0 -> 31 and
                    // CFG1 -> 255.
                    string[] split = strProp.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < split.Length; i++)
                    {
                        string[] kvSplit = split[i].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        // Only an exact name=value pair is accepted; A= splits into one part and
                        // A=1=2 into three, so both are reported as a format error.
                        if (kvSplit.Length == 2)
                        {
                            try
                            {
                                // The 0x prefix is stripped in any letter case because
                                // NumberStyles.HexNumber does not accept it; a value without the
                                // prefix is read as hex too.
                                if (kvSplit[1].StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                                    kvSplit[1] = kvSplit[1].Substring(2);
                                // Eight hex digits fill the int, so 0xffff00ff parses to -65281
                                // with its bit pattern kept; nine or more digits, or a non-hex
                                // character, throw and go to the catch below.
                                regDict[kvSplit[0]] = int.Parse(kvSplit[1], System.Globalization.NumberStyles.HexNumber);
                            }
                            catch (Exception )
                            {
                                // A bad value is reported with its raw text, the register name and
                                // this cell's name, and parsing goes on with the next entry.
                                CyApp thisApp = CyApp.GetCurrentApp();
                                pmp.InvalidRegisterValue(CyFitter.DsFitMsgMgr,
                                    thisApp.ExecutableName, kvSplit[1], kvSplit[0], Name);
                            }
                        }
                        else
                        {
                            // The whole malformed entry text is passed on for the message, and
                            // parsing continues.
                            CyApp thisApp = CyApp.GetCurrentApp();
                            pmp.InvalidRegisterFormat(CyFitter.DsFitMsgMgr,
                                thisApp.ExecutableName, split[i], Name);
                        }
                    }
                }
                catch (Exception )
                {
                    // Here the text of the whole property is reported instead of a single entry.
                    CyApp thisApp = CyApp.GetCurrentApp();
                    pmp.InvalidRegisterSetting(CyFitter.DsFitMsgMgr,
                        thisApp.ExecutableName, propReg.ToString(), Name);
                }
            }
            return regDict;
        }

        /// <summary>
        /// Builds a config bits section that spans all registers of a block
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        private CyConfigBitsSection BuildSectionFromBlock(CyBlockInst block)
        {
            CyConfigBitsSection section = null;
            if (block != null)
            {
                // These start values make the first register set both minAddr and maxAddr.
                uint minAddr = uint.MaxValue;
                uint maxAddr = 0;
                uint maxSize = 0;
                CyBlockElement minElem = null;

                foreach (CyRegister reg in block.Registers)
                {
                    // Strict less-than keeps the first of several registers at the lowest address
                    // as the section's start element.
                    if (reg.Address < minAddr)
                    {
                        minAddr = reg.Address;
                        minElem = reg;
                    }
                    // Greater-or-equal lets the last register at the highest address decide
                    // maxSize.
                    if (reg.Address >= maxAddr)
                    {
                        maxAddr = reg.Address;
                        maxSize = reg.Size;
                    }
                }

                // The length runs from the lowest register through the end of the highest one:
                // registers at 0x100 with size 1 and at 0x104 with size 4 give 0x104 - 0x100 + 4 =
                // 8 eight-bit words.
                section = new CyConfigBitsSection(block.Name, minElem, CyDevSection.UninitializedRam,
                                ConfigBitsWordSize.Word8Bits, (int)(maxAddr - minAddr + maxSize), Carrier);
            }

            // Null when no block was given.
            return section;
        }

        /// <summary>
        /// Append internal register values for special component
        /// </summary>
        /// <param name="bitstream">target cell's bitstream</param>
        protected void ApplyRegisterProp(CyConfigBits bitstream)
        {
            // so far, component other than ifree cell can't have internal register
            // Component that have internal regsiter must implement ICyPkCgCell
            if (this is ICyPkCgCell)
            {
                // Only ICyPkCgCell cells are parsed, since the lookup below searches the blocks
                // named by their RDLNames.
                CyDictionary<string, int> regDict = ParseRegisterProp();

                if (regDict.Count > 0)
                {
                    CyPkChip chip = Carrier.Chip as CyPkChip;
                    CyBlockRegMap regDef = chip.Params.Device.RegisterMap;
                    foreach (string regName in regDict.Keys)
                    {
                        bool found = false;
                        // Block names are tried in RDLNames order and the first block that holds
                        // the register wins; for an abuf cell these are its ANAIF_CFG, ANAIF_RT
                        // and MFGCFG_ANAIF blocks for its BlkId.
                        foreach (string searchName in ((ICyPkCgCell)this).RDLNames)
                        {
                            // Search for register in parser block
                            CyBlockInst inst = regDef.GetElementByFullName(searchName) as CyBlockInst;
                            if (inst != null)
                            {
                                // search for register with full name first
                                CyRegister reg = inst.GetRegisterByName(regName);
                                // Falls back to the name prefixed with the last
                                // underscore-separated part of the block name: in block
                                // ANAIF_CFG_OPAMP0, register CR is looked up as OPAMP0_CR.
                                if (reg == null)
                                {
                                    // register not found, search a register with a shorter name
                                    string shortName = searchName.Substring(searchName.LastIndexOf("_") + 1) + "_";
                                    reg = inst.GetRegisterByName(shortName + regName);
                                }
                                if (reg != null)
                                {
                                    // Look for an existing section with the same name
                                    CyConfigBitsSection section = bitstream.GetSectionByName(searchName);

                                    // A section already made for this block name, by an earlier
                                    // register or by GenerateBitstream, is reused, so all
                                    // registers of one block land in one section spanning the
                                    // whole block.
                                    if (section == null)
                                    {
                                        section = BuildSectionFromBlock(inst);
                                        if (section != null)
                                        {
                                            bitstream.Append(section);
                                        }
                                    }

                                    // Make sure we could find or create a valid section
                                    if (section != null)
                                    {
                                        // add register
                                        uint offset = reg.Address - inst.Address;

                                        // The value is written least significant byte first at the
                                        // register's offset from the block: a 16-bit register at
                                        // block address + 2 with value 0x1234 gets 0x34 at word 2
                                        // and 0x12 at word 3. Bits of the int above the register
                                        // width are dropped.
                                        int nRegBytes = (int)reg.BitWidth / 8;
                                        for (int i = 0; i < nRegBytes; ++i)
                                        {
                                            section.SetWord((int)(offset + i), (uint)((regDict[regName] >> (i * 8)) & 0xFF));
                                        }
                                        found = true;
                                        // Stops after the first block that took the register, so
                                        // the same name in a later RDL block is left untouched.
                                        break;
                                    }
                                }
                            }
                        }
                        // Reported once for each register name that matched no block with a usable
                        // section.
                        if (!found)
                        {
                            // Warning, not found
                            CyApp thisApp = CyApp.GetCurrentApp();
                            pmp.RegisterNotFound(CyFitter.DsFitMsgMgr,
                                thisApp.ExecutableName, regName, Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Generate the bitstream -- virtual
        /// </summary>
        /// <returns></returns>
        public virtual CyConfigBits GenerateBitstream()
        {
            // A cell that does not override this yields an empty bitstream, so its physical
            // bitstream holds only what cy_registers adds.
            return new CyConfigBits();
        }


        /// <summary>
        /// Generate the mapped bitstream
        /// </summary>
        /// <returns></returns>
        public virtual CyConfigBits GeneratePhysicalBitstream()
        {
            CyPkChip chip = Carrier.Chip as CyPkChip;
            CyBlockRegMap regDef = chip.Params.Device.RegisterMap;
            CyConfigBits phyBitstream = new CyConfigBits();
            // Sections from the virtual GenerateBitstream are moved into sections that span whole
            // register-map blocks, matched by section name.
            CyConfigBits bitstream = GenerateBitstream();
            for (int i = 0; i < bitstream.Count; ++i)
            {
                CyConfigBitsSection section = bitstream.GetSectionAt(i);
                CyBlockInst block = regDef.GetElementByFullName(section.Name) as CyBlockInst;
                CyRegister reg = (CyRegister)section.StartElement;

                // Without a register start element, the register is searched by define address:
                // for define address X_Y_CR0 the tries are CR0 and then Y_CR0.
                if (reg == null)
                {
                    int index = section.StartElement.DefineAddress.LastIndexOf('_');
                    string shortName = section.StartElement.DefineAddress.Substring(index + 1);
                    reg = (CyRegister)regDef.GetElementByDefineAddress(shortName);

                    if (reg == null)
                    {
                        index = section.StartElement.DefineAddress.LastIndexOf('_', index - 1); // use the last index a valid candidate
                        shortName = section.StartElement.DefineAddress.Substring(index + 1);
                        reg = (CyRegister)regDef.GetElementByDefineAddress(shortName);
                    }
                }

                // Source sections with the same name share one physical section, so several
                // logical sections of one block are merged.
                CyConfigBitsSection phySection = phyBitstream.GetSectionByName(section.Name);

                if (phySection == null)
                {
                    phySection = BuildSectionFromBlock(block);
                    phyBitstream.Append(phySection);
                }

                if (phySection != null)
                {
                    // The physical section starts at the block's lowest register; if that element
                    // is not a register, the same two short-name tries run against the block.
                    CyRegister phyReg = phySection.StartElement as CyRegister;
                    if (phyReg == null)
                    {
                        int index = phySection.StartElement.DefineAddress.LastIndexOf('_');
                        string shortName = phySection.StartElement.DefineAddress.Substring(index + 1);
                        phyReg = block.GetRegisterByName(shortName);

                        if (phyReg == null)
                        {
                            index = phySection.StartElement.DefineAddress.LastIndexOf('_', index - 1);
                            shortName = phySection.StartElement.DefineAddress.Substring(index + 1);
                            phyReg = block.GetRegisterByName(shortName);
                        }
                    }

                    // Words are copied from the source register's offset relative to the physical
                    // start, or to the block address if no start register was found: source at
                    // 0x1008 and start at 0x1000 put the first word at index 8 and the rest after
                    // it.
                    int addr = ((phyReg == null) ? ((int)reg.Address - (int)block.Address) : ((int)reg.Address - (int)phyReg.Address));
                    for (int j = 0; j < section.NumWords; j++)
                    {
                        phySection.SetWord(addr++, section.GetWord(j));
                    }
                }
            }

            // Applied after all copies, so cy_registers bytes overwrite whatever GenerateBitstream
            // put at the same place.
            ApplyRegisterProp(phyBitstream);

            // Sections come in the order their blocks were first met, followed by any blocks that
            // only cy_registers touched.
            return phyBitstream;
        }
    }
}
