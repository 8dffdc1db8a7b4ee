/*
 * Models one widget: its name, type, sensing mode, block, slot, properties, layout fields and
 * electrodes. Electrodes live in a single list for non-dual widgets and in column and row lists
 * for dual ones (2D types, or a button in CSX mode). Count setters check the kind and range before
 * adding or trimming, and ChangeMode moves electrodes when a button's layout changes.
 * InitializeSensors then derives sensors from the electrodes. XML writing picks Sensors or Columns
 * and Rows through the ShouldSerialize methods, and ExecutePostDeserialization must run after
 * reading to restore kinds and widget links.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace CapSense_P4_v3_0
{
    // The widget within the widget editor
    [XmlType("Widget")]
    [System.Diagnostics.DebuggerDisplay("Name={Name} Mode={Mode} Type={Type}")]
    public class CyWidget : ICyPostDeserialization
    {
        #region Constructor

        /// <summary>
        /// Angle the public constructor gives new Touchpad and MatrixButtons widgets.
        /// </summary>
        private const int DEFAULT_ROW_SENSORS_ANGEL = 270;

        /// <summary>
        /// Sets the defaults every widget starts from: a generic CSD widget on CSD0 named WD. It
        /// also binds a fresh properties object to this widget. The public constructor chains
        /// through it.
        /// </summary>
        private CyWidget()
        {
            Name = "WD";
            Type = CyEWidgetType.None;
            Mode = CyESensingMode.CSD;
            CsdBlock = CyECsdBlock.CSD0;
            Properties = new CyWidgetProperties(this);
        }

        /// <summary>
        /// Mode is still CSD when IsDual is read below, so only 2D types start with columns and
        /// rows, and every starting count is the CSD default of the type's range. Proximity widgets
        /// also start with hysteresis 15.
        /// </summary>
        public CyWidget(CyEWidgetType type)
            : this()
        {
            Type = type;
            if (type == CyEWidgetType.Touchpad || type == CyEWidgetType.MatrixButtons)
            {
                Angle = DEFAULT_ROW_SENSORS_ANGEL;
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

        #endregion
        #region Configuration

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

        [XmlElement("Properties")]
        public CyWidgetProperties Properties { get; set; }

        [XmlElement("Angle")]
        public int Angle;

        [XmlElement("Orientation")]
        public CyEOrientation Orientation;

        [XmlElement("FlippedX")]
        public bool FlippedX;

        [XmlElement("FlippedY")]
        public bool FlippedY;

        [XmlElement("Flipped2D")]
        public bool FlippedXY;

        /// <summary>
        /// Non-dual widgets keep their electrodes in m_electrodes; dual widgets keep them in
        /// m_columns and m_rows. ChangeMode moves electrodes between the two layouts.
        /// </summary>
        private readonly List<CyElectrode> m_electrodes = new List<CyElectrode>();
        private readonly List<CyElectrode> m_columns = new List<CyElectrode>();
        private readonly List<CyElectrode> m_rows = new List<CyElectrode>();
        /// <summary>
        /// Stays null until InitializeSensors runs, and nothing else in this class rebuilds it when
        /// the electrodes change.
        /// </summary>
        private List<CySensor> m_sensors;

        [XmlIgnore]
        public List<CySensor> Sensors
        {
            get { return m_sensors; }
        }

        /// <summary>
        /// For dual widgets this builds a new list of columns followed by rows, so adding to it
        /// leaves the widget unchanged. For other widgets it is the live list, which XML reading
        /// fills.
        /// </summary>
        [XmlArray("Sensors")]
        [XmlArrayItem("Sensor")]
        public List<CyElectrode> Electrodes
        {
            get
            {
                if (IsDual)
                {
                    List<CyElectrode> electrodes = new List<CyElectrode>();
                    electrodes.AddRange(m_columns);
                    electrodes.AddRange(m_rows);

                    return electrodes;
                }

                return m_electrodes;
            }
        }

        public bool ShouldSerializeElectrodes()
        {
            return !IsDual;
        }

        /// <summary>
        /// Columns and Rows return the live lists, so XML reading adds each Sensor it reads into
        /// them. Their kind is restored later in ExecutePostDeserialization.
        /// </summary>
        [XmlArray("Columns")]
        [XmlArrayItem("Sensor")]
        public List<CyElectrode> Columns
        {
            get { return m_columns; }
        }

        public bool ShouldSerializeColumns()
        {
            return IsDual;
        }

        [XmlArray("Rows")]
        [XmlArrayItem("Sensor")]
        public List<CyElectrode> Rows
        {
            get { return m_rows; }
        }

        public bool ShouldSerializeRows()
        {
            return IsDual;
        }

        /// <summary>
        /// The getter counts all electrodes in either layout. The setter goes through
        /// UpdateElectrodeCount with kind None, which throws for dual widgets.
        /// </summary>
        [XmlIgnore]
        public int ElectrodeCount
        {
            get
            {
                return IsDual
                    ? m_columns.Count + m_rows.Count
                    : m_electrodes.Count;
            }
            set
            {
                UpdateElectrodeCount(CyEElectrodeKind.None, value);
            }
        }

        [XmlIgnore]
        public int ColumnCount
        {
            get { return m_columns.Count; }
            set { UpdateElectrodeCount(CyEElectrodeKind.Column, value); }
        }

        [XmlIgnore]
        public int RowCount
        {
            get { return m_rows.Count; }
            set { UpdateElectrodeCount(CyEElectrodeKind.Row, value); }
        }

        /// <summary>
        /// CSD senses each electrode on its own, while CSX senses every column-row crossing.
        /// Example: 3 columns and 4 rows give 7 sensors in CSD and 12 in CSX.
        /// </summary>
        [XmlIgnore]
        public int SensorCount
        {
            get
            {
                if (IsDual)
                {
                    switch (Mode)
                    {
                        case CyESensingMode.CSD:
                            return m_columns.Count + m_rows.Count;
                        case CyESensingMode.CSX:
                            return m_columns.Count*m_rows.Count;
                        default:
                            throw new InvalidOperationException("mode");
                    }
                }
                else
                {
                    return m_electrodes.Count;
                }
            }
        }

        /// <summary>
        /// Uses the first entry of Electrodes, which for a dual widget is the first column. A
        /// widget with no electrodes throws.
        /// </summary>
        public int FirstPinIndex
        {
            get
            {
                if (ElectrodeCount < 1)
                        throw new InvalidOperationException(
                            "Widget should have at least one electrode");

                return Electrodes[0].FirstPinIndex;
            }
        }

        [XmlElement("Location")]
        public Point Location = new Point(int.MaxValue, int.MaxValue);

        [XmlElement("ScaleFactor")]
        public float ScaleFactor = 1f;

        [XmlIgnore]
        public readonly CyBuffer<List<ushort>> Positions = new CyBuffer<List<ushort>>(100);

        public bool IsGeneric
        {
            get { return Type == CyEWidgetType.None; }
        }

        public bool IsButton
        {
            get { return Type == CyEWidgetType.Button; }
        }

        public bool IsLinearSlider
        {
            get { return Type == CyEWidgetType.LinearSlider; }
        }

        public bool IsRadialSlider
        {
            get { return Type == CyEWidgetType.RadialSlider; }
        }

        public bool IsMatrixButtons
        {
            get { return Type == CyEWidgetType.MatrixButtons; }
        }

        public bool IsTouchpad
        {
            get { return Type == CyEWidgetType.Touchpad; }
        }

        public bool IsProximity
        {
            get { return Type == CyEWidgetType.Proximity; }
        }

        public bool IsSlider
        {
            get
            { return Type == CyEWidgetType.LinearSlider ||
                    Type == CyEWidgetType.RadialSlider; }
        }

        public bool IsCentroid
        {
            get
            {
                return Type == CyEWidgetType.LinearSlider ||
                    Type == CyEWidgetType.RadialSlider ||
                        Type == CyEWidgetType.Touchpad;
            }
        }

        public bool IsCsd
        {
            get { return Mode == CyESensingMode.CSD; }
        }

        public bool IsCsx
        {
            get { return Mode == CyESensingMode.CSX; }
        }

        public bool IsCsxButton
        {
            get { return Type == CyEWidgetType.Button && Mode == CyESensingMode.CSX; }
        }

        public bool IsCsdMatrixButtons
        {
            get { return Type == CyEWidgetType.MatrixButtons && Mode == CyESensingMode.CSD; }
        }

        public bool IsCsxMatrixButtons
        {
            get { return Type == CyEWidgetType.MatrixButtons & Mode == CyESensingMode.CSX; }
        }

        public bool IsCsdTouchpad
        {
            get { return Type == CyEWidgetType.Touchpad && Mode == CyESensingMode.CSD; }
        }

        public bool IsCsxTouchpad
        {
            get { return Type == CyEWidgetType.Touchpad && Mode == CyESensingMode.CSX; }
        }

        public bool Is2D
        {
            get
            {
                return Type == CyEWidgetType.MatrixButtons ||
                        Type == CyEWidgetType.Touchpad;
            }
        }

        /// <summary>
        /// A button becomes dual in CSX mode, so switching its mode changes which lists hold its
        /// electrodes; ChangeMode handles that move.
        /// </summary>
        public bool IsDual
        {
            get { return Is2D || IsCsxButton; }
        }

        public bool IsDiplexed
        {
            get { return Properties.HasDiplexing && Properties.Diplexing; }
        }

        public bool IsMultiphaseTx
        {
            get { return Properties.HasMultiphaseTx && Properties.MultiphaseTx; }
        }

        public bool SupportsGangedSensors
        {
            get { return true; }
        }

        /// <summary>
        /// True when any electrode spans more than one pin.
        /// </summary>
        public bool HasGangedSensors
        {
            get
            {
                return Electrodes.Find(delegate(CyElectrode eltd) { return eltd.Properties.PinCount > 1; }) != null;
            }
        }

        public bool HasMedianPositionFilter
        {
            get
            {
                return Properties.HasPositionFilter &&
                    Properties.PositionFilter == CyEPositionFilter.MedianFilter;
            }
        }

        /// <summary>
        /// Covers linear and radial sliders and CSD touchpads; a CSX touchpad reports no position.
        /// </summary>
        public bool HasPosition
        {
            get
            { return IsSlider || IsCsdTouchpad; }
        }

        /// <summary>
        /// Returns the live list for the kind without checking IsDual.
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
                    throw new ArgumentException("kind");
            }
        }

        /// <summary>
        /// Walks m_sensors, so InitializeSensors must have run first. Picks the CSD sensors whose
        /// electrode has the given kind.
        /// </summary>
        public List<CySensor> GetCsdSensors(CyEElectrodeKind kind)
        {
            List<CySensor> list = new List<CySensor>();

            foreach (CySensor sensor in m_sensors)
            {
                if (sensor.Mode == CyESensingMode.CSD)
                {
                    CyCsdSensor csdSensor = sensor as CyCsdSensor;
                    if (csdSensor.Electrode.Kind == kind)
                        list.Add(csdSensor);
                }
            }

            return list;
        }

        /// <summary>
        /// Builds throw-away sensors, one per current column or row, named Rx0, Rx1, ... for
        /// columns or Tx0, Tx1, ... for rows. The new electrodes are not added to this widget's
        /// lists. Any other kind gives an empty list. Example: 3 columns give Rx0, Rx1 and Rx2.
        /// </summary>
        public List<CySensor> GetCsxDummySensors(CyEElectrodeKind kind)
        {
            List<CySensor> list = new List<CySensor>();

            int sensorCount = 0;
            string sensorName = string.Empty;
            switch (kind)
            {
                case CyEElectrodeKind.Column:
                    sensorCount = ColumnCount;
                    sensorName = "Rx";
                    break;
                case CyEElectrodeKind.Row:
                    sensorCount = RowCount;
                    sensorName = "Tx";
                    break;
            }

            for (int i = 0; i < sensorCount; ++i)
            {
                CyElectrode eltd = new CyElectrode(kind, this);
                eltd.ShortName = sensorName + i.ToString();
                CySensor sensor = new CyCsdSensor(eltd);

                list.Add(sensor);
            }

            return list;
        }

        private void AddNewElectrode(CyEElectrodeKind kind)
        {
            CyElectrode eltd = new CyElectrode(kind, this);

            AddElectrode(eltd);
        }

        /// <summary>
        /// Adds the electrode to the container for its kind, then names it by its new zero-based
        /// position there, so its kind must already be set.
        /// </summary>
        private void AddElectrode(CyElectrode eltd)
        {
            List<CyElectrode> container = GetElectrodeContainer(eltd.Kind);
            container.Add(eltd);
            eltd.AssignName(container.Count - 1);
        }

        private List<CyElectrode> GetElectrodeContainer(CyEElectrodeKind kind)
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
                    throw new ArgumentException("kind");
            }
        }

        /// <summary>
        /// A non-dual widget has a single range, so kind is forced to None. For CSX matrix buttons,
        /// integer division caps the column maximum at 32 divided by RowCount and the row maximum
        /// at 32 divided by ColumnCount, so the divisor count must be non-zero. Example: with 5
        /// rows, columns are capped at 6 when the table allows more.
        /// </summary>
        public CyRange GetElectrodeRange(CyEElectrodeKind kind)
        {
            if (!IsDual) kind = CyEElectrodeKind.None;

            CyRange range = CyConst.R_ELTD_COUNT(Type, Mode, kind);

            if (IsCsx && IsMatrixButtons)
            {
                int maxPins = 32; // hardcoded max pins number to avoid DRC 32 pins check
                switch (kind)
                {
                    case CyEElectrodeKind.Column:
                        int maxPinsPerColumn = maxPins / RowCount;
                        if (range.Max > maxPinsPerColumn)
                        {
                            CyRange modifiedRange = new CyRange(range.Default, range.Min, maxPinsPerColumn);
                            return modifiedRange;
                        }
                        break;
                    case CyEElectrodeKind.Row:
                        int maxPinsPerRow = maxPins / ColumnCount;
                        if (range.Max > maxPinsPerRow)
                        {
                            CyRange modifiedRange = new CyRange(range.Default, range.Min, maxPinsPerRow);
                            return modifiedRange;
                        }
                        break;
                }
            }

            return range;
        }

        /// <summary>
        /// None is valid only for non-dual widgets, and Column and Row only for dual ones. Any
        /// other value throws.
        /// </summary>
        private bool CheckValidElectrodeKind(CyEElectrodeKind kind)
        {
            switch (kind)
            {
                case CyEElectrodeKind.None:
                    return !IsDual;
                case CyEElectrodeKind.Column:
                case CyEElectrodeKind.Row:
                    return IsDual;
            }

            throw new ArgumentException("kind");
        }

        /// <summary>
        /// For an out-of-range count, returns false and leaves the value from MakeValidValue in
        /// count for callers that want it.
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
        /// An out-of-range count throws instead of being clamped. Growing appends newly named
        /// electrodes; shrinking drops them from the end, so the remaining electrodes keep their
        /// names and settings. Example: going from 5 to 3 removes the electrodes at indices 3 and
        /// 4.
        /// </summary>
        private void UpdateElectrodeCount(CyEElectrodeKind kind, int count)
        {
            if (!CheckValidElectrodeKind(kind))
            {
                throw new ArgumentException("kind");
            }

            if (!CheckValidElectrodeCount(kind, ref count))
            {
                throw new ArgumentOutOfRangeException("count");
            }

            int curCount = GetElectrodes(kind).Count;

            if (count > curCount)
            {
                for (int i = curCount; i < count; i++)
                {
                    AddNewElectrode(kind);
                }
            }
            else if (count < curCount)
            {
                List<CyElectrode> eltds = GetElectrodes(kind);
                eltds.RemoveRange(count, curCount - count);
            }
        }

        /// <summary>
        /// Mode is stored before the early return and before any move, so IsDual and
        /// GetElectrodeRange below already reflect the new mode.
        /// </summary>
        public void ChangeMode(CyESensingMode newMode)
        {
            CyESensingMode curMode = Mode;

            Mode = newMode;

            if (curMode == newMode) return;

            if (IsButton)
            {
                if (curMode == CyESensingMode.CSD)
                {
                    // Copies the old electrodes, because all three lists are cleared before they
                    // are added back.
                    List<CyElectrode> electrodes = new List<CyElectrode>(m_electrodes);

                    m_electrodes.Clear();
                    m_rows.Clear();
                    m_columns.Clear();

                    // A button going from CSD to CSX gets one new row electrode, then reuses its
                    // old electrodes as columns up to the CSX column maximum. Any extra electrodes
                    // are dropped, and the reused ones are renamed by their new position.
                    AddNewElectrode(CyEElectrodeKind.Row);
                    int newColumnCount = GetElectrodeRange(CyEElectrodeKind.Column).Max;

                    foreach (CyElectrode eltd in electrodes)
                    {
                        if (ColumnCount >= newColumnCount) break;

                        eltd.Kind = CyEElectrodeKind.Column;
                        AddElectrode(eltd);
                    }

                    Properties.FixupTxClockFreq();
                }
                else if (curMode == CyESensingMode.CSX)
                {
                    // Going back to CSD, the columns become single-list electrodes up to the CSD
                    // maximum, and the rows are discarded.
                    List<CyElectrode> electrodes = new List<CyElectrode>(m_columns);

                    m_electrodes.Clear();
                    m_rows.Clear();
                    m_columns.Clear();

                    int newElectrodeCount = GetElectrodeRange(CyEElectrodeKind.None).Max;

                    foreach (CyElectrode eltd in electrodes)
                    {
                        if (ElectrodeCount >= newElectrodeCount) break;

                        eltd.Kind = CyEElectrodeKind.None;
                        AddElectrode(eltd);
                    }
                }
            }
            else
            {
                // Checks the current column count against the CSX row range, which
                // GetElectrodeRange now caps. If the count falls outside that range, RowCount is
                // set to the adjusted value.
                if (IsMatrixButtons && newMode == CyESensingMode.CSX)
                {
                    // Fix Rows to widen the range
                    int max = ColumnCount;
                    if (!CheckValidElectrodeCount(CyEElectrodeKind.Row, ref max))
                    {
                        RowCount = max;
                    }
                }

                // Update electrode name
                UpdateElectrodeNames();
            }
        }

        /// <summary>
        /// Renumbers names per kind from zero, in Electrodes order. A counter for every enum value
        /// is added first, so no kind can miss the dictionary. Example: a dual widget with 2
        /// columns and 2 rows names its columns 0 and 1 and its rows 0 and 1.
        /// </summary>
        private void UpdateElectrodeNames()
        {
            Dictionary<CyEElectrodeKind, int> dict = new Dictionary<CyEElectrodeKind, int>();
            foreach (CyEElectrodeKind k in Enum.GetValues(typeof(CyEElectrodeKind)))
            {
                dict.Add(k, 0);
            }

            foreach (CyElectrode eltd in Electrodes)
            {
                eltd.AssignName(dict[eltd.Kind]++);
            }
        }

        /// <summary>
        /// Accepts 1 to 16 characters made of ASCII letters, underscores and, after the first
        /// position, digits. The c &gt; 'z' test rejects non-ASCII letters that char.IsLetter
        /// accepts. Examples: "_pad1" passes, "2Keys" gets the first-letter error, and "Key-1" gets
        /// the invalid-character error.
        /// </summary>
        public static NorleNo.Extensions.Common.CyCustErr ValidateName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return new NorleNo.Extensions.Common.CyCustErr(ResourceGen.WidgetNameEmpty);
            }
            else if (name.Length > 16)
            {
                return new NorleNo.Extensions.Common.CyCustErr(
                    string.Format(ResourceGen.WidgetNameLengthFmt, 16));
            }

            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if ((!char.IsLetter(c) || c > 'z' /* only ASCII */) && c != '_')
                {
                    if (i == 0)
                    {
                        return new NorleNo.Extensions.Common.CyCustErr(ResourceGen.WidgetNameFirstLetter);
                    }
                    else if (!char.IsDigit(c))
                    {
                        return new NorleNo.Extensions.Common.CyCustErr(ResourceGen.WidgetNameInvalidChar);
                    }
                }
            }

            return NorleNo.Extensions.Common.CyCustErr.Ok;
        }

        /// <summary>
        /// Touchpads offer CSX only when the CsxTouchpad feature is supported. Any type not listed,
        /// such as None, gets an empty sequence.
        /// </summary>
        public static IEnumerable<CyESensingMode> GetSupportedSensingModes(CyEWidgetType widgetType)
        {
            switch (widgetType)
            {
                case CyEWidgetType.Button:
                case CyEWidgetType.MatrixButtons:
                    return new CyESensingMode[] { CyESensingMode.CSD, CyESensingMode.CSX };

                case CyEWidgetType.Touchpad:
                    return CyFeatureSet.IsFeatureSupported(CyEFeature.CsxTouchpad)
                        ? new CyESensingMode[] { CyESensingMode.CSD, CyESensingMode.CSX }
                        : new CyESensingMode[] { CyESensingMode.CSD };

                case CyEWidgetType.LinearSlider:
                case CyEWidgetType.RadialSlider:
                case CyEWidgetType.Proximity:
                    return new CyESensingMode[] { CyESensingMode.CSD };
            }

            return new CyESensingMode[] { };
        }

        #endregion
        #region Sensors

        /// <summary>
        /// Rebuilds the sensor list from the current electrodes and mode, so it must be called
        /// again after a count or mode change. CSD makes one sensor per electrode, in Electrodes
        /// order. CSX pairs each column with every row, with columns in the outer loop. Example: 2
        /// columns and 3 rows give 6 sensors, and the first three share the first column.
        /// </summary>
        public void InitializeSensors()
        {
            if (m_sensors == null)
                m_sensors = new List<CySensor>();
            m_sensors.Clear();

            switch (Mode)
            {
                case CyESensingMode.CSD:
                    foreach (CyElectrode e in Electrodes)
                    {
                        CyCsdSensor csdSensor = new CyCsdSensor(e);
                        m_sensors.Add(csdSensor);
                    }
                    break;
                case CyESensingMode.CSX:
                    foreach (CyElectrode rx in m_columns)
                    {
                        foreach (CyElectrode tx in m_rows)
                        {
                            CyCsxSensor csxSensor = new CyCsxSensor(rx, tx);
                            m_sensors.Add(csxSensor);
                        }
                    }
                    break;
                default:
                    throw new ArgumentException("mode");
            }
        }

        /// <summary>
        /// Compares names ordinally without regard to case and returns -1 when none match. Sensors
        /// must already be initialized.
        /// </summary>
        public int FindSensorIndexByName(string sensorName)
        {
            return m_sensors.FindIndex(
                delegate(CySensor sensor)
                {
                    return string.Equals(sensor.Name, sensorName, StringComparison.OrdinalIgnoreCase);
                }
            );
        }
        #endregion
        #region CySxWidget Members

        /// <summary>
        /// Sets each electrode's kind from the list it was read into and links it back to this
        /// widget, before that electrode's own post-deserialization step runs.
        /// </summary>
        private void ExecuteElectrodePostDeserialization(IEnumerable<CyElectrode> electrodes, CyEElectrodeKind kind)
        {
            foreach (CyElectrode ee in electrodes)
            {
                ee.Kind = kind;
                ee.Widget = this;
                ee.ExecutePostDeserialization();
            }
        }

        #endregion
        #region ICySxPostDesirializable Membesr

        /// <summary>
        /// Must run after XML reading. It relinks the properties to this widget, then sets up each
        /// of the three electrode lists with its kind.
        /// </summary>
        public void ExecutePostDeserialization()
        {
            Properties.Widget = this;

            ExecuteElectrodePostDeserialization(m_electrodes, CyEElectrodeKind.None);
            ExecuteElectrodePostDeserialization(m_rows, CyEElectrodeKind.Row);
            ExecuteElectrodePostDeserialization(m_columns, CyEElectrodeKind.Column);
        }

        #endregion
    }
}
