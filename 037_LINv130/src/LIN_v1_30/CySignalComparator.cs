/*
 * Comparison methods that sort CySignal objects by index, length, name or type, or by a pair of
 * these keys. A shared static Descending flag reverses the primary key. In the two-key methods the
 * tie-break key is compared ascending: Descending is cleared around the second call and then
 * restored. Because the flag is shared static state, a sort uses whatever value is set when it
 * runs.
 */
using System;

namespace LIN_v1_30
{
    public static class CySignalComparator
    {
        /// <summary>
        /// Read by every comparer through InvertOrder, so set it before sorting.
        /// </summary>
        public static bool Descending = false;
        public static int ByIndex(CySignal signal1, CySignal signal2)
        {
            // If either signal is null the pair counts as equal, so nulls are not ordered against
            // other entries.
            if (signal1 != null && signal2 != null)
            {
                return InvertOrder(signal1.Index.CompareTo(signal2.Index), Descending);
            }
            return 0;
        }

        public static int ByLength(CySignal signal1, CySignal signal2)
        {
            if (signal1 != null && signal2 != null)
            {
                return InvertOrder(signal1.LengthInBits.CompareTo(signal2.LengthInBits), Descending);
            }
            return 0;
        }
        
        public static int ByName(CySignal signal1, CySignal signal2)
        {
            if (signal1 != null && signal2 != null)
            {
                // String.CompareTo compares using the current culture.
                return InvertOrder(signal1.Name.CompareTo(signal2.Name), Descending);
            }
            return 0;
        }
        
        public static int ByType(CySignal signal1, CySignal signal2)
        {
            if (signal1 != null && signal2 != null)
            {
                // Types compare by their enum member name as text, so the order is alphabetical
                // rather than numeric.
                return InvertOrder(signal1.Type.ToString().CompareTo(signal2.Type.ToString()), Descending);
            }
            return 0;
        }
        
        public static int ByLengthName(CySignal signal1, CySignal signal2)
        {
            if (signal1 != null && signal2 != null)
            {
                // Example: with Descending true, lengths 8 and 16 give 1, so the 16-long signal
                // comes first. Equal lengths fall through to the name comparison, which is
                // ascending.
                var result = ByLength(signal1, signal2);
                if (result == 0)
                {
                    // Clearing Descending keeps the tie-break ascending whatever the primary
                    // direction. Restoring it leaves the caller's setting in place for later
                    // comparisons.
                    bool savedDescending = Descending;
                    Descending = false;
                    result = ByName(signal1, signal2);
                    Descending = savedDescending;
                }
                return result;
            }
            return 0;
        }
        
        public static int ByLengthType(CySignal signal1, CySignal signal2)
        {
            if (signal1 != null && signal2 != null)
            {
                var result = ByLength(signal1, signal2);
                if (result == 0)
                {
                    bool savedDescending = Descending;
                    Descending = false;
                    result = ByType(signal1, signal2);
                    Descending = savedDescending;
                }
                return result;
            }
            return 0;
        }
        
        public static int ByNameLength(CySignal signal1, CySignal signal2)
        {
            if (signal1 != null && signal2 != null)
            {
                var result = ByName(signal1, signal2);
                if (result == 0)
                {
                    bool savedDescending = Descending;
                    Descending = false;
                    result = ByLength(signal1, signal2);
                    Descending = savedDescending;
                }
                return result;
            }
            return 0;
        }
        
        public static int ByNameType(CySignal signal1, CySignal signal2)
        {
            if (signal1 != null && signal2 != null)
            {
                var result = ByName(signal1, signal2);
                if (result == 0)
                {
                    bool savedDescending = Descending;
                    Descending = false;
                    result = ByType(signal1, signal2);
                    Descending = savedDescending;
                }
                return result;
            }
            return 0;
        }

        public static int ByTypeName(CySignal signal1, CySignal signal2)
        {
            bool savedDescending;
            if (signal1 != null && signal2 != null)
            {
                int result = ByType(signal1, signal2);
                if (result == 0)
                {
                    savedDescending = Descending;
                    Descending = false;
                    result = ByName(signal1, signal2);
                    Descending = savedDescending;
                }
                return result;
            }
            return 0;
        }
        
        public static int ByTypeLength(CySignal signal1, CySignal signal2)
        {
            bool savedDescending;
            if (signal1 != null && signal2 != null)
            {
                var result = ByType(signal1, signal2);
                if (result == 0)
                {
                    savedDescending = Descending;
                    Descending = false;
                    result = ByLength(signal1, signal2);
                    Descending = savedDescending;
                }
                return result;
            }
            return 0;
        }


        /// <summary>
        /// Only an exact -1 or 1 is swapped. Any other value, including 0 for a tie, is returned
        /// unchanged.
        /// </summary>
        private static int InvertOrder(int order, bool invert)
        {
            if (invert == false)
            {
                return order;
            }

            if (order == -1)
            {
                order = 1;
            }
            else if (order == 1)
            {
                order = -1;
            }
            return order;
        }
    }
}
