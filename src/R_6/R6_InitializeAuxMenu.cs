/*
 * Builds the designer's shared right-click menus as static ContextMenuStrip fields and handles
 * their clicks by writing into the property editors or by calling the page operations. Each
 * builder creates its menu from scratch and must run before that menu is shown. Set_FieldMenu and
 * Set_DataTabMenu only refill the two menus that Initialize_DataMenu has already created. Most
 * click handlers find the selected element through
 * Definition.Pages[Definition.Pcurrent].PageElements[Current_Num], use its ControlType as the
 * index into R6_ControlValueBox.Controls_Set, and set a named input such as "fontInput_0" to the
 * chosen text. Item Tags carry the index or action number that the handlers switch on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace R_6
{
    /// <summary>
    /// 初始化菜单
    /// </summary>
    public class R6_InitializeAuxMenu
    {
        /// <summary>
        /// Each menu stays null until its builder runs. The builders attach click handlers from
        /// this class, except PageMenu, which attaches none.
        /// </summary>
        public static ContextMenuStrip Text_Menu;
        public static ContextMenuStrip Sql_Menu;
        public static ContextMenuStrip Font_Menu;
        public static ContextMenuStrip FontSize_Menu;
        public static ContextMenuStrip landscape_Menu;
        public static ContextMenuStrip Page_Menu;
        public static ContextMenuStrip DataField_Menu;
        public static ContextMenuStrip DataTab_Menu;
        public static ContextMenuStrip Band_Menu;
        public static ContextMenuStrip Control_Menu;
        public static ContextMenuStrip Pcode_Menu;
        /// <summary>
        /// Filled by FontTypeMenu from the installed fonts and read there while the font items are
        /// created.
        /// </summary>
        static FontFamily[] FontFamilies;//所有字体数组


        /// <summary>
        /// 数据源表和字段菜单
        /// </summary>
        public static void Initialize_DataMenu()
        {
            // Both menus start empty. Set_FieldMenu and Set_DataTabMenu clear and refill them, so
            // this must run first or those calls work on a null menu.
            DataField_Menu = new ContextMenuStrip() { Font = Definition.SYSTEM_FONT, ImageScalingSize = new Size(20, 20), };
            DataTab_Menu = new ContextMenuStrip() { Font = Definition.SYSTEM_FONT, ImageScalingSize = new Size(20, 20), };
        }

        /// <summary>
        /// 纸张菜单
        /// </summary>
        public static void PageMenu()
        {
            Page_Menu = new ContextMenuStrip()
            {
                ShowImageMargin = false,
                Font = Definition.SYSTEM_FONT
            };
            string text;
            for (int i = 0; i < Definition.Paper_Types.Length; i++)
            {
                // Index 0 becomes the custom-paper entry and ignores its paper data. Any other
                // index i reads as "name, size 毫米" from Paper_Types[i] and Paper_Size[i], so
                // Paper_Size needs at least as many entries as Paper_Types.
                if (i == 0) text = "自定义纸张"; else text = Definition.Paper_Types[i] + ", " + Definition.Paper_Size[i] + " 毫米";
                // Tag keeps the index into Definition.Paper_Types for the chosen paper.
                ToolStripMenuItem item = new ToolStripMenuItem()
                {
                    AutoSize = true,
                    Text = text,
                    Tag = i,
                };
                Page_Menu.Items.Add(item);
            }
        }

        /// <summary>
        /// 字体大小菜单
        /// </summary>
        public static void FontSizeMenu()
        {
            string[] FontSizeItem = { "5", "6", "7", "8", "9", "10", "11", "12", "14", "16", "18", "20", "22", "24", "26", "28", "36", "48", "72" };
            FontSize_Menu = new ContextMenuStrip() { ShowImageMargin = false, Font = Definition.SYSTEM_FONT };
            // The bound 19 equals the length of FontSizeItem. A size added to the array appears in
            // the menu only if this bound is raised with it.
            for (int i = 0; i < 19; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem()
                {
                    AutoSize = true,
                    Font = Definition.SYSTEM_FONT,
                    Text = FontSizeItem[i],
                };
                item.Click += new EventHandler(MenuItemSize_Click);//菜单事件
                FontSize_Menu.Items.Add(item);
            }
        }
        private static void MenuItemSize_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mItem = (ToolStripMenuItem)sender;
            // The size text is copied as chosen, e.g. "14", into "fontInput_1" of the editor for
            // the selected element's type. Controls_Set is indexed by the ControlType's integer
            // value, so the enum order and the editor list must line up.
            ControlType controlType = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].ControlType;
            R6_ControlValueBox.Controls_Set[(int)controlType].Controls["fontInput_1"].Text = mItem.Text;
        }

        /// <summary>
        /// sql编辑菜单
        /// </summary>
        public static void SqlMenu()
        {
            Sql_Menu = new ContextMenuStrip() { ImageScalingSize = new System.Drawing.Size(20, 20), Font = Definition.SYSTEM_FONT };
            ToolStripSeparator SepStrip = new ToolStripSeparator() { AutoSize = true };
            string[] strArray = new string[] { "清除当前文字", "粘贴文字", "Sql 语句测试" };
            Bitmap[] imgArray = new Bitmap[] { Resource.brush, Resource.past, Resource.test2 };
            for (int i = 0; i < 3; i++)
            {
                ToolStripMenuItem MenuItem = new ToolStripMenuItem { AutoSize = true, Font = Definition.SYSTEM_FONT, Image = imgArray[i], Text = strArray[i], Tag = i };
                MenuItem.Click += new EventHandler(SqlItem_Click);
                // The separator goes in just before the third item, so the test entry sits apart
                // from the two text actions.
                if (i == 2) Sql_Menu.Items.Add(SepStrip);
                Sql_Menu.Items.Add(MenuItem);
            }
        }
        private static void SqlItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mItem = (ToolStripMenuItem)sender;
            // Tag 0 clears, 1 pastes and 2 tests, following the order of strArray in SqlMenu.
            if ((int)mItem.Tag == 0)
            {
                //清除文字
                R6_PageListManage.data_Sql.Value = null;
            }
            else if ((int)mItem.Tag == 1)
            {
                //粘贴文字
                string str = "";
                // When the clipboard holds no text, str stays "" and the SQL box is set to the
                // empty string.
                IDataObject dato = Clipboard.GetDataObject();
                if (dato.GetDataPresent(typeof(string))) str = (string)dato.GetData(typeof(string));
                // Line breaks and tabs become spaces, so the pasted statement stays on one line
                // with its words apart.
                if (str != "") str = str.Replace("\r", "").Replace("\n", " ").Replace("\t", " ");
                // For example, "SELECT a\r\nFROM t" arrives as "SELECT a FROM t": the \r is
                // dropped and the \n becomes one space.
                R6_PageListManage.data_Sql.Value = str;
            }
            else if ((int)mItem.Tag == 2)
            {
                // The check takes the current page's link type together with the table and SQL
                // typed into R6_PageListManage. Only its true or false result is used, to pick
                // which message the tooltip over the SQL box shows.
                if (DataBase.Check_Sql(Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type, R6_PageListManage.data_Table.Value, R6_PageListManage.data_Sql.Value))
                {
                    solteLix.TooltipTool.ShowTooltip(R6_PageListManage.data_Sql.textBox, R6_PageListManage.ToolTips_TestSql, "Sql 语句校验正确！", 140, -5, 1800);
                }
                else
                {
                    solteLix.TooltipTool.ShowTooltip(R6_PageListManage.data_Sql.textBox, R6_PageListManage.ToolTips_TestSql, "Sql 语句校验错误！", 140, -5, 1800);
                }
            }
        }

        /// <summary>
        /// 文字编辑菜单
        /// </summary>
        public static void TextMenu()
        {
            Text_Menu = new ContextMenuStrip() { ImageScalingSize = new System.Drawing.Size(20, 20), Font = Definition.SYSTEM_FONT };
            ToolStripSeparator SepStrip = new ToolStripSeparator() { AutoSize = true };
            string[] strArray = new string[] { "清除当前文字", "粘贴文字" };
            Bitmap[] imgArray = new Bitmap[] { Resource.brush, Resource.past, Resource.test2 };
            for (int i = 0; i < 2; i++)
            {
                ToolStripMenuItem MenuItem = new ToolStripMenuItem { AutoSize = true, Font = Definition.SYSTEM_FONT, Image = imgArray[i], Text = strArray[i], Tag = i };
                MenuItem.Click += new EventHandler(TextItem_Click);
                // The separator is placed before the second item, between clearing and pasting.
                if (i == 1) Text_Menu.Items.Add(SepStrip);
                Text_Menu.Items.Add(MenuItem);
            }
        }
        private static void TextItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mItem = (ToolStripMenuItem)sender;
            // Both actions work on "fontInput_3" of the selected element's editor. Clearing sets
            // its Text to null, and pasting replaces the whole text rather than inserting at the
            // caret.
            ControlType controlType = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].ControlType;
            if ((int)mItem.Tag == 0)
            {
                //清除文字
                R6_ControlValueBox.Controls_Set[(int)controlType].Controls["fontInput_3"].Text = null;
            }
            else
            {
                //粘贴文字
                string str = "";
                IDataObject dato = Clipboard.GetDataObject();
                if (dato.GetDataPresent(typeof(string))) str = (string)dato.GetData(typeof(string));
                // The paste turns line breaks and tabs into spaces, as the SQL paste does.
                if (str != "") str = str.Replace("\r", "").Replace("\n", " ").Replace("\t", " ");
                R6_ControlValueBox.Controls_Set[(int)controlType].Controls["fontInput_3"].Text = str;
            }
        }

        /// <summary>
        /// 方向菜单
        /// </summary>
        public static void LandscapeMenu()
        {
            landscape_Menu = new ContextMenuStrip() { ImageScalingSize = new System.Drawing.Size(20, 20), Font = Definition.SYSTEM_FONT };
            ToolStripSeparator SepStrip = new ToolStripSeparator() { AutoSize = true };
            string[] strArray = new string[] { "无", "左右", "右左" };
            Bitmap[] imgArray = new Bitmap[] { Resource.brush, Resource.txt_right, Resource.txt_left };
            for (int i = 0; i < 3; i++)
            {
                ToolStripMenuItem MenuItem = new ToolStripMenuItem { AutoSize = true, Font = Definition.SYSTEM_FONT, Image = imgArray[i], Text = strArray[i], Tag = i };
                MenuItem.Click += new EventHandler(Landscape_Item_Click);
                // The separator is placed before "右左", the third direction.
                if (i == 2) landscape_Menu.Items.Add(SepStrip);
                landscape_Menu.Items.Add(MenuItem);
            }
        }
        private static void Landscape_Item_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mItem = (ToolStripMenuItem)sender;
            ControlType controlType = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].ControlType;
            // The item's own text, "无", "左右" or "右左", is written into "fontInput_2", so the box
            // receives the label and not the Tag index.
            R6_ControlValueBox.Controls_Set[(int)controlType].Controls["fontInput_2"].Text = mItem.Text;
        }

        /// <summary>
        /// 字段菜单
        /// </summary>
        public static void Set_FieldMenu()
        {
            // Clearing first keeps the menu from growing on repeated calls. With no table name on
            // the current page, the menu stays empty.
            DataField_Menu.Items.Clear();
            if (!string.IsNullOrEmpty(Definition.Pages[Definition.Pcurrent].TabName))
            {
                // Get_Field is called with the page's link type and table name before the loop
                // reads Data_Fields, so the items follow that table.
                DataBase.Get_Field(Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type, Definition.Pages[Definition.Pcurrent].TabName);
                //生成字段菜单
                for (int i = 0; i < Definition.Pages[Definition.Pcurrent].Data_Fields.Count; i++)
                {
                    // Each label is the field name with its type in brackets, minus the "DBTYPE_"
                    // prefix: Price with type DBTYPE_CY shows as "Price (CY)". Tag holds the index
                    // into Data_Fields.
                    ToolStripMenuItem menuItem = new ToolStripMenuItem()
                    {
                        AutoSize = true,
                        Font = Definition.SYSTEM_FONT,
                        Text = Definition.Pages[Definition.Pcurrent].Data_Fields[i].Field_Name + " (" + Definition.Pages[Definition.Pcurrent].Data_Fields[i].Field_Type.Replace("DBTYPE_", "") + ")",
                        Image = Resource.field_s,
                        Tag = i,
                    };
                    menuItem.Click += new EventHandler(FieldItem_Click);
                    DataField_Menu.Items.Add(menuItem);
                }
            }
        }
        private static void FieldItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mItem = (ToolStripMenuItem)sender;
            // When the barcode flag is set, the field goes to the barcode's fourth text box and
            // the selected page element is not touched.
            if (R6_BarCode.BarCode_Flag)
            {
                // The field is inserted as a placeholder, so a field named Price becomes
                // [FIELD"Price"].
                R6_BarCode.TextBoxes[3].Value = "[FIELD\"" + Definition.Pages[Definition.Pcurrent].Data_Fields[(int)mItem.Tag].Field_Name + "\"]";
            }
            else
            {
                ControlType controlType = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].ControlType;
                // Only field, dimension-code, QR-code and calculate elements take a field. For any
                // other type, the click changes nothing.
                if (controlType == ControlType.Control_Field)
                {
                    R6_ControlValueBox.Controls_Set[(int)controlType].Controls["fontInput_3"].Text = "[FIELD\""
                    + Definition.Pages[Definition.Pcurrent].Data_Fields[(int)mItem.Tag].Field_Name + "\"]";
                }
                if (controlType == ControlType.Control_Dimension || controlType == ControlType.Control_QrCode)
                {
                    R6_ControlValueBox.Controls_Set[(int)controlType].Controls["CodeInput_Value"].Text = "[FIELD\""
                    + Definition.Pages[Definition.Pcurrent].Data_Fields[(int)mItem.Tag].Field_Name + "\"]";
                }
                if (controlType == ControlType.Coltrol_Calculate)
                {
                    // Input_Flag picks the target box. With 0, the field name replaces box 0 and
                    // box 1 is cleared. Otherwise box 0 is cleared and the bare name is inserted
                    // at box 1's caret through SelectedText, so several fields can be combined
                    // there.
                    if (R6_ControlValueBox.R6_Calculate.Input_Flag == 0)
                    {
                        R6_ControlValueBox.R6_Calculate.TextBoxes[1].Value = null;
                        R6_ControlValueBox.R6_Calculate.TextBoxes[0].Value = Definition.Pages[Definition.Pcurrent].Data_Fields[(int)mItem.Tag].Field_Name;
                    }
                    else
                    {
                        R6_ControlValueBox.R6_Calculate.TextBoxes[0].Value = null;
                        R6_ControlValueBox.R6_Calculate.TextBoxes[1].textBox.SelectedText = Definition.Pages[Definition.Pcurrent].Data_Fields[(int)mItem.Tag].Field_Name;
                    }
                }
            }
        }

        /// <summary>
        ///数据表名菜单
        /// </summary>
        public static void Set_DataTabMenu()
        {
            // The menu is rebuilt from the current page's Data_TableNames. Tag keeps the list
            // index, which TabItem_Click uses to read the table name back.
            DataTab_Menu.Items.Clear();
            for (int i = 0; i < Definition.Pages[Definition.Pcurrent].Data_TableNames.Count; i++)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem()
                {
                    AutoSize = true,
                    Font = Definition.SYSTEM_FONT,
                    Image = Resource.tablebase,
                    Text = Definition.Pages[Definition.Pcurrent].Data_TableNames[i].tableName,
                    Tag = i,
                };
                menuItem.Click += new EventHandler(TabItem_Click);
                DataTab_Menu.Items.Add(menuItem);
            }
        }
        private static void TabItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mItem = (ToolStripMenuItem)sender;
            // Only the data_Table value changes here; the field menu is rebuilt separately by
            // Set_FieldMenu.
            R6_PageListManage.data_Table.Value = Definition.Pages[Definition.Pcurrent].Data_TableNames[(int)mItem.Tag].tableName;
        }


        /// <summary>
        /// 栏目菜单
        /// </summary>
        public static void BandMenu()
        {
            Band_Menu = new ContextMenuStrip() { ImageScalingSize = new System.Drawing.Size(20, 20), Font = Definition.SYSTEM_FONT };
            ToolStripSeparator SepStrip = new ToolStripSeparator() { AutoSize = true };
            Bitmap[] menuImage = new Bitmap[] { Resource.set_band, Resource.delall, Resource.past, Resource.prview };
            string[] menuText = new string[] { "栏目设置", "删除全部", "粘贴", "打印预览" };
            for (int i = 0; i < 4; i++)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem()
                {
                    AutoSize = true,
                    Image = menuImage[i],
                    Text = menuText[i],
                    Tag = i,
                };
                // Paste gets Alt+V and preview gets Alt+P; the other two items have no shortcut.
                if (i == 2) menuItem.ShortcutKeys = (Keys)(Keys.V | Keys.Alt);
                if (i == 3) menuItem.ShortcutKeys = (Keys)(Keys.P | Keys.Alt);
                menuItem.Click += new System.EventHandler(BandMenu_MouseClick);
                Band_Menu.Items.Add(menuItem);
                // The separator follows the first item, setting band settings apart from the rest.
                if (i == 0) Band_Menu.Items.Add(SepStrip);
            }
        }
        private static void BandMenu_MouseClick(object sender, System.EventArgs e)
        {
            ToolStripMenuItem mItem = (ToolStripMenuItem)sender;
            // Tag is the item's position in menuText: 0 opens band settings, 1 deletes all
            // elements and 2 pastes; tag 3 runs nothing here.
            switch ((int)mItem.Tag)
            {
                case 0: new R6_SetBandRect().Show(1); break;//栏目设置
                case 1: R6_Opertion.Delete_AllElement(); break;//删除所有控件
                case 2: R6_Opertion.PasterElement(); break;//粘贴控件
                case 3: break;
            }
        }

        /// <summary>
        /// 控件菜单
        /// </summary>
        public static void ControlMenu()
        {
            //创建菜单
            Control_Menu = new ContextMenuStrip() { ImageScalingSize = new System.Drawing.Size(20, 20), Font = Definition.SYSTEM_FONT };
            // There are four separators. Three split the top level after delete, after redo and
            // after the alignment entry, and the fourth splits the alignment submenu.
            ToolStripSeparator[] SepStrip = new ToolStripSeparator[4];
            for (int i = 0; i < 4; i++) SepStrip[i] = new ToolStripSeparator() { AutoSize = true };
            ToolStripMenuItem[] SubItem = new ToolStripMenuItem[9];
            Bitmap[] menuImage = new Bitmap[] { Resource.cut, Resource.copy, Resource.past, Resource.del, Resource.cancel, Resource.redo, Resource.pgalign, Resource.before, Resource.topmose, Resource.botmost, Resource.next };
            Bitmap[] subImage = new Bitmap[] { Resource.setleft, Resource.setright, Resource.settop, Resource.setbot, Resource.a_left, Resource.a_center, Resource.a_right, Resource.a_top, Resource.a_bot };
            string[] menuText = new string[] { "剪切", "复制", "粘贴", "删除", "撤销", "重做", "页面对齐方式", "上移一层", "放置顶层", "放置底层", "下移一层" };
            string[] subText = new string[] { "居左", "居右", "居顶", "居底", "左对齐", "垂直对齐", "右对齐", "顶对齐", "底对齐" };
            Keys[] menuKeys = new Keys[] { Keys.X | Keys.Alt, Keys.C | Keys.Alt, Keys.V | Keys.Alt, Keys.RButton | Keys.MButton | Keys.Back | Keys.Space | Keys.Alt, Keys.Z | Keys.Alt, Keys.R | Keys.Alt, Keys.ShiftKey | Keys.Space | Keys.Shift | Keys.Control, Keys.U | Keys.Alt, Keys.T | Keys.Alt, Keys.B | Keys.Alt, Keys.L | Keys.Alt };
            // Tag numbers run across both levels, matching the cases in ControlMenu_Click. Items
            // 0–5 get 0–5, the alignment entry gets 6, its nine subitems get 7–15 and the last
            // four items get 16–19.
            int Tag = 0;
            for (int i = 0; i < 11; i++)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem()
                {
                    AutoSize = true,
                    Image = menuImage[i],
                    Text = menuText[i],
                    Tag = Tag,
                };
                menuItem.Click += new EventHandler(ControlMenu_Click);
                // The alignment entry, which carries the submenu, gets no shortcut. Every other
                // item takes the key at its own index in menuKeys.
                if (i != 6) menuItem.ShortcutKeys = menuKeys[i];
                if (i == 6)
                {
                    // At i == 6 the entry was built with Tag 6. It becomes 7 for the first subitem
                    // and reaches 16 after nine increments, so "上移一层" gets 16.
                    Tag += 1;
                    for (int j = 0; j < 9; j++)
                    {
                        SubItem[j] = new ToolStripMenuItem()
                        {
                            AutoSize = true,
                            Text = subText[j],
                            Image = subImage[j],
                            Tag = Tag,
                        };
                        SubItem[j].Click += new EventHandler(ControlMenu_Click);
                        Tag++;
                    }
                    menuItem.DropDownItems.AddRange(SubItem);
                    // Inserting at index 4 puts the separator between "居底" and "左对齐", splitting
                    // the page positioning commands from the alignment commands.
                    menuItem.DropDownItems.Insert(4, SepStrip[3]);
                }
                else Tag += 1;
                Control_Menu.Items.Add(menuItem);
                if (i == 3) Control_Menu.Items.Add(SepStrip[0]);
                if (i == 5) Control_Menu.Items.Add(SepStrip[1]);
                if (i == 6) Control_Menu.Items.Add(SepStrip[2]);
            }
        }

        private static void ControlMenu_Click(object sender, EventArgs e)
        {
            //是否启用空白区事件
            Definition.Control_Menuflag = false;
            // The flag is cleared before the switch. It is therefore false after any item click,
            // including the alignment entry, whose Tag 6 matches no case.
            ToolStripMenuItem mItem = (ToolStripMenuItem)sender;
            switch ((int)mItem.Tag)
            {
                // Cut and copy both call SetItemEnable with true for item 8 of toolBar[1] after
                // their operation; the other cases leave the toolbar alone.
                case 0://剪切
                    R6_Opertion.CutElement();
                    R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 8, true);
                    break;
                case 1://复制
                    R6_Opertion.CopyElement();
                    R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 8, true);
                    break;
                case 2://粘贴
                    R6_Opertion.PasterElement();
                    break;
                case 3://删除
                    R6_Opertion.Delete_Element();
                    break;
                case 4://撤销
                    R6_Opertion.Cancel_Record();
                    break;
                case 5://重做
                    R6_Opertion.Redo_Record();
                    break;
                // Tags 7–10 pass 0–3 to Set_BoxPoint and tags 11–15 pass 0–4 to Set_FillAlign. The
                // argument is each subitem's position within its group.
                case 7://居左
                    R6_ToolBar.Set_BoxPoint(0);
                    break;
                case 8://居右
                    R6_ToolBar.Set_BoxPoint(1);
                    break;
                case 9://居顶
                    R6_ToolBar.Set_BoxPoint(2);
                    break;
                case 10://居底
                    R6_ToolBar.Set_BoxPoint(3);
                    break;
                case 11://左对齐
                    R6_ToolBar.Set_FillAlign(0);
                    break;
                case 12://垂直对齐
                    R6_ToolBar.Set_FillAlign(1);
                    break;
                case 13://右对齐
                    R6_ToolBar.Set_FillAlign(2);
                    break;
                case 14://顶对齐
                    R6_ToolBar.Set_FillAlign(3);
                    break;
                case 15://底对齐
                    R6_ToolBar.Set_FillAlign(4);
                    break;
                case 16:
                    R6_Opertion.Swap_Before();//上移一层
                    break;
                case 17:
                    R6_Opertion.Swap_Top();//置顶
                    break;
                case 18:
                    R6_Opertion.Swap_Last();//底层
                    break;
                case 19:
                    R6_Opertion.Swap_Next();//下移一层
                    break;
            }
        }

        /// <summary>
        /// 页码菜单
        /// </summary>
        public static void PageCodeMneu()
        {
            // These eight pattern strings are also the menu texts. The click handler copies the
            // text unchanged into the placeholder, so editing a label changes what is stored.
            string[] pCode = new string[]{"[1] , [2] , [3] , ...","(1) , (2) , (3) , ...","-1- , -2- , -3- , ...","1 , 2 , 3 , ...","-1 , -2 , -3 , ...",
                                          "1-99 , 2-99 , ...","Page 1 of 99 , ...","第1页 , 第2页 ..." };
            Pcode_Menu = new ContextMenuStrip() { ShowImageMargin = false, Font = Definition.SYSTEM_FONT };
            for (int i = 0; i < 8; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem()
                {
                    AutoSize = true,
                    Font = Definition.SYSTEM_FONT,
                    Text = pCode[i],
                };
                item.Click += new EventHandler(Code_Item_Click);
                Pcode_Menu.Items.Add(item);
            }
        }
        private static void Code_Item_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mItem = (ToolStripMenuItem)sender;
            // This always targets Controls_Set[4], whatever element is selected. Picking "1 , 2 ,
            // 3 , ..." writes [PCODE"1 , 2 , 3 , ..."] into its "fontInput_3".
            R6_ControlValueBox.Controls_Set[4].Controls["fontInput_3"].Text = "[PCODE\"" + mItem.Text + "\"]";
        }

        /// <summary>
        /// 字体菜单
        /// </summary>
        public static void FontTypeMenu()
        {
            // InstalledFontCollection reflects the fonts installed when it is created. Fonts added
            // later appear only after this method runs again.
            System.Drawing.Text.InstalledFontCollection MyFont = new System.Drawing.Text.InstalledFontCollection();
            FontFamilies = MyFont.Families;
            Font_Menu = new ContextMenuStrip()
            {
                ShowImageMargin = false,
                Font = Definition.SYSTEM_FONT
            };
            ToolStripMenuItem item = new ToolStripMenuItem();
            // The loop walks the families from last to first, so the menu lists them in reverse of
            // the collection's order.
            for (int i = FontFamilies.Length - 1; i >= 0; i--)
            {
                item = new ToolStripMenuItem()
                {
                    AutoSize = true,
                    Font = Definition.SYSTEM_FONT,
                    Text = FontFamilies[i].Name,
                };
                item.Click += new EventHandler(MenuItemFont_Click);//菜单事件
                Font_Menu.Items.Add(item);
            }
        }
        private static void MenuItemFont_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mItem = (ToolStripMenuItem)sender;
            ControlType controlType = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].ControlType;
            // The chosen family name goes into "fontInput_0" of the selected element's editor.
            R6_ControlValueBox.Controls_Set[(int)controlType].Controls["fontInput_0"].Text = mItem.Text;
        }
    }
}
