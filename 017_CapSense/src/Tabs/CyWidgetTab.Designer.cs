namespace CapSense.Tabs
{
	partial class CyWidgetTab
	{
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyWidgetTab));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.m_treeView = new CapSense.Controls.CyMultiTreeView();
			this.m_panelLeft = new System.Windows.Forms.Panel();
			this.m_lblWidgetSensorList = new System.Windows.Forms.Label();
			this.m_propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.m_panelRight = new System.Windows.Forms.Panel();
			this.m_lblWidgetSensorParameters = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.m_panelLeft.SuspendLayout();
			this.m_panelRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.m_treeView);
			this.splitContainer1.Panel1.Controls.Add(this.m_panelLeft);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.m_propertyGrid);
			this.splitContainer1.Panel2.Controls.Add(this.m_panelRight);
			// 
			// m_treeView
			// 
			resources.ApplyResources(this.m_treeView, "m_treeView");
			this.m_treeView.HideSelection = false;
			this.m_treeView.MultiSelect = true;
			this.m_treeView.Name = "m_treeView";
			this.m_treeView.Tag = "WidgetList";
			this.m_treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_treeView_AfterSelect);
			// 
			// m_panelLeft
			// 
			this.m_panelLeft.Controls.Add(this.m_lblWidgetSensorList);
			resources.ApplyResources(this.m_panelLeft, "m_panelLeft");
			this.m_panelLeft.Name = "m_panelLeft";
			// 
			// m_lblWidgetSensorList
			// 
			resources.ApplyResources(this.m_lblWidgetSensorList, "m_lblWidgetSensorList");
			this.m_lblWidgetSensorList.Name = "m_lblWidgetSensorList";
			// 
			// m_propertyGrid
			// 
			resources.ApplyResources(this.m_propertyGrid, "m_propertyGrid");
			this.m_propertyGrid.Name = "m_propertyGrid";
			this.m_propertyGrid.Tag = "WidgetParameters";
			this.m_propertyGrid.ToolbarVisible = false;
			// 
			// m_panelRight
			// 
			this.m_panelRight.Controls.Add(this.m_lblWidgetSensorParameters);
			resources.ApplyResources(this.m_panelRight, "m_panelRight");
			this.m_panelRight.Name = "m_panelRight";
			// 
			// m_lblWidgetSensorParameters
			// 
			resources.ApplyResources(this.m_lblWidgetSensorParameters, "m_lblWidgetSensorParameters");
			this.m_lblWidgetSensorParameters.Name = "m_lblWidgetSensorParameters";
			// 
			// CyWidgetTab
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.DoubleBuffered = true;
			this.Name = "CyWidgetTab";
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.m_panelLeft.ResumeLayout(false);
			this.m_panelLeft.PerformLayout();
			this.m_panelRight.ResumeLayout(false);
			this.m_panelRight.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.SplitContainer splitContainer1;
		private CapSense.Controls.CyMultiTreeView m_treeView;
		private System.Windows.Forms.Panel m_panelLeft;
		private System.Windows.Forms.Label m_lblWidgetSensorList;
		private System.Windows.Forms.PropertyGrid m_propertyGrid;
		private System.Windows.Forms.Panel m_panelRight;
		private System.Windows.Forms.Label m_lblWidgetSensorParameters;
	}
}
