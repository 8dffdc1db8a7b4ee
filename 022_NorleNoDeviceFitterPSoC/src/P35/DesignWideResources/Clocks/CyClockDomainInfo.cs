using NorleNo.Common.Base;

using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    using System.Diagnostics;
    /// <summary>
    /// Class that stores additional information about clock domain assignment
    /// that was done to this clock object.
    /// </summary>
    [DebuggerDisplay("{ToString()}")]
    internal class CyClockDomainInfo
    {
        /// <summary>
        /// Backing field for Error, read directly by the copy constructor.
        /// </summary>
        private CyErr m_err;

        public CyClockDomains Domain { get; private set; }

        /// <summary>
        /// This flag means that clock domain does not have to be one of those provided in Domain property. 
        /// This is usually seen when user configures clock to have resource of Any "Any Type" and clock source
        /// of MHzIMO or MHzECO or DSI IN. When this is set outer algorithm may choose different domain than the provided domain.
        /// If false, domain cannot be changed in order to successfully fit the clock.
        /// </summary>
        public bool DomainCanBeEither { get; private set; }

        public CyErr Error
        {
            get { return m_err; }
            private set { m_err = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="domain">Domain that clock was assigned to.</param>
        /// <param name="domainCanBeEither">Determines if domain can be either or must be fully constrained to specified domain.</param>
        /// <param name="error">Eror that may have occured while assigning clock to a specific domain and wire resource.</param>
        public CyClockDomainInfo(CyClockDomains domain, bool domainCanBeEither, CyErr error)
        {
            this.Domain = domain;
            this.DomainCanBeEither = domainCanBeEither;
            this.Error = error;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="other">Preconfigured class to copy.</param>
        public CyClockDomainInfo(CyClockDomainInfo other)
        {
            this.Domain = other.Domain;
            this.DomainCanBeEither = other.DomainCanBeEither;
            // Copies the error through the field rather than the property; the result matches
            // going through the Error property, since its setter only assigns the field.
            this.m_err = other.m_err;
        }
        public override string ToString()
        {
            // An error takes precedence over the domain text, so a failed assignment always
            // displays as an error whatever the domain and flag hold.
            if (Error.IsNotOk)
                return "ERROR: " + Error.Message;
            // The flag only changes the wording between a preferred domain ("Favors") and a fixed
            // one ("Only"); any domain other than digital or analog falls back to the type name.
            switch (Domain)
            {
                case CyClockDomains.DIGITAL:
                    return DomainCanBeEither ? "Favors Digital" : "Digital Only";
                case CyClockDomains.ANALOG:
                    return DomainCanBeEither ? "Favors Analog" : "Analog Only";
                default:
                    return base.ToString();
            }
        }
    }
}
