/*
 * Wraps a Vera manager so it can serve as an analog place-and-route step for the fitter. The
 * constructor builds the manager and reads its fixed routes. Place and Route each pick a normal or
 * initial phase from custom fitter options and run it. Generate chains netlist generation,
 * optional code generation and postprocessing, then builds the analog routing results and writes
 * them to the fitter data file. Every stage reports success as a bool, and a failure stops the
 * later stages.
 */
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace
    NorleNo.Device.FitterPSoC.P35.Analog
{
    internal class 
        CyP35AnalogPlaceAndRoute:
            ICyPlaceAndRoute
    {
        private static string 
            VeraEnabledDefault 
        {
            get
            {
                // FT_PN_VERA_ENABLED=initial means both the initial and 
                // the incremental Vera(s)
                // FT_PN_VERA_ENABLED=improve means just the incremental Vera
                return ("improve"); 
            }
        }
        // Private members
        private CyVeraMgr 
            m_veraMgr; 
        /// <summary>
        /// Kept to look up the custom Vera options in Place and Route and the fitter data file name
        /// in Generate.
        /// </summary>
        private NorleNo.Common.Db.DeviceDb.Arch.CyOptions 
            m_options; 

        //=========================================================================================================
        // Constructor, Destructor, Factory Methods
        //=========================================================================================================
        internal
            CyP35AnalogPlaceAndRoute( 
                CyPkDesignMapped 
                    mappedDesign, 
                TextWriter 
                    reportFile, 
                NorleNo.Common.Db.DeviceDb.Arch.CyOptions 
                    options, 
                CyPathDictionary<CyBuildItem> 
                    buildItems )
        {
            m_options = options; 

            // The manager receives the same design, report writer, options and build items, and
            // every phase this class runs goes through it.
            m_veraMgr = 
                new CyVeraMgr( 
                    mappedDesign, 
                    (TextWriter) reportFile, 
                    options,
                    buildItems ); 

            // Fixed routes are read once here, before any Place or Route call can run a phase.
            m_veraMgr.ReadFixedRoutes();
        }

        //=========================================================================================================
        // Interface members
        //=========================================================================================================
        bool
            ICyPlaceAndRoute.Place()
        {
            bool
                fIsOk;
            // Starts as PLACER and becomes PLACER_INITIAL only when one of the checks below
            // matches "initial".
            CyVeraPhase
                iVeraPhase=CyVeraPhase.PLACER;

            string
                strPlacerW3F = 
                    m_options.GetCustomArgValue( (NorleNo.Common.Db.DeviceDb.Arch.CyOptions.CustomOption) CyP3FitOptions.FT_VERA_PLACER ); 

            string
                strRouterW3F = 
                    m_options.GetCustomArgValue( (NorleNo.Common.Db.DeviceDb.Arch.CyOptions.CustomOption) CyP3FitOptions.FT_VERA_ROUTER ); 

            // Check for initial Placer flag
            if( strPlacerW3F != null && strPlacerW3F == "initial" ) 
            {
                iVeraPhase = CyVeraPhase.PLACER_INITIAL; 
            }

            // The router option also switches placement to its initial phase; for example
            // FT_VERA_ROUTER=initial with FT_VERA_PLACER unset still runs PLACER_INITIAL.
            if( strRouterW3F != null && strRouterW3F == "initial" ) 
            {
                iVeraPhase = CyVeraPhase.PLACER_INITIAL; 
            }

            if( VeraEnabledDefault != null && VeraEnabledDefault == "initial" ) 
            {
                iVeraPhase = CyVeraPhase.PLACER_INITIAL; 
            }

            fIsOk =
                m_veraMgr.MakeItSo( iVeraPhase );

            return (fIsOk); 
        }

        bool ICyPlaceAndRoute.Route()
        {
            bool
                fIsOk;
            // Only the router option is read here, so the placer option has no effect on routing.
            CyVeraPhase
                iVeraPhase=CyVeraPhase.ROUTER;

            string
                strRouterW3F = 
                    m_options.GetCustomArgValue( (NorleNo.Common.Db.DeviceDb.Arch.CyOptions.CustomOption) CyP3FitOptions.FT_VERA_ROUTER ); 

            // Check for initial Router flag
            if( strRouterW3F != null && strRouterW3F == "initial" ) 
            {
                iVeraPhase = CyVeraPhase.ROUTER_INITIAL; 
            }

            if( VeraEnabledDefault != null && VeraEnabledDefault == "initial" ) 
            {
                iVeraPhase = CyVeraPhase.ROUTER_INITIAL; 
            }
            
            fIsOk =
                m_veraMgr.MakeItSo( iVeraPhase ); 

            return (fIsOk); 
        }

        bool 
            ICyPlaceAndRoute.Generate( 
                bool 
                    writeMinimumDataDueToErrors, 
                out NorleNo.Device.FitterPSoC.Common.Analog.CyAnalogRoutingResultsDB 
                    routingDB ) 
        {
            // Each later phase runs only if every phase before it succeeded.
            bool
                fIsOk;
            fIsOk =
                m_veraMgr.MakeItSo( CyVeraPhase.NETLIST_GEN ); 

            // When minimum data is requested, CODE_GEN is skipped but POSTPROCESS still runs on
            // the netlist result.
            if( fIsOk && 
                writeMinimumDataDueToErrors == false )
            {
                fIsOk = 
                    m_veraMgr.MakeItSo( CyVeraPhase.CODE_GEN ); 
            }

            if( fIsOk )
            {
                fIsOk =
                    m_veraMgr.MakeItSo( CyVeraPhase.POSTPROCESS ); 
            }

            if( fIsOk ) 
            {
                // The results come from the manager's net manager, and the minimum-data flag is
                // passed along so the database can reflect it.
                routingDB = 
                    CyP35AnalogRoutingResultsDB.Create( m_veraMgr.NetMgr, 
                                                        writeMinimumDataDueToErrors ); 

                CyErr
                    err; 

                // The write result decides the return value; routingDB stays assigned even when
                // the write fails, so a false return doesn't always mean routingDB is null.
                err = 
                    CyPkFitFile.WriteAnalogRouting( m_options.FitterDataFileName, routingDB ); 

                fIsOk = 
                    err.IsOk; 
            }
            else
            {
                // The out parameter must be assigned on every path, so it is null whenever any
                // phase failed.
                routingDB = null; 
            }
            return(fIsOk); 
        }

        //=========================================================================================================
        // Interface properties
        //=========================================================================================================   
        ICyAnalogCodeGen
            ICyPlaceAndRoute.CodeGen 
        {
            get 
            {
                // A new code generator is built on each get, with verbose output on when the
                // design's verbose level is 4 or higher, e.g. level 3 gives false and level 4
                // gives true.
                return(new CyVeraCodeGen(m_veraMgr.Design, 
                                         (m_veraMgr.Design.DB.Options.VerboseLevel >= 4))); 
            }
        }            
    }
}
