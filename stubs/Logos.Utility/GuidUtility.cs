// Stand-in for the Logos utility library's GuidUtility (outside code that no registry serves), written from its callers
// (part 022: the MxS40 global signals and mapper): a name-based GUID (RFC 4122 version 5, the name's UTF-8 bytes hashed
// with SHA-1 under the namespace GUID), handed on to the served UUIDNext package.
using System;

namespace Logos.Utility
{
    public static class GuidUtility
    {
        /// <summary>The name-based GUID of the name in the namespace: the same name gives the same GUID.</summary>
        public static Guid Create(Guid namespaceId, string name)
        {
            return UUIDNext.Uuid.NewNameBased(namespaceId, name);
        }
    }
}
