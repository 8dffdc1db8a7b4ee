using System.IO;

namespace DFB_v1_30.Simulator
{
    /// <summary>
    /// The simulator's output settings and sinks: the number formats of the step log (Intflag
    /// decimal, Hexflag hex, Odflag output as fractions), the FSM trace switch, and the texts that
    /// the bus writes (m_bOut1, m_bOut2) and the FSM trace (m_fsm) collect.
    /// </summary>
    public class CySimulatorParameters
    {
        public bool Hexflag { get; set; }
        public bool Intflag { get; set; }
        public bool Odflag { get; set; }
        public bool Traceflag { get; set; }

        public StringWriter m_bOut1 = new StringWriter();
        public StringWriter m_bOut2 = new StringWriter();
        public StringWriter m_fsm = new StringWriter();

        /// <summary>Empties the bus outputs and the trace before a new run.</summary>
        public void ClearOutput()
        {
            m_bOut1 = new StringWriter();
            m_bOut2 = new StringWriter();
            m_fsm = new StringWriter();
        }
    }
}
