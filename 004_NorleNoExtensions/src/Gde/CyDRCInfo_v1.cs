using System.Collections.Generic;

namespace NorleNo.Extensions.Gde
{
    /// <summary>
    /// One design-rule check result: its severity, message and, optionally, the items it is
    /// about (for example the row indices of a table the editor should select).
    /// </summary>
    public class CyDRCInfo_v1
    {
        /// <summary>
        /// Severity. Components name each severity in several ways; the names of one severity
        /// share its value.
        /// </summary>
        public enum CyDRCType_v1
        {
            Error,
            ERROR = Error,
            ERROR_DRC = Error,
            CY_DRC_ERROR_v1 = Error,
            DRCType_Error = Error,
            Warning,
            WARNING = Warning,
            WARNING_DRC = Warning,
            Info,
            INFO = Info
        }

        private readonly CyDRCType_v1 m_type;
        private readonly string m_message;
        private readonly IEnumerable<string> m_origin;

        public CyDRCInfo_v1(CyDRCType_v1 type, string message)
            : this(type, message, new string[0])
        {
        }

        public CyDRCInfo_v1(CyDRCType_v1 type, string message, IEnumerable<string> origin)
        {
            m_type = type;
            m_message = message;
            m_origin = origin ?? new string[0];
        }

        public CyDRCType_v1 Type
        {
            get { return m_type; }
        }

        public string Message
        {
            get { return m_message; }
        }

        public IEnumerable<string> Origin
        {
            get { return m_origin; }
        }
    }
}
