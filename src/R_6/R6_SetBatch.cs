/*
 * Builds and runs a batch-edit dialog that applies one change to every element of a single control
 * type on the current page. Show lays out the parts on the dialog panel and then opens the dialog.
 * Those parts are eight type check boxes, a delete menu item, a colour swatch with its picker
 * button, width and height inputs, and Apply and Cancel buttons. Picking a type box clears the
 * other boxes and switches the editing controls through Set_InputEnable. DeleteBat_Click and
 * Accept_Click both take the first checked box's index as a ControlType value, move the page's
 * Current_Num across its elements, then refresh the info panels and close the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using solteLix;

namespace R_6
{
    /// <summary>
    /// 批量修改对话框
    /// </summary>
    public class R6_SetBatch
    {
        /// <summary>
        /// Static, so every instance shares this list; Show appends one entry on each call but only
        /// ever reads entry 0, which supplies the delete item's id, tip and icon.
        /// </summary>
        public static List<Button_Attribute> buttons = new List<Button_Attribute>();
        /// <summary>
        /// Static menu whose item 0 is batch delete; DeleteBat_Click reads menuEnable[0] and
        /// Set_InputEnable switches it.
        /// </summary>
        public static ConextMenuItem bat_menu = new ConextMenuItem();
        /// <summary>
        /// 显示批量修改窗体
        /// </summary>
        public void Show()
        {
            PictureBoxEx show_image = new PictureBoxEx()
            {
                Size = new Size(20, 20),
                Location = new Point(5, 5),
                Image = Resource.setbat,
                BackColor = Color.Transparent
            };

            //消息点击的为图片内容
            Form_SetBatch.form_panel.Controls.Add(show_image);
            (new ConextLabel()).Put(Form_SetBatch.form_panel, "批量处理组件", new Point(28, 7));

            ConextLabel show_type = new ConextLabel();
            show_type.foreColor = Color.FromArgb(150, 150, 150);
            show_type.Put(Form_SetBatch.form_panel, "组件类型：", new Point(10, 33));

            // a is the column and b the row: a wraps to 0 after index 3 and b becomes 1 from index
            // 4 on, giving two rows of four, e.g. index 5 lands at (75 + 1*60, 31 + 25) = (135,
            // 56).
            int a = 0; int b = 0;
            for (int i = 0; i < 8; i++)
            {
                this.CheckBoxs[i] = new ConextCheckBox()
                {
                    fontColor = Color.FromArgb(95, 95, 95)
                };
                // Check_Click reads the sender's Tag as this index, and the caption comes from
                // Definition.Control_Str[i], so box order must follow the ControlType numbering
                // the delete and apply handlers compare against.
                CheckBoxs[i].Put(Form_SetBatch.form_panel, false, i, new Point(75 + a * 60, 31 + b * 25), Definition.Control_Str[i], new MouseEventHandler(Check_Click), 0);
                a = i == 3 ? 0 : a + 1;
                if (i > 2) b = 1;
            }

            (new ConextSpear()).Put(Form_SetBatch.form_panel, 302, new Point(5, 85), Direction.Landscape, "");

            string[] Oper_Str = { "批量删除：", "设置颜色：", "设置大小：" };
            Point[] Oper_Point = { new Point(10, 102), new Point(137, 102), new Point(10, 132) };

            for (int i = 0; i < 3; i++)
            {
                ConextLabel show_Oper = new ConextLabel();
                show_Oper.foreColor = Color.FromArgb(150, 150, 150);
                show_Oper.Put(Form_SetBatch.form_panel, Oper_Str[i], Oper_Point[i]);
            }

            // Index 0 is Apply and 1 is Cancel; Accept_Click tells them apart by the sender's Tag,
            // and each icon sits 10 pixels right of its button's x of 145 + i*95.
            string[] Button_Text = { "[      应用设置 ]", "[      取消 ]" };
            Bitmap[] Button_Image = { Resource.apply, Resource.Cancel_ };
            for (int i = 0; i < 2; i++)
            {
                PictureBoxEx image = new PictureBoxEx()
                {
                    Size = new Size(20, 20),
                    Location = new Point(155 + i * 95, 165),
                    Image = Button_Image[i]
                };

                //消息点击的为图片内容
                Form_SetBatch.form_panel.Controls.Add(image);

                ConextTextBtn MsgBox_Button = new ConextTextBtn()
                {
                    fontColor = Color.FromArgb(95, 95, 95),
                    MenuColor = Color.Black
                };
                MsgBox_Button.Put(Form_SetBatch.form_panel, i, new Point(145 + i * 95, 165), Button_Text[i], new MouseEventHandler(Accept_Click), null, true);
            }

            buttons.Add(new Button_Attribute(new string[] { "DELETE_BAT" }, new string[] { "批量删除" }, new Bitmap[] { Resource.del_bat }, null, null, null));
            
            // The delete item sits beside its caption and is disabled at once, so nothing can be
            // deleted until a type box enables it.
            bat_menu.Add(Form_SetBatch.form_panel, buttons[0].id[0], buttons[0].tips[0], new Size(25, 25), buttons[0].image[0], new Point(80, 99), new EventHandler(DeleteBat_Click), true);
            bat_menu.SetItemEnable(Form_SetBatch.form_panel, 0, false);

            button_color = new ConextTextBtn()
            {
                BackColor = Color.FromArgb(220, 220, 220)
            };
            button_color.Put(Form_SetBatch.form_panel, 0, new Point(225, 102), "◥", new MouseEventHandler(SetColor_Click),null,true,false);
            button_color.setEnable = false;

            // The swatch's Name lets SetColor_Click find it through Controls["colorbox"], and
            // Accept_Click copies its BackColor to every matching element, so black is applied if
            // no colour was picked.
            colorBox = new PanelEx()
            {
                Size = new Size(12, 12),
                Location = new Point(205, 105),
                BackColor = Color.Black,
                Name = "colorbox"
            };

            Form_SetBatch.form_panel.Controls.Add(colorBox);

            for (int i = 0; i < 2; i++)
            {
                // Index 0 is width and index 1 height; Accept_Click passes any non-empty value
                // straight to int.Parse.
                this.Communal_Input[i] = new ConextInputBox()
                {
                    inputMode = InputMode.Digital,
                    backColor = Color.FromArgb(245, 245, 245),
                    FontColor = Color.Salmon,
                    Length = 4,
                    SetName = "communalInput_" + i.ToString()
                };
                Communal_Input[i].Put(Form_SetBatch.form_panel, new Size(40, 22), new Point(123 + i * 80, 134));
                Communal_Input[i].SetEnable(false);
            }

            ConextLabel show_InputWH = new ConextLabel()
            {
                foreColor = Color.FromArgb(125, 125, 125)
            };
            show_InputWH.Put(Form_SetBatch.form_panel, "宽度：           高度：", new Point(80, 134));

            // Created only after every control is on form_panel, at offset (535, 95) from
            // Definition.FormPoint.
            Form_SetBatch.Create(FormStartPosition.Manual, new Size(312, 190), new Point(Definition.FormPoint.X + 535, Definition.FormPoint.Y + 95), null, 0);
        }
        /// <summary>
        /// 用于判断选中的复选框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Check_Click(object sender, EventArgs e)
        {
            Control ccc = (Control)sender;
            // Acts as a radio group: every other type box is cleared, and the editors are enabled
            // when the clicked box's _Select reads false at this point.
            if ((int)ccc.Tag < 8)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (j != (int)ccc.Tag)
                    {
                        CheckBoxs[j].Set(false);
                    }
                }
                Set_InputEnable(!CheckBoxs[(int)ccc.Tag]._Select);
            }
        }
        /// <summary>
        /// 设置颜色按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetColor_Click(object sender, MouseEventArgs e)
        {
            // Hands the swatch panel to R6_SetColorBox, shown at offset (800, 195) from
            // Definition.FormPoint.
            new R6_SetColorBox().Show(0, Form_SetBatch.form_panel.Controls["colorbox"], new Point(Definition.FormPoint.X + 800, Definition.FormPoint.Y + 195));
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteBat_Click(object sender, EventArgs e)
        {
            Control ccc = (Control)sender;
            // Does nothing while the delete item is disabled.
            if (!bat_menu.menuEnable[0]) return;
            int checkIndex = -1;
            for (int i = 0; i < 8; i++)
            {
                if (CheckBoxs[i]._Select)
                {
                    checkIndex = i;
                    break;
                }
            }
            // With no type checked the handler returns and the dialog stays open.
            if (checkIndex == -1) return;

            // Delete_Element takes no argument, so Current_Num is set to i first; walking
            // backwards keeps the indices still to visit unchanged if an element is removed.
            // Example: types [2,0,2] with box 2 checked delete index 2, then index 0.
            for (int i = Definition.Pages[Definition.Pcurrent].PageElements.Count - 1; i > -1; i--)
            {
                Definition.Pages[Definition.Pcurrent].Current_Num = i;
                if ((int)Definition.Pages[Definition.Pcurrent].PageElements[i].ControlType == checkIndex)
                {
                    R6_Opertion.Delete_Element();
                }
            }

            R6_ControlInfo.Info_SelectControlPoint();
            R6_ControlInfo.Info_SelectControlType();
            Definition.Pages[Definition.Pcurrent].panel_DesignArea.Invalidate();
            R6_ToolBar.Set_MenuState();

            Form_SetBatch.Form_Close();
        }
        /// <summary>
        /// 应用或取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Accept_Click(object sender, EventArgs e)
        {
            Control ccc = (Control)sender;
            // Any tag other than 0, that is Cancel, goes straight to closing the dialog.
            if ((int)ccc.Tag == 0)
            {
                int checkIndex = -1;
                for (int i = 0; i < 8; i++)
                {
                    if (CheckBoxs[i]._Select)
                    {
                        checkIndex = i;
                        break;
                    }
                }
                if (checkIndex == -1) return;

                // Moves forward since nothing is removed; Current_Num is set for every element, so
                // afterwards it points at the page's last element.
                for (int i = 0; i < Definition.Pages[Definition.Pcurrent].PageElements.Count; i++)
                {
                    Definition.Pages[Definition.Pcurrent].Current_Num = i;
                    if ((int)Definition.Pages[Definition.Pcurrent].PageElements[i].ControlType == checkIndex)
                    {
                        // An empty input keeps the current size: an 80 by 30 element with width
                        // "120" and no height becomes 120 by 30 at the same Left and Top.
                        int w = string.IsNullOrEmpty(Communal_Input[0].Value) ? Definition.Pages[Definition.Pcurrent].PageElements[i].Region.Width : int.Parse(Communal_Input[0].Value);
                        int h = string.IsNullOrEmpty(Communal_Input[1].Value) ? Definition.Pages[Definition.Pcurrent].PageElements[i].Region.Height : int.Parse(Communal_Input[1].Value);
                        Definition.Pages[Definition.Pcurrent].PageElements[i].Region = new Rectangle(Definition.Pages[Definition.Pcurrent].PageElements[i].Region.Left,
                            Definition.Pages[Definition.Pcurrent].PageElements[i].Region.Top, w, h);
                        Definition.Pages[Definition.Pcurrent].PageElements[i].Field_ControlColor = colorBox.BackColor;
                        // Runs with state 0 for each changed element, then once with state 1 after
                        // the loop, before the value panels are refreshed.
                        R6_Opertion.Set_ControlSelectState(0);
                    }
                }

                R6_Opertion.Set_ControlSelectState(1);
                Definition.Pages[Definition.Pcurrent].panel_DesignArea.Invalidate();
                R6_ControlValueBox.Set_ControlValue(Definition.Select_Elements);
                R6_ControlInfo.Info_SelectControlType();
                R6_ControlInfo.Info_SelectControlPoint();
                R6_SetControlValue.SetValue();
            }

            Form_SetBatch.Form_Close();
        }
        /// <summary>
        /// 是否激活修改框
        /// </summary>
        /// <param name="state"></param>
        private void Set_InputEnable(bool state)
        {
            // The two size values are cleared whether enabling or disabling, so each new type
            // choice starts with empty inputs that mean keep current size.
            for (int i = 0; i < 2; i++)
            {
                Communal_Input[i].SetEnable(state);
                Communal_Input[i].Value = null;
            }
            bat_menu.SetItemEnable(Form_SetBatch.form_panel, 0, state);
            button_color.setEnable = state;
        }


        ConextDialog Form_SetBatch = new ConextDialog();
        /// <summary>
        /// One box per control type, indexed 0 to 7.
        /// </summary>
        private ConextCheckBox[] CheckBoxs = new ConextCheckBox[8];
        private ConextCheckBox[] Check_Oper = new ConextCheckBox[3];
        private ConextInputBox[] Communal_Input = new ConextInputBox[2];
        private ConextTextBtn button_color;
        private PanelEx colorBox;

        /// <summary>
        /// Parallel arrays, one slot per button; Show fills only id, tips and image and passes null
        /// for the rest.
        /// </summary>
        public class Button_Attribute
        {
            public string[] id;
            public string[] tips;
            public Bitmap[] image;
            public int[] point;
            public int[] spear;
            public int[] large;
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
