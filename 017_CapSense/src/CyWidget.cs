/*
 * Models one CapSense widget as an XML-serialized object whose electrodes live in one of three
 * lists. Non-dual widgets use m_electrodes, while dual widgets (2D, CSX button or any ISX widget)
 * use m_columns and m_rows. IsDual therefore decides which list the counts, the Electrodes view
 * and FirstPinIndex read, and it depends on Type and Mode, so Type must be set before any count is
 * assigned. The count setters go through UpdateElectrodeCount, which checks the kind and the
 * allowed range before it adds or trims electrodes. Sensors are built from electrodes by
 * InitializeSensors or ChangeMode, and after an XML load ExecutePostDeserialization must run to
 * restore every back-reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Diagnostics;

using NorleNo.Extensions.Common;
using System.Windows.Forms;

namespace CapSense
{
    [XmlType("Widget")]
    [DebuggerDisplay("Name={Name} Mode={Mode} Type={Type}")]
    public class CyWidget : ICyPostDeserialization
    {
        /// <summary>
        /// Assigned in the typed constructor to touchpads and matrix buttons only; other widget
        /// types keep Angle at 0.
        /// </summary>
        private const int DEFAULT_ROW_SENSORS_ANGLE = 270;

        /// <summary>
        /// Used only while IsDual is false; the column and row lists below stay empty for such
        /// widgets.
        /// </summary>
        private readonly List<CyElectrode> m_electrodes = new List<CyElectrode>();
        /// <summary>
        /// Used only while IsDual is true; Electrodes lists these columns ahead of the rows.
        /// </summary>
        private readonly List<CyElectrode> m_columns = new List<CyElectrode>();
        private readonly List<CyElectrode> m_rows = new List<CyElectrode>();
        /// <summary>
        /// Stays null until InitializeSensors, ChangeMode to ISX or the Sensors setter assigns it,
        /// and GetCsdSensors, FindSensorIndexByName and ExecutePostDeserialization enumerate it
        /// without a null check.
        /// </summary>
        private List<CySensor> m_sensors;

        /// <summary>
        /// Angle, the three flip flags and ScaleFactor form the display settings that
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
        [XmlElement("ScaleFactor")]
        public float ScaleFactor = 1.0f;

        [XmlIgnore]
        public readonly CyBuffer<List<ushort>> Positions = new CyBuffer<List<ushort>>(100);

        /// <summary>
        /// Sets the defaults that every widget starts from, with Mode CSD and no electrodes, and
        /// hands this widget to its Properties and Gestures objects.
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
        /// Type is assigned before IsDual is read, because IsDual depends on Type; Mode is still
        /// the CSD default here. For example, a CSD Touchpad is dual and receives the default
        /// column and row counts, while a CSD Button is not dual and receives the default count for
        /// the None kind. Each count is assigned through its setter, so the electrodes are created
        /// and named by UpdateElectrodeCount.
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

        [XmlArray("Sensors2")]
        [XmlArrayItem("Sensor2")]
        public List<CySensor> Sensors
        {
            get { return m_sensors; }
            set { m_sensors = value; }
        }
        /// <summary>
        /// XmlSerializer calls this ShouldSerialize method, so the Sensors2 element is written only
        /// for ISX widgets; for the other modes the sensors are rebuilt from the electrodes.
        /// </summary>
        public bool ShouldSerializeSensors() { return IsIsx; }

        [XmlArray("Sensors")]
        [XmlArrayItem("Sensor")]
        public List<CyElectrode> Electrodes
        {
            // For dual widgets this returns a new combined list on each call, so adding to or
            // removing from it leaves the widget unchanged; for non-dual widgets it returns the
            // live m_electrodes list.
            get
            {
                if (IsDual)
                {
                    List<CyElectrode> dest = new List<CyElectrode>();
                    dest.AddRange(m_columns);
                    dest.AddRange(m_rows);
                    return dest;
                }
                return m_electrodes;
            }
        }

        [XmlArray("Columns")]
        [XmlArrayItem("Sensor")]
        public List<CyElectrode> Columns  { get { return m_columns; } }

        [XmlArray("Rows")]
        [XmlArrayItem("Sensor")]
        public List<CyElectrode> Rows { get { return m_rows; } }

        [XmlIgnore]
        public int ElectrodeCount
        {
            // The getter sums columns and rows for dual widgets. The setter uses the None kind, so
            // on a dual widget it throws ArgumentException; set ColumnCount and RowCount there
            // instead.
            get
            {
                return IsDual ? m_columns.Count + m_rows.Count : m_electrodes.Count;
            }
            set { UpdateElectrodeCount(CyEElectrodeKind.None, value); }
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

        [XmlIgnore]
        public int SensorCount
        {
            // Counts sensors rather than electrodes. For a dual widget with 5 columns and 4 rows:
            // CSD gives 5 + 4 = 9, ISX pairs each column with a row and gives 5, and CSX gives one
            // sensor per crossing, 5 × 4 = 20.
            get
            {
                if (IsDual)
                {
                    switch (Mode)
                    {
                        case CyESensingMode.CSD:    return m_columns.Count + m_rows.Count;
                        case CyESensingMode.ISX:    return m_columns.Count;
                        case CyESensingMode.CSX:    return m_columns.Count * m_rows.Count;
                        default: throw new InvalidOperationException("SensorCount mode");
                    }
                }
                else
                {
                    return m_electrodes.Count;
                }
            }
        }

        public int FirstPinIndex
        {
            // For a dual widget the first electrode in Electrodes is the first column, so its pin
            // is the one returned.
            get
            {
                if (ElectrodeCount >= 1)
                {
                    return Electrodes[0].FirstPinIndex;
                }
                throw new InvalidOperationException("Widget should have at least one electrode");
            }
        }

        public bool IsGeneric { get { return Type == CyEWidgetType.None; } }
        public bool IsButton { get { return Type == CyEWidgetType.Button; } }
        public bool IsLinearSlider { get { return Type == CyEWidgetType.LinearSlider; } }
        public bool IsRadialSlider { get { return Type == CyEWidgetType.RadialSlider; } }
        public bool IsMatrixButtons { get { return Type == CyEWidgetType.MatrixButtons; } }
        public bool IsTouchpad { get { return Type == CyEWidgetType.Touchpad; } }
        public bool IsProximity { get { return Type == CyEWidgetType.Proximity; } }
        public bool IsEncoderDial { get { return Type == CyEWidgetType.EncoderDial; } }

        /// <summary>Widget is a slider</summary>
        public bool IsSlider { get { return (Type == CyEWidgetType.LinearSlider || Type == CyEWidgetType.RadialSlider); } }

        /// <summary>Widget gives a centroid value</summary>
        public bool IsCentroid { get { return Type == CyEWidgetType.LinearSlider || Type == CyEWidgetType.RadialSlider || Type == CyEWidgetType.Touchpad; } }

        /// <summary>Widget uses the CSD sensing method</summary>
        public bool IsCsd { get { return Mode == CyESensingMode.CSD; } }

        /// <summary>Widget uses the CSX sensing method</summary>
        public bool IsCsx { get { return Mode == CyESensingMode.CSX; } }

        /// <summary>Widget uses the CSX sensing method to implement a button</summary>
        public bool IsCsxButton { get { return Type == CyEWidgetType.Button && Mode == CyESensingMode.CSX; } }

        /// <summary>Widget uses the ISX sensing method</summary>
        public bool IsIsx { get { return Mode == CyESensingMode.ISX; } }

        /// <summary>Widget uses the ISX sensing method to implement a button</summary>
        public bool IsIsxButton { get { return Type == CyEWidgetType.Button && Mode == CyESensingMode.ISX; }  }

        /// <summary>Widget uses the CSD sensing method to implement matrix buttons</summary>
        public bool IsCsdMatrixButtons { get { return Type == CyEWidgetType.MatrixButtons && Mode == CyESensingMode.CSD; } }

        /// <summary>Widget uses the CSX sensing method to implement matrix buttons</summary>
        public bool IsCsxMatrixButtons { get { return Type == CyEWidgetType.MatrixButtons && Mode == CyESensingMode.CSX; } }

        public bool IsCsdTouchpad { get { return Type == CyEWidgetType.Touchpad && Mode == CyESensingMode.CSD; } }

        public bool IsCsxTouchpad { get { return Type == CyEWidgetType.Touchpad && Mode == CyESensingMode.CSX; } }

        /// <summary>Widget is two-dimensional (e.g. Matrix Buttons or Touchpad)</summary>
        public bool Is2D { get { return Type == CyEWidgetType.MatrixButtons || Type == CyEWidgetType.Touchpad; } }

        /// <summary>Widget has two classes of electrodes
        /// (e.g. Matrix Buttons, Touchpad, CSX button or ISX widget)</summary>
        public bool IsDual { get { return Is2D || IsCsxButton || IsIsx; } }

        /// <summary>
        /// Diplexing counts only when the properties report it as available and it is also switched
        /// on.
        /// </summary>
        public bool IsDiplexed { get { return Properties.HasDiplexing && Properties.Diplexing; } }

        public bool IsMultiphaseCsxTx { get { return false; } }

        public bool SupportsGangedSensors
        {
            get { return Mode != CyESensingMode.ISX; }
        }

        public bool HasGangedSensors
        {
            // True when at least one electrode spans more than one pin.
            get { return Electrodes.Find(eltd => eltd.Properties.PinCount > 1) != null;  }
        }

        public bool HasAnyPositionFilter
        {
            get
            {
                // True when at least one position filter is both available for this widget and
                // enabled.
                return (Properties.HasIirFilter && Properties.IirFilter ||
                    Properties.HasMedianFilter && Properties.MedianFilter ||
                    Properties.HasAverageFilter && Properties.AverageFilter ||
                    Properties.HasJitterFilter && Properties.JitterFilter ||
                    Properties.HasAIIrFilter && Properties.AIirFilter);
            }
        }

        /// <summary>
        /// Returns the live list for the kind, so changes made by the caller alter the widget
        /// directly.
        /// </summary>
        public List<CyElectrode> GetElectrodes(CyEElectrodeKind kind)
        {
            switch (kind)
            {
                case CyEElectrodeKind.None:     return m_electrodes;
                case CyEElectrodeKind.Row:      return m_rows;
                case CyEElectrodeKind.Column:   return m_columns;
                default: throw new ArgumentException("kind");
            }
        }

        /// <summary>
        /// Keeps CSD-mode sensors whose electrode has the requested kind. This relies on every
        /// sensor that reports CSD mode being a CyCsdSensor, because the as cast is used without a
        /// check.
        /// </summary>
        public List<CySensor> GetCsdSensors(CyEElectrodeKind kind)
        {
            List<CySensor> list = new List<CySensor>();
            foreach (CySensor sensor in m_sensors)
            {
                if (sensor.Mode ==  CyESensingMode.CSD)
                {
                    CyCsdSensor csd = sensor as CyCsdSensor;
                    if (csd.Electrode.Kind == kind)
                    {
                        list.Add(csd);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Builds throwaway sensors whose electrodes are never added to the widget's lists, named
        /// by position: 3 columns give Rx0, Rx1 and Rx2, and rows take the Tx prefix. The None kind
        /// leaves count at 0 and returns an empty list.
        /// </summary>
        public List<CySensor> GetCsxDummySensors(CyEElectrodeKind kind)
        {
            List<CySensor> list = new List<CySensor>();
            int count = 0;
            string prefix = string.Empty;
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
            for (int i = 0; i < count; i++)
            {
                CySensor sensor = new CyCsdSensor(new CyElectrode(kind, this) { ShortName = prefix + i });
                list.Add(sensor);
            }
            return list;
        }

        /// <summary>
        /// Builds the same Rx/Tx-named throwaway CSD sensors as GetCsxDummySensors, based on the
        /// current column and row counts.
        /// </summary>
        public List<CySensor> GetIsxDummySensors(CyEElectrodeKind kind)
        {
            List<CySensor> list = new List<CySensor>();
            int count = 0;
            string prefix = string.Empty;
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
            for (int i = 0; i < count; i++)
            {
                CySensor sensor = new CyCsdSensor(new CyElectrode(kind, this) { ShortName = prefix + i });
                list.Add(sensor);
            }
            return list;
        }

        private void AddNewElectrode(CyEElectrodeKind kind)
        {
            CyElectrode electrode = new CyElectrode(kind, this);
            AddElectrode(electrode);
        }

        /// <summary>
        /// The electrode is named after the list index it takes, so the first electrode appended to
        /// an empty list gets index 0.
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
                case CyEElectrodeKind.None:     return m_electrodes;
                case CyEElectrodeKind.Column:   return m_columns;
                case CyEElectrodeKind.Row:      return m_rows;
                default: throw new ArgumentException("kind");
            }
        }

        /// <summary>
        /// Non-dual widgets always use the None range. For CSX matrix buttons, columns × rows is
        /// capped at 32: with 4 rows the column maximum becomes 32 / 4 = 8 if the table allows
        /// more, and the default and minimum are kept. The other count must already be set because
        /// it is used as a divisor.
        /// </summary>
        public CyRange GetElectrodeRange(CyEElectrodeKind kind)
        {
            if (!IsDual)
            {
                kind = CyEElectrodeKind.None;
            }
            CyRange range = CyConst.R_ELTD_COUNT(Type, Mode, kind);
            if (IsCsx && IsMatrixButtons)
            {
                int maxDriverCount = 32;
                switch (kind)
                {
                    case CyEElectrodeKind.Column:
                        int newRange = maxDriverCount / RowCount;
                        if (range.Max > newRange)
                        {
                            return new CyRange(range.Default, range.Min, newRange);
                        }
                        break;
                    case CyEElectrodeKind.Row:
                        newRange = maxDriverCount / ColumnCount;
                        if (range.Max > newRange)
                        {
                            return new CyRange(range.Default, range.Min, newRange);
                        }
                        break;
                }
            }
            return range;
        }

        /// <summary>
        /// The None kind is valid only for non-dual widgets, and Row or Column only for dual ones.
        /// </summary>
        private bool CheckValidElectrodeKind(CyEElectrodeKind kind)
        {
            switch (kind)
            {
                case CyEElectrodeKind.None:     return !IsDual;
                case CyEElectrodeKind.Column:
                case CyEElectrodeKind.Row:      return IsDual;
                default: throw new ArgumentException("kind");
            }
        }

        /// <summary>
        /// An out-of-range count is adjusted in place by MakeValidValue before false is returned.
        /// This lets ChangeMode apply the corrected value, while UpdateElectrodeCount treats false
        /// as an error.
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
        /// Existing electrodes keep their identity and names. Growing appends new named electrodes,
        /// and shrinking trims from the end: going from 5 to 3 calls RemoveRange(3, 2), which drops
        /// the electrodes at indices 3 and 4.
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
            int currCount = GetElectrodes(kind).Count;
            if (count > currCount)
            {
                for (int i = currCount; i < count; i++)
                {
                    AddNewElectrode(kind);
                }
            }
            else if (count < currCount)
            {
                GetElectrodes(kind).RemoveRange(count, currCount - count);
            }
        }
        
        /// <summary>
        /// Only Button, Proximity and EncoderDial widgets rebuild their electrode lists here. The
        /// other types keep their electrodes, are only renamed, and for CSX matrix buttons may have
        /// their row count adjusted.
        /// </summary>
        public void ChangeMode(CyESensingMode newMode)
        {
            CyESensingMode oldMode = Mode;
            if (oldMode == newMode)
            {
                return;
            }
            Mode = newMode;
            // Type is unchanged by the mode switch, so these checks give the same answer after
            // Mode is updated.
            if (IsButton || IsProximity)
            {
                // Convert from CSD to CSX using only rx electrodes.
                // Convert from CSX to CSD using steal both electrode sets (Tx is lost).
                List<CyElectrode> oldElectrodes = (oldMode == CyESensingMode.CSD)
                    ? new List<CyElectrode>(m_electrodes) : new List<CyElectrode>(m_columns);
                // The old electrode set is copied before the lists are cleared. The electrodes
                // move to Column when the new mode is CSX or ISX and to None when it is CSD, and
                // the limit comes from the range that applies to the new mode.
                CyEElectrodeKind kind;
                int maxCount;
                bool ourFlag = (newMode == CyESensingMode.CSX || newMode == CyESensingMode.ISX);
                if (ourFlag)
                {
                    kind = CyEElectrodeKind.Column;
                    maxCount = GetElectrodeRange(kind).Max;
                }
                else
                {
                    kind = CyEElectrodeKind.None;
                    maxCount = GetElectrodeRange(kind).Max;
                }
                m_electrodes.Clear(); m_rows.Clear(); m_columns.Clear();
                if (ourFlag)
                {
                    // The single row added here is the Tx side that pairs with the moved
                    // electrodes, which become the columns.
                    AddNewElectrode(CyEElectrodeKind.Row); // add a dummy electrode to the rows
                }
                foreach (CyElectrode electrode in oldElectrodes)
                {
                    // Electrodes beyond the new maximum are dropped. For example, 6 CSD electrodes
                    // moved into a range whose maximum is 4 keep only the first four, renamed 0 to
                    // 3 by AddElectrode.
                    if ((ourFlag ? ColumnCount : ElectrodeCount) >= maxCount)
                    {
                        break;
                    }
                    electrode.Kind = kind;
                    AddElectrode(electrode);
                }
                if (newMode == CyESensingMode.ISX)
                {
                    m_sensors = new List<CySensor>();
                    // The sensor list is replaced by one ISX sensor that pairs the first column
                    // with the dummy row, so at least one old electrode must have been carried
                    // over.
                    m_sensors.Add(new CyIsxSensor(m_columns[0], m_rows[0]));
                    Properties.FixupIsxTxClockFreq();
                }
                else if (newMode == CyESensingMode.CSX)
                {
                    Properties.FixupCsxTxClockFreq();
                }
            }
            else if (IsEncoderDial)
            {
                // Only a change away from CSD is converted; from any other old mode just the Mode
                // value changes.
                if (oldMode == CyESensingMode.CSD)
                {
                    // Convert from CSD to ISX using given number of columns.
                    List<CyElectrode> oldElectrodes = new List<CyElectrode>(m_electrodes);
                    m_electrodes.Clear(); m_rows.Clear(); m_columns.Clear();
                    // The dummy rows are added before the old electrodes are moved into the
                    // columns, up to the column maximum.
                    for (int i = 0; i < CyConst.R_ISX_ENC_RX_COUNT.Default; i++)
                    {
                        AddNewElectrode(CyEElectrodeKind.Row); // add dummy electrodes to the rows
                    }
                    int maxCount = GetElectrodeRange(CyEElectrodeKind.Column).Max;
                    foreach (CyElectrode electrode in oldElectrodes)
                    {
                        if (ColumnCount >= maxCount)
                        {
                            break;
                        }
                        electrode.Kind = CyEElectrodeKind.Column;
                        AddElectrode(electrode);
                    }
                    Properties.FixupIsxTxClockFreq();
                }
            }
            else
            {
                if (IsMatrixButtons && newMode == CyESensingMode.CSX)
                {
                    // The current column count is tested against the CSX row range, which depends
                    // on ColumnCount through the 32-sensor cap. RowCount is set to the adjusted
                    // value only when that test fails; otherwise the rows stay as they are.
                    int rowCount = ColumnCount;
                    if (!CheckValidElectrodeCount(CyEElectrodeKind.Row, ref rowCount))
                    {
                        this.RowCount = rowCount;
                    }
                }
                // Renumbers every electrode from 0 within its kind, in Electrodes order.
                UpdateElectrodeNames();
            }
        }

        private void UpdateElectrodeNames()
        {
            // Every enum value is entered with 0 first, so the lookup below never misses for any
            // electrode kind.
            Dictionary<CyEElectrodeKind, int> nameCounters = new Dictionary<CyEElectrodeKind, int>();
            foreach (CyEElectrodeKind kind in Enum.GetValues(typeof(CyEElectrodeKind)))
            {
                nameCounters.Add(kind, 0);
            }
            foreach (CyElectrode electrode in Electrodes)
            {
                Dictionary<CyEElectrodeKind, int> dict = nameCounters;
                CyEElectrodeKind key = electrode.Kind;
                int counter = dict[key]; dict[key] = counter + 1;
                electrode.AssignName(counter);
            }
        }

        /// <summary>
        /// Accepts 1 to 16 characters. The first must be an ASCII letter or an underscore, and the
        /// rest may also be digits, because the c &gt; 'z' test rejects letters above 'z'. For
        /// example, "1ab" returns the first-letter error and "a-b" returns the invalid-character
        /// error.
        /// </summary>
        public static CyCustErr ValidateName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return new CyCustErr(Resources.WidgetNameEmpty);
            }
            if (name.Length > 16)
            {
                return new CyCustErr(string.Format(Resources.WidgetNameLengthFmt, 16));
            }
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (!char.IsLetter(c) || c > 'z')
                {
                    if (c != '_')
                    {
                        if (i == 0)
                        {
                            return new CyCustErr(Resources.WidgetNameFirstLetter);
                        }
                        if (!char.IsDigit(c))
                        {
                            return new CyCustErr(Resources.WidgetNameInvalidChar);
                        }
                    }
                }
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// Widget types without a case, such as None, get an empty sequence.
        /// </summary>
        public static IEnumerable<CyESensingMode> GetSupportedSensingModes(CyEWidgetType widgetType)
        {
            switch (widgetType)
            {
                case CyEWidgetType.Button:
                    return new CyESensingMode[] { CyESensingMode.CSD, CyESensingMode.CSX, CyESensingMode.ISX };
                case CyEWidgetType.MatrixButtons:
                case CyEWidgetType.Touchpad:
                    return new CyESensingMode[] { CyESensingMode.CSD, CyESensingMode.CSX };
                case CyEWidgetType.LinearSlider:
                case CyEWidgetType.RadialSlider:
                    return new CyESensingMode[] { CyESensingMode.CSD };
                case CyEWidgetType.Proximity:
                    return new CyESensingMode[] { CyESensingMode.CSD, CyESensingMode.ISX };
                case CyEWidgetType.EncoderDial:
                    return new CyESensingMode[] { CyESensingMode.ISX };
                default:
                    return new CyESensingMode[] { };
            }
        }

        /// <summary>
        /// CSD and CSX modes rebuild the sensor list from scratch. ISX keeps an existing list, such
        /// as one loaded from XML, and builds one only when the list is empty, pairing column i
        /// with row i, so there must be at least as many rows as columns.
        /// </summary>
        public void InitializeSensors()
        {
            if (m_sensors == null)
            {
                m_sensors = new List<CySensor>();
            }
            if (Mode != CyESensingMode.ISX)
            {
                m_sensors.Clear();
            }
            switch (Mode)
            {
                case CyESensingMode.CSD:
                    foreach (CyElectrode eltd in Electrodes)
                    {
                        CySensor sensor = new CyCsdSensor(eltd);
                        m_sensors.Add(sensor);
                    }
                    break;
                case CyESensingMode.CSX:
                    foreach (CyElectrode clmn in m_columns)
                    {
                        foreach (CyElectrode row in m_rows)
                        {
                            // Sensors are ordered column by column: with 2 columns and 3 rows the
                            // order is C0R0, C0R1, C0R2, C1R0, C1R1, C1R2.
                            CySensor sensor = new CyCsxSensor(clmn, row);
                            m_sensors.Add(sensor);
                        }
                    }
                    break;
                case CyESensingMode.ISX:
                    if (m_sensors.Count == 0)
                    {
                        for (int i = 0; i < m_columns.Count; i++)
                        {
                            CySensor sensor = new CyIsxSensor(m_columns[i], m_rows[i]);
                            m_sensors.Add(sensor);
                        }
                    }
                    break;
                default: throw new ArgumentException("InitializeSensors mode");
            }
        }

        public int FindSensorIndexByName(string sensorName)
        {
            // The match ignores case, and List.FindIndex returns -1 when no sensor has that name.
            return m_sensors.FindIndex(sensor => string.Equals(sensor.Name, sensorName,
                StringComparison.OrdinalIgnoreCase));
        }

        public bool MergeDisplayProperties(CyWidget fromWidget)
        {
            // ScaleFactor is compared with a 1E-5 tolerance because it is a float. If anything
            // differs, all five settings are copied and true tells the caller that something
            // changed.
            if (Angle != fromWidget.Angle ||
                FlippedX != fromWidget.FlippedX ||
                FlippedY != fromWidget.FlippedY ||
                FlippedXY != fromWidget.FlippedXY ||
                Math.Abs(ScaleFactor - fromWidget.ScaleFactor) > 1E-5)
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
            foreach (CyGestureProperties prop in Gestures.Properties)
            {
                prop.LoadResources(res);
            }
        }

        /// <summary>
        /// The XML does not hold the electrode kind or the owning widget, so both are restored here
        /// from the list the electrode was loaded into.
        /// </summary>
        private void ExecuteElectrodePostDeserialization(IEnumerable<CyElectrode> electrodes, CyEElectrodeKind kind)
        {
            foreach (CyElectrode electrode in electrodes)
            {
                electrode.Kind = kind;
                electrode.Widget = this;
                electrode.ExecutePostDeserialization();
            }
        }

        /// <summary>
        /// Reattaches Properties, Gestures, the electrodes and the sensors to this widget. A
        /// PositionFilter value other than None is then turned into the matching boolean flag and
        /// reset to None, so from then on only the flags record the choice.
        /// </summary>
        public void ExecutePostDeserialization()
        {
            Properties.Widget = this;
            Gestures.Widget = this;

            ExecuteElectrodePostDeserialization(m_electrodes, CyEElectrodeKind.None);
            ExecuteElectrodePostDeserialization(m_rows, CyEElectrodeKind.Row);
            ExecuteElectrodePostDeserialization(m_columns, CyEElectrodeKind.Column);

            foreach (CySensor sensor in m_sensors)
            {
                sensor.Widget = this;
                sensor.Properties.Sensor = sensor;
            }

            if (Properties.HasPositionFilter && Properties.PositionFilter != CyEPositionFilter.None)
            {
                switch (Properties.PositionFilter)
                {
                    case CyEPositionFilter.MedianFilter: Properties.MedianFilter = true; break;
                    case CyEPositionFilter.AverageFilter: Properties.AverageFilter = true; break;
                    case CyEPositionFilter.IirFilter: Properties.IirFilter = true; break;
                    case CyEPositionFilter.JitterFilter: Properties.JitterFilter = true; break;
                }
                Properties.PositionFilter = CyEPositionFilter.None;
            }
        }
    }
}
