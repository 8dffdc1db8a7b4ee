/*
 * Models one sensing widget that is loaded from and saved to XML, and keeps its electrodes in one
 * of two layouts. Dual widgets (2D types in any mode, CSX buttons and any ISX widget) use only the
 * column and row lists; all others use only the single electrode list, and ChangeMode moves
 * electrode objects between the layouts when the mode changes. Electrode counts are changed
 * through the count properties, which check them against ranges from CyConst.R_ELTD_COUNT,
 * narrowed for CSX matrix buttons. After XML loading, ExecutePostDeserialization must run to
 * restore back-references and electrode kinds. InitializeSensors must run before any sensor query,
 * since the sensor list stays null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;

namespace CapSense
{
    /// <summary>
    /// After XmlSerializer fills a widget, ExecutePostDeserialization must run: it sets each
    /// electrode's Kind from the list it was loaded into and points Properties, Gestures and
    /// electrodes back at this widget.
    /// </summary>
    [XmlType("Widget")]
    [System.Diagnostics.DebuggerDisplay("Name={Name} Mode={Mode} Type={Type}")]
    public class CyWidget : ICyPostDeserialization
    {
        #region Constants

        /// <summary>
        /// Default Angle given to Touchpad and MatrixButtons widgets by the public constructor;
        /// other types keep 0.
        /// </summary>
        private const int DEFAULT_ROW_SENSORS_ANGLE = 270;

        #endregion


        #region Properties

        [XmlAttribute("id")]
        public string Name { get; set; }
        
        [XmlAttribute("type")]
        public CyEWidgetType Type { get; set; }

        [XmlAttribute("mode")]
        public CyESensingMode Mode { get; set; }

        [XmlAttribute("block")]
        public CyECsdBlock CsdBlock { get; set; }

        [XmlAttribute("slot")]
        public int SlotIndex { get; set; }

        /// <summary>
        /// Angle, the three flip flags and ScaleFactor form the display transform that
        /// MergeDisplayProperties compares and copies as a group.
        /// </summary>
        [XmlElement("Angle")]
        public int Angle;

        [XmlElement("FlippedX")]
        public bool FlippedX;

        [XmlElement("FlippedY")]
        public bool FlippedY;

        [XmlElement("Flipped2D")]
        public bool FlippedXY;

        [XmlElement("Properties")]
        public CyWidgetProperties Properties { get; set; }

        /// <summary>
        /// Stays null until InitializeSensors runs, so Sensors, GetCsdSensors and
        /// FindSensorIndexByName depend on that call.
        /// </summary>
        private List<CySensor> m_sensors;
        [XmlIgnore]
        public List<CySensor> Sensors { get { return m_sensors; } }

        [XmlArray("Sensors")]
        [XmlArrayItem("Sensor")]
        public List<CyElectrode> Electrodes
        {
            get
            {
                // For dual widgets a new list of columns then rows is returned, so changing it
                // does not change the widget; otherwise the live m_electrodes list is returned.
                if (IsDual)
                {
                    var eltds = new List<CyElectrode>();
                    eltds.AddRange(m_columns);
                    eltds.AddRange(m_rows);
                    return eltds;
                }
                return m_electrodes;
            }
        }
        /// <summary>
        /// XmlSerializer consults the ShouldSerialize methods, so a saved widget has either a
        /// Sensors element or Columns and Rows elements, never both.
        /// </summary>
        public bool ShouldSerializeElectrodes() { return !IsDual; }

        [XmlArray("Columns")]
        [XmlArrayItem("Sensor")]
        public List<CyElectrode> Columns
        {
            get
            {
                return m_columns;
            } 
        }
        public bool ShouldSerializeColumns() { return IsDual; }

        [XmlArray("Rows")]
        [XmlArrayItem("Sensor")]
        public List<CyElectrode> Rows
        {
            get
            {
                return m_rows;
            } 
        }
        public bool ShouldSerializeRows() { return IsDual; }

        /// <summary>
        /// Only the lists matching IsDual hold electrodes; ChangeMode clears all three before
        /// refilling the ones the new mode uses.
        /// </summary>
        readonly List<CyElectrode> m_electrodes = new List<CyElectrode>();
        readonly List<CyElectrode> m_columns = new List<CyElectrode>();
        readonly List<CyElectrode> m_rows = new List<CyElectrode>();
        /// <summary>
        /// Serialized display scale; MergeDisplayProperties treats values within 1e-05 as equal.
        /// </summary>
        [XmlElement("ScaleFactor")]
        public float ScaleFactor = 1f;

        [XmlIgnore]
        public readonly CyBuffer<List<UInt16>> Positions = new CyBuffer<List<ushort>>(100);

        #endregion

        #region Counts

        #region Electrodes

        /// <summary>
        /// The new electrode gets this widget as its owner and is named through AddElectrode.
        /// </summary>
        private void AddNewElectrode(CyEElectrodeKind kind)
        {
            CyElectrode e = new CyElectrode(kind, this);
            AddElectrode(e);
        }

        /// <summary>
        /// The electrode is named by its index in its own kind's list, so the third column added
        /// gets index 2; names stay dense only while electrodes are removed from the end.
        /// </summary>
        private void AddElectrode(CyElectrode eltd)
        {
            var elts = GetElectrodeContainer(eltd.Kind);
            elts.Add(eltd);
            eltd.AssignName(elts.Count - 1); 
        }

        [XmlIgnore]
        public int ElectrodeCount
        {
            // For dual widgets the getter adds columns and rows, but the setter uses kind None,
            // which UpdateElectrodeCount rejects with ArgumentException when IsDual.
            get { return IsDual ? m_columns.Count + m_rows.Count : m_electrodes.Count; }
            set { UpdateElectrodeCount(CyEElectrodeKind.None, value); }
        }

        [XmlIgnore]
        public int ColumnCount
        {
            get { return m_columns.Count; }
            // Valid only for dual widgets; a non-dual widget throws ArgumentException from
            // UpdateElectrodeCount.
            set { UpdateElectrodeCount(CyEElectrodeKind.Column, value); }
        }

        [XmlIgnore]
        public int RowCount
        {
            get { return m_rows.Count; }
            set { UpdateElectrodeCount(CyEElectrodeKind.Row, value); }
        }

        [XmlIgnore]
        public int SensorCount
        {
            get
            {
                // Matches what InitializeSensors builds: dual CSD counts each electrode once (4
                // columns and 3 rows give 7), while CSX and ISX count every column-row crossing (4
                // × 3 = 12).
                if (IsDual)
                {
                    switch (Mode)
                    {
                        case CyESensingMode.CSD:
                            return m_columns.Count + m_rows.Count;
                        case CyESensingMode.CSX:
                        case CyESensingMode.ISX:
                            return m_columns.Count * m_rows.Count;
                        default:
                            throw new InvalidOperationException("SensorCount mode");
                    }
                }
                return m_electrodes.Count;
            }
        }

        public int FirstPinIndex
        {
            get
            {
                // Reads from Electrodes, so for a dual widget this is the first column's first
                // pin.
                if (ElectrodeCount < 1)
                    throw new InvalidOperationException("Widget should have at least one electrode");
                return Electrodes[0].FirstPinIndex;
            }
        }

        public bool IsGeneric { get { return Type == CyEWidgetType.None; } }

        public bool IsButton { get { return Type == CyEWidgetType.Button; } }

        public bool IsLinearSlider { get { return Type == CyEWidgetType.LinearSlider; } }

        public bool IsRadialSlider { get { return Type == CyEWidgetType.RadialSlider; } }

        public bool IsMatrixButtons { get { return Type == CyEWidgetType.MatrixButtons; } }

        public bool IsTouchpad { get { return Type == CyEWidgetType.Touchpad; } }

        public bool IsProximity { get { return Type == CyEWidgetType.Proximity; } }

        public bool IsSlider { get { return Type == CyEWidgetType.LinearSlider || Type == CyEWidgetType.RadialSlider; } }

        public bool IsCentroid { get { return Type == CyEWidgetType.LinearSlider || Type == CyEWidgetType.RadialSlider || Type == CyEWidgetType.Touchpad; } }

        public bool IsCsd { get { return Mode == CyESensingMode.CSD; } }

        public bool IsCsx { get { return Mode == CyESensingMode.CSX; } }

        public bool IsCsxButton { get { return Type == CyEWidgetType.Button && Mode == CyESensingMode.CSX; } }

        public bool IsIsx { get { return Mode == CyESensingMode.ISX; } }

        public bool IsIsxButton { get { return Type == CyEWidgetType.Button && Mode == CyESensingMode.ISX; } }

        public bool IsCsdMatrixButtons { get { return Type == CyEWidgetType.MatrixButtons && Mode == CyESensingMode.CSD; } }

        public bool IsCsxMatrixButtons { get { return Type == CyEWidgetType.MatrixButtons && Mode == CyESensingMode.CSX; } }

        public bool IsCsdTouchpad { get { return Type == CyEWidgetType.Touchpad && Mode == CyESensingMode.CSD; } }

        public bool IsCsxTouchpad { get { return Type == CyEWidgetType.Touchpad && Mode == CyESensingMode.CSX; } }

        public bool Is2D { get { return Type == CyEWidgetType.MatrixButtons || Type == CyEWidgetType.Touchpad; } }

        /// <summary>
        /// Decides which lists hold electrodes, which kinds the count setters accept and whether
        /// kind is kept in GetElectrodeRange.
        /// </summary>
        public bool IsDual { get { return Is2D || IsCsxButton || IsIsx; } }

        public bool IsDiplexed
        {
            get 
            {
                // The Diplexing value is only taken into account when the properties report it as
                // available.
                if (!Properties.HasDiplexing)
                    return false;
                return Properties.Diplexing;
            }
        }

        public bool IsMultiphaseCsxTx { get { return false; } }

        public bool SupportsGangedSensors { get { return Mode != CyESensingMode.ISX; } }
        
        /// <summary>
        /// True when any electrode has more than one pin; for dual widgets this walks a freshly
        /// built column-plus-row list.
        /// </summary>
        public bool HasGangedSensors { get { return Electrodes.Find(eltd => eltd.Properties.PinCount > 1) != null; } }

        public bool HasAnyPositionFilter
        {
            get
            {
                // Each filter counts only when its Has flag is set as well as its enable flag; one
                // enabled filter is enough.
                return Properties.HasIirFilter && Properties.IirFilter ||
                    Properties.HasMedianFilter && Properties.MedianFilter ||
                    Properties.HasAverageFilter && Properties.AverageFilter ||
                    Properties.HasJitterFilter && Properties.JitterFilter ||
                    Properties.HasAIIrFilter && Properties.AIirFilter;
            }
        }

        #endregion

        #endregion


        #region Queries

        [XmlElement("Gestures")]
        public CyGestures Gestures { get; set; }

        /// <summary>
        /// Returns the live list, so callers' changes affect the widget; unlike Electrodes it does
        /// not look at IsDual.
        /// </summary>
        public List<CyElectrode> GetElectrodes(CyEElectrodeKind kind)
        {
            switch (kind)
            {
                case CyEElectrodeKind.None:
                    return m_electrodes;
                case CyEElectrodeKind.Row:
                    return m_rows;
                case CyEElectrodeKind.Column:
                    return m_columns;
                default:
                    throw new System.ArgumentException("kind");
            }
        }

        /// <summary>
        /// Needs InitializeSensors first; each CSD-mode sensor is read as a CyCsdSensor to reach
        /// its electrode, and only those whose electrode kind matches are kept.
        /// </summary>
        public List<CySensor> GetCsdSensors(CyEElectrodeKind kind)
        {
            var collection = new List<CySensor>();
            foreach (CySensor sensor in m_sensors)
            {
                if (sensor.Mode == CyESensingMode.CSD)
                {
                    CyCsdSensor sensor2 = sensor as CyCsdSensor;
                    if (sensor2.Electrode.Kind == kind) 
                        collection.Add(sensor2);
                }
            }
            return collection;
        }

        /// <summary>
        /// Builds placeholder sensors on new electrodes that are not added to the widget: one per
        /// column named Rx0, Rx1…, or one per row named Tx0, Tx1…; any other kind gives an empty
        /// list.
        /// </summary>
        public List<CySensor> GetCsxDummySensors(CyEElectrodeKind kind)
        {
            var collection = new List<CySensor>();
            int num = 0;
            string str = string.Empty;
            switch (kind)
            {
                case CyEElectrodeKind.Column:
                    num = ColumnCount;
                    str = "Rx";
                    break;
                case CyEElectrodeKind.Row:
                    num = RowCount;
                    str = "Tx";
                    break;
            }
            for (int i = 0; i < num; i++)
            {
                CySensor item = new CyCsdSensor(new CyElectrode(kind, this) { ShortName = str + i.ToString() });
                collection.Add(item);
            }
            return collection;
        }

        /// <summary>
        /// Same naming as GetCsxDummySensors: with 3 rows it yields Tx0, Tx1 and Tx2, none of them
        /// attached to the widget's lists.
        /// </summary>
        public List<CySensor> GetIsxDummySensors(CyEElectrodeKind kind)
        {
            var collection = new List<CySensor>();
            int num = 0;
            string str = string.Empty;
            switch (kind)
            {
                case CyEElectrodeKind.Column:
                    num = ColumnCount;
                    str = "Rx";
                    break;
                case CyEElectrodeKind.Row:
                    num = RowCount;
                    str = "Tx";
                    break;
            }
            for (int i = 0; i < num; i++)
            {
                CySensor item = new CyCsdSensor(new CyElectrode(kind, this) { ShortName = str + i.ToString() });
                collection.Add(item);
            }
            return collection;
        }

        /// <summary>
        /// Same kind-to-list mapping as GetElectrodes, used internally when adding electrodes.
        /// </summary>
        List<CyElectrode> GetElectrodeContainer(CyEElectrodeKind kind)
        {
            switch (kind)
            {
                case CyEElectrodeKind.None:
                    return m_electrodes;
                case CyEElectrodeKind.Column:
                    return m_columns;
                case CyEElectrodeKind.Row:
                    return m_rows;
                default:
                    throw new System.ArgumentException("kind");
            }
        }

        public CyRange GetElectrodeRange(CyEElectrodeKind kind)
        {
            // Non-dual widgets have only one kind, so any requested kind is replaced by None
            // before the range lookup.
            if (!IsDual)
                kind = CyEElectrodeKind.None;

            CyRange defaultValue = CyConst.R_ELTD_COUNT(Type, Mode, kind);

            // special case for CSX matrix buttons: the electrode count of one kind (cols or rows)
            // is limited by the electrode count of the other kind, so that columns * rows does
            // not exceed 32, the max CSX electrodes for the widget
            if (IsCsx && IsMatrixButtons)
            {
                const int MAX_TX_RX_ELTDS_FOR_2D = 32;

                switch (kind)
                {
                    case CyEElectrodeKind.Column:
                        {
                            // Integer division keeps columns × rows at or below 32: with 5 rows,
                            // at most 32 / 5 = 6 columns, giving 30 crossings; Default and Min are
                            // kept, only Max is lowered.
                            int maxColumnCount = MAX_TX_RX_ELTDS_FOR_2D / RowCount;
                            if (defaultValue.Max > maxColumnCount)
                                return new CyRange(defaultValue.Default, defaultValue.Min, maxColumnCount);
                        }
                        break;
                    case CyEElectrodeKind.Row:
                        {
                            int maxRowCount = MAX_TX_RX_ELTDS_FOR_2D / ColumnCount;
                            if (defaultValue.Max > maxRowCount)
                                return new CyRange(defaultValue.Default, defaultValue.Min, maxRowCount);
                        }
                        break;
                }
            }

            return defaultValue;
        }

        #endregion


        #region Commands

        /// <summary>
        /// None is valid only for non-dual widgets, Column and Row only for dual ones; any other
        /// value throws.
        /// </summary>
        bool CheckValidElectrodeKind(CyEElectrodeKind kind)
        {
            switch (kind)
            {
                case CyEElectrodeKind.None:
                    return !IsDual;
                case CyEElectrodeKind.Column:
                case CyEElectrodeKind.Row:
                    return IsDual;
                default:
                    throw new System.ArgumentException("kind");
            }
        }

        /// <summary>
        /// On an out-of-range count, count is passed by ref to MakeValidValue before false is
        /// returned, so ChangeMode can use the adjusted value while UpdateElectrodeCount just
        /// throws.
        /// </summary>
        private bool CheckValidElectrodeCount(CyEElectrodeKind kind, ref int count)
        {
            CyRange range = GetElectrodeRange(kind);
            if (!range.CheckRange(count))
            {
                range.MakeValidValue(ref count); 
                return false;
            }
            return true;
        }

        /// <summary>
        /// Growth appends new electrodes named by their new index; shrinking removes from the end,
        /// so going from 5 to 3 drops indices 3 and 4 and the rest keep their names; an equal count
        /// changes nothing.
        /// </summary>
        void UpdateElectrodeCount(CyEElectrodeKind kind, int count)
        {
            if (!CheckValidElectrodeKind(kind))
                throw new System.ArgumentException("kind");
            if (!CheckValidElectrodeCount(kind, ref count))
                throw new System.ArgumentOutOfRangeException("count");

            int oldCount = GetElectrodes(kind).Count;
            if (count > oldCount)
            {
                for (int i = oldCount; i < count; ++i)
                {
                    AddNewElectrode(kind);
                }
            }
            else if (count < oldCount)
            {
                GetElectrodes(kind).RemoveRange(count, oldCount - count);
            }
        }

        /// <summary>
        /// Mode is set before the early return and before any IsDual or range check, so the
        /// electrode moves below already see the new mode's layout and limits.
        /// </summary>
        public void ChangeMode(CyESensingMode newMode)
        {
            var oldMode = Mode;
            Mode = newMode;

            if (oldMode == newMode)
                return;

            if (IsButton)
            {
                if (oldMode == CyESensingMode.CSD)
                {
                    // fill all buttons at CSX mode
                    var currentEltds = new List<CyElectrode>(m_electrodes);
                    // The copy taken just above keeps the existing electrode objects, which are
                    // then reused as columns in their old order.
                    m_electrodes.Clear();
                    m_rows.Clear();
                    m_columns.Clear();

                    // row is only one electrode
                    AddNewElectrode(CyEElectrodeKind.Row);

                    // Limit taken for the new mode; electrodes beyond it are dropped, so 10
                    // buttons with a column maximum of 8 keep only the first 8.
                    int maxColCount = GetElectrodeRange(CyEElectrodeKind.Column).Max;
                    foreach (var eltd in currentEltds)
                    {
                        if (ColumnCount >= maxColCount)
                            break;

                        eltd.Kind = CyEElectrodeKind.Column;
                        AddElectrode(eltd);
                    }

                    Properties.FixupCsxTxClockFreq();
                }
                else if (oldMode == CyESensingMode.CSX)
                {
                    // fill all buttons at CSD mode
                    var currentEltds = new List<CyElectrode>(m_columns);
                    // Only the columns are carried back as buttons; the single row electrode is
                    // discarded.
                    m_electrodes.Clear();
                    m_rows.Clear();
                    m_columns.Clear();

                    // Electrodes past the CSD button maximum are dropped in order, as in the
                    // CSD-to-CSX case.
                    int maxBtnCount = GetElectrodeRange(CyEElectrodeKind.None).Max;
                    foreach (var eltd in currentEltds)
                    {
                        if (ElectrodeCount >= maxBtnCount)
                            break;

                        eltd.Kind = CyEElectrodeKind.None;
                        AddElectrode(eltd);
                    }
                }
            }
            else if (IsProximity)
            {
                if (oldMode == CyESensingMode.CSD)
                {
                    // fill all electrodes at ISX mode
                    var currentEltds = new List<CyElectrode>(m_electrodes);
                    // Same reshuffle as for buttons: existing electrodes become columns under one
                    // new row, up to the column maximum for ISX.
                    m_electrodes.Clear();
                    m_rows.Clear();
                    m_columns.Clear();

                    // row is only one electrode
                    AddNewElectrode(CyEElectrodeKind.Row);

                    int maxColCount = GetElectrodeRange(CyEElectrodeKind.Column).Max;
                    foreach (var eltd in currentEltds)
                    {
                        if (ColumnCount >= maxColCount)
                            break;

                        eltd.Kind = CyEElectrodeKind.Column;
                        AddElectrode(eltd);
                    }

                    Properties.FixupIsxTxClockFreq();
                }
                else if (oldMode == CyESensingMode.ISX)
                {
                    // fill all electrodes at CSD mode
                    var currentEltds = new List<CyElectrode>(m_columns);
                    // Only columns return as CSD electrodes; the row is discarded and the count is
                    // capped at the None-kind maximum.
                    m_electrodes.Clear();
                    m_rows.Clear();
                    m_columns.Clear();

                    int maxBtnCount = GetElectrodeRange(CyEElectrodeKind.None).Max;
                    foreach (var eltd in currentEltds)
                    {
                        if (ElectrodeCount >= maxBtnCount)
                            break;

                        eltd.Kind = CyEElectrodeKind.None;
                        AddElectrode(eltd);
                    }
                }
            }
            else
            {
                
                if (IsMatrixButtons && newMode == CyESensingMode.CSX)
                {
                    int numCols = ColumnCount;
                    if (!CheckValidElectrodeCount(CyEElectrodeKind.Row, ref numCols))
                    {
                        RowCount = numCols;
                    }
                }

                // Other widget types keep their lists unchanged, so every electrode is only
                // renamed again through AssignName.
                UpdateElectrodeNames();
            }
        }

        void UpdateElectrodeNames()
        {
            // Every enum value is seeded with 0 so the lookup below never misses; walking
            // Electrodes (columns then rows when dual) gives 3 columns and 2 rows the indices 0,
            // 1, 2 and 0, 1.
            var kindCounter = new Dictionary<CyEElectrodeKind, int>();
            // zero for default electrodes
            foreach(CyEElectrodeKind enumVal in Enum.GetValues(typeof(CyEElectrodeKind)))
            {
                kindCounter.Add(enumVal, 0);
            }
            foreach (var eltd in this.Electrodes)
            {
                int idx = kindCounter[eltd.Kind]++;
                eltd.AssignName(idx);
            }
        }

        #endregion


        #region Construction

        /// <summary>
        /// Base defaults shared by the public constructor: a generic CSD widget with properties and
        /// gestures but no electrodes yet.
        /// </summary>
        private CyWidget()
        {
            Name = "WD";
            Type = CyEWidgetType.None;
            Mode = CyESensingMode.CSD;
            CsdBlock = CyECsdBlock.CSD0;
            Properties = new CyWidgetProperties(this);
            Gestures = new CyGestures(this); 
        }

        /// <summary>
        /// Type is set first so IsDual picks the right lists, and default counts go through the
        /// count setters for the default CSD mode, so they are range-checked like any user change.
        /// </summary>
        public CyWidget(CyEWidgetType type) : this()
        {
            Type = type;
            Gestures.Widget = this;
            if (type == CyEWidgetType.Touchpad || type == CyEWidgetType.MatrixButtons)
            {
                Angle = DEFAULT_ROW_SENSORS_ANGLE;
            }
            if (type == CyEWidgetType.Proximity)
            {
                Properties.Hysteresis = 15;
            }

            if (IsDual)
            {
                ColumnCount = CyConst.R_ELTD_COUNT(Type, Mode, CyEElectrodeKind.Column).Default;
                RowCount = CyConst.R_ELTD_COUNT(Type, Mode, CyEElectrodeKind.Row).Default;
            }
            else
            {
                ElectrodeCount = CyConst.R_ELTD_COUNT(Type, Mode, CyEElectrodeKind.None).Default;
            }
        }

        /// <summary>
        /// Accepts 1 to 16 characters where the first is a letter up to 'z' or an underscore and
        /// the rest may also be digits; "_1" passes, "2ab" fails on the first character, "a-b" on
        /// the dash.
        /// </summary>
        public static CyCustErr ValidateName(string name)
        {
            const int MAX_WIDGET_NAME_LEN    = 16;

            if (string.IsNullOrEmpty(name))
            {
                return new CyCustErr(Resources.WidgetNameEmpty);
            }
            if (name.Length > MAX_WIDGET_NAME_LEN)
            {
                return new CyCustErr(String.Format(Resources.WidgetNameLengthFmt, MAX_WIDGET_NAME_LEN));
            }
            for (int i = 0; i < name.Length; ++i)
            {
                char c = name[i];

                // Letters above 'z' in char order, such as 'é', fall through: at index 0 they give
                // the first-letter error, elsewhere the invalid-character error.
                if (char.IsLetter(c) && c <= 'z' || c == '_')
                    continue;

                if (i == 0)
                    return new CyCustErr(Resources.WidgetNameFirstLetter);
                if (!char.IsDigit(c))
                    return new CyCustErr(Resources.WidgetNameInvalidChar);
            }
            return CyCustErr.Ok;
        }
        
        public static IEnumerable<CyESensingMode> GetSupportedSensingModes(CyEWidgetType widgetType)
        {
            // Types not listed, including the generic None type, get an empty sequence.
            switch (widgetType)
            {
                case CyEWidgetType.Button:
                case CyEWidgetType.MatrixButtons:
                case CyEWidgetType.Touchpad:
                    return new[] { CyESensingMode.CSD, CyESensingMode.CSX };
                case CyEWidgetType.LinearSlider:
                case CyEWidgetType.RadialSlider:
                    return new[] { CyESensingMode.CSD };
                case CyEWidgetType.Proximity:
                    return new[] { CyESensingMode.CSD, CyESensingMode.ISX };
                default:
                    return new CyESensingMode[] { };
            }
        }

        /// <summary>
        /// Restores back-references and kinds first, so electrode post-processing and later queries
        /// see a complete widget.
        /// </summary>
        public void ExecutePostDeserialization()
        {
            Properties.Widget = this;
            Gestures.Widget = this;

            ExecuteElectrodePostDeserialization(m_electrodes, CyEElectrodeKind.None);
            ExecuteElectrodePostDeserialization(m_rows, CyEElectrodeKind.Row);
            ExecuteElectrodePostDeserialization(m_columns, CyEElectrodeKind.Column);

            // Move file loaded with old name PositionFilter -> MedianFilter/IirFilter.
            if (Properties.HasPositionFilter && Properties.PositionFilter != CyEPositionFilter.None)
            {
                switch (Properties.PositionFilter)
                {
                    case CyEPositionFilter.MedianFilter:
                        Properties.MedianFilter = true;
                        break;
                    case CyEPositionFilter.IirFilter:
                        Properties.IirFilter = true;
                        break;
                    case CyEPositionFilter.AverageFilter:
                        Properties.AverageFilter = true;
                        break;
                    case CyEPositionFilter.JitterFilter:
                        Properties.JitterFilter = true;
                        break;
                }
                // Cleared after being converted, so a later call or save does not apply the old
                // single-filter value again.
                Properties.PositionFilter = CyEPositionFilter.None;
            }
        }

        /// <summary>
        /// Kind and Widget are set before the electrode's own post-deserialization, so that step
        /// sees both.
        /// </summary>
        private void ExecuteElectrodePostDeserialization(IEnumerable<CyElectrode> electrodes, CyEElectrodeKind kind)
        {
            foreach (var eltd in electrodes)
            {
                eltd.Kind = kind;
                eltd.Widget = this;
                eltd.ExecutePostDeserialization();
            }
        }
        #endregion


        /// <summary>
        /// Rebuilds the list from scratch on each call; an unknown mode throws after the list has
        /// already been cleared.
        /// </summary>
        public void InitializeSensors()
        {
            if (m_sensors == null)
            {
                m_sensors = new List<CySensor>();
            }
            m_sensors.Clear();
        
            switch (Mode)
            {
                case CyESensingMode.CSD:
                    {
                        // create default mapping
                        foreach (CyElectrode eltd in Electrodes)
                        {
                            CySensor sensor = new CyCsdSensor(eltd);
                            m_sensors.Add(sensor);
                        }
                    }
                    break;
                case CyESensingMode.CSX:
                    {
                        // create default mapping
                        foreach (CyElectrode rx in m_columns)
                        {
                            foreach (CyElectrode tx in m_rows)
                            {
                                CySensor sensor = new CyCsxSensor(rx, tx);
                                m_sensors.Add(sensor);
                            }
                        }
                    }
                    break;
                case CyESensingMode.ISX:
                    {
                        // create default mapping
                        foreach (CyElectrode rx in m_columns)
                        {
                            foreach (CyElectrode tx in m_rows)
                            {
                                CySensor sensor = new CyIsxSensor(rx, tx);
                                m_sensors.Add(sensor);
                            }
                        }
                    }
                    break;
                default:
                    throw new ArgumentException("InitializeSensors mode");
            }
        }

        public int FindSensorIndexByName(string sensorName)
        {
            // Ordinal case-insensitive match on sensor names, returning -1 when none matches;
            // needs InitializeSensors first.
            return m_sensors.FindIndex(sensor => String.Equals(sensor.Name, sensorName, StringComparison.OrdinalIgnoreCase));
        }

        public bool MergeDisplayProperties(CyWidget fromWidget)
        {
            // Any difference copies all five display values together; ScaleFactor 1.0 against
            // 1.000005 counts as equal, so nothing is copied and false is returned.
            if (Angle != fromWidget.Angle
             || FlippedX != fromWidget.FlippedX
             || FlippedY != fromWidget.FlippedY
             || FlippedXY != fromWidget.FlippedXY
             || Math.Abs(ScaleFactor - fromWidget.ScaleFactor) > 1e-05)
            {
                Angle = fromWidget.Angle;
                FlippedX = fromWidget.FlippedX;
                FlippedY = fromWidget.FlippedY;
                FlippedXY = fromWidget.FlippedXY;
                ScaleFactor = fromWidget.ScaleFactor;
                return true;
            }
            return false;
        }

        public void LoadResourceDb(CyResources res)
        {
            // Passes the resource set to each gesture's property so it can load its own entries.
            foreach (var gesture in this.Gestures.Properties)
            {
                gesture.LoadResources(res);
            }
        }
    }
}
