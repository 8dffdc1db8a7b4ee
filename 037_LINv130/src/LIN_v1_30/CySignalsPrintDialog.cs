/*
 * Keeps a PrintDocument's settings and the dialog's controls in step in both directions: Apply
 * methods copy the document's state into the controls, Grab methods copy control state back into
 * the document, and most changes then invalidate the preview. Assigning Document hooks up the
 * preview and EndPrint, then runs ApplyAll. flag_AllPreviewChanging is raised while controls are
 * set from code, so the flag-checking handlers do not write those values straight back. Units,
 * scale, component selection, split-by-pages and page count are handled only when the document is
 * a CySignalsPrintEngine; printer, orientation, margins and copies work on any PrintDocument.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Printing;


namespace LIN_v1_30
{
	public partial class CySignalsPrintDialog : Form
	{
		//----------------------------------------------------

		PrintDocument document;
		/// <summary>
		/// Assigning a different instance rewires the preview and reloads every control; assigning
		/// the same instance does nothing.
		/// </summary>
		public PrintDocument Document
		{
			get
			{
				return document;
			}
			set
			{
				if(document != value)
				{
					document = value;
					PrintDocumentChanged();
				}
			}
		}

		/// <summary>
		/// True while controls are filled or set from code; the printer, orientation, units,
		/// margins, copies and scale handlers return early while it is set.
		/// </summary>
		bool flag_AllPreviewChanging = false ;

		//----------------------------------------------------

		public CySignalsPrintDialog()
		{
			InitializeComponent();

			// Lets the Escape key act as a click on butCancel.
			CancelButton = butCancel;
			InitializeEvents();

			// These run while document is still null, so ApplyComponentsSelection and
			// ApplySplitByPages change nothing here. The unit and scale lists replace the
			// designer's items with enum names.
			ApplyPrintersList();
			ApplyUnitsList();
			ApplyScaleList();
			ApplyComponentsSelection();
			ApplySplitByPages();
		}

		void InitializeEvents()
		{
			Load += new EventHandler(SignalsPrintDialog_Load);

			butPrint.Click += new EventHandler(OnButPrint_Click);

			cbPrinter.SelectedValueChanged += new EventHandler(OnCbPrinter_SelectedValueChanged);
			butPrintSetup.Click += new EventHandler(OnButPrintSetup_Click);

			cbUnits.SelectedValueChanged += new EventHandler(OnCbUnits_SelectedValueChanged);
			nudMarginsLeft.ValueChanged += new EventHandler(OnNudMargins_ValueChanged);
			nudMarginsRight.ValueChanged += new EventHandler(OnNudMargins_ValueChanged);
			nudMarginsTop.ValueChanged += new EventHandler(OnNudMargins_ValueChanged);
			nudMarginsBottom.ValueChanged += new EventHandler(OnNudMargins_ValueChanged);

			rbOrientationLandscape.CheckedChanged += new EventHandler(OnRbOrientation_CheckedChanged);
			rbOrientationPortrait.CheckedChanged += new EventHandler(OnRbOrientation_CheckedChanged);

			nudCopies.ValueChanged += new EventHandler(OnNudCopies_ValueChanged);
			cbScale.SelectedValueChanged += new EventHandler(OnCbScale_SelectedValueChanged);

			cbComponentsFrames.CheckedChanged += new EventHandler(OnCbComponentsFramesCheckedChanged);
			cbComponentsLegend.CheckedChanged += new EventHandler(OnCbComponentsLegendCheckedChanged);

			cbSplitByPages.CheckedChanged += new EventHandler(OnCbSplitByPagesCheckedChanged);
		}

		private void OnCbSplitByPagesCheckedChanged(object sender, EventArgs e)
		{
			GrabSplitByPages();
			printPreviewControl.InvalidatePreview();
		}

		/// <summary>
		/// The component and split handlers do not check flag_AllPreviewChanging, so they also run
		/// when ApplyComponentsSelection or ApplySplitByPages set the boxes from code.
		/// </summary>
		private void OnCbComponentsLegendCheckedChanged(object sender, EventArgs e)
		{
			GrabComponentsSelection();
			printPreviewControl.InvalidatePreview();
		}

		private void OnCbComponentsFramesCheckedChanged(object sender, EventArgs e)
		{
			GrabComponentsSelection();
			printPreviewControl.InvalidatePreview();
		}

		/// <summary>
		/// ApplyAll reads document members directly, so Document has to be assigned before the form
		/// loads.
		/// </summary>
		void SignalsPrintDialog_Load(object sender, EventArgs e)
		{
			ApplyAll();
			printPreviewControl.InvalidatePreview();
		}

		void OnButPrint_Click(object sender, EventArgs e)
		{
			// Printing itself is left to the caller, which sees the OK result.
			DialogResult = DialogResult.OK;
			Close();
		}

		//----------------------------------------------------

		void PrintDocumentChanged()
		{
		    printPreviewControl.Document = document;
			// The EndPrint handler is what feeds the engine's page count back to the preview
			// control.
			document.EndPrint += new PrintEventHandler(OnDocumentEndPrint);
			
			ApplyAll();
			printPreviewControl.InvalidatePreview();
		}

		//----------------------------------------------------

		void OnButPrintSetup_Click(object sender, EventArgs e)
		{
			// Paging options are turned off, so the system dialog only changes printer-level
			// settings on the shared document.
			PrintDialog printDialog = new PrintDialog();
			printDialog.AllowCurrentPage = false;
			printDialog.AllowSelection = false;
			printDialog.AllowSomePages = false;
			printDialog.Document = document;

			try
			{
				DialogResult result = printDialog.ShowDialog();
				if(result == DialogResult.OK)
				{
					// The system dialog edits the document directly, so the controls are reloaded
					// from it on OK.
					ApplyAll();
					printPreviewControl.InvalidatePreview();
				}
			}
			finally
			{
				printDialog.Dispose();
			}
		}

		void OnCbPrinter_SelectedValueChanged(object sender, EventArgs e)
		{
			if(!flag_AllPreviewChanging)
			{
				GrabPrinter();
				// After the new printer name is stored, every control is reloaded from the
				// document.
				ApplyAll();
				printPreviewControl.InvalidatePreview();
			}
		}

		void OnRbOrientation_CheckedChanged(object sender, EventArgs e)
		{
			if(!flag_AllPreviewChanging)
			{
				GrabOrientation();
				printPreviewControl.InvalidatePreview();
			}
		}

		void OnCbUnits_SelectedValueChanged(object sender, EventArgs e)
		{
			if(!flag_AllPreviewChanging)
			{
				// Units go first because GrabMargins converts by engine.Units. The numbers on
				// screen stay and are read in the new unit: 0.50 changing from inch to cm becomes
				// 50 / 2.54 = 19.68, stored as 19 hundredths of an inch.
				GrabUnits();
				GrabMargins();
				gbMargins.Text = string.Format("Margins ({0})", cbUnits.Text);
				printPreviewControl.InvalidatePreview();
			}
		}

		void OnNudMargins_ValueChanged(object sender, EventArgs e)
		{
			if(!flag_AllPreviewChanging)
			{
				GrabMargins();
				printPreviewControl.InvalidatePreview();
			}
		}

		void OnNudCopies_ValueChanged(object sender, EventArgs e)
		{
			// Copies do not affect the preview, so nothing is invalidated.
			if(!flag_AllPreviewChanging)
			{
				GrabCopies();
			}
		}

		void OnCbScale_SelectedValueChanged(object sender, EventArgs e)
		{
			if(!flag_AllPreviewChanging)
			{
				GrabScale();
				printPreviewControl.InvalidatePreview();
			}
		}

		void OnDocumentEndPrint(object sender, PrintEventArgs e)
		{
			// Runs after each print or preview pass, once the engine has laid out its pages.
			GrabPageCount();
		}

		//----------------------------------------------------

		static int ConvInchToMm(int hundrInch)
		{
			// Hundredths of an inch times 2.54 gives tenths of a millimetre, truncated: 100 gives
			// 254.
			return (int)(hundrInch * 2.54);
		}

		//----------------------------------------------------

		void GrabAll()
		{
			// Units are grabbed before margins because margin conversion depends on the engine's
			// unit.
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

		void GrabPrinter()
		{
			// An empty selection keeps the document's current printer.
			if(!string.IsNullOrEmpty(cbPrinter.Text))
			{
				document.PrinterSettings.PrinterName = cbPrinter.Text;
			}
		}

		void GrabOrientation()
		{
			document.DefaultPageSettings.Landscape = rbOrientationLandscape.Checked;
		}

		void GrabUnits()
		{
			CySignalsPrintEngine engine = document as CySignalsPrintEngine;

			if(engine != null)
			{
				// Parsing ignores case, so the combo text must match a MeasurementUnits name.
				engine.Units = (CySignalsPrintEngine.MeasurementUnits)Enum.Parse(typeof(CySignalsPrintEngine.MeasurementUnits), cbUnits.Text, true);
			}
		}

		void GrabMargins()
		{
			// Margins objects use hundredths of an inch. In cm the value is also divided by 2.54,
			// so 1.27 cm gives 127 / 2.54 = 50. The int casts truncate.
			decimal left = nudMarginsLeft.Value * 100;
			decimal right = nudMarginsRight.Value * 100;
			decimal top = nudMarginsTop.Value * 100;
			decimal bottom = nudMarginsBottom.Value * 100;

			CySignalsPrintEngine engine = document as CySignalsPrintEngine;
			if(engine != null)
			{
				if(engine.Units == CySignalsPrintEngine.MeasurementUnits.cm)
				{
					left /= 2.54M;
					right /= 2.54M;
					top /= 2.54M;
					bottom /= 2.54M;
				}
			}

			document.DefaultPageSettings.Margins = new Margins((int)left, (int)right, (int)top, (int)bottom);
		}

		void GrabCopies()
		{
			document.PrinterSettings.Copies = (short)nudCopies.Value;
		}

		void GrabScale()
		{
			CySignalsPrintEngine engine = document as CySignalsPrintEngine;

			if(engine != null)
			{
				// Turns the spaces added by ApplyScaleList back into underscores, so "Fit To Page"
				// parses as Fit_To_Page.
				engine.Scale = (CySignalsPrintEngine.ScaleSettings)Enum.Parse(typeof(CySignalsPrintEngine.ScaleSettings), cbScale.Text.Replace(' ', '_'), true);
			}
		}

		void GrabPageCount()
		{
			CySignalsPrintEngine engine = document as CySignalsPrintEngine;

			if(engine != null)
			{
				printPreviewControl.PageCount = engine.ImagesPerPages.Count;
			}
		}

		void GrabComponentsSelection()
		{
			CySignalsPrintEngine engine = document as CySignalsPrintEngine;

			if(engine != null)
			{
				// Index 0 is frames and index 1 is legend; ApplyComponentsSelection reads the same
				// order.
				engine.SelectedPrintObjectList = new List<bool>(new bool[]{cbComponentsFrames.Checked,cbComponentsLegend.Checked});
			}

			// Nothing can be printed with both components cleared, and splitting by pages only
			// applies when both are selected.
			if(cbComponentsFrames.Checked == false && cbComponentsLegend.Checked == false)
			{
				butPrint.Enabled = false;
			}
			else
			{
				butPrint.Enabled = true;
			}
			
			if(cbComponentsFrames.Checked == true && cbComponentsLegend.Checked == true)
			{
				cbSplitByPages.Enabled = true;
			}
			else
			{
				cbSplitByPages.Enabled = false;
			}
			
		}

		void GrabSplitByPages()
		{
			CySignalsPrintEngine engine = document as CySignalsPrintEngine;
			
			if(engine != null)
			{
				engine.SplitByPages = cbSplitByPages.Checked;
			}
		}

		//----------------------------------------------------

		void ApplyPrintersList()
		{
			flag_AllPreviewChanging = true;
			cbPrinter.Items.Clear();
			foreach(string item in PrinterSettings.InstalledPrinters)
			{
				cbPrinter.Items.Add(item);
			}
			flag_AllPreviewChanging = false;
		}

		public void ApplyUnitsList()
		{
			flag_AllPreviewChanging = true;
			cbUnits.Items.Clear();
			string[] names = Enum.GetNames(typeof(CySignalsPrintEngine.MeasurementUnits));
			cbUnits.Items.AddRange(names);
			flag_AllPreviewChanging = false;
		}

		public void ApplyScaleList()
		{
			flag_AllPreviewChanging = true;
			cbScale.Items.Clear();
			string[] names = Enum.GetNames(typeof(CySignalsPrintEngine.ScaleSettings));
			for(int i = 0; i < names.Length; i++)
			{
				// Underscores in enum names are shown as spaces; GrabScale reverses this.
				names[i] = names[i].Replace('_', ' ');
			}
			cbScale.Items.AddRange(names);
			flag_AllPreviewChanging = false;
		}

		public void ApplyComponentsSelection()
		{
			CySignalsPrintEngine engine = document as CySignalsPrintEngine;

			// At least two entries are needed because indexes 0 and 1 are read.
			if(engine != null && engine.SelectedPrintObjectList != null && engine.SelectedPrintObjectList.Count>=2)
			{
				flag_AllPreviewChanging = true;
				cbComponentsFrames.Checked = engine.SelectedPrintObjectList[0];
				cbComponentsLegend.Checked = engine.SelectedPrintObjectList[1];
				flag_AllPreviewChanging = false;
			}
		}
		
		public void ApplySplitByPages()
		{
			CySignalsPrintEngine engine = document as CySignalsPrintEngine;
			
			if(engine != null)
			{
				flag_AllPreviewChanging = true;
				cbSplitByPages.Checked = engine.SplitByPages;
				flag_AllPreviewChanging = false;
			}
		}

		void ApplyAll()
		{
			// Units are applied before margins because ApplyMargins converts by engine.Units.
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

		void ApplyPrinter()
		{
			// If the document's printer is not installed, the combo keeps its previous selection.
			if(cbPrinter.Items.Contains(document.PrinterSettings.PrinterName))
			{
				cbPrinter.SelectedItem = document.PrinterSettings.PrinterName;
			}
		}

		void ApplyOrientation()
		{
			if(document.DefaultPageSettings.Landscape)
			{
				rbOrientationLandscape.Checked = true;
			}
			else
			{
				rbOrientationPortrait.Checked = true;
			}
		}

		void ApplyUnits()
		{
			CySignalsPrintEngine engine = document as CySignalsPrintEngine;
			if(engine != null)
			{
				string unitName = engine.Units.ToString();
				if(cbUnits.Items.Contains(unitName))
				{
					cbUnits.SelectedItem = unitName;
				}
			}
		}

		void ApplyMargins()
		{
			// Hundredths of an inch become inches: 50 gives 0.50, and in cm mode 0.50 × 2.54 =
			// 1.27.
			decimal left = (decimal)document.DefaultPageSettings.Margins.Left / 100;
			decimal right = (decimal)document.DefaultPageSettings.Margins.Right / 100;
			decimal top = (decimal)document.DefaultPageSettings.Margins.Top / 100;
			decimal bottom = (decimal)document.DefaultPageSettings.Margins.Bottom / 100;
			
			CySignalsPrintEngine engine = document as CySignalsPrintEngine;
			if(engine != null)
			{
				if(engine.Units == CySignalsPrintEngine.MeasurementUnits.cm)
				{
					left *= 2.54M;
					right *= 2.54M;
					top *= 2.54M;
					bottom *= 2.54M;
				}
			}

			// NumericUpDown throws on values above Maximum, so larger margins are shown capped at
			// that maximum (3).
			nudMarginsLeft.Value = left > nudMarginsLeft.Maximum ? nudMarginsLeft.Maximum : left;
			nudMarginsRight.Value = right > nudMarginsRight.Maximum ? nudMarginsRight.Maximum : right;
			nudMarginsTop.Value = top > nudMarginsTop.Maximum ? nudMarginsTop.Maximum : top;
			nudMarginsBottom.Value = bottom > nudMarginsBottom.Maximum ? nudMarginsBottom.Maximum : bottom;
		}

		void ApplyCopies()
		{
			// nudCopies has a minimum of 1, and setting Value below the minimum throws.
			nudCopies.Value = document.PrinterSettings.Copies;
		}

		void ApplyScale()
		{
			CySignalsPrintEngine engine = document as CySignalsPrintEngine;

			if(engine != null)
			{
				// Converted to the spaced form used by the combo items before the lookup.
				string scaleName = engine.Scale.ToString().Replace('_', ' ');
				if(cbScale.Items.Contains(scaleName))
				{
					cbScale.SelectedItem = scaleName;
				}
			}
		}
	}
}
