/*
 * Edits one Bluetooth LE advertisement or scan-response packet of a peripheral configuration
 * through two linked tree tables. The parameter table has one checkable header row per AD type,
 * and a read-only packet table shows every byte with its offset. Edits in the parameter table
 * raise events that reach UpdatePacketFromUI, which rebuilds the packet's AD structures from the
 * checked rows, saves the GAP configuration and redraws the byte view. UpdateUI goes the other
 * way: it loads the stored structures back into the parameter table, and the m_paramTableUpdate
 * flag stops rebuilds while cells are filled by code. Name, TX power, appearance, intervals, role
 * and indoor positioning come from the shared BLE configuration, while service data, manufacturer
 * data, target addresses and URIs come from cells. ChangeConfig swaps in the peripheral
 * configuration held in Tag, or a fresh peripheral one, before refreshing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BLE_PDL_v2_10.API_Generation;
using BLE_PDL_v2_10.Profiles;
using NorleNo.Extensions.Common;
using NorleNo.Toolkit;
using NorleNo.Toolkit.TableView_v1;

namespace BLE_PDL_v2_10.Controls
{
    public class CyAdvPacketEditor : CyGapEditorBase
    {
        #region Constants

        /// <summary>
        /// Exact byte count a temporary key value must parse to; CreateADStruct leaves the TK
        /// structure empty for any other length, and ParseAdCellValue reports a length error for
        /// the cell.
        /// </summary>
        private const byte TK_VALUE_BYTE_LENGTH = 16;
        /// <summary>
        /// Raw two-byte interval value that ParsePacketSlaveInterval treats as no value, so the
        /// packet view shows the undefined text instead of a millisecond figure.
        /// </summary>
        private const ushort SLAVE_INTERVAL_UNDEFINED = 0xFFFF;
        /// <summary>
        /// Company identifiers take the first two bytes of manufacturer data; rendering,
        /// describing, parsing and building all split the data at this offset.
        /// </summary>
        private const int COMPANY_ID_BYTE_LENGTH = 2;
        /// <summary>
        /// Serves three roles: key of the other-company combo entry that LoadCompanyIdentifiers
        /// puts first, upper bound and start value of the custom numeric cell, and the selection
        /// that makes CreateADStruct read the numeric cell instead of the combo.
        /// </summary>
        private const int COMPANY_ID_CUSTOM = 0xFFFF;
        /// <summary>
        /// Tag text of service sub-rows holding a typed-in UUID instead of a profile service; rows
        /// are matched through Tag.ToString(), so any tag object whose string equals this text is
        /// handled as such a row.
        /// </summary>
        public const string TAG_EXTRA_SERVICE_UUID = "EXTRA_SERVICE_UUID";

        #endregion

        #region Fields

        /// <summary>
        /// True while code fills cells itself; UpdatePacketFromUI returns early while it is set, so
        /// events raised by those writes do not rebuild the packet from a half-filled table. Each
        /// user saves the old value and restores it afterwards, which lets guarded sections nest.
        /// </summary>
        private bool m_paramTableUpdate;
        /// <summary>
        /// Fixed at construction; ADVERTISEMENT selects the advertisement packet and every other
        /// value selects the scan-response packet, in Packet, Title and ResetDefaults alike.
        /// </summary>
        private readonly CyEAdvertisementPacketType m_packetType;
        /// <summary>
        /// Enum-to-text maps built from semicolon-separated resource lists; they feed combo cells
        /// and are also indexed directly (flags and role), so those lookups need every enum value
        /// present in the resource.
        /// </summary>
        private Dictionary<CyEPacketLocalName, string> m_cbLocalNameDict;
        private Dictionary<CyEPacketFlag, string> m_cbFlagsDict;
        /// <summary>
        /// Company ID to name, replaced by LoadCompanyIdentifiers; GetADDataDescription also uses
        /// it to name the company in the packet view.
        /// </summary>
        private Dictionary<int, string> m_companyIdDict = new Dictionary<int, string>();
        /// <summary>
        /// URI scheme codes from the uri_map XML, used to encode the URI cell into bytes and to
        /// decode packet bytes back into text.
        /// </summary>
        private Dictionary<int, string> m_uriMapDict = new Dictionary<int, string>();
        private Dictionary<CyEPacketLERole, string> m_roleDict;

        /// <summary>
        /// The parameter tree. Its top-level rows are indexed by CyEADType values throughout, so
        /// row order must match enum order, as set up in InitAdvParamTable.
        /// </summary>
        private readonly CyTableView<CyTableViewCellSelector> m_dgvParams;
        /// <summary>
        /// Kept so UpdateParamTableADType can remove this row when the device is not discoverable
        /// and insert it again at position 0 later.
        /// </summary>
        private CyTableViewRow m_flagDiscoverableModeRow;
        private CyTableViewComboBoxCell m_localNameTypeCell;
        private CyTableViewNumericUpDownCell m_shortNameCell;
        private CyTableViewRow m_localNameTypeRow;
        /// <summary>
        /// Two detached rows: this short-length row and m_manufacturerCustomRow are created once
        /// but only attached under their parents by ChangeRowVisibility, when the local-name type
        /// is SHORTENED or the custom company entry is chosen.
        /// </summary>
        private CyTableViewRow m_shortNameRow;
        private CyTableViewTextCell m_txPowerLevelCell;
        private CyTableViewRow m_slaveIntervalMinValueRow;
        private CyTableViewRow m_slaveIntervalMaxValueRow;
        private CyTableViewComboBoxCell m_manufacturerDataIDCell;
        private CyTableViewTextCell m_manufacturerDataValueCell;
        private CyTableViewNumericUpDownCell m_manufacturerCustomCell;
        private CyTableViewRow m_manufacturerCustomRow;
        private CyTableViewTextCell m_tkValueCell;
        private CyTableViewTextCell m_appearanceCell;
        private CyTableViewTextCell m_advIntervalCell;
        private CyTableViewTextCell m_deviceAddressCell;
        private CyTableViewTextCell m_roleCell;
        private CyTableViewTextCell m_uriCell;

        /// <summary>
        /// Four cells each for public and random target addresses; CreateADStruct concatenates
        /// their bytes in list order, and ParseAdCellValue uses membership in these lists to pick
        /// the address parser.
        /// </summary>
        private List<CyTableViewTextCell> m_publicTargetAddressCells;
        private List<CyTableViewTextCell> m_randomTargetAddressCells;

        // WPT cells
        private CyTableViewRow m_wpServiceHandleRow;
        /// <summary>
        /// The WPT handle, RSSI and flag rows are built detached in InitAdvParamTable and attached
        /// under the wireless power transfer service-data row by UpdateServiceList. Once attached
        /// they raise that row's child count above one, which is how other methods tell it from a
        /// plain data row.
        /// </summary>
        private CyTableViewRow m_wpPruRssiRow;
        private CyTableViewRow m_wpAdvFlagsRow;
        private CyTableViewTextCell m_wpPruPwrCell;
        private CyTableViewComboBoxCell m_wpPruGainCell;
        private CyTableViewComboBoxCell m_wpImpedanceShiftCell;
        private CyTableViewComboBoxCell m_wpRebootCell;
        private CyTableViewComboBoxCell m_wpOvpStatusCell;
        private CyTableViewComboBoxCell m_wpTimeSetSupportCell;
        /// <summary>
        /// PRU gain combo keys: 0 to 6 stand for -5 to 1 and 7 for unknown; the selected key is
        /// written as-is into the low three bits of the WPT power byte.
        /// </summary>
        private Dictionary<int, string> m_wpPruGainDict = new Dictionary<int, string>();
        private Dictionary<CyEWptImpedanceShift, string> m_wpImpedanceShiftDict = new Dictionary<CyEWptImpedanceShift, string>();
        private Dictionary<CyEWptBit, string> m_wpBitDict = new Dictionary<CyEWptBit, string>();

        /// <summary>
        /// Configuration being edited; it starts as a default peripheral one and is replaced by
        /// ChangeConfig. Packet and GapRole read through it, so swapping it switches the packet
        /// shown.
        /// </summary>
        private CyPeripheralConfiguration m_peripheralConfig = new CyPeripheralConfiguration(CyEGapRole.PERIPHERAL, 0);

        /// <summary>
        /// AD types whose display values come from the configuration instead of cells;
        /// UpdateAllADTypes passes each to UpdateParamTableADType when the configuration changes.
        /// </summary>
        public static readonly CyEADType[] STATIC_AD_TYPES = new[]
        {
            CyEADType.FLAGS,
            CyEADType.LOCAL_NAME,
            CyEADType.SLAVE_CONN_INTERVAL,
            CyEADType.TX_POWER_LEVEL,
            CyEADType.APPEARANCE,
            CyEADType.ADVERTISING_INTERVAL,
            CyEADType.BLUETOOTH_DEVICE_ADDRESS,
            CyEADType.ROLE,
            CyEADType.INDOOR_POSITIONING,
        };

        private System.ComponentModel.IContainer components;
        private Panel m_pnlDgv;
        private BelmeRixAdvertisementPacketView m_dgvPacket;
        private Label m_lblPackeTitle;
        private CyAdvParamView m_paramsView;
        private Panel m_pnlPacketHeader;
        private Panel m_pnlParamsHeader;
        private Label m_lblParamsTitle;
        private Panel m_pnlParams;
        private Splitter splitter1;

        #endregion

        #region Properties

        public CyParameters Parameters
        {
            get { return m_parameters; }
            set { m_parameters = value; }
        }

        /// <summary>
        /// Chosen on every access, so after ChangeConfig or ResetDefaults it returns the new packet
        /// object and never a stale one.
        /// </summary>
        private CyAdvertisementPacket Packet
        {
            get
            {
                if (m_packetType != CyEAdvertisementPacketType.ADVERTISEMENT)
                {
                    return m_peripheralConfig.ScanResponsePacket;
                }
                return m_peripheralConfig.AdvertisementPacket;
            }
        }

        private CyEGapRole GapRole
        {
            get { return m_peripheralConfig.GapRole; }
        }

        public override string Title
        {
            get
            {
                if (m_packetType != CyEAdvertisementPacketType.ADVERTISEMENT)
                {
                    return ResourceGen.ScanResponsePacketTitle;
                }
                return ResourceGen.AdvertisementPacketTitle;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters: m_dgvParams comes from the designer-built view, so InitializeComponent
        /// runs first; the WPT dictionaries must exist before InitAdvParamTable builds combo rows
        /// from them; and InitNumeric configures numeric cells that InitAdvParamTable creates,
        /// which are null before it runs.
        /// </summary>
        public CyAdvPacketEditor(string name, CyParameters parameters, CyEAdvertisementPacketType packetType,
            ErrorProvider errorProvider)
            : base(parameters, errorProvider)
        {
            InitializeComponent();

            Name = name;
            m_dgvParams = m_paramsView.TableView;
            m_packetType = packetType;

            InitWptDictionaries();

            InitAdvParamTable();

            InitNumeric();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Short-name length runs from 1 to 29; 29 equals a 31-byte payload less one length byte
        /// and one type byte. The custom company cell shows hex from 0 to 0xFFFF and starts at
        /// 0xFFFF, the same value as the custom marker.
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
        /// Builds every row of the parameter table once, inside a bounds-update suspension. Detail
        /// rows hang under the header row indexed by their CyEADType, and the table events are
        /// hooked only at the end, so no construction step reaches the handlers.
        /// </summary>
        private void InitAdvParamTable()
        {
            m_cbFlagsDict = CyUtils.GetEnumDictionary<CyEPacketFlag>(ResourceGen.EnumPacketFlags);
            m_cbLocalNameDict = CyUtils.GetEnumDictionary<CyEPacketLocalName>(ResourceGen.EnumPacketLocalName);
            m_roleDict = CyUtils.GetEnumDictionary<CyEPacketLERole>(ResourceGen.EnumPacketLERole);

            m_dgvParams.SuspendBoundsUpdates();
            // One header row per semicolon-separated entry, in order, so row index i stands for
            // CyEADType value i; adHints is read with the same i and needs at least as many
            // entries, twenty here.
            string[] strAdTypes = ResourceGen.EnumADType.Split(new[] { ';' });
            string[] adHints = { string.Empty, ResourceGen.AdHintLocalName, ResourceGen.AdHintTxPowerLevel,
                ResourceGen.AdHintSlaveConnInterval, string.Empty, string.Empty, string.Empty, string.Empty,
                ResourceGen.AdHintAppearance, string.Empty, string.Empty, ResourceGen.AdHintAdvInterval,
                ResourceGen.AdHintDeviceAddress, string.Empty, string.Empty, string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty };
            for (int i = 0; i < strAdTypes.Length; i++)
            {
                CyFieldBaseRow row = CyFieldBaseRow.CreateHeaderRow(strAdTypes[i].Trim(), CyFieldBaseRow.m_headerColor);
                row.Expanded = false;
                row.ShowCheckBox = true;
                row.Checked = true;
                // Header rows start checked and carry warning-type errors;
                // ValidateAdTypePacketEntry later writes the error text of this first cell when a
                // checked type adds nothing to the packet.
                row.Cells[0].ErrorType = CyTableViewCell.CyErrType.Warning;
                row.Cells[0].ToolTipText = adHints[i];
                m_dgvParams.Rows.Add(row);
            }

            // flags
            m_flagDiscoverableModeRow = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextDiscoverableMode,
                CyFieldBaseRow.m_readonlyColor);
            // Flags children are informational: checked, with disabled checkboxes so they cannot
            // be cleared; UpdateParamTableADType rewrites the first one's text with the current
            // discovery mode.
            m_flagDiscoverableModeRow.ShowCheckBox = true;
            m_flagDiscoverableModeRow.Checked = true;
            m_flagDiscoverableModeRow.CheckBoxEnabled = false;
            m_dgvParams.Rows[0].Rows.Add(m_flagDiscoverableModeRow);

            CyTableViewRow row1 = CyFieldBaseRow.CreateHeaderRow(ResourceGen.FlagBrEdrNotSupported,
                CyFieldBaseRow.m_readonlyColor);
            row1.ShowCheckBox = true;
            row1.Checked = true;
            row1.CheckBoxEnabled = false;
            m_dgvParams.Rows[0].Rows.Add(row1);

            // local name
            m_localNameTypeRow = CyAdvParamView.CreateComboRow(ResourceGen.CellTextLocalName, m_cbLocalNameDict, m_dgvParams.Font);
            // Local-name type starts at COMPLETE; the short-length row created next is not
            // attached here but on demand by the cell-changed handler.
            m_dgvParams.Rows[(int)CyEADType.LOCAL_NAME].Rows.Add(m_localNameTypeRow);
            m_localNameTypeCell = (CyTableViewComboBoxCell)m_localNameTypeRow.Cells[1];
            CyUtils.SetCellValueEnum(m_localNameTypeCell, CyEPacketLocalName.COMPLETE);

            m_shortNameRow = CyAdvParamView.CreateNumericRow(ResourceGen.CellTextShortNameLength);
            m_shortNameCell = (CyTableViewNumericUpDownCell)m_shortNameRow.Cells[1];

            // tx power level
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextValueDbm, "", isReadonly: false);
            // Filled from the configuration's TX power by UpdateParamTableADType; the packet byte
            // itself is built from the configuration, not from this cell.
            m_dgvParams.Rows[(int)CyEADType.TX_POWER_LEVEL].Rows.Add(row1);
            m_txPowerLevelCell = (CyTableViewTextCell)row1.Cells[1];

            // slave connection interval
            m_slaveIntervalMinValueRow = CyAdvParamView.CreateTextRow(ResourceGen.CellTextMinValueMs, "", isReadonly: false);
            // Minimum and maximum texts come from the profile's preferred connection parameters;
            // the packet bytes are built from the API form of the same values.
            m_dgvParams.Rows[(int)CyEADType.SLAVE_CONN_INTERVAL].Rows.Add(m_slaveIntervalMinValueRow);
            m_slaveIntervalMaxValueRow = CyAdvParamView.CreateTextRow(ResourceGen.CellTextMaxValueMs, "", isReadonly: false);
            m_dgvParams.Rows[(int)CyEADType.SLAVE_CONN_INTERVAL].Rows.Add(m_slaveIntervalMaxValueRow);

            // service manager TK value
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextTemporaryKey, "", isReadonly: true);
            // Its text is parsed by ParseAdCellValue, which reports an error unless it yields
            // exactly sixteen bytes.
            m_dgvParams.Rows[(int)CyEADType.SERVICE_MANAGER_TK_VALUE].Rows.Add(row1);
            m_tkValueCell = (CyTableViewTextCell)row1.Cells[1];

            // appearance
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, "", isReadonly: false);
            m_dgvParams.Rows[(int)CyEADType.APPEARANCE].Rows.Add(row1);
            m_appearanceCell = (CyTableViewTextCell)row1.Cells[1];

            // public target address
            // random target address
            m_publicTargetAddressCells = new List<CyTableViewTextCell>();
            m_randomTargetAddressCells = new List<CyTableViewTextCell>();
            // Four address rows per target type, labelled 1 to 4; both rows added in one pass
            // share the same label text.
            for (int i = 0; i < 4; i++)
            {
                string fieldText = string.Format("{0} {1} ", ResourceGen.CellTextDeviceAddress, i + 1);

                row1 = CyAdvParamView.CreateTextRow(fieldText, "", isReadonly: true);
                m_dgvParams.Rows[(int)CyEADType.PUBLIC_TARGET_ADDRESS].Rows.Add(row1);
                m_publicTargetAddressCells.Add((CyTableViewTextCell)row1.Cells[1]);

                row1 = CyAdvParamView.CreateTextRow(fieldText, "", isReadonly: true);
                m_dgvParams.Rows[(int)CyEADType.RANDOM_TARGET_ADDRESS].Rows.Add(row1);
                m_randomTargetAddressCells.Add((CyTableViewTextCell)row1.Cells[1]);
            }

            // advertising interval
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, "", isReadonly: false);
            m_dgvParams.Rows[(int)CyEADType.ADVERTISING_INTERVAL].Rows.Add(row1);
            m_advIntervalCell = (CyTableViewTextCell)row1.Cells[1];

            // BD address
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, "", isReadonly: false);
            m_dgvParams.Rows[(int)CyEADType.BLUETOOTH_DEVICE_ADDRESS].Rows.Add(row1);
            m_deviceAddressCell = (CyTableViewTextCell)row1.Cells[1];

            // role
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, "", isReadonly: false);
            m_dgvParams.Rows[(int)CyEADType.ROLE].Rows.Add(row1);
            m_roleCell = (CyTableViewTextCell)row1.Cells[1];

            // URI
            m_uriMapDict = LoadUriCodes();
            // The URI map is loaded before the row is built so encoding and decoding both have
            // their codes ready.
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, "", isReadonly: true);
            m_dgvParams.Rows[(int)CyEADType.URI].Rows.Add(row1);
            m_uriCell = (CyTableViewTextCell)row1.Cells[1];

            // MANUFACTURER_DATA
            m_companyIdDict = LoadCompanyIdentifiers();
            // The company combo lists the custom entry first; the custom numeric row below is
            // created detached and attached only when that entry is picked.
            row1 = CyAdvParamView.CreateComboRow(ResourceGen.CellTextCompany, m_companyIdDict, m_dgvParams.Font);
            m_dgvParams.Rows[(int)CyEADType.MANUFACTURER_DATA].Rows.Add(row1);
            m_manufacturerDataIDCell = (CyTableViewComboBoxCell)row1.Cells[1];
            m_manufacturerCustomRow = CyAdvParamView.CreateCompanyIdNumericRow(ResourceGen.CellTextCompanyIdCustom);
            m_manufacturerCustomCell = (CyTableViewNumericUpDownCell)m_manufacturerCustomRow.Cells[1];

            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, "", isReadonly: true);
            m_dgvParams.Rows[(int)CyEADType.MANUFACTURER_DATA].Rows.Add(row1);
            m_manufacturerDataValueCell = (CyTableViewTextCell)row1.Cells[1];

            // INDOOR_POSITIONING
            foreach (string desc in ResourceGen.AdIpsCellText.Split(new[] { ';' }))
            {
                // One IPS row per resource entry; UpdateIpsData writes rows 0 to 8 by position, so
                // the resource needs at least nine entries, in the order flags, latitude,
                // longitude, north, east, TX power, floor, altitude, uncertainty.
                row1 = CyAdvParamView.CreateTextRow(desc, "", isReadonly: false);
                m_dgvParams.Rows[(int)CyEADType.INDOOR_POSITIONING].Rows.Add(row1);
            }

            // SM_PACKET
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, "", isReadonly: true);
            // The SM headers get a placeholder row; UpdateRowsVisibility hides these headers and
            // CreateADStruct gives them no data.
            m_dgvParams.Rows[(int)CyEADType.SM_PACKET].Rows.Add(row1);

            // SM_BEACON
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, "", isReadonly: true);
            m_dgvParams.Rows[(int)CyEADType.SM_BEACON].Rows.Add(row1);

            // SM_PROVISIONING
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, "", isReadonly: true);
            m_dgvParams.Rows[(int)CyEADType.SM_PROVISIONING].Rows.Add(row1);

            // WPT service AD
            m_wpServiceHandleRow = CyAdvParamView.CreateTextRow(ResourceGen.CellTextWptServiceHandle, "", isReadonly: false);
            // Power transfer transmitter control RSSI data
            m_wpPruRssiRow = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextPruRssiParams, CyFieldBaseRow.m_readonlyColor);
            // The PRU output-power cell mirrors the configuration's TX power, set in
            // UpdateParamTableADType; the gain combo starts at key 7, the unknown entry added in
            // InitWptDictionaries.
            row1 = CyAdvParamView.CreateTextRow(ResourceGen.CellTextPruOutputPower, "", isReadonly: false);
            m_wpPruPwrCell = (CyTableViewTextCell)row1.Cells[1];
            m_wpPruRssiRow.Rows.Add(row1);
            row1 = CyAdvParamView.CreateComboRow(ResourceGen.CellTextPruAntennaGain, m_wpPruGainDict, m_dgvParams.Font);
            m_wpPruGainCell = (CyTableViewComboBoxCell)row1.Cells[1];
            CyUtils.SetCellValueEnum(m_wpPruGainCell, 7);
            m_wpPruRssiRow.Rows.Add(row1);
            // WPT control flags
            m_wpAdvFlagsRow = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextWpAdvFlags, CyFieldBaseRow.m_readonlyColor);
            // WPT control flags start at CAN_NEVER_CREATE and BIT_0; ClearParamTableCellsData
            // restores the same defaults, so the two places must change together.
            row1 = CyAdvParamView.CreateComboRow(ResourceGen.CellTextImpedanceShift, m_wpImpedanceShiftDict,
                m_dgvParams.Font);
            m_wpImpedanceShiftCell = (CyTableViewComboBoxCell)row1.Cells[1];
            CyUtils.SetCellValueEnum(m_wpImpedanceShiftCell, CyEWptImpedanceShift.CAN_NEVER_CREATE);
            m_wpAdvFlagsRow.Rows.Add(row1);
            row1 = CyAdvParamView.CreateComboRow(ResourceGen.CellTextReboot, m_wpBitDict, m_dgvParams.Font);
            m_wpRebootCell = (CyTableViewComboBoxCell)row1.Cells[1];
            CyUtils.SetCellValueEnum(m_wpRebootCell, CyEWptBit.BIT_0);
            m_wpAdvFlagsRow.Rows.Add(row1);
            row1 = CyAdvParamView.CreateComboRow(ResourceGen.CellTextOvpStatus, m_wpBitDict, m_dgvParams.Font);
            m_wpOvpStatusCell = (CyTableViewComboBoxCell)row1.Cells[1];
            CyUtils.SetCellValueEnum(m_wpOvpStatusCell, CyEWptBit.BIT_0);
            m_wpAdvFlagsRow.Rows.Add(row1);
            row1 = CyAdvParamView.CreateComboRow(ResourceGen.CellTextTimeOffset, m_wpBitDict, m_dgvParams.Font);
            m_wpTimeSetSupportCell = (CyTableViewComboBoxCell)row1.Cells[1];
            CyUtils.SetCellValueEnum(m_wpTimeSetSupportCell, CyEWptBit.BIT_0);
            m_wpAdvFlagsRow.Rows.Add(row1);

            // Rows are collapsed and event handlers attached only after every row exists, so none
            // of the writes above rebuild the packet.
            m_dgvParams.ResumeBoundsUpdates();

            m_dgvParams.CollapseAll();
            m_dgvParams.CellValueChanged += m_dgvParams_CellValueChanged;
            m_dgvParams.RowCheckedChanged += m_dgvParams_RowCheckedChanged;
        }

        /// <summary>
        /// Reads company identifiers from the company_id_list XML and puts an other-company entry
        /// keyed by 0xFFFF, stored as the decimal string 65535, at the front before converting the
        /// list into an ID-keyed dictionary.
        /// </summary>
        private static Dictionary<int, string> LoadCompanyIdentifiers()
        {
            string xml = CyUtils.GetXml("company_id_list");
            List<CyEnumeration> dataList = CyUtils.Deserialize<List<CyEnumeration>>(xml);
            var customEnum = new CyEnumeration
            {
                key = COMPANY_ID_CUSTOM.ToString(),
                value = ResourceGen.AdvOtherCompany
            };
            dataList.Insert(0, customEnum);
            Dictionary<int, string> uuidDict = CyUtils.ConvertListToDictionary(dataList, padOverflow: false);
            return uuidDict;
        }

        /// <summary>
        /// Reads scheme codes from the uri_map XML into an ID-keyed dictionary; unlike the company
        /// list it is converted with padOverflow set.
        /// </summary>
        private static Dictionary<int, string> LoadUriCodes()
        {
            string xml = CyUtils.GetXml("uri_map");
            List<CyEnumeration> dataList = CyUtils.Deserialize<List<CyEnumeration>>(xml);

            Dictionary<int, string> uuidDict = CyUtils.ConvertListToDictionary(dataList, padOverflow: true);
            return uuidDict;
        }

        /// <summary>
        /// Gain keys are offsets from -5: i - -5 maps -5 to key 0 and 1 to key 6, so a key equals
        /// the three-bit field placed in the WPT power byte; key 7 is added first as unknown.
        /// </summary>
        private void InitWptDictionaries()
        {
            m_wpImpedanceShiftDict =
                CyUtils.GetEnumDictionary<CyEWptImpedanceShift>(ResourceGen.EnumWptImpedanceShift);
            m_wpBitDict = CyUtils.GetEnumDictionary<CyEWptBit>(ResourceGen.EnumWptBit);
            m_wpPruGainDict = new Dictionary<int, string>();
            m_wpPruGainDict.Add(7, "Unknown");
            for (int i = -5; i <= 1; ++i)
            {
                m_wpPruGainDict.Add(i - -5, i.ToString());
            }
        }

        /// <summary>
        /// Order matters: the parameter table is loaded from the stored packet before the byte view
        /// is drawn, visibility is applied once rows exist, and validation runs last because it
        /// compares checked headers with the packet's items.
        /// </summary>
        public override void UpdateUI()
        {
            SetTitle();
            UpdateParamTable();
            UpdatePacketTable();
            UpdateRowsVisibility();
            ValidateAdTypePacketEntry();
        }

        /// <summary>
        /// Switches to the configuration held in Tag, or to a new default peripheral one when Tag
        /// is null or of another type, then reloads both tables from it.
        /// </summary>
        public override void ChangeConfig()
        {
            m_peripheralConfig = Tag as CyPeripheralConfiguration ?? new CyPeripheralConfiguration(CyEGapRole.PERIPHERAL, 0);
            UpdateUI();
        }

        /// <summary>
        /// Replaces only this editor's packet with a new empty one of the same type and blanks the
        /// parameter cells; the configuration's other packet is left as it was.
        /// </summary>
        public override void ResetDefaults()
        {
            if (m_packetType == CyEAdvertisementPacketType.ADVERTISEMENT)
            {
                m_peripheralConfig.AdvertisementPacket = new CyAdvertisementPacket(m_packetType);
            }
            else
            {
                m_peripheralConfig.ScanResponsePacket = new CyAdvertisementPacket(m_packetType);
            }

            ClearParamTableCellsData();
        }

        /// <summary>
        /// Rebuilds the service sub-rows of the three service AD types from the profile and
        /// attaches the WPT rows when a wireless power transfer server service exists. It then
        /// refreshes IPS data and visibility and rebuilds the packet, a step skipped while
        /// m_paramTableUpdate is set, as during UpdateParamTable.
        /// </summary>
        public void UpdateServiceList()
        {
            // Fill service lists from profile
            List<CyProfileTreeItem> serviceServer = Parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.SERVER);
            List<CyProfileTreeItem> serviceClient = Parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.CLIENT);

            // fill 'service solicitation'
            CyTableViewRow row = m_dgvParams.Rows[(int)CyEADType.SERVICE_SOLICITATION];
            // Solicitation lists client-side services while the UUID and data lists use
            // server-side ones; the last argument asks for a data sub-row under each service.
            CyUtils.UpdateServiceCheckedList(row, serviceClient, false);

            // fill 'service uuid'
            row = m_dgvParams.Rows[(int)CyEADType.SERVICE_UUID];
            CyUtils.UpdateServiceCheckedList(row, serviceServer, false);

            // fill 'service data'
            row = m_dgvParams.Rows[(int)CyEADType.SERVICE_DATA];
            CyUtils.UpdateServiceCheckedList(row, serviceServer, true);

            // is there WPT service in the data?
            for (int i = 0; i < serviceServer.Count; ++i)
            {
                // Index i into the server list is used as the sub-row index, so the sub-rows built
                // just above must follow the order of serviceServer.
                if (serviceServer[i].StringID == "org.bluetooth.service.wireless_power_transfer")
                {
                    // hide the default data item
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

            UpdateIpsData();
            UpdateRowsVisibility();
            UpdatePacketFromUI();
        }

        /// <summary>
        /// Each call may redraw the byte view when it is not nested inside another guarded update.
        /// </summary>
        public void UpdateAllADTypes()
        {
            for (int i = 0; i < STATIC_AD_TYPES.Length; i++)
            {
                UpdateParamTableADType(STATIC_AD_TYPES[i]);
            }
        }

        /// <summary>
        /// Copies configuration values for one AD type into its display cells under the
        /// m_paramTableUpdate guard. Only an outermost call with global edit mode on redraws the
        /// byte view, and it redraws the stored packet without rebuilding it from cells.
        /// </summary>
        public void UpdateParamTableADType(CyEADType adType)
        {
            bool flag = m_paramTableUpdate;
            m_paramTableUpdate = true;
            switch (adType)
            {
                case CyEADType.FLAGS:
                    {
                        CyTableViewRow headerRow = m_dgvParams.Rows[0];
                        CyEPacketFlag discoveryMode;
                        // When discoverable, the informational row is put back at the top and
                        // labelled with the mode, and the flags header is checked with its
                        // checkbox locked so flags cannot be left out. When not discoverable, the
                        // header is unchecked and unlocked.
                        bool discoverableMode = GetDiscoveryMode(m_peripheralConfig, out discoveryMode);
                        if (discoverableMode)
                        {
                            if (!headerRow.Rows.Contains(m_flagDiscoverableModeRow))
                            {
                                headerRow.Rows.Insert(0, m_flagDiscoverableModeRow);
                            }
                            m_flagDiscoverableModeRow.Cells[0].Value = m_cbFlagsDict[discoveryMode] + " " +
                                                                       ResourceGen.CellTextDiscoverableMode;
                        }
                        else
                        {
                            if (headerRow.Rows.Contains(m_flagDiscoverableModeRow))
                            {
                                headerRow.Rows.Remove(m_flagDiscoverableModeRow);
                            }
                        }
                        headerRow.CheckBoxEnabled = !discoverableMode;
                        headerRow.Checked = discoverableMode;
                    }
                    break;
                case CyEADType.TX_POWER_LEVEL:
                    m_txPowerLevelCell.Text = GetTxPowerLevel(Parameters.BleConfiguration).ToString(); 
					// The WPT PRU output-power cell shows the same configured TX power as the TX
					// power row, and IPS data is refreshed because it embeds that power too.
					m_wpPruPwrCell.Text = GetTxPowerLevel(Parameters.BleConfiguration).ToString();  // wpt as well
					UpdateIpsData();
                    break;
                case CyEADType.SLAVE_CONN_INTERVAL:
                    CyConnectionConfig slaveInt = GetSlaveConnInt(Parameters.BleConfiguration);
                    m_slaveIntervalMinValueRow.Cells[1].Value = slaveInt.ConnectionIntervalMinStr;
                    m_slaveIntervalMaxValueRow.Cells[1].Value = slaveInt.ConnectionIntervalMaxStr;
                    break;
                case CyEADType.APPEARANCE:
                    string appearanceStr;
                    GetAppearance(Parameters.BleConfiguration, out appearanceStr);
                    m_appearanceCell.Value = appearanceStr;
                    break;
                case CyEADType.ADVERTISING_INTERVAL:
                    m_advIntervalCell.Value = GetFormattedAdvertisingInterval();
                    break;
                case CyEADType.BLUETOOTH_DEVICE_ADDRESS:
                    string address = m_parameters.BleConfiguration.GapConfiguration.GetFullDeviceAddress();
                    m_deviceAddressCell.Value = address;
                    break;
                case CyEADType.ROLE:
                    CyEPacketLERole leRole = GetRole(Parameters.BleConfiguration);
                    // The dictionary lookup needs every CyEPacketLERole value present in the role
                    // resource text.
                    m_roleCell.Value = m_roleDict[leRole];
                    break;
                case CyEADType.INDOOR_POSITIONING:
                    UpdateIpsData();
                    break;
            }

            m_paramTableUpdate = flag;

            if (!m_paramTableUpdate)
            {
                if (m_parameters.GlobalEditMode)
                {
                    UpdatePacketTable();
                }
            }
        }

        /// <summary>
        /// Shows the WPT service handle as hex text; GetWptServiceHandle returns 0 when the profile
        /// has no such service.
        /// </summary>
        public void UpdateWpHandle()
        {
            string test = CyApiUtils.ConvertToHex(GetWptServiceHandle(), false, false);
            m_wpServiceHandleRow.Cells[1].Value = test;
        }

        /// <summary>
        /// Fills the IPS rows from the profile's indoor positioning service, or hides the IPS
        /// header when GetIpsServiceData returns null. Each value row is shown only when its
        /// presence flag is set, and coordinates show either the global pair or the local pair,
        /// chosen by CoordinateSystemLocal.
        /// </summary>
        public void UpdateIpsData()
        {
            CyTableViewRow ipsRow = m_dgvParams.Rows[(int)CyEADType.INDOOR_POSITIONING];
            CyAdvIpsData ipsData = GetIpsServiceData(Parameters.BleConfiguration);
            if (ipsData == null)
            {
                ipsRow.Visible = false;
                return;
            }
            // Flags are shown as two hex digits with a prefix, so 5 becomes 0x05.
            ipsRow.Rows[0].Cells[1].Value = "0x" + ipsData.Flags.ToString("X2");
            ipsRow.Rows[1].Cells[1].Value = ipsData.GlobalCoordsLatitudeStr;
            ipsRow.Rows[2].Cells[1].Value = ipsData.GlobalCoordsLongitudeStr;
            ipsRow.Rows[3].Cells[1].Value = ipsData.LocalCoordsNorthStr;
            ipsRow.Rows[4].Cells[1].Value = ipsData.LocalCoordsEastStr;
            ipsRow.Rows[5].Cells[1].Value = ipsData.TxPowerStr;
            ipsRow.Rows[6].Cells[1].Value = ipsData.FloorNumberStr;
            ipsRow.Rows[7].Cells[1].Value = ipsData.AltitudeStr;
            ipsRow.Rows[8].Cells[1].Value = ipsData.UncertaintyStr;

            ipsRow.Visible = true;

            ipsRow.Rows[1].Visible = ipsData.CoordinatesPresent && !ipsData.CoordinateSystemLocal;
            ipsRow.Rows[2].Visible = ipsData.CoordinatesPresent && !ipsData.CoordinateSystemLocal;
            ipsRow.Rows[3].Visible = ipsData.CoordinatesPresent && ipsData.CoordinateSystemLocal;
            ipsRow.Rows[4].Visible = ipsData.CoordinatesPresent && ipsData.CoordinateSystemLocal;
            ipsRow.Rows[5].Visible = ipsData.TxPowerPresent;            
            ipsRow.Rows[6].Visible = ipsData.FloorNumberPresent;
            ipsRow.Rows[7].Visible = ipsData.AltitudePresent;
            ipsRow.Rows[8].Visible = ipsData.UncertaintyPresent;
        }

        /// <summary>
        /// Rebuilds the whole packet from the checked header rows in row order, so structures
        /// follow table order whatever order they were checked in. Structures with no data bytes
        /// are left out, and ValidateAdTypePacketEntry then marks their headers. It returns at once
        /// while the table is being filled, while global edit mode is off, or when Parameters is
        /// null.
        /// </summary>
        private void UpdatePacketFromUI()
        {
            if (Parameters == null || !Parameters.GlobalEditMode || m_paramTableUpdate)
            {
                return;
            }
            Packet.Items.Clear();
            for (int i = 0; i < m_dgvParams.Rows.Count; i++)
            {
                if (m_dgvParams.Rows[i].Checked)
                {
                    var type = (CyEADType)i;
                    // Service types can yield several structures, one per UUID length or per
                    // service-data row, and each non-empty one is added separately.
                    if (type == CyEADType.SERVICE_UUID ||
                        type == CyEADType.SERVICE_SOLICITATION ||
                        type == CyEADType.SERVICE_DATA)
                    {
                        var adStructList = CreateADStructList(type);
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
                        CyADStructure adStruct = CreateADStruct(type);
                        if (adStruct.ADData.Count > 0)
                        {
                            Packet.Items.Add(adStruct);
                        }
                    }
                }
            }
            // Service IDs are recorded before saving so the saved packet notes which profile
            // services were chosen, which later tells apart services sharing one UUID.
            StoreServiceIds();
            Parameters.SaveGapConfig();
            UpdatePacketTable();
            ValidateAdTypePacketEntry();
        }

        /// <summary>
        /// Redraws the byte view of the stored packet: per structure a header, a Length row, a type
        /// row and the data bytes grouped by meaning, each byte tagged with a running offset. The
        /// queue from GetADDataDescription is consumed in exactly the order it was filled, so the
        /// grouping here and the enqueue order there must stay in step.
        /// </summary>
        private void UpdatePacketTable()
        {
            m_dgvPacket.TableView.SuspendBoundsUpdates();
            m_dgvPacket.TableView.Rows.Clear();
            // The too-long error is cleared first and set again below when the running offset
            // passes 31.
            m_errorProvider.SetError(m_lblPackeTitle, "");
            int index = 0;
            for (int i = 0; i < Packet.Items.Count; i++)
            {
                var adType = CyProfileData.GetADTypeByID(Packet.Items[i].ADType);
                string description = CyUtils.GetEnumDescriptionFromRes(adType, ResourceGen.EnumADType);
                if (adType == CyEADType.SERVICE_UUID || adType == CyEADType.SERVICE_SOLICITATION)
                {
                    description = GetADTypeServiceDescription(Packet.Items[i].ADType);
                }

                CyTableViewRow row =
                    new BelmeRixAdvertisementPacketTypeRow(string.Format("AD Data {0}: <<{1}>>", i + 1, description),
                        CyFieldBaseRow.m_headerColor);
                m_dgvPacket.TableView.Rows.Add(row);

                // Length and type bytes each take an offset; the first structure's length is byte
                // 0 and its type byte 1, and its data starts at byte 2.
                row.Rows.Add(new BelmeRixAdvertisementPacketRow("Length", new[] { CyUtils.HexByteStr(Packet.Items[i].ADLength), CyUtils.FormatArrayIndex(index++) }));

                // type row
                var typeRow = new BelmeRixAdvertisementPacketRow(string.Format("<<{0}>>", description),
                    new[] { CyUtils.HexByteStr(Packet.Items[i].ADType), CyUtils.FormatArrayIndex(index++) });
                row.Rows.Add(typeRow);
                // fill AD element data

                if (Packet.Items[i].ADData.Count > 0)
                {
                    Queue<string> descsOfADDatas = GetADDataDescription(Packet.Items[i]);
                    int groupCount = GetADDataGroupCount(Packet.Items[i]);
                    CyTableViewRow groupRow;

                    // Two groups of two bytes, minimum then maximum; each group title takes the
                    // millisecond text and each byte one index label.
                    if (adType == CyEADType.SLAVE_CONN_INTERVAL)
                    {
                        for (int groupIndex = 0; groupIndex < groupCount; groupIndex++)
                        {
                            string str = groupIndex == 0 ? ResourceGen.CellTextMinimum : ResourceGen.CellTextMaximum;
                            groupRow =
                                new BelmeRixAdvertisementPacketTypeRow(
                                    string.Format("{0} : {1}", str, GetNextElem(descsOfADDatas)),
                                    m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                            typeRow.Rows.Add(groupRow);
                            for (int i2 = 0; i2 < 2; i2++)
                            {
                                groupRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descsOfADDatas),
                                    new[] {
                                        CyUtils.HexByteStr(Packet.Items[i].ADData[(groupIndex*2) + i2]),
                                        CyUtils.FormatArrayIndex(index++)}));
                            }
                        }
                    }
                    else if (adType == CyEADType.SERVICE_UUID || adType == CyEADType.SERVICE_SOLICITATION)
                    {
                        // Bytes per UUID is total data over the UUID count, so 6 bytes holding
                        // three 16-bit UUIDs give 2 bytes per group; the zero check keeps an empty
                        // count from dividing by zero.
                        if (groupCount > 0)
                        {
                            int lengthOfUuid = Packet.Items[i].ADData.Count / groupCount;
                            for (int groupIndex = 0; groupIndex < groupCount; groupIndex++)
                            {
                                groupRow =
                                    new BelmeRixAdvertisementPacketTypeRow(
                                        string.Format("Service: {0}", GetNextElem(descsOfADDatas)),
                                        m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                                typeRow.Rows.Add(groupRow);
                                for (int aByte = 0; aByte < lengthOfUuid; aByte++)
                                {
                                    groupRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descsOfADDatas),
                                        new[] {
                                            CyUtils.HexByteStr(Packet.Items[i].ADData[(groupIndex*lengthOfUuid)+aByte]),
                                            CyUtils.FormatArrayIndex(index++)}));
                                }
                            }
                        }
                    }
                    else if (adType == CyEADType.SERVICE_DATA)
                    {
                        groupRow = new BelmeRixAdvertisementPacketTypeRow(
                            string.Format("Service: {0}", GetNextElem(descsOfADDatas)),
                            m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        typeRow.Rows.Add(groupRow);
                        // The UUID byte count comes from the AD ID (0x16, 0x20 or 0x21), and every
                        // byte after it goes into the data group.
                        int lengthOfUuid = (int)GetUuidLengthByServiceDataID(Packet.Items[i].ADType);
                        for (int j = 0; j < lengthOfUuid; j++)
                        {
                            groupRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descsOfADDatas),
                                new[]
                                {
                                    CyUtils.HexByteStr(Packet.Items[i].ADData[j]),
                                    CyUtils.FormatArrayIndex(index++)
                                }));
                        }

                        groupRow = new BelmeRixAdvertisementPacketTypeRow("Data: " + GetNextElem(descsOfADDatas),
                            m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        for (int j = 0; j < Packet.Items[i].ADData.Count - lengthOfUuid; j++)
                        {
                            groupRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descsOfADDatas),
                                new[]
                                {
                                    CyUtils.HexByteStr(Packet.Items[i].ADData[j + lengthOfUuid]),
                                    CyUtils.FormatArrayIndex(index++)
                                }));
                        }

                        typeRow.Rows.Add(groupRow);
                    }
                    else if (adType == CyEADType.MANUFACTURER_DATA)
                    {
                        // The first two bytes form the company group and the rest form the payload
                        // group, mirroring the layout CreateADStruct writes.
                        groupRow = new BelmeRixAdvertisementPacketTypeRow(
                            string.Format("Company: {0}", GetNextElem(descsOfADDatas)),
                            m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        typeRow.Rows.Add(groupRow);
                        for (int j = 0; j < COMPANY_ID_BYTE_LENGTH; j++)
                        {
                            groupRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descsOfADDatas),
                                new[]
                                {
                                    CyUtils.HexByteStr(Packet.Items[i].ADData[j]),
                                    CyUtils.FormatArrayIndex(index++)
                                }));
                        }

                        groupRow = new BelmeRixAdvertisementPacketTypeRow("Data: " + GetNextElem(descsOfADDatas),
                            m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        for (int j = 0; j < Packet.Items[i].ADData.Count - COMPANY_ID_BYTE_LENGTH; j++)
                        {
                            groupRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descsOfADDatas),
                                new[]
                                {
                                    CyUtils.HexByteStr(Packet.Items[i].ADData[j + COMPANY_ID_BYTE_LENGTH]),
                                    CyUtils.FormatArrayIndex(index++)
                                }));
                        }

                        typeRow.Rows.Add(groupRow);
                    }
                    else if (adType == CyEADType.SERVICE_MANAGER_TK_VALUE ||
                             adType == CyEADType.APPEARANCE ||
                             adType == CyEADType.ADVERTISING_INTERVAL)
                    {
                        groupRow = new BelmeRixAdvertisementPacketTypeRow(
                            string.Format("Value: {0}", GetNextElem(descsOfADDatas)),
                            m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        typeRow.Rows.Add(groupRow);
                        for (int j = 0; j < Packet.Items[i].ADData.Count; j++)
                        {
                            groupRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descsOfADDatas),
                                new[]
                                {
                                    CyUtils.HexByteStr(Packet.Items[i].ADData[j]),
                                    CyUtils.FormatArrayIndex(index++)
                                }));
                        }
                    }
                    else if (adType == CyEADType.PUBLIC_TARGET_ADDRESS || adType == CyEADType.RANDOM_TARGET_ADDRESS)
                    {
                        // Six bytes per address; a trailing partial address is not drawn, so 13
                        // bytes give two groups.
                        for (int groupIndex = 0; groupIndex < Packet.Items[i].ADData.Count / 6; groupIndex++)
                        {
                            groupRow = new BelmeRixAdvertisementPacketTypeRow(
                                string.Format("Device address {0}: {1}", groupIndex + 1, GetNextElem(descsOfADDatas)),
                                m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                            typeRow.Rows.Add(groupRow);
                            for (int idxAddress = 0; idxAddress < 6; idxAddress++)
                            {
                                int idx = groupIndex * 6 + idxAddress;
                                groupRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descsOfADDatas),
                                    new[]
                                    {
                                            CyUtils.HexByteStr(Packet.Items[i].ADData[idx]),
                                            CyUtils.FormatArrayIndex(index++)
                                    }));
                            }
                        }
                    }
                    else if (adType == CyEADType.BLUETOOTH_DEVICE_ADDRESS)
                    {
                        // The first byte is drawn by itself, labelled as the address type by the
                        // description queue, and the remaining bytes form the address value group.
                        typeRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descsOfADDatas),
                            new[]
                            {
                                CyUtils.HexByteStr(Packet.Items[i].ADData[0]),
                                CyUtils.FormatArrayIndex(index++)
                            }));
                        groupRow = new BelmeRixAdvertisementPacketTypeRow(
                            string.Format("Value: {0}", GetNextElem(descsOfADDatas)),
                            m_dgvPacket.TableView.DefaultCellStyle.BackColor);
                        typeRow.Rows.Add(groupRow);
                        for (int j = 0; j < Packet.Items[i].ADData.Count - 1; j++)
                        {
                            groupRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descsOfADDatas),
                                new[]
                                {
                                    CyUtils.HexByteStr(Packet.Items[i].ADData[j + 1]),
                                    CyUtils.FormatArrayIndex(index++)
                                }));
                        }
                    }
                    else
                    {
                        // Remaining types list each byte directly under the type row, for example
                        // one row per local-name character.
                        for (int j = 0; j < Packet.Items[i].ADData.Count; j++)
                        {
                            typeRow.Rows.Add(new BelmeRixAdvertisementPacketRow(GetNextElem(descsOfADDatas),
                                new[]
                                {
                                    CyUtils.HexByteStr(Packet.Items[i].ADData[j]),
                                    CyUtils.FormatArrayIndex(index++)
                                }));
                        }
                    }
                }
                // index counts every byte drawn so far, length and type bytes included; past 31
                // the title shows the too-long error, so structures totalling 32 bytes are
                // flagged.
                if (index > 31)
                {
                    m_errorProvider.SetError(m_lblPackeTitle, ResourceGen.ErrorPacketTooLong);
                }
            }
            m_dgvPacket.TableView.ResumeBoundsUpdates();
        }

        /// <summary>
        /// Loads the stored packet into the parameter table under the m_paramTableUpdate guard:
        /// clears cells, rebuilds service rows, refreshes configuration values, unchecks every
        /// header, then checks and fills the header of each stored structure. A structure that
        /// fails to parse raises a message box naming its AD type, and loading goes on with the
        /// next one.
        /// </summary>
        private void UpdateParamTable()
        {
            bool flag = m_paramTableUpdate;
            m_paramTableUpdate = true;

            ClearParamTableCellsData();

            UpdateServiceList();
            UpdateAllADTypes();

            for (int i = 0; i < m_dgvParams.Rows.Count; i++)
            {
                m_dgvParams.Rows[i].Checked = false;
            }
            for (int i = 0; i < Packet.Items.Count; i++)
            {
                CyADStructure adStruct = Packet.Items[i];
                CyEADType adType = CyProfileData.GetADTypeByID(adStruct.ADType);
                m_dgvParams.Rows[(int)adType].Checked = true;
                try
                {
                    switch (adType)
                    {
                        case CyEADType.LOCAL_NAME:
                            // The local-name variant is the stored ID minus the lowest local-name
                            // ID; for SHORTENED the short length is restored from the stored byte
                            // count.
                            CyEPacketLocalName localNameType = (CyEPacketLocalName)(adStruct.ADType - GetFirstIDByADType(adType));
                            CyUtils.SetCellValueEnum(m_localNameTypeCell, localNameType);
                            if (localNameType == CyEPacketLocalName.SHORTENED)
                            {
                                m_shortNameCell.ValueAsDecimal = adStruct.ADData.Count;
                            }
                            else
                            {
                                m_shortNameCell.ValueAsDecimal = m_shortNameCell.MinValue;
                            }
                            break;
                        case CyEADType.SERVICE_UUID:
                            {
                                CyEPacketService potentialUuidType = GetServiceUuidTypeByID(adStruct.ADType);
                                CyEUuidLength uuidLength = GetServiceUuidLength(potentialUuidType);
                                CheckServicesRows(m_dgvParams.Rows[(int)adType].Rows,
                                    ParsePacketServiceUUIDs(adStruct.ADData, uuidLength),
                                    Packet.IncludedServicesServiceUuid);
                            }
                            break;
                        case CyEADType.SERVICE_SOLICITATION:
                            {
                                CyEPacketSolicitation packetSolicitationType = GetSolicitationTypeByID(adStruct.ADType);
                                CyEUuidLength uuidLength = GetServiceSolicitationUuidLength(packetSolicitationType);
                                var packetUuidList = ParsePacketServiceUUIDs(adStruct.ADData, uuidLength);
                                // A 128-bit solicitation whose data length is not a multiple of
                                // sixteen parses to no UUIDs; the header is unchecked and a
                                // warning naming this packet is shown.
                                if (packetUuidList.Count == 0 && uuidLength == CyEUuidLength.BIT_128)
                                {
                                    // Older code places WPT UUID into AD packet incorrectly.
                                    m_dgvParams.Rows[(int)adType].Checked = false;
                                    MessageBox.Show(string.Format(ResourceGen.SolicitationBroken, Title),
                                                    ResourceGen.WarningTitle, MessageBoxButtons.OK,
                                                    MessageBoxIcon.Warning);
                                }
                                CheckServicesRows(m_dgvParams.Rows[(int)adType].Rows,
                                    packetUuidList, Packet.IncludedServicesServiceSolicitation);
                            }
                            break;
                        case CyEADType.SERVICE_DATA:
                            // The first UUID-length bytes identify the service row; the rest are
                            // shown as text in the plain data row, or decoded into the WPT rows
                            // when the service row has more than one child.
                            int lengthOfServiceUuid = (int)GetUuidLengthByServiceDataID(adStruct.ADType);
                            if (adStruct.ADData.Count >= lengthOfServiceUuid)
                            {
                                string uuidStr = CyUtils.HexByteListToUUID(adStruct.ADData.GetRange(0, lengthOfServiceUuid));
                                int rowIndex = CheckServiceRow(m_dgvParams.Rows[(int)adType].Rows, uuidStr,
                                    Packet.IncludedServicesServiceData);
                                if (rowIndex >= 0)
                                {
                                    CyTableViewRow row = m_dgvParams.Rows[(int)adType].Rows[rowIndex];
                                    List<byte> data = adStruct.ADData.GetRange(lengthOfServiceUuid,
                                        adStruct.ADData.Count - lengthOfServiceUuid);

                                    if (row.Rows.Count == 1)
                                    {
                                        var dataStrCell = (CyTableViewTextCell)row.Rows[0].Cells[1];

                                        dataStrCell.Text = CyUtils.ConvertByteListToDirectHexStr(data);
                                    }
                                    else
                                    {
                                        ParseWptServiceData(data);
                                    }
                                }
                            }
                            break;
                        case CyEADType.MANUFACTURER_DATA:
                            // The company ID comes from the first two bytes; an ID absent from the
                            // combo selects the custom entry and shows the number in the custom
                            // cell. The custom cell is zeroed first so a known ID leaves no stale
                            // value.
                            if (adStruct.ADData.Count >= COMPANY_ID_BYTE_LENGTH)
                            {
                                var companyId =
                                    (int)
                                        CyHidReportItem.ConvertByteListToUInt(
                                            adStruct.ADData.GetRange(0, COMPANY_ID_BYTE_LENGTH));
                                bool knownCompanyId = CyUtils.SetCellValueEnum(m_manufacturerDataIDCell, companyId);
                                m_manufacturerCustomCell.ValueAsDecimal = 0;
                                if (!knownCompanyId)
                                {
                                    CyUtils.SetCellValueEnum(m_manufacturerDataIDCell, COMPANY_ID_CUSTOM);
                                    m_manufacturerCustomCell.ValueAsDecimal = companyId;
                                }
                                m_manufacturerDataValueCell.Text =
                                    CyUtils.ConvertByteListToDirectHexStr(
                                        adStruct.ADData.GetRange(COMPANY_ID_BYTE_LENGTH,
                                            adStruct.ADData.Count - COMPANY_ID_BYTE_LENGTH));
                            }
                            break;
                        case CyEADType.SERVICE_MANAGER_TK_VALUE:
                            m_tkValueCell.Text = ParsePacketTKValue(adStruct.ADData);
                            break;
                        case CyEADType.PUBLIC_TARGET_ADDRESS:
                        case CyEADType.RANDOM_TARGET_ADDRESS:
                            // Only as many addresses are shown as there are address rows, four per
                            // type; any further addresses in the packet are not displayed.
                            List<string> deviceAddressList = ParsePacketTargetDeviceAddress(adStruct.ADData);
                            for (int j = 0; j < deviceAddressList.Count; j++)
                            {
                                if (j < m_dgvParams.Rows[(int)adType].Rows.Count)
                                {
                                    m_dgvParams.Rows[(int)adType].Rows[j].Cells[1].Value = deviceAddressList[j];
                                }
                            }
                            break;
                        case CyEADType.URI:
                            m_uriCell.Text = ParsePacketUriValue(adStruct.ADData);
                            break;
                        case CyEADType.FLAGS:
                            break;
                        case CyEADType.INDOOR_POSITIONING:
                            break;
                    }
                }
                catch (Exception)
                {
                    string errorText = CyUtils.GetEnumDescriptionFromRes(adType, ResourceGen.EnumADType);
                    MessageBox.Show(string.Format(ResourceGen.ErrorParseAdvPacket, errorText, Title),
                        ResourceGen.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            if (m_packetType == CyEAdvertisementPacketType.SCAN_RESPONSE)
            {
                // in scan response do not allow to send flags
                m_dgvParams.Rows[0].Visible = false;
            }

            m_paramTableUpdate = flag;
        }

        /// <summary>
        /// For the broadcaster role the slave interval, TK and role headers are hidden and
        /// unchecked; for other roles they are shown. Service headers with no sub-rows are hidden,
        /// and the &amp;= only clears Visible, so a hidden header stays hidden. The SM headers are
        /// hidden on every call.
        /// </summary>
        private void UpdateRowsVisibility()
        {
            var hiddenRowIDList = new[] { CyEADType.SLAVE_CONN_INTERVAL, CyEADType.SERVICE_MANAGER_TK_VALUE,
                CyEADType.ROLE };

            bool broadcasterRole = GapRole == CyEGapRole.BROADCASTER;
            for (int i = 0; i < hiddenRowIDList.Length; i++)
            {
                m_dgvParams.Rows[(int)hiddenRowIDList[i]].Visible = !broadcasterRole;
                if (broadcasterRole)
                {
                    m_dgvParams.Rows[(int)hiddenRowIDList[i]].Checked = false;
                }
            }

            // hide service rows with empty sub-rows
            CyTableViewRow row = m_dgvParams.Rows[(int)CyEADType.SERVICE_UUID];
            row.Visible &= row.Rows.Count > 0;
            row = m_dgvParams.Rows[(int)CyEADType.SERVICE_SOLICITATION];
            row.Visible &= row.Rows.Count > 0;
            row = m_dgvParams.Rows[(int)CyEADType.SERVICE_DATA];
            row.Visible &= row.Rows.Count > 0;

            // hide SM rows
            m_dgvParams.Rows[(int)CyEADType.SM_PACKET].Visible = false;
            m_dgvParams.Rows[(int)CyEADType.SM_BEACON].Visible = false;
            m_dgvParams.Rows[(int)CyEADType.SM_PROVISIONING].Visible = false;
        }

        /// <summary>
        /// Returns the lowest numeric AD ID that CyProfileData maps to the given type, or 0 when
        /// none does; for a type mapped from 0x02 to 0x07 it returns 0x02, and the local-name code
        /// adds a variant offset to this base.
        /// </summary>
        private static byte GetFirstIDByADType(CyEADType adType)
        {
            byte ret = 0;
            List<byte> elements = new List<byte>();
            foreach (KeyValuePair<byte, CyEADType> item in CyProfileData.AdTypeIdDict)
            {
                if (item.Value == adType)
                {
                    elements.Add(item.Key);
                }
            }
            if (elements.Count > 0)
            {
                elements.Sort();
                ret = elements[0];
            }
            return ret;
        }

        /// <summary>
        /// Looks up the text for a service UUID or solicitation ID in the semicolon resource list,
        /// indexed by the enum value; any other type yields an empty string.
        /// </summary>
        private string GetADTypeServiceDescription(byte adTypeValue)
        {
            string result = "";
            CyEADType adType = CyProfileData.GetADTypeByID(adTypeValue);
            if (adType == CyEADType.SERVICE_UUID)
            {
                CyEPacketService data = GetServiceUuidTypeByID(adTypeValue);
                string[] strPacketsUuids = ResourceGen.EnumPacketService.Split(new[] { ';' });
                result = strPacketsUuids[(byte)data].Trim();
            }
            else if (adType == CyEADType.SERVICE_SOLICITATION)
            {
                CyEPacketSolicitation data = GetSolicitationTypeByID(adTypeValue);
                string[] strPacketsUuids = ResourceGen.EnumPacketSolicitation.Split(new[] { ';' });
                result = strPacketsUuids[(byte)data].Trim();
            }
            return result;
        }

        /// <summary>
        /// Builds the label queue UpdatePacketTable consumes: for grouped types a group title
        /// followed by one index label per byte. At the end it pads with empty strings until there
        /// is an entry per data byte; an empty structure yields an empty queue.
        /// </summary>
        private Queue<string> GetADDataDescription(CyADStructure adStruct)
        {
            List<byte> intList = adStruct.ADData;
            CyEADType adType = CyProfileData.GetADTypeByID(adStruct.ADType);
            var descList = new Queue<string>();
            if (intList.Count == 0)
            {
                return descList;
            }
            switch (adType)
            {
                case CyEADType.LOCAL_NAME:
                    for (int i = 0; i < intList.Count; i++)
                    {
                        // Each name byte is shown as a quoted character, so 0x41 appears as 'A'.
                        descList.Enqueue(string.Format("'{0}'", Convert.ToChar(intList[i])));
                    }
                    break;
                case CyEADType.FLAGS:
                    string text = ResourceGen.FlagBrEdrNotSupported;
                    // Only the low two bits pick a discovery-mode description; with both clear
                    // only the BR/EDR text appears.
                    int tempData = intList[0] & 3;
                    if (tempData != 0)
                    {
                        text = text + " | " + CyUtils.GetEnumDescriptionFromRes((CyEPacketFlag)tempData, ResourceGen.EnumPacketFlagsFull);
                    }
                    descList.Enqueue(text);
                    break;
                case CyEADType.TX_POWER_LEVEL:
                    {
                        // The text is read from the current configuration, not from the stored
                        // byte.
                        var txPower = GetTxPowerLevel(Parameters.BleConfiguration);
                        descList.Enqueue(txPower + " dBm");
                    }
                    break;
                case CyEADType.SLAVE_CONN_INTERVAL:
                    ushort minStart;
                    ushort minEnd;
                    bool minUndefined, maxUndefined;
                    ParsePacketSlaveInterval(intList, out minUndefined, out minStart, out maxUndefined,
                        out minEnd);
                    // Minimum interval
                    if (minUndefined)
                    {
                        descList.Enqueue(ResourceGen.CellTextUndefined);
                    }
                    else
                    {
                        // Intervals are in units of 1.25 ms, so a raw 24 shows as 30 ms, while
                        // 0xFFFF shows the undefined text.
                        descList.Enqueue((minStart * 1.25).ToString() + " ms");
                    }
                    descList.Enqueue(CyUtils.FormatArrayIndex(0));
                    descList.Enqueue(CyUtils.FormatArrayIndex(1));
                    // Maximum interval
                    if (maxUndefined)
                    {
                        descList.Enqueue(ResourceGen.CellTextUndefined);
                    }
                    else
                    {
                        descList.Enqueue((minEnd * 1.25).ToString() + " ms");
                    }
                    descList.Enqueue(CyUtils.FormatArrayIndex(0));
                    descList.Enqueue(CyUtils.FormatArrayIndex(1));
                    break;
                case CyEADType.SERVICE_UUID:
                    {
                        CyEPacketService serviceUuidType = GetServiceUuidTypeByID(adStruct.ADType);
                        CyEUuidLength uuidLength = GetServiceUuidLength(serviceUuidType);
                        var uuidList = ParsePacketServiceUUIDs(adStruct.ADData, uuidLength);
                        var servicesDesc = GetServiceUuidDesc(uuidList, Packet.IncludedServicesServiceUuid);
                        for (int i1 = 0; i1 < servicesDesc.Count; i1++)
                        {
                            descList.Enqueue(servicesDesc[i1]);
                            // One index label per UUID byte, (int)uuidLength of them, since the
                            // enum's integer value serves as the UUID's byte count.
                            for (int i2 = 0; i2 < (int)uuidLength; i2++)
                            {
                                descList.Enqueue(CyUtils.FormatArrayIndex(i2));
                            }
                        }
                    }
                    break;
                case CyEADType.SERVICE_SOLICITATION:
                    {
                        CyEPacketSolicitation packetSolicitationType = GetSolicitationTypeByID(adStruct.ADType);
                        CyEUuidLength uuidLength = GetServiceSolicitationUuidLength(packetSolicitationType);
                        var uuidList = ParsePacketServiceUUIDs(adStruct.ADData, uuidLength);
                        var servicesDesc = GetServiceUuidDesc(uuidList, Packet.IncludedServicesServiceSolicitation);
                        for (int i1 = 0; i1 < servicesDesc.Count; i1++)
                        {
                            descList.Enqueue(servicesDesc[i1]);
                            for (int i2 = 0; i2 < (int)uuidLength; i2++)
                            {
                                descList.Enqueue(CyUtils.FormatArrayIndex(i2));
                            }
                        }
                    }
                    break;
                case CyEADType.SERVICE_DATA:
                    int uuidLength1 = (int)GetUuidLengthByServiceDataID(adStruct.ADType);
                    // The title names the service from the leading UUID bytes; the remaining bytes
                    // are shown as one hex string with their own index labels starting at 0.
                    string uuidDesc = GetServiceUuidDesc(adStruct, Packet.IncludedServicesServiceData, Parameters.BleConfiguration);
                    descList.Enqueue(uuidDesc);
                    for (int i = 0; i < uuidLength1; i++)
                    {
                        descList.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    string strData = CyUtils.ConvertByteListToDirectHexStr(
                        adStruct.ADData.GetRange(uuidLength1, adStruct.ADData.Count - uuidLength1));
                    descList.Enqueue(strData);
                    for (int i = 0; i < adStruct.ADData.Count - uuidLength1; i++)
                    {
                        descList.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    break;
                case CyEADType.MANUFACTURER_DATA:
                    var companyIdInt =
                        (int)
                            CyHidReportItem.ConvertByteListToInt(
                                adStruct.ADData.GetRange(0, COMPANY_ID_BYTE_LENGTH), true);
                    // An ID absent from the company list is labelled with the other-company text.
                    if (m_companyIdDict.ContainsKey(companyIdInt))
                    {
                        descList.Enqueue(m_companyIdDict[companyIdInt]);
                    }
                    else
                    {
                        descList.Enqueue(ResourceGen.AdvOtherCompany);
                    }
                    for (int i = 0; i < COMPANY_ID_BYTE_LENGTH; i++)
                    {
                        descList.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    string strData1 = CyUtils.ConvertByteListToDirectHexStr(
                        adStruct.ADData.GetRange(COMPANY_ID_BYTE_LENGTH, adStruct.ADData.Count - COMPANY_ID_BYTE_LENGTH));
                    descList.Enqueue(strData1);
                    for (int i = 0; i < adStruct.ADData.Count - COMPANY_ID_BYTE_LENGTH; i++)
                    {
                        descList.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    break;
                case CyEADType.SERVICE_MANAGER_TK_VALUE:
                    descList.Enqueue(ParsePacketTKValue(intList));
                    for (int i = 0; i < adStruct.ADData.Count; i++)
                    {
                        descList.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    break;
                case CyEADType.APPEARANCE:
                    string appearanceStr;
                    GetAppearance(Parameters.BleConfiguration, out appearanceStr);
                    descList.Enqueue(appearanceStr);
                    for (int i = 0; i < adStruct.ADData.Count; i++)
                    {
                        descList.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    break;
                case CyEADType.PUBLIC_TARGET_ADDRESS:
                case CyEADType.RANDOM_TARGET_ADDRESS:
                    var addresses = ParsePacketTargetDeviceAddress(adStruct.ADData);
                    for (int i1 = 0; i1 < adStruct.ADData.Count / 6; i1++)
                    {
                        descList.Enqueue(addresses[i1]);
                        for (int i2 = 0; i2 < 6; i2++)
                        {
                            descList.Enqueue(CyUtils.FormatArrayIndex(i2));
                        }
                    }
                    break;
                case CyEADType.ADVERTISING_INTERVAL:
                    descList.Enqueue(GetFormattedAdvertisingInterval());
                    for (int i = 0; i < adStruct.ADData.Count; i++)
                    {
                        descList.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    break;
                case CyEADType.BLUETOOTH_DEVICE_ADDRESS:
                    // The first byte is the address-type byte that CreateADStructStatic writes as
                    // 0.
                    descList.Enqueue("Public address");
                    descList.Enqueue(m_parameters.BleConfiguration.GapConfiguration.GetFullDeviceAddress());
                    for (int i = 0; i < adStruct.ADData.Count - 1; i++)
                    {
                        descList.Enqueue(CyUtils.FormatArrayIndex(i));
                    }
                    break;
                case CyEADType.ROLE:
                    CyEPacketLERole leRole = GetRole(Parameters.BleConfiguration);
                    descList.Enqueue(m_roleDict[leRole]);
                    break;
                case CyEADType.URI:
                    // URI labels come from GetUriDescription in its own order.
                    var uri = CyUtils.GetUriDescription(intList, m_uriMapDict);
                    for (int i = 0; i < uri.Count; i++)
                    {
                        descList.Enqueue(uri[i]);
                    }
                    break;
                case CyEADType.INDOOR_POSITIONING:
                    CyAdvIpsData ipsData = GetIpsServiceData(Parameters.BleConfiguration);
                    if (ipsData != null)
                    {
                        var list = ipsData.DescriptionList;
                        for (int i = 0; i < list.Count; ++i)
                        {
                            descList.Enqueue(list[i]);
                        }
                    }
                    break;
            }

            // Padding lets every byte row receive a label even when a case enqueued fewer entries
            // than bytes.
            for (int i = descList.Count; i < intList.Count; ++i)
            {
                descList.Enqueue("");
            }

            return descList;
        }

        /// <summary>
        /// Number of groups UpdatePacketTable draws: 0 for empty data, 2 for slave interval, the
        /// UUID count for UUID-list types, 1 for the listed single-value types and 0 for any other.
        /// The caller uses only the slave-interval and UUID-list counts.
        /// </summary>
        private int GetADDataGroupCount(CyADStructure adStruct)
        {
            List<byte> intList = adStruct.ADData;
            CyEADType adType = CyProfileData.GetADTypeByID(adStruct.ADType);
            if (intList.Count == 0)
            {
                return 0;
            }
            int ret = 0;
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
                    ret = 1;
                    break;
                case CyEADType.SLAVE_CONN_INTERVAL:
                    ret = 2;
                    break;
                case CyEADType.SERVICE_UUID:
                    CyEPacketService serviceUuidType = GetServiceUuidTypeByID(adStruct.ADType);
                    CyEUuidLength uuidLength = GetServiceUuidLength(serviceUuidType);
                    // 32 bytes of 128-bit UUIDs give 2; a length that does not divide evenly is
                    // truncated by integer division.
                    ret = adStruct.ADData.Count / (int)uuidLength;
                    break;
                case CyEADType.SERVICE_SOLICITATION:
                    CyEPacketSolicitation packetSolicitationType = GetSolicitationTypeByID(adStruct.ADType);
                    CyEUuidLength uuidLength1 = GetServiceSolicitationUuidLength(packetSolicitationType);
                    ret = adStruct.ADData.Count / (int)uuidLength1;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Names each UUID after a profile service with an equal UUID. When at least one stored ID
        /// exists per UUID, the service must also be in that ID list, which separates services
        /// sharing a UUID. A matched service is removed from the candidates so it is not named
        /// twice, and unmatched UUIDs get an empty string, keeping the result aligned with
        /// uuidList.
        /// </summary>
        private static List<string> GetServiceUuidDesc(List<string> uuidList, List<int> serviceIds,
            BelmeRixConfiguration bleConfig)
        {
            var descUuidList = new List<string>();
            var allServices = bleConfig.Profile.GetAllServices();
            bool serviceIdsListContainsServices = serviceIds.Count >= uuidList.Count;
            for (int i = 0; i < uuidList.Count; ++i)
            {
                bool serviceFound = false;
                for (int j = 0; j < allServices.Count; ++j)
                {
                    if (CyUtils.UuidEqual(uuidList[i], allServices[j].UUID))
                    {
                        if (!serviceIdsListContainsServices || serviceIds.Contains(allServices[j].ID))
                        {
                            descUuidList.Add(string.Format("{0}", allServices[j]));
                            serviceFound = true;
                            allServices.RemoveAt(j);
                            break;
                        }
                    }
                }
                if (!serviceFound)
                {
                    descUuidList.Add("");
                }                
            }
            return descUuidList;
        }

        private List<string> GetServiceUuidDesc(List<string> uuidList, List<int> serviceIds)
        {
            return GetServiceUuidDesc(uuidList, serviceIds, Parameters.BleConfiguration);
        }

        /// <summary>
        /// Describes a service-data structure from its leading UUID bytes alone; returns an empty
        /// string when nothing matches.
        /// </summary>
        public static string GetServiceUuidDesc(CyADStructure adStruct, List<int> serviceIds,
            BelmeRixConfiguration bleConfig)
        {
            string ret = string.Empty;
            int uuidLength = (int)GetUuidLengthByServiceDataID(adStruct.ADType);
            var serviceUuidList = ParsePacketServiceUUIDs(adStruct.ADData.GetRange(0, uuidLength),
                (CyEUuidLength)uuidLength);
            var list = GetServiceUuidDesc(serviceUuidList, serviceIds, bleConfig);
            if (list.Count > 0)
            {
                ret = list[0];
            }
            return ret;
        }

        /// <summary>
        /// Rebuilds the first structure of the given AD type from the configuration in place,
        /// keeping its position. For flags in a discoverable advertisement packet that lacks them,
        /// a new flags structure is inserted at the front; other missing types are not added.
        /// </summary>
        public static void UpdatePacketADType(CyEADType adType, CyAdvertisementPacket packet,
            BelmeRixConfiguration bleConfig, CyPeripheralConfiguration peripheralConfig)
        {
            bool found = false;
            for (int i = 0; i < packet.Items.Count; i++)
            {
                if (CyProfileData.GetADTypeByID(packet.Items[i].ADType) == adType)
                {
                    CyADStructure adStruct = CreateADStructStatic(adType, bleConfig,
                        peripheralConfig,
                        packet.Items[i]);
                    packet.Items.RemoveAt(i);
                    packet.Items.Insert(i, adStruct);
                    found = true;
                    break;
                }
            }
            if (adType == CyEADType.FLAGS && packet.PacketType == CyEAdvertisementPacketType.ADVERTISEMENT &&
                peripheralConfig.AdvertisementConfig.AdvDiscoveryMode != CyEDiscoveryMode.NON_DISCOVERABLE &&
                !found)
            {
                CyADStructure adStruct = CreateADStructStatic(adType, bleConfig, peripheralConfig, null);
                packet.Items.Insert(0, adStruct);
            }
        }

        /// <summary>
        /// Builds a structure from the configuration alone. existingAdStruct is used only for the
        /// local name, to keep the stored variant and short length; without it the local-name
        /// structure stays empty. Types not handled here get the base ID and no data.
        /// </summary>
        private static CyADStructure CreateADStructStatic(CyEADType adType, BelmeRixConfiguration bleConfig,
            CyPeripheralConfiguration peripheralConfig, CyADStructure existingAdStruct)
        {
            var adStruct = new CyADStructure();
            adStruct.ADType = GetFirstIDByADType(adType);

            switch (adType)
            {
                case CyEADType.LOCAL_NAME:
                    if (existingAdStruct != null)
                    {
                        // An existing SHORTENED name of 4 bytes and a device name of 10 bytes
                        // produce the first 4 bytes of the name.
                        var localNameType = (CyEPacketLocalName)(existingAdStruct.ADType - GetFirstIDByADType(adType));
                        adStruct.ADType += (byte)localNameType;
                        List<byte> nameList = GetDeviceName(bleConfig);
                        if (localNameType == CyEPacketLocalName.SHORTENED)
                        {
                            int length = existingAdStruct.ADData.Count;
                            if (length < nameList.Count)
                            {
                                nameList.RemoveRange(length, nameList.Count - length);
                            }
                        }
                        adStruct.ADData.AddRange(nameList);
                    }
                    break;
                case CyEADType.FLAGS:
                    // 0x04 is set in every flags byte, matching the BR/EDR text the packet view
                    // shows for flags; the discovery-mode bits are ORed in only when discoverable.
                    byte advFlags = 0x04;
                    CyEPacketFlag discoveryMode;
                    bool discoverableMode = GetDiscoveryMode(peripheralConfig, out discoveryMode);
                    if (discoverableMode)
                    {
                        advFlags |= (byte)discoveryMode;
                    }
                    adStruct.ADData.Add(advFlags);
                    break;
                case CyEADType.TX_POWER_LEVEL:
                    var txLevel = GetTxPowerLevel(bleConfig);
                    // The sbyte is cast, so a negative level is stored in two's complement; -4 dBm
                    // becomes 0xFC.
                    adStruct.ADData.Add((byte)txLevel);
                    break;
                case CyEADType.SLAVE_CONN_INTERVAL:
                    CyConnectionConfig connectionConfig = GetSlaveConnInt(bleConfig);
                    // Minimum then maximum, two bytes each, from the API form of the preferred
                    // connection parameters.
                    adStruct.ADData.AddRange(CyUtils.ConvertIntToByteList(connectionConfig.ConnectionIntervalApi.Minimum, 2));
                    adStruct.ADData.AddRange(CyUtils.ConvertIntToByteList(connectionConfig.ConnectionIntervalApi.Maximum, 2));
                    break;
                case CyEADType.APPEARANCE:
                    var appearance = GetAppearance(bleConfig, out string appearanceStr);
                    adStruct.ADData.AddRange(appearance);
                    break;
                case CyEADType.ADVERTISING_INTERVAL:
                    adStruct.ADData.AddRange(
                        CyUtils.ConvertIntToByteList(peripheralConfig.AdvertisementConfig.AdvIntervalApi, 2));
                    break;
                case CyEADType.BLUETOOTH_DEVICE_ADDRESS:
                    // A leading 0 is the address-type byte, followed by the configured device
                    // address bytes.
                    adStruct.ADData.Add(0);
                    adStruct.ADData.AddRange(bleConfig.GapConfiguration.GetDeviceAddressByteListValue());
                    break;
                case CyEADType.ROLE:
                    var leRole = GetRole(bleConfig);
                    adStruct.ADData.Add((byte)leRole);
                    break;
                case CyEADType.INDOOR_POSITIONING:
                    var ipsData = GetIpsServiceData(bleConfig);
                    if (ipsData != null)
                    {
                        adStruct.ADData.AddRange(ipsData.ByteArrayValue);
                    }
                    break;
            }
            return adStruct;
        }

        /// <summary>
        /// Builds a structure for one AD type from cell values, handing configuration-derived types
        /// to CreateADStructStatic. A missing or unparseable value leaves the data empty, so
        /// UpdatePacketFromUI omits that structure.
        /// </summary>
        private CyADStructure CreateADStruct(CyEADType adType)
        {
            var adStruct = new CyADStructure();
            adStruct.ADType = GetFirstIDByADType(adType);

            switch (adType)
            {
                case CyEADType.LOCAL_NAME:
                    {
                        // The local-name type from the combo is added to the base ID to select the
                        // variant ID.
                        var localNameType = CyUtils.GetCellValueEnum<CyEPacketLocalName>(m_localNameTypeCell);
                        adStruct.ADType += (byte)localNameType;
                        List<byte> nameList = GetDeviceName(Parameters.BleConfiguration);
                        if (localNameType == CyEPacketLocalName.SHORTENED)
                        {
                            int length = (int)m_shortNameCell.ValueAsDecimal;
                            if (length < nameList.Count)
                            {
                                nameList.RemoveRange(length, nameList.Count - length);
                            }
                        }
                        adStruct.ADData.AddRange(nameList);
                    }
                    break;

                case CyEADType.MANUFACTURER_DATA:
                    {
                        // Parse payload
                        List<byte> payload;
                        // The payload is parsed first but appended only after the company ID and
                        // only when it parsed without error; on error the structure carries the ID
                        // alone, and with no combo selection it stays empty.
                        CyCustErr payloadError = ParseAdCellValue(m_manufacturerDataValueCell, out payload);

                        // Parse company ID
                        if (m_manufacturerDataIDCell.SelectedItem != null) // If ID combo box initialized
                        {
                            int companyId = CyUtils.GetCellValueEnum<int>(m_manufacturerDataIDCell);
                            if (companyId == COMPANY_ID_CUSTOM)
                            {
                                companyId = (int)m_manufacturerCustomCell.ValueAsDecimal;
                            }
                            var companyIdList = CyHidReportItem.ConvertIntToByteList(companyId, true);
                            for (int i = companyIdList.Count; i < COMPANY_ID_BYTE_LENGTH; ++i)
                            {
                                companyIdList.Add(0); // Pad to COMPANY_ID_BYTE_LENGTH with zeroes
                            }
                            adStruct.ADData.AddRange(companyIdList);

                            // Parse errors in payload
                            if (payloadError.IsOK)
                            {
                                adStruct.ADData.AddRange(payload);
                            }
                        }
                    }
                    break;

                case CyEADType.SERVICE_MANAGER_TK_VALUE:
                    {
                        List<byte> valueList;
                        CyCustErr err = ParseAdCellValue(m_tkValueCell, out valueList);
                        if (err.IsOK && valueList.Count == TK_VALUE_BYTE_LENGTH)
                        {
                            adStruct.ADData.AddRange(valueList);
                        }
                    }
                    break;

                case CyEADType.PUBLIC_TARGET_ADDRESS:
                case CyEADType.RANDOM_TARGET_ADDRESS:
                    {
                        List<CyTableViewTextCell> cells = adType == CyEADType.PUBLIC_TARGET_ADDRESS
                            ? m_publicTargetAddressCells
                            : m_randomTargetAddressCells;

                        // Each address cell that parses adds its bytes in list order; cells with
                        // empty text add nothing.
                        for (int i = 0; i < cells.Count; ++i)
                        {
                            List<byte> valueList;
                            CyCustErr err = ParseAdCellValue(cells[i], out valueList);
                            if (err.IsOK)
                            {
                                adStruct.ADData.AddRange(valueList);
                            }
                        }
                    }
                    break;

                case CyEADType.URI:
                    var urlList = CyUtils.ConvertUriToByteList(m_uriCell.Text, m_uriMapDict);
                    adStruct.ADData.AddRange(urlList);
                    break;

                case CyEADType.SM_PACKET:
                case CyEADType.SM_BEACON:
                case CyEADType.SM_PROVISIONING:
                    break;

                // values taken from the configuration
                case CyEADType.APPEARANCE:
                case CyEADType.ADVERTISING_INTERVAL:
                case CyEADType.BLUETOOTH_DEVICE_ADDRESS:
                case CyEADType.ROLE:
                case CyEADType.INDOOR_POSITIONING:
                default:
                    // Configuration-derived and any unlisted types are built by
                    // CreateADStructStatic with no existing structure.
                    adStruct = CreateADStructStatic(adType, Parameters.BleConfiguration, m_peripheralConfig, null);
                    break;
            }

            return adStruct;
        }

        /// <summary>
        /// For UUID-list and solicitation types, groups the selected UUIDs by length and emits one
        /// structure per non-empty group, UUID bytes in row order. With nothing selected it returns
        /// one empty structure with the base ID, which the caller drops.
        /// </summary>
        private List<CyADStructure> CreateADStructList(CyEADType adType)
        {
            if (adType == CyEADType.SERVICE_DATA)
            {
                return CreateADStructListServiceData();
            }

            var adStructList = new List<CyADStructure>();

            CyEGattRole serviceRole = adType == CyEADType.SERVICE_SOLICITATION ?
                CyEGattRole.CLIENT : CyEGattRole.SERVER;
            var uuidList1 = GetSelectedServiceUuidDict(m_dgvParams.Rows[(int)adType].Rows, serviceRole);//uuids of selected
            var uuidList2 = GetAllServiceUuidDict(serviceRole);//all

            foreach (var kvp in uuidList1)
            {
                if (kvp.Value.Count == 0)
                {
                    continue;
                }
                var adStruct = new CyADStructure();
                adStructList.Add(adStruct);

                for (int i = 0; i < kvp.Value.Count; i++)
                {
                    // The hex digit count halved gives the byte count, so a four-digit 16-bit UUID
                    // yields 2 bytes.
                    adStruct.ADData.AddRange(CyUtils.UUIDToHexByteList(kvp.Value[i], kvp.Value[i].Length / 2));
                }

                switch (adType)
                {
                    case CyEADType.SERVICE_UUID:

                        // The complete-list ID (3, 5 or 7) is used when every profile service of
                        // that length is selected, otherwise the incomplete-list ID (2, 4 or 6);
                        // two of three 16-bit services selected give ID 2.
                        bool allServicesSelected = uuidList1[kvp.Key].Count == uuidList2[kvp.Key].Count;

                        switch (kvp.Key)
                        {
                            case CyEUuidLength.BIT_16:
                                adStruct.ADType = allServicesSelected ? (byte)3 : (byte)2;
                                break;

                            case CyEUuidLength.BIT_32:
                                adStruct.ADType = allServicesSelected ? (byte)5 : (byte)4;
                                break;

                            case CyEUuidLength.BIT_128:
                                adStruct.ADType = allServicesSelected ? (byte)7 : (byte)6;
                                break;
                        }
                        break;

                    case CyEADType.SERVICE_SOLICITATION:
                        switch (kvp.Key)
                        {
                            case CyEUuidLength.BIT_16:
                                // Solicitation IDs by UUID length are 0x14, 0x1F and 0x15 for 16,
                                // 32 and 128 bits, the same pairs GetSolicitationTypeByID maps
                                // back.
                                adStruct.ADType = 0x14;
                                break;

                            case CyEUuidLength.BIT_32:
                                adStruct.ADType = 0x1F;
                                break;

                            case CyEUuidLength.BIT_128:
                                adStruct.ADType = 0x15;
                                break;
                        }
                        break;
                }
            }
            if (adStructList.Count == 0)
            {
                var s = new CyADStructure();
                s.ADType = GetFirstIDByADType(adType);
                adStructList.Add(s);
            }

            return adStructList;
        }

        /// <summary>
        /// Emits one service-data structure per checked sub-row: UUID bytes first, then the parsed
        /// data string or four WPT bytes, with the AD ID taken from the UUID length. A typed-in
        /// UUID that fails to parse, or a service no longer among the profile's server services,
        /// skips the row.
        /// </summary>
        private List<CyADStructure> CreateADStructListServiceData()
        {
            List<CyADStructure> adStructList = new List<CyADStructure>();

            for (int i = 0; i < m_dgvParams.Rows[(int)CyEADType.SERVICE_DATA].Rows.Count; ++i)
            {
                CyTableViewRow serviceDataRow = m_dgvParams.Rows[(int)CyEADType.SERVICE_DATA].Rows[i];
                if (!serviceDataRow.Checked)
                {
                    continue;
                }

                List<byte> serviceUuidBytes;
                CyEUuidLength serviceUuidLength;
                var serviceExt = serviceDataRow.Tag as CyServiceExt;
                if (serviceDataRow.Tag != null &&
                    serviceDataRow.Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    // We're handling an AD type entry containing arbitrary UUIDs
                    string uuidStr = ((CyTableViewTextCell)serviceDataRow.Cells[1]).Text;
                    if (!CyUtils.ParseUUID(ref uuidStr, out serviceUuidLength))
                    {
                        continue;
                    }
                    serviceUuidBytes = CyUtils.UUIDToHexByteList(uuidStr, (int)serviceUuidLength);
                }
                else if (serviceExt != null)
                {
                    if (!Parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.SERVER).Contains(serviceExt))
                    {
                        continue;
                    }
                    serviceUuidBytes = CyUtils.UUIDToHexByteList(serviceExt.UUID, (int)serviceExt.UUIDLength);
                    serviceUuidLength = serviceExt.UUIDLength;
                }
                else
                {
                    // A row with neither tag gets no UUID bytes and the 16-bit service-data ID.
                    serviceUuidBytes = new List<byte>();
                    serviceUuidLength = CyEUuidLength.BIT_16;
                }

                CyADStructure adStruct = new CyADStructure();
                adStructList.Add(adStruct);

                adStruct.ADData.AddRange(serviceUuidBytes);

                if (serviceDataRow.Rows.Count == 1)
                {
                    // Parse simple string content
                    var contentCell = (CyTableViewTextCell)serviceDataRow.Rows[0].Cells[1];
                    List<byte> serviceDataBytes;
                    var res = ParseAdCellValue(contentCell, out serviceDataBytes);
                    if (res.IsOK)
                    {
                        adStruct.ADData.AddRange(serviceDataBytes);
                    }
                }
                else if (serviceExt != null &&
                         serviceExt.StringID == "org.bluetooth.service.wireless_power_transfer")
                {
                    // WPT

                    // 1. handle
                    List<byte> handleBytes = new List<byte>();
                    ushort handle = GetWptServiceHandle();
                    handleBytes.AddRange(CyUtils.ConvertIntToByteList(handle, 2));
                    adStruct.ADData.AddRange(handleBytes);
                    // 2. power
                    byte newPower = (byte)(GetTxPowerLevel(Parameters.BleConfiguration) - -20);
                    byte gain = (byte)CyUtils.GetCellValueEnum<int>(m_wpPruGainCell);
                    adStruct.ADData.Add((byte)((newPower << 3) | gain));
                    // 3. bits
                    byte bitValues = 0;
                    // Flag byte layout: time-set support in bit 2, OVP status in bit 3, reboot in
                    // bit 4, impedance shift from bit 5 up; ParseWptServiceData reads the same
                    // positions.
                    bitValues |= (byte)(((byte)CyUtils.GetCellValueEnum<CyEWptBit>(m_wpTimeSetSupportCell)) << 2);
                    bitValues |= (byte)(((byte)CyUtils.GetCellValueEnum<CyEWptBit>(m_wpOvpStatusCell)) << 3);
                    bitValues |= (byte)(((byte)CyUtils.GetCellValueEnum<CyEWptBit>(m_wpRebootCell)) << 4);
                    bitValues |= (byte)(((byte)CyUtils.GetCellValueEnum<CyEWptImpedanceShift>(m_wpImpedanceShiftCell)) << 5);
                    adStruct.ADData.Add(bitValues);
                }

                switch (serviceUuidLength)
                {
                    case CyEUuidLength.BIT_16:
                        // Service-data IDs by UUID length are 0x16, 0x20 and 0x21;
                        // GetUuidLengthByServiceDataID maps them back.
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

            return adStructList;
        }

        /// <summary>
        /// Collects UUIDs of checked sub-rows into lists keyed by UUID length. Typed-in UUIDs go
        /// under the length ParseUUID reports, and a profile service counts only if it is still
        /// among the profile's services for the role. All three keys are present in the result,
        /// possibly with empty lists.
        /// </summary>
        private Dictionary<CyEUuidLength, List<string>> GetSelectedServiceUuidDict(CyTableViewRowCollection rows,
            CyEGattRole serviceRole)
        {
            var dict = new Dictionary<CyEUuidLength, List<string>>();
            dict.Add(CyEUuidLength.BIT_16, new List<string>());
            dict.Add(CyEUuidLength.BIT_32, new List<string>());
            dict.Add(CyEUuidLength.BIT_128, new List<string>());
            for (int i = 0; i < rows.Count; i++)
            {
                CyTableViewRow row = rows[i];
                if (row.Checked)
                {
                    if (row.Tag != null &&
                        row.Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                    {
                        // We're handling an AD type entry containing arbitrary UUIDs
                        var cell = (CyTableViewTextCell)row.Cells[1];
                        string uuidStr = cell.Text;
                        CyEUuidLength uuidLen;
                        if (CyUtils.ParseUUID(ref uuidStr, out uuidLen))
                        {
                            dict[uuidLen].Add(uuidStr);
                        }
                    }
                    else if (row.Tag is CyServiceExt)
                    {
                        var service = (CyServiceExt)row.Tag;
                        if (!Parameters.BleConfiguration.Profile.GetAllServices(serviceRole).Contains(service))
                        {
                            continue;
                        }
                        dict[service.UUIDLength].Add(service.UUID);
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// Lists every profile service UUID for the role by length; CreateADStructList compares
        /// counts with it to decide whether a selection is complete.
        /// </summary>
        private Dictionary<CyEUuidLength, List<string>> GetAllServiceUuidDict(CyEGattRole serviceRole)
        {
            var dict = new Dictionary<CyEUuidLength, List<string>>();
            dict.Add(CyEUuidLength.BIT_16, new List<string>());
            dict.Add(CyEUuidLength.BIT_32, new List<string>());
            dict.Add(CyEUuidLength.BIT_128, new List<string>());

            List<CyProfileTreeItem> allServices = m_parameters.BleConfiguration.Profile.GetAllServices(serviceRole);
            for (int i = 0; i < allServices.Count; i++)
            {
                dict[allServices[i].UUIDLength].Add(allServices[i].UUID);
            }
            return dict;
        }

        /// <summary>
        /// Maps a service UUID AD ID to its list kind; an ID outside 0x02 to 0x07 falls back to
        /// MORE_16_UUID.
        /// </summary>
        private CyEPacketService GetServiceUuidTypeByID(byte id)
        {
            CyEPacketService type = CyEPacketService.MORE_16_UUID;
            switch (id)
            {
                case 0x02:
                    type = CyEPacketService.MORE_16_UUID;
                    break;
                case 0x04:
                    type = CyEPacketService.MORE_32_UUID;
                    break;
                case 0x06:
                    type = CyEPacketService.MORE_128_UUID;
                    break;
                case 0x03:
                    type = CyEPacketService.COMPLETE_16_UUID;
                    break;
                case 0x05:
                    type = CyEPacketService.COMPLETE_32_UUID;
                    break;
                case 0x07:
                    type = CyEPacketService.COMPLETE_128_UUID;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Maps a solicitation AD ID to its UUID kind; an ID other than 0x14, 0x1F or 0x15 falls
        /// back to UUID_16_BIT.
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
        /// Maps a service-data AD ID to its UUID length; an ID other than 0x16, 0x20 or 0x21 falls
        /// back to BIT_16.
        /// </summary>
        private static CyEUuidLength GetUuidLengthByServiceDataID(byte id)
        {
            CyEUuidLength uuidLength = CyEUuidLength.BIT_16;
            switch (id)
            {
                case 0x16:
                    uuidLength = CyEUuidLength.BIT_16;
                    break;

                case 0x20:
                    uuidLength = CyEUuidLength.BIT_32;
                    break;

                case 0x21:
                    uuidLength = CyEUuidLength.BIT_128;
                    break;
            }
            return uuidLength;
        }

        /// <summary>
        /// Name bytes come from the GAP device name characteristic; the list is empty when the
        /// profile has none.
        /// </summary>
        private static List<byte> GetDeviceName(BelmeRixConfiguration bleConfig)
        {
            List<byte> name = new List<byte>();
            CyCharacteristicExt deviceNameChar = CyProfileData.GetGapCharacteristic(bleConfig.Profile, "org.bluetooth.characteristic.gap.device_name");
            if (deviceNameChar != null)
            {
                name = deviceNameChar.ConvertValueToByteList();
            }
            return name;
        }

        private static sbyte GetTxPowerLevel(BelmeRixConfiguration bleConfig)
        {
            return bleConfig.GapConfiguration.TxPowerLevelAdvScan;
        }

        /// <summary>
        /// Returns the appearance characteristic bytes and, through appearanceStr, the enum text of
        /// its first field; the text stays empty when there is no field or the value has no
        /// dictionary entry.
        /// </summary>
        private static List<byte> GetAppearance(BelmeRixConfiguration bleConfig, out string appearanceStr)
        {
            var ret = new List<byte>();
            appearanceStr = "";
            CyCharacteristicExt appearanceChar = CyProfileData.GetGapCharacteristic(bleConfig.Profile, "org.bluetooth.characteristic.gap.appearance");
            if (appearanceChar != null)
            {
                ret = appearanceChar.ConvertValueToByteList();
                if (appearanceChar.FieldList.Count > 0)
                {
                    var field = appearanceChar.FieldList[0];
                    if (field.EnumDictionary.ContainsKey(field.EnumValue))
                    {
                        appearanceStr = field.EnumDictionary[field.EnumValue];
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Slave interval values come from the profile's preferred connection parameter data.
        /// </summary>
        private static CyConnectionConfig GetSlaveConnInt(BelmeRixConfiguration bleConfig)
        {
            CyConnectionConfig connectionConfig = bleConfig.Profile.GetPpcp();
            return connectionConfig;
        }

        /// <summary>
        /// Returns true for LIMITED or GENERAL discovery. The out flag is LIMITED only for LIMITED
        /// and GENERAL otherwise, including the non-discoverable case, so callers use it only when
        /// the result is true.
        /// </summary>
        private static bool GetDiscoveryMode(CyPeripheralConfiguration peripheralConfig,
            out CyEPacketFlag packetDiscoveryMode)
        {
            CyEDiscoveryMode discoveryMode = peripheralConfig.AdvertisementConfig.AdvDiscoveryMode;
            bool flag = discoveryMode == CyEDiscoveryMode.LIMITED || discoveryMode == CyEDiscoveryMode.GENERAL;
            packetDiscoveryMode = (discoveryMode == CyEDiscoveryMode.LIMITED
                ? CyEPacketFlag.LIMITED
                : CyEPacketFlag.GENERAL);
            return flag;
        }

        /// <summary>
        /// PERIPHERAL_CENTRAL results only when both GAP roles are set; every other combination,
        /// central alone included, gives PERIPHERAL.
        /// </summary>
        private static CyEPacketLERole GetRole(BelmeRixConfiguration bleConfig)
        {
            CyEPacketLERole ret = CyEPacketLERole.PERIPHERAL;
            if (bleConfig.GapConfiguration.IsGapRolePeripheral && bleConfig.GapConfiguration.IsGapRoleCentral)
            {
                ret = CyEPacketLERole.PERIPHERAL_CENTRAL;
            }
            return ret;
        }

        /// <summary>
        /// Both 16-bit list kinds map to BIT_16, and likewise for 32 and 128 bits; unknown kinds
        /// default to BIT_16.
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
            }
            return length;
        }

        /// <summary>
        /// Checks the sub-rows whose services appear in uuids. Each match removes that UUID from
        /// the caller's list, so two stored copies of one UUID check two different rows. A typed-in
        /// UUID row takes the first UUID still unmatched and ends the scan. When at least one
        /// stored ID exists per UUID, a service row matches only if its ID is among them.
        /// </summary>
        private static void CheckServicesRows(CyTableViewRowCollection rows, List<string> uuids, List<int> serviceIds)
        {
            bool serviceIdsListContainsServices = serviceIds.Count >= uuids.Count;

            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i].Tag != null && rows[i].Tag.ToString() == TAG_EXTRA_SERVICE_UUID && uuids.Count > 0)
                {
                    rows[i].Checked = true;
                    ((CyTableViewTextCell)rows[i].Cells[1]).Text = uuids[0];
                    break;
                }
                if (rows[i].Tag is CyProfileTreeItem)
                {
                    var service = (CyProfileTreeItem)rows[i].Tag;

                    for (int j = 0; j < uuids.Count; ++j)
                    {
                        if (CyUtils.UuidEqual(uuids[j], service.UUID))
                        {
                            if (!serviceIdsListContainsServices || serviceIds.Contains(service.ID))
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
        /// Finds and checks the sub-row for one service-data UUID, returning its index or -1. A
        /// typed-in UUID row reached before any match takes the UUID. With stored IDs a service row
        /// matches only if its ID is stored and it is still unchecked, so repeated service data for
        /// one UUID fills successive instances; with none, the first equal UUID wins.
        /// </summary>
        private static int CheckServiceRow(CyTableViewRowCollection rows, string uuid, List<int> serviceIds)
        {
            int foundIndex = -1;
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i].Tag != null && rows[i].Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    rows[i].Checked = true;
                    ((CyTableViewTextCell)rows[i].Cells[1]).Text = uuid;
                    foundIndex = i;
                    break;
                }
                if (rows[i].Tag is CyProfileTreeItem)
                {
                    var service = (CyProfileTreeItem)rows[i].Tag;
                    if (CyUtils.UuidEqual(uuid, service.UUID))
                    {
                        if (serviceIds.Count == 0 || (serviceIds.Contains(service.ID) && !rows[i].Checked))
                        {
                            rows[i].Checked = true;
                            foundIndex = i;
                            break;
                        }
                    }
                }
            }
            return foundIndex;
        }

        /// <summary>
        /// Shows or hides a row by attaching it to or detaching it from the parent, and expands the
        /// parent on attach so the new row is seen; the Contains check keeps a row from being added
        /// twice.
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
        /// Returns an empty string once the queue is exhausted, so a short label list never stops
        /// rendering.
        /// </summary>
        private string GetNextElem(Queue<string> descQueue)
        {
            var nextElem = string.Empty;
            if (descQueue.Count != 0)
            {
                nextElem = descQueue.Dequeue();
            }
            return nextElem;
        }

        /// <summary>
        /// Puts a warning on each checked header whose AD type has no structure in the stored
        /// packet and clears it on unchecked headers. A checked TK header with an invalid value
        /// builds an empty structure, which is dropped, so that header is marked.
        /// </summary>
        private void ValidateAdTypePacketEntry()
        {
            for (int i = 0; i < m_dgvParams.Rows.Count; i++)
            {
                CyTableViewRow ipsRow = m_dgvParams.Rows[i];
                if (ipsRow.Checked)
                {
                    var adType = (CyEADType)ipsRow.Index;
                    bool found = false;
                    for (int j = 0; j < Packet.Items.Count; j++)
                    {
                        CyEADType aType = CyProfileData.GetADTypeByID(Packet.Items[j].ADType);
                        if (adType == aType)
                        {
                            found = true;
                            break;
                        }
                    }
                    string errorText = found ? string.Empty : ResourceGen.MsgEmptyAdType;
                    ipsRow.Cells[0].ErrorText = errorText;
                }
                else
                {
                    ipsRow.Cells[0].ErrorText = string.Empty;
                }
            }
        }

        /// <summary>
        /// The params title follows the packet type in the same way as Title, each ending with a
        /// colon.
        /// </summary>
        private void SetTitle()
        {
            m_lblPackeTitle.Text = Title + ":";
            m_lblParamsTitle.Text = (m_packetType == CyEAdvertisementPacketType.ADVERTISEMENT)
                ? ResourceGen.AdvertisementParamTitle + ":"
                : ResourceGen.ScanResponseParamTitle + ":";
        }

        /// <summary>
        /// Shows the configuration's AdvInterval with the ms unit, while the packet bytes are built
        /// from AdvIntervalApi.
        /// </summary>
        private string GetFormattedAdvertisingInterval()
        {
            double advFormattedInterval = m_peripheralConfig.AdvertisementConfig.AdvInterval;
            return advFormattedInterval + " " + ResourceGen.UnitTimems;
        }

        /// <summary>
        /// Splits data into UUIDs of the given byte length; when the length does not divide the
        /// data evenly the list is empty, as for 5 bytes of 16-bit UUIDs.
        /// </summary>
        private static List<string> ParsePacketServiceUUIDs(List<byte> adData, CyEUuidLength uuidLength)
        {
            var list = new List<string>();
            if (adData.Count % (int)uuidLength == 0)
            {
                for (int i = 0; i < adData.Count; i += (int)uuidLength)
                {
                    var guidHexBytes = adData.GetRange(i, (int)uuidLength);
                    list.Add(CyUtils.HexByteListToUUID(guidHexBytes));
                }
            }

            return list;
        }

        /// <summary>
        /// Empty data gives an empty string; otherwise the bytes as direct hex text.
        /// </summary>
        private static string ParsePacketTKValue(List<byte> adData)
        {
            string value = "";
            if (adData.Count > 0)
            {
                value = CyUtils.ConvertByteListToDirectHexStr(adData);
            }

            return value;
        }

        /// <summary>
        /// Decodes URI bytes through the scheme map; empty data gives an empty string.
        /// </summary>
        private string ParsePacketUriValue(List<byte> adData)
        {
            string value = "";
            if (adData.Count > 0)
            {
                value = CyUtils.ConvertByteListToUriStr(adData, m_uriMapDict, true);
            }

            return value;
        }

        /// <summary>
        /// Reads two 2-byte values and compares each with 0xFFFF; with fewer than four bytes both
        /// stay undefined and zero.
        /// </summary>
        private static void ParsePacketSlaveInterval(List<byte> adData, out bool minUndefined, out ushort min,
            out bool maxUndefined, out ushort max)
        {
            minUndefined = true;
            maxUndefined = true;
            min = 0;
            max = 0;
            if (adData.Count >= 4)
            {
                ushort minStart = Convert.ToUInt16(CyUtils.ConvertByteListToHexStr(adData.GetRange(0, 2)), 16);
                ushort minEnd = Convert.ToUInt16(CyUtils.ConvertByteListToHexStr(adData.GetRange(2, 2)), 16);
                if (minStart != SLAVE_INTERVAL_UNDEFINED)
                {
                    minUndefined = false;
                    min = minStart;
                }
                if (minEnd != SLAVE_INTERVAL_UNDEFINED)
                {
                    maxUndefined = false;
                    max = minEnd;
                }
            }
        }

        /// <summary>
        /// Formats each six-byte group as a full device address; trailing bytes short of six are
        /// ignored.
        /// </summary>
        private static List<string> ParsePacketTargetDeviceAddress(List<byte> adData)
        {
            var list = new List<string>();
            if (adData.Count > 0)
            {
                for (int i = 0; i < adData.Count / 6; i++)
                {
                    string uuids = CyUtils.HexByteListToUUID(adData.GetRange(i * 6, 6));
                    list.Add(CyGapConfiguration.GetFullDeviceAddress(uuids));
                }
            }

            return list;
        }

        /// <summary>
        /// Loads WPT service data into the WPT cells only when it is exactly four bytes; otherwise
        /// nothing changes. The power bits are not read back, only the gain in the low three bits
        /// of byte 2 and the flags in byte 3.
        /// </summary>
        private void ParseWptServiceData(List<byte> data)
        {
            if (data.Count != 4)
            {
                return;
            }

            string handleVal = CyUtils.ConvertByteListToHexStr(data.GetRange(0, 2));
            m_wpServiceHandleRow.Cells[1].Value = "0x" + handleVal;

            byte gainVal = (byte)((byte)(data[2] & 0x07));
            CyUtils.SetCellValueEnum<int>(m_wpPruGainCell, gainVal);
            byte bits = data[3];
            int impedanceShift = (bits >> 5);
            int reboot = (bits >> 4) & 0x01;
            int ovpStatus = (bits >> 3) & 0x01;
            int timeSetSupport = (bits >> 2) & 0x01;
            CyUtils.SetCellValueEnum(m_wpImpedanceShiftCell, (CyEWptImpedanceShift)impedanceShift);
            CyUtils.SetCellValueEnum(m_wpRebootCell, (CyEWptBit)reboot);
            CyUtils.SetCellValueEnum(m_wpOvpStatusCell, (CyEWptBit)ovpStatus);
            CyUtils.SetCellValueEnum(m_wpTimeSetSupportCell, (CyEWptBit)timeSetSupport);
        }

        /// <summary>
        /// Regenerates GATT handles for the whole profile before reading the WPT service handle, so
        /// it matches the current attribute layout; returns 0 when the profile has no WPT server
        /// service.
        /// </summary>
        private ushort GetWptServiceHandle()
        {
            ushort handle = 0;
            List<CyProfileTreeItem> serviceList = Parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.SERVER);
            for (int i = 0; i < serviceList.Count; ++i)
            {
                if (serviceList[i].StringID == "org.bluetooth.service.wireless_power_transfer")
                {
                    CyApiUtils.GenerateHandles(m_parameters.BleConfiguration.Profile);
                    handle = serviceList[i].GattInfo.Handle;
                    break;
                }
            }
            return handle;
        }

        /// <summary>
        /// Takes the first indoor positioning server service and builds its advertising data with
        /// the current TX power; the result may be null, which every caller here checks.
        /// </summary>
        private static CyAdvIpsData GetIpsServiceData(BelmeRixConfiguration bleConfig)
        {
            var serviceList = bleConfig.Profile.GetAllServices(CyEGattRole.SERVER);
            var ipsService = serviceList.FirstOrDefault(x => x.StringID == "org.bluetooth.service.indoor_positioning") as CyServiceExt;
            var txPower = GetTxPowerLevel(bleConfig);
            var ipsData = CyAdvIpsData.Create(ipsService, txPower);
            return ipsData;
        }

        /// <summary>
        /// Records the profile IDs of checked service sub-rows in the packet so a later load can
        /// tell apart services sharing a UUID.
        /// </summary>
        private void StoreServiceIds()
        {
            Packet.IncludedServicesServiceUuid = StoreServiceIds((int)CyEADType.SERVICE_UUID);
            Packet.IncludedServicesServiceSolicitation = StoreServiceIds((int)CyEADType.SERVICE_SOLICITATION);
            Packet.IncludedServicesServiceData = StoreServiceIds((int)CyEADType.SERVICE_DATA);
        }

        /// <summary>
        /// An unchecked header yields an empty list, which CheckServiceRow reads as no stored IDs.
        /// </summary>
        private List<int> StoreServiceIds(int rowIndex)
        {
            var ids = new List<int>();
            if (m_dgvParams.Rows[rowIndex].Checked)
            {
                for (int i = 0; i < m_dgvParams.Rows[rowIndex].Rows.Count; ++i)
                {
                    var row = m_dgvParams.Rows[rowIndex].Rows[i];
                    if (row.Checked && row.Tag is CyServiceExt)
                    {
                        ids.Add(((CyServiceExt)row.Tag).ID);
                    }
                }
            }

            return ids;
        }

        /// <summary>
        /// Runs the full parse only for its error result; the parsed bytes are discarded.
        /// </summary>
        private CyCustErr ValidateAdCellValue(CyTableViewCell cell)
        {
            List<byte> value;
            return ParseAdCellValue(cell, out value);
        }

        /// <summary>
        /// Parses an editable text cell into bytes and reports any format error. Other cell kinds,
        /// read-only cells and empty text give OK with no bytes, and the URI cell also returns OK
        /// with no bytes because ConvertUriToByteList handles it.
        /// </summary>
        private CyCustErr ParseAdCellValue(CyTableViewCell cell, out List<byte> convertedByteList)
        {
            CyCustErr err = CyCustErr.OK;
            convertedByteList = new List<byte>();

            if (cell is CyTableViewTextCell && !cell.Readonly)
            {
                var textCell = cell as CyTableViewTextCell;
                string value = textCell.Text;
                if (string.IsNullOrEmpty(value))
                {
                    return CyCustErr.OK;
                }

                // Parse cell according to type.
                if (m_publicTargetAddressCells.Contains(textCell) || m_randomTargetAddressCells.Contains(textCell))
                {
                    // Dashes are stripped first, leaving up to twelve hex digits for a six-byte
                    // address.
                    var text = value.Replace("-", "");
                    if (CyUtils.ContainsOnlyHexChars(text) && text.Length <= 12)
                    {
                        convertedByteList = CyGapConfiguration.GetDeviceAddressByteListValue(text);
                    }
                    else
                    {
                        err = new CyCustErr(ResourceGen.ErrorDeviceAddressValueFormat);
                    }
                }
                else if (textCell.OwningRow.ParentRow != null &&
                          textCell.OwningRow.Tag != null &&
                          textCell.OwningRow.Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    CyEUuidLength uuidLength;
                    if (CyUtils.ParseUUID(ref value, out uuidLength))
                    {
                        convertedByteList = CyUtils.UUIDToHexByteList(value, (int)uuidLength);
                    }
                    else
                    {
                        err = new CyCustErr(ResourceGen.ErrorWrongValueFormat);
                    }
                }
                else if (textCell != m_uriCell)
                {
                    // Plain hex text is converted directly; otherwise the value is tried as a
                    // string array.
                    if (CyUtils.IsHexStr(value) || CyUtils.ContainsOnlyHexChars(value))
                    {
                        convertedByteList = CyUtils.ConvertHexStrToByteList(textCell.Text);
                    }
                    else if (CyUtils.ValidateStringArray(value) == CyCustErr.OK)
                    {
                        err = CyUtils.ConvertStringArrayToByteList(value, 8, out convertedByteList);
                    }
                    else
                    {
                        err = new CyCustErr(ResourceGen.ErrorWrongValueFormat);
                    }
                }
                // else; URI is parsed at top level

                // In the end, let's also validate that TK value has correct length.
                if (cell == m_tkValueCell && err.IsOK && convertedByteList.Count != TK_VALUE_BYTE_LENGTH)
                {
                    err = new CyCustErr(ResourceGen.ErrorTkValueLength);
                }
            }

            return err;
        }

        // clears the added parameters in the params table (cells & subrows)
        private void ClearParamTableCellsData()
        {
            m_paramsView.TableView.CurrentCell = null; //necessary to avoid clearing the value of the current cell

            // Local name returns to COMPLETE with the minimum short length.
            CyUtils.SetCellValueEnum(m_localNameTypeCell, CyEPacketLocalName.COMPLETE);
            m_shortNameCell.ValueAsDecimal = m_shortNameCell.MinValue;

            // Reset service UUIDs
            CyTableViewRow adTypeRow = m_dgvParams.Rows[(int)CyEADType.SERVICE_UUID];
            
            for (int srvcIdx = 0; srvcIdx < adTypeRow.Rows.Count; ++srvcIdx)
            {
                adTypeRow.Rows[srvcIdx].Checked = false;

                // Special rows
                if (adTypeRow.Rows[srvcIdx].Tag != null &&
                    adTypeRow.Rows[srvcIdx].Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    adTypeRow.Rows[srvcIdx].Cells[1].Value = "";
                }
            }

            // Reset solicited services
            CyTableViewRow solicitationAdTypeRow = m_dgvParams.Rows[(int)CyEADType.SERVICE_SOLICITATION];
            for (int set = 0; set < solicitationAdTypeRow.Rows.Count; set++)
            {
                solicitationAdTypeRow.Rows[set].Checked = false;

                if (solicitationAdTypeRow.Rows[set].Tag != null &&
                    solicitationAdTypeRow.Rows[set].Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    solicitationAdTypeRow.Rows[set].Cells[1].Value = "";
                }
            }

            // Reset service data
            CyTableViewRow dataAdTypeRow = m_dgvParams.Rows[(int)CyEADType.SERVICE_DATA];
            for (int srvc = 0; srvc < dataAdTypeRow.Rows.Count; srvc++)
            {
                dataAdTypeRow.Rows[srvc].Checked = false;

                if (dataAdTypeRow.Rows[srvc].Tag != null &&
                    dataAdTypeRow.Rows[srvc].Tag.ToString() == TAG_EXTRA_SERVICE_UUID)
                {
                    dataAdTypeRow.Rows[srvc].Cells[1].Value = "";
                }

                // Service-data rows with one child are plain; the rest are WPT rows and get the
                // same defaults as InitAdvParamTable sets.
                if (dataAdTypeRow.Rows[srvc].Rows.Count == 1) // plain data row
                {
                    dataAdTypeRow.Rows[srvc].Rows[0].Cells[1].Value = "";
                }
                else
                {
                    // WPT default values
                    CyUtils.SetCellValueEnum(m_wpPruGainCell, 7);
                    CyUtils.SetCellValueEnum(m_wpImpedanceShiftCell, CyEWptImpedanceShift.CAN_NEVER_CREATE);
                    CyUtils.SetCellValueEnum(m_wpRebootCell, CyEWptBit.BIT_0);
                    CyUtils.SetCellValueEnum(m_wpOvpStatusCell, CyEWptBit.BIT_0);
                    CyUtils.SetCellValueEnum(m_wpTimeSetSupportCell, CyEWptBit.BIT_0);
                }
            }
            m_tkValueCell.Value = "";

            // Reset device address
            CyTableViewRow addressRows = m_dgvParams.Rows[(int)CyEADType.PUBLIC_TARGET_ADDRESS];
            for (int i = 0; i < addressRows.Rows.Count; i++)
            {
                addressRows.Rows[i].Cells[1].Value = "";
            }

            addressRows = m_dgvParams.Rows[(int)CyEADType.RANDOM_TARGET_ADDRESS];
            for (int i = 0; i < addressRows.Rows.Count; i++)
            {
                addressRows.Rows[i].Cells[1].Value = "";
            }

            m_uriCell.Value = "";

            // Reset manufacturer data
            m_manufacturerDataIDCell.Value = null;
            m_manufacturerDataValueCell.Value = "";
            // Manufacturer data returns to no company selected, empty payload and a custom ID of
            // 0.
            m_manufacturerCustomCell.ValueAsDecimal = 0;
        }

        #endregion

        #region Callback methods

        /// <summary>
        /// Handles every edit in the parameter table: toggles the dependent short-name or
        /// custom-company row, writes any parse error onto the first cell of the edited row, then
        /// rebuilds the packet.
        /// </summary>
        private void m_dgvParams_CellValueChanged(object sender, CyTableViewCellEventArgs e)
        {
            // if cell is localName then show or hide row of local name short
            if (e.Cell == m_localNameTypeCell)
            {
                var localNameType = CyUtils.GetCellValueEnum<CyEPacketLocalName>(m_localNameTypeCell);
                ChangeRowVisibility(m_shortNameRow, m_localNameTypeRow, localNameType == CyEPacketLocalName.SHORTENED);
            }

            // If we get the packet by editing the manufacturer data
            if (e.Cell == m_manufacturerDataIDCell)
            {
                var companyCode = CyUtils.GetCellValueEnum<int>(m_manufacturerDataIDCell);
                ChangeRowVisibility(m_manufacturerCustomRow, m_manufacturerDataIDCell.OwningRow,
                    companyCode == COMPANY_ID_CUSTOM);
            }

            // validation after editing a cell which is attached with error provider for edited cell indication
            CyCustErr err = ValidateAdCellValue(e.Cell);
            // The error lands on the row's label cell, so the warning sits next to the field name
            // rather than the value.
            CyTableViewCell errorCell = e.Cell.OwningRow.Cells[0];
            errorCell.ErrorText = err.IsOK ? string.Empty : err.Message;

            // update packet after editing
            UpdatePacketFromUI();
        }

        /// <summary>
        /// Checking a child also checks its parent header when that header has a checkbox, so
        /// selecting a service brings its AD type into the packet; unchecking a child leaves the
        /// parent checked.
        /// </summary>
        private void m_dgvParams_RowCheckedChanged(object sender, CyTableViewRowEventArgs e)
        {
            //on selecting row it is expanded on unselect it is collapsed
            e.Row.Expanded = e.Row.Checked;
            if (e.Row.ParentRow != null && e.Row.ParentRow.ShowCheckBox)
            {
                if (!e.Row.ParentRow.Checked && e.Row.Checked)
                {
                    e.Row.ParentRow.Checked = true;
                }
            }
            UpdatePacketFromUI();
        }

        #endregion

        /// <summary>
        /// Detaches the table handlers before the designer components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_dgvParams.CellValueChanged -= m_dgvParams_CellValueChanged;
                m_dgvParams.RowCheckedChanged -= m_dgvParams_RowCheckedChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-built layout: the byte-view panel and the parameters panel, each with a header
        /// label, separated by a splitter.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyAdvPacketEditor));
            this.m_pnlDgv = new Panel();
            this.m_dgvPacket = new BelmeRixAdvertisementPacketView();
            this.m_pnlPacketHeader = new Panel();
            this.m_lblPackeTitle = new Label();
            this.m_pnlParamsHeader = new Panel();
            this.m_lblParamsTitle = new Label();
            this.m_pnlParams = new Panel();
            this.m_paramsView = new CyAdvParamView();
            this.splitter1 = new Splitter();
            this.m_pnlDgv.SuspendLayout();
            this.m_pnlPacketHeader.SuspendLayout();
            this.m_pnlParamsHeader.SuspendLayout();
            this.m_pnlParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlDgv
            // 
            resources.ApplyResources(this.m_pnlDgv, "m_pnlDgv");
            this.m_pnlDgv.BorderStyle = BorderStyle.Fixed3D;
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
            this.m_pnlParams.BorderStyle = BorderStyle.Fixed3D;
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
            this.AutoScaleMode = AutoScaleMode.Font;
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
    }
}
