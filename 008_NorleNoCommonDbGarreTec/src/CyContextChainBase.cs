/*
 * Resolves variable names, function calls and enumeration names for expression evaluation by
 * asking an ordered list of links in turn, and the first link that answers wins. The list comes
 * from the subclass's BuildChain, which runs on first use rather than in the constructor. Three
 * separate caches remember which link answered each name. They also remember names that no link
 * answered, so a later request skips the walk. GetNameForEnum is handled here instead of by any
 * link, because it relies on the chain-wide enumeration search.
 */
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public abstract class CyContextChainBase : ICyExprContext
    {
        #region Internal chain cache code

        /// <summary>
        /// Null until Chain is first read; from then on it holds the built list, which is never
        /// rebuilt or reordered.
        /// </summary>
        private CyVector<CyContextChainLink> m_contextChain;

        /// <summary>
        /// Return links in priority order, with index 0 asked first. Because this runs lazily,
        /// subclass fields assigned in the subclass constructor are already set when it is called.
        /// </summary>
        protected abstract CyVector<CyContextChainLink> BuildChain();

        private CyVector<CyContextChainLink> Chain
        {
            get
            {
                if (m_contextChain == null)
                {
                    m_contextChain = BuildChain();
                }

                return m_contextChain;
            }
        }

        #endregion

        #region Internal lookup caches

        /// <summary>
        /// An absent key means the name was never searched. A key mapped to null means a search
        /// already failed. A key mapped to a link means that link answered first.
        /// </summary>
        private Dictionary<string, CyContextChainLink> m_lookUpChainCache = new Dictionary<string, CyContextChainLink>();
        private Dictionary<string, CyContextChainLink> m_functionChainCache = new Dictionary<string, CyContextChainLink>();
        private Dictionary<string, CyContextChainLink> m_enumChainCache = new Dictionary<string, CyContextChainLink>();

        #endregion

        protected CyContextChainBase()
        {
        }

        #region Implementation of ICyExprContext interface from CyExprPackage

        /// <summary>
        /// Always reports this object as the new context and then uses the ordinary two-argument
        /// lookup.
        /// </summary>
        public CyExprItem Lookup(string name, CyExprTypeMgr typeMgr, out ICyExprContext newCtx)
        {
            newCtx = this;
            return Lookup(name, typeMgr);
        }

        #endregion

        #region ICyExprContext Members

        public virtual CyExprItem Lookup(string name, CyExprTypeMgr typeMgr)
        {
            return LookupInChain(name, typeMgr);
        }

        /// <summary>
        /// GetNameForEnum("Color", 3) with two non-error arguments returns a string item holding
        /// the name mapped to 3, or an error item carrying the chain's message. Any other name goes
        /// through the function cache and the links. When nothing answers, the result is an error
        /// item reading "Unrecognized function: 'name'", so the caller never receives null.
        /// </summary>
        public virtual CyExprItem CallFunction(string name, CyExprTypeMgr typeMgr, params CyExprItem[] args)
        {
            CyExprItem rslt = null;
            // Special case the GetNameForEnum since it uses the local Symbol.
            if (name == "GetNameForEnum")
            {
                // Null means exactly two arguments were given and neither is an error. Otherwise
                // the error item is kept as the result, which skips both the enum lookup and the
                // general search below.
                rslt = CyContextChainLink.GetFuncCallError(2, name, typeMgr, args);
                if (rslt == null)
                {
                    string enumType = args[0].GetValueAsString();
                    int enumValue = args[1].GetValueAsInt();
                    CyRsltOrErr<string> enumName = GetEnumNameInChain(enumType, enumValue);
                    if (enumName.IsNotOk)
                    {
                        rslt = new CyExprItem(typeMgr.ErrorType, name + "(...)");
                        rslt.SetValue(enumName.Error);
                    }
                    else
                    {
                        rslt = new CyExprItem(typeMgr.StringType, name + "(...)");
                        rslt.SetValue(enumName.Value);
                    }
                }
            }

            // The GetNameForEnum branch always leaves rslt set, so only other function names reach
            // the chain search.
            if (rslt == null)
            {
                // Perform the general case function call....
                rslt = CallFunctionInChain(name, typeMgr, args);


                if (rslt == null)
                {
                    // If we can't find the function anywhere then tell the user.
                    rslt = new CyExprItem(typeMgr.ErrorType, name);
                    rslt.SetValue(new CyErr("Unrecognized function: '{0}'", name));
                }
            }
            return rslt;
        }

        /// <summary>
        /// Every failure, whether no provider, an unknown type or an out-of-range value, becomes an
        /// empty string, so callers cannot tell these cases apart.
        /// </summary>
        public string GetEnumName(string enumType, int enumValue)
        {
            CyRsltOrErr<string> rslt = GetEnumNameInChain(enumType, enumValue);
            return rslt.IsOk ? rslt.Value : string.Empty;
        }

        #endregion

        #region Protected helper functions

        /// <summary>
        /// Only the answering link is cached, not the item, so a cache hit calls that link's Lookup
        /// again and gets a fresh value. If the cached link later returns null, the result is null
        /// and the other links are not tried.
        /// </summary>
        protected CyExprItem LookupInChain(string name, CyExprTypeMgr typeMgr)
        {
            CyExprItem item = null;

            CyContextChainLink cacheLink;
            if (m_lookUpChainCache.TryGetValue(name, out cacheLink))
            {
                if (cacheLink != null)
                {
                    item = cacheLink.Lookup(name, typeMgr);
                }
            }
            else
            {
                // The miss is recorded before the walk. If no link answers, the null entry stays,
                // and later calls for this name return null without walking the chain again.
                m_lookUpChainCache[name] = null;

                // If the symbol is not dock in the quick cache then search the chain for the symbol.
                for (int index = 0; index < Chain.Count; ++index)
                {
                    item = Chain[index].Lookup(name, typeMgr);
                    if (item != null)
                    {
                        m_lookUpChainCache[name] = Chain[index];
                        break;
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Uses the same scheme as LookupInChain but with its own cache, so one name can resolve as
        /// a variable in one link and as a function in another.
        /// </summary>
        protected CyExprItem CallFunctionInChain(string name, CyExprTypeMgr mgr, params CyExprItem[] args)
        {
            CyExprItem rslt = null;

            CyContextChainLink cacheLink;
            if (m_functionChainCache.TryGetValue(name, out cacheLink))
            {
                if (cacheLink != null)
                {
                    rslt = cacheLink.CallFunction(name, mgr, args);
                }
            }
            else
            {
                m_functionChainCache[name] = null;

                // If the symbol is not dock in the quick cache then search the chain for the symbol.
                for (int index = 0; index < Chain.Count; ++index)
                {
                    rslt = Chain[index].CallFunction(name, mgr, args);
                    if (rslt != null)
                    {
                        m_functionChainCache[name] = Chain[index];
                        break;
                    }
                }
            }

            return rslt;
        }

        /// <summary>
        /// Only links that report SupportsFindEnumType are asked. Errors are ranked: no supporting
        /// link gives "not supported", supporting links that all return null give "unknown type",
        /// and a type lacking the value gives "out of range". For example, type "Mode" found with
        /// known values 0 and 1, asked for 5, gives the out-of-range error.
        /// </summary>
        protected CyRsltOrErr<string> GetEnumNameInChain(string enumType, int enumValue)
        {
            bool foundProvider = false;
            CySimpleEnumSet enumSet = null;

            CyContextChainLink cacheLink;
            // Lookup the provider
            if (m_enumChainCache.TryGetValue(enumType, out cacheLink))
            {
                if (cacheLink != null)
                {
                    foundProvider = true;
                    enumSet = cacheLink.FindEnumType(enumType);
                }
            }
            else
            {
                m_enumChainCache[enumType] = null;
                // It was not loaded already so go looking for it
                for (int index = 0; index < Chain.Count; ++index)
                {
                    // A supporting link that returns null still counts as a provider, which moves
                    // the error from "not supported" to "unknown enumeration type".
                    if (Chain[index].SupportsFindEnumType)
                    {
                        foundProvider = true;
                        enumSet = Chain[index].FindEnumType(enumType);
                        if (enumSet != null)
                        {
                            m_enumChainCache[enumType] = Chain[index];
                            break;
                        }
                    }
                }
            }
            // Handle the error cases and translate the enum to a string
            if (!foundProvider)
            {
                return new CyRsltOrErr<string>(new CyErr("Function not supported: 'GetNameForEnum(...)'."));
            }

            if (enumSet == null)
            {
                return new CyRsltOrErr<string>(new CyErr("Unknown enumeration type '{0}'.", enumType));
            }

            // BackMap is called only after IsKnownValue confirms the value, so unmapped values
            // become the error below instead of reaching BackMap.
            if (enumSet.IsKnownValue(enumValue))
            {
                string enumName = enumSet.BackMap(enumValue);
                return new CyRsltOrErr<string>(enumName);
            }

            return new CyRsltOrErr<string>(new CyErr(" Value, '{0}', is out of range for enumeration type '{1}'.", enumValue, enumType));
        }

        #endregion
    }
}
