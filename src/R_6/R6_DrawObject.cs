/*
 * Builds the bitmaps the designer shows: rulers, band strips with captions and frames, and element
 * boxes drawn from each element's own settings on the current page. Each builder makes a new
 * Bitmap, draws into it with a Graphics disposed at once, and hands the bitmap to the caller.
 * Element drawing branches on the element type, then adds border lines and a selection frame.
 * PreviewDraw_Text instead draws straight onto a preview Graphics passed in by the caller.
 */
using solteLix;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace R_6
{
    /// <summary>
    /// Draws the designer's separators, rulers, band frames and element images, and the preview's
    /// art text.
    /// </summary>
    public static class R6_DrawObject
    {
        private static readonly Color FrameColor = Color.FromArgb(170, 170, 170);
        private static readonly Color SelectColor = Color.FromArgb(247, 139, 94);
        /// <summary>
        /// Captions for band indexes 0-2, so LinBand's index must stay in that range.
        /// </summary>
        private static readonly string[] BandName = { "页头", "内容", "页尾" };

        /// <summary>
        /// 分隔线：a one-pixel line docked to an edge of the parent
        /// </summary>
        public static void Line(Control parent, DockStyle dock)
        {
            // Height 1 sets the line's thickness for Top and Bottom docks; a Left or Right dock
            // takes its thickness from Width instead.
            parent.Controls.Add(new PanelEx { Dock = dock, Height = 1, BackColor = Color.FromArgb(220, 220, 220) });
        }

        /// <summary>
        /// 工具栏分隔符
        /// </summary>
        public static void Spear(Control parent, Point location)
        {
            new ConextSpear().Put(parent, 25, location, Direction.Portait, "");
        }

        /// <summary>
        /// 垂直标尺：millimetre ticks at 96 dpi, numbered each centimetre
        /// </summary>
        public static Bitmap VRuler(int length)
        {
            return Ruler(length, true);
        }

        /// <summary>
        /// 水平标尺
        /// </summary>
        public static Bitmap HRuler(int length)
        {
            return Ruler(length, false);
        }

        private static Bitmap Ruler(int length, bool vertical)
        {
            Bitmap bitmap = vertical ? new Bitmap(20, length) : new Bitmap(length, 20);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font("微软雅黑", 7))
            {
                g.Clear(Color.White);
                // Each millimetre is 96 / 25.4 ≈ 3.78 px. So mm 5 lands at 19 with a 6 px tick,
                // and mm 10 lands at 38 with a 10 px tick and the label 1.
                for (int mm = 0; mm * 96 / 25.4 < length; mm++)
                {
                    int at = (int)Math.Round(mm * 96 / 25.4);
                    int tick = mm % 10 == 0 ? 10 : mm % 5 == 0 ? 6 : 3;
                    if (vertical) g.DrawLine(Pens.Gray, 20 - tick, at, 20, at);
                    else g.DrawLine(Pens.Gray, at, 20 - tick, at, 20);
                    // Labels count centimetres; 0 is left unlabelled.
                    if (mm % 10 == 0 && mm > 0)
                        g.DrawString((mm / 10).ToString(), font, Brushes.Gray, vertical ? new PointF(0, at + 1) : new PointF(at + 1, 0));
                }
            }
            return bitmap;
        }

        /// <summary>
        /// 栏目图像：a caption strip with the band's name at the top and a dashed frame around
        /// the area that holds elements, 20 px in from the top and bottom
        /// </summary>
        public static Bitmap LinBand(int width, int height, int band, int top, int index)
        {
            // Bitmap throws for a width or height below 1, so both are raised to at least 1.
            Bitmap bitmap = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(FrameColor) { DashStyle = DashStyle.Dash })
            {
                g.FillRectangle(new SolidBrush(Color.FromArgb(238, 238, 242)), 0, 0, width, 18);
                // Shows the band's name and vertical span: top 0 and height 200 give 页头  0 - 200.
                g.DrawString(BandName[index] + "  " + top + " - " + (top + height), Definition.SYSTEM_FONT, Brushes.Gray, 4, 1);
                // The frame runs from y 20 to height - 21, the area the mouse code's InBand lets
                // elements occupy. Height 200 gives a frame 159 px tall ending at 179.
                g.DrawRectangle(pen, 0, 20, width - 1, Math.Max(height - 41, 1));
                g.FillRectangle(new SolidBrush(Color.FromArgb(238, 238, 242)), 0, height - 3, width, 3);
            }
            return bitmap;
        }

        /// <summary>
        /// 组件图像：the element at index of the current page, drawn with its content and a frame
        /// inset 3 px; a selected element gets a coloured frame and a resize grip at the
        /// bottom-right corner
        /// </summary>
        public static Bitmap LinBox(int width, int height, int select, int controlType, int index)
        {
            // The element comes from the current page by index, but its type comes from
            // controlType, so both must describe the same element.
            Definition.PageElement element = Definition.Pages[Definition.Pcurrent].PageElements[index];
            Bitmap bitmap = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
            // Width 120 and height 30 give the inner box (3, 3, 114, 24).
            Rectangle inner = new Rectangle(3, 3, Math.Max(width - 6, 1), Math.Max(height - 6, 1));
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.FillRectangle(new SolidBrush(element.Field_BackColor), inner);
                switch ((ControlType)controlType)
                {
                    case ControlType.Control_Image:
                        if (element.Field_Img != null)
                        {
                            if (element.Field_ImgZoom == 1) g.DrawImage(element.Field_Img, inner);
                            else g.DrawImageUnscaledAndClipped(element.Field_Img, inner);
                        }
                        break;
                    case ControlType.Control_Shap:
                        // Draws the largest square glyph that fits, centred: an inner box of 44 ×
                        // 44 gives size 41, drawn at (4, 4).
                        int size = Math.Min(inner.Width, inner.Height) - 3;
                        if (size > 0)
                            new ConextDrawText().DrawFontAwesome(bitmap, Definition.shaps_type[element.Field_Shape], size, element.Field_ControlColor,
                                new Point(3 + (inner.Width - size) / 2, 3 + (inner.Height - size) / 2), false);
                        break;
                    case ControlType.Control_Dimension:
                        // A Code 128 image is drawn only when BarCode_Isdata is false and the text
                        // is not empty; otherwise the text itself is drawn.
                        if (!element.BarCode_Isdata && !string.IsNullOrEmpty(element.BarCode_Text))
                            g.DrawImage(Barcode.DrawBarcode(element.BarCode_Text, code_options.none, element.BarCode_Color), inner);
                        else
                            g.DrawString(element.BarCode_Text, Definition.SYSTEM_FONT, new SolidBrush(element.BarCode_Color), inner);
                        break;
                    case ControlType.Control_QrCode:
                        // QR elements are drawn here as the text QR followed by their content.
                        g.DrawString("QR " + element.BarCode_Text, Definition.SYSTEM_FONT, new SolidBrush(element.BarCode_Color), inner);
                        break;
                    // Every other type, including text, field, page number and calculation, draws
                    // Field_Text with its own font, colour and alignment.
                    default:
                        using (Font font = new Font(element.Field_TextFont, element.Field_TextFontSize, element.Field_TextFontStyle, GraphicsUnit.Pixel))
                            g.DrawString(element.Field_Text, font, new SolidBrush(element.Field_ControlColor), inner, Align(element.Field_Align));
                        break;
                }
                using (Pen line = new Pen(element.Field_LineColor, element.Field_LineThickness) { DashStyle = element.Field_LineType })
                {
                    bool[] box = element.Field_BoxLine;
                    // Flag 5 turns on all four sides at once; the diagonals keep their own flags.
                    bool all = box[5];
                    if (all || box[0]) g.DrawLine(line, inner.Left, inner.Bottom, inner.Right, inner.Bottom);
                    if (all || box[1]) g.DrawLine(line, inner.Left, inner.Top, inner.Right, inner.Top);
                    if (all || box[2]) g.DrawLine(line, inner.Left, inner.Top, inner.Left, inner.Bottom);
                    if (all || box[3]) g.DrawLine(line, inner.Right, inner.Top, inner.Right, inner.Bottom);
                    if (box[6]) g.DrawLine(line, inner.Left, inner.Top, inner.Right, inner.Bottom);
                    if (box[7]) g.DrawLine(line, inner.Left, inner.Bottom, inner.Right, inner.Top);
                }
                // Only select == 1 counts as selected; any other value gets the dotted grey frame.
                using (Pen frame = new Pen(select == 1 ? SelectColor : FrameColor) { DashStyle = select == 1 ? DashStyle.Solid : DashStyle.Dot })
                    g.DrawRectangle(frame, 0, 0, width - 1, height - 1);
                // The 6 px grip lies inside the 8 px corner zone that the mouse code treats as a
                // resize handle.
                if (select == 1) g.FillRectangle(new SolidBrush(SelectColor), width - 6, height - 6, 6, 6);
            }
            return bitmap;
        }

        /// <summary>
        /// Later words override earlier ones on the same axis, and unknown words are skipped.
        /// "Middle,Vertical" centres both ways, and an empty string keeps Near on both axes.
        /// </summary>
        private static StringFormat Align(string align)
        {
            StringFormat format = new StringFormat();
            foreach (string a in align.Split(','))
            {
                if (a == "Left") format.Alignment = StringAlignment.Near;
                if (a == "Middle") format.Alignment = StringAlignment.Center;
                if (a == "Right") format.Alignment = StringAlignment.Far;
                if (a == "Top") format.LineAlignment = StringAlignment.Near;
                if (a == "Vertical") format.LineAlignment = StringAlignment.Center;
                if (a == "Bottom") format.LineAlignment = StringAlignment.Far;
            }
            return format;
        }

        /// <summary>
        /// 绘制艺术字：the element's text with its text effect, placed by its alignment
        /// </summary>
        public static void PreviewDraw_Text(Definition.PageElement element, string text, Graphics g, int index)
        {
            using (Font font = new Font(element.Field_TextFont, element.Field_TextFontSize, element.Field_TextFontStyle, GraphicsUnit.Pixel))
            {
                // The drawing box is the Graphics' visible clip, so the text is placed within
                // whatever area the caller leaves visible.
                RectangleF bounds = g.VisibleClipBounds;
                // Text_Point turns the alignment into a starting point; the drawing rectangle
                // starts there but keeps the box's full size.
                Point at = Preview_Show.Text_Point(element.Field_Align, (int)bounds.Width - 1, (int)bounds.Height - 1, g, text, font);
                new ConextDrawText().printDrawString(g, text, font, element.Field_ControlColor,
                    new Rectangle(at.X, at.Y, (int)bounds.Width - 1, (int)bounds.Height - 1), element.Field_TextDirection, element.Text_Effect);
            }
        }
    }
}
