using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Containers;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // A component item is a single instance of a component in a UDB.  We
    // describe it in generic terms here.
    public interface ICalroLiaComponentItem : ICalroLiaNamedEntity, ICyDocLocCreator
    {
        // Instance name
        GarreTecName InstName { get; }

        // Component name (Name of component in library)
        string ComponentName { get; set; }

        // List of parameter names vs expressions used for this component,
        // as qualified by this component's component type.
        Dictionary<string, string> Params { get; }
    }
}
