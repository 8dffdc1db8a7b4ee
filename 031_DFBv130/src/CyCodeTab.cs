/*
 * Hosts the assembler code editor, the two bus data editors, the message list, the output pane and
 * the simulation controls, and keeps all of them in step with the shared CyParameters object.
 * Edits in any editor are written to the parameters as they happen. Bus text is written only after
 * it parses, and while it does not parse a bus error sits in the message list. Assemble compiles
 * the code and fills the message list. Simulate and Next Step run an assembly first, then build a
 * CySimulator from the compiled RAM images and the parsed bus values. StatusChanged is the one
 * place that switches button states, read-only mode and the debug grid between the idle,
 * assembling and simulating modes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using System.Xml;
using System.IO;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.UIStudio.TabStrip;


namespace DFB_v1_30
{
    public partial class CyCodeTab : CyEditingWrapperControl
    {
        /// <summary>
        /// The three UI modes that StatusChanged switches between; Assembly lasts only for the
        /// length of one Assemble call.
        /// </summary>
        private enum CyAppStatus { None, Assembly, Simulation };

        #region Variables
        /// <summary>
        /// The filter list shared by the import and export dialogs; only the ".data" extension gets
        /// its own conversion.
        /// </summary>
        const string FILE_FILTER = "Text files (*.txt)|*.txt|Simulator data files (*.data)|*.data|All files (*.*)|*.*";
        const string FILE_OLD_SIM_EXT = ".data";
        /// <summary>
        /// Bound to the message grid, so adding or removing items here updates the grid directly.
        /// </summary>
        private CySortableBindingList<Asm.CySAErrorMessage> m_errorList = new CySortableBindingList<Asm.CySAErrorMessage>();
        /// <summary>
        /// One shared instance per bus, so repeated invalid edits add it only once and a valid edit
        /// can remove it again; m_assError false keeps it through ClearAssErrors.
        /// </summary>
        private Asm.CySAErrorMessage m_bus1dataError  = new Asm.CySAErrorMessage() { Descr = Properties.Resources.CodeBus1Invalid, m_assError = false };
        private Asm.CySAErrorMessage m_bus2dataError = new Asm.CySAErrorMessage() { Descr = Properties.Resources.CodeBus2Invalid, m_assError = false };
        /// <summary>
        /// Non-null only while a simulation is running, and set back to null by
        /// StatusChanged(None); many key and button paths test it to tell running from idle.
        /// </summary>
        private volatile Simulator.CySimulator m_simulator;
        /// <summary>
        /// The result of the last Assemble; Simulate and DisplaySimulatorDebugInfo read its RAM
        /// images and command lists.
        /// </summary>
        private Asm.CyDfbAsm m_asmDFB;
        /// <summary>
        /// The marker that DisplaySimulatorDebugInfo places on the source line of the current
        /// command.
        /// </summary>
        private CyCurrentLineIndicator m_sideIndicator;
        /// <summary>
        /// Makes sure the Resize handlers are attached to the tool windows only once.
        /// </summary>
        private bool m_assignResizeEvent = false;
        /// <summary>
        /// Guards SaveLayOut against running again while it is still saving.
        /// </summary>
        bool m_layoutSaving = false;
        /// <summary>
        /// Guards Simulate and tsbNextStep_Click against being entered again while a call is still
        /// running.
        /// </summary>
        private bool m_simExecuted = false, m_simStepExecuted = false;
        #endregion

        public override string TabName
        {
            get { return "Code"; }
        }

        #region Constructor

        public CyCodeTab(CyParameters parameters) {
            // The message icon table is static, so it is filled before any message row can be
            // drawn.
            m_parameters = parameters;
            Asm.CySAErrorMessage.IMAGE_LIST[(int)Asm.CyMessageType.Error] = ResourceImg.Symbol_Error;
            Asm.CySAErrorMessage.IMAGE_LIST[(int)Asm.CyMessageType.Warning] = ResourceImg.Symbol_Warning_2;
            Asm.CySAErrorMessage.IMAGE_LIST[(int)Asm.CyMessageType.Note] = ResourceImg.Symbol_Information;
            InitializeComponent();

            // Copies the stored code, optimize flag and bus data into the controls before any
            // change handlers are attached, so the initial load does not write back or raise bus
            // errors.
            UpdateFormFromParams();
            rtbReportDG.AutoGenerateColumns = false;
            rtbReportDG.AutoSize = true;
            rtbReportDG.DataSource = m_errorList;

            // Columns are built from the message type's own description, because automatic column
            // generation is turned off one line above.
            rtbReportDG.Columns.AddRange(CySortableBindingList<object>.CreateDataGridColumns(typeof(Asm.CySAErrorMessage)).ToArray());
            rtbReportDG.CellDoubleClick += new DataGridViewCellEventHandler(rtbReportDG_CellDoubleClick);

            // These are static events, so the Disposed handler below removes them again; otherwise
            // the static delegates would keep this control alive.
            CyParameters.MsgPrinted += new CyParameters.MsgPrintDelegate(TryMsgPrint);
            CyParameters.ErrorAdded += new CyParameters.ErrorAddedDelegate(TryAddError);
            // Shared by both bus editors. It tries to parse the edited text. If it fails, the bus
            // error is added. If it parses, the text is stored in the parameters and the error is
            // removed. Text that does not parse is never stored.
            EventHandler dataChagned = (sender, e) => {
                Asm.CySAErrorMessage err;
                if (sender == listBus1) {
                    err = m_bus1dataError;
                } else {
                    err = m_bus2dataError;
                }

                if (GetValues((sender as ActiproSoftware.SyntaxEditor.SyntaxEditor).Document.Text) == null)
                {
                    if (!m_errorList.Contains(err)) {
                        m_errorList.Add(err);
                    }
                }
                else
                {
                    if (sender == listBus1) {
                        m_parameters.Bus1_data = listBus1.Document.Text;
                    } else {
                        m_parameters.Bus2_data = listBus2.Document.Text;
                    }
                    if (m_errorList.Contains(err))
                    {
                        m_errorList.Remove(err);
                    }
                }
                UpdateErrorsData();
            };
            listBus2.TextChanged += dataChagned;
            List<SyntaxEditor> editors = new List<SyntaxEditor>() { listBus1, listBus2};

            foreach (SyntaxEditor editor in editors) {
                // Each editor gets its own stream, built from the same embedded language
                // definition, which provides the token keys that editor_ViewMouseHover checks.
                byte[] byteArray = Encoding.ASCII.GetBytes(TextEditor.CyLanguageRes.TextEditor_Simple);
                MemoryStream stream = new MemoryStream(byteArray);
                editor.TextChanged += dataChagned;
                // Painting is suspended while the language loads, so the editor is not redrawn
                // part way through.
                editor.SuspendPainting();
                editor.Document.LoadLanguageFromXml(stream, 0);
                editor.ViewMouseHover += new EditorViewMouseEventHandler(editor_ViewMouseHover);
                editor.Document.Language.LineCommentDelimiter = "//";
                editor.ResumePainting();
            }

            this.Disposed += (sender, e) =>
            {
                CyParameters.MsgPrinted -= new CyParameters.MsgPrintDelegate(TryMsgPrint);
                CyParameters.ErrorAdded -= new CyParameters.ErrorAddedDelegate(TryAddError);
            };

            // Every edit to the code is stored in the parameters right away; Assemble reads the
            // editor text, not the stored copy.
            m_asmInputRTB.EditorCurrent.TextChanged += new EventHandler((sender, e) =>
            {
                m_parameters.Code = m_asmInputRTB.Text;
            });

            // Maps a double-clicked output line back to a message by comparing trimmed full
            // descriptions, then jumps to every message that matches.
            m_outputRTB.DoubleClick += new EventHandler((sender, e) =>
            {
                int line = m_outputRTB.GetLineFromCharIndex(m_outputRTB.SelectionStart);
                if (line == -1)
                    return;
                string lineText = m_outputRTB.Lines[line];
                foreach (Asm.CySAErrorMessage err in m_errorList)
                {
                    if (err.GetFullDescr().Trim() == lineText.Trim())
                    {
                        GoToError(err);
                    }
                }
            });

            cb_compactor.CheckedChanged += new EventHandler((sender, e) =>
            {
                m_parameters.OptimizeAssembly = cb_compactor.Checked;
            });

            // Sets up the idle state, then shows an unattached simulator in the grid so the user
            // can enter global inputs before a run; StatusChanged(Simulation) copies them over.
            StatusChanged(CyAppStatus.None);
            propertyGridDebug.SelectedObject = new Simulator.CySimulator();
            try
            {
                // Restores the saved docking layout only if CheckXmlVersion accepts it; any
                // failure is ignored and the designer layout stays.
                string layout = m_parameters.CustomizerLayout;
                if (CyParameters.CheckXmlVersion(ref layout))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(new StringReader(layout));
                    dockManager1.ToolWindowLayoutData = doc;
                }
            }
            catch (Exception e)
            {
                String error = e.Message;
            }
            m_sideIndicator = new CyCurrentLineIndicator(">", Color.LightGreen, Color.Green);

            UpdateErrorsData();
            // Dragging a tool window saves the layout at once; Resize handlers are added later, on
            // the first visibility change.
            dockManager1.ToolWindowDragged += SaveLayOut;
            this.VisibleChanged += new EventHandler(CyCodeTab_VisibleChanged);
        }
        #endregion

        #region Events

        /// <summary>
        /// Runs only once, on the first visibility change, when the tool windows are attached to
        /// their resize-save handler.
        /// </summary>
        void CyCodeTab_VisibleChanged(object sender, EventArgs e)
        {
            if (m_assignResizeEvent)
                return;
            m_assignResizeEvent = true;
            foreach (ToolWindow window in dockManager1.ToolWindows)
            {
                window.Resize += new EventHandler(SaveLayOut);
            }
        }

        /// <summary>
        /// F6 assembles. F5 starts a run when idle and Shift+F5 stops it while running. F7 starts
        /// stepping when idle and F8 steps while running. Alt+C clears the output and is the only
        /// key marked as handled here; the others still go on to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (m_asmB.Enabled && keyData == Keys.F6)
            {
                Assemble(m_asmB, null);
            }
            if (tsbSimulate.Enabled && (keyData == Keys.F5) && (m_simulator == null))
            {
                Simulate(tsbSimulate, null);
            }
            if (tsbSimulate.Enabled && (keyData == (Keys.F5 | Keys.Shift)) && (m_simulator != null))
            {
                Simulate(tsbSimulate, null);
            }
            if (tsbNextStep.Enabled && (keyData == Keys.F7) && (m_simulator == null))
            {
                tsbNextStep_Click(tsbNextStep, null);
            }
            if (tsbNextStep.Enabled && (keyData == Keys.F8) && (m_simulator != null))
            {
                tsbNextStep_Click(tsbNextStep, null);
            }
            if (keyData == (Keys.C | Keys.Alt))
            {
                m_outputRTB.Clear();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Serializes the current docking layout into the parameters with a version stamp. The flag
        /// stops nested calls, and any failure is swallowed so that a layout event cannot throw.
        /// </summary>
        void SaveLayOut(object sender, EventArgs e)
        {
            if (m_layoutSaving)
                return;
            m_layoutSaving = true;
            try
            {
                TextWriter sw = new StringWriter();
                dockManager1.ToolWindowLayoutData.Save(sw);
                m_parameters.CustomizerLayout = CyParameters.SetXmlVersion(sw.ToString());
            }
            catch
            {

            }
            m_layoutSaving = false;
        }
        #endregion
        #region UI

        /// <summary>
        /// Loads the controls from the parameters; it does nothing when no parameters are set.
        /// </summary>
        public void UpdateFormFromParams()
        {
            if (m_parameters == null)
                return;
            m_asmInputRTB.Text = m_parameters.Code;
            cb_compactor.Checked = m_parameters.OptimizeAssembly;
            listBus1.Document.Text = m_parameters.Bus1_data;
            listBus2.Document.Text = m_parameters.Bus2_data;

            string outputSource1 = m_parameters.InitialOutput1Source.ToString();
            string outputSource2 = m_parameters.InitialOutput2Source.ToString();
        }
        #endregion

        #region Mthods
        /// <summary>
        /// Clears the old assembler messages and compiles into a new assembler object. Its messages
        /// are added without printing them, and the tool then returns to idle. Bus data errors are
        /// not touched.
        /// </summary>
        private void Assemble(object sender, EventArgs e) {
            if (m_asmB.Enabled == false) 
                return;
            StatusChanged(CyAppStatus.Assembly);
            ClearAssErrors();
            m_asmDFB = new Asm.CyDfbAsm();
            m_asmDFB.Compile(m_asmInputRTB.Text, cb_compactor.Checked);
            AddErrors(m_asmDFB.Errors.GetFullList(), false);
            StatusChanged(CyAppStatus.None);
        }

        /// <summary>
        /// Removes only messages flagged as assembler messages. The index moves on only when
        /// nothing was removed, because RemoveAt shifts the next item into slot j.
        /// </summary>
        public void ClearAssErrors() {
            int j = 0;
            while (m_errorList.Count > j) {
                if (m_errorList[j].m_assError)
                {
                    m_errorList.RemoveAt(j);
                }
                else {
                    j++;
                }
            }
        }
        #endregion

        #region Simulatuion
        /// <summary>
        /// When idle, this assembles first and gives up with a printed message if any Error-type
        /// message remains, for example an invalid bus. Otherwise it builds and initializes a
        /// simulator from the parsed buses and RAM images. When a simulator already exists, the
        /// call stops it instead.
        /// </summary>
        private void Simulate(object sender, EventArgs e) {
            if (m_simExecuted)
                return;
            m_simExecuted = true;
            if (m_simulator == null) {
                // PerformClick goes through Assemble, so the list of Error-type messages checked
                // below is up to date.
                m_asmB.PerformClick();
                if ((m_asmDFB == null) || (ErrorsCount() > 0))
                {
                    CyParameters.PrintLine(Properties.Resources.SimCodeTermInputData, CyParameters.COLOR_ERROR);
                    m_simExecuted = false;
                    return;
                }
                int[] bus1 = GetValues(m_parameters.Bus1_data);
                int[] bus2 = GetValues(m_parameters.Bus2_data);

                m_simulator = new Simulator.CySimulator();
                bool res = m_simulator.InitializeSimulator(bus1, bus2, m_asmDFB.GetRamStringArrays());
                StatusChanged(res ? CyAppStatus.Simulation : CyAppStatus.None);
                // A null sender means the step path is calling, so the simulator is only
                // initialized and not run to the end.
                if (sender != null)
                    if (res) {
                        tsbNextStep.Enabled = false;
                        // Stepping is disabled during a full run; TryEndSimulation is passed as
                        // the completion callback.
                        m_simulator.SimulateAllSteps(TryEndSimulation);
                    }
            }
            else
            {
                TryEndSimulation();
            }
            m_simExecuted = false;
        }


        /// <summary>
        /// On the first click with no simulator, Simulate(null, null) only initializes, so start
        /// skips MakeStep and just shows the first command. Later clicks advance one step, and a
        /// false result from MakeStep ends the run.
        /// </summary>
        private void tsbNextStep_Click(object sender, EventArgs e) {
            bool start = false;
            if (m_simStepExecuted)
                return;
            m_simStepExecuted = true;
            if (m_simulator == null) {
                Simulate(null, null);
                start = true;
            }
            if (m_simulator != null) {
                if (start || m_simulator.MakeStep()) {
                    propertyGridDebug.Refresh();
                }
                else
                {
                    TryEndSimulation();
                }
                // After TryEndSimulation runs on the UI thread, m_simulator is null, so this call
                // shows nothing.
                DisplaySimulatorDebugInfo();
            }
            else {
                TryEndSimulation();
            }
            m_simStepExecuted = false;
            return;
        }

        /// <summary>
        /// Marks the source line of the command the simulator will run next. With optimization on,
        /// the command list is picked by the simulator's RAM select, 0 for A and anything else for
        /// B.
        /// </summary>
        private void DisplaySimulatorDebugInfo() {
            if (m_simulator != null) {
                m_asmInputRTB.SuspendLayout();
                List<Asm.CyControlWord> command = m_asmDFB.Commands;
                if (m_parameters.OptimizeAssembly)
                {
                    command = (m_simulator.GetRamSel() == 0) ? m_asmDFB.CommandsA : m_asmDFB.CommandsB;
                }
                int line = 0;
                // An index past the end of the list leaves line at 0, and nothing is highlighted.
                if (m_simulator.GetCommandIndex() < command.Count)
                    line = command[m_simulator.GetCommandIndex()].Line;

                if (line > 0) {
                    m_asmInputRTB.EditorCurrent.SelectedView.GoToLine(line - 1);
                    m_asmInputRTB.AddIndicator(m_sideIndicator, line - 1);
                }
                m_asmInputRTB.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Can be called as the completion callback from outside the UI thread, so it re-posts
        /// itself with BeginInvoke and resets to idle only on the UI thread.
        /// </summary>
        private void TryEndSimulation()
        {
            CyParameters.CyVoidDelegate del = new CyParameters.CyVoidDelegate(() =>
            {
                TryEndSimulation();
            });
            if (InvokeRequired)
            {
                BeginInvoke(del);
                return;
            }
            StatusChanged(CyAppStatus.None);
        }

        /// <summary>
        /// Simulation shows the running simulator in the grid, with the inputs entered beforehand.
        /// None stops and drops any simulator and removes the line marker. The shared part then
        /// sets read-only mode, button states, captions and icon from the new status.
        /// </summary>
        private void StatusChanged(CyAppStatus status) {
            if (status == CyAppStatus.Simulation)
            {
                // Keeps the global inputs typed into the placeholder simulator, so starting a run
                // does not reset them.
                if ((propertyGridDebug.SelectedObject != null) &&
                    (propertyGridDebug.SelectedObject is Simulator.CySimulator)
                    ) // save user input data
                {
                    m_simulator.GlobalInput1 = (propertyGridDebug.SelectedObject as Simulator.CySimulator).GlobalInput1;
                    m_simulator.GlobalInput2 = (propertyGridDebug.SelectedObject as Simulator.CySimulator).GlobalInput2;
                }
                propertyGridDebug.SelectedObject = m_simulator;

            }
            else if (status == CyAppStatus.None)
            {
                if (m_simulator != null)
                {
                    // Sets the stop flag before the reference is dropped, so a run still in
                    // progress can see the request to stop.
                    m_simulator.m_stopSimulation = true;
                }
                m_asmInputRTB.ClearIndicators();
                m_simulator = null;
                propertyGridDebug.Refresh();
            }
            propertyGridDebug.Refresh();
            // The code editor can be edited in every state except Simulation.
            m_asmInputRTB.SetReadOnlyMode(status == CyAppStatus.Simulation);
            m_asmInputRTB.EditorCurrent.Document.ReadOnly = (status == CyAppStatus.Simulation);
            m_asmB.Enabled = status == CyAppStatus.None;
            // Simulate and step stay enabled in Simulation, where they act as stop and next step.
            tsbNextStep.Enabled = status != CyAppStatus.Assembly;
            tsbSimulate.Enabled = status != CyAppStatus.Assembly;
            m_asmB.Enabled = status == CyAppStatus.None;
            cb_compactor.Enabled = status == CyAppStatus.None;
            if (status == CyAppStatus.Simulation)
            {
                tsbSimulate.Text = "Stop Simulation";
                tsbSimulate.ToolTipText = "Stop Simulation (Shift + F5)";
                tsbNextStep.Text = "Simulate Next Step";
                tsbNextStep.ToolTipText = "Simulat Next Step (F8)";
            }
            else
            {
                tsbSimulate.Text = "Simulate";
                tsbSimulate.ToolTipText = "Simulate (F5)";
                tsbNextStep.Text = "Simulate Step by Step";
                tsbNextStep.ToolTipText = "Simulate Step by Step (F7)";
            }
            tsbSimulate.Image = (status == CyAppStatus.Simulation) ? ResourceImg.StopHS : ResourceImg.run;
        }

        /// <summary>
        /// Parses one value per line until the first empty line or the end of the text. Lines after
        /// an empty line are ignored. Empty text gives an empty array, and any line that fails to
        /// parse or exceeds 0x01000000 makes the whole result null. For example, 0x01000000 is
        /// accepted and 0x01000001 gives null.
        /// </summary>
        private static int[] GetValues(string text) {
            List<int> list = new List<int>();
            StringReader r = new StringReader(text);
            string row;
            try
            {
                row = r.ReadLine();
                while (string.IsNullOrEmpty(row) == false)
                {
                    UInt32 val = CyParameters.GetUIntValue(row);
                    if (val > 0x01000000)
                        throw new Exception();
                    list.Add((int)val);
                    row = r.ReadLine();
                }
            }
            catch
            {
                return null;
            }
            return list.ToArray();
        }
        #endregion
        #region ParamContainer

        /// <summary>
        /// Reports only the errors of the base class; the message list here is not included.
        /// </summary>
        public override IEnumerable<CyCustErr> GetErrors() {
            foreach (CyCustErr err in base.GetErrors()) {
                yield return err;
            }
        }
        #endregion
        #region Errors

        /// <summary>
        /// Can be called from any thread through the static ErrorAdded event. Off the UI thread it
        /// waits on Invoke, then adds and prints the message on the UI thread.
        /// </summary>
        public void TryAddError(Asm.CySAErrorMessage err)
        {
            CyParameters.ErrorAddedDelegate del = new CyParameters.ErrorAddedDelegate((Asm.CySAErrorMessage err2) =>
            {
                TryAddError(err2);
            });
            if (InvokeRequired)
            {
                Invoke(del, err);
                return;
            }
            AddErrors(new List<Asm.CySAErrorMessage>() { err }, true);
        }

        /// <summary>
        /// Appends the messages, optionally echoes each one to the output in its type's color, then
        /// renumbers the list and updates the counts once at the end.
        /// </summary>
        private void AddErrors(List<Asm.CySAErrorMessage> errors, bool print)
        {
            for (int i = 0; i < errors.Count; i++)
            {
                m_errorList.Add(errors[i]);
                if (print)
                {
                    TryMsgPrint(errors[i].GetFullDescr() + Environment.NewLine, CyParameters.GetColor(errors[i].Type));
                }
            }
            UpdateErrorsData();
        }

        /// <summary>
        /// Counts only Error-type messages; warnings and notes do not stop a simulation.
        /// </summary>
        public int ErrorsCount()
        {
            int errCount = 0;
            foreach (Asm.CySAErrorMessage err in m_errorList) {
                if (err.Type == Asm.CyMessageType.Error) errCount++;
            }
            return errCount;
        }


        /// <summary>
        /// Row -1 is the header row and is skipped. The row's cells are searched for the message
        /// object, and the jump goes to its source position.
        /// </summary>
        void rtbReportDG_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                for (int i = 0; i < rtbReportDG.ColumnCount; i++)
                {
                    if (rtbReportDG[i, e.RowIndex].Value is Asm.CySAErrorMessage)
                    {
                        GoToError(rtbReportDG[i, e.RowIndex].Value as Asm.CySAErrorMessage);
                    }
                }
            }
        }
        /// <summary>
        /// Jumps only when a line is known (Line &gt; -1); an unknown column becomes column 0.
        /// </summary>
        void GoToError(Asm.CySAErrorMessage err)
        {
            if ((err != null) && err.Line > -1)
            {
                m_asmInputRTB.SetCursorToPosition(err.Line,
                    (err.Column > -1) ? err.Column : 0);
            }
        }


        /// <summary>
        /// Renumbers every message by its list position after any change, and puts the per-type
        /// counts in the Error List title.
        /// </summary>
        private void UpdateErrorsData()
        {
            int errCount = 0, warnCount = 0, noteCount = 0;
            for (int i = 0; i < m_errorList.Count; i++) {
                m_errorList[i].Number = i;
                switch (m_errorList[i].Type) { 
                    case Asm.CyMessageType.Error:
                        errCount++;
                        break;
                    case Asm.CyMessageType.Warning:
                        warnCount++;
                        break;
                    case Asm.CyMessageType.Note:
                        noteCount++;
                        break;
                }
            }
            toolWindowErrorList.Text = String.Format("Error List: {0} Errors    {1} Warnings    {2} Notes", errCount, warnCount, noteCount);
        }


        /// <summary>
        /// Output is dropped until an assembler or simulator exists. The append runs on the UI
        /// thread through a synchronous Invoke when needed.
        /// </summary>
        private void TryMsgPrint(string sender, Color clr)
        {
            if ((m_asmDFB == null) && (m_simulator == null))
                return;
            CyParameters.MsgPrintDelegate del = new CyParameters.MsgPrintDelegate((string snd, Color color) =>
            {
                // The box is read-only for the user, so it is unlocked only for the time of this
                // edit.
                m_outputRTB.ReadOnly = false;
                const int maxLines = 1000;
                if (m_outputRTB.Lines.Length > maxLines)
                {
                    m_outputRTB.Select(0, m_outputRTB.GetFirstCharIndexFromLine(m_outputRTB.Lines.Length - maxLines));
                    m_outputRTB.SelectedText = "";
                }

                m_outputRTB.SelectionIndent = 10;
                m_outputRTB.SelectionStart = m_outputRTB.TextLength;
                m_outputRTB.SelectionLength = 0;

                Font oldFont = m_outputRTB.SelectionFont;
                m_outputRTB.SelectionColor = color;

                m_outputRTB.AppendText(snd);

                m_outputRTB.SelectionColor = m_outputRTB.ForeColor;
                m_outputRTB.SelectionFont = oldFont;
                // Scrolls to the end only when the printed text holds a newline, so partial prints
                // do not move the view.
                if (snd.Contains("\n"))
                {
                    m_outputRTB.SelectionStart = m_outputRTB.Text.Length;
                    m_outputRTB.ScrollToCaret();
                }
                m_outputRTB.ReadOnly = true;
            });
            if (InvokeRequired)
            {
                Invoke(del, sender, clr);
                return;
            }
            del(sender, clr);
        }

        /// <summary>
        /// Shows the hovered number token in decimal and hex; for example, 255 gives "uint 255   //
        /// 0xFF". Text that cannot be parsed gets no tooltip.
        /// </summary>
        void editor_ViewMouseHover(object sender, EditorViewMouseEventArgs e)
        {
            if (e.HitTestResult.Token != null)
            {
                switch (e.HitTestResult.Token.Key)
                {
                    case "HexNumberToken":
                    case "BinaryNumberToken":
                    case "DecimalNumberToken":
                        try
                        {
                            UInt32 uselect = CyParameters.GetUIntValue((sender as ActiproSoftware.SyntaxEditor.SyntaxEditor).Document.GetTokenText(e.HitTestResult.Token));
                            e.ToolTipText = string.Format("uint {0}   // 0x{1:X}", uselect, uselect);
                        }
                        catch { }
                        break;
                }
            }
        }
        #endregion
        #region Import Export
        /// <summary>
        /// Both Import buttons share this handler, and the sender decides which bus editor is
        /// filled.
        /// </summary>
        private void tsbBusImport_Click(object sender, EventArgs e)
        {
            SyntaxEditor editor = listBus1;
            if (sender == tsbBus2Import)
                editor = listBus2;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = FILE_FILTER;
            ofd.FilterIndex = 0;
            ofd.AddExtension = true;
            ofd.Multiselect = false;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                string text = "";
                try
                {
                    TextReader tr = new StreamReader(ofd.FileName);
                    text = tr.ReadToEnd();
                    tr.Close();
                    StringBuilder sb = new StringBuilder(text);
                    // A ".data" file holds 24-character binary rows. Each row is trimmed and
                    // prefixed with "0b", so "000000000000000000000101" becomes
                    // "0b000000000000000000000101".
                    if (Path.GetExtension(ofd.FileName) == FILE_OLD_SIM_EXT)
                    {
                        sb = new StringBuilder();
                        bool valid = true;
                        StringReader r = new StringReader(text);
                        string row = r.ReadLine();
                        while (string.IsNullOrEmpty(row) == false)
                        {
                            row = row.Trim();
                            for (int i = 0; i < row.Length; i++)
                            {
                                valid = valid && ((row[i] == '0') || (row[i] == '1'));
                            }
                            valid = valid && (row.Length == 24);
                            sb.AppendLine("0b" + row);
                            row = r.ReadLine();
                        }
                        // Validity is checked only after all rows are read, so one bad row rejects
                        // the whole file and the editor is left as it was.
                        if (valid == false)
                            throw new Exception(Properties.Resources.FileDataCorrupted);
                    }
                    else
                    {
                        // Any other extension is loaded unchanged, but only if it parses as bus
                        // values.
                        if (GetValues(text) == null)
                            throw new Exception(Properties.Resources.FileDataCorrupted);
                    }
                    editor.Text = sb.ToString();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        
        /// <summary>
        /// Both Export buttons share this handler. Text that does not parse is refused with that
        /// bus's error text. Saving to ".data" converts the parsed values through the simulator's
        /// helper, and any other extension saves the editor text as it is.
        /// </summary>
        private void tsbBusExport_Click(object sender, EventArgs e)
        {
            SyntaxEditor editor = listBus1;
            if (sender == tsbBus2Export)
                editor = listBus2;
            string error;
            if (editor == listBus1)
            {
                error = m_bus1dataError.Descr;
            }
            else
            {
                error = m_bus2dataError.Descr;
            }
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = FILE_FILTER;
            sfd.AddExtension = true;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string text = editor.Text;
                    if (GetValues(text) == null)
                        throw new Exception(error);
                    if (Path.GetExtension(sfd.FileName) == FILE_OLD_SIM_EXT)
                    {
                        text = Simulator.CySimulator.GetValues(GetValues(text));
                    }
                    TextWriter textWriter = new StreamWriter(sfd.FileName);
                    textWriter.Write(text);
                    textWriter.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

    }
}
