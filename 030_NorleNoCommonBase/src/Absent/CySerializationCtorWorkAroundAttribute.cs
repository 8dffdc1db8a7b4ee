// Written from its callers (part 022): marks a constructor that exists only so that stored objects of the type
// can be read back (the callers mark it obsolete too); the archiver may use it, code should not.
using System;

namespace NorleNo.Common.Base
{
    [AttributeUsage(AttributeTargets.Constructor)]
    public class CySerializationCtorWorkAroundAttribute : Attribute
    {
    }
}
