/*
 * Reads back values that a matching writer stored in a stream, each preceded by a type-tag Guid
 * string that must match before the value itself is read. The constructor consumes the stream
 * header, a header Guid and then a tagged Int32 version, and records the version, or
 * INVALID_VERSION if either step fails. After that, callers must issue the typed Read calls in
 * exactly the order the writer issued its Write calls, because every call consumes a tag plus a
 * value and one out-of-order call misaligns everything after it. Every read reports failure
 * through a returned CyCustErr instead of throwing.
 */
using System;
using System.Linq;
using System.IO;

namespace NorleNo.Extensions.Common
{
    /// <summary>
    /// Reader for binary streams.
    /// 
    /// Simple type I/O is supported into binary streams. Each value is preceded
    /// by a type header that is verified on reading. An integer version number is
    /// also maintained. The intent is that
    /// the streams can be compared ... if they were written with the same version
    /// number (which will indicate that the types of objects that are written will
    /// not change), then stream version changes will be due entirely to value changes.
    /// 
    /// For writing, calls like Write(CyBinaryWriter wtr) or Read(CyBinaryReader rdr)
    /// could appropriately be thought of as '<<'-operator and '>>'-operator calls.
    /// </summary>
    public class CyBinaryReader : CyReaderWriterBase, IDisposable
    {
        /// <summary>
        /// The stream is wrapped, not copied; reading starts at the stream's current position,
        /// which must be where the writer's header begins.
        /// </summary>
        public CyBinaryReader(Stream s)
        {
            m_reader = new BinaryReader(s);
            CyCustErr err ;
            try
            {
                // Any exception here (end of stream, a tag that is not a Guid string) lands in the
                // catch below, so construction never throws for bad data.
                err = CheckTypeHeader(this.GetType(), CyReaderWriterBase.CyGUID.m_readerWriterHeader);
                if (err.IsOk)
                {
                    // The version is itself a tagged Int32, so the stream header is the header
                    // Guid string followed by an Int32 tag and four value bytes, 78 bytes for
                    // ASCII Guid text (37 + 37 + 4).
                    err = ReadInt32(out m_srcVersion);
                }
            }
            catch (Exception e)
            {
                err = new CyCustErr(e);
            }

            // Both a tag mismatch and an exception end here; m_srcVersion may already hold 0 from
            // the out parameter, so it is forced to INVALID_VERSION.
            if (err.IsNotOK)
            {
                m_srcVersion = INVALID_VERSION;
            }
        }

        /// <summary>
        /// Gets the version no. when stream was written.
        /// </summary>
        public int SourceVersion
        {
            get { return m_srcVersion; }
        }

        /// <summary>
        /// Returns true if the type header and version number have been
        /// read from the stream.
        /// </summary>
        public bool HasValidHeader
        {
            // True for any version other than INVALID_VERSION, including a version that differs
            // from CurrentVersion.
            get { return ! ( m_srcVersion == INVALID_VERSION ) ; }
        }

        #region Type Verifier

        /// <summary>
        /// Reads the type header and checks that its guid matches the
        /// expected guid.
        /// </summary>
        private CyCustErr CheckTypeHeader(Type t, Guid expected)
        {
            // The tag is a length-prefixed string; a 36-character Guid text costs 37 bytes. A
            // non-Guid string makes the Guid constructor throw, which callers wrap in CyCustErr.
            string expectedName = m_reader.ReadString();
            Guid guid = new Guid(expectedName);

            // On a mismatch the tag bytes have already been consumed, so the stream position has
            // moved even though the value is not read.
            if (guid != expected)
            {
                return new CyCustErr(
                    "Malformed data stream! Expected a {0} (Guid '{1}'), got Guid '{2}'.",
                    t.Name,
                    expected.ToString(),
                    guid.ToString());
            }
            return CyCustErr.OK ;
        }

        /// <summary>
        /// Uses Type.GUID, which for a type carrying a Guid attribute, as the storable list classes
        /// do, is that attribute's value, so it pairs with the writer's WriteTypeHeader for the
        /// same type.
        /// </summary>
        public CyCustErr CheckTypeHeader<T>()
        {
            try
            {
                Guid guid = typeof(T).GUID;
                return CheckTypeHeader(typeof(T), guid);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
        }

        /// <summary>
        /// Runtime-type form, used when the exact type is only known from GetType(), as in
        /// CyStorableList.FromBytes.
        /// </summary>
        public CyCustErr CheckTypeHeader(Type t)
        {
            try
            {
                Guid guid = t.GUID;
                return CheckTypeHeader(t, guid);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
        }

        #endregion

        #region Public Read Methods

        public CyCustErr ReadBoolean(out bool value)
        {
            value = false;
            // This method alone refuses to read once the header was found invalid, returning an
            // error without touching the stream; the other Read methods proceed regardless.
            if (m_srcVersion == INVALID_VERSION)
            {
                return new CyCustErr("Malformed stream.");
            }
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(bool), CyGUID.m_bool);
                if (err.IsNotOK)
                {
                    return err;
                }
                value = m_reader.ReadBoolean();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// BinaryReader decodes one character with its encoding (UTF-8 unless set otherwise), so
        /// the value may span more than one byte.
        /// </summary>
        public CyCustErr ReadChar(out char value)
        {
            value = '\0';
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(char), CyGUID.m_char);
                if (err.IsNotOk)
                {
                    return err;
                }
                value = m_reader.ReadChar();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// On any failure the out value stays null; a null string can't reach this path from the
        /// writer, since writing null fails there.
        /// </summary>
        public CyCustErr ReadString(out string value)
        {
            value = null;
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(string), CyGUID.m_string);
                if (err.IsNotOk)
                {
                    return err;
                }
                value = m_reader.ReadString();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr ReadByte(out byte value)
        {
            value = (byte)0;
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(byte), CyGUID.m_byte);
                if (err.IsNotOk)
                {
                    return err;
                }
                value = m_reader.ReadByte();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr ReadInt16(out Int16 value)
        {
            value = (Int16)0;
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(Int16), CyGUID.m_short);
                if (err.IsNotOk)
                {
                    return err;
                }
                value = m_reader.ReadInt16();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// Example: a tagged Int32 occupies 41 bytes, 37 for the tag string and 4 little-endian
        /// value bytes; value stays 0 when the tag check fails.
        /// </summary>
        public CyCustErr ReadInt32(out Int32 value)
        {
            value = (Int32)0;
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(Int32), CyGUID.m_int);
                if (err.IsNotOk)
                {
                    return err;
                }
                value = m_reader.ReadInt32();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr ReadInt64(out Int64 value)
        {
            value = (Int64)0;
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(Int64), CyGUID.m_long);
                if (err.IsNotOk)
                {
                    return err;
                }
                value = m_reader.ReadInt64();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr ReadSByte(out SByte value)
        {
            value = (SByte)0;
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(SByte), CyGUID.m_sbyte);
                if (err.IsNotOk)
                {
                    return err;
                }
                value = m_reader.ReadSByte();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr ReadUInt16(out UInt16 value)
        {
            value = (UInt16)0;
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(UInt16), CyGUID.m_ushort);
                if (err.IsNotOk)
                {
                    return err;
                }
                value = m_reader.ReadUInt16();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr ReadUInt32(out UInt32 value)
        {
            value = (UInt32)0;
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(UInt32), CyGUID.m_uint);
                if (err.IsNotOk)
                {
                    return err;
                }
                value = m_reader.ReadUInt32();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr ReadUInt64(out UInt64 value)
        {
            value = (UInt64)0;
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(UInt64), CyGUID.m_ulong);
                if (err.IsNotOk)
                {
                    return err;
                }
                value = m_reader.ReadUInt64();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr ReadSingle(out Single value)
        {
            value = 0.0F;
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(Single), CyGUID.m_float);
                if (err.IsNotOk)
                {
                    return err;
                }
                value = m_reader.ReadSingle();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr ReadDouble(out double value)
        {
            value = 0.0F;
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(Double), CyGUID.m_double);
                if (err.IsNotOk)
                {
                    return err;
                }
                value = m_reader.ReadDouble();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// The value part is BinaryReader's 16-byte decimal layout.
        /// </summary>
        public CyCustErr ReadDecimal(out decimal value)
        {
            value = (decimal)0;
            try
            {
                CyCustErr err = CheckTypeHeader(typeof(Decimal), CyGUID.m_decimal);
                if (err.IsNotOk)
                {
                    return err;
                }
                value = m_reader.ReadDecimal();
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// The object reads itself through this reader, so its FromBytes must mirror its ToBytes
        /// call for call; a null value throws inside the try and comes back as an error.
        /// </summary>
        public CyCustErr ReadStorable(ICyStorable value)
        {
            try
            {
                CyCustErr err = value.FromBytes(this);
                return err;
            }
            catch (Exception e)
            {
                // we don't really know the underlying type ...
                // maybe object class is wrong
                // maybe type header is read ok, but file guids are corrupted
                // so the types don't actually match, and we CAN'T catchthat!
                return new CyCustErr(e);
            }
        }
        #endregion

        /// <summary>
        /// Same as Dispose; it closes the BinaryReader and, with it, the stream passed to the
        /// constructor.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~CyBinaryReader()
        {
            Dispose(false);
        }

        /// <summary>
        /// Only the explicit path closes the reader; the finalizer path does nothing because the
        /// BinaryReader is a managed object with its own cleanup.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                m_reader.Close();
            }
        }

        /// <summary>
        /// Owned by this instance; closing it also closes the caller's stream.
        /// </summary>
        private BinaryReader m_reader ;
        /// <summary>
        /// The version read from the stream header, or INVALID_VERSION when the header could not be
        /// read.
        /// </summary>
        private int m_srcVersion ;
    }
}
