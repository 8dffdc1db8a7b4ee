/*
 * Token source: token gives the code, yyval its value and yyloc its location.
 */
namespace NorleNo.Common.Db.GarreTec.Udb
{
    public interface yyInput
    {
        int token();
        object yyval();
        location yyloc();
    }
}
