/*
 * Exposes what a validating dialog needs: error and warning providers, the OK button, the model,
 * the controls and the dialog result.
 */
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.GarreTec.Udb;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.UI;
using NorleNo.Extensions.Gde;

namespace NorleNo.Gde.Udb
{
    public interface ICalroLiaValidatingDialog : ICyHdlNameExtraProvider, ICyHdlNameProvider
    {
        /// <summary>
        /// Settable, so code outside the dialog can update the count.
        /// </summary>
        int PushCompleteCount { get; set; }
        ErrorProvider ErrorProvider { get; }
        ErrorProvider WarningProvider { get; }
        CyOkButton OkButton { get; }
        CalroLiaModel UdbModel { get; }
        Control.ControlCollection Controls { get; }
        DialogResult DialogResult { get; }
        /// <summary>
        /// Controls, DialogResult and FormClosing match members of a WinForms Form, so a form class
        /// can implement them without extra code.
        /// </summary>
        event FormClosingEventHandler FormClosing;
    }
}
