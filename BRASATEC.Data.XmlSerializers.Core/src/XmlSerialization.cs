using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace BRASATEC.Data.XmlSerializers.Core
{
    /// <summary>
    /// This Serializer serializes objects with attributes defining setting properties.  The 
    /// Type of the Object doesn't have to be known at runtime since it is obtained from the
    /// file being loaded.  All this is done with Reflection.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class XmlSerialization
    {
        /// <summary>
        /// This function takes an object that has been serialized with the property type
        /// attributes used in this File I/O Library and deserializes it back into an object.
        /// </summary>
        /// <param name="file">The file to load.</param>
        /// <returns>An object that has been loaded from the file.</returns>
        public static object ReadVersionedObjectFromFile(string file)
        {
            XmlDocument doc = new XmlDocument();
            // Setting the resolver to null keeps the load from fetching external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(file);

            // The root element is taken as doc.LastChild, so a trailing comment or processing
            // instruction after the root would be matched instead. Only the simple type name is
            // compared, so namespaces are ignored.
            System.Type[] types = System.Reflection.Assembly.GetCallingAssembly().GetTypes().Where(t => t.Name == doc.LastChild.Name).ToArray();

            // Zero matches, or the same name in two namespaces of the calling assembly, both end
            // here.
            if (types.Length != 1)
            {
                throw new System.Exception("The type in the file could not be found.");
            }

            System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(types.First(), new System.Xml.Serialization.XmlAttributeOverrides(), System.Array.Empty<System.Type>(), new System.Xml.Serialization.XmlRootAttribute(), string.Empty);

            // The file is parsed a second time for deserialization, so the resolver is cleared
            // here as well.
            using (XmlTextReader xR = new XmlTextReader(file) { XmlResolver = null })
            {
                return deserializer.Deserialize(xR);
            }
        }

        /// <summary>
        /// This function takes an object that has been serialized with the property type
        /// attributes used in this File I/O Library and deserializes it back into an object.
        /// </summary>
        /// <param name="content">The content to load.</param>
        /// <returns>An object that has been loaded from the file.</returns>
        public static object ReadVersionedObjectFromString(string content)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(content);

            // The lookup uses the assembly that called this method, so the type must be declared
            // there and not in a library it references.
            System.Type[] types = System.Reflection.Assembly.GetCallingAssembly().GetTypes().Where(t => t.Name == doc.LastChild.Name).ToArray();

            if (types.Length != 1)
            {
                throw new System.Exception("The type in the file could not be found.");
            }

            System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(types.First(), new System.Xml.Serialization.XmlAttributeOverrides(), System.Array.Empty<System.Type>(), new System.Xml.Serialization.XmlRootAttribute(), string.Empty);

            using (StringReader xR = new StringReader(content))
            {
                return deserializer.Deserialize(xR);
            }
        }
    }
}
