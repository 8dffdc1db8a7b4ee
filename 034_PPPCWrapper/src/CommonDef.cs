/*
 * Defines the contract that per-port, per-protocol settings controls implement, plus string
 * constants shared by the wrapper. The controls are identified by a port type and protocol pair,
 * serialize their settings to and from XML documents, validate before saving and raise change
 * events. The constants pair the values shown in the GUI (millivolts, hertz) with the strings sent
 * to hardware, and collect SPI, reset mode and error message texts.
 */
using System.Windows.Forms;
using System.Xml;
using PP_Accessor;

namespace PP_PC_Wrapper
{
    #region Iterfaces
    /// <summary>
    /// CyPortManager drives every implementation through this interface: GetID matches a control to
    /// a stored CONTROL node, and SetData and GetData restore and save it.
    /// </summary>
    public interface IControlAdapter
    {
        event DelegateControlChanged OnControlChanged;

        /// <summary>
        /// The returned document's InnerXml is appended verbatim inside the saved CONTROLS element,
        /// so it must hold one complete CONTROL element.
        /// </summary>
        XmlDocument GetData();
        /// <summary>
        /// Receives a document whose root is the CONTROL element that matched this control's port
        /// type and protocol.
        /// </summary>
        CyErrorCode SetData(XmlDocument xmlData);

        /// <summary>
        /// The pair returned here is the lookup key used for both settings files and GetSettings.
        /// </summary>
        void GetID(out string portType, out CyTransferProtocol protocol);

        Control GetControl();

        /// <summary>
        /// Any non-OK result aborts the whole save, so no file is written.
        /// </summary>
        CyErrorCode CheckSettingsBeforeSave();
    };
    #endregion

    #region Constants

    #region Power
    static class Power
    {
        //Gui power values

        public const string GUI_PWR_5V           = "5000";
        public const string GUI_PWR_33V          = "3300";
        public const string GUI_PWR_18V          = "1800";

        //Hw power values
        public const string PWR_5V              = "5.0"; 
        public const string PWR_33V             = "3.3"; 
        public const string PWR_25V             = "2.5";
        public const string PWR_18V             = "1.8"; 
    };
    #endregion

    #region Clock Speed
    /// <summary>
    /// The hardware clock strings are codes, not frequencies, and their order does not follow
    /// speed; for example, 50K maps to "04" and 100K to "01".
    /// </summary>
    static class ClockSpeed
    {
        //Gui Values
        public const string GUI_CLK_50K          = "50000";
        public const string GUI_CLK_100K         = "100000";
        public const string GUI_CLK_400K         = "400000";
        public const string GUI_CLK_1000K        = "1000000";
        public const string GUI_CLK_10000K       = "10000000";
        public const string GUI_CLK_2000K        = "2000000";

        //Hw Values
        public const string CLK_50K              = "04";
        public const string CLK_100K             = "01";
        public const string CLK_400K             = "02";
        public const string CLK_1000K            = "05";
    };
    #endregion

    #region Spi
    static class SpiMode
    {
        public const string Mode_00             = "00";
        public const string Mode_01             = "01";
        public const string Mode_02             = "02";
        public const string Mode_03             = "03";
    };

    static class SpiBitOrder
    {
        public const string MSB                 = "00";
        public const string LSB                 = "01";
    };

    static class ResetMode
    {
        public const string Reset               = "Reset";
        public const string Power               = "Power";
        public const string SoftReset               = "SoftReset";
    };
    #endregion
    #endregion

    #region Errors
    static class Errors
    {
        public const string IncorrectXmlFormat  = @"Incorrect xml format";
        public const string SpiIsNotSelected    = "Selected protocol isn't SPI";
        public const string IncorrectXmlStructure = "Incorrect xml structure";
        /// <summary>
        /// Templates containing {0} are meant to be filled with string.Format.
        /// </summary>
        public const string InvalidAttributeValue = "Not valid {0} attribute value";
        public const string InvalidXmlTag       = "Not valid xml tag found";
        public const string InvalidParam        = "Incorrect {0} parameter specified.";
        public const string InvalidFormatValue  = "Incorrect format value specified.";
        public const string InvalidConnectorAttr = "Not valid connector attribute value";
        public const string InvalidAcquireAttr  = "Not valid acquire mode attribute value";
        public const string InvalidPowerAttr    = "Not valid power attribute value";
        public const string InvalidSpeedAttr    = "Not valid speed attribute value";
        public const string InvalidFreqValue    = "Incorrect frequency value found";
    };
    #endregion
}
