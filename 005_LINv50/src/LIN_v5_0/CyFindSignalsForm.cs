/*
 * Searches signals from two sources, the container's pocket list and all signals of its data
 * frames, by name, bit-length range, type and attribute, and shows the matches in a legend
 * control. Every change to a criterion, and every Find click, calls Find, which clears the shared
 * found list and starts a BackgroundWorker. Its DoWork does no matching itself: it posts the
 * filtering to the captured UI context and a legend refresh to the legend's context. Completion
 * re-enables the buttons and enlarges the form when something was found. Every close request only
 * hides the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace LIN_v5_0
{
  public class CyFindSignalsForm : Form
  {
    private bool m_findByName = true;
    /// <summary>
    /// The setter writes the field and the matching check box; if the box's state actually changes,
    /// its CheckedChanged handler runs as well and starts a new search.
    /// </summary>
    public bool FindByName
    {
      get { return m_findByName; }
      set
      {
        m_findByName = value;
        cbName.Checked = value;
      }
    }

    private bool m_matchNameExactly = false;
    public bool MatchNameExactly
    {
      get { return m_matchNameExactly; }
      set
      {
        m_matchNameExactly = value;
        cbMatchNameExactly.Checked = value;
      }
    }

    private bool m_findByLength = false;
    public bool FindByLength
    {
      get { return m_findByLength; }
      set
      {
        m_findByLength = value;
        cbLength.Checked = value;
      }
    }

    private bool m_findByType = false;
    public bool FindByType
    {
      get { return m_findByType; }
      set
      {
        m_findByType = value;
        cbType.Checked = value;
      }
    }

    private bool m_findByAttribute = false;
    public bool FindByAttribute
    {
      get { return m_findByAttribute; }
      set
      {
        m_findByAttribute = value;
        cbAttribute.Checked = value;
      }
    }

    private bool m_findInPocket = true;
    public bool FindInPocket
    {
      get { return m_findInPocket; }
      set
      {
        m_findInPocket = value;
        cbFindInPocket.Checked = value;
      }
    }

    private bool m_findInFrames = true;
    public bool FindInFrames
    {
      get { return m_findInFrames; }
      set
      {
        m_findInFrames = value;
        cbFindInFrames.Checked = value;
      }
    }

    /// <summary>
    /// Both source lists are read once in the constructor and never re-read afterwards.
    /// </summary>
    private CySignalContainer _SignalContainer;
    private List<CySignal> _PocketSignals;
    private List<CySignal> _FramesSignals;

    /// <summary>
    /// Shared by Find (which clears it), the posted filter delegate (which fills it), the legend
    /// refresh and the completion handler (which reads its count).
    /// </summary>
    private List<CySignal> _FoundSignals = new List<CySignal>();
    private BackgroundWorker _bw = new BackgroundWorker();

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public System.Threading.SynchronizationContext Context { get; set; }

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
    private System.ComponentModel.IContainer components = null;

    public CyFindSignalsForm(CySignalContainer container)
    {
      InitializeComponent();

      // Must be captured on the UI thread, because DoWork posts all matching back through this
      // context; on a thread without a context, Current is null.
      Context = System.Threading.SynchronizationContext.Current;

      CancelButton = butCancel;
      AcceptButton = butFind;

      _bw.WorkerSupportsCancellation = true;
      _bw.DoWork += Worker_DoWork;
      _bw.RunWorkerCompleted += OnBw_RunWorkerCompleted;

      // The form starts in its small layout, with the results area, the result buttons and the
      // zero-count label all hidden.
      legend.ClearLegend();
      SetMiniSize();
      labZero.Visible = false;

      _SignalContainer = container;

      _PocketSignals = _SignalContainer.SignalPocket.SignalList;
      _FramesSignals = _SignalContainer.DataFramesSet.GetAllSignals();


      // Combo items are the enum descriptions in enum order. CheckSignalCriteria later compares a
      // signal's description with the combo text.
      Array types = System.Enum.GetValues(typeof(SignalTypes));
      for (int i = 0; i < types.Length; i++)
      {
        SignalTypes type = (SignalTypes)types.GetValue(i);
        cmbType.Items.Add(type.GetDescription());
      }
      // Set before TextChanged is hooked below, so choosing the first item here does not start a
      // search.
      cmbType.SelectedIndex = 0;

      Array attrs = System.Enum.GetValues(typeof(CySignalAttribute));
      for (int i = 0; i < attrs.Length; i++)
      {
        CySignalAttribute attr = (CySignalAttribute)attrs.GetValue(i);
        cmbAttribute.Items.Add(attr.GetDescription());
      }
      cmbAttribute.SelectedIndex = 0;

      FillNameAutoCompleteCustomSource();

      cbName.CheckedChanged += OnCbName_CheckedChanged;
      cbMatchNameExactly.CheckedChanged += OnCbMatchNameExactly_CheckedChanged;
      cbLength.CheckedChanged += OnCbLength_CheckedChanged;
      cbType.CheckedChanged += OnCbType_CheckedChanged;
      cbAttribute.CheckedChanged += OnCbAttribute_CheckedChanged;

      cbFindInPocket.CheckedChanged += OnCbFindInPocket_CheckedChanged;
      cbFindInFrames.CheckedChanged += OnCbFindInFrames_CheckedChanged;

      cmbName.TextChanged += OnCriteriaControlsChanged;
      cmbAttribute.TextChanged += OnCriteriaControlsChanged;
      cmbType.TextChanged += OnCriteriaControlsChanged;
      nudLenStart.ValueChanged += OnCriteriaControlsChanged;
      nudLenEnd.ValueChanged += OnCriteriaControlsChanged;

      butProperties.Click += OnButProperties_Click;
      butHighlight.Click += OnButHighlight_Click;
      butFind.Click += OnButFind_Click;
      butCancel.Click += OnButCancel_Click;

      legend.SignalEdited += OnLegend_SignalEdited;
      legend.SignalHighlighted += OnLegend_SignalHighlighted;
      legend.SelectedSignalChanged += OnLegend_SelectedSignalChanged;

      // The handlers are called directly to sync the enabled state of the criteria controls with
      // the designer's check states. Each call also reaches Find; while the worker is busy, a
      // later call only clears the found list.
      OnCbName_CheckedChanged(null, null);
      OnCbLength_CheckedChanged(null, null);
      OnCbType_CheckedChanged(null, null);
      OnCbAttribute_CheckedChanged(null, null);
    }

    /// <summary>
    /// The small layout is applied again each time the form is shown, so results from an earlier
    /// search stay hidden until the next search completes.
    /// </summary>
    protected override void OnShown(System.EventArgs e)
    {
      cmbName.Focus();
      SetMiniSize();
      base.OnShown(e);
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
      // Cancelling the close and hiding keeps this instance, its sources and its settings for
      // reuse; ForceClose takes this path too.
      e.Cancel = true;
      Hide();
    }

    private void OnCbName_CheckedChanged(object sender, System.EventArgs e)
    {
      m_findByName = cbName.Checked;
      // Match exactly is only meaningful with a name filter, so it is enabled together with the
      // name box.
      cmbName.Enabled = cbMatchNameExactly.Enabled = m_findByName;
      OnCriteriaControlsChanged(null, null);
    }

    private void OnCbMatchNameExactly_CheckedChanged(object sender, System.EventArgs e)
    {
      m_matchNameExactly = cbMatchNameExactly.Checked;
      OnCriteriaControlsChanged(null, null);
    }

    private void OnCbLength_CheckedChanged(object sender, System.EventArgs e)
    {
      m_findByLength = cbLength.Checked;
      nudLenEnd.Enabled = labLenTo.Enabled = nudLenStart.Enabled = m_findByLength;
      OnCriteriaControlsChanged(null, null);
    }

    private void OnCbType_CheckedChanged(object sender, System.EventArgs e)
    {
      m_findByType = cbType.Checked;
      cmbType.Enabled = m_findByType;
      OnCriteriaControlsChanged(null, null);
    }

    private void OnCbAttribute_CheckedChanged(object sender, System.EventArgs e)
    {
      m_findByAttribute = cbAttribute.Checked;
      cmbAttribute.Enabled = m_findByAttribute;
      OnCriteriaControlsChanged(null, null);
    }

    private void OnCbFindInPocket_CheckedChanged(object sender, System.EventArgs e)
    {
      m_findInPocket = cbFindInPocket.Checked;
      // The name suggestions follow the chosen sources.
      FillNameAutoCompleteCustomSource();
      OnCriteriaControlsChanged(null, null);
    }

    private void OnCbFindInFrames_CheckedChanged(object sender, System.EventArgs e)
    {
      m_findInFrames = cbFindInFrames.Checked;
      FillNameAutoCompleteCustomSource();
      OnCriteriaControlsChanged(null, null);
    }

    private void OnButHighlight_Click(object sender, System.EventArgs e)
    {
      legend.User_HighlightSignal(legend.SelectedSignal);
    }

    private void OnButProperties_Click(object sender, System.EventArgs e)
    {
      legend.User_EditSignalProperties(legend.SelectedSignal);
    }

    private void OnButFind_Click(object sender, System.EventArgs e)
    {
      Find();
    }

    private void OnButCancel_Click(object sender, System.EventArgs e)
    {
      if (_bw != null && _bw.IsBusy)
        _bw.CancelAsync();
    }

    private void OnCriteriaControlsChanged(object sender, System.EventArgs e)
    {
      Find();
    }

    private void OnLegend_SignalEdited(CySignal signal)
    {
      // Rebuilds the legend from the existing found list without filtering again, so an edited
      // signal stays listed even if it no longer matches.
      SetLegendSignals(_FoundSignals);
    }

    private void OnLegend_SignalHighlighted(CySignal signal)
    {
      Hide();
    }

    private void OnLegend_SelectedSignalChanged(CySignal signal)
    {
      // Both buttons act on legend.SelectedSignal, so they are shown and enabled only while a
      // signal is selected.
      butHighlight.Enabled = butProperties.Enabled = butProperties.Visible = butHighlight.Visible = signal != null;
    }

    private void FillNameAutoCompleteCustomSource()
    {
      // Names from both lists are appended without removing duplicates.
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

    private void SetMiniSize()
    {
      // Shrinks the form to MinimumSize (721 by 260), which leaves room only for the criteria
      // boxes.
      gbFound.Visible = butProperties.Enabled = butProperties.Visible = butHighlight.Enabled = butHighlight.Visible = false;
      MaximizeBox = false;
      WindowState = System.Windows.Forms.FormWindowState.Normal;
      Size = MinimumSize;
    }

    private void SetNormalSize()
    {
      MaximizeBox = true;
      // Height and maximizing are set only the first time the results appear; later searches keep
      // whatever size the user chose.
      if (!gbFound.Visible)
      {
        gbFound.Visible = true;
        Height = 400;
        WindowState = FormWindowState.Maximized;
      }
    }

    public void ForceClose()
    {
      Close();
    }

    public void Find()
    {
      // Both buttons stay disabled until OnBw_RunWorkerCompleted turns them back on.
      butFind.Enabled = butCancel.Enabled = false;
      _FoundSignals.Clear();
      if (!_bw.IsBusy)
        _bw.RunWorkerAsync();
    }

    /// <summary>
    /// With no criterion checked, no signal matches. A blank name matches nothing, and "*" matches
    /// any name. Otherwise the name is used as a case-insensitive regex that may match anywhere in
    /// the name, so "Speed" matches "VehicleSpeed". With Match exactly, ordinal equality is
    /// required first. An invalid pattern such as "Speed(" falls back to whole-name equality
    /// ignoring case. All checked criteria must pass.
    /// </summary>
    public bool CheckSignalCriteria(CySignal signal)
    {
      if (!m_findByName && !m_findByLength && !m_findByAttribute && !m_findByType)
        return false;

      if (m_findByName)
      {
        string strNameCriteria = cmbName.Text.Trim();

        if (string.IsNullOrEmpty(strNameCriteria))
          return false;
        if (strNameCriteria != "*")
        {
          if ((m_matchNameExactly) && (!System.String.Equals(signal.Name, strNameCriteria)))
            return false;
          try
          {
            if (!System.Text.RegularExpressions.Regex.IsMatch(signal.Name, strNameCriteria,
              System.Text.RegularExpressions.RegexOptions.IgnoreCase))
              return false;
          }
          catch (System.Exception)
          {
            strNameCriteria = strNameCriteria.Trim();
            if (!String.Equals(signal.Name, strNameCriteria, System.StringComparison.CurrentCultureIgnoreCase))
              return false;
          }
        }
      }

      if (m_findByLength)
      {
        // The range is inclusive at both ends. With 1 to 16, lengths 1 and 16 pass and 17 fails;
        // if the start is above the end, nothing passes.
        int len = signal.LengthInBits;
        if (!((len >= nudLenStart.Value) && (len <= nudLenEnd.Value)))
          return false;
      }

      // Compares against the same description text that filled the combo in the constructor.
      if ((m_findByAttribute) && (!cmbAttribute.Text.Equals(signal.Attribute.GetDescription())))
        return false;

      if ((m_findByType) && (!cmbType.Text.Equals(signal.Type.GetDescription())))
        return false;

      return true;
    }

    private void Worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      // Frames are scanned before the pocket, so matches from frames come first in the found list
      // and in the legend.
      Context.Post(ListOfPerformFiltering =>
      {
        if (m_findInFrames)
        {
          for (int i = 0; i < _FramesSignals.Count; i++)
          {
            CySignal signal = _FramesSignals[i];
            if (CheckSignalCriteria(signal))
              _FoundSignals.Add(signal);
          }
        }

        if (m_findInPocket)
        {
          for (int i = 0; i < _PocketSignals.Count; i++)
          {
            CySignal signal = _PocketSignals[i];
            if (CheckSignalCriteria(signal))
              _FoundSignals.Add(signal);
          }
        }
      }, null);

      // Posted after the filter delegate, so the refresh is queued behind the filling of
      // _FoundSignals.
      legend.Context.Post(ListOfUpdate =>
      {
        SetLegendSignals(_FoundSignals);

      }, null);
    }

    private void SetLegendSignals(List<CySignal> signals)
    {
      // Groups are built from the items just added, so clearing, adding, grouping and regrouping
      // must run in this order.
      legend.ClearLegend();
      legend.AddSignalsItems(signals);
      legend.CreateGroups();
      legend.ReSetItemsGroups();
    }

    private void OnBw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // The results area is only ever opened here; after a zero-match search it stays visible with
      // the title "0 signals found:".
      if (_FoundSignals.Count > 0)
        SetNormalSize();

      gbFound.Text = string.Format("{0} signals found:", _FoundSignals.Count);
      // The zero label is shown only while the results area is still hidden.
      labZero.Visible = !gbFound.Visible;
      butFind.Enabled = butCancel.Enabled = true;
    }

    protected override void Dispose(bool disposing)
    {
      // The standard designer disposal of the components container.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. Both length boxes allow 1 to 65535, with defaults of 1 and 16. Name, Data
    /// frames and Unplaced signals start checked, which agrees with the field defaults above.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyFindSignalsForm));
      this.nudLenEnd = new System.Windows.Forms.NumericUpDown();
      this.cmbType = new System.Windows.Forms.ComboBox();
      this.gbFindCriteria = new System.Windows.Forms.GroupBox();
      this.cbMatchNameExactly = new System.Windows.Forms.CheckBox();
      this.cbAttribute = new System.Windows.Forms.CheckBox();
      this.cbType = new System.Windows.Forms.CheckBox();
      this.cbLength = new System.Windows.Forms.CheckBox();
      this.cbName = new System.Windows.Forms.CheckBox();
      this.cmbAttribute = new System.Windows.Forms.ComboBox();
      this.cmbName = new System.Windows.Forms.ComboBox();
      this.nudLenStart = new System.Windows.Forms.NumericUpDown();
      this.labLenTo = new System.Windows.Forms.Label();
      this.gbFound = new System.Windows.Forms.GroupBox();
      this.legend = new LIN_v5_0.CySignalLegend();
      this.butFind = new System.Windows.Forms.Button();
      this.gbSearchIn = new System.Windows.Forms.GroupBox();
      this.cbFindInPocket = new System.Windows.Forms.CheckBox();
      this.cbFindInFrames = new System.Windows.Forms.CheckBox();
      this.butCancel = new System.Windows.Forms.Button();
      this.labZero = new System.Windows.Forms.Label();
      this.butHighlight = new System.Windows.Forms.Button();
      this.butProperties = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.nudLenEnd)).BeginInit();
      this.gbFindCriteria.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudLenStart)).BeginInit();
      this.gbFound.SuspendLayout();
      this.gbSearchIn.SuspendLayout();
      this.SuspendLayout();
      // 
      // nudLenEnd
      // 
      this.nudLenEnd.Location = new System.Drawing.Point(267, 55);
      this.nudLenEnd.Margin = new System.Windows.Forms.Padding(4);
      this.nudLenEnd.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
      this.nudLenEnd.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudLenEnd.Name = "nudLenEnd";
      this.nudLenEnd.Size = new System.Drawing.Size(83, 22);
      this.nudLenEnd.TabIndex = 5;
      this.nudLenEnd.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
      // 
      // cmbType
      // 
      this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbType.FormattingEnabled = true;
      this.cmbType.Location = new System.Drawing.Point(123, 90);
      this.cmbType.Margin = new System.Windows.Forms.Padding(4);
      this.cmbType.Name = "cmbType";
      this.cmbType.Size = new System.Drawing.Size(225, 24);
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
      this.gbFindCriteria.Location = new System.Drawing.Point(9, 5);
      this.gbFindCriteria.Margin = new System.Windows.Forms.Padding(4);
      this.gbFindCriteria.Name = "gbFindCriteria";
      this.gbFindCriteria.Padding = new System.Windows.Forms.Padding(4);
      this.gbFindCriteria.Size = new System.Drawing.Size(503, 166);
      this.gbFindCriteria.TabIndex = 0;
      this.gbFindCriteria.TabStop = false;
      this.gbFindCriteria.Text = "Search Criteria";
      // 
      // cbMatchNameExactly
      // 
      this.cbMatchNameExactly.AutoSize = true;
      this.cbMatchNameExactly.Location = new System.Drawing.Point(372, 23);
      this.cbMatchNameExactly.Margin = new System.Windows.Forms.Padding(4);
      this.cbMatchNameExactly.Name = "cbMatchNameExactly";
      this.cbMatchNameExactly.Size = new System.Drawing.Size(115, 21);
      this.cbMatchNameExactly.TabIndex = 2;
      this.cbMatchNameExactly.Text = "Match exactly";
      this.cbMatchNameExactly.UseVisualStyleBackColor = true;
      // 
      // cbAttribute
      // 
      this.cbAttribute.AutoSize = true;
      this.cbAttribute.Location = new System.Drawing.Point(8, 127);
      this.cbAttribute.Margin = new System.Windows.Forms.Padding(4);
      this.cbAttribute.Name = "cbAttribute";
      this.cbAttribute.Size = new System.Drawing.Size(87, 21);
      this.cbAttribute.TabIndex = 8;
      this.cbAttribute.Text = "Attribute:";
      this.cbAttribute.UseVisualStyleBackColor = true;
      // 
      // cbType
      // 
      this.cbType.AutoSize = true;
      this.cbType.Location = new System.Drawing.Point(7, 92);
      this.cbType.Margin = new System.Windows.Forms.Padding(4);
      this.cbType.Name = "cbType";
      this.cbType.Size = new System.Drawing.Size(66, 21);
      this.cbType.TabIndex = 6;
      this.cbType.Text = "Type:";
      this.cbType.UseVisualStyleBackColor = true;
      // 
      // cbLength
      // 
      this.cbLength.AutoSize = true;
      this.cbLength.Location = new System.Drawing.Point(7, 58);
      this.cbLength.Margin = new System.Windows.Forms.Padding(4);
      this.cbLength.Name = "cbLength";
      this.cbLength.Size = new System.Drawing.Size(114, 21);
      this.cbLength.TabIndex = 3;
      this.cbLength.Text = "Length (bits):";
      this.cbLength.UseVisualStyleBackColor = true;
      // 
      // cbName
      // 
      this.cbName.AutoSize = true;
      this.cbName.Checked = true;
      this.cbName.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbName.Location = new System.Drawing.Point(8, 23);
      this.cbName.Margin = new System.Windows.Forms.Padding(4);
      this.cbName.Name = "cbName";
      this.cbName.Size = new System.Drawing.Size(71, 21);
      this.cbName.TabIndex = 0;
      this.cbName.Text = "Name:";
      this.cbName.UseVisualStyleBackColor = true;
      // 
      // cmbAttribute
      // 
      this.cmbAttribute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbAttribute.FormattingEnabled = true;
      this.cmbAttribute.Location = new System.Drawing.Point(123, 124);
      this.cmbAttribute.Margin = new System.Windows.Forms.Padding(4);
      this.cmbAttribute.Name = "cmbAttribute";
      this.cmbAttribute.Size = new System.Drawing.Size(225, 24);
      this.cmbAttribute.TabIndex = 9;
      // 
      // cmbName
      // 
      this.cmbName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.cmbName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.cmbName.FormattingEnabled = true;
      this.cmbName.Location = new System.Drawing.Point(123, 21);
      this.cmbName.Margin = new System.Windows.Forms.Padding(4);
      this.cmbName.Name = "cmbName";
      this.cmbName.Size = new System.Drawing.Size(225, 24);
      this.cmbName.TabIndex = 1;
      // 
      // nudLenStart
      // 
      this.nudLenStart.Location = new System.Drawing.Point(124, 55);
      this.nudLenStart.Margin = new System.Windows.Forms.Padding(4);
      this.nudLenStart.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
      this.nudLenStart.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudLenStart.Name = "nudLenStart";
      this.nudLenStart.Size = new System.Drawing.Size(89, 22);
      this.nudLenStart.TabIndex = 4;
      this.nudLenStart.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // labLenTo
      // 
      this.labLenTo.AutoSize = true;
      this.labLenTo.Location = new System.Drawing.Point(232, 59);
      this.labLenTo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.labLenTo.Name = "labLenTo";
      this.labLenTo.Size = new System.Drawing.Size(24, 17);
      this.labLenTo.TabIndex = 4;
      this.labLenTo.Text = "to:";
      // 
      // gbFound
      // 
      this.gbFound.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.gbFound.Controls.Add(this.legend);
      this.gbFound.Location = new System.Drawing.Point(9, 176);
      this.gbFound.Margin = new System.Windows.Forms.Padding(4);
      this.gbFound.Name = "gbFound";
      this.gbFound.Padding = new System.Windows.Forms.Padding(4);
      this.gbFound.Size = new System.Drawing.Size(685, 295);
      this.gbFound.TabIndex = 2;
      this.gbFound.TabStop = false;
      this.gbFound.Text = "155 signals found:";
      // 
      // legend
      // 
      this.legend.AllowOnSignalChanged = true;
      this.legend.ColorAllLine = false;
      this.legend.Dock = System.Windows.Forms.DockStyle.Fill;
      this.legend.Group = LIN_v5_0.CySignalLegend.CySignalsGroups.LOCATION;
      this.legend.Location = new System.Drawing.Point(4, 19);
      this.legend.Margin = new System.Windows.Forms.Padding(5);
      this.legend.Name = "legend";
      this.legend.Size = new System.Drawing.Size(677, 272);
      this.legend.TabIndex = 0;
      // 
      // butFind
      // 
      this.butFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.butFind.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.butFind.Location = new System.Drawing.Point(540, 482);
      this.butFind.Margin = new System.Windows.Forms.Padding(4);
      this.butFind.Name = "butFind";
      this.butFind.Size = new System.Drawing.Size(73, 28);
      this.butFind.TabIndex = 3;
      this.butFind.Text = "Find";
      this.butFind.UseVisualStyleBackColor = true;
      // 
      // gbSearchIn
      // 
      this.gbSearchIn.Controls.Add(this.cbFindInPocket);
      this.gbSearchIn.Controls.Add(this.cbFindInFrames);
      this.gbSearchIn.Location = new System.Drawing.Point(520, 5);
      this.gbSearchIn.Margin = new System.Windows.Forms.Padding(4);
      this.gbSearchIn.Name = "gbSearchIn";
      this.gbSearchIn.Padding = new System.Windows.Forms.Padding(4);
      this.gbSearchIn.Size = new System.Drawing.Size(171, 166);
      this.gbSearchIn.TabIndex = 1;
      this.gbSearchIn.TabStop = false;
      this.gbSearchIn.Text = "Search In:";
      // 
      // cbFindInPocket
      // 
      this.cbFindInPocket.AutoSize = true;
      this.cbFindInPocket.Checked = true;
      this.cbFindInPocket.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbFindInPocket.Location = new System.Drawing.Point(8, 52);
      this.cbFindInPocket.Margin = new System.Windows.Forms.Padding(4);
      this.cbFindInPocket.Name = "cbFindInPocket";
      this.cbFindInPocket.Size = new System.Drawing.Size(138, 21);
      this.cbFindInPocket.TabIndex = 1;
      this.cbFindInPocket.Text = "Unplaced signals";
      this.cbFindInPocket.UseVisualStyleBackColor = true;
      // 
      // cbFindInFrames
      // 
      this.cbFindInFrames.AutoSize = true;
      this.cbFindInFrames.Checked = true;
      this.cbFindInFrames.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbFindInFrames.Location = new System.Drawing.Point(8, 23);
      this.cbFindInFrames.Margin = new System.Windows.Forms.Padding(4);
      this.cbFindInFrames.Name = "cbFindInFrames";
      this.cbFindInFrames.Size = new System.Drawing.Size(107, 21);
      this.cbFindInFrames.TabIndex = 0;
      this.cbFindInFrames.Text = "Data frames";
      this.cbFindInFrames.UseVisualStyleBackColor = true;
      // 
      // butCancel
      // 
      this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.butCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.butCancel.Location = new System.Drawing.Point(621, 482);
      this.butCancel.Margin = new System.Windows.Forms.Padding(4);
      this.butCancel.Name = "butCancel";
      this.butCancel.Size = new System.Drawing.Size(73, 28);
      this.butCancel.TabIndex = 4;
      this.butCancel.Text = "Cancel";
      this.butCancel.UseVisualStyleBackColor = true;
      // 
      // labZero
      // 
      this.labZero.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.labZero.AutoSize = true;
      this.labZero.Location = new System.Drawing.Point(9, 489);
      this.labZero.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.labZero.Name = "labZero";
      this.labZero.Size = new System.Drawing.Size(104, 17);
      this.labZero.TabIndex = 5;
      this.labZero.Text = "0 signals found";
      // 
      // butHighlight
      // 
      this.butHighlight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.butHighlight.Location = new System.Drawing.Point(161, 482);
      this.butHighlight.Margin = new System.Windows.Forms.Padding(4);
      this.butHighlight.Name = "butHighlight";
      this.butHighlight.Size = new System.Drawing.Size(171, 28);
      this.butHighlight.TabIndex = 6;
      this.butHighlight.Text = "Highlight signal";
      this.butHighlight.UseVisualStyleBackColor = true;
      // 
      // butProperties
      // 
      this.butProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.butProperties.Image = ((System.Drawing.Image)(resources.GetObject("butProperties.Image")));
      this.butProperties.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.butProperties.Location = new System.Drawing.Point(340, 482);
      this.butProperties.Margin = new System.Windows.Forms.Padding(4);
      this.butProperties.Name = "butProperties";
      this.butProperties.Size = new System.Drawing.Size(171, 28);
      this.butProperties.TabIndex = 6;
      this.butProperties.Text = "Signal properties";
      this.butProperties.UseVisualStyleBackColor = true;
      // 
      // CyFindSignalsForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(716, 523);
      this.Controls.Add(this.butProperties);
      this.Controls.Add(this.butHighlight);
      this.Controls.Add(this.labZero);
      this.Controls.Add(this.gbSearchIn);
      this.Controls.Add(this.gbFindCriteria);
      this.Controls.Add(this.butCancel);
      this.Controls.Add(this.butFind);
      this.Controls.Add(this.gbFound);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(4);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(721, 260);
      this.Name = "CyFindSignalsForm";
      this.Padding = new System.Windows.Forms.Padding(7, 2, 7, 2);
      this.ShowInTaskbar = false;
      this.Text = "Find Signals";
      ((System.ComponentModel.ISupportInitialize)(this.nudLenEnd)).EndInit();
      this.gbFindCriteria.ResumeLayout(false);
      this.gbFindCriteria.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudLenStart)).EndInit();
      this.gbFound.ResumeLayout(false);
      this.gbSearchIn.ResumeLayout(false);
      this.gbSearchIn.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }

}
