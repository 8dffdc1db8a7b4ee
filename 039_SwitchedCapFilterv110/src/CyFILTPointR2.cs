/*
 * An immutable pair of double coordinates with read-only X and Y.
 */
namespace SwitchedCapFilter_v1_10
{
    public struct CyFILTPointR2
    {
        #region Fields

        private double m_x;
        private double m_y;

        #endregion
        #region Constructors

        public CyFILTPointR2(double x, double y)
        {
            m_x = x;
            m_y = y;
        }

        public CyFILTPointR2(CyFILTPointR2 p)
        {
            // Assigning to this copies every field of p at once.
            this = p;
        }

        #endregion

        #region Methods

        public double X
        {
            get { return m_x; }
        }

        public double Y
        {
            get { return m_y; }
        }

        #endregion
    }
}
