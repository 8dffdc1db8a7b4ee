/*
 * Edits signal-to-noise preferences through three numeric boxes and a drop-down, all tied to one
 * CySnrPreferences object. Data moves both ways: UpdateUI copies the object's values into the
 * controls, and each control's change handler writes its new value straight back into that object.
 * The Preferences setter and RestoreDefaults both end with UpdateUI, so the controls show the
 * current object's values. The noise-method list shows localized text through its Format handler
 * instead of the enum names.
 */
using System;
using System.Windows.Forms;
using CapSense_P4_v3_0.Tuner.Preferences.Options;

namespace CapSense_P4_v3_0.Tuner.Controls.Options
{
    // The Class that implements Signal-To-Noise options control.
    public class CySnrOptionsControl : CyOptionsControl
    {
        // Fields
        private CySnrPreferences m_preferences;        

        private System.ComponentModel.IContainer components = null;
        private NumericUpDown m_numSnrPass;
        private NumericUpDown m_numSignalCount;
        private NumericUpDown m_numNoiseCount;
        private Label m_lblSnrPass;
        private Label m_lblSampleCount;
        private Label m_lblNoiseCount;
        private Label m_lblNoiseMethod;
        private ComboBox m_cbNoiseMethod;
     
        // Constructors
        public CySnrOptionsControl()
        {
            InitializeComponent();

            // The preferences object must exist before UpdateUI runs below, and its values then
            // replace the designer's starting values of 20, 250 and 60.
            m_preferences = new CySnrPreferences();

            // Replaces the designer limits for both sample counts (Minimum 0 by default, Maximum
            // 500) with 1 to Int32.MaxValue, so every value still fits the int casts in the change
            // handlers.
            m_numNoiseCount.Minimum = 1;
            m_numNoiseCount.Maximum = Int32.MaxValue;

            m_numSignalCount.Minimum = 1;
            m_numSignalCount.Maximum = Int32.MaxValue;

            // Lists every CyESnrNoiseMethod value, so each item is a boxed enum value;
            // m_cbCalcMethod_Format supplies the text shown for it.
            m_cbNoiseMethod.DataSource = Enum.GetValues(typeof(CyESnrNoiseMethod));

            // The SNR pass box keeps the designer maximum of 500; the arrows step by whole units
            // from 60 to 61, while three decimals let a user type values such as 60.125.
            m_numSnrPass.Increment = 1;
            m_numSnrPass.DecimalPlaces = 3;

            UpdateUI();
        }

        // Properties
        public override CyOptionsPreferencesBase Preferences
        {
            get
            {                
                return this.m_preferences;
            }
            set
            {
                m_preferences = value as CySnrPreferences;
                UpdateUI();
            }
        }

        // Methods
        #region |   Public Methods  |

        public override void RestoreDefaults()
        {
            // Copies the defaults field by field into the existing object instead of replacing it,
            // so handlers already attached to that object, such as the options form's
            // PropertyChanged subscription, stay attached.
            CySnrPreferences defaultProperty = new CySnrPreferences();
            this.m_preferences.NoiseCount = defaultProperty.NoiseCount;
            this.m_preferences.SignalCount = defaultProperty.SignalCount;
            this.m_preferences.NoiseMethod = defaultProperty.NoiseMethod;
            this.m_preferences.SnrPass = defaultProperty.SnrPass;
            UpdateUI();
        }

        #endregion  

        #region |   Control events   |

        private void m_numNoiseCount_ValueChanged(object sender, EventArgs e)
        {
            this.m_preferences.NoiseCount = (int)m_numNoiseCount.Value;
        }

        private void m_numSignalCount_ValueChanged(object sender, EventArgs e)
        {
            this.m_preferences.SignalCount = (int)m_numSignalCount.Value;
        }

        private void m_cbCalcMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.m_preferences.NoiseMethod = (CyESnrNoiseMethod)m_cbNoiseMethod.SelectedItem;
        }

        private void m_numPass_ValueChanged(object sender, EventArgs e)
        {
            // Converting decimal to double keeps the three decimal places, so 60.125 stays 60.125.
            this.m_preferences.SnrPass = (double)m_numSnrPass.Value;
        }

        private void m_cbCalcMethod_Format(object sender, ListControlConvertEventArgs e)
        {
            CyESnrNoiseMethod enumVal = (CyESnrNoiseMethod)e.ListItem;

            switch(enumVal)
            {
                case CyESnrNoiseMethod.PeakToPeak:
                    e.Value = TunerResources.SnrCalcMethodPeakToPeak;
                    break;
                case CyESnrNoiseMethod.RMS:
                    e.Value = TunerResources.SnrCalcMethodRMS;
                    break;
                // Any other enum value keeps the Value that the event already supplied.
                default:
                    break;
            }
        }

        #endregion

        #region |   Private Methods  |

        private void UpdateUI()
        {
            // A ValueChanged handler runs only when the new value differs, and it writes back the
            // value it was just given. A value outside a box's Minimum..Maximum makes
            // NumericUpDown throw ArgumentOutOfRangeException.
            m_numNoiseCount.Value = this.m_preferences.NoiseCount;
            m_numSignalCount.Value = this.m_preferences.SignalCount;            
            m_cbNoiseMethod.SelectedItem = this.m_preferences.NoiseMethod;
            m_numSnrPass.Value = (decimal)this.m_preferences.SnrPass;
        }

        #endregion

        #region |   Component Designer generated code   |

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_numSnrPass = new System.Windows.Forms.NumericUpDown();
            this.m_numSignalCount = new System.Windows.Forms.NumericUpDown();
            this.m_numNoiseCount = new System.Windows.Forms.NumericUpDown();
            this.m_lblSnrPass = new System.Windows.Forms.Label();
            this.m_lblSampleCount = new System.Windows.Forms.Label();
            this.m_lblNoiseCount = new System.Windows.Forms.Label();
            this.m_lblNoiseMethod = new System.Windows.Forms.Label();
            this.m_cbNoiseMethod = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_numSnrPass)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numSignalCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numNoiseCount)).BeginInit();
            this.SuspendLayout();
            // 
            // m_numSnrPass
            // 
            this.m_numSnrPass.Location = new System.Drawing.Point(199, 74);
            this.m_numSnrPass.Margin = new System.Windows.Forms.Padding(4);
            this.m_numSnrPass.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.m_numSnrPass.Name = "m_numSnrPass";
            this.m_numSnrPass.Size = new System.Drawing.Size(119, 22);
            this.m_numSnrPass.TabIndex = 6;
            this.m_numSnrPass.Value = new decimal(new int[] { 60, 0, 0, 0 });
            this.m_numSnrPass.ValueChanged += new System.EventHandler(this.m_numPass_ValueChanged);
            // 
            // m_numSignalCount
            // 
            this.m_numSignalCount.Location = new System.Drawing.Point(199, 44);
            this.m_numSignalCount.Margin = new System.Windows.Forms.Padding(4);
            this.m_numSignalCount.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.m_numSignalCount.Name = "m_numSignalCount";
            this.m_numSignalCount.Size = new System.Drawing.Size(120, 22);
            this.m_numSignalCount.TabIndex = 4;
            this.m_numSignalCount.Value = new decimal(new int[] { 250, 0, 0, 0 });
            this.m_numSignalCount.ValueChanged += new System.EventHandler(this.m_numSignalCount_ValueChanged);
            // 
            // m_numNoiseCount
            // 
            this.m_numNoiseCount.Location = new System.Drawing.Point(199, 14);
            this.m_numNoiseCount.Margin = new System.Windows.Forms.Padding(4);
            this.m_numNoiseCount.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.m_numNoiseCount.Name = "m_numNoiseCount";
            this.m_numNoiseCount.Size = new System.Drawing.Size(120, 22);
            this.m_numNoiseCount.TabIndex = 2;
            this.m_numNoiseCount.Value = new decimal(new int[] { 20, 0, 0, 0 });
            this.m_numNoiseCount.ValueChanged += new System.EventHandler(this.m_numNoiseCount_ValueChanged);
            // 
            // m_lblSnrPass
            // 
            this.m_lblSnrPass.AutoSize = true;
            this.m_lblSnrPass.Location = new System.Drawing.Point(13, 76);
            this.m_lblSnrPass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lblSnrPass.Name = "m_lblSnrPass";
            this.m_lblSnrPass.Size = new System.Drawing.Size(113, 17);
            this.m_lblSnrPass.TabIndex = 5;
            this.m_lblSnrPass.Text = "SNR pass value:";
            // 
            // m_lblSampleCount
            // 
            this.m_lblSampleCount.AutoSize = true;
            this.m_lblSampleCount.Location = new System.Drawing.Point(13, 46);
            this.m_lblSampleCount.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lblSampleCount.Name = "m_lblSampleCount";
            this.m_lblSampleCount.Size = new System.Drawing.Size(139, 17);
            this.m_lblSampleCount.TabIndex = 3;
            this.m_lblSampleCount.Text = "Signal sample count:";
            // 
            // m_lblNoiseCount
            // 
            this.m_lblNoiseCount.AutoSize = true;
            this.m_lblNoiseCount.Location = new System.Drawing.Point(13, 16);
            this.m_lblNoiseCount.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lblNoiseCount.Name = "m_lblNoiseCount";
            this.m_lblNoiseCount.Size = new System.Drawing.Size(136, 17);
            this.m_lblNoiseCount.TabIndex = 1;
            this.m_lblNoiseCount.Text = "Noise sample count:";
            // 
            // m_lblNoiseMethod
            // 
            this.m_lblNoiseMethod.AutoSize = true;
            this.m_lblNoiseMethod.Location = new System.Drawing.Point(13, 107);
            this.m_lblNoiseMethod.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lblNoiseMethod.Name = "m_lblNoiseMethod";
            this.m_lblNoiseMethod.Size = new System.Drawing.Size(170, 17);
            this.m_lblNoiseMethod.TabIndex = 7;
            this.m_lblNoiseMethod.Text = "Noise calculation method:";
            // 
            // m_cbNoiseMethod
            // 
            this.m_cbNoiseMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbNoiseMethod.FormattingEnabled = true;
            this.m_cbNoiseMethod.Location = new System.Drawing.Point(199, 104);
            this.m_cbNoiseMethod.Margin = new System.Windows.Forms.Padding(4);
            this.m_cbNoiseMethod.Name = "m_cbNoiseMethod";
            this.m_cbNoiseMethod.Size = new System.Drawing.Size(120, 24);
            this.m_cbNoiseMethod.TabIndex = 8;
            this.m_cbNoiseMethod.SelectedIndexChanged += new System.EventHandler(this.m_cbCalcMethod_SelectedIndexChanged);
            this.m_cbNoiseMethod.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.m_cbCalcMethod_Format);
            // 
            // CySnrOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_cbNoiseMethod);
            this.Controls.Add(this.m_lblNoiseMethod);
            this.Controls.Add(this.m_numSnrPass);
            this.Controls.Add(this.m_numSignalCount);
            this.Controls.Add(this.m_numNoiseCount);
            this.Controls.Add(this.m_lblSnrPass);
            this.Controls.Add(this.m_lblSampleCount);
            this.Controls.Add(this.m_lblNoiseCount);
            this.Name = "CySnrOptionsControl";
            this.Size = new System.Drawing.Size(341, 152);
            ((System.ComponentModel.ISupportInitialize)(this.m_numSnrPass)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numSignalCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numNoiseCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        }   
}
