/*
 * Connects the SPI settings on a ControlsKitProg3Bridge form to an XML settings document: the
 * frequency combo box and the bit order, clock mode and power buttons. GetData calls one
 * Get…Values helper per setting. It writes a CONTROL element with port type and protocol
 * attributes and FREQUENCY, SHIFT_DIR, MODE and POWER children, each carrying GUI_Value, HW_Value
 * and PH_Value. SetData sends each child of CONTROL by name to a Set… helper, which reads the
 * PH_Value of the first element with that name and updates the matching control; it stops at the
 * first error. UpdateSpiFrequencies refills the frequency list, and the constructor and GetControl
 * attach one handler to every control so user changes raise the base class notification.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using PP_Accessor;

namespace PP_PC_Wrapper.Controls
{
    public class AdapterKitProg3SPI : AdapterBase
    {
        /// <summary>
        /// Form holding the SPI controls; every getter and setter reads or writes it, and
        /// GetControl replaces it with a new instance.
        /// </summary>
        private ControlsKitProg3Bridge m_form;

        #region " Constructor "

        /// <summary>
        /// One shared handler goes on the frequency combo box and all eight buttons, so a change on
        /// any of them raises the adapter's change event.
        /// </summary>
        public AdapterKitProg3SPI(ControlsKitProg3Bridge frm)
        {
            PortType = "KitProg3_Bridge";
            Protocol = CyTransferProtocol.SPI;

            m_form = frm;

            // Subscribe to get control back.
            EventHandler controlChanged = new EventHandler(Handler_OnControlChanged);
            m_form.cbFreq.SelectedIndexChanged += controlChanged;
            m_form.rbMSB.CheckedChanged += controlChanged;
            m_form.rbLSB.CheckedChanged += controlChanged;
            m_form.rbMode00.CheckedChanged += controlChanged;
            m_form.rbMode01.CheckedChanged += controlChanged;
            m_form.rbMode02.CheckedChanged += controlChanged;
            m_form.rbMode03.CheckedChanged += controlChanged;
            m_form.rbInt_SPI.CheckedChanged += controlChanged;
            m_form.rbExt_SPI.CheckedChanged += controlChanged;
        }

        #endregion

        #region " Private methods "

        /// <summary>
        /// The combo box text must be a decimal integer, or int.Parse throws. HW_Value is that
        /// number in hex with lowercase digits and no leading zeros, while PH_Value keeps it in
        /// decimal; for example 1000000 gives "f4240" and "1000000".
        /// </summary>
        private void GetFrequencyValues(out string guiValue, out string hwValue, out string phValue)
        {
            guiValue = m_form.cbFreq.Text;
            int freq = int.Parse(m_form.cbFreq.Text);
            hwValue = Convert.ToString(freq, 16); // Converts Decimal to Hex
            phValue = freq.ToString();
        }

        /// <summary>
        /// MSB maps to hardware code "00" and LSB to "01". PH_Value comes from the button's Tag,
        /// which is what SetShiftDir compares against when reading back. With neither button
        /// checked, the MSB values are reported.
        /// </summary>
        private void GetShiftDirValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbMSB.Checked)
            {
                guiValue = m_form.rbMSB.Text;
                hwValue = "00";
                phValue = m_form.rbMSB.Tag.ToString();
            }
            else if (m_form.rbLSB.Checked)
            {
                guiValue = m_form.rbLSB.Text;
                hwValue = "01";
                phValue = m_form.rbLSB.Tag.ToString();
            }
            else
            {
                // Default values
                guiValue = m_form.rbMSB.Text;
                hwValue = "00";
                phValue = m_form.rbMSB.Tag.ToString();
            }
        }

        /// <summary>
        /// Each clock mode button maps to the hardware code with the same digits, "00" to "03", and
        /// uses its Tag as PH_Value. With no button checked, mode 00 is reported, so the out values
        /// are always set.
        /// </summary>
        private void GetModeValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbMode00.Checked)
            {
                guiValue = m_form.rbMode00.Text;
                hwValue = "00";
                phValue = m_form.rbMode00.Tag.ToString();
            }
            else if (m_form.rbMode01.Checked)
            {
                guiValue = m_form.rbMode01.Text;
                hwValue = "01";
                phValue = m_form.rbMode01.Tag.ToString();
            }
            else if (m_form.rbMode02.Checked)
            {
                guiValue = m_form.rbMode02.Text;
                hwValue = "02";
                phValue = m_form.rbMode02.Tag.ToString();
            }
            else if (m_form.rbMode03.Checked)
            {
                guiValue = m_form.rbMode03.Text;
                hwValue = "03";
                phValue = m_form.rbMode03.Tag.ToString();
            }
            else
            {
                // Default values
                guiValue = m_form.rbMode00.Text;
                hwValue = "00";
                phValue = m_form.rbMode00.Tag.ToString();
            }
        }

        /// <summary>
        /// HW_Value here is the word "Ext" or "Int" rather than a numeric code. With neither button
        /// checked, the internal power values are reported.
        /// </summary>
        private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbExt_SPI.Checked)
            {
                guiValue = m_form.rbExt_SPI.Text;
                hwValue = "Ext";
                phValue = m_form.rbExt_SPI.Tag.ToString();
            }
            else if (m_form.rbInt_SPI.Checked)
            {
                guiValue = m_form.rbInt_SPI.Text;
                hwValue = "Int";
                phValue = m_form.rbInt_SPI.Tag.ToString();
            }
            else
            {
                // Default values
                guiValue = m_form.rbInt_SPI.Text;
                hwValue = "Int";
                phValue = m_form.rbInt_SPI.Tag.ToString();
            }
        }

        /// <summary>
        /// No hardware value is produced here. The PH_Value string is accepted only when the combo
        /// box items contain an equal entry, and is then handed back unchanged as the text to
        /// display. On any mismatch guiValue stays empty and a frequency error is returned.
        /// </summary>
        private CyErrorCode ConvertPhFreqToHw(string phValue, out string guiValue)
        {
            guiValue = string.Empty;

            if (m_form.cbFreq.Items.Contains(phValue))
            {
                guiValue = phValue;
                return CyErrorCode.OK;
            }

            return new CyErrorCode(string.Format("Incorrect {0} parameter specified.", "frequency"));
        }

        /// <summary>
        /// Uses the first FREQUENCY element under the node, whichever child led to the call, so a
        /// repeated FREQUENCY element re-applies the first one.
        /// </summary>
        private CyErrorCode SetFrequency(XmlNode controlNode)
        {
            string guiValue;
            XmlNodeList frequencyNodes = controlNode.SelectNodes("FREQUENCY");
            if (frequencyNodes == null || frequencyNodes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode frequencyNode = frequencyNodes[0];
            if (frequencyNode.Attributes == null || frequencyNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            CyErrorCode err = ConvertPhFreqToHw(frequencyNode.Attributes["PH_Value"].Value, out guiValue);
            if (err.IsNotOk)
            {
                return err;
            }

            // Setting the text can change the combo box selection and so raise
            // SelectedIndexChanged and the change event.
            m_form.cbFreq.Text = guiValue;

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Reads the first SHIFT_DIR element and checks the button whose Tag matches its PH_Value.
        /// A value matching neither button returns an error and leaves both buttons as they were.
        /// </summary>
        private CyErrorCode SetShiftDir(XmlNode controlNode)
        {
            XmlNodeList shiftNodes = controlNode.SelectNodes("SHIFT_DIR");
            if (shiftNodes == null || shiftNodes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode shiftNode = shiftNodes[0];
            if (shiftNode.Attributes == null || shiftNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            // Both sides are upper-cased, so a PH_Value that differs from a Tag only in letter
            // case still matches.
            string shift_dir = shiftNode.Attributes["PH_Value"].Value.ToUpper();

            if (shift_dir == m_form.rbMSB.Tag.ToString().ToUpper())
            {
                m_form.rbMSB.Checked = true;
            }
            else if (shift_dir == m_form.rbLSB.Tag.ToString().ToUpper())
            {
                m_form.rbLSB.Checked = true;
            }
            else
            {
                return new CyErrorCode(string.Format("Not valid {0} attribute value", "shift direction"));
            }

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Reads the first MODE element and checks whichever of the four mode buttons has a
        /// matching Tag.
        /// </summary>
        private CyErrorCode SetMode(XmlNode controlNode)
        {
            XmlNodeList modeNodes = controlNode.SelectNodes("MODE");
            if (modeNodes == null || modeNodes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode modeNode = modeNodes[0];
            if (modeNode.Attributes == null || modeNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            // Unlike shift direction, the mode value is compared with each Tag exactly, including
            // letter case. No match leaves the buttons unchanged and returns an error.
            string mode = modeNode.Attributes["PH_Value"].Value;

            if (mode == m_form.rbMode00.Tag.ToString())
            {
                m_form.rbMode00.Checked = true;
            }
            else if (mode == m_form.rbMode01.Tag.ToString())
            {
                m_form.rbMode01.Checked = true;
            }
            else if (mode == m_form.rbMode02.Tag.ToString())
            {
                m_form.rbMode02.Checked = true;
            }
            else if (mode == m_form.rbMode03.Tag.ToString())
            {
                m_form.rbMode03.Checked = true;
            }
            else
            {
                return new CyErrorCode(string.Format("Not valid {0} attribute value", "mode"));
            }

            return CyErrorCode.OK;
        }

        /// <summary>
        /// PH_Value must parse as an integer before any button is touched; text such as "on"
        /// returns a format error straight away.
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
            string str = powerNode.Attributes["PH_Value"].Value;
            // Any positive number selects internal power; for example "3300" checks the internal
            // button. Zero or a negative number is accepted only when its text equals the external
            // button's Tag string; otherwise an error is returned.
            if (power > 0)
            {
                m_form.rbInt_SPI.Checked = true;
            }
            else if (str == m_form.rbExt_SPI.Tag.ToString())
            {
                m_form.rbExt_SPI.Checked = true;
            }
            else
            {
                return new CyErrorCode(string.Format("Not valid {0} attribute value", "power"));
            }

            return CyErrorCode.OK;
        }

        #endregion

        #region " Public methods "
        /// <summary>
        /// Updates frequencies on UI based on new list of frequencies
        /// </summary>
        /// <param name="frequenciesList">List of supported frequencies</param>
        public void UpdateSpiFrequencies(List<int> frequenciesList)
        {
            // Saved before the items are replaced so the previous frequency can be put back
            // afterwards.
            string currFreq = m_form.cbFreq.Text;

            // Update combobox with new values
            m_form.cbFreq.Items.Clear();
            // New items are stored as boxed integers, one per list entry, in the order given.
            m_form.cbFreq.Items.AddRange(frequenciesList.ConvertAll(item => (object)item).ToArray());
            // Selecting index 0 gives a valid selection even when the old text is not in the new
            // list. It raises SelectedIndexChanged, and so the change event, and it throws for an
            // empty list.
            m_form.cbFreq.SelectedIndex = 0;
            // Puts the saved text back into the box after the list is rebuilt, so the frequency
            // shown before the update is kept.
            m_form.cbFreq.Text = currFreq;
        }

        /// <summary>
        /// Builds a fresh document per call, with the four children always in the order FREQUENCY,
        /// SHIFT_DIR, MODE, POWER. Attributes in each are set by position, so the Append order and
        /// the indexes 0 to 2 must stay in step.
        /// </summary>
        public override XmlDocument GetData()
        {
            string guiValue, hwValue, phValue;
            XmlDocument xmlDoc = new XmlDocument();

            xmlDoc.AppendChild(xmlDoc.CreateElement(string.Empty, "CONTROL", string.Empty));

            XmlNode portSettings = xmlDoc.LastChild;
            XmlAttributeCollection xmlattc = portSettings.Attributes;
            if (xmlattc != null)
            {
                xmlattc.Append(xmlDoc.CreateAttribute("PORT_TYPE"));
                xmlattc[0].Value = PortType;

                xmlattc.Append(xmlDoc.CreateAttribute("PROTOCOL"));
                xmlattc[1].Value = Protocol.ToString();
            }

            portSettings.AppendChild(xmlDoc.CreateElement(string.Empty, "FREQUENCY", string.Empty));
            XmlNode portFrequency = portSettings.LastChild;
            GetFrequencyValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection freqCollection = portFrequency.Attributes;
            if (freqCollection != null)
            {
                freqCollection.Append(xmlDoc.CreateAttribute("GUI_Value"));
                freqCollection[0].Value = guiValue;

                freqCollection.Append(xmlDoc.CreateAttribute("HW_Value"));
                freqCollection[1].Value = hwValue;

                freqCollection.Append(xmlDoc.CreateAttribute("PH_Value"));
                freqCollection[2].Value = phValue;
            }

            portSettings.AppendChild(xmlDoc.CreateElement(string.Empty, "SHIFT_DIR", string.Empty));
            XmlNode portShiftDir = portSettings.LastChild;
            GetShiftDirValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection shiftCollection = portShiftDir.Attributes;
            if (shiftCollection != null)
            {
                shiftCollection.Append(xmlDoc.CreateAttribute("GUI_Value"));
                shiftCollection[0].Value = guiValue;

                shiftCollection.Append(xmlDoc.CreateAttribute("HW_Value"));
                shiftCollection[1].Value = hwValue;

                shiftCollection.Append(xmlDoc.CreateAttribute("PH_Value"));
                shiftCollection[2].Value = phValue;
            }


            portSettings.AppendChild(xmlDoc.CreateElement(string.Empty, "MODE", string.Empty));
            XmlNode portMode = portSettings.LastChild;
            GetModeValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection modeCollection = portMode.Attributes;
            if (modeCollection != null)
            {
                modeCollection.Append(xmlDoc.CreateAttribute("GUI_Value"));
                modeCollection[0].Value = guiValue;

                modeCollection.Append(xmlDoc.CreateAttribute("HW_Value"));
                modeCollection[1].Value = hwValue;

                modeCollection.Append(xmlDoc.CreateAttribute("PH_Value"));
                modeCollection[2].Value = phValue;
            }

            portSettings.AppendChild(xmlDoc.CreateElement(string.Empty, "POWER", string.Empty));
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

            return xmlDoc;
        }

        /// <summary>
        /// Updates specific parameters of programming port.
        /// </summary>
        /// <param name="xmldoc">
        /// SPI-specific parameters:
        ///  FREQUENCY
        ///  POWER
        ///  SHIFT_DIR
        ///  MODE
        /// </param>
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
                // Children are handled in document order. Each setter looks up the first element
                // with its name, so a repeated element re-applies the first one. An unknown tag
                // stops the loop with an error, but changes made by earlier children stay on the
                // form.
                for (int i = 0; i < childCount; ++i)
                {
                    XmlNode xmltmp = ctrlNode.ChildNodes[i];
                    switch (xmltmp.Name)
                    {
                        case "FREQUENCY":
                            err = SetFrequency(ctrlNode);
                            break;

                        case "SHIFT_DIR":
                            err = SetShiftDir(ctrlNode);
                            break;

                        case "MODE":
                            err = SetMode(ctrlNode);
                            break;

                        case "POWER":
                            err = SetPower(ctrlNode);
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
            // The new form is built from the current one and replaces it, so handlers are attached
            // to its controls here. The returned control belongs to the new form, and later
            // GetData and SetData calls use it.
            m_form = new ControlsKitProg3Bridge(m_form);

            // Subscribe to get control back
            EventHandler controlChanged = new EventHandler(Handler_OnControlChanged);
            m_form.cbFreq.SelectedIndexChanged += controlChanged;
            m_form.rbMSB.CheckedChanged += controlChanged;
            m_form.rbLSB.CheckedChanged += controlChanged;
            m_form.rbMode00.CheckedChanged += controlChanged;
            m_form.rbMode01.CheckedChanged += controlChanged;
            m_form.rbMode02.CheckedChanged += controlChanged;
            m_form.rbMode03.CheckedChanged += controlChanged;
            m_form.rbInt_SPI.CheckedChanged += controlChanged;
            m_form.rbExt_SPI.CheckedChanged += controlChanged;

            return m_form.ctrl_Kitprog3_SPI;
        }

        #endregion

        #region " Events "

        /// <summary>
        /// Forwards every change from the combo box or any button to the base class without
        /// filtering.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            Fire_OnControlChanged();
        }

        #endregion
    }
}
