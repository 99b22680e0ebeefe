/*
 * Builds and drives the report-page list of a report designer, with one always-expanded tree per
 * page listing its header, content and footer bands and their elements, plus a property area for
 * the current page's name, page-number mode and data link. All state is static and shared, and
 * Initialize must run once before any other member, because every other method reads the
 * Object_Box, menus and input boxes it creates. Trees and separators in Object_Box are found by
 * name: "MainItem_" or "Spear_" plus the page index. Adding, moving, swapping or deleting pages
 * therefore keeps those names in step with Definition.Pages and Definition.Pcurrent, while element
 * nodes are matched by element Id. Layout is manual: each tree row counts as 20 pixels, and any
 * height change shifts every tree and separator below it by the same amount.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace R_6
{
    /// <summary>
    /// Holds only static members, so there is a single page list shared by every caller. The arrays
    /// Label_Text, Select_Pcode and Button_Set stay empty until Initialize fills them.
    /// </summary>
    public class R6_PageListManage
    {
        /// <summary>
        /// 预览管理
        /// </summary>
        public static solteLix.ConextMenuItem Menu_Item = new solteLix.ConextMenuItem();

        /// <summary>
        /// 属性管理
        /// </summary>
        public static solteLix.ConextMenuItem AttrMenu_Item = new solteLix.ConextMenuItem();

        /// <summary>
        /// 管理窗口
        /// </summary>
        public static solteLix.PanelEx manage;

        /// <summary>
        /// 信息窗口
        /// </summary>
        public static solteLix.PanelEx info;

        /// <summary>
        /// 属性窗口
        /// </summary>
        public static solteLix.PanelEx attrinfo;

        /// <summary>
        /// 报表页列表框
        /// </summary>
        public static solteLix.PanelScrollEx Object_Box;

        /// <summary>
        /// 树状图像集合
        /// </summary>
        private static ImageList Img_List = new ImageList();

        /// <summary>
        /// 页码值
        /// </summary>
        public static solteLix.ConextLabel Paper_Num = new solteLix.ConextLabel();

        /// <summary>
        /// 报表页 属性值
        /// </summary>
        public static solteLix.ConextLabel[] Label_Text = new solteLix.ConextLabel[6];

        /// <summary>
        /// 临时文本值
        /// </summary>
        public static solteLix.ConextInputBox Set_Temp = new solteLix.ConextInputBox();

        /// <summary>
        /// 名称文本值
        /// </summary>
        public static solteLix.ConextInputBox Set_Name = new solteLix.ConextInputBox();

        /// <summary>
        /// 纸张类型文本值
        /// </summary>
        public static solteLix.ConextLabel Paper_Attribute = new solteLix.ConextLabel();

        /// <summary>
        /// 链接类型文本值
        /// </summary>
        public static solteLix.ConextLabel Link_Text = new solteLix.ConextLabel();

        /// <summary>
        /// 数据连接表值
        /// </summary>
        public static solteLix.ConextInputBox data_Table = new solteLix.ConextInputBox();

        /// <summary>
        /// 数据连接sql
        /// </summary>
        public static solteLix.ConextInputBox data_Sql = new solteLix.ConextInputBox();

        /// <summary>
        /// sql窗口
        /// </summary>
        public static ToolTip toolTip_Sql = new ToolTip();

        /// <summary>
        /// 名称窗口
        /// </summary>
        public static ToolTip toolTip_Name = new ToolTip();

        /// <summary>
        /// 链接窗口
        /// </summary>
        public static ToolTip toolTip_Link = new ToolTip();

        /// <summary>
        /// 页码值
        /// </summary>
        public static solteLix.ConextCheckBox[] Select_Pcode = new solteLix.ConextCheckBox[3];

        /// <summary>
        /// 选择按钮
        /// </summary>
        public static solteLix.ConextTextBtn[] Button_Set = new solteLix.ConextTextBtn[2];

        /// <summary>
        /// 测试按钮值
        /// </summary>
        public static ToolTip ToolTips_TestSql = new ToolTip();
        /// <summary>
        /// 保存按钮值
        /// </summary>
        public static ToolTip ToolTips_Save = new ToolTip();

        /// <summary>
        /// 创建设计区
        /// </summary>
        /// <param name="parent">父容器</param>
        public static void Initialize(Control parent)
        {
            // manage fills the parent and hosts the scrolling page list, with the info header
            // docked to its top. The property box is added straight to parent and docked to its
            // bottom, so it sits below manage rather than inside it.
            manage = new solteLix.PanelEx()
            {
                Dock = DockStyle.Fill,
                BackColor = Color.FromArgb(250, 250, 250)
            };

            parent.Controls.Add(manage);

            Object_Box = new solteLix.PanelScrollEx()
            {
                Dock = DockStyle.Fill,
                BackColor = Color.FromArgb(250, 250, 250)
            };

            // The minimum scroll height is the form height less 427 pixels, so Definition.FormSize
            // must be set before Initialize runs.
            Object_Box.AutoScrollMinSize = new Size(180, Definition.FormSize.Height - 427);
            manage.Controls.Add(Object_Box);

            info = new solteLix.PanelEx()
            {
                Height = 50,
                Dock = DockStyle.Top,
                BackColor = Color.FromArgb(232, 232, 236)
            };

            manage.Controls.Add(info);
            Paper_Num.foreColor = Color.SteelBlue;
            // Shows "(1 / 1)" only until Display_ListInfo rewrites it as the current page number
            // over the page count.
            Paper_Num.Put(info, "(1 / 1)", new Point(100, 2));
            new solteLix.ConextLabel().Put(info, "报表页设置项", new Point(20, 2));

            var lineBox = new solteLix.PictureBoxEx
            {
                Size = new Size(20, 20),
                Location = new Point(0, 1),
                Image = Resource.dzi,
                BackColor = Color.Transparent
            };

            info.Controls.Add(lineBox);
            R6_DrawObject.Line(info, DockStyle.Bottom);

            // The image, x, name and tip arrays are read by position, and entry i of each makes
            // one button, so they must keep the same length and order. Apply_Click switches on the
            // name, and Set_PageButtonEnable uses the same positions: 2 paste, 3 delete, 4 up, 5
            // down.
            var Item_Btn = new Bitmap[] { Resource.newpage, Resource.copy_paper, Resource.Paste_paper, Resource.delpage, Resource.before, Resource.next };
            var x = new int[] { 5, 35, 65, 95, 135, 165 };
            var name = new string[] { "PAGE_NEW", "PAGE_COPY", "PAGE_PASTER", "PAGE_DELETE", "PAGE_UP", "PAGE_DOWN" };
            var tipText = new string[] { "添加报表页", "复制报表页", "粘贴报表页", "删除报表页", "报表页前移", "报表页后移" };
            // sx holds separator positions. With a single entry, only the first loop pass draws
            // one, at x 125, between the delete button at 95 and the move-up button at 135.
            var sx = new int[] { 125 };
            Menu_Item.Select_backColor = Color.FromArgb(229, 235, 255);

            //按钮赋值
            for (int i = 0; i < Item_Btn.Length; i++)
            {
                // Every button sends its click to Apply_Click, which tells the buttons apart by
                // their Name.
                Menu_Item.Add(info, name[i], tipText[i], new Size(25, 25), Item_Btn[i],
                        new Point(x[i], 21), new EventHandler(Apply_Click), true, true);

                if (i < sx.Length)
                    R6_DrawObject.Spear(info, new Point(sx[i], 21));
            }

            //属性--------------------------------------------------------
            var info_box = new solteLix.PanelEx()
            {
                Height = 220,
                Dock = DockStyle.Bottom,
                BackColor = Color.FromArgb(232, 232, 236)
            };

            parent.Controls.Add(info_box);

            attrinfo = new solteLix.PanelEx()
            {
                Height = 50,
                Dock = DockStyle.Top,
                BackColor = Color.FromArgb(232, 232, 236)
            };

            info_box.Controls.Add(attrinfo);
            new solteLix.ConextLabel().Put(attrinfo, "页面属性", new Point(20, 2));

            //线条
            lineBox = new solteLix.PictureBoxEx
            {
                Size = new Size(20, 20),
                Location = new Point(0, 1),
                Image = Resource.dzi,
                BackColor = Color.Transparent
            };

            attrinfo.Controls.Add(lineBox);
            R6_DrawObject.Line(attrinfo, DockStyle.Top);
            R6_DrawObject.Line(attrinfo, DockStyle.Bottom);

            //属性值
            Paper_Attribute.foreColor = Color.SteelBlue;
            // The initial text pairs the page name with a fixed paper size and orientation.
            // Display_ListInfo later replaces it from the page's Paper_Type and Paper_Direction.
            // This call requires Definition.Pages to already hold an entry at Pcurrent.
            Paper_Attribute.Put(info_box, Definition.Pages[Definition.Pcurrent].Name +
                ", " + "A4" + ", " +
                "纵向",
                new Point(52, 57));

            // Set_Temp gets zero length and is placed with zero size at the origin, so it takes no
            // visible room in the property box.
            Set_Temp.Length = 0;
            Set_Temp.Put(info_box, new Size(0, 0),
                new Point(0, 0));
            Set_Temp.Value = null;

            Set_Name.backColor = Color.FromArgb(232, 232, 236);
            Set_Name.FontColor = Color.Salmon;
            Set_Name.Length = 8;
            Set_Name.Put(info_box, new Size(125, 22),
                new Point(55, 85));
            // The edited name reaches the page only when Save_Info copies it back on PAGE_SAVE.
            // Until then, only the box holds it.
            Set_Name.Value = Definition.Pages[Definition.Pcurrent].Name;

            //按钮赋值
            var Item_Btn2 = new Bitmap[] { Resource.ptype, Resource.datalink, Resource.def, Resource.redu, Resource.Save_a };
            // These use the same position-matched layout as the page buttons. The first two
            // buttons are 35 wide and the rest 25. The separator at x 115 falls between the
            // default button (85 to 110) and the test button at 125. Position 3 is the SQL test
            // button that Set_PageButtonEnable toggles.
            var x2 = new int[] { 5, 45, 85, 125, 155 };
            var name2 = new string[] { "PAGE_SET", "PAGE_SETLINK", "PAGE_DEFAULT", "PAGE_LINKTEST", "PAGE_SAVE" };
            var tipText2 = new string[] { "纸张设置", "数据库连接设置", "设置为默认值", "sql语句测试", "保存属性设置" };
            var x3 = new int[] { 115 };

            AttrMenu_Item.Select_backColor = Color.FromArgb(229, 235, 255);

            for (int i = 0; i < Item_Btn2.Length; i++)
            {
                if (i == 0 || i == 1)
                    AttrMenu_Item.Add(attrinfo, name2[i], tipText2[i], new Size(35, 25), Item_Btn2[i],
                               new Point(x2[i], 21), new EventHandler(Apply_Click), true, true);
                else
                    AttrMenu_Item.Add(attrinfo, name2[i], tipText2[i], new Size(25, 25), Item_Btn2[i],
                                new Point(x2[i], 21), new EventHandler(Apply_Click), true, true);

                if (i < x3.Length)
                    R6_DrawObject.Spear(attrinfo, new Point(x3[i], 21));
            }

            // colorfalse becomes true only for MySQL, ACCESS or SQLite links, and it decides
            // whether the table box and both picker buttons start enabled. Any other link type,
            // None included, leaves them disabled until Display_ListInfo runs.
            var colorfalse = false;
            if (Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.MySQL ||
               Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.ACCESS ||
               Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.SQLite)
            {
                colorfalse = true;
            }

            Link_Text.foreColor = Color.SteelBlue;
            Link_Text.Put(info_box, Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type.ToString() + " .",
                new Point(52, 113));

            toolTip_Link.SetToolTip(Link_Text.Label, Link_Text.Word);

            data_Table.SetEnable(colorfalse);
            data_Table.backColor = Color.FromArgb(232, 232, 236);
            // The table box is read-only, so its value is set from code rather than typed by the
            // user.
            data_Table.ReadOnly = true;
            data_Table.FontColor = Color.Salmon;
            // Each change to the table name rewrites the SQL box as a select-all of that table;
            // for example, table orders gives "SELECT * FROM orders", replacing any SQL typed
            // before. When the new name is non-empty and differs from the page's saved TabName, a
            // tooltip beside the table picker says the change takes effect after saving and data
            // component values must be set. The handler reads Button_Set[0], which is created
            // further down in Initialize.
            data_Table.textBox.TextChanged += (sender, e) =>
            {
                toolTip_Name.SetToolTip(data_Table.textBox, data_Table.Value);
                data_Sql.Value = "SELECT * FROM " + data_Table.Value;
                if(data_Table.Value != Definition.Pages[Definition.Pcurrent].TabName && !string.IsNullOrEmpty(data_Table.Value))
                {
                    solteLix.TooltipTool.ShowTooltip(Button_Set[0].label, ToolTips_Save, "保存后生效，需设定数据组件值！", 20, -10, 2500);
                }
            };
            data_Table.Put(info_box, new Size(115, 22),
                new Point(55, 141));
            
            // The SQL box starts disabled. Display_ListInfo enables it, and makes it editable,
            // only for pages that have a link.
            data_Sql.SetEnable(false);
            data_Sql.backColor = Color.FromArgb(232, 232, 236);
            data_Sql.FontColor = Color.Salmon;
            data_Sql.textBox.TextChanged += (sender, e) =>
            {
                toolTip_Sql.SetToolTip(data_Sql.textBox, data_Sql.Value);
            };
            data_Sql.Put(info_box, new Size(115, 22),
                new Point(55, 169));

            Bitmap[] Item_Btn3 = { Resource.open_link, Resource.sql_cmd };
            // Two picker buttons, tagged 0 and 1 by Put, sit at y 141 and 169 beside the table and
            // SQL boxes. TabSqlSelect_Click uses the tag to choose which menu to open.
            for (int i = 0; i < 2; i++)
            {
                Button_Set[i] = new solteLix.ConextTextBtn()
                {
                    BackColor = Color.Transparent
                };

                Button_Set[i].Put(info_box, i, new Point(173, 141 + (i * 28)), null, TabSqlSelect_Click, Item_Btn3[i], true, false);
                Button_Set[i].label.AutoSize = false;
                Button_Set[i].label.Size = new Size(20, 20);
                // Enabled only when colorfalse is true. Display_ListInfo later resets this from
                // the current page's link type.
                Button_Set[i].setEnable = colorfalse;
            }
            
            string[] tip_Text = { "连续", "起始", "忽略" };
            // Three page-number options are placed 46 pixels apart from x 55 (55, 101, 147), each
            // tagged with its index. Only index 0 starts checked, and pcode_Click keeps one of
            // them checked at a time.
            for (int i = 0; i < 3; i++)
            {
                Select_Pcode[i] = new solteLix.ConextCheckBox()
                {
                    fontColor = Color.FromArgb(85, 85, 85)
                };

                var select = i != 0 ? false : true;
                Select_Pcode[i].Put(info_box, select, i, new Point(55 + (i * 46), 195), tip_Text[i], pcode_Click, 1);
            }
            
            // Six captions are placed 28 pixels apart from y 57 (57, 85, 113, 141, 169, 197),
            // lining up with the page info, name, link, table, SQL and page-number rows. The table
            // and SQL captions, indexes 3 and 4, start greyed out, and Display_ListInfo toggles
            // them with the link.
            string[] lableText = { "报表页：", "页名称：", "链   接：", "数据表：", " SQL  ：", "页码项：" };
            for (int i = 0; i < lableText.Length; i++)
            {
                Label_Text[i] = new solteLix.ConextLabel();
                Label_Text[i].Put(info_box, lableText[i], new Point(3, 57 + (i * 28)));

                if (i == 3 || i == 4)
                {
                    Label_Text[i].Label.Enabled = false;
                }
            }
            
            //图像列表
            Img_List.ImageSize = new Size(20, 20);
            // The image order is fixed by how nodes use it. Index 0 is the page root, 1 to 3 are
            // the header, content and footer bands, and element nodes use control type plus 4, so
            // type 0 maps to index 4. Inserting or reordering entries shifts every element icon.
            Img_List.Images.Add(Resource.pdoc);
            Img_List.Images.Add(Resource.band_pt);
            Img_List.Images.Add(Resource.band_pd);
            Img_List.Images.Add(Resource.band_pb);
            Img_List.Images.Add(Resource.txtbox);
            Img_List.Images.Add(Resource.img);
            Img_List.Images.Add(Resource.shape);
            Img_List.Images.Add(Resource.field);
            Img_List.Images.Add(Resource.pagecode);
            Img_List.Images.Add(Resource.mcode);
            Img_List.Images.Add(Resource.mcode);
            Img_List.Images.Add(Resource.func);

            //添加报表页
            Add_reportPage();
        }

        /// <summary>
        /// 页码点击控制事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void pcode_Click(object sender, MouseEventArgs e)
        {
            // Tag carries the checkbox index 0 to 2. The clicked box is checked and the other two
            // are cleared, so the three act as a single choice. The choice is stored in the page
            // only when Save_Info runs.
            var thisControl = (Control)sender;
            for (int i = 0; i < 3; i++)
            {
                if ((int)thisControl.Tag == i)
                {
                    Select_Pcode[i].Set(true);
                }
                else
                {
                    Select_Pcode[i].Set(false);
                }
            }
        }

        /// <summary>
        /// 按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void Apply_Click(object sender, EventArgs e)
        {
            // When the web service or socket flag is set, the method returns at once and no page
            // or property action runs. Otherwise it always ends with R6_ToolBar.Set_MenuState.
            var thisButton = (Control)sender;
            if (Definition.WebService_Flag || Definition.Socket_Flag)
                return;

            switch (thisButton.Name)
            {
                case "PAGE_NEW":    //新建报表页
                    // Each guarded case reads the button's Tag as an index into menuEnable, so a
                    // click on a disabled button arrives but does nothing. PAGE_COPY is the one
                    // case without this check.
                    if (Menu_Item.menuEnable[(int)thisButton.Tag])
                    {
                        // Clears the highlight on the current tree before the index moves.
                        // Add_reportPage creates the new tree already in the highlight colour.
                        Object_Box.Controls["MainItem_" + Definition.Pcurrent].BackColor = Color.FromArgb(250, 250, 250);

                        // Setting Pcurrent to the page count before Add_reportPage makes the new
                        // tree's name and caption use the next index. For example, with 3 pages
                        // the new tree is "MainItem_3", captioned as page 4.
                        Definition.Pcurrent = Definition.Pages.Count;
                        Add_reportPage();

                        // The design area is hidden while the new paper elements are added. It is
                        // shown again only after its tab has been created and the design box
                        // placed in it.
                        var R6_design = new R6_Design();
                        R6_design.Created();
                        R6_design.design_Area.Visible = false;
                        R6_design.Add_NewPaperElement(R6_design.design_Area);

                        R6_Initialize.conextTab.NewItem("  报表页 - " + (Definition.Pcurrent + 1) + "  ");
                        R6_Initialize.conextTab.AddControl(Definition.Pcurrent, R6_design.desing_Box);
                        R6_design.design_Area.Visible = true;

                        Display_ListInfo();
                        R6_ControlInfo.Info_SelectControlType();
                        R6_ControlInfo.Info_SelectControlPoint();
                    }
                    break;

                case "PAGE_COPY":   //复制报表页
                    R6_Opertion.CopyPage();
                    // Records that a page was copied; Set_PageButtonEnable uses this flag to
                    // enable the paste button.
                    Definition.CopyPage_flag = true;
                    break;

                case "PAGE_PASTER": //粘贴报表页
                    if (Menu_Item.menuEnable[(int)thisButton.Tag])
                    {
                        R6_Opertion.PasterPage();
                    }
                    break;

                case "PAGE_DELETE": //删除报表页
                    if (Menu_Item.menuEnable[(int)thisButton.Tag])
                    {
                        // Select_Stay and Select_Restore wrap the deletion, which can show a
                        // confirmation dialog before anything is removed.
                        Menu_Item.Select_Stay();
                        // Type 0 asks for confirmation near the list. If the user declines, no
                        // page is removed, but the steps that follow still refresh the highlight,
                        // info and control panels for the unchanged current page.
                        Delete_reportPage(0);

                        // After a deletion, Pcurrent names the page that is now current, so that
                        // page's tree receives the highlight colour.
                        Object_Box.Controls["MainItem_" + Definition.Pcurrent].BackColor = Color.FromArgb(229, 235, 255);
                        Display_ListInfo();
                        R6_ControlInfo.Info_SelectControlType();
                        R6_ControlInfo.Info_SelectControlPoint();
                        Menu_Item.Select_Restore(thisButton);
                    }
                    break;

                case "PAGE_UP":     //上移
                    if (Menu_Item.menuEnable[(int)thisButton.Tag])
                    {
                        Forward_reportPage();
                    }
                    break;

                case "PAGE_DOWN":   //下移
                    if (Menu_Item.menuEnable[(int)thisButton.Tag])
                    {
                        Backward_reportPage();
                    }
                    break;

                case "PAGE_SET":    //页面设置
                    if (AttrMenu_Item.menuEnable[(int)thisButton.Tag])
                    {
                        // The same stay and restore pair wraps the paper settings box opened here,
                        // and the data link box in the next case.
                        AttrMenu_Item.Select_Stay();

                        var d = new R6_PaperTypeBox();
                        d.Show(1);

                        AttrMenu_Item.Select_Restore(thisButton);
                    }
                    break;

                case "PAGE_SETLINK":    //页面链接设置
                    if (AttrMenu_Item.menuEnable[(int)thisButton.Tag])
                    {
                        AttrMenu_Item.Select_Stay();

                        var b = new R6_DataLink();
                        b.Show(1);

                        AttrMenu_Item.Select_Restore(thisButton);
                    }
                    break;

                case "PAGE_DEFAULT":    //默认页面属性值
                    if (AttrMenu_Item.menuEnable[(int)thisButton.Tag])
                    {
                        Set_PaperDefault();
                    }
                    break;

                case "PAGE_LINKTEST":   //测试sql语句
                    if (AttrMenu_Item.menuEnable[(int)thisButton.Tag])
                    {
                        // Checks the current table and SQL text against the page's link type. The
                        // result is only reported as a short tooltip on the SQL box; nothing is
                        // saved.
                        if (DataBase.Check_Sql(Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type, data_Table.Value, data_Sql.Value))
                        {
                            solteLix.TooltipTool.ShowTooltip(data_Sql.textBox, ToolTips_TestSql, "Sql 语句校验正确！", 1800);
                        }
                        else
                        {
                            solteLix.TooltipTool.ShowTooltip(data_Sql.textBox, ToolTips_TestSql, "Sql 语句校验错误！", 1800);
                        }

                    }
                    break;

                case "PAGE_SAVE":   //保存属性设置
                    if (AttrMenu_Item.menuEnable[(int)thisButton.Tag])
                    {
                        // Pages without a link are saved at once. Linked pages are saved only when
                        // Check_Sql accepts the table and SQL; otherwise nothing is stored and an
                        // error tooltip appears.
                        if (Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.None)
                        {
                            solteLix.TooltipTool.ShowTooltip(data_Table.textBox, ToolTips_Save, "页面信息保存完毕！", 1800);
                            Save_Info();
                        }
                        else
                        {
                            if (DataBase.Check_Sql(Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type, data_Table.Value, data_Sql.Value))
                            {
                                solteLix.TooltipTool.ShowTooltip(data_Table.textBox, ToolTips_Save, "页面信息保存完毕！", 1800);
                                Save_Info();
                            }
                            else
                            {
                                solteLix.TooltipTool.ShowTooltip(data_Table.textBox, ToolTips_Save, "页面信息错误，未保存！", 1800);
                            }
                        }
                    }
                    break;

                default:
                    break;
            }

            // Runs after the switch for every button name, including names no case matches.
            R6_ToolBar.Set_MenuState();
        }

        /// <summary>
        /// 添加报表页
        /// </summary>
        public static void Add_reportPage()
        {
            // The list is scrolled back to the top so that child locations line up with the
            // unscrolled offsets computed below.
            Object_Box.VerticalScroll.Value = 0;

            // Adds each existing tree's height plus a 20-pixel gap to get the new tree's y. For
            // example, trees of 80 and 120 put the new tree at 220.
            int totalHeight = 0;    //总的树高度
            foreach (Control item in Object_Box.Controls)
            {
                if (item.Name.Contains("MainItem_"))
                {
                    totalHeight += item.Height + 20;
                }
            }
            // The base height of 80 covers the root row and three band rows at 20 each; AddItem
            // and DeleteItem change it by 20 per element node. The name ties the tree to page
            // index Pcurrent, so callers must set Pcurrent first.
            var tree = new solteLix.TreeViewEx
            {
                Size = new Size(180, 80),
                Location = new Point(0, totalHeight),
                BorderStyle = BorderStyle.None,
                BackColor = Color.FromArgb(229, 235, 255),
                Font = Definition.SYSTEM_FONT,
                ImageList = Img_List,
                ShowRootLines = false,
                Scrollable = false,
                Name = "MainItem_" + Definition.Pcurrent
            };

            // Marks every key press as handled, so keyboard input is not processed further by the
            // tree.
            tree.KeyDown += (s, e) =>
            {
                e.Handled = true;
            };
            
            // The root is named "Report_" plus the index and the bands "Item_0" to "Item_2".
            // PageItem_AfterSelect ignores nodes with these names, so only element nodes change
            // the selected element. The band order (0 header, 1 content, 2 footer) is what the
            // band argument of AddItem, SelectItem and DeleteItem indexes.
            tree.Nodes.Add("报表页 - " + (Definition.Pcurrent + 1));
            tree.Nodes[0].ImageIndex = 0;
            tree.Nodes[0].SelectedImageIndex = 0;
            tree.Nodes[0].Name = "Report_" + Definition.Pcurrent;
            tree.Nodes[0].Nodes.Add("页头");
            tree.Nodes[0].Nodes[0].ImageIndex = 1;
            tree.Nodes[0].Nodes[0].SelectedImageIndex = 1;
            tree.Nodes[0].Nodes[0].Name = "Item_0";
            tree.Nodes[0].Nodes.Add("内容");
            tree.Nodes[0].Nodes[1].ImageIndex = 2;
            tree.Nodes[0].Nodes[1].SelectedImageIndex = 2;
            tree.Nodes[0].Nodes[1].Name = "Item_1";
            tree.Nodes[0].Nodes.Add("页脚");
            tree.Nodes[0].Nodes[2].ImageIndex = 3;
            tree.Nodes[0].Nodes[2].SelectedImageIndex = 3;
            tree.Nodes[0].Nodes[2].Name = "Item_2";

            // Click switches the current page, AfterSelect switches the current element, and
            // AfterCollapse re-expands the tree so the 20-pixel row layout keeps matching.
            tree.Click += new EventHandler(PageItem_Click);
            tree.AfterSelect += new TreeViewEventHandler(PageItem_AfterSelect);
            tree.AfterCollapse += new TreeViewEventHandler(PageItem_AfterCollapse);
            tree.ExpandAll();

            var Spear = new solteLix.ConextSpear();
            // The separator sits 8 pixels below the base tree height (80 + 8 = 88) and is named
            // "Spear_" plus the page index. The swap, move and delete methods find it by that
            // name.
            Spear.Put(Object_Box, Object_Box.Width - 18, new Point(0, 88 + totalHeight), solteLix.Direction.Landscape, "Spear_" + Definition.Pcurrent);
            
            Object_Box.Controls.Add(tree);
            tree.Focus();
            tree.SelectedNode = tree.Nodes[0];
            Object_Box.AutoScroll = true;

            // A new page starts with toolbar items 10 and 11 and context menu items 5 and 6
            // disabled. PageItem_Click and PageItem_AfterSelect later set them from the page's
            // Record_Enable flags.
            R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 10, false);
            R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 11, false);

            R6_InitializeAuxMenu.Control_Menu.Items[5].Enabled = false;
            R6_InitializeAuxMenu.Control_Menu.Items[6].Enabled = false;
            Definition.ReportChange_Flag = true;
        }

        /// <summary>
        /// 收缩节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void PageItem_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            // Re-expanding after every collapse keeps all rows visible, because heights and
            // offsets in this class assume 20 pixels per node.
            var itemBox = (solteLix.TreeViewEx)sender;
            itemBox.ExpandAll();
        }

        /// <summary>
        /// 报表页点击事件
        /// </summary>
        public static void PageItem_Click(object sender, EventArgs e)
        {
            var tree = (solteLix.TreeViewEx)sender;
            // A tree name such as "MainItem_3" splits into "MainItem" and "3". Clicking the tree
            // that is already current returns without any work.
            var name = tree.Name.Split('_');
            if (Definition.Pcurrent.ToString() == name[1])
                return;

            // Moves the highlight from the old tree to the clicked one and makes the clicked
            // tree's page current.
            Object_Box.Controls["MainItem_" + Definition.Pcurrent].BackColor = Color.FromArgb(250, 250, 250);
            Definition.Pcurrent = int.Parse(name[1]);
            Object_Box.Controls["MainItem_" + name[1]].BackColor = Color.FromArgb(229, 235, 255);

            var thisPage = Definition.Pages[Definition.Pcurrent];

            // The data-table and field menus are rebuilt only for pages that have a table name,
            // and only outside web service or socket mode.
            if (!string.IsNullOrEmpty(thisPage.TabName))
            {
                if (!(Definition.WebService_Flag || Definition.Socket_Flag))    //非Web服务状态
                {
                    R6_InitializeAuxMenu.Set_DataTabMenu();
                    R6_InitializeAuxMenu.Set_FieldMenu();
                }
            }

            // When the page has elements, the selection marks and value editors follow the element
            // at its Current_Num. An empty page skips this step.
            if (thisPage.PageElements.Count > 0)
            {
                R6_Opertion.Set_ControlSelectState(1);
                R6_ControlValueBox.Set_ControlValue(thisPage.PageElements[thisPage.Current_Num].ControlType);
                R6_SetControlValue.SetValue();
            }

            R6_Initialize.conextTab.setSelect(Definition.Pcurrent);
            Display_ListInfo();
            R6_ControlInfo.Info_SelectControlType();
            R6_ControlInfo.Info_SelectControlPoint();

            R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 10, Definition.Pages[Definition.Pcurrent].Record_Enable[0]);
            R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 11, Definition.Pages[Definition.Pcurrent].Record_Enable[1]);

            R6_InitializeAuxMenu.Control_Menu.Items[5].Enabled = Definition.Pages[Definition.Pcurrent].Record_Enable[0];
            R6_InitializeAuxMenu.Control_Menu.Items[6].Enabled = Definition.Pages[Definition.Pcurrent].Record_Enable[1];
            R6_ToolBar.Set_MenuState();
        }

        /// <summary>
        /// 在页面上添加节点
        /// </summary>
        /// <param name="band">波段</param>
        /// <param name="type">控件类型</param>
        public static void AddItem(int band, int type)
        {
            // Adds a node for the current element, which must already be in PageElements at
            // Current_Num. Every tree or separator below this tree first moves down 20 to make
            // room. This tree's own separator is below it, so it moves too.
            var tree = Object_Box.Controls["MainItem_" + Definition.Pcurrent] as solteLix.TreeViewEx;

            foreach (Control item in Object_Box.Controls)   //处理下方容器位置
            {
                if (item.Name.Contains("MainItem_") || item.Name.Contains("Spear"))
                {
                    if (item.Location.Y > tree.Location.Y)
                    {
                        item.Location = new Point(0, item.Location.Y + 20);
                    }
                }
            }

            // The Id is split at spaces and the label uses the second part; for instance, an Id
            // whose second part is 7 gives Control_Str[type] + "：7".
            var id = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Id.ToString().Split(' ');

            // Inserting at index 0 puts the newest element at the top of its band; Item_Angement
            // fills nodes in the same reversed order. The node's Name is the full Id, which
            // SelectItem, DeleteItem and PageItem_AfterSelect match on.
            tree.Nodes[0].Nodes[band].Nodes.Insert(0, Definition.Control_Str[type] + "：" + id[1]);
            tree.Nodes[0].Nodes[band].Nodes[0].ImageIndex = type + 4;
            tree.Nodes[0].Nodes[band].Nodes[0].SelectedImageIndex = type + 4;
            tree.Nodes[0].Nodes[band].Nodes[0].Name = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Id;

            tree.Height += 20;
            tree.ExpandAll();

            // Selecting the new node raises AfterSelect. Because that element is already
            // Current_Num, the handler returns early.
            SelectItem(Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Id, Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Band);
        }

        /// <summary>
        /// 在列表中选中元素
        /// </summary>
        /// <param name="id">id编号</param>
        /// <param name="band">波段</param>
        public static void SelectItem(string id, int band)
        {
            // Searches only the given band of the current page's tree and selects the first node
            // whose Name equals id. If no node matches, the selection is left unchanged.
            var tree = Object_Box.Controls["MainItem_" + Definition.Pcurrent] as solteLix.TreeViewEx;
            tree.Focus();
            for (int i = 0; i < tree.Nodes[0].Nodes[band].Nodes.Count; i++)
            {
                if (tree.Nodes[0].Nodes[band].Nodes[i].Name == id)
                {
                    tree.SelectedNode = tree.Nodes[0].Nodes[band].Nodes[i];
                    break;
                }
            }
        }

        /// <summary>
        /// 节点编号改变，切换选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void PageItem_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var tree = (solteLix.TreeViewEx)sender;
            var node = tree.SelectedNode;
            // Skips band and root nodes by name. It also skips nodes whose Name is no element Id
            // on this page, and a reselect of the element that is already current.
            if (node.Name.Contains("Item_") || node.Name.Contains("Report_"))
                return;

            var thisPage = Definition.Pages[Definition.Pcurrent];
            var index = thisPage.PageElements.FindIndex(n => n.Id == node.Name);
            if (index == -1)
                return;

            if (index == thisPage.Current_Num)
                return;

            // The old element is deselected before Current_Num changes and the new one selected
            // after it. The "Paper" control is then repainted to show the change.
            R6_Opertion.Set_ControlSelectState(0);
            thisPage.Current_Num = index;

            R6_Opertion.Set_ControlSelectState(1);
            thisPage.panel_Design.Controls["Paper"].Invalidate();
            R6_ControlValueBox.Set_ControlValue(thisPage.PageElements[thisPage.Current_Num].ControlType);
            R6_SetControlValue.SetValue();

            Display_ListInfo();
            R6_ControlInfo.Info_SelectControlType();
            R6_ControlInfo.Info_SelectControlPoint();

            R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 10, Definition.Pages[Definition.Pcurrent].Record_Enable[0]);
            R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 11, Definition.Pages[Definition.Pcurrent].Record_Enable[1]);
            R6_InitializeAuxMenu.Control_Menu.Items[5].Enabled = Definition.Pages[Definition.Pcurrent].Record_Enable[0];
            R6_InitializeAuxMenu.Control_Menu.Items[6].Enabled = Definition.Pages[Definition.Pcurrent].Record_Enable[1];
            R6_ToolBar.Set_MenuState();
        }

        /// <summary>
        /// 调换报表页布局
        /// </summary>
        /// <param name="num">当前报表页</param>
        /// <param name="swap">交换的报表页</param>
        public static void Swap_reportPage(int num, int swap)
        {
            //交换布局,处理选中报表页
            if (num == swap)
                return;

            // Trees and separators swap names, the two Pages entries swap, then every tree and
            // separator is re-placed from index 0 down. For example, heights 80 and 120 put tree 0
            // at 0 with its separator at 88, and tree 1 at 100 with its separator at 228. Pcurrent
            // becomes swap, and the tabs are not reordered here.
            Object_Box.VerticalScroll.Value = 0;
            string num_Name = Object_Box.Controls["MainItem_" + num].Name;
            string num_Spear = Object_Box.Controls["Spear_" + num].Name;

            Object_Box.Controls["MainItem_" + num].Name = Object_Box.Controls["MainItem_" + swap].Name;
            Object_Box.Controls["MainItem_" + swap].Name = num_Name;

            Object_Box.Controls["Spear_" + num].Name = Object_Box.Controls["Spear_" + swap].Name;
            Object_Box.Controls["Spear_" + swap].Name = num_Spear;

            var newStruct = Definition.Pages[num];
            Definition.Pages[num] = Definition.Pages[swap];
            Definition.Pages[swap] = newStruct;

            int totalHeight = 0;
            // Requires a "MainItem_" and a "Spear_" control for every page index from 0 to Count -
            // 1.
            for (int i = 0; i < Definition.Pages.Count; i++)
            {
                Object_Box.Controls["MainItem_" + i].Location = new Point(0, totalHeight);
                Object_Box.Controls["Spear_" + i].Location = new Point(0, totalHeight + Object_Box.Controls["MainItem_" + i].Height + 8);

                totalHeight += Object_Box.Controls["MainItem_" + i].Height + 20;
            }

            Definition.Pcurrent = swap;
            Definition.ReportChange_Flag = true;
        }

        /// <summary>
        /// 报表页前移
        /// </summary>
        private static void Forward_reportPage()
        {
            // Only the second page onward can move up. The current tree takes the previous tree's
            // y, and the previous tree goes below it. For example, previous at 0 with height 80
            // and current at 100 with height 120: current moves to 0 with its separator at 128,
            // previous to 140 with its separator at 228.
            if (Definition.Pcurrent > 0)
            {
                Object_Box.VerticalScroll.Value = 0;
                // Both names are saved before any rename, because the first rename overwrites one
                // of them.
                string num_treeName = Object_Box.Controls["MainItem_" + Definition.Pcurrent].Name;
                string num_tip = Object_Box.Controls["Spear_" + Definition.Pcurrent].Name;

                //移动面板位置
                Object_Box.Controls["MainItem_" + Definition.Pcurrent].Location = new Point(0,
                    Object_Box.Controls["MainItem_" + (Definition.Pcurrent - 1)].Location.Y);
                Object_Box.Controls["Spear_" + Definition.Pcurrent].Location = new Point(0,
                    Object_Box.Controls["MainItem_" + Definition.Pcurrent].Location.Y +
                    Object_Box.Controls["MainItem_" + (Definition.Pcurrent)].Height + 8);

                Object_Box.Controls["MainItem_" + (Definition.Pcurrent - 1)].Location = new Point(0,
                    Object_Box.Controls["MainItem_" + Definition.Pcurrent].Location.Y +
                    Object_Box.Controls["MainItem_" + (Definition.Pcurrent)].Height + 20);
                Object_Box.Controls["Spear_" + (Definition.Pcurrent - 1)].Location = new Point(0,
                    Object_Box.Controls["MainItem_" + (Definition.Pcurrent - 1)].Location.Y +
                    Object_Box.Controls["MainItem_" + (Definition.Pcurrent - 1)].Height + 8);

                //交换名称
                Object_Box.Controls["MainItem_" + Definition.Pcurrent].Name = Object_Box.Controls["MainItem_" + (Definition.Pcurrent - 1)].Name;
                Object_Box.Controls["MainItem_" + (Definition.Pcurrent - 1)].Name = num_treeName;

                Object_Box.Controls["Spear_" + Definition.Pcurrent].Name = Object_Box.Controls["Spear_" + (Definition.Pcurrent - 1)].Name;
                Object_Box.Controls["Spear_" + (Definition.Pcurrent - 1)].Name = num_tip;

                #region//交换页面数据

                //交换值
                var newStruct = Definition.Pages[Definition.Pcurrent];
                // The Pages entries, tab order and Pcurrent then follow the move, so the moved
                // page stays current at its new index.
                Definition.Pages[Definition.Pcurrent] = Definition.Pages[Definition.Pcurrent - 1];
                Definition.Pages[Definition.Pcurrent - 1] = newStruct;

                #endregion

                R6_Initialize.conextTab.ItemSwap(Definition.Pcurrent, Definition.Pcurrent - 1);
                Definition.Pcurrent--;
                Definition.ReportChange_Flag = true;
            }
        }

        /// <summary>
        /// 报表页后移
        /// </summary>
        private static void Backward_reportPage()
        {
            // Only pages before the last can move down. The current tree's saved y becomes the
            // next tree's y. For example, current at 0 with height 80 and next at 100 with height
            // 120: current moves to 140 (0 + 120 + 20) with its separator at 228, next to 0 with
            // its separator at 128.
            if (Definition.Pcurrent < Definition.Pages.Count - 1)
            {
                Object_Box.VerticalScroll.Value = 0;
                string num_treeName = Object_Box.Controls["MainItem_" + Definition.Pcurrent].Name;
                string num_tip = Object_Box.Controls["Spear_" + Definition.Pcurrent].Name;
                int num_page = Object_Box.Controls["MainItem_" + Definition.Pcurrent].Location.Y;

                //移动面板位置
                Object_Box.Controls["MainItem_" + Definition.Pcurrent].Location = new Point(0,
                    Object_Box.Controls["MainItem_" + Definition.Pcurrent].Location.Y +
                    Object_Box.Controls["MainItem_" + (Definition.Pcurrent + 1)].Height + 20);
                Object_Box.Controls["Spear_" + Definition.Pcurrent].Location = new Point(0,
                    Object_Box.Controls["MainItem_" + Definition.Pcurrent].Location.Y +
                    Object_Box.Controls["MainItem_" + Definition.Pcurrent].Height + 8);

                Object_Box.Controls["MainItem_" + (Definition.Pcurrent + 1)].Location = new Point(0, num_page);
                Object_Box.Controls["Spear_" + (Definition.Pcurrent + 1)].Location = new Point(0,
                    Object_Box.Controls["MainItem_" + (Definition.Pcurrent + 1)].Location.Y +
                    Object_Box.Controls["MainItem_" + (Definition.Pcurrent + 1)].Height + 8);

                //交换名称
                Object_Box.Controls["MainItem_" + Definition.Pcurrent].Name = Object_Box.Controls["MainItem_" + (Definition.Pcurrent + 1)].Name;
                // After the renames, "MainItem_" plus an index again matches each tree's position
                // in the list.
                Object_Box.Controls["MainItem_" + (Definition.Pcurrent + 1)].Name = num_treeName;

                Object_Box.Controls["Spear_" + Definition.Pcurrent].Name = Object_Box.Controls["Spear_" + (Definition.Pcurrent + 1)].Name;
                Object_Box.Controls["Spear_" + (Definition.Pcurrent + 1)].Name = num_tip;

                #region//交换页面数据

                //交换值
                var newStruct = Definition.Pages[Definition.Pcurrent];
                Definition.Pages[Definition.Pcurrent] = Definition.Pages[Definition.Pcurrent + 1];
                Definition.Pages[Definition.Pcurrent + 1] = newStruct;

                #endregion

                // The tabs swap to match, and Pcurrent is incremented so it keeps following the
                // moved page.
                R6_Initialize.conextTab.ItemSwap(Definition.Pcurrent, Definition.Pcurrent + 1);
                Definition.Pcurrent++;
                Definition.ReportChange_Flag = true;
            }
        }

        /// <summary>
        /// 删除报表页
        /// </summary>
        public static void Delete_reportPage(int type)
        {
            // Type 0 places the dialog at a fixed offset from the form near the list. Other types
            // place it from the tab strip's deletePoint.
            Point location;
            if (type == 0)
                location = new Point(Definition.FormPoint.X + 40, Definition.FormPoint.Y + 145);
            else
                location = new Point(Definition.FormPoint.X + 198 + R6_Initialize.conextTab.deletePoint,
                    Definition.FormPoint.Y + 123);

            // Draws a 65 by 65 warning triangle to serve as the dialog's icon.
            Bitmap img = new Bitmap(65, 65);
            solteLix.ConextDrawText draw = new solteLix.ConextDrawText();
            draw.DrawFontAwesome(img, solteLix.ConextFontAwesome.Type.ExclamationTriangle, 65, Color.Salmon, new Point(0, 0), false);

            int flag;
            // Type 2 skips the dialog and deletes at once. Any other type asks first, and a result
            // below 1 cancels with nothing changed.
            if(type != 2)
            {
                flag = new R6_MessageBox().Show(new Size(285, 90), location, img, new Point(10, 17), new Size(65, 65), "是否删除报表页： " + Definition.Pages[Definition.Pcurrent].Name, new Point(75, 35), Color.Black);
            }
            else
            {
                flag = 1;
            }

            if (flag < 1)
                return;

            //处理页头
            int y = Object_Box.Controls["MainItem_" + Definition.Pcurrent].Location.Y;
            // The removed tree's y and height are read before it is disposed; the trees below are
            // later moved up by that height plus the 20-pixel gap.
            int height = Object_Box.Controls["MainItem_" + Definition.Pcurrent].Height;

            // Disposing the page tree and its separator also takes them out of the list.
            Object_Box.Controls["MainItem_" + Definition.Pcurrent].Dispose();
            Object_Box.Controls["Spear_" + Definition.Pcurrent].Dispose();

            // The tab at the same index is removed before the page entry.
            R6_Initialize.conextTab.DeleteItem(Definition.Pcurrent);
            // Deleting the last page makes the previous page current. Any other deletion keeps
            // Pcurrent, which then names the page that followed; for example, deleting page 1 of 3
            // makes the old page 2 the new page 1 and current.
            if (Definition.Pcurrent == Definition.Pages.Count - 1)   //如果删除的是最后一页
            {
                Definition.Pages.RemoveAt(Definition.Pcurrent);
                Definition.Pcurrent--;
            }
            else
            {
                Definition.Pages.RemoveAt(Definition.Pcurrent);

                //剩下的容器进行移动
                foreach (Control item in Object_Box.Controls)
                {
                    // Every tree and separator below the removed tree moves up and has its name
                    // index reduced by one, so names again run from 0 to Count - 1. For example,
                    // with the removed tree at 100 and 80 high, "MainItem_2" at 200 becomes
                    // "MainItem_1" at 100.
                    if (item.Name.Contains("MainItem_") || item.Name.Contains("Spear_"))
                    {
                        if (item.Location.Y > y)
                        {
                            item.Location = new Point(0, item.Location.Y - height - 20);

                            string[] n = item.Name.Split('_');
                            n[1] = (int.Parse(n[1]) - 1) + "";

                            if (item.Name.Contains("MainItem_"))
                            {
                                item.Name = "MainItem_" + n[1];
                            }
                            else if (item.Name.Contains("Spear_"))
                            {
                                item.Name = "Spear_" + n[1];
                            }
                        }
                    }
                }
            }
            
            // Selects the tab and focuses the tree of whichever page is now current.
            R6_Initialize.conextTab.setSelect(Definition.Pcurrent);
            Object_Box.Controls["MainItem_" + Definition.Pcurrent].Focus();

            Definition.ReportChange_Flag = true;
        }

        /// <summary>
        /// 删除节点
        /// </summary>
        /// <param name="id">id编号</param>
        /// <param name="band">波段</param>
        public static void DeleteItem(string id, int band)
        {
            // The tree is disabled while it is edited. Only the first node whose Name matches is
            // removed; it shrinks the tree by one 20-pixel row and pulls everything below up by
            // 20. If no node matches, the tree and layout are unchanged.
            var tree = Object_Box.Controls["MainItem_" + Definition.Pcurrent] as solteLix.TreeViewEx;
            tree.Enabled = false;
            for (int i = 0; i < tree.Nodes[0].Nodes[band].Nodes.Count; i++)
            {
                if (tree.Nodes[0].Nodes[band].Nodes[i].Name == id)
                {
                    tree.Nodes[0].Nodes[band].Nodes[i].Remove();
                    tree.Height -= 20;

                    //处理下方容器位置
                    foreach (Control item in Object_Box.Controls)
                    {
                        if (item.Name.Contains("MainItem_") || item.Name.Contains("Spear"))
                        {
                            if (item.Location.Y > tree.Location.Y)
                            {
                                item.Location = new Point(0, item.Location.Y - 20);
                            }
                        }
                    }
                    break;
                }
            }

            tree.Enabled = true;
        }

        /// <summary>
        /// 删除树所有节点
        /// </summary>
        public static void DeleteAllItem()
        {
            // Counts element nodes in all three bands before clearing them, then shifts everything
            // below up by 20 per node and shrinks the tree by the same amount. For example, 5
            // nodes move the items below up by 100 pixels.
            var tree = Object_Box.Controls["MainItem_" + Definition.Pcurrent] as solteLix.TreeViewEx;

            tree.Enabled = false;

            int sum = 0;
            sum = tree.Nodes[0].Nodes[0].Nodes.Count + tree.Nodes[0].Nodes[1].Nodes.Count + tree.Nodes[0].Nodes[2].Nodes.Count;
            tree.Nodes[0].Nodes[0].Nodes.Clear();
            tree.Nodes[0].Nodes[1].Nodes.Clear();
            tree.Nodes[0].Nodes[2].Nodes.Clear();

            //处理下方容器位置
            foreach (Control item in Object_Box.Controls)
            {
                if (item.Name.Contains("MainItem_") || item.Name.Contains("Spear_"))
                {
                    if (item.Location.Y > tree.Location.Y)
                    {
                        item.Location = new Point(0, item.Location.Y - sum * 20);
                    }
                }
            }
            tree.Height -= sum * 20;

            tree.Enabled = true;
        }

        /// <summary>
        /// 打开菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void TabSqlSelect_Click(object sender, MouseEventArgs e)
        {
            // Tag 0 opens the data-table menu and any other tag the SQL menu, at the mouse point
            // converted to screen coordinates. Nothing opens in web service or socket mode.
            var thisControl = (Control)sender;
            if (Definition.WebService_Flag || Definition.Socket_Flag)
                return;

            if ((int)thisControl.Tag == 0)
            {
                R6_InitializeAuxMenu.DataTab_Menu.Show(thisControl.PointToScreen(e.Location));
            }
            else
            {
                R6_InitializeAuxMenu.Sql_Menu.Show(thisControl.PointToScreen(e.Location));
            }
        }

        /// <summary>
        /// 信息值更新
        /// </summary>
        public static void Display_ListInfo()
        {
            // For example, Pcurrent 1 with 3 pages shows "(2 / 3)".
            Paper_Num.Label.Text = "(" + (Definition.Pcurrent + 1) + " / " + Definition.Pages.Count + ")";

            string text;
            // Paper_Direction 0 shows the portrait text and any other value the landscape text.
            // Paper_Type indexes Definition.Paper_Types.
            if (Definition.Pages[Definition.Pcurrent].Paper_Direction == 0)
                text = "纵向";
            else
                text = "横向";

            Paper_Attribute.Label.Text = Definition.Pages[Definition.Pcurrent].Name +
                                    ", " + Definition.Paper_Types[Definition.Pages[Definition.Pcurrent].Paper_Type] +
                                    ", " + text;

            Set_Name.Value = Definition.Pages[Definition.Pcurrent].Name;

            // All three options are cleared and then the one at Pcode_Type is checked, so
            // Pcode_Type must be 0 to 2.
            for (int i = 0; i < 3; i++)
            {
                Select_Pcode[i].Set(false);
            }
            Select_Pcode[Definition.Pages[Definition.Pcurrent].Pcode_Type].Set(true);

            // A linked page shows its type and data name and enables the table and SQL inputs. An
            // unlinked page clears those inputs and disables them.
            if (Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type != LinkType.None)
            {
                Link_Text.Word = Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type.ToString() +
                                " (" + Definition.Pages[Definition.Pcurrent].Link_Set.Link_DataName + ")";

                toolTip_Link.SetToolTip(Link_Text.Label, Definition.Pages[Definition.Pcurrent].Link_Set.Link_DataName);

                Button_Set[0].setEnable = true;
                Button_Set[1].setEnable = true;
                // The table is assigned before the SQL on purpose. A table change runs the
                // TextChanged handler, which resets the SQL box to a select-all, so assigning the
                // stored Link_Sql afterwards leaves the saved statement showing.
                data_Table.Value = Definition.Pages[Definition.Pcurrent].TabName;
                data_Sql.Value = Definition.Pages[Definition.Pcurrent].Link_Set.Link_Sql;

                data_Table.SetEnable(true);
                data_Sql.SetEnable(true);
                data_Sql.ReadOnly = false;
                Label_Text[3].Label.Enabled = true;
                Label_Text[4].Label.Enabled = true;
            }
            else
            {
                Link_Text.Word = "None .";
                toolTip_Link.SetToolTip(Link_Text.Label, "None .");

                Button_Set[0].setEnable = false;
                Button_Set[1].setEnable = false;
                // Clearing the table also runs its handler. With a null or empty name, the handler
                // skips its warning tooltip.
                data_Table.Value = null;
                data_Sql.Value = null;

                data_Table.SetEnable(false);
                data_Sql.SetEnable(false);
                data_Sql.ReadOnly = true;
                Label_Text[3].Label.Enabled = false;
                Label_Text[4].Label.Enabled = false;
            }
        }

        /// <summary>
        /// 保存属性值
        /// </summary>
        private static void Save_Info()
        {
            // The table is compared before TabName is overwritten, so data elements and field
            // values tied to the old table are removed first. If the table is unchanged, they are
            // kept.
            if (Definition.Pages[Definition.Pcurrent].TabName != data_Table.Value)
            {
                R6_Opertion.Delete_DataElement();
                R6_Opertion.Delete_FieldValue();
            }

            // The new name is written to the page, the tree's root node and, further down, the tab
            // label.
            Definition.Pages[Definition.Pcurrent].Name = Set_Name.Value;
            (Object_Box.Controls["MainItem_" + Definition.Pcurrent] as solteLix.TreeViewEx).Nodes[0].Text = Set_Name.Value;

            // Stores the index of the first checked option. If none is checked, Pcode_Type keeps
            // its old value.
            for (int i = 0; i < 3; i++)
            {
                if (Select_Pcode[i]._Select)
                {
                    Definition.Pages[Definition.Pcurrent].Pcode_Type = i;
                    break;
                }
            }

            Definition.Pages[Definition.Pcurrent].TabName = data_Table.Value;
            Definition.Pages[Definition.Pcurrent].Link_Set.Link_Sql = data_Sql.Value;
            R6_Initialize.conextTab.setLabelText(Definition.Pcurrent, "  " + Set_Name.Value + "  ");

            // Loads the field list for the saved table, then rebuilds the field menu from it.
            DataBase.Get_Field(Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type,
                    data_Table.Value);

            R6_InitializeAuxMenu.Set_FieldMenu();
            R6_ToolBar.Set_MenuState();
            Object_Box.Controls["MainItem_" + Definition.Pcurrent].Focus();

            Definition.ReportChange_Flag = true;
        }

        /// <summary>
        /// 页设置属性回复默认值
        /// </summary>
        private static void Set_PaperDefault()
        {
            // Resets only the inputs to the saved name and table, with the SQL reset to a
            // select-all and the page-number option to index 0. Definition.Pages is untouched
            // until PAGE_SAVE. With no saved table, the table and SQL boxes keep what they hold.
            Set_Name.Value = Definition.Pages[Definition.Pcurrent].Name;
            if (!string.IsNullOrEmpty(Definition.Pages[Definition.Pcurrent].TabName))
            {
                data_Sql.Value = "SELECT * FROM " + Definition.Pages[Definition.Pcurrent].TabName;
                data_Table.Value = Definition.Pages[Definition.Pcurrent].TabName;
            }

            for (int i = 0; i < 3; i++)
            {
                Select_Pcode[i].Set(false);
            }
            Select_Pcode[0].Set(true);
        }

        /// <summary>
        /// 报表列表重新排列
        /// </summary>
        public static void Item_Angement()
        {
            // Rebuilds element nodes from PageElements band by band. A band is rewritten only when
            // its node count differs from its element count: surplus nodes are removed from the
            // top, missing ones are inserted blank at the top, then every node in that band is
            // refilled.
            var thisPage = Definition.Pages[Definition.Pcurrent];
            var tree = Object_Box.Controls["MainItem_" + Definition.Pcurrent] as solteLix.TreeViewEx;
            tree.Enabled = false;

            var oldHeight = tree.Height;

            for (int i = 0; i < 3; i++)
            {
                var elements = thisPage.PageElements.Where(b => b.Band == i).ToList();
                int sum = tree.Nodes[0].Nodes[i].Nodes.Count;
                if (elements.Count != sum)
                {
                    if (elements.Count < sum)
                    {
                        for (int j = 0; j < sum - elements.Count; j++)
                            tree.Nodes[0].Nodes[i].Nodes[0].Remove();
                    }
                    else
                    {
                        for (int j = 0; j < elements.Count - sum; j++)
                            tree.Nodes[0].Nodes[i].Nodes.Insert(0, "");
                    }

                    for (int j = 0; j < elements.Count; j++)
                    {
                        var id = elements[j].Id.ToString().Split(' ');
                        // Nodes are filled in reverse, so the first matching element in
                        // PageElements sits at the bottom, as AddItem leaves it. For example, with
                        // three elements, elements[0] goes to node 2 and elements[2] to node 0.
                        tree.Nodes[0].Nodes[i].Nodes[elements.Count - 1 - j].Text = Definition.Control_Str[(int)elements[j].ControlType] + "：" + id[1];
                        tree.Nodes[0].Nodes[i].Nodes[elements.Count - 1 - j].ImageIndex = (int)elements[j].ControlType + 4;
                        tree.Nodes[0].Nodes[i].Nodes[elements.Count - 1 - j].SelectedImageIndex = (int)elements[j].ControlType + 4;
                        tree.Nodes[0].Nodes[i].Nodes[elements.Count - 1 - j].Name = elements[j].Id;
                    }
                }
            }

            // Height is recomputed from the element count; for example, 3 elements give 140. val
            // is old minus new height, so a growing tree pushes items below down: going from 120
            // to 160 gives val -40, moving them down by 40.
            tree.Height = 80 + thisPage.PageElements.Count * 20;

            int val = oldHeight - tree.Height;

            //处理下方容器位置
            foreach (Control item in Object_Box.Controls)
            {
                if (item.Name.Contains("MainItem_") || item.Name.Contains("Spear"))
                {
                    if (item.Location.Y > tree.Location.Y)
                    {
                        item.Location = new Point(0, item.Location.Y - val);
                    }
                }
            }

            // Reads PageElements at Current_Num, so the page must hold an element at that index
            // when this runs.
            SelectItem(thisPage.PageElements[thisPage.Current_Num].Id, thisPage.PageElements[thisPage.Current_Num].Band);

            tree.Enabled = true;
        }

        /// <summary>
        /// 设置页按钮状态使能
        /// </summary>
        public static void Set_PageButtonEnable()
        {
            // Paste (position 2) is enabled when either an element or a page has been copied.
            Menu_Item.SetItemEnable(info, 2, Definition.CopyElement_Flag);
            if (Definition.CopyPage_flag)
            {
                Menu_Item.SetItemEnable(info, 2, true);
            }

            //左右移控制
            if (Definition.Pages.Count > 1)
            {
                // Delete (position 3) is enabled only when there is more than one page. With a
                // single page, up and down are disabled as well.
                Menu_Item.SetItemEnable(info, 3, true);
            }
            else
            {
                Menu_Item.SetItemEnable(info, 3, false);
                Menu_Item.SetItemEnable(info, 4, false);
                Menu_Item.SetItemEnable(info, 5, false);
            }

            // Up (position 4) is off on the first page and down (position 5) off on the last; both
            // are on for pages in between and both off when there is only one page.
            if (Definition.Pcurrent == 0)
            {
                if (Definition.Pages.Count > 1)
                {
                    Menu_Item.SetItemEnable(info, 4, false);
                    Menu_Item.SetItemEnable(info, 5, true);
                }
                else
                {
                    Menu_Item.SetItemEnable(info, 4, false);
                    Menu_Item.SetItemEnable(info, 5, false);
                }
            }
            else if (Definition.Pcurrent == Definition.Pages.Count - 1)
            {
                Menu_Item.SetItemEnable(info, 4, true);
                Menu_Item.SetItemEnable(info, 5, false);
            }
            else
            {
                Menu_Item.SetItemEnable(info, 4, true);
                Menu_Item.SetItemEnable(info, 5, true);
            }

            // Attribute position 3, the SQL test button, is enabled only when the current page has
            // a table name.
            if (string.IsNullOrEmpty(Definition.Pages[Definition.Pcurrent].TabName))
            {
                AttrMenu_Item.SetItemEnable(attrinfo, 3, false);
            }
            else
            {
                AttrMenu_Item.SetItemEnable(attrinfo, 3, true);
            }
        }

        /// <summary>
        /// 置换移动节点
        /// </summary>
        /// <param name="type">初始位置</param>
        public static void SwapNode(int type)
        {
            // Moves the selected element node within its band, where the band is taken from the
            // current element. Type 0 moves up, 1 down, 3 to the bottom and 4 to the top; any
            // other value changes nothing. The node's index comes from the tree's current
            // selection.
            var thisPage = Definition.Pages[Definition.Pcurrent];
            int band = thisPage.PageElements[thisPage.Current_Num].Band;

            var tree = Object_Box.Controls["MainItem_" + Definition.Pcurrent] as solteLix.TreeViewEx;
            int num = (Object_Box.Controls["MainItem_" + Definition.Pcurrent] as solteLix.TreeViewEx).SelectedNode.Index;

            if (type == 0)//上移
            {
                //克隆数据上移
                var node = tree.Nodes[0].Nodes[band].Nodes[num].Clone();
                // Tracing with nodes a, b, c, d and c selected (num 2): the clone inserted at 1
                // gives a, c', b, c, d. The original, now at 3, is removed, and c' at index 1 is
                // selected.
                tree.Nodes[0].Nodes[band].Nodes.Insert(num - 1, node as TreeNode);
                tree.Nodes[0].Nodes[band].Nodes[num + 1].Remove();
                (Object_Box.Controls["MainItem_" + Definition.Pcurrent] as solteLix.TreeViewEx).SelectedNode = tree.Nodes[0].Nodes[band].Nodes[num - 1];
            }
            else if (type == 1)//下移
            {
                // Moving down moves the next node above instead. The clone of d inserted at 2
                // gives a, b, d', c, d; the old d at 4 is removed, leaving a, b, d', c with c
                // selected at index 3.
                var node = tree.Nodes[0].Nodes[band].Nodes[num + 1].Clone();
                tree.Nodes[0].Nodes[band].Nodes.Insert(num, node as TreeNode);
                tree.Nodes[0].Nodes[band].Nodes[num + 2].Remove();
                (Object_Box.Controls["MainItem_" + Definition.Pcurrent] as solteLix.TreeViewEx).SelectedNode = tree.Nodes[0].Nodes[band].Nodes[num + 1];
            }
            else if (type == 3)//置底
            {
                // Removes the node and re-adds its clone at the end here, or at index 0 for the
                // top case, and selects the clone. A TreeNode clone keeps its Name, so
                // PageItem_AfterSelect can still match the element Id.
                var node = tree.Nodes[0].Nodes[band].Nodes[num].Clone();
                tree.Nodes[0].Nodes[band].Nodes[num].Remove();
                tree.Nodes[0].Nodes[band].Nodes.Add(node as TreeNode);
                (Object_Box.Controls["MainItem_" + Definition.Pcurrent] as solteLix.TreeViewEx).SelectedNode = tree.Nodes[0].Nodes[band].Nodes[tree.Nodes[0].Nodes[band].Nodes.Count - 1];
            }
            else if (type == 4)//置顶
            {
                var node = tree.Nodes[0].Nodes[band].Nodes[num].Clone();
                tree.Nodes[0].Nodes[band].Nodes[num].Remove();
                tree.Nodes[0].Nodes[band].Nodes.Insert(0, node as TreeNode);
                (Object_Box.Controls["MainItem_" + Definition.Pcurrent] as solteLix.TreeViewEx).SelectedNode = tree.Nodes[0].Nodes[band].Nodes[0];
            }
        }
    }
}
