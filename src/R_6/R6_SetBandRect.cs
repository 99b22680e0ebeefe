using solteLix;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace R_6
{
    /// <summary>
    /// 栏目设置: the heights of the current page's header, body and footer bands. The header and
    /// body grow downwards and the footer upwards from the paper's bottom edge.
    /// </summary>
    public class R6_SetBandRect
    {
        public ConextDialog Form_SetBand = new ConextDialog();
        private ConextInputBox[] Band_Input = new ConextInputBox[3];

        /// <summary>
        /// type 0 shows the dialog under the toolbar, 1 at the mouse, where the band menu was.
        /// </summary>
        public void Show(int type)
        {
            Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];
            Form_SetBand.form_panel.Controls.Add(new PictureBoxEx { Size = new Size(20, 20), Location = new Point(5, 5), Image = Resource.set_band, BackColor = Color.Transparent });
            new ConextLabel().Put(Form_SetBand.form_panel, "栏目设置", new Point(28, 7));
            string[] bandText = { "页头高度：", "内容高度：", "页尾高度：" };
            for (int i = 0; i < 3; i++)
            {
                new ConextLabel { foreColor = Color.FromArgb(150, 150, 150) }.Put(Form_SetBand.form_panel, bandText[i], new Point(10, 37 + i * 27));
                Band_Input[i] = new ConextInputBox
                {
                    inputMode = InputMode.Digital,
                    Length = 4,
                    backColor = Color.FromArgb(245, 245, 245),
                    FontColor = Color.Salmon,
                    Value = page.Band_Objects[i].Region.Height.ToString()
                };
                Band_Input[i].Put(Form_SetBand.form_panel, new Size(60, 22), new Point(80, 35 + i * 27));
            }

            string[] buttonText = { "[      应用设置 ]", "[      取消 ]" };
            Bitmap[] buttonImage = { Resource.apply, Resource.Cancel_ };
            for (int i = 0; i < 2; i++)
            {
                Form_SetBand.form_panel.Controls.Add(new PictureBoxEx { Size = new Size(20, 20), Location = new Point(25 + i * 95, 120), Image = buttonImage[i] });
                ConextTextBtn button = new ConextTextBtn { fontColor = Color.FromArgb(95, 95, 95), MenuColor = Color.Black };
                button.Put(Form_SetBand.form_panel, i, new Point(15 + i * 95, 120), buttonText[i], Accept_Click, null, true, true);
            }
            Point locate = type == 0 ? new Point(Definition.FormPoint.X + 485, Definition.FormPoint.Y + 95) : Cursor.Position;
            Form_SetBand.Create(FormStartPosition.Manual, new Size(220, 150), locate, null, 0);
        }

        /// <summary>
        /// Tag 0 applies each height the band can take and leaves the others as they were.
        /// </summary>
        private void Accept_Click(object sender, MouseEventArgs e)
        {
            if ((int)((Control)sender).Tag == 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (!string.IsNullOrEmpty(Band_Input[i].Value)) Set_BandHeight(i, int.Parse(Band_Input[i].Value));
                }
                R6_Opertion.Record();
                Definition.Pages[Definition.Pcurrent].panel_DesignArea.Invalidate();
            }
            Form_SetBand.Form_Close();
        }

        /// <summary>
        /// Gives a band of the current page a new height when it keeps its fixed 42 px plus room
        /// for a 14 px element, stays 8 px clear of the neighbouring band and still holds each of
        /// its elements 20 px inside its edges. Returns whether the height was taken.
        /// </summary>
        public static bool Set_BandHeight(int band, int height)
        {
            Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];
            Rectangle region = page.Band_Objects[band].Region;
            int top = band == 2 ? region.Bottom - height : region.Top;
            if (height < 42 + 14) return false;
            if (band < 2 && top + height > page.Band_Objects[band + 1].Region.Top - 8) return false;
            if (band == 2 && top < page.Band_Objects[1].Region.Bottom + 8) return false;
            foreach (Definition.PageElement element in page.PageElements)
            {
                if (element.Band == band && (element.Region.Top < top + 20 || element.Region.Bottom > top + height - 20)) return false;
            }
            page.Band_Objects[band].Region = new Rectangle(region.X, top, region.Width, height);
            Definition.ReportChange_Flag = true;
            return true;
        }
    }
}
