using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is the interface used to provide a dynamic options list for a combobox
    public interface ICyComboBoxSource : ICyPropertyDataSource
    {
        /// <summary>
        /// Supplies the options list at call time, so the list can change with the model.
        /// </summary>
        List<object> GetOptionsForProperty();
    }
}
