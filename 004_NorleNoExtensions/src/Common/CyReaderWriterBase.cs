using System;

namespace NorleNo.Extensions.Common
{
    /// <summary>
    /// Base class for CyBinaryWriter and CyBinaryReader. Very limited.
    /// 
    /// Simple type I/O is supported into binary streams. Each value is preceded
    /// by a type header that is verified on reading. An integer version number is
    /// also maintained. The intent is that
    /// the streams can be compared ... if they were written with the same version
    /// number (which will indicate that the types of objects that are written will
    /// not change), then stream version changes will be due entirely to value changes.
    /// If there are calls mixed up, the underlying data streams may get corrupted.
    /// However, puting in "triggers" every few items would guarantee that problems
    /// are caught reasonably quickly.
    /// 
    /// For writing, calls like Write(CyBinaryWriter wtr) or Read(CyBinaryReader rdr)
    /// could appropriately be thought of as '<<'-operator and '>>'-operator calls.
    /// </summary>
    public class CyReaderWriterBase
    {
        /// <summary>
        /// Version written into every stream header right after m_readerWriterHeader. Readers
        /// expose it as SourceVersion.
        /// </summary>
        protected const int m_version = 1;
        /// <summary>
        /// Marks a reader whose stream header could not be read.
        /// </summary>
        protected const int INVALID_VERSION = -1;

        /// <summary>
        /// Gets the version no. Specifically, the version no used when writing files.
        /// </summary>
        public int CurrentVersion
        {
            get { return m_version; }
        }

        public CyReaderWriterBase()
        {
        }

        /// <summary>
        /// Guids written as type headers in front of each simple value.
        /// </summary>
        protected static class CyGUID
        {
            /// <summary>
            /// Each guid is written as its string form before the value it tags and is compared on
            /// reading. Changing any of them makes previously written streams unreadable.
            /// </summary>
            public static readonly Guid m_bool = new Guid("{E5B921A4-78EB-4cab-9928-FFCD68DE4698}") ;

            public static readonly Guid m_char = new Guid("{4ACD7572-815C-41f4-8FC3-88B4203ABAB6}") ;

            public static readonly Guid m_string = new Guid("{9BBF30FF-7152-48b9-9C21-A1D0E5C3CE0D}") ;

            public static readonly Guid m_byte = new Guid("{A0D02268-A685-41c4-B0C5-6E58D24DBCB0}");

            public static readonly Guid m_short = new Guid("{8D7E3E07-E1BE-45ff-88DE-89089D0A69D0}");

            public static readonly Guid m_int = new Guid("{B628BDD3-A0A9-4fb3-B8BA-5C817ACF1743}");

            public static readonly Guid m_long = new Guid("{AD017636-0450-4bbf-9E71-542C66C2937A}");

            public static readonly Guid m_sbyte = new Guid("{0D11C1BB-A0B8-488b-BCC1-ACDB97E3463F}");

            public static readonly Guid m_ushort = new Guid("{343E1827-144B-4b9a-BD7F-38737B02F615}");

            public static readonly Guid m_uint = new Guid("{37BD2362-A21E-410a-91CA-6F41DC52BD2D}");

            public static readonly Guid m_ulong = new Guid("{E215FD9F-C101-4f62-80F3-BF381C459B3F}");

            public static readonly Guid m_float = new Guid("{577496CE-6156-41de-B6B2-97234E6E1F0E}");

            public static readonly Guid m_double = new Guid("{6DAB6316-C529-4e1a-9F51-233F7B6BBCBF}");

            public static readonly Guid m_decimal = new Guid("{E29E9A95-E65B-4ff3-9051-10AA929B5823}");

            /// <summary>
            /// Starts every stream, ahead of the version number.
            /// </summary>
            public static readonly Guid m_readerWriterHeader = new Guid("{A7FB2F5D-A195-4229-8692-BC822880C9B4}");
        }
    }
}
