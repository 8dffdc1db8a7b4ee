/*
 * Carries the old and new positions of a row moved by GarbeRiaGridView.ChangeRowIndex; RowIndexNew
 * is the row's index after the move.
 */
using System;


namespace CapSense_P4_v3_0.Controls
{
    public class GarbeRiaGridViewRowIndexChangedEventArgs : EventArgs
    {
        public GarbeRiaGridViewRowIndexChangedEventArgs(int rowIndexOld, int rowIndexNew)
        {
            m_rowIndexOld = rowIndexOld;
            m_rowIndexNew = rowIndexNew;
        }

        public int RowIndexOld
        {
            get { return m_rowIndexOld; }
        }

        public int RowIndexNew
        {
            get { return m_rowIndexNew; }
        }

        private readonly int m_rowIndexOld;
        private readonly int m_rowIndexNew;
    }
}
