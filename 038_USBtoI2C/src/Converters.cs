using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace USBtoI2C
{
    /// <summary>
    /// Turns a bootloader download file (.DLD: one packet a line, hex bytes with or without spaces;
    /// lines starting with ';' are comments) into a script that writes each packet to the device.
    /// </summary>
    public class DLD2IICConverter
    {
        public static List<byte[]> ReadPackets(string fileName)
        {
            var packets = new List<byte[]>();
            int n = 0;
            foreach (string raw in File.ReadAllLines(fileName))
            {
                n++;
                string l = raw.Trim();
                if (l == "" || l.StartsWith(";")) continue;
                string hex = new string(l.Where(c => !char.IsWhiteSpace(c)).ToArray());
                if (hex.Length % 2 != 0 || !hex.All(Uri.IsHexDigit))
                    throw new FormatException("Line " + n + " is not a packet of hex bytes.");
                packets.Add(Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray());
            }
            return packets;
        }

        /// <summary>address: 7-bit. readStatus: after each packet the device's status byte is read.</summary>
        public bool ConvertDLDToIICScript(byte address, bool readStatus, string fileName, out string script, out string error)
        {
            script = "";
            error = "";
            try
            {
                var sb = new StringBuilder();
                string w = ((address << 1) & 0xFE).ToString("X2"), r = ((address << 1) | 1).ToString("X2");
                foreach (byte[] p in ReadPackets(fileName))
                {
                    sb.Append("w " + w + " " + string.Join(" ", p.Select(b => b.ToString("X2"))) + " p\r\n");
                    if (readStatus) sb.Append("r " + r + " x p\r\n");
                }
                script = sb.ToString();
                return true;
            }
            catch (Exception ex)
            {
                error = "Cannot convert '" + fileName + "': " + ex.Message;
                return false;
            }
        }
    }

    /// <summary>
    /// Reads a mailbox map (.MBM): lines "INBOX name type" and "OUTBOX name type" (type BYTE, INT,
    /// LONG INT or FLOAT; ';' starts a comment). The inbox lies at offset 0 of the device's buffer,
    /// the outbox after it. The script writes the inbox and reads the outbox into variables.
    /// </summary>
    public class MailboxImport
    {
        class Field { public string Name, Type; public int Size; }
        List<Field> inbox = new List<Field>(), outbox = new List<Field>();

        static int Size(string type)
        {
            switch (type) { case "BYTE": return 1; case "INT": return 2; case "LONG INT": case "FLOAT": return 4; default: return 0; }
        }

        public int ReadMBM(string fileName, out string text)
        {
            text = "";
            inbox.Clear();
            outbox.Clear();
            try
            {
                int n = 0;
                foreach (string raw in File.ReadAllLines(fileName))
                {
                    n++;
                    string l = raw.Split(';')[0].Trim();
                    if (l == "") continue;
                    string[] w = l.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
                    string type = w.Length == 3 ? string.Join(" ", w[2].ToUpper().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) : "";
                    if (w.Length != 3 || Size(type) == 0 || (w[0].ToUpper() != "INBOX" && w[0].ToUpper() != "OUTBOX"))
                    {
                        text = "Line " + n + " of '" + fileName + "' is not \"INBOX|OUTBOX name type\".";
                        return -1;
                    }
                    (w[0].ToUpper() == "INBOX" ? inbox : outbox).Add(new Field { Name = w[1], Type = type, Size = Size(type) });
                }
            }
            catch (Exception ex)
            {
                text = ex.Message;
                return -1;
            }
            return 0;
        }

        public int GetOutboxSize() { return outbox.Sum(f => f.Size); }

        /// <summary>The outbox fields become the first variables, the others are switched off.</summary>
        public void LoadVarsToStruct(ref ConfigData data)
        {
            for (int i = 0; i < data.VarSettings.Count; i++)
            {
                VariableSettings v = data.VarSettings[i];
                v.Active = i < outbox.Count;
                if (v.Active) { v.VariableName = outbox[i].Name; v.Type = outbox[i].Type; }
            }
            data.CreateIndexTable();
        }

        /// <summary>address: 7-bit.</summary>
        public void GetScript(byte address, out string script)
        {
            string w = ((address << 1) & 0xFE).ToString("X2"), r = ((address << 1) | 1).ToString("X2");
            var sb = new StringBuilder();
            if (inbox.Count > 0)
                sb.Append("w " + w + " 00 " + string.Join(" ", Enumerable.Repeat("00", inbox.Sum(f => f.Size))) + " p ; inbox: "
                          + string.Join(", ", inbox.Select(f => f.Name).ToArray()) + "\r\n");
            if (outbox.Count > 0)
                sb.Append("w " + w + " " + inbox.Sum(f => f.Size).ToString("X2") + " r " + r + " "
                          + string.Join(" ", outbox.SelectMany(f => f.Size == 1 ? new[] { "@" + f.Name } : Enumerable.Range(0, f.Size).Select(i => "@" + i + f.Name)).ToArray())
                          + " p\r\n");
            script = sb.ToString();
        }
    }
}
