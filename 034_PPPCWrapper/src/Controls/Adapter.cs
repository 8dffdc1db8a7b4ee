/*
 * Three adapters connect WinForms option controls to an XML settings document and back: an SPI and
 * an SWD adapter share the "KitProg" port type, and an I2C adapter uses the "MiniProg3" port type.
 * Each constructor stores the form and subscribes its radio buttons or combo box to one handler,
 * which forwards user changes through Fire_OnControlChanged. GetData reads the checked controls
 * through Get*Values helpers, each yielding a display text, a fixed hardware code and a Tag-based
 * value, and writes them as GUI_Value, HW_Value and PH_Value attributes on child elements of a
 * CONTROL root. SetData walks that root's children and dispatches on element name to Set* helpers,
 * which read only PH_Value, check the matching control and stop the walk at the first error.
 * GetControl replaces the held form with a new instance built from the old one and returns one
 * panel, and later calls then act on that instance.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using PP_Accessor;

namespace PP_PC_Wrapper.Controls
{
    #region AdapterKitProg1SPI
    /// <summary>
    /// Description of AdapterKitProg1SPI.
    /// </summary>
    public class AdapterKitProg1SPI : AdapterBase
    {
        /// <summary>
        /// The form whose controls are read by GetData and written by SetData; GetControl swaps in
        /// a new instance, so every later helper call acts on the controls of the panel it
        /// returned.
        /// </summary>
        private ControlsKitProg1 m_form;

        /// <summary>
        /// PortType and Protocol set here are written by GetData as root attributes; every option
        /// control is hooked to Handler_OnControlChanged so any user edit raises the adapter's
        /// change notification.
        /// </summary>
        public AdapterKitProg1SPI(ControlsKitProg1 form)
        {
            this.PortType = "KitProg";
            this.Protocol = CyTransferProtocol.SPI;
            this.m_form = form;
            this.m_form.cbFreq.SelectedIndexChanged += Handler_OnControlChanged;
            this.m_form.rbLSB.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rbMSB.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rbMode00.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rbMode01.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rbMode02.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rbMode03.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rbInt_SPI.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rbExt_SPI.CheckedChanged += Handler_OnControlChanged;
        }

        /// <summary>
        /// Attributes is null only for nodes that are not elements, in which case nothing is
        /// written; the attribute is created through the node's own OwnerDocument so it can be
        /// appended, and XmlAttributeCollection.Append replaces an existing attribute of the same
        /// name rather than duplicating it.
        /// </summary>
        private static void SetAttributeValue(XmlNode node, string name, string value)
        {
            if (node.Attributes == null)
                return;
            XmlAttribute attribute = node.OwnerDocument.CreateAttribute(name);
            attribute.Value = value;
            node.Attributes.Append(attribute);
        }

        #region Get Data
        /// <summary>
        /// The combo text is parsed as a decimal integer: text "1000" gives guiValue "1000",
        /// hwValue "3e8" (lowercase hex, no prefix) and phValue "1000"; empty or non-numeric text
        /// makes Convert.ToInt32 throw FormatException, which leaves GetData without a result.
        /// </summary>
        private void GetFrequencyValues(out string guiValue, out string hwValue, out string phValue)
        {
            guiValue = m_form.cbFreq.Text;
            int frValue = Convert.ToInt32(m_form.cbFreq.Text);
            hwValue = Convert.ToString(frValue, 16);
            phValue = frValue.ToString();
        }

        /// <summary>
        /// MSB maps to hardware code "00" and LSB to "01"; PH_Value is the button's Tag text, the
        /// same text SetShiftDir compares against, so each button's Tag must be set. With neither
        /// button checked, the MSB values are reported.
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
                guiValue = m_form.rbMSB.Text;
                hwValue = "00";
                phValue = m_form.rbMSB.Tag.ToString();
            }
        }

        /// <summary>
        /// Modes 0 to 3 map to hardware codes "00" to "03", and PH_Value is the checked button's
        /// Tag; with no mode button checked the mode 0 values are reported.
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
                guiValue = m_form.rbMode00.Text;
                hwValue = "00";
                phValue = m_form.rbMode00.Tag.ToString();
            }
        }

        /// <summary>
        /// External power is tested before internal; with neither button checked the internal
        /// values ("Int" and rbInt_SPI's Tag) are reported.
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
                guiValue = m_form.rbInt_SPI.Text;
                hwValue = "Int";
                phValue = m_form.rbInt_SPI.Tag.ToString();
            }
        }
        #endregion

        #region Set Data
        /// <summary>
        /// Returns the combo item whose text equals phValue exactly (ordinal, case-sensitive), so
        /// only listed frequencies are accepted: with an item "1000", "1000" matches but "1000.0"
        /// or " 1000" do not. guiValue stays empty on failure.
        /// </summary>
        private CyErrorCode ConvertPhFreqToHw(string phValue, out string guiValue)
        {
            guiValue = "";
            for (int i = 0; i < m_form.cbFreq.Items.Count; i++)
            {
                if (m_form.cbFreq.Items[i].ToString() == phValue)
                {
                    guiValue = m_form.cbFreq.Items[i].ToString();
                    return CyErrorCode.OK;
                }
            }
            return new CyErrorCode("Incorrect frequency parameter specified.");
        }

        /// <summary>
        /// Selects the first FREQUENCY child of the control node regardless of which child
        /// triggered the call; the element must carry at least one attribute, and PH_Value is the
        /// one used.
        /// </summary>
        private CyErrorCode SetFrequency(XmlNode controlNode)
        {
            XmlNodeList nodesList = controlNode.SelectNodes("FREQUENCY");
            if (nodesList == null || nodesList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode currentNode = nodesList[0];
            if (currentNode.Attributes == null || currentNode.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string phValue = currentNode.Attributes["PH_Value"].Value;

            string guiValue;
            CyErrorCode errCode = ConvertPhFreqToHw(phValue, out guiValue);
            if (errCode.IsNotOk)
            {
                return errCode;
            }

            // The combo text is changed only after a successful match, so bad input leaves the
            // current selection untouched.
            m_form.cbFreq.Text = guiValue;

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Both PH_Value and the Tags are upper-cased before comparison, so a value differing from
        /// the MSB button's Tag only in letter case still selects MSB.
        /// </summary>
        private CyErrorCode SetShiftDir(XmlNode controlNode)
        {
            XmlNodeList nodesList = controlNode.SelectNodes("SHIFT_DIR");
            if (nodesList == null || nodesList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
            
            XmlNode currentNode = nodesList[0];
            if (currentNode.Attributes == null || currentNode.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string shiftDir = currentNode.Attributes["PH_Value"].Value.ToUpper();
            
			// Setting Checked raises CheckedChanged, so loading a value also fires
			// Handler_OnControlChanged and the change notification.
			if (shiftDir == m_form.rbMSB.Tag.ToString().ToUpper())
            	m_form.rbMSB.Checked = true;
            else if (shiftDir == m_form.rbLSB.Tag.ToString().ToUpper())
            	m_form.rbLSB.Checked = true;
            else
                return new CyErrorCode("Not valid shift direction attribute value");
            
            return CyErrorCode.OK;
        }
        
        /// <summary>
        /// Unlike SetShiftDir, the mode comparison is exact and case-sensitive against each
        /// button's Tag, tried in order 0 to 3; the first equal Tag wins.
        /// </summary>
        private CyErrorCode SetMode(XmlNode controlNode)
        {
            XmlNodeList nodesList = controlNode.SelectNodes("MODE");
            if (nodesList == null || nodesList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
            
            XmlNode currentNode = nodesList[0];
            if (currentNode.Attributes == null || currentNode.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
			
            string mode = currentNode.Attributes["PH_Value"].Value;
            
			if (mode == m_form.rbMode00.Tag.ToString())
            	m_form.rbMode00.Checked = true;
			else if (mode == m_form.rbMode01.Tag.ToString())
            	m_form.rbMode01.Checked = true;
			else if (mode == m_form.rbMode02.Tag.ToString())
            	m_form.rbMode02.Checked = true;
			else if (mode == m_form.rbMode03.Tag.ToString())
            	m_form.rbMode03.Checked = true;
            else
                return new CyErrorCode("Not valid mode attribute value");
            
            return CyErrorCode.OK;
        }
        
        /// <summary>
        /// PH_Value must parse as Int32, otherwise a format error is returned; any positive number
        /// selects internal power without consulting rbInt_SPI's Tag, while zero or a negative
        /// number is accepted only if its text equals rbExt_SPI's Tag. Example: "3300" selects
        /// internal, "abc" fails parsing.
        /// </summary>
        private CyErrorCode SetPower(XmlNode controlNode)
        {
            XmlNodeList nodesList = controlNode.SelectNodes("POWER");
            if (nodesList == null || nodesList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
            
            XmlNode currentNode = nodesList[0];
            if (currentNode.Attributes == null || currentNode.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string phValue = currentNode.Attributes["PH_Value"].Value;
			
			int value;
			if (!Int32.TryParse(phValue, out value))
			    return new CyErrorCode("Incorrect format value specified.");
            
            // The raw text, not the parsed number, is compared with the Tag, so "00" or "+0" parse
            // as zero but match only if the Tag is spelled the same way.
            string voltage = phValue;
			if (value > 0)
			{
				m_form.rbInt_SPI.Checked = true;
			}
			else
			{
				if (voltage == m_form.rbExt_SPI.Tag.ToString())
					m_form.rbExt_SPI.Checked = true;
				else 
					return new CyErrorCode("Not valid power attribute value");
			}
            
            return CyErrorCode.OK;
        }
        #endregion
        
        /// <summary>
        /// Builds a new document on each call, with the root carrying PORT_TYPE and PROTOCOL (which
        /// SetData does not read) and children in the order FREQUENCY, SHIFT_DIR, MODE, POWER; the
        /// output is the input SetData expects.
        /// </summary>
        override public XmlDocument GetData()
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.AppendChild(xmldoc.CreateElement("", "CONTROL", ""));
            XmlNode controlNode = xmldoc.LastChild;
			
			SetAttributeValue(controlNode, "PORT_TYPE", PortType);
			SetAttributeValue(controlNode, "PROTOCOL", Protocol.ToString());

            #region FREQUENCY
            controlNode.AppendChild(xmldoc.CreateElement("", "FREQUENCY", ""));
            XmlNode frequencyNode = controlNode.LastChild;
            // These three locals are reused for each element group; every Get*Values call
            // overwrites all three before they are written.
            string guiValue;
            string hwValue;
            string phValue;
            GetFrequencyValues(out guiValue, out hwValue, out phValue);
            SetAttributeValue(frequencyNode, "GUI_Value", guiValue);
            SetAttributeValue(frequencyNode, "HW_Value", hwValue);
            SetAttributeValue(frequencyNode, "PH_Value", phValue);
            #endregion
            
            #region SHIFT DIR
			controlNode.AppendChild(xmldoc.CreateElement("", "SHIFT_DIR", ""));
			XmlNode shiftDirNode = controlNode.LastChild;
			GetShiftDirValues(out guiValue, out hwValue, out phValue);
			SetAttributeValue(shiftDirNode, "GUI_Value", guiValue);
			SetAttributeValue(shiftDirNode, "HW_Value", hwValue);
			SetAttributeValue(shiftDirNode, "PH_Value", phValue);
            #endregion
            
            #region MODE
			controlNode.AppendChild(xmldoc.CreateElement("", "MODE", ""));
			XmlNode modeNode = controlNode.LastChild;
			GetModeValues(out guiValue, out hwValue, out phValue);
			SetAttributeValue(modeNode, "GUI_Value", guiValue);
			SetAttributeValue(modeNode, "HW_Value", hwValue);
			SetAttributeValue(modeNode, "PH_Value", phValue);
            #endregion
            
            #region POWER
			controlNode.AppendChild(xmldoc.CreateElement("", "POWER", ""));
			XmlNode powerNode = controlNode.LastChild;
			GetPowerValues(out guiValue, out hwValue, out phValue);
			SetAttributeValue(powerNode, "GUI_Value", guiValue);
			SetAttributeValue(powerNode, "HW_Value", hwValue);
			SetAttributeValue(powerNode, "PH_Value", phValue);
            #endregion
            
            return xmldoc;
        }
        
        /// <summary>
        /// The root element must be the document's first child node; a leading declaration or
        /// comment would be taken instead and, having no children, gives a structure error.
        /// Children are handled in document order, any unknown name fails, and settings applied
        /// before a failure stay applied.
        /// </summary>
        override public CyErrorCode SetData(XmlDocument xmldoc)
        {
            // FAIL is only a starting value: the count check below guarantees the loop runs and
            // assigns err, so the final return gives the last helper's result, OK when every child
            // succeeded.
            CyErrorCode err = CyErrorCode.FAIL;
            if (xmldoc.ChildNodes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
            
            int count = xmldoc.ChildNodes[0].ChildNodes.Count;
            if (count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode controlNode = xmldoc.ChildNodes[0];
            XmlNode currentNode;

            // Each helper receives the control node and re-selects the first element of its name,
            // so with two MODE children the first one's value is applied twice.
            for (int i = 0; i < count; i++)
            {
                currentNode = controlNode.ChildNodes[i];
                switch (currentNode.Name)
                {
                    case "FREQUENCY":
                        err = SetFrequency(controlNode);
                        break;
                    case "SHIFT_DIR":
                        err = SetShiftDir(controlNode);
                        break;
                    case "MODE":
                        err = SetMode(controlNode);
                        break;
                    case "POWER":
                        err = SetPower(controlNode);
                        break;
                    default:
                        err = new CyErrorCode("Not valid xml tag found");
                        break;
                }
                
                if (err.IsNotOk)
                    return err;
            }
            
            return err;
        }
        
        /// <summary>
        /// Each call builds a new form from the current one and subscribes the handler on the new
        /// controls; the returned SPI panel belongs to that new instance, which GetData and SetData
        /// then read and write.
        /// </summary>
        override public Control GetControl()
        {
            m_form = new ControlsKitProg1(m_form);

            //set event handlers
            m_form.cbFreq.SelectedIndexChanged += Handler_OnControlChanged;
            m_form.rbLSB.CheckedChanged += Handler_OnControlChanged;
            m_form.rbMSB.CheckedChanged += Handler_OnControlChanged;
            m_form.rbMode00.CheckedChanged += Handler_OnControlChanged;
            m_form.rbMode01.CheckedChanged += Handler_OnControlChanged;
            m_form.rbMode02.CheckedChanged += Handler_OnControlChanged;
            m_form.rbMode03.CheckedChanged += Handler_OnControlChanged;
            m_form.rbInt_SPI.CheckedChanged += Handler_OnControlChanged;
            m_form.rbExt_SPI.CheckedChanged += Handler_OnControlChanged;

            return m_form.ctrl_TTBridge_SPI;
        }
        
        /// <summary>
        /// Every change from any subscribed control is forwarded unfiltered to the base class
        /// notification.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            Fire_OnControlChanged();
        }
    }
    #endregion

    #region AdapterKitProg1SWD
    /// <summary>
    /// Description of AdapterKitProg1SWD.
    /// </summary>
    public class AdapterKitProg1SWD : AdapterBase
    {
        /// <summary>
        /// Same role as in the SPI adapter: the form whose SWD controls are read and written,
        /// replaced by GetControl.
        /// </summary>
        private ControlsKitProg1 m_form;
        
        /// <summary>
        /// Only the reset and internal-power buttons are hooked, as they are the only SWD controls
        /// the adapter reads or writes.
        /// </summary>
        public AdapterKitProg1SWD(ControlsKitProg1 form)
        {
            this.PortType = "KitProg";
            this.Protocol = CyTransferProtocol.SWD;
            this.m_form = form;
            this.m_form.rbReset_SWD.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rbInt_SWD.CheckedChanged += Handler_OnControlChanged;
        }

        /// <summary>
        /// Same attribute writer as in the SPI adapter; does nothing for non-element nodes, and
        /// replaces an attribute of the same name.
        /// </summary>
        private static void SetAttributeValue(XmlNode node, string name, string value)
        {
            if (node.Attributes == null)
                return;
            XmlAttribute attribute = node.OwnerDocument.CreateAttribute(name);
            attribute.Value = value;
            node.Attributes.Append(attribute);
        }
        
        #region Get Data
        /// <summary>
        /// Both branches yield the same values, so the result is rbReset_SWD's text, the code
        /// "Reset" and its Tag whether or not the button is checked.
        /// </summary>
        private void GetAcquireModeValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbReset_SWD.Checked)
            {
                guiValue = m_form.rbReset_SWD.Text;
                hwValue = "Reset";
                phValue = m_form.rbReset_SWD.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rbReset_SWD.Text;
                hwValue = "Reset";
                phValue = m_form.rbReset_SWD.Tag.ToString();
            }
        }
        
        /// <summary>
        /// As with acquire mode, both branches report rbInt_SWD's text, "Int" and its Tag
        /// regardless of the button state.
        /// </summary>
        private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbInt_SWD.Checked)
            {
                guiValue = m_form.rbInt_SWD.Text;
                hwValue = "Int";
                phValue = m_form.rbInt_SWD.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rbInt_SWD.Text;
                hwValue = "Int";
                phValue = m_form.rbInt_SWD.Tag.ToString();
            }
        }
        #endregion

        #region Set Data
        /// <summary>
        /// Comparison is case-insensitive, and only the reset button's Tag is accepted; any other
        /// PH_Value returns an error without changing the form.
        /// </summary>
        private CyErrorCode SetAcquireMode(XmlNode controlNode)
        {
            XmlNodeList nodesList = controlNode.SelectNodes("ACQUIRE_MODE");
            if (nodesList == null || nodesList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
            
            XmlNode currentNode = nodesList[0];
            if (currentNode.Attributes == null || currentNode.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
			
            string acquireMode = currentNode.Attributes["PH_Value"].Value.ToUpper();
            
			if (acquireMode == m_form.rbReset_SWD.Tag.ToString().ToUpper())
            	m_form.rbReset_SWD.Checked = true;
            else
                return new CyErrorCode("Not valid acquire mode attribute value");
            
            return CyErrorCode.OK;
        }

        /// <summary>
        /// PH_Value must parse as Int32 and be positive; then internal power is selected without
        /// consulting rbInt_SWD's Tag. Example: "5" selects internal, "0" gives "Not valid power
        /// attribute value", "x" gives the format error.
        /// </summary>
        private CyErrorCode SetPower(XmlNode controlNode)
        {
            XmlNodeList nodesList = controlNode.SelectNodes("POWER");
            if (nodesList == null || nodesList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
            
            XmlNode currentNode = nodesList[0];
            if (currentNode.Attributes == null || currentNode.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string phValue = currentNode.Attributes["PH_Value"].Value;
			
			int value;
			if (!Int32.TryParse(phValue, out value))
			    return new CyErrorCode("Incorrect format value specified.");
            
			if (value > 0)
			{
				m_form.rbInt_SWD.Checked = true;
			}
			else
			{
			    return new CyErrorCode("Not valid power attribute value");
			}
            
            return CyErrorCode.OK;
        }
        #endregion
        
        /// <summary>
        /// Same layout as the SPI GetData: CONTROL root with PORT_TYPE and PROTOCOL, then
        /// ACQUIRE_MODE and POWER children in that order.
        /// </summary>
        override public XmlDocument GetData()
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.AppendChild(xmldoc.CreateElement("", "CONTROL", ""));
            XmlNode controlNode = xmldoc.LastChild;
			
			SetAttributeValue(controlNode, "PORT_TYPE", PortType);
			SetAttributeValue(controlNode, "PROTOCOL", Protocol.ToString());

            #region ACQUIRE_MODE
            controlNode.AppendChild(xmldoc.CreateElement("", "ACQUIRE_MODE", ""));
            XmlNode acquireModeNode = controlNode.LastChild;
            string guiValue;
            string hwValue;
            string phValue;
            GetAcquireModeValues(out guiValue, out hwValue, out phValue);
            SetAttributeValue(acquireModeNode, "GUI_Value", guiValue);
            SetAttributeValue(acquireModeNode, "HW_Value", hwValue);
            SetAttributeValue(acquireModeNode, "PH_Value", phValue);
            #endregion
            
            #region POWER
			controlNode.AppendChild(xmldoc.CreateElement("", "POWER", ""));
			XmlNode powerNode = controlNode.LastChild;
			GetPowerValues(out guiValue, out hwValue, out phValue);
			SetAttributeValue(powerNode, "GUI_Value", guiValue);
			SetAttributeValue(powerNode, "HW_Value", hwValue);
			SetAttributeValue(powerNode, "PH_Value", phValue);
            #endregion
            
            return xmldoc;
        }
        
        /// <summary>
        /// Same walk as the SPI SetData: root must be the first child node, children are dispatched
        /// by name, ACQUIRE_MODE and POWER are the only accepted names, and the first failure stops
        /// the walk.
        /// </summary>
        override public CyErrorCode SetData(XmlDocument xmldoc)
        {
            CyErrorCode err = CyErrorCode.FAIL;
            if (xmldoc.ChildNodes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
            
            int count = xmldoc.ChildNodes[0].ChildNodes.Count;
            if (count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode controlNode = xmldoc.ChildNodes[0];
            XmlNode currentNode;

            for (int i = 0; i < count; i++)
            {
                currentNode = controlNode.ChildNodes[i];
                switch (currentNode.Name)
                {
                    case "ACQUIRE_MODE":
                        err = SetAcquireMode(controlNode);
                        break;
                    case "POWER":
                        err = SetPower(controlNode);
                        break;
                    default:
                        err = new CyErrorCode("Not valid xml tag found");
                    break;
                }
                
                if (err.IsNotOk)
                    return err;
            }
            
            return err;
        }
        
        /// <summary>
        /// Builds a new form from the current one, hooks its two SWD buttons and returns its SWD
        /// panel; later calls act on this instance.
        /// </summary>
        override public Control GetControl()
        {
            m_form = new ControlsKitProg1(m_form);

            //set event handlers
            m_form.rbReset_SWD.CheckedChanged += Handler_OnControlChanged;
            m_form.rbInt_SWD.CheckedChanged += Handler_OnControlChanged;

            return m_form.ctrl_TTBridge_SWD;
        }
        
        /// <summary>
        /// Forwards every change from the two hooked buttons to the base class notification without
        /// filtering.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        { 
            Fire_OnControlChanged();
        }
    }
    #endregion

    #region AdapterMiniProg3I2C
    /// <summary>
    /// Description of AdapterMiniProg3I2C.
    /// </summary>
    public class AdapterMiniProg3I2C : AdapterBase
    {
        /// <summary>
        /// The form whose I2C speed and voltage buttons are read and written; replaced by
        /// GetControl.
        /// </summary>
        private ControlsMiniProg3 m_form;
        /// <summary>
        /// The RadioButton that raised the previous CheckedChanged handled here; restored when a
        /// switch to 5.0 V fails its check. It is null until the first event is handled.
        /// </summary>
        private RadioButton m_lastCheckedVoltageRb;

        /// <summary>
        /// Hooks the four speed buttons and five voltage buttons to one handler, which also guards
        /// the 5.0 V selection.
        /// </summary>
        public AdapterMiniProg3I2C(ControlsMiniProg3 form)
        {
            this.PortType = "MiniProg3";
            this.Protocol = CyTransferProtocol.I2C;
            this.m_form = form;
            this.m_form.rb1MHz.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rb400K.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rb100K.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rb50K.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rb25V_I2C.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rb33V_I2C.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rb50V_I2C.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rbExt_I2C.CheckedChanged += Handler_OnControlChanged;
            this.m_form.rb18V_I2C.CheckedChanged += Handler_OnControlChanged;
        }

        private static void SetAttributeValue(XmlNode node, string name, string value)
        {
            if (node.Attributes == null)
                return;
            XmlAttribute attribute = node.OwnerDocument.CreateAttribute(name);
            attribute.Value = value;
            node.Attributes.Append(attribute);
        }

        #region Get Data
        /// <summary>
        /// PH_Value here is a fixed literal, not the button's Tag, while SetSpeed matches against
        /// Tags, so a round trip through GetData and SetData works only if the Tags hold these same
        /// strings. The hardware codes are fixed two-digit strings; with no speed checked, the 100K
        /// values are reported.
        /// </summary>
        private void GetSpeedValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rb1MHz.Checked)
            {
                guiValue = m_form.rb1MHz.Text;
                hwValue = "05";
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
                guiValue = m_form.rb100K.Text;
                hwValue = "01";
                phValue = "100000";
            }
        }
        
        /// <summary>
        /// Buttons are tested in the order 5.0, 3.3, 1.8, 2.5, external; HW_Value is a literal like
        /// "3.3" and PH_Value the button's Tag. With none checked, the 5.0 V values are reported.
        /// </summary>
        private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rb50V_I2C.Checked)
            {
                guiValue = m_form.rb50V_I2C.Text;
                hwValue = "5.0";
                phValue = m_form.rb50V_I2C.Tag.ToString();
            }
            else if (m_form.rb33V_I2C.Checked)
            {
                guiValue = m_form.rb33V_I2C.Text;
                hwValue = "3.3";
                phValue = m_form.rb33V_I2C.Tag.ToString();
            }
            else if (m_form.rb18V_I2C.Checked)
            {
                guiValue = m_form.rb18V_I2C.Text;
                hwValue = "1.8";
                phValue = m_form.rb18V_I2C.Tag.ToString();
            }
            else if (m_form.rb25V_I2C.Checked)
            {
                guiValue = m_form.rb25V_I2C.Text;
                hwValue = "2.5";
                phValue = m_form.rb25V_I2C.Tag.ToString();
            }
            else if (m_form.rbExt_I2C.Checked)
            {
                guiValue = m_form.rbExt_I2C.Text;
                hwValue = "Ext";
                phValue = m_form.rbExt_I2C.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rb50V_I2C.Text;
                hwValue = "5.0";
                phValue = m_form.rb50V_I2C.Tag.ToString();
            }
        }
        #endregion

        #region Set Data
        /// <summary>
        /// The speed is stored under a FREQUENCY element, matching what GetData writes; PH_Value is
        /// compared exactly with each speed button's Tag and the first equal Tag wins.
        /// </summary>
        private CyErrorCode SetSpeed(XmlNode controlNode)
        {
            XmlNodeList nodesList = controlNode.SelectNodes("FREQUENCY");
            if (nodesList == null || nodesList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
            
            XmlNode currentNode = nodesList[0];
            if (currentNode.Attributes == null || currentNode.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
			
            string freqValue = currentNode.Attributes["PH_Value"].Value;

			if (m_form.rb1MHz.Tag.ToString() == freqValue)
            	m_form.rb1MHz.Checked = true;
			else if (m_form.rb400K.Tag.ToString() == freqValue)
            	m_form.rb400K.Checked = true;
			else if (m_form.rb100K.Tag.ToString() == freqValue)
            	m_form.rb100K.Checked = true;
			else if (m_form.rb50K.Tag.ToString() == freqValue)
            	m_form.rb50K.Checked = true;
			else
			    return new CyErrorCode("Not valid speed attribute value");

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Voltages are matched as exact strings against each button's Tag, with no numeric parsing
        /// unlike the SPI and SWD adapters, in the order 5.0, 3.3, 1.8, 2.5, external.
        /// </summary>
        private CyErrorCode SetPower(XmlNode controlNode)
        {
            XmlNodeList nodesList = controlNode.SelectNodes("POWER");
            if (nodesList == null || nodesList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
            
            XmlNode currentNode = nodesList[0];
            if (currentNode.Attributes == null || currentNode.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
			
            string voltage = currentNode.Attributes["PH_Value"].Value;
            
			// Checking the 5.0 V button here raises CheckedChanged, so the handler's over-voltage
			// check also applies to loaded settings when the button is visible; if that check
			// fails the previous button is restored, yet this method still returns OK.
			if (voltage == m_form.rb50V_I2C.Tag.ToString())
            	m_form.rb50V_I2C.Checked = true;
			else if (voltage == m_form.rb33V_I2C.Tag.ToString())
            	m_form.rb33V_I2C.Checked = true;
			else if (voltage == m_form.rb18V_I2C.Tag.ToString())
            	m_form.rb18V_I2C.Checked = true;
			else if (voltage == m_form.rb25V_I2C.Tag.ToString())
            	m_form.rb25V_I2C.Checked = true;
			else if (voltage == m_form.rbExt_I2C.Tag.ToString())
            	m_form.rbExt_I2C.Checked = true;
            else
                return new CyErrorCode("Not valid power attribute value");
            
            return CyErrorCode.OK;
        }
        #endregion
        
        /// <summary>
        /// Produces a CONTROL root with PORT_TYPE and PROTOCOL, then FREQUENCY and POWER children,
        /// the two names SetData accepts.
        /// </summary>
        override public XmlDocument GetData()
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.AppendChild(xmldoc.CreateElement("", "CONTROL", ""));
            XmlNode controlNode = xmldoc.LastChild;
			
			SetAttributeValue(controlNode, "PORT_TYPE", PortType);
			SetAttributeValue(controlNode, "PROTOCOL", Protocol.ToString());

            #region FREQUENCY
            controlNode.AppendChild(xmldoc.CreateElement("", "FREQUENCY", ""));
            XmlNode speedNode = controlNode.LastChild;
            string guiValue;
            string hwValue;
            string phValue;
            GetSpeedValues(out guiValue, out hwValue, out phValue);
            SetAttributeValue(speedNode, "GUI_Value", guiValue);
            SetAttributeValue(speedNode, "HW_Value", hwValue);
            SetAttributeValue(speedNode, "PH_Value", phValue);
            #endregion
            
            #region POWER
			controlNode.AppendChild(xmldoc.CreateElement("", "POWER", ""));
			XmlNode powerNode = controlNode.LastChild;
			GetPowerValues(out guiValue, out hwValue, out phValue);
			SetAttributeValue(powerNode, "GUI_Value", guiValue);
			SetAttributeValue(powerNode, "HW_Value", hwValue);
			SetAttributeValue(powerNode, "PH_Value", phValue);
            #endregion
            
            return xmldoc;
        }
        
        /// <summary>
        /// Same walk as the other adapters: the root must be the first child node, FREQUENCY and
        /// POWER are the only accepted names, and the first failing child ends the walk with its
        /// error.
        /// </summary>
        override public CyErrorCode SetData(XmlDocument xmldoc)
        {
            CyErrorCode err = CyErrorCode.FAIL;
            if (xmldoc.ChildNodes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
            
            int count = xmldoc.ChildNodes[0].ChildNodes.Count;
            if (count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode controlNode = xmldoc.ChildNodes[0];
            XmlNode currentNode;

            for (int i = 0; i < count; i++)
            {
                currentNode = controlNode.ChildNodes[i];
                switch (currentNode.Name)
                {
                    case "FREQUENCY":
                        err = SetSpeed(controlNode);
                        break;
                    case "POWER":
                        err = SetPower(controlNode);
                        break;
                    default:
                        err = new CyErrorCode("Not valid xml tag found");
                    break;
                }
                
                if (err.IsNotOk)
                    return err;
            }
            
            return err;
        }
        
        /// <summary>
        /// Builds a new form from the current one, hooks all nine buttons on it and returns its I2C
        /// panel; later reads, writes and the voltage guard act on this instance.
        /// </summary>
        override public Control GetControl()
        {
            m_form = new ControlsMiniProg3(m_form);

            //set event handlers
            m_form.rb1MHz.CheckedChanged += Handler_OnControlChanged;
            m_form.rb400K.CheckedChanged += Handler_OnControlChanged;
            m_form.rb100K.CheckedChanged += Handler_OnControlChanged;
            m_form.rb50K.CheckedChanged += Handler_OnControlChanged;
            m_form.rb25V_I2C.CheckedChanged += Handler_OnControlChanged;
            m_form.rb33V_I2C.CheckedChanged += Handler_OnControlChanged;
            m_form.rb50V_I2C.CheckedChanged += Handler_OnControlChanged;
            m_form.rbExt_I2C.CheckedChanged += Handler_OnControlChanged;
            m_form.rb18V_I2C.CheckedChanged += Handler_OnControlChanged;

            return m_form.ctrl_MP3_I2C;
        }
        
        /// <summary>
        /// Checks over-voltage only when the sender is a visible RadioButton that has just become
        /// checked and is the 5.0 V button. Example: with 3.3 V checked the user picks 5.0 V; if
        /// CheckOverVoltage fails, the previously recorded button is checked again and no
        /// notification comes from this call.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            bool isOverVoltageOk = true;

            if (rb != null && rb.Visible && rb.Checked)
                if(rb == m_form.rb50V_I2C)
                {
                    // Only the IsNotOk result of this static check decides whether the 5.0 V
                    // selection stands.
                    CyErrorCode err = CyPortManager.CheckOverVoltage(true);
                    if (err.IsNotOk)
                    {
                        isOverVoltageOk = false;
                        // Re-checking the previous button can raise further CheckedChanged events,
                        // which re-enter this handler before the assignment below runs.
                        m_lastCheckedVoltageRb.Checked = true;
                    }
                }

            // Updated for every sender, including speed buttons and buttons that were just
            // unchecked, so the button restored on a later failure is whichever raised the
            // preceding event; a sender that is not a RadioButton leaves it null.
            m_lastCheckedVoltageRb = rb;

            // The notification is withheld only when the 5.0 V check failed; every other change is
            // forwarded.
            if(isOverVoltageOk)
                Fire_OnControlChanged();
        }
    }
    #endregion
}
