/*
 * Merges several hex files into one image that must fit inside a fixed section window. Each Add
 * reads a file, drops its end-of-file record, rebases it by an offset and checks it against the
 * section bounds before recording it as an entry. BuildOutput sorts the entries by start address,
 * rejects neighbouring overlaps, appends every entry's data into a new hex file and realigns it
 * using the stored alignment and pad byte. SetValueAtAddress patches a value inside whichever
 * entry holds the whole target range, so it is useful only after the entries have been added.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.ProjMgmt.HexTool
{
    class CyCompositeHexFile
    {
        /// <summary>
        /// Records where one file's data sits in the composite. Ordering by StartAddr lets
        /// List.Sort arrange entries for the overlap check, and a null entry sorts before any real
        /// one.
        /// </summary>
        public class CyCompositeHexFileEntry : System.IComparable<CyCompositeHexFileEntry>
        {
            string name;
            public string Name
            {
                get { return name; }
            }

            CyHexFile hexFile;
            public CyHexFile HexFile
            {
                get { return hexFile; }
            }

            uint startAddr;
            public uint StartAddr
            {
                get { return startAddr; }
            }

            uint length;
            public uint Length
            {
                get { return length; }
            }

            /// <summary>
            /// The end is inclusive, so a start of 0x1000 and a length of 0x100 give 0x10FF.
            /// </summary>
            public uint EndAddr
            {
                get { return StartAddr + Length - 1; }
            }

            public CyCompositeHexFileEntry(string name, CyHexFile file, uint startAddr, uint length)
            {
                this.name = name;
                this.hexFile = file;
                this.startAddr = startAddr;
                this.length = length;
            }

            public int CompareTo(CyCompositeHexFileEntry other)
            {
                if (object.ReferenceEquals(other, null))
                {
                    return 1;
                }

                return this.StartAddr.CompareTo(other.StartAddr);
            }
        }

        public List<CyCompositeHexFileEntry> Entries { get; private set; }

        /// <summary>
        /// Alignment and pad byte are passed only to SortRealign. The composite start and length
        /// define the window that every added file must fit inside.
        /// </summary>
        private int m_align;
        private byte m_pad;
        private uint m_compositeStartAddr;
        private uint m_compositeLength;

        public CyCompositeHexFile(int align, byte pad, uint compositeStartAddr, uint compositeLength)
        {
            this.Entries = new List<CyCompositeHexFileEntry>();
            this.m_align = align;
            this.m_pad = pad;
            this.m_compositeStartAddr = compositeStartAddr;
            this.m_compositeLength = compositeLength;
        }

        public CyErr Add(string filename, uint startAddr, uint length, uint offset)
        {
            ulong compositeEndAddr = this.m_compositeStartAddr + this.m_compositeLength - 1;
            uint absoluteStartAddr = startAddr + offset;
            // This end is computed in 64 bits so that a range past the top of the address space
            // cannot wrap. For example, a start of 0xFFFFFF00 with a length of 0x200 gives
            // 0x1000000FF, which fails the bounds check.
            ulong absoluteEndAddr = (ulong) absoluteStartAddr + (ulong) length - 1;
            if (absoluteStartAddr < this.m_compositeStartAddr || absoluteEndAddr > compositeEndAddr)
            {
                return new CyErr("Address range 0x{0:X8}..0x{1:X8} exceeds bounds of section 0x{2:X8}..0x{3:X8}",
                    absoluteStartAddr, absoluteEndAddr, this.m_compositeStartAddr, compositeEndAddr);
            }

            CyHexFile file;
            CyErr err = CyHexFile.Read(filename, out file);
            if (err.IsNotOk)
            {
                return err;
            }
            file.StripEof();
            // Truncation uses the file's own addresses, so it must run before Rebase shifts them
            // by the offset.
            file.Truncate(startAddr, length);
            file.Rebase(offset);

            // The startAddr as read from a file header does not have the offset of the linker section.
            // This is applied afterwards so that all files have the same start address
            startAddr += offset;

            this.Entries.Add(new CyCompositeHexFileEntry(filename, file, startAddr, length));

            return err;
        }

        public CyErr Add(string filename, uint offset)
        {
            CyHexFile file;
            CyErr err = CyHexFile.Read(filename, out file);
            if (err.IsNotOk)
            {
                return err;
            }
            file.StripEof();
            file.Rebase(offset);

            // If the minimum is above the maximum, the file is taken to hold no range. It is
            // skipped with Ok and no entry is added.
            uint minAddress = file.FindMinAddress();
            uint maxAddress = file.FindMaxAddress();
            if (minAddress > maxAddress)
            {
                return CyErr.Ok;
            }
            // The length is inclusive: a minimum of 0x2000 and a maximum of 0x20FF give 0x100.
            uint length = maxAddress - minAddress + 1;
            ulong compositeEndAddr = this.m_compositeStartAddr + this.m_compositeLength - 1;

            if (minAddress < this.m_compositeStartAddr || maxAddress > compositeEndAddr)
            {
                return new CyErr("Range of file {0} exceeds bounds of section 0x{1:X8}..0x{2:X8}",
                        filename, this.m_compositeStartAddr, compositeEndAddr);
            }

            this.Entries.Add(new CyCompositeHexFileEntry(filename, file, minAddress, length));

            return err;
        }

        /// <summary>
        /// On any failure, this returns null and puts the cause in err.
        /// </summary>
        public CyHexFile BuildOutput(uint prevBase, bool padAll, out CyErr err)
        {
            err = CyErr.Ok;

            // Because the list is sorted, comparing each entry with its predecessor is enough to
            // find an overlap. Ranges that only touch, where a start equals the previous end plus
            // one, are accepted.
            this.Entries.Sort();

            CyHexFile output = new CyHexFile(null);

            // Validate that the sections' address ranges don't overlap
            for (int i = 1; i < this.Entries.Count; i++)
            {
                if (this.Entries[i].StartAddr <= this.Entries[i - 1].EndAddr)
                {
                    err = new CyErr("{0} overlaps {1}", this.Entries[i].Name, this.Entries[i - 1].Name);
                    return null;
                }
            }

            // Move lines into the composite output
            foreach (CyCompositeHexFileEntry entry in this.Entries)
            {
                err = output.Append(entry.HexFile.Data);
                if (err.IsNotOk)
                {
                    return null;
                }
            }

            // The composite start address is passed to SortRealign along with prevBase and padAll.
            err = output.SortRealign(this.m_align, this.m_pad, prevBase, padAll, this.m_compositeStartAddr, 0);
            if (err.IsNotOk)
            {
                return null;
            }


            return output;
        }

        public bool SetValueAtAddress(uint address, uint value, uint size, bool isLittleEndian)
        {
            CyHexFile file = null;

            // Every entry is scanned, and the last entry that fully contains the range
            // address..address+size-1 wins. For example, four bytes at 0x10FE do not fit an entry
            // ending at 0x10FF, so the method returns false.
            foreach (CyCompositeHexFileEntry entry in this.Entries)
            {
                if (entry.StartAddr <= address && address + size - 1 <= entry.EndAddr)
                {
                    file = entry.HexFile;
                }
            }

            if (file == null)
            {
                return false;
            }

            return file.SetValueAtAddress(address, value, size, isLittleEndian);
        }
    }
}
