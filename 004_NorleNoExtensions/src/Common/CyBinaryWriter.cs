using System;
using System.IO;

namespace NorleNo.Extensions.Common
{
    /// <summary>
    /// Writer for binary data, including custom objects.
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
    public class CyBinaryWriter : CyReaderWriterBase, IDisposable
    {
        /// <summary>
        /// Writes the header guid string, then the version as a tagged Int32. That is exactly what
        /// the CyBinaryReader constructor reads. Failures are not thrown; they leave
        /// WasHeaderWritten false. Close and Dispose close the stream.
        /// </summary>
        public CyBinaryWriter(Stream s)
        {
            m_writer = new BinaryWriter(s);

            // the writer/reader contract requires a version to be written first
            CyCustErr err = WriteTypeHeader(CyGUID.m_readerWriterHeader);
            if (err.IsOk)
            {
                // Goes through Write(int), so the version carries its own Int32 tag, as ReadInt32
                // expects.
                err = this.Write(CyReaderWriterBase.m_version);
            }

            if (err.IsOk)
            {
                m_wasHeaderWritten = true ;
            }
            else
            {
                m_wasHeaderWritten = false;
            }
        }

        /// <summary>
        /// Returns the underlying stream being written.
        /// </summary>
        public Stream BaseStream
        {
            get { return m_writer.BaseStream; }
        }

        /// <summary>
        /// Returns true if the constructor wrote the type header
        /// </summary>
        public bool WasHeaderWritten
        {
            get { return m_wasHeaderWritten; }
        }

        #region  Type Header Writer

        /// <summary>
        /// Writes Guid.ToString() as a length-prefixed string. Example: the 36-character form plus
        /// a one-byte length gives 37 bytes per header in BinaryWriter's default UTF-8. A tagged
        /// Int32 therefore takes 41 bytes.
        /// </summary>
        private CyCustErr WriteTypeHeader(Guid typeGuid)
        {
            try
            {
                m_writer.Write(typeGuid.ToString());
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }

            return CyCustErr.Ok;
        }

        public CyCustErr WriteTypeHeader<T>()
        {
            try
            {
                // Uses the type's GuidAttribute value when present. CheckTypeHeader must be called
                // with the same type when reading.
                Guid guid = typeof(T).GUID;
                return WriteTypeHeader(guid);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
        }

        public CyCustErr WriteTypeHeader(System.Type t)
        {
            try
            {
                // Storable lists pass GetType() here, so the concrete list class's guid is what
                // CheckTypeHeader(Type) compares against.
                Guid guid = t.GUID;
                return WriteTypeHeader(guid);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
        }

        #endregion

        #region Public Write Methods

        public CyCustErr Write(bool value)
        {
            try
            {
                // The tag goes first, so the matching Read method can verify the type before
                // consuming the value bytes.
                CyCustErr err = WriteTypeHeader(CyGUID.m_bool);
                if (err.IsNotOK)
                {
                    return err;
                }
                m_writer.Write(value);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr Write(char value)
        {
            try
            {
                CyCustErr err = WriteTypeHeader(CyGUID.m_char);
                if (err.IsNotOK)
                {
                    return err;
                }
                m_writer.Write(value);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr Write(string value)
        {
            try
            {
                CyCustErr err = WriteTypeHeader(CyGUID.m_string);
                if (err.IsNotOK)
                {
                    return err;
                }
                // BinaryWriter writes the string with a 7-bit encoded length prefix, which
                // ReadString on the reader side relies on.
                m_writer.Write(value);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr Write(byte value)
        {
            try
            {
                CyCustErr err = WriteTypeHeader(CyGUID.m_byte);
                if (err.IsNotOK)
                {
                    return err;
                }
                m_writer.Write(value);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr Write(Int16 value)
        {
            try
            {
                CyCustErr err = WriteTypeHeader(CyGUID.m_short);
                if (err.IsNotOK)
                {
                    return err;
                }
                m_writer.Write(value);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr Write(Int32 value)
        {
            try
            {
                CyCustErr err = WriteTypeHeader(CyGUID.m_int);
                if (err.IsNotOK)
                {
                    return err;
                }
                m_writer.Write(value);

            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr Write(Int64 value)
        {
            try
            {
                CyCustErr err = WriteTypeHeader(CyGUID.m_long);
                if (err.IsNotOK)
                {
                    return err;
                }
                m_writer.Write(value);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        public CyCustErr Write(SByte value)
        {
            try
            {
                CyCustErr err = WriteTypeHeader(CyGUID.m_sbyte);
                if (err.IsNotOK)
                {
                    return err;
                }
                m_writer.Write(value);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// Writes the UInt16 value after inserting the type header.
        /// </summary>
        public CyCustErr Write(UInt16 value)
        {
            try
            {
                CyCustErr err = WriteTypeHeader(CyGUID.m_ushort);
                if (err.IsNotOK)
                {
                    return err;
                }
                m_writer.Write(value);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// Writes the UInt32 value after inserting the type header.
        /// </summary>
        public CyCustErr Write(UInt32 value)
        {
            try
            {
                CyCustErr err = WriteTypeHeader(CyGUID.m_uint);
                if (err.IsNotOK)
                {
                    return err;
                }
                m_writer.Write(value);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// Writes the UInt64 value after inserting the type header.
        /// </summary>
        public CyCustErr Write(UInt64 value)
        {
            try
            {
                CyCustErr err = WriteTypeHeader(CyGUID.m_ulong);
                if (err.IsNotOK)
                {
                    return err;
                }
                m_writer.Write(value);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// Writes the Single value after inserting the type header.
        /// </summary>
        public CyCustErr Write(Single value)
        {
            try
            {
                CyCustErr err = WriteTypeHeader(CyGUID.m_float);
                if (err.IsNotOK)
                {
                    return err;
                }
                m_writer.Write(value);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// Writes the Double value after inserting the type header.
        /// </summary>
        public CyCustErr Write(Double value)
        {
            try
            {
                CyCustErr err = WriteTypeHeader(CyGUID.m_double);
                if (err.IsNotOK)
                {
                    return err;
                }
                m_writer.Write(value);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// Writes the Decimal value after inserting the type header.
        /// </summary>
        public CyCustErr Write(decimal value)
        {
            try
            {
                CyCustErr err = WriteTypeHeader(CyGUID.m_decimal);
                if (err.IsNotOK)
                {
                    return err;
                }
                m_writer.Write(value);
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// The object writes its own type header, version and fields. This writer adds nothing
        /// around them.
        /// </summary>
        public CyCustErr Write(ICyStorable value)
        {
            try
            {
                CyCustErr err = value.ToBytes(this);
                return err;
            }
            catch (Exception e)
            {
                return new CyCustErr(e);
            }
        }

        #endregion

        #region IDisposable Methods

        public void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~CyBinaryWriter()
        {
            Dispose(false);
        }

        /// <summary>
        /// The finalizer path skips m_writer because it may already have been finalized. Only an
        /// explicit Dispose or Close flushes and closes it.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                m_writer.Close();
            }
        }

        #endregion

        private BinaryWriter m_writer ;
        private bool m_wasHeaderWritten ;
    }
}
