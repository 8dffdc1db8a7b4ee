// The tabbed parameter editor the host gives a customizer (ICyInstEdit_v1.CreateTabbedParamEditor)
// and the pages a customizer puts in it.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Gde;

namespace NorleNo.Extensions.Common
{
    /// <summary>
    /// The editor a page callback is called from; no member is called by customizers.
    /// </summary>
    public interface ICyParamEditor
    {
    }

    /// <summary>
    /// Called when a parameter shown on a custom page changes.
    /// </summary>
    public delegate void CyParamExprDelegate(ICyParamEditor custEditor, CyCompDevParam param);

    /// <summary>
    /// A custom page: the control shown and the errors it currently holds.
    /// </summary>
    public interface ICyParamEditingControl
    {
        Control DisplayControl { get; }
        IEnumerable<CyCustErr> GetErrors();
    }

    /// <summary>
    /// The host's tabbed parameter dialog: custom pages, the default (built-in) page listing
    /// parameters, and the dialog itself.
    /// </summary>
    public interface ICyTabbedParamEditor
    {
        bool UseBigEditor { get; set; }
        Func<CyCompDevParam, bool> ParamFilter { get; set; }
        void AddCustomPage(string title, ICyParamEditingControl control, CyParamExprDelegate paramChanged,
            params string[] paramNames);
        void AddDefaultPage(string title, params string[] paramNames);
        void ShowCustomPage(string title);
        void HideCustomPage(string title);
        void AddControl(Control control);
        DialogResult ShowDialog();
    }

    /// <summary>
    /// A component that can be used with a bootloader reports whether it is ready for one.
    /// </summary>
    public interface IAlleMexLoaderSupport
    {
        CyCustErr IsBootloaderReady(ICyInstQuery_v1 query);
    }
}
