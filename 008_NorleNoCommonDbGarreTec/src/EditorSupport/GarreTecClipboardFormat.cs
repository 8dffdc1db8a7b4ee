using System;

namespace NorleNo.Common.Db.GarreTec.EditorSupport
{
    //! Clipboard format identifiers.
    /*!
     * Identifiers to be used when determining the format of the clippboard 
     * contents.
     */
    [Flags]
    public enum GarreTecClipboardFormat
    {
        /// <summary>
        /// Flags values are powers of two so formats can be combined, e.g. SYMBOL | SCHEMATIC is 6;
        /// a new format needs the next free bit, 8.
        /// </summary>
        NONE = 0,
        GDE = 1,            // GD Editor
        SYMBOL = 2,         // Symbol (graphics, etc..., no connections)
        SCHEMATIC = 4,      // Schematic connection information
    }
}
