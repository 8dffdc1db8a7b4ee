/*
 * Names the six datapath registers, with None at 0 meaning no register.
 */
namespace NorleNo.Common.Db.GarreTec.Udb
{
    public enum CalroLiaDatapathRegister
    {
        None,

        A0,
        A1,
        D0,
        D1,
        F0,
        F1,
    }
}
