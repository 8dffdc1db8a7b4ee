/*
 * Abstract WinForms dialog that edits a set of parameters: a desired frequency typed in MHz,
 * plus/minus accuracy, drive level, ESR, load capacitance and, optionally, shunt capacitance C0. A
 * subclass supplies IsValid. Its result is shown as an error icon next to the OK button. Callers
 * construct the dialog with flags and then call Init to load values. After that, every edit
 * re-runs Solve through the shared ValueChanged handler. The C0 controls exist only when the
 * ShowC0 flag is set, so every C0 access checks that flag first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
	internal abstract class CyHobtoSRSSECOConfigDialog : NorleNo.Common.Base.Controls.CyDialog
	{
		#region Fields

		/// <summary>
		/// Set once in the constructor and never changed, so the ShowC0 checks in the constructor,
		/// C0, HookupEvents and UnhookEvents always agree.
		/// </summary>
		private CyEcoDialogFlags m_flags;

		#endregion

		#region Constructors

		public CyHobtoSRSSECOConfigDialog(string clockName, CyEcoDialogFlags flags)
		{
			m_flags = flags;
			InitializeComponent();

			Text = string.Format("Configure {0}", clockName);

			// Blink style
			m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			m_errorProvider.SetIconAlignment(m_btnOK, ErrorIconAlignment.MiddleLeft);

			// Without ShowC0 the C0 label and numeric box are disposed and nulled. They are then
			// never touched, because each later use checks the same flag rather than testing for
			// null.
			if (!m_flags.HasFlag(CyEcoDialogFlags.ShowC0))
			{
				// Hide C0
				m_lblC0.Dispose();
				m_lblC0 = null;
				m_numC0.Dispose();
				m_numC0 = null;
			}

			HookupEvents();
		}

		private void PerformDispose()
		{
			UnhookEvents();
		}

		#endregion

		#region Properties

		public NorleNo.Common.Base.CyFrequency DesiredFreq
		{
			get
			{
				double freq;
				// Text that does not parse, including empty text, yields UndefinedFreq instead of
				// throwing. For example, "24" becomes 24 MHz.
				NorleNo.Common.Base.CyFrequency result = double.TryParse(m_txtDesiredFreq.Text, out freq) ? new NorleNo.Common.Base.CyFrequency(freq, NorleNo.Common.Base.CyFrequency.BaseUnits.MHz) : NorleNo.Common.Base.CyFrequency.UndefinedFreq;
				return result;
			}

			private set
			{
				m_txtDesiredFreq.Text = value.GetFrequencyIn(NorleNo.Common.Base.CyFrequency.BaseUnits.MHz).ToString();
			}
		}

		public FitLib.DesignWideResources.Clocks.CyAccuracyData AccuracyData
		{
			get
			{
				return m_accuracyControl.Data;
			}
			set
			{
				// The three parts are copied onto the control one by one, while the getter returns
				// the control's own Data.
				m_accuracyControl.PlusAccuracyAsPercent = value.PlusAccuracyPercent;
				m_accuracyControl.MinusAccuracyAsPercent = value.MinusAccuracyPercent;
				m_accuracyControl.AccuracyUnit = value.DisplayUnit;
			}
		}

		public int DriveLevel
		{
			get
			{
				// The cast truncates the decimal toward zero; for example, 12.7 becomes 12.
				return (int)m_numDriveLevel.Value;
			}
			set
			{
				m_numDriveLevel.Value = (decimal)value;
			}
		}

		public int ESR
		{
			get
			{
				return (int)m_numESR.Value;
			}
			set
			{
				m_numESR.Value = (decimal)value;
			}
		}

		public int CLoad
		{
			get
			{
				return (int)m_numCLoad.Value;
			}
			set
			{
				m_numCLoad.Value = (decimal)value;
			}
		}

		public int C0
		{
			get
			{
				// When C0 is hidden, the getter reports 0 and the setter ignores the value.
				return m_flags.HasFlag(CyEcoDialogFlags.ShowC0) ? (int)m_numC0.Value : 0;
			}
			set
			{
				if (m_flags.HasFlag(CyEcoDialogFlags.ShowC0))
				{
					m_numC0.Value = (decimal)value;
				}		
			}
		}

		#endregion

		#region Methods

		public void Init(NorleNo.Common.Base.CyFrequency desiredFreq, FitLib.DesignWideResources.Clocks.CyAccuracyData accuracy, int driveLevel, int esr, int cLoad, int c0 = 0)
		{
			// Handlers are removed while the fields are filled so that each assignment does not
			// trigger Solve on half-loaded values. Solve then runs once, after everything is
			// loaded.
			UnhookEvents();

			DesiredFreq = desiredFreq;
			AccuracyData = accuracy;
			DriveLevel = driveLevel;
			ESR = esr;
			CLoad = cLoad;
			C0 = c0;

			HookupEvents();

			Solve();
		}

		private void Solve()
		{
			NorleNo.Common.Base.CyErr error = IsValid();
			// Passing null clears the error icon, so a valid state leaves nothing shown beside OK.
			m_errorProvider.SetError(m_btnOK, error.IsOk ? null : error.Message);
		}

		private void HookupEvents()
		{
			m_numCLoad.ValueChanged += ValueChanged;
			// HookupEvents and UnhookEvents must list the same events. The constructor hooks once,
			// Init unhooks and rehooks, and Dispose unhooks.
			if (m_flags.HasFlag(CyEcoDialogFlags.ShowC0))
			{
				m_numC0.ValueChanged += ValueChanged;
			}
			m_numESR.ValueChanged += ValueChanged;
			m_numDriveLevel.ValueChanged += ValueChanged;
			m_txtDesiredFreq.TextChanged += ValueChanged;
			m_accuracyControl.AccuracyChanged += ValueChanged;
		}

		private void UnhookEvents()
		{
			m_numCLoad.ValueChanged -= ValueChanged;
			if (m_flags.HasFlag(CyEcoDialogFlags.ShowC0))
			{
				m_numC0.ValueChanged -= ValueChanged;
			}
			m_numESR.ValueChanged -= ValueChanged;
			m_numDriveLevel.ValueChanged -= ValueChanged;
			m_txtDesiredFreq.TextChanged -= ValueChanged;
			m_accuracyControl.AccuracyChanged -= ValueChanged;
		}

		#endregion

		#region Event Handlers

		private void ValueChanged(object sender, EventArgs e)
		{
			Solve();
		}

		#endregion

		#region Abstract methods

		protected abstract NorleNo.Common.Base.CyErr IsValid();

		#endregion

		#region Designer

		private IContainer components;
		private NorleNo.Common.Base.Controls.CyOkButton m_btnOK;
		private NorleNo.Common.Base.Controls.CyCancelButton m_btnCancel;
		private ErrorProvider m_errorProvider;
		private Label m_lblDesiredFreq;
		private Label m_lblDriveLevel;
		private TableLayoutPanel tableLayoutPanel1;
		private NorleNo.Common.Base.Controls.CyNumericUpDown m_numCLoad;
		private NorleNo.Common.Base.Controls.CyNumericUpDown m_numC0;
		private NorleNo.Common.Base.Controls.CyNumericUpDown m_numESR;
		private TextBox m_txtDesiredFreq;
		private NorleNo.Common.Base.Controls.CyNumericUpDown m_numDriveLevel;
		private Label m_lblESR;
		private Label m_lblCLoad;
		private Label m_lblC0;
		private FitLib.DesignWideResources.Clocks.CyAccuracyControl m_accuracyControl;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Handlers are detached before the components container is disposed.
				PerformDispose();
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: C0 sits in row 4 of the table, which positions it, hence no Location.
		/// Load capacitance allows 0 to 100000, while ESR and drive level allow 0 to 1000.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			m_btnOK = new NorleNo.Common.Base.Controls.CyOkButton();
			m_btnCancel = new NorleNo.Common.Base.Controls.CyCancelButton();
			m_errorProvider = new ErrorProvider(components);
			m_lblDriveLevel = new Label();
			m_lblDesiredFreq = new Label();
			m_numCLoad = new NorleNo.Common.Base.Controls.CyNumericUpDown();
			m_numC0 = new NorleNo.Common.Base.Controls.CyNumericUpDown();
			m_numESR = new NorleNo.Common.Base.Controls.CyNumericUpDown();
			tableLayoutPanel1 = new TableLayoutPanel();
			m_txtDesiredFreq = new TextBox();
			m_numDriveLevel = new NorleNo.Common.Base.Controls.CyNumericUpDown();
			m_lblESR = new Label();
			m_lblCLoad = new Label();
			m_lblC0 = new Label();
			m_accuracyControl = new FitLib.DesignWideResources.Clocks.CyAccuracyControl();
			((ISupportInitialize)m_errorProvider).BeginInit();
			((ISupportInitialize)m_numCLoad).BeginInit();
			((ISupportInitialize)m_numC0).BeginInit();
			((ISupportInitialize)m_numESR).BeginInit();
			tableLayoutPanel1.SuspendLayout();
			((ISupportInitialize)m_numDriveLevel).BeginInit();
			SuspendLayout();
			// 
			// m_btnOK
			// 
			m_btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_btnOK.AutoSize = true;
			m_btnOK.DialogResult = DialogResult.OK;
			m_btnOK.FlatStyle = FlatStyle.System;
			m_btnOK.Location = new Point(136, 190);
			m_btnOK.Name = "m_btnOK";
			m_btnOK.Size = new Size(100, 28);
			m_btnOK.TabIndex = 10;
			m_btnOK.Text = "OK";
			m_btnOK.UseVisualStyleBackColor = true;
			// 
			// m_btnCancel
			// 
			m_btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_btnCancel.AutoSize = true;
			m_btnCancel.CausesValidation = false;
			m_btnCancel.DialogResult = DialogResult.Cancel;
			m_btnCancel.FlatStyle = FlatStyle.System;
			m_btnCancel.Location = new Point(242, 190);
			m_btnCancel.Name = "m_btnCancel";
			m_btnCancel.Size = new Size(100, 28);
			m_btnCancel.TabIndex = 11;
			m_btnCancel.Text = "Cancel";
			m_btnCancel.UseVisualStyleBackColor = true;
			// 
			// m_errorProvider
			// 
			m_errorProvider.ContainerControl = this;
			// 
			// m_lblDriveLevel
			// 
			m_lblDriveLevel.Anchor = AnchorStyles.Left;
			m_lblDriveLevel.AutoSize = true;
			m_lblDriveLevel.Location = new Point(3, 33);
			m_lblDriveLevel.Name = "m_lblDriveLevel";
			m_lblDriveLevel.Size = new Size(113, 17);
			m_lblDriveLevel.TabIndex = 3;
			m_lblDriveLevel.Text = "Drive level (μW):";
			// 
			// m_lblDesiredFreq
			// 
			m_lblDesiredFreq.Anchor = AnchorStyles.Left;
			m_lblDesiredFreq.AutoSize = true;
			m_lblDesiredFreq.Location = new Point(3, 5);
			m_lblDesiredFreq.Name = "m_lblDesiredFreq";
			m_lblDesiredFreq.Size = new Size(132, 17);
			m_lblDesiredFreq.TabIndex = 1;
			m_lblDesiredFreq.Text = "Desired freq (MHz):";
			// 
			// m_numCLoad
			// 
			m_numCLoad.Location = new Point(239, 87);
			m_numCLoad.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			m_numCLoad.Name = "m_numCLoad";
			m_numCLoad.Size = new Size(88, 22);
			m_numCLoad.TabIndex = 8;
			m_numCLoad.UserMaximum = new decimal(new int[] { 100000, 0, 0, 0 });
			m_numCLoad.UserMinimum = new decimal(new int[] { 0, 0, 0, 0 });
			// 
			// m_numC0
			// 
			m_numC0.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			m_numC0.Name = "m_numC0";
			m_numC0.Size = new Size(88, 22);
			m_numC0.TabIndex = 10;
			m_numC0.UserMaximum = new decimal(new int[] { 100000, 0, 0, 0 });
			m_numC0.UserMinimum = new decimal(new int[] { 0, 0, 0, 0 });
			// 
			// m_numESR
			// 
			m_numESR.Location = new Point(239, 59);
			m_numESR.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			m_numESR.Name = "m_numESR";
			m_numESR.Size = new Size(88, 22);
			m_numESR.TabIndex = 6;
			m_numESR.UserMaximum = new decimal(new int[] { 1000, 0, 0, 0 });
			m_numESR.UserMinimum = new decimal(new int[] { 0, 0, 0, 0 });
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanel1.ColumnCount = 2;
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 236F));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 97F));
			tableLayoutPanel1.Controls.Add(m_numCLoad, 1, 3);
			tableLayoutPanel1.Controls.Add(m_numC0, 1, 4);
			tableLayoutPanel1.Controls.Add(m_lblDesiredFreq, 0, 0);
			tableLayoutPanel1.Controls.Add(m_txtDesiredFreq, 1, 0);
			tableLayoutPanel1.Controls.Add(m_numDriveLevel, 1, 1);
			tableLayoutPanel1.Controls.Add(m_numESR, 1, 2);
			tableLayoutPanel1.Controls.Add(m_lblDriveLevel, 0, 1);
			tableLayoutPanel1.Controls.Add(m_lblESR, 0, 2);
			tableLayoutPanel1.Controls.Add(m_lblCLoad, 0, 3);
			tableLayoutPanel1.Controls.Add(m_lblC0, 0, 4);
			tableLayoutPanel1.Controls.Add(m_accuracyControl, 0, 5);
			tableLayoutPanel1.Location = new Point(9, 9);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 6;
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			tableLayoutPanel1.Size = new Size(333, 175);
			tableLayoutPanel1.TabIndex = 0;
			// 
			// m_txtDesiredFreq
			// 
			m_txtDesiredFreq.Location = new Point(239, 3);
			m_txtDesiredFreq.Name = "m_txtDesiredFreq";
			m_txtDesiredFreq.Size = new Size(88, 22);
			m_txtDesiredFreq.TabIndex = 2;
			// 
			// m_numDriveLevel
			// 
			m_numDriveLevel.Location = new Point(239, 31);
			m_numDriveLevel.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			m_numDriveLevel.Name = "m_numDriveLevel";
			m_numDriveLevel.Size = new Size(88, 22);
			m_numDriveLevel.TabIndex = 4;
			m_numDriveLevel.UserMaximum = new decimal(new int[] { 1000, 0, 0, 0 });
			m_numDriveLevel.UserMinimum = new decimal(new int[] { 0, 0, 0, 0 });
			// 
			// m_lblESR
			// 
			m_lblESR.Anchor = AnchorStyles.Left;
			m_lblESR.AutoSize = true;
			m_lblESR.Location = new Point(3, 61);
			m_lblESR.Name = "m_lblESR";
			m_lblESR.Size = new Size(230, 17);
			m_lblESR.TabIndex = 5;
			m_lblESR.Text = "Equivalent series resistance (ohm):";
			// 
			// m_lblCLoad
			// 
			m_lblCLoad.Anchor = AnchorStyles.Left;
			m_lblCLoad.AutoSize = true;
			m_lblCLoad.Location = new Point(3, 89);
			m_lblCLoad.Name = "m_lblCLoad";
			m_lblCLoad.Size = new Size(200, 17);
			m_lblCLoad.TabIndex = 7;
			m_lblCLoad.Text = "Parallel load capacitance (pF):";
			// 
			// m_lblC0
			// 
			m_lblC0.Anchor = AnchorStyles.Left;
			m_lblC0.AutoSize = true;
			m_lblC0.Name = "m_lblC0";
			m_lblC0.Size = new Size(200, 17);
			m_lblC0.TabIndex = 9;
			m_lblC0.Text = "Shunt capacitance (pF):";
			// 
			// m_accuracyControl
			// 
			m_accuracyControl.AccuracyUnit = FitLib.DesignWideResources.Clocks.CyUnit.PPM;
			tableLayoutPanel1.SetColumnSpan(m_accuracyControl, 2);
			m_accuracyControl.ConvertValueOnUnitChange = true;
			m_accuracyControl.GroupBoxText = "Accuracy";
			m_accuracyControl.Location = new Point(3, 115);
			m_accuracyControl.MinusAccuracyAsPercent = 0D;
			m_accuracyControl.Name = "m_accuracyControl";
			m_accuracyControl.PlusAccuracyAsPercent = 0D;
			m_accuracyControl.Size = new Size(179, 53);
			m_accuracyControl.TabIndex = 11;
			m_accuracyControl.UseSingleValueForPlusMinusPPM = true;
			// 
			// CyHobtoSRSSECOConfigDialog
			// 
			AutoScaleDimensions = new SizeF(8F, 16F);
			AutoScaleMode = AutoScaleMode.Font;
			AutoScroll = true;
			ClientSize = new Size(354, 230);
			Controls.Add(tableLayoutPanel1);
			Controls.Add(m_btnCancel);
			Controls.Add(m_btnOK);
			MinimumSize = new Size(372, 275);
			Name = "CyECOConfigDialog";
			Text = "Configure ECO";
			((ISupportInitialize)m_errorProvider).EndInit();
			((ISupportInitialize)m_numCLoad).EndInit();
			((ISupportInitialize)m_numC0).EndInit();
			((ISupportInitialize)m_numESR).EndInit();
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			((ISupportInitialize)m_numDriveLevel).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
