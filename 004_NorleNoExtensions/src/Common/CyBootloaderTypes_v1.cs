namespace NorleNo.Extensions.Common
{
    /// <summary>
    /// Checksum used on the bootloader communication channel. No caller names a member; the
    /// value is carried through CyBootloaderData_v1 as given.
    /// </summary>
    public enum CyBootloaderChecksumType_v1
    {
    }

    /// <summary>
    /// Kind of bootloader: NotSet when the caller gives none.
    /// </summary>
    public enum CyBootloaderType_v1
    {
        NotSet,
        Standard,
        Multi,
        Launcher
    }
}
