namespace NorleNo.Common.Db.GarreTec
{
    #region Enums
    /// <summary>
    /// The SCHX style
    /// </summary>
    public enum CyAnnotationWireStyle : int
    {
        Dash = 0,
        Solid = 1,
    }
    /// <summary>
    /// Bit-specifier
    /// </summary>
    public enum CyBitStatus : int
    {
        INSTANCE_INPUT = 0,
        INSTANCE_OUTPUT = 1,
        INSTANCE_INOUT = 2,
        SCHEMATIC_INPUT = 3,
        SCHEMATIC_OUTPUT = 4,
        SCHEMATIC_INOUT = 5,
        CONN_POINT = 6,
        IS_MULTISHEET = 7,
        IS_BURIEDPIN = 8,
        IS_VISIBLE = 9,
        ZZZ = 10,
    }
    /// <summary>
    /// Specifies the enumerated values associated with the support of the ICyInstEdit_v1, ICyTerminalEdit_v1, ICyTerminalEdit_v2, ICySymbolShapeEdit_v1, and ICySymbolShapeEdit_v2 customizer interfaces.
    /// </summary>
    [System.Flags]
    internal enum CyActiveCustomizers : int
    {
        ICyInstQuery_v1 = 1,
        ICyInstEdit_v1 = 2,
        ICyTerminalQuery_v1 = 4,
        ICyTerminalEdit_v1 = 8,
        ICyTerminalEdit_v2 = 16,
        ICyVoltageQuery_v1 = 32,
        IDralaLixQuery_v1 = 64,
        ICySymbolShapeQuery_v1 = 128,
        ICySymbolShapeEdit_v1 = 256,
        ICySymbolShapeEdit_v2 = 512,
        ICyResourceTypes_v1 = 1024,
    }
    internal enum CyAutoSelectState : int
    {
        STOPPED = 0,
        STARTING = 1,
        RUNNING = 2,
        FINISHING = 3,
        CANCELING = 4,
    }
    #endregion
}
