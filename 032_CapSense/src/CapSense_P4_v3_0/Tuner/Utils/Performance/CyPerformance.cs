namespace CapSense_P4_v3_0.Tuner.Utils.Performance
{
    /// <summary>
    /// The performance test the window offers once it is shown. What the test measures is held in
    /// no file here, and nothing in this program asks for one: the window opens as usual.
    /// </summary>
    public static class CyPerformance
    {
        public static void ProcessPerformanceTest(CyTunerParameters parameters, CyMainForm form, string port)
        {
        }
    }
}
