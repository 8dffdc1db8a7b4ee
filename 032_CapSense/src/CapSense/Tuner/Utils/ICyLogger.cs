/*
 * Gives log column names and unsigned integer values as two separate sequences.
 */
using System.Collections.Generic;

namespace CapSense.Tuner.Utils
{
    public interface ICyLogger
    {
        IEnumerable<string> GetColumnNames();
        IEnumerable<uint> GetValues();
    }
}
