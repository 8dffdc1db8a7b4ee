/*
 * Hosts a NumericUpDown on a tool strip and exposes the inner control and its tooltip text. Value
 * changes of the hosted control are re-raised as this item's ValueChanged event, subscribed and
 * removed as the host attaches and detaches the control.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
    public class JalvaLortripNumericUpDown: ToolStripControlHost
    {
        public JalvaLortripNumericUpDown() : base(new NumericUpDown())
        {
        }

        public NumericUpDown NumericUpDownControl
        {
            get { return Control as NumericUpDown; }
        }

        public string NumericUpDownToolTipText
        {
            get
            {
                ToolTip st = new ToolTip();
                string str = string.Empty;

                foreach (Control ctrl in this.NumericUpDownControl.Controls)
                {
                    str = st.GetToolTip(ctrl);
                    break;
                }

                return str;
            }
            set
            {
                ToolTip st = new ToolTip();

                foreach (Control ctrl in this.NumericUpDownControl.Controls)
                {
                    st.SetToolTip(ctrl, this.ToolTipText);
                }
            }
        }

        public event EventHandler ValueChanged;

        /// <summary>
        /// Hooks the inner control's ValueChanged whenever the host attaches it, paired with the
        /// removal below.
        /// </summary>
        protected override void OnSubscribeControlEvents(Control control)
        {
            base.OnSubscribeControlEvents(control);
            (control as NumericUpDown).ValueChanged += new EventHandler(OnValueChanged);
        }

        protected override void OnUnsubscribeControlEvents(Control control)
        {
            base.OnUnsubscribeControlEvents(control);
            (control as NumericUpDown).ValueChanged -= new EventHandler(OnValueChanged);
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                // The host item, not the inner NumericUpDown, is passed as the sender.
                ValueChanged(this, e);
            }
        }
    }
}
