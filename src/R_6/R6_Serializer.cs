/*
 * Converts the designer's in-memory report pages (`Definition.Pages`) to and from a report file
 * with the `.rpt` extension. On save, each page, band and element is copied into the
 * `Serializer_*` classes in the shared `Serializer_Pages` list, which is then written as XML. On
 * load, that XML is read back into the same list and turned into live pages. `Load_Serializer`
 * also rebuilds the designer UI: tabs, design areas, the object tree and the data menus.
 * `Embedded_LoadSerializer` fills `Pages` without touching any control. On both paths, images go
 * through Base64 strings, colours through HTML colour strings and the connection password through
 * `StringEncrypt`. Both loaders also try each page's saved data link.
 */
using static R_6.Definition;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace R_6
{
    /// <summary>
    /// Static-only helper class. All state it reads and writes lives in `Definition` (`Pages`,
    /// `Pcurrent`, `Serializer_Pages`, `Report_Name` and the flags), so callers must treat these
    /// methods as changing global designer state.
    /// </summary>
    public class R6_Serializer
    {
        /// <summary>
        /// 报表序化 ：保存当前报表文件
        /// </summary>
        public static void Save_Report()
        {
            // Opens a save dialog limited to `*.rpt`. The suggested name is the file-name part of
            // the current `Report_Name`, without its directory.
            var saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "报表文件（*.rpt）|*.rpt";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;
            // `Path.GetFileName` strips the folder, so the dialog opens in its own start directory
            // with only the name filled in.
            saveFileDialog1.FileName = System.IO.Path.GetFileName(Definition.Report_Name); //自动生成文件名
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The change flag and the report name are updated before the file is written.
                // `Save_Serializer` has no error handling here, so if writing throws, these
                // already hold their new values.
                Definition.ReportChange_Flag = false;
                Definition.Report_Name = saveFileDialog1.FileName;
                // Passing 0 puts the control selection into state 0 before the pages are copied,
                // so the saved page data is taken after that state change.
                R6_Opertion.Set_ControlSelectState(0);
                // Writes every page in `Pages`, not just the one selected, to the chosen path.
                Save_Serializer(saveFileDialog1.FileName);
                // The timestamp shown in the title bar is the moment of saving (`DateTime.Now`),
                // not a value read from the file.
                R6_Initialize.Title_Label.Text = "✎ REPORT-FILE ✎ " + Definition.Report_Name + "    ✎ CREAT-TIME ✎ " + DateTime.Now.ToString() + "  ✎";
            }
        }
        /// <summary>
        /// 报表序化 ：读取报表文件中包括的报表，并还原到本机
        /// </summary>
        public static void Load_Report()
        {
            // When either the web-service flag or the socket flag is set, the unsaved-changes flag
            // is cleared, so the save prompt below is skipped.
            if (Definition.WebService_Flag || Definition.Socket_Flag)
            {
                Definition.ReportChange_Flag = false;
            }
            // Prompts only when the current report has unsaved edits.
            if (Definition.ReportChange_Flag)
            {
                // A 65×65 bitmap with a warning-triangle glyph is drawn for the message box and
                // disposed right after the box returns.
                Bitmap exImg = new Bitmap(65, 65);
                solteLix.ConextDrawText conextDrawText = new solteLix.ConextDrawText();
                conextDrawText.DrawFontAwesome(exImg, solteLix.ConextFontAwesome.Type.ExclamationTriangle, 65, Color.Salmon, new Point(0, 0), false);
                R6_MessageBox Messagebox = new R6_MessageBox();
                // Centres the 310×90 box over the main form. For example, with `FormPoint.X` = 100
                // and `FormSize.Width` = 1310, X = 100 + (1310 − 310) / 2 = 600; Y is worked out
                // the same way from the height and 90.
                int result = Messagebox.Show(new Size(310, 90), new Point(Definition.FormPoint.X + (Definition.FormSize.Width - 310) / 2, Definition.FormPoint.Y + (Definition.FormSize.Height - 90) / 2), exImg, new Point(10, 17), new Size(65, 65), "报表内容已改变，是否保存当前报表 ？", new Point(75, 35), Color.Black);
                exImg.Dispose();
                // A result of −1 cancels the whole load.
                if (result == -1)
                    return;
                // A positive result saves the current report and then returns, so no file is
                // opened in that case. Any other result (such as 0) falls through to the open
                // dialog without saving.
                if (result > 0)
                {
                    Save_Report();
                    return;
                }
            }
            // The open dialog uses the same `*.rpt` filter as the save dialog.
            var openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "报表文件（*.rpt）|*.rpt";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Opening a file switches the report back to file mode by clearing both the
                // web-service and socket flags. `Report_Name` is set before the load runs, so it
                // changes even if the load then fails.
                Definition.WebService_Flag = false;
                Definition.Socket_Flag = false;
                Definition.Report_Name = openFileDialog1.FileName;
                solteLix.ConextDialog conextDialog = new solteLix.ConextDialog();
                solteLix.ConextLabel conextLabel = new solteLix.ConextLabel();
                conextLabel.Put(conextDialog.form_panel, "正在读取报表数据，以及配置报表数据链接 . . .", new Point(30, 38));
                // Shows a modeless "reading data" dialog, centred with the same 310×90 arithmetic
                // as the prompt above.
                conextDialog.Create(FormStartPosition.Manual, new Size(310, 90), new Point(Definition.FormPoint.X + (Definition.FormSize.Width - 310) / 2, Definition.FormPoint.Y + (Definition.FormSize.Height - 90) / 2), null, 1, true, false, 0.97, "FormDialog");
                // Lets the message loop paint the dialog before `Load_Serializer` blocks the UI
                // thread with file reading and database connection attempts.
                Application.DoEvents();
                // `Load_Serializer` returns false only when the XML can't be read. In that case it
                // returns before hiding or changing any page, so the old report stays on screen.
                if (Load_Serializer(openFileDialog1.FileName))
                {
                    R6_Initialize.Title_Label.Text = "✎ REPORT-FILE ✎ " + Definition.Report_Name + "    ✎ CREAT-TIME ✎ " + DateTime.Now.ToString() + "  ✎";
                    Definition.ReportChange_Flag = false;
                    conextDialog.Form_Close();
                }
                else
                {
                    // The progress dialog is closed before the error message appears, so the two
                    // boxes don't overlap.
                    conextDialog.Form_Close();
                    solteLix.ConextMessage conextMessage = new solteLix.ConextMessage();
                    conextMessage.Show(new Point(Definition.FormPoint.X + (Definition.FormSize.Width - 310) / 2, Definition.FormPoint.Y + (Definition.FormSize.Height - 90) / 2), new Size(310, 90), new Point(10, 17), new Size(65, 65), Color.Salmon, "报表文件读取错误，请重新选择表文件。", new Point(75, 38), 1, 0);
                }
            }
        }
        /// <summary>
        /// 保存：序列化报表文件
        /// </summary>
        /// <param name="file"></param>
        public static void Save_Serializer(string file)
        {
            // `Serializer_Pages` is shared and reused, so it is cleared first. Without this, a
            // second save would write the pages from the first save again.
            Serializer_Pages.Clear();
            // Pages keep their order, so page i in the file becomes page i again when loaded.
            for (int i = 0; i < Pages.Count; i++)
            {
                var serializer_Page = new Definition.Serializer_Page();
                serializer_Page.Id = Pages[i].Id;
                serializer_Page.Name = Pages[i].Name;
                serializer_Page.Paper_Type = Pages[i].Paper_Type;
                serializer_Page.Paper_Direction = Pages[i].Paper_Direction;
                serializer_Page.Paper_Area = Pages[i].Paper_Area;
                serializer_Page.Paper_Margin = Pages[i].Paper_Margin;
                serializer_Page.Paper_Custom = Pages[i].Paper_Custom;
                serializer_Page.Current_Num = Pages[i].Current_Num;
                // The link type enum is stored as its integer value, and the loaders cast it back.
                // Reordering `LinkType` members would change what existing files mean.
                serializer_Page.Link_Set.Link_Type = (int)Pages[i].Link_Set.Link_Type;
                serializer_Page.Link_Set.Link_UserName = Pages[i].Link_Set.Link_UserName;
                // Only the password goes through `StringEncrypt`. User name, host, database name,
                // SQL and key are written as given, and both loaders call `Decrypt` on this field.
                serializer_Page.Link_Set.Link_Pasword = StringEncrypt.Encrypt(Pages[i].Link_Set.Link_Pasword);
                serializer_Page.Link_Set.Link_ConnectionIP = Pages[i].Link_Set.Link_ConnectionIP;
                serializer_Page.Link_Set.Link_DataName = Pages[i].Link_Set.Link_DataName;
                serializer_Page.Link_Set.Link_Sql = Pages[i].Link_Set.Link_Sql;
                serializer_Page.Link_Set.Link_Key = Pages[i].Link_Set.Link_Key;
                serializer_Page.Link_Set.MySQL_Port = Pages[i].Link_Set.MySQL_Port;

                // Only the table names and the field name/type pairs are copied. The loaders shown
                // here never read these two lists back.
                for (int j = 0; j < Pages[i].Data_TableNames.Count; j++)
                {
                    var Data_TableName = new Serializer_DataTableName() { tableName = Pages[i].Data_TableNames[j].tableName };
                    serializer_Page.Data_TableNames.Add(Data_TableName);
                }
                for (int j = 0; j < Pages[i].Data_Fields.Count; j++)
                {
                    var Data_Field = new Serializer_DataField() { Field_Name = Pages[i].Data_Fields[j].Field_Name, Field_Type = Pages[i].Data_Fields[j].Field_Type };
                    serializer_Page.Data_Fields.Add(Data_Field);
                }

                serializer_Page.TabName = Pages[i].TabName;
                serializer_Page.Pcode_Type = Pages[i].Pcode_Type;
                // `Record_Num` is written, but both loaders reset it to 0 instead of restoring it.
                serializer_Page.Record_Num = Pages[i].Record_Num;
                serializer_Page.Record_Enable = Pages[i].Record_Enable;
                for (int j = 0; j < Pages[i].Band_Objects.Count; j++)
                {
                    var band = new Serializer_BandObject();
                    band.Band = Pages[i].Band_Objects[j].Band;
                    band.Region = Pages[i].Band_Objects[j].Region;
                    // Images become Base64 strings so they fit in XML text. A null image stays
                    // null, and the loaders test for null before decoding.
                    band.BandImage = Pages[i].Band_Objects[j].BandImage != null ? ImgToBase64String(Pages[i].Band_Objects[j].BandImage) : null;
                    band.DraggingPoint = Pages[i].Band_Objects[j].DraggingPoint;
                    serializer_Page.Band_Objects.Add(band);
                }
                for (int j = 0; j < Pages[i].PageElements.Count; j++)
                {
                    var element = new Serializer_Element();
                    element.Primxy = Pages[i].PageElements[j].Primxy;
                    element.Id = Pages[i].PageElements[j].Id;
                    element.Band = Pages[i].PageElements[j].Band;
                    Bitmap bitmap = Pages[i].PageElements[j].Control_Image;
                    // `Control_Image` and `Field_Img` follow the same null-kept-as-null Base64
                    // rule as the band images.
                    element.Control_Image = bitmap != null ? ImgToBase64String(bitmap) : null;
                    element.Region = Pages[i].PageElements[j].Region;
                    element.DraggingPoint = Pages[i].PageElements[j].DraggingPoint;
                    element.ControlType = (int)Pages[i].PageElements[j].ControlType;
                    element.Field_Img = Pages[i].PageElements[j].Field_Img != null ? ImgToBase64String(Pages[i].PageElements[j].Field_Img) : null;
                    element.Field_ImgZoom = Pages[i].PageElements[j].Field_ImgZoom;
                    element.Field_ImgPath = Pages[i].PageElements[j].Field_ImgPath;
                    element.Field_Text = Pages[i].PageElements[j].Field_Text;
                    element.Field_TextFont = Pages[i].PageElements[j].Field_TextFont;
                    element.Field_TextFontSize = Pages[i].PageElements[j].Field_TextFontSize;
                    // `FontStyle` is a flags enum, so the text is a comma list. For example, Bold
                    // | Italic is written as "Bold, Italic", which `Enum.Parse` in the loaders
                    // turns back into the same combination.
                    element.Field_TextFontStyle = Pages[i].PageElements[j].Field_TextFontStyle.ToString();
                    element.Field_TextDirection = Pages[i].PageElements[j].Field_TextDirection;
                    element.Field_Constraint = Pages[i].PageElements[j].Field_Constraint;
                    element.Field_Statistical = Pages[i].PageElements[j].Field_Statistical;
                    element.Field_Calculate = Pages[i].PageElements[j].Field_Calculate;
                    element.Field_Align = Pages[i].PageElements[j].Field_Align;
                    element.Field_BoxLine = Pages[i].PageElements[j].Field_BoxLine;
                    // `ColorTranslator.ToHtml` gives a known colour's name (for example "Red") or
                    // "#RRGGBB" for any other colour. The HTML form has no alpha part, and
                    // `FromHtml` in the loaders reads both forms back.
                    element.Field_LineColor = ColorTranslator.ToHtml(Pages[i].PageElements[j].Field_LineColor);
                    element.Field_LineThickness = Pages[i].PageElements[j].Field_LineThickness;
                    element.Field_LineType = Pages[i].PageElements[j].Field_LineType;
                    element.Field_Shape = Pages[i].PageElements[j].Field_Shape;

                    element.BarCode_Isdata = Pages[i].PageElements[j].BarCode_Isdata;
                    element.BarCode_Text = Pages[i].PageElements[j].BarCode_Text;
                    element.BarCode_IconPath = Pages[i].PageElements[j].BarCode_IconPath;
                    element.BarCode_Color = ColorTranslator.ToHtml(Pages[i].PageElements[j].BarCode_Color);
                    element.BarCode_IconRegion = Pages[i].PageElements[j].BarCode_IconRegion;

                    element.Field_ControlColor = ColorTranslator.ToHtml(Pages[i].PageElements[j].Field_ControlColor);
                    element.Field_BackColor = ColorTranslator.ToHtml(Pages[i].PageElements[j].Field_BackColor);
                    element.Text_Effect = Pages[i].PageElements[j].Text_Effect;

                    serializer_Page.PageElements.Add(element);
                }

                Serializer_Pages.Add(serializer_Page);
            }
            // Writes the whole list as one XML document to `file`.
            Serializer.ObjectToXml(Serializer_Pages, file);
        }
        /// <summary>
        /// 读取报表文件中全部的报表对象
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static bool Load_Serializer(string file)
        {
            //反序列化：读取报表文件到列表中
            Serializer_Pages.Clear();
            // The list and memory are cleared before parsing, so a failed parse still leaves
            // `Serializer_Pages` empty.
            Definition.ClearMemory();
            try
            {
                // Any exception from reading or parsing the XML ends the load with false. No page
                // or control has been changed by this point.
                Serializer_Pages = Serializer.XmlToObject(Serializer_Pages, file);
            }
            catch
            {
                return false;
            }
            //载入报表
            R6_Initialize.page_Design.Visible = false;
            // The design surface and object tree stay hidden while pages are rebuilt, and are
            // shown again at the end.
            R6_PageListManage.Object_Box.Visible = false;
            // Old pages are counted before new ones are added. New pages are appended after them,
            // and exactly this many pages are then removed from the front.
            int oldPCount = Pages.Count;
            // `option_Records` is cleared before the pages are rebuilt.
            option_Records.Clear();
            for (int i = 0; i < Serializer_Pages.Count; i++)
            {
                // Resets the tree entry of the page that is current before the switch to a light
                // grey. This needs an entry named `MainItem_` plus the current `Pcurrent` to
                // exist.
                R6_PageListManage.Object_Box.Controls["MainItem_" + Pcurrent.ToString()].BackColor = Color.FromArgb(250, 250, 250);
                // `Pcurrent` is set to the current page count, the index that `Add_reportPage`
                // gives the new page. The code below then reaches that page as `Pages[Pcurrent]`.
                Pcurrent = Pages.Count;
                R6_PageListManage.Add_reportPage();
                R6_Design design = new R6_Design();
                design.Created();
                // The design area is hidden while its paper element is added, then shown once the
                // area is placed in its tab.
                design.design_Area.Visible = false;
                design.Add_NewPaperElement(design.design_Area);
                // The tab first gets a label with the 1-based index (for example, `Pcurrent` 2
                // gives "报表页 - 3"). Once the elements are loaded, the label is replaced with the
                // page's saved name.
                R6_Initialize.conextTab.NewItem("  报表页 - " + (Pcurrent + 1).ToString() + "  ");
                R6_Initialize.conextTab.AddControl(Pcurrent, design.desing_Box);
                design.design_Area.Visible = true;
                Pages[Pcurrent].Id = Serializer_Pages[i].Id;
                Pages[Pcurrent].Name = Serializer_Pages[i].Name;
                Pages[Pcurrent].Paper_Type = Serializer_Pages[i].Paper_Type;
                Pages[Pcurrent].Paper_Direction = Serializer_Pages[i].Paper_Direction;
                Pages[Pcurrent].Paper_Area = Serializer_Pages[i].Paper_Area;
                Pages[Pcurrent].Paper_Margin = Serializer_Pages[i].Paper_Margin;
                Pages[Pcurrent].Paper_Custom = Serializer_Pages[i].Paper_Custom;
                // Runs after all paper fields are assigned, so `Set_Paper` works from the restored
                // paper type, direction, area, margin and custom size rather than the defaults of
                // a new page.
                R6_PaperTypeBox.Set_Paper();
                // Saved bands are copied by index into the bands the new page already has. The
                // page must hold at least as many bands as the file lists, or the indexer throws.
                for (int j = 0; j < Serializer_Pages[i].Band_Objects.Count; j++)
                {
                    Pages[Pcurrent].Band_Objects[j].Band = Serializer_Pages[i].Band_Objects[j].Band;
                    Pages[Pcurrent].Band_Objects[j].Region = Serializer_Pages[i].Band_Objects[j].Region;
                    Pages[Pcurrent].Band_Objects[j].BandImage = Serializer_Pages[i].Band_Objects[j].BandImage != null ? Base64StringToImage(Serializer_Pages[i].Band_Objects[j].BandImage) : null;
                    Pages[Pcurrent].Band_Objects[j].DraggingPoint = Serializer_Pages[i].Band_Objects[j].DraggingPoint;
                }
                // The integer written by `Save_Serializer` is cast back to `LinkType`.
                Pages[Pcurrent].Link_Set.Link_Type = (LinkType)(Serializer_Pages[i].Link_Set.Link_Type);
                Pages[Pcurrent].Link_Set.Link_UserName = Serializer_Pages[i].Link_Set.Link_UserName;
                // Reverses the `StringEncrypt.Encrypt` applied when the file was saved, so the
                // link holds the plain password again.
                Pages[Pcurrent].Link_Set.Link_Pasword = StringEncrypt.Decrypt(Serializer_Pages[i].Link_Set.Link_Pasword);
                Pages[Pcurrent].Link_Set.Link_ConnectionIP = Serializer_Pages[i].Link_Set.Link_ConnectionIP;
                Pages[Pcurrent].Link_Set.Link_DataName = Serializer_Pages[i].Link_Set.Link_DataName;
                Pages[Pcurrent].Link_Set.Link_Sql = Serializer_Pages[i].Link_Set.Link_Sql;
                Pages[Pcurrent].Link_Set.Link_Key = Serializer_Pages[i].Link_Set.Link_Key;
                Pages[Pcurrent].Link_Set.MySQL_Port = Serializer_Pages[i].Link_Set.MySQL_Port;
                Pages[Pcurrent].TabName = Serializer_Pages[i].TabName;
                Pages[Pcurrent].Pcode_Type = Serializer_Pages[i].Pcode_Type;
                Pages[Pcurrent].Record_Num = 0;
                Pages[Pcurrent].Record_Enable = Serializer_Pages[i].Record_Enable;
                // A page with no link skips the database step. Otherwise the saved settings are
                // tested with a live connection attempt.
                if (Pages[Pcurrent].Link_Set.Link_Type != LinkType.None)
                {
                    // On success, table names are fetched and the connection is closed straight
                    // away. The data-table menu is then rebuilt for the new table list.
                    if (DataBase.Initialize_DataLink(Pages[Pcurrent].Link_Set.Link_Type, Pages[Pcurrent].Link_Set.Link_UserName, Pages[Pcurrent].Link_Set.Link_Pasword, Pages[Pcurrent].Link_Set.Link_ConnectionIP, Pages[Pcurrent].Link_Set.Link_DataName, Pages[Pcurrent].Link_Set.MySQL_Port))
                    {
                        // Pass the page's link type so the call goes to the matching database
                        // type.
                        DataBase.Get_TableName(Pages[Pcurrent].Link_Set.Link_Type);
                        DataBase.Close_DataLink(Pages[Pcurrent].Link_Set.Link_Type);
                        R6_InitializeAuxMenu.Set_DataTabMenu();
                    }
                    else
                    {
                        // When the connection fails, the link is dropped: the type becomes `None`
                        // and the credentials, host, database, SQL, key and table name are nulled,
                        // so the page opens without a data source. `MySQL_Port` is left as loaded.
                        Pages[Pcurrent].Link_Set.Link_Type = LinkType.None;
                        Pages[Pcurrent].Link_Set.Link_UserName = null;
                        Pages[Pcurrent].Link_Set.Link_Pasword = null;
                        Pages[Pcurrent].Link_Set.Link_ConnectionIP = null;
                        Pages[Pcurrent].Link_Set.Link_DataName = null;
                        Pages[Pcurrent].Link_Set.Link_Sql = null;
                        Pages[Pcurrent].Link_Set.Link_Key = null;
                        Pages[Pcurrent].TabName = null;
                    }
                }
                // Every element is rebuilt from the file in order, and each one also gets an entry
                // in the object list.
                for (int j = 0; j < Serializer_Pages[i].PageElements.Count; j++)
                {
                    var element = new PageElement();
                    element.Primxy = Serializer_Pages[i].PageElements[j].Primxy;
                    element.Id = Serializer_Pages[i].PageElements[j].Id;
                    element.Band = Serializer_Pages[i].PageElements[j].Band;
                    element.Control_Image = Serializer_Pages[i].PageElements[j].Control_Image != null ? Base64StringToImage(Serializer_Pages[i].PageElements[j].Control_Image) : null;
                    element.Region = Serializer_Pages[i].PageElements[j].Region;
                    element.DraggingPoint = Serializer_Pages[i].PageElements[j].DraggingPoint;
                    // The control type is restored from the integer stored on save, so changing
                    // the `ControlType` order would change loaded elements.
                    element.ControlType = (ControlType)Serializer_Pages[i].PageElements[j].ControlType;
                    element.Field_Img = Serializer_Pages[i].PageElements[j].Field_Img != null ? Base64StringToImage(Serializer_Pages[i].PageElements[j].Field_Img) : null;
                    element.Field_ImgZoom = Serializer_Pages[i].PageElements[j].Field_ImgZoom;
                    element.Field_ImgPath = Serializer_Pages[i].PageElements[j].Field_ImgPath;
                    element.Field_Text = Serializer_Pages[i].PageElements[j].Field_Text;
                    element.Field_TextFont = Serializer_Pages[i].PageElements[j].Field_TextFont;
                    element.Field_TextFontSize = Serializer_Pages[i].PageElements[j].Field_TextFontSize;
                    // Parses the comma-list text written on save. For example, "Bold, Italic"
                    // becomes Bold | Italic.
                    element.Field_TextFontStyle = (FontStyle)System.Enum.Parse(typeof(FontStyle), Serializer_Pages[i].PageElements[j].Field_TextFontStyle);
                    element.Field_TextDirection = Serializer_Pages[i].PageElements[j].Field_TextDirection;
                    element.Field_Constraint = Serializer_Pages[i].PageElements[j].Field_Constraint;
                    element.Field_Statistical = Serializer_Pages[i].PageElements[j].Field_Statistical;
                    element.Field_Calculate = Serializer_Pages[i].PageElements[j].Field_Calculate;
                    element.Field_Align = Serializer_Pages[i].PageElements[j].Field_Align;
                    element.Field_BoxLine = Serializer_Pages[i].PageElements[j].Field_BoxLine;
                    // Every colour string goes through `FromHtml`, which accepts the known names
                    // and "#RRGGBB" values that `ToHtml` produced.
                    element.Field_LineColor = ColorTranslator.FromHtml(Serializer_Pages[i].PageElements[j].Field_LineColor);
                    element.Field_LineThickness = Serializer_Pages[i].PageElements[j].Field_LineThickness;
                    element.Field_LineType = Serializer_Pages[i].PageElements[j].Field_LineType;
                    element.Field_Shape = Serializer_Pages[i].PageElements[j].Field_Shape;

                    element.BarCode_Isdata = Serializer_Pages[i].PageElements[j].BarCode_Isdata;
                    element.BarCode_Text = Serializer_Pages[i].PageElements[j].BarCode_Text;
                    element.BarCode_IconPath = Serializer_Pages[i].PageElements[j].BarCode_IconPath;
                    element.BarCode_Color = ColorTranslator.FromHtml(Serializer_Pages[i].PageElements[j].BarCode_Color);
                    element.BarCode_IconRegion = Serializer_Pages[i].PageElements[j].BarCode_IconRegion;

                    element.Field_ControlColor = ColorTranslator.FromHtml(Serializer_Pages[i].PageElements[j].Field_ControlColor);
                    element.Field_BackColor = ColorTranslator.FromHtml(Serializer_Pages[i].PageElements[j].Field_BackColor);
                    element.Text_Effect = Serializer_Pages[i].PageElements[j].Text_Effect;
                    // Set on each pass, so after the loop `Current_Num` is the last element's
                    // index (Count − 1). With no elements it keeps the value of the new page.
                    Pages[Pcurrent].Current_Num = j;
                    Pages[Pcurrent].PageElements.Add(element);
                    // Adds an object-list entry for this element, using its band and control type.
                    R6_PageListManage.AddItem(element.Band, (int)element.ControlType);
                }
                ((solteLix.TreeViewEx)R6_PageListManage.Object_Box.Controls["MainItem_" + Pcurrent.ToString()]).Nodes[0].Text = Pages[Pcurrent].Name;
                // The placeholder tab label is replaced with the page's saved name, padded with
                // two spaces on each side.
                R6_Initialize.conextTab.setLabelText(Pcurrent, "  " + Pages[Pcurrent].Name + "  ");
                // `R6_Opertion.Record` is called twice for each finished page.
                R6_Opertion.Record();
                R6_Opertion.Record();
            }
            //删除旧页面
            for (int i = 0; i < oldPCount; i++)
            {
                // Each pass removes the page at index 0. The old pages sit in front of the new
                // ones, so `oldPCount` passes remove exactly them. For example, with 2 old and 3
                // loaded pages, indices 0 to 4 shrink to the 3 loaded ones.
                Pcurrent = 0;
                // The argument 2 is passed as given to `Delete_reportPage`.
                R6_PageListManage.Delete_reportPage(2);
            }
            //set report page
            Pcurrent = Pages.Count - 1;
            // After the old pages are removed, the last loaded page becomes current and its tab is
            // selected.
            R6_Initialize.conextTab.setSelect(Pcurrent);
            // Control-value panels are filled only when the page has elements. `Current_Num` then
            // points at the last element added in the loop.
            if (Pages[Pcurrent].PageElements.Count > 0)
            {
                // Shows the value panel for the selected element's control type, then fills in its
                // values and marks it selected (state 1).
                R6_ControlValueBox.Set_ControlValue(Pages[Pcurrent].PageElements[Pages[Pcurrent].Current_Num].ControlType);
                //恢复控件属性赋值窗体的控件值
                R6_SetControlValue.SetValue();
                R6_Opertion.Set_ControlSelectState(1);
            }
            R6_PageListManage.Display_ListInfo();
            R6_ControlInfo.Info_SelectControlType();
            R6_ControlInfo.Info_SelectControlPoint();
            R6_InitializeAuxMenu.Set_FieldMenu();
            R6_Initialize.page_Design.Visible = true;
            R6_PageListManage.Object_Box.Visible = true;
            // A Y value well beyond the content height scrolls the object tree to its end, where
            // the pages just loaded appear.
            R6_PageListManage.Object_Box.AutoScrollPosition = new Point(0, 99999); //滚动条到底
            // Focus moves to the tree entry of the current page, the last loaded one.
            R6_PageListManage.Object_Box.Controls["MainItem_" + Pcurrent.ToString()].Focus();
            return true;
        }
        /// <summary>
        /// 读取报表文件中全部的报表对象
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static bool Embedded_LoadSerializer(string file)
        {
            //反序列化：读取报表文件到列表中
            Serializer_Pages.Clear();
            // Same parse step as `Load_Serializer`: the list and memory are cleared, and an
            // unreadable file returns false before `Pages` is touched.
            Definition.ClearMemory();
            try
            {
                // Reads the file into the shared `Serializer_Pages` list.
                Serializer_Pages = Serializer.XmlToObject(Serializer_Pages, file);
            }
            catch
            {
                return false;
            }
            // This loader never removes earlier pages, so the loaded pages are appended after any
            // that already exist in `Pages`.
            int oldPCount = Pages.Count;
            option_Records.Clear();
            for (int i = 0; i < Serializer_Pages.Count; i++)
            {
                // `Pcurrent` becomes the index of the page added on the next line. When the loop
                // ends, it points at the last loaded page.
                Pcurrent = Pages.Count;
                // A bare `Page_Face` is added directly, with no tab, design area or tree entry, so
                // this path touches no form controls.
                Pages.Add(new Definition.Page_Face());
                Pages[Pcurrent].Id = Serializer_Pages[i].Id;
                Pages[Pcurrent].Name = Serializer_Pages[i].Name;
                Pages[Pcurrent].Paper_Type = Serializer_Pages[i].Paper_Type;
                Pages[Pcurrent].Paper_Direction = Serializer_Pages[i].Paper_Direction;
                Pages[Pcurrent].Paper_Area = Serializer_Pages[i].Paper_Area;
                Pages[Pcurrent].Paper_Margin = Serializer_Pages[i].Paper_Margin;
                Pages[Pcurrent].Paper_Custom = Serializer_Pages[i].Paper_Custom;
                // Unlike `Load_Serializer`, bands are appended to the new page's list, so any
                // number of saved bands is accepted.
                for (int j = 0; j < Serializer_Pages[i].Band_Objects.Count; j++)
                {
                    // Each band gets its name, region, image (decoded from Base64, or null) and
                    // dragging point from the file.
                    var band = new Definition.BandObject(); band.Band = Serializer_Pages[i].Band_Objects[j].Band;
                    band.Region = Serializer_Pages[i].Band_Objects[j].Region;
                    band.BandImage = Serializer_Pages[i].Band_Objects[j].BandImage != null ? Base64StringToImage(Serializer_Pages[i].Band_Objects[j].BandImage) : null;
                    band.DraggingPoint = Serializer_Pages[i].Band_Objects[j].DraggingPoint;
                    Pages[Pcurrent].Band_Objects.Add(band);
                }
                // The link settings are restored the same way as in `Load_Serializer`: the type is
                // cast from its integer and the password is decrypted.
                Pages[Pcurrent].Link_Set.Link_Type = (LinkType)Serializer_Pages[i].Link_Set.Link_Type;
                Pages[Pcurrent].Link_Set.Link_UserName = Serializer_Pages[i].Link_Set.Link_UserName;
                Pages[Pcurrent].Link_Set.Link_Pasword = StringEncrypt.Decrypt(Serializer_Pages[i].Link_Set.Link_Pasword);
                Pages[Pcurrent].Link_Set.Link_ConnectionIP = Serializer_Pages[i].Link_Set.Link_ConnectionIP;
                Pages[Pcurrent].Link_Set.Link_DataName = Serializer_Pages[i].Link_Set.Link_DataName;
                Pages[Pcurrent].Link_Set.Link_Sql = Serializer_Pages[i].Link_Set.Link_Sql;
                Pages[Pcurrent].Link_Set.Link_Key = Serializer_Pages[i].Link_Set.Link_Key;
                Pages[Pcurrent].Link_Set.MySQL_Port = Serializer_Pages[i].Link_Set.MySQL_Port;
                Pages[Pcurrent].TabName = Serializer_Pages[i].TabName;
                Pages[Pcurrent].Pcode_Type = Serializer_Pages[i].Pcode_Type;
                Pages[Pcurrent].Record_Num = 0;
                Pages[Pcurrent].Record_Enable = Serializer_Pages[i].Record_Enable;
                // Same connection test as `Load_Serializer`, but without a menu refresh. A failed
                // attempt clears the link and table name the same way, leaving `MySQL_Port` as
                // loaded.
                if (Pages[Pcurrent].Link_Set.Link_Type != LinkType.None)
                {
                    if (DataBase.Initialize_DataLink(Pages[Pcurrent].Link_Set.Link_Type, Pages[Pcurrent].Link_Set.Link_UserName, Pages[Pcurrent].Link_Set.Link_Pasword, Pages[Pcurrent].Link_Set.Link_ConnectionIP, Pages[Pcurrent].Link_Set.Link_DataName, Pages[Pcurrent].Link_Set.MySQL_Port))
                    {
                        DataBase.Get_TableName(Pages[Pcurrent].Link_Set.Link_Type);
                        DataBase.Close_DataLink(Pages[Pcurrent].Link_Set.Link_Type);
                    }
                    else
                    {
                        Pages[Pcurrent].Link_Set.Link_Type = LinkType.None;
                        Pages[Pcurrent].Link_Set.Link_UserName = null;
                        Pages[Pcurrent].Link_Set.Link_Pasword = null;
                        Pages[Pcurrent].Link_Set.Link_ConnectionIP = null;
                        Pages[Pcurrent].Link_Set.Link_DataName = null;
                        Pages[Pcurrent].Link_Set.Link_Sql = null;
                        Pages[Pcurrent].Link_Set.Link_Key = null;
                        Pages[Pcurrent].TabName = null;
                    }
                }
                // Elements are rebuilt in file order with the same conversions as
                // `Load_Serializer`, but no object-list entries are added.
                for (int j = 0; j < Serializer_Pages[i].PageElements.Count; j++)
                {
                    var element = new PageElement();
                    element.Primxy = Serializer_Pages[i].PageElements[j].Primxy;
                    element.Id = Serializer_Pages[i].PageElements[j].Id;
                    element.Band = Serializer_Pages[i].PageElements[j].Band;
                    element.Control_Image = Serializer_Pages[i].PageElements[j].Control_Image != null ? Base64StringToImage(Serializer_Pages[i].PageElements[j].Control_Image) : null;
                    element.Region = Serializer_Pages[i].PageElements[j].Region;
                    element.DraggingPoint = Serializer_Pages[i].PageElements[j].DraggingPoint;
                    element.ControlType = (ControlType)Serializer_Pages[i].PageElements[j].ControlType;
                    element.Field_Img = Serializer_Pages[i].PageElements[j].Field_Img != null ? Base64StringToImage(Serializer_Pages[i].PageElements[j].Field_Img) : null;
                    element.Field_ImgZoom = Serializer_Pages[i].PageElements[j].Field_ImgZoom;
                    element.Field_ImgPath = Serializer_Pages[i].PageElements[j].Field_ImgPath;
                    element.Field_Text = Serializer_Pages[i].PageElements[j].Field_Text;
                    element.Field_TextFont = Serializer_Pages[i].PageElements[j].Field_TextFont;
                    element.Field_TextFontSize = Serializer_Pages[i].PageElements[j].Field_TextFontSize;
                    element.Field_TextFontStyle = (FontStyle)System.Enum.Parse(typeof(FontStyle), Serializer_Pages[i].PageElements[j].Field_TextFontStyle);
                    element.Field_TextDirection = Serializer_Pages[i].PageElements[j].Field_TextDirection;
                    element.Field_Constraint = Serializer_Pages[i].PageElements[j].Field_Constraint;
                    element.Field_Statistical = Serializer_Pages[i].PageElements[j].Field_Statistical;
                    element.Field_Calculate = Serializer_Pages[i].PageElements[j].Field_Calculate;
                    element.Field_Align = Serializer_Pages[i].PageElements[j].Field_Align;
                    element.Field_BoxLine = Serializer_Pages[i].PageElements[j].Field_BoxLine;
                    element.Field_LineColor = ColorTranslator.FromHtml(Serializer_Pages[i].PageElements[j].Field_LineColor);
                    element.Field_LineThickness = Serializer_Pages[i].PageElements[j].Field_LineThickness;
                    element.Field_LineType = Serializer_Pages[i].PageElements[j].Field_LineType;
                    element.Field_Shape = Serializer_Pages[i].PageElements[j].Field_Shape;

                    element.BarCode_Isdata = Serializer_Pages[i].PageElements[j].BarCode_Isdata;
                    element.BarCode_Text = Serializer_Pages[i].PageElements[j].BarCode_Text;
                    element.BarCode_IconPath = Serializer_Pages[i].PageElements[j].BarCode_IconPath;
                    element.BarCode_Color = ColorTranslator.FromHtml(Serializer_Pages[i].PageElements[j].BarCode_Color);
                    element.BarCode_IconRegion = Serializer_Pages[i].PageElements[j].BarCode_IconRegion;

                    element.Field_ControlColor = ColorTranslator.FromHtml(Serializer_Pages[i].PageElements[j].Field_ControlColor);
                    element.Field_BackColor = ColorTranslator.FromHtml(Serializer_Pages[i].PageElements[j].Field_BackColor);
                    element.Text_Effect = Serializer_Pages[i].PageElements[j].Text_Effect;
                    // As in `Load_Serializer`, `Current_Num` ends at the last element's index.
                    Pages[Pcurrent].Current_Num = j;
                    Pages[Pcurrent].PageElements.Add(element);
                }
            }
            // Returns true once every page is built. Database connection failures don't change
            // this result; they only clear the page's link.
            return true;
        }
    }
}
