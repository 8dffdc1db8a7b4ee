using System;
using CapSense.RegisterMap.XML;

namespace CapSense.RegisterMap
{
	/// <summary>
	/// Base class to work with CapSense registers.
	/// </summary>
	public abstract class CyRegWidgetBase : CyRegGroup
	{
		/// <summary>
		/// Constructor.
		/// </summary>
        /// <param name="parameters">The reference of parameters.</param>
        /// <param name="widget">The reference of widget.</param>
        protected CyRegWidgetBase(CyParameters parameters, CyWidget widget)
            : base(parameters)
        {
            this.Widget = widget;
            // Macro and FieldName come from the same widget name in two cases, so "Button0" gives
            // macro "BUTTON0" and field name "button0".
            base.Macro = this.Widget.Name.ToUpperInvariant();
            base.FieldName = this.Widget.Name.ToLowerInvariant();

            // Register names built for this widget start with the widget macro, while generic
            // names use the "WD" prefix.
            this.m_regNamePrefix = this.Macro;
            this.m_regGenericNamePrefix = "WD";
        }

		/// <summary>
		/// Gets the current widgt.
		/// </summary>
		public CyWidget Widget
		{
			get;
			private set;
		}

		/// <summary>
		/// This function allow to generate name of number of sensors macro.
		/// </summary>
		/// <returns>Name of number of sensors macro.</returns>
		public string GetNumSensorsMacro()
		{
			//Within widget number of sensors actual only for 2D widgets
			if(Widget.Is2D)
			{
				//Number of elecrodes of widget (sensors)
				string regNumCols = this.GetNumColsMacro();
				string regNumRows = this.GetNumRowsMacro();

				if(Widget.IsCsd)
				{ // for CSD widgets simple summatting
					// A CSD 2D widget has one electrode per column and per row, so the count is a
					// sum: 5 columns and 4 rows give 9 sensors.
					return string.Format("{0} + {1}", regNumCols, regNumRows);
				}
				else
				{ // for CSX widgets multiplication
					// A CSX 2D widget senses every RX/TX crossing, so the count is a product: 4 RX
					// and 3 TX give 12 sensors. Each operand is parenthesized so the product keeps
					// its grouping if a macro expands to an expression.
					return string.Format("({0}) * ({1})", regNumCols, regNumRows);
				}
			}
			else
			{//For 0D and 1D widget number of sensors (electrodes) equals number of columns
				// Widgets that are not 2D use the columns macro alone, which carries the
				// NUM_SENSORS suffix.
				return this.GetNumColsMacro();
			}
		}

		/// <summary>
		/// This function allow to generate name of number of electrodes macro.
		/// </summary>
		/// <returns>Name of number of electrodes macro.</returns>
		public string GetNumElectrodesMacro()
		{
			//Within widget number of sensors actual only for dual widgets
			if(Widget.IsDual)
			{
				//Number of elecrodes of widget (sensors)
				string regNumCols = this.GetNumColsMacro();
				string regNumRows = this.GetNumRowsMacro();

				// for DUAL widgets simple summatting
				return string.Format("{0} + {1}", regNumCols, regNumRows);
			}
			else
			{ //For other widget number of sensors (electrodes) equals number of columns
				// Only dual widgets add rows, so every other widget's electrode count is its
				// columns macro.
				return this.GetNumColsMacro();
			}
		}

        /// <summary>
        /// Gets the number of columns value (number of widget columns).
        /// </summary>
        /// <returns>The number of columns value (number of widget columns).</returns>
        protected int GetNumColsValue()
        {
			// A non-dual widget reports its electrode count as its column count, and only a dual
			// widget uses its own ColumnCount.
			if(!Widget.IsDual)
			{ //Default value for column count
				return Widget.ElectrodeCount;
			}
			else
			{ //Value for column count specified widget
				return Widget.ColumnCount;
			}
        }

		/// <summary>
		/// Gets the number of columns macro suffix.
		/// </summary>
		/// <returns>The number of columns macro suffix.</returns>
		private string GetNumColsSuffix()
		{
			// 2D and ISX widgets are named by mode. An ISX widget whose mode is not ISX_2D reaches
			// the default branch and throws.
			if(this.Widget.Is2D || this.Widget.IsIsx)
			{
			    switch(this.Widget.Mode)
			    {
				    case CyESensingMode.CSD:
					    return "NUM_COLS";

				    case CyESensingMode.CSX:
				    case CyESensingMode.ISX:
					    return "NUM_RX";

				    default:
					    throw new ArgumentException("GetNumColsSuffix mode");
			    }
			}
			else
			{ // non 2D sensing modes
				// 0D and 1D widgets have no columns or rows, so the columns macro names the sensor
				// count.
				return "NUM_SENSORS";
			}
		}

        /// <summary>
        /// Gets the number of columns macro.
        /// </summary>
        /// <returns>The number of columns macro.</returns>
        public string GetNumColsMacro()
        {
			// Name of widget macro for current widget
			return string.Format("{0}_{1}_{2}", this.m_instanceName, this.Macro, GetNumColsSuffix());
		}

        /// <summary>
        /// Gets the value of HasNumRowsMacro property.
        /// Has the register NUM ROWS, for 2D (CSD or CSX) widgets only
        /// </summary>
        /// <returns>The value of HasNumRowsMacro property.</returns>
        protected bool HasNumRowsMacro
        {
            // it is applicable for 2D (CSD or CSX) widgets only
            get { return this.Widget.Is2D || this.Widget.IsIsx; }
        }

        /// <summary>
		/// Gets the number of rows value (number of widget rows).
		/// </summary>
		/// <returns>The number of rows value (number of widget rows).</returns>
        protected int GetNumRowsValue()
        {
            return this.Widget.RowCount;
        }

		/// <summary>
		/// Gets the number of rows macro suffix.
		/// </summary>
		/// <returns>The number of rows macro suffix.</returns>
		protected string GetNumRowsSuffix()
		{
			if(this.Widget.Is2D || this.Widget.IsIsx)
			{
				switch(this.Widget.Mode)
				{
					case CyESensingMode.CSD:
						return "NUM_ROWS";

					case CyESensingMode.CSX:
					case CyESensingMode.ISX:
						return "NUM_TX";

					default:
						throw new ArgumentException("GetNumRowsSuffix mode");
				}
			}
			else
			{ // non 2D sensing modes
				// Widgets that are not 2D have no rows macro. GetNumRowsMacro checks
				// HasNumRowsMacro first so it never reaches this throw.
				throw new ArgumentException("GetNumRowsSuffix widget");
			}
		}

        /// <summary>
        /// Gets the number of rows macro.
        /// </summary>
        /// <returns>The number of rows macro.</returns>
        public string GetNumRowsMacro()
        {
            // it is applicable for 2D (CSD or CSX) widgets only
            if (this.HasNumRowsMacro)
            {
                // Name of widget macro for current widget
                return string.Format("{0}_{1}_{2}", this.m_instanceName, this.Macro, GetNumRowsSuffix());
            }
            // With no rows macro a literal is emitted instead: a CSX button counts as one row,
            // other widgets as none. The "u" suffix makes it an unsigned C constant.
            if (this.Widget.IsCsxButton) return "1u";
            return "0u";
        }

    } //class CyRegWidgetBase
} // namespace CapSense.RegisterMap
