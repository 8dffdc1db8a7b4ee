using System; 
using System.Windows.Forms; 

using BLE_PDL_v2_10.Profiles;

namespace BLE_PDL_v2_10.Controls
{
	/// <summary>
	/// Base class to every editing control that is associated with GAP configuration.
	/// </summary>
	public class CyGapEditorBase : UserControl
	{
		#region Constants
		/// <summary>
		/// Multiplier constant for neutral multiplier.
		/// </summary>
		protected const double NEUTRAL_MULTIPLIER = 1;
		#endregion

		#region Public members

		/// <summary>
		/// Gets GAP config from parameters.
		/// </summary>
		protected CyGapConfiguration GapConfig
		{
			// This requires m_parameters to be set, which the parameterless constructor never
			// does.
			get { return m_parameters.BleConfiguration.GapConfiguration; }
		}
		#endregion

		#region Protected members

		/// <summary>
		/// Keeps GAP parameters.
		/// </summary>
		protected CyParameters m_parameters;

		/// <summary>
		/// Keeps error provider.
		/// </summary>
		protected ErrorProvider m_errorProvider;

        /// <summary>
        /// Keeps warning provider.
        /// </summary>
        protected ErrorProvider m_warningProvider;

        /// <summary>
		/// Keeps flag that indicates that control is inside initialization phase.
		/// </summary>
		protected bool m_initialization;

		#endregion

        /// <summary>
        /// Gets caption of tab page control.
        /// </summary>
        public virtual string Title
        {
            get
            {
                return string.Empty;
            }
        }
		#region Creation

		/// <summary>
		/// Initializes an instance of the class.
		/// </summary>
		public CyGapEditorBase()
		{

		}

		/// <summary>
		/// Initializes an instance of the class.
		/// </summary>
		/// <param name="parameters">GAP parameters.</param>
		/// <param name="errorProvider">Error provider to show error message.</param>
		public CyGapEditorBase(CyParameters parameters, ErrorProvider errorProvider)
		{
			m_parameters = parameters;
			m_errorProvider = errorProvider;
            // The warning provider never blinks and uses the warning icon, so warnings look
            // different from the errors shown through m_errorProvider.
            m_warningProvider = new ErrorProvider();
            m_warningProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_warningProvider.Icon = ResourceGen.WarningIcon;
        }

		#endregion

		#region Public methods

		/// <summary>
		/// Updates control status.
		/// </summary>
		public virtual void UpdateUI()
		{

		}

		/// <summary>
		/// Validates parameters before changing them in BLE Configuration.
		/// </summary>
		public virtual void ChangeConfig()
		{

		}

		#endregion

		public virtual void ResetDefaults()
		{
		}
		
		#region Protected methods
		
		/// <summary>
        /// Rounds numeric values conforming to their multipliers.
		/// </summary>
        /// <param name="num">Keeps name for numeric.</param>
        /// <param name="multiplier">Value multiplier.</param>
		protected void RoundNumericValue(NumericUpDown num, double multiplier)
		{
			// Snaps the value to the nearest multiple, for example 31 with 1.25 becomes 25 × 1.25
			// = 31.25. A result outside the control's Minimum and Maximum raises an exception in
			// NumericUpDown.
			num.Value = (decimal)(Math.Round((double)num.Value / multiplier) * multiplier);
		}
		
		/// <summary>
        /// Validates NumericUpDown controls for min > max condition.
		/// </summary>
        /// <param name="numMin">NumericUpDown - minimum</param>
		/// <param name="numMax">NumericUpDown - maximum</param>
        protected void ValidateMinMaxNumericPair(NumericUpDown numMin, NumericUpDown numMax)
		{
            // The pair is checked only when neither control already has an error, so an existing
            // message is not overwritten.
            if (string.IsNullOrEmpty(m_errorProvider.GetError(numMin)) && string.IsNullOrEmpty(m_errorProvider.GetError(numMax)))
            {
                double min, max; bool res = true;

                // parse numeric controls
                res &= double.TryParse(numMin.Text, out min);
                res &= double.TryParse(numMax.Text, out max);

                // check pair
                if (res && (min > max + 0.00001))
                {
                    CyUtils.SetError(m_errorProvider, numMin, ResourceGen.ErrorMinGreaterMax);
                    CyUtils.SetError(m_errorProvider, numMax, ResourceGen.ErrorMinGreaterMax);
                }
            }
        }
        #endregion

        /// <summary>
        /// Validate Timeout numeric value vs. Interval numeric value supplied.
        /// Produces warning if timeout is lower than interval.
        /// </summary>
        protected void ValidateTimeoutVsInterval(NumericUpDown numTimeout, NumericUpDown numInterval)
        {
            // The warning is cleared first, so it disappears once the values become consistent.
            m_warningProvider.SetError(numTimeout, "");
            
            Int32 iTimeout; Double dInterval;
            bool res = true;

            //Parse numeric controls
            res &= int.TryParse(numTimeout.Text, out iTimeout);
            res &= double.TryParse(numInterval.Text, out dInterval);
            
            //Check possibility elevated non-infinite timeout
            if (res && (iTimeout != 0) && 
                (ConvertSecToMs(iTimeout) + 0.00001 < dInterval) &&
                String.IsNullOrEmpty(m_errorProvider.GetError(numTimeout)))
            {
                CyUtils.SetError(m_warningProvider, numTimeout, string.Format(ResourceGen.MsgTimeoutLowerThanInterval), false);
            }
        }

        /// <summary>
        /// Controller interface just need to know if there 
        /// occurred a warning in a particular control.
        /// </summary>
        public String  GetControlWarning(Control control)
        {
            return m_warningProvider.GetError(control);
        }

        /// <summary>
        /// Timeout multiplier conversion. Sec to ms.
        /// </summary>
        private static Double ConvertSecToMs(Double inputValue)
        {
            return inputValue * 1000;
        }
	}

}
