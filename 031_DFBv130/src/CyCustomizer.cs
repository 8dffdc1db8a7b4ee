/*
 * Plugs the DFB component into the design tool through three hooks. At build time CustomizeAPIs
 * runs the assembler on the code parameter and turns each returned RAM array into a constant C
 * array in an extra generated source file. It records each array's entry count as a macro in the
 * shared macro dictionary. The edit hook builds a tabbed parameter editor whose tabs refresh
 * together, and the validate hook rejects certain combinations of initial interrupt and DMA modes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using DFB_v1_30.Asm;
using DFB_v1_30.Properties;


namespace DFB_v1_30
{
    [CyCompDevCustomizer]
    public class CyCustomizer : ICyAPICustomize_v1, ICyParamEditHook_v1, ICyInstValidateHook_v1
    {
        #region ICyAPICustomize_v1 Members
        const String RAM_DATA_FILE_NAME = "_RAM_Data.c";
        const String INSTANCE_NAME = "INSTANCE_NAME";
        /// <summary>
        /// Number of hex values written on each line of a generated C array.
        /// </summary>
        const int RAM_VALUES_PER_LINE = 4;
        const String TAB = "    ";
        const String OPEN_BRACE = "{";
        const String CLOSE_BRACE = "}";
        const String SEMI = ";";

        /// <summary>
        /// Filled from the INSTANCE_NAME macro on each build and used as the prefix for the file,
        /// header and array names.
        /// </summary>
        private String m_instanceName = "";
        Dictionary<String, String> m_dict = new Dictionary<String, String>();

        IEnumerable<CyAPICustomizer> ICyAPICustomize_v1.CustomizeAPIs(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery, IEnumerable<CyAPICustomizer> apis)
        {
            // We use a list because we want front/end operations and other
            // easy IEnumerable functions aren't available like first
            List<CyAPICustomizer> retList = new List<CyAPICustomizer>(apis);

            // Only customize if there are API's, this is "virtual"
            if (retList.Count == 0)
            {
                return retList;
            }

            // Takes the first API's dictionary object itself, so the _size entries added during
            // assembly land in it and are then shared with every API below.
            m_dict = retList[0].MacroDictionary;

            CyParameters prms = new CyParameters(query);

            // If the key is missing, TryGetValue sets m_instanceName to null, which string
            // concatenation treats as empty.
            m_dict.TryGetValue(INSTANCE_NAME, out m_instanceName);

            // Create a file to hold all of our RAM data
            CyAPICustomizer ramFile = new CyAPICustomizer("", m_instanceName + RAM_DATA_FILE_NAME, "", m_dict, CyCustBuildTypeEnum.CY_CONFIG_SRC_FILE);
            // Assembly runs here, before the dictionary is handed out. It throws when the
            // assembler reports errors, so in that case no file is added.
            ramFile.OutputContent = Assembler(prms.Code, prms.OptimizeAssembly);

            // Add the file and set the macro dictionary for all of the API
            // macros (API writes will overwrite RAM file written here.)
            retList.Add(ramFile);

            foreach (CyAPICustomizer pair in retList)
            {
                pair.MacroDictionary = m_dict;
            }
            
            return retList;
        }
        #endregion
        private String Assembler(String code, Boolean useCompactor)
        {
            // Compile runs once, and errors are reported, and thrown, before any RAM data is read.
            CyDfbAsm assembler = new CyDfbAsm();
            assembler.Compile(code, useCompactor);
            AssemblerErrorReport(assembler);

            //
            // RAM data code and dictionary data generation
            //
            Dictionary<String, int[]> ramData = assembler.GetRamArrays();

            String ramDataCode = StandardCCode(ramData);

            return ramDataCode;
        }
        private String StandardCCode(Dictionary<String, int[]> ramData)
        {
            String ramDataCode = "#include \"cytypes.h\"" + Environment.NewLine;
            ramDataCode += "#include \"" + m_instanceName + ".h\"" + Environment.NewLine + Environment.NewLine;
            String arrayInitStr;
            foreach (KeyValuePair<String, int[]> kv in ramData)
            {
                // Each key becomes a const uint32 array named instance_key; for instance DFB_1 and
                // key cfsm this is DFB_1_cfsm.
                arrayInitStr = "const uint32 CYCODE " + m_instanceName + "_" + kv.Key + "[] = " + Environment.NewLine + OPEN_BRACE + Environment.NewLine;
                // Generate number of entries.
                // 64 * 32 = 2048 for cfsm
                // 64 * 33 = 2112 for sram
                // 16 * 16 = 256 for alu
                int idx = kv.Value.Length - 1;
                // Trailing zero entries are dropped from a copy, but index 0 is always kept, so an
                // all-zero array still emits one value. Example: 5, 0, 7, 0, 0 becomes 5, 0, 7.
                List<int> l = new List<int>(kv.Value);
                for (; idx > 0 && l[idx] == 0; idx--)
                    l.RemoveAt(idx);

                //if we have less than 64 entries in cfsm, add last (empty) line for fail-safe RAM array fill
                if ((kv.Key == "cfsm") && (l.Count < CyCFSMRam.LENGTH))
                    l.Add(0);

                // Values print as 8-digit uppercase hex with a u suffix, with a line break after
                // every fourth value. When the loop ends, idx equals the number of values written,
                // which becomes the key_size macro with at least two hex digits, so 3 gives 0x03u.
                for (idx = 0; idx < l.Count; idx++)
                {
                    arrayInitStr += String.Format("{0}0x{1:X8}u,  ", TAB, l[idx]);
                    if ((idx + 1) % RAM_VALUES_PER_LINE == 0)
                    {
                        arrayInitStr += Environment.NewLine;
                    }
                }
                // store number of entries (size) in macro dictionary
                m_dict.Add(kv.Key + "_size", String.Format("0x{0:X2}u", idx));

                arrayInitStr += Environment.NewLine + CLOSE_BRACE + SEMI + Environment.NewLine + Environment.NewLine;
                ramDataCode += arrayInitStr;
            }

            return ramDataCode;
        }
        /// <summary>
        /// Gathers error and warning text, then throws with all of it if there is any error.
        /// Otherwise it returns true only when warnings exist.
        /// </summary>
        private bool AssemblerErrorReport(CyDfbAsm assembler)
        {
            String msg = "";
            if (assembler.AsmError)
            {
                foreach (String s in assembler.Errors.Errors)
                {
                    msg += s + Environment.NewLine;
                }
            }
            if (assembler.AsmWarning)
            {
                foreach (String s in assembler.Errors.Warnings)
                {
                    msg += s + Environment.NewLine;
                }
            }
            if (assembler.AsmError)
            {
                // The exception message includes warnings as well as errors.
                throw new Exception(Resources.APIAsmFailed + Environment.NewLine + msg);
            }
            return (assembler.AsmError || assembler.AsmWarning);
        }

        #region ICyParamEditHook_v1 Members
        DialogResult ICyParamEditHook_v1.EditParams(ICyInstEdit_v1 edit, ICyTerminalQuery_v1 termQuery, ICyExpressMgr_v1 mgr)
        {
            CyEditingWrapperControl.RUN_MODE = true;
            CyParameters prms = new CyParameters(edit);
            ICyTabbedParamEditor editor = edit.CreateTabbedParamEditor();
            editor.UseBigEditor = true;
            CyGeneralTab generalTab = new CyGeneralTab(prms);
            CyCodeTab codeTab = new CyCodeTab(prms);

            // Whenever a parameter changes through the editor, both tabs reload from the
            // parameters. m_globalEditMode is false during that reload and set true again
            // afterwards.
            CyParamExprDelegate dlg =
            (ICyParamEditor custEditor, CyCompDevParam param) =>
            {
                prms.m_globalEditMode = false;
                generalTab.UpdateFormFromParams();
                codeTab.UpdateFormFromParams();
                prms.m_globalEditMode = true;
            };

            editor.AddCustomPage(Resources.TabTerminals, (ICyParamEditingControl)generalTab, dlg, generalTab.TabName);
            editor.AddCustomPage(Resources.TabCode, (ICyParamEditingControl)codeTab, dlg, codeTab.TabName);
            // Create the built-in tab in the param editor
            editor.AddDefaultPage(Resources.TabBuiltIn, "Built-in");
            // Set true before the dialog opens, so the starting state matches the one the refresh
            // delegate restores.
            prms.m_globalEditMode = true;
            return editor.ShowDialog();
        }
        /// <summary>
        /// The editor does not open by itself when the component is dropped.
        /// </summary>
        bool ICyParamEditHook_v1.EditParamsOnDrop { get { return false; } }
        CyCompDevParamEditorMode ICyParamEditHook_v1.GetEditorMode()
        {
            return CyCompDevParamEditorMode.COMPLETE;
        }

        #endregion

        #region ICyInstValidateHook_v1 Members
        public void ValidateParams(ICyInstValidate_v1 instVal)
        {
            // Reads committed values, so the check applies to the saved parameter settings.
            byte intrMode = CyParameters.GetValue<byte>(instVal.GetCommittedParam("InitialInterruptMode"));
            byte dmaMode = CyParameters.GetValue<byte>(instVal.GetCommittedParam("InitialDMAMode"));
            // Interrupt bit 0x4 conflicts with a DMA field equal to 2, and bit 0x8 with a field
            // equal to 3. Both 2-bit DMA fields are checked, bits 0-1 and bits 2-3. Example:
            // intrMode 0x04 with dmaMode 0x08 gives (0x08 >> 2) & 3 = 2, which is an error.
            if (((intrMode & 0x4) > 0) && ((dmaMode & 0x03) == 2) ||
                (((intrMode & 0x8) > 0) && ((dmaMode & 0x03) == 3)) ||
                (((intrMode & 0x4) > 0) && (((dmaMode >> 2) & 0x03) == 2)) ||
                (((intrMode & 0x8) > 0) && (((dmaMode >> 2) & 0x03) == 3)))
            {
                // The same error is attached to both parameters so that each one is flagged.
                CyCustErr err = new CyCustErr(Resources.DRCValidatorInterrupSource);
                instVal.AddError("InitialInterruptMode", err);
                instVal.AddError("InitialDMAMode", err);
            }
        }
        #endregion
    }
}
