/*
 * Carries an operation's outcome as a value: ID_OK means success and any other id a failure. Every
 * public constructor chains into the protected one, which settles the message text. It formats
 * only when arguments are given, else falls back to the wrapped exception's message, then to a
 * fixed generic text. Ok and OK hand out one shared success instance, and IsOk looks only at the
 * id, so an error built with id 0 also counts as success.
 */
using System;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Result of an operation that may fail: Ok, or an error id with a message, an optional
    /// wrapped exception and an optional stack trace. Returned instead of throwing.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Message = {Message}")]
    public class CyErr
    {
        /// <summary>
        /// ID_OK is the only id IsOk treats as success; each constructor that takes no id uses
        /// ID_FAIL.
        /// </summary>
        public const int ID_OK = 0;
        public const int ID_FAIL = -1;
        /// <summary>Id of a PLL error that only concerns its input frequency.</summary>
        public const int PLL_IN_FREQUENCY_HAS_ERROR = 1001;

        private const string UNKNOWN_FAILURE_MSG = "Generic Failure";
        /// <summary>
        /// A single success instance is shared by every caller; all fields are readonly, so no
        /// caller can change it.
        /// </summary>
        private static readonly CyErr m_ok = new CyErr(ID_OK, null, null, "Success!");

        private readonly int m_errId;
        private readonly Exception m_exception;
        private readonly string m_msg;
        private readonly System.Diagnostics.StackTrace m_trace;

        /// <summary>
        /// A lone message never goes through string.Format, so braces in it are kept as written;
        /// only the params overloads format, and only when at least one argument follows.
        /// </summary>
        public CyErr(string msg) : this(ID_FAIL, false, null, msg, null) { }
        public CyErr(int errId, string msg) : this(errId, false, null, msg, null) { }
        public CyErr(int errId, bool captureStack, string msg) : this(errId, captureStack, null, msg, null) { }
        public CyErr(string fmt, params object[] args) : this(ID_FAIL, false, null, fmt, args) { }
        public CyErr(int errId, string fmt, params object[] args) : this(errId, false, null, fmt, args) { }
        public CyErr(Exception e) : this(ID_FAIL, false, e, null, null) { }
        public CyErr(int errId, Exception e) : this(errId, false, e, null, null) { }
        public CyErr(Exception e, string msg) : this(ID_FAIL, false, e, msg, null) { }
        public CyErr(Exception e, string fmt, params object[] args) : this(ID_FAIL, false, e, fmt, args) { }
        public CyErr(int errId, Exception e, string fmt, params object[] args) : this(errId, false, e, fmt, args) { }

        /// <summary>
        /// fmtOrMsg is formatted only when args are given; with no text the exception's message,
        /// else a generic failure text, is used.
        /// </summary>
        protected CyErr(int errId, bool captureStack, Exception e, string fmtOrMsg, object[] args)
        {
            // For new CyErr("Bad {0}", 5) the message becomes "Bad 5"; with an empty args array
            // the text is kept unchanged, braces and all.
            if (args != null && args.Length > 0 && fmtOrMsg != null)
            {
                fmtOrMsg = string.Format(fmtOrMsg, args);
            }
            if (fmtOrMsg == null)
            {
                // An empty string is not null, so it stays the message and does not fall back to
                // the exception's text.
                fmtOrMsg = (e != null) ? e.Message : UNKNOWN_FAILURE_MSG;
            }
            m_errId = errId;
            m_exception = e;
            m_msg = fmtOrMsg;
            if (captureStack)
            {
                // Skipping two frames leaves out this constructor and the public one that takes
                // captureStack, so the trace starts at the code that built the error; true asks
                // for file and line details where symbols allow.
                m_trace = new System.Diagnostics.StackTrace(2, true);
            }
        }

        private CyErr(int errId, System.Diagnostics.StackTrace trace, Exception e, string msg)
        {
            m_errId = errId;
            m_trace = trace;
            m_exception = e;
            m_msg = msg;
        }

        public static CyErr Ok { get { return m_ok; } }
        public static CyErr OK { get { return m_ok; } }

        public int ErrorId { get { return m_errId; } }
        public string Message { get { return m_msg; } }
        public Exception WrappedException { get { return m_exception; } }
        public bool HasWrappedException { get { return m_exception != null; } }
        public System.Diagnostics.StackTrace StackTrace { get { return m_trace; } }
        public bool HasStackTrace { get { return m_trace != null; } }

        /// <summary>
        /// Only the id decides success; a message or wrapped exception does not make an error of an
        /// item whose id is ID_OK.
        /// </summary>
        public bool IsOk { get { return m_errId == ID_OK; } }
        public bool IsOK { get { return IsOk; } }
        public bool IsNotOk { get { return !IsOk; } }
        public bool IsNotOK { get { return !IsOk; } }

        public override string ToString()
        {
            return m_msg;
        }
    }
}
