using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// The class the host loads: it generates the API macros from the configuration and opens
    /// the parameter editor.
    /// </summary>
    [CyCompDevCustomizer]
    public class CyCustomizer : ICyAPICustomize_v1, ICyParamEditHook_v1
    {
        /// <summary>
        /// Fills the macro dictionary the API files share with what the API generator collects;
        /// the C file's collection runs first, as the general parameters read what it counts.
        /// </summary>
        public IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery,
            IEnumerable<CyAPICustomizer> apis)
        {
            List<CyAPICustomizer> allApis = new List<CyAPICustomizer>(apis);
            Dictionary<string, string> macros = allApis.Count > 0 ? allApis[0].MacroDictionary
                : new Dictionary<string, string>();

            CyCSParameters parameters = new CyCSParameters(query, termQuery);
            CyAPIGenerator generator = new CyAPIGenerator(parameters, parameters.Edit);
            parameters.m_generator = generator;

            bool noHLAPI;
            generator.CollectApiCFile(macros);
            generator.CollectGeneralParameters(macros, out noHLAPI);
            generator.CollectApiHFile(macros);
            generator.CollectApiCSHLCFile(macros);
            generator.CollectApiCSHLHFile(macros);

            foreach (CyAPICustomizer api in allApis)
                api.MacroDictionary = macros;
            return allApis;
        }

        /// <summary>
        /// The tabbed editor: the gestures page where the device supports a trackpad, and the
        /// built-in page. The pages write their changes to the instance as they are made.
        /// </summary>
        public DialogResult EditParams(ICyInstEdit_v1 edit, ICyTerminalQuery_v1 termQuery, ICyExpressMgr_v1 mgr)
        {
            CyCSParameters parameters = new CyCSParameters(edit, termQuery);
            ICyTabbedParamEditor editor = edit.CreateTabbedParamEditor();
            if (parameters.m_settings.IsTrackpadSupported())
            {
                CyGesturesTab gestures = new CyGesturesTab(parameters);
                editor.AddCustomPage(gestures.TabName, gestures, null, gestures.TabName);
            }
            editor.AddDefaultPage("Built-in", "Built-in");
            parameters.UpdateAll();
            parameters.GlobalEditMode = true;
            return editor.ShowDialog();
        }

        public bool EditParamsOnDrop
        {
            get { return false; }
        }

        public CyCompDevParamEditorMode GetEditorMode()
        {
            return CyCompDevParamEditorMode.COMPLETE;
        }
    }
}
