// Stand-in for the enums of the programmer COM server's interop assembly: only the names that
// parts 024 and 034 use. Names that callers use for one thing share one value.
namespace PP_COM_Wrapper
{
    public enum COM_Status { ST_OK = 0 }

    /// <summary>Protocol values are the bits of capability byte 4 (I2C 0x04, SPI 0x10, SWV/RX8 0x20).</summary>
    public enum enumInterfaces
    {
        JTAG = 0x01, INTERFACE_JTAG = 0x01,
        I2C = 0x04, I2C_INTERFACE = 0x04, I2C_MODE = 0x04, CI_INTERFACE_I2C = 0x04, INTERFACE_IC = 0x04, ifI2C = 0x04,
        SWD = 0x08, SWD_INTERFACE = 0x08, SINGLE_WIRE_DEBUG_MODE = 0x08, CI_INTERFACE_SWD = 0x08, INTERFACE_SWD = 0x08, ifSWD = 0x08,
        SPI = 0x10, SPI_INTERFACE = 0x10, SPI_MODE = 0x10, CI_INTERFACE_SPI = 0x10,
        SWV = 0x20,
    }

    public enum enumI2Cspeed { CLK_400K = 1, CLK_100K = 2, CLK_50K = 4, CLK_1000K = 8, CLK_5K = 16 }

    public enum enumFrequencies { FREQ_750KHz = 0xC0 }

    public enum enumSWVMode { SWV_UART = 1, SWV_MANCHESTER = 2 }

    public enum enumSpiMode { MODE0 = 0, MODE1 = 1, MODE2 = 2, MODE3 = 3 }

    public enum enumSpiBitOrder { MSB_FIRST = 0, LSB_FIRST = 1 }
}
