/*
 * Validates placement directive values for forced signals, fixed-function blocks and UDBs, each
 * override returning CyErr.Ok on a match or an error that spells out the expected form.
 */
using System;
using NorleNo.Common.Base;
using System.Text.RegularExpressions;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Directives
{
    internal class CyPkPlaceDirModel : Device.FitLib.DesignWideResources.Directives.CyPlaceDirModel
	{
        #region Constructors and initializers

        public CyPkPlaceDirModel(ICyResourceModelMgr mgr)
            : base(mgr)
		{
		}

        #endregion

        /// <summary>
        /// Case-insensitive; accepts forms such as U(1,2)A, U(1,2,B)3, B(AGL,5) or B(AMUXBUSR),
        /// where an AG index is one digit from 0 to 7.
        /// </summary>
        protected readonly Regex SignalRegex = new Regex(
            @"^(U\(\d+,\d+\)(A|B))|(U\(\d+,\d+,(A|B)\)\d+)|(B\(((AG)|(AGL)|(AGR)),[0-7]\))|(B\(((AMUXBUS)|(AMUXBUSL)|(AMUXBUSR))\))$", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        protected override CyErr ValidateForceSignal(string value)
        {
            Match m = SignalRegex.Match(value);
            if (!m.Success)
            {
                return new CyErr("Directive value error: Malformed force signal spec. Must be U(x,y)[A|B] or U(x,y,[A,B])i where x, y, i are integers OR B(AG|AGL|AGR, i) where i is an integer from 0 to 7 OR B(AMUXBUS|AMUXBUSL|AMUXBUSR)");
            }

            return CyErr.Ok;
        }

        protected override CyErr ValidateForceComponentFixed(string value)
        {
            // A value passes only if it matches the pattern and also parses as a location, so an
            // unknown block type fails even when its shape is right.
            Match m = ComponentFixedRegex.Match(value);
            // check for typoe
            if (!m.Success || CyPkFFBLocation.CreateFromString(value, 0) == null)
            {
                // The accepted block types are the FFBType member names joined with "|".
                string typeNames = string.Join("|", Enum.GetNames(typeof(CyPkFFBLocation.FFBType)));
                return new CyErr("Directive value error: Malformed fixed function block spec. Must be F({0}, i) where i is an integer", typeNames);
            }

            return CyErr.Ok;
        }

        protected override CyErr ValidateForceComponentUDB(string value)
        {
            // Only the U(x,y) shape is checked here; this method enforces no coordinate range.
            Match m = ComponentUDBRegex.Match(value);
            if (!m.Success)
            {
                return new CyErr("Directive value error: Malformed UDB spec. Must be U(x,y) where x, y are integers");
            }

            return CyErr.Ok;
        }
	}
}
