using System;

namespace CapSense_P4_v3_0.Tuner.CmdController
{
    /// <summary>
    /// This class defines a user command that is a part of CyCommandManager
    /// </summary>
    public class CyCommand
    {
		#region Private members

        /// <summary>
        /// A flag that signifies that the command is enabled
        /// </summary>
		private bool m_enabled;

        /// <summary>
        /// A flag that signifies that the command is visible
        /// </summary>
        private bool m_visible;
		
		#endregion Private members
        
		#region Events

		public event System.EventHandler<System.EventArgs> EnabledChanged;
        public event System.EventHandler<System.EventArgs> VisibleChanged;
        #endregion Events

		#region Constructors
		
#pragma warning restore 1591

		/// <summary>
		/// Constructs the CyCommand object
		/// </summary>
		/// <param name="parent">A CyCommand parent object</param>
		/// <param name="cmdType">A command type</param>
		/// <param name="handler">A command handler</param>
		public CyCommand(CyCommandManager parent, CyECommandType cmdType, CyCommandManager.CyCommandHandler handler)
        {
            // The flags default to false, so these assignments raise EnabledChanged and
            // VisibleChanged, but no handler can be attached yet during construction, so nothing
            // is notified.
            this.Enabled = true;
            this.Visible = true;
            // Parent is stored only; this constructor never adds the command to that manager, so
            // AddCommand must still be called.
            this.Parent = parent;
            this.Handler = handler;
            this.CommandType = cmdType;
        }

#pragma warning restore 1591
		#endregion Constructors

		#region Public properties
		/// <summary>
        /// Gets the command's parent command manager
        /// </summary>
        public CyCommandManager Parent
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the command's command handler
        /// </summary>
        public CyCommandManager.CyCommandHandler Handler
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the command's type
        /// </summary>
        public CyECommandType CommandType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the command's Enabled property value
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_enabled;
            }
            set
            {
                // Assigning the current value raises no event, so listeners hear only real
                // changes.
                if (m_enabled != value)
                {
                    m_enabled = value;
                    // The field is updated before the event fires, so handlers that read Enabled
                    // see the new value.
                    this.OnEnableChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the command's Visible property value
        /// </summary>
        public bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                if (m_visible != value)
                {
                    m_visible = value;
                    // The field is updated before the event fires, so handlers that read Visible
                    // see the new value.
                    this.OnVisibleChanged(this, EventArgs.Empty);
                }
            }
        }

#pragma warning restore 1591
		#endregion Public properties

		#region Class event triggers

        protected void OnEnableChanged(object sender, EventArgs args)
        {
            // Copying the delegate to a local first means a handler removed after the null check
            // is still not called on a null reference.
            EventHandler<System.EventArgs> enableChanged = this.EnabledChanged;
            if (enableChanged != null)
            {
                // The sender passed by the setter is this command, so one handler can serve
                // several commands and tell them apart by CommandType.
                enableChanged(sender, args);
            }
        }

        protected void OnVisibleChanged(object sender, EventArgs args)
        {
            // Copied to a local for the same null-check reason as in OnEnableChanged.
            EventHandler<System.EventArgs> visibleChanged = this.VisibleChanged;
            if (visibleChanged != null)
            {
                visibleChanged(sender, args);
            }
        }

#pragma warning restore 1591
		#endregion Class event triggers
    }
}
