/*
 * Lists a holder's nets and swaps one net for a replacement.
 */
using System.Collections.Generic;

namespace NorleNo.Device.FitLib.Tools.Router
{
    public interface ICySjNetAcceptor
    {
        IEnumerable<CySjNet> GetNets();
        void ReplaceNet(CySjNet origNet, CySjNet newNet);
    }
}
