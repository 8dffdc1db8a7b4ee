/*
 * Holds either a value of type T or a CyErr explaining why there is none. A result counts as ok
 * when its error is null or is itself ok. Reading Value on a failed result throws
 * InvalidOperationException, so callers check IsOk first; the properties that differ only in case
 * are aliases.
 */
using System;

namespace NorleNo.Common.Base
{
    public class CyRsltOrErr<T>
    {
        #region Public data

        public T Value
        {
            get
            {
                if (!IsOk)
                    throw new InvalidOperationException("Value is not available due to an error.");
                return m_value;
            }
        }

        public CyErr Error
        {
            get; private set;
        }

        public bool IsOk
        {
            get { return (Error == null) || Error.IsOk; }
        }

        public bool IsOK
        {
            get { return IsOk; }
        }

        public bool IsNotOk
        {
            get { return !IsOk; }
        }

        public bool IsNotOK
        {
            get { return IsNotOk; }
        }

        #endregion

        #region Constructors

        public CyRsltOrErr(T value)
        {
            m_value = value;
            Error = CyErr.Ok;
        }

        /// <summary>
        /// Passing null or an ok CyErr here gives an ok result whose Value is default(T).
        /// </summary>
        public CyRsltOrErr(CyErr error)
        {
            Error = error;
        }

        public CyRsltOrErr(Exception error)
        {
            Error = new CyErr(error);
        }

        #endregion

        #region Public functions

        public static CyRsltOrErr<T> GetError(string format, params object[] args)
        {
            return new CyRsltOrErr<T>(new CyErr(string.Format(format, args)));
        }

        /// <summary>Lifts f to results: a value is mapped by f, an error is passed on.</summary>
        public static Func<CyRsltOrErr<T>, CyRsltOrErr<U>> Fmap<U>(Func<T, U> f)
        {
            // f runs only for ok inputs; a failed input's error object is passed on as it is, not
            // rebuilt.
            return r => r.IsOk ? new CyRsltOrErr<U>(f(r.Value)) : new CyRsltOrErr<U>(r.Error);
        }

        #endregion

        #region Object overrides

        public override string ToString()
        {
            // A failed result prints its error; an ok result prints its value through
            // Convert.ToString.
            return IsNotOk ? Error.ToString() : Convert.ToString(Value);
        }

        #endregion

        #region Private data

        private readonly T m_value;

        #endregion
    }
}
