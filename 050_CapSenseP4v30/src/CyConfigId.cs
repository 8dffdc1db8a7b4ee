/*
 * Derives a 16-bit configuration ID by collecting 32-bit values from the settings object, each
 * widget, its properties, its counts and its electrode pin counts, then running CyCrc16 over them.
 * CyParamConfigId sets the order of the AddToChecksum calls, and CyConfigID stores the values in
 * that order. Reordering calls or widgets therefore changes the ID. Labels only feed an optional
 * text log and never enter the hash.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CapSense_P4_v3_0
{
    public class CyConfigID
    {
        /// <summary>
        /// When false, m_logWriter stays null and GetLog returns an empty string.
        /// </summary>
        private readonly bool m_writeLog;
        private readonly List<UInt32> m_paramValues;
        private readonly StringBuilder m_logWriter;

        public CyConfigID(bool writeLog)
        {
            m_writeLog = writeLog;
            m_paramValues = new List<UInt32>();

            if (m_writeLog)
                m_logWriter = new StringBuilder();
        }

        private void AppendToLog(UInt32 value, String name)
        {
            if (m_writeLog)
                m_logWriter.AppendFormatLine("{0}=0x{1:X8}", name, value);
        }

        private void AddValueToChecksum(UInt32 value, String name)
        {
            m_paramValues.Add(value);
            AppendToLog(value, name);
        }

        public void AddToChecksum(object component, String name)
        {
            // A boxed value type is hashed as one value; any other object adds its qualifying
            // properties one by one, in the order TypeDescriptor returns them.
            if (component.GetType().IsValueType)
            {
                UInt32 value;
                if (CyUtils.TryGetValueAs(component, out value))
                {
                    AddValueToChecksum(value, name);
                }
            }
            else
            {
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component.GetType());

                foreach (PropertyDescriptor descriptor in properties)
                {
                    // Only value-type properties marked with XmlElementAttribute count, minus the
                    // display name and the two categories below; the first category must match
                    // including its leading tab.
                    if (descriptor.PropertyType.IsValueType)
                    {
                        Attribute attr = descriptor.Attributes[typeof(XmlElementAttribute)];

                        if (attr != null && descriptor.DisplayName != "Finger capacitance (pF)")
                        {
                            CategoryAttribute parent = descriptor.Attributes[typeof(CategoryAttribute)] as CategoryAttribute;
                            if (parent != null)
                            {
                                if (
                                    parent.Category == "\tWidget Hardware Parameters" ||
                                    parent.Category == "Widget Threshold Parameters")
                                    continue;
                            }

                            UInt32 value;
                            Object objValue = descriptor.GetValue(component);
                            objValue = BooleanFixup(objValue);
                            // Properties that CyUtils.TryGetValueAs cannot turn into a UInt32 are
                            // left out without any log entry.
                            if (CyUtils.TryGetValueAs(objValue, out value))
                            {
                                String info = String.Format("{0}:{1}", name, descriptor.Name);
                                AddValueToChecksum(value, info);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the strings "true" and "false", in any letter case, to 1 and 0; every other value
        /// comes back unchanged.
        /// </summary>
        private static object BooleanFixup(object value)
        {
            if (value.GetType() == typeof(string))
            {
                string str = value.ToString().ToLowerInvariant();
                if (str == "false")
                    value = (uint)0;
                else if (str == "true")
                    value = (uint)1;
            }

            return value;
        }

        public UInt16 GetConfigID()
        {
            // Each value takes four bytes in the order BitConverter gives for this machine, so two
            // values make an 8-byte input to CyCrc16.ComputeHash.
            Byte[] bytes = new Byte[4 * m_paramValues.Count];

            Int32 i;
            for (i = 0; i < m_paramValues.Count; i++)
            {
                Byte[] val = BitConverter.GetBytes(m_paramValues[i]);
                Array.Copy(val, 0, bytes, i * 4, 4);
            }

            UInt16 id = CyCrc16.ComputeHash(bytes);
            // The ID is logged after hashing, so it is not part of its own input.
            AppendToLog(id, "CONFIG_ID");

            return id;
        }

        public String GetLog()
        {
            if (!m_writeLog)
                return String.Empty;

            return m_logWriter.ToString();
        }

    }

    public static class CyParamConfigId
    {
        public static UInt16 GetConfigID(CySettings settings, IEnumerable<CyWidget> widgets)
        {
            // When set true, the log of every hashed value is shown in a message box once the ID
            // is computed.
            Boolean writeLog = false;

            CyConfigID configID = new CyConfigID(writeLog);

            configID.AddToChecksum(settings, "Param");

            foreach (CyWidget widget in widgets)
            {
                configID.AddToChecksum(widget, widget.Name);
                configID.AddToChecksum(widget.Properties, widget.Name);
                configID.AddToChecksum(widget.ElectrodeCount, "ElectrodeCount");
                configID.AddToChecksum(widget.ColumnCount, "ColumntCount");
                configID.AddToChecksum(widget.RowCount, "RowCount");

                foreach (CyElectrode electrode in widget.Electrodes)
                    configID.AddToChecksum(electrode.Properties.PinCount, electrode.Name);
            }

            UInt16 configCheckSum = configID.GetConfigID();

            if (writeLog)
                MessageBox.Show(configID.GetLog());

            return configCheckSum;
        }
    }
}
