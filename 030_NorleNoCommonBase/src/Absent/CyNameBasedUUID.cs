// Written from its callers (033's MFT model): a UUID made from a namespace UUID and a name (RFC 4122, version 5: SHA-1),
// the same for the same namespace and name, so an instance the model adds to the design keeps its id each time.
using System;
using System.Security.Cryptography;
using System.Text;

namespace NorleNo.Common.Base
{
    public class CyNameBasedUUID
    {
        public CyNameBasedUUID(Guid nameSpace, string name)
        {
            byte[] ns = ToNetworkOrder(nameSpace.ToByteArray());
            byte[] text = Encoding.UTF8.GetBytes(name);
            byte[] input = new byte[ns.Length + text.Length];
            Buffer.BlockCopy(ns, 0, input, 0, ns.Length);
            Buffer.BlockCopy(text, 0, input, ns.Length, text.Length);
            byte[] hash;
            using (SHA1 sha1 = SHA1.Create())
            {
                hash = sha1.ComputeHash(input);
            }
            byte[] uuid = new byte[16];
            Array.Copy(hash, uuid, 16);
            uuid[6] = (byte)((uuid[6] & 0x0F) | 0x50);
            uuid[8] = (byte)((uuid[8] & 0x3F) | 0x80);
            Guid = new Guid(ToNetworkOrder(uuid));
        }

        public Guid Guid { get; private set; }

        public override string ToString()
        {
            return Guid.ToString();
        }

        /// <summary>Swaps the first three fields between the Guid's byte order and the UUID's (network) order.</summary>
        private static byte[] ToNetworkOrder(byte[] bytes)
        {
            byte[] b = (byte[])bytes.Clone();
            Array.Reverse(b, 0, 4);
            Array.Reverse(b, 4, 2);
            Array.Reverse(b, 6, 2);
            return b;
        }
    }
}
