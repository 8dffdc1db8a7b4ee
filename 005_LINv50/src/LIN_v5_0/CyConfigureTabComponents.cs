/*
 * Defines the plain data records the configuration tabs pass around: the inputs and results of a
 * file import handed to a background worker, and the frame and signal descriptions that
 * XmlSerializer writes as XML attributes and elements. The attribute names on the public fields
 * fix the saved XML layout, so changing one of those strings changes the stored format.
 * Constructors fill every field with a usable default, so a new grid row or a freshly constructed
 * object starts in a known state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace LIN_v5_0
{
    /// <summary>
    /// Holds the data passed to the background worker that imports a file.
    /// </summary>
    internal class CyImportBGWorkerObject
    {
        /// <summary>
        /// Plain public fields with no locking or checks; any ordering between the code that sets
        /// them and the worker that reads them has to come from the caller.
        /// </summary>
        public string FileName;
        public string FileSource;
        public List<GarlaBexFileError> ErrorList;
        public GarlaBexFileType FileType;
        public object LDFNCFObject;

        public CyImportBGWorkerObject()
        {
        }
    }

    /// <summary>
    /// Contains a list of Frame Info.
    /// </summary>
    public class CyFrameInfo
    {
        /// <summary>
        /// The XmlAttribute names, not the field names, are what appear in the saved XML.
        /// </summary>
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

        /// <summary>
        /// Frame Settings Cell constants
        /// </summary>
        [XmlIgnore]
        public const string NONE_CELL_STR = "None";
        /// <summary>
        /// These texts equal the CyFramesConstants cell strings (PUBLISH_FRAME_TYPE,
        /// ASSOCIATED_FRAME_NONE and the others), so grid text produced from one set and compared
        /// against the other only matches while both are kept identical.
        /// </summary>
        [XmlIgnore]
        public const string PUBLISH_CELL_STR = "Publish";
        [XmlIgnore]
        public const string SUBSCRIBE_CELL_STR = "Subscribe";
        [XmlIgnore]
        public const string UNCONDITIONAL_CELL_STR = "Unconditional";
        [XmlIgnore]
        public const string EVENT_TRIGGERED_CELL_STR = "Event-Triggered";

        /// <summary>
        /// Parameterless constructor required by XmlSerializer; it leaves every field at its type
        /// default, e.g. m_name null, until deserialization fills it.
        /// </summary>
        public CyFrameInfo()
        {
        }

        /// <summary>
        /// Builds a default row from an index: CyFrameInfo(3, 5, 8) gives name "Frame3", default ID
        /// 5, message ID 3, length 8, Publish, Unconditional and association "None".
        /// </summary>
        public CyFrameInfo(int index, int defaultID, int length)
        {
            m_index = index;
            m_name = "Frame" + index.ToString();
            m_defaultID = defaultID;
            m_messageID = (uint)index;
            m_direction = CyFrameDirection.PUBLISH;
            m_length = length;
            m_type = CyFrameType.UNCONDITIONAL;
            m_association = NONE_CELL_STR;
        }

        /// <summary>
        /// Same defaults as the index-only constructor except that the caller supplies the name;
        /// the message ID still copies the index.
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
    /// <summary>
    /// Contains a list of Signal Info.
    /// </summary>

    public class CySignalInfo
    {
        [XmlAttribute("FrameID")]
        public int m_frameID;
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
        public bool m_locked;

        [XmlElement("Appearance")]
        public CySignalInfoApp m_appearance;
        [XmlAttribute("Description")]
        public string m_description;
        [XmlAttribute("DefaultValue")]
        public int[] m_defaultValue;

        /// <summary>
        /// Chains to the full constructor with an empty name, length 1, scalar type, frame ID -1
        /// and starting index 0, so even a deserialized signal gets a non-null description and
        /// appearance before its XML is applied.
        /// </summary>
        public CySignalInfo()
            : this(string.Empty, 1, CySignalType.SCALAR, -1, 0)
        {
        }

        public CySignalInfo(string name, int length, CySignalType type, int frameID, int startingIndex)
        {
            m_signalName = name;
            m_length = length;
            m_type = type;
            m_frameID = frameID;
            m_startingIndex = startingIndex;
            m_attribute = CySignalAttribute.USER_SIGNAL;
            m_locked = false;
            m_description = string.Empty;

            // Created here, so m_appearance is non-null after either constructor.
            m_appearance = new CySignalInfoApp();

            m_appearance.m_fillColor = Color.SkyBlue.ToArgb();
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
        /// Returns a new object and leaves this instance untouched; unlike the CySignalInfo
        /// constructor it uses a black name colour and leaves m_nameFont null.
        /// </summary>
        public CySignalInfoApp Default()
        {
            CySignalInfoApp appearance = new CySignalInfoApp();

            appearance.m_fillColor = Color.SkyBlue.ToArgb();
            appearance.m_nameColor = Color.Black.ToArgb();
            return appearance;
        }


    }
}
