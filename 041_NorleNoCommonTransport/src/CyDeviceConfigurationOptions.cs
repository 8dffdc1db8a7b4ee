// Written from its caller (CyTransportPlugin's options node) and the saved-device settings it edits:
// the "Device Configuration" options page.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using NorleNo.Common.Base;

namespace NorleNo.Common.Transport
{
    /// <summary>
    /// Lists the user-defined devices of the saved-device settings and adds one from its name,
    /// silicon ID (hex) and JTAG instruction register size; an empty field is reported instead.
    /// </summary>
    public class CyDeviceConfigurationOptions : UserControl
    {
        public CyDeviceConfigurationOptions()
        {
            // Docked controls stack upwards in the order they are added: the list, the fields, Add.
            Button add = new Button { Text = "Add", Dock = DockStyle.Top };
            add.Click += (sender, e) => AddDevice();
            Controls.Add(add);
            m_irSize = AddField("JTAG IR size");
            m_id = AddField("Silicon ID (hex)");
            m_name = AddField("Name");
            m_devices = new ListBox { Dock = DockStyle.Top, Height = 120 };
            Controls.Add(m_devices);
            RefreshDevices();
        }

        public ListBox Devices { get { return m_devices; } }
        public TextBox DeviceName { get { return m_name; } }
        public TextBox DeviceID { get { return m_id; } }
        public TextBox IrSize { get { return m_irSize; } }

        /// <summary>Saves the device, replacing a saved one with the same ID; false when a field is empty.</summary>
        public bool AddDevice()
        {
            foreach (TextBox field in new[] { m_name, m_id, m_irSize })
            {
                if (string.IsNullOrEmpty(field.Text.Trim()))
                {
                    trn.SaveConfiguredDevice(CyApp.GetCurrentApp().MessageManager, (string)field.Tag);
                    return false;
                }
            }
            CySavedDevice device = new CySavedDevice(m_name.Text.Trim(),
                uint.Parse(m_id.Text.Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture),
                new CySavedDevice.CyJtagOptions(uint.Parse(m_irSize.Text.Trim(), CultureInfo.InvariantCulture)));
            CyTransportPlugin.GetAppPlugin().TransportManager.AddUserDefinedDevice(device, true);
            RefreshDevices();
            return true;
        }

        private TextBox AddField(string label)
        {
            TextBox box = new TextBox { Dock = DockStyle.Top, Tag = label };
            Controls.Add(box);
            Controls.Add(new Label { Text = label, Dock = DockStyle.Top });
            return box;
        }

        private void RefreshDevices()
        {
            m_devices.Items.Clear();
            List<CySavedDevice> saved = CyApp.AquireSettings<CySavedDevicesSettings>().SavedDevices;
            if (saved != null)
            {
                foreach (CySavedDevice device in saved)
                {
                    m_devices.Items.Add(device.ToString());
                }
            }
        }

        private readonly ListBox m_devices;
        private readonly TextBox m_name;
        private readonly TextBox m_id;
        private readonly TextBox m_irSize;
    }
}
