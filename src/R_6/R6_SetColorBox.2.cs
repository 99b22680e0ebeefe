/*
 * Builds the color dialog. A hue bitmap and a brightness bitmap are drawn into picture boxes. RGB
 * readout labels, a small swatch, a row of base colors, a 50x50 preview block, two optional target
 * check boxes and two buttons follow, all added to Form_SetColor's panel before the dialog is
 * created at formXY. The mouse, paint and click handlers in the other part of this class read and
 * redraw the bitmaps and fields set up here, so Show must run before any of them fire. The mode
 * argument decides, in Accept_Click, whether the result goes to the passed control (0) or to the
 * current page element (1).
 */
using RptBuild;
using solteLix;

using System.Drawing;
using System.Windows.Forms;

namespace R_6
{
    public partial class R6_SetColorBox
    {
        ConextDialog Form_SetColor = new ConextDialog();
        ConextSelColor selColor = new ConextSelColor();

        /// <summary>
        /// The control whose BackColor Accept_Click sets directly in mode 0; mode 1 does not touch
        /// it.
        /// </summary>
        private Control Objective;

        private PictureBoxEx Select_Box, Pad_Box;
        /// <summary>
        /// Bmp_RGB is the fixed 200x150 hue image sampled when the mouse is pressed or dragged over
        /// Select_Box; Bmp_Level is the 20x150 brightness image, redrawn each time a hue is picked.
        /// </summary>
        private System.Drawing.Bitmap Bmp_RGB, Bmp_Level;
        private PanelEx Pad_Block, Color_Block, Panel_Pad, Mask_Pad;
        private Label[] Label_RGB = new Label[3];
        /// <summary>
        /// Press and Pad_Press are set on MouseDown and cleared on MouseUp on the hue and
        /// brightness areas; the MouseMove handlers do nothing while they are false.
        /// </summary>
        private bool Press = false;
        private bool Pad_Press = false;
        /// <summary>
        /// Crosshair and marker positions; at (-1,-1) the lines fall just outside the boxes until
        /// the first click.
        /// </summary>
        private Point line_point = new Point(-1, -1);
        private Point pad_point = new Point(-1, -1);

        /// <summary>
        /// Holds 0 or 1 as passed to Show; the checkBox entries are created only when it is 1, and
        /// Accept_Click reads them only in that mode.
        /// </summary>
        private int _Mode;
        private ConextCheckBox[] checkBox = new ConextCheckBox[2];


        public void Show(int mode, System.Windows.Forms.Control obj, Point formXY)
        {
            _Mode = mode;
            Objective = obj;

            PictureBoxEx pb = new PictureBoxEx()
            {
                Size = new Size(20, 20),
                Location = new Point(7, 5),
                Image = Resource.setcolor,
                BackColor = Color.Transparent
            };

            // 显示组件置顶图标及显示区域
            Form_SetColor.form_panel.Controls.Add(pb);
            new ConextLabel().Put(Form_SetColor.form_panel, "设置组件颜色", new Point(32, 6));

            Bmp_RGB = new Bitmap(200, 150);

            using (var g = Graphics.FromImage(Bmp_RGB))
            {
                for (var i = 0; i < 200; i++)
                {
                    // Hue runs across the width at saturation and value 255: column 0 gets hue 0
                    // and column 199 gets 360*199/200 = 358 by integer division, and each column
                    // is one vertical line of a single hue.
                    ColorHelper.ColorHSV model1 = new ColorHelper.ColorHSV(360 * i / 200, 255, 255);
                    ColorHelper.ColorRGB _RGB = ColorHelper.HsvToRgb(model1);
                    Color color = Color.FromArgb(255, _RGB.R, _RGB.G, _RGB.B);

                    using (Pen pen = new Pen(color, 1)) g.DrawLine(pen, i, 0, i, 150);
                }

                g.Save();
            }

            Select_Box = new PictureBoxEx()
            {
                Size = new Size(199, 149),
                Location = new Point(10, 37),
                Image = Bmp_RGB,
                BackColor = Color.Transparent
            };

            // A drag changes the color only while Press is set; the MouseUp handler below clears
            // it.
            Select_Box.MouseDown += SelectBox_MouseDown;
            Select_Box.MouseUp += (s, e) => { Press = false; };
            Select_Box.MouseMove += SelectBox_MouseMove;

            // SelectBox_Paint draws the crosshair at line_point over the bitmap.
            Select_Box.Paint += SelectBox_Paint;
            Form_SetColor.form_panel.Controls.Add(Select_Box);

            ColorHelper.ColorRGB modelcolor_white = new ColorHelper.ColorRGB(255, 255, 255);
            // The starting brightness image takes hue and saturation from white converted to HSV;
            // Get_PadColor redraws it with the hue picked later.
            ColorHelper.ColorHSV _hsv = ColorHelper.RgbToHsv(modelcolor_white);

            // 生成基于当前点的颜色线性取值（单独为用户）
            Bmp_Level = new Bitmap(20, 150);

            using (var graphics = Graphics.FromImage(Bmp_Level))
            {
                for (var j = 0; j < 150; j++)
                {
                    // Value rises down the image: row 0 gets 0 and row 149 gets 255*149/150 = 253,
                    // so the top row is the darkest.
                    ColorHelper.ColorHSV model1 = new ColorHelper.ColorHSV(_hsv.H, _hsv.S, (255 * j) / 150);
                    ColorHelper.ColorRGB _RGB = ColorHelper.HsvToRgb(model1);
                    Color color = Color.FromArgb(255, _RGB.R, _RGB.G, _RGB.B);

                    using (Pen pen = new Pen(color, 1)) graphics.DrawLine(pen, 0, j, 20, j);
                }

                graphics.Save();
            }

            // Pad_Box sits at y 0 inside Panel_Pad, so e.Y names the same row whether a mouse
            // event comes from the box or from the panel around it; both use the same handlers.
            Pad_Box = new PictureBoxEx()
            {
                Size = new Size(19, 149),
                Location = new Point(5, 0),
                Image = Bmp_Level,
                BackColor = Color.Transparent
            };

            Pad_Box.MouseDown += PanelPad_MouseDown;
            Pad_Box.MouseMove += PanelPad_MouseMove;
            Pad_Box.MouseUp += (s, e) => { Pad_Press = false; };

            Pad_Box.Paint += PanelPad_Paint;

            // Panel_Pad is 29 pixels wide around the 19-pixel Pad_Box, and PanelPad_Paint draws
            // the marker across that full width.
            Panel_Pad = new PanelEx()
            {
                Size = new Size(29, 149),
                Location = new Point(218, 37),
                BackColor = Color.Transparent

            };

            Panel_Pad.MouseDown += PanelPad_MouseDown;
            Panel_Pad.MouseMove += PanelPad_MouseMove;
            Panel_Pad.MouseUp += (s, e) => { Pad_Press = false; };

            Panel_Pad.Paint += PanelPad_Paint;
            Panel_Pad.Controls.Add(Pad_Box);

            Form_SetColor.form_panel.Controls.Add(Panel_Pad);
            // End Color RGB

            {
                string[] _ColorRGB = { "R：", "G：", "B：" };

                for (var i = 0; i < 3; i++)
                {
                    // The labels are 60 pixels apart starting at x 35 (35, 95, 155) and show 0
                    // until a color is picked.
                    Label_RGB[i] = new Label
                    {
                        AutoSize = true,
                        Location = new Point(35 + i * 60, 190),
                        Text = _ColorRGB[i] + "0",
                        Font = Definition.SYSTEM_FONT,
                        ForeColor = Color.SteelBlue
                    };

                    Form_SetColor.form_panel.Controls.Add(Label_RGB[i]);
                }

                // Small swatch beside the labels; Get_PadColor and Select_Click set it to the same
                // color as Color_Block.
                Pad_Block = new PanelEx
                {
                    Size = new Size(15, 15),
                    Location = new Point(10, 190),
                    BackColor = Color.Black
                };

                Form_SetColor.form_panel.Controls.Add(Pad_Block);
            }

            // 基础颜色块
            PictureBoxEx pb1 = new PictureBoxEx()
            {
                Size = new Size(20, 20),
                Location = new Point(7, 215),
                Image = Resource.setcolor,
                BackColor = Color.Transparent
            };

            Form_SetColor.form_panel.Controls.Add(pb1);
            new ConextLabel().Put(Form_SetColor.form_panel, "基础颜色", new Point(32, 216));

            new ConextSpear().Put(Form_SetColor.form_panel, 175, new Point(65, 222), Direction.Landscape);
            // A click in the base-color row runs Select_Click, which copies selColor.Value into
            // both swatches.
            selColor.Put(Form_SetColor.form_panel, new Point(20, 225), 12, Select_Click);

            new ConextSpear().Put(Form_SetColor.form_panel, 230, new Point(10, 318), Direction.Landscape);

            // Color_Block is the preview whose BackColor the apply button reads.
            Color_Block = new PanelEx
            {
                Size = new Size(50, 50),
                Location = new Point(10, 340),
                BackColor = Color.Black
            };

            // Mask_Pad covers all but a 5-pixel ring of Color_Block, so while it is visible the
            // color shows only as a frame; Check_Click shows it for the second check box.
            Mask_Pad = new PanelEx
            {
                Size = new Size(40, 40),
                Location = new Point(5, 5),
                BackColor = Color.WhiteSmoke
            };
            Mask_Pad.Visible = false;

            Color_Block.Controls.Add(Mask_Pad);
            Form_SetColor.form_panel.Controls.Add(Color_Block);

            if (mode == 1)
            {
                string[] back = { "背景色", "边框色" };
                var isb = false;

                for (int i = 0; i < 2; i++)
                {
                    // isb is true only for i = 0, so the first check box starts selected and the
                    // back color is the first target.
                    isb = (((i != 0) ? 0 : 1) != 0);

                    checkBox[i] = new ConextCheckBox() { fontColor = Color.FromArgb(95, 95, 95) };
                    // Check_Click and Accept_Click compare the sender's Tag against these indices
                    // 0 and 1.
                    checkBox[i].Put(Form_SetColor.form_panel, isb, i, new Point(95 + i * 65, 340), back[i], Check_Click, 1);
                }
            }

            Bitmap[] bmp2 = new Bitmap[] { Resource.ColorDialog, Resource.apply };
            string[] info = new string[] { "[      默认 ]", "[      应用 ]" };

            for (int i = 0; i < 2; i++)
            {
                PictureBoxEx pb2 = new PictureBoxEx()
                {
                    Size = new Size(20, 20),
                    Location = new Point(120 + i * 65, 374),
                    Image = bmp2[i],
                    BackColor = Color.Transparent
                };

                Form_SetColor.form_panel.Controls.Add(pb2);

                ConextTextBtn ctb = new ConextTextBtn() { fontColor = Color.FromArgb(95, 95, 95), MenuColor = Color.Black };
                // Button 0 applies a default and button 1 applies Color_Block's color;
                // Accept_Click tells them apart by Tag.
                ctb.Put(Form_SetColor.form_panel, i, new Point(110 + i * 65, 375), info[i], Accept_Click);
            }

            // Create runs last, after every control is on form_panel; the dialog is 250x402 and
            // placed at formXY.
            Form_SetColor.Create(FormStartPosition.Manual, new Size(250, 402), formXY, null, 0, true, true, 0.97, "FormDialog");
        }
    }
}
