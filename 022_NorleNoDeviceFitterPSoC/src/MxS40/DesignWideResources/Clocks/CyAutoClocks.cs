using System.Linq;
using System.Security.AccessControl;
using System.Xml.Serialization;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.CyAutomation;
using NorleNo.Framework;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
	/// <summary>
	/// Represents an auto object for a CyMxS40ClockInfoIMO object. This 
	/// class implements CyAutomation.ICyAutoDwrClockMxS40Imo.
	/// </summary>
	class CyAutoDwrClockMxS40Imo : NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAutoDwrClock, NorleNo.CyAutomation.ICyAutoDwrClockMxS40Imo
	{
        /// <summary>
        /// Its implementation of the corresponding automation interface
        /// </summary>
        /// <param name="fwk">The design env fw object to be used to create this ICyAutomation object </param>
		public CyAutoDwrClockMxS40Imo(NorleNoFramework fwk, CyMxS40ClockModel model, CyMxS40ClockInfoIMO info)
			: base(fwk, model, info)
		{
		}

        /// <summary>
        /// Returns null when the wrapped clock info is not an IMO info object, because the "as"
        /// cast yields null instead of throwing. The TrimmedWith getter then dereferences that
        /// null, so a mismatched info object can only be caught by SafeCallCustom.
        /// </summary>
        protected CyMxS40ClockInfoIMO GetClockInfoImo()
		{
			return GetClockInfo() as CyMxS40ClockInfoIMO;
		}

        /// <summary>
        /// Gets the source of the IMO trim setting based upon source of the MFO output.
        /// </summary>
        /// <remarks>This value will be one of the following:
        /// <list type="bullet">
        ///     <item>
        ///         <term>CyAutoDwrClockMxS40ImoTrim.CyAutoDwrClockMxS40ImoTrim_Undefined</term>
        ///         <description>mfo out is unknown</description>
        ///     </item>
        ///     <item>
        ///         <term>CyAutoDwrClockMxS40ImoTrim.CyAutoDwrClockMxS40ImoTrim_Internal</term>
        ///         <description>trim from mfo</description>
        ///     </item>
        ///     <item>
        ///         <term>CyAutoDwrClockMxS40ImoTrim.CyAutoDwrClockMxS40ImoTrim_External</term>
        ///         <description>trim from wco</description>
        ///     </item>
        /// </list>
        /// </remarks>
        public CyAutoDwrClockMxS40ImoTrim TrimmedWith
        {  
            get {
                // The model read runs inside SafeCallCustom, so any failure in it, including a
                // null info object, is handled by that wrapper and is not thrown straight out of
                // the property.
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoIMO clkInfo = this.GetClockInfoImo();
                    return clkInfo.TrimWithUSB ? CyAutoDwrClockMxS40ImoTrim.CyAutoDwrClockMxS40ImoTrim_External : CyAutoDwrClockMxS40ImoTrim.CyAutoDwrClockMxS40ImoTrim_Internal;
                });
            }
        }
	}

    /// <summary>
    /// Represents an auto object for a CyMxS40ClockInfoEXTCLK object. This 
    /// class implements CyAutomation.ICyAutoDwrClockMxS40ExtClk.
    /// </summary>
    class CyAutoDwrClockMxS40ExtClk : NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAutoDwrClock, NorleNo.CyAutomation.ICyAutoDwrClockMxS40ExtClk
    {
        /// <summary>
        /// The constructor takes the EXTCLK info type, so the cast in GetClockInfoExtClk matches
        /// for any instance built through it. This holds unless the base class hands back a
        /// different info object than the one passed in.
        /// </summary>
        public CyAutoDwrClockMxS40ExtClk(NorleNoFramework fwk, CyMxS40ClockModel model, CyMxS40ClockInfoEXTCLK info)
            : base(fwk, model, info)
        {
        }

        /// <summary>
        /// As with the other clock wrappers, the "as" cast returns null instead of throwing when
        /// the stored info is of another type.
        /// </summary>
        protected CyMxS40ClockInfoEXTCLK GetClockInfoExtClk()
        {
            return GetClockInfo() as CyMxS40ClockInfoEXTCLK;
        }

        /// <summary>
        /// Gets the selected port number
        /// </summary>
        public int PortNumber
        {
            get
            {
                return this.SafeCallCustom(delegate()
                    {
                        CyMxS40ClockInfoEXTCLK extClkInfo = this.GetClockInfoExtClk();
                        return extClkInfo.PortNumber;
                    });
            }
        }

        /// <summary>
        /// Gets the internal port offset based upon selected port number
        /// </summary>
        public int PortOffset
        {
            // The offset is read from the info object as stored and is not worked out here from
            // PortNumber. Both values come from the same info object on each call, so they stay
            // consistent with each other.
            get
            {
                return this.SafeCallCustom(delegate()
                    {
                        CyMxS40ClockInfoEXTCLK extClkInfo = this.GetClockInfoExtClk();
                        return extClkInfo.PortOffset;
                    });
            }
        }
    }

	/// <summary>
	/// Represents an auto object for a CyMxS40ClockInfoECO object. This 
	/// class implements CyAutomation.ICyAutoDwrClockMxS40Eco.
	/// </summary>
	class CyAutoDwrClockMxS40Eco : NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAutoDwrClock, NorleNo.CyAutomation.ICyAutoDwrClockMxS40Eco
	{
		/// <summary>
		/// Crystal oscillator wrapper. CLoad, Esr and DriveLevel each re-read the current info
		/// object on every access, so they show edits made since the wrapper was created.
		/// </summary>
		public CyAutoDwrClockMxS40Eco(NorleNoFramework fwk, CyMxS40ClockModel model, CyMxS40ClockInfoECO info)
			: base(fwk, model, info)
		{
		}

        protected CyMxS40ClockInfoECO GetClockInfoEco()
		{
			return GetClockInfo() as CyMxS40ClockInfoECO;
		}

        /// <summary>
        /// Gets the desired CLOAD in pF.
        /// </summary>
        public int CLoad
		{
			get
			{
				// Returns the stored Cload value unchanged and does no unit conversion here. The
				// summary gives the unit as pF.
				return this.SafeCallCustom(delegate()
				                           	{
				                           		CyMxS40ClockInfoECO ecoInfo = this.GetClockInfoEco();
				                           		return ecoInfo.Cload;
				                           	});
			}
		}

        /// <summary>
        /// Gets the desired ESR.
        /// </summary>
        public int Esr
		{
			get
			{
				return this.SafeCallCustom(delegate()
				                           	{
				                           		CyMxS40ClockInfoECO ecoInfo = this.GetClockInfoEco();
				                           		return ecoInfo.Esr;
				                           	});
			}
		}

        /// <summary>
        /// Gets the desired DriveLevel setting.
        /// </summary>
        public int DriveLevel
        {
            get
            {
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoECO ecoInfo = this.GetClockInfoEco();
                    return ecoInfo.DriveLevel;
                });
            }
        }
	}

	/// <summary>
	/// Represents an auto object for a CyMxS40ClockInfoILO object. This 
	/// class implements CyAutomation.ICyAutoDwrClockMxS40Ilo.
	/// </summary>
	class CyAutoDwrClockMxS40Ilo : NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAutoDwrClock, NorleNo.CyAutomation.ICyAutoDwrClockMxS40Ilo
	{
		/// <summary>
		/// Low-power oscillator wrapper. It exposes only the hibernation flag.
		/// </summary>
		public CyAutoDwrClockMxS40Ilo(NorleNoFramework fwk, CyMxS40ClockModel model, CyMxS40ClockInfoILO info)
			: base(fwk, model, info)
		{
		}

        protected CyMxS40ClockInfoILO GetClockInfoIlo()
		{
			return GetClockInfo() as CyMxS40ClockInfoILO;
		}

        /// <summary>
        /// Returns true if the ILO oscillator is set to run in Hibernation mode.
        /// </summary>
        public bool RunInHibernation
        {
            get
            {
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoILO iloInfo = this.GetClockInfoIlo();
                    return iloInfo.RunInHibernation;
                });
            }
        }
    }

	/// <summary>
	/// Represents an auto object for a CyMxS40ClockInfoWCO object. This 
	/// class implements CyAutomation.ICyAutoDwrClockMxS40Wco.
	/// </summary>
	class CyAutoDwrClockMxS40Wco : NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAutoDwrClock, NorleNo.CyAutomation.ICyAutoDwrClockMxS40Wco
	{
		/// <summary>
		/// This wrapper exposes only the Bypass flag.
		/// </summary>
		public CyAutoDwrClockMxS40Wco(NorleNoFramework fwk, CyMxS40ClockModel model, CyMxS40ClockInfoWCO info)
			: base(fwk, model, info)
		{
		}

        protected CyMxS40ClockInfoWCO GetClockInfoWco()
		{
			return GetClockInfo() as CyMxS40ClockInfoWCO;
		}

        /// <summary>
        /// Returns true if the Bypass option is enabled.
        /// </summary>
        public bool Bypass
        {
            get
            {
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoWCO wcoInfo = this.GetClockInfoWco();
                    return wcoInfo.Bypass;
                });
            }
        }
	}

	/// <summary>
	/// Represents an auto object for a CyMxS40ClockInfoDigSig object. This 
	/// class implements CyAutomation.ICyAutoDwrClockMxS40DigSig.
	/// </summary>
    class CyAutoDwrClockMxS40DigSig : NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAutoDwrClock, NorleNo.CyAutomation.ICyAutoDwrClockMxS40DigSig
	{
        /// <summary>
        /// This wrapper adds no members of its own, so all of its scripting surface comes from
        /// CyAutoDwrClock.
        /// </summary>
        public CyAutoDwrClockMxS40DigSig(NorleNoFramework fwk, CyMxS40ClockModel model, CyMxS40ClockInfoDigSig info)
			: base(fwk, model, info)
		{
		}
    }

	/// <summary>
	/// Represents an auto object for a CyMxS40ClockInfoFLL object. This 
	/// class implements CyAutomation.ICyAutoDwrClockMxS40Fll.
    /// </summary>
    class CyAutoDwrClockMxS40Fll : NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAutoDwrClock, NorleNo.CyAutomation.ICyAutoDwrClockMxS40Fll
	{
		/// <summary>
		/// This wrapper exposes the multiplier, reference divider, output divide flag, lock
		/// tolerance and manual flag of the FLL info object.
		/// </summary>
		public CyAutoDwrClockMxS40Fll(NorleNoFramework fwk, CyMxS40ClockModel model, CyMxS40ClockInfoFLL info)
			: base(fwk, model, info)
		{
		}

        protected CyMxS40ClockInfoFLL GetClockInfoFll()
		{
			return GetClockInfo() as CyMxS40ClockInfoFLL;
		}

        /// <summary>
        /// Gets the desired integer multiply value which is used to multiply the reference frequency.
        /// </summary>
        public int Mult
        {
            get
            {
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoFLL fllInfo = this.GetClockInfoFll();
                    return fllInfo.Mult;
                });
            }
        }

        /// <summary>
        /// Gets the desired divider setting which is used to divide the input reference by.
        /// </summary>
        public int DivReference
        {
            get
            {
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoFLL fllInfo = this.GetClockInfoFll();
                    return fllInfo.DivReference;
                });
            }
        }

        /// <summary>
        /// Get the desired bool which is used to indicate whether the output should be divided by 2.
        /// </summary>
        public bool UseDivOutput
        {
            get
            {
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoFLL fllInfo = this.GetClockInfoFll();
                    return fllInfo.UseDivOutput;
                });
            }
        }

        /// <summary>
        /// Gets the desired delta lock tolerance for FLL Lock indication. The lock tolerance range is from
        /// 1 to 511ppm. This tolerance should never be set below 250 ppm because this causes the FLL to have
        /// poor jitter characteristics.
        /// </summary>
        public int LockTolerance
        {
            get
            {
                // Returns the stored tolerance as it is. This getter does not clamp the value to
                // the 1 to 511 range or enforce the 250 minimum given in the summary.
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoFLL fllInfo = this.GetClockInfoFll();
                    return fllInfo.LockTolerance;
                });
            }
        }

        /// <summary>
        /// Indicates whether the user has manually specified the FLL settings.
        /// </summary>
        public bool DividersSetManually
        {
            get
            {
                // The public name DividersSetManually maps to the Manual field on the info object.
                // Scripts see the public name, so keep it when renaming the model field.
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoFLL fllInfo = this.GetClockInfoFll();
                    return fllInfo.Manual;
                });
            }
        }
    }

	/// <summary>
	/// Represents an auto object for a CyMxS40ClockInfoTimerClk object. This 
	/// class implements CyAutomation.ICyAutoDwrClockMxS40TimerClk.
	/// </summary>
    class CyAutoDwrClockMxS40TimerClk : NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAutoDwrClock, NorleNo.CyAutomation.ICyAutoDwrClockMxS40TimerClk
	{
		public CyAutoDwrClockMxS40TimerClk(NorleNoFramework fwk, CyMxS40ClockModel model, CyMxS40ClockInfoTimerClk info)
			: base(fwk, model, info)
		{
		}

        protected CyMxS40ClockInfoTimerClk GetClockInfoTimerClk()
		{
			return GetClockInfo() as CyMxS40ClockInfoTimerClk;
		}

        /// <summary>
        /// Gets the HF0 clock divider.
        /// </summary>
        public uint HF0Div
        {
            get
            {
                // Returns the stored HF0 divider unchanged. The property type is uint, so a script
                // never sees a negative value here.
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoTimerClk timerClkInfo = this.GetClockInfoTimerClk();
                    return timerClkInfo.HF0Div;
                });
            }
        }

        /// <summary>
        /// Gets the clock divider for the timer clock.
        /// </summary>
        public uint TimerDiv
        {
            get
            {
                // The scripting name TimerDiv maps to the Divider field on the info object.
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoTimerClk timerClkInfo = this.GetClockInfoTimerClk();
                    return timerClkInfo.Divider;
                });
            }
        }
    }

	/// <summary>
	/// Represents an auto object for a CyMxS40ClockInfoPLL object. This 
	/// class implements CyAutomation.ICyAutoDwrClockMxS40Pll.
	/// </summary>
    class CyAutoDwrClockMxS40Pll : NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAutoDwrClock, NorleNo.CyAutomation.ICyAutoDwrClockMxS40Pll
	{
		/// <summary>
		/// This wrapper exposes the feedback, reference and output dividers together with the
		/// low-frequency, manual and optimization settings of the PLL info object.
		/// </summary>
		public CyAutoDwrClockMxS40Pll(NorleNoFramework fwk, CyMxS40ClockModel model, CyMxS40ClockInfoPLL info)
			: base(fwk, model, info)
		{
		}

        protected CyMxS40ClockInfoPLL GetClockInfoPll()
		{
            return GetClockInfo() as CyMxS40ClockInfoPLL;
        }

        /// <summary>
        /// Gets the desired feedback divider value.
        /// </summary>
        public int FeedbackDiv
        {
            get
            {
                // Returns DivFeedback directly. Together with DivReference and DivOutput, it is
                // reported as stored and not recomputed here.
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoPLL pllInfo = this.GetClockInfoPll();
                    return pllInfo.DivFeedback;
                });
            }
        }

        /// <summary>
        /// Gets the desired reference divider value.
        /// </summary>
        public int ReferenceDiv
        {
            get
            {
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoPLL pllInfo = this.GetClockInfoPll();
                    return pllInfo.DivReference;
                });
            }
        }

        /// <summary>
        /// Gets the desired output divider value.
        /// </summary>
        public int OutputDiv
        {
            get
            {
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoPLL pllInfo = this.GetClockInfoPll();
                    return pllInfo.DivOutput;
                });
            }
        }

        /// <summary>
        /// Gets whether low_frequency_detect is enabled.
        /// </summary>
        public bool LowFrequency
        {
            get
            {
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoPLL pllInfo = this.GetClockInfoPll();
                    return pllInfo.LowFrequency;
                });
            }
        }

        /// <summary>
        /// Indicates whether the user has manually specified the PLL settings.
        /// </summary>
        public bool DividersSetManually
        {
            get
            {
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoPLL pllInfo = this.GetClockInfoPll();
                    return pllInfo.Manual;
                });
            }
        }

        /// <summary>
        /// Get the PLL optimization setting.
        /// </summary>
        public CyAutoPLLSolverOptimization Optimization
        {
            get
            {
                return this.SafeCallCustom(delegate()
                {
                    CyMxS40ClockInfoPLL pllInfo = this.GetClockInfoPll();
                    return (CyAutoPLLSolverOptimization)pllInfo.Optimization;
                });
            }
        }
    }
}
