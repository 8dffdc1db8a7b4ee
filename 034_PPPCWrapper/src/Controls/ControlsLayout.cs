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
            GroupBox group = new GroupBox { Text = text, Size = new Size(300, 46) };
            FlowLayoutPanel row = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            group.Controls.Add(row);
            page.Controls.Add(group);
            return row;
        }

        public static RadioButton Radio(Control group, string name, string text, string tag, bool check = false)
        {
            RadioButton rb = new RadioButton { Name = name, Text = text, Tag = tag, AutoSize = true, Checked = check };
            group.Controls.Add(rb);
            return rb;
        }

        public static ComboBox Combo(Control group, string name, object[] items, int selected)
        {
            ComboBox cb = new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
            cb.Items.AddRange(items);
            cb.SelectedIndex = selected;
            group.Controls.Add(cb);
            return cb;
        }

        /// <summary>
        /// Copies the selections of one form's public option controls to another form of its
        /// type; the pages may have been moved into the host's window since.
        /// </summary>
        public static void CopyState(Form to, Form from)
        {
            foreach (FieldInfo field in to.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                RadioButton rb = field.GetValue(from) as RadioButton;
                ComboBox cb = field.GetValue(from) as ComboBox;
                if (rb != null)
                {
                    RadioButton target = (RadioButton)field.GetValue(to);
                    target.Enabled = rb.Enabled;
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
