using System;
using System.Globalization;
using System.Linq;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// CyStaDelay represents an early late delay pair.
    /// 
    /// A delay may also be "zero". This means this is an
    /// uninitializd delay.
    /// </summary>
    internal class CyStaDelay
    {
        private readonly double m_early;
        /// <summary>
        /// The early component of the delay.
        /// </summary>
        public virtual double Early
        {
            get
            {
                return m_early;
            }
        }

        private readonly double m_late;
        /// <summary>
        /// The late component of the delay.
        /// </summary>
        public virtual double Late
        {
            get
            {
                return m_late;
            }
        }

        /// <summary>
        /// One shared instance with early and late both 0. Instances are immutable, so sharing it
        /// is fine.
        /// </summary>
        private static readonly CyStaDelay ZERO = new CyStaDelay();

        /// <summary>
        /// Get a delay pair that represents zero.
        /// </summary>
        public static CyStaDelay Zero
        {
            get
            {
                return ZERO;
            }
        }

        #region constructor

        /// <summary>
        /// This constructor is only used for creating
        /// the dummy instance(s) returned by ZERO.
        /// </summary>
        protected CyStaDelay()
        {
        }

        /// <summary>
        /// Create a delay pair whose early and late
        /// are both the given value.
        /// </summary>
        public CyStaDelay( double value )
            : this( value , value )
        {
        }

        /// <summary>
        /// Create an early-late pair.
        /// 
        /// Note: early should be less then late.
        /// </summary>
        /// <param name="early"></param>
        /// <param name="late"></param>
        public CyStaDelay( double early , double late )
        {
            m_early = early;
            m_late = late;
		}

		/// <summary>
		/// Reconstruct an early-late pair in the format of "E:L" where E is early and L is late.
		/// 
		/// This format is for unit test purposes to allow easy creation of an early-late pair.
		/// </summary>
		public CyStaDelay(string value)
		{
			// Starts reversed, so any parsed value replaces both bounds. Order in the string does
			// not matter: "5:2" gives early 2 and late 5.
			double early = double.PositiveInfinity;
			double late = double.NegativeInfinity;

			// Empty pieces are dropped, so "3:" and ":3" both give 3:3. More than two values keep
			// only the smallest and largest.
			string[] resultArray = value.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

			foreach (string currValue in resultArray)
			{
				if (currValue.Length > 0)
				{
					// Invariant culture is used so '.' is always the decimal mark. A bad number
					// throws FormatException.
					double result = double.Parse(currValue, NumberFormatInfo.InvariantInfo);
					if (result < early)
						early = result;
					if (result > late)
						late = result;
				}
			}

			// If nothing was parsed, both bounds are still infinite and become 0, so an empty
			// string gives a zero delay.
			m_early = double.IsInfinity(early) ? 0.0 : early;
			m_late = double.IsInfinity(late) ? 0.0 : late;
		}

        #endregion

        #region object methods
        /// <summary>
        /// Returns either "<i>early</i>:<i>late</i>" or "<i>value</i>" depending
        /// on the values of early and late.
        /// </summary>
        public override string ToString()
        {
            // Uses the tolerant comparison, so a pair that differs only by rounding prints as a
            // single value, with three decimals.
            if( CyPkSta.CompareDoubles( Early , Late ) != 0 )
                return Early.ToString( "0.000" ) + ":" + Late.ToString( "0.000" );
            else
                return Early.ToString( "0.000" );
        }

        /// <summary>
        /// Required because user defined == operator is defined for CyStaDelay class.
        /// </summary>
        public override bool Equals(object obj)
        {
            if( object.ReferenceEquals( obj , this ) )
                return true;
            var delay = obj as CyStaDelay;
            // This is exact double equality, unlike ToString. Two delays can print the same and
            // still be unequal.
            return delay != null &&
                delay.Early == Early && delay.Late == Late;
        }

        /// <summary>
        /// Required to because user defined == operator is defined for CyStaDelay class.
        /// </summary>
        public override int GetHashCode()
        {
            // Equal delays have equal bits, so their hash codes match. This follows the Equals
            // contract.
            return Early.GetHashCode() ^ 3 * Late.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Add the early and late delays together to create
        /// a new delay.
        /// </summary>
        public CyStaDelay Add(CyStaDelay other)
        {
            return new CyStaDelay(
                this.Early + other.Early , this.Late + other.Late );
        }

        /// <summary>
        /// Subtract the given delay from this delay.
        /// 
        /// remainder.early = this.early - other.late;
        /// remainder.late = this.late - other.early;
        /// </summary>
        public CyStaDelay Subtract( CyStaDelay other )
        {
            // Subtraction crosses the bounds to keep the worst-case range. For 10:12 minus 2:3,
            // early is 10-3=7 and late is 12-2=10.
            return new CyStaDelay(
                this.Early - other.Late , this.Late - other.Early );
        }

        /// <summary>
        /// Subtract the given delay from this delay and
        /// prevent negative delays from being created by
        /// turning anything that goes negative into 0.
        /// </summary>
        public CyStaDelay SubtractAndClamp( CyStaDelay other )
        {
            // Each bound is clamped on its own. For 1:5 minus 2:3, early is max(1-3,0)=0 and late
            // is max(5-2,0)=3.
            return new CyStaDelay(
                Math.Max( this.Early - other.Late , 0 ) ,
                Math.Max( this.Late - other.Early , 0 ) );
        }

        /// <summary>
        /// Multiply this delay with the given scale.
        /// 
        /// If the scale is negative the early and late
        /// will be flipped.
        /// </summary>
        /// <param name="scale">
        /// The factor to scale this delay by.
        /// </param>
        /// <returns>
        /// The computed early late pair.
        /// </returns>
        public CyStaDelay Scale( double scale )
        {
            // A negative factor reverses the order, so the swap keeps early <= late. Scaling 2:4
            // by -1 gives -4:-2.
            if( scale >= 0 )
                return new CyStaDelay( Early * scale , Late * scale );
            else
                return new CyStaDelay( Late * scale , Early * scale );
        }
    };
}
