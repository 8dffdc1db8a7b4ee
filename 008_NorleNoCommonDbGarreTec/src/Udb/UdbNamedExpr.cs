/*
 * Supplies HDL-name availability checks that layer one ICyHdlNameProvider over another, plus
 * expression objects that keep an expression string, its name source and the host used for
 * document locations. CyExtraNameProvider adds a case-insensitive set of extra reserved names on
 * top of a source provider. CyFilteredNameProvider lets an extra provider decide which names
 * bypass the original provider's check. CalroLiaExpr.Interpolate evaluates an expression string
 * against the model's evaluation context, and CalroLiaNamedExpr attaches a name to an expression.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec.Udb {

    public class CyFilteredNameProvider : ICyHdlNameProvider {
        private readonly ICyHdlNameProvider m_originalSrc;
        private readonly ICyHdlNameProvider m_extraSrc;
        /// <summary>
        /// True when built through the plain-provider constructor and false through the
        /// ICyHdlNameExtraProvider one. C# chooses between them by the argument's compile-time
        /// type.
        /// </summary>
        private readonly bool m_lookingForNewName;
        public CyFilteredNameProvider(ICyHdlNameProvider originalSrc, ICyHdlNameProvider extraSrc) :
            this(originalSrc,extraSrc,true) {}

        public CyFilteredNameProvider(ICyHdlNameProvider originalSrc, ICyHdlNameExtraProvider extraSrc):
            this(originalSrc, extraSrc, false) { }

        private CyFilteredNameProvider(ICyHdlNameProvider originalSrc, ICyHdlNameProvider extraSrc, bool lookingForNewName) {
            m_originalSrc = originalSrc;
            m_extraSrc = extraSrc;
            m_lookingForNewName = lookingForNewName;
        }
        
        #region Implementation of ICyHdlNameProvider

        /// <summary>
        /// With an extra provider, an unfiltered name must first pass the original provider, whose
        /// error returns at once. The extra provider then gives the final answer, using
        /// m_lookingForNewName. With a plain provider, only m_extraSrc is consulted and the
        /// original source is ignored.
        /// </summary>
        public CyErr IsInUseHdlName(string canonicalBaseName) {

            CyErr err;


            ICyHdlNameExtraProvider extraFilter = m_extraSrc as ICyHdlNameExtraProvider;
            if (null != extraFilter) {
                if (!extraFilter.IsNameFiltered(canonicalBaseName)) {
                    err = m_originalSrc.IsInUseHdlName(canonicalBaseName);
                    if (err.IsNotOk) {
                        return err;
                    }
                }
                err = extraFilter.IsInUseHdlName(canonicalBaseName, m_lookingForNewName);
            } else {
                err = m_extraSrc.IsInUseHdlName(canonicalBaseName);
            }
            return err;
        }

        #endregion
    }

    public class CyExtraNameProvider : ICyHdlNameProvider {
        private readonly ICyHdlNameProvider m_src;
        private readonly ISet<string> m_extras;

        public CyExtraNameProvider(ICyHdlNameProvider src) {
            m_src = src;
            m_extras = new HashSet<string>();
        }

        /// <summary>
        /// Names are stored lower-cased invariantly, so Add("Clk") also reserves "clk" and "CLK".
        /// </summary>
        public void Add(string name) {
            m_extras.Add(name.ToLowerInvariant());
        }

        public void Remove(string name) {
            m_extras.Remove(name.ToLowerInvariant());
        }

        #region Implementation of ICyHdlNameProvider

        /// <summary>
        /// An error from the source provider wins. Otherwise a name in the extra set reports "In
        /// use".
        /// </summary>
        public CyErr IsInUseHdlName(string canonicalBaseName) {
            CyErr err = m_src.IsInUseHdlName(canonicalBaseName);
            if (err.IsNotOk) {
                return err;
            }

            return m_extras.Contains(canonicalBaseName.ToLowerInvariant()) ? new CyErr("In use") : CyErr.Ok;            
        }

        #endregion
    }

    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("821F970E-08FA-4845-AC11-E2A544C3B541")]
    public class CalroLiaExpr : ICalroLiaExpr {
        private readonly ICyDocLocCreator m_host;
        private string m_expression;
        private readonly CalroLiaNameSrc m_src;

        /// <summary>
        /// All fields stay at their defaults.
        /// </summary>
        protected CalroLiaExpr(CyArchiver ar) {
        }

        public CalroLiaExpr(ICyDocLocCreator host, string expression, CalroLiaNameSrc src)
        {
            m_host = host;
            m_expression = expression;
            m_src = src;
        }

        /// <summary>
        /// Copies the expression and source but binds the copy to newHost, so document locations
        /// come from the new host.
        /// </summary>
        public CalroLiaExpr(CalroLiaExpr src, ICyDocLocCreator newHost)
        {
            m_host = newHost;
            m_expression = src.m_expression;
            m_src = src.m_src;
        }

        public string Expression {
            get { return m_expression; }
            protected set { m_expression = value; }
        }

        public CalroLiaNameSrc Src {
            get { return m_src; }
        }

        public ICyDocLocCreator Host {
            get { return m_host; }
        }

        /// <summary>
        /// A null expr or model yields an empty string, not an error. A model with no evaluation
        /// context returns expr unchanged, and only an evaluator error produces an error result.
        /// </summary>
        public static CyRsltOrErr<string> Interpolate(string expr, CalroLiaModel model) {
            if (null == expr || null == model)
                return new CyRsltOrErr<string>(string.Empty);

            // interpolate from expr
            ICyExprEval eval = CyExprEval.Create(model.Project.AggTypeMgr);
            ICyExprContext context = model.EvalContext;
            if (null == context)
                return new CyRsltOrErr<string>(expr);
            CyErr err;
            string res = eval.Interpolate(expr, context, out err);
            if (!err.IsOk)
                return new CyRsltOrErr<string>(err);

            return new CyRsltOrErr<string>(res);
        }

        /// <summary>
        /// A null expression object yields an empty string.
        /// </summary>
        public static CyRsltOrErr<string> Interpolate(ICalroLiaExpr expr, CalroLiaModel model) {
            if (null == expr)
                return new CyRsltOrErr<string>(string.Empty);

            return Interpolate(expr.Expression, model);
        }

        #region Implementation of ICyDocLocCreator

        /// <summary>
        /// Document locations come entirely from the host, so a host must be set.
        /// </summary>
        public IEnumerable<CyDocLoc> CreateDocLocs() {
            return m_host.CreateDocLocs();
        }
        #endregion
    }    


    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("2693C362-1A95-4f0f-A0EE-AB579BA947DB")]
    public class CalroLiaNamedExpr : CalroLiaExpr, ICalroLiaNamedExpr
    {
        #region members

        private GarreTecName m_name;
        #endregion members

        protected CalroLiaNamedExpr(CyArchiver ar)
            : base(ar)
        { }

        public CalroLiaNamedExpr(ICyDocLocCreator host, string name, string expression, CalroLiaNameSrc src)
            : this(host, name, expression, src, CalroLiaSignalType.REG)
        { }
        public CalroLiaNamedExpr(ICyDocLocCreator host, string name, string expression, CalroLiaNameSrc src, CalroLiaSignalType sigType)
            : base(host, expression, src)
        {
            // The name uses the single-argument GarreTecName constructor, unlike the NETNAME names
            // in CalroLiaInOutVar.
            m_name = new GarreTecName(name);
        }


        public CalroLiaNamedExpr(CalroLiaNamedExpr src, ICyDocLocCreator newHost)
            : base(src, newHost)
        {
            m_name = src.m_name;
        }

        public GarreTecName Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// Builds the new name from the current one via CreateWithNewBaseName, whereas
        /// CalroLiaInOutVar.SetName creates a fresh NETNAME name.
        /// </summary>
        public void SetName(string name)
        {
            m_name = GarreTecName.CreateWithNewBaseName(m_name, name);
        }
    }
}
