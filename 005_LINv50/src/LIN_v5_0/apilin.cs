/*
 * Holds the settings of a LIN component instance in section classes whose public fields
 * XmlSerializer writes as attributes or arrays. In each class the getters return a backing field,
 * and each public setter passes that field by reference, the new value and a PARAM_ name to the
 * parent GarlaBexProperties through SetValue or SetArrayValue. Each GetParams fills the same
 * fields straight from the instance parameters through GarlaBexParameters.GetValue, keyed by the
 * same names, without calling the parent. Frames and signals arrive as serialized strings and are
 * turned into arrays, and the eight configuration-service flags travel as one byte. Every public
 * setter dereferences m_parent, so the owner must assign it before any property is set; getters
 * and GetParams work without it.
 */
namespace LIN_v5_0
{
using System;
using System.Windows.Forms;
using System.Reflection;

using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;

using System.Xml.Serialization;

    /// <summary>
    /// Specifies values for general initialization literals.
    /// </summary>
    [XmlType("LINPropertiesGeneral")]
    public class GarlaBexPropertiesGeneral
    {
        /// <summary>
        /// Parameterless constructor that XmlSerializer uses to rebuild the object when reading
        /// XML, so all flags start false and all numbers start at zero.
        /// </summary>
        public GarlaBexPropertiesGeneral()
        {
        }

        /// <summary>
        /// Serialization parameters (custom parameters)
        /// </summary>
        public const String PARAM_APIFORMATGENERAL = "ApiFormat";
        /// <summary>
        /// Each name below keys one instance parameter: GetParams reads that parameter, and the
        /// matching property setter reports changes under it. Renaming a value changes which
        /// parameter both sides touch.
        /// </summary>
        public const String PARAM_AUTORESPERROR = "AutoErrorSignal";
        public const String PARAM_ISO17987COMPLIANCE = "Iso17987";
        public const String PARAM_LIN22COMPATIBILITY = "Lin22";
        public const String PARAM_LIN20COMPATIBILITY = "Lin20";
        public const String PARAM_LIN13COMPATIBILITY = "Lin13";
        public const String PARAM_J2602COMPLIANCE = "SaeJ2602";
        public const String PARAM_LIN_FILE_SOURCE = "LINFileSource";
        public const String PARAM_LIN_FILE_VERSION_MAJ = "LINFileVersionMaj";
        public const String PARAM_LIN_FILE_VERSION_MIN = "LINFileVersionMin";
        public const String PARAM_LIN_FILE_VERSION_SUB = "LINFileVersionSub";
        public const String PARAM_BUSINACTIVITY = "BusInactivityEnabled";
        public const String PARAM_TIMEOUTTHRESHOLD = "BusInactivityThreshold";
        public const String PARAM_RESOLUTION = "BreakThreshold";
        public const String PARAM_INTRFACE_NUMBER	= "InterfaceNumber";
        public const String PARAM_MULTIPLE_INST_SUPPORT = "MultipleInstSupport";

        /// <summary>
        /// Defined as XmlAttribute to be serialized.
        /// </summary>
        [XmlAttribute("AutoRespError")]
        public Boolean m_autoRespError;
        /// <summary>
        /// The string in each XmlAttribute is only the XML attribute name. It need not equal the
        /// PARAM_ name used for the instance parameter, so the XML and the parameter store can use
        /// different names for the same field.
        /// </summary>
        [XmlAttribute("ISO17987Compliance")]
        public Boolean m_ISO17987Compliance;
        [XmlAttribute("Lin22Compatibility")]
        public Boolean m_lin22Compatibility;
        [XmlAttribute("Lin20Compatibility")]
        public Boolean m_lin20Compatibility;
        [XmlAttribute("Lin13Compatibility")]
        public Boolean m_lin13Compatibility;
        [XmlAttribute("J2602Compliance")]
        public Boolean m_J2602Compliance;
        [XmlAttribute("BusInactivity")]
        public Boolean m_busInactivity;
        /// <summary>
        /// Unsigned 16-bit field, so the threshold held here is limited to 0 through 65535.
        /// </summary>
        [XmlAttribute("TimeoutThreshold")]
        public UInt16 m_timeoutThreshold;
        /// <summary>
        /// The one Double in this class: XmlSerializer writes it as BreakDetectionThreshold,
        /// GetParams reads it from the BreakThreshold parameter, and the Resolution property
        /// exposes it.
        /// </summary>
        [XmlAttribute("BreakDetectionThreshold")]
        public Double m_resolution;
        [XmlAttribute("MultipleInstSupport")]
        public Boolean m_multipleInstSupport;
        [XmlAttribute("InterfaceNumber")]
        public UInt16 m_interfaceNumber;
        /// <summary>
        /// The four LIN file bytes below each hold 0 through 255 and are read and written one by
        /// one; nothing here ties them together.
        /// </summary>
        [XmlAttribute("LINFileSource")]
        public byte m_LINFileSource;
        [XmlAttribute("LINFileVersionMaj")]
        public byte m_LINFileVersionMaj;
        [XmlAttribute("LINFileVersionMin")]
        public byte m_LINFileVersionMin;
        [XmlAttribute("LINFileVersionSub")]
        public byte m_LINFileVersionSub;
        /// <summary>
        /// Defined as XmlIgnore to avoid the serialization.
        /// </summary>
        [XmlIgnore]
        public GarlaBexProperties m_parent;

        /// <summary>
        /// The property is XmlIgnore so the value reaches the XML only once, through its backing
        /// field; XmlSerializer would otherwise also write the public read/write property.
        /// </summary>
        [XmlIgnore]
        public Boolean AutoRespError
        {
            get { return m_autoRespError; }
            set
            {
                // The field is not assigned here. It is handed by reference to the parent's
                // SetValue together with the new value and the parameter name, so whatever happens
                // to the field happens there, and a null m_parent throws on this line.
                m_parent.SetValue(ref m_autoRespError, value, PARAM_AUTORESPERROR);
            }
        }
        [XmlIgnore]
        public Boolean Lin22Compatibility
        {
            get { return m_lin22Compatibility; }
            set
            {
                m_parent.SetValue(ref m_lin22Compatibility, value, PARAM_LIN22COMPATIBILITY);
            }
        }
        [XmlIgnore]
        public Boolean ISO17987Compliance
        {
            get { return m_ISO17987Compliance; }
            set
            {
                m_parent.SetValue(ref m_ISO17987Compliance, value, PARAM_ISO17987COMPLIANCE);
            }
        }
        [XmlIgnore]
        public Boolean Lin20Compatibility
        {
            get { return m_lin20Compatibility; }
            set
            {
                m_parent.SetValue(ref m_lin20Compatibility, value, PARAM_LIN20COMPATIBILITY);
            }
        }
        [XmlIgnore]
        public Boolean Lin13Compatibility
        {
            get { return m_lin13Compatibility; }
            set
            {
                m_parent.SetValue(ref m_lin13Compatibility, value, PARAM_LIN13COMPATIBILITY);
            }
        }
        [XmlIgnore]
        public Boolean J2602Compliance
        {
            get { return m_J2602Compliance; }
            set
            {
                m_parent.SetValue(ref m_J2602Compliance, value, PARAM_J2602COMPLIANCE);
            }
        }
        [XmlIgnore]
        public UInt16 InterfaceNumber
        {
            get { return m_interfaceNumber; }
            set
            {
                // The parameter name constant is spelled PARAM_INTRFACE_NUMBER and must be used as
                // it stands; it keys the InterfaceNumber parameter.
                m_parent.SetValue(ref m_interfaceNumber, value, PARAM_INTRFACE_NUMBER);
            }
        }
        [XmlIgnore]
        public Boolean MultipleInstSupport
        {
            get { return m_multipleInstSupport; }
            set
            {
                m_parent.SetValue(ref m_multipleInstSupport, value, PARAM_MULTIPLE_INST_SUPPORT);
            }
        }
        [XmlIgnore]
        public Boolean BusInactivity
        {
            get { return m_busInactivity; }
            set
            {
                m_parent.SetValue(ref m_busInactivity, value, PARAM_BUSINACTIVITY);
            }
        }
        [XmlIgnore]
        public UInt16 TimeoutThreshold
        {
            get { return m_timeoutThreshold; }
            set
            {
                // Same pattern as the other setters; the UInt16 type here is what SetValue
                // receives through the ref argument.
                m_parent.SetValue(ref m_timeoutThreshold, value, PARAM_TIMEOUTTHRESHOLD);
            }
        }
        [XmlIgnore]
        public Double Resolution
        {
            get { return m_resolution; }
            set
            {
                // The Double field is passed to SetValue by reference, so SetValue must accept a
                // Double for this property to work.
                m_parent.SetValue(ref m_resolution, value, PARAM_RESOLUTION);
            }
        }
        [XmlIgnore]
        public byte LINFileSource
        {
            get { return m_LINFileSource; }
            set
            {
                m_parent.SetValue(ref m_LINFileSource, value, PARAM_LIN_FILE_SOURCE);
            }
        }
        [XmlIgnore]
        public byte LINFileVersionMaj
        {
            get { return m_LINFileVersionMaj; }
            set
            {
                m_parent.SetValue(ref m_LINFileVersionMaj, value, PARAM_LIN_FILE_VERSION_MAJ);
            }
        }
        [XmlIgnore]
        public byte LINFileVersionMin
        {
            get { return m_LINFileVersionMin; }
            set
            {
                m_parent.SetValue(ref m_LINFileVersionMin, value, PARAM_LIN_FILE_VERSION_MIN);
            }
        }
        [XmlIgnore]
        public byte LINFileVersionSub
        {
            get { return m_LINFileVersionSub; }
            set
            {
                m_parent.SetValue(ref m_LINFileVersionSub, value, PARAM_LIN_FILE_VERSION_SUB);
            }
        }

        /// <summary>
        /// Updates data for the init literals from the parameters of the instance on canvas.
        /// </summary>
        /// <param name="inst">Pointer to instance query object (for reading instance parameters)</param>
        /// <param name="param">Pointer to the parameters (for building parameter name)</param>
        public void GetParams(ICyInstQuery_v1 inst, CyCompDevParam param)
        {
            // Update data
            GarlaBexParameters.GetValue(inst, param, PARAM_AUTORESPERROR, ref m_autoRespError);
            // Each call writes its field directly through ref, so loading does not pass through
            // the property setters and does not notify the parent; m_parent may still be null
            // while this runs. The calls are independent of one another, so their order does not
            // matter.
            GarlaBexParameters.GetValue(inst, param, PARAM_LIN22COMPATIBILITY, ref m_lin22Compatibility);
            GarlaBexParameters.GetValue(inst, param, PARAM_LIN20COMPATIBILITY, ref m_lin20Compatibility);
            GarlaBexParameters.GetValue(inst, param, PARAM_LIN13COMPATIBILITY, ref m_lin13Compatibility);
            GarlaBexParameters.GetValue(inst, param, PARAM_J2602COMPLIANCE, ref m_J2602Compliance);
            GarlaBexParameters.GetValue(inst, param, PARAM_ISO17987COMPLIANCE, ref m_ISO17987Compliance);
            GarlaBexParameters.GetValue(inst, param, PARAM_BUSINACTIVITY, ref m_busInactivity);
            GarlaBexParameters.GetValue(inst, param, PARAM_TIMEOUTTHRESHOLD, ref m_timeoutThreshold);
            GarlaBexParameters.GetValue(inst, param, PARAM_RESOLUTION, ref m_resolution);
            GarlaBexParameters.GetValue(inst, param, PARAM_MULTIPLE_INST_SUPPORT, ref m_multipleInstSupport);
            GarlaBexParameters.GetValue(inst, param, PARAM_INTRFACE_NUMBER, ref m_interfaceNumber);
            GarlaBexParameters.GetValue(inst, param, PARAM_LIN_FILE_SOURCE, ref m_LINFileSource);
            GarlaBexParameters.GetValue(inst, param, PARAM_LIN_FILE_VERSION_MAJ, ref m_LINFileVersionMaj);
            GarlaBexParameters.GetValue(inst, param, PARAM_LIN_FILE_VERSION_MIN, ref m_LINFileVersionMin);
            GarlaBexParameters.GetValue(inst, param, PARAM_LIN_FILE_VERSION_SUB, ref m_LINFileVersionSub);
        }
    }  // end of GarlaBexPropertiesGeneral class

    /// <summary>
    /// Defines the data for baud rate initialization literals.
    /// </summary>
    [XmlType("LINPropertiesBaudRate")]
    public class GarlaBexPropertiesBaudRate
    {
        /// <summary>
        /// Serialization parameters (custom parameters)
        /// </summary>
        public const String PARAM_NOMBAUDRATE = "BaudRate";
        /// <summary>
        /// Key of the parameter behind AutoBaudRateSync; NomBaudRate uses the BaudRate key just
        /// above.
        /// </summary>
        public const String PARAM_AUTOBAUDRATESYNC = "AutoBaudRateSync";

        /// <summary>
        /// Defined as XmlAttribute to be serialized.
        /// </summary>
        [XmlAttribute("NomBaudRate")]
        public UInt16 m_nomBaudRate;
        /// <summary>
        /// Flag serialized beside the nominal rate. The rate is a UInt16, so it is limited to 0
        /// through 65535.
        /// </summary>
        [XmlAttribute("AutoBaudRateSync")]
        public Boolean m_autoBaudRateSync;
        /// <summary>
        /// Defined as XmlIgnore to avoid the serialization.
        /// </summary>
        [XmlIgnore]
        public GarlaBexProperties m_parent;

        /// <summary>
        /// The getter returns the stored rate as it is, and the setter passes it to the parent like
        /// every other setter.
        /// </summary>
        [XmlIgnore]
        public UInt16 NomBaudRate
        {
            get { return m_nomBaudRate; }
            set
            {
                m_parent.SetValue(ref m_nomBaudRate, value, PARAM_NOMBAUDRATE);
            }
        }
        [XmlIgnore]
        public Boolean AutoBaudRateSync
        {
            get { return m_autoBaudRateSync; }
            set
            {
                m_parent.SetValue(ref m_autoBaudRateSync, value, PARAM_AUTOBAUDRATESYNC);
            }
        }

        /// <summary>
        /// Updates data for the init literals from the parameters of the instance on canvas.
        /// </summary>
        /// <param name="inst">Pointer to instance query object (for reading instance parameters)</param>
        /// <param name="param">Pointer to the parameters (for building parameter name)</param>
        public void GetParams(ICyInstQuery_v1 inst, CyCompDevParam param)
        {
            // Both values are read straight into their fields, without going through the parent.
            GarlaBexParameters.GetValue(inst, param, PARAM_NOMBAUDRATE, ref m_nomBaudRate);
            GarlaBexParameters.GetValue(inst, param, PARAM_AUTOBAUDRATESYNC, ref m_autoBaudRateSync);
        }
    }

    /// <summary>
    /// Serialized under the XML type name LINPropertiesFrames. The frame table itself is kept as an
    /// array of CyFrameInfo.
    /// </summary>
    [XmlType("LINPropertiesFrames")]
    public class GarlaBexPropertiesFrames
    {
        /// <summary>
        /// Starts with an empty array so that Frames is never null when no parameter has been
        /// loaded or when the parameter string is empty.
        /// </summary>
        public GarlaBexPropertiesFrames()
        {
            m_frames = new CyFrameInfo[0];
        }

        /// <summary>
        /// Serialization parameters (custom parameters)
        /// </summary>
        public const String PARAM_FRAMES = "Frames";

        /// <summary>
        /// The XmlArray attribute makes XmlSerializer write the frames as a Frames element holding
        /// one child element per entry.
        /// </summary>
        [XmlArray("Frames")]
        public CyFrameInfo[] m_frames;
        /// <summary>
        /// Defined as XmlIgnore to avoid the serialization.
        /// </summary>
        [XmlIgnore]
        public GarlaBexProperties m_parent;
        /// <summary>
        /// XmlIgnore keeps the array from being serialized twice, once through the property and
        /// once through m_frames.
        /// </summary>
        [XmlIgnore]
        public CyFrameInfo[] Frames
        {
            get { return m_frames; }
            set
            {
                // Arrays go through SetArrayValue instead of SetValue. The array reference itself
                // is passed by ref, so whether the field ends up pointing at value, at a copy or
                // at the old array depends on the parent.
                m_parent.SetArrayValue(ref m_frames, value, PARAM_FRAMES);
            }
        }
        /// <summary>
        /// Updates data for the init literals from the parameters of the instance on canvas.
        /// </summary>
        /// <param name="inst">Pointer to instance query object (for reading instance parameters)</param>
        /// <param name="param">Pointer to the parameters (for building parameter name)</param>
        public void GetParams(ICyInstQuery_v1 inst, CyCompDevParam param)
        {
            // Update data
            String frames = "";
            // The local starts as an empty string. If GetValue leaves it unchanged, the test below
            // skips deserialization and m_frames keeps its current array.
            GarlaBexParameters.GetValue(inst, param, PARAM_FRAMES, ref frames);
            // Only a non-empty string is deserialized. The result replaces the whole array, and
            // the as cast gives null instead of an exception if the result is not a CyFrameInfo[].
            if (!String.IsNullOrEmpty(frames))
                m_frames =
                    CySerializeDeserializeObject.DeserializeObject<CyFrameInfo[]>(frames, true) as CyFrameInfo[];
        }
    }

    /// <summary>
    /// Defines the data for signals initialization literals.
    /// </summary>
    [XmlType("LINPropertiesSignals")]
    public class GarlaBexPropertiesSignals
    {
        /// <summary>
        /// As with frames, the constructor guarantees a non-null, empty signal array before any
        /// load.
        /// </summary>
        public GarlaBexPropertiesSignals()
        {
            // A zero-length array, not null, so code that loops over Signals runs zero times
            // before parameters are loaded.
            m_signals = new CySignalInfo[0];
        }

        /// <summary>
        /// Serialization parameters (custom parameters)
        /// </summary>
        public const String PARAM_SIGNALS = "Signals";
        /// <summary>
        /// The parameter is named Transparency, while the XML attribute and the property are named
        /// Opacity; both refer to m_opacity.
        /// </summary>
        public const String PARAM_OPACITY = "Transparency";

        /// <summary>
        /// Written as a Signals element with one child element per CySignalInfo.
        /// </summary>
        [XmlArray("Signals")]
        public CySignalInfo[] m_signals;

        /// <summary>
        /// Byte field, so the value held is 0 through 255.
        /// </summary>
        [XmlAttribute("Opacity")]
        public byte m_opacity;
        /// <summary>
        /// Defined as XmlIgnore to avoid the serialization.
        /// </summary>

        [XmlIgnore]
        public GarlaBexProperties m_parent;

        /// <summary>
        /// The getter returns the live array, so changing its elements changes this object without
        /// calling SetArrayValue.
        /// </summary>
        [XmlIgnore]
        public CySignalInfo[] Signals
        {
            get { return m_signals; }
            set
            {
                m_parent.SetArrayValue(ref m_signals, value, PARAM_SIGNALS);
            }
        }

        /// <summary>
        /// A byte property with the same ref pattern as the scalar setters in the other classes.
        /// </summary>
        [XmlIgnore]
        public byte Opacity
        {
            get { return m_opacity; }
            // The field is passed by reference with the Transparency key, so changes are reported
            // under that name and not under Opacity.
            set { m_parent.SetValue(ref m_opacity, value, PARAM_OPACITY); }
        }

        /// <summary>
        /// Updates data for the init literals from the parameters of the instance on canvas.
        /// </summary>
        /// <param name="inst">Pointer to instance query object (for reading instance parameters)</param>
        /// <param name="param">Pointer to the parameters (for building parameter name)</param>
        public void GetParams(ICyInstQuery_v1 inst, CyCompDevParam param)
        {
            // Update data
            String signals = "";
            // The string starts empty for the same reason as in the frames loader: an empty or
            // untouched value leaves m_signals as it was.
            GarlaBexParameters.GetValue(inst, param, PARAM_SIGNALS, ref signals);
            // Deserialization replaces the whole array only when text is present; an as cast that
            // does not match leaves m_signals null.
            if (!String.IsNullOrEmpty(signals))
                m_signals =
                    CySerializeDeserializeObject.DeserializeObject<CySignalInfo[]>(signals, true) as CySignalInfo[];
            // Opacity is read whether or not the signal string was empty, since it does not depend
            // on the block above.
            GarlaBexParameters.GetValue(inst, param, PARAM_OPACITY, ref m_opacity);
        }
    }
    /// <summary>
    /// Defines the data for Transport Layer initialization literals.
    /// </summary>
    [XmlType("LINPropertiesTransportLayer")]
    public class GarlaBexPropertiesTransportLayer
    {
        /// <summary>
        /// Serialization parameters (custom parameters)
        /// </summary>
        public const String PARAM_USETRANSPORTLAYER = "TlEnabled";
        /// <summary>
        /// Names of the transport-layer parameters. Each one is used both by GetParams and by the
        /// matching setter below.
        /// </summary>
        public const String PARAM_INITIALNAD = "TlInitialNad";
        public const String PARAM_DATABUFLENTRANSPORTLAYERTX = "TlBufLenTx";
        public const String PARAM_DATABUFLENTRANSPORTLAYERRX = "TlBufLenRx";
        public const String PARAM_MAXDATABUFLENTRANSPORTLAYER = "TlBufLenMax";
        public const String PARAM_APIFORMATTRANSPORTLAYER = "TlApiFormat";

        /// <summary>
        /// Defined as XmlAttribute to be serialized.
        /// </summary>
        [XmlAttribute("UseTransportLayer")]
        public Boolean m_useTransportLayer;
        /// <summary>
        /// Byte field, so the initial NAD held here is 0 through 255.
        /// </summary>
        [XmlAttribute("InitialNad")]
        public byte m_initialNad;
        /// <summary>
        /// The Tx, Rx and maximum buffer lengths are separate UInt16 fields (0 through 65535); no
        /// code here checks them against each other.
        /// </summary>
        [XmlAttribute("DataBufLenTransportLayerTx")]
        public UInt16 m_dataBufLenTransportLayerTx;
        [XmlAttribute("DataBufLenTransportLayerRx")]
        public UInt16 m_dataBufLenTransportLayerRx;
        [XmlAttribute("MaxDataBufLenTransportLayer")]
        public UInt16 m_maxDataBufLenTransportLayer;
        /// <summary>
        /// Stored as a Boolean, so only two API formats can be recorded here.
        /// </summary>
        [XmlAttribute("ApiFormatTransportLayer")]
        public Boolean m_apiFormatTransportLayer;
        /// <summary>
        /// Defined as XmlIgnore to avoid the serialization.
        /// </summary>
        [XmlIgnore]
        public GarlaBexProperties m_parent;

        /// <summary>
        /// The single-line setters below follow the same ref pattern as the rest: the field is
        /// passed by reference with its parameter name, and the parent handles the change.
        /// </summary>
        [XmlIgnore]
        public Boolean UseTransportLayer
        {
            get { return m_useTransportLayer; }
            set { m_parent.SetValue(ref m_useTransportLayer, value, PARAM_USETRANSPORTLAYER); }
        }
        [XmlIgnore]
        public byte InitialNad
        {
            get { return m_initialNad; }
            // The NAD byte goes to the parent unchanged; no range check is done here.
            set { m_parent.SetValue(ref m_initialNad, value, PARAM_INITIALNAD); }
        }
        [XmlIgnore]
        public UInt16 DataBufLenTransportLayerTx
        {
            get { return m_dataBufLenTransportLayerTx; }
            // The Tx length is reported under TlBufLenTx; the Rx and maximum lengths below use
            // their own keys.
            set { m_parent.SetValue(ref m_dataBufLenTransportLayerTx, value, PARAM_DATABUFLENTRANSPORTLAYERTX); }
        }
        [XmlIgnore]
        public UInt16 DataBufLenTransportLayerRx
        {
            get { return m_dataBufLenTransportLayerRx; }
            set { m_parent.SetValue(ref m_dataBufLenTransportLayerRx, value, PARAM_DATABUFLENTRANSPORTLAYERRX); }
        }
        [XmlIgnore]
        public UInt16 MaxDataBufLenTransportLayer
        {
            get { return m_maxDataBufLenTransportLayer; }
            // The maximum is passed to the parent on its own; the Tx and Rx fields are not
            // adjusted when it changes.
            set { m_parent.SetValue(ref m_maxDataBufLenTransportLayer, value, PARAM_MAXDATABUFLENTRANSPORTLAYER); }
        }
        [XmlIgnore]
        public Boolean ApiFormatTransportLayer
        {
            get { return m_apiFormatTransportLayer; }
            set { m_parent.SetValue(ref m_apiFormatTransportLayer, value, PARAM_APIFORMATTRANSPORTLAYER); }
        }
    
        /// <summary>
        /// Updates data for the init literals from the parameters of the instance on canvas.
        /// </summary>
        /// <param name="inst">Pointer to instance query object (for reading instance parameters)</param>
        /// <param name="param">Pointer to the parameters (for building parameter name)</param>
        public void GetParams(ICyInstQuery_v1 inst, CyCompDevParam param)
        {            
            // Reads all six transport-layer values straight into their fields, without any check
            // between the buffer lengths.
            GarlaBexParameters.GetValue(inst, param, PARAM_USETRANSPORTLAYER, ref m_useTransportLayer);
            GarlaBexParameters.GetValue(inst, param, PARAM_INITIALNAD, ref m_initialNad);
            GarlaBexParameters.GetValue(inst, param, PARAM_DATABUFLENTRANSPORTLAYERTX, ref m_dataBufLenTransportLayerTx);
            GarlaBexParameters.GetValue(inst, param, PARAM_DATABUFLENTRANSPORTLAYERRX, ref m_dataBufLenTransportLayerRx);
            GarlaBexParameters.GetValue(inst, param, PARAM_MAXDATABUFLENTRANSPORTLAYER, ref m_maxDataBufLenTransportLayer);
            GarlaBexParameters.GetValue(inst, param, PARAM_APIFORMATTRANSPORTLAYER, ref m_apiFormatTransportLayer);
        }
    }
    /// <summary>
    /// Defines the data for Diagnostics initialization literals.
    /// </summary>
        public class GarlaBexPropertiesDiagnostics
    {
        /// <summary>
        /// Defined as XmlIgnore to avoid the serialization.
        /// </summary>
        [XmlIgnore]
        public GarlaBexProperties m_parent;

        /// <summary>
        /// The class holds only the parent link and has no XmlType attribute, so XmlSerializer uses
        /// the class name as its XML type name.
        /// </summary>
        public GarlaBexPropertiesDiagnostics() { }
    }

    /// <summary>
    /// Defines the data for Configuration Services initialization literals.
    /// </summary>
    [XmlType("LINPropertiesConfigServices")]
    public class GarlaBexPropertiesConfigServices
    {
        
        /// <summary>
        /// Serialization parameters (custom parameters)
        /// </summary>
        public const String PARAM_AUTOCONFIGSERVICEHANDLING = "CsEnabled";
        /// <summary>
        /// Supplier and function IDs are UInt16 and the variant is a byte. Services01 is one byte
        /// parameter that holds all eight service flags at once.
        /// </summary>
        public const String PARAM_SUPPLIERID = "CsSupplierId";
        public const String PARAM_FUNCTIONID = "CsFunctionId";
        public const String PARAM_VARIANT = "CsVariant";
        public const String PARAM_SERVICES = "Services01";

        /// <summary>
        /// Defined as XmlAttribute to be serialized.
        /// </summary>
        [XmlAttribute("AutoConfigServiceHandling")]
        public Boolean m_autoConfigServiceHandling;
        [XmlAttribute("SupplierID")]
        public UInt16 m_supplierID;
        [XmlAttribute("FunctionID")]
        public UInt16 m_functionID;
        [XmlAttribute("Variant")]
        public byte m_variant;
        /// <summary>
        /// The eight service flags map to bits 0 through 7 of the Services01 byte: 0xB0 is bit 0
        /// (0x01), and so on up to 0xB7, which is bit 7 (0x80).
        /// </summary>
        [XmlAttribute("Service0xB0AssignNad")]
        public Boolean m_service0xB0;
        [XmlAttribute("Service0xB1AssignFrameIdent")]
        public Boolean m_service0xB1;
        [XmlAttribute("Service0xB2ReadByIdent")]
        public Boolean m_service0xB2;
        [XmlAttribute("Service0xB3CondChangeNad")]
        public Boolean m_service0xB3;
        [XmlAttribute("Service0xB4DataDump")]
        public Boolean m_service0xB4;
        [XmlAttribute("Service0xB5AssignNadViaSnpd")]
        public Boolean m_service0xB5;
        [XmlAttribute("Service0xB6SaveConfiguration")]
        public Boolean m_service0xB6;
        [XmlAttribute("Service0xB7AssignFrameIdentRange")]
        public Boolean m_service0xB7;
        /// <summary>
        /// Defined as XmlIgnore to avoid the serialization.
        /// </summary>
        [XmlIgnore]
        public GarlaBexProperties m_parent;

        /// <summary>
        /// Unlike the service flags below, this and the ID setters report their own field under
        /// their own key.
        /// </summary>
        [XmlIgnore]
        public Boolean AutoConfigServiceHandling
        {
            get { return m_autoConfigServiceHandling; }
            set { m_parent.SetValue(ref m_autoConfigServiceHandling, value, PARAM_AUTOCONFIGSERVICEHANDLING); }
        }
        [XmlIgnore]
        public UInt16 SupplierID
        {
            get { return m_supplierID; }
            set { m_parent.SetValue(ref m_supplierID, value, PARAM_SUPPLIERID); }
        }
        [XmlIgnore]
        public UInt16 FunctionID
        {
            get { return m_functionID; }
            set { m_parent.SetValue(ref m_functionID, value, PARAM_FUNCTIONID); }
        }
        [XmlIgnore]
        public byte Variant
        {
            get { return m_variant; }
            set { m_parent.SetValue(ref m_variant, value, PARAM_VARIANT); }
        }
        /// <summary>
        /// None of the eight service setters reports its own flag. Each one rebuilds and reports
        /// the whole Services01 byte.
        /// </summary>
        [XmlIgnore]
        public Boolean Service0xB0AssignNad
        {
            get { return m_service0xB0; }
            set
            {
                // The field is assigned before the parent call so that the Services getter, which
                // builds the byte from the fields, already includes the new value. Swapping the
                // two steps would report the old bit.
                m_service0xB0 = value;
                // A local variable is what the parent receives by reference, so anything SetValue
                // writes back lands in this local and does not change the flag fields.
                byte services = 0;
                // Reports the full bitmap. For example, with only 0xB0 and 0xB2 enabled, Services
                // is 0x01 | 0x04 = 0x05.
                m_parent.SetValue(ref services, Services, PARAM_SERVICES);
            }
        }
        [XmlIgnore]
        public Boolean Service0xB1AssignFrameIdent
        {
            get { return m_service0xB1; }
            set
            {
                // Same order as the other flags: set the field first, then report the byte rebuilt
                // from it.
                m_service0xB1 = value;
                byte services = 0;
                m_parent.SetValue(ref services, Services, PARAM_SERVICES);
            }
        }
        [XmlIgnore]
        public Boolean Service0xB2ReadByIdent
        {
            get { return m_service0xB2; }
            set
            {
                m_service0xB2 = value;
                byte services = 0;
                m_parent.SetValue(ref services, Services, PARAM_SERVICES);
            }
        }
        [XmlIgnore]
        public Boolean Service0xB3CondChangeNad
        {
            get { return m_service0xB3; }
            set
            {
                m_service0xB3 = value;
                byte services = 0;
                m_parent.SetValue(ref services, Services, PARAM_SERVICES);
            }
        }
        [XmlIgnore]
        public Boolean Service0xB4DataDump
        {
            get { return m_service0xB4; }
            set
            {
                m_service0xB4 = value;
                byte services = 0;
                m_parent.SetValue(ref services, Services, PARAM_SERVICES);
            }
        }
        [XmlIgnore]
        public Boolean Service0xB5AssignNadViaSnpd
        {
            get { return m_service0xB5; }
            set
            {
                m_service0xB5 = value;
                byte services = 0;
                m_parent.SetValue(ref services, Services, PARAM_SERVICES);
            }
        }
        [XmlIgnore]
        public Boolean Service0xB6SaveConfiguration
        {
            get { return m_service0xB6; }
            set
            {
                m_service0xB6 = value;
                byte services = 0;
                m_parent.SetValue(ref services, Services, PARAM_SERVICES);
            }
        }
        [XmlIgnore]
        public Boolean Service0xB7AssignFrameIdentRange
        {
            get { return m_service0xB7; }
            set
            {
                m_service0xB7 = value;
                byte services = 0;
                m_parent.SetValue(ref services, Services, PARAM_SERVICES);
            }
        }

        /// <summary>
        /// Private byte view of the eight flags. The getter encodes them, and the setter decodes
        /// them without calling the parent. Because all eight bits are mapped, setting any byte and
        /// reading it back returns the same byte.
        /// </summary>
        private byte Services
        {
            get { return CalculateServicesBmp(); }
            set
            {
                // Each bit is tested on its own. For example, 0xA1 (binary 1010 0001) turns on
                // 0xB0, 0xB5 and 0xB7 and turns off the other five.
                m_service0xB0 = ((value & 0x01) > 0);
                m_service0xB1 = ((value & 0x02) > 0);
                m_service0xB2 = ((value & 0x04) > 0);
                m_service0xB3 = ((value & 0x08) > 0);
                m_service0xB4 = ((value & 0x10) > 0);
                m_service0xB5 = ((value & 0x20) > 0);
                m_service0xB6 = ((value & 0x40) > 0);
                m_service0xB7 = ((value & 0x80) > 0);
            }
        }

        /// <summary>
        /// Updates data for the init literals from the parameters of the instance on canvas.
        /// </summary>
        /// <param name="inst">Pointer to instance query object (for reading instance parameters)</param>
        /// <param name="param">Pointer to the parameters (for building parameter name)</param>
        public void GetParams(ICyInstQuery_v1 inst, CyCompDevParam param)
        {
            GarlaBexParameters.GetValue(inst, param, PARAM_AUTOCONFIGSERVICEHANDLING, ref m_autoConfigServiceHandling);
            GarlaBexParameters.GetValue(inst, param, PARAM_SUPPLIERID, ref m_supplierID);
            GarlaBexParameters.GetValue(inst, param, PARAM_FUNCTIONID, ref m_functionID);
            GarlaBexParameters.GetValue(inst, param, PARAM_VARIANT, ref m_variant);
            // The temporary starts at zero, so if GetValue does not change it, all eight flags are
            // cleared when it is assigned below.
            byte tmp = 0;
            GarlaBexParameters.GetValue(inst, param, PARAM_SERVICES, ref tmp);
            // Goes through the private setter, so the flags are decoded straight into the fields
            // and the parent is not called during the load.
            Services = tmp;
        }

        /// <summary>
        /// Builds the Services01 byte from the eight flags, with flag 0xB0 plus n stored in bit n.
        /// </summary>
        private byte CalculateServicesBmp()
        {
            byte bitMask = 0;
            byte services = 0;

            // Each step turns a flag into 0 or 1, clears its bit, then ORs the 0 or 1 back in
            // shifted to its position. For example, with only 0xB1 and 0xB7 set, the result is
            // 0x02 | 0x80 = 0x82.
            bitMask = (byte)(m_service0xB0 ? 1 : 0);
            services = (byte)((services & ~0x01) | bitMask);

            bitMask = (byte)(m_service0xB1 ? 1 : 0);
            services = (byte)((services & ~0x02) | (bitMask << 1));

            bitMask = (byte)(m_service0xB2 ? 1 : 0);
            services = (byte)((services & ~0x04) | (bitMask << 2));

            bitMask = (byte)(m_service0xB3 ? 1 : 0);
            services = (byte)((services & ~0x08) | (bitMask << 3));

            bitMask = (byte)(m_service0xB4 ? 1 : 0);
            services = (byte)((services & ~0x10) | (bitMask << 4));

            bitMask = (byte)(m_service0xB5 ? 1 : 0);
            services = (byte)((services & ~0x20) | (bitMask << 5));

            bitMask = (byte)(m_service0xB6 ? 1 : 0);
            services = (byte)((services & ~0x40) | (bitMask << 6));

            bitMask = (byte)(m_service0xB7 ? 1 : 0);
            // The cast back to byte after each step is needed because C# performs these bit
            // operations on int.
            services = (byte)((services & ~0x80) | (bitMask << 7));

            return services;
        }    
    }
}
