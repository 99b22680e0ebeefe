/*
 * Builds and runs a row of eight property panels, one for each kind of page element, which lets
 * the user edit the element that is currently selected. Initialize creates every panel hidden,
 * fills it with the fields for its type and then adds the shared geometry row. Set_ControlValue
 * shows the one panel that matches the selected element. The click handlers toggle check glyphs,
 * open menus and dialogs, or pick colours and shapes. Accept_Click reads the panel's controls back
 * by name, fits the geometry inside the element's band and writes everything to the current
 * element of Definition.Pages[Definition.Pcurrent]. Every handler assumes that page has a valid
 * Current_Num.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using solteLix;
namespace R_6
{
    /// <summary>
    /// Holds static state only. Each panel is indexed by an element's ControlType cast to int, so
    /// the enum values and the eight panels must stay in step.
    /// </summary>
    public class R6_ControlValueBox
    {
        /// <summary>
        /// 设置控件数组
        /// </summary>
        public static PanelEx[] Controls_Set = new PanelEx[8];
  
        /// <summary>
        /// 公共输入
        /// </summary>
        public static ConextInputBox[] Communal_Input = new ConextInputBox[4];
        /// <summary>
        /// 对齐复选
        /// </summary>
        public static ConextCheckBox[] Alignment_Check = new ConextCheckBox[6];
        /// <summary>
        /// 字型复选
        /// </summary>
        public static ConextCheckBox[] Fonttype_Check = new ConextCheckBox[3];
        /// <summary>
        /// 字体输入
        /// </summary>
        public static ConextInputBox[] Font_Input = new ConextInputBox[4];
        /// <summary>
        /// 码值输入
        /// </summary>
        public static ConextInputBox[] Code_Input = new ConextInputBox[3];
        /// <summary>
        /// 图片输入
        /// </summary>
        public static ConextInputBox Pic_Input;
        /// <summary>
        /// 公式文本框
        /// </summary>
        public static R6_CalculateBox R6_Calculate;
        /// <summary>
        /// 图片复选
        /// </summary>
        public static ConextCheckBox[] Pic_Check = new ConextCheckBox[2];
        /// <summary>
        /// 色盘
        /// </summary>
        public static PanelEx[] colorBox = new PanelEx[3];
        /// <summary>
        /// 对齐点
        /// </summary>
        public static int[] alignment_point = new int[] { 607, 639, 671, 703, 735, 780 };
        /// <summary>
        /// 形状复选
        /// </summary>
        public static ConextCheckBox[] Shapebox_Check = new ConextCheckBox[20];

        /// <summary>
        /// 设置复选框
        /// </summary>
        /// <param name="obj">复选框</param>
        /// <param name="point">点</param>
        /// <param name="stat">状态</param>
        static void Set_CheckBox(Label obj, Point point, bool stat)
        {
            // A box's state is stored only in its label text. A checked box shows "✓" moved 3 px
            // down and drawn in dark red. An unchecked box shows "▄" at the given point in light
            // grey. CheckBox_State depends on these exact glyphs.
            if (stat)
            {
                obj.Text = "✓";
                obj.Location = new Point(point.X, point.Y + 3);
                obj.ForeColor = Color.FromArgb(0xA2, 0x25, 0x0D);
            }
            else
            {
                obj.Text = "▄";
                obj.Location = point;
                obj.ForeColor = Color.FromArgb(0xD5, 0xD5, 0xD5);
            }
        }

        /// <summary>
        /// 复选框状态
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="name">名称</param>
        static bool CheckBox_State(int type, string name)
        {
            // Looks the label up by name on the panel for the given type. Any text other than "✓"
            // counts as unchecked.
            if (Controls_Set[type].Controls[name].Text == "✓")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Initialize()
        {
            // Panels have to exist and be added to the container before Control_ValueBox fills
            // them. Basic_ValueBox loops over all eight panels afterwards, so it must run after
            // this loop.
            for (int i = 0; i < 8; i++)
            {
                Controls_Set[i] = new PanelEx();
                Controls_Set[i].Size = new Size(1024, 60);
                Controls_Set[i].Location = new Point(225, 2);
                Controls_Set[i].BackColor = Color.Transparent;
                Controls_Set[i].Visible = false;
                R6_Initialize.controlSet_Box.Controls.Add(Controls_Set[i]);
                Control_ValueBox(i);
            }
            Basic_ValueBox();
        }
        /// <summary>
        /// 设置控件指示
        /// </summary>
        public static void Set_ControlValue(ControlType type)
        {
            // Hides every panel first, so switching element types never leaves two panels showing.
            for (int i = 0; i < 8; i++)
            {
                Controls_Set[i].Visible = false;
            }
            // For Coltrol_Null all panels stay hidden and the toolbar item keeps its previous
            // state.
            if (type != ControlType.Coltrol_Null)
            {
                Controls_Set[(int)type].Visible = true;

                // Item 14 of toolbar 1 is enabled only when neither WebService_Flag nor
                // Socket_Flag is set and the element is a calculate, field, text box or PgCode
                // element. Any other type disables it.
                if (!Definition.WebService_Flag && !Definition.Socket_Flag && (type == ControlType.Coltrol_Calculate  || type == ControlType.Control_Field || type == ControlType.Control_TextBox || type == ControlType.Control_PgCode))
                {
                    R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 14, true);
                }
                else
                {
                    R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 14, false);
                }
            }
        }
        /// <summary>
        /// 基本控件值
        /// </summary>
        public static void Basic_ValueBox()
        {
            // Adds the same apply/delete buttons, geometry inputs, caption and dividers to every
            // panel. The button tags 0 and 1 are what Accept_Click uses to tell apply from delete.
            string[] text = new string[] { "[      应用设置 ]", "[      删除组件 ]" };
            Bitmap[] img = new Bitmap[] { Resource.apply, Resource.del };
            // X positions for the width, height, x and y inputs. They line up with the gaps in the
            // caption text placed at x 195.
            int[] x = new int[] { 230, 310, 405, 500 };
            for (int i = 0; i < Controls_Set.Length; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Each box accepts digits only and at most 4 characters, so values range from
                    // 0 to 9999. Its name communalInput_j is how Accept_Click finds it on the
                    // active panel.
                    Communal_Input[j] = new ConextInputBox();
                    Communal_Input[j].inputMode = InputMode.Digital;
                    Communal_Input[j].backColor = Color.FromArgb(0xEE, 0xEE, 0xF2);
                    Communal_Input[j].FontColor = Color.Salmon;
                    Communal_Input[j].Length = 4;
                    Communal_Input[j].SetName = "communalInput_" + j;
                    Communal_Input[j].Put(Controls_Set[i], new Size(40, 22), new Point(x[j], 8));
                }
                for (int k = 0; k < 2; k++)
                {
                    // The icon for button k sits at x 10 + k*90 and its text button at k*90, so
                    // the apply and delete pairs are 90 px apart.
                    PictureBoxEx pic = new PictureBoxEx();
                    pic.Size = new Size(20, 20);
                    pic.Location = new Point(10 + k * 90, 7);
                    pic.Image = img[k];
                    Controls_Set[i].Controls.Add(pic);
                    ConextTextBtn text_btn = new ConextTextBtn();
                    text_btn.fontColor = Color.FromArgb(0x73, 0x73, 0x73);
                    text_btn.MenuColor = Color.Black;
                    // Both buttons share Accept_Click; the tag k (0 apply, 1 delete) picks the
                    // action.
                    text_btn.Put(Controls_Set[i], k, new Point(k * 90, 7), text[k], Accept_Click, null, true, true);
                }
                ConextLabel text_comm = new ConextLabel();
                text_comm.foreColor = Color.FromArgb(0x7D, 0x7D, 0x7D);
                // The runs of spaces are layout gaps that the four input boxes fill.
                text_comm.Put(Controls_Set[i], "宽度：           高度：           位置(x)：           位置(y)：", new Point(195, 8));
                ConextSpear spear = new ConextSpear();
                spear.Put(Controls_Set[i], 25, new Point(185, 4), Direction.Portait, "");
                ConextSpear spear2 = new ConextSpear();
                spear2.Put(Controls_Set[i], 25, new Point(550, 6), Direction.Portait, "");
            }
        }
        /// <summary>
        /// 控件值
        /// </summary>
        public static void Control_ValueBox(int type)
        {
            // Adds the fields for one element type to its panel. Each block depends only on the
            // type number: alignment for 0, 1, 3, 4 and 7; font for 0, 3, 4 and 7; image for 1;
            // shape for 2; and code for 5 and 6, with an icon part for 6.
            string[] alignment = new string[] { "左", "右", "顶", "底", "居中", "垂直" };
            // X positions of the five selector buttons on the font row. Button i pairs with
            // Font_Input[i] for i 0 to 3, and button 4 with the type-specific text box.
            int[] ok_x = new int[] { 163, 267, 535, 658, 847 };
            int[] fontbox_size = new int[] { 103, 30, 52, 117 };
            int[] fontbox_x = new int[] { 55, 231, 602, 726 };

            if (type == 0 || type == 1 || type == 3 || type == 4 || type == 7)
            {
                // Each box's tag is its index i, and Alignment_Click uses that tag to clear the
                // conflicting boxes.
                for (int i = 0; i < 6; i++)
                {

                    Alignment_Check[i] = new ConextCheckBox();
                    Alignment_Check[i].SetName = "alignment_" + i;
                    Alignment_Check[i].fontColor = Color.FromArgb(0x7D, 0x7D, 0x7D);
                    Alignment_Check[i].Put(Controls_Set[type], false, i, new Point(alignment_point[i], 6), alignment[i], Alignment_Click, 1);

                }

                ConextLabel alignment_label = new ConextLabel();
                alignment_label.foreColor = Color.FromArgb(0x7D, 0x7D, 0x7D);
                alignment_label.Put(Controls_Set[type], "[ 对齐：                                                       ] ", new Point(562, 8));
                ConextSpear alignmentSpear = new ConextSpear();
                alignmentSpear.Put(Controls_Set[type], 25, new Point(843, 6), Direction.Portait, "");
            }


            if (type == 0 || type == 3 || type == 4 || type == 7)
            {
                // Bold, italic and underline boxes at x 300, 347 and 394. Fonttype_Click redraws
                // them at the same 300 + tag*47 positions.
                string[] fonttype_text = new string[] { "加粗", "倾斜", "下划线" };

                for (int i = 0; i < 3; i++)
                {
                    Fonttype_Check[i] = new ConextCheckBox();
                    Fonttype_Check[i].SetName = "fonttype_" + i;
                    Fonttype_Check[i].fontColor = Color.FromArgb(0x7D, 0x7D, 0x7D);
                    Fonttype_Check[i].Put(Controls_Set[type], false, i, new Point(300 + i * 47, 34), fonttype_text[i], Fonttype_Click, -1);

                }


                for (int i = 0; i < 4; i++)
                {
                    Font_Input[i] = new ConextInputBox();
                    Font_Input[i].SetName = "fontInput_" + i;
                    Font_Input[i].backColor = Color.FromArgb(0xEE, 0xEE, 0xF2);
                    Font_Input[i].FontColor = Color.Salmon;
                    // The font name and direction are picked from menus and not typed.
                    if (i == 0 || i == 2)
                    {
                        Font_Input[i].ReadOnly = true;
                    }


                    if (i == 1) Font_Input[i].inputMode = InputMode.Digital;

                    // The type-specific text box is read-only for panels 3, 4 and 7, so its value
                    // comes only from the selector button. On panel 0 it stays editable.
                    if ((type == 3 || type == 7 || type == 4) && i == 3)
                    {
                        Font_Input[i].ReadOnly = true;
                    }

                    Font_Input[i].Put(Controls_Set[type], new Size(fontbox_size[i], 22), new Point(fontbox_x[i], 36));

                }

                // Button 2 is the colour button and calls SetColor_Click. The others call
                // SetText_Click, which matches on tags 0, 1, 3 and 4.
                for (int i = 0; i < 5; i++)
                {
                    ConextTextBtn selectbtn = new ConextTextBtn();
                    selectbtn.BackColor = Color.FromArgb(0xDC, 0xDC, 0xDC);
                    if (i == 2)
                    {
                        selectbtn.Put(Controls_Set[type], i, new Point(ok_x[i], 37), "◥", SetColor_Click, null, true, false);
                    }
                    else
                    {
                        selectbtn.Put(Controls_Set[type], i, new Point(ok_x[i], 37), "◥", SetText_Click, null, true, false);
                    }
                }


                // All four text-style panels write to slot 0. The name "colorbox_" plus the type
                // keeps each swatch findable on its own panel, and Accept_Click reads its
                // BackColor as the text colour.
                colorBox[0] = new PanelEx();
                colorBox[0].Size = new Size(12, 12);
                colorBox[0].Location = new Point(508, 38);
                colorBox[0].BackColor = Color.Black;
                colorBox[0].Name = "colorbox_" + type;
                Controls_Set[type].Controls.Add(colorBox[0]);
                ConextLabel font_label = new ConextLabel();
                font_label.foreColor = Color.FromArgb(0x7D, 0x7D, 0x7D);
                // The gaps in this caption leave room for the inputs and buttons above. The last
                // field's caption comes from Definition.Control_Str[type].
                font_label.Put(Controls_Set[type], "[ 字体：                               ] [ 字号：             ] [                                       ] [ 颜色：            ] [ 竖排：                  ] [ " + Definition.Control_Str[type] + "：                                  ]", new Point(10, 36));
            }

            if (type == 1)
            {
                string[] image_text = new string[] { "原始大小", "缩放" };


                // Original size and zoom boxes. ImageZoom_Click keeps them exclusive, and
                // Accept_Click stores zoom 0 when box 0 is checked.
                for (int i = 0; i < 2; i++)
                {
                    Pic_Check[i] = new ConextCheckBox();
                    Pic_Check[i].SetName = "imgsize_" + i;
                    Pic_Check[i].fontColor = Color.FromArgb(0x7D, 0x7D, 0x7D);
                    Pic_Check[i].Put(Controls_Set[type], false, i, new Point(20 + i * 70, 34), image_text[i], ImageZoom_Click, 1);
                }

                // The image file path box, named imageinput. OpenImage_Click with tag 0 fills it,
                // and Accept_Click loads a bitmap from it.
                Pic_Input = new ConextInputBox();
                Pic_Input.SetName = "imageinput";
                Pic_Input.backColor = Color.FromArgb(0xEE, 0xEE, 0xF2);
                Pic_Input.FontColor = Color.Salmon;

                Pic_Input.Put(Controls_Set[type], new Size(230, 22), new Point(220, 36));

                ConextLabel pic_label = new ConextLabel();
                pic_label.foreColor = Color.FromArgb(0x7D, 0x7D, 0x7D);
                pic_label.Put(Controls_Set[type], "[                              ]     图像文件：", new Point(10, 36));

                ConextSpear controlspear = new ConextSpear();
                controlspear.Put(Controls_Set[type], 25, new Point(843, 6), Direction.Portait, "");
                ConextTextBtn controlok = new ConextTextBtn();
                controlok.BackColor = Color.FromArgb(0xDC, 0xDC, 0xDC);
                // Tag 0 tells OpenImage_Click to write the chosen file into imageinput and not
                // into the code icon box.
                controlok.Put(Controls_Set[type], 0, new Point(455, 36), null, OpenImage_Click, Resource.open, true, false);
                controlok.label.AutoSize = false;
                controlok.label.Size = new Size(20, 20);
            }


            if (type == 2)
            {
                // The shape panel's colour swatch. Accept_Click reads it straight from colorBox[1]
                // and not by name.
                colorBox[1] = new PanelEx();
                colorBox[1].Size = new Size(12, 12);
                colorBox[1].Location = new Point(614, 10);
                colorBox[1].BackColor = Color.Black;
                colorBox[1].Name = "colorbox_" + type;
                Controls_Set[type].Controls.Add(colorBox[1]);
                ConextTextBtn ok = new ConextTextBtn();
                ok.BackColor = Color.FromArgb(0xDC, 0xDC, 0xDC);
                ok.Put(Controls_Set[type], 0, new Point(637, 8), "◥", SetColor_Click, null, true, false);
                ConextLabel select_label = new ConextLabel();
                select_label.foreColor = Color.FromArgb(0x7D, 0x7D, 0x7D);
                select_label.Put(Controls_Set[type], "[ 颜色：            ]", new Point(562, 8));




                // Each shape has a box at x 53 + i*40 and a glyph picture 20 px to its right. Both
                // carry tag i and call Shap_Click, so clicking either selects shape i.
                for (int i = 0; i < 20; i++)
                {
                    Shapebox_Check[i] = new ConextCheckBox();
                    Shapebox_Check[i].SetName = "shapebox_" + i;
                    Shapebox_Check[i].Put(Controls_Set[type], false, i, new Point(53 + i * 40, 34), null, Shap_Click, 1);
                    Bitmap shapimg = new Bitmap(20, 20);
                    ConextDrawText drawText = new ConextDrawText();
                    // Draws the glyph for Definition.shaps_type[i] into its own 20x20 bitmap in
                    // grey.
                    drawText.DrawFontAwesome(shapimg, Definition.shaps_type[i], 20, Color.FromArgb(150, 150, 150), new Point(0, 0), false);

                    PictureBoxEx shappic = new PictureBoxEx();
                    shappic.Size = new Size(20, 20);
                    shappic.Location = new Point(73 + i * 40, 35);
                    shappic.Image = shapimg;
                    shappic.BackColor = Color.Transparent;
                    shappic.Cursor = Cursors.Hand;
                    shappic.Tag = i;
                    shappic.Click += Shap_Click;
                    Controls_Set[type].Controls.Add(shappic);

                }
                ConextLabel shap_label = new ConextLabel();
                shap_label.foreColor = Color.FromArgb(0x7D, 0x7D, 0x7D);
                shap_label.Put(Controls_Set[type], "[ 样式：                                                                                                                                                                                                       ]", new Point(10, 34));

            }

            if (type == 5 || type == 6)
            {
                // The code value box is filled with R6_BarCode.BarcodeText at build time.
                // Accept_Click copies its text to BarCode_Text.
                Code_Input[0] = new ConextInputBox();
                Code_Input[0].SetName = "CodeInput_Value";
                Code_Input[0].backColor = Color.FromArgb(0xEE, 0xEE, 0xF2);
                Code_Input[0].FontColor = Color.Salmon;
                Code_Input[0].Value = R6_BarCode.BarcodeText;
                Code_Input[0].Put(Controls_Set[type], new Size(200, 22), new Point(637, 8));

                ConextTextBtn code_ok = new ConextTextBtn();
                code_ok.BackColor = Color.FromArgb(0xDC, 0xDC, 0xDC);
                // SetCode_Click opens either the text menu or the data field menu, depending on
                // the element's BarCode_Isdata flag.
                code_ok.Put(Controls_Set[type], 0, new Point(840, 9), "◥", SetCode_Click, null, true, false);

                ConextLabel code_value = new ConextLabel();
                code_value.foreColor = Color.FromArgb(0x7D, 0x7D, 0x7D);
                code_value.Put(Controls_Set[type], "[ 码值/字段：                                                       ] ", new Point(562, 8));


                colorBox[2] = new PanelEx();
                colorBox[2].Size = new Size(12, 12);
                colorBox[2].Location = new Point(62, 37);
                colorBox[2].BackColor = Color.Black;
                colorBox[2].Name = "colorbox_" + type;
                Controls_Set[type].Controls.Add(colorBox[2]);
                ConextTextBtn color_ok = new ConextTextBtn();
                color_ok.BackColor = Color.FromArgb(0xDC, 0xDC, 0xDC);
                color_ok.Put(Controls_Set[type], 0, new Point(85, 34), "◥", SetColor_Click, null, true, false);

                ConextLabel color_label = new ConextLabel();
                color_label.foreColor = Color.FromArgb(0x7D, 0x7D, 0x7D);
                color_label.Put(Controls_Set[type], "[ 颜色：            ]", new Point(10, 34));


                // Only panel 6 gets the icon path and icon height fields. Accept_Click reads them
                // for Control_QrCode elements.
                if (type == 6)
                {
                    Code_Input[1] = new ConextInputBox();
                    Code_Input[1].SetName = "CodeInput_Icon";
                    Code_Input[1].backColor = Color.FromArgb(0xEE, 0xEE, 0xF2);
                    Code_Input[1].FontColor = Color.Salmon;
                    Code_Input[1].Value = R6_BarCode.BarcodeText;
                    Code_Input[1].Put(Controls_Set[type], new Size(200, 22), new Point(155, 34));
                    ConextTextBtn image_opentab = new ConextTextBtn();
                    image_opentab.BackColor = Color.FromArgb(0xDC, 0xDC, 0xDC);
                    // Tag 1 tells OpenImage_Click to put the chosen file into CodeInput_Icon.
                    image_opentab.Put(Controls_Set[type], 1, new Point(360, 33), null, OpenImage_Click, Resource.open, true, false);
                    image_opentab.label.AutoSize = false;
                    image_opentab.label.Size = new Size(20, 20);


                    // The icon height box is digits only, at most 4 characters. Accept_Click
                    // stores its text, as entered, in BarCode_IconRegion.
                    Code_Input[2] = new ConextInputBox();
                    Code_Input[2].SetName = "CodeInput_Height";
                    Code_Input[2].backColor = Color.FromArgb(0xEE, 0xEE, 0xF2);
                    Code_Input[2].FontColor = Color.Salmon;
                    Code_Input[2].Value = R6_BarCode.BarcodeText;
                    Code_Input[2].Length = 4;
                    Code_Input[2].inputMode = InputMode.Digital;
                    Code_Input[2].Put(Controls_Set[type], new Size(40, 22), new Point(460, 34));


                    ConextLabel icon_label = new ConextLabel();
                    icon_label.foreColor = Color.FromArgb(0x7D, 0x7D, 0x7D);
                    icon_label.Put(Controls_Set[type], "[ 图标：                                                         ] [ 图标高度：           ]", new Point(111, 34));
                }

            }
        }

        /// <summary>
        /// 对齐复选框点击
        /// </summary>
        static void Alignment_Click(object sender, MouseEventArgs e)
        {
            // Keeps the horizontal group (left 0, right 1, centre 4) and the vertical group (top
            // 2, bottom 3, vertical 5) each down to one choice. It unchecks the other two boxes in
            // the clicked box's group and leaves the clicked box unchanged. For example, clicking
            // tag 2 (top) clears bottom and vertical.
            Control sendcontrol = (Control)sender;
            // Works on the panel of the selected element's type, because alignment boxes with the
            // same names exist on several panels.
            int type = (int)Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].ControlType;
            int tag = (int)sendcontrol.Tag;
            switch (tag)
            {
                case 0:
                    Set_CheckBox((Label)Controls_Set[type].Controls["alignment_1"], new Point(alignment_point[1], 6), false);
                    Set_CheckBox((Label)Controls_Set[type].Controls["alignment_4"], new Point(alignment_point[4], 6), false);
                    break;
                case 1:
                    Set_CheckBox((Label)Controls_Set[type].Controls["alignment_0"], new Point(alignment_point[0], 6), false);
                    Set_CheckBox((Label)Controls_Set[type].Controls["alignment_4"], new Point(alignment_point[4], 6), false);
                    break;
                case 2:
                    Set_CheckBox((Label)Controls_Set[type].Controls["alignment_3"], new Point(alignment_point[3], 6), false);
                    Set_CheckBox((Label)Controls_Set[type].Controls["alignment_5"], new Point(alignment_point[5], 6), false);
                    break;
                case 3:
                    Set_CheckBox((Label)Controls_Set[type].Controls["alignment_2"], new Point(alignment_point[2], 6), false);
                    Set_CheckBox((Label)Controls_Set[type].Controls["alignment_5"], new Point(alignment_point[5], 6), false);
                    break;
                case 4:
                    Set_CheckBox((Label)Controls_Set[type].Controls["alignment_0"], new Point(alignment_point[0], 6), false);
                    Set_CheckBox((Label)Controls_Set[type].Controls["alignment_1"], new Point(alignment_point[1], 6), false);
                    break;
                case 5:
                    Set_CheckBox((Label)Controls_Set[type].Controls["alignment_2"], new Point(alignment_point[2], 6), false);
                    Set_CheckBox((Label)Controls_Set[type].Controls["alignment_3"], new Point(alignment_point[3], 6), false);
                    break;
            }
        }
        /// <summary>
        /// 字型点击
        /// </summary>
        static void Fonttype_Click(object sender, MouseEventArgs e)
        {
            Control sendcontrol = (Control)sender;
            Definition.PageElement element = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num];
            // Toggles one style box. It reads the current glyph through CheckBox_State and redraws
            // the box at its layout position with the opposite state.
            if (CheckBox_State((int)element.ControlType, "fonttype_" + (int)sendcontrol.Tag))
            {
                Set_CheckBox((Label)Controls_Set[(int)element.ControlType].Controls["fonttype_" + (int)sendcontrol.Tag], new Point(300 + (int)sendcontrol.Tag * 47, 34), false);
            }
            else
            {
                Set_CheckBox((Label)Controls_Set[(int)element.ControlType].Controls["fonttype_" + (int)sendcontrol.Tag], new Point(300 + (int)sendcontrol.Tag * 47, 34), true);
            }
        }
        /// <summary>
        /// 二维码条码的码值
        /// </summary>
        static void SetCode_Click(object sender, MouseEventArgs e)
        {
            Control sendcontrol = (Control)sender;
            Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];
            // A bar code with fixed text gets the text menu; one bound to data gets the data field
            // menu. Either menu opens at the click point in screen coordinates.
            if (!page.PageElements[page.Current_Num].BarCode_Isdata)
            {
                R6_InitializeAuxMenu.Text_Menu.Show(sendcontrol.PointToScreen(e.Location));
            }
            else
            {
                R6_InitializeAuxMenu.DataField_Menu.Show(sendcontrol.PointToScreen(e.Location));
            }
        }

        /// <summary>
        /// 应用元素值
        /// </summary>
        static void Accept_Click(object sender, MouseEventArgs e)
        {
            // Tag 0 applies the panel's values to the selected element and tag 1 deletes the
            // element. Both tags come from the buttons built in Basic_ValueBox.
            Control sendcontrol = (Control)sender;
            Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];
            ControlType type = page.PageElements[page.Current_Num].ControlType;

            if ((int)sendcontrol.Tag == 0)
            {

                // If any of width, height, x or y, or a text element's font size, is empty,
                // nothing is applied at all.
                for (int i = 0; i < 4; i++)
                {
                    if (string.IsNullOrEmpty(Controls_Set[(int)type].Controls["communalInput_" + i].Text))
                    {

                        return;
                    }
                }
                // Only panels that have a font size box make that box required; on other panels
                // the lookup returns null and this check is skipped.
                if (Controls_Set[(int)type].Controls["fontInput_1"] != null && string.IsNullOrEmpty(Controls_Set[(int)type].Controls["fontInput_1"].Text)) return;

                int toleft = int.Parse(Controls_Set[(int)type].Controls["communalInput_2"].Text);
                int totop = int.Parse(Controls_Set[(int)type].Controls["communalInput_3"].Text);

                int width = int.Parse(Controls_Set[(int)type].Controls["communalInput_0"].Text);
                int height = int.Parse(Controls_Set[(int)type].Controls["communalInput_1"].Text);
                // All limits below come from the Region of the band that holds the element.
                int Band_Num = page.PageElements[page.Current_Num].Band;


                // Clamps width to the band width and height to the band height minus 40. X is then
                // limited so that x plus width stays within the band width. Y is kept between Top
                // + 20 and Bottom - 20 - height.
                width = width > page.Band_Objects[Band_Num].Region.Width ? page.Band_Objects[Band_Num].Region.Width : width;
                height = height > page.Band_Objects[Band_Num].Region.Height - 40 ? page.Band_Objects[Band_Num].Region.Height - 40 : height;
                toleft = toleft > page.Band_Objects[Band_Num].Region.Width - width ? page.Band_Objects[Band_Num].Region.Width - width : toleft;
                totop = totop < page.Band_Objects[Band_Num].Region.Top + 20 ? page.Band_Objects[Band_Num].Region.Top + 20 : (totop > page.Band_Objects[Band_Num].Region.Bottom - 20 - height ? page.Band_Objects[Band_Num].Region.Bottom - 20 - height : totop);

                //宽
                width = width + toleft > page.Band_Objects[Band_Num].Region.Right ? page.Band_Objects[Band_Num].Region.Right - toleft : (width < 14 ? 14 : width);
                height = totop + height > page.Band_Objects[Band_Num].Region.Bottom - 20 ? page.Band_Objects[Band_Num].Region.Bottom - 20 - totop : (height < 14 ? 14 : height);



                // Writes the fitted values back into the boxes, so the user sees what was actually
                // applied.
                Controls_Set[(int)type].Controls["communalInput_0"].Text = width.ToString();
                Controls_Set[(int)type].Controls["communalInput_1"].Text = height.ToString();

                Controls_Set[(int)type].Controls["communalInput_2"].Text = toleft.ToString();
                Controls_Set[(int)type].Controls["communalInput_3"].Text = totop.ToString();
                page.PageElements[page.Current_Num].Region = new Rectangle(toleft, totop, width, height);
                if (type == ControlType.Control_TextBox || type == ControlType.Control_Image || type == ControlType.Control_Field || type == ControlType.Control_PgCode || type == ControlType.Coltrol_Calculate)
                {
                    // Builds a comma-terminated list of checked alignments, for example
                    // "Left,Top,". It is empty when nothing is checked.
                    string align = "";
                    if (CheckBox_State((int)type, "alignment_0")) align += "Left,";
                    if (CheckBox_State((int)type, "alignment_1")) align += "Right,";
                    if (CheckBox_State((int)type, "alignment_2")) align += "Top,";
                    if (CheckBox_State((int)type, "alignment_3")) align += "Bottom,";
                    if (CheckBox_State((int)type, "alignment_4")) align += "Middle,";
                    if (CheckBox_State((int)type, "alignment_5")) align += "Vertical,";

                    page.PageElements[page.Current_Num].Field_Align = align;


                }

                if (type == ControlType.Control_TextBox || type == ControlType.Control_Field || type == ControlType.Control_PgCode || type == ControlType.Coltrol_Calculate)
                {
                    page.PageElements[page.Current_Num].Field_TextFont = Controls_Set[(int)type].Controls["fontInput_0"].Text;
                    page.PageElements[page.Current_Num].Field_TextFontSize = int.Parse(Controls_Set[(int)type].Controls["fontInput_1"].Text);
                    // The direction text "左右" maps to 1 and "右左" maps to 2; anything else,
                    // including empty, maps to 0.
                    if (Controls_Set[(int)type].Controls["fontInput_2"].Text == "左右")
                    {
                        page.PageElements[page.Current_Num].Field_TextDirection = 1;
                    }
                    else if (Controls_Set[(int)type].Controls["fontInput_2"].Text == "右左")
                    {
                        page.PageElements[page.Current_Num].Field_TextDirection = 2;
                    }
                    else
                    {
                        page.PageElements[page.Current_Num].Field_TextDirection = 0;
                    }

                    // Bold sets the base style, then italic and underline are ORed in. For
                    // example, bold plus underline gives Bold | Underline.
                    FontStyle fontStyle = FontStyle.Regular;
                    if (CheckBox_State((int)type, "fonttype_0"))
                    {
                        fontStyle = FontStyle.Bold;
                    }
                    else
                    {
                        fontStyle = FontStyle.Regular;
                    }

                    if (CheckBox_State((int)type, "fonttype_1")) fontStyle |= FontStyle.Italic;
                    if (CheckBox_State((int)type, "fonttype_2")) fontStyle |= FontStyle.Underline;
                    page.PageElements[page.Current_Num].Field_TextFontStyle = fontStyle;
                    // The colour comes from the swatch on this type's panel, found by its
                    // "colorbox_" plus type name, whose BackColor the colour picker sets.
                    page.PageElements[page.Current_Num].Field_ControlColor = Controls_Set[(int)type].Controls["colorbox_" + (int)type].BackColor;
                    page.PageElements[page.Current_Num].Field_Text = Controls_Set[(int)type].Controls["fontInput_3"].Text;
                }

                if (type == ControlType.Control_Image)
                {
                    // If the path is empty or the file cannot be loaded, the exception is
                    // swallowed. Field_Img keeps its previous value and the rest of the apply
                    // still runs.
                    try
                    {
                        page.PageElements[page.Current_Num].Field_Img = new Bitmap(Controls_Set[(int)type].Controls["imageinput"].Text);
                    }
                    catch { }
                    // Zoom 0 means original size (imgsize_0 checked); any other state stores 1.
                    page.PageElements[page.Current_Num].Field_ImgZoom = CheckBox_State((int)type, "imgsize_0") ? 0 : 1;
                }

                if (type == ControlType.Control_Shap)
                {
                    // Takes the first selected shape. If none is selected, Field_Shape is left
                    // unchanged.
                    for (int i = 0; i < 20; i++)
                    {
                        if (Shapebox_Check[i]._Select)
                        {
                            page.PageElements[page.Current_Num].Field_Shape = i;
                            break;
                        }
                    }
                    page.PageElements[page.Current_Num].Field_ControlColor = colorBox[1].BackColor;
                }

                if (type == ControlType.Control_Dimension || type == ControlType.Control_QrCode)
                {
                    if (type == ControlType.Control_QrCode)
                    {
                        page.PageElements[page.Current_Num].BarCode_IconPath = Controls_Set[(int)type].Controls["CodeInput_Icon"].Text;
                        page.PageElements[page.Current_Num].BarCode_IconRegion = Controls_Set[(int)type].Controls["CodeInput_Height"].Text;
                    }
                    page.PageElements[page.Current_Num].BarCode_Color = Controls_Set[(int)type].Controls["colorbox_" + (int)type].BackColor;
                    page.PageElements[page.Current_Num].BarCode_Text = Controls_Set[(int)type].Controls["CodeInput_Value"].Text;
                }

                // Runs only after every field is stored: it updates the selection state, repaints
                // the design area so the changes show, then calls R6_Opertion.Record.
                R6_Opertion.Set_ControlSelectState(1);

                page.panel_DesignArea.Invalidate();
                R6_Opertion.Record();
            }
            if ((int)sendcontrol.Tag == 1)
            {
                R6_Opertion.Delete_Element();
            }

        }
        /// <summary>
        /// 文本按钮
        /// </summary>
        static void SetText_Click(object sender, MouseEventArgs e)
        {
            Control sendcontrol = (Control)sender;
            Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];
            // Tags match the selector buttons from Control_ValueBox. Tag 2 never arrives here
            // because that button calls SetColor_Click.
            switch ((int)sendcontrol.Tag)
            {
                case 0:
                    R6_InitializeAuxMenu.Font_Menu.Show(sendcontrol.PointToScreen(e.Location));
                    break;
                case 1:
                    R6_InitializeAuxMenu.FontSize_Menu.Show(sendcontrol.PointToScreen(e.Location));
                    break;

                case 3:
                    R6_InitializeAuxMenu.landscape_Menu.Show(sendcontrol.PointToScreen(e.Location));
                    break;
                case 4:
                    // Tag 4 depends on the element type: fields get the data field menu, calculate
                    // elements open a new formula window, PgCode elements get the Pcode menu, and
                    // any other type gets the text menu.
                    if (page.PageElements[page.Current_Num].ControlType == ControlType.Control_Field)
                    {
                        R6_InitializeAuxMenu.DataField_Menu.Show(sendcontrol.PointToScreen(e.Location));
                    }
                    else if (page.PageElements[page.Current_Num].ControlType == ControlType.Coltrol_Calculate)
                    {
                        R6_Calculate = new R6_CalculateBox();
                        R6_Calculate.Show();
                    }
                    else if (page.PageElements[page.Current_Num].ControlType == ControlType.Control_PgCode)
                    {
                        R6_InitializeAuxMenu.Pcode_Menu.Show(sendcontrol.PointToScreen(e.Location));
                    }
                    else
                    {
                        R6_InitializeAuxMenu.Text_Menu.Show(sendcontrol.PointToScreen(e.Location));
                    }
                    break;

            }
        }

        /// <summary>
        /// 图片缩放
        /// </summary>
        static void ImageZoom_Click(object sender, MouseEventArgs e)
        {
            Control sendcontrol = (Control)sender;
            ControlType type = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].ControlType;
            // Unchecks the other of the two size boxes, so original size and zoom never stay
            // checked together.
            if ((int)sendcontrol.Tag == 0)
            {
                Pic_Check[1].Set(false);
            }
            else
            {
                Pic_Check[0].Set(false);
            }
        }

        /// <summary>
        /// 打开图片窗口
        /// </summary>
        static void OpenImage_Click(object sender, MouseEventArgs e)
        {
            Control sendcontrol = (Control)sender;
            Definition.PageElement element = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num];
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "图像文件(*.png;*.jpg;*.gif;*.bmp)|*.png;*.jpg;*.gif;*.bmp";
            ofd.RestoreDirectory = true;
            ofd.FilterIndex = 1;
            // On OK the path goes to the image box (tag 0) or the code icon box (tag 1). It is
            // also stored right away in the element's Field_ImgPath, before any apply. Cancel
            // changes nothing.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                if ((int)sendcontrol.Tag == 0)
                {
                    Controls_Set[(int)element.ControlType].Controls["imageinput"].Text = ofd.FileName;
                }
                else
                {
                    Controls_Set[(int)element.ControlType].Controls["CodeInput_Icon"].Text = ofd.FileName;
                }
                element.Field_ImgPath = ofd.FileName;
            }
            ofd.Dispose();
        }

        /// <summary>
        /// 形状选择
        /// </summary>
        static void Shap_Click(object sender, EventArgs e)
        {
            Control sendcontrol = (Control)sender;
            ControlType type = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].ControlType;
            // Selects the shape whose tag was clicked and clears the other nineteen, so the boxes
            // act like radio buttons.
            for (int i = 0; i < 20; i++)
            {
                if (i == (int)sendcontrol.Tag)
                {
                    Shapebox_Check[i].Set(true);
                }
                else
                {
                    Shapebox_Check[i].Set(false);
                }
            }
        }

        /// <summary>
        /// 设置颜色按钮
        /// </summary>
        static void SetColor_Click(object sender, MouseEventArgs e)
        {
            // Picks where the colour dialog opens, as an offset from the main form. The default is
            // 620 px from the left and 459 px above the form's bottom. Text boxes use 520/430, and
            // QR and bar codes use 237/430.
            ControlType type = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].ControlType;
            int posx = 620;
            int posy = 459;
            if (type == ControlType.Control_TextBox)
            {
                posx = 520;
                posy = 430;
            }

            if (type == ControlType.Control_QrCode || type == ControlType.Control_Dimension)
            {
                posx = 237;
                posy = 430;
            }

            // Example: with FormPoint (100, 50) and FormSize.Height 800, a text box's dialog opens
            // at (620, 420). The swatch passed in is the one on this type's panel whose BackColor
            // Accept_Click later reads.
            new R6_SetColorBox().Show(0, Controls_Set[(int)type].Controls["colorbox_" + (int)type], new Point(Definition.FormPoint.X + posx, Definition.FormPoint.Y + Definition.FormSize.Height - posy));
        }
    }
}
