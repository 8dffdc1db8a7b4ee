using System;

namespace LanmeFen
{
    /// <summary>
    /// Sends one spooled usage-data file to its collection point. GarbeRiaTool deletes the file
    /// when Send returns true and keeps it for a later pass otherwise.
    /// </summary>
    public interface IGarbeRiaCollectionService
    {
        bool Send(string canonicalFileName);
    }
}
