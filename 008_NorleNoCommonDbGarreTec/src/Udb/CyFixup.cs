namespace NorleNo.Common.Db.GarreTec.Udb
{
    /// <summary>
    /// Tells fixup whether items arrive fresh or from a paste, where names may clash with existing
    /// ones.
    /// </summary>
    internal enum CyFixup
    {
        LoadingFresh, // From file or create new
        Paste,        // User cut or copied these items
        Load = LoadingFresh,
    }
}
