/*
 * Builds the application's small WinForms dialogs in code, all laid out through the shared
 * DialogLayout helpers: Init fixes size and style, Row places a label and a control and moves a
 * running top coordinate down, and OkCancel adds buttons bound to Enter and Esc. The address
 * dialog turns typed hex into a 7-bit address. The variables dialog copies a ConfigData's variable
 * and flag lists into two grids and back by column position. The chart settings window writes its
 * two values straight into the shared ConfigData and the chart as they change, and catches Esc
 * through an application message filter.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace USBtoI2C
{
    /// <summary>Small helpers the dialogs share: OK/Cancel buttons and labelled rows.</summary>
    static class DialogLayout
    {
        /// <summary>
        /// Places OK and Cancel at fixed offsets from the form's right client edge, so the client
        /// size must already be set, for example by Init. It binds Enter to OK and Esc to Cancel,
        /// and each button's DialogResult closes a modal dialog with that result.
        /// </summary>
        public static void OkCancel(Form f, int top)
        {
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(f.ClientSize.Width - 170, top) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(f.ClientSize.Width - 85, top) };
            f.Controls.Add(ok);
            f.Controls.Add(cancel);
            f.AcceptButton = ok;
            f.CancelButton = cancel;
        }

        /// <summary>
        /// Adds the label at x=10, 3 pixels lower so it lines up with the control's text, and the
        /// control at x=150 with width 150, then moves top down 30 pixels. Rows started at top=10
        /// land at 10 and 40. The same control is returned, so the caller can keep a reference to
        /// it.
        /// </summary>
        public static T Row<T>(Control parent, string label, T c, ref int top) where T : Control
        {
            parent.Controls.Add(new Label { Text = label, Location = new Point(10, top + 3), AutoSize = true });
            c.Location = new Point(150, top);
            c.Width = 150;
            parent.Controls.Add(c);
            top += 30;
            return c;
        }

        public static void Init(Form f, string title, int w, int h)
        {
            f.Text = title;
            f.ClientSize = new Size(w, h);
            f.FormBorderStyle = FormBorderStyle.FixedDialog;
            f.StartPosition = FormStartPosition.CenterParent;
            f.MaximizeBox = f.MinimizeBox = false;
            f.ShowInTaskbar = false;
        }
    }

    public class AboutBox : Form
    {
        public AboutBox()
        {
            DialogLayout.Init(this, "About Bridge Control Panel", 320, 120);
            Controls.Add(new Label
            {
                Text = "Bridge Control Panel\r\nVersion " + typeof(AboutBox).Assembly.GetName().Version,
                Location = new Point(10, 10), Size = new Size(300, 60)
            });
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(235, 85) };
            Controls.Add(ok);
            // One button serves as both accept and cancel button, so Enter and Esc both close the
            // box with OK.
            AcceptButton = CancelButton = ok;
        }
    }

    /// <summary>Asks before the bridge supplies 5 V to the target.</summary>
    public class FrmWarningVoltage : Form
    {
        public FrmWarningVoltage(bool fiveVolts)
        {
            DialogLayout.Init(this, "Warning!", 360, 110);
            Controls.Add(new Label
            {
                Text = (fiveVolts ? "5 V" : "This voltage") + " will be supplied to the target.\r\nMake sure the target can take it. Continue?",
                Location = new Point(10, 10), Size = new Size(340, 50)
            });
            DialogLayout.OkCancel(this, 75);
        }
    }

    /// <summary>Asks for the device's I2C address (7-bit, hex) when a file is turned into a script.</summary>
    public class AddressForm : Form
    {
        public enum fType { Bootldr, MailBox }

        /// <summary>
        /// Shows 08 until SetCurrentAddress replaces it; the text is parsed only in
        /// GetCurrentAddress.
        /// </summary>
        TextBox address = new TextBox { Text = "08" };
        /// <summary>
        /// EnableBootldrTypeCheckbox hides this box when the option does not apply;
        /// GetBootloaderType reads its state back.
        /// </summary>
        CheckBox bootType = new CheckBox { Text = "Read status after each packet", AutoSize = true };

        public AddressForm()
        {
            DialogLayout.Init(this, "Device address", 330, 110);
            int top = 10;
            DialogLayout.Row(this, "I2C address (7-bit, hex):", address, ref top);
            bootType.Location = new Point(10, top);
            Controls.Add(bootType);
            DialogLayout.OkCancel(this, 75);
        }

        public void SetFormType(fType type) { Text = type == fType.Bootldr ? "Bootloader address" : "Mailbox address"; }
        public void EnableBootldrTypeCheckbox(bool enable) { bootType.Visible = enable; }
        public bool GetBootloaderType() { return bootType.Checked; }
        public void SetCurrentAddress(byte a) { address.Text = a.ToString("X2"); }

        public byte GetCurrentAddress()
        {
            byte a;
            // The text is parsed as hex with no prefix, so "4A" gives 0x4A. The top bit is
            // dropped, so "C8" gives 0x48. Empty text, non-hex text or a value over 255 such as
            // "1FF" fails the parse and yields 0.
            return byte.TryParse(address.Text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out a) ? (byte)(a & 0x7F) : (byte)0;
        }
    }

    /// <summary>The variables read by scripts (@name) and the flags drawn from their bits.</summary>
    public class VarSettingsForm : Form
    {
        DataGridView vars = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
        DataGridView flags = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
        ConfigData data;
        IActions actions;
        /// <summary>
        /// The last folders used by the Load and Save dialogs; Set/GetLoadSavePath carry them
        /// between openings, and null is stored as "".
        /// </summary>
        string loadPath = "", savePath = "";

        public VarSettingsForm()
        {
            DialogLayout.Init(this, "Variables and flags", 640, 480);
            var tabs = new TabControl { Location = new Point(5, 5), Size = new Size(630, 430) };
            var tv = new TabPage("Variables");
            var tf = new TabPage("Flags");
            tv.Controls.Add(vars);
            tf.Controls.Add(flags);
            tabs.TabPages.Add(tv);
            tabs.TabPages.Add(tf);
            Controls.Add(tabs);
            // The order of the columns sets the cell indices that LoadDataToForm fills and
            // SaveFormToData reads: Active 0, Name 1, Type 2, Color 3.
            vars.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Active" });
            vars.Columns.Add("Name", "Name");
            var type = new DataGridViewComboBoxColumn { Name = "Type" };
            type.Items.AddRange("BYTE", "INT", "LONG INT", "FLOAT");
            vars.Columns.Add(type);
            vars.Columns.Add("Color", "Color");
            flags.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Active" });
            // The flag columns likewise map to indices 0 to 6, in the same order as Rows.Add in
            // LoadDataToForm and the reads in SaveFormToData.
            foreach (string c in new[] { "Number", "Name", "Variable", "Bit", "Position", "Color" }) flags.Columns.Add(c, c);
            var load = new Button { Text = "Load...", Location = new Point(5, 445) };
            var save = new Button { Text = "Save...", Location = new Point(90, 445) };
            load.Click += (s, e) => LoadFile();
            save.Click += (s, e) => SaveFile();
            Controls.Add(load);
            Controls.Add(save);
            DialogLayout.OkCancel(this, 445);
        }

        public void SetGlobalVarStruct(ref ConfigData d) { data = d; }
        public void SetIActions(IActions a) { actions = a; }
        public void SetLoadSavePath(string load, string save) { loadPath = load ?? ""; savePath = save ?? ""; }
        public void GetLoadSavePath(out string load, out string save) { load = loadPath; save = savePath; }

        public void LoadDataToForm(ref ConfigData d)
        {
            vars.Rows.Clear();
            foreach (var v in d.VarSettings) vars.Rows.Add(v.Active, v.VariableName, v.Type, v.Color);
            flags.Rows.Clear();
            foreach (var f in d.FlagsSettings) flags.Rows.Add(f.Active, f.Number, f.FlagName, f.VariableName, f.Bit, f.Position, f.Color);
        }

        /// <summary>
        /// A null cell becomes "", so callers can test for "" to apply defaults.
        /// </summary>
        static string Cell(DataGridViewRow r, int i) { return Convert.ToString(r.Cells[i].Value) ?? ""; }
        /// <summary>
        /// Empty or unparsable text gives 0, because TryParse sets its out value to 0 when it
        /// fails.
        /// </summary>
        static int Int(DataGridViewRow r, int i) { int v; int.TryParse(Cell(r, i), out v); return v; }

        public void SaveFormToData(ref ConfigData d)
        {
            // Only as many rows as both the grid and the settings list hold are copied. Extra
            // entries on either side stay as they are, and no settings are added or removed.
            for (int i = 0; i < vars.Rows.Count && i < d.VarSettings.Count; i++)
            {
                var r = vars.Rows[i];
                var v = d.VarSettings[i];
                // A null check-box cell converts to false.
                v.Active = Convert.ToBoolean(r.Cells[0].Value);
                v.VariableName = Cell(r, 1).Trim();
                // An empty type falls back to BYTE and an empty color to Blue; empty flag colors
                // below become Red.
                v.Type = Cell(r, 2) == "" ? "BYTE" : Cell(r, 2);
                v.Color = Cell(r, 3) == "" ? "Blue" : Cell(r, 3);
            }
            for (int i = 0; i < flags.Rows.Count && i < d.FlagsSettings.Count; i++)
            {
                var r = flags.Rows[i];
                var f = d.FlagsSettings[i];
                f.Active = Convert.ToBoolean(r.Cells[0].Value);
                f.Number = Int(r, 1);
                f.FlagName = Cell(r, 2);
                f.VariableName = Cell(r, 3);
                f.Bit = Int(r, 4);
                double p;
                // Parsed with the invariant culture, so "1.5" reads as one and a half in any
                // system locale; unparsable text leaves 0.
                double.TryParse(Cell(r, 5), NumberStyles.Float, CultureInfo.InvariantCulture, out p);
                f.Position = p;
                f.Color = Cell(r, 6) == "" ? "Red" : Cell(r, 6);
            }
        }

        void LoadFile()
        {
            var dlg = new OpenFileDialog { Filter = "Variables (*.xml)|*.xml", InitialDirectory = loadPath };
            if (dlg.ShowDialog() != DialogResult.OK) return;
            // The file is loaded into a clone, so the shared ConfigData stays unchanged and only
            // the grids show the file's contents.
            ConfigData d = data.Clone();
            VariablesPersistantData.LoadFileToStruct(ref d, dlg.FileName);
            LoadDataToForm(ref d);
            loadPath = System.IO.Path.GetDirectoryName(dlg.FileName);
        }

        void SaveFile()
        {
            var dlg = new SaveFileDialog { Filter = "Variables (*.xml)|*.xml", InitialDirectory = savePath };
            if (dlg.ShowDialog() != DialogResult.OK) return;
            // The clone takes the grids' current edits before it is written, so the file holds
            // what is on screen and the shared data is not changed.
            ConfigData d = data.Clone();
            SaveFormToData(ref d);
            VariablesPersistantData.SaveStructToFile(d, dlg.FileName);
            savePath = System.IO.Path.GetDirectoryName(dlg.FileName);
        }
    }

    /// <summary>Line thickness and amplitude of the flag strips; Esc closes it.</summary>
    public class FlagsChartSettingsForm : Form, IMessageFilter
    {
        /// <summary>
        /// These ranges also bound the values that LoadStructToForm clamps.
        /// </summary>
        NumericUpDown thickness = new NumericUpDown { Minimum = 1, Maximum = 10 };
        NumericUpDown amplitude = new NumericUpDown { Minimum = 1, Maximum = 100 };
        ConfigData data;
        Chart.ChartFlag chart;
        MainForm main;

        public FlagsChartSettingsForm()
        {
            Text = "Flags chart settings";
            ClientSize = new Size(320, 75);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            int top = 10;
            DialogLayout.Row(this, "Thickness:", thickness, ref top);
            DialogLayout.Row(this, "Amplitude:", amplitude, ref top);
            thickness.ValueChanged += (s, e) => Apply();
            amplitude.ValueChanged += (s, e) => Apply();
            // A close by the user only hides the window, so it can be shown again with its state
            // kept. Every close removes the message filter, which AddMessageFilter has to add
            // again.
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } Application.RemoveMessageFilter(this); };
        }

        public void SetGVarStruct(ConfigData d) { data = d; }
        public void SetChart(Chart.ChartFlag c) { chart = c; }
        public void SetFormInstance(MainForm f) { main = f; }
        public void AddMessageFilter() { Application.AddMessageFilter(this); }

        public void LoadStructToForm(ConfigData d)
        {
            // data is set first so that, when an assigned value changes, the ValueChanged event
            // makes Apply write to this ConfigData. Stored values are clamped to the control
            // ranges: a thickness of 0 shows as 1 and 15 shows as 10, and Apply then stores the
            // clamped value.
            data = d;
            thickness.Value = Math.Max(thickness.Minimum, Math.Min(thickness.Maximum, d.ChartSettingsStruct.Thickness));
            amplitude.Value = Math.Max(amplitude.Minimum, Math.Min(amplitude.Maximum, d.ChartSettingsStruct.Amplitude));
        }

        public void UpdateFlagsChartSettingsContlols()
        {
            // Both controls are disabled when no data is set or no flag is active.
            bool any = data != null && data.GetActiveFlagsCount() > 0;
            thickness.Enabled = amplitude.Enabled = any;
        }

        void Apply()
        {
            // With no data, nothing is applied, so value changes made before SetGVarStruct or
            // LoadStructToForm are ignored.
            if (data == null) return;
            data.ChartSettingsStruct.Thickness = (int)thickness.Value;
            data.ChartSettingsStruct.Amplitude = (int)amplitude.Value;
            if (chart != null)
            {
                chart.Flag_Thickness = data.ChartSettingsStruct.Thickness;
                chart.Flag_Amplitude = data.ChartSettingsStruct.Amplitude;
                // Invalidate makes the chart repaint with the new thickness and amplitude;
                // InitFlags then lets the main form set its flags up again.
                chart.Invalidate();
            }
            if (main != null) main.InitFlags();
        }

        public bool PreFilterMessage(ref Message m)
        {
            // 0x0100 is WM_KEYDOWN; only Esc pressed while this window is visible is handled.
            if (m.Msg == 0x0100 && (Keys)(int)m.WParam == Keys.Escape && Visible)
            {
                Hide();
                Application.RemoveMessageFilter(this);
                // Returning true consumes the key, so no other window gets this Esc; every other
                // message passes on.
                return true;
            }
            return false;
        }
    }
}
