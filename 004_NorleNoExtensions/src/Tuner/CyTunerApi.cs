// The tuner API: a component's tuner (a class derived from CyTunerProviderBase_v1/_v2) is loaded
// by the host in its own application domain, given the instance's parameters and a channel to
// the running device, and hands back the parameters the user tuned.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NorleNo.Extensions.Tuner
{
    /// <summary>
    /// How the tuner is started.
    /// </summary>
    public enum CyTunerGUIMode_v1
    {
        PARAMETER_MODE
    }

    /// <summary>
    /// Parameter values by name, passed to and from a tuner.
    /// </summary>
    [Serializable]
    public class CyTunerParams_v1
    {
        private readonly Dictionary<string, string> m_params = new Dictionary<string, string>();

        /// <summary>
        /// Null when there is no such parameter.
        /// </summary>
        public string GetParameter(string name)
        {
            string value;
            return m_params.TryGetValue(name, out value) ? value : null;
        }

        public void SetParameter(string name, string value)
        {
            m_params[name] = value;
        }

        public bool ParamExists(string name)
        {
            return m_params.ContainsKey(name);
        }

        public IEnumerable<string> GetAllParameterNames()
        {
            return new List<string>(m_params.Keys);
        }
    }

    /// <summary>
    /// The channel to the device, version 1: connect, read and write at an address.
    /// </summary>
    public interface ICyTunerCommApi_v1
    {
        int ConfigureCommunications();
        int Connect();
        int Disconnect();
        int ReadData(int address, ref byte[] data, int size);
        int WriteData(int address, byte[] data, int size);
    }

    /// <summary>
    /// Version 2 adds port selection, streaming devices and summary information.
    /// </summary>
    public interface ICyTunerCommApi_v2 : ICyTunerCommApi_v1
    {
        int ConfigureCommunications(IWin32Window owner);
        /// <summary>
        /// Reads from a streaming device: the data arrive framed by the given head and tail bytes.
        /// </summary>
        int ReadData(int address, ref byte[] data, int size, byte[] head, byte[] tail);
        IList<string> GetPorts();
        int SelectPort(string port);
        string SelectedPort { get; }
        int AddressSizeBytes { get; }
        bool IsStreamingBased { get; }
        string SummaryInfo { get; }
        string ExtendedSummaryInfo { get; }
    }

    /// <summary>
    /// Base of a version-1 tuner; it lives in its own application domain, so the host reaches
    /// it by reference.
    /// </summary>
    public abstract class CyTunerProviderBase_v1 : MarshalByRefObject
    {
        public abstract bool LaunchTuner(CyTunerParams_v1 parameters, ICyTunerCommApi_v1 comm, CyTunerGUIMode_v1 mode);
        public abstract CyTunerParams_v1 GetParameters();
    }

    public abstract class CyTunerProviderBase_v2 : CyTunerProviderBase_v1
    {
        public abstract bool LaunchTuner(CyTunerParams_v1 parameters, ICyTunerCommApi_v2 comm, CyTunerGUIMode_v1 mode);
    }
}
