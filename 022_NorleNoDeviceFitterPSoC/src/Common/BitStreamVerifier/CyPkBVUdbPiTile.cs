/*
 * Builds one UDB's port-interface tile: ten named PI groups of fixed size, plus a flat 64-entry
 * array over them. CyPkBVUdbPair uses the flat order to give slot i its channel wires.
 * ProcessPiBitstream and EnableAllOutputPi work through the per-group arrays.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal class CyPkBVUdbPiTile : CyPkBVPiTile
    {
        #region Constructors

        /// <summary>
        /// The group arrays must all be built before m_allPi is filled from them at the end.
        /// </summary>
        public CyPkBVUdbPiTile(CyLocation location, string name, CyPkBVLog log)
            : base(location, name, log)
        {
            // lab0 input pi
            m_lab0InputPi = new CyPkBVPortInterface[12];
            ConstructPi(m_lab0InputPi, "lab0_in");

            // lab0 output pi
            m_lab0OutputPi = new CyPkBVPortInterface[4];
            ConstructPi(m_lab0OutputPi, "lab0_out");

            // lab1 input pi
            m_lab1InputPi = new CyPkBVPortInterface[12];
            ConstructPi(m_lab1InputPi, "lab1_in");

            // lab1 output pi
            m_lab1OutputPi = new CyPkBVPortInterface[4];
            ConstructPi(m_lab1OutputPi, "lab1_out");
            
            // datapath input pi
            m_datapathInputPi = new CyPkBVPortInterface[6];
            ConstructPi(m_datapathInputPi, "dp_in");

            // datapath output pi
            m_datapathOutputPi = new CyPkBVPortInterface[6];
            ConstructPi(m_datapathOutputPi, "dp_out");

            // statctrl input pi
            m_statCtrlInputPi = new CyPkBVPortInterface[4];
            ConstructPi(m_statCtrlInputPi, "statctrl_in");

            // statctrl bi pi
            m_statCtrlBiPi = new CyPkBVPortInterface[4];
            ConstructPi(m_statCtrlBiPi, "statctrl_bi");

            // statctrl output pi
            m_statCtrlOutputPi = new CyPkBVPortInterface[8];
            ConstructPi(m_statCtrlOutputPi, "statctrl_out");

            // clkrst input pi
            m_clkResetInputPi = new CyPkBVPortInterface[4];
            ConstructPi(m_clkResetInputPi, "clkres_in");

            // structure for all Pis for easy iteration
            m_allPi = new CyPkBVPortInterface[64];
            int j = 0;
            j = Concatenate(m_allPi, m_lab0InputPi, j);
            j = Concatenate(m_allPi, m_lab0OutputPi, j);
            j = RevConcatenate(m_allPi, m_lab1OutputPi, j);
            j = RevConcatenate(m_allPi, m_lab1InputPi, j);
            j = Concatenate(m_allPi, m_datapathInputPi, j);
            j = Concatenate(m_allPi, m_datapathOutputPi, j);
            j = Concatenate(m_allPi, m_statCtrlInputPi, j);
            j = Concatenate(m_allPi, m_statCtrlBiPi, j);
            j = Concatenate(m_allPi, m_statCtrlOutputPi, j);
            j = Concatenate(m_allPi, m_clkResetInputPi, j);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Enables the four output groups only; the bidirectional statctrl group and all input
        /// groups are left for the bitstream to set.
        /// </summary>
        public void EnableAllOutputPi()
        {
            EnablePi(m_lab0OutputPi);
            EnablePi(m_lab1OutputPi);
            EnablePi(m_datapathOutputPi);
            EnablePi(m_statCtrlOutputPi);
        }

        #endregion
     
        #region Properties

        public CyPkBVPortInterface[] Lab0InputPi { get { return m_lab0InputPi; } }
        public CyPkBVPortInterface[] Lab0OutputPi { get { return m_lab0OutputPi; } }
        public CyPkBVPortInterface[] Lab1InputPi { get { return m_lab1InputPi; } }
        public CyPkBVPortInterface[] Lab1OutputPi { get { return m_lab1OutputPi; } }
        public CyPkBVPortInterface[] DatapathInputPi { get { return m_datapathInputPi; } }
        public CyPkBVPortInterface[] DatapathOutputPi { get { return m_datapathOutputPi; } }
        public CyPkBVPortInterface[] StatCtrlInputPi { get { return m_statCtrlInputPi; } }
        public CyPkBVPortInterface[] StatCtrlBiPi { get { return m_statCtrlBiPi; } }
        public CyPkBVPortInterface[] StatCtrlOutputPi { get { return m_statCtrlOutputPi; } }
        public CyPkBVPortInterface[] ClkRstInputPi { get { return m_clkResetInputPi; } }
        public CyPkBVPortInterface[] AllPortInterfaces { get { return m_allPi; } }

        #endregion

        #region Members

        private CyPkBVPortInterface[] m_lab0InputPi;
        private CyPkBVPortInterface[] m_lab0OutputPi;
        private CyPkBVPortInterface[] m_lab1InputPi;
        private CyPkBVPortInterface[] m_lab1OutputPi;
        private CyPkBVPortInterface[] m_datapathInputPi;
        private CyPkBVPortInterface[] m_datapathOutputPi;
        private CyPkBVPortInterface[] m_statCtrlInputPi;
        private CyPkBVPortInterface[] m_statCtrlBiPi;
        private CyPkBVPortInterface[] m_statCtrlOutputPi;
        private CyPkBVPortInterface[] m_clkResetInputPi;
        private CyPkBVPortInterface[] m_allPi;     

        #endregion

    }
}
