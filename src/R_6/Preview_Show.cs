/*
 * Builds the on-screen report preview: it copies the designer's page faces, renders each one into
 * page bitmaps, and hosts them in a scrolling panel with a right-click menu for printing,
 * searching and zooming. Put is the entry point. It calls Load_Preview to fill
 * Definition.Preview_Pages, then Report_Generation to turn each face into Report_Page entries,
 * then Display to size the current page before the panel paints it. A face without a data link
 * gives one page through Draw_NoDataPage. A linked face gives one page per batch of rows through
 * Draw_DataPage, which draws its repeating band and then calls Draw_NoDataPage for the other
 * elements. The drawing methods share static state: report_pages, Cross_Text, pg_info and the
 * counters Altogether, Atpresent and Code_Atpresent. Report_Generation resets that state before it
 * draws anything.
 */
using QRCoder;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using solteLix;

namespace R_6
{
    /// <summary>
    /// Every member is static, so the process holds one set of preview state; calling Put again
    /// rebuilds report_pages and adds a new panel_preview to the given control.
    /// </summary>
    public class Preview_Show
    {
        #region ### 生成报表并显示结果 ###

        /// <summary>
        /// panel_preview is the docked, auto-scrolling viewport. panel_controls sits inside it and
        /// is the surface that pages are painted on and that mouse events are bound to; Display
        /// makes it larger than the viewport so that scrolling happens.
        /// </summary>
        public static solteLix.PanelEx panel_preview;
        public static solteLix.PanelEx panel_controls;
        /// <summary>
        /// Built in Put with 13 items. The first three print, search and clear the search; the
        /// remaining ten carry Tags 3 to 12, which TypeItem_Click turns into scaling indices 0 to
        /// 9.
        /// </summary>
        public static ContextMenuStrip Preview_Menu;
        /// <summary>
        /// Holds one entry per rendered preview page, in generation order. Controls_Paint, Display
        /// and Display_Info index it with Definition.Preview_Num, and Report_Generation clears it
        /// before rebuilding.
        /// </summary>
        public static List<Report_Page> report_pages = new List<Report_Page>();
        public static List<Text_Content> Search_Text = new List<Text_Content>();
        /// <summary>
        /// Holds the text records from the non-band elements of the data page being built.
        /// Draw_NoDataPage clears it on every call and fills it only when called with limit 1, and
        /// Draw_DataPage then appends it to that page's text list.
        /// </summary>
        public static List<Text_Content> Cross_Text = new List<Text_Content>();
        /// <summary>
        /// One shared helper instance, used for both FontAwesome shape glyphs and plain strings in
        /// both drawing methods.
        /// </summary>
        static solteLix.ConextDrawText DrawText = new solteLix.ConextDrawText();
        /// <summary>
        /// Records one drawn string. control_Region is in page-bitmap pixels, with the same
        /// rectangle the element bitmap was copied into. control_Page is the global page counter at
        /// drawing time. control_Band is the element's band index (0, 1 or 2).
        /// </summary>
        public class Text_Content
        {
            public Rectangle control_Region;
            public string control_Text;
            public int control_Page;
            public int control_Band;
        }
        /// <summary>
        /// One rendered preview page. page_Image is the full-size bitmap, and page_Region is the
        /// scaled rectangle that Display assigns on panel_controls. page_BackupImage is a WPF
        /// BitmapImage built from a copy of page_Image. page_Num and page_Band are assigned only in
        /// the no-data branch of Report_Generation, so pages built by Draw_DataPage keep their
        /// defaults.
        /// </summary>
        public class Report_Page
        {
            public int page_Num;
            public Rectangle page_Region;
            public string page_Info;
            public List<Text_Content> page_Text = new List<Text_Content>();
            public List<Definition.BandObject> page_Band = new List<Definition.BandObject>();
            public Bitmap page_Image;
            public System.Windows.Media.Imaging.BitmapImage page_BackupImage;
            //生成预览页代码
            public void OnPaint(PaintEventArgs e)
            {
                // Zooming happens here at paint time: the full-size bitmap is scaled into
                // page_Region, so a change of scaling never re-renders the report. A page that
                // Display has not sized still has an empty region.
                e.Graphics.DrawImage(page_Image, page_Region);
            }
        }
        /// <summary>
        /// Copied from Altogether on each pass of the counting loop in Report_Generation, so once
        /// counting ends it holds the number of pages the render pass is expected to produce.
        /// </summary>
        public static int Get_Altogether; //获取报表预览结果总页数
        /// <summary>
        /// The order of calls matters. Preview data is loaded and generated before any panel
        /// exists, the panels are sized from panel_preview only after it has been added to the
        /// control, and Display runs after report_pages is filled.
        /// </summary>
        public static void Put(Control control)
        {
            // Generation then works on Definition.Preview_Pages, a list rebuilt from
            // Definition.Pages on every call, with its record and page counters reset to zero.
            Load_Preview();
            // 预览进度条设置
            if (!Definition.Preview_Embedded)
            {
                // progress_type ends up as follows: 1 for a non-embedded preview fed by a web
                // service or socket, 0 for a non-embedded preview with neither, and unchanged for
                // an embedded preview.
                progress_type = 1;
            }

            // 可选中窗口外部进度条
            if(Definition.WebService_Flag)
            {
                // The web-service or socket generation call runs before Report_Generation, and the
                // two flags are checked in that order, so only one of them runs even if both are
                // set.
                Preview_NetReport.Report_WebServiceGeneration(Definition.WebService_Key, Definition.WebService_File);
            }else if(Definition.Socket_Flag)
            {
                Preview_NetReport.Report_SocketGeneration(Definition.Socket_Key, Definition.Socket_File);
            }else
            {
                if (!Definition.Preview_Embedded)
                {
                    // With no remote source, the progress window goes back to mode 0, which
                    // Report_Generation handles by calling Set_CenterScreen.
                    progress_type = 0;
                }
            }

            // 生成报表
            Report_Generation(Definition.Preview_Pages);
            // Only panel_controls overflows this panel, so the scroll range comes entirely from
            // the size that Display gives panel_controls.
            panel_preview = new solteLix.PanelEx { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.Transparent };
            control.Controls.Add(panel_preview);
            // A height one pixel above the viewport makes AutoScroll show a vertical scroll bar
            // from the start; the width is set 18 pixels narrower than the viewport.
            panel_controls = new solteLix.PanelEx
            {
                Size = new Size(panel_preview.Width - 18, panel_preview.Height + 1),
                Location = new Point(0, 0),
                BackColor = Color.Transparent
            };
            // 绑定事件
            panel_controls.MouseDown += new MouseEventHandler(Controls_MouseDown);
            panel_controls.MouseUp += new MouseEventHandler(Controls_MouseUp);
            panel_controls.MouseMove += new MouseEventHandler(Controls_MouseMove);
            // Paint redraws straight from report_pages every time, so Display only has to change
            // page_Region and invalidate.
            panel_controls.Paint += new PaintEventHandler(Controls_Paint);
            panel_preview.Controls.Add(panel_controls);


            // 初始化
            Definition.Scaling = report_pages.Count < 2 && Definition.Scaling == 9 ? 8 : Definition.Scaling; //不足两页时不使用双页预览
            // Sizes page 0 in the current scaling mode. Controls_Paint draws
            // report_pages[Definition.Preview_Num], so the two refer to the same page only while
            // that index is 0.
            Display(Definition.Scaling, 0);
            #region 预览缩放菜单
            // Holds icons for menu items 0 to 2 only; every zoom item uses Resource.zmenu.
            Bitmap[] TypePic = { Resource.print, Resource.search, Resource.clear_search };
            Preview_Menu = new ContextMenuStrip
            {
                ImageScalingSize = new Size(20, 20),
                Font = Definition.SYSTEM_FONT
            };
            string sname;
            // There are 3 command items plus 10 zoom items. Item i at 3 or above maps to
            // Scaling_Value[i - 3], so Scaling_Value needs at least 10 entries.
            for (int i = 0; i < 13; i++)
            {
                // Zoom indices 0 to 6 are numeric and get a "%" suffix, and indices 7 to 9 use
                // Scaling_Value as label text. For example, i = 5 reads Scaling_Value[2] and
                // appends "%".
                if (i == 0) sname = "打印报表";
                else if (i == 1) sname = "查找文字";
                else if (i == 2) sname = "清除查询结果";
                else sname = i - 3 < 7 ? Definition.Scaling_Value[i - 3] + "%" : Definition.Scaling_Value[i - 3];
                
                Bitmap TypePicImg = i < 3 ? TypePic[i] : Resource.zmenu;
                var item = new ToolStripMenuItem
                {
                    AutoSize = true,
                    Image = TypePicImg,
                    Text = sname,
                    Tag = i
                };
                // All 13 items share one handler, which dispatches on the integer Tag.
                item.Click += new EventHandler(TypeItem_Click);
                Preview_Menu.Items.Add(item);
                // Separators follow the print item and the clear-search item, splitting the menu
                // into print, search and zoom groups.
                if (i == 0 || i == 2)
                {
                    ToolStripSeparator Seperater = new ToolStripSeparator();
                    Preview_Menu.Items.Add(Seperater);
                }
            }
            Preview_Initialize.Set_Menu();
            #endregion
        }

        /// <summary>
        /// Left-button vertical panning state. drag is true between a non-right press and any
        /// button release, and control_sety is the press position in panel_controls coordinates.
        /// </summary>
        static bool drag = false; //是否能拖拽
        static int control_sety = 0; //  y坐标
        private static void Controls_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing any button ends the pan.
            drag = false;
        }
        private static void Controls_MouseDown(object sender, MouseEventArgs e)
        {
            // The right button only opens the menu, and only when Definition.Preview_ScailngMenu
            // is set; the click point is converted to screen coordinates for Show.
            if (e.Button == MouseButtons.Right)
            {
                if (Definition.Preview_ScailngMenu)
                {
                    Preview_Menu.Show(panel_controls.PointToScreen(e.Location));
                }
            }
            else
            {
                // The anchor is recorded once per press, so a second press during a drag does not
                // move it.
                if (!drag)
                {
                    drag = true;
                    control_sety = e.Y;
                }
            }
        }
        private static void Controls_MouseMove(object sender, MouseEventArgs e)
        {
            if (drag)
            {
                // The proposed Top is the current Top minus the drag distance, clamped at 0 so the
                // inner panel never moves below its origin. For example, Top -100 with a press at
                // y 300 and a move to y 250 gives -150; Top -20 dragged down 50 pixels gives 30,
                // which is clamped to 0.
                int offset = panel_controls.Top - (control_sety - e.Y) > 0 ? 0 : panel_controls.Top - (control_sety - e.Y); // 判断是否越界
                // The move is applied only while the inner panel's bottom stays below the
                // viewport's bottom. With a 600-pixel viewport and a 1500-pixel panel, offset -950
                // gives 1550, which is not less than 1500, so the move is refused.
                if (panel_preview.Height - offset < panel_controls.Height)
                {
                    panel_controls.Top = offset;
                    // Sets the scroll bar to the same position as the panel so the two stay in
                    // step.
                    panel_preview.VerticalScroll.Value = -offset;
                }
            }
        }
        private static void Controls_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is painted before generation or when every face produced zero pages.
            if (report_pages.Count == 0) return;
            report_pages[Definition.Preview_Num].OnPaint(e);
            // In mode 9 the following page is painted as well, into the second region that Display
            // assigned; on the last page only one is drawn.
            if (Definition.Scaling == 9)
            {
                if (Definition.Preview_Num + 1 < report_pages.Count)
                {
                    report_pages[Definition.Preview_Num + 1].OnPaint(e);
                }
            }
        }


        // 显示、缩放
        public static void Display(int scaling, int num)
        {
            // Data faces whose queries gave no rows leave no page to show.
            if (report_pages.Count == 0) return;
            // Scaling modes: 0 to 6 are fixed percentages from Scaling_Value, -1 is the custom
            // SetScaling_Value, 7 fits the page width, 8 fits the page height into the panel's
            // shorter side, and 9 shows two pages side by side.
            int height = 0;
            double ScalingValue = 0;
            int PicScaling = 0;


            // The fixed modes parse Scaling_Value with int.Parse, so entries 0 to 6 must be whole
            // numbers. Modes 7 to 9 leave PicScaling at 0 and skip the widening below.
            if (scaling > -1 && scaling < 7) PicScaling = int.Parse(Definition.Scaling_Value[scaling]);
            if (scaling == -1) PicScaling = Definition.SetScaling_Value;


            // 预留区域偏移
            if (PicScaling != 0)
            {
                // The panel is widened to the scaled page width plus 20 so horizontal scrolling
                // reaches the whole page; it is never narrowed here. For example, an 800-pixel
                // page at 150% gives 1220. TypeItem_Click resets the width before calling, so a
                // smaller zoom starts from the viewport width.
                double sc = report_pages[num].page_Image.Width * (PicScaling / 100.0) + 20.0;
                panel_controls.Width = sc > panel_controls.Width ? (int)sc : panel_controls.Width;
            }

            #region 定义变量
            if (scaling == 7) // 按页宽显示
            {
                // Fit-width factor is (panel width - 20) / image width. For example, a 1000-pixel
                // panel and an 800-pixel image give 1.225, so the page is drawn 980 pixels wide at
                // x 10.
                ScalingValue = report_pages[num].page_Image.Width;
                ScalingValue = (panel_controls.Width - 20) / ScalingValue;
            }

            Size img_size = new Size(0, 0);
            Point img_location = new Point(0, 0);
            #endregion

            #region 初始化变量值
            if (scaling == 7)
            {
                img_size = new Size((int)(ScalingValue * report_pages[num].page_Image.Width), (int)(ScalingValue * report_pages[num].page_Image.Height));
                img_location = new Point((panel_controls.Width - img_size.Width) / 2, 10);
                height = img_size.Height + 10;
            }
            else if (scaling == 8)
            {
                // The factor is (shorter panel side - 20) / image height. For example, a 1000 x
                // 700 panel and a 1000-pixel-tall image give 0.68. The content height is panel
                // height - 10, so the panel only grows if it was already larger than the viewport.
                int domain = panel_controls.Width < panel_controls.Height ? panel_controls.Width : panel_controls.Height;
                ScalingValue = (double)(domain - 20) / report_pages[num].page_Image.Height;
                img_size = new Size((int)(ScalingValue * report_pages[num].page_Image.Width), (int)(ScalingValue * report_pages[num].page_Image.Height));
                img_location = new Point((panel_controls.Width - img_size.Width) / 2, 10);
                height = panel_controls.Height - 10;
            }
            else if (scaling == 9)
            {
                // The half width is computed with integer division before conversion, so sc is
                // whole. For example, a width of 1030 gives sc 500, so the pages sit at x 10 and x
                // 520, each scaled to 500 pixels wide, and the content height is the taller page
                // plus 10.
                double sc = (panel_controls.Width - 30) / 2;
                int high = 0;
                if (num + 1 < report_pages.Count)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        ScalingValue = sc / report_pages[num + i].page_Image.Width;
                        img_size = new Size((int)(ScalingValue * report_pages[num + i].page_Image.Width), (int)(ScalingValue * report_pages[num + i].page_Image.Height));
                        img_location = new Point((int)(10 + (sc * i) + i * 10), 10);
                        report_pages[num + i].page_Region = new Rectangle(img_location, img_size);
                        high = high < img_size.Height ? img_size.Height : high;
                    }
                    height = high + 10;
                }
                else
                {
                    // On the last page, mode 9 draws that page alone at half width, against the
                    // left edge.
                    ScalingValue = sc / report_pages[num].page_Image.Width;
                    img_size = new Size((int)(ScalingValue * report_pages[num].page_Image.Width), (int)(ScalingValue * report_pages[num].page_Image.Height));
                    img_location = new Point(10, 10);
                    report_pages[num].page_Region = new Rectangle(img_location, img_size);
                    height = img_size.Height + 10;
                }
            }
            else
            {
                // Fixed or custom percentage, centred horizontally. Because the panel was widened
                // to the scaled width + 20 above, x is at least 10; for example, 1220 - 1200 gives
                // 20 / 2 = 10.
                ScalingValue = PicScaling / 100.0;
                img_size = new Size((int)(ScalingValue * report_pages[num].page_Image.Width), (int)(ScalingValue * report_pages[num].page_Image.Height));
                img_location = new Point((panel_controls.Width - img_size.Width) / 2, 10);
                height = img_size.Height + 10;
            }
            
            #endregion
            // Mode 9 has already assigned its regions inside its loop, and both of them would be
            // overwritten here.
            if (scaling != 9)
            {
                report_pages[num].page_Region = new Rectangle(img_location, img_size);
            }
            // The inner panel is kept at least one pixel taller than the viewport, which keeps the
            // vertical scroll bar present in every mode.
            panel_controls.Height = height + 10 < panel_preview.Height + 1 ? panel_preview.Height + 1 : height + 10;


            // Triggers Controls_Paint, which draws the new page_Region values.
            panel_controls.Invalidate();
        }

        /// <summary>
        /// Dispatches on the menu item's Tag: 0 prints, 1 opens search, 2 clears search results,
        /// and 3 to 12 select scaling indices 0 to 9.
        /// </summary>
        private static void TypeItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            if ((int)item.Tag == 0)
            {
                // The print dialog is placed at the menu's screen position.
                new Report_Print().Print(new Point(Preview_Menu.Left, Preview_Menu.Top));
            }else if((int)item.Tag == 1) //查询功能
            {
                // Definition.SetSearch marks an open search window, so repeated clicks do not
                // create a second Preview_Search while the flag stays set.
                if (!Definition.SetSearch)
                {
                    Definition.SetSearch = true;
                    Preview_Initialize.preview_Search = new Preview_Search();
                    Preview_Initialize.preview_Search.Show();
                }
            }
            else if ((int)item.Tag == 2) //清除查询结果
            {
                // The search box is emptied only if a search window exists, but Clear_Search runs
                // in both cases.
                if (Definition.SetSearch)
                {
                    Preview_Initialize.preview_Search.textBoxes.Value = "";
                }
                Preview_Search.Clear_Search();
            }
            else
            {
                // Tags 3 to 12 map to scaling indices 0 to 9, the same indices that Display,
                // Get_Scaling and the SetScaling checkboxes use.
                Definition.Scaling = (int)item.Tag - 3;
                // Scroll position and panel size are reset first. Display only ever widens the
                // panel and bases the fit modes on its current size, so a panel enlarged by a
                // previous zoom would otherwise distort the new layout.
                panel_preview.AutoScrollPosition = new Point(0, 0); //滚动条归0
                panel_controls.Height = panel_preview.Height + 1;
                panel_controls.Width = panel_preview.Width - 18;
                Display(Definition.Scaling, Definition.Preview_Num);
                // 设置缩放状态栏
                Preview_Initialize.pg_info.Word = Get_Scaling();
                // When the scaling-settings window is open, exactly one of its ten checkboxes is
                // ticked: the one at the new index.
                if (Definition.SetScaling)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        if ((int)item.Tag - 3 == i)
                        {
                            Preview_Initialize.preview_SetScaling.checkBox[i].Set(true);
                        }
                        else
                        {
                            Preview_Initialize.preview_SetScaling.checkBox[i].Set(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same index ranges as Display: 0 to 6 and -1 are shown as percentages, and 7 to
        /// 9 show their Scaling_Value text. Indices outside -1 to 9 would fall through to the else
        /// branch and index Scaling_Value directly.
        /// </summary>
        public static string Get_Scaling() //获取预览缩放信息
        {
            string ScalingPages;
            if (Definition.Scaling > -1 && Definition.Scaling < 7)
            {
                ScalingPages = Definition.Scaling_Value[Definition.Scaling] + "%";
            }else if (Definition.Scaling == -1)
            {
                ScalingPages = Definition.SetScaling_Value + "%";
            }
            else
            {
                ScalingPages = Definition.Scaling_Value[Definition.Scaling];
            }
            return "缩放：" + ScalingPages;
        }
        /// <summary>
        /// Shows the page number as 1-based over report_pages.Count, followed by the paper
        /// description stored in page_Info. It needs report_pages to hold an entry at
        /// Definition.Preview_Num.
        /// </summary>
        public static void Display_Info() //获取当前页信息
        {
            Preview_Initialize.pg_infonum.Word = "当前：" + (Definition.Preview_Num + 1).ToString() + " / " + report_pages.Count.ToString()
                + "，  报表页：" + report_pages[Definition.Preview_Num].page_Info;
        }

        /// <summary>
        /// Rebuilds Definition.Preview_Pages field by field from Definition.Pages. Current_Num and
        /// Record_Num start at 0 for every face, so counters from a previous preview are not
        /// carried over.
        /// </summary>
        public static void Load_Preview() //载入预览的数据
        {
            Definition.Preview_Pages.Clear();
            for (int p = 0; p < Definition.Pages.Count; p++)
            {
                Definition.Page_Face page = new Definition.Page_Face();
                page.Paper_Type = Definition.Pages[p].Paper_Type;
                page.Paper_Direction = Definition.Pages[p].Paper_Direction;
                page.Paper_Area = Definition.Pages[p].Paper_Area;
                page.Paper_Margin = Definition.Pages[p].Paper_Margin;
                page.Paper_Custom = Definition.Pages[p].Paper_Custom;
                page.Current_Num = 0;


                page.Link_Set.Link_Type = Definition.Pages[p].Link_Set.Link_Type;
                page.Link_Set.Link_UserName = Definition.Pages[p].Link_Set.Link_UserName;
                page.Link_Set.Link_Pasword = Definition.Pages[p].Link_Set.Link_Pasword;
                page.Link_Set.Link_ConnectionIP = Definition.Pages[p].Link_Set.Link_ConnectionIP;
                page.Link_Set.Link_DataName = Definition.Pages[p].Link_Set.Link_DataName;
                page.Link_Set.Link_Sql = Definition.Pages[p].Link_Set.Link_Sql;
                page.Link_Set.Link_Key = Definition.Pages[p].Link_Set.Link_Key;
                page.Link_Set.MySQL_Port = Definition.Pages[p].Link_Set.MySQL_Port;


                page.TabName = Definition.Pages[p].TabName;
                page.Pcode_Type = Definition.Pages[p].Pcode_Type;
                page.Record_Num = 0;
                page.Record_Enable = Definition.Pages[p].Record_Enable;
                // Exactly three bands are copied, with Band set to 0, 1 and 2. The drawing code
                // repeats band 1 once per data row and places bands 0 and 2 from their own
                // regions.
                for (int i = 0; i < 3; i++)
                {
                    Definition.BandObject Bands = new Definition.BandObject();
                    Bands.Band = i;
                    Bands.Region = Definition.Pages[p].Band_Objects[i].Region;
                    Bands.BandImage = Definition.Pages[p].Band_Objects[i].BandImage;
                    Bands.DraggingPoint = Definition.Pages[p].Band_Objects[i].DraggingPoint;
                    page.Band_Objects.Add(Bands);
                }

                for (int i = 0; i < Definition.Pages[p].PageElements.Count; i++)
                {
                    Definition.PageElement elements = new Definition.PageElement();
                    // Each element is copied into a new PageElement through
                    // R6_Opertion.Set_ObjValue, so the preview list holds its own element objects.
                    R6_Opertion.Set_ObjValue(elements, Definition.Pages[p].PageElements[i]);
                    page.PageElements.Add(elements);
                }

                Definition.Preview_Pages.Add(page);
            }
        }

        public static int progress_type = 0; //进度条位置 0屏幕中间 1主窗口
        public static Preview_Progress preview_Progress = new Preview_Progress();//进度条
        /// <summary>
        /// The screen point that Report_Generation passes to preview_Progress.Show.
        /// </summary>
        public static Point progress_point = new Point();

        /// <summary>
        /// Altogether is the expected page count across all faces. Atpresent counts pages generated
        /// so far, across faces. Code_Atpresent is the displayed page number minus one and restarts
        /// at 0 on faces with Pcode_Type 1.
        /// </summary>
        public static int Altogether;
        static int Atpresent; // 页码计数
        static int Code_Atpresent; // 分页码数

        public static int socket_record = 0; //Socket生成报表的时候返回的数据的指针

        public static string socket_page = null; //报表页面信息
        public static string socket_print = null; //打印局部信息

        /// <summary>
        /// 生成报表
        /// </summary>
        /// <param name="Elements">报表要素</param>
        public static void Report_Generation(List<Definition.Page_Face> Elements)
        {
            // Works in two passes over the faces: the first counts expected pages for the progress
            // display and page codes, and the second renders them.
            report_pages.Clear();
            if (Definition.Show_Progress)
            {
                preview_Progress.Show(progress_point);
                // DoEvents lets the progress window paint before the long synchronous work starts.
                Application.DoEvents();
                if(progress_type == 0)
                {
                    preview_Progress.Set_CenterScreen();
                }
            }
            Altogether = 0;
            Atpresent = 0;
            Code_Atpresent = 0;
            #region 预览生成数据总量
            // A face without a link counts as one page. A linked face counts as ceil(rows /
            // limit). For example, a body band 147 pixels tall gives bandheight 100, a noheight of
            // 850 gives limit 8, and 20 rows give 3 pages. The counting pass runs each linked
            // face's query, and Draw_DataPage runs it again.
            for (int p = 0; p < Elements.Count; p++)
            {
                if (Elements[p].Link_Set.Link_Type == LinkType.None) //没有连接数据库
                {
                    Altogether += 1;
                }
                else
                {
                    // bandheight must be positive: a value of 0 makes the integer division throw
                    // DivideByZeroException. A limit of 0 makes the row division below produce a
                    // non-finite page count.
                    int bandheight = Elements[p].Band_Objects[1].Region.Height - 42 - 5; // 面板高度 - 文字高度 - 5
                    // Since Bottom - Height is the band's Top, this reduces to band 2 Top - band 0
                    // Bottom - 47. For example, 1097 - 200 - 47 = 850.
                    int noheight = (Elements[p].Band_Objects[2].Region.Bottom + 20 - 1 - Elements[p].Band_Objects[2].Region.Height) - 126 - (Elements[p].Band_Objects[0].Region.Bottom - 60); //计算页面减去头尾的区域
                    int limit = noheight / bandheight; //取结果整除极限条数
                    DataBase.Run_PreviewConfiguration(Elements[p]); //预览配置
                    DataBase.Set_ElementDataTable(Elements[p]);
                    int datapages = (int)Math.Ceiling((double)Elements[p].dt.Rows.Count / (double)limit); //数据转头尾区域的总页码数
                    Altogether += datapages;
                }
                Get_Altogether = Altogether;
            }
            #endregion

            #region 生成报表，显示到预览框
            // Paint
            for (int i = 0; i < Elements.Count; i++)
            {
                // A Report_Page is created for every face, but only the no-data branch adds it;
                // Draw_DataPage creates and adds its own pages. pg_info is set here so those pages
                // can copy it.
                var report_page = new Report_Page();
                pg_info = Elements[i].Name + "，" + Get_TypeInfo(Elements[i], i);
                report_page.page_Info = pg_info;
                // Same height formula as the page bitmaps in Draw_DataPage, so all pages share one
                // coordinate system for element placement.
                report_page.page_Image = new Bitmap(Elements[i].Paper_Area.Width, Elements[i].Paper_Area.Height - 126);
                Graphics g = Graphics.FromImage(report_page.page_Image);
                g.Clear(Definition.Preview_PaperColor);
                g.Dispose();
                if (Elements[i].Link_Set.Link_Type == LinkType.None)
                {
                    // Pcode_Type 1 restarts the displayed numbering at 1 on this face; for other
                    // types Code_Atpresent carries on from the previous face.
                    if (Elements[i].Pcode_Type == 1)
                    {
                        Code_Atpresent = 0;
                    }
                    // limit 4 matches no band index, so every element of the face is drawn. num is
                    // Atpresent, so the text records are tagged with the global page index before
                    // it is incremented.
                    Draw_NoDataPage(Elements[i], report_page.page_Image, report_page.page_Text, Atpresent, 4); //没有数据库，绘制
                    Atpresent++; // 页码计数
                    Code_Atpresent++; //分页页码计数
                    //变更要读取的窗口状态
                    if (Definition.Preview_Wait)
                    {
                        Definition.Preview_Wait = false;
                        // The read-wait window is closed once, after the first page is produced.
                        Preview_ReadWait.waitForm.Form_Close();
                    }

                    //写入数据到预览组件
                    if (Definition.Show_Progress)
                    {
                        // The percentage is (Atpresent + 1) / (Altogether + 1) * 100, and the + 1
                        // on both terms keeps the divisor non-zero when Altogether is 0. For
                        // example, 3 of 9 gives 4 / 10 = 40.
                        preview_Progress.progressBar.Value = (int)(((double)(Atpresent + 1) / (double)(Altogether + 1)) * 100d); //进度条百分比值
                        preview_Progress.label.Word = "正在生成报表预览数据 ( " + Atpresent.ToString() + "/ " + Altogether.ToString() + " )";
                        Application.DoEvents();
                    }
                    report_page.page_Band = Elements[i].Band_Objects;
                    report_page.page_Num = i;
                    // The thumbnail source is built from a new Bitmap copy of page_Image.
                    report_page.page_BackupImage = Preview_Thumbnail.BitmapToImageSource(new Bitmap(report_page.page_Image));

                    report_pages.Add(report_page);
                }
                else
                {
                    if(Elements[i].Pcode_Type == 1)
                    {
                        Code_Atpresent = 0; // 页码为第N页共N页的时候，继续保留Atpresnt的值，报表页码从0开始
                    }
                    //建立预览数据的数据库连接
                    if (Elements[i].Link_Set.Link_Type == LinkType.SQLite)
                    {
                        // Opens the connection for the face's link type. Any exception is
                        // swallowed, so a connection that is already open or fails to open does
                        // not stop generation; Draw_DataPage then runs against whatever state the
                        // connection is in.
                        try
                        {
                            DataBase.SQLITE_Conn.Open();
                        }
                        catch { }
                    }
                    if (Elements[i].Link_Set.Link_Type == LinkType.ACCESS)
                    {
                        try
                        {
                            DataBase.ACCESS_Conn.Open();
                        }
                        catch { }
                    }
                    if (Elements[i].Link_Set.Link_Type == LinkType.SqlServer)
                    {
                        try
                        {
                            DataBase.SQLSERVER_Conn.Open();
                        }
                        catch { }
                    }
                    if (Elements[i].Link_Set.Link_Type == LinkType.MySQL)
                    {
                        try
                        {
                            DataBase.MySQL_Conn.Open();
                        }
                        catch { }
                    }

                    
                    // Draw_DataPage adds its own pages to report_pages and advances Atpresent and
                    // Code_Atpresent itself.
                    Draw_DataPage(Elements[i], report_page.page_Text, i); //有数据库，绘制

                    //关闭预览数据的数据库连接
                    if (Elements[i].Link_Set.Link_Type == LinkType.SQLite)
                    {
                        try
                        {
                            DataBase.SQLITE_Conn.Close();
                        }
                        catch { }
                    }
                    if (Elements[i].Link_Set.Link_Type == LinkType.ACCESS)
                    {
                        try
                        {
                            DataBase.ACCESS_Conn.Close();
                        }
                        catch { }
                    }
                    if (Elements[i].Link_Set.Link_Type == LinkType.SqlServer)
                    {
                        try
                        {
                            DataBase.SQLSERVER_Conn.Close();
                        }
                        catch { }
                    }
                    if (Elements[i].Link_Set.Link_Type == LinkType.MySQL)
                    {
                        try
                        {
                            DataBase.MySQL_Conn.Close();
                        }
                        catch { }
                    }
                }
                
            }
            #endregion
            if (Definition.Show_Progress)
            {
                // The full bar stays visible for 700 ms while messages keep being pumped, and then
                // the progress form closes.
                preview_Progress.progressBar.Value = 100; // 进度条显示完成
                ProgessDelay(700);
                preview_Progress.progressForm.Form_Close(); // 预览进度条窗口关闭
            }
        }

        /// <summary>
        /// Set per face in Report_Generation and copied into every page built from that face,
        /// including all pages from Draw_DataPage.
        /// </summary>
        static string pg_info; // 预览生成纸张信息
        /// <summary>
        /// 获取纸张类型的
        /// </summary>
        /// <param name="element">要素</param>
        /// <param name="num">第几张纸</param>
        /// <returns></returns>
        public static string Get_TypeInfo(Definition.Page_Face element, int num)
        {
            // Paper_Type 0 means a custom size. Any other value indexes Definition.Paper_Types,
            // and the orientation text is chosen by Paper_Direction 0 versus every other value.
            if (element.Paper_Type == 0)
            {
                return "自定义纸张";
            }
            else
            {
                string directions = element.Paper_Direction == 0 ? "纵向" : "横向";
                return Definition.Paper_Types[element.Paper_Type] + "，" + directions;
            }
            
        }
        
        /// <summary>
        /// 绘制没有数据库连接的页面内容
        /// </summary>
        /// <param name="element">要素</param>
        /// <param name="bitmap">整体图层</param>
        /// <param name="textcontents">全局文字指针</param>
        /// <param name="num">绘制第几张纸</param>
        /// <param name="limit">绘制指针</param>
        static void Draw_NoDataPage(Definition.Page_Face element, Bitmap bitmap, List<Text_Content> textcontents, int num, int limit)
        {
            #region 解除跨页文字指针
            // Clearing Cross_Text here means that after a limit-1 call it holds only this call's
            // text, which Draw_DataPage then appends to the current page.
            Cross_Text.Clear();
            #endregion

            bool OK;
            // Each element is rendered into its own small bitmap, then copied into the page bitmap
            // at a band-dependent position.
            for (int i = 0; i < element.PageElements.Count; i++) //已绘制图层，写入文字图层
            {
                string StrText = "";
                OK = true;
                // 内容
                if (element.PageElements[i].ControlType == ControlType.Control_Field || element.PageElements[i].ControlType == ControlType.Coltrol_Calculate || element.PageElements[i].ControlType == ControlType.Control_TextBox || element.PageElements[i].ControlType == ControlType.Control_PgCode)
                {
                    // An element is skipped entirely (no fill and no border) when a text-type
                    // element has empty Field_Text, an image has no Field_Img, or a barcode or QR
                    // code has empty BarCode_Text.
                    if (string.IsNullOrEmpty(element.PageElements[i].Field_Text)) // 如果字符串为空，跳过
                    {
                        OK = false;
                    }
                }
                if (element.PageElements[i].ControlType == ControlType.Control_Image) // 如果图片不存在，跳过
                {
                    if (element.PageElements[i].Field_Img == null)
                    {
                        OK = false;
                    }
                }
                if (element.PageElements[i].ControlType == ControlType.Control_Dimension || element.PageElements[i].ControlType == ControlType.Control_QrCode)
                {
                    if (string.IsNullOrEmpty(element.PageElements[i].BarCode_Text)) // 如果字符串为空，跳过
                    {
                        OK = false;
                    }
                }
                // The band filter uses limit. Draw_DataPage passes 1, which skips the band-1
                // elements it has already drawn once per row; Report_Generation passes 4, which
                // skips nothing.
                if (element.PageElements[i].Band != limit && OK)
                {
                    //绘制图形
                    Bitmap objbitmap = new Bitmap(element.PageElements[i].Region.Width - 6, element.PageElements[i].Region.Height - 6);
                    objbitmap.SetResolution(96, 96);
                    
                    Graphics g = Graphics.FromImage(objbitmap);

                    g.PageUnit = GraphicsUnit.Pixel;
                    // The background is filled first, so the image, shape, barcode or text and
                    // then the border lines are all drawn over it.
                    using (SolidBrush fill = new SolidBrush(element.PageElements[i].Field_BackColor)) g.FillRectangle(fill, new Rectangle(0, 0, objbitmap.Width, objbitmap.Height)); //设置填充
                    //绘制图片
                    if (element.PageElements[i].ControlType == ControlType.Control_Image)
                    {
                        // Field_ImgZoom 1 stretches the image into the area. Any other value
                        // copies the image's top-left area-sized part, unscaled, at the alignment
                        // offset from Image_Point.
                        if (element.PageElements[i].Field_ImgZoom == 1)
                        {
                            g.DrawImage(element.PageElements[i].Field_Img, 0, 0, element.PageElements[i].Region.Width - 7, element.PageElements[i].Region.Height - 7);
                        }
                        else
                        {
                            Point RealPoint = Image_Point(element.PageElements[i], element.PageElements[i].Region.Width - 7, element.PageElements[i].Region.Height - 7);
                            Rectangle PageRect = new Rectangle(RealPoint.X, RealPoint.Y, element.PageElements[i].Region.Width - 7, element.PageElements[i].Region.Height - 7);
                            Rectangle ObjRect = new Rectangle(0, 0, element.PageElements[i].Region.Width - 7, element.PageElements[i].Region.Height - 7);
                            g.DrawImage(element.PageElements[i].Field_Img, PageRect, ObjRect, GraphicsUnit.Pixel);
                        }
                    }
                    else if (element.PageElements[i].ControlType == ControlType.Control_Shap)
                    {
                        // The glyph is a square with its side equal to the shorter region side,
                        // centred along the longer side. For example, 100 x 40 gives smin 40 and a
                        // horizontal offset of 30, and the glyph size is smin - 3.
                        int smin;
                        int swidth;
                        int sheight;
                        if (element.PageElements[i].Region.Width > element.PageElements[i].Region.Height)
                        {
                            smin = element.PageElements[i].Region.Height;
                            swidth = (element.PageElements[i].Region.Width - smin) / 2;
                            sheight = 0;
                        }
                        else
                        {
                            smin = element.PageElements[i].Region.Width;
                            swidth = 0;
                            sheight = (element.PageElements[i].Region.Height - smin) / 2;
                        }
                        DrawText.DrawFontAwesome(objbitmap, Definition.shaps_type[element.PageElements[i].Field_Shape], smin - 3, element.PageElements[i].Field_ControlColor, new Point(swidth, sheight), false);
                        g.DrawImage(objbitmap, new Point(0, 0));
                    }
                    else if((element.PageElements[i].ControlType == ControlType.Control_Dimension || element.PageElements[i].ControlType == ControlType.Control_QrCode) && element.PageElements[i].BarCode_Isdata == false) // 没有数据库绑定的条码或二维码
                    {
                        // Only barcodes not bound to data are drawn here; a data-bound barcode on
                        // a page without a data source keeps just its fill and border.
                        Bitmap barbitmap = new Bitmap(objbitmap.Width, objbitmap.Height);
                        Graphics barcode = Graphics.FromImage(barbitmap);
                        Draw_Barcode(element.PageElements[i], element.PageElements[i].BarCode_Text, barcode, element.PageElements[i].ControlType);
                        Graphics gr = Graphics.FromImage(objbitmap);
                        gr.DrawImage(barbitmap, 3, 3, element.PageElements[i].Region.Width - 7, element.PageElements[i].Region.Height - 7);
                        gr.Dispose(); barcode.Dispose(); barbitmap.Dispose();
                    }
                    else
                    {
                        // Field and calculated elements need a data row, so on this path they get
                        // only their fill and border, and their text stays empty and is not
                        // recorded.
                        if (element.PageElements[i].ControlType != ControlType.Coltrol_Calculate && element.PageElements[i].ControlType != ControlType.Control_Field)
                        {
                            if (element.PageElements[i].ControlType == ControlType.Control_PgCode)
                            {
                                // Pcode_Type 2 blanks the page code. Otherwise Conversion_Code
                                // formats Code_Atpresent + 1.
                                if (element.Pcode_Type == 2)
                                {
                                    StrText = "";
                                }
                                else
                                {
                                    StrText = Conversion_Code(element.PageElements[i].Field_Text);
                                }
                            }
                            else
                            {
                                StrText = element.PageElements[i].Field_Text;
                            }
                            Font drawFont = new Font(element.PageElements[i].Field_TextFont, (float)element.PageElements[i].Field_TextFontSize, element.PageElements[i].Field_TextFontStyle, GraphicsUnit.Pixel);
                            Graphics gr = Graphics.FromImage(objbitmap);
                            // The aligned position is used only by the plain DrawString branch;
                            // PreviewDraw_Text receives the element and places the text itself.
                            var limLocal = Text_Point(element.PageElements[i].Field_Align, objbitmap.Width - 1, objbitmap.Height - 1, gr, StrText, drawFont);

                            if(element.PageElements[i].Text_Effect != -1)
                            {
                                R6_DrawObject.PreviewDraw_Text(element.PageElements[i], StrText, gr, i); // 绘制艺术字
                            }
                            else
                            {
                                DrawText.DrawString(objbitmap, StrText, drawFont, element.PageElements[i].Field_ControlColor, new Rectangle(limLocal.X, limLocal.Y, objbitmap.Width - 1, objbitmap.Height - 1), element.PageElements[i].Text_Effect, -1);
                            }
                            gr.Dispose(); drawFont.Dispose();
                        }
                    }

                    // 画框线
                    Pen linecolor = new Pen(element.PageElements[i].Field_LineColor, (float)element.PageElements[i].Field_LineThickness);
                    linecolor.DashStyle = element.PageElements[i].Field_LineType;
                    // 全边框
                    if (element.PageElements[i].Field_BoxLine[5])
                    {
                        // The all-sides flag sets entries 0 to 3 on the element's own array, so
                        // they stay set for later drawing of the same element. From the
                        // coordinates below, 0 is the bottom edge, 1 the top, 2 the left, 3 the
                        // right, and 6 and 7 the diagonals.
                        for (int j = 0; j < 4; j++) element.PageElements[i].Field_BoxLine[j] = true;
                    }
                    if (element.PageElements[i].Field_BoxLine[0])
                        g.DrawLine(linecolor, new Point(0, objbitmap.Height - 1), new Point(objbitmap.Width - 1, objbitmap.Height - 1));
                    if (element.PageElements[i].Field_BoxLine[1])
                        g.DrawLine(linecolor, new Point(0, 0), new Point(objbitmap.Width - 1, 0));
                    if (element.PageElements[i].Field_BoxLine[2])
                        g.DrawLine(linecolor, new Point(0, 0), new Point(0, objbitmap.Height - 1));
                    if (element.PageElements[i].Field_BoxLine[3])
                        g.DrawLine(linecolor, new Point(objbitmap.Width - 1, 0), new Point(objbitmap.Width - 1, objbitmap.Height - 1));
                    // 斜线框
                    if (element.PageElements[i].Field_BoxLine[6])
                        g.DrawLine(linecolor, new Point(0, 0), new Point(objbitmap.Width - 1, objbitmap.Height - 1));
                    if (element.PageElements[i].Field_BoxLine[7])
                        g.DrawLine(linecolor, new Point(objbitmap.Width - 1, 0), new Point(0, objbitmap.Height - 1));

                    //合并图形
                        Graphics bg = Graphics.FromImage(bitmap);
                        int s = 0;
                        // Vertical position on the page bitmap depends on the band. Band 0 sits at
                        // its designed Top - 13. Band 1 sits at band 0 Bottom - 60 plus the
                        // element's offset inside band 1. Band 2 reduces to the element's designed
                        // Top - 107.
                        if (element.PageElements[i].Band == 0) s = element.PageElements[i].Region.Top - 13;
                        if (element.PageElements[i].Band == 1) s = (int)(element.Band_Objects[0].Region.Bottom - 60 + (element.PageElements[i].Region.Top - element.Band_Objects[1].Region.Top));
                        if (element.PageElements[i].Band == 2) s = element.Band_Objects[2].Region.Bottom + 20 - 1 - element.Band_Objects[2].Region.Height - 126 + (element.PageElements[i].Region.Top - element.Band_Objects[2].Region.Top);
                        // The horizontal position is the designed Left + 3, and the copy is
                        // unscaled because source and destination are the same size.
                        Rectangle objRect = new Rectangle(element.PageElements[i].Region.Left + 3, s, objbitmap.Width, objbitmap.Height);
                        Rectangle objbmp = new Rectangle(0, 0, objbitmap.Width, objbitmap.Height);
                        bg.DrawImage(objbitmap, objRect, objbmp, GraphicsUnit.Pixel);

                        //写入文字指针
                        if (!string.IsNullOrEmpty(StrText))
                        {
                            Text_Content text_Content = new Text_Content();
                            text_Content.control_Region = objRect;
                            text_Content.control_Text = StrText;
                            text_Content.control_Band = element.PageElements[i].Band;
                            // With limit 1 the record goes to Cross_Text, tagged with the current
                            // Atpresent; otherwise it goes to the caller's list, tagged with num.
                            if (limit == 1) //跨页文字指针
                            {
                                text_Content.control_Page = Atpresent;
                                Cross_Text.Add(text_Content);
                            }
                            else
                            {
                                text_Content.control_Page = num;
                                textcontents.Add(text_Content);
                            }
                        }

                    g.Dispose();
                    bg.Dispose();
                    linecolor.Dispose();
                    objbitmap.Dispose();
                }
            }
        }
        /// <summary>
        /// 绘制具有数据库的页面
        /// </summary>
        /// <param name="element">要素</param>
        /// <param name="textcontents">全局文字指针</param>
        /// <param name="num">绘制第几张纸</param>
        static void Draw_DataPage(Definition.Page_Face element, List<Text_Content> textcontents, int num)
        {
            // Uses the same bandheight, noheight and limit formulas as the counting pass in
            // Report_Generation, so the number of pages produced here matches what was added to
            // Altogether.
            int bandheight = element.Band_Objects[1].Region.Height - 42 - 5; // 面板高度 - 文字高度 - 5

            int noheight = (element.Band_Objects[2].Region.Bottom + 20 - 1 - element.Band_Objects[2].Region.Height) - 126 - (element.Band_Objects[0].Region.Bottom - 60); //计算页面减去头尾的区域

            int limit = noheight / bandheight; //取结果整除极限条数
            // Reloads element.dt, which every row lookup below reads with the index pos.
            DataBase.Set_ElementDataTable(element);
            int datapages = (int)Math.Ceiling((double)element.dt.Rows.Count / (double)limit); //总页码

            int pos = 0; //数据集记录指针
            // Only band-1 elements repeat per row; the rest are drawn once per page by the
            // Draw_NoDataPage call at the end.
            List<Definition.PageElement> elements = element.PageElements.Where(d => d.Band == 1).ToList(); //条带内的元素
            // Page p covers rows p * limit to p * limit + limit - 1. A table with zero rows gives
            // zero pages, so this face adds nothing to report_pages.
            for (int p = 0; p < datapages; p++)
            {
                List<Text_Content> Band_Text =new List<Text_Content>(); //分页文字位置
                Bitmap bitmap = new Bitmap(element.Paper_Area.Width, element.Paper_Area.Height - 126); //存储条带内的元素图层
                bitmap.SetResolution(96, 96);
                Graphics g = Graphics.FromImage(bitmap);

                g.Clear(Definition.Preview_PaperColor); //设置背景色

                // Row slot i sits one bandheight lower than slot i - 1; j walks the band-1
                // elements for that row.
                for (int i = 0; i < limit; i++) //生成具有独立图层的页面内每一个元素，记下其坐标
                {
                    for (int j = 0; j < elements.Count; j++) //已绘制图层，写入文字图层
                    {
                        string StrText = null;
                        bool OK = true;

                        // 内容
                        if (elements[j].ControlType == ControlType.Control_Field || elements[j].ControlType == ControlType.Coltrol_Calculate || elements[j].ControlType == ControlType.Control_TextBox)
                        {
                            if (string.IsNullOrEmpty(elements[j].Field_Text)) // 如果字符串为空，跳过
                            {
                                OK = false;
                            }
                        }
                        if (elements[j].ControlType == ControlType.Control_Image) // 如果图片不存在，跳过
                        {
                            if (elements[j].Field_Img == null)
                            {
                                OK = false;
                            }
                        }
                        if (elements[j].ControlType == ControlType.Control_Dimension || elements[j].ControlType == ControlType.Control_QrCode)
                        {
                            if (string.IsNullOrEmpty(elements[j].BarCode_Text)) // 如果字符串为空，跳过
                            {
                                OK = false;
                            }
                        }
                        if (OK)
                        {
                            // pos is the row for this slot. For example, with limit 8, page 2 slot
                            // 3 reads row 19. The break leaves only the element loop, so every
                            // slot past the last row is left empty.
                            pos = (p * limit) + i;
                            if (pos > element.dt.Rows.Count - 1) break; //条带取记录集时候超限就跳出本地循环
                            //绘制图形
                            Bitmap objbitmap = new Bitmap(elements[j].Region.Width - 6, elements[j].Region.Height - 6);
                            objbitmap.SetResolution(96, 96);
                            Graphics g1 = Graphics.FromImage(objbitmap);
                            using (SolidBrush fill = new SolidBrush(elements[j].Field_BackColor)) g1.FillRectangle(fill, new Rectangle(0, 0, objbitmap.Width, objbitmap.Height)); //设置填充

                            #region 控件
                            //绘制图片
                            if (elements[j].ControlType == ControlType.Control_Image)
                            {
                                if (elements[j].Field_ImgZoom == 1)
                                {
                                    g1.DrawImage(elements[j].Field_Img, 0, 0, elements[j].Region.Width - 7, elements[j].Region.Height - 7);
                                }
                                else
                                {
                                    Point RealPoint = Image_Point(elements[j], elements[j].Region.Width - 7, elements[j].Region.Height - 7);
                                    Rectangle PageRect = new Rectangle(RealPoint.X, RealPoint.Y, elements[j].Region.Width - 7, elements[j].Region.Height - 7);
                                    Rectangle ObjRect = new Rectangle(0, 0, elements[j].Region.Width - 7, elements[j].Region.Height - 7);
                                    g1.DrawImage(elements[j].Field_Img, PageRect, ObjRect, GraphicsUnit.Pixel);
                                }
                            }
                            else if (elements[j].ControlType == ControlType.Control_Shap)
                            {
                                int smin = 1;
                                int swidth = 0;
                                int sheight = 0;
                                if (elements[j].Region.Width > elements[j].Region.Height)
                                {
                                    smin = elements[j].Region.Height;
                                    swidth = (elements[j].Region.Width - smin) / 2;
                                    sheight = 0;
                                }
                                else
                                {
                                    smin = elements[j].Region.Width;
                                    swidth = 0;
                                    sheight = (elements[j].Region.Height - smin) / 2;
                                }
                                DrawText.DrawFontAwesome(objbitmap, Definition.shaps_type[elements[j].Field_Shape], smin - 3, elements[j].Field_ControlColor, new Point(swidth, sheight), false);
                                g1.DrawImage(objbitmap, new Point(0, 0));
                            }
                            else if(elements[j].ControlType == ControlType.Control_Dimension || elements[j].ControlType == ControlType.Control_QrCode)
                            {
                                if(elements[j].BarCode_Isdata == true) // 有数据库绑定的条码或二维码
                                {
                                    Bitmap barbitmap = new Bitmap(objbitmap.Width, objbitmap.Height);
                                    Graphics barcode = Graphics.FromImage(barbitmap);
                                    string expression = elements[j].BarCode_Text;
                                    // A bound value written as [FIELD"name"] is stripped to the
                                    // column name and read from row pos. For example,
                                    // [FIELD"Code"] reads the column Code.
                                    string str = element.dt.Rows[pos][expression.Replace("[FIELD\"", "").Replace("\"]", "")].ToString(); //二维码字段结果
                                    Draw_Barcode(elements[j], str, barcode, elements[j].ControlType);
                                    Graphics gr = Graphics.FromImage(objbitmap);
                                    gr.DrawImage(barbitmap, 3, 3, elements[j].Region.Width - 7, elements[j].Region.Height - 7);
                                    gr.Dispose(); barcode.Dispose(); barbitmap.Dispose();
                                }
                                else //直接生成条码或二维码
                                {
                                    Bitmap barbitmap = new Bitmap(objbitmap.Width, objbitmap.Height);
                                    Graphics barcode = Graphics.FromImage(barbitmap);
                                    Draw_Barcode(elements[j], elements[j].BarCode_Text, barcode, elements[j].ControlType);
                                    Graphics gr = Graphics.FromImage(objbitmap);
                                    gr.DrawImage(barbitmap, 3, 3, elements[j].Region.Width - 7, elements[j].Region.Height - 7);
                                    gr.Dispose(); barcode.Dispose(); barbitmap.Dispose();
                                }
                            }
                            else
                            {
                                #endregion
                                //绘制文字
                                if (elements[j].ControlType == ControlType.Control_Field)
                                {
                                    // Field elements use the same [FIELD"name"] stripping, so
                                    // Field_Text must name a column of element.dt.
                                    StrText = element.dt.Rows[pos][elements[j].Field_Text.Replace("[FIELD\"", "").Replace("\"]", "")].ToString(); //预览的时固定选择第一个Sheet
                                }
                                else if (elements[j].ControlType == ControlType.Control_PgCode)
                                {
                                    if (element.Pcode_Type == 2)
                                    {
                                        StrText = "";
                                    }
                                    else
                                    {
                                        StrText = Conversion_Code(elements[j].Field_Text);
                                    }
                                }
                                else if (elements[j].ControlType == ControlType.Coltrol_Calculate)
                                {
                                    // A Field_Text of the form [X"Y"] splits on quotes into "[X",
                                    // "Y" and "]", and X and Y are passed with the link's SQL to
                                    // DataBase.Field_Calculate. The row index is not passed, so
                                    // every row slot gets the result of the same call.
                                    if (elements[j].Field_Constraint != 99)
                                    {
                                        string[] tag = elements[j].Field_Text.Split(new char[] { '"' }, StringSplitOptions.RemoveEmptyEntries);
                                        StrText = DataBase.Field_Calculate(element.Link_Set.Link_Sql, tag[0].Replace("[", ""), tag[1], element.Link_Set.Link_Type);
                                    }
                                    else
                                    {
                                        // Constraint 99 treats the text as an arithmetic
                                        // expression. Operands are split out on + - * / ( ), each
                                        // non-numeric operand is treated as a column name and
                                        // replaced with row pos's value, and DataTable.Compute
                                        // evaluates the result. For example, Price*Qty with 2.5
                                        // and 4 becomes 2.5*4, giving 10.
                                        string expression = elements[j].Field_Text.Replace("[EXPRESSION\"", "").Replace("\"]", "");
                                        string[] value = expression.Replace(" ", "").Split(new char[] { '+', '-', '*', '/', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                                        for (int f = 0; f < value.Length; f++)
                                        {
                                            // Numeric literals, including signed and decimal
                                            // forms, are left in the expression as they are.
                                            if (Regex.IsMatch(value[f], @"^[+-]?\d*[.]?\d*$") == false)
                                            {
                                                // Only whole operands are replaced, so a column whose name is part of another's stays whole.
                                                expression = Regex.Replace(expression, @"(?<![^+\-*/()\s])" + Regex.Escape(value[f]) + @"(?![^+\-*/()\s])", m => element.dt.Rows[pos][value[f]].ToString());
                                            }
                                        }
                                        // An empty DataTable is used only for its Compute
                                        // evaluator; no columns are needed because every column
                                        // name has already been replaced by a value.
                                        DataTable dt = new DataTable();
                                        StrText = dt.Compute(expression, null).ToString();
                                    }
                                }
                                else
                                {
                                    StrText = elements[j].Field_Text;
                                }
                                Font drawFont = new Font(elements[j].Field_TextFont, (float)elements[j].Field_TextFontSize, elements[j].Field_TextFontStyle, GraphicsUnit.Pixel);
                                Graphics gr = Graphics.FromImage(objbitmap);
                                var limLocal = Text_Point(elements[j].Field_Align, objbitmap.Width - 1, objbitmap.Height - 1, gr, StrText, drawFont);

                                if (elements[j].Text_Effect != -1)
                                {
                                    R6_DrawObject.PreviewDraw_Text(elements[j], StrText, gr, j); // 绘制艺术字
                                }
                                else
                                {
                                    DrawText.DrawString(objbitmap, StrText, drawFont, elements[j].Field_ControlColor, new Rectangle(limLocal.X, limLocal.Y, objbitmap.Width - 1, objbitmap.Height - 1), elements[j].Text_Effect, -1);
                                }
                                gr.Dispose(); drawFont.Dispose();
                            }

                            // 画框线
                            Pen linecolor = new Pen(elements[j].Field_LineColor, (float)elements[j].Field_LineThickness);
                            linecolor.DashStyle = elements[j].Field_LineType;
                            // 全边框
                            if(elements[j].Field_BoxLine[5])
                            {
                                for (int h = 0; h < 4; h++) elements[j].Field_BoxLine[h] = true;
                            }
                            //常规框
                            if (elements[j].Field_BoxLine[0])
                                g1.DrawLine(linecolor, new Point(0, objbitmap.Height-1), new Point(objbitmap.Width-1, objbitmap.Height-1));
                            if (elements[j].Field_BoxLine[1])
                                g1.DrawLine(linecolor, new Point(0, 0), new Point(objbitmap.Width-1, 0));
                            if (elements[j].Field_BoxLine[2])
                                g1.DrawLine(linecolor, new Point(0, 0), new Point(0, objbitmap.Height-1));
                            if (elements[j].Field_BoxLine[3])
                                g1.DrawLine(linecolor, new Point(objbitmap.Width-1, 0), new Point(objbitmap.Width-1, objbitmap.Height-1));
                            //斜线框
                            if (elements[j].Field_BoxLine[6])
                                g1.DrawLine(linecolor, new Point(0, 0), new Point(objbitmap.Width - 1, objbitmap.Height - 1));
                            if (elements[j].Field_BoxLine[7])
                                g1.DrawLine(linecolor, new Point(objbitmap.Width-1, 0), new Point(0, objbitmap.Height - 1));

                            //合并单条图层
                            Graphics bg = Graphics.FromImage(bitmap);
                            // The band-1 placement rule plus i * bandheight. For example, with
                            // band 0 Bottom 200, an element 5 pixels into band 1, bandheight 100
                            // and slot 3, the position is 200 - 60 + 5 + 300 = 445.
                            int s = (int)(element.Band_Objects[0].Region.Bottom-60 + (elements[j].Region.Top - element.Band_Objects[1].Region.Top)+i*bandheight); // 增加当前页坐标计算方式

                            Rectangle objRect = new Rectangle(elements[j].Region.Left + 3, s, objbitmap.Width, objbitmap.Height);
                            Rectangle objbmp = new Rectangle(0, 0, objbitmap.Width, objbitmap.Height);
                            bg.DrawImage(objbitmap, objRect, objbmp, GraphicsUnit.Pixel);
                            bg.Dispose(); g1.Dispose(); linecolor.Dispose(); objbitmap.Dispose();

                            //写入文字指针
                            if (!string.IsNullOrEmpty(StrText))
                            {
                                Text_Content text_Content = new Text_Content();
                                text_Content.control_Region = objRect;
                                text_Content.control_Text = StrText;
                                // Data-page text is tagged with the global page counter, before
                                // the increment below, as is the text of pages with no data source.
                                text_Content.control_Page = Atpresent; // 按Atpresent计数 方向不加1
                                text_Content.control_Band = elements[j].Band;
                                textcontents.Add(text_Content);
                                Band_Text.Add(text_Content);
                            }
                        }
                    }
                }

                // 绘制非条带元素
                Draw_NoDataPage(element, bitmap, textcontents, num, 1);
                // Before this point, the non-band elements were drawn over the row content with
                // limit 1, which put their text in Cross_Text; those records now join this page's
                // text list.
                foreach(var item in Cross_Text) //添加条带文子到分页文字内
                {
                    Band_Text.Add(item);
                }

                // 创建报表数据结果到预览框图层
                var report_page = new Report_Page();
                // page_Image is a copy, so the working bitmap and its Graphics can be disposed
                // straight away.
                report_page.page_Image = new Bitmap(bitmap);
                g.Dispose(); bitmap.Dispose();
                report_page.page_BackupImage = Preview_Thumbnail.BitmapToImageSource(new Bitmap(report_page.page_Image));
                report_page.page_Text = Band_Text; //分页文字位置库
                report_page.page_Info = pg_info;
                report_pages.Add(report_page);

                // 页码计数
                Atpresent++;
                // The counters advance after the page is finished, so the page codes on a page use
                // the count before the increment and the first page of a numbering shows 1.
                Code_Atpresent++;

                //变更要读取的窗口状态
                if (Definition.Preview_Wait)
                {
                        Definition.Preview_Wait = false;
                        Preview_ReadWait.waitForm.Form_Close();
                }

                //写入数据到预览组件
                if (Definition.Show_Progress)
                {
                    preview_Progress.progressBar.Value = (int)(((double)(Atpresent + 1) / (double)(Altogether + 1)) * 100d); //进度条百分比值
                    preview_Progress.label.Word = "正在生成报表预览数据 ( " + Atpresent.ToString() + "/ " + Altogether.ToString() + " )";
                    Application.DoEvents();
                }
            }

            // Closes the data link once, after every page of this face is built.
            DataBase.Close_DataLink(element.Link_Set.Link_Type);
        }

        // 文字绘图坐标
        public static Point Text_Point(string _align, int width, int height, Graphics g, string text, Font font_family)
        {
            // Reads a comma-separated alignment. Tokens are compared exactly, with no trimming,
            // and a later token overrides an earlier one on the same axis. With no matching token
            // the text goes top-left, and negative results are clamped to 0. For example, width
            // 93, text 40 wide and "Middle" gives x 26.
            int posx=0;
            int posy=0;
            SizeF TextSize = g.MeasureString(text, font_family);
            string[] aligns = _align.Split(new string[] { "," }, StringSplitOptions.None);
            for (int i = 0; i < aligns.Length; i++)
            {
                if (aligns[i] == "Vertical") posy = (height - (int)TextSize.Height) / 2;                    //垂直
                if (aligns[i] == "Middle") posx = (width - (int)TextSize.Width) / 2;                        //水平
                if (aligns[i] == "Left") posx = 0;                  //靠左
                if (aligns[i] == "Right") posx = width- (int)TextSize.Width;                      //靠右
                if (aligns[i] == "Top") posy = 0;                //靠上
                if (aligns[i] == "Bottom") posy = height - (int)TextSize.Height;               //靠下
            }
            if (posx < 0) posx = 0;
            if (posy < 0) posy = 0;
            System.Drawing.Point point = new Point(posx, posy);
            return point;
        }
        // 图片绘图坐标
        public static Point Image_Point(Definition.PageElement obj, int width, int height)
        {
            // Same alignment rules as Text_Point, but measured with the image's own pixel size, so
            // obj.Field_Img must be non-null; both callers skip elements without an image.
            int posx = 0;
            int posy = 0;
            string[] aligns = obj.Field_Align.Split(new string[] { "," }, StringSplitOptions.None);
            for (int i = 0; i < aligns.Length; i++)
            {
                if (aligns[i] == "Vertical") posy = (height - obj.Field_Img.Height) / 2;                    //垂直
                if (aligns[i] == "Middle") posx = (width - obj.Field_Img.Width) / 2;                        //水平
                if (aligns[i] == "Left") posx = 0;                  //靠左
                if (aligns[i] == "Right") posx = width - obj.Field_Img.Width;                      //靠右
                if (aligns[i] == "Top") posy = 0;                   //靠上
                if (aligns[i] == "Bottom") posy = height - obj.Field_Img.Height;               //靠下
            }
            if (posx < 0) posx = 0;
            if (posy < 0) posy = 0;
            System.Drawing.Point point = new Point(posx, posy);
            return point;
        }

        /// <summary>
        /// 转换页码
        /// </summary>
        /// <param name="stype">输入的页码格式</param>
        /// <returns></returns>
        static string Conversion_Code(string stype)
        {
            // Each known format string is matched exactly and filled with Code_Atpresent + 1; the
            // "of 99" style formats use Altogether, which is the total across all faces. For
            // example, Code_Atpresent 2 and Altogether 9 give "Page 3 of 9". An unknown format
            // falls back to the bare number.
            string code = "";
            if (stype == @"[PCODE""[1] , [2] , [3] , ...""]"){ code = "[" + (Code_Atpresent+1).ToString() + "]";}
            else if (stype == @"[PCODE""(1) , (2) , (3) , ...""]"){ code = "(" + (Code_Atpresent+1).ToString() + ")";}
            else if (stype == @"[PCODE""-1- , -2- , -3- , ...""]") { code = "-" + (Code_Atpresent + 1).ToString() + "-"; }
            else if (stype == @"[PCODE""1 , 2 , 3 , ...""]") { code = (Code_Atpresent + 1).ToString(); }
            else if (stype == @"[PCODE""-1 , -2 , -3 , ...""]") { code = "-" + (Code_Atpresent + 1).ToString(); }
            else if (stype == @"[PCODE""1-99 , 2-99 , ...""]") { code = (Code_Atpresent + 1).ToString() + "-" + Altogether.ToString(); }
            else if (stype == @"[PCODE""Page 1 of 99 , ...""]") { code = "Page " + (Code_Atpresent + 1).ToString() + " of " + Altogether.ToString(); }
            else if (stype == @"[PCODE""第1页 , 第2页 ...""]") { code = "第 " + (Code_Atpresent + 1).ToString() + " 页"; }
            else { code = (Code_Atpresent + 1).ToString(); }
            return code;
        }
        /// <summary>
        /// 程序沉睡指定时间
        /// </summary>
        /// <param name="millisecond">沉睡豪秒数</param>
        static void ProgessDelay(int millisecond)
        {
            // Busy-waits while pumping messages. In the default unchecked context the int
            // subtraction still gives the right elapsed time when Environment.TickCount wraps
            // around.
            int start = Environment.TickCount;
            while (Environment.TickCount - start < millisecond)
            {
                Application.DoEvents();
            }
        }
        /// <summary>
        ///  生成二维码
        /// </summary>
        /// <param name="element">内容要素</param>
        /// <param name="text">文本</param>
        /// <param name="gCode">要绘制的画布</param>
        public static void Draw_Barcode(Definition.PageElement element, string text, Graphics gCode,ControlType _type)
        {
            // This region-sized bitmap is drawn only for control types that are neither barcode
            // nor QR code; both of those branches dispose it and replace it with the generated
            // image.
            Bitmap img = new Bitmap(element.Region.Width, element.Region.Height);
            if (_type == ControlType.Control_Dimension)
            {
                img.Dispose();
                img = Barcode.DrawBarcode(text, code_options.none, element.BarCode_Color);
            }
            else if (_type == ControlType.Control_QrCode)
            {
                int img_height = 0;
                if (!string.IsNullOrEmpty(element.BarCode_IconRegion))
                {
                    // BarCode_IconRegion must hold a whole number, since int.Parse throws on
                    // anything else; empty or null means an icon size of 0.
                    img_height = int.Parse(element.BarCode_IconRegion);
                }
                img.Dispose();
                img = Render_BarCode(element.Region.Width, element.Region.Height, text, element.BarCode_IconPath, img_height, element.BarCode_Color);
            }
            // Draws the code at (3, 3), scaled to region - 7 in each direction, then disposes the
            // generated bitmap.
            gCode.DrawImage(img, 3, 3, element.Region.Width - 7, element.Region.Height - 7);
            img.Dispose();
        }
        public static Bitmap Render_BarCode(int _width,int _height, string _text, string _icon,int _iconHeight,System.Drawing.Color color)
        {
            Bitmap img;

            string Errorcorrectionlevel = "L";
            // Errorcorrectionlevel is fixed to "L", so this chain always gives ECCLevel.L. The
            // other branches would map "M" and "Q" to their own levels and anything else to H.
            QRCodeGenerator.ECCLevel Ecl = (Errorcorrectionlevel == "L" ? QRCodeGenerator.ECCLevel.L : (Errorcorrectionlevel == "M" ? QRCodeGenerator.ECCLevel.M : (Errorcorrectionlevel == "Q" ? QRCodeGenerator.ECCLevel.Q : QRCodeGenerator.ECCLevel.H)));
            using (QRCodeGenerator qrGenerator = new QRCodeGenerator())
            {
                using (QRCodeData qrCode = qrGenerator.CreateQrCode(_text, Ecl))
                {
                    // GetGraphic draws 20 pixels per module, so the bitmap's size depends on the
                    // QR version. It is scaled down to the element area later, which is why _width
                    // and _height do not size the image.
                    using (QRCode qrPicture = new QRCode(qrCode))
                    {
                        // 生成带icon的二维码
                        if (!string.IsNullOrEmpty(_icon))
                        {
                            // The icon is read from the file path on every render and released after.
                            using (Bitmap logoPicture = Image.FromFile(_icon) as Bitmap)
                            img = qrPicture.GetGraphic(20, color, Color.White, logoPicture, _iconHeight, 6, true);
                        }
                        else
                        {
                            // 生成不带icon的二维码
                            img = qrPicture.GetGraphic(20, color, Color.White, null, 0, 6, true);
                        }
                    }
                }
            }
            return img;
        }
        #endregion
    }
}
