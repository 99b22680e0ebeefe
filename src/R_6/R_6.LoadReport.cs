/*
 * Lets the user pick a .rpt file, reads its XML into Definition.Serializer_Pages, converts those
 * into displayable Definition.Preview_Pages, and rebuilds the preview from them. Load drives the
 * UI side. It calls Load_File, and only on success does it close open helper windows, regenerate
 * report_pages, reset paging and search state and redraw. Load_File resets the shared page lists
 * (serialized, preview and rendered) and then hands off to SerializerToPages. Preview_NetReport
 * also calls SerializerToPages after it fills Serializer_Pages from a server.
 */
using solteLix;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data.SQLite;
using MySql.Data.MySqlClient;
using System.Windows.Forms;


namespace R_6
{
	public class Preview_LoadReport
	{
		/// <summary>
		/// 创建打开文件对话框
		/// </summary>
		public void Load()
		{
			OpenFileDialog fileDialog = new OpenFileDialog();
			fileDialog.Filter = "报表文件（*.rpt）|*.rpt";
			fileDialog.FilterIndex = 1;
			fileDialog.RestoreDirectory = true;
			// Cancelling the dialog leaves every preview list and window as it was.
			if (fileDialog.ShowDialog() == DialogResult.OK)
            {
				if (!Load_File(fileDialog.FileName)) 
				{
					solteLix.ConextMessage contextMessage = new solteLix.ConextMessage();
					// The 310×90 message box is centred over the preview area. With the preview at
					// X 100 and 1000 wide, its left edge is 100 + (1000 - 310) / 2 = 445.
					contextMessage.Show(new Point(Definition.PreviewPoint.X + (Definition.PreviewSize.Width - 310) / 2, Definition.PreviewPoint.Y + (Definition.PreviewSize.Height - 90) / 2), new Size(310, 90), new Point(10, 17), new Size(65, 65), Color.Salmon, "报表文件读取错误，请重新选择表文件。", new Point(75, 38), 1, 0);
				}
				else
				{					
					// With progress_type 0, Preview_Progress.Show centres later progress dialogs
					// on the preview area, or on the screen the first time.
					Preview_Show.progress_type = 0;
					// The scaling, thumbnail and search windows are closed so none of them keeps
					// showing data from the previous report.
					if (Definition.SetScaling) Preview_Initialize.preview_SetScaling.Form_Scaling.Form_Close();
					if (Definition.SetThumbnail) Preview_Initialize.preview_Thumbnail.Form_Thumbnail.Form_Close();
					if (Definition.SetSearch) Preview_Initialize.preview_Search.Form_Search.Form_Close();
					Preview_Initialize.Title_Label.Text = "✎  " + fileDialog.FileName + "  ✎  -- " + DateTime.Now.ToString() + "  ✎";
					// Report_Generation must run after Load_File has refilled Preview_Pages, and
					// the scaling check below reads the page count it produces.
					Preview_Show.Report_Generation(Definition.Preview_Pages);
					Preview_Show.panel_controls.Size = new Size(Preview_Show.panel_preview.Width - 18, Preview_Show.panel_preview.Height + 1);
					// When fewer than two pages are rendered, a Scaling value of 9 is replaced by
					// 8, and any other value is kept. Example: one page with Scaling 9 gives 8,
					// while three pages with Scaling 9 stays 9.
					Definition.Scaling = Preview_Show.report_pages.Count < 2 && Definition.Scaling == 9 ? 8 : Definition.Scaling;
					// The display restarts from the first page, index 0.
					Definition.Preview_Num = 0;
					Preview_Initialize.Paging(Definition.Preview_Num);
					Preview_Show.Display_Info();
					// Old search hits point at pages of the previous report, so they are dropped
					// before the redraw.
					Preview_Show.Search_Text.Clear();
					Preview_Show.Display(Definition.Scaling, 0);
					Preview_Initialize.Set_Menu();
				}
			}
		}

		/// <summary>
		/// 加载报表文件
		/// </summary>
		/// <param name="rpt_File"></param>
		/// <returns></returns>
		public static bool Load_File(String rpt_File)
		{
			// Returns false only when the XML cannot be read. In that case Serializer_Pages has
			// been emptied, but Preview_Pages and report_pages still hold the old report.
			// Exceptions raised later, inside SerializerToPages, are not caught here and reach the
			// caller.
			Definition.Serializer_Pages.Clear();
			try
			{
				Definition.Serializer_Pages = Serializer.XmlToObject<List<Definition.Serializer_Page>>(Definition.Serializer_Pages, rpt_File);
			}
			catch
			{
				return false;
			}
			// The wait window is skipped when Report_Interface.Print_OnlyFile is set.
			if (!Report_Interface.Print_OnlyFile)
            {
				Preview_ReadWait.Show();
			}
			// DoEvents lets the wait window paint before the conversion below runs on the UI
			// thread.
			System.Windows.Forms.Application.DoEvents();
			// Rendered pages, preview pages and cached memory are cleared first, because
			// SerializerToPages only appends.
			Preview_Show.report_pages.Clear();
			Definition.Preview_Pages.Clear();
			Definition.ClearMemory();
			SerializerToPages();
			return true;
		}

		/// <summary>
		/// 将XML格式的报表转为可显示的报表
		/// </summary>
		public static void SerializerToPages()
		{
			// Each serialized page becomes one Page_Face, appended to Preview_Pages in file order.
			for (int i = 0; i < Definition.Serializer_Pages.Count; i++)
			{
				Definition.Page_Face page_Face = new Definition.Page_Face();
				page_Face.Id = Definition.Serializer_Pages[i].Id;
				page_Face.Name = Definition.Serializer_Pages[i].Name;
				page_Face.Paper_Type = Definition.Serializer_Pages[i].Paper_Type;
				page_Face.Paper_Direction = Definition.Serializer_Pages[i].Paper_Direction;
				page_Face.Paper_Area = Definition.Serializer_Pages[i].Paper_Area;
				page_Face.Paper_Margin = Definition.Serializer_Pages[i].Paper_Margin;
				page_Face.Paper_Custom = Definition.Serializer_Pages[i].Paper_Custom;
				//页面区域对象
				for (int k = 0; k < Definition.Serializer_Pages[i].Band_Objects.Count; k++)
				{
					// Band images are stored as Base64 text, and a null entry stays a null image.
					Definition.BandObject bandObject = new Definition.BandObject
					{
						Band = Definition.Serializer_Pages[i].Band_Objects[k].Band,
						Region = Definition.Serializer_Pages[i].Band_Objects[k].Region,
						BandImage = Definition.Serializer_Pages[i].Band_Objects[k].BandImage != null ? Definition.Base64StringToImage(Definition.Serializer_Pages[i].Band_Objects[k].BandImage) : null,
						DraggingPoint = Definition.Serializer_Pages[i].Band_Objects[k].DraggingPoint
					};
					page_Face.Band_Objects.Add(bandObject);
				}
				// Link_Type is stored as a number and cast back to the LinkType enum.
				page_Face.Link_Set.Link_Type = (LinkType)Definition.Serializer_Pages[i].Link_Set.Link_Type;
				page_Face.Link_Set.Link_UserName = Definition.Serializer_Pages[i].Link_Set.Link_UserName;
				// The stored password is decrypted here.
				page_Face.Link_Set.Link_Pasword = StringEncrypt.Decrypt(Definition.Serializer_Pages[i].Link_Set.Link_Pasword);
				page_Face.Link_Set.Link_ConnectionIP = Definition.Serializer_Pages[i].Link_Set.Link_ConnectionIP;
				page_Face.Link_Set.Link_DataName = Definition.Serializer_Pages[i].Link_Set.Link_DataName;
				page_Face.Link_Set.Link_Sql = Definition.Serializer_Pages[i].Link_Set.Link_Sql;
				page_Face.Link_Set.Link_Key = Definition.Serializer_Pages[i].Link_Set.Link_Key;
				page_Face.Link_Set.MySQL_Port = Definition.Serializer_Pages[i].Link_Set.MySQL_Port;
				page_Face.TabName = Definition.Serializer_Pages[i].TabName;
				page_Face.Pcode_Type = Definition.Serializer_Pages[i].Pcode_Type;
				// Record_Num starts at 0 for every loaded page, whatever the file holds.
				page_Face.Record_Num = 0;
				page_Face.Record_Enable = Definition.Serializer_Pages[i].Record_Enable;
				page_Face.Link_Set.Link_Type = (LinkType)Definition.Serializer_Pages[i].Link_Set.Link_Type;
				page_Face.Link_Set.Link_UserName = Definition.Serializer_Pages[i].Link_Set.Link_UserName;
				page_Face.Link_Set.Link_ConnectionIP = Definition.Serializer_Pages[i].Link_Set.Link_ConnectionIP;
				page_Face.Link_Set.Link_DataName = Definition.Serializer_Pages[i].Link_Set.Link_DataName;
				page_Face.Link_Set.Link_Sql = Definition.Serializer_Pages[i].Link_Set.Link_Sql;
				page_Face.Link_Set.Link_Key = Definition.Serializer_Pages[i].Link_Set.Link_Key;
				// Each element's colours are HTML colour strings converted with
				// ColorTranslator.FromHtml. Its font style is parsed by name, so a text such as
				// "Bold, Italic" yields Bold | Italic, and an unknown name makes Enum.Parse throw.
				for (int j = 0; j < Definition.Serializer_Pages[i].PageElements.Count; j++)
				{
					Definition.PageElement pageElement = new Definition.PageElement
					{
						//报表元素
						Primxy = Definition.Serializer_Pages[i].PageElements[j].Primxy,
						Id = Definition.Serializer_Pages[i].PageElements[j].Id,
						Band = Definition.Serializer_Pages[i].PageElements[j].Band,
						Control_Image = Definition.Serializer_Pages[i].PageElements[j].Control_Image != null ? Definition.Base64StringToImage(Definition.Serializer_Pages[i].PageElements[j].Control_Image) : null,
						Region = Definition.Serializer_Pages[i].PageElements[j].Region,
						DraggingPoint = Definition.Serializer_Pages[i].PageElements[j].DraggingPoint,
						ControlType = (ControlType)Definition.Serializer_Pages[i].PageElements[j].ControlType,
						Field_Img = Definition.Serializer_Pages[i].PageElements[j].Field_Img != null ? Definition.Base64StringToImage(Definition.Serializer_Pages[i].PageElements[j].Field_Img) : null,
						Field_ImgZoom = Definition.Serializer_Pages[i].PageElements[j].Field_ImgZoom,
						Field_ImgPath = Definition.Serializer_Pages[i].PageElements[j].Field_ImgPath,
						Field_Text = Definition.Serializer_Pages[i].PageElements[j].Field_Text,
						Field_TextFont = Definition.Serializer_Pages[i].PageElements[j].Field_TextFont,
						Field_TextFontSize = Definition.Serializer_Pages[i].PageElements[j].Field_TextFontSize,
						Field_TextFontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), Definition.Serializer_Pages[i].PageElements[j].Field_TextFontStyle),
						Field_TextDirection = Definition.Serializer_Pages[i].PageElements[j].Field_TextDirection,
						Field_Constraint = Definition.Serializer_Pages[i].PageElements[j].Field_Constraint,
						Field_Statistical = Definition.Serializer_Pages[i].PageElements[j].Field_Statistical,
						Field_Calculate = Definition.Serializer_Pages[i].PageElements[j].Field_Calculate,
						Field_Align = Definition.Serializer_Pages[i].PageElements[j].Field_Align,
						Field_BoxLine = Definition.Serializer_Pages[i].PageElements[j].Field_BoxLine,
						Field_LineColor = ColorTranslator.FromHtml(Definition.Serializer_Pages[i].PageElements[j].Field_LineColor),
						Field_LineThickness = Definition.Serializer_Pages[i].PageElements[j].Field_LineThickness,
						Field_LineType = Definition.Serializer_Pages[i].PageElements[j].Field_LineType,
						Field_Shape = Definition.Serializer_Pages[i].PageElements[j].Field_Shape,
						BarCode_Isdata = Definition.Serializer_Pages[i].PageElements[j].BarCode_Isdata,
						BarCode_Text = Definition.Serializer_Pages[i].PageElements[j].BarCode_Text,
						BarCode_IconPath = Definition.Serializer_Pages[i].PageElements[j].BarCode_IconPath,
						BarCode_Color = ColorTranslator.FromHtml(Definition.Serializer_Pages[i].PageElements[j].BarCode_Color),
						BarCode_IconRegion = Definition.Serializer_Pages[i].PageElements[j].BarCode_IconRegion,
						Field_ControlColor = ColorTranslator.FromHtml(Definition.Serializer_Pages[i].PageElements[j].Field_ControlColor),
						Field_BackColor = ColorTranslator.FromHtml(Definition.Serializer_Pages[i].PageElements[j].Field_BackColor),
						Text_Effect = Definition.Serializer_Pages[i].PageElements[j].Text_Effect
					};
					// After the loop Current_Num holds the last element index, for example 4 for
					// five elements. A page with no elements keeps the value the new Page_Face
					// started with.
					page_Face.Current_Num = j;
					page_Face.PageElements.Add(pageElement);
				}
				Definition.Preview_Pages.Add(page_Face);
			}
		}
	}

}
