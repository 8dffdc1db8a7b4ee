/*
 * Enums for LDF and NCF files; GarlaBexFileSource also allows NONE.
 */
namespace LIN_v5_0
{
    public enum GarlaBexFileType
    {
        LDF,
        NCF
    }

    public enum GarlaBexFileSource
    {
        NONE,
        LDF,
        NCF
    }

}
