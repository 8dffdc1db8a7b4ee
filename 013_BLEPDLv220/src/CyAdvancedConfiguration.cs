/*
 * Plain serializable holder for four advanced flags: deep sleep use and three PA/LNA output
 * enables.
 */
using System;

namespace BLE_PDL_v2_20
{
    [Serializable]
    /// <summary>
    /// Advanced settings model
    /// </summary>
    public class CyAdvancedConfiguration
    {
        public bool UseDeepSleep { get; set; }
        public bool EnablePaLnaOutput { get; set; }
        public bool EnablePaTxOutput { get; set; }
        public bool EnableLnaRxOutput { get; set; }
    }
}
