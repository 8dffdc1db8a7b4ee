/*
 * Edits one BLE advertising or scan response packet as a two-pane control: a tree of checkable
 * AD-type headers with their parameter rows, and a read-only table listing every byte of the
 * packet. User edits raise CellValueChanged or RowCheckedChanged, and both call
 * UpdatePacketFromUI. That method rebuilds the packet's AD structures from the checked headers,
 * stores the selected service IDs, saves the GAP configuration, redraws the byte table and marks
 * checked headers that produced no data. UpdateUI goes the other way and loads checkboxes and
 * cells from the stored packet through UpdateParamTable. Top-level rows are reached by casting
 * CyEADType to a row index, so the header order must match that enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using NorleNo.Toolkit.TableView_v1;
using NorleNo.Toolkit;
using System.Xml.Linq;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using BLE_v3_64.Profiles;
using BLE_v3_64.API_Generation;

namespace BLE_v3_64.Controls
{
    public partial class CyAdvPacketEditor : CyGapEditorBase
    {
        #region Constants

        /// <summary>
        /// The TK value must be exactly this many bytes; ParseAdCellValue reports an error for any
        /// other length, and CreateADStruct then emits no data.
        /// </summary>
        const byte TK_VALUE_BYTE_LENGTH = 16;
        /// <summary>
        /// A slave interval field of 0xFFFF means undefined. CreateADStruct writes it for an
        /// unchecked minimum or maximum, and ParsePacketSlaveInterval turns it back into the
        /// undefined flag.
        /// </summary>
        const ushort SLAVE_INTERVAL_UNDEFINED = 0xFFFF;
        /// <summary>
        /// Byte count of the company ID at the front of manufacturer data; the same two-byte width
        /// is also passed when encoding the connection interval and advertising interval fields.
        /// </summary>
        const int COMPANY_ID_BYTE_LENGTH = 2;
        /// <summary>
        /// Key of the combo entry for a company that is not in the list; selecting it shows the
        /// numeric row where the ID is typed. It is also that numeric cell's maximum and its reset
        /// value.
        /// </summary>
        const int COMPANY_ID_CUSTOM = 0xFFFF;
        /// <summary>
        /// Tag on a service child row whose UUID is typed by the user instead of coming from the
        /// profile; several methods compare row.Tag.ToString() with it to tell such rows from
        /// profile services.
        /// </summary>
        public const string TAG_EXTRA_SERVICE_UUID = "EXTRA_SERVICE_UUID";

        #endregion

        #region Fields
        
        //Packet
        CyEAdvertisementPacketType m_packetType;
        //Packet entires info
        Dictionary<int, String> m_companyIdDict = new Dictionary<int, String>();
        /// <summary>
        /// Display texts for the local name, flag and LE role enums, filled from
        /// semicolon-separated resource strings in InitAdvParamTable.
        /// </summary>
        Dictionary<CyEPacketLocalName, String> m_cbLocalNameDict = null;
        Dictionary<CyEPacketFlag, String> m_cbFlagsDict = null;
        Dictionary<CyEPacketLERole, String> m_roleDict = null;
        /// <summary>
        /// URI scheme codes from the uri_map XML, used both to encode the URI cell and to describe
        /// URI bytes in the packet view.
        /// </summary>
        Dictionary<int, String> m_uriMapDict = new Dictionary<int, string>();
        /// <summary>
        /// PRU antenna gain combo: keys 0 to 6 are the 3-bit field values labelled -5 to 1, and key
        /// 7 is Unknown (see InitWptDictionaries).
        /// </summary>
        Dictionary<int, String> m_wpPruGainDict = new Dictionary<int, string>();
        Dictionary<CyEWptImpedanceShift, String> m_wpImpedanceShiftDict = new Dictionary<CyEWptImpedanceShift, string>();
        Dictionary<CyEWptBit, String> m_wpBitDict = new Dictionary<CyEWptBit, string>();
        /// <summary>
        /// The parameter tree; its top-level rows are the AD-type headers in CyEADType order.
        /// </summary>
        CyTableView<CyTableViewCellSelector> m_dgvParams = null;
        /// <summary>
        /// Rows and cells kept so they can be read, updated or moved in and out of the tree later.
        /// Several (short name length, custom company ID, slave interval values, WPT groups) are
        /// created detached and attached only when needed.
        /// </summary>
        CyTableViewRow m_flagDiscoverableModeRow = null;
        CyTableViewComboBoxCell m_localNameTypeCell = null;
        CyTableViewNumericUpDownCell m_shortNameCell = null;
        CyTableViewRow m_localNameTypeRow = null;
        CyTableViewRow m_shortNameRow = null;
        CyTableViewTextCell m_txPowerLevelCell = null;
        CyTableViewRow m_slaveIntervalMinDefRow = null;
        CyTableViewRow m_slaveIntervalMaxDefRow = null;
        CyTableViewRow m_slaveIntervalMinValueRow = null;
        CyTableViewRow m_slaveIntervalMaxValueRow = null;
        CyTableViewComboBoxCell m_manufacturerDataIDCell = null;
        CyTableViewTextCell m_manufacturerDataValueCell = null;
        CyTableViewNumericUpDownCell m_manufacturerCustomCell = null;
        CyTableViewRow m_manufacturerCustomRow = null;
        CyTableViewTextCell m_tkValueCell = null;
        CyTableViewTextCell m_appearanceCell = null;
        CyTableViewTextCell m_advIntervalCell = null;
        CyTableViewTextCell m_deviceAddressCell = null;
        CyTableViewTextCell m_roleCell = null;
        CyTableViewTextCell m_uriCell = null;
        /// <summary>
        /// Four editable address cells per target address type, read in this order by
        /// CreateADStruct.
        /// </summary>
        List<CyTableViewTextCell> m_publicTargetAddressCells = null;
        List<CyTableViewTextCell> m_randomTargetAddressCells = null;
        /// <summary>
        /// WPT service data groups, created once and attached under the WPT service's row in
        /// UpdateServiceList.
        /// </summary>
        CyTableViewRow m_wpServiceHandleRow = null;
        CyTableViewRow m_wpPruRssiRow = null;
        CyTableViewRow m_wpAdvFlagsRow = null;
        CyTableViewTextCell m_wpPruPwrCell = null;
        CyTableViewComboBoxCell m_wpPruGainCell = null;
        CyTableViewComboBoxCell m_wpImpedanceShiftCell = null;
        CyTableViewComboBoxCell m_wpRebootCell = null;
        CyTableViewComboBoxCell m_wpOvpStatusCell = null;
        CyTableViewComboBoxCell m_wpTimeSetSupportCell = null;

        #endregion
        
        #region Getters/Setters

        /// <summary>
        /// Wraps the base class's m_parameters; the setter changes the configuration every method
        /// of the editor reads from.
        /// </summary>
        public CyParameters Parameters
        {
            get { return m_parameters; }
            set { m_parameters = value; }
        }

        /// <summary>
        /// Re-read from the GAP configuration on every access, so it follows the object that
        /// ResetDefaults installs. Advertisement editors get AdvertisementPacket, and any other
        /// packet type gets ScanResponsePacket.
        /// </summary>
        public CyAdvertisementPacket Packet
        {
            get
            {
                if (m_packetType == CyEAdvertisementPacketType.ADVERTISEMENT)
                {
                    return Parameters.BleConfiguration.GapConfiguration.AdvertisementPacket;
                }
                else
                {
                    return Parameters.BleConfiguration.GapConfiguration.ScanResponsePacket;
                }
            }
        }

        /// <summary>
        /// Also used in the message boxes of UpdateParamTable, so the user can tell which packet
        /// failed to parse.
        /// </summary>
        public override string Title
        {
            get
            {
                if (m_packetType == CyEAdvertisementPacketType.ADVERTISEMENT)
                {
                    return ResourceGen.AdvertisementPacketTitle;
                }
                else
                {
                    return ResourceGen.ScanResponsePacketTitle;
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters: InitializeComponent creates m_paramsView, the WPT dictionaries must exist
        /// before InitAdvParamTable builds combo rows from them, and InitNumeric sets up cells that
        /// InitAdvParamTable creates.
        /// </summary>
        public CyAdvPacketEditor(CyParameters parameters, CyEAdvertisementPacketType packetType, System.Windows.Forms.ErrorProvider errorProvider)
            :base(parameters, errorProvider)
        {
            this.InitializeComponent();
            m_dgvParams = m_paramsView.TableView;

            m_packetType = packetType;

            InitWptDictionaries();
            InitAdvParamTable();
            InitNumeric();
        }

        /// <summary>
        /// Short name length ranges from 1 to 29 and starts at 1. The custom company ID is shown in
        /// hex, ranges from 0 to 0xFFFF and starts at 0xFFFF.
        /// </summary>
        private void InitNumeric()
        {
            m_shortNameCell.MinValue = 1;
            m_shortNameCell.MaxValue = 29;
            m_shortNameCell.ValueAsDecimal = m_shortNameCell.MinValue;
            m_manufacturerCustomCell.Hexadecimal = true;
            m_manufacturerCustomCell.MinValue = 0;
            m_manufacturerCustomCell.MaxValue = COMPANY_ID_CUSTOM;
            m_manufacturerCustomCell.ValueAsDecimal = COMPANY_ID_CUSTOM;
        }

        /// <summary>
        /// Builds the whole parameter tree once: one checkable header per AD type, then each type's
        /// child rows, then the two change handlers. The literal row indices used here must be the
        /// rows that other methods reach through CyEADType casts.
        /// </summary>
        private void InitAdvParamTable()
        {
            m_cbFlagsDict = CyUtils.GetEnumDictionary<CyEPacketFlag>(ResourceGen.EnumPacketFlags);
            m_cbLocalNameDict = CyUtils.GetEnumDictionary<CyEPacketLocalName>(ResourceGen.EnumPacketLocalName);
            m_roleDict = CyUtils.GetEnumDictionary<CyEPacketLERole>(ResourceGen.EnumPacketLERole);

            // Bounds updates are suspended while rows are added and resumed at the end.
            m_dgvParams.SuspendBoundsUpdates();

            //Headers for AD types
            {
                // One header per entry of the AD type resource; hints[i] supplies its tooltip, so
                // the resource must not have more than the twenty entries of hints.
                string[] adTypes = ResourceGen.EnumADType.Split(';');
                string[] hints = new string[]{
                    string.Empty,
                    ResourceGen.AdHintLocalName, ResourceGen.AdHintTxPowerLevel, 
                    ResourceGen.AdHintSlaveConnInterval, string.Empty, string.Empty, string.Empty, string.Empty,
                    ResourceGen.AdHintAppearance, string.Empty, string.Empty, 
                    ResourceGen.AdHintAdvInterval, ResourceGen.AdHintDeviceAddress, string.Empty, string.Empty,
                    string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
                for (int i = 0; i < adTypes.Length; i++)
                {
                    // Headers start collapsed and checked; unchecked headers are skipped whenever
                    // the packet is rebuilt.
                    CyFieldBaseRow headerRow = CyFieldBaseRow.CreateHeaderRow(adTypes[i].Trim(), CyFieldBaseRow.m_headerColor);
                    headerRow.Expanded = false;
                    headerRow.ShowCheckBox = true;
                    headerRow.Checked = true;
                    // Error text that ValidateAdTypePacketEntry writes to this cell is shown as a
                    // warning.
                    headerRow.Cells[0].ErrorType = CyTableViewCell.CyErrType.Warning;
                    headerRow.Cells[0].ToolTipText = hints[i];
                    m_dgvParams.Rows.Add(headerRow);
                    // The user cannot change the checkbox of the flags header (row 0).
                    if (i == 0)
                    {
                        headerRow.CheckBoxEnabled = false;
                    }
                }
            }
            // Both flag rows are read-only and always checked. UpdateADType(FLAGS) just below sets
            // the discoverable-mode row's text, and it removes the row when the discovery mode is
            // neither limited nor general.
            m_flagDiscoverableModeRow = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextDiscoverableMode, CyFieldBaseRow.m_readonlyColor);
            m_flagDiscoverableModeRow.ShowCheckBox = true;
            m_flagDiscoverableModeRow.Checked = true;
            m_flagDiscoverableModeRow.CheckBoxEnabled = false;
            m_dgvParams.Rows[0].Rows.Add(m_flagDiscoverableModeRow);
            //Flag: Mandatory part
            CyTableViewRow row = CyFieldBaseRow.CreateHeaderRow(ResourceGen.FlagBrEdrNotSupported, CyFieldBaseRow.m_readonlyColor);
            row.ShowCheckBox = true;
            row.Checked = true;
            row.CheckBoxEnabled = false;
            m_dgvParams.Rows[0].Rows.Add(row);
            //Fragments for visibility change
            UpdateADType(CyEADType.FLAGS);

            // The local name type defaults to Complete. The short-name-length row is not added
            // here; CellValueChanged attaches it under this row only while Shortened is selected.
            m_localNameTypeRow = CyAdvParamView.CreateComboRow<CyEPacketLocalName>(ResourceGen.CellTextLocalName, m_cbLocalNameDict, m_dgvParams.Font);
            m_dgvParams.Rows[1].Rows.Add(m_localNameTypeRow);
            m_localNameTypeCell = (CyTableViewComboBoxCell)m_localNameTypeRow.Cells[1];
            CyUtils.SetCellValueEnum<CyEPacketLocalName>(m_localNameTypeCell, CyEPacketLocalName.COMPLETE);
            m_shortNameRow = CyAdvParamView.CreateNumericRow(ResourceGen.CellTextShortNameLength);
            m_shortNameCell = (CyTableViewNumericUpDownCell)m_shortNameRow.Cells[1];

            // The TX power text is filled now and refreshed by UpdateADType(TX_POWER_LEVEL); the
            // same value seeds the WPT PRU output power cell further down.
            sbyte txPower = this.GetTxPowerLevel();
            row = CyAdvParamView.CreateTextRow(ResourceGen.CellTextValueDbm, txPower.ToString(), false);
            m_dgvParams.Rows[2].Rows.Add(row);
            m_txPowerLevelCell = (CyTableViewTextCell)row.Cells[1];

            // Minimum and maximum each get a checkable header. Their value rows stay detached
            // until the header is checked (see RowCheckedChanged), and UpdateADType writes either
            // the values or Undefined into them.
            CyInterval connectionInterval = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.ConnectionInterval;
            m_slaveIntervalMinDefRow = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextMinimum, CyFieldBaseRow.m_defaultColor);
            m_slaveIntervalMinValueRow = CyAdvParamView.CreateTextRow(ResourceGen.CellTextValueMs, connectionInterval.Minimum.ToString(), false);
            m_slaveIntervalMinDefRow.ShowCheckBox = true;
            m_dgvParams.Rows[3].Rows.Add(m_slaveIntervalMinDefRow);
            m_slaveIntervalMaxDefRow = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextMaximum, CyFieldBaseRow.m_defaultColor);
            m_slaveIntervalMaxValueRow = CyAdvParamView.CreateTextRow(ResourceGen.CellTextValueMs, connectionInterval.Maximum.ToString(), false);
            m_slaveIntervalMaxDefRow.ShowCheckBox = true;
            m_dgvParams.Rows[3].Rows.Add(m_slaveIntervalMaxDefRow);
            UpdateADType(CyEADType.SLAVE_CONN_INTERVAL);

            // Editable TK cell; its text must parse to exactly 16 bytes.
            row = CyAdvParamView.CreateTextRow(ResourceGen.CellTextTemporaryKey, "", true);
            m_dgvParams.Rows[7].Rows.Add(row);
            m_tkValueCell = (CyTableViewTextCell)row.Cells[1];

            string deviceAppearance;
            // The appearance bytes are ignored here; only the display string is shown.
            this.GetAppearance(out deviceAppearance);
            row = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, deviceAppearance, false);
            m_dgvParams.Rows[8].Rows.Add(row);
            m_appearanceCell = (CyTableViewTextCell)row.Cells[1];

            m_publicTargetAddressCells = new List<CyTableViewTextCell>();
            m_randomTargetAddressCells = new List<CyTableViewTextCell>();
            // Each pass adds one row to the public and one to the random target address header,
            // which gives four address cells per type.
            for (int i = 0; i < 4; i++)
            {
                string rowStr = string.Format("{0} {1} ", ResourceGen.CellTextDeviceAddress, i + 1);
                row = CyAdvParamView.CreateTextRow(rowStr, string.Empty, true);
                m_dgvParams.Rows[9].Rows.Add(row);
                m_publicTargetAddressCells.Add((CyTableViewTextCell)row.Cells[1]);
                row = CyAdvParamView.CreateTextRow(rowStr, string.Empty, true);
                m_dgvParams.Rows[10].Rows.Add(row);
                m_randomTargetAddressCells.Add((CyTableViewTextCell)row.Cells[1]);
            }

            // The advertising interval, device address and role rows are read-only displays of
            // configuration values, refreshed by UpdateADType.
            row = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, this.GetFormattedAdvertisingInterval(), false);
            m_dgvParams.Rows[11].Rows.Add(row);
            m_advIntervalCell = (CyTableViewTextCell)row.Cells[1];

            string deviceAddress = m_parameters.BleConfiguration.GapConfiguration.GetFullDeviceAddress();
            row = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, deviceAddress, false);
            m_dgvParams.Rows[12].Rows.Add(row);
            m_deviceAddressCell = (CyTableViewTextCell)row.Cells[1];

            CyEPacketLERole roleType = this.GetRole();
            row = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, m_roleDict[roleType], false);
            m_dgvParams.Rows[13].Rows.Add(row);
            m_roleCell = (CyTableViewTextCell)row.Cells[1];

            // The URI cell is editable, and CreateADStruct encodes its text with this map.
            this.m_uriMapDict = LoadUriCodes();
            row = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, string.Empty, true);
            m_dgvParams.Rows[14].Rows.Add(row);
            m_uriCell = (CyTableViewTextCell)row.Cells[1];

            // The company combo starts with the custom entry. The custom ID row is kept detached
            // and appears under the combo only while the custom entry is selected.
            m_companyIdDict = LoadCompanyIdentifiers();
            row = CyAdvParamView.CreateComboRow<int>(ResourceGen.CellTextCompany, m_companyIdDict, m_dgvParams.Font);
            m_dgvParams.Rows[15].Rows.Add(row);
            m_manufacturerDataIDCell = (CyTableViewComboBoxCell)row.Cells[1];
            m_manufacturerCustomRow = CyAdvParamView.CreateCompanyIdNumericRow(ResourceGen.CellTextCompanyIdCustom);
            m_manufacturerCustomCell = (CyTableViewNumericUpDownCell)m_manufacturerCustomRow.Cells[1];
            row = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, string.Empty, true);
            m_dgvParams.Rows[15].Rows.Add(row);
            m_manufacturerDataValueCell = (CyTableViewTextCell)row.Cells[1];

            // Indoor positioning child rows come from the resource list. UpdateIpsData writes rows
            // 0 to 8 by position, so the list needs at least nine entries.
            foreach (String rowStr in ResourceGen.AdIpsCellText.Split(';'))
            {
                row = CyAdvParamView.CreateTextRow(rowStr, string.Empty, false);
                m_dgvParams.Rows[16].Rows.Add(row);
            }
            this.UpdateIpsData();

            // Headers 17 to 19 each receive one editable data row, but UpdateRowsVisibility always
            // hides these headers.
            row = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, string.Empty, true);
            m_dgvParams.Rows[17].Rows.Add(row);

            row = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, string.Empty, true);
            m_dgvParams.Rows[18].Rows.Add(row);

            row = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, string.Empty, true);
            m_dgvParams.Rows[19].Rows.Add(row);

            //WPT Service Data:
            m_wpServiceHandleRow = CyAdvParamView.CreateTextRow(ResourceGen.CellTextWptServiceHandle, string.Empty, false);
            // Filled from GetWptServiceHandle, which yields 0 when the profile has no WPT server
            // service.
            this.UpdateWpHandle();

            //WPT PRU-RSSI Config:
            m_wpPruRssiRow = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextPruRssiParams, CyFieldBaseRow.m_readonlyColor);

            // PRU output power is read-only and mirrors the TX power. Only the antenna gain is
            // chosen here, and it defaults to key 7 (Unknown).
            row = CyAdvParamView.CreateTextRow(ResourceGen.CellTextPruOutputPower, txPower.ToString(), false);
            m_wpPruPwrCell = (CyTableViewTextCell)row.Cells[1];
            m_wpPruRssiRow.Rows.Add(row);
            row = CyAdvParamView.CreateComboRow<int>(ResourceGen.CellTextPruAntennaGain, m_wpPruGainDict, m_dgvParams.Font);
            m_wpPruGainCell = (CyTableViewComboBoxCell)row.Cells[1];
            CyUtils.SetCellValueEnum<int>(m_wpPruGainCell, 7);
            m_wpPruRssiRow.Rows.Add(row);

            //WPT Advertising Flags:
            m_wpAdvFlagsRow = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextWpAdvFlags, CyFieldBaseRow.m_readonlyColor);

            // The impedance shift and the three bit flags are packed into one advertising flags
            // byte in CreateADStructListServiceData and unpacked in ParseWptServiceData.
            row = CyAdvParamView.CreateComboRow<CyEWptImpedanceShift>(ResourceGen.CellTextImpedanceShift, m_wpImpedanceShiftDict, m_dgvParams.Font);
            m_wpImpedanceShiftCell = (CyTableViewComboBoxCell)row.Cells[1];
            CyUtils.SetCellValueEnum<CyEWptImpedanceShift>(m_wpImpedanceShiftCell, CyEWptImpedanceShift.CAN_NEVER_CREATE);
            m_wpAdvFlagsRow.Rows.Add(row);

            row = CyAdvParamView.CreateComboRow<CyEWptBit>(ResourceGen.CellTextReboot, m_wpBitDict, m_dgvParams.Font);
            m_wpRebootCell = (CyTableViewComboBoxCell)row.Cells[1];
            CyUtils.SetCellValueEnum<CyEWptBit>(m_wpRebootCell, CyEWptBit.BIT_0);
            m_wpAdvFlagsRow.Rows.Add(row);

            row = CyAdvParamView.CreateComboRow<CyEWptBit>(ResourceGen.CellTextOvpStatus, m_wpBitDict, m_dgvParams.Font);
            m_wpOvpStatusCell = (CyTableViewComboBoxCell)row.Cells[1];
            CyUtils.SetCellValueEnum<CyEWptBit>(m_wpOvpStatusCell, CyEWptBit.BIT_0);
            m_wpAdvFlagsRow.Rows.Add(row);

            row = CyAdvParamView.CreateComboRow<CyEWptBit>(ResourceGen.CellTextTimeOffset, m_wpBitDict, m_dgvParams.Font);
            m_wpTimeSetSupportCell = (CyTableViewComboBoxCell)row.Cells[1];
            CyUtils.SetCellValueEnum<CyEWptBit>(m_wpTimeSetSupportCell, CyEWptBit.BIT_0);
            m_wpAdvFlagsRow.Rows.Add(row);

            // The handlers are attached only after the tree is complete, so the values set during
            // construction do not trigger them.
            m_dgvParams.ResumeBoundsUpdates();
            m_dgvParams.CollapseAll();

            m_dgvParams.CellValueChanged += new EventHandler<CyTableViewCellEventArgs>(m_dgvParams_CellValueChanged);
            m_dgvParams.RowCheckedChanged += new EventHandler<CyTableViewRowEventArgs>(m_dgvParams_RowCheckedChanged);
        }

        /// <summary>
        /// Company names come from the company_id_list XML, with the custom entry (key
        /// COMPANY_ID_CUSTOM) inserted first so that it heads the combo list.
        /// </summary>
        private static Dictionary<int, string> LoadCompanyIdentifiers()
        {
            List<CyEnumeration> lst = CyUtils.Deserialize<List<CyEnumeration>>(CyUtils.GetXml("company_id_list"));
            CyEnumeration c = new CyEnumeration();
            c.key = COMPANY_ID_CUSTOM.ToString();
            c.value = ResourceGen.AdvOtherCompany;
            lst.Insert(0, c);
            return CyUtils.ConvertListToDictionary(lst, false);
        }

        /// <summary>
        /// Loads the URI scheme table from the uri_map XML.
        /// </summary>
        private static Dictionary<int,string> LoadUriCodes()
        {
            List<CyEnumeration> lst = CyUtils.Deserialize<List<CyEnumeration>>(CyUtils.GetXml("uri_map"));
            return CyUtils.ConvertListToDictionary(lst, true);
        }

        /// <summary>
        /// In the gain dictionary, key 7 is Unknown and keys 0 to 6 carry the labels -5 to 1: i =
        /// -5 gives key 0 and i = 1 gives key 6.
        /// </summary>
        private void InitWptDictionaries()
        {
            m_wpImpedanceShiftDict = CyUtils.GetEnumDictionary<CyEWptImpedanceShift>(ResourceGen.EnumWptImpedanceShift);
            m_wpBitDict = CyUtils.GetEnumDictionary<CyEWptBit>(ResourceGen.EnumWptBit);
            m_wpPruGainDict = new Dictionary<int, string>();
            m_wpPruGainDict.Add(7, "Unknown");
            for (int i = -5; i <= 1; i++)
            {
                m_wpPruGainDict.Add(i + 5, i.ToString());
            }
        }

        #endregion
        
        //------------------------------------Public methods---------------------------------------

        #region CyGapEditorBase override methods

        /// <summary>
        /// This method updates the UI of GapAdLib packet editor
        /// </summary>
        public override void UpdateUI()
        {
            // The title is set first, then the service rows, which must exist before
            // UpdateParamTable can check services found in the packet; the byte table and
            // empty-type warnings are refreshed last. In edit mode, UpdateServiceList itself ends
            // by rebuilding the packet from the current rows before UpdateParamTable reads it.
            SetTitle();
            UpdateServiceList();
            UpdateParamTable();
            UpdatePacketTable();
            ValidateAdTypePacketEntry();
        }

        /// <summary>
        /// Replaces the stored packet for this editor's type with a new CyAdvertisementPacket of
        /// the same type, then blanks the editable cells; header checkboxes are not touched here.
        /// </summary>
        public override void ResetDefaults()
        {
            if (m_packetType == CyEAdvertisementPacketType.ADVERTISEMENT)
            {
                GapConfig.AdvertisementPacket = new CyAdvertisementPacket(m_packetType);
            }
            else
            {
                GapConfig.ScanResponsePacket = new CyAdvertisementPacket(m_packetType);
            }
            ClearDgvParamCellsData();
        }

        #endregion

        //------------------------------------Non-API methods---------------------------------------
        #region Methods for update

        public void UpdateServiceList()
        {
            // Server services feed the service UUID and service data headers, and client services
            // feed solicitation.
            List<CyProfileTreeItem> serverServices = Parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.SERVER);
            List<CyProfileTreeItem> clientServices = Parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.CLIENT);
            //Service UUIDs for server services
            CyUtils.UpdateServiceCheckedList(m_dgvParams.Rows[(int)CyEADType.SERVICE_UUID], serverServices, false);
            //Solicitation for client services
            CyUtils.UpdateServiceCheckedList(m_dgvParams.Rows[(int)CyEADType.SERVICE_SOLICITATION], clientServices, false);
            //Service Data
            CyTableViewRow row = m_dgvParams.Rows[(int)CyEADType.SERVICE_DATA];
            // The WPT service's child row gets the three WPT groups instead of a free-form data
            // row: a lone existing child (the data row) is hidden and the groups are appended.
            // Pairing row.Rows[i] with serverServices[i] expects UpdateServiceCheckedList to add
            // one child per service in list order, and only the first WPT service is handled.
            CyUtils.UpdateServiceCheckedList(row, serverServices, true);
            for (int i = 0; i < serverServices.Count; i++)
            {
                if (serverServices[i].StringID == "org.bluetooth.service.wireless_power_transfer")
                {
                    if (row.Rows[i].Rows.Count == 1)
                    {
                        row.Rows[i].Rows[0].Visible = false;
                    }
                    row.Rows[i].Rows.Add(m_wpServiceHandleRow);
                    row.Rows[i].Rows.Add(m_wpPruRssiRow);
                    row.Rows[i].Rows.Add(m_wpAdvFlagsRow);
                    break;
                }
            }
            // Refreshes the IPS rows and row visibility for the new service set, then rebuilds the
            // packet so that removed services drop out of it.
            this.UpdateIpsData();
            UpdateRowsVisibility();
            UpdatePacketFromUI();
        }

        /// <summary>
        /// Refreshes the display rows of AD types whose values come from other configuration pages;
        /// for each type whose header is checked, UpdateADType first rebuilds the packet.
        /// </summary>
        public void UpdateAllADTypes()
        {
            //Execute in this sequence
            UpdateADType(CyEADType.LOCAL_NAME);
            UpdateADType(CyEADType.FLAGS);
            UpdateADType(CyEADType.TX_POWER_LEVEL);
            UpdateADType(CyEADType.APPEARANCE);
            UpdateADType(CyEADType.ADVERTISING_INTERVAL);
            UpdateADType(CyEADType.BLUETOOTH_DEVICE_ADDRESS);
            UpdateADType(CyEADType.ROLE);
            UpdateADType(CyEADType.INDOOR_POSITIONING);
        }

        /// <summary>
        /// If this type's header is checked, the packet is rebuilt first, because CreateADStruct
        /// reads the configuration directly; then the read-only cells that show the value are
        /// refreshed. Types without a case below, such as LOCAL_NAME, only get the rebuild.
        /// </summary>
        public void UpdateADType(CyEADType adType)
        {
            if(m_dgvParams.Rows[(int)adType].Checked)
            {
                UpdatePacketFromUI();
            }
            switch (adType)
            {
                case CyEADType.FLAGS:
                    CyEPacketFlag flag;
                    if (GetDiscoveryMode(out flag))
                    {
                        // Contains keeps the row from being added twice when this runs repeatedly.
                        if (!m_dgvParams.Rows[(int)adType].Rows.Contains(m_flagDiscoverableModeRow))
                        {
                            // Inserted at index 0 so that the discoverable-mode row sits above the
                            // BR/EDR row.
                            m_dgvParams.Rows[(int)adType].Rows.Insert(0, m_flagDiscoverableModeRow);
                        }
                        // The label joins the flag's text from EnumPacketFlags with the
                        // discoverable-mode text.
                        m_flagDiscoverableModeRow.Cells[0].Value = m_cbFlagsDict[flag] + " " + ResourceGen.CellTextDiscoverableMode;
                    }
                    else
                    {
                        if (m_dgvParams.Rows[(int)adType].Rows.Contains(m_flagDiscoverableModeRow))
                        {
                            m_dgvParams.Rows[(int)adType].Rows.Remove(m_flagDiscoverableModeRow);
                        }
                    }
                    break;
                case CyEADType.TX_POWER_LEVEL:
                    // TX power also drives the PRU output power shown for WPT and the IPS rows.
                    m_txPowerLevelCell.Text = this.GetTxPowerLevel().ToString();
                    m_wpPruPwrCell.Text = this.GetTxPowerLevel().ToString();
                    //Latitude and longitude depend on the TX Power Level
                    this.UpdateIpsData();
                    break;
                case CyEADType.SLAVE_CONN_INTERVAL:
                    // The shown values come from ConnectionInterval, while the Undefined test
                    // reads ConnectionIntervalApi: an API value of 0xFFFF displays Undefined.
                    CyInterval connectionInterval = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.ConnectionInterval;
                    var connectionIntervalApi = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.ConnectionIntervalApi;
                    m_slaveIntervalMinValueRow.Cells[1].Value = (connectionIntervalApi.Minimum == COMPANY_ID_CUSTOM) ? ResourceGen.CellTextUndefined : connectionInterval.Minimum.ToString();
                    m_slaveIntervalMaxValueRow.Cells[1].Value = (connectionIntervalApi.Maximum == COMPANY_ID_CUSTOM) ? ResourceGen.CellTextUndefined : connectionInterval.Maximum.ToString();
                    break;
                case CyEADType.APPEARANCE:
                    string deviceAppearance;
                    GetAppearance(out deviceAppearance);
                    m_appearanceCell.Value = deviceAppearance;
                    break;
                case CyEADType.ADVERTISING_INTERVAL:
                    m_advIntervalCell.Value = GetFormattedAdvertisingInterval();
                    break;
                case CyEADType.BLUETOOTH_DEVICE_ADDRESS:
                    string deviceAddress = m_parameters.BleConfiguration.GapConfiguration.GetFullDeviceAddress();
                    m_deviceAddressCell.Value = deviceAddress;
                    break;
                case CyEADType.ROLE:
                    CyEPacketLERole roleType = this.GetRole();
                    m_roleCell.Value = m_roleDict[roleType];
                    break;
                case CyEADType.INDOOR_POSITIONING:
                    this.UpdateIpsData();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows the current WPT service handle in hex in the service handle row.
        /// </summary>
        public void UpdateWpHandle()
        {
            string val = CyApiUtils.ConvertToHex(GetWptServiceHandle(), false, false);
            m_wpServiceHandleRow.Cells[1].Value = val;
        }

        /// <summary>
        /// Fills the indoor positioning rows from the profile's IPS service. With no IPS data, the
        /// whole header is hidden and the child values are left as they were. Otherwise each
        /// optional row is shown only when its present flag is set, and the global
        /// latitude/longitude rows and the local north/east rows are chosen by
        /// CoordinateSystemLocal.
        /// </summary>
        public void UpdateIpsData()
        {
            CyTableViewRow row = m_dgvParams.Rows[(int)CyEADType.INDOOR_POSITIONING];

            var ips = GetIpsServiceData();
            if (ips == null)
            {
                row.Visible = false;
                return;
            }

            // Flags are shown as two-digit hex; for example, 5 becomes 0x05.
            row.Rows[0].Cells[1].Value = "0x" + ips.Flags.ToString("X2");
            row.Rows[1].Cells[1].Value = ips.GlobalCoordsLatitudeStr;
            row.Rows[2].Cells[1].Value = ips.GlobalCoordsLongitudeStr;
            row.Rows[3].Cells[1].Value = ips.LocalCoordsNorthStr;
            row.Rows[4].Cells[1].Value = ips.LocalCoordsEastStr;
            row.Rows[5].Cells[1].Value = ips.TxPowerStr;
            row.Rows[6].Cells[1].Value = ips.FloorNumberStr;
            row.Rows[7].Cells[1].Value = ips.AltitudeStr;
            row.Rows[8].Cells[1].Value = ips.UncertaintyStr;

            row.Visible = true;

            row.Rows[1].Visible = (ips.CoordinatesPresent && !ips.CoordinateSystemLocal);
            row.Rows[2].Visible = (ips.CoordinatesPresent && !ips.CoordinateSystemLocal);
            row.Rows[3].Visible = (ips.CoordinatesPresent && ips.CoordinateSystemLocal);
            row.Rows[4].Visible = (ips.CoordinatesPresent && ips.CoordinateSystemLocal);

            row.Rows[5].Visible = ips.TxPowerPresent;
            row.Rows[6].Visible = ips.FloorNumberPresent;
            row.Rows[7].Visible = ips.AltitudePresent;
            row.Rows[8].Visible = ips.UncertaintyPresent;
        }

        /// <summary>
        /// Rebuilds Packet.Items from every checked header in row order, so AD structures always
        /// appear in parameter-table order. Unless global edit mode is on, nothing happens, not
        /// even a redraw.
        /// </summary>
        private void UpdatePacketFromUI()
        {
            if (Parameters == null || !Parameters.GlobalEditMode)
            {
                return;
            }
            
            // The items are cleared first, so anything the current rows cannot reproduce is
            // dropped from the packet.
            Packet.Items.Clear();
            //Step 1. Create AD types from manufacturer fields
            for(int i = 0; i < m_dgvParams.Rows.Count; i++)
            {
                // Service types can yield one structure per UUID length. A structure with no data
                // bytes, such as a TK value of the wrong length or the empty placeholder from
                // CreateADStructList, is left out, and ValidateAdTypePacketEntry then marks its
                // header.
                if (m_dgvParams.Rows[i].Checked)
                {
                    CyEADType adType = (CyEADType)i; 
                    if (adType == CyEADType.SERVICE_UUID || adType == CyEADType.SERVICE_SOLICITATION || adType == CyEADType.SERVICE_DATA)
                    {
                        List<CyADStructure> adStructList = CreateADStructList(adType);
                        for (int j = 0; j < adStructList.Count; j++)
                        {
                            if (adStructList[j].ADData.Count > 0)
                            {
                                Packet.Items.Add(adStructList[j]);
                            }
                        }
                    }
                    else
                    {
                        CyADStructure adStruct = CreateADStruct(adType);
                        if (adStruct.ADData.Count > 0)
                        {
                            Packet.Items.Add(adStruct);
                        }
                    }
                }
            }

            // Service IDs are stored before saving so that UpdateParamTable can later tell apart
            // services with equal UUIDs.
            this.StoreServiceIds();

            //Step 2. Update table and save data
            Parameters.SaveGapConfig();
            // Redraws the byte view and refreshes the empty-type warnings from the new items.
            UpdatePacketTable();
            ValidateAdTypePacketEntry();
        }

        /// <summary>
        /// Each AD structure becomes a header row with a length byte, a type byte and its data
        /// bytes, grouped by type. length is the running byte offset across the whole packet: a
        /// three-byte flags structure occupies offsets 0 to 2, and the next one starts at 3.
        /// </summary>
        private void UpdatePacketTable()
        {
            m_dgvPacket.TableView.SuspendBoundsUpdates();
            m_dgvPacket.TableView.Rows.Clear();
            // The too-long error is cleared once here and set again below if the running offset
            // passes 31.
            m_errorProvider.SetError(m_lblPackeTitle, "");
            int length = 0;
            for (int i = 0; i < Packet.Items.Count; i++)
            {
                CyEADType adType = CyProfileData.GetADTypeByID(Packet.Items[i].ADType);
                String adTypeStr = CyUtils.GetEnumDescriptionFromRes<CyEADType>(adType, ResourceGen.EnumADType);
                // Service UUID and solicitation headers name the list variant that their AD type
                // ID selects.
                if (adType == CyEADType.SERVICE_UUID || adType == CyEADType.SERVICE_SOLICITATION)
                {
                    adTypeStr = this.GetADTypeServiceDescription(Packet.Items[i].ADType);
                }

                BelmeRixAdvertisementPacketTypeRow adTypeRow = new BelmeRixAdvertisementPacketTypeRow(
                    String.Format("AD Data {0}: <<{1}>>", i + 1, adTypeStr), CyFieldBaseRow.m_headerColor);
                m_dgvPacket.TableView.Rows.Add(adTypeRow);
                adTypeRow.Rows.Add(new BelmeRixAdvertisementPacketRow("Length", new String[] { CyUtils.HexByteStr(Packet.Items[i].ADLength), CyUtils.FormatArrayIndex(length++) }));
                BelmeRixAdvertisementPacketRow typeRow = new BelmeRixAdvertisementPacketRow(
                    String.Format("<<{0}>>", adTypeStr), new String[] { CyUtils.HexByteStr(Packet.Items[i].ADType), CyUtils.FormatArrayIndex(length++) });
                adTypeRow.Rows.Add(typeRow);

                if (Packet.Items[i].ADData.Count > 0)
                {
                    // The queue holds one label per row, in the exact order the branches below
                    // consume it. GetNextElem returns an empty string once the queue runs out, so
                    // a mismatch gives blank labels rather than an exception.
                    Queue<String> queue = this.GetADDataDescription(Packet.Items[i]);
                    int groupCount = this.GetADDataGroupCount(Packet.Items[i]);
                    // Two groups, minimum then maximum, each with its two data bytes at ADData[k *
                    // 2 + j].
                    if (adType == CyEADType.SLAVE_CONN_INTERVAL)
                    {
                        for (int k = 0; k < groupCount; k++)
                        {
                            String rowType = (k == 0)? ResourceGen.CellTextMinimum : ResourceGen.CellTextMaximum;
                            BelmeRixAdvertisementPacketTypeRow minRow = new BelmeRixAdvertisementPacketTypeRow(
                                String.Format("{0} : {1}", rowType, GetNextElem(queue)), this.m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                            typeRow.Rows.Add(minRow);
                            for (int j = 0; j < 2; j++)
                            {
                                minRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(queue),
                                    new String[] { CyUtils.HexByteStr(Packet.Items[i].ADData[k * 2 + j]), CyUtils.FormatArrayIndex(length++) }));
                            }
                        }
                    }
                    else if (adType == CyEADType.SERVICE_UUID || adType == CyEADType.SERVICE_SOLICITATION)
                    {
                        if (groupCount > 0)
                        {
                            // All UUIDs in one structure have the same length, so each group takes
                            // an equal share: 6 data bytes in 3 groups give 2 bytes per UUID.
                            int typeLength = Packet.Items[i].ADData.Count / groupCount;
                            for (int k = 0; k < groupCount; k++)
                            {
                                BelmeRixAdvertisementPacketTypeRow serviceRow = new BelmeRixAdvertisementPacketTypeRow(
                                    String.Format("Service: {0}", GetNextElem(queue)), this.m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                                typeRow.Rows.Add(serviceRow);
                                for (int j = 0; j < typeLength; j++)
                                {
                                    serviceRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(queue),
                                        new String[] { CyUtils.HexByteStr(Packet.Items[i].ADData[k * typeLength + j]), CyUtils.FormatArrayIndex(length++) }));
                                }
                            }
                        }
                    }
                    else if (adType == CyEADType.SERVICE_DATA)
                    {
                        BelmeRixAdvertisementPacketTypeRow serviceRow = new BelmeRixAdvertisementPacketTypeRow(
                            String.Format("Service: {0}", GetNextElem(queue)), this.m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        typeRow.Rows.Add(serviceRow);
                        // The UUID length comes from the service data type ID (0x16, 0x20 or
                        // 0x21), and the bytes after the UUID form the Data group.
                        int uuidLength = (int)GetUuidLengthByServiceDataID(Packet.Items[i].ADType);
                        for (int j = 0; j < uuidLength; j++)
                        {
                            serviceRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(queue), new String[] 
                                { CyUtils.HexByteStr(Packet.Items[i].ADData[j]), CyUtils.FormatArrayIndex(length++) }));
                        }
                        BelmeRixAdvertisementPacketTypeRow dataRow = new BelmeRixAdvertisementPacketTypeRow("Data: " + GetNextElem(queue), this.m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        for (int j = 0; j < Packet.Items[i].ADData.Count - uuidLength; j++)
                        {
                            dataRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(queue), new String[] 
                                { CyUtils.HexByteStr(Packet.Items[i].ADData[j + uuidLength]), CyUtils.FormatArrayIndex(length++) }));
                        }
                        typeRow.Rows.Add(dataRow);
                    }
                    else if (adType == CyEADType.MANUFACTURER_DATA)
                    {
                        // The first two bytes are the company ID; the rest are shown as Data.
                        BelmeRixAdvertisementPacketTypeRow serviceRow = new BelmeRixAdvertisementPacketTypeRow(string.Format("Company: {0}", GetNextElem(queue)), this.m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        typeRow.Rows.Add(serviceRow);
                        for (int j = 0; j < 2; j++)
                        {
                            serviceRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(queue), new String[] 
                                { CyUtils.HexByteStr(Packet.Items[i].ADData[j]), CyUtils.FormatArrayIndex(length++) }));
                        }
                        BelmeRixAdvertisementPacketTypeRow dataRow = new BelmeRixAdvertisementPacketTypeRow("Data: " + GetNextElem(queue), this.m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        for (int j = 0; j < Packet.Items[i].ADData.Count - 2; j++)
                        {
                            dataRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(queue), new String[] 
                                { CyUtils.HexByteStr(Packet.Items[i].ADData[j + 2]), CyUtils.FormatArrayIndex(length++) }));
                        }
                        typeRow.Rows.Add(dataRow);
                    }
                    else if (adType == CyEADType.SERVICE_MANAGER_TK_VALUE || adType == CyEADType.APPEARANCE 
                        || adType == CyEADType.ADVERTISING_INTERVAL)
                    {
                        BelmeRixAdvertisementPacketTypeRow serviceRow = new BelmeRixAdvertisementPacketTypeRow(
                            String.Format("Value: {0}", GetNextElem(queue)), this.m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        typeRow.Rows.Add(serviceRow);
                        for (int j = 0; j < Packet.Items[i].ADData.Count; j++)
                        {
                            serviceRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(queue), new String[] 
                            { CyUtils.HexByteStr(Packet.Items[i].ADData[j]), CyUtils.FormatArrayIndex(length++) }));
                        }
                    }
                    else if (adType == CyEADType.PUBLIC_TARGET_ADDRESS || adType == CyEADType.RANDOM_TARGET_ADDRESS)
                    {
                        // Each target address takes six bytes.
                        for (int j = 0; j < Packet.Items[i].ADData.Count / 6; j++)
                        {
                            BelmeRixAdvertisementPacketTypeRow deviceRow = new BelmeRixAdvertisementPacketTypeRow(
                                String.Format("Device address {0}: {1}", j + 1, GetNextElem(queue)), this.m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                            typeRow.Rows.Add(deviceRow);
                            for (int k = 0; k < 6; k++)
                            {
                                int index = j * 6 + k;
                                deviceRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(queue), new String[] 
                                { CyUtils.HexByteStr(Packet.Items[i].ADData[index]), CyUtils.FormatArrayIndex(length++) }));
                            }
                        }
                    }
                    else if (adType == CyEADType.BLUETOOTH_DEVICE_ADDRESS)
                    {
                        // The first byte, which CreateADStruct writes as 0x00, is labelled on its
                        // own; the remaining bytes form the Value group.
                        typeRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(queue), new String[] 
                            { CyUtils.HexByteStr(Packet.Items[i].ADData[0]), CyUtils.FormatArrayIndex(length++) }));
                        BelmeRixAdvertisementPacketTypeRow dataRow = new BelmeRixAdvertisementPacketTypeRow(string.Format("Value: {0}", GetNextElem(queue)), this.m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        typeRow.Rows.Add(dataRow);
                        for (int j = 0; j < Packet.Items[i].ADData.Count - 1; j++)
                        {
                            dataRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(queue), new String[] 
                            { CyUtils.HexByteStr(Packet.Items[i].ADData[j + 1]), CyUtils.FormatArrayIndex(length++) }));
                        }
                    }
                    else
                    {
                        // Local name, flags, TX power, role, URI, IPS and any other type list
                        // their bytes flat under the type row.
                        for (int j = 0; j < Packet.Items[i].ADData.Count; j++)
                        {
                            typeRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(queue), 
                                new String[] { CyUtils.HexByteStr(Packet.Items[i].ADData[j]), CyUtils.FormatArrayIndex(length++) }));
                        }
                    }
                }
                
                // Legacy BLE advertising data holds at most 31 bytes. The check runs after each
                // structure, so the error appears as soon as the running offset exceeds that
                // limit.
                if (length > 31)
                {
                    m_errorProvider.SetError(this.m_lblPackeTitle, ResourceGen.ErrorPacketTooLong);
                }
            }
            m_dgvPacket.TableView.ResumeBoundsUpdates();
        }

        /// <summary>
        /// Loads the parameter tree from the stored packet: every header is unchecked, then each
        /// structure checks its own header and restores its editable cells. A structure that throws
        /// while being parsed shows an error naming its AD type and packet, and the loop goes on
        /// with the next one.
        /// </summary>
        private void UpdateParamTable()
        {
            //Reset all checkboxes
            for (int i = 0; i < m_dgvParams.Rows.Count; i++)
            {
                // Clears every header so that only types present in the packet end up checked.
                m_dgvParams.Rows[i].Checked = false;
            }

            for (int i = 0; i < Packet.Items.Count; i++)
            {
                CyADStructure adStruct = Packet.Items[i];
                CyEADType adType = CyProfileData.GetADTypeByID(adStruct.ADType);
                // The ID is mapped to a CyEADType whose value is used directly as the header row
                // index.
                m_dgvParams.Rows[(int)adType].Checked = true;
                try
                {
                    switch (adType)
                    {
                        case CyEADType.LOCAL_NAME:
                            // The local name type is the ID's offset from the lowest ID mapped to
                            // LOCAL_NAME, the inverse of the addition in CreateADStruct; an ID one
                            // above that lowest ID gives enum value 1.
                            CyEPacketLocalName localNameType = (CyEPacketLocalName)(adStruct.ADType - this.GetFirstIDByADType(adType));
                            CyUtils.SetCellValueEnum<CyEPacketLocalName>(m_localNameTypeCell, localNameType);
                            // For Shortened names, the stored byte count becomes the length
                            // setting; otherwise the length returns to its minimum of 1.
                            if (localNameType == CyEPacketLocalName.SHORTENED)
                            {
                                m_shortNameCell.ValueAsDecimal = adStruct.ADData.Count;
                            }
                            else
                            {
                                m_shortNameCell.ValueAsDecimal = m_shortNameCell.MinValue;
                            }
                            break;
                        case CyEADType.SLAVE_CONN_INTERVAL:
                            ushort min, max;
                            bool minUndefined, maxUndefined;
                            // Only the defined or undefined state is restored; the interval values
                            // are always shown from the configuration.
                            ParsePacketSlaveInterval(adStruct.ADData, out minUndefined, out min, out maxUndefined, out max);
                            m_slaveIntervalMinDefRow.Checked = (!minUndefined);
                            m_slaveIntervalMaxDefRow.Checked = (!maxUndefined);
                            break;
                        case CyEADType.SERVICE_UUID:
                            CyEPacketService serviceType = this.GetServiceUuidTypeByID(adStruct.ADType);
                            CyEUuidLength uuidLength = this.GetServiceUuidLength(serviceType);
                            List<string> uuidList = ParsePacketServiceUUIDs(adStruct.ADData, uuidLength);
                            // CheckServicesRows removes matched UUIDs from uuidList and uses the
                            // stored IDs to choose among services that share a UUID.
                            CheckServicesRows(m_dgvParams.Rows[(int)adType].Rows, uuidList, this.Packet.IncludedServicesServiceUuid);
                            break;
                        case CyEADType.SERVICE_SOLICITATION:
                            CyEPacketSolicitation solicitType = this.GetSolicitationTypeByID(adStruct.ADType);
                            CyEUuidLength uuidLengthSolicitation = this.GetServiceSolicitationUuidLength(solicitType);
                            List<string> solicitList = ParsePacketServiceUUIDs(adStruct.ADData, uuidLengthSolicitation);
                            // A 128-bit solicitation that yields no UUID (its data is empty or not
                            // a multiple of the UUID length) unchecks the header and warns the
                            // user.
                            if (solicitList.Count == 0 && uuidLengthSolicitation == CyEUuidLength.BIT_128)
                            {
                                m_dgvParams.Rows[(int)adType].Checked = false;
                                MessageBox.Show(String.Format(ResourceGen.SolicitationBroken, this.Title), ResourceGen.WarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            CheckServicesRows(m_dgvParams.Rows[(int)adType].Rows, solicitList, this.Packet.IncludedServicesServiceSolicitation);
                            break;
                        case CyEADType.SERVICE_DATA:
                            // Data is restored only when it is long enough to hold the UUID.
                            int uuidLengthData = (int)GetUuidLengthByServiceDataID(adStruct.ADType);
                            if (adStruct.ADData.Count >= uuidLengthData)
                            {
                                String uuid = CyUtils.HexByteListToUUID(adStruct.ADData.GetRange(0, uuidLengthData));
                                // Returns the row it checked, or -1, in which case the data bytes
                                // are not shown.
                                int rowIndex = CheckServiceRow(m_dgvParams.Rows[(int)adType].Rows, uuid, this.Packet.IncludedServicesServiceData);
                                if (rowIndex >= 0)
                                {
                                    CyTableViewRow row = m_dgvParams.Rows[(int)adType].Rows[rowIndex];
                                    List<byte> data = adStruct.ADData.GetRange(uuidLengthData, adStruct.ADData.Count - uuidLengthData);
                                    // A single child row means a plain data text cell; otherwise
                                    // the row carries the WPT groups and the data is decoded into
                                    // them.
                                    if (row.Rows.Count == 1)
                                    {
                                        ((CyTableViewTextCell)row.Rows[0].Cells[1]).Text = CyUtils.ConvertByteListToDirectHexStr(data);
                                    }
                                    else
                                    {
                                        this.ParseWptServiceData(data);
                                    }
                                }
                            }
                            break;
                        case CyEADType.MANUFACTURER_DATA:
                            if (adStruct.ADData.Count >= COMPANY_ID_BYTE_LENGTH)
                            {
                                // The company ID is built from the first two bytes. The custom
                                // cell is reset to 0 and receives the ID only when the combo has
                                // no matching entry, in which case the custom entry is selected.
                                int companyId = (int)CyHidReportItem.ConvertByteListToUInt(adStruct.ADData.GetRange(0, COMPANY_ID_BYTE_LENGTH));
                                bool idFound = CyUtils.SetCellValueEnum<int>(m_manufacturerDataIDCell, companyId);
                                m_manufacturerCustomCell.ValueAsDecimal = 0;
                                if (!idFound)
                                {
                                    CyUtils.SetCellValueEnum<int>(m_manufacturerDataIDCell, COMPANY_ID_CUSTOM);
                                    m_manufacturerCustomCell.ValueAsDecimal = companyId;
                                }
                                // The bytes after the company ID go back into the data cell as a
                                // hex string.
                                m_manufacturerDataValueCell.Text = CyUtils.ConvertByteListToDirectHexStr(adStruct.ADData.GetRange(2, adStruct.ADData.Count - 2));
                            }
                            break;
                        case CyEADType.SERVICE_MANAGER_TK_VALUE:
                            m_tkValueCell.Text = this.ParsePacketTKValue(adStruct.ADData);
                            break;
                        case CyEADType.PUBLIC_TARGET_ADDRESS:
                        case CyEADType.RANDOM_TARGET_ADDRESS:
                            List<string> deviceAddressList = ParsePacketTargetDeviceAddress(adStruct.ADData);
                            // Addresses are restored one per existing row, at most four; any
                            // beyond the row count are skipped.
                            for (int k = 0; k < deviceAddressList.Count; k++)
                            {
                                if (k < m_dgvParams.Rows[(int)adType].Rows.Count)
                                {
                                    m_dgvParams.Rows[(int)adType].Rows[k].Cells[1].Value = deviceAddressList[k];
                                }
                            }
                            break;
                        case CyEADType.URI:
                            m_uriCell.Text = this.ParsePacketUriValue(adStruct.ADData);
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception)
                {
                    string adTypeStr = CyUtils.GetEnumDescriptionFromRes<CyEADType>(adType, ResourceGen.EnumADType);
                    MessageBox.Show(String.Format(ResourceGen.ErrorParseAdvPacket, adTypeStr, this.Title), ResourceGen.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // Visibility is applied last, because the broadcaster rule may uncheck headers that
            // were just checked from the packet.
            UpdateRowsVisibility();
        }

        private void UpdateRowsVisibility()
        {
            // Scan response packets hide the flags header.
            if (m_packetType == CyEAdvertisementPacketType.SCAN_RESPONSE)
            {
                m_dgvParams.Rows[(int)CyEADType.FLAGS].Visible = false;
            }

            // A broadcaster hides and unchecks the slave interval, TK value and role headers, so
            // they are left out of the next rebuild.
            CyEADType[] gapRoleParams = new CyEADType[] { CyEADType.SLAVE_CONN_INTERVAL, CyEADType.SERVICE_MANAGER_TK_VALUE, CyEADType.ROLE };
            bool gapRoleBroadcaster = Parameters.BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER;
            for (int i = 0; i < gapRoleParams.Length; i++)
            {
                m_dgvParams.Rows[(int)gapRoleParams[i]].Visible = !gapRoleBroadcaster;
                if (gapRoleBroadcaster)
                {
                    m_dgvParams.Rows[(int)gapRoleParams[i]].Checked = false;
                }
            }

            CyTableViewRow solUuidRow = m_dgvParams.Rows[(int)CyEADType.SERVICE_UUID];
            // Each service header stays visible only if it was already visible and has at least
            // one child row.
            solUuidRow.Visible &= (solUuidRow.Rows.Count > 0);

            CyTableViewRow solInvalRow = m_dgvParams.Rows[(int)CyEADType.SERVICE_SOLICITATION];
            solInvalRow.Visible &= (solInvalRow.Rows.Count > 0);

            CyTableViewRow solDataRow = m_dgvParams.Rows[(int)CyEADType.SERVICE_DATA];
            solDataRow.Visible &= (solDataRow.Rows.Count > 0);

            // Headers 17 to 19 are always hidden.
            m_dgvParams.Rows[17].Visible = false;
            m_dgvParams.Rows[18].Visible = false;
            m_dgvParams.Rows[19].Visible = false;
        }

        /// <summary>
        /// Refreshes the role and appearance displays and the row visibility after a GAP role
        /// change. LOCAL_NAME has no display case in UpdateADType, so that call only rebuilds the
        /// packet when its header is checked.
        /// </summary>
        public void OnGapRoleChanged()
        {
            this.UpdateADType(CyEADType.ROLE);
            this.UpdateADType(CyEADType.LOCAL_NAME);
            this.UpdateADType(CyEADType.APPEARANCE);
            this.UpdateRowsVisibility();
        }

        /// <summary>
        /// Scans CyProfileData.AdTypeIdDict for every ID that maps to adType and returns the
        /// smallest, or 0 when none does. CreateADStruct uses it as the base ID, and
        /// UpdateParamTable uses it as the origin of local name offsets.
        /// </summary>
        private byte GetFirstIDByADType(CyEADType adType)
        {
            byte result = 0x00;
            List<byte> ids = new List<byte>();
            foreach (KeyValuePair<byte, CyEADType> pair in CyProfileData.AdTypeIdDict)
            {
                if (pair.Value == adType)
                {
                    ids.Add(pair.Key);
                }
            }
            if(ids.Count > 0)
            {
                ids.Sort();
                result = ids[0];
            }
            return result;
        }

        /// <summary>
        /// Picks the list-type text by indexing the semicolon-separated resource with the enum
        /// value, so the resource order must follow CyEPacketService or CyEPacketSolicitation.
        /// Other AD types give an empty string.
        /// </summary>
        private string GetADTypeServiceDescription(byte adTypeValue)
        {
            string result = "";
            CyEADType adType = CyProfileData.GetADTypeByID(adTypeValue);
            if (adType == CyEADType.SERVICE_UUID)
            {
                CyEPacketService uuidType = this.GetServiceUuidTypeByID(adTypeValue);
                result = ResourceGen.EnumPacketService.Split(';')[(byte)uuidType];
            }
            else if (adType == CyEADType.SERVICE_SOLICITATION)
            {
                CyEPacketSolicitation uuidType = this.GetSolicitationTypeByID(adTypeValue);
                result = ResourceGen.EnumPacketSolicitation.Split(';')[(byte)uuidType];
            }
            return result;
        }

        /// <summary>
        /// This method returns a queue with an element for each data byte
        /// </summary>
        private Queue<String> GetADDataDescription(CyADStructure adStruct)
        {
            // Labels are queued in the order UpdatePacketTable reads them: usually a group label
            // followed by one index label per byte. Empty data gives an empty queue.
            List<byte> data = adStruct.ADData;
            CyEADType adType = CyProfileData.GetADTypeByID(adStruct.ADType);
            Queue<String> desc = new Queue<string>();
            if (data.Count == 0)
            {
                return desc;
            }

            switch (adType)
            {
                case CyEADType.LOCAL_NAME:
                    for (int i = 0; i < data.Count; i++)
                    {
                        // Each name byte is shown as its character; for example, 0x41 is shown as
                        // 'A'.
                        desc.Enqueue(String.Format("'{0}'", System.Convert.ToChar(data[i])));
                    }
                    break;
                case CyEADType.FLAGS:
                    string flagDesc = ResourceGen.FlagBrEdrNotSupported;
                    // Only the low two bits carry the discovery flag. BR/EDR not supported is
                    // always named, because CreateADStruct always sets that bit.
                    int packetFlag = data[0] & 3;
                    if (packetFlag != 0)
                    {
                        flagDesc += " | " + CyUtils.GetEnumDescriptionFromRes<CyEPacketFlag>((CyEPacketFlag)packetFlag, ResourceGen.EnumPacketFlagsFull);
                    }
                    desc.Enqueue(flagDesc);
                    break;
                case CyEADType.TX_POWER_LEVEL:
                    // TX power is described from the current configuration, not from the stored
                    // byte.
                    sbyte value = this.GetTxPowerLevel();
                    desc.Enqueue(value + " dBm");
                    break;
                case CyEADType.SLAVE_CONN_INTERVAL:
                    {
                        ushort min, max;
                        bool minUndefined, maxUndefined;
                        ParsePacketSlaveInterval(data, out minUndefined, out min, out maxUndefined, out max);
                        if (minUndefined)
                        {
                            desc.Enqueue(ResourceGen.CellTextUndefined);
                        }
                        else
                        {
                            // Interval units are 1.25 ms; a raw value of 6 is shown as 7.5 ms.
                            desc.Enqueue((min * 1.25).ToString() + " ms");
                        }
                        desc.Enqueue(CyUtils.FormatArrayIndex(0));
                        desc.Enqueue(CyUtils.FormatArrayIndex(1));
                        if (maxUndefined)
                        {
                            desc.Enqueue(ResourceGen.CellTextUndefined);
                        }
                        else
                        {
                            desc.Enqueue((max * 1.25).ToString() + " ms");
                        }
                        desc.Enqueue(CyUtils.FormatArrayIndex(0));
                        desc.Enqueue(CyUtils.FormatArrayIndex(1));
                        break;
                    }
                case CyEADType.SERVICE_UUID:
                    CyEPacketService uuidType = this.GetServiceUuidTypeByID(adStruct.ADType);
                    CyEUuidLength uuidLength = this.GetServiceUuidLength(uuidType);
                    List<string> uuidList = ParsePacketServiceUUIDs(adStruct.ADData, uuidLength);
                    // One description per UUID, empty when no profile service matches, each
                    // followed by one index label per UUID byte.
                    List<string> descList = this.GetServiceUuidDesc(uuidList, this.Packet.IncludedServicesServiceUuid);
                    for (int i = 0; i < descList.Count; i++)
                    {
                        desc.Enqueue(descList[i]);
                        for (int j = 0; j < (int)uuidLength; j++)
                        {
                            desc.Enqueue(CyUtils.FormatArrayIndex(j));
                        }
                    }
                    break;
                case CyEADType.SERVICE_SOLICITATION:
                    CyEPacketSolicitation solType = this.GetSolicitationTypeByID(adStruct.ADType);
                    CyEUuidLength solLength = this.GetServiceSolicitationUuidLength(solType);
                    List<string> solList = ParsePacketServiceUUIDs(adStruct.ADData, solLength);
                    List<string> solDescList = this.GetServiceUuidDesc(solList, this.Packet.IncludedServicesServiceSolicitation);
                    for (int i = 0; i < solDescList.Count; i++)
                    {
                        desc.Enqueue(solDescList[i]);
                        for (int j = 0; j < (int)solLength; j++)
                        {
                            desc.Enqueue(CyUtils.FormatArrayIndex(j));
                        }
                    }
                    break;
                case CyEADType.SERVICE_DATA:
                    int uuidLengthData = (int)GetUuidLengthByServiceDataID(adStruct.ADType);
                    // The service label, one index per UUID byte, then the remaining bytes as one
                    // hex string with one index per data byte; this matches the Service and Data
                    // groups in UpdatePacketTable.
                    String serviceData = GetServiceUuidDesc(adStruct, this.Packet.IncludedServicesServiceData, this.Parameters.BleConfiguration);
                    desc.Enqueue(serviceData);
                    for (int j = 0; j < uuidLengthData; j++)
                    {
                        desc.Enqueue(CyUtils.FormatArrayIndex(j));
                    }
                    String restData = CyUtils.ConvertByteListToDirectHexStr(adStruct.ADData.GetRange(uuidLengthData, adStruct.ADData.Count - uuidLengthData));
                    desc.Enqueue(restData);
                    for (int j = 0; j < adStruct.ADData.Count - uuidLengthData; j++)
                    {
                        desc.Enqueue(CyUtils.FormatArrayIndex(j));
                    }
                    break;
                case CyEADType.MANUFACTURER_DATA:
                    // Company IDs not in the list are labelled with the generic other-company
                    // text.
                    int companyId = (int)CyHidReportItem.ConvertByteListToInt(adStruct.ADData.GetRange(0, 2), true);
                    if (m_companyIdDict.ContainsKey(companyId))
                    {
                        desc.Enqueue(m_companyIdDict[companyId]);
                    }
                    else
                    {
                        desc.Enqueue(ResourceGen.AdvOtherCompany);
                    }
                    for (int j = 0; j < 2; j++)
                    {
                        desc.Enqueue(CyUtils.FormatArrayIndex(j));
                    }
                    restData = CyUtils.ConvertByteListToDirectHexStr(adStruct.ADData.GetRange(2, adStruct.ADData.Count - 2));
                    desc.Enqueue(restData);
                    for (int j = 0; j < adStruct.ADData.Count - 2; j++)
                    {
                        desc.Enqueue(CyUtils.FormatArrayIndex(j));
                    }
                    break;
                case CyEADType.SERVICE_MANAGER_TK_VALUE:
                    // TK value, appearance and advertising interval each get one value label plus
                    // an index per byte.
                    desc.Enqueue(this.ParsePacketTKValue(data));
                    for (int j = 0; j < adStruct.ADData.Count; j++)
                    {
                        desc.Enqueue(CyUtils.FormatArrayIndex(j));
                    }
                    break;
                case CyEADType.APPEARANCE:
                    string deviceAppearance;
                    this.GetAppearance(out deviceAppearance);
                    desc.Enqueue(deviceAppearance);
                    for (int j = 0; j < adStruct.ADData.Count; j++)
                    {
                        desc.Enqueue(CyUtils.FormatArrayIndex(j));
                    }
                    break;
                case CyEADType.PUBLIC_TARGET_ADDRESS:
                case CyEADType.RANDOM_TARGET_ADDRESS:
                    // One full address label per six bytes, each followed by six index labels.
                    List<string> deviceAddressList = ParsePacketTargetDeviceAddress(adStruct.ADData);
                    for (int i = 0; i < adStruct.ADData.Count / 6; i++)
                    {
                        desc.Enqueue(deviceAddressList[i]);
                        for (int j = 0; j < 6; j++)
                        {
                            desc.Enqueue(CyUtils.FormatArrayIndex(j));
                        }
                    }
                    break;
                case CyEADType.ADVERTISING_INTERVAL:
                    desc.Enqueue(this.GetFormattedAdvertisingInterval());
                    for (int j = 0; j < adStruct.ADData.Count; j++)
                    {
                        desc.Enqueue(CyUtils.FormatArrayIndex(j));
                    }
                    break;
                case CyEADType.BLUETOOTH_DEVICE_ADDRESS:
                    // The address-type byte is labelled Public address; the address label and its
                    // indices, counting from 0, cover the remaining bytes.
                    desc.Enqueue("Public address");
                    string deviceAddress = m_parameters.BleConfiguration.GapConfiguration.GetFullDeviceAddress();
                    desc.Enqueue(deviceAddress);
                    for (int j = 0; j < adStruct.ADData.Count - 1; j++)
                    {
                        desc.Enqueue(CyUtils.FormatArrayIndex(j));
                    }
                    break;
                case CyEADType.ROLE:
                    CyEPacketLERole roleType = this.GetRole();
                    desc.Enqueue(m_roleDict[roleType]);
                    break;
                case CyEADType.URI:
                    // URI and IPS supply their own label lists.
                    List<string> uriDescList = CyUtils.GetUriDescription(data, m_uriMapDict);
                    for (int i = 0; i < uriDescList.Count; i++)
                    {
                        desc.Enqueue(uriDescList[i]);
                    }
                    break;
                case CyEADType.INDOOR_POSITIONING:
                    var ips = this.GetIpsServiceData();
                    if (ips != null)
                    {
                        List<string> ipsDescList = ips.DescriptionList;
                        for (int i = 0; i < ipsDescList.Count; i++)
                        {
                            desc.Enqueue(ipsDescList[i]);
                        }
                    }
                    break;
                default:
                    break;
            }

            //Fill the List to avoid empty elements 
            for (int i = desc.Count; i < data.Count; i++)
            {
                desc.Enqueue("");
            }

            return desc;
        }

        /// <summary>
        /// This method returns a number of groups for the AD data field
        /// </summary>
        private int GetADDataGroupCount(CyADStructure adStruct)
        {
            // Returns how many sub-groups UpdatePacketTable draws: 0 for empty data, 2 for slave
            // interval, one per UUID for service UUID and solicitation lists, and 1 for the other
            // listed types. Unlisted types get 0.
            List<byte> data = adStruct.ADData;
            CyEADType adType = CyProfileData.GetADTypeByID(adStruct.ADType);
            if(data.Count == 0)
            {
                return 0;
            }
            int result = 0;
            switch (adType)
            {
                case CyEADType.FLAGS:
                case CyEADType.LOCAL_NAME:
                case CyEADType.TX_POWER_LEVEL:
                case CyEADType.SERVICE_DATA:
                case CyEADType.SERVICE_MANAGER_TK_VALUE:
                case CyEADType.APPEARANCE:
                case CyEADType.PUBLIC_TARGET_ADDRESS:
                case CyEADType.RANDOM_TARGET_ADDRESS:
                case CyEADType.ADVERTISING_INTERVAL:
                case CyEADType.BLUETOOTH_DEVICE_ADDRESS:
                case CyEADType.ROLE:
                case CyEADType.URI:
                case CyEADType.MANUFACTURER_DATA:
                case CyEADType.INDOOR_POSITIONING:
                    result = 1;
                    break;
                case CyEADType.SLAVE_CONN_INTERVAL:
                    result = 2;
                    break;
                case CyEADType.SERVICE_UUID:
                    CyEPacketService uuidType = this.GetServiceUuidTypeByID(adStruct.ADType);
                    CyEUuidLength uuidLength = this.GetServiceUuidLength(uuidType);
                    // Integer division by the UUID byte length; 6 bytes of 16-bit UUIDs give 3
                    // groups.
                    result = adStruct.ADData.Count / (int)uuidLength;
                    break;
                case CyEADType.SERVICE_SOLICITATION:
                    CyEPacketSolicitation solType = this.GetSolicitationTypeByID(adStruct.ADType);
                    CyEUuidLength solLength = this.GetServiceSolicitationUuidLength(solType);
                    result = adStruct.ADData.Count / (int)solLength;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps each UUID to the text of a profile service with an equal UUID, or to an empty
        /// string, keeping exactly one result per UUID. Matched services are removed from the
        /// candidate list, so two equal UUIDs map to two different services. The stored IDs
        /// restrict matches only when there are at least as many IDs as UUIDs.
        /// </summary>
        private static List<string> GetServiceUuidDesc(List<string> uuidList, List<int> serviceIds, BelmeRixConfiguration bleConfig)
        {
            List<string> result = new List<string>();
            List<CyProfileTreeItem> services = bleConfig.Profile.GetAllServices();
            bool useIndexes = (serviceIds.Count >= uuidList.Count);
            for (int i = 0; i < uuidList.Count; i++)
            {
                bool found = false;
                for (int j = 0; j < services.Count; j++)
                {
                    if (CyUtils.UuidEqual(uuidList[i], services[j].UUID))
                    {
                        if (!useIndexes || serviceIds.Contains(services[j].ID))
                        {
                            result.Add(services[j].ToString());
                            found = true;
                            services.RemoveAt(j);
                            break;
                        }
                    }
                }
                if (!found)
                {
                    result.Add("");
                }
            }
            return result;
        }

        /// <summary>
        /// Instance shortcut that uses the editor's configuration.
        /// </summary>
        private List<string> GetServiceUuidDesc(List<string> uuidList, List<int> serviceIds)
        {
            return GetServiceUuidDesc(uuidList, serviceIds, this.Parameters.BleConfiguration);
        }

        /// <summary>
        /// Describes the service of a service data structure from its leading UUID bytes only. The
        /// length from the type ID is cast back to CyEUuidLength, whose integer values serve as
        /// byte counts throughout this code. Returns an empty string when no service matches.
        /// </summary>
        public static string GetServiceUuidDesc(CyADStructure adStruct, List<int> serviceIds, BelmeRixConfiguration bleConfig)
        {
            string result = string.Empty;
            int uuidLengthData = (int)GetUuidLengthByServiceDataID(adStruct.ADType);
            List<string> serviceData = GetServiceUuidDesc(ParsePacketServiceUUIDs(adStruct.ADData.GetRange(0, uuidLengthData), (CyEUuidLength)uuidLengthData), serviceIds, bleConfig);
            if (serviceData.Count > 0)
            {
                result = serviceData[0];
            }
            return result;
        }

        /// <summary>
        /// This method construct the structure of AD type from manufacturer fields
        /// </summary>
        private CyADStructure CreateADStruct(CyEADType adType)
        {
            // Builds one AD structure for a non-service type from the current cells and
            // configuration. ADType starts as the lowest ID mapped to the type; a type that
            // produces no bytes returns empty ADData, which UpdatePacketFromUI drops.
            CyADStructure result = new CyADStructure();
            result.ADType = this.GetFirstIDByADType(adType);
            switch (adType)
            {
                case CyEADType.LOCAL_NAME:
                    CyEPacketLocalName localNameType = CyUtils.GetCellValueEnum<CyEPacketLocalName>(m_localNameTypeCell);
                    // The local name type's enum value is added to the base ID, the inverse of the
                    // subtraction in UpdateParamTable.
                    result.ADType += (byte)localNameType;

                    List<byte> name = this.GetDeviceName();
                    if (localNameType == CyEPacketLocalName.SHORTENED)
                    {
                        int count = (int)m_shortNameCell.ValueAsDecimal;
                        // A shortened name keeps only its first count bytes: a 10-byte name with
                        // length 4 keeps 4. A name no longer than count is sent whole.
                        if (count < name.Count)
                        {
                            name.RemoveRange(count, name.Count - count);
                        }
                    }
                    result.ADData.AddRange(name);
                    break;
                case CyEADType.FLAGS:
                    byte value = 0x04; //BR/EDR NOT SUPPORTED
                    CyEPacketFlag flagType;
                    // The discovery flag is ORed into the low bits, which GetADDataDescription
                    // reads back with & 3; without limited or general mode, only 0x04 is sent.
                    if (GetDiscoveryMode(out flagType))
                    {
                        value |= (byte)flagType;
                    }
                    result.ADData.Add(value);
                    break;
                case CyEADType.TX_POWER_LEVEL:
                    sbyte txPowerLevel = this.GetTxPowerLevel();
                    // The signed level is sent as its two's complement byte; -4 dBm becomes 0xFC.
                    result.ADData.Add((byte)txPowerLevel);
                    break;
                case CyEADType.SLAVE_CONN_INTERVAL:
                    // An unchecked minimum or maximum is sent as 0xFFFF, and a checked one takes
                    // the API value; each is written as two bytes.
                    ushort minInterval = SLAVE_INTERVAL_UNDEFINED, maxInterval = SLAVE_INTERVAL_UNDEFINED;
                    if (m_slaveIntervalMinDefRow.Checked)
                    {
                        minInterval = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.ConnectionIntervalApi.Minimum;
                    }
                    if (m_slaveIntervalMaxDefRow.Checked)
                    {
                        maxInterval = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.ConnectionIntervalApi.Maximum;
                    }
                    result.ADData.AddRange(CyUtils.ConvertIntToByteList(minInterval, COMPANY_ID_BYTE_LENGTH));
                    result.ADData.AddRange(CyUtils.ConvertIntToByteList(maxInterval, COMPANY_ID_BYTE_LENGTH));
                    break;
                case CyEADType.MANUFACTURER_DATA:
                    List<byte> byteList;
                    // The data cell is parsed first. If no company is selected the structure stays
                    // empty, and if the data does not parse, the company ID is still sent on its
                    // own.
                    CyCustErr errValue = this.ParseAdCellValue(m_manufacturerDataValueCell, out byteList);

                    if (m_manufacturerDataIDCell.SelectedItem != null)
                    {
                        int id = CyUtils.GetCellValueEnum<int>(m_manufacturerDataIDCell);
                        // The custom entry takes its ID from the hex numeric cell.
                        if (id == COMPANY_ID_CUSTOM)
                        {
                            id = (int)m_manufacturerCustomCell.ValueAsDecimal;
                        }

                        List<byte> idData = CyHidReportItem.ConvertIntToByteList(id, true);
                        // Zero bytes are appended when the conversion returns fewer than two
                        // bytes.
                        for (int i = idData.Count; i < COMPANY_ID_BYTE_LENGTH; i++)
                        {
                            //Fill zeros if absent
                            idData.Add(0);
                        }
                        result.ADData.AddRange(idData);
                        if (errValue.IsOK)
                        {
                            result.ADData.AddRange(byteList);
                        }
                    }
                    break;
                case CyEADType.SERVICE_MANAGER_TK_VALUE:
                    errValue = this.ParseAdCellValue(m_tkValueCell, out byteList);
                    // Only a 16-byte TK value is sent; any other input leaves the structure empty.
                    if (errValue.IsOK && byteList.Count == TK_VALUE_BYTE_LENGTH)
                    {
                        result.ADData.AddRange(byteList);
                    }
                    break;
                case CyEADType.APPEARANCE:
                    string deviceAppearance;
                    List<byte> appearanceList = this.GetAppearance(out deviceAppearance);
                    result.ADData.AddRange(appearanceList);
                    break;
                case CyEADType.PUBLIC_TARGET_ADDRESS:
                case CyEADType.RANDOM_TARGET_ADDRESS:
                    List<CyTableViewTextCell> cells = (adType == CyEADType.PUBLIC_TARGET_ADDRESS)? m_publicTargetAddressCells : m_randomTargetAddressCells;
                    // Every address cell that parses is appended in row order; empty cells parse
                    // to no bytes.
                    for (int i = 0; i < cells.Count; i++)
                    {
                        errValue = this.ParseAdCellValue(cells[i], out byteList);
                        if (errValue.IsOK)
                        {
                            result.ADData.AddRange(byteList);
                        }
                    }
                    break;
                case CyEADType.ADVERTISING_INTERVAL:
                    // Sends the API value of the advertising interval as two bytes, while the view
                    // shows the configured interval with its unit.
                    result.ADData.AddRange(CyUtils.ConvertIntToByteList(m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.AdvIntervalApi, COMPANY_ID_BYTE_LENGTH));
                    break;
                case CyEADType.BLUETOOTH_DEVICE_ADDRESS:
                    result.ADData.Add(0x00); //Public address
                    result.ADData.AddRange(m_parameters.BleConfiguration.GapConfiguration.GetDeviceAddressByteListValue());
                    break;
                case CyEADType.ROLE:
                    CyEPacketLERole roleType = this.GetRole();
                    result.ADData.Add((byte)roleType);
                    break;
                case CyEADType.URI:
                    // The URI cell text is encoded through the scheme map; ParseAdCellValue does
                    // not check this cell.
                    List<byte> uriList = CyUtils.ConvertUriToByteList(m_uriCell.Text, m_uriMapDict);
                    result.ADData.AddRange(uriList);
                    break;
                case CyEADType.INDOOR_POSITIONING:
                    // Indoor positioning bytes come from the IPS service; with no IPS data the
                    // structure stays empty.
                    var ips = this.GetIpsServiceData();
                    if (ips != null)
                    {
                        result.ADData.AddRange(ips.ByteArrayValue);
                    }
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// This method construct the AD types list from manufacturer fields
        /// </summary>
        private List<CyADStructure> CreateADStructList(CyEADType adType)
        {
            // Service data has one structure per selected service and is built separately.
            if (adType == CyEADType.SERVICE_DATA)
            {
                return this.CreateADStructListServiceData();
            }
            List<CyADStructure> result = new List<CyADStructure>();
            // Service UUID lists use server services, and solicitation uses client services.
            CyEGattRole serviceRole = (adType == CyEADType.SERVICE_UUID)? CyEGattRole.SERVER : CyEGattRole.CLIENT;
            Dictionary<CyEUuidLength, List<string>> uuids = this.GetSelectedServiceUuidDict(m_dgvParams.Rows[(int)adType].Rows, serviceRole);
            // All services of the role, bucketed by length, so that a list can be marked complete
            // when every service of that length is selected.
            Dictionary<CyEUuidLength, List<string>> allUuids = this.GetAllServiceUuidDict(serviceRole);
            foreach (KeyValuePair<CyEUuidLength, List<string>> pair in uuids)
            {
                // One structure per UUID length that has at least one selection.
                if (pair.Value.Count == 0)
                {
                    continue;
                }
                CyADStructure adStruct = new CyADStructure();
                result.Add(adStruct);
                for (int i = 0; i < pair.Value.Count; i++)
                {
                    // The byte count is half the UUID string length; a four-character UUID gives
                    // two bytes.
                    adStruct.ADData.AddRange(CyUtils.UUIDToHexByteList(pair.Value[i], pair.Value[i].Length / 2));
                }
                
                if (adType == CyEADType.SERVICE_UUID)
                {
                    // Bluetooth AD type IDs: 0x02/0x03 are the incomplete/complete 16-bit service
                    // lists, 0x04/0x05 the 32-bit ones and 0x06/0x07 the 128-bit ones. The
                    // complete ID is used only when the selected count equals the role's total for
                    // that length.
                    bool allSelected = (uuids[pair.Key].Count == allUuids[pair.Key].Count);
                    switch (pair.Key)
                    {
                        case CyEUuidLength.BIT_16:
                            adStruct.ADType = (allSelected ? (byte)0x03 : (byte)0x02);
                            break;
                        case CyEUuidLength.BIT_32:
                            adStruct.ADType = (allSelected ? (byte)0x05 : (byte)0x04);
                            break;
                        case CyEUuidLength.BIT_128:
                            adStruct.ADType = (allSelected ? (byte)0x07 : (byte)0x06);
                            break;
                        default:
                            break;
                    }
                }
                else if (adType == CyEADType.SERVICE_SOLICITATION)
                {
                    // Solicitation IDs: 0x14 for 16-bit, 0x1F for 32-bit and 0x15 for 128-bit
                    // UUIDs.
                    switch (pair.Key)
                    {
                        case CyEUuidLength.BIT_16:
                            adStruct.ADType = 0x14;
                            break;
                        case CyEUuidLength.BIT_32:
                            adStruct.ADType = 0x1F;
                            break;
                        case CyEUuidLength.BIT_128:
                            adStruct.ADType = 0x15;
                            break;
                        default:
                            break;
                    }
                }
            }
            //To be able to change other data
            if(result.Count == 0)
            {
                // When nothing is selected, one empty structure with the base ID is returned; it
                // has no data, so UpdatePacketFromUI leaves it out.
                CyADStructure emptyStruct = new CyADStructure();
                emptyStruct.ADType = this.GetFirstIDByADType(adType);
                result.Add(emptyStruct);
            }
            return result;
        }

        /// <summary>
        /// This method construct the AD types list for service data type from manufacturer fields
        /// </summary>
        private List<CyADStructure> CreateADStructListServiceData()
        {
            // One service data structure per checked child of the service data header: the UUID
            // bytes, then either the parsed data cell or four WPT bytes, with ADType set by UUID
            // length.
            List<CyADStructure> result = new List<CyADStructure>();
            for (int i = 0; i < m_dgvParams.Rows[(int)CyEADType.SERVICE_DATA].Rows.Count; i++)
            {
                CyTableViewRow rowUuid =  m_dgvParams.Rows[(int)CyEADType.SERVICE_DATA].Rows[i];
                if (!rowUuid.Checked)
                {
                    continue;
                }
                List<byte> uuidData;
                CyEUuidLength uuidLength;
                CyServiceExt service = null;
                // A typed UUID that does not parse skips the row.
                if (rowUuid.Tag != null && rowUuid.Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    string uuidStr = ((CyTableViewTextCell)rowUuid.Cells[1]).Text;
                    if (!CyUtils.ParseUUID(ref uuidStr, out uuidLength))
                    {
                        continue;
                    }
                    uuidData = CyUtils.UUIDToHexByteList(uuidStr, (int)uuidLength);
                }
                else if(rowUuid.Tag is CyServiceExt)
                {
                    service = (CyServiceExt)rowUuid.Tag;
                    // A profile service that is no longer among the server services is skipped.
                    if (!Parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.SERVER).Contains(service))
                    {
                        continue;
                    }
                    uuidData = CyUtils.UUIDToHexByteList(service.UUID, (int)service.UUIDLength);
                    uuidLength = service.UUIDLength;
                }
                else
                {
                    // A row with neither tag gives a 16-bit service data structure with no UUID
                    // bytes.
                    uuidData = new List<byte>();
                    uuidLength = CyEUuidLength.BIT_16;
                }
                CyADStructure adStruct = new CyADStructure();
                result.Add(adStruct);
                adStruct.ADData.AddRange(uuidData);
                // A single child means a plain data row; otherwise only the WPT service gets
                // generated bytes.
                if (rowUuid.Rows.Count == 1)
                {
                    //Parse service data
                    CyTableViewRow rowData = rowUuid.Rows[0];
                    CyTableViewTextCell dataCell = (CyTableViewTextCell)rowData.Cells[1];
                    List<byte> convertedByteList;
                    CyCustErr err = this.ParseAdCellValue(dataCell, out convertedByteList);
                    if (err.IsOK)
                    {
                        adStruct.ADData.AddRange(convertedByteList);
                    }
                }
                else if (service != null && service.StringID == "org.bluetooth.service.wireless_power_transfer")
                {
                    List<byte> advFlags = new List<byte>();
                    //Service handle
                    ushort handle = this.GetWptServiceHandle();
                    // The handle is written as two bytes.
                    advFlags.AddRange(CyUtils.ConvertIntToByteList(handle, 2));
                    //PRU-RSSI Parameter
                    byte txPwrByte = (byte)(this.GetTxPowerLevel() + 20);
                    // PRU-RSSI byte: TX power plus 20 in the upper bits and the gain key in the
                    // low three bits. For example, 0 dBm with gain key 7 gives (20 << 3) | 7 = 167
                    // = 0xA7. The cast to byte keeps only the low eight bits.
                    byte txGainByte = (byte)CyUtils.GetCellValueEnum<int>(this.m_wpPruGainCell);
                    advFlags.Add((byte)((txPwrByte << 3) | txGainByte));
                    //Advertising Flags
                    byte bitValue = 0x00;
                    // Advertising flags byte: time set support at bit 2, OVP status at bit 3,
                    // reboot at bit 4 and impedance shift in bits 5 to 7. ParseWptServiceData
                    // reads the same positions.
                    bitValue |= (byte)((int)CyUtils.GetCellValueEnum<CyEWptBit>(m_wpTimeSetSupportCell) << 2);
                    bitValue |= (byte)((int)CyUtils.GetCellValueEnum<CyEWptBit>(m_wpOvpStatusCell) << 3);
                    bitValue |= (byte)((int)CyUtils.GetCellValueEnum<CyEWptBit>(m_wpRebootCell) << 4);
                    bitValue |= (byte)((int)CyUtils.GetCellValueEnum<CyEWptImpedanceShift>(m_wpImpedanceShiftCell) << 5);
                    advFlags.Add(bitValue);
                    //Add to the packet
                    adStruct.ADData.AddRange(advFlags);
                }
                // Bluetooth service data AD type IDs: 0x16 for 16-bit, 0x20 for 32-bit and 0x21
                // for 128-bit UUIDs.
                switch (uuidLength)
                {
                    case CyEUuidLength.BIT_16:
                        adStruct.ADType = 0x16;
                        break;
                    case CyEUuidLength.BIT_32:
                        adStruct.ADType = 0x20;
                        break;
                    case CyEUuidLength.BIT_128:
                        adStruct.ADType = 0x21;
                        break;
                    default:
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Buckets the UUIDs of the checked child rows by length. Typed UUIDs are included only if
        /// ParseUUID accepts them, which also rewrites the text; profile services are included only
        /// if they still belong to the given GATT role.
        /// </summary>
        private Dictionary<CyEUuidLength, List<string>> GetSelectedServiceUuidDict(CyTableViewRowCollection rows, CyEGattRole serviceRole)
        {
            Dictionary<CyEUuidLength, List<string>> result = new Dictionary<CyEUuidLength, List<string>>();
            result.Add(CyEUuidLength.BIT_16, new List<string>());
            result.Add(CyEUuidLength.BIT_32, new List<string>());
            result.Add(CyEUuidLength.BIT_128, new List<string>());
            for (int i = 0; i < rows.Count; i++)
            {
                CyTableViewRow row = rows[i];
                if (!row.Checked)
                {
                    continue;
                }
                if (row.Tag != null && row.Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    //Extra UUID entered by the user
                    string uuid = ((CyTableViewTextCell)row.Cells[1]).Text;
                    CyEUuidLength length;
                    if(CyUtils.ParseUUID(ref uuid, out length))
                    {
                        result[length].Add(uuid);
                    }
                }
                else if (row.Tag is CyServiceExt)
                {
                    //Pre-defined UUID
                    CyServiceExt service = (CyServiceExt)row.Tag;
                    if (Parameters.BleConfiguration.Profile.GetAllServices(serviceRole).Contains(service))
                    {
                        result[service.UUIDLength].Add(service.UUID);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Buckets every service of the role by UUID length, for comparison with the selected
        /// counts in CreateADStructList.
        /// </summary>
        private Dictionary<CyEUuidLength, List<string>> GetAllServiceUuidDict(CyEGattRole serviceRole)
        {
            Dictionary<CyEUuidLength, List<string>> result = new Dictionary<CyEUuidLength, List<string>>();
            result.Add(CyEUuidLength.BIT_16, new List<string>());
            result.Add(CyEUuidLength.BIT_32, new List<string>());
            result.Add(CyEUuidLength.BIT_128, new List<string>());
            List<CyProfileTreeItem> services = m_parameters.BleConfiguration.Profile.GetAllServices(serviceRole);
            for (int i = 0; i < services.Count; i++)
            {
                result[services[i].UUIDLength].Add(services[i].UUID);
            }
            return result;
        }

        /// <summary>
        /// Maps a service UUID list ID to its list type; an unknown ID falls back to the incomplete
        /// 16-bit list.
        /// </summary>
        private CyEPacketService GetServiceUuidTypeByID(byte id)
        {
            CyEPacketService result = CyEPacketService.MORE_16_UUID;
            switch (id)
            {
                case 0x02:
                    result = CyEPacketService.MORE_16_UUID;
                    break;
                case 0x04:
                    result = CyEPacketService.MORE_32_UUID;
                    break;
                case 0x06:
                    result = CyEPacketService.MORE_128_UUID;
                    break;
                case 0x03:
                    result = CyEPacketService.COMPLETE_16_UUID;
                    break;
                case 0x05:
                    result = CyEPacketService.COMPLETE_32_UUID;
                    break;
                case 0x07:
                    result = CyEPacketService.COMPLETE_128_UUID;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps a solicitation ID to its UUID size, defaulting to 16-bit.
        /// </summary>
        private CyEPacketSolicitation GetSolicitationTypeByID(byte id)
        {
            CyEPacketSolicitation result = CyEPacketSolicitation.UUID_16_BIT;
            switch (id)
            {
                case 0x14:
                    result = CyEPacketSolicitation.UUID_16_BIT;
                    break;
                case 0x1F:
                    result = CyEPacketSolicitation.UUID_32_BIT;
                    break;
                case 0x15:
                    result = CyEPacketSolicitation.UUID_128_BIT;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps a service data type ID to its UUID length, defaulting to 16-bit for unknown IDs.
        /// </summary>
        private static CyEUuidLength GetUuidLengthByServiceDataID(byte id)
        {
            CyEUuidLength result = CyEUuidLength.BIT_16;
            switch (id)
            {
                case 0x16:
                    result = CyEUuidLength.BIT_16;
                    break;
                case 0x20:
                    result = CyEUuidLength.BIT_32;
                    break;
                case 0x21:
                    result = CyEUuidLength.BIT_128;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Device name bytes from the GAP device name characteristic, or an empty list when the
        /// profile has none.
        /// </summary>
        private List<byte> GetDeviceName()
        {
            List<byte> deviceName = new List<byte>();
            CyCharacteristicExt nameChar = CyProfileData.GetGapCharacteristic(this.Parameters.BleConfiguration.Profile, "org.bluetooth.characteristic.gap.device_name");
            if (nameChar != null)
            {
                deviceName = nameChar.ConvertValueToByteList();
            }
            return deviceName;
        }

        /// <summary>
        /// TX power for advertising and scan response, read from the GAP configuration.
        /// </summary>
        private sbyte GetTxPowerLevel()
        {
            return this.Parameters.BleConfiguration.GapConfiguration.TxPowerLevelAdvScan;
        }

        /// <summary>
        /// Returns the appearance characteristic's bytes, and through appearanceStr the text that
        /// its first field's enum dictionary gives for the current value. Both are empty when the
        /// characteristic is absent, and the text is also empty when the value has no dictionary
        /// entry.
        /// </summary>
        private List<byte> GetAppearance(out string appearanceStr)
        {
            List<byte> appearance = new List<byte>();
            appearanceStr = "";
            CyCharacteristicExt appearanceChar = CyProfileData.GetGapCharacteristic(this.Parameters.BleConfiguration.Profile, "org.bluetooth.characteristic.gap.appearance");
            if (appearanceChar != null)
            {
                appearance = appearanceChar.ConvertValueToByteList();
                if (appearanceChar.FieldList.Count > 0)
                {
                    CyFieldExt field = appearanceChar.FieldList[0];
                    if (field.EnumDictionary.ContainsKey(field.EnumValue))
                    {
                        appearanceStr = field.EnumDictionary[field.EnumValue];
                    }
                }
            }
            return appearance;
        }

        /// <summary>
        /// True for limited or general discovery. The out value is LE_LIMITED for limited and
        /// LE_GENERAL otherwise, so callers check the result before using it.
        /// </summary>
        private bool GetDiscoveryMode(out CyEPacketFlag packetDiscoveryMode)
        {
            CyEDiscoveryMode discoveryMode = this.Parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.AdvDiscoveryMode;
            bool result = (discoveryMode == CyEDiscoveryMode.LIMITED || discoveryMode == CyEDiscoveryMode.GENERAL);
            packetDiscoveryMode = (discoveryMode == CyEDiscoveryMode.LIMITED ? CyEPacketFlag.LE_LIMITED : CyEPacketFlag.LE_GENERAL);
            return result;
        }

        private CyEPacketLERole GetRole()
        {
            CyEPacketLERole roleType = CyEPacketLERole.PERIPHERAL;
            // A broadcaster counts as peripheral and an observer as central; an unknown role stays
            // peripheral.
            switch (this.Parameters.BleConfiguration.Profile.GapRole)
            {
                case CyEGapRole.PERIPHERAL:
                case CyEGapRole.BROADCASTER:
                    roleType = CyEPacketLERole.PERIPHERAL;
                    break;
                case CyEGapRole.CENTRAL:
                case CyEGapRole.OBSERVER:
                    roleType = CyEPacketLERole.CENTRAL;
                    break;
                case CyEGapRole.PERIPHERAL_AND_CENTRAL:
                    roleType = CyEPacketLERole.PERIPHERAL_CENTRAL;
                    break;
                default:
                    break;
            }
            return roleType;
        }

        /// <summary>
        /// The incomplete and complete lists of one size share a UUID length.
        /// </summary>
        private CyEUuidLength GetServiceUuidLength(CyEPacketService serviceUuid)
        {
            CyEUuidLength length = CyEUuidLength.BIT_16;
            switch (serviceUuid)
            {
                case CyEPacketService.MORE_16_UUID:
                case CyEPacketService.COMPLETE_16_UUID:
                    length = CyEUuidLength.BIT_16;
                    break;
                case CyEPacketService.MORE_32_UUID:
                case CyEPacketService.COMPLETE_32_UUID:
                    length = CyEUuidLength.BIT_32;
                    break;
                case CyEPacketService.MORE_128_UUID:
                case CyEPacketService.COMPLETE_128_UUID:
                    length = CyEUuidLength.BIT_128;
                    break;
                default:
                    break;
            }
            return length;
        }

        private CyEUuidLength GetServiceSolicitationUuidLength(CyEPacketSolicitation serviceUuid)
        {
            CyEUuidLength length = CyEUuidLength.BIT_16;
            switch (serviceUuid)
            {
                case CyEPacketSolicitation.UUID_16_BIT:
                    length = CyEUuidLength.BIT_16;
                    break;
                case CyEPacketSolicitation.UUID_32_BIT:
                    length = CyEUuidLength.BIT_32;
                    break;
                case CyEPacketSolicitation.UUID_128_BIT:
                    length = CyEUuidLength.BIT_128;
                    break;
                default:
                    break;
            }
            return length;
        }

        /// <summary>
        /// Checks the child rows that match the parsed UUIDs. Matched UUIDs are removed from the
        /// caller's list, so each UUID checks only one row. Stored IDs restrict matches only when
        /// their count equals the UUID count, and a typed-UUID row takes the first UUID still
        /// unmatched and ends the loop.
        /// </summary>
        private static void CheckServicesRows(CyTableViewRowCollection rows, List<string> uuids, List<int> serviceIds)
        {
            bool useIndexes = (serviceIds.Count == uuids.Count);
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i].Tag != null && rows[i].Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    //Extra UUID entered by the user
                    if (uuids.Count > 0)
                    {
                        rows[i].Checked = true;
                        ((CyTableViewTextCell)rows[i].Cells[1]).Text = uuids[0];
                        break;
                    }
                }
                else if (rows[i].Tag is CyProfileTreeItem)
                {
                    //Pre-defined UUID
                    CyProfileTreeItem service = (CyProfileTreeItem)rows[i].Tag;
                    for (int j = 0; j < uuids.Count; j++)
                    {
                        if (CyUtils.UuidEqual(uuids[j], service.UUID))
                        {
                            if (!useIndexes || serviceIds.Contains(service.ID))
                            {
                                rows[i].Checked = true;
                                uuids.RemoveAt(j);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the row for one service data UUID and returns its index, or -1. A typed-UUID row,
        /// once reached, always takes the UUID.
        /// </summary>
        private static int CheckServiceRow(CyTableViewRowCollection rows, string uuid, List<int> serviceIds)
        {
            int result = -1;
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i].Tag != null && rows[i].Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    //Extra UUID entered by the user
                    rows[i].Checked = true;
                    ((CyTableViewTextCell)rows[i].Cells[1]).Text = uuid;
                    result = i;
                    break;
                }
                else if (rows[i].Tag is CyProfileTreeItem)
                {
                    //Pre-defined UUID
                    CyProfileTreeItem service = (CyProfileTreeItem)rows[i].Tag;
                    if (CyUtils.UuidEqual(uuid, service.UUID))
                    {
                        // With no stored IDs, any row with an equal UUID matches. Otherwise the
                        // row's ID must be stored and the row not yet checked, so repeated UUIDs
                        // land on different rows.
                        if (serviceIds.Count == 0 || (serviceIds.Contains(service.ID) && !rows[i].Checked))
                        {
                            rows[i].Checked = true;
                            result = i;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Shows or hides a detached row by adding it under parentRow, which also expands the
        /// parent, or by removing it. The add is skipped when the row is already there.
        /// </summary>
        private void ChangeRowVisibility(CyTableViewRow row, CyTableViewRow parentRow, bool add)
        {
            if (add)
            {
                if (!parentRow.Rows.Contains(row))
                {
                    parentRow.Rows.Add(row);
                    parentRow.Expanded = true;
                }
            }
            else
            {
                parentRow.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Dequeues the next label, or returns an empty string when the queue is empty.
        /// </summary>
        private String GetNextElem(Queue<String> descQueue)
        {
            string result = string.Empty;
            if (descQueue.Count != 0)
            {
                result = descQueue.Dequeue();
            }
            return result;
        }

        /// <summary>
        /// Puts a warning on each checked header that has no structure of its type in the packet,
        /// and clears it on unchecked headers; the header's index is taken as its CyEADType.
        /// </summary>
        private void ValidateAdTypePacketEntry()
        {
            for (int i = 0; i < m_dgvParams.Rows.Count; i++)
            {
                CyTableViewRow row = m_dgvParams.Rows[i];
                if (row.Checked)
                {
                    CyEADType adType = (CyEADType)row.Index;
                    bool found = false;
                    for (int j = 0; j < Packet.Items.Count; j++)
                    {
                        CyEADType packetAdType = CyProfileData.GetADTypeByID(Packet.Items[j].ADType);
                        if (adType == packetAdType)
                        {
                            found = true;
                            break;
                        }
                    }
                    String msg = found ? string.Empty : ResourceGen.MsgEmptyAdType;
                    row.Cells[0].ErrorText = msg;
                }
                else
                {
                    row.Cells[0].ErrorText = string.Empty;
                }
            }
        }

        /// <summary>
        /// Both labels end with a colon; the parameter title depends on the packet type.
        /// </summary>
        private void SetTitle()
        {
            m_lblPackeTitle.Text = this.Title + ":";
            m_lblParamsTitle.Text = m_packetType == CyEAdvertisementPacketType.ADVERTISEMENT ? ResourceGen.AdvertisementParamTitle + ":" : ResourceGen.ScanResponseParamTitle + ":";
        }

        /// <summary>
        /// The configured interval followed by its unit text, used by both tables.
        /// </summary>
        private string GetFormattedAdvertisingInterval()
        {
            return m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.AdvInterval
                + " " + ResourceGen.UnitTimems;
        }
        
        /// <summary>
        /// Splits the data into UUIDs of the given byte length; 6 bytes of 16-bit UUIDs give 3
        /// UUIDs. Data that is not an exact multiple gives an empty list.
        /// </summary>
        private static List<string> ParsePacketServiceUUIDs(List<byte> adData, CyEUuidLength uuidLength)
        {
            List<string> uuids = new List<string>();
            if ((adData.Count % (int)uuidLength) == 0)
            {
                for (int i = 0; i < adData.Count; i = i + (int)uuidLength)
                {
                    List<byte> uuid = adData.GetRange(i, (int)uuidLength);
                    uuids.Add(CyUtils.HexByteListToUUID(uuid));
                }
            }
            return uuids;
        }

        /// <summary>
        /// The whole TK data as a hex string, empty when there is no data.
        /// </summary>
        private string ParsePacketTKValue(List<byte> adData)
        {
            string tkValue = "";
            if (adData.Count > 0)
            {
                tkValue = CyUtils.ConvertByteListToDirectHexStr(adData);
            }
            return tkValue;
        }

        /// <summary>
        /// Decodes the URI bytes with the scheme map, giving an empty string when there is no data.
        /// </summary>
        private string ParsePacketUriValue(List<byte> adData)
        {
            string uri = "";
            if (adData.Count > 0)
            {
                uri = CyUtils.ConvertByteListToUriStr(adData, m_uriMapDict, true);
            }
            return uri;
        }

        /// <summary>
        /// Reads the minimum from bytes 0 and 1 and the maximum from bytes 2 and 3, converting each
        /// pair to a hex string and parsing it in base 16. A value of 0xFFFF, or data shorter than
        /// four bytes, leaves that side undefined with a value of 0.
        /// </summary>
        private static void ParsePacketSlaveInterval(List<byte> adData, out bool minUndefined, out ushort min, out bool maxUndefined, out ushort max)
        {
            minUndefined = maxUndefined = true;
            min = 0; max = 0;
            if (adData.Count >= 4)
            {
                ushort testMin = System.Convert.ToUInt16(CyUtils.ConvertByteListToHexStr(adData.GetRange(0, 2)), 16);
                ushort testMax = System.Convert.ToUInt16(CyUtils.ConvertByteListToHexStr(adData.GetRange(2, 2)), 16);
                if (testMin != SLAVE_INTERVAL_UNDEFINED)
                {
                    minUndefined = false;
                    min = testMin;
                }
                if (testMax != SLAVE_INTERVAL_UNDEFINED)
                {
                    maxUndefined = false;
                    max = testMax;
                }
            }
        }

        /// <summary>
        /// One formatted address per full six bytes.
        /// </summary>
        private static List<string> ParsePacketTargetDeviceAddress(List<byte> adData)
        {
            List<string> deviceAddressList = new List<string>();
            if (adData.Count > 0)
            {
                for (int i = 0; i < adData.Count / 6; i++)
                {
                    string address = CyUtils.HexByteListToUUID(adData.GetRange(i * 6, 6));
                    deviceAddressList.Add(CyGapConfiguration.GetFullDeviceAddress(address));
                }
            }
            return deviceAddressList;
        }

        /// <summary>
        /// Restores the WPT cells from exactly four data bytes; any other length changes nothing.
        /// Output power is not read back, because CreateADStructListServiceData derives it from the
        /// TX power.
        /// </summary>
        private void ParseWptServiceData(List<byte> data)
        {
            if (data.Count != 4)
            {
                return;
            }
            // The first two bytes are the handle, shown with a 0x prefix.
            string handleStr = CyUtils.ConvertByteListToHexStr(data.GetRange(0, 2));
            this.m_wpServiceHandleRow.Cells[1].Value = "0x" + handleStr;

            // PRU-RSSI Parameter
            byte prmByte = data[2];
            // The low three bits of the PRU-RSSI byte are the gain key.
            byte gainByte = (byte)(prmByte & 0x07);
            CyUtils.SetCellValueEnum<int>(m_wpPruGainCell, gainByte);

            // Advertising Flags
            byte flagByte = data[3];
            // For example, a flag byte of 0xB4 gives impedance shift 5, reboot 1, OVP 0 and time
            // set 1.
            int impShift = (flagByte >> 5) & 0x07;
            int reboot = (flagByte >> 4) & 0x01;
            int ovpStatus = (flagByte >> 3) & 0x01;
            int timeOffset = (flagByte >> 2) & 0x01;
            CyUtils.SetCellValueEnum<CyEWptImpedanceShift>(m_wpImpedanceShiftCell, (CyEWptImpedanceShift)impShift);
            CyUtils.SetCellValueEnum<CyEWptBit>(m_wpRebootCell, (CyEWptBit)reboot);
            CyUtils.SetCellValueEnum<CyEWptBit>(m_wpOvpStatusCell, (CyEWptBit)ovpStatus);
            CyUtils.SetCellValueEnum<CyEWptBit>(m_wpTimeSetSupportCell, (CyEWptBit)timeOffset);
        }

        private ushort GetWptServiceHandle()
        {
            ushort result = 0;
            List<CyProfileTreeItem> serverServices = Parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.SERVER);
            for (int i = 0; i < serverServices.Count; i++)
            {
                if (serverServices[i].StringID == "org.bluetooth.service.wireless_power_transfer")
                {
                    // Handles are generated for the profile before the WPT service's handle is
                    // read; the result is 0 when no WPT server service exists.
                    CyApiUtils.GenerateHandles(m_parameters.BleConfiguration.Profile);
                    result = serverServices[i].GattInfo.Handle;
                    break;
                }
            }
            return result;
        }

        private CyAdvIpsData GetIpsServiceData()
        {
            // First server service with the IPS ID, or null. CyAdvIpsData.Create combines it with
            // the TX power, and callers treat a null result as no IPS data.
            var ipsServ = Parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.SERVER).FirstOrDefault(x => x.StringID == "org.bluetooth.service.indoor_positioning") as CyServiceExt;
            sbyte txPowerLevel = GetTxPowerLevel();
            return CyAdvIpsData.Create(ipsServ, txPowerLevel);
        }

        private void StoreServiceIds()
        {
            // The literal indices 4, 5 and 6 must be the service UUID, solicitation and service
            // data headers, because these three lists are read back for those types.
            this.Packet.IncludedServicesServiceUuid = this.StoreServiceIds(4);
            this.Packet.IncludedServicesServiceSolicitation = this.StoreServiceIds(5);
            this.Packet.IncludedServicesServiceData = this.StoreServiceIds(6);
        }

        /// <summary>
        /// IDs of the checked profile-service children under one header, or an empty list when the
        /// header is unchecked. Typed-UUID rows add nothing.
        /// </summary>
        private List<int> StoreServiceIds(int rowIndex)
        {
            List<int> ids = new List<int>();
            if (m_dgvParams.Rows[rowIndex].Checked)
            {
                for (int i = 0; i < m_dgvParams.Rows[rowIndex].Rows.Count; i++)
                {
                    CyTableViewRow row = m_dgvParams.Rows[rowIndex].Rows[i];
                    if (row.Checked && row.Tag is CyServiceExt)
                    {
                        ids.Add(((CyServiceExt)row.Tag).ID);
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// Runs the parser only for its error and discards the bytes.
        /// </summary>
        private CyCustErr ValidateAdCellValue(CyTableViewCell cell)
        {
            List<byte> convertedByteList;
            return ParseAdCellValue(cell, out convertedByteList);
        }

        /// <summary>
        /// Converts the text of an editable cell into the AD data bytes
        /// </summary>
        private CyCustErr ParseAdCellValue(CyTableViewCell cell, out List<byte> convertedByteList)
        {
            // Converts an editable text cell's text to bytes according to the kind of cell.
            // Read-only or non-text cells and empty text give OK with no bytes.
            CyCustErr error = CyCustErr.OK;
            convertedByteList = new List<byte>();
            if (cell is CyTableViewTextCell && !cell.Readonly)
            {
                CyTableViewTextCell currentCell = cell as CyTableViewTextCell;
                string value = currentCell.Text;

                if (string.IsNullOrEmpty(value))
                {
                    return CyCustErr.OK;
                }

                // For target addresses, dashes are removed and at most 12 hex digits are accepted.
                if (this.m_publicTargetAddressCells.Contains(currentCell) || this.m_randomTargetAddressCells.Contains(currentCell))
                {
                    //MAC address
                    string address = value.Replace("-", "");
                    if (CyUtils.ContainsOnlyHexChars(address) && address.Length <= 12)
                    {
                        convertedByteList = CyGapConfiguration.GetDeviceAddressByteListValue(value);
                    }
                    else
                    {
                        error = new CyCustErr(ResourceGen.ErrorDeviceAddressValueFormat);
                    }
                }
                else if (currentCell.OwningRow.ParentRow != null && currentCell.OwningRow.Tag != null && currentCell.OwningRow.Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    //16/32/128 bits
                    CyEUuidLength length;
                    // Typed service UUIDs must parse as 16-, 32- or 128-bit UUIDs.
                    if (CyUtils.ParseUUID(ref value, out length))
                    {
                        convertedByteList = CyUtils.UUIDToHexByteList(value, (int)length);
                    }
                    else
                    {
                        error = new CyCustErr(ResourceGen.ErrorWrongValueFormat);
                    }
                }
                else if(currentCell != m_uriCell)
                {
                    //HEX string or array of comma separated values
                    if (CyUtils.IsHexStr(value) || CyUtils.ContainsOnlyHexChars(value))
                    {
                        // Other cells take a hex string or a comma-separated list of 8-bit values;
                        // the URI cell skips this step and stays OK with no bytes.
                        convertedByteList = CyUtils.ConvertHexStrToByteList(currentCell.Text);
                    }
                    else if (CyUtils.ValidateStringArray(value) == CyCustErr.OK)
                    {
                        error = CyUtils.ConvertStringArrayToByteList(value, 8, out convertedByteList);
                    }
                    else
                    {
                        error = new CyCustErr(ResourceGen.ErrorWrongValueFormat);
                    }
                }

                // The TK value must also come to exactly 16 bytes.
                if (cell == m_tkValueCell && error.IsOK)
                {
                    if (convertedByteList.Count != TK_VALUE_BYTE_LENGTH)
                    {
                        error = new CyCustErr(ResourceGen.ErrorTkValueLength);
                    }
                }
            }
            return error;
        }

        /// <summary>
        /// Resets all editable cells and child checkboxes to their construction defaults; header
        /// checkboxes are not changed.
        /// </summary>
        private void ClearDgvParamCellsData()
        {
            m_paramsView.TableView.CurrentCell = null;

            CyUtils.SetCellValueEnum<CyEPacketLocalName>(m_localNameTypeCell, CyEPacketLocalName.COMPLETE);
            m_shortNameCell.ValueAsDecimal = 1;
            m_slaveIntervalMinDefRow.Checked = false;
            m_slaveIntervalMaxDefRow.Checked = false;
            // Service UUID, solicitation and service data children are unchecked, and their typed
            // UUIDs are emptied.
            CyTableViewRow manufDataRow = m_dgvParams.Rows[(int)CyEADType.SERVICE_UUID];
            for (int j = 0; j < manufDataRow.Rows.Count; j++)
            {
                manufDataRow.Rows[j].Checked = false;
                if (manufDataRow.Rows[j].Tag != null && manufDataRow.Rows[j].Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    manufDataRow.Rows[j].Cells[1].Value = String.Empty;
                }
            }
            CyTableViewRow solDataRow = m_dgvParams.Rows[(int)CyEADType.SERVICE_SOLICITATION];
            for (int j = 0; j < solDataRow.Rows.Count; j++)
            {
                solDataRow.Rows[j].Checked = false;
                if (solDataRow.Rows[j].Tag != null && solDataRow.Rows[j].Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    solDataRow.Rows[j].Cells[1].Value = String.Empty;
                }
            }
            CyTableViewRow svcDataRow = m_dgvParams.Rows[(int)CyEADType.SERVICE_DATA];
            for (int j = 0; j < svcDataRow.Rows.Count; j++)
            {
                svcDataRow.Rows[j].Checked = false;
                if (svcDataRow.Rows[j].Tag != null && svcDataRow.Rows[j].Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    svcDataRow.Rows[j].Cells[1].Value = String.Empty;
                }
                // A service child with one sub-row has a data cell; any other gets the WPT
                // defaults also used in InitAdvParamTable.
                if (svcDataRow.Rows[j].Rows.Count == 1)
                {
                    //Other service data
                    svcDataRow.Rows[j].Rows[0].Cells[1].Value = String.Empty;
                }
                else
                {
                    //WPT params
                    CyUtils.SetCellValueEnum<int>(m_wpPruGainCell, 7);
                    CyUtils.SetCellValueEnum<CyEWptImpedanceShift>(m_wpImpedanceShiftCell, CyEWptImpedanceShift.CAN_NEVER_CREATE);
                    CyUtils.SetCellValueEnum<CyEWptBit>(m_wpRebootCell, CyEWptBit.BIT_0);
                    CyUtils.SetCellValueEnum<CyEWptBit>(m_wpOvpStatusCell, CyEWptBit.BIT_0);
                    CyUtils.SetCellValueEnum<CyEWptBit>(m_wpTimeSetSupportCell, CyEWptBit.BIT_0);
                }
            }
            // The TK, address and URI texts are emptied, the company selection is cleared and the
            // custom ID returns to 0xFFFF.
            m_tkValueCell.Value = "";
            CyTableViewRow pubAddrRow = m_dgvParams.Rows[(int)CyEADType.PUBLIC_TARGET_ADDRESS];
            for (int j = 0; j < pubAddrRow.Rows.Count; j++)
            {
                pubAddrRow.Rows[j].Cells[1].Value = "";
            }
            CyTableViewRow randAddrRow = m_dgvParams.Rows[(int)CyEADType.RANDOM_TARGET_ADDRESS];
            for (int j = 0; j < randAddrRow.Rows.Count; j++)
            {
                randAddrRow.Rows[j].Cells[1].Value = "";
            }
            m_uriCell.Value = "";
            m_manufacturerDataIDCell.Value = null;
            m_manufacturerDataValueCell.Value = "";
            m_manufacturerCustomCell.ValueAsDecimal = COMPANY_ID_CUSTOM;
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs on every cell change: shows or hides the short-name-length and custom-company rows,
        /// puts the cell's parse error on the first cell of its row, then rebuilds the packet.
        /// </summary>
        void m_dgvParams_CellValueChanged(object sender, CyTableViewCellEventArgs e)
        {
            if (e.Cell == this.m_localNameTypeCell)
            {
                CyEPacketLocalName localNameType = CyUtils.GetCellValueEnum<CyEPacketLocalName>(m_localNameTypeCell);
                // The length row is attached only while Shortened is selected.
                this.ChangeRowVisibility(this.m_shortNameRow, this.m_localNameTypeRow, localNameType == CyEPacketLocalName.SHORTENED);
            }
            if (e.Cell == this.m_manufacturerDataIDCell)
            {
                int id = CyUtils.GetCellValueEnum<int>(m_manufacturerDataIDCell);
                this.ChangeRowVisibility(this.m_manufacturerCustomRow, m_manufacturerDataIDCell.OwningRow, id == COMPANY_ID_CUSTOM);
            }

            CyCustErr errValue = this.ValidateAdCellValue(e.Cell);
            // An empty error text clears any earlier message.
            e.Cell.OwningRow.Cells[0].ErrorText = (errValue.IsOK ? string.Empty : errValue.Message);

            this.UpdatePacketFromUI();
        }

        /// <summary>
        /// Checking a row expands it, and unchecking collapses it. Checking a child whose parent
        /// has a checkbox also checks the parent. The slave interval headers attach or detach their
        /// value rows, and then the packet is rebuilt.
        /// </summary>
        void m_dgvParams_RowCheckedChanged(object sender, CyTableViewRowEventArgs e)
        {
            e.Row.Expanded = e.Row.Checked;
            if (e.Row.ParentRow != null && e.Row.ParentRow.ShowCheckBox && !e.Row.ParentRow.Checked && e.Row.Checked)
            {
                e.Row.ParentRow.Checked = true;
            }
            if (e.Row == m_slaveIntervalMinDefRow)
            {
                this.ChangeRowVisibility(m_slaveIntervalMinValueRow, m_slaveIntervalMinDefRow, e.Row.Checked);
            }
            else if (e.Row == m_slaveIntervalMaxDefRow)
            {
                this.ChangeRowVisibility(m_slaveIntervalMaxValueRow, m_slaveIntervalMaxDefRow, e.Row.Checked);
            }

            this.UpdatePacketFromUI();
        }

        #endregion
    }
}
