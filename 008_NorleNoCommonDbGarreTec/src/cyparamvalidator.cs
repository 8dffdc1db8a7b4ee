using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Parameter validator: a predicate and the message shown when it is not satisfied.
    /// </summary>
    [Guid("F9A50868-1AD8-4a87-A144-270FD2ECF4B9")]
    [CyTypeMapper]
    [CySerializable]
    public class CyParamValidator : ICyCloneable<CyParamValidator>, ICloneable
    {
        #region Properties

        public string Predicate
        {
            get { return m_predicate; }
            set { m_predicate = value; }
        }

        public string FailureMessage
        {
            get { return m_failureMessage; }
            set { m_failureMessage = value; }
        }

        #endregion

        #region Members

        string m_predicate;             // Property predicate
        string m_failureMessage;        // Message when property predicate not satisfied

        #endregion

        #region Constructors

        /// <summary>
        /// The serialization constructor leaves both fields unset, and the archiver is expected to
        /// fill them.
        /// </summary>
        protected CyParamValidator(CyArchiver ar)
        {

        }

        public CyParamValidator(string pred, string msg)
        {
            m_predicate = pred;
            m_failureMessage = msg;
        }

        /// <summary>
        /// Strings are immutable, so copying the references yields an independent validator.
        /// </summary>
        public CyParamValidator(CyParamValidator copy)
        {
            m_predicate = copy.m_predicate;
            m_failureMessage = copy.m_failureMessage;

        }
        #endregion

        #region Interface ICyCloneable<CyParamValidator>

        /// <summary>
        /// Generates a clone of this object.
        /// </summary>
        /// <returns></returns>
        public CyParamValidator Clone()
        {
            // The clone goes through the copy constructor, not the archiver.
            return new CyParamValidator(this);
        }
        #endregion

        #region Interface ICloneable

        /// <summary>
        /// Generates a clone of this object.
        /// </summary>
        /// <returns></returns>
        Object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion

    }
}
