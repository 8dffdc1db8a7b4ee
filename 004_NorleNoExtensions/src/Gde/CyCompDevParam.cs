/*
 * Immutable snapshot of a component parameter: its name, expression and evaluated value text,
 * type, default, display placement, visibility and state flags, error list, and the evaluated
 * value as an object. Everything is set once through the constructor. The typed accessors unwrap
 * the stored value object: TryGetValueAs reports failures as a CyCustErr, while GetValueAs lets
 * exceptions escape.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using NorleNo.Extensions.Common;

namespace NorleNo.Extensions.Gde
{
    [DebuggerDisplay("Name={Name} Value={Value} TypeName={TypeName} IsFormal={IsFormal}")]
    public class CyCompDevParam
    {
        /// <summary>
        /// Arguments are stored as given without validation; errorCount is kept separately and is
        /// not derived from the errors sequence.
        /// </summary>
        public CyCompDevParam(String name, String expr, String exprType, String value,
            String typeName, String defaultExpr, String tabName, String categoryName, String description,
            Boolean isVisible, Boolean isReadOnly, Boolean isHardware, Boolean isFormal,
            Boolean isDisplayEvaluated, Int32 errorCount, Object valueObject, IEnumerable<String> errors)
        {
            m_name = name;
            m_expr = expr;
            m_exprType = exprType;
            m_value = value;
            m_typeName = typeName;
            m_defaultExpr = defaultExpr;
            m_tabName = tabName;
            m_categoryName = categoryName;
            m_description = description;
            m_isVisible = isVisible;
            m_isReadOnly = isReadOnly;
            m_isHardware = isHardware;
            m_isFormal = isFormal;
            m_isDisplayEvaluated = isDisplayEvaluated;
            m_errorCount = errorCount;
            m_valueObject = valueObject;
            m_errors = errors;
        }

        public String Name
        {
            get
            {
                return m_name;
            }
        }

        public String Expr
        {
            get
            { 
                return m_expr;
            }
        }

        public String ExprType
        {
            get
            { 
                return m_exprType; 
            }
        }

        public String Value
        {
            get
            { 
                return m_value; 
            }
        }

        public String TypeName
        {
            get 
            {
                return m_typeName;
            }
        }

        public String DefaultExpr
        {
            get
            {
                return m_defaultExpr;
            }
        }

        public String TabName
        {
            get
            {
                return m_tabName;
            }
        }

        public String CategoryName
        {
            get
            {
                return m_categoryName;
            }
        }

        public String Description
        {
            get 
            {
                return m_description;
            }
        }

        /// <summary>
        /// The only virtual member, so a derived class can decide visibility differently from the
        /// stored flag.
        /// </summary>
        public virtual Boolean IsVisible
        {
            get 
            {
                return m_isVisible;
            }
        }

        public Boolean IsReadOnly
        {
            get
            {
                return m_isReadOnly;
            }
        }

        public Boolean IsHardware
        {
            get 
            {
                return m_isHardware;
            }
        }

        public Boolean IsFormal
        {
            get
            {
                return m_isFormal;
            }
        }

        public Boolean IsDisplayEvaluated
        {
            get
            {
                return m_isDisplayEvaluated;
            }
        }

        public Int32 ErrorCount
        {
            get
            {
                return m_errorCount;
            }
        }

        public IEnumerable<String> Errors
        { 
            get 
            { 
                // A null error sequence reads as an empty array, so callers can enumerate it
                // without a null check.
                return m_errors ?? new String[0]; 
            }
        }

        public String ErrorMsgs
        {
            get
            {
                // Each message is followed by a newline, including the last: "a" and "b" give "a",
                // newline, "b", newline. No errors give an empty string.
                String errMsgs = String.Empty;

                foreach (String msg in Errors)
                {
                    errMsgs += msg + Environment.NewLine;
                }

                return errMsgs;
            }
        }

        /// <summary>
        /// Failures come back as an error instead of an exception. The cast is a plain unboxing or
        /// reference cast with no conversion, so an Int64 held in an object fails when read as
        /// Int32; an enumeration is read as the member its value names or numbers.
        /// </summary>
        public CyCustErr TryGetValueAs<T>(out T value)
        {
            try
            {
                // Null when the stored value isn't a string; the next step uses this to choose
                // between parsing a name and converting a number.
                string name = m_valueObject as string;
                // Non-enum targets and a null value take the plain cast; a null cast to a value
                // type throws and is reported with the source type shown as "NULL". For an enum
                // target, a string such as "high" is parsed ignoring case, and a numeric value
                // goes through Enum.ToObject, which throws for a non-integral object.
                value = !typeof(T).IsEnum || m_valueObject == null ? (T)m_valueObject :
                    (T)(name != null ? Enum.Parse(typeof(T), name, true) : Enum.ToObject(typeof(T), m_valueObject));
                return CyCustErr.OK;
            }
            catch (Exception ex)
            {
                // default(T) keeps the out parameter assigned on failure.
                value = default(T);
                return new CyCustErr("Failed to convert object of type '{0}' to type '{1}'. {2}",
                    m_valueObject != null ? m_valueObject.GetType().FullName : "NULL",
                    typeof(T).FullName, ex.Message);
            }
        }

        /// <summary>
        /// The same plain cast with no protection: a wrong type throws InvalidCastException, a null
        /// into a value type throws, and enum names stored as strings are not parsed.
        /// </summary>
        public T GetValueAs<T>()
        {
            T value = (T)m_valueObject;
            return value;
        }

        private String m_name;

        private String m_expr;

        private String m_exprType;

        private String m_value;

        private String m_typeName;

        private String m_defaultExpr;

        private String m_tabName;

        private String m_categoryName;

        private String m_description;

        private Boolean m_isVisible;

        private Boolean m_isReadOnly;

        private Boolean m_isHardware;

        private Boolean m_isFormal;

        private Boolean m_isDisplayEvaluated;

        private Int32 m_errorCount;

        /// <summary>
        /// The evaluated value in its own runtime type, read by TryGetValueAs and GetValueAs.
        /// </summary>
        private Object m_valueObject;

        private IEnumerable<String> m_errors;
    }
}
