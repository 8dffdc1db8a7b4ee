namespace DFB_v1_30.Properties {
    /// <summary>
    ///   Класс ресурса со строгими типами для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DFB_v1_30.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string APIAsmFailed {
            get {
                return ResourceManager.GetString("APIAsmFailed", resourceCulture);
            }
        }
        internal static string AsmAreaSpec {
            get {
                return ResourceManager.GetString("AsmAreaSpec", resourceCulture);
            }
        }
        internal static string AsmBlockJmpretMissing {
            get {
                return ResourceManager.GetString("AsmBlockJmpretMissing", resourceCulture);
            }
        }
        internal static string AsmBlockJmpretMissingNonS {
            get {
                return ResourceManager.GetString("AsmBlockJmpretMissingNonS", resourceCulture);
            }
        }
        internal static string AsmBlockJumpMissing {
            get {
                return ResourceManager.GetString("AsmBlockJumpMissing", resourceCulture);
            }
        }
        internal static string AsmCFSMExceedMaximum {
            get {
                return ResourceManager.GetString("AsmCFSMExceedMaximum", resourceCulture);
            }
        }
        internal static string AsmCFSMStateError {
            get {
                return ResourceManager.GetString("AsmCFSMStateError", resourceCulture);
            }
        }
        internal static string AsmCommentIllegalCharacter {
            get {
                return ResourceManager.GetString("AsmCommentIllegalCharacter", resourceCulture);
            }
        }
        internal static string AsmCStoreSize {
            get {
                return ResourceManager.GetString("AsmCStoreSize", resourceCulture);
            }
        }
        internal static string AsmCWAddrConflictDmux {
            get {
                return ResourceManager.GetString("AsmCWAddrConflictDmux", resourceCulture);
            }
        }
        internal static string AsmCWAddrConflictInput {
            get {
                return ResourceManager.GetString("AsmCWAddrConflictInput", resourceCulture);
            }
        }
        internal static string AsmCWAddrConflictWrite {
            get {
                return ResourceManager.GetString("AsmCWAddrConflictWrite", resourceCulture);
            }
        }
        internal static string AsmCWAddrNotSpec {
            get {
                return ResourceManager.GetString("AsmCWAddrNotSpec", resourceCulture);
            }
        }
        internal static string AsmCWAddrOutOfRange {
            get {
                return ResourceManager.GetString("AsmCWAddrOutOfRange", resourceCulture);
            }
        }
        internal static string AsmCWAluValuesGlobals {
            get {
                return ResourceManager.GetString("AsmCWAluValuesGlobals", resourceCulture);
            }
        }
        internal static string AsmCWAluValuesSat_rnd {
            get {
                return ResourceManager.GetString("AsmCWAluValuesSat_rnd", resourceCulture);
            }
        }
        internal static string AsmCWChannelConflict {
            get {
                return ResourceManager.GetString("AsmCWChannelConflict", resourceCulture);
            }
        }
        internal static string AsmCWDictionaryACU {
            get {
                return ResourceManager.GetString("AsmCWDictionaryACU", resourceCulture);
            }
        }
        internal static string AsmCWDictionaryALU {
            get {
                return ResourceManager.GetString("AsmCWDictionaryALU", resourceCulture);
            }
        }
        internal static string AsmCWDictionaryDMUX {
            get {
                return ResourceManager.GetString("AsmCWDictionaryDMUX", resourceCulture);
            }
        }
        internal static string AsmCWDictionaryMAC {
            get {
                return ResourceManager.GetString("AsmCWDictionaryMAC", resourceCulture);
            }
        }
        internal static string AsmCWInvalidBitfield {
            get {
                return ResourceManager.GetString("AsmCWInvalidBitfield", resourceCulture);
            }
        }
        internal static string AsmCWMultipleAddr {
            get {
                return ResourceManager.GetString("AsmCWMultipleAddr", resourceCulture);
            }
        }
        internal static string AsmCWShiftInvalidValue {
            get {
                return ResourceManager.GetString("AsmCWShiftInvalidValue", resourceCulture);
            }
        }
        internal static string AsmCWShiftNegativeMadnitude {
            get {
                return ResourceManager.GetString("AsmCWShiftNegativeMadnitude", resourceCulture);
            }
        }
        internal static string AsmCWShiftTooLargeL {
            get {
                return ResourceManager.GetString("AsmCWShiftTooLargeL", resourceCulture);
            }
        }
        internal static string AsmCWShiftTooLargeR {
            get {
                return ResourceManager.GetString("AsmCWShiftTooLargeR", resourceCulture);
            }
        }
        internal static string AsmCyRamOutOfRange {
            get {
                return ResourceManager.GetString("AsmCyRamOutOfRange", resourceCulture);
            }
        }
        internal static string AsmCyRamWriteBeyond {
            get {
                return ResourceManager.GetString("AsmCyRamWriteBeyond", resourceCulture);
            }
        }
        internal static string AsmCyStateCrFail {
            get {
                return ResourceManager.GetString("AsmCyStateCrFail", resourceCulture);
            }
        }
        internal static string AsmCyStateCrFailJump {
            get {
                return ResourceManager.GetString("AsmCyStateCrFailJump", resourceCulture);
            }
        }
        internal static string AsmCyStateCrFailJumpLoop {
            get {
                return ResourceManager.GetString("AsmCyStateCrFailJumpLoop", resourceCulture);
            }
        }
        internal static string AsmCyStateCrFailJumpSub {
            get {
                return ResourceManager.GetString("AsmCyStateCrFailJumpSub", resourceCulture);
            }
        }
        internal static string AsmCyStateCrFailJumpSubLoop {
            get {
                return ResourceManager.GetString("AsmCyStateCrFailJumpSubLoop", resourceCulture);
            }
        }
        internal static string AsmCyStateCrFailLabel {
            get {
                return ResourceManager.GetString("AsmCyStateCrFailLabel", resourceCulture);
            }
        }
        internal static string AsmCyStateCrFailLastJump {
            get {
                return ResourceManager.GetString("AsmCyStateCrFailLastJump", resourceCulture);
            }
        }
        internal static string AsmCyStateCrJmpet {
            get {
                return ResourceManager.GetString("AsmCyStateCrJmpet", resourceCulture);
            }
        }
        internal static string AsmCyStateCrJmpslr {
            get {
                return ResourceManager.GetString("AsmCyStateCrJmpslr", resourceCulture);
            }
        }
        internal static string AsmCyStateCrJmpsr {
            get {
                return ResourceManager.GetString("AsmCyStateCrJmpsr", resourceCulture);
            }
        }
        internal static string AsmCyStateCrSubLoopReturn {
            get {
                return ResourceManager.GetString("AsmCyStateCrSubLoopReturn", resourceCulture);
            }
        }
        internal static string AsmCyStateCrSubReturn {
            get {
                return ResourceManager.GetString("AsmCyStateCrSubReturn", resourceCulture);
            }
        }
        internal static string AsmCyStateCrSubReturnT {
            get {
                return ResourceManager.GetString("AsmCyStateCrSubReturnT", resourceCulture);
            }
        }
        internal static string AsmDataRamAcuDualInput {
            get {
                return ResourceManager.GetString("AsmDataRamAcuDualInput", resourceCulture);
            }
        }
        internal static string AsmDataRamAcuFormat2 {
            get {
                return ResourceManager.GetString("AsmDataRamAcuFormat2", resourceCulture);
            }
        }
        internal static string AsmDataRamAcuFormat4 {
            get {
                return ResourceManager.GetString("AsmDataRamAcuFormat4", resourceCulture);
            }
        }
        internal static string AsmDataRamAcuHexWar {
            get {
                return ResourceManager.GetString("AsmDataRamAcuHexWar", resourceCulture);
            }
        }
        internal static string AsmDataRamAcuSize {
            get {
                return ResourceManager.GetString("AsmDataRamAcuSize", resourceCulture);
            }
        }
        internal static string AsmDataRamFormat6 {
            get {
                return ResourceManager.GetString("AsmDataRamFormat6", resourceCulture);
            }
        }
        internal static string AsmDataRamSize {
            get {
                return ResourceManager.GetString("AsmDataRamSize", resourceCulture);
            }
        }
        internal static string AsmFirstInstrJump {
            get {
                return ResourceManager.GetString("AsmFirstInstrJump", resourceCulture);
            }
        }
        internal static string AsmFirstInstrSemWrite {
            get {
                return ResourceManager.GetString("AsmFirstInstrSemWrite", resourceCulture);
            }
        }
        internal static string AsmFirstInstrWrite {
            get {
                return ResourceManager.GetString("AsmFirstInstrWrite", resourceCulture);
            }
        }
        internal static string AsmInvalidCode {
            get {
                return ResourceManager.GetString("AsmInvalidCode", resourceCulture);
            }
        }
        internal static string AsmLabelInvalid {
            get {
                return ResourceManager.GetString("AsmLabelInvalid", resourceCulture);
            }
        }
        internal static string AsmLabelMissing {
            get {
                return ResourceManager.GetString("AsmLabelMissing", resourceCulture);
            }
        }
        internal static string AsmLabelMissingCustom {
            get {
                return ResourceManager.GetString("AsmLabelMissingCustom", resourceCulture);
            }
        }
        internal static string AsmLabelNotDef {
            get {
                return ResourceManager.GetString("AsmLabelNotDef", resourceCulture);
            }
        }
        internal static string AsmLabelRefInvalidLabel {
            get {
                return ResourceManager.GetString("AsmLabelRefInvalidLabel", resourceCulture);
            }
        }
        internal static string AsmLabelUsedPrev {
            get {
                return ResourceManager.GetString("AsmLabelUsedPrev", resourceCulture);
            }
        }
        internal static string AsmLogComplete {
            get {
                return ResourceManager.GetString("AsmLogComplete", resourceCulture);
            }
        }
        internal static string AsmLogFailed {
            get {
                return ResourceManager.GetString("AsmLogFailed", resourceCulture);
            }
        }
        internal static string AsmLogStart {
            get {
                return ResourceManager.GetString("AsmLogStart", resourceCulture);
            }
        }
        internal static string AsmOperandAcu {
            get {
                return ResourceManager.GetString("AsmOperandAcu", resourceCulture);
            }
        }
        internal static string AsmOperandAlu {
            get {
                return ResourceManager.GetString("AsmOperandAlu", resourceCulture);
            }
        }
        internal static string AsmOperandDmux {
            get {
                return ResourceManager.GetString("AsmOperandDmux", resourceCulture);
            }
        }
        internal static string AsmOperandDw {
            get {
                return ResourceManager.GetString("AsmOperandDw", resourceCulture);
            }
        }
        internal static string AsmOperandJump {
            get {
                return ResourceManager.GetString("AsmOperandJump", resourceCulture);
            }
        }
        internal static string AsmOperandMac {
            get {
                return ResourceManager.GetString("AsmOperandMac", resourceCulture);
            }
        }
        internal static string AsmOperandOrg {
            get {
                return ResourceManager.GetString("AsmOperandOrg", resourceCulture);
            }
        }
        internal static string AsmOperandShift {
            get {
                return ResourceManager.GetString("AsmOperandShift", resourceCulture);
            }
        }
        internal static string AsmOperandWrite {
            get {
                return ResourceManager.GetString("AsmOperandWrite", resourceCulture);
            }
        }
        internal static string AsmTokenUnexpected {
            get {
                return ResourceManager.GetString("AsmTokenUnexpected", resourceCulture);
            }
        }
        internal static string AsmVariableError {
            get {
                return ResourceManager.GetString("AsmVariableError", resourceCulture);
            }
        }
        internal static string CmpCFSMDescription {
            get {
                return ResourceManager.GetString("CmpCFSMDescription", resourceCulture);
            }
        }
        internal static string CmpCFSMError {
            get {
                return ResourceManager.GetString("CmpCFSMError", resourceCulture);
            }
        }
        internal static string CmpCyRamA {
            get {
                return ResourceManager.GetString("CmpCyRamA", resourceCulture);
            }
        }
        internal static string CmpCyRamB {
            get {
                return ResourceManager.GetString("CmpCyRamB", resourceCulture);
            }
        }
        internal static string CmpFailed {
            get {
                return ResourceManager.GetString("CmpFailed", resourceCulture);
            }
        }
        internal static string CmpFailedCStoreSize {
            get {
                return ResourceManager.GetString("CmpFailedCStoreSize", resourceCulture);
            }
        }
        internal static string CmpFailedNotPureLoop {
            get {
                return ResourceManager.GetString("CmpFailedNotPureLoop", resourceCulture);
            }
        }
        internal static string CmpFinished {
            get {
                return ResourceManager.GetString("CmpFinished", resourceCulture);
            }
        }
        internal static string CmpListStates {
            get {
                return ResourceManager.GetString("CmpListStates", resourceCulture);
            }
        }
        internal static string CmpMemorySize {
            get {
                return ResourceManager.GetString("CmpMemorySize", resourceCulture);
            }
        }
        internal static string CmpStateCantBeMapped {
            get {
                return ResourceManager.GetString("CmpStateCantBeMapped", resourceCulture);
            }
        }
        internal static string CmpVersion {
            get {
                return ResourceManager.GetString("CmpVersion", resourceCulture);
            }
        }
        internal static string CodeBus1Invalid {
            get {
                return ResourceManager.GetString("CodeBus1Invalid", resourceCulture);
            }
        }
        internal static string CodeBus2Invalid {
            get {
                return ResourceManager.GetString("CodeBus2Invalid", resourceCulture);
            }
        }
        internal static string CyRamMemoryOutOfRange {
            get {
                return ResourceManager.GetString("CyRamMemoryOutOfRange", resourceCulture);
            }
        }
        internal static string DRCValidatorInterrupSource {
            get {
                return ResourceManager.GetString("DRCValidatorInterrupSource", resourceCulture);
            }
        }
        internal static string FileDataCorrupted {
            get {
                return ResourceManager.GetString("FileDataCorrupted", resourceCulture);
            }
        }
        internal static string HexUtilChInvalid {
            get {
                return ResourceManager.GetString("HexUtilChInvalid", resourceCulture);
            }
        }
        internal static string HexUtilChLimit {
            get {
                return ResourceManager.GetString("HexUtilChLimit", resourceCulture);
            }
        }
        internal static string SimBadDecodeA1mux {
            get {
                return ResourceManager.GetString("SimBadDecodeA1mux", resourceCulture);
            }
        }
        internal static string SimBadDecodeMac {
            get {
                return ResourceManager.GetString("SimBadDecodeMac", resourceCulture);
            }
        }
        internal static string SimBadDecoderAcu {
            get {
                return ResourceManager.GetString("SimBadDecoderAcu", resourceCulture);
            }
        }
        internal static string SimBadDecodeShift {
            get {
                return ResourceManager.GetString("SimBadDecodeShift", resourceCulture);
            }
        }
        internal static string SimBusExhausted {
            get {
                return ResourceManager.GetString("SimBusExhausted", resourceCulture);
            }
        }
        internal static string SimCodeTermInputData {
            get {
                return ResourceManager.GetString("SimCodeTermInputData", resourceCulture);
            }
        }
        internal static string SimLogComplete {
            get {
                return ResourceManager.GetString("SimLogComplete", resourceCulture);
            }
        }
        internal static string SimLogFailed {
            get {
                return ResourceManager.GetString("SimLogFailed", resourceCulture);
            }
        }
        internal static string SimLogInputtedData {
            get {
                return ResourceManager.GetString("SimLogInputtedData", resourceCulture);
            }
        }
        internal static string SimLogStart {
            get {
                return ResourceManager.GetString("SimLogStart", resourceCulture);
            }
        }
        internal static string SimLogStopped {
            get {
                return ResourceManager.GetString("SimLogStopped", resourceCulture);
            }
        }
        internal static string SimLogVersion {
            get {
                return ResourceManager.GetString("SimLogVersion", resourceCulture);
            }
        }
        internal static string TabBuiltIn {
            get {
                return ResourceManager.GetString("TabBuiltIn", resourceCulture);
            }
        }
        internal static string TabCode {
            get {
                return ResourceManager.GetString("TabCode", resourceCulture);
            }
        }
        internal static string TabTerminals {
            get {
                return ResourceManager.GetString("TabTerminals", resourceCulture);
            }
        }
    }
}
