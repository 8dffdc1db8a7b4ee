/*
 * Runs a modal editor for one signal's name, type, length, initial value, description and fill
 * color, keeping a cloned preview signal, drawn in a sample frame, in step with each edit. The
 * constructor copies the signal's values into the dialog's properties, builds the preview frame
 * and wires events. Load then pushes those properties into the controls, whose change handlers
 * write back into both the properties and the preview signal. Error marks on the name, length and
 * initial-value controls decide whether OK is enabled. Closing through OK runs duplicate-name
 * checks within the signal's frame and across all known signals, may open a resolution dialog, and
 * finally makes the preview the editing signal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using LIN_v5_0.Properties;

namespace LIN_v5_0 {
    public partial class CySignalsPropertiesDialog:Form {
        /// <summary>
        /// Format for the length label; the placeholder receives "bits" or "bytes" depending on the
        /// selected type.
        /// </summary>
        private const string LENGTH_LABEL = "Length ({0}):";         //Length(%s)

        /// <summary>
        /// ID copied from the signal by FillProperties; it is shown in the ID box only when zero or
        /// greater, otherwise the designer's placeholder text stays.
        /// </summary>
        private int m_SignalID;
        /// <summary>
        /// Set by the OK click and read in FormClosing, so the duplicate checks run only for OK
        /// closes; reset to false whenever a check cancels the close.
        /// </summary>
        private bool _exitOk;

        /// <summary>
        /// Signal the dialog was opened for, or a new default scalar; once an OK close passes all
        /// checks this field is replaced by the preview signal.
        /// </summary>
        private CySignal _EditingSignal;
        /// <summary>
        /// Clone of the editing signal that every control edit writes into and that the preview
        /// frame draws.
        /// </summary>
        private CySignal _PreviewSignal;
        /// <summary>
        /// Signals searched for name duplicates on close; null when the dialog is built through a
        /// constructor that does not take the list.
        /// </summary>
        private List<CySignal> _allExistingSignals;

        public string SignalName { get; set; }

        /// <summary>
        /// Length as shown in the length box: bits for scalars, bytes for byte arrays, as the
        /// bit-to-byte conversion on close shows.
        /// </summary>
        public int SignalLength { get; set; }

        /// <summary>
        /// Upper bound in bits applied on top of the type's default maximum; the constructor sets
        /// it to 65535.
        /// </summary>
        public int SignalMaximumLength { get; set; }

        public SignalTypes SignalType { get; set; }

        /// <summary>
        /// One entry for a scalar, one per byte for a byte array, kept in step with the
        /// initial-value boxes.
        /// </summary>
        public int[] InitialValue { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Type names offered in the type list; the constructor fills it with every name of the
        /// enum, and fewer than two entries disables the list.
        /// </summary>
        public List<string> AllowedTypes { get; set; }

        public GarbeRiaFrame DataFrame { get; private set; }

        public Color FillColor { get; set; }

        /// <summary>
        /// Passes straight through to the preview control, so it has no separate backing value.
        /// </summary>
        public int SignalOpacity {
            get { return previewDFS.SignalsOpacity; }
            set { previewDFS.SignalsOpacity = value; }
        }

        /// <summary>
        /// When set, FillControls disables the type list.
        /// </summary>
        private bool m_lin13Compatibility = false;
        /// <summary>
        /// Chooses which of the two duplicate-check paths FormClosing takes for signals with an
        /// index below 5.
        /// </summary>
        private bool m_J2602Compliance = false;

        /// <summary>
        /// Builds a dialog for a new default signal with no list of existing signals.
        /// </summary>
        public CySignalsPropertiesDialog(bool lin13Compatibility,bool J2602Compliance) 
			: this(null, null, lin13Compatibility,J2602Compliance) {
        }

        /// <summary>
        /// New default signal, checked on close against the given signals.
        /// </summary>
        public CySignalsPropertiesDialog(List<CySignal> allExistingSignals, bool lin13Compatibility, bool J2602Compliance)
            : this(null, allExistingSignals, lin13Compatibility, J2602Compliance) {
        }

        /// <summary>
        /// Edits an existing signal without a list of other signals to check against.
        /// </summary>
        public CySignalsPropertiesDialog(CySignal signal, bool lin13Compatibility, bool J2602Compliance) 
			: this(signal, null, lin13Compatibility, J2602Compliance) {
        }

        /// <summary>
        /// Main constructor; the values are captured from the editing signal before the preview
        /// frame is built, and event handlers are attached last so nothing done here reaches them.
        /// </summary>
        public CySignalsPropertiesDialog(CySignal signal, List<CySignal> allExistingSignals, bool lin13Compatibility, bool J2602Compliance) {
            InitializeComponent();
            m_lin13Compatibility = lin13Compatibility;
            m_J2602Compliance = J2602Compliance;
            AcceptButton = butOk;
            CancelButton = butCancel;
            // Validation may run while focus still moves between controls; the cancel button opts
            // out of it so the dialog can be cancelled with invalid input.
            AutoValidate = AutoValidate.EnableAllowFocusChange;
            butCancel.CausesValidation = false;
            // Overrides the designer setting so entering an initial-value box selects its text.
            mnudInitialValue.SelectNudTextOnFocus = true;

            _exitOk = false;
            _allExistingSignals = allExistingSignals;

            AllowedTypes = new List<string>();
            AllowedTypes.AddRange(Enum.GetNames(typeof(SignalTypes)));
            // 65535, the largest ushort, so by default only the type's own maximum limits the
            // length.
            SignalMaximumLength = Convert.ToInt32(ushort.MaxValue);

            // A null signal means a new one: named "Signal", scalar, with the scalar default
            // length and a single zero initial value.
            if (signal != null) {
                _EditingSignal = signal;
            } else {
                _EditingSignal = new CySignal("Signal", CySignalDefaults.GetSignalDefaultLength(SignalTypes.Scalar));
                _EditingSignal.Type = SignalTypes.Scalar;
                _EditingSignal.InitialValue = new int[1];
            }

            // Edits go to this clone, leaving the caller's signal untouched unless the dialog
            // closes through OK; it is drawn unselected.
            _PreviewSignal = (CySignal)_EditingSignal.Clone();
            _PreviewSignal.IsSelected = false;
            // Copies the signal into the dialog properties only; the controls receive them on
            // Load.
            FillProperties(_EditingSignal);
            FillColorDialog.AllowFullOpen = true;
            FillColorDialog.AnyColor = true;

            NameFontDialog.ShowColor = true;
            NameFontDialog.ShowEffects = true;

            //Preview
            GarbeRiaFrame df = _EditingSignal.Owner as GarbeRiaFrame;
            // A signal without an owning frame is previewed alone in a nameless frame of length 8
            // with ID 0 and hidden names, at index 0; otherwise the owner's name, length and ID
            // are reproduced and clones of its other signals are placed around the preview.
            GarbeRiaFrame frame;
            if (df == null) {
                frame = new GarbeRiaFrame(string.Empty, 8, 0,previewDFS) { ShowName = false, ShowBytesNames = false };
                _PreviewSignal.Index = 0;
            } else {
                frame = new GarbeRiaFrame(df.Name, df.Length, df.ID,previewDFS);
                for (int i = 0; i < df.SignalList.Count; i++) {
                    CySignal signal1 = df.SignalList[i];
                    // The editing signal itself is skipped because the preview clone takes its
                    // place.
                    if (signal1 != _EditingSignal) {
                        frame.AddSignal(false, (CySignal)signal1.Clone());
                    }
                }
            }
            frame.AddSignal(false, _PreviewSignal);
            previewDFS.IsFocused = false;
            previewDFS.DrawFocusBorder = false;
            // These override the designer values: the offset becomes 10,20 instead of 20,20, and
            // dropping is turned off.
            previewDFS.Offset = new Point(10, 20);
            previewDFS.SignalsOpacity = 80;
            previewDFS.AddDataFrame(frame);
            previewDFS.ScrollToSignal(_PreviewSignal);
            previewDFS.AllowDrop = false;
            // Centres the preview signal horizontally: its left edge minus half the view width
            // plus half its own width. For example, left edge 600, view width 757 and signal width
            // 80 give 600 - 378 + 40 = 262.
            previewDFS.AutoScrollPosition = new Point(_PreviewSignal.Rectangle.Location.X - previewDFS.Width / 2 + _PreviewSignal.Rectangle.Width / 2, 0);
            previewDFS.AllowUserEdit = false;
            // Handlers go on last, after all controls and the preview are set up.
            InitializeEvents();
        }

        /// <summary>
        /// Hooks every control event; the text handlers keep the error marks current, and the value
        /// handlers copy into both the dialog properties and the preview signal.
        /// </summary>
        private void InitializeEvents() {
            Load += OnForm_Load;
            FormClosing += OnForm_FormClosing;

            butOk.Click += OnButOk_Click;
            tbName.GotFocus += OnTbName_GotFocus;
            tbName.TextChanged += OnTbName_TextChanged;
            nudLength.GotFocus += OnNudLength_GotFocus;
            nudLength.TextChanged += OnNudLength_TextChanged;
            cbType.SelectedIndexChanged += OnCbType_SelectedIndexChanged;
            mnudInitialValue.ValueChanged += OnMNudInitialValue_ValueChanged;
            mnudInitialValue.TextChanged += OnMNudInitialValue_TextChanged;

            rtbDescription.TextChanged += OnRtbDescription_TextChanged;
            rtbDescription.GotFocus += OnRtbDescription_GotFocus;
            rtbDescription.LostFocus += OnRtbDescription_LostFocus;

            butFillColor.Click += OnButFillColor_Click;
        }

		#region Events
		/// <summary>
		/// Selects all text on entry so typing replaces the name.
		/// </summary>
		public void OnTbName_GotFocus(object sender, EventArgs e) {
			(sender as TextBox).SelectAll();
        }

        /// <summary>
        /// Selects the whole number so typing replaces it.
        /// </summary>
        private void OnNudLength_GotFocus(object sender, EventArgs e) {
            (sender as NumericUpDown).Select(0, nudLength.Text.Length);
        }

        /// <summary>
        /// Pushes the dialog properties into the controls and enables or disables them by the
        /// signal's attribute and lock state. Setting the name and type text can raise their change
        /// handlers, which copy the values back into the preview signal and rebuild the
        /// initial-value boxes.
        /// </summary>
        private void FillControls() {
            // Shows the attribute enum name with underscores turned into spaces, e.g.
            // RESPONSE_ERROR becomes "RESPONSE ERROR".
            labAttribute.Text = _PreviewSignal.Attribute.ToString().Replace('_',' ');
            _PreviewSignal.ID = m_SignalID;
            if (m_SignalID >= 0)
                tbID.Text = m_SignalID.ToString();
            tbName.Text = SignalName;
            // The value is clamped to the box's current range; SetLengthControlRange then sets the
            // range for the current type.
            SetNudValue(nudLength, SignalLength);
            SetLengthControlRange();
            // Items must be in the list before cbType.Text is set below, because the
            // drop-down-list style only accepts text that matches an item.
            cbType.Items.AddRange(AllowedTypes.ToArray() );

            // A locked signal keeps its initial value.
            mnudInitialValue.Enabled = !_PreviewSignal.Locked;

            // Response-error and J2602 status signals keep their type and length; for other
            // signals the name depends on the lock state, and the type list is off when fewer than
            // two types are allowed or m_lin13Compatibility is set.
            if (_PreviewSignal.Attribute == CySignalAttribute.RESPONSE_ERROR || _PreviewSignal.Attribute == CySignalAttribute.J2602_STATUS) {
                cbType.Enabled = false;
                nudLength.Enabled = false;
            } else {
                // In this branch the attribute is neither RESPONSE_ERROR nor J2602_STATUS, so the
                // lock state alone decides.
                tbName.Enabled = _PreviewSignal.Attribute == CySignalAttribute.J2602_STATUS || !_PreviewSignal.Locked;                
                if (AllowedTypes.Count < 2 || m_lin13Compatibility) {
                    cbType.Enabled = false;
                }
            }

            // Selecting the type raises OnCbType_SelectedIndexChanged, which resets the length
            // range and rebuilds the initial-value boxes before the values are set on the next
            // line.
            cbType.Text = SignalType.ToString();
            mnudInitialValue.SetNudsValues(InitialValue);
            rtbDescription.Text = Description;
            butFillColor.BackColor = FillColor;
        }

        /// <summary>
        /// Controls are filled on Load rather than in the constructor, after the handlers are
        /// attached, so their change handlers bring the preview signal in line.
        /// </summary>
        private void OnForm_Load(object sender, EventArgs e) {
            FillControls();
        }

        /// <summary>
        /// Only marks the intent; the OK button's DialogResult closes the form and FormClosing does
        /// the checks.
        /// </summary>
        private void OnButOk_Click(object sender, EventArgs e) {
            _exitOk = true;
        }

        /// <summary>
        /// When the dialog closes through OK, rejects or resolves name clashes before accepting the
        /// edit; any rejection shows a message, cancels the close and puts focus back on the
        /// selected name.
        /// </summary>
        private void OnForm_FormClosing(object sender, FormClosingEventArgs e) {
            // The first path handles ordinary signals: not J2602 status, and with index 5 or more
            // when m_J2602Compliance is set. The second handles J2602 status signals and, under
            // m_J2602Compliance, signals with an index below 5.
            if (_exitOk) {
                //signal name property changed - check duplicates
                if (_EditingSignal.Attribute != CySignalAttribute.J2602_STATUS && (!m_J2602Compliance || _EditingSignal.Index >= 5)) {
                    List<CySignal> dupSignals;
                    string errMsg=string.Empty;

                    //  check dup within THE frame. Editing signal's frame
                    GarbeRiaFrame editingFrame = _EditingSignal.Owner as GarbeRiaFrame;
                    // A name already used by another signal of the same frame is refused.
                    if (editingFrame != null) {                  //  Else case, it cannot be. All signal have valid owner 
                        CySignalSearch.FindDuplicateNames(SignalName, editingFrame.SignalList, out dupSignals);
                        dupSignals.Remove(_EditingSignal);
                        if (dupSignals != null && dupSignals.Count > 0) {
                            errMsg = Resources.ErrDupSignals_OneFrame;
                            errMsg = errMsg.Replace("[DATA_FRAME_NAME]", editingFrame.Name);
                            errMsg = errMsg.Replace("[SIGNAL_NAME]", SignalName);
                        }
                    }
                        
                    //  check dup within ALL frame in LDF
                    if(string.IsNullOrEmpty(errMsg)){
                        // Across all signals a shared name is refused when the editing signal or
                        // any namesake is a response-error signal, or when the editing signal's
                        // frame is not Publish.
                        CySignalSearch.FindDuplicateNames(SignalName, _allExistingSignals, out dupSignals);
                        dupSignals.Remove(_EditingSignal);
                        if (dupSignals.Count > 0) {
                            List<CySignal> reSignals = CySignalSearch.FindSignals(dupSignals, CySignalAttribute.RESPONSE_ERROR);
                            if ((_EditingSignal != null && _EditingSignal.Attribute == CySignalAttribute.RESPONSE_ERROR) || (reSignals != null && reSignals.Count > 0)) {
                                errMsg = Resources.ErrDupSignals_REDups;
                            } else if (editingFrame != null && editingFrame.Direction != DataFrameDirection.Publish) {
                                //  check if the editing signal is Publish
                                errMsg = Resources.ErrDupSignals_EditingFrameIsNotPublish;
                                errMsg = errMsg.Replace("[DATA_FRAME_NAME]", editingFrame.Name);
                                errMsg = errMsg.Replace("[SIGNAL_NAME]", SignalName);
                                errMsg = errMsg.Replace("[DATA_FRAME_DIRECTION]", editingFrame.Direction.ToString());
                            } else {
                                // Otherwise the first namesake found in a non-Publish frame is
                                // refused, its frame name and direction filling the message
                                // placeholders.
                                for (int i = 0; i < dupSignals.Count; i++) {
                                    GarbeRiaFrame dupSignalFrame = dupSignals[i].Owner as GarbeRiaFrame;
                                    if (dupSignalFrame != null && dupSignalFrame.Direction != DataFrameDirection.Publish) {
                                        errMsg = Resources.ErrDupSignals_NonPublishFrame;
                                        errMsg = errMsg.Replace("[DATA_FRAME_NAME]", dupSignalFrame.Name);
                                        errMsg = errMsg.Replace("[SIGNAL_NAME]", SignalName);
                                        errMsg = errMsg.Replace("[DATA_FRAME_DIRECTION]", dupSignalFrame.Direction.ToString());
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Any message from the checks above ends the close here.
                    if (!string.IsNullOrEmpty(errMsg)) {
                        MessageBox.Show(errMsg,Resources.CaptUnacceptableSignalName,MessageBoxButtons.OK,MessageBoxIcon.Error);
                        _exitOk = false;
                        e.Cancel = true;
                        tbName.Focus();
                        tbName.SelectAll();
                        return;
                    }

                    //show duplicate signals resolusion dialog
                    CySignalSearch.FindDuplicateNames(SignalName, _allExistingSignals, out dupSignals);
                    // Namesakes that passed the checks may share the name but must agree with the
                    // edit; this search repeats the one above to collect them.
                    dupSignals.Remove(_EditingSignal);
                    if (dupSignals != null && dupSignals.Count > 0) {
                        //danger - change duble signals
                        bool good = false;
                        bool canBeResolved = true;
                        SignalTypes dupType = SignalTypes.Scalar;
                        int dupLength = 0;
                        int[] dupInitVal = new int[1];

                        // Each namesake differing in type, bit length or initial value is
                        // recorded, so the values kept are those of the last differing one
                        // examined. The loop stops at the first that cannot take the edited type
                        // and length.
                        for (int i = 0; i < dupSignals.Count; i++) {
                            CySignal dup = dupSignals[i];
                            if (_PreviewSignal.Type != dup.Type || _PreviewSignal.LengthInBits != dup.LengthInBits || !CyLDFNCFChecker.AreEqualInitValues(_PreviewSignal.InitialValue, dup.InitialValue)) {
                                good = true;
                                dupType = dup.Type;
                                dupLength = dup.LengthInBits;
                                dupInitVal = dup.InitialValue;
                                canBeResolved = dup.CanChangeTypeAndLength(_PreviewSignal.Type, _PreviewSignal.LengthInBits);
                                if (!canBeResolved) {
                                    break;
                                }
                            }
                        }
                        // When values differ the user chooses in the resolving dialog; otherwise
                        // the simple dialog only asks to confirm sharing the name.
                        if (good) {
                            //resolve
                            bool canChangeCurrSignalType = _EditingSignal.CanChangeTypeAndLength(dupType, dupLength);
                            // The current signal may adopt the namesake's values only if it can
                            // change to that type and length; any answer other than Yes cancels
                            // the close.
                            using (CyDuplicateSignalsDialog_Resolving form = new CyDuplicateSignalsDialog_Resolving(_PreviewSignal, dupSignals, canBeResolved, canChangeCurrSignalType)) {
                                DialogResult res = form.ShowDialog();
                                if (res != DialogResult.Yes) {
                                    _exitOk = false;
                                    e.Cancel = true;
                                    tbName.Focus();
                                    tbName.SelectAll();
                                    return;
                                }
                                // Taking the namesake's values converts its bit length to the box
                                // unit. A 24-bit byte-array namesake gives a length of 3 and its
                                // first 3 initial values; a 24-bit scalar keeps 24 and one initial
                                // value. The controls are then refilled.
                                if (canChangeCurrSignalType && form.rbGet.Checked) {
                                    //get new values
                                    SignalType = dupType;
	                                SignalLength = dupType == SignalTypes.Scalar ? dupLength : dupLength/8;
	                                InitialValue = dupType == SignalTypes.ByteArray ? ShrinkInitialValue(dupInitVal, dupLength / 8) : ShrinkInitialValue(dupInitVal, 1);
	                                FillControls();
	                            } else if (canBeResolved && form.rbApply.Checked) {
	                                //apply for every dup signal
	                                for (int i = 0; i < dupSignals.Count; i++) {
	                                    // Applying instead overwrites every namesake with the
	                                    // edited type, bit length and initial value, sized the
	                                    // same way.
	                                    dupSignals[i].Type = SignalType;
	                                    dupSignals[i].LengthInBits = _PreviewSignal.LengthInBits;
	                                    dupSignals[i].InitialValue = SignalType == SignalTypes.ByteArray ? ShrinkInitialValue(InitialValue, _PreviewSignal.LengthInBits/8) : ShrinkInitialValue(InitialValue, 1);
	                                }
	                            }
							}
                        } else {
                            //ignore
                            using (CyDuplicateSignalsDialog_Simple form = new CyDuplicateSignalsDialog_Simple(_PreviewSignal, dupSignals)) {
                                // Values already agree, so only confirmation is needed.
                                DialogResult res = form.ShowDialog();
                                if (res != DialogResult.Yes) {
                                    _exitOk = false;
                                    e.Cancel = true;
                                    tbName.Focus();
                                    tbName.SelectAll();
                                    return;
                                }
                            }
                        }
                    }
                    //copy values to editing signal
                } else {

                    // Same same-frame and all-signal checks as the first path, but without the
                    // response-error rule.
                    List<CySignal> dupSignals;
                    string errMsg = string.Empty;

                    //  check dup within THE frame. Editing signal's frame
                    GarbeRiaFrame editingFrame = _EditingSignal.Owner as GarbeRiaFrame;
                    if (editingFrame != null) {                  //  Else case, it cannot be. All signal have valid owner 
                        CySignalSearch.FindDuplicateNames(SignalName, editingFrame.SignalList, out dupSignals);
                        dupSignals.Remove(_EditingSignal);
                        if (dupSignals != null && dupSignals.Count > 0) {
                            errMsg = Resources.ErrDupSignals_OneFrame;
                            errMsg = errMsg.Replace("[DATA_FRAME_NAME]", editingFrame.Name);
                            errMsg = errMsg.Replace("[SIGNAL_NAME]", SignalName);
                        }
                    }

                    //  check dup within ALL frame in LDF
                    if (string.IsNullOrEmpty(errMsg)) {
                        CySignalSearch.FindDuplicateNames(SignalName, _allExistingSignals, out dupSignals);
                        dupSignals.Remove(_EditingSignal);
                        if (dupSignals.Count > 0) {
                                if (editingFrame != null && editingFrame.Direction != DataFrameDirection.Publish) {
                                    //  check if the editing signal is Publish
                                    errMsg = Resources.ErrDupSignals_EditingFrameIsNotPublish;
                                    errMsg = errMsg.Replace("[DATA_FRAME_NAME]", editingFrame.Name);
                                    errMsg = errMsg.Replace("[SIGNAL_NAME]", SignalName);
                                    errMsg = errMsg.Replace("[DATA_FRAME_DIRECTION]", editingFrame.Direction.ToString());
                                } else {
                                    for (int i = 0; i < dupSignals.Count; i++) {
                                        GarbeRiaFrame dupSignalFrame = dupSignals[i].Owner as GarbeRiaFrame;
                                        if (dupSignalFrame != null && dupSignalFrame.Direction != DataFrameDirection.Publish) {
                                            errMsg = Resources.ErrDupSignals_NonPublishFrame;
                                            errMsg = errMsg.Replace("[DATA_FRAME_NAME]", dupSignalFrame.Name);
                                            errMsg = errMsg.Replace("[SIGNAL_NAME]", SignalName);
                                            errMsg = errMsg.Replace("[DATA_FRAME_DIRECTION]", dupSignalFrame.Direction.ToString());
                                            break;
                                        }
                                    }
                                }
                        }
                    }

                    if (!string.IsNullOrEmpty(errMsg)) {
                        MessageBox.Show(errMsg, Resources.CaptUnacceptableSignalName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        _exitOk = false;
                        e.Cancel = true;
                        tbName.Focus();
                        tbName.SelectAll();
                        return;
                    }
                    CySignalSearch.FindDuplicateNames(SignalName, _allExistingSignals, out dupSignals);
                    dupSignals.Remove(_EditingSignal);
                    if (dupSignals != null && dupSignals.Count > 0) {
                        //danger - change dub signals
                        bool good = false;
                        bool canBeResolved = true;
                        SignalTypes dupType = SignalTypes.Scalar;
                        int dupLength = 0;
                        int[] dupInitVal = new int[1];

                        for (int i = 0; i < dupSignals.Count; i++) {
                            CySignal dup = dupSignals[i];
                            if ((_PreviewSignal.Type != dup.Type || _PreviewSignal.LengthInBits != dup.LengthInBits || !CyLDFNCFChecker.AreEqualInitValues(_PreviewSignal.InitialValue, dup.InitialValue))
                                && dup.Attribute != CySignalAttribute.J2602_STATUS) {
                                // Under m_J2602Compliance with an editing index below 5, a
                                // differing namesake at the same index silently takes the edited
                                // bit length and nothing is flagged; namesakes that are J2602
                                // status are ignored.
                                if (m_J2602Compliance && _EditingSignal.Index < 5) {
                                    if (_EditingSignal.Index == dup.Index) {
                                        dup.LengthInBits = _PreviewSignal.LengthInBits;
                                    }
                                } else {
                                    // In any other case a differing namesake makes the close fail
                                    // below.
                                    good = true;
                                    dupType = dup.Type;
                                    dupLength = dup.LengthInBits;
                                    dupInitVal = dup.InitialValue;
                                    canBeResolved = dup.CanChangeTypeAndLength(_PreviewSignal.Type, _PreviewSignal.LengthInBits);
                                    if (!canBeResolved) {
                                        break;
                                    }
                                }
                            }
                        }
                        // A differing namesake refuses the close with a fixed message; no
                        // resolving choice is offered on this path.
                        if (good) {
                            bool canChangeCurrSignalType = false;
                            using (new CyDuplicateSignalsDialog_Resolving(_PreviewSignal, dupSignals, canBeResolved, canChangeCurrSignalType)) {
                                errMsg = "Duplicate of J2602 Status signals is not allowed.";
                                MessageBox.Show(errMsg, Resources.CaptUnacceptableSignalName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                _exitOk = false;
                                e.Cancel = true;
                                tbName.Focus();
                                tbName.SelectAll();
                            }
                            return;
                        }
                    
                    }
                    
                    // A preview index above 4 on this path means a J2602 status signal: its new
                    // name and initial value are copied to every J2602 status signal among all
                    // signals.
                    if (_PreviewSignal.Index > 4) {
                        List<CySignal> J2602StatusSignals = CySignalSearch.FindSignals(_allExistingSignals, CySignalAttribute.J2602_STATUS);
                        if (_EditingSignal != null && _EditingSignal.Attribute == CySignalAttribute.J2602_STATUS && J2602StatusSignals!=null&& J2602StatusSignals.Count>0) {
                            for (int i = 0; i < J2602StatusSignals.Count;i++ ) {
                                J2602StatusSignals[i].InitialValue = _PreviewSignal.InitialValue;
                                J2602StatusSignals[i].Name = _PreviewSignal.Name;
                            }                            
                        }
                    }else{ 
                        // For indexes below 5, signals still carrying the editing signal's
                        // unchanged name at the same index take the new name, bit length and
                        // initial value.
                        List<CySignal> J26022Signals;
                        CySignalSearch.FindDuplicateNames(_EditingSignal.Name, _allExistingSignals, out J26022Signals);
                        if (_EditingSignal != null && J26022Signals != null && J26022Signals.Count > 0) {
                            for (int i = 0; i < J26022Signals.Count; i++)
                            {
                                if (J26022Signals[i].Index == _PreviewSignal.Index)
                                {
                                    J26022Signals[i].Name = _PreviewSignal.Name;
                                    J26022Signals[i].LengthInBits = _PreviewSignal.LengthInBits;
                                    J26022Signals[i].InitialValue = _PreviewSignal.InitialValue;
                                }
                            }
                        }
                    }
                }
                // Whichever path ran, the accepted preview takes the editing signal's index, which
                // the preview had set to 0 when there was no owning frame, and its selection
                // state, then becomes the editing signal.
                _PreviewSignal.Index = _EditingSignal.Index;
                _PreviewSignal.IsSelected = _EditingSignal.IsSelected;
                _EditingSignal = _PreviewSignal;
            }
        }

        /// <summary>
        /// Only a name that CySignalNameValidator accepts reaches SignalName and the preview; an
        /// invalid one leaves both at the last valid name and marks the box.
        /// </summary>
        private void OnTbName_TextChanged(object sender, EventArgs e) {
            string msg;
            if (CySignalNameValidator.ValidateName(tbName.Text, out msg)) {
                erp.SetError(tbName, string.Empty);
                CheckOkButton();
                SignalName = _PreviewSignal.Name = tbName.Text;
                previewDFS.Invalidate();
            } else {
                erp.SetError(tbName, msg);
                CheckOkButton();
            }
        }

        /// <summary>
        /// An empty box is marked and leaves the length unchanged; otherwise the length goes to the
        /// property and the preview, and the initial-value boxes are rebuilt for it.
        /// </summary>
        private void OnNudLength_TextChanged(object sender, EventArgs e) {
            if (ValidateOnEmptyNud(nudLength)) {
                erp.SetError(nudLength, string.Empty);
                CheckOkButton();
                SignalLength = _PreviewSignal.Length = (int)nudLength.Value;
                SetInitialValueControl();
                previewDFS.Invalidate();
            } else {
                erp.SetError(nudLength, Resources.ErrEmptyValue);
                CheckOkButton();
            }
        }

        /// <summary>
        /// Switching type converts the shown length: scalar to byte array starts at 8 bytes, byte
        /// array to scalar multiplies by 8 (2 bytes become 16 bits), and other changes keep the
        /// number. The new range is set first and SetNudValue clamps into it.
        /// </summary>
        private void OnCbType_SelectedIndexChanged(object sender, EventArgs e) {
            SignalTypes oldType = SignalType;
            int oldReadableLength = SignalLength;
            int oldBitLength = SignalLength;

            SignalType = _PreviewSignal.Type = (SignalTypes) Enum.Parse(typeof (SignalTypes), cbType.Text, true);
            SetLengthControlRange();
            if (oldType == SignalTypes.Scalar && SignalType == SignalTypes.ByteArray) {
                oldReadableLength = 8;
            } else if (oldType == SignalTypes.ByteArray && SignalType == SignalTypes.Scalar) {
                oldReadableLength = oldBitLength*8;
            }
            SetNudValue(nudLength, oldReadableLength);
            SetInitialValueControl();
            previewDFS.Invalidate();
        }

        /// <summary>
        /// Any empty initial-value box puts one error on labMnudInitialErp, a small blank label
        /// placed at the boxes' position that only carries this mark.
        /// </summary>
        private void OnMNudInitialValue_TextChanged(object sender, EventArgs e) {
            bool validated = true;
            for (int i = 0; i < mnudInitialValue.NudsList.Count; i++) {
                if (!ValidateOnEmptyNud(mnudInitialValue.NudsList[i])) {
                    validated = false;
                    break;
                }
            }
            if (validated) {
                erp.SetError(labMnudInitialErp, string.Empty);
                CheckOkButton();
            } else {
                erp.SetError(labMnudInitialErp, Resources.ErrEmptyValue);
                CheckOkButton();
            }
        }

        /// <summary>
        /// Also called with null arguments from SetInitialValueControl, to pull the rebuilt boxes'
        /// values back into the property.
        /// </summary>
        private void OnMNudInitialValue_ValueChanged(object sender, EventArgs e) {
            InitialValue = mnudInitialValue.GetNudsValues();
            if (_PreviewSignal != null)
                _PreviewSignal.InitialValue = InitialValue;
        }

        /// <summary>
        /// With no accept button, Enter inserts a line break in the description instead of closing
        /// the dialog; leaving the box restores OK.
        /// </summary>
        private void OnRtbDescription_GotFocus(object sender, EventArgs e) {
            AcceptButton = null;
        }

        private void OnRtbDescription_LostFocus(object sender, EventArgs e) {
            AcceptButton = butOk;
        }

        private void OnRtbDescription_TextChanged(object sender, EventArgs e) {
            Description = _PreviewSignal.Description = rtbDescription.Text;
        }

        /// <summary>
        /// Offers the default signal color, plus the current color when it differs, as custom
        /// colors in Win32 format; only an OK answer updates the property, the button and the
        /// preview.
        /// </summary>
        private void OnButFillColor_Click(object sender, EventArgs e) {
            FillColorDialog.AllowFullOpen = true;
            List<int> customColors = new List<int>();
            customColors.Add(ColorTranslator.ToWin32(CySignalDefaults.SignalColor));
            if (!CyDrawing.IsColorEqual(FillColor, CySignalDefaults.SignalColor))
                customColors.Add(ColorTranslator.ToWin32(FillColor));
            FillColorDialog.CustomColors = customColors.ToArray();
            FillColorDialog.Color = FillColor;
            if (FillColorDialog.ShowDialog(butFillColor) == DialogResult.OK) {
                FillColor = FillColorDialog.Color;
                butFillColor.BackColor = FillColor;
                _PreviewSignal.Appearance.SetFillColor(FillColor);
                previewDFS.Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// OK is enabled only while all three error texts are empty; their concatenation is empty
        /// exactly when each one is.
        /// </summary>
        private bool CheckOkButton() {
            bool ok = string.IsNullOrEmpty(erp.GetError(tbName) + erp.GetError(nudLength) + erp.GetError(labMnudInitialErp));
            butOk.Enabled = ok;
            return ok;
        }

        /// <summary>
        /// Checks Text rather than Value, since clearing the text does not change Value by itself.
        /// </summary>
        private static bool ValidateOnEmptyNud(NumericUpDown nud) {
            return nud.Text.Length > 0;
        }

        /// <summary>
        /// Copies a signal into the dialog properties without touching the controls; the
        /// constructor calls it before Load.
        /// </summary>
        public void FillProperties(CySignal signal) {
            m_SignalID = signal.ID;
            SignalName = signal.Name;
            SignalLength = signal.Length;
            SignalType = signal.Type;
            InitialValue = signal.InitialValue;
            Description = signal.Description;
            FillColor = signal.Appearance.FillBrush.Color;
        }

        /// <summary>
        /// Writes the dialog properties into a caller's signal; a null signal is ignored.
        /// </summary>
        public void GetSignalProperies(CySignal signal) {
            if (signal != null) {
                signal.Name = SignalName;
                signal.ID = m_SignalID;
                signal.Length = SignalLength;
                signal.Type = SignalType;
                signal.InitialValue = InitialValue;
                signal.Description = Description;
                signal.Appearance.SetFillColor(FillColor);
            }
        }

        /// <summary>
        /// Rebuilds the initial-value boxes for the current type. A scalar gets one box as wide as
        /// the length box, ranging 0 to 2^length - 1 (length 8 gives 255); a byte array gets one 0
        /// to 255 box per byte; other types keep the current box count. The values are then
        /// reloaded and read back into InitialValue.
        /// </summary>
        private void SetInitialValueControl() {
            if (SignalType == SignalTypes.Scalar) {
                mnudInitialValue.NudsCount = 1;
                mnudInitialValue.SetNudsSize(nudLength.Width, 20);
                mnudInitialValue.SetNudsMinMax(0, (int)(Math.Pow(2.0, (double)SignalLength) - 1.0));
            } else if (SignalType == SignalTypes.ByteArray) {
                mnudInitialValue.NudsCount = SignalLength;
                mnudInitialValue.SetNudsSize(40, 20);
                mnudInitialValue.SetNudsMinMax(0, 255);
            }
            mnudInitialValue.SetNudsValues(InitialValue);
            OnMNudInitialValue_ValueChanged(null, null);
        }

        /// <summary>
        /// Sets the length box's range from the type's defaults, capped by SignalMaximumLength.
        /// Byte arrays count in bytes, so the bit maximum is divided by 8 (64 bits allow 8 bytes).
        /// The box is disabled for J2602 status signals, and when minimum equals maximum unless the
        /// signal is a response-error one.
        /// </summary>
        private void SetLengthControlRange() {
            nudLength.Minimum = CySignalDefaults.GetSignalDefaultMinLength(SignalType);
            int maxLength = GetSignalMaximumLengthInBits(SignalType);
            if (SignalType == SignalTypes.ByteArray) {
                maxLength /= 8;
                labLength.Text = string.Format(LENGTH_LABEL, "bytes"); //byte length
            } else {
                labLength.Text = string.Format(LENGTH_LABEL, "bits");
            }
            nudLength.Maximum = maxLength;
            if ((nudLength.Minimum == nudLength.Maximum && _PreviewSignal.Attribute != CySignalAttribute.RESPONSE_ERROR) || _PreviewSignal.Attribute == CySignalAttribute.J2602_STATUS) {
                nudLength.Enabled = false;
            } else {
                nudLength.Enabled = true;
            }
        }

        /// <summary>
        /// Returns the smaller of the type's default maximum and SignalMaximumLength, both in bits.
        /// </summary>
        private int GetSignalMaximumLengthInBits(SignalTypes signalType) {
            int maxLength = CySignalDefaults.GetSignalDefaultMaxLength(signalType);
            return SignalMaximumLength >= maxLength ? maxLength : SignalMaximumLength;
        }

        /// <summary>
        /// Clamps before assigning because NumericUpDown throws when Value is set outside its
        /// range; e.g. 100 with a maximum of 64 stores 64.
        /// </summary>
        private static void SetNudValue(NumericUpDown nud, int value) {
            if (value < nud.Minimum)
                nud.Value = nud.Minimum;
            else if (value > nud.Maximum)
                nud.Value = nud.Maximum;
            else
                nud.Value = value;
        }

        /// <summary>
        /// Returns a new array of destLength entries holding the leading source values, zero-padded
        /// when the source is shorter: {1,2,3} gives {1,2} for 2 and {1,2,3,0,0} for 5. The source
        /// is not modified, and must be non-null when destLength is above 0.
        /// </summary>
        public static int[] ShrinkInitialValue(int[] source, int destLength)
        {
            int[] dest = new int[destLength];
            for (int i = 0; i < destLength; i++ )
            {
                if (i < source.Length)
                {
                    dest[i] = source[i];
                } else {
                    // Past the end of the source the remaining entries keep their zero, so the
                    // copy can stop.
                    break;
                }
            }
            return dest;
        }
    }
}
