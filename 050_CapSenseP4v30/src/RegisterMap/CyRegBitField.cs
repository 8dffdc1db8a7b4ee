/*
 * Describes a named run of bits inside a CyRegister and writes its value into that register.
 * Setting Value or attaching a register merges the cached value into the parent's value at
 * StartBit over BitCount bits. The parent must be assigned before Value is set, or the write
 * throws.
 */
using System;
using System.Diagnostics;

namespace CapSense_P4_v3_0.RegisterMap
{
    [DebuggerDisplay("Name={Name} StartBit={StartBit} BitCount={BitCount} Value={Value}")]
    public class CyRegBitField
    {
        protected string m_name;
        protected string m_description;
        protected int m_startBit;
        protected readonly int m_bitCount;
        uint m_value;
        protected CyRegister m_parent;

        public CyRegBitField(int bitCount, string name)
        {
            m_bitCount = bitCount;
            m_name = name;
        }

        public string Name { get { return m_name; } set { m_name = value; } }

        public string Description { get { return m_description; } set { m_description = value; } }

        public int StartBit { get { return m_startBit; } set { m_startBit = value; } }

        public int BitCount { get { return m_bitCount; } }

        /// <summary>
        /// The end is exclusive: a start of 4 with 3 bits gives 7.
        /// </summary>
        public int EndBit { get { return m_startBit + m_bitCount; } }

        /// <summary>
        /// All-ones mask for the field width; for example, 3 bits give 7.
        /// </summary>
        public uint FieldSize { get { return (uint)Math.Pow(2, BitCount) - 1; } }

        public CyRegister Reg
        {
            get { return m_parent; }
            set
            {
                m_parent = value;
                UpdateParentRegValue();
            }
        }

        public virtual bool IsReserved { get { return false; } }

        public CyEAccess TunerAccess { get { return this.m_parent.HostAccess; } }

        public virtual uint Value
        {
            get { return m_value; }
            set
            {
                m_value = value;
                UpdateParentRegValue();
            }
        }

        void UpdateParentRegValue()
        {
            if (m_parent == null)
                throw new ArgumentException("Parent register is not yet assigned");

            m_parent.Value = CyBitUtils.ApplyMask(m_parent.Value, m_value, m_startBit, m_bitCount);
        }

        /// <summary>
        /// Updates only the cached value and leaves the parent register as it is.
        /// </summary>
        internal void SetValueInternal(uint value)
        {
            m_value = value;
        }
    }
}
