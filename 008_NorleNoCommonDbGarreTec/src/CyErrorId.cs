/*
 * Error identifiers start at 1, so 0 matches none; GENERIC_WARNING is 10.
 */
namespace NorleNo.Common.Db.GarreTec
{
    public enum CyErrorId
    {
	INVALID_NAME = 1,
	INVALID_INTEGER_INDEX,
	INVALID_LEFT_INDEX,
	INVALID_RIGHT_INDEX,
	INVALID_NETNAME_SUFFIX,
	MISSING_BASENAME,
	NAME_NOT_AVAILABLE,
	NAME_NOT_SCALAR,
	NAME_IS_MISSING,
	GENERIC_WARNING
    }
}
