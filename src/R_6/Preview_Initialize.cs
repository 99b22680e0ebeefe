/*
 * Builds and runs the borderless report preview window. Created lays out a title bar with window
 * buttons and two menu labels, two switchable toolbars, the page display area and a bottom bar
 * with scaling text, page info and clickable page-number labels, then shows the form modally and
 * disposes it after it closes. Toolbar clicks reach Selected_Click, which opens the search,
 * scaling and thumbnail windows or moves Definition.Preview_Num. The page-changing paths here all
 * end in ToPage, which clamps the index, redraws through Preview_Show, rebuilds the page strip in
 * Paging and updates the navigation buttons in Set_Menu. State is shared through static fields
 * here and in Definition, Preview_Show and Report_Interface, so other windows can call the static
 * page methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using solteLix;

namespace R_6
{
    /// <summary>
    /// Holds the preview form's controls. Most lookups and page methods are static, so other
    /// classes can drive paging without holding an instance.
    /// </summary>
    public class Preview_Initialize
    {
        /// <summary>
        /// Created assigns the form, and the event handlers and FormPreview_Resize read it, so
        /// Created must run before any of them.
        /// </summary>
        public ConextForm Form_Preview;
        /// <summary>
        /// Outer panel that sits 60 pixels from the top below the title bar. FormPreview_Resize
        /// resizes it with the same 1 and 61 pixel margins Created uses.
        /// </summary>
        PanelEx Panel_Main;
        /// <summary>
        /// Fill-docked area handed to Preview_Show.Put, which draws the report pages inside it.
        /// </summary>
        PanelEx Panel_Preview;
        /// <summary>
        /// Static so code outside this class can change the report name shown in the title bar.
        /// </summary>
        public static Label Title_Label;         //标题

        /// <summary>
        /// These three helper windows are created on demand in Selected_Click. Each is only valid
        /// while its Definition.SetScaling, SetSearch or SetThumbnail flag is true.
        /// </summary>
        public static Preview_SetScaling preview_SetScaling = null;          //页面调整
        public static Preview_Thumbnail preview_Thumbnail = null;            //预览-缩略图
        public static Preview_Search preview_Search = null;                  //文字查找
        /// <summary>
        /// Container for the 14 page-number labels, created in Show_PgCode.
        /// </summary>
        public static PanelEx pg_code;                                       //页码窗格

        //菜单工具图标
        private static ConextMenuItem[] menu_Item = new ConextMenuItem[2];
        /// <summary>
        /// One panel per menu label (index 0 for the preview tools, 1 for the second set).
        /// menu_Item holds the button collection placed on the toolbar with the same index.
        /// </summary>
        private static PanelEx[] toolBar = new PanelEx[2];
        //页码输入框
        public static ConextInputBox pgNum = new ConextInputBox();
        //显示比例
        public static ConextLabel pg_info = new ConextLabel();                   //显示比例
        /// <summary>
        /// Shows page info filled by Preview_Show.Display_Info, next to pg_info, which holds the
        /// scaling text from Preview_Show.Get_Scaling.
        /// </summary>
        public static ConextLabel pg_infonum = new ConextLabel();                //页码
        //代码页面
        public static Label[] page_codeLabel = new Label[14];

        /// <summary>
        /// ReleaseCapture and SendMessage are used together in FormMove_MouseDown to let the user
        /// drag the borderless window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Index of the visible toolbar and highlighted menu label. It starts at 0 to match
        /// Created, which highlights label 0 and ToolBar_Initialize, which shows toolBar[0].
        /// </summary>
        int choose_Num = 0;
        /// <summary>
        /// Original locations of the three window buttons, indexed by each button's Tag. The mouse
        /// down and up handlers offset from these so a button returns exactly to its place.
        /// </summary>
        Point[] press = new Point[3];
        ToolTip toolTip = new ToolTip();
        /// <summary>
        /// Icon_Control indices 0 to 2 are the initial images of the minimize, maximize and close
        /// buttons. Index 3 replaces index 1 while the window is maximized.
        /// </summary>
        Label[] menu_Label = new Label[2];
        //按钮图片
        static Bitmap[] Icon_Control = new Bitmap[] {Resource.minimize,
            Resource.maximize,
            Resource.winclose,
            Resource.rest };
        /// <summary>
        /// 工具栏
        /// </summary>
        public List<Button_Attribute> buttons = new List<Button_Attribute>();
        /// <summary>
        /// Describes one toolbar as parallel arrays. For button d, id[d], tips[d], image[d] and
        /// point[d] (its x position) must all exist, so those four arrays need equal length. spear
        /// lists x positions of separators and can be shorter. large lists button indices that get
        /// a wider 35-pixel button.
        /// </summary>
        public class Button_Attribute
        {
            public string[] id;
            public string[] tips;
            public Bitmap[] image;
            public int[] point;
            public int[] spear;
            public int[] large;
            public Button_Attribute(string[] _id,string[] _tips,Bitmap[] _image,int[] _point,int[] _spear,int[] _large)
            {
                id = _id;
                tips = _tips;
                image = _image;
                point = _point;
                spear = _spear;
                large = _large;
            }
        }
        /// <summary>
        /// Builds the whole window, then blocks in ShowDialog until it closes, and disposes it
        /// afterwards. Call order inside matters: ToolBar_Initialize creates pgNum before Paging
        /// and ToPage read it, and Show_PgCode creates the labels before Paging(0) fills them.
        /// </summary>
        public void Created()
        {
            //主窗体
            Form_Preview = new ConextForm();
            Form_Preview.Size = new Size(960, 570);
            Form_Preview.FormBorderStyle = FormBorderStyle.None;
            Form_Preview.StartPosition = FormStartPosition.CenterScreen;
            Form_Preview.ShowIcon = false;
            Form_Preview.ShowInTaskbar = false;
            Form_Preview.BackColor = Color.FromArgb(238, 238, 242);
            Form_Preview.Opacity = 0.97;
            // The same move handler is attached to the form, the title panel and both title
            // labels, so pressing any of them drags the window.
            Form_Preview.MouseDown += new MouseEventHandler(FormMove_MouseDown);
            Form_Preview.ResizeEnd += new EventHandler(FormPreview_ResizeEnd);
            Form_Preview.Resize += new EventHandler(FormPreview_Resize);
            Form_Preview.FormClosed += new FormClosedEventHandler(FormPreview_FormClosed);
            // Fills the form below the 60-pixel title bar. The 1 and 61 pixel reductions keep it
            // inside the form's width and below the title.
            Panel_Main = new PanelEx()
            {
                Size = new Size(Form_Preview.Width - 1, Form_Preview.Height - 61),
                Location = new Point(0, 60),
                BackColor = Color.FromArgb(238, 238, 242)
            };
            Form_Preview.Controls.Add(Panel_Main);
            //主体
            PanelEx Panel_Body = new PanelEx()
            {
                Dock = DockStyle.Fill,
                BackColor = Color.Transparent
            };
            Panel_Main.Controls.Add(Panel_Body);

            // Added to Panel_Body before the toolbar and page-code panels. WinForms docks
            // later-added controls first, so this Fill panel only takes the space the Top and
            // Bottom panels leave.
            Panel_Preview = new PanelEx()
            {
                Dock = DockStyle.Fill,
                BackColor = Color.FromArgb(93, 107, 153)
            };
            Panel_Body.Controls.Add(Panel_Preview);
            //标题栏
            PanelEx Panel_Title = new PanelEx()
            {
                Dock = DockStyle.Top,
                Height = 60,
                BackgroundImage = Resource.background,
                BackgroundImageLayout = ImageLayout.Stretch,
                Cursor = Cursors.Default
            };
            Panel_Title.MouseDown += new MouseEventHandler(FormMove_MouseDown);
            Form_Preview.Controls.Add(Panel_Title);
            //图标
            Bitmap bitmap = new Bitmap(22, 22);
            ConextDrawText draw = new ConextDrawText();
            draw.DrawFontAwesome(
                bitmap,
                ConextFontAwesome.Type.FileText,
                22,
                Color.White,
                new Point(0, 0),
                false
            );
            PictureBoxEx Icon = new PictureBoxEx()
            {
                Size = new Size(22, 22),
                Location = new Point(5, 7),
                Image = bitmap,
                BackColor = Color.Transparent
            };
            Panel_Title.Controls.Add(Icon);
            //标题
            Title_Label = new Label()
            {
                AutoSize=true,
                Location=new Point(155,40),
                Text=Definition.Report_Name,
                Font=Definition.SYSTEM_FONT,
                ForeColor=Color.FromArgb(245, 245, 245),
                BackColor=Color.Transparent
            };
            Title_Label.MouseDown += new MouseEventHandler(FormMove_MouseDown);
            Panel_Title.Controls.Add(Title_Label);

            // Shows the runtime version from System.Environment and the printer name from
            // Definition.printDocument. The local is named Environment, so the runtime version has
            // to be reached through the fully qualified System.Environment.
            Label Environment = new Label()
            {
                AutoSize = true,
                Location = new Point(30, 8),
                Font = Definition.SYSTEM_FONT,
                Text = "Report.NET 6.0.01 -[preview]  ✐ .NET : " + System.Environment.Version.ToString() +" ✐ " +
                Definition.printDocument.PrinterSettings.PrinterName + " ✐",
                ForeColor = Color.FromArgb(210,210,210),
                BackColor = Color.Transparent
            };
            Environment.MouseDown += new MouseEventHandler(FormMove_MouseDown);
            Panel_Title.Controls.Add(Environment);

            //按钮
            PanelEx Panel_BT1 = new PanelEx()
            {
                Dock = DockStyle.Right,
                Width=100,
                BackColor = Color.Transparent
            };
            Form_Preview.Controls.Add(Panel_BT1);
            // Three buttons placed 35 pixels apart at x 0, 35 and 70. Tag i selects both the image
            // in Icon_Control and the entry in press, and Control_Click switches on it.
            for (int i=0;i<3;i++)
            {
                PictureBoxEx pictureBox = new PictureBoxEx()
                {
                    Size = new Size(25, 25),
                    Location = new Point(i * 35, 4),
                    Image = Icon_Control[i],
                    Cursor = Cursors.Hand,
                    BackColor=Color.Transparent,
                    Tag = (object)i 
                };
                press[i] = pictureBox.Location;
                pictureBox.MouseEnter+=new EventHandler(Control_MouseEnter);
                pictureBox.MouseLeave += new EventHandler(Control_MouseLeave);
                pictureBox.MouseDown += new MouseEventHandler(Control_MouseDown);
                pictureBox.MouseUp += new MouseEventHandler(Control_MouseUp);
                pictureBox.Click += Control_Click;
                Panel_BT1.Controls.Add(pictureBox);
            }
            Panel_Title.Controls.Add(Panel_BT1);

            //菜单
            /// <summary>
            /// 菜单列表
            /// </summary>
            string[] menuItem = new string[]{
                " 预览(P) "," 帮助(H) "
            };
            // Two menu labels, 60 pixels apart at x 3 and 63. Tag i is the toolbar index that
            // Menu_Click shows.
            for(int i = 0; i < 2; i++)
            {
                menu_Label[i] = new Label();
                menu_Label[i].ForeColor = Color.White;
                menu_Label[i].Text = menuItem[i];
                menu_Label[i].Location = new Point(3 + i * 60, 37);
                menu_Label[i].Font = Definition.SYSTEM_FONT;
                menu_Label[i].BackColor = Color.Transparent;
                menu_Label[i].AutoSize = false;
                menu_Label[i].TextAlign = ContentAlignment.MiddleCenter;
                menu_Label[i].Size = new Size(55, 23);
                menu_Label[i].Cursor = Cursors.Hand;
                menu_Label[i].Tag = i;
                menu_Label[i].Click += new EventHandler(Menu_Click);
                Panel_Title.Controls.Add(menu_Label[i]);
            }
            // Starts with label 0 in the selected colours, matching choose_Num = 0 and toolBar[0]
            // being the visible toolbar.
            menu_Label[0].BackColor = Color.FromArgb(238, 238, 242);
            menu_Label[0].ForeColor = Color.Black;
            //工具栏
            PanelEx Panel_Toolbar = new PanelEx()
            {
                Dock = DockStyle.Top,
                Height = 35,
                BackColor = Color.FromArgb(238, 238, 242)
            };
            Panel_Body.Controls.Add(Panel_Toolbar);
            // Builds both toolbars inside Panel_Toolbar and places pgNum on the first toolbar.
            ToolBar_Initialize(Panel_Toolbar);
            //页码
            PanelEx Panel_PageCode = new PanelEx()
            {
                Dock = DockStyle.Bottom,
                Height = 30,
                BackColor = Color.FromArgb(238, 238, 242)
            };
            R6_DrawObject.Line(Panel_PageCode, DockStyle.Top);
            Panel_Body.Controls.Add(Panel_PageCode);
            //预览类
            Preview_Show.Put(Panel_Preview);
            //显示页码
            PictureBoxEx pbInfo = new PictureBoxEx()
            {
                Size = new Size(20, 20),
                Location = new Point(10, 8),
                Image = Resource.info
            };
            Panel_PageCode.Controls.Add(pbInfo);
            pg_info.foreColor = Color.FromArgb(95, 95, 95);
            pg_info.Put(Panel_PageCode, null, new Point(35, 8));
            pg_info.Word = Preview_Show.Get_Scaling();
            pg_infonum.foreColor = Color.FromArgb(95, 95, 95);
            pg_infonum.Put(Panel_PageCode, null, new Point(120, 8));
            Preview_Show.Display_Info();
            //汉字页码窗格
            PictureBoxEx pbSpear = new PictureBoxEx()
            {
                Size = new Size(10, 25),
                Location = new Point(425, 4),
                Image = Resource.spear
            };
            Panel_PageCode.Controls.Add(pbSpear);
            PictureBoxEx pbPage_num = new PictureBoxEx()
            {
                Size = new Size(20, 20),
                Location = new Point(435, 7),
                Image = Resource.pg_num
            };
            Panel_PageCode.Controls.Add(pbPage_num);
            // Fixed 1000-pixel-wide strip starting at x 460 that holds the clickable page-number
            // labels.
            PanelEx pg_display = new PanelEx()
            {
                Size = new Size(1000, 20),
                Location= new Point(460, 7)
            };
            Show_PgCode(pg_display);
            Panel_PageCode.Controls.Add(pg_display);
            // Fills the page-number strip for the first time. Starting at 0 means no entry is
            // matched as the current page by the j + 1 test, and the selected colour comes from
            // Definition.Preview_Num.
            Paging(0);
            //显示
            Form_Preview.ShowDialog();
            Form_Preview.Dispose();
        }
        /// <summary>
        /// 工具栏
        /// </summary>
        /// <param name="parent"></param>
        void ToolBar_Initialize(Control parent)
        {
            // Resets the current page to the first page whenever the toolbars are built.
            Definition.Preview_Num = 0;
            //预览工具
            buttons.Add(new Button_Attribute(
                new string[] {
                    "PREVIEW_PRINT",
                    "PREVIEW_OPEN",
                    "PREVIEW_SEARCH",
                    "PREVIEW_SCALING",
                    "PREVIEW_THUMBNAIL",
                    "PREVIEW_FIRST",
                    "PREVIEW_BEFORE",
                    "PREVIEW_NEXT",
                    "PREVIEW_LAST",
                    "PREVIEW_EXIT" },
                new string[] {
                    "打印报表",
                    "打开报表文件",
                    "查找文字",
                    "页面缩放",
                    "缩略图",
                    "最前页",
                    "前一页",
                    "下一页",
                    "最后页",
                    "退出" },
                new Bitmap[] {
                    Resource.print,
                    Resource.open,
                    Resource.search,
                    Resource.zoom,
                    Resource.child,
                    Resource.p_top,
                    Resource.p_pri,
                    Resource.p_next,
                    Resource.p_bottom,
                    Resource.close },
                new int[] { 20, 50, 80, 120, 160, 200, 230, 320, 350, 390 },
                new int[] { 10, 110, 190, 380 },
                new int[]{ 3 }));
            //系统自带
            buttons.Add(new Button_Attribute(
                new string[] {
                     "PREVIEW_PRINT",
                     "PREVIEW_OPEN",
                     "PREVIEW_SEARCH",
                     "PREVIEW_HELP"},
                new string[] {
                     "打印报表",
                     "打开报表文件",
                     "查找文字",
                     "使用说明"},
                new Bitmap[] {
                     Resource.print,
                     Resource.open,
                     Resource.search,
                     Resource.help },
                new int[] { 20, 50, 80, 120 },
                new int[] { 10, 110 },
                new int[]{}));
            // Creates the two toolbars, with only toolBar[0] visible at first. Both are docked Top
            // inside the same parent, and Menu_Click toggles their Visible flags so only one
            // shows.
            for (int i = 0; i < 2; i++)
            {
                toolBar[i] = new PanelEx()
                {
                    Dock = DockStyle.Top,
                    Height = 35,
                    BackColor = Color.FromArgb(238, 238, 242)
                };
                R6_DrawObject.Line(toolBar[i], DockStyle.Bottom);
                if (i == 0)
                    toolBar[i].Visible = true;
                else
                    toolBar[i].Visible = false;
                parent.Controls.Add(toolBar[i]);
                menu_Item[i] = new ConextMenuItem();
                menu_Item[i].Select_backColor = Color.FromArgb(229, 235, 255);
                //创建
                int buttonSize = 22;
                // Example: on toolbar 0, d = 3 is in large, so the scaling button is 35 wide and
                // the others are 25. The separator at spear[d] is drawn on the first spear.Length
                // passes only, so toolbar 0 gets four separators and toolbar 1 gets two.
                for (int d = 0; d < buttons[i].id.Length; d++)
                {
                    if (buttons[i].large.Contains(d))
                        buttonSize = 35;
                    else
                        buttonSize = 25;
                    // Every button routes its click to Selected_Click, which switches on the
                    // control's Name and matches it against these id strings.
                    menu_Item[i].Add(toolBar[i], buttons[i].id[d], buttons[i].tips[d], new Size(buttonSize, 25),
                        buttons[i].image[d], new Point(buttons[i].point[d], 4),
                        new EventHandler(Selected_Click), true, true);
                    if (d< buttons[i].spear.Length)
                    R6_DrawObject.Spear(toolBar[i], new Point(buttons[i].spear[d], 5));
                }
                if (i == 0)
                {
                    //页码
                    pgNum.inputMode = InputMode.Digital;
                    pgNum.Length = 3;
                    pgNum.FontColor = Color.FromArgb(145, 145, 145);
                    pgNum.backColor = Color.FromArgb(238, 238, 242);
                    pgNum.Put(toolBar[0], new Size(25, 22), new Point(265, 8));
                    pgNum.Value = "1";
                    ConextTextBtn BtnPg = new ConextTextBtn();
                    BtnPg.BackColor = Color.FromArgb(220, 220, 220);
                    BtnPg.Put(toolBar[0], 0, new Point(295, 9), "◥", new MouseEventHandler(BtnToPage_Click), null, true, false);
                }
            }
        }

        /// <summary>
        /// Re-lays out the preview after a size or position change. It scrolls to the top-left,
        /// sizes panel_controls 18 pixels narrower and 1 pixel taller than panel_preview, and
        /// redraws the current page at Definition.Scaling. It is also called directly after a move
        /// or a maximize toggle.
        /// </summary>
        void FormPreview_ResizeEnd(object sender, EventArgs e)
        {
            Preview_Show.panel_preview.VerticalScroll.Value = 0;
            Preview_Show.panel_preview.HorizontalScroll.Value = 0;
            Preview_Show.panel_controls.Size = new Size(Preview_Show.panel_preview.Width - 18, Preview_Show.panel_preview.Height + 1);
            Preview_Show.Display(Definition.Scaling, Definition.Preview_Num);

            // When the thumbnail window is open, it is kept aligned to the preview: offset (2, 96)
            // from the saved form location and heights that track panel_preview. It then scrolls
            // to the current page with the same 109-per-page step Set_Thumbnail uses.
            if (Definition.SetThumbnail)
            {
                preview_Thumbnail.Form_Thumbnail.formObject.Location = new Point(Definition.PreviewPoint.X + 2, Definition.PreviewPoint.Y + 96);
                preview_Thumbnail.Form_Thumbnail.formObject.Size = new Size(197, Preview_Show.panel_preview.Height - 20);
                preview_Thumbnail.Form_Thumbnail.form_panel.Size = new Size(197, Preview_Show.panel_preview.Height - 21);
                //显示滚动条
                preview_Thumbnail.elementHost.Size = new System.Drawing.Size(197, Preview_Show.panel_preview.Height - 109);
                preview_Thumbnail.scrollViewer.ScrollToVerticalOffset(Definition.Preview_Num * 109);
            }
        }
        /// <summary>
        /// 预览窗口改变大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void FormPreview_Resize(object sender, EventArgs e)
        {
            Definition.PreviewSize = Form_Preview.Size;
            Definition.PreviewPoint = Form_Preview.Location;
            Panel_Main.Size = new Size(Form_Preview.Width - 1, Form_Preview.Height - 61);
        }
        /// <summary>
        /// 窗体移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FormMove_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && Form_Preview.WindowState == FormWindowState.Normal)
            {
                ReleaseCapture();
                // After SendMessage returns, the drag has finished, so the form's new location is
                // saved and the layout refreshed for the thumbnail window.
                SendMessage(Form_Preview.Handle, 0xa1, 0x2, 0);
                //当前坐标
                Definition.PreviewPoint = Form_Preview.Location;
                FormPreview_ResizeEnd(null, null);
            }
        }
        /// <summary>
        /// Resets shared static state when the window closes: Report_Interface.Show_Window becomes
        /// false and the page, search and cross-text lists are emptied, so the next preview starts
        /// empty.
        /// </summary>
        void FormPreview_FormClosed(object sender, FormClosedEventArgs e)
        {
            //是否关闭
            Report_Interface.Show_Window = false;
            Preview_Show.report_pages.Clear();
            Preview_Show.Search_Text.Clear();
            Preview_Show.Cross_Text.Clear();
            Definition.ClearMemory();
        }
        /// <summary>
        /// 前往页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void BtnToPage_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(pgNum.Value)) return;
            Definition.Preview_Num = int.Parse(pgNum.Value) - 1;
            ToPage();
        }
        /// <summary>
        /// 页码面板
        /// </summary>
        /// <param name="obj"></param>
        public static void Show_PgCode(Control obj)
        {
            //面板
            pg_code = new PanelEx()
            {
                Size = new Size(1000, 20),
                Location = new Point(0, 0)
            };
            obj.Controls.Add(pg_code);
            for (int i=13;i>-1;i--)
            {
                page_codeLabel[i] = new Label()
                {
                    AutoSize=true,
                    Dock=DockStyle.Left,
                    Font= Definition.SYSTEM_FONT,
                    TextAlign=ContentAlignment.MiddleCenter,
                    ForeColor= Definition.PageCode_TextColor,
                    BackColor= Definition.PageCode_TextBackColor,
                    Cursor=Cursors.Hand
                };
                page_codeLabel[i].Click += new EventHandler(Pcode_Click);
                pg_code.Controls.Add(page_codeLabel[i]);
            }
        }
        /// <summary>
        /// Goes to the page whose number a clicked label shows. Brackets are stripped, and "..."
        /// placeholders are ignored. int.Parse accepts the trailing space in "[1] ". When the
        /// preview is embedded and its thumbnail is active, the embedded thumbnail is updated too.
        /// </summary>
        static void Pcode_Click(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            string num = control.Text.Replace("[", "").Replace("]", "");
            if (!num.Contains("..."))
            {
                Definition.Preview_Num = int.Parse(num) - 1;
                Paging(Definition.Preview_Num);
                ToPage();
                if (Definition.Preview_Embedded)
                {
                    if (Report_Interface.Preview_EmbeddedThumbnail)
                    {
                        Report_Interface.preview_Thumbnail.Set_InterFaceThumbnail();
                    }
                }
            }
        }
        
        /// <summary>
        /// Puts the button back at its stored location after the 1-pixel press offset from
        /// Control_MouseDown.
        /// </summary>
        void Control_MouseUp(object sender, MouseEventArgs e)
        {
            Control control = (Control)sender;
            control.Location = new Point(press[(int)control.Tag].X, press[(int)control.Tag].Y);
        }

        void Control_MouseDown(object sender, MouseEventArgs e)
        {
            Control control = (Control)sender;
            control.Location = new Point(press[(int)control.Tag].X + 1, press[(int)control.Tag].Y + 1);
        }

        void Control_MouseEnter(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            control.BackColor = Color.FromArgb(62, 109, 182);
        }
        void Control_MouseLeave(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            control.BackColor = Color.Transparent;
        }
        
        /// <summary>
        /// Tag 0 minimizes. Tag 1 toggles maximized and normal and swaps the icon between
        /// Icon_Control[1] and [3]; FormPreview_ResizeEnd is called directly because a state change
        /// from code does not raise ResizeEnd. Tag 2 closes any open helper windows and then the
        /// form.
        /// </summary>
        void Control_Click(object sender, EventArgs e)
        {
            PictureBoxEx object1 = (PictureBoxEx)sender;
            switch ((int)object1.Tag)
            {
                case 0:
                    Form_Preview.WindowState = FormWindowState.Minimized;//最小化
                    break;
                case 1:
                    if (Form_Preview.WindowState == FormWindowState.Normal)
                    {
                        Form_Preview.WindowState = FormWindowState.Maximized;//最大化
                        object1.Image = Icon_Control[3];
                    }
                    else
                    {
                        Form_Preview.WindowState = FormWindowState.Normal;//恢复大小
                        object1.Image = Icon_Control[1];
                    }
                    
                    FormPreview_ResizeEnd(null, null);
                    break;
                case 2:
                    if (Definition.SetScaling) preview_SetScaling.Form_Scaling.Form_Close();
                    if (Definition.SetThumbnail) preview_Thumbnail.Form_Thumbnail.Form_Close();
                    if (Definition.SetSearch) preview_Search.Form_Search.Form_Close();
                    Form_Preview.Close();               //关闭调用FormPreview_FormClosed
                    break;
            }
        }
       
        /// <summary>
        /// Shows the toolbar matching the clicked label's Tag and hides the others, restyling the
        /// labels to match. Clicking the already selected label does nothing. choose_Num is updated
        /// inside the loop, so it always names the visible toolbar.
        /// </summary>
        void Menu_Click(object sender,EventArgs e)
        {
            Control control = (Control)sender;
            if ((int)control.Tag != this.choose_Num)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (i == (int)control.Tag)
                    {
                        toolBar[choose_Num].Visible = false;
                        toolBar[i].Visible = true;
                        menu_Label[i].BackColor = Color.FromArgb(238, 238, 242);
                        menu_Label[i].ForeColor = Color.Black;
                        choose_Num = i;
                    }
                    else
                    {
                        toolBar[i].Visible = false;
                        menu_Label[i].BackColor = Color.Transparent;
                        menu_Label[i].ForeColor = Color.White;
                    }
                }
            }
        }

       
        /// <summary>
        /// Dispatches toolbar clicks by control Name. Print centres a 350 by 195 area on the
        /// preview form. The search, scaling and thumbnail windows are only created while their
        /// Definition flag is false, so repeated clicks do not open duplicates.
        /// </summary>
        void Selected_Click(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            switch (control.Name)
            {
                case "PREVIEW_PRINT":
                    Report_Print print = new Report_Print();
                    print.Print(new Point(Form_Preview.Location.X + (Form_Preview.Width - 350) / 2, Form_Preview.Location.Y + (Form_Preview.Height - 195) / 2));
                    break;
                case "PREVIEW_OPEN":
                    // Keeps the Open button shown as selected while Preview_LoadReport.Load runs,
                    // then restores it.
                    menu_Item[0].Select_Stay();
                    new Preview_LoadReport().Load();
                    menu_Item[0].Select_Restore(control);
                    break;
                case "PREVIEW_SEARCH":
                    if (!Definition.SetSearch)
                    {
                        Definition.SetSearch = true;
                        preview_Search = new Preview_Search();
                        preview_Search.Show();
                    }
                    break;
                case "PREVIEW_SCALING":
                    if (!Definition.SetScaling)
                    {
                        preview_SetScaling = new Preview_SetScaling();
                        preview_SetScaling.Show();
                        Definition.SetScaling = true;
                    }            
                    break;
                case "PREVIEW_THUMBNAIL":
                    if (!Definition.SetThumbnail)
                    {
                        preview_Thumbnail = new Preview_Thumbnail();
                        preview_Thumbnail.Show();
                        Definition.SetThumbnail = true;
                        Set_Thumbnail();
                    }                      
                    break;
                // Each navigation case checks the button's enabled flag, indexed by its Tag, so a
                // button Set_Menu has disabled does nothing. BEFORE and NEXT only step the index;
                // ToPage does the clamping.
                case "PREVIEW_FIRST":
                    if (menu_Item[0].menuEnable[(int)control.Tag])
                    {
                        Definition.Preview_Num = 0;
                        ToPage();
                    }                   
                    break;
                case "PREVIEW_BEFORE":
                    if (menu_Item[0].menuEnable[(int)control.Tag])
                    {
                        Definition.Preview_Num--;
                        ToPage();
                    }                   
                    break;
                case "PREVIEW_NEXT":
                    if (menu_Item[0].menuEnable[(int)control.Tag])
                    {
                        Definition.Preview_Num++;
                        ToPage();
                    }
                    break;
                case "PREVIEW_LAST":
                    if (menu_Item[0].menuEnable[(int)control.Tag])
                    {
                        Definition.Preview_Num = Preview_Show.report_pages.Count - 1;
                        ToPage();
                    }
                    break;
                // Same shutdown sequence as the title-bar close button: helper windows close
                // first, then closing the form raises FormPreview_FormClosed.
                case "PREVIEW_EXIT":
                    if (Definition.SetScaling) preview_SetScaling.Form_Scaling.Form_Close();
                    if (Definition.SetThumbnail) preview_Thumbnail.Form_Thumbnail.Form_Close();
                    if (Definition.SetSearch) preview_Search.Form_Search.Form_Close();
                    Form_Preview.Close();
                    break;
                case "PREVIEW_HELP":
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 预览页码
        /// </summary>
        public static void ToPage()
        {
            Definition.Preview_Num = Definition.Preview_Num < 0 ? 0 : Definition.Preview_Num;
            Definition.Preview_Num = Definition.Preview_Num > Preview_Show.report_pages.Count - 1 ? Preview_Show.report_pages.Count - 1 : Definition.Preview_Num;
            //预览新内容
            if (string.IsNullOrEmpty(pgNum.Value))
            {
                pgNum.Value = (Definition.Preview_Num + 1).ToString();
            }
            else
            {
                pgNum.Value = (Definition.Preview_Num + 1).ToString();
            }
            //预览缩略图
            if (Definition.SetThumbnail)
            {
                Set_Thumbnail();
            }
            //预览报表，显示比例
            Preview_Show.panel_preview.AutoScrollPosition = new Point(0, 0);
            Preview_Show.panel_controls.Height = Preview_Show.panel_preview.Height + 1;
            Preview_Show.panel_controls.Width = Preview_Show.panel_preview.Width - 18;
            Preview_Show.Display(Definition.Scaling, Definition.Preview_Num);
            Preview_Show.Display_Info();
            Paging(Definition.Preview_Num);

            Set_Menu();
        }

        /// <summary>
        /// Enables FIRST, BEFORE, NEXT and LAST (toolbar indices 5 to 8) from the number in pgNum,
        /// so ToPage must set pgNum first. With fewer than 2 pages all four are disabled, along
        /// with item 14 of Preview_Show.Preview_Menu. On page 1 only NEXT and LAST work, on the
        /// last page only FIRST and BEFORE work, and in between all four work. An embedded preview
        /// skips all of this.
        /// </summary>
        public static void Set_Menu()
        {
            if (!Definition.Preview_Embedded)
            {
                //预览上下页
                if (Preview_Show.report_pages.Count < 2)
                {
                    for (int i = 5; i < 9; i++)
                    {
                        menu_Item[0].SetItemEnable(toolBar[0], i, false);
                    }
                    Preview_Show.Preview_Menu.Items[14].Enabled = false;
                }
                else
                {
                    Preview_Show.Preview_Menu.Items[14].Enabled = true;
                    if (int.Parse(pgNum.Value) == 1)
                    {
                        menu_Item[0].SetItemEnable(toolBar[0], 5, false);
                        menu_Item[0].SetItemEnable(toolBar[0], 6, false);
                        menu_Item[0].SetItemEnable(toolBar[0], 7, true);
                        menu_Item[0].SetItemEnable(toolBar[0], 8, true);
                    }
                    else if (int.Parse(pgNum.Value) == Preview_Show.report_pages.Count)
                    {
                        menu_Item[0].SetItemEnable(toolBar[0], 5, true);
                        menu_Item[0].SetItemEnable(toolBar[0], 6, true);
                        menu_Item[0].SetItemEnable(toolBar[0], 7, false);
                        menu_Item[0].SetItemEnable(toolBar[0], 8, false);
                    }
                    else
                    {
                        for (int i = 5; i < 9; i++)
                        {
                            menu_Item[0].SetItemEnable(toolBar[0], i, true);
                        }
                    }
                }
            }
            
        }
        /// <summary>
        /// 代码页
        /// </summary>
        /// <param name="fPage_Ing"></param>
        public static void Paging(int fPage_Ing)
        {
            int Pagenum = Preview_Show.report_pages.Count; string Pagevalue = "";
            if (fPage_Ing > Pagenum) fPage_Ing = Pagenum;
            int first, last;
            bool E1, E2;
            // Ten or fewer pages list every page. Otherwise the window starts 6 before fPage_Ing.
            // Example with 30 pages and fPage_Ing 12: first is 6, last is 16, both ellipses apply,
            // giving "[1] ", "... ", "[7]" to "[16]", "... ", "[30]", which is 14 entries, exactly
            // the label count.
            if (Pagenum <= 10)
            {
                first = 0;
                last = Pagenum;
                E1 = false; E2 = false;
            }
            else
            {
                first = fPage_Ing - 1 - 5;
                // A window that would start before page 1 is pinned to pages 1 to 10 and only the
                // end ellipsis and last page are added. For example, fPage_Ing 3 gives first -3,
                // which is pinned to 0.
                if (first <= 0)
                {
                    first = 0;
                    last = 10;
                    E1 = false;
                    E2 = true;
                }
                else
                {
                    last = first + 10;
                    // A window that would run past the end is pinned to the last ten pages with
                    // only the leading "[1] ,... ,". For example, 30 pages with fPage_Ing 28 gives
                    // first 22 and last 32, so first is reset to 20 and the strip shows 21 to 30.
                    if (last >= Pagenum)
                    {
                        first = Pagenum - 10;
                        last = Pagenum;
                        E1 = true;
                        E2 = false;
                    }
                    else
                    {
                        last = first + 10;
                        E1 = true; E2 = true;
                    }
                }
            }
            for (int j = first; j < last; j++)
            {
                if (j + 1 == fPage_Ing)
                {
                    Pagevalue = Pagevalue + "[" + (j + 1).ToString() + "],";
                }
                else
                {
                    Pagevalue = Pagevalue + "[" + (j + 1).ToString() + "],";
                }
            }
            if (E1)
            {
                Pagevalue = "[1] ,... ," + Pagevalue + ",";
            }
            if (E2)
            {
                Pagevalue = Pagevalue + "... ,[" + Pagenum.ToString() + "],";
            }
            string[] pc = Pagevalue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // All 14 labels are hidden first, so labels past the new entry count stay hidden. Only
            // the first pc.Length labels are filled and shown again.
            for (int i = 13; i > -1; i--) page_codeLabel[i].Visible = false;
            for (int i = pc.Length - 1; i > -1; i--)
            {
                page_codeLabel[i].AutoSize = true;
                page_codeLabel[i].Text = pc[i];
                // A label is coloured as selected when its number equals the 1-based
                // Definition.Preview_Num, not fPage_Ing.
                if (page_codeLabel[i].Text.Replace("[", "").Replace("]", "") == (Definition.Preview_Num + 1).ToString())
                {
                    page_codeLabel[i].ForeColor = Definition.PageCode_SelectedColor;
                }
                else
                {
                    page_codeLabel[i].ForeColor = Definition.PageCode_TextColor;
                }
            }
            for (int i = pc.Length - 1; i > -1; i--) page_codeLabel[i].Visible = true;
        }
        /// <summary>
        /// 设置缩略图
        /// </summary>
        static void Set_Thumbnail()
        {
            (preview_Thumbnail.report_box.Children[preview_Thumbnail.choose_Num] as System.Windows.Controls.Canvas).Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            ((preview_Thumbnail.report_box.Children[preview_Thumbnail.choose_Num] as System.Windows.Controls.Canvas).Children[0] as System.Windows.Controls.Canvas).Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            preview_Thumbnail.choose_Num = Definition.Preview_Num;
            (preview_Thumbnail.report_box.Children[preview_Thumbnail.choose_Num] as System.Windows.Controls.Canvas).Background = new System.Windows.Media.SolidColorBrush(Definition.Thumbnail_SelectBoxColor);
            ((preview_Thumbnail.report_box.Children[preview_Thumbnail.choose_Num] as System.Windows.Controls.Canvas).Children[0] as System.Windows.Controls.Canvas).Background = new System.Windows.Media.SolidColorBrush(Definition.Thumbnail_SelectImageColor);
            preview_Thumbnail.label_info.Word = "✐ " + Preview_Show.report_pages[preview_Thumbnail.choose_Num].page_Info;
            preview_Thumbnail.label_num.Word = "(" + (preview_Thumbnail.choose_Num + 1).ToString() + " / " + Preview_Show.report_pages.Count.ToString() + ")";
            preview_Thumbnail.Set_ThumbnailMenu();
            //显示滚动条
            preview_Thumbnail.scrollViewer.ScrollToVerticalOffset(Definition.Preview_Num * 109);
        }
    }
}
