// Written from its callers (the PSoC 3/5, PSoC 4, MxS40 and FM resource factories): the pins tab of the design-wide
// resources editor, a row per pin of the design's pin instances (a bus instance's pins each with its index): the pad
// the pin is on (the user's or the last build's) and whether the user locked it there, where the fitter must keep it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.Pins
{
    /// <summary>
    /// Shows a read-only table with one row for each pin of each pin segment the model holds. Pins
    /// walks the segments and their indexes, pairing each row's ID with its segment and index. Ids
    /// hands the base editor those IDs, and GetIdInfo looks one of them up again to fill the Name,
    /// Port and Lock cells. When there is no model, Pins yields nothing, so the table has no rows.
    /// </summary>
    public class CyPinEditor : CyDWRTVEditor<CyPinModel, CyPinEditor.CyPinTV>
    {
        public static Tuple<string, Image, CyDwrEditorCreator> SetupInfo
        {
            // The constructor is private, so this creator is how the editor gets built; the tuple
            // gives the tab text, its image and the creator.
            get { return new Tuple<string, Image, CyDwrEditorCreator>(cyfitlib.Pins, cyfitlib.PinImage, (dwrMgr, fwk) => new CyPinEditor(dwrMgr, fwk)); }
        }

        private CyPinEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework, CyResourceType.Pins, new CyPinTV(), cyfitlib.PinsEmptyMessage)
        {
            // Loads the rows from the model as soon as the editor is built.
            UpdateDataFromModel();
        }

        /// <summary>A pin's ID: its segment's name and its index.</summary>
        private static string Id(CyContiguousLogicalSegment seg, int index)
        {
            // Uses the segment key's name (the instance's GUID path) rather than its display name;
            // for example, name P and index 3 give "P[3]", so each pin of an instance gets its own
            // ID.
            return seg.ID.Name + "[" + index.ToString(CultureInfo.InvariantCulture) + "]";
        }

        private IEnumerable<KeyValuePair<string, Tuple<CyContiguousLogicalSegment, int>>> Pins
        {
            get
            {
                // A null model gives an empty sequence rather than an exception.
                if (ResModel == null)
                {
                    yield break;
                }
                foreach (CyContiguousLogicalSegment seg in ResModel.ContiguousLogicalSegments)
                {
                    foreach (int index in seg.Indexes)
                    {
                        yield return new KeyValuePair<string, Tuple<CyContiguousLogicalSegment, int>>(Id(seg, index), Tuple.Create(seg, index));
                    }
                }
            }
        }

        protected override IEnumerable<string> Ids
        {
            get
            {
                foreach (KeyValuePair<string, Tuple<CyContiguousLogicalSegment, int>> pin in Pins)
                {
                    yield return pin.Key;
                }
            }
        }

        protected override void GetIdInfo(string id, Dictionary<string, object> info)
        {
            // Scans every pin on each call until the ID matches; an unknown ID returns with info
            // left unchanged.
            foreach (KeyValuePair<string, Tuple<CyContiguousLogicalSegment, int>> pin in Pins)
            {
                if (pin.Key != id)
                {
                    continue;
                }
                CyContiguousLogicalSegment seg = pin.Value.Item1;
                int index = pin.Value.Item2;
                // Null when the user's pad set has no pad at this index's position, for example
                // when the set is shorter than the segment.
                CyPad pad = seg.GetAssignment(index);
                // The index is shown only for a multi-pin instance: width 4, index 2 gives
                // "Bus[2]", while a one-pin instance shows just "Bus".
                info[CyPinTV.NameColName] = seg.InstWidth > 1 ? string.Format("{0}[{1}]", seg.Inst.HierName, index) : seg.Inst.HierName;
                info[CyPinTV.PortColName] = pad != null ? pad.Name : string.Empty;
                // Needs a pad as well as the lock, because the segment's lock covers the whole set
                // while this index may have no pad.
                info[CyPinTV.LockColName] = pad != null && seg.AssignmentIsLocked ? "Locked" : string.Empty;
                return;
            }
        }

        protected override string GoToLocsColumnName
        {
            get { return CyPinTV.PortColName; }
        }

        public override Image ResourceImage
        {
            get { return cyfitlib.PinImage; }
        }

        public override string HelpTopic
        {
            get { return "GDE/Pin_Editor.htm"; }
        }

        /// <summary>The pins' table: the pin's name, its pad and whether it is locked there.</summary>
        public class CyPinTV : CyDWRIDTV
        {
            public const string NameColName = "Name";
            public const string PortColName = "Port";
            public const string LockColName = "Lock";

            public override void SetupColumns()
            {
                AddColumn(NameColName, "Name", CyTableViewSizeMode.Fill);
                AddColumn(PortColName, "Port", CyTableViewSizeMode.AutoSizeOnContent);
                AddColumn(LockColName, "Lock", CyTableViewSizeMode.AutoSizeOnContent);
            }

            private void AddColumn(string name, string header, CyTableViewSizeMode sizeMode)
            {
                var col = new CyTableViewColumn();
                col.HeaderCell.Text = header;
                // Every column is read-only, so the table never writes anything back to the model.
                col.Readonly = true;
                col.Name = name;
                col.SizeMode = sizeMode;
                col.SortAutomatically = true;
                Columns.Add(col);
            }

            protected override CyTableViewRow CreateRow()
            {
                // One text cell for each column, in the order SetupColumns adds them.
                return new CyTableViewRow(new CyTableViewTextCell(false), new CyTableViewTextCell(false), new CyTableViewTextCell(false));
            }
        }
    }
}
