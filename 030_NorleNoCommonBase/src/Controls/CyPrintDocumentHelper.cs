// Written from its caller (022's analog device editor prints its device picture and its table with it):
// a print document whose pages the owner draws, with the page setup, print preview and print dialogs.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>
    /// Prints the pages its owner draws. The page setup (orientation, margins in hundredths of an inch,
    /// paper size and source) is kept here and given to the printer's settings when a dialog opens or a
    /// document prints, so a machine without a printer can still make the helper.
    /// </summary>
    public sealed class CyPrintDocumentHelper : IDisposable
    {
        /// <summary>Draws the page after numPrintedPages pages; true when more pages follow.</summary>
        public delegate bool CyPrintPageHandler(int numPrintedPages, PrintPageEventArgs e);

        private readonly CyPrintPageHandler m_printPage;
        private readonly PrintDocument m_document = new PrintDocument();
        private int m_printedPages;
        private int m_firstPage;
        private int m_lastPage = int.MaxValue;
        private string m_paperSource = string.Empty;

        public CyPrintDocumentHelper(CyPrintPageHandler printPage)
        {
            m_printPage = printPage;
            Margin = new Margins(50, 50, 50, 50);
            PaperSize = new PaperSize("Letter", 850, 1100);
            m_document.BeginPrint += Document_BeginPrint;
            m_document.PrintPage += Document_PrintPage;
            m_document.EndPrint += Document_EndPrint;
        }

        /// <summary>Called once before the first page of each print, preview or page count.</summary>
        public PrintEventHandler BeginPrint { get; set; }

        /// <summary>Called once after the last page.</summary>
        public PrintEventHandler EndPrint { get; set; }

        public bool Landscape { get; set; }

        public Margins Margin { get; set; }

        public PaperSize PaperSize { get; set; }

        /// <summary>The name of the paper source; empty for the printer's own choice.</summary>
        public string PaperSource
        {
            get { return m_paperSource; }
        }

        public void SetPapaerSource(string sourceName)
        {
            m_paperSource = sourceName ?? string.Empty;
        }

        /// <summary>The area of the page inside its margins, where the owner draws.</summary>
        public RectangleF GetPrintableArea(PrintPageEventArgs e)
        {
            return e.MarginBounds;
        }

        /// <summary>The page setup dialog; the setup chosen is kept.</summary>
        public void PageSetup(string printDocName)
        {
            PrepareDocument(printDocName);
            using (var dialog = new PageSetupDialog { Document = m_document })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    ReadPageSettings(m_document.DefaultPageSettings);
                }
            }
        }

        /// <summary>The number of pages the owner draws, found by drawing them for a preview that is not shown.</summary>
        public int CalculatePageCount()
        {
            PrepareDocument(m_document.DocumentName);
            PrintController controller = m_document.PrintController;
            m_document.PrintController = new PreviewPrintController();
            try
            {
                m_firstPage = 0;
                m_lastPage = int.MaxValue;
                m_document.Print();
                return m_printedPages;
            }
            finally
            {
                m_document.PrintController = controller;
            }
        }

        /// <summary>The print preview dialog over the owner, its pages side by side (at most three across).</summary>
        public void PrintPreview(string printDocName, string helpTopic, Control owner, int pageCount)
        {
            // The framework's help is not part of this build: the topic is kept with the call only.
            CyDebug.SuppressUnused(helpTopic);
            PrepareDocument(printDocName);
            m_firstPage = 0;
            m_lastPage = int.MaxValue;
            using (var dialog = new PrintPreviewDialog { Document = m_document })
            {
                dialog.PrintPreviewControl.Columns = Math.Max(1, Math.Min(pageCount, 3));
                dialog.ShowDialog(owner);
            }
        }

        /// <summary>The print dialog (pages 1 to pageCount, from the page after startPage); prints the pages chosen.</summary>
        public void Print(string printDocName, int pageCount, int startPage)
        {
            PrepareDocument(printDocName);
            using (var dialog = new PrintDialog { Document = m_document, AllowSomePages = pageCount > 1, UseEXDialog = true })
            {
                dialog.PrinterSettings.MinimumPage = 1;
                dialog.PrinterSettings.MaximumPage = Math.Max(1, pageCount);
                dialog.PrinterSettings.FromPage = startPage + 1;
                dialog.PrinterSettings.ToPage = Math.Max(1, pageCount);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    bool somePages = dialog.PrinterSettings.PrintRange == PrintRange.SomePages;
                    m_firstPage = somePages ? dialog.PrinterSettings.FromPage - 1 : 0;
                    m_lastPage = somePages ? dialog.PrinterSettings.ToPage : int.MaxValue;
                    m_document.Print();
                    ReadPageSettings(m_document.DefaultPageSettings);
                }
            }
        }

        private void PrepareDocument(string printDocName)
        {
            m_document.DocumentName = printDocName ?? string.Empty;
            PageSettings settings = m_document.DefaultPageSettings;
            settings.Landscape = Landscape;
            settings.Margins = Margin;
            settings.PaperSize = PaperSize;
            foreach (PaperSource source in m_document.PrinterSettings.PaperSources)
            {
                if (source.SourceName == m_paperSource)
                {
                    settings.PaperSource = source;
                }
            }
        }

        private void ReadPageSettings(PageSettings settings)
        {
            Landscape = settings.Landscape;
            Margin = settings.Margins;
            PaperSize = settings.PaperSize;
            m_paperSource = settings.PaperSource == null ? string.Empty : settings.PaperSource.SourceName;
        }

        private void Document_BeginPrint(object sender, PrintEventArgs e)
        {
            m_printedPages = 0;
            if (BeginPrint != null)
            {
                BeginPrint(sender, e);
            }
        }

        /// <summary>Pages before the first one asked for are drawn on a scratch bitmap (the owner's drawing carries from page to page), then the rest on the printer's page.</summary>
        private void Document_PrintPage(object sender, PrintPageEventArgs e)
        {
            while (m_printedPages < m_firstPage)
            {
                bool more;
                using (var scratch = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(scratch))
                {
                    more = m_printPage(m_printedPages, new PrintPageEventArgs(g, e.MarginBounds, e.PageBounds, e.PageSettings));
                }
                m_printedPages++;
                if (!more)
                {
                    e.HasMorePages = false;
                    return;
                }
            }
            bool morePages = m_printPage(m_printedPages, e);
            m_printedPages++;
            e.HasMorePages = morePages && m_printedPages < m_lastPage;
        }

        private void Document_EndPrint(object sender, PrintEventArgs e)
        {
            if (EndPrint != null)
            {
                EndPrint(sender, e);
            }
        }

        public void Dispose()
        {
            m_document.Dispose();
        }
    }
}
