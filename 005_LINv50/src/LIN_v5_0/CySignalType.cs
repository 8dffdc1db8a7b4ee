using System.ComponentModel;

namespace LIN_v5_0
{
    /// <summary>
    /// This enum defines the two types of signals that the LIN tool project supports: scalar and byte
    /// array.
    /// <remarks>If signal type is scalar then name runctions will generated for all signals, 
    /// Get_, Set_, Is_, if type is byte array then only name funcions are generated</remarks>
    /// </summary>
    public enum CySignalType
    {
        /// <summary>
        /// Comment: A signal which can be considered as variables.  setter and getters and signal change 
        /// detection function all have a similar prefix (Set_, Get_, isChanged_).  
        /// </summary>
        [Description("Scalar")]
        SCALAR,
        /// <summary>
        /// Comment: An arrayed signal.  setter and getters and signal change detection function all 
        /// have a similar prefix (Get_, Set_, isChanged_-Name).  To indentify which function is a setter or 
        /// getter use the function's  argument - void* DatabytePtr - which is void* for getters & 
        /// const void * for setters.  
        /// </summary>
        [Description("ByteArray")]
        BYTE_ARRAY
    }
}
