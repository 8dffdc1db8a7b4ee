/*
 * Serves as the base for one link in a context chain. Every default member answers "not found"
 * with null or false, so a subclass overrides only the requests it serves, and the chain moves on
 * to the next link whenever a link returns null.
 */
using System;

using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public abstract class CyContextChainLink
    {
        #region Line implementations

        public virtual CyExprItem Lookup(string name, CyExprTypeMgr typeMgr)
        {
            return null;
        }

        public virtual CyExprItem CallFunction(string name, CyExprTypeMgr typeMgr, params CyExprItem[] args)
        {
            return null;
        }

        /// <summary>
        /// Returns null when the call may go ahead, meaning exactly expectedArgCount arguments and
        /// none of error type. Otherwise it returns a new "Invalid parameters for name" item on a
        /// count mismatch, or the first erroneous argument itself so that an upstream error passes
        /// through unchanged. For example, expected 1 but given 2 produces the count error.
        /// </summary>
        internal static CyExprItem GetFuncCallError(int expectedArgCount, string name, CyExprTypeMgr typeMgr, params CyExprItem[] args)
        {
            CyExprItem retAns = null;
            if (args.Length != expectedArgCount)
            {
                retAns = new CyExprItem(typeMgr.ErrorType, name + "(...)");
                retAns.SetValue(new CyErr("Invalid parameters for " + name));
            }
            else
            {
                foreach (CyExprItem arg in args)
                {
                    if (arg.ValueType.IsErrorType)
                    {
                        retAns = arg;
                        break;
                    }
                }
            }
            return retAns;
        }

        #endregion

        #region Overrideable pieces /Enum value lookup specific functions

        /// <summary>
        /// A link must override this to return true before the chain's enumeration search calls its
        /// FindEnumType.
        /// </summary>
        public virtual bool SupportsFindEnumType
        {
            get { return false; } // default is to say no
        }

        public virtual CySimpleEnumSet FindEnumType(string enumType)
        {
            return null;
        }

        #endregion
    }
}
