#pragma warning disable 1591

namespace LIN_v5_0
{
    partial class CySignalContainer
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
                if (_FindSignalsForm != null)
                {
                    _FindSignalsForm.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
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
            CySignalAppearance cySignalAppearance1 = new CySignalAppearance();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            GarbeRiaFrameAppearance garbeRiaFrameAppearance1 = new GarbeRiaFrameAppearance();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
            CySignalAppearance cySignalAppearance2 = new CySignalAppearance();
            System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CySignalContainer));
            this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
            this.splitContainersLegend = new System.Windows.Forms.SplitContainer();
            this.splitSignalContainers = new System.Windows.Forms.SplitContainer();
            this.gbSignalPocket = new System.Windows.Forms.GroupBox();
            this.SignalPocket = new CySignalPocket();
            this.gbFramesSignals = new System.Windows.Forms.GroupBox();
            this.DataFramesSet = new GarbeRiaFramesSet();
            this.gbLegend = new System.Windows.Forms.GroupBox();
            this.Legend = new CySignalLegend();
            this.tsSignal = new System.Windows.Forms.ToolStrip();
            this.butAddSignal = new System.Windows.Forms.ToolStripButton();
            this.butDeleteSignal = new System.Windows.Forms.ToolStripButton();
            this.butDuplicateSignal = new System.Windows.Forms.ToolStripButton();
            this.butDeleteAllSignals = new System.Windows.Forms.ToolStripButton();
            this.tsSignalSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.butSignalProperties = new System.Windows.Forms.ToolStripButton();
            this.butFindSignal = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.butSort = new System.Windows.Forms.ToolStripDropDownButton();
            this.butSortByName = new System.Windows.Forms.ToolStripMenuItem();
            this.butSortByLength = new System.Windows.Forms.ToolStripMenuItem();
            this.butSortByTypes = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.butRenumberSignals = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.butAutoFill = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.butMoveSignalToPocket = new System.Windows.Forms.ToolStripButton();
            this.butMoveAllSignalsToPocket = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.butShowETFrames = new System.Windows.Forms.ToolStripButton();
            this.butShowLegend = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.labSignalTransparency = new System.Windows.Forms.ToolStripLabel();
            this.trbTransparency = new LIN_v5_0.ToolStrip.JalvaLortripTrackBar();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.butPageSetup = new System.Windows.Forms.ToolStripButton();
            this.butPrintPreview = new System.Windows.Forms.ToolStripButton();
            this.butPrint = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainersLegend)).BeginInit();
            this.splitContainersLegend.Panel1.SuspendLayout();
            this.splitContainersLegend.Panel2.SuspendLayout();
            this.splitContainersLegend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitSignalContainers)).BeginInit();
            this.splitSignalContainers.Panel1.SuspendLayout();
            this.splitSignalContainers.Panel2.SuspendLayout();
            this.splitSignalContainers.SuspendLayout();
            this.gbSignalPocket.SuspendLayout();
            this.gbFramesSignals.SuspendLayout();
            this.gbLegend.SuspendLayout();
            this.tsSignal.SuspendLayout();
            this.SuspendLayout();
            // 
            // BottomToolStripPanel
            // 
            this.BottomToolStripPanel.Location = new System.Drawing.Point(0, 0);
            this.BottomToolStripPanel.Name = "BottomToolStripPanel";
            this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.BottomToolStripPanel.Size = new System.Drawing.Size(0, 0);
            // 
            // TopToolStripPanel
            // 
            this.TopToolStripPanel.Location = new System.Drawing.Point(0, 0);
            this.TopToolStripPanel.Name = "TopToolStripPanel";
            this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.TopToolStripPanel.Size = new System.Drawing.Size(0, 0);
            // 
            // RightToolStripPanel
            // 
            this.RightToolStripPanel.Location = new System.Drawing.Point(0, 0);
            this.RightToolStripPanel.Name = "RightToolStripPanel";
            this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.RightToolStripPanel.Size = new System.Drawing.Size(0, 0);
            // 
            // LeftToolStripPanel
            // 
            this.LeftToolStripPanel.Location = new System.Drawing.Point(0, 0);
            this.LeftToolStripPanel.Name = "LeftToolStripPanel";
            this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.LeftToolStripPanel.Size = new System.Drawing.Size(0, 0);
            // 
            // ContentPanel
            // 
            this.ContentPanel.BackColor = System.Drawing.Color.Transparent;
            this.ContentPanel.Size = new System.Drawing.Size(851, 691);
            // 
            // splitContainersLegend
            // 
            this.splitContainersLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainersLegend.Location = new System.Drawing.Point(0, 25);
            this.splitContainersLegend.Name = "splitContainersLegend";
            this.splitContainersLegend.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainersLegend.Panel1
            // 
            this.splitContainersLegend.Panel1.Controls.Add(this.splitSignalContainers);
            // 
            // splitContainersLegend.Panel2
            // 
            this.splitContainersLegend.Panel2.Controls.Add(this.gbLegend);
            this.splitContainersLegend.Panel2.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.splitContainersLegend.Size = new System.Drawing.Size(851, 691);
            this.splitContainersLegend.SplitterDistance = 442;
            this.splitContainersLegend.TabIndex = 11;
            // 
            // splitSignalContainers
            // 
            this.splitSignalContainers.BackColor = System.Drawing.Color.Transparent;
            this.splitSignalContainers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitSignalContainers.Location = new System.Drawing.Point(0, 0);
            this.splitSignalContainers.Name = "splitSignalContainers";
            // 
            // splitSignalContainers.Panel1
            // 
            this.splitSignalContainers.Panel1.Controls.Add(this.gbSignalPocket);
            this.splitSignalContainers.Panel1.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.splitSignalContainers.Panel1MinSize = 120;
            // 
            // splitSignalContainers.Panel2
            // 
            this.splitSignalContainers.Panel2.Controls.Add(this.gbFramesSignals);
            this.splitSignalContainers.Panel2.Padding = new System.Windows.Forms.Padding(0, 5, 5, 0);
            this.splitSignalContainers.Panel2MinSize = 120;
            this.splitSignalContainers.Size = new System.Drawing.Size(851, 442);
            this.splitSignalContainers.SplitterDistance = 214;
            this.splitSignalContainers.TabIndex = 10;
            // 
            // gbSignalPocket
            // 
            this.gbSignalPocket.Controls.Add(this.SignalPocket);
            this.gbSignalPocket.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbSignalPocket.Location = new System.Drawing.Point(5, 5);
            this.gbSignalPocket.Name = "gbSignalPocket";
            this.gbSignalPocket.Size = new System.Drawing.Size(209, 437);
            this.gbSignalPocket.TabIndex = 6;
            this.gbSignalPocket.TabStop = false;
            this.gbSignalPocket.Text = "Unplaced signals";
            // 
            // SignalPocket
            // 
            this.SignalPocket.AllowDrop = true;
            this.SignalPocket.AutoScroll = true;
            this.SignalPocket.BackColor = System.Drawing.Color.PaleGoldenrod;
            cySignalAppearance1.NameFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            stringFormat1.Alignment = System.Drawing.StringAlignment.Center;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
            cySignalAppearance1.NameFormat = stringFormat1;
            this.SignalPocket.DefaultSignalAppearance = cySignalAppearance1;
            this.SignalPocket.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SignalPocket.IsFocused = false;
            this.SignalPocket.Location = new System.Drawing.Point(3, 16);
            this.SignalPocket.Name = "SignalPocket";
            this.SignalPocket.SelectedSignal = null;
            this.SignalPocket.ShowToolTips = true;
            this.SignalPocket.SignalContainer = null;
            this.SignalPocket.Size = new System.Drawing.Size(203, 418);
            this.SignalPocket.SortOrder = SignalsSortOrder.None;
            this.SignalPocket.TabIndex = 0;
            // 
            // gbFramesSignals
            // 
            this.gbFramesSignals.Controls.Add(this.DataFramesSet);
            this.gbFramesSignals.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbFramesSignals.Location = new System.Drawing.Point(0, 5);
            this.gbFramesSignals.Name = "gbFramesSignals";
            this.gbFramesSignals.Size = new System.Drawing.Size(628, 437);
            this.gbFramesSignals.TabIndex = 1;
            this.gbFramesSignals.TabStop = false;
            this.gbFramesSignals.Text = "Frames && signals relations";
            // 
            // DataFramesSet
            // 
            this.DataFramesSet.AllowDrop = true;
            this.DataFramesSet.AutoScroll = true;
            this.DataFramesSet.AutoScrollMinSize = new System.Drawing.Size(20, 20);
            this.DataFramesSet.BackColor = System.Drawing.Color.PaleGoldenrod;
            garbeRiaFrameAppearance1.ByteNameFont = new System.Drawing.Font("Times New Roman", 8F);
            stringFormat2.Alignment = System.Drawing.StringAlignment.Center;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.Character;
            garbeRiaFrameAppearance1.ByteNameFormat = stringFormat2;
            garbeRiaFrameAppearance1.NameFont = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat3.Trimming = System.Drawing.StringTrimming.Character;
            garbeRiaFrameAppearance1.NameFormat = stringFormat3;
            this.DataFramesSet.DefaultFrameAppearance = garbeRiaFrameAppearance1;
            cySignalAppearance2.NameFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            stringFormat4.Alignment = System.Drawing.StringAlignment.Center;
            stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat4.Trimming = System.Drawing.StringTrimming.Character;
            cySignalAppearance2.NameFormat = stringFormat4;
            this.DataFramesSet.DefaultSignalAppearance = cySignalAppearance2;
            this.DataFramesSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataFramesSet.DrawFocusBorder = true;
            this.DataFramesSet.IsFocused = false;
            this.DataFramesSet.Location = new System.Drawing.Point(3, 16);
            this.DataFramesSet.Name = "DataFramesSet";
            this.DataFramesSet.Offset = new System.Drawing.Point(20, 20);
            this.DataFramesSet.SelectedSignal = null;
            this.DataFramesSet.ShowETFrames = true;
            this.DataFramesSet.ShowToolTips = true;
            this.DataFramesSet.SignalContainer = null;
            this.DataFramesSet.SignalsOpacity = 80;
            this.DataFramesSet.Size = new System.Drawing.Size(622, 418);
            this.DataFramesSet.TabIndex = 0;
            // 
            // gbLegend
            // 
            this.gbLegend.Controls.Add(this.Legend);
            this.gbLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbLegend.Location = new System.Drawing.Point(5, 0);
            this.gbLegend.Name = "gbLegend";
            this.gbLegend.Size = new System.Drawing.Size(841, 240);
            this.gbLegend.TabIndex = 7;
            this.gbLegend.TabStop = false;
            this.gbLegend.Text = "Legend";
            // 
            // Legend
            // 
            this.Legend.AllowOnSignalChanged = true;
            this.Legend.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.Legend.ColorAllLine = false;
            this.Legend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Legend.Group = CySignalLegend.CySignalsGroups.LOCATION;
            this.Legend.Location = new System.Drawing.Point(3, 16);
            this.Legend.Margin = new System.Windows.Forms.Padding(4);
            this.Legend.Name = "Legend";
            this.Legend.Size = new System.Drawing.Size(835, 221);
            this.Legend.TabIndex = 0;
            // 
            // tsSignal
            // 
            this.tsSignal.BackColor = System.Drawing.Color.Transparent;
            this.tsSignal.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsSignal.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butAddSignal,
            this.butDeleteSignal,
            this.butDuplicateSignal,
            this.butDeleteAllSignals,
            this.tsSignalSeparator1,
            this.butSignalProperties,
            this.butFindSignal,
            this.toolStripSeparator1,
            this.butSort,
            this.toolStripSeparator9,
            this.butRenumberSignals,
            this.toolStripSeparator5,
            this.butAutoFill,
            this.toolStripSeparator6,
            this.butMoveSignalToPocket,
            this.butMoveAllSignalsToPocket,
            this.toolStripSeparator4,
            this.butShowETFrames,
            this.butShowLegend,
            this.toolStripSeparator7,
            this.labSignalTransparency,
            this.trbTransparency,
            this.toolStripSeparator8,
            this.butPageSetup,
            this.butPrintPreview,
            this.butPrint});
            this.tsSignal.Location = new System.Drawing.Point(0, 0);
            this.tsSignal.Name = "tsSignal";
            this.tsSignal.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsSignal.Size = new System.Drawing.Size(851, 25);
            this.tsSignal.TabIndex = 13;
            // 
            // butAddSignal
            // 
            this.butAddSignal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butAddSignal.Image = ((System.Drawing.Image)(resources.GetObject("butAddSignal.Image")));
            this.butAddSignal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butAddSignal.Name = "butAddSignal";
            this.butAddSignal.Size = new System.Drawing.Size(23, 22);
            this.butAddSignal.Text = "&Add signal";
            // 
            // butDeleteSignal
            // 
            this.butDeleteSignal.BackColor = System.Drawing.Color.Transparent;
            this.butDeleteSignal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butDeleteSignal.Image = ((System.Drawing.Image)(resources.GetObject("butDeleteSignal.Image")));
            this.butDeleteSignal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butDeleteSignal.Name = "butDeleteSignal";
            this.butDeleteSignal.Size = new System.Drawing.Size(23, 22);
            this.butDeleteSignal.Text = "&Delete signal";
            // 
            // butDuplicateSignal
            // 
            this.butDuplicateSignal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butDuplicateSignal.Image = ((System.Drawing.Image)(resources.GetObject("butDuplicateSignal.Image")));
            this.butDuplicateSignal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butDuplicateSignal.Name = "butDuplicateSignal";
            this.butDuplicateSignal.Size = new System.Drawing.Size(23, 22);
            this.butDuplicateSignal.Text = "&Clone signal";
            // 
            // butDeleteAllSignals
            // 
            this.butDeleteAllSignals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butDeleteAllSignals.Image = ((System.Drawing.Image)(resources.GetObject("butDeleteAllSignals.Image")));
            this.butDeleteAllSignals.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butDeleteAllSignals.Name = "butDeleteAllSignals";
            this.butDeleteAllSignals.Size = new System.Drawing.Size(23, 22);
            this.butDeleteAllSignals.Text = "Delete &all signals";
            // 
            // tsSignalSeparator1
            // 
            this.tsSignalSeparator1.Name = "tsSignalSeparator1";
            this.tsSignalSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // butSignalProperties
            // 
            this.butSignalProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butSignalProperties.Image = ((System.Drawing.Image)(resources.GetObject("butSignalProperties.Image")));
            this.butSignalProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butSignalProperties.Name = "butSignalProperties";
            this.butSignalProperties.Size = new System.Drawing.Size(23, 22);
            this.butSignalProperties.Text = "Signal &properties";
            // 
            // butFindSignal
            // 
            this.butFindSignal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butFindSignal.Image = ((System.Drawing.Image)(resources.GetObject("butFindSignal.Image")));
            this.butFindSignal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butFindSignal.Name = "butFindSignal";
            this.butFindSignal.Size = new System.Drawing.Size(23, 22);
            this.butFindSignal.Text = "&Find signal";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // butSort
            // 
            this.butSort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butSortByName,
            this.butSortByLength,
            this.butSortByTypes});
            this.butSort.Image = ((System.Drawing.Image)(resources.GetObject("butSort.Image")));
            this.butSort.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butSort.Name = "butSort";
            this.butSort.Size = new System.Drawing.Size(29, 22);
            this.butSort.Text = "&Sort signals";
            // 
            // butSortByName
            // 
            this.butSortByName.Image = ((System.Drawing.Image)(resources.GetObject("butSortByName.Image")));
            this.butSortByName.Name = "butSortByName";
            this.butSortByName.Size = new System.Drawing.Size(153, 22);
            this.butSortByName.Text = "Sort by &names";
            // 
            // butSortByLength
            // 
            this.butSortByLength.Image = ((System.Drawing.Image)(resources.GetObject("butSortByLength.Image")));
            this.butSortByLength.Name = "butSortByLength";
            this.butSortByLength.Size = new System.Drawing.Size(153, 22);
            this.butSortByLength.Text = "Sort by &lengths";
            // 
            // butSortByTypes
            // 
            this.butSortByTypes.Image = ((System.Drawing.Image)(resources.GetObject("butSortByTypes.Image")));
            this.butSortByTypes.Name = "butSortByTypes";
            this.butSortByTypes.Size = new System.Drawing.Size(153, 22);
            this.butSortByTypes.Text = "Sort by &types";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            // 
            // butRenumberSignals
            // 
            this.butRenumberSignals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butRenumberSignals.Image = ((System.Drawing.Image)(resources.GetObject("butRenumberSignals.Image")));
            this.butRenumberSignals.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butRenumberSignals.Name = "butRenumberSignals";
            this.butRenumberSignals.Size = new System.Drawing.Size(23, 22);
            this.butRenumberSignals.Text = "toolStripButton1";
            this.butRenumberSignals.ToolTipText = "Renumber signals ID\'s";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // butAutoFill
            // 
            this.butAutoFill.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butAutoFill.Image = ((System.Drawing.Image)(resources.GetObject("butAutoFill.Image")));
            this.butAutoFill.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butAutoFill.Name = "butAutoFill";
            this.butAutoFill.Size = new System.Drawing.Size(23, 22);
            this.butAutoFill.Text = "Auto f&ill frames";
            this.butAutoFill.Visible = false;
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator6.Visible = false;
            // 
            // butMoveSignalToPocket
            // 
            this.butMoveSignalToPocket.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butMoveSignalToPocket.Image = ((System.Drawing.Image)(resources.GetObject("butMoveSignalToPocket.Image")));
            this.butMoveSignalToPocket.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butMoveSignalToPocket.Name = "butMoveSignalToPocket";
            this.butMoveSignalToPocket.Size = new System.Drawing.Size(23, 22);
            this.butMoveSignalToPocket.Text = "Move signal to the &unplaced signals";
            // 
            // butMoveAllSignalsToPocket
            // 
            this.butMoveAllSignalsToPocket.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butMoveAllSignalsToPocket.Image = ((System.Drawing.Image)(resources.GetObject("butMoveAllSignalsToPocket.Image")));
            this.butMoveAllSignalsToPocket.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butMoveAllSignalsToPocket.Name = "butMoveAllSignalsToPocket";
            this.butMoveAllSignalsToPocket.Size = new System.Drawing.Size(23, 22);
            this.butMoveAllSignalsToPocket.Text = "Move all signals to the unplaced signals";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // butShowETFrames
            // 
            this.butShowETFrames.Checked = true;
            this.butShowETFrames.CheckOnClick = true;
            this.butShowETFrames.CheckState = System.Windows.Forms.CheckState.Checked;
            this.butShowETFrames.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butShowETFrames.Image = ((System.Drawing.Image)(resources.GetObject("butShowETFrames.Image")));
            this.butShowETFrames.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butShowETFrames.Name = "butShowETFrames";
            this.butShowETFrames.Size = new System.Drawing.Size(23, 22);
            this.butShowETFrames.Text = "Show/hide event-triggered frames";
            // 
            // butShowLegend
            // 
            this.butShowLegend.Checked = true;
            this.butShowLegend.CheckOnClick = true;
            this.butShowLegend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.butShowLegend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butShowLegend.Image = ((System.Drawing.Image)(resources.GetObject("butShowLegend.Image")));
            this.butShowLegend.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butShowLegend.Name = "butShowLegend";
            this.butShowLegend.Size = new System.Drawing.Size(23, 22);
            this.butShowLegend.Text = "Show/hide legend";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // labSignalTransparency
            // 
            this.labSignalTransparency.Name = "labSignalTransparency";
            this.labSignalTransparency.Size = new System.Drawing.Size(118, 22);
            this.labSignalTransparency.Text = "Signals transparency:";
            // 
            // trbTransparency
            // 
            this.trbTransparency.AutoSize = false;
            this.trbTransparency.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.trbTransparency.Image = ((System.Drawing.Image)(resources.GetObject("trbTransparency.Image")));
            this.trbTransparency.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.trbTransparency.Maximum = 90;
            this.trbTransparency.Name = "trbTransparency";
            this.trbTransparency.Padding = new System.Windows.Forms.Padding(1);
            this.trbTransparency.Size = new System.Drawing.Size(100, 20);
            this.trbTransparency.Text = "trackBarEx1";
            this.trbTransparency.Value = 20;
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // butPageSetup
            // 
            this.butPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPageSetup.Image = ((System.Drawing.Image)(resources.GetObject("butPageSetup.Image")));
            this.butPageSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPageSetup.Name = "butPageSetup";
            this.butPageSetup.Size = new System.Drawing.Size(23, 22);
            this.butPageSetup.Text = "Page setup";
            // 
            // butPrintPreview
            // 
            this.butPrintPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("butPrintPreview.Image")));
            this.butPrintPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPrintPreview.Name = "butPrintPreview";
            this.butPrintPreview.Size = new System.Drawing.Size(23, 22);
            this.butPrintPreview.Text = "Print preview";
            this.butPrintPreview.Visible = false;
            // 
            // butPrint
            // 
            this.butPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butPrint.Image = ((System.Drawing.Image)(resources.GetObject("butPrint.Image")));
            this.butPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.butPrint.Name = "butPrint";
            this.butPrint.Size = new System.Drawing.Size(23, 22);
            this.butPrint.Text = "&Print";
            // 
            // CySignalContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainersLegend);
            this.Controls.Add(this.tsSignal);
            this.Name = "CySignalContainer";
            this.Size = new System.Drawing.Size(851, 716);
            this.splitContainersLegend.Panel1.ResumeLayout(false);
            this.splitContainersLegend.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainersLegend)).EndInit();
            this.splitContainersLegend.ResumeLayout(false);
            this.splitSignalContainers.Panel1.ResumeLayout(false);
            this.splitSignalContainers.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitSignalContainers)).EndInit();
            this.splitSignalContainers.ResumeLayout(false);
            this.gbSignalPocket.ResumeLayout(false);
            this.gbFramesSignals.ResumeLayout(false);
            this.gbLegend.ResumeLayout(false);
            this.tsSignal.ResumeLayout(false);
            this.tsSignal.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainersLegend;
        private System.Windows.Forms.SplitContainer splitSignalContainers;
        private System.Windows.Forms.GroupBox gbSignalPocket;
        private System.Windows.Forms.ToolStrip tsSignal;
        private System.Windows.Forms.ToolStripButton butAddSignal;
        private System.Windows.Forms.ToolStripButton butDeleteSignal;
        private System.Windows.Forms.ToolStripButton butDeleteAllSignals;
        private System.Windows.Forms.ToolStripSeparator tsSignalSeparator1;
        private System.Windows.Forms.ToolStripButton butSignalProperties;
        private System.Windows.Forms.ToolStripButton butFindSignal;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton butSort;
        private System.Windows.Forms.ToolStripMenuItem butSortByName;
        private System.Windows.Forms.ToolStripMenuItem butSortByLength;
        private System.Windows.Forms.ToolStripMenuItem butSortByTypes;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton butRenumberSignals;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton butAutoFill;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton butMoveSignalToPocket;
        private System.Windows.Forms.ToolStripButton butMoveAllSignalsToPocket;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton butShowETFrames;
        private System.Windows.Forms.ToolStripButton butShowLegend;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripLabel labSignalTransparency;
        private LIN_v5_0.ToolStrip.JalvaLortripTrackBar trbTransparency;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton butPageSetup;
        private System.Windows.Forms.ToolStripButton butPrintPreview;
        private System.Windows.Forms.ToolStripButton butPrint;
        public CySignalPocket SignalPocket;
        private System.Windows.Forms.GroupBox gbFramesSignals;
        public GarbeRiaFramesSet DataFramesSet;
        private System.Windows.Forms.GroupBox gbLegend;
        public CySignalLegend Legend;
        private System.Windows.Forms.ToolStripPanel BottomToolStripPanel;
        private System.Windows.Forms.ToolStripPanel TopToolStripPanel;
        private System.Windows.Forms.ToolStripPanel RightToolStripPanel;
        private System.Windows.Forms.ToolStripPanel LeftToolStripPanel;
        private System.Windows.Forms.ToolStripContentPanel ContentPanel;
        private System.Windows.Forms.ToolStripButton butDuplicateSignal;
    }
}

#pragma warning restore 1591
