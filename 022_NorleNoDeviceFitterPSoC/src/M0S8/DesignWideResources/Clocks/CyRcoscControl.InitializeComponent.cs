/*
 * Lays out the RCOSC panel as two labels: an "Accuracy:" caption and, beside it, a value label.
 */
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base.Controls;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    partial class CyRcoscControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label m_lblAccuracy;
        /// <summary>
        /// Its "value" placeholder text is overwritten with the PPM range each time
        /// PutModelDataInEditor runs.
        /// </summary>
        private System.Windows.Forms.Label m_accuracyValueLabel;

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Neither part of this class assigns components, so it stays null and only the base
            // disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblAccuracy = new System.Windows.Forms.Label();
            this.m_accuracyValueLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // 
            // m_lblAccuracy
            // 
            this.m_lblAccuracy.AutoSize = true;
            this.m_lblAccuracy.BackColor = System.Drawing.Color.Transparent;
            this.m_lblAccuracy.ForeColor = System.Drawing.Color.Black;
            this.m_lblAccuracy.Location = new System.Drawing.Point(5, 31);
            this.m_lblAccuracy.Name = "m_lblAccuracy";
            this.m_lblAccuracy.Size = new System.Drawing.Size(70, 17);
            this.m_lblAccuracy.TabIndex = 0;
            this.m_lblAccuracy.Text = "Accuracy:";

            // 
            // m_accuracyValueLabel
            // 
            this.m_accuracyValueLabel.AutoSize = true;
            this.m_accuracyValueLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_accuracyValueLabel.ForeColor = System.Drawing.Color.Black;
            this.m_accuracyValueLabel.Location = new System.Drawing.Point(91, 31);
            this.m_accuracyValueLabel.Name = "m_accuracyValueLabel";
            this.m_accuracyValueLabel.Size = new System.Drawing.Size(42, 17);
            this.m_accuracyValueLabel.TabIndex = 5;
            this.m_accuracyValueLabel.Text = "value";

            // 
            // CyRcoscControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_accuracyValueLabel);
            this.Controls.Add(this.m_lblAccuracy);
            this.Name = "CyRcoscControl";
            this.Size = new System.Drawing.Size(214, 60);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
