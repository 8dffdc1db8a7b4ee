/*
 * Lists the states of the wire tool. The enum has no access modifier, so it is internal to its
 * assembly.
 */
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.UI;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace NorleNo.Gde.Schematic
{
    enum CyWireToolState
    {
        Initial,
        Started,
        Completed,
        Forced
    };
}
