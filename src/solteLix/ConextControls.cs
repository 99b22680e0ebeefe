/*
 * Wraps WinForms controls for the program's dialogs and toolbars. Each wrapper creates its Label,
 * TextBox or PictureBoxEx when it is constructed, takes styling through mostly write-only
 * properties that act on that same control, and adds it to a parent only when Put or Add runs.
 * Buttons and check boxes carry an int Tag, so one handler can serve a whole row and read the
 * index from its sender. Click handlers passed in run before any state change the wrapper makes
 * itself, which lets a caller clear sibling boxes before the clicked box checks itself. A
 * borderless form with edge resizing, a bitmap-to-cursor builder and a tooltip helper complete the
 * set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace solteLix
{
    /// <summary>
    /// Read only by ConextInputBox. Normal accepts any key, Digital and Select filter keys, and
    /// Pasword masks the text.
    /// </summary>
    public enum InputMode { Normal, Digital, Pasword, Select }
    /// <summary>
    /// Sets which axis a ConextSpear line runs along.
    /// </summary>
    public enum Direction { Landscape, Portait }

    /// <summary>
    /// A borderless form. While Sizeable is true its edges can still be dragged to resize it;
    /// dialogs switch it off.
    /// </summary>
    public class ConextForm : Form
    {
        public bool Sizeable { get; set; } = true;

        protected override void WndProc(ref Message m)
        {
            // The base handler runs first; its result is replaced only when the point lies in the
            // 6 px edge band, so the rest of the form keeps normal behaviour.
            base.WndProc(ref m);
            // WM_NCHITTEST: an 6 px band along the edges answers the sizing hit-test codes.
            if (m.Msg != 0x84 || !Sizeable || FormBorderStyle != FormBorderStyle.None || WindowState != FormWindowState.Normal) return;
            // LParam packs screen X in the low 16 bits and Y in the high bits. For example,
            // 0x00C80064 gives (100, 200), which is then turned into client coordinates.
            Point p = PointToClient(new Point(m.LParam.ToInt32() & 0xffff, m.LParam.ToInt32() >> 16));
            bool left = p.X < 6, right = p.X >= ClientSize.Width - 6, top = p.Y < 6, bottom = p.Y >= ClientSize.Height - 6;
            // Corners are tested before sides. With a width of 300, p = (297, 2) is both right and
            // top, so the result is 14, the top-right sizing code; (150, 2) is top only and gives
            // 12.
            if (top) m.Result = (IntPtr)(left ? 13 : right ? 14 : 12);
            else if (bottom) m.Result = (IntPtr)(left ? 16 : right ? 17 : 15);
            else if (left) m.Result = (IntPtr)10;
            else if (right) m.Result = (IntPtr)11;
        }
    }

    /// <summary>
    /// A transparent, self-sizing text label in the dialog font, added straight to its parent.
    /// </summary>
    public class ConextLabel
    {
        /// <summary>
        /// AutoSize lets the label's width follow its text, so Put needs only a location.
        /// </summary>
        public Label Label { get; } = new Label { AutoSize = true, BackColor = Color.Transparent, Font = new Font("微软雅黑", 9, FontStyle.Regular) };
        public Color foreColor { set { Label.ForeColor = value; } }
        /// <summary>
        /// Same effect as foreColor; either name sets the text colour.
        /// </summary>
        public Color setColor { set { Label.ForeColor = value; } }
        public string Word { get { return Label.Text; } set { Label.Text = value; } }

        public void Put(Control parent, string text, Point location)
        {
            // A null text keeps any text set earlier through Word.
            if (text != null) Label.Text = text;
            Label.Location = location;
            parent.Controls.Add(Label);
        }
    }

    /// <summary>
    /// A text box whose Name (SetName) makes it findable in its parent's Controls. Digital mode
    /// takes digits only, Select digits with ',' and '-', Pasword hides the text.
    /// </summary>
    public class ConextInputBox
    {
        private InputMode mode = InputMode.Normal;
        public TextBox textBox { get; } = new TextBox { BorderStyle = BorderStyle.FixedSingle, Font = new Font("微软雅黑", 9, FontStyle.Regular) };

        public ConextInputBox()
        {
            // Control characters such as Backspace always pass. Setting Handled drops a typed
            // character, so in Digital mode "a" never reaches the box.
            textBox.KeyPress += (s, e) =>
            {
                if (char.IsControl(e.KeyChar)) return;
                if (mode == InputMode.Digital && !char.IsDigit(e.KeyChar)) e.Handled = true;
                if (mode == InputMode.Select && !char.IsDigit(e.KeyChar) && e.KeyChar != ',' && e.KeyChar != '-') e.Handled = true;
            };
        }
        /// <summary>
        /// Mode and masking are set together, so leaving Pasword mode unmasks the text again.
        /// </summary>
        public InputMode inputMode { set { mode = value; textBox.UseSystemPasswordChar = value == InputMode.Pasword; } }
        public int Length { set { textBox.MaxLength = value; } }
        public string SetName { set { textBox.Name = value; } }
        public int SetTabIndex { set { textBox.TabIndex = value; } }
        public Color FontColor { set { textBox.ForeColor = value; } }
        public Color backColor { set { textBox.BackColor = value; } }
        public bool ReadOnly { set { textBox.ReadOnly = value; } }
        public string Value { get { return textBox.Text; } set { textBox.Text = value; } }

        public void Put(Control parent, Size size, Point location)
        {
            textBox.Size = size;
            textBox.Location = location;
            parent.Controls.Add(textBox);
        }
        public void SetEnable(bool enable)
        {
            textBox.Enabled = enable;
        }
        /// <summary>
        /// Same as SetEnable under a second name.
        /// </summary>
        public void Set_Enable(bool enable)
        {
            SetEnable(enable);
        }
    }

    /// <summary>
    /// A check box drawn as a glyph label ("✓" checked, "▄" unchecked; SetName names it) and a
    /// caption. mode 0 toggles and mode 1 selects itself after the click handler has run; mode -1
    /// leaves its state to the handler.
    /// </summary>
    public class ConextCheckBox
    {
        private readonly Label glyph = new Label { AutoSize = true, BackColor = Color.Transparent, Font = new Font("微软雅黑", 9, FontStyle.Regular), Cursor = Cursors.Hand };
        private readonly Label caption = new Label { AutoSize = true, BackColor = Color.Transparent, Font = new Font("微软雅黑", 9, FontStyle.Regular), Cursor = Cursors.Hand };
        /// <summary>
        /// Kept because Set places the glyph relative to this point, 3 px lower when checked.
        /// </summary>
        private Point point;
        private bool enable = true;

        public Color fontColor { set { caption.ForeColor = value; } }
        public string SetName { set { glyph.Name = value; } }
        /// <summary>
        /// The checked state lives only in the glyph's text, so Set is the single place that
        /// changes it.
        /// </summary>
        public bool _Select { get { return glyph.Text == "✓"; } }
        /// <summary>
        /// Both CanClick and Enable stop the click handler; only Enable also greys both labels.
        /// </summary>
        public bool CanClick { get; set; } = true;
        public bool Enable
        {
            set { enable = value; caption.Enabled = value; glyph.Enabled = value; }
        }

        /// <summary>
        /// The Tag goes on both labels, so the handler reads the same index whichever one was
        /// clicked.
        /// </summary>
        public void Put(Control parent, bool selected, int tag, Point location, string text, MouseEventHandler click, int mode = 1)
        {
            point = location;
            glyph.Tag = tag;
            caption.Tag = tag;
            caption.Text = text;
            caption.Location = new Point(location.X + 16, location.Y + 2);
            // point must be assigned before this call, because Set positions the glyph from it.
            Set(selected);
            // The caller's handler runs first, then the mode acts. With mode 1, a handler that
            // unchecks the siblings is followed by checking the clicked box, which gives radio
            // behaviour. Mode 0 toggles, and any other mode, such as -1, leaves the state to the
            // handler.
            MouseEventHandler handler = (s, e) =>
            {
                if (!enable || !CanClick) return;
                click?.Invoke(s, e);
                if (mode == 0) Set(!_Select);
                else if (mode == 1 && enable) Set(true);
            };
            glyph.MouseClick += handler;
            caption.MouseClick += handler;
            parent.Controls.Add(glyph);
            // A null caption adds only the glyph, so the box can only be clicked on the glyph
            // itself.
            if (text != null) parent.Controls.Add(caption);
        }
        public void Set(bool selected)
        {
            glyph.Text = selected ? "✓" : "▄";
            glyph.Location = selected ? new Point(point.X, point.Y + 3) : point;
            glyph.ForeColor = selected ? ColorTranslator.FromHtml("#A2250D") : ColorTranslator.FromHtml("#D5D5D5");
        }
    }

    /// <summary>
    /// A text or image button made of one label, whose Tag tells buttons that share a handler apart.
    /// </summary>
    public class ConextTextBtn
    {
        /// <summary>
        /// normal is restored on MouseLeave, and hover is shown on MouseEnter.
        /// </summary>
        private Color normal = Color.FromArgb(95, 95, 95);
        private Color hover = Color.Black;
        public Label label { get; } = new Label { AutoSize = true, Font = new Font("微软雅黑", 9, FontStyle.Regular), Cursor = Cursors.Hand, BackColor = Color.Transparent };
        /// <summary>
        /// Sets both the stored normal colour and the current colour, so the new colour survives
        /// hovering.
        /// </summary>
        public Color fontColor { set { normal = value; label.ForeColor = value; } }
        public Color MenuColor { set { hover = value; } }
        public Color BackColor { set { label.BackColor = value; } }
        public bool setEnable { set { label.Enabled = value; } }

        public ConextTextBtn()
        {
            label.ForeColor = normal;
            label.MouseEnter += (s, e) => label.ForeColor = hover;
            label.MouseLeave += (s, e) => label.ForeColor = normal;
        }
        public void Put(Control parent, int tag, Point location, string text, MouseEventHandler click, Bitmap image = null, bool b7 = true, bool b8 = true)
        {
            label.Tag = tag;
            label.Text = text;
            label.Image = image;
            label.Location = location;
            // A button with an image but no text takes the image's size.
            if (image != null && text == null) label.Size = image.Size;
            label.MouseClick += click;
            parent.Controls.Add(label);
        }
    }

    /// <summary>
    /// A row of image buttons. Each Add makes one button named by its id; its Tag is its index in
    /// this menu for that parent and indexes menuEnable. A disabled button still raises Click.
    /// </summary>
    public class ConextMenuItem
    {
        private readonly List<PictureBoxEx> buttons = new List<PictureBoxEx>();
        private readonly Dictionary<PictureBoxEx, Image> images = new Dictionary<PictureBoxEx, Image>();
        private readonly ToolTip tip = new ToolTip();
        /// <summary>
        /// current is the last button entered or clicked, the one Select_Stay keeps highlighted.
        /// </summary>
        private PictureBoxEx current;
        private bool stay;
        /// <summary>
        /// Indexed by a button's per-parent index, so buttons at the same index under different
        /// parents share one entry.
        /// </summary>
        public List<bool> menuEnable = new List<bool>();
        public Color Select_backColor { get; set; } = Color.FromArgb(229, 235, 255);

        public void Add(Control parent, string name, string tips, Size size, Bitmap image, Point location, EventHandler click, bool b8, bool b9 = true)
        {
            // Counts earlier buttons already added to this parent, so indexing starts at 0 on each
            // parent. Earlier buttons have their Parent set, because each one is added to the
            // parent at the end of Add.
            int index = buttons.FindAll(b => b.Parent == parent).Count;
            PictureBoxEx button = new PictureBoxEx
            {
                Name = name,
                Tag = index,
                Size = size,
                Location = location,
                Image = image,
                SizeMode = PictureBoxSizeMode.CenterImage,
                BackColor = Color.Transparent,
                Cursor = Cursors.Hand
            };
            tip.SetToolTip(button, tips);
            // While stay is set, hovering neither moves the highlight nor clears it.
            button.MouseEnter += (s, e) => { if (!stay) { current = button; button.BackColor = Select_backColor; } };
            button.MouseLeave += (s, e) => { if (!stay) button.BackColor = Color.Transparent; };
            // Registered before the caller's handler, so current already points at this button
            // when that handler runs.
            button.Click += (s, e) => current = button;
            button.Click += click;
            images[button] = image;
            buttons.Add(button);
            // Grows only when the index is new. A second parent's button 0 reuses menuEnable[0]
            // and keeps its value.
            if (menuEnable.Count <= index) menuEnable.Add(true);
            parent.Controls.Add(button);
        }
        public void SetItemEnable(Control parent, int index, bool enable)
        {
            menuEnable[index] = enable;
            // FindLast picks the most recently added button with this parent and index.
            PictureBoxEx button = buttons.FindLast(b => b.Parent == parent && (int)b.Tag == index);
            if (button == null) return;
            Image image = images[button];
            // The greyed copy is made from the stored original each time, so enabling the button
            // again restores the original image exactly.
            button.Image = enable || image == null ? image : ToolStripRenderer.CreateDisabledImage(image);
        }
        public void Select_Stay()
        {
            // Locks the highlight on current, for example while a menu opened by that button is
            // showing.
            stay = true;
            if (current != null) current.BackColor = Select_backColor;
        }
        public void Select_Restore(Control control)
        {
            // Only the passed control's background is cleared; pass the button that Select_Stay
            // highlighted.
            stay = false;
            control.BackColor = Color.Transparent;
        }
    }

    /// <summary>
    /// A one-pixel separator line, horizontal (Landscape) or vertical (Portait).
    /// </summary>
    public class ConextSpear
    {
        public void Put(Control parent, int length, Point location, Direction direction, string name = "")
        {
            parent.Controls.Add(new PanelEx
            {
                Name = name,
                Location = location,
                Size = direction == Direction.Landscape ? new Size(length, 1) : new Size(1, length),
                BackColor = Color.FromArgb(220, 220, 220)
            });
        }
    }

    /// <summary>
    /// A palette of colour swatches, n to a row; Value is the swatch last clicked.
    /// </summary>
    public class ConextSelColor
    {
        public Color Value { get; private set; }

        public void Put(Control parent, Point location, int n, EventHandler click)
        {
            // Rows 0 to 3 are hue rows that get less saturated and darker, and row 4 is a grey
            // ramp.
            for (int row = 0; row < 5; row++)
            {
                for (int col = 0; col < n; col++)
                {
                    // Worked case with n = 10: row 4, col 3 gives 255*3/9 = 85 grey, and col 9
                    // gives 255, which is white. In row 3 the saturation is 255-150 = 105 and the
                    // value 255-120 = 135, and col 5 has a hue of 180.
                    Color color = row == 4
                        ? Color.FromArgb(255 * col / (n - 1), 255 * col / (n - 1), 255 * col / (n - 1))
                        : RptBuild.ColorHelper.HsvToRgb(new RptBuild.ColorHelper.ColorHSV(360 * col / n, 255 - row * 50, 255 - row * 40)).GetColor();
                    // The 16 px swatches on an 18 px pitch leave a 2 px gap between them.
                    PanelEx swatch = new PanelEx
                    {
                        Size = new Size(16, 16),
                        Location = new Point(location.X + col * 18, location.Y + row * 18),
                        BackColor = color,
                        Cursor = Cursors.Hand
                    };
                    // Added before the caller's handler, so Value already holds the clicked colour
                    // when that handler runs.
                    swatch.Click += (s, e) => Value = swatch.BackColor;
                    swatch.Click += click;
                    parent.Controls.Add(swatch);
                }
            }
        }
    }

    public static class ConextMouse
    {
        /// <summary>
        /// A cursor made from the image, written as a .cur stream with the given hot spot.
        /// </summary>
        public static Cursor MouseCursor(Bitmap image, int hotX, int hotY)
        {
            // Scaled to 32×32, the only size the header below describes.
            Bitmap bitmap = new Bitmap(image, 32, 32);
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // The size is 40 header bytes, plus 4096 bytes of 32-bit pixels, plus a 128-byte
                // AND mask of 32 rows of 4 bytes, which makes 4264 bytes in all.
                int maskSize = 32 * 4, size = 40 + 32 * 32 * 4 + maskSize;
                // This is the .cur file header: reserved 0, type 2 for a cursor, and one image.
                writer.Write((short)0); writer.Write((short)2); writer.Write((short)1);
                writer.Write((byte)32); writer.Write((byte)32); writer.Write((byte)0); writer.Write((byte)0);
                // The hot spot goes in the fields that an icon uses for planes and bit count. 22
                // is the data offset: a 6-byte header plus one 16-byte directory entry.
                writer.Write((short)hotX); writer.Write((short)hotY); writer.Write(size); writer.Write(22);
                // This is the BITMAPINFOHEADER. Its height is 64, twice 32, because the colour
                // bitmap and the AND mask are stacked.
                writer.Write(40); writer.Write(32); writer.Write(64); writer.Write((short)1); writer.Write((short)32);
                // Compression, image size, both resolutions, colours used and important colours
                // are all zero.
                writer.Write(0); writer.Write(0); writer.Write(0); writer.Write(0); writer.Write(0); writer.Write(0);
                byte[] mask = new byte[maskSize];
                // Rows are written bottom-up, as a DIB stores them.
                for (int y = 31; y >= 0; y--)
                {
                    for (int x = 0; x < 32; x++)
                    {
                        Color c = bitmap.GetPixel(x, y);
                        // ToArgb written as a little-endian int gives the bytes B, G, R, A, which
                        // is the DIB's 32-bit order.
                        writer.Write(c.ToArgb());
                        // Pixels below half opacity get a mask bit set, marking them see-through.
                        // Worked case: x = 10, y = 31 sets bit 0x80>>2 = 0x20 in byte 1 of mask
                        // row 0.
                        if (c.A < 128) mask[(31 - y) * 4 + x / 8] |= (byte)(0x80 >> (x % 8));
                    }
                }
                writer.Write(mask);
                // The stream is rewound so that Cursor reads from the start of the data.
                stream.Position = 0;
                return new Cursor(stream);
            }
        }
    }

    public static class TooltipTool
    {
        public static void ShowTooltip(Control control, ToolTip toolTip, string text, int duration)
        {
            // Places the tip at the control's left edge, just below its bottom.
            ShowTooltip(control, toolTip, text, 0, control.Height, duration);
        }
        public static void ShowTooltip(Control control, ToolTip toolTip, string text, int x, int y, int duration)
        {
            toolTip.Show(text, control, x, y, duration);
        }
    }
}

namespace CONTEXT
{
}
