using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Collections.Generic;

namespace LIN_v5_0
{
    /// <summary>
    /// This class implements printing dialog for signal engine.
    /// </summary>
    public partial class CySignalsPrintDialog : Form
    {
        /// <summary>
        /// This constructor create signal print dialog instance.
        /// </summary>
        public CySignalsPrintDialog()
        {
            // The lists must be filled before ApplyAll runs on Load, because the Apply methods
            // only select items that already exist. When no document has been set yet,
            // ApplyComponentsSelection and ApplySplitByPages return without changes.
            InitializeComponent();

            // Escape closes the dialog through the Cancel button.
            CancelButton = butCancel;
            InitializeEvents();
            ApplyPrintersList();
            ApplyUnitsList();
            ApplyScaleList();
            ApplyComponentsSelection();
            ApplySplitByPages();
        }

        /// <summary>
        /// Initialize all events.
        /// </summary>
        private void InitializeEvents()
        {
            Load += SignalsPrintDialog_Load;
            butPrint.Click += OnButPrint_Click;
            cbPrinter.SelectedValueChanged += OnCbPrinter_SelectedValueChanged;
            butPrintSetup.Click += OnButPrintSetup_Click;
            cbUnits.SelectedValueChanged += OnCbUnits_SelectedValueChanged;
            nudMarginsLeft.ValueChanged += OnNudMargins_ValueChanged;
            nudMarginsRight.ValueChanged += OnNudMargins_ValueChanged;
            nudMarginsTop.ValueChanged += OnNudMargins_ValueChanged;
            nudMarginsBottom.ValueChanged += OnNudMargins_ValueChanged;
            rbOrientationLandscape.CheckedChanged += OnRbOrientation_CheckedChanged;
            rbOrientationPortrait.CheckedChanged += OnRbOrientation_CheckedChanged;
            nudCopies.ValueChanged += OnNudCopies_ValueChanged;
            cbScale.SelectedValueChanged += OnCbScale_SelectedValueChanged;
            cbComponentsFrames.CheckedChanged += new System.EventHandler(this.OnCbComponentsFramesCheckedChanged);
            cbComponentsLegend.CheckedChanged += new System.EventHandler(this.OnCbComponentsLegendCheckedChanged);
            cbSplitByPages.CheckedChanged += new System.EventHandler(this.OnCbSplitByPagesCheckedChanged);
        }

        /// <summary>
        /// Unlike the guarded handlers, this one runs even while settings are being applied from
        /// the document.
        /// </summary>
        private void OnCbSplitByPagesCheckedChanged(object sender, EventArgs e)
        {
            GrabSplitByPages();
            printPreviewControl.InvalidatePreview();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the cbComponentsLegend control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnCbComponentsLegendCheckedChanged(object sender, System.EventArgs e)
        {
            GrabComponentsSelection();
            printPreviewControl.InvalidatePreview();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the cbComponentsFrames control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnCbComponentsFramesCheckedChanged(object sender, System.EventArgs e)
        {
            GrabComponentsSelection();
            printPreviewControl.InvalidatePreview();
        }

        /// <summary>
        /// Handles the Load event of the SignalsPrintDialog control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void SignalsPrintDialog_Load(object sender, EventArgs e)
        {
            ApplyAll();
            printPreviewControl.InvalidatePreview();
        }

        /// <summary>
        /// Handles the Click event of the butPrint control.
        /// </summary>
        private void OnButPrint_Click(object sender, EventArgs e)
        {
            // The dialog only reports OK; printing is left to the caller, which owns the document.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Update document to print and update preview window.
        /// </summary>
        private void PrintDocumentChanged()
        {
            // The document must be non-null here, because the next line subscribes to its event.
            printPreviewControl.Document = document;
            // After a print run finishes, including a preview rendering, the preview's page count
            // is refreshed from the engine.
            document.EndPrint += OnDocumentEndPrint;
            ApplyAll();
            printPreviewControl.InvalidatePreview();
        }

        /// <summary>
        /// Handles the Click event of the butPrintSetup control.
        /// </summary>
        private void OnButPrintSetup_Click(object sender, EventArgs e)
        {
            using (PrintDialog printDialog = new PrintDialog
            {
                AllowCurrentPage = false,
                AllowSelection = false,
                AllowSomePages = false,
                Document = document,
            })
            {
                // Settings are reloaded only when the user confirms, since the dialog edits the
                // document's printer settings directly.
                DialogResult dr = printDialog.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    ApplyAll();
                    printPreviewControl.InvalidatePreview();
                }
            }
        }

        /// <summary>
        /// Handles the SelectedValueChanged event of the cbPrinter control.
        /// </summary>
        private void OnCbPrinter_SelectedValueChanged(object sender, EventArgs e)
        {
            if (flag_AllPreviewChanging == false)
            {
                // After a printer change, ApplyAll reloads the controls from the document's
                // settings.
                GrabPrinter();
                ApplyAll();
                printPreviewControl.InvalidatePreview();
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the rbOrientationLandscape and rbOrientationPortrait controls.
        /// </summary>
        private void OnRbOrientation_CheckedChanged(object sender, EventArgs e)
        {
            if (flag_AllPreviewChanging == false)
            {
                GrabOrientation();
                printPreviewControl.InvalidatePreview();
            }
        }

        /// <summary>
        /// Handles the SelectedValueChanged event of the cbUnits control.
        /// </summary>
        private void OnCbUnits_SelectedValueChanged(object sender, EventArgs e)
        {
            if (flag_AllPreviewChanging == false)
            {
                // Units are grabbed first because GrabMargins reads them to convert. The spin box
                // numbers stay as they are, so the same figures are read in the new unit.
                GrabUnits();
                GrabMargins();
                gbMargins.Text = string.Format("Margins ({0})", cbUnits.Text);

                printPreviewControl.InvalidatePreview();
            }
        }

        /// <summary>
        /// Handles the ValueChanged event of the nudMargins control.
        /// </summary>
        private void OnNudMargins_ValueChanged(object sender, EventArgs e)
        {
            if (flag_AllPreviewChanging == false)
            {
                GrabMargins();
                printPreviewControl.InvalidatePreview();
            }
        }

        /// <summary>
        /// Handles the ValueChanged event of the nudCopies control.
        /// </summary>
        private void OnNudCopies_ValueChanged(object sender, EventArgs e)
        {
            if (flag_AllPreviewChanging == false)
            {
                GrabCopies();
            }
        }

        /// <summary>
        /// Handles the SelectedValueChanged event of the cbScale control.
        /// </summary>
        private void OnCbScale_SelectedValueChanged(object sender, EventArgs e)
        {
            if (flag_AllPreviewChanging == false)
            {
                GrabScale();
                printPreviewControl.InvalidatePreview();
            }
        }

        /// <summary>
        /// Handles the EndPrint event of the printDocument control.
        /// </summary>
        private void OnDocumentEndPrint(object sender, PrintEventArgs e)
        {
            GrabPageCount();
        }

        /// <summary>
        /// Converts hundredths of an inch to tenths of a millimeter.
        /// </summary>
        private static int ConvInchToMm(int hundrInch)
        {
            // For example, 100 hundredths of an inch gives 254 tenths of a millimetre. The result
            // is truncated toward zero.
            return (int)(hundrInch * 2.54);
        }

        /// <summary>
        /// Grab all from dialog to document.
        /// </summary>
        private void GrabAll()
        {
            // The flag stops the change handlers from re-entering while each setting is copied
            // into the document. The preview is refreshed once at the end.
            flag_AllPreviewChanging = true;
            GrabPrinter();
            GrabOrientation();
            GrabUnits();
            GrabMargins();
            GrabCopies();
            GrabScale();
            flag_AllPreviewChanging = false;
            printPreviewControl.InvalidatePreview();
        }

        /// <summary>
        /// Grab printer settings to document.
        /// </summary>
        private void GrabPrinter()
        {
            // An empty selection leaves the current printer name unchanged.
            if (!string.IsNullOrEmpty(cbPrinter.Text))
                document.PrinterSettings.PrinterName = cbPrinter.Text;

            // Copies are copied from the spin box only when the printer settings report zero, so a
            // nonzero count that is already set is kept.
            if (document.PrinterSettings.Copies == 0)
                document.PrinterSettings.Copies =
                    (short)nudCopies.Value;
        }

        /// <summary>
        /// Grab orientation settings to document.
        /// </summary>
        private void GrabOrientation()
        {
            document.DefaultPageSettings.Landscape =
                rbOrientationLandscape.Checked;
        }

        /// <summary>
        /// Grab units to document.
        /// </summary>
        private void GrabUnits()
        {
            CySignalsPrintEngine signalsPrintDocument =
                    document as CySignalsPrintEngine;

            if (signalsPrintDocument != null)
                signalsPrintDocument.Units = (CySignalsPrintEngine.MeasurementUnits)
                    Enum.Parse(typeof(CySignalsPrintEngine.MeasurementUnits), cbUnits.Text, true);
        }

        /// <summary>
        /// Grab margins to document.
        /// </summary>
        private void GrabMargins()
        {
            // This is the inverse of ApplyMargins: the spin box value becomes hundredths of an
            // inch. For example, 0.5 inch gives 50, and 1.27 cm gives 127 / 2.54 = 50. The int
            // cast truncates any fraction.
            decimal iLeft = nudMarginsLeft.Value * 100;
            decimal iRight = nudMarginsRight.Value * 100;
            decimal iTop = nudMarginsTop.Value * 100;
            decimal iBottom = nudMarginsBottom.Value * 100;

            CySignalsPrintEngine signalsPrintDocument =
                    document as CySignalsPrintEngine;

            // Units must already hold the current combo choice, which is why GrabUnits runs before
            // GrabMargins.
            if (signalsPrintDocument != null)
                if (signalsPrintDocument.Units == CySignalsPrintEngine.MeasurementUnits.cm)
                {
                    iLeft /= (decimal)2.54;
                    iRight /= (decimal)2.54;
                    iTop /= (decimal)2.54;
                    iBottom /= (decimal)2.54;
                }

            document.DefaultPageSettings.Margins =
                new Margins((int)iLeft, (int)iRight, (int)iTop, (int)iBottom);
        }

        /// <summary>
        /// Grab copies to document.
        /// </summary>
        private void GrabCopies()
        {
            document.PrinterSettings.Copies = (short)nudCopies.Value;
        }

        /// <summary>
        /// Grab scale to document.
        /// </summary>
        private void GrabScale()
        {
            CySignalsPrintEngine signalsPrintDocument =
                    document as CySignalsPrintEngine;

            if (signalsPrintDocument != null)
            {
                // The combo shows enum names with spaces, so spaces are turned back into
                // underscores before a case-insensitive parse. For example, "Fit To Page" is
                // parsed as "Fit_To_Page".
                signalsPrintDocument.Scale =
                    (CySignalsPrintEngine.ScaleSettings)
                    Enum.Parse(typeof(CySignalsPrintEngine.ScaleSettings),
                    cbScale.Text.Replace(' ', '_'),
                    true);
            }
        }

        /// <summary>
        /// Grab the page count to document.
        /// </summary>
        private void GrabPageCount()
        {
            CySignalsPrintEngine signalsPrintDocument =
                    document as CySignalsPrintEngine;

            if (signalsPrintDocument != null)
            {
                // The page count is the number of entries the engine built in ImagesPerPages
                // during the last run.
                printPreviewControl.PageCount = signalsPrintDocument.ImagesPerPages.Count;
            }
        }

        /// <summary>
        /// Grab type of visible signal to document.
        /// </summary>
        private void GrabComponentsSelection()
        {
            CySignalsPrintEngine signalsPrintDocument = document as CySignalsPrintEngine;

            if (signalsPrintDocument != null)
            {
                // Index 0 is frames and index 1 is legend. ApplyComponentsSelection reads the list
                // in the same order and needs at least two entries.
                signalsPrintDocument.SelectedPrintObjectList = new List<bool> { cbComponentsFrames.Checked, cbComponentsLegend.Checked };
            }

            // If neither component is selected there is nothing to print, so Print is disabled.
            if (!cbComponentsFrames.Checked && !cbComponentsLegend.Checked)
                butPrint.Enabled = false;
            else butPrint.Enabled = true;

            // Splitting by pages only applies when both frames and legend are selected.
            if (cbComponentsFrames.Checked && cbComponentsLegend.Checked)
                cbSplitByPages.Enabled = true;
            else cbSplitByPages.Enabled = false;
        }

        private void GrabSplitByPages()
        {
            CySignalsPrintEngine signalsPrintDocument = document as CySignalsPrintEngine;

            if (signalsPrintDocument != null)
            {
                signalsPrintDocument.SplitByPages = cbSplitByPages.Checked;
            }
        }

        /// <summary>
        /// Apply the printers list.
        /// </summary>
        private void ApplyPrintersList()
        {
            // Filling the list can fire the selection handler, which the flag suppresses.
            flag_AllPreviewChanging = true;
            cbPrinter.Items.Clear();

            foreach (string printerName in PrinterSettings.InstalledPrinters)
                cbPrinter.Items.Add(printerName);

            flag_AllPreviewChanging = false;
        }

        /// <summary>
        /// Apply the units list.
        /// </summary>
        public void ApplyUnitsList()
        {
            flag_AllPreviewChanging = true;
            cbUnits.Items.Clear();

            // The items are the enum names themselves, replacing the designer's list, so that
            // Enum.Parse in GrabUnits and the Contains check in ApplyUnits match.
            string[] names = Enum.GetNames(typeof(CySignalsPrintEngine.MeasurementUnits));
            cbUnits.Items.AddRange(names);

            flag_AllPreviewChanging = false;
        }

        /// <summary>
        /// Apply the scale list.
        /// </summary>
        public void ApplyScaleList()
        {
            flag_AllPreviewChanging = true;
            cbScale.Items.Clear();

            string[] names = Enum.GetNames(typeof(CySignalsPrintEngine.ScaleSettings));

            // Underscores become spaces for display. GrabScale and ApplyScale reverse this, so the
            // two mappings must stay in step.
            for (int i=0;i< names.Length;i++) { names[i] = names[i].Replace('_',' '); }

            cbScale.Items.AddRange(names);

            flag_AllPreviewChanging = false;
        }

        /// <summary>
        /// Apply the Componetns selection list.
        /// </summary>
        public void ApplyComponentsSelection()
        {
            CySignalsPrintEngine signalsPrintDocument = document as CySignalsPrintEngine;

            if (signalsPrintDocument != null)
            {
                if (signalsPrintDocument.SelectedPrintObjectList != null && signalsPrintDocument.SelectedPrintObjectList.Count >= 2)
                {
                    // Setting Checked raises CheckedChanged, and these checkbox handlers do not
                    // check the flag.
                    flag_AllPreviewChanging = true;
                    cbComponentsFrames.Checked = signalsPrintDocument.SelectedPrintObjectList[0];
                    cbComponentsLegend.Checked = signalsPrintDocument.SelectedPrintObjectList[1];
                    flag_AllPreviewChanging = false;
                }                
            }
        }

        public void ApplySplitByPages()
        {
            CySignalsPrintEngine signalsPrintDocument = document as CySignalsPrintEngine;

            if (signalsPrintDocument != null)
            {
                flag_AllPreviewChanging = true;
                cbSplitByPages.Checked = signalsPrintDocument.SplitByPages;
                flag_AllPreviewChanging = false;
            }
        }
        /// <summary>
        /// Apply all settings to dialog from document.
        /// </summary>
        private void ApplyAll()
        {
            // This flag keeps the guarded change handlers from writing half-applied control values
            // back into the document. ApplyComponentsSelection and ApplySplitByPages clear the
            // flag themselves, so they are kept last here.
            flag_AllPreviewChanging = true;
            ApplyPrinter();
            ApplyOrientation();
            ApplyUnits();
            ApplyMargins();
            ApplyCopies();
            ApplyScale();
            ApplyComponentsSelection();
            ApplySplitByPages();
            flag_AllPreviewChanging = false;
        }

        /// <summary>
        /// Apply printer settings to dialog from document.
        /// </summary>
        private void ApplyPrinter()
        {
            // The printer is selected only if it is in the installed list, so an unknown name
            // leaves the combo as it is.
            if (cbPrinter.Items.Contains(document.PrinterSettings.PrinterName))
                cbPrinter.SelectedItem = document.PrinterSettings.PrinterName;
        }

        /// <summary>
        /// Apply orientation to dialog from document.
        /// </summary>
        private void ApplyOrientation()
        {
            if (document.DefaultPageSettings.Landscape)
                rbOrientationLandscape.Checked = true;
            else
                rbOrientationPortrait.Checked = true;
        }

        /// <summary>
        /// Apply units to dialog from document.
        /// </summary>
        private void ApplyUnits()
        {
            CySignalsPrintEngine signalsPrintDocument =
                  document as CySignalsPrintEngine;

            if (signalsPrintDocument != null)
            {
                string name = signalsPrintDocument.Units.ToString();

                if (cbUnits.Items.Contains(name))
                {
                    cbUnits.SelectedItem = name;
                }
            }
        }

        /// <summary>
        /// Apply margins to dialog from document.
        /// </summary>
        private void ApplyMargins()
        {
            // Document margins are in hundredths of an inch, and the spin boxes show whole units.
            // For example, 50 becomes 0.5 inch, or 1.27 cm after the multiplication below.
            decimal iLeft = (decimal)document.DefaultPageSettings.Margins.Left / 100;
            decimal iRight = (decimal)document.DefaultPageSettings.Margins.Right / 100;
            decimal iTop = (decimal)document.DefaultPageSettings.Margins.Top / 100;
            decimal iBottom = (decimal)document.DefaultPageSettings.Margins.Bottom / 100;

            CySignalsPrintEngine signalsPrintDocument =
                    document as CySignalsPrintEngine;

            if (signalsPrintDocument != null)
                if (signalsPrintDocument.Units == CySignalsPrintEngine.MeasurementUnits.cm)
                {
                    iLeft *= (decimal)2.54;
                    iRight *= (decimal)2.54;
                    iTop *= (decimal)2.54;
                    iBottom *= (decimal)2.54;
                }

            // Each spin box has a Maximum of 3 and throws if given more, so larger document
            // margins are capped. For example, 2 inches shown in cm is 5.08, which is displayed as
            // 3.
            nudMarginsLeft.Value = iLeft > nudMarginsLeft.Maximum ? nudMarginsLeft.Maximum : iLeft;
            nudMarginsRight.Value = iRight > nudMarginsRight.Maximum ? nudMarginsRight.Maximum : iRight;
            nudMarginsTop.Value = iTop > nudMarginsTop.Maximum ? nudMarginsTop.Maximum : iTop;
            nudMarginsBottom.Value = iBottom > nudMarginsBottom.Maximum ? nudMarginsBottom.Maximum : iBottom;
        }

        /// <summary>
        /// Apply copies to dialog from document.
        /// </summary>
        private void ApplyCopies()
        {
            // The value must lie within the spin box range (minimum 1), otherwise the assignment
            // throws.
            nudCopies.Value = document.PrinterSettings.Copies;
        }

        /// <summary>
        /// Apply scale to dialog from document.
        /// </summary>
        private void ApplyScale()
        {
            CySignalsPrintEngine signalsPrintDocument =
                    document as CySignalsPrintEngine;

            if (signalsPrintDocument != null)
            {
                // Uses the same underscore-to-space form as ApplyScaleList so that Contains can
                // find the item.
                string name = signalsPrintDocument.Scale.ToString().Replace('_', ' ');

                if (cbScale.Items.Contains(name))
                {
                    cbScale.SelectedItem = name;
                }
            }
        }
    }
}
