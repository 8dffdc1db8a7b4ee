/*
 * Defines three message severities, Error, Warning and Note, numbered from zero.
 */
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace DFB_v1_30.Asm
{
    public enum CyMessageType
    {
        Error   = 0,
        Warning = 1,
        Note    = 2,
    }
}
