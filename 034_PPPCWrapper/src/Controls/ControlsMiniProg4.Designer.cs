namespace PP_PC_Wrapper.Controls
{
    partial class ControlsMiniProg4
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.ctrl_MP4_SWD = new System.Windows.Forms.Panel();
            this.gbAcquireModeSWD = new System.Windows.Forms.GroupBox();
            this.rbReset_SWD = new System.Windows.Forms.RadioButton();
            this.rbPowerCycle_SWD = new System.Windows.Forms.RadioButton();
            this.gbPowerSWD = new System.Windows.Forms.GroupBox();
            this.rbExt_SWD = new System.Windows.Forms.RadioButton();
            this.rb50V_SWD = new System.Windows.Forms.RadioButton();
            this.rb18V_SWD = new System.Windows.Forms.RadioButton();
            this.rb33V_SWD = new System.Windows.Forms.RadioButton();
            this.rb25V_SWD = new System.Windows.Forms.RadioButton();
            this.lSWD = new System.Windows.Forms.Label();
            this.ctrl_MP4_SWD.SuspendLayout();
            this.gbAcquireModeSWD.SuspendLayout();
            this.gbPowerSWD.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctrl_MP4_SWD
            // 
            this.ctrl_MP4_SWD.Controls.Add( this.gbAcquireModeSWD );
            this.ctrl_MP4_SWD.Controls.Add( this.gbPowerSWD );
            this.ctrl_MP4_SWD.Location = new System.Drawing.Point( 12, 12 );
            this.ctrl_MP4_SWD.Name = "ctrl_MP4_SWD";
            this.ctrl_MP4_SWD.Size = new System.Drawing.Size( 188, 203 );
            this.ctrl_MP4_SWD.TabIndex = 0;
            // 
            // gbAcquireModeSWD
            // 
            this.gbAcquireModeSWD.Controls.Add( this.rbReset_SWD );
            this.gbAcquireModeSWD.Controls.Add( this.rbPowerCycle_SWD );
            this.gbAcquireModeSWD.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204 );
            this.gbAcquireModeSWD.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gbAcquireModeSWD.Location = new System.Drawing.Point( 89, 3 );
            this.gbAcquireModeSWD.Name = "gbAcquireModeSWD";
            this.gbAcquireModeSWD.Size = new System.Drawing.Size( 94, 65 );
            this.gbAcquireModeSWD.TabIndex = 21;
            this.gbAcquireModeSWD.TabStop = false;
            this.gbAcquireModeSWD.Text = "Acquire Mode";
            // 
            // rbReset_SWD
            // 
            this.rbReset_SWD.AutoSize = true;
            this.rbReset_SWD.Checked = true;
            this.rbReset_SWD.Location = new System.Drawing.Point( 6, 17 );
            this.rbReset_SWD.Name = "rbReset_SWD";
            this.rbReset_SWD.Size = new System.Drawing.Size( 53, 17 );
            this.rbReset_SWD.TabIndex = 7;
            this.rbReset_SWD.TabStop = true;
            this.rbReset_SWD.Tag = "Reset";
            this.rbReset_SWD.Text = "Reset";
            this.rbReset_SWD.UseVisualStyleBackColor = true;
            // 
            // rbPowerCycle_SWD
            // 
            this.rbPowerCycle_SWD.AutoSize = true;
            this.rbPowerCycle_SWD.Enabled = false;
            this.rbPowerCycle_SWD.Location = new System.Drawing.Point( 6, 39 );
            this.rbPowerCycle_SWD.Name = "rbPowerCycle_SWD";
            this.rbPowerCycle_SWD.Size = new System.Drawing.Size( 84, 17 );
            this.rbPowerCycle_SWD.TabIndex = 8;
            this.rbPowerCycle_SWD.Tag = "Power";
            this.rbPowerCycle_SWD.Text = "Power Cycle";
            this.rbPowerCycle_SWD.UseVisualStyleBackColor = true;
            // 
            // gbPowerSWD
            // 
            this.gbPowerSWD.Controls.Add( this.rbExt_SWD );
            this.gbPowerSWD.Controls.Add( this.rb50V_SWD );
            this.gbPowerSWD.Controls.Add( this.rb18V_SWD );
            this.gbPowerSWD.Controls.Add( this.rb33V_SWD );
            this.gbPowerSWD.Controls.Add( this.rb25V_SWD );
            this.gbPowerSWD.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204 );
            this.gbPowerSWD.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gbPowerSWD.Location = new System.Drawing.Point( 5, 3 );
            this.gbPowerSWD.Name = "gbPowerSWD";
            this.gbPowerSWD.Size = new System.Drawing.Size( 79, 147 );
            this.gbPowerSWD.TabIndex = 8;
            this.gbPowerSWD.TabStop = false;
            this.gbPowerSWD.Text = "Power";
            // 
            // rbExt_SWD
            // 
            this.rbExt_SWD.AutoSize = true;
            this.rbExt_SWD.Checked = true;
            this.rbExt_SWD.DataBindings.Add( new System.Windows.Forms.Binding( "Enabled", this.rbReset_SWD, "Checked", true ) );
            this.rbExt_SWD.Location = new System.Drawing.Point( 6, 108 );
            this.rbExt_SWD.Name = "rbExt_SWD";
            this.rbExt_SWD.Size = new System.Drawing.Size( 63, 17 );
            this.rbExt_SWD.TabIndex = 19;
            this.rbExt_SWD.TabStop = true;
            this.rbExt_SWD.Tag = "0";
            this.rbExt_SWD.Text = "External";
            this.rbExt_SWD.UseVisualStyleBackColor = true;
            // 
            // rb50V_SWD
            // 
            this.rb50V_SWD.AutoSize = true;
            this.rb50V_SWD.Location = new System.Drawing.Point( 6, 18 );
            this.rb50V_SWD.Name = "rb50V_SWD";
            this.rb50V_SWD.Size = new System.Drawing.Size( 50, 17 );
            this.rb50V_SWD.TabIndex = 10;
            this.rb50V_SWD.Tag = "5000";
            this.rb50V_SWD.Text = "5.0 V";
            this.rb50V_SWD.UseVisualStyleBackColor = true;
            // 
            // rb18V_SWD
            // 
            this.rb18V_SWD.AutoSize = true;
            this.rb18V_SWD.Location = new System.Drawing.Point( 6, 86 );
            this.rb18V_SWD.Name = "rb18V_SWD";
            this.rb18V_SWD.Size = new System.Drawing.Size( 50, 17 );
            this.rb18V_SWD.TabIndex = 13;
            this.rb18V_SWD.Tag = "1800";
            this.rb18V_SWD.Text = "1.8 V";
            this.rb18V_SWD.UseVisualStyleBackColor = true;
            // 
            // rb33V_SWD
            // 
            this.rb33V_SWD.AutoSize = true;
            this.rb33V_SWD.Location = new System.Drawing.Point( 6, 40 );
            this.rb33V_SWD.Name = "rb33V_SWD";
            this.rb33V_SWD.Size = new System.Drawing.Size( 50, 17 );
            this.rb33V_SWD.TabIndex = 11;
            this.rb33V_SWD.TabStop = true;
            this.rb33V_SWD.Tag = "3300";
            this.rb33V_SWD.Text = "3.3 V";
            this.rb33V_SWD.UseVisualStyleBackColor = true;
            // 
            // rb25V_SWD
            // 
            this.rb25V_SWD.AutoSize = true;
            this.rb25V_SWD.Location = new System.Drawing.Point( 6, 63 );
            this.rb25V_SWD.Name = "rb25V_SWD";
            this.rb25V_SWD.Size = new System.Drawing.Size( 50, 17 );
            this.rb25V_SWD.TabIndex = 12;
            this.rb25V_SWD.Tag = "2500";
            this.rb25V_SWD.Text = "2.5 V";
            this.rb25V_SWD.UseVisualStyleBackColor = true;
            // 
            // lSWD
            // 
            this.lSWD.AutoSize = true;
            this.lSWD.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 204 );
            this.lSWD.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lSWD.Location = new System.Drawing.Point( 215, 12 );
            this.lSWD.Name = "lSWD";
            this.lSWD.Size = new System.Drawing.Size( 33, 13 );
            this.lSWD.TabIndex = 1;
            this.lSWD.Text = "SWD";
            this.lSWD.Visible = false;
            // 
            // ControlsMiniProg4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 502, 511 );
            this.Controls.Add( this.lSWD );
            this.Controls.Add( this.ctrl_MP4_SWD );
            this.Name = "ControlsMiniProg4";
            this.Text = "Settings_MP4";
            this.ctrl_MP4_SWD.ResumeLayout( false );
            this.gbAcquireModeSWD.ResumeLayout( false );
            this.gbAcquireModeSWD.PerformLayout();
            this.gbPowerSWD.ResumeLayout( false );
            this.gbPowerSWD.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        public System.Windows.Forms.Panel ctrl_MP4_SWD;
        public System.Windows.Forms.Label lSWD;
        public System.Windows.Forms.GroupBox gbPowerSWD;
        public System.Windows.Forms.GroupBox gbAcquireModeSWD;
        public System.Windows.Forms.RadioButton rbReset_SWD;
        public System.Windows.Forms.RadioButton rbPowerCycle_SWD;
        public System.Windows.Forms.RadioButton rbExt_SWD;
        public System.Windows.Forms.RadioButton rb50V_SWD;
        public System.Windows.Forms.RadioButton rb18V_SWD;
        public System.Windows.Forms.RadioButton rb33V_SWD;
        public System.Windows.Forms.RadioButton rb25V_SWD;
    }
}
