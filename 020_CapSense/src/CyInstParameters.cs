using System.Collections.Generic;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System;

namespace CapSense
{
    /// <summary>
    /// Carries an action's initial params and possibly fields for editing params back to Designer.
    /// 
    /// Design Intent: The API wrapper of <see cref="NorleNo.Extensions.Gde.ICyInstQuery_v1"/> and <see cref="NorleNo.Extensions.Gde.ICyInstEdit_v1"/>  
    /// </summary>
    public class CyInstParameters : ICyInstParameters
    {
        #region Private Members
        /// <summary>
        /// Gets instance query
        /// </summary>
        private readonly ICyInstQuery_v1 m_instQuery;

        /// <summary>
        /// Gets instance edit
        /// </summary>
        private readonly ICyInstEdit_v1 m_instEdit;
        #endregion

        #region Private Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CyInstParameters"/> class.
        /// </summary>
        /// <param name="instQuery">Instance query</param>
        /// <param name="instEdit">Instance edit</param>
        private CyInstParameters(ICyInstQuery_v1 instQuery, ICyInstEdit_v1 instEdit)
        {
            // The query is set by both public constructors, but the edit is set only when an
            // ICyInstEdit_v1 is passed. That decides Editable.
            m_instQuery = instQuery;
            m_instEdit = instEdit;
        }
        #endregion

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CyInstParameters"/> class.
        /// This method creates instances of  <see cref="ICyInstParameters"/>  that is queryable
        /// </summary>
        /// <param name="instQuery">Instance query.</param>
        public CyInstParameters(ICyInstQuery_v1 instQuery)
            : this(instQuery, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyInstParameters"/> class.
        /// This method creates instances of <see cref="ICyInstParameters"/> that is queryable and editable
        /// </summary>
        /// <param name="instEdit">Instance edit.</param>
        public CyInstParameters(ICyInstEdit_v1 instEdit)
            : this(instEdit, instEdit)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a parameter object from the custom's committed param list.
        /// </summary>
        /// <param name="paramName">Parameter Name</param>
        /// <returns>The param is only queryable if the custom is an edit instance of a component</returns>
        public CyCompDevParam GetCommittedParam(string paramName)
        {
            // Without a query, null is returned instead of a parameter.
            if (m_instQuery != null)
            {
                return m_instQuery.GetCommittedParam(paramName);
            }

            return null;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <typeparam name="T">The type of the parameter</typeparam>
        /// <param name="paramName">Parameter Name</param>
        /// <returns>The committed value or the default value of the type</returns>
        public T GetValue<T>(string paramName)
        {
            CyCompDevParam param = GetCommittedParam(paramName);
            T value = default(T);
            CyCustErr err = CyCustErr.OK;
            // This holds only for enum types. A nullable enum takes the other branch.
            if (typeof(T).BaseType == typeof(Enum))
            {
                err = param.TryGetValueAs(out value);
                // An enum value that is failed, null or undefined falls back to the first value
                // Enum.GetValues returns.
                if (err == null || !err.IsOK || !Enum.IsDefined(typeof(T), value))
                {
                    value = (T)Enum.GetValues(typeof(T)).GetValue(0);
                    err = CyCustErr.OK;
                }
            }
            else
            {
                err = param.TryGetValueAs(out value);
            }

            // A failed read of a non-enum gives default(T), for example 0 for an int.
            if (err != null && !err.IsOK)
            {
                return default(T);
            }

            return value;
            }

        /// <summary>
        /// Gets the param names.
        /// </summary>
        /// <returns>The  IEnumerable parameter names.</returns>
        public IEnumerable<string> GetParamNames()
        {
            if (m_instQuery != null)
            {
                return m_instQuery.GetParamNames();
            }

            // Without a query this is null, not an empty sequence.
            return null;
        }
        #endregion

        #region ICyInstParameters Members

        /// <summary>
        /// Gets a value indicating whether this instance is editable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is editable; otherwise, <c>false</c>.
        /// </value>
        public bool Editable
        {
            get
            {
                return m_instEdit != null;
            }
        }

        /// <summary>
        /// Sets the param expr.
        /// </summary>
        /// <param name="paramName">Parameter Name</param>
        /// <param name="expr">The expression.</param>
        /// <returns><c>true</c> if the expression was set; otherwise, <c>false</c>.</returns>
        public bool SetParamExpr(string paramName, string expr)
        {
            // A query-only instance never accepts or commits expressions.
            if (m_instEdit == null)
            {
                return false;
            }

            return m_instEdit.SetParamExpr( paramName, expr );
        }

        /// <summary>
        /// Commits the param exprs.
        /// </summary>
        /// <returns><c>true</c> if the expressions were committed; otherwise, <c>false</c>.</returns>
        public bool CommitParamExprs()
        {
            if (m_instEdit == null)
            {
                return false;
            }

            return m_instEdit.CommitParamExprs();
        }

        #endregion
    }
}
