using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace BRASATEC.Data.XmlSerializers.Core
{
    /// <summary>
    /// Class to provide access to the serialization mechanisms provided by the Microsoft XML
    /// Serialization classes.  This class encapsulates all the work that goes into converting
    /// back and forth between objects and strings
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [ExcludeFromCodeCoverage]
    public static class XmlSerializer<T>
    {
        private static readonly ConcurrentDictionary<string, System.Xml.Serialization.XmlSerializer> s_serializers = new ConcurrentDictionary<string, System.Xml.Serialization.XmlSerializer>();

        private static System.Xml.Serialization.XmlSerializer GetSerializer(System.Type[] types, XmlRootAttribute rootAttribute, string strDefaultNamespace)
        {
            StringBuilder key = new StringBuilder();
            key.Append(strDefaultNamespace == null ? "\0" : strDefaultNamespace).Append('\u0001');
            if (rootAttribute != null)
            {
                key.Append(rootAttribute.ElementName).Append('\u0001').Append(rootAttribute.Namespace).Append('\u0001').Append(rootAttribute.DataType).Append('\u0001').Append(rootAttribute.IsNullable);
            }
            key.Append('\u0002');
            if (types != null)
            {
                foreach (System.Type type in types)
                {
                    key.Append(type?.AssemblyQualifiedName).Append('\u0001');
                }
            }
            return s_serializers.GetOrAdd(key.ToString(), k => new System.Xml.Serialization.XmlSerializer(typeof(T), new System.Xml.Serialization.XmlAttributeOverrides(), types, rootAttribute, strDefaultNamespace));
        }
        /// <summary>
        /// The method used to write the object to the file.
        /// </summary>
        /// <param name="strFile">The name of the file to write.</param>
        /// <param name="t">The object to be serialized.</param>
        /// <param name="strDefaultNamespace">The namespace for the generated XML.</param>
        public static void WriteToFile(string strFile, T t, string strDefaultNamespace = "")
        {
            // An empty type list means only T and the types it declares can be written. Derived
            // types held in T's members must be passed to the overload that takes them.
            WriteToFile(strFile, t, System.Array.Empty<System.Type>(), strDefaultNamespace);
        }

        /// <summary>
        /// The method used to write the object to the file.
        /// </summary>
        /// <param name="strFile">The name of the file to write.</param>
        /// <param name="t">The object to be serialized.</param>
        /// <param name="types">The list of types that may be stored in this file.</param>
        /// <param name="strDefaultNamespace">The namespace for the generated XML.</param>
        public static void WriteToFile(string strFile, T t, System.Type[] types, string strDefaultNamespace = "")
        {
            // Create an XmlSerializer for the type T.
            System.Xml.Serialization.XmlSerializer ser = GetSerializer(types, new System.Xml.Serialization.XmlRootAttribute(), strDefaultNamespace);
            // The writer is closed only after a successful Serialize, so when serialization throws
            // the file handle stays open and the file may be left partly written.
            XmlTextWriter writer = new XmlTextWriter(strFile, System.Text.Encoding.UTF8);
            writer.Formatting = Formatting.Indented;

            // Serialize this instance of T.
            ser.Serialize(writer, t);
            writer.Close();
        }

        /// <summary>
        /// The method used to read the XML settings from a file.
        /// </summary>
        /// <param name="strFile">The file to read.</param>
        /// <param name="strDefaultNamespace">The namespace for the generated XML.</param>
        /// <returns>The newly loaded settings object.</returns>
        public static T ReadFromFile(string strFile, string strDefaultNamespace = "")
        {
            return ReadFromFile(strFile, System.Array.Empty<System.Type>(), strDefaultNamespace);
        }

        /// <summary>
        /// The method used to read the XML settings from a file.
        /// </summary>
        /// <param name="strFile">The file to read.</param>
        /// <param name="types">The list of types that may be stored in this file.</param>
        /// <param name="strDefaultNamespace">The namespace for the generated XML.</param>
        /// <returns>The newly loaded settings object.</returns>
        public static T ReadFromFile(string strFile, System.Type[] types, string strDefaultNamespace = "")
        {
            // Create an XmlSerializer for the type T.
            System.Xml.Serialization.XmlSerializer ser = GetSerializer(types, new System.Xml.Serialization.XmlRootAttribute(), strDefaultNamespace);
            XmlTextReader reader = new XmlTextReader(strFile);
            // With no resolver, DTD and external entity references in the file are not fetched.
            reader.XmlResolver = null;

            // Deserialize the settings.
            T t = (T)ser.Deserialize(reader);
            // When Deserialize throws, this line is skipped and the reader stays open.
            reader.Close();

            return t;
        }

        /// <summary>
        /// Calls WriteToString() using the root attribute built from the object's type name
        /// </summary>
        /// <param name="t">Object to be converted into XML text</param>
        /// <returns>Object converted into XML</returns>
        public static string WriteToString(T t, string strDefaultNamespace = "")
        {
            return WriteToString(t, System.Array.Empty<System.Type>(), strDefaultNamespace);
        }

        /// <summary>
        /// Calls WriteToString() using the root attribute built from the object's type name
        /// </summary>
        /// <param name="t">The object whose contents will be output as a string of XML</param>
        /// <param name="types">The list of types that may be contained in the file being output.</param>
        /// <param name="strDefaultNamespace">The namespace for the resulting XML.</param>
        /// <returns>A string containing the XML text generated from the object.</returns>
        public static string WriteToString(T t, System.Type[] types, string strDefaultNamespace = "")
        {
            // A default XmlRootAttribute takes the root element name from T, which is the name
            // ReadVersionedObjectFromFile/String later match against.
            return WriteToString(t, types, new System.Xml.Serialization.XmlRootAttribute(), strDefaultNamespace);
        }

        /// <summary>
        /// Writes to XML string.
        /// </summary>
        /// <param name="t">Object to be converted into XML text</param>
        /// <param name="types">The types.</param>
        /// <param name="rootAttribute">The root attribute.</param>
        /// <param name="strDefaultNamespace">The string default namespace.</param>
        /// <returns></returns>
        public static string WriteToString(T t, System.Type[] types, XmlRootAttribute rootAttribute, string strDefaultNamespace = "")
        {
            StringWriter str = new StringWriter();
            // The types array lists extra types the serializer may meet beneath T. The same list
            // has to be passed when reading, or elements of those types will not be recognized.
            System.Xml.Serialization.XmlSerializer serializer = GetSerializer(types, rootAttribute, strDefaultNamespace);
            serializer.Serialize(str, t);

            // A StringWriter always reports UTF-16 in the declaration, and this rewrite relabels
            // it as UTF-8 for callers that save or send the text that way. If the serializer
            // writes no declaration of exactly this form, the text is left unchanged.
            string strTemp = str.ToString().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "<?xml version=\"1.0\" encoding=\"utf-8\"?>");

            return strTemp;
        }

        /// <summary>
        /// Reads the XML from string.
        /// </summary>
        /// <param name="strXml">The string XML.</param>
        /// <param name="strDefaultNamespace">The string default namespace.</param>
        /// <returns></returns>
        public static T ReadFromString(string strXml, string strDefaultNamespace = "")
        {
            return ReadFromString(strXml, System.Array.Empty<System.Type>(), strDefaultNamespace);
        }

        /// <summary>
        /// Reads the XML from string.
        /// </summary>
        /// <param name="strXml">The string XML.</param>
        /// <param name="types">The types.</param>
        /// <param name="strDefaultNamespace">The string default namespace.</param>
        /// <returns></returns>
        public static T ReadFromString(string strXml, System.Type[] types, string strDefaultNamespace = "")
        {
            return ReadFromString(strXml, types, new System.Xml.Serialization.XmlRootAttribute(), strDefaultNamespace);
        }


        /// <summary>
        /// Reads the XML from string.
        /// </summary>
        /// <param name="strXml">The string XML.</param>
        /// <param name="types">The types.</param>
        /// <param name="rootAttribute">The root attribute.</param>
        /// <param name="strDefaultNamespace">The string default namespace.</param>
        /// <returns></returns>
        public static T ReadFromString(string strXml, System.Type[] types, XmlRootAttribute rootAttribute, string strDefaultNamespace = "")
        {
            T t;

            using (StringReader rdr = new StringReader(strXml))
            {
                // The rootAttribute has to agree with the one used when writing, or the root
                // element is rejected.
                System.Xml.Serialization.XmlSerializer serializer = GetSerializer(types, rootAttribute, strDefaultNamespace);
                t = (T)serializer.Deserialize(rdr);
            }

            return t;
        }
    }
}
