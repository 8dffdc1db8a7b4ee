// Written from its callers (022's PSoC flash security editor, which the PSoC 3/5 and PSoC 4 resource factories make):
// the flash security tab of the design-wide resources editor, a row per flash row of the device: its number, its
// addresses and its protection level, one of the levels the device's table has. A level chosen goes to the model. The
// family may lock the levels (SetEditable, with the reason shown above the table), as it finds whether they may be
// edited (UpdateEditable, when the editor is made and whenever the model changes).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitLib.DesignWideResources.FlashSecurity
{
    public class CyFlashSecurityEditor : CyDWRTVEditor<CyFlashSecurityModel, CyFlashSecurityEditor.CyFlashSecurityTV>
    {
        private IDictionary<uint, CyFlashProtectionLevel> m_levels = new Dictionary<uint, CyFlashProtectionLevel>();
        private readonly Label m_reason = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24, Visible = false };

        protected CyFlashSecurityEditor(ICyResourceEditorMgr dwrMgr)
            : base(dwrMgr, null, CyResourceType.FLASH_SECURITY, new CyFlashSecurityTV(), cyfitlib.FlashSecurityEmptyMessage)
        {
            DisplayControl.Controls.Add(m_reason);
            ICyDcDevice device = dwrMgr.SelectedDevice;
            if (device != null && device.DeviceParams != null && device.DeviceParams.FlashProtection != null)
            {
                DwrTv.Levels = device.DeviceParams.FlashProtection.Keys.Select(level => level.ToString()).Distinct().ToList();
            }
            DwrTv.LevelChosen += DwrTv_LevelChosen;
            UpdateDataFromModel();
        }

        protected override IEnumerable<string> Ids
        {
            get
            {
                uint rows = ResModel != null ? ResModel.RowCount : 0;
                for (uint row = 0; row < rows; row++)
                {
                    yield return row.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        protected override void GetIdInfo(string id, Dictionary<string, object> info)
        {
            uint row = uint.Parse(id, CultureInfo.InvariantCulture);
            uint size = DWRMgr.SelectedDevice.DeviceParams.FlashRowSizeBytes;
            info[CyFlashSecurityTV.RowColName] = id;
            info[CyFlashSecurityTV.AddressColName] = string.Format(CultureInfo.InvariantCulture, "0x{0:X} - 0x{1:X}", row * size, (row + 1) * size - 1);
            CyFlashProtectionLevel level;
            info[CyFlashSecurityTV.LevelColName] = (m_levels.TryGetValue(row, out level) ? level : CyFlashProtectionLevel.Unprotected).ToString();
        }

        /// <summary>The model changed (or the family's data it follows): the rows are shown again and whether they may be edited found again.</summary>
        protected override void UpdateDataFromModel()
        {
            m_levels = ResModel != null ? ResModel.GetProtectionLevels() : new Dictionary<uint, CyFlashProtectionLevel>();
            base.UpdateDataFromModel();
            UpdateEditable(DWRMgr);
        }

        /// <summary>Finds whether the levels may be edited (SetEditable); editable in the base.</summary>
        protected virtual void UpdateEditable(ICyResourceMgr dwrMgr)
        {
        }

        /// <summary>Locks or frees the levels; a locked table says why above it.</summary>
        protected void SetEditable(bool editable, string reason)
        {
            DwrTv.Columns[CyFlashSecurityTV.LevelColName].Readonly = !editable;
            m_reason.Text = editable ? string.Empty : reason;
            m_reason.Visible = !editable;
        }

        protected override string GoToLocsColumnName
        {
            get { return CyFlashSecurityTV.LevelColName; }
        }

        public override Image ResourceImage
        {
            get { return cyfitlib.FlashSecurityImage; }
        }

        public override string HelpTopic
        {
            get { return "GDE/Flash_Security_Editor.htm"; }
        }

        private void DwrTv_LevelChosen(object sender, CyValueEventArgs<Tuple<string, string>> e)
        {
            CyFlashProtectionLevel level;
            if (Enum.TryParse(e.Value.Item2, out level))
            {
                ResModel.SetProtectionLevel(uint.Parse(e.Value.Item1, CultureInfo.InvariantCulture), level);
            }
        }

        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                DwrTv.LevelChosen -= DwrTv_LevelChosen;
            }
            base.Dispose(wasUser);
        }

        /// <summary>The flash rows' table: the row, its addresses and its level (a choice of the device's levels).</summary>
        public class CyFlashSecurityTV : CyDWRIDTV
        {
            public const string RowColName = "Row";
            public const string AddressColName = "Address";
            public const string LevelColName = "Protection";

            /// <summary>The levels the level cells offer.</summary>
            public IList<string> Levels { get; set; }

            /// <summary>The user chose a level: the row and the level's name.</summary>
            public event EventHandler<CyValueEventArgs<Tuple<string, string>>> LevelChosen;

            public override void SetupColumns()
            {
                AddColumn(RowColName, "Row", true, CyTableViewSizeMode.AutoSizeOnContent);
                AddColumn(AddressColName, "Address", true, CyTableViewSizeMode.AutoSizeOnContent);
                AddColumn(LevelColName, "Protection", false, CyTableViewSizeMode.Fill);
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
                var level = new CyTableViewComboBoxCell(false);
                if (Levels != null)
                {
                    level.Items.AddRange(Levels);
                }
                return new CyTableViewRow(new CyTableViewTextCell(false), new CyTableViewTextCell(false), level);
            }

            protected override void OnCellValueChange(CyTableViewCellEventArgs e)
            {
                base.OnCellValueChange(e);
                if (!ProgramaticallyUpdatingValues && e.Cell.ColumnIndex == Columns[LevelColName].Index)
                {
                    CyBasic.RaiseEvent(LevelChosen, this, new CyValueEventArgs<Tuple<string, string>>(
                        Tuple.Create(GetAssociatedId(e.Cell.OwningRow), Convert.ToString(e.Cell.Value))));
                }
            }
        }
    }
}
