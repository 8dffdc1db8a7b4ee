/*
 * Holds a column title paired with an optional width that cannot change after construction, with
 * -1 marking that no width was given.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.Rendering;
using MigraDocCore.RtfRendering;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace CapSense_P4_v3_0.RegisterMap
{
    public class CyRegPdfColumnHeaderData
    {
        /// <summary>
        /// Stored as the width when the caller gives none, so readers of ColumnWidth must check for
        /// it first.
        /// </summary>
        public const int NO_WIDTH_SPECIFIED = -1;
        string m_colHeader;
        int m_colWidth;
        
        public CyRegPdfColumnHeaderData(string _colHeader)
        {
            this.m_colHeader = _colHeader;
            this.m_colWidth = CyRegPdfColumnHeaderData.NO_WIDTH_SPECIFIED;
        }
        
        /// <summary>
        /// Stores the width as given, unchecked, so zero or negative values, including -1, pass
        /// through unchanged.
        /// </summary>
        public CyRegPdfColumnHeaderData(string _colHeader, int _width)
        {
            this.m_colHeader = _colHeader;
            this.m_colWidth = _width;
        }

        public int ColumnWidth
        {
            get
            {
                return m_colWidth;
            }
        }
        
        public string ColumnTitle
        {
            get
            {
                return m_colHeader;
            }
        }
    }
}
