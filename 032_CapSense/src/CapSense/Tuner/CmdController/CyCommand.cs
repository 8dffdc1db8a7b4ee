using System;

namespace CapSense.Tuner.CmdController
{
    /// <summary>
    /// Describes a command used in the main application
    /// </summary>
    public class CyCommand
    {
        // ********* Events for internal registering ***********
        #region Events

        private bool m_enabled;
        private bool m_visible;

        /// <summary>
        /// Invoked when the enabled state has changed
        /// </summary>
        public event EventHandler<EventArgs> EnabledChanged;

        /// <summary>
        /// Invoked when the visible state has changed
        /// </summary>
        public event EventHandler<EventArgs> VisibleChanged;

        #endregion

        // ********** Constructors ********** 
        #region Constructor

        /// <summary>
        /// Initializes a Command using the Parent manager, the Command type and its handler
        /// </summary>
        public CyCommand(CyCommandManager parent, CyECommandType cmdType, CyCommandManager.CyCommandHandler handler)
        {
            // Both flags start true and these setters run before any handler can subscribe, so no
            // EnabledChanged or VisibleChanged event is raised during construction.
            Enabled = true;
            Visible = true;

            // Parent, Handler and CommandType are set only here; the private setters keep them
            // fixed for the life of the command.
            Parent = parent;
            // A null handler is accepted; CyCommandManager.ExecuteCommand then does nothing for
            // this command.
            Handler = handler;
            CommandType = cmdType;
        }

        #endregion

        // ************ Properties ************ 
        #region Properties

        /// <summary>
        /// Gets the parent CyCommandManager for a CyCommand handler
        /// </summary>
        public CyCommandManager Parent
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the handler for the command
        /// </summary>
        public CyCommandManager.CyCommandHandler Handler
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the command type
        /// </summary>
        public CyECommandType CommandType
        {
            get;
            private set;
        }

        #endregion

        // ***** Command specific properties *****
        #region Command Properties

        /// <summary>
        /// Gets or sets the enabled state of the command.  Using this settings will cause the EnabledChanged event to be invoked.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_enabled;
            }
            set
            {
                // Assigning the current value again raises no event, so subscribers only see real
                // changes.
                if (m_enabled != value)
                {
                    // The field is updated before the event is raised, so a subscriber reading
                    // Enabled sees the new value.
                    m_enabled = value;
                    OnEnableChanged(this, EventArgs.Empty);
                }
            }
        }

        #region Visible
        /// <summary>
        /// Gets or sets the Visible state of the command.  Using this settings will cause the VisibleChanged event to be invoked.
        /// </summary>
        public bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                // Same rule as Enabled: the event fires only when the value actually changes, and
                // after the field is stored.
                if (m_visible != value)
                {
                    m_visible = value;
                    OnVisibleChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #endregion

        #region Dispatch Handling

        /// <summary>
        /// Invokes the EnabledChanged event
        /// </summary>
        protected void OnEnableChanged(object sender, EventArgs args)
        {
            // Copying the delegate to a local first means a subscriber removed on another thread
            // between the null check and the call cannot cause a null reference.
            EventHandler<EventArgs> handler = EnabledChanged;
            if (handler != null)
                handler(sender, args);
        }

        /// <summary>
        /// Invokes the VisibleChanged event
        /// </summary>
        protected void OnVisibleChanged(object sender, EventArgs args)
        {
            // Local copy for the same reason as in OnEnableChanged.
            EventHandler<EventArgs> handler = VisibleChanged;
            if (handler != null)
                handler(sender, args);
        }
        #endregion
    }
}
