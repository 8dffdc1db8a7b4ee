/*
 * Defines two option enums with fixed numeric values: how inactive sensors are connected and how
 * the capacitor is precharged. Each member's Description attribute holds the text shown for that
 * choice.
 */
namespace CapSense_CSD_P4_v2_40
{
    #region Connect Inactive sensors

        #region  CyConnectInactiveSensorsOptions
    public enum CyConnectInactiveSensorsOptions
    {
        [System.ComponentModel.Description("Ground (default)")]
        Ground = 0,
        [System.ComponentModel.Description("Hi-Z analog")]
        HiZ_Analog = 1,
        [System.ComponentModel.Description("Shield")]
        Shield = 2
    }
        #endregion
    #endregion
    
    #region CapPR
    public enum CyCapacitorPrechargeOptions
    {        
        [System.ComponentModel.Description("Precharge by IO buffer")]        
        CapPrIOBuf = 0,
        [System.ComponentModel.Description("Precharge by Vref buffer")]
        CapPrVref = 1
    }
    #endregion 
   
}
