// Written from its callers (the PSoC 3/5 resource factory, for a device with EEPROM): the EEPROM tab of the
// design-wide resources editor: whether the contents go into the build's hex file, and a row per EEPROM row (its
// addresses and its bytes in hex, which the user edits). A row the model refuses shows why.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.EEPROM
{
    /// <summary>
    /// The EEPROM tab of the design-wide resources editor: a check box above a table with one row
    /// per EEPROM row, each showing its first address and its bytes in hex. An edit in the Data
    /// column reaches the model through the table's RowEntered event and SetRow. When the model
    /// refuses the text, its message is kept by row id and returned by GetErrorMsg for that row's
    /// Data cell. UpdateDataFromModel keeps the check box in step with the model's StoreInHexFile;
    /// the constructor calls it only after the handlers are hooked.
    /// </summary>
    public class CyEepromEditor : CyDWRTVEditor<CyEepromModel, CyEepromEditor.CyEepromTV>
    {
        private readonly CheckBox m_storeInHexFile = new CheckBox { Dock = DockStyle.Top, Text = "Store the EEPROM contents in the hex file" };
        /// <summary>
        /// The model's refusal message for each row id whose last entered text was refused; a later
        /// accepted entry for that row removes it.
        /// </summary>
        private readonly Dictionary<string, string> m_refused = new Dictionary<string, string>();

        public static Tuple<string, Image, CyDwrEditorCreator> SetupInfo
        {
            get { return new Tuple<string, Image, CyDwrEditorCreator>("EEPROM", cyfitlib.DigitalImage, (dwrMgr, fwk) => new CyEepromEditor(dwrMgr, fwk)); }
        }

        private CyEepromEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework, CyResourceType.EEPROM, new CyEepromTV(), "The device has no EEPROM.")
        {
            DisplayControl.Controls.Add(m_storeInHexFile);
            m_storeInHexFile.CheckedChanged += StoreInHexFile_CheckedChanged;
            DwrTv.RowEntered += DwrTv_RowEntered;
            // The check box takes the model's value here. When the value changes, CheckedChanged
            // fires, but the handler finds it equal to the model's and writes nothing back.
            UpdateDataFromModel();
        }

        protected override IEnumerable<string> Ids
        {
            get
            {
                // Without a model the table has no rows. The ids are "0", "1", ... in the
                // invariant culture, so GetIdInfo and DwrTv_RowEntered can parse them back to row
                // numbers.
                int rows = ResModel != null ? ResModel.RowCount : 0;
                for (int row = 0; row < rows; row++)
                {
                    yield return row.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        protected override void GetIdInfo(string id, Dictionary<string, object> info)
        {
            int row = int.Parse(id, CultureInfo.InvariantCulture);
            int size = ResModel.RowSize;
            // The first byte address of the row, padded to four hex digits; for example, row 3
            // with 16-byte rows gives 3 * 16 = 48, shown as 0x0030.
            info[CyEepromTV.AddressColName] = string.Format(CultureInfo.InvariantCulture, "0x{0:X4}", row * size);
            // GetRow always returns RowSize bytes, with zeros where nothing is stored, so an unset
            // row shows as "00 00 ...".
            info[CyEepromTV.DataColName] = CyEepromModel.FormatRow(ResModel.GetRow(row));
        }

        protected override void UpdateDataFromModel()
        {
            if (ResModel != null && m_storeInHexFile.Checked != ResModel.StoreInHexFile)
            {
                m_storeInHexFile.Checked = ResModel.StoreInHexFile;
            }
            base.UpdateDataFromModel();
        }

        protected override string GetErrorMsg(string id, string colName)
        {
            string msg;
            // Only the Data cell of a row with a refusal shows an error; every other cell gets an
            // empty string.
            return colName == CyEepromTV.DataColName && m_refused.TryGetValue(id, out msg) ? msg : string.Empty;
        }

        protected override string GoToLocsColumnName
        {
            get { return CyEepromTV.DataColName; }
        }

        public override Image ResourceImage
        {
            get { return cyfitlib.DigitalImage; }
        }

        public override string HelpTopic
        {
            get { return "GDE/EEPROM_Editor.htm"; }
        }

        private void StoreInHexFile_CheckedChanged(object sender, EventArgs e)
        {
            // Without this check, a value that was just copied from the model would be written
            // back, and the write raises a model change.
            if (ResModel != null && ResModel.StoreInHexFile != m_storeInHexFile.Checked)
            {
                ResModel.StoreInHexFile = m_storeInHexFile.Checked;
            }
        }

        private void DwrTv_RowEntered(object sender, CyValueEventArgs<Tuple<string, string>> e)
        {
            // SetRow refuses a row outside RowCount, text that is not hex bytes, and more bytes
            // than RowSize.
            CyErr err = ResModel.SetRow(int.Parse(e.Value.Item1, CultureInfo.InvariantCulture), e.Value.Item2);
            if (err.IsOk)
            {
                m_refused.Remove(e.Value.Item1);
            }
            else
            {
                m_refused[e.Value.Item1] = err.Message;
            }
            UpdateErrors();
        }

        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                m_storeInHexFile.CheckedChanged -= StoreInHexFile_CheckedChanged;
                DwrTv.RowEntered -= DwrTv_RowEntered;
            }
            base.Dispose(wasUser);
        }

        /// <summary>The EEPROM's rows: the first address and the bytes in hex (the column the user edits).</summary>
        public class CyEepromTV : CyDWRIDTV
        {
            public const string AddressColName = "Address";
            public const string DataColName = "Data";

            /// <summary>The user entered a row's bytes: the row and the text.</summary>
            public event EventHandler<CyValueEventArgs<Tuple<string, string>>> RowEntered;

            public override void SetupColumns()
            {
                AddColumn(AddressColName, "Address", true, CyTableViewSizeMode.AutoSizeOnContent);
                AddColumn(DataColName, "Data", false, CyTableViewSizeMode.Fill);
            }

            private void AddColumn(string name, string header, bool readOnly, CyTableViewSizeMode sizeMode)
            {
                var col = new CyTableViewColumn();
                col.HeaderCell.Text = header;
                col.Readonly = readOnly;
                col.Name = name;
                col.SizeMode = sizeMode;
                Columns.Add(col);
            }

            protected override CyTableViewRow CreateRow()
            {
                // Both cells are text cells; the Address column's read-only setting comes from
                // SetupColumns.
                return new CyTableViewRow(new CyTableViewTextCell(false), new CyTableViewTextCell(false));
            }

            protected override void OnCellValueChange(CyTableViewCellEventArgs e)
            {
                base.OnCellValueChange(e);
                // Values the editor fills in itself raise nothing; only user edits of the Data
                // column do. Item1 is the row id and Item2 the cell text, which Convert.ToString
                // turns to empty for a null value.
                if (!ProgramaticallyUpdatingValues && e.Cell.ColumnIndex == Columns[DataColName].Index)
                {
                    CyBasic.RaiseEvent(RowEntered, this, new CyValueEventArgs<Tuple<string, string>>(
                        Tuple.Create(GetAssociatedId(e.Cell.OwningRow), Convert.ToString(e.Cell.Value))));
                }
            }
        }
    }
}
