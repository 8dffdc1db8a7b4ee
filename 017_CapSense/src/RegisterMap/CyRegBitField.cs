/*
 * Describes a named bit range inside a CyRegister and keeps that register's value in step with it.
 * Setting Value, or attaching the field to a register, writes the field's bits into the parent's
 * Value through CyBitUtils.ApplyMask. A field must therefore be given its register before its
 * value is set.
 */
using System;
using System.Diagnostics;

namespace CapSense.RegisterMap
{
    [DebuggerDisplay("Name={Name} StartBit={StartBit} BitCount={BitCount} Value={Value}")]
    public class CyRegBitField
    {
        protected string m_name;
        protected string m_description;
        protected int m_startBit;
        protected readonly int m_bitCount;
        private uint m_value;
        protected CyRegister m_parent;

        public CyRegBitField(int bitCount, string name)
        {
            m_bitCount = bitCount;
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public int StartBit
        {
            get { return m_startBit; }
            set { m_startBit = value; }
        }

        public int BitCount
        {
            get { return m_bitCount; }
        }

        public int EndBit
        {
            // Exclusive end: start bit 4 with 3 bits gives 7.
            get { return m_startBit + m_bitCount; }
        }

        public uint FieldSize
        {
            // Largest value the field can hold: 3 bits give 2³ − 1 = 7.
            get { return (uint) Math.Pow(2, BitCount) - 1; }
        }

        public CyRegister Reg
        {
            get { return m_parent; }
            set
            {
                m_parent = value;
                // Attaching pushes the field's current value into the register; assigning null
                // throws.
                UpdateParentRegValue();
            }
        }

        public virtual bool IsReserved
        {
            get { return false; }
        }

        public CyEAccess TunerAccess
        {
            get { return m_parent.HostAccess; }
        }

        public virtual uint Value
        {
            get { return m_value; }
            set
            {
                m_value = value;
                UpdateParentRegValue();
            }
        }

        private void UpdateParentRegValue()
        {
            if (m_parent == null)
            {
                // Raised by any Value write made before a register is attached, and by assigning a
                // null Reg.
                throw new ArgumentException("Parent register is not yet assigned");
            }

            m_parent.Value = CyBitUtils.ApplyMask(m_parent.Value, m_value, m_startBit, m_bitCount);
        }

        /// <summary>
        /// Updates the stored value only and leaves the parent register as it is.
        /// </summary>
        internal void SetValueInternal(uint value)
        {
            m_value = value;
        }
    }
}
