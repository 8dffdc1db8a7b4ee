using System;
using System.Collections.Generic;

namespace CapSense.Tuner.CmdController
{
    /// <summary>
    /// The Command Exception is used when a command is not implemented or is unknown by the 
    /// client user interface.
    /// </summary>
    public class CyUnknownCommandException : Exception
    {
        /// <summary>
        /// Creates a command exception with the given message.
        /// </summary>
        public CyUnknownCommandException(CyECommandType cmdType)
            : base(string.Format("The command '{0}' is not known by the application.", cmdType))
        {
        }
    }

    /// <summary>
    /// Describes and provides functionality for handling commands to be used in 
    /// a client application.
    /// </summary>
    public class CyCommandManager
    {
        #region Public Delegate definition

        /// <summary>
        /// Used to describe an event handler to execute when this command is executed.
        /// </summary>
        public delegate void CyCommandHandler(object[] args);

        #endregion

        // ************ Fields ************ 
        #region Fields

        private IDictionary<CyECommandType, CyCommand> m_commandsByName;

        #endregion

        // ********** Constructor **********
        #region Constructors

        /// <summary>
        /// Creates a new instance of an empty CyCommandManager.
        /// </summary>
        public CyCommandManager()
        {
            // Keyed by command type, so the manager holds at most one command per type.
            m_commandsByName = new Dictionary<CyECommandType, CyCommand>();
        }

        #endregion

        // ***************** Accessors ***************** 
        #region Accessors

        /// <summary>
        /// Gets all of the command names of the currently loaded commands.
        /// </summary>
        public ICollection<CyECommandType> CommandNames
        {
            get
            {
                // This is a live view of the dictionary keys, so commands added later show up in a
                // collection obtained earlier.
                return m_commandsByName.Keys;
            }
        }

        /// <summary>
        /// Gets all of the commands from the command manager.
        /// </summary>
        public ICollection<CyCommand> Commands
        {
            get
            {
                return m_commandsByName.Values;
            }
        }

        /// <summary>
        /// Gets the command object associated with the given command type.
        /// </summary>
        /// <param name="cmdType">The type of the command to retrieve.</param>
        /// <returns>The associated command.</returns>
        /// <exception cref="CapSense.Tuner.CmdController.CyUnknownCommandException">Thrown when the command type is not known.</exception>
        public CyCommand GetCommandByType(CyECommandType cmdType)
        {
            // Checking first lets an unregistered type raise CyUnknownCommandException, which
            // names the type, instead of KeyNotFoundException.
            if (!m_commandsByName.ContainsKey(cmdType))
                throw new CyUnknownCommandException(cmdType);

            return m_commandsByName[cmdType];
        }

        #endregion

        // ******** Execute Command ********
        #region Execute Command

        /// <summary>
        /// Executes the given command without arguments, if it is enabled and has a handler.
        /// </summary>
        /// <param name="cmd">The command to execute</param>
        public virtual void ExecuteCommand(CyCommand cmd)
        {
            // A disabled command, or one without a handler, is silently ignored; the caller gets
            // no error. A null cmd throws here.
            if (cmd.Enabled && cmd.Handler != null)
            {
                // Handlers called through this overload get null rather than an empty array, so
                // they must check args before using it.
                cmd.Handler.Invoke(null);
            }
        }

        /// <summary>
        /// Executes the given command with the given arguments, if it is enabled and has a handler.
        /// </summary>
        /// <param name="cmd">The command to execute</param>
        /// <param name="args">The arguments passed to the command handler</param>
        public virtual void ExecuteCommand(CyCommand cmd, params string[] args)
        {
            // When no arguments are passed, params gives the handler an empty string array, not
            // null.
            if (cmd.Enabled && cmd.Handler != null)
            {
                cmd.Handler.Invoke(args);
            }
        }

        #endregion

        // ********* Command Registering ***********
        #region Command registering

        /// <summary>
        /// Adds the given command using the commands CommandType 
        /// </summary>
        public void AddCommand(CyCommand cmd)
        {
            // The indexer overwrites: adding a second command of the same type replaces the first
            // without an error.
            m_commandsByName[cmd.CommandType] = cmd;
        }

        #endregion
    }
}
