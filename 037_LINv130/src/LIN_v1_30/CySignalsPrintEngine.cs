/*
 * A PrintDocument that prints or previews images of selected printable objects. At the start of
 * each print run, every selected ICyPrintable supplies a bitmap, and the bitmaps may be stacked
 * into one tall image. Each image is then cut into page-sized tiles or scaled to fit one page,
 * filling ImagesPerPages; if no page results, the job is cancelled. Each PrintPage event draws the
 * next image at the margins. The page setup, preview and print dialogs are created on first use
 * and bound to this document.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace LIN_v1_30
{
    public class CySignalsPrintEngine : PrintDocument
    {
        /// <summary>
        /// The default, Fit_To_Page, scales each image onto one page; Normal cuts it into
        /// page-sized tiles.
        /// </summary>
        private ScaleSettings scale = ScaleSettings.Fit_To_Page;
        /// <summary>
        /// Passed to every ICyPrintable.Print call.
        /// </summary>
        private bool grayScale = true;
        /// <summary>
        /// Index of the next page image to print; reset to 0 in OnBeginPrint.
        /// </summary>
        int _currPageIndex;
        private PageSetupDialog pageSetupDialog;
        private CySignalsPrintDialog printDialog;
        private PrintPreviewDialog printPreviewDialog;
        private MeasurementUnits units;

        /// <summary>
        /// Rebuilt at the start of every print run; entry i becomes page i + 1.
        /// </summary>
        public List<Bitmap> ImagesPerPages { get; set; }

        /// <summary>
        /// Entries that are not ICyPrintable are skipped.
        /// </summary>
        public List<object> PrintableObjects { get; set; }

        /// <summary>
        /// Runs parallel to PrintableObjects: entry i decides whether object i is printed, so it
        /// needs an entry for every printable index.
        /// </summary>
        public List<bool> SelectedPrintObjectList { get; set; }

        /// <summary>
        /// When false, all selected images are stacked into one bitmap before paging.
        /// </summary>
        public bool SplitByPages { get; set; }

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

        public MeasurementUnits Units
        {
            get { return units; }
            set { units = value; }
        }

        #region Enums

        public enum MeasurementUnits
        {
            inch,
            cm
        }
        
        public enum ScaleSettings
        {
            Normal,
            Fit_To_Page
        }
        
        #endregion

        public CySignalsPrintEngine()
            : base()
        {
            ImagesPerPages = new List<Bitmap>();
            SelectedPrintObjectList = new List<bool> { true, true };
            SplitByPages = true;
        }
        
        #region Private

        List<Bitmap> imagesToPrint = new List<Bitmap>();
        private void InitializePrintPreviewDialog()
        {
            printPreviewDialog = new PrintPreviewDialog();
            printPreviewDialog.Document = this;
        }

        private void InitializePageSetupDialog()
        {
            pageSetupDialog = new PageSetupDialog();
            pageSetupDialog.Document = this;
        }
        
        private void InitializePrintDialog()
        {
            printDialog = new CySignalsPrintDialog();
            printDialog.Document = this;
        }

        /// <summary>
        /// Page images are rebuilt for every print or preview run, so changes to objects or
        /// settings apply next time. Cancelling when there are no pages avoids an empty job.
        /// </summary>
        protected override void OnBeginPrint(PrintEventArgs e)
        {
            _currPageIndex = 0;
            SplitImageToPages();
            
            if (ImagesPerPages.Count == 0)
            {
                e.Cancel = true;
            }
            else
            {
                base.OnBeginPrint(e);
            }
        }
        
        /// <summary>
        /// Draws the current image, advances the index and reports whether images remain. Example:
        /// with 3 images the index reaches 3 after the third page, so HasMorePages is false.
        /// </summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            if (ImagesPerPages.Count > 0)
            {
                PrintPageCustom(e);
                _currPageIndex ++;
                e.HasMorePages = (_currPageIndex < ImagesPerPages.Count);
                base.OnPrintPage(e);
            }
        }

        public void ShowPageSetupDialog()
        {
            if (pageSetupDialog == null)
            {
                InitializePageSetupDialog();
            }

            pageSetupDialog.ShowDialog();
        }

        public void ShowPrintPreviewDialog()
        {
            if (printPreviewDialog == null)
            {
                InitializePrintPreviewDialog();
            }

            printPreviewDialog.ShowDialog();
        }
        
        public void ShowPrintDialog()
        {
            if (printDialog == null)
            {
                InitializePrintDialog();
            }

            var dialogResult = printDialog.ShowDialog();
            // Printing starts only when the dialog returns OK.
            if (dialogResult == DialogResult.OK)
            {
                Print();
            }
        }

        private void PrintPageCustom(PrintPageEventArgs e)
        {
            int leftMargin = e.PageSettings.Margins.Left;
            int topMargin = e.PageSettings.Margins.Top;

            // The image's top-left corner is placed at the left and top margins of the page being
            // printed.
            e.Graphics.DrawImage(ImagesPerPages[_currPageIndex], leftMargin, topMargin);
            return;
        }

        private void SplitImageToPages()
        {
            ImagesPerPages.Clear();
            
            if (PrintableObjects == null || PrintableObjects.Count == 0)
            {
                return;
            }

            // Despite their names, these hold the four margins that are subtracted from the
            // printable area.
            var canvasWidth =  DefaultPageSettings.Margins.Left;
            var canvasHeight = DefaultPageSettings.Margins.Top;
            var canvasWidthOffsetRight = DefaultPageSettings.Margins.Right;
            var canvasHeightOffsetBottom = DefaultPageSettings.Margins.Bottom;

            int printableMaxWidth;
            int printableMaxHeight;

            // In landscape the printer's printable area is read rotated: its height gives the
            // width and its width gives the height. The hard margin and both side margins are then
            // subtracted. Example, in hundredths of an inch: width 800, hard margin 25, margins
            // 100 and 100 give 800 - 25 - 100 - 100 = 575.
            if (DefaultPageSettings.Landscape == true)
            {
                printableMaxWidth = (int)(PrinterSettings.DefaultPageSettings.PrintableArea.Height - DefaultPageSettings.HardMarginX - canvasWidth - canvasWidthOffsetRight);
                printableMaxHeight = (int)(PrinterSettings.DefaultPageSettings.PrintableArea.Width - DefaultPageSettings.HardMarginY - canvasHeight - canvasHeightOffsetBottom);
            }
            else
            {
                printableMaxWidth = (int)(PrinterSettings.DefaultPageSettings.PrintableArea.Width - DefaultPageSettings.HardMarginX - canvasWidth - canvasWidthOffsetRight);
                printableMaxHeight = (int)(PrinterSettings.DefaultPageSettings.PrintableArea.Height - DefaultPageSettings.HardMarginY - canvasHeight - canvasHeightOffsetBottom);
            }
            
            List<Bitmap> imageList = new List<Bitmap>();

            for(int i = 0; i < PrintableObjects.Count; ++i)
            {
                ICyPrintable printableObject = PrintableObjects[i] as ICyPrintable;
                if (printableObject != null)
                {
                    // SelectedPrintObjectList is indexed by the same i as PrintableObjects.
                    if (SelectedPrintObjectList[i])
                    {
                        Bitmap imageToPrint = null;
                        printableObject.Print(out imageToPrint, grayScale);
                        imageList.Add(imageToPrint);
                    }
                }
            }
            
            if (imageList.Count == 0)
            {
                return;
            }

            // The stacked canvas is as wide as the widest image, and its height is the sum of each
            // image's height plus 100. Example: images 400 and 300 high, 500 and 700 wide, give a
            // 700 by 900 canvas. The second image is drawn at y = 500.
            if (SplitByPages == false)
            {
                var sharedCanvasOffsetHeight = 100;
                int sharedImageHeight = 0;
                int sharedImageWidth = 0;
                for(int i = 0; i < imageList.Count; ++i)
                {
                    sharedImageHeight += imageList[i].Height + sharedCanvasOffsetHeight;
                    if (sharedImageWidth < imageList[i].Width)
                    {
                        sharedImageWidth = imageList[i].Width;
                    }
                }
                
                var sharedBitmap = new Bitmap(sharedImageWidth, sharedImageHeight);
                int accCanvasHeight = 0;
                for(int i = 0; i < imageList.Count; ++i)
                {
                    using (Graphics g = Graphics.FromImage(sharedBitmap))
                    {
                        var destRectangle = new Rectangle(0, accCanvasHeight, imageList[i].Width, imageList[i].Height);
                        g.DrawImage(imageList[i],
                                    destRectangle,
                                    new Rectangle(0, 0, imageList[i].Width, imageList[i].Height),
                                    GraphicsUnit.Pixel);
                        accCanvasHeight += imageList[i].Height + sharedCanvasOffsetHeight;
                    }
                }
                
                // The separate images are replaced by the single combined bitmap.
                imageList.Clear();
                imageList.Add(sharedBitmap);
            }

            for(int i = 0; i < imageList.Count; ++i)
            {
                if (scale == ScaleSettings.Normal)
                {
                    // SplitBitmap returns null when the image fits on one page, and the image is
                    // then added whole.
                    List<Bitmap> splitedImages = SplitBitmap(imageList[i], printableMaxWidth, printableMaxHeight);

                    if (splitedImages != null)
                    {
                        ImagesPerPages.AddRange(splitedImages);
                    }
                    else
                    {
                        ImagesPerPages.Add(imageList[i]);
                    }
                }
                else
                {
                    // Scales the image to fit the printable width and height while keeping its
                    // aspect ratio.
                    ImagesPerPages.Add(ResizeImage(imageList[i], new Size(printableMaxWidth, printableMaxHeight)));
                }
            }
        }
        
        /// <summary>
        /// The tile count per axis is the ceiling of image size over page size; when both counts
        /// are 1, the method returns null. Otherwise it creates page-sized bitmaps row by row, each
        /// holding the source region at (x × width, y × height). Example: a 1000 by 700 image on a
        /// 575 by 800 page gives 2 tiles, starting at x 0 and x 575. The second tile's area beyond
        /// the image stays empty.
        /// </summary>
        private List<Bitmap> SplitBitmap(Bitmap sourceImage, int canvasWidth, int canvasHeight)
        {
            List<Bitmap> imageList = null;
            decimal numericXSplit = System.Math.Ceiling((decimal)sourceImage.Width / (decimal)canvasWidth);
            decimal numericYSplit = System.Math.Ceiling((decimal)sourceImage.Height / (decimal)canvasHeight);

            if (numericXSplit > 1 || numericYSplit > 1)
            {
                imageList = new List<Bitmap>();
                float xPos = canvasWidth;
                float yPos = canvasHeight;
                
                for (int y = 0; y < numericYSplit; y++)
                {
                    for (int x = 0; x < numericXSplit; x++)
                    {
                        Bitmap resizedBitmap = new Bitmap(canvasWidth, canvasHeight);
                        using (Graphics g = Graphics.FromImage(resizedBitmap))
                        {
                            var destRectangle = new Rectangle(0, 0, canvasWidth, canvasHeight);

                            g.DrawImage(sourceImage, 
                                        new RectangleF(0, 0, xPos, yPos), 
                                        new RectangleF(x * xPos, y * yPos, xPos, yPos), 
                                        GraphicsUnit.Pixel);

                            imageList.Add(resizedBitmap);
                        }
                    }
                }
            }

            return imageList;
        }
        
        /// <summary>
        /// Uses the smaller of the width and height ratios, so the whole image fits and keeps its
        /// aspect ratio. Smaller images are enlarged the same way. Example: 1200 by 600 into 575 by
        /// 800 gives ratios 0.479 and 1.333. Using 0.479 gives 575 by 287 after truncation.
        /// </summary>
        private static Bitmap ResizeImage(Bitmap imgToResize, Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);

            if (nPercentH < nPercentW)
            {
                nPercent = nPercentH;
            }
            else
            {
                nPercent = nPercentW;
            }

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap b = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage((Image)b);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();

            return (Bitmap)b;
        }

        #endregion
    }
}
