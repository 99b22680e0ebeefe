/*
 * Builds the report designer surface: a grey box holding a scrollable design area, with a 20-pixel
 * ruler strip on its left and top. Each strip carries a 5100-pixel ruler image that is shifted as
 * the area scrolls. Created must run before any scroll or wheel event, since those handlers move
 * pic_VRuler and pic_HRuler. Add_NewPaperElement appends a page to Definition.Pages: a paper panel
 * inside a padded frame, three bands and mouse handlers, added to a given parent. The paint
 * handlers always draw from Definition.Pages[Definition.Pcurrent], not from the sender's page.
 * They draw the grid, margin box, bands and elements, plus dotted guides from the selected element
 * when Definition.Designer_Line is set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace R_6
{
    public class R6_Design
    {
        #region -- 设计器 --

        /// <summary>
        /// 设计盒
        /// </summary>
        public solteLix.PanelEx desing_Box;

        /// <summary>
        /// 设计的区域
        /// </summary>
        public solteLix.PanelEx design_Area;

        /// <summary>
        /// 垂直标线尺
        /// </summary>
        public solteLix.PictureBoxEx pic_VRuler;

        /// <summary>
        /// 水平标线尺
        /// </summary>
        public solteLix.PictureBoxEx pic_HRuler;

        #region - 创建设计器及区域 -

        /// <summary>
        /// 初始化设计器
        /// </summary>
        public void Created()
        {
            #region - 设计盒 -

            //初始化设计盒
            desing_Box = new solteLix.PanelEx();
            // design_Area is added to this box before the two ruler panels. WinForms docks
            // controls starting from the end of the Controls collection, so the rulers take their
            // strips first and the Fill area gets what is left.
            desing_Box.Dock = DockStyle.Fill;
            desing_Box.Cursor = Cursors.Default;
            desing_Box.BackColor = Color.FromArgb(195,195,195);

            #endregion

            #region - 设计区域 -

            //初始化设计区域
            design_Area = new solteLix.PanelEx();
            design_Area.Dock = DockStyle.Fill;
            // AutoScroll gives the area scroll bars once a page frame is larger than the visible
            // area. The Scroll and MouseWheel handlers below keep the rulers in step.
            design_Area.AutoScroll = true;
            design_Area.Paint += new PaintEventHandler(designArea_Paint);
            design_Area.Scroll += new ScrollEventHandler(Design_Area_Scroll);
            design_Area.MouseWheel += new MouseEventHandler(Design_Area_MouseWheel);

            //添加到设计盒
            desing_Box.Controls.Add(design_Area);
            
            #endregion

            #region - 垂直标线尺 -

            //垂直标线尺框体
            solteLix.PanelEx p_VRuler = new solteLix.PanelEx();
            p_VRuler.Dock = DockStyle.Left;
            // The strip is as wide as the ruler image, and it clips pic_VRuler as the image is
            // moved up.
            p_VRuler.Width = 20;
            p_VRuler.BackColor = Color.White;
            p_VRuler.Name = "P_VR";

            desing_Box.Controls.Add(p_VRuler);

            //垂直标线尺
            pic_VRuler = new solteLix.PictureBoxEx();
            pic_VRuler.Location = new Point(0, 0);
            // The ruler image is a fixed 5100 pixels long, so it covers scroll offsets up to that
            // length.
            pic_VRuler.Size = new Size(20, 5100);
            pic_VRuler.Image = R6_DrawObject.VRuler(5100);

            p_VRuler.Controls.Add(pic_VRuler);

            #endregion

            #region - 水平标线尺 -

            //水平标线尺框体
            solteLix.PanelEx p_HRuler = new solteLix.PanelEx();
            p_HRuler.Dock = DockStyle.Top;
            p_HRuler.Height = 20;
            p_HRuler.BackColor = Color.White;
            p_HRuler.Name = "P_HR";

            desing_Box.Controls.Add(p_HRuler);

            pic_HRuler = new solteLix.PictureBoxEx();
            pic_HRuler.Location = new Point(0, 0);
            pic_HRuler.Size = new Size(5100, 20);
            pic_HRuler.Image = R6_DrawObject.HRuler(5100);

            p_HRuler.Controls.Add(pic_HRuler);

            #endregion
        }

        #endregion - 创建设计器及区域

        #region - 设计区域事件 -

        //设计区域
        private void designArea_Paint(object sender, PaintEventArgs e)
        {
            //画对齐线
            if (Definition.Designer_Line)
            {
                // A guide is drawn only when the current page has an element to take Current_Num
                // from.
                if (Definition.Pages[Definition.Pcurrent].PageElements.Count > 0)
                {
                    Pen pen = new Pen(Color.FromArgb(170, 170, 170));
                    pen.DashStyle = DashStyle.Dot;

                    // The guides run from x 0 to panel_Design.Left, across the margin to the left
                    // of the centred page frame. The y values add panel_Design.Top so they follow
                    // scrolling. For Top 40, Bottom 80 and panel_Design.Top 0, the lines fall at y
                    // 53 and y 86.
                    e.Graphics.DrawLine(pen,
                        0,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Top + 13 + Definition.Pages[Definition.Pcurrent].panel_Design.Top),
                        Definition.Pages[Definition.Pcurrent].panel_Design.Left,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Top + 13 + Definition.Pages[Definition.Pcurrent].panel_Design.Top));

                    e.Graphics.DrawLine(pen,
                        0,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Bottom + 6 + Definition.Pages[Definition.Pcurrent].panel_Design.Top),
                        Definition.Pages[Definition.Pcurrent].panel_Design.Left,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Bottom + 6 + Definition.Pages[Definition.Pcurrent].panel_Design.Top));
                    pen.Dispose();
                }
            }
        }

        //鼠标滚动
        private void Design_Area_MouseWheel(object sender, MouseEventArgs e)
        {
            // Design_Area_Scroll ignores its arguments and only re-reads the scroll values, so
            // null is passed for both.
            Design_Area_Scroll(null, null);
        }

        //滚动设计区域
        private void Design_Area_Scroll(object sender, ScrollEventArgs e)
        {
            // The rulers move by the negative scroll offset, so ruler zero stays aligned with the
            // content. Scrolling 300 pixels down sets pic_VRuler.Top to -300.
            pic_VRuler.Top = -design_Area.VerticalScroll.Value;
            pic_HRuler.Left = -design_Area.HorizontalScroll.Value;
        }

        #endregion - 设计区域事件

        #region - 新增报表元素 -

        /// <summary>
        /// 新增报表元素
        /// </summary>
        /// <param name="parent">要显示的容器</param>
        public void Add_NewPaperElement(Control parent)
        {
            #region - 初始 -

            Definition.Page_Face faces = new Definition.Page_Face();
            // The page Id joins the current time string, a space and the result of
            // Definition.Get_Guid.
            faces.Id = DateTime.Now.ToString() + " " + Definition.Get_Guid();
            // The number in the name is Definition.Pcurrent + 1. With Pcurrent 0 the name reads
            // "报表页 - 1".
            faces.Name = ("报表页 - " + (Definition.Pcurrent + 1));
            //默认打印条件
            faces.Link_Set.Link_Type = LinkType.None;

            #endregion

            #region - 初始创建设计区域 -

            //初始化设计区域
            //存储报表数据
            string[] pixels = Definition.Paper_Pixel[5].Split(new string[] { "×" }, StringSplitOptions.RemoveEmptyEntries);
            // Paper_Pixel[5] is split on "×" into width and height, and 139 is added to the
            // height. A value of "800×600" gives a Paper_Area of 800 by 739. int.Parse throws if
            // either piece is not numeric.
            faces.Paper_Area = new Size(int.Parse(pixels[0]), (int.Parse(pixels[1]) + 139));

            faces.panel_Design = new solteLix.PanelEx();
            // The frame is 20 pixels larger each way. Together with the paper's location of (10,
            // 10), this leaves a 10-pixel border where Panel_Design_Paint draws its ticks.
            faces.panel_Design.Size = new Size(faces.Paper_Area.Width + 20, faces.Paper_Area.Height + 20);
            faces.panel_Design.BackColor = Color.Transparent;
            faces.panel_Design.Paint += new PaintEventHandler(Panel_Design_Paint);

            // The usable width is the form width minus 218. Another 20 is removed when the frame
            // is taller than the form height minus 202, because a vertical scroll bar will then
            // appear.
            int designArea_Width = Definition.FormSize.Width - 218;
            if (faces.panel_Design.Height > (Definition.FormSize.Height - 202))
                designArea_Width -= 20;//增加垂直滚动条宽度

            // The frame is centred horizontally, or placed at 0 when it is wider than the space.
            // With 1000 available and a frame 820 wide, the left edge is 90.
            int dAWL = designArea_Width < faces.panel_Design.Width ? 0 : (designArea_Width - faces.panel_Design.Width) / 2;//设计面板左边距
            faces.panel_Design.Location = new Point(dAWL, 0);

            faces.panel_DesignArea = new solteLix.PanelEx();
            faces.panel_DesignArea.Size = faces.Paper_Area;
            faces.panel_DesignArea.Location = new Point(10, 10);
            faces.panel_DesignArea.BackColor = Color.White;
            faces.panel_DesignArea.Name = "Paper";
            faces.panel_DesignArea.Paint += new PaintEventHandler(Paper_Paint);
            // Each page gets its own R6_MouseEvent instance, which handles down, up and move on
            // the paper panel.
            R6_MouseEvent mouse = new R6_MouseEvent();
            faces.panel_DesignArea.MouseDown += new MouseEventHandler(mouse.Mouse_Down);
            faces.panel_DesignArea.MouseUp += new MouseEventHandler(mouse.Mouse_Up);
            faces.panel_DesignArea.MouseMove += new MouseEventHandler(mouse.Mouse_Move);
            faces.panel_Design.Controls.Add(faces.panel_DesignArea);

            //创建Band区域
            for (int i = 0; i < 3; i++)
            {
                // The header band covers y 0–120 and the content band covers y 128–378. The footer
                // takes the last 120 pixels, so a paper 739 high puts its top at 619.
                int height = 120;
                int top = 0;
                switch (i)
                {
                    case 0: height = 120; top = 0; break;//页头区域
                    case 1: height = 250; top = 128; break;//内容区域
                    case 2: height = 120; top = faces.panel_DesignArea.Height - height; break;//页尾区域
                }
                // Paper_Paint reads Band_Objects[0] to [2] by index, so the bands must stay in
                // this order.
                Definition.BandObject band_object = new Definition.BandObject();
                band_object.Band = i;
                band_object.Region = new Rectangle(0, top, faces.panel_DesignArea.Width, height);
                faces.Band_Objects.Add(band_object);
            }

            #endregion

            // The new page goes to the end of Definition.Pages, but Definition.Pcurrent is not
            // changed here.
            Definition.Pages.Add(faces);
            parent.Controls.Add(faces.panel_Design);
        }

        #endregion - 新增报表元素

        #region - Paper -

        //Paper
        private void Panel_Design_Paint(object sender, PaintEventArgs e)
        {
            //绘制对齐线
            if (Definition.Designer_Line)
            {
                // The frame draws 10-pixel ticks in its border, level with the selected element's
                // top and bottom edges and in line with its left and right edges. Element
                // coordinates are paper coordinates, and the paper sits 10 pixels into the frame.
                if (Definition.Pages[Definition.Pcurrent].PageElements.Count > 0)
                {
                    Pen dashLinePen = new Pen(Color.FromArgb(170, 170, 170));
                    dashLinePen.DashStyle = DashStyle.Dot;
                    e.Graphics.DrawLine(dashLinePen,
                        0,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Top + 13),
                        10,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Top + 13));
                    e.Graphics.DrawLine(dashLinePen,
                        0,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Bottom + 6),
                        10,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Bottom + 6));
                    // The vertical ticks mark Left + 13 and Right + 6 across the top border, from
                    // y 0 to y 10.
                    e.Graphics.DrawLine(dashLinePen,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Left + 13),
                        0,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Left + 13),
                        10);
                    e.Graphics.DrawLine(dashLinePen,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Right + 6),
                        0,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Right + 6),
                        10);
                    dashLinePen.Dispose();
                }
            }
        }

        //Paper
        private void Paper_Paint(object sender, PaintEventArgs e)
        {
            // This handler is attached only to the paper panel, so the cast matches the sender.
            solteLix.PanelEx pane = (solteLix.PanelEx)sender;

            //画底层方格
            int width = (int)Math.Ceiling((decimal)Definition.Pages[Definition.Pcurrent].Paper_Area.Width / 39);
            int height = (int)Math.Ceiling((decimal)Definition.Pages[Definition.Pcurrent].Paper_Area.Height / 38);

            for (int i = 0; i < height; i++)
            {
                for (int ii = 0; ii < width; ii++)
                {
                    e.Graphics.DrawRectangle(new Pen(Color.FromArgb(232, 232, 232)), new Rectangle(ii * 39, 20 + i * 38, 39, 38));
                    e.Graphics.DrawLine(new Pen(Color.FromArgb(248, 248, 248)), 19 + ii * 39, 20 + i * 38 + 1, 19 + ii * 39, 20 + i * 38 + 36);
                }
                // One faint horizontal line per row runs across the full paper width, 18 pixels
                // below the row's top.
                e.Graphics.DrawLine(new Pen(Color.FromArgb(248, 248, 248)), 0, 38 + i * 38, Definition.Pages[Definition.Pcurrent].Paper_Area.Width, 38 + i * 38);
            }

            //画边界框
            e.Graphics.DrawRectangle(new Pen(Color.Pink),
                new Rectangle(
                    Definition.Pages[Definition.Pcurrent].Paper_Margin[0] - 1, Definition.Pages[Definition.Pcurrent].Paper_Margin[1] + 20,
                    pane.Width - Definition.Pages[Definition.Pcurrent].Paper_Margin[2] - Definition.Pages[Definition.Pcurrent].Paper_Margin[0] + 1, pane.Height - Definition.Pages[Definition.Pcurrent].Paper_Margin[3] - Definition.Pages[Definition.Pcurrent].Paper_Margin[1] - 41
                    )
            );

            //画Band
            for (int i = 0; i < 3; i++)
            {
                // Each band image is rebuilt from its region and index on every paint before the
                // band draws itself. The loop relies on the three bands made in
                // Add_NewPaperElement.
                Definition.Pages[Definition.Pcurrent].Band_Objects[i].BandImage = R6_DrawObject.LinBand(
                    Definition.Pages[Definition.Pcurrent].Band_Objects[i].Region.Width,
                    Definition.Pages[Definition.Pcurrent].Band_Objects[i].Region.Height,
                    Definition.Pages[Definition.Pcurrent].Band_Objects[i].Band,
                    Definition.Pages[Definition.Pcurrent].Band_Objects[i].Region.Top,
                    i
                );
                Definition.Pages[Definition.Pcurrent].Band_Objects[i].OnPaint(e);
            }

            //重画控件
            if (Definition.Pages[Definition.Pcurrent].PageElements.Count > 0)
            {
                // Elements are painted in list order, so later elements cover earlier ones.
                foreach (var item in Definition.Pages[Definition.Pcurrent].PageElements)
                {
                    item.OnPaint(e);
                }

                if (Definition.Designer_Line)
                {
                    //绘制虚线
                    Pen dashLinePen = new Pen(Color.FromArgb(170, 170, 170));
                    dashLinePen.DashStyle = DashStyle.Dot;
                    // The guides run from the top edge down to the element's top at Left + 3 and
                    // Left + Width − 4. They also run from the left edge across to its left side
                    // at Top + 3 and Bottom − 4.
                    e.Graphics.DrawLine(dashLinePen,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Left + 3),
                        0,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Left + 3),
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Top)
                    );
                    e.Graphics.DrawLine(dashLinePen,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Left + Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Width - 4),
                        0,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Left + Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Width - 4),
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Top)
                    );
                    e.Graphics.DrawLine(dashLinePen,
                        0,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Top + 3),
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Left),
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Top + 3)
                    );
                    e.Graphics.DrawLine(dashLinePen,
                        0,
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Bottom - 4),
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Left),
                        (Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Region.Bottom - 4)
                    );
                    dashLinePen.Dispose();
                }

                //重画设计器
                Definition.Pages[Definition.Pcurrent].panel_Design.Invalidate();
                design_Area.Invalidate();
            }
        }

        #endregion - Paper
        #endregion - 设计器

    }
}
