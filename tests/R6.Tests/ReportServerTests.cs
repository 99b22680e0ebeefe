/*
 * Starts a web service host and a socket host once, over a temporary folder holding one saved
 * two-page report, then exercises both protocols directly and through the designer's server
 * dialogs. The lazy Folder does all setup the first time a test constructor reads it, so every
 * test in the class shares one pair of servers on port 8731. Direct tests decompress each returned
 * page string, deserialize it into Definition.Serializer_Pages and convert it with
 * Preview_LoadReport.SerializerToPages before checking Definition.Preview_Pages. Socket replies
 * land in static fields that Ask and AskPage clear before sending and poll afterwards, so requests
 * must not overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using R_6;
using R6Stubs;
using Xunit;

namespace R6.Tests
{
    /// <summary>
    /// The report server's two protocols, through the stand-ins in stubs/ on 127.0.0.1, serving a
    /// folder that holds one two-page report, sales.rpt.
    /// </summary>
    [Collection("Designer")]
    public class ReportServerTests
    {
        private const string Key = "key-1";
        private const int Port = 8731;
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode runs this factory at most once, even if constructors
        /// race, so the report is built and the hosts are started a single time.
        /// </summary>
        private static readonly Lazy<string> Folder = new Lazy<string>(() =>
        {
            string folder = Path.Combine(Path.GetTempPath(), "r6_reports_" + Definition.Get_Guid());
            Directory.CreateDirectory(folder);
            Ui.NewReport();
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            // This text is what later assertions read back from the first page, proving element
            // content survives each round trip.
            Ui.Page.PageElements[0].Field_Text = "合计";
            // The later assertions expect two pages, and this click is the only step here that can
            // add the second one.
            Ui.Click(R6_PageListManage.info.Controls["PAGE_NEW"]);
            // The file must be on disk before the hosts start, so the first report listing already
            // contains it.
            R6_Serializer.Save_Serializer(Path.Combine(folder, "sales.rpt"));
            WebServiceHost.Start(Port, Key, folder);
            SocketHost.Start(Key, folder);
            return folder;
        });

        public ReportServerTests()
        {
            // Reading Value forces the setup to finish before any test body runs.
            Assert.NotNull(Folder.Value);
        }

        [Fact]
        public void WebServiceChecksTheKeyListsReportsAndSendsTheirPages()
        {
            R6_WebService.Get_Service("http://127.0.0.1:" + Port + "/");
            // Check_Link replies with the strings "True" or "False", not a bool.
            Assert.Equal("True", R6_WebService.Run_ServiceOption("Check_Link", new object[] { Key }));
            Assert.Equal("False", R6_WebService.Run_ServiceOption("Check_Link", new object[] { "wrong" }));
            // The report list arrives encrypted with the shared key and is decrypted with
            // Encoding.Default before it is parsed as JSON.
            string list = StringEncrypt.Decrypt(R6_WebService.Run_ServiceOption("Get_ReportFiles", null), Key, Encoding.Default);
            Assert.Equal(new[] { "sales.rpt" }, Serializer.JsonToObject<List<Definition.Report_File>>(list).Select(f => f.file_shorthand));

            // The chain of Preview_NetReport.Report_WebServiceGeneration, whose progress box
            // needs the WPF-bound Preview_Show.
            int count = int.Parse(R6_WebService.Run_ServiceOption("Generate_Reports", new object[] { Key + Definition.Separator + "sales.rpt" }));
            // Both lists are static and shared across tests; clearing them keeps pages from an
            // earlier test from inflating the count of 2.
            Definition.Serializer_Pages.Clear();
            Definition.Preview_Pages.Clear();
            // Pages are fetched by zero-based index, so a count of 2 requests indices 0 and 1.
            for (int i = 0; i < count; i++)
                Definition.Serializer_Pages.Add(Serializer.XmlStrToObject(new Definition.Serializer_Page(), Definition.UnzipString(R6_WebService.Run_ServiceOption("Send_Report", new object[] { i }))));
            Preview_LoadReport.SerializerToPages();

            Assert.Equal(2, Definition.Preview_Pages.Count);
            Assert.Equal("合计", Definition.Preview_Pages[0].PageElements[0].Field_Text);
            // The same request with a wrong key must fail with an exception.
            Assert.ThrowsAny<Exception>(() => R6_WebService.Run_ServiceOption("Generate_Reports", new object[] { "wrong" + Definition.Separator + "sales.rpt" }));
        }

        [Fact]
        public void SocketServerChecksTheKeyAndSendsTheReportPages()
        {
            // Ask and AskPage send through R6_Socketcs.Ws_Client, so this connection has to
            // succeed first.
            Assert.True(R6_Socketcs.Connect_Server("127.0.0.1"));
            Assert.Equal("No_Link", Ask("USER_CONNECTION." + Definition.Separator + "wrong"));
            Assert.Equal("Normal_Link", Ask("USER_CONNECTION." + Definition.Separator + Key));

            // The chain of Preview_NetReport.Report_SocketGeneration, whose progress box needs
            // the WPF-bound Preview_Show; replies arrive through the client's own receive side.
            string[] reply = AskPage("USER_GETFILEPAGE." + Definition.Separator + Key + Definition.Separator + "sales.rpt");
            // Field 0 of the reply names the message kind and field 1 carries the page count.
            Assert.Equal("TRANSFER_REPORT_PAGE.", reply[0]);
            Definition.Serializer_Pages.Clear();
            Definition.Preview_Pages.Clear();
            for (int i = 0; i < int.Parse(reply[1]); i++)
                Definition.Serializer_Pages.Add(Serializer.XmlStrToObject(new Definition.Serializer_Page(),
                    Definition.UnzipString(AskPage("USER_GETFILERECORD." + Definition.Separator + Key + Definition.Separator + i)[1])));
            Preview_LoadReport.SerializerToPages();

            Assert.Equal(2, Definition.Preview_Pages.Count);
            Assert.Equal("合计", Definition.Preview_Pages[0].PageElements[0].Field_Text);
        }

        [Fact]
        public void DesignerOpensAReportFromTheWebServiceReadOnly()
        {
            // The web service takes a full URL while the socket dialog takes a bare host address.
            OpenFromServer(() => new R6_WebService().Show(), "http://127.0.0.1:" + Port + "/");
            Assert.True(Definition.WebService_Flag);
            Assert.Equal("sales.rpt", Definition.WebService_File);
        }

        [Fact]
        public void DesignerOpensAReportFromTheSocketServerReadOnly()
        {
            OpenFromServer(() => new R6_Socketcs().Show(), "127.0.0.1");
            Assert.True(Definition.Socket_Flag);
            Assert.Equal("sales.rpt", Definition.Socket_File);
        }

        /// <summary>
        /// A report the server cannot send: the web service's reading box closes again, and the
        /// socket dialog stops waiting for the reply that never comes.
        /// </summary>
        [Fact]
        public void AReportTheServerCannotSendLeavesNoReadingBoxAndNoEndlessWait()
        {
            ApplyMissingReport(() => new R6_WebService().Show(), "http://127.0.0.1:" + Port + "/");
            // No open form may still hold a control whose text starts with the reading prompt.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => Ui.Find(f, c => c.Text.StartsWith("正在读取报表数据")) != null);
            ApplyMissingReport(() => new R6_Socketcs().Show(), "127.0.0.1");
            // Socket_Flag is set only when a report was opened from the socket server, so it must
            // stay false here.
            Assert.False(Definition.Socket_Flag);
        }

        /// <summary>
        /// Fills the server dialog with a valid address and key but the name gone.rpt, which is not
        /// in the served folder, then applies the settings.
        /// </summary>
        private static void ApplyMissingReport(Action show, string address)
        {
            Ui.NewReport();
            Ui.OnNextDialog(form =>
            {
                // The dialog's text boxes are told apart only by their Y position: 35 is the
                // address, 70 the key and 135 the report name.
                Ui.Find(form, c => c is TextBox && c.Location.Y == 35).Text = address;
                Ui.Find(form, c => c is TextBox && c.Location.Y == 70).Text = Key;
                Ui.Find(form, c => c is TextBox && c.Location.Y == 135).Text = "gone.rpt";
                Ui.Click(Ui.Find(form, c => c.Text == "[      应用设置 ]"));
                form.Close();
            });
            show();
        }

        /// <summary>
        /// In the server dialog: a wrong key lists no reports; the right key lists sales.rpt,
        /// which is then opened into the designer with its two pages.
        /// </summary>
        private static void OpenFromServer(Action show, string address)
        {
            Ui.NewReport();
            Ui.OnNextDialog(form =>
            {
                Control name = Ui.Find(form, c => c is TextBox && c.Location.Y == 135);
                Ui.Find(form, c => c is TextBox && c.Location.Y == 35).Text = address;
                Control key = Ui.Find(form, c => c is TextBox && c.Location.Y == 70);
                key.Text = "wrong";
                Control list = Ui.Find(form, c => c.Text == "◥");
                // Clicking the ◥ control makes the dialog request the report list with the key
                // currently typed in.
                Ui.Raise(list, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                // With the wrong key the list stays empty.
                Assert.Empty(Definition.report_Files);
                key.Text = Key;
                Ui.Raise(list, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                Assert.Equal("sales.rpt", Definition.report_Files.Single().file_shorthand);
                name.Text = "sales.rpt";
                Ui.Click(Ui.Find(form, c => c.Text == "[      应用设置 ]"));
            });
            show();
            Assert.Equal(2, Definition.Pages.Count);
            Assert.Equal("合计", Definition.Pages[0].PageElements[0].Field_Text);
            // A disabled first menu entry is how read-only opening is checked.
            Assert.False(R6_PageListManage.Menu_Item.menuEnable[0]);
        }

        private static string[] AskPage(string message)
        {
            // Clearing the field first means the wait below can only end on a new reply, not on
            // one left over from an earlier request.
            Preview_NetReport.Socket_Message = null;
            R6_Socketcs.Ws_Client.Send(StringEncrypt.Encrypt(message));
            Ui.WaitFor(() => Preview_NetReport.Socket_Message != null);
            // StringSplitOptions.None keeps empty fields, so field positions stay fixed.
            return Preview_NetReport.Socket_Message.Split(new[] { Definition.Separator }, StringSplitOptions.None);
        }

        private static string Ask(string message)
        {
            // Connection replies arrive in R6_Socketcs.Check, while page replies arrive in
            // Preview_NetReport.Socket_Message.
            R6_Socketcs.Check = null;
            R6_Socketcs.Ws_Client.Send(StringEncrypt.Encrypt(message));
            Ui.WaitFor(() => R6_Socketcs.Check != null);
            return R6_Socketcs.Check;
        }
    }
}
