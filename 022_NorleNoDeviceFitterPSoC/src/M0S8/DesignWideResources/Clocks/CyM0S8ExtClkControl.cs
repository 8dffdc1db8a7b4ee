/*
 * Connects the M0S8 clock model to the shared external clock control: configuration is passed on
 * to the model, and the port number, port offset and accuracy display unit are read from the
 * EXTCLK clock info the model returns for this control's signal id.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.CodeDom.Compiler;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyM0S8ExtClkControl : CyHobtoExtClkControl<CyM0S8ClockModel>
    {
        /// <summary>
        /// Key for every clock info lookup below, so the model must hold EXTCLK data under this id.
        /// </summary>
        public override string SignalId { get { return "1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5"; } }

        protected override void ConfigureEXTCLK(CyFrequency freq, int portNumber, int portOffset, CyAccuracyData accuracy, bool enabled)
        {
            Model.ConfigureEXTCLK(freq, portNumber, portOffset, accuracy, enabled);
        }

        protected override int PortNumber
        {
            get { return Model.GetClockInfo<CyM0S8ClockInfoEXTCLK>(SignalId).PortNumber; }
        }
        protected override int PortOffset
        {
            get { return Model.GetClockInfo<CyM0S8ClockInfoEXTCLK>(SignalId).PortOffset; }
        }

        protected override CyUnit AccuracyDisplayUnit
        {
            get { return Model.GetClockInfo<CyM0S8ClockInfoEXTCLK>(SignalId).AccuracyDisplayUnit; }
        }
    }
}
