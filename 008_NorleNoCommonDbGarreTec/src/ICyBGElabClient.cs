/*
 * Interface with a Run method taking CyElabInfo and a read-only UnhookOnWkspClose flag.
 */
namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyBGElabClient
    {
        void Run(CyElabInfo eInfo);

        bool UnhookOnWkspClose { get; }
    }
}
