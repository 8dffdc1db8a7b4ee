namespace CapSense.RegisterMap {
    
    
    /// <summary>
    /// Register access type.
    /// </summary>
    public enum CyEAccess {
        
        /// <summary>
        ///No access.
        ///</summary>
        NA = 0,
        
        /// <summary>
        ///Read only.
        ///</summary>
        RO = 1,
        
        /// <summary>
        ///Read and write.
        ///</summary>
        RW = 2,
        
        /// <summary>
        ///Not set: the parent's access applies.
        ///</summary>
        Undefined = 0,
    }
    
    /// <summary>
    /// Scan control commands.
    /// </summary>
    public enum CyECsCmd {
        
        /// <summary>
        ///No command.
        ///</summary>
        NONE = 0,
        
        /// <summary>
        ///Suspend.
        ///</summary>
        SUSPEND = 1,
        
        /// <summary>
        ///Resume.
        ///</summary>
        RESUME = 2,
        
        /// <summary>
        ///Restart.
        ///</summary>
        RESTART = 3,
        
        /// <summary>
        ///Run SNR test.
        ///</summary>
        RUN_SNR_TEST = 4,
        
        /// <summary>
        ///Ping.
        ///</summary>
        PING = 5,
        
        /// <summary>
        ///One scan.
        ///</summary>
        ONE_SCAN = 6,
        
        /// <summary>
        ///Send data.
        ///</summary>
        WRITE = 7,
    }
    
    /// <summary>
    /// Scan control command completion states.
    /// </summary>
    public enum CyECsComplete {
        
        /// <summary>
        ///Command is executing.
        ///</summary>
        CMD_EXECUTING = 0,
        
        /// <summary>
        ///Command has completed.
        ///</summary>
        CMD_DONE = 1,
    }
    
    /// <summary>
    /// Location for register.
    /// </summary>
    public enum CyERegLocation {
        
        /// <summary>
        ///Ram.
        ///</summary>
        Ram = 0,
        
        /// <summary>
        ///Flash.
        ///</summary>
        Flash = 1,
    }
    
    /// <summary>
    /// Register or register array size.
    /// </summary>
    public enum CyERegSize {
        
        /// <summary>
        ///Unsigned 8-bit integer.
        ///</summary>
        UInt8 = 1,
        
        /// <summary>
        ///Unsigned 16-bit integer
        ///</summary>
        UInt16 = 2,
        
        /// <summary>
        ///Unsigned 32-bit integer.
        ///</summary>
        UInt32 = 4,
    }
    
    /// <summary>
    /// Register or register array type.
    /// </summary>
    public enum CyERegType {
        
        /// <summary>
        ///Register.
        ///</summary>
        Register = 0,
        
        /// <summary>
        ///Register array.
        ///</summary>
        RegArray = 1,
        
        /// <summary>
        ///Register Group.
        ///</summary>
        RegGroup = 2,
    }
    
    /// <summary>
    /// System constant values.
    /// </summary>
    public static class CyRegConst {
        
        /// <summary>
        /// Default value for register location property.
        /// </summary>
        public const CyERegLocation REG_LOCATION_DEF = CyERegLocation.Ram;
        
        /// <summary>
        /// Default value for register cast format property.
        /// </summary>
        public const string REG_VALUE_FMT_DEF = "({0}u)";
        
        /// <summary>
        /// Alignment size for register and macro definition defaults.
        /// </summary>
        public const int MACRO_ALIGN = 48;
        
        /// <summary>
        /// Alignment size for some long macros(30+ characters).
        /// </summary>
        public const int MACRO_ALIGN_LONG = 60;
    }
}
