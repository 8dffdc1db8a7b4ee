/*
 * Applies FM-specific placement directive rules. Forced signal placement and UDB locations are
 * always rejected. A fixed-function component placement is accepted only when its value matches
 * ComponentFixedRegex. If it does not match, the error is built together with the device's block
 * names joined by commas, for example "A,B" for blocks A and B.
 */
#region Using Directives

using System.Text.RegularExpressions;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Directives;

#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.Directives
{
    class CyFmPlaceDirModel : CyPlaceDirModel
    {
        public CyFmPlaceDirModel(ICyResourceModelMgr mgr) : base(mgr) {}

        /// <summary>
        /// The value is ignored, so every forced-signal directive fails on these devices.
        /// </summary>
        protected override CyErr ValidateForceSignal(string value)
        {
            return new CyErr("Directive value error: Forced signal placement not supported on selected device.");
        }

        protected override CyErr ValidateForceComponentFixed(string value) 
        {
            Match m = ComponentFixedRegex.Match(value); 
            if (!m.Success) 
            {
                string blocknames = string.Join(",", DWRMgr.SelectedDevice.DeviceParams.BlockNames); 
		return new CyErr("Directive value error: Malformed fixed function block spec. Must be F({0}, i) where i is an integer", blocknames);
            } 
            return CyErr.Ok;
        }

        /// <summary>
        /// As with forced signals, the value is never inspected and every UDB location directive
        /// fails.
        /// </summary>
        protected override CyErr ValidateForceComponentUDB(string value) 
        {
            return new CyErr("Directive value error: UDB location not supported on selected device");
        }
    }
}
