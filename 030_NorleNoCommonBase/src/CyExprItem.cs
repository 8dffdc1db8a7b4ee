/*
 * Holds one expression's source text and declared type and, once evaluated, a current value with
 * its own value type that operations rewrite in place. SetValue stores a result and marks the item
 * evaluated; a CyErr is kept under the error type and any other value is converted to the declared
 * type. Arithmetic, comparison, logical and string operations treat this item as left operand and
 * result and only read the other item. Errors spread: an operation on an item already holding an
 * error does nothing, and an error in the other operand is copied in. DispatchOp sends numeric
 * operations to float, unsigned or signed paths, and getters convert through the declared type's
 * TypeMgr when the stored kind differs.
 */
using System;
using System.Diagnostics;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// The debugger shows the ToString text, which includes the value only once the item is
    /// evaluated.
    /// </summary>
    [DebuggerDisplay("{ToString()}")]
    public class CyExprItem
    {
        /// <summary>
        /// Declared type of the expression; SetValue converts non-error values to it, and TypeMgr
        /// is taken from it.
        /// </summary>
        private CyExprType m_exprType;

        private string m_expr;

        /// <summary>
        /// Type of the current value; it stays null until SetValue or Morph runs, so members that
        /// read ValueType need one of those first.
        /// </summary>
        private CyExprType m_valueType;

        private object m_value;

        /// <summary>
        /// Set only by SetValue; cleared by the Expression setter and ForceReevaluate, while Morph
        /// and Cast leave it unchanged.
        /// </summary>
        private bool m_isEvaluated;

        /// <summary>
        /// Stays false unless the three-argument constructor sets it.
        /// </summary>
        private bool m_useInterpolation;

        public CyExprItem(CyExprType type, string expression, bool useInterpolation)
            : this(type, expression)
        {
            // The two-argument constructor runs first, so this assignment comes after all other
            // fields are reset.
            m_useInterpolation = useInterpolation;
        }

        public CyExprItem(CyExprType type, string expression)
        {
            m_exprType = type;
            m_expr = expression;
            m_valueType = null;
            m_value = null;
            m_isEvaluated = false;
        }

        public string Expression
        {
            get
            {
                return m_expr;
            }

            set
            {
                // Changing the text clears the evaluated flag but keeps the old value and value
                // type until a new SetValue.
                m_isEvaluated = false;
                m_expr = value;
            }
        }

        public bool IsEvaluated
        {
            get
            {
                return m_isEvaluated;
            }
        }

        public bool UseInterpolation
        {
            get
            {
                return m_useInterpolation;
            }
        }

        /// <summary>
        /// Only the flag is cleared; the stored value and value type remain readable.
        /// </summary>
        public void ForceReevaluate()
        {
            m_isEvaluated = false;
        }

        public CyExprType ExprType
        {
            get
            {
                return m_exprType;
            }
        }

        public CyExprType ValueType
        {
            get
            {
                return m_valueType;
            }
        }

        /// <summary>
        /// Every conversion in this class goes through the manager of the declared type, not of the
        /// current value type.
        /// </summary>
        public CyExprTypeMgr TypeMgr
        {
            get
            {
                return ExprType.TypeMgr;
            }
        }

        /// <summary>
        /// True when the current value is a string that CyExprType.GetStringType classifies as
        /// FLOAT; DispatchOp uses it to route such strings to double arithmetic.
        /// </summary>
        private bool IsFloatLikeString
        {
            get
            {
                if (ValueType.IsStringType)
                {
                    CyExprStringType st = CyExprType.GetStringType((string)m_value);
                    if (st == CyExprStringType.FLOAT)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the stored value directly when it already has the target kind; otherwise
        /// BoolType converts it. The other typed getters follow the same pattern with their own
        /// manager type.
        /// </summary>
        public bool GetValueAsBool()
        {
            if (ValueType.Kind == CyExprKind.BOOL)
            {
                return (bool)m_value;
            }
            else
            {
                return (bool)TypeMgr.BoolType.ConvertValue(m_value);
            }
        }

        /// <summary>
        /// Returns null when the item is not evaluated, holds an error, or enumType is given but is
        /// not an enum type. Because IsEvaluated is tested first, an unevaluated item never reads
        /// ValueType. With enumType null, the stored value is returned only if it is already an
        /// ENUM, otherwise null; with enumType given, the value is converted by that type.
        /// </summary>
        public CyExprEnumValue GetValueAsEnum(CyExprType enumType)
        {
            if (IsEvaluated && !ValueType.IsErrorType && (enumType == null || enumType.IsEnumType))
            {
                if (ValueType.Kind == CyExprKind.ENUM && enumType == null)
                {
                    return (CyExprEnumValue)m_value;
                }

                if (enumType != null)
                {
                    return (CyExprEnumValue)enumType.ConvertValue(m_value);
                }
            }

            return null;
        }

        /// <summary>
        /// An error value is returned as stored; any other value is converted by the error type.
        /// </summary>
        public CyErr GetValueAsError()
        {
            if (ValueType.IsErrorType)
            {
                return (CyErr)m_value;
            }
            else
            {
                return (CyErr)TypeMgr.ErrorType.ConvertValue(m_value);
            }
        }

        public double GetValueAsFloat()
        {
            if (ValueType.Kind == CyExprKind.FLOAT)
            {
                return (double)m_value;
            }
            else
            {
                return (double)TypeMgr.FloatType.ConvertValue(m_value);
            }
        }

        /// <summary>
        /// Tests the INT kind and converts with IntType, which is a different manager type from the
        /// Int32Type used by GetValueAsInt32, though both return int.
        /// </summary>
        public int GetValueAsInt()
        {
            if (ValueType.Kind == CyExprKind.INT)
            {
                return (int)m_value;
            }
            else
            {
                return (int)TypeMgr.IntType.ConvertValue(m_value);
            }
        }

        public int GetValueAsInt32()
        {
            if (ValueType.Kind == CyExprKind.INT32)
            {
                return (int)m_value;
            }
            else
            {
                return (int)TypeMgr.Int32Type.ConvertValue(m_value);
            }
        }

        public uint GetValueAsUInt32()
        {
            if (ValueType.Kind == CyExprKind.UINT32)
            {
                return (uint)m_value;
            }
            else
            {
                return (uint)TypeMgr.UInt32Type.ConvertValue(m_value);
            }
        }

        public sbyte GetValueAsInt8()
        {
            if (ValueType.Kind == CyExprKind.INT8)
            {
                return (sbyte)m_value;
            }
            else
            {
                return (sbyte)TypeMgr.Int8Type.ConvertValue(m_value);
            }
        }

        public byte GetValueAsUInt8()
        {
            if (ValueType.Kind == CyExprKind.UINT8)
            {
                return (byte)m_value;
            }
            else
            {
                return (byte)TypeMgr.UInt8Type.ConvertValue(m_value);
            }
        }

        public short GetValueAsInt16()
        {
            if (ValueType.Kind == CyExprKind.INT16)
            {
                return (short)m_value;
            }
            else
            {
                return (short)TypeMgr.Int16Type.ConvertValue(m_value);
            }
        }

        public ushort GetValueAsUInt16()
        {
            if (ValueType.Kind == CyExprKind.UINT16)
            {
                return (ushort)m_value;
            }
            else
            {
                return (ushort)TypeMgr.UInt16Type.ConvertValue(m_value);
            }
        }

        /// <summary>
        /// Raw stored value with no conversion; it is null before the first SetValue or Morph.
        /// </summary>
        public object GetValueAsObject()
        {
            return m_value;
        }

        public string GetValueAsString()
        {
            // A null value skips the direct cast even when the kind is STRING, so StringType
            // decides what null becomes.
            if (m_value != null && ValueType.Kind == CyExprKind.STRING)
            {
                return (string)m_value;
            }
            else
            {
                return (string)TypeMgr.StringType.ConvertValue(m_value);
            }
        }

        /// <summary>
        /// The flag is set before conversion. CyErr objects go under the error type so that later
        /// operations can detect them through ValueType.IsErrorType.
        /// </summary>
        public void SetValue(object o)
        {
            m_isEvaluated = true;

            if (o is CyErr)
            {
                Morph(TypeMgr.ErrorType, o);
            }
            else
            {
                Morph(ExprType, o);
            }
        }

        /// <summary>
        /// The type is assigned first and then does the conversion, so the stored value always
        /// comes from the new type's ConvertValue. The evaluated flag is not touched.
        /// </summary>
        public void Morph(CyExprType type, object o)
        {
            m_valueType = type;
            m_value = m_valueType.ConvertValue(o);
        }

        /// <summary>
        /// An error value is left as is, so the CyErr survives a cast.
        /// </summary>
        public void Cast(CyExprType type)
        {
            if (!ValueType.IsErrorType)
            {
                Morph(type, m_value);
            }
        }

        /// <summary>
        /// Operation codes shared by the three numeric paths; the shift codes are handled only by
        /// IntOp and UIntOp.
        /// </summary>
        private enum CyIntFloatOps
        {
            ADD,
            SUB,
            MULT,
            DIV,
            MOD,
            NEG,
            EQ,
            NE,
            GT,
            LT,
            GE,
            LE,
            LSH,
            RSH
        }

        /// <summary>
        /// Both operands go through Int32Type, so a non-int value is converted before the
        /// operation. Arithmetic results are typed Int32Type, comparisons BoolType, and shifts
        /// IntType. For unary negation other is null and the second operand stays zero.
        /// </summary>
        private void IntOp(CyIntFloatOps op, CyExprItem other)
        {
            CyExprType type = null;
            if (ValueType.IsErrorType)
            {
                return;
            }

            // An error in the right operand becomes this item's result, keeping its type and CyErr
            // object.
            if (other != null && other.ValueType.IsErrorType)
            {
                Morph(other.ValueType, other.GetValueAsObject());
                return;
            }

            int operand = (int)TypeMgr.Int32Type.ConvertValue(m_value);
            int other_operand = 0;
            object result = null;
            if (other != null)
            {
                other_operand = (int)TypeMgr.Int32Type.ConvertValue(other.m_value);
            }

            switch (op)
            {
                case CyIntFloatOps.ADD:
                    type = TypeMgr.Int32Type;
                    result = operand + other_operand;
                    break;

                case CyIntFloatOps.SUB:
                    type = TypeMgr.Int32Type;
                    result = operand - other_operand;
                    break;

                case CyIntFloatOps.MULT:
                    type = TypeMgr.Int32Type;
                    result = operand * other_operand;
                    break;

                case CyIntFloatOps.DIV:
                    // A zero divisor yields a CyErr value instead of a thrown exception; otherwise
                    // integer division truncates toward zero, so 7 / 2 gives 3 and -7 / 2 gives
                    // -3.
                    if (other_operand == 0)
                    {
                        Morph(TypeMgr.ErrorType, new CyErr("Divide by zero"));
                        return;
                    }

                    type = TypeMgr.Int32Type;
                    result = operand / other_operand;
                    break;

                case CyIntFloatOps.MOD:
                    if (other_operand == 0)
                    {
                        Morph(TypeMgr.ErrorType, new CyErr("Divide by zero"));
                        return;
                    }

                    type = TypeMgr.Int32Type;
                    // In C# the remainder takes the dividend's sign, so -7 % 2 gives -1 and 7 % -2
                    // gives 1.
                    result = operand % other_operand;
                    break;

                case CyIntFloatOps.NEG:
                    type = TypeMgr.Int32Type;
                    result = -operand;
                    break;

                case CyIntFloatOps.EQ:
                    type = TypeMgr.BoolType;
                    result = operand == other_operand;
                    break;

                case CyIntFloatOps.NE:
                    type = TypeMgr.BoolType;
                    result = operand != other_operand;
                    break;

                case CyIntFloatOps.GT:
                    type = TypeMgr.BoolType;
                    result = operand > other_operand;
                    break;

                case CyIntFloatOps.LT:
                    type = TypeMgr.BoolType;
                    result = operand < other_operand;
                    break;

                case CyIntFloatOps.GE:
                    type = TypeMgr.BoolType;
                    result = operand >= other_operand;
                    break;

                case CyIntFloatOps.LE:
                    type = TypeMgr.BoolType;
                    result = operand <= other_operand;
                    break;

                case CyIntFloatOps.LSH:
                    // Negative counts are rejected. C# uses only the low five bits of an int shift
                    // count, so 1 << 33 gives 2 instead of zero.
                    if (other_operand < 0)
                    {
                        Morph(TypeMgr.ErrorType, new CyErr("Shift by a negative number is not supported"));
                        return;
                    }
                    type = TypeMgr.IntType;
                    result = operand << other_operand;
                    break;

                case CyIntFloatOps.RSH:
                    if (other_operand < 0)
                    {
                        Morph(TypeMgr.ErrorType, new CyErr("Shift by a negative number is not supported"));
                        return;
                    }
                    type = TypeMgr.IntType;
                    // The right shift on a signed int keeps the sign bit, so -8 >> 1 gives -4.
                    result = operand >> other_operand;
                    break;

                default:
                    System.Diagnostics.Trace.Fail("internal error");
                    break;
            }

            Morph(type, result);
        }

        /// <summary>
        /// Same structure as IntOp, but both operands are converted through UInt32Type. Arithmetic
        /// and shift results are typed IntType, not UInt32Type, and comparisons BoolType.
        /// </summary>
        private void UIntOp(CyIntFloatOps op, CyExprItem other)
        {
            CyExprType type = null;
            if (ValueType.IsErrorType)
            {
                return;
            }

            if (other != null && other.ValueType.IsErrorType)
            {
                Morph(other.ValueType, other.GetValueAsObject());
                return;
            }

            uint operand = (uint)TypeMgr.UInt32Type.ConvertValue(m_value);
            uint other_operand = 0;
            object result = null;
            if (other != null)
            {
                other_operand = (uint)TypeMgr.UInt32Type.ConvertValue(other.m_value);
            }

            switch (op)
            {
                case CyIntFloatOps.ADD:
                    type = TypeMgr.IntType;
                    result = operand + other_operand;
                    break;

                case CyIntFloatOps.SUB:
                    type = TypeMgr.IntType;
                    result = operand - other_operand;
                    break;

                case CyIntFloatOps.MULT:
                    type = TypeMgr.IntType;
                    result = operand * other_operand;
                    break;

                case CyIntFloatOps.DIV:
                    if (other_operand == 0)
                    {
                        Morph(TypeMgr.ErrorType, new CyErr("Divide by zero"));
                        return;
                    }

                    type = TypeMgr.IntType;
                    result = operand / other_operand;
                    break;

                case CyIntFloatOps.MOD:
                    if (other_operand == 0)
                    {
                        Morph(TypeMgr.ErrorType, new CyErr("Divide by zero"));
                        return;
                    }

                    type = TypeMgr.IntType;
                    result = operand % other_operand;
                    break;

                case CyIntFloatOps.NEG:
                    // Negation of an unsigned operand always produces a CyErr.
                    Morph(TypeMgr.ErrorType, new CyErr("Unary minus can't be used with unsigned types"));
                    return;

                case CyIntFloatOps.EQ:
                    type = TypeMgr.BoolType;
                    result = operand == other_operand;
                    break;

                case CyIntFloatOps.NE:
                    type = TypeMgr.BoolType;
                    result = operand != other_operand;
                    break;

                case CyIntFloatOps.GT:
                    type = TypeMgr.BoolType;
                    result = operand > other_operand;
                    break;

                case CyIntFloatOps.LT:
                    type = TypeMgr.BoolType;
                    result = operand < other_operand;
                    break;

                case CyIntFloatOps.GE:
                    type = TypeMgr.BoolType;
                    result = operand >= other_operand;
                    break;

                case CyIntFloatOps.LE:
                    type = TypeMgr.BoolType;
                    result = operand <= other_operand;
                    break;

                case CyIntFloatOps.LSH:
                    // The cast to int turns counts of 2147483648 and above negative, so those
                    // counts are rejected with the same error as negative ones.
                    if ((int)other_operand < 0)
                    {
                        Morph(TypeMgr.ErrorType, new CyErr("Shift by a negative number is not supported"));
                        return;
                    }
                    type = TypeMgr.IntType;
                    result = operand << (int)other_operand;
                    break;

                case CyIntFloatOps.RSH:
                    if ((int)other_operand < 0)
                    {
                        Morph(TypeMgr.ErrorType, new CyErr("Shift by a negative number is not supported"));
                        return;
                    }
                    type = TypeMgr.IntType;
                    result = operand >> (int)other_operand;
                    break;

                default:
                    System.Diagnostics.Trace.Fail("internal error");
                    break;
            }

            Morph(type, result);
        }

        /// <summary>
        /// Both operands are converted to double through FloatType and every arithmetic result is
        /// typed FloatType. Comparisons use exact equality, so 0.1 + 0.2 == 0.3 evaluates false.
        /// </summary>
        private void FloatOp(CyIntFloatOps op, CyExprItem other)
        {
            CyExprType type = null;
            if (ValueType.IsErrorType)
            {
                return;
            }

            if (other != null && other.ValueType.IsErrorType)
            {
                Morph(other.ValueType, other.GetValueAsObject());
                return;
            }

            double operand = (double)TypeMgr.FloatType.ConvertValue(m_value);
            double other_operand = 0;
            object result = null;
            if (other != null)
            {
                other_operand = (double)TypeMgr.FloatType.ConvertValue(other.m_value);
            }

            switch (op)
            {
                case CyIntFloatOps.ADD:
                    type = TypeMgr.FloatType;
                    result = operand + other_operand;
                    break;

                case CyIntFloatOps.SUB:
                    type = TypeMgr.FloatType;
                    result = operand - other_operand;
                    break;

                case CyIntFloatOps.MULT:
                    type = TypeMgr.FloatType;
                    result = operand * other_operand;
                    break;

                case CyIntFloatOps.DIV:
                    // Because -0.0 == 0 is true, both zero signs give a CyErr instead of an
                    // infinity or NaN.
                    if (other_operand == 0)
                    {
                        Morph(TypeMgr.ErrorType, new CyErr("Divide by zero"));
                        return;
                    }

                    type = TypeMgr.FloatType;
                    result = operand / other_operand;
                    break;

                case CyIntFloatOps.MOD:
                    if (other_operand == 0)
                    {
                        Morph(TypeMgr.ErrorType, new CyErr("Divide by zero"));
                        return;
                    }

                    type = TypeMgr.FloatType;
                    // The double remainder keeps the dividend's sign, so -7.5 % 2 gives -1.5.
                    result = operand % other_operand;
                    break;

                case CyIntFloatOps.NEG:
                    type = TypeMgr.FloatType;
                    result = -operand;
                    break;

                case CyIntFloatOps.EQ:
                    type = TypeMgr.BoolType;
                    result = operand == other_operand;
                    break;

                case CyIntFloatOps.NE:
                    type = TypeMgr.BoolType;
                    result = operand != other_operand;
                    break;

                case CyIntFloatOps.GT:
                    type = TypeMgr.BoolType;
                    result = operand > other_operand;
                    break;

                case CyIntFloatOps.LT:
                    type = TypeMgr.BoolType;
                    result = operand < other_operand;
                    break;

                case CyIntFloatOps.GE:
                    type = TypeMgr.BoolType;
                    result = operand >= other_operand;
                    break;

                case CyIntFloatOps.LE:
                    type = TypeMgr.BoolType;
                    result = operand <= other_operand;
                    break;

                default:
                    System.Diagnostics.Trace.Fail("internal error");
                    break;
            }

            Morph(type, result);
        }

        /// <summary>
        /// The first matching rule wins: float if either side is a float or a float-like string,
        /// then unsigned if either side is unsigned, else signed. For example, an int 3 plus a uint
        /// 4 goes to UIntOp and gives 7 typed IntType, while the same uint plus a float goes to
        /// FloatOp.
        /// </summary>
        private void DispatchOp(CyIntFloatOps op, CyExprItem other)
        {
            if (ValueType.IsFloatType ||
                IsFloatLikeString ||
                ((other != null) && (other.ValueType.IsFloatType)) ||
                ((other != null) && (other.IsFloatLikeString)))
            {
                FloatOp(op, other);
            }
            else if (ValueType.IsUnsignedIntegerType || (other != null && other.ValueType.IsUnsignedIntegerType))
            {
                UIntOp(op, other);
            }
            else
            {
                IntOp(op, other);
            }
        }

        /// <summary>
        /// Each arithmetic entry point overwrites this item with the result and leaves the other
        /// item unchanged.
        /// </summary>
        public void ArithAdd(CyExprItem other)
        {
            DispatchOp(CyIntFloatOps.ADD, other);
        }

        public void ArithSub(CyExprItem other)
        {
            DispatchOp(CyIntFloatOps.SUB, other);
        }

        public void ArithMult(CyExprItem other)
        {
            DispatchOp(CyIntFloatOps.MULT, other);
        }

        public void ArithDiv(CyExprItem other)
        {
            DispatchOp(CyIntFloatOps.DIV, other);
        }

        public void ArithMod(CyExprItem other)
        {
            DispatchOp(CyIntFloatOps.MOD, other);
        }

        public void ArithNeg()
        {
            // Passing null makes the second operand zero in every path; only the left value is
            // negated.
            DispatchOp(CyIntFloatOps.NEG, null);
        }

        public void LeftShift(CyExprItem other)
        {
            DispatchOp(CyIntFloatOps.LSH, other);
        }

        public void RightShift(CyExprItem other)
        {
            DispatchOp(CyIntFloatOps.RSH, other);
        }

        /// <summary>
        /// Both items are already evaluated, so both sides are read and nothing is skipped.
        /// Non-bool values are converted by BoolType before the or.
        /// </summary>
        public void LogicalOr(CyExprItem other)
        {
            if (ValueType.IsErrorType)
            {
                return;
            }

            if (other.ValueType.IsErrorType)
            {
                // The fields are assigned directly instead of through Morph, so the other item's
                // CyErr is kept without conversion.
                m_valueType = other.ValueType;
                m_value = other.m_value;
                return;
            }

            CyExprType bool_type = TypeMgr.BoolType;
            bool operand = (bool)bool_type.ConvertValue(m_value);
            bool other_operand = (bool)bool_type.ConvertValue(other.m_value);
            Morph(bool_type, operand || other_operand);
        }

        public void LogicalAnd(CyExprItem other)
        {
            if (ValueType.IsErrorType)
            {
                return;
            }

            if (other.ValueType.IsErrorType)
            {
                m_valueType = other.ValueType;
                m_value = other.m_value;
                return;
            }

            CyExprType bool_type = TypeMgr.BoolType;
            bool operand = (bool)bool_type.ConvertValue(m_value);
            bool other_operand = (bool)bool_type.ConvertValue(other.m_value);
            Morph(bool_type, operand && other_operand);
        }

        /// <summary>
        /// An error is left in place; any other value is converted to bool, inverted, and stored as
        /// BoolType.
        /// </summary>
        public void LogicalNot()
        {
            if (ValueType.IsErrorType)
            {
                return;
            }

            CyExprType bool_type = TypeMgr.BoolType;
            bool operand = (bool)bool_type.ConvertValue(m_value);
            Morph(bool_type, !operand);
        }

        /// <summary>
        /// The numeric comparisons use the same dispatch as arithmetic, so int 2 compared with
        /// float 2.0 is compared as doubles and gives true, stored as BoolType.
        /// </summary>
        public void NumericEq(CyExprItem other)
        {
            DispatchOp(CyIntFloatOps.EQ, other);
        }

        public void NumericNe(CyExprItem other)
        {
            DispatchOp(CyIntFloatOps.NE, other);
        }

        public void NumericGt(CyExprItem other)
        {
            DispatchOp(CyIntFloatOps.GT, other);
        }

        public void NumericLt(CyExprItem other)
        {
            DispatchOp(CyIntFloatOps.LT, other);
        }

        public void NumericGe(CyExprItem other)
        {
            DispatchOp(CyIntFloatOps.GE, other);
        }

        public void NumericLe(CyExprItem other)
        {
            DispatchOp(CyIntFloatOps.LE, other);
        }

        /// <summary>
        /// Both sides are converted to strings and compared with CompareOrdinal, which is
        /// case-sensitive and culture-independent.
        /// </summary>
        public void StringEq(CyExprItem other)
        {
            if (ValueType.IsErrorType)
            {
                return;
            }

            if (other != null && other.ValueType.IsErrorType)
            {
                // The other item's error is copied as is, keeping its CyErr object, as in the
                // logical operations.
                m_valueType = other.ValueType;
                m_value = other.m_value;
                return;
            }

            string operand = GetValueAsString();
            string other_operand = other.GetValueAsString();
            Morph(TypeMgr.BoolType, string.CompareOrdinal(operand, other_operand) == 0);
        }

        public void StringNe(CyExprItem other)
        {
            if (ValueType.IsErrorType)
            {
                return;
            }

            if (other != null && other.ValueType.IsErrorType)
            {
                m_valueType = other.ValueType;
                m_value = other.m_value;
                return;
            }

            string operand = GetValueAsString();
            string other_operand = other.GetValueAsString();
            Morph(TypeMgr.BoolType, string.CompareOrdinal(operand, other_operand) != 0);
        }

        public void StringGt(CyExprItem other)
        {
            if (ValueType.IsErrorType)
            {
                return;
            }

            if (other != null && other.ValueType.IsErrorType)
            {
                m_valueType = other.ValueType;
                m_value = other.m_value;
                return;
            }

            string operand = GetValueAsString();
            string other_operand = other.GetValueAsString();
            // Ordinal order compares character codes, so "a" is greater than "B" because 'a' is 97
            // and 'B' is 66.
            Morph(TypeMgr.BoolType, string.CompareOrdinal(operand, other_operand) > 0);
        }
        
        public void StringLt(CyExprItem other)
        {
            if (ValueType.IsErrorType)
            {
                return;
            }

            if (other != null && other.ValueType.IsErrorType)
            {
                m_valueType = other.ValueType;
                m_value = other.m_value;
                return;
            }

            string operand = GetValueAsString();
            string other_operand = other.GetValueAsString();
            Morph(TypeMgr.BoolType, string.CompareOrdinal(operand, other_operand) < 0);
        }

        public void StringGe(CyExprItem other)
        {
            if (ValueType.IsErrorType)
            {
                return;
            }

            if (other != null && other.ValueType.IsErrorType)
            {
                m_valueType = other.ValueType;
                m_value = other.m_value;
                return;
            }

            string operand = GetValueAsString();
            string other_operand = other.GetValueAsString();
            Morph(TypeMgr.BoolType, string.CompareOrdinal(operand, other_operand) >= 0);
        }

        public void StringLe(CyExprItem other)
        {
            if (ValueType.IsErrorType)
            {
                return;
            }

            if (other != null && other.ValueType.IsErrorType)
            {
                m_valueType = other.ValueType;
                m_value = other.m_value;
                return;
            }

            string operand = GetValueAsString();
            string other_operand = other.GetValueAsString();
            Morph(TypeMgr.BoolType, string.CompareOrdinal(operand, other_operand) <= 0);
        }

        /// <summary>
        /// Both values are turned into strings through StringType and joined, and the result is
        /// stored as StringType.
        /// </summary>
        public void StringConcat(CyExprItem other)
        {
            if (ValueType.IsErrorType)
            {
                return;
            }

            if (other != null && other.ValueType.IsErrorType)
            {
                m_valueType = other.ValueType;
                m_value = other.m_value;
                return;
            }

            string operand = GetValueAsString();
            string other_operand = other.GetValueAsString();
            Morph(TypeMgr.StringType, operand + other_operand);
        }

        /// <summary>
        /// This item's value is the condition, converted to bool. The chosen branch's value type
        /// and value replace this item's own; both branches must already be evaluated, since only
        /// their stored values are read.
        /// </summary>
        public void QMarkColon(CyExprItem trueItem, CyExprItem falseItem)
        {
            if (ValueType.IsErrorType)
            {
                return;
            }

            if (GetValueAsBool())
            {
                if (trueItem.ValueType.IsErrorType)
                {
                    // An error branch is read through GetValueAsError, so its CyErr object is
                    // passed on with the error type.
                    Morph(trueItem.ValueType, trueItem.GetValueAsError());
                }
                else
                {
                    Morph(trueItem.ValueType, trueItem.GetValueAsObject());
                }
            }
            else
            {
                if (falseItem.ValueType.IsErrorType)
                {
                    Morph(falseItem.ValueType, falseItem.GetValueAsError());
                }
                else
                {
                    Morph(falseItem.ValueType, falseItem.GetValueAsObject());
                }
            }
        }

        public override string ToString()
        {
            string dbg = "";
            // The value part, marked with a leading asterisk, appears only after SetValue; before
            // that only the type name and expression text are shown.
            if (IsEvaluated)
            {
                dbg += string.Format("*Value={0} ", m_value.ToString());
            }

            dbg = string.Format("{0}ExprType={1} Expression={2}", dbg, ExprType.Name, Expression);
            return dbg;
        }
    }
}
