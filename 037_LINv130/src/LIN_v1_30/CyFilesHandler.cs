/*
 * Holds the constant tables and the XML-serialisable data model for the LIN settings. CyFrameInfo
 * and CySignalInfo are the per-row records, and GarlaBexProperties is the root that owns the seven
 * property sheets and links each back to itself. Sheet values are changed through SetValue or
 * SetArrayValue. These raise PropertyChanged with a "name,value" string, which GarlaBexParameters
 * turns into an instance parameter write. Cloning and comparison both go through an XML round trip
 * with CySerializeDeserializeObject. PropertiesClone instead copies member by member through
 * reflection.
 */
using System.Xml;
using System;
using System.Drawing;
using NorleNo.Extensions;
using System.Timers;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Data;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System.IO.Compression;

namespace LIN_v1_30
{
    public struct CyClockConstants
    {
        public const string CMX_VC3_SRC_SYSCLK_DIV_1 = "SysClk/1";

        //Clock sources
        public const string STR_SYS_CLK_SOURCE_INTERNAL = "Internal 24_MHz";
        public const string STR_SYS_CLK_SOURCE_EXTERNAL = "External P1[4]";

        //Clock accuracies
        public const decimal ULONG_SYS_CLK_89063HZ = 89063; //clock trim
        public const decimal ULONG_SYS_CLK_25200000HZ = 25200000;

        public const decimal ULONG_SYS_CLK_24MHZ = 24000000;
        public const decimal ULONG_SYS_CLK_6MHZ = 6000000;

        public const int INT_VC3_MAX_AUTO_BR_SYNC_USED = 222; //221.15
        public const int INT_VC3_MAX_AUTO_BR_SYNC_NOT_USED = 256;  //255.875
        public const int INT_VC3_MIN_AUTO_BR_SYNC_USED = 100; //99.5
        public const int INT_VC3_MIN_AUTO_BR_SYNC_NOT_USED = 1;

        //VC1
        public const int INT_VC1_MIN_VALUE = 2;
        public const int INT_VC1_MAX_VALUE = 16;
        /// <summary>
        /// Allowed baud rate range, 1000 to 20000 inclusive.
        /// </summary>
        public const int INT_MIN_BAUD_RATE_VALUE = 1000;
        public const int INT_MAX_BAUD_RATE_VALUE = 20000;
        public const int INT_SERVICE_FRAMES_COUNT = 2;

        public const int INT_BUS_INACTIVITY_TIME = 7; // 7 sec.

        //attributes values
        public const string CMX_VC3_SRC_VC1 = "VC1";
        public const string CMX_VC3_PARAM_NAME = "VC3 Divider";
        public const string CMX_VC1_PARAM_NAME = "VC1= SysClk/N";
        public const string CMX_VC3_SOURCE_PARAM_NAME = "VC3 Source";
    }
	
    public struct CyFramesConstants
    {
        public const int DEFAULT_ID_MIN = 0;
        /// <summary>
        /// IDs 0 to 59 give exactly LIN_FRAMES_MAX_COUNT slots.
        /// </summary>
        public const int DEFAULT_ID_MAX = 59; //CyFramesConstants.LIN_FRAMES_MAX_COUNT - 1
        public const int MESSAGE_ID_MIN = 0;
        /// <summary>
        /// Largest value that fits in 16 bits; stored in the uint m_messageID.
        /// </summary>
        public const int MESSAGE_ID_MAX = 0xffff;
        
        public const int FRAME_LENGTH_MIN = 1;
        public const int FRAME_LENGTH_MAX = 8;

        public const string DEFAULT_FRAME_NAME = "Frame_N";
        public const string HEX_PREFIX = "0x";
        public const int LIN_FRAMES_MAX_COUNT = 60;

        /// <summary>
        /// Same 1 to 8 range as FRAME_LENGTH_MIN and FRAME_LENGTH_MAX; both pairs exist and hold
        /// equal values.
        /// </summary>
        public const int INT_MIN_FRAME_LENGTH = 1;

        public const int INT_MAX_FRAME_LENGTH = 8;

        public const int DEFAULT_FRAME_LEN_VALUE = 8;
        
        /// <summary>
        /// Cell colours for frame grids: invalid input is shaded bisque, read-only cells use the
        /// system control colour.
        /// </summary>
        public static readonly Color INVALID_CELL_COLOR = Color.Bisque;
        public static readonly Color READ_ONLY_CELL_COLOR = SystemColors.Control;
        public static readonly Color DEFAULT_CELL_COLOR = SystemColors.Menu;
        public static readonly Color CELL_TEXT_COLOR_BLACK = Color.Black;
        public static readonly Color CELL_TEXT_COLOR_RED = Color.Red;
        
        public static readonly Color FRAME_NAME_TEXT_ERR_COLOR = Color.Red;
        public const int INT_FRAME_CONFIG_SIZE = 3;
    }

    public struct CyTransportLayerConstants
    {
        public const ushort INT_MIN_LEN_RAW_TL_API_QUEUE_DATA_BUFF = 8;
        public const int INT_MIN_LEN_ALL_TL_API_DATA_BUFF = 6;

        public const string STR_COOKED_TRANSPOR_LAYER_API = "Cooked Transport Layer API";

        // Diagnostic NAD Ranges for different frame counts
        public static readonly string[] INT_ARRAY_INIT_NAD_RANGE_TO_4_FRAMES =  new string[]{"0x60", "0x61", "0x62", "0x63", "0x64", 
                                                                                             "0x65", "0x66", "0x67", "0x68", "0x69", 
                                                                                             "0x6A", "0x6B", "0x6C", "0x6D", "0x6E", 
                                                                                             "0x6F"};
        public static readonly string[] INT_ARRAY_INIT_NAD_RANGE_TO_8_FRAMES =  new string[]{"0x60", "0x62", "0x64", "0x66", "0x68", 
                                                                                             "0x6A", "0x6C", "0x6E", "0x6F"};
        public static readonly string[] INT_ARRAY_INIT_NAD_RANGE_TO_16_FRAMES = new string[]{"0x60", "0x64", "0x68", "0x6E", "0x6F"};
        
        public static readonly string[] INT_ARRAY_INIT_NAD_RANGE_FROM_16_FRAMES = new string[]{"0x6E", "0x6F"};

        /// <summary>
        /// Mutable static with no initializer here, so it is null until some code assigns it.
        /// </summary>
        public static string[] INT_ARRAY_INIT_NAD_NORMAL_RANGE;
    }

    #region CyImportLDFBGWorkerObject

    /// <summary>
    /// Bundles one imported file's name, source, type, resulting object and error list so they
    /// travel as a single object.
    /// </summary>
    class CyImportBGWorkerObject
    {
        public string FileName;
        public string FileSource;
        public List<GarlaBexFileError> ErrorList;

        public GarlaBexFileType FileType;
        public Object LDFNCFObject;
    }

    #endregion

    #region Frame

    /// <summary>
    /// One row of the frames table, written to XML as attributes of a frame element.
    /// </summary>
    public class CyFrameInfo
    {
        #region Frame parameters

        [XmlIgnore]
        public const string NONE_CELL_STR = "None";
        [XmlIgnore]
        public const string PUBLISH_CELL_STR = "Publish";
        [XmlIgnore]
        public const string SUBSCRIBE_CELL_STR = "Subscribe";
        [XmlIgnore]
        public const string UNCONDITIONAL_CELL_STR = "Unconditional";
        [XmlIgnore]
        public const string EVENT_TRIGGERED_CELL_STR = "Event-Triggered";
        #endregion

        
        [XmlAttribute("Index")]
        public int m_index;

        [XmlAttribute("Name")]
        public string m_name;

        [XmlAttribute("DefaultID")]
        public int m_defaultID;

        [XmlAttribute("MessageID")]
        public uint m_messageID;

        [XmlAttribute("Direction")]
        public CyFrameDirection m_direction;
        
        [XmlAttribute("Length")]
        public int m_length;
        
        [XmlAttribute("Type")]
        public CyFrameType m_type;

        [XmlAttribute("Association")]
        public string m_association;

        public CyFrameInfo()
        {
        }

        /// <summary>
        /// Builds a default frame from its index, e.g. index 3 gives name "Frame3" and message ID
        /// 3. It is a published, unconditional frame with association "None".
        /// </summary>
        public CyFrameInfo(int index, int defaultID, int length)
        {
            m_index = index;
            m_name = "Frame" + index;
            m_defaultID = defaultID;
            m_messageID = (uint)index;
            m_direction = CyFrameDirection.PUBLISH;
            m_length = length;
            m_type = CyFrameType.UNCONDITIONAL;
            m_association = NONE_CELL_STR;
        }

        /// <summary>
        /// Same defaults as the constructor above, but with a caller-supplied name.
        /// </summary>
        public CyFrameInfo(string frameName, int index, int defaultID, int length)
        {
            m_index = index;
            m_name = frameName;
            m_defaultID = defaultID;
            m_messageID = (uint)index;
            m_direction = CyFrameDirection.PUBLISH;
            m_length = length;
            m_type = CyFrameType.UNCONDITIONAL;
            m_association = NONE_CELL_STR;
        }

    }

    #endregion

    #region Signal

    /// <summary>
    /// One signal in the signal layout; m_frameID of -1 marks it as unplaced, which GetDRCs checks
    /// for response-error signals.
    /// </summary>
    public class CySignalInfo
    {
        [XmlAttribute("FrameID")]
        public int m_frameID; //-1 if signal is not assigned to any frame
        
        [XmlAttribute("SignalName")]
        public string m_signalName;

        [XmlAttribute("StartingIndex")]
        public int m_startingIndex;
        
        [XmlAttribute("Length")]
        public int m_length;
       
        [XmlAttribute("Type")]
        public CySignalType m_type;
       
        [XmlAttribute("Attribute")]
        public CySignalAttribute m_attribute;
        
        [XmlAttribute("Locked")]
        public Boolean m_locked;
        
        [XmlAttribute("Description")]
        public string m_description;
        
        [XmlAttribute("DefaultValue")]
        public int[] m_defaultValue;

        [XmlElement("Appearance")]
        public CySignalInfoApp m_appearance;

        /// <summary>
        /// Parameterless form used when deserialising: empty name, length 1, scalar, unplaced
        /// (frame -1), starting at index 0.
        /// </summary>
        public CySignalInfo()
            :this(string.Empty, 1, CySignalType.SCALAR, -1, 0)
        {
        }

        public CySignalInfo(string name, int length, CySignalType type,
                                    int frameID, int startingIndex)
        {
            m_signalName = name;
            m_length = length;
            m_type = type;
            m_frameID = frameID;
            m_startingIndex = startingIndex;
            // Every new signal starts as an unlocked user signal with an empty description;
            // m_defaultValue is left null.
            m_attribute = CySignalAttribute.USER_SIGNAL;
            m_locked = false;
            m_description = string.Empty;

            m_appearance = new CySignalInfoApp();

            m_appearance.m_fillColor = Color.SkyBlue.ToArgb();
            // The font is kept as a plain string in the record.
            m_appearance.m_nameFont = "FontFamily.GenericSansSerif, 9, FontStyle.Bold";
            m_appearance.m_nameColor = Color.White.ToArgb();
        }
    }

    public class CySignalInfoApp
    {
        [XmlAttribute("FillColor")]
        public int m_fillColor;

        [XmlAttribute("NameFont")]
        public string m_nameFont;

        [XmlAttribute("NameColor")]
        public int m_nameColor;

        /// <summary>
        /// Returns a new instance and leaves this one unchanged; its name colour is black, unlike
        /// the white set by the signal constructor, and m_nameFont stays null.
        /// </summary>
        public CySignalInfoApp Default()
        {
            return new CySignalInfoApp()
            {
                m_fillColor = Color.SkyBlue.ToArgb(),
                m_nameColor = Color.Black.ToArgb()
            };
        }

    }

    #endregion

    /// <summary>
    /// Root of the settings tree, serialised as a ProjectSettings element with one child element
    /// per sheet.
    /// </summary>
    [XmlRoot(ElementName = "ProjectSettings")]
    public class GarlaBexProperties : IComparable<GarlaBexProperties>, ICloneable, INotifyPropertyChanged
    {
        #region Property Sheets

        [XmlElement(ElementName = "PropertiesGeneral")]
        public GarlaBexPropertiesGeneral m_propertiesGeneral;

        [XmlElement(ElementName = "PropertiesBaudRate")]
        public GarlaBexPropertiesBaudRate m_propertiesBaudRate;
        
        [XmlElement(ElementName = "PropertiesFrames")]
        public GarlaBexPropertiesFrames m_propertiesFrames;

        [XmlElement(ElementName = "PropertiesSignals")]
        public GarlaBexPropertiesSignals m_propertiesSignals;

        [XmlElement(ElementName = "PropertiesTransportLayer")]
        public GarlaBexPropertiesTransportLayer m_propertiesTransportLayer;

        [XmlElement(ElementName = "PropertiesDiagnostics")]
        public GarlaBexPropertiesDiagnostics m_propertiesDiagnostics;

        [XmlElement(ElementName = "ConfigServices")]
        public GarlaBexPropertiesConfigServices m_propertiesConfigServices;

        #endregion

        #region Properties framework
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructors

        public GarlaBexProperties()
        {
            m_propertiesGeneral = new GarlaBexPropertiesGeneral();
            m_propertiesBaudRate = new GarlaBexPropertiesBaudRate();
            m_propertiesFrames = new GarlaBexPropertiesFrames();
            m_propertiesSignals = new GarlaBexPropertiesSignals();
            m_propertiesTransportLayer = new GarlaBexPropertiesTransportLayer();
            m_propertiesDiagnostics = new GarlaBexPropertiesDiagnostics();
            m_propertiesConfigServices = new GarlaBexPropertiesConfigServices();
            AssignParents();
        }

        /// <summary>
        /// Points every sheet's m_parent back at this object; Clone calls it on the deserialised
        /// copy so the copy's sheets refer to the copy, not to null or the source.
        /// </summary>
        public void AssignParents()
        {
            m_propertiesGeneral.m_parent = this;
            m_propertiesBaudRate.m_parent = this;
            m_propertiesFrames.m_parent = this;
            m_propertiesSignals.m_parent = this;
            m_propertiesTransportLayer.m_parent = this;
            m_propertiesDiagnostics.m_parent = this;
            m_propertiesConfigServices.m_parent = this;
        }

        #endregion

        #region IComparable

        /// <summary>
        /// Only tests equality: returns 0 when both objects serialise to identical XML, otherwise
        /// 1, so it never reports an ordering and never returns -1.
        /// </summary>
        public int CompareTo(GarlaBexProperties other)
        {
            string otherSerialized = CySerializeDeserializeObject.SerializeObject(other, false);
            string thisSerialized = CySerializeDeserializeObject.SerializeObject(this, false);

            if (otherSerialized != thisSerialized)
            {
                return 1;
            }
            
            return 0;
        }

        #endregion

        #region ICopiable

        /// <summary>
        /// Deep copy through XML, so only members that serialise survive; parents are relinked
        /// afterwards.
        /// </summary>
        public object Clone()
        {
            string current = CySerializeDeserializeObject.SerializeObject(this, false);
            GarlaBexProperties obj = CySerializeDeserializeObject.DeserializeObject<GarlaBexProperties>(current, false);

            obj.AssignParents();
            return obj;
        }

        #endregion

        #region INotifyPropertyChanged, IDataErrorInfo

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Change is detected by comparing ToString text, and only a change assigns and notifies.
        /// Example: field 3, value 5, paramName "Foo" raises "Foo,5".
        /// </summary>
        public void SetValue<T>(ref T field, T value, string paramName)
        {
            if (field.ToString() != value.ToString())
            {
                field = value;
                NotifyPropertyChanged(string.Format("{0},{1}", paramName, value.ToString()));
            }
        }

        /// <summary>
        /// Unlike SetValue, always assigns and notifies. The value is sent as serialised text,
        /// which may contain commas; the listener in GarlaBexParameters keeps everything after the
        /// first comma as the value.
        /// </summary>
        public void SetArrayValue<T>(ref T field, T value, string paramName)
        {
            field = value;
            string serializedData = CySerializeDeserializeObject.SerializeObject(field, true);
            NotifyPropertyChanged(string.Format("{0},{1}", paramName, serializedData));
        }

        #endregion

        /// <summary>
        /// Copies source into destination in place via reflection, for two objects of the same
        /// class type only. Value-type and array properties are assigned directly, with arrays
        /// shared by reference. Other class-typed properties recurse into destination's existing
        /// object, so a null destination member gets nothing.
        /// </summary>
        public static void PropertiesClone(object source, object destination, Type baseType)
        {
            if ((null != source) &&
                (null != destination))
            {
                if ((source.GetType() == destination.GetType()) &&
                    source.GetType().IsClass)
                {
                    PropertyInfo[] props = source.GetType().GetProperties();
                    object val;

                    // Only at the baseType level are public fields also walked. Those marked
                    // non-serialised or of baseType itself are skipped, which keeps the recursion
                    // from climbing back to the root.
                    if (source.GetType() == baseType)
                    {
                        FieldInfo[] sourceFields = source.GetType().GetFields();

                        for (int i = 0; i < sourceFields.Length; i++)
                        {
                            if (false == sourceFields[i].IsNotSerialized)
                            {
                                if (sourceFields[i].FieldType != baseType)
                                {
                                    FieldInfo sourceField = sourceFields[i];

                                    val = sourceField.GetValue(source);

                                    PropertiesClone(val, sourceField.GetValue(destination), baseType);
                                }
                            }
                        }
                    }

                    for (int p = 0; p < props.Length; p++)
                    {
                        PropertyInfo prop = props[p];
                        val = prop.GetValue(source, null);

                        if (prop.PropertyType.IsClass && false == prop.PropertyType.IsArray)
                        {
                            if (prop.PropertyType != baseType)
                            {
                                PropertiesClone(val, prop.GetValue(destination, null), baseType);
                            }
                        }
                        else
                        {
                            prop.SetValue(destination, val, null);
                        }
                    }
                }
            }
        }

    }
}
