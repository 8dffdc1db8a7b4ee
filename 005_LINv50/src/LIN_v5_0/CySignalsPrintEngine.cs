/*
 * Prints a set of objects as bitmaps. At print start, OnBeginPrint resets the page index and
 * SplitImageToPages renders each selected ICyPrintable to a bitmap, optionally stacks the bitmaps
 * on one tall canvas, and then either cuts each image into page-sized tiles or scales it to fit
 * one page, filling ImagesPerPages. OnPrintPage draws one entry per page. The job is cancelled
 * when no page image results. The dialogs are created on first use and bound to this document.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace LIN_v5_0
{
	public class CySignalsPrintEngine : PrintDocument
	{
		public enum MeasurementUnits
		{
			inch,
			cm
		};

		public enum ScaleSettings
		{
			/// <summary>
			/// split to pages 1:1
			/// </summary>
			Normal,
			/// <summary>
			/// Fit to entire page
			/// </summary>
			Fit_To_Page
		}

		#region Fields

		private MeasurementUnits units = MeasurementUnits.inch;
		/// <summary>
		/// Defaults to scaling each image onto a single page.
		/// </summary>
		private ScaleSettings scale = ScaleSettings.Fit_To_Page;

		/// <summary>
		/// Gets or sets grayscale flag. If true then printing in black-white colors
		/// </summary>
		private bool grayScale = true;

		/// <summary>
		/// Bitmap as collections of images
		/// </summary>
		List<Bitmap> imagesToPrint = new List<Bitmap>();

		/// <summary>
		/// Index of the next page image; reset at each print start so a preview followed by a real
		/// print begins at the first page.
		/// </summary>
		int m_currPageIndex = 0;

		#endregion

		#region Dialogs

		PageSetupDialog pageSetupDialog;
		CySignalsPrintDialog printDialog;
		PrintPreviewDialog printPreviewDialog;

		#endregion

		#region Properties

		public List<Bitmap> ImagesPerPages
		{
			get;
			set;
		}

		public List<object> PrintableObjects
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets print mask for PrintableObjects list.
		/// </summary>
		public List<bool> SelectedPrintObjectList
		{
			get;
			set;
		}

		/// <summary>
		/// Specifies whether the images and texts are splitted by pages, when printing 
		/// </summary>
		public bool SplitByPages
		{
			get;
			set;
		}

		public MeasurementUnits Units
		{
			get { return units; }
			set { units = value; }
		}

		public bool GrayScale
		{
			get { return grayScale; }
			set { grayScale = value; }
		}

		public ScaleSettings Scale
		{
			get { return scale; }
			set { scale = value; }
		}

		#endregion

		public CySignalsPrintEngine()
		{
			ImagesPerPages = new List<Bitmap>();
			// Read at the same index as PrintableObjects; a false entry skips that object, so the
			// list needs an entry at every position that holds an ICyPrintable.
			SelectedPrintObjectList = new List<bool>()
			{
				true,
				true
			};
			SplitByPages = true;
		}

		#region Show Print Dialogs

		void InitializePrintPreviewDialog()
		{
			printPreviewDialog = new PrintPreviewDialog();
			printPreviewDialog.Document = this;
		}

		void InitializePageSetupDialog()
		{
			pageSetupDialog = new PageSetupDialog();
			pageSetupDialog.Document = this;
		}

		void InitializePrintDialog()
		{
			printDialog = new CySignalsPrintDialog();
			printDialog.Document = this;
		}

		#endregion

		#region Override events

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			m_currPageIndex = 0;
			SplitImageToPages();

			// With no page images the job is cancelled rather than printing an empty page.
			if (ImagesPerPages.Count != 0)
			{
				base.OnBeginPrint(e);
			}
			else
			{
				e.Cancel = true;
			}
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			if (ImagesPerPages.Count != 0)
			{
				PrintPageCustom(e);

				m_currPageIndex++;
				// For example, with 3 page images the index reaches 3 after the third page and
				// HasMorePages becomes false.
				e.HasMorePages = m_currPageIndex < ImagesPerPages.Count;
				base.OnPrintPage(e);
			}
		}

		#endregion

		#region Call dialogs

		/// <summary>
		/// Shows the dialog for setting options to a page. The selected page settings will be used for printing.
		/// </summary>
		public void ShowPageSetupDialog()
		{
			if (pageSetupDialog == null)
				InitializePageSetupDialog();

			pageSetupDialog.ShowDialog();
		}

		/// <summary>
		/// Shows the dialog for previewing the printout
		/// </summary>
		public void ShowPrintPreviewDialog()
		{
			if (printPreviewDialog == null)
				InitializePrintPreviewDialog();

			printPreviewDialog.ShowDialog();
		}

		/// <summary>
		/// Shows a dialog where various attributes of printing can be set. After specifying the attributes, the document will be printed.
		/// </summary>
		public void ShowPrintDialog()
		{
			if (printDialog == null)
				InitializePrintDialog();

			// Printing starts only when the dialog is confirmed.
			if (printDialog.ShowDialog() == DialogResult.OK)
				Print();
		}

		#endregion

		private void PrintPageCustom(PrintPageEventArgs e)
		{
			// Each page image is placed with its corner at the left and top margins.
			int x = e.PageSettings.Margins.Left;
			int y = e.PageSettings.Margins.Top;

			e.Graphics.DrawImage(ImagesPerPages[m_currPageIndex], x, y);
		}

		private void SplitImageToPages()
		{
			int width, height;
			int xMargin, yMargin;

			ImagesPerPages.Clear();
			if (PrintableObjects != null && PrintableObjects.Count > 0)
			{
				xMargin = DefaultPageSettings.Margins.Left;
				yMargin = DefaultPageSettings.Margins.Top;

				int rightMargin = DefaultPageSettings.Margins.Right; 
				int bottomMargin = DefaultPageSettings.Margins.Bottom;

				// calculate canvas size and margins depending on page orientation
				if (DefaultPageSettings.Landscape)
				{
					width = (int)(PrinterSettings.DefaultPageSettings.PrintableArea.Height - DefaultPageSettings.HardMarginX - xMargin - rightMargin);
					height = (int)(PrinterSettings.DefaultPageSettings.PrintableArea.Width - DefaultPageSettings.HardMarginY - yMargin - bottomMargin);
				}
				else
				{
					width = (int)(PrinterSettings.DefaultPageSettings.PrintableArea.Width - DefaultPageSettings.HardMarginX - xMargin - rightMargin);
					height = (int)(PrinterSettings.DefaultPageSettings.PrintableArea.Height - DefaultPageSettings.HardMarginY - yMargin - bottomMargin);
				}

				List<Bitmap> objectImages = new List<Bitmap>();

				for (int i = 0; i < PrintableObjects.Count; ++i)
				{
					ICyPrintable printableObject = PrintableObjects[i] as ICyPrintable;

					if (printableObject != null)
					{
						// The mask is read only for objects that are ICyPrintable.
						if (!SelectedPrintObjectList[i])
							continue;

						Bitmap tmp = null;

						// Print to bitmap
						printableObject.Print(out tmp, GrayScale);
						objectImages.Add(tmp);
					}
				}

				if (objectImages.Count != 0)
				{
					// Stacks images vertically on one canvas as wide as the widest image, with 100
					// pixels after each one, the last included; images of 500x300 and 700x200 give
					// a 700x600 canvas with the second at y=400.
					if (!SplitByPages)
					{
						// place all images in one canvas
						const int yIndent = 100;
						int canvasHeight = 0, canvasWidth = 0;

						for (int i = 0; i < objectImages.Count; ++i)
						{
							canvasHeight += objectImages[i].Height + yIndent;

							if (canvasWidth < objectImages[i].Width)
							{
								canvasWidth = objectImages[i].Width;
							}
						}

						Bitmap bigCanvas = new Bitmap(canvasWidth, canvasHeight);
						int yOffset = 0;

						for (int i = 0; i < objectImages.Count; ++i)
						{
							using (Graphics g = Graphics.FromImage(bigCanvas))
							{
								Rectangle rect = new Rectangle(0, yOffset, objectImages[i].Width, objectImages[i].Height);
								g.DrawImage(objectImages[i],
									rect,
									new RectangleF(0, 0, objectImages[i].Width, objectImages[i].Height),
									GraphicsUnit.Pixel);

								yOffset += objectImages[i].Height + yIndent;
							}
						}

						objectImages.Clear();
						objectImages.Add(bigCanvas);
					}

					for (int i = 0; i < objectImages.Count; ++i)
					{
						// In Normal scale an image larger than the canvas is cut into tiles, and
						// one that fits (null from SplitBitmap) goes onto a page whole; otherwise
						// each image is resized to fit one page.
						if (Scale == ScaleSettings.Normal)
						{
							// split images by pages
							List<Bitmap> splitImages = SplitBitmap(objectImages[i], width, height);

							if (splitImages != null)
							{
								ImagesPerPages.AddRange(splitImages);
							}
							else
							{
								ImagesPerPages.Add(objectImages[i]);
							}
						}
						else
						{
							// Make page Fit
							ImagesPerPages.Add(ResizeImage(objectImages[i], new Size(width, height)));
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null when the image fits one canvas. Otherwise it makes ceil(width/canvasWidth)
		/// by ceil(height/canvasHeight) canvas-sized tiles, one row at a time from top to bottom
		/// and left to right. A 1200x900 image on a 500x800 canvas gives 3 by 2 = 6 tiles, with
		/// empty space in the right and bottom tiles.
		/// </summary>
		private List<Bitmap> SplitBitmap(Bitmap sourceImage, int canvasWidth, int canvasHeight)
		{
			List<Bitmap> pages = null;

			decimal nWidth = Math.Ceiling((decimal)sourceImage.Width / (decimal)canvasWidth);
			decimal nHeight = Math.Ceiling((decimal)sourceImage.Height / (decimal)canvasHeight);

			if (nWidth > Decimal.One || nHeight > Decimal.One) /// image is out of page
			{
				/// split image

				pages = new List<Bitmap>();

				var wSplitted = (float)canvasWidth;
				var hSplitted = (float)canvasHeight;

				for (int col = 0; col < nHeight; col++)
				{
					for (int row = 0; row < nWidth; row++)
					{
						Bitmap tmp = new Bitmap(canvasWidth, canvasHeight);
						using (Graphics g = Graphics.FromImage(tmp))
						{
							Rectangle rect = new Rectangle(0, 0, canvasWidth, canvasHeight);
							g.DrawImage(sourceImage,
								new RectangleF(0, 0, wSplitted, hSplitted),
								new RectangleF(row * wSplitted, col * hSplitted, wSplitted, hSplitted),
								GraphicsUnit.Pixel);

							pages.Add(tmp);
						}
					}
				}
			}

			return pages;
		}

		/// <summary>
		/// Scales uniformly by the smaller of the width and height ratios, so the result fits and
		/// keeps its aspect ratio, and small images get enlarged; 1000x500 into 575x800 uses 0.575
		/// and gives 575x287.
		/// </summary>
		private static Bitmap ResizeImage(Bitmap imgToResize, Size size)
		{
			int sourceWidth = imgToResize.Width;
			int sourceHeight = imgToResize.Height;

			float nPercent = 0;
			float nPercentW = (float)size.Width / (float)sourceWidth;
			float nPercentH = (float)size.Height / (float)sourceHeight;

			if (nPercentH < nPercentW) nPercent = nPercentH;
			else nPercent = nPercentW;

			int destWidth = (int)(sourceWidth * nPercent);
			int destHeight = (int)(sourceHeight * nPercent);

			Bitmap b = new Bitmap(destWidth, destHeight);
			Graphics g = Graphics.FromImage((Image)b);
			g.InterpolationMode = InterpolationMode.HighQualityBilinear;
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.PixelOffsetMode = PixelOffsetMode.HighQuality;
			g.CompositingQuality = CompositingQuality.HighQuality;
			g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
			g.Dispose();

			return b;
		}
	}
}
