namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is the return value of the process callback function,
    // which is invoked for every HDL name in the project.
    //
    // This tells whether the read of the HDL is to continue, end
    // completely, or skip to the next entity.  Since HDL names are
    // most often read to see if there is a conflict, when there is
    // one, we immediately stop reading.  To be useful when changing
    // HDL names, we set a flag to activate a "continue" mode.
    public enum CyProcessHdlNameAction
    {
        /// <summary>
        /// Abort is the usual answer once a conflict is found; Continue keeps reading when renaming
        /// needs every name.
        /// </summary>
        Continue,   // Continue with next hdl name
        Abort,      // Stop reading for better or worse
        /// <summary>
        /// Skips only the rest of the current entity's names; reading resumes at the next entity.
        /// </summary>
        NextEntity, // Skip remaining hdl names of the same entity
    }
}
