using System;


namespace BLE_PDL_v2_10 {
	/// <summary>
	/// Represents Advanced Parameters config class.
	/// </summary>
	[Serializable]
    public class CyAdvancedConfiguration
    {
        /// <summary>
        /// Indicates if device will enter DeepSleep mode when BLE Subsystem goes to sleep.
        /// </summary>
        public bool UseDeepSleep { get; set; }

        /// <summary>
        /// Indicates if PA and LNA is enable or disable.
        /// </summary>
        public bool EnablePaLnaOutput { get; set; }

        /// <summary>
        /// Indicates if PA output is enable or disable.
        /// </summary>
        public bool EnablePaTxOutput { get; set; }

        /// <summary>
        /// Indicates if LNA output is enable or disable.
        /// </summary>
        public bool EnableLnaRxOutput { get; set; }
    }
}
