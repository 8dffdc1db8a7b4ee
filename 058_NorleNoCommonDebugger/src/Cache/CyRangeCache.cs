// Written from its callers (part 057's CyPSoC35Target): a cache of target memory in 256-byte lines.
using System;
using System.Collections.Generic;

namespace NorleNo.Common.Debugger.Cache
{
    public class CyRangeCache
    {
        public const int LINE_SIZE = 256;

        private readonly Dictionary<ulong, byte[]> m_lines = new Dictionary<ulong, byte[]>();

        public ulong GetCacheLineStart(ulong address)
        {
            return address & ~(ulong)(LINE_SIZE - 1);
        }

        /// <summary>Copies len bytes at address into buf when every line they span is cached.</summary>
        public bool TryGetData(ulong address, int len, byte[] buf)
        {
            for (ulong line = GetCacheLineStart(address); line < address + (ulong)len; line += LINE_SIZE)
            {
                if (!m_lines.ContainsKey(line))
                {
                    return false;
                }
            }
            for (int i = 0; i < len; i++)
            {
                ulong a = address + (ulong)i;
                buf[i] = m_lines[GetCacheLineStart(a)][a % LINE_SIZE];
            }
            return true;
        }

        /// <summary>Stores whole lines; data starts at a line start.</summary>
        public void SetData(ulong start, byte[] data)
        {
            for (int offset = 0; offset + LINE_SIZE <= data.Length; offset += LINE_SIZE)
            {
                byte[] line = new byte[LINE_SIZE];
                Array.Copy(data, offset, line, 0, LINE_SIZE);
                m_lines[start + (ulong)offset] = line;
            }
        }

        public void Clear()
        {
            m_lines.Clear();
        }
    }
}
