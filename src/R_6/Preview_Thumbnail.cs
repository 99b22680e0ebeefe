/*
 * Shows every report page as a clickable thumbnail on a WPF canvas hosted inside WinForms, either
 * embedded in a given control (InterFace_Show) or in a floating dialog with a toolbar, page
 * counter and info line (Show). Both paths build the same ElementHost, ScrollViewer, Grid and
 * Canvas chain and fill it through Initialize_ScrollViewer, which stacks one slot per page 109
 * units apart. Clicking a slot sets choose_Num, copies it into Definition.Preview_Num and asks
 * Preview_Initialize to show that page. The toolbar saves, deletes or reorders the selected page
 * by editing the shared Preview_Show.report_pages list and the slot images together. It then
 * renumbers the pages and replays a click on the new slot, so the highlight, labels and toolbar
 * states follow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace R_6
{
    /// <summary>
    /// Each instance holds its own slot canvases, but it works on the static Preview_Show and
    /// Definition state, so the page list it reorders is the one the main preview reads.
    /// </summary>
    public class Preview_Thumbnail
    {
        #region 定义变量
        //创建浮动窗体
        public solteLix.ConextDialog Form_Thumbnail = new solteLix.ConextDialog();
        //标题日志栏
        public solteLix.PanelEx panel_box;
        //工具栏
        private solteLix.PanelEx panel_toolbar;
        //功能栏
        public solteLix.PanelEx panel_controls;
        //信息栏
        public solteLix.PanelEx panel_info;
        //外嵌wpf控件
        public System.Windows.Forms.Integration.ElementHost elementHost;
        //缩略报表页面滚动盒
        public ScrollViewer scrollViewer;
        //查看页面
        public Grid view_page;
        //绘制报表页面盒
        public Canvas report_box;

        /// <summary>
        /// Index of the selected page, which is also the index of its slot in report_box.Children.
        /// It starts at 0 because Initialize_ScrollViewer highlights slot 0, and Set_ThumbnailMenu
        /// treats -1 as no selection.
        /// </summary>
        public int choose_Num = 0;
        /// <summary>
        /// Shows "✐ " followed by the selected page's page_Info. Show places it, and
        /// Imgbox_MouseDown rewrites it.
        /// </summary>
        public solteLix.ConextLabel label_info = new solteLix.ConextLabel();
        /// <summary>
        /// Shows the selected page and the total, 1-based, such as "(3 / 7)".
        /// </summary>
        public solteLix.ConextLabel label_num = new solteLix.ConextLabel();

        //菜单项
        private solteLix.ConextMenuItem menu_Item = new solteLix.ConextMenuItem();

        /// <summary>
        /// Show adds a single group, and every later access reads it as buttons[0].
        /// </summary>
        public List<Button_Attribute> buttons = new List<Button_Attribute>();
        #endregion

        #region 外部调用事件
        public static MouseButtonEventHandler Thumbnail_MouseDown;
        #endregion

        #region 重绘控件或绘图
        /// <summary>
        /// 外部调用   
        /// </summary>
        public void InterFace_Show(System.Windows.Forms.Control control)
        {
            // The host takes the control's size at call time, and each nested WPF element copies
            // its parent's size, so the whole chain starts at that size.
            elementHost = new System.Windows.Forms.Integration.ElementHost()
            {
                Size = new System.Drawing.Size(control.Width, control.Height),
                Location = new System.Drawing.Point(0, 0),
            };
            control.Controls.Add(elementHost);
            scrollViewer = new ScrollViewer()
            {
                Width = elementHost.Width,
                Height = elementHost.Height,
                Background = new SolidColorBrush(Definition.Thumbnail_BackColor)
            };
            elementHost.Child = scrollViewer;
            // The grid is 17 units narrower than the viewer and the canvas copies the grid.
            // Initialize_ScrollViewer later replaces both heights with the height of the stacked
            // slots.
            view_page = new Grid()
            {
                Width = scrollViewer.Width - 17,
                Height = scrollViewer.Height,
                Margin = new Thickness(0),
            };
            scrollViewer.Content = view_page;
            report_box = new Canvas()
            {
                Height = view_page.Height,
                Width = view_page.Width,
            };
            view_page.Children.Add(report_box);
            // This must run after report_box is added to view_page, because
            // Initialize_ScrollViewer casts report_box.Parent to Grid to set its height.
            Initialize_ScrollViewer();
        }

        /// <summary>
        /// Builds the dialog from top to bottom: icon and labels at y 3 to 5, toolbar at y 27,
        /// thumbnail host at y 62, and a 25-high info bar docked at the bottom.
        /// Form_Thumbnail.Create runs last, after every child has been added.
        /// </summary>
        public void Show()
        {
            //标题图标
            solteLix.PictureBoxEx picture_box = new solteLix.PictureBoxEx()
            {
                Size = new System.Drawing.Size(20, 20),
                Location = new System.Drawing.Point(5, 3),
                Image = R_6.Resource.child,
                BackColor = System.Drawing.Color.Transparent,
            };
            Form_Thumbnail.form_panel.Controls.Add(picture_box);
            //页码
            label_num.foreColor = System.Drawing.Color.SteelBlue;
            // Starts at page 1 of the total. Imgbox_MouseDown replaces this text on every
            // selection.
            label_num.Put(Form_Thumbnail.form_panel, "( 1 / " + Preview_Show.report_pages.Count.ToString() + " )", new System.Drawing.Point(98, 5));
            // Pressing either label moves the dialog through Form_Thumbnail.formMove.
            label_num.Label.MouseDown += Form_Thumbnail.formMove;
            //标题
            solteLix.ConextLabel title_Label = new solteLix.ConextLabel();
            title_Label.Put(Form_Thumbnail.form_panel, "缩略报表页", new System.Drawing.Point(30, 5));
            title_Label.Label.MouseDown += Form_Thumbnail.formMove;
            //缩略图工具栏
            panel_toolbar = new solteLix.PanelEx()
            {
                Size = new System.Drawing.Size(197, 35),
                Location = new System.Drawing.Point(0, 24 + 3)
            };
            R6_DrawObject.Line(panel_toolbar, System.Windows.Forms.DockStyle.Bottom);
            Form_Thumbnail.form_panel.Controls.Add(panel_toolbar);
            //工具栏名称  0保存   1删除  2上移  3置顶  4置低  5下移
            buttons.Add(new Button_Attribute
                (new string[] { "THUMBNAIL_SAVE", "THUMBNAIL_DELETE", "THUMBNAIL_UP", "THUMBNAIL_TOP", "THUMBNAIL_BOTTOM", "THUMBNAIL_NEXT" },
                new string[] { "保存为图像", "删除当前页", "上移", "置顶", "置底", "下移" },
                new System.Drawing.Bitmap[] { Resource.save, Resource.del, Resource.before, Resource.topmose, Resource.botmost, Resource.next },
                new int[] { 5, 35, 75, 105, 135, 165 },
                new int[] { 65 },
                new int[] { }));
            menu_Item = new solteLix.ConextMenuItem();
            menu_Item.Select_backColor = System.Drawing.Color.FromArgb(229, 235, 255);
            int width = 22;
            // Adds the six buttons from left to right. A button is 35 wide when its index is in
            // large (none are here) and 25 otherwise. The separator array is walked in the same
            // loop, so its single entry, 65, is drawn during the first pass.
            for (int i = 0; i < buttons[0].id.Length; i++)
            {
                if (buttons[0].large.Contains(i))
                    width = 35;
                else
                    width = 25;
                // Every button goes to Selected_Click, which tells them apart by the pressed
                // control's Name.
                menu_Item.Add(panel_toolbar, buttons[0].id[i], buttons[0].tips[i], new System.Drawing.Size(width, 25), buttons[0].image[i], new System.Drawing.Point(buttons[0].point[i], 4), new EventHandler(Selected_Click), false, true);
                if (i < buttons[0].spear.Length)
                    R6_DrawObject.Spear(panel_toolbar, new System.Drawing.Point(buttons[0].spear[i], 5));
            }
            //缩略图
            elementHost = new System.Windows.Forms.Integration.ElementHost()
            {
                Size = new System.Drawing.Size(197, Preview_Show.panel_preview.Height - 109),
                Location = new System.Drawing.Point(0, 62)
            };
            // With preview height H, the host runs from y 62 to 62 + (H − 109), and the 25-high
            // info bar follows, giving H − 22. That fits inside the dialog height of H − 20 set in
            // Create.
            Form_Thumbnail.form_panel.Controls.Add(elementHost);
            scrollViewer = new ScrollViewer()
            {
                Width = elementHost.Width,
                Height = elementHost.Height,
                Background = new SolidColorBrush(Definition.Thumbnail_BackColor)
            };
            elementHost.Child = scrollViewer;
            view_page = new Grid()
            {
                Width = scrollViewer.Width - 17,
                Height = scrollViewer.Height,
                Margin = new Thickness(0),
            };
            scrollViewer.Content = view_page;
            report_box = new Canvas()
            {
                Height = view_page.Height,
                Width = view_page.Width,
            };
            view_page.Children.Add(report_box);
            // Same element chain as InterFace_Show, filled with slots at once.
            Initialize_ScrollViewer();
            //info
            panel_info = new solteLix.PanelEx()
            {
                Dock = System.Windows.Forms.DockStyle.Bottom,
                Height = 25,
            };
            Form_Thumbnail.form_panel.Controls.Add(panel_info);
            // Reads page 0, so report_pages must not be empty when Show is called.
            label_info.Put(panel_info, "✐ " + Preview_Show.report_pages[0].page_Info, new System.Drawing.Point(2, 4));
            // Resets the selection to slot 0 to match the highlight Initialize_ScrollViewer drew,
            // before the toolbar states are derived from it.
            choose_Num = 0;
            Set_ThumbnailMenu();
            // Places the dialog 2 right of and 96 below Definition.PreviewPoint, and registers
            // FormThumbnail_Close to run when it closes.
            Form_Thumbnail.Create(System.Windows.Forms.FormStartPosition.Manual, new System.Drawing.Size(197, Preview_Show.panel_preview.Height - 20), new System.Drawing.Point(Definition.PreviewPoint.X + 2, Definition.PreviewPoint.Y + 96), FormThumbnail_Close, 1, true, true, 0.97, "FormDialog");
        }
        #endregion

        #region 内部调用事件
        /// <summary>
        /// Builds the layout that every other method indexes into. report_box.Children[i] is a
        /// 159×99 outer canvas for page i; its Children[0] is a 157×97 inner canvas tagged i, whose
        /// Children[0] is the page image. Slots sit at left 15 and top 10 + i·109, so three pages
        /// give tops 10, 119 and 228 and a content height of 3·109 + 10 = 337.
        /// </summary>
        public void Initialize_ScrollViewer()
        {
            int height = 0;
            for (int i = 0; i < Preview_Show.report_pages.Count; i++)
            {
                Canvas canvas = new Canvas()
                {
                    Width = 159,
                    Height = 99
                };
                // The outer canvas sends presses to Report_Interface.thumbnail_MouseDown, while
                // the inner canvas gets Imgbox_MouseDown.
                canvas.MouseDown += Report_Interface.thumbnail_MouseDown;
                canvas.SetValue(Canvas.LeftProperty, 15d);
                canvas.SetValue(Canvas.TopProperty, Convert.ToDouble(10 + i * 109));
                report_box.Children.Add(canvas);
                // Tag holds the page index that Imgbox_MouseDown reads back as choose_Num.
                // Delete_Page rewrites the Tags when slots shift.
                Canvas canvas1 = new Canvas()
                {
                    Width = 157,
                    Height = 97,
                    Margin = new Thickness(1),
                    Tag = i

                };
                canvas1.MouseDown += Imgbox_MouseDown;
                canvas.Children.Add(canvas1);
                // A WPF Image needs an ImageSource, so it uses page_BackupImage rather than the
                // GDI page_Image that Selected_Click replaces.
                Image image = new Image()
                {
                    Width = 157,
                    Height = 97,
                    Source = Preview_Show.report_pages[i].page_BackupImage,
                    Stretch = System.Windows.Media.Stretch.Uniform
                };
                canvas1.Children.Add(image);
                // Only slot 0 starts highlighted, so choose_Num must be 0 to match.
                if (i == 0)
                {
                    canvas.Background = new SolidColorBrush(Definition.Thumbnail_SelectBoxColor);
                    canvas1.Background = new SolidColorBrush(Definition.Thumbnail_SelectImageColor);
                }
                height += 109;
            }
            // Adds the top margin once, leaving 10 units below the last slot, the same as above
            // the first.
            height += 10;
            // The grid grows as well, so the ScrollViewer can scroll through the whole stack.
            report_box.Height = height;
            (report_box.Parent as Grid).Height = height;
        }

        /// <summary>
        /// 选中某一工具栏
        /// </summary>
        private void Selected_Click(object sender, EventArgs e)
        {
            // Every toolbar press first clears any active search. When Definition.SetSearch is on,
            // the search box and word are blanked, and each page with a hit gets a fresh
            // page_Image. Only then does it switch on the button Name.
            System.Windows.Forms.Control select_control = (System.Windows.Forms.Control)sender;
            //★ 先读取查找清单页码中的各页面文本 查找参数
            if (Definition.SetSearch)
            {
                Preview_Initialize.preview_Search.textBoxes.Value = "";
                Preview_Initialize.preview_Search.search_info.Word = "";
            }
            List<int> page;
            // Gives the distinct page indexes that have search hits. For example, hits on pages 2,
            // 2 and 5 give [2, 5], so each bitmap is rebuilt only once.
            page = Preview_Show.Search_Text.Select(t => t.control_Page).ToList().Select(t => t).Distinct().ToList();
            for (int i = 0; i < page.Count; i++)
            {
                // Disposes the old bitmap before replacing it with a new copy decoded from
                // page_BackupImage.
                Preview_Show.report_pages[page[i]].page_Image.Dispose();
                Preview_Show.report_pages[page[i]].page_Image = Preview_Thumbnail.BitmapImageToBitmap(Preview_Show.report_pages[page[i]].page_BackupImage);
            }
            // Repaints the main preview after the bitmaps change; the hit list is then emptied.
            Preview_Show.panel_controls.Invalidate();
            Preview_Show.Search_Text.Clear();
            switch (select_control.Name)
            {
                case "THUMBNAIL_SAVE":
                    // Each case acts only when menuEnable at the button's Tag index is true. Up on
                    // the first page and Next on the last would index past the list, so Swap
                    // relies on Set_ThumbnailMenu having disabled those buttons.
                    if (menu_Item.menuEnable[(int)select_control.Tag])
                    {
                        // Select_Stay and Select_Restore bracket the modal save dialog for this
                        // button.
                        menu_Item.Select_Stay();
                        System.Windows.Forms.SaveFileDialog file = new System.Windows.Forms.SaveFileDialog();
                        file.Filter = "图像文件（*.png）|*.png";
                        file.FilterIndex = 1;
                        file.RestoreDirectory = true;
                        // Suggests a 1-based name; for example, choose_Num 2 gives ReptPage_3.png.
                        file.FileName = Path.GetFileName("ReptPage_" + (choose_Num + 1).ToString() + ".png");
                        if (file.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // Writes the selected page's GDI page_Image, which was rebuilt from
                            // page_BackupImage just above if it had search hits.
                            Preview_Show.report_pages[choose_Num].page_Image.Save(file.FileName);
                        }
                        menu_Item.Select_Restore(select_control);
                    }
                    break;
                case "THUMBNAIL_DELETE":
                    if (menu_Item.menuEnable[(int)select_control.Tag])
                    {
                        Delete_Page(choose_Num);
                    }
                    break;
                case "THUMBNAIL_UP":
                    if (menu_Item.menuEnable[(int)select_control.Tag])
                    {
                        // Up swaps with the previous page; for example, a selection of 3 trades
                        // with 2, and the selection moves to 2.
                        Swap(choose_Num, choose_Num - 1);
                    }
                    break;
                case "THUMBNAIL_TOP":
                    if (menu_Item.menuEnable[(int)select_control.Tag])
                    {
                        // Type 0 moves the selected page to the front of the list; Bottom passes
                        // type 1 to move it to the end.
                        Bothends(0, choose_Num);
                    }
                    break;
                case "THUMBNAIL_BOTTOM":
                    if (menu_Item.menuEnable[(int)select_control.Tag])
                    {
                        Bothends(1, choose_Num);
                    }
                    break;
                case "THUMBNAIL_NEXT":
                    if (menu_Item.menuEnable[(int)select_control.Tag])
                    {
                        // Next swaps with the following page, and the selection moves with it.
                        Swap(choose_Num, choose_Num + 1);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 关闭图像窗口
        /// </summary>
        public void FormThumbnail_Close(object sender, EventArgs e)
        {
            //启用标记
            Definition.SetThumbnail = false;
        }

        /// <summary>
        /// 图像框单击事件
        /// </summary>
        public void Imgbox_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Delete_Page, Swap and Bothends also call this directly with e set to null, which
            // works because e is never read. It clears the highlight at the old choose_Num first,
            // so choose_Num must still name an existing slot when it runs.
            Canvas canvas = (Canvas)sender;
            (report_box.Children[choose_Num] as Canvas).Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            ((report_box.Children[choose_Num] as Canvas).Children[0] as Canvas).Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            (canvas as Canvas).Background = new SolidColorBrush(Definition.Thumbnail_SelectImageColor);
            (canvas.Parent as Canvas).Background = new SolidColorBrush(Definition.Thumbnail_SelectBoxColor);
            // The index comes from the inner canvas's Tag, not from the slot's position. Swap and
            // Bothends keep slots in place and trade only images, while Delete_Page rewrites the
            // Tags.
            choose_Num = (int)canvas.Tag;
            Definition.Preview_Num = choose_Num;
            // Labels and toolbar are placed only by Show, so in embedded mode only the page itself
            // is shown.
            if (Definition.Preview_Embedded)
            {
                Preview_Initialize.ToPage();
            }
            else
            {
                label_info.Word = "✐ " + Preview_Show.report_pages[choose_Num].page_Info;
                label_num.Word = "(" + (choose_Num + 1).ToString() + " / " + Preview_Show.report_pages.Count.ToString() + ")";
                Set_ThumbnailMenu();
                Preview_Initialize.ToPage();
            }
        }

        /// <summary>
        /// 重设菜单项状态
        /// </summary>
        public void Set_ThumbnailMenu()
        {
            #region 菜单栏
            // Save and delete are enabled whenever a page is selected; with choose_Num at -1, all
            // six buttons start disabled.
            if (choose_Num != -1)
            {
                menu_Item.SetItemEnable(panel_toolbar, 0, true);
                menu_Item.SetItemEnable(panel_toolbar, 1, true);
            }
            else
            {
                for (int i = 0; i < 6; i++)
                {
                    menu_Item.SetItemEnable(panel_toolbar, i, false);
                }
            }
            // Reordering buttons are enabled by position. On the first page Up and Top are off and
            // Bottom and Next are on; on the last page it is the reverse; in between all four are
            // on. For example, with 4 pages and choose_Num 3, indexes 4 and 5 are disabled.
            if (Preview_Show.report_pages.Count > 1)
            {
                if (choose_Num == 0)
                {
                    menu_Item.SetItemEnable(panel_toolbar, 2, false);
                    menu_Item.SetItemEnable(panel_toolbar, 3, false);
                    menu_Item.SetItemEnable(panel_toolbar, 4, true);
                    menu_Item.SetItemEnable(panel_toolbar, 5, true);
                }
                else if (choose_Num == Preview_Show.report_pages.Count - 1)
                {
                    menu_Item.SetItemEnable(panel_toolbar, 2, true);
                    menu_Item.SetItemEnable(panel_toolbar, 3, true);
                    menu_Item.SetItemEnable(panel_toolbar, 4, false);
                    menu_Item.SetItemEnable(panel_toolbar, 5, false);
                }
                else
                {
                    for (int i = 2; i < 6; i++)
                    {
                        menu_Item.SetItemEnable(panel_toolbar, i, true);
                    }
                }
                // Item 12 of the main preview menu follows the same more-than-one-page rule.
                Preview_Show.Preview_Menu.Items[12].Enabled = true;
            }
            else
            {
                // With one page, delete and every move are turned off, leaving only save.
                menu_Item.SetItemEnable(panel_toolbar, 1, false);
                menu_Item.SetItemEnable(panel_toolbar, 2, false);
                menu_Item.SetItemEnable(panel_toolbar, 3, false);
                menu_Item.SetItemEnable(panel_toolbar, 4, false);
                menu_Item.SetItemEnable(panel_toolbar, 5, false);
                Preview_Show.Preview_Menu.Items[12].Enabled = false;
            }
            #endregion
        }

        /// <summary>
        /// 删除页面
        /// </summary>
        private void Delete_Page(int num)
        {
            // Shrinks the content by one slot before removing the slot and the page at the same
            // index, which keeps report_box.Children and report_pages aligned.
            view_page.Height -= 109;
            report_box.Height -= 109;
            report_box.Children.RemoveAt(num);
            Preview_Show.report_pages.RemoveAt(num);
            // When a page other than the last is removed, each slot is reset to top 10 + i·109,
            // with its Tag, page_Num and text control_Page set to the new index. For example,
            // deleting page 1 of 4 moves the old slot 2 to top 119. choose_Num keeps its value and
            // now names the next page.
            if (num < Preview_Show.report_pages.Count)
            {
                for (int i = 0; i < Preview_Show.report_pages.Count; i++)
                {
                    Canvas.SetTop(report_box.Children[i] as Canvas, 10 + i * 109);
                    ((report_box.Children[i] as Canvas).Children[0] as Canvas).Tag = i;
                    Preview_Show.report_pages[i].page_Num = i;
                    for (int j = 0; j < Preview_Show.report_pages[i].page_Text.Count; j++)
                    {
                        Preview_Show.report_pages[i].page_Text[j].control_Page = i;
                    }
                }
            }
            else
            {
                // Removing the last page leaves choose_Num one past the end, so it steps back to
                // the new last page; no slot needs to move.
                choose_Num--;
                Definition.Preview_Num = choose_Num;
            }
            // As after a move, a click on the selected slot repaints the highlight, updates the
            // labels and resets the toolbar, so a sole remaining page cannot be deleted.
            Imgbox_MouseDown(((report_box.Children[choose_Num] as Canvas).Children[0] as Canvas), null);
        }

        /// <summary>
        /// 2个时交换
        /// </summary>
        private void Swap(int num, int swap)
        {
            (((report_box.Children[num] as Canvas).Children[0] as Canvas).Children[0] as Image).Source = Preview_Show.report_pages[swap].page_BackupImage;
            (((report_box.Children[swap] as Canvas).Children[0] as Canvas).Children[0] as Image).Source = Preview_Show.report_pages[num].page_BackupImage;
            // Slot canvases stay in place: their images were traded above, and here the two page
            // objects trade places in report_pages. For example, Swap(2, 1) makes slot 1 show the
            // old page 2.
            Preview_Show.Report_Page page = Preview_Show.report_pages[swap];
            Preview_Show.report_pages[swap] = Preview_Show.report_pages[num];
            Preview_Show.report_pages[num] = page;

            (report_box.Children[choose_Num] as Canvas).Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            ((report_box.Children[choose_Num] as Canvas).Children[0] as Canvas).Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            // The old highlight was cleared while choose_Num still held num. The selection then
            // follows the moved page to swap.
            choose_Num = swap;
            // Renumbers page_Num and each text's control_Page to match the page's new position in
            // the list.
            for (int i = 0; i < Preview_Show.report_pages.Count; i++)
            {
                Preview_Show.report_pages[i].page_Num = i;
                for (int j = 0; j < Preview_Show.report_pages[i].page_Text.Count; j++)
                {
                    Preview_Show.report_pages[i].page_Text[j].control_Page = i;
                }
            }
            // The replayed click highlights the new slot and refreshes labels and toolbar.
            // Preview_Num is then set again and ToPage is called once more.
            Imgbox_MouseDown(((report_box.Children[choose_Num] as Canvas).Children[0] as Canvas), null);
            Definition.Preview_Num = choose_Num;
            Preview_Initialize.ToPage();
        }

        /// <summary>
        /// 两端置换  type=0首  type=1末
        /// </summary>
        private void Bothends(int type, int num)
        {
            // Moves the page at num to one end by removing and re-inserting it, then refreshes
            // only the slots whose page changed. For example, with 5 pages and num 3, Top gives
            // [3, 0, 1, 2, 4] and refreshes slots 0 to 3; Bottom gives [0, 1, 2, 4, 3] and
            // refreshes slots 3 and 4.
            Preview_Show.Report_Page page = Preview_Show.report_pages[num];
            Preview_Show.report_pages.RemoveAt(num);
            ((report_box.Children[num] as Canvas).Children[0] as Canvas).Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            (((report_box.Children[num] as Canvas).Children[0] as Canvas).Parent as Canvas).Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            if (type == 0)
            {
                Preview_Show.report_pages.Insert(0, page);
                for (int i = 0; i < num + 1; i++)
                {
                    (((report_box.Children[i] as Canvas).Children[0] as Canvas).Children[0] as Image).Source = Preview_Show.report_pages[i].page_BackupImage;
                }
                choose_Num = 0;
                // Scrolls so that the new first-slot selection is in view.
                scrollViewer.ScrollToHome();
            }
            else if (type == 1)
            {
                Preview_Show.report_pages.Add(page);
                for (int i = num; i < Preview_Show.report_pages.Count; i++)
                {
                    (((report_box.Children[i] as Canvas).Children[0] as Canvas).Children[0] as Image).Source = Preview_Show.report_pages[i].page_BackupImage;
                }
                choose_Num = Preview_Show.report_pages.Count - 1;
                // Scrolls so that the new last-slot selection is in view.
                scrollViewer.ScrollToEnd();
            }
            // Same renumbering as in Swap, since every page between num and the chosen end has
            // shifted by one.
            for (int i = 0; i < Preview_Show.report_pages.Count; i++)
            {
                Preview_Show.report_pages[i].page_Num = i;
                for (int j = 0; j < Preview_Show.report_pages[i].page_Text.Count; j++)
                {
                    Preview_Show.report_pages[i].page_Text[j].control_Page = i;
                }
            }
            // The old slot num was already unhighlighted above, so the replayed click only paints
            // the new slot and refreshes labels and toolbar.
            Imgbox_MouseDown(((report_box.Children[choose_Num] as Canvas).Children[0] as Canvas), null);
            Definition.Preview_Num = choose_Num;
            Preview_Initialize.ToPage();
        }

        //*设计预览界面戳
        public void Set_InterFaceThumbnail()
        {
            (report_box.Children[choose_Num] as Canvas).Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            ((report_box.Children[choose_Num] as Canvas).Children[0] as Canvas).Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            // Takes the selection from Definition.Preview_Num and moves the highlight to that
            // slot. It does not call ToPage, the labels or the toolbar.
            choose_Num = Definition.Preview_Num;
            (report_box.Children[choose_Num] as Canvas).Background = new SolidColorBrush(Definition.Thumbnail_SelectBoxColor);
            ((report_box.Children[choose_Num] as Canvas).Children[0] as Canvas).Background = new SolidColorBrush(Definition.Thumbnail_SelectImageColor);
            // Scrolls the slot to the top of the view; for example, page 4 gives an offset of
            // 4·109 = 436.
            scrollViewer.ScrollToVerticalOffset(Definition.Preview_Num * 109);
        }
        #endregion

        #region 图像
        /// <summary>     
        /// 图片Bitmap转BitmapImage
        /// </summary>     
        /// <param name="bitmap">Bitmap</param>     
        /// <returns>BitmapImage</returns>     
        public static System.Windows.Media.Imaging.BitmapImage BitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            // Passes the GDI bitmap through PNG in memory. CacheOption OnLoad makes EndInit read
            // the whole stream, so the image stays usable after the using block disposes the
            // stream.
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                // Rewinds the stream, because Save leaves the position at the end.
                ms.Position = 0;
                System.Windows.Media.Imaging.BitmapImage img = new System.Windows.Media.Imaging.BitmapImage();
                img.BeginInit();
                img.StreamSource = ms;
                img.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                img.EndInit();
                return img;
            }
        }

        /// <summary>
        /// Encodes the WPF image as BMP into memory and decodes it with GDI+. Selected_Click uses
        /// this to rebuild page_Image from page_BackupImage.
        /// </summary>
        public static System.Drawing.Bitmap BitmapImageToBitmap(BitmapImage bitmapImage)
        {
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                // A copy is returned, since a GDI+ bitmap needs its source stream for as long as it lives.
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream))
                    return new System.Drawing.Bitmap(bitmap);
            }
        }
        #endregion

        #region 工具栏属性定义
        /// <summary>
        /// Parallel arrays describing one toolbar. id, tips, image and point share one index per
        /// button, spear holds separator x positions, and large holds the indexes of buttons drawn
        /// 35 wide instead of 25.
        /// </summary>
        public class Button_Attribute
        {
            /// <summary>
            /// Each id must match a case label in Selected_Click, which switches on the pressed
            /// control's Name.
            /// </summary>
            public string[] id;
            public string[] tips;
            public System.Drawing.Bitmap[] image;
            /// <summary>
            /// Left x of each button on the toolbar; Show places every button at y 4.
            /// </summary>
            public int[] point;
            /// <summary>
            /// Walked in the same loop as the buttons, so it needs no more entries than there are
            /// buttons.
            /// </summary>
            public int[] spear;
            public int[] large;
            public Button_Attribute(string[] _id, string[] _tips, System.Drawing.Bitmap[] _image, int[] _point, int[] _spear, int[] _large)
            {
                id = _id;
                tips = _tips;
                image = _image;
                point = _point;
                spear = _spear;
                large = _large;
            }
        }
        #endregion
    }
}
