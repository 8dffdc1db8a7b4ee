/*
 * Read-only description of a port type: its type string, its transfer protocols and the control
 * adapters for its settings tabs, plus string names for FX2LP-based port types.
 */
using System.Collections.Generic;
using PP_PC_Wrapper.Controls;
using PP_Accessor;

namespace PP_PC_Wrapper.Ports
{
    //Port-specific Read-Only data for 
    //Protocols, Control PCs, and Controls Tabs
    struct CyPortType
    {
        public readonly string TYPE;
        public readonly CyTransferProtocol PROTOCOLS;
        /// <summary>
        /// Readonly fixes only the list reference; items can still be added or removed.
        /// </summary>
        public readonly List<IControlAdapter> CONTROLS;

        public CyPortType(string type, CyTransferProtocol protocols, List<IControlAdapter> controls )
        {
            TYPE      = type;
            PROTOCOLS = protocols;
            CONTROLS  = controls;
        }
    }

    /// <summary>
    /// Holds only constant type strings.
    /// </summary>
    class CyPortsFX2LP
    {
        public const string FTK3   = "FirstTouch3";
        public const string FTK5   = "FirstTouch5";
        public const string DVK3   = "DVKProg";
        public const string DVK5   = "DVKProg5";
        public const string GFX2LP = "Gen-FX2LP";
    }
}
