using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    // All policy for selecting names to ensure they are unique across all models
    // in the current instantiation.
    public static class CyCentralHdlNameHelper
    {
        // Select a name that is available for use as the HDL base name
        // of a model or other entity in the central instance model.
        // Arguments:
        //   context - The naming context.  Selected names must not
        //     collide with any name already in use in any model within the context.
        //   prefix - The selected name is this value, or this value with a unique
        //     decimal number appended.  An invalid prefix is replaced by "Inst_N".
        // Returns: The selected HDL name, or null if no name can be generated.
        public static string GetAvailableHdlName(ICyHdlNameProvider context, string prefix)
        {
            return GetAvailableHdlName(context, prefix, 1);
        }

        /// <summary>
        /// The prefix is returned bare only when it is valid, available and does not end in '_'.
        /// Otherwise numbers are tried from startingIndex, so "Terminal_" gives "Terminal_1",
        /// "Terminal_2" and so on.
        /// </summary>
        public static string GetAvailableHdlName(ICyHdlNameProvider context, string prefix, int startingIndex)
        {
            if (CyBasic.IsValidIdentifierName(prefix).IsNotOK)
            {
                // An invalid prefix falls back to "Inst_N", so the result reads as "Inst_N",
                // "Inst_N1" and so on.
                prefix = "Inst_N";
            }
            if (!prefix.EndsWith("_") && IsAvailableHdlName(context, prefix).IsOk)
            {
                return prefix;
            }

            // Gives up after index 9999. Callers must handle the null result.
            for (int i = startingIndex; i < 10000; ++i)
            {
                string name = prefix + i;
                if (IsAvailableHdlName(context, name).IsOk)
                {
                    return name;
                }
            }
            return null;  // gave up
        }

        public static string GetAvailableTerminalName(ICyHdlNameProvider context)
        {
            return GetAvailableHdlName(context, "Terminal_");
        }

        /// <summary>
        /// hdlNameCounters keeps the last number used, so later calls continue from it instead of
        /// rescanning from 1. An empty dictionary starts at "Net_1".
        /// </summary>
        public static string GetAvailableNetName(ICyHdlNameProvider context, CyDictionary<string, int> hdlNameCounters)
        {
            if (!hdlNameCounters.ContainsKey("Net_"))
            {
                hdlNameCounters["Net_"] = 0;
            }
            // At most 10000 counter values are tried per call, after which null is returned.
            for (int i = 0; i < 10000; i++)
            {
                string name;
                // The counter is advanced before the check, so a taken name is skipped for good
                // and never retried.
                hdlNameCounters["Net_"] = ++hdlNameCounters["Net_"];
                name = "Net_" + hdlNameCounters["Net_"];
                if (IsAvailableHdlName(context, name).IsOk)
                {
                    return name;
                }
            }
            return null; // gave up
        }

        // Providers must return Ok if operation succeeds, else the first bad error.
        public static CyErr IsAvailableHdlName(ICyHdlNameProvider context, string name)
        {
            // The form check runs first, so a malformed name is rejected without querying any
            // context.
            CyErr err;
            err = IsWellFormedUserHdlName(name);
            if (err.IsNotOk)
            {
                return err;
            }
            err = IsInUseHdlName(context, name);
            return err;
        }

        private static CyErr IsInUseHdlName(ICyHdlNameProvider context, string canonicalBaseName)
        {
            IEnumerable<ICyHdlNameProvider> contextChain;
            CyErr err;

            contextChain = CyCentralHelper.GetContextChain(context);
            foreach (ICyHdlNameProvider ctx in contextChain)
            {
                // The first provider that reports a conflict decides the error.
                err = ctx.IsInUseHdlName(canonicalBaseName);
                if (err.IsNotOk)
                {
                    return err;
                }
            }
            return CyErr.Ok;
        }
        private static CyErr IsWellFormedUserHdlName(string name)
        {
            CyErr err;
            if (!GarreTecName.IsNormalBaseName(name, out err))
            {
                return err;
            }
            return IsProhibitedUserHdlName(name);
        }
        /// <summary>
        /// A trailing '_' is reserved for prefixes that get a number appended, so a bare name
        /// ending in '_' is never available.
        /// </summary>
        private static CyErr IsProhibitedUserHdlName(string name)
        {
            CyErr err = CyErr.OK;
            if (name.EndsWith("_"))
            {
                err = new CyErr(7, "Names are not allowed to end with an '_'.", name);
            }
            return err;
        }
    }
}
