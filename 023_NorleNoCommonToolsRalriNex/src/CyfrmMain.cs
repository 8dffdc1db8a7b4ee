/*
 * Loads a Verilog text, finds each datapath instance and its configuration bodies with regular
 * expressions, and parses every body into thirteen registers of bit fields. It shows the selected
 * configuration in six grids, one per row of DGV_COLUMNS_TABLE. Grid edits change the parsed
 * fields in place. Saving rebuilds the text by replacing the recorded spans from the end
 * backwards, then reloads it. m_configs, m_bodies and the list box items are parallel, so one
 * index reaches all three. m_filling stops the cell handlers from treating programmatic fills as
 * user edits. LoadText must run before GetText, SaveFile or the register dialog, because they rely
 * on the spans and text it records.
 */
#region USING_DIRECTIVES

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using NorleNo.Common.Tools.RalriNex.Properties;

#endregion

namespace NorleNo.Common.Tools.RalriNex
{
    #region CLASS: CyfrmMain

    /// <summary>
    /// The tool's window: the datapath configurations of a Verilog file, one grid row per register
    /// with a column per bit field, the register's bits and its comment. Edits go back into the
    /// file's text when it is saved.
    /// </summary>
    public partial class CyfrmMain : Form
    {
        #region Constants

        /// <summary>
        /// One row per grid, in the order of CyDPConfigParser.CellHeaders: the eight dynamic
        /// registers (CFGRAM0..7), then the static registers CFG9, CFG11-10, CFG13-12, CFG15-14 and
        /// CFG17-16. Columns: the first bit field of the row's registers (NONE: plain 8-bit values),
        /// the index of its first register among all 13, the fields per register, the registers.
        /// </summary>
        public static readonly int[,] DGV_COLUMNS_TABLE = new int[6, 4]
        {
            { (int)CyBitfield.ALU_OP, 0, 10, 8 },
            { (int)CyBitfield.NONE, 8, 2, 1 },
            { (int)CyBitfield.NONE, 9, 2, 1 },
            { (int)CyBitfield.ALU_STAT_CFG6_CMPB, 10, 10, 1 },
            { (int)CyBitfield.ALU_STAT_CFG7_A0SRC, 11, 12, 1 },
            { (int)CyBitfield.ALU_STAT_CFG8_UNUSED1, 12, 13, 1 },
        };

        /// <summary>
        /// Row headers of grids 1 to 5, read as STATIC_REG_NAMES[g - 1]; grid 0 names its rows
        /// CFGRAM0 to CFGRAM7.
        /// </summary>
        private static readonly string[] STATIC_REG_NAMES = { "CFG9", "CFG11-10", "CFG13-12", "CFG15-14", "CFG17-16" };

        #endregion

        #region Constructors

        public CyfrmMain()
        {
            // Must come first: pnlGrids, splitContainer and the menu items used below are created
            // here.
            InitializeComponent();
            Text = Resources.MSG_TITLE;
            splitContainer.SplitterDistance = 160;

            // One grid per row of the table, so six grids.
            m_grids = new DataGridView[DGV_COLUMNS_TABLE.GetLength(0)];
            // Docked to the top in reverse, so the dynamic grid ends up first.
            for (int g = m_grids.Length - 1; g >= 0; g--)
            {
                m_grids[g] = CreateGrid(g);
                pnlGrids.Controls.Add(m_grids[g]);
            }
        }

        #endregion

        #region Grids

        /// <summary>
        /// Builds grid g with one column per field, then a read-only Binary column at index fields
        /// and a Comment column at fields + 1; dgv_CellValueChanged relies on these indices.
        /// </summary>
        private DataGridView CreateGrid(int g)
        {
            DataGridView dgv = new DataGridView();
            dgv.Name = "dgvGroup" + g;
            dgv.Dock = DockStyle.Top;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.AllowUserToResizeRows = false;
            dgv.ScrollBars = ScrollBars.None;
            dgv.EditMode = DataGridViewEditMode.EditOnEnter;
            dgv.RowHeadersWidth = 90;
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            // dgv_CellValueChanged reads the Tag back to find the grid's row of DGV_COLUMNS_TABLE.
            dgv.Tag = g;

            int fields = DGV_COLUMNS_TABLE[g, 2];
            string[] headers = CyDPConfigParser.CellHeaders[g];
            string[] toolTips = CyDPConfigParser.ColumnToolTips[g];
            for (int f = 0; f < fields; f++)
            {
                DataGridViewColumn column;
                // Rows of plain values get free-text cells. Other rows get combo boxes, whose
                // items ShowConfiguration fills for each configuration.
                if (GetBitfieldType(g, f) == CyBitfield.NONE)
                {
                    column = new DataGridViewTextBoxColumn();
                }
                else
                {
                    DataGridViewComboBoxColumn combo = new DataGridViewComboBoxColumn();
                    // With no drop-down button drawn, the combo looks like plain text until the
                    // cell is entered.
                    combo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                    column = combo;
                }
                // Fallback header when CellHeaders has too few names: f = 0 gives "[15:8]" and f =
                // 1 gives "[7:0]", the two bytes of a two-field register.
                column.HeaderText = f < headers.Length ? headers[f] : string.Format("[{0}:{1}]", 15 - 8 * f, 8 - 8 * f);
                column.ToolTipText = f < toolTips.Length ? toolTips[f] : string.Empty;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                dgv.Columns.Add(column);
            }
            dgv.Columns.Add("Binary", "Binary");
            dgv.Columns[fields].ReadOnly = true;
            dgv.Columns.Add("Comment", "Comment");
            dgv.Columns[fields + 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgv.Columns[fields + 1].MinimumWidth = 120;

            for (int r = 0; r < DGV_COLUMNS_TABLE[g, 3]; r++)
            {
                dgv.Rows.Add();
                // The dynamic grid numbers its eight rows; each static grid has one row, named
                // after its register.
                dgv.Rows[r].HeaderCell.Value = g == 0 ? "CFGRAM" + r : STATIC_REG_NAMES[g - 1];
            }
            dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // ScrollBars is None, so the height must hold the header and every row: the row count
            // from the table times the template row height, plus a small margin.
            dgv.Height = dgv.ColumnHeadersHeight + DGV_COLUMNS_TABLE[g, 3] * dgv.RowTemplate.Height + 3;

            // Commits a combo choice at once, so CellValueChanged fires on selection and not only
            // when the cell is left.
            dgv.CurrentCellDirtyStateChanged += dgv_CurrentCellDirtyStateChanged;
            dgv.CellValueChanged += dgv_CellValueChanged;
            // A value outside a combo's items would raise DataError; ThrowException = false keeps
            // it from being rethrown.
            dgv.DataError += delegate(object sender, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; };
            return dgv;
        }

        /// <summary>
        /// A row's fields take consecutive enum values from its first one: g = 0, f = 3 gives
        /// ALU_OP + 3. Rows of plain values give NONE for every field.
        /// </summary>
        private static CyBitfield GetBitfieldType(int g, int f)
        {
            return DGV_COLUMNS_TABLE[g, 0] == (int)CyBitfield.NONE ? CyBitfield.NONE : (CyBitfield)(DGV_COLUMNS_TABLE[g, 0] + f);
        }

        /// <summary>
        /// Register number index of the 13 (see DGV_COLUMNS_TABLE): dynamic ones first.
        /// </summary>
        private static CyConfigReg GetRegister(CyDatapathConfiguration config, int index)
        {
            // dynamicRegs is 8, so index 8 gives m_sReg[0] (CFG9) and index 12 gives m_sReg[4]
            // (CFG17-16).
            int dynamicRegs = DGV_COLUMNS_TABLE[0, 3];
            return index < dynamicRegs ? config.m_dReg[index] : config.m_sReg[index - dynamicRegs];
        }

        private static string[] GetDisplayNames(CyBitfield type)
        {
            // Finds by reflection the enum named after the bitfield with a _DISPLAY suffix, in the
            // same namespace. A name's position is the field value it stands for, so every
            // non-NONE type shown needs such an enum.
            return Enum.GetNames(Type.GetType(typeof(CyBitfield).Namespace + "." + type + "_DISPLAY"));
        }

        /// <summary>
        /// What a field's cell shows: the display name of its value; a parameter's text; the number
        /// itself for a field of plain values.
        /// </summary>
        private static string GetCellText(CyBitField field)
        {
            // Plain-value fields show their constant text as written.
            if (field.BitType == CyBitfield.NONE)
            {
                return field.GetConstant();
            }
            // A numeric value maps to its display name by index. A value past the last name shows
            // as the raw constant.
            if (field.Kind == CyBitKind.DIGIT && !field.IsParameter && !field.IsDisabled)
            {
                string[] names = GetDisplayNames(field.BitType);
                return field.Bitvalue < names.Length ? names[field.Bitvalue] : field.GetConstant();
            }
            return field.GetDisplay();
        }

        /// <summary>
        /// Copies the selected configuration into all grids. With no selection, every cell is
        /// blanked.
        /// </summary>
        private void ShowConfiguration()
        {
            CyDatapathConfiguration config = SelectedConfiguration;
            // Set while cells are filled, so dgv_CellValueChanged ignores these assignments.
            m_filling = true;
            for (int g = 0; g < m_grids.Length; g++)
            {
                // Closes any open editor and clears the current cell before values are replaced,
                // so an edit in progress is not applied to the newly shown configuration.
                m_grids[g].EndEdit();
                m_grids[g].CurrentCell = null;
                int fields = DGV_COLUMNS_TABLE[g, 2];
                for (int r = 0; r < DGV_COLUMNS_TABLE[g, 3]; r++)
                {
                    DataGridViewRow row = m_grids[g].Rows[r];
                    // The row's register index is the grid's first register index plus the row:
                    // grid 0 row 5 gives 5, grid 3 gives 10.
                    CyConfigReg reg = config == null ? null : GetRegister(config, DGV_COLUMNS_TABLE[g, 1] + r);
                    for (int f = 0; f < fields; f++)
                    {
                        CyBitField field = reg == null ? null : reg.m_bitFileds[f];
                        string text = field == null ? null : GetCellText(field);
                        DataGridViewComboBoxCell combo = row.Cells[f] as DataGridViewComboBoxCell;
                        if (combo != null)
                        {
                            // Items are rebuilt for every fill because the list depends on the
                            // field shown.
                            combo.Items.Clear();
                            if (field != null)
                            {
                                combo.Items.AddRange(GetDisplayNames(field.BitType));
                                // A parameter or an unknown constant is not a display name. It is
                                // added as an extra item so the cell can hold it.
                                if (!combo.Items.Contains(text))
                                {
                                    combo.Items.Add(text);
                                }
                            }
                        }
                        row.Cells[f].Value = text;
                        // Fields that failed to parse are marked light coral.
                        row.Cells[f].Style.BackColor = field == null || field.IsCorrect ? Color.Empty : Color.LightCoral;
                    }
                    row.Cells[fields].Value = reg == null ? null : GetBinaryString(reg);
                    row.Cells[fields + 1].Value = reg == null ? null : reg.m_comment;
                }
                m_grids[g].AutoResizeColumns();
            }
            m_filling = false;
            // The text view is refreshed last, after the grids hold the new configuration.
            ShowTextView();
        }

        private static string GetBinaryString(CyConfigReg reg)
        {
            // A register whose bits can't be formed (ArgumentException) shows an empty Binary cell
            // instead of failing the fill.
            try
            {
                return reg.GetBinaryString();
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }

        private void ShowTextView()
        {
            CyDatapathConfiguration config = SelectedConfiguration;
            lblConfig.Text = config == null ? string.Empty : config.m_displayName;
            try
            {
                // If the configuration can't be rendered as text, the exception message is shown
                // in place of the text.
                tbTextView.Text = config == null ? string.Empty : config.GetTextView();
            }
            catch (Exception e)
            {
                tbTextView.Text = e.Message;
            }
        }

        private void ShowStatus()
        {
            // Reports the first configuration that fails validation, with its first incorrect
            // field's raw text and its error location. If all pass, it shows the file name and the
            // number of configurations.
            foreach (CyDatapathConfiguration config in m_configs)
            {
                if (!config.BitFieldsValidated())
                {
                    lblStatus.Text = string.Format(Resources.MSG_FIELD_ERROR, config.m_name,
                        GetIncorrectField(config).Default, config.m_errorLocation);
                    return;
                }
            }
            lblStatus.Text = string.Format(Resources.MSG_LOADED, Path.GetFileName(m_fileName), m_configs.Count);
        }

        private static CyBitField GetIncorrectField(CyDatapathConfiguration config)
        {
            // Walks the registers in display order (dynamic first, then static) and returns the
            // first incorrect field, or null if there is none.
            for (int i = 0; i < config.m_dReg.Length + config.m_sReg.Length; i++)
            {
                foreach (CyBitField field in GetRegister(config, i).m_bitFileds)
                {
                    if (!field.IsCorrect)
                    {
                        return field;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Parsing

        /// <summary>
        /// Reads one configuration body (the text between the braces of a .cy_dpconfig): its
        /// constants in register order, each register's comment. A number wider than its field is
        /// shared out over the fields that follow (10'h0 covers seven fields of CFG17-16). An
        /// unknown constant is kept as it stands, marked incorrect, and the first one's field is the
        /// configuration's m_errorLocation.
        /// </summary>
        public static CyDatapathConfiguration ParseConfiguration(string name, string body)
        {
            // Builds the configuration from the body text alone. The caller records where the body
            // lies in the file.
            CyDatapathConfiguration config = new CyDatapathConfiguration();
            config.m_name = name;
            config.m_textView = body;

            // Comments are taken from the raw body before symbols are stripped. The comma-split
            // constants must then come in register order and field order, which the loops below
            // follow.
            string[] comments = CyDatapathConfiguration.ExtractComments(body);
            List<string> tokens = new List<string>(CyDatapathConfiguration.RemoveConfigOtherSymbols(body).Split(','));
            for (int g = 0; g < DGV_COLUMNS_TABLE.GetLength(0); g++)
            {
                for (int r = 0; r < DGV_COLUMNS_TABLE[g, 3]; r++)
                {
                    CyConfigReg reg = GetRegister(config, DGV_COLUMNS_TABLE[g, 1] + r);
                    // Dynamic registers find their comment by row number, static ones by their
                    // position among the five static registers.
                    reg.m_comment = CyDatapathConfiguration.FindRegComment(comments, g == 0, g == 0 ? r : g - 1).Trim();
                    for (int f = 0; f < DGV_COLUMNS_TABLE[g, 2]; f++)
                    {
                        // Each field consumes its tokens from the front of the shared list, so the
                        // order of the loops decides which constant lands in which field.
                        reg.m_bitFileds.Add(ParseField(config, GetBitfieldType(g, f), tokens));
                    }
                }
            }
            return config;
        }

        /// <summary>
        /// Takes the next constant for a field of the given type. A constant wider than the field
        /// is split: the field gets its high bits, and the low bits are left in place as the next
        /// token.
        /// </summary>
        private static CyBitField ParseField(CyDatapathConfiguration config, CyBitfield type, List<string> tokens)
        {
            // An exhausted list gives an empty token, which goes through the same parsing.
            string token = tokens.Count > 0 ? tokens[0] : string.Empty;
            try
            {
                // A token without a quote gets bits = 0, so it is never split and is parsed as it
                // stands.
                int quote = token.IndexOf('\'');
                int bits = quote > 0 ? int.Parse(token.Substring(0, quote)) : 0;
                // The field's width is read from a disabled field of the same type.
                int width = new CyBitField(type, CyBitField.DISABLED_STR).GetBitCount();
                if (bits > width)
                {
                    // Example with width 2 and token 10'h2A5: value 677, rest 8. The token becomes
                    // 8'hA5 (677 & 255) and this field gets 2'h2 (677 >> 8). The token is not
                    // removed, so the next field reads the remainder.
                    int value = Convert.ToInt32(token.Substring(quote + 2), token[quote + 1] == 'b' ? 2 : 16);
                    int rest = bits - width;
                    tokens[0] = rest + "'h" + (value & ((1 << rest) - 1)).ToString("X");
                    return new CyBitField(type, width + "'h" + (value >> rest).ToString("X"));
                }
                CyBitField field = new CyBitField(type, token);
                tokens.RemoveAt(0);
                return field;
            }
            catch (Exception)
            {
                // The field keeps its raw token as a parameter's default and is marked incorrect.
                // This lets GetCellText and the text view reproduce it unchanged.
                CyBitField field = new CyBitField(type, CyBitField.DISABLED_STR);
                field.IsDisabled = false;
                field.IsParameter = true;
                field.Default = token;
                field.IsCorrect = false;
                // Only the first failure of the configuration becomes its error location.
                if (config.m_errorLocation == CyBitfield.NONE)
                {
                    config.m_errorLocation = type;
                }
                // The bad token is consumed so the following fields stay aligned.
                if (tokens.Count > 0)
                {
                    tokens.RemoveAt(0);
                }
                return field;
            }
        }

        /// <summary>
        /// Finds the datapath instances of the text (cy_psoc3_dp, cy_psoc3_dp8 ... dp32), their
        /// initial register values and configurations: written in the instance, or named there and
        /// given by a parameter of the file.
        /// </summary>
        public void LoadText(string fileName, string text)
        {
            // Clears the state of any previously loaded file, since every span recorded below
            // points into this text.
            m_fileName = fileName;
            m_text = text;
            m_configs.Clear();
            m_bodies.Clear();
            m_datapaths.Clear();

            foreach (Match dp in Regex.Matches(text, CyDPConfigParser.DP_SEARCH_STRING))
            {
                string dpText = dp.Groups[1].Value;
                string dpName = Regex.Match(dpText, CyDPConfigParser.INSIDE_DPNAME_SEARCH_STRING).Groups[1].Value;
                // A missing size group defaults to 1.
                byte dpSize = dp.Groups[2].Value.Length > 0 ? Convert.ToByte(dp.Groups[2].Value) : (byte)1;
                CyDatapathText datapath = new CyDatapathText();
                // The match start is the base that the offsets of matches inside dpText are added
                // to in GetText and below.
                datapath.m_start = dp.Index;
                datapath.m_text = dpText;
                datapath.m_regValue = new CyInitRegValue(
                    CyDPConfigParser.ExecRegExp(REG_INIT_SEARCH_STRING, dpText, 0), dpName, dpSize);
                m_datapaths.Add(datapath);

                // The suffix placeholder becomes a capture, and the captured suffix is appended to
                // the instance name to name each inline configuration.
                string inside = CyDPConfigParser.INSIDE_SIZED_CONFIG_SEARCH_STRING.Replace(CyDPConfigParser.REGEX_SUFFIX_SYMBOL, @"(\w*)");
                foreach (Match body in Regex.Matches(dpText, inside))
                {
                    AddConfiguration(datapath, dpName + body.Groups[1].Value, dp.Index + body.Index, body.Value, false);
                }
                // Configurations named by a parameter are looked up in the whole text, not only
                // inside the instance.
                foreach (Match param in Regex.Matches(dpText, CyDPConfigParser.INSIDE_PARAM_NAME_SEARCH_STRING))
                {
                    string paramName = param.Groups[1].Value;
                    Match body = Regex.Match(text, CyDPConfigParser.NAMED_PARAM_SEARCH_STRING.Replace(CyDPConfigParser.REGEX_SUFFIX_SYMBOL, paramName), RegexOptions.Multiline);
                    // A parameter body already recorded at the same position is skipped, so a body
                    // shared by several instances is listed and rewritten once; it stays tied to
                    // the first instance.
                    if (body.Success && !m_bodies.Exists(b => b.m_start == body.Index))
                    {
                        AddConfiguration(datapath, paramName, body.Index, body.Value, true);
                    }
                }
            }

            lbConfigs.Items.Clear();
            // List items follow m_configs order, so lbConfigs.SelectedIndex also indexes m_bodies.
            lbConfigs.Items.AddRange(m_configs.ToArray());
            // Open, Save, Save As and the register dialog stay disabled until a file with at least
            // one configuration is loaded.
            miRegInitValues.Enabled = miSave.Enabled = miSaveAs.Enabled = m_configs.Count > 0;
            if (m_configs.Count > 0)
            {
                // The list was just cleared, so this changes the selection and raises
                // SelectedIndexChanged, which fills the grids.
                lbConfigs.SelectedIndex = 0;
                ShowStatus();
            }
            else
            {
                // With nothing to select, no selection event fires, so the grids are blanked
                // directly.
                ShowConfiguration();
                lblStatus.Text = string.Format(Resources.MSG_NO_DATAPATH, Path.GetFileName(fileName));
            }
        }

        private void AddConfiguration(CyDatapathText datapath, string name, int start, string body, bool custom)
        {
            CyDatapathConfiguration config = ParseConfiguration(name, body);
            config.m_customDPConfig = custom;
            // The list box shows this text, taken from the instance's register value title and the
            // configuration name.
            config.m_displayName = string.Format("{0}: .cy_dpconfig({1})", datapath.m_regValue.GetTitle(), name);
            CyConfigText configText = new CyConfigText();
            // The body's position and length in the loaded text; GetText replaces exactly this
            // span.
            configText.m_start = start;
            configText.m_length = body.Length;
            configText.m_datapath = datapath;
            m_configs.Add(config);
            m_bodies.Add(configText);
        }

        public void OpenFile(string fileName)
        {
            try
            {
                // Only IOException is reported here with a message box.
                LoadText(fileName, File.ReadAllText(fileName));
            }
            catch (IOException e)
            {
                MessageBox.Show(this, string.Format(Resources.MSG_OPEN_FAILED, fileName, e.Message), Text);
            }
        }

        #endregion

        #region Writing

        /// <summary>
        /// The file's text with each configuration written back from its fields and the initial
        /// register values of the datapaths where the dialog changed them.
        /// </summary>
        public string GetText()
        {
            // Each edit is (start, (length to remove, text to insert)), with positions in m_text
            // as it was loaded.
            List<KeyValuePair<int, KeyValuePair<int, string>>> edits = new List<KeyValuePair<int, KeyValuePair<int, string>>>();
            for (int i = 0; i < m_configs.Count; i++)
            {
                // Every configuration body is replaced by its current text view, whether or not it
                // was edited.
                edits.Add(Edit(m_bodies[i].m_start, m_bodies[i].m_length, m_configs[i].GetTextView()));
            }
            foreach (CyDatapathText datapath in m_datapaths)
            {
                if (datapath.m_regValueChanged)
                {
                    // Only datapaths changed through the dialog are touched. Their old
                    // initial-value parameters are removed together with a separating comma.
                    foreach (Match old in Regex.Matches(datapath.m_text, REG_INIT_REMOVE_STRING))
                    {
                        edits.Add(Edit(datapath.m_start + old.Index, old.Length, string.Empty));
                    }
                    if (datapath.m_regValue.HasData())
                    {
                        // New values are inserted just after the instance's "#(", and only if the
                        // dialog left any.
                        edits.Add(Edit(datapath.m_start + datapath.m_text.IndexOf("#(") + 2, 0, datapath.m_regValue.ToString()));
                    }
                }
            }
            // From the end, so the earlier positions stay valid; a removal before an insertion at
            // the same place.
            edits.Sort((a, b) => a.Key != b.Key ? b.Key - a.Key : b.Value.Key - a.Value.Key);
            string text = m_text;
            foreach (KeyValuePair<int, KeyValuePair<int, string>> edit in edits)
            {
                // Example: an insertion and a removal both at 100 sort as removal first (length
                // 12, then 0). The text is cut at 100, and the new text goes in at the same place.
                text = text.Remove(edit.Key, edit.Value.Key).Insert(edit.Key, edit.Value.Value);
            }
            return text;
        }

        /// <summary>
        /// Bundles one edit in the form that GetText sorts and applies.
        /// </summary>
        private static KeyValuePair<int, KeyValuePair<int, string>> Edit(int start, int length, string text)
        {
            return new KeyValuePair<int, KeyValuePair<int, string>>(start, new KeyValuePair<int, string>(length, text));
        }

        public void SaveFile(string fileName)
        {
            try
            {
                // The text is built from the current state before writing. If the write fails,
                // nothing is reloaded.
                string text = GetText();
                File.WriteAllText(fileName, text);
                // Reloading makes the recorded spans and m_text match the saved file and clears
                // every register-changed flag. It also resets the selection to the first
                // configuration.
                LoadText(fileName, text);
                lblStatus.Text = string.Format(Resources.MSG_SAVED, fileName);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, string.Format(Resources.MSG_SAVE_FAILED, fileName, e.Message), Text);
            }
        }

        #endregion

        #region Events

        private void CyfrmMain_Shown(object sender, EventArgs e)
        {
            // The splash screen shows only if the user setting allows it; the settings are saved
            // when the form closes.
            if (Settings.Default.ShowSplashScreen)
            {
                using (CyDatapathSplashScreen splash = new CyDatapathSplashScreen())
                {
                    splash.ShowDialog(this);
                }
            }
        }

        private void CyfrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            Settings.Default.Save();
        }

        private void lbConfigs_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowConfiguration();
        }

        private void dgv_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            // Applies only to combo cells. Text cells still commit when editing ends.
            if (dgv.CurrentCell is DataGridViewComboBoxCell && dgv.IsCurrentCellDirty)
            {
                dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dgv_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            CyDatapathConfiguration config = SelectedConfiguration;
            // Skips fills done in code, the case of no selection, and header rows.
            if (m_filling || config == null || e.RowIndex < 0)
            {
                return;
            }
            DataGridView dgv = (DataGridView)sender;
            int g = (int)dgv.Tag;
            int fields = DGV_COLUMNS_TABLE[g, 2];
            // The grid's first register index plus the row gives the edited register.
            CyConfigReg reg = GetRegister(config, DGV_COLUMNS_TABLE[g, 1] + e.RowIndex);
            string value = Convert.ToString(dgv[e.ColumnIndex, e.RowIndex].Value);
            // The comment column updates the register comment directly. The Binary column is
            // read-only, so it never reaches here as an edit.
            if (e.ColumnIndex == fields + 1)
            {
                reg.m_comment = value;
            }
            else if (e.ColumnIndex < fields)
            {
                CyBitField field = reg.m_bitFileds[e.ColumnIndex];
                if (field.BitType == CyBitfield.NONE)
                {
                    try
                    {
                        // A typed plain value is replaced by a newly parsed field. If parsing
                        // fails, the old field stays and is written back into the cell below,
                        // undoing the typed text.
                        reg.m_bitFileds[e.ColumnIndex] = new CyBitField(CyBitfield.NONE, value);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(this, string.Format(Resources.MSG_BAD_VALUE, value), Text);
                    }
                }
                else
                {
                    // A display name's position is its value. A name not found, such as the extra
                    // item of a parameter, leaves the field unchanged.
                    int index = Array.IndexOf(GetDisplayNames(field.BitType), value);
                    if (index >= 0)
                    {
                        // A number stays a number, so the configuration keeps its layout.
                        if (field.Kind == CyBitKind.DIGIT && !field.IsParameter)
                        {
                            field.Bitvalue = (byte)index;
                        }
                        else
                        {
                            // Parameters and non-numeric kinds take their value from the display
                            // name itself.
                            field.SetValueFromDisplay(value);
                        }
                        field.IsCorrect = true;
                    }
                }
                // The error location is recomputed over the whole configuration, since this edit
                // may have cleared its first error.
                CyBitField incorrect = GetIncorrectField(config);
                config.m_errorLocation = incorrect == null ? CyBitfield.NONE : incorrect.BitType;
                // The cell, its colour and the Binary cell are rewritten from the field. m_filling
                // keeps these writes from re-entering this handler.
                m_filling = true;
                dgv[e.ColumnIndex, e.RowIndex].Value = GetCellText(reg.m_bitFileds[e.ColumnIndex]);
                dgv[e.ColumnIndex, e.RowIndex].Style.BackColor = reg.m_bitFileds[e.ColumnIndex].IsCorrect ? Color.Empty : Color.LightCoral;
                dgv[fields, e.RowIndex].Value = GetBinaryString(reg);
                m_filling = false;
            }
            // The text view and status refresh after every accepted edit, comment edits included.
            ShowTextView();
            ShowStatus();
        }

        private void miOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Resources.MSG_FILE_FILTER;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    OpenFile(dialog.FileName);
                }
            }
        }

        private void miSave_Click(object sender, EventArgs e)
        {
            // Saves over the loaded file; Save is enabled only after a load found configurations.
            SaveFile(m_fileName);
        }

        private void miSaveAs_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = Resources.MSG_FILE_FILTER;
                // The dialog starts with the loaded file's name.
                dialog.FileName = m_fileName;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    SaveFile(dialog.FileName);
                }
            }
        }

        private void miExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Edits the initial A0/A1/D0/D1 values of the selected configuration's datapath.
        /// </summary>
        private void miRegInitValues_Click(object sender, EventArgs e)
        {
            if (lbConfigs.SelectedIndex < 0)
            {
                return;
            }
            // The list index reaches the parallel m_bodies entry. Its datapath is shared by every
            // configuration of that instance.
            CyDatapathText datapath = m_bodies[lbConfigs.SelectedIndex].m_datapath;
            using (CyfrmRegInitValues dialog = new CyfrmRegInitValues(datapath.m_regValue))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Setting the flag makes GetText rewrite this instance's initial values on the
                    // next save.
                    datapath.m_regValue = dialog.m_regValue;
                    datapath.m_regValueChanged = true;
                }
            }
        }

        #endregion

        #region Properties

        public CyDatapathConfiguration SelectedConfiguration
        {
            // Null while nothing is selected; every display and edit path checks for this.
            get { return lbConfigs.SelectedItem as CyDatapathConfiguration; }
        }

        public List<CyDatapathConfiguration> Configurations
        {
            // Returns the live list, not a copy.
            get { return m_configs; }
        }

        /// <summary>
        /// An initial register value in a datapath's parameters, such as .a0_init_a(8'h00).
        /// </summary>
        private const string REG_INIT_SEARCH_STRING = @"\.[ad][01]_init\w*[\s]*\([^\)]*\)";
        /// <summary>
        /// The same with the comma that separates it from the next parameter, else the last one's
        /// comma before it.
        /// </summary>
        private const string REG_INIT_REMOVE_STRING = REG_INIT_SEARCH_STRING + @"[\s]*,[\s]*|,[\s]*" + REG_INIT_SEARCH_STRING;

        private class CyDatapathText
        {
            /// <summary>
            /// Match start of the instance in the loaded text; m_text holds the instance text its
            /// inner offsets are taken from.
            /// </summary>
            public int m_start;
            public string m_text;
            public CyInitRegValue m_regValue;
            public bool m_regValueChanged;
        }

        private class CyConfigText
        {
            /// <summary>
            /// Span of one configuration body in the loaded text, plus the instance it belongs to.
            /// </summary>
            public int m_start;
            public int m_length;
            public CyDatapathText m_datapath;
        }

        /// <summary>
        /// One grid per row of DGV_COLUMNS_TABLE, indexed the same way.
        /// </summary>
        private readonly DataGridView[] m_grids;
        private readonly List<CyDatapathConfiguration> m_configs = new List<CyDatapathConfiguration>();
        /// <summary>
        /// Parallel to m_configs: entry i holds where configuration i's body lies.
        /// </summary>
        private readonly List<CyConfigText> m_bodies = new List<CyConfigText>();
        private readonly List<CyDatapathText> m_datapaths = new List<CyDatapathText>();
        private string m_fileName;
        /// <summary>
        /// The text as loaded. GetText applies its edits to this text, not to a saved copy.
        /// </summary>
        private string m_text;
        /// <summary>
        /// True while code writes cell values, so dgv_CellValueChanged does not treat them as user
        /// edits.
        /// </summary>
        private bool m_filling;

        #endregion
    }

    #endregion
}
