using System.Drawing;

namespace LIN_v5_0
    {
        /// <summary>
        /// This interface defines the RemoveSignal method for containers. 
        /// This method is used for updating signals.
        /// </summary>
        public interface ICySignalContainer
        {
        /// <summary>
        /// This function removes selected signal from the container.
        /// </summary>
        /// <param name="signal">
        /// The signal which should be removed.
        /// </param>
        void RemoveSignal(CySignal signal);
        /// <summary>
        /// This property return rectangle representing the drawing area of the container.
        /// </summary>
        /// <value>The draw rectangle.</value>
        Rectangle DrawRectangle { get; }
        }
    }
