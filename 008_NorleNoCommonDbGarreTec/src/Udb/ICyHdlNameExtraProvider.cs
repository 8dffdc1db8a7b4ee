using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is what tells the hdl name generator what the other
    // items are
    public interface ICyHdlNameExtraProvider : ICyHdlNameProvider
    {
        /// <summary>
        /// Takes the canonical name, so callers canonicalize before asking.
        /// </summary>
        bool IsNameFiltered(string canonicalName);

        // This function determines if the given name conflicts
        // with any other name.  It also determines whether different
        // objects can possibly share names.
        CyErr IsInUseHdlName(string canonicalBaseName, bool lookingForNewName);
    }
}
