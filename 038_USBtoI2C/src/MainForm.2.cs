/*
 * Keeps the main window's controls in step with the shared status object guiStatusNow, and routes
 * user actions and device events to the act* action methods. UpdateControls reads the connection,
 * idle state, protocol and programmer capability bits, then sets Enabled and Visible on buttons,
 * menus and the protocol configuration form. It finishes by copying guiStatusNow into
 * guiStatusPrev so the next pass can skip unchanged state. The status-strip paint handlers draw
 * coloured, bevelled labels from that same state. The small Is* helpers tell programmer families
 * apart by the start of the port name. Most event handlers are one-line forwards, so a menu item
 * and its toolbar button share the same action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using System.Runtime.Remoting.Lifetime;
using PortLibrary;

namespace USBtoI2C
{
    public partial class MainForm
    {
        /// <summary>
        /// Rebuilds the enabled and visible state of the form from guiStatusNow. The supply voltage
        /// readout is refreshed on every call, but everything after the change check runs only when
        /// the status differs from the last snapshot. This makes the method cheap to call often.
        /// </summary>
        private void UpdateControls()
        {
            // IsIdle means waiting for user
            UpdateStatusPowerVoltage(guiStatusNow.Voltage1, guiStatusNow.Voltage2);

            // Returns early when nothing has changed, so the rest of the method and the snapshot
            // copy at the end are skipped.
            if (!IsGuiStatusChanged())
                return;

            bool isIdle = guiStatusNow.IsIdle();
            bool connected = guiStatusNow.Connection == Connection.CONNECTED;
            bool i2c = guiStatusNow.protocol == enum_Interfaces.I2C;
            bool spi = (guiStatusNow.protocol == enum_Interfaces.SPI);

            //Check the change in connection status
            buttonConnect.ImageIndex = connected ? 0 : 1;
            // The tooltip names the action the button will perform next, so it reads the opposite
            // of the current state.
            toolTip.SetToolTip(buttonConnect, connected ? "Disconnect" : "Connect");
            // Repeat is allowed only while idle and connected, and Stop only while busy and
            // connected, so the two are never enabled together.
            buttonRepeat.Enabled = sendRepeatToolStripMenuItem.Enabled = (isIdle && connected);
            buttonStop.Enabled = stopToolStripMenuItem.Enabled = (!isIdle && connected);
            // Reset does not require idle, so it stays usable during a running operation on I2C or
            // SPI.
            buttonReset.Enabled = resetToolStripMenuItem.Enabled = (connected && (i2c || spi));
            // Listing is I2C-only.
            buttonList.Enabled = listToolStripMenuItem.Enabled = (isIdle && connected == true && i2c);
            // Send, like the settings controls below, needs idle, connected and either I2C or SPI;
            // RX8 alone leaves them disabled.
            buttonSend.Enabled = sendToolStripMenuItem.Enabled = (isIdle && connected == true && (i2c || spi));
            buttonToFile.Enabled = (isIdle && connected);
            checkBoxSendAllStrings.Enabled = labelScanPeriod.Enabled = numericUpDownScanPeriod.Enabled =
            labelRepeatCount.Enabled = numericUpDownRepeatCount.Enabled = (isIdle && connected == true && (i2c || spi));
            // Bridges can be switched or connected only while idle, whatever the connection state.
            buttonConnect.Enabled = listBoxBridges.Enabled = isIdle;
            // Clears the bridge selection on disconnect, so a later click on the list must choose
            // a bridge again.
            if (!connected) listBoxBridges.SelectedIndex = -1;
            // m_programmerCaps is indexed by uint keys; bit 0 of entry 1 gates the power toggle.
            buttonToggle.Enabled = (isIdle && connected && (m_programmerCaps[1u] & 1) != 0);
            groupBoxPower.Enabled = (isIdle && connected);
            // Each of the low four bits of capability entry 5 enables one supply voltage button: 1
            // for 5 V, 2 for 3.3 V, 4 for 2.5 V, 8 for 1.8 V. These are set regardless of idle,
            // because their group box already blocks input when not idle and connected.
            radioButton5V.Enabled = ((m_programmerCaps[5u] & 1) != 0);
            radioButton33V.Enabled = ((m_programmerCaps[5u] & 2) != 0);
            radioButton25V.Enabled = ((m_programmerCaps[5u] & 4) != 0);
            radioButton18V.Enabled = ((m_programmerCaps[5u] & 8) != 0);
            gbProtocol.Enabled = (isIdle && connected);
            // Bits 4, 16 and 32 of capability entry 4 enable I2C, SPI and RX8 in that order.
            rbI2C.Enabled = ((m_programmerCaps[4u] & 4) != 0);
            rbSPI.Enabled = ((m_programmerCaps[4u] & 16) != 0);
            rbRX8.Enabled = ((m_programmerCaps[4u] & 32) != 0);
            // Only the configuration tab for the active protocol is enabled, and none while
            // disconnected.
            ProtocolConfigForm.EnableSPITab(connected && spi);
            ProtocolConfigForm.EnableI2CTab(connected && i2c);
            ProtocolConfigForm.EnableRX8Tab(connected && guiStatusNow.protocol == enum_Interfaces.RX8);
            // Data bits, parity and stop bit apply only when RX8 runs over a port that
            // Port.IsCOMPort reports as a COM port.
            bool serial = connected && guiStatusNow.protocol == enum_Interfaces.RX8 && Port.IsCOMPort(guiStatusNow.PortName);
            ProtocolConfigForm.EnableDataBits(serial);
            ProtocolConfigForm.EnableParityType(serial);
            ProtocolConfigForm.EnableStopBit(serial);
            ProtocolConfigForm.VisibleMP3Connector(IsMiniProg3());
            ProtocolConfigForm.VisibleTTBridgePins(IsTTBridge());
            ProtocolConfigForm.VisibleDVKProg1Pins(IsDVKProg1());
            // The clock speed option is enabled only for the programmer families listed here,
            // found by port-name prefix; IsKitProg1MHz also queries the device.
            ProtocolConfigForm.EnableClockSpeed(3,
                (IsMiniProg3() || IsTTBridge() || IsDVKProg1() || IsKitProg1MHz() || IsKitProg3()) || IsMiniProg4());
            bProtocolConfig.Enabled = (isIdle && connected);

            // Dependent dialogs are closed on disconnect, so they never stay open against a closed
            // port; the Created check avoids closing a form that is not shown.
            if (!connected && ProtocolConfigForm.Created)
                ProtocolConfigForm.Close();

            if (!connected && I2CBootLoaderForm.Created)
                I2CBootLoaderForm.Close();

            buttonFName.Enabled = isIdle;
            openFileToolStripMenuItem.Enabled = openI2CBLFileToolStripMenuItem.Enabled = isIdle;
            openI2CMBMFileToolStripMenuItem.Enabled = isIdle;
            toolStripButtonOpen.Enabled = isIdle;
            saveSendDataAsToolStripMenuItem.Enabled = toolStripButtonSaveAs.Enabled = isIdle;
            saveReceivedDataAsToolStripMenuItem.Enabled = toolStripButtonSaveStatusWindow.Enabled = isIdle;
            // Data settings are also blocked while the chart window is open.
            dataSettingsToolStripMenuItem.Enabled = toolStripButtonDefineVariables.Enabled = (isIdle && guiStatusNow.flChartWinState == WinState.CLOSED);
            saveOtherToolStripMenuItem.Enabled = toolStripButtonExportCollectedData.Enabled = isIdle;
            saveWaveformToolStripMenuItem.Enabled = isIdle;
            copyWaveformToolStripMenuItem.Enabled = isIdle;
            i2CBootLoaderToolStripMenuItem.Enabled = (isIdle && connected == true && i2c);
            // Invalidate makes the status labels repaint through their Paint handlers, which read
            // guiStatusNow again.
            toolStripStatusLabelBridgeNumber.Invalidate(); //You'll get an OnPaint() event if the control is visible.
            toolStripStatusLabelPower.Invalidate();        //You'll get an OnPaint() event if the control is visible.
            // Cut needs both a selection and an editable text box; Copy, below, needs only a
            // selection.
            cutToolStripMenuItem.Enabled = cutPopupMenu.Enabled = isIdle && (guiStatusNow.TextEdit & TextEdit.SELECTED) == TextEdit.SELECTED && ((guiStatusNow.TextEdit & TextEdit.TEXT_EDITABLE) == TextEdit.TEXT_EDITABLE);
            toolStripButtonCopy.Enabled = copyToolStripMenuItem.Enabled = copyPopupMenu.Enabled = isIdle && (guiStatusNow.TextEdit & TextEdit.SELECTED) == TextEdit.SELECTED;
            toolStripButtonPaste.Enabled = pasteToolStripMenuItem.Enabled = pastePopupMenu.Enabled = isIdle
                && (guiStatusNow.TextEdit & TextEdit.BUFFER_NOT_EMPTY) == TextEdit.BUFFER_NOT_EMPTY && ((guiStatusNow.TextEdit & TextEdit.TEXT_EDITABLE) == TextEdit.TEXT_EDITABLE);
            toolStripButtonSelectAll.Enabled = selectAllToolStripMenuItem.Enabled = selectAllToolStripMenu.Enabled = selectAllOutToolStripMenu.Enabled = isIdle && (guiStatusNow.TextEdit & TextEdit.TEXT_NOT_EMPTY) == TextEdit.TEXT_NOT_EMPTY;
            // Clearing works on one of two windows, picked by the selected tab: tab 0 uses the
            // status-window flag and tab 3 the file-window flag. Any other tab leaves it disabled.
            clearMemoToolStripMenuItem.Enabled = toolStripButtonClearStatusWindow.Enabled = (((guiStatusNow.TextEdit & TextEdit.TEXT_NOT_EMPTY_STATUS_WINDOW) == TextEdit.TEXT_NOT_EMPTY_STATUS_WINDOW) && (tabControl.SelectedIndex == 0))
                                       || (((guiStatusNow.TextEdit & TextEdit.TEXT_NOT_EMPTY_FILE_WINDOW) == TextEdit.TEXT_NOT_EMPTY_FILE_WINDOW) && (tabControl.SelectedIndex == 3));
            insertCommandToolStripMenu.Enabled = isIdle;
            clearWindowToolStripMenu.Enabled = isIdle && (guiStatusNow.TextEdit & TextEdit.TEXT_NOT_EMPTY) == TextEdit.TEXT_NOT_EMPTY;
            clearWindowOutToolStripMenuItem.Enabled = ((guiStatusNow.TextEdit & TextEdit.TEXT_NOT_EMPTY) == TextEdit.TEXT_NOT_EMPTY);
            // The script input is locked while an operation runs, so it cannot be edited
            // mid-execution.
            richTextBoxInput.ReadOnly = !isIdle;
            // Saves the state just applied, so a later call with unchanged status returns at the
            // change check.
            guiStatusNow.CopyTo(ref guiStatusPrev);

        }

        private bool IsTTBridge()
        {
            return guiStatusNow.PortName.StartsWith("TrueTouchBridge");
        }
        private bool IsDVKProg1()
        {
            return guiStatusNow.PortName.StartsWith("DVKProg1");
        }
        /// <summary>
        /// True only for KitProg1 or KitProg2 ports with an open m_port whose revision query
        /// succeeds and reports a mode other than 0x1F. A failed query, a null port or any other
        /// programmer gives false.
        /// </summary>
        private bool IsKitProg1MHz()
        {
            bool b = false;
            if (m_port != null && (IsKitProg1() || IsKitProg2()))      // here is better to check the programmer type due to found present a device but not opened by a port
            {
                Int32 mode_res;
                string sDescription;
                int nRetCode = m_port.GetProgrammerRevID(out mode_res, out sDescription);
                b = (SUCCEEDED(nRetCode) && mode_res != 0x1F);
            }
            return b;
        }

        private bool IsMiniProg3()
        {
            return guiStatusNow.PortName.StartsWith("MiniProg3");
        }
        private bool IsKitProg1()
        {
            // The two exclusions are needed because names such as "KitProg2..." and "KitProg3..."
            // also start with "KitProg"; without them, every KitProg would count as KitProg1.
            return guiStatusNow.PortName.StartsWith("KitProg") && !guiStatusNow.PortName.StartsWith("KitProg2") && !guiStatusNow.PortName.StartsWith("KitProg3");
        }
        private bool IsKitProg2()
        {
            return  guiStatusNow.PortName.StartsWith("KitProg2");
        }
        private bool IsKitProg3()
        {
            return guiStatusNow.PortName.StartsWith("KitProg3");
        }
        private bool IsMiniProg4()
        {
            return guiStatusNow.PortName.StartsWith("MiniProg4");
        }
    




        /// <summary>
        /// Returns the full label area (0,0,width,height) instead of the clip rectangle, so the
        /// whole button is repainted even when only part of it was invalidated. If sender is not a
        /// ToolStripStatusLabel, the as cast yields null, the property access throws, and the catch
        /// falls back to clipRect.
        /// </summary>
        Rectangle GetRepaintRectangleOfSB(object sender, Rectangle clipRect)
        {
            Rectangle rect;
            try
            {
                int width = (sender as ToolStripStatusLabel).Size.Width;
                int height = (sender as ToolStripStatusLabel).Size.Height;
                rect = new Rectangle(0, 0, width, height);
            }
            catch
            {
                rect = clipRect;
            }
            return rect;
        }

        // Define a drawing procedure to draw a status bar button.
        void DrawStatusBarButton(Graphics g, Rectangle r, Color c, Font f, string text)
        {
            // Paint the original button face color.
            SolidBrush Brush = new SolidBrush(c);
            // The face is filled from the origin to r.Right and r.Bottom, so for a rectangle at
            // (0,0) it covers the whole label.
            g.FillRectangle(Brush, 0, 0, r.Right, r.Bottom);

            // Paint the text on the original button face.
            SolidBrush TextBrush = new SolidBrush(Color.Black);
            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;
            // Text is centred both ways inside r.
            g.DrawString(text, f, TextBrush, r, drawFormat);

            // Paint the top and left outer highlight lines.
            Pen myPen = new Pen(colorTL);
            // colorTL and colorRB are form fields; light top and left edges with dark bottom and
            // right edges give a raised look.
            g.DrawLine(myPen, 0, 0, r.Right, 0);
            g.DrawLine(myPen, 0, 0, 0, r.Bottom);

            // Paint the bottom and right outer shadow lines.
            myPen = new Pen(colorRB);
            // Shadow lines sit at Right-1 and Bottom-1 so they stay inside the area; for a width
            // of 100 the right edge is drawn at x = 99.
            g.DrawLine(myPen, r.Right - 1, r.Bottom - 1, 0, r.Bottom - 1);
            g.DrawLine(myPen, r.Right - 1, r.Bottom - 1, r.Right - 1, 0);

        } // end DrawStatusBarButton()


        // Define a method for responding to the status bar button's Paint event.
        protected void toolStripStatusLabelBridgeNumber_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Color statusButtonFaceColor;
            string statusString;

            // The waiting state is tested first so it shows yellow and takes precedence over the
            // general busy test below. Running and connected both show lime and differ only in
            // text.
            if (guiStatusNow.Busy == Busy.BUSY_WAITING)
            {
                statusButtonFaceColor = Color.Yellow;     // Color of the button's face.
                statusString = "Waiting...";
            }
            else if (guiStatusNow.IsBusy())
            {   
                statusButtonFaceColor = Color.Lime;       
                statusString = "Running...";
            }
            else if (guiStatusNow.Connection == Connection.CONNECTED)
            {
                statusButtonFaceColor = Color.Lime;       // Color of the button's face.
                statusString = "Connected";
            }
            else
            {
                statusButtonFaceColor = Color.Red;        // Color of the button's face.
                statusString = "Not Connected";
            }
            // Paints the whole label from the current status, whatever part was clipped.
            Rectangle rect = GetRepaintRectangleOfSB(sender, e.ClipRectangle);
            DrawStatusBarButton(e.Graphics, rect, statusButtonFaceColor, toolStripStatusLabelBridgeNumber.Font, statusString);
        }



        // Define a method for responding to the status bar button's Paint event.
        protected void toolStripStatusLabelPower_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Color statusButtonFaceColor;
            string statusString;
            // Three power states: powered (lime), disabled (white with a dash placeholder), and
            // any other value is shown as not powered in red.
            if (guiStatusNow.Power == Power.POWERED)
            {
                statusButtonFaceColor = Color.Lime;       //Power ON
                statusString = "Powered";
            }
            else if (guiStatusNow.Power == Power.DISABLE)
            {
                statusButtonFaceColor = Color.White;
                statusString = "----------------";
            }
            else //POWER_NOT_POWERED:
            {
                statusButtonFaceColor = Color.Red;        //Power OFF
                statusString = "Not Powered";
            }
            Rectangle rect = GetRepaintRectangleOfSB(sender, e.ClipRectangle);
            DrawStatusBarButton(e.Graphics, rect, statusButtonFaceColor, toolStripStatusLabelPower.Font, statusString);
        }

        private void toolStripMenuDocs_Click(object sender, EventArgs e)
        {
            actDocumentsLoad();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actAbout();
        }

        private void toolStripButtonDefineVariables_Click(object sender, EventArgs e)
        {
            actDataSettings();
        }

        private void dataSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actDataSettings();
        }

        private void toolStripButtonExportCollectedData_Click(object sender, EventArgs e)
        {
            actShowExportDialog();
        }

        private void sdaveOtherToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actShowExportDialog();
        }

        private void buttonToggle_Click(object sender, EventArgs e)
        {
            actTogglePower();
        }

        /// <summary>
        /// On every edit, the script is processed first, then the caret position display is
        /// updated, then any error is shown for the new text.
        /// </summary>
        private void richTextBoxInput_TextChanged(object sender, EventArgs e)
        {
            Process(); //here to check a script command   
            UpdateCaretPos();
            ShowError();
        }


        private void buttonRepeat_Click(object sender, EventArgs e)
        {
            actRepeat();
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            actStop();
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            actSend();
        }

        /// <summary>
        /// Connect and disconnect notices may arrive off the UI thread; Invoke runs the list update
        /// on the UI thread and waits for it, and a call already on the UI thread runs directly.
        /// </summary>
        private void OnProgrammerConnected(string progID)
        {
            if (this.InvokeRequired)
            {
                DelegateProgID d = new DelegateProgID(actAddDeviceToList);
                this.Invoke(d, new object[] { progID });
            }
            else
                actAddDeviceToList(progID);
        }

        private void OnProgrammerDisconnected(string progID)
        {
            if (this.InvokeRequired)
            {
                DelegateProgID d = new DelegateProgID(actRemoveDeviceFromList);
                this.Invoke(d, new object[] { progID });
            }
            else
                actRemoveDeviceFromList(progID);
        }

        /// <summary>
        /// One button toggles the connection: when not connected it opens the cached port name
        /// m_cache.m_sPort, otherwise it closes the current port.
        /// </summary>
        private void buttonConnect_Click(object sender, EventArgs e)
        {
            if (guiStatusNow.Connection == Connection.NOT_CONNECTED)
                actSetActivePort(m_cache.m_sPort); //first time connect to the device
            else
                actClosePort();
        }

        private void toolStripButtonClearStatusWindow_Click(object sender, EventArgs e)
        {
            actClearStatusWindows();
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            actReset();
        }

        private void buttonToFile_Click(object sender, EventArgs e)
        {
            actToFile();
        }

        /// <summary>
        /// The toolbar list asks for confirmation and lists only on Yes.
        /// </summary>
        private void buttonList_Click(object sender, EventArgs e)
        {
            if (ShowWarningPrompt() == DialogResult.Yes)
                actList();
        }

        private void richTextBoxInput_KeyUp(object sender, KeyEventArgs e)
        {
            UpdateCaretPos();
            // KeyData equality matches bare arrow keys only; with Shift or Ctrl held the error
            // display is not refreshed here, though the caret position still is.
            if(((e.KeyData == Keys.Down)||(e.KeyData == Keys.Up)||(e.KeyData == Keys.Left)||(e.KeyData == Keys.Right)))
            {
               ShowError();
            }
        }

        private void richTextBoxInput_Click(object sender, EventArgs e)
        {
            UpdateCaretPos();
        }

        private void sendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actSend();
        }

        private void sendRepeatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actRepeat();
        }

        private void listToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actList();
        }

        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actStop();
        }

        private void resetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actReset();
        }

        private void commandLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actClearMemo();
        }

        private void clearMemoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actClearStatusWindows();
        }

        private void insertCommandToolStripMenu_Click(object sender, EventArgs e)
        {
            actInsertCommand();
        }

        private void insertRowAboveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actInsertRowAbove();
        }

        private void insertRowBelowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actInsertRowBelow();
        }

        private void cutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            actCut();
        }

        private void copyToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            actCopy();
        }

        private void pasteToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            actPaste();
        }

        private void clearWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actClearMemo();
        }

        private void selectAllToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            actSelectAll();
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actSelectAll();
        }

        private void selectAllToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            actSelectAll();
        }

        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actCut();
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actCopy();
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actPaste();
        }

        private void toolStripButtonPaste_Click(object sender, EventArgs e)
        {
            actPaste();
        }

        private void toolStripButtonCopy_Click(object sender, EventArgs e)
        {
            actCopy();
        }

        private void toolStripButtonSelectAll_Click(object sender, EventArgs e)
        {
            actSelectAll();
        }

        /// <summary>
        /// _frmWarningVoltage is created once and reused for each 5 V confirmation.
        /// _lastVoltageButton remembers the last non-5 V choice so a refused 5 V can revert to it.
        /// </summary>
        FrmWarningVoltage _frmWarningVoltage;
        bool _frmWarningVoltageShown = false;
        RadioButton _lastVoltageButton;
        /// <summary>
        /// Selecting 5 V needs confirmation. On OK the 5 V source is applied. Otherwise the
        /// previous voltage button is checked again, which raises that button's own CheckedChanged
        /// and re-applies its voltage.
        /// </summary>
        private void radioButton5V_CheckedChanged(object sender, EventArgs e)
        {
            // The Enabled test keeps the warning from appearing when the button is checked while
            // disabled.
            if (radioButton5V.Checked && radioButton5V.Enabled)
            {
                if (_frmWarningVoltage == null)
                    _frmWarningVoltage = new FrmWarningVoltage(true);
                if (_frmWarningVoltage.ShowDialog() == DialogResult.OK)
                {
                    actSetVoltageSource(PortLibrary.enum_Voltages.VOLTAGE_5V);
                }
                else
                {
                    // If no other voltage was chosen yet, the fallback is 3.3 V, then 2.5 V, then
                    // 1.8 V, taking the first enabled one in that order and 1.8 V when neither of
                    // the others is enabled.
                    if (_lastVoltageButton == null)
                        _lastVoltageButton = radioButton33V.Enabled ? radioButton33V : (radioButton25V.Enabled ? radioButton25V : radioButton18V);
                    _lastVoltageButton.Checked = true;
                }

                // Set after the dialog whether it was accepted or declined.
                _frmWarningVoltageShown = true;
            }
        }

        private void radioButton33V_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for both the button losing and the one gaining the check;
            // testing Checked applies the voltage only once, for the newly checked button.
            if (radioButton33V.Checked)
            {
                _lastVoltageButton = radioButton33V;
                actSetVoltageSource(PortLibrary.enum_Voltages.VOLTAGE_3300mV);
            }
        }

        private void radioButton25V_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton25V.Checked)
            {
                _lastVoltageButton = radioButton25V;
                actSetVoltageSource(PortLibrary.enum_Voltages.VOLTAGE_2500mV);
            }
        }

        private void radioButton18V_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton18V.Checked)
            {
                _lastVoltageButton = radioButton18V;
                actSetVoltageSource(PortLibrary.enum_Voltages.VOLTAGE_1800mV);
            }
        }

        private void IICSpeed400KToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actSetI2CSpeed(PortLibrary.enum_I2CSpeed.CLK_400kHz);
        }

        private void IICSpeed100KToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actSetI2CSpeed(PortLibrary.enum_I2CSpeed.CLK_100kHz);
        }

        private void IICSpeed50KToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actSetI2CSpeed(PortLibrary.enum_I2CSpeed.CLK_50kHz);
        }

        /// <summary>
        /// Selecting a bridge in the list makes it the active port at once.
        /// </summary>
        private void listBoxBridges_Click(object sender, EventArgs e)
        {
            string sPort;
            int index = listBoxBridges.SelectedIndex;
            // With no selection, an empty string is passed instead of null.
            if (index == -1)
                sPort= "";//Prevents to assign null to COM
            else
                sPort = (string)listBoxBridges.Items[index];
            actSetActivePort(sPort);
        }

        private void toolStripButtonOpen_Click(object sender, EventArgs e)
        {
            actOpenFile();
        }

        private void openFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actOpenFile();
        }

        private void openI2CBLFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actOpenBLFile();
        }

        private void saveSendDataAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actSaveSendDataAs();
        }

        private void toolStripButtonSaveAs_Click(object sender, EventArgs e)
        {
            actSaveSendDataAs();
        }

        private void toolStripButtonSaveStatusWindow_Click(object sender, EventArgs e)
        {
            actSaveReceiveDataAs();
        }

        private void saveReceivedDataAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actSaveReceiveDataAs();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actExit();
        }

        /// <summary>
        /// A right click moves focus to the text box so the shared context menu actions act on that
        /// box; a left click needs nothing extra here.
        /// </summary>
        private void richTextBoxInput_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    break;
                case MouseButtons.Right:
                    {
                        richTextBoxInput.Focus();
                    }
                    break;
            }
        }
        private void richTextBoxOutput_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    break;
                case MouseButtons.Right:
                    {
                        richTextBoxOutput.Focus();
                    }
                    break;
            }
        }
        private void rtbDataCollector_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
               case MouseButtons.Left:
                    break;
                case MouseButtons.Right:
                    {
                        rtbDataCollector.Focus();
                    }
                    break;
            }
        }

        private void clearWaveformToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actClearWaveForm();
        }

        private void toolStripButtonClearCollectedData_Click(object sender, EventArgs e)
        {
            actClearWaveForm();
        }

        /// <summary>
        /// Clearing on every selection change means the collector grid never keeps a visible
        /// selection.
        /// </summary>
        private void dgvCollector_SelectionChanged(object sender, EventArgs e)
        {
            dgvCollector.ClearSelection();
        }

        private void helpContentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actHelp();
        }

        private void buttonFName_Click(object sender, EventArgs e)
        {
            actFileName(null);
        }

        private void copyWaveformToolStripMenuItem_Click(object sender, EventArgs e)
        {
           actCopyWaveForm();
        }

        /// <summary>
        /// Saves the chart as an image chosen by file extension at the size from GetChartSize. The
        /// extension is uppercased, so ".bmp" and ".BMP" both match. Other extensions save nothing.
        /// </summary>
        private void saveWaveformToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveWaveDialog.FileName = "";
            if (saveWaveDialog.ShowDialog() == DialogResult.OK)
            {
                int width, height;               
                GetChartSize(out width, out height);
                var fileName = saveWaveDialog.FileName;
                switch (Path.GetExtension(fileName).ToUpper())
                {
                    case ".BMP":
                        Bitmap bitmap;
                        chart.DrawToBitmap(width, height, out bitmap);
                        bitmap.Save(fileName, System.Drawing.Imaging.ImageFormat.Bmp);
                        break;
                    case ".EMF":
                        // For ".EMF" the chosen filter picks the flavour: FilterIndex is 1-based,
                        // so 2 gives EmfOnly, 3 gives EmfPlusDual, and any other index saves
                        // nothing.
                        if (saveWaveDialog.FilterIndex == 2)
                        {
                            theExportDialog.SaveEmfToFile(fileName, System.Drawing.Imaging.EmfType.EmfOnly, width, height);
                        }
                        else if (saveWaveDialog.FilterIndex == 3)
                            theExportDialog.SaveEmfToFile(fileName, System.Drawing.Imaging.EmfType.EmfPlusDual, width, height);
                        break;
                }
            }
        }

        private void i2CBootLoaderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actBootloader();
        }

        /// <summary>
        /// Handles paste, delete and Enter keys before the rich text box processes them.
        /// Check_DEL_BACKSPACE is cleared at the start of every key press, so it is true only for
        /// the delete-type key just pressed.
        /// </summary>
        private void richTextBoxInput_KeyDown(object sender, KeyEventArgs e)
        {
            Check_DEL_BACKSPACE = false;
            // For Shift+Insert or Ctrl+V, non-text clipboard content is cleared, and any text is
            // put back with SetText. This replaces other clipboard formats, so only plain text is
            // pasted. EmptyRTB is set for the paste.
            if((e.KeyData == (Keys.Shift | Keys.Insert)) || (e.KeyData == (Keys.Control | Keys.V)))
            {
                if (!System.Windows.Forms.Clipboard.ContainsText())
                    System.Windows.Forms.Clipboard.Clear();
                string ss = System.Windows.Forms.Clipboard.GetText();
                if(ss != "")
                    System.Windows.Forms.Clipboard.SetText(ss);
                Check_DEL_BACKSPACE = false;
                EmptyRTB = true;
            }

            if ((e.KeyData == Keys.Delete) || (e.KeyData == Keys.Back) || (e.KeyData == (Keys.Shift | Keys.Delete)))
                Check_DEL_BACKSPACE = true;
            // Ctrl+Enter sets the selection to black bold Courier New 12 instead of sending.
            if (e.KeyData == (Keys.Control | Keys.Enter))
            {
                Check_CTRL_ENTER = true;
                richTextBoxInput.SelectionColor = Color.Black;
                richTextBoxInput.SelectionFont = new Font("Courier New", (float)12,FontStyle.Bold);  // set font is bold for "ALIASES and USER_INTERFACES" highlight 
            }            
            else if (e.KeyCode == Keys.Return)
            {
                if (Port.IsPortOpen() && guiStatusNow.IsIdle())
                {
                    logSystem.UpdateStatusStripInfo("wait...");
                    actSend();
                    logSystem.UpdateStatusStripInfo("ok");
                }
                e.Handled = true;
            }
        }

        private void rbHight_CheckedChanged(object sender, EventArgs e)
        {
            actHighQuality();
        }

        private void rbNormal_CheckedChanged(object sender, EventArgs e)
        {
            actNormalQuality();
        }

        private void ScriptEngine_ExecutedLine(int totalCount, int lineNumber, bool fCancel)
        {
            if (lineNumber == 0) BuildRunningShow(true);

            tsBuildPrBar.Minimum = 0;
            tsBuildPrBar.Maximum = totalCount;
            tsBuildPrBar.Value = lineNumber;
            // DoEvents lets the bar and the rest of the form repaint while the script runs on the
            // UI thread.
            Application.DoEvents();

            if (tsBuildPrBar.Value == totalCount || tsBuildPrBar.Maximum == 0) BuildRunningShow(false); // Restore color for "Stop" Button
        }

        private void richTextBoxInput_MouseClick(object sender, MouseEventArgs e)
        {
            ShowError();
        }

        private void openI2CMBMFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actOpenMBMFile();
        }

        private void flagsChartSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actShowFlagsChartSettings();
        }

        private void tsbFlagsChartSettings_Click(object sender, EventArgs e)
        {
            actShowFlagsChartSettings();
        }

        private void bToolStripMenuItem_Click(object sender, EventArgs e)
        {
            actProtocolConfigDialog();
        }

        /// <summary>
        /// The protocol is sent only when a port is open, so checking a radio button while
        /// disconnected only changes the selection.
        /// </summary>
        private void rbI2C_CheckedChanged(object sender, EventArgs e)
        {
            if (rbI2C.Checked && IsPortOpened())
                actSetProtocol(enum_Interfaces.I2C);
        }

        private void rbSPI_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSPI.Checked && IsPortOpened())
                actSetProtocol(enum_Interfaces.SPI);
        }

        private void bRX8_CheckedChanged(object sender, EventArgs e)
        {
            if (rbRX8.Checked && IsPortOpened())
                actSetProtocol(enum_Interfaces.RX8);
        }

        /// <summary>
        /// Moves focus to the main control of the selected tab: 0 script input, 1 chart, 2
        /// collector grid, 3 collector text. This is the same tab 3 that the clear action uses for
        /// the file window.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl.SelectedIndex == 0)
                richTextBoxInput.Focus();
            else
                if (tabControl.SelectedIndex == 1)
                    chart.Focus();
                else
                    if (tabControl.SelectedIndex == 2)
                        dgvCollector.Focus();
                    else
                        if (tabControl.SelectedIndex == 3)
                            rtbDataCollector.Focus();
        }

        private void rbLinePlot_CheckedChanged(object sender, EventArgs e)
        {
            actLinePlot();
        }

        private void rbBarGraph_CheckedChanged(object sender, EventArgs e)
        {
            actBarGraph();
        }

        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Delete clears the collected waveform data and marks the key handled.
            if (e.KeyData == (Keys.Control | Keys.Delete)) // To clear collected data
            {
                e.Handled = true;
                actClearWaveForm();
            }              
        }

        /// <summary>
        /// The POINT is a local on the stack, so its address is valid only during this call;
        /// SendMessage is synchronous, so the control is done with it before the method returns.
        /// </summary>
        private unsafe Win32.POINT GetScrollPos()
        {
            Win32.POINT point = new Win32.POINT();
            IntPtr lparam = new IntPtr(&point);
            Win32.SendMessage(richTextBoxInput.Handle, 1245, 0, lparam);
            return point;
        }

        /// <summary>
        /// The address taken is that of the parameter copy; it stays valid for the synchronous
        /// SendMessage call.
        /// </summary>
        private unsafe void SetScrollPos(Win32.POINT point)
        {
            IntPtr lparam = new IntPtr(&point);
            Win32.SendMessage(richTextBoxInput.Handle, 1246, 0, lparam);
        }

        /// <summary>
        /// Saves the input box selection, so RestoreCurrent can put it back after the text is
        /// changed.
        /// </summary>
        private void StoreCurrent(ref int CurrentSelectionStart, ref int CurrentSelectionLength)
        {
            CurrentSelectionStart = richTextBoxInput.SelectionStart;
            CurrentSelectionLength = richTextBoxInput.SelectionLength;
        }

        private void RestoreCurrent(int CurrentSelectionStart, int CurrentSelectionLength)
        {
            // A negative start skips restoring, so a caller can pass -1 to leave the selection
            // alone.
            if (CurrentSelectionStart >= 0)
                richTextBoxInput.Select(CurrentSelectionStart, CurrentSelectionLength);
        }

    }
}
