using System;
using System.Collections.Generic;
using System.ComponentModel;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// The instance as the host hands it in: reads its committed parameters as typed values and,
    /// when the host gives an editable instance, writes parameter expressions.
    /// </summary>
    public class CyCSInstParameters
    {
        private readonly ICyInstQuery_v1 m_instQuery;
        private readonly ICyInstEdit_v1 m_instEdit;

        public CyCSInstParameters(ICyInstQuery_v1 instQuery)
        {
            m_instQuery = instQuery;
            m_instEdit = instQuery as ICyInstEdit_v1;
        }

        public IEnumerable<string> GetParamNames()
        {
            return m_instQuery.GetParamNames();
        }

        public CyCompDevParam GetCommittedParam(string paramName)
        {
            return m_instQuery.GetCommittedParam(paramName);
        }

        /// <summary>
        /// The parameter's value as T. An enum reads from its value object, its name or its number;
        /// other types convert from the value object or the value text. An absent parameter or a
        /// value that does not convert gives default(T).
        /// </summary>
        public T GetValueFromInstQuery<T>(string paramName)
        {
            CyCompDevParam prm = m_instQuery.ContainsParam(paramName) ? m_instQuery.GetCommittedParam(paramName) : null;
            if (prm == null)
                return default(T);
            T value;
            if (prm.TryGetValueAs<T>(out value).IsOK)
                return value;
            try
            {
                Type type = typeof(T);
                string text = prm.Value ?? prm.Expr;
                if (type.IsEnum)
                {
                    object raw = prm.GetValueAs<object>();
                    if (raw != null && !(raw is string))
                        return (T)Enum.ToObject(type, Convert.ToInt64(raw));
                    return (T)Enum.Parse(type, text, true);
                }
                object source = prm.GetValueAs<object>();
                if (source == null || source is string)
                    source = text;
                return (T)Convert.ChangeType(source, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>False when the host handed in a query only, or refuses the expression.</summary>
        public bool SetParamExpr(string paramName, string expr)
        {
            return m_instEdit != null && m_instEdit.SetParamExpr(paramName, expr);
        }

        public bool CommitParamExprs()
        {
            return m_instEdit != null && m_instEdit.CommitParamExprs();
        }
    }

    /// <summary>
    /// The component's configuration: the settings, the widgets with their terminals and scan
    /// slots, and the instance they are read from and written to.
    /// </summary>
    public class CyCSParameters
    {
        public CyCSSettings m_settings;
        public CyWidgetsList m_widgets;
        /// <summary>The API generator of the last API customization, null before one.</summary>
        public CyAPIGenerator m_generator;

        private CyCSInstParameters m_edit;
        private bool m_globalEditMode;

        /// <summary>Raised when every page must show the parameters again.</summary>
        public event EventHandler UpdateAllEvent;

        public CyCSParameters()
        {
            m_settings = new CyCSSettings(this);
            m_settings.Parameters = this;
            m_widgets = new CyWidgetsList();
        }

        public CyCSParameters(ICyInstQuery_v1 instQuery, ICyTerminalQuery_v1 termQuery)
            : this()
        {
            m_edit = new CyCSInstParameters(instQuery);
            m_settings.m_termQuery = termQuery;
            m_settings.m_deviceQuery = instQuery.DeviceQuery;
            m_settings.m_designQuery = instQuery.DesignQuery;
            m_settings.GetParams(m_edit, null);
            m_widgets = CyWidgetsList.Load(m_edit.GetValueFromInstQuery<string>(CyCsConst.P_WIDGETS_DATA));
        }

        public CyCSInstParameters Edit { get { return m_edit; } }

        /// <summary>Parameter values are written to the instance only while this is true.</summary>
        public bool GlobalEditMode
        {
            get { return m_globalEditMode; }
            set { m_globalEditMode = value; }
        }

        /// <summary>True when the configuration holds a trackpad with gestures.</summary>
        public bool IsTrackpadAvailable
        {
            get { return m_widgets.GetTrackpadsGesture().Count > 0; }
        }

        public void UpdateAll()
        {
            if (UpdateAllEvent != null)
                UpdateAllEvent(this, EventArgs.Empty);
        }

        /// <summary>The component's name, the caption of its message boxes.</summary>
        public static string GetNamespace()
        {
            return typeof(CyCSParameters).Namespace;
        }
    }
}
