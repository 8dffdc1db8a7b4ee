using System;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Holds an allow/deny decision for a user event, optionally deferring it to a delegate.
    /// </summary>
    public class CyIsValidDispatch
    {
        public enum CyDispatchOption
        {
            TRUE,           //  allow this user event to occur
            FALSE,          //  deny this user event from occurring
            BASE,           //  delegate the decision to the base class (also known as allow default)
            DELEGATE,       //  delegate the decision to a delegate
            True = TRUE,
            False = FALSE,
            Check = BASE,
            Delegate = DELEGATE,
        }

        /// <summary>
        /// The delegate is only meaningful with DELEGATE; this class never checks that one is
        /// supplied for that option.
        /// </summary>
        public CyIsValidDispatch(CyDispatchOption option, Func<bool> dlg)
        {
            m_option = option;
            m_delegate = dlg;
        }

        public CyIsValidDispatch(CyDispatchOption option) : this(option, null) { }

        public CyDispatchOption Option
        {
            get { return m_option; }
        }

        public Func<bool> Delegate
        {
            get { return m_delegate; }
        }

        private CyDispatchOption m_option;
        private Func<bool> m_delegate;
    }
}
