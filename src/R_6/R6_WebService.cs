/*
 * Opens a SOAP web service that serves reports and loads a report chosen from it. Get_Service
 * downloads the WSDL at the given base address plus "Report.asmx?WSDL", generates a client proxy
 * from it, compiles that in memory and keeps the "Report" type in a static field.
 * Run_ServiceOption then creates that type and calls its methods by name. Each caller in this file
 * runs Get_Service before Run_ServiceOption. The dialog takes an address and a key. Its arrow
 * button lists the reports from Get_ReportFiles, decrypted with the key. Applying checks the key
 * with Check_Link, fetches the chosen report with Get_ReportContent, writes it under
 * Temporary_Report, loads it, and updates the global Definition flags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using solteLix;

namespace R_6
{
    public class R6_WebService
    {
        /// <summary>
        /// The static arrow button beside the report box. Files_Click anchors its tooltips to its
        /// label.
        /// </summary>
        public static ConextTextBtn button;
        /// <summary>
        /// Reassigned on each pass of the loop in Show, so it ends up as the cancel button. Most
        /// tooltips in Accept_Click are anchored to it.
        /// </summary>
        public static ConextTextBtn conextTextBtn;
        private ConextDialog Form_Service = new ConextDialog();
        private ConextInputBox[] TextBoxes = new ConextInputBox[2];
        private TextBox keyTextBox;
        private ToolTip ToolTips_Test = new ToolTip();
        private ContextMenuStrip Files_Menu;
        public static ToolTip ToolTips_Link = new ToolTip();
        /// <summary>
        /// Stays null until Get_Service succeeds. Run_ServiceOption depends on it being set.
        /// </summary>
        public static Type WebService_Type = null;
        public static bool run_service = false;
        /// <summary>
        /// Rebuilds the proxy on each call. Any failure while downloading, reading or importing
        /// propagates to the caller, which shows a connection error.
        /// </summary>
        public static void Get_Service(string url)
        {
            System.Web.Services.Description.ServiceDescription serviceDescription;
            using (WebClient webClient = new WebClient())
            using (Stream stream = webClient.OpenRead(url + ("Report.asmx?WSDL")))
                serviceDescription = System.Web.Services.Description.ServiceDescription.Read(stream);
            System.Web.Services.Description.ServiceDescriptionImporter importer = new System.Web.Services.Description.ServiceDescriptionImporter();
            importer.ProtocolName = "Soap";
            importer.Style = System.Web.Services.Description.ServiceDescriptionImportStyle.Client;
            // The proxy gets properties in place of public fields and event-based async methods.
            // Only the synchronous methods are called here, through reflection.
            importer.CodeGenerationOptions = System.Xml.Serialization.CodeGenerationOptions.GenerateProperties | System.Xml.Serialization.CodeGenerationOptions.GenerateNewAsync;
            importer.AddServiceDescription(serviceDescription, null, null);
            System.CodeDom.CodeNamespace codeNamespace = new System.CodeDom.CodeNamespace();
            System.CodeDom.CodeCompileUnit codeCompileUnit = new System.CodeDom.CodeCompileUnit();
            codeCompileUnit.Namespaces.Add(codeNamespace);
            System.Web.Services.Description.ServiceDescriptionImportWarnings warnings = importer.Import(codeNamespace, codeCompileUnit);
            // The generated proxy is compiled as C# into an in-memory library, so no assembly file
            // is written.
            System.CodeDom.Compiler.CodeDomProvider provider = System.CodeDom.Compiler.CodeDomProvider.CreateProvider("CSharp");
            System.CodeDom.Compiler.CompilerParameters compilerParameters = new System.CodeDom.Compiler.CompilerParameters();
            compilerParameters.GenerateExecutable = false;
            compilerParameters.GenerateInMemory = true;
            System.CodeDom.Compiler.CompilerResults compilerResults = provider.CompileAssemblyFromDom(compilerParameters, codeCompileUnit);
            System.Reflection.Assembly compiledAssembly = compilerResults.CompiledAssembly;
            // The proxy class is in an unnamed namespace, so it is looked up by the bare name
            // "Report".
            WebService_Type = compiledAssembly.GetType("Report");
            run_service = true;
        }
        /// <summary>
        /// Makes a new proxy instance on each call and invokes the public method named option with
        /// the given arguments. The result comes back as text. For example, a bool true becomes
        /// "True", which is why Check_Link is compared with that string.
        /// </summary>
        public static string Run_ServiceOption(string option, object[] array)
        {
            object Service_Class = Activator.CreateInstance(WebService_Type);
            System.Reflection.MethodInfo method = WebService_Type.GetMethod(option);
            return method.Invoke(Service_Class, array).ToString();
        }
        /// <summary>
        /// Builds the dialog: an address box, a key box, a read-only report box with an arrow
        /// button, and Test, Apply and Cancel buttons tagged 2, 0 and 1. All three of these buttons
        /// go to Accept_Click.
        /// </summary>
        public void Show()
        {
            PictureBoxEx picstar = new PictureBoxEx
            {
                Size = new Size(20, 20),
                Location = new Point(15, 4),
                Image = Resource.service,
                BackColor = Color.Transparent
            };
            Form_Service.form_panel.Controls.Add(picstar);
            new ConextLabel().Put(Form_Service.form_panel, "WebService 连接 (样例：http://127.0.0.1/)", new Point(40, 6));
            keyTextBox = new TextBox();
            keyTextBox.Size = new Size(180, 55);
            keyTextBox.PasswordChar = '●';
            keyTextBox.Location = new Point(100, 70);
            keyTextBox.BackColor = Color.FromArgb(230, 230, 230);
            keyTextBox.BorderStyle = BorderStyle.None;
            keyTextBox.Multiline = true;
            keyTextBox.Font = Definition.SYSTEM_FONT;
            keyTextBox.ForeColor = Color.Salmon;
            Form_Service.form_panel.Controls.Add(keyTextBox);
            button = new ConextTextBtn();
            button.BackColor = Color.FromArgb(220, 220, 220);
            button.Put(Form_Service.form_panel, 0, new Point(265, 136), "◥", new MouseEventHandler(Files_Click), null, true, false);
            int width = 0;
            for (int i = 0; i < 2; i++)
            {
                TextBoxes[i] = new ConextInputBox();
                TextBoxes[i].FontColor = Color.Salmon;
                TextBoxes[i].backColor = Color.WhiteSmoke;
                // The report box is 20 pixels narrower than the address box, leaving room for the
                // arrow button at x 265.
                width = (i == 0) ? 180 : 160;
                // The boxes sit at y 35 and y 135, which match the first and third labels of the
                // loop below.
                TextBoxes[i].Put(Form_Service.form_panel, new Size(width, 22), new Point(100, 35 + i * 100));
            }
            // The report name can only be set by picking from Files_Menu, through FileItem_Click.
            TextBoxes[1].ReadOnly = true;
            string[] names = new string[3] { "链接地址：", "连接密钥：", "选择报表：" };
            for (int k = 0; k < 3; k++)
            {
                var label = new ConextLabel();
                label.foreColor = Color.FromArgb(95, 95, 95);
                label.Put(Form_Service.form_panel, names[k], new Point(35, 35 + k * 50));
            }
            string[] names_1 = new string[] { "[      应用设置 ]", "[      取消 ]" };
            Bitmap[] images_1 = new Bitmap[] { Resource.apply, Resource.Cancel_ };
            for (int j = 0; j < 2; j++)
            {
                var picstar1 = new PictureBoxEx
                {
                    Size = new Size(20, 20),
                    Location = new Point(155 + j * 95, 175),
                    Image = images_1[j]
                };
                Form_Service.form_panel.Controls.Add(picstar1);
                conextTextBtn = new ConextTextBtn();
                conextTextBtn.fontColor = Color.FromArgb(95, 95, 95);
                conextTextBtn.MenuColor = Color.Black;
                conextTextBtn.Put(Form_Service.form_panel, j, new Point(145 + j * 95, 175), names_1[j], new MouseEventHandler(Accept_Click), null, true, true);
            }
            var picstar_1 = new PictureBoxEx
            {
                Size = new Size(20, 20),
                Location = new Point(45, 175),
                Image = Resource.test
            };
            Form_Service.form_panel.Controls.Add(picstar_1);
            ConextTextBtn button_link = new ConextTextBtn();
            button_link.fontColor = Color.FromArgb(95, 95, 95);
            button_link.MenuColor = Color.Black;
            button_link.Put(Form_Service.form_panel, 2, new Point(35, 175), "[      连接测试 ]", new MouseEventHandler(Accept_Click), null, true, true);
            // Created empty here. Files_Click fills it again on each click.
            Files_Menu = new ContextMenuStrip
            {
                ImageScalingSize = new Size(20, 20),
                Font = Definition.SYSTEM_FONT
            };
            Form_Service.Create(FormStartPosition.Manual, new Size(318, 200), new Point(Definition.FormPoint.X + 265, Definition.FormPoint.Y + 95), null, 0, true, true, 0.97, "FormDialog");
        }
        /// <summary>
        /// Tag 0 applies the settings, tag 1 cancels and tag 2 only tests the connection. The tag
        /// checks run one after another, so only the matching branch runs.
        /// </summary>
        private void Accept_Click(object sender, EventArgs e)
        {
            Control label = (Control)sender;
            if ((int)label.Tag == 0)
            {
                if (string.IsNullOrEmpty(TextBoxes[0].Value) || string.IsNullOrEmpty(keyTextBox.Text))
                {
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，必须输入链接地址和连接密钥！", -10, -25, 2500);
                    return;
                }
                try
                {
                    // The proxy is rebuilt from the current address before use, so a changed
                    // address takes effect even without a new test.
                    Get_Service(TextBoxes[0].Value);
                }
                catch
                {
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，检查连接地址或密钥是否输入正确！", -10, -25, 2500);
                    return;
                }
                if (string.IsNullOrEmpty(TextBoxes[1].Value))
                {
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Link, "在 \"选择报表\" 中选择报表文件！", -10, -25, 2500);
                    return;
                }
                else
                {
                    ConextDialog Form_Service_2 = null;
                    try
                    {
                        // The key goes to the service's Check_Link, and loading continues only
                        // when the result text is "True".
                        string isCheck = Run_ServiceOption("Check_Link", new object[] { keyTextBox.Text });
                        if (isCheck == "True")
                        {
                            // A report that came from the web service or a socket is not offered
                            // for saving. Its change flag is cleared first, so the prompt below is
                            // skipped.
                            if (Definition.WebService_Flag || Definition.Socket_Flag)
                            {
                                Definition.ReportChange_Flag = false;
                            }
                            if (Definition.ReportChange_Flag)
                            {
                                Bitmap icon = new Bitmap(65, 65);
                                ConextDrawText drawing = new ConextDrawText();
                                drawing.DrawFontAwesome(icon, ConextFontAwesome.Type.ExclamationTriangle, 65, Color.Salmon, new Point(0, 0), false);
                                int msgBack = new R6_MessageBox().Show(new Size(310, 90), new Point(Definition.FormPoint.X + (Definition.FormSize.Width - 310) / 2, Definition.FormPoint.Y + (Definition.FormSize.Height - 90) / 2),
                                                        icon, new Point(10, 17), new Size(65, 65), "报表内容已改变，是否保存当前报表 ？", new Point(75, 35), Color.Black);
                                // A result of -1 stops here. A positive result saves the current
                                // report and also stops, so loading has to be started again. A
                                // result of 0 goes on to load and discards the changes.
                                if (msgBack == -1) return;
                                else if (msgBack > 0)
                                {
                                    R6_Serializer.Save_Report();
                                    return;
                                }
                            }
                            Form_Service_2 = new ConextDialog();
                            new ConextLabel().Put(Form_Service_2.form_panel, "正在读取报表数据，以及配置报表数据链接 . . .", new Point(30, 38));
                            Form_Service_2.Create(FormStartPosition.Manual, new Size(310, 90), new Point(Definition.FormPoint.X + (Definition.FormSize.Width - 310) / 2, Definition.FormPoint.Y + (Definition.FormSize.Height - 90) / 2), null, 1, true, false, 0.97, "FormDialog");
                            // Lets the progress dialog paint before the blocking service call
                            // below.
                            Application.DoEvents();
                            // The report arrives as a Base64 string. Base64StringToFile turns it
                            // back into the file.
                            string report_temp = Run_ServiceOption("Get_ReportContent", new object[] { TextBoxes[1].Value });
                            // The folder is relative to the process's current directory and is
                            // created the first time it is needed.
                            string files_dir = System.IO.Directory.GetCurrentDirectory() + "\\Temporary_Report\\";
                            if (!System.IO.Directory.Exists(files_dir))
                            {
                                System.IO.Directory.CreateDirectory(files_dir);
                            }
                            string report_dir = System.IO.Path.GetFullPath(files_dir);
                            string report_path = System.IO.Path.GetFullPath(System.IO.Path.Combine(report_dir, TextBoxes[1].Value));
                            // The resolved path must stay inside Temporary_Report and must name a
                            // file, not the folder itself. For example, "a.rpt" resolves inside
                            // and is accepted, while a name with "..\" that leads out of the
                            // folder is rejected.
                            if (!report_path.StartsWith(report_dir, StringComparison.OrdinalIgnoreCase) || report_path.Length == report_dir.Length)
                            {
                                Form_Service_2.Form_Close();
                                TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "读取文件错误，检查报表文件是否损坏！", -10, -25, 2500);
                                return;
                            }
                            // File.Delete does nothing when the file is absent, so a first
                            // download gets past this line.
                            System.IO.File.Delete(report_path);
                            Definition.Base64StringToFile(report_temp, report_path);
                            if (R6_Serializer.Load_Serializer(report_path))
                            {
                                // The title shows the report name and the local time of this load.
                                R6_Initialize.Title_Label.Text = "✎ WEB_SERVICE-FILE ✎ " + TextBoxes[1].Value + "    ✎ CREAT-TIME ✎ " + DateTime.Now.ToString() + "  ✎";
                            }
                            else
                            {
                                Form_Service_2.Form_Close();
                                TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "读取文件错误，检查报表文件是否损坏！", -10, -25, 2500);
                                return;
                            }
                            // Only after a successful load are the key and file name stored, the
                            // source marked as web service instead of socket, the change flag
                            // cleared and the toolbar refreshed.
                            Definition.WebService_Key = keyTextBox.Text;
                            Definition.WebService_File = TextBoxes[1].Value;
                            Definition.Socket_Flag = false;
                            Definition.WebService_Flag = true;
                            Definition.ReportChange_Flag = false;
                            R6_ToolBar.Set_MenuState();
                            Form_Service_2.Form_Close();
                        }
                    }
                    catch
                    {
                        // The progress dialog exists only if the failure came after it was
                        // created.
                        if (Form_Service_2 != null) Form_Service_2.Form_Close();
                        TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，检查连接地址或密钥是否输入正确！", -10, -25, 2500);
                        return;
                    }
                    Form_Service.Form_Close();
                }
            }
            if ((int)label.Tag == 1)
            {
                Form_Service.Form_Close();
            }
            if ((int)label.Tag == 2)
            {
                if (string.IsNullOrEmpty(TextBoxes[0].Value) || string.IsNullOrEmpty(keyTextBox.Text))
                {
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，必须输入链接地址和连接密钥！", 2100);
                }
                else
                {
                    try
                    {
                        Get_Service(TextBoxes[0].Value);
                    }
                    catch
                    {
                        TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "链接错误，检查连接地址或密钥是否输入正确！", 2100);
                        return;
                    }
                    TooltipTool.ShowTooltip(conextTextBtn.label, ToolTips_Test, "正确链接，在 \"选择报表\" 中确定报表 .", 2100);
                }
            }
        }
        /// <summary>
        /// Needs both the address and the key. Each click rebuilds the proxy, fetches the report
        /// list, and shows a new menu at the click point.
        /// </summary>
        private void Files_Click(object sender, MouseEventArgs e)
        {
            if (string.IsNullOrEmpty(TextBoxes[0].Value) || string.IsNullOrEmpty(keyTextBox.Text))
            {
                TooltipTool.ShowTooltip(button.label, ToolTips_Test, "链接错误，必须输入链接地址和连接密钥！", 25, -5, 2500);
            }
            else
            {
                // The click comes from the arrow button's label, and e.Location is relative to
                // that label.
                Label label = (Label)sender;
                // The old list and menu items are cleared before fetching, so a failed fetch
                // leaves both empty.
                Definition.report_Files.Clear();
                Files_Menu.Items.Clear();
                Form_Service.form_panel.Cursor = Cursors.WaitCursor;
                try
                {
                    Get_Service(TextBoxes[0].Value);
                    string files = Run_ServiceOption("Get_ReportFiles", null);
                    // The list is encrypted with the user's key. A wrong key makes decryption or
                    // the JSON parsing throw, and that is reported as a connection error.
                    string Get_files = StringEncrypt.Decrypt(files, keyTextBox.Text, Encoding.Default);
                    Definition.report_Files = Serializer.JsonToObject<List<Definition.Report_File>>(Get_files);
                }
                catch
                {
                    TooltipTool.ShowTooltip(button.label, ToolTips_Test, "链接错误，检查连接地址或密钥是否输入正确！", 25, -5, 2500);
                    Form_Service.form_panel.Cursor = Cursors.Default;
                    return;
                }
                for (int i = 0; i < Definition.report_Files.Count; i++)
                {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem
                    {
                        AutoSize = true,
                        Text = Definition.report_Files[i].file_shorthand,
                        Image = Resource.service_m,
                        Tag = i
                    };
                    menuItem.Click += new EventHandler(FileItem_Click);
                    Files_Menu.Items.Add(menuItem);
                }
                Form_Service.form_panel.Cursor = Cursors.Default;
                Files_Menu.Show(label.PointToScreen(e.Location));
            }
        }
        private void FileItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            // The shown short name becomes the report name. Accept_Click later sends it to
            // Get_ReportContent and uses it as the local file name.
            TextBoxes[1].Value = item.Text;
        }
    }
}
