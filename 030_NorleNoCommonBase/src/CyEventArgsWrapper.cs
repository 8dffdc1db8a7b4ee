using System;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Class to hold a EventArgs object along with extra information about the event, e.g. Handled.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CyEventArgsWrapper<T> : EventArgs where T : EventArgs
    {
        public T Args
        {
            get { return m_e; }
        }

        public bool Handled
        {
            get
            {
                return m_handled;
            }
            set
            {
                m_handled = value;
            }
        }

        public CyEventArgsWrapper(T args)
        {
            m_e = args;
            m_handled = false;
        }

        #region Private member variables
        private T m_e;
        private bool m_handled;
        #endregion
    }

    /// <summary>
    /// Generic event args to send an event with a value.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CyValueEventArgs<T> : EventArgs
    {
        public T Value
        {
            get { return m_value; }
        }
        public CyValueEventArgs(T value)
        {
            m_value = value;
        }

        #region Private member variables
        private T m_value;
        #endregion
    }
}
