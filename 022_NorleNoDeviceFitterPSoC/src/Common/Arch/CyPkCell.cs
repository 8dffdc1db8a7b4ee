/*
 * Extends the base cell with placement bookkeeping and property parsing. Typed accessors narrow
 * the inherited Chip and Location to the Pk types. Who has pinned the cell is kept as combinable
 * FixedBys bits in one field, and the boolean Fixed* properties each set or clear their own bits.
 * Paired placement constraints sit in a list that is created on the first add. The parsing helpers
 * look up a named property through the design's name manager and turn its text into int arrays,
 * string arrays or single values, falling back to defaults when the property is missing or
 * malformed.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [CySerializable]
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("A2023E8F-8669-4aa8-B238-59ED4EB25EA4")]
	public class CyPkCell : CyCell
    {

        // CTOR
        public CyPkCell(DralaLix design, CyCompDef cDef, CyName name) : base(design, cDef, name)
        {
        }
        protected CyPkCell(CyArchiver ar) : base(ar)
        {
        }
        /// <summary>
        /// The cast throws if the inherited chip is of another type.
        /// </summary>
        internal new CyPkChip Chip
        {
            get { return (CyPkChip)base.Chip; }
        }
        internal new CyPkLocation Location
        {
            get
            {
                return (CyPkLocation)base.Location;
            }
            set
            {
                // Goes through SetLocation rather than storing the value, so the base class's
                // placement handling runs.
                SetLocation(value);
            }
        }
        public string LocationIdentification
        {
            get
            {
                string result;
                // A carrier's name takes priority over the cell's own location text.
                if (Carrier != null)
                {
                    result = (string)Carrier.Name;
                }
                else
                {
                    result = Location.ToString();
                }
                return result;
            }
        }
        /// <summary>
        /// Each member is a distinct power of two, so causes combine; for example USER|BURNED is
        /// 17.
        /// </summary>
        [Flags]
        [CyTypeMapper]
        [System.Runtime.InteropServices.Guid("FA8CFBF5-6C84-4862-965D-CAC67E569A37")]
        public enum FixedBys
        {
            NONE = 0,
            USER = 1,
            ANALOGPR = 2,
            INITIALANALOGPR = 4,
            EXTPLACER = 8,
            BURNED = 16,
        }
        internal IEnumerable<CyPkPairedPlacementConstraint> PairedPlacementConstraints
        {
            get
            {
                // Yields nothing when no constraint has ever been added.
                if (m_pairedPlacementConstraints != null)
                {
                    foreach (CyPkPairedPlacementConstraint current in m_pairedPlacementConstraints)
                    {
						yield return current;
                    }
                }
                yield break;
            }
        }
        internal void AddPairedPlacementConstraint(CyPkPairedPlacementConstraint constraint)
        {
            // The list is created lazily, so cells without constraints allocate nothing.
            if (m_pairedPlacementConstraints == null)
            {
                m_pairedPlacementConstraints = new CyVector<CyPkPairedPlacementConstraint>();
            }
            m_pairedPlacementConstraints.Add(constraint);
        }
        internal bool HasPairedPlacementConstraints
        {
            get
            {
                // Becomes true after the first add; nothing here removes the list, so it then
                // stays true.
                return m_pairedPlacementConstraints != null;
            }
        }
        private FixedBys m_fixedBy = FixedBys.NONE;
        private CyVector<CyPkPairedPlacementConstraint> m_pairedPlacementConstraints;
        [CyNonSerializable]
        private bool m_locationApplied = false;
        
        // fixed property
        public virtual bool IsFixed
        {
            get
            {        
                // Any set bit counts, including BURNED on its own.
                return m_fixedBy != FixedBys.NONE;
            }
        }
        public virtual FixedBys Fixed
        {
            get
            {
                return m_fixedBy;
            }
            set
            {
                m_fixedBy = value;
            }
        }
        public virtual bool FixedByUser
        {
            get
            {
                return ((m_fixedBy & FixedBys.USER) != 0);
            }
            set
            {
                if (value) 
                {
                    m_fixedBy |= FixedBys.USER;
                }
                else 
                {
                    // Clears only the USER bit: a value of 17 (USER|BURNED) becomes 16, so IsFixed
                    // stays true.
                    m_fixedBy &= ~FixedBys.USER;
                }
            }
        }
        public virtual bool FixedByUserBurned
        {
            get
            {
                // Both bits must be set; USER alone (1) reads as false.
                return ((m_fixedBy & (FixedBys.USER | FixedBys.BURNED)) == (FixedBys.USER | FixedBys.BURNED));
            }
            set
            {
                if (value)
                {
                    m_fixedBy |= (FixedBys.USER | FixedBys.BURNED);
                }
                else
                {
                    // Clears both bits, which also turns FixedByUser off.
                    m_fixedBy &= ~(FixedBys.USER | FixedBys.BURNED);
                }
            }
        }
        public virtual bool FixedByAnalogPR
        {
            get
            {
                return ((m_fixedBy & FixedBys.ANALOGPR) != 0);
            }
            set
            {
                if (value)
                {
                    m_fixedBy |= FixedBys.ANALOGPR;
                }
                else
                {
                    m_fixedBy &= ~FixedBys.ANALOGPR;
                }
            }
        }
        public virtual bool FixedByInitialAnalogPR
        {
            get
            {
                return ((m_fixedBy & FixedBys.INITIALANALOGPR) != 0);
            }
            set
            {
                if (value)
                {
                    m_fixedBy |= FixedBys.INITIALANALOGPR;
                }
                else
                {
                    m_fixedBy &= ~FixedBys.INITIALANALOGPR;
                }
            }
        }
        public virtual bool FixedByExtPlacer
        {
            get
            {
                // Masking and comparing with the bit itself gives the same result as the != 0
                // tests used by the other flags.
                return ((m_fixedBy & FixedBys.EXTPLACER) == FixedBys.EXTPLACER);
            }
            set
            {
                if (value)
                {
                    m_fixedBy |= FixedBys.EXTPLACER;
                }
                else
                {
                    m_fixedBy &= ~FixedBys.EXTPLACER;
                }
            }
        }

        // for Verilog fitter
        public virtual bool IsVeraAnalogControl
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Digital signals ask for digital IO capability, and every other signal is treated as
        /// analog.
        /// </summary>
        public virtual CyIOCapability RequiredIOFeatures(CySignal sig)
        {
            if (sig.IsDigital)
            {
                return CyIOCapability.Digital;
            }

            return CyIOCapability.Analog;
        }

        // need to convert a lot of strings to int array data
        protected virtual int[] ParseBitVector(string propName, int bitsPerEntry, int entries)
        {
            // [msb][bit n-1]...[bit 0] | [msb][bit n-1]...[bit 0] ...
            // each entry has len = BitsPerEntry

            int[] arr = new int[entries];
            // The property is found by name, and a missing property or one whose value is not a
            // CyName leaves valStr empty.
            CyName findN = Design.NameMgr.FindName(propName);
            CyProp prop = GetProp(findN);
            string valStr = "";
            if (prop != null && prop.IsType<CyName>())
            {
                valStr = prop.GetAs<CyName>().Value;
            }
            // The text must be exactly entries * bitsPerEntry characters, for example 12 for 3
            // entries of 4 bits; otherwise every entry stays 0.
            if (valStr.Length > 0 && valStr.Length == entries * bitsPerEntry)
            {
                int i = 0;
                for (int x = 0; x < valStr.Length; x += bitsPerEntry)
                {
                    // Entries are read left to right, so arr[0] comes from the first bitsPerEntry
                    // characters.
                    string cell = valStr.Substring(x, bitsPerEntry);
                    try
                    {
                        // Parses in base 2, so "0101" gives 5; characters other than 0 and 1 raise
                        // an exception and that entry becomes 0.
                        arr[i] = Convert.ToInt32(cell, 2);
                    }
                    catch
                    {
                        arr[i] = 0;
                    }
                    i++;
                }
            }

            return arr;
        }

        // parsing array of strings
        protected string[] ParseCSV(string propName, int entries)
        {

            // Stays null when the property is missing or empty, and callers must check for that.
            string[] arr = null;
            CyName findN = Design.NameMgr.FindName(propName);
            CyProp prop = GetProp(findN);
            string valStr = "";
            if (prop != null && prop.IsType<CyName>())
            {
                valStr = prop.GetAs<CyName>().Value;
            }

            if (valStr.Length > 0)
            {
                arr = valStr.Split(',');
                // A count mismatch is fixed up by truncating or padding with nulls: "a,b" with 3
                // entries gives ["a","b",null].
                if (arr.Length != entries)
                {
                    string[] newArr = new string[entries];
                    for (int x = 0; x < Math.Min(newArr.Length, arr.Length); x++)
                    {
                        newArr[x] = arr[x];
                    }
                    arr = newArr;
                }
            }

            return arr;
        }

        // parsing one entry from an array of strings
        protected bool ParseCSV(string propName, int numEntries, int pin, out int value)
        {
            value = 0;
            string[] arr = ParseCSV(propName, numEntries);

			// Fails when the property was absent or the index is past the array; value stays 0.
			if (arr == null || pin >= arr.Length)
			{
				return false;
			}

            // Surrounding whitespace is trimmed; a null padding entry reaches TryParse as null,
            // which fails, so the method returns false.
            if (int.TryParse(arr[pin]?.Trim(), out value))
            {
                return true;
            }

            return false;
        }

        protected string FindStringProp(string propName)
        {
            // Returns an empty string when the property does not exist.
            string retVal = "";
            CyName findN = Design.NameMgr.FindName(propName);
            CyProp prop = GetProp(findN);

            if (prop != null)
            {
                retVal = prop.GetAs<string>();
            }

            return retVal;
        }
        /// <summary>
        /// Plain flag with no logic of its own. Its backing field carries the CyNonSerializable
        /// attribute.
        /// </summary>
        public bool LocationPropertyApplied { get => m_locationApplied; set => m_locationApplied = value; }
    }
}
