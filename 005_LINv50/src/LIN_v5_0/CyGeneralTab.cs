/*
 * Runs the "General" tab of a LIN configuration editor, keeping its controls in step with the
 * shared m_linProperties.m_propertiesGeneral object in both directions. UpdateFromProperties fills
 * the controls from the properties. The event handlers write changes back through
 * UpdateProperties, which does nothing while m_parameters.m_propertiesLoading is set. Several
 * handlers also change other tabs reached through m_parameters: frames, signals, transport layer,
 * configuration services and baud rate. The toolbar imports LDF or NCF files by reading the text,
 * parsing it on a BackgroundWorker and, once that finishes, cloning the chosen node's converted
 * properties into the shared object and refreshing every tab. Export first validates the settings
 * with CheckUserEnteredSettings and then writes an NCF text file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System.Text.RegularExpressions;
using LIN_v5_0.Properties;

namespace LIN_v5_0
{
    /// <summary>
    /// Settings tab that owns the protocol version choice, the compliance flags, the timeout and
    /// break threshold, the interface number and the LDF/NCF import and export commands.
    /// </summary>
    public class CyGeneralTab : CyParamEditTemplate
    {
        private const string PATTERN = "^\"?(?<maj>\\d+)\\.(?<min>\\d+)\\.(?<sub>\\d+)\"?$";
        public CheckBox checkBoxJ2602Compliance;
        public CheckBox checkBoxAutoRespError;
        /// <summary>
        /// Parses an imported file away from the UI thread. DoWork only parses text that was
        /// already read, and RunWorkerCompleted applies the result back on the UI thread.
        /// RunWorkerAsync throws if the worker is still busy with an earlier import.
        /// </summary>
        private BackgroundWorker importBackgroundWorker;
        /// <summary>
        /// Matches a revision made of three dot-separated decimal numbers, optionally wrapped in
        /// double quotes, and captures them as maj, min and sub. For example, "\"2.1.0\"" gives
        /// maj=2, min=1 and sub=0. Because the pattern is anchored at both ends, any extra text
        /// makes the match fail.
        /// </summary>
        private static readonly Regex REGEX = new Regex("^\"?(?<maj>\\d+)\\.(?<min>\\d+)\\.(?<sub>\\d+)\"?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private GroupBox m_gbProtocolSpec;
        private NumericUpDown numUpDownTimeout;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonImport;
        private ToolStripButton toolStripButtonExport;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonEditor;
        public CheckBox checkBoxBusInactivity;
        private ComboBox comboBoxBreakThreshold;
        private Label labelResolution;
        private CheckBox m_chbMultipleInstSupport;
        private GroupBox m_gbMultipleInstSupport;
        private NumericUpDown m_numInterfaceNumber;
        private Label label1;
        public Label labelBusInactivity;
        public CheckBox checkBoxISO17987Compliance;
        private GroupBox m_gbGeneralSettings;
        private RadioButton radioButtonLIN22Compatibility;
        private RadioButton radioButtonLIN20Compatibility;
        private RadioButton radioButtonLIN13Compatibility;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Enumeration for LIN version  
        /// </summary>
        public enum GarlaBexStandard
        {
            // LIN 1.3
            [System.ComponentModel.Description("LIN 1.3")]
            LIN_1_3 = 0,

            // LIN 2.0
            [System.ComponentModel.Description("LIN 2.0")]
            LIN_2_0,

            // LIN 2.2  
            [System.ComponentModel.Description("LIN 2.2")]
            LIN_2_2,

            // LIN ISO 17987
            [System.ComponentModel.Description("LIN ISO 17987")]
            LIN_ISO,

            // LIN J2602 standard
            [System.ComponentModel.Description("LIN J2602")]
            LIN_J2602
        }

        /// <summary>
        /// Last protocol version the user confirmed. When the user declines the LIN 1.3 warning, it
        /// decides which radio button is checked again. It starts as LIN_2_2, matching the designer
        /// default, where the LIN 2.2 radio button is checked.
        /// </summary>
        public GarlaBexStandard linStandard = GarlaBexStandard.LIN_2_2;

        public override string TabName { get { return "General"; } }

        /// <summary>
        /// Builds the controls only. m_parameters and m_linProperties are assigned in the
        /// parameterized constructor, and every handler below dereferences them.
        /// </summary>
        public CyGeneralTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Attaches the tab to the shared parameter object and registers it as
        /// m_parameters.m_generalTab, so other tabs can reach its controls. If the device is
        /// neither PSoC 3/5 nor PSoC 4, the break threshold list stays empty. The DropDownList
        /// combo can then hold no value, and UpdateProperties keeps the previous Resolution.
        /// </summary>
        public CyGeneralTab(GarlaBexParameters parameters)
            : this()
        {
            m_parameters = parameters;
            m_linProperties = m_parameters.m_linProperties;
            m_parameters.m_generalTab = this;

            // PSoC 3/5 offer half-bit steps written with one decimal, while PSoC 4 offers whole
            // numbers. These strings must equal the "f1" and "f0" text produced in
            // UpdateFromProperties, because a DropDownList combo only selects an existing item.
            if (m_parameters.IsPSoC3 || m_parameters.IsPSoC5)
            {
                comboBoxBreakThreshold.Items.AddRange(new object[] { "9.5", "10.0", "10.5", "11.0" });
            }
            else if (m_parameters.IsPSoC4)
            {
                comboBoxBreakThreshold.Items.AddRange(new object[] { "10", "11", "12" });
            }
        }

        /// <summary>
        /// Store the values of the tab controls into the general properties
        /// </summary>
        public override void UpdateProperties()
        {
            // Setting controls in UpdateFromProperties raises change events. This guard stops
            // those handlers from writing half-filled control state back into the properties
            // during loading.
            if (m_parameters.m_propertiesLoading)
                return;

            m_linProperties.m_propertiesGeneral.AutoRespError = checkBoxAutoRespError.Checked;
            m_linProperties.m_propertiesGeneral.Lin22Compatibility = radioButtonLIN22Compatibility.Checked;
            m_linProperties.m_propertiesGeneral.Lin20Compatibility = radioButtonLIN20Compatibility.Checked;
            m_linProperties.m_propertiesGeneral.Lin13Compatibility = radioButtonLIN13Compatibility.Checked;
            m_linProperties.m_propertiesGeneral.ISO17987Compliance = checkBoxISO17987Compliance.Checked;
            m_linProperties.m_propertiesGeneral.J2602Compliance = checkBoxJ2602Compliance.Checked;
            m_linProperties.m_propertiesGeneral.BusInactivity = checkBoxBusInactivity.Checked;
            // numUpDownTimeout is limited to 4000..10000 in steps of 100 by the designer, so the
            // cast to ushort cannot overflow.
            m_linProperties.m_propertiesGeneral.TimeoutThreshold = (ushort)numUpDownTimeout.Value;

            double resolution;
            // Resolution changes only when the combo text parses as a number. With no item
            // selected the text is empty, TryParse fails, and the stored value is kept.
            if (double.TryParse(comboBoxBreakThreshold.Text, out resolution))
            {
                m_linProperties.m_propertiesGeneral.Resolution = resolution;
            }

            // The designer limits this value to 1..2.
            m_linProperties.m_propertiesGeneral.InterfaceNumber = (ushort)m_numInterfaceNumber.Value;
        }

        /// <summary>
        /// Fill the tab controls from the general properties
        /// </summary>
        public override void UpdateFromProperties()
        {
            checkBoxAutoRespError.Checked = m_linProperties.m_propertiesGeneral.AutoRespError;
            // The automatic response_error option only mirrors the stored value. It is disabled
            // again on every load, so it cannot be toggled from this tab.
            checkBoxAutoRespError.Enabled = false;

            // When the option is on and no signals exist yet, the signal list is seeded with a
            // single "Response_Error" signal tagged RESPONSE_ERROR. CheckUserEnteredSettings later
            // looks for that attribute to warn if the signal is still unplaced.
            if (checkBoxAutoRespError.Checked && m_linProperties.m_propertiesSignals.Signals.Length == 0)
            {
                CySignalInfo responseErrorSignal = new CySignalInfo("Response_Error", 1, CySignalType.SCALAR, -1, 0);
                responseErrorSignal.m_attribute = CySignalAttribute.RESPONSE_ERROR;
                m_linProperties.m_propertiesSignals.Signals = new CySignalInfo[1];
                m_linProperties.m_propertiesSignals.Signals[0] = responseErrorSignal;
            }

            // NumericUpDown throws when Value is outside its range, so the stored InterfaceNumber
            // must be 1 or 2. The ValueChanged event this raises reaches UpdateProperties, which
            // returns early while loading.
            m_numInterfaceNumber.Value = (decimal)m_linProperties.m_propertiesGeneral.InterfaceNumber;
            m_chbMultipleInstSupport.Checked = m_linProperties.m_propertiesGeneral.MultipleInstSupport;
            m_gbMultipleInstSupport.Enabled = m_linProperties.m_propertiesGeneral.MultipleInstSupport;
            // Runs after the checkbox and group box are set from the loaded flag, so the enabled
            // state and error icon match that value.
            CheckMultiInstanceSupport();

            // Checking a radio button fires radioButtonLINStandard_CheckedChanged, which clears
            // both compliance boxes. That is why the compliance values are assigned after the
            // three radio buttons; in the other order the loaded flags would be wiped.
            radioButtonLIN13Compatibility.Checked = m_linProperties.m_propertiesGeneral.Lin13Compatibility;
            radioButtonLIN20Compatibility.Checked = m_linProperties.m_propertiesGeneral.Lin20Compatibility;
            radioButtonLIN22Compatibility.Checked = m_linProperties.m_propertiesGeneral.Lin22Compatibility;
            checkBoxISO17987Compliance.Checked = m_linProperties.m_propertiesGeneral.ISO17987Compliance;
            checkBoxJ2602Compliance.Checked = m_linProperties.m_propertiesGeneral.J2602Compliance;
            checkBoxBusInactivity.Checked = m_linProperties.m_propertiesGeneral.BusInactivity;
            // TimeoutThreshold must lie within 4000..10000, or this assignment throws.
            numUpDownTimeout.Value = (decimal)m_linProperties.m_propertiesGeneral.TimeoutThreshold;

            // Formats the resolution the same way as the combo items for this device. For example,
            // 11 becomes "11" on PSoC 4 and "11.0" on PSoC 3/5, so assigning Text selects the
            // matching item.
            if (m_parameters.IsPSoC4)
                comboBoxBreakThreshold.Text = m_linProperties.m_propertiesGeneral.Resolution.ToString("f0");
            else
                comboBoxBreakThreshold.Text = m_linProperties.m_propertiesGeneral.Resolution.ToString("f1");

            // Called explicitly because the radio-button handler does not run when the loaded
            // value equals the current check state.
            UpdateLin20CompabilityControlsBindings();
        }

        /// <summary>
        /// Shared by the three protocol radio buttons. One switch raises it twice: once for the
        /// button being unchecked and once for the one being checked. Each pass clears both
        /// compliance boxes.
        /// </summary>
        private void radioButtonLINStandard_CheckedChanged(object sender, System.EventArgs e)
        {
            var rbtn = sender as RadioButton;

            // Any protocol change resets both compliance options. If J2602 was checked, clearing
            // it runs its own handler, with all the cross-tab changes that involves.
            checkBoxISO17987Compliance.Checked = false;
            checkBoxJ2602Compliance.Checked = false;

            if (rbtn == radioButtonLIN22Compatibility)
            {
                // ISO 17987 compliance is only selectable together with LIN 2.2. The LIN 2.0
                // branch below gives J2602 the same dependency.
                checkBoxISO17987Compliance.Enabled = radioButtonLIN22Compatibility.Checked;

                if (radioButtonLIN22Compatibility.Checked)
                {
                    linStandard = GarlaBexStandard.LIN_2_2;
                }

                UpdateProperties();
            }
            else if (rbtn == radioButtonLIN20Compatibility)
            {
                // Hands the LIN 2.0 state and the frames grid to CyDgvRun's static fields before
                // the dependent bindings are refreshed. This requires m_framesTab to exist
                // already.
                CyDgvRun.m_lin20Compability = radioButtonLIN20Compatibility.Checked;
                CyDgvRun.m_dgv = m_parameters.m_framesTab.framesDataGrid.m_dgv;

                UpdateLin20CompabilityControlsBindings();
                checkBoxJ2602Compliance.Enabled = radioButtonLIN20Compatibility.Checked;

                if (radioButtonLIN20Compatibility.Checked)
                {
                    linStandard = GarlaBexStandard.LIN_2_0;
                }

                UpdateProperties();
            }
            else if (rbtn == radioButtonLIN13Compatibility)
            {
                // The confirmation prompt appears only for changes made by the user, never while
                // properties are loading.
                if (!m_parameters.m_propertiesLoading)
                {
                    if (radioButtonLIN13Compatibility.Checked)
                    {
                        // The default button is No (Button2), so pressing Enter keeps the previous
                        // protocol.
                        var rslt = System.Windows.Forms.MessageBox.Show(Resources.WRG_LIN13, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

                        if (rslt == DialogResult.No)
                        {
                            // Re-checks the previously confirmed version. This raises the handler
                            // again for that button and for LIN 1.3 being unchecked, and
                            // linStandard stays unchanged.
                            radioButtonLIN22Compatibility.Checked = (linStandard == GarlaBexStandard.LIN_2_2);
                            radioButtonLIN20Compatibility.Checked = (linStandard == GarlaBexStandard.LIN_2_0);
                        }
                        else
                        {
                            linStandard = GarlaBexStandard.LIN_1_3;
                        }
                    }
                }

                // Runs on both checking and unchecking of LIN 1.3. The frames tab saves its state,
                // the signals GUI is rebuilt, and the grid then receives the current signal array,
                // so all three agree.
                UpdateProperties();
                m_parameters.m_framesTab.UpdateProperties();
                m_parameters.m_signalsTab.UpdateSignalsGui();
                m_parameters.m_framesTab.framesDataGrid.GetSetSignalsSet = m_linProperties.m_propertiesSignals.Signals;
            }
        }

        private void checkBoxISO17987Compliance_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateProperties();
        }

        /// <summary>
        /// J2602 Compliance Checkbox CheckedChanged event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxJ2602Compliance_CheckedChanged(object sender, System.EventArgs e)
        {
            // The prompts and cross-tab updates run only for user changes. The enable and label
            // updates at the end also run during loading, so the other tabs reflect a loaded J2602
            // state.
            if (!m_parameters.m_propertiesLoading)
            {
                if (checkBoxJ2602Compliance.Checked)
                {
                    // Lists the event-triggered frame names that will be removed, so the user sees
                    // what is lost. With no such frames, an empty string is passed into the
                    // warning text.
                    string NameList = m_parameters.m_framesTab.framesDataGrid.GetAllETFrameNames() != string.Empty ? "Event-Triggered frames which will be removed: " + m_parameters.m_framesTab.framesDataGrid.GetAllETFrameNames() + "." : "";

                    DialogResult rslt = MessageBox.Show(string.Format(Resources.WRG_MSG_ET_FRAMES_REMOVED, NameList), "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

                    if (rslt == DialogResult.No)
                    {
                        // Clearing the box re-enters this handler with Checked false, so the
                        // unchecked path runs in that nested call. This call then also continues
                        // with Checked now false.
                        checkBoxJ2602Compliance.Checked = false;
                    }
                    else
                    {
                        m_parameters.m_baudRateTab.comboBoxBaudRateSelection.SelectedIndex = 1;
                    }
                }
                else
                {
                    m_parameters.m_transportLayerTab.checkBoxUseTransportLayer.Enabled = true;
                }

                // Order matters here. The grid learns the compliance flag first, then the
                // transport tab recalculates the NAD range, then event-triggered frames are
                // handled, and last the grid applies the initial NAD. That NAD is parsed as
                // hexadecimal text, so "1A" becomes 26.
                m_parameters.m_framesTab.framesDataGrid.J2602Compliance = checkBoxJ2602Compliance.Checked;

                m_parameters.m_transportLayerTab.SetNewInitilaNADValueRange();
                m_parameters.m_framesTab.framesDataGrid.SetJ2602ComplianceForETFrames(checkBoxJ2602Compliance.Checked);
                m_parameters.m_framesTab.framesDataGrid.SetDGVJ2602Compliance(Convert.ToInt16((string)m_parameters.m_transportLayerTab.comboBoxInitialNAD.SelectedItem, 16), checkBoxJ2602Compliance.Checked);

 
                // Round-trips the signal set: the grid's signals go into the properties, the
                // frames tab saves, the signals GUI refreshes, and the result is pushed back into
                // the grid.
                m_linProperties.m_propertiesSignals.Signals = m_parameters.m_framesTab.framesDataGrid.GetSetSignalsSet;

                m_parameters.m_framesTab.UpdateProperties();
                m_parameters.m_signalsTab.UpdateSignalsGui();
                m_parameters.m_framesTab.framesDataGrid.GetSetSignalsSet = m_linProperties.m_propertiesSignals.Signals;

                UpdateProperties();
            }

            if (checkBoxJ2602Compliance.Checked)
            {
                m_parameters.m_configServicesTab.checkBox0xB5AssignNADViaSNPD.Enabled = true;
                // In J2602 mode, service 0xB5 is relabelled and forced on, and the transport layer
                // is forced on and locked. The else branch restores the label, clears and disables
                // 0xB5, and unlocks the transport layer.
                m_parameters.m_configServicesTab.checkBox0xB5AssignNADViaSNPD.Text = "Service 0xB5 - \"Targeted Reset\"";
                m_parameters.m_configServicesTab.checkBox0xB5AssignNADViaSNPD.Checked = true;

                m_parameters.m_transportLayerTab.checkBoxUseTransportLayer.Checked = true;
                m_parameters.m_transportLayerTab.checkBoxUseTransportLayer.Enabled = false;
            }
            else
            {
                m_parameters.m_configServicesTab.checkBox0xB5AssignNADViaSNPD.Text = "Service 0xB5 - \"Assign NAD via SNPD\"";
                m_parameters.m_configServicesTab.checkBox0xB5AssignNADViaSNPD.Checked = false;
                m_parameters.m_configServicesTab.checkBox0xB5AssignNADViaSNPD.Enabled = false;

                m_parameters.m_transportLayerTab.checkBoxUseTransportLayer.Enabled = true;
            }
        }

        private void checkBoxAutoRespError_CheckedChanged(object sender, System.EventArgs e)
        {
            // Refreshes the signals tab before saving, so its view follows the option as soon as
            // it changes.
            m_parameters.m_signalsTab.UpdateSignalsGui();
            UpdateProperties();
        }

        private void checkBoxBusInactivity_CheckedChanged(object sender, System.EventArgs e)
        {
            // The timeout is editable only while inactivity detection is on. The designer starts
            // it disabled.
            numUpDownTimeout.Enabled = checkBoxBusInactivity.Checked;
            UpdateProperties();
        }

        private void numUpDownTimeout_ValueChanged(object sender, System.EventArgs e)
        {
            UpdateProperties();
        }

        private void comboBoxResolution_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateProperties();
        }

        private void buttonImport_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

            openFileDialog.Filter = GarlaBexFileFilters.LDF_NCF_FILE_FILTER;
            openFileDialog.Title = "File Import";
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The extension is compared in lower case. Any file that does not end in ".ncf" is
                // treated as an LDF.
                GarlaBexFileType filetype = (Path.GetExtension(openFileDialog.FileName).ToLower() == ".ncf") ? GarlaBexFileType.NCF : GarlaBexFileType.LDF;
                LoadAndCheckLINFile(openFileDialog.FileName, filetype);
            }
        }

        private void buttonExport_Click(object sender, System.EventArgs e)
        {
            List<string> warningMsgList;
            //Check the correctness of data to be exported and apply possible changes
            if (!CheckUserEnteredSettings(out warningMsgList, true))
                return;

            SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = GarlaBexFileFilters.NCF_FILE_FILTER;
            saveFileDialog.Title = "Node Capability File Export";
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
                return;

            CyImportExportStatusWindow statusWindow = new CyImportExportStatusWindow(false, false, GarlaBexFileType.NCF);

            if (saveFileDialog.FileName != string.Empty)
            {
                List<string> noteCollection;
                // The converter builds an NCF description from the current properties. Only its
                // first node is written, and the converter's notes are shown in the status window
                // either way.
                CyNcfInfo ncfInfo = GarlaBexTypesConverter.ConvertToNCFInfo(m_linProperties, out noteCollection);
                CyNcfNodeInfo ncfNodeInfo = ncfInfo.Nodes[0];

                if (ncfNodeInfo != null)
                {
                    try
                    {
                        // Builds the file header from a resource template, filled with the quoted
                        // file name, "5_0", the current date and time, and the quoted instance
                        // name.
                        string dataToSave = string.Format(Resources.ExportFileHeader, "\"" + Path.GetFileName(saveFileDialog.FileName) + "\"", "5_0",
                            DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString(), "\"" + m_parameters.InstanceName + "\"");

                        // Renamed before serialization, so the exported node is named after the
                        // component instance.
                        ncfNodeInfo.Name = m_parameters.InstanceName; //#114610
                        dataToSave += GarlaBexFileParser.ConvertNCFInfoToString(ncfInfo);

                        //Dump export file
                        FileInfo fileInfo = new FileInfo(saveFileDialog.FileName);
                        // CreateText creates the file or overwrites an existing one.
                        StreamWriter writter = fileInfo.CreateText();
                        writter.WriteLine(dataToSave);
                        writter.Close();
                    }
                    catch (Exception ex)
                    { //report exception
                        MessageBox.Show("Failed to save NCF file \"" + saveFileDialog.FileName + "\". Message: " + ex.Message
                            , "Error"
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Error
                            , MessageBoxDefaultButton.Button1);
                        // When the write fails, only the error box is shown; the status window is
                        // skipped.
                        return;
                    }

                    statusWindow.SetStatusHeaderText = "Project was successfully exported in file " + saveFileDialog.FileName;
                    statusWindow.SetInfoCollection = noteCollection;
                }
                //data to be exported could not be created, report this with empty error list
                else
                {
                    statusWindow.SetStatusHeaderText = "Project failed to exported " + saveFileDialog.FileName;
                    statusWindow.SetInfoCollection = noteCollection;
                }
                statusWindow.ShowDialog();

            }
        }

        private void buttonFileEditor_Click(object sender, System.EventArgs e)
        {
            // Opens the LIN file editor modally with its default settings, independent of any
            // import.
            GarlaBexEnhancedTextEditorForm textEditor = new GarlaBexEnhancedTextEditorForm();
            textEditor.ShowDialog();
        }

        /// <summary>
        /// Serializes the whole m_linProperties object to text before asking for a file. The
        /// StreamWriter then creates or overwrites the chosen file, and any write error is reduced
        /// to a generic message box.
        /// </summary>
        private void buttonTemp_Click(object sender, System.EventArgs e)
        {
            // Serialize the configuration object
            string serializedConfiguration = CySerializeDeserializeObject.SerializeObject(m_linProperties,true);

            // Save the serialized object to a file
            using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
            {
                saveFileDialog.Filter = "XML Files (*.xml)|*.xml";
                saveFileDialog.Title = "Save a Configuration File";

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        using (StreamWriter s = new StreamWriter(saveFileDialog.FileName))
                        {
                            s.WriteLine(serializedConfiguration);
                        }
                    }
                    catch (Exception)
                    {
                        System.Windows.Forms.MessageBox.Show("Unable to save configuration to file",
                                                             "Error",
                                                             System.Windows.Forms.MessageBoxButtons.OK,
                                                             System.Windows.Forms.MessageBoxIcon.Error);
                    }

                }
            }
        }

        /// <summary>
        /// Handle "Multiple Instance Support" checkbox "Checked" change fot the UI part
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_chbMultipleInstSupport_CheckedChanged(object sender, System.EventArgs e)
        {
            // UpdateProperties does not copy this flag, so it is stored here directly. It is
            // written even while properties are loading.
            m_linProperties.m_propertiesGeneral.MultipleInstSupport = m_chbMultipleInstSupport.Checked;
            m_gbMultipleInstSupport.Enabled = m_linProperties.m_propertiesGeneral.MultipleInstSupport;

            if (!m_chbMultipleInstSupport.Checked) // Reset "Multiple Instance Support" TopDesign parameters
            {
                // Turning support off resets the interface number to 1, and ValueChanged saves it
                // through UpdateProperties. CheckMultiInstanceSupport may then disable the
                // checkbox on devices without support and clear its error icon.
                m_numInterfaceNumber.Value = decimal.One;
                CheckMultiInstanceSupport();
            }
        }

        /// <summary>
        /// Multiple Instance Support "InterfaceNumber" NumericUpDown "Value" changed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_numInterfaceNumber_ValueChanged(object sender, System.EventArgs e)
        {
            UpdateProperties();
        }

        /// <summary>
        /// Bind LIN 2.0 compability controls
        /// </summary>
        private void UpdateLin20CompabilityControlsBindings()
        {
            // Only LIN 2.0 enables service 0xB1 and shows column 3 of the frames grid. Any other
            // version unchecks 0xB1 before disabling it and hides the column. The grid must have
            // at least four columns.
            if (radioButtonLIN20Compatibility.Checked)
            {
                m_parameters.m_configServicesTab.checkBox0xB1AssignFrameIdent.Enabled = true;
                m_parameters.m_framesTab.framesDataGrid.m_dgv.Columns[3].Visible = true;
            }
            else
            {
                m_parameters.m_configServicesTab.checkBox0xB1AssignFrameIdent.Checked = false;
                m_parameters.m_configServicesTab.checkBox0xB1AssignFrameIdent.Enabled = false;
                m_parameters.m_framesTab.framesDataGrid.m_dgv.Columns[3].Visible = false;
            }
        }

        /// <summary>
        /// DoWork event handler for the importBackgroundWorker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void importBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread and touches no controls. The parser replaces reportObj
            // through ref with the parsed structure, and the completed handler casts it to
            // CyNcfInfo or CyLdfLANInfo according to FileType.
            CyImportBGWorkerObject bgwObj = e.Argument as CyImportBGWorkerObject; //Get workr arguments

            //Check syntax and parse the text file
            GarlaBexFileParser parserHelper = new GarlaBexFileParser();
            object reportObj = new object();
            bgwObj.ErrorList = parserHelper.CheckSyntaxAndParse(bgwObj.FileSource, bgwObj.FileType, ref reportObj);
            bgwObj.LDFNCFObject = reportObj;

            e.Result = bgwObj; //Send results back
        }

        /// <summary>
        /// RunWorkerCompleted event handler for the importBackgroundWorker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void importBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var importedArg = e.Result as CyImportBGWorkerObject; //Get the background worker object from results

            // The NCF branch is taken only for NCF files; every other type is handled as LDF in
            // the else branch.
            if (importedArg.FileType == GarlaBexFileType.NCF)
            {
                CyNcfInfo ncfInfo = (CyNcfInfo)importedArg.LDFNCFObject;


                //Big-endian signal encoding is not supported, report its tag as an error
                CheckBigEndianFlag(ncfInfo.LINByteOrderBigEndian, importedArg);

                //check version mismatch in the loaded file
                CyLDFNCFChecker.CheckVersionDiference(ncfInfo, importedArg.ErrorList);

                if (importedArg.ErrorList.Count == 0)
                {
                    CyImportExportStatusWindow statusWindow = new CyImportExportStatusWindow(false, true, GarlaBexFileType.NCF);

                    Collection<string> nodeNames = new Collection<string>();
                    for (int i = 0; i < ncfInfo.Nodes.Count; i++)
                        nodeNames.Add(ncfInfo.Nodes[i].Name);

                    // An NCF with no nodes shows nothing and goes straight to the duplicate check.
                    if (nodeNames.Count > 0)
                    {
                        int selectedNodeIndex = 0;
                        // A single node is used without asking. With several, the user picks one,
                        // and cancelling returns at once, which also skips
                        // CheckForDuplicateSignals.
                        if (nodeNames.Count > 1)
                        {
                            CyImportNodeSelectionForm nodeSelection = new CyImportNodeSelectionForm(nodeNames);
                            nodeSelection.setWindowHeader = string.Format(Resources.NODE_SELECT_WINDOW_HEADER, Path.GetFileName(importedArg.FileName));
                            if (nodeSelection.ShowDialog() == DialogResult.OK)
                                selectedNodeIndex = nodeSelection.getSelectedNodeIndex;
                            else
                                return;
                        }

                        string noteCollection;
                        // Converts the chosen node using the current properties as the base. A
                        // null result means conversion failed and only the failure status is
                        // shown.
                        GarlaBexProperties ncfProperties = GarlaBexTypesConverter.ConvertFromNCFinfo(m_linProperties, ncfInfo.Nodes[selectedNodeIndex], out noteCollection);
                        if (ncfProperties != null)
                        {
                            // The version fields are reset first, so a missing or unparsable
                            // revision cannot leave an older version behind. For example,
                            // "1.2.300" matches the pattern, but Byte.TryParse fails on 300, so
                            // all fields stay 0.
                            ncfProperties.m_propertiesGeneral.LINFileSource = 0;
                            ncfProperties.m_propertiesGeneral.LINFileVersionMaj = 0;
                            ncfProperties.m_propertiesGeneral.LINFileVersionMin = 0;
                            ncfProperties.m_propertiesGeneral.LINFileVersionSub = 0;
                            // Write the file revision into LIN configuration
                            if (!string.IsNullOrEmpty(ncfInfo.FileRevision))
                            {
                                System.Text.RegularExpressions.MatchCollection matches = REGEX.Matches(ncfInfo.FileRevision);

                                if (matches.Count > 0 && matches[0].Success)
                                {
                                    string sMaj = matches[0].Groups["maj"].Value;
                                    string sMin = matches[0].Groups["min"].Value;
                                    string sSub = matches[0].Groups["sub"].Value;

                                    byte bMaj, bMin, bSub;
                                    if (Byte.TryParse(sMaj, out bMaj) && Byte.TryParse(sMin, out bMin) && Byte.TryParse(sSub, out bSub))
                                    {
                                        // Source 2 marks a version taken from an NCF; the LDF
                                        // branch uses 1, and 0 means no version was read.
                                        ncfProperties.m_propertiesGeneral.LINFileSource = 2;
                                        ncfProperties.m_propertiesGeneral.LINFileVersionMaj = bMaj;
                                        ncfProperties.m_propertiesGeneral.LINFileVersionMin = bMin;
                                        ncfProperties.m_propertiesGeneral.LINFileVersionSub = bSub;
                                    }
                                }
                            }

                            // Cleared before the clone, so any handler work this triggers runs
                            // against the current properties, not the imported ones.
                            checkBoxJ2602Compliance.Checked = false; //#104902
                            // Copies the imported values into the existing shared properties
                            // object. The tabs are then reassigned, the grid receives the new
                            // signal array, and only after that are all tabs refreshed from the
                            // properties.
                            GarlaBexProperties.PropertiesClone(ncfProperties, m_parameters.m_linProperties, typeof(GarlaBexProperties));
                            m_parameters.ReassignPropertiesToTabs();
                            m_parameters.m_framesTab.framesDataGrid.GetSetSignalsSet = m_linProperties.m_propertiesSignals.Signals; //#114610
                            m_parameters.UpdateTabsFromProperties();

                            statusWindow.SetStatusHeaderText = "Node \"" + nodeNames[selectedNodeIndex] + "\" from NCF file \"" + Path.GetFileName(importedArg.FileName) + "\" was imported successfully.";
                            List<string> noteCollectionFix = new List<string>();
                            // The converter returns one note string, which is wrapped in a list
                            // for the status window.
                            noteCollectionFix.Add(noteCollection);
                            statusWindow.SetInfoCollection = noteCollectionFix;
                        }
                        else
                        {
                            statusWindow.SetStatusHeaderText = "Importing \"" + nodeNames[selectedNodeIndex] + "\" node from NCF file \"" + Path.GetFileName(importedArg.FileName) + "\" failed.";
                        }

                        statusWindow.ShowDialog();
                    }
                }
                else
                {
                    CyImportExportStatusWindow statusWindow = new CyImportExportStatusWindow(true, true, GarlaBexFileType.NCF);
                    statusWindow.SetStatusHeaderText = "Importing NCF file \"" + Path.GetFileName(importedArg.FileName) + "\" failed.";
                    statusWindow.SetFileErrorsColl = importedArg.ErrorList;
                    statusWindow.ShowEditButton = true; //ncf files are always done with a editor used in mind - there is an export option

                    statusWindow.ShowDialog();
                    // An OK result means the user asked to edit the file. After the editor closes,
                    // the file is read from disk again and the import restarts. This repeats until
                    // the file parses or the user stops.
                    if (statusWindow.DialogResult == DialogResult.OK) //editor requested
                    {
                        GarlaBexEnhancedTextEditorForm textEditor = new GarlaBexEnhancedTextEditorForm(false, false); //non developer version, with save as button, non-readonly
                        textEditor.LoadTextFromFile(importedArg.FileName);
                        textEditor.SetErrorList(importedArg.ErrorList); //#111154
                        textEditor.ShowDialog();

                        LoadAndCheckLINFile(importedArg.FileName, GarlaBexFileType.NCF); //send the text file out again
                    }
                }
            }
            else
            {
                CyLdfLANInfo ldfLanInfo = (CyLdfLANInfo)importedArg.LDFNCFObject;

                //Big-endian signal encoding is not supported, report its tag as an error
                CheckBigEndianFlag(ldfLanInfo.LINByteOrderBigEndian, importedArg);

                CyLDFNCFChecker.CheckVersionDiference(ldfLanInfo, importedArg.ErrorList);
                if (importedArg.ErrorList.Count == 0)
                {
                    CyImportExportStatusWindow statusWindow = new CyImportExportStatusWindow(false, true, GarlaBexFileType.LDF);

                    // Unlike the NCF path, the LDF path always shows the selection dialog over the
                    // file's slave nodes, even when there is only one.
                    CyImportNodeSelectionForm nodeSelection = new CyImportNodeSelectionForm(ldfLanInfo.Slaves);
                    nodeSelection.setWindowHeader = string.Format(Resources.NODE_SELECT_WINDOW_HEADER, Path.GetFileName(importedArg.FileName));
                    if (nodeSelection.ShowDialog() == DialogResult.OK)
                    {
                        string noteCollection;
                        // The node is chosen by name, not by index.
                        GarlaBexProperties ldfProperties = GarlaBexTypesConverter.ConvertFromLDFinfo(m_linProperties, nodeSelection.getSelectedNodeName, ldfLanInfo, out noteCollection);

                        if (ldfProperties != null)
                        {   
                            ldfProperties.m_propertiesGeneral.LINFileSource = 0;
                            ldfProperties.m_propertiesGeneral.LINFileVersionMaj = 0;
                            ldfProperties.m_propertiesGeneral.LINFileVersionMin = 0;
                            ldfProperties.m_propertiesGeneral.LINFileVersionSub = 0;
                            // Write the file revision into LIN configuration
                            if (!string.IsNullOrEmpty(ldfLanInfo.FileRevision))
                            {
                                System.Text.RegularExpressions.MatchCollection matches = REGEX.Matches(ldfLanInfo.FileRevision);

                                if (matches.Count > 0 && matches[0].Success)
                                {
                                    string sMaj = matches[0].Groups["maj"].Value;
                                    string sMin = matches[0].Groups["min"].Value;
                                    string sSub = matches[0].Groups["sub"].Value;

                                    byte bMaj, bMin, bSub;
                                    if (Byte.TryParse(sMaj, out bMaj) && Byte.TryParse(sMin, out bMin) && Byte.TryParse(sSub, out bSub))
                                    {
                                        ldfProperties.m_propertiesGeneral.LINFileSource = 1;
                                        ldfProperties.m_propertiesGeneral.LINFileVersionMaj = bMaj;
                                        ldfProperties.m_propertiesGeneral.LINFileVersionMin = bMin;
                                        ldfProperties.m_propertiesGeneral.LINFileVersionSub = bSub;
                                    }
                                }
                            }

                            checkBoxJ2602Compliance.Checked = false; //#104902
                            GarlaBexProperties.PropertiesClone(ldfProperties, m_parameters.m_linProperties, typeof(GarlaBexProperties));
                            m_parameters.ReassignPropertiesToTabs();
                            m_parameters.m_framesTab.framesDataGrid.GetSetSignalsSet = m_linProperties.m_propertiesSignals.Signals; //#114610
                            m_parameters.UpdateTabsFromProperties();

                            statusWindow.SetStatusHeaderText = "Node \"" + nodeSelection.getSelectedNodeName + "\" from LDF file \"" + Path.GetFileName(importedArg.FileName) + "\" was imported successfully.";
                            List<string> noteCollectionFix = new List<string>();
                            noteCollectionFix.Add(noteCollection);
                            statusWindow.SetInfoCollection = noteCollectionFix;
                        }
                        else
                        {
                            statusWindow.SetStatusHeaderText = "Importing \"" + nodeSelection.getSelectedNodeName + "\" node from LDF file \"" + Path.GetFileName(importedArg.FileName) + "\" failed.";
                        }

                        statusWindow.ShowDialog();
                    }
                }
                else
                {
                    CyImportExportStatusWindow statusWindow = new CyImportExportStatusWindow(true, true, GarlaBexFileType.LDF);
                    statusWindow.SetStatusHeaderText = "Importing LDF file \"" + Path.GetFileName(importedArg.FileName) + "\" failed.";
                    statusWindow.SetFileErrorsColl = importedArg.ErrorList;
                    statusWindow.ShowEditButton = true; //ldf files are also done with a editor used in mind - there is an export option

                    statusWindow.ShowDialog();
                    if (statusWindow.DialogResult == DialogResult.OK) //editor requested
                    {
                        GarlaBexEnhancedTextEditorForm textEditor = new GarlaBexEnhancedTextEditorForm(); //non developer version, with save as button
                        textEditor.LoadTextFromFile(importedArg.FileName);
                        textEditor.SetErrorList(importedArg.ErrorList);
                        textEditor.ShowDialog();

                        // RunWorkerAsync can be called here because the worker is no longer busy
                        // by the time its completed event runs.
                        LoadAndCheckLINFile(importedArg.FileName, GarlaBexFileType.LDF); //send the text file out again
                    }
                }
            }

            //Check for duplicate signals in subscribe frames
            CheckForDuplicateSignals();
        }

        /// <summary>
        /// Add an error to the import error list when the big-endian byte order tag is set
        /// </summary>
        private static void CheckBigEndianFlag(bool bigEndian, CyImportBGWorkerObject importedArg)
        {
            // An error added here sends the import to its failure path, because the completed
            // handler checks ErrorList.Count right after this call.
            if (bigEndian)
            {
                GarlaBexFileError error = default(GarlaBexFileError);
                error.m_lineNumber = -1;
                error.m_charPositionInLine = -1;
                error.m_message = "\"LIN_sig_byte_order_big_endian\" tag found. Big-endian signal encoding not supported.";
                importedArg.ErrorList.Add(error);
            }
        }

        /// <summary>
        /// Check for duplicate signal names and Subscribe frames
        /// </summary>
        private void CheckForDuplicateSignals()
        {
            // Nothing to check when either list is missing.
            if (m_linProperties.m_propertiesFrames.Frames == null || m_parameters.m_linProperties.m_propertiesSignals.Signals == null)
                return;

            List<CyFrameInfo> subscribeFrames = new List<CyFrameInfo>();
            List<CySignalInfo> subscribeSignals = new List<CySignalInfo>();
            List<CySignalInfo> duplicateSignals = new List<CySignalInfo>();

            foreach (var frame in m_linProperties.m_propertiesFrames.Frames)
            {
                // Only SUBSCRIBE frames are considered; their signals are matched by comparing the
                // signal's m_frameID with the frame's m_defaultID.
                if (frame.m_direction == CyFrameDirection.SUBSCRIBE)
                {
                    subscribeFrames.Add(frame);
                }
            }

            foreach (var subscrFrame in subscribeFrames)
            {
                foreach (var signal in m_parameters.m_linProperties.m_propertiesSignals.Signals)
                {
                    if (subscrFrame.m_defaultID == signal.m_frameID)
                    {
                        subscribeSignals.Add(signal);
                    }
                }
            }

            // Counts, for each collected signal, how many other signal objects share its name. For
            // example, "Speed" in frames RxA and RxB marks both signals.
            foreach (var signal in subscribeSignals)
            {
                int duplicateCount = 0;
                foreach (var subscrSignal in subscribeSignals)
                {
                    if (signal != subscrSignal && signal.m_signalName == subscrSignal.m_signalName)
                    {
                        duplicateCount++;

                    }
                }

                if (duplicateCount != 0)
                {
                    duplicateSignals.Add(signal);
                }
            }
            if (duplicateSignals.Count != 0)
            {
                foreach (var signal in duplicateSignals)
                {
                    for (int i = 0; i < subscribeFrames.Count; i++)
                    {
                        if (subscribeFrames[i].m_defaultID == signal.m_frameID)
                        {
                            // Prefixes the owning frame's name: "Speed" in frame "RxA" becomes
                            // "RxA_Speed". The signal objects in m_linProperties are changed in
                            // place.
                            signal.m_signalName = subscribeFrames[i].m_name + "_" + signal.m_signalName;
                        }
                    }
                }
                MessageBox.Show("Signal duplicates in SUBSCRIBE frames not allowed! Frame name added to the signals name to resolve the problem.", "Warning: Signal name(s) changed!",
                                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void LoadAndCheckLINFile(string filePath, GarlaBexFileType fileType)
        {       
            // An empty path, for example from a cancelled dialog, does nothing.
            if (filePath == string.Empty)
                return;

            string textSource;
            try
            {
                // The file is read on the UI thread; only parsing is moved to the background
                // worker.
                TextReader tr = new StreamReader(filePath);
                textSource = tr.ReadToEnd();
                tr.Close();
            }
            catch (Exception ex)
            { //report exception
                MessageBox.Show("Failed to read NCF file \"" + filePath + "\". Message : " + ex.Message
                    , "Error"
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error
                    , MessageBoxDefaultButton.Button1);
                return;
            }

            CyImportBGWorkerObject workerObj = new CyImportBGWorkerObject(); //Args for background worker
            workerObj.FileName = filePath;
            workerObj.FileType = fileType;
            workerObj.FileSource = textSource;

            // Parsing starts asynchronously, and results are applied in
            // importBackgroundWorker_RunWorkerCompleted.
            importBackgroundWorker.RunWorkerAsync(workerObj);
        }

        private void CheckMultiInstanceSupport()
        {
            // On a device without multi-instance support, a checked box gets an error icon but
            // stays enabled, so the user can uncheck it. An unchecked box is disabled and its
            // error cleared. On a supported device the box is simply enabled.
            if (!m_parameters.MultiInstanceSupportDevice && m_chbMultipleInstSupport.Checked)
            {
                m_errorProvider.SetError(m_chbMultipleInstSupport, Resources.MULTI_INST_ERR);
            }
            else if (!m_parameters.MultiInstanceSupportDevice && !m_chbMultipleInstSupport.Checked)
            {
                m_chbMultipleInstSupport.Enabled = false;
                m_errorProvider.SetError(m_chbMultipleInstSupport, string.Empty);
            }
            else
            {
                m_chbMultipleInstSupport.Enabled = true;
            }
        }

        /// <summary>
        /// Check the correctness of different parameter settings, mostly driven by the updated
        /// requirements that come after the R1 release. As the user can enter too big value, for example,
        /// on Gui and then go to next tab, the value will not be corrected. This is the place where these
        /// incorrect values are checked and adjusted
        /// </summary>
        public bool CheckUserEnteredSettings(out List<string> warningMsgList, bool showWarnings)
        {
            // Returns true only when no warning was collected. A frame-settings failure returns at
            // once without a message box, even when showWarnings is true.
            warningMsgList = new List<string>();

            //Check enterd frame settings
            string frameSettingsWarning;
            if (!m_parameters.m_framesTab.framesDataGrid.CheckFramesSettings(out frameSettingsWarning))
            {
                warningMsgList.Add(frameSettingsWarning);

                //Further checking become pointless
                return false;
            }

            //Check empty frames
            string emptyFrameNames = string.Empty;
            // A frame counts as empty when no signal's m_frameID equals its m_defaultID. Names are
            // joined with ", " and the trailing separator is trimmed, so "F1, F2, " becomes "F1,
            // F2".
            for (int idx = 0; idx < m_linProperties.m_propertiesFrames.Frames.Length; idx++ )
            {
                if (m_linProperties.m_propertiesFrames.Frames[idx].m_type == CyFrameType.EVENT_TRIGGERED)
                {
                    //Do not perform this check for Event Trigger frame as they are empty by design
                    continue;
                }

                bool isEmptyFrame = true;
                for (int idx2 = 0; idx2 < m_linProperties.m_propertiesSignals.Signals.Length; idx2++ )
                {
                    if (m_linProperties.m_propertiesSignals.Signals[idx2].m_frameID == m_linProperties.m_propertiesFrames.Frames[idx].m_defaultID)
                    {
                        isEmptyFrame = false;
                        break;
                    }
                }
                if (isEmptyFrame)
                    emptyFrameNames += m_linProperties.m_propertiesFrames.Frames[idx].m_name + ", ";
            }
            if (emptyFrameNames != string.Empty)
            {
                warningMsgList.Add(string.Format(Resources.WRG_MSG_EMPTY_FRAMES, emptyFrameNames.TrimEnd(new char[] { ',', ' ' })));
            }

            //Check unplaced automatic response error signal
            if (m_linProperties.m_propertiesGeneral.AutoRespError)
            {
                for (int idx = 0; idx < m_linProperties.m_propertiesSignals.Signals.Length; idx++)
                {
                    if (m_linProperties.m_propertiesSignals.Signals[idx].m_attribute == CySignalAttribute.RESPONSE_ERROR &&
                        m_linProperties.m_propertiesSignals.Signals[idx].m_frameID == -1)
                    {
                        warningMsgList.Add(string.Format(Resources.WRG_MSG_RESPONSE_ERROR_UNPLACED,
                                                m_linProperties.m_propertiesSignals.Signals[idx].m_signalName));
                    }
                }
            }

            //Check for signals with same name in the same frame
            Dictionary<int, string> frameNames = new Dictionary<int, string>();
            foreach (var frame in m_linProperties.m_propertiesFrames.Frames)
            {
                // Keyed by m_index - 1, which the lookup below expects to equal a signal's
                // m_frameID. Two frames with the same m_index would make Add throw.
                frameNames.Add(frame.m_index - 1, frame.m_name);
            }

            Dictionary<int, Dictionary<string, int>> framesWithSignals = new Dictionary<int, Dictionary<string, int>>();
            var signalComparisonSegment = new Dictionary<string, string>();

            // Signals are grouped per frame ID, and a name seen again in the same frame is
            // recorded as frame name → signal name. Unplaced signals (frame ID -1) are skipped.
            for (int j = 0; j < m_linProperties.m_propertiesSignals.Signals.Length; j++)
            {
                CySignalInfo signalToCompare = m_linProperties.m_propertiesSignals.Signals[j];
                if (signalToCompare.m_frameID == -1)
                    continue;

                if (framesWithSignals.ContainsKey(signalToCompare.m_frameID))
                {
                    if (framesWithSignals[signalToCompare.m_frameID].ContainsKey(signalToCompare.m_signalName))
                    {
                        signalComparisonSegment.Add(frameNames[signalToCompare.m_frameID], signalToCompare.m_signalName);
                    }
                    else
                    {
                        framesWithSignals[signalToCompare.m_frameID].Add(signalToCompare.m_signalName, 0);
                    }
                }
                else
                {
                    Dictionary<string, int> signals = new Dictionary<string, int>();
                    signals.Add(signalToCompare.m_signalName, 0);
                    framesWithSignals.Add(signalToCompare.m_frameID, signals);
                }
            }

            if (signalComparisonSegment.Count != 0)
            {
                string duplicatedFrameSignalNames = string.Empty;

                foreach (var frameName in signalComparisonSegment)
                {
                    duplicatedFrameSignalNames += string.Format(Resources.WRG_MSG_DUPLICATED_FRAME_SIGNAL_NAMES, frameName.Key, frameName.Value);
                }

                // A single duplicate is reported on its own line. Several are placed under the
                // common heading from WRG_MSG_DUPLICATED_SIGNAL_NAMES.
                if (signalComparisonSegment.Count == 1)
                {
                    warningMsgList.Add(duplicatedFrameSignalNames + "\n");
                }
                else
                {
                    warningMsgList.Add(Resources.WRG_MSG_DUPLICATED_SIGNAL_NAMES + duplicatedFrameSignalNames + "\n");
                }
            }

            //If there were corrections in any of execution branches, show the corresponding warning message box
            if (warningMsgList.Count != 0)
            {
                if (showWarnings)
                {
                    string warningMessage = "Please make following correction to proceed:\n\n";
                    // With two warnings, for example, the text becomes "1. first\n2. second\n"
                    // under the plural heading.
                    if (warningMsgList.Count == 1)
                    {
                        warningMessage = warningMessage + warningMsgList[0] + "\n";
                    }
                    else
                    {
                        warningMessage = "Please make following corrections to proceed:\n\n";
                        for (int msgIdx = 0; msgIdx < warningMsgList.Count; msgIdx++)
                        {
                            warningMessage = warningMessage + (msgIdx + 1) + ". " + warningMsgList[msgIdx] + "\n";
                        }
                    }

                    MessageBox.Show(warningMessage, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }

                // Returns false whenever a warning was collected, whether or not it was shown.
                return false;
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // components is only disposed when not null; the base class then disposes the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the defaults: LIN 2.2 and ISO 17987 checked, J2602 disabled, automatic
        /// response_error checked and disabled, timeout 4000..10000 and disabled, interface number
        /// 1..2. Each control's initial Checked or Value is set before its event handler is
        /// attached, so no handler runs during construction, while m_parameters is still null.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxJ2602Compliance = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoRespError = new System.Windows.Forms.CheckBox();
            this.importBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.m_gbProtocolSpec = new System.Windows.Forms.GroupBox();
            this.radioButtonLIN13Compatibility = new System.Windows.Forms.RadioButton();
            this.checkBoxISO17987Compliance = new System.Windows.Forms.CheckBox();
            this.radioButtonLIN20Compatibility = new System.Windows.Forms.RadioButton();
            this.radioButtonLIN22Compatibility = new System.Windows.Forms.RadioButton();
            this.numUpDownTimeout = new System.Windows.Forms.NumericUpDown();
            this.checkBoxBusInactivity = new System.Windows.Forms.CheckBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEditor = new System.Windows.Forms.ToolStripButton();
            this.comboBoxBreakThreshold = new System.Windows.Forms.ComboBox();
            this.labelResolution = new System.Windows.Forms.Label();
            this.m_chbMultipleInstSupport = new System.Windows.Forms.CheckBox();
            this.m_gbMultipleInstSupport = new System.Windows.Forms.GroupBox();
            this.m_numInterfaceNumber = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.labelBusInactivity = new System.Windows.Forms.Label();
            this.m_gbGeneralSettings = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
            this.m_gbProtocolSpec.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownTimeout)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.m_gbMultipleInstSupport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numInterfaceNumber)).BeginInit();
            this.m_gbGeneralSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxJ2602Compliance
            // 
            this.checkBoxJ2602Compliance.AutoSize = true;
            this.checkBoxJ2602Compliance.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxJ2602Compliance.Enabled = false;
            this.checkBoxJ2602Compliance.Location = new System.Drawing.Point(148, 42);
            this.checkBoxJ2602Compliance.Name = "checkBoxJ2602Compliance";
            this.checkBoxJ2602Compliance.Size = new System.Drawing.Size(112, 17);
            this.checkBoxJ2602Compliance.TabIndex = 4;
            this.checkBoxJ2602Compliance.Text = "J2602 compliance";
            this.checkBoxJ2602Compliance.UseVisualStyleBackColor = false;
            this.checkBoxJ2602Compliance.CheckedChanged += new System.EventHandler(this.checkBoxJ2602Compliance_CheckedChanged);
            // 
            // checkBoxAutoRespError
            // 
            this.checkBoxAutoRespError.AutoSize = true;
            this.checkBoxAutoRespError.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxAutoRespError.Checked = true;
            this.checkBoxAutoRespError.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAutoRespError.Enabled = false;
            this.checkBoxAutoRespError.Location = new System.Drawing.Point(6, 19);
            this.checkBoxAutoRespError.Name = "checkBoxAutoRespError";
            this.checkBoxAutoRespError.Size = new System.Drawing.Size(197, 17);
            this.checkBoxAutoRespError.TabIndex = 7;
            this.checkBoxAutoRespError.Text = "Use automatic response_error signal";
            this.checkBoxAutoRespError.UseVisualStyleBackColor = false;
            this.checkBoxAutoRespError.CheckedChanged += new System.EventHandler(this.checkBoxAutoRespError_CheckedChanged);
            // 
            // importBackgroundWorker
            // 
            this.importBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.importBackgroundWorker_DoWork);
            this.importBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.importBackgroundWorker_RunWorkerCompleted);
            // 
            // m_gbProtocolSpec
            // 
            this.m_gbProtocolSpec.Controls.Add(this.radioButtonLIN13Compatibility);
            this.m_gbProtocolSpec.Controls.Add(this.checkBoxISO17987Compliance);
            this.m_gbProtocolSpec.Controls.Add(this.radioButtonLIN20Compatibility);
            this.m_gbProtocolSpec.Controls.Add(this.checkBoxJ2602Compliance);
            this.m_gbProtocolSpec.Controls.Add(this.radioButtonLIN22Compatibility);
            this.m_gbProtocolSpec.Location = new System.Drawing.Point(3, 28);
            this.m_gbProtocolSpec.Name = "m_gbProtocolSpec";
            this.m_gbProtocolSpec.Size = new System.Drawing.Size(302, 86);
            this.m_gbProtocolSpec.TabIndex = 0;
            this.m_gbProtocolSpec.TabStop = false;
            this.m_gbProtocolSpec.Text = "Protocol specification";
            // 
            // radioButtonLIN13Compatibility
            // 
            this.radioButtonLIN13Compatibility.AutoSize = true;
            this.radioButtonLIN13Compatibility.BackColor = System.Drawing.Color.Transparent;
            this.radioButtonLIN13Compatibility.Location = new System.Drawing.Point(8, 65);
            this.radioButtonLIN13Compatibility.Name = "radioButtonLIN13Compatibility";
            this.radioButtonLIN13Compatibility.Size = new System.Drawing.Size(120, 17);
            this.radioButtonLIN13Compatibility.TabIndex = 3;
            this.radioButtonLIN13Compatibility.Text = "LIN 1.3 compatibility";
            this.radioButtonLIN13Compatibility.UseVisualStyleBackColor = true;
            this.radioButtonLIN13Compatibility.CheckedChanged += new System.EventHandler(this.radioButtonLINStandard_CheckedChanged);
            // 
            // checkBoxISO17987Compliance
            // 
            this.checkBoxISO17987Compliance.AutoSize = true;
            this.checkBoxISO17987Compliance.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxISO17987Compliance.Checked = true;
            this.checkBoxISO17987Compliance.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxISO17987Compliance.Location = new System.Drawing.Point(148, 19);
            this.checkBoxISO17987Compliance.Name = "checkBoxISO17987Compliance";
            this.checkBoxISO17987Compliance.Size = new System.Drawing.Size(134, 17);
            this.checkBoxISO17987Compliance.TabIndex = 3;
            this.checkBoxISO17987Compliance.Text = "ISO 17987 compliance";
            this.checkBoxISO17987Compliance.UseVisualStyleBackColor = false;
            this.checkBoxISO17987Compliance.CheckedChanged += new System.EventHandler(this.checkBoxISO17987Compliance_CheckedChanged);
            // 
            // radioButtonLIN20Compatibility
            // 
            this.radioButtonLIN20Compatibility.AutoSize = true;
            this.radioButtonLIN20Compatibility.BackColor = System.Drawing.Color.Transparent;
            this.radioButtonLIN20Compatibility.Location = new System.Drawing.Point(8, 42);
            this.radioButtonLIN20Compatibility.Name = "radioButtonLIN20Compatibility";
            this.radioButtonLIN20Compatibility.Size = new System.Drawing.Size(120, 17);
            this.radioButtonLIN20Compatibility.TabIndex = 2;
            this.radioButtonLIN20Compatibility.Text = "LIN 2.0 compatibility";
            this.radioButtonLIN20Compatibility.UseVisualStyleBackColor = true;
            this.radioButtonLIN20Compatibility.CheckedChanged += new System.EventHandler(this.radioButtonLINStandard_CheckedChanged);
            // 
            // radioButtonLIN22Compatibility
            // 
            this.radioButtonLIN22Compatibility.AutoSize = true;
            this.radioButtonLIN22Compatibility.BackColor = System.Drawing.Color.Transparent;
            this.radioButtonLIN22Compatibility.Checked = true;
            this.radioButtonLIN22Compatibility.Location = new System.Drawing.Point(8, 19);
            this.radioButtonLIN22Compatibility.Name = "radioButtonLIN22Compatibility";
            this.radioButtonLIN22Compatibility.Size = new System.Drawing.Size(120, 17);
            this.radioButtonLIN22Compatibility.TabIndex = 1;
            this.radioButtonLIN22Compatibility.TabStop = true;
            this.radioButtonLIN22Compatibility.Text = "LIN 2.2 compatibility";
            this.radioButtonLIN22Compatibility.UseVisualStyleBackColor = true;
            this.radioButtonLIN22Compatibility.CheckedChanged += new System.EventHandler(this.radioButtonLINStandard_CheckedChanged);
            // 
            // numUpDownTimeout
            // 
            this.numUpDownTimeout.Enabled = false;
            this.numUpDownTimeout.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numUpDownTimeout.Location = new System.Drawing.Point(207, 41);
            this.numUpDownTimeout.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numUpDownTimeout.Minimum = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            this.numUpDownTimeout.Name = "numUpDownTimeout";
            this.numUpDownTimeout.Size = new System.Drawing.Size(54, 20);
            this.numUpDownTimeout.TabIndex = 9;
            this.numUpDownTimeout.Value = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            this.numUpDownTimeout.ValueChanged += new System.EventHandler(this.numUpDownTimeout_ValueChanged);
            // 
            // checkBoxBusInactivity
            // 
            this.checkBoxBusInactivity.AutoSize = true;
            this.checkBoxBusInactivity.Location = new System.Drawing.Point(6, 42);
            this.checkBoxBusInactivity.Name = "checkBoxBusInactivity";
            this.checkBoxBusInactivity.Size = new System.Drawing.Size(197, 17);
            this.checkBoxBusInactivity.TabIndex = 4;
            this.checkBoxBusInactivity.Text = "Bus inactivity timeout detection (ms):";
            this.checkBoxBusInactivity.UseVisualStyleBackColor = true;
            this.checkBoxBusInactivity.CheckedChanged += new System.EventHandler(this.checkBoxBusInactivity_CheckedChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonImport,
            this.toolStripButtonExport,
            this.toolStripSeparator1,
            this.toolStripButtonEditor});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(588, 25);
            this.toolStrip1.TabIndex = 19;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonImport
            // 
            this.toolStripButtonImport.Image = Resources.Import;
            this.toolStripButtonImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonImport.Name = "toolStripButtonImport";
            this.toolStripButtonImport.Size = new System.Drawing.Size(82, 22);
            this.toolStripButtonImport.Text = "Import file";
            this.toolStripButtonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // toolStripButtonExport
            // 
            this.toolStripButtonExport.Image = Resources.Export;
            this.toolStripButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Size = new System.Drawing.Size(79, 22);
            this.toolStripButtonExport.Text = "Export file";
            this.toolStripButtonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonEditor
            // 
            this.toolStripButtonEditor.Image = Resources.Document_Edit;
            this.toolStripButtonEditor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditor.Name = "toolStripButtonEditor";
            this.toolStripButtonEditor.Size = new System.Drawing.Size(120, 22);
            this.toolStripButtonEditor.Text = "LIN file text editor";
            this.toolStripButtonEditor.Click += new System.EventHandler(this.buttonFileEditor_Click);
            // 
            // comboBoxBreakThreshold
            // 
            this.comboBoxBreakThreshold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBreakThreshold.FormattingEnabled = true;
            this.comboBoxBreakThreshold.Location = new System.Drawing.Point(207, 66);
            this.comboBoxBreakThreshold.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.comboBoxBreakThreshold.Name = "comboBoxBreakThreshold";
            this.comboBoxBreakThreshold.Size = new System.Drawing.Size(54, 21);
            this.comboBoxBreakThreshold.TabIndex = 10;
            this.comboBoxBreakThreshold.SelectedIndexChanged += new System.EventHandler(this.comboBoxResolution_SelectedIndexChanged);
            // 
            // labelResolution
            // 
            this.labelResolution.AutoSize = true;
            this.labelResolution.Location = new System.Drawing.Point(5, 69);
            this.labelResolution.Margin = new System.Windows.Forms.Padding(7, 0, 3, 0);
            this.labelResolution.Name = "labelResolution";
            this.labelResolution.Size = new System.Drawing.Size(178, 13);
            this.labelResolution.TabIndex = 22;
            this.labelResolution.Text = "Break detection threshold (bit times):";
            // 
            // m_chbMultipleInstSupport
            // 
            this.m_chbMultipleInstSupport.AutoSize = true;
            this.m_chbMultipleInstSupport.Location = new System.Drawing.Point(9, 119);
            this.m_chbMultipleInstSupport.Margin = new System.Windows.Forms.Padding(2);
            this.m_chbMultipleInstSupport.Name = "m_chbMultipleInstSupport";
            this.m_chbMultipleInstSupport.Size = new System.Drawing.Size(143, 17);
            this.m_chbMultipleInstSupport.TabIndex = 5;
            this.m_chbMultipleInstSupport.Text = "Multiple instance support";
            this.m_chbMultipleInstSupport.UseVisualStyleBackColor = true;
            this.m_chbMultipleInstSupport.CheckedChanged += new System.EventHandler(this.m_chbMultipleInstSupport_CheckedChanged);
            // 
            // m_gbMultipleInstSupport
            // 
            this.m_gbMultipleInstSupport.Controls.Add(this.m_numInterfaceNumber);
            this.m_gbMultipleInstSupport.Controls.Add(this.label1);
            this.m_gbMultipleInstSupport.Location = new System.Drawing.Point(3, 120);
            this.m_gbMultipleInstSupport.Margin = new System.Windows.Forms.Padding(2);
            this.m_gbMultipleInstSupport.Name = "m_gbMultipleInstSupport";
            this.m_gbMultipleInstSupport.Padding = new System.Windows.Forms.Padding(2);
            this.m_gbMultipleInstSupport.Size = new System.Drawing.Size(302, 46);
            this.m_gbMultipleInstSupport.TabIndex = 3;
            this.m_gbMultipleInstSupport.TabStop = false;
            // 
            // m_numInterfaceNumber
            // 
            this.m_numInterfaceNumber.Location = new System.Drawing.Point(207, 20);
            this.m_numInterfaceNumber.Margin = new System.Windows.Forms.Padding(2);
            this.m_numInterfaceNumber.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.m_numInterfaceNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numInterfaceNumber.Name = "m_numInterfaceNumber";
            this.m_numInterfaceNumber.Size = new System.Drawing.Size(54, 20);
            this.m_numInterfaceNumber.TabIndex = 6;
            this.m_numInterfaceNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numInterfaceNumber.ValueChanged += new System.EventHandler(this.m_numInterfaceNumber_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 21);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.TabIndex = 29;
            this.label1.Text = "Interface number:";
            // 
            // labelBusInactivity
            // 
            this.labelBusInactivity.AutoSize = true;
            this.labelBusInactivity.Location = new System.Drawing.Point(22, 43);
            this.labelBusInactivity.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelBusInactivity.Name = "labelBusInactivity";
            this.labelBusInactivity.Size = new System.Drawing.Size(178, 13);
            this.labelBusInactivity.TabIndex = 8;
            this.labelBusInactivity.Text = "Bus inactivity timeout detection (ms):";
            // 
            // m_gbGeneralSettings
            // 
            this.m_gbGeneralSettings.Controls.Add(this.checkBoxAutoRespError);
            this.m_gbGeneralSettings.Controls.Add(this.labelBusInactivity);
            this.m_gbGeneralSettings.Controls.Add(this.numUpDownTimeout);
            this.m_gbGeneralSettings.Controls.Add(this.comboBoxBreakThreshold);
            this.m_gbGeneralSettings.Controls.Add(this.labelResolution);
            this.m_gbGeneralSettings.Controls.Add(this.checkBoxBusInactivity);
            this.m_gbGeneralSettings.Location = new System.Drawing.Point(3, 171);
            this.m_gbGeneralSettings.Name = "m_gbGeneralSettings";
            this.m_gbGeneralSettings.Size = new System.Drawing.Size(302, 96);
            this.m_gbGeneralSettings.TabIndex = 24;
            this.m_gbGeneralSettings.TabStop = false;
            this.m_gbGeneralSettings.Text = "General settings";
            // 
            // CyGeneralTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_gbGeneralSettings);
            this.Controls.Add(this.m_chbMultipleInstSupport);
            this.Controls.Add(this.m_gbMultipleInstSupport);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.m_gbProtocolSpec);
            this.Name = "CyGeneralTab";
            this.Size = new System.Drawing.Size(588, 355);
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
            this.m_gbProtocolSpec.ResumeLayout(false);
            this.m_gbProtocolSpec.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownTimeout)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.m_gbMultipleInstSupport.ResumeLayout(false);
            this.m_gbMultipleInstSupport.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numInterfaceNumber)).EndInit();
            this.m_gbGeneralSettings.ResumeLayout(false);
            this.m_gbGeneralSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
