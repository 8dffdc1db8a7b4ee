using System;

namespace CapSense.Tuner.Communication
{
    /// <summary>
    /// Represent a part of the communication with the device.
    /// Used to exchange the data between the chained down and up services.
    /// </summary>
    public class CyMailbox
    {
        #region Variables

        /// <summary>
        /// Holds null or an array. The lock below guards only the swap of this reference, not the
        /// array contents.
        /// </summary>
        private byte[] m_data;

        /// <summary>
        /// Local clock time, taken once at construction. Later changes to Data do not update it.
        /// </summary>
        private DateTime m_createdTime;

        #endregion

        #region Properties

        private object m_sync = new object();

        /// <summary>
        /// Gets or sets the data carried by this mailbox.
        /// </summary>
        public byte[] Data
        {
            get
            {
                lock (m_sync)
                {
                    return m_data;
                }
            }
            set
            {
                lock (m_sync)
                {
                    m_data = value;
                }
            }
        }

        /// <summary>
        /// Gets the length of the data carried by this mailbox.
        /// </summary>
        public int Length
        {
            get
            {
                // Null data reports 0, so Length alone cannot tell a cleared mailbox from a
                // zero-size array.
                if (!Object.ReferenceEquals(null, Data))
                {
                    return Data.Length;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty (returns true if the carried data is empty).
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // True both for null data and for a zero-length array.
                return !(!Object.ReferenceEquals(null, Data) && Data.Length > 0);
            }
        }

        /// <summary>
        /// Gets the date/time when this mailbox was created.
        /// </summary>
        public DateTime CreatedTime
        {
            get
            {
                return m_createdTime;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CyMailbox"/> class.
        /// </summary>
        public CyMailbox() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CyMailbox"/> class.
        /// </summary>
        /// <param name="data">The data to be carried by this instance.</param>
        public CyMailbox(byte[] data)
        {
            m_createdTime = DateTime.Now;

            this.Data = data;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CyMailbox"/> class.
        /// </summary>
        /// <param name="size">The size of the data to be carried by this instance.</param>
        public CyMailbox(int size)
            : this()
        {
            // Runs after this(), so the creation time is set first. A negative size throws
            // OverflowException.
            this.Data = new byte[size];
        }

        #endregion

        /// <summary>
        /// Clears the data from this mailbox.
        /// </summary>
        public void Clear()
        {
            this.Data = null;
        }
    }
}
