// Written from its callers (the PSoC 3/5, PSoC 4, MxS40 and FM resource factories): the directives tab of the
// design-wide resources editor, a row per placement directive stored in the design-wide resources: the instance or
// signal it names, its kind and where it places it. A new place entered goes to the model, which checks it by the
// directive's kind; a directive the model refuses shows why.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.Directives
{
    /// <summary>
    /// Lists the placement directives stored in the design-wide resources; the only edit is a
    /// directive's place, which goes back to the model.
    /// </summary>
    public class CyPlaceDirEditor : CyDWRTVEditor<CyPlaceDirModel, CyPlaceDirEditor.CyPlaceDirTV>
    {
        /// <summary>
        /// Each read builds a new tuple holding the tab's name, its image and a creator that makes
        /// a fresh editor from the editor manager and the framework.
        /// </summary>
        public static Tuple<string, Image, CyDwrEditorCreator> SetupInfo
        {
            get { return new Tuple<string, Image, CyDwrEditorCreator>(cyfitlib.Directives, cyfitlib.DirectivesImage, (dwrMgr, fwk) => new CyPlaceDirEditor(dwrMgr, fwk)); }
        }

        private CyPlaceDirEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework, CyResourceType.PlaceDir, new CyPlaceDirTV(), cyfitlib.DirectivesEmptyMessage)
        {
            // Subscribes before the table is first filled. Fills made while
            // ProgramaticallyUpdatingValues is set don't raise ValueEntered, so this is not a
            // loop.
            DwrTv.ValueEntered += DwrTv_ValueEntered;
            UpdateDataFromModel();
        }

        /// <summary>
        /// Directives re-parses the stored entries on each read, so the rows always follow what is
        /// stored. With no model the table has no rows.
        /// </summary>
        protected override IEnumerable<string> Ids
        {
            get { return ResModel != null ? ResModel.Directives.Select(d => d.Name).ToList() : new List<string>(); }
        }

        protected override void GetIdInfo(string id, Dictionary<string, object> info)
        {
            // First throws if no directive has this name. It relies on the id having come from
            // Ids, which reads the same Directives.
            CyPlaceDirective directive = ResModel.Directives.First(d => d.Name == id);
            info[CyPlaceDirTV.NameColName] = directive.Name;
            info[CyPlaceDirTV.TypeColName] = directive.Type.ToString();
            info[CyPlaceDirTV.ValueColName] = directive.Value;
        }

        protected override string GetErrorMsg(string id, string colName)
        {
            // Only the place cell shows the model's error for the directive; the name and kind
            // cells never show one.
            return colName == CyPlaceDirTV.ValueColName ? ResModel.GetErrorMsg(id) : string.Empty;
        }

        protected override string GoToLocsColumnName
        {
            get { return CyPlaceDirTV.ValueColName; }
        }

        public override Image ResourceImage
        {
            get { return cyfitlib.DirectivesImage; }
        }

        public override string HelpTopic
        {
            get { return "GDE/Directives_Editor.htm"; }
        }

        /// <summary>
        /// Keeps the directive's name and kind and replaces only its place, trimmed. For example, "
        /// U(1, 2) " on a Normal directive is stored as "Normal:U(1, 2)" and then passes the UDB
        /// check. If the directive is gone from the model by now, the entry is dropped.
        /// </summary>
        private void DwrTv_ValueEntered(object sender, CyValueEventArgs<Tuple<string, string>> e)
        {
            CyPlaceDirective directive = ResModel.Directives.FirstOrDefault(d => d.Name == e.Value.Item1);
            if (directive != null)
            {
                ResModel.SetDirective(new CyPlaceDirective(directive.Name, directive.Type, e.Value.Item2.Trim()));
            }
        }

        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                // Unhooks only when disposing from code, so the table holds no link back to this
                // editor.
                DwrTv.ValueEntered -= DwrTv_ValueEntered;
            }
            base.Dispose(wasUser);
        }

        /// <summary>The directives' table: the name, the kind and the place (the one column the user edits).</summary>
        public class CyPlaceDirTV : CyDWRIDTV
        {
            public const string NameColName = "Name";
            public const string TypeColName = "Type";
            public const string ValueColName = "Value";

            /// <summary>The user entered a place: the directive's name and the place.</summary>
            public event EventHandler<CyValueEventArgs<Tuple<string, string>>> ValueEntered;

            /// <summary>
            /// The name and kind columns are read-only; the place column is the one the user edits.
            /// </summary>
            public override void SetupColumns()
            {
                AddColumn(NameColName, "Name", true, CyTableViewSizeMode.Fill);
                AddColumn(TypeColName, "Type", true, CyTableViewSizeMode.AutoSizeOnContent);
                AddColumn(ValueColName, "Value", false, CyTableViewSizeMode.AutoSizeOnContent);
            }

            private void AddColumn(string name, string header, bool readOnly, CyTableViewSizeMode sizeMode)
            {
                var col = new CyTableViewColumn();
                col.HeaderCell.Text = header;
                col.Readonly = readOnly;
                col.Name = name;
                col.SizeMode = sizeMode;
                col.SortAutomatically = true;
                Columns.Add(col);
            }

            protected override CyTableViewRow CreateRow()
            {
                // Three text cells, one for each column in the order SetupColumns added them.
                return new CyTableViewRow(new CyTableViewTextCell(false), new CyTableViewTextCell(false), new CyTableViewTextCell(false));
            }

            protected override void OnCellValueChange(CyTableViewCellEventArgs e)
            {
                base.OnCellValueChange(e);
                // A place cell cleared to null reaches the model as an empty string, which a
                // Signal directive's check rejects as "No signal location given".
                if (!ProgramaticallyUpdatingValues && e.Cell.ColumnIndex == Columns[ValueColName].Index)
                {
                    CyBasic.RaiseEvent(ValueEntered, this, new CyValueEventArgs<Tuple<string, string>>(
                        Tuple.Create(GetAssociatedId(e.Cell.OwningRow), Convert.ToString(e.Cell.Value))));
                }
            }
        }
    }
}
