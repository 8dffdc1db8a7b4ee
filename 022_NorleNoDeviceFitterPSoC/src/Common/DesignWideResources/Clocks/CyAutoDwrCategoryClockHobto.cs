/*
 * Configures a digital-signal clock from the automation side by editing a copy of the clock model
 * and importing the copy back. ConfigureDigSig packs its parameters into a marshal-by-ref argument
 * object and waits for the elaborator. Inside SafeCall it then clones the live CyHobtoClockModel
 * and resolves the signal name to a source clock id with a clock source viewer. It applies the
 * source-only and dig-sig settings to the clone, then imports the clone into the live model. The
 * nested serializable argument classes only carry call parameters, which are fixed once they are
 * constructed.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;
using NorleNo.Framework;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    internal abstract class CyAutoDwrCategoryClockHobto : CyAutoDwrCategoryClock
    {
        #region Construction

        /// <summary>
        /// The model passed here reaches the base class; GetHobtoClockModel later reads it back
        /// through GetClockModel.
        /// </summary>
        internal CyAutoDwrCategoryClockHobto(NorleNoFramework fwk, CyHobtoClockModel model) 
            : base(fwk, model)
        {

        }

        #endregion

        #region Public Method Helpers

        /// <summary>
        /// The cast uses 'as', so this yields null when the base model is not a CyHobtoClockModel.
        /// </summary>
        private CyHobtoClockModel GetHobtoClockModel() { return GetClockModel() as CyHobtoClockModel;}

        /// <param name="srcClkNetListName">Null if NET_LIST_NAME_ATTR not set</param>
        private CyAutoErr GetSourceOnlyClkInfo(CyHobtoClockModel clone, string srcClkName,
                                                       out string srcClkId, out string srcClkNetListName)
        {
            // The viewer is built from the clone's project path, and the using block disposes it
            // even on the early error return.
            using (CyClockSourceViewer viewer = CyClockSourceViewer.CreateSignalViewer(clone.ProjectPath))
            {
                // A name the viewer cannot resolve becomes an error that names the signal; nothing
                // on the clone has been touched at this point.
                if (viewer.GetSourceClkInfoFromName(srcClkName, out srcClkId, out srcClkNetListName) == false)
                {
                    // Not a valid source clock! Or an available source clock
                    return new CyAutoErr("Signal name, {0}, does not exist.", srcClkName);
                }
            }

            return CyAutoErr.Ok;
        }

        protected CyAutoErr ConfigureSourceOnlyDigSigClock(CyHobtoClockModel clone, string srcClkName,
                                                   double plusAccuracyPercent, double minusAccuracyPercent,
                                                   CyFrequency freq, out string srcClkId)
        {
            // Gives the out parameter a value before the lookup, which assigns it again on every
            // path.
            srcClkId = null;
            string srcClkNetListName;
            CyAutoErr autoErr = GetSourceOnlyClkInfo(clone, srcClkName, out srcClkId, out srcClkNetListName);
            // Returns before the clone is changed, so a bad signal name leaves the clone as it
            // was.
            if (autoErr.IsNotOk)
            {
                return autoErr;
            }

            // Both the resolved id and the netlist name are handed to the clone; the netlist name
            // may be null.
            clone.ConfigureSourceOnlyDigSigClock(srcClkId, srcClkName, srcClkNetListName, freq,
                                                 plusAccuracyPercent, minusAccuracyPercent);

            return CyAutoErr.Ok;
        }

        protected CyAutoErr ConfigureDigSig(bool enabled, String guid, String signalName, 
                                          double frequency, CyAutoDwrClockFrequencyUnit frequencyUnit,
                                          double plusAccuracyPercent, double minusAccuracyPercent)
        {
            // The delegate below reads the parameters through this single object rather than the
            // individual arguments.
            CyAutoDwrClockHobtoDigSigArg arg = new CyAutoDwrClockHobtoDigSigArg(enabled, guid, signalName,
                                    frequency, frequencyUnit, plusAccuracyPercent, minusAccuracyPercent); 
            
            // Waits for the elaborator before the model is read, with 20000 passed as the limit.
            WaitForElaborator(20000);

            // Edits happen on a clone, and the live model changes only at ImportFromEditor, after
            // both configuration steps. SafeCall's result is what the caller gets.
            CyAutoErr autoErr = SafeCall(delegate
            {
                // Get the current list
                CyHobtoClockModel actualClkModel = GetHobtoClockModel();

                // Clone the list to work on. 
                CyHobtoClockModel cloneClkModel = (CyHobtoClockModel)actualClkModel.CloneForEditor();

                // do something to the clone
                CyFrequency freq = new CyFrequency(arg.Frequency, ConvertFreqUnit(arg.FrequencyUnit));

                string srcClkId;
                // This runs first because it produces srcClkId, which ConfigureDigSig needs on the
                // next call.
                ConfigureSourceOnlyDigSigClock(cloneClkModel, arg.SignalName, arg.PlusAccuracyPercent,
                                               arg.MinusAccuracyPercent, freq, out srcClkId);

                cloneClkModel.ConfigureDigSig(arg.Guid, freq, srcClkId, arg.SignalName,
                                               arg.PlusAccuracyPercent, arg.MinusAccuracyPercent, arg.Enabled);

                // Update the clk list from the clone
                actualClkModel.ImportFromEditor(cloneClkModel);

                return CyAutoErr.Ok;
            } );

            return autoErr;
        }

        #endregion

        #region Serialization Helpers

        /// <summary>
        /// Carries the ConfigureDigSig parameters. Every field is readonly and is set only in the
        /// constructor.
        /// </summary>
        [Serializable]
        private class CyAutoDwrClockHobtoDigSigArg : CyAutoMarshalByRefObject
        {
            public readonly bool Enabled;
            public readonly String Guid;
            public readonly String SignalName;
            public readonly double Frequency;
            public readonly CyAutoDwrClockFrequencyUnit FrequencyUnit;
            public readonly double PlusAccuracyPercent;
            public readonly double MinusAccuracyPercent;

            public CyAutoDwrClockHobtoDigSigArg(bool enabled, String guid, String signalName,
                                         double frequency, CyAutoDwrClockFrequencyUnit frequencyUnit,
                                         double plusAccuracyPercent, double minusAccuracyPercent)
            {
                Enabled = enabled;
                Guid = guid;
                SignalName = signalName;
                Frequency = frequency;
                FrequencyUnit = frequencyUnit;
                PlusAccuracyPercent = plusAccuracyPercent;
                MinusAccuracyPercent = minusAccuracyPercent;
            }
        }


        #endregion

        #region Serialization Helpers

        /// <summary>
        /// Single-index argument available to derived categories.
        /// </summary>
        [Serializable]
        protected class CyAutoDwrClockHobtoIndexArg : CyAutoMarshalByRefObject
        {
            public readonly int Index;
            public CyAutoDwrClockHobtoIndexArg(int index) { Index = index; }
        }

        /// <summary>
        /// Single enabled-flag argument available to derived categories.
        /// </summary>
        [Serializable]
        protected class CyAutoDwrClockHobtoEnabledArg : CyAutoMarshalByRefObject
        {
            public readonly bool Enabled;
            public CyAutoDwrClockHobtoEnabledArg(bool enabled) { Enabled = enabled; }
        }


        #endregion
    }
}
