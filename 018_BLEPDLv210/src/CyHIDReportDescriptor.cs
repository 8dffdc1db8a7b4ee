/*
 * Turns HID report descriptor data into a list of CyHidReportItem objects and locates the template
 * folder. ParseDATFormat and ParseHFormat convert a file's text into bytes and pass them to the
 * List<Byte> constructor, which walks them with ParseByteArray. Each item's length comes from the
 * size bits of its first byte. A failure gives either a null descriptor or a descriptor whose
 * Items is null, so callers must check both.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BLE_PDL_v2_10.API_Generation;

namespace BLE_PDL_v2_10
{
    public class CyHidReportDescriptor
    {

        #region Private members

        /// <summary>
        /// Null when ParseByteArray failed; the parameterless constructor gives an empty list
        /// instead.
        /// </summary>
        private List<CyHidReportItem> m_items = null;

        public const String TEMPLATE_DIR = "..\\psoc\\content\\cycomponentlibrary\\CyComponentLibrary.cylib\\BLE_PDL_v2_10\\Custom\\template";
        #endregion

        #region Public properties


        public List<CyHidReportItem> Items
        {
            get { return m_items; }
            set { m_items = value; }
        }

        #endregion


        #region Constructors

        public CyHidReportDescriptor()
        {
            this.Items = new List<CyHidReportItem>();
        }

        public CyHidReportDescriptor(List<Byte> data)
        {
            // Items becomes null if the bytes end in the middle of an item.
            this.Items = ParseByteArray(data.ToArray());
        }
        #endregion


        #region Public methods

        #endregion


        #region Static methods

        public static CyHidReportDescriptor ParseHIDFormat(Byte[] byteArray)
        {
            if (byteArray.Length == 0)
            {
                return null;
            }

            List<CyHidReportItem> itemList = new List<CyHidReportItem>();
            for (int i = byteArray[0]; i <= byteArray.Length - 10; i += 10)
            {
                Byte prefix = byteArray[i];
                CyHidReportItem item = new CyHidReportItem(CyHidReportItem.GetNameByPrefix(prefix));
                item.Value.Add(prefix);
                for (int j = 1; j < item.GetItemSize(); j++)
                {
                    item.Value.Add(byteArray[i + j]);
                }
                itemList.Add(item);
            }
            return new CyHidReportDescriptor() { Items = itemList };
        }

        public static CyHidReportDescriptor ParseDATFormat(String fileContent)
        {
            if (String.IsNullOrEmpty(fileContent))
            {
                return null;
            }

            // Expects hex byte tokens separated by single spaces, such as "05 01 09 02"; any token
            // that Convert.ToByte cannot read in base 16 makes the whole result null.
            String[] aray = fileContent.Trim().Split(' ');
            Byte[] data = new Byte[aray.Length];

            try
            {
                for (int i = 0; i < aray.Length; i++)
                {
                    data[i] = Convert.ToByte(aray[i].Trim(), 16);
                }
            }
            catch
            {
                return null;
            }

            return new CyHidReportDescriptor(new List<Byte>(data));
        }

        public static CyHidReportDescriptor ParseHFormat(String fileContent)
        {
            if (String.IsNullOrEmpty(fileContent))
            {
                return null;
            }

            // Line comments are removed first so hex-looking text inside them is not collected;
            // without RegexOptions.Singleline the dot stops at the end of the line.
            Regex commentRegEx = new Regex(@"(//.*)");
            // Takes "0x" plus the next two characters, so a one-digit value written as 0x5, is
            // read as "5," and fails conversion, which returns null.
            Regex matchesRegex = new Regex("0x..");
            fileContent = commentRegEx.Replace(fileContent, "");

            List<Byte> bytesArray = new List<Byte>();
            foreach (Match match in matchesRegex.Matches(fileContent))
            {
                try
                {
                    bytesArray.Add(Convert.ToByte(match.Value.Replace("0x", ""), 16));
                }
                catch
                {
                    return null;
                }
            }
            return new CyHidReportDescriptor(bytesArray);
        }

        /// <summary>
        /// Reads items back to back: the prefix's size bits fix how many data bytes follow, and the
        /// inner loop consumes them by advancing the shared index. For 05 01 09 02, 0x05 masks to
        /// 0x04 (USAGE_PAGE) with size code 1, so one byte (01) is taken, then 0x09 gives USAGE
        /// with data 02. A truncated final item throws on the index and the method returns null.
        /// </summary>
        static List<CyHidReportItem> ParseByteArray(Byte[] byteArray)
        {
            List<CyHidReportItem> itemList = new List<CyHidReportItem>();
            try
            {
                for (int i = 0; i < byteArray.Length; i++)
                {
                    Byte prefix = byteArray[i];
                    CyHidReportItem item = new CyHidReportItem(CyHidReportItem.GetNameByPrefix(prefix));
                    item.Value.Add(prefix);
                    for (int j = 1; j < item.GetItemSize(); j++)
                    {
                        item.Value.Add(byteArray[++i]);
                    }
                    itemList.Add(item);
                }
            }
            catch
            {
                return null;
            }
            return itemList;
        }

        public static String GetHIDTemplateFilesDir()
        {
            // Path.Combine keeps the relative segments as text; the ".." parts are not resolved
            // here.
            String dir = System.Windows.Forms.Application.StartupPath;
            return System.IO.Path.Combine(dir, TEMPLATE_DIR);
        }



        #endregion
    }
}
