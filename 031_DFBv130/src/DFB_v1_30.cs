/*
 * Wraps a component instance's parameter store in typed properties and supplies shared messaging
 * and list-display helpers for the customizer. Property getters read parameters through the
 * instance-query object and convert them, reading enums as integers. Setters write back only while
 * m_globalEditMode is on and the query object also supports editing, committing after each
 * accepted expression. Static Print, PrintLine and AddError calls are forwarded to the MsgPrinted
 * and ErrorAdded events, so output appears only once a handler subscribes. CySortableBindingList
 * adds in-place sorting to a BindingList and builds DataGridView columns from a type's public
 * properties by reflection.
 */
namespace DFB_v1_30
{
    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// Holds no parameter values itself: every property read and write goes to m_edit, so two
    /// instances built on the same query object work on the same data.
    /// </summary>
    public class CyParameters
    {
        /// <summary>
        /// Gate for every setter: while false, assignments to the properties are ignored even when
        /// m_edit can edit.
        /// </summary>
        public bool m_globalEditMode;
        /// <summary>
        /// Source for all getters; setters additionally require it to implement ICyInstEdit_v1.
        /// </summary>
        public NorleNo.Extensions.Gde.ICyInstQuery_v1 m_edit;
        public const string OPTIMIZE_ASSEMBLY_PARAM = "OptimizeAssembly";
        private const string ASSEMBLY_CODE_PARAM = "AssemblyCodeString";
        private const string CUSTOMIZER_LAYOUT_PARAM = "CustomizerLayout";
        private const string ASSEMBLER_WARNINGS_PARAM = "AssemblerWarnings";
        private const string BUS1_DATA_PARAM = "Bus1_data";
        private const string BUS2_DATA_PARAM = "Bus2_data";
        public const string INITIAL_INTERRUPT_MODE_PARAM = "InitialInterruptMode";
        public const string INITIAL_DMA_MODE_PARAM = "InitialDMAMode";
        private const string SHOW_IN1_PARAM = "ShowIn1";
        private const string SHOW_IN2_PARAM = "ShowIn2";
        private const string SHOW_OUT1_PARAM = "ShowOut1";
        private const string SHOW_OUT2_PARAM = "ShowOut2";
        private const string SHOW_DMA1_PARAM = "ShowDMA1";
        private const string SHOW_DMA2_PARAM = "ShowDMA2";
        private const string INITIAL_OUTPUT1_SOURCE_PARAM = "InitialOutput1Source";
        private const string INITIAL_OUTPUT2_SOURCE_PARAM = "InitialOutput2Source";
        public static Color COLOR_ERROR = Color.Red;
        public static Color COLOR_SUCCESS = Color.Green;
        public static Color COLOR_BASE = Color.Black;
        public static Color COLOR_WARNING = Color.Blue;
        public static Color COLOR_INFO = Color.Green;
        public static Color COLOR_LOG_HEADER = Color.DarkViolet;
        /// <summary>
        /// Consecutive shift amounts 0 to 4, so shifting 1 by each gives the distinct bits 1, 2, 4,
        /// 8 and 16.
        /// </summary>
        public const int REGA_SHIFT = 0;
        public const int REGB_SHIFT = 1;
        public const int SEM0_SHIFT = 2;
        public const int SEM1_SHIFT = 3;
        public const int SEM2_SHIFT = 4;
        /// <summary>
        /// Codes 0 to 3, which all fit within the two bits of DMA_REQ_MASK.
        /// </summary>
        public const int DMA_HOLDING_REG = 1;
        public const int DMA_SEMAPHORE_0 = 2;
        public const int DMA_SEMAPHORE_1 = 3;
        public const int DMA_NONE = 0;
        /// <summary>
        /// The mask 3 covers two bits, so shifts 0 and 2 place two request codes side by side
        /// without overlap; request 1 = DMA_HOLDING_REG and request 2 = DMA_SEMAPHORE_1 would
        /// combine as 1 | (3 &lt;&lt; 2) = 13.
        /// </summary>
        public const int DMA_REQ_2_SHIFT = 2;
        public const int DMA_REQ_1_SHIFT = 0;
        public const int DMA_REQ_MASK = 3;
        /// <summary>
        /// Equals 2 to the 24th, 16,777,216, which is one more than the largest value 24 bits can
        /// hold.
        /// </summary>
        public const uint MAX_24BITS_VALUE = 0x1000000;
        private const string XML_CURRENT_VERSION = "CYXML_v_1_0";

        /// <summary>
        /// Static, so a subscription is shared across all instances and receives text from any
        /// caller of Print or PrintLine.
        /// </summary>
        public static  event MsgPrintDelegate MsgPrinted;

        public static  event ErrorAddedDelegate ErrorAdded;

        public CyParameters(NorleNo.Extensions.Gde.ICyInstQuery_v1 edit)
        {
            this.m_edit = edit;
        }

        /// <summary>
        /// Returns true and strips the prefix from the caller's string only when it starts with it;
        /// otherwise the string is left unchanged and false is returned. SetXmlVersion adds the
        /// same prefix, so stripping a string it produced gives back the original.
        /// </summary>
        public static bool CheckXmlVersion(ref string xmlStr)
        {
            if (xmlStr.StartsWith("CYXML_v_1_0", StringComparison.CurrentCulture))
            {
                xmlStr = xmlStr.Remove(0, "CYXML_v_1_0".Length);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Note and any value not listed both yield COLOR_BASE; COLOR_SUCCESS and COLOR_INFO are
        /// never returned here.
        /// </summary>
        public static Color GetColor(DFB_v1_30.Asm.CyMessageType t)
        {
            DFB_v1_30.Asm.CyMessageType type = t;
            switch (type)
            {
                case DFB_v1_30.Asm.CyMessageType.Error:
                    return COLOR_ERROR;

                case DFB_v1_30.Asm.CyMessageType.Warning:
                    return COLOR_WARNING;

                case DFB_v1_30.Asm.CyMessageType.Note:
                    return COLOR_BASE;
            }
            return COLOR_BASE;
        }

        /// <summary>
        /// Reads through GetCommittedParam and applies the static conversion below.
        /// </summary>
        private T GetValue<T>(string paramName)
        {
            return GetValue<T>(this.m_edit.GetCommittedParam(paramName));
        }

        /// <summary>
        /// Returns default(T) whenever the read reports an error or returns no error object, so
        /// false, 0, null or the enum's zero value stand both for a stored default and for a failed
        /// read.
        /// </summary>
        public static T GetValue<T>(NorleNo.Extensions.Gde.CyCompDevParam prm)
        {
            T local = default(T);
            NorleNo.Extensions.Common.CyCustErr err;
            // Enum parameters are read as int and converted with Enum.ToObject; a stored 2 yields
            // the enum value 2 even if no member is named for it.
            if (typeof(T).BaseType == typeof(Enum))
            {
                int num;
                err = prm.TryGetValueAs<int>(out num);
                try
                {
                    local = (T) Enum.ToObject(local.GetType(), num);
                }
                catch
                {
                    local = default(T);
                }
            }
            else
            {
                err = prm.TryGetValueAs<T>(out local);
            }
            // Applies to both branches, so a failed int read still returns default even though num
            // was already converted above.
            if ((err != null) && err.IsOK)
            {
                return local;
            }
            return default(T);
        }

        /// <summary>
        /// Picks the base from a lowercase prefix: "0x1F" parses as hex 31, "0b101" as binary 5,
        /// and "42" as decimal 42. Convert.ToUInt32 throws on characters invalid for the chosen
        /// base or on values above uint.MaxValue, so an uppercase "0X1F" takes the decimal path and
        /// throws.
        /// </summary>
        public static uint GetUIntValue(string val)
        {
            int fromBase = 10;
            if (val.StartsWith("0x", StringComparison.CurrentCulture))
            {
                val = val.Remove(0, 2);
                fromBase = 0x10;
            }
            else if (val.StartsWith("0b", StringComparison.CurrentCulture))
            {
                val = val.Remove(0, 2);
                fromBase = 2;
            }
            return Convert.ToUInt32(val, fromBase);
        }

        public static void AddError(string msg, DFB_v1_30.Asm.CyMessageType type)
        {
            AddError(new DFB_v1_30.Asm.CySAErrorMessage { Type = type, Descr = msg });
        }

        /// <summary>
        /// Sets only the line and the description; Type keeps its default value.
        /// </summary>
        public static void AddError(string msg, int line)
        {
            AddError(new DFB_v1_30.Asm.CySAErrorMessage { Line = line, Descr = msg });
        }

        /// <summary>
        /// Raises ErrorAdded only when at least one handler is attached; with none, the error is
        /// dropped.
        /// </summary>
        public static void AddError(DFB_v1_30.Asm.CySAErrorMessage err)
        {
            if ((ErrorAdded != null) && (ErrorAdded.GetInvocationList().Length > 0))
            {
                ErrorAdded(err);
            }
        }

        public static void Print(string msg, params object[] args)
        {
            PrintMsgBase(msg, COLOR_BASE, args);
        }

        public static void Print(string msg, Color color, params object[] args)
        {
            PrintMsgBase(msg, color, args);
        }

        /// <summary>
        /// The newline is appended before formatting, so it becomes part of the format string and
        /// is printed after the formatted text.
        /// </summary>
        public static void PrintLine(string msg, params object[] args)
        {
            PrintMsgBase(msg + Environment.NewLine, COLOR_BASE, args);
        }

        public static void PrintLine(string msg, Color color, params object[] args)
        {
            PrintMsgBase(msg + Environment.NewLine, color, args);
        }

        /// <summary>
        /// Formatting runs only when MsgPrinted has a handler, so without a subscriber the message
        /// and args are discarded unchecked. With a handler, msg must be a valid composite format
        /// for args, with literal braces written as {{ and }}.
        /// </summary>
        private static void PrintMsgBase(string msg, Color color, params object[] args)
        {
            if ((MsgPrinted != null) && (MsgPrinted.GetInvocationList().Length > 0))
            {
                MsgPrinted(string.Format(msg, args), color);
            }
        }

        public static string SetXmlVersion(string xmlStr)
        {
            return ("CYXML_v_1_0" + xmlStr);
        }

        /// <summary>
        /// Writes happen only when edit mode is on and m_edit also implements ICyInstEdit_v1; in
        /// every other case the value is dropped without notice.
        /// </summary>
        private void SetValue<T>(string paramName, T value)
        {
            if ((this.m_globalEditMode && (this.m_edit != null)) && (this.m_edit is NorleNo.Extensions.Gde.ICyInstEdit_v1))
            {
                NorleNo.Extensions.Gde.ICyInstEdit_v1 edit = this.m_edit as NorleNo.Extensions.Gde.ICyInstEdit_v1;
                string str = value.ToString();
                // bool.ToString gives "True" or "False", which is lowered here to "true" or
                // "false" for the expression.
                if (value is bool)
                {
                    str = str.ToLower();
                }
                // Enums are written as their integer value, matching how GetValue reads them back;
                // a member whose underlying value is 2 is stored as "2".
                if (value.GetType().BaseType == typeof(Enum))
                {
                    str = Convert.ToInt32(value).ToString();
                }
                // Commits only when the expression is accepted; if SetParamExpr returns false,
                // nothing is committed for this call.
                if (edit.SetParamExpr(paramName, str.ToString()))
                {
                    edit.CommitParamExprs();
                }
            }
        }

        /// <summary>
        /// Each of these properties uses one parameter name for both get and set; reads fall back
        /// to false, 0 or null through GetValue when the parameter cannot be converted.
        /// </summary>
        public bool ShowIn1
        {
            get
            {
                return this.GetValue<bool>("ShowIn1");
            }
            set
            {
                this.SetValue<bool>("ShowIn1", value);
            }
        }

        public bool ShowIn2
        {
            get
            {
                return this.GetValue<bool>("ShowIn2");
            }
            set
            {
                this.SetValue<bool>("ShowIn2", value);
            }
        }

        public bool ShowOut1
        {
            get
            {
                return this.GetValue<bool>("ShowOut1");
            }
            set
            {
                this.SetValue<bool>("ShowOut1", value);
            }
        }

        public bool ShowOut2
        {
            get
            {
                return this.GetValue<bool>("ShowOut2");
            }
            set
            {
                this.SetValue<bool>("ShowOut2", value);
            }
        }

        public bool ShowDMA1
        {
            get
            {
                return this.GetValue<bool>("ShowDMA1");
            }
            set
            {
                this.SetValue<bool>("ShowDMA1", value);
            }
        }

        public bool ShowDMA2
        {
            get
            {
                return this.GetValue<bool>("ShowDMA2");
            }
            set
            {
                this.SetValue<bool>("ShowDMA2", value);
            }
        }

        /// <summary>
        /// The byte is written through ToString, so 3 becomes the expression "3".
        /// </summary>
        public byte InitialDMAMode
        {
            get
            {
                return this.GetValue<byte>("InitialDMAMode");
            }
            set
            {
                this.SetValue<byte>("InitialDMAMode", value);
            }
        }

        public byte InitialInterruptMode
        {
            get
            {
                return this.GetValue<byte>("InitialInterruptMode");
            }
            set
            {
                this.SetValue<byte>("InitialInterruptMode", value);
            }
        }

        public bool OptimizeAssembly
        {
            get
            {
                return this.GetValue<bool>("OptimizeAssembly");
            }
            set
            {
                this.SetValue<bool>("OptimizeAssembly", value);
            }
        }

        public string Code
        {
            get
            {
                return this.GetValue<string>("AssemblyCodeString");
            }
            set
            {
                this.SetValue<string>("AssemblyCodeString", value);
            }
        }

        public string Bus1_data
        {
            get
            {
                return this.GetValue<string>("Bus1_data");
            }
            set
            {
                this.SetValue<string>("Bus1_data", value);
            }
        }

        public string Bus2_data
        {
            get
            {
                return this.GetValue<string>("Bus2_data");
            }
            set
            {
                this.SetValue<string>("Bus2_data", value);
            }
        }

        public string CustomizerLayout
        {
            get
            {
                return this.GetValue<string>("CustomizerLayout");
            }
            set
            {
                this.SetValue<string>("CustomizerLayout", value);
            }
        }

        /// <summary>
        /// Stored as an integer through the enum paths of GetValue and SetValue, so renumbering the
        /// enum members changes what already stored values mean.
        /// </summary>
        public CyOut1SourceOptions InitialOutput1Source
        {
            get
            {
                return this.GetValue<CyOut1SourceOptions>("InitialOutput1Source");
            }
            set
            {
                this.SetValue<CyOut1SourceOptions>("InitialOutput1Source", value);
            }
        }

        public CyOut2SourceOptions InitialOutput2Source
        {
            get
            {
                return this.GetValue<CyOut2SourceOptions>("InitialOutput2Source");
            }
            set
            {
                this.SetValue<CyOut2SourceOptions>("InitialOutput2Source", value);
            }
        }

        public delegate void CyVoidDelegate();

        public delegate void ErrorAddedDelegate(DFB_v1_30.Asm.CySAErrorMessage err);

        /// <summary>
        /// The first argument receives the already formatted message text, and the second the
        /// colour chosen by the caller.
        /// </summary>
        public delegate void MsgPrintDelegate(string sender, Color color);
    }

    /// <summary>
    /// Sorting reorders the underlying list in place and is reported to listeners as a full reset.
    /// </summary>
    public class CySortableBindingList<T> : BindingList<T>
    {
        private bool m_isSorted;

        /// <summary>
        /// Sorting works only when the items are held in a List&lt;T&gt;, as with the parameterless
        /// constructor; a list wrapping another IList&lt;T&gt; stays unsorted and reports
        /// IsSortedCore as false. The Reset notification is raised either way, so bound grids
        /// refresh.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            List<T> list = base.Items as List<T>;
            if (list != null)
            {
                CyPropertyComparer<T> comparer = new CyPropertyComparer<T>(property, direction);
                list.Sort(comparer);
                this.m_isSorted = true;
            }
            else
            {
                this.m_isSorted = false;
            }
            base.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Only clears the flag; the items keep their sorted order.
        /// </summary>
        protected override void RemoveSortCore()
        {
            this.m_isSorted = false;
        }

        /// <summary>
        /// Returning true lets bound controls offer sorting, which is routed to ApplySortCore.
        /// </summary>
        protected override bool SupportsSortingCore
        {
            get
            {
                return true;
            }
        }

        protected override bool IsSortedCore
        {
            get
            {
                return this.m_isSorted;
            }
        }

        /// <summary>
        /// Builds one column per public property of t, in the order GetProperties returns them,
        /// skipping properties marked Browsable(false). A DisplayNameAttribute supplies the header;
        /// otherwise the property name is used.
        /// </summary>
        public static List<DataGridViewColumn> CreateDataGridColumns(Type t)
        {
            List<DataGridViewColumn> list = new List<DataGridViewColumn>();
            foreach (PropertyInfo info in t.GetProperties())
            {
                bool flag = true;
                string displayName = info.Name;
                foreach (Attribute attribute in info.GetCustomAttributes(true))
                {
                    // Sets the skip flag but keeps scanning the remaining attributes; continue
                    // only moves to the next attribute.
                    if ((attribute is BrowsableAttribute) && !((BrowsableAttribute) attribute).Browsable)
                    {
                        flag = false;
                        continue;
                    }
                    if (attribute is DisplayNameAttribute)
                    {
                        displayName = ((DisplayNameAttribute) attribute).DisplayName;
                    }
                }
                if (flag)
                {
                    DataGridViewColumn item;
                    // Enum properties get a plain text box column, the same as unlisted types,
                    // rather than a combo box.
                    if (info.PropertyType.BaseType == typeof(Enum))
                    {
                        item = new DataGridViewTextBoxColumn();
                    }
                    else if (info.PropertyType == typeof(bool))
                    {
                        item = new DataGridViewCheckBoxColumn();
                    }
                    else if (info.PropertyType == typeof(Image))
                    {
                        // Reached only for properties declared exactly as Image; a property typed
                        // as Bitmap falls through to a text column.
                        item = new DataGridViewImageColumn();
                    }
                    else
                    {
                        item = new DataGridViewTextBoxColumn();
                    }
                    item.DataPropertyName = info.Name;
                    item.Name = info.Name;
                    item.HeaderText = displayName;
                    item.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    // A property whose type is t itself fills the remaining width; all other
                    // columns size to fit their cells.
                    if (info.PropertyType == t)
                    {
                        item.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    }
                    // Automatic lets header clicks sort through the binding list's ApplySortCore
                    // when the grid is bound to a CySortableBindingList.
                    item.SortMode = DataGridViewColumnSortMode.Automatic;
                    list.Add(item);
                }
            }
            return list;
        }
    }
}
