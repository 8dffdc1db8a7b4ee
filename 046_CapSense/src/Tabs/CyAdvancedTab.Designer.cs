namespace CapSense.Tabs
{
    partial class CyAdvancedTab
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
                m_parameters.WidgetLayoutChanged -= new System.EventHandler(this.m_parameters_WidgetLayoutChanged);
                
                if (components != null) components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyAdvancedTab));
            this.m_tabControl = new System.Windows.Forms.TabControl();
            this.m_generalTabPage = new System.Windows.Forms.TabPage();
            this.m_csdTabPage = new System.Windows.Forms.TabPage();
            this.m_csxTabPage = new System.Windows.Forms.TabPage();
            this.m_isxTabPage = new System.Windows.Forms.TabPage();
            this.m_widgetTabPage = new System.Windows.Forms.TabPage();
            this.m_scanOrderTabPage = new System.Windows.Forms.TabPage();
            this.m_tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tabControl
            // 
            this.m_tabControl.Controls.Add(this.m_generalTabPage);
            this.m_tabControl.Controls.Add(this.m_csdTabPage);
            this.m_tabControl.Controls.Add(this.m_csxTabPage);
            this.m_tabControl.Controls.Add(this.m_isxTabPage);
            this.m_tabControl.Controls.Add(this.m_widgetTabPage);
            this.m_tabControl.Controls.Add(this.m_scanOrderTabPage);
            resources.ApplyResources(this.m_tabControl, "m_tabControl");
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            // 
            // m_generalTabPage
            // 
            resources.ApplyResources(this.m_generalTabPage, "m_generalTabPage");
            this.m_generalTabPage.Name = "m_generalTabPage";
            // 
            // m_csdTabPage
            // 
            resources.ApplyResources(this.m_csdTabPage, "m_csdTabPage");
            this.m_csdTabPage.Name = "m_csdTabPage";
            // 
            // m_csxTabPage
            // 
            resources.ApplyResources(this.m_csxTabPage, "m_csxTabPage");
            this.m_csxTabPage.Name = "m_csxTabPage";
            // 
            // m_isxTabPage
            // 
            this.m_isxTabPage.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_isxTabPage, "m_isxTabPage");
            this.m_isxTabPage.Name = "m_isxTabPage";
            // 
            // m_widgetTabPage
            // 
            resources.ApplyResources(this.m_widgetTabPage, "m_widgetTabPage");
            this.m_widgetTabPage.Name = "m_widgetTabPage";
            // 
            // m_scanOrderTabPage
            // 
            resources.ApplyResources(this.m_scanOrderTabPage, "m_scanOrderTabPage");
            this.m_scanOrderTabPage.Name = "m_scanOrderTabPage";
            // 
            // CyAdvancedTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tabControl);
            this.DoubleBuffered = true;
            this.Name = "CyAdvancedTab";
            this.m_tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl m_tabControl;
        private System.Windows.Forms.TabPage m_generalTabPage;
        private System.Windows.Forms.TabPage m_csdTabPage;
        private System.Windows.Forms.TabPage m_csxTabPage;
        private System.Windows.Forms.TabPage m_widgetTabPage;
        private System.Windows.Forms.TabPage m_scanOrderTabPage;
        private System.Windows.Forms.TabPage m_isxTabPage;

        private CyGeneralTab m_generalTab;
        private CyCsdTab m_csdTab;
        private CyCsxTab m_csxTab;
        private CyIsxTab m_isxTab;
        private CyWidgetTab m_widgetTab;
        private CyScanOrderTab m_scanOrderTab;
        private CapSense.Controls.CyInfoPanel m_csdInfo;
        private CapSense.Controls.CyInfoPanel m_csxInfo;
        private CapSense.Controls.CyInfoPanel m_isxInfo;
    }
}
