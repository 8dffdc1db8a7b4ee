/*
 * Provides the analog device editor for this family on top of CyAnalogDeviceEditor with
 * CyP3AnalogDeviceModel, and it can be created only through the factory in SetupInfo. Each
 * model-to-view update first pushes the COMP, SAR0 and SAR1 reference display strings from
 * ResModel into ADVControl, then runs the base update.
 */
#region Using Directives

using System.Collections.Generic;
using System.Drawing;

using NorleNo.Common.Base;

using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;
using NorleNo.Framework;

#endregion // Using Directives

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.DeviceEditor
{
    internal class CyP35AnalogDeviceEditor : CyAnalogDeviceEditor<CyP3AnalogDeviceModel>
    {
        #region Instance Management

        /// <summary>
        /// Each read returns a new tuple holding the editor name, its image, and a factory that
        /// builds the editor from a resource manager and a framework. That factory is the only
        /// route to the private constructor.
        /// </summary>
        public static System.Tuple<string, Image, CyDwrEditorCreator> SetupInfo
        {
            get
            {
                return new System.Tuple<string, Image, CyDwrEditorCreator>(cyfitlib.AnalogDeviceEditor, (Image)cyfitlib.AnalogImage, (dwrMgr, fwk) =>
                {
                    return new CyP35AnalogDeviceEditor(dwrMgr, fwk);
                });
            }
        }


        private CyP35AnalogDeviceEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        { }

        #endregion

        /// <summary>
        /// Joins title and time with one space, so "Build" and "0.5s" give "Build 0.5s".
        /// </summary>
        protected override string GetBuildResultsMsg(string title, string time)
        {
            return title + " " + time;
        }

        /// <summary>
        /// The display strings are set before the base update runs.
        /// </summary>
        protected override void _updateDataFromModel()
        {
            UpdateVddaDisplayStrings();
            base._updateDataFromModel();
        }

        #region Constants
        private const string COMP_VREF_INST_NAME = "VrefComp_16";
        private const string SAR0_VREF_INST_NAME = "VrefComp_5";
        private const string SAR1_VREF_INST_NAME = "VrefComp_8";
        private const string VREF_PARAM_NAME = "Name";
        #endregion // Constants

        #region Private Functions
        /// <summary>
        /// Maps each reference instance name to its Name parameter and the model's current display
        /// string, then passes all three to ADVControl in a single call. The three keys are
        /// distinct constants, so Add never meets a duplicate.
        /// </summary>
        private void UpdateVddaDisplayStrings()
        {
            // update references panel in advisor
            Dictionary<string, CyPair<string, string>> compInstacePropValIdPairs = new Dictionary<string, CyPair<string, string>>();
            compInstacePropValIdPairs.Add(COMP_VREF_INST_NAME, new CyPair<string, string>(VREF_PARAM_NAME, ResModel.CompVrefDisplayString));
            compInstacePropValIdPairs.Add(SAR0_VREF_INST_NAME, new CyPair<string, string>(VREF_PARAM_NAME, ResModel.Sar0VrefDisplayString));
            compInstacePropValIdPairs.Add(SAR1_VREF_INST_NAME, new CyPair<string, string>(VREF_PARAM_NAME, ResModel.Sar1VrefDisplayString));

            ADVControl.UpdateParamValues(compInstacePropValIdPairs);
        }
        #endregion
    }
}
