// Written from their callers (absent from the first commit): what parameter evaluation, the
// component validation hook and catalog placement use around parameters.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// What a component's validation hook sees of an instance: its committed parameters (as the
    /// customizer API's CyCompDevParam), and where it reports a parameter's errors.
    /// </summary>
    public class CyInstValidateMgr : ICyInstValidate_v1
    {
        private readonly CyInst m_inst;
        private readonly CyParamSet m_params;
        private readonly ICyExprContext m_localCtx;
        private readonly CyInstBindContext m_bindContext;

        public CyInstValidateMgr(CyInst inst, CyParamSet paramSet, ICyExprContext localCtx, CyInstBindContext bindContext)
        {
            m_inst = inst;
            m_params = paramSet;
            m_localCtx = localCtx;
            m_bindContext = bindContext;
        }

        public CyCompDevParam GetCommittedParam(string paramName)
        {
            CyParam param = m_params[paramName];
            return param == null ? null : ToCompDevParam(param);
        }

        /// <summary>The error joins the parameter's errors.</summary>
        public void AddError(string paramName, CyCustErr err)
        {
            CyParam param = m_params[paramName];
            if (param != null && err != null && err.IsNotOk)
            {
                param.pvt_AddError(new[] { err.Message });
            }
        }

        /// <summary>The parameter as the customizer API passes it.</summary>
        public static CyCompDevParam ToCompDevParam(CyParam param)
        {
            return ToCompDevParam(param, null);
        }

        /// <summary>The parameter with what its definition says of it (tab, category, visibility, default), where there is one.</summary>
        public static CyCompDevParam ToCompDevParam(CyParam param, CyParamDef def)
        {
            CyExprItem value = param.Value;
            bool hasValue = value != null && value.IsEvaluated && !value.ValueType.IsErrorType;
            var errors = new List<string>(param.Errors);
            return new CyCompDevParam(param.CanonicalName, param.Expression, param.ExpressionTypeName,
                hasValue ? value.GetValueAsString() : string.Empty, param.ExpressionTypeName,
                def == null ? param.Expression : def.DefaultExpr,
                def == null ? string.Empty : def.TabName, def == null ? string.Empty : def.CategoryName,
                def == null ? string.Empty : def.Description, def == null || !string.Equals(def.IsVisibleExpr, "false", StringComparison.OrdinalIgnoreCase),
                def != null && def.IsReadOnly, def != null && def.IsHardware, def != null && def.IsFormal,
                def == null || def.IsDisplayEvaluated, errors.Count, hasValue ? value.GetValueAsObject() : null, errors);
        }
    }

    /// <summary>The default values of a symbol's parameter definitions, as text.</summary>
    public class CyParamDefValueExtractor
    {
        private readonly CySymbol m_symbol;
        private readonly object m_proposedTypes;

        public CyParamDefValueExtractor(CySymbol symbol, object proposedTypes)
        {
            m_symbol = symbol;
            m_proposedTypes = proposedTypes;
        }

        /// <summary>The default expression of the parameter of that name; null when the symbol has none.</summary>
        public string GetDefaultValue(string paramName)
        {
            foreach (CyParamDef def in m_symbol.ParamDefSet.ParamDefs)
            {
                if (string.Equals(def.CanonicalName, paramName, StringComparison.OrdinalIgnoreCase))
                {
                    return def.DefaultExpr;
                }
            }
            return null;
        }

        /// <summary>
        /// The enumeration type of that name: the dialog's proposed types first, then the symbol's,
        /// then the design's; null when none has it.
        /// </summary>
        public CySimpleEnumSet FindEnumSet(string name)
        {
            var proposed = m_proposedTypes as NorleNo.Common.Base.Containers.CyUndoVector<CySimpleEnumSet>;
            IEnumerable<CySimpleEnumSet> sets = proposed != null ? (IEnumerable<CySimpleEnumSet>)proposed.Vector : m_symbol.Types;
            foreach (CySimpleEnumSet set in sets)
            {
                if (set.Name == name)
                {
                    return set;
                }
            }
            return m_symbol.Project == null || m_symbol.Project.DesignTypeCache == null ? null : m_symbol.Project.DesignTypeCache.GetEnum(name);
        }

        /// <summary>The values a parameter's default can take from a list: true and false for a bool, the items of its enumeration type.</summary>
        public IEnumerable<string> GetBoolAndEnumValues(CyParamDef def)
        {
            var values = new List<string>();
            if (def.ExprType != null && def.ExprType.Name == "bool")
            {
                values.Add("true");
                values.Add("false");
            }
            CySimpleEnumSet set = def.HasSimpleTypeName() ? FindEnumSet(def.SimpleTypeName) : null;
            if (set != null)
            {
                foreach (CySimpleEnumItem item in set.Items)
                {
                    values.Add(item.IdName);
                }
            }
            return values;
        }
    }

    /// <summary>The component catalog's placement of a symbol: per hierarchy, its column values.</summary>
    public static class CyCatalogPlacementEditor
    {
        /// <summary>
        /// What a placement column stores: nothing when the value is the default value of the
        /// parameter of the column's name (it follows the parameter), else the value.
        /// </summary>
        public static string GetValueToStore(CySymbol symbol, string columnName, string value, CyParamDefValueExtractor extractor)
        {
            string defaultValue = extractor.GetDefaultValue(columnName);
            return defaultValue != null && defaultValue == value ? string.Empty : value;
        }
    }

    /// <summary>A symbol's catalog placements: hierarchy to its column values.</summary>
    [CyTypeMapper]
    [Guid("71F3D0A0-C2EE-4A6F-8DB1-EFD05B7C8D40")]
    [CySerializable(Version = 1)]
    public class CyPlacementDocProp : CyDocProp
    {
        private CyDictionary<string, CyDictionary<string, string>> m_value = new CyDictionary<string, CyDictionary<string, string>>();

        [CyNonSerializable]
        private CySymbol m_symbol;

        protected CyPlacementDocProp(CyArchiver ar) : base(ar)
        {
        }

        public CyPlacementDocProp(string name, string description, bool readOnly, string category, CySymbol symbol)
            : base(name, description, readOnly, category)
        {
            m_symbol = symbol;
        }

        protected CyPlacementDocProp(CyPlacementDocProp src) : base(src)
        {
            m_symbol = src.m_symbol;
            m_value = Copy(src.m_value);
        }

        private static CyDictionary<string, CyDictionary<string, string>> Copy(CyDictionary<string, CyDictionary<string, string>> src)
        {
            var copy = new CyDictionary<string, CyDictionary<string, string>>();
            foreach (KeyValuePair<string, CyDictionary<string, string>> pair in src)
            {
                copy[pair.Key] = new CyDictionary<string, string>(pair.Value);
            }
            return copy;
        }

        public CySymbol Symbol
        {
            get { return m_symbol; }
            set { m_symbol = value; }
        }

        public CyDictionary<string, CyDictionary<string, string>> TypeSpecificValue
        {
            get { return m_value; }
            set
            {
                OnPropertyChanging(EventArgs.Empty);
                m_value = value ?? new CyDictionary<string, CyDictionary<string, string>>();
                OnPropertyChanged(EventArgs.Empty);
            }
        }

        public override object Value
        {
            get { return TypeSpecificValue; }
            set { TypeSpecificValue = (CyDictionary<string, CyDictionary<string, string>>)value; }
        }

        public override System.Drawing.Design.UITypeEditor TypeEditor
        {
            get { return null; }
        }

        public override object ExpressionValue
        {
            get { return string.Join(";", new List<string>(m_value.Keys).ToArray()); }
        }

        public override CyExprType GetExpressionType(CyExprTypeMgr mgr)
        {
            return mgr.StringType;
        }

        public override ICyDocProp Clone()
        {
            return new CyPlacementDocProp(this);
        }
    }

    /// <summary>Shows catalog placements as their hierarchies, ';'-separated.</summary>
    public class CyCatalogPlacementConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var placements = value as CyDictionary<string, CyDictionary<string, string>>;
            if (destinationType == typeof(string) && placements != null)
            {
                return string.Join(";", new List<string>(placements.Keys).ToArray());
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
