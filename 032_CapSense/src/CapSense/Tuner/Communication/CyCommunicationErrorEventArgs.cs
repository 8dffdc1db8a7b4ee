using System;

namespace CapSense.Tuner.Communication
{
    /// <summary>
    /// Event args object for when communication errors occur within the application.
    /// </summary>
    public class CyCommunicationErrorEventArgs : EventArgs
    {
        /// <summary>
        /// The default constructor for the class
        /// </summary>
        public CyCommunicationErrorEventArgs()
        {
        }

        /// <summary>
        /// A constructor
        /// </summary>
        /// <param name="errorCode">The error that was caused</param>
        public CyCommunicationErrorEventArgs(CyECommError errorCode)
        {
            // With the parameterless constructor, ErrorCode keeps the default value of
            // CyECommError, the member equal to zero, until it is set.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Gets and sets the error code for the event args
        /// </summary>
        public CyECommError ErrorCode { get; set; }
    }
}
