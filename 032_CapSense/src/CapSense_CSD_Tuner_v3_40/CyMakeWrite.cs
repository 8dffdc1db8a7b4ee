using CapSense_CSD_v3_40;

namespace CapSense_CSD_Tuner_v3_40
{
    //Options for write option for make file
    public enum CyMakeWrite
    {
        /// <summary>
        /// Choices for what is written to the make file.
        /// </summary>
        None,
        One_Sensor,
        Write_All_Sensors,
        Suspend
    }
}
