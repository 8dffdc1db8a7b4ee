using System;
using System.Collections.Generic;

namespace CapSense_P4_v3_0.Tuner.CmdController
{
	/// <summary>
    /// This exception is thrown if the specified command type is not recognized
    /// </summary>
    public class UnknownCommandException : Exception
    {
		/// <summary>
		/// Constructs the UnknownCommandException object
		/// </summary>
		/// <param name="cmdType">A command type</param>
        public UnknownCommandException(CyECommandType cmdType)
            : base(String.Format("The command '{0}' is not known by the application.", cmdType))
        {
        }

#pragma warning restore 1591
    }

#pragma warning restore 1591
    
	/// <summary>
    /// This class stores and executes commands
    /// </summary>
    public class CyCommandManager
    {
		/// <summary>
        /// Describes the command handler delegate
        /// </summary>
        /// <param name="args">Arguments - custom data passed to the hanlder</param>
        public delegate void CyCommandHandler(object[] args);

        /// <summary>
        /// Keyed by command type, so the manager holds at most one command per type.
        /// </summary>
        private IDictionary<CyECommandType, CyCommand> m_commandsByName;

		/// <summary>
		/// Constructs the CyCommandManager object
		/// </summary>
		public CyCommandManager()
        {
            m_commandsByName = new Dictionary<CyECommandType, CyCommand>();
        }

        /// <summary>
        /// Returns readonly collection of command names
        /// </summary>
        public ICollection<CyECommandType> CommandNames
        {
            // Keys is a live view of the dictionary, so commands added later show up in a
            // collection already obtained.
            get { return m_commandsByName.Keys; }
        }

#pragma warning restore 1591
		/// <summary>
        /// Returns readonly collection of commands
        /// </summary>
        public ICollection<CyCommand> Commands
        {
            get { return m_commandsByName.Values; }
        }

		/// <summary>
        /// Finds a command by its type
        /// </summary>
        /// <param name="cmdType">A command type</param>
        /// <returns>A command by the specified command type</returns>
        /// <exception cref="UnknownCommandException">Thrown if the cmdType argument value has not been recognized as a valid command type</exception>
		public CyCommand GetCommandByType(CyECommandType cmdType)
        {
            // Checked first so that a missing type raises UnknownCommandException rather than the
            // dictionary's KeyNotFoundException.
            if (m_commandsByName.ContainsKey(cmdType) == false)
            {
                throw new UnknownCommandException(cmdType);
            }

            return m_commandsByName[cmdType];
        }

        /// <summary>
        /// Executes the command by invoking its handler, if the command is enabled
        /// </summary>
        /// <param name="cmd">A command</param>
		public virtual void ExecuteCommand(CyCommand cmd)
        {
            // A disabled command or one with no handler is skipped silently; no exception is
            // thrown and the caller is not told it did not run.
            if (cmd.Enabled == true && cmd.Handler != null)
            {
                // The handler receives null, not an empty array, so handlers must allow args to be
                // null.
                cmd.Handler(null);
            }
        }

        /// <summary>
        /// Executes the command by invoking its handler, if the command is enabled
        /// </summary>
        /// <param name="cmd">A command</param>
        /// <param name="args">Arguments - custom data passed to the command</param>
		public virtual void ExecuteCommand(CyCommand cmd, params string[] args)
        {
            if (cmd.Enabled == true && cmd.Handler != null)
            {
                // When called with no extra strings, args is an empty array rather than null.
                cmd.Handler(args);
            }
        }

        /// <summary>
        /// Adds a command to this command manager
        /// </summary>
        /// <param name="cmd">A command</param>
		public void AddCommand(CyCommand cmd)
        {
            // Assigning by index replaces any command already registered for this type instead of
            // throwing on a duplicate.
            m_commandsByName[cmd.CommandType] = cmd;
        }
    }
}
