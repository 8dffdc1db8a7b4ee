/*
 * Designer part of the editor: builds the two panes, a packet panel with a title label and the
 * byte view, and a parameter panel with a title label and CyAdvParamView, separated by a splitter,
 * with layout taken from resources.
 */
#pragma warning disable 1591

namespace BLE_v3_64.Controls
{
    partial class CyAdvPacketEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing detaches the two table handlers that InitAdvParamTable attached,
                // before the designer components are released.
                m_dgvParams.CellValueChanged -= new System.EventHandler<NorleNo.Toolkit.TableView_v1.CyTableViewCellEventArgs>(m_dgvParams_CellValueChanged);
                m_dgvParams.RowCheckedChanged -= new System.EventHandler<NorleNo.Toolkit.TableView_v1.CyTableViewRowEventArgs>(m_dgvParams_RowCheckedChanged);
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyAdvPacketEditor));
            this.m_pnlDgv = new System.Windows.Forms.Panel();
            this.m_dgvPacket = new BelmeRixAdvertisementPacketView();
            this.m_pnlPacketHeader = new System.Windows.Forms.Panel();
            this.m_lblPackeTitle = new System.Windows.Forms.Label();
            this.m_pnlParamsHeader = new System.Windows.Forms.Panel();
            this.m_lblParamsTitle = new System.Windows.Forms.Label();
            this.m_pnlParams = new System.Windows.Forms.Panel();
            this.m_paramsView = new BLE_v3_64.Controls.CyAdvParamView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.m_pnlDgv.SuspendLayout();
            this.m_pnlPacketHeader.SuspendLayout();
            this.m_pnlParamsHeader.SuspendLayout();
            this.m_pnlParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlDgv
            // 
            resources.ApplyResources(this.m_pnlDgv, "m_pnlDgv");
            this.m_pnlDgv.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pnlDgv.Controls.Add(this.m_dgvPacket);
            this.m_pnlDgv.Controls.Add(this.m_pnlPacketHeader);
            this.m_pnlDgv.Name = "m_pnlDgv";
            // 
            // m_dgvPacket
            // 
            resources.ApplyResources(this.m_dgvPacket, "m_dgvPacket");
            this.m_dgvPacket.Name = "m_dgvPacket";
            this.m_dgvPacket.TabStop = false;
            // 
            // m_pnlPacketHeader
            // 
            this.m_pnlPacketHeader.Controls.Add(this.m_lblPackeTitle);
            resources.ApplyResources(this.m_pnlPacketHeader, "m_pnlPacketHeader");
            this.m_pnlPacketHeader.Name = "m_pnlPacketHeader";
            // 
            // m_lblPackeTitle
            // 
            resources.ApplyResources(this.m_lblPackeTitle, "m_lblPackeTitle");
            this.m_lblPackeTitle.Name = "m_lblPackeTitle";
            // 
            // m_pnlParamsHeader
            // 
            this.m_pnlParamsHeader.Controls.Add(this.m_lblParamsTitle);
            resources.ApplyResources(this.m_pnlParamsHeader, "m_pnlParamsHeader");
            this.m_pnlParamsHeader.Name = "m_pnlParamsHeader";
            // 
            // m_lblParamsTitle
            // 
            resources.ApplyResources(this.m_lblParamsTitle, "m_lblParamsTitle");
            this.m_lblParamsTitle.Name = "m_lblParamsTitle";
            // 
            // m_pnlParams
            // 
            this.m_pnlParams.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pnlParams.Controls.Add(this.m_paramsView);
            this.m_pnlParams.Controls.Add(this.m_pnlParamsHeader);
            resources.ApplyResources(this.m_pnlParams, "m_pnlParams");
            this.m_pnlParams.Name = "m_pnlParams";
            // 
            // m_paramsView
            // 
            resources.ApplyResources(this.m_paramsView, "m_paramsView");
            this.m_paramsView.Name = "m_paramsView";
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.m_pnlDgv);
            this.Controls.Add(this.m_pnlParams);
            this.Name = "CyAdvPacketEditor";
            this.m_pnlDgv.ResumeLayout(false);
            this.m_pnlPacketHeader.ResumeLayout(false);
            this.m_pnlPacketHeader.PerformLayout();
            this.m_pnlParamsHeader.ResumeLayout(false);
            this.m_pnlParamsHeader.PerformLayout();
            this.m_pnlParams.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// m_lblPackeTitle also carries the packet-too-long error, and m_lblParamsTitle shows the
        /// parameter title.
        /// </summary>
        private System.Windows.Forms.Panel m_pnlDgv;
        private BLE_v3_64.Controls.BelmeRixAdvertisementPacketView m_dgvPacket;
        private System.Windows.Forms.Label m_lblPackeTitle;
        private BLE_v3_64.Controls.CyAdvParamView m_paramsView;
        private System.Windows.Forms.Panel m_pnlPacketHeader;
        private System.Windows.Forms.Panel m_pnlParamsHeader;
        private System.Windows.Forms.Label m_lblParamsTitle;
        private System.Windows.Forms.Panel m_pnlParams;
        private System.Windows.Forms.Splitter splitter1;
    }
}

#pragma warning restore 1591
