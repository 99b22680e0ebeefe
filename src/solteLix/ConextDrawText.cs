/*
 * Draws FontAwesome glyphs and text onto bitmaps or a given Graphics with GDI+, and builds a small
 * message box from such a glyph. DrawString gives printDrawString a Graphics over a bitmap.
 * printDrawString clips to the rectangle, draws an optional effect layer, draws the text in the
 * chosen colour on top, and then restores the caller's state. Draw lays the text out, either
 * wrapped inside the rectangle or one character per cell in columns. ConextMessage renders the
 * warning glyph into a bitmap the size of the icon and puts it, with a label, on a ConextDialog.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace solteLix
{
    /// <summary>
    /// FontAwesome 4.7 glyphs by name; each value is the glyph's code point in the "FontAwesome"
    /// font family.
    /// </summary>
    public class ConextFontAwesome
    {
        /// <summary>
        /// Values are cast to char when drawn, so each must fit in one UTF-16 code unit; every
        /// value shown lies below 0x10000.
        /// </summary>
        public enum Type
        {
            FileText = 0xF15C, ExclamationTriangle = 0xF071,
            Square = 0xF0C8, SquareO = 0xF096, Circle = 0xF111, CircleO = 0xF10C, Star = 0xF005,
            StarO = 0xF006, Heart = 0xF004, HeartO = 0xF08A, ArrowUp = 0xF062, ArrowDown = 0xF063,
            ArrowLeft = 0xF060, ArrowRight = 0xF061, Check = 0xF00C, Times = 0xF00D, Plus = 0xF067,
            Minus = 0xF068, Flag = 0xF024, Bookmark = 0xF02E, Certificate = 0xF0A3, Play = 0xF04B
        }
    }

    /// <summary>
    /// Holds no state, so a fresh instance per call, as ConextMessage makes, works as well as a
    /// shared one.
    /// </summary>
    public class ConextDrawText
    {
        /// <summary>
        /// Draws the glyph size px high at location, on what the bitmap already holds.
        /// </summary>
        public void DrawFontAwesome(Bitmap bitmap, ConextFontAwesome.Type icon, int size, Color color, Point location, bool flag)
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font("FontAwesome", size, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(color))
            {
                // Grayscale antialiasing, not ClearType, so the edges blend by alpha into the
                // transparent bitmap ConextMessage draws on.
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                // GenericTypographic drops the padding GDI+ adds around a string, so the glyph
                // starts close to location.
                g.DrawString(((char)(int)icon).ToString(), font, brush, location, StringFormat.GenericTypographic);
            }
        }

        public void DrawString(Bitmap bitmap, string text, Font font, Color color, Rectangle rect, int direction, int effect)
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                printDrawString(g, text, font, color, rect, direction, effect);
            }
        }

        /// <summary>
        /// direction: 1 and 2 set the text in vertical columns running left to right or right to
        /// left, anything else horizontally. effect: 0 engraved, 1 reflection, 2 shadow, anything
        /// else plain.
        /// </summary>
        public void printDrawString(Graphics g, string text, Font font, Color color, Rectangle rect, int direction, int effect)
        {
            if (string.IsNullOrEmpty(text)) return;
            // This is set before the Save, so the caller's Graphics keeps AntiAlias after the
            // Restore at the end.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            GraphicsState state = g.Save();
            // Effect copies that fall outside rect are cut off here; the caller's clip returns
            // with the last Restore.
            g.SetClip(rect);
            if (effect == 0)
            {
                // The engraved look comes from ten dark copies shifted i pixels left and down,
                // farthest first; for i = 10 the copy sits at (X-10, Y+10). The coloured text then
                // covers the nearest edge.
                using (Brush dark = new SolidBrush(Color.FromArgb(60, 60, 60)))
                    for (int i = 10; i > 0; i--)
                        Draw(g, text, font, dark, new Rectangle(rect.X - i, rect.Y + i, rect.Width, rect.Height), direction);
            }
            else if (effect == 1 || effect == 2)
            {
                float height = font.GetHeight(g);
                // A nested save, so only the transform is undone before the main text and the clip
                // from SetClip stays.
                GraphicsState plain = g.Save();
                if (effect == 1)
                {
                    // The scale applies first, then the translate: y becomes 2(Y+h) - y, a mirror
                    // about the bottom of the first line. With Y=10 and h=20 the mirror line is
                    // 30, and y=10 maps to 50.
                    g.TranslateTransform(0, 2 * (rect.Y + height));
                    g.ScaleTransform(1, -1);
                }
                else
                {
                    // Matrix calls prepend, so points pass through them in reverse order. The sum
                    // is x' = x - 0.75(y-Y) and y' = Y+h+(y-Y)/2: a half-height copy starting at
                    // the bottom of the first line and leaning left. With Y=10 and h=20, y=30 maps
                    // to y'=40 and moves 15 left.
                    Matrix m = new Matrix();
                    m.Translate(0, rect.Y + height);
                    m.Shear(-1.5f, 0);
                    m.Scale(1, 0.5f);
                    m.Translate(0, -(rect.Y + height) + height);
                    g.MultiplyTransform(m);
                }
                // The light grey layer is drawn before the coloured text, so the text covers it.
                Draw(g, text, font, Brushes.LightGray, rect, direction);
                g.Restore(plain);
            }
            // The main text is drawn for every effect value, plain ones included.
            using (Brush brush = new SolidBrush(color))
                Draw(g, text, font, brush, rect, direction);
            g.Restore(state);
        }

        /// <summary>
        /// In the vertical mode, the column pitch is the width of one full-width ideograph and each
        /// column holds floor(rect.Height / line height) characters, at least 1. With Height=100
        /// and h=20 there are 5 per column. Character 7 then goes to column 1, row 2: at X+width
        /// for direction 1, or at Right-2*width for direction 2.
        /// </summary>
        private static void Draw(Graphics g, string text, Font font, Brush brush, Rectangle rect, int direction)
        {
            if (direction != 1 && direction != 2)
            {
                // The layout rectangle makes GDI+ wrap the text inside rect.
                g.DrawString(text, font, brush, rect);
                return;
            }
            float height = font.GetHeight(g);
            float width = g.MeasureString("国", font).Width;
            int perColumn = System.Math.Max(1, (int)(rect.Height / height));
            for (int i = 0; i < text.Length; i++)
            {
                int column = i / perColumn;
                float x = direction == 1 ? rect.X + column * width : rect.Right - (column + 1) * width;
                g.DrawString(text[i].ToString(), font, brush, x, rect.Y + (i % perColumn) * height);
            }
        }
    }

    /// <summary>
    /// A message box with a warning glyph and one line of text; openMode 0 shows it modally.
    /// </summary>
    public class ConextMessage
    {
        public void Show(Point formLocation, Size formSize, Point iconLocation, Size iconSize, Color iconColor, string text, Point textLocation, int iconType, int openMode)
        {
            ConextDialog dialog = new ConextDialog();
            Bitmap icon = new Bitmap(iconSize.Width, iconSize.Height);
            new ConextDrawText().DrawFontAwesome(icon, ConextFontAwesome.Type.ExclamationTriangle, iconSize.Height, iconColor, new Point(0, 0), false);
            dialog.form_panel.Controls.Add(new PictureBoxEx { Image = icon, Size = iconSize, Location = iconLocation, BackColor = Color.Transparent });
            new ConextLabel().Put(dialog.form_panel, text, textLocation);
            // Create comes last; with openMode 0 it returns only after the dialog has closed, so
            // the controls must already be on the panel.
            dialog.Create(FormStartPosition.Manual, formSize, formLocation, null, openMode);
        }
    }
}
