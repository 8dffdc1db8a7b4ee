using System.Diagnostics;
using PP_Accessor;
using PP_COM_Wrapper;

namespace PP_PC_Wrapper
{
    public partial class CyPortManager
    {
        /// <summary>
        /// Takes this manager's programmer COM object from the pool, starts the server's
        /// self-terminator for this process and passes its port arrivals and removals on as
        /// OnPortListChanged.
        /// </summary>
        private CyErrorCode StartPPCOM()
        {
            try
            {
                CyPPCOM_Pool.RequestCOM(ref m_Com);
                m_Com._StartSelfTerminator(Process.GetCurrentProcess().Id);
                m_Com.Connected += Fire_Connected;
                m_Com.Disconnected += Fire_Disconnected;
            }
            catch
            {
                m_Com = null;
                return new CyErrorCode("Failed to connect with PSoC Programmer. PP COM-object is not registered!");
            }
            return CyErrorCode.OK;
        }
    }
}
