/*
 * Provides an empty Main entry point that ignores its arguments and performs no work.
 */
#define CODE_ANALYSIS


namespace NorleNo.PrivoNo.PrivoNo3.Fitter.DesignWideResources
{
    class Program
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "args")]        
        static void Main(string[] args)
        {
        }
    }
}
