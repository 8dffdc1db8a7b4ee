/*
 * A user control that draws a filter's responses: gain, phase and group delay on a frequency
 * chart, and tone burst input and output, impulse and step on a time chart, plus a pole-zero chart
 * that is kept hidden. UpdateResponseGraphs is the entry point. It caches the filter, sample rate
 * and tone parameters, then the per-series methods ask the filter network for sampled responses
 * and turn them into points in the units chosen in the combo boxes. Visibility checkboxes and
 * chart series are paired by list index. Every selection change redraws only the affected chart
 * and then calls the owner's display notifier, unless m_settingsUpdatesEnabled is off while
 * LoadDisplaySettings restores a saved state. The display state can be packed into an int flag
 * set, and the custom axis limits into a string dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Extensions.Gde;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;
using NorleNo.Extensions.Common;

namespace SwitchedCapFilter_v1_10
{
    public partial class CyFILTResponseControl : UserControl
    {

        /// <summary>
        /// Mantissas for the custom log-axis labels. SetMajorGrids fills this, and
        /// GenerateLogLabels multiplies each entry by a power of ten for every decade on the
        /// frequency axis.
        /// </summary>
        private double[] m_majors;
        /// <summary>
        /// Last sample rate seen. Half of it is the upper bound for the custom frequency limit in
        /// ValidateTbMinMaxFrequency, and UpdateTimeDomainGraph reuses it when only the time base
        /// changes.
        /// </summary>
        private double m_sampleRate;
        /// <summary>
        /// Gain, width and centre frequency are cached so that combo and radio handlers can redraw
        /// without a new call to UpdateResponseGraphs.
        /// </summary>
        private double m_filterGain;
        private double m_filterWidth;
        private double m_centerFrequency;
        /// <summary>
        /// Settings passed to the filter's amplitude response, and kept for the redraws triggered
        /// from the UI.
        /// </summary>
        private CyFILTBiquadSettings m_biquadSettings;

        /// <summary>
        /// InitializeVisbilitySeries reads the controls and series the designer creates, so it must
        /// run after InitializeComponent. Defaults and event wiring that need those lists are done
        /// later, in the Load handler.
        /// </summary>
        public CyFILTResponseControl()
        {
            InitializeComponent();
            InitializeVisbilitySeries();
            this.Load += new EventHandler(CyFILTResponseControl_Load);
        }
        /// <summary>
        /// Builds the two parallel lists that tie each visibility checkbox to the series it shows.
        /// Index i in m_listVisibility controls m_listSeries[i], so the order of both lists matters
        /// everywhere they are indexed.
        /// </summary>
        private void InitializeVisbilitySeries()
        {
            // The designer adds the checkboxes to the group box in the order cbPoleZero,
            // checkBox7, checkBox6, tone response, tone input, checkBox3, checkBox2, checkBox1.
            // The exact type test skips any control that is not plainly a CheckBox.
            foreach (Control con in gbVisibility.Controls)
            {
                if (con.GetType() == typeof(CheckBox))
                {
                    m_listVisibility.Add((CheckBox)con);
                }
            }
            // Reversing puts checkBox1 first and cbPoleZero last. That lines the checkboxes up
            // with the series order built below: 0 gain, 1 phase, 2 group delay, 3 tone input, 4
            // tone response, 5 impulse, 6 step, 7 pole-zero. Indices 3 to 6 are therefore the
            // time-domain series that other methods test.
            m_listVisibility.Reverse();

            // Frequency series come first, then time series, then the pole-zero series.
            // DisplaySettings and LoadDisplaySettings map bits 1 to 8 in this same order.
            foreach (Series s in tcFrequencyDomain.Series)
            {
                m_listSeries.Add(s);
            }
            foreach (Series s in tcTimeDomain.Series)
            {
                m_listSeries.Add(s);
            }
            // The pole-zero series starts hidden. Its checkbox is also hidden and kept unchecked
            // by UpdateGraphVisibility.
            this.tcPoleZero.Series[0].Visible = false;
            m_listSeries.Add(this.tcPoleZero.Series[0]);
        }
        /// <summary>
        /// Runs once, when the control is first shown. It picks default combo entries, mirrors the
        /// config panel state, shows the dB or ratio limit labels, binds the checkboxes to their
        /// series, and then applies zoom, axis layout and the log-axis draw hooks. The combos must
        /// have a selection before the calls at the end, because those calls use
        /// SelectedItem.ToString() on every combo.
        /// </summary>
        void CyFILTResponseControl_Load(object sender, EventArgs e)
        {
            //default selection
            if (cbGainScale.SelectedItem == null)
                cbGainScale.SelectedItem = Controller.Resources.GaindBText;
            // Assigning SelectedItem raises the combo's SelectedIndexChanged handler. For cbZoom,
            // that handler also runs rbNarrowZoom_CheckedChanged.
            if (cbZoom.SelectedItem == null)
                cbZoom.SelectedItem = Controller.Resources.ZoomOptionLogText;
            if (cbPhase.SelectedItem == null)
                cbPhase.SelectedItem = Controller.Resources.PhaseWrappedDegreesText;
            if (cbGroupDelay.SelectedItem == null)
                cbGroupDelay.SelectedItem = Controller.Resources.GDSecondsText;
            if (cbFrequency.SelectedItem == null)
                cbFrequency.SelectedItem = Controller.Resources.FrequencyHzText;
            if (cbTimeBase.SelectedItem == null)
                cbTimeBase.SelectedItem = Controller.Resources.TimeBaseOptionTimeText;

            // Same text toggle as m_plusMinusButton_Click. Here it only reflects a visibility
            // already restored, for example by LoadDisplaySettings.
            if (m_configControls.Visible)
            {
                m_plusMinusButton.Text = "-";
                configureGraphLabel.Text = Controller.Resources.HideGraphConfigText;
            }
            else
            {
                m_plusMinusButton.Text = "+";
                configureGraphLabel.Text = Controller.Resources.ShowGraphConfigText;
            }
            //default visibility
            if (rbLogAmplitude.Checked)
            {
                dbUpperLimitLabel.Visible = true;
                dbLowerLimitLabel.Visible = true;
                linearUpperLimitLabel.Visible = false;
                LinearLowerLimitLabel.Visible = false;
            }
            else
            {
                dbUpperLimitLabel.Visible = false;
                dbLowerLimitLabel.Visible = false;
                linearUpperLimitLabel.Visible = true;
                LinearLowerLimitLabel.Visible = true;
            }
            // Copies each series title and visibility onto its paired checkbox. Checked is
            // assigned before the handler is attached, so this first sync does not run
            // CyFILTResponseControl_CheckedChanged or notify the owner.
            for (int i = 0; i < m_listVisibility.Count; i++)
            {
                if (i < m_listSeries.Count)
                {
                    m_listVisibility[i].Text = m_listSeries[i].Title;
                    m_listVisibility[i].Checked = m_listSeries[i].Visible;
                    m_listVisibility[i].CheckedChanged += new EventHandler(CyFILTResponseControl_CheckedChanged);
                    // The pole-zero checkbox gets no colour swatch. Every other checkbox shows a
                    // line icon in its series colour.
                    if (m_listSeries[i] != this.sPoleZero)
                    {
                        m_listVisibility[i].ImageList = iconsList;
                        m_listVisibility[i].ImageIndex = AddBitmap(m_listSeries[i].Color);
                    }
                }
            }

            // Applies the current zoom choice to the frequency axis: linear, log or custom limits.
            rbNarrowZoom_CheckedChanged(sender);
            // Axes are arranged before UpdatePanelLayOut because UpdateAxes hides a chart that has
            // no visible series, and the layout gives a hidden chart a zero-width column.
            UpdateAxes(tcFrequencyDomain);
            UpdateAxes(tcTimeDomain);
            UpdatePanelLayOut();
            // Attaches the custom label and clipping draw handlers. Load is the only caller, so
            // each handler is attached once.
            InitializeLogAxis();
            this.tcFrequencyDomain.Zoomed += tChart_Zoomed;
            this.tcTimeDomain.Zoomed += tChart_Zoomed;
        }
        /// <summary>
        /// After a chart zoom, every visible series whose custom vertical axis is the chart's left
        /// axis gets automatic scaling back on its vertical axis. This undoes any fixed limits set
        /// for custom gain scaling.
        /// </summary>
        void tChart_Zoomed(object sender, EventArgs e)
        {
            foreach (Series s in (sender as TChart).Series)
            {                
                if (s.Visible)
                {
                    if (s.CustomVertAxis == (sender as TChart).Axes.Left)
                    {
                        s.GetVertAxis.Automatic = true;
                    }
                }
            }
        }
        /// <summary>
        /// Runs before the frequency chart draws its axes. In log mode it replaces the bottom axis
        /// labels with the list built by GenerateLogLabels and turns off minor ticks. Otherwise it
        /// empties that list so the chart's own labels return, and restores four minor ticks.
        /// </summary>
        void tcFrequencyDomain_BeforeDrawAxes(object sender, Steema.TeeChart.Drawing.Graphics3D g)
        {
            Series s = sAmplitude;
            if (m_isLogarithmicMode || m_isDetailAxisMode)
            {
                GenerateLogLabels(g, s.GetHorizAxis, m_majors, s.GetVertAxis.IStartPos, s.GetVertAxis.IEndPos);

                (sender as TChart).Invalidate();
                s.GetHorizAxis.MinorTickCount = 0;
            }
            else
            {
                s.GetHorizAxis.Labels.Items.Clear();
                s.GetHorizAxis.MinorTickCount = 4;
            }
        }
        /// <summary>
        /// Clipping is needed only in custom zoom with the gain series shown. In that mode
        /// UpdateAmplitudeResponseGraph adds every point, so values outside the user's gain limits
        /// are cut off here at the pixel box between the gain series' axis start and end positions.
        /// </summary>
        void sAmplitude_BeforeDrawValues(object sender, Steema.TeeChart.Drawing.Graphics3D g)
        {
            if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText
                && m_listVisibility[0].Checked)
            {
                int startHorizontalpos = sAmplitude.GetHorizAxis.IStartPos;
                int endHorizontalPos = sAmplitude.GetHorizAxis.IEndPos;                
                int startVerticalpos = sAmplitude.GetVertAxis.IStartPos;
                int endVerticalpos = sAmplitude.GetVertAxis.IEndPos;
                tcFrequencyDomain.Graphics3D.ClipRectangle(startHorizontalpos,
                    startVerticalpos, endHorizontalPos, endVerticalpos);
            }
        }
        /// <summary>
        /// Uses the same condition as sAmplitude_BeforeDrawValues, so the clip region is removed in
        /// exactly the draw passes where it was set, before later series are drawn.
        /// </summary>
        void sAmplitude_AfterDrawValues(object sender, Steema.TeeChart.Drawing.Graphics3D g)
        {
            if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText
                && m_listVisibility[0].Checked)
            {
                tcFrequencyDomain.Graphics3D.ClearClipRegions();
            }
        }
        /// <summary>
        /// Chooses the label density and wires the draw hooks. It selects five mantissas instead of
        /// ten when the axis is logarithmic (log zoom, or custom zoom with log frequency) and any
        /// time-domain series (indices 3 to 6) is visible. In that case the time chart also takes a
        /// column, so the frequency chart has less width.
        /// </summary>
        private void InitializeLogAxis()
        {
            bool isvisible;
            
            if ((cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionLogText ||
                (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText && rbLogFrequency.Checked))
                && (m_listVisibility[5].Checked || m_listVisibility[6].Checked ||
                m_listVisibility[3].Checked || m_listVisibility[4].Checked))
            {
                isvisible = false;
            }
            else
            {
                isvisible = true;
            }
            SetMajorGrids(isvisible);            
            // Draw handlers read this cached flag rather than the axis, so every path that changes
            // Axes.Bottom.Logarithmic also updates it.
            m_isLogarithmicMode = tcFrequencyDomain.Axes.Bottom.Logarithmic;
            tcFrequencyDomain.BeforeDrawAxes += new PaintChartEventHandler(tcFrequencyDomain_BeforeDrawAxes);
            sAmplitude.BeforeDrawValues += new PaintChartEventHandler(sAmplitude_BeforeDrawValues);
            sAmplitude.AfterDrawValues += new PaintChartEventHandler(sAmplitude_AfterDrawValues);                                  
        }
        /// <summary>
        /// A true argument gives ten evenly spaced mantissas, 0.1 to 1.0. False gives the sparser
        /// set 0.1, 0.2, 0.4, 0.6, 0.8. Across decade 3, for example, these become labels at 100 to
        /// 1000, or at 100, 200, 400, 600 and 800.
        /// </summary>
        private void SetMajorGrids(bool moreGrids)
        {
            int numTickValues;            
            if (!moreGrids)
            {
                numTickValues = 5;
                m_majors = new double[numTickValues];
                m_majors[0] = 0.1;
                m_majors[1] = 0.2;
                m_majors[2] = 0.4;
                m_majors[3] = 0.6;
                m_majors[4] = 0.8;
            }
            else
            {
                numTickValues = 10;
                m_majors = new double[numTickValues];
                m_majors[0] = 0.1;
                m_majors[1] = 0.2;
                m_majors[2] = 0.3;
                m_majors[3] = 0.4;
                m_majors[4] = 0.5;
                m_majors[5] = 0.6;
                m_majors[6] = 0.7;
                m_majors[7] = 0.8;
                m_majors[8] = 0.9;
                m_majors[9] = 1.0;
            }            
        }
        // return the decade of a value
        private int GetDecade(double Value)
        {
            // The sign is ignored. For |v| ≥ 1 it counts divisions by 10 until below 1, so 5 gives
            // 1, 250 gives 3 and 1 gives 1. For |v| < 1 it counts multiplications by 10 as
            // negative steps, so 0.5 gives -1 and 0.05 gives -2. Zero is mapped to 1 because the
            // multiply loop would never end for it.
            double d = Math.Abs(Value);
            int i = 0;
            if (d >= 1)
            {
                while (d >= 1)
                {
                    d /= 10;
                    i++;
                }
            }
            else if (d == 0)
                i = 1;
            else
            {
                while (d < 1)
                {
                    d *= 10;
                    i--;
                }
            }

            return i;
        }
        //This function adds custom labels for the frequency axis.
        private void GenerateLogLabels(Graphics3D g, Steema.TeeChart.Axis ax,
            double[] majorlabels, int start, int end)
        {
            // The list is rebuilt on every axis draw, so labels always follow the current axis
            // range and mantissa set.
            ax.Labels.Items.Clear();
            double minValue = ax.Minimum;
            double maxValue = ax.Maximum;
            // Example in Hz mode: an axis from 10 to 5000 gives decades 2 to 4, so candidates are
            // m·100, m·1000 and m·10000. Only those from 10 to 5000 are kept.
            int minDecade = GetDecade(minValue);
            int maxDecade = GetDecade(maxValue);
            start -= ax.MinorTicks.Length;
            end += ax.MinorTicks.Length;            

            g.Pen.Style = ax.MinorGrid.Style;
            g.Pen.Color = ax.MinorGrid.Color;

            // go through each decade
            for (int i = minDecade; i <= maxDecade; i++)
            {
                for (int j = 0; j < majorlabels.Length; j++)
                {
                    double x;
                    if (m_isLogarithmicMode)
                    {
                        // For fractions of the sample rate, GetDecade returns one less than the
                        // exponent that covers a value below 1. For example, 0.5 gives -1, and
                        // m·10^-1 would only reach 0.08. The extra factor of 10 lifts the labels
                        // to 0.1 to 0.8.
                        if (cbFrequency.SelectedItem.ToString() == Controller.Resources.FrequencySampleCountText)
                        {
                            x = majorlabels[j] * 10 * Math.Pow(10, i);
                        }
                        else
                        {
                            x = majorlabels[j] * Math.Pow(10, i);
                        }
                    }
                    else
                    {
                        // When the axis is not logarithmic, the mantissas themselves are used as
                        // label positions in every decade pass.
                        x = majorlabels[j];
                    }
                    // Candidates outside the current axis limits are dropped, so the label list
                    // fits whatever range the axis has.
                    if (x >= ax.Minimum && x <= ax.Maximum)
                    {
                        // In fraction-of-sample-rate mode, labels below 0.001 are not added, which
                        // limits how many small-fraction labels a wide log range produces.
                        if (cbFrequency.SelectedItem.ToString() == Controller.Resources.FrequencySampleCountText)
                        {
                            if (x >= 0.001)
                                ax.Labels.Items.Add(x);
                        }
                        else
                        {
                            ax.Labels.Items.Add(x);
                        }
                    }
                }
            }          
        }
        /// <summary>
        /// Handles every visibility checkbox. It shows or hides the paired series, recomputes the
        /// label density, rearranges the vertical axes in both charts, resizes the chart columns,
        /// reapplies custom gain limits and informs the owner.
        /// </summary>
        void CyFILTResponseControl_CheckedChanged(object sender, EventArgs e)
        {
            bool isvisible;
            // IndexOf gives -1 for a checkbox that is not in the list, and the bound check
            // protects against more checkboxes than series. In either case only the layout steps
            // below run.
            int index = m_listVisibility.IndexOf((CheckBox)sender);
            if (index > -1)
            {
                if (index < m_listSeries.Count)
                {
                    m_listSeries[index].Visible = ((CheckBox)sender).Checked;
                }
            }
            // Same density rule as InitializeLogAxis: five labels when the frequency axis is
            // logarithmic and any time series (indices 3 to 6) is visible.
            if ((cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionLogText ||
                (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText && rbLogFrequency.Checked))
                && (m_listVisibility[5].Checked || m_listVisibility[6].Checked ||
                m_listVisibility[3].Checked || m_listVisibility[4].Checked))
            {
                isvisible = false;
            }
            else
            {
                isvisible = true;
            }
            SetMajorGrids(isvisible);
            UpdateAxes(tcFrequencyDomain);
            UpdateAxes(tcTimeDomain);
            UpdatePanelLayOut();
            // In custom zoom, the gain series' visibility decides between the user's fixed gain
            // limits and automatic scaling, so the left axis is set again after a toggle.
            if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText)
            {
                UpdateAmplitudeScaling();
            }
            // LoadDisplaySettings clears this flag while it restores a state, so the owner is not
            // called back for values it is supplying.
            if (m_settingsUpdatesEnabled)
            {
                m_displayNotifier();
            }

        }
        /// <summary>
        /// Updates only the mantissa set, and considers only the log zoom option. Custom zoom with
        /// a log frequency axis always gets ten labels here.
        /// </summary>
        private void rbWideZoom_CheckedChanged(object sender, EventArgs e)
        {
            bool isvisible;
            if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionLogText &&
                (m_listVisibility[5].Checked || m_listVisibility[6].Checked ||
                m_listVisibility[3].Checked || m_listVisibility[4].Checked))
            {
                isvisible = false;
            }
            else
            {
                isvisible = true;
            }
            SetMajorGrids(isvisible);
        }
        /// <summary>
        /// this function does the necessary change while clicking on the narrow radio button
        /// </summary>
        /// <param name="sender"></param>
        private void rbNarrowZoom_CheckedChanged(Object sender)
        {
            // Starts from an enabled gain combo and an automatic gain axis. The custom branch
            // disables the combo again, and UpdateAmplitudeScaling may fix the limits again.
            this.cbGainScale.Enabled = true;
            this.tcFrequencyDomain.Axes.Left.AutomaticMaximum = true;
            this.tcFrequencyDomain.Axes.Left.AutomaticMinimum = true;
            if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionLinearText)
            {
                this.tcFrequencyDomain.Axes.Bottom.Logarithmic = false;
            }
            else
            {
                bool isvisible;
                if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText)
                {
                    // Invalid custom frequency limits return here, before the axis mode, the
                    // redraw and the notification change. The error icons from the validation stay
                    // on the text boxes.
                    if (!ValidateTbMinMaxFrequency())
                    {
                        return;
                    }
                    // In custom mode the gain unit follows the amplitude radio buttons. Assigning
                    // SelectedItem runs cbGainScale_SelectedIndexChanged when the value changes,
                    // which redraws the gain series.
                    this.cbGainScale.Enabled = false;
                    if (rbLinearAmplitude.Checked)
                        this.cbGainScale.SelectedItem = Controller.Resources.GainLinearText;
                    else
                        this.cbGainScale.SelectedItem = Controller.Resources.GaindBText;
                    if (rbLinearFrequency.Checked)
                    {
                        this.tcFrequencyDomain.Axes.Bottom.Logarithmic = false;
                    }
                    else
                    {
                        this.tcFrequencyDomain.Axes.Bottom.Logarithmic = true;
                        m_isLogarithmicMode = tcFrequencyDomain.Axes.Bottom.Logarithmic;
                        // Any visible time series (indices 3 to 6) selects the sparser
                        // five-mantissa set.
                        if (m_listVisibility[5].Checked || m_listVisibility[6].Checked ||
                            m_listVisibility[3].Checked || m_listVisibility[4].Checked)
                        {
                            isvisible = false;
                        }
                        else
                        {
                            isvisible = true;
                        }                        
                        SetMajorGrids(isvisible);
                    }

                    UpdateAmplitudeScaling();
                }
                else
                {
                    this.tcFrequencyDomain.Axes.Bottom.Logarithmic = true;
                    if (m_listVisibility[5].Checked || m_listVisibility[6].Checked ||
                            m_listVisibility[3].Checked || m_listVisibility[4].Checked)
                    {
                        isvisible = false;
                    }
                    else
                    {
                        isvisible = true;
                    }
                    SetMajorGrids(isvisible);
                }
            }
            // Recorded after every branch so the label and clip handlers see the final axis mode.
            m_isLogarithmicMode = this.tcFrequencyDomain.Axes.Bottom.Logarithmic;
            // m_filter stays null until UpdateAmplitudeResponseGraph has run once, so before the
            // first UpdateResponseGraphs only the axis settings change.
            if (m_filter != null)
            {
                UpdateScaling();
                UpdateFrequencyDomainGraph();
            }
            this.tcFrequencyDomain.Invalidate();
            if (m_settingsUpdatesEnabled)
            {
                m_displayNotifier();
            }
        }
        /// <summary>
        /// Clears any message set by ShowWarning, then shows or hides the chart row and enables or
        /// disables the config controls to match.
        /// </summary>
        public void RefreshDisplayEnables(bool enable)
        {
            this.errorProvider.SetError(configureGraphLabel, "");
            tlpMain.Visible = enable;
            RefreshResponseControls(enable);
        }
        public void RefreshResponseControls(bool enable)
        {
            // The two scaling group boxes are changed only in custom zoom. In log and linear zoom,
            // cbZoom_SelectedIndexChanged keeps them disabled, and enabling them here would undo
            // that.
            if(this.cbZoom.SelectedItem.ToString()==Controller.Resources.ZoomOptionCustomText)
            {
                this.gbAmplitudeScaling.Enabled = enable;
                this.gbFrequencyScaling.Enabled = enable;
            }            
            this.gbVisibility.Enabled = enable;
            this.gbZoom.Enabled = enable;
            this.m_plusMinusButton.Enabled = enable;
            this.configureGraphLabel.Enabled = enable;
        }
        /// <summary>
        /// The message goes on the config label's error icon, where GetErrors also finds it. The
        /// charts stay hidden until RefreshDisplayEnables(true) clears the message.
        /// </summary>
        public void ShowWarning(string message)
        {
            errorProvider.SetError(configureGraphLabel, message);
            tlpMain.Visible = false;
        }
        /// <summary>
        /// The tip is attached to the whole frequency chart, not to a particular series or point.
        /// </summary>
        public void UpdateToolTip(string message)
        {
            toolTip1.SetToolTip(tcFrequencyDomain, message);
        }

        /// <summary>
        /// Keeps the pole-zero option unchecked and hidden and the tone checkboxes enabled. If the
        /// pole-zero box was checked, unchecking it runs CyFILTResponseControl_CheckedChanged,
        /// which hides that series and rearranges the layout.
        /// </summary>
        public void UpdateGraphVisibility(CyFILTFilterNetwork filter)
        {
            this.cbPoleZero.Checked = false;
            this.cbPoleZero.Visible = false;
            this.cbToneInputWave.Enabled = true;
            this.cbToneResponseWave.Enabled = true;
        }
        /// <summary>
        /// this will update the respective graphs.
        /// </summary>
        /// <param name="filter">current filter</param>
        /// <param name="biquadSettings">user seleted filter settings</param>
        /// <param name="sampleRate">current sample rate</param>
        /// <param name="centerFrequency">user seleted centerfreqency</param>
        /// <param name="filterWidth">user seleted filter width</param>
        /// <param name="filterGain">user seleted gain</param>
        /// <param name="updateCoeff"></param>
        internal void UpdateResponseGraphs(CyFILTFilterNetwork filter, CyFILTBiquadSettings biquadSettings,
            double sampleRate, double centerFrequency, double filterWidth, double filterGain, bool updateCoeff)
        {
            // The column layout is refreshed first, from the charts' current visibility.
            UpdatePanelLayOut();
            UpdateGraphVisibility(filter);
            // Cached for later redraws that run without new parameters, such as time base or gain
            // unit changes.
            m_sampleRate = sampleRate;
            m_filterGain = filterGain;
            m_filterWidth = filterWidth;
            m_centerFrequency = centerFrequency;
            this.m_biquadSettings = biquadSettings;
            m_centerFrequency = centerFrequency;

            //Initializing maximum frequency limit
            if (this.tbMaxFrequency.Text == "")
            {
                // An empty upper limit defaults to half the sample rate. For example, 48000 gives
                // "24000". Setting Text also raises TextChanged, which runs the frequency
                // validation.
                tbMaxFrequency.Text = (sampleRate / 2).ToString();
            }
            // Validation fails only in custom zoom, so log and linear modes always go on to draw.
            if (!ValidateTbMinMaxFrequency())
            {
                return;
            }
            // Amplitude is drawn first because UpdateAmplitudeResponseGraph stores the filter in
            // m_filter, which the UI handlers check before any redraw.
            UpdateAmplitudeResponseGraph(filter, m_biquadSettings, filterGain, updateCoeff);
            UpdatePhaseResponseGraph(filter, m_biquadSettings, filterGain, updateCoeff);
            UpdateGroupResponseGraph(filter, m_biquadSettings, filterGain, updateCoeff);
            UpdateImpulseResponseGraph(filter, sampleRate, m_centerFrequency);
            UpdateStepResponseGraph(filter, sampleRate, m_centerFrequency);
            UpdateToneBurstResponseGraph(filter, sampleRate, m_centerFrequency, filterWidth);
        }
        /// <summary>
        /// Picks a dB floor from the curve, then adds the points through AddLimitedYValueExt. The
        /// scan records the lowest local peak. A peak is the sample before the curve turns down
        /// after rising, and index 0 is the first candidate. An empty list throws at
        /// listDecibels[0].
        /// </summary>
        private void updateGraphVisulization(List<double> listDecibels, List<double> listFrequency, double maxAmp, double minAmp)
        {
            double compareDecibles = listDecibels[0];
            int minIndex = 0, localFlag = -1;
            for (int i = 1; i < listDecibels.Count; i++)
            {
                if (listDecibels[i] < compareDecibles)
                {
                    if (localFlag == -1)
                        compareDecibles = listDecibels[i];
                    else if (localFlag == 1)
                    {
                        compareDecibles = listDecibels[i];
                        if (listDecibels[minIndex] > listDecibels[i - 1])
                            minIndex = i - 1;
                        localFlag = -1;
                    }
                }
                else if (listDecibels[i] > compareDecibles)
                {
                    compareDecibles = listDecibels[i];
                    localFlag = 1;
                }
            }
            // The floor is the chosen value minus 34.99. The int cast truncates toward zero and
            // the integer division by 10 also truncates, so a peak of -40 gives -74.99, then -74,
            // then -7, then -70. A peak of 0 gives -30.
            compareDecibles = listDecibels[minIndex] - 25 - 9.99;
            double limitValue = ((int)compareDecibles / 10) * 10;
            AddLimitedYValueExt(listDecibels, listFrequency, limitValue, maxAmp, minAmp);

        }
        //add each point in graph. remove the points not in limit
        private void AddLimitedYValueExt(List<double> listDecibels, List<double> listFrequency, double minValue,
            double maxAmp, double minAmp)
        {
            bool bPrevVisible = false;
            double limitX;
            if (isAdvanceDraw)
            {
                for (int i = 0; i < listDecibels.Count; i++)
                {
                    // bPrevVisible is true while the curve is below the floor after a crossing was
                    // recorded. On the first sample back above the floor, this branch adds only
                    // the interpolated rising crossing for that sample and clears the flag.
                    if (listDecibels[i] > minValue)
                    {
                        if (bPrevVisible)
                        {
                            limitX = GetLimitedYValue(minValue, listFrequency[i - 1], listFrequency[i], listDecibels[i - 1],
                                 listDecibels[i]);
                            if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText)
                            {
                                if (minValue > minAmp && minValue < maxAmp)
                                    sAmplitude.Add(limitX, minValue);
                            }
                            else
                            {
                                sAmplitude.Add(limitX, minValue);
                            }
                            bPrevVisible = false;
                        }
                        else
                        {
                            if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText)
                            {
                                if (listDecibels[i] < maxAmp && listDecibels[i] > minAmp)
                                    sAmplitude.Add(listFrequency[i], listDecibels[i]);
                            }
                            else
                            {
                                sAmplitude.Add(listFrequency[i], listDecibels[i]);
                            }
                        }
                    }
                    else
                    {
                        // For a sample below the floor, nothing is added if the curve was already
                        // below it, or if this is the first or last sample, which has no usable
                        // neighbour pair. Otherwise the falling crossing between the previous and
                        // current sample is added once.
                        if (bPrevVisible || i == 0 || i == listDecibels.Count - 1)
                            continue;
                        limitX = GetLimitedYValue(minValue, listFrequency[i - 1], listFrequency[i], listDecibels[i - 1],
                            listDecibels[i]);
                        if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText)
                        {
                            if (minValue > minAmp && minValue < maxAmp)
                                sAmplitude.Add(limitX, minValue);
                        }
                        else
                        {
                            sAmplitude.Add(limitX, minValue);
                        }
                        bPrevVisible = true;
                    }
                }
            }
            else
            {
                // Without isAdvanceDraw, samples at or below the floor are simply left out, so the
                // line joins the remaining points directly.
                for (int i = 0; i < listDecibels.Count; i++)
                    if (listDecibels[i] > minValue)
                    {
                        if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText)
                        {
                            if (listDecibels[i] > minAmp && listDecibels[i] < maxAmp)
                                sAmplitude.Add(listFrequency[i], listDecibels[i]);
                        }
                        else
                        {
                            sAmplitude.Add(listFrequency[i], listDecibels[i]);
                        }
                    }
            }
        }
        //find the x value at which the line through (x1, y1) and (x2, y2) reaches minValue
        private static double GetLimitedYValue(double minValue, double x1, double x2, double y1, double y2)
        {
            // Linear interpolation between two samples. For example, (1000, -60) and (2000, -80)
            // with minValue -70 gives 1000 + (1000 / -20)·(-10) = 1500. When the two y values
            // differ by less than 0.01 it returns x1, which avoids dividing by a near-zero slope.
            double x;
            double acc = 0.01;
            if (Math.Abs(y2 - y1) < acc)
                return x1;
            x = x1 + ((x2 - x1) / (y2 - y1)) * (minValue - y1);
            return x;
        }
        /// <summary>
        /// Recomputes the gain series. It also records the filter in m_filter, which enables later
        /// redraws from the UI. It reads the user's gain limits, fixes or frees the left axis, asks
        /// the filter for the response, converts each point to the chosen frequency and gain units,
        /// and adds the points.
        /// </summary>
        private void UpdateAmplitudeResponseGraph(CyFILTFilterNetwork filter, CyFILTBiquadSettings settings,
            double filterGain, bool updateCoeff)
        {
            m_filter = filter;
            this.m_sampleRate = settings.SampleRate;
            double sampleRate = settings.SampleRate;
            this.m_filterGain = filterGain;
            int start = 0, end = 0;
            bool zoomDetail = false;

            List<double> freqList = new List<double> { };
            List<double> ampList = new List<double>() { };

            double minAmp, maxAmp;
            bool isAmpValMax = double.TryParse(tbMaxAmplitude.Text, out maxAmp);
            // If either gain limit box does not parse, the method returns before Clear, so the
            // series keeps its previous points.
            if (!double.TryParse(tbMinAmplitude.Text, out minAmp) || !isAmpValMax)
            {
                return;
            }
            if (!ValidateTbMinMaxFrequency())
            {
                return;
            }
            double minFreq, maxFreq;
            double.TryParse(tbMinFrequency.Text, out minFreq);
            double.TryParse(tbMaxFrequency.Text, out maxFreq);
            // In custom zoom, the left axis is fixed to the typed limits only while the gain
            // series is visible. Otherwise it scales automatically.
            if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText)
            {
                zoomDetail = true;
                if (m_listVisibility[0].Checked)
                {
                    this.tcFrequencyDomain.Axes.Left.AutomaticMaximum = false;
                    this.tcFrequencyDomain.Axes.Left.AutomaticMinimum = false;
                    this.tcFrequencyDomain.Axes.Left.Maximum = maxAmp;
                    this.tcFrequencyDomain.Axes.Left.Minimum = minAmp;
                }
                else
                {
                    this.tcFrequencyDomain.Axes.Left.AutomaticMaximum = true;
                    this.tcFrequencyDomain.Axes.Left.AutomaticMinimum = true;
                }
            }
            else
            {
                this.tcFrequencyDomain.Axes.Left.AutomaticMaximum = true;
                this.tcFrequencyDomain.Axes.Left.AutomaticMinimum = true;
            }
            // The response list holds one block of equal length per biquad section, placed one
            // after another. X is angular frequency and Y is squared magnitude, which is why
            // 10·log10 gives dB and a square root gives a linear ratio.
            List<CyFILTPointR2> listDecibels =
                filter.IIRAmplitudeResponse(m_frequencyCount, true, sampleRate, filterGain,
                updateCoeff, settings, zoomDetail, minFreq, maxFreq);

            sAmplitude.Clear();
            start = 0;
            // With 3 sections and 3000 points, each block has 1000 points. X values come from the
            // first block and magnitudes from the last block at the same offset (i + 2·1000). An
            // empty coefficient list would throw DivideByZeroException here.
            end = listDecibels.Count / (filter.BiquadCoefficients.Count);

            int x = listDecibels.Count / (filter.BiquadCoefficients.Count);
            int last = filter.BiquadCoefficients.Count - 1;
            double mag = 0.0;
            double magLin = 1.0;
            double val;
            // The running peak starts at the first point of the last block and rises to the
            // highest rounded dB value. It sets the cutoff for omitted points below.
            double peakMagDb = 10.0 * Math.Log10(listDecibels[last * x].Y);
            int i;
            for (i = start; i < end; i++)
            {
                val = listDecibels[i].X;
                if (cbFrequency.SelectedItem.ToString() == Controller.Resources.FrequencyHzText)
                {
                    // X is in radians per sample. For example, π with a sample rate of 48000
                    // becomes 24000 in Hz, or 0.5 as a fraction of the sample rate.
                    val = (val * sampleRate) / (2.0 * Math.PI);
                }
                else
                {
                    val = val / (2.0 * Math.PI);
                }
                if (cbGainScale.SelectedItem.ToString() == Controller.Resources.GaindBText)
                {
                    // A squared magnitude of 0.01 gives -20 dB. In linear mode the same point
                    // gives 0.1.
                    mag = 10.0 * Math.Log10(listDecibels[i + last * x].Y);
                    mag = Math.Round(mag, 4);
                    if (mag > peakMagDb)
                        peakMagDb = mag;
                }
                else
                {
                    magLin = Math.Sqrt(listDecibels[i + last * x].Y);
                }
                freqList.Add(val);
                if (cbGainScale.SelectedItem.ToString() == Controller.Resources.GaindBText)
                {
                    ampList.Add(mag);
                }
                else
                {
                    ampList.Add(magLin);
                }
            }
            for (i = 0; i < ampList.Count; i++)
            {
                // A squared magnitude of zero gives negative infinity in dB. That point takes the
                // previous point's value so the line stays continuous.
                if (double.IsInfinity(ampList[i]))
                {
                    ampList[i] = ampList[i - 1];
                }
                // Custom zoom adds every point. Values outside the gain limits are hidden by the
                // clip region set in sAmplitude_BeforeDrawValues.
                if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText)
                {
                    sAmplitude.Add(freqList[i], ampList[i]);
                }
                else
                {
                    if (cbGainScale.SelectedItem.ToString() == Controller.Resources.GaindBText)
                    {
                        // In the dB view outside custom zoom, points 140 dB or more below the peak
                        // are omitted. For example, with a 0 dB peak, -140 and lower are not
                        // plotted.
                        if (ampList[i] > peakMagDb + (double)-140)
                            sAmplitude.Add(freqList[i], ampList[i]);
                    }
                    else
                    {
                        sAmplitude.Add(freqList[i], ampList[i]);
                    }
                }
            }
        }
        /// <summary>
        /// Redraws the phase series as the sum of every section's phase at each frequency, because
        /// the phases of cascaded sections add. The sum is converted to the selected wrapped or
        /// unwrapped unit and degree or radian form.
        /// </summary>
        private void UpdatePhaseResponseGraph(CyFILTFilterNetwork filter, CyFILTBiquadSettings settings,
           double filterGain, bool recalculatePhase)
        {
            double sampleRate = settings.SampleRate;
            int start = 0, end = 0;
            bool zoomDetail = false;
            double minFreq, maxFreq;
            double.TryParse(tbMaxFrequency.Text, out maxFreq);
            double.TryParse(tbMinFrequency.Text, out minFreq);
            // Unlike the amplitude update, this checks only the error messages already set on the
            // frequency boxes and does not validate them again.
            if (!string.IsNullOrEmpty(errorProvider.GetError(tbMaxFrequency)) ||
                !string.IsNullOrEmpty(errorProvider.GetError(tbMinFrequency)))
            {
                return;
            }
            if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText)
            {
                zoomDetail = true;
            }
            List<CyFILTPointR2> listPhase =
                filter.IIRPhaseResponse(m_frequencyCount, sampleRate, zoomDetail, minFreq, maxFreq);
            sPhase.Clear();
            double val, valY, valF;
            int x = listPhase.Count / (filter.BiquadCoefficients.Count);
            start = 0;
            end = listPhase.Count / (filter.BiquadCoefficients.Count);
            int i;
            for (i = start; i < end; i++)
            {
                val = 0.0;
                // Blocks are laid out as in the amplitude response, so the same offset i in each
                // of the x-point blocks is the same frequency.
                for (int s = 0; s < filter.BiquadCoefficients.Count; s++)
                    val += listPhase[i + s * x].Y;
                valY = listPhase[i].X;


                if (cbFrequency.SelectedItem.ToString() == Controller.Resources.FrequencyHzText)
                {
                    valF = valY * (sampleRate / (2.0 * Math.PI));
                }
                else
                {
                    valF = valY / (2.0 * Math.PI);
                }
                double valPhase = val;
                if (cbPhase.SelectedItem.ToString() == Controller.Resources.PhaseWrappedDegreesText)
                {
                    // Wrapping maps the sum into [-π, π). For example, 4 rad gives 4/2π + 0.5 =
                    // 1.137, floor 1, so 4 - 2π = -2.283 rad, which is -130.8°.
                    val = val - (2.0 * Math.PI) * Math.Floor(0.5 + val / (2.0 * Math.PI));
                    valPhase = (val * 180.0) / Math.PI;
                }
                if (cbPhase.SelectedItem.ToString() == Controller.Resources.PhaseUnwrappedDegreesText)
                {
                    valPhase = (val * 180.0) / Math.PI;
                }
                if (cbPhase.SelectedItem.ToString() == Controller.Resources.PhaseWrappedRadiansText)
                {
                    valPhase = val - (2.0 * Math.PI) * Math.Floor(0.5 + val / (2.0 * Math.PI));
                }
                // Wrapped degrees are negated and shifted by 180. The -130.8° example above plots
                // as 130.8 - 180 = -49.2. Every other selection is negated and shifted by π
                // instead.
                if(cbPhase.SelectedItem.ToString()==Controller.Resources.PhaseWrappedDegreesText)
                    valPhase = (-1.0 * valPhase) - 180.0;
                else
                    valPhase = (-1.0 * valPhase) - Math.PI;

                sPhase.Add(valF, valPhase);
            }
        }
        /// <summary>
        /// Redraws the group delay series as the sum of each section's delay at the same frequency
        /// index, because delays of cascaded sections add. The raw sum is shown in sample-count
        /// mode and scaled in the seconds mode.
        /// </summary>
        private void UpdateGroupResponseGraph(CyFILTFilterNetwork filter, CyFILTBiquadSettings settings,
          double filterGain, bool recalculateGroupResponse)
        {
            double sampleRate = settings.SampleRate;
            int start = 0, end = 0;
            double minFreq, maxFreq;
            double.TryParse(tbMaxFrequency.Text, out maxFreq);
            double.TryParse(tbMinFrequency.Text, out minFreq);
            bool zoomDetail = false;
            if (!string.IsNullOrEmpty(errorProvider.GetError(tbMaxFrequency)) ||
                !string.IsNullOrEmpty(errorProvider.GetError(tbMinFrequency)))
            {
                return;
            }
            if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText)
            {
                zoomDetail = true;
            }
            List<CyFILTPointR2> listGroupDelay =
                filter.IIRGroupResponse(m_frequencyCount, sampleRate, zoomDetail, minFreq, maxFreq);
            sGroupDelay.Clear();
            double val, valY, valF;
            int x = listGroupDelay.Count / (filter.BiquadCoefficients.Count);
            start = 0;
            end = listGroupDelay.Count / (filter.BiquadCoefficients.Count);
            for (int i = start; i < end; i++)
            {
                val = 0.0;
                for (int s = 0; s < filter.BiquadCoefficients.Count; s++)
                    val += listGroupDelay[i + s * x].Y;
                valY = listGroupDelay[i].X;

                if (cbFrequency.SelectedItem.ToString() == Controller.Resources.FrequencyHzText)
                {
                    valF = valY * (sampleRate / (2.0 * Math.PI));
                }
                else
                {
                    valF = valY / (2.0 * Math.PI);
                }
                // The two scale steps together give val·1000/sampleRate. For example, 10 at a
                // sample rate of 48000 plots as about 0.208.
                if (cbGroupDelay.SelectedItem.ToString() == Controller.Resources.GDSecondsText)
                {
                    val *= 1.0 / (sampleRate * 1000);
                    val *= 1000000;
                }
                sGroupDelay.Add(valF, val);
            }
        }
        /// <summary>
        /// this function will update tone burst response
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="sampleRate"></param>
        /// <param name="centerFrequency"></param>
        /// <param name="filterWidth"></param>

        private void UpdateToneBurstResponseGraph(CyFILTFilterNetwork filter, double sampleRate,
            double centerFrequency, double filterWidth)
        {
            m_centerFrequency = centerFrequency;
            m_filterWidth = filterWidth;
            List<double> sinValue = new List<double>();
            List<double> columnInput = new List<double> { };
            List<double> columnResponse = new List<double> { };
            double timeSampleInput = (double)2000.0;
            double timeValue = 1.0 / timeSampleInput;
            double valueSampleRate = 1.0 / sampleRate;
            double timeSampleInWaveForm = 1.0 / centerFrequency;
            int inputVectorSize, inputValueSampleCount;
            int responseVectorSize, responseValueSampleCount;
            int index;
            double timeData = 0.0;
            // Point count is 5 periods × 2000 per second. For example, a centre frequency of 100
            // gives 100 input points and 5 leading zeros.
            inputVectorSize = (int)(timeSampleInWaveForm * 5 / timeValue);
            inputValueSampleCount = System.Convert.ToInt32(inputVectorSize * 0.05);
            for (index = 0; index < inputVectorSize; index++)
            {
                sinValue.Add(Math.Sin((((double)index * timeValue) * (2.0 * Math.PI)) / timeSampleInWaveForm));
            }
            this.sToneBurstInput.Clear();
            for (index = 0; index < inputValueSampleCount; index++)
            {
                // In samples mode, each input step counts sampleRate/2000 filter samples, so the
                // input lines up with the response, which advances one sample per point.
                if (cbTimeBase.SelectedItem.ToString() == Controller.Resources.TimeBaseOptionTimeText)
                    timeData = timeData + timeValue;
                else
                    timeData = timeData + sampleRate/timeSampleInput;
                this.sToneBurstInput.Add(-timeData, 0);
            }
            timeData = 0.0;
            double sinVal, outputVal;
            foreach (double output in sinValue)
            {
                sinVal = (double)output;
                this.sToneBurstInput.Add(timeData, sinVal);
                if (cbTimeBase.SelectedItem.ToString() == Controller.Resources.TimeBaseOptionTimeText)
                    timeData = timeData + timeValue;
                else
                    timeData = timeData + sampleRate / timeSampleInput;
            }


            // The filter input is 5·sampleRate/centerFrequency samples. For example, 48000 and 100
            // give 2400 samples and 120 leading zeros.
            responseVectorSize = (int)(timeSampleInWaveForm * 5 / valueSampleRate);
            responseValueSampleCount = System.Convert.ToInt32(responseVectorSize * 0.05);
            for (index = 0; index < responseVectorSize; index++)
            {
                columnInput.Add(Math.Sin((((double)index * valueSampleRate) * (2.0 * Math.PI)) / timeSampleInWaveForm));
            }
            columnResponse = filter.IIRTimeResponse(columnInput, columnInput.Count);
            this.sToneBurstOutput.Clear();
            timeData = 0.0;
            for (index = 0; index < responseValueSampleCount; index++)
            {
                if (cbTimeBase.SelectedItem.ToString() == Controller.Resources.TimeBaseOptionTimeText)
                    timeData = timeData + valueSampleRate;
                else
                    timeData = timeData + 1.0;
                this.sToneBurstOutput.Add(-timeData, 0);
            }

            timeData = 0.0;
            foreach (double output in columnResponse)
            {
                outputVal = (double)output;
                // The filter output is plotted with its sign flipped.
                this.sToneBurstOutput.Add(timeData, -1.0 * outputVal);
                if (cbTimeBase.SelectedItem.ToString() == Controller.Resources.TimeBaseOptionTimeText)
                    timeData = timeData + valueSampleRate;
                else
                    timeData = timeData + 1.0;
            }
        }

        /// <summary>
        /// Plots the filter's response to a unit impulse of 5·sampleRate/centerFrequency samples.
        /// For example, 48000 and 1000 give 240 samples, with 12 zero points drawn at negative
        /// times.
        /// </summary>
        private void UpdateImpulseResponseGraph(CyFILTFilterNetwork filter, double sampleRate, double centerFrequency)
        {
            List<double> xValue = new List<double>();
            int valueSampleCount, inputVectorSize;
            double timeSampleInput = 1.0 / sampleRate;
            double valueSampleRate = 1.0;
            double valueTimeSampleInWaveForm = 1.0 / centerFrequency;
            double responseIntoPoint;
            inputVectorSize = m_timePoints;
            inputVectorSize = (int)(valueTimeSampleInWaveForm * 5 / timeSampleInput);
            valueSampleCount = System.Convert.ToInt32(inputVectorSize * 0.05);
            List<double> inputSampleImp = new List<double>(inputVectorSize);
            // A single 1 followed by zeros makes the input an impulse at time 0.
            inputSampleImp.Add(1);
            int index;
            for (index = 0; index < inputVectorSize - 1; index++)
            {
                inputSampleImp.Add(0);
            }
            List<double> responseSignal;
            responseSignal = filter.IIRTimeResponse(inputSampleImp, inputVectorSize);
            int responseVectorSize;
            responseVectorSize = responseSignal.Count / (filter.BiquadCoefficients.Count);
            // Every value the filter returns is plotted, one per sample step.
            for (index = 0; index < responseSignal.Count; index++)
            {
                xValue.Add(responseSignal[index]);

            }
            this.sImpulse.Clear();
            double timeData = 0.0;
            for (index = 0; index < valueSampleCount; index++)
            {
                // The time step is one sample period (1/sampleRate) in time mode, or 1 in samples
                // mode.
                if (cbTimeBase.SelectedItem.ToString() == Controller.Resources.TimeBaseOptionTimeText)
                    timeData = timeData + timeSampleInput;
                else
                    timeData = timeData + valueSampleRate;
                this.sImpulse.Add(-timeData, 0);
            }
            timeData = 0.0;
            for (index = 0; index < xValue.Count; index++)
            {
                responseIntoPoint = (double)xValue[index];
                this.sImpulse.Add(timeData, responseIntoPoint);
                if (cbTimeBase.SelectedItem.ToString() == Controller.Resources.TimeBaseOptionTimeText)
                    timeData = timeData + timeSampleInput;
                else
                    timeData = timeData + valueSampleRate;
            }
        }
        /// <summary>
        /// Same layout as the impulse response, but the input is all ones, so the plot shows the
        /// filter's step response over 5·sampleRate/centerFrequency samples.
        /// </summary>
        private void UpdateStepResponseGraph(CyFILTFilterNetwork filter, double sampleRate, double centerFrequency)
        {
            List<double> xValue = new List<double>();
            int valueSampleCount, inputVectorSize;
            double timeSampleInput = 1.0 / sampleRate;
            double valueSampleRate = 1.0;
            double valueTimeSampleInWaveForm = 1.0 / centerFrequency;
            double responseIntoPoint;
            inputVectorSize = m_timePoints;
            inputVectorSize = (int)(valueTimeSampleInWaveForm * 5 / timeSampleInput);
            valueSampleCount = System.Convert.ToInt32(inputVectorSize * 0.05);
            List<double> inputSampleStep = new List<double>(inputVectorSize);
            int index;
            for (index = 0; index < inputVectorSize; index++)
            {
                inputSampleStep.Add(1);
            }
            List<double> responseSignal;
            responseSignal = filter.IIRTimeResponse(inputSampleStep, inputVectorSize);
            int responseVectorSize;
            responseVectorSize = responseSignal.Count / (filter.BiquadCoefficients.Count);
            for (index = 0; index < responseSignal.Count; index++)
            {
                xValue.Add(responseSignal[index]);
            }
            this.sStep.Clear();
            double timeData = 0.0;
            for (index = 0; index < valueSampleCount; index++)
            {
                if (cbTimeBase.SelectedItem.ToString()== Controller.Resources.TimeBaseOptionTimeText)
                    timeData = timeData + timeSampleInput;
                else
                    timeData = timeData + valueSampleRate;
                this.sStep.Add(-timeData, 0);
            }
            timeData = 0.0;
            for (index = 0; index < xValue.Count; index++)
            {
                responseIntoPoint = (double)xValue[index];
                this.sStep.Add(timeData, responseIntoPoint);
                if (cbTimeBase.SelectedItem.ToString() == Controller.Resources.TimeBaseOptionTimeText)
                    timeData = timeData + timeSampleInput;
                else
                    timeData = timeData + valueSampleRate;

            }
        }



        /// <summary>
        /// This updates the axes position based on the checked series
        /// </summary>
        /// <param name="chart"></param>
        private void UpdateAxes(TChart chart)
        {
            int checkedSeriesCount = 0;
            int indexAxis = 0;
            int axisGap = 3; //space between axes and begin of panel in percent
            for (int i = 1; i < chart.Axes.Count; i++)
                if (!chart.Axes[i].Horizontal)
                {
                    chart.Axes[i].Visible = false;
                }
            foreach (Series s in chart.Series) if (s.Visible)
                {
                    checkedSeriesCount++;
                }

            if (checkedSeriesCount > 0)
            {
                // Each band has a 3% gap before it. With n visible series the length is (100 -
                // 3(n+1))/n in integer arithmetic. For 3 series that is 29, giving bands 3–32,
                // 35–64 and 67–96. For 2 series it is 45, giving 3–48 and 51–96.
                int axisLength = (100 - (1 + checkedSeriesCount) * axisGap) / checkedSeriesCount;
                int pos = 0;
                chart.Visible = true;
                string axisTitle = "";
                foreach (Series s in chart.Series) if (s.Visible)
                    {
                        // The first visible series uses Axes[0] and the next ones Axes[6],
                        // Axes[7], and so on. The frequency chart adds two custom axes and the
                        // time chart three, which matches three and four visible series.
                        s.CustomVertAxis = chart.Axes[indexAxis];
                        chart.Axes[indexAxis].Visible = true;
                        chart.Axes[indexAxis].StartPosition = pos + axisGap;
                        chart.Axes[indexAxis].EndPosition = pos + axisGap + axisLength;
                        pos = pos + axisGap + axisLength;
                        // The chart and the series are identified by comparing their name and
                        // string form with resource texts, so renaming a chart or a series title
                        // changes which branch runs.
                        if (chart.Name == Controller.Resources.FrequencyDomainChartText)
                        {
                            if (s.ToString() == Controller.Resources.GainAxisText)
                            {
                                if (cbGainScale.SelectedItem.ToString() == Controller.Resources.GaindBText)
                                    axisTitle = Controller.Resources.dBGainAxisTitle;
                                else
                                    axisTitle = Controller.Resources.LinearGainAxisTitle;
                            }
                            else if (s.ToString() == Controller.Resources.PhaseAxisText)
                            {
                                if (cbPhase.SelectedItem.ToString() == Controller.Resources.PhaseUnwrappedDegreesText ||
                                    cbPhase.SelectedItem.ToString() == Controller.Resources.PhaseWrappedDegreesText)
                                    axisTitle = Controller.Resources.DegreesPhaseAxisTitle;
                                else
                                    axisTitle = Controller.Resources.RadiansPhaseAxisTitle;
                            }
                            else
                            {
                                chart.Axes[indexAxis].Labels.ValueFormat = "#,##,##0.##";
                                if (cbGroupDelay.SelectedItem.ToString() == Controller.Resources.GDSecondsText)
                                {
                                    axisTitle = Controller.Resources.GDAxisTitleseconds;
                                    chart.Axes[indexAxis].Labels.CustomSize = 50;
                                }
                                else
                                {
                                    // With all three frequency series visible, the sample-count
                                    // title is split over two lines and the label space shrinks
                                    // from 50 to 42.
                                    if (checkedSeriesCount < 3)
                                    {
                                        axisTitle = Controller.Resources.GDAxisTitleSampleCount;
                                        chart.Axes[indexAxis].Labels.CustomSize = 50;
                                    }
                                    else
                                    {
                                        axisTitle = "Group Delay" + Environment.NewLine + "(Sample Count)";
                                        chart.Axes[indexAxis].Labels.CustomSize = 42;
                                    }
                                }
                            }
                        }
                        if (chart.Name == Controller.Resources.TimeDomainChartText)
                        {
                            if (s.ToString() == Controller.Resources.StepAxisText)
                            {
                                axisTitle = Controller.Resources.StepAxisText;
                            }
                            else if (s.ToString() == Controller.Resources.ImpulseAxisText)
                            {
                                axisTitle = Controller.Resources.ImpulseAxisText;
                            }
                            else if (s.ToString() == Controller.Resources.ToneInputAxisText)
                            {
                                axisTitle = Controller.Resources.ToneInputAxisText;
                            }
                            else
                            {
                                axisTitle = Controller.Resources.ToneResponseAxisText;
                            }
                        }
                        chart.Axes[indexAxis].Title.Caption = axisTitle;
                        if (indexAxis == 0)
                            indexAxis = 6;
                        else
                            indexAxis++;                        
                    }
            }
            else
                chart.Visible = false;
        }
        /// <summary>
        /// this will arrange the panels
        /// </summary>
        private void UpdatePanelLayOut()
        {
            if (!tcFrequencyDomain.Visible)
            {
                tlpMain.ColumnStyles[0].Width = 0;
            }
            else
                tlpMain.ColumnStyles[0].Width = 100.0F / 3;

            if (!tcTimeDomain.Visible)
            {
                tlpMain.ColumnStyles[1].Width = 0;
            }
            else
                tlpMain.ColumnStyles[1].Width = 100.0F / 3;

            if (!tcPoleZero.Visible)
            {
                tlpMain.ColumnStyles[2].Width = 0;
            }
            else
                tlpMain.ColumnStyles[2].Width = 100.0F / 3;
        }

        //This function sets up the appropriate settings to display on the UI
        internal int DisplaySettings()
        {
            int settings = 0;
            // ct starts at 1 because bit 0 is taken by the log zoom flag.
            int ct = 1; //this used to map the series

            if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionLogText)
                CyM_bit_operat.AddBit(ref settings, 0);
            if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionCustomText)
                CyM_bit_operat.AddBit(ref settings, 17);
            for (int i = 0; i < m_listSeries.Count; i++)
            {
                Series s = m_listSeries[i];
                if (s.Visible)
                {
                    CyM_bit_operat.AddBit(ref settings, ct);
                }               
                ct++;
            }
            if (cbGainScale.SelectedItem.ToString() == Controller.Resources.GaindBText) 
                CyM_bit_operat.AddBit(ref settings, 10);
            if (cbPhase.SelectedItem.ToString() == Controller.Resources.PhaseUnwrappedDegreesText) 
                CyM_bit_operat.AddBit(ref settings, 11);
            if (cbPhase.SelectedItem.ToString() == Controller.Resources.PhaseWrappedRadiansText) 
                CyM_bit_operat.AddBit(ref settings, 12);
            if (cbPhase.SelectedItem.ToString() == Controller.Resources.PhaseUnwrappedRadiansText) 
                CyM_bit_operat.AddBit(ref settings, 13);
            if (cbGroupDelay.SelectedItem.ToString() == Controller.Resources.GDSecondsText) 
                CyM_bit_operat.AddBit(ref settings, 14);
            if (cbFrequency.SelectedItem.ToString() == Controller.Resources.FrequencyHzText) 
                CyM_bit_operat.AddBit(ref settings, 15);
            if (cbTimeBase.SelectedItem.ToString() == Controller.Resources.TimeBaseOptionSamplesText) 
                CyM_bit_operat.AddBit(ref settings, 18);
            if (this.rbLinearFrequency.Checked) 
                CyM_bit_operat.AddBit(ref settings, 19);
            if (this.rbLinearAmplitude.Checked) 
                CyM_bit_operat.AddBit(ref settings, 20);
            if (!m_configControls.Visible)
                CyM_bit_operat.AddBit(ref settings, 21);
           
            return settings;
        }
        //This function sets up the settings and configurations to UI
        internal void LoadDisplaySettings(int settings)
        {
            this.m_settingsUpdatesEnabled = false;
            int i = 1;
            this.cbZoom.SelectedItem = Controller.Resources.ZoomOptionLinearText;
            if (CyM_bit_operat.IsTrue(settings, 0))
                this.cbZoom.SelectedItem = Controller.Resources.ZoomOptionLogText;
            if (CyM_bit_operat.IsTrue(settings, 17))
                this.cbZoom.SelectedItem = Controller.Resources.ZoomOptionCustomText;
            this.cbGainScale.SelectedItem = Controller.Resources.GainLinearText;
            if (CyM_bit_operat.IsTrue(settings, 10))
                this.cbGainScale.SelectedItem = Controller.Resources.GaindBText;
            this.cbPhase.SelectedItem = Controller.Resources.PhaseWrappedDegreesText;
            if (CyM_bit_operat.IsTrue(settings, 11))
                this.cbPhase.SelectedItem = Controller.Resources.PhaseUnwrappedDegreesText;
            if (CyM_bit_operat.IsTrue(settings, 12))
                this.cbPhase.SelectedItem = Controller.Resources.PhaseWrappedRadiansText;
            if (CyM_bit_operat.IsTrue(settings, 13))
                this.cbPhase.SelectedItem = Controller.Resources.PhaseUnwrappedRadiansText;
            this.cbGroupDelay.SelectedItem = Controller.Resources.GDSampleCountText;
            if (CyM_bit_operat.IsTrue(settings, 14))
                this.cbGroupDelay.SelectedItem = Controller.Resources.GDSecondsText;
            this.cbFrequency.SelectedItem = Controller.Resources.FrequencySampleCountText;
            if (CyM_bit_operat.IsTrue(settings, 15))
                this.cbFrequency.SelectedItem = Controller.Resources.FrequencyHzText;
            this.cbTimeBase.SelectedItem = Controller.Resources.TimeBaseOptionTimeText;
            if (CyM_bit_operat.IsTrue(settings, 18))
                this.cbTimeBase.SelectedItem = Controller.Resources.TimeBaseOptionSamplesText;
            this.rbLogFrequency.Checked = true;
            if (CyM_bit_operat.IsTrue(settings, 19))
                this.rbLinearFrequency.Checked = true;
            this.rbLogAmplitude.Checked = true;
            if (CyM_bit_operat.IsTrue(settings, 20))
                this.rbLinearAmplitude.Checked = true;
            m_configControls.Visible = true;
            if (CyM_bit_operat.IsTrue(settings, 21))
                m_configControls.Visible = false;

            // Series visibility is assigned directly on the series, in the same order as the bits
            // DisplaySettings wrote, without going through the checkboxes' handler.
            foreach (Series s in m_listSeries)
            {
                if (CyM_bit_operat.IsTrue(settings, i))
                {
                    s.Visible = true;
                }
                else
                    s.Visible = false;
                i++;
            }
            this.m_settingsUpdatesEnabled = true;

        }
        /// <summary>
        /// get the Custom Axes Settings
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetCustomAxesSettings()
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();

            double freqMax = 0, freqMin = 0, gainMax = 0, gainMin = 0;
            if (double.TryParse(tbMaxFrequency.Text, out freqMax))
                settings.Add("FreqAxisUpper", freqMax.ToString());
            if (double.TryParse(tbMinFrequency.Text, out freqMin))
                settings.Add("FreqAxisLower", freqMin.ToString());
            if (double.TryParse(tbMaxAmplitude.Text, out gainMax))
                settings.Add("GainAxisUpper", gainMax.ToString());
            if (double.TryParse(tbMinAmplitude.Text, out gainMin))
                settings.Add("GainAxisLower", gainMin.ToString());

            return settings;
        }
        /// <summary>
        /// load the CustomAxesSettings
        /// </summary>
        /// <param name="settings"></param>
        internal void LoadCustomAxesSettings(Dictionary<string, string> settings)
        {
            double freqMax = 0, freqMin = 0, gainMax = 0, gainMin = 0;
            if (settings.ContainsKey("FreqAxisUpper"))
            {
                if (double.TryParse(settings["FreqAxisUpper"], out freqMax))
                    tbMaxFrequency.Text = freqMax.ToString();
            }
            if (settings.ContainsKey("FreqAxisLower"))
            {
                if (double.TryParse(settings["FreqAxisLower"], out freqMin))
                    tbMinFrequency.Text = freqMin.ToString();
            }
            if (settings.ContainsKey("GainAxisUpper"))
            {
                if (double.TryParse(settings["GainAxisUpper"], out gainMax))
                    tbMaxAmplitude.Text = gainMax.ToString();
            }
            if (settings.ContainsKey("GainAxisLower"))
            {
                if (double.TryParse(settings["GainAxisLower"], out gainMin))
                    tbMinAmplitude.Text = gainMin.ToString();
            }
        }
        /// <summary>
        /// Saves the display notifier of the filter control from the owner and uses it
        /// to callback into the owner when a change in the filter results in its content
        /// being redisplayed.
        /// </summary>
        /// <param name="n"></param>
        public void SetDisplayNotifier(Notifier n)
        {
            // Every change handler calls this delegate once m_settingsUpdatesEnabled is set.
            m_displayNotifier = n;
        }
        /// <summary>
        /// Default target for m_displayNotifier, so the handlers can call it before
        /// SetDisplayNotifier without a null check.
        /// </summary>
        private static void dummyNotify() { }
        #region UI overrides
        /// <summary>
        /// Paired by index with m_listSeries, in the order InitializeVisbilitySeries builds.
        /// </summary>
        private List<CheckBox> m_listVisibility = new List<CheckBox>();
        List<Series> m_listSeries = new List<Series>();
        /// <summary>
        /// Cleared only during LoadDisplaySettings, to hold back owner notifications.
        /// </summary>
        private bool m_settingsUpdatesEnabled = true;
        bool m_isLogarithmicMode = false;
        bool m_isDetailAxisMode = false;
        /// <summary>
        /// Null until the first amplitude update. Handlers skip recomputing series while it is
        /// null.
        /// </summary>
        CyFILTFilterNetwork m_filter = null;
        Notifier m_displayNotifier = new Notifier(dummyNotify);
        double m_epsQuantity = 0.000001;
        /// <summary>
        /// Number of frequency points requested from each response method of the filter.
        /// </summary>
        int m_frequencyCount = 1000;
        int m_timePoints = 500;
        /// <summary>
        /// Chooses the crossing-interpolation path in AddLimitedYValueExt.
        /// </summary>
        bool isAdvanceDraw = true;
        /// <summary>
        /// Draws a 4-pixel line in the series colour across the middle of a bitmap the size of the
        /// image list's images, 16 by 16 here. It adds the bitmap to the list and returns its index
        /// for CheckBox.ImageIndex.
        /// </summary>
        private int AddBitmap(Color color)
        {
            using (Pen pen = new Pen(color))
            {
                pen.Width = 4;
                Bitmap bmp = new Bitmap(iconsList.ImageSize.Width, iconsList.ImageSize.Height);
                Graphics flagGraphics = null;
                flagGraphics = Graphics.FromImage(bmp);

                flagGraphics.DrawLine(pen, new Point(0, bmp.Height / 2),
                    new Point(bmp.Width, bmp.Height / 2));
                iconsList.Images.Add(bmp);
                return iconsList.Images.Count - 1;
            }
        }
        /// <summary>
        /// Log and linear zoom disable the custom limit groups and clear their errors, so GetErrors
        /// no longer reports limits that are not in use. Custom zoom enables the groups and
        /// validates all four boxes again before the zoom is applied.
        /// </summary>
        private void cbZoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionLogText ||
                cbZoom.SelectedItem.ToString() == Controller.Resources.ZoomOptionLinearText)
            {
                gbAmplitudeScaling.Enabled = false;
                gbFrequencyScaling.Enabled = false;
                ClearError();
            }
            else
            {
                gbAmplitudeScaling.Enabled = true;
                gbFrequencyScaling.Enabled = true;
                ValidateCustomFreqAmpTextBoxes();
            }
            rbNarrowZoom_CheckedChanged(sender);
        }
        /// <summary>
        /// Gain unit change: the axis title is refreshed through UpdateAxes, then the gain series
        /// is recomputed in the new unit without recomputing coefficients.
        /// </summary>
        private void cbGainScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_filter != null)
            {
                UpdateAxes(tcFrequencyDomain);
                UpdateScaling();
                UpdateAmplitudeResponseGraph(m_filter, this.m_biquadSettings, this.m_filterGain, false);
            }
            if (m_settingsUpdatesEnabled)
            {
                m_displayNotifier();
            }
        }
        /// <summary>
        /// Phase unit change: the title is refreshed and only the phase series is recomputed.
        /// </summary>
        private void cbPhase_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_filter != null)
            {
                UpdateAxes(tcFrequencyDomain);
                UpdateScaling();
                UpdatePhaseResponseGraph(m_filter, this.m_biquadSettings, this.m_filterGain, false);
            }
            if (m_settingsUpdatesEnabled)
            {
                m_displayNotifier();
            }
        }
        /// <summary>
        /// Group delay unit change: the title is refreshed and only the group delay series is
        /// recomputed.
        /// </summary>
        private void cbGroupDelay_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_filter != null)
            {
                UpdateAxes(tcFrequencyDomain);
                UpdateScaling();
                UpdateGroupResponseGraph(m_filter, this.m_biquadSettings, this.m_filterGain, false);
            }
            if (m_settingsUpdatesEnabled)
            {
                m_displayNotifier();
            }
        }
        /// <summary>
        /// Checks the custom frequency limits and sets or clears the error icon on each box. It
        /// returns true when neither box has an error, and always returns true outside custom zoom.
        /// Rules: the lower limit is at least 0 and below the upper limit, and the upper limit is
        /// above the lower one and at most half the sample rate. For example, at 48000: 0–24000
        /// passes, 0–30000 flags the upper box, and 5000–4000 flags both.
        /// </summary>
        private bool ValidateTbMinMaxFrequency()
        {
            double maxFreq = this.m_sampleRate / 2;
            double minFreq = 0;
            bool isMaxF = double.TryParse(tbMaxFrequency.Text, out maxFreq);
            bool isMinF = double.TryParse(tbMinFrequency.Text, out minFreq);          
            string minErr = "";
            string maxErr = "";
            if (cbZoom.SelectedItem.ToString() != Controller.Resources.ZoomOptionCustomText)
            {
                this.errorProvider.SetError(this.tbMinFrequency, "");
                this.errorProvider.SetError(this.tbMaxFrequency, "");
                return true;
            }
            if (isMinF && isMaxF)
            {
                if (minFreq < 0)
                {
                    minErr = Controller.Resources.MinFrequencyLowerLimitError;
                }
                else if (minFreq >= maxFreq)
                {
                    minErr = Controller.Resources.MinFrequencyUpperLimitError;
                }
                if (maxFreq <= this.m_sampleRate / 2 && maxFreq > minFreq)
                {

                }
                else if (maxFreq <= minFreq)
                {
                    maxErr = Controller.Resources.MaxFrequencyLowerLimitError;
                }
                else
                {
                    maxErr = Controller.Resources.MaxFrequencyUpperLimitError;
                }
            }
            else
            {
                // A box that does not parse gets the invalid-number message. Ordering is checked
                // only when both boxes parse.
                if (!isMinF)
                {
                    minErr = Controller.Resources.InvalidNumberError;
                }
                if (!isMaxF)
                {
                    maxErr = Controller.Resources.InvalidNumberError;
                }
            }
            this.errorProvider.SetError(this.tbMinFrequency, minErr);
            this.errorProvider.SetError(this.tbMaxFrequency, maxErr);
            return string.IsNullOrEmpty(minErr) && string.IsNullOrEmpty(maxErr);
        }
        /// <summary>
        /// Typing only revalidates. The graph is redrawn when the box is validated on leaving it.
        /// </summary>
        private void tbMinMaxFrequency_TextChanged(object sender, EventArgs e)
        {
            ValidateTbMinMaxFrequency();
        }
        private void tbMinMaxFrequency_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateTbMinMaxFrequency();
            UpdateFrequencyDomainGraph();

        }
        /// <summary>
        /// Returns the frequency axis to automatic limits, so it spans whatever points the response
        /// methods produce for the current range.
        /// </summary>
        private void UpdateScaling()
        {
            double maxFreq = this.m_sampleRate / 2;
            double minFreq = 0;
            double.TryParse(tbMaxFrequency.Text, out maxFreq);
            double.TryParse(tbMinFrequency.Text, out minFreq);
            this.tcFrequencyDomain.Axes.Bottom.AutomaticMaximum = true;
            this.tcFrequencyDomain.Axes.Bottom.AutomaticMinimum = true;
        }
        /// <summary>
        /// When the gain series is visible, the left axis is fixed to the typed limits. If either
        /// box does not parse, it returns with the axis already non-automatic and with no redraw.
        /// When the series is hidden, the axis scales automatically again. The frequency chart is
        /// then redrawn once a filter exists.
        /// </summary>
        private void UpdateAmplitudeScaling()
        {
            if (this.m_listVisibility[0].Checked)
            {
                this.tcFrequencyDomain.Axes.Left.AutomaticMaximum = false;
                this.tcFrequencyDomain.Axes.Left.AutomaticMinimum = false;
                double maxAmp, minAmp;
                bool isAmpValMax = double.TryParse(tbMaxAmplitude.Text, out maxAmp);
                bool isAmpValMin = double.TryParse(tbMinAmplitude.Text, out minAmp);
                if (!isAmpValMax || !isAmpValMin)
                {
                    return;
                }
                this.tcFrequencyDomain.Axes.Left.Maximum = maxAmp;
                this.tcFrequencyDomain.Axes.Left.Minimum = minAmp;
            }
            else
            {
                this.tcFrequencyDomain.Axes.Left.AutomaticMaximum = true;
                this.tcFrequencyDomain.Axes.Left.AutomaticMinimum = true;
            }
            if (m_filter != null)
            {
                UpdateFrequencyDomainGraph();
            }
        }
        /// <summary>
        /// Recomputes all three frequency series from the cached filter and settings, using the
        /// existing coefficients. The chart is invalidated and the owner informed even when there
        /// is no filter yet.
        /// </summary>
        private void UpdateFrequencyDomainGraph()
        {
            if (m_filter != null)
            {
                UpdateScaling();
                UpdatePhaseResponseGraph(m_filter, this.m_biquadSettings, this.m_filterGain, false);
                UpdateGroupResponseGraph(m_filter, this.m_biquadSettings, this.m_filterGain, false);
                UpdateAmplitudeResponseGraph(m_filter, this.m_biquadSettings, this.m_filterGain, false);
            }
            tcFrequencyDomain.Invalidate();
            if (m_settingsUpdatesEnabled)
            {
                m_displayNotifier();
            }
        }
        /// <summary>
        /// Time series are rebuilt from the values cached by UpdateResponseGraphs, so a time base
        /// change needs no new input from the owner.
        /// </summary>
        private void UpdateTimeDomainGraph()
        {
            if (m_filter != null)
            {
                UpdateImpulseResponseGraph(m_filter, m_sampleRate, m_centerFrequency);
                UpdateStepResponseGraph(m_filter, m_sampleRate, m_centerFrequency);
                UpdateToneBurstResponseGraph(m_filter, m_sampleRate, m_centerFrequency, m_filterWidth);
            }
            tcTimeDomain.Invalidate();
            if (m_settingsUpdatesEnabled)
            {
                m_displayNotifier();
            }
        }
        /// <summary>
        /// The axis title is set first, and then every frequency series is recomputed with X values
        /// in the new unit.
        /// </summary>
        private void cbFrequency_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbFrequency.SelectedItem.ToString() == Controller.Resources.FrequencySampleCountText)
            {
                tcFrequencyDomain.Axes.Bottom.Title.Caption = Controller.Resources.FrequencyBottomAxisSamplesTitle;
            }
            else
            {
                tcFrequencyDomain.Axes.Bottom.Title.Caption = Controller.Resources.FrequencyBottomAxiskHzTitle;
            }
            UpdateFrequencyDomainGraph();
        }
        /// <summary>
        /// The axis title is set first, and then the time series are rebuilt with the new step
        /// size.
        /// </summary>
        private void cbTimeBase_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbTimeBase.SelectedItem.ToString() == Controller.Resources.TimeBaseOptionTimeText)
            {
                tcTimeDomain.Axes.Bottom.Title.Caption = Controller.Resources.TimeBottomAxisSecondsTitle;
            }
            else
            {
                tcTimeDomain.Axes.Bottom.Title.Caption = Controller.Resources.TimeBottomAxisSamplesTitle;
            }
            UpdateTimeDomainGraph();
        }
        /// <summary>
        /// Only the Log button has this handler. The two buttons share a group box, so selecting
        /// Linear unchecks Log and raises this same event. Log frequency also picks the mantissa
        /// set, using the same time-series rule as elsewhere.
        /// </summary>
        private void rbLogFrequency_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbLinearFrequency.Checked)
            {
                this.tcFrequencyDomain.Axes.Bottom.Logarithmic = false;
            }
            else
            {
                this.tcFrequencyDomain.Axes.Bottom.Logarithmic = true;
                bool isvisible;
                if (m_listVisibility[5].Checked || m_listVisibility[6].Checked ||
                            m_listVisibility[3].Checked || m_listVisibility[4].Checked)
                {
                    isvisible = false;
                }
                else
                {
                    isvisible = true;
                }
                SetMajorGrids(isvisible);
            }
            m_isLogarithmicMode = this.tcFrequencyDomain.Axes.Bottom.Logarithmic;
            if (m_filter != null)
            {
                UpdateScaling();
                UpdateFrequencyDomainGraph();
            }

            this.tcFrequencyDomain.Invalidate();
            if (m_settingsUpdatesEnabled)
            {
                m_displayNotifier();
            }
        }
        /// <summary>
        /// Switching amplitude scale converts the typed limits between dB and ratio with 20·log10
        /// and its inverse. For example, ratios 1 and 0.001 become 0 and -60 dB, and -120 dB
        /// becomes 1E-06. A zero or negative ratio gives infinity or NaN, which becomes 0 for the
        /// upper box and -140 for the lower. Nothing changes until a filter has been drawn.
        /// </summary>
        private void rbLogAmplitude_CheckedChanged(object sender, EventArgs e)
        {
            if (m_filter != null)
            {
                UpdateAxes(tcFrequencyDomain);
                // The gain combo follows the radio buttons: index 0 is dB and 1 is Linear in the
                // designer's item order. Changing it runs its own redraw handler.
                if (this.rbLogAmplitude.Checked)
                    this.cbGainScale.SelectedIndex = 0;
                else
                    this.cbGainScale.SelectedIndex = 1;
                double maxAmp, minAmp;
                bool isAmpValMax = double.TryParse(tbMaxAmplitude.Text, out maxAmp);
                bool isAmpValMin = double.TryParse(tbMinAmplitude.Text, out minAmp);
                if (!isAmpValMax || !isAmpValMin)
                {
                    return;
                }

                if (rbLogAmplitude.Checked)
                {
                    dbUpperLimitLabel.Visible = true;
                    dbLowerLimitLabel.Visible = true;
                    linearUpperLimitLabel.Visible = false;
                    LinearLowerLimitLabel.Visible = false;
                    double mxAmp = 20 * Math.Log10(maxAmp);
                    double mnAmp = 20 * Math.Log10(minAmp);
                    if (double.IsInfinity(mxAmp) || double.IsNaN(mxAmp))
                    {
                        this.tbMaxAmplitude.Text = "0";
                    }
                    else
                    {
                        this.tbMaxAmplitude.Text = mxAmp.ToString();
                    }

                    if (double.IsInfinity(mnAmp) || double.IsNaN(mnAmp))
                    {
                        this.tbMinAmplitude.Text = "-140";
                    }
                    else
                    {
                        this.tbMinAmplitude.Text = mnAmp.ToString();
                    }
                }
                else
                {
                    linearUpperLimitLabel.Visible = true;
                    LinearLowerLimitLabel.Visible = true;
                    dbUpperLimitLabel.Visible = false;
                    dbLowerLimitLabel.Visible = false;
                    this.tbMaxAmplitude.Text = Math.Pow(10, maxAmp / 20).ToString();
                    this.tbMinAmplitude.Text = Math.Pow(10, minAmp / 20).ToString();
                }
                UpdateAmplitudeScaling();
            }
            if (m_settingsUpdatesEnabled)
            {
                m_displayNotifier();
            }
        }
        /// <summary>
        /// The error is cleared first, because ValidateAmplitudeTextBox may set an invalid-number
        /// message itself. The ordering message is added only when the lower limit is not below the
        /// upper one.
        /// </summary>
        private void tbMaxAmplitude_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.errorProvider.SetError(this.tbMaxAmplitude, "");
            if (ValidateAmplitudeTextBox())
            {
                string maxErr = Controller.Resources.MaxGainLowerLimitError;
                this.errorProvider.SetError(this.tbMaxAmplitude, maxErr);
            }
        }
        /// <summary>
        /// Clears the messages on all four custom limit boxes, so they are no longer listed by
        /// GetErrors.
        /// </summary>
        private void ClearError()
        {

            this.errorProvider.SetError(this.tbMaxFrequency, "");
            this.errorProvider.SetError(this.tbMinFrequency, "");
            this.errorProvider.SetError(this.tbMaxAmplitude, "");
            this.errorProvider.SetError(this.tbMinAmplitude, "");
        }
        /// <summary>
        /// The validating handlers are called directly with null arguments, which they never read,
        /// to run the same checks as leaving each box.
        /// </summary>
        private void ValidateCustomFreqAmpTextBoxes()
        {
            this.tbMinAmplitude_Validating(null, null);
            this.tbMaxAmplitude_Validating(null, null);
            this.tbMinMaxFrequency_Validating(null, null);
        }
        private void tbMinAmplitude_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.errorProvider.SetError(this.tbMinAmplitude, "");
            if (ValidateAmplitudeTextBox())
            {
                string minErr = Controller.Resources.MinGainUpperLimitErr;
                this.errorProvider.SetError(this.tbMinAmplitude, minErr);
            }
        }
        /// <summary>
        /// Returns true only when both gain limits parse and the lower one is not below the upper.
        /// For example, 5 and 5 gives true. Valid limits such as -120 and 1 clear both boxes'
        /// errors and apply the limits at once. A box that does not parse gets the invalid-number
        /// message and the method returns false.
        /// </summary>
        bool ValidateAmplitudeTextBox()
        {
            bool isAmpMinGreater = false;
            string ampErr = "";
            double maxAmp = this.m_sampleRate / 2 - this.m_epsQuantity;
            double minAmp = 0;
            bool isAmpMax = double.TryParse(tbMaxAmplitude.Text, out maxAmp);
            bool isAmpMin = double.TryParse(tbMinAmplitude.Text, out minAmp);
            if (isAmpMax && isAmpMin)
            {
                if (minAmp >= maxAmp)
                {
                    isAmpMinGreater = true;
                }
                else
                {
                    this.errorProvider.SetError(this.tbMaxAmplitude, "");
                    this.errorProvider.SetError(this.tbMinAmplitude, "");
                    UpdateAmplitudeScaling();
                }
            }
            else
            {
                if (!isAmpMax)
                {
                    ampErr = Controller.Resources.InvalidNumberError;
                    this.errorProvider.SetError(this.tbMaxAmplitude, ampErr);
                }
                if (!isAmpMin)
                {
                    ampErr = Controller.Resources.InvalidNumberError;
                    this.errorProvider.SetError(this.tbMinAmplitude, ampErr);
                }
            }
            return isAmpMinGreater;

        }
        /// <summary>
        /// Toggles the config panel and its "+"/"-" text. The owner is informed so it can store the
        /// new state, which DisplaySettings records as bit 21.
        /// </summary>
        private void m_plusMinusButton_Click(object sender, EventArgs e)
        {
            this.m_configControls.Visible = !this.m_configControls.Visible;
            if (m_configControls.Visible)
            {
                m_plusMinusButton.Text = "-";
                configureGraphLabel.Text = Controller.Resources.HideGraphConfigText;
            }
            else
            {
                m_plusMinusButton.Text = "+";
                configureGraphLabel.Text = Controller.Resources.ShowGraphConfigText;
            }
            if (m_settingsUpdatesEnabled)
            {
                m_displayNotifier();
            }
        }
        public bool CheckFocusOnButton()
        {
            return m_plusMinusButton.Focused;
        }
        /// <summary>
        /// The export bitmap is sized to the chart's current bitmap, so the clipboard image matches
        /// the size shown on screen.
        /// </summary>
        private void copyToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            tcFrequencyDomain.Export.Image.Bitmap.Height = tcFrequencyDomain.Bitmap.Height;
            tcFrequencyDomain.Export.Image.Bitmap.Width = tcFrequencyDomain.Bitmap.Width;
            tcFrequencyDomain.Export.Image.Bitmap.CopyToClipboard();
        }

        private void copyToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            tcTimeDomain.Export.Image.Bitmap.Height = tcTimeDomain.Bitmap.Height;
            tcTimeDomain.Export.Image.Bitmap.Width = tcTimeDomain.Bitmap.Width;
            tcTimeDomain.Export.Image.Bitmap.CopyToClipboard();
        }

        private void configureGraphLabel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// This function gets the UI error list.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CyCustErr> GetErrors()
        {
            List<CyCustErr> errs = new List<CyCustErr>();
            Control[] walked = new Control[this.Controls.Count];   // a copy, as in GetChildErrs
            this.Controls.CopyTo(walked, 0);
            foreach (Control c in walked)   //Parent control i.e User Control
            {
                errs.AddRange(GetChildErrs(c));
            }
            return errs;
        }

        /// <summary>
        /// This function gets errors occurred in child UIs
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private IEnumerable<CyCustErr> GetChildErrs(Control ctrl)
        {
            // Depth first: a control's own message is listed before those of its children.
            List<CyCustErr> errs = new List<CyCustErr>();
            String err = string.Empty;
            err = errorProvider.GetError(ctrl);
            if (!string.IsNullOrEmpty(err))
                errs.Add(new CyCustErr(err));

            // A copy: Mono's ErrorProvider.GetError adds its icon control beside the one it is
            // asked about, which would extend the collection being walked without end.
            Control[] walked = new Control[ctrl.Controls.Count];
            ctrl.Controls.CopyTo(walked, 0);
            foreach (Control cChild in walked)  //For Child controls
            {
                errs.AddRange(GetChildErrs(cChild));
            }
            return errs;
        }
        #endregion
    }  
}
