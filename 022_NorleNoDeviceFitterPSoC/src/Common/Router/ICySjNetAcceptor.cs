using System.Collections.Generic;

namespace NorleNo.Device.FitterPSoC.Common.Router
{
    /// <summary>
    /// Gives access to a set of nets and lets one net be swapped for another without the caller
    /// knowing where the nets are held.
    /// </summary>
    internal interface ICySjNetAcceptor
    {
        IEnumerable<CySjNet> GetNets();
        void ReplaceNet(CySjNet origNet, CySjNet newNet);
    }
}
