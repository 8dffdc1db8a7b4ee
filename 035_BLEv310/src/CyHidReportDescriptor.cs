/*
 * Reads HID report descriptors from raw bytes, space-separated hex text, C source text or a fixed
 * 10-byte-block layout, splits them into report items, and joins them back into bytes.
 * CyReportTemplate and CyReportTemplateItem are an XML-serializable mirror of a descriptor: one
 * constructor copies each item's fields out, and ConvertToHidReportDescriptor rebuilds items from
 * them in the same order. CyHidUsageTable and CyHidUsageItem deserialize a usage list whose page
 * and values are stored as hex strings, and keep a value-to-name dictionary in step with the item
 * array. The usage list is loaded once, on first read of UsageTable, into a static cache shared by
 * every descriptor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using NorleNo.Toolkit;
using NorleNo.Extensions.Gde;
using BLE_v3_10.API_Generation;

namespace BLE_v3_10
{
    public class CyHidReportDescriptor
    {
        /// <summary>
        /// Relative path; GetHIDTemplateFilesDir resolves it against the application's startup
        /// folder.
        /// </summary>
        public const string TEMPLATE_DIR = @"..\psoc\content\cycomponentlibrary\CyComponentLibrary.cylib\BLE_v3_10\Custom\template";

        /// <summary>
        /// Stays null until UsageTable is first read, then holds the same list for all later reads.
        /// </summary>
        private static List<CyHidUsageTable> m_usageTable;

        private List<CyHidReportItem> m_items;
        public static List<CyHidUsageTable> UsageTable
        {
            get
            {
                if (m_usageTable == null)
                {
                    m_usageTable = LoadUsageTable();
                }
                return m_usageTable;
            }
        }
        public List<CyHidReportItem> Items
        {
            get { return m_items; }
            set { m_items = value; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public CyHidReportDescriptor()
        {
            Items = new List<CyHidReportItem>();
        }

        /// <summary>
        /// Items ends up null, not empty, when ParseByteArray hits a truncated item and returns
        /// null.
        /// </summary>
        public CyHidReportDescriptor(List<byte> data)
        {
            Items = ParseByteArray(data.ToArray());
        }


        #region methods

        /// <summary>
        /// Joins each item's Value bytes in list order, so an empty Items list gives an empty byte
        /// list.
        /// </summary>
        public List<byte> ConvertToByteList()
        {
            List<byte> byteArray = new List<byte>();

            for (int i = 0; i < Items.Count; i++)
            {
                byteArray.AddRange(Items[i].Value);
            }

            return byteArray;
        }

        /// <summary>
        /// The first byte is the offset of the first block, and each item starts at a 10-byte
        /// block. Example: with byteArray[0] = 2 and 25 bytes, blocks start at 2 and 12. The loop
        /// stops at 22 because 22 &gt; 15. Bytes after the item's size inside a block are ignored.
        /// </summary>
        public static CyHidReportDescriptor ParseHIDFormat(byte[] byteArray)
        {
            if (byteArray.Length == 0)
            {
                return null;
            }

            List<CyHidReportItem> items = new List<CyHidReportItem>();

            int index;
            
            // Elements that do not fill a whole 10-byte block are skipped
            for (index = byteArray[0]; index <= byteArray.Length - 10; index += 10)
            {
                // The prefix decides the item type, and GetItemSize then says how many bytes of
                // this block belong to the item.
                byte prefix = byteArray[index];
                CyEReportItem itemType = CyHidReportItem.GetNameByPrefix(prefix);
                CyHidReportItem item = new CyHidReportItem(itemType);

                item.Value.Add(prefix);
                for (int i = 1; i < item.GetItemSize(); i++)
                {
                    item.Value.Add(byteArray[index + i]);
                }

                items.Add(item);
            }

            return new CyHidReportDescriptor()
            {
                Items = items
            };
        }
        
        /// <summary>
        /// Expect to parse the content with format
        /// 05 01 09 06 A1 01 05 07 19 E0 29 E7 15 00 25 01 75 01 95 08 81 02 95 01 75 08 81 03 
        /// </summary>
        /// <param name="fileContent"></param>
        /// <returns></returns>
        public static CyHidReportDescriptor ParseDATFormat(string fileContent)
        {
            // Returns null for null or empty text, and also when any token is not a valid hex
            // byte.
            if (String.IsNullOrEmpty(fileContent))
            {
                return null;
            }

            // Splits on single spaces. Each token must parse as one hex byte, for example "A1"
            // gives 0xA1.
            string[] dataHex = fileContent.Trim().Split(' ');
            byte[] byteArray = new byte[dataHex.Length];
            try
            {
                for(int i = 0; i < dataHex.Length; i++)
                {
                    byteArray[i] = Convert.ToByte(dataHex[i].Trim(), 16);
                }
            }
            catch
            {
                return null;
            }
            
            // The flat bytes are grouped into items by ParseByteArray through the list
            // constructor.
            CyHidReportDescriptor returnItem = new CyHidReportDescriptor(new List<byte>(byteArray));

            return returnItem;
        }

        /// <summary>
        /// Expect to parse the format inside c file like below:
        ///static const uint8 CYCODE m_Hid_Report_Descriptor[CYDEV_BLS_HID_REPORT_MAP_0_SIZE] = {
        ///0x05, 0x01, // Usage (Generic Desktop)
        ///0x09, 0x06, // Usage (Keyboard)
        ///0xa1, 0x01, // Collection (Application)
        /// </summary>
        /// <param name="fileContent"></param>
        /// <returns></returns>
        public static CyHidReportDescriptor ParseHFormat(string fileContent)
        {
            if (string.IsNullOrEmpty(fileContent))
            {
                return null;
            }
 
            // Line comments are removed first, so hex-looking text inside a comment such as "//
            // 0x10 bits" is not read as data.
            string pattern = @"(//.*)";
            Regex removeComment = new Regex(pattern);
            Regex removeBracketExpression = new Regex(@"\{([^\}]+)\}");
            // Matches "0x" plus any two characters. "0xa1," yields "a1", which is 0xA1, but a
            // one-digit "0x5," yields "5,", which fails to parse and makes the method return null.
            Regex removeExpression = new Regex("0x..");

            //Remove all comment
            fileContent = removeComment.Replace(fileContent, "");
            List<byte> items = new List<byte>();
            MatchCollection matches = removeExpression.Matches(fileContent);
            foreach (Match m in matches)
            {
                try
                {
                    items.Add(Convert.ToByte(m.Value.Replace("0x", ""), 16));
                }
                catch
                {
                    return null;
                }
            }            
            CyHidReportDescriptor returnItem = new CyHidReportDescriptor(items);

            return returnItem;
        }

        /// <summary>
        /// Each prefix byte gives the item size through GetItemSize. The pre-increment consumes the
        /// item's remaining bytes, so the loop's own increment lands on the next prefix. Example:
        /// if both prefixes give size 2, then 05 01 09 06 becomes [05 01] and [09 06]. If the last
        /// item runs past the end, the index fault is caught and the whole result becomes null, not
        /// a partial list.
        /// </summary>
        private static List<CyHidReportItem> ParseByteArray(byte[] byteArray)
        {
            List<CyHidReportItem> items = new List<CyHidReportItem>();

            try
            {
                for (int byteIndex = 0; byteIndex < byteArray.Length; byteIndex++)
                {
                    byte prefix = byteArray[byteIndex];
                    CyEReportItem itemType = CyHidReportItem.GetNameByPrefix(prefix);
                    CyHidReportItem item = new CyHidReportItem(itemType);

                    item.Value.Add(prefix);
                    for (int i = 1; i < item.GetItemSize(); i++)
                    {
                        item.Value.Add(byteArray[++byteIndex]);
                    }

                    items.Add(item);
                }
            }
            catch
            {
                return null;
            }

            return items;
        }

        /// <summary>
        /// Combines the paths without normalizing them, so the ".." segments stay in the returned
        /// string.
        /// </summary>
        public static string GetHIDTemplateFilesDir() 
        {
            string executableDir = Application.StartupPath;
            string templateDir = Path.Combine(executableDir, TEMPLATE_DIR);
            return templateDir;
        }


        /// <summary>
        /// Fetches the XML named "usage_list" through CyUtils and deserializes it as a list of
        /// usage tables.
        /// </summary>
        private static List<CyHidUsageTable> LoadUsageTable()
        {
            var xml = CyUtils.GetXml("usage_list");
            return CyUtils.Deserialize<List<CyHidUsageTable>>(xml);
        }

        #endregion
    }


    [System.Xml.Serialization.XmlRoot("HID_Report")]
    public class CyReportTemplate
    {
        private string m_reportName;
        private List<CyReportTemplateItem> m_items;

        [XmlAttribute("Report_Name")]
        public string ReportName
        {
            get { return m_reportName; }
            set { m_reportName = value; }
        }

        [XmlArray("Items")]
        [XmlArrayItem("HID_Item")]
        public List<CyReportTemplateItem> Items
        {
            get { return m_items; }
            set { m_items = value; }
        }

        public CyReportTemplate()
        {
            Items = new List<CyReportTemplateItem>();
        }

        /// <summary>
        /// The report name is fixed. The prefix and size bits are widened to int and the item value
        /// is kept as a long, matching the template item's XML attributes.
        /// </summary>
        public CyReportTemplate(CyHidReportDescriptor hidReport)
        {
            ReportName = "Report Map";
            Items = new List<CyReportTemplateItem>();
            for (int i = 0; i < hidReport.Items.Count; i++)
            {
                CyHidReportItem item = hidReport.Items[i];
                long itemValue = item.GetValue();
                Items.Add(new CyReportTemplateItem(item.Name, (int)item.Prefix, (int)item.GetSizeBitValue(), itemValue, item.Description));
            }
        }

        /// <summary>
        /// Starts from an empty descriptor and appends one converted item per template item, in
        /// order, so ConvertToByteList yields the bytes in template order.
        /// </summary>
        public CyHidReportDescriptor ConvertToHidReportDescriptor()
        {
            CyHidReportDescriptor hidReport = new CyHidReportDescriptor();

            for (int i = 0; i < Items.Count; i++)
            {
                CyHidReportItem item = Items[i].ConvertToHidReportItem();
                hidReport.Items.Add(item);
            }
            
            return hidReport;
        }
    }



    [System.Xml.Serialization.XmlType("ReportTemplateItem")]
    public class CyReportTemplateItem
    {
        private CyEReportItem m_type;
        private int m_code;
        private int m_size;
        private long m_value;
        private string m_description;
        
        [System.Xml.Serialization.XmlAttribute("Type")]
        public CyEReportItem HidType
        {
            get {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }


        [System.Xml.Serialization.XmlAttribute("Code")]
        public int Code
        {
            get {
                return m_code;
            }
            set
            {
                m_code = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("Size")]
        public int Size
        {
            get {
                return m_size;
            }
            set
            {
                m_size = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("Value")]
        public long Value
        {
            get {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("Desc")]
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }


        public CyReportTemplateItem()
        {
        }

        public CyReportTemplateItem(CyEReportItem type, int code, int size, long value, string description)
        {
            m_type = type;
            m_code = code;
            m_size = size;
            m_value = value;
            m_description = description;
        }

        /// <summary>
        /// Code and Size are narrowed to byte. In the default unchecked context this keeps only the
        /// low 8 bits, so 0x105 becomes 0x05.
        /// </summary>
        public CyHidReportItem ConvertToHidReportItem()
        {
            return new CyHidReportItem(HidType, (byte)Code, (byte)Size, Value, Description);
        }
    }
    

    [Serializable]
    [XmlType("Usage")]
    public class CyHidUsageTable
    {
        private CyEUsagePage m_usagePage;
        private Dictionary<ushort, string> m_usageValues;
        private CyHidUsageItem[] m_items;

        [XmlIgnore]
        public CyEUsagePage UsagePage
        {
            get
            {
                return m_usagePage;
            }
            set
            {
                m_usagePage = value;
            }
        }

        /// <summary>
        /// The XML stores the page as a hex string. The setter parses it to a number and casts it
        /// through int to the enum, and the getter formats it back as hex.
        /// </summary>
        [XmlAttribute("UsagePage")]
        public string UsagePageAsHex
        {
            get
            {
                return CyApiUtils.ConvertToHex((int)m_usagePage, false, true);
            }
            set
            {
                m_usagePage = (CyEUsagePage)(int)CyUtils.HexStrToUInt64(value);
            }
        }
        
        [XmlIgnore]
        public Dictionary<ushort, string> UsageValues
        {
            get
            {
                return m_usageValues;
            }
            set
            {
                m_usageValues = value;
            }
        }

        /// <summary>
        /// Setting Items, as the XML serializer does after building the array, also rebuilds
        /// UsageValues. Changing array elements in place does not update it.
        /// </summary>
        [XmlElement("Item")]
        public CyHidUsageItem[] Items
        {
            get
            {
                return m_items;
            }
            set
            {
                m_items = value;
                CopyItemsToDictionary();
            }
        }

        /// <summary>
        /// Keeps UsageValues non-null before Items is ever set.
        /// </summary>
        public CyHidUsageTable()
        {
            m_usageValues = new Dictionary<ushort, string>();
        }


        /// <summary>
        /// Replaces the dictionary completely. Dictionary.Add throws when two items share the same
        /// Value, so duplicate usage values in the XML make the assignment fail.
        /// </summary>
        private void CopyItemsToDictionary()
        {
            m_usageValues = new Dictionary<ushort, string>();
            for (int i = 0; i < Items.Length; i++)
            {
                m_usageValues.Add(Items[i].Value, Items[i].Name);
            }
        }
    }

    [Serializable]
    public class CyHidUsageItem
    {
        private string m_name;
        private ushort m_value;

        [XmlAttribute("Name")]
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }
        
        [XmlIgnore]
        public ushort Value
        {
            get
            {
                return m_value; 
            }
            set
            {
                m_value = value;
            }
        }

        /// <summary>
        /// The setter parses the hex text and keeps the low 16 bits through the ushort cast. The
        /// getter writes the value back as hex.
        /// </summary>
        [XmlAttribute("Value")]
        public string ValueAsHex
        {
            get
            {
                return CyApiUtils.ConvertToHex(m_value, false, true);
            }
            set
            {
                m_value = (ushort)CyUtils.HexStrToUInt64(value);
            }
        }

        public CyHidUsageItem()
        {
        }
    }
}
