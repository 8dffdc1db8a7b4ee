using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.M0S8.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.P35.TimingAnalyzer;
using NorleNo.Extensions.Common;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    #region tables
    /// <summary>
    /// Base for report table writers. Subclasses fix the output format; this class keeps the column
    /// list and the placement of one optional sub table.
    /// </summary>
    internal abstract class CyTableWriter
    {
        #region implementation abstracts
        /// <summary>
        /// Write a row of data.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isHeader"></param>
        public abstract void WriteRowData(IList<string> data, bool isHeader);

        /// <summary>
        /// Write a row separator.
        /// </summary>
        public abstract void WriteRowSeparator();

        /// <summary>
        /// Do anything needed to begin the table.
        /// </summary>
        public abstract void BeginTable();

        /// <summary>
        /// Do anything needed to finish the table.
        /// </summary>
        public abstract void EndTable();

        /// <summary>
        /// Creates the sub table, based on the current type of this instance.
        /// </summary>
        /// <param name="writer">The writer of the sub table.</param>
        /// <param name="type">The type of the sub table to create.</param>
        /// <returns>The sub table itself.</returns>
        public abstract CyTableWriter CreateSubTable(TextWriter writer, string type);

        /// <summary>
        /// Inserts the sub table into the current table being output by the current CyTableWriter.
        /// </summary>
        /// <param name="subTable">The sub table itself.</param>
        /// <param name="stream">The stream of the sub table to read from.</param>
        /// <param name="startCol">The starting column that the sub table will start.</param>
        /// <param name="endCol">The ending column that the sub table will end.</param>
        public abstract void InsertSubTable(CyTableWriter subTable, TextReader stream, int startCol, int endCol);
        #endregion

        #region accessor
        /// <summary>
        /// The indent used for all lines this table writes.
        /// </summary>
        public virtual int Indent
        {
            get;
            set;
        }

        /// <summary>
        /// The place where this table should write itself to
        /// </summary>
        public TextWriter Output
        {
            get;
            set;
        }

        /// <summary>
        /// The type of output to produce
        /// </summary>
        public virtual string TableType
        {
            get;
            set;
        }

        /// <summary>
        /// Columns are added only through AddColumn; outside code sees them through the read-only
        /// wrapper below.
        /// </summary>
        private List<CyTableColumn> m_columns;
        private ReadOnlyCollection<CyTableColumn> m_columnsRo;

        /// <summary>
        /// The current set of columns
        /// </summary>
        public ReadOnlyCollection<CyTableColumn> Columns
        {
            get
            {
                return m_columnsRo;
            }
        }

        /// <summary>
        /// width is the total width of the table (how many characters when formatted
        /// with a monospace font).
        /// </summary>
        public int Width
        {
            get
            {
                // Starts at 1 for the leading border and adds one border after each column.
                // Columns of width 10 and 5 give 1 + 11 + 6 = 18. With no columns the width is 1.
                int ret = 1;
                foreach (CyTableColumn col in Columns)
                {
                    ret += col.Width + 1;
                }
                return ret;
            }
        }

        /// <summary>
        /// The sub table of this table, null if this table does not have a sub table.
        /// </summary>
        protected CyTableWriter m_subTable = null;

        /// <summary>
        /// The start column of the sub table.
        /// </summary>
        protected int m_subTableStartCol = 0;

        /// <summary>
        /// The end column of the sub table.
        /// </summary>
        protected int m_subTableEndCol = 0;
        #endregion

        #region constructor

        protected CyTableWriter()
        {
            m_columns = new List<CyTableColumn>();
            // The wrapper is a live view over m_columns, so columns added later show up in Columns
            // without building a new wrapper.
            m_columnsRo = new ReadOnlyCollection<CyTableColumn>(m_columns);
        }
        #endregion

        #region public methods
        /// <summary>
        /// Virtual so a writer can react to or refuse a column. Column order is the order of these
        /// calls, and the Width sum follows it.
        /// </summary>
        public virtual void AddColumn(CyTableColumn col)
        {
            m_columns.Add(col);
        }
        #endregion
    }
    #endregion
}
