/*
 * Creates WinForms controls for the settings pages built in code, and copies selections between
 * two forms of one type. Page adds a top-down panel to a form, and Group adds a captioned box to a
 * page and returns the row inside it. Radio and Combo then add option controls to that row, and
 * the I2C and SPI helpers compose these calls into fixed option sets. Each radio's Tag holds the
 * value string of its option, for example "400000" for 400 kHz. CopyState walks public fields by
 * reflection, so an option control is copied only if it is held in a public field.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
    /// <summary>
    /// Builds the settings pages of the forms that are laid out in code: a page is a panel of
    /// option groups stacked top-down; the radio buttons of one group are exclusive.
    /// </summary>
    internal static class ControlsLayout
    {
        public static Panel Page(Form form, string name)
        {
            // No wrapping keeps the groups in a single column; AutoSize lets the page grow as each
            // group is added.
            FlowLayoutPanel page = new FlowLayoutPanel
            {
                Name = name, FlowDirection = FlowDirection.TopDown, WrapContents = false,
                AutoSize = true, Location = new Point(8, 8)
            };
            form.Controls.Add(page);
            return page;
        }

        public static Control Group(Control page, string text)
        {
            // Every group gets the same fixed 340 by 46 box, whatever it holds.
            GroupBox group = new GroupBox { Text = text, Size = new Size(340, 46) };
            FlowLayoutPanel row = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            group.Controls.Add(row);
            page.Controls.Add(group);
            // The row, not the box, is returned so that callers add their options to it. WinForms
            // radios exclude each other per container, so each group forms its own exclusive set.
            return row;
        }

        public static RadioButton Radio(Control group, string name, string text, string tag, bool check = false)
        {
            // Tag carries the option's value string, which can differ from the caption, for
            // example caption "10" with Tag "2" for SPI mode.
            RadioButton rb = new RadioButton { Name = name, Text = text, Tag = tag, AutoSize = true, Checked = check };
            group.Controls.Add(rb);
            return rb;
        }

        public static ComboBox Combo(Control group, string name, object[] items, int selected)
        {
            // DropDownList lets the user pick only items from the list and not type a value.
            ComboBox cb = new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
            cb.Items.AddRange(items);
            // Set after the items are added; an index outside the list makes this throw
            // ArgumentOutOfRangeException.
            cb.SelectedIndex = selected;
            group.Controls.Add(cb);
            return cb;
        }

        /// <summary>
        /// An I2C speed group: 1 MHz, 400, 100 (chosen) or 50 kHz.
        /// </summary>
        public static void I2CSpeedGroup(Control page, out RadioButton rb1MHz, out RadioButton rb400K,
                                         out RadioButton rb100K, out RadioButton rb50K)
        {
            Control speed = Group(page, "I2C speed");
            rb1MHz = Radio(speed, "rb1MHz", "1 MHz", "1000000");
            rb400K = Radio(speed, "rb400K", "400 kHz", "400000");
            rb100K = Radio(speed, "rb100K", "100 kHz", "100000", true);
            rb50K = Radio(speed, "rb50K", "50 kHz", "50000");
        }

        /// <summary>
        /// An SPI page: frequency (1 MHz chosen), mode, shift direction and power.
        /// </summary>
        public static void SpiGroups(Control page, out ComboBox cbFreq, out RadioButton rbMode00, out RadioButton rbMode01,
                                     out RadioButton rbMode02, out RadioButton rbMode03, out RadioButton rbMSB,
                                     out RadioButton rbLSB, out RadioButton rbInt_SPI, out RadioButton rbExt_SPI)
        {
            // Index 6 chooses "1000000", the last and slowest entry.
            cbFreq = Combo(Group(page, "Frequency, Hz"), "cbFreq",
                new object[] { "8000000", "6000000", "4000000", "3000000", "2000000", "1500000", "1000000" }, 6);
            Control mode = Group(page, "Mode");
            rbMode00 = Radio(mode, "rbMode00", "00", "0", true);
            rbMode01 = Radio(mode, "rbMode01", "01", "1");
            rbMode02 = Radio(mode, "rbMode02", "10", "2");
            rbMode03 = Radio(mode, "rbMode03", "11", "3");
            Control order = Group(page, "Shift direction");
            rbMSB = Radio(order, "rbMSB", "MSB first", "MSB", true);
            rbLSB = Radio(order, "rbLSB", "LSB first", "LSB");
            Control power = Group(page, "Power");
            rbInt_SPI = Radio(power, "rbInt_SPI", "5.0 V", "5000");
            rbExt_SPI = Radio(power, "rbExt_SPI", "External", "0", true);
        }

        /// <summary>
        /// Copies the selections of one form's public option controls to another form of its
        /// type; the pages may have been moved into the host's window since.
        /// </summary>
        public static void CopyState(Form to, Form from)
        {
            // Fields come from the target's type and are read on from, so from must be that type
            // or derive from it, or GetValue throws. Panels and any other non-option fields are
            // neither radio nor combo and are skipped.
            foreach (FieldInfo field in to.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                RadioButton rb = field.GetValue(from) as RadioButton;
                ComboBox cb = field.GetValue(from) as ComboBox;
                if (rb != null)
                {
                    RadioButton target = (RadioButton)field.GetValue(to);
                    // Enabled is copied for every radio, checked or not.
                    target.Enabled = rb.Enabled;
                    // Only a checked source is copied: checking the target unchecks its siblings
                    // in the same row, so an unchecked source needs no step of its own.
                    if (rb.Checked)
                        target.Checked = true;
                }
                else if (cb != null)
                {
                    ((ComboBox)field.GetValue(to)).SelectedIndex = cb.SelectedIndex;
                }
            }
        }
    }
}
