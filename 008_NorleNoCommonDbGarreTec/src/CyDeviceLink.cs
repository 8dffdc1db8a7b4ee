/*
 * Exposes device-catalog facts and component lifecycle state to the expression evaluator as named
 * functions. CyDeviceLink binds to whatever level of the catalog is known, either a full device or
 * only family, series, architecture or die. It answers queries from those cached parts or from a
 * CyDeviceQuery built over the same parts. DralaZatateLink answers a single state query using the
 * component state map of a bind context. Both override CallFunction as context-chain links: a name
 * they do not handle is passed to the base link.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using ComponentState = NorleNo.Common.ProjMgmt.Library.ComponentState;

namespace NorleNo.Common.Db.GarreTec
{
    #region CyDeviceLink

    /// <summary>
    /// Fields are set only by the two Init overloads, and every constructor calls exactly one of
    /// them, so the cached catalog parts and m_devQuery always describe the same selection.
    /// </summary>
    public class CyDeviceLink : CyContextChainLink
    {
        #region Construction

        /// <summary>
        /// Builds a link with no catalog context: every catalog field is null, the JTAG ID is 0 and
        /// the silicon revision is UNDEFINED_SILICON_REV, so string functions answer empty. The
        /// cast picks one constructor, because a bare null would match several reference-typed
        /// overloads.
        /// </summary>
        public static CyDeviceLink CreateDeviceDefaultLink()
        {
            return new CyDeviceLink((ICyDcMarketingFamily)null);
        }

        public CyDeviceLink(ICyDcMarketingFamily family)
	    {
	        Init(family, null, null, null);
        }

        /// <summary>
        /// The family is read from the series, so series must not be null; architecture and die
        /// stay null.
        /// </summary>
        public CyDeviceLink(ICyDcMarketingSeries series)
        {
            Init(series.MarketingFamily, series, null, null);
        }

        /// <summary>
        /// Only the architecture is known; family, series and die stay null.
        /// </summary>
        public CyDeviceLink(ICyDcHardwareArchitecture architecture)
	    {
	        Init(null, null, architecture, null);
	    }

        /// <summary>
        /// The architecture is read from the die, so die must not be null; family and series stay
        /// null.
        /// </summary>
        public CyDeviceLink(ICyDcHardwareDie die)
	    {
	        Init(null, null, die.HardwareArchitecture, die);
	    }

        /// <summary>
        /// A selected device takes precedence: when sel.Device is set, the other selector parts are
        /// ignored and everything is derived from the device; otherwise the selector's four parts
        /// are used as given.
        /// </summary>
        public CyDeviceLink(DralaZaelector sel)
	    {
	        if (sel.Device != null)
	        {
	            Init(sel.Device);
	        }
	        else
	        {
	            Init(sel.DeviceFamily, sel.DeviceSeries, sel.DeviceArchitecture, sel.DeviceDie);
	        }
	    }

        public CyDeviceLink(ICyDcDevice device)
	    {
            Init(device);
	    }

	    /// <summary>
	    /// Binds the link to a concrete part by walking the catalog upward (die to architecture,
	    /// series to family) and caching silicon ID, revision mapping and arch member name. Each
	    /// step dereferences its source, so the device, its die and its series must be non-null.
	    /// This overload is public and overwrites every field, so a later call re-targets an
	    /// existing link.
	    /// </summary>
	    public void Init(ICyDcDevice device)
	    {
	        m_die = device.HardwareDie;
	        m_architecture = m_die.HardwareArchitecture;
	        m_series = device.MarketingSeries;
	        m_family = m_series.MarketingFamily;
	        m_device = device;

            m_jtagId = device.GetSiliconID();

	        m_siRev = device.GetSiliconRevMapping();

            m_archMemberName = device.HardwareDie.ArchMemberName;

	        m_devQuery = new CyDeviceQuery(m_device);
        }

	    /// <summary>
	    /// Partial binding used when no device is known. It resets the device-only values (no
	    /// device, JTAG ID 0, silicon revision -1) so device-dependent functions fall back to
	    /// defaults. The arch member name comes from the die when one is given.
	    /// </summary>
	    private void Init(ICyDcMarketingFamily family, ICyDcMarketingSeries series, ICyDcHardwareArchitecture arch, ICyDcHardwareDie die)
	    {
	        m_family = family;
	        m_series = series;
	        m_architecture = arch;
	        m_die = die;
	        m_archMemberName = (die == null)? String.Empty : die.ArchMemberName;
	        m_device = null;
	        m_jtagId = 0;
	        m_siRev = UNDEFINED_SILICON_REV;
	        // The query receives the same four parts, which may be any mix of null and non-null.
	        m_devQuery = new CyDeviceQuery(family, series, arch, die);
	    }

        #endregion

        #region CyContextChainLink override

        /// <summary>
        /// Dispatches on the function name. Zero-argument functions first ask GetFuncCallError to
        /// validate the arguments and return its item when it is non-null. The feature and resource
        /// functions check their own argument count and types. A name no case handles leaves item
        /// null and falls through to the base link.
        /// </summary>
        public override CyExprItem CallFunction(string name, CyExprTypeMgr typeMgr,
            params CyExprItem[] args)
        {
            CyExprItem item = null;

            switch (name)
            {
                case "UsesDriverStyleApis":
                    item = GetFuncCallError(0, name, typeMgr, args);
                    if (item != null) break;
                    item = new CyExprItem(typeMgr.BoolType, "UsesDriverStyleApis()");
                    item.SetValue(false);
                    // The value stays false unless a device is bound and the application plugin is
                    // available. The braces below only open a scope, and the break statements
                    // inside them leave the switch early.
                    if (m_device == null) break;
                    {
                        var plugin = CyDcPlugin.GetAppPlugin();
                        if (plugin == null) break;
						item.SetValue(CyDcUtils.UsesDriverStyleApis(m_device));
                    }
                    break;
                case "GetPackageName":
                    item = GetFuncCallError(0, name, typeMgr, args);
                    if (item != null) break;
                    item = new CyExprItem(typeMgr.StringType, "GetPackageName()");
                    item.SetValue("");
                    // Same fallback pattern: an empty string without a device or plugin, otherwise
                    // the device's package-name resource.
                    if (m_device == null) break;
                    {
                        var plugin = CyDcPlugin.GetAppPlugin();
                        if (plugin == null) break;
                        var rsc = m_device.GetResource(CyDevCatRsc.RSC_PACKAGE_NAME_STR);
                        item.SetValue(rsc.StringValue);
                    }
                    break;
                case "GetSiliconRevision":
                    item = GetFuncCallError(0, name, typeMgr, args);
                    if (item != null) break;
                    item = new CyExprItem(typeMgr.IntType, "GetSiliconRevision()");
                    // Equals UNDEFINED_SILICON_REV (-1) whenever the link was built without a
                    // device.
                    item.SetValue(m_siRev);
                    break;
                case "GetDeviceFamily":
                    item = GetFuncCallError(0, name, typeMgr, args);
                    if (item != null) break;
                    {
                        string value;
                        // With a device, the family's legacy name is reported; without one, the
                        // series name is used instead. For example, a link built from a series
                        // alone returns that series' Name here.
                        if (m_device != null)
                        {
                            value = (m_family != null) ? m_family.LegacyName : String.Empty;
                        }
                        else
                        {
                            value = (m_series != null) ? ((ICyDcContainer)m_series).Name : String.Empty;
                        }

                        item = new CyExprItem(typeMgr.StringType, "GetDeviceFamily()");
                        // Null names are mapped to an empty string so the item always carries a
                        // string.
                        item.SetValue(value ?? String.Empty);
                    }
                    break;
                case "GetDeviceFamily2":
                    item = GetFuncCallError(0, name, typeMgr, args);
                    if (item == null)
                    {
                        item = new CyExprItem(typeMgr.StringType, "GetDeviceFamily2()");
                        // Unlike GetDeviceFamily, this always reports the series name, whether or
                        // not a device is bound.
                        item.SetValue((m_series != null) ? ((ICyDcContainer)m_series).Name : String.Empty);
                    }
                    break;
                case "GetPartNumber":
                    item = GetFuncCallError(0, name, typeMgr, args);
                    if (item == null)
                    {
                        item = new CyExprItem(typeMgr.StringType, "GetPartNumber()");
                        // Empty unless a device is bound.
                        item.SetValue((m_device != null) ? m_device.PartNumber : String.Empty);
                    }
                    break;
                case "GetJtagId":
                    item = GetFuncCallError(0, name, typeMgr, args);
                    if (item != null) break;
                    item = new CyExprItem(typeMgr.UInt32Type, "GetJtagId()");
                    // 0 when no device is bound.
                    item.SetValue(m_jtagId);
                    break;
                case "GetArchitecture":
                    item = GetFuncCallError(0, name, typeMgr, args);
                    if (item == null)
                    {
                        item = new CyExprItem(typeMgr.StringType, "GetArchitecture()");
                        // Reports the family's legacy name, the same value GetDeviceFamily gives
                        // when a device is bound. It is empty when no family is set, e.g. for
                        // links built from an architecture or a die.
                        item.SetValue((m_family != null) ? m_family.LegacyName : String.Empty);
                    }
                    break;
                case "GetArchMemberName":
                    item = GetFuncCallError(0, name, typeMgr, args);
                    if (item != null) break;
                    {
                        string value;
                        // With a device, this is the die's arch member name cached in Init.
                        // Without one it falls back to the family legacy name, so a die-only link
                        // returns empty here even though m_archMemberName holds the die's value.
                        if (m_device != null)
                        {
                            value = m_archMemberName;
                        }
                        else
                        {
                            value = (m_family != null) ? m_family.LegacyName : String.Empty;
                        }

                        item = new CyExprItem(typeMgr.StringType, "GetArchMemberName()");
                        item.SetValue(value ?? String.Empty);
                    }
                    break;
                case "GetArchMemberName2":
                    item = GetFuncCallError(0, name, typeMgr, args);
                    if (item == null)
                    {
                        item = new CyExprItem(typeMgr.StringType, "GetArchMemberName2()");
                        // Always returns the cached member name: the die's value for a die-only
                        // link, empty when no die was given.
                        item.SetValue(m_archMemberName ?? String.Empty);
                    }
                    break;
                case "GetFeatureVersion":
                    // Requires exactly one string argument. Any other count or type yields an
                    // ErrorType item naming the function, which ends the lookup instead of
                    // reaching the base link.
                    if (args.Length != 1 || args[0].ValueType != typeMgr.StringType)
                    {
                        item = new CyExprItem(typeMgr.ErrorType, name + "()");
                        item.SetValue(new CyErr("Invalid parameters for {0}()", new object[] { name }));
                        break;
                    }
                    item = new CyExprItem(typeMgr.IntType, name + "()");
                    item.SetValue(m_devQuery.GetFeatureVersion(args[0].GetValueAsString()));
                    break;
                case "GetFeatureCount":
                    if (args.Length != 1 || args[0].ValueType != typeMgr.StringType)
                    {
                        item = new CyExprItem(typeMgr.ErrorType, name + "()");
                        item.SetValue(new CyErr("Invalid parameters for {0}()", new object[] { name }));
                        break;
                    }
                    item = new CyExprItem(typeMgr.IntType, name + "()");
                    item.SetValue(m_devQuery.GetFeatureCount(args[0].GetValueAsString()));
                    break;
                case "GetFeatureCountDie":
                    if (args.Length != 1 || args[0].ValueType != typeMgr.StringType)
                    {
                        item = new CyExprItem(typeMgr.ErrorType, name + "()");
                        item.SetValue(new CyErr("Invalid parameters for {0}()", new object[] { name }));
                        break;
                    }
                    item = new CyExprItem(typeMgr.IntType, name + "()");
                    // Same validation as GetFeatureCount, but the count is taken at die level by
                    // the query.
                    item.SetValue(m_devQuery.GetFeatureCountDie(args[0].GetValueAsString()));
                    break;
                case "GetFeatureParameter":
                    // Takes two string arguments, passed in order to the query, and returns its
                    // integer result.
                    if (args.Length != 2 || args[0].ValueType != typeMgr.StringType || args[1].ValueType != typeMgr.StringType)
                    {
                        item = new CyExprItem(typeMgr.ErrorType, "GetFeatureParameter()");
                        item.SetValue(new CyErr("Invalid parameters for GetFeatureParameter()"));
                        break;
                    }
                    item = new CyExprItem(typeMgr.IntType, "GetFeatureParameter()");
                    item.SetValue(m_devQuery.GetFeatureParameter(args[0].GetValueAsString(), args[1].GetValueAsString()));
                    break;
                case "GetFeatureParameterDie":
                    if (args.Length != 2 || args[0].ValueType != typeMgr.StringType ||
                        args[1].ValueType != typeMgr.StringType)
                    {
                        item = new CyExprItem(typeMgr.ErrorType, "GetFeatureParameterDie()");
                        item.SetValue(new CyErr("Invalid parameters for GetFeatureParameterDie()"));
                        break;
                    }
                    item = new CyExprItem(typeMgr.IntType, "GetFeatureParameterDie()");
                    item.SetValue(m_devQuery.GetFeatureParameterDie(args[0].GetValueAsString(),
                        args[1].GetValueAsString()));
                    break;
                case "GetResourceCount":
                    // Same single-string validation, written with if/else instead of an early
                    // break.
                    if (args.Length != 1 || args[0].ValueType != typeMgr.StringType)
                    {
                        item = new CyExprItem(typeMgr.ErrorType, name + "()");
                        item.SetValue(new CyErr("Invalid parameters for {0}()", new object[] { name }));
                    }
                    else
                    {
                        item = new CyExprItem(typeMgr.IntType, name + "()");
                        item.SetValue(m_devQuery.GetResourceCount(args[0].GetValueAsString()));
                    }
                    break;
            }

            // Any non-null item, including an error item, ends the lookup here; only unhandled
            // names reach the base link.
            if (item != null)
            {
                return (item);
            }

            return (base.CallFunction(name, typeMgr, args));
        }

        #endregion

        #region data

        /// <summary>
        /// Marker for an unknown silicon revision, returned by GetSiliconRevision when no device is
        /// bound.
        /// </summary>
        public const int UNDEFINED_SILICON_REV = -1;

        private ICyDcHardwareArchitecture m_architecture;
        private ICyDcHardwareDie m_die;
        private ICyDcMarketingFamily m_family;
        private ICyDcMarketingSeries m_series;
        private ICyDcDevice m_device;

        private uint m_jtagId;
        private int m_siRev = UNDEFINED_SILICON_REV;
        private string m_archMemberName = String.Empty;

        /// <summary>
        /// Built in both Init overloads from the same parts as the cached fields; answers every
        /// feature and resource function.
        /// </summary>
        private CyDeviceQuery m_devQuery;

        #endregion
    }

    #endregion

    #region DralaZatateLink

    /// <summary>
    /// Chain link that reports the display state of one named component, resolved against the
    /// selector, state map and library taken from the bind context at construction.
    /// </summary>
    public class DralaZatateLink : CyContextChainLink
    {
        #region construction

        public DralaZatateLink(string componentName, 
            CyInstBindContext bindInfo)
        {
            m_componentName = componentName;

            // The selector is built from the bind context's component selector. The state map and
            // library come from the same context, so bindInfo and its ComponentManager must be
            // non-null.
            m_stateSelect = new ComponentState.DralaZatateSelector(bindInfo.ComponentSelector);
            m_stateMap = bindInfo.ComponentManager.ComponentStateMap;
            m_library = bindInfo.Library;
        }

		/// <summary>
		/// Climbs from the schematic through each parent instance's host. It stops at a host with
		/// no parent instance, or whose parent instance has no host, and returns that host's
		/// project; the result is null when schematic is null.
		/// </summary>
		ProjMgmt.Model.ICyComponentManager FindProject(CySchematic schematic)
		{
			ProjMgmt.Model.ICyComponentManager project = null;
			if (schematic != null)
			{
				ICyInstHost host = schematic;
				CyInst parentInst = host.ParentInst;
				while (parentInst != null && parentInst.Host != null)
				{
					host = parentInst.Host;
					parentInst = host.ParentInst;
				}

				project = host.Project;
			}
			return project;
		}

        #endregion

        #region CyContextChainLink override

        public override CyExprItem CallFunction(string name, CyExprTypeMgr typeMgr,
            params CyExprItem[] args)
        {
            CyExprItem item = null;

        	// Only GetStateForDisplay is handled; every other name goes to the base link.
        	switch (name)
        	{
				case "GetStateForDisplay":
                    item = _getStateForDisplay(typeMgr, args);
					break;
        	}

            if (item != null)
            {
                return (item);
            }

            return (base.CallFunction(name, typeMgr, args));
        }

        #endregion

        #region private methods

        private CyExprItem _getStateForDisplay(CyExprTypeMgr typeMgr,
            CyExprItem[] args)
        {
            // A non-null result means the call carried arguments, and that error item is returned
            // instead of a state.
            CyExprItem item = GetFuncCallError(0, "GetStateForDisplay", typeMgr, args);

            if (item == null)
            {
                item = new CyExprItem(typeMgr.StringType, "GetStateForDisplay()");
                string value = GetStateForDisplay(m_componentName, m_library, m_stateSelect, m_stateMap);
                item.SetValue(value);
            }

            return item;
        }

		/// <summary>
		/// Static, so callers can use it without a link. Returns an empty string when the selector
		/// or map is null, or when the lookup fails (the message is written to the current message
		/// manager). It also returns empty when the rule's type is none of the three named states.
		/// </summary>
		public static string GetStateForDisplay(string componentName, CyLibrary library,
            ComponentState.DralaZatateSelector stateSelector, ComponentState.DralaZatateMap componentStateMap)
		{
			string stateName = String.Empty;
			if (stateSelector != null && componentStateMap != null)
			{
				ComponentState.DralaZatateRule compState;
				CyErr err = componentStateMap.GetComponentState(componentName, stateSelector, library, out compState);
				if (err.IsNotOk)
				{
					CyApp.CurrentMsgMgr.WriteLine(err.Message);
				}
				else if (compState != null)
				{
					// The three checks are independent, but since a rule has a single Type, at
					// most one of them matches.
					if (compState.Type == ComponentState.DralaZatateNameType.STATE_PROTOTYPE)
					{
						stateName = "Prototype";
					}
					if (compState.Type == ComponentState.DralaZatateNameType.STATE_OBSOLETE)
					{
						stateName = "Obsolete";
					}
					if (compState.Type == ComponentState.DralaZatateNameType.STATE_INCOMPATIBLE)
					{
						stateName = "Incompatible";
					}
				}
			}
			return stateName;
		}

        #endregion

        #region private data

        public const int UNDEFINED_SILICON_REV = -1;

        private ComponentState.DralaZatateMap m_stateMap;
        private ComponentState.DralaZatateSelector m_stateSelect;
        private string m_componentName;
        private CyLibrary m_library;

        #endregion
    }

    #endregion
}
