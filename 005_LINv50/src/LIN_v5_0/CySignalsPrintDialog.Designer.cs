namespace LIN_v5_0
{
    partial class CySignalsPrintDialog
    {
        /// <summary>
        /// Document to print.
        /// </summary>
        /// <value>Document to print.</value>
        public System.Drawing.Printing.PrintDocument Document
        {
            get { return document; }
            set
            {
                if (document != value)
                {
                    document = value;
                    PrintDocumentChanged();
                }
            }
        }

        /// <summary>
        /// Document to print.
        /// </summary>
        private System.Drawing.Printing.PrintDocument document;
        /// <summary>
        /// Suppresses change handlers while settings are being applied.
        /// </summary>
        private bool flag_AllPreviewChanging;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CySignalsPrintDialog));
            this.butCancel = new System.Windows.Forms.Button();
            this.butPrint = new System.Windows.Forms.Button();
            this.panSettings = new System.Windows.Forms.Panel();
            this.butReset = new System.Windows.Forms.Button();
            this.gbPrinter = new System.Windows.Forms.GroupBox();
            this.butPrintSetup = new System.Windows.Forms.Button();
            this.cbPrinter = new System.Windows.Forms.ComboBox();
            this.gbOrientation = new System.Windows.Forms.GroupBox();
            this.rbOrientationLandscape = new System.Windows.Forms.RadioButton();
            this.rbOrientationPortrait = new System.Windows.Forms.RadioButton();
            this.gbComponents = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbSplitByPages = new System.Windows.Forms.CheckBox();
            this.cbComponentsLegend = new System.Windows.Forms.CheckBox();
            this.cbComponentsFrames = new System.Windows.Forms.CheckBox();
            this.gbCopies = new System.Windows.Forms.GroupBox();
            this.labCopies = new System.Windows.Forms.Label();
            this.nudCopies = new System.Windows.Forms.NumericUpDown();
            this.gbScale = new System.Windows.Forms.GroupBox();
            this.cbScale = new System.Windows.Forms.ComboBox();
            this.gbUnits = new System.Windows.Forms.GroupBox();
            this.cbUnits = new System.Windows.Forms.ComboBox();
            this.gbMargins = new System.Windows.Forms.GroupBox();
            this.labMarginsBottom = new System.Windows.Forms.Label();
            this.labMarginsRight = new System.Windows.Forms.Label();
            this.labMarginsTop = new System.Windows.Forms.Label();
            this.labMarginsLeft = new System.Windows.Forms.Label();
            this.nudMarginsBottom = new System.Windows.Forms.NumericUpDown();
            this.nudMarginsRight = new System.Windows.Forms.NumericUpDown();
            this.nudMarginsLeft = new System.Windows.Forms.NumericUpDown();
            this.nudMarginsTop = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.printPreviewControl = new CyCustomPrintPreviewControl();
            this.panSettings.SuspendLayout();
            this.gbPrinter.SuspendLayout();
            this.gbOrientation.SuspendLayout();
            this.gbComponents.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbCopies.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCopies)).BeginInit();
            this.gbScale.SuspendLayout();
            this.gbUnits.SuspendLayout();
            this.gbMargins.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMarginsBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMarginsRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMarginsLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMarginsTop)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butCancel.Location = new System.Drawing.Point(284, 651);
            this.butCancel.Margin = new System.Windows.Forms.Padding(4);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(100, 28);
            this.butCancel.TabIndex = 9;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // butPrint
            // 
            this.butPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butPrint.Location = new System.Drawing.Point(176, 651);
            this.butPrint.Margin = new System.Windows.Forms.Padding(4);
            this.butPrint.Name = "butPrint";
            this.butPrint.Size = new System.Drawing.Size(100, 28);
            this.butPrint.TabIndex = 8;
            this.butPrint.Text = "Print";
            this.butPrint.UseVisualStyleBackColor = true;
            // 
            // panSettings
            // 
            this.panSettings.Controls.Add(this.butCancel);
            this.panSettings.Controls.Add(this.butReset);
            this.panSettings.Controls.Add(this.butPrint);
            this.panSettings.Controls.Add(this.gbPrinter);
            this.panSettings.Controls.Add(this.gbOrientation);
            this.panSettings.Controls.Add(this.gbComponents);
            this.panSettings.Controls.Add(this.gbCopies);
            this.panSettings.Controls.Add(this.gbScale);
            this.panSettings.Controls.Add(this.gbUnits);
            this.panSettings.Controls.Add(this.gbMargins);
            this.panSettings.Dock = System.Windows.Forms.DockStyle.Left;
            this.panSettings.Location = new System.Drawing.Point(0, 0);
            this.panSettings.Margin = new System.Windows.Forms.Padding(4);
            this.panSettings.Name = "panSettings";
            this.panSettings.Size = new System.Drawing.Size(400, 694);
            this.panSettings.TabIndex = 7;
            // 
            // butReset
            // 
            this.butReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butReset.Location = new System.Drawing.Point(16, 651);
            this.butReset.Margin = new System.Windows.Forms.Padding(4);
            this.butReset.Name = "butReset";
            this.butReset.Size = new System.Drawing.Size(100, 28);
            this.butReset.TabIndex = 7;
            this.butReset.Text = "Reset";
            this.butReset.UseVisualStyleBackColor = true;
            this.butReset.Visible = false;
            // 
            // gbPrinter
            // 
            this.gbPrinter.Controls.Add(this.butPrintSetup);
            this.gbPrinter.Controls.Add(this.cbPrinter);
            this.gbPrinter.Location = new System.Drawing.Point(16, 102);
            this.gbPrinter.Margin = new System.Windows.Forms.Padding(4);
            this.gbPrinter.Name = "gbPrinter";
            this.gbPrinter.Padding = new System.Windows.Forms.Padding(4);
            this.gbPrinter.Size = new System.Drawing.Size(368, 58);
            this.gbPrinter.TabIndex = 1;
            this.gbPrinter.TabStop = false;
            this.gbPrinter.Text = "Printer";
            // 
            // butPrintSetup
            // 
            this.butPrintSetup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butPrintSetup.Location = new System.Drawing.Point(260, 18);
            this.butPrintSetup.Margin = new System.Windows.Forms.Padding(4);
            this.butPrintSetup.Name = "butPrintSetup";
            this.butPrintSetup.Size = new System.Drawing.Size(100, 28);
            this.butPrintSetup.TabIndex = 2;
            this.butPrintSetup.Text = "Print setup";
            this.butPrintSetup.UseVisualStyleBackColor = true;
            // 
            // cbPrinter
            // 
            this.cbPrinter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrinter.FormattingEnabled = true;
            this.cbPrinter.Location = new System.Drawing.Point(8, 21);
            this.cbPrinter.Margin = new System.Windows.Forms.Padding(4);
            this.cbPrinter.Name = "cbPrinter";
            this.cbPrinter.Size = new System.Drawing.Size(235, 24);
            this.cbPrinter.TabIndex = 1;
            // 
            // gbOrientation
            // 
            this.gbOrientation.Controls.Add(this.rbOrientationLandscape);
            this.gbOrientation.Controls.Add(this.rbOrientationPortrait);
            this.gbOrientation.Location = new System.Drawing.Point(233, 233);
            this.gbOrientation.Margin = new System.Windows.Forms.Padding(4);
            this.gbOrientation.Name = "gbOrientation";
            this.gbOrientation.Padding = new System.Windows.Forms.Padding(4);
            this.gbOrientation.Size = new System.Drawing.Size(151, 79);
            this.gbOrientation.TabIndex = 4;
            this.gbOrientation.TabStop = false;
            this.gbOrientation.Text = "Orientation";
            // 
            // rbOrientationLandscape
            // 
            this.rbOrientationLandscape.AutoSize = true;
            this.rbOrientationLandscape.Location = new System.Drawing.Point(8, 52);
            this.rbOrientationLandscape.Margin = new System.Windows.Forms.Padding(4);
            this.rbOrientationLandscape.Name = "rbOrientationLandscape";
            this.rbOrientationLandscape.Size = new System.Drawing.Size(99, 21);
            this.rbOrientationLandscape.TabIndex = 1;
            this.rbOrientationLandscape.Text = "Landscape";
            this.rbOrientationLandscape.UseVisualStyleBackColor = true;
            // 
            // rbOrientationPortrait
            // 
            this.rbOrientationPortrait.AutoSize = true;
            this.rbOrientationPortrait.Checked = true;
            this.rbOrientationPortrait.Location = new System.Drawing.Point(8, 23);
            this.rbOrientationPortrait.Margin = new System.Windows.Forms.Padding(4);
            this.rbOrientationPortrait.Name = "rbOrientationPortrait";
            this.rbOrientationPortrait.Size = new System.Drawing.Size(75, 21);
            this.rbOrientationPortrait.TabIndex = 0;
            this.rbOrientationPortrait.TabStop = true;
            this.rbOrientationPortrait.Text = "Portrait";
            this.rbOrientationPortrait.UseVisualStyleBackColor = true;
            // 
            // gbComponents
            // 
            this.gbComponents.Controls.Add(this.panel1);
            this.gbComponents.Controls.Add(this.cbComponentsLegend);
            this.gbComponents.Controls.Add(this.cbComponentsFrames);
            this.gbComponents.Location = new System.Drawing.Point(16, 11);
            this.gbComponents.Margin = new System.Windows.Forms.Padding(4);
            this.gbComponents.Name = "gbComponents";
            this.gbComponents.Padding = new System.Windows.Forms.Padding(4);
            this.gbComponents.Size = new System.Drawing.Size(368, 91);
            this.gbComponents.TabIndex = 0;
            this.gbComponents.TabStop = false;
            this.gbComponents.Text = "Components";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.cbSplitByPages);
            this.panel1.Location = new System.Drawing.Point(217, 39);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(142, 34);
            this.panel1.TabIndex = 2;
            // 
            // cbSplitByPages
            // 
            this.cbSplitByPages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSplitByPages.AutoSize = true;
            this.cbSplitByPages.Checked = true;
            this.cbSplitByPages.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSplitByPages.Location = new System.Drawing.Point(17, 7);
            this.cbSplitByPages.Margin = new System.Windows.Forms.Padding(4);
            this.cbSplitByPages.Name = "cbSplitByPages";
            this.cbSplitByPages.Size = new System.Drawing.Size(119, 21);
            this.cbSplitByPages.TabIndex = 2;
            this.cbSplitByPages.Text = "Split by pages";
            this.cbSplitByPages.UseVisualStyleBackColor = true;
            // 
            // cbComponentsLegend
            // 
            this.cbComponentsLegend.AutoSize = true;
            this.cbComponentsLegend.Checked = true;
            this.cbComponentsLegend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbComponentsLegend.Location = new System.Drawing.Point(12, 53);
            this.cbComponentsLegend.Margin = new System.Windows.Forms.Padding(4);
            this.cbComponentsLegend.Name = "cbComponentsLegend";
            this.cbComponentsLegend.Size = new System.Drawing.Size(123, 21);
            this.cbComponentsLegend.TabIndex = 1;
            this.cbComponentsLegend.Text = "Signals legend";
            this.cbComponentsLegend.UseVisualStyleBackColor = true;
            // 
            // cbComponentsFrames
            // 
            this.cbComponentsFrames.AutoSize = true;
            this.cbComponentsFrames.Checked = true;
            this.cbComponentsFrames.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbComponentsFrames.Location = new System.Drawing.Point(12, 25);
            this.cbComponentsFrames.Margin = new System.Windows.Forms.Padding(4);
            this.cbComponentsFrames.Name = "cbComponentsFrames";
            this.cbComponentsFrames.Size = new System.Drawing.Size(198, 21);
            this.cbComponentsFrames.TabIndex = 0;
            this.cbComponentsFrames.Text = "Frames && Signals relations";
            this.cbComponentsFrames.UseVisualStyleBackColor = true;
            // 
            // gbCopies
            // 
            this.gbCopies.Controls.Add(this.labCopies);
            this.gbCopies.Controls.Add(this.nudCopies);
            this.gbCopies.Location = new System.Drawing.Point(16, 319);
            this.gbCopies.Margin = new System.Windows.Forms.Padding(4);
            this.gbCopies.Name = "gbCopies";
            this.gbCopies.Padding = new System.Windows.Forms.Padding(4);
            this.gbCopies.Size = new System.Drawing.Size(209, 58);
            this.gbCopies.TabIndex = 5;
            this.gbCopies.TabStop = false;
            this.gbCopies.Text = "Copies";
            // 
            // labCopies
            // 
            this.labCopies.AutoSize = true;
            this.labCopies.Location = new System.Drawing.Point(8, 27);
            this.labCopies.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labCopies.Name = "labCopies";
            this.labCopies.Size = new System.Drawing.Size(123, 17);
            this.labCopies.TabIndex = 2;
            this.labCopies.Text = "Number of copies:";
            // 
            // nudCopies
            // 
            this.nudCopies.Location = new System.Drawing.Point(140, 23);
            this.nudCopies.Margin = new System.Windows.Forms.Padding(4);
            this.nudCopies.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCopies.Name = "nudCopies";
            this.nudCopies.Size = new System.Drawing.Size(61, 22);
            this.nudCopies.TabIndex = 0;
            this.nudCopies.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // gbScale
            // 
            this.gbScale.Controls.Add(this.cbScale);
            this.gbScale.Location = new System.Drawing.Point(233, 319);
            this.gbScale.Margin = new System.Windows.Forms.Padding(4);
            this.gbScale.Name = "gbScale";
            this.gbScale.Padding = new System.Windows.Forms.Padding(4);
            this.gbScale.Size = new System.Drawing.Size(151, 58);
            this.gbScale.TabIndex = 6;
            this.gbScale.TabStop = false;
            this.gbScale.Text = "Scale";
            // 
            // cbScale
            // 
            this.cbScale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbScale.FormattingEnabled = true;
            this.cbScale.Items.AddRange(new object[] {
            "Normal",
            "Fit To Page"});
            this.cbScale.Location = new System.Drawing.Point(8, 23);
            this.cbScale.Margin = new System.Windows.Forms.Padding(4);
            this.cbScale.Name = "cbScale";
            this.cbScale.Size = new System.Drawing.Size(133, 24);
            this.cbScale.TabIndex = 3;
            // 
            // gbUnits
            // 
            this.gbUnits.Controls.Add(this.cbUnits);
            this.gbUnits.Location = new System.Drawing.Point(233, 167);
            this.gbUnits.Margin = new System.Windows.Forms.Padding(4);
            this.gbUnits.Name = "gbUnits";
            this.gbUnits.Padding = new System.Windows.Forms.Padding(4);
            this.gbUnits.Size = new System.Drawing.Size(151, 58);
            this.gbUnits.TabIndex = 3;
            this.gbUnits.TabStop = false;
            this.gbUnits.Text = "Measurement units";
            // 
            // cbUnits
            // 
            this.cbUnits.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnits.FormattingEnabled = true;
            this.cbUnits.Items.AddRange(new object[] {
            "inch",
            "cm"});
            this.cbUnits.Location = new System.Drawing.Point(8, 22);
            this.cbUnits.Margin = new System.Windows.Forms.Padding(4);
            this.cbUnits.Name = "cbUnits";
            this.cbUnits.Size = new System.Drawing.Size(133, 24);
            this.cbUnits.TabIndex = 3;
            // 
            // gbMargins
            // 
            this.gbMargins.Controls.Add(this.labMarginsBottom);
            this.gbMargins.Controls.Add(this.labMarginsRight);
            this.gbMargins.Controls.Add(this.labMarginsTop);
            this.gbMargins.Controls.Add(this.labMarginsLeft);
            this.gbMargins.Controls.Add(this.nudMarginsBottom);
            this.gbMargins.Controls.Add(this.nudMarginsRight);
            this.gbMargins.Controls.Add(this.nudMarginsLeft);
            this.gbMargins.Controls.Add(this.nudMarginsTop);
            this.gbMargins.Location = new System.Drawing.Point(16, 167);
            this.gbMargins.Margin = new System.Windows.Forms.Padding(4);
            this.gbMargins.Name = "gbMargins";
            this.gbMargins.Padding = new System.Windows.Forms.Padding(4);
            this.gbMargins.Size = new System.Drawing.Size(209, 144);
            this.gbMargins.TabIndex = 2;
            this.gbMargins.TabStop = false;
            this.gbMargins.Text = "Margins (inch)";
            // 
            // labMarginsBottom
            // 
            this.labMarginsBottom.Location = new System.Drawing.Point(73, 117);
            this.labMarginsBottom.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMarginsBottom.Name = "labMarginsBottom";
            this.labMarginsBottom.Size = new System.Drawing.Size(61, 16);
            this.labMarginsBottom.TabIndex = 2;
            this.labMarginsBottom.Text = "Bottom";
            this.labMarginsBottom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labMarginsRight
            // 
            this.labMarginsRight.Location = new System.Drawing.Point(140, 79);
            this.labMarginsRight.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMarginsRight.Name = "labMarginsRight";
            this.labMarginsRight.Size = new System.Drawing.Size(61, 26);
            this.labMarginsRight.TabIndex = 2;
            this.labMarginsRight.Text = "Right";
            this.labMarginsRight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labMarginsTop
            // 
            this.labMarginsTop.Location = new System.Drawing.Point(73, 52);
            this.labMarginsTop.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMarginsTop.Name = "labMarginsTop";
            this.labMarginsTop.Size = new System.Drawing.Size(61, 16);
            this.labMarginsTop.TabIndex = 2;
            this.labMarginsTop.Text = "Top";
            this.labMarginsTop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labMarginsLeft
            // 
            this.labMarginsLeft.Location = new System.Drawing.Point(8, 84);
            this.labMarginsLeft.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMarginsLeft.Name = "labMarginsLeft";
            this.labMarginsLeft.Size = new System.Drawing.Size(61, 16);
            this.labMarginsLeft.TabIndex = 2;
            this.labMarginsLeft.Text = "Left";
            this.labMarginsLeft.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // nudMarginsBottom
            // 
            this.nudMarginsBottom.DecimalPlaces = 2;
            this.nudMarginsBottom.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudMarginsBottom.Location = new System.Drawing.Point(73, 89);
            this.nudMarginsBottom.Margin = new System.Windows.Forms.Padding(4);
            this.nudMarginsBottom.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudMarginsBottom.Name = "nudMarginsBottom";
            this.nudMarginsBottom.Size = new System.Drawing.Size(61, 22);
            this.nudMarginsBottom.TabIndex = 2;
            this.nudMarginsBottom.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // nudMarginsRight
            // 
            this.nudMarginsRight.DecimalPlaces = 2;
            this.nudMarginsRight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudMarginsRight.Location = new System.Drawing.Point(140, 55);
            this.nudMarginsRight.Margin = new System.Windows.Forms.Padding(4);
            this.nudMarginsRight.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudMarginsRight.Name = "nudMarginsRight";
            this.nudMarginsRight.Size = new System.Drawing.Size(61, 22);
            this.nudMarginsRight.TabIndex = 1;
            this.nudMarginsRight.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // nudMarginsLeft
            // 
            this.nudMarginsLeft.DecimalPlaces = 2;
            this.nudMarginsLeft.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudMarginsLeft.Location = new System.Drawing.Point(8, 55);
            this.nudMarginsLeft.Margin = new System.Windows.Forms.Padding(4);
            this.nudMarginsLeft.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudMarginsLeft.Name = "nudMarginsLeft";
            this.nudMarginsLeft.Size = new System.Drawing.Size(61, 22);
            this.nudMarginsLeft.TabIndex = 3;
            this.nudMarginsLeft.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // nudMarginsTop
            // 
            this.nudMarginsTop.DecimalPlaces = 2;
            this.nudMarginsTop.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudMarginsTop.Location = new System.Drawing.Point(73, 23);
            this.nudMarginsTop.Margin = new System.Windows.Forms.Padding(4);
            this.nudMarginsTop.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudMarginsTop.Name = "nudMarginsTop";
            this.nudMarginsTop.Size = new System.Drawing.Size(61, 22);
            this.nudMarginsTop.TabIndex = 0;
            this.nudMarginsTop.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.printPreviewControl);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(400, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(737, 694);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Preview";
            // 
            // printPreviewControl
            // 
            this.printPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printPreviewControl.Document = null;
            this.printPreviewControl.Location = new System.Drawing.Point(4, 19);
            this.printPreviewControl.Margin = new System.Windows.Forms.Padding(5);
            this.printPreviewControl.Name = "printPreviewControl";
            this.printPreviewControl.Size = new System.Drawing.Size(729, 671);
            this.printPreviewControl.TabIndex = 2;
            // 
            // CySignalsPrintDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1137, 694);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panSettings);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(877, 521);
            this.Name = "CySignalsPrintDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Print Signals";
            this.panSettings.ResumeLayout(false);
            this.gbPrinter.ResumeLayout(false);
            this.gbOrientation.ResumeLayout(false);
            this.gbOrientation.PerformLayout();
            this.gbComponents.ResumeLayout(false);
            this.gbComponents.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gbCopies.ResumeLayout(false);
            this.gbCopies.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCopies)).EndInit();
            this.gbScale.ResumeLayout(false);
            this.gbUnits.ResumeLayout(false);
            this.gbMargins.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudMarginsBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMarginsRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMarginsLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMarginsTop)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.Button butPrint;
        private System.Windows.Forms.Panel panSettings;
        private System.Windows.Forms.GroupBox gbPrinter;
        private System.Windows.Forms.Button butPrintSetup;
        private System.Windows.Forms.ComboBox cbPrinter;
        private System.Windows.Forms.GroupBox gbUnits;
        private System.Windows.Forms.ComboBox cbUnits;
        private System.Windows.Forms.GroupBox gbMargins;
        private System.Windows.Forms.Label labMarginsBottom;
        private System.Windows.Forms.Label labMarginsRight;
        private System.Windows.Forms.Label labMarginsTop;
        private System.Windows.Forms.Label labMarginsLeft;
        private System.Windows.Forms.NumericUpDown nudMarginsBottom;
        private System.Windows.Forms.NumericUpDown nudMarginsRight;
        private System.Windows.Forms.NumericUpDown nudMarginsLeft;
        private System.Windows.Forms.NumericUpDown nudMarginsTop;
        private System.Windows.Forms.GroupBox groupBox1;
        private CyCustomPrintPreviewControl printPreviewControl;
        private System.Windows.Forms.GroupBox gbScale;
        private System.Windows.Forms.ComboBox cbScale;
        private System.Windows.Forms.Button butReset;
        private System.Windows.Forms.GroupBox gbOrientation;
        private System.Windows.Forms.RadioButton rbOrientationLandscape;
        private System.Windows.Forms.RadioButton rbOrientationPortrait;
        private System.Windows.Forms.GroupBox gbCopies;
        private System.Windows.Forms.Label labCopies;
        private System.Windows.Forms.NumericUpDown nudCopies;
        private System.Windows.Forms.GroupBox gbComponents;
        private System.Windows.Forms.CheckBox cbComponentsFrames;
        private System.Windows.Forms.CheckBox cbComponentsLegend;
        private System.Windows.Forms.CheckBox cbSplitByPages;
        private System.Windows.Forms.Panel panel1;
    }
}
