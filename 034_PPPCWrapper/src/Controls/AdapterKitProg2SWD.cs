/*
 * Binds the SWD page of a ControlsKitProg2 form to an XML settings document for the KitProg2 port.
 * GetData reads the acquire-mode, power and voltage controls through the Get*Values helpers and
 * writes each one as a GUI_Value/HW_Value/PH_Value triple under a CONTROL root. SetData walks that
 * root's children and pushes the values back into the controls through the Set* methods. Every
 * control change goes through Handler_OnControlChanged, which checks a new voltage choice with
 * CyPortManager.CheckOverVoltage before raising the base class change notification. GetControl
 * swaps in a new form instance, so the subscriptions are made again against it.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using PP_Accessor;

namespace PP_PC_Wrapper.Controls
{
	public class AdapterKitProg2SWD: AdapterBase
	{
        #region members

        /// <summary>
        /// Form whose controls are read and written. It is replaced in GetControl, and the
        /// handler's identity check compares against whichever instance it holds at that moment.
        /// </summary>
        private ControlsKitProg2 m_form;
        /// <summary>
        /// Set just before the handler reverts a rejected voltage, so that the SelectedIndexChanged
        /// raised by that revert is swallowed instead of being checked and reported again.
        /// </summary>
        private bool m_revertingVoltage;
        /// <summary>
        /// Last voltage index accepted by the handler or loaded by SetVoltage. It stays -1 until
        /// then, and in that case a rejected choice reverts to index 0.
        /// </summary>
        private int m_prevVoltageIndex = -1;

        #endregion members

		#region constructors

		/// <summary>
		/// Stamps the port type and protocol that GetData writes, then routes changes of all four
		/// SWD controls to the one handler.
		/// </summary>
		public AdapterKitProg2SWD(ControlsKitProg2 form)
		{
			PortType = "KitProg2";
			Protocol = CyTransferProtocol.CY_PROTOCOL_SWD;
			m_form = form;
			m_form.cbVoltage_SWD.SelectedIndexChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbReset_SWD.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbPowerOn_SWD.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbPowerOff_SWD.CheckedChanged += new EventHandler(Handler_OnControlChanged);
		}
		#endregion constructors

        #region private property methods

        /// <summary>
        /// Reset is the only acquire mode. The triple is always built from the Reset radio button,
        /// whichever control is checked, with a fixed hardware string.
        /// </summary>
        private void GetAcquireModeValues (out string guiValue, out string hwValue, out string phValue)
        {
            guiValue = m_form.rbReset_SWD.Text;
            hwValue = "Reset";
            phValue = m_form.rbReset_SWD.Tag.ToString();
        }

        /// <summary>
        /// Maps the checked power button to Int (on) or Ext (off). With neither button checked it
        /// reports the power-on values, so the output is never empty.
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
		/// With no selection all three values are "0". Otherwise the displayed text serves as both
		/// the GUI value and the hardware value.
		/// </summary>
		private void GetVoltageValue (out string guiValue, out string hwValue, out string phValue)
		{
			if (m_form.cbVoltage_SWD.SelectedIndex >= 0)
			{
				guiValue = m_form.cbVoltage_SWD.Text;
				hwValue = m_form.cbVoltage_SWD.Text;
				// Painfully by old hardware requirement voltage value should be sent as a decimal integer...
				try
				{
					// Drops the dot and appends two zeros, for example "3.3" -> "3"+"3"+"00" =
					// "3300". Text without a dot makes split[1] throw, and the catch turns that
					// into "0". Anything after a second dot is ignored.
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

		#endregion private property methods

		#region private xml data methods

		/// <summary>
		/// Reads PH_Value of the first ACQUIRE_MODE child of controlNode and compares it
		/// case-insensitively with the Reset button's Tag. Any other value returns an error and
		/// leaves the form unchanged.
		/// </summary>
		private CyErrorCode SetAcquireMode(XmlNode controlNode)
		{
			XmlNodeList nodeAcquireMode = controlNode.SelectNodes("ACQUIRE_MODE");
			if ((nodeAcquireMode == null) || (nodeAcquireMode.Count <= 0)) return new CyErrorCode("Incorrect xml structure");

			XmlNode nodeAcquireModeType = nodeAcquireMode[0];
			if ((nodeAcquireModeType.Attributes == null) || (nodeAcquireModeType.Attributes.Count <= 0)) return new CyErrorCode("Incorrect xml structure");

			string phValue = nodeAcquireModeType.Attributes["PH_Value"].Value.ToUpper();

			if (phValue == m_form.rbReset_SWD.Tag.ToString().ToUpper())
				m_form.rbReset_SWD.Checked = true;
			else
				return new CyErrorCode("Not valid acquire mode attribute value");
			return CyErrorCode.OK;
		}

		private CyErrorCode SetPower(XmlNode controlNode)
		{
			XmlNodeList nodePower = controlNode.SelectNodes("POWER");
			if ((nodePower == null) || (nodePower.Count <= 0)) return new CyErrorCode("Incorrect xml structure");
			XmlNode nodePowerType = nodePower[0];
			if ((nodePowerType.Attributes == null) || (nodePowerType.Attributes.Count <= 0)) return new CyErrorCode("Incorrect xml structure");

            // PH_Value must parse as an integer. A positive value selects power on, zero selects
            // power off, and a negative value is rejected.
            if (!Int32.TryParse(nodePowerType.Attributes["PH_Value"].Value, out int phValue)) return new CyErrorCode("Incorrect format value specified.");

            if (phValue > 0)
            {
                m_form.rbPowerOn_SWD.Checked = true;
            }
            else if (phValue == 0)
            {
                m_form.rbPowerOff_SWD.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid power attribute value");
            }

			return CyErrorCode.OK;
		}

		private CyErrorCode SetVoltage(XmlNode controlNode)
		{
			XmlNodeList nodeVoltage = controlNode.SelectNodes("VOLTAGE");
			if ((nodeVoltage == null) || (nodeVoltage.Count <= 0)) return new CyErrorCode("Incorrect xml structure");
			XmlNode nodeVoltageType = nodeVoltage[0];
			if ((nodeVoltageType.Attributes == null) || (nodeVoltageType.Attributes.Count <= 0)) return new CyErrorCode("Incorrect xml structure");
			// The voltage is matched by its GUI_Value text through ComboBox.FindString, which is a
			// prefix search over the items. PH_Value is not used here.
			string guiValue = nodeVoltageType.Attributes["GUI_Value"].Value;
			
			int ind = m_form.cbVoltage_SWD.FindString(guiValue);
            if (ind > 0)
            {
                // m_prevVoltageIndex is assigned before the SelectedIndex setter runs. The
                // SelectedIndexChanged that the setter raises therefore finds the index unchanged,
                // skips the overvoltage check and only reports the change.
                m_form.cbVoltage_SWD.SelectedIndex = m_prevVoltageIndex = ind;
            }
            else
            {
                // Otherwise the first item is selected and an error is returned, which stops
                // SetData.
                m_form.cbVoltage_SWD.SelectedIndex = m_prevVoltageIndex = 0;
                return new CyErrorCode("Bad voltage value provided for KitProg2_SWD!");
            }
            return CyErrorCode.OK;
		}

		#endregion private xml data methods

		#region overrides

		/// <summary>
		/// Builds a fresh document on each call. The attribute writes below index by position, so
		/// they depend on each Append landing after the earlier ones.
		/// </summary>
		public override XmlDocument GetData()
		{
			XmlNode rootNode;
			XmlNode childNode;
			XmlDocument xmlDocCtrl = new XmlDocument();

			// create a root node
			xmlDocCtrl.AppendChild(xmlDocCtrl.CreateElement("", "CONTROL", ""));
			rootNode = xmlDocCtrl.LastChild;
			// add root node attributes
			if (rootNode.Attributes != null)
			{
				rootNode.Attributes.Append(xmlDocCtrl.CreateAttribute("PORT_TYPE"));
				rootNode.Attributes[0].Value = PortType;
				rootNode.Attributes.Append(xmlDocCtrl.CreateAttribute("PROTOCOL"));
				rootNode.Attributes[1].Value = Protocol.ToString();
			}
			// acquire mode node
			rootNode.AppendChild(xmlDocCtrl.CreateElement("", "ACQUIRE_MODE", ""));
			childNode = rootNode.LastChild;
			GetAcquireModeValues(out string guiValue, out string hwValue, out string phValue);
			if (childNode.Attributes != null)
			{
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("GUI_Value"));
				childNode.Attributes[0].Value = guiValue;
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("HW_Value"));
				childNode.Attributes[1].Value = hwValue;
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("PH_Value"));
				childNode.Attributes[2].Value = phValue;
			}

			// power node
			rootNode.AppendChild(xmlDocCtrl.CreateElement("", "POWER", ""));
			childNode = rootNode.LastChild;
			GetPowerValues(out guiValue,out hwValue, out phValue);
			if (childNode.Attributes != null)
			{
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("GUI_Value"));
				childNode.Attributes[0].Value = guiValue;
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("HW_Value"));
				childNode.Attributes[1].Value = hwValue;
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("PH_Value"));
				childNode.Attributes[2].Value = phValue;
			}
			
			// voltage node
			rootNode.AppendChild(xmlDocCtrl.CreateElement("", "VOLTAGE", ""));
			childNode = rootNode.LastChild;
			GetVoltageValue(out guiValue, out hwValue, out phValue);
			if (childNode.Attributes != null)
			{
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("GUI_Value"));
				childNode.Attributes[0].Value = guiValue;
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("HW_Value"));
				childNode.Attributes[1].Value = hwValue;
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("PH_Value"));
				childNode.Attributes[2].Value = phValue;
			}

			return xmlDocCtrl;
		}

		/// <summary>
		/// Takes the document's first child node as the CONTROL root, so a leading declaration or
		/// comment would be taken instead and fail with the structure error. Each child tag is sent
		/// to its setter. The setter receives the root and re-selects the first element of that
		/// name, so a repeated tag applies the first element again. An unknown tag or a failed
		/// setter ends the loop, and its error is returned.
		/// </summary>
		public override CyErrorCode SetData(XmlDocument xmldoc)
		{
            // FAIL would only survive if the loop never ran, and the optionsCount check rules that
            // out.
            CyErrorCode setResult = CyErrorCode.FAIL;
			if (xmldoc.ChildNodes.Count <= 0) return new CyErrorCode("Incorrect xml structure");
			XmlNode rootNode = xmldoc.ChildNodes[0];
            int optionsCount = xmldoc.ChildNodes[0].ChildNodes.Count;
			if (optionsCount <= 0) return new CyErrorCode("Incorrect xml structure");
			for (int i = 0; i < optionsCount; i++)
			{
				XmlNode node = rootNode.ChildNodes[i];
				switch (node.Name)
				{
					case "ACQUIRE_MODE":
						setResult = SetAcquireMode(rootNode);
						break;
					case "POWER":
						setResult = SetPower(rootNode);
						break;
					case "VOLTAGE":
						setResult = SetVoltage(rootNode);
						break;
					default:
						setResult = new CyErrorCode("Not valid xml tag found");
						break;
				}
				if (setResult.IsNotOk) break;
			}
			return setResult;
		}

		/// <summary>
		/// Wraps the current form in a new ControlsKitProg2 and makes it current. m_form has to be
		/// updated before the subscriptions are attached, so that the handler's identity check
		/// matches the new voltage box.
		/// </summary>
		public override Control GetControl()
		{
			m_form = new ControlsKitProg2 (m_form);
			m_form.cbVoltage_SWD.SelectedIndexChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbReset_SWD.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbPowerOn_SWD.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbPowerOff_SWD.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			return m_form.ctrl_KitProg2_SWD;
		}
		#endregion overrides

        #region handlers

        /// <summary>
        /// A radio button, or a combo box other than the current visible and enabled voltage box,
        /// goes straight to Fire_OnControlChanged.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            // This is the nested call raised by the revert below: clear the flag and report
            // nothing.
            if (m_revertingVoltage)
            {
                m_revertingVoltage = false;
                return;
            }

            if (sender is ComboBox cb)
            {
                if (cb.Visible && cb.Enabled && ReferenceEquals(cb, m_form.cbVoltage_SWD))
                {
                    // Only a changed index is checked. Re-selecting the accepted voltage, or a
                    // selection preset by SetVoltage, passes straight through.
                    if (cb.SelectedIndex != m_prevVoltageIndex)
                    {
                        CyErrorCode checkOvervoltage = CyPortManager.CheckOverVoltage(cb.Text, true);
                        if (checkOvervoltage.IsNotOk)
                        {
                            // Reverting to the previous index (0 when none was accepted yet)
                            // raises SelectedIndexChanged again synchronously. The flag makes that
                            // nested call return early, and this call returns without firing
                            // either.
                            m_revertingVoltage = true;
                            cb.SelectedIndex = m_prevVoltageIndex < 0 ? 0 : m_prevVoltageIndex;
                            return;
                        }
                    }

                    // Recorded only after the check passes, so the next rejected choice reverts to
                    // this index.
                    m_prevVoltageIndex = cb.SelectedIndex;
                }
            }

            Fire_OnControlChanged();
        }

        #endregion
	}
}
