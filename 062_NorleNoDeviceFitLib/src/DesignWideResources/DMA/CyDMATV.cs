// Written from its callers (033's DMA table): the base of the DMA channel tables; its column comparer sorts by a
// column and breaks ties by the channel number.
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;

namespace NorleNo.Device.FitLib.DesignWideResources.DMA
{
    public abstract class CyDMATV : CyDWRIDTV
    {
        /// <summary>The column's comparison; ties go by the first column (the channel number), as numbers.</summary>
        public class CyDMAColumnComparer
        {
            private readonly Comparison<CyTableViewCell> m_comparer;

            public CyDMAColumnComparer(Comparison<CyTableViewCell> firstCompare)
            {
                m_comparer = firstCompare;
            }

            public int Compare(CyTableViewCell cell1, CyTableViewCell cell2)
            {
                int result = m_comparer(cell1, cell2);
                if (result == 0 && cell1.ColumnIndex != 0)
                {
                    result = CyBasic.CompareAlphaNumericStrings(Convert.ToString(cell1.OwningRow.Cells[0].Value),
                        Convert.ToString(cell2.OwningRow.Cells[0].Value));
                }
                return result;
            }
        }
    }
}
