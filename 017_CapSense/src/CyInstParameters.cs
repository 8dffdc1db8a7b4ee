/*
 * Wraps a component instance's parameter interfaces behind ICyInstParameters: reading committed
 * parameters through the query interface and, when built from an edit interface, writing and
 * committing parameter expressions. Built from a query interface alone, the instance is read-only:
 * Editable is false and both write methods return false.
 */
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

using System;
using System.Collections.Generic;

namespace CapSense
{
    public class CyInstParameters : ICyInstParameters
    {
        private readonly ICyInstQuery_v1 m_instQuery;
        private readonly ICyInstEdit_v1 m_instEdit;

        private CyInstParameters(ICyInstQuery_v1 instQuery, ICyInstEdit_v1 instEdit)
        {
            m_instQuery = instQuery;
            m_instEdit = instEdit;
        }

        public CyInstParameters(ICyInstQuery_v1 instQuery)
            : this(instQuery, null)
        {
        }

        /// <summary>
        /// The edit interface also serves as the query interface, so one object supplies both
        /// reading and writing.
        /// </summary>
        public CyInstParameters(ICyInstEdit_v1 instEdit)
            : this(instEdit, instEdit)
        {
        }

        public CyCompDevParam GetCommittedParam(string paramName)
        {
            if (m_instQuery!=null)
            return m_instQuery.GetCommittedParam(paramName);
            return null;
        }

        public T GetValue<T>(string paramName)
        {
            CyCompDevParam param = GetCommittedParam(paramName);
            T res = default(T);
            CyCustErr err = CyCustErr.OK;

            // For enum types, a failed conversion or a number that names no declared member falls
            // back to the enum's first declared value instead of default(T).
            if (typeof(T).BaseType == typeof(Enum))
            {
                err = param.TryGetValueAs(out res);
                if (err == null || !err.IsOK || !Enum.IsDefined(typeof(T), res))
                {
                    res = (T)Enum.GetValues(typeof(T)).GetValue(0);
                    err = CyCustErr.OK;
                }
            }
            else
            {
                err = param.TryGetValueAs(out res);
            }
            // For other types, a failed conversion yields default(T).
            return (err != null && err.IsOK) ? res : default(T);
        }

        public IEnumerable<string> GetParamNames()
        {
            if (m_instQuery != null)
            return m_instQuery.GetParamNames();
            return null;
        }

        public bool Editable
        {
            // True only when built from an edit interface.
            get { return m_instEdit != null; }
        }

        public bool SetParamExpr(string paramName, string expr)
        {
            if (m_instEdit == null)
                return false;
            return m_instEdit.SetParamExpr(paramName, expr);
        }


        public bool CommitParamExprs()
        {
            if (m_instEdit == null)
                return false;
            // The result of committing comes straight from the edit interface; without one,
            // nothing is committed.
            return m_instEdit.CommitParamExprs();
        }

        public ICyInstParameters GetInitialParams()
        {
            // A wrapper cannot supply initial parameters; callers get NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
