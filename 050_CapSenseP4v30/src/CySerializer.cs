using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Helper class for XML serialization/deserialization.
    /// </summary>
    public static class CySerializer
    {
        /// <summary>
        /// Serializes the provided object return the serialized object as a XML string.
        /// </summary>
        /// <typeparam name="T">Object type.</typeparam>
        /// <param name="obj">Object to serialize.</param>
        /// <returns>Serialized XML string.</returns>
        public static string Serialize<T>(T obj)
        {
            // If serialization throws InvalidOperationException, the writer may still hold partial
            // output, and that partial text is what gets returned.
            var serialized = string.Empty;
            var emptyNamepsaces = new XmlSerializerNamespaces();

            var version = CyParameters.GetComponentVersion();           
            // The component version is written as an xmlns prefix named "Version", so every
            // serialized document records the version that produced it.
            emptyNamepsaces.Add("Version", version);

            using (var writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                try
                {
                    var serializer = new XmlSerializer(obj.GetType());
                    serializer.Serialize(writer, obj, emptyNamepsaces);
                }
                catch (InvalidOperationException) 
                {
                    // If value is invalid, serialized is empty
                }

                serialized = writer.ToString();
            }
            return serialized;
        }

        /// <summary>
        /// Deserializes a XML string representing the serialized object back to it's original type.
        /// </summary>
        /// <typeparam name="T">Object type.</typeparam>
        /// <param name="serializedXml">The serialized XML string to deserialize.</param>
        /// <param name="showWarning">Pass false to disable the warning message box.</param>
        /// <returns>Deserialized object.</returns>
        public static T Deserialize<T>(string serializedXml, bool showWarning = true)
        {
            // Empty or null input never reaches the parser; it yields a fresh default instance, so
            // T must have a public parameterless constructor.
            var deserialized = default(T);
            
            // In case of an empty serializedXml, return a default instance of given T
            if (string.IsNullOrEmpty(serializedXml))
            {
                deserialized = (T)Activator.CreateInstance(typeof(T));
                return deserialized;
            }

            using (var reader = new StringReader(serializedXml.ToString(CultureInfo.InvariantCulture)))
            {
                try
                {
                    var xmlReader = XmlReader.Create(reader);
                    xmlReader.Read();

                    // Skip empty lines, note that if document doesn't have any nodes
                    // any subsequent reads will return false. 
                    xmlReader.Read();
                    // This advances to the first node that carries attributes, expected to be the
                    // root element. On a document with no attributed node, Read keeps returning
                    // false and the loop does not end on its own.
                    while(!xmlReader.HasAttributes)
                    {
                        xmlReader.Read();
                    }

                    // Attribute 0 is read but not used. If the root has no attributes, this throws
                    // and the catch path runs.
                    var component  = xmlReader.GetAttribute(0);
                    var serializer = new XmlSerializer(typeof(T));
                    deserialized   = (T)serializer.Deserialize(xmlReader);
                }
                catch
                {
                    // Any failure, not just a parse error, shows the message box unless the caller
                    // passes showWarning false, and execution then falls through to a default
                    // instance.
                    if (showWarning)
                    {
                        MessageBox.Show(ResourceGen.DeserializationFailed, typeof(T).Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                finally
                {
                    // The finally block guarantees a non-null result and runs post-deserialization
                    // hooks on both the success path and the fallback path.
                    if(deserialized == null)
                    {
                        deserialized = (T)Activator.CreateInstance(typeof(T));
                    }
                    
                    if(deserialized is ICyPostDeserialization)
                    {
                        ((ICyPostDeserialization)deserialized).ExecutePostDeserialization();   
                    }
                }
            }

            return deserialized;
        }
    }
}
