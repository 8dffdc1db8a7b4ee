/*
 * Gathers, once at construction, everything a Clang-based code model needs to parse one file of a
 * project the way the project's real compiler would: include paths, macro definitions and
 * removals, extra keywords, the set of compilable files in the project and its dependencies, and
 * Clang target and language-standard arguments. The constructor looks up the toolchain info and
 * runs a series of Init methods, each of which fills its own private fields from the project and
 * that info. The IDralaLixContext members then only hand back those fields, so the object is a
 * snapshot and does not follow later project changes. Clang's own predefined macros are compared
 * with the toolchain's define table in both directions: toolchain-only names become defines,
 * Clang-only names become undefines or code-completion exclusions.
 */
using System.Collections.Generic;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Toolchains;

namespace NorleNo.Common.Editors
{
    /// <summary>
    /// Every interface member reads a field set in the constructor, so an instance is fully usable
    /// as soon as construction returns and never recomputes anything.
    /// </summary>
    internal class LanlaToContextClang : IDralaLixContext
    {
        /// <summary>
        /// Names Clang supplies as built-in operators or special macros rather than as ordinary
        /// value macros. InitCustomUndefines does not pass these to the undefine list; it hides
        /// them from code completion instead, stripping the "(STR)" argument list from the two
        /// function-like entries. Each instance builds its own copy of this set.
        /// </summary>
        readonly ISet<string> CLANG_BUILTINS = new HashSet<string>
        {
            "__BASE_FILE__"
            , "__COUNTER__"
            , "__DATE__"
            , "__FILE__"
            , "__INCLUDE_LEVEL__"
            , "__is_identifier", "__LINE__"
            , "__TIME__"
            , "__TIMESTAMP__"
            , "_Pragma"
            ,"__has_include(STR)"
            ,"__has_include_next(STR)"
        };

        /// <summary>
        /// The Init calls each write only their own fields and read only the project and the
        /// toolchain info, so none depends on another having run first; all of them must finish
        /// before the interface members are used.
        /// </summary>
        public LanlaToContextClang(string filename, LanlaToProject project)
        {
            m_filename = filename;
            // The index key is the project's name, so every file context built for the same
            // project shares one key.
            m_prjCanonicalName = project.VirtualName;

            // The toolchain is chosen by the project's current toolchain ID; its SupportsC99 flag
            // selects both the predefined-macro list below and the -std argument.
            ICyCodeEditorToolchainInfo toolchainInfo = CyToolchainMgr.GetAppPlugin().GetToolChainInfoForEditor(project.CurrentToolchainContext.ToolchainID);

            InitUserIncludePaths(project);
            InitSystemIncludePaths(project, toolchainInfo);
            InitCustomDefines(project, toolchainInfo);
            InitCustomUndefines(project, toolchainInfo);
            InitLinkedFiles(project, toolchainInfo);
            InitClangCpuCmdLineArgs(project);
            InitClangToolchainCmdLineArgs(toolchainInfo.SupportsC99);
        }

        /// <summary>
        /// Returns a new set on every call, holding the macro names Clang predefines for the
        /// configuration in use. The non-C99 list carries Windows and x86 names such as _WIN32,
        /// _X86_, __MINGW32__ and the calling-convention words; the C99 list carries ARM and Thumb
        /// names plus __STDC_VERSION__. InitCustomDefines and InitCustomUndefines each call it once
        /// and compare it with the toolchain's define table.
        /// </summary>
        public static ISet<string> GetClangDefinesForToolchain(bool supportsC99)
        {
            // Non-C99 toolchains get the Windows/x86 set, matching the "-std=c89" choice made in
            // InitClangToolchainCmdLineArgs.
            if (!supportsC99) return new HashSet<string> 
            {"__ATOMIC_ACQ_REL", "__ATOMIC_ACQUIRE", "__ATOMIC_CONSUME", "__ATOMIC_RELAXED", 
            "__ATOMIC_RELEASE", "__ATOMIC_SEQ_CST", "__BASE_FILE__", "__BYTE_ORDER__", "__cdecl", 
            "__CHAR16_TYPE__", "__CHAR32_TYPE__", "__CHAR_BIT__", "__COUNTER__", "__DATE__", 
            "__DBL_DENORM_MIN__", "__DBL_DIG__", "__DBL_EPSILON__", "__DBL_HAS_DENORM__", 
            "__DBL_HAS_INFINITY__", "__DBL_HAS_QUIET_NAN__", "__DBL_MANT_DIG__", 
            "__DBL_MAX_10_EXP__", "__DBL_MAX__", "__DBL_MAX_EXP__", "__DBL_MIN_10_EXP__", 
            "__DBL_MIN__", "__DBL_MIN_EXP__", "__DECIMAL_DIG__", "__declspec", "__fastcall", 
            "__FILE__", "__FINITE_MATH_ONLY__", "__FLT_DENORM_MIN__", "__FLT_DIG__", 
            "__FLT_EPSILON__", "__FLT_EVAL_METHOD__", "__FLT_HAS_DENORM__", "__FLT_HAS_INFINITY__", 
            "__FLT_HAS_QUIET_NAN__", "__FLT_MANT_DIG__", "__FLT_MAX_10_EXP__", "__FLT_MAX__", 
            "__FLT_MAX_EXP__", "__FLT_MIN_10_EXP__", "__FLT_MIN__", "__FLT_MIN_EXP__", "__FLT_RADIX__", 
            "__GCC_ATOMIC_BOOL_LOCK_FREE", "__GCC_ATOMIC_CHAR16_T_LOCK_FREE", 
            "__GCC_ATOMIC_CHAR32_T_LOCK_FREE", "__GCC_ATOMIC_CHAR_LOCK_FREE", 
            "__GCC_ATOMIC_INT_LOCK_FREE", "__GCC_ATOMIC_LLONG_LOCK_FREE", "__GCC_ATOMIC_LONG_LOCK_FREE", 
            "__GCC_ATOMIC_POINTER_LOCK_FREE", "__GCC_ATOMIC_SHORT_LOCK_FREE", 
            "__GCC_ATOMIC_TEST_AND_SET_TRUEVAL", "__GCC_ATOMIC_WCHAR_T_LOCK_FREE", 
            "__GCC_HAVE_SYNC_COMPARE_AND_SWAP_1", "__GCC_HAVE_SYNC_COMPARE_AND_SWAP_2", 
            "__GCC_HAVE_SYNC_COMPARE_AND_SWAP_4", "__GCC_HAVE_SYNC_COMPARE_AND_SWAP_8", 
            "__GNUC__", "__GNUC_GNU_INLINE__", "__GNUC_MINOR__", "__GNUC_PATCHLEVEL__", 
            "__GXX_ABI_VERSION", "__has_include(STR)", "__has_include_next(STR)", 
            "__ILP32__", "__INCLUDE_LEVEL__", "__INT16_C_SUFFIX__", "__INT16_FMTd__", 
            "__INT16_FMTi__", "__INT16_MAX__", "__INT16_TYPE__", "__INT32_C_SUFFIX__", 
            "__INT32_FMTd__", "__INT32_FMTi__", "__INT32_MAX__", "__INT32_TYPE__", 
            "__INT64_FMTd__", "__INT64_FMTi__", "__INT64_MAX__", "__INT64_TYPE__", 
            "__INT8_C_SUFFIX__", "__INT8_FMTd__", "__INT8_FMTi__", "__INT8_MAX__", "__INT8_TYPE__", 
            "__INT_FAST16_FMTd__", "__INT_FAST16_FMTi__", "__INT_FAST16_MAX__", "__INT_FAST16_TYPE__", 
            "__INT_FAST32_FMTd__", "__INT_FAST32_FMTi__", "__INT_FAST32_MAX__", "__INT_FAST32_TYPE__", 
            "__INT_FAST64_FMTd__", "__INT_FAST64_FMTi__", "__INT_FAST64_MAX__", "__INT_FAST64_TYPE__", 
            "__INT_FAST8_FMTd__", "__INT_FAST8_FMTi__", "__INT_FAST8_MAX__", "__INT_FAST8_TYPE__", 
            "__INT_LEAST16_FMTd__", "__INT_LEAST16_FMTi__", "__INT_LEAST16_MAX__", "__INT_LEAST16_TYPE__", 
            "__INT_LEAST32_FMTd__", "__INT_LEAST32_FMTi__", "__INT_LEAST32_MAX__", "__INT_LEAST32_TYPE__", 
            "__INT_LEAST64_FMTd__", "__INT_LEAST64_FMTi__", "__INT_LEAST64_MAX__", "__INT_LEAST64_TYPE__", 
            "__INT_LEAST8_FMTd__", "__INT_LEAST8_FMTi__", "__INT_LEAST8_MAX__", "__INT_LEAST8_TYPE__", 
            "__INT_MAX__", "__INTMAX_C_SUFFIX__", "__INTMAX_FMTd__", "__INTMAX_FMTi__", "__INTMAX_MAX__", 
            "__INTMAX_TYPE__", "__INTPTR_FMTd__", "__INTPTR_FMTi__", "__INTPTR_MAX__", "__INTPTR_TYPE__", 
            "__is_identifier", "__LDBL_DENORM_MIN__", "__LDBL_DIG__", "__LDBL_EPSILON__", 
            "__LDBL_HAS_DENORM__", "__LDBL_HAS_INFINITY__", "__LDBL_HAS_QUIET_NAN__", 
            "__LDBL_MANT_DIG__", "__LDBL_MAX_10_EXP__", "__LDBL_MAX__", "__LDBL_MAX_EXP__", 
            "__LDBL_MIN_10_EXP__", "__LDBL_MIN__", "__LDBL_MIN_EXP__", "__LINE__", "__LONG_LONG_MAX__", 
            "__LONG_MAX__", "__MINGW32__", "__MSVCRT__", "__NO_INLINE__", "__ORDER_BIG_ENDIAN__", 
            "__ORDER_LITTLE_ENDIAN__", "__ORDER_PDP_ENDIAN__", "__pascal", 
            "__PRAGMA_REDEFINE_EXTNAME", "__PTRDIFF_FMTd__", "__PTRDIFF_FMTi__", "__PTRDIFF_MAX__", 
            "__PTRDIFF_TYPE__", "__REGISTER_PREFIX__", "__SCHAR_MAX__", "__SHRT_MAX__", "__SIG_ATOMIC_MAX__", 
            "__SIZE_FMTo__", "__SIZE_FMTu__", "__SIZE_FMTX__", "__SIZE_FMTx__", "__SIZE_MAX__", 
            "__SIZE_TYPE__", "__SIZEOF_DOUBLE__", "__SIZEOF_FLOAT__", "__SIZEOF_INT__", "__SIZEOF_LONG__", 
            "__SIZEOF_LONG_DOUBLE__", "__SIZEOF_LONG_LONG__", "__SIZEOF_POINTER__", 
            "__SIZEOF_PTRDIFF_T__", "__SIZEOF_SHORT__", "__SIZEOF_SIZE_T__", "__SIZEOF_WCHAR_T__", 
            "__SIZEOF_WINT_T__", "__STDC__", "__STDC_HOSTED__", "__STDC_UTF_16__", "__STDC_UTF_32__", 
            "__stdcall", "__STRICT_ANSI__", "__thiscall", "__TIME__", "__TIMESTAMP__", 
            "__UINT16_C_SUFFIX__", "__UINT16_FMTo__", "__UINT16_FMTu__", "__UINT16_FMTX__", 
            "__UINT16_FMTx__", "__UINT16_MAX__", "__UINT16_TYPE__", "__UINT32_C_SUFFIX__", 
            "__UINT32_FMTo__", "__UINT32_FMTu__", "__UINT32_FMTX__", "__UINT32_FMTx__", "__UINT32_MAX__", 
            "__UINT32_TYPE__", "__UINT64_C_SUFFIX__", "__UINT64_FMTo__", "__UINT64_FMTu__", 
            "__UINT64_FMTX__", "__UINT64_FMTx__", "__UINT64_MAX__", "__UINT64_TYPE__", "__UINT8_C_SUFFIX__", 
            "__UINT8_FMTo__", "__UINT8_FMTu__", "__UINT8_FMTX__", "__UINT8_FMTx__", "__UINT8_MAX__", 
            "__UINT8_TYPE__", "__UINT_FAST16_FMTo__", "__UINT_FAST16_FMTu__", "__UINT_FAST16_FMTX__", "__UINT_FAST16_FMTx__", 
            "__UINT_FAST16_MAX__", "__UINT_FAST16_TYPE__", "__UINT_FAST32_FMTo__", "__UINT_FAST32_FMTu__", 
            "__UINT_FAST32_FMTX__", "__UINT_FAST32_FMTx__", "__UINT_FAST32_MAX__", "__UINT_FAST32_TYPE__", 
            "__UINT_FAST64_FMTo__", "__UINT_FAST64_FMTu__", "__UINT_FAST64_FMTX__", "__UINT_FAST64_FMTx__", 
            "__UINT_FAST64_MAX__", "__UINT_FAST64_TYPE__", "__UINT_FAST8_FMTo__", "__UINT_FAST8_FMTu__", 
            "__UINT_FAST8_FMTX__", "__UINT_FAST8_FMTx__", "__UINT_FAST8_MAX__", "__UINT_FAST8_TYPE__", 
            "__UINT_LEAST16_FMTo__", "__UINT_LEAST16_FMTu__", "__UINT_LEAST16_FMTX__", 
            "__UINT_LEAST16_FMTx__", "__UINT_LEAST16_MAX__", "__UINT_LEAST16_TYPE__", 
            "__UINT_LEAST32_FMTo__", "__UINT_LEAST32_FMTu__", "__UINT_LEAST32_FMTX__", 
            "__UINT_LEAST32_FMTx__", "__UINT_LEAST32_MAX__", "__UINT_LEAST32_TYPE__", 
            "__UINT_LEAST64_FMTo__", "__UINT_LEAST64_FMTu__", "__UINT_LEAST64_FMTX__", 
            "__UINT_LEAST64_FMTx__", "__UINT_LEAST64_MAX__", "__UINT_LEAST64_TYPE__", 
            "__UINT_LEAST8_FMTo__", "__UINT_LEAST8_FMTu__", "__UINT_LEAST8_FMTX__", "__UINT_LEAST8_FMTx__", 
            "__UINT_LEAST8_MAX__", "__UINT_LEAST8_TYPE__", "__UINTMAX_C_SUFFIX__", "__UINTMAX_FMTo__", 
            "__UINTMAX_FMTu__", "__UINTMAX_FMTX__", "__UINTMAX_FMTx__", "__UINTMAX_MAX__", 
            "__UINTMAX_TYPE__", "__UINTMAX_WIDTH__", "__UINTPTR_FMTo__", "__UINTPTR_FMTu__", 
            "__UINTPTR_FMTX__", "__UINTPTR_FMTx__", "__UINTPTR_MAX__", "__UINTPTR_TYPE__", 
            "__UINTPTR_WIDTH__", "__USER_LABEL_PREFIX__", "__VERSION__", "__WCHAR_MAX__", "__WCHAR_TYPE__", 
            "__WCHAR_UNSIGNED__", "__WIN32", "__WIN32__", "__WINNT", "__WINNT__", "__WINT_TYPE__", 
            "_cdecl", "_fastcall", "_ILP32", "_pascal", "_Pragma", "_stdcall", "_thiscall", "_WIN32", "_X86_"};

            // C99 toolchains get the ARM set, matching "-std=gnu99" and the ARM target triples
            // chosen in InitClangCpuCmdLineArgs.
            return new HashSet<string>
            {"__APCS_32__", "__arm", "__ARM_32BIT_STATE", "__arm__", "__ARM_ACLE", "__ARM_ARCH", 
            "__ARM_ARCH_7M__", "__ARM_ARCH_EXT_IDIV__", "__ARM_ARCH_ISA_THUMB", "__ARM_ARCH_PROFILE", 
            "__ARM_EABI__", "__ARM_PCS", "__ARM_SIZEOF_MINIMAL_ENUM", "__ARM_SIZEOF_WCHAR_T", 
            "__ARMEL__", "__ATOMIC_ACQ_REL", "__ATOMIC_ACQUIRE", "__ATOMIC_CONSUME", 
            "__ATOMIC_RELAXED", "__ATOMIC_RELEASE", "__ATOMIC_SEQ_CST", "__BASE_FILE__", 
            "__BYTE_ORDER__", "__CHAR16_TYPE__", "__CHAR32_TYPE__", "__CHAR_BIT__", 
            "__CHAR_UNSIGNED__", "__COUNTER__", "__DATE__", "__DBL_DENORM_MIN__", 
            "__DBL_DIG__", "__DBL_EPSILON__", "__DBL_HAS_DENORM__", "__DBL_HAS_INFINITY__", 
            "__DBL_HAS_QUIET_NAN__", "__DBL_MANT_DIG__", "__DBL_MAX_10_EXP__", "__DBL_MAX__", 
            "__DBL_MAX_EXP__", "__DBL_MIN_10_EXP__", "__DBL_MIN__", "__DBL_MIN_EXP__", 
            "__DECIMAL_DIG__", "__FILE__", "__FINITE_MATH_ONLY__", "__FLT_DENORM_MIN__", 
            "__FLT_DIG__", "__FLT_EPSILON__", "__FLT_EVAL_METHOD__", "__FLT_HAS_DENORM__", 
            "__FLT_HAS_INFINITY__", "__FLT_HAS_QUIET_NAN__", "__FLT_MANT_DIG__", 
            "__FLT_MAX_10_EXP__", "__FLT_MAX__", "__FLT_MAX_EXP__", "__FLT_MIN_10_EXP__", 
            "__FLT_MIN__", "__FLT_MIN_EXP__", "__FLT_RADIX__", "__GCC_ATOMIC_BOOL_LOCK_FREE",  
            "__GCC_ATOMIC_CHAR16_T_LOCK_FREE", "__GCC_ATOMIC_CHAR32_T_LOCK_FREE",  
            "__GCC_ATOMIC_CHAR_LOCK_FREE", "__GCC_ATOMIC_INT_LOCK_FREE", "__GCC_ATOMIC_LLONG_LOCK_FREE",  
            "__GCC_ATOMIC_LONG_LOCK_FREE", "__GCC_ATOMIC_POINTER_LOCK_FREE", "__GCC_ATOMIC_SHORT_LOCK_FREE",  
            "__GCC_ATOMIC_TEST_AND_SET_TRUEVAL", "__GCC_ATOMIC_WCHAR_T_LOCK_FREE",  
            "__GCC_HAVE_SYNC_COMPARE_AND_SWAP_1", "__GCC_HAVE_SYNC_COMPARE_AND_SWAP_2",  
            "__GCC_HAVE_SYNC_COMPARE_AND_SWAP_4", "__GCC_HAVE_SYNC_COMPARE_AND_SWAP_8",  
            "__GNUC__", "__GNUC_MINOR__", "__GNUC_PATCHLEVEL__", "__GNUC_STDC_INLINE__",  
            "__GXX_ABI_VERSION", "__has_include(STR)", "__has_include_next(STR)", "__ILP32__",  
            "__INCLUDE_LEVEL__", "__INT16_C_SUFFIX__", "__INT16_FMTd__", "__INT16_FMTi__",  
            "__INT16_MAX__", "__INT16_TYPE__", "__INT32_C_SUFFIX__", "__INT32_FMTd__",  
            "__INT32_FMTi__", "__INT32_MAX__", "__INT32_TYPE__", "__INT64_FMTd__",  
            "__INT64_FMTi__", "__INT64_MAX__", "__INT64_TYPE__", "__INT8_C_SUFFIX__",  
            "__INT8_FMTd__", "__INT8_FMTi__", "__INT8_MAX__", "__INT8_TYPE__", "__INT_FAST16_FMTd__",  
            "__INT_FAST16_FMTi__", "__INT_FAST16_MAX__", "__INT_FAST16_TYPE__", "__INT_FAST32_FMTd__",  
            "__INT_FAST32_FMTi__", "__INT_FAST32_MAX__", "__INT_FAST32_TYPE__", "__INT_FAST64_FMTd__",  
            "__INT_FAST64_FMTi__", "__INT_FAST64_MAX__", "__INT_FAST64_TYPE__", "__INT_FAST8_FMTd__",  
            "__INT_FAST8_FMTi__", "__INT_FAST8_MAX__", "__INT_FAST8_TYPE__", "__INT_LEAST16_FMTd__",  
            "__INT_LEAST16_FMTi__", "__INT_LEAST16_MAX__", "__INT_LEAST16_TYPE__", "__INT_LEAST32_FMTd__",  
            "__INT_LEAST32_FMTi__", "__INT_LEAST32_MAX__", "__INT_LEAST32_TYPE__", "__INT_LEAST64_FMTd__",  
            "__INT_LEAST64_FMTi__", "__INT_LEAST64_MAX__", "__INT_LEAST64_TYPE__", "__INT_LEAST8_FMTd__",  
            "__INT_LEAST8_FMTi__", "__INT_LEAST8_MAX__", "__INT_LEAST8_TYPE__", "__INT_MAX__",  
            "__INTMAX_C_SUFFIX__", "__INTMAX_FMTd__", "__INTMAX_FMTi__", "__INTMAX_MAX__",  
            "__INTMAX_TYPE__", "__INTPTR_FMTd__", "__INTPTR_FMTi__", "__INTPTR_MAX__",  
            "__INTPTR_TYPE__", "__is_identifier", "__LDBL_DENORM_MIN__", "__LDBL_DIG__",  
            "__LDBL_EPSILON__", "__LDBL_HAS_DENORM__", "__LDBL_HAS_INFINITY__", "__LDBL_HAS_QUIET_NAN__",  
            "__LDBL_MANT_DIG__", "__LDBL_MAX_10_EXP__", "__LDBL_MAX__", "__LDBL_MAX_EXP__",  
            "__LDBL_MIN_10_EXP__", "__LDBL_MIN__", "__LDBL_MIN_EXP__", "__LINE__",  
            "__LONG_LONG_MAX__", "__LONG_MAX__", "__NO_INLINE__", "__ORDER_BIG_ENDIAN__",  
            "__ORDER_LITTLE_ENDIAN__", "__ORDER_PDP_ENDIAN__", "__PRAGMA_REDEFINE_EXTNAME",  
            "__PTRDIFF_FMTd__", "__PTRDIFF_FMTi__", "__PTRDIFF_MAX__", "__PTRDIFF_TYPE__",  
            "__REGISTER_PREFIX__", "__SCHAR_MAX__", "__SHRT_MAX__", "__SIG_ATOMIC_MAX__",  
            "__SIZE_FMTo__", "__SIZE_FMTu__", "__SIZE_FMTX__", "__SIZE_FMTx__", "__SIZE_MAX__",  
            "__SIZE_TYPE__", "__SIZEOF_DOUBLE__", "__SIZEOF_FLOAT__", "__SIZEOF_INT__",  
            "__SIZEOF_LONG__", "__SIZEOF_LONG_DOUBLE__", "__SIZEOF_LONG_LONG__",  
            "__SIZEOF_POINTER__", "__SIZEOF_PTRDIFF_T__", "__SIZEOF_SHORT__", "__SIZEOF_SIZE_T__",  
            "__SIZEOF_WCHAR_T__", "__SIZEOF_WINT_T__", "__STDC__", "__STDC_HOSTED__",  
            "__STDC_UTF_16__", "__STDC_UTF_32__", "__STDC_VERSION__", "__thumb2__",  
            "__thumb__", "__THUMB_INTERWORK__", "__THUMBEL__", "__TIME__",  
            "__TIMESTAMP__", "__UINT16_C_SUFFIX__", "__UINT16_FMTo__", "__UINT16_FMTu__",  
            "__UINT16_FMTX__", "__UINT16_FMTx__", "__UINT16_MAX__", "__UINT16_TYPE__",  
            "__UINT32_C_SUFFIX__", "__UINT32_FMTo__", "__UINT32_FMTu__", "__UINT32_FMTX__",  
            "__UINT32_FMTx__", "__UINT32_MAX__", "__UINT32_TYPE__", "__UINT64_C_SUFFIX__",  
            "__UINT64_FMTo__", "__UINT64_FMTu__", "__UINT64_FMTX__", "__UINT64_FMTx__",  
            "__UINT64_MAX__", "__UINT64_TYPE__", "__UINT8_C_SUFFIX__", "__UINT8_FMTo__",  
            "__UINT8_FMTu__", "__UINT8_FMTX__", "__UINT8_FMTx__", "__UINT8_MAX__", "__UINT8_TYPE__",  
            "__UINT_FAST16_FMTo__", "__UINT_FAST16_FMTu__", "__UINT_FAST16_FMTX__",  
            "__UINT_FAST16_FMTx__", "__UINT_FAST16_MAX__", "__UINT_FAST16_TYPE__",  
            "__UINT_FAST32_FMTo__", "__UINT_FAST32_FMTu__", "__UINT_FAST32_FMTX__",  
            "__UINT_FAST32_FMTx__", "__UINT_FAST32_MAX__", "__UINT_FAST32_TYPE__",  
            "__UINT_FAST64_FMTo__", "__UINT_FAST64_FMTu__", "__UINT_FAST64_FMTX__",  
            "__UINT_FAST64_FMTx__", "__UINT_FAST64_MAX__", "__UINT_FAST64_TYPE__",  
            "__UINT_FAST8_FMTo__", "__UINT_FAST8_FMTu__", "__UINT_FAST8_FMTX__", "__UINT_FAST8_FMTx__",  
            "__UINT_FAST8_MAX__", "__UINT_FAST8_TYPE__", "__UINT_LEAST16_FMTo__", "__UINT_LEAST16_FMTu__",  
            "__UINT_LEAST16_FMTX__", "__UINT_LEAST16_FMTx__", "__UINT_LEAST16_MAX__",  
            "__UINT_LEAST16_TYPE__", "__UINT_LEAST32_FMTo__", "__UINT_LEAST32_FMTu__",  
            "__UINT_LEAST32_FMTX__", "__UINT_LEAST32_FMTx__", "__UINT_LEAST32_MAX__",  
            "__UINT_LEAST32_TYPE__", "__UINT_LEAST64_FMTo__", "__UINT_LEAST64_FMTu__",  
            "__UINT_LEAST64_FMTX__", "__UINT_LEAST64_FMTx__", "__UINT_LEAST64_MAX__",  
            "__UINT_LEAST64_TYPE__", "__UINT_LEAST8_FMTo__", "__UINT_LEAST8_FMTu__",  
            "__UINT_LEAST8_FMTX__", "__UINT_LEAST8_FMTx__", "__UINT_LEAST8_MAX__",  
            "__UINT_LEAST8_TYPE__", "__UINTMAX_C_SUFFIX__", "__UINTMAX_FMTo__", "__UINTMAX_FMTu__",  
            "__UINTMAX_FMTX__", "__UINTMAX_FMTx__", "__UINTMAX_MAX__", "__UINTMAX_TYPE__",  
            "__UINTMAX_WIDTH__", "__UINTPTR_FMTo__", "__UINTPTR_FMTu__", "__UINTPTR_FMTX__",  
            "__UINTPTR_FMTx__", "__UINTPTR_MAX__", "__UINTPTR_TYPE__", "__UINTPTR_WIDTH__",  
            "__USER_LABEL_PREFIX__", "__VERSION__", "__WCHAR_MAX__", "__WCHAR_TYPE__",  
            "__WCHAR_UNSIGNED__", "__WINT_TYPE__", "_ILP32", "_Pragma"};
        }

        /// <summary>
        /// Only two outcomes: true gives {"-std=gnu99"}, false gives {"-std=c89"}.
        /// </summary>
        void InitClangToolchainCmdLineArgs(bool supportsC99)
        {
            m_clangToolchainCmdLineArgs = supportsC99 ? new[]{"-std=gnu99"} : new[]{"-std=c89"};
        }

        /// <summary>
        /// Picks the Clang target triple and CPU from the selected device's processor type. Only
        /// PSoC executable projects carry a selected device, so every other project kind falls
        /// through to the Cortex-M0 arguments.
        /// </summary>
        void InitClangCpuCmdLineArgs(LanlaToProject project)
        {
            // The as-cast yields null for any other project type, which sends control to the else
            // branch instead of throwing.
            var projectPSOC = project as LanlaToProjectPSoCExe;

            if (projectPSOC != null)
            {
                switch (projectPSOC.SelectedDevice.HardwareDie.ProcessorType)
                {
                    case CyDcProcessorType.M8C:
                    case CyDcProcessorType.M8C3K:
                        // The M8C families have no target here, so Clang gets no target arguments
                        // and uses its own default.
                        m_clangCpuCmdLineArgs = new string[0];
                        break;
                    case CyDcProcessorType.ARM_CM0:
                        m_clangCpuCmdLineArgs = new[] { "-target", "armv6m-unknown-none-eabi", "-mcpu=cortex-m0" };
                        break;
                    // Cortex-M0+ is given exactly the same triple and CPU as Cortex-M0.
                    case CyDcProcessorType.ARM_CM0P:
                        m_clangCpuCmdLineArgs = new[] { "-target", "armv6m-unknown-none-eabi", "-mcpu=cortex-m0" };
                        break;
                    case CyDcProcessorType.ARM_CM3:
                        m_clangCpuCmdLineArgs = new[] { "-target", "armv7m-unknown-none-eabi", "-mcpu=cortex-m3" };
                        break;
                    case CyDcProcessorType.ARM_CM4:
                        m_clangCpuCmdLineArgs = new[] { "-target", "armv7em-unknown-none-eabi", "-mcpu=cortex-m4" };
                        break;
                    case CyDcProcessorType.ARM_CM7:
                        m_clangCpuCmdLineArgs = new[] { "-target", "armv7em-unknown-none-eabi", "-mcpu=cortex-m7" };
                        break;
                    // Any processor type not listed above also ends with an empty argument array
                    // rather than null, so callers can always enumerate the result.
                    default:
                        m_clangCpuCmdLineArgs = new string[0];
                        break;
                }
            }
            else
            {
                // A project that is not a PSoC executable has no device to query; it is treated as
                // a Cortex-M0 target.
                m_clangCpuCmdLineArgs = new[] { "-target", "armv6m-unknown-none-eabi", "-mcpu=cortex-m0" };
            }


        }
        /// <summary>
        /// Collects the virtual names of every compilable file, valid for this toolchain, in the
        /// project and in the projects it depends on for sources. Using a HashSet means a name
        /// found in more than one project is kept once.
        /// </summary>
        void InitLinkedFiles(LanlaToProject project, ICyCodeEditorToolchainInfo toolchainInfo)
        {
            m_linkedFiles = new HashSet<string>();

            CyErr err;
            // If the dependency lookup fails, the dependency list is dropped and only the
            // project's own files are scanned.
            List<LanlaToProject> deps = project.Workspace.GetCodeDependenbrileViks(project, LanlaToDependencySetFlags.Sources, out err);
            if (err.IsNotOk)
            {
                deps = new List<LanlaToProject>() { project };
            }
            else
            {
                // The project is put at the front of the list so its own files are scanned along
                // with its dependencies; if the list already holds it, the set absorbs the
                // repeated names.
                deps.Insert(0, project);
            }

            foreach (LanlaToProject prj in deps)
            {
                foreach (LanlaToFile prj_file in prj.AllItems<LanlaToFile>(SearchOption.AllDirectories, true))
                {
                    // Both tests must pass: the file must be of a compilable build type and that
                    // type must be accepted by the toolchain's generic name.
                    if (prj_file.BuildType.IsCompilableFileType
                        && prj_file.BuildType.IsValidFor(toolchainInfo.GenericName))
                    {
                        m_linkedFiles.Add(prj_file.VirtualName);
                    }
                }
            }
        }

        /// <summary>
        /// For each name Clang predefines that the toolchain's define table does not contain, an
        /// ordinary macro is added to the undefine list so Clang's view matches the real compiler,
        /// and a Clang built-in is hidden from code completion instead. Names the toolchain also
        /// defines are left untouched. Example with a C99 toolchain lacking "__thumb__" and
        /// "__has_include(STR)": "__thumb__" goes to m_customUndefines and "__has_include" goes to
        /// m_codeCompleteExclusions.
        /// </summary>
        void InitCustomUndefines(LanlaToProject project, ICyCodeEditorToolchainInfo toolchainInfo)
        {
            m_codeCompleteExclusions = new Dictionary<string, string>();
            // This name is also added as a define in InitCustomDefines; listing it here keeps it
            // out of completion results. The dictionary is used as a set, so its values are null.
            m_codeCompleteExclusions.Add("_CRT_SECURE_NO_WARNINGS", null);

            var customUndefs = new List<string>();
            // The toolchain defines are matched by key only; their values play no part here.
            var toolchainFindDefs = toolchainInfo.GetDefines();

            foreach (var clangDef in GetClangDefinesForToolchain(toolchainInfo.SupportsC99))
            {
                if (!toolchainFindDefs.ContainsKey(clangDef))
                {
                    if (!CLANG_BUILTINS.Contains(clangDef))
                    {
                        customUndefs.Add(clangDef);
                    }
                    else
                    {
                        //Treat as a macro function, stripping the argument list.
                        int begin = clangDef.IndexOf('(');
                        // IndexOf finds the first parenthesis of each kind. For
                        // "__has_include_next(STR)", begin is 18 and end is 22, so Remove(18, 5)
                        // leaves "__has_include_next".
                        int end = clangDef.IndexOf(')');
                        string functDef = clangDef;
                        // Names without parentheses, such as "__LINE__", are kept whole.
                        if (begin >= 0 && end >= 0)
                        {
                            functDef = clangDef.Remove(begin, (end - begin) + 1);
                        }
                        
                        // Dictionary.Add throws ArgumentException on a repeated key, so every
                        // stripped built-in name must differ from the others and from
                        // "_CRT_SECURE_NO_WARNINGS"; with the current lists they all do.
                        m_codeCompleteExclusions.Add(functDef, null);
                    }
                }
            }

            m_customUndefines = customUndefs;
        }

        /// <summary>
        /// Builds the keyword map and then the define map in a fixed order:
        /// "_CRT_SECURE_NO_WARNINGS", each keyword, the project's preprocessor definitions, and the
        /// toolchain's defines that Clang does not already predefine. Every step uses Add, so a
        /// name repeated across these sources throws ArgumentException and construction fails.
        /// </summary>
        void InitCustomDefines(LanlaToProject project, ICyCodeEditorToolchainInfo toolchainInfo)
        {
            // "register" is always treated as a keyword, with a null value unless the toolchain
            // supplies one.
            m_customKeywords = new Dictionary<string, string>()
            {
                { "register", null }
            };

            foreach (KeyValuePair<string,string> kvp in toolchainInfo.GetCustomKeywords())
            {
                // The indexer rather than Add lets a toolchain keyword replace the "register"
                // entry without throwing.
                m_customKeywords[kvp.Key] = kvp.Value;
            }

            var customDefs = new Dictionary<string, string>();

            // An empty string gives this name a define with no replacement text, unlike the null
            // used in the exclusion map.
            customDefs.Add("_CRT_SECURE_NO_WARNINGS", "");

            foreach (var kvp in m_customKeywords)
            {
                // Keywords are also handed over as defines; CutstomDefineIsAMacro is what later
                // tells a keyword apart from a real macro.
                customDefs.Add(kvp.Key, kvp.Value);
            }

            // This build context takes its configuration from ParentWrkspc, while
            // InitUserIncludePaths builds its own from Workspace.
            var buildctx = new CyBuildContext(project.CurrentToolchainContext, project.ParentWrkspc.CurrentConfig);

            var settingsCurToolchain = project.GetToolChainSettings(buildctx);
            // The project's definitions are read as one string from the compile settings under the
            // key "Preprocessor Definitions" and turned into a list by
            // CyBasic.ConvertStringToList.
            var preprocessorDefStr = settingsCurToolchain.CompileSettings.GetValue("Preprocessor Definitions");
            var preprocessorDefs = CyBasic.ConvertStringToList(preprocessorDefStr);

            foreach (var prepDef in preprocessorDefs)
            {
                // Splitting into at most two parts keeps any later '=' in the value: "FOO=a=b"
                // gives name "FOO" and value "a=b", and "BAR" gives name "BAR" with value "".
                var values = prepDef.Split(new[] { '=' }, 2);
                var valName = values[0];
                var valValue = values.Length == 2 ? values[1] : "";

                customDefs.Add(valName, valValue);
            }

            // Toolchain defines that Clang already predefines are skipped, since Clang supplies
            // them itself; the rest are passed so parsing sees the real compiler's macros.
            var clangDefines = GetClangDefinesForToolchain(toolchainInfo.SupportsC99);
            foreach (var tcDef in toolchainInfo.GetDefines())
            {
                if(!clangDefines.Contains(tcDef.Key))
                {
                    customDefs.Add(tcDef.Key, tcDef.Value);
                }
            }

            m_customDefines = customDefs;
        }

        /// <summary>
        /// Each toolchain system include path is made canonical relative to the project's virtual
        /// directory; when that conversion reports an error the raw path is kept unchanged, so no
        /// entry is ever dropped.
        /// </summary>
        void InitSystemIncludePaths(LanlaToProject project, ICyCodeEditorToolchainInfo toolchainInfo)
        {
            var incPaths = new List<string>();

            foreach (var rawPath in toolchainInfo.GetSystemIncludePaths())
            {
                CyErr err;
                // The error value is declared inside the loop, so each path's result is judged on
                // its own.
                string path = CyApp.Current.PathUtil.CreateCanonical(rawPath, project.VirtualDirectoryName, out err);
                //If it didn't convert then it was probably already absolute
                incPaths.Add(err.IsOk ? path : rawPath);
            }

            m_systemIncludePaths = incPaths;
        }

        /// <summary>
        /// Turns the project's include paths for its current toolchain and configuration into
        /// canonical paths relative to the project's virtual directory. If the include path lookup
        /// itself fails, the list stays empty.
        /// </summary>
        void InitUserIncludePaths(LanlaToProject project)
        {
            var ctx = new CyBuildContext(project.CurrentToolchainContext,
                                            project.Workspace.CurrentConfig);

            CyErr err;
            var incPaths = new List<string>();
            List<string> relativeIncPaths = project.GetIncludePath(ctx, out err);
            if (err.IsOk)
            {
                foreach (var relPath in relativeIncPaths)
                {
                    // This call reuses err, overwriting the lookup result; that is harmless
                    // because the lookup result was checked before the loop began. A path that
                    // fails to convert is kept as written.
                    var temp = CyApp.Current.PathUtil.CreateCanonical(relPath, project.VirtualDirectoryName, out err);
                    incPaths.Add(err.IsOk ? temp : relPath);
                }
            }

            m_userIncludePaths = incPaths;
        }


        #region IDralaLixContext Members

        string IDralaLixContext.Filename
        {
            get { return m_filename; }
        }

        string IDralaLixContext.IndexKey
        {
            get { return m_prjCanonicalName; }
        }

        /// <summary>
        /// The stored list itself is returned, not a copy, so a caller that changes it changes what
        /// later calls return; the same holds for the other list, dictionary, set and array getters
        /// below.
        /// </summary>
        IList<string> IDralaLixContext.GetUserIncludePaths()
        {
            return m_userIncludePaths;
        }

        IList<string> IDralaLixContext.GetSystemIncludePaths()
        {
            return m_systemIncludePaths;
        }

        IDictionary<string, string> IDralaLixContext.GetCustomDefines()
        {
            return m_customDefines;
        }

        IList<string> IDralaLixContext.GetCustomUndefines()
        {
            return m_customUndefines;
        }

        /// <summary>
        /// Unlike the other getters, this builds a new list of the keyword names on every call, so
        /// the keyword map cannot be changed through it.
        /// </summary>
        IList<string> IDralaLixContext.GetCustomKeywordsForCodeComplete()
        {
            return new List<string>(m_customKeywords.Keys);
        }

        IEnumerable<string> IDralaLixContext.GetLinkedFiles()
        {
            return m_linkedFiles;
        }

        /// <summary>
        /// Returns true for any name that is not a keyword, including names that were never defined
        /// at all; it returns false only for "register" and the toolchain's custom keywords.
        /// </summary>
        bool IDralaLixContext.CutstomDefineIsAMacro(string custDefineName)
        {
            return !m_customKeywords.ContainsKey(custDefineName);
        }

        /// <summary>
        /// Never null: InitClangCpuCmdLineArgs assigns an array on every branch, empty when there
        /// is no target.
        /// </summary>
        IEnumerable<string> IDralaLixContext.GetClangCpuCmdLineArgs()
        {
            return m_clangCpuCmdLineArgs;
        }

        IEnumerable<string> IDralaLixContext.GetClangToolchainCmdLineArgs()
        {
            return m_clangToolchainCmdLineArgs;
        }

        /// <summary>
        /// Matching uses the dictionary's default string comparer, so it is exact and
        /// case-sensitive; "__has_include" is hidden, but "__HAS_INCLUDE" is not.
        /// </summary>
        bool IDralaLixContext.ShouldExcludeIdentifierFromCodeCompletion(string identifier)
        {
            return m_codeCompleteExclusions.ContainsKey(identifier);
        }
        #endregion

        /// <summary>
        /// All fields below are assigned only during construction.
        /// </summary>
        string m_filename;
        string m_prjCanonicalName;
        List<string> m_userIncludePaths;
        List<string> m_systemIncludePaths;
        Dictionary<string, string> m_customDefines;
        List<string> m_customUndefines;
        /// <summary>
        /// A set, so a file name shared by several scanned projects appears once.
        /// </summary>
        HashSet<string> m_linkedFiles;
        string[] m_clangCpuCmdLineArgs;
        string[] m_clangToolchainCmdLineArgs;
        /// <summary>
        /// Used as a set of names; all values are null.
        /// </summary>
        Dictionary<string, string> m_codeCompleteExclusions;
        /// <summary>
        /// Written by InitCustomDefines and read later by GetCustomKeywordsForCodeComplete and
        /// CutstomDefineIsAMacro.
        /// </summary>
        Dictionary<string, string> m_customKeywords;
    }
}
