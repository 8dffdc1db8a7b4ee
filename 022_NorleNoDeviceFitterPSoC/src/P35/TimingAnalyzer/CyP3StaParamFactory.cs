/*
 * Builds the P35 timing-analysis parameter factory by passing the generic base factory a list that
 * pairs block names with parameter classes, then adding an EMIF entry through AddBlock once the
 * base constructor has run.
 */
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.P35.TimingAnalyzer
{
    internal class CyP3StaParamFactory : CyStaGenericParamFactory
    {
        #region Constants

        /// <summary>
        /// These names are public so callers can use them instead of repeating the literals; IO and
        /// IO_PerPin appear in the list, EMIF only in AddBlock.
        /// </summary>
        public const string EMIF = "EMIF";
        public const string IO = "IO";
        public const string IO_PERPIN = "IO_PerPin";
        #endregion

        /// <summary>
        /// The IO and IO_PerPin entries map to P3-specific classes, while the other eight map to
        /// CyPk classes.
        /// </summary>
        public CyP3StaParamFactory() : base(new List<KeyValuePair<string, System.Type>>()
        {
            new KeyValuePair<string, System.Type>("Control", typeof(CyPkCtlParam)),
            new KeyValuePair<string, System.Type>("DP", typeof(CyPkDpParam)),
            new KeyValuePair<string, System.Type>("Drq", typeof(CyPkDrqParam)),            
            new KeyValuePair<string, System.Type>(IO, typeof(CyP3IOParam)),
            new KeyValuePair<string, System.Type>(IO_PERPIN, typeof(CyP3IOPerPinParam)),
            new KeyValuePair<string, System.Type>("Macrocell", typeof(CyPkMcParam)), 
            new KeyValuePair<string, System.Type>("Route", typeof(CyPkRouteParam)),
            new KeyValuePair<string, System.Type>("RouteRC", typeof(CyPkRouteRCParam)),
            new KeyValuePair<string, System.Type>("Status", typeof(CyPkStatParam)),
            new KeyValuePair<string, System.Type>("ClockReset", typeof(CyPkClkRstParam))
        })

        {
            // This runs after the base constructor has taken the list, so EMIF is added apart from
            // the other ten entries.
            this.AddBlock(EMIF, typeof(CyP3EmifParam));
        }
    }
}
