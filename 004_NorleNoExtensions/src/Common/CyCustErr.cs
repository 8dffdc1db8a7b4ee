using System;
using System.Linq;

namespace NorleNo.Extensions.Common
{
    /// <summary>
    /// Represents a possibly unsuccessful operation. Exceptions are wrapped in
    /// CyCustErr objects for passing around a toolchain.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Message = {Message}")]
    public class CyCustErr
    {
        private const string m_unknownFailureMsg = "Generic Failure" ;
        private const string m_okMsg = "Success!" ;
        /// <summary>
        /// Frames dropped from a captured trace: the protected constructor (frame 0) and the public
        /// constructor that chained to it (frame 1). The trace then starts at the code that created
        /// the error.
        /// </summary>
        private const int STACK_FRAMES_TO_SKIP = 2 ;

        /// <summary>
        /// If this CyCustErr instance was created without params, ID_OK
        /// is the return value for ErrorId. Otherwise, ID_FAIL is used.
        /// </summary>
        public const int ID_OK = 0 ;
        public const int ID_FAIL = -1 ;
        /// <summary>The error id of a failure to set something up (a name already in use, ...).</summary>
        public const int INITIALIZATION_ERR = -2 ;

        /// <summary>
        /// Shared success instance returned by Ok and by every successful read and write. It
        /// carries no trace or exception. Any instance whose ErrorId is ID_OK also counts as IsOk.
        /// </summary>
        private static readonly CyCustErr m_ok = new CyCustErr(ID_OK, null, null, m_okMsg);

        private System.Exception m_exception ;
        private string m_msg ;
        private System.Diagnostics.StackTrace m_trace ;

        /// <summary>
        /// Created for back-compatibility. Calls CyCustErr(ID_FAIL, false, null, msg)
        /// </summary>
        public CyCustErr(string msg) : this(ID_FAIL, false, STACK_FRAMES_TO_SKIP, null, msg, null) {}

        /// <summary>
        /// Calls CyCustErr(errId, false, null, msg)
        /// </summary>
        public CyCustErr(int errId, string msg) : this(errId, false, STACK_FRAMES_TO_SKIP, null, msg, null) {}

        /// <summary>
        /// Calls CyCustErr(errId, captureStack, null, msg), msg can be passed
        /// through FormatFailure.
        /// </summary>
        public CyCustErr(int errId, bool captureStack, string msg) : this(errId, captureStack, STACK_FRAMES_TO_SKIP, null, msg, null) {}

        /// <summary>
        /// Calls the CyCustErr(ID_FAIL, false, null, msg).
        /// See FormatFailure for use.
        /// </summary>
        public CyCustErr(string fmt, params object[] args) : this (ID_FAIL, false, STACK_FRAMES_TO_SKIP, null, fmt, args) {}

        /// <summary>
        /// Calls the CyCustErr(errId, false, null, msg).
        /// See FormatFailure for use.
        /// </summary>
        public CyCustErr(int errId, string fmt, params object[] args) : this (errId, false, STACK_FRAMES_TO_SKIP, null, fmt, args) {}

        /// <summary>
        /// Calls the CyCustErr(errId, captureStack, null, msg).
        /// See FormatFailure for use.
        /// </summary>
        public CyCustErr(int errId, bool captureStack, string fmt, params object[] args) : this(errId, captureStack, STACK_FRAMES_TO_SKIP, null, fmt, args) {}
        
        /// <summary>
        /// Calls the CyCustErr(ID_FAIL, false, e, null)
        /// </summary>
        public CyCustErr(System.Exception e) : this (ID_FAIL, false, STACK_FRAMES_TO_SKIP, e, null, null) {}

        /// <summary>
        /// Calls the CyCustErr(errId, false, e, null)
        /// </summary>
        public CyCustErr(int errId, System.Exception e) : this (errId, false, STACK_FRAMES_TO_SKIP, e, null, null) {}

        /// <summary>
        /// Calls the CyCustErr(errId, captureStack, e, null)
        /// </summary>
        public CyCustErr(int errId, bool captureStack, System.Exception e) : this(errId, captureStack, STACK_FRAMES_TO_SKIP, e, null, null) {}

        /// <summary>
        /// Calls the CyCustErr(ID_FAIL, false, e, msg)
        /// </summary>
        public CyCustErr(System.Exception e, string msg) : this(ID_FAIL, false, STACK_FRAMES_TO_SKIP, e, msg, null) {}

        /// <summary>
        /// Calls the CyCustErr(errId, false, e, msg)
        /// </summary>
        public CyCustErr(int errId, System.Exception e, string msg) : this(errId, false, STACK_FRAMES_TO_SKIP, e, msg, null) {}

        /// <summary>
        /// Calls the CyCustErr(errId, captureStack, e, msg)
        /// </summary>
        public CyCustErr(int errId, bool captureStack, System.Exception e, string msg) : this(errId, captureStack, STACK_FRAMES_TO_SKIP, e, msg, null) {}

        /// <summary>
        /// Calls the CyCustErr(ID_FAIL, false, e, msg).
        /// See FormatFailure for use.
        /// </summary>
        public CyCustErr(System.Exception e, string fmt, params object[] args) : this (ID_FAIL, false, STACK_FRAMES_TO_SKIP, e, fmt, args) {}

        /// <summary>
        /// Calls the CyCustErr(errId, false, e, msg).
        /// See FormatFailure for use.
        /// </summary>
        public CyCustErr(int errId, System.Exception e, string fmt, params object[] args) : this (errId, false, STACK_FRAMES_TO_SKIP, e, fmt, args) {}

        /// <summary>
        /// Calls the CyCustErr(errId, captureStack, e, msg).
        /// See FormatFailure for use.
        /// </summary>
        public CyCustErr(int errId, bool captureStack, System.Exception e, string fmt, params object[] args) : this(errId, captureStack, STACK_FRAMES_TO_SKIP, e, fmt, args) {}

        /// <summary>
        /// Every constructor overwrites this.
        /// </summary>
        private int m_errId = ID_FAIL ;
        /// <summary>
        /// Creates a CyCustErr from and argument list. fmtOrMsg is first used
        /// as a msg, and it is output unchanged if no args are supplied. If args
        /// are supplied, it is used as a format string for
        /// string.Format(fmtOrMsg, args). captureStack and stackFramesToSkip are
        /// used to produces a stack trace if necessary.
        /// If values specified through e are null and no message is produced through
        /// fmtOrMsg and args, then the message is set to the generic failure message.
        /// </summary>
        protected CyCustErr(
            int errId,
            bool captureStack,
            int stackFramesToSkip,
            System.Exception e,
            string fmtOrMsg,
            object[] args)
        {
            // Formats only when args is non-null, so a plain message containing braces is kept as
            // written. Example: ("Bad value {0}", 5) gives "Bad value 5". With args but a null
            // format, string.Format throws from here.
            if (args != null)
            {
                fmtOrMsg = string.Format(fmtOrMsg, args);
            }

            // Message precedence: the formatted or plain text, then the wrapped exception's
            // message, then the generic failure text.
            if (fmtOrMsg == null)
            {
                if (e != null)
                {
                    fmtOrMsg = e.Message;
                }
                else
                {
                    fmtOrMsg = m_unknownFailureMsg;
                }
            }

            m_errId = errId;
            m_exception = e;
            m_msg = fmtOrMsg;
            // Without captureStack no trace is taken, and HasStackTrace stays false.
            if (captureStack)
            {
                m_trace = new System.Diagnostics.StackTrace(stackFramesToSkip, true);
            }
        }

        /// <summary>
        /// Simply synthesizes a CyCustErr from component parts. No checking or
        /// additional processing is done.
        /// </summary>
        protected CyCustErr(
            int errId,
            System.Diagnostics.StackTrace stackTrace,
            System.Exception e,
            string msg)
        {
            m_errId = errId;
            m_trace = stackTrace;
            m_exception = e;
            m_msg = msg;
        }

        /// <summary>
        /// Synthesizes a CyCustErr from component pieces. See the protected
        /// constructor above.
        /// </summary>
        public static CyCustErr CreateFromCyErr(
            int errId,
            System.Diagnostics.StackTrace stackTrace,
            System.Exception e,
            string msg)
        {
            // The four-part constructor is protected and cannot be reached from outside. This
            // builds a throwaway error and overwrites all four fields. msg and stackTrace are kept
            // as given, null included, with no fallback message.
            CyCustErr error = new CyCustErr("");
            error.m_errId = errId;
            error.m_exception = e;
            error.m_msg = msg;
            error.m_trace = stackTrace;
            return error;
        }

        /// <summary>
        /// Returns the stack trace captured by the constructor, or null if one
        /// was not requested or could not be captured.
        /// </summary>
        public System.Diagnostics.StackTrace StackTrace
        {
            get { return m_trace; }
        }
        /// <summary>
        /// Returns true if captureStack was true when the constructor was called
        /// and a stack trace was successfully captured.
        /// </summary>
        public bool HasStackTrace
        {
            get { return m_trace != null; }
        }

        /// <summary>
        /// Returns the exceptio wrapped by the constructor, or null if there
        /// was no exception.
        /// </summary>
        public System.Exception WrappedException
        {
            get { return m_exception; }
        }
        /// <summary>
        /// Returns true if the exception paramter was not null when the constructor
        /// was called.
        /// </summary>
        public bool HasWrappedException
        {
            get { return m_exception != null; }
        }

        /// <summary>
        /// Returns the error id.
        /// </summary>
        public int ErrorId
        {
            get { return m_errId; }
        }

        /// <summary>
        /// Returns the error message.
        /// </summary>
        public string Message
        {
            get { return m_msg; }
        }

        /// <summary>
        /// Shortcut for Message.
        /// </summary>
        public override string ToString()
        {
            return m_msg;
        }

        public static CyCustErr Ok
        {
            get { return m_ok; }
        }

        // synonym for Ok
        public static CyCustErr OK
        {
            get { return Ok; }
        }

        /// <summary>
        /// Returns true iff ErrorId == ID_OK.
        /// </summary>
        public bool IsOk
        {
            get { return m_errId == ID_OK; }
        }

        // synonym for IsOk
        public bool IsOK
        {
            get { return IsOk; }
        }

        /// <summary>
        /// Returns true iff ErrorId != ID_OK.
        /// </summary>
        public bool IsNotOk
        {
            get { return !IsOk; }
        }

        // synonyms for IsNotOk
        public bool IsNotOK
        {
            get { return IsNotOk; }
        }

        /// <summary>
        /// Equality compares the ErrorId, stringized exception and message
        /// and the stack traces (using ToString()).
        /// </summary>
        public override bool Equals(object obj)
        {
            // A null argument is never equal. obj must be this instance's type or derived from it.
            // Then the id, message, exception text and trace text must all match.
            if (System.Object.ReferenceEquals(this, obj))
            {
                return true;
            }
            else if (System.Object.ReferenceEquals(obj, null))
            {
                return false;
            }
            else if (!this.GetType().IsInstanceOfType(obj))
            {
                return false;
            }
            else
            {
                CyCustErr lhs = this;
                CyCustErr rhs = (CyCustErr) obj;

                // Exceptions and traces compare by their text. Two errors wrapping different
                // exception objects with the same ToString are therefore equal.
                string lhsException = lhs.m_exception == null ? "" : lhs.m_exception.ToString();
                string rhsException = rhs.m_exception == null ? "" : rhs.m_exception.ToString();

                string lhsTrace = lhs.m_trace == null ? "" : lhs.m_trace.ToString();
                string rhsTrace = rhs.m_trace == null ? "" : rhs.m_trace.ToString();

                return lhs.m_errId == rhs.m_errId
                    && lhsException == rhsException
                    && lhs.m_msg == rhs.m_msg
                    && lhsTrace == rhsTrace;
            }
        }

        public override int GetHashCode()
        {
            // Hashes the same four parts that Equals compares, so equal errors hash alike.
            string exception = m_exception == null ? "" : m_exception.ToString();
            string stack = m_trace == null ? "" : m_trace.ToString();
            return m_errId.GetHashCode() ^ exception.GetHashCode() ^ m_msg.GetHashCode() ^ stack.GetHashCode();
        }

        public static bool operator ==(CyCustErr a, CyCustErr b)
        {
            // a is checked before calling a.Equals so a null left side does not throw. Two nulls
            // are equal.
            if (System.Object.ReferenceEquals(a, null))
            {
                if (System.Object.ReferenceEquals(b, null))
                {
                    return true;
                }
                return false ;
            }
            else
            {
                return a.Equals(b);
            }
        }

        public static bool operator !=(CyCustErr a, CyCustErr b)
        {
            // Mirrors operator ==: two nulls are not unequal, and one null against a non-null is.
            if (System.Object.ReferenceEquals(a, null))
            {
                if (System.Object.ReferenceEquals(b, null))
                {
                    return false;
                }
                return true ;
            }
            else
            {
                return ! a.Equals(b);
            }
        }
    }
}
