using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace LIN_v5_0
{
    public static class CySerializeDeserializeObject
    {
        /// <summary>
        /// ASCII to string conversion
        /// </summary>
        /// <param name="characters"></param>
        /// <returns></returns>
        static private string AsciiByteArrayToString(byte[] characters)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            string constructedString = encoding.GetString(characters);
            return constructedString;
        }

        /// <summary>
        /// String to ASCII array
        /// </summary>
        /// <param name="pXmlString"></param>
        /// <returns></returns>
        static private byte[] StringToAsciiByteArray(string pXmlString)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }

        /// <summary>
        /// Serialize object to pXmlString
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="xml"></param>
        /// <returns></returns>
        static public string SerializeObject<T>(T obj, bool xml)
        {
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(typeof(T));
                // ASCII output turns non-ASCII characters in the object into '?', so such text
                // does not survive a round trip.
                XmlTextWriter xmlTxtWriter = new XmlTextWriter(memoryStream, Encoding.ASCII);
                xs.Serialize(xmlTxtWriter, obj);
                // BaseStream is the same MemoryStream, so ToArray returns everything the
                // serializer wrote.
                memoryStream = (MemoryStream)xmlTxtWriter.BaseStream;
                string XmlizedString = AsciiByteArrayToString(memoryStream.ToArray());

                // With xml false the text is entity-escaped so it can sit inside another XML
                // attribute or element; "&" is replaced first so the entities added after it are
                // not escaped twice.
                if (!xml)
                {
                    XmlizedString = XmlizedString.Replace("&", "&amp;");
                    XmlizedString = XmlizedString.Replace("<", "&lt;");
                    XmlizedString = XmlizedString.Replace(">", "&gt;");
                    XmlizedString = XmlizedString.Replace("\"", "&quot;");
                    XmlizedString = XmlizedString.Replace("'", "&apos;");
                }

                return XmlizedString;
            }
            catch
            {
                // Any serialization failure yields an empty string rather than an exception, so
                // callers cannot tell a failure from empty output.
                return string.Empty;
            }
        }
		
		/// <summary>
        /// Deserializes xml markup string into an object 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="str"></param>
        /// <param name="xml"></param>
        /// <returns></returns>
        static public T DeserializeObject<T>(string str, bool xml)
        {
            // Reverses the escaping in SerializeObject; "&amp;" is restored first, so text that
            // held a literal "&lt;" before escaping comes back as "<".
            if (!xml)
            {
                str = str.Replace("&amp;", "&");
                str = str.Replace("&lt;", "<");
                str = str.Replace("&gt;", ">");
                str = str.Replace("&quot;", "\"");
                str = str.Replace("&apos;", "'");
            }

            XmlSerializer xs = new XmlSerializer(typeof(T));
            MemoryStream memoryStream = new MemoryStream(StringToAsciiByteArray(str));
            XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.ASCII);
            // Reads the byte stream directly; malformed text throws here, with no catch, unlike
            // SerializeObject.
            return (T)xs.Deserialize(memoryStream);
        }
    }
}
