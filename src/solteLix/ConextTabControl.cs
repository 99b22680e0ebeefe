/*
 * Builds a tab strip with a menu button, per-tab close marks and drag-to-reorder, inside a host
 * control passed to Put. Tab names are queued with AddItem, and Put then builds the whole panel
 * from them. After that, NewItem, DeleteItem, ItemSwap and setSelect change the tabs. They keep
 * three lists (texts, content panels and label widths/names) in step by position, and Arrangement
 * renames and re-places every label so that label "Item_i" and its Tags match position i. The host
 * learns about changes through the three handlers handed to Put, which are also called directly
 * with null arguments. The public fields source, destination, deleteTag, deletePoint and delete
 * carry data to and from those handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace solteLix
{
    public class ConextTabControl : UserControl
    {
        /// <summary>
        /// Win32 mouse_event, used once to inject a left-button release (0x0004) when a drag
        /// starts.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int mouse_event(int dwFlags, int dx, int dy,
                                     int cButtons, int dwExtraInfo);

       
        /// <summary>
        /// When false, DeleteItem returns at once, so neither the close mark nor a direct call
        /// removes a tab.
        /// </summary>
        public bool CanDelete = true;
        /// <summary>
        /// When false, pressing a tab never starts a drag.
        /// </summary>
        public bool CanMove = true;
        /// <summary>
        /// Alpha from 0 to 255 written into every pixel of the drag image; 195 is about 76% opaque.
        /// </summary>
        public int moveOpacity { get; set; } = 195;
        /// <summary>
        /// Alpha of the tinted mask that ImageTransparent paints over the part of the drag image
        /// below the title row.
        /// </summary>
        public int moveMaskOpacity { get; set; } = 105;

        public Color tabControlColor { get; set; } = Color.FromArgb(41, 57, 86);
        public Font tabFont { get; set; } = new Font("微软雅黑", 9, FontStyle.Regular);
        public Color selectColor { get; set; } = Color.FromArgb(255, 242, 157);
        public Color selectFontColor { get; set; } = Color.Black;
        /// <summary>
        /// Static, so the nested panelContent constructor can read it without an instance; a change
        /// applies to panels created by every instance afterwards.
        /// </summary>
        public static Color tabContentColor { get; set; } = Color.FromArgb(252, 252, 252);
        public Color tabColor { get; set; } = Color.FromArgb(54, 78, 111);
        public Color tabFontColor { get; set; } = Color.White;
        /// <summary>
        /// Position of the highlighted tab. Put reads it while building, so a value set before Put
        /// picks the first tab shown.
        /// </summary>
        public int selectIndex { get; set; } = 0;
        /// <summary>
        /// Holds the destination of the last ItemSwap and is never reset here.
        /// </summary>
        public int swap { get; set; } = 0;
        public Color tabMoveColor { get; set; } = Color.FromArgb(91, 113, 153);
        public Color tabFlagColor { get; set; } = Color.FromArgb(163, 163, 163);
        public Color tabFlagMoveColor { get; set; } = Color.FromArgb(230, 230, 230);
        /// <summary>
        /// When true, each label gets a visible 17-pixel close mark docked right, with matching
        /// right padding; "×" shows on the selected and hovered tabs. Put and NewItem read it when
        /// they build labels.
        /// </summary>
        public bool tabCloseFlag { get; set; } = false;
        /// <summary>
        /// Tab texts by position. Items, panelContents and itempoints are parallel: entry i belongs
        /// to the label named "Item_i" whose Tag and close-mark Tag are i.
        /// </summary>
        private List<string> Items = new List<string>();
        private PanelEx TabBox;
        private List<panelContent> panelContents = new List<panelContent>();
        /// <summary>
        /// This instance's tab widths and names.
        /// </summary>
        private List<Itempoint> itempoints = new List<Itempoint>();
        /// <summary>
        /// Holds the translucent drag image and where it is painted on TabBox; starts with an empty
        /// rectangle and no image, so Paint draws nothing.
        /// </summary>
        private DraggableObject draggableObject = new Draggable(new Rectangle(), null);
        private bool Is_Dragging = false ;
        /// <summary>
        /// Offset of the pointer inside the pressed label, subtracted from later pointer positions
        /// so the image keeps its grip point.
        /// </summary>
        private Point mark_mouse = new Point(0, 0);
        private ContextMenuStrip ItemMenu = new ContextMenuStrip();
        /// <summary>
        /// Both are -1 unless ItemSwap ran during the current drop, so the swap handler can tell a
        /// real move from a drop in place.
        /// </summary>
        public int source = -1;
        public int destination = -1;
        /// <summary>
        /// Read after the delete handler runs; the handler can set it to false to keep the tab.
        /// Nothing here sets it back to true.
        /// </summary>
        public bool delete = true;
        /// <summary>
        /// Position of the tab whose close mark was clicked, set just before the delete handler is
        /// called.
        /// </summary>
        public int deleteTag = 0;
        /// <summary>
        /// X of that tab's label inside the title row, set at the same time.
        /// </summary>
        public int deletePoint = 0;

        /// <summary>
        /// Position of the last tab, or -1 when there are none.
        /// </summary>
        public int NewRecord
        {
            get { return Items.Count - 1 ; }
        }
        public ConextTabControl()
        {

        }
        /// <summary>
        /// Wraps the filled panel that holds one tab's page; it starts hidden and is shown only
        /// while its tab is selected.
        /// </summary>
        private class panelContent
        {
            public PanelEx content;
            public panelContent(string n)
            {
                content = new PanelEx()
                {
                    Dock = DockStyle.Fill,
                    BackColor = tabContentColor,
                    Visible = false,
                    Name = n
                };
            }
        }
        /// <summary>
        /// Width is used to lay labels out left to right; name is the label's current Name, used to
        /// find it in the title row.
        /// </summary>
        private class Itempoint
        {
            public int width;
            public string name;
            public Itempoint(int w, string n)
            {
                width = w;
                name = n;
            }

        }
        /// <summary>
        /// Host handlers from Put. They are attached to each label's DockChanged and Validated
        /// events and are also invoked directly: getIndex on select and on new tab, swap after each
        /// drop, delete before a close.
        /// </summary>
        private EventHandler Add_getIndex;
        private EventHandler Add_swapIndex;
        private EventHandler Delete_Index;
        /// <summary>
        /// Empties the three lists and TabBox's children; TabBox itself stays, so the menu and a
        /// new Put must start from AddItem again.
        /// </summary>
        public void TabControl_Return()
        {
            Items.Clear();
            panelContents.Clear();
            itempoints.Clear();
            TabBox.Controls.Clear();
        }
        /// <summary>
        /// Builds TabBox from the names already in Items, so AddItem calls must come first. It adds
        /// Container with one hidden page per item, the 2-pixel Spear, then Title with the labels
        /// and menu button, and finally places TabBox inside obj.
        /// </summary>
        public void Put(Control obj, Size size, Point point, EventHandler getIndex, EventHandler swapIndex, EventHandler deleteIndex, DockStyle dockStyle = DockStyle.None)
        {
                   
            Add_getIndex = getIndex;
            Add_swapIndex = swapIndex;
            Delete_Index = deleteIndex;

            TabBox = new PanelEx
            {
                Size = size,
                Location = point,
                Dock = dockStyle,
                BackColor = tabControlColor
            };
            TabBox.MouseMove += TabBox_MouseMove;
            TabBox.MouseUp += TabBox_MouseUp;
            TabBox.Paint += TabBox_Paint;

            PanelEx Container = new PanelEx
            {
                Dock = DockStyle.Fill,
                BackColor = Color.Transparent,
                Name = "Container"
            };
            TabBox.Controls.Add(Container);
          

            // Page i is named "Content_i"; DeleteItem finds pages by this name.
            for (int a = 0; a < Items.Count; a++)
            {
                panelContents.Add(new panelContent("Content_" + a.ToString()));
                Container.Controls.Add(panelContents[a].content);
            }
            PanelEx Spear = new PanelEx
            {
                Dock = DockStyle.Top,
                Height = 2,
                BackColor = selectColor,
                Name = "Spear"
            };
            TabBox.Controls.Add(Spear);

            PanelEx Title = new PanelEx
            {
                Dock = DockStyle.Top,
                Name = "Title"
            };
            

            // Labels start at x=2 with a 2-pixel gap. With widths 60 and 80 they sit at 2 and 64.
            int position = 2;
            int height = 0;
            for (int a = 0; a < Items.Count; a++)
            {
                Label label = new Label
                {
                    AutoSize = true,
                    Location = new Point(position, 0),
                    Text = Items[a],
                    Font = tabFont,
                    BackColor = tabColor,
                    ForeColor = tabFontColor,
                    Padding = new Padding(3, 3, 0, 3),
                    Tag = a,
                    Name = "Item_" + a.ToString()
                };
                label.Click += Label_Click;
                label.MouseEnter += Label_MouseEnter;
                label.MouseLeave += Label_MouseLeave;
                label.MouseDown += Label_MouseDown;
                // The host handlers ride on these label events; the code below calls the same
                // handlers directly rather than raising the events.
                label.DockChanged += getIndex;
                label.Validated += swapIndex;

                // Close mark, docked right inside its label. It carries the same Tag as the label,
                // which the hover and click handlers read.
                Label label_flag = new Label
                {
                    AutoSize = false ,
                    Width = 17 ,
                    Dock = DockStyle.Right,
                    ForeColor = tabFlagColor ,
                    Font = new Font("" , 14 , FontStyle.Regular) ,
                    Text = null ,
                    TextAlign =  ContentAlignment.MiddleCenter ,
                    Visible = false,
                    Tag = a
                }
                    ;
                label_flag.Click += LabelFlag_Click;
                label_flag.MouseEnter += Label_flag_MouseEnter;
                label_flag.MouseLeave += Label_flag_MouseLeave;



                label.Controls.Add(label_flag);
                height = label.Height;
                // Right padding starts at 0 and grows by 17 when the close mark is shown; a 0
                // becomes 3. So labels get 3 pixels without a mark and 17 with one.
                int padding_width = label.Padding.Right;
                if (tabCloseFlag) {
                    label_flag.Visible = true;
                    padding_width += 17;
                    if(a==selectIndex)label_flag.Text = "×";
                }
                    
                padding_width = padding_width == 0 ? 3 : padding_width;
                label.Padding = new Padding(3, 3, padding_width, 3);

                // Only the starting tab gets the selected colours and a visible page; every other
                // page stays hidden.
                if (a == selectIndex)
                {
                    label.BackColor = selectColor;
                    label.ForeColor = selectFontColor;
                    panelContents[a].content.Visible = true;
                }
                Title.Controls.Add(label);
                // Width is read after the padding change, so the stored width already includes
                // room for the close mark.
                itempoints.Add(new Itempoint(label.Width, label.Name));
                position += label.Width + 2;
            }
            // All labels share the same font and padding, so the last label's height sizes the
            // row.
            Title.Height = height;
            // Right-docked button whose glyph, on mouse down, opens ItemMenu listing every tab.
            PanelEx MenuBtn = new PanelEx
            {
                Dock = DockStyle.Right,
                Width = 25,
                BackColor = tabMoveColor,
            };
            Label MenuBtn_Item = new Label()
            {
                Dock = DockStyle.Fill,
                Font = new Font("", 9, FontStyle.Regular),
                ForeColor = tabFontColor ,
                TextAlign = System.Drawing.ContentAlignment.TopRight,
                BackColor = Color.Transparent,
                Text = "◣"
            };
            MenuBtn.Controls.Add(MenuBtn_Item);
            MenuBtn_Item.MouseDown += MenuBtn_MouseDown;
            Title.Controls.Add(MenuBtn);

            TabBox.Controls.Add(Title);
            ItemMenu.ShowImageMargin = false;
            ItemMenu.Font = tabFont;
            obj.Controls.Add(TabBox);
        }
        /// <summary>
        /// The mark is a child of the label, so moving onto it fires the label's MouseLeave. This
        /// handler and the next restore or clear the hover colour on the parent label. The selected
        /// tab is left alone.
        /// </summary>
        private void Label_flag_MouseLeave(object sender, EventArgs e)
        {
            Control control_ = (Control)sender;            
            if (!((int)control_.Tag == selectIndex))
            {
                control_.Parent.BackColor = tabColor;
                if(tabCloseFlag)control_.Text = null;
            }
        }
        private void Label_flag_MouseEnter(object sender, EventArgs e)
        {
            Control control_ = (Control)sender;            
            if (!((int)control_.Tag == selectIndex))
            {
                control_.Parent.BackColor = tabMoveColor;
                if(tabCloseFlag)control_.Text = "×";
            }
        }

        /// <summary>
        /// Records which tab and where, lets the host react through the delete handler, then
        /// deletes only if the handler left delete set to true.
        /// </summary>
        private void LabelFlag_Click(object sender, EventArgs e)
        {
            Control control_ = (Control)sender;
            deleteTag = (int)control_.Tag;
            deletePoint = control_.Parent.Location.X;
            Delete_Index(null, null);
            if (delete)DeleteItem((int)control_.Tag);
        }

        /// <summary>
        /// Restores the idle colour of a non-selected tab and hides its "×". The selected tab keeps
        /// its look.
        /// </summary>
        private void Label_MouseLeave(object sender, EventArgs e)
        {
            Control control_ = (Control)sender;
            if (!((int)control_.Tag == selectIndex))
            {
                control_.BackColor = tabColor;
                if(tabCloseFlag)control_.Controls[0].Text = null;
            }
        }

        /// <summary>
        /// Hover highlight for non-selected tabs, showing the close mark in the lighter hover
        /// colour.
        /// </summary>
        private void Label_MouseEnter(object sender, EventArgs e)
        {

            Control control_ = (Control)sender;
            if (!((int)control_.Tag == selectIndex))
            {

                control_.BackColor = tabMoveColor;
                if (tabCloseFlag) {
                    control_.Controls[0].Text = "×";
                    control_.Controls[0].ForeColor = tabFlagMoveColor;
                } 

            }

        }

        private void Label_Click(object sender, EventArgs e)
        {
            Control control_ = (Control)sender;
            setSelect((int)control_.Tag);

        }
        /// <summary>
        /// A drag starts only on the already-selected tab, while no drag is running. The first
        /// press on another tab only selects it, through Click.
        /// </summary>
        private void Label_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            Control control_ = (Control)sender;
            if (!CanMove)return;
            if (selectIndex == (int)control_.Tag && !Is_Dragging)
            {
                mark_mouse = e.Location;
                draggableObject.Setimage = getControl_Image(control_);
                // The image starts where the tab is, so a release without a move drops it in place.
                draggableObject.Region = new Rectangle(control_.Parent.Location.X, 0, TabBox.Width, TabBox.Height);

                // Snapshots the whole TabBox as its background, then hides every child. While
                // dragging, the user sees a still picture, and TabBox, not a label, receives the
                // mouse events.
                Bitmap image = new Bitmap(TabBox.Width, TabBox.Height);
                TabBox.DrawToBitmap(image, TabBox.ClientRectangle);

                foreach (Control item in TabBox.Controls)
                {
                    item.Visible = false;
                }
                TabBox.BackgroundImage = image;
                TabBox.Invalidate();

                // The injected button release ends the label's mouse capture, so the following
                // moves and the release are reported to TabBox.
                mouse_event(0x0004, Cursor.Position.X, Cursor.Position.Y, 0, 0);
                
                Is_Dragging = true;
            }
        }

        /// <summary>
        /// Ends a drag, restores the real controls, then decides from the image's left edge
        /// (Region.X) whether to move the selected tab.
        /// </summary>
        private void TabBox_MouseUp(object sender, MouseEventArgs e)
        {
            Control control_ = (Control)sender;
            source = -1 ;
            destination = -1 ;

            Is_Dragging = false;
            TabBox.Controls["Title"].Visible = true;
            TabBox.Controls["Spear"].Visible = true;
            // Every remaining child except pages is shown again, including Container; only the
            // selected page is made visible after.
            foreach (Control item in TabBox.Controls)
            {
                if(!item.Name.Contains("Content_") && item.Name != "Title" && item.Name != "Spear")
                    item.Visible = true;
            }
            panelContents[selectIndex].content.Visible = true;
            TabBox.BackgroundImage = null ;
            // Walks the labels in collection order, which after swaps can differ from screen
            // order; each branch breaks after at most one swap.
            foreach (Control item in TabBox.Controls["Title"].Controls)
            {
                if (item.Name.Contains("Item_"))
                {
                    Point point = item.Location;
                    
                    Rectangle rectangle = new Rectangle(point.X, 0, item.Width, item.Height);
                    // Example: labels at 2 (width 60) and 64 (width 80) and an image edge at 70.
                    // The edge is inside the second label, so the selected tab swaps with position
                    // 1.
                    if (rectangle.Contains(draggableObject.Region.X, 0))
                    {
                        if (!(selectIndex == (int)item.Controls[0].Tag))
                        {

                            ItemSwap(selectIndex, (int)item.Controls[0].Tag);
                        }
                        break;
                    }
                    // An edge left of x=1 moves the tab to the front.
                    if (draggableObject.Region.X < 1)
                    {
                        if (selectIndex != 0)
                        {
                            ItemSwap(selectIndex, 0);
                        }
                        break;
                    }

                    // An edge beyond the right end of the last-positioned label moves the tab to
                    // the end.
                    if (draggableObject.Region.X > TabBox.Controls["Title"].Controls["Item_" + (itempoints.Count - 1).ToString()].Location.X + 
                        TabBox.Controls["Title"].Controls["Item_" + (itempoints.Count - 1).ToString()].Width)
                    {
                        if (selectIndex != (int)TabBox.Controls["Title"].Controls["Item_" + (itempoints.Count - 1).ToString()].Controls[0].Tag)
                        {
                            ItemSwap(selectIndex, (int)TabBox.Controls["Title"].Controls["Item_" + (itempoints.Count - 1).ToString()].Controls[0].Tag);
                        }
                        break;
                    }
                }
            }
            // Called on every drop; source and destination are -1 here when nothing moved.
            Add_swapIndex(null, null);

           

            // Replaces the drag image with a blank TabBox-sized bitmap so the next paints show
            // nothing stale.
            Bitmap image_back = new Bitmap(TabBox.Width, TabBox.Height);
            
            draggableObject.Setimage = image_back;
            draggableObject.Region = new Rectangle(0, 0, TabBox.Width, TabBox.Height);

            control_.Invalidate();
        }

        private void TabBox_Paint(object sender, PaintEventArgs e)
        {
            draggableObject.OnPaint(e);
        }

        /// <summary>
        /// Moves the image horizontally only; the top stays where the press set it. Invalidate
        /// leads to TabBox_Paint drawing it at the new place.
        /// </summary>
        private void TabBox_MouseMove(object sender, MouseEventArgs e)
        {

            Control control_ = (Control)sender;
            if (Is_Dragging)
            {
                draggableObject.Region = new Rectangle(e.X - mark_mouse.X, draggableObject.Region.Top, draggableObject.Region.Width, draggableObject.Region.Height);
                control_.Invalidate();
            }

        }
        /// <summary>
        /// Composes a TabBox-sized picture: the pressed label at the top-left, the Spear at its own
        /// place and the selected page at Container's place. It is then masked and made translucent
        /// by ImageTransparent.
        /// </summary>
        private Bitmap getControl_Image(Control control)
        {
            Bitmap returnImage = new Bitmap(TabBox.Width, TabBox.Height);
            Graphics drawGraphics = Graphics.FromImage(returnImage);

            Bitmap img = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(img, control.ClientRectangle);
            drawGraphics.DrawImage(img, new Point(0, 0));

            Bitmap spear = new Bitmap(TabBox.Controls["Spear"].Width, TabBox.Controls["Spear"].Height);
            TabBox.Controls["Spear"].DrawToBitmap(spear, TabBox.Controls["Spear"].ClientRectangle);
            drawGraphics.DrawImage(spear, TabBox.Controls["Spear"].Location);

            Bitmap box = new Bitmap(panelContents[selectIndex].content.Width, panelContents[selectIndex].content.Height);
            panelContents[selectIndex].content.DrawToBitmap(box, panelContents[selectIndex].content.ClientRectangle);
            drawGraphics.DrawImage(box, TabBox.Controls["Container"].Location);
           
            returnImage = ImageTransparent(0, 0, returnImage.Width, returnImage.Height, returnImage, moveOpacity);
            return returnImage;
        }

        /// <summary>
        /// Swaps two positions in all three lists, re-places the labels in list order and keeps the
        /// selection on the same tab. Arrangement then renames everything to match the new
        /// positions.
        /// </summary>
        public void ItemSwap(int swap1, int swap2)
        {
            source = swap1;
            destination = swap2;
            swap = swap2;
            Itempoint Item = itempoints[swap1];
            panelContent ContentP = panelContents[swap1];
            string TEXT = this.Items[swap1];
            object Tag = TabBox.Controls["Title"].Controls["Item_" + swap1.ToString()].Tag;

            itempoints[swap1] = itempoints[swap2];
            itempoints[swap2] = Item;

            panelContents[swap1] = panelContents[swap2];
            panelContents[swap2] = ContentP;

            Items[swap1] = Items[swap2];
            Items[swap2] = TEXT;

            // Labels are still found by their old names here, since itempoints[b].name moves with
            // its entry.
            for (int a = 2, b = 0; b < itempoints.Count; b++)
            {
                TabBox.Controls["Title"].Controls[itempoints[b].name].Location = new Point(a, 0);
                a += itempoints[b].width + 2;
            }

            // Example: selected 1, swap 1 and 3 gives 3; swap 0 and 1 gives 0; swap 2 and 3 leaves
            // 1.
            selectIndex = (swap1 == selectIndex) ? swap2 : (swap2 == selectIndex ? swap1 : selectIndex);

            Arrangement();

        }
        /// <summary>
        /// Renames in two passes. Giving position i the name "Item_i" directly could collide with
        /// another label still carrying that name, and lookup by name returns the first match. The
        /// temporary "_i" names make every name unique first.
        /// </summary>
        private void Arrangement()
        {
            for (int a = 0; a < itempoints.Count; a++)
            {
                TabBox.Controls["Title"].Controls[itempoints[a].name].Name = "_" + a;
                itempoints[a].name = "_" + a;
            }
            int position = 2;

            for (int i = 0; i < itempoints.Count; i++)
            {
                // "Item" joined with "_i" gives "Item_i".
                string name = "Item" + TabBox.Controls["Title"].Controls[itempoints[i].name].Name;
                TabBox.Controls["Title"].Controls[itempoints[i].name].Name = name;
                itempoints[i].name = name;
                TabBox.Controls["Title"].Controls[itempoints[i].name].Tag = i;
                TabBox.Controls["Title"].Controls[itempoints[i].name].Controls[0].Tag = i;
                TabBox.Controls["Title"].Controls[itempoints[i].name].Location = new Point(position, 0);
                position += itempoints[i].width + 2;
                panelContents[i].content.Name = "Content_" + i.ToString();
            }
            setMenu();
        }
        /// <summary>
        /// Before Put, this only queues a name; the label and page are built by Put.
        /// </summary>
        public void AddItem(string item)
        {
            Items.Add(item);
            setMenu();
        }
        private void MenuBtn_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Control control_ = (Control)sender;
            ItemMenu.Show(control_.PointToScreen(e.Location));
        }
        /// <summary>
        /// Adds a control to the page at position num; needs Put to have run and num in range.
        /// </summary>
        public void AddControl(int num, Control control)
        {
            panelContents[num].content.Controls.Add(control);
        }
        /// <summary>
        /// Adds and selects a new tab after Put. At least one tab must exist, since the new label's
        /// position is taken from the right edge of the last one plus 2.
        /// </summary>
        public void NewItem(string item)
        {           
            TabBox.Controls["Title"].Controls["Item_" + selectIndex.ToString()].BackColor = tabColor;
            TabBox.Controls["Title"].Controls["Item_" + selectIndex.ToString()].ForeColor = tabFontColor;
            TabBox.Controls["Title"].Controls["Item_" + selectIndex.ToString()].Controls[0].Text = null;
            panelContents[selectIndex].content.Visible = false;
            
            // Example: last label at x=64 and 80 wide, so the new label starts at 146.
            int position = TabBox.Controls["Title"].Controls[itempoints[Items.Count - 1].name].Location.X + TabBox.Controls["Title"].Controls[itempoints[Items.Count - 1].name].Width + 2;
            int height = TabBox.Controls["Title"].Controls[itempoints[Items.Count - 1].name].Height;
            int temp = Items.Count;
            Items.Add(item);

            Label label = new Label
            {
                AutoSize = true,
                Location = new Point(position , 0),
                Text = item,
                Font = tabFont,
                BackColor = tabColor ,
                ForeColor = tabFontColor,
                Padding = new Padding(3, 3, 0, 3),
                Tag = temp ,
                Name = "Item_" + temp.ToString()
                
            };
            label.Click += Label_Click;
            label.MouseEnter += Label_MouseEnter;
            label.MouseLeave += Label_MouseLeave;
            label.MouseDown += Label_MouseDown;
            label.DockChanged += Add_getIndex;
            label.Validated += Add_swapIndex;

            Label label_flag = new Label
            {
                AutoSize = false,
                Width = 17,
                Dock = DockStyle.Right,
                ForeColor = tabFlagColor,
                Font = new Font("", 14, FontStyle.Regular),
                Text = null,
                TextAlign = ContentAlignment.MiddleCenter,
                Visible = false,
                Tag = temp
            };
            label_flag.Click += LabelFlag_Click;
            label_flag.MouseEnter += Label_flag_MouseEnter;
            label_flag.MouseLeave += Label_flag_MouseLeave;
            label.Controls.Add(label_flag);

            int padding_width = label.Padding.Right;
            if (tabCloseFlag)
            {
                label_flag.Visible = true;
                padding_width += 17;
                label_flag.Text = "×";
            }
            padding_width = padding_width == 0 ? 3 : padding_width;
            label.Padding = new Padding(3, 3, padding_width, 3);

            // The new tab is built already selected, so its "×" is shown at once when close marks
            // are on.
            label.BackColor = selectColor;
            label.ForeColor = selectFontColor;

            panelContents.Add(new panelContent("Content_" + temp.ToString()));
            TabBox.Controls["Container"].Controls.Add(panelContents[temp].content);
            panelContents[temp].content.Visible = true;         

            TabBox.Controls["Title"].Controls.Add(label);
            itempoints.Add(new Itempoint(label.Width, label.Name));
            // Arrangement re-places the labels with the measured width. The host handler then gets
            // the new label as sender.
            selectIndex = temp;  
            Arrangement();
            setMenu();
            Add_getIndex(label, null);

        }
        /// <summary>
        /// Removes the tab at position num, unless deletion is disabled or it is the only tab. It
        /// then picks a new selection and renumbers.
        /// </summary>
        public void DeleteItem(int num)
        {

            if (!CanDelete)return;

            // With a single tab this does nothing, so the strip never becomes empty through this
            // method.
            if (itempoints.Count > 1)
            {
                Bitmap image_back = new Bitmap(TabBox.Width, TabBox.Height);
                draggableObject.Setimage = image_back;
                draggableObject.Region = new Rectangle(0, 0, TabBox.Width, TabBox.Height);
                TabBox.Controls["Title"].Controls.Remove(TabBox.Controls["Title"].Controls["Item_" + num.ToString()]);
                TabBox.Controls["Container"].Controls.Remove(TabBox.Controls["Container"].Controls["Content_" + num.ToString()]);
                itempoints.RemoveAt(num);
                panelContents.RemoveAt(num);
                Items.RemoveAt(num);

                // Labels still carry their old names until Arrangement runs. If position 0 was
                // removed, old "Item_1" is the new first tab. Otherwise the tab before the removed
                // one keeps its name. A selection after num just shifts down by one.
                if (selectIndex == num)
                {
                    if(selectIndex - 1 < 0)
                    {
                        TabBox.Controls["Title"].Controls["Item_" + 1].BackColor = selectColor;
                        TabBox.Controls["Title"].Controls["Item_" + 1].ForeColor = selectFontColor;
                        if (tabCloseFlag)
                        {
                            TabBox.Controls["Title"].Controls["Item_" + 1].Controls[0].Text = "×";
                            TabBox.Controls["Title"].Controls["Item_" + 1].Controls[0].ForeColor = tabFlagColor;
                        }
                        panelContents[0].content.Visible = true;
                        selectIndex = 0;
                    }
                    else
                    {
                        selectIndex--;
                        TabBox.Controls["Title"].Controls["Item_" + selectIndex].BackColor = selectColor;
                        TabBox.Controls["Title"].Controls["Item_" + selectIndex].ForeColor = selectFontColor;
                        if (tabCloseFlag)
                        {
                            TabBox.Controls["Title"].Controls["Item_" + selectIndex].Controls[0].Text = "×";
                            TabBox.Controls["Title"].Controls["Item_" + selectIndex].Controls[0].ForeColor = tabFlagColor;
                        }
                        panelContents[selectIndex].content.Visible = true;
                    }            
                        
                }
                else if(selectIndex > num) selectIndex--;
                // Example: four tabs, tab 2 selected and removed. Selection becomes 1, and old
                // "Item_3" is renamed "Item_2".
                Arrangement();
                setMenu();
            }
        }
        public void setTabBoxSize(Size size)
        {
            TabBox.Size = size;
        }
        /// <summary>
        /// Rebuilds the drop-down list, one entry per tab text, with Tag holding the position that
        /// setSelect receives.
        /// </summary>
        private void setMenu()
        {
            ItemMenu.Items.Clear();
            ToolStripMenuItem[] tsmi = new ToolStripMenuItem[Items.Count];
            for (int i = 0; i < Items.Count; i++)
            {
                tsmi[i] = new ToolStripMenuItem
                {
                    AutoSize = true ,
                    Font = tabFont ,
                    Text = Items[i],
                    Tag = i
                };
                tsmi[i].Click += ItemMenu_Click;
                ItemMenu.Items.Add(tsmi[i]);           
            }
        }

        private void ItemMenu_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem _menu = (ToolStripMenuItem)sender;
            setSelect((int)_menu.Tag);
        }
        /// <summary>
        /// Moves the highlight, close mark and visible page from the old selection to sel.
        /// </summary>
        public void setSelect(int sel)
        {
            if (selectIndex != sel)
            {

                TabBox.Controls["Title"].Controls["Item_" + selectIndex].BackColor = tabColor;
                TabBox.Controls["Title"].Controls["Item_" + selectIndex].ForeColor = tabFontColor;              
                panelContents[selectIndex].content.Visible = false;
                TabBox.Controls["Title"].Controls["Item_" + selectIndex].Controls[0].Text = null;

                selectIndex = sel;
                TabBox.Controls["Title"].Controls["Item_" + selectIndex].BackColor = selectColor;
                TabBox.Controls["Title"].Controls["Item_" + selectIndex].ForeColor = selectFontColor;
                if (tabCloseFlag)
                {
                    TabBox.Controls["Title"].Controls["Item_" + selectIndex].Controls[0].Text = "×";
                    TabBox.Controls["Title"].Controls["Item_" + selectIndex].Controls[0].ForeColor = tabFlagColor;
                }
                panelContents[selectIndex].content.Visible = true;
            }
            // The host handler is called even when sel was already selected.
            Add_getIndex(TabBox.Controls["Title"].Controls["Item_" + selectIndex], null);
            
        }
        
        /// <summary>
        /// Changes a tab's text, then re-measures the auto-sized label so that Arrangement shifts
        /// the following labels.
        /// </summary>
        public void setLabelText(int num , string text)
        {
            TabBox.Controls["Title"].Controls["Item_" + num.ToString()].Text = text;
            ItemMenu.Items[num].Text = text;
            itempoints[num].width = TabBox.Controls["Title"].Controls["Item_" + num.ToString()].Width;
            Arrangement();
            // Arrangement rebuilt the menu from Items before this assignment, so the second
            // setMenu is what puts the new text in the menu.
            Items[num] = text;            
            setMenu();
        }
        public int getQuantity()
        {
            return panelContents.Count;
        }
        /// <summary>
        /// Paints a tinted mask over everything below the title row, then copies the picture into a
        /// new 32-bit ARGB bitmap whose every alpha byte is num.
        /// </summary>
        unsafe private Bitmap ImageTransparent(int _x, int _y, int _width, int _height,
        Bitmap src, int num)
        {
            Color color = Color.FromArgb(moveMaskOpacity, Color.FromArgb(153, 201, 239));
            Graphics G = Graphics.FromImage(src);
            using (SolidBrush brush = new SolidBrush(color))
            {
                // Mask alpha comes from moveMaskOpacity, and only the page area is tinted.
                G.FillRectangle(brush, 0, TabBox.Controls["Title"].Height, src.Width, src.Height - TabBox.Controls["Title"].Height);
            }
            

            try
            {
                int width = src.Width;
                int height = src.Height;
                Bitmap newBitmap = new Bitmap(src.Width, src.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                System.Drawing.Imaging.BitmapData srcData = src.LockBits(
                new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.ReadOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                System.Drawing.Imaging.BitmapData newData = newBitmap.LockBits(
                new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                byte* _srcSan0 = (byte*)srcData.Scan0.ToPointer();
                byte* _newScan0 = (byte*)newData.Scan0.ToPointer();

                byte* srcByte;


                int lostBytes = srcData.Stride;

                int r, g, b;
                // Pixels are stored as blue, green, red, alpha; colour bytes are copied and alpha
                // replaced, advancing 4 bytes per pixel.
                for (int row = 0; row < height; row++)
                {
                    for (int col = 0; col < width; col++)
                    {
                        // The new pixel is written with g, r and alpha at offsets 1 to 3, then b
                        // at offset 0, and the pointer advances 4 bytes in total.
                        srcByte = _srcSan0;
                        b = *(_srcSan0++);
                        g = *(_srcSan0++);
                        r = *(_srcSan0++);
                        _srcSan0++;
                        *(_newScan0 + 1) = (byte)g;
                        *(_newScan0 + 2) = (byte)r;
                        *(_newScan0 + 3) = (byte)num;
                        *(_newScan0++) = (byte)b;
                        _newScan0 += 3;
                    }

                    // Skips any row padding beyond width*4 bytes; both bitmaps are 32-bit and the
                    // same size, so the source stride fits both.
                    _srcSan0 += srcData.Stride - width * 4;
                    _newScan0 += srcData.Stride - width * 4;
                }
                src.UnlockBits(srcData);
                newBitmap.UnlockBits(newData);
                return newBitmap;
            }
            catch
            {
                // On failure the drag image is null, and Draggable.OnPaint then draws nothing.
                return null;
            }
        }

        /// <summary>
        /// Anything that can be painted onto TabBox at a movable rectangle.
        /// </summary>
        public abstract class DraggableObject
        {
            public abstract Rectangle Region { get; set; }
            public abstract Bitmap Setimage { get; set; }

            public abstract void OnPaint(PaintEventArgs e);
        }
        /// <summary>
        /// Stores the image and rectangle as given.
        /// </summary>
        public class Draggable : DraggableObject
        {
            private Rectangle m_Region;
            private Bitmap m_SetImage;
            public Draggable(Rectangle regin, Bitmap image)
            {
                this.m_Region = regin;
                this.m_SetImage = image;
            }
            public override Rectangle Region
            {
                get { return m_Region; }
                set { m_Region = value; }
            }
            public override Bitmap Setimage
            {
                get { return m_SetImage; }
                set { m_SetImage = value; }
            }

            
            /// <summary>
            /// Draws the image scaled into Region when one is set; the images used here are
            /// TabBox-sized, so only the offset changes.
            /// </summary>
            public override void OnPaint(PaintEventArgs e)
            {
                if (m_SetImage != null)
                    e.Graphics.DrawImage(m_SetImage, m_Region);
            }
        }
    }


}
