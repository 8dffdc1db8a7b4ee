using System.Linq;
using System.Text;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public class CySymParamEvalContext
    {
        public CySymParamEvalContext(CyParamDefSet paramDefs)
        {
            CySymbol controlledSym = paramDefs.Document as CySymbol;

            m_context = paramDefs.CreateContext();
            m_bindContext = new CySymExprEvalBindContext(controlledSym);
        }

        /// <summary>
        /// Tests an expression by temporarily installing it as the definition's default and
        /// evaluating the default set. Returns the same value as err. The original default is
        /// restored afterwards, but only when the first set succeeds; an early return leaves
        /// nothing to restore.
        /// </summary>
        public CyErr CheckParamValue(CyParamDef paramDef, string expr, out CyErr err)
        {
            err = CyErr.Ok;

            // Taken before the default is swapped, so this is the set that gets evaluated against
            // the new expression.
            CyParamSet testParams = paramDef.ParamDefSet.DefaultValueParams;

            // Set parameter definition default expression to expression being tested
            string oldDefExpr = paramDef.DefaultExpr;
            // If this fails, the definition is unchanged and the method returns at once.
            err = paramDef.ParamDefSet.SetParamDefDefaultExpr(paramDef.CanonicalName, expr);
            if (err.IsNotOk)
                return err;

            // Evaluate parameter set
            err = testParams.EvaluateParams(m_context, m_context, paramDef.ParamDefSet, null, default(CyInstCustomizerProvider), m_bindContext);
            if (err.IsNotOk)
            {
                // Only the tested parameter's errors are reported; errors in other parameters of
                // the set are not collected here.
                CyParam testVal = testParams[paramDef.CanonicalName];
                // if error count is 0 err is "error" that should not be displayed to user
                if (testVal.ErrorCount == 0)
                    err = CyErr.Ok;
                else
                {
                    // Create error string out of all errors
                    StringBuilder errSb = new StringBuilder();
                    // One error per line, so several errors show as a multi-line message.
                    foreach (string testErr in testVal.Errors)
                        errSb.AppendLine(testErr);
                    err = new CyErr(errSb.ToString());
                }
            }

            // Restore original value of parameter definition of default expression
            paramDef.ParamDefSet.SetParamDefDefaultExpr(paramDef.CanonicalName, oldDefExpr);

            // The restore result is ignored; err reflects only the evaluation of the tested
            // expression.
            return err;
        }

        #region Members
        /// <summary>Holds context from the document of this parameter set</summary>
        private NorleNo.Common.Base.ICyExprContext m_context;
        /// <summary>
        /// Holds other bind context not from document, variables that are found here take precedence
        /// Is created based on the device family of where the symbol will be placed on as well as
        /// potentially from the parent's project's selected device (for subsystems)
        /// </summary>
        private CySymExprEvalBindContext m_bindContext;
        #endregion
    }
} // NorleNo.Common.Db.GarreTec
