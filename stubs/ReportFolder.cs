// Stand-in for the report server (shared by stubs/WebService and stubs/SocketServer): the .rpt
// files of one folder, a key that callers must give, and the pages of the report generated last.
// It uses the program's own Serializer, StringEncrypt, Separator and page format.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using R_6;

namespace R6Stubs
{
    public class ReportFolder
    {
        private readonly string folder;
        private List<Definition.Serializer_Page> pages = new List<Definition.Serializer_Page>();
        public string Key { get; }

        public ReportFolder(string folder, string key)
        {
            this.folder = folder;
            Key = key;
        }

        public bool Check(string key)
        {
            return key == Key;
        }

        /// <summary>
        /// The JSON list of the folder's reports.
        /// </summary>
        public string FileList()
        {
            return new JavaScriptSerializer().Serialize(Directory.GetFiles(folder, "*.rpt")
                .Select(f => new Definition.Report_File { file_shorthand = Path.GetFileName(f) }).ToList());
        }

        /// <summary>
        /// The report file as Base64; only names inside the folder are read.
        /// </summary>
        public string Content(string file)
        {
            return Convert.ToBase64String(File.ReadAllBytes(Path.Combine(folder, Path.GetFileName(file))));
        }

        /// <summary>
        /// Reads the report's pages and answers how many there are.
        /// </summary>
        public int Generate(string file)
        {
            pages = Serializer.XmlToObject(pages, Path.Combine(folder, Path.GetFileName(file)));
            return pages.Count;
        }

        /// <summary>
        /// One generated page as XML, GZip-compressed and Base64-encoded.
        /// </summary>
        public string Page(int index)
        {
            StringWriter xml = new StringWriter();
            new XmlSerializer(typeof(Definition.Serializer_Page)).Serialize(xml, pages[index]);
            MemoryStream zipped = new MemoryStream();
            using (GZipStream zip = new GZipStream(zipped, CompressionMode.Compress))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(xml.ToString());
                zip.Write(bytes, 0, bytes.Length);
            }
            return Convert.ToBase64String(zipped.ToArray());
        }
    }
}
