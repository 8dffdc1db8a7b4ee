/*
 * A WinForms tab that shows and edits the terminal, output-source, interrupt and DMA settings held
 * in m_parameters. The constructor builds the controls, wires the terminal checkboxes, then calls
 * UpdateFormFromParams to copy stored values into the controls. Event handlers write user choices
 * back: the interrupt checkboxes and the DMA radio buttons are packed into bitmasks, and the
 * output-source buttons into enum values. After any interrupt or DMA change, UpdateVisibility
 * stops semaphore 0 or 1 from being picked as both an interrupt source and a DMA request source.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DFB_v1_30
{
    public class CyGeneralTab : CyEditingWrapperControl
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox outputTerminalsGB;
        private System.Windows.Forms.CheckBox ShowOut2;
        private System.Windows.Forms.CheckBox ShowOut1;
        private System.Windows.Forms.CheckBox ShowIn2;
        private System.Windows.Forms.CheckBox ShowIn1;
        private System.Windows.Forms.GroupBox dmaGB;
        private System.Windows.Forms.RadioButton dmar1Sem1RB;
        private System.Windows.Forms.RadioButton dmar1Sem0RB;
        private System.Windows.Forms.RadioButton dmar1HoldRB;
        private System.Windows.Forms.RadioButton dmar2Sem1RB;
        private System.Windows.Forms.RadioButton dmar2Sem0RB;
        private System.Windows.Forms.RadioButton dmar2HoldRB;
        private System.Windows.Forms.GroupBox interruptGB;
        private System.Windows.Forms.CheckBox intSem1CB;
        private System.Windows.Forms.CheckBox intSem0CB;
        private System.Windows.Forms.CheckBox intSem2CB;
        private System.Windows.Forms.CheckBox intRegBCB;
        private System.Windows.Forms.CheckBox intRegACB;
        private System.Windows.Forms.RadioButton dmar2NoneRB;
        private System.Windows.Forms.RadioButton dmar1NoneRB;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbO2DPEQ;
        private System.Windows.Forms.RadioButton rbO2DPTHRESH;
        private System.Windows.Forms.RadioButton rbO2DPSIGN;
        private System.Windows.Forms.RadioButton rbO2SEM2;
        private System.Windows.Forms.RadioButton rbO1DFB_INTR;
        private System.Windows.Forms.RadioButton rbO1SEM1;
        private System.Windows.Forms.RadioButton rbO1SEM0;
        private System.Windows.Forms.RadioButton rbO1DFB_RUN;
        private System.Windows.Forms.GroupBox gbOutput1Source;
        private System.Windows.Forms.GroupBox gbOutput2Source;

        /// <summary>
        /// Caption under which this control appears as a tab.
        /// </summary>
        public override string TabName { get { return "Terminals"; } }



        /// <summary>
        /// The order matters: m_parameters must be set before the handlers and UpdateFormFromParams
        /// read it, and the controls must exist before they are wired.
        /// </summary>
        public CyGeneralTab(CyParameters edit)
            : base()
        {
            m_parameters = edit;
            InitializeComponent();

            //set enable condition of the several controls
            this.gbOutput1Source.Enabled = false;
            // Both source groups start disabled because setting an unchecked ShowOut box to false
            // raises no CheckedChanged, so the handlers below would never disable them.
            this.gbOutput2Source.Enabled = false;

            // These checkbox handlers write back with no m_globalEditMode check, so they also run
            // when UpdateFormFromParams sets the boxes.
            this.ShowIn1.CheckedChanged += (sender, e) => { this.m_parameters.ShowIn1 = (sender as CheckBox).Checked; };
            this.ShowIn2.CheckedChanged += (sender, e) => { this.m_parameters.ShowIn2 = (sender as CheckBox).Checked; };

            // Besides storing the flag, an output terminal's source group is usable only while
            // that terminal is enabled.
            this.ShowOut1.CheckedChanged += (sender, e) => {
                this.m_parameters.ShowOut1 = (sender as CheckBox).Checked;
                this.gbOutput1Source.Enabled = (sender as CheckBox).Checked;
            };
            this.ShowOut2.CheckedChanged += (sender, e) => {
                this.m_parameters.ShowOut2 = (sender as CheckBox).Checked;
                this.gbOutput2Source.Enabled = (sender as CheckBox).Checked;
            };

            UpdateFormFromParams();
        }

        /// <summary>
        /// Pushes stored parameter values into the controls and then refreshes the enable rules; it
        /// does nothing when no parameters are attached.
        /// </summary>
        public void UpdateFormFromParams()
        {
            if (m_parameters == null)
                return;

            this.ShowIn1.Checked = m_parameters.ShowIn1;
            this.ShowIn2.Checked = m_parameters.ShowIn2;
            this.ShowOut1.Checked = m_parameters.ShowOut1;
            this.ShowOut2.Checked = m_parameters.ShowOut2;

            // Bit layout: 0x01 register A, 0x02 register B, 0x04 semaphore 0, 0x08 semaphore 1,
            // 0x10 semaphore 2. For example, 0x0C checks semaphore 0 and semaphore 1. Set bits
            // only check boxes; a clear bit leaves a box as it is.
            int InitInterruptMode = m_parameters.InitialInterruptMode;
            if ((InitInterruptMode & 0x10) != 0) intSem2CB.Checked = true;
            if ((InitInterruptMode & 0x08) != 0) intSem1CB.Checked = true;
            if ((InitInterruptMode & 0x04) != 0) intSem0CB.Checked = true;
            if ((InitInterruptMode & 0x02) != 0) intRegBCB.Checked = true;
            if ((InitInterruptMode & 0x01) != 0) intRegACB.Checked = true;

            // A stored value that matches no case leaves every button in the group as it is.
            switch ((CyOut1SourceOptions)m_parameters.InitialOutput1Source)
            {
                case CyOut1SourceOptions.DFB_RUN:
                    rbO1DFB_RUN.Checked = true;
                    break;
                case CyOut1SourceOptions.SEM0:
                    rbO1SEM0.Checked = true;
                    break;
                case CyOut1SourceOptions.SEM1:
                    rbO1SEM1.Checked = true;
                    break;
                case CyOut1SourceOptions.DFB_INTR:
                    rbO1DFB_INTR.Checked = true;
                    break;
            }
            switch ((CyOut2SourceOptions)m_parameters.InitialOutput2Source)
            {
                case CyOut2SourceOptions.SEM2:
                    rbO2SEM2.Checked = true;
                    break;
                case CyOut2SourceOptions.DPSIGN:
                    rbO2DPSIGN.Checked = true;
                    break;
                case CyOut2SourceOptions.DPTHRESH:
                    rbO2DPTHRESH.Checked = true;
                    break;
                case CyOut2SourceOptions.DPEQ:
                    rbO2DPEQ.Checked = true;
                    break;
            }

            // Bits 0–1 select request A: 0 none, 1 holding register, 2 semaphore 0, 3 semaphore 1.
            // For example, 0x0B gives 3 here, so A is semaphore 1.
            int DmaModer1 = m_parameters.InitialDMAMode & 0x03;
            switch (DmaModer1)
            {
                case 0: dmar1NoneRB.Checked = true;
                    break;
                case 1: dmar1HoldRB.Checked = true;
                    break;
                case 2: dmar1Sem0RB.Checked = true;
                    break;
                case 3: dmar1Sem1RB.Checked = true;
                    break;
            }

            // Bits 2–3 select request B with the same codes. For 0x0B, (0x0B >> 2) & 3 = 2, so B
            // is semaphore 0.
            int DmaModer2 = (m_parameters.InitialDMAMode >> 2) & 0x03;
            switch (DmaModer2)
            {
                case 0: dmar2NoneRB.Checked = true;
                    break;
                case 1: dmar2HoldRB.Checked = true;
                    break;
                case 2: dmar2Sem0RB.Checked = true;
                    break;
                case 3: dmar2Sem1RB.Checked = true;
                    break;
            }

            // Run last, so that it sees the final checked state of every interrupt and DMA
            // control.
            UpdateVisibility();
        }

        /// <summary>
        /// Shared by all eight DMA buttons. A switch raises it for both the button that is cleared
        /// and the one that is checked. The whole mask is rebuilt from every button each time, so
        /// the order of those calls does not change the result.
        /// </summary>
        private void RadioButton_CheckChanged(object sender, EventArgs e)
        {
            if (m_parameters.m_globalEditMode == false)
                return;

            // A DMA request is shown unless its source is None.
            m_parameters.ShowDMA1 = !dmar1NoneRB.Checked;
            m_parameters.ShowDMA2 = !dmar2NoneRB.Checked;

            // The encoding mirrors the decoding in UpdateFormFromParams. For example, A on
            // semaphore 0 (0x02) and B on the holding register (0x04) gives 0x06.
            byte DMAMode = 0x00;

            if (dmar1NoneRB.Checked)
                DMAMode |= 0;
            else if (dmar1Sem0RB.Checked)
                DMAMode |= 0x02;
            else if (dmar1Sem1RB.Checked)
                DMAMode |= 0x03;
            else if (dmar1HoldRB.Checked)
                DMAMode |= 0x01;

            if (dmar2NoneRB.Checked)
                DMAMode |= 0;
            else if (dmar2Sem0RB.Checked)
                DMAMode |= 0x08;
            else if (dmar2Sem1RB.Checked)
                DMAMode |= 0x0C;
            else if (dmar2HoldRB.Checked)
                DMAMode |= 0x04;

            m_parameters.InitialDMAMode = DMAMode;
            UpdateVisibility();
        }

        /// <summary>
        /// Keeps semaphores 0 and 1 from serving as interrupt source and DMA source at once. For
        /// example, checking interrupt on semaphore 0 disables both Semaphore 0 DMA buttons.
        /// Choosing Semaphore 1 for either DMA request disables the semaphore 1 interrupt box. A
        /// control that is already checked stays checked when it is disabled.
        /// </summary>
        void UpdateVisibility()
        {
            dmar1Sem0RB.Enabled = !intSem0CB.Checked;
            dmar2Sem0RB.Enabled = !intSem0CB.Checked;
            dmar1Sem1RB.Enabled = !intSem1CB.Checked;
            dmar2Sem1RB.Enabled = !intSem1CB.Checked;

            intSem0CB.Enabled = !dmar1Sem0RB.Checked && !dmar2Sem0RB.Checked;
            intSem1CB.Enabled = !dmar1Sem1RB.Checked && !dmar2Sem1RB.Checked;
        }

        /// <summary>
        /// Rebuilds the whole interrupt mask from the five boxes, with the same bit layout read in
        /// UpdateFormFromParams.
        /// </summary>
        private void interruptGB_CheckChanged(object sender, EventArgs e)
        {
            if (m_parameters.m_globalEditMode == false)
                return;

            byte InterruptMode = 0x00;

            if (intSem2CB.Checked) InterruptMode |= 0x10;
            if (intSem1CB.Checked) InterruptMode |= 0x08;
            if (intSem0CB.Checked) InterruptMode |= 0x04;
            if (intRegBCB.Checked) InterruptMode |= 0x02;
            if (intRegACB.Checked) InterruptMode |= 0x01;

            m_parameters.InitialInterruptMode = InterruptMode;
            UpdateVisibility();
        }

        /// <summary>
        /// Maps the checked Output 1 button to its enum value. Unlike the interrupt and DMA
        /// handlers, it has no m_globalEditMode check, so it also writes while UpdateFormFromParams
        /// sets the buttons.
        /// </summary>
        private void rbO1_CheckedChanged(object sender, EventArgs e)
        {
            if (rbO1DFB_INTR.Checked) m_parameters.InitialOutput1Source = CyOut1SourceOptions.DFB_INTR;
            else if (rbO1DFB_RUN.Checked) m_parameters.InitialOutput1Source = CyOut1SourceOptions.DFB_RUN;
            else if (rbO1SEM0.Checked) m_parameters.InitialOutput1Source = CyOut1SourceOptions.SEM0;
            else if (rbO1SEM1.Checked) m_parameters.InitialOutput1Source = CyOut1SourceOptions.SEM1;
        }

        /// <summary>
        /// Maps the checked Output 2 button to its enum value, with the same unconditional write as
        /// the Output 1 handler.
        /// </summary>
        private void rbO2_CheckedChanged(object sender, EventArgs e)
        {
            if (rbO2DPEQ.Checked) m_parameters.InitialOutput2Source = CyOut2SourceOptions.DPEQ;
            else if (rbO2DPSIGN.Checked) m_parameters.InitialOutput2Source = CyOut2SourceOptions.DPSIGN;
            else if (rbO2DPTHRESH.Checked) m_parameters.InitialOutput2Source = CyOut2SourceOptions.DPTHRESH;
            else if (rbO2SEM2.Checked) m_parameters.InitialOutput2Source = CyOut2SourceOptions.SEM2;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only on an explicit dispose, then lets the base
            // class free the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.outputTerminalsGB = new System.Windows.Forms.GroupBox();
            this.ShowIn2 = new System.Windows.Forms.CheckBox();
            this.ShowOut2 = new System.Windows.Forms.CheckBox();
            this.ShowIn1 = new System.Windows.Forms.CheckBox();
            this.ShowOut1 = new System.Windows.Forms.CheckBox();
            this.rbO2DPEQ = new System.Windows.Forms.RadioButton();
            this.rbO2DPTHRESH = new System.Windows.Forms.RadioButton();
            this.rbO2DPSIGN = new System.Windows.Forms.RadioButton();
            this.rbO2SEM2 = new System.Windows.Forms.RadioButton();
            this.rbO1DFB_INTR = new System.Windows.Forms.RadioButton();
            this.rbO1SEM1 = new System.Windows.Forms.RadioButton();
            this.rbO1SEM0 = new System.Windows.Forms.RadioButton();
            this.rbO1DFB_RUN = new System.Windows.Forms.RadioButton();
            this.dmaGB = new System.Windows.Forms.GroupBox();
            this.dmar1NoneRB = new System.Windows.Forms.RadioButton();
            this.dmar1Sem1RB = new System.Windows.Forms.RadioButton();
            this.dmar1Sem0RB = new System.Windows.Forms.RadioButton();
            this.dmar1HoldRB = new System.Windows.Forms.RadioButton();
            this.dmar2NoneRB = new System.Windows.Forms.RadioButton();
            this.dmar2Sem1RB = new System.Windows.Forms.RadioButton();
            this.dmar2Sem0RB = new System.Windows.Forms.RadioButton();
            this.dmar2HoldRB = new System.Windows.Forms.RadioButton();
            this.interruptGB = new System.Windows.Forms.GroupBox();
            this.intRegBCB = new System.Windows.Forms.CheckBox();
            this.intRegACB = new System.Windows.Forms.CheckBox();
            this.intSem1CB = new System.Windows.Forms.CheckBox();
            this.intSem0CB = new System.Windows.Forms.CheckBox();
            this.intSem2CB = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.gbOutput1Source = new System.Windows.Forms.GroupBox();
            this.gbOutput2Source = new System.Windows.Forms.GroupBox();
            this.outputTerminalsGB.SuspendLayout();
            this.dmaGB.SuspendLayout();
            this.interruptGB.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbOutput1Source.SuspendLayout();
            this.gbOutput2Source.SuspendLayout();
            this.SuspendLayout();
            // 
            // outputTerminalsGB
            // 
            this.outputTerminalsGB.Controls.Add(this.ShowIn2);
            this.outputTerminalsGB.Controls.Add(this.ShowOut2);
            this.outputTerminalsGB.Controls.Add(this.ShowIn1);
            this.outputTerminalsGB.Controls.Add(this.ShowOut1);
            this.outputTerminalsGB.ForeColor = System.Drawing.SystemColors.ControlText;
            this.outputTerminalsGB.Location = new System.Drawing.Point(4, 4);
            this.outputTerminalsGB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.outputTerminalsGB.Name = "outputTerminalsGB";
            this.outputTerminalsGB.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.outputTerminalsGB.Size = new System.Drawing.Size(536, 135);
            this.outputTerminalsGB.TabIndex = 1;
            this.outputTerminalsGB.TabStop = false;
            this.outputTerminalsGB.Text = "Connections";
            // 
            // ShowIn2
            // 
            this.ShowIn2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.ShowIn2.AutoSize = true;
            this.ShowIn2.Location = new System.Drawing.Point(8, 52);
            this.ShowIn2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ShowIn2.Name = "ShowIn2";
            this.ShowIn2.Size = new System.Drawing.Size(172, 21);
            this.ShowIn2.TabIndex = 1;
            this.ShowIn2.Tag = "ShowIn2";
            this.ShowIn2.Text = "Enable input terminal 2";
            this.ShowIn2.UseVisualStyleBackColor = true;
            // 
            // ShowOut2
            // 
            this.ShowOut2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.ShowOut2.AutoSize = true;
            this.ShowOut2.Location = new System.Drawing.Point(8, 110);
            this.ShowOut2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ShowOut2.Name = "ShowOut2";
            this.ShowOut2.Size = new System.Drawing.Size(181, 21);
            this.ShowOut2.TabIndex = 4;
            this.ShowOut2.Tag = "ShowOut2";
            this.ShowOut2.Text = "Enable output terminal 2";
            this.ShowOut2.UseVisualStyleBackColor = true;
            // 
            // ShowIn1
            // 
            this.ShowIn1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.ShowIn1.AutoSize = true;
            this.ShowIn1.Location = new System.Drawing.Point(8, 23);
            this.ShowIn1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ShowIn1.Name = "ShowIn1";
            this.ShowIn1.Size = new System.Drawing.Size(172, 21);
            this.ShowIn1.TabIndex = 0;
            this.ShowIn1.Tag = "ShowIn1";
            this.ShowIn1.Text = "Enable input terminal 1";
            this.ShowIn1.UseVisualStyleBackColor = true;
            // 
            // ShowOut1
            // 
            this.ShowOut1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.ShowOut1.AutoSize = true;
            this.ShowOut1.Location = new System.Drawing.Point(8, 81);
            this.ShowOut1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ShowOut1.Name = "ShowOut1";
            this.ShowOut1.Size = new System.Drawing.Size(181, 21);
            this.ShowOut1.TabIndex = 3;
            this.ShowOut1.Tag = "ShowOut1";
            this.ShowOut1.Text = "Enable output terminal 1";
            this.ShowOut1.UseVisualStyleBackColor = true;
            // 
            // rbO2DPEQ
            // 
            this.rbO2DPEQ.AutoSize = true;
            this.rbO2DPEQ.Location = new System.Drawing.Point(6, 102);
            this.rbO2DPEQ.Name = "rbO2DPEQ";
            this.rbO2DPEQ.Size = new System.Drawing.Size(173, 21);
            this.rbO2DPEQ.TabIndex = 3;
            this.rbO2DPEQ.TabStop = true;
            this.rbO2DPEQ.Text = "Datapath ALU equals 0";
            this.rbO2DPEQ.UseVisualStyleBackColor = true;
            this.rbO2DPEQ.CheckedChanged += new System.EventHandler(this.rbO2_CheckedChanged);
            // 
            // rbO2DPTHRESH
            // 
            this.rbO2DPTHRESH.AutoSize = true;
            this.rbO2DPTHRESH.Location = new System.Drawing.Point(6, 75);
            this.rbO2DPTHRESH.Name = "rbO2DPTHRESH";
            this.rbO2DPTHRESH.Size = new System.Drawing.Size(201, 21);
            this.rbO2DPTHRESH.TabIndex = 2;
            this.rbO2DPTHRESH.TabStop = true;
            this.rbO2DPTHRESH.Text = "Datapath threshold crossed";
            this.rbO2DPTHRESH.UseVisualStyleBackColor = true;
            this.rbO2DPTHRESH.CheckedChanged += new System.EventHandler(this.rbO2_CheckedChanged);
            // 
            // rbO2DPSIGN
            // 
            this.rbO2DPSIGN.AutoSize = true;
            this.rbO2DPSIGN.Location = new System.Drawing.Point(6, 48);
            this.rbO2DPSIGN.Name = "rbO2DPSIGN";
            this.rbO2DPSIGN.Size = new System.Drawing.Size(114, 21);
            this.rbO2DPSIGN.TabIndex = 1;
            this.rbO2DPSIGN.TabStop = true;
            this.rbO2DPSIGN.Text = "Datapath sign";
            this.rbO2DPSIGN.UseVisualStyleBackColor = true;
            this.rbO2DPSIGN.CheckedChanged += new System.EventHandler(this.rbO2_CheckedChanged);
            // 
            // rbO2SEM2
            // 
            this.rbO2SEM2.AutoSize = true;
            this.rbO2SEM2.Location = new System.Drawing.Point(6, 21);
            this.rbO2SEM2.Name = "rbO2SEM2";
            this.rbO2SEM2.Size = new System.Drawing.Size(111, 21);
            this.rbO2SEM2.TabIndex = 0;
            this.rbO2SEM2.TabStop = true;
            this.rbO2SEM2.Text = "Semaphore 2";
            this.rbO2SEM2.UseVisualStyleBackColor = true;
            this.rbO2SEM2.CheckedChanged += new System.EventHandler(this.rbO2_CheckedChanged);
            // 
            // rbO1DFB_INTR
            // 
            this.rbO1DFB_INTR.AutoSize = true;
            this.rbO1DFB_INTR.Location = new System.Drawing.Point(6, 102);
            this.rbO1DFB_INTR.Name = "rbO1DFB_INTR";
            this.rbO1DFB_INTR.Size = new System.Drawing.Size(79, 21);
            this.rbO1DFB_INTR.TabIndex = 3;
            this.rbO1DFB_INTR.TabStop = true;
            this.rbO1DFB_INTR.Text = "Interrupt";
            this.rbO1DFB_INTR.UseVisualStyleBackColor = true;
            this.rbO1DFB_INTR.CheckedChanged += new System.EventHandler(this.rbO1_CheckedChanged);
            // 
            // rbO1SEM1
            // 
            this.rbO1SEM1.AutoSize = true;
            this.rbO1SEM1.Location = new System.Drawing.Point(6, 75);
            this.rbO1SEM1.Name = "rbO1SEM1";
            this.rbO1SEM1.Size = new System.Drawing.Size(111, 21);
            this.rbO1SEM1.TabIndex = 2;
            this.rbO1SEM1.TabStop = true;
            this.rbO1SEM1.Text = "Semaphore 1";
            this.rbO1SEM1.UseVisualStyleBackColor = true;
            this.rbO1SEM1.CheckedChanged += new System.EventHandler(this.rbO1_CheckedChanged);
            // 
            // rbO1SEM0
            // 
            this.rbO1SEM0.AutoSize = true;
            this.rbO1SEM0.Location = new System.Drawing.Point(6, 48);
            this.rbO1SEM0.Name = "rbO1SEM0";
            this.rbO1SEM0.Size = new System.Drawing.Size(111, 21);
            this.rbO1SEM0.TabIndex = 1;
            this.rbO1SEM0.TabStop = true;
            this.rbO1SEM0.Text = "Semaphore 0";
            this.rbO1SEM0.UseVisualStyleBackColor = true;
            this.rbO1SEM0.CheckedChanged += new System.EventHandler(this.rbO1_CheckedChanged);
            // 
            // rbO1DFB_RUN
            // 
            this.rbO1DFB_RUN.AutoSize = true;
            this.rbO1DFB_RUN.Location = new System.Drawing.Point(6, 21);
            this.rbO1DFB_RUN.Name = "rbO1DFB_RUN";
            this.rbO1DFB_RUN.Size = new System.Drawing.Size(71, 21);
            this.rbO1DFB_RUN.TabIndex = 0;
            this.rbO1DFB_RUN.TabStop = true;
            this.rbO1DFB_RUN.Text = "Run bit";
            this.rbO1DFB_RUN.UseVisualStyleBackColor = true;
            // 
            // dmaGB
            // 
            this.dmaGB.Controls.Add(this.dmar1NoneRB);
            this.dmaGB.Controls.Add(this.dmar1Sem1RB);
            this.dmaGB.Controls.Add(this.dmar1Sem0RB);
            this.dmaGB.Controls.Add(this.dmar1HoldRB);
            this.dmaGB.ForeColor = System.Drawing.SystemColors.ControlText;
            this.dmaGB.Location = new System.Drawing.Point(4, 401);
            this.dmaGB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dmaGB.Name = "dmaGB";
            this.dmaGB.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dmaGB.Size = new System.Drawing.Size(265, 139);
            this.dmaGB.TabIndex = 5;
            this.dmaGB.TabStop = false;
            this.dmaGB.Text = "DMA Request A Source";
            // 
            // dmar1NoneRB
            // 
            this.dmar1NoneRB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.dmar1NoneRB.AutoSize = true;
            this.dmar1NoneRB.Location = new System.Drawing.Point(8, 23);
            this.dmar1NoneRB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dmar1NoneRB.Name = "dmar1NoneRB";
            this.dmar1NoneRB.Size = new System.Drawing.Size(60, 21);
            this.dmar1NoneRB.TabIndex = 10;
            this.dmar1NoneRB.TabStop = true;
            this.dmar1NoneRB.Text = "None";
            this.dmar1NoneRB.UseVisualStyleBackColor = true;
            this.dmar1NoneRB.CheckedChanged += new System.EventHandler(this.RadioButton_CheckChanged);
            // 
            // dmar1Sem1RB
            // 
            this.dmar1Sem1RB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.dmar1Sem1RB.AutoSize = true;
            this.dmar1Sem1RB.Location = new System.Drawing.Point(8, 110);
            this.dmar1Sem1RB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dmar1Sem1RB.Name = "dmar1Sem1RB";
            this.dmar1Sem1RB.Size = new System.Drawing.Size(111, 21);
            this.dmar1Sem1RB.TabIndex = 13;
            this.dmar1Sem1RB.Text = "Semaphore 1";
            this.dmar1Sem1RB.UseVisualStyleBackColor = true;
            this.dmar1Sem1RB.CheckedChanged += new System.EventHandler(this.RadioButton_CheckChanged);
            // 
            // dmar1Sem0RB
            // 
            this.dmar1Sem0RB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.dmar1Sem0RB.AutoSize = true;
            this.dmar1Sem0RB.Location = new System.Drawing.Point(8, 81);
            this.dmar1Sem0RB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dmar1Sem0RB.Name = "dmar1Sem0RB";
            this.dmar1Sem0RB.Size = new System.Drawing.Size(111, 21);
            this.dmar1Sem0RB.TabIndex = 12;
            this.dmar1Sem0RB.Text = "Semaphore 0";
            this.dmar1Sem0RB.UseVisualStyleBackColor = true;
            this.dmar1Sem0RB.CheckedChanged += new System.EventHandler(this.RadioButton_CheckChanged);
            // 
            // dmar1HoldRB
            // 
            this.dmar1HoldRB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.dmar1HoldRB.AutoSize = true;
            this.dmar1HoldRB.Location = new System.Drawing.Point(8, 52);
            this.dmar1HoldRB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dmar1HoldRB.Name = "dmar1HoldRB";
            this.dmar1HoldRB.Size = new System.Drawing.Size(193, 21);
            this.dmar1HoldRB.TabIndex = 11;
            this.dmar1HoldRB.Text = "Data in Holding Register A";
            this.dmar1HoldRB.UseVisualStyleBackColor = true;
            this.dmar1HoldRB.CheckedChanged += new System.EventHandler(this.RadioButton_CheckChanged);
            // 
            // dmar2NoneRB
            // 
            this.dmar2NoneRB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.dmar2NoneRB.AutoSize = true;
            this.dmar2NoneRB.Location = new System.Drawing.Point(7, 21);
            this.dmar2NoneRB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dmar2NoneRB.Name = "dmar2NoneRB";
            this.dmar2NoneRB.Size = new System.Drawing.Size(60, 21);
            this.dmar2NoneRB.TabIndex = 11;
            this.dmar2NoneRB.TabStop = true;
            this.dmar2NoneRB.Text = "None";
            this.dmar2NoneRB.UseVisualStyleBackColor = true;
            this.dmar2NoneRB.CheckedChanged += new System.EventHandler(this.RadioButton_CheckChanged);
            // 
            // dmar2Sem1RB
            // 
            this.dmar2Sem1RB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dmar2Sem1RB.AutoSize = true;
            this.dmar2Sem1RB.Location = new System.Drawing.Point(7, 108);
            this.dmar2Sem1RB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dmar2Sem1RB.Name = "dmar2Sem1RB";
            this.dmar2Sem1RB.Size = new System.Drawing.Size(111, 21);
            this.dmar2Sem1RB.TabIndex = 14;
            this.dmar2Sem1RB.Text = "Semaphore 1";
            this.dmar2Sem1RB.UseVisualStyleBackColor = true;
            this.dmar2Sem1RB.CheckedChanged += new System.EventHandler(this.RadioButton_CheckChanged);
            // 
            // dmar2Sem0RB
            // 
            this.dmar2Sem0RB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dmar2Sem0RB.AutoSize = true;
            this.dmar2Sem0RB.Location = new System.Drawing.Point(7, 79);
            this.dmar2Sem0RB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dmar2Sem0RB.Name = "dmar2Sem0RB";
            this.dmar2Sem0RB.Size = new System.Drawing.Size(111, 21);
            this.dmar2Sem0RB.TabIndex = 13;
            this.dmar2Sem0RB.Text = "Semaphore 0";
            this.dmar2Sem0RB.UseVisualStyleBackColor = true;
            this.dmar2Sem0RB.CheckedChanged += new System.EventHandler(this.RadioButton_CheckChanged);
            // 
            // dmar2HoldRB
            // 
            this.dmar2HoldRB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dmar2HoldRB.AutoSize = true;
            this.dmar2HoldRB.Location = new System.Drawing.Point(7, 50);
            this.dmar2HoldRB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dmar2HoldRB.Name = "dmar2HoldRB";
            this.dmar2HoldRB.Size = new System.Drawing.Size(193, 21);
            this.dmar2HoldRB.TabIndex = 12;
            this.dmar2HoldRB.Text = "Data in Holding Register B";
            this.dmar2HoldRB.UseVisualStyleBackColor = true;
            this.dmar2HoldRB.CheckedChanged += new System.EventHandler(this.RadioButton_CheckChanged);
            // 
            // interruptGB
            // 
            this.interruptGB.Controls.Add(this.intRegBCB);
            this.interruptGB.Controls.Add(this.intRegACB);
            this.interruptGB.Controls.Add(this.intSem1CB);
            this.interruptGB.Controls.Add(this.intSem0CB);
            this.interruptGB.Controls.Add(this.intSem2CB);
            this.interruptGB.ForeColor = System.Drawing.SystemColors.ControlText;
            this.interruptGB.Location = new System.Drawing.Point(4, 283);
            this.interruptGB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.interruptGB.Name = "interruptGB";
            this.interruptGB.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.interruptGB.Size = new System.Drawing.Size(536, 110);
            this.interruptGB.TabIndex = 4;
            this.interruptGB.TabStop = false;
            this.interruptGB.Text = " Interrupt Generation Sources";
            // 
            // intRegBCB
            // 
            this.intRegBCB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.intRegBCB.AutoSize = true;
            this.intRegBCB.Location = new System.Drawing.Point(164, 52);
            this.intRegBCB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.intRegBCB.Name = "intRegBCB";
            this.intRegBCB.Size = new System.Drawing.Size(194, 21);
            this.intRegBCB.TabIndex = 9;
            this.intRegBCB.Text = "Data in Holding Register B";
            this.intRegBCB.UseVisualStyleBackColor = true;
            this.intRegBCB.CheckedChanged += new System.EventHandler(this.interruptGB_CheckChanged);
            // 
            // intRegACB
            // 
            this.intRegACB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.intRegACB.AutoSize = true;
            this.intRegACB.Location = new System.Drawing.Point(164, 23);
            this.intRegACB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.intRegACB.Name = "intRegACB";
            this.intRegACB.Size = new System.Drawing.Size(194, 21);
            this.intRegACB.TabIndex = 8;
            this.intRegACB.Text = "Data in Holding Register A";
            this.intRegACB.UseVisualStyleBackColor = true;
            this.intRegACB.CheckedChanged += new System.EventHandler(this.interruptGB_CheckChanged);
            // 
            // intSem1CB
            // 
            this.intSem1CB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.intSem1CB.AutoSize = true;
            this.intSem1CB.Location = new System.Drawing.Point(8, 52);
            this.intSem1CB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.intSem1CB.Name = "intSem1CB";
            this.intSem1CB.Size = new System.Drawing.Size(112, 21);
            this.intSem1CB.TabIndex = 6;
            this.intSem1CB.Text = "Semaphore 1";
            this.intSem1CB.UseVisualStyleBackColor = true;
            this.intSem1CB.CheckedChanged += new System.EventHandler(this.interruptGB_CheckChanged);
            // 
            // intSem0CB
            // 
            this.intSem0CB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.intSem0CB.AutoSize = true;
            this.intSem0CB.Location = new System.Drawing.Point(8, 23);
            this.intSem0CB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.intSem0CB.Name = "intSem0CB";
            this.intSem0CB.Size = new System.Drawing.Size(112, 21);
            this.intSem0CB.TabIndex = 5;
            this.intSem0CB.Text = "Semaphore 0";
            this.intSem0CB.UseVisualStyleBackColor = true;
            this.intSem0CB.CheckedChanged += new System.EventHandler(this.interruptGB_CheckChanged);
            // 
            // intSem2CB
            // 
            this.intSem2CB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.intSem2CB.AutoSize = true;
            this.intSem2CB.Location = new System.Drawing.Point(8, 80);
            this.intSem2CB.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.intSem2CB.Name = "intSem2CB";
            this.intSem2CB.Size = new System.Drawing.Size(112, 21);
            this.intSem2CB.TabIndex = 7;
            this.intSem2CB.Text = "Semaphore 2";
            this.intSem2CB.UseVisualStyleBackColor = true;
            this.intSem2CB.CheckedChanged += new System.EventHandler(this.interruptGB_CheckChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dmar2NoneRB);
            this.groupBox1.Controls.Add(this.dmar2HoldRB);
            this.groupBox1.Controls.Add(this.dmar2Sem1RB);
            this.groupBox1.Controls.Add(this.dmar2Sem0RB);
            this.groupBox1.Location = new System.Drawing.Point(275, 401);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(265, 139);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "DMA Request B Source";
            // 
            // gbOutput1Source
            // 
            this.gbOutput1Source.Controls.Add(this.rbO1DFB_RUN);
            this.gbOutput1Source.Controls.Add(this.rbO1DFB_INTR);
            this.gbOutput1Source.Controls.Add(this.rbO1SEM0);
            this.gbOutput1Source.Controls.Add(this.rbO1SEM1);
            this.gbOutput1Source.Location = new System.Drawing.Point(4, 146);
            this.gbOutput1Source.Name = "gbOutput1Source";
            this.gbOutput1Source.Size = new System.Drawing.Size(265, 130);
            this.gbOutput1Source.TabIndex = 2;
            this.gbOutput1Source.TabStop = false;
            this.gbOutput1Source.Text = "Output 1 Source";
            // 
            // gbOutput2Source
            // 
            this.gbOutput2Source.Controls.Add(this.rbO2SEM2);
            this.gbOutput2Source.Controls.Add(this.rbO2DPEQ);
            this.gbOutput2Source.Controls.Add(this.rbO2DPSIGN);
            this.gbOutput2Source.Controls.Add(this.rbO2DPTHRESH);
            this.gbOutput2Source.Location = new System.Drawing.Point(275, 146);
            this.gbOutput2Source.Name = "gbOutput2Source";
            this.gbOutput2Source.Size = new System.Drawing.Size(265, 130);
            this.gbOutput2Source.TabIndex = 3;
            this.gbOutput2Source.TabStop = false;
            this.gbOutput2Source.Text = "Output 2 Source";
            // 
            // CyGeneralTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.gbOutput2Source);
            this.Controls.Add(this.gbOutput1Source);
            this.Controls.Add(this.outputTerminalsGB);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.interruptGB);
            this.Controls.Add(this.dmaGB);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "CyGeneralTab";
            this.Size = new System.Drawing.Size(545, 549);
            this.outputTerminalsGB.ResumeLayout(false);
            this.outputTerminalsGB.PerformLayout();
            this.dmaGB.ResumeLayout(false);
            this.dmaGB.PerformLayout();
            this.interruptGB.ResumeLayout(false);
            this.interruptGB.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbOutput1Source.ResumeLayout(false);
            this.gbOutput1Source.PerformLayout();
            this.gbOutput2Source.ResumeLayout(false);
            this.gbOutput2Source.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
