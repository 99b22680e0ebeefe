/*
 * Shows a dialog that offers three text effects, each previewed on its own panel with a checkbox
 * underneath, and writes the chosen one to the selected element of the current page. Panel clicks
 * and checkbox clicks both keep at most one box checked. The panel's Tag doubles as the effect
 * index passed to Draw_Effect and used to pick from the checkbox array. Applying stores that
 * index, or -1 when none is checked, in the element's Text_Effect and repaints the design area.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using solteLix;

namespace R_6
{
    public class R6_TextEffect
    {
        ConextDialog Form_Effect = new ConextDialog();   //窗体
        /// <summary>
        /// Preview panels; each Tag 0 to 2 is the effect type it draws.
        /// </summary>
        Panel[ ] Effect_Box = new Panel[3];
        ConextCheckBox[ ] CheckBoxs =  new ConextCheckBox[3];
        public void Show() //界面显示
        {
            PictureBoxEx conextPic = new PictureBoxEx { Size = new Size(20, 20), Location = new Point(5, 5), Image = Resource.effect, BackColor = Color.Transparent };
            Form_Effect.form_panel.Controls.Add(conextPic);

            ConextLabel conextLabel = new ConextLabel();
            conextLabel.Put(Form_Effect.form_panel, "文字特效", new Point(28, 7));

            string[] check = new string[] { "印版文字","倒影文字", "投影文字" };
            for (int i = 0; i < 3; i++)
            {
                // Panels are 130 px apart vertically, which leaves room for each checkbox at 135 +
                // i*130 just below its 100 px panel.
                Effect_Box[i] = new Panel { Size = new Size(270, 100), Location = new Point(5, 33 + (130 * i)), BackColor = Color.White, Tag = i };
                Form_Effect.form_panel.Controls.Add(Effect_Box[i]);
                Effect_Box[i].Paint += TextEffect_Paint;
                Effect_Box[i].Click += TextEffect_Click;

                CheckBoxs[i] = new ConextCheckBox { fontColor = Color.FromArgb(95, 95, 95) };
                CheckBoxs[i].Put(Form_Effect.form_panel, false, i, new Point(10, 135 + (i * 130)), check[i], Check_Click, 0);
            }

            string[] tt = new string[] { "[      应用设置 ]", "[      取消 ]" };
            Bitmap[] bitmap = new Bitmap[] { Resource.apply, Resource.Cancel_ };
            for (int i = 0; i < 2; i++)
            {
                PictureBoxEx picture = new PictureBoxEx { Size = new Size(20, 20), Location = new Point(125 + i * 95, 415), Image = bitmap[i] };
                Form_Effect.form_panel.Controls.Add(picture);

                ConextTextBtn conextTextBtn = new ConextTextBtn { fontColor = Color.FromArgb(95, 95, 95), MenuColor = Color.Black };
                conextTextBtn.Put(Form_Effect.form_panel, i, new Point(115 + i * 95, 415), tt[i], Accept_Click, null, true, true);
            }
            Form_Effect.Create(FormStartPosition.Manual, new Size(280, 440), new Point(Definition.FormPoint.X + 495, Definition.FormPoint.Y + 95), null, 0, true, true, 0.97, "FormDialog");
        }

        /** 文本特效 **/
        private void TextEffect_Click(object sender, EventArgs e)
        {
            Control PicEffect = (Control)sender;
            // Toggles the clicked panel's checkbox, then clears the other two, so at most one
            // stays selected.
            CheckBoxs[Convert.ToInt16(PicEffect.Tag)].Set(!CheckBoxs[Convert.ToInt16(PicEffect.Tag)]._Select);
            for (int i = 0; i < 3; i++)
            {
                if (!(i == Convert.ToInt16(PicEffect.Tag)))
                {
                    CheckBoxs[i].Set(false);
                }
            }
        }

        private void TextEffect_Paint(object sender, PaintEventArgs e)
        {
            Control PicEffect = (Control)sender;
            // Tag must be a boxed int because it is unboxed directly.
            Draw_Effect(PicEffect, (int)PicEffect.Tag);
        }

        /**  接受按钮  **/
        private void Accept_Click(object sender, EventArgs e)
        {
            Control picButton = (Control)sender;
            if ((int)(picButton.Tag) == 0)
            {
                // The first checked box wins; -1 is stored when none is checked.
                int a = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (CheckBoxs[i]._Select)
                    {
                        a = i;
                        break;
                    }
                }
                Definition.Page_Face cpage = Definition.Pages[Definition.Pcurrent];
                cpage.PageElements[cpage.Current_Num].Text_Effect = a;
                R6_Opertion.Set_ControlSelectState(1);
                cpage.panel_DesignArea.Invalidate();
            }
            // Both buttons close the dialog; only apply writes to the page element.
            Form_Effect.Form_Close();
        }

        /// <summary>
        /// Clears every box except the one clicked and leaves the clicked box's own state to the
        /// checkbox.
        /// </summary>
        private void Check_Click(object sender, EventArgs e)//传递控件信息
        {
            Control check = (Control)sender;
            for (int i = 0; i < 3; i++)
            {
                if (!(i == Convert.ToInt16(check.Tag)))
                {
                    CheckBoxs[i].Set(false);
                }
            }
        }

        /// <summary>
        /// Draws with CreateGraphics rather than the paint event's Graphics; type values other than
        /// 0 to 2 draw nothing.
        /// </summary>
        public void Draw_Effect(Control obj, int type) //文本特效展示
        {
            if (type == 0)
            {
                //画文字
                int i = 0;
                Brush bs = Brushes.Black; //反转字体颜色
                Brush bs1 = Brushes.Violet;
                Font font = new Font("微软雅黑", (float)Convert.ToInt16(30), FontStyle.Regular);
                Graphics g = obj.CreateGraphics();
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.White);
                string draw_String = "Report.NET 6";
                SizeF size = g.MeasureString(draw_String, font); //大小
                // Centres the text horizontally and places it a third of the way down the spare
                // height; for a 270 px panel and 250 px wide text, x = 10.
                float x = (obj.Width - Convert.ToInt16(size.Width)) / 2;//宽 
                float y = (obj.Height - Convert.ToInt16(size.Height)) / 3;//高
                // Ten black copies, each shifted one pixel left and down, build a solid edge under
                // the violet text drawn last at (x, y).
                while (i < Convert.ToInt16(10))
                {
                    g.DrawString(draw_String, font, bs, x - i, y + i);
                    i++;
                }
                g.DrawString(draw_String, font, bs1, x, y);
                g.Dispose(); font.Dispose();
            }
            if (type == 1)
            {
                Brush bs = Brushes.LightGray; //反转字体颜色
                Brush bs1 = Brushes.Black;
                Font font = new Font("微软雅黑", (float)Convert.ToInt16(30), FontStyle.Regular);
                Graphics g = obj.CreateGraphics();
                g.SmoothingMode = SmoothingMode.AntiAlias;
                string draw_String = "Report.NET 6";
                SizeF size = g.MeasureString(draw_String, font); //大小
                int x = (obj.Width - Convert.ToInt16(size.Width)) / 2;//宽 
                // Moves the origin to one text height above the panel bottom, leaving room for the
                // mirrored copy beneath.
                int y = obj.Height - Convert.ToInt16(size.Height);//高
                g.TranslateTransform(x, y);
                int ascent = font.FontFamily.GetCellAscent(font.Style);
                int lineSpace = font.FontFamily.GetLineSpacing(font.Style);
                int lineSpacePixel = Convert.ToInt16(font.GetHeight(g));
                // Converts the font's ascent from design units to pixels; multiplying before
                // dividing keeps integer precision. For example, a 40 px line whose ascent is
                // three quarters of the line spacing gives a baseline of 30.
                int baseline = lineSpacePixel * ascent / lineSpace;
                GraphicsState gs = g.Save();
                // Flipping y about the translated origin and drawing at -baseline mirrors the gray
                // text below the baseline. Restore undoes only the flip, so the black text is
                // drawn upright on the same baseline.
                g.ScaleTransform(1, -1);
                g.DrawString(draw_String, font, bs, 0, -baseline);
                g.Restore(gs);
                g.DrawString(draw_String, font, bs1, 0, -baseline);
                g.Dispose(); font.Dispose();
            }
            if (type == 2)
            {
                Graphics g = obj.CreateGraphics();
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                Font font1 = new Font("微软雅黑", 30);
                Matrix m1 = new Matrix();
                // The combined shear, half-height scale and offset slant and flatten the gray copy
                // into a cast shadow; ResetTransform then lets the violet text be drawn unchanged
                // at (0, 30).
                m1.Shear(-1.5F, 0.0F);
                m1.Scale(1, 0.5f);
                m1.Translate(130, 88);
                g.Transform = m1;
                SolidBrush sb = new SolidBrush(Color.LightGray);
                SolidBrush sb1 = new SolidBrush(Color.BlueViolet);
                string draw_String = "Report.NET 6";
                g.DrawString(draw_String, font1, sb, new PointF(0, 30));
                g.ResetTransform();
                g.DrawString(draw_String, font1, sb1, new PointF(0, 30));
                g.Dispose(); font1.Dispose(); m1.Dispose(); sb.Dispose(); sb1.Dispose();
            }
        }
    }
}
