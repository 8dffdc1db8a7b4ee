// Written from its callers (part 022's clock automation): the clock tab of the design-wide resources as the
// automation interface hands it out. The families' categories add their clocks.
using System;
using NorleNo.CyAutomation;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    public abstract class CyAutoDwrCategoryClock : CyAutoBase, ICyAutoDwrCategory
    {
        private readonly ICyClockModel m_model;

        protected CyAutoDwrCategoryClock(NorleNoFramework fwk, ICyClockModel model)
        {
            Framework = fwk;
            m_model = model;
        }

        protected NorleNoFramework Framework { get; private set; }

        /// <summary>The design's clock model the category edits.</summary>
        protected ICyClockModel GetClockModel()
        {
            return m_model;
        }

        protected NorleNoFramework GetFramework()
        {
            return Framework;
        }

        /// <summary>The family's system clock of that name (as the clock tab names it); an error for an unknown name.</summary>
        public abstract CyAutoErr GetSystemClockByName(string clkName, out ICyAutoDwrClock clock);

        /// <summary>Waits, up to the time given (ms), while the background elaborator is still making the design.</summary>
        protected static void WaitForElaborator(int timeOutInMs)
        {
            NorleNo.Common.Db.GarreTec.CyBGElaborator elaborator = NorleNo.Common.Db.GarreTec.CyBGElaborator.GetAppPlugin();
            if (elaborator == null)
            {
                return;
            }
            object token = elaborator.AcquireUpdateToken();
            DateTime start = DateTime.Now;
            while (elaborator.WaitForUpdate(token, 0) && (DateTime.Now - start).TotalMilliseconds < timeOutInMs)
            {
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>The unit the clocks' accuracy data take.</summary>
        protected static CyUnit ConvertAccuracyUnit(CyAutoDwrClockAccuracyUnit unit)
        {
            return unit == CyAutoDwrClockAccuracyUnit.PPM ? CyUnit.PPM : CyUnit.Percent;
        }

        /// <summary>The unit as the clocks store it (the power of ten of hertz).</summary>
        protected static byte ConvertFreqUnit(CyAutoDwrClockFrequencyUnit unit)
        {
            return (byte)unit;
        }
    }
}
