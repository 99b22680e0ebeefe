/*
 * Checks the program's encoding helpers on their own, outside the designer collection.
 * StringEncrypt must round-trip text under its default key and a supplied key, and give null or
 * empty input back as it came. Serializer and Definition.UnzipString must read a page that was
 * XML-serialized, gzipped and base64-encoded. Barcode.DrawBarcode must draw bars, or a 1 px wide
 * blank image for empty text.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Text;
using R_6;
using Xunit;

namespace R6.Tests
{
    public class EncodingTests
    {
        [Fact]
        public void PasswordsRoundTripAndNullOrEmptyPassThrough()
        {
            string cipher = StringEncrypt.Encrypt("密码 secret");
            Assert.NotEqual("密码 secret", cipher);
            Assert.Equal("密码 secret", StringEncrypt.Decrypt(cipher));
            Assert.Null(StringEncrypt.Encrypt(null));
            // Null and empty input come back unchanged instead of raising an error.
            Assert.Equal("", StringEncrypt.Decrypt(""));
        }

        [Fact]
        public void TextUnderAnotherKeyDoesNotDecrypt()
        {
            string cipher = StringEncrypt.Encrypt("[{\"file_shorthand\":\"a.rpt\"}]", "server-key", Encoding.Default);
            Assert.Equal("[{\"file_shorthand\":\"a.rpt\"}]", StringEncrypt.Decrypt(cipher, "server-key", Encoding.Default));
            // With the wrong key, either decryption or the JSON read of its output must throw.
            Assert.ThrowsAny<Exception>(() => Serializer.JsonToObject<System.Collections.Generic.List<Definition.Report_File>>(StringEncrypt.Decrypt(cipher, "wrong-key", Encoding.Default)));
        }

        [Fact]
        public void ServerPageIsUnzippedAndReadAndBadXmlThrows()
        {
            string xml;
            using (StringWriter writer = new StringWriter())
            {
                new System.Xml.Serialization.XmlSerializer(typeof(Definition.Serializer_Page)).Serialize(writer, new Definition.Serializer_Page { Name = "报表页 - 1" });
                xml = writer.ToString();
            }
            MemoryStream zipped = new MemoryStream();
            // Disposing the GZipStream before calling ToArray writes the gzip trailer, so the
            // bytes form a complete stream.
            using (GZipStream zip = new GZipStream(zipped, CompressionMode.Compress))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(xml);
                zip.Write(bytes, 0, bytes.Length);
            }

            Definition.Serializer_Page page = Serializer.XmlStrToObject(new Definition.Serializer_Page(), Definition.UnzipString(Convert.ToBase64String(zipped.ToArray())));

            Assert.Equal("报表页 - 1", page.Name);
            // Truncated XML is expected to throw InvalidOperationException from the XML read.
            Assert.ThrowsAny<InvalidOperationException>(() => Serializer.XmlStrToObject(page, "<Serializer_Page><Name>"));
        }

        [Fact]
        public void BarcodeDrawsBarsAndEmptyTextGivesABlankImage()
        {
            Bitmap bars = Barcode.DrawBarcode("R6-0001", code_options.none, Color.Black);
            Assert.True(bars.Width > 50);
            // The first column at row 10 is expected to be a black bar.
            Assert.Equal(Color.Black.ToArgb(), bars.GetPixel(0, 10).ToArgb());
            Assert.Equal(1, Barcode.DrawBarcode("", code_options.none, Color.Black).Width);
        }
    }
}
