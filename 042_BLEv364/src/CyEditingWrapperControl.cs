using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using NorleNo.Toolkit.TableView_v1;

namespace BLE_v3_64
{
    /// <summary>
    /// Parameter editiing wrapper control. This is the base class for editing control renderer used
    /// by the editing framework to render the GUI. This class is a wrapper to the actual parameter GUI
    /// editing control. All parameter editing controls must inherit from this class and call the base member
    /// functions if overridden. The minimum functionality is that this class does is to hold the parameters reference.
    /// Its also sets up auto scrolling and fills the parent, this gaurantees that all controls will fit in the
    /// window area passed into the wrapper class by the editing framework.
    /// </summary>
    public class CyEditingWrapperControl : UserControl, ICyParamEditingControl
    {
        /// <summary>
        /// Shared parameter object owned by the editing framework; the protected parameterless
        /// constructor leaves this null, so GetErrors must only run on instances built with
        /// parameters.
        /// </summary>
        protected CyParameters m_parameters;
        protected ErrorProvider m_errorProvider;

        /// <summary>
        /// This field must be specified in the derived classes since it's used to display all errors for the current tab.
        /// </summary>
        public virtual String TabName
        {
            get
            {
                return String.Empty;
            }
        }

        protected CyEditingWrapperControl()
        {
        }

        /// <summary>
        /// default constructor, sets up auto scroll and parameters
        /// </summary>
        /// <param name="parameters">parameter object passed in by the editing framework</param>
        public CyEditingWrapperControl(CyParameters parameters)
        {
            m_parameters = parameters;

            // Each tab owns its own provider and disposes it in Dispose; errors set on controls
            // are read back from it by CheckControlForErrors.
            m_errorProvider = new ErrorProvider();
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            // AutoScroll together with Fill docking lets the whole tab fit whatever area the
            // framework gives the wrapper.
            AutoScroll = true;
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Returns display control
        /// </summary>
        public Control DisplayControl
        {
            get { return this; }
        }

        /// <summary>
        /// Checks that top-level design validation problems, any other checks must override
        /// this error and call this base implementation as well.
        /// </summary>
        /// <returns>Error enum returns an error string, if empty no error</returns>
        public virtual IEnumerable<CyCustErr> GetErrors()
        {
            List<CyCustErr> errs = new List<CyCustErr>();

            // With no instance query there are no committed parameters to inspect, so an empty
            // list is returned instead of failing.
            if (m_parameters.InstQuery != null)
            {
                foreach (string paramName in m_parameters.InstQuery.GetParamNames())
                {
                    CyCompDevParam param = m_parameters.InstQuery.GetCommittedParam(paramName);
                    // Only parameters belonging to this tab are reported, so each tab lists just
                    // its own validation messages.
                    if (param.TabName.Equals(this.TabName))
                    {
                        if (param.ErrorCount > 0)
                        {
                            // For Design Rule Check add all validation messages to errs list
                            foreach (string error in param.Errors)
                            {
                                errs.Add(new CyCustErr(error));
                            }
                        }
                    }
                }
            }

            return errs;
        }

        /// <summary>
        /// Recursively checks all controls and sub-controls for a CyCommonErrProvider
        /// </summary>
        /// <param name="controls">control collection to check</param>
        /// <returns>returns an error in error state</returns>
        protected List<CyCustErr> CheckControlForErrors(Control.ControlCollection controls)
        {
            string err = string.Empty;
            List<CyCustErr> errors = new List<CyCustErr>();

            // recurse through controls, checks all child controls. The loop runs over a copy: on
            // Mono the error provider adds a window beside each control it is asked about, which
            // would otherwise keep the collection growing under the loop.
            Control[] snapshot = new Control[controls.Count];
            controls.CopyTo(snapshot, 0);
            foreach (Control c in snapshot)
            {
                // Children are checked before recursing, so a parent's error comes ahead of its
                // descendants' errors in the list.
                err = m_errorProvider.GetError(c);
                if (!string.IsNullOrEmpty(err))
                {
                    errors.Add(new CyCustErr(err));
                }

                // Table views keep errors on their cells rather than on the error provider, so
                // they need a separate scan; a table's child controls are still recursed below.
                if (c is CyTableView<CyTableViewCellSelector>)
                {
                    errors.AddRange(CheckTableViewForErrors((CyTableView<CyTableViewCellSelector>)c));
                }

                if (c.Controls.Count > 0)
                {
                    errors.AddRange(CheckControlForErrors(c.Controls));
                }
            }

            return errors;
        }

        private static List<CyCustErr> CheckTableViewForErrors(CyTableView<CyTableViewCellSelector> table)
        {
            string err = string.Empty;
            List<CyCustErr> errors = new List<CyCustErr>();

            List<CyTableViewCell> cells = new List<CyTableViewCell>(table.GetAllCells());
            for (int i = 0; i < cells.Count; i++)
            {
                err = cells[i].ErrorText;
                // Cells whose error type is anything other than Error are skipped even when they
                // carry text, so only hard errors reach the list.
                if (!string.IsNullOrEmpty(err) && cells[i].ErrorType == CyTableViewCell.CyErrType.Error)
                {
                    errors.Add(new CyCustErr(err));
                }
            }

            return errors;
        }

        /// <summary>
        /// Clean-up.
        /// </summary>
        /// <param name="disposing">True when Dispose() was called.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_errorProvider != null)
                    m_errorProvider.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Clipboard based parameter editing wrapper control, wrapper class for ALL parameter editing GUIs.
    /// This class is a necessary for any Component Instance that replicates itself(like schematic macros),
    /// otherwise all sets interact with each other. This class contains an additional member thats  traps
    /// windows clipboard events.
    /// </summary>
    public class CyEditingWrapperCbControl : CyEditingWrapperControl
    {
        /// <summary>
        /// Next window in the clipboard viewer chain, as returned by SetClipboardViewer; every
        /// clipboard message must be passed on to it so the chain keeps working.
        /// </summary>
        private IntPtr m_nextClipboardViewer;

        [DllImport("User32.dll", SetLastError = true)]
        protected static extern IntPtr SetClipboardViewer(IntPtr hWndNewViewer);


        [DllImport("User32.dll", SetLastError = true)]
        public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hwnd, uint wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Virtual function to allow override of clipboard events in derived wrapper classes
        /// </summary>
        /// <param name="e">arguments</param>
        protected virtual void OnClipboardContentsChanged(EventArgs e)
        {
            //empty
        }

        protected CyEditingWrapperCbControl() :
            base()
        {

        }

        /// <summary>
        /// Default constructor that sets up the clipboard event traps
        /// </summary>
        /// <param name="parameters">parameter object from the editing framework</param>
        public CyEditingWrapperCbControl(CyParameters parameters) :
            base(parameters)
        {
            // Add a window message handler for windows messages.
            m_nextClipboardViewer = SetClipboardViewer(this.Handle);
        }

        /// <summary>
        /// Window procedure
        /// Intercepts clipboard events, like copy and paste and notifies derived classes
        /// </summary>
        /// <param name="m">message</param>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                /* WM_DRAWCLIPBOARD */
                case 0x308:
                    OnClipboardContentsChanged(EventArgs.Empty);
                    SendMessage(m_nextClipboardViewer, (uint)m.Msg, m.WParam, m.LParam);
                    break;

                /* WM_CHANGECBCHAIN */
                case 0x30d:
                    // When the window being removed is our direct successor, the new successor in
                    // LParam takes its place and nothing is forwarded; otherwise the notice goes
                    // on down the chain.
                    if (m.WParam == m_nextClipboardViewer) //if the first chain in link chain
                    {
                        m_nextClipboardViewer = m.LParam;  //change the top of the chain
                    }
                    else
                    {
                        SendMessage(m_nextClipboardViewer, (uint)m.Msg, m.WParam, m.LParam);
                    }
                    break;

                default:
                    // All other messages go to the normal Windows Forms handling.
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
