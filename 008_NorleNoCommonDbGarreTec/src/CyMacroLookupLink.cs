/*
 * Serves a single function, LookupFitterDefine, from a string dictionary supplied at construction.
 * It returns null for every other function name and serves no variable lookups, so the chain moves
 * on to the next link for anything else.
 */
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public class CyMacroLookupLink : CyContextChainLink
    {
        public CyMacroLookupLink(ICyTryGet<string, string> macroDict)
        {
            m_macroDict = macroDict;
        }

        /// <summary>
        /// Exactly one non-error argument is required, otherwise the helper's error item is
        /// returned. A found key yields a string item holding the mapped value. For example, a
        /// missing key "X" yields an error-type item whose value is "Could not find fitter define:
        /// X".
        /// </summary>
        public override CyExprItem CallFunction(string name, CyExprTypeMgr typeMgr, params CyExprItem[] args)
        {
            if (name == "LookupFitterDefine")
            {
                CyExprItem retVal = GetFuncCallError(1, name, typeMgr, args);
                if (retVal == null)
                {
                    string findValue = args[0].GetValueAsString();
                    string resultStr;
                    if (m_macroDict.TryGetValue(findValue, out resultStr))
                    {
                        retVal = new CyExprItem(typeMgr.StringType, resultStr);
                        retVal.SetValue(resultStr);
                    }
                    else
                    {
                        retVal = new CyExprItem(typeMgr.ErrorType, resultStr);
                        retVal.SetValue("Could not find fitter define: " + findValue);
                    }
                }
                return retVal;
            }
            return null;
        }

        private readonly ICyTryGet<string, string> m_macroDict;
    }
}
