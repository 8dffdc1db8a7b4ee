/*
 * Hosts a resizable row of NumericUpDown boxes inside the flow panel FLP and treats them as one
 * array of integers. Setting NudsCount makes UpdateNudsArray trim boxes from the end or append new
 * ones from CreateNud. Each new box has its ValueChanged and TextChanged forwarded to this
 * control's events, with the box itself as sender. SetNudsValues and GetNudsValues move values
 * between an int array and the boxes by index, clamping incoming values to each box's range.
 * InitializeComponent must create FLP before the first UpdateNudsArray call.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;



namespace LIN_v5_0
{
    public class CyMultiNuds : UserControl
    {


        /// <summary>
        /// Raised with the changed NumericUpDown as sender rather than this control, so handlers
        /// can tell which box changed.
        /// </summary>
        public event EventHandler ValueChanged;
        /// <summary>
        /// Carries box text changes with the box as sender. It is a separate event from the
        /// inherited Control.TextChanged.
        /// </summary>
        public event EventHandler TextChanged;


        public int NudsCount
        {
            get
            {
                return m_nudsCount;
            }
            set
            {
                // There is no range check: zero or a negative count removes every box.
                m_nudsCount = value;
                UpdateNudsArray();
            }
        }
        private int m_nudsCount;


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<NumericUpDown> NudsList { get; set; }


        public bool SelectNudTextOnFocus { get; set; }
        
        

        public CyMultiNuds()
        {
            InitializeComponent();
            // Sets the field directly because the setter would call UpdateNudsArray before
            // NudsList exists.
            this.m_nudsCount = 8; //initial value
            this.NudsList = new List<NumericUpDown>();
            this.UpdateNudsArray();
        }



        /// <summary>
        /// Keeps existing boxes and their values, working only at the end of the list. For example,
        /// going from 8 to 5 removes and disposes the last three, and going back to 8 appends three
        /// fresh boxes.
        /// </summary>
        private void UpdateNudsArray()
        {
            //remove nuds in case of array decreasing
            while (NudsList.Count > m_nudsCount)
            {
                NumericUpDown removeNud = NudsList[NudsList.Count - 1];
                FLP.Controls.Remove(removeNud);
                NudsList.Remove(removeNud);
                // Disposed only after removal from both the panel and the list, so a removed box
                // is never reused.
                removeNud.Dispose();
                FLP.Invalidate(); // i hope that this helps to resolve resizing bugs
            }

            //add nuds in case of array increasing
            for (int i = NudsList.Count; i < m_nudsCount; i++)
            {
                // New boxes get only the defaults set in CreateNud, not sizes or ranges from
                // earlier SetNudsSize or SetNudsMinMax calls. Call those again after growing.
                NumericUpDown nud = CreateNud();
                NudsList.Add(nud);
                FLP.Controls.Add(nud);
            }
        }



        private NumericUpDown CreateNud()
        {
            NumericUpDown nud = new NumericUpDown() {
                Size = new System.Drawing.Size(40, 20) ,
                Margin = new Padding (1)
            };

            nud.ValueChanged += OnNud_ValueChanged;
            nud.TextChanged += OnNud_TextChanged;
            // Hooked so SelectNudTextOnFocus can select the box text whenever a box gains focus.
            nud.GotFocus += OnNud_GotFocus;

            return nud;
        }



        private static void SetNudValue(NumericUpDown nud, decimal value)
        {
            // Clamps instead of letting NumericUpDown.Value throw ArgumentOutOfRangeException. For
            // example, with a range of 0..100, 150 becomes 100 and -3 becomes 0.
            if (value < nud.Minimum)
            {
                nud.Value = nud.Minimum;
            }
            else if (value > nud.Maximum)
            {
                nud.Value = nud.Maximum;
            }
            else
            {
                nud.Value = value;
            }
        }



        //==================================================
        // Event Handlers
        //==================================================

        private void OnNud_TextChanged(object sender, EventArgs e)
        {
            CallTextChanged(sender);
        }



        private void OnNud_ValueChanged(object sender, EventArgs e)
        {
            CallValueChanged(sender);
        }



        private void OnNud_GotFocus(object sender, EventArgs e)
        {
            NumericUpDown nud = sender as NumericUpDown;
            // The null check guards against a sender that is not a NumericUpDown. Selection
            // happens only when the flag is set.
            if (nud != null && SelectNudTextOnFocus == true)
            {
                //select content of the nud's TextBox
                nud.Select(0, nud.Text.Length);
            }
        }



        //==================================================
        // Call appropriate events
        //==================================================

        private void CallTextChanged(object sender)
        {
            if (TextChanged != null)
            {
                TextChanged(sender, new EventArgs());
            }
        }



        private void CallValueChanged(object sender)
        {
            if (this.ValueChanged != null)
            {
                this.ValueChanged(sender, new EventArgs());
            }
        }



        //==================================================
        // Interface
        //==================================================

        public void SetNudsSize(int width, int height)
        {
            foreach (NumericUpDown nud in NudsList)
            {
                nud.Width = width;
                nud.Height = height;
            }
        }



        public void SetNudsMinMax(int minimum, int maximum)
        {
            foreach (NumericUpDown nud in NudsList)
            {
                // A new range can move a box's current Value inside it, which raises ValueChanged
                // for that box.
                nud.Minimum = minimum;
                nud.Maximum = maximum;
            }
        }



        /// <summary>
        /// Assign values to appropriate nuds
        /// </summary>
        /// <param name="values"></param>
        public void SetNudsValues(int[] values)
        {
            if (values == null)
                return;

            // Pairs boxes and values by index. With 8 boxes and 3 values, only the first three
            // boxes change; with more values than boxes, the extra values are ignored.
            for (int i = 0; i < NudsList.Count; i++)
            {
                if (i > (values.Length - 1))
                    {
                        return;
                    }
                // Each assignment that changes a value raises ValueChanged through the forwarding
                // handler.
                SetNudValue(NudsList[i], values[i]);
            }
        }



        /// <summary>
        /// Get values from nuds to integers array
        /// </summary>
        /// <returns></returns>
        public int[] GetNudsValues()
        {
            // The array length follows the current box count, not the length last passed to
            // SetNudsValues.
            int[] values = new int[NudsList.Count];
            for (int i = 0; i < NudsList.Count; i++)
            {
                // The cast truncates any fractional part, so 2.7 becomes 2.
                values[i] = (int)NudsList[i].Value;
            }
            return values;
        }



        //==================================================
        // Private
        //==================================================

        // Release clean-up code stuff
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        #region Designer generated code.

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Created in InitializeComponent. Every box lives in its Controls, and it is docked to
        /// fill this control.
        /// </summary>
        public System.Windows.Forms.FlowLayoutPanel FLP;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.FLP = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            //
            // FLP
            //
            this.FLP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FLP.Location = new System.Drawing.Point(0, 0);
            this.FLP.Name = "FLP";
            this.FLP.Size = new System.Drawing.Size(325, 118);
            this.FLP.TabIndex = 6;
            //
            // CyMultiNuds
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.FLP);
            this.Name = "MultiNuds";
            this.Size = new System.Drawing.Size(325, 118);
            this.ResumeLayout(false);

        }
        #endregion


    }//CyMultiNuds
}
