using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // A NamedEntity is something that is declared in a file or in
    // the MiscHdlInfo string that can consume certain hdl names.
    // (not the hdl files which are generated).  It has information
    // useful for renaming legal hdl names, and giving error locations
    // such as in .udb.xml files.  Each NamedEntity may have a parent
    // that can give a richer name hierarchy.  This name hierarchy
    // appears as hierarchy items in the Udb Checker error list that gives 
    // annotations, and appears in the error list in a tiered approach.
    public interface ICalroLiaNamedEntity : ICyDocLocCreator
    {
        // This fills in  default hdl names that are legal in
        // all languages
        void CreateLegalHdlNames(CalroLiaModel model);

        // Returns zero or more hdl names
        IEnumerable<CalroLiaHdlName> GetHdlNames(); 

        /// <summary>
        /// Selection state, for the editor to show or act on the item.
        /// </summary>
        bool IsSelected { get; }
    }
}
