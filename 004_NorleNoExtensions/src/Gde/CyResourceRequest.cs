/*
 * Describes one request for a resource type, with flags marking it required or user-specified, a
 * satisfied flag that starts false, and a free Tag. Requests order so that user ones come first,
 * then required ones, then the rest.
 */
using System;

namespace NorleNo.Extensions.Gde
{
    public class CyResourceRequest : IComparable<CyResourceRequest>, IComparable
    {
        private String m_rqtType;

        private Boolean m_required;

        private Boolean m_user;

        private Boolean m_satisfied;

        private Object m_tag;

        public CyResourceRequest(String rqtType, Boolean isRequired, Boolean isUser)
        {
            m_rqtType = rqtType;
            m_required = isRequired;
            m_user = isUser;
            m_satisfied = false;
        }

        public String Type
        {
            get { return m_rqtType; }
        }

        public Object Tag
        {
            get
            {
                return m_tag;
            }
            set
            {
                m_tag = value;
            }
        }

        public Boolean Required
        {
            get
            {
                return m_required;
            }
        }

        public Boolean User
        {
            get
            {
                return m_user;
            }
        }

        public Boolean Satisfied
        {
            get
            {
                return m_satisfied;
            }
        }

        /// <summary>
        /// The only way to change Satisfied after construction.
        /// </summary>
        public void pvt_SetSatisfied(Boolean wasSatisfied)
        {
            m_satisfied = wasSatisfied;
        }

        public int CompareTo(CyResourceRequest other)
        {
            if (Object.ReferenceEquals(other, null))
            {
                // Everything is greater than null.
                return 1;
            }

            // User outranks Required when both are set. For example, a user request against a
            // required one gives 0 - 1 = -1, so the user request sorts first; two optional
            // requests give 0.
            int myValue = User     ? 0 /* User resources come first. */ :
                          Required ? 1 /* Then required resources. */ :
                                     2 /* Then all other resources. */;

            int otherValue = other.User     ? 0 :
                             other.Required ? 1 :
                                              2;

            return myValue - otherValue;
        }

        int IComparable.CompareTo(Object obj)
        {
            // A null argument is passed on and compares greater; an object of any other type
            // throws InvalidCastException.
            return CompareTo((CyResourceRequest)obj);
        }
    }
}
