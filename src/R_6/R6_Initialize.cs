/*
 * Builds the report designer's main window. It first shows a borderless splash image, then builds
 * a borderless 1100x720 form with a custom title strip, window buttons, a four-entry menu, a
 * toolbar, page tabs, a page list and a control strip. Shared state sits in the static Definition
 * class: the Pages list, the current page index Pcurrent, the form's size and position, and the
 * ReportChange_Flag change marker. Created must run before any handler here, because the handlers
 * use the static panels, labels and tab control it assigns. Tab events go through Get_Index,
 * Move_Index and Delete_Index to the page list helpers, and form key events drive edit shortcuts
 * and pixel nudging of the selected element.
 */
using CONTEXT;
using solteLix;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace R_6
{
    /// <summary>
    /// 初始化界面
    /// </summary>
    public class R6_Initialize
    {
        /// <summary>
        /// The main designer window, assigned by Created. The resize, move, button and key handlers
        /// all read it, so they must not run before Created.
        /// </summary>
        public static ConextForm Form_Design;
        /// <summary>
        /// The splash form. Initialize replaces it with a new instance on every call.
        /// </summary>
        static ConextForm Initialize_form;
        static PanelEx Panel_Main;   //主面板
        static PanelEx Panel_Design;  //设计面板
        public static PanelEx page_Design;  //页面设计最大面板
        public static Label Title_Label;  //标题文本
        public static PanelEx pageList_Box;   //页面列表面板
        public static PanelEx controlSet_Box;  //控件集面板
        public static ConextTabControl conextTab;//设计页面选项卡面板
        /// <summary>
        /// Lets a click on the splash close it. Created sets it to true only at its end, so the
        /// splash stays up while the designer is being built. Nothing resets it, so later splashes
        /// can be closed at once.
        /// </summary>
        static bool Logo_Flag = false;
        /// <summary>
        /// Indices 0 to 2 are the images the three title buttons start with and match each button's
        /// Tag. Index 3 replaces index 1 while the window is maximized.
        /// </summary>
        static Bitmap[] Icon_Control = { Resource.minimize, Resource.maximize, Resource.winclose, Resource.rest };//按钮
        /// <summary>
        /// Resting location of each title button, indexed by Tag. The mouse down and up handlers
        /// offset from these values, so presses never accumulate drift.
        /// </summary>
        static Point[] press = new Point[3];
        /// <summary>
        /// The four top menu labels. Menu_Click recolours them so that only the chosen one looks
        /// selected.
        /// </summary>
        static Label[] menu_Label = new Label[4];
        /// <summary>
        /// Index of the active top menu and of its toolbar in R6_ToolBar.toolBar. It starts at 0 to
        /// match label 0, which Created highlights.
        /// </summary>
        public static int choose_Num = 0;

        /// <summary>
        /// 移动窗体
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        /// <summary>
        /// Called together with ReleaseCapture in FormMove_MouseDown to hand a title-strip drag
        /// over to Windows.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// logo 界面
        /// </summary>
        /// <param name="type"></param>
        public static void Initialize(int type = 0)
        {
            // The form is 500x313. The type 1 placement below subtracts these same numbers to
            // centre the splash, so both must change together.
            Initialize_form = new ConextForm
            {
                Size = new Size(500, 313),
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.Manual,
                TopMost = true,
                ShowIcon = false,
                ShowInTaskbar = false,
                BackColor = Color.FromArgb(238, 238, 242),
                Opacity = 0.97,
                BackgroundImage = Resource.ready
            };
            // With type 0 the splash is centred on the screen. Any type other than 0 or 1 keeps
            // Manual placement at the form's default location.
            if (type == 0)
            {
                Initialize_form.StartPosition = FormStartPosition.CenterScreen;
            }
            if (type == 1)
            {
                // Centres the splash over the last recorded designer bounds. For example,
                // FormPoint (100,50) and FormSize 1100x720 give (100+300, 50+203) = (400,253),
                // because integer division turns 407/2 into 203.
                Initialize_form.Location = new Point(Definition.FormPoint.X + (Definition.FormSize.Width - 500) / 2, Definition.FormPoint.Y + (Definition.FormSize.Height - 313) / 2);    //获取主界面尺寸
            }
            // Clicks are ignored until Logo_Flag is set, so the splash cannot be dismissed before
            // the designer is ready.
            Initialize_form.MouseDown += (s, e) =>
            {
                if (Logo_Flag)
                {
                    Initialize_form.Close();
                }
            };
            Initialize_form.Show();
        }

        /// <summary>
        /// report 主界面设计
        /// </summary>
        public void Created()
        {
            // Shows the splash centred on the screen before the slower setup below. Created later
            // sets Logo_Flag so the splash can be clicked away.
            Initialize();//显示logo
            //定义项目
            Definition.Clear_Data();

            //菜单
            R6_InitializeAuxMenu.Initialize_DataMenu();    //菜单
            // The auxiliary menus are built right after Clear_Data resets the report definition
            // and before any panel that may use them.
            R6_InitializeAuxMenu.PageMenu();
            R6_InitializeAuxMenu.TextMenu();
            R6_InitializeAuxMenu.SqlMenu();
            R6_InitializeAuxMenu.FontSizeMenu();
            R6_InitializeAuxMenu.LandscapeMenu();
            R6_InitializeAuxMenu.BandMenu();
            R6_InitializeAuxMenu.ControlMenu();
            R6_InitializeAuxMenu.PageCodeMneu();
            R6_InitializeAuxMenu.FontTypeMenu();

            //主界面
            Form_Design = new ConextForm
            {
                Size = new Size(1100, 720),
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.CenterScreen,
                TopMost = false,
                ShowIcon = false,
                ShowInTaskbar = false,
                Opacity = 0.97
            };
            // The resize handler reads Panel_Main and Definition.Pages, both of which are filled
            // further down. Resize events raised before that point would reach it early.
            Form_Design.Resize += (FormDesign_Resize);
            // KeyPreview sends key presses to the form's KeyDown and KeyUp handlers even when a
            // child control has focus. Without it the shortcuts would only work with the form
            // itself focused.
            Form_Design.KeyPreview = true;
            Form_Design.KeyDown += FormDesign_KeyDown;
            Form_Design.KeyUp += FormDesign_KeyUp;
            Form_Design.MinimumSize = new Size(1100, 720);
            Form_Design.FormClosed += FormDesign_FormClosed;
            // Records the starting size so the splash and the message box can centre on the
            // designer before any resize happens.
            Definition.FormSize = Form_Design.Size;
            //缓冲面板
            Panel_Main = new PanelEx
            {
                Size = new Size(Form_Design.Width - 1, Form_Design.Height - 61),
                Location = new Point(0, 60),
                BackColor = Color.FromArgb(238, 238, 242)
            };
            // Panel_Main fills the space below the 60-pixel title strip: one pixel narrower than
            // the form and 61 pixels shorter, starting at y=60. FormDesign_Resize repeats the same
            // arithmetic.
            Form_Design.Controls.Add(Panel_Main);

            //设计主面板
            PanelEx panel_Left = new PanelEx
            {
                Dock = DockStyle.Fill,
                BackColor = Color.Transparent
            };
            Panel_Main.Controls.Add(panel_Left);

            //主设计面板部件
            Panel_Design = new PanelEx
            {
                Dock = DockStyle.Fill,
                BackColor = Color.FromArgb(93, 107, 153)
            };

            ////设计面板上方空余部件
            PanelEx panel_EmptyTop = new PanelEx
            {
                Dock = DockStyle.Top,
                Height = 2,
                BackColor = Color.Transparent
            };
            // Panel_Design gets a 2-pixel transparent strip at its top before its other docked
            // children are added.
            Panel_Design.Controls.Add(panel_EmptyTop);

            panel_Left.Controls.Add(Panel_Design);

            //标题面板
            PanelEx panel_Title = new PanelEx
            {
                Dock = DockStyle.Top,
                Height = 60,
                BackgroundImage = Resource.background,
                BackgroundImageLayout = ImageLayout.Stretch,
                Cursor = Cursors.Default
            };
            // The title strip and its labels all share FormMove_MouseDown, so pressing on any of
            // them drags the borderless window.
            panel_Title.MouseDown += (FormMove_MouseDown);
            Form_Design.Controls.Add(panel_Title);

            //标题logo
            PictureBoxEx pictureBox_Logo = new PictureBoxEx
            {
                Size = new Size(24, 24),
                Location = new Point(5, 4),
                Image = Resource.logo,
                BackColor = Color.Transparent
            };
            panel_Title.Controls.Add(pictureBox_Logo);

            //表头文本
            string Title_Text = "✎ REPORT-FILE ✎ " + Definition.Report_Name + "    ✎ CREAT-TIME ✎ " + DateTime.Now.ToString() + "  ✎";
            // Shows the report name and the time Created ran. Neither value updates later from
            // this code.
            Title_Label = new Label
            {
                AutoSize = true,
                Location = new Point(260, 40),
                Text = Title_Text,
                Font = Definition.SYSTEM_FONT,
                ForeColor = Color.FromArgb(225, 225, 225),
                BackColor = Color.Transparent
            };
            Title_Label.MouseDown += FormMove_MouseDown;
            panel_Title.Controls.Add(Title_Label);

            //界面标题
            Label Inter_Label = new Label
            {
                AutoSize = true,
                Location = new Point(30, 8),
                Font = Definition.SYSTEM_FONT,
                Text = "Report.NET 6.0.01 -[design]",
                ForeColor = Color.White,
                BackColor = Color.Transparent
            };
            Inter_Label.MouseDown += FormMove_MouseDown;
            panel_Title.Controls.Add(Inter_Label);

            // Shows the runtime version and the printer name taken from Definition.printDocument,
            // which must exist before Created runs.
            Label other_Info = new Label
            {
                AutoSize = true,
                Location = new Point(210, 8),
                Font = Definition.SYSTEM_FONT,
                Text = "✐ .NET : " + Environment.Version + " ✐  PRINTER : "  + Definition.printDocument.PrinterSettings.PrinterName +" ✐",
                ForeColor = Color.FromArgb(210, 210, 210),
                BackColor = Color.Transparent
            };
            other_Info.MouseDown += (FormMove_MouseDown);
            panel_Title.Controls.Add(other_Info);

            //标题控制集
            PanelEx panel_Control = new PanelEx
            {
                Dock = DockStyle.Right,
                Width = 100,
                BackColor = Color.Transparent
            };
            // The panel is added to the form here and then added to panel_Title after the loop.
            // Adding a control to a second collection moves it there, so it ends up docked at the
            // right of the title strip.
            Form_Design.Controls.Add(panel_Control);
            // Builds the minimize, maximize and close buttons 35 pixels apart (x = 0, 35, 70)
            // inside the 100-pixel panel. Each Tag indexes press and Icon_Control.
            for (int i = 0; i < 3; i++)
            {
                PictureBoxEx pictureBox_Flag = new PictureBoxEx
                {
                    Size = new Size(25, 25),
                    Location = new Point(i * 35, 4),
                    Image = Icon_Control[i],
                    Cursor = Cursors.Hand,
                    BackColor = Color.Transparent,
                    Tag = i
                };
                // Saves each button's resting spot so the press effect can restore it exactly.
                press[i] = pictureBox_Flag.Location;
                pictureBox_Flag.MouseEnter += Control_MouseEnter;
                pictureBox_Flag.MouseLeave += Control_MouseLeave;
                pictureBox_Flag.MouseDown += Control_MouseDown;
                pictureBox_Flag.MouseUp += Control_MouseUp;
                pictureBox_Flag.Click += Control_Click;
                panel_Control.Controls.Add(pictureBox_Flag);
            }
            panel_Title.Controls.Add(panel_Control);

            //菜单
            string[] MenuArray = { " 设置(F) ", " 编辑(E) ", " 设计(D) ", " 帮助(H) " };
            // Places the four menu labels 60 pixels apart starting at x=3. Each Tag is the index
            // Menu_Click compares with choose_Num.
            for (int i = 0; i < 4; i++)
            {
                menu_Label[i] = new Label
                {
                    ForeColor = Color.White,
                    Text = MenuArray[i],
                    Location = new Point(3 + i * 60, 37),
                    Font = Definition.SYSTEM_FONT,
                    BackColor = Color.Transparent,
                    AutoSize = false,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Size = new Size(55, 23),
                    Cursor = Cursors.Hand,
                    Tag = i
                };
                menu_Label[i].Click += (Menu_Click);
                panel_Title.Controls.Add(menu_Label[i]);
            }
            // Marks menu 0 as selected to match the starting choose_Num of 0.
            menu_Label[0].BackColor = Color.FromArgb(238, 238, 242);
            menu_Label[0].ForeColor = Color.Black;

            ////菜单下工具栏
            PanelEx panel_ToolBar = new PanelEx
            {
                Dock = DockStyle.Top,
                Height = 35,
                BackColor = Color.FromArgb(238, 238, 242)
            };
            panel_Left.Controls.Add(panel_ToolBar);
            // R6_ToolBar fills its toolbars into this panel. Menu_Click and the key handlers later
            // depend on its toolBar and menu_Item arrays.
            R6_ToolBar.Initialize(panel_ToolBar);

            //设计面板
            page_Design = new PanelEx
            {
                Dock = DockStyle.Fill
            };
            Panel_Design.Controls.Add(page_Design);
            conextTab = new ConextTabControl
            {
                selectColor = Color.FromArgb(245, 204, 132),
                tabControlColor = Color.FromArgb(93, 107, 153),
                tabCloseFlag = true
            };
            conextTab.AddItem("  报表页 - 1  ");
            // Routes tab selection, tab moves and tab deletion to Get_Index, Move_Index and
            // Delete_Index. All three read conextTab's state fields.
            conextTab.Put(page_Design, default(Size), default(Point), new EventHandler(Get_Index), new EventHandler(Move_Index), new EventHandler(Delete_Index), DockStyle.Fill);
            // Builds the first design page, puts its box in tab 0 and adds the paper element for
            // the page's design area.
            R6_Design design = new R6_Design();
            design.Created();
            conextTab.AddControl(0, design.desing_Box);
            design.Add_NewPaperElement(design.design_Area); //添加新的报表页

            //页面列表信息面板
            pageList_Box = new PanelEx
            {
                Dock = DockStyle.Left,
                Width = 198,
                BackColor = Color.FromArgb(238, 238, 242)
            };
            Panel_Design.Controls.Add(pageList_Box);
            // The page list is set up after the first page exists, so it has a page to list.
            R6_PageListManage.Initialize(pageList_Box);

            //控件集面板
            controlSet_Box = new PanelEx
            {
                Dock = DockStyle.Bottom,
                Height = 62,
                Cursor = Cursors.Default,
                BackColor = Color.FromArgb(238, 238, 242)
            };
            Panel_Design.Controls.Add(controlSet_Box);
            R6_DrawObject.Line(controlSet_Box, DockStyle.Top);

            // These initializers run after all panels exist, since they fill the title strip and
            // the control strip built above.
            R6_ControlInfo.Initialize(); //显示标题面板尾部文件名和表头面板
            R6_ControlValueBox.Initialize(); //控件信息集
            // Item 3 of the page list's attribute menu starts disabled.
            R6_PageListManage.AttrMenu_Item.SetItemEnable(R6_PageListManage.attrinfo, 3, false); //禁用去掉编码菜单

            R6_ToolBar.Set_MenuState();
            // Clears the change marker so that building the interface and the first page does not
            // count as a report change when the window closes.
            Definition.ReportChange_Flag = false;
            // Only now can a click close the splash, because the designer is fully built.
            Logo_Flag = true;
            Form_Design.Show();
        }

        /// <summary>
        /// 判断关闭时的报表情况
        /// </summary>
        private void FormDesign_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Asks only when the report has changed. A message box result of -1 exits the process,
            // a positive result saves the report, and 0 does neither.
            if (Definition.ReportChange_Flag)
            {
                int bt = 0;
                Bitmap ico = new Bitmap(65, 65);
                ConextDrawText conDraw = new ConextDrawText();
                conDraw.DrawFontAwesome(ico, ConextFontAwesome.Type.ExclamationTriangle, 65, System.Drawing.Color.Salmon, new System.Drawing.Point(0, 0), false);
                // Centres a 310x90 message box over the last recorded designer bounds, using the
                // same arithmetic as the splash. For 1100x720 at (0,0) it lands at (395,315).
                bt = new R6_MessageBox().Show(new Size(310, 90), new Point(Definition.FormPoint.X + (Definition.FormSize.Width - 310) / 2, Definition.FormPoint.Y + (Definition.FormSize.Height - 90) / 2), ico, new Point(10, 17), new Size(65, 65), "报表内容已改变，是否保存当前报表 ？", new Point(75, 35), Color.Black);
                if (bt == -1)
                {
                    Close_System();
                }
                if (bt > 0)
                {
                    R6_Serializer.Save_Report();
                }
            }
        }

        /// <summary>
        /// main form resize
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        ///
        public static void FormDesign_Resize(object sender, EventArgs e)
        {
            // Records the new size and position so that later splashes and message boxes centre
            // over the current window.
            Definition.FormSize = Form_Design.Size;
            Definition.FormPoint = Form_Design.Location;   //获取主界面尺寸
            // Keeps the designer area 60 pixels below the title strip, using the same sizes set in
            // Created.
            Panel_Main.Size = new Size(Form_Design.Width - 1, Form_Design.Height - 61);
            // Resets each page's scroll position and then centres its design panel horizontally.
            foreach (var item in Definition.Pages)
            {
                (item.panel_Design.Parent as PanelEx).VerticalScroll.Value = 0;
                (item.panel_Design.Parent as PanelEx).HorizontalScroll.Value = 0;
                // The containers are reached by child index, so this relies on the page
                // container's child order staying fixed. These children are moved back to offset 0
                // along with the scroll reset above.
                item.panel_Design.Parent.Parent.Controls[1].Controls[0].Top = 0;
                item.panel_Design.Parent.Parent.Controls[2].Controls[0].Left = 0;
                // The available width is the form width minus 218. It drops by another 20 when the
                // panel is taller than the form height minus 202. For example, a 1100-wide form
                // gives 882, and a 600-wide panel is placed at (882-600)/2 = 141. A panel wider
                // than the available width is placed at 0.
                int width = Form_Design.Width - 218;
                if (item.panel_Design.Height > Form_Design.Height - 202)
                    width -= 20;
                int left = width < item.panel_Design.Width ? 0 : (width - item.panel_Design.Width) / 2;
                item.panel_Design.Location = new Point(left, 0);
            }
        }

        /// <summary>
        /// 窗体移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void FormMove_MouseDown(object sender, MouseEventArgs e)
        {
            // Dragging works only with the left button and only while the window is not maximized
            // or minimized.
            if ((e.Button == MouseButtons.Left) && (Form_Design.WindowState == FormWindowState.Normal))
            {
                // Capture is released first so Windows can take over the drag started by the
                // message that follows.
                ReleaseCapture();
                SendMessage(Form_Design.Handle, 0xA1, 2, 0);
                // The position is read after SendMessage returns, so it holds where the window was
                // dropped.
                Definition.FormPoint = Form_Design.Location;   //获取主界面尺寸
            }
        }

        /// <summary>
        /// 主按钮控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Control_MouseUp(object sender, MouseEventArgs e)   //鼠标弹起
        {
            Control control = (Control)sender;
            // Restores the resting location from press, which undoes the one-pixel press offset.
            control.Location = new Point(press[(int)control.Tag].X, press[(int)control.Tag].Y);    //鼠标弹起位置
        }

        private static void Control_MouseDown(object sender, MouseEventArgs e)  //鼠标按下
        {
            Control control = (Control)sender;
            // Shifts the button one pixel right and down from its resting spot to show a press.
            // Because it is always based on press, repeated presses never accumulate.
            control.Location = new Point(press[(int)control.Tag].X + 1, press[(int)control.Tag].Y + 1);  //鼠标按下位置
        }

        private static void Control_MouseEnter(object sender, EventArgs e)  //鼠标经过
        {
            Control control = (Control)sender;
            control.BackColor = Color.FromArgb(62, 109, 182);
        }

        private static void Control_MouseLeave(object sender, EventArgs e)   //鼠标离开
        {
            Control control = (Control)sender;
            control.BackColor = Color.Transparent;
        }

        /// <summary>
        /// 主按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Control_Click(object sender, EventArgs e)
        {
            PictureBoxEx pictureBox_Flag = (PictureBoxEx)sender;
            switch ((int)pictureBox_Flag.Tag)
            {
                case 0:  //最小化
                    // Maximize toggles between Maximized and Normal and swaps the button image
                    // between Icon_Control[3] and Icon_Control[1]. Close triggers
                    // FormDesign_FormClosed.
                    Form_Design.WindowState = FormWindowState.Minimized;
                    break;
                case 1:   //最大化
                    if (Form_Design.WindowState == FormWindowState.Normal)
                    {
                        Form_Design.WindowState = FormWindowState.Maximized;
                        pictureBox_Flag.Image = Icon_Control[3];
                    }
                    else
                    {
                        Form_Design.WindowState = FormWindowState.Normal;
                        pictureBox_Flag.Image = Icon_Control[1];
                    }
                    break;
                case 2:  //关闭
                    Form_Design.Close();
                    break;
            }
        }

        /// <summary>
        /// 菜单切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Menu_Click(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            // Clicking the menu that is already active does nothing.
            if ((int)control.Tag != choose_Num)
            {
                // For example, with choose_Num 0, clicking Tag 2 first hides toolbar 0 and resets
                // label 0 at i=0. At i=2 it hides toolBar[choose_Num], shows toolbar 2, highlights
                // label 2 and sets choose_Num to 2.
                for (int i = 0; i < 4; i++)
                {
                    if (i == (int)control.Tag)  //选中
                    {
                        R6_ToolBar.toolBar[choose_Num].Visible = false;
                        R6_ToolBar.toolBar[i].Visible = true;
                        menu_Label[i].BackColor = Color.FromArgb(238, 238, 242);
                        menu_Label[i].ForeColor = Color.Black;
                        choose_Num = i;
                    }
                    else
                    {
                        R6_ToolBar.toolBar[i].Visible = false;
                        menu_Label[i].BackColor = Color.Transparent;
                        menu_Label[i].ForeColor = Color.White;
                    }
                }
            }
        }

        /// <summary>
        /// 关闭整个系统
        /// </summary>
        public static void Close_System()
        {
            // Ends the whole process with exit code 0.
            Environment.Exit(0);
        }

        /// <summary>
        /// 获取页面序列号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Get_Index(object sender, EventArgs e)
        {
            // Skips all work when the selected tab is already the current page.
            if (Definition.Pcurrent == conextTab.selectIndex)
                return;

            // Page list items are looked up by the name "MainItem_" plus the page index. The old
            // item is unhighlighted before Pcurrent changes, and the new one is highlighted after.
            R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()].BackColor = Color.FromArgb(250, 250, 250);
            Definition.Pcurrent = conextTab.selectIndex;
            Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];
            R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()].BackColor = Color.FromArgb(229, 235, 255);
            R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()].Select();
            // The property editor loads from the page's current element only when the page has
            // elements, so an empty page keeps the previous editor contents.
            if (page.PageElements.Count > 0)
            {
                R6_ControlValueBox.Set_ControlValue(page.PageElements[page.Current_Num].ControlType);
                R6_SetControlValue.SetValue();
                R6_Opertion.Set_ControlSelectState(1);
            }
            // The data table and field menus are refreshed only for a page with a TabName and only
            // when neither the web service flag nor the socket flag is set.
            if (!string.IsNullOrEmpty(page.TabName))
            {
                if (!Definition.WebService_Flag && !Definition.Socket_Flag)
                {
                    R6_InitializeAuxMenu.Set_DataTabMenu();
                    R6_InitializeAuxMenu.Set_FieldMenu();
                }
            }
            R6_ToolBar.Set_MenuState();
            R6_PageListManage.Display_ListInfo();
            R6_ControlInfo.Info_SelectControlType();
            R6_ControlInfo.Info_SelectControlPoint();
            R6_ToolBar.Set_MenuState();
        }

        /// <summary>
        /// 移动报表页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Move_Index(object sender, EventArgs e)
        {
            // Pages are swapped only when the tab control reports two valid and different indices.
            // The page button states are refreshed in every case.
            if (conextTab.source > -1 && conextTab.destination > -1 && conextTab.source != conextTab.destination)
            {
                R6_PageListManage.Swap_reportPage(conextTab.source, conextTab.destination);
            }
            R6_PageListManage.Set_PageButtonEnable();
        }

        /// <summary>
        /// 删除报表页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Delete_Index(object sender, EventArgs e)
        {
            // The last remaining page is never deleted. With one page this handler does nothing.
            if (Definition.Pages.Count > 1)
            {
                // Selects the tab being deleted and makes it current, because Delete_reportPage
                // acts on Pcurrent.
                conextTab.delete = false;
                conextTab.setSelect(conextTab.deleteTag);
                Definition.Pcurrent = conextTab.deleteTag;
                // In web service or socket mode the tab is selected but the page is kept.
                if (Definition.WebService_Flag || Definition.Socket_Flag)
                {
                    return;
                }
                R6_PageListManage.Delete_reportPage(1);
                R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()].BackColor = Color.FromArgb(229, 235, 255);
                R6_PageListManage.Display_ListInfo();

                R6_ControlInfo.Info_SelectControlType();
                R6_ControlInfo.Info_SelectControlPoint();
            }
        }

        /// <summary>
        /// 判断快捷键是否有效
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void FormDesign_KeyDown(object sender, KeyEventArgs e)
        {
            // All shortcuts are off when the web service flag or the socket flag is set.
            if (Definition.WebService_Flag || Definition.Socket_Flag)
                return;
            // Each Alt shortcut runs only if its menu item is enabled in R6_ToolBar.menu_Item:
            // edit menu entries 6 to 11 and design menu entries 17 to 20. Each one returns even
            // when its entry is disabled, so it never falls through to the nudging below.
            if (e.Alt && e.KeyCode == Keys.X)//剪切
            {
                if (R6_ToolBar.menu_Item[1].menuEnable[7]) R6_Opertion.CutElement();
                return;
            }
            if (e.Alt && e.KeyCode == Keys.C)//拷贝
            {
                if (R6_ToolBar.menu_Item[1].menuEnable[6]) R6_Opertion.CopyElement();
                return;
            }

            if (e.Alt && e.KeyCode == Keys.V)//粘贴
            {
                if (R6_ToolBar.menu_Item[1].menuEnable[8]) R6_Opertion.PasterElement();
                return;
            }

            if (e.Alt && e.KeyCode == Keys.Delete)//删除
            {
                if (R6_ToolBar.menu_Item[1].menuEnable[9]) R6_Opertion.Delete_Element();
                return;
            }

            if (e.Alt && e.KeyCode == Keys.Z)//撤销
            {
                if (R6_ToolBar.menu_Item[1].menuEnable[10]) R6_Opertion.Cancel_Record();
                return;
            }

            if (e.Alt && e.KeyCode == Keys.R)//后退
            {
                if (R6_ToolBar.menu_Item[1].menuEnable[11]) R6_Opertion.Redo_Record();
                return;
            }

            if (e.Alt && e.KeyCode == Keys.U)//上移一层
            {
                if (R6_ToolBar.menu_Item[2].menuEnable[17]) R6_Opertion.Swap_Before();
                return;
            }
            if (e.Alt && e.KeyCode == Keys.T)//置顶
            {
                if (R6_ToolBar.menu_Item[2].menuEnable[18]) R6_Opertion.Swap_Top();
                return;
            }

            if (e.Alt && e.KeyCode == Keys.B)//下移一层
            {
                if (R6_ToolBar.menu_Item[2].menuEnable[19]) R6_Opertion.Swap_Last();
                return;
            }

            if (e.Alt && e.KeyCode == Keys.L)//底层
            {
                if (R6_ToolBar.menu_Item[2].menuEnable[20]) R6_Opertion.Swap_Next();
                return;
            }

            // Ctrl+arrow moves the selected element by one pixel and Shift+arrow resizes it by one
            // pixel. This runs only when the current page has elements. A key event has a single
            // KeyCode, so at most one branch below changes a value.
            if (Definition.Pages[Definition.Pcurrent].PageElements.Count > 0 &&
               ((e.Control && e.KeyCode == Keys.Right) ||
                (e.Control && e.KeyCode == Keys.Left) ||
                (e.Control && e.KeyCode == Keys.Up) ||
                (e.Control && e.KeyCode == Keys.Down) ||
                (e.Shift && e.KeyCode == Keys.Right) ||
                (e.Shift && e.KeyCode == Keys.Left) ||
                (e.Shift && e.KeyCode == Keys.Up) ||
                (e.Shift && e.KeyCode == Keys.Down))
               )
            {
                // Works on copies of the selected element's bounds and its band, and writes them
                // back as a new Rectangle only after the checks pass.
                Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];
                int p_x = page.PageElements[page.Current_Num].Region.X;
                int p_y = page.PageElements[page.Current_Num].Region.Y;
                int p_w = page.PageElements[page.Current_Num].Region.Width;
                int p_h = page.PageElements[page.Current_Num].Region.Height;
                int band = page.PageElements[page.Current_Num].Band;
                int type = (int)page.PageElements[page.Current_Num].ControlType;
                if (e.Control && e.KeyCode == Keys.Right)
                {
                    // The left edge stays between 0 and the band width minus the element width,
                    // measured against the band's Width rather than its X.
                    if (p_x >= page.Band_Objects[band].Region.Width - p_w)  //右移
                        return;
                    p_x++;
                }
                if (e.Control && e.KeyCode == Keys.Left)
                {
                    if (p_x <= 0)  //左移
                        return;
                    p_x--;
                }
                if (e.Control && e.KeyCode == Keys.Up)
                {
                    // Vertically the element keeps a 20-pixel margin inside the band. For example,
                    // with a band from 100 to 300 and an element 30 high, y stays between 120 and
                    // 250.
                    if (p_y <= page.Band_Objects[band].Region.Top + 20) //上移
                        return;
                    p_y--;
                }
                if (e.Control && e.KeyCode == Keys.Down)
                {
                    if (p_y >= page.Band_Objects[band].Region.Bottom - 20 - p_h) //下移
                        return;
                    p_y++;
                }
                // Shift+Right widens the element until its right edge reaches the band width.
                if (e.Shift && e.KeyCode == Keys.Right)
                {
                    if (p_x + p_w >= page.Band_Objects[band].Region.Width)  //右移
                        return;
                    p_w++;
                }
                if (e.Shift && e.KeyCode == Keys.Left)
                {
                    // Shift+Left and Shift+Up shrink width and height, never below 14 pixels.
                    if (p_w <= 14)  //左移
                        return;
                    p_w--;
                }
                if (e.Shift && e.KeyCode == Keys.Up)
                {
                    if (p_h <= 14) //上移
                        return;
                    p_h--;
                }
                if (e.Shift && e.KeyCode == Keys.Down)
                {
                    // Shift+Down grows the height until the bottom edge sits 20 pixels above the
                    // band bottom.
                    if (p_y + p_h >= page.Band_Objects[band].Region.Bottom - 20) //下移
                        return;
                    p_h++;
                }
                // Writes back the new bounds, refreshes the selection marks, repaints the design
                // area and marks the report as changed.
                page.PageElements[page.Current_Num].Region = new Rectangle(p_x, p_y, p_w, p_h);
                R6_Opertion.Set_ControlSelectState(1);
                page.panel_DesignArea.Invalidate();
                Definition.ReportChange_Flag = true;
            }
        }

        private static void FormDesign_KeyUp(object sender, KeyEventArgs e)
        {
            if (Definition.WebService_Flag || Definition.Socket_Flag)
                return;

            // On release of the same Ctrl or Shift arrow keys, the position readout is refreshed
            // and the change marker is set, even if KeyDown was blocked at a bound.
            if ((e.Control && e.KeyCode == Keys.Right) ||
                (e.Control && e.KeyCode == Keys.Left) ||
                (e.Control && e.KeyCode == Keys.Up) ||
                (e.Control && e.KeyCode == Keys.Down) ||
                (e.Shift && e.KeyCode == Keys.Right) ||
                (e.Shift && e.KeyCode == Keys.Left) ||
                (e.Shift && e.KeyCode == Keys.Up) ||
                (e.Shift && e.KeyCode == Keys.Down))
            {
                R6_ControlInfo.Info_SelectControlPoint();
                Definition.ReportChange_Flag = true;
            }
        }
    }
}
