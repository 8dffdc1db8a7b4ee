/*
 * Reads GarlaBexFileSource from text using the TryParse pattern: a recognised name returns true
 * with its value, and anything else returns false.
 */
namespace LIN_v5_0
{
    /// <summary>
    /// Maps the exact uppercase names NONE, LDF and NCF to GarlaBexFileSource.
    /// </summary>
    public class GarlaBexFileSourceParser
    {
        public static bool TryParse(string sValue, out GarlaBexFileSource eValue)
        {
            switch (sValue)
            {
                case "NONE":
                    {
                        eValue = GarlaBexFileSource.NONE;
                        return true;

                    }
                case "LDF":
                    {
                        eValue = GarlaBexFileSource.LDF;
                        return true;

                    }
                case "NCF":
                    {
                        eValue = GarlaBexFileSource.NCF;
                        return true;

                    }
                // Lowercase, padded or null text ends here. eValue is still set to NONE, so only
                // the return value tells "NONE" apart from unrecognised text.
                default:
                    {
                        eValue = GarlaBexFileSource.NONE;
                        return false;
                    }
            }
        }
    }
}
