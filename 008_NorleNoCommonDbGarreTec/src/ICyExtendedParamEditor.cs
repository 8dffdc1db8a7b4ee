/*
 * Parameter editor that is also disposable, adding a data-changed notice, a Visible flag and two
 * button callbacks.
 */
using System;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Extensions.Common;
namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Interface replicates the public members of a Control
    /// </summary>
    public interface ICyExtendedParamEditor : NorleNo.Extensions.Common.ICyParamEditor, IDisposable
    {
        void ParamDataChanged(bool anyDataDiffFromOriginal);
        bool Visible { get; }

        /// <summary>
        /// Both callbacks are settable MethodInvoker values, so callers attach parameterless
        /// actions.
        /// </summary>
        MethodInvoker ApplyButtonPressedDelegate { get; set; }
        MethodInvoker ViewDataSheetPressedDelegate { get; set; }
    }
}
