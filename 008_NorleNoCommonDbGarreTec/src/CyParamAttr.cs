using System;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Backed by uint, and each member is a separate bit, so attributes combine with OR and are
    /// tested with AND.
    /// </summary>
    [Flags]
    public enum CyParamAttr : uint
    {
        /// <summary>
        /// Zero means no attributes set; a bit test against None is always true, so compare for
        /// equality instead.
        /// </summary>
        None                = 0x0,
        DisplayOnHover      = 0x1,
        ReadOnly            = 0x2,

        /// <summary>
        /// Makes this physical resource parameter useable by the PDL in the interconnect file.
        /// A hardware parameter have a value assigned to a physical resource in reference to the system, i.e. a DAC current value.
        /// </summary>
        Hardware            = 0x4,
        /// <summary>
        /// Each later member doubles the one before, so the next free bit after RangeCheck is
        /// 0x400.
        /// </summary>
        Visible             = 0x8,

        /// <summary>
        /// The parameter is a "Formal Parameter" for the CyPDL module method definition.  A Formal parameter has not had its
        /// expression assigned/bound to it, but can be referenced by an expression from a user instance parameter.
        /// </summary>
        Formal              = 0x10,
        /// <summary>
        /// Builtin and FrozenDefinition are independent bits, so a parameter may carry both,
        /// either, or neither.
        /// </summary>
        Builtin             = 0x20,
        FrozenDefinition    = 0x40,

        /// <summary>
        /// DisplayEvaluated is 0x80, EvalOnCopy 0x100, RangeCheck 0x200; for example ReadOnly
        /// combined with RangeCheck gives 0x202.
        /// </summary>
        DisplayEvaluated    = 0x80,
        EvalOnCopy          = 0x100,
        RangeCheck          = 0x200
    }
}
