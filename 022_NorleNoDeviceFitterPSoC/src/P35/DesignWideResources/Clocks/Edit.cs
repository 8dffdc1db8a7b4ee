/*
 * Defines three chip-scope clock entries for the P35 design-wide clock model: a crystal clock, a
 * digital-signal clock and the master clock. Each builds its starting values in a static
 * CreateDefaults that is passed to the CyP35ClockInfo base constructor. Each then overrides the
 * base's hooks for extra config properties, adjusting v0 data before loading, accuracy
 * calculation, solving, design-rule checks and editor cloning. The crystal solves to its own
 * desired period with no source, and the digital signal copies the desired period of the clock it
 * references. The master clock either multiplies its source's actual period by a fixed divider or
 * asks an auto solver for a divisor. CloneForEditor goes through copy constructors that build new
 * property objects for each class's own config properties.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    /// <summary>
    /// Crystal clock entry: it is created disabled and is solved from its own desired period with
    /// no source. Its two extra persisted accuracy values become the clock's reported plus and
    /// minus accuracy.
    /// </summary>
    [DebuggerDisplay("{ToString()}")]
    internal class CyClockInfoXTAL_32KHZ : CyP35ClockInfo
    {
        #region Constants

        private const string NAME                                = "XTAL 32kHz";
        /// <summary>
        /// Exposes NAME at internal visibility for other code in the assembly.
        /// </summary>
        internal const string pvt_NAME                           = NAME;
        private const string HDL_NAME                            = "XTAL_32KHZ";   // This string does not need localization
        /// <summary>
        /// Passed to the base constructor as this clock's guid.
        /// </summary>
        public const string GUID                                 = "EC9D9168-D68F-4573-AC21-F93D3BF005CD";

        /// <summary>
        /// Handed to CreateDefaults as desiredFreq and desiredUnit; the unit is a code interpreted
        /// by the base.
        /// </summary>
        public const double DEFAULT_DESIRED_FREQ                 = 32.768;
        public const byte DEFAULT_DESIRED_UNIT                   = 3;

        // Constants for "config properties" - these will be saved and written to files
        private const string CLK_KEY_CRYSTAL_PLUS_AC             = "xtal_plus_crystal_acuracy_name";   // This string does not need localization
        /// <summary>
        /// Keys under which the two crystal accuracy values are stored and looked up in the clock's
        /// config. The keys are distinct strings, so each value is kept separately.
        /// </summary>
        private const string CLK_KEY_CRYSTAL_MINUS_AC            = "xtal_minus_Crystal_acuracy_name";  // This string does not need localization
        #endregion

        #region Properties

        /// <summary>
        /// InstantiateConfigProperties creates this with value 0, and the copy constructor copies
        /// it. UpdateCalculatedAccuracy copies it into the base's PlusAccuracyPercent.
        /// </summary>
        private CyClockInfoDoubleProperty m_crystalPlusAccuracyProp;
        /// <summary>
        /// Counterpart of m_crystalPlusAccuracyProp, copied into MinusAccuracyPercent.
        /// </summary>
        private CyClockInfoDoubleProperty m_crystalMinusAccuracyProp;

        #endregion

        #region ICyClockInfo

        public override bool IsSyncWithMasterClockSettable { get { return false; } }

        /// <summary>
        /// Both accuracy properties are yielded whatever onlyPersistedProperties says, so they
        /// appear in every enumeration of derived properties.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> GetDerivedConfigProperties(bool onlyPersistedProperties)
        {
            yield return m_crystalPlusAccuracyProp;
            yield return m_crystalMinusAccuracyProp;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Gives chip scope, master derive type, divider 0, no source and zero accuracy. isEnabled
        /// is true here, but the public constructor turns the clock off right afterwards.
        /// </summary>
        private static CyP35ClockInfoDefaults CreateDefaults()
        {
            return new CyP35ClockInfoDefaults(
                name: NAME, netlistName: HDL_NAME, 
                isSyncWithMasterClock : false,
                scope : CyClockScope.Chip, 
                deriveType : CyClockDeriveType.Master, 
                divider : 0, 
                desiredFreq : DEFAULT_DESIRED_FREQ,
                desiredUnit : DEFAULT_DESIRED_UNIT, 
                srcClkId : string.Empty, 
                srcClkName : string.Empty, 
                plusAccuracyPercent : 0, 
                minusAccuracyPercent : 0,
                isEnabled : true, 
                checkTolerance : false, 
                placement : CyClockPlacement.Device);
        }
        /// <summary>
        /// The accuracy properties are created as soon as the base constructor returns, before
        /// anything can read CrystalPlusAccuracyPercent. Enabled is then forced false over the
        /// defaults' isEnabled of true.
        /// </summary>
        public CyClockInfoXTAL_32KHZ()
            :base(
                guid: GUID, name: NAME, netlistName: HDL_NAME, defaults: CreateDefaults())
        {
            // Instantiate the Config Properties
            InstantiateConfigProperties();

            // Always disable this clock
            Enabled = false;
        }
        /// <summary>
        /// Used by CloneForEditor. It builds new accuracy property objects from the source's
        /// instead of calling InstantiateConfigProperties, so the copy starts from the source's
        /// property objects without sharing them.
        /// </summary>
        private CyClockInfoXTAL_32KHZ(CyClockInfoXTAL_32KHZ src)
            : base(src)
        {
            m_crystalPlusAccuracyProp  = new CyClockInfoDoubleProperty(src.m_crystalPlusAccuracyProp);
            m_crystalMinusAccuracyProp = new CyClockInfoDoubleProperty(src.m_crystalMinusAccuracyProp);
        }
        private void InstantiateConfigProperties()
        {
            // Config Properties
            m_crystalPlusAccuracyProp  = new CyClockInfoDoubleProperty(CLK_KEY_CRYSTAL_PLUS_AC , 0);
            m_crystalMinusAccuracyProp = new CyClockInfoDoubleProperty(CLK_KEY_CRYSTAL_MINUS_AC, 0);
        }
        #endregion

        #region ICyDesginWideReource

        /// <summary>
        /// Setting this changes the clock's reported accuracy only when UpdateCalculatedAccuracy
        /// next runs.
        /// </summary>
        public double CrystalPlusAccuracyPercent
        {
            get { return m_crystalPlusAccuracyProp.Value; }
            set { m_crystalPlusAccuracyProp.Value = value; }
        }
        public double CrystalMinusAccuracyPercent
        {
            get { return m_crystalMinusAccuracyProp.Value; }
            set { m_crystalMinusAccuracyProp.Value = value; }
        }
        /// <summary>
        /// The crystal can be switched off, cannot be fed by source-only clocks and has fixed
        /// placement. It passes all three reference-selection checks below.
        /// </summary>
        public override bool CanBeDisabled { get { return true; } }
        public override bool CanBeDrivenBySourceOnlyClocks { get { return false; } }
        public override bool CanConfigurePlacement { get { return false; } }
        public override bool IsValidDesignWideReferenceSelection() { return true; }
        public override bool IsValidNewLocalReferenceSelection() { return true; }
        public override bool IsValidExistingLocalReferenceSelection() { return true; }
        /// <summary>
        /// For v0 data, fixed name and netlist_name entries are stored into clockConfig before the
        /// base call, so the base loading sees this class's names. Other versions go straight to
        /// the base.
        /// </summary>
        protected override void FixupDWRDataBeforeLoading(CyClockInfoDWRVersion dwrVersion, CyP35ClockModel model, CyDictionary<string, CyResourceEntry> clockConfig)
        {
            switch (dwrVersion)
            {
                case CyClockInfoDWRVersion.v0:
                    new CyClockInfoStringProperty("name", NAME).StoreValue(clockConfig);
                    new CyClockInfoStringProperty("netlist_name", HDL_NAME).StoreValue(clockConfig);
                    break;
            }
            base.FixupDWRDataBeforeLoading(dwrVersion, model, clockConfig);
        }

        #endregion

        #region Derived Classes and Private Member Methods

        /// <summary>
        /// The desired period is not persisted for this clock.
        /// </summary>
        protected override bool DesiredPeriodShouldBePersisted { get { return false; } }

        public override bool IsToleranceUsed { get { return false; } }
        /// <summary>
        /// Copies the crystal accuracies into the base's accuracy; for example, crystal values 0.01
        /// and 0.02 give the clock +0.01 and -0.02 percent. The model argument is not used.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(CyP35ClockModel model)
        {
            PlusAccuracyPercent = CrystalPlusAccuracyPercent;
            MinusAccuracyPercent = CrystalMinusAccuracyPercent;
        }

        /// <summary>
        /// Clears every part of the solution, period included, because PerformSolve_v1 sets the
        /// whole solution again from DesiredPeriod.
        /// </summary>
        public override void ResetSolution()
        {
            ClearSolution(true, CyClkSolutionParts.Everything);
        }

        /// <summary>
        /// The solution has an empty source id and name and divider 0, so it references no upstream
        /// clock, and its waveform stays undefined.
        /// </summary>
        protected override void PerformSolve_v1(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            // Period was already computed, "solution" copies those results
            SetSolution(string.Empty, string.Empty, 0, DesiredPeriod, CyClockWaveform.Undefined);
        }
        /// <summary>
        /// v2 solving is the same as v1 for this clock.
        /// </summary>
        protected override void PerformSolve_v2(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            PerformSolve_v1(model, sortedClocks);
        }
        /// <summary>
        /// A disabled crystal gets no checks. When DRC_NotFasterThanDevice returns true, the
        /// auto-start check is skipped; otherwise DRC_IsAutoStartedSrcAutoStarted runs last.
        /// </summary>
        public override void CheckDRCs(CyP35ClockModel model, CyElabInfo info)
        {
            if (!Enabled) { return; }

            // If this is the final signal, we don't care about ref properies.
            if (DRC_NotFasterThanDevice(model)) { return; }

            DRC_IsAutoStartedSrcAutoStarted(model);
        }
        /// <summary>
        /// The editor works on a separate object with its own accuracy property objects.
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            CyClockInfoXTAL_32KHZ cloned = new CyClockInfoXTAL_32KHZ(this);
            return cloned;
        }
        #endregion
    }

    /// <summary>
    /// Entry for a digital signal used as a clock. It takes its source clock's desired period and
    /// fails every reference check, so it can never serve as another clock's reference. Its
    /// design-rule checks end by requiring the signal to exist in the design.
    /// </summary>
    [DebuggerDisplay("{ToString()}")]
    internal class CyClockInfoDIG_SIG : CyP35ClockInfo
    {
        #region Constants

        // this class is hardcoded to reference the digital_signal routing resource
        private const string NAME                = "Digital Signal";
        /// <summary>
        /// Exposes NAME at internal visibility for other code in the assembly.
        /// </summary>
        internal const string pvt_NAME           = NAME;

        private const string HDL_NAME            = "Digital_Signal"; // This string does not need localization

        /// <summary>
        /// The same string literal is listed as a legal master source in
        /// CyClockInfoMasterClock.DRC_MasterReferenceIsLegal.
        /// </summary>
        public const string GUID                 = "1F7CF08C-1B36-4851-9441-035049A4211B";        // GUID of the digital_signal "clock" in the user interface

        #endregion

        #region Constructors

        /// <summary>
        /// Desired frequency, unit and source are all empty or zero here; the four-argument
        /// constructor replaces them after construction.
        /// </summary>
        private static CyP35ClockInfoDefaults CreateDefaults()
        {
            return new CyP35ClockInfoDefaults(
                name: NAME, netlistName: HDL_NAME, 
                isSyncWithMasterClock : false,
                scope : CyClockScope.Chip, 
                deriveType : CyClockDeriveType.Master, 
                divider : 0, 
                desiredFreq : 0,
                desiredUnit : 0, 
                srcClkId : string.Empty, 
                srcClkName : string.Empty, 
                plusAccuracyPercent : 0, 
                minusAccuracyPercent : 0,
                isEnabled : true, 
                checkTolerance : false, 
                placement : CyClockPlacement.Device);
        }
        /// <summary>
        /// isEnabled replaces the defaults' isEnabled of true.
        /// </summary>
        public CyClockInfoDIG_SIG(bool isEnabled)
            :base(
                guid: GUID, name: NAME, netlistName: HDL_NAME, defaults: CreateDefaults())
        {
            // These properties are persisted, aren't included above 
            this.Enabled = isEnabled;
        }
        /// <summary>
        /// Starts disabled through this(false), then writes the source id and name and the desired
        /// frequency and unit straight into the base's property objects.
        /// </summary>
        public CyClockInfoDIG_SIG(double desiredFreq, byte desiredUnit, 
                                  string srcClkID, string srcClkName)
            : this(false)
        {
            m_srcClkID.Value = srcClkID;
            m_srcClkName.Value = srcClkName;
            m_desiredFreq.Value = desiredFreq;
            m_desiredUnit.Value = desiredUnit;
        }
        /// <summary>
        /// The parameterless form is a disabled clock with the default values.
        /// </summary>
        public CyClockInfoDIG_SIG()
            : this(false)
        {

        }
        /// <summary>
        /// Copies only base state, since this class has no config properties of its own.
        /// </summary>
        private CyClockInfoDIG_SIG(CyClockInfoDIG_SIG src)
            :base(src)
        {
        }

        #endregion

        #region CyClockInfo

        /// <summary>
        /// No extra config properties, persisted or not.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> GetDerivedConfigProperties(bool onlyPersistedProperties) { yield break; }

        public override bool IsSyncWithMasterClockSettable { get { return false; } }

        #endregion

        #region ICyDesginWideReource

        /// <summary>
        /// The input signal is whatever clock name is stored as the source; DebuggerDisplay shows
        /// the same value.
        /// </summary>
        public string InputSignalName { get { return SrcClkName; } }
        public override bool CanBeDisabled                          { get { return true; } }
        public override bool CanBeDrivenBySourceOnlyClocks          { get { return true; } }
        public override bool CanConfigurePlacement                  { get { return false; } }
        /// <summary>
        /// All five reference checks return false, so this clock never passes as a design-wide or
        /// local reference.
        /// </summary>
        public override bool IsValidDesignWideReferenceSelection()  { return false; }
        public override bool IsValidNewLocalReferenceSelection()    { return false; }
        public override bool IsValidExistingLocalReferenceSelection()   { return false; }
        protected internal override bool IsLegalDesignWideReference() { return false; }
        protected internal override bool IsLegalLocalReference()    { return false; }
        /// <summary>
        /// For v0 data, fixed name and netlist_name entries are stored into clockConfig before the
        /// base call, so the base loading sees this class's names. Other versions go straight to
        /// the base.
        /// </summary>
        protected override void FixupDWRDataBeforeLoading(CyClockInfoDWRVersion dwrVersion, CyP35ClockModel model, CyDictionary<string, CyResourceEntry> clockConfig)
        {
            switch (dwrVersion)
            {
                case CyClockInfoDWRVersion.v0:
                    new CyClockInfoStringProperty("name", NAME).StoreValue(clockConfig);
                    new CyClockInfoStringProperty("netlist_name", HDL_NAME).StoreValue(clockConfig);
                    break;
            }
            base.FixupDWRDataBeforeLoading(dwrVersion, model, clockConfig);
        }
        #endregion

        #region Derived Classes and Private Member Methods

        public override bool IsToleranceUsed { get { return false; } }
        /// <summary>
        /// Accuracy comes from the referenced clock through the base helper
        /// SetAccuracyBasedOnRefClk.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(CyP35ClockModel model)
        {
            SetAccuracyBasedOnRefClk(this, model);
        }
        public override void ResetSolution()
        {
            ClearSolution(true, CyClkSolutionParts.Everything);
        }

        protected override void PerformSolve_v1(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            // we can be here for one of two reasons:
            // 1) Creating a new digital_signal clock section
            //    In this case, we must have a valid input signal, but it might not be enabled, or running
            // 2) Wake up from sleeping time around an input clock change
            //    In this case, we may not have a valid input signal, all other state is still valid.

            var period = CyFrequency.FreqToPeriod(CyFrequency.UndefinedFreq.FreqValue, CyFrequency.UndefinedFreq.Unit);

            // The fallback period is that of the undefined frequency. A source the model knows
            // replaces it with that clock's desired period, not its actual period. For example, a
            // known source with desired period 10 gives DesiredPeriod 10 and a solution of divider
            // 0 and period 10 pointing at the source.
            if (model.IsKnownClockID(SrcClkID))
            {
                period = model.GetClockDesiredPeriod(SrcClkID);
            }

            // DesiredPeriod is written before SetSolution, so the stored desired value and the
            // solution's period agree.
            DesiredPeriod = period;
            SetSolution(SrcClkID, SrcClkName, 0, DesiredPeriod, CyClockWaveform.Undefined); 
        }
        protected override void PerformSolve_v2(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            PerformSolve_v1(model, sortedClocks);
        }
        /// <summary>
        /// Checks stop at the first one that returns true, and a disabled clock skips all of them.
        /// The reference checks come first, so a missing, disabled or failing source is reported
        /// before speed or auto-start.
        /// </summary>
        public override void CheckDRCs(CyP35ClockModel model, CyElabInfo info)
        {
            if (!Enabled) { return; }
            if (DRC_ReferenceExists(model)) { return; }
            if (DRC_ReferenceEnabled(model)) { return; }
            if (DRC_ReferenceHasError(model)) { return; }

            // If this is the final signal, we don't care about ref properies.
            if (DRC_NotFasterThanDevice(model)) { return; }

            // DRC_RefSignalExistsInDesign runs only when every earlier check returned false.
            if (DRC_IsAutoStartedSrcAutoStarted(model)) { return; }

            // The signal being routed must exist in the final design
            // In almost all cases when turning off the digital signal, this will actually be an error
            base.DRC_RefSignalExistsInDesign(model, info);
        }
        public override CyClockInfo CloneForEditor()
        {
            // The copy constructor carries over only base state.
            CyClockInfoDIG_SIG cloned = new CyClockInfoDIG_SIG(this);
            return cloned;
        }
        /// <summary>
        /// Appends " InputSignalName=" and the source clock name to the debugger text.
        /// </summary>
        protected override void DebuggerDisplay(StringBuilder sb)
        {
            sb.Append(" InputSignalName=");
            sb.Append(InputSignalName);
        }

        #endregion

    }
    

    /// <summary>
    /// Master clock entry: it cannot be disabled, and its defaults mark it synced with the master
    /// clock. It solves either by multiplying its source's actual period by a fixed divider or by
    /// searching for a divisor toward a desired frequency, depending on which constructor built it.
    /// </summary>
    [DebuggerDisplay("{ToString()}")]
    internal class CyClockInfoMasterClock : CyP35ClockInfo
    {
        #region Constants

        /// <summary>
        /// Default source identifier; DRC_MasterReferenceIsLegal also accepts it as a legal source.
        /// </summary>
        private const string DEFAULT_SOURCE_ID    = "39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D";
        private const string DEFAULT_SOURCE_NAME  = "PLL_OUT"; // This string does not need localization
        /// <summary>
        /// Used by the parameterless constructor and by CreateDefaults.
        /// </summary>
        private const uint DEFAULT_DIVIDER        = 1;
        private const bool DEFAULT_CREATED_WITH_DIVIDER = true;

        /// <summary>
        /// Passed to the base constructor as this clock's guid.
        /// </summary>
        public const string GUID                  = "61737EF6-3B74-48f9-8B91-F7473A442AE7";        // GUID of the new Clock Resource Type

        // This "CyAssignableClock" will be generated for the master clock since this class does not set the Assignable property
        private const string NAME                 = "MASTER_CLK";                                  // Initial unique clock name
        internal const string pvt_NAME            = NAME;

        // Constants for "config properties" - these will be saved and written to files
        private const string CLK_KEY_DIVIDER_USED = "master_divider_used";  // This string does not need localization

        #endregion

        #region Properties

        /// <summary>
        /// Persisted flag recording which constructor built the clock: true for the divider form
        /// and false for the desired-frequency form. UsingDivider reads it to choose the solve path
        /// and to decide what ResetSolution keeps.
        /// </summary>
        private CyClockInfoBoolProperty m_createdWithDividerProp;

        #endregion

        #region ICyClockInfo

        public override bool IsSyncWithMasterClockSettable { get { return false; } }

        /// <summary>
        /// The divider flag is yielded for every call, whatever onlyPersistedProperties says.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> GetDerivedConfigProperties(bool onlyPersistedProperties) 
        { 
            yield return m_createdWithDividerProp;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The netlist name equals the display name. Divider 1 and the default source are set here,
        /// and the desired frequency stays 0 until the desired-frequency constructor writes it.
        /// </summary>
        private static CyP35ClockInfoDefaults CreateDefaults()
        {
            return new CyP35ClockInfoDefaults(
                name: NAME, netlistName: NAME, 
                isSyncWithMasterClock : true,
                scope : CyClockScope.Chip, 
                deriveType : CyClockDeriveType.Master, 
                divider : DEFAULT_DIVIDER, 
                desiredFreq : 0,
                desiredUnit : 0, 
                srcClkId : DEFAULT_SOURCE_ID,
                srcClkName : DEFAULT_SOURCE_NAME, 
                plusAccuracyPercent : 0, 
                minusAccuracyPercent : 0,
                isEnabled : true, 
                checkTolerance : false, 
                placement : CyClockPlacement.Device);
        }
        /// <summary>
        /// Chains to the divider constructor, so a default master clock divides its default source
        /// by 1 and has UsingDivider true.
        /// </summary>
        public CyClockInfoMasterClock()
            : this(DEFAULT_SOURCE_ID, DEFAULT_SOURCE_NAME, DEFAULT_DIVIDER)
        {

        }
        /// <summary>
        /// The divider flag is set false, so solving searches for a divisor that reaches the
        /// desired frequency. The divider property is not written here.
        /// </summary>
        public CyClockInfoMasterClock(string srcClkId, string lastKnownSrcClkName, double desiredFreq, byte freqUnit)
            :base(
                guid: GUID, name: NAME, netlistName: NAME, defaults: CreateDefaults())
        {
            // Instantiate the Config Properties
            InstantiateConfigProperties();

            m_srcClkID.Value = srcClkId;
            m_srcClkName.Value = lastKnownSrcClkName;
            m_desiredFreq.Value = desiredFreq;
            m_desiredUnit.Value = freqUnit;
            m_createdWithDividerProp.Value = false;
        }
        /// <summary>
        /// The divider flag is set true, so solving multiplies the source's actual period by this
        /// divider. For example, divider 4 on a source period of 25 gives period 100.
        /// </summary>
        public CyClockInfoMasterClock(string srcClkId, string lastKnownSrcClkName, uint divider)
            : base(
            guid: GUID, name: NAME, netlistName: NAME, defaults: CreateDefaults())
        {
            // Instantiate the Config Properties
            InstantiateConfigProperties();

            m_srcClkID.Value = srcClkId;
            m_srcClkName.Value = lastKnownSrcClkName;
            m_divider.Value = divider;
            m_createdWithDividerProp.Value = true;
        }
        /// <summary>
        /// Copies the divider flag into a new property object, so the copy and the original never
        /// share it.
        /// </summary>
        public CyClockInfoMasterClock(CyClockInfoMasterClock other)
            :base(other)
        {
            m_createdWithDividerProp = new CyClockInfoBoolProperty(other.m_createdWithDividerProp);
        }
        /// <summary>
        /// The flag starts false; the public constructors that call this then write the value they
        /// need.
        /// </summary>
        private void InstantiateConfigProperties()
        {
            // Config Properties
            m_createdWithDividerProp = new CyClockInfoBoolProperty(CLK_KEY_DIVIDER_USED,        false);
        }

        #endregion

        #region ICyDesginWideReource

        public bool UsingDivider
        {
            get { return m_createdWithDividerProp.Value; }
        }
        /// <summary>
        /// The master clock cannot be disabled or fed by source-only clocks. It is valid as a
        /// design-wide or new local reference, but not as an existing local reference.
        /// </summary>
        public override bool CanBeDisabled { get { return false; } }
        public override bool CanBeDrivenBySourceOnlyClocks { get { return false; } }
        public override bool CanConfigurePlacement { get { return false; } }
        public override bool IsValidDesignWideReferenceSelection() { return true; }
        public override bool IsValidNewLocalReferenceSelection() { return true; }
        public override bool IsValidExistingLocalReferenceSelection() { return false; }

        #endregion

        #region Derived Classes and Private Member Methods

        public override bool IsToleranceUsed { get { return false; } }
        protected override void UpdateCalculatedAccuracy(CyP35ClockModel model)
        {
            SetAccuracyBasedOnRefClk(this, model);
        }

        /// <summary>
        /// The Period bit is removed from Everything and then, without a divider, added back. So a
        /// divided master keeps its period, while any other master has every part cleared.
        /// </summary>
        public override void ResetSolution()
        {
            CyClkSolutionParts solParts = CyClkSolutionParts.Everything & ~CyClkSolutionParts.Period;

            // If the solution is not divided down from its source, then clear out the period part of the solution as well.
            if (!UsingDivider) { solParts = solParts | CyClkSolutionParts.Period; }
                
            ClearSolution(true, solParts);
        }

        /// <summary>
        /// Solving needs a source the model returns with a positive actual period. Otherwise
        /// nothing is set and the solution is left as it was.
        /// </summary>
        protected override void PerformSolve_v1(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            var src = model.pvt_GetClockById(SrcClkID);

            if (src != null && src.ActualPeriod > 0)
            {
                // Example: a source actual period of 20 with Divider 3 stores divider 3 and period
                // 60.
                if (UsingDivider)
                {
                    // we were configured to use a divider, so just take the input frequency and divide it
                    SetSolution(SrcClkID, SrcClkName, Divider, src.ActualPeriod * Divider, CyClockWaveform.Undefined);
                }
                else if (DesiredPeriod > 0)
                {
                    // With no divider flag and a positive desired period, the v1 auto solver picks
                    // the divider and period. A null result is stored as divider 0 and period 0,
                    // and with no positive desired period nothing is set.
                    CyClkSolutionInfo solution = CyAutoClockSolver_v1.FindDivisor(this, src);
                    if (solution != null)
                    {
                        SetSolution(SrcClkID, SrcClkName, solution.Divider, solution.Period, CyClockWaveform.Undefined);
                    }
                    else
                    {
                        SetSolution(SrcClkID, SrcClkName, 0, 0, CyClockWaveform.Undefined);
                    }
                }
                // else - can't do more work here
            }
            // any way else to handle problems - if desired unit does not match input freq unit then
            // we can't get here, if source is disabled then we can't either.
        }
        /// <summary>
        /// Same flow as PerformSolve_v1; the only difference is that CyAutoClockSolver_v2 does the
        /// divisor search.
        /// </summary>
        protected override void PerformSolve_v2(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            var src = model.pvt_GetClockById(SrcClkID);

            if (src != null && src.ActualPeriod > 0)
            {
                if (UsingDivider)
                {
                    // we were configured to use a divider, so just take the input frequency and divide it
                    SetSolution(SrcClkID, SrcClkName, Divider, src.ActualPeriod * Divider, CyClockWaveform.Undefined);
                }
                else if (DesiredPeriod > 0)
                {
                    CyClkSolutionInfo solution = CyAutoClockSolver_v2.FindDivisor(this, src);
                    if (solution != null)
                    {
                        SetSolution(SrcClkID, SrcClkName, solution.Divider, solution.Period, CyClockWaveform.Undefined);
                    }
                    else
                    {
                        SetSolution(SrcClkID, SrcClkName, 0, 0, CyClockWaveform.Undefined);
                    }
                }
                // else - can't do more work here
            }
            // any way else to handle problems - if desired unit does not match input freq unit then
            // we can't get here, if source is disabled then we can't either.
        }
        /// <summary>
        /// Checks run in a fixed order and stop at the first that returns true. Reference problems
        /// are reported before divider, speed, auto-start and IMO doubler issues, and the
        /// desired-versus-source frequency check runs only when all earlier ones pass.
        /// </summary>
        public override void CheckDRCs(CyP35ClockModel model, CyElabInfo info)
        {
            // This is part of drc "is the input clock specified?"
            if (DRC_Enabled(model)) { return; }
            if (DRC_ReferenceExists(model)) { return; }
            if (DRC_ReferenceEnabled(model)) { return; }
            if (DRC_ReferenceHasError(model)) { return; }
            if (DRC_ReferenceFreqKnown(model)) { return; }
            if (DRC_MasterReferenceIsLegal()) { return; }
            // The divider range is checked whichever solve path the clock uses.
            if (DRC_IllegalMasterClockDivider()) { return; }
            if (DRC_NotFasterThanDevice(model)) { return; }
            if (DRC_IsAutoStartedSrcAutoStarted(model)) { return; }
            if (DRC_MasterMisusingIMODoubler(model)) { return; }
            DRC_DesiredFreqNoFasterThanSourceFreq(model);
        }

        public override CyClockInfo CloneForEditor()
        {
            CyClockInfoMasterClock cloned = new CyClockInfoMasterClock(this);
            return cloned;
        }

        #region NonLocalizable drc methods

        /// <summary>
        /// Warns and returns true when the source has the IMO identifier and that clock has its
        /// doubler on. The fetched clock is cast to CyClockInfoIMO, so the clock under that
        /// identifier must be of that type.
        /// </summary>
        private bool DRC_MasterMisusingIMODoubler(CyP35ClockModel model)
        {
            var imo = "CEF43CFB-0213-49b9-B980-2FFAB81C5B47";
            if (imo == SrcClkID)
            {
                var info = (CyClockInfoIMO)model.pvt_GetClockById(imo);
                if (info.UseDoubler)
                {
                    SetWarning(cyp3fit.DWR_Warning_MasterUsingIMODoubler);
                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// Sets an error on the Divider part and returns true unless SrcClkID exactly matches one
        /// of the four identifiers below. The comparison is ordinal and case-sensitive, so an
        /// identifier differing only in letter case is rejected.
        /// </summary>
        private bool DRC_MasterReferenceIsLegal()
        {
            // master must be IMO, PLL, Digital Signal, or ECO init clock
            string ecoInit = "46B167E3-1786-4598-8688-AACCF18668D4";
            // The same literal as CyClockInfoDIG_SIG.GUID.
            string digSig = "1F7CF08C-1B36-4851-9441-035049A4211B";
            string imo = "CEF43CFB-0213-49b9-B980-2FFAB81C5B47";
            // this default is the resource guid for "pll_out" and is one of the legal guids for master
            string pll_out = DEFAULT_SOURCE_ID;
            if (
                   digSig != SrcClkID
                   && imo  != SrcClkID
                   && ecoInit != SrcClkID
                   && pll_out != SrcClkID
                )
            {
                SetError(
                        cyp3fit.DWR_Error_ReferenceIllegal
                        , CyClkSolutionParts.Divider);
                return true;
            }
            return false;
        }
        /// <summary>
        /// The legal divider range is 1 to 256 inclusive. For example, 0 or 257 records an error on
        /// the Divider part and returns true.
        /// </summary>
        private bool DRC_IllegalMasterClockDivider()
        {
            if (0 == Divider || Divider > 256)
            {
                SetError(
                        cyp3fit.DWR_Error_IllegalMasterClockDivider
                        , CyClkSolutionParts.Divider);
                return true;
            }
            return false;
        }
        #endregion

        #endregion
    }
}
