using System;
using System.Xml;
using PP_Accessor;
using PP_COM_Wrapper;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
	/// <summary>
	/// This class implements methods and properties to work with the
	/// ControlsCy3240 user control and for I2C transmission protocol.
    /// </summary>
	public class AdapterCy3240I2C : AdapterBase
	{
		#region Private members
		private ControlsCy3240 m_form;
		#endregion

		#region Constructors & Destructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="form">
		/// Link to the user control.
		/// </param>
		public AdapterCy3240I2C(ControlsCy3240 form)
		{
			// Identity used in saved XML and change events; SetData does not check it against the
			// document.
			this.PortType = "Bridge";
			this.Protocol = CyTransferProtocol.I2C;
			this.m_form = form;

			//Add an event handler to control change recognition purpose
			m_form.rb400K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rb100K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rb50K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rb50V.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rb33V.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbExt.CheckedChanged += new EventHandler(Handler_OnControlChanged);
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
			if (m_form.rb400K.Checked)
			{
				guiValue = m_form.rb400K.Text;
				// HW_Value is a fixed code per speed, independent of the button text; changing one
				// needs matching changes in every branch and default.
				hwValue = "02";
				phValue = m_form.rb400K.Tag.ToString();
			}
			else if (m_form.rb100K.Checked)
			{
				guiValue = m_form.rb100K.Text;
				hwValue = "01";
				phValue = m_form.rb100K.Tag.ToString();
			}
			else if (m_form.rb50K.Checked)
			{
				guiValue = m_form.rb50K.Text;
				hwValue = "04";
				phValue = m_form.rb50K.Tag.ToString();
			}
			else
			{
				//Default is 100K
				guiValue = m_form.rb100K.Text;
				hwValue = "01";
				phValue = m_form.rb100K.Tag.ToString();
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
			if (m_form.rb50V.Checked)
			{
				guiValue = m_form.rb50V.Text;
				hwValue = "5.0";
				phValue = m_form.rb50V.Tag.ToString();
			}
			else if (m_form.rb33V.Checked)
			{
				guiValue = m_form.rb33V.Text;
				hwValue = "3.3";
				phValue = m_form.rb33V.Tag.ToString();
			}
			else if (m_form.rbExt.Checked)
			{
				guiValue = m_form.rbExt.Text;
				hwValue = "Ext";
				phValue = m_form.rbExt.Tag.ToString();
			}
			else
			{
				//Default is 5.0
				guiValue = m_form.rb50V.Text;
				hwValue = "5.0";
				phValue = m_form.rb50V.Tag.ToString();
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

			// Matching is exact and case-sensitive against each button Tag; the first matching
			// button wins if two tags are equal.
			if(m_form.rb400K.Tag.ToString() == phValue)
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

			string phValue = setupNode.Attributes["PH_Value"].Value;
			// Unlike the speed match, the stored value comes first, but the comparison is still
			// exact and case-sensitive.
			if(phValue == m_form.rb50V.Tag.ToString())
				m_form.rb50V.Checked = true;
			
			else if(phValue == m_form.rb33V.Tag.ToString())
				m_form.rb33V.Checked = true;

			else if(phValue == m_form.rbExt.Tag.ToString())
				m_form.rbExt.Checked = true;

			else
				return new CyErrorCode("Not valid power attribute value");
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
					// Each recognised tag re-reads the first element of that name from the root,
					// not the current node.
					case "FREQUENCY":
						retVal = SetSpeed(controlNode);
						break;

					case "POWER":
						retVal = SetPower(controlNode);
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
			// Rebuilds the user control and rewires all six buttons, because the new instance has
			// no subscribers.
			this.m_form = new ControlsCy3240(m_form);
			this.m_form.rb400K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rb100K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rb50K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rb50V.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rb33V.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rbExt.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			return m_form.ctrl_CY3240_I2C;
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
