using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Obneza.Meal.BLL
{
    /// <summary>
    /// Turns an entity into the XML document of its serialization attributes.
    /// </summary>
    public class XmlDoc
    {
        public XmlDocument CreateXml<T>(T entity)
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, entity);
            XmlDocument document = new XmlDocument();
            document.LoadXml(writer.ToString());
            return document;
        }
    }
}
