namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is how we to pass edit operations back to a 
    // GraphObject that wishes to
    public interface ICalroLiaShapeEditor
    {
        /// <summary>
        /// One method per editable part; the datapath is passed so the editor knows the owner.
        /// </summary>
        void EditDatapathReg(CalroLiaDatapath dp);
        void EditDatapathCond(CalroLiaDatapath dp);
        void EditDatapathInputs(CalroLiaDatapath dp);
        /// <summary>
        /// The instruction is passed with its datapath because instructions belong to one datapath.
        /// </summary>
        void EditDatapathInstr(CalroLiaDatapath dp, CalroLiaInstruction instr);
        void EditControlReg(CalroLiaControlReg cr);
        void EditStatusReg(CalroLiaStatusReg sr);
        void EditStatusIntReg(CalroLiaStatusIntReg si);
        void EditCount7(CalroLiaCount7 c7);

        void EditFsmState(CalroLiaFsmState state);
        void EditFsmTransition(CalroLiaFsmTransition transition);
    }
}
