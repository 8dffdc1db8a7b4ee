/*
 * Edits one BLE advertising payload through a two-pane control: a tree table of AD-type sections
 * with their parameter rows, and a read-only byte view of the resulting packet. The payload is
 * either the advertisement packet or the scan response packet, chosen at construction. Each
 * top-level row's index in the parameter table is cast directly to CyEADType, so the resource list
 * of AD type names and the enum must stay in the same order. User edits raise CellValueChanged or
 * RowCheckedChanged, and both call UpdatePacketFromUI. That call rebuilds the packet items from
 * ticked sections, saves the GAP configuration, redraws the byte view and flags ticked sections
 * that produced no item. UpdateUI runs the other way, loading the stored packet back into the rows
 * through the parsing helpers, while UpdateADType and OnGapRoleChanged refresh rows whose content
 * comes from the GAP and profile configuration rather than from cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;

using BLE_v3_10.Profiles;
using BLE_v3_10.API_Generation;

using NorleNo.Extensions.Common;

using NorleNo.Toolkit.TableView_v1;

namespace BLE_v3_10.Controls
{
    /// <summary>
    /// Editor page for one advertising payload; the advertisement and scan response pages both use
    /// this class and differ only in m_packetType, which picks the packet, the titles and whether
    /// the Flags section is hidden.
    /// </summary>
    public class CyAdvPacketEditor : CyGapEditorBase
    {
        #region Constants

        /// <summary>
        /// A TK value AD structure is only added when its cell parses to exactly this many bytes,
        /// and ParseAdCellValue reports any other count as an error.
        /// </summary>
        private const byte TK_VALUE_BYTE_LENGTH = 16;
        /// <summary>
        /// Written into either half of the slave connection interval data when that bound's
        /// checkbox is clear, and recognised on parse as undefined; it is compared against the raw
        /// API value, never the millisecond value.
        /// </summary>
        private const ushort SLAVE_INTERVAL_UNDEFINED = 0xFFFF;
        /// <summary>
        /// The first two data bytes of a Manufacturer Data structure hold the company ID; the
        /// remaining bytes are user data.
        /// </summary>
        private const int COMPANY_ID_BYTE_LENGTH = 2;

        #endregion Constants

        #region Properties
        /// <summary>
        /// Wraps m_parameters; the code below reads the same object both directly and through this
        /// property.
        /// </summary>
        public CyParameters Parameters { get { return m_parameters; } set { m_parameters = value; } }

        /// <summary>
        /// Resolved from the GAP configuration on every access rather than cached, so replacing the
        /// packet object, as ResetDefaults does, is picked up by all later reads and writes.
        /// </summary>
        public CyAdvertisementPacket Packet
        {
            get
            {
                return m_packetType == CyEAdvertisementPacketType.ADVERTISEMENT ?
                            Parameters.BleConfiguration.GapConfiguration.AdvertisementPacket :
                            Parameters.BleConfiguration.GapConfiguration.ScanResponsePacket;
            }
        }

        /// <summary>
        /// Used for the packet label and inside the parse error and warning messages, so the user
        /// can tell which of the two editors raised them.
        /// </summary>
        public override string Title
        {
            get
            {
                return m_packetType == CyEAdvertisementPacketType.ADVERTISEMENT ?
                        ResourceGen.AdvertisementPacketTitle :
                        ResourceGen.ScanResponsePacketTitle;
            }
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// Set once in the constructor; selects the packet, the titles and the hiding of the Flags
        /// section for scan responses.
        /// </summary>
        private CyEAdvertisementPacketType m_packetType;
        /// <summary>
        /// Company ID to display name, loaded from the company list XML; the keys go into
        /// Manufacturer Data structures and also label their bytes in the byte view.
        /// </summary>
        private Dictionary<int, string> m_companyIdDict = new Dictionary<int, string>();
        /// <summary>
        /// URI scheme codes loaded from the URI map XML, used to encode the URI cell and to decode
        /// and describe URI data.
        /// </summary>
        private Dictionary<int, string> m_uriMapDict = new Dictionary<int, string>();
        /// <summary>
        /// Enum-to-text maps built from resource strings; the flags and role maps supply the text
        /// of read-only rows and of byte-view labels.
        /// </summary>
        private Dictionary<CyEPacketLocalName, string> m_cbLocalNameDict;
        private Dictionary<CyEPacketFlag, string> m_cbFlagsDict;
        private Dictionary<CyEPacketLERole, string> m_roleDict;
        /// <summary>
        /// PRU antenna gain combo items: key 7 shows Unknown and keys 0 to 6 show -5 to 1, so a key
        /// is the gain plus 5 and is written unchanged into the low three bits of the PRU byte.
        /// </summary>
        private Dictionary<int, string> m_wpPruGainDict = new Dictionary<int, string>();
        /// <summary>
        /// Impedance shift and single-bit choices for the WPT advertising flags byte; their enum
        /// values are shifted straight into bit positions.
        /// </summary>
        private Dictionary<CyEWptImpedanceShift, string> m_wpImpedanceShiftDict = new Dictionary<CyEWptImpedanceShift, string>();
        private Dictionary<CyEWptBit, string> m_wpBitDict = new Dictionary<CyEWptBit, string>();

        /// <summary>
        /// The parameter tree; its top-level rows are the AD type sections in CyEADType order, and
        /// the index lookups throughout this class rely on that.
        /// </summary>
        private CyTableView<CyTableViewCellSelector> m_dgvParams;

        // Flags
        private CyTableViewRow m_flagDiscoverableModeRow;

        // Local Name
        private CyTableViewComboBoxCell m_localNameTypeCell;
        /// <summary>
        /// Created in InitAdvParamTable but attached under the local name row only while the name
        /// type is SHORTENED; its value is the number of name bytes kept.
        /// </summary>
        private CyTableViewNumericUpDownCell m_shortNameCell;
        private CyTableViewRow m_localNameTypeRow;
        private CyTableViewRow m_shortNameRow;

        // TX Power Level
        private CyTableViewTextCell m_txPowerLevelCell;

        // Slave Conn. Interval
        private CyTableViewRow m_slaveIntervalMinDefRow;
        /// <summary>
        /// Each bound has a definition row with a checkbox and a separate value row that is
        /// attached under it only while the box is ticked; an unticked bound is encoded as the
        /// undefined marker.
        /// </summary>
        private CyTableViewRow m_slaveIntervalMaxDefRow;
        private CyTableViewRow m_slaveIntervalMinValueRow;
        private CyTableViewRow m_slaveIntervalMaxValueRow;

        // Manufacturer Data
        private CyTableViewComboBoxCell m_manufacturerDataIDCell;
        /// <summary>
        /// Bytes appended after the company ID; they are added only when the cell parses without
        /// error.
        /// </summary>
        private CyTableViewTextCell m_manufacturerDataValueCell;

        // Service Manager TK Value
        private CyTableViewTextCell m_tkValueCell;

        // Appearance
        private CyTableViewTextCell m_appearanceCell;

        // Advertising Interval
        private CyTableViewTextCell m_advIntervalCell;

        // Public Target Address
        // Random Target Address
        private List<CyTableViewTextCell> m_publicTargetAddressCells;
        /// <summary>
        /// Four cells each for public and random target addresses; the valid entries of one list
        /// are concatenated, six bytes per address, into a single AD structure.
        /// </summary>
        private List<CyTableViewTextCell> m_randomTargetAddressCells;

        // Bluetooth Device Address
        private CyTableViewTextCell m_deviceAddressCell;

        // Role
        private CyTableViewTextCell m_roleCell;

        // URI
        private CyTableViewTextCell m_uriCell;

        // WPT fields
        private CyTableViewRow m_wpServiceHandleRow;
        /// <summary>
        /// WPT rows are built once in InitAdvParamTable and attached under the wireless power
        /// transfer service row of the Service Data section by UpdateServiceList.
        /// </summary>
        private CyTableViewRow m_wpPruRssiRow;
        private CyTableViewRow m_wpAdvFlagsRow;

        /// <summary>
        /// Read-only mirror of the TX power level; the value actually encoded comes from the GAP
        /// configuration, not from this cell.
        /// </summary>
        private CyTableViewTextCell m_wpPruPwrCell;

        /// <summary>
        /// Gain combo whose selected key goes into bits 0 to 2 of the PRU byte.
        /// </summary>
        private CyTableViewComboBoxCell m_wpPruGainCell;
        /// <summary>
        /// Advertising flag choices; CreateADStructListServiceData packs time set support into bit
        /// 2, OVP status into bit 3, reboot into bit 4 and impedance shift into bits 5 and up, and
        /// ParseWptServiceData reads them back from the same positions.
        /// </summary>
        private CyTableViewComboBoxCell m_wpImpedanceShiftCell;
        private CyTableViewComboBoxCell m_wpRebootCell;
        private CyTableViewComboBoxCell m_wpOvpStatusCell;
        private CyTableViewComboBoxCell m_wpTimeSetSupportCell;

        #endregion Private Fields

        #region Ctor

        /// <summary>
        /// Setup order matters: the designer controls come first because m_dgvParams is taken from
        /// m_paramsView; m_packetType is set before the table because UpdateADType calls during
        /// table setup may rebuild the packet through Packet; the WPT dictionaries must exist
        /// before InitAdvParamTable binds them to combo rows; InitNumeric must run last because
        /// m_shortNameCell is created during table setup.
        /// </summary>
        public CyAdvPacketEditor(CyParameters parameters, CyEAdvertisementPacketType packetType, ErrorProvider errorProvider)
            : base(parameters, errorProvider)
        {
            InitializeComponent();

            m_dgvParams = m_paramsView.TableView;

            m_packetType = packetType;

            InitWptDictionaries();

            InitAdvParamTable();

            InitNumeric();
        }

        #endregion Ctor

        #region Init/Setup
        /// <summary>
        /// Limits the shortened name to between 1 and 29 bytes and starts it at 1; CreateADStruct
        /// cuts the device name to this count, so a 40-byte name with the value 10 keeps its first
        /// 10 bytes.
        /// </summary>
        private void InitNumeric()
        {
            m_shortNameCell.MinValue = 1;
            m_shortNameCell.MaxValue = 29;
            m_shortNameCell.ValueAsDecimal = m_shortNameCell.MinValue;
        }

        /// <summary>
        /// Builds every row of the parameter tree. Top-level rows come from the ';'-separated AD
        /// type resource, one per entry, all checkable, ticked and collapsed. Children are then
        /// added by fixed index: 0 Flags, 1 local name, 2 TX power, 3 slave interval, 7 TK value, 8
        /// appearance, 9 and 10 target addresses, 11 advertising interval, 12 device address, 13
        /// role, 14 URI, 15 manufacturer data, so these indexes must match CyEADType. Rows 4 to 6
        /// get their service children later from UpdateServiceList.
        /// </summary>
        private void InitAdvParamTable()
        {
            m_cbFlagsDict = CyUtils.GetEnumDictionary<CyEPacketFlag>(ResourceGen.EnumPacketFlags);
            m_cbLocalNameDict = CyUtils.GetEnumDictionary<CyEPacketLocalName>(ResourceGen.EnumPacketLocalName);
            m_roleDict = CyUtils.GetEnumDictionary<CyEPacketLERole>(ResourceGen.EnumPacketLERole);

            // Row additions are batched between SuspendBoundsUpdates and ResumeBoundsUpdates, so
            // bounds are recomputed once at the end.
            m_dgvParams.SuspendBoundsUpdates();

            string[] adTypes = ResourceGen.EnumADType.Split(new char[] { ';' });
            // Tooltip hints are indexed in step with adTypes; an empty string leaves a section
            // without a hint.
            string[] hints = new string[] {
                                "",    // "Flags",
                                ResourceGen.AdHintLocalName,
                                ResourceGen.AdHintTxPowerLevel,
                                ResourceGen.AdHintSlaveConnInterval,
                                "",//"Service UUIDs",
                                "",//"Solicitation UUIDs",
                                "",//"Service Data",
                                "",//"Manufacturer Data",
                                ResourceGen.AdHintAppearance,
                                "",//"Service Manager TK Value",
                                "",// "Public Target Address",
                                ResourceGen.AdHintAdvInterval,
                                ResourceGen.AdHintDeviceAddress,
                                "",//"Random Target Address",
                                "",//"Role",
                                ""
                            };
            for (int i = 0; i < adTypes.Length; i++)
            {
                // Entries are trimmed, so spaces around the ';' separators do not reach the header
                // text.
                CyFieldBaseRow row = CyFieldBaseRow.CreateHeaderRow(adTypes[i].Trim(), CyFieldBaseRow.m_headerColor);
                row.Expanded = false;
                row.ShowCheckBox = true;
                row.Checked = true;
                // The header's first cell shows its problems as warnings;
                // ValidateAdTypePacketEntry writes the empty-section message into this cell's
                // error text.
                row.Cells[0].ErrorType = CyTableViewCell.CyErrType.Warning;
                row.Cells[0].ToolTipText = hints[i];
                m_dgvParams.Rows.Add(row);
                if (i == 0) // CyEADType.FLAGS == 0
                {
                    // The user cannot untick Flags; its ticked state only changes through
                    // UpdateParamTable, which ticks it when the stored packet holds a Flags item.
                    row.CheckBoxEnabled = false;
                }
            }

            // Flags
            m_flagDiscoverableModeRow = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextDiscoverableMode, CyFieldBaseRow.m_readonlyColor);
            // Both flag child rows are read-only text with locked, ticked checkboxes; they
            // describe the flags byte and are never parsed back.
            m_flagDiscoverableModeRow.ShowCheckBox = true;
            m_flagDiscoverableModeRow.Checked = true;
            m_flagDiscoverableModeRow.CheckBoxEnabled = false;
            m_dgvParams.Rows[0].Rows.Add(m_flagDiscoverableModeRow);
            CyTableViewRow row1 = CyFieldBaseRow.CreateHeaderRow(ResourceGen.FlagBrEdrNotSupported, CyFieldBaseRow.m_readonlyColor);
            row1.ShowCheckBox = true;
            row1.Checked = true;
            row1.CheckBoxEnabled = false;
            m_dgvParams.Rows[0].Rows.Add(row1);
            // Removes the discoverable row again when the discovery mode is neither limited nor
            // general, and otherwise labels it with the selected mode.
            UpdateADType(CyEADType.FLAGS);

            // Local Name
            m_localNameTypeRow = CyAdvParamView.CreateComboRow<CyEPacketLocalName>(ResourceGen.CellTextLocalName, m_cbLocalNameDict, m_dgvParams.Font);
            m_dgvParams.Rows[1].Rows.Add(m_localNameTypeRow);
            m_localNameTypeCell = (CyTableViewComboBoxCell)m_localNameTypeRow.Cells[1];
            // The name type starts as COMPLETE, so the shortened length row stays detached until
            // the combo changes.
            CyUtils.SetCellValueEnum<CyEPacketLocalName>(m_localNameTypeCell, CyEPacketLocalName.COMPLETE);

            // Not added to the tree here; m_dgvParams_CellValueChanged attaches it only when
            // SHORTENED is chosen.
            m_shortNameRow = CyAdvParamView.CreateNumericRow(ResourceGen.CellTextShortNameLength);
            m_shortNameCell = (CyTableViewNumericUpDownCell)m_shortNameRow.Cells[1];

            // TX Power Level
            sbyte power = GetTxPowerLevel();
            // Read-only display of the configured TX power in dBm; the same value is reused below
            // for the WPT PRU output power cell.
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextValueDbm, power.ToString(), false);
            m_dgvParams.Rows[2].Rows.Add(row1);
            m_txPowerLevelCell = (CyTableViewTextCell)row1.Cells[1];

            // Slave Conn. Interval
            CyInterval slaveInterval = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.ConnectionInterval;
            // Unticked bounds are encoded as 0xFFFF; m_dgvParams_RowCheckedChanged attaches the
            // value row when its definition row is ticked.
            m_slaveIntervalMinDefRow = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextMinimum, CyFieldBaseRow.m_defaultColor);
            m_slaveIntervalMinValueRow = CyAdvParamView.CreateTextRow(ResourceGen.CellTextValueMs, slaveInterval.Minimum.ToString(), false);
            m_slaveIntervalMinDefRow.ShowCheckBox = true;
            m_dgvParams.Rows[3].Rows.Add(m_slaveIntervalMinDefRow);
            m_slaveIntervalMaxDefRow = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextMaximum, CyFieldBaseRow.m_defaultColor);
            m_slaveIntervalMaxValueRow = CyAdvParamView.CreateTextRow(ResourceGen.CellTextValueMs, slaveInterval.Maximum.ToString(), false);
            m_slaveIntervalMaxDefRow.ShowCheckBox = true;
            m_dgvParams.Rows[3].Rows.Add(m_slaveIntervalMaxDefRow);
            // Fills the value rows with the configured minimum and maximum in ms, or the undefined
            // text where the API value is 0xFFFF.
            UpdateADType(CyEADType.SLAVE_CONN_INTERVAL);

            // Service Manager TK Value
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextTemporaryKey, "", true);
            // Editable text cell; its content only becomes packet data when it parses to exactly
            // 16 bytes.
            m_dgvParams.Rows[7].Rows.Add(row1);
            m_tkValueCell = (CyTableViewTextCell)row1.Cells[1];

            // Appearance
            string appearanceStr;
            // The appearance bytes are discarded here because the row only needs the text;
            // CreateADStruct reads the bytes again when the packet is built.
            GetAppearance(out appearanceStr);
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, appearanceStr, false);
            m_dgvParams.Rows[8].Rows.Add(row1);
            m_appearanceCell = (CyTableViewTextCell)row1.Cells[1];

            // Public/Random Target Address
            m_publicTargetAddressCells = new List<CyTableViewTextCell>();
            m_randomTargetAddressCells = new List<CyTableViewTextCell>();
            // Four address slots per target type, titled Device address 1 to 4; both lists are
            // filled in the same loop, so slot i of each list shares the same title.
            for (int i = 0; i < 4; i++)
            {
                string addresTitle = string.Format("{0} {1} ", ResourceGen.CellTextDeviceAddress, i + 1);
                row1 = CyAdvParamView.CreateTextRow(addresTitle, "", true);
                m_dgvParams.Rows[9].Rows.Add(row1);
                // The cells are kept in lists, so CreateADStruct and ParseAdCellValue can find
                // them without walking the tree.
                m_publicTargetAddressCells.Add((CyTableViewTextCell)row1.Cells[1]);

                row1 = CyAdvParamView.CreateTextRow(addresTitle, "", true);
                m_dgvParams.Rows[10].Rows.Add(row1);
                m_randomTargetAddressCells.Add((CyTableViewTextCell)row1.Cells[1]);
            }

            // Advertising Interval
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, GetFormattedAdvertisingInterval(), false);
            m_dgvParams.Rows[11].Rows.Add(row1);
            m_advIntervalCell = (CyTableViewTextCell)row1.Cells[1];

            // Bluetooth Device Address
            string deviceAddressStr = m_parameters.BleConfiguration.GapConfiguration.GetFullDeviceAddress();
            // Read-only; shows the full GAP device address, which CreateADStruct encodes after a
            // leading 0 address type byte.
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, deviceAddressStr, false);
            m_dgvParams.Rows[12].Rows.Add(row1);
            m_deviceAddressCell = (CyTableViewTextCell)row1.Cells[1];

            // Role
            CyEPacketLERole lERoleValue = GetRole();
            // m_roleDict must hold every value GetRole can return, otherwise this lookup throws.
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, m_roleDict[lERoleValue], false);
            m_dgvParams.Rows[13].Rows.Add(row1);
            m_roleCell = (CyTableViewTextCell)row1.Cells[1];

            // URI
            m_uriMapDict = LoadUriCodes();
            // The URI cell holds free text; ParseAdCellValue skips it, and CreateADStruct converts
            // it with the URI map when the packet is built.
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, "", true);
            m_dgvParams.Rows[14].Rows.Add(row1);
            m_uriCell = (CyTableViewTextCell)row1.Cells[1];

            // Manufacturer Data
            m_companyIdDict = LoadCompanyIdentifiers();
            // Company combo keyed by the numeric company ID; with no selection CreateADStruct
            // produces no Manufacturer Data bytes.
            row1 = CyAdvParamView.CreateComboRow<int>(ResourceGen.CellTextCompany, m_companyIdDict, m_dgvParams.Font);
            m_dgvParams.Rows[15].Rows.Add(row1);
            m_manufacturerDataIDCell = (CyTableViewComboBoxCell)row1.Cells[1];
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, "", true);
            m_dgvParams.Rows[15].Rows.Add(row1);
            m_manufacturerDataValueCell = (CyTableViewTextCell)row1.Cells[1];

            // WPT
            m_wpServiceHandleRow = CyAdvParamView.CreateTextRow(ResourceGen.CellTextWptServiceHandle, "", false);
            // The service handle row is read-only and shows the handle of the wireless power
            // transfer server service, or 0 when the profile has none.
            UpdateWpHandle();

            // WPT - PRU RSSI
            m_wpPruRssiRow = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextPruRssiParams, CyFieldBaseRow.m_readonlyColor);
            // PRU output power mirrors the TX power; only the gain and the flags below are user
            // choices.
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextPruOutputPower, power.ToString(), false);
            m_wpPruPwrCell = (CyTableViewTextCell)row1.Cells[1];
            m_wpPruRssiRow.Rows.Add(row1);
            row1 = CyAdvParamView.CreateComboRow<int>(ResourceGen.CellTextPruAntennaGain, m_wpPruGainDict, m_dgvParams.Font);
            m_wpPruGainCell = (CyTableViewComboBoxCell)row1.Cells[1];
            // Key 7 is the Unknown entry added first in InitWptDictionaries.
            CyUtils.SetCellValueEnum<int>(m_wpPruGainCell, 7);
            m_wpPruRssiRow.Rows.Add(row1);

            // WPT - Adv.Flags
            m_wpAdvFlagsRow = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextWpAdvFlags, CyFieldBaseRow.m_readonlyColor);
            // The WPT advertising flags start cleared: impedance shift at CAN_NEVER_CREATE and the
            // three single-bit options at BIT_0, the same defaults ClearDgvParamCellsData
            // restores.
            row1 = CyAdvParamView.CreateComboRow<CyEWptImpedanceShift>(ResourceGen.CellTextImpedanceShift, m_wpImpedanceShiftDict, m_dgvParams.Font);
            m_wpImpedanceShiftCell = (CyTableViewComboBoxCell)row1.Cells[1];
            CyUtils.SetCellValueEnum<CyEWptImpedanceShift>(m_wpImpedanceShiftCell, CyEWptImpedanceShift.CAN_NEVER_CREATE);
            m_wpAdvFlagsRow.Rows.Add(row1);
            row1 = CyAdvParamView.CreateComboRow<CyEWptBit>(ResourceGen.CellTextReboot, m_wpBitDict, m_dgvParams.Font);
            m_wpRebootCell = (CyTableViewComboBoxCell)row1.Cells[1];
            CyUtils.SetCellValueEnum<CyEWptBit>(m_wpRebootCell, CyEWptBit.BIT_0);
            m_wpAdvFlagsRow.Rows.Add(row1);
            row1 = CyAdvParamView.CreateComboRow<CyEWptBit>(ResourceGen.CellTextOvpStatus, m_wpBitDict, m_dgvParams.Font);
            m_wpOvpStatusCell = (CyTableViewComboBoxCell)row1.Cells[1];
            CyUtils.SetCellValueEnum<CyEWptBit>(m_wpOvpStatusCell, CyEWptBit.BIT_0);
            m_wpAdvFlagsRow.Rows.Add(row1);
            row1 = CyAdvParamView.CreateComboRow<CyEWptBit>(ResourceGen.CellTextTimeOffset, m_wpBitDict, m_dgvParams.Font);
            m_wpTimeSetSupportCell = (CyTableViewComboBoxCell)row1.Cells[1];
            CyUtils.SetCellValueEnum<CyEWptBit>(m_wpTimeSetSupportCell, CyEWptBit.BIT_0);
            m_wpAdvFlagsRow.Rows.Add(row1);

            m_dgvParams.ResumeBoundsUpdates();

            // Every section starts collapsed; RowCheckedChanged expands a row when it is ticked.
            m_dgvParams.CollapseAll();
            
            // Handlers are attached only after all rows and default values exist, so none of the
            // setup above runs them.
            m_dgvParams.CellValueChanged            += new EventHandler<CyTableViewCellEventArgs>(m_dgvParams_CellValueChanged);
            m_dgvParams.RowCheckedChanged           += new EventHandler<CyTableViewRowEventArgs>(m_dgvParams_RowCheckedChanged);
        }

        /// <summary>
        /// Reads the company list XML and converts it to an ID-to-name map for the manufacturer
        /// combo and the byte-view labels.
        /// </summary>
        private static Dictionary<int, string> LoadCompanyIdentifiers()
        {
            string xml = CyUtils.GetXml("company_id_list");
            List<CyEnumeration> list = CyUtils.Deserialize<List<CyEnumeration>>(xml);
            Dictionary<int, string> dict = CyUtils.ConvertListToDictionary(list, false);

            return dict;
        }

        /// <summary>
        /// Same loading path as LoadCompanyIdentifiers, applied to URI scheme codes; the two lists
        /// pass different flags to the dictionary conversion.
        /// </summary>
        private static Dictionary<int, string> LoadUriCodes()
        {
            string xml = CyUtils.GetXml("uri_map");
            List<CyEnumeration> list = CyUtils.Deserialize<List<CyEnumeration>>(xml);
            Dictionary<int, string> dict = CyUtils.ConvertListToDictionary(list, true);

            return dict;
        }

        /// <summary>
        /// Builds the WPT combo sources. For the gain map, i runs from -5 to 1 and is stored under
        /// key i + 5, so -5 becomes key 0 and 1 becomes key 6; key 7 is the Unknown entry added
        /// first.
        /// </summary>
        private void InitWptDictionaries()
        {
            m_wpImpedanceShiftDict = CyUtils.GetEnumDictionary<CyEWptImpedanceShift>(ResourceGen.EnumWptImpedanceShift);
            m_wpBitDict = CyUtils.GetEnumDictionary<CyEWptBit>(ResourceGen.EnumWptBit);

            m_wpPruGainDict = new Dictionary<int, string>();
            m_wpPruGainDict.Add(7, "Unknown");
            for (int i = -5; i <= 1; i++)
            {
                m_wpPruGainDict.Add(i - (-5), i.ToString());
            }
        }
        #endregion Init/Setup

        #region Update UI

        /// <summary>
        /// Full refresh order: titles, then the service rows, then the stored packet loaded into
        /// the rows, then the byte view and the section errors. UpdateServiceList ends with
        /// UpdatePacketFromUI, so in edit mode the packet is rebuilt from the table as it stands
        /// before UpdateParamTable reads it back.
        /// </summary>
        public override void UpdateUI()
        {
            SetTitle();

            UpdateServiceList();

            UpdateParamTable();
            UpdatePacketTable();
            ValidateAdTypePacketEntry();
        }

        /// <summary>
        /// Replaces this editor's packet in the GAP configuration with a new empty one of the same
        /// type and clears the editable cells; the packet and byte views are not redrawn here.
        /// </summary>
        public override void ResetDefaults()
        {
            // Packet
            if (m_packetType == CyEAdvertisementPacketType.ADVERTISEMENT)
            {
                GapConfig.AdvertisementPacket = (new CyAdvertisementPacket(m_packetType));
            }
            else
            {
                GapConfig.ScanResponsePacket = (new CyAdvertisementPacket(m_packetType));
            }

            // Param table
            ClearDgvParamCellsData();
        }

        /// <summary>
        /// Rebuilds the service children of section 4 from server services, section 5 from client
        /// services and section 6 from server services with a data row each. It then attaches the
        /// WPT rows, reapplies visibility and rebuilds the packet.
        /// </summary>
        public void UpdateServiceList()
        {
            // Services
            List<CyProfileTreeItem> servicesServer = Parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.SERVER);
            List<CyProfileTreeItem> servicesClient = Parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.CLIENT);

            CyTableViewRow row1 = m_dgvParams.Rows[4];
            CyUtils.UpdateServiceCheckedList(row1, servicesServer, false);

            CyTableViewRow row2 = m_dgvParams.Rows[5];
            CyUtils.UpdateServiceCheckedList(row2, servicesClient, false);

            CyTableViewRow row3 = m_dgvParams.Rows[6];
            CyUtils.UpdateServiceCheckedList(row3, servicesServer, true);

            // Assumes child row i of the Service Data section belongs to server service i, since
            // UpdateServiceCheckedList built the rows from the same list.
            for (int i = 0; i < servicesServer.Count; i++)
            {
                // The WPT service is recognised by its string ID.
                if (servicesServer[i].StringID == "org.bluetooth.service.wireless_power_transfer")
                {
                    // A plain service data row has one value child. For the WPT service that child
                    // is hidden and the three WPT rows are appended, so the row then has more than
                    // one child; the build, parse and clear code use this count to tell WPT apart.
                    if (row3.Rows[i].Rows.Count == 1)
                    {
                        row3.Rows[i].Rows[0].Visible = false;
                    }
                    row3.Rows[i].Rows.Add(m_wpServiceHandleRow);
                    row3.Rows[i].Rows.Add(m_wpPruRssiRow);
                    row3.Rows[i].Rows.Add(m_wpAdvFlagsRow);

                    // Only the first WPT server service receives the WPT rows.
                    break;
                }
            }

            UpdateRowsVisibility();
            UpdatePacketFromUI();
        }

        // ADtype changes cannot be stored in the packet. We need to update the UI by table

        public void UpdateAllADTypes()
        {
            // Each call rebuilds the packet if its section is ticked and then refreshes its
            // read-only cells; LOCAL_NAME has no display case, so that call only rebuilds the
            // packet with the current device name.
            UpdateADType(CyEADType.LOCAL_NAME);
            UpdateADType(CyEADType.FLAGS);
            UpdateADType(CyEADType.TX_POWER_LEVEL);
            UpdateADType(CyEADType.APPEARANCE);
            UpdateADType(CyEADType.ADVERTISING_INTERVAL);
            UpdateADType(CyEADType.BLUETOOTH_DEVICE_ADDRESS);
            UpdateADType(CyEADType.ROLE);
        }

        /// <summary>
        /// Refreshes one configuration-driven section. When the section is ticked the packet is
        /// rebuilt first; that is fine before the cells change, because CreateADStruct reads these
        /// types from the configuration and not from the cells refreshed below.
        /// </summary>
        public void UpdateADType(CyEADType adType)
        {
            // Packet is to be updated if UI is changed 
            if (m_dgvParams.Rows[(int)adType].Checked)
            {
                UpdatePacketFromUI();
            }
            
            switch (adType)
            {
                // Flags
                case CyEADType.FLAGS:
                    CyEPacketFlag packetDiscoveryMode;
                    bool discoveryParamEnabled = GetDiscoveryMode(out packetDiscoveryMode);
                    if (discoveryParamEnabled)
                    {
                        // Re-inserted at position 0, so it stays above the BR/EDR row.
                        if (!m_dgvParams.Rows[(int)adType].Rows.Contains(m_flagDiscoverableModeRow))
                        {
                            m_dgvParams.Rows[(int)adType].Rows.Insert(0, m_flagDiscoverableModeRow);
                        }
                        // The label is the flags map text for the current mode followed by the
                        // discoverable mode text.
                        m_flagDiscoverableModeRow.Cells[0].Value = m_cbFlagsDict[packetDiscoveryMode] + " " + ResourceGen.CellTextDiscoverableMode;
                    }
                    else
                    {
                        if (m_dgvParams.Rows[(int)adType].Rows.Contains(m_flagDiscoverableModeRow))
                        {
                            m_dgvParams.Rows[(int)adType].Rows.Remove(m_flagDiscoverableModeRow);
                        }
                    }
                    break;
                // The WPT PRU output power cell follows the same TX power value.
                case CyEADType.TX_POWER_LEVEL:
                    m_txPowerLevelCell.Text = GetTxPowerLevel().ToString();
                    m_wpPruPwrCell.Text = GetTxPowerLevel().ToString();
                    break;
                case CyEADType.SLAVE_CONN_INTERVAL:
                    CyInterval slaveInterval = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.ConnectionInterval;
                    CyIntervalInt slaveIntervalApi = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.ConnectionIntervalApi;
                    // The undefined test uses the API value, while the displayed number is the
                    // millisecond value from ConnectionInterval.
                    m_slaveIntervalMinValueRow.Cells[1].Value = (slaveIntervalApi.Minimum == SLAVE_INTERVAL_UNDEFINED) ? ResourceGen.CellTextUndefined : slaveInterval.Minimum.ToString();
                    m_slaveIntervalMaxValueRow.Cells[1].Value = (slaveIntervalApi.Maximum == SLAVE_INTERVAL_UNDEFINED) ? ResourceGen.CellTextUndefined : slaveInterval.Maximum.ToString();
                    break;
                case CyEADType.APPEARANCE:
                    string appearanceStr;
                    GetAppearance(out appearanceStr);
                    m_appearanceCell.Value = appearanceStr;
                    break;
                case CyEADType.ADVERTISING_INTERVAL:
                    m_advIntervalCell.Value = GetFormattedAdvertisingInterval();
                    break;
                case CyEADType.BLUETOOTH_DEVICE_ADDRESS:
                    string deviceAddressStr = m_parameters.BleConfiguration.GapConfiguration.GetFullDeviceAddress();
                    m_deviceAddressCell.Value = deviceAddressStr;
                    break;
                case CyEADType.ROLE:
                    CyEPacketLERole lERoleValue = GetRole();
                    m_roleCell.Value = m_roleDict[lERoleValue];
                    break;
            }
        }

        /// <summary>
        /// Formats the WPT service handle as hex; GetWptServiceHandle regenerates the profile
        /// handles first, so the text reflects the current attribute layout.
        /// </summary>
        public void UpdateWpHandle()
        {
            string str = CyApiUtils.ConvertToHex(GetWptServiceHandle(), false, false);
            m_wpServiceHandleRow.Cells[1].Value = str;
        }

        #endregion Update UI

        #region Update Data
        /// <summary>
        /// Rebuilds the packet from the table. Items are cleared and recreated for each ticked
        /// section in row order, so the packet's item order follows CyEADType. Service sections can
        /// yield several structures, one per UUID length or per service data row, and any structure
        /// with no data bytes is left out. The included service IDs are then stored, the GAP
        /// configuration is saved, and the byte view and section errors are refreshed.
        /// </summary>
        private void UpdatePacketFromUI()
        {
            // Without parameters, or outside global edit mode, the stored packet is left
            // untouched.
            if (Parameters == null || !Parameters.GlobalEditMode)
                return;

            // Items are rebuilt from scratch each time; nothing from the previous packet is kept.
            Packet.Items.Clear();

            for (int i = 0; i < m_dgvParams.Rows.Count; i++)
            {
                if (m_dgvParams.Rows[i].Checked)
                {
                    CyEADType adType = (CyEADType)i;
                    // These three sections can produce several AD structures each.
                    if (adType == CyEADType.SERVICE_UUID ||
                        adType == CyEADType.SERVICE_SOLICITATION ||
                        adType == CyEADType.SERVICE_DATA)
                    {
                        List<CyADStructure> adStructList = CreateADStructList(adType);
                        for (int j = 0; j < adStructList.Count; j++)
                        {
                            // A section that produced no data is dropped here and later flagged by
                            // ValidateAdTypePacketEntry.
                            if (adStructList[j].ADData.Count > 0)
                            {
                                Packet.Items.Add(adStructList[j]);
                            }
                        }
                    }
                    else
                    {
                        CyADStructure adStruct = CreateADStruct((CyEADType)i);
                        if (adStruct.ADData.Count > 0)
                        {
                            Packet.Items.Add(adStruct);
                        }
                    }
                }
            }

            // Service Solicitations included services
            StoreServiceIds();

            // Saved before redrawing, so the configuration already holds the rebuilt packet.
            Parameters.SaveGapConfig();
            
            UpdatePacketTable();
            ValidateAdTypePacketEntry();
        }

        /// <summary>
        /// Redraws the byte view from Packet.Items. Each item gets a header, a Length row and a
        /// Type row, then its data bytes grouped by AD type. dataByteCount is the running byte
        /// offset across the whole packet and labels every byte; a Flags item with one data byte
        /// uses offsets 0, 1 and 2. GetADDataDescription must produce its queue in exactly the
        /// order the branches below consume it.
        /// </summary>
        private void UpdatePacketTable()
        {
            m_dgvPacket.TableView.SuspendBoundsUpdates();
            m_dgvPacket.TableView.Rows.Clear();

            // Clears the too-long error; it is set again below once the total passes 31 bytes.
            m_errorProvider.SetError(m_lblPackeTitle, "");

            int dataByteCount = 0;
            for (int i = 0; i < Packet.Items.Count; i++)
            {
                // The header text comes from the AD type name resource.
                CyEADType adTypeVal = CyProfileData.GetADTypeByID(Packet.Items[i].ADType);
                string description = CyUtils.GetEnumDescriptionFromRes(adTypeVal, ResourceGen.EnumADType);
                // Service UUID and solicitation items show the specific list-type text instead of
                // the general AD type name.
                if (adTypeVal == CyEADType.SERVICE_UUID || adTypeVal == CyEADType.SERVICE_SOLICITATION)
                {
                    description = GetADTypeServiceDescription(Packet.Items[i].ADType);
                }

                // AD Data X
                BelmeRixAdvertisementPacketTypeRow adDataRow = new BelmeRixAdvertisementPacketTypeRow(string.Format("AD Data {0}: <<{1}>>", i + 1, description),
                                                                                                CyFieldBaseRow.m_headerColor);
                m_dgvPacket.TableView.Rows.Add(adDataRow);
                // The Length value is the item's ADLength as stored; it is not recomputed here.
                adDataRow.Rows.Add(new BelmeRixAdvertisementPacketRow("Length", new string[] { CyUtils.HexByteStr(Packet.Items[i].ADLength),
                                                                                       CyUtils.FormatArrayIndex(dataByteCount++) }));

                // AD Type
                BelmeRixAdvertisementPacketRow adTypeRow = new BelmeRixAdvertisementPacketRow(string.Format("<<{0}>>", description),
                                                                                      new string[] { CyUtils.HexByteStr(Packet.Items[i].ADType),
                                                                                       CyUtils.FormatArrayIndex(dataByteCount++) });
                adDataRow.Rows.Add(adTypeRow);

                // Data
                if (Packet.Items[i].ADData.Count > 0)
                {
                    // Entries are taken strictly in order through GetNextElem, which returns an
                    // empty string once the queue is empty, so a short queue only leaves labels
                    // blank.
                    Queue<string> descQueue = GetADDataDescription(Packet.Items[i]);
                    int elemGroupCount = GetADDataGroupCount(Packet.Items[i]);

                    if (adTypeVal == CyEADType.SLAVE_CONN_INTERVAL) // Slave Conn. Interval has two byte groups
                    {
                        for (int elemIndex = 0; elemIndex < elemGroupCount; elemIndex++)
                        {
                            string minMax = elemIndex == 0 ? ResourceGen.CellTextMinimum : ResourceGen.CellTextMaximum;
                            BelmeRixAdvertisementPacketTypeRow elemRow = new BelmeRixAdvertisementPacketTypeRow(
                                string.Format("{0} : {1}", minMax, GetNextElem(descQueue)),
                                m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                            adTypeRow.Rows.Add(elemRow);

                            // Each interval bound is two bytes, read at data offsets elemIndex * 2
                            // and elemIndex * 2 + 1.
                            int byteCountInElem = 2;
                            for (int elemByteIndex = 0; elemByteIndex < byteCountInElem; elemByteIndex++)
                            {
                                elemRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descQueue),
                                    new string[] { CyUtils.HexByteStr(Packet.Items[i].ADData[elemIndex * 2 + elemByteIndex]),
                                                                        CyUtils.FormatArrayIndex(dataByteCount++) }));
                            }
                        }
                    }
                    else if (adTypeVal == CyEADType.SERVICE_UUID || adTypeVal == CyEADType.SERVICE_SOLICITATION) // Service UUIDs, byte group is specified according to the UUID length
                    {
                        // A data length below one UUID gives zero groups, and then only the type
                        // row is shown.
                        if (elemGroupCount > 0)
                        {
                            // Bytes per UUID: 6 data bytes over 3 groups gives 2 per UUID.
                            int byteCountInElem = (int)(Packet.Items[i].ADData.Count / elemGroupCount);

                            for (int elemIndex = 0; elemIndex < elemGroupCount; elemIndex++)
                            {
                                BelmeRixAdvertisementPacketTypeRow elemRow = new BelmeRixAdvertisementPacketTypeRow(
                                    string.Format("Service: {0}", GetNextElem(descQueue)),
                                    m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                                adTypeRow.Rows.Add(elemRow);

                                for (int elemByteIndex = 0; elemByteIndex < byteCountInElem; elemByteIndex++)
                                {
                                    elemRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descQueue),
                                        new string[] { CyUtils.HexByteStr(Packet.Items[i].ADData[elemIndex * byteCountInElem + elemByteIndex]),
                                                                            CyUtils.FormatArrayIndex(dataByteCount++) }));
                                }
                            }
                        }
                    }
                    else if (adTypeVal == CyEADType.SERVICE_DATA) // Service Data has UUID and data
                    {
                        BelmeRixAdvertisementPacketTypeRow elemRow = new BelmeRixAdvertisementPacketTypeRow(
                                    string.Format("Service: {0}", GetNextElem(descQueue)),
                                    m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        adTypeRow.Rows.Add(elemRow);

                        // CyEUuidLength's numeric value is used as the byte count of the UUID
                        // prefix; ID 0x20 gives 32-bit, 0x21 128-bit and any other ID 16-bit.
                        int uuidLength = (int)GetUuidLengthByServiceDataID(Packet.Items[i].ADType);
                        for (int elemByteIndex = 0; elemByteIndex < uuidLength; elemByteIndex++)
                        {
                            elemRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descQueue),
                                new string[] { CyUtils.HexByteStr(Packet.Items[i].ADData[elemByteIndex]),
                                                                CyUtils.FormatArrayIndex(dataByteCount++) }));
                        }

                        elemRow = new BelmeRixAdvertisementPacketTypeRow("Data: " + GetNextElem(descQueue),
                                                                m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        // The bytes after the UUID are listed under the Data group.
                        for (int elemByteIndex = 0; elemByteIndex < Packet.Items[i].ADData.Count - uuidLength; elemByteIndex++)
                        {
                            elemRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descQueue),
                                new string[] { CyUtils.HexByteStr(Packet.Items[i].ADData[elemByteIndex + uuidLength]),
                                                                CyUtils.FormatArrayIndex(dataByteCount++) }));
                        }

                        adTypeRow.Rows.Add(elemRow);
                    }
                    else if (adTypeVal == CyEADType.MANUFACTURER_DATA) // Manufacturer Data has Company ID and data
                    {
                        BelmeRixAdvertisementPacketTypeRow elemRow = new BelmeRixAdvertisementPacketTypeRow(
                                    string.Format("Company: {0}", GetNextElem(descQueue)),
                                    m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        adTypeRow.Rows.Add(elemRow);

                        // The first two bytes are the company ID and the rest are user data.
                        int idLength = COMPANY_ID_BYTE_LENGTH;
                        for (int elemByteIndex = 0; elemByteIndex < idLength; elemByteIndex++)
                        {
                            elemRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descQueue),
                                new string[] { CyUtils.HexByteStr(Packet.Items[i].ADData[elemByteIndex]),
                                                                CyUtils.FormatArrayIndex(dataByteCount++) }));
                        }

                        elemRow = new BelmeRixAdvertisementPacketTypeRow("Data: " + GetNextElem(descQueue),
                                                                m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        for (int elemByteIndex = 0; elemByteIndex < Packet.Items[i].ADData.Count - idLength; elemByteIndex++)
                        {
                            elemRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descQueue),
                                new string[] { CyUtils.HexByteStr(Packet.Items[i].ADData[elemByteIndex + idLength]),
                                                                CyUtils.FormatArrayIndex(dataByteCount++) }));
                        }

                        adTypeRow.Rows.Add(elemRow);
                    }
                    else if (adTypeVal == CyEADType.SERVICE_MANAGER_TK_VALUE ||
                        adTypeVal == CyEADType.APPEARANCE || adTypeVal == CyEADType.ADVERTISING_INTERVAL) // TK Value - value
                    {
                        // TK value, appearance and advertising interval show all their bytes under
                        // one Value group.
                        BelmeRixAdvertisementPacketTypeRow elemRow = new BelmeRixAdvertisementPacketTypeRow("Value: "+GetNextElem(descQueue),
                                                                m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        adTypeRow.Rows.Add(elemRow);

                        for (int elemByteIndex = 0; elemByteIndex < Packet.Items[i].ADData.Count; elemByteIndex++)
                        {
                            elemRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descQueue),
                                new string[] { CyUtils.HexByteStr(Packet.Items[i].ADData[elemByteIndex]),
                                                                CyUtils.FormatArrayIndex(dataByteCount++) }));
                        }
                    }
                    else if (adTypeVal == CyEADType.PUBLIC_TARGET_ADDRESS || adTypeVal == CyEADType.RANDOM_TARGET_ADDRESS) // Target Address - Bluetooth Device Address elements
                    {
                        // Each target address is six bytes; integer division ignores trailing
                        // bytes, so 13 data bytes show two addresses.
                        for (int elemIndex = 0; elemIndex < Packet.Items[i].ADData.Count / 6; elemIndex++)
                        {
                            BelmeRixAdvertisementPacketTypeRow elemRow =
                                new BelmeRixAdvertisementPacketTypeRow(string.Format("Device address {0}: {1}", elemIndex + 1, GetNextElem(descQueue)),
                                    m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                            adTypeRow.Rows.Add(elemRow);

                            int byteCountInElem = 6;
                            for (int elemByteIndex = 0; elemByteIndex < byteCountInElem; elemByteIndex++)
                            {
                                int byteIndex = elemIndex * 6 + elemByteIndex;

                                elemRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descQueue),
                                    new string[] { CyUtils.HexByteStr(Packet.Items[i].ADData[byteIndex]),
                                                    CyUtils.FormatArrayIndex(dataByteCount++) }));
                            }
                        }
                    }
                    else if (adTypeVal == CyEADType.BLUETOOTH_DEVICE_ADDRESS)
                    {
                        // The first data byte is the address type and sits directly under the type
                        // row; the remaining bytes form the address value.
                        adTypeRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descQueue),
                                    new string[] { CyUtils.HexByteStr(Packet.Items[i].ADData[0]),
                                                        CyUtils.FormatArrayIndex(dataByteCount++) }));

                        BelmeRixAdvertisementPacketTypeRow elemRow = new BelmeRixAdvertisementPacketTypeRow(string.Format("Value: {0}",
                                                                                                        GetNextElem(descQueue)),
                                                                m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        adTypeRow.Rows.Add(elemRow);
                        for (int elemByteIndex = 0; elemByteIndex < Packet.Items[i].ADData.Count - 1; elemByteIndex++)
                        {
                            elemRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descQueue),
                                new string[] { CyUtils.HexByteStr(Packet.Items[i].ADData[elemByteIndex + 1]),
                                                CyUtils.FormatArrayIndex(dataByteCount++) }));
                        }
                    }
                    else // Teh rest of the AD Types
                    {
                        // All other types list each data byte directly under the type row.
                        for (int elemByteIndex = 0; elemByteIndex < Packet.Items[i].ADData.Count; elemByteIndex++)
                        {
                            adTypeRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descQueue),
                                new string[] { CyUtils.HexByteStr(Packet.Items[i].ADData[elemByteIndex]),
                                                                CyUtils.FormatArrayIndex(dataByteCount++) }));
                        }
                    }
                }

                // The check runs after each item against a 31-byte limit; once set, the error
                // stays until the next redraw clears it.
                if (dataByteCount > 31)
                {
                    m_errorProvider.SetError(m_lblPackeTitle, ResourceGen.ErrorPacketTooLong);
                }
            }

            m_dgvPacket.TableView.ResumeBoundsUpdates();
        }

        /// <summary>
        /// Loads the stored packet into the rows. Every section is unticked first, then each item
        /// ticks its section and its data is parsed back into cells. A parse failure for one item
        /// is caught and reported with its AD type and the editor title, and the loop moves on to
        /// the next item.
        /// </summary>
        private void UpdateParamTable()
        {
            for (int i = 0; i < m_dgvParams.Rows.Count; i++)
            {
                m_dgvParams.Rows[i].Checked = false;
            }
           
            for (int i = 0; i < Packet.Items.Count; i++)
            {
                CyADStructure adStruct = Packet.Items[i];
                // The section index is the AD type enum value, so an item whose ID maps to a type
                // ticks that row.
                CyEADType adTypeVal = (CyEADType)CyProfileData.GetADTypeByID(adStruct.ADType);
                m_dgvParams.Rows[(int)adTypeVal].Checked = true;

                try
                {
                    switch (adTypeVal)
                    {
                        // No checkboxes
                        case CyEADType.TX_POWER_LEVEL:
                        // These types have no user inputs; UpdateADType refreshes their rows from
                        // the configuration.
                        case CyEADType.APPEARANCE:
                        case CyEADType.ADVERTISING_INTERVAL:
                        case CyEADType.FLAGS:
                            break;
                        case CyEADType.LOCAL_NAME:
                            // The name variant is the structure's AD type minus the lowest ID
                            // mapped to LOCAL_NAME, the reverse of the addition in CreateADStruct.
                            CyEPacketLocalName localName = (CyEPacketLocalName)(adStruct.ADType - GetFirstIDByADType(adTypeVal));
                            CyUtils.SetCellValueEnum<CyEPacketLocalName>(m_localNameTypeCell, localName);
                            if (localName == CyEPacketLocalName.SHORTENED)
                            {
                                // For a shortened name the stored data length is the chosen
                                // length; 8 data bytes set the field to 8.
                                m_shortNameCell.ValueAsDecimal = adStruct.ADData.Count;
                            }
                            else
                            {
                                m_shortNameCell.ValueAsDecimal = m_shortNameCell.MinValue;
                            }
                            break;
                        case CyEADType.SLAVE_CONN_INTERVAL:
                            bool minUndefined;
                            bool maxUndefined;
                            ushort min;
                            ushort max;
                            // Only the defined/undefined state is restored; the interval values
                            // themselves come from the configuration.
                            ParsePacketSlaveInterval(adStruct.ADData, out minUndefined, out min, out maxUndefined, out max);
                            m_slaveIntervalMinDefRow.Checked = !minUndefined;
                            m_slaveIntervalMaxDefRow.Checked = !maxUndefined;
                            break;
                        case CyEADType.SERVICE_UUID:
                            // The AD type ID gives both the list variant and the UUID byte width.
                            CyEPacketService serviceUuidType = GetServiceUuidTypeByID(adStruct.ADType);
                            CyEUuidLength serviceUuidLength = GetServiceUuidLength(serviceUuidType);
                            // Ticks the service rows whose UUIDs appear in the data, using the
                            // stored service IDs to pick between services that share a UUID.
                            CheckServicesRows(m_dgvParams.Rows[(int)adTypeVal].Rows,
                                            ParsePacketServiceUUIDs(adStruct.ADData, serviceUuidLength),
                                            Packet.IncludedServicesServiceUuid);
                            break;
                        case CyEADType.SERVICE_SOLICITATION:
                            CyEPacketSolicitation solicitationType = GetSolicitationTypeByID(adStruct.ADType);
                            CyEUuidLength solicitationLength = GetServiceSolicitationUuidLength(solicitationType);
                            List<string> uuids = ParsePacketServiceUUIDs(adStruct.ADData, solicitationLength);
                            // An empty parse for the 128-bit solicitation type unticks the section
                            // and shows a warning; CheckServicesRows still runs with the empty
                            // list.
                            if (uuids.Count == 0 && solicitationLength == CyEUuidLength.BIT_128) // 128 bit UUIDs not supported
                            {
                                m_dgvParams.Rows[(int)adTypeVal].Checked = false;
                                MessageBox.Show(string.Format(ResourceGen.SolicitationBroken, Title), ResourceGen.WarningTitle,
                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            CheckServicesRows(m_dgvParams.Rows[(int)adTypeVal].Rows,
                                            uuids,
                                            Packet.IncludedServicesServiceSolicitation);
                            break;
                        case CyEADType.SERVICE_DATA:
                            int uuidLength = (int)GetUuidLengthByServiceDataID(adStruct.ADType);
                            // Data shorter than its UUID is ignored. Otherwise the UUID prefix
                            // finds the row, and the remaining bytes fill either the plain data
                            // cell or the WPT cells.
                            if (adStruct.ADData.Count >= uuidLength)
                            {
                                string uuid = CyUtils.HexByteListToUUID(adStruct.ADData.GetRange(0, uuidLength));
                                int rowIndex = CheckServiceRow(m_dgvParams.Rows[(int)adTypeVal].Rows, uuid, Packet.IncludedServicesServiceData);
                                if (rowIndex >= 0)
                                {
                                    CyTableViewRow row = m_dgvParams.Rows[(int)adTypeVal].Rows[rowIndex];

                                    List<byte> dataBytes = adStruct.ADData.GetRange(uuidLength, adStruct.ADData.Count - uuidLength);

                                    // One child means a plain data row; more means the WPT rows
                                    // added by UpdateServiceList.
                                    if (row.Rows.Count == 1) // not WPT
                                    {
                                        CyTableViewTextCell dataValueCell = (CyTableViewTextCell)row.Rows[0].Cells[1];
                                        dataValueCell.Text = CyUtils.ConvertByteListToDirectHexStr(dataBytes);
                                    }
                                    else
                                    {
                                        ParseWptServiceData(dataBytes);
                                    }
                                }
                            }
                            break;
                        case CyEADType.MANUFACTURER_DATA:
                            if (adStruct.ADData.Count >= COMPANY_ID_BYTE_LENGTH)
                            {
                                // The first two bytes become the company selection and the rest
                                // the data cell text.
                                int id = (int)CyHidReportItem.ConvertByteListToUInt(adStruct.ADData.GetRange(0, COMPANY_ID_BYTE_LENGTH));
                                CyUtils.SetCellValueEnum<int>(m_manufacturerDataIDCell, id);
                                m_manufacturerDataValueCell.Text = CyUtils.ConvertByteListToDirectHexStr(adStruct.ADData.GetRange(COMPANY_ID_BYTE_LENGTH, 
                                                                        adStruct.ADData.Count - COMPANY_ID_BYTE_LENGTH));
                            }
                            break;
                        case CyEADType.SERVICE_MANAGER_TK_VALUE:
                            // The TK value is restored as hex text whatever its length.
                            m_tkValueCell.Text = ParsePacketTKValue(adStruct.ADData);
                            break;
                        case CyEADType.PUBLIC_TARGET_ADDRESS:
                        case CyEADType.RANDOM_TARGET_ADDRESS:
                            // Addresses beyond the rows of the section are dropped.
                            List<string> addresses = ParsePacketTargetDeviceAddress(adStruct.ADData);
                            for (int j = 0; j < addresses.Count; j++)
                            {
                                if (j < m_dgvParams.Rows[(int)adTypeVal].Rows.Count)
                                {
                                    m_dgvParams.Rows[(int)adTypeVal].Rows[j].Cells[1].Value = addresses[j];
                                }
                            }
                            break;
                        case CyEADType.URI:
                            m_uriCell.Text = ParsePacketUriValue(adStruct.ADData);
                            break;
                    }
                }
                catch (Exception)
                {
                    // The failing type's name goes into the error message.
                    string adTypeStr = CyUtils.GetEnumDescriptionFromRes(adTypeVal, ResourceGen.EnumADType);
                    MessageBox.Show(string.Format(ResourceGen.ErrorParseAdvPacket, adTypeStr, Title),
                                        ResourceGen.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    
                }
            }

            // For scan responses the Flags section is hidden after loading.
            if (m_packetType == CyEAdvertisementPacketType.SCAN_RESPONSE)
            {
                m_dgvParams.Rows[0].Visible = false;
            }
        }

        /// <summary>
        /// Applies GAP role and content rules to section visibility.
        /// </summary>
        private void UpdateRowsVisibility()
        {
            // Sections hidden for the broadcaster role; they are also unticked, so they drop out
            // of the next packet rebuild.
            CyEADType[] adTypesHardware = new CyEADType[] { CyEADType.SLAVE_CONN_INTERVAL, CyEADType.SERVICE_MANAGER_TK_VALUE, CyEADType.ROLE };
            bool broadcaster = (this.Parameters.BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER);
            for (int i = 0; i < adTypesHardware.Length; i++)
            {
                m_dgvParams.Rows[(int)adTypesHardware[i]].Visible = !broadcaster;
                if (broadcaster)
                {
                    m_dgvParams.Rows[(int)adTypesHardware[i]].Checked = false;
                }
            }

            // Show service rows only if they have text cell rows
            CyTableViewRow row1 = m_dgvParams.Rows[4];
            // The &= only ever clears Visible: a service section with no child rows is hidden, and
            // this code never shows it again.
            row1.Visible &= row1.Rows.Count > 0;
            CyTableViewRow row2 = m_dgvParams.Rows[5];
            row2.Visible &= row2.Rows.Count > 0;
            CyTableViewRow row3 = m_dgvParams.Rows[6];
            row3.Visible &= row3.Rows.Count > 0;
        }

        /// <summary>
        /// Refreshes the sections that depend on the GAP role and reapplies role-based visibility.
        /// </summary>
        public void OnGapRoleChanged() // For hardware ADTypes
        {
            UpdateADType(CyEADType.ROLE);
            UpdateADType(CyEADType.LOCAL_NAME);
            UpdateADType(CyEADType.APPEARANCE);
            UpdateRowsVisibility();
        }
        #endregion Update Data

        #region Parsing
        /// <summary>
        /// Returns the lowest ID that CyProfileData.AdTypeIdDict maps to the given type, or 0 if
        /// none does; CreateADStruct uses it as the base AD type and UpdateParamTable subtracts it
        /// to recover the local name variant.
        /// </summary>
        private byte GetFirstIDByADType(CyEADType adType)
        {
            byte firstType = 0;

            List<byte> keys = new List<byte>();
            // Every mapping is scanned and the matches sorted, so the dictionary's own order does
            // not matter.
            foreach (KeyValuePair<byte, CyEADType> pair in CyProfileData.AdTypeIdDict)
            {
                if (pair.Value == adType)
                {
                    keys.Add(pair.Key);
                }
            }

            if (keys.Count > 0)
            {
                keys.Sort();
                firstType = keys[0];
            }

            return firstType;
        }

        /// <summary>
        /// Looks up the list-type text by indexing the ';'-separated resource with the enum value,
        /// so resource order must match CyEPacketService or CyEPacketSolicitation; other types give
        /// an empty string.
        /// </summary>
        private string GetADTypeServiceDescription(byte adTypeValue)
        {
            string description = "";
            CyEADType adTypeVal = CyProfileData.GetADTypeByID(adTypeValue);
            if (adTypeVal == CyEADType.SERVICE_UUID)
            {
                CyEPacketService serviceUuidType = GetServiceUuidTypeByID(adTypeValue);
                string[] serviceDescriptions = ResourceGen.EnumPacketService.Split(new char[] { ';' });
                description = serviceDescriptions[(byte)serviceUuidType];
            }
            else if (adTypeVal == CyEADType.SERVICE_SOLICITATION)
            {
                CyEPacketSolicitation solicitationType = GetSolicitationTypeByID(adTypeValue);
                string[] serviceDescriptions = ResourceGen.EnumPacketSolicitation.Split(new char[] { ';' });
                description = serviceDescriptions[(byte)solicitationType];
            }

            return description;
        }

        /// <summary>
        /// Builds the label queue for one item's data bytes in the order UpdatePacketTable consumes
        /// it: for grouped types a group title followed by one label per byte, for the rest one
        /// label per byte. Text for TX power, appearance, advertising interval, device address and
        /// role comes from the current configuration, not from the bytes. The queue is padded with
        /// empty strings up to the data length.
        /// </summary>
        private Queue<string> GetADDataDescription(CyADStructure adStruct)
        {
            List<byte> byteList = adStruct.ADData;
            CyEADType adType = CyProfileData.GetADTypeByID(adStruct.ADType);

            Queue<string> descQueue = new Queue<string>();

            // With no data there are no labels; UpdatePacketTable also skips the data rows then.
            if (byteList.Count == 0)
            {
                return descQueue;
            }

            switch (adType)
            {
                case CyEADType.LOCAL_NAME:
                    for (int i = 0; i < byteList.Count; i++)
                    {
                        // Each name byte is shown as a character, so 0x41 appears as 'A'.
                        descQueue.Enqueue(string.Format("'{0}'", Convert.ToChar(byteList[i])));
                    }
                    break;
                case CyEADType.FLAGS:
                    string str = ResourceGen.FlagBrEdrNotSupported;
                    // Only the discoverable mode bits are described; the BR/EDR text is always
                    // included.
                    int flagValue = byteList[0] & (int)(CyEPacketFlag.LIMITED_DISCOVERABLE_MODE | CyEPacketFlag.GENERAL_DISCOVERABLE_MODE);
                    if (flagValue != 0)
                    {
                        str += " | " + CyUtils.GetEnumDescriptionFromRes((CyEPacketFlag)flagValue, ResourceGen.EnumPacketFlagsFull);
                    }
                    descQueue.Enqueue(str);
                    break;
                case CyEADType.TX_POWER_LEVEL:
                    sbyte txPower = GetTxPowerLevel();
                    descQueue.Enqueue(txPower + " dBm");
                    break;
                case CyEADType.SLAVE_CONN_INTERVAL:
                    bool minUndefined;
                    bool maxUndefined;
                    ushort min;
                    ushort max;
                    ParsePacketSlaveInterval(byteList, out minUndefined, out min, out maxUndefined, out max);
                    if (minUndefined)
                    {
                        descQueue.Enqueue(ResourceGen.CellTextUndefined);
                    }
                    else
                    {
                        // Raw interval units are multiplied by 1.25 to get milliseconds; 6 becomes
                        // 7.5 ms.
                        descQueue.Enqueue((min * 1.25).ToString() + " ms");
                    }
                    // Each bound is followed by labels for its two bytes.
                    descQueue.Enqueue(CyUtils.FormatArrayIndex(0));
                    descQueue.Enqueue(CyUtils.FormatArrayIndex(1));

                    if (maxUndefined)
                    {
                        descQueue.Enqueue(ResourceGen.CellTextUndefined);
                    }
                    else
                    {
                        descQueue.Enqueue((max * 1.25).ToString() + " ms");
                    }
                    descQueue.Enqueue(CyUtils.FormatArrayIndex(0));
                    descQueue.Enqueue(CyUtils.FormatArrayIndex(1));
                    break;
                case CyEADType.SERVICE_UUID:
                    CyEPacketService serviceUuidType = GetServiceUuidTypeByID(adStruct.ADType);
                    CyEUuidLength serviceUuidLength = GetServiceUuidLength(serviceUuidType);
                    List<string> uuids = ParsePacketServiceUUIDs(adStruct.ADData, serviceUuidLength);
                    // Each UUID description is followed by one index label per UUID byte.
                    List<string> uuidDesc = GetServiceUuidDesc(uuids, Packet.IncludedServicesServiceUuid);
                    for (int i = 0; i < uuidDesc.Count; i++)
                    {
                        descQueue.Enqueue(uuidDesc[i]);
                        for (int j = 0; j < (byte)serviceUuidLength; j++)
                        {
                            descQueue.Enqueue(CyUtils.FormatArrayIndex(j));
                        }
                    }
                    break;
                case CyEADType.SERVICE_SOLICITATION:
                    CyEPacketSolicitation solicitationType = GetSolicitationTypeByID(adStruct.ADType);
                    CyEUuidLength serviceSolicitationUuidLength = GetServiceSolicitationUuidLength(solicitationType);
                    List<string> solicitationUuids = ParsePacketServiceUUIDs(adStruct.ADData, serviceSolicitationUuidLength);
                    List<string> solicitationUuidDesc = GetServiceUuidDesc(solicitationUuids, Packet.IncludedServicesServiceSolicitation);
                    for (int i = 0; i < solicitationUuidDesc.Count; i++)
                    {
                        descQueue.Enqueue(solicitationUuidDesc[i]);
                        for (int j = 0; j < (byte)serviceSolicitationUuidLength; j++)
                        {
                            descQueue.Enqueue(CyUtils.FormatArrayIndex(j));
                        }
                    }
                    break;
                case CyEADType.SERVICE_DATA:
                    int uuidLength = (int)GetUuidLengthByServiceDataID(adStruct.ADType);
                    // The static overload uses the stored service IDs to pick the matching
                    // service.
                    string uuidDescStr = GetServiceUuidDesc(adStruct, Packet.IncludedServicesServiceData, Parameters.BleConfiguration);
                    descQueue.Enqueue(uuidDescStr);
                    for (int j = 0; j < uuidLength; j++)
                    {
                        descQueue.Enqueue(CyUtils.FormatArrayIndex(j));
                    }
                    // After the UUID labels comes the data as hex text, then one label per data
                    // byte.
                    string dataStr = CyUtils.ConvertByteListToDirectHexStr(adStruct.ADData.GetRange(uuidLength, adStruct.ADData.Count - uuidLength));
                    descQueue.Enqueue(dataStr);
                    for (int i = 0; i < adStruct.ADData.Count - uuidLength; i++)
                    {
                        descQueue.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    break;
                case CyEADType.MANUFACTURER_DATA:
                    // The company ID is read from the first two bytes; an ID missing from the
                    // company map is shown as hex.
                    int companyId = (int)CyHidReportItem.ConvertByteListToInt(adStruct.ADData.GetRange(0, COMPANY_ID_BYTE_LENGTH), true);
                    if (m_companyIdDict.ContainsKey(companyId))
                    {
                        descQueue.Enqueue(m_companyIdDict[companyId]);
                    }
                    else
                    {
                        descQueue.Enqueue(CyUtils.HexUshortStr((ushort)companyId));
                    }
                    for (int i = 0; i < COMPANY_ID_BYTE_LENGTH; i++)
                    {
                        descQueue.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    string dStr = CyUtils.ConvertByteListToDirectHexStr(adStruct.ADData.GetRange(COMPANY_ID_BYTE_LENGTH,
                                                        adStruct.ADData.Count - COMPANY_ID_BYTE_LENGTH));
                    descQueue.Enqueue(dStr);
                    for (int i = 0; i < adStruct.ADData.Count - COMPANY_ID_BYTE_LENGTH; i++)
                    {
                        descQueue.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    break;
                case CyEADType.SERVICE_MANAGER_TK_VALUE:
                    descQueue.Enqueue(ParsePacketTKValue(byteList));
                    for (int i = 0; i < adStruct.ADData.Count; i++)
                    {
                        descQueue.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    break;
                case CyEADType.APPEARANCE:
                    string appearanceStr;
                    GetAppearance(out appearanceStr);
                    descQueue.Enqueue(appearanceStr);
                    for (int i = 0; i < adStruct.ADData.Count; i++)
                    {
                        descQueue.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    break;
                case CyEADType.PUBLIC_TARGET_ADDRESS:
                case CyEADType.RANDOM_TARGET_ADDRESS:
                    List<string> addresses = ParsePacketTargetDeviceAddress(adStruct.ADData);
                    // One address string and six index labels per six-byte chunk.
                    for (int i = 0; i < adStruct.ADData.Count / 6; i++)
                    {
                        descQueue.Enqueue(addresses[i]);
                        for (int j = 0; j < 6; j++)
                        {
                            descQueue.Enqueue(CyUtils.FormatArrayIndex(j));
                        }
                    }
                    break;
                case CyEADType.ADVERTISING_INTERVAL:
                    descQueue.Enqueue(GetFormattedAdvertisingInterval());
                    for (int i = 0; i < adStruct.ADData.Count; i++)
                    {
                        descQueue.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    break;
                case CyEADType.BLUETOOTH_DEVICE_ADDRESS:
                    // Matches the 0 address type byte that CreateADStruct writes before the
                    // address.
                    descQueue.Enqueue("Public address");
                    descQueue.Enqueue(m_parameters.BleConfiguration.GapConfiguration.GetFullDeviceAddress());
                    for (int i = 0; i < adStruct.ADData.Count - 1; i++)
                    {
                        descQueue.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    break;
                case CyEADType.ROLE:
                    CyEPacketLERole lERoleValue = GetRole();
                    // The role text comes from the current GAP role.
                    descQueue.Enqueue(m_roleDict[lERoleValue]);
                    break;
                case CyEADType.URI:
                    List<string> uriDesc = CyUtils.GetUriDescription(byteList, m_uriMapDict);
                    for (int i = 0; i < uriDesc.Count; i++)
                    {
                        descQueue.Enqueue(uriDesc[i]);
                    }
                    break;
            }

            // Pads so every data byte has at least an empty label.
            for (int i = descQueue.Count; i < byteList.Count; i++)
            {
                descQueue.Enqueue("");
            }

            return descQueue;
        }

        /// <summary>
        /// Returns how many elements are needed to show the values in the packet details
        /// </summary>
        /// <param name="adStruct"></param>
        /// <returns></returns>
        private int GetADDataGroupCount(CyADStructure adStruct)
        {
            List<byte> byteList = adStruct.ADData;
            CyEADType adType = CyProfileData.GetADTypeByID(adStruct.ADType);

            if (byteList.Count == 0)
            {
                return 0;
            }

            // Only slave interval and the UUID lists have more than one group; UpdatePacketTable
            // uses the count only for those types and to split UUID bytes.
            int elemCount = 0;
            switch (adType)
            {
                case CyEADType.FLAGS:
                case CyEADType.LOCAL_NAME: // one 8 bit hex -> one char description
                case CyEADType.TX_POWER_LEVEL:
                case CyEADType.SERVICE_DATA:
                case CyEADType.MANUFACTURER_DATA:
                case CyEADType.SERVICE_MANAGER_TK_VALUE:
                case CyEADType.APPEARANCE:
                case CyEADType.PUBLIC_TARGET_ADDRESS:
                case CyEADType.RANDOM_TARGET_ADDRESS:
                case CyEADType.ADVERTISING_INTERVAL:
                case CyEADType.BLUETOOTH_DEVICE_ADDRESS:
                case CyEADType.ROLE:
                case CyEADType.URI:
                    elemCount = 1;
                    break;

                case CyEADType.SLAVE_CONN_INTERVAL: // two 16 bit -> two group with descriptions
                    elemCount = 2;
                    break;
                case CyEADType.SERVICE_UUID:
                    CyEPacketService serviceUuidType = GetServiceUuidTypeByID(adStruct.ADType);
                    CyEUuidLength serviceUuidLength = GetServiceUuidLength(serviceUuidType);
                    // 6 bytes of 16-bit UUIDs give 3 groups; integer division drops a partial
                    // UUID.
                    elemCount = adStruct.ADData.Count / (byte)serviceUuidLength;
                    break;
                case CyEADType.SERVICE_SOLICITATION:
                    CyEPacketSolicitation solicitationType = GetSolicitationTypeByID(adStruct.ADType);
                    CyEUuidLength serviceSolicitationUuidLength = GetServiceSolicitationUuidLength(solicitationType);
                    elemCount = adStruct.ADData.Count / (byte)serviceSolicitationUuidLength;
                    break;
            }

            return elemCount;
        }

        /// <summary>
        /// Names each UUID by a matching profile service. When there are at least as many stored
        /// service IDs as UUIDs, a match must also have its ID in the list, which separates
        /// services with equal UUIDs. A matched service is removed from the list, so it names at
        /// most one UUID; a UUID with no match gets an empty string, keeping the result aligned
        /// with the input.
        /// </summary>
        private static List<string> GetServiceUuidDesc(List<string> uuidList, List<int> serviceIds, BelmeRixConfiguration bleConfig)
        {
            List<string> descList = new List<string>();
            List<CyProfileTreeItem> services = bleConfig.Profile.GetAllServices();

            bool useServiceIds = serviceIds.Count >= uuidList.Count;

            for (int i = 0; i < uuidList.Count; i++)
            {
                bool foundUuid = false;
                for (int j = 0; j < services.Count; j++)
                {
                    if (CyUtils.UuidEqual(uuidList[i], services[j].UUID))
                    {
                        if (!useServiceIds || serviceIds.Contains(services[j].ID))
                        {
                            descList.Add(services[j].ToString());
                            foundUuid = true;
                            services.RemoveAt(j);
                            break;
                        }
                    }
                }

                if (!foundUuid)
                {
                    descList.Add("");
                }
            }

            return descList;
        }

        /// <summary>
        /// Uses this editor's BLE configuration.
        /// </summary>
        private List<string> GetServiceUuidDesc(List<string> uuidList, List<int> serviceIds)
        {
            return GetServiceUuidDesc(uuidList, serviceIds, Parameters.BleConfiguration);
        }

        /// <summary>
        /// Describes a Service Data structure's UUID prefix. CyEUuidLength values are byte counts,
        /// so the byte length cast back gives the parse width; the result is the first description,
        /// or empty.
        /// </summary>
        public static string GetServiceUuidDesc(CyADStructure adStruct, List<int> serviceIds, BelmeRixConfiguration bleConfig)
        {
            string uuidDesc = string.Empty;

            int uuidLength = (int)GetUuidLengthByServiceDataID(adStruct.ADType);
            List<string> uuid = ParsePacketServiceUUIDs(adStruct.ADData.GetRange(0, uuidLength), (CyEUuidLength)uuidLength);

            List<string> list = GetServiceUuidDesc(uuid, serviceIds, bleConfig);
            if (list.Count > 0)
            {
                uuidDesc = list[0];
            }

            return uuidDesc;
        }

        /// <summary>
        /// Builds the single AD structure of a section that maps to one structure. Its AD type
        /// starts as the lowest ID for the type, and its data comes from cells or from the
        /// configuration. The structure can end up with no data, for instance with no device name,
        /// no company selected or a bad TK value, and UpdatePacketFromUI then leaves it out.
        /// </summary>
        private CyADStructure CreateADStruct(CyEADType adType)
        {
            CyADStructure adStruct = new CyADStructure();

            // Base ID; LOCAL_NAME adjusts it below and every other type keeps it.
            adStruct.ADType = GetFirstIDByADType(adType);

            switch (adType)
            {
                case CyEADType.LOCAL_NAME:
                    CyEPacketLocalName localName = CyUtils.GetCellValueEnum<CyEPacketLocalName>(m_localNameTypeCell);
                    // Adds the name variant's enum value to the base ID to pick the complete or
                    // shortened AD type.
                    adStruct.ADType += (byte)localName;
                    List<byte> locName = GetDeviceName();
                    if (localName == CyEPacketLocalName.SHORTENED)
                    {
                        // A name no longer than the chosen length is kept whole.
                        int shortenedLength = (int)m_shortNameCell.ValueAsDecimal;
                        if (shortenedLength < locName.Count) // 29 digit max
                        {
                            locName.RemoveRange(shortenedLength, locName.Count - shortenedLength);
                        }
                    }
                    adStruct.ADData.AddRange(locName);
                    break;
                case CyEADType.FLAGS:
                    // BR/EDR-not-supported is always set; a discoverable bit is added only for
                    // limited or general discovery.
                    byte flagsCommon = (byte)(CyEPacketFlag.BR_EDR_NOT_SUPPORTED);
                    CyEPacketFlag packetDiscoveryMode;
                    bool discoveryParamEnabled = GetDiscoveryMode(out packetDiscoveryMode);
                    if (discoveryParamEnabled)
                    {
                        flagsCommon |= (byte)(packetDiscoveryMode);
                    }
                    adStruct.ADData.Add(flagsCommon);
                    break;
                case CyEADType.TX_POWER_LEVEL:
                    sbyte power = GetTxPowerLevel();
                    // The signed dBm value is stored as its two's-complement byte, so -4 becomes
                    // 0xFC.
                    adStruct.ADData.Add((byte)power);
                    break;
                case CyEADType.SLAVE_CONN_INTERVAL:
                    ushort min = SLAVE_INTERVAL_UNDEFINED;
                    ushort max = SLAVE_INTERVAL_UNDEFINED;
                    // An unticked bound stays 0xFFFF; a ticked one takes the API value from the
                    // configuration.
                    if (m_slaveIntervalMinDefRow.Checked)
                    {
                        min = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.ConnectionIntervalApi.Minimum;
                    }
                    if (m_slaveIntervalMaxDefRow.Checked)
                    {
                        max = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.ConnectionIntervalApi.Maximum;
                    }
                    // Each bound is written as two bytes, minimum first.
                    adStruct.ADData.AddRange(CyUtils.ConvertIntToByteList(min, 2));
                    adStruct.ADData.AddRange(CyUtils.ConvertIntToByteList(max, 2));
                    break;
                case CyEADType.MANUFACTURER_DATA:
                    List<byte> byteList;
                    CyCustErr err = ParseAdCellValue(m_manufacturerDataValueCell, out byteList);
                    // Without a company selection nothing is added. Otherwise the company ID is
                    // padded with zero bytes to two bytes, and the data bytes follow only when
                    // they parse.
                    if (m_manufacturerDataIDCell.SelectedItem != null)
                    {
                        int companyId = CyUtils.GetCellValueEnum<int>(m_manufacturerDataIDCell);
                        // The same flag is passed here as when the byte view reads the ID back.
                        List<byte> bytes = CyHidReportItem.ConvertIntToByteList(companyId, true);
                        for (int i = bytes.Count; i < COMPANY_ID_BYTE_LENGTH; i++)
                        {
                            bytes.Add(0);
                        }
                        adStruct.ADData.AddRange(bytes);

                        if (err.IsOK)
                        {
                            adStruct.ADData.AddRange(byteList);
                        }
                    }
                    break;
                case CyEADType.SERVICE_MANAGER_TK_VALUE:
                    err = ParseAdCellValue(m_tkValueCell, out byteList);
                    // A key of any other length than 16 bytes, or an unparsable one, leaves the
                    // data empty.
                    if (err.IsOK && byteList.Count == TK_VALUE_BYTE_LENGTH)
                    {
                        adStruct.ADData.AddRange(byteList);
                    }
                    break;
                case CyEADType.APPEARANCE:
                    string appearanceStr;
                    List<byte> appearanceList = GetAppearance(out appearanceStr);
                    adStruct.ADData.AddRange(appearanceList);
                    break;
                case CyEADType.PUBLIC_TARGET_ADDRESS:
                case CyEADType.RANDOM_TARGET_ADDRESS:
                    List<CyTableViewTextCell> addressCells = (adType == CyEADType.PUBLIC_TARGET_ADDRESS) ?
                                                                m_publicTargetAddressCells : m_randomTargetAddressCells;
                    // Each valid address cell adds its bytes; empty and invalid cells add nothing,
                    // so later addresses move forward.
                    for (int i = 0; i < addressCells.Count; i++)
                    {
                        err = ParseAdCellValue(addressCells[i], out byteList);
                        if (err.IsOK)
                        {
                            adStruct.ADData.AddRange(byteList);
                        }
                    }
                    break;
                case CyEADType.ADVERTISING_INTERVAL:
                    // The API form of the advertising interval is written as two bytes.
                    int interval16Bit = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.AdvIntervalApi;
                    adStruct.ADData.AddRange(CyUtils.ConvertIntToByteList(interval16Bit, 2));
                    break;
                case CyEADType.BLUETOOTH_DEVICE_ADDRESS:
                    adStruct.ADData.Add(0); // 0x00: Public address
                    adStruct.ADData.AddRange(m_parameters.BleConfiguration.GapConfiguration.GetDeviceAddressByteListValue());
                    break;
                case CyEADType.ROLE:
                    CyEPacketLERole lERoleValue = GetRole();
                    // The role enum value is the single data byte.
                    adStruct.ADData.Add((byte)lERoleValue);
                    break;
                case CyEADType.URI:
                    // The URI text is encoded with the scheme map.
                    List<byte> uriBytes = CyUtils.ConvertUriToByteList(m_uriCell.Text, m_uriMapDict);
                    adStruct.ADData.AddRange(uriBytes);
                    break;
            }

            return adStruct;
        }

        /// <summary>
        /// Builds Service UUID or solicitation structures, one per UUID length that has selected
        /// UUIDs, or hands Service Data to CreateADStructListServiceData. Service UUIDs are drawn
        /// from server services and solicitations from client services.
        /// </summary>
        private List<CyADStructure> CreateADStructList(CyEADType adType)
        {
            if (adType == CyEADType.SERVICE_DATA)
            {
                return CreateADStructListServiceData();
            }

            List<CyADStructure> adStructList = new List<CyADStructure>();

            // Service UUIDs and solicitations with different uuid sizes have different ad types, so we create uuid lists for both the complete and not complete 
            // service lists by the length of the services and by the complete/not complete flags
            CyEGattRole serviceRole = (adType == CyEADType.SERVICE_UUID ? CyEGattRole.SERVER : CyEGattRole.CLIENT);
            Dictionary<CyEUuidLength, List<string>> selectedServices = GetSelectedServiceUuidDict(m_dgvParams.Rows[(int)adType].Rows, serviceRole);
            Dictionary<CyEUuidLength, List<string>> allServices = GetAllServiceUuidDict(serviceRole);

            foreach (KeyValuePair<CyEUuidLength, List<string>> pair in selectedServices)
            {
                // A length with nothing selected produces no structure.
                if (pair.Value.Count > 0)
                {
                    CyADStructure adStruct = new CyADStructure();
                    adStructList.Add(adStruct);

                    for (int i = 0; i < pair.Value.Count; i++)
                    {
                        // A UUID's byte count is half its hex string length; a four-character
                        // 16-bit UUID gives 2 bytes.
                        adStruct.ADData.AddRange(CyUtils.UUIDToHexByteList(pair.Value[i], pair.Value[i].Length / 2));
                    }

                    bool isComplete; // uuids separated for complete and not complete only in ad types
                    switch (adType) // set ad type accordingly to the uuid length and the complete services
                    {
                        case CyEADType.SERVICE_UUID:
                            // The list counts as complete when the selected and all-service counts
                            // for this length are equal; two 16-bit server services both ticked
                            // give 0x03, only one gives 0x02. Option-row UUIDs count toward the
                            // selected total.
                            isComplete = selectedServices[pair.Key].Count == allServices[pair.Key].Count;
                            switch (pair.Key)
                            {
                                case CyEUuidLength.BIT_16:
                                    adStruct.ADType = isComplete ? (byte)0x03 : (byte)0x02;
                                    break;
                                case CyEUuidLength.BIT_32:
                                    adStruct.ADType = isComplete ? (byte)0x05 : (byte)0x04;
                                    break;
                                case CyEUuidLength.BIT_128:
                                    adStruct.ADType = isComplete ? (byte)0x07 : (byte)0x06;
                                    break;
                            }
                            break;
                        case CyEADType.SERVICE_SOLICITATION:
                            // Solicitation IDs make no complete or incomplete distinction.
                            switch (pair.Key)
                            {
                                case CyEUuidLength.BIT_16:
                                    adStruct.ADType = (byte)0x14;
                                    break;
                                case CyEUuidLength.BIT_32:
                                    adStruct.ADType = (byte)0x1F;
                                    break;
                                case CyEUuidLength.BIT_128:
                                    adStruct.ADType = (byte)0x15;
                                    break;
                            }
                            break;
                    }
                }
            }

            if (adStructList.Count == 0)
            {
                adStructList.Add(new CyADStructure()); // nothing is selected, but we still need to show something
                adStructList[0].ADType = GetFirstIDByADType(adType);
            }

            return adStructList;
        }

        /// <summary>
        /// Creates one Service Data structure per ticked row of section 6, each holding the UUID
        /// followed by its data. Option rows take their UUID from the text cell and are skipped if
        /// it does not parse; service rows are skipped when the service is no longer a server
        /// service.
        /// </summary>
        private List<CyADStructure> CreateADStructListServiceData()
        {
            List<CyADStructure> adStructList = new List<CyADStructure>();

            // Row 6 is the Service Data section.
            for (int i = 0; i < m_dgvParams.Rows[6/*service data*/].Rows.Count; i++)
            {
                CyTableViewRow row = m_dgvParams.Rows[6/*service data*/].Rows[i];

                if (row.Checked)
                {
                    List<byte> uuidBytes;
                    CyEUuidLength uuidLength;
                    CyServiceExt service = null;
                    if (row.Tag == null) // option row
                    {
                        string uuid = ((CyTableViewTextCell)row.Cells[1]).Text;
                        if (!CyUtils.ParseUUID(ref uuid, out uuidLength))
                        {
                            continue;
                        }
                        uuidBytes = CyUtils.UUIDToHexByteList(uuid, (int)uuidLength);
                    }
                    else // service row
                    {
                        service = (CyServiceExt)row.Tag;

                        // A row whose service has left the server service list is skipped.
                        if (!Parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.SERVER).Contains(service))
                        {
                            continue;
                        }

                        uuidBytes = CyUtils.UUIDToHexByteList(service.UUID, (int)service.UUIDLength);
                        uuidLength = service.UUIDLength;
                    }

                    CyADStructure adStruct = new CyADStructure();
                    adStructList.Add(adStruct);

                    adStruct.ADData.AddRange(uuidBytes);

                    if (row.Rows.Count == 1) // Not WPT
                    {
                        CyTableViewTextCell cell = (CyTableViewTextCell)row.Rows[0].Cells[1];
                        List<byte> byteList;
                        // Unparsable data leaves the structure with only its UUID.
                        CyCustErr err = ParseAdCellValue(cell, out byteList);
                        if (err.IsOK)
                        {
                            adStruct.ADData.AddRange(byteList);
                        }
                    }
                    else if (service != null && service.StringID == "org.bluetooth.service.wireless_power_transfer") // WPT
                    {
                        // WPT data is four bytes: the two-byte service handle, the PRU byte and
                        // the advertising flags byte, the layout ParseWptServiceData expects.
                        List<byte> dataBytes = new List<byte>();
                        ushort handle = GetWptServiceHandle();
                        dataBytes.AddRange(CyUtils.ConvertIntToByteList(handle, 2));

                        // PRU byte: the TX power offset by 20 sits above bit 2 and the gain key in
                        // bits 0 to 2. For -4 dBm the offset is 16, shifted to 128; with gain key
                        // 5 (shown as 0) the byte is 0x85. The cast keeps only the low eight bits.
                        byte pwr = (byte)(GetTxPowerLevel() - (-20));
                        byte gain = (byte)CyUtils.GetCellValueEnum<int>(m_wpPruGainCell);
                        dataBytes.Add((byte)((pwr << 3) | gain));

                        byte flag = 0;
                        // Each option here is 0 or 1 except the impedance shift, which fills bits
                        // 5 and above.
                        flag |= (byte)((byte)CyUtils.GetCellValueEnum<CyEWptBit>(m_wpTimeSetSupportCell) << 2);
                        flag |= (byte)((byte)CyUtils.GetCellValueEnum<CyEWptBit>(m_wpOvpStatusCell) << 3);
                        flag |= (byte)((byte)CyUtils.GetCellValueEnum<CyEWptBit>(m_wpRebootCell) << 4);
                        flag |= (byte)((byte)CyUtils.GetCellValueEnum<CyEWptImpedanceShift>(m_wpImpedanceShiftCell) << 5);
                        dataBytes.Add(flag);

                        adStruct.ADData.AddRange(dataBytes);
                    }

                    // The AD type follows the UUID length: 0x16, 0x20 or 0x21.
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
                    }
                }
            }

            return adStructList;
        }

        /// <summary>
        /// Collects the UUIDs of ticked rows grouped by UUID length. All three lengths are
        /// pre-seeded, so later lookups never miss a key. Option-row text is kept only if it
        /// parses, and a service row counts only while its service still exists for the given role.
        /// </summary>
        private Dictionary<CyEUuidLength, List<string>> GetSelectedServiceUuidDict(CyTableViewRowCollection rows, CyEGattRole serviceRole)
        {
            Dictionary<CyEUuidLength, List<string>> selectedUuids = new Dictionary<CyEUuidLength, List<string>>();
            selectedUuids.Add(CyEUuidLength.BIT_16, new List<string>());
            selectedUuids.Add(CyEUuidLength.BIT_32, new List<string>());
            selectedUuids.Add(CyEUuidLength.BIT_128, new List<string>());

            for (int i = 0; i < rows.Count; i++)
            {
                CyTableViewRow row = rows[i];
                if (row.Checked)
                {
                    if (row.Tag == null) // option row
                    {
                        string uuid = ((CyTableViewTextCell)row.Cells[1]).Text;
                        CyEUuidLength uuidLength;
                        if (CyUtils.ParseUUID(ref uuid, out uuidLength))
                        {
                            selectedUuids[uuidLength].Add(uuid);
                        }
                    }
                    else // service row
                    {
                        CyServiceExt service = (CyServiceExt)row.Tag;
                        if (Parameters.BleConfiguration.Profile.GetAllServices(serviceRole).Contains(service))
                        {
                            selectedUuids[service.UUIDLength].Add(service.UUID);
                        }
                    }
                }
            }

            return selectedUuids;
        }

        /// <summary>
        /// Groups every service of the role by UUID length; CreateADStructList compares against it
        /// for the complete-list test.
        /// </summary>
        private Dictionary<CyEUuidLength, List<string>> GetAllServiceUuidDict(CyEGattRole serviceRole)
        {
            Dictionary<CyEUuidLength, List<string>> selectedUuids = new Dictionary<CyEUuidLength, List<string>>();
            selectedUuids.Add(CyEUuidLength.BIT_16, new List<string>());
            selectedUuids.Add(CyEUuidLength.BIT_32, new List<string>());
            selectedUuids.Add(CyEUuidLength.BIT_128, new List<string>());

            List<CyProfileTreeItem> services = m_parameters.BleConfiguration.Profile.GetAllServices(serviceRole);
            for (int i = 0; i < services.Count; i++)
            {
                selectedUuids[services[i].UUIDLength].Add(services[i].UUID);
            }

            return selectedUuids;
        }

        /// <summary>
        /// Maps a Service UUID AD type ID to its list variant; unknown IDs fall back to the
        /// incomplete 16-bit list.
        /// </summary>
        private CyEPacketService GetServiceUuidTypeByID(byte id)
        {
            CyEPacketService serviceUuidType = CyEPacketService.MORE_16_UUID;
            switch (id)
            {
                case 0x02:
                    serviceUuidType = CyEPacketService.MORE_16_UUID;
                    break;
                case 0x04:
                    serviceUuidType = CyEPacketService.MORE_32_UUID;
                    break;
                case 0x06:
                    serviceUuidType = CyEPacketService.MORE_128_UUID;
                    break;
                case 0x03:
                    serviceUuidType = CyEPacketService.COMPLETE_16_UUID;
                    break;
                case 0x05:
                    serviceUuidType = CyEPacketService.COMPLETE_32_UUID;
                    break;
                case 0x07:
                    serviceUuidType = CyEPacketService.COMPLETE_128_UUID;
                    break;
            }

            return serviceUuidType;
        }

        /// <summary>
        /// Maps a solicitation AD type ID to its width variant; unknown IDs fall back to 16-bit.
        /// </summary>
        private CyEPacketSolicitation GetSolicitationTypeByID(byte id)
        {
            CyEPacketSolicitation type = CyEPacketSolicitation.UUID_16_BIT;
            switch (id)
            {
                case 0x14:
                    type = CyEPacketSolicitation.UUID_16_BIT;
                    break;
                case 0x1F:
                    type = CyEPacketSolicitation.UUID_32_BIT;
                    break;
                case 0x15:
                    type = CyEPacketSolicitation.UUID_128_BIT;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Unknown IDs fall back to 16-bit.
        /// </summary>
        private static CyEUuidLength GetUuidLengthByServiceDataID(byte id)
        {
            CyEUuidLength type = CyEUuidLength.BIT_16;
            switch (id)
            {
                case 0x16:
                    type = CyEUuidLength.BIT_16;
                    break;
                case 0x20:
                    type = CyEUuidLength.BIT_32;
                    break;
                case 0x21:
                    type = CyEUuidLength.BIT_128;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Reads the GAP device name characteristic as bytes; without that characteristic the list
        /// is empty, and the Local Name item then has no data.
        /// </summary>
        private List<byte> GetDeviceName()
        {
            List<byte> name = new List<byte>();
            CyCharacteristicExt ch = CyProfileData.GetGapCharacteristic(Parameters.BleConfiguration.Profile, "org.bluetooth.characteristic.gap.device_name");
            if (ch != null)
            {
                name = ch.ConvertValueToByteList();
            }

            return name;
        }

        private sbyte GetTxPowerLevel()
        {
            // The GAP configuration's TX power, used for the TX power item, its labels and the WPT
            // PRU byte.
            return Parameters.BleConfiguration.GapConfiguration.TxPowerLevelAdvScan;
        }

        /// <summary>
        /// Returns the appearance characteristic's bytes and, through appearanceStr, the enum text
        /// of its first field's current value. Both are empty when the characteristic is absent,
        /// and the text stays empty when the value has no enum entry.
        /// </summary>
        private List<byte> GetAppearance(out string appearanceStr)
        {
            List<byte> appearance = new List<byte>();
            appearanceStr = "";
            CyCharacteristicExt ch = CyProfileData.GetGapCharacteristic(Parameters.BleConfiguration.Profile, "org.bluetooth.characteristic.gap.appearance");
            if (ch != null)
            {
                appearance = ch.ConvertValueToByteList();
                if (ch.FieldList.Count > 0)
                {
                    CyFieldExt field = ch.FieldList[0];
                    if (field.EnumDictionary.ContainsKey(field.EnumValue))
                    {
                        appearanceStr = field.EnumDictionary[field.EnumValue];
                    }

                }
            }

            return appearance;
        }

        /// <summary>
        /// Returns true only for limited or general discovery; the out flag is LIMITED for limited
        /// and GENERAL for every other mode, even when the result is false.
        /// </summary>
        private bool GetDiscoveryMode(out CyEPacketFlag packetDiscoveryMode)
        {
            CyEDiscoveryMode disvcoveryMode = Parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.AdvDiscoveryMode;
            bool discoveryParamEnabled = (disvcoveryMode == CyEDiscoveryMode.LIMITED ||
                                        disvcoveryMode == CyEDiscoveryMode.GENERAL);
            packetDiscoveryMode = (disvcoveryMode == CyEDiscoveryMode.LIMITED) ? CyEPacketFlag.LIMITED_DISCOVERABLE_MODE : CyEPacketFlag.GENERAL_DISCOVERABLE_MODE;

            return discoveryParamEnabled;
        }

        /// <summary>
        /// Broadcaster maps to peripheral and observer to central; any unlisted role keeps
        /// PERIPHERAL.
        /// </summary>
        private CyEPacketLERole GetRole()
        {
            CyEPacketLERole lERoleValue = CyEPacketLERole.PERIPHERAL;
            switch (Parameters.BleConfiguration.Profile.GapRole)
            {
                case CyEGapRole.BROADCASTER:
                case CyEGapRole.PERIPHERAL:
                    lERoleValue = CyEPacketLERole.PERIPHERAL;
                    break;
                case CyEGapRole.OBSERVER:
                case CyEGapRole.CENTRAL:
                    lERoleValue = CyEPacketLERole.CENTRAL;
                    break;
                case CyEGapRole.PERIPHERAL_AND_CENTRAL:
                    lERoleValue = CyEPacketLERole.PERIPHERAL_CENTRAL;
                    break;
            }

            return lERoleValue;
        }

        /// <summary>
        /// Complete and incomplete variants of the same width give the same length.
        /// </summary>
        private CyEUuidLength GetServiceUuidLength(CyEPacketService serviceUuid)
        {
            CyEUuidLength uuidLength = CyEUuidLength.BIT_16;

            switch (serviceUuid)
            {
                case CyEPacketService.MORE_16_UUID:
                case CyEPacketService.COMPLETE_16_UUID:
                    uuidLength = CyEUuidLength.BIT_16;
                    break;
                case CyEPacketService.MORE_32_UUID:
                case CyEPacketService.COMPLETE_32_UUID:
                    uuidLength = CyEUuidLength.BIT_32;
                    break;
                case CyEPacketService.MORE_128_UUID:
                case CyEPacketService.COMPLETE_128_UUID:
                    uuidLength = CyEUuidLength.BIT_128;
                    break;
            }

            return uuidLength;
        }

        private CyEUuidLength GetServiceSolicitationUuidLength(CyEPacketSolicitation serviceUuid)
        {
            CyEUuidLength uuidLength = CyEUuidLength.BIT_16;

            switch (serviceUuid)
            {
                case CyEPacketSolicitation.UUID_16_BIT:
                    uuidLength = CyEUuidLength.BIT_16;
                    break;
                case CyEPacketSolicitation.UUID_32_BIT:
                    uuidLength = CyEUuidLength.BIT_32;
                    break;
                case CyEPacketSolicitation.UUID_128_BIT:
                    uuidLength = CyEUuidLength.BIT_128;
                    break;
            }

            return uuidLength;
        }

        /// <summary>
        /// Ticks the rows matching the parsed UUIDs; service IDs are used only when there is one
        /// per UUID. A matched UUID is removed from the caller's list, so duplicate UUIDs tick
        /// different rows. The first option row met while UUIDs remain takes the first remaining
        /// UUID and ends the scan. When the list is already empty the inner loop does not run, so a
        /// null item is never read.
        /// </summary>
        private static void CheckServicesRows(CyTableViewRowCollection rows, List<string> uuids, List<int> serviceIds)
        {
            bool useServiceIds = serviceIds.Count == uuids.Count;

            // Check the service rows
            for (int i = 0; i < rows.Count; i++)
            {
                // A row whose tag is not a profile item is an option row with a free UUID cell.
                CyProfileTreeItem item = rows[i].Tag as CyProfileTreeItem;
                if (item == null && uuids.Count > 0) // option row
                {
                    rows[i].Checked = true;
                    ((CyTableViewTextCell)rows[i].Cells[1]).Text = uuids[0];
                    break;
                }

                for (int j = 0; j < uuids.Count; j++)
                {
                    if (CyUtils.UuidEqual(uuids[j], item.UUID))
                    {
                        if (!useServiceIds || serviceIds.Contains(item.ID))
                        {
                            rows[i].Checked = true;
                            uuids.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ticks the row for one Service Data UUID and returns its index, or -1. An option row met
        /// first takes the UUID. With stored IDs, a service must be in the list and not yet ticked,
        /// so repeated UUIDs go to successive rows; with no IDs the first UUID match wins.
        /// </summary>
        private static int CheckServiceRow(CyTableViewRowCollection rows, string uuid, List<int> serviceIds)
        {
            int selectedRowIndex = -1;
            for (int i = 0; i < rows.Count; i++)
            {
                CyProfileTreeItem item = rows[i].Tag as CyProfileTreeItem;
                if (item == null) // option row
                {
                    rows[i].Checked = true;
                    ((CyTableViewTextCell)rows[i].Cells[1]).Text = uuid;
                    selectedRowIndex = i;
                    break;
                }
                else
                {
                    if (CyUtils.UuidEqual(uuid, item.UUID))
                    {
                        if (serviceIds.Count == 0 || (serviceIds.Contains(item.ID) && !rows[i].Checked))
                        {
                            rows[i].Checked = true;
                            selectedRowIndex = i;
                            break;
                        }
                    }
                }
            }

            return selectedRowIndex;
        }
        #endregion Parsing

        #region GUI
        /// <summary>
        /// Adds the row under the parent once and expands the parent, or detaches the row.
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
        /// Returns an empty string instead of throwing once the queue is empty.
        /// </summary>
        private string GetNextElem(Queue<string> descQueue)
        {
            string nextElem = string.Empty;
            if (descQueue.Count > 0)
            {
                nextElem = descQueue.Dequeue();
            }

            return nextElem;
        }

        /// <summary>
        /// Sets MsgEmptyAdType on every ticked section with no packet item of its type and clears
        /// it on the rest; a ticked TK section with a 15-byte key shows the message because
        /// CreateADStruct produced no data for it.
        /// </summary>
        private void ValidateAdTypePacketEntry()
        {
            for (int i = 0; i < m_dgvParams.Rows.Count; i++)
            {
                CyTableViewRow ch = m_dgvParams.Rows[i];
                if (ch.Checked)
                {
                    // The header index is the AD type.
                    CyEADType adType = (CyEADType)ch.Index;
                    bool adEntryFound = false;
                    for (int j = 0; j < Packet.Items.Count; j++)
                    {
                        CyEADType adTypePacket = CyProfileData.GetADTypeByID(Packet.Items[j].ADType);
                        
                        if (adType == adTypePacket)
                        {
                            adEntryFound = true;
                            break;
                        }
                    }

                    string errMsg = adEntryFound ? string.Empty : ResourceGen.MsgEmptyAdType;
                    ch.Cells[0].ErrorText = errMsg;
                }
                else
                {
                    ch.Cells[0].ErrorText = string.Empty;
                }
            }
        }

        /// <summary>
        /// Both labels end with a colon.
        /// </summary>
        private void SetTitle()
        {
            m_lblPackeTitle.Text = Title + ":";
            m_lblParamsTitle.Text = (m_packetType == CyEAdvertisementPacketType.ADVERTISEMENT ? ResourceGen.AdvertisementParamTitle :
                                                            ResourceGen.ScanResponseParamTitle) + ":";
        }

        /// <summary>
        /// Shows the configured advertising interval in milliseconds with its unit.
        /// </summary>
        private string GetFormattedAdvertisingInterval()
        {
            double no = m_parameters.BleConfiguration.GapConfiguration.AdvertisementConfig.AdvInterval;
            return no + " " + ResourceGen.UnitTimems;
        }
        #endregion GUI

        #region Parsing
        /// <summary>
        /// Splits the data into UUIDs of the given byte width only when the count is an exact
        /// multiple: 6 bytes at 16-bit give 3 UUIDs, 5 bytes give none.
        /// </summary>
        private static List<string> ParsePacketServiceUUIDs(List<byte> adData, CyEUuidLength uuidLength)
        {
            List<string> uuidList = new List<string>();

            if (adData.Count % (byte)uuidLength == 0)
            {
                for (int i = 0; i < adData.Count; i += (byte)uuidLength)
                {
                    List<byte> tmp = adData.GetRange(i, (byte)uuidLength);
                    uuidList.Add(CyUtils.HexByteListToUUID(tmp));
                }
            }

            return uuidList;
        }

        /// <summary>
        /// Empty data gives an empty string; otherwise all bytes become hex text.
        /// </summary>
        private static string ParsePacketTKValue(List<byte> adData)
        {
            string tkValue = "";
            if (adData.Count > 0)
            {
                tkValue = CyUtils.ConvertByteListToDirectHexStr(adData);
            }

            return tkValue;
        }

        /// <summary>
        /// Decodes URI bytes with the scheme map; empty data gives an empty string.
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
        /// Reads two two-byte bounds from the first four bytes. A bound equal to 0xFFFF, or data
        /// shorter than four bytes, is reported as undefined with value 0.
        /// </summary>
        private static void ParsePacketSlaveInterval(List<byte> adData, out bool minUndefined, out ushort min, out bool maxUndefined, out ushort max)
        {
            minUndefined = true;
            maxUndefined = true;
            min = 0;
            max = 0;
            if (adData.Count >= 4)
            {
                // Each bound is converted through a hex string of its two bytes, so the byte order
                // follows ConvertByteListToHexStr.
                ushort tmpMin = Convert.ToUInt16(CyUtils.ConvertByteListToHexStr(adData.GetRange(0, 2)), 16);
                ushort tmpMax = Convert.ToUInt16(CyUtils.ConvertByteListToHexStr(adData.GetRange(2, 2)), 16);

                if (tmpMin != SLAVE_INTERVAL_UNDEFINED)
                {
                    minUndefined = false;
                    min = tmpMin;
                }
                if (tmpMax != SLAVE_INTERVAL_UNDEFINED)
                {
                    maxUndefined = false;
                    max = tmpMax;
                }
            }
        }

        /// <summary>
        /// Returns one formatted address per full six-byte chunk; trailing bytes are ignored.
        /// </summary>
        private static List<string> ParsePacketTargetDeviceAddress(List<byte> adData)
        {
            List<string> addresses = new List<string>();

            if (adData.Count > 0)
            {
                for (int i = 0; i < adData.Count / 6; i++)
                {
                    // Six bytes are turned into hex and formatted as a device address.
                    string hexStr = CyUtils.HexByteListToUUID(adData.GetRange(i * 6, 6));
                    addresses.Add(CyGapConfiguration.GetFullDeviceAddress(hexStr));
                }
            }

            return addresses;
        }

        /// <summary>
        /// Restores the WPT cells from four data bytes: the handle text, the gain from bits 0 to 2
        /// of the PRU byte, and the flags byte split at the positions used when building it. Any
        /// other length leaves the cells unchanged. The power bits are not read back, because that
        /// cell follows the TX power configuration.
        /// </summary>
        private void ParseWptServiceData(List<byte> data)
        {
            const int WPT_PRU_GAIN_MASK = 0x07;

            if (data.Count != 4)
                return;

            // The handle is shown as 0x followed by its two bytes in hex.
            string serviceHandle = CyUtils.ConvertByteListToHexStr(data.GetRange(0, 2));
            m_wpServiceHandleRow.Cells[1].Value = "0x" + serviceHandle;

            // WPT Pru RSSI
            int pru = data[2];
            // Mask 0x07 keeps bits 0 to 2, the gain key; 0x85 gives 5.
            int gain = pru & WPT_PRU_GAIN_MASK;
            CyUtils.SetCellValueEnum<int>(m_wpPruGainCell, gain);

            // WPT adv flags
            int adFlags = data[3];
            // Flags 0x3C give shift 1, reboot 1, OVP status 1 and time offset 1.
            int shift = adFlags >> 5;
            int reboot = adFlags >> 4 & 0x01;
            int ovpStatus = adFlags >> 3 & 0x01;
            int timeOffset = adFlags >> 2 & 0x01;
            CyUtils.SetCellValueEnum<CyEWptImpedanceShift>(m_wpImpedanceShiftCell, (CyEWptImpedanceShift)shift);
            CyUtils.SetCellValueEnum<CyEWptBit>(m_wpRebootCell, (CyEWptBit)reboot);
            CyUtils.SetCellValueEnum<CyEWptBit>(m_wpOvpStatusCell, (CyEWptBit)ovpStatus);
            CyUtils.SetCellValueEnum<CyEWptBit>(m_wpTimeSetSupportCell, (CyEWptBit)timeOffset);
        }

        /// <summary>
        /// Finds the first wireless power transfer server service and returns its GATT handle after
        /// regenerating handles for the whole profile; returns 0 when there is none.
        /// </summary>
        private ushort GetWptServiceHandle()
        {
            ushort handle = 0x0000;

            List<CyProfileTreeItem> services = Parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.SERVER);
            for (int i = 0; i < services.Count; i++)
            {
                if (services[i].StringID == "org.bluetooth.service.wireless_power_transfer")
                {
                    // Handles are regenerated before reading, so the value reflects the current
                    // profile.
                    CyApiUtils.GenerateHandles(m_parameters.BleConfiguration.Profile);
                    handle = services[i].GattInfo.Handle;
                    break;
                }
            }

            return handle;
        }
        #endregion Parsing

        #region Service ids
        /// <summary>
        /// Saves the IDs of the services ticked in sections 4, 5 and 6 into the packet, so a later
        /// reload can tell apart services that share a UUID.
        /// </summary>
        private void StoreServiceIds()
        {
            // 4: Service UUIDs, 5: Solicitation, 6: Service Data
            Packet.IncludedServicesServiceUuid = StoreServiceIds(4);
            Packet.IncludedServicesServiceSolicitation = StoreServiceIds(5);
            Packet.IncludedServicesServiceData = StoreServiceIds(6);
        }

        /// <summary>
        /// Returns an empty list when the section is unticked; option rows have no ID and are
        /// skipped.
        /// </summary>
        private List<int> StoreServiceIds(int rowIndex)
        {
            List<int> serviceIds = new List<int>();
            if (m_dgvParams.Rows[rowIndex].Checked)
            {
                for (int i = 0; i < m_dgvParams.Rows[rowIndex].Rows.Count; i++) // get services Ids.Order must be be kept
                {
                    CyTableViewRow row = m_dgvParams.Rows[rowIndex].Rows[i];
                    if (row.Checked && row.Tag is CyServiceExt)
                    {
                        serviceIds.Add(((CyServiceExt)row.Tag).ID);
                    }
                }
            }

            return serviceIds;
        }
        #endregion

        #region Validation
        /// <summary>
        /// Only the error matters here; the parsed bytes are discarded.
        /// </summary>
        private CyCustErr ValidateAdCellValue(CyTableViewCell cell)
        {
            List<byte> byteList;
            return ParseAdCellValue(cell, out byteList);//returns where the error happened
        }

        /// <summary>
        /// Turns an editable text cell into bytes. Read-only or non-text cells and empty text
        /// succeed with no bytes. Address cells accept up to 12 hex digits once dashes are removed.
        /// UUID cells directly under the service sections are only checked for format and yield no
        /// bytes. The URI cell is skipped, and other cells take hex text or a string array. The TK
        /// cell must produce exactly 16 bytes.
        /// </summary>
        private CyCustErr ParseAdCellValue(CyTableViewCell cell, out List<byte> convertedByteList)
        {
            CyCustErr err = CyCustErr.OK;
            convertedByteList = new List<byte>();
            if (cell is CyTableViewTextCell && !cell.Readonly)
            {
                CyTableViewTextCell cellText = cell as CyTableViewTextCell;
                string value = cellText.Text;
                if (string.IsNullOrEmpty(value))
                {
                    return CyCustErr.OK;
                }

                // Address cells are recognised by membership in the two address lists.
                if (m_publicTargetAddressCells.Contains(cellText) || m_randomTargetAddressCells.Contains(cellText)) // Device address
                {
                    string hexStr = value.Replace("-", "");
                    // 00-A0-50-12-34-56 has 12 hex digits once the dashes are removed and is
                    // accepted.
                    if (CyUtils.ContainsOnlyHexChars(hexStr) && hexStr.Length <= 12)
                    {
                        convertedByteList = CyGapConfiguration.GetDeviceAddressByteListValue(value);
                    }
                    else
                    {
                        err = new CyCustErr(ResourceGen.ErrorDeviceAddressValueFormat);
                    }
                }
                else if (cellText.OwningRow.ParentRow != null && 
                    (cellText.OwningRow.ParentRow.Index == (int)CyEADType.SERVICE_UUID || 
                    cellText.OwningRow.ParentRow.Index == (int)CyEADType.SERVICE_SOLICITATION || 
                    cellText.OwningRow.ParentRow.Index == (int)CyEADType.SERVICE_DATA)) // 16/32/128/ UUID
                {
                    CyEUuidLength uuidLength;
                    if (!CyUtils.ParseUUID(ref value, out uuidLength))
                    {
                        err = new CyCustErr(ResourceGen.ErrorWrongValueFormat);
                    }
                }
                else if (cellText != m_uriCell) // Byte list or Uri parsed later
                {
                    // Hex text is tried first; a value that is not hex but is a valid string array
                    // is converted as one-byte elements.
                    if (CyUtils.IsHexStr(value) || CyUtils.ContainsOnlyHexChars(value))
                    {
                        convertedByteList = CyUtils.ConvertHexStrToByteList(cellText.Text);
                    }
                    else if (CyUtils.ValidateStringArray(value) == CyCustErr.OK)
                    {
                        err = CyUtils.ConvertStringArrayToByteList(value, 1, out convertedByteList);
                    }
                    else
                    {
                        err = new CyCustErr(ResourceGen.ErrorWrongValueFormat);
                    }
                }

                // TK Value has 16 byes
                if (cell == m_tkValueCell && err.IsOK && convertedByteList.Count != TK_VALUE_BYTE_LENGTH)
                {
                    err = new CyCustErr(ResourceGen.ErrorTkValueLength);
                }
            }

            return err;
        }
        #endregion

        #region Dgv param events
        /// <summary>
        /// Resets the editable inputs to their startup defaults and leaves the read-only
        /// configuration rows alone; for the WPT service row the combos return to the values set in
        /// InitAdvParamTable.
        /// </summary>
        private void ClearDgvParamCellsData()
        {
            // Local Name
            CyUtils.SetCellValueEnum<CyEPacketLocalName>(m_localNameTypeCell, CyEPacketLocalName.COMPLETE);
            // Matches the minimum set by InitNumeric.
            m_shortNameCell.ValueAsDecimal = 1;

            // Slave Conn.Interval
            m_slaveIntervalMinDefRow.Checked = false;
            m_slaveIntervalMaxDefRow.Checked = false;

            // Svc. UUIDs
            CyTableViewRow serviceUuidRow = m_dgvParams.Rows[4];
            for (int i = 0; i < serviceUuidRow.Rows.Count; i++)
            {
                serviceUuidRow.Rows[i].Checked = false;
                if (serviceUuidRow.Rows[i].Tag == null)
                {
                    serviceUuidRow.Rows[i].Cells[1].Value = null;
                }
            }

            // Solicitaions UUIDs
            CyTableViewRow svcSolicitationRow = m_dgvParams.Rows[5];
            for (int i = 0; i < svcSolicitationRow.Rows.Count; i++)
            {
                svcSolicitationRow.Rows[i].Checked = false;
                if (svcSolicitationRow.Rows[i].Tag == null)
                {
                    svcSolicitationRow.Rows[i].Cells[1].Value = null;
                }
            }

            // Svc. Data
            CyTableViewRow svcDataRow = m_dgvParams.Rows[6];
            for (int i = 0; i < svcDataRow.Rows.Count; i++)
            {
                svcDataRow.Rows[i].Checked = false;
                if (svcDataRow.Rows[i].Tag == null)
                {
                    svcDataRow.Rows[i].Cells[1].Value = null;
                }

                if (svcDataRow.Rows[i].Rows.Count == 1) // No WPT
                {
                    svcDataRow.Rows[i].Rows[0].Cells[1].Value = null;
                }
                else // WPT
                {
                    CyUtils.SetCellValueEnum<int>(m_wpPruGainCell, 7);
                    CyUtils.SetCellValueEnum<CyEWptImpedanceShift>(m_wpImpedanceShiftCell, CyEWptImpedanceShift.CAN_NEVER_CREATE);
                    CyUtils.SetCellValueEnum<CyEWptBit>(m_wpRebootCell, CyEWptBit.BIT_0);
                    CyUtils.SetCellValueEnum<CyEWptBit>(m_wpOvpStatusCell, CyEWptBit.BIT_0);
                    CyUtils.SetCellValueEnum<CyEWptBit>(m_wpTimeSetSupportCell, CyEWptBit.BIT_0);
                }
            }

            // TK Value
            m_tkValueCell.Value = null;

            // Public Target Address
            CyTableViewRow publicTargetAddRow = m_dgvParams.Rows[9];
            for (int i = 0; i < publicTargetAddRow.Rows.Count; i++)
            {
                publicTargetAddRow.Rows[i].Cells[1].Value = null;
            }

            // Random Target Address
            CyTableViewRow randomTargetAddRow = m_dgvParams.Rows[10];
            for (int i = 0; i < randomTargetAddRow.Rows.Count; i++)
            {
                randomTargetAddRow.Rows[i].Cells[1].Value = null;
            }

            // Manufacturer Data
            m_manufacturerDataIDCell.Value = null;
            // Clearing both cells leaves no company selected, so the next rebuild produces no
            // Manufacturer Data bytes.
            m_manufacturerDataValueCell.Value = null;
        }

        /// <summary>
        /// Shows or hides the shortened length row when the name type changes, shows any parse
        /// error on the edited row and rebuilds the packet.
        /// </summary>
        private void m_dgvParams_CellValueChanged(object sender, CyTableViewCellEventArgs e)
        {
            if (e.Cell == m_localNameTypeCell)
            {
                CyEPacketLocalName localName = CyUtils.GetCellValueEnum<CyEPacketLocalName>(m_localNameTypeCell);
                // The shortened length row is in the tree only for SHORTENED names.
                ChangeRowVisibility(m_shortNameRow, m_localNameTypeRow, localName == CyEPacketLocalName.SHORTENED);
            }

            CyCustErr err = ValidateAdCellValue(e.Cell);
            // The error appears on the edited row's first cell, and an OK result clears it.
            e.Cell.OwningRow.Cells[0].ErrorText = (err.IsOK) ? string.Empty : err.Message;
            UpdatePacketFromUI();
        }

        /// <summary>
        /// Expansion follows the tick. Ticking a child also ticks its parent section, but unticking
        /// never unticks the parent. The slave interval definition rows attach or detach their
        /// value rows, and the packet is rebuilt.
        /// </summary>
        private void m_dgvParams_RowCheckedChanged(object sender, CyTableViewRowEventArgs e)
        {
            e.Row.Expanded = e.Row.Checked;

            // services: set check state of parents
            if (e.Row.ParentRow != null && e.Row.ParentRow.ShowCheckBox && !e.Row.ParentRow.Checked && e.Row.Checked)
            {
                // Ticking a service or value row pulls in its section, so the choice reaches the
                // packet.
                e.Row.ParentRow.Checked = true;
            }
            if (e.Row == m_slaveIntervalMinDefRow)
            {
                ChangeRowVisibility(m_slaveIntervalMinValueRow, m_slaveIntervalMinDefRow, e.Row.Checked);
            }
            else if (e.Row == m_slaveIntervalMaxDefRow)
            {
                ChangeRowVisibility(m_slaveIntervalMaxValueRow, m_slaveIntervalMaxDefRow, e.Row.Checked);
            }
            
            UpdatePacketFromUI();
        }

        /// <summary>
        /// Detaches the table handlers before disposing the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removal with a new delegate works because delegates for the same method and
                // target compare equal.
                m_dgvParams.CellValueChanged -= new EventHandler<CyTableViewCellEventArgs>(m_dgvParams_CellValueChanged);
                m_dgvParams.RowCheckedChanged -= new EventHandler<CyTableViewRowEventArgs>(m_dgvParams_RowCheckedChanged);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dgv param events

        #region COMPONENTHOPPER
        /// <summary>
        /// Designer layout: a parameter panel and a packet panel separated by a splitter, each with
        /// a title label; sizes and docking come from the resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyAdvPacketEditor));
            this.m_pnlDgv = new System.Windows.Forms.Panel();
            this.m_dgvPacket = new BLE_v3_10.Controls.BelmeRixAdvertisementPacketView();
            this.m_pnlPacketHeader = new System.Windows.Forms.Panel();
            this.m_lblPackeTitle = new System.Windows.Forms.Label();
            this.m_pnlParamsHeader = new System.Windows.Forms.Panel();
            this.m_lblParamsTitle = new System.Windows.Forms.Label();
            this.m_pnlParams = new System.Windows.Forms.Panel();
            this.m_paramsView = new BLE_v3_10.Controls.CyAdvParamView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.m_pnlDgv.SuspendLayout();
            this.m_pnlPacketHeader.SuspendLayout();
            this.m_pnlParamsHeader.SuspendLayout();
            this.m_pnlParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlDgv
            // 
            resources.ApplyResources(this.m_pnlDgv, "m_pnlDgv");
            this.m_pnlDgv.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pnlDgv.Controls.Add(this.m_dgvPacket);
            this.m_pnlDgv.Controls.Add(this.m_pnlPacketHeader);
            this.m_pnlDgv.Name = "m_pnlDgv";
            // 
            // m_dgvPacket
            // 
            resources.ApplyResources(this.m_dgvPacket, "m_dgvPacket");
            this.m_dgvPacket.Name = "m_dgvPacket";
            this.m_dgvPacket.TabStop = false;
            // 
            // m_pnlPacketHeader
            // 
            this.m_pnlPacketHeader.Controls.Add(this.m_lblPackeTitle);
            resources.ApplyResources(this.m_pnlPacketHeader, "m_pnlPacketHeader");
            this.m_pnlPacketHeader.Name = "m_pnlPacketHeader";
            // 
            // m_lblPackeTitle
            // 
            resources.ApplyResources(this.m_lblPackeTitle, "m_lblPackeTitle");
            this.m_lblPackeTitle.Name = "m_lblPackeTitle";
            // 
            // m_pnlParamsHeader
            // 
            this.m_pnlParamsHeader.Controls.Add(this.m_lblParamsTitle);
            resources.ApplyResources(this.m_pnlParamsHeader, "m_pnlParamsHeader");
            this.m_pnlParamsHeader.Name = "m_pnlParamsHeader";
            // 
            // m_lblParamsTitle
            // 
            resources.ApplyResources(this.m_lblParamsTitle, "m_lblParamsTitle");
            this.m_lblParamsTitle.Name = "m_lblParamsTitle";
            // 
            // m_pnlParams
            // 
            this.m_pnlParams.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pnlParams.Controls.Add(this.m_paramsView);
            this.m_pnlParams.Controls.Add(this.m_pnlParamsHeader);
            resources.ApplyResources(this.m_pnlParams, "m_pnlParams");
            this.m_pnlParams.Name = "m_pnlParams";
            // 
            // m_paramsView
            // 
            resources.ApplyResources(this.m_paramsView, "m_paramsView");
            this.m_paramsView.Name = "m_paramsView";
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // CyAdvPacketEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.m_pnlDgv);
            this.Controls.Add(this.m_pnlParams);
            this.Name = "CyAdvPacketEditor";
            this.m_pnlDgv.ResumeLayout(false);
            this.m_pnlPacketHeader.ResumeLayout(false);
            this.m_pnlPacketHeader.PerformLayout();
            this.m_pnlParamsHeader.ResumeLayout(false);
            this.m_pnlParamsHeader.PerformLayout();
            this.m_pnlParams.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Panel m_pnlDgv;
        /// <summary>
        /// Byte view filled by UpdatePacketTable.
        /// </summary>
        private BelmeRixAdvertisementPacketView m_dgvPacket;
        /// <summary>
        /// Carries the packet-too-long error set by UpdatePacketTable.
        /// </summary>
        private Label m_lblPackeTitle;
        /// <summary>
        /// Hosts the TableView used as m_dgvParams.
        /// </summary>
        private CyAdvParamView m_paramsView;
        private Panel m_pnlPacketHeader;
        private Panel m_pnlParamsHeader;
        private Label m_lblParamsTitle;
        private Panel m_pnlParams;
        private Splitter splitter1;
    }
}
