/*
 * Format strings whose {0} placeholder receives the conflicting name or the unexpected character.
 */
namespace NorleNo.Common.Db.GarreTec.Udb
{
    public static class CalroLiaErrorMsgs
    {
        public const string NAME_IN_USE = "Name '{0}' is already in use.";
        public const string UNEXPECTED_CHAR_IN_VLOG_INT_LIT = "Unexpected character '{0}'.";
    }
}
