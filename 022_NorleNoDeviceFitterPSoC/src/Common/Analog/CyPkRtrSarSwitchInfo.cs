using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using NorleNo.Device.FitterPSoC.Common.Analog;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// Helper class that stores, parses, and finds all the important vminus,
    /// vplus, and vnegsel SAR related information on a sar switch
    /// </summary>
    internal class CyPkRtrSarSwitchInfo
    {
        #region Fields/Properties
        public readonly bool IsSarAuto;
        public readonly bool IsSarVPlus;
        public readonly bool IsSarVMinus;
        public readonly bool IsSarVNegSel;
        public bool IsStandaloneVminus { get { return MinusPortPin != null; } }

        private CyPkRtrSwitchNode m_pairedDifferentialSwitch;
        public CyPkRtrSwitchNode PairedDifferentialSwitch
        {
            get { return m_pairedDifferentialSwitch; }
            set { m_pairedDifferentialSwitch = value; }
        }

        // Stored info
        public readonly Tuple<int, int> PlusPortPin;
        public readonly Tuple<int, int> MinusPortPin;
        public readonly string DiffID;
        public readonly int NegSel;
        #endregion

        #region Constructors
        public CyPkRtrSarSwitchInfo(CyAnalogGraphSwitch sw)
        {
            char[] charSeparators = new char[] { ',', ' ', '\t' };

            // Initialize members
            IsSarAuto = false;
            IsSarVPlus = false;
            IsSarVMinus = false;
            IsSarVNegSel = false;
            m_pairedDifferentialSwitch = null;

            // Get info from CyAnalogGraphSwitch
            DiffID = sw.SarSeqDiffId;

            // Parse seq_type (auto, vplus, vminus, vnegsel, and combinations)
            string seqTypeStr = sw.SarSeqType;
            seqTypeStr = seqTypeStr.Trim().ToLower();
            if (seqTypeStr == "auto")
            {
                IsSarAuto = true;
            }
            else
            {
                string[] sarTypeSubstrings = seqTypeStr.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);
                foreach (string subStr in sarTypeSubstrings)
                {
                    switch (subStr)
                    {
                        case "vplus":
                            IsSarVPlus = true;
                            break;
                        case "vminus":
                            IsSarVMinus = true;
                            break;
                        case "vnegsel":
                            IsSarVNegSel = true;
                            break;
                        default:
                            break;
                    }
                }
            }

            // Parse other data
            string negsel_str = sw.SarSeqNegSel;

            int negsel;
            Int32.TryParse(negsel_str, out negsel);
            NegSel = negsel;
            PlusPortPin = ParsePortPinString(sw.SarSeqPlusPortPin);
            MinusPortPin = ParsePortPinString(sw.SarSeqMinusPortPin);
        }

        private Tuple<int, int> ParsePortPinString(string portPinStr)
        {
            if (!string.IsNullOrWhiteSpace(portPinStr))
            {
                string[] parts = portPinStr.Split(new char[] { ',' });
                int port;
                int pin;
                if (parts.Length == 2 && Int32.TryParse(parts[0], out port) && Int32.TryParse(parts[1], out pin))
                {
                    return Tuple.Create(port, pin);
                }
            }
            return null;
        }
        #endregion
    }
}
