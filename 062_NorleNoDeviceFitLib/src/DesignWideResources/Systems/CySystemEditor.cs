// Written from its callers (the PSoC 3/5, PSoC 4, MxS40 and FM resource factories): the system tab of the design-wide
// resources editor, a row per setting the family's system model has for the device (in the model's order): its name
// and its value (of a setting with choices, the choice's text). A value entered goes to the model, which checks
// it; a refused value stays shown with the reason (and the choices) until it is changed. A setting read-only or not applying to the
// design takes no edit.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.Systems
{
    public class CySystemEditor : CyDWRTVEditor<CySystemModel, CySystemEditor.CySystemTV>
    {
        private readonly Dictionary<string, string> m_refused = new Dictionary<string, string>();

        public static Tuple<string, Image, CyDwrEditorCreator> SetupInfo
        {
            get { return new Tuple<string, Image, CyDwrEditorCreator>(cyfitlib.System, cyfitlib.SystemImage, (dwrMgr, fwk) => new CySystemEditor(dwrMgr, fwk)); }
        }

        private CySystemEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework, CyResourceType.System, new CySystemTV(), string.Empty)
        {
            DwrTv.ValueEntered += DwrTv_ValueEntered;
            UpdateDataFromModel();
        }

        protected override IEnumerable<string> Ids
        {
            get { return ResModel != null ? ResModel.DataPairs.Select(pair => pair.Key).ToList() : new List<string>(); }
        }

        protected override void GetIdInfo(string id, Dictionary<string, object> info)
        {
            CySystemDataInfo data = ResModel.GetSystemData(id);
            info[CySystemTV.OptionColName] = data.DisplayName;
            info[CySystemTV.ValueColName] = data.Value;
            info[CySystemTV.ReadOnlyKey] = data.IsReadOnly || !data.IsValid;
        }

        /// <summary>The reason a value was refused; else the model's message on the setting.</summary>
        protected override string GetErrorMsg(string id, string colName)
        {
            if (colName != CySystemTV.ValueColName)
            {
                return string.Empty;
            }
            string msg;
            if (m_refused.TryGetValue(id, out msg))
            {
                return msg;
            }
            CySystemDataInfo data = ResModel.GetSystemData(id);
            return data != null && data.IsReadOnly && !string.IsNullOrEmpty(data.ReadOnlyReason) ? data.ReadOnlyReason : string.Empty;
        }

        protected override string GoToLocsColumnName
        {
            get { return CySystemTV.ValueColName; }
        }

        public override Image ResourceImage
        {
            get { return cyfitlib.SystemImage; }
        }

        public override string HelpTopic
        {
            get { return "GDE/System_Editor.htm"; }
        }

        private void DwrTv_ValueEntered(object sender, CyValueEventArgs<Tuple<string, string>> e)
        {
            CyErr err = ResModel.SetSystemData(e.Value.Item1, e.Value.Item2);
            if (err.IsOk)
            {
                m_refused.Remove(e.Value.Item1);
            }
            else
            {
                var choices = ResModel.GetSystemData(e.Value.Item1) as CySystemDataInfoEnum;
                m_refused[e.Value.Item1] = choices == null ? err.Message
                    : err.Message + " Choose one of: " + string.Join(", ", choices.ValidValues.Values) + ".";
            }
            UpdateErrors();
        }

        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                DwrTv.ValueEntered -= DwrTv_ValueEntered;
            }
            base.Dispose(wasUser);
        }

        /// <summary>The settings' table: the setting's name and its value (for a setting with choices, the choice's text).</summary>
        public class CySystemTV : CyDWRIDTV
        {
            public const string OptionColName = "Option";
            public const string ValueColName = "Value";
            /// <summary>The info key (not a column) of whether the setting takes no edit.</summary>
            public const string ReadOnlyKey = "ReadOnly";

            /// <summary>The user entered a value: the setting's official name and the value.</summary>
            public event EventHandler<CyValueEventArgs<Tuple<string, string>>> ValueEntered;

            public override void SetupColumns()
            {
                AddColumn(OptionColName, "Option", true, CyTableViewSizeMode.AutoSizeOnContent);
                AddColumn(ValueColName, "Value", false, CyTableViewSizeMode.Fill);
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
                return new CyTableViewRow(new CyTableViewTextCell(false), new CyTableViewTextCell(false));
            }

            protected override void UpdateRowInfo(CyTableViewRow row, Dictionary<string, object> info)
            {
                base.UpdateRowInfo(row, info);
                SetCellReadonly(ValueColName, row, (bool)info[ReadOnlyKey]);
            }

            protected override void OnCellValueChange(CyTableViewCellEventArgs e)
            {
                base.OnCellValueChange(e);
                if (!ProgramaticallyUpdatingValues && e.Cell.ColumnIndex == Columns[ValueColName].Index)
                {
                    CyBasic.RaiseEvent(ValueEntered, this, new CyValueEventArgs<Tuple<string, string>>(
                        Tuple.Create(GetAssociatedId(e.Cell.OwningRow), Convert.ToString(e.Cell.Value))));
                }
            }
        }
    }
}
