namespace LIN_v5_0 {
    partial class CySignalsPropertiesDialog {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button butOk;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label labName;
        private System.Windows.Forms.Label labType;
        private System.Windows.Forms.ComboBox cbType;
        private System.Windows.Forms.Label labLength;
        private System.Windows.Forms.NumericUpDown nudLength;
        private System.Windows.Forms.GroupBox gbMainProperties;
        private System.Windows.Forms.Panel panBottom;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.GroupBox gbAppearance;
        private System.Windows.Forms.Label labColor;
		private System.Windows.Forms.FontDialog NameFontDialog;
		private System.Windows.Forms.ColorDialog FillColorDialog;
		private System.Windows.Forms.Button butFillColor;
		private System.Windows.Forms.Panel panPreview;
		private System.Windows.Forms.GroupBox gbPreview;
        private System.Windows.Forms.Label labInitVal;
        private GarbeRiaFramesSet previewDFS;
        private CyMultiNuds mnudInitialValue;
        private System.Windows.Forms.TextBox tbID;
        private System.Windows.Forms.Label labID;
        private System.Windows.Forms.ErrorProvider erp;
        private System.Windows.Forms.GroupBox gbDescription;
        private System.Windows.Forms.RichTextBox rtbDescription;
        private System.Windows.Forms.Label labAttr;
        private System.Windows.Forms.Label labAttribute;
        private System.Windows.Forms.Label labMnudInitialErp;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent(){
            this.components = new System.ComponentModel.Container();
            LIN_v5_0.GarbeRiaFrameAppearance garbeRiaFrameAppearance1 = new LIN_v5_0.GarbeRiaFrameAppearance();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            LIN_v5_0.CySignalAppearance cySignalAppearance1 = new LIN_v5_0.CySignalAppearance();
            System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CySignalsPropertiesDialog));
            this.butOk = new System.Windows.Forms.Button();
            this.tbName = new System.Windows.Forms.TextBox();
            this.labName = new System.Windows.Forms.Label();
            this.labType = new System.Windows.Forms.Label();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.labLength = new System.Windows.Forms.Label();
            this.nudLength = new System.Windows.Forms.NumericUpDown();
            this.gbMainProperties = new System.Windows.Forms.GroupBox();
            this.mnudInitialValue = new LIN_v5_0.CyMultiNuds();
            this.tbID = new System.Windows.Forms.TextBox();
            this.labAttribute = new System.Windows.Forms.Label();
            this.labAttr = new System.Windows.Forms.Label();
            this.labID = new System.Windows.Forms.Label();
            this.labInitVal = new System.Windows.Forms.Label();
            this.labMnudInitialErp = new System.Windows.Forms.Label();
            this.panBottom = new System.Windows.Forms.Panel();
            this.butCancel = new System.Windows.Forms.Button();
            this.gbAppearance = new System.Windows.Forms.GroupBox();
            this.butFillColor = new System.Windows.Forms.Button();
            this.labColor = new System.Windows.Forms.Label();
            this.NameFontDialog = new System.Windows.Forms.FontDialog();
            this.FillColorDialog = new System.Windows.Forms.ColorDialog();
            this.panPreview = new System.Windows.Forms.Panel();
            this.previewDFS = new LIN_v5_0.GarbeRiaFramesSet();
            this.gbPreview = new System.Windows.Forms.GroupBox();
            this.gbDescription = new System.Windows.Forms.GroupBox();
            this.rtbDescription = new System.Windows.Forms.RichTextBox();
            this.erp = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudLength)).BeginInit();
            this.gbMainProperties.SuspendLayout();
            this.panBottom.SuspendLayout();
            this.gbAppearance.SuspendLayout();
            this.panPreview.SuspendLayout();
            this.gbPreview.SuspendLayout();
            this.gbDescription.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.erp)).BeginInit();
            this.SuspendLayout();
            // 
            // butOk
            // 
            this.butOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butOk.Location = new System.Drawing.Point(485, 9);
            this.butOk.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.butOk.Name = "butOk";
            this.butOk.Size = new System.Drawing.Size(133, 34);
            this.butOk.TabIndex = 0;
            this.butOk.Text = "OK";
            this.butOk.UseVisualStyleBackColor = true;
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(121, 89);
            this.tbName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(177, 22);
            this.tbName.TabIndex = 2;

            this.tbID.Enabled = false;
            this.tbID.Location = new System.Drawing.Point(121, 57);
            this.tbID.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tbID.Name = "tbID";
            this.tbID.Size = new System.Drawing.Size(177, 22);
            this.tbID.TabIndex = 1;
            this.tbID.Text = "Not Avaliable";
            this.tbID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;

            this.labAttribute.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labAttribute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labAttribute.ForeColor = System.Drawing.Color.DarkBlue;
            this.labAttribute.Location = new System.Drawing.Point(123, 25);
            this.labAttribute.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labAttribute.Name = "labAttribute";
            this.labAttribute.Size = new System.Drawing.Size(179, 25);
            this.labAttribute.TabIndex = 0;
            this.labAttribute.Text = "User Signal";
            this.labAttribute.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.labAttr.AutoSize = true;
            this.labAttr.Location = new System.Drawing.Point(11, 28);
            this.labAttr.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labAttr.Name = "labAttr";
            this.labAttr.Size = new System.Drawing.Size(65, 17);
            this.labAttr.TabIndex = 2;
            this.labAttr.Text = "Attribute:";

            this.labID.AutoSize = true;
            this.labID.Location = new System.Drawing.Point(11, 60);
            this.labID.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labID.Name = "labID";
            this.labID.Size = new System.Drawing.Size(25, 17);
            this.labID.TabIndex = 2;
            this.labID.Text = "ID:";
            
            // 
            // labName
            // 
            this.labName.AutoSize = true;
            this.labName.Location = new System.Drawing.Point(11, 92);
            this.labName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labName.Name = "labName";
            this.labName.Size = new System.Drawing.Size(49, 17);
            this.labName.TabIndex = 2;
            this.labName.Text = "Name:";
            // 
            // labType
            // 
            this.labType.AutoSize = true;
            this.labType.Location = new System.Drawing.Point(11, 124);
            this.labType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labType.Name = "labType";
            this.labType.Size = new System.Drawing.Size(44, 17);
            this.labType.TabIndex = 2;
            this.labType.Text = "Type:";
            //
            // cbType
            //
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.FormattingEnabled = true;
            this.cbType.Location = new System.Drawing.Point(123, 121);
            this.cbType.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(177, 24);
            this.cbType.TabIndex = 3;
            // 
            // labLength
            // 
            this.labLength.AutoSize = true;
            this.labLength.Location = new System.Drawing.Point(11, 156);
            this.labLength.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labLength.Name = "labLength";
            this.labLength.Size = new System.Drawing.Size(92, 17);
            this.labLength.TabIndex = 2;
            this.labLength.Text = "Length (bits):";
            // 
            // nudLength
            // 
            this.nudLength.Location = new System.Drawing.Point(123, 154);
            this.nudLength.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.nudLength.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLength.Name = "nudLength";
            this.nudLength.Size = new System.Drawing.Size(179, 22);
            this.nudLength.TabIndex = 4;
            this.nudLength.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            //
            // gbMainProperties
            //
            this.gbMainProperties.Controls.Add(this.mnudInitialValue);
            this.gbMainProperties.Controls.Add(this.tbID);
            this.gbMainProperties.Controls.Add(this.tbName);
            this.gbMainProperties.Controls.Add(this.labAttribute);
            this.gbMainProperties.Controls.Add(this.labAttr);
            this.gbMainProperties.Controls.Add(this.nudLength);
            this.gbMainProperties.Controls.Add(this.labID);
            this.gbMainProperties.Controls.Add(this.labName);
            this.gbMainProperties.Controls.Add(this.cbType);
            this.gbMainProperties.Controls.Add(this.labInitVal);
            this.gbMainProperties.Controls.Add(this.labType);
            this.gbMainProperties.Controls.Add(this.labLength);
            this.gbMainProperties.Controls.Add(this.labMnudInitialErp);
            this.gbMainProperties.Location = new System.Drawing.Point(12, 15);
            this.gbMainProperties.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbMainProperties.Name = "gbMainProperties";
            this.gbMainProperties.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbMainProperties.Size = new System.Drawing.Size(351, 246);
            this.gbMainProperties.TabIndex = 0;
            this.gbMainProperties.TabStop = false;
            this.gbMainProperties.Text = "Main signal properties";
            // 
            // mnudInitialValue
            // 
            this.mnudInitialValue.Location = new System.Drawing.Point(121, 186);
            this.mnudInitialValue.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.mnudInitialValue.Name = "mnudInitialValue";
            this.mnudInitialValue.NudsCount = 8;
            this.mnudInitialValue.SelectNudTextOnFocus = false;
            this.mnudInitialValue.Size = new System.Drawing.Size(227, 57);
            this.mnudInitialValue.TabIndex = 5;
            // 
            // labInitVal
            // 
            this.labInitVal.AutoSize = true;
            this.labInitVal.Location = new System.Drawing.Point(11, 188);
            this.labInitVal.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labInitVal.Name = "labInitVal";
            this.labInitVal.Size = new System.Drawing.Size(82, 17);
            this.labInitVal.TabIndex = 2;
            this.labInitVal.Text = "Initial value:";
            // 
            // labMnudInitialErp
            // 
            this.labMnudInitialErp.Location = new System.Drawing.Point(123, 185);
            this.labMnudInitialErp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMnudInitialErp.Name = "labMnudInitialErp";
            this.labMnudInitialErp.Size = new System.Drawing.Size(7, 28);
            this.labMnudInitialErp.TabIndex = 3;
            // 
            // panBottom
            // 
            this.panBottom.Controls.Add(this.butCancel);
            this.panBottom.Controls.Add(this.butOk);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBottom.Location = new System.Drawing.Point(13, 392);
            this.panBottom.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(766, 54);
            this.panBottom.TabIndex = 3;
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.Location = new System.Drawing.Point(626, 9);
            this.butCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(133, 34);
            this.butCancel.TabIndex = 1;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // gbAppearance
            // 
            this.gbAppearance.Controls.Add(this.butFillColor);
            this.gbAppearance.Controls.Add(this.labColor);
            this.gbAppearance.Location = new System.Drawing.Point(371, 15);
            this.gbAppearance.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbAppearance.Name = "gbAppearance";
            this.gbAppearance.Padding = new System.Windows.Forms.Padding(13, 4, 13, 4);
            this.gbAppearance.Size = new System.Drawing.Size(408, 62);
            this.gbAppearance.TabIndex = 1;
            this.gbAppearance.TabStop = false;
            this.gbAppearance.Text = "Signal appearance";
            // 
            // butFillColor
            // 
            this.butFillColor.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.butFillColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butFillColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.butFillColor.Location = new System.Drawing.Point(127, 25);
            this.butFillColor.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.butFillColor.Name = "butFillColor";
            this.butFillColor.Size = new System.Drawing.Size(263, 30);
            this.butFillColor.TabIndex = 0;
            this.butFillColor.Text = "...";
            this.butFillColor.UseVisualStyleBackColor = true;
            // 
            // labColor
            // 
            this.labColor.AutoSize = true;
            this.labColor.Location = new System.Drawing.Point(17, 32);
            this.labColor.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labColor.Name = "labColor";
            this.labColor.Size = new System.Drawing.Size(64, 17);
            this.labColor.TabIndex = 2;
            this.labColor.Text = "Fill color:";
            // 
            // panPreview
            // 
            this.panPreview.Controls.Add(this.previewDFS);
            this.panPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panPreview.Location = new System.Drawing.Point(4, 19);
            this.panPreview.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panPreview.Name = "panPreview";
            this.panPreview.Size = new System.Drawing.Size(757, 101);
            this.panPreview.TabIndex = 7;
            // 
            // previewDFS
            // 
            this.previewDFS.AllowDrop = true;
            this.previewDFS.AllowUserEdit = false;
            this.previewDFS.AutoScroll = true;
            this.previewDFS.AutoScrollMinSize = new System.Drawing.Size(20, 20);
            this.previewDFS.BackColor = System.Drawing.Color.PaleGoldenrod;
            garbeRiaFrameAppearance1.ByteNameFont = new System.Drawing.Font("Times New Roman", 8F);
            stringFormat1.Alignment = System.Drawing.StringAlignment.Center;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
            garbeRiaFrameAppearance1.ByteNameFormat = stringFormat1;
            garbeRiaFrameAppearance1.NameFont = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.Character;
            garbeRiaFrameAppearance1.NameFormat = stringFormat2;
            this.previewDFS.DefaultFrameAppearance = garbeRiaFrameAppearance1;
            cySignalAppearance1.NameFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            stringFormat3.Alignment = System.Drawing.StringAlignment.Center;
            stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat3.Trimming = System.Drawing.StringTrimming.Character;
            cySignalAppearance1.NameFormat = stringFormat3;
            this.previewDFS.DefaultSignalAppearance = cySignalAppearance1;
            this.previewDFS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewDFS.DrawFocusBorder = false;
            this.previewDFS.IsFocused = false;
            this.previewDFS.Location = new System.Drawing.Point(0, 0);
            this.previewDFS.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.previewDFS.Name = "previewDFS";
            this.previewDFS.Offset = new System.Drawing.Point(20, 20);
            this.previewDFS.SelectedSignal = null;
            this.previewDFS.ShowETFrames = true;
            this.previewDFS.ShowToolTips = true;
            this.previewDFS.SignalContainer = null;
            this.previewDFS.SignalsOpacity = 80;
            this.previewDFS.Size = new System.Drawing.Size(757, 101);
            this.previewDFS.TabIndex = 0;
            // 
            // gbPreview
            // 
            this.gbPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPreview.Controls.Add(this.panPreview);
            this.gbPreview.Location = new System.Drawing.Point(13, 268);
            this.gbPreview.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbPreview.Name = "gbPreview";
            this.gbPreview.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbPreview.Size = new System.Drawing.Size(765, 124);
            this.gbPreview.TabIndex = 3;
            this.gbPreview.TabStop = false;
            this.gbPreview.Text = "Preview:";
            // 
            // gbDescription
            // 
            this.gbDescription.Controls.Add(this.rtbDescription);           
            this.gbDescription.Location = new System.Drawing.Point(371, 84);
            this.gbDescription.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbDescription.Name = "gbDescription";
            this.gbDescription.Padding = new System.Windows.Forms.Padding(13, 4, 19, 7);
            this.gbDescription.Size = new System.Drawing.Size(408, 177);
            this.gbDescription.TabIndex = 2;
            this.gbDescription.TabStop = false;
            this.gbDescription.Text = "Signal description";
            // 
            // rtbDescription
            // 
            this.rtbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbDescription.Location = new System.Drawing.Point(13, 20);
            this.rtbDescription.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.rtbDescription.Name = "rtbDescription";
            this.rtbDescription.Size = new System.Drawing.Size(375, 149);
            this.rtbDescription.TabIndex = 0;
            this.rtbDescription.Text = "";
            // 
            // erp
            // 
            this.erp.ContainerControl = this;
            this.erp.RightToLeft = true;
            // 
            // CySignalsPropertiesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.CausesValidation = false;            
            this.ClientSize = new System.Drawing.Size(792, 446);
            this.Controls.Add(this.gbPreview);
            this.Controls.Add(this.panBottom);
            this.Controls.Add(this.gbDescription);
            this.Controls.Add(this.gbAppearance);
            this.Controls.Add(this.gbMainProperties);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(797, 477);
            this.Name = "CySignalsPropertiesDialog";
            this.Padding = new System.Windows.Forms.Padding(13, 0, 13, 0);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;            
            this.Text = "Signal Properties";
            ((System.ComponentModel.ISupportInitialize)(this.nudLength)).EndInit();
            this.gbMainProperties.ResumeLayout(false);
            this.gbMainProperties.PerformLayout();
            this.panBottom.ResumeLayout(false);
            this.gbAppearance.ResumeLayout(false);
            this.gbAppearance.PerformLayout();
            this.panPreview.ResumeLayout(false);
            this.gbPreview.ResumeLayout(false);
            this.gbDescription.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.erp)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
