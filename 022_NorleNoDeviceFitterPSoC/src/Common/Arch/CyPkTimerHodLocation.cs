using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// A timer position on a chip; its key adds the timer id to the chip key, and ordering breaks
    /// ties by timer id.
    /// </summary>
    [Guid("DE2E7920-0F03-41bb-8BCF-66FF07FE82F0")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkTimerHodLocation : CyPkChipLocation
    {
        /// <summary>
        /// All Live location here should be prepared to be loaded from a supplied external file.
        /// </summary>
        #region Live code - Keep current in support of external files

        /// <summary>
        /// Bit width of the field encoding the location.
        /// </summary>
        protected const int BitWidth = 28;

        /// <summary>
        /// The starting bit where the encoding for the location starts.
        /// </summary>
        protected const int StartBit = 0;

        /// <summary>
        /// Bit Start for timer id
        /// </summary>
        private const int TimerIdStartBit = 8;


        private int m_timerId;



        /// <summary>
        /// This is the main constructor for timer hod location
        /// </summary>
        /// <param name="chipId"></param>
        /// <param name="timerId"></param>
        public CyPkTimerHodLocation(byte chipId, int timerId)
            : base(chipId)
        {
            // Each derived constructor sets its own type tag, so it must run after the base
            // constructor has set its own.
            m_type = CyPkLocation.LocationType.TIMERHOD_LOCTYPE;
            m_timerId = timerId;
        }

        public CyPkTimerHodLocation(CyPkChipLocation parentLoc, int timerId)
            : this(parentLoc.ChipId, timerId)
        {
            
        }



        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkTimerHodLocation(CyArchiver ar)
            : base(ar)
        {
        }

        
        /// <summary>
        /// Create a location from a string of the form T(#)
        /// </summary>
        /// <param name="ffbStr">The string to be converted.</param>
        /// <returns>The location that it represents.</returns>
        public static CyPkTimerHodLocation CreateFromString(string ffbStr, byte chipId)
        {
            // Break it up into two pieces (ignoring parenthesis).
            string[] vals = ffbStr.Split(new char[] { '(', ')', ',' },
                StringSplitOptions.RemoveEmptyEntries);
            // The tag match is case-insensitive, so "t(3)" and "T(3)" both parse.
            if (vals.Length == 2 && vals[0].ToUpper() == "T")
            {
                int timerId;
                try
                {
                    // A number that is not a valid Int32 makes the parse return null instead of
                    // throwing.
                    timerId = Convert.ToInt32(vals[1]);
                }
                catch (Exception)
                {
                    return null;
                }

                // Return it
                return new CyPkTimerHodLocation(chipId, timerId);
            }

            // Got here, the string is not the correct format.
            return null;
        }

        /// <summary>
        /// Location.
        /// </summary>
        public override string LocationForName
        {
            // Example: timer 3 appends "[TIMERHOD(3)]" to the chip name.
            get { return base.LocationForName + "[TIMERHOD(" + m_timerId + ")]"; }
        }

        public override string LocationForCtl
        {
            get
            {
                // Example: timer 3 gives "TimerHod(3)" with no chip part.
                string retVal = "TimerHod(" + m_timerId + ")";
                return retVal;
            }
        }


        /// <summary>
        /// Get the timer id.
        /// </summary>
        public int TimerId
        {
            get { return m_timerId; }
        }

        /// <summary>
        /// Base overrides to bring in the local location.
        /// </summary>
        /// <returns></returns>
        public override long GetLocationAsLong()
        {
            // The timer id is shifted left 8 bits and ORed in, so timer 3 adds 0x300. A large id
            // spills into the higher bits, and nothing here checks its range.
            return (base.GetLocationAsLong() |
                ((long)m_timerId << TimerIdStartBit) );
        }

        public override int CompareTo(CyLocation other)
        {
            int retVal = base.CompareTo(other);
            if (retVal == 0)
            {
                // The base comparison returning 0 is taken to mean the other location is the same
                // type; if it is not, the cast gives null and the next access throws.
                CyPkTimerHodLocation loc = other as CyPkTimerHodLocation;
              
                int timerVal = TimerId;
                int tVal = loc.TimerId;
                if (timerVal < tVal)
                {
                    return -1;
                }
                if (timerVal > tVal)
                {
                    return 1;
                }

                return 0; // Compare Equal
            }
            else
            {
                return retVal;
            }

        }

        #endregion
        
    }
}
