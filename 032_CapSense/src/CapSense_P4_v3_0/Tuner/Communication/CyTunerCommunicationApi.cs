/*
 * Wraps a tuner communication interface so the tuner can read and write device registers, connect,
 * pick a port and show summary text without third-party exceptions escaping. Each read or write
 * result goes through UpdateErrorCounter. A success clears the count and the timer, and a failure
 * increments the count and starts a 5-second timer on the first failure. Timeout combines the
 * count, the timer and a flag. That flag starts false when a debugger was attached at construction
 * and is set back to true only by a not-connected result. Connection-level calls turn exceptions
 * into CyECommError.UNKNOWN, while read and write exceptions are shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using NorleNo.Extensions.Tuner;

namespace CapSense_P4_v3_0.Tuner.Communication
{
    public class CyTunerCommunicationApi
    {
        #region Constants

        /// <summary>
        /// Timeout needs the count to reach this value; a not-connected result adds the whole value
        /// in one step so that condition is met at once.
        /// </summary>
        private const int MAX_ALLOWED_ERROR_COUNT = 10;  // maximum number of communication API errors to 
                                                                // tolerate before notifying user

        private static byte[] UART_HEAD = new byte[] { 0x0D, 0x0A };
        private static byte[] UART_TAIL = new byte[] { 0x00, 0xFF, 0xFF };
        /// <summary>
        /// Inserted in place of every ':' in the comm API's SummaryInfo string, so "Speed:400"
        /// becomes "Speed = 400".
        /// </summary>
        public const string SUMINFO_SEPARATOR = " = ";

        #endregion

        #region Constructor Methods

        public CyTunerCommunicationApi(ICyTunerCommApi_v2 commApi)
        {
            m_commApi = commApi;
            // The timer only records that time has passed since the first failure:
            // UpdateErrorCounter starts it and m_timer_Elapsed stops it, so it fires at most once
            // per run of errors.
            m_timer = new System.Timers.Timer();
            m_timer.Interval = 5000;
            m_timer.Elapsed += new System.Timers.ElapsedEventHandler(m_timer_Elapsed);

            // Communication API errors will never be shown when a debugger is attached, due to slow software
            m_throwCommunicationErrors = !System.Diagnostics.Debugger.IsAttached;
        }          

        #endregion

        #region Public Methods and Properties

        // Member Variables
        private Int32 m_errorCount = 0;        
        private ICyTunerCommApi_v2 m_commApi = null;        
        private System.Timers.Timer m_timer;
        private Boolean m_timeoutElapsed = false;
        /// <summary>
        /// While false, Timeout stays false whatever the count; only a not-connected result sets it
        /// back to true, and ResetErrors leaves it unchanged.
        /// </summary>
        private bool m_throwCommunicationErrors = true;

        [Description("Number of Communication API errors before notifying the user")]
        [CategoryAttribute("Communication")]
        public Int32 ErrorCount
        {
            get { return m_errorCount; }
            set { m_errorCount = value; }
        }

        // Returns true only when a sufficient number of errors have occured and sufficient time has elapsed since the first error
        [Browsable(false)]
        public Boolean Timeout
        {
            get
            {
                // All three conditions must hold: ten failures in the first two seconds still give
                // false until the timer fires at five seconds, unless one of them was
                // ERR_NOT_CONNECTED.
                return m_throwCommunicationErrors && ((ErrorCount >= MAX_ALLOWED_ERROR_COUNT) && m_timeoutElapsed);
            }
        }

        // Public Methods
        public virtual CyECommError ReadData(CapSense_P4_v3_0.RegisterMap.CyRegItem reg, ref byte[] data)
        {
            CyECommError errorCode = CyECommError.SUCCESS;

            try
            {
                // The read length comes from the caller's buffer, so data must already be sized
                // for the register; the comm API receives the array by ref.
                errorCode = (CyECommError)m_commApi.ReadData(reg.Address, ref data, data.Length);
            }
            catch (Exception ex)
            {                
                ShowCommunicationApiError(ex, "ReadData");
            }

            UpdateErrorCounter(errorCode);

            return errorCode;
        }

        public virtual CyECommError WriteData(CapSense_P4_v3_0.RegisterMap.CyRegItem reg, byte[] data)
        {
            CyECommError errorCode = CyECommError.SUCCESS;

            try
            {
                // Unlike the address overload, the length sent is the register's Size rather than
                // data.Length.
                errorCode = (CyECommError)m_commApi.WriteData(reg.Address, data, reg.Size);
            }
            catch (Exception ex)
            {
                ShowCommunicationApiError(ex, "WriteData");
            }

            UpdateErrorCounter(errorCode);

            return errorCode;
        }

        public virtual CyECommError WriteData(Int32 address, byte[] data)
        {
            CyECommError errorCode = CyECommError.SUCCESS;

            try
            {
                // Here the whole array is written, its length taken from data.Length.
                errorCode = (CyECommError)m_commApi.WriteData(address, data, data.Length);
            }
            catch (Exception ex)
            {
                ShowCommunicationApiError(ex, "WriteData");
            }

            UpdateErrorCounter(errorCode);

            return errorCode;
        }

        public virtual CyECommError ConfigureCommunications(IWin32Window owner)
        {
            // Connection-level calls return UNKNOWN on any exception and, unlike reads and writes,
            // neither show a message nor touch the error counter.
            try
            {
                return (CyECommError)m_commApi.ConfigureCommunications(owner);
            }
            catch (Exception)
            {
                return CyECommError.UNKNOWN;
            }
        }

        public virtual IEnumerable<string> SummaryInfo
        {
            get
            {
                // Since the ExtendedSummaryInfo and the SummaryInfo strings can come from third parties
                // guard against errors in these strings crashing the customizer
                string[] origExtendedSummaryInfo;
                // Being an iterator, this body, including the try, runs only when the caller
                // enumerates the result, not when the property is read.
                try
                {
                    // Splitting on both CR and LF leaves an empty entry inside each "\r\n" pair;
                    // those are dropped below, so "A\r\nB" yields "A" and "B".
                    origExtendedSummaryInfo = m_commApi.ExtendedSummaryInfo.Split(new char[] { '\r', '\n' });
                }
                catch (Exception) {
                    origExtendedSummaryInfo = new string[] { };
                }

                for (int i = 0; i < origExtendedSummaryInfo.Length; i++)
                {
                    if (!string.IsNullOrEmpty(origExtendedSummaryInfo[i]))
                    {
                        yield return origExtendedSummaryInfo[i];
                    }
                }

                yield return m_commApi.SummaryInfo.Replace(":", SUMINFO_SEPARATOR);
            }
        }

        public virtual CyECommError Connect()
        {
            try
            {
                return (CyECommError)m_commApi.Connect();
            }
            catch (Exception)
            {
                return CyECommError.UNKNOWN;
            }
        }

        public virtual CyECommError Disconnect()
        {
            try
            {
                return (CyECommError)m_commApi.Disconnect();
            }
            catch (Exception)
            {
                return CyECommError.UNKNOWN;
            }
        }

        public virtual IList<string> GetPorts()
        {
            return m_commApi.GetPorts();
        }

        public virtual CyECommError SelectPort(string port)
        {
            try
            {
                return (CyECommError)m_commApi.SelectPort(port);
            }
            catch (Exception)
            {
                return CyECommError.UNKNOWN;
            }
        }

        public string SelectedPort
        {
            get { return m_commApi.SelectedPort; }
        }

        /// <summary>
        /// Shows a Communication API error to the user
        /// </summary>
        /// <param name="ex">Exception, thrown by third party Communication API</param>
        /// <param name="methodName">Method name, Exception was thrown by (to be inserted in error message)</param>
        /// <remarks>Tuner shows any error, independent of debug mode or not.</remarks>
        public void ShowCommunicationApiError(Exception ex, String methodName)
        {
            // The resource format receives the method name first and the exception message second;
            // the component name is the caption.
            MessageBox.Show(String.Format(TunerResources.TunerCommApiError, methodName, ex.Message),
                            CyParameters.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

        /// <summary>
        /// Also reached on every successful read or write through UpdateErrorCounter.
        /// </summary>
        public void ResetErrors()
        {
            if (m_timer.Enabled)
            {
                m_timer.Stop();
            }
            
            m_errorCount = 0;
            m_timeoutElapsed = false;
        }

        private void UpdateErrorCounter(CyECommError errorCode)
        {
            // If there was no communication error, reset the error counter and timer
            if (errorCode == CyECommError.SUCCESS)
            {
                ResetErrors();
            }
            else
            {                
                ErrorCount++;

                if (errorCode == CyECommError.ERR_NOT_CONNECTED)
                {
                    m_throwCommunicationErrors = true;  // Kit is no longer potentially updating fw
                    // Example: a first failure of ERR_NOT_CONNECTED gives a count of 1 + 10 = 11
                    // with the elapsed flag set, so Timeout turns true right away.
                    ErrorCount += MAX_ALLOWED_ERROR_COUNT;
                    m_timeoutElapsed = true;
                }
                else
                {
                    // On the first error, start a timer
                    if (ErrorCount == 1)
                    {                    
                        m_timer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// System.Timers.Timer raises this on a thread-pool thread, so the flag is set outside the
        /// caller's thread.
        /// </summary>
        void m_timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {            
            m_timer.Stop();
            m_timeoutElapsed = true;
        }

    }
}
