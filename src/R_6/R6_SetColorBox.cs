/*
 * Handles input for the color dialog. Pressing or dragging on the hue and brightness images
 * samples a pixel into the RGB labels and swatches, and the paint handlers draw the crosshair and
 * marker. The button handlers copy the chosen color to a control or to the current page element.
 * Get_PadColor is the shared step: picking on the hue image also redraws the brightness image for
 * that hue, so a later drag on it changes only brightness. Every field used here is created by
 * Show in the other part of the class.
 */
using RptBuild;
using solteLix;

using System;
using System.Drawing;
using System.Windows.Forms;

namespace R_6
{
    public partial class R6_SetColorBox
    {


        //color box
        private void Check_Click(object sender, EventArgs e)
        {
            // The two check boxes act as radio buttons: the one whose index equals the sender's
            // Tag is set and the other cleared.
            Control control = (Control)sender;
            for (int i = 0; i < 2; ++i)
            {
                if (i == (int)control.Tag)
                    checkBox[i].Set(true);
                else
                    checkBox[i].Set(false);
            }

            // The mask hides Color_Block's center only for the second option, so the preview shows
            // the color as a frame.
            if ((int)control.Tag == 0)
                Mask_Pad.Visible = false;
            else
                Mask_Pad.Visible = true;
        }
        private void PanelPad_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Pen _Pen = new Pen(Color.Gray, 1);
            // Horizontal marker at the last pressed row, drawn across the panel's 29-pixel width.
            g.DrawLine(_Pen, new Point(0, pad_point.Y), new Point(29, pad_point.Y));
            _Pen.Dispose();
        }
        private void PanelPad_MouseMove(object sender, MouseEventArgs e)
        {
            // The color is sampled from the brightness image only while dragging; MouseDown just
            // places the marker.
            if (Pad_Press)
            {
                pad_point = new Point(e.X, e.Y);
                Panel_Pad.Invalidate();
                Get_PadColor(1, e.X, e.Y);
            }
        }
        private void PanelPad_MouseDown(object sender, MouseEventArgs e)
        {
            Pad_Press = true;
            pad_point = new Point(e.X, e.Y);
            Panel_Pad.Invalidate();
        }
        private void SelectBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (Press)
            {
                line_point = new Point(e.X, e.Y);
                Get_PadColor(0, e.X, e.Y);
                Select_Box.Invalidate();
            }
        }
        private void SelectBox_MouseDown(object sender, MouseEventArgs e)
        {
            Press = true;
            line_point = new Point(e.X, e.Y);
            // Unlike the brightness image, a single click here already samples the color.
            Get_PadColor(0, e.X, e.Y);
            Select_Box.Invalidate();
        }
        private void SelectBox_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Pen _Pen = new Pen(Color.Gray, 1);
            // Two gray lines through line_point form a crosshair over the 200x150 hue image.
            g.DrawLine(_Pen, new Point(0, line_point.Y), new Point(200, line_point.Y));
            g.DrawLine(_Pen, new Point(line_point.X, 0), new Point(line_point.X, 150));
            _Pen.Dispose();
        }
        /// <summary>
        /// type 0 samples Bmp_RGB at (x, y) and type 1 samples column 10 of Bmp_Level at row y.
        /// Points outside the bitmap return early and leave the labels and swatches unchanged; for
        /// example, a drag to y = -3 above the image does nothing.
        /// </summary>
        private void Get_PadColor(int type, int x, int y)
        {
            Color c;

            if (type == 0)
            {
                if (x < 0 || y < 0 || x > 199 || y > 149)
                    return;
                c = Bmp_RGB.GetPixel(x, y);
            }
            else
            {
                if (y < 0 || y > 149)
                    return;
                // Only y matters here, because each row of the brightness image is one color
                // across all 20 columns.
                c = Bmp_Level.GetPixel(10, y);
            }

            Label_RGB[0].Text = "R：" + c.R.ToString();
            Label_RGB[1].Text = "G：" + c.G.ToString();
            Label_RGB[2].Text = "B：" + c.B.ToString();
            Pad_Block.BackColor = c;
            Color_Block.BackColor = c;

            if (type == 0)
            {
                // 生成基于当前点的颜色线性取值（单独为用户）
                ColorHelper.ColorRGB model1 = new ColorHelper.ColorRGB(c.R, c.G, c.B);
                // The picked hue and saturation are kept and the value ramp is redrawn with the
                // same formula as in Show, so the brightness image matches the last hue picked.
                ColorHelper.ColorHSV _hsv = ColorHelper.RgbToHsv(model1);


                using (var graphics = Graphics.FromImage(Bmp_Level))
                {
                    for (var j = 0; j < 150; j++)
                    {
                        ColorHelper.ColorHSV model2 = new ColorHelper.ColorHSV(_hsv.H, _hsv.S, (255 * j) / 150);
                        ColorHelper.ColorRGB _RGB = ColorHelper.HsvToRgb(model2);
                        Color color = Color.FromArgb(255, _RGB.R, _RGB.G, _RGB.B);

                        using (Pen pen = new Pen(color, 1)) graphics.DrawLine(pen, 0, j, 20, j);
                    }

                    graphics.Save();
                }

                ((PictureBoxEx)Pad_Box).Image = Bmp_Level;
            }
        }

        // form event
        private void FormObject_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27) // Esc 键关闭对话框
                Form_SetColor.Form_Close();
        }

        // button
        private void Select_Click(object sender, EventArgs e)
        {
            // Only the two swatches change; the RGB labels and the brightness image keep their
            // last values.
            this.Pad_Block.BackColor =
                this.Color_Block.BackColor = this.selColor.Value;
        }
        private void Accept_Click(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            Color color = Color.Transparent;

            // Tag 0 is the default button: mode 0 paints the target black and mode 1 stores a
            // transparent color. Tag 1 uses Color_Block's color in both modes.
            if ((int)control.Tag == 0)
            {
                if (_Mode == 0)
                {
                    Objective.BackColor = Color.Black;
                }
                else
                {
                    color = Color.Transparent;
                }
            }
            else
            {
                if (_Mode == 0)
                    Objective.BackColor = Color_Block.BackColor;
                else
                {
                    color = Color_Block.BackColor;
                }
            }

            if (_Mode == 1)
            {
                // Mode 1 writes into the selected element of the current page: the back color when
                // the first check box is selected, otherwise the line color.
                Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];

                if (checkBox[0]._Select)
                {
                    page.PageElements[page.Current_Num].Field_BackColor = color;
                }
                else if (checkBox[1]._Select)
                {
                    page.PageElements[page.Current_Num].Field_LineColor = color;
                }

                // After the color is stored, the design area is repainted so the element shows it.
                R6_Opertion.Set_ControlSelectState(1);
                page.panel_DesignArea.Invalidate();
            }
            // The dialog closes after either button in both modes.
            Form_SetColor.Form_Close();
        }
    }
}
