using System;
using System.IO;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    ///<summary> An extention to CyDB containing PSoC specific things
    ///
    ///</summary>
    [CyTypeMapperAttribute]
    [Guid("66A9B74D-39B2-4e87-B273-EC812B793EF3")]
    [CySerializable]
    internal class CyPkDB : CyDB
    {
        #region Public Constants

        // First set for baseIO attributes
        public const string PLACEMENT_FORCE_ATTRIBUTE_NAME = "placement_force";
        public const string PORT_LOCATION_ATTRIBUTE_NAME   = "port_location";
        // Second set for AnalogIO attributes
        public const string PLACEMENT_GROUP_ATTRIBUTE_NAME = "placement_group";
        // First set for IO attributes
        public const string LOCKED_MUX_ROUTE_ATTRIBUTE_NAME = "locked_mux_route";
        public const string LOCKED_ROUTE_ATTRIBUTE_NAME     = "locked_route";
        public const string LOCKED_SUPER_ROUTE_ATTRIBUTE_NAME = "locked_superroute";
        public const string CLOCK_DRIVER_ATTRIBUTE_NAME       = "clock_driver";
        public const string SYNTHESIS_OFF_ATTRIBUTE_NAME      = "synthesis_off";

        #endregion
        #region Public Properties

        public CyPkDesignMapped MappedDesign
        {
            get { return base.MappedDesign as CyPkDesignMapped; }
            set { base.MappedDesign = value; }
        }

        public CyDWRMgr DWRMgr
        {
            get { return m_dwrMgr; }
            set { m_dwrMgr = value; }
        }

        public LanlaToProjectPSoCExe TopProject
        {
            get { return m_topProject; }
            private set { m_topProject = value; }
        }

        /// <summary>The constraint file read for this design (null when there is none) and its log.</summary>
        internal CyControlFile ControlFile { get; private set; }
        internal CyControlFileLogStd ControlFileLog { get; private set; }

        public CyP3DataReporter DataReporter
        {
            get { return m_reporter; }
            private set { m_reporter = value; }
        }

        #endregion
        #region Constructors
        ///<summary>Constructs an object of type CyPkDB.</summary>
        public CyPkDB(CyDWRMgr dwrMgr, LanlaToProjectPSoCExe topProject)
        {
            DWRMgr = dwrMgr;
            TopProject = topProject;
            DataReporter = new CyP3DataReporter(this);
        }

        #endregion
        #region Serialization
        ///<summary>Constructs an object of type CyPkDB from an archive.</summary>  
        ///<param name="ar">The archive this object is deserialized from.</param>
        protected CyPkDB(CyArchiver ar) : base(ar)
        {
            // The reporter is not serialized, so it is rebuilt after loading. The manager and
            // project stay null until they are set again.
            DataReporter = new CyP3DataReporter(this);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Loads the constraint file, parsing it with the attribute table from the device data
        /// path. Parse errors are fatal. A missing file is not an error and leaves ControlFile
        /// null.
        /// </summary>
        internal CyErr ReadControlFile(string controlFileName)
        {
            string attrFile = Path.Combine(CyDcPlugin.GetAppPlugin().DeviceDataPath.ToString(), "attrtab.dat");
            ControlFileLog = new CyControlFileLogStd();
            ControlFile = new CyControlFile(ControlFileLog, attrFile, true);
            ControlFile.ParseErrorsFatal = true;
            bool emptyControlFile = false;
            CyErr err;
            if ((err = ControlFile.Read(controlFileName)).IsNotOk)
            {
                // If it's not there, don't complain.
                if (err.ErrorId != 2)
                {
                    CyApp app = CyApp.GetCurrentApp();
                    // This error is a result of a file operation -- not a route.
                    CyFitter.DsFitMsgMgr.UnableToOpenControlFile(app.ExecutableName, controlFileName, err.Message);
                    return err;
                }
                err = CyErr.Ok;
                emptyControlFile = true;
            }
            if( CyErr.Ok != err )
                return err;
            
            // Clearing ControlFile lets later code read a null file as meaning there are no
            // constraints.
            if( emptyControlFile == true )
                ControlFile = null;
            
            return err;
        }

        /// <summary>Writes the mapped design's components and signals (the fitter's debug dump after a phase).</summary>
        public void Print(TextWriter dst, CyPrintStyle style)
        {
            if (MappedDesign != null)
            {
                MappedDesign.CompMgr.Print(dst, style);
                MappedDesign.SigMgr.Print(dst, style);
            }
        }

        public static Guid? GetProjectId(CyPkDB db)
        {
            // Null when either the database or its top project is missing.
            return db == null || db.TopProject == null ? null : new Guid?(db.TopProject.ProjectID);
        }

        #endregion

        #region Private Members
        [CyNonSerializable]
        private CyDWRMgr m_dwrMgr = null;
        [CyNonSerializable]
        private LanlaToProjectPSoCExe m_topProject = null;
        [CyNonSerializable]
        private CyP3DataReporter m_reporter = null;
        #endregion
    }


}
