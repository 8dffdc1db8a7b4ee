/*
 * Builds a read-only description of one pin's I/O settings from a schematic pin instance and a pin
 * index, exposed through ICyPkIOCell. The constructor reads each setting from the instance for
 * that index and turns the design-side enum values into the mapped cell enums through small
 * private static converters. One input threshold value feeds VTrip, HasRoutedVref and three of the
 * SIO settings. Every property has a private setter and is assigned only in the constructor, so
 * the object does not change after it is built.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Extensions.Gde;
using VTripSetting = NorleNo.Device.FitterPSoC.Common.Mapped.CyPkIOCell.VTripSetting;
using PORModes = NorleNo.Device.FitterPSoC.Common.Mapped.CyPkIOCell.PORModes;
using SlewSetting = NorleNo.Device.FitterPSoC.Common.Mapped.CyPkIOCell.SlewSetting;
using DriveModes = NorleNo.Device.FitterPSoC.Common.Mapped.CyPkIOCell.DriveModes;
using SioInputBuffer = NorleNo.Device.FitterPSoC.Common.Mapped.CyPkIOCell.SioInputBuffer;
using SioRefSel = NorleNo.Device.FitterPSoC.Common.Mapped.CyPkIOCell.SioRefSel;
using SioVtrip = NorleNo.Device.FitterPSoC.Common.Mapped.CyPkIOCell.SioVtrip;
using SioHiFreq = NorleNo.Device.FitterPSoC.Common.Mapped.CyPkIOCell.SioHiFreq;
using SioHysteresis = NorleNo.Device.FitterPSoC.Common.Mapped.CyPkIOCell.SioHysteresis;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins
{
    internal class CySchematicIO : ICyPkIOCell
    {
        /// <summary>
        /// index picks one pin of the instance and is passed to every per-pin getter. DisplayName,
        /// UsesInterrupts and POR are read without it, so every pin built from the same instance
        /// gets the same LogicalPortName, GeneratesInterrupt and PORState.
        /// </summary>
        public CySchematicIO(CyPinInstance pinInst, int index)
        {
            // The threshold is read once and reused by ConvertVTrip, HasRoutedVref and the three
            // SIO converters, so those settings always agree with each other.
            var threshold = pinInst.GetInputThreshold(index);

            Name = pinInst.GetAlias(index);
            VTrip = ConvertVTrip(threshold);
            LogicalPortName = pinInst.DisplayName;
            GeneratesInterrupt = pinInst.UsesInterrupts;
            IsOutputUsed = pinInst.IsDigitalOutputUsed(index);
            IsInputUsed = pinInst.IsDigitalInputUsed(index);
            UsesOE = pinInst.GetUsesOE(index);
            PORState = ConvertPORState(pinInst.POR);
            RequiredCapabilities = pinInst.GetIOCap(index);
            // Cast to float to match the IOVoltage property type.
            IOVoltage = (float)pinInst.GetIoVoltage(index);
            Slew = ConvertSlew(pinInst.GetSlewRate(index));
            DriveMode = ConvertDriveMode(pinInst.GetDriveMode(index));
                
            var sioType = pinInst.GetSioType(index);
            // Any SIO type other than NONE counts as SIO. For example, SINGLE gives IsSIO true,
            // IsPairedSIO false and SIOPairIdx 0, while NONE gives false, false and -1.
            IsSIO = sioType != CyPinDataSIOType_v1.NONE;
            IsPairedSIO = sioType == CyPinDataSIOType_v1.LEFT || sioType == CyPinDataSIOType_v1.RIGHT;
            SIOPairIdx = GetSIOIndex(sioType);
            // Only the Vohref and PreHalfPre4X thresholds set this flag. PreVohref and
            // PreQuarterPre4X still map SioRefSelSetting to VOHREF, but they leave this flag
            // false.
            HasRoutedVref = threshold == CyPinDataInputThreshold_v1.Vohref || threshold == CyPinDataInputThreshold_v1.PreHalfPre4X;

            SioInputBuf = ConvertSIOInputBuffer(threshold);
            SioRefSelSetting = ConvertSIORefSelSetting(threshold);
            SioVtripSetting = ConvertSIOVTrip(threshold);
            // This line must follow the Slew assignment, because it reads the converted Slew
            // rather than the raw rate. Any slew rate that ConvertSlew does not list becomes FAST,
            // so it also gives SioHiFreq.FAST.
            SioHiFreqSetting = Slew == SlewSetting.FAST ? SioHiFreq.FAST : SioHiFreq.SLOW;
            // Only Cmos hysteresis maps to SioHysteresis.CMOS. Every other hysteresis value,
            // including unlisted ones, becomes HYST.
            SioHystSetting = pinInst.GetInputHysteresis(index) == CyPinDataInputHysteresis_v1.Cmos ? SioHysteresis.CMOS : SioHysteresis.HYST;
            Placement = pinInst.GetAssignment(index);
        }

        public CyPad Placement {get; private set;}
        public string Name { get; private set; }
        public VTripSetting VTrip { get; private set; }
        public string LogicalPortName { get; private set; }
        public bool GeneratesInterrupt { get; private set; }
        public bool IsOutputUsed { get; private set; }
        public bool IsInputUsed { get; private set; }
        public bool UsesOE { get; private set; }
        public PORModes PORState { get; private set; }
        public CyIOCapability RequiredCapabilities { get; private set; }
        public float IOVoltage { get; private set; }
        public SlewSetting Slew { get; private set; }
        public DriveModes DriveMode { get; private set; }
        public bool IsSIO { get; private set; }
        public bool IsPairedSIO { get; private set; }
        public int SIOPairIdx { get; private set; }
        public bool HasRoutedVref { get; private set; }
        public SioInputBuffer SioInputBuf { get; private set; }
        public SioRefSel SioRefSelSetting { get; private set; }
        public SioVtrip SioVtripSetting { get; private set; }
        public SioHiFreq SioHiFreqSetting { get; private set; }
        public SioHysteresis SioHystSetting { get; private set; }
        
        /// <summary>
        /// Maps the instance's power-on reset state: Hiz, Low and High go to the matching
        /// input-disabled modes. Any other value becomes ANY.
        /// </summary>
        private static PORModes ConvertPORState(CyPinDataPOR_v1 por)
        {
            switch (por)
            {
                case CyPinDataPOR_v1.Hiz:
                    return PORModes.INP_DIS_HI_Z;
                case CyPinDataPOR_v1.Low:
                    return PORModes.INP_DIS_LO;
                case CyPinDataPOR_v1.High:
                    return PORModes.INP_DIS_HI;
                default:
                    return PORModes.ANY;
            }
        }

        /// <summary>
        /// LvttlCmos and LvttlPre4X both map to EITHER. Every other threshold, including the
        /// reference-based ones such as Vohref and Pre4X, falls back to CMOS, the same result as
        /// Cmos itself.
        /// </summary>
        private static VTripSetting ConvertVTrip(CyPinDataInputThreshold_v1 threshold)
        {
            switch (threshold)
            {
                case CyPinDataInputThreshold_v1.Cmos:
                    return VTripSetting.CMOS;
                case CyPinDataInputThreshold_v1.Lvttl:
                    return VTripSetting.LVTTL;
                case CyPinDataInputThreshold_v1.LvttlCmos:
                case CyPinDataInputThreshold_v1.LvttlPre4X:
                    return VTripSetting.EITHER;
                default:
                    return VTripSetting.CMOS;
            }
        }

        /// <summary>
        /// Only Fast and unlisted rates give FAST. The four named slow variants (Slow, Aslow,
        /// Slow10, Atap2) all collapse to the same SLOW setting.
        /// </summary>
        private static SlewSetting ConvertSlew(CyPinDataSlewRate_v1 slew)
        {
            switch (slew)
            {
                case CyPinDataSlewRate_v1.Fast:
                    return SlewSetting.FAST;
                case CyPinDataSlewRate_v1.Slow:
                case CyPinDataSlewRate_v1.Aslow:
                case CyPinDataSlewRate_v1.Slow10:
                case CyPinDataSlewRate_v1.Atap2:
                    return SlewSetting.SLOW;
                default:
                    return SlewSetting.FAST;
            }
        }

        /// <summary>
        /// A one-to-one mapping of drive modes. Strong and any unlisted mode both give CMOS_OUT.
        /// </summary>
        private static DriveModes ConvertDriveMode(CyPinDataDriveMode_v1 driveMode)
        {
            switch (driveMode)
            {
                case CyPinDataDriveMode_v1.HiZAnalog:
                    return DriveModes.HI_Z_ANALOG;
                case CyPinDataDriveMode_v1.HiZDigital:
                    return DriveModes.HI_Z_DIGITAL;
                case CyPinDataDriveMode_v1.OpenDrainHi:
                    return DriveModes.OPEN_DRAIN_HI;
                case CyPinDataDriveMode_v1.OpenDrainLo:
                    return DriveModes.OPEN_DRAIN_LO;
                case CyPinDataDriveMode_v1.ResistivePull:
                    return DriveModes.RES_PULL_UP_DOWN;
                case CyPinDataDriveMode_v1.PullDown:
                    return DriveModes.RES_PULL_DOWN;
                case CyPinDataDriveMode_v1.PullUp:
                    return DriveModes.RES_PULL_UP;
                case CyPinDataDriveMode_v1.Strong:
                    return DriveModes.CMOS_OUT;
                default:
                    return DriveModes.CMOS_OUT;
            }
        }

        /// <summary>
        /// Gives the pin's position inside an SIO pair structure, and the result is stored directly
        /// in SIOPairIdx.
        /// </summary>
        private static int GetSIOIndex(CyPinDataSIOType_v1 sioType)
        {
            switch (sioType)
            {
                case CyPinDataSIOType_v1.LEFT:      //left or standard both get the index of the actual pad.
                case CyPinDataSIOType_v1.SINGLE:
                    return 0;                        //return the actual-to-struct index
                case CyPinDataSIOType_v1.RIGHT:
                    return 1;                        //return the actual-to-struct index
                // NONE and unlisted types both give -1, so a non-SIO pin never receives a usable
                // pair index.
                case CyPinDataSIOType_v1.NONE:
                    return -1;                      //invalid index to catch any coding errors
                default:
                    return -1;
            }        
        }

        /// <summary>
        /// Splits thresholds into two groups: the Lvttl and Cmos family gives SINGLE_ENDED, and the
        /// reference-based family (Vohref and the Pre variants) gives DIFFERENTIAL. Unlisted
        /// thresholds default to SINGLE_ENDED.
        /// </summary>
        private static SioInputBuffer ConvertSIOInputBuffer(CyPinDataInputThreshold_v1 threshold)
        {
            switch (threshold)
            {
                case CyPinDataInputThreshold_v1.Lvttl:
                case CyPinDataInputThreshold_v1.LvttlCmos:
                case CyPinDataInputThreshold_v1.LvttlPre4X:
                case CyPinDataInputThreshold_v1.Cmos:
                    return SioInputBuffer.SINGLE_ENDED;
                case CyPinDataInputThreshold_v1.Vohref:
                case CyPinDataInputThreshold_v1.Pre4X:
                case CyPinDataInputThreshold_v1.PreVohref:
                case CyPinDataInputThreshold_v1.PreHalfPre4X:
                case CyPinDataInputThreshold_v1.PreQuarterPre4X:
                case CyPinDataInputThreshold_v1.PreDiffVohref:
                    return SioInputBuffer.DIFFERENTIAL;
                default:
                    return SioInputBuffer.SINGLE_ENDED;
            }
        }
        
        /// <summary>
        /// Chooses the SIO reference source. Pre4X and PreDiffVohref are differential in
        /// ConvertSIOInputBuffer, yet they still reference VCC_IO here. Only Vohref, PreVohref,
        /// PreHalfPre4X and PreQuarterPre4X select VOHREF.
        /// </summary>
        private static SioRefSel ConvertSIORefSelSetting(CyPinDataInputThreshold_v1 threshold)
        {
            switch (threshold)
            {
                case CyPinDataInputThreshold_v1.Lvttl:
                case CyPinDataInputThreshold_v1.LvttlCmos:
                case CyPinDataInputThreshold_v1.Cmos:
                case CyPinDataInputThreshold_v1.LvttlPre4X:
                case CyPinDataInputThreshold_v1.Pre4X:
                case CyPinDataInputThreshold_v1.PreDiffVohref:
                    return SioRefSel.VCC_IO;
                case CyPinDataInputThreshold_v1.Vohref:
                case CyPinDataInputThreshold_v1.PreVohref:
                case CyPinDataInputThreshold_v1.PreHalfPre4X:
                case CyPinDataInputThreshold_v1.PreQuarterPre4X:
                    return SioRefSel.VOHREF;
                default:
                    return SioRefSel.VCC_IO;
            }
        }
        
        /// <summary>
        /// Chooses the SIO trip-point multiplier. Only the Pre4X family (Pre4X, PreHalfPre4X,
        /// PreQuarterPre4X) gives 0.5. For example, PreHalfPre4X gives DIFFERENTIAL, VOHREF and
        /// MULTIPLIER_0_5.
        /// </summary>
        private static SioVtrip ConvertSIOVTrip(CyPinDataInputThreshold_v1 threshold)
        {
            switch (threshold)
            {
                case CyPinDataInputThreshold_v1.Lvttl:
                case CyPinDataInputThreshold_v1.LvttlCmos:
                case CyPinDataInputThreshold_v1.Cmos:
                case CyPinDataInputThreshold_v1.Vohref:
                case CyPinDataInputThreshold_v1.PreVohref:
                case CyPinDataInputThreshold_v1.PreDiffVohref:
                case CyPinDataInputThreshold_v1.LvttlPre4X:
                    //for SIO, LVTTL is 0.4*Vddio1
                    return SioVtrip.MULTIPLIER_0_4_OR_1;
                case CyPinDataInputThreshold_v1.Pre4X:
                case CyPinDataInputThreshold_v1.PreHalfPre4X:
                case CyPinDataInputThreshold_v1.PreQuarterPre4X:
                    return SioVtrip.MULTIPLIER_0_5;                    
                // Unlisted thresholds get the same multiplier as the Lvttl and Cmos group.
                default:
                    //for SIO, LVTTL is 0.4*Vddio1
                    return SioVtrip.MULTIPLIER_0_4_OR_1;
            }
        }
    }
}
