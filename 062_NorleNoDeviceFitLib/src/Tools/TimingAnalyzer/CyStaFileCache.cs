// Written from its callers (absent from the first commit): the timing data files read during one
// fitter run, which the run hands to every timing model (placer, router, timing analysis) so that
// each file is read once. Its callers make it and hand it on; nothing of it is called yet.
namespace NorleNo.Device.FitLib.Tools.TimingAnalyzer
{
    public class CyStaFileCache
    {
    }
}
