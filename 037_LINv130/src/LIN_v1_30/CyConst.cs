using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;
using cydsextensions;

namespace LIN_v1_30
{
    /// <summary>
    /// Defines Global LIN constants
    /// </summary>
    public struct CyConst
    {
        // common minimal and maximum values for all LIN-components parameters
        public const int INT_MIN_BAUD_RATE_VALUE = 1000;
        /// <summary>
        /// Valid baud rate range is 1000..20000.
        /// </summary>
        public const int INT_MAX_BAUD_RATE_VALUE = 20000;
        public const int INT_MIN_CLOCK_DIVIDER_VALUE = 75; // same for any LIN-compoenent
        /// <summary>
        /// Frame data length is 1..8 bytes.
        /// </summary>
        public const int INT_MIN_FRAME_LENGTH = 1;
        public const int INT_MAX_FRAME_LENGTH = 8;


        public const int INT_MIN_SUPPLIER_ID = 0;
        /// <summary>
        /// 0x7FFF = 32767, the same limit as CyServicesConstants.INT_MAX_SUPPLIER_ID.
        /// </summary>
        public const int INT_MAX_SUPPLIER_ID = 0x7FFF;

        public const int INT_MIN_FUNCTION_ID = 0;
        /// <summary>
        /// 0xFFFF = 65535, the same as CyServicesConstants.INT_MAX_FUNCTION_ID.
        /// </summary>
        public const int INT_MAX_FUNCTION_ID = 0xFFFF;

        public const int INT_MIN_VARIANT = 0;
        /// <summary>
        /// 0xFF = 255, the same as CyServicesConstants.INT_MAX_VARIANT.
        /// </summary>
        public const int INT_MAX_VARIANT = 0xFF;

        /// <summary>
        /// Valid NAD range is therefore 0x01..0x7F.
        /// </summary>
        public const int INT_NAD_MIN = 0x00 + 1; // 0x00 is "broadcast" address
        public const int INT_NAD_MAX = 0x7F; // greater than 0x7F usually is "reserved" 


        public const int INT_MIN_FRAME_ID = 0;
        public const int INT_MAX_FRAME_ID = 0x3B; // maximum is 0x3B == 59 

        public const int INT_MIN_MESSAGE_BUFF_VALUE = 6; // 6 byte is minimum value for "Len" + "NAD" + "PCI" + 3 bytes 
        /// <summary>
        /// 0xFFF = 4095, equal to the Maximum of the max message length control.
        /// </summary>
        public const int INT_MAX_MESSAGE_BUFF_VALUE = 0xFFF; 
    };


    /// <summary>
    /// Common constants of the customizer tabs.
    /// </summary>
    public struct CyCommonConstants
    {
        /// <summary>
        /// Tab indexes used for the frames and signals tabs.
        /// </summary>
        public const int TAB_IDEX_FRAMES = 2;
        public const int TAB_IDEX_SIGNALS = 3;

        /// <summary>
        /// Implies that item with such name is not present in the string resource.
        /// </summary>
        public const string STR_NOT_AVAILABLE = "N/A";

        public const int PROJ_SETTING_ARE_SAME = 0;
    }


    /// <summary>
    /// Baud rate constants.
    /// </summary>
    public struct CyBaudRateConstants
    {
        /// <summary>
        /// Baud rate used when J2602 compliance is on.
        /// </summary>
        public const int INT_J2602_COMPLIANCE_BAUD_RATE = 10417;
        /// <summary>
        /// As a fraction 0.02 is 2 %, about 208 baud at 10417.
        /// </summary>
        public const float FLOAT_BAUD_RATE_INACCURACY = 0.02f;
    }


    /// <summary>
    /// Core API type names.
    /// </summary>
    public struct CyGeneralConstants
    {
        public const string CORE_API_TYPE_STATIC = "Static API";
        public const string CORE_API_TYPE_DYNAMIC = "Dynamic API";
        public const string CORE_API_TYPE_BOTH = "Static and Dynamic API";
    }



    /// <summary>
    /// Diagnostic Management Service Event Structure J2602_100 (Configuration Services).
    /// </summary>
    public struct CyServicesConstants
    {
        // Valid Supplier ID
        public const int INT_MIN_SUPPLIER_ID = 0;
        public const int INT_MAX_SUPPLIER_ID = 32767;

        // Valid Function ID
        public const int INT_MIN_FUNCTION_ID = 0;
        public const int INT_MAX_FUNCTION_ID = 65535;

        // Valid Variant
        public const int INT_MIN_VARIANT = 0;
        public const int INT_MAX_VARIANT = 255;

        /// <summary>
        /// For "Identify" servise field lengths.
        /// </summary>
        public const int INITIAL_NAD_SIZE = 1;
        /// <summary>
        /// Identify field sizes total 1 + 4 + 2 + 2 + 1 = 10 bytes.
        /// </summary>
        public const int SERIAL_NUM_SIZE = 4;
        public const int SUPPLIER_ID_SIZE = 2;
        public const int FUNCTION_ID_SIZE = 2;
        public const int VARIANT_ID_SIZE = 1;
    }



    #region Enumerations

    /// <summary>
    /// Defines type of signal (Z7.2.1.3.1).
    /// </summary>
    public enum CySignalType
    {
        /// <summary>
        /// Description text shown for each member; SignalTypes uses the same texts.
        /// </summary>
        [DescriptionAttribute("Scalar")]
        SCALAR = 0,
        [DescriptionAttribute("ByteArray")]
        BYTE_ARRAY
    };

    /// <summary>
    /// Using to describe initial value of signal (Z7.2.1.3.1)
    /// </summary>
    public enum CyInitValueType
    {
        SCALAR = 0,                    //Signal is type "scalar variable"
        ARRAY = 1                      //Signal is type "array"
    };

    /// <summary>
    /// Identifies the type of frame (Z7.3.1.3).
    /// </summary>
    public enum CyFrameType
    {
        /// <summary>
        /// XmlEnum strings are the serialized names: renaming members keeps saved data readable,
        /// changing the strings does not.
        /// </summary>
        [DescriptionAttribute("Unconditional")]
        [XmlEnum("Unconditional")]
        UNCONDITIONAL = 0,             //Unconditional frame
        [DescriptionAttribute("Event-triggered")]
        [XmlEnum("Event-triggered")]
        EVENT_TRIGGERED = 1     //Event-triggered frame
    };

    /// <summary>
    /// Defines frame discriptors for displaing in Frames Tab (Z7.3.1.3)
    /// </summary>
    public enum DataFrameTypes
    {
        [DescriptionAttribute("Unconditional")]
        Unconditional = 0,
        [DescriptionAttribute("Event-Triggered")]
        EventTriggered = 1

    };

    /// <summary>
    /// Defines the direction in which the data is transferred (L-Z7.3.1.1)
    /// </summary>
    public enum CyFrameDirection
    {
        /// <summary>
        /// Serialized as "Publish"/"Subscribe" through XmlEnum.
        /// </summary>
        [DescriptionAttribute("Publish")]
        [XmlEnum("Publish")]
        PUBLISH = 0,                    
        [DescriptionAttribute("Subscribe")]
        [XmlEnum("Subscribe")]
        SUBSCRIBE = 1                   
    };

    /// <summary>
    /// Same numeric values as CyFrameDirection, but without XmlEnum names.
    /// </summary>
    public enum DataFrameDirection
    {
        [DescriptionAttribute("Publish")]
        Publish = 0,
        [DescriptionAttribute("Subscribe")]
        Subscribe = 1
    };
 


    /// <summary>
    /// Indicates sort order for different parameters
    /// </summary>
    public enum SignalsSortOrder
    {
        /// <summary>
        /// Description text is what the sort selector displays.
        /// </summary>
        [DescriptionAttribute("No sort")]
        None = 0,
        [DescriptionAttribute("Sort by Names")]
        Name= 1,
        [DescriptionAttribute("Sort by Lengths")]
        Length = 2,
        [DescriptionAttribute("Sort by Types")]
        Type = 3
    }

    /// <summary>
    /// For creation Standard or Diagnostic frame.
    /// </summary>
    public enum SignalTypes
    {
        [DescriptionAttribute("Scalar")]
        Scalar,
        [DescriptionAttribute("ByteArray")]
        ByteArray
    };


    /// <summary>
    /// Attributes which are used in Diagnostic: Master Request, Slave Response frames
    /// and Standard frames (Z7.2.1.3.1).
    /// </summary>
    public enum CySignalAttribute
    {
        /// <summary>
        /// Undefined
        /// </summary>
        [DescriptionAttribute("User Signal")]
        USER_SIGNAL = 0,
        /// <summary>
        /// Error in the response (Signal "ResponseError", Bit 6 J2602_9 L1.2)
        /// </summary>
        [DescriptionAttribute("Response Error")]
        RESPONSE_ERROR = 1,
        /// <summary>
        /// Indicates J2602 specific bits (Signal "J2602Status", Bits 1..5 and 7 J2602_9 L1.2)
        /// </summary>
        [DescriptionAttribute("J2602 Status")]
        J2602_STATUS = 2
    }; 
    #endregion

        /// <summary>
    /// Maps column names (resource names) to column indexes.
    /// </summary>
    public enum CyDgvColumnsOffsets
    {
        /// <summary>
        /// Values are DataGridView column indexes, so reordering members remaps columns.
        /// </summary>
        [DescriptionAttribute("Index")]
        INDEX               = 0,

        [DescriptionAttribute("Name")]
        NAME                = 1,

        [DescriptionAttribute("Default ID")]
        DEFAULT_ID          = 2,

        [DescriptionAttribute("Message ID")]
        MESSAGE_ID          = 3,

        [DescriptionAttribute("Direction")]
        DIRECTION           = 4,

        [DescriptionAttribute("Length")]
        LENGTH              = 5,

        [DescriptionAttribute("Type")]
        TYPE                = 6,

        [DescriptionAttribute("Association")]
        ASSOCIATION         = 7,
    };


    /// <summary>
    /// Defines a specific scheme with unique structure representing a LIN frame (Z7.3.1.3)
    /// </summary>
    internal struct CyFrameLDFInfo
    {
        public int   MessageID;        // Frame Message ID
        public string    PublishedBy;    // Publisher Node Name
    }

    /// <summary>
    /// Handles Windows messages
    /// </summary>
    public struct CyWM_Messages
    {
        /// <summary>
        /// The WM_HSCROLL message is sent when user dragged/clicked on the horizontal scroll bar.
        /// </summary>
        public const Int32 WM_HSCROLL = 0x0114;
        /// <summary>
        /// Win32 vertical scroll message.
        /// </summary>
        public const Int32 WM_VSCROLL = 0x0115;
        /// <summary>
        /// The WM_MOUSEWHEEL message is sent when user rotates the mouse wheel on mouse scroll
        /// </summary>
        public const Int32 WM_MOUSEWHEEL = 0x020A;
    };

}
