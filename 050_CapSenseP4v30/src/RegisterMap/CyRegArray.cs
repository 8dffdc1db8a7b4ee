/*
 * Holds a fixed number of CyRegister elements laid out back to back. It keeps each element's
 * offset and parent in step with the array's own, so the elements serialize into one contiguous
 * byte image.
 */
using System;
using System.Collections.Generic;

namespace CapSense_P4_v3_0.RegisterMap
{
    public sealed class CyRegArray : CyRegArrayBase<CyRegister>
    {
        public CyRegArray(CyERegSize itemSize, int count, string baseName, string fieldName, string countMacro)
            : base(itemSize, count, baseName, fieldName, countMacro)
        {
            for (var i = 0; i < m_items.Length; i++)
            {
                m_items[i] = new CyRegister(m_itemSize);
            }
        }

        public override int Offset
        {
            set
            {
                // The base value is set first so that this.Offset already reads the new value.
                // Element i then sits at Offset + i × item size; for example, offset 8 with 2-byte
                // items puts element 3 at 14.
                base.Offset = value;
                for (var i = 0; i < m_items.Length; i++)
                {
                    m_items[i].Offset = this.Offset + i * (int)m_itemSize;
                }
            }
        }

        public override CyRegGroup Parent
        {
            set
            {
                base.Parent = value;
                for (var i = 0; i < m_items.Length; i++)
                {
                    m_items[i].Parent = this.Parent;
                }
            }
        }

        public override byte[] GetByteArray()
        {
            var data = new byte[Size];
            for (var i = 0; i < m_items.Length; i++)
            {
                m_items[i].CopyTo(data, i * (int)m_itemSize);
            }
            return data;
        }

        public override void SetByteArray(byte[] src)
        {
            for (var i = 0; i < m_items.Length; i++)
            {
                m_items[i].CopyFrom(src, i * (int)m_itemSize);
            }
        }
    }
}
