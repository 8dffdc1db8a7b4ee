// Written from its callers (parts 022 and 033: the families' placement directive models override its checks, the
// fitters and the data reporter read its directives): the placement directives the user sets in the design-wide
// resources. Only the members the callers use.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitLib.DesignWideResources.Directives
{
    /// <summary>What a directive places: a component's instance on a block, or a signal on a wire.</summary>
    public enum CyPlaceDirectiveType
    {
        Normal,
        Signal,
    }

    /// <summary>One placement directive: the instance (or signal) it names, its kind and where it goes (e.g. F(fm_mft, 0)).</summary>
    public class CyPlaceDirective
    {
        public CyPlaceDirective(string name, CyPlaceDirectiveType type, string value)
        {
            Name = name;
            Type = type;
            Value = value;
        }

        public string Name { get; private set; }
        public CyPlaceDirectiveType Type { get; private set; }
        public string Value { get; private set; }
    }

    /// <summary>
    /// The placement directives of the design-wide resources, stored one an entry of the section PlacementDirectives:
    /// the name as key, "Type:Value" as value. Each directive's value is checked by its kind (a family's model
    /// overrides the checks); the errors are the model's notices and each directive's error.
    /// </summary>
    public class CyPlaceDirModel : CyResourceModel
    {
        /// <summary>A fixed-function block: F(type, i).</summary>
        protected static readonly Regex ComponentFixedRegex = new Regex(@"^F\(\s*\w+\s*,\s*\d+\s*\)$",
            RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        /// <summary>A UDB: U(x,y).</summary>
        protected static readonly Regex ComponentUDBRegex = new Regex(@"^U\(\s*\d+\s*,\s*\d+\s*\)$",
            RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        private readonly Dictionary<string, string> m_errors = new Dictionary<string, string>();

        public CyPlaceDirModel(ICyResourceModelMgr mgr)
            : base(mgr)
        {
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.PlaceDir; }
        }

        public override string ResourceLocalizedName
        {
            get { return "Directives"; }
        }

        /// <summary>The stored directives, in the file's order (an entry whose kind is unknown is left out).</summary>
        public IList<CyPlaceDirective> Directives
        {
            get
            {
                var directives = new List<CyPlaceDirective>();
                foreach (KeyValuePair<string, CyResourceEntry> entry in GetStoredData(CyResourceDWRKey.PlacementDirectives))
                {
                    string text = entry.Value.Value;
                    int colon = text.IndexOf(':');
                    CyPlaceDirectiveType type;
                    if (colon > 0 && Enum.TryParse(text.Substring(0, colon), true, out type))
                    {
                        directives.Add(new CyPlaceDirective(entry.Key, type, text.Substring(colon + 1).Trim()));
                    }
                }
                return directives;
            }
        }

        /// <summary>Where a message about the directives points: the directives' tab.</summary>
        public IEnumerable<CyDocLoc> CreateDocLoc()
        {
            return new[] { DWRMgr.CreateDocLoc(ResourceType.ToString(), string.Empty, ResourceLocalizedName) };
        }

        /// <summary>Stores the directive (under its name, "Type:Value"; it replaces one of that name), then checks the directives again.</summary>
        public void SetDirective(CyPlaceDirective directive)
        {
            CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.PlacementDirectives);
            data[directive.Name] = new CyResourceEntry(directive.Type + ":" + directive.Value);
            SetDataInDWRMgr(CyResourceDWRKey.PlacementDirectives, data, null);
            UpdateErrors();
            OnModelChanged(EventArgs.Empty);
        }

        /// <summary>The directive's value checked by its kind: a signal's, else a UDB's (U(...)) or a fixed block's.</summary>
        public CyErr Validate(CyPlaceDirective directive)
        {
            if (directive.Type == CyPlaceDirectiveType.Signal)
            {
                return ValidateForceSignal(directive.Value);
            }
            return directive.Value.StartsWith("U", StringComparison.OrdinalIgnoreCase)
                ? ValidateForceComponentUDB(directive.Value) : ValidateForceComponentFixed(directive.Value);
        }

        protected virtual CyErr ValidateForceSignal(string value)
        {
            return string.IsNullOrEmpty(value) ? new CyErr("Directive value error: No signal location given.") : CyErr.Ok;
        }

        protected virtual CyErr ValidateForceComponentFixed(string value)
        {
            return ComponentFixedRegex.IsMatch(value) ? CyErr.Ok
                : new CyErr("Directive value error: Malformed fixed function block spec. Must be F(type, i) where i is an integer");
        }

        protected virtual CyErr ValidateForceComponentUDB(string value)
        {
            return ComponentUDBRegex.IsMatch(value) ? CyErr.Ok
                : new CyErr("Directive value error: Malformed UDB spec. Must be U(x,y) where x, y are integers");
        }

        /// <summary>Each directive checked again: the error of each one that fails, a notice of the model each.</summary>
        protected override void UpdateErrors()
        {
            NoticeSet.Purge();
            m_errors.Clear();
            foreach (CyPlaceDirective directive in Directives)
            {
                CyErr err = Validate(directive);
                if (err.IsNotOk)
                {
                    m_errors[directive.Name] = err.Message;
                    string msg = string.Format("{0}: {1}", directive.Name, err.Message);
                    var notice = new CyStsMsg("fit", "Directive", msg, msg, string.Empty, CyStsMsgLevel.LEVEL_0, CyStsMsgType.ERROR,
                        CyStsMsgResult.OK, CreateDocLoc());
                    notice.Agent = directive.Name;
                    notice.ProjectID = GetProjectId(DWRMgr);
                    NoticeSet.Insert(notice);
                }
            }
        }

        /// <summary>The error of the directive of that name; empty when it has none.</summary>
        public override string GetErrorMsg(string id)
        {
            string msg;
            return id != null && m_errors.TryGetValue(id, out msg) ? msg : string.Empty;
        }
    }
}
