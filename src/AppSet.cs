/*
 * Holds application settings as an XML-serializable object and loads or saves them through
 * ObjectXMLSerializer using the file name config.xml.
 */
using System.Collections;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Zenicom.XML;

namespace SchoolMgt
{
    [System.Xml.Serialization.XmlRootAttribute("AppSet", Namespace = "", IsNullable = false)]
    public class AppSet
    {
        public string SchoolName;

        /// <summary>
        /// Serializes the list as a backedDataB element whose entries are strings named
        /// Backed_UP_DFiles.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Backed_UP_DFiles", typeof(string))]
        [System.Xml.Serialization.XmlArrayAttribute("backedDataB")]

        public ArrayList backedDataB = new ArrayList();

        public string currentDFile = "SchoolMgt";

        public AppSet()
        {
        }

        public static AppSet readAppSetXML()
        {
            ObjectXMLSerializer objectXmlSerializer = new ObjectXMLSerializer();
            // A fresh AppSet is passed in with the file name, and the loaded object is cast back
            // to AppSet.
            return (AppSet)objectXmlSerializer.Load(new AppSet(), "config.xml");
        }

        public static void saveAppSetXML(AppSet appSet)
        {
            ObjectXMLSerializer objectXmlSerializer = new ObjectXMLSerializer();
            objectXmlSerializer.Save(appSet, "config.xml");

        }
    }
}
