#region NameSpaces


using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion // NameSpaces

namespace CapSense.Tuner.Controls
{
    partial class CySplitContainer
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        #region Private methods

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.m_leftPanel = new System.Windows.Forms.Panel();
            this.m_topSplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_middleSplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_bottomSplitContainer = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.m_topSplitContainer)).BeginInit();
            this.m_topSplitContainer.Panel2.SuspendLayout();
            this.m_topSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_middleSplitContainer)).BeginInit();
            this.m_middleSplitContainer.Panel2.SuspendLayout();
            this.m_middleSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_bottomSplitContainer)).BeginInit();
            this.m_bottomSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_leftPanel
            // 
            this.m_leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_leftPanel.Location = new System.Drawing.Point(0, 0);
            this.m_leftPanel.Margin = new System.Windows.Forms.Padding(4);
            this.m_leftPanel.Name = "m_leftPanel";
            this.m_leftPanel.Size = new System.Drawing.Size(16, 734);
            this.m_leftPanel.TabIndex = 28;
            // 
            // m_topSplitContainer
            // 
            this.m_topSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_topSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_topSplitContainer.Location = new System.Drawing.Point(16, 0);
            this.m_topSplitContainer.Margin = new System.Windows.Forms.Padding(4);
            this.m_topSplitContainer.Name = "m_topSplitContainer";
            this.m_topSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_topSplitContainer.Panel1
            // 
            this.m_topSplitContainer.Panel1.BackColor = System.Drawing.SystemColors.Control;
            // 
            // m_topSplitContainer.Panel2
            // 
            this.m_topSplitContainer.Panel2.Controls.Add(this.m_middleSplitContainer);
            this.m_topSplitContainer.Size = new System.Drawing.Size(786, 734);
            this.m_topSplitContainer.SplitterDistance = 172;
            this.m_topSplitContainer.TabIndex = 1;
            // 
            // m_middleSplitContainer
            // 
            this.m_middleSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_middleSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_middleSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_middleSplitContainer.Margin = new System.Windows.Forms.Padding(4);
            this.m_middleSplitContainer.Name = "m_middleSplitContainer";
            this.m_middleSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_middleSplitContainer.Panel1
            // 
            this.m_middleSplitContainer.Panel1.BackColor = System.Drawing.SystemColors.Control;
            // 
            // m_middleSplitContainer.Panel2
            // 
            this.m_middleSplitContainer.Panel2.Controls.Add(this.m_bottomSplitContainer);
            this.m_middleSplitContainer.Size = new System.Drawing.Size(786, 558);
            this.m_middleSplitContainer.SplitterDistance = 172;
            this.m_middleSplitContainer.TabIndex = 0;
            // 
            // m_bottomSplitContainer
            // 
            this.m_bottomSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_bottomSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_bottomSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_bottomSplitContainer.Margin = new System.Windows.Forms.Padding(4);
            this.m_bottomSplitContainer.Name = "m_bottomSplitContainer";
            this.m_bottomSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.m_bottomSplitContainer.Size = new System.Drawing.Size(786, 382);
            this.m_bottomSplitContainer.SplitterDistance = 188;
            this.m_bottomSplitContainer.TabIndex = 0;
            // 
            // CySplitContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_topSplitContainer);
            this.Controls.Add(this.m_leftPanel);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "CySplitContainer";
            this.Size = new System.Drawing.Size(802, 734);
            this.m_topSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_topSplitContainer)).EndInit();
            this.m_topSplitContainer.ResumeLayout(false);
            this.m_middleSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_middleSplitContainer)).EndInit();
            this.m_middleSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_bottomSplitContainer)).EndInit();
            this.m_bottomSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion // Private methods

        #endregion // Component Designer generated code

        private System.Windows.Forms.Panel m_leftPanel;
        private System.Windows.Forms.SplitContainer m_topSplitContainer;
        private System.Windows.Forms.SplitContainer m_middleSplitContainer;
        private System.Windows.Forms.SplitContainer m_bottomSplitContainer;
    }

}
