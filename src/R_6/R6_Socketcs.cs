/*
 * Builds a WinForms dialog that fetches a report file from a WebSocket server, and runs the
 * request and reply exchange behind its three actions: listing server files, testing the key and
 * downloading the chosen file. Each action sends an encrypted command string over the shared
 * static Ws_Client. It then polls the static Check field, which ws_OnMessage fills on the socket's
 * callback when a reply arrives. Definition.Socket_Flag records whether a link has been verified;
 * while it is false, each action first opens a fresh connection, and every failure path clears it.
 * Show must run before any handler, because it creates the text boxes and buttons they read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using solteLix;
using WebSocketSharp;

namespace R_6
{
    public class R6_Socketcs
    {
        /// <summary>
        /// Dialog host; Show adds every control to its form_panel before calling Create.
        /// </summary>
        ConextDialog Form_Socket = new ConextDialog();   //窗体
        /// <summary>
        /// Index 0 holds the server address typed by the user. Index 1 holds the report file name;
        /// it is read-only, so only the file menu fills it.
        /// </summary>
        public  ConextInputBox[ ] TextBoxes  =  new ConextInputBox[2]; //文本框
        /// <summary>
        /// Connection key; its text is appended to every command sent to the server.
        /// </summary>
        TextBox keyTextBox;
        /// <summary>
        /// Reassigned for each button in Show, so it ends up as the test button; every tooltip in
        /// this class is anchored to its label.
        /// </summary>
        private static ConextTextBtn conextTextBtn;
        public  ContextMenuStrip Files_Menu =  new ContextMenuStrip();  //右键菜单
        private static ToolTip ToolTips_Test = new ToolTip();   //设置工具
        /// <summary>
        /// Reply slot shared between the socket callback thread and the UI handlers; it is volatile
        /// so the polling loops see the callback's write. Handlers set it to null before sending,
        /// so an older reply cannot end the wait.
        /// </summary>
        public static volatile string Check;
        /// <summary>
        /// Single client shared by every handler and replaced by Connect_Server on each reconnect.
        /// </summary>
        public static WebSocket Ws_Client;

        /** 显示 Socket 界面 **/
        public void Show()
        {
            PictureBoxEx conextPic = new PictureBoxEx { Size = new Size(20, 20), Location = new Point(15, 4), Image = Resource.socket, BackColor = Color.Transparent };
            Form_Socket.form_panel.Controls.Add(conextPic);

            ConextLabel conextLabel = new ConextLabel();
            conextLabel.Put(Form_Socket.form_panel, "Socket 连接 (样例：127.0.0.1)", new Point(40, 6));//端口固定，IP 根据实际修改.

            keyTextBox = new TextBox();
            keyTextBox.Size = new Size(180, 55);
            keyTextBox.PasswordChar ='●';
            keyTextBox.Location = new Point(100, 70);
            keyTextBox.BackColor =  Color.FromArgb(230, 230, 230);
            keyTextBox.BorderStyle = BorderStyle.None;
            keyTextBox.Multiline = true;
            keyTextBox.Font = Definition.SYSTEM_FONT;
            keyTextBox.ForeColor = Color.Salmon;
            Form_Socket.form_panel.Controls.Add(keyTextBox);

            ConextTextBtn filesBtn = new ConextTextBtn();
            filesBtn.BackColor = Color.FromArgb(220, 220, 220);
            // The small button beside the report box opens the server file menu through
            // Files_Click.
            filesBtn.Put(Form_Socket.form_panel, 0, new Point(265, 136), "◥", Files_Click, null, true, false);

            for (int i = 0; i < 2; i++)
            {
                TextBoxes[i] =  new ConextInputBox();
                TextBoxes[i].FontColor = Color.Salmon;
                TextBoxes[i].backColor = Color.WhiteSmoke;
                // The address box is 180 wide; the file box is 160 so that the menu button at x
                // 265 fits just past its right edge at 260.
                var w = i == 0 ? 180 : 160;
                // Rows sit at y 35 and 135, lining up with the first and third labels placed below
                // at 35 + i*50; the key box at y 70 sits between them.
                TextBoxes[i].Put(Form_Socket.form_panel, new Size(w, 22), new Point(100, 35 + i * 100));//链接地址, 文件名
            }

            TextBoxes[1].ReadOnly = true;

            string[] lab = new string[] { "链接地址：", "连接密钥：", "选择报表：" };
            for (int i = 0; i < 3; i++)
            {
                ConextLabel conextlab = new ConextLabel();
                conextlab.foreColor = Color.FromArgb(95, 95, 95);
                conextlab.Put(Form_Socket.form_panel, lab[i], new Point(35, 35 + i * 50));
            }

            string[] tt = new string[] { "[      应用设置 ]", "[      取消 ]" };
            Bitmap[] bitmap = new Bitmap[] { Resource.apply, Resource.Cancel_ };
            for (int i = 0; i < 2; i++)
            {
                PictureBoxEx picture = new PictureBoxEx { Size = new Size(20, 20), Location = new Point(155 + i * 95, 175), Image = bitmap[i] };
                Form_Socket.form_panel.Controls.Add(picture);

                conextTextBtn = new ConextTextBtn();
                conextTextBtn.fontColor = Color.FromArgb(95, 95, 95);
                conextTextBtn.MenuColor = Color.Black;
                // i gives 0 for apply and 1 for cancel, the values Accept_Click reads back from
                // the sender's Tag.
                conextTextBtn.Put(Form_Socket.form_panel, i, new Point(145 + i * 95, 175), tt[i], Accept_Click, null, true, true);
            }
            PictureBoxEx conextPic1 = new PictureBoxEx { Size = new Size(20, 20), Location = new Point(45, 175), Image = Resource.test };
            Form_Socket.form_panel.Controls.Add(conextPic1);

            conextTextBtn = new ConextTextBtn();
            conextTextBtn.fontColor = Color.FromArgb(95, 95, 95);
            conextTextBtn.MenuColor = Color.Black;
            // Index 2 routes the test button through the same Accept_Click handler.
            conextTextBtn.Put(Form_Socket.form_panel, 2, new Point(35, 175), "[      连接测试 ]", Accept_Click, null, true, true);


            Files_Menu = new ContextMenuStrip { ImageScalingSize = new Size(20, 20), Font = Definition.SYSTEM_FONT, };
            // Create comes last so the dialog opens with all controls in place, positioned
            // relative to the main form's location.
            Form_Socket.Create(FormStartPosition.Manual, new Size(318, 200), new Point(Definition.FormPoint.X + 305, Definition.FormPoint.Y + 95), null, 0, true, true, 0.97, "FormDialog");
        }

        /**  接受按钮  **/
        private void Accept_Click(object sender, EventArgs e)
        {
            // Tag 0 applies (downloads the chosen report), 1 cancels and 2 tests the key; the cast
            // needs every sender's Tag to hold a boxed int.
            Control picButton = (Control)sender;
            if ((int)(picButton.Tag) == 0)
            {
                // Downloading needs an address, a key and a file name; a missing value aborts
                // before any network traffic.
                if (string.IsNullOrEmpty(TextBoxes[0].Value) || string.IsNullOrEmpty(keyTextBox.Text))
                {
                    Definition.Socket_Flag = false;
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，必须输入链接地址和连接密钥！", 2500);
                    return;
                }
                if (string.IsNullOrEmpty(TextBoxes[1].Value))
                {
                    Definition.Socket_Flag = false;
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "在 \"选择报表\" 中选择报表文件！", 2500);
                    return;
                }
                // Cleared before sending so that only a reply to this request ends the wait below.
                Check = null;
                try
                {
                    if (!Definition.Socket_Flag)
                    {
                        // Because the client is nulled first, a failure in Connect_Server before
                        // it assigns a new client makes the Send below throw, and the catch
                        // reports the error.
                        Ws_Client = null;
                        Connect_Server(TextBoxes[0].Value);
                        // Request format: command, key and file name joined by
                        // Definition.Separator, then encrypted as one string.
                        Ws_Client.Send(StringEncrypt.Encrypt("USER_GETFILECONTENT." + Definition.Separator + keyTextBox.Text+ Definition.Separator + TextBoxes[1].Value));
                    }
                    else
                    {
                        Ws_Client.Send(StringEncrypt.Encrypt("USER_GETFILECONTENT." + Definition.Separator + keyTextBox.Text + Definition.Separator + TextBoxes[1].Value));
                    }
                }
                catch
                {
                    Definition.Socket_Flag = false;
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，检查服务端状态或地址、密钥是否正确！", 2500);
                    return;
                }
                // Waits up to 10 seconds, checking every 10 ms, for ws_OnMessage to store a reply;
                // this handler does not return during the wait.
                DateTime wait = DateTime.Now.AddSeconds(10);
                while (true)
                {
                    if (!string.IsNullOrEmpty(Check)) { break; }
                    if (DateTime.Now > wait) { Definition.Socket_Flag = false; TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，检查服务端状态或地址、密钥是否正确！", 2500); return; }
                    System.Threading.Thread.Sleep(10);
                }
                // The server answers "No_Link" when it rejects the key.
                if (Check == "No_Link")
                {
                    Definition.Socket_Flag = false;
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "校验错误，检查密钥是否正确！", 2500);
                    return;
                }
                // A content reply splits into the command token and, at index 1, the file as a
                // Base64 string.
                string[] mes = Check.Split(new string[] { Definition.Separator }, StringSplitOptions.None);
                if (mes[0] == "TRANSFER_FILES_CONTENT.")
                {
                    // When the current report already came from the server or a web service, the
                    // change flag is cleared so no save prompt appears.
                    if (Definition.WebService_Flag || Definition.Socket_Flag)
                    {
                        Definition.ReportChange_Flag = false;
                    }
                    if (Definition.ReportChange_Flag)
                    {
                        //提示保存当前报表数据，是，保存否则不保存
                        Bitmap qbmp = new Bitmap(65, 65);
                        ConextDrawText dt = new ConextDrawText();
                        dt.DrawFontAwesome(qbmp, ConextFontAwesome.Type.ExclamationTriangle, 65, Color.Salmon, new Point(0, 0), false);
                        //提示对话
                        R6_MessageBox m_find = new R6_MessageBox();
                        int ShowFindDlg = m_find.Show(new Size(310, 90), new Point((Definition.FormPoint.X + (Definition.FormSize.Width - 310) / 2), (Definition.FormPoint.Y + (Definition.FormSize.Height - 90) / 2)), qbmp, new Point(10, 17), new Size(65, 65), "报表内容已改变，是否保存当前报表 ？", new Point(75, 35), Color.Black);
                        // -1 abandons the download. A positive result saves the current report and
                        // also stops here, so the user must apply again to load the new one. Any
                        // other result continues without saving.
                        if (ShowFindDlg == -1) { return; }
                        if (ShowFindDlg > 0)
                        {
                            R6_Serializer.Save_Report();
                            return;
                        }
                    }
                    ConextDialog wating = new ConextDialog();
                    ConextLabel conextLabel = new ConextLabel();
                    conextLabel.Put(wating.form_panel, "正在读取报表数据，以及配置报表数据链接 . . .", new Point(30, 38));
                    wating.Create(FormStartPosition.Manual, new Size(310, 90), new Point((Definition.FormPoint.X + (Definition.FormSize.Width - 310) / 2), (Definition.FormPoint.Y + (Definition.FormSize.Height - 90) / 2)), null, 1, true, false, 0.97, "FormDialog");
                    // Lets the waiting dialog paint before the blocking file work below.
                    Application.DoEvents();
                    Definition.Socket_Flag = true;
                    // Downloaded reports are written under a Temporary_Report folder in the
                    // current working directory, which is created on first use.
                    string filepath = Directory.GetCurrentDirectory() + "\\Temporary_Report\\";
                    if (!Directory.Exists(filepath))
                    {
                        Directory.CreateDirectory(filepath);
                    }
                    string reportPath = Path.GetFullPath(Path.Combine(filepath, TextBoxes[1].Value));
                    // The combined path must still lie inside that folder. For example, a file
                    // name of "..\x" resolves to the folder's parent and is rejected with the
                    // read-error tooltip.
                    if (!reportPath.StartsWith(Path.GetFullPath(filepath), StringComparison.OrdinalIgnoreCase))
                    {
                        wating.Form_Close();
                        TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "读取文件错误，检查报表文件是否损坏！", 180, -25, 2500);
                        return;
                    }
                    // Any older copy is removed before the Base64 payload is decoded into the
                    // file.
                    File.Delete(reportPath);
                    Definition.Base64StringToFile(mes[1], reportPath);
                    // The main title changes only when the file loads. A failed load closes the
                    // waiting dialog, and Socket_Flag stays true as set above.
                    if (R6_Serializer.Load_Serializer(reportPath))
                    {
                        R6_Initialize.Title_Label.Text = "✎ SOCKET-FILE ✎ " + TextBoxes[1].Value + "    ✎ CREAT-TIME ✎ " + DateTime.Now.ToString() + "  ✎";
                    }
                    else
                    {
                        wating.Form_Close();
                        TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "读取文件错误，检查报表文件是否损坏！", 180, -25, 2500);
                        return;
                    }
                    // After a successful load the link is recorded as the active source: the key
                    // and file name are kept in Definition, and the toolbar state is refreshed.
                    Definition.Socket_Flag = true;
                    Definition.WebService_Flag = false;
                    Definition.ReportChange_Flag = false;
                    Definition.Socket_Key = keyTextBox.Text;
                    Definition.Socket_File = TextBoxes[1].Value;
                    R6_ToolBar.Set_MenuState();
                    wating.Form_Close();
                }
                else
                {
                    // Any other reply token counts as a failed transfer.
                    Definition.Socket_Flag = false;
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "传输失败，检查服务端状态！", 2500);
                    return;
                }
                // The dialog closes only after a successful load; every failure path above returns
                // and leaves it open for another try.
                Form_Socket.Form_Close();
            }
            if ((int)(picButton.Tag) == 1)
            {
                Form_Socket.Form_Close();
            }
            //测试
            if ((int)(picButton.Tag) == 2)
            {
                // Testing needs only an address and a key.
                if (string.IsNullOrEmpty(TextBoxes[0].Value) || string.IsNullOrEmpty(keyTextBox.Text))
                {
                    Definition.Socket_Flag = false;
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，必须输入链接地址和连接密钥！", 70, -30, 2500);
                    return;
                }
                Check = null;
                try
                {
                    if (!Definition.Socket_Flag)
                    {
                        Ws_Client = null;
                        Connect_Server(TextBoxes[0].Value);
                        // A test sends just the command and the key.
                        Ws_Client.Send(StringEncrypt.Encrypt("USER_CONNECTION." + Definition.Separator + keyTextBox.Text));
                    }
                    else
                    {
                        Ws_Client.Send(StringEncrypt.Encrypt("USER_CONNECTION." + Definition.Separator + keyTextBox.Text));
                    }
                }
                catch
                {
                    Definition.Socket_Flag = false;
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，检查服务端状态或地址、密钥是否正确！", 70, -30, 2500);
                    return;
                }
                DateTime wait = DateTime.Now.AddSeconds(10);
                while (true)
                {
                    if (!string.IsNullOrEmpty(Check)) { break; }
                    if (DateTime.Now > wait) { Definition.Socket_Flag = false; TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，检查服务端状态或地址、密钥是否正确！", 70, -30, 2500); return; }
                    System.Threading.Thread.Sleep(10);
                }
                if (Check == "No_Link")
                {
                    Definition.Socket_Flag = false;
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "校验错误，检查密钥是否正确！", 70, -30, 2500);
                }
                else if (Check == "Normal_Link")
                {
                    Definition.Socket_Flag = true;
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "正确链接，在 \"选择报表\" 中确定报表 .", 70, -30, 2500);
                }
            }
        }

        /** 选择文件 **/
        private void Files_Click(object sender, MouseEventArgs e)
        {
            // Both lists are emptied first so that a failed request leaves no stale entries.
            Definition.report_Files.Clear();
            Files_Menu.Items.Clear();
            //检查链接
            if (string.IsNullOrEmpty(TextBoxes[0].Value) || string.IsNullOrEmpty(keyTextBox.Text))
            {
                Definition.Socket_Flag = false;
                TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，必须输入链接地址和连接密钥！", 250, -45, 2500);
                return;
            }
            Check = null;
            try
            {
                if (!Definition.Socket_Flag)
                {
                    Ws_Client = null;
                    Connect_Server(TextBoxes[0].Value);
                    Ws_Client.Send(StringEncrypt.Encrypt("USER_GETFILESLIST." + Definition.Separator + keyTextBox.Text));
                }
                else
                {
                    Ws_Client.Send(StringEncrypt.Encrypt("USER_GETFILESLIST." + Definition.Separator + keyTextBox.Text));
                }
            }
            catch
            {
                Definition.Socket_Flag = false;
                TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，检查服务端状态或地址、密钥是否正确！", 250, -45, 2500);
                return;
            }
            DateTime wait = DateTime.Now.AddSeconds(10);
            while (true)
            {
                if (!string.IsNullOrEmpty(Check)) { break; }
                if (DateTime.Now > wait) { Definition.Socket_Flag = false; TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，检查服务端状态或地址、密钥是否正确！", 250, -45, 2500); return; }
                System.Threading.Thread.Sleep(10);
            }
            if (Check == "No_Link")
            {
                Definition.Socket_Flag = false;
                TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "校验错误，检查密钥是否正确！", 250, -45, 2500);
                return;
            }
            // mes[1] holds a JSON array that is deserialized into Report_File records.
            string[] mes = Check.Split(new string[] { Definition.Separator }, StringSplitOptions.None);
            if (mes[0] == "TRANSFER_FILES_LIST.")
            {
                Definition.Socket_Flag = true;
                Definition.report_Files = Serializer.JsonToObject<List<Definition.Report_File>>(mes[1]);
                for (int i = 0; i < Definition.report_Files.Count; i++)
                {
                    ToolStripMenuItem Files = new ToolStripMenuItem
                    {
                        AutoSize = true,
                        Text = Definition.report_Files[i].file_shorthand,
                        Image = Resource.service_m,
                        Tag = i
                    };
                    Files.Click += FileItem_Click;
                    Files_Menu.Items.Add(Files);
                }
                // Offsets from the dialog's screen location place the menu at the report button,
                // which sits at (265, 136) in the panel.
                Files_Menu.Show(new Point(Form_Socket.formObject.Location.X + 270, Form_Socket.formObject.Location.Y + 140));
            }
            else
            {
                Definition.Socket_Flag = false;
                TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "传输失败，检查服务端状态！", 250, -45, 2500);
                return;
            }
        }

        /** 获取文件 **/
        private void FileItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem MenuItem = (ToolStripMenuItem)sender;
            // The file_shorthand shown in the menu becomes the file name sent in the download
            // request and used for the local copy.
            TextBoxes[1].Value = MenuItem.Text;
        }
           
        public static bool Connect_Server(string ip)
        {
            try
            {
                Ws_Client = new WebSocket("ws://" + ip + ":9999/FServer");
                Ws_Client.OnMessage += ws_OnMessage;
                Ws_Client.Connect();
                Definition.Socket_LinkNow = true;
                return true;
            }
            catch { return false; }
        }

        /**  WebSocket **/
        private static void ws_OnMessage(object sender, MessageEventArgs e)
        {
            // Runs on the socket's event thread; each reply is decrypted and routed by its first
            // field.
            string returnstr = StringEncrypt.Decrypt(e.Data);
            string[] info = returnstr.Split(new string[] { Definition.Separator }, StringSplitOptions.None);
            switch (info[0])
            {
                // Link replies store just the token; list and content replies store the whole
                // decrypted string so that the waiting handler can split out the payload.
                case "No_Link":
                    Check = "No_Link";
                    break;
                case "Normal_Link":
                    Check = "Normal_Link";
                    break;
                case "TRANSFER_FILES_LIST.":
                    Check = returnstr;
                    break;
                case "TRANSFER_FILES_CONTENT.":
                    Check = returnstr;
                    break;
                // Report page and print replies go to Preview_NetReport instead and leave Check
                // untouched. Unknown tokens are dropped, so a waiting handler times out.
                case "TRANSFER_REPORT_PAGE.":
                    Preview_NetReport.Socket_Message = returnstr;
                    break;
                case "TRANSFER_REPORT_PRINT.":
                    Preview_NetReport.Socket_Message = returnstr;
                    break;
                default:
                    break;
            }
        }

      
    }
}
