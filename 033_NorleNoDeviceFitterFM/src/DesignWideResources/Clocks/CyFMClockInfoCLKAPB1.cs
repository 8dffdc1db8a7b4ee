/*
 * Models PCLK1, a clock made by dividing the clock named by CyFMClockInfoCLKBase's GUID and NAME,
 * its default source. Unlike PCLK0 it can be switched off. Configure sets both Enabled and
 * Divider, and DidDWREditorChange watches both. CheckDRCs runs the source check and then,
 * independently, a rule that reports each design instance built on a listed component while PCLK1
 * is disabled.
 */
#region

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyFMClockInfoCLKAPB1 : CyFmClockInfo
    {
        #region Conforming implementation

        internal static readonly uint[] DIVIDERS = new uint[] { 1, 2, 4, 8 };

        internal const string NAME = "PCLK1";
        public const string GUID = "53D5F46C-0C11-46A8-846A-68DC93FC8703";

        private static CyClockInfoDefaults CreateDefaults()
        {
            return new CyClockInfoDefaults(NAME, NAME, true, 
                CyClockScope.Source, CyClockDeriveType.ClockInfo,
                1,
                0.0, 6,
                CyFMClockInfoCLKBase.GUID, CyFMClockInfoCLKBase.NAME
                , 0, 0, false);
        }

        public CyFMClockInfoCLKAPB1()
            : base(GUID, NAME, 0, 0, CreateDefaults())
        {
        }

        public CyFMClockInfoCLKAPB1(CyDictionary<string, CyResourceEntry> config)
          : base(GUID, NAME, 0, 0, config, CreateDefaults())
        {
        }

        private CyFMClockInfoCLKAPB1(CyFMClockInfoCLKAPB1 src)
            : base(src)
        {
        }

        /// <summary>
        /// The output period is the source period times Divider. A source period of 50 with Divider
        /// 2 gives 100, half the source frequency.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            // Retrieve data for solver
            ICyClockInfoQuery src = model.GetClockInfoQueryByID(SrcClkID);

            // Solve
            SetSolution(SrcClkID, SrcClkName, Divider, 
                src.ActualPeriod * Divider, CyClockWaveform.WaveInfoSquare);
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            SetAccuracyBasedOnRefClk(this, model);
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // Enabled is compared as well as Divider, because Configure lets the editor change
            // both.
            return Divider != clk.Divider || Enabled != clk.Enabled;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyFMClockInfoCLKAPB1(this);
        }

        #endregion

        internal void Configure(bool enabled, uint divider)
        {
            Enabled = enabled;
            Divider = divider;
        }

        /// <summary>
        /// Both checks run whatever the first one returns, so a bad source and a missing PCLK1 can
        /// be reported in the same pass.
        /// </summary>
        protected override void CheckDRCs(CyFmClockModel model, CyElabInfo info)
        {
            DRC_ValidSource(model);
            DRC_CheckComponentPCLKRequired(model, info);
        }

        /// <summary>
        /// Walks the flat design only when the clock is disabled and the project is a
        /// LanlaToProjectPSoCExe; otherwise nothing is reported. Each instance's primitive is
        /// looked up from the selected device by the instance's component name, and the primitive's
        /// base name is matched against the list below.
        /// </summary>
        private void DRC_CheckComponentPCLKRequired(CyFmClockModel model, CyElabInfo info)
        {
            // Check if any components that require PCLK1 are present, but PCLK1 is not enabled.
            string[] requiredComponentNames = new string[] {
                "fm_adc", "fm_bt", "fm_qprc", "fm_mft", "fm_lvd", "fm_wc", "fm_rtc", "fm_exint", "fm_exnmi", 
                "fm_mode", "fm_mfs", "fm_lcd", "fm_i2s", "fm_lpm", "fm_crc"
            };

            // A null info or a null Project skips the whole check, so no error is raised when
            // elaboration data is absent.
            if (Enabled == false && info != null && info.Project != null)
            {
                LanlaToProjectPSoCExe prj = info.Project.Project as LanlaToProjectPSoCExe;

                if (prj != null)
                {
                    // Search for each instance in the require list
                    foreach (CyFlatInst inst in info.Design.FlatDesign.Insts)
                    {
                        CyPrimitiveBlockDef instprim = ((LanlaToProject)prj).SelectedDevice.DeviceParams.GetPrimitive(inst.ElabInst.ComponentName);
                        foreach (string requiredComponentName in requiredComponentNames) {
                            // If instance part name is in required list
                            if (requiredComponentName == instprim.Name.BaseName)
                            {
                                // The error text is built from a resource format string and the
                                // instance's flat-design name, so the message points at the
                                // instance that needs PCLK1.
                                base.SetError(model, string.Format(cyfitter_fm.DRC_PCLK1Requirement, (inst as CyFlatObj).Name));
                                // Ends the scan of the name list for this instance only. The outer
                                // loop goes on, so each matching instance gets its own error.
                                break;
                            }
                        }
                    }
                }
            }
        }

        internal override uint[] Dividers
        {
            get { return DIVIDERS; }
        }

        internal override string DividerValueMacro
        {
            get { return "APBC1_PSR_Val"; }
        }

        private const double ACCURACY = 0;      // ppm (0.0%)
    }
}
