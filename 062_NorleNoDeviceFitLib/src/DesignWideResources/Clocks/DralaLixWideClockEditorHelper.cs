// Written from its callers (part 022's clock editors): the dialog in which the user adds or changes a design-wide
// clock, and the control it is made of. Its result is the DralaLixWideClockEditorResultInfo the clock model takes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>
    /// Opens the design-wide clock dialog over the clock model: a new clock (a free GUID as its id) or one of the
    /// model's clocks; null when the user cancels.
    /// </summary>
    public class DralaLixWideClockEditorHelper
    {
        /// <summary>
        /// The clock model is handed to every CyClockControl this helper builds, and that control
        /// reads clocks and names from it.
        /// </summary>
        private readonly ICyClockModel m_model;

        public DralaLixWideClockEditorHelper(ICyClockModel model)
        {
            m_model = model;
        }

        /// <param name="isValidExistingSrc">Which of the model's clocks may stand as an existing clock.</param>
        /// <param name="masterClkName">The clock the new clock may keep in step with.</param>
        /// <param name="syncWithMasterText">The text of that choice ({0} the master clock's name).</param>
        /// <param name="allowExistingSrc">Whether the clock may be an existing clock under a new name.</param>
        /// <param name="srcOptions">Further entries of the source list, each opening its own picker.</param>
        /// <param name="existingSrcOptions">Further entries of the existing clock list.</param>
        public DralaLixWideClockEditorResultInfo AddDesignWideClock(Func<CyInputClock, bool> isValidExistingSrc,
            string masterClkName, string syncWithMasterText, bool allowExistingSrc,
            IEnumerable<CyPair<object, CyClockControl.CyGetClockDelegate>> srcOptions,
            IEnumerable<CyPair<object, CyClockControl.CyGetClockDelegate>> existingSrcOptions)
        {
            // A null id tells Show and the control that this is a new clock: the dialog gets the
            // "Add" title, the control fills in a free name, and TryGetResult makes a fresh GUID.
            // The master-sync box starts unchecked.
            return Show(null, false, isValidExistingSrc, masterClkName, syncWithMasterText, allowExistingSrc, srcOptions, existingSrcOptions);
        }

        public DralaLixWideClockEditorResultInfo EditDesignWideClock(string clkID, bool syncWithMaster,
            Func<CyInputClock, bool> isValidExistingSrc, string masterClkName, string syncWithMasterText, bool allowExistingSrc,
            IEnumerable<CyPair<object, CyClockControl.CyGetClockDelegate>> srcOptions,
            IEnumerable<CyPair<object, CyClockControl.CyGetClockDelegate>> existingSrcOptions)
        {
            // An edit passes the clock's id, so the control loads that clock's settings and leaves
            // it out of every source list. It also lets the clock keep its own name when names are
            // checked for duplicates.
            return Show(clkID, syncWithMaster, isValidExistingSrc, masterClkName, syncWithMasterText, allowExistingSrc, srcOptions, existingSrcOptions);
        }

        private DralaLixWideClockEditorResultInfo Show(string clkID, bool syncWithMaster, Func<CyInputClock, bool> isValidExistingSrc,
            string masterClkName, string syncWithMasterText, bool allowExistingSrc,
            IEnumerable<CyPair<object, CyClockControl.CyGetClockDelegate>> srcOptions,
            IEnumerable<CyPair<object, CyClockControl.CyGetClockDelegate>> existingSrcOptions)
        {
            var control = new CyClockControl(m_model, clkID, syncWithMaster, isValidExistingSrc,
                string.Format(CultureInfo.InvariantCulture, syncWithMasterText ?? "{0}", masterClkName), allowExistingSrc,
                srcOptions, existingSrcOptions);
            using (var dlg = new Form())
            {
                var ok = new Button { Text = "OK", Size = new Size(75, 25) };
                // Only Cancel has a DialogResult of its own, so it closes the dialog straight
                // away. OK closes it only when its click handler sets one.
                var cancel = new Button { Text = "Cancel", Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
                dlg.Text = clkID == null ? "Add Design-Wide Clock" : "Edit Design-Wide Clock";
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.MinimizeBox = dlg.MaximizeBox = dlg.ShowInTaskbar = false;
                dlg.StartPosition = FormStartPosition.CenterParent;
                // The dialog is sized from the control: 8 pixels of margin on each side, and 48
                // extra rows for the margin, a 12-pixel gap and the 25-pixel buttons. With the
                // control's 384x256 this gives a 400x304 client area.
                dlg.ClientSize = new Size(control.Width + 16, control.Height + 48);
                control.Location = new Point(8, 8);
                // The buttons are right-aligned from the client width: OK at 400 - 166 = 234 and
                // Cancel at 400 - 83 = 317. Cancel therefore ends 8 pixels from the edge. Both sit
                // 12 pixels below the control.
                ok.Location = new Point(dlg.ClientSize.Width - 166, control.Bottom + 12);
                cancel.Location = new Point(dlg.ClientSize.Width - 83, control.Bottom + 12);
                ok.Click += (s, e) =>
                {
                    // TryGetResult returns null and shows its reason in the control while a
                    // setting is wrong. In that case the dialog stays open for the user to correct
                    // it.
                    if (control.TryGetResult() != null)
                    {
                        // Setting the form's DialogResult ends the modal ShowDialog loop with OK.
                        dlg.DialogResult = DialogResult.OK;
                    }
                };
                // With AcceptButton and CancelButton set, Enter goes through the same validating
                // click handler, and Escape closes the dialog like Cancel.
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                dlg.Controls.AddRange(new Control[] { control, ok, cancel });
                // The result is built again after the dialog closes, so it reflects the final
                // settings. When adding, this second call makes the GUID that is returned; the one
                // made during the OK click is discarded.
                return dlg.ShowDialog() == DialogResult.OK ? control.TryGetResult() : null;
            }
        }
    }

    /// <summary>
    /// A design-wide clock's settings: its name; new (automatic: a wanted frequency within a tolerance; or from a
    /// source clock by a wanted frequency or a divider, fractional where the chip has such dividers) or an existing
    /// clock under this name; the clock it keeps in step with, and the clock it aligns its phase to where the chip
    /// can. An entry of a source list that is a picker (a pair of its text and a <see cref="CyGetClockDelegate"/>)
    /// opens it and selects the clock it gives.
    /// </summary>
    public class CyClockControl : UserControl
    {
        /// <summary>Asks the user for a clock (the one chosen so far given); the previous one when the user gives none.</summary>
        public delegate CyInputClock CyGetClockDelegate(CyInputClock prevSelectedInput);

        /// <summary>
        /// Index 0 of the source list is a plain string, not a CyInputClock, so TryGetResult reads
        /// it as "no source", meaning an automatic clock.
        /// </summary>
        private const string AUTO = "<Auto>";
        private const string NONE = "<None>";
        private readonly ICyClockModel m_model;
        private readonly string m_clkID;
        /// <summary>
        /// The fractional divider denominator is 0 when the chip has no fractional dividers or
        /// could not be queried. Zero hides the fractional controls and forces the fractional
        /// fields of the result to 0.
        /// </summary>
        private readonly uint m_fractDenominator;
        private readonly TextBox m_name = new TextBox();
        private readonly RadioButton m_new = new RadioButton { Text = "New", Checked = true };
        private readonly RadioButton m_existing = new RadioButton { Text = "Existing" };
        private readonly ComboBox m_source = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox m_existingSource = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox m_phaseAlign = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly RadioButton m_useFreq = new RadioButton { Text = "Frequency:", Checked = true };
        private readonly RadioButton m_useDivider = new RadioButton { Text = "Divider:" };
        private readonly TextBox m_freq = new TextBox();
        private readonly TextBox m_plusTol = new TextBox { Text = "5" };
        private readonly TextBox m_minusTol = new TextBox { Text = "5" };
        private readonly CheckBox m_checkTol = new CheckBox { Text = "Tolerance (%): +/-" };
        private readonly NumericUpDown m_divider = new NumericUpDown { Minimum = 1, Maximum = uint.MaxValue, Value = 1 };
        private readonly CheckBox m_useFract = new CheckBox { Text = "Fractional:" };
        private readonly NumericUpDown m_numerator = new NumericUpDown { Minimum = 0 };
        private readonly CheckBox m_sync = new CheckBox();
        private readonly Label m_error = new Label { ForeColor = Color.Red };
        /// <summary>
        /// Holds the last real selection of each source list. OnSourceChanged hands it to a picker
        /// and restores it when the picker gives no clock.
        /// </summary>
        private readonly Dictionary<ComboBox, object> m_lastChoice = new Dictionary<ComboBox, object>();
        /// <summary>
        /// Carried unchanged into the result: taken from the edited clock, or true for a new one.
        /// </summary>
        private readonly bool m_startOnReset;
        /// <summary>
        /// Set while OnSourceChanged changes a list's items or selection, so the
        /// SelectedIndexChanged events those changes raise are ignored.
        /// </summary>
        private bool m_picking;

        public CyClockControl(ICyClockModel model, string clkID, bool syncWithMaster, Func<CyInputClock, bool> isValidExistingSrc,
            string syncWithMasterText, bool allowExistingSrc,
            IEnumerable<CyPair<object, CyClockControl.CyGetClockDelegate>> srcOptions,
            IEnumerable<CyPair<object, CyClockControl.CyGetClockDelegate>> existingSrcOptions)
        {
            m_model = model;
            m_clkID = clkID;
            // Chip details can only be reached when the model is a CyResourceModel with a resource
            // manager. Otherwise the chip is null, fractional dividers are off and phase alignment
            // is disabled.
            var resModel = model as CyResourceModel;
            IGarreTecChipQuery chip = resModel != null && resModel.DWRMgr != null
                ? resModel.DWRMgr.GetResourceModel<IGarreTecChipQuery>(CyResourceType.Chip) : null;
            m_fractDenominator = chip != null && chip.ClkHasFractionalDividers ? chip.ClkFractDividerDenominator : 0;
            // The numerator ranges over 0 to denominator - 1. For example, a denominator of 32
            // allows 0..31. With no fractional dividers the range is just 0.
            m_numerator.Maximum = Math.Max(0, (int)m_fractDenominator - 1);
            m_useFract.Visible = m_numerator.Visible = m_fractDenominator > 0;
            m_phaseAlign.Enabled = chip != null && chip.HasPhaseAlignClock;
            m_existing.Enabled = allowExistingSrc;
            m_sync.Text = syncWithMasterText;
            m_sync.Checked = syncWithMaster;

            // The other clocks exclude the one being edited, so it cannot be chosen as its own
            // source. A null ClockIDs counts as empty, and entries that are not CyClockInfo are
            // dropped.
            List<CyClockInfo> others = (model.ClockIDs ?? Enumerable.Empty<string>()).Where(id => id != clkID)
                .Select(id => model.GetClockInfoQueryByID(id) as CyClockInfo).Where(c => c != null).ToList();
            m_source.Items.Add(AUTO);
            m_source.Items.AddRange(others.Where(c => c.IsValidNewDividedDesignWideClkSrc).Select(InputOf).ToArray());
            // Picker entries come after the clocks. OnSourceChanged inserts picked clocks before
            // them, so the pickers stay at the end.
            AddOptions(m_source, srcOptions);
            // The existing-clock list has no placeholder entry and no selection at first.
            // TryGetResult refuses "Existing" until a clock is selected here.
            m_existingSource.Items.AddRange(others.Where(c => c.IsValidExistingDesignWideClkSrc).Select(InputOf)
                .Where(c => isValidExistingSrc == null || isValidExistingSrc(c)).ToArray());
            AddOptions(m_existingSource, existingSrcOptions);
            m_phaseAlign.Items.Add(NONE);
            m_phaseAlign.Items.AddRange(others.Where(c => c.IsValidPhaseAlignClkSrc).Select(InputOf).ToArray());
            // Phase alignment starts at <None>. The constructor selects no other entry here, even
            // when editing.
            m_phaseAlign.SelectedIndex = 0;

            CyClockInfo clk = clkID != null ? model.GetClockInfoQueryByID(clkID) as CyClockInfo : null;
            m_startOnReset = clk == null || clk.StartOnReset;
            m_name.Text = clk != null ? clk.DisplayName : UniqueName();
            // <Auto> is selected before the stored source is looked up. Select leaves it in place
            // when the stored source is not in the filtered list.
            m_source.SelectedIndex = 0;
            if (clk != null)
            {
                m_freq.Text = clk.DesiredFrequency != null && !clk.DesiredFrequency.Undefined ? clk.DesiredFrequency.ToString() : string.Empty;
                m_checkTol.Checked = clk.CheckTolerance;
                m_plusTol.Text = clk.PlusTolerancePercent.ToString(CultureInfo.InvariantCulture);
                m_minusTol.Text = clk.MinusTolerancePercent.ToString(CultureInfo.InvariantCulture);
                m_useFract.Checked = clk.FractDividerInUse;
                // A stored numerator is clamped to the allowed range. For example, 40 with a
                // denominator of 32 becomes 31, and any value becomes 0 when there are no
                // fractional dividers.
                m_numerator.Value = Math.Min(m_numerator.Maximum, clk.FractDividerNumerator);
                // An existing clock is restored only when existing sources are allowed. Otherwise
                // the else-if below may still select its source in the new-clock list.
                if (clk.DeriveType == CyClockDeriveType.ExistingClk && allowExistingSrc)
                {
                    m_existing.Checked = true;
                    Select(m_existingSource, clk.SrcClkID);
                }
                else if (clk.DeriveType != CyClockDeriveType.AUTO && clk.HasSrcClk)
                {
                    Select(m_source, clk.SrcClkID);
                    m_useDivider.Checked = clk.DeriveType == CyClockDeriveType.NAMED_DIVIDER;
                    // The divider is kept at 1 or more, matching the control's minimum of 1.
                    m_divider.Value = Math.Max(1, clk.Divider);
                }
            }
            // Keeps the frequency and divider choices opposite, whichever one the edited clock
            // set.
            m_useFreq.Checked = !m_useDivider.Checked;
            // The last choices are recorded, and the handlers are attached, only after the initial
            // selection. Loading a clock therefore never opens a picker.
            m_lastChoice[m_source] = m_source.SelectedItem;
            m_lastChoice[m_existingSource] = m_existingSource.SelectedItem;
            LayOutControls();
            m_source.SelectedIndexChanged += OnSourceChanged;
            m_existingSource.SelectedIndexChanged += OnSourceChanged;
            m_new.CheckedChanged += (s, e) => UpdateEnabled();
            m_useFreq.CheckedChanged += (s, e) => UpdateEnabled();
            // Sets the initial enabled state, since no CheckedChanged or SelectedIndexChanged
            // handler has run yet.
            UpdateEnabled();
        }

        /// <summary>The clock as the user set it; null (the reason shown) while a setting is wrong.</summary>
        public DralaLixWideClockEditorResultInfo TryGetResult()
        {
            string name = m_name.Text.Trim();
            string error = null;
            CyFrequency freq = CyFrequency.UndefinedFreq;
            double plusTol = 0, minusTol = 0;
            var src = m_source.SelectedItem as CyInputClock;
            var existing = m_existingSource.SelectedItem as CyInputClock;
            // Auto means "New" is chosen and the selected source is not a clock: either <Auto>, or
            // a picker entry that is still selected.
            bool isAuto = m_new.Checked && src == null;
            // The checks run in order and only the first failure is reported, so fixing one
            // problem can reveal the next.
            if (name.Length == 0)
            {
                error = "Enter the clock's name.";
            }
            else if ((m_model.ClockIDs ?? Enumerable.Empty<string>()).Any(id => id != m_clkID && m_model.GetClockDisplayName(id) == name))
            {
                error = string.Format(CultureInfo.InvariantCulture, "A clock named '{0}' exists already.", name);
            }
            else if (m_existing.Checked && existing == null)
            {
                error = "Select the existing clock.";
            }
            else if (m_new.Checked && (isAuto || m_useFreq.Checked))
            {
                CyFrequency parsed = null;
                // An empty box gets its own message instead of the parser's.
                CyErr err = m_freq.Text.Trim().Length == 0 ? new CyErr("Enter the frequency.") : CyFrequency.TryParse(m_freq.Text, out parsed);
                // The parsed value is used only when parsing succeeded; otherwise freq stays
                // undefined.
                freq = err.IsOk ? parsed : freq;
                if (err.IsNotOk || freq == null || freq.Undefined || freq.FreqValue <= 0)
                {
                    error = err.IsNotOk ? err.Message : "The frequency must be above zero.";
                }
                else if (!double.TryParse(m_plusTol.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out plusTol) || plusTol < 0 ||
                         !double.TryParse(m_minusTol.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out minusTol) || minusTol < 0)
                {
                    error = "The tolerances must be numbers of 0 or more.";
                }
            }
            // Clears any earlier message once every check passes.
            m_error.Text = error ?? string.Empty;
            if (error != null)
            {
                return null;
            }
            var align = m_phaseAlign.SelectedItem as CyInputClock;
            // The fractional fields are sent only when the chip has fractional dividers and the
            // box is checked. Otherwise the numerator and denominator are sent as 0.
            bool fract = m_fractDenominator > 0 && m_useFract.Checked;
            // The source comes from whichever list matches the New/Existing choice. It is null for
            // an automatic clock, so its id and name are sent as empty strings.
            CyInputClock source = m_existing.Checked ? existing : src;
            // A new clock gets a fresh GUID on each call. The divider is sent in every mode, and
            // the last argument is true unless "Existing" is checked.
            return new DralaLixWideClockEditorResultInfo(m_clkID ?? Guid.NewGuid().ToString(), name, freq,
                plusTol, minusTol, m_checkTol.Checked, isAuto, m_sync.Checked, m_useFreq.Checked,
                source != null ? source.Id : string.Empty, source != null ? source.Name : string.Empty, (uint)m_divider.Value,
                fract, fract ? (uint)m_numerator.Value : 0, fract ? m_fractDenominator : 0, m_startOnReset,
                align != null ? align.Id : null, align != null ? align.Name : null, !m_existing.Checked);
        }

        private CyInputClock InputOf(CyClockInfo clk)
        {
            // The source entry carries the clock's display and netlist names, its id, the model's
            // actual frequency for it, its accuracy percentages and whether it is enabled.
            return new CyInputClock(clk.DisplayName, clk.NetlistName, clk.Id, m_model.GetClockActualFreq(clk.Id), 1,
                clk.PlusAccuracyPercent, clk.MinusAccuracyPercent, string.Empty, clk.Enabled);
        }

        private static void AddOptions(ComboBox box, IEnumerable<CyPair<object, CyGetClockDelegate>> options)
        {
            // A null option list adds nothing. Each option is appended in order, wrapped so the
            // list shows its text.
            foreach (CyPair<object, CyGetClockDelegate> option in options ?? Enumerable.Empty<CyPair<object, CyGetClockDelegate>>())
            {
                box.Items.Add(new CyPicker(option));
            }
        }

        private static void Select(ComboBox box, string id)
        {
            // When no listed clock has the id, the current selection stays. For example, a stored
            // source missing from the filtered list leaves <Auto>.
            box.SelectedItem = box.Items.OfType<CyInputClock>().FirstOrDefault(c => c.Id == id) ?? box.SelectedItem;
        }

        /// <summary>A name no other clock has: Clock_1, Clock_2, ...</summary>
        private string UniqueName()
        {
            // For example, if Clock_1 and Clock_2 are taken the result is Clock_3; if only Clock_2
            // is taken it is Clock_1.
            var names = new HashSet<string>((m_model.ClockIDs ?? Enumerable.Empty<string>()).Select(m_model.GetClockDisplayName));
            int n = 1;
            while (names.Contains("Clock_" + n.ToString(CultureInfo.InvariantCulture)))
            {
                n++;
            }
            return "Clock_" + n.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>A picker entry opens its picker; the clock it gives is added (once) and chosen, else the last choice stays.</summary>
        private void OnSourceChanged(object sender, EventArgs e)
        {
            var box = (ComboBox)sender;
            var picker = box.SelectedItem as CyPicker;
            // Inserting an item or setting SelectedItem below raises this event again. The flag
            // makes those nested calls return at once, so no second picker opens.
            if (m_picking)
            {
                return;
            }
            m_picking = true;
            try
            {
                if (picker != null)
                {
                    // The picker is given the last real clock chosen in this list, or null when
                    // that was <Auto> or nothing.
                    CyInputClock clk = picker.Option.Second(m_lastChoice[box] as CyInputClock);
                    // A picked clock is added only when no listed clock has the same id. It is
                    // inserted just before the picker entry.
                    if (clk != null && !box.Items.OfType<CyInputClock>().Any(c => c.Id == clk.Id))
                    {
                        box.Items.Insert(box.Items.IndexOf(picker), clk);
                    }
                    // Selects the listed clock with the picked id, which may be an earlier
                    // instance, or returns to the last choice when the picker gave none. Either
                    // way the picker entry does not stay selected.
                    box.SelectedItem = clk != null ? box.Items.OfType<CyInputClock>().First(c => c.Id == clk.Id) : m_lastChoice[box];
                }
                m_lastChoice[box] = box.SelectedItem;
            }
            finally
            {
                // Clears the flag even when a picker throws, so later selections are still
                // handled.
                m_picking = false;
            }
            UpdateEnabled();
        }

        /// <summary>
        /// The enabled states work out as follows. Existing: only the existing list is on. Auto:
        /// frequency, tolerances and fractional are on. Source in frequency mode: frequency only.
        /// Source in divider mode: divider and fractional.
        /// </summary>
        private void UpdateEnabled()
        {
            bool isNew = m_new.Checked;
            bool fromSource = isNew && m_source.SelectedItem is CyInputClock;
            m_source.Enabled = isNew;
            m_existingSource.Enabled = !isNew;
            m_useFreq.Enabled = m_useDivider.Enabled = fromSource;
            m_freq.Enabled = isNew && (!fromSource || m_useFreq.Checked);
            // Tolerances apply only to an automatic clock. A source clock in frequency mode leaves
            // them disabled, though TryGetResult still parses them.
            m_checkTol.Enabled = m_plusTol.Enabled = m_minusTol.Enabled = isNew && !fromSource;
            m_divider.Enabled = fromSource && m_useDivider.Checked;
            m_useFract.Enabled = m_numerator.Enabled = isNew && (!fromSource || m_useDivider.Checked);
        }

        private void LayOutControls()
        {
            var nameLabel = new Label { Text = "Name:", AutoSize = true, Location = new Point(0, 4) };
            m_name.SetBounds(80, 0, 300, 20);
            m_new.SetBounds(0, 30, 70, 20);
            var srcLabel = new Label { Text = "Source:", AutoSize = true, Location = new Point(80, 32) };
            m_source.SetBounds(140, 28, 240, 21);
            var how = new Panel();
            // The panel puts the frequency and divider buttons in their own radio group, separate
            // from New and Existing. Its offset lines them up at y 58 and 110, level with the
            // frequency box and the divider.
            how.SetBounds(20, 56, 100, 76);
            how.Controls.AddRange(new Control[] { m_useFreq, m_useDivider });
            m_useFreq.SetBounds(0, 2, 100, 20);
            m_freq.SetBounds(140, 58, 120, 20);
            m_checkTol.SetBounds(140, 84, 130, 20);
            m_plusTol.SetBounds(274, 84, 40, 20);
            m_minusTol.SetBounds(320, 84, 40, 20);
            m_useDivider.SetBounds(0, 54, 100, 20);
            m_divider.SetBounds(140, 110, 80, 20);
            m_useFract.SetBounds(230, 110, 80, 20);
            m_numerator.SetBounds(310, 110, 50, 20);
            // Shows the fixed denominator after the numerator (for example "/32"), hidden when
            // there is none.
            var denominator = new Label { Text = "/" + m_fractDenominator.ToString(CultureInfo.InvariantCulture), AutoSize = true, Location = new Point(362, 112), Visible = m_fractDenominator > 0 };
            m_existing.SetBounds(0, 142, 80, 20);
            m_existingSource.SetBounds(140, 140, 240, 21);
            var alignLabel = new Label { Text = "Phase align to:", AutoSize = true, Location = new Point(0, 174) };
            m_phaseAlign.SetBounds(140, 170, 240, 21);
            m_sync.SetBounds(0, 198, 380, 20);
            m_error.SetBounds(0, 222, 380, 32);
            // This fixed size is what Show uses to size the dialog and place its buttons.
            Size = new Size(384, 256);
            Controls.AddRange(new Control[] { nameLabel, m_name, m_new, srcLabel, m_source, how, m_freq, m_checkTol, m_plusTol,
                m_minusTol, m_divider, m_useFract, m_numerator, denominator, m_existing, m_existingSource, alignLabel,
                m_phaseAlign, m_sync, m_error });
        }

        /// <summary>A picker entry of a source list (its text shown).</summary>
        private class CyPicker
        {
            public CyPicker(CyPair<object, CyGetClockDelegate> option)
            {
                Option = option;
            }

            public CyPair<object, CyGetClockDelegate> Option { get; private set; }

            /// <summary>
            /// A ComboBox with no DisplayMember shows each item's ToString, so the option's text
            /// object appears in the list, converted with the invariant culture.
            /// </summary>
            public override string ToString()
            {
                return Convert.ToString(Option.First, CultureInfo.InvariantCulture);
            }
        }
    }
}
