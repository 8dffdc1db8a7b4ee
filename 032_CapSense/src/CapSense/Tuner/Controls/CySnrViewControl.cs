using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CapSense.Tuner.Controls.Charts;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace CapSense.Tuner.Controls
{
    public class CySnrViewControl : UserControl
    {
        // Top bar item width.
        private int TOPBAR_ITEM_WIDTH = 150;
        
        // Top bar height
        private int TOPBAR_ITEM_HEIGHT = 30;

        // Space between adjacent top bar items.
        private const int TOPBAR_ITEM_DIST = 5;

        // Decimals shown after the decimal point for noise.
        private const int NOISE_DECIMALS = 2;

        // Decimals shown after the decimal point for signal.
        private const int SIGNAL_DECIMALS = 0;

        // Color for disabled items.
        private static readonly Brush BRUSH_DISABLED = SystemBrushes.Control;
        // Color for passed items/SNR results.
        private static readonly Brush BRUSH_PASS = new SolidBrush(Color.Lime);
        // Color for failed items/SNR results.
        private static readonly Brush BRUSH_FAIL = new SolidBrush(Color.Red);

        private static readonly Pen PEN_BORDER = SystemPens.ActiveBorder;

        private CySnr m_snr;

        private GraphicsPath m_gpSelectSensor;
        private GraphicsPath m_gpAcquireNoise;
        private GraphicsPath m_gpAcquireSignal;
        private GraphicsPath m_gpCalculateSnr;
        
        private Brush m_brSelectSensor = BRUSH_DISABLED;
        private Brush m_brAcquireNoise = BRUSH_DISABLED;
        private Brush m_brAcquireSignal = BRUSH_DISABLED;
        private Brush m_brCalculateSnr = BRUSH_DISABLED;

        public EventHandler                            SnrTestStarted;
        public EventHandler                            SnrTestFinished;

        /// <summary>
        /// Connection status.
        /// </summary>
        private bool m_isConnected;

        private IContainer components;
        private Panel m_panelSnrTop;
        private Button m_btnAcquireNoise;
        private ProgressBar m_pBarSnr;
        private Button m_btnAcquireSignal;
        private Label m_txtNoiseRange;
        private Label m_snrStatusMessage;
        private Label m_txtSignal;
        private Label m_snrValue;
        private CySnrChart m_snrChart;
        private Label m_lblNoise;
        private Label m_lblSignal;
        private Label m_lblSnr;
        private Panel m_panelTop;
        private Label m_lblSnrResult;
        private Label m_txtSelectedSensor;
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Gets the <code>CySnr</code> instance.
        /// </summary>
        public CySnr Snr
        {
            get { return m_snr; }
        }

        /// <summary>
        /// Gets the <code>CyChart</code> instance.
        /// </summary>
        public CyChart SnrChart
        {
            get { return m_snrChart; }
        }
        
        public CySnrViewControl()
        {
            InitializeComponent();

            // The chart's designer value is null. UpdateSelectedSensor reads SeriesDicts[0], so
            // the list must exist before any sensor is selected.
            m_snrChart.SeriesDicts = new List<Dictionary<String, FastLine>>();
            
            // Initialize controls to reasonable states (some here aren't tied to model).
            m_txtNoiseRange.Text           = TunerResources.NA;
            m_txtSignal.Text               = TunerResources.NA;
            m_snrValue.Text                = TunerResources.NA;
            m_snrStatusMessage.Text        = TunerResources.NA;

            m_pBarSnr.Minimum              = 0;
            m_pBarSnr.Maximum              = 100;
            m_pBarSnr.MarqueeAnimationSpeed = 10;

            // Four top-bar shapes share the panel width after three TOPBAR_ITEM_DIST gaps (15 px).
            // With the designer width of 620 each gets (620 - 15) / 4 = 151 px. The height keeps 2
            // px so the border pen is not clipped at the bottom edge (33 - 2 = 31).
            TOPBAR_ITEM_WIDTH              = (m_panelTop.Width - 15) / 4;
            TOPBAR_ITEM_HEIGHT             = m_panelTop.Height - 2;

            // Initialize model state.
            m_snr = new CySnr();
            m_snr.StatusChanged += m_snr_StatusChanged;
            m_snr.ProgressChanged += m_snr_ProgressChanged;

            // Start disconnected.
            UpdateConnectedState(false);

            InitializePanelTop();

            // This has to come after updating the model/view.
            m_panelTop.Paint                += m_panelTop_Paint;
        }

        /// <summary>
        /// Updates the connected/disconnected status of the control.
        /// </summary>
        /// <param name="isConnected">
        /// A <code>bool</code> value representing the connection state.
        /// </param>
        public void UpdateConnectedState(bool isConnected)
        {
            m_isConnected = isConnected;

            // If connected=false while we're running a test, abort the test.
            if (m_snr.Mode != CyESnrMode.Idle && !m_isConnected)
            {
                Abort();
            }

            // Update display.
            OnStatusUpdate();
        }

        public void UpdateSelectedSensor(CySensor sensor)
        {
            // Update model.
            if (sensor != null)
            {
                m_snr.SensorName = sensor.Name;
                m_txtSelectedSensor.Text = CyTunerGuiHelper.EllipsizeText(sensor.Name, 
                                                                          m_txtSelectedSensor.Font, 
                                                                          TOPBAR_ITEM_WIDTH);
                
                // Add the selected sensor to the SNR chart.
                m_snrChart.AddSeries(sensor.Name);
                // Only the chosen sensor's noise and signal lines stay visible. Series for sensors
                // chosen earlier are kept but hidden.
                foreach (String key in m_snrChart.SeriesDicts[0].Keys)
                {
                    bool val = (key == sensor.Name);
                    m_snrChart.SetNoiseVisibility(key, val);
                    m_snrChart.SetSignalVisibility(key, val);
                }
            }
            else
            {
                m_snr.SensorName = null;
                m_txtSelectedSensor.Text = "None";
            }
            
            // Restart test.
            OnSnrTestFinished(false);

            // Update display.
            OnStatusUpdate();
        }

        /// <summary>
        /// Gets the <code>CySnrStatus</code> value.
        /// </summary>
        /// <returns></returns>
        private CyESnrStatus GetIdleStatus()
        {
            if (!m_isConnected)
                return CyESnrStatus.Disconnected;
            if (m_snr.SensorName == null)
                return CyESnrStatus.NoSensor;

            return CyESnrStatus.Idle;
        }

        private void OnStatusUpdate()
        {
            OnStatusUpdate(GetIdleStatus());
        }

        /// <summary>
        /// Start statuses raise SnrTestStarted. Completed statuses set progress to 100, and Aborted
        /// sets it to 0. After that the message, button enabled states and top bar are refreshed
        /// for every status.
        /// </summary>
        private void OnStatusUpdate(CyESnrStatus status)
        {
            switch (status)
            {
                case CyESnrStatus.StartedNoise:
                case CyESnrStatus.StartedSignal:
                    OnSnrTestStarted();
                    break;
                case CyESnrStatus.CompletedNoise:
                case CyESnrStatus.CompletedSignal:
                    OnSnrTestFinished();
                    break;
                case CyESnrStatus.Aborted:
                    OnSnrTestFinished(false);
                    break;
            }  

            UpdateStatusMessage(status);
            UpdateControlsEnabledState();
            UpdateTopLabels();
        }
        
        private void UpdateNoiseButtonLabel()
        {
            switch (m_snr.Mode)
            {
                case CyESnrMode.Idle:
                case CyESnrMode.Signal:
                    m_btnAcquireNoise.Text = TunerResources.SnrAcquireNoiseLabel;
                    break;
                case CyESnrMode.Noise:
                    m_btnAcquireNoise.Text = TunerResources.SnrAbortLabel;
                    break;
            }
            m_btnAcquireNoise.Update();
        }

        private void UpdateSignalButtonLabel()
        {
            switch (m_snr.Mode)
            {
                case CyESnrMode.Idle:
                case CyESnrMode.Noise:
                    m_btnAcquireSignal.Text = TunerResources.SnrAcquireSignalLabel;
                    break;
                case CyESnrMode.Signal:
                    m_btnAcquireSignal.Text = TunerResources.SnrAbortLabel;
                    break;
            }
            m_btnAcquireSignal.Update();
        }

        /// <summary>
        /// Throws for any status without a message. New CyESnrStatus values need a case here.
        /// </summary>
        private string GetStatusMessage(CyESnrStatus status)
        {
            String name = m_snr.SensorName;
            switch (status)
            {
                case CyESnrStatus.Disconnected:
                      return TunerResources.SnrStatusDisconnected;
                case CyESnrStatus.NoSensor:
                    return TunerResources.SnrStatusNoSensor;
                case CyESnrStatus.Idle:
                    return TunerResources.SnrStatusIdle;
                case CyESnrStatus.Aborted:
                    return TunerResources.SnrStatusAborted;
                case CyESnrStatus.StartedNoise:
                    return TunerResources.SnrStatusStartedNoise;
                case CyESnrStatus.CompletedNoise:
                    return String.Format(TunerResources.SnrStatusCompletedNoiseFmt, name);
                case CyESnrStatus.StartedSignal:
                    return String.Format(TunerResources.SnrStatusStartedSignalFmt, name);
                case CyESnrStatus.CompletedSignal:
                    return TunerResources.SnrStatusCompletedSignal;
                default:
                    throw new ArgumentException("status");
            }
        }

        private void UpdateStatusMessage(CyESnrStatus status)
        {
            m_snrStatusMessage.Text = GetStatusMessage(status);
            m_snrStatusMessage.Update();
        }

        private void UpdateControlsEnabledState()
        {
            // CapSense_94: Bug 700005594 - Update _UI to not allow running SNR w/o sensor selected.
            bool connectedAndSensorLoaded = m_isConnected && (m_snr.SensorName != null);

            // Acquire noise button.
            bool acquireNoiseEnabled = connectedAndSensorLoaded && (m_snr.Mode != CyESnrMode.Signal);

            // Acquire signal button.
            bool acquireSignalEnabled = connectedAndSensorLoaded && (m_snr.Mode != CyESnrMode.Noise);
            
            // BUG700005802: If we're idle and no noise data is available, don't allow acquisition of signal data.
            if (m_snr.Mode == CyESnrMode.Idle)
            {
                if (!m_snr.NoiseMean.HasValue)
                {
                    acquireSignalEnabled = false;
                }
            }

            m_btnAcquireNoise.Enabled = acquireNoiseEnabled;
            m_btnAcquireSignal.Enabled = acquireSignalEnabled;
        }

        /// <summary>
        /// The top bar colours each step green once its data exists: connected with a sensor, noise
        /// range, signal difference. The last step shows Pass, Fail or the disabled colour from
        /// SnrResult. The panel is repainted immediately.
        /// </summary>
        private void UpdateTopLabels()
        {
            Boolean deviceConnected = m_isConnected && (m_snr.SensorName != null); 

            m_brSelectSensor = deviceConnected ? BRUSH_PASS : BRUSH_DISABLED;
            m_brAcquireNoise = (!deviceConnected || !m_snr.NoiseRange.HasValue) ? BRUSH_DISABLED : BRUSH_PASS;
            m_brAcquireSignal = (!deviceConnected || !m_snr.SignalDiff.HasValue) ? BRUSH_DISABLED : BRUSH_PASS;
            m_brCalculateSnr = deviceConnected ? GetSnrResultBrush(m_snr.SnrResult) : BRUSH_DISABLED;

            m_panelTop.Refresh();
        }

        /// <summary>
        /// Throws for any CyESnrResult other than NA, Pass and Fail.
        /// </summary>
        private Brush GetSnrResultBrush(CyESnrResult result)
        {
            switch (result)
            {
                case CyESnrResult.NA:
                    return BRUSH_DISABLED;
                case CyESnrResult.Pass:
                    return BRUSH_PASS;
                case CyESnrResult.Fail:
                    return BRUSH_FAIL;
                default:
                    throw new ArgumentException("result");
            }
        }

        private void UpdateNoiseAverageLabel()
        {
            // Update noise text.
            m_txtNoiseRange.Text = (m_snr.NoiseRange != null) ?
                Math.Round((double)m_snr.NoiseRange, NOISE_DECIMALS).ToString() : TunerResources.NA;
        }

        private void UpdateSignalAverageLabel()
        {
            m_txtSignal.Text = (m_snr.SignalDiff != null) ?
                Math.Round((double)m_snr.SignalDiff, SIGNAL_DECIMALS).ToString() : TunerResources.NA;
        }

        private void UpdateSnrValueLabel()
        {
            m_snrValue.Text = (m_snr.SnrValue != null) ?
                ((double)m_snr.SnrValue).ToString("N2") : TunerResources.NA;
        }

        private static string GetSnrResultLabel(CyESnrResult result)
        {
            switch (result)
            {
                case CyESnrResult.NA:
                    return TunerResources.NA;
                case CyESnrResult.Fail:
                    return TunerResources.SnrFailLabel;
                case CyESnrResult.Pass:
                    return TunerResources.SnrPassLabel;
                default:
                    throw new ArgumentException("result");
            }
        }

        private void UpdateSnrResultLabel()
        {
            // Update results text.
            string resultLabel = GetSnrResultLabel(m_snr.SnrResult);
            m_lblSnrResult.Text = System.String.Format(TunerResources.SnrResultLabelFmt, resultLabel);

            m_lblSnrResult.Update();
        }

        /// <summary>
        /// Throws if the value is outside 0 to 100, the range the constructor gives the progress
        /// bar.
        /// </summary>
        private void UpdateProgressBarValue(int progressPct)
        {
            if (progressPct < 0 || progressPct > 100)
            {
                throw new ArgumentOutOfRangeException("progressPct");
            }
            m_pBarSnr.Value = progressPct;
            m_pBarSnr.Update();
        }

        public void UpdateNoiseCount(int count)
        {
            m_snr.NoiseCount = count;
            m_snrChart.NoiseCount = count;

            // Update label.
            UpdateTopLabels();
            UpdateLabels();
        }

        public void UpdateSignalCount(int count)
        {
            m_snr.SignalCount = count;
            m_snrChart.SignalCount = count;

            // Update label.
            UpdateTopLabels();
            UpdateLabels();
        }

        public void UpdateSpikeLimit(int limit)
        {
#if !CAPSENSE_P4_V3_0
            m_snr.SpikeLimit = limit;
#endif

            // Update label.
            UpdateTopLabels();
            UpdateLabels();
        }

        public void UpdateNoiseMethod(CyESnrNoiseMethod method)
        {
            m_snr.NoiseMethod = method;

            // Update label.
            UpdateTopLabels();
            UpdateLabels();
        }

        /// <summary>
        /// Updates SNR pass threshold.
        /// </summary>
        /// <param name="snrPass"></param>
        public void UpdateSnrPass(double snrPass)
        {
            m_snr.SnrPass = snrPass;

            // Update label.
            UpdateTopLabels();
            UpdateLabels();
        }

        private void UpdateLabels()
        {
            UpdateNoiseButtonLabel();
            UpdateNoiseAverageLabel();
            UpdateSignalButtonLabel();
            UpdateSignalAverageLabel();
            UpdateSnrValueLabel();
            UpdateSnrResultLabel();
        }

        private void ClearNoise()
        {
            m_snr.ClearNoise();
            m_snrChart.ClearNoise(m_snr.SensorName);
        }

        private void ClearSignal()
        {
            m_snr.ClearSignal();
            m_snrChart.ClearSignal(m_snr.SensorName);
        }

        /// <summary>
        /// The display is reset to 0 progress and refreshed before the model restarts.
        /// </summary>
        private void Restart()
        {
            UpdateProgressBarValue(0);
            UpdateLabels();
            OnStatusUpdate();
            m_snr.Restart();
        }

        private void RestartNoise()
        {
            ClearNoise();
            Restart();
        }

        private void RestartSignal()
        {
            ClearSignal();
            Restart();
        }

        private void AddToChart(CyESnrRawCountType type, int rawCount)
        {
            FastLine fl = m_snrChart.GetSeries(m_snr.SensorName, type);
            if (fl != null)
            {
                // Signal samples are plotted after the noise samples on one X axis. With
                // NoiseCount 200, the third signal sample goes at X = 200 + 2 = 202.
                int startX = type == CyESnrRawCountType.Signal ? m_snr.NoiseCount : 0;
                fl.Add(startX + fl.Count, rawCount);
            }

            // StartAcquireNoise and StartAcquireSignal turn auto Y scaling off when a run begins.
            // The first sample that arrives turns it back on.
            if (!m_snrChart.AutoYAxis)
            {
                m_snrChart.AutoYAxis = true;
            }
        }

        public void UpdateSeriesThickness(int thickness)
        {
            m_snrChart.SeriesThickness = thickness;
        }

        private void StartAcquireNoise()
        {
            // Nothing happens without a selected sensor. Old noise data is cleared before the mode
            // changes, so stale samples never mix into the new run.
            if (m_snr.SensorName != null)
            {
                m_snrChart.AutoYAxis = false;

                ClearNoise();
                UpdateNoiseAverageLabel();

                m_snr.Mode = CyESnrMode.Noise;
            }
        }

        private void StartAcquireSignal()
        {
            if (m_snr.SensorName != null)
            {
                m_snrChart.AutoYAxis = false;

                ClearSignal();
                UpdateSignalAverageLabel();

                m_snr.Mode = CyESnrMode.Signal;
            }
        }

        private void Abort()
        {
            m_snr.Mode = CyESnrMode.Idle;
        }

        /// <summary>
        /// The four shapes must be built after the constructor sets TOPBAR_ITEM_WIDTH and
        /// TOPBAR_ITEM_HEIGHT from the panel size. If the panel is resized later, the paths are not
        /// rebuilt.
        /// </summary>
        private void InitializePanelTop()
        {
            /*
             * TOP PANEL
             ***********
                            ____D____ ____A___ ____B___ ____C___
                           /    |SNR\/ACQUR |/ACQUR |V/ALIDATE\ 
             * |SELECT SENSOR|Xc10|0|0|Noise|1|0|0|Signal/1|0|0|/ 
                                        |    |\_____/\_____/
                                        END  A      B      C + d/2
            */

            // Create compound path for select sensor.
            int width = TOPBAR_ITEM_WIDTH;
            int height = TOPBAR_ITEM_HEIGHT;
            int d = TOPBAR_ITEM_DIST;

            m_gpSelectSensor = new GraphicsPath();
            // Each middle shape starts d pixels after the previous one ends. Its left edge has a
            // notch pointing in by height / 2, which matches the arrow tip of the shape before it.
            // With width 151, height 31 and d 5, the noise shape runs from x = 156 to 307, and its
            // tip reaches 322.
            m_gpSelectSensor.AddPolygon(new[] { 
                new Point(0, 0), 
                new Point(width, 0), 
                new Point(width + height / 2, height / 2), 
                new Point(width, height), 
                new Point(0, height) 
            });
            // Create compound path for noise.
            m_gpAcquireNoise = new GraphicsPath();
            m_gpAcquireNoise.AddPolygon(new[] { 
                new Point(1 * width + d, 0), new Point(2 * width + d, 0), 
                new Point(2 * width + d + height / 2, height / 2), 
                new Point(2 * width + d, height), 
                new Point(1 * width + d, height), 
                new Point(1 * width + d + height / 2, height / 2) });

            // Create compound path for signal.
            m_gpAcquireSignal = new GraphicsPath();
            m_gpAcquireSignal.AddPolygon(new[] { 
                new Point(2 * width + 2 * d, 0), new Point(3 * width + 2 * d, 0), 
                new Point(3 * width + 2 * d + height / 2, height / 2), 
                new Point(3 * width + 2 * d, height), new Point(2 * width + 2 * d, height), 
                new Point(2 * width + 2 * d + height / 2, height / 2) 
            });
            
            // Create compound path for SNR validation.
            m_gpCalculateSnr = new GraphicsPath();
            // The last shape has a flat right edge because no step follows it. It still has the
            // notch on the left.
            m_gpCalculateSnr.AddPolygon(new[] { 
                new Point(3 * width + 3 * d, 0), new Point(4 * width + 3 * d, 0), 
                new Point(4 * width + 3 * d, height), 
                new Point(3 * width + 3 * d, height), 
                new Point(3 * width + 3 * d + height / 2, height / 2)
            });            
        }

        /// <summary>
        /// Highlight SNR Test started.
        /// </summary>
        private void OnSnrTestStarted()
        {
            if (SnrTestStarted != null)
                SnrTestStarted(this, EventArgs.Empty);
        }

        private void OnSnrTestFinished(bool success = true)
        {
            UpdateProgressBarValue(success ? 100 : 0);
            UpdateLabels();

            if (SnrTestFinished != null)
                SnrTestFinished(this, EventArgs.Empty);
        }

        // Handle keyboard shortcuts for SNR test:
        // * Space : Start and stop SNR test.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Space starts a new capture when idle, repeating the kind of the last run and
            // starting with noise if none has run. Pressing it during a run restarts that run's
            // capture. Returning true keeps the key from reaching the focused control.
            if (keyData == Keys.Space)
            {
                switch (m_snr.Mode)
                {
                    case CyESnrMode.Idle:
                        // m_snr.LastMode will have the same value as the last test that was run.
                        switch (m_snr.LastMode)
                        {
                            case CyESnrMode.Idle:   // fall thru
                            case CyESnrMode.Noise:
                                StartAcquireNoise();
                                UpdateNoiseButtonLabel();
                                return true;
                            case CyESnrMode.Signal:
                                StartAcquireSignal();
                                UpdateSignalButtonLabel();
                                return true;
                        }
                        break;
                        RestartNoise();
                        return true;
                        RestartSignal();
                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void m_snr_StatusChanged(object sender, CySnrStatusEventArgs e)
        {
            // Model events can arrive on a worker thread, so the handler re-posts itself to the UI
            // thread before touching any control.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => m_snr_StatusChanged(sender, e)));
                return;
            }
            OnStatusUpdate(e.Status);
        }

        private void m_snr_ProgressChanged(object sender, CySnrProgressEventArgs e)
        {
            // The same applies here. Progress must be posted to the UI thread before the chart or
            // progress bar is touched.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => m_snr_ProgressChanged(sender, e)));
                return;
            }
            AddToChart(e.Type, e.RawCount);
            UpdateProgressBarValue(e.Progress);
        }

        private void m_btnAcquireNoise_Click(object sender, EventArgs e)
        {
            // Each capture button starts a capture when idle and otherwise aborts whichever run is
            // active.
            if (m_snr.Mode == CyESnrMode.Idle)
            {
                StartAcquireNoise();
            }
            else
            { 
                Abort();
            }

            UpdateNoiseButtonLabel();
        }

        private void m_btnAcquireSignal_Click(object sender, EventArgs e)
        {
            if (m_snr.Mode == CyESnrMode.Idle)
            {
                StartAcquireSignal();
            }
            else
            {
                Abort();
            }

            UpdateSignalButtonLabel();
        }

        public void m_btnClearAll_Click(object sender, EventArgs e)
        {
            // Clearing does nothing unless a device is connected and a sensor is chosen. The chart
            // clears by sensor name.
            if (m_isConnected && m_snr.SensorName != null)
            {
                ClearNoise();
                ClearSignal();

                Restart();
            }
        }

        private void m_snrChart_AfterDraw(object sender, Graphics3D g)
        {
            int noiseCount = m_snrChart.NoiseCount;
            int signalCount = m_snrChart.SignalCount;

            if (noiseCount > 0 && signalCount > 0)
            {
                // A divider line marks where noise ends and signal begins, at a share of the plot
                // width. With 200 noise and 300 signal samples, it sits at 40% of ChartRect.Width.
                // It is drawn only when both counts are positive.
                double progress = (double)noiseCount / (noiseCount + signalCount);
                var bounds = m_snrChart.Chart.Chart.ChartRect;
                int width = (int)(bounds.Width * progress);

                g.Pen.Color = SystemColors.ActiveBorder;
                g.Pen.Width = 2;
                g.Line(width, bounds.Top, width, bounds.Bottom);
            }
        }

        private void m_panelTop_Paint(object sender, PaintEventArgs e)
        {
            Int32 TEXT_FORMAT_FLAGS = (Int32)(TextFormatFlags.HorizontalCenter
                                              | TextFormatFlags.NoPrefix
                                              | TextFormatFlags.VerticalCenter
                                              | TextFormatFlags.WordBreak
                                              | TextFormatFlags.PreserveGraphicsClipping);

            // Draw paths.
            e.Graphics.FillPath(m_brSelectSensor, m_gpSelectSensor);
            e.Graphics.DrawPath(PEN_BORDER, m_gpSelectSensor);

            TextRenderer.DrawText(e.Graphics, TunerResources.SnrBarSelectSensor, Font,
                                  Rectangle.Round(m_gpSelectSensor.GetBounds()),
                                  SystemColors.ControlText, (TextFormatFlags)TEXT_FORMAT_FLAGS);

            e.Graphics.FillPath(m_brAcquireNoise, m_gpAcquireNoise);
            e.Graphics.DrawPath(PEN_BORDER, m_gpAcquireNoise);

            TextRenderer.DrawText(e.Graphics, TunerResources.SnrBarAcquireNoise, Font,
                                  Rectangle.Round(m_gpAcquireNoise.GetBounds()),
                                  SystemColors.ControlText, (TextFormatFlags)TEXT_FORMAT_FLAGS);

            e.Graphics.FillPath(m_brAcquireSignal, m_gpAcquireSignal);
            e.Graphics.DrawPath(PEN_BORDER, m_gpAcquireSignal);

            TextRenderer.DrawText(e.Graphics, TunerResources.SnrBarAcquireSignal, Font,
                                  Rectangle.Round(m_gpAcquireSignal.GetBounds()),
                                  SystemColors.ControlText, (TextFormatFlags)TEXT_FORMAT_FLAGS);

            e.Graphics.FillPath(m_brCalculateSnr, m_gpCalculateSnr);
            e.Graphics.DrawPath(PEN_BORDER, m_gpCalculateSnr);

            TextRenderer.DrawText(e.Graphics, TunerResources.SnrBarValidateSnr, Font,
                                  Rectangle.Round(m_gpCalculateSnr.GetBounds()),
                                  SystemColors.ControlText, (TextFormatFlags)TEXT_FORMAT_FLAGS);
        }

        /// <summary>
        /// The graphics paths are created in the constructor and owned by this control. The shared
        /// static brushes and pens are not disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_gpSelectSensor.Dispose();
                m_gpAcquireNoise.Dispose();
                m_gpAcquireSignal.Dispose();
                m_gpCalculateSnr.Dispose();
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_panelSnrTop = new Panel();
            tableLayoutPanel1 = new TableLayoutPanel();
            m_txtSelectedSensor = new Label();
            m_btnAcquireNoise = new Button();
            m_btnAcquireSignal = new Button();
            m_lblSnrResult = new Label();
            m_panelTop = new Panel();
            m_lblSnr = new Label();
            m_lblSignal = new Label();
            m_snrValue = new Label();
            m_lblNoise = new Label();
            m_txtSignal = new Label();
            m_txtNoiseRange = new Label();
            m_pBarSnr = new ProgressBar();
            m_snrStatusMessage = new Label();
            m_snrChart = new CySnrChart();
            m_panelSnrTop.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();

            // m_panelSnrTop
            m_panelSnrTop.Controls.Add(tableLayoutPanel1);
            m_panelSnrTop.Controls.Add(m_panelTop);
            m_panelSnrTop.Controls.Add(m_lblSnr);
            m_panelSnrTop.Controls.Add(m_lblSignal);
            m_panelSnrTop.Controls.Add(m_snrValue);
            m_panelSnrTop.Controls.Add(m_lblNoise);
            m_panelSnrTop.Controls.Add(m_txtSignal);
            m_panelSnrTop.Controls.Add(m_txtNoiseRange);
            m_panelSnrTop.Controls.Add(m_pBarSnr);
            m_panelSnrTop.Controls.Add(m_snrStatusMessage);
            m_panelSnrTop.Dock = DockStyle.Top;
            m_panelSnrTop.Location = new Point(0, 0);
            m_panelSnrTop.Margin = new Padding(4);
            m_panelSnrTop.Name = "m_panelSnrTop";
            m_panelSnrTop.Padding = new Padding(6);
            m_panelSnrTop.Size = new Size(926, 191);
            m_panelSnrTop.TabIndex = 0;

            // tableLayoutPanel1
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(m_txtSelectedSensor, 0, 0);
            tableLayoutPanel1.Controls.Add(m_btnAcquireNoise, 1, 0);
            tableLayoutPanel1.Controls.Add(m_btnAcquireSignal, 2, 0);
            tableLayoutPanel1.Controls.Add(m_lblSnrResult, 3, 0);
            tableLayoutPanel1.Location = new Point(9, 49);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(623, 38);
            tableLayoutPanel1.TabIndex = 68;

            // m_txtSelectedSensor
            m_txtSelectedSensor.Anchor = AnchorStyles.Left;
            m_txtSelectedSensor.AutoSize = true;
            m_txtSelectedSensor.Location = new Point(3, 10);
            m_txtSelectedSensor.MinimumSize = new Size(155, 0);
            m_txtSelectedSensor.Name = "m_txtSelectedSensor";
            m_txtSelectedSensor.Size = new Size(155, 17);
            m_txtSelectedSensor.TabIndex = 67;
            m_txtSelectedSensor.Text = "N/A";

            // m_btnAcquireNoise
            m_btnAcquireNoise.Anchor = AnchorStyles.Left;
            m_btnAcquireNoise.FlatAppearance.BorderSize = 0;
            m_btnAcquireNoise.FlatAppearance.MouseDownBackColor = SystemColors.HotTrack;
            m_btnAcquireNoise.FlatAppearance.MouseOverBackColor = SystemColors.Highlight;
            m_btnAcquireNoise.Location = new Point(164, 3);
            m_btnAcquireNoise.Name = "m_btnAcquireNoise";
            m_btnAcquireNoise.Size = new Size(150, 31);
            m_btnAcquireNoise.TabIndex = 0;
            m_btnAcquireNoise.Text = "Acquire noise";
            m_btnAcquireNoise.UseVisualStyleBackColor = true;
            m_btnAcquireNoise.Click += m_btnAcquireNoise_Click;

            // m_btnAcquireSignal
            m_btnAcquireSignal.Anchor = AnchorStyles.Left;
            m_btnAcquireSignal.FlatAppearance.BorderSize = 0;
            m_btnAcquireSignal.FlatAppearance.MouseDownBackColor = SystemColors.HotTrack;
            m_btnAcquireSignal.FlatAppearance.MouseOverBackColor = SystemColors.Highlight;
            m_btnAcquireSignal.Location = new Point(320, 3);
            m_btnAcquireSignal.Name = "m_btnAcquireSignal";
            m_btnAcquireSignal.Size = new Size(150, 31);
            m_btnAcquireSignal.TabIndex = 1;
            m_btnAcquireSignal.Text = "Acquire signal";
            m_btnAcquireSignal.UseVisualStyleBackColor = true;
            m_btnAcquireSignal.Click += m_btnAcquireSignal_Click;

            // m_lblSnrResult
            m_lblSnrResult.Anchor = AnchorStyles.Left;
            m_lblSnrResult.AutoSize = true;
            m_lblSnrResult.Location = new Point(503, 10);
            m_lblSnrResult.Margin = new Padding(30, 0, 3, 0);
            m_lblSnrResult.MinimumSize = new Size(100, 0);
            m_lblSnrResult.Name = "m_lblSnrResult";
            m_lblSnrResult.Size = new Size(100, 17);
            m_lblSnrResult.TabIndex = 66;
            m_lblSnrResult.Text = "Result: PASS";

            // m_panelTop
            m_panelTop.Location = new Point(12, 10);
            m_panelTop.Name = "m_panelTop";
            m_panelTop.Size = new Size(620, 33);
            m_panelTop.TabIndex = 65;

            // m_lblSnr
            m_lblSnr.AutoSize = true;
            m_lblSnr.Location = new Point(504, 160);
            m_lblSnr.Name = "m_lblSnr";
            m_lblSnr.Size = new Size(41, 17);
            m_lblSnr.TabIndex = 37;
            m_lblSnr.Text = "SNR:";

            // m_lblSignal
            m_lblSignal.AutoSize = true;
            m_lblSignal.Location = new Point(337, 160);
            m_lblSignal.Name = "m_lblSignal";
            m_lblSignal.Size = new Size(51, 17);
            m_lblSignal.TabIndex = 35;
            m_lblSignal.Text = "Signal:";

            // m_snrValue
            m_snrValue.AutoSize = true;
            m_snrValue.BackColor = SystemColors.Control;
            m_snrValue.Location = new Point(579, 160);
            m_snrValue.Name = "m_snrValue";
            m_snrValue.Size = new Size(48, 17);
            m_snrValue.TabIndex = 40;
            m_snrValue.Text = "65535";

            // m_lblNoise
            m_lblNoise.AutoSize = true;
            m_lblNoise.Location = new Point(165, 160);
            m_lblNoise.Name = "m_lblNoise";
            m_lblNoise.Size = new Size(48, 17);
            m_lblNoise.TabIndex = 34;
            m_lblNoise.Text = "Noise:";

            // m_txtSignal
            m_txtSignal.AutoSize = true;
            m_txtSignal.Location = new Point(409, 160);
            m_txtSignal.Name = "m_txtSignal";
            m_txtSignal.Size = new Size(48, 17);
            m_txtSignal.TabIndex = 36;
            m_txtSignal.Text = "65535";

            // m_txtNoiseRange
            m_txtNoiseRange.AutoSize = true;
            m_txtNoiseRange.Location = new Point(229, 160);
            m_txtNoiseRange.Name = "m_txtNoiseRange";
            m_txtNoiseRange.Size = new Size(48, 17);
            m_txtNoiseRange.TabIndex = 33;
            m_txtNoiseRange.Text = "65535";

            // m_pBarSnr
            m_pBarSnr.Location = new Point(11, 123);
            m_pBarSnr.Margin = new Padding(4);
            m_pBarSnr.Name = "m_pBarSnr";
            m_pBarSnr.Size = new Size(621, 23);
            m_pBarSnr.TabIndex = 28;

            // m_snrStatusMessage
            m_snrStatusMessage.AutoSize = true;
            m_snrStatusMessage.Location = new Point(9, 102);
            m_snrStatusMessage.Name = "m_snrStatusMessage";
            m_snrStatusMessage.Size = new Size(48, 17);
            m_snrStatusMessage.TabIndex = 41;
            m_snrStatusMessage.Text = "Status";

            // m_snrChart
            m_snrChart.AutoYAxis = true;
            m_snrChart.AxisXTitle = "";
            m_snrChart.AxisYTitle = "Raw counts";
            m_snrChart.Dock = DockStyle.Fill;
            m_snrChart.Location = new Point(0, 191);
            m_snrChart.Margin = new Padding(4, 4, 4, 4);
            m_snrChart.Name = "m_snrChart";
            m_snrChart.NoiseCount = 0;
            m_snrChart.SeriesDicts = null;
            m_snrChart.SeriesThickness = 0;
            m_snrChart.SignalCount = 0;
            m_snrChart.Size = new Size(926, 412);
            m_snrChart.TabIndex = 50;
            m_snrChart.XAxisMaximum = 500;
            m_snrChart.YAxisMaximum = 0;

            // CySnrViewControl
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(m_snrChart);
            Controls.Add(m_panelSnrTop);
            Name = "CySnrViewControl";
            Size = new Size(926, 603);
            m_panelSnrTop.ResumeLayout(false);
            m_panelSnrTop.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
