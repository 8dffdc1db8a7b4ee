/*
 * Builds a 16-bit configuration ID from unsigned parameter values. AddToChecksum collects values,
 * either from a plain value or from the serialized properties of an object. GetConfigID packs them
 * into bytes and hashes them with CyCrc16.ComputeHash. Values keep the order they were added in,
 * so the same inputs added in another order give a different ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;

namespace CapSense
{
    public class CyConfigID
    {
        /// <summary>
        /// Values are kept in insertion order and never cleared, so each GetConfigID call hashes
        /// everything added so far.
        /// </summary>
        readonly List<uint> m_paramValues = new List<uint>();

        private void AppendToLog(uint value, string name)
        {
        }

        private void AddValueToChecksum(uint value, string name)
        {
            m_paramValues.Add(value);
            AppendToLog(value, name);
        }

        public void AddToChecksum(object component, string name)
        {
            if (component.GetType().IsValueType)
            {
                uint value;
                if (CyUtils.TryGetValueAs<UInt32>(component, out value))
                {
                    AddValueToChecksum(value, name);
                }
            }
            else
            {
                // Properties are taken in TypeDescriptor order, and that order fixes their place
                // in the hashed byte stream.
                foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(component.GetType()))
                {
                    // Only value-type properties marked for XML serialization count, minus the
                    // finger-capacitance property and those in the two widget parameter categories
                    // checked below.
                    if (prop.PropertyType.IsValueType
                        && prop.Attributes[typeof(XmlElementAttribute)] != null
                        && (prop.DisplayName != "Finger capacitance (pF)")
                        )
                    {
                        CyCategoryAttribute attr = prop.Attributes[typeof(CyCategoryAttribute)] as CyCategoryAttribute;
                        if ((attr != null)
                            && (attr.Category.EndsWith("Widget Hardware Parameters")
                                || attr.Category.EndsWith("Widget Threshold Parameters")
                                )
                            )
                            continue;
                        uint cfg;
                        // A value that cannot be read as UInt32 is skipped rather than hashed.
                        if (CyUtils.TryGetValueAs<UInt32>(BooleanFixup(prop.GetValue(component)), out cfg))
                        {
                            string paramName = string.Format("{0}:{1}",
                                name, prop.Name);
                            AddValueToChecksum(cfg, paramName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the strings "true" and "false", in any letter case, into 1 and 0; any other value
        /// passes through unchanged.
        /// </summary>
        private static object BooleanFixup(object value)
        {
            if (value.GetType() == typeof(string))
            {
                string temp = value.ToString().ToLowerInvariant();
                if (temp == "false")
                    value = (UInt32)0;
                else if (temp == "true")
                    value = (UInt32)1;
            }
            return value;
        }

        public UInt16 GetConfigID()
        {
            byte[] bytes = new byte[4 * m_paramValues.Count];
            // Copy to byte array
            for (int i = 0; i < m_paramValues.Count; i++)
            {
                // Each value takes four bytes in the host's byte order, so two values give an
                // 8-byte buffer; with no values the hash runs on an empty array.
                Array.Copy(BitConverter.GetBytes(m_paramValues[i]), 0, bytes, i * 4, 4);
            }
            
            UInt16 crc = CyCrc16.ComputeHash(bytes);

            AppendToLog(crc, "CONFIG_ID");
            return crc;
        }

    }
}
