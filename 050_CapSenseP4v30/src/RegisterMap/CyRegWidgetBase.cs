/*
 * Base for register groups that belong to one widget. It records the widget and derives the
 * upper-case macro name and the lower-case field name from it. It also builds C macro expressions
 * for the widget's sensor, electrode, column and row counts from its 2D, CSX/CSD, dual and
 * CSX-button flags. For 2D widgets, columns map to NUM_COLS or NUM_RX and rows map to NUM_ROWS or
 * NUM_TX, depending on the sensing mode.
 */
using System;

namespace CapSense_P4_v3_0.RegisterMap
{
    public abstract class CyRegWidgetBase : CyRegGroup
    {
        protected CyRegWidgetBase(CyParameters parameters, CyWidget widget)
            : base(parameters)
        {
            Widget = widget;

            // Used by GetNumColsMacro and GetNumRowsMacro, and as the default register name prefix
            // that derived classes such as CyRegCsxTouch extend.
            Macro = Widget.Name.ToUpperInvariant();
            FieldName = Widget.Name.ToLowerInvariant();

            m_regNamePrefix = Macro;
            m_regGenericNamePrefix = "WD";
        }

        public CyWidget Widget
        {
            get;
            private set;
        }

        #region NumSensors 

        /// <summary>
        /// For a 2D CSX widget "tp" in instance "CapSense", this gives "(CapSense_TP_NUM_RX) *
        /// (CapSense_TP_NUM_TX)", since each Rx/Tx crossing is a sensor. A 2D CSD widget sums
        /// columns and rows instead. Other widgets return the single NUM_SENSORS macro.
        /// </summary>
        public string GetNumSensorsMacro()
        {
            if (Widget.Is2D)
            {
                string numCols = GetNumColsMacro();
                string numRows = GetNumRowsMacro();
                if (Widget.IsCsx)
                {
                    return string.Format("({0}) * ({1})", numCols, numRows);
                }
                else
                {
                    return string.Format("{0} + {1}", numCols, numRows);
                }
            }
            else
            {
                string numSensors = GetNumColsMacro();
                return numSensors;
            }
        }

        #endregion

        #region NumElectrodes 

        /// <summary>
        /// A dual widget sums the column and row macros. Any other widget uses the column macro
        /// alone. For a dual widget that is not 2D, this gives "…_NUM_SENSORS + 1u" for a CSX
        /// button and "…_NUM_SENSORS + 0u" otherwise.
        /// </summary>
        public string GetNumElectrodesMacro()
        {
            if (Widget.IsDual)
            {
                string numCols = GetNumColsMacro();
                string numRows = GetNumRowsMacro();
                return string.Format("{0} + {1}", numCols, numRows);
            }
            else
            {
                string numElecs = GetNumColsMacro();
                return numElecs;
            }
        }

        #endregion

        #region NumCols / ColumnCount

        /// <summary>
        /// The numeric counterpart of the column macro: ColumnCount for dual widgets, and otherwise
        /// the full electrode count.
        /// </summary>
        protected int GetNumColsValue()
        {
            if (Widget.IsDual)
            {
                return Widget.ColumnCount;
            }
            else
            {
                return Widget.ElectrodeCount;
            }
        }

        /// <summary>
        /// A 2D widget in a mode other than CSD or CSX throws ArgumentException. Non-2D widgets
        /// always use NUM_SENSORS.
        /// </summary>
        private string GetNumColsSuffix()
        {
            if (Widget.Is2D)
            {
                switch (Widget.Mode)
                {
                    case CyESensingMode.CSD:
                        return "NUM_COLS";
                    case CyESensingMode.CSX:
                        return "NUM_RX";
                    default:
                        throw new ArgumentException("mode");
                }
            }
            else
            {
                return "NUM_SENSORS";
            }
        }

        public string GetNumColsMacro()
        {
            return string.Format("{0}_{1}_{2}", m_instanceName, Macro, GetNumColsSuffix());
        }

        #endregion

        #region NumRows / RowCount

        protected bool HasNumRowsMacro
        {
            get
            {
                return Widget.Is2D;
            }
        }

        protected int GetNumRowsValue()
        {
            return Widget.RowCount;
        }

        /// <summary>
        /// Throws for non-2D widgets. GetNumRowsMacro calls it only when HasNumRowsMacro is true,
        /// which is the same Is2D test.
        /// </summary>
        protected string GetNumRowsSuffix()
        {
            if (Widget.Is2D)
            {
                switch (Widget.Mode)
                {
                    case CyESensingMode.CSD:
                        return "NUM_ROWS";
                    case CyESensingMode.CSX:
                        return "NUM_TX";
                    default:
                        throw new ArgumentException("mode");
                }
            }
            else
            {
                throw new ArgumentException("widget");
            }
        }

        /// <summary>
        /// 2D widgets get a real row macro, such as "CapSense_TP_NUM_TX". Otherwise a CSX button
        /// counts as one row ("1u"), and any other widget as none ("0u").
        /// </summary>
        public string GetNumRowsMacro()
        {
            if (HasNumRowsMacro)
            {
                return string.Format("{0}_{1}_{2}", m_instanceName, Macro, GetNumRowsSuffix());
            }
            else if (Widget.IsCsxButton)
            {
                return "1u";
            }
            else
            {
                return "0u";
            }
        }

        #endregion
    }
}
