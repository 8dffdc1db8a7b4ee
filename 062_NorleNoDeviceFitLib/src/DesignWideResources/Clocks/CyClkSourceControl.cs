// Written from its callers (part 022's clock editors): the panels the design-wide clock editors are built of. Each
// panel shows one clock (its title, its enable box, its settings) over the editor's copy of the clock model, and
// writes what the user changes back into that copy. Only the members the callers use.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>A clock that a multiplexer or a clock's source list offers as an input.</summary>
    public interface ICyClkMuxInputControl
    {
        string SignalName { get; }
        string SignalId { get; }
        Color EnabledColor { get; }
        Color DisabledColor { get; }
    }

    /// <summary>
    /// A clock's panel: the title along its top (with the enable box where the clock may be turned off), the
    /// background in the clock's colour (grey with <see cref="DisabledText"/> while the clock is off) and the
    /// clock's settings laid on it by the family's panel.
    /// </summary>
    public abstract class CyClkSourceControlBase : UserControl, ICyClkMuxInputControl
    {
        protected const int TITLE_HEIGHT = 20;
        private readonly CheckBox m_enabledCheckBox = new CheckBox();
        private readonly ToolTip m_toolTip = new ToolTip();
        private string m_errorText = string.Empty;
        /// <summary>The clock's error or warning as the panel shows it (its text is the message).</summary>
        protected readonly CyErrControl m_errControl = new CyErrControl();
        private bool m_errorIsError;

        protected CyClkSourceControlBase()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SpanTitle = true;
            m_enabledCheckBox.AutoSize = true;
            m_enabledCheckBox.BackColor = Color.Transparent;
            m_enabledCheckBox.Location = new Point(3, 3);
            m_enabledCheckBox.Checked = true;
            m_enabledCheckBox.Visible = Disablable;
            m_enabledCheckBox.CheckedChanged += (s, e) => OnClockEnabledChanged(e);
            Controls.Add(m_enabledCheckBox);
        }

        public virtual string SignalId
        {
            get { return string.Empty; }
        }

        public virtual string SignalName
        {
            get { return Name; }
        }

        /// <summary>The text along the top of the panel.</summary>
        protected virtual string Title
        {
            get { return SignalName; }
        }

        /// <summary>Whether the user may turn the clock off (the panel then has its enable box).</summary>
        public virtual bool Disablable
        {
            get { return false; }
        }

        public virtual Color EnabledColor
        {
            get { return Color.LightSteelBlue; }
        }

        public virtual Color DisabledColor
        {
            get { return Color.DarkGray; }
        }

        /// <summary>What the panel says while the clock is off.</summary>
        protected virtual string DisabledText
        {
            get { return "Disabled"; }
        }

        /// <summary>The title bar runs the whole width of the panel (else only as wide as the title).</summary>
        public bool SpanTitle { get; set; }

        /// <summary>The background fades from the clock's colour to white (else it is the plain colour).</summary>
        public bool DrawBackgroundGradient { get; set; }

        /// <summary>True while the panel shows the model's values (the changes it makes then are not the user's).</summary>
        protected bool UpdatingFromModel { get; set; }

        /// <summary>Whether the clock is on: the enable box of a clock that may be turned off, else always.</summary>
        public bool ClockEnabled
        {
            get { return !Disablable || m_enabledCheckBox.Checked; }
            set { m_enabledCheckBox.Checked = value; }
        }

        /// <summary>Turning the clock on or off enables the panel's settings and is a change of the user's.</summary>
        protected virtual void OnClockEnabledChanged(EventArgs e)
        {
            foreach (Control c in Controls)
            {
                if (c != m_enabledCheckBox)
                {
                    c.Enabled = ClockEnabled;
                }
            }
            Invalidate();
            OnEditorDataChanged(e);
        }

        /// <summary>The user changed the panel: what it shows goes into the model.</summary>
        protected virtual void OnEditorDataChanged(EventArgs e)
        {
            if (!UpdatingFromModel)
            {
                PutEditorDataInModel();
            }
        }

        /// <summary>For the panels inside this one (a divider's), whose change is this clock's.</summary>
        public void RaiseEditorDataChangedEvent()
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        /// <summary>Writes what the panel shows into the model; the family's panel writes its settings first.</summary>
        protected virtual void PutEditorDataInModel()
        {
            Invalidate();
        }

        /// <summary>Shows the model's values; the family's panel shows its settings first.</summary>
        protected virtual void PutModelDataInEditor()
        {
            m_enabledCheckBox.Visible = Disablable;
            Invalidate();
        }

        /// <summary>Shows the message of the clock (an error, else a warning) on its title; empty clears it.</summary>
        protected void SetErrorText(string msg, bool isError)
        {
            m_errorText = msg ?? string.Empty;
            m_errControl.ErrorText = m_errorText;
            m_errorIsError = isError;
            m_toolTip.SetToolTip(this, m_errorText);
            Invalidate();
        }

        /// <summary>Shows the clock's error on the icon, else its warning; none hides the icon.</summary>
        public static void SetErrorText<T>(CyClockModel<T> model, string id, CyErrControl errControl) where T : CyClockInfo
        {
            string error = model.GetErrorMsg(id);
            bool isError = !string.IsNullOrEmpty(error);
            errControl.ToolTipTitle = isError ? "Error" : "Warning";
            errControl.ImageIcon = isError ? CyCmBaseResources.ErrorImage : CyCmBaseResources.WarningImage;
            errControl.ErrorText = isError ? error : model.GetWarningMsg(id);
        }

        /// <summary>The panel's tooltip (a note on the clock).</summary>
        protected void SetToolTip(string text)
        {
            m_toolTip.SetToolTip(this, text);
        }

        protected void SetToolTip(Control control, string text)
        {
            m_toolTip.SetToolTip(control, text);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle all = new Rectangle(0, 0, Math.Max(1, Width - 1), Math.Max(1, Height - 1));
            Color color = ClockEnabled ? EnabledColor : DisabledColor;
            g.Clear(Parent != null ? Parent.BackColor : SystemColors.Control);
            if (DrawBackgroundGradient && ClockEnabled)
            {
                using (var brush = new LinearGradientBrush(all, color, Color.White, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(brush, all);
                }
            }
            else
            {
                using (var brush = new SolidBrush(ClockEnabled ? Color.White : Color.Gainsboro))
                {
                    g.FillRectangle(brush, all);
                }
            }

            string title = Title ?? string.Empty;
            int titleLeft = Disablable ? m_enabledCheckBox.Right + 2 : 4;
            SizeF size = g.MeasureString(title, Font);
            int titleWidth = SpanTitle ? all.Width : Math.Min(all.Width, titleLeft + (int)size.Width + 6);
            using (var brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, 0, 0, titleWidth, TITLE_HEIGHT);
            }
            using (var font = new Font(Font, FontStyle.Bold))
            {
                g.DrawString(title, font, Brushes.Black, titleLeft, 3);
            }
            if (!string.IsNullOrEmpty(m_errorText))
            {
                g.FillEllipse(m_errorIsError ? Brushes.Red : Brushes.Orange, all.Right - 14, 4, 10, 10);
            }
            if (!ClockEnabled)
            {
                TextRenderer.DrawText(g, DisabledText, Font, new Rectangle(0, TITLE_HEIGHT, all.Width, all.Height - TITLE_HEIGHT),
                    Color.DimGray, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            using (var pen = new Pen(color))
            {
                g.DrawRectangle(pen, all);
            }
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A clock's panel over the editor's copy of the family's clock model.</summary>
    public abstract class CyClkSourceControl<T> : CyClkSourceControlBase where T : CyResourceModel
    {
        /// <summary>The editor's copy of the model the panel shows and changes; null until it is initialized.</summary>
        public T Model { get; private set; }

        protected ICyResourceEditorMgr DWRMgr { get; private set; }

        /// <summary>Shows the model's values and follows its changes from then on.</summary>
        public virtual void Initialize(T modelClone, ICyResourceEditorMgr dwrMgr)
        {
            if (Model != null)
            {
                Model.ModelChanged -= Model_ModelChanged;
            }
            Model = modelClone;
            DWRMgr = dwrMgr;
            if (Model != null)
            {
                Model.ModelChanged += Model_ModelChanged;
                UpdateFromModel();
            }
        }

        private void Model_ModelChanged(object sender, EventArgs e)
        {
            UpdateFromModel();
        }

        /// <summary>Shows the model's values; the changes the panel's boxes raise meanwhile are not written back.</summary>
        protected void UpdateFromModel()
        {
            bool wasUpdating = UpdatingFromModel;
            UpdatingFromModel = true;
            try
            {
                PutModelDataInEditor();
            }
            finally
            {
                UpdatingFromModel = wasUpdating;
            }
        }

        /// <summary>The clock's name with its frequency (a panel's title).</summary>
        protected string GetTitleWithFreq()
        {
            string[] titleAndFreq = GetTitleAndFreq();
            return string.Format("{0} ({1})", titleAndFreq[0], titleAndFreq[1]);
        }

        /// <summary>The clock's accuracy, one figure when it is the same both ways (e.g. "\u00b10.25%" as "0.25%").</summary>
        protected string GetAccuracyStr()
        {
            var clocks = Model as ICyClockModel;
            return clocks == null ? string.Empty : CyPercentTextBoxHelper.GetPercentRangeDisplay(
                clocks.GetClockMinusAccuracyPercent(SignalId), clocks.GetClockPlusAccuracyPercent(SignalId), "0.###") + "%";
        }

        /// <summary>The clock's name and its frequency, as the lines into the clocks it feeds name it.</summary>
        public string[] GetTitleAndFreq()
        {
            var clocks = Model as ICyClockModel;
            return new[] { SignalName, clocks != null ? clocks.GetClockActualFreq(SignalId).ToString() : CyFrequency.UndefinedFreq.ToString() };
        }

        protected override void OnEditorDataChanged(EventArgs e)
        {
            if (Model != null)
            {
                base.OnEditorDataChanged(e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Model != null)
            {
                Model.ModelChanged -= Model_ModelChanged;
            }
            base.Dispose(disposing);
        }
    }
}
