using System.IO;
using System.Web.Script.Serialization;
using System.Xml.Serialization;

namespace R_6
{
    /// <summary>
    /// Reads and writes report objects as XML (the .rpt format) and reads JSON lists. The object
    /// passed to the readers only names the type. Reading throws on bad input.
    /// </summary>
    public static class Serializer
    {
        public static void ObjectToXml<T>(T obj, string file)
        {
            using (StreamWriter writer = new StreamWriter(file))
                new XmlSerializer(typeof(T)).Serialize(writer, obj);
        }

        public static T XmlToObject<T>(T obj, string file)
        {
            using (StreamReader reader = new StreamReader(file))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        public static T XmlStrToObject<T>(T obj, string xml)
        {
            using (StringReader reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        public static T JsonToObject<T>(string json)
        {
            return new JavaScriptSerializer().Deserialize<T>(json);
        }
    }
}
