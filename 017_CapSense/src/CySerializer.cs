/*
 * Converts objects to and from XML text with XmlSerializer, using invariant-culture string readers
 * and writers. Serialize returns whatever text reached the writer, even when serialization throws
 * InvalidOperationException. For reference types Deserialize does not return null: empty input or
 * a failed read produces a new instance built with the parameterless constructor. After non-empty
 * input, the result also gets its ICyPostDeserialization hook run.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;

namespace CapSense
{
    public static class CySerializer
    {
        public static string Serialize<T>(T obj)
        {
            String ret = String.Empty;
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            
            using (StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
            {
                try
                {
                    // Uses the runtime type of obj, so a derived object is written with its own
                    // members; a null obj raises NullReferenceException, which this catch does not
                    // handle.
                    XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
                    xmlSerializer.Serialize(stringWriter, obj);
                }
                catch (InvalidOperationException iOpEx)
                {
                    // Handle BAD internal exception constructors
                    // http://stackoverflow.com/questions/948267/why-does-xmlserializer-throw-an-invalidoperationexception-on-internalexception
                    StringBuilder builder = new StringBuilder();
                    builder.Append(iOpEx.Message);
                    Exception ex = iOpEx;
                    while (ex.InnerException != null)
                    {
                        ex = ex.InnerException;
                        builder.Append(ex.Message);
                    }
                }

                // After a caught failure this text may be partial or empty.
                ret = stringWriter.ToString();
            }
            return ret;
        }

        public static T Deserialize<T>(string serializedXml, bool showWarning = true)
        {
            T ret = default(T);

            // Activator.CreateInstance needs a public parameterless constructor on T, and this
            // path never runs the post-deserialization hook.
            if (string.IsNullOrEmpty(serializedXml))
            {
                ret = (T)Activator.CreateInstance(typeof(T));
            }
            else
            {
                using (StringReader stringReader = new StringReader(serializedXml.ToString(CultureInfo.InvariantCulture)))
                {
                    try
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                        // Unlike Serialize, the expected type is the static T, so XML written for
                        // a derived type may fail here.
                        ret = (T)xmlSerializer.Deserialize(stringReader);
                    }
                    catch (InvalidOperationException iOpEx)
                    {
                        // Handle BAD internal exception constructors
                        // http://stackoverflow.com/questions/948267/why-does-xmlserializer-throw-an-invalidoperationexception-on-internalexception
                        StringBuilder builder = new StringBuilder();
                        builder.Append(iOpEx.Message);
                        for (Exception iEx = iOpEx.InnerException; iEx != null; iEx = iEx.InnerException)
                        {
                            builder.Append("\r\n" + iEx.Message + " " + iEx.StackTrace);
                        }

                        // This box is always shown on InvalidOperationException and lists inner
                        // messages with stack traces followed by the input XML; showWarning
                        // controls only the second box.
                        MessageBox.Show(builder.ToString() + "\r\n" + serializedXml.ToString(CultureInfo.InvariantCulture));

                        if (showWarning)
                        {
                            MessageBox.Show(Resources.DeserializationFailed, typeof(T).Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    finally
                    {
                        // The finally block also runs when an exception other than
                        // InvalidOperationException escapes. A null result is replaced by a fresh
                        // instance, and the hook then runs on that fallback instance as well as on
                        // a real result. For a value type T the null test never matches.
                        if (ret == null)
                        {
                            // Just return a new object for anything that fails....
                            ret = (T)Activator.CreateInstance(typeof(T));
                        }

                        // Check to see if the interface ICyPostDeserialization is implemented....
                        if (ret is ICyPostDeserialization)
                        {
                            ((ICyPostDeserialization)ret).ExecutePostDeserialization();
                        }
                    }
                }
            }

            return ret;
        }
    }
}
