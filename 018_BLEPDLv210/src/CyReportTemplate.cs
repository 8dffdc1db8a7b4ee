/*
 * Converts between a parsed HID report descriptor and an XML-serializable template. Building from
 * a descriptor records each item's type, prefix, size code, decoded value and description;
 * ConvertToHidReportDescriptor re-encodes every template item through CyHidReportItem's encoding
 * constructor, in the same order. A byte item 75 08 becomes Type REPORT_SIZE, Code 0x74, Size 1,
 * Value 8, and converts back to 75 08.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BLE_PDL_v2_10.API_Generation;

namespace BLE_PDL_v2_10
{
    [XmlRoot("HID_Report")]
    public class CyReportTemplate
    {
        #region Private data
        private String m_reportName;
        List<CyReportTemplateItem> m_items;
        #endregion Private data

        #region Public properties

        /// <summary>
        /// Get/Set Name of report template
        /// </summary>
        [XmlAttribute("Report_Name")]
        public String ReportName
        {
            get { return this.m_reportName; }
            set { this.m_reportName = value; }
        }

        /// <summary>
        /// Get/Set list of report template's items.
        /// </summary>
        [XmlArray("Items")]
        [XmlArrayItem("HID_Item")]
        public List<CyReportTemplateItem> Items
        {
            get { return this.m_items; }
            set { this.m_items = value; }
        }
        #endregion Public properties

        #region Constructors

        /// <summary>
        /// XmlSerializer needs this parameterless constructor and then sets ReportName and Items
        /// through their properties.
        /// </summary>
        public CyReportTemplate()
        {
            this.Items = new List<CyReportTemplateItem>();
        }

        public CyReportTemplate(CyHidReportDescriptor hidReport)
        {
            // Templates built from a descriptor always carry this name.
            this.ReportName = "Report Map";
            this.Items = new List<CyReportTemplateItem>();

            for( int x = 0; x < hidReport.Items.Count; x++ )
            {
                CyHidReportItem hidItem = hidReport.Items[x];

                // Signed only for logical and physical minimum and maximum, so a data byte FF
                // stores -1 there and 255 elsewhere.
                Int64 value = hidItem.GetValue();

                // Code takes Prefix, which for parsed items is the table prefix with size bits
                // zero, and Size takes the 0-3 size code rather than a byte count.
                this.Items.Add(new CyReportTemplateItem(hidItem.Name, 
                                                        hidItem.Prefix,
                                                        hidItem.GetSizeBitValue(),
                                                        value, 
                                                        hidItem.Description)
                              );
            }
        }

        #endregion Constructors

        #region Public methods
        /// <summary>
        /// Convert specified template to report descriptor
        /// </summary>
        public CyHidReportDescriptor ConvertToHidReportDescriptor()
        {
            // Item order is kept, which matters because REPORT_ID, REPORT_SIZE and REPORT_COUNT
            // apply to the items that follow them.
            CyHidReportDescriptor reportDescriptor = new CyHidReportDescriptor();
            for( int x = 0; x < this.Items.Count; x++ )
            {
                CyHidReportItem hidItem = this.Items[x].ConvertToHidReportItem();

                reportDescriptor.Items.Add(hidItem);
            }
            return reportDescriptor;
        }

        #endregion Public methods
    }

    /// <summary>
    /// Hid report template item contents parameters, used to make hid report: including type, code, size, value and description.  
    /// Class CyReportTemplateItem is auto serializable and used in HID Report template working.
    /// </summary>
    [XmlType("ReportTemplateItem")]
    public class CyReportTemplateItem
    {
        #region Private data
        CyEReportItem m_type;
        /// <summary>
        /// Item prefix with size bits zero; only its low eight bits survive the Byte cast in
        /// ConvertToHidReportItem.
        /// </summary>
        Int32 m_code;
        /// <summary>
        /// Size code 0-3, ORed into the prefix when converting back.
        /// </summary>
        Int32 m_size;
        /// <summary>
        /// Decoded data value, re-encoded and cut to the size code's length when converting back.
        /// </summary>
        Int64 m_value;
        String m_description;
        #endregion Private data

        #region Public properties

        /// <summary>
        /// Get/Set type of current item
        /// </summary>
        [XmlAttribute("Type")]
        public CyEReportItem HidType
        {
            get { return this.m_type; }
            set { this.m_type = value; }
        }

        /// <summary>
        /// Get/Set code of current item
        /// </summary>
        [XmlAttribute("Code")]
        public Int32 Code
        {
            get { return this.m_code; }
            set { this.m_code = value; }
        }

        /// <summary>
        /// Gets/sets item size
        /// </summary>
        [XmlAttribute("Size")]
        public Int32 Size
        {
            get { return this.m_size; }
            set { this.m_size = value; }
        }

        /// <summary>
        /// Gets/Sets item's value
        /// </summary>
        [XmlAttribute("Value")]
        public Int64 Value
        {
            get { return this.m_value; }
            set { this.m_value = value; }
        }

        /// <summary>
        /// Gets/Sets description for current item
        /// </summary>
        [XmlAttribute("Desc")]
        public String Description
        {
            get { return this.m_description; }
            set { this.m_description = value; }
        }
        #endregion Public properties


        /// <summary>
        /// Parameterless constructor for XmlSerializer.
        /// </summary>
        public CyReportTemplateItem()
        {
        }

        public CyReportTemplateItem(CyEReportItem type, Int32 code, Int32 size, Int64 value, String description)
        {
            this.m_type = type;
            this.m_code = code;
            this.m_size = size;
            this.m_value = value;
            this.m_description = description;
        }

        /// <summary>
        /// Convert template item to hid report item
        /// </summary>
        public CyHidReportItem ConvertToHidReportItem()
        {
            CyHidReportItem hidItem = new CyHidReportItem(this.HidType,
                                                            (Byte)this.Code,
                                                            (Byte)this.Size,
                                                            this.Value,
                                                            this.Description);
            return hidItem;
        }
    }
}
