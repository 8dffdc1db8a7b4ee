/*
 * Models one widget and keeps its electrodes in one of two layouts: a single m_electrodes list, or
 * m_columns plus m_rows when IsDual holds (2D types, CSX buttons and any ISX widget). IsDual reads
 * Type and Mode, so those decide which lists the count properties use. The count setters validate
 * against ranges from GetElectrodeRange, then add or trim electrodes at the list end. ChangeMode
 * moves existing electrodes between the layouts, and InitializeSensors then builds the sensor list
 * from the electrodes according to Mode. After XML loading, ExecutePostDeserialization must run to
 * restore electrode kinds and the back-references to this widget.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense
{
    /// <summary>
    /// This class encapsulates the information and functionality of a widget.
    /// </summary>
    [DebuggerDisplay("Name={Name} Mode={Mode} Type={Type}")]
    [XmlType("Widget")]
    public class CyWidget : ICyPostDeserialization
    {
        /// <summary>
        /// The angle given to new Touchpad and MatrixButtons widgets by the public constructor.
        /// </summary>
        private const int DEFAULT_ROW_SENSORS_ANGLE = 270;

        /// <summary>
        /// Sets defaults (type None, CSD mode, CSD0 block, name WD) and creates Properties and
        /// Gestures with a back-reference to this widget. It creates no electrodes.
        /// </summary>
        protected CyWidget()
        {
            Name = "WD";
            Type = CyEWidgetType.None;
            Mode = CyESensingMode.CSD;
            CsdBlock = CyECsdBlock.CSD0;
            Properties = new CyWidgetProperties(this);
            Gestures = new CyGestures(this);
        }

        /// <summary>
        /// Chains to the default constructor first, so Mode is still CSD while counts are set.
        /// IsDual is then true only for Touchpad and MatrixButtons, which get default column and
        /// row counts; every other type gets a default plain electrode count. The counts pass
        /// through the setters, so the electrodes are created here.
        /// </summary>
        public CyWidget(CyEWidgetType type)
            : this()
        {
            Type = type;
            Gestures.Widget = this;

            if (type == CyEWidgetType.Touchpad || type == CyEWidgetType.MatrixButtons)
                Angle = DEFAULT_ROW_SENSORS_ANGLE;
            // Proximity widgets are given a hysteresis of 15.
            if (type == CyEWidgetType.Proximity)
                Properties.Hysteresis = 15;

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

        #region Serialized properties

        /// <summary>
        /// Gets or sets widget name.
        /// </summary>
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

        [XmlElement("Gestures")]
        public CyGestures Gestures { get; set; }

        /// <summary>
        /// These display settings are written as XML elements. MergeDisplayProperties copies them
        /// as a group.
        /// </summary>
        [XmlElement("Angle")]
        public int Angle = 0;

        [XmlElement("ScaleFactor")]
        public float ScaleFactor = (float)1.0;

        [XmlElement("FlippedX")]
        public bool FlippedX = false;

        [XmlElement("FlippedY")]
        public bool FlippedY = false;

        [XmlElement("Flipped2D")]
        public bool FlippedXY = false;

        /// <summary>
        /// Not serialized. It is a buffer of position lists, created with the argument 100.
        /// </summary>
        [XmlIgnore]
        public readonly CyBuffer<List<ushort>> Positions = new CyBuffer<List<ushort>>(100);

        /// <summary>
        /// Stays null until InitializeSensors runs or XML loading fills it. It must be non-null
        /// before GetCsdSensors, FindSensorIndexByName or ExecutePostDeserialization enumerate it.
        /// </summary>
        private List<CySensor> m_sensors;

        [XmlArray("Sensors2")]
        [XmlArrayItem("Sensor2")]
        public List<CySensor> Sensors
        {
            get
            {
                return m_sensors;
            }
            set
            {
                m_sensors = value;
            }
        }

        /// <summary>
        /// XmlSerializer calls this to decide whether to write Sensors, so the Sensors2 element is
        /// written only for ISX widgets. In other modes the sensors are rebuilt from electrodes by
        /// InitializeSensors.
        /// </summary>
        public bool ShouldSerializeSensors()
        {
            return IsIsx;
        }

        /// <summary>
        /// m_electrodes holds the electrodes when IsDual is false; m_columns and m_rows hold them
        /// when it is true.
        /// </summary>
        private readonly List<CyElectrode> m_electrodes = new List<CyElectrode>();
        private readonly List<CyElectrode> m_columns = new List<CyElectrode>();
        private readonly List<CyElectrode> m_rows = new List<CyElectrode>();

        [XmlArray("Sensors")]
        [XmlArrayItem("Sensor")]
        public List<CyElectrode> Electrodes
        {
            // For dual widgets this builds a new list, columns first and then rows, so adding to
            // or removing from the result leaves the widget unchanged. For other widgets it
            // returns the live m_electrodes list.
            get
            {
                if (IsDual)
                {
                    var tmp = new List<CyElectrode>();
                    tmp.AddRange(m_columns);
                    tmp.AddRange(m_rows);
                    return tmp;
                }
                return m_electrodes;
            }
        }

        // Have to create two new subcollections for backward version support
        [XmlArray("Columns")]
        [XmlArrayItem("Sensor")]
        public List<CyElectrode> Columns
        {
            // Returns the live list, so XmlSerializer adds loaded column electrodes straight into
            // m_columns; Rows works the same way for m_rows.
            get { return m_columns; }
        }

        [XmlArray("Rows")]
        [XmlArrayItem("Sensor")]
        public List<CyElectrode> Rows
        {
            get { return m_rows; }
        }
        #endregion

        #region Electrode properties

        /// <summary>
        /// Gets or sets CSD sensors count.
        /// </summary>
        [XmlIgnore]
        public int ElectrodeCount
        {
            get
            {
                // Counts whichever layout IsDual selects. The setter passes kind None, so on a
                // dual widget it throws ArgumentException.
                return IsDual ? m_columns.Count + m_rows.Count : m_electrodes.Count;
            }
            set
            {
                UpdateElectrodeCount(CyEElectrodeKind.None, value);
            }
        }

        [XmlIgnore]
        public int ColumnCount
        {
            get
            {
                return m_columns.Count;
            }
            // On a non-dual widget this throws ArgumentException. A value outside
            // GetElectrodeRange throws ArgumentOutOfRangeException. RowCount behaves the same way.
            set
            {
                UpdateElectrodeCount(CyEElectrodeKind.Column, value);
            }
        }

        [XmlIgnore]
        public int RowCount
        {
            get
            {
                return m_rows.Count;
            }
            set
            {
                UpdateElectrodeCount(CyEElectrodeKind.Row, value);
            }
        }

        [XmlIgnore]
        public int SensorCount
        {
            // Follows the pairing InitializeSensors uses. CSD gives one sensor per electrode, ISX
            // pairs column i with row i, and CSX crosses every column with every row, so 4 columns
            // and 3 rows give 12 sensors.
            get
            {
                if (IsDual)
                {
                    switch (Mode)
                    {
                        case CyESensingMode.CSD:
                            return m_columns.Count + m_rows.Count;
                        case CyESensingMode.ISX:
                            return m_columns.Count;
                        case CyESensingMode.CSX:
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
            // Uses the first entry of Electrodes, which for a dual widget is the first column. A
            // widget with no electrodes throws.
            get
            {
                if (ElectrodeCount < 1)
                    throw new InvalidOperationException("Widget should have at least one electrode");
                return Electrodes[0].FirstPinIndex;
            }
        }

        #endregion

        #region Widget properties
        public bool IsGeneric { get { return Type == CyEWidgetType.None; } }
        public bool IsButton { get { return Type == CyEWidgetType.Button; } }
        public bool IsLinearSlider { get { return Type == CyEWidgetType.LinearSlider; } }
        public bool IsRadialSlider { get { return Type == CyEWidgetType.RadialSlider; } }
        public bool IsMatrixButtons { get { return Type == CyEWidgetType.MatrixButtons; } }
        public bool IsTouchpad { get { return Type == CyEWidgetType.Touchpad; } }
        public bool IsProximity { get { return Type == CyEWidgetType.Proximity; } }
        public bool IsEncoderDial { get { return Type == CyEWidgetType.EncoderDial; } }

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
        /// Chooses the electrode layout throughout the class. Because it depends on Mode, changing
        /// Mode changes which lists the count properties read.
        /// </summary>
        public bool IsDual { get { return Is2D || IsCsxButton || IsIsx; } }

        public bool IsDiplexed { get { return Properties.HasDiplexing && Properties.Diplexing; } }

        /// <summary>
        /// Always false.
        /// </summary>
        public bool IsMultiphaseCsxTx { get { return false; } }

        public bool SupportsGangedSensors { get { return Mode != CyESensingMode.ISX; } }

        /// <summary>
        /// True when any electrode, in either layout, has more than one pin.
        /// </summary>
        public bool HasGangedSensors { get { return Electrodes.Find((eltd) => eltd.Properties.PinCount > 1) != null; } }

        public bool HasAnyPositionFilter
        {
            get
            {
                // A filter counts only when it is both available (its Has flag) and switched on.
                return (Properties.HasIirFilter && Properties.IirFilter) ||
                    (Properties.HasMedianFilter && Properties.MedianFilter) ||
                    (Properties.HasAverageFilter && Properties.AverageFilter) ||
                    (Properties.HasJitterFilter && Properties.JitterFilter) ||
                    (Properties.HasAIIrFilter && Properties.AIirFilter);
            }
        }

        #endregion

        /// <summary>
        /// Kind None is valid only for non-dual widgets, and Column and Row only for dual ones. Any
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
                default:
                    throw new ArgumentException("kind");
            }
        }

        /// <summary>
        /// Returns the live list for the kind regardless of IsDual, so callers can modify it
        /// directly.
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
        /// Returns, in list order, the CSD-mode sensors in m_sensors whose electrode has the given
        /// kind. m_sensors must already be filled.
        /// </summary>
        public List<CySensor> GetCsdSensors(CyEElectrodeKind kind)
        {
            var leds = new List<CySensor>();
            foreach (var sensor in m_sensors)
            {
                if (sensor.Mode != CyESensingMode.CSD)
                    continue;
                var csdSensor = sensor as CyCsdSensor;
                if (csdSensor.Electrode.Kind == kind)
                    leds.Add(csdSensor);

            }
            return leds;
        }

        /// <summary>
        /// Builds sensors on new electrodes that are never added to the widget lists. Columns are
        /// named Rx0, Rx1, … and rows Tx0, Tx1, …, so ColumnCount 3 gives Rx0, Rx1, Rx2. Kind None
        /// yields an empty list.
        /// </summary>
        public List<CySensor> GetCsxDummySensors(CyEElectrodeKind kind)
        {
            var leds = new List<CySensor>();
            var count = 0;
            var prefix = "";

            switch (kind)
            {
                case CyEElectrodeKind.Column:
                    count = ColumnCount;
                    prefix = "Rx";
                    break;
                case CyEElectrodeKind.Row:
                    count = RowCount;
                    prefix = "Tx";
                    break;
            }
            for (var i = 0; i < count; i++)
            {
                var eltd = new CyElectrode(kind, this);
                eltd.ShortName = prefix + i.ToString();
                var led = new CyCsdSensor(eltd);
                leds.Add(led);
            }
            return leds;
        }

        /// <summary>
        /// Uses the same count and naming rules as GetCsxDummySensors: Column gives Rx names, Row
        /// gives Tx names, and any other kind an empty list.
        /// </summary>
        public List<CySensor> GetIsxDummySensors(CyEElectrodeKind kind)
        {
            var leds = new List<CySensor>();
            var count = 0;
            var prefix = "";

            switch (kind)
            {
                case CyEElectrodeKind.Column:
                    count = ColumnCount;
                    prefix = "Rx";
                    break;
                case CyEElectrodeKind.Row:
                    count = RowCount;
                    prefix = "Tx";
                    break;
            }
            for (var i = 0; i < count; i++)
            {
                var eltd = new CyElectrode(kind, this);
                eltd.ShortName = prefix + i.ToString();
                var led = new CyCsdSensor(eltd);
                leds.Add(led);
            }
            return leds;
        }

        /// <summary>
        /// Creates an electrode of the given kind, bound to this widget, and appends it through
        /// AddElectrode, which names it.
        /// </summary>
        private void AddNewElectrode(CyEElectrodeKind kind)
        {
            var eltd = new CyElectrode(kind, this);
            AddElectrode(eltd);
        }

        /// <summary>
        /// The electrode's Kind selects the target list, so Kind must be set before this call. The
        /// name index is the new zero-based position, so the third column gets index 2.
        /// </summary>
        private void AddElectrode(CyElectrode eltd)
        {
            var list = GetElectrodeContainer(eltd.Kind);
            list.Add(eltd);
            eltd.AssignName(list.Count - 1);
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
        /// Non-dual widgets always use the None range. For CSX matrix buttons, the column maximum
        /// is cut to 32 / RowCount and the row maximum to 32 / ColumnCount (integer division),
        /// keeping Default and Min. For example, with 5 rows at most 6 columns are allowed.
        /// </summary>
        public CyRange GetElectrodeRange(CyEElectrodeKind kind)
        {
            if (!IsDual)
                kind = CyEElectrodeKind.None;

            var range = CyConst.R_ELTD_COUNT(Type, Mode, kind);
            // We need to limit electrode count for CSX Matrix Buttons
            if (IsCsx && IsMatrixButtons)
            {
                const int maxUsableSensors = 32;
                switch (kind)
                {
                    case CyEElectrodeKind.Column:
                        {
                            var limitColumns = maxUsableSensors / RowCount;
                            if (range.Max > limitColumns)
                                return new CyRange(range.Default, range.Min, limitColumns);
                        }
                        break;
                    case CyEElectrodeKind.Row:
                        {
                            var limitRows = maxUsableSensors / ColumnCount;
                            if (range.Max > limitRows)
                                return new CyRange(range.Default, range.Min, limitRows);
                        }
                        break;
                }
            }
            return range;
        }

        /// <summary>
        /// When count is outside the range, this passes count by reference to MakeValidValue and
        /// returns false. A caller that wants the adjusted value reads it back from count.
        /// </summary>
        private bool CheckValidElectrodeCount(CyEElectrodeKind kind, ref int count)
        {
            var range = GetElectrodeRange(kind);
            if (!range.CheckRange(count))
            {
                range.MakeValidValue(ref count);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both checks run before any change, so a rejected call leaves the lists untouched.
        /// Growing appends new electrodes named by position. Shrinking removes from the end, so the
        /// remaining electrodes keep their places and names; going from 5 to 3 removes positions 3
        /// and 4.
        /// </summary>
        private void UpdateElectrodeCount(CyEElectrodeKind kind, int count)
        {
            if (!CheckValidElectrodeKind(kind))
                throw new ArgumentException("kind");

            if (!CheckValidElectrodeCount(kind, ref count))
                throw new ArgumentOutOfRangeException("count");

            var currentCount = GetElectrodes(kind).Count;
            if (count > currentCount)
            {
                // Add new sensors
                for (var i = currentCount; i < count; i++)
                    AddNewElectrode(kind);
            }
            else if (count < currentCount)
            {
                // Remove some sensors
                var list = GetElectrodes(kind);
                list.RemoveRange(count, currentCount - count);
            }
        }

        public void ChangeMode(CyESensingMode newMode)
        {
            var modeOld = Mode;
            // Mode is assigned first, so IsDual and GetElectrodeRange below already reflect the
            // new mode when choosing lists and limits.
            Mode = newMode;

            if (modeOld == newMode)
                return;

            if (IsButton)
            {
                // Leaving CSD for a button turns the old electrodes into columns behind one new
                // row.
                if (modeOld == CyESensingMode.CSD)
                {
                    // Move electrodes to Columns
                    var tmp = new List<CyElectrode>(m_electrodes);
                    // The copy taken above keeps the old electrodes after this clear. The moved
                    // electrodes are the same objects, renamed by AddElectrode after their new
                    // position.
                    m_electrodes.Clear();
                    m_rows.Clear();
                    m_columns.Clear();
                    AddNewElectrode(CyEElectrodeKind.Row);// By default one Tx
                    // Increment Rx
                    var maxCount = GetElectrodeRange(CyEElectrodeKind.Column).Max;
                    foreach (var t in tmp)
                    {
                        // Stops once the column maximum for the new mode is reached, and any
                        // remaining old electrodes are discarded.
                        if (ColumnCount >= maxCount)
                            break;
                        t.Kind = CyEElectrodeKind.Column;
                        AddElectrode(t);
                    }
                    Properties.FixupCsxTxClockFreq();
                }
                else if (modeOld == CyESensingMode.CSX)
                {
                    // Move Columns to electrodes
                    var tmp = new List<CyElectrode>(m_columns);
                    // Leaving CSX turns the columns into plain electrodes, up to the None-range
                    // maximum, and drops every row.
                    m_electrodes.Clear();
                    m_rows.Clear();
                    m_columns.Clear();
                    var maxCount = GetElectrodeRange(CyEElectrodeKind.None).Max;
                    foreach (var t in tmp)
                    {
                        if (ElectrodeCount >= maxCount)
                            break;
                        t.Kind = CyEElectrodeKind.None;
                        AddElectrode(t);
                    }
                }
            }
            else if (IsProximity)
            {
                // Proximity follows the button pattern with the ISX clock fixup. Leaving CSD gives
                // one row plus the old electrodes as columns, and leaving ISX turns columns back
                // into plain electrodes.
                if (modeOld == CyESensingMode.CSD)
                {
                    // Move electrodes to Columns
                    var tmp = new List<CyElectrode>(m_electrodes);
                    m_electrodes.Clear();
                    m_rows.Clear();
                    m_columns.Clear();
                    AddNewElectrode(CyEElectrodeKind.Row);// By default one Tx
                    // Increment Rx
                    var maxCount = GetElectrodeRange(CyEElectrodeKind.Column).Max;
                    foreach (var t in tmp)
                    {
                        if (ColumnCount >= maxCount)
                            break;
                        t.Kind = CyEElectrodeKind.Column;
                        AddElectrode(t);
                    }
                    Properties.FixupIsxTxClockFreq();
                }
                else if (modeOld == CyESensingMode.ISX)
                {
                    // Move Columns to electrodes
                    var tmp = new List<CyElectrode>(m_columns);
                    m_electrodes.Clear();
                    m_rows.Clear();
                    m_columns.Clear();
                    var maxCount = GetElectrodeRange(CyEElectrodeKind.None).Max;
                    foreach (var t in tmp)
                    {
                        if (ElectrodeCount >= maxCount)
                            break;
                        t.Kind = CyEElectrodeKind.None;
                        AddElectrode(t);
                    }
                }
            }
            else if (IsEncoderDial)
            {
                // From CSD, an encoder dial gets R_ISX_ENC_RX_COUNT.Default new rows before the
                // old electrodes are moved to columns.
                if (modeOld == CyESensingMode.CSD)
                {
                    // Move electrodes to Columns
                    var tmp = new List<CyElectrode>(m_electrodes);
                    m_electrodes.Clear();
                    m_rows.Clear();
                    m_columns.Clear();
                    for (var i = 0; i < CyConst.R_ISX_ENC_RX_COUNT.Default; ++i)
                    {
                        AddNewElectrode(CyEElectrodeKind.Row);
                    }
                    // Increment Rx
                    var maxCount = GetElectrodeRange(CyEElectrodeKind.Column).Max;
                    foreach (var t in tmp)
                    {
                        if (ColumnCount >= maxCount)
                            break;
                        t.Kind = CyEElectrodeKind.Column;
                        AddElectrode(t);
                    }
                    Properties.FixupIsxTxClockFreq();
                }
            }
            else
            {
                // For matrix buttons entering CSX, the current ColumnCount is tried against the
                // row range under the 32-sensor cap. If it is rejected, RowCount is set to the
                // value MakeValidValue produced.
                if (IsMatrixButtons && newMode == CyESensingMode.CSX)
                {
                    int count = ColumnCount;
                    if (!CheckValidElectrodeCount(CyEElectrodeKind.Row, ref count))
                        RowCount = count;
                }

                // For these types the electrodes stay in their lists but are renumbered per kind
                // after the mode change.
                UpdateElectrodeNames();
            }
        }

        /// <summary>
        /// Keeps one counter per electrode kind, so each kind is numbered from zero in Electrodes
        /// order. For example, 3 columns and 2 rows get 0, 1, 2 and 0, 1.
        /// </summary>
        private void UpdateElectrodeNames()
        {
            var counterMap = new Dictionary<CyEElectrodeKind, int>();
            foreach (CyEElectrodeKind kind in Enum.GetValues(typeof(CyEElectrodeKind)))
            {
                counterMap.Add(kind, 0);
            }

            // Iterate through all type of sensors
            foreach (var eltd in Electrodes)
            {
                // Assign name with proper index
                eltd.AssignName(counterMap[eltd.Kind]++);
            }
        }

        /// <summary>
        /// Accepts names of 1 to 16 characters made of ASCII letters, digits and underscores that
        /// do not start with a digit or any other non-letter except an underscore. For example,
        /// "_x1" passes, "1ab" fails the first-letter rule and "a-b" fails the character rule.
        /// </summary>
        public static CyCustErr ValidateName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return new CyCustErr(Resources.WidgetNameEmpty);
            if (name.Length > 16)
                return new CyCustErr(string.Format(Resources.WidgetNameLengthFmt, 16));

            for (var i = 0; i < name.Length; i++)
            {
                var c = name[i];
                // char.IsLetter together with c <= 'z' admits only A–Z and a–z, because every
                // other letter has a higher code.
                if (!char.IsLetter(c) || c > 'z')
                {
                    if (c != '_')
                    {
                        if (i == 0)
                            return new CyCustErr(Resources.WidgetNameFirstLetter);
                        if (!char.IsDigit(c))
                            return new CyCustErr(Resources.WidgetNameInvalidChar);
                    }
                }
            }
            return CyCustErr.Ok;
        }

        public static IEnumerable<CyESensingMode> GetSupportedSensingModes(CyEWidgetType widgetType)
        {
            switch (widgetType)
            {
                case CyEWidgetType.Button:
                    return new[] { CyESensingMode.CSD, CyESensingMode.CSX, CyESensingMode.ISX };
                case CyEWidgetType.MatrixButtons:
                    return new[] { CyESensingMode.CSD, CyESensingMode.CSX };
                case CyEWidgetType.Touchpad:
                    return new[] { CyESensingMode.CSD, CyESensingMode.CSX };
                case CyEWidgetType.LinearSlider:
                case CyEWidgetType.RadialSlider:
                    return new[] { CyESensingMode.CSD };
                case CyEWidgetType.Proximity:
                    return new[] { CyESensingMode.CSD, CyESensingMode.ISX };
                case CyEWidgetType.EncoderDial:
                    return new[] { CyESensingMode.ISX };
                default:
                    // Any other type, including None, gets an empty sequence.
                    return new CyESensingMode[]{ };
            }
        }

        /// <summary>
        /// CSD and CSX rebuild the list from the electrodes on every call. ISX keeps the existing
        /// sensors, such as those loaded from the Sensors2 element, and builds new ones only when
        /// the list is empty.
        /// </summary>
        public void InitializeSensors()
        {
            if (m_sensors == null)
                m_sensors = new List<CySensor>();
            if (Mode != CyESensingMode.ISX)
                m_sensors.Clear();
            switch (Mode)
            {
                case CyESensingMode.CSD:
                    foreach (var eltd in Electrodes)
                    {
                        var sensor = new CyCsdSensor(eltd);
                        m_sensors.Add(sensor);
                    }
                    break;

                case CyESensingMode.CSX:
                    // Column-major order, so 2 columns and 3 rows give c0r0, c0r1, c0r2, c1r0,
                    // c1r1, c1r2.
                    foreach (var columnEltd in m_columns)
                        foreach (var rowEltd in m_rows)
                        {
                            var sensor = new CyCsxSensor(columnEltd, rowEltd);
                            m_sensors.Add(sensor);
                        }
                    break;

                case CyESensingMode.ISX:
                    if (m_sensors.Count == 0)
                    {
                        // Pairs column i with row i, so m_rows needs at least as many entries as
                        // m_columns.
                        for (var i = 0; i < m_columns.Count; ++i)
                        {
                            var sensor = new CyIsxSensor(m_columns[i], m_rows[i]);
                            m_sensors.Add(sensor);
                        }
                    }
                    break;

                default:
                    throw new ArgumentException("InitializeSensors mode");
            }
        }

        public int FindSensorIndexByName(string sensorName)
        {
            // Matching is ordinal and case-insensitive. It returns the first matching index, or -1
            // when nothing matches.
            return m_sensors.FindIndex(sensor => string.Equals(sensor.Name, sensorName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// When any of the five display settings differs, all five are copied and the result is
        /// true. ScaleFactor differences up to 1e-05 count as equal, so 1.0 against 1.000001 causes
        /// no copy.
        /// </summary>
        public bool MergeDisplayProperties(CyWidget fromWidget)
        {
            if (Angle != fromWidget.Angle ||
                FlippedX != fromWidget.FlippedX ||
                FlippedY != fromWidget.FlippedY ||
                FlippedXY != fromWidget.FlippedXY ||
                Math.Abs(ScaleFactor - fromWidget.ScaleFactor) > 1e-05)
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
            foreach (var gestProp in Gestures.Properties)
                gestProp.LoadResources(res);
        }

        /// <summary>
        /// Kind comes from the list the electrode was read into, and Widget is reattached before
        /// the electrode runs its own post-deserialization.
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

        /// <summary>
        /// Must run after XML loading, before the widget is used. It restores the back-references
        /// from Properties, Gestures, electrodes and sensors to this widget, and m_sensors must be
        /// non-null here.
        /// </summary>
        public void ExecutePostDeserialization()
        {
            Properties.Widget = this;
            Gestures.Widget = this;
            ExecuteElectrodePostDeserialization(m_electrodes, CyEElectrodeKind.None);
            ExecuteElectrodePostDeserialization(m_rows, CyEElectrodeKind.Row);
            ExecuteElectrodePostDeserialization(m_columns, CyEElectrodeKind.Column);
            foreach (var sensor in m_sensors)
            {
                sensor.Widget = this;
                sensor.Properties.Sensor = sensor;
            }
            // v1.0-1.11 style deserialization
            if (Properties.HasPositionFilter)
            {
                // A non-None PositionFilter is turned into the matching filter flag and then reset
                // to None, so the conversion happens only once. A value with no case here is only
                // reset.
                if (Properties.PositionFilter != CyEPositionFilter.None)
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
                    Properties.PositionFilter = CyEPositionFilter.None;
                }
            }
        }
    }
}
