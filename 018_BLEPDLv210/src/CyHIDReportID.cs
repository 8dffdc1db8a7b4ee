/*
 * Works out, for each report ID declared in a parsed HID descriptor, how many bytes its input,
 * output and feature reports occupy. GetReportIDList collects the IDs, CreateHidReportID builds
 * one object per ID, and ReportSize walks the whole item list once per report kind, summing bits
 * only inside that ID's part of the descriptor. A descriptor with no report ID items yields a
 * single entry with HasID false and ID 0.
 */
using System;
using System.Collections.Generic;

namespace BLE_PDL_v2_10
{
    /// <summary>
    ///  HIDReport ID class contains all the information about report ID 
    /// </summary>
    class CyHidReportID
    {
        #region Constants
        /// <summary>
        /// Upper bound in bytes applied to each computed report size.
        /// </summary>
        const Int32 MAX_REPORT_SIZE = 64;
        #endregion Constants

        #region private properties
        Byte m_id;
        Boolean m_hasID;

        /// <summary>
        /// Byte length per report kind; the constructor seeds all three kinds with 0.
        /// </summary>
        Dictionary<CyEReportItem, UInt16> m_sizeDictionary;
        #endregion private properties

        #region public properties
        public Byte ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public Boolean HasID
        {
            get { return m_hasID; }
            set { m_hasID = value; }
        }

        public Dictionary<CyEReportItem, UInt16> SizeDictionary
        {
            get { return m_sizeDictionary; }
            set { m_sizeDictionary = value; }
        }

        #endregion public properties

        #region constructors

        public CyHidReportID ()
	    {
            //Initialize dictionaries
            m_sizeDictionary = new Dictionary<CyEReportItem, UInt16>();
            m_sizeDictionary.Add(CyEReportItem.INPUT, 0);
            m_sizeDictionary.Add(CyEReportItem.OUTPUT, 0);
            m_sizeDictionary.Add(CyEReportItem.FEATURE, 0);
	    }
        #endregion constructors
        
        
        #region Static methods





        public static List<CyHidReportID> GetReportIDList(CyHidReportDescriptor hidReportDescr)
        {
            List<CyHidReportID> list = new List<CyHidReportID>();
            for (int x = 0; x < hidReportDescr.Items.Count; x++)
            {
                CyHidReportItem item = hidReportDescr.Items[x];
                
                // Only the first data byte is used as the ID; a repeated REPORT_ID value produces
                // a second entry with identical sizes.
                if (item.Name == CyEReportItem.REPORT_ID && item.Value.Count >= 2)
                {
                    list.Add(CreateHidReportID(item.Value[1], hidReportDescr));
                }
            }

            //If there is no Report Id item in report descriptor
            if (list.Count == 0)
            {
                list.Add(CreateHidReportID(null, hidReportDescr));
            }

            return list;
        }

        private static CyHidReportID CreateHidReportID(Byte? id, CyHidReportDescriptor hidReportDescr)
        {
            CyHidReportID report = new CyHidReportID();

            //Assing report ID values
            report.m_hasID = id != null;
            report.m_id = id != null ? (Byte)id : (Byte)0;

            report.SizeDictionary[CyEReportItem.INPUT] = ReportSize(hidReportDescr, CyEReportItem.INPUT, report);
            report.SizeDictionary[CyEReportItem.OUTPUT] = ReportSize(hidReportDescr, CyEReportItem.OUTPUT, report);
            report.SizeDictionary[CyEReportItem.FEATURE] = ReportSize(hidReportDescr, CyEReportItem.FEATURE, report);

            return report;
        }

        /// <summary>
        /// Tracks the latest REPORT_SIZE (bits per field) and REPORT_COUNT (number of fields) while
        /// inside the matching ID section, and each item of reportType adds size*count bits. A
        /// REPORT_ID item switches the section on or off by comparing its value with rpt's ID; when
        /// rpt has no ID the section starts on.
        /// </summary>
        private static UInt16 ReportSize(CyHidReportDescriptor hidReportDescr, CyEReportItem reportType, CyHidReportID rpt)
        {
            Int64 count = 0;
            Int64 size = 0;
            Int64 reportSize = 0;

            //It is assumed that there is no Report Id item in report descriptor if m_hasID == false
            Boolean rightReportID = !rpt.m_hasID;
            for (int x = 0; x < hidReportDescr.Items.Count; x++)
            {
                CyHidReportItem item = hidReportDescr.Items[x];
                if (item.Name == CyEReportItem.REPORT_ID)
                {
                    //chk of Report ID
                    rightReportID = item.GetValue() == rpt.m_id;
                }

                if (rightReportID == true)
                {
                    if (item.Name == CyEReportItem.REPORT_SIZE || item.Name == CyEReportItem.REPORT_COUNT)
                    {
                        if (item.Name == CyEReportItem.REPORT_SIZE)
                        {
                            size = item.GetValue();
                        }
                        if (item.Name == CyEReportItem.REPORT_COUNT)
                        {
                            count = item.GetValue();
                        }
                    }
                    else
                    {
                        if (item.Name == reportType)
                        {
                            reportSize += size * count;
                        }
                    }
                }
            }

            // Bits are rounded up to whole bytes: REPORT_SIZE 1 with REPORT_COUNT 5 gives 5 bits,
            // hence 1 byte; size 8 with count 3 gives 24 bits, hence 3 bytes.
            if (reportSize % 8 == 0)
            {
                reportSize = reportSize / 8;
            }
            else
            {
                reportSize = (reportSize / 8) + 1;
            }

            // For example 600 bits would be 75 bytes, which is reduced to 64.
            if (reportSize > MAX_REPORT_SIZE)
            {
                reportSize = MAX_REPORT_SIZE;
            }

            return (UInt16) reportSize;
        }
        #endregion Static methods
    }
}
