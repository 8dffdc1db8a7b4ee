using System;
using System.Windows.Forms;
using NorleNo.Common.Base;

using NorleNo.Common.Db.DeviceDb.Arch;
using System.Runtime.InteropServices;
namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// A fixed-function block position named by block type only; the type is stored as an enum and
    /// packed as a byte at bit 20.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    [Guid("4515AFE1-E92E-4c55-99CF-443B9CE6152B")]
    [CyTypeMapper]
    [CySerializable]
    class CyPkFFbHodLocation : CyPkChipLocation
    {
        /// <summary>
        /// All Live location here should be prepared to be loaded from a supplied external file.
        /// </summary>
        #region Live code - Keep current in support of external files

        /// <summary>
        /// Bit width of the field encoding the location.
        /// </summary>
        protected const int BitWidth = 8;

        /// <summary>
        /// The starting bit where the encoding for the location starts.
        /// </summary>
        protected const int StartBit = 20;

        /// <summary>
        /// Bit Start for block type
        /// </summary>
        private const int BlkTypeStartBit = 20;


        private CyPkFFBLocation.FFBType m_blkType;



        /// <summary>
        /// This is the main constructor for ffb hod location
        /// </summary>
        /// <param name="chipId"></param>
        /// <param name="blkType"></param>
        public CyPkFFbHodLocation(byte chipId, CyPkFFBLocation.FFBType blkType)
            : base(chipId)
        {
            // This type tag is also kept by the mux subclass, whose constructor does not change
            // it.
            m_type = CyPkLocation.LocationType.FFBHOD_LOCTYPE;
            m_blkType = blkType;
        }

        public CyPkFFbHodLocation(CyPkChipLocation parentLoc, CyPkFFBLocation.FFBType blkType)
            : this(parentLoc.ChipId, blkType)
        {
            
        }



        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkFFbHodLocation(CyArchiver ar)
            : base(ar)
        {
        }

        
        /// <summary>
        /// Create a location from a string of the form F(blkType)
        /// </summary>
        /// <param name="ffbStr">The string to be converted.</param>
        /// <returns>The location that it represents.</returns>
        public static CyPkFFbHodLocation CreateFromString(string ffbStr, byte chipId)
        {
            // Break it up into two pieces (ignoring parenthesis).
            string[] vals = ffbStr.Split(new char[] { '(', ')', ',' },
                StringSplitOptions.RemoveEmptyEntries);
            // The tag is compared case-insensitively, and the block type name is parsed
            // case-insensitively too.
            if (vals.Length == 2 && vals[0].ToUpper() == "F")
            {
                CyPkFFBLocation.FFBType blkType;
                try
                {
                    // An unknown name throws from Enum.Parse and gives null. A numeric string is
                    // also accepted by Enum.Parse, even one that matches no named member.
                    blkType = (CyPkFFBLocation.FFBType)Enum.Parse(typeof(CyPkFFBLocation.FFBType), vals[1], true);
                }
                catch (Exception)
                {
                    return null;
                }

                // Return it
                return new CyPkFFbHodLocation(chipId, blkType);
            }

            // Got here, the string is not the correct format.
            return null;
        }

        /// <summary>
        /// Location.
        /// </summary>
        public override string LocationForName
        {
            get { return base.LocationForName + "[FFB_HOD(" + m_blkType + ")]"; }
        }

        /// <summary>
        /// This returns an empty string, so callers must not rely on a control-file name for this
        /// type.
        /// </summary>
        public override string LocationForCtl
        {
            get
            {
                // FfbHod is not supported for ctl hence we can't generate it here.
                return string.Empty;
            }
        }


        /// <summary>
        /// Get the block type.
        /// </summary>
        public CyPkFFBLocation.FFBType BlkType
        {
            get { return m_blkType; }
        }

        /// <summary>
        /// Base overrides to bring in the local location.
        /// </summary>
        /// <returns></returns>
        public override long GetLocationAsLong()
        {
            // The enum is narrowed to a byte before it is shifted, so only its low 8 bits reach
            // the key, starting at bit 20.
            return (base.GetLocationAsLong() |
                    ((long)((byte)m_blkType) << BlkTypeStartBit));
        }

        public override int CompareTo(CyLocation other)
        {
            int retVal = base.CompareTo(other);
            if (retVal == 0)
            {
                // If the other location is of a different class, this cast gives null and the next
                // line throws.
                CyPkFFbHodLocation loc = other as CyPkFFbHodLocation;
                if (BlkType < loc.BlkType)
                {
                    return -1;
                }
                if (BlkType > loc.BlkType)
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
