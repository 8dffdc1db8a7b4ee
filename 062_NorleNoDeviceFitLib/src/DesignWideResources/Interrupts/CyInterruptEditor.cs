// Written from its callers (the PSoC 3/5, PSoC 4 and MxS40 resource factories): the interrupts tab of the design-wide
// resources editor, a row per interrupt instance of the design with, for each processor the device lets the design
// use, the priority (a choice of the processor's priorities) and the vector (the build's, unless the model places it).
// An interrupt not assigned to a processor shows nothing there; a priority chosen is stored in the model.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.Interrupts
{
    /// <summary>
    /// Shows the interrupt model as a table. Ids gives the rows, and GetIdInfo fills each row's
    /// cells, keyed by column name. A priority picked in a cell comes back through the table's
    /// PriorityChanged event to the handler below, which stores it in the model.
    /// </summary>
    public class CyInterruptEditor : CyDWRTVEditor<CyInterruptModel, CyInterruptEditor.CyInterruptTV>
    {
        public static Tuple<string, Image, CyDwrEditorCreator> SetupInfo
        {
            // The constructor is private, so outside this class the editor can only be made
            // through this creator lambda.
            get { return new Tuple<string, Image, CyDwrEditorCreator>(cyfitlib.Interrupts, cyfitlib.InterruptImage, (dwrMgr, fwk) => new CyInterruptEditor(dwrMgr, fwk)); }
        }

        private CyInterruptEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework, CyResourceType.Interrupt, new CyInterruptTV(dwrMgr.SelectedDevice), cyfitlib.InterruptsEmptyMessage)
        {
            // CreateRow fills each priority cell's choices from the table's Model, so the model is
            // set before the first fill; with no model the cells offer no priorities.
            DwrTv.Model = ResModel;
            DwrTv.PriorityChanged += DwrTv_PriorityChanged;
            UpdateDataFromModel();
        }

        protected override IEnumerable<string> Ids
        {
            // With no model the table gets no rows.
            get { return ResModel != null ? ResModel.GetInterruptData().Keys.ToList() : new List<string>(); }
        }

        protected override void GetIdInfo(string id, Dictionary<string, object> info)
        {
            NorleNo.Common.Db.GarreTec.CyInst inst = ResModel.GetInstance(id);
            // An id whose instance the model cannot find is shown as the id itself.
            info[CyInterruptTV.InstanceNameColName] = inst != null ? inst.HierName : id;
            // The data is read once and looked up for each processor, rather than being rebuilt
            // from the stored entries for every cell.
            Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> data = ResModel.GetInterruptData();
            foreach (CyDcProcessor processor in DwrTv.Processors)
            {
                // An id or processor missing from the data gets the model's default: assigned only
                // where IsAssignedByDefault says so, with the default priority and vector -1.
                CyInterruptData intr = ResModel.GetInterruptData(data, processor, id);
                // A null priority marks an unassigned processor; UpdateRowInfo then makes that
                // cell read-only.
                info[CyInterruptTV.PriorityColName(processor)] = intr.Assigned ? intr.Priority : null;
                // For example, an assigned interrupt with vector -1 shows the build-required text,
                // one with vector 5 shows "5", and an unassigned one shows nothing.
                info[CyInterruptTV.VectorColName(processor)] = !intr.Assigned ? string.Empty
                    : intr.Vector < 0 ? cyfitlib.UnassignedBuildRequired : intr.Vector.ToString();
            }
        }

        protected override string GetErrorMsg(string id, string colName)
        {
            // Only the instance-name cell shows errors, because the model keeps its messages per
            // instance and not per processor.
            return colName == CyInterruptTV.InstanceNameColName ? ResModel.GetErrorMsg(id) : string.Empty;
        }

        protected override string GoToLocsColumnName
        {
            get { return CyInterruptTV.InstanceNameColName; }
        }

        public override Image ResourceImage
        {
            get { return cyfitlib.InterruptImage; }
        }

        public override string HelpTopic
        {
            get { return "GDE/Interrupt_Editor.htm"; }
        }

        /// <summary>The processor's default priority is stored as no choice.</summary>
        private void DwrTv_PriorityChanged(object sender, CyValueEventArgs<Tuple<string, CyDcProcessor, CyPriority>> e)
        {
            int priority = e.Value.Item3.Priority;
            // For example, if the default is 7, choosing 7 is stored as the default (an empty
            // priority field), so a later read gives the device's default again, while choosing 3
            // is stored as the user's own.
            ResModel.SetPriority(e.Value.Item2, e.Value.Item1,
                new CyPriority(priority, priority == ResModel.GetPriorityInfo(e.Value.Item2).Default));
        }

        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                // Unsubscribing drops the table's reference to this editor.
                DwrTv.PriorityChanged -= DwrTv_PriorityChanged;
            }
            base.Dispose(wasUser);
        }

        /// <summary>The interrupts' table: the instance's name, then a priority and a vector column for each usable processor.</summary>
        public class CyInterruptTV : CyDWRIDTV
        {
            public const string InstanceNameColName = "InstanceName";

            public CyInterruptTV(ICyDcDevice device)
            {
                // With no device there are no processors, and the table has only the name column.
                Processors = device != null ? device.UsableProcessors.ToList() : new List<CyDcProcessor>();
            }

            public IList<CyDcProcessor> Processors { get; private set; }

            /// <summary>The model whose priorities the priority cells offer.</summary>
            public CyInterruptModel Model { get; set; }

            public event EventHandler<CyValueEventArgs<Tuple<string, CyDcProcessor, CyPriority>>> PriorityChanged;

            public static string PriorityColName(CyDcProcessor processor)
            {
                // GetIdInfo writes its info under these names and SetupColumns names its columns
                // with them, so the two must build them the same way.
                return "Priority_" + processor.Type;
            }

            public static string VectorColName(CyDcProcessor processor)
            {
                return "Vector_" + processor.Type;
            }

            public override void SetupColumns()
            {
                AddColumn(InstanceNameColName, cyfitlib.InterruptHeaderInstanceName, true, CyTableViewSizeMode.Fill);
                foreach (CyDcProcessor processor in Processors)
                {
                    // The processor type is added to the header only when there is more than one
                    // processor to tell apart.
                    string suffix = Processors.Count > 1 ? " (" + processor.Type.ToShortString(false) + ")" : string.Empty;
                    // Priority cells are editable and vector cells are read-only, since vectors
                    // come from the build or the model.
                    AddColumn(PriorityColName(processor), cyfitlib.InterruptHeaderPriority + suffix, false, CyTableViewSizeMode.AutoSizeOnContent);
                    AddColumn(VectorColName(processor), cyfitlib.InterruptHeaderVector + suffix, true, CyTableViewSizeMode.AutoSizeOnContent);
                }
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
                // The cells must follow the column order of SetupColumns: the name first, then,
                // for each processor, its priority and then its vector.
                var cells = new List<CyTableViewCell> { new CyTableViewTextCell(false) };
                foreach (CyDcProcessor processor in Processors)
                {
                    var priority = new CyTableViewComboBoxCell(false);
                    if (Model != null)
                    {
                        priority.Items.AddRange(Model.GetPriorityInfo(processor).GetValidPriorities());
                    }
                    cells.Add(priority);
                    cells.Add(new CyTableViewTextCell(false));
                }
                return new CyTableViewRow(cells.ToArray());
            }

            /// <summary>A processor the interrupt is not assigned to takes no priority.</summary>
            protected override void UpdateRowInfo(CyTableViewRow row, Dictionary<string, object> info)
            {
                base.UpdateRowInfo(row, info);
                foreach (CyDcProcessor processor in Processors)
                {
                    object priority;
                    // A missing key leaves priority null, so that cell becomes read-only as well.
                    info.TryGetValue(PriorityColName(processor), out priority);
                    SetCellReadonly(PriorityColName(processor), row, priority == null);
                }
            }

            protected override void OnCellValueChange(CyTableViewCellEventArgs e)
            {
                base.OnCellValueChange(e);
                var priority = e.Cell.Value as CyPriority;
                // This skips changes the table makes while filling itself, which would otherwise
                // send every shown priority back to the model, and it skips any value that is not
                // a CyPriority.
                if (ProgramaticallyUpdatingValues || priority == null)
                {
                    return;
                }
                foreach (CyDcProcessor processor in Processors)
                {
                    // The loop finds the processor whose priority column changed; edits elsewhere
                    // raise no event.
                    if (e.Cell.ColumnIndex == Columns[PriorityColName(processor)].Index)
                    {
                        CyBasic.RaiseEvent(PriorityChanged, this, new CyValueEventArgs<Tuple<string, CyDcProcessor, CyPriority>>(
                            Tuple.Create(GetAssociatedId(e.Cell.OwningRow), processor, priority)));
                    }
                }
            }
        }
    }
}
