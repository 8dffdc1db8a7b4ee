/*
 * Clock editor that gives its base a fixed identifier and sends each configuration request to the
 * model's ConfigureAltHf.
 */
using System;
using System.Collections.Generic;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyAltHFControl : CyAltClkControl
    {
        public CyAltHFControl()
            : base("ADA77A51-2EDA-49E0-9358-E7A5F2860024")
        {
        }

        protected override void ConfigureModel(bool enabled, Dictionary<int, Object> parameterValues, CyAccuracyData accuracyData)
        {
            Model.ConfigureAltHf(enabled, parameterValues, accuracyData);
        }
    }
}
