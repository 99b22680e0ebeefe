// Stand-in for the report server's socket service: a WebSocket server at ws://127.0.0.1:9999/FServer
// answering the designer's and previewer's messages over the .rpt files of a folder. Every message
// is text encrypted with StringEncrypt's own key; its fields are joined by Definition.Separator.
// Usage: mono SocketServer.exe <key> <folder>
using System;
using System.Threading;
using R_6;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace R6Stubs
{
    public class FServer : WebSocketBehavior
    {
        internal static ReportFolder Folder;

        /// <summary>
        /// Each request carries the key in its second field; a wrong key or an unknown request
        /// answers No_Link.
        /// </summary>
        protected override void OnMessage(MessageEventArgs e)
        {
            string[] request = StringEncrypt.Decrypt(e.Data).Split(new[] { Definition.Separator }, StringSplitOptions.None);
            string s = Definition.Separator;
            string reply = "No_Link";
            if (request.Length > 1 && Folder.Check(request[1]))
            {
                switch (request[0])
                {
                    case "USER_CONNECTION.": reply = "Normal_Link"; break;
                    case "USER_GETFILESLIST.": reply = "TRANSFER_FILES_LIST." + s + Folder.FileList(); break;
                    case "USER_GETFILECONTENT.": reply = "TRANSFER_FILES_CONTENT." + s + Folder.Content(request[2]); break;
                    case "USER_GETFILEPAGE.": reply = "TRANSFER_REPORT_PAGE." + s + Folder.Generate(request[2]); break;
                    case "USER_GETFILERECORD.": reply = "TRANSFER_REPORT_PAGE." + s + Folder.Page(int.Parse(request[2])); break;
                }
            }
            Send(StringEncrypt.Encrypt(reply));
        }
    }

    public static class SocketHost
    {
        public static WebSocketServer Start(string key, string folder)
        {
            FServer.Folder = new ReportFolder(folder, key);
            WebSocketServer server = new WebSocketServer("ws://127.0.0.1:9999");
            server.AddWebSocketService<FServer>("/FServer");
            server.Start();
            return server;
        }

        public static void Main(string[] args)
        {
            Start(args[0], args[1]);
            Console.WriteLine("Report socket stand-in on ws://127.0.0.1:9999/FServer");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
