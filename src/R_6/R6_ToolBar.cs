/*
 * Builds four stacked toolbars for the report designer, each from a Button_Attribute group of
 * parallel arrays, and routes every button click through one handler that switches on the button's
 * name. Only the first toolbar is shown at start; all four share the six file buttons and then add
 * edit, design or about buttons. Most cases first check the button's enabled flag in its menu
 * group, then run the operation, and all but exit finish by calling Set_MenuState. Set_MenuState
 * recomputes which buttons and side-panel controls are usable from the remote-link flags, the
 * current page's element count, selection index, table name and copy flag. Set_BoxPoint and
 * Set_FillAlign move the selected element within the paper or its band and record the change only
 * when its region actually differs.
 */
using solteLix;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace R_6
{
    /// <summary>
    /// Keeps all toolbar state in static fields, so there is one toolbar set per process and every
    /// handler reads the same arrays.
    /// </summary>
    public class R6_ToolBar
    {
        /// <summary>
        /// Index i matches menu_Item[i] and buttons[i]; Initialize docks each panel at the top and
        /// leaves only index 0 visible.
        /// </summary>
        public static PanelEx[] toolBar = new PanelEx[4];//工具栏
        /// <summary>
        /// Each group owns the buttons added to the toolbar at the same index; Set_MenuState
        /// addresses them by their position in the matching id array, e.g. position 6 of group 0 is
        /// FILE_DATALINK.
        /// </summary>
        public static ConextMenuItem[] menu_Item = new ConextMenuItem[4];//菜单组
        /// <summary>
        /// Filled by Initialize with four groups in order: file, edit, design, about; the build
        /// loop reads buttons[0] to buttons[3].
        /// </summary>
        public static List<Button_Attribute> buttons = new List<Button_Attribute>();//按钮属性
        /// <summary>
        /// Replaced by a new instance on each FILE_PREVIEW click.
        /// </summary>
        public static Preview_Initialize Preview;
        /// <summary>
        /// 工具栏初始化
        /// </summary>
        public static void Initialize(Control parent)
        {
            //初始化4组按钮
            buttons.Add(new Button_Attribute(
                new string[] { "FILE_NEW", "FILE_OPEN", "FILE_SAVE", "FILE_SETPAPER",
                "FILE_PREVIEW", "FILE_PRINT", "FILE_DATALINK", "FILE_SERVICE",
                "FILE_SOCKET", "FILE_EXIT" },
                new string[] { "新建报表文件",//按钮指示
                "打开报表文件",
                "保存报表文件",
                "纸张设置",
                "打印预览",
                "报表打印",
                "数据库连接设置",
                "WebService连接设置",
                "Socket连接设置",
                "退出" },
                new Bitmap[]{ Resource.newfile,Resource.open,Resource.save,Resource.ptype,Resource.prview,Resource.print,
                    Resource.datalink,Resource.service,Resource.socket,Resource.close},//按钮图片
                new int[] { 20, 50, 80, 110, 150, 180, 230, 270, 310, 360 },//按钮坐标10
                new int[] { 10, 210, 350 },//分割线坐标-相对于工具栏
                new int[] { 3, 6, 7, 8 }));//选择状态不同
            // Like the file group above, every array is positional: id, tip, image and
            // x-coordinate at index j describe button j, spear lists separator x-positions and
            // large lists the button indices drawn 35 wide. The id " EDIT_PAST" has a leading
            // space and the handler's case label carries the same space, so both must change
            // together.
            buttons.Add(new Button_Attribute(
                new string[] { "FILE_NEW", "FILE_OPEN", "FILE_SAVE", "FILE_SETPAPER",
                "FILE_PREVIEW", "FILE_PRINT", "EDIT_COPY", "EDIT_CUT",
                " EDIT_PAST", "EDIT_DELETE", "EDIT_CANCEL", "EDIT_REDO",
                "EDIT_DELALL", "INSERT_TABLE", "TEXT_EFFECT", "SET_BATCH" },
                new string[] { "新建报表文件",//按钮指示
                "打开报表文件",
                "保存报表文件",
                "纸张设置",
                "打印预览",
                "报表打印",
                "复制(Alt + C)",
                "剪切(Alt + X)",
                "粘贴(Alt + V)",
                "删除组件(Alt + Delete)",
                "撤销(Alt + Z)",
                "重做(Alt + R)",
                "删除全部",
                "插入表格",
                "文字特效",
                "批量设置组件"},
                new Bitmap[]{ Resource.newfile,Resource.open,Resource.save,Resource.ptype,Resource.prview,Resource.print,
                    Resource.copy,Resource.cut,Resource.past,Resource.del,Resource.cancel,
                    Resource.redo,Resource.delall,Resource.intab,Resource.effect,Resource.setbat},//按钮图片
                new int[] { 20, 50, 80, 110, 150, 180, 230, 260, 290, 320, 360, 390, 420, 460, 500, 540 },//按钮坐标16
                new int[] { 10, 210, 350, 450 },//分割线坐标-相对于工具栏
                new int[] { 3, 13, 14, 15 }));//选择状态不同
            // Design toolbar with 32 buttons: element tools, colour, layer order, placement,
            // alignment and border settings. large {3, 8, 14, 16, 30, 31} widens paper, band,
            // barcode, colour, border and line-thickness buttons to 35, and six separators are
            // drawn at the spear x-positions.
            buttons.Add(new Button_Attribute(
                new string[] { "FILE_NEW", "FILE_OPEN", "FILE_SAVE", "FILE_SETPAPER",
                "FILE_PREVIEW", "FILE_PRINT", "DESIGN_PONINTER", "DESIGN_SHOWLINE",
                "DESIGN_BAND", "DESIGN_TEXTBOX", "DESIGN_IMGBOX", "DESIGN_SHAPEBOX",
                "DESIGN_DATAFIELD", "DESIGN_PAGECODE", "DESIGN_BARCODE", "DESIGN_FUNCTION",
                "DESIGN_SETCOLOR", "DESIGN_BEFORE", "DESIGN_TOPMOSE", "DESIGN_BOTMOST",
                "DESIGN_NEXT", "DESIGN_SETLEFT", "DESIGN_SETRIGHT", "DESIGN_SETTOP",
                "DESIGN_SETBOT", "DESIGN_ALEFT", "DESIGN_ACENTER", "DESIGN_ARIGHT",
                "DESIGN_ATOP", "DESIGN_ABOTTOM", "DESIGN_BORDER", "DESIGN_LINETHICK"},
                new string[] { "新建报表文件",//按钮指示
                "打开报表文件",
                "保存报表文件",
                "纸张设置",
                "打印预览",
                "报表打印",
                "取消选择组件",
                "显示标线",
                "栏目设置",
                "文本框",
                "图像",
                "形状",
                "数据库字段",
                "页码：不允许放置在内容栏",
                "一维、二维码",
                "数据库运算",
                "设置颜色",
                "上移一层",
                "置于顶层",
                "置于底层",
                "下移一层",
                "居左",
                "居右",
                "居顶",
                "居底",
                "左对齐",
                "垂直对齐",
                "右对齐",
                "顶对齐",
                "底对齐",
                "框线",
                "框线类型"},
                new Bitmap[]{ Resource.newfile,Resource.open,Resource.save,Resource.ptype,Resource.prview,Resource.print,
                    Resource.mouse,Resource.showline,Resource.menu_band,Resource.txtbox,Resource.img,Resource.shape,
                    Resource.field,Resource.pagecode,Resource.code,Resource.func,Resource.setcolor,Resource.before,Resource.topmose,
                    Resource.botmost,Resource.next,Resource.setleft,Resource.setright,Resource.settop,Resource.setbot,
                    Resource.a_left,Resource.a_center,Resource.a_right,Resource.a_top,Resource.a_bot,Resource.table_s,Resource.thick},//按钮图片
                new int[] { 20, 50, 80, 110, 150, 180, 230, 260, 290, 340, 370, 400, 430, 460, 490, 530, 570, 610,
                    640,670,700,740,770,800,830,860,890,920,950,980,1020,1060 },//按钮坐标32
                new int[] { 10, 210, 330, 560,730,1010 },//分割线坐标-相对于工具栏
                new int[] { 3, 8, 14,16,30,31 }));//选择状态不同
            // About toolbar: the six shared file buttons plus ABOUT; only FILE_SETPAPER is wide
            // and two separators are drawn.
            buttons.Add(new Button_Attribute(
                new string[] { "FILE_NEW", "FILE_OPEN", "FILE_SAVE", "FILE_SETPAPER",
                "FILE_PREVIEW", "FILE_PRINT", "ABOUT"},
                new string[] { "新建报表文件",//按钮指示
                "打开报表文件",
                "保存报表文件",
                "纸张设置",
                "打印预览",
                "报表打印",
                "关于系统"},
                new Bitmap[]{ Resource.newfile,Resource.open,Resource.save,Resource.ptype,Resource.prview,Resource.print,
                    Resource.help},//按钮图片
                new int[] { 20, 50, 80, 110, 150, 180,220 },//按钮坐标7
                new int[] { 10, 210},//分割线坐标-相对于工具栏
                new int[] { 3 }));//选择状态不同
            // Builds the panels in index order, the same order Set_MenuState and Selected_Click
            // rely on when they index toolBar and menu_Item by number.
            for (int i = 0; i < 4; ++i)
            {
                // Each bar is 35 high and docked to the top; buttons are placed at y 4 with height
                // 25, leaving 6 pixels below each button.
                toolBar[i] = new PanelEx
                {
                    Dock = DockStyle.Top,
                    Height = 35,
                    BackColor = Color.FromArgb(238, 238, 242)
                };
                // Draws a line along the bottom edge of the panel before any button is added.
                R6_DrawObject.Line(toolBar[i], DockStyle.Bottom);
                // All four panels dock to the top of the same parent; index 0 starts shown and the
                // others start hidden.
                if (i == 0) toolBar[i].Visible = true;
                else toolBar[i].Visible = false;
                parent.Controls.Add(toolBar[i]);
                menu_Item[i] = new ConextMenuItem()
                {
                    Select_backColor = Color.FromArgb(229, 235, 255)
                };
                // Width is 35 for indices listed in large, otherwise 25; height is always 25. For
                // the file group j = 3 (FILE_SETPAPER) is in {3, 6, 7, 8}, so it gets 35 while j =
                // 2 gets 25. The loop runs to id.Length and reads tips, image and point at the
                // same j.
                int wide = 25;
                for (int j = 0; j < buttons[i].id.Length; j++)
                {
                    if (buttons[i].large.Contains(j)) wide = 35;
                    else wide = 25;
                    // Registers button j with its id, tooltip, image and x from point[j], wiring
                    // every button to the same Selected_Click handler.
                    menu_Item[i].Add(toolBar[i], buttons[i].id[j], buttons[i].tips[j],
                            new Size(
                                wide,
                                25),
                                    buttons[i].image[j],
                                    new Point(buttons[i].point[j],
                                    4),
                                    Selected_Click,
                                    true, true);
                    // Separators are drawn inside the button loop, one per iteration until spear
                    // runs out, so spear must not be longer than id or the extra separators are
                    // never drawn. For the file group j = 0, 1, 2 draw them at x 10, 210 and 350.
                    if(j<buttons[i].spear.Length)
                    R6_DrawObject.Spear(toolBar[i], new Point(buttons[i].spear[j], 5));
                }
            }
        }
        /// <summary>
        /// 工具栏-选择组件（删除、保存、复制、删除等）
        /// </summary>
        private static void Selected_Click(object sender, EventArgs e)
        {
            // The sender is cast to Control and its Name selects the case; each case label is one
            // of the id strings passed to menu_Item.Add in Initialize.
            Control ctr = (Control)sender;
            switch (ctr.Name)
            {
                // Operations that open a file or a window are wrapped in Select_Stay and
                // Select_Restore(ctr) on the group chosen by R6_Initialize.choose_Num, and the
                // restore runs only after the operation returns.
                case "FILE_NEW"://新建报表文件
                    menu_Item[R6_Initialize.choose_Num].Select_Stay();
                    R6_Opertion.New_Report();
                    menu_Item[R6_Initialize.choose_Num].Select_Restore(ctr);
                    break;
                case "FILE_OPEN"://打开报表文件
                    menu_Item[R6_Initialize.choose_Num].Select_Stay();
                    R6_Serializer.Load_Report();
                    menu_Item[R6_Initialize.choose_Num].Select_Restore(ctr);
                    break;
                case "FILE_SAVE"://保存报表文件
                    // Save is gated on group 0's flag at the clicked button's Tag position even
                    // when the click came from another toolbar; Set_MenuState switches positions 2
                    // and 3 identically on all four groups, so group 0's flags answer for every
                    // copy of Save and Paper.
                    if (menu_Item[0].menuEnable[(int)ctr.Tag])
                    {
                        menu_Item[R6_Initialize.choose_Num].Select_Stay();
                        R6_Serializer.Save_Report();
                        menu_Item[R6_Initialize.choose_Num].Select_Restore(ctr);
                    }
                    break;
                case "FILE_SETPAPER"://纸张设置
                    if (menu_Item[0].menuEnable[(int)ctr.Tag])
                    {
                        menu_Item[R6_Initialize.choose_Num].Select_Stay();
                        new R6_PaperTypeBox().Show(0);
                        menu_Item[R6_Initialize.choose_Num].Select_Restore(ctr);
                    }
                    break;
                // FILE_DATALINK exists only on toolbar 0, so checking group 0 matches the button
                // that was clicked.
                case "FILE_DATALINK"://数据库连接
                    if (menu_Item[0].menuEnable[(int)ctr.Tag])
                    {
                        menu_Item[R6_Initialize.choose_Num].Select_Stay();
                        new R6_DataLink().Show(0);
                        menu_Item[R6_Initialize.choose_Num].Select_Restore(ctr);
                    }
                    break;
                // Preview has no enable check and no Select_Stay bracket; a new Preview_Initialize
                // replaces the stored one each time.
                case "FILE_PREVIEW"://打印预览
                    Preview = new Preview_Initialize();
                    Preview.Created();
                    break;
                // Printing always brackets group 0 rather than the active group, and
                // Preview_Show.Load_Preview runs before Report_Print is created.
                case "FILE_PRINT"://报表打印
                    menu_Item[0].Select_Stay();
                    Preview_Show.Load_Preview();
                    // The point passed to Print is the form origin plus half of the form size
                    // minus 350 by 195: with FormPoint.X 100 and FormSize.Width 1000, X = 100 +
                    // (1000 - 350) / 2 = 425; Y is computed the same way from the height.
                    new Report_Print().Print(new Point(Definition.FormPoint.X+(Definition.FormSize.Width - (245 + 105)) / 2,
                        Definition.FormPoint.Y+(Definition.FormSize.Height - (150 + 45)) / 2));
                    menu_Item[0].Select_Restore(ctr);
                    break;
                // The WebService and Socket buttons sit only on toolbar 0 and are not checked
                // against menuEnable here; Set_MenuState never changes positions 7 and 8 of group
                // 0.
                case "FILE_SERVICE"://打开WebService连接
                    menu_Item[0].Select_Stay();
                    new R6_WebService().Show();
                    menu_Item[0].Select_Restore(ctr);
                    break;
                case "FILE_SOCKET"://打开Socket通信连接
                    menu_Item[0].Select_Stay();
                    new R6_Socketcs().Show();
                    menu_Item[0].Select_Restore(ctr);
                    break;
                // Edit actions are gated on group 1's flags and run directly, without the
                // Select_Stay bracket.
                case "EDIT_COPY"://复制组件
                    if (menu_Item[1].menuEnable[(int)ctr.Tag])
                    {
                        R6_Opertion.CopyElement();
                    }
                    break;
                case "EDIT_CUT"://剪切组件
                    if (menu_Item[1].menuEnable[(int)ctr.Tag])
                    {
                        R6_Opertion.CutElement();
                    }
                    break;
                // The label keeps the leading space of the id registered in the edit group;
                // without it this case would never match.
                case " EDIT_PAST"://黏贴组件
                    if (menu_Item[1].menuEnable[(int)ctr.Tag])
                    {
                        R6_Opertion.PasterElement();
                    }
                    break;
                case "EDIT_DELETE"://删除组件
                    if (menu_Item[1].menuEnable[(int)ctr.Tag])
                    {
                        R6_Opertion.Delete_Element();
                    }
                    break;
                // Undo and redo use the same gate as the other edit actions; positions 10 and 11
                // are skipped by Set_MenuState's re-enable loop, so their flags keep whatever
                // state they had.
                case "EDIT_CANCEL"://撤销操作
                    if (menu_Item[1].menuEnable[(int)ctr.Tag])
                    {
                        R6_Opertion.Cancel_Record();
                    }
                    break;
                case "EDIT_REDO":
                    if (menu_Item[1].menuEnable[(int)ctr.Tag])
                    {
                        R6_Opertion.Redo_Record();
                    }
                    break;
                case "EDIT_DELALL"://删除所有组件
                    if (menu_Item[1].menuEnable[(int)ctr.Tag])
                    {
                        R6_Opertion.Delete_AllElement();
                    }
                    break;
                // Edit actions that open a window bracket group 1 specifically, not the group
                // chosen by choose_Num.
                case "INSERT_TABLE"://布局表格页面
                    if (menu_Item[1].menuEnable[(int)ctr.Tag])
                    {
                        menu_Item[1].Select_Stay();
                        new R6_InsTable().Show();
                        menu_Item[1].Select_Restore(ctr);
                    }
                    break;
                case "TEXT_EFFECT"://设置文字特效
                    if (menu_Item[1].menuEnable[(int)ctr.Tag])
                    {
                        menu_Item[1].Select_Stay();
                        new R6_TextEffect().Show();
                        menu_Item[1].Select_Restore(ctr);
                    }
                    break;
                case "SET_BATCH"://批量设置组件
                    if (menu_Item[1].menuEnable[(int)ctr.Tag])
                    {
                        menu_Item[1].Select_Stay();
                        new R6_SetBatch().Show();
                        menu_Item[1].Select_Restore(ctr);
                    }
                    break;
                // Pointer mode clears the chosen element type and puts the default cursor back on
                // the current page's design area.
                case "DESIGN_PONINTER"://鼠标-取消选择组件
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Definition.Select_Elements = ControlType.Coltrol_Null;
                        Definition.Pages[Definition.Pcurrent].panel_DesignArea.Cursor = Cursors.Default;
                    }
                    break;
                // Toggles the global guide-line flag and invalidates both design panels so they
                // repaint with or without guides.
                case "DESIGN_SHOWLINE"://显示标线
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Definition.Designer_Line = !Definition.Designer_Line;//显示、取消标线
                        Definition.Pages[Definition.Pcurrent].panel_Design.Invalidate();//绘制上部标识线-每次移动组件时改变
                        Definition.Pages[Definition.Pcurrent].panel_DesignArea.Invalidate();//有选中组件时更新组件上下标识线
                    }
                    break;
                case "DESIGN_BAND"://栏目设置
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        menu_Item[2].Select_Stay();
                        new R6_SetBandRect().Show(0);
                        menu_Item[2].Select_Restore(ctr);
                    }
                    break;
                // Element tools set Select_Elements and build two cursors with hotspot 5, 5: the
                // button's from a fixed element_icon index (0 here), the design area's from
                // element_icon indexed by the enum value just set.
                case "DESIGN_TEXTBOX"://文本框
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Definition.Select_Elements = ControlType.Control_TextBox;
                        ctr.Cursor = ConextMouse.MouseCursor(Definition.element_icon[0], 5, 5);
                        Definition.Pages[Definition.Pcurrent].panel_DesignArea.Cursor = ConextMouse.MouseCursor(Definition.element_icon[(int)Definition.Select_Elements], 5, 5);
                    }
                    break;
                case "DESIGN_IMGBOX"://图像
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Definition.Select_Elements = ControlType.Control_Image;
                        ctr.Cursor = ConextMouse.MouseCursor(Definition.element_icon[1], 5, 5);
                        Definition.Pages[Definition.Pcurrent].panel_DesignArea.Cursor = ConextMouse.MouseCursor(Definition.element_icon[(int)Definition.Select_Elements], 5, 5);
                    }
                    break;
                case "DESIGN_SHAPEBOX"://形状
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Definition.Select_Elements = ControlType.Control_Shap;
                        ctr.Cursor = ConextMouse.MouseCursor(Definition.element_icon[2], 5, 5);
                        Definition.Pages[Definition.Pcurrent].panel_DesignArea.Cursor = ConextMouse.MouseCursor(Definition.element_icon[(int)Definition.Select_Elements], 5, 5);
                    }
                    break;
                case "DESIGN_DATAFIELD"://数据库字段
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Definition.Select_Elements = ControlType.Control_Field;
                        ctr.Cursor = ConextMouse.MouseCursor(Definition.element_icon[3], 5, 5);
                        Definition.Pages[Definition.Pcurrent].panel_DesignArea.Cursor = ConextMouse.MouseCursor(Definition.element_icon[(int)Definition.Select_Elements], 5, 5);
                    }
                    break;
                case "DESIGN_PAGECODE"://页脚编码-放置区域不能是页内容
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Definition.Select_Elements = ControlType.Control_PgCode;
                        ctr.Cursor = ConextMouse.MouseCursor(Definition.element_icon[4], 5, 5);
                        Definition.Pages[Definition.Pcurrent].panel_DesignArea.Cursor = ConextMouse.MouseCursor(Definition.element_icon[(int)Definition.Select_Elements], 5, 5);
                    }
                    break;
                // The barcode tool opens a window instead of setting Select_Elements.
                case "DESIGN_BARCODE"://一维二维码
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        menu_Item[2].Select_Stay();
                        new R6_BarCode().Show();
                        menu_Item[2].Select_Restore(ctr);
                    }
                    break;
                // The function tool uses element_icon[7] for the button cursor.
                case "DESIGN_FUNCTION"://SQL计算
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Definition.Select_Elements = ControlType.Coltrol_Calculate;
                        ctr.Cursor = ConextMouse.MouseCursor(Definition.element_icon[7], 5, 5);
                        Definition.Pages[Definition.Pcurrent].panel_DesignArea.Cursor = ConextMouse.MouseCursor(Definition.element_icon[(int)Definition.Select_Elements], 5, 5);
                    }
                    break;
                // The colour window opens at a fixed offset of 565, 95 from the form's origin.
                case "DESIGN_SETCOLOR"://颜色设置
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        menu_Item[2].Select_Stay();
                        new R6_SetColorBox().Show(1, null,
                            new Point(Definition.FormPoint.X + 565,
                                Definition.FormPoint.Y + 95));
                        menu_Item[2].Select_Restore(ctr);
                    }
                    break;
                // Layer buttons map to Swap_Before, Swap_Top, Swap_Next and Swap_Last;
                // Set_MenuState turns off the ones that cannot apply at either end of the element
                // list.
                case "DESIGN_BEFORE"://层次状态-上一层
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        R6_Opertion.Swap_Before();
                    }
                    break;
                case "DESIGN_TOPMOSE"://层次状态-置于顶层
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        R6_Opertion.Swap_Top();
                    }
                    break;
                case "DESIGN_NEXT"://层次状态-下一层
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        R6_Opertion.Swap_Next();
                    }
                    break;
                case "DESIGN_BOTMOST"://层次状态-最后一层
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        R6_Opertion.Swap_Last();
                    }
                    break;
                // Placement buttons map to Set_BoxPoint types 0 to 3: left edge, right edge, band
                // top and band bottom.
                case "DESIGN_SETLEFT"://居于编辑区
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Set_BoxPoint(0);
                    }
                    break;
                case "DESIGN_SETRIGHT"://居于编辑区
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Set_BoxPoint(1);
                    }
                    break;
                case "DESIGN_SETTOP"://将组件放置到对应栏
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Set_BoxPoint(2);
                    }
                    break;
                case "DESIGN_SETBOT"://将组件放置到对应栏
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Set_BoxPoint(3);
                    }
                    break;
                // Alignment buttons map to Set_FillAlign types 0 to 4.
                case "DESIGN_ALEFT"://填充栏目
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Set_FillAlign(0);
                    }
                    break;
                case "DESIGN_ACENTER"://填充栏目
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Set_FillAlign(1);
                    }
                    break;
                case "DESIGN_ARIGHT"://填充栏目
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Set_FillAlign(2);
                    }
                    break;
                case "DESIGN_ATOP"://填充栏目
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Set_FillAlign(3);
                    }
                    break;
                case "DESIGN_ABOTTOM"://填充栏目
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        Set_FillAlign(4);
                    }
                    break;
                // SetBorder is set before the window opens and blocks a second border window while
                // it stays true; this handler does not clear it.
                case "DESIGN_BORDER"://边框设置
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        if (!Definition.SetBorder)
                        {
                            Definition.SetBorder = true;
                            R6_SetBorder rb = new R6_SetBorder();
                            rb.Show();
                        }
                    }
                    break;
                // Same single-window guard as the border case, using SetThick.
                case "DESIGN_LINETHICK":
                    if (menu_Item[2].menuEnable[(int)ctr.Tag])
                    {
                        if (!Definition.SetThick)
                        {
                            Definition.SetThick = true;
                            R6_SetLineThick re = new R6_SetLineThick();
                            re.Show();
                        }
                    }
                    break;
                // Exit closes the form and returns at once, skipping the flag reset and
                // Set_MenuState that every other case reaches.
                case "FILE_EXIT"://退出
                    R6_Initialize.Form_Design.Close();
                    return;
                case "ABOUT"://关于系统
                    R6_Initialize.Initialize(1);
                    break;
                default:break;
            }
            //去掉菜单项划动状态
            Definition.Control_Menuflag = false;
            //根据情况设置菜单项是否可用状态
            R6_ToolBar.Set_MenuState();
        }

        /// <summary>
        /// Snapshot of the selected element's region taken at the start of Set_BoxPoint or
        /// Set_FillAlign; compare_Element reads it, so it is only meaningful between those two
        /// calls.
        /// </summary>
        private static Rectangle compare_Region;
        /// <summary>
        /// Moves the selected element of the current page (PageElements[Current_Num]) along one
        /// axis and keeps its size. Type 0 sets x to 0, type 1 puts its right edge at
        /// Paper_Area.Width, type 2 puts its top 20 below its band's top and type 3 puts its bottom
        /// 20 above its band's bottom; other values change nothing. Current_Num must be a valid
        /// index into PageElements.
        /// </summary>
        public static void Set_BoxPoint(int _type)
        {
            Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];
            // Taken before the switch so compare_Element can tell whether the move changed
            // anything; when it did not, Record, the info refresh and ReportChange_Flag are all
            // skipped, though the design area is still repainted.
            compare_Region = page.PageElements[page.Current_Num].Region;
            switch (_type)
            {
                case 0: page.PageElements[page.Current_Num].Region = new Rectangle(0,
                    page.PageElements[page.Current_Num].Region.Top,
                    page.PageElements[page.Current_Num].Region.Width,
                    page.PageElements[page.Current_Num].Region.Height); break;
                // Example: Paper_Area.Width 800 and element width 120 give x = 680.
                case 1: page.PageElements[page.Current_Num].Region = new Rectangle(page.Paper_Area.Width - page.PageElements[page.Current_Num].Region.Width,
                    page.PageElements[page.Current_Num].Region.Top,
                    page.PageElements[page.Current_Num].Region.Width,
                    page.PageElements[page.Current_Num].Region.Height); break;
                // The band is looked up through the element's Band index into Band_Objects.
                case 2: page.PageElements[page.Current_Num].Region = new Rectangle(page.PageElements[page.Current_Num].Region.Left,
                    page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Top + 20,
                    page.PageElements[page.Current_Num].Region.Width,
                    page.PageElements[page.Current_Num].Region.Height); break;
                // Example: band Top 100 and Height 200 (Bottom 300) with element height 30 give y
                // = 300 - 20 - 30 = 250.
                case 3: page.PageElements[page.Current_Num].Region = new Rectangle(page.PageElements[page.Current_Num].Region.Left,
                    page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Bottom - 20 - page.PageElements[page.Current_Num].Region.Height,
                    page.PageElements[page.Current_Num].Region.Width,
                    page.PageElements[page.Current_Num].Region.Height); break;
                default: break;
            }
            //重绘组件视图
            page.panel_DesignArea.Invalidate();
            //信息重绘
            if (compare_Element())
            {
                //记录操作前载组件的位置
                R6_Opertion.Record();
                //选中组件的坐标改变 
                R6_ControlInfo.Info_SelectControlPoint();
                //报表文件发生改变
                Definition.ReportChange_Flag = true;
            }
        }
        /// <summary>
        /// Moves and stretches the selected element inside its band, keeping a 20-pixel margin at
        /// top and bottom. Types 0 and 2 fill the band's inner height at the left or right edge,
        /// type 1 fills the band width and centres vertically, types 3 and 4 fill the band width at
        /// the top or bottom margin; x is measured from 0, never from the band's left.
        /// </summary>
        public static void Set_FillAlign(int _type)
        {
            Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];
            compare_Region = page.PageElements[page.Current_Num].Region;
            switch (_type)
            {
                // Example: band Top 100 and Height 200 give y 120 and height 160, with the
                // element's width kept.
                case 0: page.PageElements[page.Current_Num].Region = new Rectangle(0,
                    page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Top + 20,
                    page.PageElements[page.Current_Num].Region.Width,
                    page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Height - 40); break;
                // Example: band Top 100, Height 200 and element height 40 give y = 100 + 20 + (200
                // - 40 - 40) / 2 = 180, centred in the 160-pixel inner area; integer division
                // drops any half pixel.
                case 1: page.PageElements[page.Current_Num].Region = new Rectangle(0,
                    page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Top + 20 + (page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Height - 40 - page.PageElements[page.Current_Num].Region.Height) / 2,
                    page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Width,
                    page.PageElements[page.Current_Num].Region.Height); break;
                // x is the band width minus the element width, so its right edge meets the band's
                // right edge; band width 600 and element width 150 give x 450.
                case 2: page.PageElements[page.Current_Num].Region = new Rectangle(page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Width-page.PageElements[page.Current_Num].Region.Width,
                    page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Top + 20,
                    page.PageElements[page.Current_Num].Region.Width,
                    page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Height - 40); break;
                case 3: page.PageElements[page.Current_Num].Region = new Rectangle(0,
                    page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Top + 20,
                    page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Width,
                    page.PageElements[page.Current_Num].Region.Height); break;
                case 4: page.PageElements[page.Current_Num].Region = new Rectangle(0,
                    page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Bottom - 20 - page.PageElements[page.Current_Num].Region.Height,
                    page.Band_Objects[page.PageElements[page.Current_Num].Band].Region.Width,
                    page.PageElements[page.Current_Num].Region.Height); break;
                default: break;
            }
            //标识不为空
            R6_Opertion.Set_ControlSelectState(1);
            page.panel_DesignArea.Invalidate();
            if (compare_Element())
            {
                //记录操作前载组件的位置
                R6_Opertion.Record();
                //选中组件的坐标改变 
                R6_ControlInfo.Info_SelectControlPoint();
                //报表文件发生改变
                Definition.ReportChange_Flag = true;
            }
        }
        /// <summary>
        /// True when the selected element's region differs from the snapshot in compare_Region;
        /// Rectangle inequality compares both location and size.
        /// </summary>
        private static bool compare_Element()
        {
            Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];
            if (compare_Region != page.PageElements[page.Current_Num].Region) return true;
            return false;
        }
        /// <summary>
        /// 设置菜单项按钮是否可以按下
        /// </summary>
        public static void Set_MenuState()
        {
            //菜单文件-栏目-编辑-关于系统中对应可以的菜单栏组件的状态改变
            if (Definition.WebService_Flag || Definition.Socket_Flag)
            {
                // Remote mode (WebService_Flag or Socket_Flag): Save and Paper, positions 2 and 3,
                // are turned off on all four bars, plus data link on bar 0, every edit button from
                // 6 to 15 and every design button from 6 to 31. File positions 0, 1, 4 and 5 are
                // not changed by either branch.
                for (int i = 0; i < 4; i++)
                {
                    menu_Item[i].SetItemEnable(toolBar[i], 2, false);
                    menu_Item[i].SetItemEnable(toolBar[i], 3, false);
                }
                //数据库连接
                menu_Item[0].SetItemEnable(toolBar[0], 6, false);
                //编辑
                for (int i = 6; i < 16; i++)
                {
                    menu_Item[1].SetItemEnable(toolBar[1], i, false);
                }
                //栏目
                for (int i = 6; i < 32; i++)
                {
                    menu_Item[2].SetItemEnable(toolBar[2], i, false);
                }
                //样式列表
                for (int i = 0; i < 6; i++)
                {
                    // The side panel is locked too: six page-list items, five attribute items,
                    // three Pcode selectors, the name and SQL text boxes, eight value controls and
                    // tab dragging.
                    R6_PageListManage.Menu_Item.SetItemEnable(R6_PageListManage.info, i, false);
                }
                //功能属性
                for (int i = 0; i < 5; i++)
                {
                    R6_PageListManage.AttrMenu_Item.SetItemEnable(R6_PageListManage.attrinfo, i, false);
                }
                for (int i = 0; i < 3; i++)
                {
                    R6_PageListManage.Select_Pcode[i].CanClick = false;
                }
                R6_PageListManage.Set_Name.ReadOnly = true;
                R6_PageListManage.data_Sql.ReadOnly = true;
                for (int i = 0; i < 8; i++)
                {
                    R6_ControlValueBox.Controls_Set[i].Enabled = false;
                }
                R6_Initialize.conextTab.CanMove = false;
            }
            else
            {
                // Normal mode: the blanket enables come first and the specific disables after, so
                // the narrower rules below win for any position both touch.
                for (int i = 0; i < 4; i++)
                {
                    menu_Item[i].SetItemEnable(toolBar[i], 2, true);
                    menu_Item[i].SetItemEnable(toolBar[i], 3, true);
                }
                //数据库连接
                menu_Item[0].SetItemEnable(toolBar[0], 6, true);
                // Re-enables edit positions 6 to 13 except 10 and 11 (cancel and redo); in this
                // method 14 and 15 are set only by the element-count rules below.
                for (int i = 6; i < 14; i++)
                {
                    if (i != 10 && i != 11) menu_Item[1].SetItemEnable(toolBar[1], i, true);
                }
                for (int i = 6; i < 32; i++)
                {
                    menu_Item[2].SetItemEnable(toolBar[2], i, true);
                }
                for (int i = 0; i < 6; i++)
                {
                    R6_PageListManage.Menu_Item.SetItemEnable(R6_PageListManage.info, i, true);
                }
                for (int i = 0; i < 5; i++)
                {
                    // Attribute item 3 is skipped, so it keeps whatever state it had.
                    if (i != 3)
                        R6_PageListManage.AttrMenu_Item.SetItemEnable(R6_PageListManage.attrinfo, i, true);
                }
                R6_PageListManage.Set_PageButtonEnable();
                for (int i = 0; i < 3; i++)
                {
                    R6_PageListManage.Select_Pcode[i].CanClick = true;
                }
                R6_PageListManage.Set_Name.ReadOnly = false;
                // The SQL box is editable again only on a page that has a data link.
                R6_PageListManage.data_Sql.ReadOnly = Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.None;
                for (int i = 0; i < 8; i++)
                {
                    R6_ControlValueBox.Controls_Set[i].Enabled = true;
                }
                R6_Initialize.conextTab.CanMove = true;

                //是否含有组件
                if (Definition.Pages[Definition.Pcurrent].PageElements.Count == 0)
                {
                    // No elements: copy, cut, delete, delete-all, text effect and batch are off,
                    // as are guide lines and design positions 16 to 31 (colour, layer, placement,
                    // alignment, border) and band menu item 2.
                    menu_Item[1].SetItemEnable(toolBar[1], 6, false);
                    menu_Item[1].SetItemEnable(toolBar[1], 7, false);
                    menu_Item[1].SetItemEnable(toolBar[1], 9, false);
                    menu_Item[1].SetItemEnable(toolBar[1], 12, false);
                    menu_Item[1].SetItemEnable(toolBar[1], 14, false);
                    menu_Item[1].SetItemEnable(toolBar[1], 15, false);
                    menu_Item[2].SetItemEnable(toolBar[2], 7, false);
                    for (int i = 16; i < 32; i++)
                    {
                        menu_Item[2].SetItemEnable(toolBar[2], i, false);
                    }
                    R6_InitializeAuxMenu.Band_Menu.Items[2].Enabled = false;
                }
                else
                {
                    // With elements present, edit positions 6, 7, 9, 12 and 15 and design
                    // positions 7 and 16 come back; edit 14 is not turned on in this branch.
                    R6_InitializeAuxMenu.Band_Menu.Items[2].Enabled = true;
                    menu_Item[1].SetItemEnable(toolBar[1], 6, true);
                    menu_Item[1].SetItemEnable(toolBar[1], 7, true);
                    menu_Item[1].SetItemEnable(toolBar[1], 9, true);
                    menu_Item[1].SetItemEnable(toolBar[1], 12, true);
                    menu_Item[1].SetItemEnable(toolBar[1], 15, true);
                    menu_Item[2].SetItemEnable(toolBar[2], 7, true);
                    menu_Item[2].SetItemEnable(toolBar[2], 16, true);
                    // With a single element there is nothing to swap layers with, so positions 17
                    // to 20 and context items 10 to 13 are off while placement and alignment, 21
                    // to 31, are on.
                    if (Definition.Pages[Definition.Pcurrent].PageElements.Count == 1)
                    {
                        for (int i = 21; i < 32; i++)
                        {
                            menu_Item[2].SetItemEnable(toolBar[2], i, true);
                        }
                        menu_Item[2].SetItemEnable(toolBar[2], 17, false);
                        menu_Item[2].SetItemEnable(toolBar[2], 18, false);
                        menu_Item[2].SetItemEnable(toolBar[2], 19, false);
                        menu_Item[2].SetItemEnable(toolBar[2], 20, false);
                        R6_InitializeAuxMenu.Control_Menu.Items[10].Enabled = false;
                        R6_InitializeAuxMenu.Control_Menu.Items[11].Enabled = false;
                        R6_InitializeAuxMenu.Control_Menu.Items[12].Enabled = false;
                        R6_InitializeAuxMenu.Control_Menu.Items[13].Enabled = false;
                    }
                    else
                    {
                        //栏目层次设置
                        if (Definition.Pages[Definition.Pcurrent].Current_Num == 0)
                        {
                            // Selected element at index 0: Before and Topmost (17, 18) with
                            // context items 10 and 11 are off, Bottommost and Next (19, 20) with
                            // items 12 and 13 on. With three elements and Current_Num 2, the next
                            // branch applies the reverse.
                            menu_Item[2].SetItemEnable(toolBar[2], 17, false);
                            menu_Item[2].SetItemEnable(toolBar[2], 18, false);
                            menu_Item[2].SetItemEnable(toolBar[2], 19, true);
                            menu_Item[2].SetItemEnable(toolBar[2], 20, true);
                            R6_InitializeAuxMenu.Control_Menu.Items[10].Enabled = false;
                            R6_InitializeAuxMenu.Control_Menu.Items[11].Enabled = false;
                            R6_InitializeAuxMenu.Control_Menu.Items[12].Enabled = true;
                            R6_InitializeAuxMenu.Control_Menu.Items[13].Enabled = true;
                        }
                        else if (Definition.Pages[Definition.Pcurrent].Current_Num == Definition.Pages[Definition.Pcurrent].PageElements.Count - 1)
                        {
                            menu_Item[2].SetItemEnable(toolBar[2], 17, true);
                            menu_Item[2].SetItemEnable(toolBar[2], 18, true);
                            menu_Item[2].SetItemEnable(toolBar[2], 19, false);
                            menu_Item[2].SetItemEnable(toolBar[2], 20, false);
                            R6_InitializeAuxMenu.Control_Menu.Items[10].Enabled = true;
                            R6_InitializeAuxMenu.Control_Menu.Items[11].Enabled = true;
                            R6_InitializeAuxMenu.Control_Menu.Items[12].Enabled = false;
                            R6_InitializeAuxMenu.Control_Menu.Items[13].Enabled = false;
                        }
                        else
                        {
                            // An element between the ends can move either way, so all four layer
                            // buttons and context items 10 to 13 are on.
                            menu_Item[2].SetItemEnable(toolBar[2], 17, true);
                            menu_Item[2].SetItemEnable(toolBar[2], 18, true);
                            menu_Item[2].SetItemEnable(toolBar[2], 19, true);
                            menu_Item[2].SetItemEnable(toolBar[2], 20, true);
                            R6_InitializeAuxMenu.Control_Menu.Items[10].Enabled = true;
                            R6_InitializeAuxMenu.Control_Menu.Items[11].Enabled = true;
                            R6_InitializeAuxMenu.Control_Menu.Items[12].Enabled = true;
                            R6_InitializeAuxMenu.Control_Menu.Items[13].Enabled = true;
                        }
                    }
                }

                //放置表格   
                if (string.IsNullOrEmpty(Definition.Pages[Definition.Pcurrent].TabName))
                {
                    // Without a TabName on the current page, the data-field and function tools
                    // (design positions 12 and 15) are off.
                    menu_Item[2].SetItemEnable(toolBar[2], 12, false);
                    menu_Item[2].SetItemEnable(toolBar[2], 15, false);
                }
                else
                {
                    menu_Item[2].SetItemEnable(toolBar[2], 12, true);
                    menu_Item[2].SetItemEnable(toolBar[2], 15, true);
                }
                //匹配复制状态-组件获得焦点才可以复制
                if (!Definition.CopyElement_Flag)
                {
                    // Paste (edit position 8), band menu item 3 and control menu item 2 follow
                    // CopyElement_Flag together.
                    menu_Item[1].SetItemEnable(toolBar[1], 8, false);
                    R6_InitializeAuxMenu.Band_Menu.Items[3].Enabled = false;
                    R6_InitializeAuxMenu.Control_Menu.Items[2].Enabled = false;
                }
                else
                {
                    menu_Item[1].SetItemEnable(toolBar[1], 8, true);
                    R6_InitializeAuxMenu.Band_Menu.Items[3].Enabled = true;
                    R6_InitializeAuxMenu.Control_Menu.Items[2].Enabled = true;
                }
            }
        }
        /// <summary>
        /// Describes one toolbar as parallel arrays: id, tips, image and point are indexed by
        /// button position and must have equal length, since Initialize reads all four at each j
        /// below id.Length.
        /// </summary>
        public class Button_Attribute
        {
            public string[] id;
            public string[] tips;
            public Bitmap[] image;
            /// <summary>
            /// X of each button relative to the toolbar; y is fixed at 4 in Initialize.
            /// </summary>
            public int[] point;
            /// <summary>
            /// X-positions of separators relative to the toolbar; drawn one per button iteration,
            /// so its length must not exceed id's.
            /// </summary>
            public int[] spear;
            /// <summary>
            /// Button indices drawn 35 wide instead of 25.
            /// </summary>
            public int[] large;
            /// <summary>
            /// Stores the array references as given, with no length checks.
            /// </summary>
            public Button_Attribute(string[] _id, string[] _tips, Bitmap[] _image, int[] _point, int[] _spear, int[] _large)
            {
                id = _id;
                tips = _tips;
                image = _image;
                point = _point;
                spear = _spear;
                large = _large;
            }
        }
    }
}
