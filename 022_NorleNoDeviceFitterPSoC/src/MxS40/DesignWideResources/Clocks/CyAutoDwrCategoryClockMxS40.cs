/*
 * Exposes the MxS40 clock tree of a design to automation callers. Typed getters wrap single clock
 * entries of a CyMxS40ClockModel, and Configure methods change them. Every Configure method
 * follows the same path: it bundles the arguments, then inside SafeCall it clones the live model
 * for editing, makes one editor call, and copies the result back with ImportFromEditor. Clocks are
 * found by fixed GUID strings, by per-index GUID arrays on the clock info types, or by name
 * through GetSystemClockByName. Three lookup tables map names and source enum values to getter
 * delegates, so string- and enum-based calls reuse the same getters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using System.Collections;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    /// <summary>
    /// Automation category for MxS40 clocks. The framework and model go to the base class, and
    /// every member below reads them back through GetClockModel and GetFramework.
    /// </summary>
    internal class CyAutoDwrCategoryClockMxS40
        : CyAutoDwrCategoryClockHobto, ICyAutoDwrCategoryClockMxS40
    {
        /// <summary>
        /// Hands the framework and the MxS40 model to the base class. The only other state is the
        /// three lookup tables, which the field initialisers build.
        /// </summary>
        internal CyAutoDwrCategoryClockMxS40(NorleNoFramework fwk, CyMxS40ClockModel model)
            : base(fwk, model)
        {
        }

        /// <summary>
        /// Narrows the base class model with as, so it returns null rather than throwing when the
        /// stored model is of another type. Every getter and Configure method below starts from
        /// this result.
        /// </summary>
        protected CyMxS40ClockModel GetMxS40ClockModel()
        {
            return GetClockModel() as CyMxS40ClockModel;
        }

        #region System clocks

        /// <summary>
        /// Getter shape for the fixed clocks. It takes the interface rather than this class, so the
        /// tables call the same public members an outside caller would.
        /// </summary>
        delegate ICyAutoDwrClock GetClockDel(ICyAutoDwrCategoryClockMxS40 mxClk);

        /// <summary>
        /// Getter shape for numbered clocks; the int is the index already parsed out of a clock
        /// name.
        /// </summary>
        delegate ICyAutoDwrClock GetClockWithIndexDel(ICyAutoDwrCategoryClockMxS40 mxClk, int clockIndex);

        /// <summary>
        /// Exact clock names recognised by GetSystemClockByName. Lookups use the default string
        /// comparer, so matching is ordinal and case-sensitive: "clk_fast" would not match
        /// "Clk_Fast".
        /// </summary>
        readonly Dictionary<string, GetClockDel> m_nameClockDict = new Dictionary<string, GetClockDel>
        {
            {"IMO", mxClk => mxClk.Imo},
            {"ECO", mxClk => mxClk.Eco},
            {"ExtClk", mxClk => mxClk.ExtClk},
            {"AltHF", mxClk => mxClk.AltHf},
            {"ILO", mxClk => mxClk.Ilo},
            {"PILO", mxClk => mxClk.Pilo},
            {"WCO", mxClk => mxClk.Wco},
            {"AltLF", mxClk => mxClk.AltLf},
            {"FLL", mxClk => mxClk.Fll},
            {"Clk_Fast", mxClk => mxClk.FastClk},
            {"Clk_Peri", mxClk => mxClk.PeriClk},
            {"Clk_Slow", mxClk => mxClk.SlowClk},
            {"Clk_Timer", mxClk => mxClk.TimerClk},
            {"Clk_AltSysTick", mxClk => mxClk.SysTick},
            {"Clk_Pump", mxClk => mxClk.PumpClk},
            {"Clk_LF", mxClk => mxClk.LfClk},
            {"Clk_Bak", mxClk => mxClk.BakClk}
        };

        /// <summary>
        /// Prefixes of numbered clock names, tried in array order after the exact-name table fails.
        /// An array is used because the name has to be tested prefix by prefix rather than looked
        /// up. The DigSig entry subtracts one, so a parsed index of 1 reaches GetDigSig(0) and
        /// index 16 reaches GetDigSig(15).
        /// </summary>
        readonly Tuple<string, GetClockWithIndexDel>[] m_basenameClockPairs = new[]
        {
            new Tuple<string, GetClockWithIndexDel>("PathMux", (mxClk, index) => mxClk.PathMux(index)),
            new Tuple<string, GetClockWithIndexDel>("PLL", (mxClk, index) => mxClk.Pll(index)),
            new Tuple<string, GetClockWithIndexDel>("Clk_HF", (mxClk, index) => mxClk.HfClk(index)),
            new Tuple<string, GetClockWithIndexDel>("DigSig", (mxClk, index) => mxClk.GetDigSig(index - 1)) /*In Mx-Design index of DigSigs begins with 1*/
        };

        /// <summary>
        /// Maps source enum values to getters for the enum-based ConfigurePathMux, ConfigureLfClk
        /// and ConfigureBakClk overloads. Unlike the name table, the DigSig entries here are
        /// zero-based: DigSig0 calls GetDigSig(0). An enum value with no entry yields no source
        /// clock.
        /// </summary>
        readonly Dictionary<CyAutoDwrClockMxS40Source, GetClockDel> m_srcenumClkDict = new Dictionary<CyAutoDwrClockMxS40Source, GetClockDel>
        {
            {CyAutoDwrClockMxS40Source.Imo, (mxClk => mxClk.Imo)},
            {CyAutoDwrClockMxS40Source.Eco, (mxClk => mxClk.Eco)},
            {CyAutoDwrClockMxS40Source.ExtClk, (mxClk => mxClk.ExtClk)},
            {CyAutoDwrClockMxS40Source.AltHf, (mxClk => mxClk.AltHf)},
            {CyAutoDwrClockMxS40Source.Ilo, (mxClk => mxClk.Ilo)},
            {CyAutoDwrClockMxS40Source.Pilo, (mxClk => mxClk.Pilo)},
            {CyAutoDwrClockMxS40Source.Wco, (mxClk => mxClk.Wco)},
            {CyAutoDwrClockMxS40Source.AltLf, (mxClk => mxClk.AltLf)},
            {CyAutoDwrClockMxS40Source.DigSig0, (mxClk => mxClk.GetDigSig(0))},
            {CyAutoDwrClockMxS40Source.DigSig1, (mxClk => mxClk.GetDigSig(1))},
            {CyAutoDwrClockMxS40Source.DigSig2, (mxClk => mxClk.GetDigSig(2))},
            {CyAutoDwrClockMxS40Source.DigSig3, (mxClk => mxClk.GetDigSig(3))},
            {CyAutoDwrClockMxS40Source.DigSig4, (mxClk => mxClk.GetDigSig(4))},
            {CyAutoDwrClockMxS40Source.DigSig5, (mxClk => mxClk.GetDigSig(5))},
            {CyAutoDwrClockMxS40Source.DigSig6, (mxClk => mxClk.GetDigSig(6))},
            {CyAutoDwrClockMxS40Source.DigSig7, (mxClk => mxClk.GetDigSig(7))},
            {CyAutoDwrClockMxS40Source.DigSig8, (mxClk => mxClk.GetDigSig(8))},
            {CyAutoDwrClockMxS40Source.DigSig9, (mxClk => mxClk.GetDigSig(9))},
            {CyAutoDwrClockMxS40Source.DigSig10, (mxClk => mxClk.GetDigSig(10))},
            {CyAutoDwrClockMxS40Source.DigSig11, (mxClk => mxClk.GetDigSig(11))},
            {CyAutoDwrClockMxS40Source.DigSig12, (mxClk => mxClk.GetDigSig(12))},
            {CyAutoDwrClockMxS40Source.DigSig13, (mxClk => mxClk.GetDigSig(13))},
            {CyAutoDwrClockMxS40Source.DigSig14, (mxClk => mxClk.GetDigSig(14))},
            {CyAutoDwrClockMxS40Source.DigSig15, (mxClk => mxClk.GetDigSig(15))}
        };

        /// <summary>
        /// Resolves a clock name in two stages and reports an unknown name as a CyAutoErr instead
        /// of throwing. The out parameter is set to null first, so it is defined on every return
        /// path.
        /// </summary>
        public override CyAutoErr GetSystemClockByName(string clkName, out ICyAutoDwrClock clock)
        {
            clock = null;

            // perform a string search on static clocks
            ICyAutoDwrCategoryClockMxS40 autoModel = this;
            GetClockDel getter;
            // Exact names win over prefixes. For example, "Clk_Fast" is served here and never
            // reaches the prefix loop, where "Clk_HF" would be tested against it.
            if (m_nameClockDict.TryGetValue(clkName, out getter))
            {
                clock = getter(autoModel);
            }
            else
            {
                //search in clocks with numbered basenames
                int index;
                // Search for a numbered clock, such as one built on the PLL or Clk_HF prefix.
                foreach (Tuple<string, GetClockWithIndexDel> basenameGetterTuple in m_basenameClockPairs) 
                {
                    // StartsWith with a string argument compares using the current culture. A
                    // match only means the prefix fits; CyMxS40ClockModel.GetIndex then turns the
                    // whole name into an index.
                    if (clkName.StartsWith(basenameGetterTuple.Item1))
                    {
                        index = CyMxS40ClockModel.GetIndex(basenameGetterTuple.Item1, clkName);
                        // A negative index is treated as no match, so the loop moves on to the
                        // next prefix instead of stopping.
                        if (index >= 0)
                        {
                            // The first prefix that yields a non-negative index wins, and break
                            // keeps later prefixes from being tried.
                            clock = basenameGetterTuple.Item2(autoModel, index);
                            break;
                        }
                    }
                }
            }

            // Reached when no exact name matched, no prefix produced a non-negative index, or the
            // chosen getter returned null.
            if (clock == null)
                return new CyAutoErr("Unknown system clock: {0}.", clkName);

            return CyAutoErr.Ok;
        }

        #endregion

        #region Imo

        #region Imo updating

        /// <summary>
        /// Carries the IMO settings into the SafeCall lambda. Like the other argument classes, it
        /// is serializable and derives from CyAutoMarshalByRefObject. The constructor replaces the
        /// initial true of Enabled.
        /// </summary>
        [Serializable]
        private class CyAutoDwrClockMxS40ArgImo : CyAutoMarshalByRefObject
        {
            public readonly bool Enabled = true;
            public readonly CyAutoDwrClockMxS40ImoTrim TrimmedWith;

            public CyAutoDwrClockMxS40ArgImo(bool enabled, CyAutoDwrClockMxS40ImoTrim trimmedWith)
            {
                Enabled = enabled;
                TrimmedWith = trimmedWith;
            }
        }

        /// <summary>
        /// Each read builds a new wrapper around the current model and the IMO info entry found by
        /// its fixed GUID, so two reads never return the same object.
        /// </summary>
        public ICyAutoDwrClockMxS40Imo Imo
        {
            get
            {
                return SafeCallCustom(
                    () =>
                    {
                        CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                        CyMxS40ClockInfoIMO clockInfo = clockModel.GetClockInfo<CyMxS40ClockInfoIMO>("0A08FE05-F885-497B-A02E-BF29CD90D1E9");
                        return new CyAutoDwrClockMxS40Imo(GetFramework(), clockModel, clockInfo);
                    }
                    );
            }
        }

        /// <summary>
        /// Changes IMO enable and trimming through the clone, edit and import sequence shared by
        /// all Configure methods.
        /// </summary>
        public CyAutoErr ConfigureImo(bool enabled, CyAutoDwrClockMxS40ImoTrim trim)
        {
            var typedArg = new CyAutoDwrClockMxS40ArgImo(enabled, trim);
            // The CyAutoErr that SafeCall produces for the lambda is handed back to the caller
            // unchanged.
            CyAutoErr result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    // The edit is made on a clone; the live model changes only when
                    // ImportFromEditor runs, after ConfigureIMO has returned.
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    // Only CyAutoDwrClockMxS40ImoTrim_External maps to USB trimming. Every other
                    // trim value, including values outside the enum, maps to NONE.
                    editor.ConfigureIMO(typedArg.Enabled, typedArg.TrimmedWith == CyAutoDwrClockMxS40ImoTrim.CyAutoDwrClockMxS40ImoTrim_External
                        ? CyMxS40ClockInfoIMO.TrimWith.USB : CyMxS40ClockInfoIMO.TrimWith.NONE);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }

        #endregion

        #endregion

        #region Eco

        /// <summary>
        /// Builds a new ECO wrapper on every access, from the info entry stored under the fixed ECO
        /// GUID.
        /// </summary>
        public ICyAutoDwrClockMxS40Eco Eco
        {
            get
            {
                return SafeCallCustom(
                    () =>
                    {
                        CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                        CyMxS40ClockInfoECO clockInfo = clockModel.GetClockInfo<CyMxS40ClockInfoECO>("E7D3001A-7972-446E-BD84-625E3AAB61E9");
                        return new CyAutoDwrClockMxS40Eco(GetFramework(), clockModel, clockInfo);
                    });
            }
        }

        /// <summary>
        /// Bundles the ECO settings. The constructor assigns every field, so the initial values of
        /// Enabled, CLoad, Esr and DriveLevel are always overwritten.
        /// </summary>
        [Serializable]
        public class CyAutoDwrClockMxS40EcoArg : CyAutoMarshalByRefObject
        {
            public readonly bool Enabled = true;
            public readonly double FrequencyInMHz;
            public readonly double PlusAccuracy;
            public readonly double MinusAccuracy;
            public readonly CyAutoDwrClockAccuracyUnit AccuracyUnit;
            public readonly int CLoad = 18;
            public readonly int Esr = 50;
            public readonly int DriveLevel = 100;

            public CyAutoDwrClockMxS40EcoArg(bool enabled, double frequencyInMHz, double plusAccuracy, double minusAccuracy, CyAutoDwrClockAccuracyUnit accuracyUnit, 
                int cLoad, int esr, int driveLevel)
            {
                Enabled = enabled;
                FrequencyInMHz = frequencyInMHz;
                PlusAccuracy = plusAccuracy;
                MinusAccuracy = minusAccuracy;
                AccuracyUnit = accuracyUnit;
                CLoad = cLoad;
                Esr = esr;
                DriveLevel = driveLevel;
            }
        }

        /// <summary>
        /// Interface entry point without a c0 parameter. It forwards to the public overload with c0
        /// fixed at 0, and its maxAmplitude lands in the last slot, where it becomes the drive
        /// level.
        /// </summary>
        CyAutoErr ICyAutoDwrCategoryClockMxS40.ConfigureEco(bool enabled, double frequencyInMHz, double plusAccuracy, double minusAccuracy, CyAutoDwrClockAccuracyUnit accuracyUnit,
                int cLoad, int esr, int maxAmplitude)
        {
            return ConfigureEco(enabled, frequencyInMHz, plusAccuracy, minusAccuracy, accuracyUnit, cLoad, 0, esr, maxAmplitude);
        }

        /// <summary>
        /// c0 is not stored in the argument object; the lambda captures the parameter directly.
        /// maxAmplitude is stored as DriveLevel and reaches ConfigureECO in that role.
        /// </summary>
        public CyAutoErr ConfigureEco(bool enabled, double frequencyInMHz, double plusAccuracy, double minusAccuracy, CyAutoDwrClockAccuracyUnit accuracyUnit,
                int cLoad, int c0, int esr, int maxAmplitude)
        {
            var typedArg = new CyAutoDwrClockMxS40EcoArg(enabled, frequencyInMHz, plusAccuracy, minusAccuracy, accuracyUnit, 
                cLoad, esr, maxAmplitude);

            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    // The number is wrapped in the ECO info's default frequency unit, not in a
                    // unit the caller chooses.
                    CyFrequency freq = new CyFrequency(typedArg.FrequencyInMHz, CyMxS40ClockInfoECO.c_defaultFrequencyUnit);
                    // Combines plus and minus accuracy with the converted unit into one accuracy
                    // object. ConvertAccuracyUnit maps the automation enum to the model's unit
                    // type.
                    var accuracy = CyAccuracyData.Create(typedArg.PlusAccuracy, typedArg.MinusAccuracy, ConvertAccuracyUnit(typedArg.AccuracyUnit));
                    editor.ConfigureECO(freq, accuracy, typedArg.CLoad, c0, typedArg.Esr, typedArg.DriveLevel, typedArg.Enabled);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }
        #endregion

        #region ExtClk

        /// <summary>
        /// Wraps the EXTCLK info entry found by its fixed GUID; a new wrapper is made on each
        /// access.
        /// </summary>
        public ICyAutoDwrClockMxS40ExtClk ExtClk
        {
            get
            {
                return SafeCallCustom(
                    () =>
                    {
                        CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                        CyMxS40ClockInfoEXTCLK clockInfo = clockModel.GetClockInfo<CyMxS40ClockInfoEXTCLK>("82BF9508-65AC-4E3C-A121-369F517EB9A1");
                        return new CyAutoDwrClockMxS40ExtClk(GetFramework(), clockModel, clockInfo);
                    });
            }
        }

        /// <summary>
        /// Lists the pads the model allows for the external clock as (port, pin within port) pairs.
        /// The list is built in full inside SafeCallCustom and is empty when the model offers no
        /// pads.
        /// </summary>
        public IEnumerable<Tuple<int, int>> ValidExtClkPins
        {
            get
            {
                return SafeCallCustom(
                    () =>
                    {
                        CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                        var result = new List<Tuple<int, int>>();
                        foreach (CyPad possiblePin in clockModel.PossibleExtClkPads)
                        {
                            result.Add(new Tuple<int, int>(possiblePin.Port, possiblePin.PortPin));
                        }
                        return result;
                    });
            }
        }

        /// <summary>
        /// Reuses the M0S8 external clock argument type for the port, frequency and accuracy fields
        /// and only adds the enabled flag.
        /// </summary>
        [Serializable]
        class CyAutoDwrClockMxS40ExtClkArg : CyAutoDwrClockM0S8ExtClkInfo
        {
            public CyAutoDwrClockMxS40ExtClkArg(bool enabled, int portNumber, int portOffset, double frequency, CyAutoDwrClockFrequencyUnit frequencyUnit 
                ,double plusAccuracy, double minusAccuracy, CyAutoDwrClockAccuracyUnit accuracyUnit)
                : base(portNumber, portOffset, frequency, frequencyUnit, plusAccuracy, minusAccuracy, accuracyUnit )
            {
                Enabled = enabled;
            }
        }

        /// <summary>
        /// Unlike ConfigureEco, the caller picks the frequency unit, which ConvertFreqUnit
        /// translates for the model.
        /// </summary>
        public CyAutoErr ConfigureExtClk(bool enabled, int portNumber, int portOffset, double frequency, CyAutoDwrClockFrequencyUnit frequencyUnit, double plusAccuracy, double minusAccuracy, CyAutoDwrClockAccuracyUnit accuracyUnit)
        {
            var typedArg = new CyAutoDwrClockMxS40ExtClkArg(enabled, portNumber, portOffset, frequency, frequencyUnit, plusAccuracy, minusAccuracy, accuracyUnit);

            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    CyFrequency freq = new CyFrequency(typedArg.Frequency, ConvertFreqUnit(typedArg.FrequencyUnit));
                    var accuracy = CyAccuracyData.Create(typedArg.PlusAccuracy, typedArg.MinusAccuracy, ConvertAccuracyUnit(typedArg.AccuracyUnit));
                    // Port number and port offset go to the editor with the frequency and
                    // accuracy; PortOffest is the base class field filled from portOffset.
                    editor.ConfigureEXTCLK(freq, typedArg.PortNumber, typedArg.PortOffest, accuracy, typedArg.Enabled);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }

        #endregion

        #region AltHf

        /// <summary>
        /// AltHF has no specialised wrapper type, so the generic clock wrapper from GetAutoDwrClock
        /// is returned.
        /// </summary>
        public ICyAutoDwrClock AltHf
        {
            get
            {
                return GetAutoDwrClock("ADA77A51-2EDA-49E0-9358-E7A5F2860024");
            }
        }

        /// <summary>
        /// parameterValues goes to the model unchanged, and the model gives each int key its
        /// meaning; the third editor argument is null.
        /// </summary>
        public CyAutoErr ConfigureAltHF(bool enabled, Dictionary<int, object> parameterValues)
        {
            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    editor.ConfigureAltHf(enabled, parameterValues, null);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }

        #endregion

        #region Ilo

        /// <summary>
        /// Builds a new ILO wrapper per access from the info entry with the fixed ILO GUID.
        /// </summary>
        public ICyAutoDwrClockMxS40Ilo Ilo
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    CyMxS40ClockInfoILO clockInfo = clockModel.GetClockInfo<CyMxS40ClockInfoILO>("86410BAB-C607-4C16-A245-8987C7D5B200");
                    return new CyAutoDwrClockMxS40Ilo(GetFramework(), clockModel, clockInfo);
                });
            }
        }

        [Serializable]
        class CyAutoDwrClockMxS40ArgIlo : CyAutoMarshalByRefObject
        {
            public readonly bool Enabled = true;
            public readonly bool RunInHibernation;

            public CyAutoDwrClockMxS40ArgIlo(bool enabled, bool runInHibernation)
            {
                Enabled = enabled;
                RunInHibernation = runInHibernation;
            }
        }

        /// <summary>
        /// Sets the ILO enable flag and whether the ILO keeps running in hibernation, both in one
        /// editor call.
        /// </summary>
        public CyAutoErr ConfigureIlo(bool enabled, bool runInHibernation)
        {
            var typedArg = new CyAutoDwrClockMxS40ArgIlo(enabled, runInHibernation);
            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    editor.ConfigureILO(typedArg.Enabled, typedArg.RunInHibernation);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }

        #endregion

        #region Pilo

        /// <summary>
        /// PILO gets the generic wrapper, as it has no specialised type here.
        /// </summary>
        public ICyAutoDwrClock Pilo
        {
            get
            {
                return GetAutoDwrClock("5B1637F6-006C-4FD5-94A0-99A2269F6E18");
            }
        }

        /// <summary>
        /// Uses the shared enabled-only argument type from the Hobto layer, since enabling is the
        /// only PILO setting.
        /// </summary>
        public CyAutoErr ConfigurePilo(bool enabled)
        {
            var typedArg = new CyAutoDwrClockHobtoEnabledArg(enabled);
            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    editor.ConfigurePILO(typedArg.Enabled);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }

        #endregion

        #region Wco

        /// <summary>
        /// Bundles the WCO settings; the constructor overwrites the initial true of Enabled.
        /// </summary>
        [Serializable]
        public class CyAutoDwrClockMxS40WcoArg : CyAutoMarshalByRefObject
        {
            public readonly bool Enabled = true;
            public readonly double PlusAccuracy;
            public readonly double MinusAccuracy;
            public readonly CyAutoDwrClockAccuracyUnit AccuracyUnit;
            public readonly bool Bypass;

            public CyAutoDwrClockMxS40WcoArg(bool enabled, double plusAccuracy, double minusAccuracy, CyAutoDwrClockAccuracyUnit accuracyUnit, bool bypass)
            {
                Enabled = enabled;
                PlusAccuracy = plusAccuracy;
                MinusAccuracy = minusAccuracy;
                AccuracyUnit = accuracyUnit;
                Bypass = bypass;
            }
        }

        /// <summary>
        /// Builds a new WCO wrapper on each access from the fixed WCO GUID.
        /// </summary>
        public ICyAutoDwrClockMxS40Wco Wco
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    CyMxS40ClockInfoWCO clockInfo = clockModel.GetClockInfo<CyMxS40ClockInfoWCO>("3A033BA1-EB59-48AA-A483-E956063B58F7");
                    return new CyAutoDwrClockMxS40Wco(GetFramework(), clockModel, clockInfo);
                });
            }
        }

        /// <summary>
        /// Builds the accuracy object as ConfigureEco does and passes null as the third
        /// ConfigureWCO argument; Bypass goes through unchanged.
        /// </summary>
        public CyAutoErr ConfigureWco(bool enabled, double plusAccuracy, double minusAccuracy, CyAutoDwrClockAccuracyUnit accuracyUnit, bool bypass)
        {
            var typedArg = new CyAutoDwrClockMxS40WcoArg(enabled, plusAccuracy, minusAccuracy, accuracyUnit, bypass);
            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    var accuracy = CyAccuracyData.Create(typedArg.PlusAccuracy, typedArg.MinusAccuracy, ConvertAccuracyUnit(typedArg.AccuracyUnit));
                    editor.ConfigureWCO(accuracy, typedArg.Bypass, null, typedArg.Enabled);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }

        #endregion

        #region AltLf

        /// <summary>
        /// Generic wrapper for the alternate LF source.
        /// </summary>
        public ICyAutoDwrClock AltLf
        {
            get
            {
                return GetAutoDwrClock("63BF4BA1-4624-4B9D-AEA0-72DC726D25DD");
            }
        }

        /// <summary>
        /// Same shape as ConfigureAltHF: the parameter dictionary goes straight to the editor, with
        /// null as the third argument.
        /// </summary>
        public CyAutoErr ConfigureAltLf(bool enabled, Dictionary<int, object> parameterValues)
        {
            CyAutoErr result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    editor.ConfigureAltLf(enabled, parameterValues, null);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }
        #endregion

        #region DigSig

        /// <summary>
        /// index is zero-based into CyMxS40ClockInfoDigSig.GUIDS, so GetDigSig(0) is the first
        /// DigSig. An index outside the array throws IndexOutOfRangeException when the lambda runs.
        /// </summary>
        public ICyAutoDwrClockMxS40DigSig GetDigSig(int index)
        {
            var typedArg = new CyAutoDwrClockHobtoIndexArg(index);
            return SafeCallCustom(() =>
            {
                CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                CyMxS40ClockInfoDigSig clockInfo = clockModel.GetClockInfo<CyMxS40ClockInfoDigSig>(CyMxS40ClockInfoDigSig.GUIDS[typedArg.Index]);
                return new CyAutoDwrClockMxS40DigSig(GetFramework(), clockModel, clockInfo);
            });
        }

        /// <summary>
        /// Turns the zero-based index into its GUID and forwards to the GUID-based overload. The
        /// GUIDS lookup runs here, before any SafeCall, so an index outside the array raises
        /// IndexOutOfRangeException straight to the caller.
        /// </summary>
        public CyAutoErr ConfigureDigSig(bool enabled, int index, string signalName,
            double frequency, CyAutoDwrClockFrequencyUnit frequencyUnit, double plusAccuracyPercent, double minusAccuracyPercent)
        {
            return ConfigureDigSig(enabled, CyMxS40ClockInfoDigSig.GUIDS[index], signalName, 
                frequency, frequencyUnit, plusAccuracyPercent, minusAccuracyPercent);
        }
        #endregion

        #region PathMux

        /// <summary>
        /// The GUIDS index is evaluated before GetAutoDwrClock is entered, so an index out of range
        /// throws outside SafeCallCustom.
        /// </summary>
        public ICyAutoDwrClock PathMux(int index)
        {
            return GetAutoDwrClock(CyMxS40ClockInfoPathMux.GUIDS[index]);
        }

        /// <summary>
        /// Holds the target path mux index and its source clock; Index starts at -1, but the
        /// constructor always replaces it.
        /// </summary>
        [Serializable]
        class CyAutoDwrClockMxS40PathMuxArg : CyAutoMarshalByRefObject
        {
            public readonly int Index = -1;
            public readonly ICyAutoDwrClock SourceClk;

            public CyAutoDwrClockMxS40PathMuxArg(int index, ICyAutoDwrClock sourceClk)
            {
                Index = index;
                SourceClk = sourceClk;
            }
        }

        /// <summary>
        /// Resolves the enum through m_srcenumClkDict and forwards the resulting clock. An enum
        /// value with no entry leaves sourceClk null, and that null is passed on as it is.
        /// </summary>
        public CyAutoErr ConfigurePathMux(int pathmuxIndex, CyAutoDwrClockMxS40Source sourceEnum)
        {
            ICyAutoDwrClock sourceClk = null;
            GetClockDel getter;
            if (m_srcenumClkDict.TryGetValue(sourceEnum, out getter))
            {
                sourceClk = getter(this);
            }
            return ConfigurePathMux(pathmuxIndex, sourceClk);
        }

        /// <summary>
        /// The source must be a CyAutoDwrClock, because its Id is read through a cast; the model
        /// receives both that Id and the display name.
        /// </summary>
        public CyAutoErr ConfigurePathMux(int pathmuxIndex, ICyAutoDwrClock sourceClk)
        {
            var typedArg = new CyAutoDwrClockMxS40PathMuxArg(pathmuxIndex, sourceClk);
            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    editor.ConfigurePathMux(typedArg.Index, ((CyAutoDwrClock)typedArg.SourceClk).Id, typedArg.SourceClk.DisplayName);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }
        #endregion

        #region Fll
        /// <summary>
        /// Builds a new FLL wrapper per access from the fixed FLL GUID.
        /// </summary>
        public ICyAutoDwrClockMxS40Fll Fll
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    CyMxS40ClockInfoFLL clockInfo = clockModel.GetClockInfo<CyMxS40ClockInfoFLL>("343F3593-1AA2-4B14-BFF9-C9A56BDE27C9");
                    return new CyAutoDwrClockMxS40Fll(GetFramework(), clockModel, clockInfo);
                });
            }
        }

        /// <summary>
        /// Records which of two FLL modes the caller picked. Multiplier equal to -1 marks frequency
        /// mode, and any other value marks divider mode.
        /// </summary>
        class CyAutoDwrClockMxS40FllArg : CyAutoMarshalByRefObject
        {
            public readonly bool Enabled = true;
            public readonly double FrequencyInMHz;
            public readonly int Multiplier = -1;
            public readonly int RefDiv = -1;
            public readonly bool UseDivOutput;
            public readonly int LockTolerance;

            [SuppressMessage(@"Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public bool DesiredFrequencySet { get { return Multiplier == -1; } }
            /// <summary>
            /// Becomes the first ConfigureFLL argument. With the frequency constructor, Multiplier
            /// stays -1 and this is false; with the divider constructor, it is true unless the
            /// caller passed -1 as mult.
            /// </summary>
            public bool MultiplierSet { get { return Multiplier != -1; } }

            public CyAutoDwrClockMxS40FllArg(bool enabled, double frequencyInMHz, bool useDivOutput, int lockTolerance)
            {
                Enabled = enabled;
                FrequencyInMHz = frequencyInMHz;
                UseDivOutput = useDivOutput;
                LockTolerance = lockTolerance;
            }

            public CyAutoDwrClockMxS40FllArg(bool enabled, int mult, int divRef, bool useDivOutput, int lockTolerance)
            {
                Enabled = enabled;
                Multiplier = mult;
                RefDiv = divRef;
                UseDivOutput = useDivOutput;
                LockTolerance = lockTolerance;
            }
        }

        /// <summary>
        /// Frequency mode. For ConfigureFll(true, 100.0, false, 5), Multiplier and RefDiv stay -1,
        /// so MultiplierSet is false and 100 MHz is what the editor is given to work from.
        /// </summary>
        public CyAutoErr ConfigureFll(bool enabled, double frequencyInMHz, bool useDivOutput, int lockTolerance)
        {
            var typedArg = new CyAutoDwrClockMxS40FllArg(enabled, frequencyInMHz, useDivOutput, lockTolerance);
            return ConfigureFll(typedArg);
        }

        /// <summary>
        /// Divider mode. FrequencyInMHz stays 0, so ConfigureFLL receives CyFrequency.CreateMHz(0)
        /// together with MultiplierSet true and the given multiplier and reference divider.
        /// </summary>
        public CyAutoErr ConfigureFll(bool enabled, int mult, int divRef, bool useDivOutput, int lockTolerance)
        {
            var typedArg = new CyAutoDwrClockMxS40FllArg(enabled, mult, divRef, useDivOutput, lockTolerance);
            return ConfigureFll(typedArg);
        }

        /// <summary>
        /// Shared by both public overloads. Every field is passed each time, and MultiplierSet
        /// tells the editor which group of values applies.
        /// </summary>
        private CyAutoErr ConfigureFll(CyAutoDwrClockMxS40FllArg arg)
        {
            var result = SafeCall(
               () =>
               {
                   CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                   var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();

                   editor.ConfigureFLL(arg.MultiplierSet, CyFrequency.CreateMHz(arg.FrequencyInMHz), arg.Multiplier, arg.RefDiv, arg.UseDivOutput, arg.LockTolerance, arg.Enabled);
               
                   clockModel.ImportFromEditor(editor);
                   return CyAutoErr.Ok;
               });
            return result;
        } 
        #endregion

        #region Pll

        /// <summary>
        /// Zero-based index into CyMxS40ClockInfoPLL.GUIDS; each call builds a new wrapper.
        /// </summary>
        public ICyAutoDwrClockMxS40Pll Pll(int index)
        {
            var typedArg = new CyAutoDwrClockHobtoIndexArg(index);
            return SafeCallCustom(() =>
            {
                CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                CyMxS40ClockInfoPLL clockInfo = clockModel.GetClockInfo<CyMxS40ClockInfoPLL>(CyMxS40ClockInfoPLL.GUIDS[typedArg.Index]);
                return new CyAutoDwrClockMxS40Pll(GetFramework(), clockModel, clockInfo);
            });
        }

        /// <summary>
        /// Holds either a target frequency or three dividers for one PLL, with -1 meaning a divider
        /// was not given. Neither constructor sets LowFrequency, so it stays false.
        /// </summary>
        class CyAutoDwrClockMxS40PllArg : CyAutoMarshalByRefObject
        {
            public readonly bool Enabled = true;
            public readonly int Index;
            public readonly double FrequencyInMHz;
            public readonly int FeedbackDiv = -1;
            public readonly int ReferenceDiv = -1;
            public readonly int OutputDiv = -1;
            public readonly bool LowFrequency;

            [SuppressMessage(@"Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public bool DesiredFrequencySet
            {
                get { return FeedbackDiv == -1 && ReferenceDiv == -1 && OutputDiv == -1; }
            }

            /// <summary>
            /// True only when all three dividers differ from -1. For feedback 36, reference 1 and
            /// output 2 it is true. If any of them is -1 it is false, and FrequencyInMHz is 0
            /// because the divider constructor never sets it.
            /// </summary>
            public bool DividersSet
            {
                get { return FeedbackDiv != -1 && ReferenceDiv != -1 && OutputDiv != -1; }
            }

            public CyAutoDwrClockMxS40PllArg(int index, bool enabled, double frequencyInMHz)
            {
                Enabled = enabled;
                Index = index;
                FrequencyInMHz = frequencyInMHz;
            }

            public CyAutoDwrClockMxS40PllArg(int index, bool enabled, int feedbackDiv, int referenceDiv, int outputDiv)
            {
                Enabled = enabled;
                Index = index;
                FeedbackDiv = feedbackDiv;
                ReferenceDiv = referenceDiv;
                OutputDiv = outputDiv;
            }
        }

        /// <summary>
        /// Frequency mode: all three dividers stay -1, so DividersSet is false.
        /// </summary>
        public CyAutoErr ConfigurePll(bool enabled, int index, double frequencyInMHz)
        {
            var typedArg = new CyAutoDwrClockMxS40PllArg(index, enabled, frequencyInMHz);
            return ConfigurePll(typedArg);
        }

        /// <summary>
        /// Divider mode: the frequency handed to the editor is 0 MHz.
        /// </summary>
        public CyAutoErr ConfigurePll(bool enabled, int index, int feedbackDiv, int referenceDiv, int outputDiv)
        {
            var typedArg = new CyAutoDwrClockMxS40PllArg(index, enabled, feedbackDiv, referenceDiv, outputDiv);
            return ConfigurePll(typedArg);
        }

        private CyAutoErr ConfigurePll(CyAutoDwrClockMxS40PllArg arg)
        {
            CyAutoErr result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    // Reads the PLL's current optimization setting from the live model before the
                    // import, so the editor call keeps that setting unchanged.
                    ICyAutoDwrClockMxS40Pll pll = Pll(arg.Index);
                    // The wrapper's optimization value is cast straight to the model's solver
                    // enum, so the two enums have to share numeric values.
                    editor.ConfigurePLL(arg.Index, CyFrequency.CreateMHz(arg.FrequencyInMHz), arg.FeedbackDiv, arg.ReferenceDiv, arg.OutputDiv, arg.LowFrequency, (CyMxS40ClockInfoPLL.CyPLLSolverOptimization)pll.Optimization, arg.DividersSet, arg.Enabled);

                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }
        #endregion

        #region HfClk

        /// <summary>
        /// Zero-based lookup in CyMxS40ClockInfoHFCLK.GUIDS, evaluated before GetAutoDwrClock is
        /// entered; the result is the generic wrapper.
        /// </summary>
        public ICyAutoDwrClock HfClk(int hfclkIndex)
        {
            return GetAutoDwrClock(CyMxS40ClockInfoHFCLK.GUIDS[hfclkIndex]);
        }

        /// <summary>
        /// Carries the HFCLK index, enable flag, source path index and divider into the lambda.
        /// </summary>
        [Serializable]
        class CyAutoDwrClockMxS40HfClkArg : CyAutoMarshalByRefObject
        {
            public readonly bool Enabled;
            public readonly int Index = -1;
            public readonly int SourcePathIndex;
            public readonly uint Divider;

            public CyAutoDwrClockMxS40HfClkArg(int index, bool enabled, int sourcePathIndex, uint divider)
            {
                Enabled = enabled;
                Index = index;
                SourcePathIndex = sourcePathIndex;
                Divider = divider;
                Enabled = enabled;
            }
        }

        /// <summary>
        /// The source is given as a path index number rather than a clock object, unlike the
        /// PathMux and timer methods.
        /// </summary>
        public CyAutoErr ConfigureHfClk(int hfclkIndex, bool enabled, int sourcePathIndex, uint divider)
        {
            var typedArg = new CyAutoDwrClockMxS40HfClkArg(hfclkIndex, enabled, sourcePathIndex, divider);
            CyAutoErr result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    editor.ConfigureHfClk(typedArg.Index, typedArg.SourcePathIndex, typedArg.Divider, typedArg.Enabled);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }
        #endregion

        #region ClkFast

        /// <summary>
        /// Fixed GUID, generic wrapper.
        /// </summary>
        public ICyAutoDwrClock FastClk
        {
            get
            {
                return GetAutoDwrClock("6EACA723-B6E0-41AC-AE21-41E3ED0E6CA7");
            }
        }

        /// <summary>
        /// Only the divider of the fast clock can be set. No argument object is built; the lambda
        /// captures divider directly.
        /// </summary>
        public CyAutoErr ConfigureFastClk(uint divider)
        {
            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    editor.ConfigureFastClk(divider);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }
        #endregion

        #region ClkPeri

        /// <summary>
        /// Fixed GUID, generic wrapper for the peripheral clock.
        /// </summary>
        public ICyAutoDwrClock PeriClk
        {
            get
            {
                return GetAutoDwrClock("2FB4EC85-8328-4C5A-9ED9-8B63060178EB");
            }
        }

        /// <summary>
        /// Same pattern as ConfigureFastClk, for the peripheral clock divider.
        /// </summary>
        public CyAutoErr ConfigurePeriClk(uint divider)
        {
            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    editor.ConfigurePeriClk(divider);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }
        #endregion

        #region ClkSlow

        /// <summary>
        /// Fixed GUID, generic wrapper for the slow clock.
        /// </summary>
        public ICyAutoDwrClock SlowClk
        {
            get
            {
                return GetAutoDwrClock("BAE5EB24-1ECF-44AC-90E5-F6AE7E694F04");
            }
        }

        /// <summary>
        /// Same pattern, for the slow clock divider.
        /// </summary>
        public CyAutoErr ConfigureSlowClk(uint divider)
        {
            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    editor.ConfigureSlowClk(divider);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }
        #endregion

        #region ClkTimer

        /// <summary>
        /// Builds a new timer clock wrapper on each access from the fixed GUID.
        /// </summary>
        public ICyAutoDwrClockMxS40TimerClk TimerClk
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    CyMxS40ClockInfoTimerClk clockInfo = clockModel.GetClockInfo<CyMxS40ClockInfoTimerClk>("C6FE41CF-98FF-4698-8F2D-2E52D350A99C");
                    return new CyAutoDwrClockMxS40TimerClk(GetFramework(), clockModel, clockInfo);
                });
            }
        }

        /// <summary>
        /// Holds the enable flag, the source clock and the two dividers of the timer clock.
        /// </summary>
        class CyAutoDwrClockMxS40TimerClkArg : CyAutoMarshalByRefObject
        {
            public readonly bool Enabled = true;
            public readonly ICyAutoDwrClock SourceClk;
            public readonly uint HF0Div;
            public readonly uint TimerDiv;

            public CyAutoDwrClockMxS40TimerClkArg(bool enabled, ICyAutoDwrClock sourceClk, uint hf0Div, uint timerDiv)
            {
                Enabled = enabled;
                SourceClk = sourceClk;
                HF0Div = hf0Div;
                TimerDiv = timerDiv;
            }
        }

        /// <summary>
        /// The source reaches the editor as its Id, read through a cast to CyAutoDwrClock, plus its
        /// display name; HF0Div and TimerDiv follow in that order.
        /// </summary>
        public CyAutoErr ConfigureTimerClk(bool enabled, ICyAutoDwrClock sourceClk, uint hf0Div, uint timerDiv)
        {
            var typedArg = new CyAutoDwrClockMxS40TimerClkArg(enabled, sourceClk, hf0Div, timerDiv);
            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    editor.ConfigureTimerClk(typedArg.Enabled, ((CyAutoDwrClock)typedArg.SourceClk).Id, typedArg.SourceClk.DisplayName  , typedArg.HF0Div, typedArg.TimerDiv);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }
        #endregion

        #region SysTick

        /// <summary>
        /// Generic wrapper found by fixed GUID.
        /// </summary>
        public ICyAutoDwrClock SysTick
        {
            get
            {
                return GetAutoDwrClock("43B2A111-B593-448F-A298-491D36F976AF");
            }
        }

        /// <summary>
        /// Only the source can be set, and it has to be a CyAutoDwrClock for the Id cast.
        /// </summary>
        public CyAutoErr ConfigureSysTick(ICyAutoDwrClock sourceClk)
        {
            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    editor.ConfigureSysTick(((CyAutoDwrClock)sourceClk).Id, sourceClk.DisplayName);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }
        #endregion

        #region ClkPump

        /// <summary>
        /// Generic wrapper for the pump clock, found by fixed GUID.
        /// </summary>
        public ICyAutoDwrClock PumpClk
        {
            get
            {
                return GetAutoDwrClock("14CA2D02-47B3-450D-8582-9F89752FD19F");
            }
        }

        /// <summary>
        /// Sets the source and the divider together in one editor call.
        /// </summary>
        public CyAutoErr ConfigurePumpClk(ICyAutoDwrClock sourceClk, uint divider)
        {
            var result = SafeCall(
                   () =>
                   {
                       CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                       var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                       editor.ConfigurePumpClk(((CyAutoDwrClock)sourceClk).Id, sourceClk.DisplayName, divider);
                       clockModel.ImportFromEditor(editor);
                       return CyAutoErr.Ok;
                   });
            return result;
        }
        #endregion

        #region ClkLF

        /// <summary>
        /// Generic wrapper for the LF clock, found by fixed GUID.
        /// </summary>
        public ICyAutoDwrClock LfClk
        {
            get
            {
                return GetAutoDwrClock("1BBDCBF8-BEDC-475F-91D6-B7000D3ACFC0");
            }
        }

        /// <summary>
        /// Looks up the getter in m_srcenumClkDict, so CyAutoDwrClockMxS40Source.DigSig3 resolves
        /// to GetDigSig(3). A value without an entry passes null on.
        /// </summary>
        public CyAutoErr ConfigureLfClk(CyAutoDwrClockMxS40Source sourceEnum)
        {
            ICyAutoDwrClock sourceClk = null;
            GetClockDel getter;
            if (m_srcenumClkDict.TryGetValue(sourceEnum, out getter))
            {
                sourceClk = getter(this);
            }
            return ConfigureLfClk(sourceClk);
        }

        /// <summary>
        /// Sends the source Id and display name to the editor, as ConfigureSysTick does.
        /// </summary>
        public CyAutoErr ConfigureLfClk(ICyAutoDwrClock sourceClk)
        {
            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    editor.ConfigureLfClk(((CyAutoDwrClock)sourceClk).Id, sourceClk.DisplayName);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }
        #endregion

        #region Bak

        /// <summary>
        /// Fixed GUID, generic wrapper for the backup clock.
        /// </summary>
        public ICyAutoDwrClock BakClk
        {
            get
            {
                return GetAutoDwrClock("9409D4F0-F30E-4F72-8632-37B364B69CCA");
            }
        }

        /// <summary>
        /// Resolves the enum as ConfigureLfClk does, then calls the clock-based overload.
        /// </summary>
        public CyAutoErr ConfigureBakClk(CyAutoDwrClockMxS40Source sourceEnum)
        {
            ICyAutoDwrClock sourceClk = null;
            GetClockDel getter;
            if (m_srcenumClkDict.TryGetValue(sourceEnum, out getter))
            {
                sourceClk = getter(this);
            }
            return ConfigureBakClk(sourceClk);
        }

        /// <summary>
        /// Uses the same Id and display name pairing as the other source-setting methods.
        /// </summary>
        public CyAutoErr ConfigureBakClk(ICyAutoDwrClock sourceClk)
        {
            var result = SafeCall(
                () =>
                {
                    CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                    var editor = (CyMxS40ClockModel)clockModel.CloneForEditor();
                    editor.ConfigureBakClk(((CyAutoDwrClock)sourceClk).Id, sourceClk.DisplayName);
                    clockModel.ImportFromEditor(editor);
                    return CyAutoErr.Ok;
                });
            return result;
        }
        #endregion

        #region Private helpers

        /// <summary>
        /// Builds the generic CyAutoDwrClock for clocks without a specialised wrapper. The entry is
        /// found by GUID through GetClockInfoQueryByID, and the model is handed over cast to
        /// ICyClockModel. Each call creates a new wrapper.
        /// </summary>
        private ICyAutoDwrClock GetAutoDwrClock(string guid)
        {
            return SafeCallCustom(() =>
            {
                CyMxS40ClockModel clockModel = GetMxS40ClockModel();
                ICyClockInfoQuery clockInfo = clockModel.GetClockInfoQueryByID(guid);
                return new CyAutoDwrClock(GetFramework(), (ICyClockModel)clockModel, clockInfo);
            });
        }
        #endregion
    }
}
