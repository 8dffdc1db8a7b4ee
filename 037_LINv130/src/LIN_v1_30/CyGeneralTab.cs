/*
 * Provides the General tab of a LIN parameter editor. It mirrors the general flags, the
 * bus-inactivity timeout and the break detection threshold between its controls and the shared
 * m_linProperties object. It also keeps the frames grid, signals, transport layer, configuration
 * services and baud rate tabs in line with the LIN 2.0 and J2602 choices. UpdateFromProperties
 * pushes stored values into the controls, and the change handlers call UpdateProperties to write
 * them back unless the parent's m_propertiesLoading flag is set. Import reads an LDF or NCF file,
 * parses it in importBackgroundWorker, then converts one node into properties, clones them into
 * the shared object and refreshes every tab. Export runs CheckUserEnteredSettings first, then
 * writes the properties as NCF text.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using LIN_v1_30.Properties;
#endregion

namespace LIN_v1_30
{
    public class CyGeneralTab : CyParamEditTemplate
    {
        #region Fields
        /// <summary>
        /// Container that Dispose releases when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These checkboxes are public, so code outside this class can read or set them; setting
        /// Checked from anywhere raises the handlers below.
        /// </summary>
        public System.Windows.Forms.CheckBox checkBoxJ2602Compliance;
        public System.Windows.Forms.CheckBox checkBoxAutoRespError;
        public System.Windows.Forms.CheckBox checkBoxLIN20Compatibility;
        /// <summary>
        /// Parses LDF/NCF text off the UI thread; its DoWork and RunWorkerCompleted handlers are
        /// attached in InitializeComponent.
        /// </summary>
        private System.ComponentModel.BackgroundWorker importBackgroundWorker;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBoxBusInactivity;
        /// <summary>
        /// Timeout in milliseconds, as labelms shows. The designer limits it to 4000–10000 in steps
        /// of 100, and it is enabled only while checkBoxBusInactivity is checked.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numUpDownTimeout;
        private System.Windows.Forms.Label labelms;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonImport;
        private System.Windows.Forms.ToolStripButton toolStripButtonExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditor;
        private System.Windows.Forms.Label labelResolution;
        /// <summary>
        /// Drop-down list whose only items are "9.5", "10.0", "10.5" and "11.0"; its text is parsed
        /// to a double in UpdateProperties.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxResolution;
        public System.Windows.Forms.CheckBox checkBoxBusInactivity;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the controls only. UpdateProperties and most handlers dereference m_parameters,
        /// which only the other constructor sets.
        /// </summary>
        public CyGeneralTab()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist first. It then links the
        /// tab to the shared parameters object and registers itself as m_generalTab there, which
        /// lets other tabs reach it.
        /// </summary>
        public CyGeneralTab(GarlaBexParameters parameters)
            : this()
        {
            m_parameters = parameters;
            m_linProperties = m_parameters.m_linProperties;
            m_parameters.m_generalTab = this;       
        }
        #endregion

        #region Properties
        /// <summary>
        /// Caption shown for this tab.
        /// </summary>
        public override string TabName
        {
            get { return "General"; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copies every control value into m_propertiesGeneral. While m_propertiesLoading is set it
        /// returns at once, so change events raised while controls are being filled cannot
        /// overwrite stored values half-way.
        /// </summary>
        public override void UpdateProperties()
        {
            if (m_parameters.m_propertiesLoading)
            {
                return;
            }

            m_linProperties.m_propertiesGeneral.AutoRespError = checkBoxAutoRespError.Checked;
            m_linProperties.m_propertiesGeneral.Lin20Compatibility = checkBoxLIN20Compatibility.Checked;
            m_linProperties.m_propertiesGeneral.J2602Compliance = checkBoxJ2602Compliance.Checked;
            m_linProperties.m_propertiesGeneral.BusInactivity = checkBoxBusInactivity.Checked;
            // The decimal value is cast to UInt16; the designer range of 4000–10000 always fits.
            m_linProperties.m_propertiesGeneral.TimeoutThreshold = (UInt16)numUpDownTimeout.Value;
            // Parses the selected item text, e.g. "10.5" becomes 10.5.
            m_linProperties.m_propertiesGeneral.Resolution = Convert.ToDouble(comboBoxResolution.Text);
        }

        /// <summary>
        /// Reverse of UpdateProperties. Each assignment to Checked or Value may raise the matching
        /// handler, and those handlers touch other tabs through m_parameters, so those tabs must
        /// already be registered when this runs.
        /// </summary>
        public override void UpdateFromProperties()
        {
            //update Automatic response_error signal controls
            checkBoxAutoRespError.Checked = m_linProperties.m_propertiesGeneral.AutoRespError;
            // Kept disabled regardless of the stored value, so the user cannot toggle it; its
            // state comes only from properties.
            checkBoxAutoRespError.Enabled = false;

            // Only when the signal list is completely empty is a single Response_Error signal with
            // the RESPONSE_ERROR attribute created. A non-empty list is left unchanged, even if it
            // has no such signal.
            if (checkBoxAutoRespError.Checked && (m_linProperties.m_propertiesSignals.Signals.Length == 0))
            {
                CySignalInfo signalInfo = new CySignalInfo("Response_Error", 1, CySignalType.SCALAR, -1, 0);
                signalInfo.m_attribute = CySignalAttribute.RESPONSE_ERROR;
                m_linProperties.m_propertiesSignals.Signals = new CySignalInfo[] { signalInfo };
            }

            //update Use LIN 2.0 Compability controls
            checkBoxLIN20Compatibility.Checked = m_linProperties.m_propertiesGeneral.Lin20Compatibility;

            //update Enable J2602-1 Compliance controls
            checkBoxJ2602Compliance.Checked = m_linProperties.m_propertiesGeneral.J2602Compliance;

            //update Bus Inactivity controls
            checkBoxBusInactivity.Checked = m_linProperties.m_propertiesGeneral.BusInactivity;  //check if no events in window greater than threshold
            // NumericUpDown throws ArgumentOutOfRangeException for values outside
            // Minimum..Maximum, so the stored TimeoutThreshold must lie in 4000–10000.
            numUpDownTimeout.Value = m_linProperties.m_propertiesGeneral.TimeoutThreshold;

            // "f1" gives one decimal place, so 10 becomes "10.0" and matches an item's text
            // exactly; in a drop-down list, setting Text selects the item with that text.
            comboBoxResolution.Text = m_linProperties.m_propertiesGeneral.Resolution.ToString("f1");

            //update LIN2.0/LIN2.1 compatibility bindings
            UpdateLin20CompabilityControlsBindings();
        }

        #region Event handlers
        /// <summary>
        /// Stores the new flag and the frames grid on CyDgvRun before the column and service
        /// bindings are refreshed, then saves to properties.
        /// </summary>
        private void checkBoxLIN20Compapibility_CheckedChanged(object sender, EventArgs e)
        {
            CyDgvRun.m_lin20Compability = checkBoxLIN20Compatibility.Checked;
            CyDgvRun.m_dgv = m_parameters.m_framesTab.framesDataGrid.DGV;

            UpdateLin20CompabilityControlsBindings();
            UpdateProperties();
        }

        /// <summary>
        /// Redraws the signals tab before saving, so that tab reflects the flag before properties
        /// change.
        /// </summary>
        private void checkBoxAutoRespError_CheckedChanged(object sender, EventArgs e)
        {
            m_parameters.m_signalsTab.UpdateSignalsGui();
            UpdateProperties();
        }

        /// <summary>
        /// Keeps frames, signals, transport layer, baud rate and service 0xB5 consistent with the
        /// J2602 flag. The first block runs only outside loading; the last block runs every time.
        /// </summary>
        private void checkBoxJ2602Compliance_CheckedChanged(object sender, EventArgs e)
        {
            // During loading the confirmation and the grid/signal re-sync are skipped, because the
            // loaded properties already hold the final values.
            if (!m_parameters.m_propertiesLoading)
            {
                if (checkBoxJ2602Compliance.Checked)
                {
                    // Turns the grid's event-triggered frame names into a sentence, or into an
                    // empty string when there are none; the result is inserted into the warning
                    // text.
                    string ETframeNames = m_parameters.m_framesTab.framesDataGrid.GetAllETFrameNames() != string.Empty ?
                        "Event-Triggered frames which will be removed: " + m_parameters.m_framesTab.framesDataGrid.GetAllETFrameNames() + "." : "";
                    DialogResult result = MessageBox.Show(
                        string.Format(Resources.WRG_MSG_ET_FRAMES_REMOVED, ETframeNames),
                        "Warning",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Exclamation,
                        MessageBoxDefaultButton.Button2);

                    // Answering No unchecks the box. That raises this handler again, which runs
                    // the unchecked path to completion; this call then continues with Checked
                    // false, so the sync steps below run a second time.
                    if (result == DialogResult.No)
                    {
                        checkBoxJ2602Compliance.Checked = false;
                    }
                    else
                    {
                        m_parameters.m_baudRateTab.comboBoxBaudRateSelection.SelectedIndex = 1;
                        //всегда если якщо J2602 то 1 користувачам не дозволяють обирати інший BaudRate
                        //якщо вони обирали 0, то ми їх до 1 скоригуємо
                    }
                }
                else
                {
                    // Leaving J2602 mode unlocks the transport layer option that J2602 mode locks.
                    m_parameters.m_transportLayerTab.checkBoxUseTransportLayer.Enabled = true;
                }

                // Order matters. The grid gets the flag first, the transport tab recalculates its
                // NAD range, event-triggered frames are adjusted, and then the grid is updated
                // with the initial NAD from that tab.
                m_parameters.m_framesTab.framesDataGrid.J2602Compliance = checkBoxJ2602Compliance.Checked;
                m_parameters.m_transportLayerTab.SetNewInitilaNADValueRange();
                m_parameters.m_framesTab.framesDataGrid.SetJ2602ComplianceForETFrames();
                // The NAD item is parsed as hexadecimal, e.g. "7F" gives 127. Convert.ToInt16
                // returns 0 for a null string, which happens when no item is selected.
                m_parameters.m_framesTab.framesDataGrid.SetDGVJ2602Compliance(
                    Convert.ToInt16((string)m_parameters.m_transportLayerTab.comboBoxInitialNAD.SelectedItem, 16));
                //Збереження змін в Properties
                m_linProperties.m_propertiesSignals.Signals = m_parameters.m_framesTab.framesDataGrid.GetSetSignalsSet;
                // Signals make a round trip: the grid's set was copied into properties, the frames
                // tab saves and the signals tab redraws, then properties are pushed back into the
                // grid so both hold the same set.
                m_parameters.m_framesTab.UpdateProperties();
                m_parameters.m_signalsTab.UpdateSignalsGui();
                //Шоб тілтько оновлити Properties іншими зміннимии
                m_parameters.m_framesTab.framesDataGrid.GetSetSignalsSet = m_linProperties.m_propertiesSignals.Signals;
                // Saves this tab's own controls last, after the other tabs have been updated.
                UpdateProperties();
            }

            // Runs during loading too, so the service and transport controls on other tabs follow
            // the flag after properties are loaded.
            if (checkBoxJ2602Compliance.Checked)
            {
                m_parameters.m_configServicesTab.checkBox0xB5AssignNADViaSNPD.Enabled = true; //треба увімкнути B5
                m_parameters.m_configServicesTab.checkBox0xB5AssignNADViaSNPD.Text = @"Service 0xB5 - ""Targeted Reset""";

                //треба увімкнути транспортний шар
                m_parameters.m_transportLayerTab.checkBoxUseTransportLayer.Checked = true;
                // J2602 mode forces the transport layer on and locks it so it cannot be switched
                // off.
                m_parameters.m_transportLayerTab.checkBoxUseTransportLayer.Enabled = false;
            }
            else
            {
                //вимикаємо сервіс B5
                m_parameters.m_configServicesTab.checkBox0xB5AssignNADViaSNPD.Text = @"Service 0xB5 - ""Assign NAD via SNPD""";
                m_parameters.m_configServicesTab.checkBox0xB5AssignNADViaSNPD.Checked = false;
                // Leaving J2602 mode relabels service 0xB5, clears it and disables it, so a
                // service the user can no longer change is not left selected.
                m_parameters.m_configServicesTab.checkBox0xB5AssignNADViaSNPD.Enabled = false;

                m_parameters.m_transportLayerTab.checkBoxUseTransportLayer.Enabled = true;
            }
        }

        /// <summary>
        /// Enables the timeout box and its unit label together with the checkbox, then saves.
        /// </summary>
        private void checkBoxBusInactivity_CheckedChanged(object sender, EventArgs e)
        {
            numUpDownTimeout.Enabled = checkBoxBusInactivity.Checked;
            labelms.Enabled = numUpDownTimeout.Enabled;
            UpdateProperties();
        }

        /// <summary>
        /// Any timeout change is saved at once.
        /// </summary>
        private void numUpDownTimeout_ValueChanged(object sender, EventArgs e)
        {
            UpdateProperties();
        }

        /// <summary>
        /// Any threshold change is saved at once.
        /// </summary>
        private void comboBoxResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateProperties();
        }

        /// <summary>
        /// Picks an LDF or NCF file and starts the asynchronous import; cancelling the dialog does
        /// nothing.
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = GarlaBexFileFilters.LDF_NCF_FILE_FILTER;
            openFileDialog.Title = "File Import";
            // Restores the working directory after the dialog closes, as the export dialog does.
            openFileDialog.RestoreDirectory = true;  //повертатись до поточної директорії після закриття діалога

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The extension is compared in lower case, so "Bus.NCF" is read as NCF. Any other
                // extension, including ".txt", is treated as LDF.
                GarlaBexFileType fileType = Path.GetExtension(openFileDialog.FileName).ToLower() == ".ncf"
                                       ? GarlaBexFileType.NCF
                                       : GarlaBexFileType.LDF;

                // Reads and parses the file; the result arrives later in
                // importBackgroundWorker_RunWorkerCompleted.
                LoadAndCheckLINFile(openFileDialog.FileName, fileType);
            }
        }

        /// <summary>
        /// Exports the current node as an NCF text file, but only after validation passes.
        /// </summary>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            //Перевірки
            List<string> warningMsgList;
            // Validates with the warning dialog enabled. Any warning, even only an empty-frame
            // note, stops the export.
            if (!CheckUserEnteredSettings(out warningMsgList, true))
            {
                return;
            }

            //getting the filename for save
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = GarlaBexFileFilters.NCF_FILE_FILTER;
            saveFileDialog.Title = "Node Capability File Export";
            saveFileDialog.RestoreDirectory = true;  //return to current dir after dialog work

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Created before writing. It is shown both after success and after a conversion
                // failure, but not when writing the file throws.
                CyImportExportStatusWindow statusForm = new CyImportExportStatusWindow(false, false, GarlaBexFileType.NCF);

                //File export code
                if (saveFileDialog.FileName != string.Empty)
                {
                    List<string> errorList_Map;
                    // Returns null when conversion fails; errorList_Map carries the messages in
                    // both cases.
                    CyNcfNodeInfo tmpNodeSlaveInfoObj = GarlaBexTypesConverter.ConvertToNodeSlaveInfo(m_linProperties, out errorList_Map);
                    // A null result skips the write and reports the failure with the converter's
                    // messages.
                    if (tmpNodeSlaveInfoObj != null)
                    {
                        try
                        {
                            // The header template is filled with the quoted file name, the literal
                            // "1_0", the current date and time, and the quoted instance name, in
                            // that order.
                            string fileString = string.Format(Resources.ExportFileHeader, "\"" + Path.GetFileName(saveFileDialog.FileName) + "\"",
                                                              "1_0", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString(),
                                                              "\"" + m_parameters.InstanceName + "\"");
                            // The node is named after the component instance before it is turned
                            // into text.
                            tmpNodeSlaveInfoObj.Name = m_parameters.InstanceName;
                            fileString += GarlaBexFileParser.ConvertNCFInfoToString(tmpNodeSlaveInfoObj);

                            FileInfo file = new FileInfo(saveFileDialog.FileName);
                            // CreateText replaces any existing file with that name.
                            StreamWriter writer = file.CreateText();

                            writer.WriteLine(fileString);
                            writer.Close();
                        }
                        catch (Exception ex)
                        {
                            // Shows the exception message together with the target path.
                            MessageBox.Show("Failed to save NCF file \"" + saveFileDialog.FileName + "\". "
                                + "Message: " + ex.Message, "Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1);
                            // Returns here, so the status window is not shown after a write error.
                            return;
                        }
                        statusForm.SetStatusHeaderText = "Project was successfully exported in file " + saveFileDialog.FileName;
                        statusForm.SetInfoCollection = errorList_Map;
                    }
                    else
                    {
                        //Map of error during export
                        statusForm.SetStatusHeaderText = "Project failed to exported " + saveFileDialog.FileName;
                        statusForm.SetInfoCollection = errorList_Map;
                    }

                    // Modal; shows the success or failure header along with the converter
                    // messages.
                    statusForm.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Opens the LIN text editor empty and modally; nothing is imported when it closes.
        /// </summary>
        private void buttonFileEditor_Click(object sender, EventArgs e)
        {
            GarlaBexEnhancedTextEditorForm textEditorForm = new GarlaBexEnhancedTextEditorForm();
            textEditorForm.ShowDialog();
        }
        #endregion

        #region Bindings LIN2.0/LIN2.1
        /// <summary>
        /// Updates LIN2.0Compapibility checbox controls bindings.
        /// </summary>
        private void UpdateLin20CompabilityControlsBindings()
        {
            // Column 3 of the frames grid is toggled by position, so the grid must keep at least
            // four columns in that order. LIN 2.0 mode shows it and allows service 0xB1.
            if (checkBoxLIN20Compatibility.Checked)
            {
                //Enable Service "Servicing Assign frame identifier"
                m_parameters.m_configServicesTab.checkBox0xB1AssignFrameIdent.Enabled = true;
                //FrameDataGrid Id column
                m_parameters.m_framesTab.framesDataGrid.DGV.Columns[3].Visible = true;
            }
            else
            {
                // Clears service 0xB1 before disabling it, so no service stays selected after the
                // user loses access to it.
                m_parameters.m_configServicesTab.checkBox0xB1AssignFrameIdent.Checked = false;
                m_parameters.m_configServicesTab.checkBox0xB1AssignFrameIdent.Enabled = false;
                //FrameDataGrid Id column
                m_parameters.m_framesTab.framesDataGrid.DGV.Columns[3].Visible = false;
            }
        }
        #endregion

        #region Import & Export
        /// <summary>
        /// Create Background Worker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void importBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread. It only parses text and touches no controls; all UI work
            // waits for the completed handler.
            CyImportBGWorkerObject importWorkerObject = e.Argument as CyImportBGWorkerObject;
            GarlaBexFileParser lINFileParser = new GarlaBexFileParser();
            // Placeholder that the parser replaces through the ref argument with the parsed file
            // object.
            object LDFNCFObject = new object();
            importWorkerObject.ErrorList = lINFileParser.CheckSyntaxAndParse(importWorkerObject.FileSource,
                                            importWorkerObject.FileType, ref LDFNCFObject);
            importWorkerObject.LDFNCFObject = LDFNCFObject;
            // Passes the same worker object, now holding errors and the parsed object, on to
            // importBackgroundWorker_RunWorkerCompleted.
            e.Result = importWorkerObject;
        }

        /// <summary>
        /// Import and parsing of LDF and NCF file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void importBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this through the context captured by RunWorkerAsync, which
            // here is the UI thread, so controls can be changed directly.
            CyImportExportStatusWindow statusForm;
            //Відображення результату роботи
            CyImportBGWorkerObject importWorkerObject = e.Result as CyImportBGWorkerObject;
            // NCF and LDF follow the same pattern. On a clean parse the result is converted into
            // properties and applied; on parse errors the user can fix the file in the editor and
            // import again.
            if (importWorkerObject.FileType == GarlaBexFileType.NCF)
            {
                //Обєкт для зберігання загальних даних файлу
                CyNcfInfo tmpNCF_NodeInfoObj = (CyNcfInfo)importWorkerObject.LDFNCFObject;
                // An empty error list means the parse succeeded and the object is an NCF info.
                if (importWorkerObject.ErrorList.Count == 0)
                {
                    statusForm = new CyImportExportStatusWindow(false, true, GarlaBexFileType.NCF);
                    //build collection of nodes
                    Collection<String> slaveNodeNameColl = new Collection<String>();
                    // Gathers node names only to check that any exist and to name the first one in
                    // messages.
                    for (int i = 0; i < tmpNCF_NodeInfoObj.Nodes.Count; i++)
                    {
                        slaveNodeNameColl.Add(tmpNCF_NodeInfoObj.Nodes[i].Name);
                    }

                    // If the file has no nodes, nothing is imported and no window is shown.
                    if (slaveNodeNameColl.Count > 0)
                    {
                        string errorList_Map;
                        // Only the first node of the NCF file is converted, starting from the
                        // current properties.
                        GarlaBexProperties tmpLinPropertiesObj = GarlaBexTypesConverter.ConvertFromNCFinfo(m_linProperties,
                                                            tmpNCF_NodeInfoObj.Nodes[0], out errorList_Map);
                        if (tmpLinPropertiesObj != null)
                        {
                            // J2602 is cleared before the clone. The unchecked path of its handler
                            // runs against the old properties, and the cloned values then replace
                            // them.
                            checkBoxJ2602Compliance.Checked = false;
                            // Copies the converted values into the parameters' existing properties
                            // object; the next steps re-point and refresh all tabs from it.
                            GarlaBexProperties.PropertiesClone(tmpLinPropertiesObj, m_parameters.m_linProperties, typeof(GarlaBexProperties));
                            //reassign Properties sructure in all tabs
                            m_parameters.ReassignPropertiesToTabs();
                            //Load and update Signals by converting
                            m_parameters.m_framesTab.framesDataGrid.GetSetSignalsSet = m_linProperties.m_propertiesSignals.Signals;
                            // The frames grid already holds the new signals before the tabs
                            // refresh.
                            m_parameters.UpdateTabsFromProperties();
                            //Форма результатів виконання
                            statusForm.SetStatusHeaderText = "Node \"" + slaveNodeNameColl[0] + "\"" + " from NCF file \""
                                                             + Path.GetFileName(importWorkerObject.FileName)
                                                             + "\" was imported successfully.";
                            //Map of error during import
                            List<String> tmpResultMap = new List<String>();
                            // The converter returns a single string, which is wrapped in a list
                            // for the status window.
                            tmpResultMap.Add(errorList_Map);
                            statusForm.SetInfoCollection = tmpResultMap;
                        }
                        else
                        {
                            statusForm.SetStatusHeaderText = "Importing \"" + slaveNodeNameColl[0] + "\"" + " node from NCF file \""
                                                             + Path.GetFileName(importWorkerObject.FileName) + "\" failed.";
                        }

                        // Shown for both the success and the failure header.
                        statusForm.ShowDialog();
                    }
                }
                else  //NCF не прорізсовано
                {
                    // Parse errors: the status window lists the file errors and offers an edit
                    // button.
                    statusForm = new CyImportExportStatusWindow(true, true, GarlaBexFileType.NCF);
                    statusForm.SetStatusHeaderText = "Importing NCF file \"" + Path.GetFileName(importWorkerObject.FileName) + "\" failed.";
                    statusForm.SetFileErrorsColl = importWorkerObject.ErrorList;
                    statusForm.ShowEditButton = true;  //виводимо кнопку переходу в ріхтекст едітор
                    statusForm.ShowDialog();

                    // On OK the file opens in the editor with its errors. After the editor closes,
                    // the file is read from disk and parsed again, so this path can repeat until
                    // it parses or the user declines.
                    if (statusForm.DialogResult == DialogResult.OK)
                    {
                        //Запустити редактор скрипта з лінкуванням по помилках і зробити повторний парсинг при його закритті
                        GarlaBexEnhancedTextEditorForm textEditorForm = new GarlaBexEnhancedTextEditorForm(false, false);
                        // The editor opens the file from disk, so re-parsing below picks up
                        // whatever the editor saved.
                        textEditorForm.LoadTextFromFile(importWorkerObject.FileName);
                        textEditorForm.SetErrorList(importWorkerObject.ErrorList);
                        textEditorForm.ShowDialog();
                        //після виходу із едітора виконуємо ще раз скачку файлу
                        LoadAndCheckLINFile(importWorkerObject.FileName, GarlaBexFileType.NCF);
                    }
                }
            }
            else //GarlaBexFileType.LDF
            {
                //Обєкт для зберігання загальних даних файлу
                CyLdfLANInfo tmpLDF_LanInfoObj = (CyLdfLANInfo)importWorkerObject.LDFNCFObject;
                // LDF files can describe several slave nodes, so the user chooses one before
                // conversion.
                if (importWorkerObject.ErrorList.Count == 0)
                {
                    statusForm = new CyImportExportStatusWindow(false, true, GarlaBexFileType.LDF);
                    // The form lists the slave nodes of the parsed LDF.
                    CyImportNodeSelectionForm nodeSelectionForm =
                        new CyImportNodeSelectionForm(tmpLDF_LanInfoObj.Slaves);
                    nodeSelectionForm.setWindowHeader = string.Format(Resources.NODE_SELECT_WINDOW_HEADER,
                                                                      Path.GetFileName(importWorkerObject.FileName));

                    // If the user cancels the selection, nothing is imported and no status is
                    // shown.
                    if (nodeSelectionForm.ShowDialog() == DialogResult.OK)
                    {
                        string errorList_Map;
                        // Converts only the selected slave, using both the LAN-wide data and the
                        // current properties.
                        GarlaBexProperties tmpLinPropertiesObj = GarlaBexTypesConverter.ConvertFromLDFinfo(m_linProperties,
                                                            nodeSelectionForm.getSelectedNodeName, tmpLDF_LanInfoObj, out errorList_Map);
                        if (tmpLinPropertiesObj != null)
                        {
                            // Same order as for NCF: clear J2602, clone, re-point the tabs, load
                            // the grid signals, then refresh every tab.
                            checkBoxJ2602Compliance.Checked = false;
                            GarlaBexProperties.PropertiesClone(tmpLinPropertiesObj, m_parameters.m_linProperties, typeof(GarlaBexProperties));
                            //reassign Properties sructure in all tabs
                            m_parameters.ReassignPropertiesToTabs();
                            //Load and update Signals by converting
                            m_parameters.m_framesTab.framesDataGrid.GetSetSignalsSet = m_linProperties.m_propertiesSignals.Signals;
                            m_parameters.UpdateTabsFromProperties();
                            //Форма результатів виконання
                            statusForm.SetStatusHeaderText = "Node \"" + nodeSelectionForm.getSelectedNodeName + "\"" + " from LDF file \""
                                                             + Path.GetFileName(importWorkerObject.FileName)
                                                             + "\" was imported successfully.";
                            //Map of error during import
                            List<String> tmpResultMap = new List<String>();
                            tmpResultMap.Add(errorList_Map);
                            statusForm.SetInfoCollection = tmpResultMap;
                        }
                        else
                        {
                            // Conversion failed; the properties were left untouched.
                            statusForm.SetStatusHeaderText = "Importing \"" + nodeSelectionForm.getSelectedNodeName +  "\"" + " node from LDF file \""
                                             + Path.GetFileName(importWorkerObject.FileName) + "\" failed.";
                        }

                        // Shown for both the success and the failure header.
                        statusForm.ShowDialog();
                    }
                }
                else //LDF не прорезсовано
                {
                    // Same error and editor loop as for NCF, re-parsing the file as LDF.
                    statusForm = new CyImportExportStatusWindow(true, true, GarlaBexFileType.LDF);
                    statusForm.SetStatusHeaderText = "Importing LDF file \"" + Path.GetFileName(importWorkerObject.FileName) + "\" failed.";
                    statusForm.SetFileErrorsColl = importWorkerObject.ErrorList;
                    statusForm.ShowEditButton = true;  //виводимо кнопку переходу в ріхтекст едітор
                    statusForm.ShowDialog();

                    // After editing, LoadAndCheckLINFile reads the saved file and starts the
                    // worker again.
                    if (statusForm.DialogResult == DialogResult.OK)
                    {
                        //Запустити редактор скрипта з лінкуванням по помилках і зробити повторний парсинг при його закритті
                        GarlaBexEnhancedTextEditorForm textEditorForm = new GarlaBexEnhancedTextEditorForm();
                        textEditorForm.LoadTextFromFile(importWorkerObject.FileName);
                        textEditorForm.SetErrorList(importWorkerObject.ErrorList);
                        textEditorForm.ShowDialog();
                        //після виходу із едітора виконуємо ще раз скачку файлу
                        LoadAndCheckLINFile(importWorkerObject.FileName, GarlaBexFileType.LDF);
                    }
                }
            }
        }

        /// <summary>
        /// This method check user entered settings and show user pop-up that him or her must fix settings.
        /// </summary>
        /// <param name="showWarnings">If true warning message will be shown, in contrary just return warning messages by out parameter.
        /// MUST BE true only if LIN Master node type component param edit is opened.</param>
        /// <param name="warningMsgList">Warning meassge list to be shown, if there is no any problem returns empty list.</param>
        /// <returns>Is user settings never mind ok.</returns>
        public bool CheckUserEnteredSettings(out List<string> warningMsgList, bool showWarnings)
        {
            // Always non-null, so callers can read it even when the result is true.
            warningMsgList = new List<string>();

            //******************FRAMES***********************************
            //перевірки фреймів на: унікальність імен і ID, заповненість таймінгу, імені, ID, серед Deferred фреймів повинні бути
            //присутні усі призначені DeferredGroup
            string errorList_Frames;  //Map of error during frames check
            // A frame check failure returns false at once with that single message; the dialog at
            // the end is not reached, so showWarnings has no effect in this case.
            if (!m_parameters.m_framesTab.framesDataGrid.CheckFramesSettings(out errorList_Frames))
            {
                warningMsgList.Add(errorList_Frames);
                return false;
            }

            //**************ERROR CODE GENERATION***********
            string emptyFrameNamesList = string.Empty;
            // Lists non-event-triggered frames with no signals. Example: frames A (default ID 1)
            // and B (default ID 2), with signals only in frame 1, give "B, ".
            for (int i = 0; i < m_linProperties.m_propertiesFrames.Frames.Length; i++)
            {
                if (m_linProperties.m_propertiesFrames.Frames[i].m_type != CyFrameType.EVENT_TRIGGERED)
                {
                    bool isFrameEmpty = true;
                    for (int j = 0; j < m_linProperties.m_propertiesSignals.Signals.Length; j++)
                    {
                        // A frame counts as used when any signal's m_frameID equals the frame's
                        // m_defaultID.
                        if (m_linProperties.m_propertiesSignals.Signals[j].m_frameID == m_linProperties.m_propertiesFrames.Frames[i].m_defaultID)
                        {
                            isFrameEmpty = false;
                            break;
                        }
                    }
                    if (isFrameEmpty)
                    {
                        emptyFrameNamesList += m_linProperties.m_propertiesFrames.Frames[i].m_name + ", ";
                    }
                }
            }
            if (emptyFrameNamesList != string.Empty)
            {
                // TrimEnd strips the trailing comma and spaces, so "B, C, " becomes "B, C".
                warningMsgList.Add(string.Format(Resources.WRG_MSG_EMPTY_FRAMES, emptyFrameNamesList.TrimEnd(new char[] { ',', ' ' })));
            }
            //******************************************************************
            //перевірки сигналів на унікальність імен і їх призначення
            //прим: заповненість ID буде перевірятись пізніше

            //***Response_Error check***
            if (m_linProperties.m_propertiesGeneral.AutoRespError)
            {
                // With automatic response error on, every RESPONSE_ERROR signal with m_frameID -1
                // (not placed in a frame) adds one warning.
                for (int i = 0; i < m_linProperties.m_propertiesSignals.Signals.Length; i++)
                {
                    if (m_linProperties.m_propertiesSignals.Signals[i].m_attribute == CySignalAttribute.RESPONSE_ERROR
                        && (m_linProperties.m_propertiesSignals.Signals[i].m_frameID == -1))
                    {
                        warningMsgList.Add(
                            string.Format(Resources.WRG_MSG_RESPONSE_ERROR_UNPLACED,
                                          m_linProperties.m_propertiesSignals.Signals[i].m_signalName));
                    }
                 }
            }

            //***Prepare Dictionary with frame indexes and their names***
            Dictionary<Int32, string> frameIndexNameDic = new Dictionary<int, string>();
            foreach (CyFrameInfo frame in m_linProperties.m_propertiesFrames.Frames)
            {
                // Keys are m_index minus one, so a frame with m_index 1 sits under key 0, the
                // value a placed signal's m_frameID is looked up with below. Add throws on a
                // repeated key, so each frame needs a distinct m_index.
                frameIndexNameDic.Add((frame.m_index - 1), frame.m_name);
            }

            //***Prepare Dictionary with unique signal names for each frame***
            //First dictionary stores frame ids as keys
            Dictionary<Int32, Dictionary<String, int>> tmpFrameSignalsNamesDic = new Dictionary<Int32, Dictionary<String, int>>();
            //Second dictionary stores frame names as keys and string with error signal names
            Dictionary<String, String> signalsWarningDic = new Dictionary<String, String>();
            // Finds signal names repeated within the same frame. The same name in different frames
            // is allowed.
            for (int i = 0; i < m_linProperties.m_propertiesSignals.Signals.Length; i++)
            {
                //filter only placed
                CySignalInfo tmpSignalObj = m_linProperties.m_propertiesSignals.Signals[i];
                // A frame ID of -1 marks an unplaced signal, which is skipped.
                if (tmpSignalObj.m_frameID != -1)
                {
                    if (tmpFrameSignalsNamesDic.ContainsKey(tmpSignalObj.m_frameID))
                    {
                        if (tmpFrameSignalsNamesDic[tmpSignalObj.m_frameID].ContainsKey(tmpSignalObj.m_signalName))
                        {
                            // The lookup throws KeyNotFoundException if no frame has m_index equal
                            // to this ID plus one.
                            string frameName = frameIndexNameDic[tmpSignalObj.m_frameID];
                            if (!signalsWarningDic.ContainsKey(frameName))
                            {
                                signalsWarningDic.Add(frameName, tmpSignalObj.m_signalName);
                            }
                            else
                            {
                                // Each extra occurrence appends the name again. Three signals "s1"
                                // in frame Door give "s1, s1".
                                signalsWarningDic[frameName] += ", " + tmpSignalObj.m_signalName;
                            }
                        }
                        else
                        {
                            // The inner dictionary is used as a set of names; the stored 0 is
                            // never read.
                            tmpFrameSignalsNamesDic[tmpSignalObj.m_frameID].Add(tmpSignalObj.m_signalName, 0);
                        }
                    }
                    else
                    {
                        Dictionary<string, int> tmpInnerNameSet = new Dictionary<string, int>();
                        tmpInnerNameSet.Add(tmpSignalObj.m_signalName, 0);
                        tmpFrameSignalsNamesDic.Add(tmpSignalObj.m_frameID, tmpInnerNameSet);
                    }
                }
            }

            //***Compose warning msg***
            if (signalsWarningDic.Count != 0)
            {
                string tmpWarnSignalErrors = string.Empty;
                foreach (KeyValuePair<String, String> warnEntry in signalsWarningDic)
                {
                    //Frame name
                    tmpWarnSignalErrors += string.Format(Resources.WRG_MSG_DUPLICATED_FRAME_SIGNAL_NAMES, warnEntry.Key, warnEntry.Value);
                }
                // A single frame's message stands alone; several frames get the general
                // duplicate-name heading in front.
                if (signalsWarningDic.Count == 1)
                {
                    warningMsgList.Add(tmpWarnSignalErrors + "\n");
                }
                else
                {
                    warningMsgList.Add(Resources.WRG_MSG_DUPLICATED_SIGNAL_NAMES + tmpWarnSignalErrors + "\n");
                }
            }

            // Any collected warning makes the result false, whether or not the dialog is shown.
            if (warningMsgList.Count != 0)
            {
                if (showWarnings)
                {
                    string warningMassage = "Please make following correction to proceed:\n\n";
                    // One warning uses the singular heading and no numbering.
                    if (warningMsgList.Count == 1)
                    {
                        warningMassage += warningMsgList[0] + "\n";
                    }
                    else
                    {
                        // Several warnings replace the heading with the plural form and number
                        // each line, e.g. "1. …\n2. …\n".
                        warningMassage = "Please make following corrections to proceed:\n\n";
                        for (int i = 0; i < warningMsgList.Count; i++)
                        {
                            warningMassage += (i + 1) + ". " + warningMsgList[i] + "\n";
                        }
                    }

                    MessageBox.Show(warningMassage, "Warning",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning,
                                    MessageBoxDefaultButton.Button1);
                }

                // The caller gets false together with warningMsgList.
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region temp
        //Temp!!!
        private void buttonTemp_Click(object sender, EventArgs e)
        {
            // Serializes all properties to XML text before asking where to save.
            string fileString = CySerializeDeserializeObject.SerializeObject<GarlaBexProperties>(m_linProperties, true);

            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = "XML Files (*.xml)|*.xml";
                saveFileDialog.Title = "Save a Configuration File";

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // The using block closes the writer even if writing fails; any exception
                        // shows one generic message.
                        using (StreamWriter sw = new StreamWriter(saveFileDialog.FileName))
                        {
                            sw.WriteLine(fileString);
                        }
                    }
                    catch(Exception)
                    {
                        MessageBox.Show("Unable to save configuration to file",
                                       "Error",
                                       MessageBoxButtons.OK,
                                       MessageBoxIcon.Error);
                    }
                }
            }
        }
        #endregion temp
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Releases the designer container when it exists, then lets the base class clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Reads the whole file, then hands its text to the background worker for parsing. Callers
        /// pass the file type explicitly.
        /// </summary>
        private void LoadAndCheckLINFile(string filePath, GarlaBexFileType fileType)
        {
            // An empty path returns without reading anything.
            if (filePath == string.Empty)
                return;

            //Get text from file
            string tmpSource;
            try
            {
                // The file is read synchronously on the calling thread; only the parse runs in the
                // background.
                TextReader tmpReader = new StreamReader(filePath);
                tmpSource = tmpReader.ReadToEnd();
                tmpReader.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to read NCF file \"" + filePath +"\". " 
                    + "Message : " + ex.Message, "Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1);
                // On a read error no parse is started.
                return;
            }

            // Carries file name, type and text to DoWork. RunWorkerAsync throws
            // InvalidOperationException if the worker is still busy with an earlier import.
            CyImportBGWorkerObject workerObj = new CyImportBGWorkerObject();
            workerObj.FileName = filePath;
            workerObj.FileType = fileType;
            workerObj.FileSource = tmpSource;

            ///start asynchronous import of LDF, NCF
            importBackgroundWorker.RunWorkerAsync(workerObj);
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer layout and event wiring. Initially automatic response error is checked and
        /// disabled, the timeout box and its label are disabled at 4000, and no threshold is
        /// selected until UpdateFromProperties sets one.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxJ2602Compliance = new System.Windows.Forms.CheckBox();
            this.checkBoxLIN20Compatibility = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoRespError = new System.Windows.Forms.CheckBox();
            this.importBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBoxBusInactivity = new System.Windows.Forms.GroupBox();
            this.labelms = new System.Windows.Forms.Label();
            this.numUpDownTimeout = new System.Windows.Forms.NumericUpDown();
            this.checkBoxBusInactivity = new System.Windows.Forms.CheckBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEditor = new System.Windows.Forms.ToolStripButton();
            this.labelResolution = new System.Windows.Forms.Label();
            this.comboBoxResolution = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.groupBoxBusInactivity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownTimeout)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxJ2602Compliance
            // 
            this.checkBoxJ2602Compliance.AutoSize = true;
            this.checkBoxJ2602Compliance.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxJ2602Compliance.Location = new System.Drawing.Point(6, 63);
            this.checkBoxJ2602Compliance.Name = "checkBoxJ2602Compliance";
            this.checkBoxJ2602Compliance.Size = new System.Drawing.Size(158, 17);
            this.checkBoxJ2602Compliance.TabIndex = 11;
            this.checkBoxJ2602Compliance.Text = "Enable J2602-1 Compliance";
            this.checkBoxJ2602Compliance.UseVisualStyleBackColor = false;
            this.checkBoxJ2602Compliance.CheckedChanged += new System.EventHandler(this.checkBoxJ2602Compliance_CheckedChanged);
            // 
            // checkBoxLIN20Compatibility
            // 
            this.checkBoxLIN20Compatibility.AutoSize = true;
            this.checkBoxLIN20Compatibility.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxLIN20Compatibility.Location = new System.Drawing.Point(6, 41);
            this.checkBoxLIN20Compatibility.Name = "checkBoxLIN20Compatibility";
            this.checkBoxLIN20Compatibility.Size = new System.Drawing.Size(122, 17);
            this.checkBoxLIN20Compatibility.TabIndex = 10;
            this.checkBoxLIN20Compatibility.Text = "LIN 2.0 Compatibility";
            this.checkBoxLIN20Compatibility.UseVisualStyleBackColor = false;
            this.checkBoxLIN20Compatibility.CheckedChanged += new System.EventHandler(this.checkBoxLIN20Compapibility_CheckedChanged);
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
            this.checkBoxAutoRespError.Size = new System.Drawing.Size(200, 17);
            this.checkBoxAutoRespError.TabIndex = 9;
            this.checkBoxAutoRespError.Text = "Use Automatic response_error Signal";
            this.checkBoxAutoRespError.UseVisualStyleBackColor = false;
            this.checkBoxAutoRespError.CheckedChanged += new System.EventHandler(this.checkBoxAutoRespError_CheckedChanged);
            // 
            // importBackgroundWorker
            // 
            this.importBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.importBackgroundWorker_DoWork);
            this.importBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.importBackgroundWorker_RunWorkerCompleted);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxLIN20Compatibility);
            this.groupBox1.Controls.Add(this.checkBoxAutoRespError);
            this.groupBox1.Controls.Add(this.checkBoxJ2602Compliance);
            this.groupBox1.Location = new System.Drawing.Point(3, 28);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(242, 87);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General Settings";
            // 
            // groupBoxBusInactivity
            // 
            this.groupBoxBusInactivity.Controls.Add(this.labelms);
            this.groupBoxBusInactivity.Controls.Add(this.numUpDownTimeout);
            this.groupBoxBusInactivity.Controls.Add(this.checkBoxBusInactivity);
            this.groupBoxBusInactivity.Location = new System.Drawing.Point(3, 121);
            this.groupBoxBusInactivity.Name = "groupBoxBusInactivity";
            this.groupBoxBusInactivity.Size = new System.Drawing.Size(242, 74);
            this.groupBoxBusInactivity.TabIndex = 17;
            this.groupBoxBusInactivity.TabStop = false;
            this.groupBoxBusInactivity.Text = "Bus Inactivity";
            // 
            // labelms
            // 
            this.labelms.AutoSize = true;
            this.labelms.Enabled = false;
            this.labelms.Location = new System.Drawing.Point(92, 46);
            this.labelms.Name = "labelms";
            this.labelms.Size = new System.Drawing.Size(20, 13);
            this.labelms.TabIndex = 2;
            this.labelms.Text = "ms";
            // 
            // numUpDownTimeout
            // 
            this.numUpDownTimeout.Enabled = false;
            this.numUpDownTimeout.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            this.numUpDownTimeout.Location = new System.Drawing.Point(26, 42);
            this.numUpDownTimeout.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numUpDownTimeout.Minimum = new decimal(new int[] { 4000, 0, 0, 0 });
            this.numUpDownTimeout.Name = "numUpDownTimeout";
            this.numUpDownTimeout.Size = new System.Drawing.Size(64, 20);
            this.numUpDownTimeout.TabIndex = 1;
            this.numUpDownTimeout.Value = new decimal(new int[] { 4000, 0, 0, 0 });
            this.numUpDownTimeout.ValueChanged += new System.EventHandler(this.numUpDownTimeout_ValueChanged);
            // 
            // checkBoxBusInactivity
            // 
            this.checkBoxBusInactivity.AutoSize = true;
            this.checkBoxBusInactivity.Location = new System.Drawing.Point(6, 19);
            this.checkBoxBusInactivity.Name = "checkBoxBusInactivity";
            this.checkBoxBusInactivity.Size = new System.Drawing.Size(179, 17);
            this.checkBoxBusInactivity.TabIndex = 0;
            this.checkBoxBusInactivity.Text = "Bus Inactivity Timeout Detection";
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
            this.toolStrip1.Size = new System.Drawing.Size(770, 25);
            this.toolStrip1.TabIndex = 19;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonImport
            // 
            this.toolStripButtonImport.Image = Resources.Import;
            this.toolStripButtonImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonImport.Name = "toolStripButtonImport";
            this.toolStripButtonImport.Size = new System.Drawing.Size(78, 22);
            this.toolStripButtonImport.Text = "Import File";
            this.toolStripButtonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // toolStripButtonExport
            // 
            this.toolStripButtonExport.Image = Resources.Export;
            this.toolStripButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Size = new System.Drawing.Size(78, 22);
            this.toolStripButtonExport.Text = "Export File";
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
            this.toolStripButtonEditor.Size = new System.Drawing.Size(118, 22);
            this.toolStripButtonEditor.Text = "LIN File Text Editor";
            this.toolStripButtonEditor.Click += new System.EventHandler(this.buttonFileEditor_Click);
            // 
            // labelResolution
            // 
            this.labelResolution.AutoSize = true;
            this.labelResolution.Location = new System.Drawing.Point(3, 204);
            this.labelResolution.Name = "labelResolution";
            this.labelResolution.Size = new System.Drawing.Size(134, 13);
            this.labelResolution.TabIndex = 20;
            this.labelResolution.Text = "Break Detection Threshold";
            // 
            // comboBoxResolution
            // 
            this.comboBoxResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxResolution.FormattingEnabled = true;
            this.comboBoxResolution.Items.AddRange(new object[] {
            "9.5",
            "10.0",
            "10.5",
            "11.0"});
            this.comboBoxResolution.Location = new System.Drawing.Point(164, 201);
            this.comboBoxResolution.Name = "comboBoxResolution";
            this.comboBoxResolution.Size = new System.Drawing.Size(81, 21);
            this.comboBoxResolution.TabIndex = 3;
            this.comboBoxResolution.SelectedIndexChanged += new System.EventHandler(this.comboBoxResolution_SelectedIndexChanged);
            // 
            // CyGeneralTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.comboBoxResolution);
            this.Controls.Add(this.labelResolution);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.groupBoxBusInactivity);
            this.Controls.Add(this.groupBox1);
            this.Name = "CyGeneralTab";
            this.Size = new System.Drawing.Size(770, 450);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxBusInactivity.ResumeLayout(false);
            this.groupBoxBusInactivity.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownTimeout)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }//End of class CyGeneralTab
}//End of namespace
