/*
 * Runs an options dialog. A tree on the left picks which options control appears in the right
 * panel. The form keeps a working copy of the preferences and a snapshot of the last committed
 * state. Switching tree nodes saves the current control's preferences into the working copy before
 * the next control is created and loaded from it. Any PropertyChanged on the shown control's
 * preferences enables Apply, which snapshots the working copy and raises ApplyButtonClick; Cancel
 * puts that snapshot back before closing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CapSense_P4_v3_0.Tuner.Controls.Options;
using CapSense_P4_v3_0.Tuner.Preferences;
using CapSense_P4_v3_0.Tuner.Preferences.Options;

namespace CapSense_P4_v3_0.Tuner.Forms
{
    // The Class that implements Options form.
    public class CyOptionsForm : Form
    {
        // Fields
        private CyOptionsControl m_currentControl = null;
        /// <summary>
        /// The last committed state: first the constructor's argument, then each copy made by
        /// Apply.
        /// </summary>
        private CyOptionsPreferences m_initialPreferences = null;
        private CyLayoutPreferences m_layoutPreferences = null;

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private GroupBox groupBox1;
        private Button m_btnRestoreDefaults;
        private Button m_btnCancel;
        private Button m_btnApply;
        private Button m_btnOK;
        private SplitContainer splitContainer1;
        private TreeView treeView;

        // Events
        public event EventHandler<CyOptionsEventArgs> ApplyButtonClick;

        // Constructors
        public CyOptionsForm(CyOptionsPreferences preferences, CyLayoutPreferences layoutPreferences)
        {
            InitializeComponent();

            m_layoutPreferences = layoutPreferences;
            this.m_initialPreferences = preferences;
            // The deep copy keeps edits made in the dialog off the caller's object.
            this.Preferences = (CyOptionsPreferences)CyTunerHelper.DeepCopy(this.m_initialPreferences);

            // Add child nodes
            AddTopLevelNode(TunerResources.OptionsNodeSnr, typeof(CySnrOptionsControl));
            // Each call adds a top-level node with one General child, and both are tagged with the
            // control type to create.
            AddTopLevelNode(TunerResources.OptionsNodeGraph, typeof(CyGraphOptionsControl));
            
            this.treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);

            // AfterSelect is attached first, so this selection creates and shows the first options
            // control, which Restore Defaults relies on.
            this.treeView.SelectedNode = this.treeView.Nodes[0];
        }

        // Properties
        public CyOptionsPreferences Preferences { get; private set; }

        // Methods

        #region |   Private Event Methods    |

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode selectedNode = e.Node;

            // Remove old
            if (m_currentControl != null)
            {
                // Moving between a top-level node and its General child keeps the shown control,
                // because both nodes carry the same type.
                if (m_currentControl.GetType() == (Type)selectedNode.Tag)
                    return;

                // Save changes
                this.Preferences.SetPreferences(m_currentControl.Preferences);

                // Remove the control
                this.splitContainer1.Panel2.Controls.Remove(m_currentControl);
                m_currentControl.Dispose();
            }

            // Add new configuration control
            if (selectedNode.Tag == null)
                return;

            // Activator needs a public parameterless constructor on the tagged type, such as the
            // one CySnrOptionsControl has.
            m_currentControl = (CyOptionsControl)Activator.CreateInstance((Type)selectedNode.Tag);
            m_currentControl.Preferences = this.Preferences.GetPreferences(m_currentControl);
            // The handler is subscribed after loading, so the load itself does not enable Apply.
            m_currentControl.Preferences.PropertyChanged +=
                new System.ComponentModel.PropertyChangedEventHandler(Preferences_PropertyChanged);
            this.splitContainer1.Panel2.Controls.Add(m_currentControl);
        }

        #endregion
        #region |   Private Control Event Methods    |

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;

            this.Close();
        }

        private void m_btnApply_Click(object sender, EventArgs e)
        {
            // Because the snapshot is a deep copy, later edits to Preferences change neither what
            // was applied nor what Cancel restores.
            this.m_initialPreferences = (CyOptionsPreferences)CyTunerHelper.DeepCopy(this.Preferences);
            this.OnApplyButtonClickEvent(this, new CyOptionsEventArgs(this.m_initialPreferences));
          
            this.m_btnApply.Enabled = false;
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // A caller reading Preferences after Cancel sees the last applied state, not the
            // discarded edits.
            this.Preferences = this.m_initialPreferences;

            this.DialogResult = DialogResult.Cancel;

            this.Close();
        }

        private void m_btnRestoreDefaults_Click(object sender, EventArgs e)
        {
            // Only the control now shown is reset.
            m_currentControl.RestoreDefaults();
            m_currentControl.Preferences.PropertyChanged +=
                new System.ComponentModel.PropertyChangedEventHandler(Preferences_PropertyChanged);

            this.m_btnApply.Enabled = true;
        }

        private void Preferences_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.m_btnApply.Enabled = true;
        }

        #endregion  
        #region |   Private Methods     |

        private void AddTopLevelNode(string name, Type type)
        {
            // Tag holds the Type that treeView_AfterSelect creates; a node without a Tag shows no
            // control.
            TreeNode topLevel = new TreeNode(name);
            TreeNode subLevel = new TreeNode(TunerResources.OptionsNodeGeneral);
            topLevel.Tag = type;
            subLevel.Tag = type;
            this.treeView.Nodes.Add(topLevel);
            topLevel.Nodes.Add(subLevel);
        }

        private void OnApplyButtonClickEvent(object sender, CyOptionsEventArgs e)
        {
            // The local copy keeps the null check and the call on the same delegate, even if a
            // handler is removed between them.
            EventHandler<CyOptionsEventArgs> handler = ApplyButtonClick;
            if (handler != null)
                handler(sender, e);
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_btnRestoreDefaults = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnApply = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView = new System.Windows.Forms.TreeView();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.m_btnRestoreDefaults);
            this.panel1.Controls.Add(this.m_btnCancel);
            this.panel1.Controls.Add(this.m_btnApply);
            this.panel1.Controls.Add(this.m_btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 396);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(626, 41);
            this.panel1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(5, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(617, 2);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            // 
            // m_btnRestoreDefaults
            // 
            this.m_btnRestoreDefaults.Location = new System.Drawing.Point(8, 8);
            this.m_btnRestoreDefaults.Name = "m_btnRestoreDefaults";
            this.m_btnRestoreDefaults.Size = new System.Drawing.Size(144, 26);
            this.m_btnRestoreDefaults.TabIndex = 3;
            this.m_btnRestoreDefaults.Text = "Restore All Defaults";
            this.m_btnRestoreDefaults.UseVisualStyleBackColor = true;
            this.m_btnRestoreDefaults.Click += new System.EventHandler(this.m_btnRestoreDefaults_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(521, 8);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(97, 26);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnApply
            // 
            this.m_btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnApply.Enabled = false;
            this.m_btnApply.Location = new System.Drawing.Point(418, 8);
            this.m_btnApply.Name = "m_btnApply";
            this.m_btnApply.Size = new System.Drawing.Size(97, 26);
            this.m_btnApply.TabIndex = 1;
            this.m_btnApply.Text = "Apply";
            this.m_btnApply.UseVisualStyleBackColor = true;
            this.m_btnApply.Click += new System.EventHandler(this.m_btnApply_Click);
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.Location = new System.Drawing.Point(315, 8);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(97, 26);
            this.m_btnOK.TabIndex = 0;
            this.m_btnOK.Text = "&OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Size = new System.Drawing.Size(626, 396);
            this.splitContainer1.SplitterDistance = 208;
            this.splitContainer1.TabIndex = 1;
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(204, 392);
            this.treeView.TabIndex = 0;
            // 
            // CyOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(626, 437);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(485, 200);
            this.Name = "CyOptionsForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }

    // The Class that implements Options EventArgs.
    public class CyOptionsEventArgs:EventArgs
    {
        /// <summary>
        /// Carries the snapshot that Apply just made, which stays apart from further edits in the
        /// form.
        /// </summary>
        public CyOptionsEventArgs(CyOptionsPreferences preferences)
        {
            this.Preferences = preferences;
        }

        public CyOptionsPreferences Preferences { get; set; }
    }
}
