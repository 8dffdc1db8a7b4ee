namespace DFB_v1_30
{
    /// <summary>The codes CyDFBOptimizer.Compact returns: 0 when the stores were packed, else -1.</summary>
    public static class CyCompactorErrorCodes
    {
        public const int SUCCESS = 0;
    }
}
