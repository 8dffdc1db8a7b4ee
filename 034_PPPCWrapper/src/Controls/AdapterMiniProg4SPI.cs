/*
 * Connects the SPI part of a MiniProg4 bridge form to the adapter interface, turning the form's
 * frequency combo box and its shift direction, mode and voltage radio buttons into an XML settings
 * document and back. GetData builds a CONTROL element with FREQUENCY, SHIFT_DIR, MODE and POWER
 * children from the Get*Values helpers. SetData routes each child to a Set* method that selects
 * the matching control, and each selection raises an event into Handler_OnControlChanged.
 * UpdateSpiFrequencies replaces the combo box items and keeps the typed text. GetControl swaps
 * m_form for a copy and wires the same handler to it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using PP_Accessor;

namespace PP_PC_Wrapper.Controls
{
	public class AdapterMiniProg4SPI : AdapterBase
	{
		/// <summary>
		/// Form holding the SPI controls. It is replaced by a copy in GetControl, after which every
		/// method uses that copy.
		/// </summary>
		private ControlsMiniProg4Bridge m_form;
		
		// For handling exceptional cases, when we should restore the last checked voltage radio button.
		private RadioButton m_lastCheckedVoltageRb = null;

		/// <summary>
		/// One handler serves the frequency combo box and all ten radio buttons, so any setting
		/// change reaches Handler_OnControlChanged.
		/// </summary>
		public AdapterMiniProg4SPI(ControlsMiniProg4Bridge form)
		{
			this.PortType = "MiniProg4_Bridge";
			this.Protocol = CyTransferProtocol.CY_COMM_SPI;
			this.m_form = form;
			EventHandler handler = new EventHandler(Handler_OnControlChanged);
			this.m_form.cbFreq.SelectedIndexChanged += handler;
			this.m_form.rbMSB.CheckedChanged += handler;
			this.m_form.rbLSB.CheckedChanged += handler;
			this.m_form.rbMode00.CheckedChanged += handler;
			this.m_form.rbMode01.CheckedChanged += handler;
			this.m_form.rbMode02.CheckedChanged += handler;
			this.m_form.rbMode03.CheckedChanged += handler;
			this.m_form.rbExt_SPI.CheckedChanged += handler;
			this.m_form.rb50V_SPI.CheckedChanged += handler;
			this.m_form.rb33V_SPI.CheckedChanged += handler;
			this.m_form.rb25V_SPI.CheckedChanged += handler;
			this.m_form.rb18V_SPI.CheckedChanged += handler;
		}

		/// <summary>
		/// Takes the frequency from the combo box text, so int.Parse throws if the text is not a
		/// whole number. The hardware value is lowercase hexadecimal with no padding, and the PH
		/// value is the decimal form. For example, text "1000" gives ("1000", "3e8", "1000").
		/// </summary>
		private void GetFrequencyValues(out string guiValue, out string hwValue, out string phValue)
		{
			guiValue = this.m_form.cbFreq.Text;
			int nFrequency = int.Parse(this.m_form.cbFreq.Text);
			hwValue = Convert.ToString(nFrequency, 16);
			phValue = nFrequency.ToString();
		}
		
		/// <summary>
		/// MSB is tested first and is also the fallback when neither button is checked. The PH
		/// value comes from the button's Tag.
		/// </summary>
		private void GetShiftDirValues(out string guiValue, out string hwValue, out string phValue)
		{
			if (this.m_form.rbMSB.Checked)
			{
				guiValue = this.m_form.rbMSB.Text;
				hwValue  = "00";
				phValue  = this.m_form.rbMSB.Tag.ToString();
			}
			else if (this.m_form.rbLSB.Checked)
			{
				guiValue = this.m_form.rbLSB.Text;
				hwValue  = "01";
				phValue  = this.m_form.rbLSB.Tag.ToString();
			}
			else
			{
				guiValue = this.m_form.rbMSB.Text;
				hwValue  = "00";
				phValue  = this.m_form.rbMSB.Tag.ToString();
			}
		}
		/// <summary>
		/// Modes are tested in order 00 to 03 and the first checked one wins. If none is checked,
		/// mode 00 is reported.
		/// </summary>
		private void GetModeValues(out string guiValue, out string hwValue, out string phValue)
		{
			if (this.m_form.rbMode00.Checked)
			{
				guiValue = this.m_form.rbMode00.Text;
				hwValue  = "00";
				phValue  = this.m_form.rbMode00.Tag.ToString();
			}
			else if (this.m_form.rbMode01.Checked)
			{
				guiValue = this.m_form.rbMode01.Text;
				hwValue  = "01";
				phValue  = this.m_form.rbMode01.Tag.ToString();
			}
			else if (this.m_form.rbMode02.Checked)
			{
				guiValue = this.m_form.rbMode02.Text;
				hwValue  = "02";
				phValue  = this.m_form.rbMode02.Tag.ToString();
			}
			else if (this.m_form.rbMode03.Checked)
			{
				guiValue = this.m_form.rbMode03.Text;
				hwValue  = "03";
				phValue  = this.m_form.rbMode03.Tag.ToString();
			}
			else
			{
				guiValue = this.m_form.rbMode00.Text;
				hwValue  = "00";
				phValue  = this.m_form.rbMode00.Tag.ToString();
			}
		}


		/// <summary>
		/// The fallback is the external voltage button, so the result is never empty.
		/// </summary>
		private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
		{
			if (this.m_form.rb50V_SPI.Checked)
			{
				guiValue = this.m_form.rb50V_SPI.Text;
				hwValue  = "5.0";
				phValue  = this.m_form.rb50V_SPI.Tag.ToString();
			}
			else if (this.m_form.rb33V_SPI.Checked)
			{
				guiValue = this.m_form.rb33V_SPI.Text;
				hwValue  = "3.3";
				phValue  = this.m_form.rb33V_SPI.Tag.ToString();
			}
			else if (this.m_form.rb18V_SPI.Checked)
			{
				guiValue = this.m_form.rb18V_SPI.Text;
				hwValue  = "1.8";
				phValue  = this.m_form.rb18V_SPI.Tag.ToString();
			}
			else if (this.m_form.rb25V_SPI.Checked)
			{
				guiValue = this.m_form.rb25V_SPI.Text;
				hwValue  = "2.5";
				phValue  = this.m_form.rb25V_SPI.Tag.ToString();
			}
			else
			{
				guiValue = this.m_form.rbExt_SPI.Text;
				hwValue  = "Ext";
				phValue  = this.m_form.rbExt_SPI.Tag.ToString();
			}
		}
		
		/// <summary>
		/// Accepts phValue only if cbFreq.Items contains an item equal to that string, and then
		/// returns it unchanged as the GUI value. Otherwise it returns an error, and guiValue stays
		/// empty.
		/// </summary>
		private CyErrorCode ConvertPhFreqToHw(string phValue, out string guiValue)
		{
			guiValue = string.Empty;
			if (this.m_form.cbFreq.Items.Contains(phValue))
			{
				guiValue = phValue;
				return CyErrorCode.OK;
			}
			return new CyErrorCode(string.Format("Incorrect {0} parameter specified.",
				"frequency"));
		}
		
		/// <summary>
		/// Reads the first FREQUENCY element's PH_Value and validates it against the combo box
		/// items. Assigning Text can change the selection and so raise SelectedIndexChanged into
		/// the handler.
		/// </summary>
		private CyErrorCode SetFrequency(XmlNode controlNode)
		{
			XmlNodeList nodeList = controlNode.SelectNodes("FREQUENCY");
			if (nodeList == null || nodeList.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}
			XmlNode freqNode = nodeList[0];
			if (freqNode.Attributes == null || freqNode.Attributes.Count <= 0 ||
				freqNode.Attributes["PH_Value"] == null)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			string guiFreqValue;
			CyErrorCode error = ConvertPhFreqToHw(freqNode.Attributes["PH_Value"].Value,
				out guiFreqValue);
			if (error.IsNotOk)
			{
				return error;
			}
			
			this.m_form.cbFreq.Text = guiFreqValue;
			
			return CyErrorCode.OK;
		}
		
		/// <summary>
		/// Both sides are upper-cased, so a PH_Value that differs from a Tag only in letter case
		/// still matches. A value matching neither Tag returns an error and leaves the buttons
		/// unchanged.
		/// </summary>
		private CyErrorCode SetShiftDir(XmlNode controlNode)
		{
			XmlNodeList nodeList = controlNode.SelectNodes("SHIFT_DIR");
			if (nodeList == null || nodeList.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}
			XmlNode freqNode = nodeList[0];
			if (freqNode.Attributes == null || freqNode.Attributes.Count <= 0 ||
				freqNode.Attributes["PH_Value"] == null)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			string shiftDir = freqNode.Attributes["PH_Value"].Value.ToUpper();
			if (shiftDir == this.m_form.rbMSB.Tag.ToString().ToUpper())
			{
				this.m_form.rbMSB.Checked = true;
			}
			else if (shiftDir == this.m_form.rbLSB.Tag.ToString().ToUpper())
			{
				this.m_form.rbLSB.Checked = true;
			}
			else
			{
				return new CyErrorCode(string.Format("Not valid {0} attribute value", "shift direction"));
			}
			return CyErrorCode.OK;
		}
		/// <summary>
		/// Unlike shift direction, the mode match is case-sensitive and exact against each button's
		/// Tag.
		/// </summary>
		private CyErrorCode SetMode(XmlNode controlNode)
		{
			XmlNodeList nodeList = controlNode.SelectNodes("MODE");
			if (nodeList == null || nodeList.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}
			XmlNode modeNode = nodeList[0];
			if (modeNode.Attributes == null || modeNode.Attributes.Count <= 0 ||
				modeNode.Attributes["PH_Value"] == null)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			string modeValue = modeNode.Attributes["PH_Value"].Value;
			if (modeValue == this.m_form.rbMode00.Tag.ToString())
			{
				this.m_form.rbMode00.Checked = true;
			}
			else if (modeValue == this.m_form.rbMode01.Tag.ToString())
			{
				this.m_form.rbMode01.Checked = true;
			}
			else if (modeValue == this.m_form.rbMode02.Tag.ToString())
			{
				this.m_form.rbMode02.Checked = true;
			}
			else if (modeValue == this.m_form.rbMode03.Tag.ToString())
			{
				this.m_form.rbMode03.Checked = true;
			}
			else
			{
				return new CyErrorCode(string.Format("Not valid {0} attribute value", "mode"));
			}
			return CyErrorCode.OK;
		}
		
		/// <summary>
		/// The PH_Value must parse as an int before any button comparison. A non-numeric value is
		/// rejected with a format error. After that, the raw string is matched exactly against each
		/// voltage Tag.
		/// </summary>
		private CyErrorCode SetPower(XmlNode controlNode)
		{
			XmlNodeList nodeList = controlNode.SelectNodes("POWER");
			if (nodeList == null || nodeList.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}
			XmlNode freqNode = nodeList[0];
			if (freqNode.Attributes == null || freqNode.Attributes.Count <= 0 ||
				freqNode.Attributes["PH_Value"] == null)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			int nFreqValue;
			if (!int.TryParse(freqNode.Attributes["PH_Value"].Value,
				out nFreqValue))
			{
				return new CyErrorCode(string.Format("Incorrect format value specified."));
			}

			string powValue = freqNode.Attributes["PH_Value"].Value;
			if (powValue == this.m_form.rb50V_SPI.Tag.ToString())
			{
				this.m_form.rb50V_SPI.Checked = true;
			}
			else if (powValue == this.m_form.rb33V_SPI.Tag.ToString())
			{
				this.m_form.rb33V_SPI.Checked = true;
			}
			else if (powValue == this.m_form.rb18V_SPI.Tag.ToString())
			{
				this.m_form.rb18V_SPI.Checked = true;
			}
			else if (powValue == this.m_form.rb25V_SPI.Tag.ToString())
			{
				this.m_form.rb25V_SPI.Checked = true;
			}
			else if (powValue == this.m_form.rbExt_SPI.Tag.ToString())
			{
				this.m_form.rbExt_SPI.Checked = true;
			}
			else
			{
				return new CyErrorCode(string.Format("Not valid {0} attribute value", "power"));
			}
			return CyErrorCode.OK;
		}

		/// <summary>
		/// Updates the SPI frequencies displayed in the UI with values in the Frequency Table
		/// </summary>
		public void UpdateSpiFrequencies(List<int> frequenciesList)
		{
			// The current text is kept so that the user's frequency survives the item replacement.
			string original = this.m_form.cbFreq.Text;
			this.m_form.cbFreq.Items.Clear();
			// The new items are boxed ints, not strings.
			this.m_form.cbFreq.Items.AddRange(frequenciesList.ConvertAll<object>(new Converter<int, object>(delegate(int item)
			{
				return (object)item;
			})).ToArray());
			// After Clear the index is -1, so setting 0 always raises SelectedIndexChanged and the
			// handler fires a notification. An empty list makes this assignment throw.
			this.m_form.cbFreq.SelectedIndex = 0;
			// Putting back the saved text can select a matching item or leave free text that no
			// longer matches any item.
			this.m_form.cbFreq.Text = original;
		}
		
		#region IPPAdapter implementation

		/// <summary>
		/// Four child elements are written in the order FREQUENCY, SHIFT_DIR, MODE, POWER. Each has
		/// GUI_Value, HW_Value and PH_Value at attribute indexes 0 to 2, fixed by the order of the
		/// Append calls.
		/// </summary>
		public override XmlDocument GetData()
		{
			XmlDocument xmldoc = new XmlDocument();
			xmldoc.AppendChild(xmldoc.CreateElement(string.Empty, "CONTROL", string.Empty));
			XmlNode controlNode = xmldoc.LastChild;
			XmlAttributeCollection controlNodeAttr = controlNode.Attributes;
			if (controlNodeAttr != null)
			{
				controlNodeAttr.Append(xmldoc.CreateAttribute("PORT_TYPE"));
				controlNodeAttr[0].Value = this.PortType;
				controlNodeAttr.Append(xmldoc.CreateAttribute("PROTOCOL"));
				controlNodeAttr[1].Value = this.Protocol.ToString();
			}

			controlNode.AppendChild(xmldoc.CreateElement(string.Empty, "FREQUENCY", string.Empty));
			string guiValue, hwValue, phValue;
			XmlNode childNode = controlNode.LastChild;
			GetFrequencyValues(out guiValue, out hwValue, out phValue);
			XmlAttributeCollection childNodeAttr = childNode.Attributes;
			if (childNodeAttr != null)
			{
				childNodeAttr.Append(xmldoc.CreateAttribute("GUI_Value"));
				childNodeAttr[0].Value = guiValue;
				childNodeAttr.Append(xmldoc.CreateAttribute("HW_Value"));
				childNodeAttr[1].Value = hwValue;
				childNodeAttr.Append(xmldoc.CreateAttribute("PH_Value"));
				childNodeAttr[2].Value = phValue;
			}

			controlNode.AppendChild(xmldoc.CreateElement(string.Empty, "SHIFT_DIR", string.Empty));
			childNode = controlNode.LastChild;
			GetShiftDirValues(out guiValue, out hwValue, out phValue);
			childNodeAttr = childNode.Attributes;
			if (childNodeAttr != null)
			{
				childNodeAttr.Append(xmldoc.CreateAttribute("GUI_Value"));
				childNodeAttr[0].Value = guiValue;
				childNodeAttr.Append(xmldoc.CreateAttribute("HW_Value"));
				childNodeAttr[1].Value = hwValue;
				childNodeAttr.Append(xmldoc.CreateAttribute("PH_Value"));
				childNodeAttr[2].Value = phValue;
			}

			controlNode.AppendChild(xmldoc.CreateElement(string.Empty, "MODE", string.Empty));
			childNode = controlNode.LastChild;
			GetModeValues(out guiValue, out hwValue, out phValue);
			childNodeAttr = childNode.Attributes;
			if (childNodeAttr != null)
			{
				childNodeAttr.Append(xmldoc.CreateAttribute("GUI_Value"));
				childNodeAttr[0].Value = guiValue;
				childNodeAttr.Append(xmldoc.CreateAttribute("HW_Value"));
				childNodeAttr[1].Value = hwValue;
				childNodeAttr.Append(xmldoc.CreateAttribute("PH_Value"));
				childNodeAttr[2].Value = phValue;
			}


			controlNode.AppendChild(xmldoc.CreateElement(string.Empty, "POWER", string.Empty));
			childNode = controlNode.LastChild;
			GetPowerValues(out guiValue, out hwValue, out phValue);
			childNodeAttr = childNode.Attributes;
			if (childNodeAttr != null)
			{
				childNodeAttr.Append(xmldoc.CreateAttribute("GUI_Value"));
				childNodeAttr[0].Value = guiValue;
				childNodeAttr.Append(xmldoc.CreateAttribute("HW_Value"));
				childNodeAttr[1].Value = hwValue;
				childNodeAttr.Append(xmldoc.CreateAttribute("PH_Value"));
				childNodeAttr[2].Value = phValue;
			}

			return xmldoc;
		}

		/// <summary>
		/// Children are handled in document order until the first non-OK result, which is returned.
		/// The CONTROL node is passed to each setter, so a repeated tag re-applies the first
		/// element of that name. Any other child, including a comment node, stops processing with
		/// "Not valid xml tag found".
		/// </summary>
		public override CyErrorCode SetData(XmlDocument xmldoc)
		{
			CyErrorCode error = CyErrorCode.FAIL;
			if (xmldoc.ChildNodes.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}
			int nChildCountCONTROL= xmldoc.ChildNodes[0].ChildNodes.Count;
			if (nChildCountCONTROL <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}
			XmlNode rootNode = xmldoc.ChildNodes[0];// CONTROL
			
			for (int j = 0; j < nChildCountCONTROL; j++)
			{
				XmlNode childNode = rootNode.ChildNodes[j];
				switch (childNode.Name)
				{
					case "FREQUENCY":
						//# Setting current frequency from XmlDoc object
						error = SetFrequency(rootNode);
						break;
					case "SHIFT_DIR":
						//# Setting current shift direction from XmlDoc object
						error = SetShiftDir(rootNode);
						break;
					case "MODE":
						//# Setting current SPI mode from XmlDoc object
						error = SetMode(rootNode);
						break;
					case "POWER":
						//# Setting current voltage from XmlDoc object
						error = SetPower(rootNode);
						break;
						
					default:
						error = new CyErrorCode("Not valid xml tag found");
						break;
				}
				if (error.IsNotOk)
				{
					break;
				}
			}
			return error;
		}

		/// <summary>
		/// The handler is attached to the copy's combo box and buttons. The 5.0 V comparison in the
		/// handler uses m_form, so it only recognises the copy's button.
		/// </summary>
		public override Control GetControl()
		{
			// We need to clone the user control for multi tab functionality in the Bridge Control Panel.
			this.m_form = new ControlsMiniProg4Bridge(this.m_form);
			EventHandler handler = new EventHandler(Handler_OnControlChanged);
			this.m_form.cbFreq.SelectedIndexChanged += handler;
			this.m_form.rbMSB.CheckedChanged += handler;
			this.m_form.rbLSB.CheckedChanged += handler;
			this.m_form.rbMode00.CheckedChanged += handler;
			this.m_form.rbMode01.CheckedChanged += handler;
			this.m_form.rbMode02.CheckedChanged += handler;
			this.m_form.rbMode03.CheckedChanged += handler;
			this.m_form.rbExt_SPI.CheckedChanged += handler;
			this.m_form.rb50V_SPI.CheckedChanged += handler;
			this.m_form.rb33V_SPI.CheckedChanged += handler;
			this.m_form.rb25V_SPI.CheckedChanged += handler;
			this.m_form.rb18V_SPI.CheckedChanged += handler;
			return this.m_form.ctrl_MiniProg4_SPI;
		}

		#endregion

		/// <summary>
		/// A combo box sender casts to null, so its change always fires the notification. Both the
		/// unchecked and the newly checked button in a group also fire. When 5.0 V becomes checked
		/// and CyPortManager.CheckOverVoltage returns an error, the notification is suppressed and
		/// the remembered button is re-checked, which re-enters this handler for that button.
		/// </summary>
		private void Handler_OnControlChanged(object sender, EventArgs e)
		{
			RadioButton rb = sender as RadioButton;
			bool fireEvent = true;
			if (rb != null && rb.Visible && rb.Checked)
			{
				if (rb == this.m_form.rb50V_SPI)
				{
					CyErrorCode error = CyPortManager.CheckOverVoltage(true);
					if (error.IsNotOk)
					{
						fireEvent = false;
						if (this.m_lastCheckedVoltageRb != null)
						{
							this.m_lastCheckedVoltageRb.Checked = true;
						}
					}
				}
			}
			// The sender is stored unconditionally, so after a frequency change it becomes null
			// and a refused 5.0 V has no button to restore.
			this.m_lastCheckedVoltageRb = rb;
			if (fireEvent)
			{
				Fire_OnControlChanged();
			}
		}
	}
}
