/*
 * Holds the signals wired to one clock divider: an input, an output and a DSI output, plus the
 * CyP35ClockInfo of that clock. CyP3AnalogClockDivInfo adds a digital output and a DSI counterpart
 * for it. It also overrides PmRegister, so callers get 1 for analog dividers and 2 for the base
 * kind. Both classes carry serialization attributes and an archiver constructor that reads nothing
 * from the archiver.
 */
#region Using statements

using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks;

#endregion

namespace NorleNo.Device.FitterPSoC.P35.Mapped
{
    [Guid("B61D97AC-C303-4c07-8D69-FB2A106CA4C0")]
    [CySerializable(Version=1)]
    [CyTypeMapper]
    internal class CyP3ClockDivInfo
    {
        #region Properties

        /// <summary>
        /// Unlike the three signal fields, this field is excluded from serialization by its
        /// attribute, and the archiver constructor does not assign it either.
        /// </summary>
        [CyNonSerializable]
        private CyP35ClockInfo m_info;

        /// <summary>
        /// Stores all four arguments as given, with no null checks.
        /// </summary>
        public CyP3ClockDivInfo(CySignal iSig, CySignal oSig, CySignal oSigDsi, CyP35ClockInfo info)
        {
            m_input = iSig;
            m_output = oSig;
            m_outputDsi = oSigDsi;
            m_info = info;
        }

        /// <summary>
        /// Reads nothing from ar, since SuppressUnused only marks the parameter as used, so this
        /// body assigns no field.
        /// </summary>
        protected CyP3ClockDivInfo(CyArchiver ar)
        {
            CyDebug.SuppressUnused(ar);
        }

        public CySignal Input
        {
            get { return m_input; }
            set { m_input = value; }
        }
        CySignal m_input;

        public CySignal Output
        {
            get { return m_output; }
            set { m_output = value; }
        }
        CySignal m_output;

        public CySignal OutputDsi
        {
            get { return m_outputDsi; }
            set { m_outputDsi = value; }
        }
        CySignal m_outputDsi;

        public CyP35ClockInfo Info
        {
            get { return m_info; }
            set { m_info = value; }
        }

        /// <summary>
        /// Virtual so each divider kind picks its own value: the base class returns 2 and
        /// CyP3AnalogClockDivInfo returns 1.
        /// </summary>
        public virtual int PmRegister
        {
            get { return 2; }
        }
        #endregion
    }

    [Guid("4F77BF66-BC9A-4720-BC3C-2ABC853104F1")]
    [CySerializable(Version=1)]
    [CyTypeMapper]
    internal class CyP3AnalogClockDivInfo : CyP3ClockDivInfo
    {
        #region Properties

        /// <summary>
        /// Hands the shared signals and info to the base constructor, then stores the two
        /// digital-side outputs that only analog dividers have.
        /// </summary>
        public CyP3AnalogClockDivInfo(CySignal iSig, CySignal oSig, CySignal oSigDsi, CySignal oSigDig, CySignal oSigDigDsi, CyP35ClockInfo info)
            : base(iSig, oSig, oSigDsi, info)
        {
            m_outputDig = oSigDig;
            m_outputDigDsi = oSigDigDsi;
        }

        protected CyP3AnalogClockDivInfo(CyArchiver ar)
            : base(ar)
        {
        }

        public CySignal OutputDig
        {
            get { return m_outputDig; }
            set { m_outputDig = value; }
        }
        CySignal m_outputDig;

        public CySignal OutputDigDsi
        {
            get { return m_outputDigDsi; }
            set { m_outputDigDsi = value; }
        }
        CySignal m_outputDigDsi;

        public override int PmRegister
        {
            get { return 1; }
        }
        #endregion
    }
}
