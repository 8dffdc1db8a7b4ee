/*
 * Edits the ILO settings of a P35 clock model. Three checkboxes enable the 1, 33 and 100 kHz
 * outputs, and a combo box picks which enabled output is routed. PutModelDataInEditor rebuilds the
 * combo and checkboxes from the model, and PutEditorDataInModel sends the checkbox states and
 * routed oscillator back through ConfigureILO. Each checkbox or combo change goes through
 * DataChanged, which rebuilds the combo from the current state and raises the editor-changed
 * event. Mouse tracking shows the tooltips of disabled children.
 */
#region Using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks;

#endregion

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    internal class CyIloControl : CyClkSourceControl<CyP35ClockModel>
    {
        #region Constructors

        /// <summary>
        /// The 1 kHz checkbox is disabled so the user can't clear it.
        /// </summary>
        public CyIloControl()
        {
            // register for change notification
            InitializeComponent();
            m_chk1k.CheckedChanged += new EventHandler(DataChanged);
            m_chk33k.CheckedChanged += new EventHandler(DataChanged);
            m_chk100k.CheckedChanged += new EventHandler(DataChanged);
            m_cboOutputClock.SelectedIndexChanged += new EventHandler(DataChanged);
            MouseMove += new MouseEventHandler(MouseMoved);

            // attach tooltips to disabled controlls so user can understand why they are disabled
            m_chk1k.Enabled = false;
            // This tip only appears while the 33 kHz box is disabled, which UpdateComboBox does
            // whenever 100 kHz is off.
            m_toolTips.SetToolTip(m_chk1k, "1 kHz always enabled to support lower power modes");
            m_toolTips.SetToolTip(m_chk33k, "100 kHz must be enabled to use 33 kHz");
        }

        private void PreformDispose()
        {
            m_chk1k.CheckedChanged -= new EventHandler(DataChanged);
            m_chk33k.CheckedChanged -= new EventHandler(DataChanged);
            m_chk100k.CheckedChanged -= new EventHandler(DataChanged);
            m_cboOutputClock.SelectedIndexChanged -= new EventHandler(DataChanged);
            MouseMove -= new MouseEventHandler(MouseMoved);
        }

        #endregion

        #region Overridden Propties

        public override string SignalId
        {
            get { return "315365C3-2E3E-4f04-84A2-BB564A173261"; }
        }

        public override string SignalName
        {
            get
            {
                if (Model == null || !Model.IsKnownClockID(SignalId))
                {
                    return "?ILO?";
                }

                return Model.GetClockDisplayName(SignalId);
            }
        }

        public override bool Disablable
        {
            get { return true; }
        }
        
        public override Color EnabledColor
        {
            get { return Color.FromArgb(157, 204, 88); }
        }

        protected override void PutEditorDataInModel()
        {
            CyILOOscillator osc = SelectedOscillator;
            // SelectedOscillator is read first, so an empty combo selection is saved as 1 kHz.
            Model.ConfigureILO(ClockEnabled, osc, m_chk1k.Checked, m_chk33k.Checked, m_chk100k.Checked);
            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            UpdateComboBox(Model.ILO_Oscillator, Model.ILO_1kHzEnabled, Model.ILO_33kHzEnabled, Model.ILO_100kHzEnabled);
            base.PutModelDataInEditor();
        }

        #endregion

        #region Helpers

        // keep this private handle "changed" events due to load, etc. so they don't get to the 
        // dataChanged notification chaing
        private Boolean m_loading = false;

        /// <summary>
        /// Rebuilds the route list in the order 1 kHz, 100 kHz, 33 kHz, adding only enabled outputs
        /// and selecting the one equal to oscillator. Setting Checked, clearing Items and setting
        /// SelectedItem can fire DataChanged, which calls back into this method, and m_loading
        /// makes those nested calls return at once. Checkboxes are only ever set to true here.
        /// Example: with 100 kHz routed, unchecking 100 kHz leaves only the 1 kHz item with no
        /// selection.
        /// </summary>
        private void UpdateComboBox(CyILOOscillator oscillator, Boolean enable1k, Boolean enable33k, Boolean enable100k)
        {
            if (!m_loading)
            {
                m_loading = true;


                m_cboOutputClock.Items.Clear();

                // 1kHz is always enabled
                if (enable1k)
                {
                    m_chk1k.Checked = true;
                    AddItem(CyILOOscillator.ILO_1kHz, "1 kHz", oscillator == CyILOOscillator.ILO_1kHz);
                }

                // in order to enable 33 Khz we need to first have 
                // 100 kHz selected. So, check 33 only if we have 100kHz
                m_chk33k.Enabled = enable100k;
                if (enable100k)
                {
                    m_chk100k.Checked = true;
                    AddItem(CyILOOscillator.ILO_100kHz, "100 kHz", oscillator == CyILOOscillator.ILO_100kHz);

                    if (enable33k)
                    {
                        m_chk33k.Checked = true;
                        AddItem(CyILOOscillator.ILO_33kHz, "33 kHz", oscillator == CyILOOscillator.ILO_33kHz);
                    }
                }

                m_loading = false;
            }
        }

        /// <summary>
        /// When selected is true, the entry just appended as the last item becomes the combo's
        /// selection.
        /// </summary>
        private void AddItem(CyILOOscillator item, String name, Boolean selected)
        {
            m_cboOutputClock.Items.Add(new CyComboItem<CyILOOscillator>(item, name));
            if (selected)
            {
                m_cboOutputClock.SelectedItem = m_cboOutputClock.Items[m_cboOutputClock.Items.Count - 1];
            }
        }

        private void DataChanged(object sender, EventArgs e)
        {
            // get the options from the current state of the designer
            CyILOOscillator osc = SelectedOscillator;

            // update the state of the other controlls
            UpdateComboBox(osc, m_chk1k.Checked, m_chk33k.Checked, m_chk100k.Checked);
            OnEditorDataChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Disabled children don't receive mouse events, so the control tracks the pointer itself.
        /// It shows a disabled child's tip at that child's centre, and hides it once the pointer is
        /// over no child.
        /// </summary>
        private void MouseMoved(Object sender, MouseEventArgs e)
		{
			Control control = GetChildAtPoint(e.Location);
            if (control != null)
            {
                if (control != m_currentToolTipControl && !control.Enabled)
                {
                    String toolTip = m_toolTips.GetToolTip(control);
                    m_toolTips.Show(toolTip, control, control.Width / 2, control.Height / 2);
                    m_currentToolTipControl = control;
                }
            }
            else
            {
                if (m_currentToolTipControl != null)
                {
                    m_toolTips.Hide(m_currentToolTipControl);
                }
                m_currentToolTipControl = null;
            }
		}

        private ToolTip m_toolTips = new ToolTip();
        /// <summary>
        /// Remembers whose tip is showing, so it isn't re-shown on every move over the same child.
        /// </summary>
        private Control m_currentToolTipControl;

        #endregion

        protected override String DisabledText
        {
            get { return cyp3fit.SysClkEditorILODisabedText; }
        }

        /// <summary>
        /// Returns the selected combo item's oscillator, or 1 kHz when nothing is selected, such as
        /// right after the combo is cleared.
        /// </summary>
        private CyILOOscillator SelectedOscillator
		{
			get
			{
				CyComboItem<CyILOOscillator> comboItem;
                comboItem = (CyComboItem<CyILOOscillator>)m_cboOutputClock.SelectedItem;
                if (comboItem == null)
                {
                    return CyILOOscillator.ILO_1kHz; 		//Arbitrary choice, just so we have something.
                }
				return comboItem.Item;
			}
		}

        #region Dispose

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// PreformDispose detaches the five handlers added in the constructor.
			if( disposing )
			{
                PreformDispose();
			}
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox m_cboOutputClock;
        private System.Windows.Forms.Label m_lblOutputClock;
        private System.Windows.Forms.CheckBox m_chk100k;
        private System.Windows.Forms.CheckBox m_chk33k;
        private System.Windows.Forms.CheckBox m_chk1k;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblOutputClock = new System.Windows.Forms.Label();
            this.m_cboOutputClock = new System.Windows.Forms.ComboBox();
            this.m_chk100k = new System.Windows.Forms.CheckBox();
            this.m_chk33k = new System.Windows.Forms.CheckBox();
            this.m_chk1k = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_lblOutputClock
            // 
            this.m_lblOutputClock.AutoSize = true;
            this.m_lblOutputClock.BackColor = System.Drawing.Color.Transparent;
            this.m_lblOutputClock.ForeColor = System.Drawing.Color.Black;
            this.m_lblOutputClock.Location = new System.Drawing.Point(3, 112);
            this.m_lblOutputClock.Name = "m_lblOutputClock";
            this.m_lblOutputClock.Size = new System.Drawing.Size(39, 13);
            this.m_lblOutputClock.TabIndex = 18;
            this.m_lblOutputClock.Text = "Route:";
            // 
            // m_cboOutputClock
            // 
            this.m_cboOutputClock.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cboOutputClock.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboOutputClock.FormattingEnabled = true;
            this.m_cboOutputClock.Location = new System.Drawing.Point(55, 108);
            this.m_cboOutputClock.Name = "m_cboOutputClock";
            this.m_cboOutputClock.Size = new System.Drawing.Size(65, 21);
            this.m_cboOutputClock.TabIndex = 17;
            // 
            // m_chk100k
            // 
            this.m_chk100k.AutoSize = true;
            this.m_chk100k.BackColor = System.Drawing.Color.Transparent;
            this.m_chk100k.ForeColor = System.Drawing.Color.Black;
            this.m_chk100k.Location = new System.Drawing.Point(9, 82);
            this.m_chk100k.Name = "m_chk100k";
            this.m_chk100k.Size = new System.Drawing.Size(66, 17);
            this.m_chk100k.TabIndex = 21;
            this.m_chk100k.Text = "100 kHz";
            this.m_chk100k.UseVisualStyleBackColor = true;
            // 
            // m_chk33k
            // 
            this.m_chk33k.AutoSize = true;
            this.m_chk33k.BackColor = System.Drawing.Color.Transparent;
            this.m_chk33k.ForeColor = System.Drawing.Color.Black;
            this.m_chk33k.Location = new System.Drawing.Point(9, 60);
            this.m_chk33k.Name = "m_chk33k";
            this.m_chk33k.Size = new System.Drawing.Size(60, 17);
            this.m_chk33k.TabIndex = 20;
            this.m_chk33k.Text = "33 kHz";
            this.m_chk33k.UseVisualStyleBackColor = true;
            // 
            // m_chk1k
            // 
            this.m_chk1k.AutoSize = true;
            this.m_chk1k.BackColor = System.Drawing.Color.Transparent;
            this.m_chk1k.ForeColor = System.Drawing.Color.Black;
            this.m_chk1k.Location = new System.Drawing.Point(9, 38);
            this.m_chk1k.Name = "m_chk1k";
            this.m_chk1k.Size = new System.Drawing.Size(54, 17);
            this.m_chk1k.TabIndex = 19;
            this.m_chk1k.Text = "1 kHz";
            this.m_chk1k.UseVisualStyleBackColor = true;
            // 
            // CyIloControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_chk100k);
            this.Controls.Add(this.m_chk33k);
            this.Controls.Add(this.m_chk1k);
            this.Controls.Add(this.m_lblOutputClock);
            this.Controls.Add(this.m_cboOutputClock);
            this.MaximumSize = new System.Drawing.Size(130, 140);
            this.MinimumSize = new System.Drawing.Size(130, 140);
            this.Name = "CyIloControl";
            this.Size = new System.Drawing.Size(130, 140);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
