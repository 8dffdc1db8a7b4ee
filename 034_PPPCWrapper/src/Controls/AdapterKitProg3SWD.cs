/*
 * Connects the SWD settings on a ControlsKitProg3 form to an XML settings document: acquire mode,
 * target power and a voltage combo box. GetData writes a CONTROL element with ACQUIRE_MODE, POWER
 * and VOLTAGE children, each with GUI_Value, HW_Value and PH_Value. SetData sends each child of
 * CONTROL to a setter that updates the form, stopping at the first error. Handler_OnControlChanged
 * screens a voltage picked by the user through CyPortManager.CheckOverVoltage and puts a rejected
 * choice back to the last accepted index. That index is kept in m_prevVoltageIndex, which
 * SetVoltage also updates, and m_revertingVoltage stops the put-back from being checked a second
 * time.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using PP_Accessor;

namespace PP_PC_Wrapper.Controls
{
    public class AdapterKitProg3SWD : AdapterBase
    {
        /// <summary>
        /// Form holding the SWD controls; GetControl replaces it with a new instance, and the
        /// voltage handler compares senders against its combo box.
        /// </summary>
        private ControlsKitProg3 m_form;
        /// <summary>
        /// Set just before a rejected voltage is put back, so the SelectedIndexChanged raised by
        /// that put-back skips the check; the nested handler call clears it.
        /// </summary>
        private bool m_revertingVoltage = false;
        /// <summary>
        /// Index of the last voltage accepted by the check or loaded by SetVoltage; -1 until one
        /// exists.
        /// </summary>
        private int m_prevVoltageIndex = -1;

        #region " Constructor "

        /// <summary>
        /// One shared handler goes on the voltage combo box and the three buttons, so voltage
        /// screening and the change notification run for each.
        /// </summary>
        public AdapterKitProg3SWD(ControlsKitProg3 form)
        {
            PortType = "KitProg3";
            Protocol = CyTransferProtocol.SWD;

            m_form = form;

            // Subscribe to get control back
            EventHandler controlChanged = new EventHandler(Handler_OnControlChanged);
            m_form.cbVoltage_SWD.SelectedIndexChanged += controlChanged;
            m_form.rbReset_SWD.CheckedChanged += controlChanged;
            m_form.rbPowerOn_SWD.CheckedChanged += controlChanged;
            m_form.rbPowerOff_SWD.CheckedChanged += controlChanged;
        }

        #endregion

        #region " Private methods "

        /// <summary>
        /// Always reports the reset button, whatever is checked, with the fixed hardware code
        /// "Reset" and the button's Tag as PH_Value.
        /// </summary>
        private void GetAcquireModeValues(out string guiValue, out string hwValue, out string phValue)
        {
            guiValue = m_form.rbReset_SWD.Text;
            hwValue = "Reset";
            phValue = m_form.rbReset_SWD.Tag.ToString();
        }

        /// <summary>
        /// Power on maps to "Int" and power off to "Ext". With neither button checked, the power-on
        /// values are reported.
        /// </summary>
        private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbPowerOn_SWD.Checked)
            {
                guiValue = m_form.rbPowerOn_SWD.Text;
                hwValue = "Int";
                phValue = m_form.rbPowerOn_SWD.Tag.ToString();
            }
            else if (m_form.rbPowerOff_SWD.Checked)
            {
                guiValue = m_form.rbPowerOff_SWD.Text;
                hwValue = "Ext";
                phValue = m_form.rbPowerOff_SWD.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rbPowerOn_SWD.Text;
                hwValue = "Int";
                phValue = m_form.rbPowerOn_SWD.Tag.ToString();
            }
        }

        /// <summary>
        /// PH_Value is the voltage text with the decimal point removed and two zeros appended, so
        /// "3.3" gives "3300" and "1.8" gives "1800". Text without a point makes split[1] throw,
        /// and the catch turns that into "0". With nothing selected, all three values are "0".
        /// </summary>
        private void GetVoltageValue(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.cbVoltage_SWD.SelectedIndex >= 0)
            {
                guiValue = m_form.cbVoltage_SWD.Text;
                hwValue = m_form.cbVoltage_SWD.Text;
                try
                {
                    string[] split = m_form.cbVoltage_SWD.Text.Split('.');
                    phValue = split[0] + split[1] + "00";
                }
                catch
                {
                    phValue = "0";
                }
            }
            else
            {
                guiValue = "0";
                hwValue = "0";
                phValue = "0";
            }
        }

        /// <summary>
        /// Only the reset button's Tag is accepted, compared without regard to letter case. Any
        /// other value returns an error and leaves the buttons alone.
        /// </summary>
        private CyErrorCode SetAcquireMode(XmlNode controlNode)
        {
            XmlNodeList modeNodes = controlNode.SelectNodes("ACQUIRE_MODE");
            if (modeNodes == null || modeNodes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode modeNode = modeNodes[0];
            if (modeNode.Attributes == null || modeNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            string mode = modeNode.Attributes["PH_Value"].Value.ToUpper();

            if (mode == m_form.rbReset_SWD.Tag.ToString().ToUpper())
            {
                m_form.rbReset_SWD.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid acquire mode attribute value");
            }

            return CyErrorCode.OK;
        }

        /// <summary>
        /// PH_Value must be an integer: positive checks power on, zero checks power off, and a
        /// negative value returns an error. For example, "0" checks the power-off button.
        /// </summary>
        private CyErrorCode SetPower(XmlNode controlNode)
        {
            int power;
            XmlNodeList powerNodes = controlNode.SelectNodes("POWER");
            if (powerNodes == null || powerNodes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode powerNode = powerNodes[0];
            if (powerNode.Attributes == null || powerNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            // Check the Power.
            if (!int.TryParse(powerNode.Attributes["PH_Value"].Value, out power))
            {
                return new CyErrorCode("Incorrect format value specified.");
            }

            // Set UI according to Power.
            if (power > 0)
            {
                m_form.rbPowerOn_SWD.Checked = true;
            }
            else if (power == 0)
            {
                m_form.rbPowerOff_SWD.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid power attribute value");
            }

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Matches the voltage by its GUI_Value text, not by PH_Value.
        /// </summary>
        private CyErrorCode SetVoltage(XmlNode controlNode)
        {
            XmlNodeList voltageNodes = controlNode.SelectNodes("VOLTAGE");
            if (voltageNodes == null || voltageNodes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode voltageNode = voltageNodes[0];
            if (voltageNode.Attributes == null || voltageNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            string voltage = voltageNode.Attributes["GUI_Value"].Value;
            // FindString returns the index of the first item beginning with the given text,
            // ignoring case, or -1 when none does.
            int ind = m_form.cbVoltage_SWD.FindString(voltage);
            if (ind > 0)
            {
                // The right-hand assignment runs first, so m_prevVoltageIndex already equals the
                // new index when SelectedIndexChanged fires. The handler then sees no change and
                // skips the over-voltage check for values loaded from XML.
                m_form.cbVoltage_SWD.SelectedIndex = m_prevVoltageIndex = ind;
            }
            else
            {
                // Every other result falls back to the first item, with the same ordering effect
                // on m_prevVoltageIndex, and still returns an error.
                m_form.cbVoltage_SWD.SelectedIndex = m_prevVoltageIndex = 0;
                return new CyErrorCode("Bad voltage value provided for KitProg3_SWD!");
            }

            return CyErrorCode.OK;
        }

        #endregion

        /// <summary>
        /// Builds a fresh document per call, with ACQUIRE_MODE, POWER and VOLTAGE always in that
        /// order. Attributes are filled by position, so the Append order must match the indexes 0
        /// to 2.
        /// </summary>
        public override XmlDocument GetData()
        {
            string guiValue, hwValue, phValue;
            XmlDocument xmlDoc = new XmlDocument();

            xmlDoc.AppendChild(xmlDoc.CreateElement("","CONTROL",""));

            XmlNode portSettings = xmlDoc.LastChild;
            XmlAttributeCollection xmlattc = portSettings.Attributes;
            if (xmlattc != null)
            {
                xmlattc.Append(xmlDoc.CreateAttribute("PORT_TYPE"));
                xmlattc[0].Value = PortType;

                xmlattc.Append(xmlDoc.CreateAttribute("PROTOCOL"));
                xmlattc[1].Value = Protocol.ToString();
            }

            portSettings.AppendChild(xmlDoc.CreateElement("", "ACQUIRE_MODE", ""));
            XmlNode acquire_mode = portSettings.LastChild;
            GetAcquireModeValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection acquireCollection = acquire_mode.Attributes;
            if (acquireCollection != null)
            {
                acquireCollection.Append(xmlDoc.CreateAttribute("GUI_Value"));
                acquireCollection[0].Value = guiValue;
                            
                acquireCollection.Append(xmlDoc.CreateAttribute("HW_Value"));
                acquireCollection[1].Value = hwValue;

                acquireCollection.Append(xmlDoc.CreateAttribute("PH_Value"));
                acquireCollection[2].Value = phValue;
            }

            portSettings.AppendChild(xmlDoc.CreateElement("", "POWER", ""));
            XmlNode portPower = portSettings.LastChild;
            GetPowerValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection powerCollection = portPower.Attributes;
            if (powerCollection != null)
            {
                powerCollection.Append(xmlDoc.CreateAttribute("GUI_Value"));
                powerCollection[0].Value = guiValue;

                powerCollection.Append(xmlDoc.CreateAttribute("HW_Value"));
                powerCollection[1].Value = hwValue;

                powerCollection.Append(xmlDoc.CreateAttribute("PH_Value"));
                powerCollection[2].Value = phValue;
            }

            portSettings.AppendChild(xmlDoc.CreateElement("", "VOLTAGE", ""));
            XmlNode portVoltage = portSettings.LastChild;
            GetVoltageValue(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection voltageCollection = portVoltage.Attributes;
            if (voltageCollection != null)
            {
                voltageCollection.Append(xmlDoc.CreateAttribute("GUI_Value"));
                voltageCollection[0].Value = guiValue;

                voltageCollection.Append(xmlDoc.CreateAttribute("HW_Value"));
                voltageCollection[1].Value = hwValue;

                voltageCollection.Append(xmlDoc.CreateAttribute("PH_Value"));
                voltageCollection[2].Value = phValue;
            }

            return xmlDoc;
        }

        public override CyErrorCode SetData(XmlDocument xmldoc)
        {
            // The FAIL start value is never returned, since the count check below guarantees at
            // least one pass through the switch.
            CyErrorCode err = CyErrorCode.FAIL;
            if (xmldoc.ChildNodes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            int childCount = xmldoc.ChildNodes[0].ChildNodes.Count;
            if (childCount <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode ctrlNode = xmldoc.ChildNodes[0];
            {
                // Children are handled in document order, and each setter reads the first element
                // with its name. An unknown tag stops the loop with an error, but changes from
                // earlier children stay on the form.
                for (int i = 0; i < childCount; ++i)
                {
                    XmlNode xmltmp = ctrlNode.ChildNodes[i];
                    switch (xmltmp.Name)
                    {
                        case "ACQUIRE_MODE":
                            err = SetAcquireMode(ctrlNode);
                            break;

                        case "POWER":
                            err = SetPower(ctrlNode);
                            break;

                        case "VOLTAGE":
                            err = SetVoltage(ctrlNode);
                            break;

                        default:
                            err = new CyErrorCode("Not valid xml tag found");
                            break;
                    }

                    // Interrupt loop if error occur.
                    if (err.IsNotOk)
                    {
                        break;
                    }
                }
            }

            return err;
        }

        public override Control GetControl()
        {
            // The new form is built from the current one and replaces it, so handlers go on its
            // controls here. m_prevVoltageIndex and m_revertingVoltage keep their values across
            // the swap.
            m_form = new ControlsKitProg3(m_form);

            // Subscribe to get control back
            EventHandler controlChanged = new EventHandler(Handler_OnControlChanged);
            m_form.cbVoltage_SWD.SelectedIndexChanged += controlChanged;
            m_form.rbReset_SWD.CheckedChanged += controlChanged;
            m_form.rbPowerOn_SWD.CheckedChanged += controlChanged;
            m_form.rbPowerOff_SWD.CheckedChanged += controlChanged;

            return m_form.ctrl_KitProg3_SWD;
        }

        #region " Events "

        /// <summary>
        /// A rejected voltage sets m_revertingVoltage, restores the old index and returns without
        /// notifying. Restoring the index raises SelectedIndexChanged again, and that nested call
        /// only clears the flag and fires the notification, so one notification follows a rejected
        /// choice.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            if (m_revertingVoltage)
            {
                m_revertingVoltage = false;
            }
            else
            {
                // Check the possibility to program at new voltage
                var comboBox_Voltage = sender as ComboBox;
                // Only the voltage combo box is screened, and only while it is visible and
                // enabled. Button changes and a hidden or disabled combo box go straight to the
                // notification without touching m_prevVoltageIndex.
                if (comboBox_Voltage != null &&
                    comboBox_Voltage.Visible && comboBox_Voltage.Enabled &&
                    comboBox_Voltage == m_form.cbVoltage_SWD)
                {
                    // An unchanged index, as left by SetVoltage, which records the index before
                    // selecting it, skips the check.
                    if (comboBox_Voltage.SelectedIndex != m_prevVoltageIndex)
                    {
                        // The selected text, such as "3.3", is passed as shown, and any non-OK
                        // result rejects the choice.
                        var error = CyPortManager.CheckOverVoltage(comboBox_Voltage.Text, true);
                        if (error.IsNotOk)
                        {
                            m_revertingVoltage = true;
                            // With no accepted index yet (-1), the first item is used instead.
                            comboBox_Voltage.SelectedIndex = m_prevVoltageIndex < 0 ? 0 : m_prevVoltageIndex;
                            return;
                        }
                    }
                    // Reached after a passed check or an unchanged index; records the current
                    // selection as the last accepted one.
                    m_prevVoltageIndex = comboBox_Voltage.SelectedIndex;
                }
            }

            Fire_OnControlChanged();
        }

        #endregion
    }
}
