/*
 * Splits a parsed HID report descriptor into one record per report ID and works out the byte size
 * of the input, output and feature reports of each. GetReportIDList scans the descriptor items for
 * REPORT_ID entries and builds a record for each. If there are none, it builds a single record
 * with no ID. Each record's three sizes come from ReportSize, which walks the whole item list
 * again. The static helpers then query such a list: counting records with a nonzero size of one
 * kind, finding the highest ID, or looking up a record by ID and kind.
 */
using System;
using System.Collections.Generic;

namespace BLE_v3_10
{
    class CyHidReportID
    {
        /// <summary>
        /// Upper bound in bytes that ReportSize clamps every computed size to.
        /// </summary>
        private const int MAX_REPORT_SIZE = 64;
        private byte m_id;
        /// <summary>
        /// False for the record built when the descriptor has no REPORT_ID items; m_id then stays
        /// 0.
        /// </summary>
        private bool m_hasID;
        private Dictionary<CyEReportItem, UInt16> m_sizeDictionary;

        #region "Properties"
        public byte ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public bool HasID
        {
            get { return m_hasID; }
            set { m_hasID = value; }
        }

        public Dictionary<CyEReportItem, UInt16> SizeDictionary
        {
            get { return m_sizeDictionary; }
            set { m_sizeDictionary = value; }
        }

        #endregion

        #region "Class functions"
        public CyHidReportID()
        {
            // The three kinds are preloaded with zero, so the helpers can index by INPUT, OUTPUT
            // or FEATURE without a missing key; any other CyEReportItem value is absent and
            // indexing with it throws KeyNotFoundException.
            m_sizeDictionary = new Dictionary<CyEReportItem, UInt16>();
            m_sizeDictionary.Add(CyEReportItem.INPUT, 0);
            m_sizeDictionary.Add(CyEReportItem.OUTPUT, 0);
            m_sizeDictionary.Add(CyEReportItem.FEATURE, 0);

        }

        /// <summary>
        /// An empty list gives 0; a record counts only when its size for the given kind is above
        /// zero.
        /// </summary>
        public static int GetCount(List<CyHidReportID> reports, CyEReportItem name)
        {
            int result = 0;

            for (int index = 0; index < reports.Count; index++)
            {
                if (reports[index].SizeDictionary[name] > 0)
                {
                    result++;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns 0 for an empty list or when every record's ID is 0, as it is for the ID-less
        /// record.
        /// </summary>
        public static byte GetMaxReportID(List<CyHidReportID> reports)
        {
            byte result = 0;

            for (int index = 0; index < reports.Count; index++)
            {
                if (reports[index].ID > result)
                {
                    result = reports[index].ID;
                }
            }

            return result;
        }

        public static byte GetMaxReportID(List<CyHidReportID> reports, CyEReportItem name)
        {
            byte result = 0;

            for (int index = 0; index < reports.Count; index++)
            {
                // Only INPUT is examined, so for OUTPUT or FEATURE the result stays 0.
                if (name == CyEReportItem.INPUT)
                {
                    if (reports[index].SizeDictionary[name] > 0)
                    {
                        if (reports[index].ID > result)
                        {
                            result = reports[index].ID;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first record with this ID whose size for the kind is nonzero, or null when
        /// none matches.
        /// </summary>
        public static CyHidReportID ReportWithID(List<CyHidReportID> reports, byte id, CyEReportItem name)
        {
            CyHidReportID result = null;

            for (int index = 0; index < reports.Count; index++)
            {
                if (reports[index].ID == id && (reports[index].SizeDictionary[name]) > 0)
                {
                    result = reports[index];
                    break;
                }
            }

            return result;
        }

        public string GetIDString()
        {
            string result = "";
            if (m_hasID)
            {
                // For example, ID 3 gives "_ID3"; a record without an ID gives an empty string.
                result = "_ID" + m_id;
            }

            return result;
        }

        public static List<CyHidReportID> GetReportIDList(CyHidReportDescriptor hidReportDescr)
        {
            List<CyHidReportID> result = new List<CyHidReportID>();

            for (int index = 0; index < hidReportDescr.Items.Count; index++)
            {
                CyHidReportItem item = hidReportDescr.Items[index];

                // The second entry of Value is taken as the ID, so REPORT_ID items with fewer than
                // two entries are skipped.
                if (item.Name == CyEReportItem.REPORT_ID && item.Value.Count >= 2)
                {
                    result.Add(CreateHidReportID(item.Value[1], hidReportDescr));
                }
            }

            // Guarantees the list is never empty: the whole descriptor is then sized as one
            // ID-less report.
            if (result.Count == 0)
            {
                result.Add(CreateHidReportID(null, hidReportDescr));
            }

            return result;
        }

        #endregion

        #region "Private functions"
        private static CyHidReportID CreateHidReportID(byte? id, CyHidReportDescriptor hidReportDescr)
        {
            CyHidReportID result = new CyHidReportID();
            result.m_hasID = id != null;
            result.m_id = id != null ? (byte)id : (byte)0;

            result.SizeDictionary[CyEReportItem.INPUT] = ReportSize(hidReportDescr, CyEReportItem.INPUT, result);
            result.SizeDictionary[CyEReportItem.OUTPUT] = ReportSize(hidReportDescr, CyEReportItem.OUTPUT, result);
            result.SizeDictionary[CyEReportItem.FEATURE] = ReportSize(hidReportDescr, CyEReportItem.FEATURE, result);


            return result;
        }

        private static UInt16 ReportSize(CyHidReportDescriptor hidReportDescr, CyEReportItem reportType, CyHidReportID rpt)
        {
            long bits = 0;
            long reportSize = 0;
            long reportCount = 0;
            // An ID-less record starts counting immediately; a record with an ID counts nothing
            // until its own REPORT_ID item is reached.
            bool reportIDTrue = !rpt.m_hasID;

            for (int index = 0; index < hidReportDescr.Items.Count; index++)
            {
                CyHidReportItem item = hidReportDescr.Items[index];

                if (item.Name == CyEReportItem.REPORT_ID)
                {
                    // Every REPORT_ID item switches counting on or off, so only the items between
                    // a matching ID and the next differing one contribute.
                    reportIDTrue = (item.GetValue() == rpt.m_id);
                }

                if (reportIDTrue)
                {
                    if (item.Name == CyEReportItem.REPORT_SIZE || item.Name == CyEReportItem.REPORT_COUNT)
                    {
                        if (item.Name == CyEReportItem.REPORT_SIZE)
                        {
                            // REPORT_SIZE and REPORT_COUNT keep their last values across later
                            // items, and are updated only while counting is on.
                            reportSize = item.GetValue();
                        }
                        if (item.Name == CyEReportItem.REPORT_COUNT)
                        {
                            reportCount = item.GetValue();
                        }
                    }
                    else
                    {
                        if (item.Name == reportType)
                        {
                            // Each item of the requested kind adds size times count bits; for
                            // example, size 8 with count 3 adds 24 bits.
                            bits = bits + reportSize * reportCount;
                        }
                    }
                }

            }

            // Rounds up to whole bytes: 24 bits gives 3 bytes, and 5 bits gives 1 byte.
            if (bits % 8 == 0)
            {
                bits = bits / 8;
            }
            else
            {
                bits = bits / 8 + 1;
            }

            // For example, 600 bits gives 75 bytes, which is clamped to 64.
            if (bits > MAX_REPORT_SIZE)
            {
                bits = MAX_REPORT_SIZE;
            }
            return (UInt16)bits;
        }
        #endregion
    }
}
