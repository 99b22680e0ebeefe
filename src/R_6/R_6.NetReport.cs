/*
 * Fetches a report's serialized pages from a server, through either a web service or a socket
 * client, one page per request, and converts them into Preview_Pages with
 * Preview_LoadReport.SerializerToPages. Both paths first clear the page lists, open a progress
 * dialog through ShowTipsBox if enabled, and ask for a page count. They then request pages 0 to
 * count - 1, unzip each XML payload and deserialize it. The socket path relies on the receive side
 * writing each reply into Socket_Message, and it polls that field from the calling thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace R_6
{
    public class Preview_NetReport
    {
        /// <summary>
        /// Filled in by the socket receive side. The request loops below wait until it is
        /// non-empty, for ten seconds at most.
        /// </summary>
        public static volatile string Socket_Message;
        
        /// <summary>
        /// Created by ShowTipsBox and only touched while Definition.Show_Progress is true.
        /// </summary>
        public static Preview_Progress preview_Progress;


        /// <summary>
        /// 通过WebService方式获取服务器生成的预览页面
        /// </summary>
        /// <param name="_key">报表填报Key值</param>
        /// <param name="_file">报表文件地址</param>
        public static void Report_WebServiceGeneration(string _key,string _file)
        {
            Definition.Preview_Pages.Clear();
            Definition.Serializer_Pages.Clear();
            ShowTipsBox();
            // The key and file path are joined with Definition.Separator into one argument. The
            // reply must be a plain integer, or int.Parse throws.
            int Pages_Num = int.Parse(R6_WebService.Run_ServiceOption("Generate_Reports", new object[] { _key + Definition.Separator + _file }));
            
            for (int i = 0; i < Pages_Num; i++)
            {
                Definition.Serializer_Page _Serializer_page = new Definition.Serializer_Page();

               // Each page arrives zipped and is unzipped to XML text before deserialization.
               _Serializer_page = Serializer.XmlStrToObject(_Serializer_page, Definition.UnzipString(R6_WebService.Run_ServiceOption("Send_Report", new object[] { i })));

               Definition.Serializer_Pages.Add(_Serializer_page);

                if (Definition.Show_Progress)
                {
                    // Example: the third of ten pages shows "3 / 10".
                    preview_Progress.label.Word = ("服务器正在生成报表预览数据 ...  "+(i+1).ToString()) + " / " + Pages_Num;
                }
                
                // DoEvents keeps the dialog updating between requests.
                Application.DoEvents();
            }
            if (Definition.Show_Progress)
            {
                preview_Progress.progressForm.Form_Close();
            }

            // The conversion runs once, after all pages have arrived.
            Preview_LoadReport.SerializerToPages();
        }

        /// <summary>
        /// 通过Socket方式获取服务器生成的预览页面
        /// </summary>
        /// <param name="_key">报表填报Key值</param>
        /// <param name="_file">报表文件地址</param>
        public static void Report_SocketGeneration(string _key, string _file) 
        {
            Definition.Preview_Pages.Clear();
            Definition.Serializer_Pages.Clear();
            ShowTipsBox();        
            // Cleared before sending so that a reply left from an earlier request cannot end the
            // wait at once.
            Socket_Message = null;
            R6_Socketcs.Ws_Client.Send(StringEncrypt.Encrypt("USER_GETFILEPAGE." + Definition.Separator + Definition.Socket_Key + Definition.Separator + Definition.Socket_File));//发送信息进到服务器接收信息
            // Waits with no message pumping until another thread sets Socket_Message; after ten
            // seconds with no reply it throws.
            DateTime wait = DateTime.Now.AddSeconds(10);
            while (true)
            {
                if (!String.IsNullOrEmpty(Socket_Message))//直到socket_message不为空的时候执行下面的操作
                {
                    break;
                }
                if (DateTime.Now > wait) throw new TimeoutException();
                // Polling every 10 ms gives roughly 1000 checks before the timeout.
                System.Threading.Thread.Sleep(10);
            }
            // After splitting the reply on Definition.Separator, field 1 is the page count.
            string[] _data = Socket_Message.Split(new string[] { Definition.Separator }, StringSplitOptions.None);
            int Pages_Num = int.Parse(_data[1]);
            for (int i = 0; i < Pages_Num; i++)
            {
                Socket_Message = null;
                // Each page is requested by its index, under the same key.
                R6_Socketcs.Ws_Client.Send(StringEncrypt.Encrypt("USER_GETFILERECORD."+Definition.Separator+Definition.Socket_Key+Definition.Separator+i));//发送信息进到服务器接收信息
                wait = DateTime.Now.AddSeconds(10);
                while (true)
                {
                    if (!String.IsNullOrEmpty(Socket_Message))//直到socket_message不为空的时候执行下面的操作
                    {
                        break;
                    }
                    if (DateTime.Now > wait) throw new TimeoutException();
                    System.Threading.Thread.Sleep(10);
                }
                // Field 1 of a page reply is the zipped XML of that page.
                string[] _info = Socket_Message.Split(new string[] { Definition.Separator }, StringSplitOptions.None);
                Definition.Serializer_Page _Serializer_page = new Definition.Serializer_Page();
                _Serializer_page = Serializer.XmlStrToObject(_Serializer_page, Definition.UnzipString(_info[1]));
                Definition.Serializer_Pages.Add(_Serializer_page);
                if (Definition.Show_Progress)
                {
                    preview_Progress.label.Word = ("服务器正在生成报表预览数据 ...  " + (i + 1).ToString()) + " / " + Pages_Num;
                }
                Application.DoEvents();
            }
            if (Definition.Show_Progress)
            {
                preview_Progress.progressForm.Form_Close();
            }
            Preview_LoadReport.SerializerToPages();
        }
        
        /// <summary>
        /// Opens the progress dialog with a waiting message and the bar hidden, since the page
        /// count is not known yet, and does nothing when Show_Progress is false. The location
        /// passed in is used by Preview_Progress.Show only when progress_type is 2.
        /// </summary>
        public static void ShowTipsBox()
        {
            if (Definition.Show_Progress)
            {
                preview_Progress = new Preview_Progress();
                if (Definition.Preview_Embedded)
                {
                    preview_Progress.Show(Preview_Show.progress_point);                   
                }
                else
                {
                    preview_Progress.Show(new Point());
                }
                preview_Progress.label.Word = "服务器正在生成报表预览数据，请等待 ...";
                preview_Progress.label.Label.Location = new Point(30, 33);
                preview_Progress.label.Label.ForeColor = Color.Black;
                preview_Progress.progressBar.Visible = false;
                Application.DoEvents();
            }
        }
    }
}
