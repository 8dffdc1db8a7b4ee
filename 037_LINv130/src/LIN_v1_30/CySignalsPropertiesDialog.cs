/*
 * Edits one signal through a modal dialog. The constructor keeps the passed signal, or makes a
 * default scalar one, clones it into a preview signal and shows that clone inside a private
 * preview frame set. FillProperties copies the signal into public properties; the Load handler
 * moves those properties into the controls. Each control handler then writes to both the property
 * and the preview signal and repaints the preview. When the dialog closes through OK, FormClosing
 * checks the name against other signals and may cancel the close or open a duplicate-resolution
 * dialog. GetSignalProperies writes the resulting property values onto any signal it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using LIN_v1_30.Properties;

namespace LIN_v1_30
{
    public partial class CySignalsPropertiesDialog : Form
    {
        #region Constants

        /// <summary>
        /// Format for the length label; SetLengthControlRange fills {0} with "bits" or "bytes",
        /// giving for example "Length (bytes):".
        /// </summary>
        private const string LENGTH_LABEL = "Length ({0}):";

        #endregion

        #region Internal data

        #region Properties values for internal use.

        /// <summary>
        /// Set from the signal in FillProperties, copied into the preview signal by FillControls
        /// and written back by GetSignalProperies; no handler here changes it.
        /// </summary>
        private int m_SignalID;

        #endregion

        #region Dialog private data

        /// <summary>
        /// Set only by the OK button; FormClosing validates only while it is true and resets it to
        /// false when validation fails, so a later close by Cancel or the close box skips
        /// validation.
        /// </summary>
        bool _exitOk;

        /// <summary>
        /// Editing signal instance.
        /// </summary>
        private CySignal _EditingSignal;
        /// <summary>
        /// Signal for preview. Changes in control applies to it first.
        /// </summary>
        private CySignal _PreviewSignal;

        /// <summary>
        /// All Existing Signals
        /// </summary>
        private List<CySignal> _allExistingSignals;
        #endregion

        #endregion

        #region Public properties

        #region Main signal properties

        /// <summary>
        /// Working values that FillProperties fills, the control handlers update and
        /// GetSignalProperies reads back.
        /// </summary>
        public string SignalName { get; set; }
        /// <summary>
        /// Counts bits for a scalar signal and bytes for a byte-array signal, which matches the
        /// unit SetLengthControlRange puts on the label.
        /// </summary>
        public int SignalLength { get; set; }
        /// <summary>
        /// Upper cap used by GetSignalMaximumLengthInBits; the constructor sets it to 65535.
        /// </summary>
        public int SignalMaximumLength { get; set; }
        public SignalTypes SignalType { get; set; }
        /// <summary>
        /// One entry per initial-value box: a single entry for a scalar, one entry per byte for a
        /// byte array.
        /// </summary>
        public int[] InitialValue { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Filled in the constructor with every SignalTypes name; FillControls puts them into the
        /// type combo and disables it when fewer than two remain.
        /// </summary>
        public List<string> AllowedTypes { get; set; }

        #endregion Main signal properties

        /// <summary>
        /// Link to the signal-owner, that contains edited signal.
        /// </summary>
        public GarbeRiaFrame DataFrame { get; private set; }

        #region Signal Appearance

        public Color FillColor { get; set; }
        private GarbeRiaFramesSet previewDFS;
        private CyMultiNuds mnudInitialValue;

        /// <summary>
        /// Reads and writes the preview control directly; the constructor sets it to 80, so a
        /// caller has to set it after construction.
        /// </summary>
        public int SignalOpacity
        {
            get { return previewDFS.SignalsOpacity; }
            set { previewDFS.SignalsOpacity = value; }
        }

        #endregion Signal Appearance

        #endregion Public properties

        #region Constructors

        /// <summary>
        /// Edits a new default signal with no list to check duplicates against.
        /// </summary>
        public CySignalsPropertiesDialog()
            : this(null, null)
        {
        }

        public CySignalsPropertiesDialog(List<CySignal> allExistingSignals)
            : this(null, allExistingSignals)
        {
        }

        public CySignalsPropertiesDialog(CySignal signal)
            : this(signal, null)
        {

        }

        /// <summary>
        /// Everything is built in order: designer controls, defaults, the preview clone, the
        /// preview frame and last the event handlers.
        /// </summary>
        public CySignalsPropertiesDialog(CySignal signal, List<CySignal> allExistingSignals)
        {
            InitializeComponent();

            this.AcceptButton = butOk;
            this.CancelButton = butCancel;

            // This will allow the buttons continue working when validation on some controls will fail.
            this.AutoValidate = AutoValidate.EnableAllowFocusChange;
            // Without this, a field that fails validation would block the Cancel button from
            // closing the dialog.
            butCancel.CausesValidation = false;


            mnudInitialValue.SelectNudTextOnFocus = true;

            // The flag starts false so a close without OK never runs the name checks.
            _exitOk = false;
            _allExistingSignals = allExistingSignals;

            #region Gets list of supported signal types.
            // Starts with every enum name; a caller can trim the list before the form loads,
            // because FillControls reads it only then.
            AllowedTypes = new List<string>();
            AllowedTypes.AddRange(Enum.GetNames(typeof(SignalTypes)));
            #endregion Gets list of supported signal types.

            SignalMaximumLength = 65535;

            #region Backup original signal and create a copy for preview.
            if (signal != null)
            {
                _EditingSignal = signal;
            }
            else
            {
                // With no signal given, a scalar named "Signal" with the default scalar length and
                // initial value 0 is edited instead.
                _EditingSignal = new CySignal("Signal", CySignalDefaults.GetSignalDefaultLength(SignalTypes.Scalar));
                _EditingSignal.Type = SignalTypes.Scalar;
                _EditingSignal.InitialValue = new[] { 0 };
            }
            // Handlers change only this clone, so the preview updates live while the passed signal
            // keeps its values.
            _PreviewSignal = (CySignal)_EditingSignal.Clone();
            // The clone is drawn unselected in the preview; FormClosing later copies the selection
            // state of the edited signal back onto it.
            _PreviewSignal.IsSelected = false;

            // Only the properties are filled here; the controls are filled at Load, so a caller
            // can change the public properties between construction and showing the dialog.
            FillProperties(_EditingSignal);
            #endregion Backup original signal and create a copy for preview.

            #region Dialog initialize.
            FillColorDialog.AllowFullOpen = true;
            FillColorDialog.AnyColor = true;

            NameFontDialog.ShowColor = true;
            NameFontDialog.ShowEffects = true;

            #region Crates temporary DataFrame set for preview.

            GarbeRiaFrame editorSignalFrame = _EditingSignal.Owner as GarbeRiaFrame;
            GarbeRiaFrame previewDataFrame;
            // A signal without an owning frame gets an 8-length frame with its name and byte names
            // hidden, and the preview signal is placed at index 0.
            if (editorSignalFrame == null)
            {
                previewDataFrame = new GarbeRiaFrame(string.Empty, 8, 0, previewDFS);
                previewDataFrame.ShowName = false;
                previewDataFrame.ShowBytesNames = false;
                _PreviewSignal.Index = 0;
            }
            else
            {
                // The preview frame copies the owner's name, length and ID and holds clones of the
                // sibling signals, so neighbours show in the preview without the real frame being
                // touched.
                previewDataFrame = new GarbeRiaFrame(editorSignalFrame.Name, editorSignalFrame.Length, editorSignalFrame.ID, previewDFS);
                for (int i = 0; i < editorSignalFrame.SignalList.Count; i++)
                {
                    CySignal signal1 = editorSignalFrame.SignalList[i];
                    // The edited signal itself is left out here because its preview clone is added
                    // below.
                    if (signal1 != _EditingSignal)
                    {
                        previewDataFrame.AddSignal(false, (CySignal)signal1.Clone());
                    }
                }
            }
            // The preview signal is added last, after any sibling clones.
            previewDataFrame.AddSignal(false, _PreviewSignal);

            previewDFS.IsFocused = false;
            previewDFS.DrawFocusBorder = false;
            previewDFS.Offset = new Point(10, 20);

            previewDFS.SignalsOpacity = 80;
            previewDFS.AddDataFrame(previewDataFrame);

            previewDFS.ScrollToSignal(_PreviewSignal);
            previewDFS.AllowDrop = false;

            // Centres the preview signal horizontally: with the signal at X 300, width 40 and a
            // 568-wide view, the scroll X is 300 - 284 + 20 = 36.
            previewDFS.AutoScrollPosition = new Point(_PreviewSignal.Rectangle.Location.X - previewDFS.Width/2 + _PreviewSignal.Rectangle.Width/2, 0);


            previewDFS.AllowUserEdit = false;
            #endregion
            #endregion

            // Handlers are attached after setup, so they do not fire during construction, but they
            // are attached before Load, so the control values set in FillControls do raise them
            // and sync the preview signal.
            InitializeEvents();
        }

        #endregion Constructors

        #region Events

        private void InitializeEvents()
        {
            #region Initialize subscribed events
            Load += new EventHandler(OnForm_Load);
            FormClosing += new FormClosingEventHandler(OnForm_FormClosing);
            butOk.Click += new EventHandler(OnButOk_Click);

            tbName.GotFocus += new EventHandler(OnTbName_GotFocus);
            tbName.TextChanged += new EventHandler(OnTbName_TextChanged);
            nudLength.GotFocus += new EventHandler(OnNudLength_GotFocus);
            nudLength.TextChanged += new EventHandler(OnNudLength_TextChanged);


            cbType.SelectedIndexChanged += new EventHandler(OnCbType_SelectedIndexChanged);
            mnudInitialValue.ValueChanged += new EventHandler(OnMNudInitialValue_ValueChanged);
            mnudInitialValue.TextChanged += new EventHandler(OnMNudInitialValue_TextChanged );


            rtbDescription.TextChanged += new EventHandler(OnRtbDescription_TextChanged);
            rtbDescription.GotFocus += new EventHandler(OnRtbDescription_GotFocus);
            rtbDescription.LostFocus += new EventHandler(OnRtbDescription_LostFocus);

            butFillColor.Click += new EventHandler(OnButFillColor_Click);
            #endregion Initialize subscribed events

        }

        /// <summary>
        /// Selecting all text lets typing replace the whole name.
        /// </summary>
        public void OnTbName_GotFocus(object sender, EventArgs e)
        {
            /// Selects all text in name textbox on this control gets focus 
            (sender as TextBox).SelectAll();
        }

        /// <summary>
        /// Selects the whole number so a typed value replaces it.
        /// </summary>
        private void OnNudLength_GotFocus(object sender, EventArgs e)
        {
            (sender as NumericUpDown).Select(0, nudLength.Text.Length);
        }

        #region Fill controls with initial values.
        /// <summary>
        /// Runs at Load and again after the "get" choice in duplicate resolution, moving the public
        /// properties into the controls.
        /// </summary>
        private void FillControls()
        {
            #region Main signal properties
            // Shows the attribute enum name with underscores turned into spaces, so RESPONSE_ERROR
            // reads "RESPONSE ERROR".
            labAttribute.Text = _PreviewSignal.Attribute.ToString().Replace('_', ' ');

            _PreviewSignal.ID = m_SignalID;
            // A negative ID leaves the ID box with its designer text.
            if (m_SignalID >= 0)
            {
                tbID.Text = m_SignalID.ToString();
            }
            tbName.Text = SignalName;
            // The value is clamped against the current range first, and the range for the current
            // type is applied after it.
            SetNudValue(nudLength, SignalLength);
            SetLengthControlRange();

            cbType.Items.AddRange(AllowedTypes.ToArray());
            // Response-error and J2602 status signals keep a fixed type and length; only the J2602
            // status signal also loses the name box.
            if (_PreviewSignal.Attribute == CySignalAttribute.RESPONSE_ERROR || _PreviewSignal.Attribute == CySignalAttribute.J2602_STATUS)
            {
                cbType.Enabled = false;
                nudLength.Enabled = false;
                tbName.Enabled = tbName.Enabled &&
                                 _PreviewSignal.Attribute != CySignalAttribute.J2602_STATUS;
            }
            else if (AllowedTypes.Count < 2)
                cbType.Enabled = false;

            // In a drop-down list, setting Text selects the matching item, which raises the type
            // handler and rebuilds the length range and initial-value boxes.
            cbType.Text = SignalType.ToString();
            // The stored values go into the initial-value boxes.
            mnudInitialValue.SetNudsValues(InitialValue);

            rtbDescription.Text = Description;
            #endregion Main signal properties

            #region Signal appearance fill
            butFillColor.BackColor = FillColor;
            #endregion Signal appearance fill
        }
        #endregion Fill controls with initial values.

        /// <summary>
        /// Fills controls when form load.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnForm_Load(object sender, EventArgs e)
        {
            FillControls();
        }

        /// <summary>
        /// Only raises the flag; the button's OK DialogResult closes the form, and FormClosing does
        /// the checks.
        /// </summary>
        private void OnButOk_Click(object sender, EventArgs e)
        {
            _exitOk = true;
        }

        /// <summary>
        /// Validation runs only for an OK close and in this order: a duplicate in the same frame,
        /// then duplicates across all signals with frame-direction rules, then a resolution dialog
        /// for any remaining duplicates. Any failure or cancel keeps the dialog open with the name
        /// selected.
        /// </summary>
        private void OnForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_exitOk)
            {
                #region New Signal Properties Validation
                // J2602 status signals skip every name check.
                if (_EditingSignal.Attribute != CySignalAttribute.J2602_STATUS)
                {
                    List<CySignal> foundedDuplicates;


                    string sErrorMgs = string.Empty;

                    #region 1 Signal With Same Name in One Container
                    var df = _EditingSignal.Owner as GarbeRiaFrame;
                    if (df != null)
                    {
                        // Looks for the new name among the signals of the owning frame, apart from
                        // the edited signal itself, because the list still holds it under its old
                        // reference.
                        CySignalSearch.FindDuplicateNames(SignalName,df.SignalList,out foundedDuplicates);

                        /// Current editing Signal name now changed, so searching can show "borrowing" value.
                        foundedDuplicates.Remove(_EditingSignal);

                        if (foundedDuplicates != null && foundedDuplicates.Count > 0)
                        {
                            // The placeholders in the resource text are replaced with the frame
                            // and signal names.
                            sErrorMgs = Resources.ErrDupSignals_OneFrame;
                            sErrorMgs = sErrorMgs.Replace("[DATA_FRAME_NAME]", df.Name);
                            sErrorMgs = sErrorMgs.Replace("[SIGNAL_NAME]", SignalName);
                        }
                    }
                    #endregion

                    #region Checks duplicates on all schematic.
                    // The search across all signals runs only when the same-frame check found
                    // nothing.
                    if (string.IsNullOrEmpty(sErrorMgs))
                    {
                        CySignalSearch.FindDuplicateNames(SignalName, _allExistingSignals, out foundedDuplicates);

                        /// Current editing Signal name now changed, so searching can show "borrowing" value.
                        foundedDuplicates.Remove(_EditingSignal);

                        if (foundedDuplicates.Count > 0) // There are duplicates in another containers.
                        {
                            List<CySignal> founded_RESPONSE_ERRORS = CySignalSearch.FindSignals(foundedDuplicates, CySignalAttribute.RESPONSE_ERROR);

                            // A duplicate involving a response-error signal, on either side, is
                            // refused before any direction check.
                            if (_EditingSignal != null && _EditingSignal.Attribute == CySignalAttribute.RESPONSE_ERROR
                                ||
                                founded_RESPONSE_ERRORS != null && founded_RESPONSE_ERRORS.Count > 0)
                            {
                                sErrorMgs = Resources.ErrDupSignals_REDups;
                            }
                            else if (df != null && df.Direction != GarbeRiaFrameDirection.PUBLISH)
                            {
                                sErrorMgs = Resources.ErrDupSignals_EditingFrameIsNotPublish;
                                sErrorMgs = sErrorMgs.Replace("[DATA_FRAME_NAME]", df.Name);
                                sErrorMgs = sErrorMgs.Replace("[SIGNAL_NAME]", SignalName);
                                sErrorMgs = sErrorMgs.Replace("[DATA_FRAME_DIRECTION]", df.Direction.ToString());
                            }
                            else
                            {
                                // Otherwise the first duplicate whose owning frame is not PUBLISH
                                // sets the error, and the loop stops there.
                                for (int i = 0; i < foundedDuplicates.Count; i++)
                                {
                                    GarbeRiaFrame df2 = foundedDuplicates[i].Owner as GarbeRiaFrame;
                                    if (df2 != null && df2.Direction != GarbeRiaFrameDirection.PUBLISH)
                                    {
                                        sErrorMgs = Resources.ErrDupSignals_NonPublishFrame;
                                        sErrorMgs = sErrorMgs.Replace("[DATA_FRAME_NAME]", df2.Name);
                                        sErrorMgs = sErrorMgs.Replace("[SIGNAL_NAME]", SignalName);
                                        sErrorMgs = sErrorMgs.Replace("[DATA_FRAME_DIRECTION]", df2.Direction.ToString());

                                        break;
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    if (!string.IsNullOrEmpty(sErrorMgs))
                    {
                        MessageBox.Show(
                            sErrorMgs,
                            Resources.CaptUnacceptableSignalName,

                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        // The flag is reset and the close is cancelled, so the user can fix the
                        // name and press OK again.
                        _exitOk = false;
                        e.Cancel = true;
                        tbName.Focus();
                        tbName.SelectAll();

                        return;
                    }




                    // When the checks pass, the duplicates are searched again to decide which
                    // resolution dialog to show.
                    CySignalSearch.FindDuplicateNames(SignalName, _allExistingSignals, out foundedDuplicates);

                    /// Current editing Signal name now changed, so searching can show "borrowing" value.
                    foundedDuplicates.Remove(_EditingSignal);
                    #region Signals Duplicates Checking

                    /// There are no duplicates, just skip cheking.
                    if (foundedDuplicates != null && foundedDuplicates.Count > 0)
                    {

                        /// Looking for signals with same Type (scalar, byte array) or length. If at least one of founded duplicates has them different, dialog is required to decide what to do with it.
                        bool hasDifferences = false;

                        /// Checks if at least one signal can be changed and resolved. If it is false, "Remove All Duplicates" option will be disabled.
                        bool canAllBeRemoved = true;

                        SignalTypes differenceSignalType = SignalTypes.Scalar;
                        int differenceSignalLengh = 0;

                        // The type and length of the last differing duplicate are kept; with the
                        // preview as an 8-bit scalar and a 16-bit byte-array duplicate, they
                        // become ByteArray and 16.
                        for (int i = 0; i < foundedDuplicates.Count; i++)
                        {
                            CySignal dupSignal = foundedDuplicates[i];

                            if (_PreviewSignal.Type != dupSignal.Type ||
                                _PreviewSignal.LengthInBits != dupSignal.LengthInBits)
                            {
                                hasDifferences = true;

                                differenceSignalType = dupSignal.Type;
                                differenceSignalLengh = dupSignal.LengthInBits;

                                /// If signals that editing doesn't support new attributes, resolving setthings is not needed, therefore we shouldn't show choose variant dialog.
                                canAllBeRemoved = dupSignal.CanChangeTypeAndLength(_PreviewSignal.Type, _PreviewSignal.LengthInBits);
                                if (!canAllBeRemoved)
                                {
                                    break;
                                }

                            }
                        }

                        /// Type or length of signals are different.
                        if (hasDifferences)
                        {
                            /// Checks to support new Type and Length to editing Signal. We should provide the opportunity to support duplicates' attributes to editing Signal.
                            bool isAppliable = _EditingSignal.CanChangeTypeAndLength(differenceSignalType,
                                                                                     differenceSignalLengh);

                            // The resolving dialog gets the two flags, so it knows whether the
                            // edited signal can take the duplicate's settings and whether the
                            // duplicates can take the edited signal's settings.
                            using (CyDuplicateSignalsDialog_Resolving dlg = new CyDuplicateSignalsDialog_Resolving(_PreviewSignal, foundedDuplicates, canAllBeRemoved, isAppliable))
                            {
                                DialogResult res = dlg.ShowDialog();

                                // Any answer but Yes cancels the close in the same way a name
                                // error does.
                                if (res != DialogResult.Yes) // cancel
                                {
                                    _exitOk = false;
                                    e.Cancel = true;
                                    tbName.Focus();
                                    tbName.SelectAll();

                                    return;
                                }

                                // "Get" takes the duplicate's settings; a byte array's length is
                                // stored in bytes, so 16 bits becomes 2, and the initial value is
                                // cut or zero-padded to 2 entries.
                                if (isAppliable && dlg.rbGet.Checked)
                                {
                                    SignalType = differenceSignalType;
                                    SignalLength = differenceSignalType == SignalTypes.Scalar
                                                       ? differenceSignalLengh
                                                       : differenceSignalLengh / 8;

                                    if (differenceSignalType == SignalTypes.ByteArray)
                                    {
                                        InitialValue = ShrinkInitialValue(InitialValue, differenceSignalLengh / 8);
                                    }

                                    // Refreshes the controls with the adopted type, length and
                                    // values; the close then goes on.
                                    FillControls();
                                }
                                else if (canAllBeRemoved && dlg.rbApply.Checked)
                                {
                                    // "Apply" changes every duplicate found to the edited signal's
                                    // type and bit length, cutting byte-array initial values to
                                    // LengthInBits / 8 entries.
                                    for (int i = 0; i < foundedDuplicates.Count; i++)
                                    {
                                        foundedDuplicates[i].Type = SignalType;
                                        foundedDuplicates[i].LengthInBits = _PreviewSignal.LengthInBits;

                                        if (SignalType == SignalTypes.ByteArray)
                                        {
                                            foundedDuplicates[i].InitialValue = ShrinkInitialValue(foundedDuplicates[i].InitialValue, _PreviewSignal.LengthInBits / 8);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The duplicates already match in type and length, so only a
                            // Yes/cancel confirmation is shown.
                            using (CyDuplicateSignalsDialog_Simple dlg = new CyDuplicateSignalsDialog_Simple(_PreviewSignal, foundedDuplicates))
                            {
                                DialogResult res = dlg.ShowDialog();

                                if (res != DialogResult.Yes) // cancel
                                {
                                    _exitOk = false;
                                    e.Cancel = true;
                                    tbName.Focus();
                                    tbName.SelectAll();
                                    return;
                                }
                            }
                        }
                    }
                    #endregion
                }
                #endregion

                // The preview signal takes the index and selection of the edited signal before it
                // takes that signal's place in this field.
                _PreviewSignal.Index = _EditingSignal.Index;
                _PreviewSignal.IsSelected = _EditingSignal.IsSelected;
                _EditingSignal = _PreviewSignal;
            }
        }

        /// <summary>
        /// A valid name clears its error and goes into the property and the preview; an invalid one
        /// shows the validator's message. Either way the OK button is checked again.
        /// </summary>
        private void OnTbName_TextChanged(object sender, EventArgs e)
        {
            string errorMessage;
            if (CySignalNameValidator.ValidateName(tbName.Text, out errorMessage))
            {
                erp.SetError(tbName, string.Empty);

                CheckOkButton();
                SignalName =
                    _PreviewSignal.Name =
                    tbName.Text;

                previewDFS.Invalidate();
            }
            else
            {
                erp.SetError(tbName, errorMessage);
                CheckOkButton();
            }
        }

        private void OnNudLength_TextChanged(object sender, EventArgs e)
        {
            // Only an empty text counts as invalid here; the control's own range keeps the number
            // in bounds.
            if (ValidateOnEmptyNud(nudLength))
            {
                erp.SetError(nudLength, string.Empty);

                CheckOkButton();
                // The value goes into Length, in the same unit as the box: bits for a scalar,
                // bytes for a byte array.
                SignalLength =
                    _PreviewSignal.Length =
                    (int)nudLength.Value;


                // A new length changes the number of initial-value boxes or their range, so they
                // are rebuilt.
                SetInitialValueControl();

                previewDFS.Invalidate();
            }
            else
            {
                erp.SetError(nudLength, Resources.ErrEmptyValue);
                CheckOkButton();
            }
        }

        /// <summary>
        /// Parses the selected name into SignalTypes and converts the length between bits and bytes
        /// when the type changes.
        /// </summary>
        private void OnCbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SignalTypes oldType = SignalType;

            int newLength;
            int oldLength = SignalLength;

            SignalType =
            _PreviewSignal.Type =
                (SignalTypes)Enum.Parse(typeof(SignalTypes), cbType.Text, true);


            // The new type's range is set first, so SetNudValue below clamps to it.
            SetLengthControlRange();

            // Scalar to byte array starts at 8 bytes; byte array to scalar multiplies, so 2 bytes
            // becomes 16 bits before clamping.
            if (oldType == SignalTypes.Scalar && SignalType == SignalTypes.ByteArray)
            {
                newLength = 8;
            }
            else if (oldType == SignalTypes.ByteArray && SignalType == SignalTypes.Scalar)
            {
                newLength = oldLength * 8;
            }
            else
            {
                newLength = oldLength;
            }

            SetNudValue(nudLength, newLength);

            SetInitialValueControl();
            previewDFS.Invalidate();
        }

        /// <summary>
        /// Every initial-value box must hold text; one error is shown on the small hidden label,
        /// which serves as a shared anchor for all the boxes.
        /// </summary>
        private void OnMNudInitialValue_TextChanged(object sender, EventArgs e)
        {
            bool success = true;
            for (int n = 0; n < mnudInitialValue.NudsList.Count; n++)
            {
                NumericUpDown nud = mnudInitialValue.NudsList[n];

                if (!ValidateOnEmptyNud(nud))
                {
                    success = false;
                    break;
                }
            }

            if (success)
            {
                erp.SetError(labMnudInitialErp, string.Empty);

                CheckOkButton();
            }
            else
            {
                erp.SetError(labMnudInitialErp, Resources.ErrEmptyValue);
                CheckOkButton();
            }
        }

        private void OnMNudInitialValue_ValueChanged(object sender, EventArgs e)
        {
            // Also called with null arguments from SetInitialValueControl to resync after the
            // boxes are rebuilt.
            InitialValue = mnudInitialValue.GetNudsValues();

            // The null check covers calls that happen before the preview signal exists.
            if (_PreviewSignal != null)
            {
                _PreviewSignal.InitialValue = InitialValue;
            }
        }

        private void OnRtbDescription_GotFocus(object sender, EventArgs e)
        {
            // While the description box has focus, Enter inserts a new line instead of pressing
            // OK.
            this.AcceptButton = null;
        }

        private void OnRtbDescription_LostFocus(object sender, EventArgs e)
        {
            // Once focus leaves the description box, Enter presses OK again.
            this.AcceptButton = butOk;
        }

        private void OnRtbDescription_TextChanged(object sender, EventArgs e)
        {
            Description =
                _PreviewSignal.Description =
                rtbDescription.Text;
        }

        private void OnButFillColor_Click(object sender, EventArgs e)
        {
            FillColorDialog.AllowFullOpen = true;

            List<int> customColor = new List<int>();

            // The default signal color is always offered as a custom color, and the current fill
            // color is added when it differs. Win32 conversion is needed because CustomColors
            // takes COLORREF integers.
            customColor.Add(ColorTranslator.ToWin32(CySignalDefaults.SignalColor));
            if (!CyDrawing.IsColorEqual(FillColor, CySignalDefaults.SignalColor))
            {
                customColor.Add(ColorTranslator.ToWin32(FillColor));
            }
            FillColorDialog.CustomColors = customColor.ToArray();

            FillColorDialog.Color = FillColor;

            // Only an OK answer changes the fill; the new color goes to the property, the button
            // background and the preview signal.
            if (FillColorDialog.ShowDialog(butFillColor) == DialogResult.OK)
            {
                FillColor = FillColorDialog.Color;
                butFillColor.BackColor = FillColor;

                _PreviewSignal.Appearance.SetFillColor(FillColor);
                previewDFS.Invalidate();
            }
        }
        #endregion Events

        #region Auxiliary methods

        /// <summary>
        /// OK is enabled only when the name, length and initial-value error texts are all empty;
        /// joining them gives an empty string in exactly that case.
        /// </summary>
        private bool CheckOkButton()
        {
            bool success =
                String.IsNullOrEmpty(erp.GetError(tbName) +
                                     erp.GetError(nudLength) +
                                     erp.GetError(labMnudInitialErp)
                                 );

            butOk.Enabled = success;

            return success;
        }

        /// <summary>
        /// Checks whether text into the numeric-updown control is valid.
        /// </summary>
        /// <param name="nud">Numeric-updown control to check.</param>
        /// <returns>Returns <see cref="true"/> if the given control has valid numeric value.</returns>
        private static bool ValidateOnEmptyNud(NumericUpDown nud)
        {
            // Checks only that some text exists; whether the number is in range is left to the
            // control.
            return (nud.Text.Length > 0);
        }

        #region Attributes

        /// <summary>
        /// Filles attributes using the given signal.
        /// </summary>
        /// <param name="signal"></param>
        public void FillProperties(CySignal signal)
        {
            #region Fills main properties
            // Length is copied rather than LengthInBits, so the value stays in the unit the length
            // box uses.
            m_SignalID = signal.ID;
            SignalName = signal.Name;
            SignalLength = signal.Length;
            SignalType = signal.Type;

            InitialValue = signal.InitialValue;
            Description = signal.Description;

            #endregion
            #region Signal Appearance
            // Only the fill brush color is taken from the appearance.
            FillColor = signal.Appearance.FillBrush.Color;

            #endregion
        }

        /// <summary>
        /// Getting values from properties and sets them to the given signal.
        /// </summary>
        public void GetSignalProperies(CySignal signal)
        {
            // A null signal is ignored.
            if (signal != null)
            {
                #region Get main properties

                signal.Name = SignalName;
                signal.ID = m_SignalID;
                signal.Length = SignalLength;
                signal.Type = SignalType;
                signal.InitialValue = InitialValue;
                signal.Description = Description;
                #endregion
                #region Appearance properties

                signal.Appearance.SetFillColor(FillColor);
                #endregion
            }
        }

        /// <summary>
        /// Changes initial value control depends of length and type.
        /// </summary>
        private void SetInitialValueControl()
        {
            if (SignalType == SignalTypes.Scalar)
            {
                // A scalar gets a single box sized like the length box, with range 0 to 2^length -
                // 1; 8 bits gives 0..255.
                mnudInitialValue.NudsCount = 1;
                mnudInitialValue.SetNudsSize(nudLength.Width, 20);

                mnudInitialValue.SetNudsMinMax(
                    0, (int)(Math.Pow(2, (double)SignalLength) - 1.0)
                    );
            }
            else if (SignalType == SignalTypes.ByteArray)
            {
                // A byte array gets one 40-pixel box per byte, each from 0 to 255.
                mnudInitialValue.NudsCount = SignalLength;
                mnudInitialValue.SetNudsSize(40, 20);

                mnudInitialValue.SetNudsMinMax(0, 255);
            }

            // Reloads the stored values and then reads the boxes back, so InitialValue matches
            // what the rebuilt boxes hold.
            mnudInitialValue.SetNudsValues(InitialValue);
            OnMNudInitialValue_ValueChanged(null, null);
        }

        /// <summary>
        /// Sets max and min valueas to length control used on signal settings editor.
        /// </summary>
        private void SetLengthControlRange()
        {
            // Sets the minimum for the type, and the maximum from GetSignalMaximumLengthInBits,
            // divided by 8 for a byte array because its box counts bytes.
            nudLength.Minimum = CySignalDefaults.GetSignalDefaultMinLength(SignalType);

            int maximumLength = GetSignalMaximumLengthInBits(SignalType);

            if (SignalType == SignalTypes.ByteArray)
            {
                maximumLength = maximumLength / 8;
                labLength.Text = String.Format(LENGTH_LABEL, "bytes");
            }
            else
            {
                labLength.Text = String.Format(LENGTH_LABEL, "bits");
            }

            nudLength.Maximum = maximumLength;

            // The length box is locked when only one length is possible or when the signal is a
            // response-error or J2602 status signal.
            if (nudLength.Minimum == nudLength.Maximum ||
                _PreviewSignal.Attribute == CySignalAttribute.RESPONSE_ERROR ||
                _PreviewSignal.Attribute == CySignalAttribute.J2602_STATUS)
            {
                nudLength.Enabled = false;
            }
            else
            {
                nudLength.Enabled = true;
            }
        }

        /// <summary>
        /// Takes the smaller of the type's default maximum and SignalMaximumLength; with a default
        /// of 64 and the cap of 65535, the result is 64.
        /// </summary>
        private int GetSignalMaximumLengthInBits(SignalTypes signalType)
        {
            int result = CySignalDefaults.GetSignalDefaultMaxLength(signalType);

            if (SignalMaximumLength < result)
            {
                result = SignalMaximumLength;
            }

            return result;
        }

        /// <summary>
        /// Clamps to the control's range first, because NumericUpDown throws
        /// ArgumentOutOfRangeException for a Value outside Minimum..Maximum.
        /// </summary>
        private static void SetNudValue(NumericUpDown nud, decimal value)
        {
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

        /// <summary>
        /// Cut initial value at max length. It is helpfull when we want to change signl type from array to scalar.
        /// </summary>
        /// <param name="source">Long initial value array.</param>
        /// <param name="destLength">Lenght that we want to have.</param>
        /// <returns>Short initial value array.</returns>
        public static int[] ShrinkInitialValue(int[] source, int destLength)
        {
            // A new int array starts at zeros, so any positions past the end of source stay 0: {5}
            // with length 3 gives {5, 0, 0}, and {1, 2, 3} with length 2 gives {1, 2}.
            int[] result = new int[destLength];

            for (int i = 0; i < destLength; i++)
            {
                if (i < source.Length)
                {
                    result [i] = source[i];
                }
                else
                {
                    break;
                }
            }

            return result;
        }
        #endregion
        #endregion
    }
}
