/*
 * Exposes the P35 clock tree to automation callers. Typed getters wrap one fixed clock entry of
 * the clock model, Configure methods change those entries, and GetSystemClockByName looks clocks
 * up by display name. Most Configure methods follow the same order: read the live model, clone it
 * with CloneForEditor, change the clone, then copy it back with ImportFromEditor. An early error
 * return therefore skips the import and leaves the live model as it was. The design-wide clock
 * methods and the domain methods skip the clone and act on the live model directly. External
 * signals are kept as source-only clocks, which are resolved by name and then added or updated by
 * ConfigureSrcOnlyClk.
 */
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    /// <summary>
    /// Each getter and Configure member below is an explicit implementation of
    /// ICyAutoDwrCategoryClockP35, so it can only be reached through a reference of that interface
    /// type.
    /// </summary>
    internal class CyAutoDwrCategoryClockP35 : CyAutoDwrCategoryClock, ICyAutoDwrCategoryClockP35
    {
        /// <summary>
        /// The model handed to the base class is the one every getter and Configure method later
        /// reads back through GetP35ClockModel.
        /// </summary>
        internal CyAutoDwrCategoryClockP35(NorleNoFramework fwk, CyP35ClockModel model)
            : base(fwk, model)
        {
        }

        /// <summary>
        /// Uses an "as" cast, so it yields null rather than throwing when the base holds a model of
        /// another type.
        /// </summary>
        protected CyP35ClockModel GetP35ClockModel()
        {
            return GetClockModel() as CyP35ClockModel;
        }

        /// <summary>
        /// Resolves a signal name in two steps. First the signal viewer for the clone's project
        /// maps the name to a clock id and a netlist name; an unknown name returns an error with
        /// srcClk set to null. Then the clone's clocks are scanned for a source-only clock with
        /// that id. An Ok result with srcClk still null means the signal exists but has no
        /// source-only clock yet, and the caller must create one.
        /// </summary>
        private CyAutoErr GetSourceOnlyClkInfo(CyP35ClockModel clone, string srcClkName, out string srcClkId, out string srcClkNetListName, out CyP35ClockInfo srcClk)
        {
            // The viewer is disposed when the using block ends, before the clock scan, because
            // only the two names it returned are needed after that.
            using (var viewer = CyClockSourceViewer.CreateSignalViewer(clone.ProjectPath))
            {
                if (!viewer.GetSourceClkInfoFromName(srcClkName, out srcClkId, out srcClkNetListName))
                {
                    srcClk = null;
                    return new CyAutoErr("Signal name, {0}, does not exist.", new object[] { srcClkName });
                }
            }

            // Out parameters must be assigned on every path, so srcClk starts as null here and
            // stays null if the scan finds nothing.
            srcClk = null;
            foreach (var clk in clone.Clocks)
            {
                // Both the scope and the id must match. A clock of another scope with the same id
                // is skipped, and the first match ends the scan.
                if (clk.Scope == NorleNo.Common.Db.GarreTec.CyClockScope.SOURCE_ONLY && clk.Id == srcClkId)
                {
                    srcClk = clk;
                    break;
                }
            }

            return CyAutoErr.Ok;
        }

        /// <summary>
        /// Makes sure a source-only clock for srcClkName exists in the given model with the given
        /// frequency and accuracy, and returns its id through srcClkId for use as a source id. Only
        /// percent accuracy is accepted. Any other unit is rejected before the lookup, with
        /// srcClkId left null. A name that is new to the model leads to a new clock being added. A
        /// name that already has a clock leads to that clock being reconfigured in place.
        /// </summary>
        protected CyAutoErr ConfigureSrcOnlyClk(CyP35ClockModel clone, string srcClkName, 
            double plusAccuracy, double minusAccuracy, CyAutoDwrClockAccuracyUnit accurayUnit,
            double freq, CyAutoDwrClockFrequencyUnit freqUnit,
            out string srcClkId)
        {
            srcClkId = null;
            // The check happens first, so a PPM request fails even when the signal name is valid.
            if (accurayUnit != CyAutoDwrClockAccuracyUnit.Percent)
            {
                return new CyAutoErr("Unsupported accuracy unit: {0}", new object[]{accurayUnit});                
            }

            string srcClkNetListName;
            CyP35ClockInfo srcClk;
            CyAutoErr obj = GetSourceOnlyClkInfo(clone, srcClkName, out srcClkId, out srcClkNetListName, out srcClk);
            if (obj.IsNotOk)
            {
                return obj;
            }

            // A null srcClk with an Ok result means the viewer knows the signal but the model has
            // no source-only clock for it.
            if (srcClk == null)
            {
                // The new clock takes its id and netlist name from the viewer and its display name
                // as the caller passed it. The accuracy values are then set in percent.
                srcClk = new CyClockInfoSourceOnly(srcClkId, srcClkName, srcClkNetListName,
                    freq, ConvertFreqUnit(freqUnit));
                srcClk.PlusAccuracyPercent = plusAccuracy;
                srcClk.MinusAccuracyPercent = minusAccuracy;
                clone.pvt_AddClock(srcClk);
            }
            else
            {
                // An existing clock keeps its own id, display name and netlist name. Only the
                // frequency and the two accuracies are replaced.
                var obj2 = clone.ConfigureSourceOnlyClock(
                    srcClk.Id, srcClk.DisplayName, srcClk.NetlistName,
                    freq, ConvertFreqUnit(freqUnit),
                    plusAccuracy, minusAccuracy);
                if (obj2.IsNotOk)
                {
                    // The model's error is turned into an automation error by CyAutoHost.
                    return CyAutoHost.CreateAutoErr(obj2);
                }
            }

            return CyAutoErr.Ok;
        }

        /// <summary>
        /// Matches exact display strings, so case and spacing must be the same as in the cases
        /// below. Each hit reads the matching interface property, which builds a new wrapper on
        /// every call. An unknown name gives null. A property that yields null is reported with the
        /// same "Unknown system clock" error.
        /// </summary>
        public override CyAutoErr GetSystemClockByName(string clkName, out ICyAutoDwrClock clock)
        {
            // The properties are explicit interface implementations, so they are read through this
            // interface-typed reference of the same object.
            ICyAutoDwrCategoryClockP35 category = this;
            switch (clkName)
            {
                case "BUS_CLK":
                    clock = category.Bus; break;
                case "Digital Signal":
                    clock = category.DigSig; break;
                case "ILO":
                    clock = category.Ilo; break;
                case "IMO":
                    clock = category.Imo; break;
                case "MASTER_CLK":
                    clock = category.Master; break;
                case "PLL_OUT":
                    clock = category.Pll; break;
                case "USB_CLK":
                    clock = category.Usb; break;
                case "XTAL":
                    clock = category.Xtal; break;
                case "XTAL 32kHz":
                    clock = category.Xtal32kHz; break;
                default:
                    clock = null;
                    break;
            }

            if (clock == null)
            {
                return new CyAutoErr("Unknown system clock: {0}.", new object[] { clkName });
            }
            return CyAutoErr.Ok;
        }

        #region ICyAutoDwrCategoryClockP35 Members

        /// <summary>
        /// Looks up a fixed clock id and casts the entry to CyClockInfoXTAL. ConfigureImo,
        /// ConfigurePll and ConfigureMasterClock pair the same id with the name "XTAL". The wrapper
        /// holds the live model, not a clone. An entry of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        ICyAutoDwrClockP35Xtal ICyAutoDwrCategoryClockP35.Xtal
        {
            get
            {
                return SafeCallCustom<CyAutoDwrClockP35Xtal>(
                    delegate
                    {
                        CyP35ClockModel model = GetP35ClockModel();
                        CyClockInfoXTAL info = (CyClockInfoXTAL)model.pvt_GetClockById("46B167E3-1786-4598-8688-AACCF18668D4");
                        return new CyAutoDwrClockP35Xtal(GetFramework(), model, info);
                    });
            }
        }

        /// <summary>
        /// Builds a new XTAL entry from the automation settings instead of editing the current one.
        /// Settings given as nullable values are copied only when they have a value, and
        /// capacitances only when they are not NaN. Anything left unset keeps whatever the
        /// constructor assigned. The two reference levels are the exception: when not given, they
        /// fall back to a level derived from the desired frequency.
        /// </summary>
        private CyClockInfoXTAL ConvertXTal(CyAutoDwrClockP35XtalInfo info, uint timeout)
        {
            CyClockInfoXTAL cloneXTAL = new CyClockInfoXTAL(timeout);
            cloneXTAL.Enabled = info.Enabled;
            // This frequency object is kept because the reference-level default below is computed
            // from it.
            CyFrequency desiredFreq = new CyFrequency(info.Frequency, ConvertFreqUnit(info.FrequencyUnit));
            cloneXTAL.DesiredFrequency = desiredFreq;
            CyUnit plusUnit = ConvertAccuracyUnit(info.AccuracyUnit);
            // One accuracy unit governs both limits. When it maps to PPM, both values go through
            // CyMath.ConvertPPMToPercent. Any other unit is copied unchanged as percent.
            cloneXTAL.PlusAccuracyPercent = (plusUnit == CyUnit.PPM) ? CyMath.ConvertPPMToPercent(info.PlusAccuracy) : info.PlusAccuracy;
            cloneXTAL.MinusAccuracyPercent = (plusUnit == CyUnit.PPM) ? CyMath.ConvertPPMToPercent(info.MinusAccuracy) : info.MinusAccuracy;
            cloneXTAL.EnableFaultRecovery = info.EnableFaultRecovery;
            cloneXTAL.EnableOscillatorVoltagePumps = info.UseOscillatorVoltPumps;

            // An unset UseCustomTimeout leaves the constructor's setting in place rather than
            // forcing false.
            bool? boolValue = info.UseCustomTimeout;
            if (boolValue.HasValue)
            {
                cloneXTAL.UseCustomStabilizationTimeout = boolValue.Value;
            }

            uint? uintValue = info.CustomTimeout;
            if (uintValue.HasValue)
            {
                cloneXTAL.CustomStabilizationTimeUs = uintValue.Value;
            }

            boolValue = info.HaltOnEcoStartupError;
            if (boolValue.HasValue)
            {
                cloneXTAL.HaltOnXTALStartupError = boolValue.Value;
            }
            
            // Copied without a has-value check, unlike most of the neighbouring settings.
            cloneXTAL.EnableAutomaticGainControl = info.EnableAutomaticGainControl;

            boolValue = info.UseCustomReferenceLevel;
            if (boolValue.HasValue)
            {
                cloneXTAL.UseCustomReferenceLevels = boolValue.Value;
            }

            // Computed once and shared by both reference levels. For example, a request of 24 with
            // a MHz unit gives a desiredFreq of 24 MHz, and GetRefLevelForFrequencyMHz receives
            // 24.
            byte defaultRefLevel = CyClockInfoXTAL.GetRefLevelForFrequencyMHz(desiredFreq.GetFrequencyIn(CyFrequency.CyFreqUnits.MHZ));
            
            byte? byteValue = info.CustomReferenceFeedback;
            // The feedback level gets a value in every case, either the caller's byte or the
            // frequency-based default.
            cloneXTAL.CustomFeedbackReferenceLevel = byteValue.HasValue ? byteValue.Value : defaultRefLevel;

            byteValue = info.CustomReferenceWatchdog;
            cloneXTAL.CustomWatchdogReferenceLevel = byteValue.HasValue ? byteValue.Value : defaultRefLevel;

            // NaN stands for "not given" in the double-valued settings.
            if (!double.IsNaN(info.ShuntCapacitance))
            {
                cloneXTAL.ShuntCapacitancePF = info.ShuntCapacitance;
            }

            if (!double.IsNaN(info.LoadCapacitance))
            {
                cloneXTAL.LoadCapacitancePF = info.LoadCapacitance;
            }

            boolValue = info.UseCustomAmplifierGain;
            if (boolValue.HasValue)
            {
                // The gain is set separately below, so a caller can change the flag and the value
                // independently.
                cloneXTAL.UseCustomAMPIADJ = boolValue.Value;
            }

            byteValue = info.CustomAmplifierGain;
            if (byteValue.HasValue)
            {
                cloneXTAL.CustomAMPIADJ = byteValue.Value; 
            }

            return cloneXTAL;
        }

        /// <summary>
        /// Replaces the whole XTAL entry of a clone with one built by ConvertXTal, then imports the
        /// clone into the live model. The timeout given to the constructor is fixed here and cannot
        /// be set from info.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.ConfigureXtal(CyAutoDwrClockP35XtalInfo info)
        {
            CyAutoErr autoErr = SafeCall(
                delegate
                {
                    CyP35ClockModel orgModel = GetP35ClockModel();
                    // All edits go to this clone. The live model only changes at ImportFromEditor,
                    // after every step before it has run.
                    CyP35ClockModel cloneModel = orgModel.CloneForEditor<CyP35ClockModel>();

                    CyClockInfoXTAL cloneXTAL = ConvertXTal(info, 130000u);
                    cloneModel.SetXtalInModel(cloneXTAL);

                    orgModel.ImportFromEditor(cloneModel);
                    return CyAutoErr.Ok;
                });

            return autoErr;
        }

        ICyAutoDwrClockP35Imo ICyAutoDwrCategoryClockP35.Imo
        {
            get
            {
                return SafeCallCustom<CyAutoDwrClockP35Imo>(
                    delegate
                    {
                        CyP35ClockModel model = GetP35ClockModel();
                        CyClockInfoIMO info = (CyClockInfoIMO)model.pvt_GetClockById("CEF43CFB-0213-49b9-B980-2FFAB81C5B47");
                        return new CyAutoDwrClockP35Imo(GetFramework(), model, info);
                    });
            }
        }

        /// <summary>
        /// Handles two kinds of IMO source. Internal selects one of the listed oscillator
        /// frequencies. Xtal and DigSig select an upstream clock by its fixed id and name. An
        /// unsupported value in either switch returns before ImportFromEditor, so the live model
        /// keeps its previous IMO setup.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.ConfigureImo(CyAutoDwrClockP35ImoInfo info)
        {
            CyAutoErr autoErr = SafeCall(delegate
            {
                CyP35ClockModel orgModel = GetP35ClockModel();
                CyP35ClockModel cloneModel = orgModel.CloneForEditor<CyP35ClockModel>();

                // The Internal case uses the ConfigureIMO overload that takes an oscillator. The
                // other sources use the overload that takes a source id and name.
                if (info.ImoSource == CyAutoDwrClockP35ImoInfo.Source.Internal)
                {
                    // imo will be configured from internal oscillator
                    CyIMOOscillator oscillator;
                    switch (info.InternalOscillatorFrequency)
                    {
                        case CyAutoDwrClockP35ImoInfo.OscFreq.IMO_3MHz:
                            oscillator = CyIMOOscillator.IMO_3MHZ; break;
                        case CyAutoDwrClockP35ImoInfo.OscFreq.IMO_6MHz:
                            oscillator = CyIMOOscillator.IMO_6MHZ; break;
                        case CyAutoDwrClockP35ImoInfo.OscFreq.IMO_12MHz:
                            oscillator = CyIMOOscillator.IMO_12MHZ; break;
                        case CyAutoDwrClockP35ImoInfo.OscFreq.IMO_24MHz:
                            oscillator = CyIMOOscillator.IMO_24MHZ; break;
                        case CyAutoDwrClockP35ImoInfo.OscFreq.IMO_48MHz:
                            oscillator = CyIMOOscillator.IMO_48MHZ; break;
                        case CyAutoDwrClockP35ImoInfo.OscFreq.IMO_62MHz:
                            oscillator = CyIMOOscillator.IMO_62MHZ; break;
                        default:
                            // This return leaves the delegate, so the clone is dropped without
                            // being imported.
                            return new CyAutoErr("Unsupported imo oscillator: {0}", new object[] { info.InternalOscillatorFrequency });
                    }

                    cloneModel.ConfigureIMO(oscillator, false);
                }
                else
                {
                    string srcClkId;
                    string srcClkName;
                    // Internal was handled by the branch above, so only Xtal and DigSig are
                    // accepted here.
                    switch (info.ImoSource)
                    {
                        case CyAutoDwrClockP35ImoInfo.Source.Xtal:
                            srcClkId = "46B167E3-1786-4598-8688-AACCF18668D4";
                            srcClkName = "XTAL"; break;
                        case CyAutoDwrClockP35ImoInfo.Source.DigSig:
                            srcClkId = "1F7CF08C-1B36-4851-9441-035049A4211B";
                            srcClkName = "Digital Signal"; break;
                        default:
                            return new CyAutoErr("Unsupported imo source: {0}", new object[] { info.ImoSource });
                    }

                    // The same false flag is passed here as in the internal-oscillator call.
                    cloneModel.ConfigureIMO(srcClkId, srcClkName, false);
                }

                orgModel.ImportFromEditor(cloneModel);
                return CyAutoErr.Ok;
            });
            
            return autoErr;
        }

        /// <summary>
        /// Reads the Digital Signal entry by its fixed id, the same id ConfigureImo pairs with
        /// "Digital Signal", and casts it to CyClockInfoDIG_SIG.
        /// </summary>
        ICyAutoDwrClockP35DigSig ICyAutoDwrCategoryClockP35.DigSig
        {
            get
            {
                return SafeCallCustom<CyAutoDwrClockP35DigSig>(
                    delegate
                    {
                        CyP35ClockModel model = GetP35ClockModel();
                        CyClockInfoDIG_SIG info = (CyClockInfoDIG_SIG)model.pvt_GetClockById("1F7CF08C-1B36-4851-9441-035049A4211B");
                        return new CyAutoDwrClockP35DigSig(GetFramework(), model, info);
                    });
            }
        }

        /// <summary>
        /// This is the only Configure method here that calls WaitForElaborator, and it does so
        /// before SafeCall and before the model is read. Disabling keeps the current frequency and
        /// source and only clears the enabled flag. Enabling first creates or updates the
        /// source-only clock for SignalName in the clone, then points the digital signal at that
        /// clock's id.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.ConfigureDigSig(CyAutoDwrClockP35DigSigInfo info)
        {
            WaitForElaborator(20000);

            CyAutoErr autoErr = SafeCall(delegate
            {
                CyP35ClockModel orgModel = GetP35ClockModel();
                CyP35ClockModel cloneModel = orgModel.CloneForEditor<CyP35ClockModel>();

                if (!info.Enabled)
                {
                    // disable digital signal
                    CyClockInfoDIG_SIG oldSrcOnlyClk = (CyClockInfoDIG_SIG)cloneModel.pvt_GetClockById("1F7CF08C-1B36-4851-9441-035049A4211B");
                    // The entry stores a period, so it is turned back into a frequency value and
                    // unit to reapply it unchanged.
                    CyFrequency oldFrequency = CyFrequency.PeriodToFreq(oldSrcOnlyClk.DesiredPeriod);
                    cloneModel.ConfigureDIG_SIG(false, oldFrequency.FreqValue, oldFrequency.Unit,
                        oldSrcOnlyClk.SrcClkID, oldSrcOnlyClk.SrcClkName);
                }
                else
                {
                    // Despite its name, this variable receives the source-only clock's id from
                    // ConfigureSrcOnlyClk.
                    string srcName;
                    CyAutoErr srcErr = ConfigureSrcOnlyClk(cloneModel, info.SignalName,
                        info.PlusAccuracy, info.MinusAccuracy, info.AccuracyUnit,
                        info.Frequency, info.FrequencyUnit,
                        out srcName);
                    if (srcErr.IsNotOk)
                    {
                        // The source-only clock may already have been added to the clone, but
                        // returning here drops the clone unimported.
                        return srcErr;
                    }

                    // info.Enabled is always true on this branch.
                    cloneModel.ConfigureDIG_SIG(info.Enabled,
                        info.Frequency, ConvertFreqUnit(info.FrequencyUnit),
                        srcName, info.SignalName);
                }

                orgModel.ImportFromEditor(cloneModel);
                return CyAutoErr.Ok;
            });
            return autoErr;
        }

        /// <summary>
        /// Reads the 32 kHz crystal entry by its fixed id and casts it to CyClockInfoXTAL_32KHZ.
        /// </summary>
        ICyAutoDwrClockP35Xtal32kHz ICyAutoDwrCategoryClockP35.Xtal32kHz
        {
            get
            {
                return SafeCallCustom<CyAutoDwrClockP35Xtal32kHz>(
                    delegate
                    {
                        CyP35ClockModel model = GetP35ClockModel();
                        CyClockInfoXTAL_32KHZ info = (CyClockInfoXTAL_32KHZ)model.pvt_GetClockById("EC9D9168-D68F-4573-AC21-F93D3BF005CD");
                        return new CyAutoDwrClockP35Xtal32kHz(GetFramework(), model, info);
                    });
            }
        }

        /// <summary>
        /// Only the enabled flag can be set for this clock. Nothing else in info is applied.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.ConfigureXtal32kHz(CyAutoDwrClockP35Xtal32kHzInfo info)
        {
            CyAutoErr autoErr = SafeCall(delegate
            {
                CyP35ClockModel orgModel = GetP35ClockModel();
                CyP35ClockModel cloneModel = orgModel.CloneForEditor<CyP35ClockModel>();

                cloneModel.ConfigureXTAL_32KHZ(info.Enabled);

                orgModel.ImportFromEditor(cloneModel);
                return CyAutoErr.Ok;
            });

            return autoErr;
        }

        /// <summary>
        /// Reads the PLL entry by its fixed id, the same id ConfigureMasterClock pairs with
        /// "PLL_OUT".
        /// </summary>
        ICyAutoDwrClockP35Pll ICyAutoDwrCategoryClockP35.Pll
        {
            get
            {
                return SafeCallCustom<CyAutoDwrClockP35Pll>(
                    delegate
                    {
                        CyP35ClockModel model = GetP35ClockModel();
                        CyClockInfoPLL info = (CyClockInfoPLL)model.pvt_GetClockById("39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D");
                        return new CyAutoDwrClockP35Pll(GetFramework(), model, info);
                    });
            }
        }

        /// <summary>
        /// Mirrors ConfigureDigSig. Disabling reapplies the PLL's current source and frequency with
        /// the flag cleared. Enabling picks an IMO, Digital Signal or XTAL source by fixed id and
        /// name, with the requested frequency. ConfigurePLL takes the source before the frequency,
        /// the reverse of ConfigureDIG_SIG.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.ConfigurePll(CyAutoDwrClockP35PllInfo info)
        {
            CyAutoErr autoErr = SafeCall(delegate
            {
                CyP35ClockModel orgModel = GetP35ClockModel();
                CyP35ClockModel cloneModel = orgModel.CloneForEditor<CyP35ClockModel>();
                if (!info.Enabled)
                {
                    // disable PLL
                    CyClockInfoPLL oldPll = (CyClockInfoPLL)cloneModel.pvt_GetClockById("39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D");
                    // Turns the stored period back into a frequency so the disabled PLL keeps its
                    // previous target.
                    CyFrequency oldFrequency = CyFrequency.PeriodToFreq(oldPll.DesiredPeriod);
                    cloneModel.ConfigurePLL(false, oldPll.SrcClkID, oldPll.SrcClkName,
                        oldFrequency.FreqValue, oldFrequency.Unit);
                }
                else
                {
                    string clkId, clkName;
                    switch (info.PllSource)
                    {
                        case CyAutoDwrClockP35PllInfo.Source.Imo:
                            clkId = "CEF43CFB-0213-49b9-B980-2FFAB81C5B47";
                            clkName = "IMO";
                            break;
                        case CyAutoDwrClockP35PllInfo.Source.DigSig:
                            clkId = "1F7CF08C-1B36-4851-9441-035049A4211B";
                            clkName = "Digital Signal";
                            break;
                        case CyAutoDwrClockP35PllInfo.Source.Xtal:
                            clkId = "46B167E3-1786-4598-8688-AACCF18668D4";
                            clkName = "XTAL";
                            break;
                        default:
                            // An unsupported source returns before the import, so the PLL stays as
                            // it was.
                            return new CyAutoErr("Unsupported pll source: {0}.",
                                new object[] { info.PllSource });
                    }

                    cloneModel.ConfigurePLL(info.Enabled, 
                        clkId, clkName,
                        info.Frequency, ConvertFreqUnit(info.FrequencyUnit));
                }

                orgModel.ImportFromEditor(cloneModel);
                return CyAutoErr.Ok;
            });

            return autoErr;
        }

        /// <summary>
        /// Reads the master clock entry by its fixed id and casts it to CyClockInfoMasterClock.
        /// </summary>
        ICyAutoDwrClockP35Master ICyAutoDwrCategoryClockP35.Master
        {
            get
            {
                return SafeCallCustom<CyAutoDwrClockP35Master>(
                    delegate
                    {
                        CyP35ClockModel model = GetP35ClockModel();
                        CyClockInfoMasterClock info = (CyClockInfoMasterClock)model.pvt_GetClockById("61737EF6-3B74-48f9-8B91-F7473A442AE7");
                        return new CyAutoDwrClockP35Master(GetFramework(), model, info);
                    });
            }
        }

        /// <summary>
        /// Picks one of four upstream clocks, then sets the master clock either by divider or by
        /// target frequency. A nonzero Divider wins and Frequency is ignored. For example, Divider
        /// 2 uses the divider overload, while Divider 0 with 24 MHz uses the frequency overload.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.ConfigureMasterClock(CyAutoDwrClockP35MasterInfo info)
        {
            CyAutoErr autoErr = SafeCall(delegate
            {
                CyP35ClockModel orgModel = GetP35ClockModel();
                CyP35ClockModel cloneModel = orgModel.CloneForEditor<CyP35ClockModel>();

                string srcClkId, srcClkName;
                switch (info.MasterSource)
                {
                    case CyAutoDwrClockP35MasterInfo.Source.DigSig:
                        srcClkId = "1F7CF08C-1B36-4851-9441-035049A4211B";
                        srcClkName = "Digital Signal";
                        break;
                    case CyAutoDwrClockP35MasterInfo.Source.Imo:
                        srcClkId = "CEF43CFB-0213-49b9-B980-2FFAB81C5B47";
                        srcClkName = "IMO";
                        break;
                    case CyAutoDwrClockP35MasterInfo.Source.Pll:
                        srcClkId = "39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D";
                        srcClkName = "PLL_OUT";
                        break;
                    case CyAutoDwrClockP35MasterInfo.Source.Xtal:
                        srcClkId = "46B167E3-1786-4598-8688-AACCF18668D4";
                        srcClkName = "XTAL";
                        break;
                    default:
                        return new CyAutoErr("Unsupported master source: {0}.",
                            new object[] { info.MasterSource });
                }

                // Zero is the marker for "no divider given"; it is not a real divider value.
                if (info.Divider != 0)
                {
                    cloneModel.ConfigureMasterClk(srcClkId, srcClkName, info.Divider);
                }
                else
                {
                    cloneModel.ConfigureMasterClk(srcClkId, srcClkName, info.Frequency,
                        ConvertFreqUnit(info.FrequencyUnit));
                }

                orgModel.ImportFromEditor(cloneModel);
                return CyAutoErr.Ok;
            });

            return autoErr;
        }

        /// <summary>
        /// Reads the ILO entry by its fixed id and casts it to CyClockInfoILO.
        /// </summary>
        ICyAutoDwrClockP35Ilo ICyAutoDwrCategoryClockP35.Ilo
        {
            get
            {
                return SafeCallCustom<CyAutoDwrClockP35Ilo>(
                     delegate
                     {
                         CyP35ClockModel model = GetP35ClockModel();
                         CyClockInfoILO info = (CyClockInfoILO)model.pvt_GetClockById("315365C3-2E3E-4f04-84A2-BB564A173261");
                         return new CyAutoDwrClockP35Ilo(GetFramework(), model, info);
                     });
            }
        }

        /// <summary>
        /// Maps the requested value to one of three oscillators and reapplies the ILO as enabled.
        /// The three flags passed after the oscillator are one-hot and match it. For example, kHz33
        /// gives false, true, false.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.ConfigureIlo(CyAutoDwrClockP35IloInfo info)
        {
            CyAutoErr autoErr = SafeCall(delegate
            {
                CyP35ClockModel orgModel = GetP35ClockModel();
                CyP35ClockModel cloneModel = orgModel.CloneForEditor<CyP35ClockModel>();

                CyILOOscillator oscillator;
                switch (info.IloValue)
                {
                    case CyAutoDwrClockP35IloInfo.Value.kHz1:
                        oscillator = CyILOOscillator.ILO_1kHz; break;
                    case CyAutoDwrClockP35IloInfo.Value.kHz33:
                        oscillator = CyILOOscillator.ILO_33kHz; break;
                    case CyAutoDwrClockP35IloInfo.Value.kHz100:
                        oscillator = CyILOOscillator.ILO_100kHz; break;
                    // An unsupported value returns before ConfigureILO and the import.
                    default:
                        return new CyAutoErr("Unsupported ilo oscillator: {0}.",
                            new object[] { info.IloValue });
                }

                // note: ILO cannot be disabled
                cloneModel.ConfigureILO(true, oscillator,
                    oscillator == CyILOOscillator.ILO_1kHz,
                    oscillator == CyILOOscillator.ILO_33kHz,
                    oscillator == CyILOOscillator.ILO_100kHz);

                orgModel.ImportFromEditor(cloneModel);
                return CyAutoErr.Ok;
            });

            return autoErr;
        }

        /// <summary>
        /// Reads the USB clock entry by its fixed id and casts it to CyClockInfoUSB.
        /// </summary>
        ICyAutoDwrClockP35Usb ICyAutoDwrCategoryClockP35.Usb
        {
            get
            {
                return SafeCallCustom<CyAutoDwrClockP35Usb>(
                     delegate
                     {
                         CyP35ClockModel model = GetP35ClockModel();
                         CyClockInfoUSB info = (CyClockInfoUSB)model.pvt_GetClockById("96816ED8-BCFA-4aad-B6AF-0E41C02E8C31");
                         return new CyAutoDwrClockP35Usb(GetFramework(), model, info);
                     });
            }
        }

        /// <summary>
        /// Resolves the USB source to a clock id and name, plus a flag passed to ConfigureUSB_CLK.
        /// The two IMO choices share the IMO id and differ only in that flag: true for 48 MHz,
        /// false for 24 MHz. SourceSignal creates or updates a source-only clock in the clone and
        /// uses its id. DivideByTwo and Enabled are passed through unchanged.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.ConfigureUsb(CyAutoDwrClockP35UsbInfo info)
        {
            CyAutoErr autoErr = SafeCall(delegate
            {
                CyP35ClockModel orgModel = GetP35ClockModel();
                CyP35ClockModel cloneModel = orgModel.CloneForEditor<CyP35ClockModel>();

                string srcClkId, srcClkName;
                bool usbSetToClock2p0;
                switch (info.UsbSource)
                {
                    case CyAutoDwrClockP35UsbInfo.Source.iMO24MHz:
                        srcClkId = "CEF43CFB-0213-49b9-B980-2FFAB81C5B47";
                        srcClkName = "IMO";
                        usbSetToClock2p0 = false;
                        break;
                    case CyAutoDwrClockP35UsbInfo.Source.iMO48MHz:
                        srcClkId = "CEF43CFB-0213-49b9-B980-2FFAB81C5B47";
                        srcClkName = "IMO";
                        usbSetToClock2p0 = true;
                        break;
                    case CyAutoDwrClockP35UsbInfo.Source.Pll48MHz:
                        srcClkId = "39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D";
                        srcClkName = "PLL_OUT";
                        usbSetToClock2p0 = false;
                        break;
                    case CyAutoDwrClockP35UsbInfo.Source.SourceSignal:
                        // The display name is taken straight from info, while the id comes from
                        // the source-only clock that ConfigureSrcOnlyClk returns.
                        srcClkName = info.SourceSignalName;
                        usbSetToClock2p0 = false;
                        CyAutoErr srcErr = ConfigureSrcOnlyClk(cloneModel,
                            info.SourceSignalName,
                            info.SourceSignalPlusAccuracy,
                            info.SourceSignalMinusAccuracy,
                            info.SourceSignalAccuracyUnit,
                            info.SourceSignalFrequency,
                            info.SourceSignalFrequencyUnit,
                            out srcClkId);
                        // On failure the clone, which may already hold a new source-only clock, is
                        // dropped unimported.
                        if (srcErr.IsNotOk)
                        {
                            return srcErr;
                        }
                        break;
                    default:
                        return new CyAutoErr("Unsupported source: {0}",
                            new object[] { info.UsbSource }); 
                }

                cloneModel.ConfigureUSB_CLK(srcClkId, srcClkName,
                    info.DivideByTwo,
                    usbSetToClock2p0,
                    info.Enabled);

                orgModel.ImportFromEditor(cloneModel);
                return CyAutoErr.Ok;
            });

            return autoErr;
        }

        /// <summary>
        /// Reads the bus clock entry by its fixed id and casts it to CyClockInfoBus.
        /// </summary>
        ICyAutoDwrClockP35Bus ICyAutoDwrCategoryClockP35.Bus
        {
            get
            {
                return SafeCallCustom<CyAutoDwrClockP35Bus>(
                     delegate
                     {
                         CyP35ClockModel model = GetP35ClockModel();
                         CyClockInfoBus info = (CyClockInfoBus)model.pvt_GetClockById("75C2148C-3656-4d8a-846D-0CAE99AB6FF7");
                         return new CyAutoDwrClockP35Bus(GetFramework(), model, info);
                     });
            }
        }

        /// <summary>
        /// Takes no source. As with the master clock, a nonzero Divider selects the divider
        /// overload and zero selects the frequency overload.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.ConfigureBusClock(CyAutoDwrClockP35BusInfo info)
        {
            CyAutoErr autoErr = SafeCall(delegate
            {
                CyP35ClockModel orgModel = GetP35ClockModel();
                CyP35ClockModel cloneModel = orgModel.CloneForEditor<CyP35ClockModel>();

                if (info.Divider != 0)
                {
                    cloneModel.ConfigureBusClk(info.Divider);
                }
                else
                {
                    cloneModel.ConfigureBusClk(info.Frequency, ConvertFreqUnit(info.FrequencyUnit));
                }

                orgModel.ImportFromEditor(cloneModel);
                return CyAutoErr.Ok;                  
            });

            return autoErr;           
        }

        /// <summary>
        /// Creates a clock under a freshly generated id by going through the same helper used to
        /// reconfigure one, then looks the new entry up and wraps it. This works on the live model,
        /// with no clone and no import step. If configuration fails, clock comes back null and the
        /// helper's error is returned.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.AddDesignWideClock(string name, CyAutoDwrClockP35DesignWideInfo info, out ICyAutoDwrClock clock)
        {
            // C# anonymous methods cannot assign out parameters, so the result is captured in this
            // local and copied to clock after SafeCall.
            ICyAutoDwrClock _clock = null;
            CyAutoErr autoErr = SafeCall(delegate
            {
                CyP35ClockModel model = GetP35ClockModel();
                string clkId = CyClockModel.GenerateNewClkID();
                CyAutoErr configErr = ConfigureDesignWideClock(clkId, name, info);
                if (configErr.IsOk)
                {
                    // The lookup uses the generated id, so it finds the entry that the helper just
                    // configured.
                    CyP35ClockInfo clkInfo = model.pvt_GetClockById(clkId);
                    _clock = new CyAutoDwrClock(GetFramework(), model, clkInfo);
                }

                return configErr;
            });
            clock = _clock;

            return autoErr;
        }

        /// <summary>
        /// Removes the clock from the live model by the Id of the CyAutoDwrClock wrapper. A model
        /// error is turned into an automation error.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.RemoveDesignWideClock(ICyAutoDwrClock clock)
        {
            CyAutoErr autoErr = SafeCall(delegate
            {
                CyAutoDwrClock p35Clk = clock as CyAutoDwrClock;
                CyP35ClockModel model = GetP35ClockModel();
                CyErr err = model.RemoveClock(p35Clk.Id);
                if (err.IsNotOk)
                {
                    return CyAutoHost.CreateAutoErr(err);
                }

                return CyAutoErr.Ok;
            });

            return autoErr;
        }

        /// <summary>
        /// Shares its helper with AddDesignWideClock. The difference is that this passes the id of
        /// an existing wrapper, whereas Add passes a freshly generated one.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.ConfigureDesignWideClock(ICyAutoDwrClock clock, string name, CyAutoDwrClockP35DesignWideInfo info)
        {
            return SafeCall(delegate
            {
                CyAutoDwrClock p35Clk = clock as CyAutoDwrClock;
                return ConfigureDesignWideClock(p35Clk.Id, name, info);
            });
        }

        /// <summary>
        /// Picks the new clock's source by priority. A non-null SignalName comes first: a
        /// source-only clock is created or updated in the live model with percent accuracy, and its
        /// id becomes the source. Otherwise SourceClock supplies the id and display name. If
        /// neither is set, both are empty strings. Everything is then packed into one result object
        /// for model.ConfigureDesignWideClock. The trailing constructor arguments are fixed
        /// literals that info cannot change.
        /// </summary>
        private CyAutoErr ConfigureDesignWideClock(string clockID, string name, CyAutoDwrClockP35DesignWideInfo info)
        {
            CyP35ClockModel model = GetP35ClockModel();

            string srcClkId;
            string srcClkName;

            if (info.SignalName != null)
            {
                ConfigureSrcOnlyClk(model, info.SignalName,
                    info.SignalPlusAccuracy, info.SignalMinusAccuracy, CyAutoDwrClockAccuracyUnit.Percent,
                    info.SignalFrequency, info.SignalUnit,
                    out srcClkId);
                // The display name is the signal name as given, even when an existing source-only
                // clock kept a different display name.
                srcClkName = info.SignalName;

            }
            else if (info.SourceClock != null)
            {
                // The wrapper's Id is only reachable on the concrete CyAutoDwrClock type, while
                // the display name is read through the interface.
                CyAutoDwrClock p35Clk = info.SourceClock as CyAutoDwrClock;
                srcClkId = p35Clk.Id;
                srcClkName = info.SourceClock.DisplayName;
            }
            else
            {
                srcClkId = string.Empty;
                srcClkName = string.Empty;
            }

            DralaLixWideClockEditorResultInfo resultInfo = new DralaLixWideClockEditorResultInfo( 
                clockID,
                name, 
                new CyFrequency(info.DesiredFrequency, ConvertFreqUnit(info.DesiredUnit)),
                info.PlusTolerance,
                info.MinusTolerance,
                info.IsToleranceUsed,
                info.IsAuto, 
                info.SyncWithMasterClock,
                info.IsNamedFrequency,
                srcClkId,
                srcClkName,
                info.DesiredDivider,
                false,
                0, 0,
                true, null, null,
                true);
            
            CyErr configErr = model.ConfigureDesignWideClock(resultInfo);
            if (configErr.IsNotOk)
            {
                // Only the message text is carried over here, whereas other methods use
                // CyAutoHost.CreateAutoErr.
                return new CyAutoErr(configErr.Message);
            }

            return CyAutoErr.Ok;
        }

        /// <summary>
        /// Sets the domain on the live model by clock id, after converting the automation enum with
        /// CyAutoDwrClock.Convert. This returns Ok after the call.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.ConfigureDomain(ICyAutoDwrClock clock, CyAutoDwrClockDomains domain)
        {
            CyAutoErr autoErr = SafeCall(delegate
            {
                string clkId = ((CyAutoDwrClock)clock).Id;
                CyP35ClockModel model = GetP35ClockModel();
                model.SetClockDomain(clkId, CyAutoDwrClock.Convert(domain));
                return CyAutoErr.Ok;
            });

            return autoErr;
        }

        /// <summary>
        /// Reports both Analog and Digital when the model allows a domain change for the clock, and
        /// None otherwise. The result is captured in a local for the same out-parameter reason as
        /// in AddDesignWideClock.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockP35.GetLegalDomains(ICyAutoDwrClock clock, out CyAutoDwrClockDomains legalDomains)
        {
            // Starts as None, so a clock that cannot be changed reports no legal domains.
            CyAutoDwrClockDomains _legalDomains = CyAutoDwrClockDomains.None;
            CyAutoErr autoErr = SafeCall(delegate
            {
                string clkId = ((CyAutoDwrClock)clock).Id;
                CyP35ClockModel model = GetP35ClockModel();
                if (model.CanConfigureDomain(clkId))
                {
                    _legalDomains = CyAutoDwrClockDomains.Analog | CyAutoDwrClockDomains.Digital;
                }

                return CyAutoErr.Ok;
            });
            legalDomains = _legalDomains;

            return autoErr;
        }
        #endregion
    }
}
