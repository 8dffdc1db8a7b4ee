/*
 * Records a bootloader's version, checksum kind, chosen communication component name, bootloader
 * type and copier flag. They are set once through a chain of constructors; anyone can read them
 * but only derived classes can change them.
 */
using Microsoft.Win32;
using System;

namespace NorleNo.Extensions.Common
{
    public class CyBootloaderData_v1
    {
        /// <summary>
        /// The shorter constructors forward to the five-argument one. An omitted type becomes
        /// CyBootloaderType_v1.NotSet and an omitted copier flag becomes false.
        /// </summary>
        public CyBootloaderData_v1(UInt16 ver, CyBootloaderChecksumType_v1 chksum, String commComp)
            : this(ver, chksum, commComp, CyBootloaderType_v1.NotSet)
        {
        }

        public CyBootloaderData_v1(UInt16 ver, CyBootloaderChecksumType_v1 chksum, String commComp, CyBootloaderType_v1 type)
            : this(ver, chksum, commComp, type, false)
        {
        }

        /// <summary>
        /// Stores every value unchecked; a null component name stays null.
        /// </summary>
        public CyBootloaderData_v1(UInt16 ver, CyBootloaderChecksumType_v1 chksum, String commComp, CyBootloaderType_v1 type, Boolean copierEnabled)
        {
            Version = ver;
            CommunicationChecksum = chksum;
            SelectedCommunicationComponent = commComp;
            BootloaderType = type;
            CopierEnabled = copierEnabled;
        }

        public UInt16 Version
        {
            get; protected set;
        }

        public CyBootloaderChecksumType_v1 CommunicationChecksum
        {
            get; protected set;
        }

        public String SelectedCommunicationComponent
        {
            get; protected set;
        }

        public CyBootloaderType_v1 BootloaderType
        {
            get; protected set;
        }

        public Boolean CopierEnabled
        {
            get; protected set;
        }
    }
}
