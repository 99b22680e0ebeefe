/*
 * Shows a small dialog where the user drags over a 10 by 8 grid to choose a table size. It then
 * adds that many text box elements to band 1 of the current page, laid out as a grid. Mouse down
 * and move on the grid panel update px and py, repaint the grid and echo the counts in the label,
 * and the apply button reads those counts. Each cell becomes a Control_TextBox element whose edges
 * overlap its neighbours by 7 units. Afterwards the page, the control editor and the info panels
 * are refreshed and the report is marked changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace R_6
{
    public class R6_InsTable
    {
        /// <summary>
        /// The dialog hosts every control that Show builds.
        /// </summary>
        solteLix.ConextDialog Form_InsertTable = new solteLix.ConextDialog();//插入表格界面
        solteLix.ConextLabel Point_Label = new solteLix.ConextLabel();//显示文字
        /// <summary>
        /// True only between mouse down and mouse up on the grid, so moving without a held button
        /// leaves the choice unchanged.
        /// </summary>
        bool press = false;//左键是否按下
        /// <summary>
        /// px counts cells along X (shown as 行数) and py counts cells along Y (列数). They stay within
        /// 0–10 and 0–8, and zero means nothing is chosen.
        /// </summary>
        int px = 0;//行数
        int py = 0;//列数


        /// <summary>
        /// 插入表格
        /// </summary>
        public void Show()
        {
            //图片盒
            solteLix.PictureBoxEx Img = new solteLix.PictureBoxEx()
            {
                Size = new Size(20, 20),
                Location = new Point(5, 5),
                Image = Resource.intab,
                BackColor = Color.Transparent,
            };
            Form_InsertTable.form_panel.Controls.Add(Img);
            solteLix.ConextLabel Word = new solteLix.ConextLabel();
            Word.Put(Form_InsertTable.form_panel, "插入表格", new Point(28, 7));

            //插入表格区域
            solteLix.PanelEx TabPanel = new solteLix.PanelEx
            {
                Size = new Size(178, 142),
                Location = new Point(5, 33),
                BackColor = Color.White
            };
            //表格绘制
            TabPanel.Paint += new PaintEventHandler(TabBox_Paint);
            TabPanel.MouseDown += new MouseEventHandler(TabBox_MouseDown);
            TabPanel.MouseUp += new MouseEventHandler(TabBox_MouseUp);
            TabPanel.MouseMove += new MouseEventHandler(TabBox_MouseMove);
            Form_InsertTable.form_panel.Controls.Add(TabPanel);
            //显示行列
            Point_Label.foreColor = Color.FromArgb(150, 150, 150);
            Point_Label.Put(Form_InsertTable.form_panel, "行数：" + px.ToString() + "    列数：" + py.ToString(), new Point(5, 180));

            string[] strArray = new string[] { "[      应用设置 ]", "[      取消 ]" };
            Bitmap[] imgArray = new Bitmap[] { Resource.apply, Resource.Cancel_ };
            for (int i = 0; i < 2; i++)
            {
                //按钮图片
                solteLix.PictureBoxEx Img2 = new solteLix.PictureBoxEx()
                {
                    Size = new Size(20, 20),
                    Location = new Point(35 + i * 95, 210),
                    Image = imgArray[i],
                };
                Form_InsertTable.form_panel.Controls.Add(Img2);
                //按钮
                solteLix.ConextTextBtn ImgBtn = new solteLix.ConextTextBtn
                {
                    fontColor = Color.FromArgb(95, 95, 95),
                    MenuColor = Color.Black,
                };
                ImgBtn.Put(Form_InsertTable.form_panel, i, new Point(25 + i * 95, 210), strArray[i], new MouseEventHandler(Accept_Click), null, true, true);
            }

            // The dialog opens at a position offset from Definition.FormPoint, sized 188 by 235 to
            // hold the controls placed above.
            Form_InsertTable.Create(FormStartPosition.Manual, new Size(188, 235), new Point(Definition.FormPoint.X + 455, Definition.FormPoint.Y + 95), null, 0, true, true, 0.97, "FormDialog");
        }
        //////////////////////////表格绘制/////////////////////////
        private void TabBox_MouseUp(object sender, MouseEventArgs e)
        {
            press = false;
        }
        private void TabBox_MouseDown(object sender, MouseEventArgs e)
        {
            Control cont = (Control)sender;
            press = true;
            // Cells sit 18 pixels apart, and rounding up counts the cell under the pointer: X = 40
            // gives 40 / 18 ≈ 2.22, so px = 3, while X = 0 gives 0.
            px = (int)Math.Ceiling((double)e.X / 18);
            // Dragging past the grid or to the left of it yields counts outside the range. These
            // are clamped to 10 and 0 here, and to 8 and 0 for py.
            px = px > 10 ? 10 : (px < 0 ? 0 : px);
            py = (int)Math.Ceiling((double)e.Y / 18);
            py = py > 8 ? 8 : (py < 0 ? 0 : py);
            Point_Label.Word = "行数：" + px.ToString() + "    列数：" + py.ToString();
            cont.Invalidate();
        }
        private void TabBox_MouseMove(object sender, MouseEventArgs e)
        {
            Control cont = (Control)sender;
            if (press)
            {
                // The same rounding and clamping as on mouse down keep the chosen block following
                // the pointer while the button is held.
                px = (int)Math.Ceiling((double)e.X / 18);
                px = px > 10 ? 10 : (px < 0 ? 0 : px);
                py = (int)Math.Ceiling((double)e.Y / 18);
                py = py > 8 ? 8 : (py < 0 ? 0 : py);
                Point_Label.Word = "行数：" + px.ToString() + "    列数：" + py.ToString();
                cont.Invalidate();
            }
        }
        /// <summary>
        /// Draws all 10 by 8 cells in grey as 15-pixel squares at 18-pixel spacing. It then redraws
        /// the first px by py of them in salmon, so the chosen block stands out.
        /// </summary>
        private void TabBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Pen pen = new Pen(Color.FromArgb(210, 210, 210), 1);
            for (int row = 0; row < 10; row++)
            {
                for (int cols = 0; cols < 8; cols++)
                {
                    e.Graphics.DrawRectangle(pen, new Rectangle(row * 18, cols * 18, 15, 15));
                }
            }
            pen.Dispose();
            pen = new Pen(Color.Salmon, 1);
            for (int row = 0; row < px; row++)
            {
                for (int cols = 0; cols < py; cols++)
                {
                    e.Graphics.DrawRectangle(pen, new Rectangle(row * 18, cols * 18, 15, 15));
                }
            }
            pen.Dispose();
        }

        private void Accept_Click(object sender, EventArgs e)
        {
            Control cont = (Control)sender;
            // Tag 0 is the apply button; any other tag, here the cancel button, only closes the
            // dialog.
            if ((int)cont.Tag == 0)
            {
                // With no rows or columns chosen, the dialog closes without adding anything.
                if (px == 0 || py == 0)
                {
                    Form_InsertTable.Form_Close();
                    return;
                }
                if (Definition.Pages[Definition.Pcurrent].PageElements.Count > 0)
                {
                    R6_Opertion.Set_ControlSelectState(0);
                }
                // The width shares the paper width inside the margins among px cells that overlap
                // by 7. For 700 usable and px = 3, (700 + 14) / 3 = 238, so cells start at 0, 231
                // and 462 past the left margin and the last ends at 700.
                int widths = (int)Math.Floor((double)(Definition.Pages[Definition.Pcurrent].Paper_Area.Width - Definition.Pages[Definition.Pcurrent].Paper_Margin[0] - Definition.Pages[Definition.Pcurrent].Paper_Margin[2] + (px - 1) * 7) / px);
                // The height does the same within band 1, keeping 20 units at top and bottom.
                // Height 240 and py = 2 give (200 + 7) / 2 = 103 after flooring, with rows at Top
                // + 20 and Top + 116.
                int heights = (int)Math.Floor((double)(Definition.Pages[Definition.Pcurrent].Band_Objects[1].Region.Height - 40 + (py - 1) * 7) / py);
                int xpoint;
                int ypoint;
                int count = 0;
                for (int pxx = 0; pxx < px; pxx++)
                {
                    for (int pyy = 0; pyy < py; pyy++)
                    {
                        xpoint = Definition.Pages[Definition.Pcurrent].Paper_Margin[0] + pxx * widths - 7 * pxx;
                        ypoint = Definition.Pages[Definition.Pcurrent].Band_Objects[1].Region.Top + 20 + pyy * heights - 7 * pyy;

                        // Cells are added column by column, with pxx outer and pyy inner. Each
                        // gets a fresh Id from the current time and a GUID, plus the first four
                        // box lines turned on.
                        Definition.Pages[Definition.Pcurrent].PageElements.Add(new Definition.PageElement()
                        {
                            Region = new Rectangle(xpoint, ypoint, widths, heights),//矩形范围
                            Id = DateTime.Now.ToString() + " " + Definition.Get_Guid(),
                            ControlType = ControlType.Control_TextBox,//类型
                            Band = 1,
                            Field_BoxLine = new bool[] { true, true, true, true, false, false, false, false },//间距线
                        });
                        //设置当前自己位置
                        count = Definition.Pages[Definition.Pcurrent].PageElements.Count - 1;
                        // Each new element becomes the current one and is added to the page list.
                        // After the loop, the last element added is still current when select
                        // state 1 is set.
                        Definition.Pages[Definition.Pcurrent].Current_Num = count;
                        R6_Opertion.Set_ControlSelectState(0);
                        R6_PageListManage.AddItem(1, 0);
                    }
                }

                R6_Opertion.Set_ControlSelectState(1);
                Definition.Pages[Definition.Pcurrent].panel_DesignArea.Invalidate();
                R6_ControlValueBox.Set_ControlValue(ControlType.Control_TextBox);
                R6_ControlInfo.Info_SelectControlType();
                R6_ControlInfo.Info_SelectControlPoint();
                R6_SetControlValue.SetValue();
                Definition.ReportChange_Flag = true;//设置报表改变标记
            }
            Form_InsertTable.Form_Close();
        }
    }
}
