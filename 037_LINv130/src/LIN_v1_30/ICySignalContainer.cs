using System;
using System.Drawing;

namespace LIN_v1_30
{
    /// <summary>
    /// Object that holds signals.
    /// </summary>
    public interface ICySignalContainer
    {
        /// <summary>
        /// Area in which the container draws its signals.
        /// </summary>
        Rectangle DrawRectangle
        {
            get;
        }
        void RemoveSignal(CySignal signal);
    }
}
