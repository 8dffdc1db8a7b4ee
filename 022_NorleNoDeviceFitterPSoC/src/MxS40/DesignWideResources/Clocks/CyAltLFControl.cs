/*
 * Clock editor that gives its base a fixed identifier and sends each configuration request to the
 * model's ConfigureAltLf.
 */
using System;
using System.Collections.Generic;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyAltLFControl : CyAltClkControl
    {
        public CyAltLFControl()
            : base("63BF4BA1-4624-4B9D-AEA0-72DC726D25DD")
        {
        }

        protected override void ConfigureModel(bool enabled, Dictionary<int, Object> parameterValues, CyAccuracyData accuracyData)
        {
            Model.ConfigureAltLf(enabled, parameterValues, accuracyData);
        }
    }
}
