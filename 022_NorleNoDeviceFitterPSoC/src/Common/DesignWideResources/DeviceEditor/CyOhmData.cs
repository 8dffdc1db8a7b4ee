/*
 * Holds one clock term assignment as three immutable strings: the term base name, the access point
 * and what uses it. Instances compare by value over all three strings, so they can serve as
 * dictionary keys or in sets, and their display text is the access point alone.
 */
using System;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal class CyOhmData : IEquatable<CyOhmData>
    {
        #region Constructor

        public CyOhmData(string termBaseName, string accessPoint, string usedBy)
        {
            TermBaseName = termBaseName;
            AccessPoint = accessPoint;
            UsedBy = usedBy;
        }

        #endregion

        #region Equality operators

        /// <summary>
        /// Compares the three strings with ordinal string equality; a null argument yields false.
        /// </summary>
        public bool Equals(CyOhmData other)
        {
            if (other == null)
                return false;
            return TermBaseName == other.TermBaseName && AccessPoint == other.AccessPoint && UsedBy == other.UsedBy;
        }

        public override bool Equals(object obj)
        {
            // The "as" cast turns a non-CyOhmData object into null, which the typed Equals
            // rejects.
            return Equals(obj as CyOhmData);
        }

        public override int GetHashCode()
        {
            // Combines the three string hashes by XOR, so objects that are equal hash alike;
            // swapping values between fields gives the same hash.
            return TermBaseName.GetHashCode() ^ AccessPoint.GetHashCode() ^ UsedBy.GetHashCode() ;
        }

        #endregion

        public override string ToString()
        {
            // Shows only the access point, so a list of these displays entries like
            // CLOCKBLOCK[4].ACLK[0].
            return AccessPoint;
        }

        public readonly string TermBaseName;  // e.g. ACLK0
        public readonly string AccessPoint;  // e.g. CLOCKBLOCK[4].ACLK[0]
        public readonly string UsedBy; // e.g. Source Name "VDAC0_1"
    };
}
