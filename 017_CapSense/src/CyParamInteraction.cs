/*
 * Base for objects whose properties read and write named instance parameters. GetValue checks
 * values buffered in m_tempStorage before asking Inst; SetValue writes an expression to Inst and
 * commits it when Inst is editable, and otherwise buffers the value under its name.
 * SetImportedDataToSymbol later replays the buffered values through SetValue and reports the names
 * that threw. GlobalEditMode false makes SetValue ignore every write.
 */
using System;
using System.Xml.Serialization;


namespace CapSense
{
    public abstract class CyParamInteraction
    {
        private System.Collections.Generic.Dictionary<string, Object> m_tempStorage;

        protected CyParamInteraction()
        {
            // Only this constructor turns edit mode on; the one taking an instance leaves
            // GlobalEditMode false, so SetValue ignores writes until it is set.
            GlobalEditMode = true;
        }

        protected CyParamInteraction(ICyInstParameters inst)
        {
            Inst = inst;
        }

        /// <summary>
        /// Provides read/write access to the instance parameters used by this class
        /// </summary>
        [XmlIgnore]
        public ICyInstParameters Inst { get; set; }

        [XmlIgnore]
        public bool GlobalEditMode { get; set; }

        protected T GetValue<T>(string paramName)
        {
            T val;
            // A buffered value wins over Inst, but only if it converts to T; otherwise reading
            // falls through to Inst.
            if (m_tempStorage != null && m_tempStorage.ContainsKey(paramName))
            {
                if (CyUtils.TryGetValueAs<T>(m_tempStorage[paramName], out val))
                {
                    return val;
                }
            }
            if (Inst != null)
            {
                return Inst.GetValue<T>(paramName);
            }
            return default(T);
        }

        protected void SetValue<T>(string paramName, T value)
        {
            if (!GlobalEditMode)
            {
                return;
            }

            if (Inst != null && Inst.Editable)
            {
                // A null value becomes an empty expression.
                string expr = String.Empty;
                if (value != null)
                {
                    expr = value.ToString();
                    if (value is Boolean)
                    {
                        // Booleans are lowercased, so true is written as "true" rather than
                        // "True".
                        expr = expr.ToLower();
                    }
                }

                // Each successful write is committed at once; if SetParamExpr fails, the value is
                // neither committed nor buffered.
                if (Inst.SetParamExpr(paramName, expr))
                {
                    Inst.CommitParamExprs();
                    return;
                }
            }
            else
            {
                // Without an editable instance, values are kept by name, and a later write to the
                // same name replaces the earlier one.
                if (m_tempStorage == null)
                {
                    m_tempStorage = new System.Collections.Generic.Dictionary<string, object>();
                }
                if (m_tempStorage.ContainsKey(paramName))
                {
                    m_tempStorage[paramName] = value;
                }
                else
                {
                    m_tempStorage.Add(paramName, value);
                }
            }
        }

        public NorleNo.Extensions.Common.CyCustErr SetImportedDataToSymbol()
        {
            if (m_tempStorage == null) return NorleNo.Extensions.Common.CyCustErr.Ok;
            var sb = new System.Text.StringBuilder();
            // Keys are copied into a list first, because SetValue may write back into
            // m_tempStorage when Inst is still not editable, and a dictionary must not change
            // while it is enumerated.
            foreach (string param in new System.Collections.Generic.List<string>(m_tempStorage.Keys))
            {
                try
                {
                    SetValue(param, m_tempStorage[param]);
                }
                catch
                {
                    // Names that threw are joined with ", " into the returned error.
                    if (sb.Length > 0) sb.Append(", ");
                    sb.Append(param);
                }
            }

            if (Inst != null)
            {
                // The buffer is emptied only when an instance exists to receive the values;
                // without one, they stay for a later call.
                m_tempStorage.Clear();
            }
            return (sb.Length > 0) ? new NorleNo.Extensions.Common.CyCustErr(sb.ToString()) : NorleNo.Extensions.Common.CyCustErr.Ok;
        }
    }
}
