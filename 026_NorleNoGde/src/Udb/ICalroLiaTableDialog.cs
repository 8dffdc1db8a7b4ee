/*
 * Exposes a table dialog's table, its four row buttons, tooltip, row limit and model, along with a
 * row factory. It also inherits ICyHdlNameProvider.
 */
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.GarreTec.Udb;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.UI;
using NorleNo.Extensions.Gde;

namespace NorleNo.Gde.Udb
{
    public interface ICalroLiaTableDialog : ICyHdlNameProvider
    {
        CyTableView<CyTableViewCellSelector> Table { get; }
        CyButton ButtonRowAdd { get; }
        CyButton ButtonRowDel { get; }
        CyButton ButtonRowUp { get; }
        CyButton ButtonRowDown { get; }
        ToolTip ToolTip { get; }
        /// <summary>
        /// This is the upper bound on table rows, but enforcing it is left to the code that uses
        /// this interface.
        /// </summary>
        int MaxRows { get; }
        /// <summary>
        /// Builds one table row from a filtered name provider.
        /// </summary>
        CyTableViewRow CreateRow(CyFilteredNameProvider provider);
        CalroLiaModel UdbModel { get; }
    }
}
