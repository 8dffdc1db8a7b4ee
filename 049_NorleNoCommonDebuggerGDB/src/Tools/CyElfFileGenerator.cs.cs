/*
 * Builds a minimal 32-bit ELF file in memory and writes it out: one file header, one loadable
 * program segment, and any number of sections, with a string table of section names. The
 * constructor adds the null section at index 0 and the string-table section at index 1. SetHeader
 * fixes the byte order and header fields, SetProgramData supplies the segment, and SetSectionData
 * appends more sections. WriteElfFile fills in sizes and file offsets, then writes the header,
 * program header, section headers, program bytes and section bytes, in that order. SetHeader and
 * SetProgramData must both be called before WriteElfFile, because it writes into the header and
 * program header they create.
 */
using System.Collections.Generic;
using System;
using System.IO;
using NorleNo.Common.Transport;

namespace NorleNo.Common.Debugger.GDB.Tools
{
    public class CyElfFileGenerator
    {
        /// <summary>
        /// Byte order used by every SetData call; when SetHeader changes it, section headers that
        /// were already built are re-encoded.
        /// </summary>
        private GarbeRiaEncoding m_endian;
        private byte[] m_header;
        private byte[] m_programHeader;
        /// <summary>
        /// Parallel lists: section header i describes section data i, and index 1 is the string
        /// table, whose data WriteElfFile rebuilds.
        /// </summary>
        private List<byte[]> m_sectionHeaders;
        private byte[] m_program;
        private List<byte[]> m_sections;
        /// <summary>
        /// Section names, each followed by a NUL; a section's name field holds this string's length
        /// just before its name is appended, so after the constructor ("\0.strtab\0", 9 chars) the
        /// next section's name offset is 9.
        /// </summary>
        private string m_strTable;

        /// <summary>
        /// Sizes fixed by the ELF32 format: a 52-byte file header, a 40-byte section header and a
        /// 32-byte program header.
        /// </summary>
        const int HEADER_SIZE = 52;
        const int SECTION_HEADER_SIZE = 40;
        const int PROGRAM_HEADER_SIZE = 32;
        /// <summary>
        /// Also written at header offset 50 as the section-name string-table index, and at offset
        /// 44, where the value 1 counts the single program header.
        /// </summary>
        const int STRING_TABLE_INDEX = 1;
        const ushort ADDRESS_SIZE_32BIT = 2;
        const uint ELF_FILE_VERSION = 1;


        public CyElfFileGenerator()
        {
            m_header        = null;
            m_strTable      = String.Empty;
            m_sectionHeaders = new List<byte[]>();
            m_sections      = new List<byte[]>();
            // Index 0 is the all-zero null section that ELF requires; its empty name still adds
            // one NUL, so ".strtab" gets name offset 1.
            SetSectionData(new byte[0], String.Empty, 0, 0, 0, 0, 0, 0);
            // Type 3 is the string-table type, with alignment 1; its size and bytes stay empty
            // until WriteElfFile fills them.
            SetSectionData(new byte[0], ".strtab", 3, 0, 0, 0, 0, 1);
        }

        public void SetHeader(GarbeRiaEncoding endian, ushort machine, uint flags, uint entry)
        {
            // The section headers made before (the constructor's null and string-table headers) were
            // encoded in the default little-endian order: their words are turned to the new order.
            if (endian != m_endian)
            {
                foreach (byte[] sectionHeader in m_sectionHeaders)
                {
                    for (int i = 0; i < sectionHeader.Length; i += 4)
                    {
                        // Every section header field is a 4-byte word, so reversing each word in
                        // place switches its byte order.
                        Array.Reverse(sectionHeader, i, 4);
                    }
                }
            }
            m_endian = endian;
            // The EI_DATA identification byte: 1 marks little-endian, 2 big-endian.
            byte data = (byte)(m_endian == GarbeRiaEncoding.LittleEndian ? 1 : 2);

            byte[] header = 
            { 
                0x7f, 0x45, 0x4c, 0x46, // Magic Number
                0x01, // 32 Bit
                0x00, // Initialized after endian switch
                0x01, // Elf File Version (1)
                0x00, // Target ABI (Not used)
                0x00, // ABI Version (Not Used)
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 // Unused Space
            };
            header[5] = data;
            
            // SetHeader must run before SetProgramData and SetSectionData, because SetData encodes
            // with m_endian.
            m_header = new byte[HEADER_SIZE];
            Array.Copy(header, m_header, header.Length); 
            // ELF32 header offsets: type at 16 (2 is the executable type), machine 18, version 20,
            // entry 24, program-header offset 28 (52, right after this header), section-header
            // offset 32 (84, after the single program header), flags 36, then sizes and counts at
            // 40 to 50.
            SetData(ADDRESS_SIZE_32BIT, m_header, 16);
            SetData(machine, m_header, 18);
            SetData(ELF_FILE_VERSION, m_header, 20);
            SetData(entry, m_header, 24);
            SetData((uint)HEADER_SIZE, m_header, 28);
            SetData((uint)HEADER_SIZE + PROGRAM_HEADER_SIZE, m_header, 32);
            SetData(flags, m_header, 36);
            SetData((ushort)HEADER_SIZE, m_header, 40);
            SetData((ushort)PROGRAM_HEADER_SIZE, m_header, 42);
            SetData((ushort)STRING_TABLE_INDEX, m_header, 44);
            SetData((ushort)SECTION_HEADER_SIZE, m_header, 46);
            // The section count is 0 here and is set by WriteElfFile once all sections have been
            // added.
            SetData((ushort)0, m_header, 48);
            SetData((ushort)STRING_TABLE_INDEX, m_header, 50);
        }
        
        public void SetProgramData(byte[] data, uint addr)
        {
            // Program header: type 1 is a loadable segment; the file offset at 4 is set by
            // WriteElfFile; virtual and physical address are both addr; file and memory size are
            // both the data length; flags 5 mean readable and executable. A second call replaces
            // the segment.
            m_programHeader = new byte[PROGRAM_HEADER_SIZE];
            SetData((uint)1, m_programHeader, 0);
            SetData(addr, m_programHeader, 8);
            SetData(addr, m_programHeader, 12);
            SetData((uint)data.Length, m_programHeader, 16);
            SetData((uint)data.Length, m_programHeader, 20);
            SetData((uint)5, m_programHeader, 24);
            SetData((uint)0, m_programHeader, 28);
            m_program = data;
        }

        public void SetSectionData(byte[] data, string name, uint type,uint flags, uint addr, uint link, uint info, uint addrAllign)
        {
            // Words at 0 to 36: name offset, type, flags, address, file offset (16, set by
            // WriteElfFile), size, link, info, alignment, and entry size 0.
            byte[] SectionHeader = new byte[SECTION_HEADER_SIZE];
            SetData((uint)m_strTable.Length, SectionHeader, 0);
            SetData(type, SectionHeader, 4);
            SetData(flags, SectionHeader, 8);
            SetData(addr, SectionHeader, 12);
            SetData((uint)data.Length, SectionHeader, 20);
            SetData(link, SectionHeader, 24);
            SetData(info, SectionHeader, 28);
            SetData(addrAllign, SectionHeader, 32);
            SetData((uint)0, SectionHeader, 36);
            m_strTable += name + '\0';
            m_sectionHeaders.Add(SectionHeader);
            m_sections.Add(data);
        }

        // use binary writer to write file
        public void WriteElfFile(string file)
        {
            // The string table is rebuilt from m_strTable on each write, so sections added later
            // are named; it is one byte longer than the string, and its header size is updated to
            // match, e.g. 10 bytes for the constructor's two names.
            m_sections[STRING_TABLE_INDEX] = new byte[m_strTable.Length + 1];
            SetData((uint)m_sections[STRING_TABLE_INDEX].Length, m_sectionHeaders[STRING_TABLE_INDEX], 20);

            for (int i = 0; i < m_strTable.Length; ++i)
            {
                m_sections[STRING_TABLE_INDEX][i] = (byte)m_strTable[i];
            }
            m_sections[STRING_TABLE_INDEX][m_strTable.Length] = 0;

            SetData((ushort)m_sectionHeaders.Count, m_header, 48);
            
            // Calculate Offsets
            uint secStart = (uint)(HEADER_SIZE + PROGRAM_HEADER_SIZE + m_sectionHeaders.Count * SECTION_HEADER_SIZE);
            // Data begins after all headers, e.g. with 3 sections at 52+32+3*40 = 204, where the
            // program bytes go; each section then follows the one before, so after a 100-byte
            // program the first section starts at 304.
            SetData(secStart, m_programHeader, 4);

            secStart += (uint)m_program.Length;
            for (int i = 0; i < m_sectionHeaders.Count; ++i)
            {
                SetData(secStart, m_sectionHeaders[i], 16);
                secStart += (uint)m_sections[i].Length;
            }

            // Write to file
            FileStream fileStream = new FileStream(@file, FileMode.Create, FileAccess.Write);
            // The write order must match the offsets just computed: headers first, then the
            // program bytes, then the sections in list order.
            BinaryWriter bw = new BinaryWriter(fileStream);
            bw.Write(m_header, 0, m_header.Length);
            bw.Write(m_programHeader, 0, m_programHeader.Length);
            foreach (byte[] section in m_sectionHeaders)
            {
                bw.Write(section, 0, section.Length);
            }

            bw.Write(m_program, 0, m_program.Length);
            foreach (byte[] section in m_sections)
            {
                bw.Write(section, 0, section.Length);
            }

            bw.Close();
            fileStream.Close();
        }

        private void SetData(uint value, byte[] data, int index)
        {
            // GarbeRiaConverter.GetBytes gives the value's bytes in m_endian order, and they
            // overwrite data starting at index.
            byte[] temp = GarbeRiaConverter.GetBytes(value, m_endian);
            System.Array.Copy(temp, 0, data, index, temp.Length);
        }

        private void SetData(ushort value, byte[] data, int index)
        {
            byte[] temp = GarbeRiaConverter.GetBytes(value, m_endian);
            System.Array.Copy(temp, 0, data, index, temp.Length);
        }

    }
}
