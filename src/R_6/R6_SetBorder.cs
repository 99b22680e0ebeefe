/*
 * Shows a small dialog of eight border-line icons and toggles the matching border flag on the
 * current page's current element. Show nests each icon in two panels, loads its bitmap from
 * resources table_1 to table_8, and wires hover and click handlers. The icon's Tag, 0 to 7, is the
 * flag index that Set_LineBorder toggles before it repaints. The close callback given to Create
 * clears Definition.SetBorder.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using solteLix;
using System.Resources;

namespace R_6
{
    public class R6_SetBorder
    {
        public ConextDialog Form_SetBorder = new ConextDialog();

        /// <summary>
        /// The outer cell is 28 by 28 and the inner panel two pixels smaller at (1, 1), so
        /// colouring both on hover leaves a one-pixel gold frame around a pale fill.
        /// </summary>
        private PanelEx[] panel_Type = new PanelEx[8];
        private PanelEx[] panel_Coat = new PanelEx[8];
        private Bitmap[] bmp = new Bitmap[8];

        /// <summary>
        /// 显示边框线选择对话框
        /// </summary>
        public void Show()
        {
            PictureBoxEx show_image = new PictureBoxEx()
            {
                Size = new Size(20, 20),
                Location = new Point(5, 10),
                Image = Resource.table_s
            };

            //信息框的图标

            show_image.BackColor = Color.Transparent;

            //消息点击的为图片内容
            Form_SetBorder.form_panel.Controls.Add(show_image);
            (new ConextLabel()).Put(Form_SetBorder.form_panel, "设置边框线类型", new Point(30, 12));
            ResourceManager rs = Resource.ResourceManager;
            for (int i = 0; i < 8; i++)
            {
                panel_Coat[i] = new PanelEx()
                {
                    Size = new Size(28, 28),
                    Location = new Point(15 + i * 30, 38)
                };
                panel_Coat[i].BackColor = Color.Transparent;

                panel_Type[i] = new PanelEx()
                {
                    Size = new Size(panel_Coat[i].Width - 2, panel_Coat[i].Height - 2),
                    Location = new Point(1, 1)
                };
                panel_Type[i].BackColor = Color.Transparent;

                // Resource names are one-based while i is zero-based, so i = 0 loads table_1; as
                // Bitmap yields null for a missing or non-bitmap resource.
                bmp[i] = rs.GetObject("table_" + (i + 1).ToString()) as Bitmap;

                // The hover handlers reach both panels through Parent and Parent.Parent, so this
                // icon must stay directly inside panel_Type, which sits inside panel_Coat.
                PictureBoxEx picture_Type = new PictureBoxEx()
                {
                    Size = new Size(20, 20),
                    Location = new Point(4, 4),
                    Image = bmp[i],
                    Cursor = Cursors.Hand,
                    Tag = i
                };
                picture_Type.MouseEnter += SetBorderType_MouseEnter;
                picture_Type.MouseLeave += SetBorderType_MouseLeave;
                picture_Type.Click += SetBorderType_Click;
                panel_Type[i].Controls.Add(picture_Type);

                panel_Coat[i].Controls.Add(panel_Type[i]);
                Form_SetBorder.form_panel.Controls.Add(panel_Coat[i]);
            }

            // Escape on the dialog form closes it, and Create receives Form_Close to run when the
            // dialog closes.
            Form_SetBorder.formObject.KeyPress += FormObject_KeyPress;
            Form_SetBorder.Create(FormStartPosition.Manual, new Size(260, 70), new Point(Definition.FormPoint.X + 810, Definition.FormPoint.Y + 95), Form_Close, 1);
        }
        /// <summary>
        /// 关闭窗体时激活
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Form_Close(object sender, EventArgs e)
        {
            Definition.SetBorder = false;
        }
        /// <summary>
        /// 按下ESC键即关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormObject_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Escape.
            if (e.KeyChar == (char)27)
                Form_SetBorder.Form_Close();
        }
        /// <summary>
        /// 鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetBorderType_MouseLeave(object sender, EventArgs e)
        {
            PictureBoxEx show_image = (PictureBoxEx)sender;
            show_image.Parent.Parent.BackColor = Color.Transparent;
            show_image.Parent.BackColor = Color.Transparent;
        }
        /// <summary>
        /// 鼠标靠近
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetBorderType_MouseEnter(object sender, EventArgs e)
        {
            PictureBoxEx show_image = (PictureBoxEx)sender;
            show_image.Parent.Parent.BackColor = Color.FromArgb(229, 195, 101);
            show_image.Parent.BackColor = Color.FromArgb(229, 235, 255);
        }
        /// <summary>
        /// 点击边框样式时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetBorderType_Click(object sender, EventArgs e)
        {
            PictureBoxEx p = (PictureBoxEx)sender;
            Set_LineBorder((int)p.Tag);
        }
        /// <summary>
        /// 设置边框线类型
        /// </summary>
        /// <param name="type"></param>
        public static void Set_LineBorder(int type)
        {
            Definition.Page_Face Cp = Definition.Pages[Definition.Pcurrent];
            // Field_BoxLine needs at least eight entries, since type 5 can clear indices 0 to 7.
            Cp.PageElements[Cp.Current_Num].Field_BoxLine[type] = !Cp.PageElements[Cp.Current_Num].Field_BoxLine[type];
            // Turning flag 5 off clears all eight flags, while turning it on changes nothing else;
            // e.g. with flags 1 and 5 set, clicking icon 5 leaves every flag false.
            if (type == 5)
            {
                if (!Cp.PageElements[Cp.Current_Num].Field_BoxLine[type])
                {
                    for (int i = 0; i < 8; i++) Cp.PageElements[Cp.Current_Num].Field_BoxLine[i] = false;
                }
            }
            R6_Opertion.Set_ControlSelectState(1);
            Cp.panel_DesignArea.Invalidate();
            // Marks the report as changed after any toggle, including one that is later reversed.
            Definition.ReportChange_Flag = true;
        }
    }
}
