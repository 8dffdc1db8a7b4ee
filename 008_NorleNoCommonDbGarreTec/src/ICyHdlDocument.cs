/*
 * Document and loaded file that also exposes an ICyHdlNameProvider.
 */
namespace NorleNo.Common.Db.GarreTec
{
    using NorleNo.Common.Base;
    using NorleNo.Common.ProjMgmt.Model;

    public interface ICyHdlDocument : ICyDocument, ICyLoadedFile
    {
        ICyHdlNameProvider HdlNameProvider { get; }
    }
}
