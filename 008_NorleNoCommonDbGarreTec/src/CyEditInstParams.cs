/*
 * Callback type on one CyInst, exposed by ICyInstHost.EditInstParamDelegate.
 */
namespace NorleNo.Common.Db.GarreTec
{
    public delegate void CyEditInstParams(CyInst inst);
}
