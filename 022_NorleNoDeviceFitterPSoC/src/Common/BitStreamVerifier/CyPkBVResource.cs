using System.Text;
using System.Globalization;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    #region CyPkBVResource
    /// <summary>
    /// Strongly typed access to the bitstream verifier's localized strings.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class CyPkBVResource
    {
        #region Constructor
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CyPkBVResource()
        {
        }
        #endregion

        #region Members
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        #endregion

        #region Property
        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = 
                        new global::System.Resources.ResourceManager("NorleNo.Device.FitterPSoC.Common.BitStreamVerifier.CyPkBVResource", typeof(CyPkBVResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        #endregion

        #region Property
        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        #endregion

        internal static string AcceptedSignalMismatch
        {
            get {
                return ResourceManager.GetString("AcceptedSignalMismatch", resourceCulture);
            }
        }

        internal static string ARBClockName
        {
            get {
                return ResourceManager.GetString("ARBClockName", resourceCulture);
            }
        }

        internal static string ARBSyncClockName
        {
            get {
                return ResourceManager.GetString("ARBSyncClockName", resourceCulture);
            }
        }

        internal static string BitstreamInvalid
        {
            get {
                return ResourceManager.GetString("BitstreamInvalid", resourceCulture);
            }
        }

        internal static string BoolMatch
        {
            get {
                return ResourceManager.GetString("BoolMatch", resourceCulture);
            }
        }

        internal static string BoolMismatch
        {
            get {
                return ResourceManager.GetString("BoolMismatch", resourceCulture);
            }
        }

        internal static string BoostClockName
        {
            get {
                return ResourceManager.GetString("BoostClockName", resourceCulture);
            }
        }

        internal static string BottomVStile
        {
            get {
                return ResourceManager.GetString("BottomVStile", resourceCulture);
            }
        }

        internal static string BoxName
        {
            get {
                return ResourceManager.GetString("BoxName", resourceCulture);
            }
        }

        internal static string ByteMatch
        {
            get {
                return ResourceManager.GetString("ByteMatch", resourceCulture);
            }
        }

        internal static string ByteMismatch
        {
            get {
                return ResourceManager.GetString("ByteMismatch", resourceCulture);
            }
        }

        internal static string ClockMatch
        {
            get {
                return ResourceManager.GetString("ClockMatch", resourceCulture);
            }
        }

        internal static string ClockMismatch
        {
            get {
                return ResourceManager.GetString("ClockMismatch", resourceCulture);
            }
        }

        internal static string ClockSignalNull
        {
            get {
                return ResourceManager.GetString("ClockSignalNull", resourceCulture);
            }
        }

        internal static string CntLdSelInvalidRange
        {
            get {
                return ResourceManager.GetString("CntLdSelInvalidRange", resourceCulture);
            }
        }

        internal static string CommCfgI2CFailed
        {
            get {
                return ResourceManager.GetString("CommCfgI2CFailed", resourceCulture);
            }
        }

        internal static string CommCfgRevFailed
        {
            get {
                return ResourceManager.GetString("CommCfgRevFailed", resourceCulture);
            }
        }

        internal static string CommCfgSPIFailed
        {
            get {
                return ResourceManager.GetString("CommCfgSPIFailed", resourceCulture);
            }
        }

        internal static string ConnectedBVJackcount
        {
            get {
                return ResourceManager.GetString("ConnectedBVJackcount", resourceCulture);
            }
        }

        internal static string ConnectedJackName
        {
            get {
                return ResourceManager.GetString("ConnectedJackName", resourceCulture);
            }
        }

        internal static string ConnectHWireToVWire
        {
            get {
                return ResourceManager.GetString("ConnectHWireToVWire", resourceCulture);
            }
        }

        internal static string DMAC
        {
            get {
                return ResourceManager.GetString("DMAC", resourceCulture);
            }
        }

        internal static string DSI
        {
            get {
                return ResourceManager.GetString("DSI", resourceCulture);
            }
        }

        internal static string DsiPi
        {
            get {
                return ResourceManager.GetString("DsiPi", resourceCulture);
            }
        }

        internal static string EnabledJack
        {
            get {
                return ResourceManager.GetString("EnabledJack", resourceCulture);
            }
        }

        internal static string EquationMatch
        {
            get {
                return ResourceManager.GetString("EquationMatch", resourceCulture);
            }
        }

        internal static string EquationMismatch
        {
            get {
                return ResourceManager.GetString("EquationMismatch", resourceCulture);
            }
        }

        internal static string Error
        {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        internal static string ExtClkFailed
        {
            get {
                return ResourceManager.GetString("ExtClkFailed", resourceCulture);
            }
        }

        internal static string ExtClkNotConnected
        {
            get {
                return ResourceManager.GetString("ExtClkNotConnected", resourceCulture);
            }
        }

        internal static string ExtRejFailed
        {
            get {
                return ResourceManager.GetString("ExtRejFailed", resourceCulture);
            }
        }

        internal static string ExtRejNotConnected
        {
            get {
                return ResourceManager.GetString("ExtRejNotConnected", resourceCulture);
            }
        }

        internal static string ExtSyncFailed
        {
            get {
                return ResourceManager.GetString("ExtSyncFailed", resourceCulture);
            }
        }

        internal static string ExtSyncNotConnected
        {
            get {
                return ResourceManager.GetString("ExtSyncNotConnected", resourceCulture);
            }
        }

        internal static string FeatureNotAvailable
        {
            get {
                return ResourceManager.GetString("FeatureNotAvailable", resourceCulture);
            }
        }

        internal static string FirmWareReset
        {
            get {
                return ResourceManager.GetString("FirmWareReset", resourceCulture);
            }
        }

        internal static string FoundSignalOnJack
        {
            get {
                return ResourceManager.GetString("FoundSignalOnJack", resourceCulture);
            }
        }

        internal static string HBuffer
        {
            get {
                return ResourceManager.GetString("HBuffer", resourceCulture);
            }
        }

        internal static string HCName
        {
            get {
                return ResourceManager.GetString("HCName", resourceCulture);
            }
        }

        internal static string HSBufModeDriveBitIndices
        {
            get {
                return ResourceManager.GetString("HSBufModeDriveBitIndices", resourceCulture);
            }
        }

        internal static string HVLeft
        {
            get {
                return ResourceManager.GetString("HVLeft", resourceCulture);
            }
        }

        internal static string HVName
        {
            get {
                return ResourceManager.GetString("HVName", resourceCulture);
            }
        }

        internal static string HVRight
        {
            get {
                return ResourceManager.GetString("HVRight", resourceCulture);
            }
        }

        internal static string IgnoredSignalNoTargets
        {
            get {
                return ResourceManager.GetString("IgnoredSignalNoTargets", resourceCulture);
            }
        }

        internal static string IncorrectSegBufMode
        {
            get {
                return ResourceManager.GetString("IncorrectSegBufMode", resourceCulture);
            }
        }

        internal static string Info
        {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }

        internal static string IntermediateWireName
        {
            get {
                return ResourceManager.GetString("IntermediateWireName", resourceCulture);
            }
        }

        internal static string Interrupt
        {
            get {
                return ResourceManager.GetString("Interrupt", resourceCulture);
            }
        }

        internal static string InvalidMuxConfig
        {
            get {
                return ResourceManager.GetString("InvalidMuxConfig", resourceCulture);
            }
        }

        internal static string InvalidMuxSelect
        {
            get {
                return ResourceManager.GetString("InvalidMuxSelect", resourceCulture);
            }
        }

        internal static string IO
        {
            get {
                return ResourceManager.GetString("IO", resourceCulture);
            }
        }

        internal static string JackCount
        {
            get {
                return ResourceManager.GetString("JackCount", resourceCulture);
            }
        }

        internal static string JackDir
        {
            get {
                return ResourceManager.GetString("JackDir", resourceCulture);
            }
        }

        internal static string JackFound
        {
            get {
                return ResourceManager.GetString("JackFound", resourceCulture);
            }
        }

        internal static string JackName
        {
            get {
                return ResourceManager.GetString("JackName", resourceCulture);
            }
        }

        internal static string JackNotFound
        {
            get {
                return ResourceManager.GetString("JackNotFound", resourceCulture);
            }
        }

        internal static string MapJacks
        {
            get {
                return ResourceManager.GetString("MapJacks", resourceCulture);
            }
        }

        internal static string ModeMismatch
        {
            get {
                return ResourceManager.GetString("ModeMismatch", resourceCulture);
            }
        }

        internal static string MuxSelectValue
        {
            get {
                return ResourceManager.GetString("MuxSelectValue", resourceCulture);
            }
        }

        internal static string NoConnectedBVJacks
        {
            get {
                return ResourceManager.GetString("NoConnectedBVJacks", resourceCulture);
            }
        }

        internal static string NoDestinationJackWireForPI
        {
            get {
                return ResourceManager.GetString("NoDestinationJackWireForPI", resourceCulture);
            }
        }

        internal static string NoJackAssociated
        {
            get {
                return ResourceManager.GetString("NoJackAssociated", resourceCulture);
            }
        }

        internal static string NoSignalFound
        {
            get {
                return ResourceManager.GetString("NoSignalFound", resourceCulture);
            }
        }

        internal static string NoWireConnectedToJack
        {
            get {
                return ResourceManager.GetString("NoWireConnectedToJack", resourceCulture);
            }
        }

        internal static string NumIoBoxesPerPortMismatch
        {
            get {
                return ResourceManager.GetString("NumIoBoxesPerPortMismatch", resourceCulture);
            }
        }

        internal static string NumPortMismatch
        {
            get {
                return ResourceManager.GetString("NumPortMismatch", resourceCulture);
            }
        }

        internal static string ORTermAt
        {
            get {
                return ResourceManager.GetString("ORTermAt", resourceCulture);
            }
        }

        internal static string OutSyncBit
        {
            get {
                return ResourceManager.GetString("OutSyncBit", resourceCulture);
            }
        }

        internal static string PortSelectValueMismatch
        {
            get {
                return ResourceManager.GetString("PortSelectValueMismatch", resourceCulture);
            }
        }

        internal static string ProcessingBitstream
        {
            get {
                return ResourceManager.GetString("ProcessingBitstream", resourceCulture);
            }
        }

        internal static string PropagatingSignals
        {
            get {
                return ResourceManager.GetString("PropagatingSignals", resourceCulture);
            }
        }

        internal static string PropNotFoundForPortDef
        {
            get {
                return ResourceManager.GetString("PropNotFoundForPortDef", resourceCulture);
            }
        }

        internal static string PtermNullOnLab
        {
            get {
                return ResourceManager.GetString("PtermNullOnLab", resourceCulture);
            }
        }

        internal static string PumpClockName
        {
            get {
                return ResourceManager.GetString("PumpClockName", resourceCulture);
            }
        }

        internal static string ResetMatch
        {
            get {
                return ResourceManager.GetString("ResetMatch", resourceCulture);
            }
        }

        internal static string ResetMismatch
        {
            get {
                return ResourceManager.GetString("ResetMismatch", resourceCulture);
            }
        }

        internal static string Route
        {
            get {
                return ResourceManager.GetString("Route", resourceCulture);
            }
        }

        internal static string SCOUTModeNotInRange
        {
            get {
                return ResourceManager.GetString("SCOUTModeNotInRange", resourceCulture);
            }
        }

        internal static string SignalAlreadyPropagated
        {
            get {
                return ResourceManager.GetString("SignalAlreadyPropagated", resourceCulture);
            }
        }

        internal static string SignalMatch
        {
            get {
                return ResourceManager.GetString("SignalMatch", resourceCulture);
            }
        }

        internal static string SignalMismatch
        {
            get {
                return ResourceManager.GetString("SignalMismatch", resourceCulture);
            }
        }

        internal static string SignalNullOnLab
        {
            get {
                return ResourceManager.GetString("SignalNullOnLab", resourceCulture);
            }
        }

        internal static string SignalPropagating
        {
            get {
                return ResourceManager.GetString("SignalPropagating", resourceCulture);
            }
        }

        internal static string StatMD
        {
            get {
                return ResourceManager.GetString("StatMD", resourceCulture);
            }
        }

        internal static string StrobeName
        {
            get {
                return ResourceManager.GetString("StrobeName", resourceCulture);
            }
        }

        internal static string Success
        {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }

        internal static string SwdSelFailed
        {
            get {
                return ResourceManager.GetString("SwdSelFailed", resourceCulture);
            }
        }

        internal static string TopVSTile
        {
            get {
                return ResourceManager.GetString("TopVSTile", resourceCulture);
            }
        }

        internal static string UDBClockEnableMatch
        {
            get {
                return ResourceManager.GetString("UDBClockEnableMatch", resourceCulture);
            }
        }

        internal static string UDBClockEnableMismatch
        {
            get {
                return ResourceManager.GetString("UDBClockEnableMismatch", resourceCulture);
            }
        }

        internal static string UDBResetNotAvailable
        {
            get {
                return ResourceManager.GetString("UDBResetNotAvailable", resourceCulture);
            }
        }

        internal static string UnableToMapClockCell
        {
            get {
                return ResourceManager.GetString("UnableToMapClockCell", resourceCulture);
            }
        }

        internal static string UnknownJackTypeForIOPort
        {
            get {
                return ResourceManager.GetString("UnknownJackTypeForIOPort", resourceCulture);
            }
        }

        internal static string UnknownLabID
        {
            get {
                return ResourceManager.GetString("UnknownLabID", resourceCulture);
            }
        }

        internal static string UtilizedResource
        {
            get {
                return ResourceManager.GetString("UtilizedResource", resourceCulture);
            }
        }

        internal static string VerificationResultsErrors
        {
            get {
                return ResourceManager.GetString("VerificationResultsErrors", resourceCulture);
            }
        }

        internal static string VerificationResultsWarnings
        {
            get {
                return ResourceManager.GetString("VerificationResultsWarnings", resourceCulture);
            }
        }

        internal static string VerifyFailed
        {
            get {
                return ResourceManager.GetString("VerifyFailed", resourceCulture);
            }
        }

        internal static string VerifyingBitstream
        {
            get {
                return ResourceManager.GetString("VerifyingBitstream", resourceCulture);
            }
        }

        internal static string VerifyingConfiguration
        {
            get {
                return ResourceManager.GetString("VerifyingConfiguration", resourceCulture);
            }
        }

        internal static string VerifyingSignals
        {
            get {
                return ResourceManager.GetString("VerifyingSignals", resourceCulture);
            }
        }

        internal static string VerifyPassed
        {
            get {
                return ResourceManager.GetString("VerifyPassed", resourceCulture);
            }
        }

        internal static string VistingWireTrace
        {
            get {
                return ResourceManager.GetString("VistingWireTrace", resourceCulture);
            }
        }

        internal static string VSBufferWithMode
        {
            get {
                return ResourceManager.GetString("VSBufferWithMode", resourceCulture);
            }
        }

        internal static string VSBufModeDriveBitIndeces
        {
            get {
                return ResourceManager.GetString("VSBufModeDriveBitIndeces", resourceCulture);
            }
        }

        internal static string Warning
        {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }

        internal static string WireNameOwner
        {
            get {
                return ResourceManager.GetString("WireNameOwner", resourceCulture);
            }
        }
    }
    #endregion
}
