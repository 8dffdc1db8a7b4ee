/*
 * Handles the main tuner window's closing, toolbar, menu and timer events. On closing it stops
 * reading if it is running. It then compares a fresh serialization of the parameters with the
 * stored m_defProps string to decide whether to prompt about saving. After the close it disposes
 * the report form and aborts the communication thread. Revert deserializes that same stored string
 * and copies tuning values back slot by slot while writing is suspended. The timers refresh the
 * log view and show a packet rate averaged over the last three ticks.
 */
using System;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using CapSense_CSD_v3_40;


namespace CapSense_CSD_Tuner_v3_40
{
    public partial class CyMainForm : Form
    {
        private void CyMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {


            // The closing flag is raised and reading is stopped only when the reading loop is
            // active.
            if (m_comm.m_isRunning)
            {
                CyComunication.APP_CLOSING = true;
                m_comm.StartStopReading(false);
            }

            // Any difference between this serialization and m_defProps counts as unsaved changes.
            string now = m_packParams.Serialize(m_packParams);

            if (m_defProps != now)
            {
                var d = System.Windows.Forms.DialogResult.Yes;
                // d starts as Yes, so when DialogResult is already OK (apply-and-close) no prompt
                // appears and the changes are accepted. Cancel in the prompt cancels the close. No
                // closes without setting OK.
                if (DialogResult != System.Windows.Forms.DialogResult.OK)
                {
                    d = System.Windows.Forms.MessageBox.Show(QuameRaResources.SaveDialogText, CyCSParameters.GetNamespace(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    e.Cancel = (d == System.Windows.Forms.DialogResult.Cancel);
                }

                if (d == System.Windows.Forms.DialogResult.Yes)
                    DialogResult = System.Windows.Forms.DialogResult.OK;
            }

        }



        /// <summary>
        /// Brief pauses surround the abort of the communication thread. Any exception anywhere in
        /// this sequence is ignored.
        /// </summary>
        private void CyMainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                this.m_frmValReport.Dispose();
                Thread.Sleep(150);
                m_comm.m_thread.Abort();
                Thread.Sleep(50);
            }
            catch { }
        }

        private void tsbStop_Click(object sender, EventArgs e)
        {
            // Only clears the running flag, unlike closing, which calls StartStopReading.
            m_comm.m_isRunning = false;
        }

        private void tsbConfiguration_Click(object sender, EventArgs e)
        {
            m_comm.LaunchConfig();
        }

        private void tsbHelp_Click(object sender, EventArgs e)
        {
            // The help file is named after the CyCSParameters namespace plus ".pdf" and is looked
            // for beside the assembly that holds CyCsTuner.
            string HelpFile = string.Format("{0}.pdf", typeof(CyCSParameters).Namespace);
            string path = Assembly.GetAssembly(typeof(CyCsTuner)).Location;
            path = Path.Combine(Path.GetDirectoryName(path), HelpFile);
            try
            {
                if (!File.Exists(path))
                {
                    MessageBox.Show(String.Format(QuameRaResources.MSG_FILE_NOT_EXISTS, "\"" + HelpFile + "\""), CyCSParameters.GetNamespace(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // found is a document
                string nameddest = @"pagemode=bookmarks&nameddest=tuner";

                string classname = string.Empty;
                string PathToApplication = string.Empty;

                try
                {
                    // The default value of HKCR\.pdf gives the registered class name, whose
                    // shell\open\command gives the viewer command line. A missing key throws and
                    // lands in the catch, leaving both values empty.
                    string regvalue = classname = Registry.ClassesRoot.OpenSubKey(".pdf").GetValue("").ToString();
                    regvalue = Registry.ClassesRoot.OpenSubKey(classname).OpenSubKey("shell").OpenSubKey("open").OpenSubKey("command").GetValue("").ToString();
                    PathToApplication = GetApplicationPath(regvalue);
                }
                catch
                {
                    PathToApplication = string.Empty;
                    classname = string.Empty;
                }
 
                Process process = new Process();
                process.StartInfo.FileName = PathToApplication;

                // Only for the AcroExch.Document class is the viewer started directly, with
                // arguments such as /A "pagemode=bookmarks&nameddest=tuner" "<path>". Otherwise
                // the PDF itself is started, so the shell picks the viewer.
                if (classname == "AcroExch.Document")
                {
                    process.StartInfo.Arguments = string.Format("/A {0}{1}{0} {0}{2}{0}", "\"", nameddest, path);
                    process.Start();
                }
                else
                {
                    process.StartInfo.FileName = path;
                    process.Start();
                }
            }
            catch
            {
                // Any launch failure, including no program being associated with the file, shows
                // the missing-viewer message.
                MessageBox.Show(QuameRaResources.MsgPdfViewerIsMissing, CyCSParameters.GetNamespace(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the first non-blank piece between double quotes. For "\"C:\A\v.exe\" /u \"%1\""
        /// the pieces are "", "C:\A\v.exe", " /u ", "%1", "", so C:\A\v.exe is returned. An
        /// unquoted command comes back whole, arguments included. An empty string returns empty.
        /// </summary>
        private string GetApplicationPath(string regValue)
        {
            string pathToApplication = string.Empty;
            string[] arr = regValue.Split("\"".ToCharArray());
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i].Trim().Length > 0)
                {
                    pathToApplication = arr[i];
                    break;
                }
            }
            return pathToApplication;
        }

        private void tsbRevertParameters_Click(object sender, EventArgs e)
        {
            // Has an effect only in global edit mode. The button is disabled for the rest of the
            // operation.
            if (this.m_packParams.m_globalEditMode)
            {
                tsbRevertParameters.Enabled = false;

                // Writing is suspended while values are copied and set to write all sensors once
                // the copy is done.
                m_comm.MakeWrite = CyMakeWrite.Suspend;

                CyCSTunerParameters parameters = (CyCSTunerParameters)m_packParams.Deserialize(m_defProps, typeof(CyCSTunerParameters));

                CyWidgetsList fromWidgets = parameters.m_widgets;

                Debug.Assert(fromWidgets.m_scanSlots.m_listScanSlots.Count == m_packParams.m_widgets.m_scanSlots.m_listScanSlots.Count);

                // Slots are paired by index, so the stored and current lists must hold the same
                // slots in the same order. The assert checks only the count, in debug builds.
                for (int i = 0; i < fromWidgets.m_scanSlots.m_listScanSlots.Count; i++)
                {
                    CyScanSlot from = fromWidgets.m_scanSlots.m_listScanSlots[i];
                    CyScanSlot to = m_packParams.m_widgets.m_scanSlots.m_listScanSlots[i];
                    // Only IDAC settings, switch divider, debounce, thresholds, hysteresis and
                    // scan resolution are restored. Other properties keep their current values.
                    to.m_idacSettings = from.m_idacSettings;
                    to.m_analogSwitchDivider = from.m_analogSwitchDivider;

                    CyTuningProperties prop1 = to.m_widget.GetWidgetProperties();
                    CyTuningProperties prop2 = from.m_widget.GetWidgetProperties();

                    prop1.m_debounce = prop2.m_debounce;
                    prop1.FingerThreshold = prop2.FingerThreshold;
                    prop1.Hysteresis = prop2.Hysteresis;
                    prop1.NoiseThreshold = prop2.NoiseThreshold;
                    prop1.m_scanResolution = prop2.m_scanResolution;
                }

                m_packParams.m_settings.AnalogSwitchDivider = parameters.m_settings.m_analogSwitchDivider;

                // The general grid and, if a sensor is selected, its property panel are refreshed
                // to show the restored values.
                propertiesGeneral.Refresh();

                if (m_sensorPropertiesObj.m_scanSlot != null)
                    this.SetSensorPropeties(m_sensorPropertiesObj.m_scanSlot);

                m_comm.MakeWrite = CyMakeWrite.Write_All_Sensors;
            }
        }

        private void tsmiLoadSettingsFromFile_Click(object sender, EventArgs e)
        {
            bool result = m_packParams.LoadConfigurationFromFile();
            if (result)
            {
                // The API generator is rebuilt from the newly loaded parameters before the form
                // reloads its data.
                m_packParams.m_generator = new CyAPIGenerator(m_packParams, null);
                this.LoadNewData();
            }
        }

        private void toolStripMenuChartExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = QuameRaResources.JPGFileFilter;
            saveFileDialog.AddExtension = true;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.tChartGraphing.Export.Image.JPEG.Save(saveFileDialog.FileName);
            }
        }

        private void timerPrintMessage_Tick(object sender, EventArgs e)
        {

            // Messages are printed only while the logging tab is the selected page.
            if (tabsMain.SelectedIndex == tabsMain.Pages.IndexOf(tabLogging))
            {
                this.PrintMessages();
            }
        }

        private void timerSpeedUpdate_Tick(object sender, EventArgs e)
        {
            var cur = m_comm.GetPacketsCount();

            // Running total of all packets counted so far.
            m_packetsIndex += cur;

            // Packets per second, averaged over this tick and the two before it. With a 500 ms
            // interval and counts 30, 20, 10: 60 / 3 = 20 per tick, times 1000 / 500 = 40.
            double value = (cur + this.m_prev_packets_count1 + this.m_prev_packets_count2) / 3.0 * 1000.0 / timerSpeedUpdate.Interval;

            // Rates above 5 are shown truncated to an integer. Smaller rates are shown with one
            // significant digit, so 2.4 shows as "2".
            string str = (value > 5.0) ? Math.Truncate(value).ToString() : value.ToString("g1");

            tssbSpeedValue.Text = string.Format("{0}{1}", str, QuameRaResources.strPkts);


            // Convert.ToUInt16 rounds to the nearest integer and throws if the value exceeds
            // 65535.
            this.m_packetsPerSecond = Convert.ToUInt16(value);

            // Shifts the history so the next tick averages over the latest three counts.
            this.m_prev_packets_count2 = this.m_prev_packets_count1;
            this.m_prev_packets_count1 = cur;

        }

        private void tsmiApplyChangesAndClose_Click(object sender, EventArgs e)
        {
            // Each widget frame on the schematic stores its position before the form closes with
            // OK.
            foreach (Control control in m_pSchematic.Controls)
            {
                if (control is CyWidgetFrameControl)
                {
                    (control as CyWidgetFrameControl).SaveLocation();
                }
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void tsmiExit_Click(object sender, EventArgs e)
        {
            // Cancel means FormClosing still prompts if the parameters changed.
            DialogResult = DialogResult.Cancel;
            Close();
        }



        private void tslValidationStatus_BackColorChanged(object sender, EventArgs e)
        {
            // The header label follows the status label's color.
            tslValStatusHeader.BackColor = tslValidationStatus.BackColor;
        }

        private void lValidationMessages_VisibleChanged(object sender, EventArgs e)
        {
            // The warning label is shown exactly when the message list is hidden.
            lValidationWarning.Visible = !lValidationMessages.Visible;

        }

        private void cbAppendLogData_CheckedChanged(object sender, EventArgs e)
        {
            m_packParams.m_tunProps.m_logFileAppend = cbAppendLogData.Checked;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Any command key marks that a key was pressed. Normal key handling is unchanged.
            m_keyWasPressed = true;

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit managed dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }



}
