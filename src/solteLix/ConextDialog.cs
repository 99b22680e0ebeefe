/*
 * Provides WinForms building blocks for a borderless pop-up dialog: a panel, a horizontally
 * scrolling panel, a picture box and a tree view, each set up for double-buffered painting to
 * reduce flicker. ConextDialog builds its ConextForm on demand in Create. It fills the form with a
 * panel, adds a coloured close button in the top-right corner, and lets the user drag the form by
 * the panel via Win32 messages. It then shows the form modally or modelessly.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace solteLix
{
    public class PanelEx : System.Windows.Forms.Panel
    {
        public PanelEx()
        {
            // Turns on user painting, redraw on resize, transparent back colours and double
            // buffering. UpdateStyles applies them to an already created control.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
        }
    }
    public class PanelScrollEx : System.Windows.Forms.Panel
    {
        public PanelScrollEx()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams CP = base.CreateParams;
                // Adds the window style bit at creation time, so the native panel is created with
                // a horizontal scroll bar.
                CP.Style |= 0x200000;/*WS_HSCROLL */
                return CP;
            }
        }
    }
    public class PictureBoxEx : System.Windows.Forms.PictureBox
    {
        public PictureBoxEx()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
        }
    }
    public class TreeViewEx : TreeView
    {
        const int TVM_SETEXTENDEDSTYLE = 0x1100 + 44;
        const int TVM_GETEXTENDEDSTYLE = 0x1100 + 45;
        const int TVS_EX_DOUBLEBUFFER = 0x0004;
        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr wp, IntPtr lp);
        /// <summary>
        /// The extended style needs a native handle, so it is sent once the handle exists. Passing
        /// the flag as both mask and value switches on the tree view's own double buffering.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            SendMessage(base.Handle, TVM_SETEXTENDEDSTYLE,
              (IntPtr)TVS_EX_DOUBLEBUFFER, (IntPtr)TVS_EX_DOUBLEBUFFER);
            base.OnHandleCreated(e);
        }
    }
    public class ConextDialog
    {
        /// <summary>
        /// Created with the dialog object and configured later by Create; the fields below supply
        /// the font and colours that Create uses.
        /// </summary>
        public ConextForm formObject = new ConextForm();
        public PanelEx form_panel = new PanelEx();
        public Font font = new Font("微软雅黑", 9, FontStyle.Regular);
        public Color backColor = Color.White;
        public Color btnColor = Color.FromArgb(247, 139, 94);
        #region 构造函数
        public ConextDialog()
        {

        }
        #endregion

        #region 对话框
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
        /// <summary>
        /// Must be called once to build and show the form. With openMode 0 it blocks in ShowDialog
        /// until the form closes; any other value shows it and returns immediately.
        /// </summary>
        public void Create(FormStartPosition _startPosition, Size _formSize, Point _formPoint, FormClosedEventHandler _fromClosed = null,
                           int openMode = 0, bool formTop = true, bool showClose = true, double opacity = 0.97, string formName = "FormDialog")
        {
            formObject.Name = formName;
            formObject.FormBorderStyle = FormBorderStyle.None;
            formObject.StartPosition = _startPosition;
            formObject.Size = _formSize;
            formObject.Location = _formPoint;
            formObject.BackColor = backColor;
            formObject.TopMost = formTop;
            formObject.Opacity = opacity;
            formObject.ShowIcon = false;
            formObject.ShowInTaskbar = false;
            formObject.Sizeable = false;

            // One pixel shorter than the form. The panel catches mouse-down to start dragging,
            // since the borderless form has no title bar.
            form_panel.Size = new Size(formObject.Size.Width, formObject.Size.Height - 1);
            form_panel.BackColor = Color.WhiteSmoke;
            form_panel.MouseDown += new MouseEventHandler(formMove);
            formObject.Controls.Add(form_panel);
            // The close button sits 21 pixels in from the right edge. It is only attached when
            // showClose is true, though it is built either way.
            PanelEx panelExbtn = new PanelEx()
            {
                Size = new Size(18, 17),
                Location = new Point(formObject.Width - 21, 3),
                Cursor = Cursors.Hand,
                BackColor = btnColor,
            };
            panelExbtn.Click += new EventHandler(Close_Click);
            if (showClose) form_panel.Controls.Add(panelExbtn);
            Label labelClose = new Label()
            {
                AutoSize = true,
                Location = new Point(1, 0),
                Font = font,
                Text = "✕",
                Cursor = Cursors.Hand,
                ForeColor = Color.White,
                BackColor = Color.Transparent
            };
            labelClose.Click += new EventHandler(Close_Click);
            panelExbtn.Controls.Add(labelClose);
            // Attached before the form is shown, because ShowDialog does not return until the form
            // has closed. Adding a null handler leaves the event unchanged.
            formObject.FormClosed += _fromClosed;
            if (openMode == 0)
                formObject.ShowDialog();
            else
                formObject.Show();
        }
        //关闭
        public void Form_Close()
        {
            formObject.Close();
        }
        //关闭按钮
        void Close_Click(object sender, EventArgs e)
        {
            formObject.Close();
        }

        /// <summary>
        /// Left-dragging a normal-state window releases mouse capture and sends WM_NCLBUTTONDOWN
        /// (0xA1) with HTCAPTION (2). Windows then moves the form as if its title bar were dragged.
        /// </summary>
        public void formMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && formObject.WindowState == FormWindowState.Normal)
            {
                ReleaseCapture();
                SendMessage(formObject.Handle, 0xa1, 2, 0);
            }
        }
        #endregion
    }
}
