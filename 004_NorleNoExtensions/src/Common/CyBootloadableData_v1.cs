/*
 * Carries a fixed set of values describing a bootloader: its hex and ELF file paths, a
 * start-address choice with a custom address, two 16-bit identifiers and a 32-bit one.
 */
using System;

namespace NorleNo.Extensions.Common
{
    public class CyBootloadableData_v1
    {
        /// <summary>
        /// Each argument is copied straight to its property without checks, so null paths or a zero
        /// address are stored as given. The protected setters let only derived classes change them
        /// afterwards.
        /// </summary>
        public CyBootloadableData_v1(String hex, String elf, Boolean useAddr, UInt32 startAddr,
                                     UInt16 id, UInt16 ver, UInt32 custID)
        {
            BootloaderHexFilePath = hex;
            BootloaderElfFilePath = elf;
            UseDefaultStartAddress = useAddr;
            CustomStartAddress = startAddr;
            ID = id;
            Version = ver;
            CustomID = custID;
        }

        public String BootloaderHexFilePath
        {
            get; protected set;
        }

        public String BootloaderElfFilePath
        {
            get; protected set;
        }

        public Boolean UseDefaultStartAddress
        {
            get; protected set;
        }

        public UInt32 CustomStartAddress
        {
            get; protected set;
        }

        public UInt16 ID
        {
            get; protected set;
        }

        public UInt16 Version
        {
            get; protected set;
        }

        public UInt32 CustomID
        {
            get; protected set;
        }
    }
}
