namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>The clock domain a clock runs in (the names the fitter and its clock models use).</summary>
    public enum CyClockDomains
    {
        Undefined,
        Digital,
        Analog,
        AnalogUDB,
        AnalogUDBResClk,
        Auto,
        PERI,
        Global,
        Regional,
        CpuClock,
        UNKNOWN = Undefined, NA = Undefined, None = Undefined,
        DIGITAL = Digital, DIG = Digital,
        ANALOG = Analog, ASC = Analog, AnalogPump = Analog,
        FF = PERI, FixedFunction = PERI,
        GLOBAL = Global, ChipWide = Global,
        FAST = CpuClock,
    }
}
