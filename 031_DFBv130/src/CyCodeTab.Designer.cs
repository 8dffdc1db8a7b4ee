namespace DFB_v1_30
{
    partial class CyCodeTab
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
            this.components = new System.ComponentModel.Container();
            this.m_outputRTB = new System.Windows.Forms.RichTextBox();
            this.rtbReportDG = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_asmB = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSimulate = new System.Windows.Forms.ToolStripButton();
            this.tsbNextStep = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.cb_compactor = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.propertyGridDebug = new System.Windows.Forms.PropertyGrid();
            this.dockManager1 = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
            this.toolWindowErrorList = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.toolWindowOutput = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.toolWindowDebug = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.listBus1 = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.listBus2 = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.m_asmInputRTB = new DFB_v1_30.CyDFBTextEditor();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolWindow1 = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.tsbBus1Import = new System.Windows.Forms.ToolStripButton();
            this.tsbBus1Export = new System.Windows.Forms.ToolStripButton();
            this.toolWindow2 = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.toolWindowContainer3 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.tsbBus2Import = new System.Windows.Forms.ToolStripButton();
            this.tsbBus2Export = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.rtbReportDG)).BeginInit();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.toolWindowErrorList.SuspendLayout();
            this.toolWindowOutput.SuspendLayout();
            this.toolWindowDebug.SuspendLayout();
            this.toolWindow1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.toolWindow2.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_outputRTB
            // 
            this.m_outputRTB.BackColor = System.Drawing.Color.White;
            this.m_outputRTB.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_outputRTB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_outputRTB.Font = new System.Drawing.Font("Lucida Console", 9F);
            this.m_outputRTB.Location = new System.Drawing.Point(0, 0);
            this.m_outputRTB.Margin = new System.Windows.Forms.Padding(4);
            this.m_outputRTB.Name = "m_outputRTB";
            this.m_outputRTB.ReadOnly = true;
            this.m_outputRTB.Size = new System.Drawing.Size(778, 85);
            this.m_outputRTB.TabIndex = 2;
            this.m_outputRTB.TabStop = false;
            this.m_outputRTB.Text = "";
            this.m_outputRTB.WordWrap = false;
            // 
            // rtbReportDG
            // 
            this.rtbReportDG.AllowUserToAddRows = false;
            this.rtbReportDG.AllowUserToDeleteRows = false;
            this.rtbReportDG.AllowUserToResizeColumns = false;
            this.rtbReportDG.AllowUserToResizeRows = false;
            this.rtbReportDG.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.rtbReportDG.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.rtbReportDG.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbReportDG.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.rtbReportDG.GridColor = System.Drawing.Color.WhiteSmoke;
            this.rtbReportDG.Location = new System.Drawing.Point(0, 0);
            this.rtbReportDG.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.rtbReportDG.MultiSelect = false;
            this.rtbReportDG.Name = "rtbReportDG";
            this.rtbReportDG.RowHeadersVisible = false;
            this.rtbReportDG.RowTemplate.Height = 24;
            this.rtbReportDG.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.rtbReportDG.Size = new System.Drawing.Size(778, 85);
            this.rtbReportDG.TabIndex = 12;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_asmB,
            this.toolStripSeparator1,
            this.tsbSimulate,
            this.tsbNextStep,
            this.toolStripSeparator3,
            this.cb_compactor,
            this.toolStripSeparator2});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(778, 25);
            this.toolStrip1.TabIndex = 6;
            this.toolStrip1.Text = "Optimize Assembly States";
            // 
            // m_asmB
            // 
            this.m_asmB.Image = global::DFB_v1_30.ResourceImg.build;
            this.m_asmB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_asmB.Name = "m_asmB";
            this.m_asmB.Size = new System.Drawing.Size(90, 22);
            this.m_asmB.Text = "Assemble";
            this.m_asmB.ToolTipText = "Assemble (F6)";
            this.m_asmB.Click += new System.EventHandler(this.Assemble);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbSimulate
            // 
            this.tsbSimulate.Image = global::DFB_v1_30.ResourceImg.run;
            this.tsbSimulate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSimulate.Name = "tsbSimulate";
            this.tsbSimulate.Size = new System.Drawing.Size(128, 22);
            this.tsbSimulate.Text = "Start Simulation";
            this.tsbSimulate.ToolTipText = "Start Simulation (F5)";
            this.tsbSimulate.Click += new System.EventHandler(this.Simulate);
            // 
            // tsbNextStep
            // 
            this.tsbNextStep.Image = global::DFB_v1_30.ResourceImg.run_step;
            this.tsbNextStep.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbNextStep.Name = "tsbNextStep";
            this.tsbNextStep.Size = new System.Drawing.Size(93, 22);
            this.tsbNextStep.Text = "Next Step";
            this.tsbNextStep.Click += new System.EventHandler(this.tsbNextStep_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // cb_compactor
            // 
            this.cb_compactor.CheckOnClick = true;
            this.cb_compactor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cb_compactor.Name = "cb_compactor";
            this.cb_compactor.Size = new System.Drawing.Size(181, 22);
            this.cb_compactor.Text = "Optimize Assembly States";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // propertyGridDebug
            // 
            this.propertyGridDebug.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridDebug.HelpVisible = false;
            this.propertyGridDebug.Location = new System.Drawing.Point(0, 0);
            this.propertyGridDebug.Margin = new System.Windows.Forms.Padding(4);
            this.propertyGridDebug.Name = "propertyGridDebug";
            this.propertyGridDebug.Size = new System.Drawing.Size(209, 208);
            this.propertyGridDebug.TabIndex = 9;
            this.propertyGridDebug.ToolbarVisible = false;
            // 
            // dockManager1
            // 
            this.dockManager1.AutoCreateToolWindowsForLayoutLoad = false;
            ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer visualStudio2005DockRenderer1 = new ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient1 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            multiColorLinearGradient1.Angle = 90F;
            multiColorLinearGradient1.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210)))));
            multiColorLinearGradient1.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210)))));
            visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotBackgroundFill = multiColorLinearGradient1;
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient2 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            multiColorLinearGradient2.Angle = 90F;
            multiColorLinearGradient2.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            multiColorLinearGradient2.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotPressedBackgroundFill = multiColorLinearGradient2;
            this.dockManager1.DockRenderer = visualStudio2005DockRenderer1;
            this.dockManager1.HostContainerControl = this;
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer visualStudio2005DocumentWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient3 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            multiColorLinearGradient3.Angle = 90F;
            multiColorLinearGradient3.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210)))));
            multiColorLinearGradient3.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210)))));
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient3;
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient4 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            multiColorLinearGradient4.Angle = 90F;
            multiColorLinearGradient4.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            multiColorLinearGradient4.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient4;
            this.dockManager1.TabbedMdiContainerTabStripRenderer = visualStudio2005DocumentWindowTabStripRenderer1;
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer visualStudio2005ToolWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient5 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            multiColorLinearGradient5.Angle = 90F;
            multiColorLinearGradient5.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210)))));
            multiColorLinearGradient5.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(189)))), ((int)(((byte)(210)))));
            visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient5;
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient6 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            multiColorLinearGradient6.Angle = 90F;
            multiColorLinearGradient6.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            multiColorLinearGradient6.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(156)))), ((int)(((byte)(187)))));
            visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient6;
            this.dockManager1.ToolWindowContainerTabStripRenderer = visualStudio2005ToolWindowTabStripRenderer1;
            this.dockManager1.ToolWindowsCanAutoHide = false;
            this.dockManager1.ToolWindowsCanClose = false;
            this.dockManager1.ToolWindowsCanFloat = false;
            // 
            // toolWindowErrorList
            // 
            this.toolWindowErrorList.Controls.Add(this.rtbReportDG);
            this.toolWindowErrorList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolWindowErrorList.DockedSize = new System.Drawing.Size(200, 132);
            this.toolWindowErrorList.DockManager = this.dockManager1;
            this.toolWindowErrorList.Image = global::DFB_v1_30.ResourceImg.Clipboard_Delete;
            this.toolWindowErrorList.Key = "ErrorList";
            this.toolWindowErrorList.Location = new System.Drawing.Point(0, 0);
            this.toolWindowErrorList.Margin = new System.Windows.Forms.Padding(4);
            this.toolWindowErrorList.Name = "toolWindowErrorList";
            this.toolWindowErrorList.Size = new System.Drawing.Size(778, 85);
            this.toolWindowErrorList.TabIndex = 0;
            this.toolWindowErrorList.Text = "Error List (E:0 W:0 N:0)";
            // 
            // toolWindowOutput
            // 
            this.toolWindowOutput.Controls.Add(this.m_outputRTB);
            this.toolWindowOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolWindowOutput.DockedSize = new System.Drawing.Size(200, 132);
            this.toolWindowOutput.DockManager = this.dockManager1;
            this.toolWindowOutput.Image = global::DFB_v1_30.ResourceImg.EditCodeHS;
            this.toolWindowOutput.Key = "Output";
            this.toolWindowOutput.Location = new System.Drawing.Point(0, 0);
            this.toolWindowOutput.Margin = new System.Windows.Forms.Padding(4);
            this.toolWindowOutput.Name = "toolWindowOutput";
            this.toolWindowOutput.Size = new System.Drawing.Size(778, 85);
            this.toolWindowOutput.TabIndex = 0;
            this.toolWindowOutput.Text = "Output";
            // 
            // toolWindowDebug
            // 
            this.toolWindowDebug.Controls.Add(this.propertyGridDebug);
            this.toolWindowDebug.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolWindowDebug.DockedSize = new System.Drawing.Size(209, 200);
            this.toolWindowDebug.DockManager = this.dockManager1;
            this.toolWindowDebug.Image = global::DFB_v1_30.ResourceImg.PropertiesHS;
            this.toolWindowDebug.Key = "SimulationProperties";
            this.toolWindowDebug.Location = new System.Drawing.Point(0, 0);
            this.toolWindowDebug.Margin = new System.Windows.Forms.Padding(4);
            this.toolWindowDebug.Name = "toolWindowDebug";
            this.toolWindowDebug.Size = new System.Drawing.Size(209, 208);
            this.toolWindowDebug.TabIndex = 0;
            this.toolWindowDebug.Text = "Simulation Properties";
            // 
            // listBus1
            // 
            this.listBus1.BracketHighlightingInclusive = true;
            this.listBus1.BracketHighlightingVisible = true;
            this.listBus1.CurrentLineHighlightingVisible = true;
            this.listBus1.Dock = System.Windows.Forms.DockStyle.Fill;
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this.listBus1.Document = document1;
            this.listBus1.Font = new System.Drawing.Font("Courier New", 9.75F);
            this.listBus1.IndentationGuidesVisible = false;
            this.listBus1.IndicatorMarginVisible = false;
            this.listBus1.LineNumberMarginVisible = true;
            this.listBus1.LineNumberMarginWidth = 20;
            this.listBus1.Location = new System.Drawing.Point(0, 25);
            this.listBus1.Margin = new System.Windows.Forms.Padding(4);
            this.listBus1.Name = "listBus1";
            ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer visualStudio2005SyntaxEditorRenderer1 = new ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer();
            visualStudio2005SyntaxEditorRenderer1.LineNumberMarginForeColor = System.Drawing.Color.LightSalmon;
            visualStudio2005SyntaxEditorRenderer1.ResetAllPropertiesOnSystemColorChange = false;
            this.listBus1.Renderer = visualStudio2005SyntaxEditorRenderer1;
            this.listBus1.SelectionMarginWidth = 6;
            this.listBus1.Size = new System.Drawing.Size(209, 183);
            this.listBus1.TabIndex = 3;
            this.listBus1.UseDisabledRenderingForReadOnlyMode = true;
            // 
            // listBus2
            // 
            this.listBus2.BracketHighlightingInclusive = true;
            this.listBus2.BracketHighlightingVisible = true;
            this.listBus2.CurrentLineHighlightingVisible = true;
            this.listBus2.Dock = System.Windows.Forms.DockStyle.Fill;
            ActiproSoftware.SyntaxEditor.Document document2 = new ActiproSoftware.SyntaxEditor.Document();
            this.listBus2.Document = document2;
            this.listBus2.Font = new System.Drawing.Font("Courier New", 9.75F);
            this.listBus2.IndentationGuidesVisible = false;
            this.listBus2.IndicatorMarginVisible = false;
            this.listBus2.LineNumberMarginVisible = true;
            this.listBus2.LineNumberMarginWidth = 20;
            this.listBus2.Location = new System.Drawing.Point(0, 25);
            this.listBus2.Margin = new System.Windows.Forms.Padding(4);
            this.listBus2.Name = "listBus2";
            ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer visualStudio2005SyntaxEditorRenderer2 = new ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer();
            visualStudio2005SyntaxEditorRenderer2.LineNumberMarginForeColor = System.Drawing.Color.LimeGreen;
            visualStudio2005SyntaxEditorRenderer2.ResetAllPropertiesOnSystemColorChange = false;
            this.listBus2.Renderer = visualStudio2005SyntaxEditorRenderer2;
            this.listBus2.SelectionMarginWidth = 6;
            this.listBus2.Size = new System.Drawing.Size(209, 183);
            this.listBus2.TabIndex = 4;
            this.listBus2.UseDisabledRenderingForReadOnlyMode = true;
            // 
            // m_asmInputRTB
            // 
            this.m_asmInputRTB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_asmInputRTB.Location = new System.Drawing.Point(0, 25);
            this.m_asmInputRTB.Margin = new System.Windows.Forms.Padding(5);
            this.m_asmInputRTB.MinimumSize = new System.Drawing.Size(300, 0);
            this.m_asmInputRTB.Name = "m_asmInputRTB";
            this.m_asmInputRTB.Size = new System.Drawing.Size(565, 255);
            this.m_asmInputRTB.TabIndex = 15;
            // 
            // toolWindow1
            // 
            this.toolWindow1.Controls.Add(this.listBus1);
            this.toolWindow1.Controls.Add(this.toolStrip2);
            this.toolWindow1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolWindow1.DockedSize = new System.Drawing.Size(209, 200);
            this.toolWindow1.DockManager = this.dockManager1;
            this.toolWindow1.Key = "Bus1Data";
            this.toolWindow1.Location = new System.Drawing.Point(0, 0);
            this.toolWindow1.Name = "toolWindow1";
            this.toolWindow1.Size = new System.Drawing.Size(209, 208);
            this.toolWindow1.TabIndex = 0;
            this.toolWindow1.Text = "Bus1";
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbBus1Import,
            this.tsbBus1Export});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(209, 25);
            this.toolStrip2.TabIndex = 4;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // tsbBus1Import
            // 
            this.tsbBus1Import.Image = global::DFB_v1_30.ResourceImg.imimport;
            this.tsbBus1Import.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbBus1Import.Name = "tsbBus1Import";
            this.tsbBus1Import.Size = new System.Drawing.Size(73, 22);
            this.tsbBus1Import.Text = "Import";
            this.tsbBus1Import.Click += new System.EventHandler(this.tsbBusImport_Click);
            // 
            // tsbBus1Export
            // 
            this.tsbBus1Export.Image = global::DFB_v1_30.ResourceImg.imsave;
            this.tsbBus1Export.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbBus1Export.Name = "tsbBus1Export";
            this.tsbBus1Export.Size = new System.Drawing.Size(70, 22);
            this.tsbBus1Export.Text = "Export";
            this.tsbBus1Export.Click += new System.EventHandler(this.tsbBusExport_Click);
            // 
            // toolWindow2
            // 
            this.toolWindow2.Controls.Add(this.listBus2);
            this.toolWindow2.Controls.Add(this.toolStrip3);
            this.toolWindow2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolWindow2.DockedSize = new System.Drawing.Size(209, 200);
            this.toolWindow2.DockManager = this.dockManager1;
            this.toolWindow2.Key = "Bus2Data";
            this.toolWindow2.Location = new System.Drawing.Point(0, 0);
            this.toolWindow2.Name = "toolWindow2";
            this.toolWindow2.Size = new System.Drawing.Size(209, 208);
            this.toolWindow2.TabIndex = 0;
            this.toolWindow2.Text = "Bus2";
            // 
            // toolWindowContainer3
            // 
            this.toolWindowContainer3.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolWindowContainer3.DockManager = this.dockManager1;
            this.toolWindowContainer3.Location = new System.Drawing.Point(565, 25);
            this.toolWindowContainer3.Name = "toolWindowContainer3";
            this.toolWindowContainer3.Size = new System.Drawing.Size(213, 255);
            this.toolWindowContainer3.TabIndex = 14;
            this.toolWindowContainer3.Controls.Add(this.toolWindow1);
            this.toolWindowContainer3.Controls.Add(this.toolWindow2);
            this.toolWindowContainer3.Controls.Add(this.toolWindowDebug);
            // 
            // toolWindowContainer1
            // 
            this.toolWindowContainer1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolWindowContainer1.DockManager = this.dockManager1;
            this.toolWindowContainer1.Location = new System.Drawing.Point(0, 280);
            this.toolWindowContainer1.Name = "toolWindowContainer1";
            this.toolWindowContainer1.Size = new System.Drawing.Size(778, 136);
            this.toolWindowContainer1.TabIndex = 16;
            this.toolWindowContainer1.Controls.Add(this.toolWindowOutput);
            this.toolWindowContainer1.Controls.Add(this.toolWindowErrorList);
            // 
            // toolStrip3
            // 
            this.toolStrip3.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbBus2Import,
            this.tsbBus2Export});
            this.toolStrip3.Location = new System.Drawing.Point(0, 0);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new System.Drawing.Size(209, 25);
            this.toolStrip3.TabIndex = 5;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // tsbBus2Import
            // 
            this.tsbBus2Import.Image = global::DFB_v1_30.ResourceImg.imimport;
            this.tsbBus2Import.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbBus2Import.Name = "tsbBus2Import";
            this.tsbBus2Import.Size = new System.Drawing.Size(73, 22);
            this.tsbBus2Import.Text = "Import";
            this.tsbBus2Import.Click += new System.EventHandler(this.tsbBusImport_Click);
            // 
            // tsbBus2Export
            // 
            this.tsbBus2Export.Image = global::DFB_v1_30.ResourceImg.imsave;
            this.tsbBus2Export.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbBus2Export.Name = "tsbBus2Export";
            this.tsbBus2Export.Size = new System.Drawing.Size(70, 22);
            this.tsbBus2Export.Text = "Export";
            this.tsbBus2Export.Click += new System.EventHandler(this.tsbBusExport_Click);
            // 
            // CyCodeTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.m_asmInputRTB);
            this.Controls.Add(this.toolWindowContainer3);
            this.Controls.Add(this.toolWindowContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "CyCodeTab";
            this.Size = new System.Drawing.Size(778, 416);
            ((System.ComponentModel.ISupportInitialize)(this.rtbReportDG)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.toolWindowErrorList.ResumeLayout(false);
            this.toolWindowOutput.ResumeLayout(false);
            this.toolWindowDebug.ResumeLayout(false);
            this.toolWindow1.ResumeLayout(false);
            this.toolWindow1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.toolWindow2.ResumeLayout(false);
            this.toolWindow2.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RichTextBox m_outputRTB;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton cb_compactor;
        private System.Windows.Forms.ToolStripButton m_asmB;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.DataGridView rtbReportDG;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbSimulate;
        private System.Windows.Forms.PropertyGrid propertyGridDebug;
        private ActiproSoftware.UIStudio.Dock.DockManager dockManager1;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindowErrorList;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindowOutput;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindowDebug;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor listBus1;

        private ActiproSoftware.SyntaxEditor.SyntaxEditor listBus2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbNextStep;
        private CyDFBTextEditor m_asmInputRTB;
        private System.Windows.Forms.ToolTip toolTip1;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindow1;
        private ActiproSoftware.UIStudio.Dock.ToolWindow toolWindow2;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer3;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton tsbBus1Import;
        private System.Windows.Forms.ToolStripButton tsbBus1Export;
        private System.Windows.Forms.ToolStrip toolStrip3;
        private System.Windows.Forms.ToolStripButton tsbBus2Import;
        private System.Windows.Forms.ToolStripButton tsbBus2Export;
    }
}
