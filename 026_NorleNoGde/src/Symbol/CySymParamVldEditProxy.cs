using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Gde.Symbol
{
    /// <summary>
    /// This class is designed as a pass through to the CyParamDef class it is
    /// contained within.  It is necessary since .NET Designers do not allow you to modify
    /// sub-objects.  In this class we also introduce clone logic to pass the collection
    /// by value and only replace it on done edit.
    /// </summary>
    public class CySymParamVldEditProxy : ICloneable
    {
        #region ICloneable members

        /// <summary>
        /// Make a new instance of this proxy
        /// </summary>
        /// <returns>new instance</returns>
        object ICloneable.Clone()
        {
            // The clone shares the same type manager, param def and doc props, so both proxies
            // read and write the one CyParamDef; only ValidatorsClone hands out copied validators.
            CySymParamVldEditProxy newObj =
                new CySymParamVldEditProxy(TypeMgr, ParamDef, DocProps);
            return newObj;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs the proxy, defining the backends
        /// </summary>
        /// <param name="typemgr">Where the types of the symbol are stored</param>
        /// <param name="paramDef">Param Def the UI is displaying</param>
        /// <param name="docProps">Document properities of all symbol/schematics in same Design</param>
        public CySymParamVldEditProxy(CyExprTypeMgr typemgr, CyParamDef paramDef, CyDocPropSet docProps)
        {
            m_typemgr = typemgr;
            m_paramDef = paramDef;
            m_docProps = docProps;
        }

        #endregion

        #region Public Properities

        /// <summary>
        /// The type manager this proxy is associated with
        /// </summary>
        public CyExprTypeMgr TypeMgr
        {
            get { return m_typemgr; }
        }

        /// <summary>
        /// The Param Def this proxy is associated with
        /// </summary>
        public CyParamDef ParamDef
        {
            get { return m_paramDef; }
        }

        /// <summary>
        /// The Collection of Document Props this proxy is associated with
        /// </summary>
        public CyDocPropSet DocProps
        {
            get { return m_docProps; }
        }

        /// <summary>
        /// Proxy for the ParamDef's validators.
        /// </summary>
        public CyVector<CyParamValidator> Validators
        {
            get { return (CyVector<CyParamValidator>)m_paramDef.Validators; }
            // Assigning replaces the whole validator collection on the param def, so editors
            // should pass a finished copy here rather than mutate the live vector.
            set { m_paramDef.pvt_SetValidators(value); }
        }

        /// <summary>
        /// Gives the editor a detached copy to work on, so cancelling an edit leaves the param
        /// def's validators untouched until Validators is set.
        /// </summary>
        public CyVector<CyParamValidator> ValidatorsClone
        {
            get
            {
                CyVector<CyParamValidator> validatorClone = new CyVector<CyParamValidator>();
                foreach (CyParamValidator validator in m_paramDef.Validators)
                {
                    // Each validator is run through the copy constructor twice; the result is a
                    // new object per entry, and an empty source yields an empty vector.
                    validatorClone.Add(new CyParamValidator(new CyParamValidator(validator)));
                }
                return validatorClone;
            }
        }
        #endregion

        #region proxy Properities

        /// <summary>
        /// Returns the param def collection of the parent param
        /// </summary>
        public CyParamDefSet ParamDefs
        {
            // Read straight through to the param def, so these reflect later changes to it rather
            // than values captured when the proxy was built.
            get { return m_paramDef.ParamDefSet; }
        }

        /// <summary>
        /// Returns if this parameter is a formal parameter or not
        /// </summary>
        public bool IsFormalParam
        {
            get { return m_paramDef.IsFormal; }
        }

        #endregion

        #region members

        /// <summary>
        /// Where the types of the symbol are stored
        /// </summary>
        private CyExprTypeMgr m_typemgr;
        /// <summary>
        /// Backend object we pass through
        /// </summary>
        private CyParamDef m_paramDef;
        /// <summary>
        /// Document Props of the schematics in the design, extends the namming of the Params
        /// </summary>
        private CyDocPropSet m_docProps;

        #endregion
    }
}
