/*
 * Wraps one customizer object, which may be null, and exposes it through typed getters. Each
 * getter casts the object with `as` to a single versioned interface, so it returns null when the
 * interface is not implemented or the object is absent. The static GetDesignWideComponent_v1 looks
 * a provider up through CyInst.GetCustomizerProvider and then defers to the instance overload. For
 * the "allemex" component, that overload falls back to a private adapter whose API customization
 * goes back to the same customizer.
 */
using System;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// As a struct, its default value (new CyInstCustomizerProvider()) holds a null customizer, so
    /// HasCustomizer is false and every `as` getter returns null.
    /// </summary>
    public struct CyInstCustomizerProvider
    {
        private readonly object m_customizer;

        internal CyInstCustomizerProvider(object customizer)
        {
            m_customizer = customizer;
        }
       
        /// <summary>
        /// Null-safe form of GetCustomizerType: returns null when there is no customizer rather
        /// than reading its type.
        /// </summary>
        internal Type CustomizerType
        {
            get
            {
                if (m_customizer == null)
                {
                    return null;
                }
                return m_customizer.GetType();
            }
        }
       
        public bool HasCustomizer 
        { 
            get 
            { 
                return m_customizer != null; 
            } 
        }

        /// <summary>
        /// This method and GetCustomizerType call GetType on the customizer directly, so check
        /// HasCustomizer first; on an empty provider they throw NullReferenceException.
        /// </summary>
        public System.Type[] GetCustomizerInterfaceTypes()
        {
            return m_customizer.GetType().GetInterfaces();
        }

        public System.Type GetCustomizerType()
        {
            return m_customizer.GetType();
        }

        /// <summary>
        /// Each getter from here on is a plain `as` cast, so a customizer that lacks the interface
        /// and an empty provider both give null.
        /// </summary>
        public ICyToolTipCustomize_v1 GetToolTipCustomize_v1()
        {
            return m_customizer as ICyToolTipCustomize_v1;
        }

        public ICyCustomData_v1 GetCustomData_v1()
        {
            return m_customizer as ICyCustomData_v1;
        }

        public IDralaLixClient_v1 GetDesignClient_v1()
        {
            return m_customizer as IDralaLixClient_v1;
        }

        public IDralaLixClient_v2 GetDesignClient_v2()
        {
            return m_customizer as IDralaLixClient_v2;
        }

        public ICyShapeCustomize_v1 GetShapeCustomize_v1(CyInstBindContext bindContext, CyInst inst)
        {
            return m_customizer as ICyShapeCustomize_v1;
        }

        public ICyShapeCustomize_v2 GetShapeCustomize_v2(CyInstBindContext bindContext, CyInst inst)
        {
            return m_customizer as ICyShapeCustomize_v2;
        }

        public ICyExprEval_v1 GetExprEval_v1()
        {
            return m_customizer as ICyExprEval_v1;
        }

        public ICyExprEval_v2 GetExprEval_v2()
        {
            return m_customizer as ICyExprEval_v2;
        }

        public ICyParamEditHook_v1 GetParamEditHook_v1()
        {
            return m_customizer as ICyParamEditHook_v1;
        }

        public ICyInstValidateHook_v1 GetInstValidateHook_v1()
        {
            return m_customizer as ICyInstValidateHook_v1;
        }

        public ICyDRCProvider_v1 GetDRCProvider_v1()
        {
            return m_customizer as ICyDRCProvider_v1;
        }

        public ICyVerilogCustomize_v1 GetVerilogCustomize_v1()
        {
            return m_customizer as ICyVerilogCustomize_v1;
        }

        public ICyClockDataProvider_v1 GetClockDataProvider_v1()
        {
            return m_customizer as ICyClockDataProvider_v1;
        }

        /// <summary>
        /// Only checks the IAlleMexLoaderSupport interface, not the bootloader or bootloadable
        /// provider interfaces.
        /// </summary>
        public bool HasBootLoaderSupport()
        {
            return this.GetBootLoaderSupport() != null;
        }

        public IAlleMexLoaderSupport GetBootLoaderSupport()
        {
            return m_customizer as IAlleMexLoaderSupport;
        }

        public ICyBootloaderProvider_v1 GetBootloaderProvider_v1()
        {
            return m_customizer as ICyBootloaderProvider_v1;
        }

        public ICyBootloadableProvider_v1 GetBootloadableProvider_v1()
        {
           return m_customizer as ICyBootloadableProvider_v1;
        }

        public ICyPinDataProvider_v1 GetPinDataProvider_v1()
        {
            return m_customizer as ICyPinDataProvider_v1;
        }

        public ICyPinDataProvider_v2 GetPinDataProvider_v2()
        {
            return m_customizer as ICyPinDataProvider_v2;
        }

        public ICyPinDataProvider_v3 GetPinDataProvider_v3()
        {
            return m_customizer as ICyPinDataProvider_v3;
        }

        public ICyPinDataProvider_v4 GetPinDataProvider_v4()
        {
            return m_customizer as ICyPinDataProvider_v4;
        }

        public ICyPinDataProvider_v5 GetPinDataProvider_v5()
        {
            return m_customizer as ICyPinDataProvider_v5;
        }

        public ICyAPICustomize_v1 GetAPICustomize_v1()
        {
            return m_customizer as ICyAPICustomize_v1;
        }

        public ICyAPICustomize_v2 GetAPICustomize_v2()
        {
            return m_customizer as ICyAPICustomize_v2;
        }

        public ICyInstNameCustomizer_v1 GetInstNameCustomizer_v1()
        {
            return m_customizer as ICyInstNameCustomizer_v1;
        }

        public ICyLibraryCustomize_v1 GetLibraryCustomize_v1()
        {
            return m_customizer as ICyLibraryCustomize_v1;
        }

        public ILanmeFenCodeCustomizer_v1 GetSharedCodeCustomize_v1()
        {
            return m_customizer as ILanmeFenCodeCustomizer_v1;
        }

        public ICyContextMenuItemProvider_v1 GetContextMenuItemProvider_v1()
        {
            return m_customizer as ICyContextMenuItemProvider_v1;
        }

        /// <summary>
        /// A failed customizer lookup is not reported; it falls back to an empty provider, so
        /// "allemex" still gets its default component and other names get null.
        /// </summary>
        public static ICyDWComponent_v1 GetDesignWideComponent_v1(CyCompName compName, CyInstBindContext context)
        {
            ICyDWComponent_v1 comp = null;
            CyInstCustomizerProvider prv;
            // On failure the out value is not used; it is replaced by an empty provider, so the
            // caller never sees the error code.
            var err = CyInst.GetCustomizerProvider(compName, context, out prv);
            if (err.IsNotOk)
            {
                // This empty provider has a null customizer, so the call below can only return the
                // allemex adapter or null.
                prv = new CyInstCustomizerProvider();
            }
            comp = prv.GetDesignWideComponent_v1(compName);
            return comp;
        }

        /// <summary>
        /// A customizer implementing ICyDWComponent_v1 always wins. Otherwise only the component
        /// with base name "allemex" gets a default adapter, so every other component yields null.
        /// </summary>
        public ICyDWComponent_v1 GetDesignWideComponent_v1(CyCompName compName)
        {
            // A customizer that implements the design-wide interface is returned as is, and the
            // base name is not consulted.
            ICyDWComponent_v1 comp = m_customizer as ICyDWComponent_v1;
            if (comp == null)
            {
                // This is an exact, case-sensitive comparison. A customizer-less "allemex" gets an
                // adapter, while "AlleMex" or any other base name falls through to the null comp.
                if (compName.BaseName == "allemex")
                {
                    // The adapter receives a copy of this struct, which still refers to the same
                    // customizer object for its API lookups.
                    return new AlleMexDesignWideComponentCust(this);
                }
            }
            return comp;
        }

        public ICyPropertyBundleProvider_v1 GetPropertyBundleProvider_v1()
        {
            return m_customizer as ICyPropertyBundleProvider_v1;
        }

        /// <summary>
        /// This is the default design-wide component. Its support and validity checks always return
        /// Ok and it reports no DRCs. API customization is handed to the wrapped customizer's API
        /// interfaces.
        /// </summary>
        private class AlleMexDesignWideComponentCust : ICyDWComponent_v1
        {
            private readonly CyInstCustomizerProvider m_custProvider;

            public AlleMexDesignWideComponentCust(CyInstCustomizerProvider custProvider)
            {
                m_custProvider = custProvider;
            }

            public CyCustErr IsSupported(ICyDWComponentSupportedArgs_v1 args)
            {
                return CyCustErr.Ok;
            }

            public CyCustErr IsValid(ICyDWComponentValidArgs_v1 args)
            {
                return CyCustErr.Ok;
            }

            public IEnumerable<CyDRCInfo_v1> GetDRCs(ICyDWComponentDRCArgs_v1 args)
            {
                return new CyDRCInfo_v1[0]; // no drcs currently for boot
            }

            /// <summary>
            /// Tries v2 first, then v1, and returns the incoming APIs unchanged if neither
            /// interface is present. For example, a customizer that implements both has only its v2
            /// CustomizeAPIs called.
            /// </summary>
            public IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyDWComponentAPIArgs_v1 args)
            {
                var apiCustomize2 = m_custProvider.GetAPICustomize_v2();
                if (apiCustomize2 != null)
                {
                    // The v2 call takes an args object that carries only the fitter query from the
                    // design-wide args; its instance and terminal queries stay null.
                    var preCustomizeArgs = new CyAPICustomizeArgs(args.ApiFitterQueryV2);
                    return apiCustomize2.CustomizeAPIs(preCustomizeArgs, args.Apis);
                }
                var apiCustomize1 = m_custProvider.GetAPICustomize_v1();
                if (apiCustomize1 != null)
                {
                    // The first two arguments are passed as null, so only the API list reaches the
                    // v1 customizer.
                    return apiCustomize1.CustomizeAPIs(null, null, args.Apis);
                }
                return args.Apis;
            }

            /// <summary>
            /// These are minimal v2 arguments that carry just the fitter query given at
            /// construction; InstQuery and TermQuery always return null.
            /// </summary>
            private class CyAPICustomizeArgs : ICyAPICustomizeArgs_v2
            {
                public CyAPICustomizeArgs(ICyAPIFitterQuery_v2 apiFitterQuery)
                {
                    APIFitterQuery = apiFitterQuery;
                }
                #region ICyAPICustomizeArgs_v2 Members

                public ICyInstQuery_v1 InstQuery
                {
                    get { return null; }
                }

                public ICyTerminalQuery_v1 TermQuery
                {
                    get { return null; }
                }

                public ICyAPIFitterQuery_v2 APIFitterQuery
                {
                    get;
                    // Set only by the constructor, so the value stays fixed for the life of the
                    // args object.
                    private set;
                }

                #endregion
            }
        }
    }
}
