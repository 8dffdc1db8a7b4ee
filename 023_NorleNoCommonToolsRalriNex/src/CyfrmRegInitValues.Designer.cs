namespace NorleNo.Common.Tools.RalriNex
{
    partial class CyfrmRegInitValues
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lbl_a0_init_a = new System.Windows.Forms.Label();
            this.gbA = new System.Windows.Forms.GroupBox();
            this.tb_d1_init_a = new System.Windows.Forms.TextBox();
            this.tb_d0_init_a = new System.Windows.Forms.TextBox();
            this.tb_a1_init_a = new System.Windows.Forms.TextBox();
            this.tb_a0_init_a = new System.Windows.Forms.TextBox();
            this.lbl_d1_init_a = new System.Windows.Forms.Label();
            this.lbl_d0_init_a = new System.Windows.Forms.Label();
            this.lbl_a1_init_a = new System.Windows.Forms.Label();
            this.gbB = new System.Windows.Forms.GroupBox();
            this.tb_d1_init_b = new System.Windows.Forms.TextBox();
            this.tb_d0_init_b = new System.Windows.Forms.TextBox();
            this.tb_a1_init_b = new System.Windows.Forms.TextBox();
            this.tb_a0_init_b = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.gbC = new System.Windows.Forms.GroupBox();
            this.tb_d1_init_c = new System.Windows.Forms.TextBox();
            this.tb_d0_init_c = new System.Windows.Forms.TextBox();
            this.tb_a1_init_c = new System.Windows.Forms.TextBox();
            this.tb_a0_init_c = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.gbD = new System.Windows.Forms.GroupBox();
            this.tb_d1_init_d = new System.Windows.Forms.TextBox();
            this.tb_d0_init_d = new System.Windows.Forms.TextBox();
            this.tb_a1_init_d = new System.Windows.Forms.TextBox();
            this.tb_a0_init_d = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.lblDatapathSize = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbA.SuspendLayout();
            this.gbB.SuspendLayout();
            this.gbC.SuspendLayout();
            this.gbD.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_a0_init_a
            // 
            this.lbl_a0_init_a.AutoSize = true;
            this.lbl_a0_init_a.Location = new System.Drawing.Point(7, 23);
            this.lbl_a0_init_a.Name = "lbl_a0_init_a";
            this.lbl_a0_init_a.Size = new System.Drawing.Size(53, 13);
            this.lbl_a0_init_a.TabIndex = 0;
            this.lbl_a0_init_a.Text = "a0_init_a:";
            // 
            // gbA
            // 
            this.gbA.Controls.Add(this.tb_d1_init_a);
            this.gbA.Controls.Add(this.tb_d0_init_a);
            this.gbA.Controls.Add(this.tb_a1_init_a);
            this.gbA.Controls.Add(this.tb_a0_init_a);
            this.gbA.Controls.Add(this.lbl_d1_init_a);
            this.gbA.Controls.Add(this.lbl_d0_init_a);
            this.gbA.Controls.Add(this.lbl_a1_init_a);
            this.gbA.Controls.Add(this.lbl_a0_init_a);
            this.gbA.Location = new System.Drawing.Point(8, 33);
            this.gbA.Name = "gbA";
            this.gbA.Size = new System.Drawing.Size(197, 139);
            this.gbA.TabIndex = 0;
            this.gbA.TabStop = false;
            this.gbA.Text = "DP \"_a\"";
            // 
            // tb_d1_init_a
            // 
            this.tb_d1_init_a.Location = new System.Drawing.Point(66, 103);
            this.tb_d1_init_a.Name = "tb_d1_init_a";
            this.tb_d1_init_a.Size = new System.Drawing.Size(100, 20);
            this.tb_d1_init_a.TabIndex = 14;
            // 
            // tb_d0_init_a
            // 
            this.tb_d0_init_a.Location = new System.Drawing.Point(66, 82);
            this.tb_d0_init_a.Name = "tb_d0_init_a";
            this.tb_d0_init_a.Size = new System.Drawing.Size(100, 20);
            this.tb_d0_init_a.TabIndex = 13;
            // 
            // tb_a1_init_a
            // 
            this.tb_a1_init_a.Location = new System.Drawing.Point(66, 41);
            this.tb_a1_init_a.Name = "tb_a1_init_a";
            this.tb_a1_init_a.Size = new System.Drawing.Size(100, 20);
            this.tb_a1_init_a.TabIndex = 12;
            // 
            // tb_a0_init_a
            // 
            this.tb_a0_init_a.Location = new System.Drawing.Point(66, 20);
            this.tb_a0_init_a.Name = "tb_a0_init_a";
            this.tb_a0_init_a.Size = new System.Drawing.Size(100, 20);
            this.tb_a0_init_a.TabIndex = 11;
            // 
            // lbl_d1_init_a
            // 
            this.lbl_d1_init_a.AutoSize = true;
            this.lbl_d1_init_a.Location = new System.Drawing.Point(7, 106);
            this.lbl_d1_init_a.Name = "lbl_d1_init_a";
            this.lbl_d1_init_a.Size = new System.Drawing.Size(53, 13);
            this.lbl_d1_init_a.TabIndex = 6;
            this.lbl_d1_init_a.Text = "d1_init_a:";
            // 
            // lbl_d0_init_a
            // 
            this.lbl_d0_init_a.AutoSize = true;
            this.lbl_d0_init_a.Location = new System.Drawing.Point(7, 85);
            this.lbl_d0_init_a.Name = "lbl_d0_init_a";
            this.lbl_d0_init_a.Size = new System.Drawing.Size(53, 13);
            this.lbl_d0_init_a.TabIndex = 4;
            this.lbl_d0_init_a.Text = "d0_init_a:";
            // 
            // lbl_a1_init_a
            // 
            this.lbl_a1_init_a.AutoSize = true;
            this.lbl_a1_init_a.Location = new System.Drawing.Point(7, 44);
            this.lbl_a1_init_a.Name = "lbl_a1_init_a";
            this.lbl_a1_init_a.Size = new System.Drawing.Size(53, 13);
            this.lbl_a1_init_a.TabIndex = 2;
            this.lbl_a1_init_a.Text = "a1_init_a:";
            // 
            // gbB
            // 
            this.gbB.Controls.Add(this.tb_d1_init_b);
            this.gbB.Controls.Add(this.tb_d0_init_b);
            this.gbB.Controls.Add(this.tb_a1_init_b);
            this.gbB.Controls.Add(this.tb_a0_init_b);
            this.gbB.Controls.Add(this.label9);
            this.gbB.Controls.Add(this.label10);
            this.gbB.Controls.Add(this.label11);
            this.gbB.Controls.Add(this.label12);
            this.gbB.Location = new System.Drawing.Point(211, 33);
            this.gbB.Name = "gbB";
            this.gbB.Size = new System.Drawing.Size(197, 139);
            this.gbB.TabIndex = 1;
            this.gbB.TabStop = false;
            this.gbB.Text = "DP \"_b\"";
            // 
            // tb_d1_init_b
            // 
            this.tb_d1_init_b.Location = new System.Drawing.Point(66, 103);
            this.tb_d1_init_b.Name = "tb_d1_init_b";
            this.tb_d1_init_b.Size = new System.Drawing.Size(100, 20);
            this.tb_d1_init_b.TabIndex = 20;
            // 
            // tb_d0_init_b
            // 
            this.tb_d0_init_b.Location = new System.Drawing.Point(66, 82);
            this.tb_d0_init_b.Name = "tb_d0_init_b";
            this.tb_d0_init_b.Size = new System.Drawing.Size(100, 20);
            this.tb_d0_init_b.TabIndex = 19;
            // 
            // tb_a1_init_b
            // 
            this.tb_a1_init_b.Location = new System.Drawing.Point(66, 41);
            this.tb_a1_init_b.Name = "tb_a1_init_b";
            this.tb_a1_init_b.Size = new System.Drawing.Size(100, 20);
            this.tb_a1_init_b.TabIndex = 18;
            // 
            // tb_a0_init_b
            // 
            this.tb_a0_init_b.Location = new System.Drawing.Point(66, 20);
            this.tb_a0_init_b.Name = "tb_a0_init_b";
            this.tb_a0_init_b.Size = new System.Drawing.Size(100, 20);
            this.tb_a0_init_b.TabIndex = 17;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(7, 106);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 13);
            this.label9.TabIndex = 6;
            this.label9.Text = "d1_init_b:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(7, 85);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 13);
            this.label10.TabIndex = 4;
            this.label10.Text = "d0_init_b:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(7, 44);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(53, 13);
            this.label11.TabIndex = 2;
            this.label11.Text = "a1_init_b:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(7, 23);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(53, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "a0_init_b:";
            // 
            // gbC
            // 
            this.gbC.Controls.Add(this.tb_d1_init_c);
            this.gbC.Controls.Add(this.tb_d0_init_c);
            this.gbC.Controls.Add(this.tb_a1_init_c);
            this.gbC.Controls.Add(this.tb_a0_init_c);
            this.gbC.Controls.Add(this.label15);
            this.gbC.Controls.Add(this.label16);
            this.gbC.Controls.Add(this.label17);
            this.gbC.Controls.Add(this.label18);
            this.gbC.Location = new System.Drawing.Point(414, 33);
            this.gbC.Name = "gbC";
            this.gbC.Size = new System.Drawing.Size(197, 139);
            this.gbC.TabIndex = 2;
            this.gbC.TabStop = false;
            this.gbC.Text = "DP \"_c\"";
            // 
            // tb_d1_init_c
            // 
            this.tb_d1_init_c.Location = new System.Drawing.Point(66, 103);
            this.tb_d1_init_c.Name = "tb_d1_init_c";
            this.tb_d1_init_c.Size = new System.Drawing.Size(100, 20);
            this.tb_d1_init_c.TabIndex = 26;
            // 
            // tb_d0_init_c
            // 
            this.tb_d0_init_c.Location = new System.Drawing.Point(66, 82);
            this.tb_d0_init_c.Name = "tb_d0_init_c";
            this.tb_d0_init_c.Size = new System.Drawing.Size(100, 20);
            this.tb_d0_init_c.TabIndex = 25;
            // 
            // tb_a1_init_c
            // 
            this.tb_a1_init_c.Location = new System.Drawing.Point(66, 41);
            this.tb_a1_init_c.Name = "tb_a1_init_c";
            this.tb_a1_init_c.Size = new System.Drawing.Size(100, 20);
            this.tb_a1_init_c.TabIndex = 24;
            // 
            // tb_a0_init_c
            // 
            this.tb_a0_init_c.Location = new System.Drawing.Point(66, 20);
            this.tb_a0_init_c.Name = "tb_a0_init_c";
            this.tb_a0_init_c.Size = new System.Drawing.Size(100, 20);
            this.tb_a0_init_c.TabIndex = 23;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(7, 106);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 13);
            this.label15.TabIndex = 6;
            this.label15.Text = "d1_init_c:";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(7, 85);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(53, 13);
            this.label16.TabIndex = 4;
            this.label16.Text = "d0_init_c:";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(7, 44);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(53, 13);
            this.label17.TabIndex = 2;
            this.label17.Text = "a1_init_c:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(7, 23);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(53, 13);
            this.label18.TabIndex = 0;
            this.label18.Text = "a0_init_c:";
            // 
            // gbD
            // 
            this.gbD.Controls.Add(this.tb_d1_init_d);
            this.gbD.Controls.Add(this.tb_d0_init_d);
            this.gbD.Controls.Add(this.tb_a1_init_d);
            this.gbD.Controls.Add(this.tb_a0_init_d);
            this.gbD.Controls.Add(this.label21);
            this.gbD.Controls.Add(this.label22);
            this.gbD.Controls.Add(this.label23);
            this.gbD.Controls.Add(this.label24);
            this.gbD.Location = new System.Drawing.Point(617, 33);
            this.gbD.Name = "gbD";
            this.gbD.Size = new System.Drawing.Size(197, 139);
            this.gbD.TabIndex = 3;
            this.gbD.TabStop = false;
            this.gbD.Text = "DP \"_d\"";
            // 
            // tb_d1_init_d
            // 
            this.tb_d1_init_d.Location = new System.Drawing.Point(66, 103);
            this.tb_d1_init_d.Name = "tb_d1_init_d";
            this.tb_d1_init_d.Size = new System.Drawing.Size(100, 20);
            this.tb_d1_init_d.TabIndex = 32;
            // 
            // tb_d0_init_d
            // 
            this.tb_d0_init_d.Location = new System.Drawing.Point(66, 82);
            this.tb_d0_init_d.Name = "tb_d0_init_d";
            this.tb_d0_init_d.Size = new System.Drawing.Size(100, 20);
            this.tb_d0_init_d.TabIndex = 31;
            // 
            // tb_a1_init_d
            // 
            this.tb_a1_init_d.Location = new System.Drawing.Point(66, 41);
            this.tb_a1_init_d.Name = "tb_a1_init_d";
            this.tb_a1_init_d.Size = new System.Drawing.Size(100, 20);
            this.tb_a1_init_d.TabIndex = 30;
            // 
            // tb_a0_init_d
            // 
            this.tb_a0_init_d.Location = new System.Drawing.Point(66, 20);
            this.tb_a0_init_d.Name = "tb_a0_init_d";
            this.tb_a0_init_d.Size = new System.Drawing.Size(100, 20);
            this.tb_a0_init_d.TabIndex = 29;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(7, 106);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(53, 13);
            this.label21.TabIndex = 6;
            this.label21.Text = "d1_init_d:";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(7, 85);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(53, 13);
            this.label22.TabIndex = 4;
            this.label22.Text = "d0_init_d:";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(7, 44);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(53, 13);
            this.label23.TabIndex = 2;
            this.label23.Text = "a1_init_d:";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(7, 23);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(53, 13);
            this.label24.TabIndex = 0;
            this.label24.Text = "a0_init_d:";
            // 
            // lblDatapathSize
            // 
            this.lblDatapathSize.AutoSize = true;
            this.lblDatapathSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDatapathSize.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblDatapathSize.Location = new System.Drawing.Point(5, 9);
            this.lblDatapathSize.Name = "lblDatapathSize";
            this.lblDatapathSize.Size = new System.Drawing.Size(79, 17);
            this.lblDatapathSize.TabIndex = 4;
            this.lblDatapathSize.Text = "Datapath:";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(8, 187);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(86, 24);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(100, 187);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 24);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CyfrmRegInitValues
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(826, 232);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblDatapathSize);
            this.Controls.Add(this.gbD);
            this.Controls.Add(this.gbC);
            this.Controls.Add(this.gbB);
            this.Controls.Add(this.gbA);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CyfrmRegInitValues";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Initial Register Values";
            this.Load += new System.EventHandler(this.frmRegInitValues_Load);
            this.gbA.ResumeLayout(false);
            this.gbA.PerformLayout();
            this.gbB.ResumeLayout(false);
            this.gbB.PerformLayout();
            this.gbC.ResumeLayout(false);
            this.gbC.PerformLayout();
            this.gbD.ResumeLayout(false);
            this.gbD.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lbl_a0_init_a;
        private System.Windows.Forms.GroupBox gbA;
        private System.Windows.Forms.Label lbl_d1_init_a;
        private System.Windows.Forms.Label lbl_d0_init_a;
        private System.Windows.Forms.Label lbl_a1_init_a;
        private System.Windows.Forms.GroupBox gbB;
        private System.Windows.Forms.GroupBox gbC;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.GroupBox gbD;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label lblDatapathSize;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox tb_a0_init_a;
        private System.Windows.Forms.TextBox tb_d1_init_a;
        private System.Windows.Forms.TextBox tb_d0_init_a;
        private System.Windows.Forms.TextBox tb_a1_init_a;
        private System.Windows.Forms.TextBox tb_d1_init_b;
        private System.Windows.Forms.TextBox tb_d0_init_b;
        private System.Windows.Forms.TextBox tb_a1_init_b;
        private System.Windows.Forms.TextBox tb_a0_init_b;
        private System.Windows.Forms.TextBox tb_d1_init_c;
        private System.Windows.Forms.TextBox tb_d0_init_c;
        private System.Windows.Forms.TextBox tb_a1_init_c;
        private System.Windows.Forms.TextBox tb_a0_init_c;
        private System.Windows.Forms.TextBox tb_d1_init_d;
        private System.Windows.Forms.TextBox tb_d0_init_d;
        private System.Windows.Forms.TextBox tb_a1_init_d;
        private System.Windows.Forms.TextBox tb_a0_init_d;
    }
}
