using System;
using System.Xml;
using PP_Accessor;
using PP_COM_Wrapper;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
	/// <summary>
	/// This class implements methods and properties to work with the
	/// ControlsDVKProg1 user control and for I2C transmission protocol.
    /// </summary>
	public class AdapterDVKProg1I2C : AdapterBase
	{
		#region Private members
		private ControlsDVKProg1 m_form;
		#endregion

		#region Constructors & Destructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="form">
		/// Link to the user control.
		/// </param>
		public AdapterDVKProg1I2C(ControlsDVKProg1 form)
		{
			this.PortType = "DVKProg1";
			this.Protocol = CyTransferProtocol.I2C;
			this.m_form = form;

			//Add an event handler to control change recognition purpose
			m_form.rb1MHz.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rb400K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rb100K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rb50K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
            
			m_form.rbInt_I2C.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbExt_I2C.CheckedChanged += new EventHandler(Handler_OnControlChanged);

			m_form.rbPinsI2C.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbPinsISSP.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbPinsSPI.CheckedChanged += new EventHandler(Handler_OnControlChanged);
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// This method finds selected values for transfer rate
		/// option. 
		/// </summary>
		/// <param name="guiValue">
		/// Speed GUI value
		/// </param>
		/// <param name="hwValue">
		/// Speed HW value
		/// </param>
		/// <param name="phValue">
		/// Speed PH value
		/// </param>
		private void GetSpeedValues(out string guiValue, out string hwValue, out string phValue)
		{
			if (m_form.rb1MHz.Checked)
			{
				guiValue = m_form.rb1MHz.Text;
				hwValue = "05";
				// Here PH_Value is a fixed number of hertz, for example "400000" for 400K, rather
				// than the button Tag; SetSpeed still compares against the Tags, so the Tags must
				// hold these same strings for a round trip.
				phValue = "1000000";
			}
			else if (m_form.rb400K.Checked)
			{
				guiValue = m_form.rb400K.Text;
				hwValue = "02";
				phValue = "400000";
			}
			else if (m_form.rb100K.Checked)
			{
				guiValue = m_form.rb100K.Text;
				hwValue = "01";
				phValue = "100000";
			}
			else if (m_form.rb50K.Checked)
			{
				guiValue = m_form.rb50K.Text;
				hwValue = "04";
				phValue = "50000";
			}
			else
			{
				//Default is 100K
				guiValue = m_form.rb100K.Text;
				hwValue = "01";
				phValue = "100000";
			}
		}

		/// <summary>
		/// This method finds selected values for power option. 
		/// </summary>
		/// <param name="guiValue">
		/// Power option GUI value
		/// </param>
		/// <param name="hwValue">
		/// Power option HW value
		/// </param>
		/// <param name="phValue">
		/// Power option PH value
		/// </param>
		private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
		{
			if (m_form.rbExt_I2C.Checked)
			{
				guiValue = m_form.rbExt_I2C.Text;
				hwValue = "Ext";
				phValue = m_form.rbExt_I2C.Tag.ToString();
			}
			else if (m_form.rbInt_I2C.Checked)
			{
				guiValue = m_form.rbInt_I2C.Text;
				hwValue = "Int";
				phValue = m_form.rbInt_I2C.Tag.ToString();
			}
			else
			{
				//Default is internal power
				guiValue = m_form.rbInt_I2C.Text;
				hwValue = "Int";
				phValue = m_form.rbInt_I2C.Tag.ToString();
			}
		}

		/// <summary>
		/// Pin set selection; HW_Value codes are "00" for I2C, "01" for ISSP, "02" for SPI, and I2C
		/// is saved when none is checked.
		/// </summary>
		private void GetPinsValues(out string guiValue, out string hwValue, out string phValue)
		{
			if (m_form.rbPinsI2C.Checked)
			{
				guiValue = m_form.rbPinsI2C.Text;
				hwValue = "00";
				phValue = m_form.rbPinsI2C.Tag.ToString();
			}
			else if (m_form.rbPinsISSP.Checked)
			{
				guiValue = m_form.rbPinsISSP.Text;
				hwValue = "01";
				phValue = m_form.rbPinsISSP.Tag.ToString();
			}
			else if (m_form.rbPinsSPI.Checked)
			{
				guiValue = m_form.rbPinsSPI.Text;
				hwValue = "02";
				phValue = m_form.rbPinsSPI.Tag.ToString();
			}
			else
			{
				//Default is I2C pins
				guiValue = m_form.rbPinsI2C.Text;
				hwValue = "00";
				phValue = m_form.rbPinsI2C.Tag.ToString();
			}
		}

		/// <summary>
		/// This method checks  a control transfer rate option parameters spepcified in the xmldocument. 
		/// If parameters are correct, then method stores new control settings in its caller. 
		/// </summary>
		/// <param name="controlNode">
		/// A control transfer rate option parameters specified in 
		/// the xmldocument.
		/// </param>
		/// <returns>
		/// Acknowledge to operation.
		/// </returns>
		private CyErrorCode SetSpeed(System.Xml.XmlNode controlNode)
		{
			System.Xml.XmlNodeList xnList;
			System.Xml.XmlNode setupNode;

			xnList = controlNode.SelectNodes("FREQUENCY");
			if(xnList == null || xnList.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			setupNode = xnList[0];
			if(setupNode.Attributes == null || setupNode.Attributes.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			string phValue = setupNode.Attributes["PH_Value"].Value;

			if(m_form.rb1MHz.Tag.ToString() == phValue)
				m_form.rb1MHz.Checked = true;

			else if(m_form.rb400K.Tag.ToString() == phValue)
				m_form.rb400K.Checked = true;
			
			else if(m_form.rb100K.Tag.ToString() == phValue)
				m_form.rb100K.Checked = true;

			else if(m_form.rb50K.Tag.ToString() == phValue)
				m_form.rb50K.Checked = true;
			else
				return new CyErrorCode("Not valid speed attribute value");
			return CyErrorCode.OK;
		}

		/// <summary>
		/// This method checks  a control power option parameters spepcified in the xmldocument. 
		/// If parameters are correct, then method stores new control settings in its caller. 
		/// </summary>
		/// <param name="controlNode">
		/// A control power option parameters specified in 
		/// the xmldocument
		/// </param>
		/// <returns>
		/// Acknowledge to operation.
		/// </returns>
		private CyErrorCode SetPower(System.Xml.XmlNode controlNode)
		{
			System.Xml.XmlNodeList xnList;
			System.Xml.XmlNode setupNode;

			xnList = controlNode.SelectNodes("POWER");
			if(xnList == null || xnList.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			setupNode = xnList[0];
			if(setupNode.Attributes == null || setupNode.Attributes.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			string powerAttribute = setupNode.Attributes["PH_Value"].Value;
			int phValue;
			if (!int.TryParse(powerAttribute, out phValue))
			{
				return new CyErrorCode("Incorrect format value specified.");
			}

			// This reads the same attribute again as a string for the exact Tag comparison in the
			// second branch.
			String setValue = setupNode.Attributes["PH_Value"].Value;
			// Any positive integer selects internal power, even though GetPowerValues saves the
			// Int button Tag; external power is accepted only when the value is not positive and
			// equals the Ext Tag exactly.
			if (phValue > 0)
			{
				m_form.rbInt_I2C.Checked = true;
			}
			else if(setValue == m_form.rbExt_I2C.Tag.ToString())
				m_form.rbExt_I2C.Checked = true;
			else
				return new CyErrorCode("Not valid power attribute value");
			return CyErrorCode.OK;
		}

		private CyErrorCode SetPins(System.Xml.XmlNode controlNode)
		{
			System.Xml.XmlNodeList xnList;
			System.Xml.XmlNode setupNode;

			xnList = controlNode.SelectNodes("PINS");
			if(xnList == null || xnList.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			setupNode = xnList[0];
			if(setupNode.Attributes == null || setupNode.Attributes.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			string phValue = setupNode.Attributes["PH_Value"].Value;

			// Exact, case-sensitive match against each pin button Tag; any other value is
			// rejected.
			if(phValue == m_form.rbPinsI2C.Tag.ToString())
				m_form.rbPinsI2C.Checked = true;

			else if(phValue == m_form.rbPinsISSP.Tag.ToString())
				m_form.rbPinsISSP.Checked = true;

			else if(phValue == m_form.rbPinsSPI.Tag.ToString())
				m_form.rbPinsSPI.Checked = true;
			else
				return new CyErrorCode("Not valid pins attribute value");
			return CyErrorCode.OK;
		}

		/// <summary>
		/// This method returns a control configuration in the format 
		/// of the XmlDocument object.
		/// </summary>
		/// <returns>
		/// Control configurationin XmlDocument format.
		/// </returns>
		public override XmlDocument GetData()
		{
			string guiValue;
			string hwValue;
			string phValue;
			XmlDocument xmlDocument = new XmlDocument();

			xmlDocument.AppendChild(xmlDocument.CreateElement(string.Empty, "CONTROL", string.Empty));
			XmlNode setupNode = xmlDocument.LastChild;
			XmlAttributeCollection setupAttrs = (XmlAttributeCollection)setupNode.Attributes;
			if(setupAttrs != null)
			{
				setupAttrs.Append(xmlDocument.CreateAttribute("PORT_TYPE"));
				setupAttrs[0].Value = this.PortType;
				setupAttrs.Append(xmlDocument.CreateAttribute("PROTOCOL"));
				setupAttrs[1].Value = this.Protocol.ToString();
			}

			setupNode.AppendChild(xmlDocument.CreateElement(string.Empty, "FREQUENCY", string.Empty));
			XmlNode xNode = setupNode.LastChild;
			GetSpeedValues(out guiValue, out hwValue, out phValue);
			setupAttrs = (XmlAttributeCollection)xNode.Attributes;
			if(setupAttrs != null)
			{
				setupAttrs.Append(xmlDocument.CreateAttribute("GUI_Value"));
				setupAttrs[0].Value = guiValue;
				setupAttrs.Append(xmlDocument.CreateAttribute("HW_Value"));
				setupAttrs[1].Value = hwValue;
				setupAttrs.Append(xmlDocument.CreateAttribute("PH_Value"));
				setupAttrs[2].Value = phValue;
			}

			setupNode.AppendChild(xmlDocument.CreateElement(string.Empty, "POWER", string.Empty));
			xNode = setupNode.LastChild;
			GetPowerValues(out guiValue, out hwValue, out phValue);
			setupAttrs = (XmlAttributeCollection)xNode.Attributes;
			if(setupAttrs != null)
			{
				setupAttrs.Append(xmlDocument.CreateAttribute("GUI_Value"));
				setupAttrs[0].Value = guiValue;
				setupAttrs.Append(xmlDocument.CreateAttribute("HW_Value"));
				setupAttrs[1].Value = hwValue;
				setupAttrs.Append(xmlDocument.CreateAttribute("PH_Value"));
				setupAttrs[2].Value = phValue;
			}

			// PINS is written last; SetData accepts the three elements in any order.
			setupNode.AppendChild(xmlDocument.CreateElement(string.Empty, "PINS", string.Empty));
			xNode = setupNode.LastChild;
			GetPinsValues(out guiValue, out hwValue, out phValue);
			setupAttrs = (XmlAttributeCollection)xNode.Attributes;
			if(setupAttrs != null)
			{
				setupAttrs.Append(xmlDocument.CreateAttribute("GUI_Value"));
				setupAttrs[0].Value = guiValue;
				setupAttrs.Append(xmlDocument.CreateAttribute("HW_Value"));
				setupAttrs[1].Value = hwValue;
				setupAttrs.Append(xmlDocument.CreateAttribute("PH_Value"));
				setupAttrs[2].Value = phValue;
			}
			return xmlDocument;
		}

		/// <summary>
		/// Sets a control configuration parameters.
		/// </summary>
		/// <param name="xmldoc">
		/// The control configurationparameters in 
		/// XmlDocument format.
		/// </param>
		/// <returns>
		/// Acknowledge for an operation.
		/// </returns>
		public override CyErrorCode SetData(System.Xml.XmlDocument xmldoc)
		{
			/* FAIL is set to indicate that data has not been set yet. */
			CyErrorCode retVal = CyErrorCode.FAIL;

			if(xmldoc.ChildNodes.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			int numNodes = xmldoc.ChildNodes[0].ChildNodes.Count;
			if(numNodes <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			System.Xml.XmlNode controlNode = xmldoc.ChildNodes[0];
			for(int j=0; j<numNodes; ++j)
			{
				System.Xml.XmlNode node = controlNode.ChildNodes[j];
				switch(node.Name)
				{
					case "FREQUENCY":
						retVal = SetSpeed(controlNode);
						break;

					case "POWER":
						retVal = SetPower(controlNode);
						break;

					// A document saved without PINS still restores the other two settings and
					// returns the last setter's result.
					case "PINS":
						retVal = SetPins(controlNode);
						break;

					default:
						retVal = new CyErrorCode("Not valid xml tag found");
						break;
				}
				if (retVal.IsNotOk)
				{
					break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns an interface pointer to the user control of this adapter.
		/// </summary>
		/// <returns>
		/// The interface pointer to the user control of this adapter.
		/// </returns>
		public override Control GetControl()
		{
			// Rebuilds the user control and reattaches all nine handlers to its buttons.
			this.m_form = new ControlsDVKProg1(m_form);
			this.m_form.rb1MHz.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rb400K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rb100K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rb50K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rbInt_I2C.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rbExt_I2C.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rbPinsI2C.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rbPinsISSP.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rbPinsSPI.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			return m_form.ctrl_DVKProg1_I2C;
		}

		/// <summary>
		/// Event handler of the user control CheckedChanged event.
		/// </summary>
		/// <param name="sender">
		/// User data
		/// </param>
		/// <param name="e">
		/// Empty
		/// </param>
		private void Handler_OnControlChanged(object sender, System.EventArgs e)
		{
			this.Fire_OnControlChanged();
		}
		#endregion
	}
}
