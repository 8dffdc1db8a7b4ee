/*
 * A search dialog that filters signals from a container's data frames and its unplaced-signal
 * pocket, then shows the matches in a legend control. Any change to a criteria checkbox, field or
 * search-scope option calls Find, which clears the shared result list and starts the
 * BackgroundWorker unless it is already running. The worker posts the scan back to the
 * synchronization context captured in the constructor, and then posts a legend rebuild. Completion
 * resizes the form and updates the count text. Closing only hides the form, so one instance keeps
 * its state and results between uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace LIN_v1_30
{
    //
    // This is the form for Signal Find Tool.
    //
    public class CyFindSignalsForm : Form
    {
        #region members

        /// <summary>
        /// These flags mirror the designer's initial checkbox states: name search and both search
        /// scopes start checked.
        /// </summary>
        private bool m_findByName = true;
        private bool m_matchNameExactly = false;
        private bool m_findByLength = false;
        private bool m_findByType = false;
        private bool m_findByAttribute = false;
        private bool m_findInPocket = true;
        private bool m_findInFrames = true;
        /// <summary>
        /// The two signal lists are read from this container once, in the constructor, and are not
        /// fetched again while the form lives.
        /// </summary>
        private CySignalContainer _SignalContainer = null;
        private List<CySignal> _PocketSignals = null;
        private List<CySignal> _FramesSignals = null;
        /// <summary>
        /// Shared result list: Find clears it, the posted scan appends to it, and both the
        /// completion handler and legend edits read it.
        /// </summary>
        private List<CySignal> _FoundSignals = new List<CySignal>();
        private BackgroundWorker _bw = new BackgroundWorker();

        #endregion

        #region ctor

        public CyFindSignalsForm(CySignalContainer container)
        {
            // members for GUI management.
            InitializeComponent();
            // The form must be built on a thread with a synchronization context; otherwise Context
            // is null and the worker's first Post throws.
            Context = SynchronizationContext.Current;
            // Esc triggers butCancel and Enter triggers butFind.
            CancelButton = butCancel;
            AcceptButton = butFind;

            #region Bw setup

            _bw.WorkerSupportsCancellation = true;
            _bw.DoWork += new DoWorkEventHandler(Worker_DoWork);
            _bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBw_RunWorkerCompleted);

            #endregion

            #region GUI Init

            legend.ClearLegend();
            // The dialog starts with the results group hidden, so only the criteria area shows.
            SetMiniSize();
            labZero.Visible = false;

            #endregion

            #region data objects inits

            _SignalContainer = container;
            _PocketSignals = _SignalContainer.SignalPocket.SignalList;
            // Filled before the name list below, which reads both lists.
            _FramesSignals = _SignalContainer.DataFramesSet.GetAllSignals();

            // Fill up combo boxes default values and customized types (names).
            Array enumValue = Enum.GetValues(typeof(SignalTypes));
            for (int i = 0; i < enumValue.Length; i++)
            {
                SignalTypes eachValue = (SignalTypes)enumValue.GetValue(i);
                cmbType.Items.Add(CyEnums.GetDescription(eachValue));
            }
            // Both combo selections are made before the TextChanged handlers are attached below,
            // so filling them starts no search.
            cmbType.SelectedIndex = 0;

            Array enumValue2 = Enum.GetValues(typeof(CySignalAttribute));
            for (int i = 0; i < enumValue2.Length; i++)
            {
                CySignalAttribute eachValue = (CySignalAttribute)enumValue2.GetValue(i);
                cmbAttribute.Items.Add(CyEnums.GetDescription(eachValue));
            }
            cmbAttribute.SelectedIndex = 0;

            // Both scope flags start true, so the name suggestions cover frame and pocket signals
            // alike.
            FillNameAutoCompleteCustomSource();

            #endregion

            #region Register for all controls events on GUI.

            // Is checked to decide whether to use fields or not.
            cbName.CheckedChanged += new EventHandler(OnCbName_CheckedChanged);
            cbMatchNameExactly.CheckedChanged += new EventHandler(OnCbMatchNameExactly_CheckedChanged);
            cbLength.CheckedChanged += new EventHandler(OnCbLength_CheckedChanged);
            cbType.CheckedChanged += new EventHandler(OnCbType_CheckedChanged);
            cbAttribute.CheckedChanged += new EventHandler(OnCbAttribute_CheckedChanged);
            // Whether to look for signals.
            cbFindInPocket.CheckedChanged += new EventHandler(OnCbFindInPocket_CheckedChanged);
            cbFindInFrames.CheckedChanged += new EventHandler(OnCbFindInFrames_CheckedChanged);
            // Fields changed.
            cmbName.TextChanged += new EventHandler(OnCriteriaControlsChanged);
            cmbAttribute.TextChanged += new EventHandler(OnCriteriaControlsChanged);
            cmbType.TextChanged += new EventHandler(OnCriteriaControlsChanged);
            nudLenStart.ValueChanged += new EventHandler(OnCriteriaControlsChanged);
            nudLenEnd.ValueChanged += new EventHandler(OnCriteriaControlsChanged);
            // Buttons' clicks.
            butProperties.Click += new EventHandler(OnButProperties_Click);
            butHighlight.Click += new EventHandler(OnButHighlight_Click);
            butFind.Click += new EventHandler(OnButFind_Click);
            butCancel.Click += new EventHandler(OnButCancel_Click);
            // Legend events.
            legend.SignalEdited += new CySignalLegend.SignalDelegate(OnLegend_SignalEdited);
            legend.SignalHighlighted += new CySignalLegend.SignalDelegate(OnLegend_SignalHighlighted);
            legend.SelectedSignalChanged += new CySignalLegend.SignalDelegate(OnLegend_SelectedSignalChanged);

            // Init first CB Values (enables controls).
            OnCbName_CheckedChanged(null, null);
            OnCbLength_CheckedChanged(null, null);
            OnCbType_CheckedChanged(null, null);
            OnCbAttribute_CheckedChanged(null, null);

            #endregion
        }

        #endregion

        #region GUI Stuff

        /// <summary>
        /// Each of these setters writes both the field and its checkbox. A real change in Checked
        /// raises CheckedChanged, whose handler re-reads the box and triggers a new search.
        /// </summary>
        public bool FindByName
        {
            get
            {
                return m_findByName;
            }
            set
            {
                m_findByName = value;
                cbName.Checked = value;
            }
        }

        public bool MatchNameExactly
        {
            get
            {
                return m_matchNameExactly;
            }
            set
            {
                m_matchNameExactly = value;
                cbMatchNameExactly.Checked = value;
            }
        }

        public bool FindByLength
        {
            get
            {
                return m_findByLength;
            }
            set
            {
                m_findByLength = value;
                cbLength.Checked = value;
            }
        }

        public bool FindByType
        {
            get
            {
                return m_findByType;
            }
            set
            {
                m_findByType = value;
                cbType.Checked = value;
            }
        }

        public bool FindByAttribute
        {
            get
            {
                return m_findByAttribute;
            }
            set
            {
                m_findByAttribute = value;
                cbAttribute.Checked = value;
            }
        }

        public bool FindInPocket
        {
            get
            {
                return m_findInPocket;
            }
            set
            {
                m_findInPocket = value;
                cbFindInPocket.Checked = value;
            }
        }

        public bool FindInFrames
        {
            get
            {
                return m_findInFrames;
            }
            set
            {
                m_findInFrames = value;
                cbFindInFrames.Checked = value;
            }
        }

        /// <summary>
        /// Hidden from the designer so it is never serialized; the constructor sets it and
        /// Worker_DoWork posts the scan through it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SynchronizationContext Context { get; set; }

        #endregion

        #region GUI Methods

        private void OnCbName_CheckedChanged(object sender, EventArgs e)
        {
            m_findByName = cbName.Checked;
            // The exact-match option only applies to name search, so it is enabled together with
            // the name box.
            cmbName.Enabled = cbMatchNameExactly.Enabled = m_findByName;
            OnCriteriaControlsChanged(null, null);
        }

        private void OnCbMatchNameExactly_CheckedChanged(object sender, EventArgs e)
        {
            m_matchNameExactly = cbMatchNameExactly.Checked;
            OnCriteriaControlsChanged(null, null);
        }

        private void OnCbLength_CheckedChanged(object sender, EventArgs e)
        {
            m_findByLength = cbLength.Checked;
            nudLenStart.Enabled = nudLenEnd.Enabled = labLenTo.Enabled = m_findByLength;
            OnCriteriaControlsChanged(null, null);
        }

        private void OnCbType_CheckedChanged(object sender, EventArgs e)
        {
            m_findByType = cbType.Checked;
            cmbType.Enabled = m_findByType;
            OnCriteriaControlsChanged(null, null);
        }

        private void OnCbAttribute_CheckedChanged(object sender, EventArgs e)
        {
            m_findByAttribute = cbAttribute.Checked;
            cmbAttribute.Enabled = m_findByAttribute;
            OnCriteriaControlsChanged(null, null);
        }

        private void OnCbFindInPocket_CheckedChanged(object sender, EventArgs e)
        {
            m_findInPocket = cbFindInPocket.Checked;
            // Scope changes rebuild the name suggestions so they list only signals from the scopes
            // being searched.
            FillNameAutoCompleteCustomSource();
            OnCriteriaControlsChanged(null, null);
        }

        private void OnCbFindInFrames_CheckedChanged(object sender, EventArgs e)
        {
            m_findInFrames = cbFindInFrames.Checked;
            FillNameAutoCompleteCustomSource();
            OnCriteriaControlsChanged(null, null);
        }

        private void OnButHighlight_Click(object sender, EventArgs e)
        {
            // Both buttons act on the legend's current selection; they are shown only while a
            // signal is selected.
            legend.User_HighlightSignal(legend.SelectedSignal);
        }

        private void OnButProperties_Click(object sender, EventArgs e)
        {
            legend.User_EditSignalProperties(legend.SelectedSignal);
        }

        private void OnButFind_Click(object sender, EventArgs e)
        {
            Find();
        }

        // Stop current search.
        private void OnButCancel_Click(object sender, EventArgs e)
        {
            if (_bw != null && _bw.IsBusy)
            {
                _bw.CancelAsync();
            }
        }

        // Any of th controls values for find criteria was changed,
        // reset the find buttons.
        private void OnCriteriaControlsChanged(object sender, EventArgs e)
        {
            // Every criteria change reruns the search at once, so no Find click is needed.
            Find();
        }

        private void OnLegend_SignalEdited(CySignal signal)
        {
            // After an edit the legend is rebuilt from the same result list; the criteria are not
            // checked again.
            SetLegendSignals(_FoundSignals);
        }

        private void OnLegend_SignalHighlighted(CySignal signal)
        {
            // A highlight request from the legend hides the dialog.
            Hide();
        }

        private void OnLegend_SelectedSignalChanged(CySignal signal)
        {
            bool visControls = (signal != null);
            butHighlight.Enabled = butHighlight.Visible = butProperties.Enabled = butProperties.Visible = visControls;
        }

        // Update autocomplete list with new custom source.
        private void FillNameAutoCompleteCustomSource()
        {
            // cmbName suggests from its own items (AutoCompleteSource.ListItems), so these items
            // are its suggestion list. A name present in both scopes is added twice.
            cmbName.Items.Clear();
            if (m_findInPocket)
            {
                for (int i = 0; i < _PocketSignals.Count; i++)
                {
                    cmbName.Items.Add(_PocketSignals[i].Name);
                }
            }
            if (m_findInFrames)
            {
                for (int i = 0; i < _FramesSignals.Count; i++)
                {
                    cmbName.Items.Add(_FramesSignals[i].Name);
                }
            }
        }

        //
        // open initially as a small find criteria dialog.
        //
        private void SetMiniSize()
        {
            gbFound.Visible = false;
            // Hides the Highlight and Properties buttons until the legend reports a selection.
            butHighlight.Enabled = butHighlight.Visible = butProperties.Enabled = butProperties.Visible = false;
            MaximizeBox = false;
            this.WindowState = FormWindowState.Normal;
            // MinimumSize is set in InitializeComponent to 545 by 220, just enough for the
            // criteria and scope groups.
            this.Size = this.MinimumSize;
        }

        private void SetNormalSize()
        {
            MaximizeBox = true;
            // Grows the form only the first time results appear; once gbFound is visible, later
            // searches leave the size alone.
            if (!gbFound.Visible)
            {
                gbFound.Visible = true;
                this.Height = 400;
                this.WindowState = FormWindowState.Maximized;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            // Form.Shown is raised only the first time the form is displayed, so this reset to the
            // small layout happens once.
            cmbName.Focus();
            SetMiniSize();
            base.OnShown(e);
        }

        public void ForceClose()
        {
            Close();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps the form, its controls and its results alive; the owner
            // can show the same instance again.
            e.Cancel = true;
            Hide();
        }

        #endregion

        #region Find Methods

        //
        // Find in another thread.
        // This is always called after any change in any find criteria control value.
        // So if worker is busy, nothing happens, just his current search will continue.
        // On the next CB or control change the search will restart.
        // 
        public void Find()
        {
            // Both buttons stay disabled until RunWorkerCompleted turns them back on.
            butFind.Enabled = butCancel.Enabled = false;
            _FoundSignals.Clear();
            // If a search is already running, this call only clears the list, and that running
            // search fills it again.
            if (!_bw.IsBusy)
            {
                _bw.RunWorkerAsync();
            }
        }

        // to chek one signal vs criteria
        public bool CheckSignalCriteria(CySignal signal)
        {
            // With no criterion enabled, every signal is rejected, so clearing all criteria gives
            // zero results and not the whole list.
            if (!m_findByName && !m_findByLength && !m_findByAttribute && !m_findByType)
            {
                return false;
            }

            if (m_findByName)
            {
                string criteriaString = cmbName.Text.Trim();
                // Name search with a blank box matches nothing.
                if (String.IsNullOrEmpty(criteriaString))
                {
                    return false;
                }

                // A lone "*" accepts every name without any regex.
                if (criteriaString != "*")
                {
                    if (m_matchNameExactly)
                    {
                        // Exact mode first needs a case-sensitive whole-name match; the regex test
                        // below must then also pass.
                        if (!signal.Name.Equals(criteriaString))
                        {
                            return false;
                        }
                    }

                    // this implemented as regexp.
                    try
                    {
                        // Otherwise the text is an unanchored, case-insensitive regex: "spd"
                        // matches "Front_SPD", while "^spd" matches only names that start with it.
                        if (!Regex.IsMatch(signal.Name, criteriaString, RegexOptions.IgnoreCase))
                        {
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        // default - c# find.
                        criteriaString = criteriaString.Trim();
                        // An invalid pattern such as "[abc" makes Regex throw. The code then falls
                        // back to a whole-name comparison that ignores case.
                        if (!signal.Name.Equals(criteriaString, StringComparison.CurrentCultureIgnoreCase))
                        {
                            return false;
                        }
                    }
                }
            }

            if (m_findByLength)
            {
                int signalLength = signal.LengthInBits;
                // Inclusive range: with the defaults 1 to 16, an 8-bit or 16-bit signal passes and
                // a 17-bit one fails. If the start is above the end, nothing passes.
                if (!((signalLength >= nudLenStart.Value) && (signalLength <= nudLenEnd.Value)))
                {
                    return false;
                }
            }

            if (m_findByAttribute)
            {
                // The attribute and type tests compare the combo's visible text with the enum
                // description, the same strings the constructor loaded into the combos.
                if (!cmbAttribute.Text.Equals(CyEnums.GetDescription(signal.Attribute)))
                {
                    return false;
                }
            }

            if (m_findByType)
            {
                if (!cmbType.Text.Equals(CyEnums.GetDescription(signal.Type)))
                {
                    return false;
                }
            }

            // Enabled criteria are combined with AND; any failing test has already returned false.
            return true;
        }

        // Worker thread method.
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The scan itself runs on the captured context's thread; the worker thread only queues
            // this delegate and the legend refresh below.
            Context.Post(delegate
            {
                #region Frames
                // Frame signals are added first and pocket signals after them, so results keep
                // that order.
                if (m_findInFrames)
                {
                    for (int i = 0; i < _FramesSignals.Count; i++)
                    {
                        CySignal signal = _FramesSignals[i];
                        if (CheckSignalCriteria(signal))
                        {
                            _FoundSignals.Add(signal);
                        }
                    }
                }
                #endregion
                #region Pocket
                if (m_findInPocket)
                {
                    for (int i = 0; i < _PocketSignals.Count; i++)
                    {
                        CySignal signal = _PocketSignals[i];
                        if (CheckSignalCriteria(signal))
                        {
                            _FoundSignals.Add(signal);
                        }
                    }
                }
                #endregion
            }, null);

            // Queued after the scan, so the legend is rebuilt from the filled list.
            legend.Context.Post(delegate
            {
                SetLegendSignals(_FoundSignals);
            }, null);
        }

        //
        // called manually by this thread or DLL to set new signals for legend.
        //
        private void SetLegendSignals(List<CySignal> signals)
        {
            // This order is kept: clear, add the items, build groups, then place the items into
            // the groups.
            legend.ClearLegend();
            legend.AddSignalsItems(signals);
            legend.CreateGroups();
            legend.ReSetItemsGroups();
        }

        private void OnBw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Update Form Find details
            if (_FoundSignals.Count > 0)
            {
                // A search with no hits leaves the layout alone, so the results area first appears
                // with the first non-empty result.
                SetNormalSize();
            }

            gbFound.Text = String.Format("{0} signals found:", _FoundSignals.Count);
            // The "0 signals found" label is shown only while the results group is hidden; after
            // that, the group caption carries the count, including zero.
            labZero.Visible = !gbFound.Visible;
            // Re-enables the buttons that Find disabled.
            butFind.Enabled = butCancel.Enabled = true;
        }

        #endregion

        #region Designer

        private IContainer components = null;
        private NumericUpDown nudLenEnd;
        private ComboBox cmbType;
        private GroupBox gbFindCriteria;
        private CheckBox cbAttribute;
        private CheckBox cbType;
        private CheckBox cbLength;
        private CheckBox cbName;
        private ComboBox cmbAttribute;
        private NumericUpDown nudLenStart;
        private Label labLenTo;
        private ComboBox cmbName;
        private GroupBox gbFound;
        private CySignalLegend legend;
        private Button butFind;
        private GroupBox gbSearchIn;
        private CheckBox cbFindInFrames;
        private CheckBox cbFindInPocket;
        private Button butCancel;
        private Label labZero;
        private CheckBox cbMatchNameExactly;
        private Button butHighlight;
        private Button butProperties;

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Both length boxes accept 1 to 65535 bits and default to 1 and 16. The
        /// gbFound caption set here is replaced on every completed search.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CyFindSignalsForm));
            this.nudLenEnd = new NumericUpDown();
            this.cmbType = new ComboBox();
            this.gbFindCriteria = new GroupBox();
            this.cbMatchNameExactly = new CheckBox();
            this.cbAttribute = new CheckBox();
            this.cbType = new CheckBox();
            this.cbLength = new CheckBox();
            this.cbName = new CheckBox();
            this.cmbAttribute = new ComboBox();
            this.cmbName = new ComboBox();
            this.nudLenStart = new NumericUpDown();
            this.labLenTo = new Label();
            this.gbFound = new GroupBox();
            this.legend = new CySignalLegend();
            this.butFind = new Button();
            this.gbSearchIn = new GroupBox();
            this.cbFindInPocket = new CheckBox();
            this.cbFindInFrames = new CheckBox();
            this.butCancel = new Button();
            this.labZero = new Label();
            this.butHighlight = new Button();
            this.butProperties = new Button();
            ((ISupportInitialize)(this.nudLenEnd)).BeginInit();
            this.gbFindCriteria.SuspendLayout();
            ((ISupportInitialize)(this.nudLenStart)).BeginInit();
            this.gbFound.SuspendLayout();
            this.gbSearchIn.SuspendLayout();
            this.SuspendLayout();
            // 
            // nudLenEnd
            // 
            this.nudLenEnd.Location = new Point(200, 45);
            this.nudLenEnd.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudLenEnd.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLenEnd.Name = "nudLenEnd";
            this.nudLenEnd.Size = new Size(62, 20);
            this.nudLenEnd.TabIndex = 5;
            this.nudLenEnd.Value = new decimal(new int[] { 16, 0, 0, 0 });
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Location = new Point(92, 73);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new Size(170, 21);
            this.cmbType.TabIndex = 7;
            // 
            // gbFindCriteria
            // 
            this.gbFindCriteria.Controls.Add(this.cbMatchNameExactly);
            this.gbFindCriteria.Controls.Add(this.cbAttribute);
            this.gbFindCriteria.Controls.Add(this.cbType);
            this.gbFindCriteria.Controls.Add(this.cbLength);
            this.gbFindCriteria.Controls.Add(this.cbName);
            this.gbFindCriteria.Controls.Add(this.cmbAttribute);
            this.gbFindCriteria.Controls.Add(this.cmbName);
            this.gbFindCriteria.Controls.Add(this.cmbType);
            this.gbFindCriteria.Controls.Add(this.nudLenEnd);
            this.gbFindCriteria.Controls.Add(this.nudLenStart);
            this.gbFindCriteria.Controls.Add(this.labLenTo);
            this.gbFindCriteria.Location = new Point(7, 4);
            this.gbFindCriteria.Name = "gbFindCriteria";
            this.gbFindCriteria.Size = new Size(377, 135);
            this.gbFindCriteria.TabIndex = 0;
            this.gbFindCriteria.TabStop = false;
            this.gbFindCriteria.Text = "Search Criteria";
            // 
            // cbMatchNameExactly
            // 
            this.cbMatchNameExactly.AutoSize = true;
            this.cbMatchNameExactly.Location = new Point(279, 19);
            this.cbMatchNameExactly.Name = "cbMatchNameExactly";
            this.cbMatchNameExactly.Size = new Size(92, 17);
            this.cbMatchNameExactly.TabIndex = 2;
            this.cbMatchNameExactly.Text = "Match exactly";
            this.cbMatchNameExactly.UseVisualStyleBackColor = true;
            // 
            // cbAttribute
            // 
            this.cbAttribute.AutoSize = true;
            this.cbAttribute.Location = new Point(6, 103);
            this.cbAttribute.Name = "cbAttribute";
            this.cbAttribute.Size = new Size(68, 17);
            this.cbAttribute.TabIndex = 8;
            this.cbAttribute.Text = "Attribute:";
            this.cbAttribute.UseVisualStyleBackColor = true;
            // 
            // cbType
            // 
            this.cbType.AutoSize = true;
            this.cbType.Location = new Point(5, 75);
            this.cbType.Name = "cbType";
            this.cbType.Size = new Size(53, 17);
            this.cbType.TabIndex = 6;
            this.cbType.Text = "Type:";
            this.cbType.UseVisualStyleBackColor = true;
            // 
            // cbLength
            // 
            this.cbLength.AutoSize = true;
            this.cbLength.Location = new Point(5, 47);
            this.cbLength.Name = "cbLength";
            this.cbLength.Size = new Size(87, 17);
            this.cbLength.TabIndex = 3;
            this.cbLength.Text = "Length (bits):";
            this.cbLength.UseVisualStyleBackColor = true;
            // 
            // cbName
            // 
            this.cbName.AutoSize = true;
            this.cbName.Checked = true;
            this.cbName.CheckState = CheckState.Checked;
            this.cbName.Location = new Point(6, 19);
            this.cbName.Name = "cbName";
            this.cbName.Size = new Size(57, 17);
            this.cbName.TabIndex = 0;
            this.cbName.Text = "Name:";
            this.cbName.UseVisualStyleBackColor = true;
            // 
            // cmbAttribute
            // 
            this.cmbAttribute.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAttribute.FormattingEnabled = true;
            this.cmbAttribute.Location = new Point(92, 101);
            this.cmbAttribute.Name = "cmbAttribute";
            this.cmbAttribute.Size = new Size(170, 21);
            this.cmbAttribute.TabIndex = 9;
            // 
            // cmbName
            // 
            this.cmbName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.cmbName.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cmbName.FormattingEnabled = true;
            this.cmbName.Location = new Point(92, 17);
            this.cmbName.Name = "cmbName";
            this.cmbName.Size = new Size(170, 21);
            this.cmbName.TabIndex = 1;
            // 
            // nudLenStart
            // 
            this.nudLenStart.Location = new Point(93, 45);
            this.nudLenStart.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudLenStart.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLenStart.Name = "nudLenStart";
            this.nudLenStart.Size = new Size(67, 20);
            this.nudLenStart.TabIndex = 4;
            this.nudLenStart.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labLenTo
            // 
            this.labLenTo.AutoSize = true;
            this.labLenTo.Location = new Point(174, 48);
            this.labLenTo.Name = "labLenTo";
            this.labLenTo.Size = new Size(19, 13);
            this.labLenTo.TabIndex = 4;
            this.labLenTo.Text = "to:";
            // 
            // gbFound
            // 
            this.gbFound.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gbFound.Controls.Add(this.legend);
            this.gbFound.Location = new Point(7, 143);
            this.gbFound.Name = "gbFound";
            this.gbFound.Size = new Size(514, 240);
            this.gbFound.TabIndex = 2;
            this.gbFound.TabStop = false;
            this.gbFound.Text = "155 signals found:";
            // 
            // legend
            // 
            this.legend.AllowOnSignalChanged = true;
            this.legend.ColorAllLine = false;
            this.legend.Dock = DockStyle.Fill;
            this.legend.Group = CySignalLegend.CySignalsGroups.LOCATION;
            this.legend.Location = new Point(3, 16);
            this.legend.Name = "legend";
            this.legend.Size = new Size(508, 221);
            this.legend.TabIndex = 0;
            // 
            // butFind
            // 
            this.butFind.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.butFind.ImageAlign = ContentAlignment.MiddleLeft;
            this.butFind.Location = new Point(405, 392);
            this.butFind.Name = "butFind";
            this.butFind.Size = new Size(55, 23);
            this.butFind.TabIndex = 3;
            this.butFind.Text = "Find";
            this.butFind.UseVisualStyleBackColor = true;
            // 
            // gbSearchIn
            // 
            this.gbSearchIn.Controls.Add(this.cbFindInPocket);
            this.gbSearchIn.Controls.Add(this.cbFindInFrames);
            this.gbSearchIn.Location = new Point(390, 4);
            this.gbSearchIn.Name = "gbSearchIn";
            this.gbSearchIn.Size = new Size(128, 135);
            this.gbSearchIn.TabIndex = 1;
            this.gbSearchIn.TabStop = false;
            this.gbSearchIn.Text = "Search In:";
            // 
            // cbFindInPocket
            // 
            this.cbFindInPocket.AutoSize = true;
            this.cbFindInPocket.Checked = true;
            this.cbFindInPocket.CheckState = CheckState.Checked;
            this.cbFindInPocket.Location = new Point(6, 42);
            this.cbFindInPocket.Name = "cbFindInPocket";
            this.cbFindInPocket.Size = new Size(109, 17);
            this.cbFindInPocket.TabIndex = 1;
            this.cbFindInPocket.Text = "Unplaced Signals";
            this.cbFindInPocket.UseVisualStyleBackColor = true;
            // 
            // cbFindInFrames
            // 
            this.cbFindInFrames.AutoSize = true;
            this.cbFindInFrames.Checked = true;
            this.cbFindInFrames.CheckState = CheckState.Checked;
            this.cbFindInFrames.Location = new Point(6, 19);
            this.cbFindInFrames.Name = "cbFindInFrames";
            this.cbFindInFrames.Size = new Size(86, 17);
            this.cbFindInFrames.TabIndex = 0;
            this.cbFindInFrames.Text = "Data Frames";
            this.cbFindInFrames.UseVisualStyleBackColor = true;
            // 
            // butCancel
            // 
            this.butCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.butCancel.ImageAlign = ContentAlignment.MiddleLeft;
            this.butCancel.Location = new Point(466, 392);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new Size(55, 23);
            this.butCancel.TabIndex = 4;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // labZero
            // 
            this.labZero.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labZero.AutoSize = true;
            this.labZero.Location = new Point(7, 397);
            this.labZero.Name = "labZero";
            this.labZero.Size = new Size(78, 13);
            this.labZero.TabIndex = 5;
            this.labZero.Text = "0 signals found";
            // 
            // butHighlight
            // 
            this.butHighlight.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.butHighlight.Location = new Point(121, 392);
            this.butHighlight.Name = "butHighlight";
            this.butHighlight.Size = new Size(128, 23);
            this.butHighlight.TabIndex = 6;
            this.butHighlight.Text = "Highlight Signal";
            this.butHighlight.UseVisualStyleBackColor = true;
            // 
            // butProperties
            // 
            this.butProperties.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.butProperties.Image = ((Image)(resources.GetObject("butProperties.Image")));
            this.butProperties.ImageAlign = ContentAlignment.MiddleLeft;
            this.butProperties.Location = new Point(255, 392);
            this.butProperties.Name = "butProperties";
            this.butProperties.Size = new Size(128, 23);
            this.butProperties.TabIndex = 6;
            this.butProperties.Text = "Signal Properties";
            this.butProperties.UseVisualStyleBackColor = true;
            // 
            // CyFindSignalsForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(537, 425);
            this.Controls.Add(this.butProperties);
            this.Controls.Add(this.butHighlight);
            this.Controls.Add(this.labZero);
            this.Controls.Add(this.gbSearchIn);
            this.Controls.Add(this.gbFindCriteria);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butFind);
            this.Controls.Add(this.gbFound);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(545, 220);
            this.Name = "CyFindSignalsForm";
            this.Padding = new Padding(5, 2, 5, 2);
            this.ShowInTaskbar = false;
            this.Text = "Find Signals";
            ((ISupportInitialize)(this.nudLenEnd)).EndInit();
            this.gbFindCriteria.ResumeLayout(false);
            this.gbFindCriteria.PerformLayout();
            ((ISupportInitialize)(this.nudLenStart)).EndInit();
            this.gbFound.ResumeLayout(false);
            this.gbSearchIn.ResumeLayout(false);
            this.gbSearchIn.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
