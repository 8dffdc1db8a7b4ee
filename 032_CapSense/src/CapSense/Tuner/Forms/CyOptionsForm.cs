using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CapSense.Tuner.Preferences;
using System.ComponentModel;

namespace CapSense.Tuner.Forms
{
    public partial class CyOptionsForm : Form
    {
        /// <summary>
        /// An event handler that is fired when the "Apply" button is clicked
        /// and the appropriate options dialog box fires off the retrieved data.
        /// </summary>
        public event EventHandler<CyOptionsEventArgs> ApplyButtonClick;
        private CapSense.Tuner.Controls.Options.CyOptionsControl m_currentControl;
        private CyOptionsPreferences m_initialPreferences;
        private CyLayoutPreferences m_layoutPreferences;


        /// <summary>
        /// Initializes a new instance of the CyOptionsForm class
        /// </summary>
        /// <param name="preferences">The initial set of preferences</param>
        /// <param name="layoutPreferences">The layout preferences given to the
        /// options form needed by some controls to save sorting orders across
        /// calls.</param>
        /// <param name="defaultSelectedNode">Node to be selected by default when the form will
        /// be activated</param>
        public CyOptionsForm(CyOptionsPreferences preferences, CyLayoutPreferences layoutPreferences, string defaultSelectedNode)
        {
            InitializeComponent();

            m_layoutPreferences = layoutPreferences;

            m_initialPreferences = preferences;
            Preferences = m_initialPreferences;
            // We do this because we don't have any members in the base preferences that are used in the Options form.
            // Therefore, we set this preference and then we copy this above the old preference members when
            // we save the Options form preferences.
            Preferences.Logging.Widgets = preferences.Logging.Widgets;

            AddTopLevelNode(TunerResources.OptionsNodeSnr, typeof(Controls.Options.CySnrOptionsControl));
            AddTopLevelNode(TunerResources.OptionsNodeGraph, typeof(Controls.Options.CyGraphOptionsControl));
            AddTopLevelNode(TunerResources.OptionsNodeLogging, typeof(Controls.Options.CyLoggingOptionsControl));

            // Hooked before the initial selection below, so that selection goes through the same
            // page-creation path.
            treeView.AfterSelect += treeView_AfterSelect;

            // Only top-level node text is matched, so a name that is empty or matches none falls
            // back to the first node.
            if (!String.IsNullOrEmpty(defaultSelectedNode))
            {
                for (int i = 0; i < treeView.Nodes.Count; i++)
                {
                    if (treeView.Nodes[i].Text == defaultSelectedNode)
                    {
                        treeView.SelectedNode = treeView.Nodes[i];
                        break;
                    }
                }

                if (treeView.SelectedNode == null)
                {
                    treeView.SelectedNode = treeView.Nodes[0];
                }
            }
            else
            {
                treeView.SelectedNode = treeView.Nodes[0];
            }
        }

        /// <summary>
        /// Preferences that were returned by the options dialog box.
        /// </summary>
        public CyOptionsPreferences Preferences { get; private set; }

        /// <summary>
        /// The selected node in the Options treeview has been changed.
        /// </summary>
        /// <param name="sender">The Options treeview</param>
        /// <param name="e">The selected node changed event args</param>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (m_currentControl != null)
            {
                // A top-level node and its General child carry the same type, so moving between
                // them keeps the current page and its edits.
                if (m_currentControl.GetType() == (Type)e.Node.Tag)
                {
                    return;
                }

                // The page's edits are copied back into the shared preferences before the page is
                // disposed, so switching pages keeps them.
                Preferences.SetPreferences(m_currentControl.Preferences);

                splitContainer1.Panel2.Controls.Remove(m_currentControl);
                m_currentControl.Dispose();
            }

            if (e.Node.Tag == null) // happens when we drag the splitter
            {
                return;
            }

            // The node's Tag must be a type derived from CyOptionsControl with a parameterless
            // constructor, or this cast or creation throws.
            m_currentControl = (Controls.Options.CyOptionsControl)Activator.CreateInstance((Type)e.Node.Tag);
            m_currentControl.Preferences = Preferences.GetPreferences(m_currentControl);
            // Any edit on the new page raises PropertyChanged, which enables Apply.
            m_currentControl.Preferences.PropertyChanged += Preferences_PropertyChanged;

            splitContainer1.Panel2.Controls.Add(m_currentControl);
        }

        /// <summary>
        /// The "OK" button has been clicked.
        /// </summary>
        /// <param name="sender">The "OK" button</param>
        /// <param name="e">Additional event arguments</param>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            // OK does not raise ApplyButtonClick.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The "Apply" button has been clicked
        /// </summary>
        /// <param name="sender">The "Apply" button</param>
        /// <param name="e">Additional event arguments</param>
        private void m_btnApply_Click(object sender, EventArgs e)
        {
            // Applied preferences become the baseline that Cancel returns to, and Apply stays
            // disabled until the next edit or restore.
            m_initialPreferences = Preferences;
            OnApplyButtonClickEvent(this, new CyOptionsEventArgs(Preferences));

            m_btnApply.Enabled = false;
        }

        /// <summary>
        /// The "Cancel" button has been clicked
        /// </summary>
        /// <param name="sender">The "Cancel" button</param>
        /// <param name="e">Additional event arguments</param>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // The designer sets this button as CancelButton, so pressing Escape also runs this
            // handler.
            Preferences = m_initialPreferences;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The "Restore All Defaults" button has been clicked.
        /// </summary>
        /// <param name="sender">The "Restore All Defaults" button</param>
        /// <param name="e">Additional event arguments</param>
        private void m_btnRestoreDefaults_Click(object sender, EventArgs e)
        {
            // Only the page on display is reset.
            m_currentControl.RestoreDefaults();

            // Apply is enabled directly, without depending on the page raising PropertyChanged for
            // the reset values.
            m_btnApply.Enabled = true;
        }

        /// <summary>
        /// One or more of the preferences have changed
        /// </summary>
        /// <param name="sender">The preferences object</param>
        /// <param name="e">Additional arguments containing the changes</param>
        private void Preferences_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            m_btnApply.Enabled = true;
        }

        /// <summary>
        /// Add new top-level node with single subnode to options treeview.
        /// </summary>
        private void AddTopLevelNode(string name, Type type)
        {
            TreeNode node = new TreeNode(name);
            TreeNode subNode = new TreeNode(TunerResources.OptionsNodeGeneral);
            node.Tag = type;
            // Both nodes carry the same type so AfterSelect can tell they show the same page.
            subNode.Tag = type;
            treeView.Nodes.Add(node);
            node.Nodes.Add(subNode);
        }

        /// <summary>
        /// Raises the ApplyButtonClick event.
        /// </summary>
        private void OnApplyButtonClickEvent(object sender, CyOptionsEventArgs e)
        {
            // No handler may be attached.
            if (ApplyButtonClick != null)
                ApplyButtonClick(sender, e);
        }
    }

    /// <summary>
    /// Attributes associated with the Options dialog box.
    /// </summary>
    public class CyOptionsEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the CyOptionsEventArgs class.
        /// </summary>
        /// <param name="preferences">The preferences object associated with the Options dialog box.</param>
        public CyOptionsEventArgs(CyOptionsPreferences preferences)
        {
            Preferences = preferences;
        }

        /// <summary>
        /// The preferences object associated with the Options dialog box.
        /// </summary>
        public CyOptionsPreferences Preferences { get; set; }
    }
}
