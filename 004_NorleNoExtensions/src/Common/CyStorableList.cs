/*
 * Serializes a list as a tagged block: the concrete list type's Guid, a format version, the
 * element count, and then each element through the subclass's Encode. FromBytes reads the same
 * sequence back through Extract and appends the elements, so the writer and reader must use the
 * same concrete subclass. Subclasses supply only the per-element pair: strings, Int32 values, or
 * objects that store themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace NorleNo.Extensions.Common
{
    /// <summary>
    /// Storable list utility.
    /// Encodes ICyStorable<T> and non-storable lists into the binary writer.
    /// </summary>
    [Guid("6A8B5EF0-DE2D-4563-8E96-126EDB5ADE3E")]
    [DebuggerDisplay("Count={Count}")]
    public abstract class CyStorableList<T> : List<T>, ICyStorable
    {
        protected CyStorableList() { }
        protected CyStorableList(IEnumerable<T> collection) : base(collection) { }
        protected CyStorableList(int capacity) : base(capacity) { }

        /// <summary>
        /// The list format version written before the count; FromBytes only reads the elements back
        /// when the stored value equals it.
        /// </summary>
        private const int m_version = 1;

        public CyCustErr ToBytes(CyBinaryWriter bWriter)
        {
            // The runtime type is used, so the Guid attribute of the concrete subclass is what
            // goes into the stream.
            CyCustErr err = bWriter.WriteTypeHeader(this.GetType());
            if (err.IsNotOK)
            {
                return err;
            }

            err = bWriter.Write(m_version);
            if (err.IsNotOK)
            {
                return err;
            }

            // The count is written before any element so the reader knows how many Extract calls
            // to make.
            err = bWriter.Write(this.Count);
            if (err.IsNotOK)
            {
                return err;
            }

            // Stops at the first element error, leaving a partly written list in the stream.
            for (int i = 0; i < this.Count; i++)
            {
                err = this.Encode(bWriter, this[i]);
                if (err.IsNotOK)
                {
                    return err;
                }
            }
            return CyCustErr.Ok;
        }

        public CyCustErr FromBytes(CyBinaryReader bReader)
        {
            // Checking against GetType() means the list read into must be the same concrete type
            // that was written.
            CyCustErr err = bReader.CheckTypeHeader(this.GetType());
            if (err.IsNotOK)
            {
                return err;
            }

            int version;
            err = bReader.ReadInt32(out version);
            if (err.IsNotOK)
            {
                return err;
            }

            // Any other version reads neither the count nor the elements and still returns Ok,
            // leaving the list unchanged.
            if (version == m_version)
            {
                int sz;
                err = bReader.ReadInt32(out sz);
                if (err.IsNotOK)
                {
                    return err;
                }

                // A count of zero or below reads no elements.
                for (int i = 0; i < sz; i++)
                {
                    T x;
                    err = this.Extract(bReader, out x);
                    if (err.IsNotOK)
                    {
                        return err;
                    }
                    // Elements are appended to whatever the list already holds; an error partway
                    // keeps those already added.
                    this.Add(x);
                }
            }
            return CyCustErr.Ok;
        }

        protected abstract CyCustErr Encode(CyBinaryWriter bWriter, T obj);
        protected abstract CyCustErr Extract(CyBinaryReader bReader, out T value);
    }

    /// <summary>
    /// Storable unicode string list.
    /// </summary>
    [Guid("973E555D-5B36-41ca-AB96-81F7F963F5D0")]
    [DebuggerDisplay("Count={Count}")]
    public sealed class CyStorableStringList : CyStorableList<string>
    {
        public CyStorableStringList() { }
        public CyStorableStringList(IEnumerable<string> collection) : base(collection) { }
        public CyStorableStringList(int capacity) : base(capacity) { }

        protected override CyCustErr Encode(CyBinaryWriter bWriter, string obj)
        {
            // A null element makes BinaryWriter throw, which Write returns as an error, so a list
            // containing null cannot be stored.
            CyCustErr err = bWriter.Write(obj);
            return err;
        }

        protected override CyCustErr Extract(CyBinaryReader bReader, out string value)
        {
            return bReader.ReadString(out value);
        }
    }

    /// <summary>
    /// Storable integer list.
    /// </summary>
    [Guid("E5F406FF-EF7E-4657-86B8-825B76CBA770")]
    [DebuggerDisplay("Count={Count}")]
    public sealed class CyStorableInt32List : CyStorableList<int>
    {
        public CyStorableInt32List() { }
        public CyStorableInt32List(IEnumerable<int> collection) : base(collection) { }
        public CyStorableInt32List(int capacity) : base(capacity) { }

        protected override CyCustErr Encode(CyBinaryWriter bWriter, int obj)
        {
            return bWriter.Write(obj);
        }

        protected override CyCustErr Extract(CyBinaryReader bReader, out int value)
        {
            return bReader.ReadInt32(out value);
        }
    }

    /// <summary>
    /// Storable T-object storable list. Where T has a no-arg constructor.
    /// </summary>
    [Guid("D1D6A5F7-4985-4bf5-9282-ABD8428EBB94")]
    [DebuggerDisplay("Count={Count}")]
    public sealed class CyStorableObjList<T> : CyStorableList<T> where T : ICyStorable, new()
    {
        public CyStorableObjList() : base() { }
        public CyStorableObjList(IEnumerable<T> collection) : base(collection) { }
        public CyStorableObjList(int capacity) : base(capacity) { }

        [Conditional("DEBUG")]
        private void ValidateType(Type t)
        {
        }

        protected override CyCustErr Encode(CyBinaryWriter bWriter, T obj)
        {
            return obj.ToBytes(bWriter);
        }

        protected override CyCustErr Extract(CyBinaryReader bReader, out T value)
        {
            // For a reference type a fresh T is built to read into; for a struct T, default(T) is
            // the starting value that FromBytes fills.
            value = (default(T) == null) ? new T() : default(T);
            return value.FromBytes(bReader);
        }
    }
}
