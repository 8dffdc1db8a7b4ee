using System.Xml.Serialization;
using System.Windows.Forms;

namespace LIN_v1_30
{
    #region Enumerations
    /// <summary>
    /// Defines types of LIN files for common dialogs.
    /// </summary>
    public enum GarlaBexFileType
    {
        /// <summary>
        /// Selects the file kind used by the common file dialogs.
        /// </summary>
        LDF,
        NCF
    }

    /// <summary>
    /// Signal errors enumeration
    /// </summary>
    public enum SignalDropResults
    {
        /// <summary>
        /// Ok is 0. Any other value names why a signal drop was refused.
        /// </summary>
        Ok = 0,	                        // Signal successfully dropped	
        ErrUnknownObject,	            // Inner error DataGridView
        ErrOutOfFrame,	                // Try drag signal outside of used range into Data Grid View
        ErrPlaceIsNotFree,	            // Attempt to place signal to used by other signals place
        ErrReachedEndOfFrame,	        // Invalid drop location - go out of frame range
        ErrDoesntFitBetweenNeighbours,	// Drop location reached place owned to another signals
        ErrByteArrayMustBeByteAligned,	// Signals of "byte array" type must be within one frame and must be aligned on byte boundaries
        ErrDupSignalsNamesInDataFrame,	// Frames must not contain the multiple signals with the same name
        ErrDupSignalsOverNonPublishFrame,// Signals on non Publish frames cannot overlap
        ErrNotAllowedFrameDirection		// Attempt to drop signal onto unallowable direction frame (this signal shouldn't belongs to this direction)
    };
    #endregion
}
