/*
 * Generates the timing library cell for a design component by choosing a model from the
 * component's definition name. Macrocell, DRQ and datapath components first get a unique library
 * cell name from the design's component manager. A model built from named timing parameter tables
 * then writes the cell through the shared library generator. Status and control components go
 * through a factory, I/O cells are left to subclasses, and any other name produces no cell.
 */
using System.Diagnostics.CodeAnalysis;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal abstract class CyPkStaLibertyModel : CyStaLibertyModel
    {
        #region Constructor

        protected CyPkStaLibertyModel(
            ICyLibertyGenerator libGen,
            CyStaDesign design,
            CyPkChipParams chipParams,
            CyStaTimingInfo timingParams)
            : base(libGen, design, timingParams)
        {
            ChipParams = chipParams;
        }

        #endregion Constructor

        #region Properties

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private CyPkChipParams ChipParams { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Names are matched exactly, and the three status and control kinds share one path.
        /// </summary>
        public override void GenerateCell(CyStaComp comp)
        {
            switch (comp.CompDefName)
            {
                case "macrocell":
                    Macrocell(comp);
                    break;
                case "drqcell":
                    Drqcell(comp);
                    break;
                case "datapathcell":
                    Datapath(comp);
                    break;
                case "controlcell":
                case "statuscell":
                case "statusicell":
                    ScReg(comp);
                    break;
                case "iocell":
                    IoCell(comp);
                    break;
            }
        }

        protected abstract void IoCell(CyStaComp comp);

        protected virtual void Macrocell(CyStaComp comp)
        {
            // LibCellName is set before the model is built, because the model receives it as the
            // name of the cell to write.
            comp.LibCellName = Design.CompMgr.UniqueCompDefName(comp.CompDefName);
            var cell = (CyPkMacroCell) comp.MappedComp;
            var model = new CyPkMacrocellModel(cell,
                                               TimingParams.GetParamDict<CyPkMcParam>("Macrocell"),
                                               TimingParams.GetParamDict<CyPkClkRstParam>("ClockReset"),
                                               comp.LibCellName);
            model.GenerateLiberty(LibGen);
        }

        private void Drqcell(CyStaComp comp)
        {
            comp.LibCellName = Design.CompMgr.UniqueCompDefName(comp.CompDefName);

            var drqCell = (CyPkDrqCell)comp.MappedComp;
            var drqModel = new CyPkDrqCellModel(drqCell, TimingParams.GetParamDict<CyPkDrqParam>("Drq"),
                                                comp.LibCellName);

            // The setup and hold flag comes from GetNeedToCheckDrqSetupHold, which subclasses can
            // override per cell.
            drqModel.GenerateLiberty(LibGen, GetNeedToCheckDrqSetupHold(drqCell));
        }

        protected virtual void Datapath(CyStaComp comp)
        {
            comp.LibCellName = Design.CompMgr.UniqueCompDefName(comp.CompDefName);

            // The datapath model takes both the DP and the ClockReset tables; the cell name is
            // passed in only when the library model is generated.
            var statMod = new CyPkStaSjDpModel(comp, TimingParams.GetParamDict<CyPkDpParam>("DP"),
                                               TimingParams.GetParamDict<CyPkClkRstParam>("ClockReset"));

            statMod.GenerateLibModel(LibGen, comp.LibCellName);
        }

        protected virtual void ScReg(CyStaComp comp)
        {
            // No library cell name is assigned here before the call; the factory receives the
            // whole timing parameter set and the component.
            CyPkStaSjScModel cell = CyPkStaSjScModel.Create(TimingParams, comp);
            cell.GenerateLib(LibGen);
        }

        /// <summary>
        /// Returns false by default; a subclass can override it to pass true to the DRQ model for a
        /// given cell.
        /// </summary>
        public virtual bool GetNeedToCheckDrqSetupHold(CyPkDrqCell drqCell)
        {
            return false;
        }

        #endregion Methods
    }
}
