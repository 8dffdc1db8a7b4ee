// Written from its callers (part 022): a design-wide clock as the automation interface hands it out.
using NorleNo.CyAutomation;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>
    /// A clock of a design-wide clock model, for automation: it names the clock by ID and reads it from the model
    /// each time, so it sees the clock as the model has it now. The families' clocks add their settings.
    /// </summary>
    public class CyAutoDwrClock : CyAutoBase, ICyAutoDwrClock
    {
        private readonly string m_clockId;

        public CyAutoDwrClock(NorleNoFramework fwk, ICyClockModel model, ICyClockInfoQuery info)
        {
            Framework = fwk;
            Model = model;
            m_clockId = info.Id;
        }

        protected NorleNoFramework Framework { get; private set; }

        /// <summary>The clock model the clock belongs to.</summary>
        public ICyClockModel Model { get; private set; }

        public string Id
        {
            get { return m_clockId; }
        }

        public string DisplayName
        {
            get { return SafeCallCustom(() => GetClockInfo().DisplayName); }
        }

        public bool Enabled
        {
            get { return SafeCallCustom(() => GetClockInfo().Enabled); }
        }

        /// <summary>The clock domain a script's domain names: digital or analog; none for both or neither.</summary>
        public static NorleNo.Common.Db.GarreTec.CyClockDomains Convert(CyAutoDwrClockDomains domain)
        {
            switch (domain)
            {
                case CyAutoDwrClockDomains.Digital: return NorleNo.Common.Db.GarreTec.CyClockDomains.Digital;
                case CyAutoDwrClockDomains.Analog: return NorleNo.Common.Db.GarreTec.CyClockDomains.Analog;
                default: return NorleNo.Common.Db.GarreTec.CyClockDomains.Undefined;
            }
        }

        /// <summary>The clock as the model has it now; null when the model no longer has it.</summary>
        protected CyClockInfo GetClockInfo()
        {
            return Model.GetClockInfoQueryByID(m_clockId) as CyClockInfo;
        }
    }
}
