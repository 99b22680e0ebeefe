/*
 * Runs the preview's text search window: a text box with a small menu (clear text, paste, clear
 * results) and four buttons for stepping back, stepping forward, finding and cancelling. Finding
 * collects every text item in Preview_Show.report_pages whose text contains the input into
 * Preview_Show.Search_Text. Search then paints a translucent highlight onto each hit's page image.
 * Clear_Search undoes this by rebuilding the touched page images from their backups, so it must
 * run before the hit list is replaced. search_num marks the current hit, and moving it sets
 * Definition.Preview_Num to that hit's page.
 */
using solteLix;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;

namespace R_6
{
	public class Preview_Search
	{
		public ConextDialog Form_Search = new ConextDialog();
		
		public ConextInputBox textBoxes = new ConextInputBox();
		public ConextLabel search_info = new ConextLabel();

		/// <summary>
		/// Zero-based index of the current hit in Search_Text, shown to the user as search_num + 1.
		/// </summary>
		private int search_num = 0;

		ContextMenuStrip Text_Menu;
		/// <summary>
		/// 文本查询窗体
		/// </summary>
		public void Show()
        {
			// 设置菜单
			Text_Menu = new ContextMenuStrip
			{
				ImageScalingSize = new Size(20, 20),
				Font = Definition.SYSTEM_FONT
			};
			ToolStripSeparator sp = new ToolStripSeparator
			{
				AutoSize = true
			};
			string[] Set_Menu = new string[] { "清除当前文字", "粘贴文字", "清除查询结果" };
			Bitmap[] Set_Images = { Resource.brush, Resource.past, Resource.clear_search };
			for (int i = 0; i < 3; i++)
			{
				ToolStripMenuItem ComboboxItem = new ToolStripMenuItem
				{
					AutoSize = true,
					Font = Definition.SYSTEM_FONT,
					Image = Set_Images[i],
					Text = Set_Menu[i],
					Tag = i
				};
				ComboboxItem.Click += new EventHandler(TextItem_Click);
				// The separator goes in before the third item, so the menu holds clear, paste,
				// separator, clear results. SetText_Click relies on the paste entry being at index
				// 1.
				if (i == 2)
					Text_Menu.Items.Add(sp);
				Text_Menu.Items.Add(ComboboxItem);
			}

			PictureBoxEx pictureExit = new PictureBoxEx()
			{
				Size = new Size(20, 20),
				Location = new Point(10, 5),
				Image = Resource.search,
				BackColor = Color.Transparent
			};
			Form_Search.form_panel.Controls.Add(pictureExit);
			new ConextLabel().Put(Form_Search.form_panel, "查找文字", new Point(35, 6));			
            // Closing the window resets Report_Interface.Show_Search, and the close callback given
            // to Create resets Definition.SetSearch.
            Form_Search.formObject.FormClosed += delegate { Report_Interface.Show_Search = false; };
			search_info.foreColor = Color.FromArgb(95, 95, 95);
			search_info.Put(Form_Search.form_panel, null, new Point(90, 6));
			ConextTextBtn txtMenu = new ConextTextBtn
			{
				BackColor = Color.FromArgb(220, 220, 220)
			};
			// The small button to the right of the text box opens the text menu.
			txtMenu.Put(Form_Search.form_panel, 0, new Point(268, 33), "◥", new MouseEventHandler(SetText_Click), null, true, false);
			textBoxes.FontColor = Color.SteelBlue;
			textBoxes.backColor = Color.WhiteSmoke;
			textBoxes.Put(Form_Search.form_panel, new Size(250, 22), new Point(13, 33));
			textBoxes.textBox.KeyPress += TextBox_KeyPress;
			// 设置按钮
			string[] _Texts = new string[] { "[      向前 ]", "[      向后 ]", "[      查找 ]", "[      取消 ]" };
			int[] PostionX = { 5, 70, 160, 225 };
			// Each icon sits 8 to 10 pixels right of its button's start, over the blank space at
			// the front of the button text.
			int[] ExamplePostionX = { 13, 78, 170, 235 };
			Bitmap[] Button_Images = { Resource.search_up, Resource.search_down, Resource.apply, Resource.Cancel_ };
			for (int i = 0; i < 4; i++)
			{
				PictureBoxEx Button_ExampleControls = new PictureBoxEx
				{
					Size = new Size(20, 20),
					Location = new Point(ExamplePostionX[i], 66),
					Image = Button_Images[i]
				};
				Form_Search.form_panel.Controls.Add(Button_ExampleControls);
				ConextTextBtn tButton = new ConextTextBtn
				{
					fontColor = Color.FromArgb(95, 95, 95),
					MenuColor = Color.Black
				};
				tButton.Put(Form_Search.form_panel, i, new Point(PostionX[i], 66), _Texts[i], new MouseEventHandler(accept_Click), null, true, true);
			}
			Point _Point;
			if (Definition.Preview_Embedded)
            {
				_Point = Definition.Perview_SearchPoint;
            }
			else
			{
				_Point = new Point(Definition.PreviewPoint.X + 75, Definition.PreviewPoint.Y + 95);
			}
			Form_Search.Create(FormStartPosition.Manual, new Size(300, 90), _Point, FormSearch_Close, 1, true, true, 0.97, "FormDialog");
		}

        /// <summary>
        /// Typing anything clears the result counter, since it no longer matches the text.
        /// </summary>
        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
			search_info.Word = "";
		}

		private static void FormSearch_Close(Object sender, EventArgs e)
		{
			Definition.SetSearch = false;
		}
        
		/// <summary>
		/// 文本菜单
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SetText_Click(object sender, MouseEventArgs e)
		{
			Control control2 = (Control)sender;
			IDataObject iData = Clipboard.GetDataObject();
			// GetData returns null when the clipboard holds no text, and then the paste entry is
			// disabled.
			String strTest = (string)iData.GetData(typeof(string));
			if (!String.IsNullOrEmpty(strTest))
			{
				Text_Menu.Items[1].Enabled = true;
			}
			else
			{
				Text_Menu.Items[1].Enabled = false;
			}
			Text_Menu.Show(control2.PointToScreen(e.Location));
		}

		/// <summary>
		/// 查询窗体按钮操作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void accept_Click(object sender, EventArgs e)
		{
			Control control = (Control)sender;
			// Buttons are told apart by the sender's Tag: 0 steps back, 1 steps forward, 2 finds
			// and 3 closes the window.
			if ((int)control.Tag == 0 || (int)control.Tag == 1)
			{
				if (Preview_Show.Search_Text.Count > 0)
				{
					if ((int)control.Tag == 0)
					{
						// Stepping stops at either end. With five hits, stepping forward at index
						// 4 does nothing, and so does stepping back at index 0.
						if (search_num - 1 < 0) return;
						search_num = search_num - 1;
					}
					if ((int)control.Tag == 1)
					{
						if (search_num + 1 > Preview_Show.Search_Text.Count - 1) return;
						search_num = search_num + 1;
					}
					// The scroll position is reset to the top before jumping to the hit's page.
					Preview_Show.panel_preview.AutoScrollPosition = new Point(0, 0);
					Definition.Preview_Num = Preview_Show.Search_Text[search_num].control_Page;
					// When the preview is not embedded, the page box takes the one-based page
					// number and ToPage moves to it.
					if (!Definition.Preview_Embedded)
					{
						Preview_Initialize.pgNum.Value = (Preview_Show.Search_Text[search_num].control_Page + 1).ToString();
						Preview_Initialize.ToPage();
					}
					search_info.Word = "( 查询结果：" + (search_num + 1) + " / " + Preview_Show.Search_Text.Count + " )";
					Preview_Show.panel_controls.Invalidate();
				}
				else return;
			}
			else if ((int)control.Tag == 2)
			{
				// An empty search text returns at once and leaves the current highlights and hits
				// in place.
				if (!String.IsNullOrEmpty(textBoxes.Value))
				{
					// Old highlights are removed first so they do not remain on the page images.
					Clear_Search();
					search_info.Word = "";
					for (int i = 0; i < Preview_Show.report_pages.Count; i++)
					{
						// string.Contains is case-sensitive and ordinal. Hits are listed page by
						// page, in each page's page_Text order.
						List<Preview_Show.Text_Content> text_Contents = Preview_Show.report_pages[i].page_Text.Where(s => s.control_Text.Contains(textBoxes.Value)).ToList();
						for(int j = 0; j < text_Contents.Count; j++)
						{
							Preview_Show.Search_Text.Add(text_Contents[j]);
						}
					}
				}
				else
				{
					return;
				}
				if (Preview_Show.Search_Text.Count > 0)
				{
					search_num = 0;
					search_info.Word = "( 查询结果：1 / " + Preview_Show.Search_Text.Count + " )";
					// Highlights are drawn only after the list is complete, and the view then
					// jumps to the first hit.
					Search();
					Preview_Show.panel_preview.AutoScrollPosition = new Point(0, 0);
					Definition.Preview_Num = Preview_Show.Search_Text[0].control_Page;
					if (!Definition.Preview_Embedded)
					{
						Preview_Initialize.pgNum.Value = (Preview_Show.Search_Text[0].control_Page + 1).ToString();
						Preview_Initialize.ToPage();
					}
					Preview_Show.panel_controls.Invalidate();
				}
				else
				{
					// With no hits, the counter shows 0.
					search_info.Word = "( 查询结果：" + Preview_Show.Search_Text.Count + " )";
				}
			}
			else if ((int)control.Tag == 3)
			{
				Form_Search.Form_Close();
			}
		}

		/// <summary>
		/// 文本菜单
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem ComboxItem = (ToolStripMenuItem)sender;
			switch ((int)ComboxItem.Tag)
			{
				case 0:
					//清除当前文字
					textBoxes.Value = "";
					break;
				case 1:
					//粘贴文字
					IDataObject iData = Clipboard.GetDataObject();
					textBoxes.Value = (string)iData.GetData(typeof(string));
					break;
				case 2:
					//清除查询结果
					textBoxes.Value = "";
					Clear_Search();
					search_info.Word = "";
					break;
			}
		}

		/// <summary>
		/// 查询数据
		/// </summary>
		public static void Search()
		{
			// Each hit is painted onto its own page's image, so two hits on one page both paint
			// that image. The fill is OrangeRed at alpha 120 of 255, so it blends with the text
			// underneath.
			for (int i = 0; i < Preview_Show.Search_Text.Count; i++)
			{
				Rectangle Rectangle = new Rectangle(Preview_Show.Search_Text[i].control_Region.X, Preview_Show.Search_Text[i].control_Region.Y, Preview_Show.Search_Text[i].control_Region.Width, Preview_Show.Search_Text[i].control_Region.Height);
				Graphics graphics = Graphics.FromImage(Preview_Show.report_pages[Preview_Show.Search_Text[i].control_Page].page_Image);
				// A radius of 1 becomes a 2-pixel corner diameter in GetPath.
				using (GraphicsPath graphicsPath = GetPath(Rectangle, 1))
				{
					using (Brush brush = new SolidBrush(Color.FromArgb(120, Color.OrangeRed)))
					{
						graphics.FillPath(brush, graphicsPath);
					}
				}
				graphics.Dispose();
			}
		}

		/// <summary>
		/// 清除查询结果
		/// </summary>
		public static void Clear_Search()
		{
			// Distinct page indexes avoid rebuilding a page twice: hits on pages 0, 0 and 3
			// restore pages 0 and 3 once each. The indexes are read before Search_Text is cleared
			// at the end.
			List<int> control_Page = Preview_Show.Search_Text.Select(t => t.control_Page).ToList().Distinct().ToList();
			for (int i = 0; i < control_Page.Count; i++)
			{
				// The highlighted image is disposed and replaced by a bitmap made from
				// page_BackupImage.
				Preview_Show.report_pages[control_Page[i]].page_Image.Dispose();
				Preview_Show.report_pages[control_Page[i]].page_Image = Preview_Thumbnail.BitmapImageToBitmap(Preview_Show.report_pages[control_Page[i]].page_BackupImage);
			}
			Preview_Show.panel_controls.Invalidate();
			Preview_Show.Search_Text.Clear();
		}

		/// <summary>
		/// 设置圆角边的路径
		/// </summary>
		/// <param name="rc"></param>
		/// <param name="r"></param>
		/// <returns></returns>
		private static GraphicsPath GetPath(Rectangle rc, int r)
		{
			int x = rc.X;
			int y = rc.Y;
			int width = rc.Width;
			int height = rc.Height;
			// r is doubled into the arc diameter, then clamped so it never exceeds the rectangle's
			// height or width. For example, r = 1 gives 2, and on a rectangle 1 pixel high it
			// becomes 1.
			r <<= 1;
			GraphicsPath graphicsPath = new GraphicsPath();
			if (r > 0)
			{
				if (r > height)
				{
					r = height;
				}
				if (r > width)
				{
					r = width;
				}
				// The four corner arcs run clockwise from the top-left, and CloseFigure joins them
				// with straight edges.
				graphicsPath.AddArc(x, y, r, r, 180f, 90f);
				graphicsPath.AddArc(x + width - r, y, r, r, 270f, 90f);
				graphicsPath.AddArc(x + width - r, y + height - r, r, r, 0f, 90f);
				graphicsPath.AddArc(x, y + height - r, r, r, 90f, 90f);
				graphicsPath.CloseFigure();
			}
			else
			{
				// A radius of zero or less gives a plain rectangle.
				graphicsPath.AddRectangle(rc);
			}
			return graphicsPath;
		}

	}

}
