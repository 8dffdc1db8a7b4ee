/*
 * Scalar or byte-array signal kind, with Description attributes giving display text.
 */
using System.ComponentModel;

namespace LIN_v5_0
{
    public enum SignalTypes
    {
        [Description("Scalar")]
        Scalar,
        [Description("ByteArray")]
        ByteArray
    }
}
