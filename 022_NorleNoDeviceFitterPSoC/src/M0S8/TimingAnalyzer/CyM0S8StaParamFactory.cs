/*
 * Registers the static timing parameter kinds for M0S8 with the generic factory. Each entry pairs
 * a parameter kind name with the type the base class is given for it. Shared types sit alongside
 * M0S8-specific IO and clock generator types.
 */
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using System;
using System.Collections.Generic;

namespace NorleNo.Device.FitterPSoC.M0S8.TimingAnalyzer
{
    internal class CyM0S8StaParamFactory : CyStaGenericParamFactory
    {
        /// <summary>
        /// These names are reused as keys in the list passed to the base constructor. Changing one
        /// changes the key under which that parameter kind is registered.
        /// </summary>
        public const string IO = "M0S8IO";
        public const string IO_PERPIN = "M0S8IO_PerPin"; 
        public const string CLOCKGEN = "M0S8CG"; 

        /// <summary>
        /// The per-pin IO kind is registered with plain string rather than a parameter class,
        /// unlike every other entry.
        /// </summary>
        public CyM0S8StaParamFactory() :
            base(
                    new List<KeyValuePair<string, Type>>()
                    {
						new KeyValuePair<string, Type>("Control", typeof(CyPkCtlParam)),
						new KeyValuePair<string, Type>("DP", typeof(CyPkDpParam)),
						new KeyValuePair<string, Type>("Drq", typeof(CyPkDrqParam)),
						new KeyValuePair<string, Type>(IO, typeof(CyM0S8IOParam)),
						new KeyValuePair<string, Type>(IO_PERPIN, typeof(string)),
						new KeyValuePair<string, Type>(CLOCKGEN, typeof(CyM0S8CGParam)),
						new KeyValuePair<string, Type>("Macrocell", typeof(CyPkMcParam)),
						new KeyValuePair<string, Type>("Route", typeof(CyPkRouteParam)),
						new KeyValuePair<string, Type>("RouteRC", typeof(CyPkRouteRCParam)),
						new KeyValuePair<string, Type>("Status", typeof(CyPkStatParam)),
						new KeyValuePair<string, Type>("ClockReset", typeof(CyPkClkRstParam))
                    }
            )
        { 
        }
    }
}
