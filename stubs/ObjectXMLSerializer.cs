// Stand-in for the Zenicom.XML object serializer that AppSet uses: Load and Save of one object
// as an XML file, handed on to System.Xml.Serialization.XmlSerializer.
using System.IO;
using System.Xml.Serialization;

namespace Zenicom.XML
{
    public class ObjectXMLSerializer
    {
        /// <summary>
        /// Reads the file into a new object of obj's type; a missing file throws.
        /// </summary>
        public object Load(object obj, string path)
        {
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            using (FileStream stream = File.OpenRead(path))
                return serializer.Deserialize(stream);
        }

        public void Save(object obj, string path)
        {
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            using (FileStream stream = File.Create(path))
                serializer.Serialize(stream, obj);
        }
    }
}
