/*
 * Prints the report's preview pages as a System.Drawing print job. Print_Pages resets the shared
 * counters and runs Calc_Page, which turns every definition page into a numbered entry in
 * list_PageNums and then keeps, in print_Nums, only the sheets named in
 * Report_Print.page_PrintScope. PrintDocument then raises QueryPageSettings and PrintPage once per
 * sheet; both read print_Nums[list_add], and the print methods advance list_add and page_num after
 * drawing. Data-linked pages repeat band-1 elements once per table row and draw header and footer
 * through Draw_NoDataPage. Conversion_Code formats page codes, and Draw_Barcode and Render_BarCode
 * render barcodes and QR codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Data;
using QRCoder;



namespace R_6
{
    /// <summary>
    /// All state is static, so only one print job can use these counters and lists at a time.
    /// </summary>
    public class Report_PrintPage
    {
        /// <summary>
        /// Shared text and icon renderer, used by both the data-page and the static-page drawing
        /// paths.
        /// </summary>
        private static solteLix.ConextDrawText DrawText = new solteLix.ConextDrawText();

        /// <summary>
        /// Job object created by Print_Pages and disposed once Print returns.
        /// </summary>
        private static PrintDocument pd;

        /// <summary>
        /// Count of sheets drawn in the current job; PrintPage compares it with print_Nums.Count to
        /// end the job.
        /// </summary>
        public static int page_num;
        /// <summary>
        /// Index into print_Nums of the sheet being printed; it advances in step with page_num.
        /// </summary>
        private static int list_add;
        /// <summary>
        /// Total sheet count across all definition pages, set by Calc_Page and used by the "of N"
        /// page-code formats.
        /// </summary>
        private static int Altogether;

        /// <summary>
        /// One entry per definition page. The string fields hold pipe-wrapped lists with one item
        /// per sheet that page produces, for example "|2|3|4|".
        /// </summary>
        public class List_PageNum
        {
            /// <summary>
            /// Number of sheets this definition page yields: 1 for an unlinked page, or the
            /// row-block count for a data page.
            /// </summary>
            public int scope;
            /// <summary>
            /// Running sheet numbers across the whole report, for example "|2|3|4|"; PrintScope
            /// lookups search this field.
            /// </summary>
            public string num;
            /// <summary>
            /// For data pages, 1-based block ordinals within the page ("|1|2|3|"); for unlinked
            /// pages, the same value as num.
            /// </summary>
            public string src_num;
            /// <summary>
            /// True when the page is linked to a data source and is printed by Print_DataPage.
            /// </summary>
            public bool data;
            /// <summary>
            /// 1-based position of the page in Definition.Preview_Pages; the handlers subtract 1 to
            /// index it.
            /// </summary>
            public int id;
            /// <summary>
            /// Pipe-wrapped page codes shown by page-number elements; these restart when Pcode_Type
            /// is 1.
            /// </summary>
            public string p_code;
            public List_PageNum(int n, string m, string s, bool d, int i, string c)
            {
                scope = n;
                num = m;
                src_num = s;
                data = d;
                id = i;
                p_code = c;
            }
        }
        /// <summary>
        /// Filled by Calc_Page; cleared at the start of each call.
        /// </summary>
        public static List<List_PageNum> list_PageNums = new List<List_PageNum>();

        /// <summary>
        /// One sheet to print, in print order, resolved from list_PageNums.
        /// </summary>
        public class Print_Num
        {
            public bool data;
            public int id;
            /// <summary>
            /// Row-block ordinal taken from src_num; Print_DataPage uses it to compute the first
            /// table row on the sheet.
            /// </summary>
            public int num;
            /// <summary>
            /// Single page code passed to page-number elements; it is parsed with int.Parse when
            /// drawn.
            /// </summary>
            public string pcode;
            public Print_Num(bool d,int i,int n, string c)
            {
                data = d;
                id = i;
                num = n;
                pcode = c;
            }
        }
        /// <summary>
        /// Drives the whole job: its length decides how many sheets print, and it must not be
        /// empty, because the first page-settings query reads print_Nums[0].
        /// </summary>
        public static List<Print_Num> print_Nums = new List<Print_Num>();

        /// <summary>
        /// The handlers read state that Calc_Page builds, so the counters must be reset and
        /// Calc_Page must run before Print.
        /// </summary>
        public static void Print_Pages()
        {
            page_num = 0;
            list_add = 0;
            Altogether = 0;

            // #1 计算每一个页面实际的页码
            Calc_Page();

            // A new document per call, so handlers from an earlier job are not carried over.
            pd = new PrintDocument();
            
            pd.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);

            // PrintDocument raises QueryPageSettings before each PrintPage, which lets every sheet
            // take the paper size and orientation of its own definition page.
            pd.QueryPageSettings += new QueryPageSettingsEventHandler(PrintDocument_QueryPageSettings);

            // Print blocks until every PrintPage call has returned, so disposing right after it is
            // done only once the job has finished.
            pd.Print();

            // 释放打印机文档对象
            pd.Dispose();
        }

        /// <summary>
        /// Numbers every sheet the report would produce, then resolves the requested scope into
        /// print_Nums. Example with pages A (unlinked), B (linked, 25 rows at 10 rows per sheet)
        /// and C (unlinked): A gets "|1|"; B gets num "|2|3|4|", src_num "|1|2|3|" and codes
        /// "|2|3|4|"; C gets "|5|". Altogether ends at 5.
        /// </summary>
        public static void Calc_Page()
        {
            list_PageNums.Clear();   // 清理链接页
            print_Nums.Clear();      // 清理绘制规则表

            // i is the running page code, j the 1-based definition page index, and k the extra
            // sheets added so far by data pages, so j + k is the sheet number of the next page.
            int i = 0;            // 连接页码
            int j = 1;            // 实际页码，每页自增1
            int k = 0;
            
            for (int a = 0; a < Definition.Preview_Pages.Count; a++)
            {
                // Unlinked pages always occupy exactly one sheet.
                if (Definition.Preview_Pages[a].Link_Set.Link_Type == LinkType.None)
                {
                    i++;

                    // 新建页码必须重计数
                    if (Definition.Preview_Pages[a].Pcode_Type == 1)
                    {
                        // The increment comes first, so a restart makes this page's code 1.
                        i = 1;
                    }

                    // 创建绘制列表
                    list_PageNums.Add(new List_PageNum(1, "|" + (j + k).ToString() + "|", "|" + (j + k).ToString() + "|", false, j, i.ToString()));
                    Altogether++;
                }
                else
                {
                    // 新建页码必须重计数
                    if (Definition.Preview_Pages[a].Pcode_Type == 1)
                    {
                        // Set to 0 because the inner loop increments before use, so the first
                        // sheet of this page gets code 1.
                        i = 0;
                    }

                    // Same row pitch and usable height as Print_DataPage, which computes them
                    // again; both must stay identical or the page numbers will not match the rows
                    // printed. A band-1 height of exactly 47 makes datarheight zero, and the
                    // integer division throws.
                    int datarheight = Definition.Preview_Pages[a].Band_Objects[1].Region.Height - 42 - 5;
                    int datalines = Definition.Preview_Pages[a].Band_Objects[2].Region.Bottom + 20 - 1 - Definition.Preview_Pages[a].Band_Objects[2].Region.Height - 126 - (Definition.Preview_Pages[a].Band_Objects[0].Region.Bottom - 60);
                    // Integer division gives the whole rows per sheet; for example, datalines 205
                    // with pitch 20 gives 10.
                    int rpages = datalines / datarheight;

                    // Loads the page's data table into dt, so the row count below reflects the
                    // current data.
                    DataBase.Set_ElementDataTable(Definition.Preview_Pages[a]);
                    // Rounds up so a partial last block still gets a sheet: 25 rows at 10 per
                    // sheet gives 3. An empty table gives 0 sheets.
                    int spages = (int)Math.Ceiling((double)Definition.Preview_Pages[a].dt.Rows.Count / (double)rpages);

                    string id = "";
                    string num = "";
                    string code = "";

                    // Builds the three parallel lists one sheet at a time, so the same index in
                    // num, src_num and p_code refers to the same sheet.
                    for (int x = 0; x < spages; x++)
                    {

                        id = id + "|" + (j + k + x).ToString();
                        num = num + "|" + (x + 1).ToString();
                        i++;
                        code = code + "|" + i.ToString();
                    }
                    // Closing pipes make every number pipe-delimited on both sides, which the
                    // "|n|" Contains lookup below depends on.
                    id += "|";
                    num += "|";
                    code += "|";

                    // 创建绘制列表
                    list_PageNums.Add(new List_PageNum(spages, id, num, true, j, code));

                    // A page with spages sheets pushes later pages by spages - 1. With zero rows
                    // this subtracts 1, so the next page takes this page's sheet number.
                    k += spages - 1;
                    Altogether += spages;
                }
                // Advances once per definition page, however many sheets the page produced.
                j++;
            }


            // 绘制打印预览页 重新调整绘制列表和实际页码
            for (int i1 = 0; i1 < Report_Print.page_PrintScope.Count; i1++)
            {
                // Each requested sheet number is resolved in scope order, so print order follows
                // page_PrintScope. Numbers with no match are skipped silently.
                int id = Report_Print.page_PrintScope[i1];
                // Matching on "|n|" rather than n keeps 1 from matching inside 12 or 21.
                var page = list_PageNums.Where((x) => x.num.Contains("|" + id.ToString() + "|")).ToList();
                if (page.Count > 0)
                {
                    string[] strs = page[0].num.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    // Position of the requested number within this entry's list; the same index
                    // selects the block ordinal and the page code. For B above, requesting 3 gives
                    // index 1, block 2 and code "3".
                    int index = strs.ToList().IndexOf(Report_Print.page_PrintScope[i1].ToString());
                    string[] strs2 = page[0].src_num.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] strs3 = page[0].p_code.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                    // Only the first matching entry is used.
                    print_Nums.Add(new Print_Num(page[0].data, page[0].id, int.Parse(strs2[index]), strs3[index]));
                    
                }
            }
        }

        /// <summary>
        /// Rebuilt on every page-settings query.
        /// </summary>
        private static PaperSize pSize;
        static void PrintDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
            // Converts the page's paper area from millimetres to hundredths of an inch, the unit
            // PaperSize uses. For example, 210 x 297 becomes 826 x 1169 after truncation.
            if (Definition.Preview_Pages[print_Nums[list_add].id - 1].Paper_Type == 0)  // 自定义纸张
            {
                pSize = new PaperSize("Custom page", (int)(Definition.Preview_Pages[print_Nums[list_add].id - 1].Paper_Area.Width / 25.4f * 100),
                    (int)(Definition.Preview_Pages[print_Nums[list_add].id - 1].Paper_Area.Height / 25.4f * 100));
            }
            else    // 报表定义纸张
            {
                // Computes the same dimensions as the custom branch; only the PaperSize name
                // differs.
                pSize = new PaperSize("Report page", (int)(Definition.Preview_Pages[print_Nums[list_add].id - 1].Paper_Area.Width / 25.4f * 100),
                    (int)(Definition.Preview_Pages[print_Nums[list_add].id - 1].Paper_Area.Height / 25.4f * 100));//按报表定义纸张
            }

            e.PageSettings.PaperSize = pSize;

            // A Paper_Direction of 0 prints portrait; any other value prints landscape.
            if (Definition.Preview_Pages[print_Nums[list_add].id - 1].Paper_Direction == 0)   // 纸张方向
            {
                e.PageSettings.Landscape = false;
            }
            else
            {
                e.PageSettings.Landscape = true;
            }
        }

        /// <summary>
        /// Draws one sheet per call. The print helpers advance page_num and list_add, so both the
        /// settings query and this handler read the same print_Nums entry for a given sheet.
        /// </summary>
        private static void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // 设置进入循环 不忘记打印最后一页
            e.HasMorePages = true;

            // Unlinked pages pass band limit 4 to Print_NoDataPage, so elements of bands 0, 1 and
            // 2 are all drawn as static content.
            if (!print_Nums[list_add].data)
            {
                Print_NoDataPage(Definition.Preview_Pages[print_Nums[list_add].id - 1], 4, print_Nums[list_add].pcode, e);
            }
            else
            {
                Print_DataPage(Definition.Preview_Pages[print_Nums[list_add].id - 1], print_Nums[list_add].pcode, e);
            }

            // page_num has already been incremented here. With 3 sheets, the stop condition is met
            // after the third, when page_num reaches 3.
            if (page_num > print_Nums.Count-1) e.HasMorePages = false;
        }

        /// <summary>
        /// 打印无数据源页面
        /// </summary>
        private static void Print_NoDataPage(Definition.Page_Face element, int limit, string pgcode, PrintPageEventArgs e)
        {
            // Draws first, then advances the counters, so the next settings query sees the next
            // sheet.
            Draw_NoDataPage(element ,limit, pgcode, e);
            page_num++;
            list_add++;
        }

        /// <summary>
        /// 打印数据源页面
        /// </summary>
        private static void Print_DataPage(Definition.Page_Face element, string pgcode, PrintPageEventArgs e)
        {
            // #1 计算每一页每一份的剩余可打印空间
            //( 页面的高度 - 标题高度 - 列表抬头高度 - 页码区高度 - 签名区高度)   

            int datarheight = element.Band_Objects[1].Region.Height - 42 - 5; // 数据生成尺寸 42标题栏 5为间距

            // Usable height for data rows on the sheet, from the footer and header band positions.
            // The subtracted constants must match those in Calc_Page.
            int datalines = element.Band_Objects[2].Region.Bottom + 20 - 1 - element.Band_Objects[2].Region.Height - 126 - (element.Band_Objects[0].Region.Bottom - 60);//能打印总行数

            // Whole rows that fit on one sheet; any remainder height is left blank.
            int rpages = datalines / datarheight; // 每张纸可以打印几行

            // #2 计算数据源总行数  （数据总量 / 每张纸可以打印的行数 向上取整) 获取总的打印页码（可计算目录页）

            DataBase.Set_ElementDataTable(element);
            // The table is reloaded for each sheet, because Set_ElementDataTable refills
            // element.dt.
            int spages = (int)Math.Ceiling((double)element.dt.Rows.Count / (double)rpages);

            // #3 绘制单页数据

            int line = 0;
            bool drawable;          // 验证有效性

            // Only band-1 elements repeat per row; the other bands are drawn once, afterwards.
            var dataele = element.PageElements.ToList().Where((d) => d.Band == 1).ToList(); // 筛选数据打印元素

            // The outer loop walks row slots on the sheet and the inner loop walks the row's
            // elements, so every element of a row is drawn before the next row starts.
            for (int i = 0; i < rpages; i++)
            {
                for (int j = 0; j < dataele.Count; j++)
                {
                    string drawstr = null;
                    drawable = true;

                    // 标签元素有效性检查
                    
                    if (dataele[j].ControlType == ControlType.Control_Field || dataele[j].ControlType == ControlType.Coltrol_Calculate || dataele[j].ControlType == ControlType.Control_TextBox)
                    { 
                        // Text-type elements with no text are skipped entirely, including their
                        // background and border.
                        if (string.IsNullOrEmpty(dataele[j].Field_Text))
                        {
                            drawable = false;
                        }
                    }

                    // 图片元素有效性检查
                    if (dataele[j].ControlType == ControlType.Control_Image)
                    {
                        if (dataele[j].Field_Img == null)
                        {
                            drawable = false;
                        }
                    }

                    if (drawable)
                    {
                        // Maps the slot to a table row. For example, block 2 with 10 rows per
                        // sheet and slot 3 gives row 13.
                        line = (print_Nums[list_add].num - 1) * rpages + i;

                        // On the last, partial sheet this leaves the element loop for this slot;
                        // every later slot is also past the end, so nothing more is drawn.
                        if (line > element.dt.Rows.Count - 1)
                        {
                            break;
                        }

                        // 绘制区域

                        // 数据行画布上移
                        int newpoint = element.Band_Objects[0].Region.Bottom - 60 + (dataele[j].Region.Top - element.Band_Objects[1].Region.Top) + i * datarheight;

                        // Elements are inset 3 pixels and shrunk by 6 so that the fill stays
                        // inside the border lines. The row's top is the body start plus the
                        // element's offset within band 1, plus one pitch per slot.
                        Size drawsize = new Size(dataele[j].Region.Width - 6, dataele[j].Region.Height - 6);
                        // 画背景
                        using (SolidBrush fill = new SolidBrush(dataele[j].Field_BackColor)) e.Graphics.FillRectangle(fill, new Rectangle(dataele[j].Region.Left + 3, newpoint, drawsize.Width, drawsize.Height));

                        // Zoom value 1 stretches the image to the box; any other value draws it
                        // unscaled at the offset from Image_Point, cropped to the box size in
                        // pixels.
                        if (dataele[j].ControlType == ControlType.Control_Image)         // 图片
                        {
                            if (dataele[j].Field_ImgZoom == 1)
                            {
                                e.Graphics.DrawImage(dataele[j].Field_Img, dataele[j].Region.Left + 3, newpoint, dataele[j].Region.Width - 7, dataele[j].Region.Height - 7);
                            }
                            else
                            {
                                Point img_point = Preview_Show.Image_Point(dataele[j], dataele[j].Region.Width - 7, dataele[j].Region.Height - 7);
                                var bound = new Rectangle(img_point.X + dataele[j].Region.Left + 3, img_point.Y + newpoint, dataele[j].Region.Width - 7, dataele[j].Region.Height - 7);
                                var rec = new Rectangle(0, 0, dataele[j].Region.Width - 7, dataele[j].Region.Height - 7);
                                e.Graphics.DrawImage(dataele[j].Field_Img, bound, rec, GraphicsUnit.Pixel);
                            }
                        }
                        else if (dataele[j].ControlType == ControlType.Control_Shap)             // 形状
                        {
                            //不是NET图标，使用自带的图标
                            //必须为正方体 否则会拉伸变形

                            int newsize = 1;
                            int px = 0;
                            int py = 0;

                            // Fits a square of the shorter side, centred along the longer side.
                            // For example, 100 x 40 gives side 40, px 30 and py 0.
                            if (dataele[j].Region.Width > dataele[j].Region.Height)
                            {
                                newsize = dataele[j].Region.Height;
                                px = (dataele[j].Region.Width - newsize) / 2;
                                py = 0;
                            }
                            else
                            {
                                newsize = dataele[j].Region.Width;
                                px = 0;
                                py = (dataele[j].Region.Height - newsize) / 2;
                            }
                            // The bitmap is twice the side length, which leaves room for the glyph
                            // drawn at the px, py offset.
                            Bitmap bitmap = new Bitmap(newsize * 2, newsize * 2);
                            DrawText.DrawFontAwesome(bitmap, Definition.shaps_type[dataele[j].Field_Shape], newsize - 3, dataele[j].Field_ControlColor, new Point(px, py), false);
                            e.Graphics.DrawImage(bitmap, new Point(dataele[j].Region.Left + 3, newpoint));
                            bitmap.Dispose();
                        }
                        else if (dataele[j].ControlType == ControlType.Control_Dimension || dataele[j].ControlType == ControlType.Control_QrCode)            // 条码
                        {
                            Bitmap bm = new Bitmap(dataele[j].Region.Width, dataele[j].Region.Height);
                            // Data-bound codes take their text from the current row. The column
                            // name is cut out of a [FIELD"name"] reference, so "[FIELD\"Sku\"]"
                            // reads column Sku.
                            if (dataele[j].BarCode_Isdata)
                            {
                                Graphics g = Graphics.FromImage(bm);
                                string str = dataele[j].BarCode_Text;
                                string @out = element.dt.Rows[line][str.Replace("[FIELD\"", "").Replace("\"]", "")].ToString();
                                Draw_Barcode(dataele[j], @out, g, dataele[j].ControlType);
                                // A second Graphics on the same bitmap redraws it onto itself,
                                // inset by 3 and shrunk by 7.
                                Graphics g1 = Graphics.FromImage(bm);
                                g1.DrawImage(bm, 3, 3, dataele[j].Region.Width - 7, dataele[j].Region.Height - 7);
                                g1.Dispose(); g.Dispose();
                            }
                            else
                            {
                                Graphics g = Graphics.FromImage(bm);
                                Draw_Barcode(dataele[j], dataele[j].BarCode_Text, g, dataele[j].ControlType);
                                Graphics g1 = Graphics.FromImage(bm);
                                g1.DrawImage(bm, 3, 3, dataele[j].Region.Width - 7, dataele[j].Region.Height - 7);
                                g1.Dispose(); g.Dispose();
                            }
                            // The element's bitmap is scaled into the same inset box used by the
                            // image branch.
                            e.Graphics.DrawImage(bm, dataele[j].Region.Left + 3, newpoint, dataele[j].Region.Width - 7, dataele[j].Region.Height - 7);
                            bm.Dispose();
                        }
                        else            // 标签
                        {
                            // The [FIELD"…"] wrapper is stripped to the bare column name; the cell
                            // of the current row is drawn as text.
                            if (dataele[j].ControlType == ControlType.Control_Field)       // 数据字段类型
                            {
                                //将记录结果
                                drawstr = element.dt.Rows[line][dataele[j].Field_Text.Replace("[FIELD\"", "").Replace("\"]", "")].ToString();
                            }
                            else if (dataele[j].ControlType == ControlType.Control_PgCode)       // 页码类型
                            {

                                // Pcode_Type 2 hides page numbers. int.Parse throws if the sheet's
                                // code is not numeric.
                                drawstr = element.Pcode_Type == 2 ? "" : Conversion_Code(dataele[j].Field_Text, int.Parse(pgcode).ToString());
                            }
                            // 计算表达式
                            else if (dataele[j].ControlType == ControlType.Coltrol_Calculate)
                            {
                                // Aggregate forms such as [SUM"Amount"] split on quotes into
                                // "[SUM" and "Amount". The function name and column go to
                                // DataBase.Field_Calculate along with the page's link SQL, so the
                                // result covers the whole data set, not the current row.
                                if (dataele[j].Field_Text.Contains("[SUM\"") || dataele[j].Field_Text.Contains("[NUMBER\"")
                                    || dataele[j].Field_Text.Contains("[AVERAGE\"") || dataele[j].Field_Text.Contains("[MAX\"")
                                    || dataele[j].Field_Text.Contains("[MIN\""))
                                {
                                    string[] strs = dataele[j].Field_Text.Split(new char[] { '\"' }, StringSplitOptions.RemoveEmptyEntries);
                                    drawstr = DataBase.Field_Calculate(element.Link_Set.Link_Sql, strs[0].Replace("[", ""), strs[1], element.Link_Set.Link_Type);
                                }
                                else
                                {
                                    //纯数据多字段
                                    string x = dataele[j].Field_Text.Replace("[EXPRESSION\"", "").Replace("\"]", "");

                                    // Splits the space-free expression on operators and
                                    // parentheses, leaving numeric literals and column names as
                                    // operands.
                                    string[] strs = x.Replace(" ", "").Split(new char[] { '+', '-', '*', '/', '(', ')' }, StringSplitOptions.RemoveEmptyEntries); // 拆分会导致不精确数值失真
                                    for (int i1 = 0; i1 < strs.Length; i1++)
                                    {
                                        // The pattern accepts optional sign, digits and a decimal
                                        // point, so every operand it rejects is treated as a
                                        // column of the current row.
                                        if (!System.Text.RegularExpressions.Regex.IsMatch(strs[i1], "^[+-]?\\d*[.]?\\d*$"))
                                        {
                                            // Only whole operands are replaced, so a column whose name is part of another's stays whole.
                                            x = System.Text.RegularExpressions.Regex.Replace(x, @"(?<![^+\-*/()\s])" + System.Text.RegularExpressions.Regex.Escape(strs[i1]) + @"(?![^+\-*/()\s])", m => element.dt.Rows[line][strs[i1]].ToString());
                                        }
                                    }

                                    // After substitution, for example "Price*Qty" becomes "2.5*4",
                                    // and DataTable.Compute evaluates it to 10. An unknown column
                                    // or an unparsable result throws.
                                    DataTable dataTable = new DataTable();
                                    drawstr = dataTable.Compute(x, null).ToString();
                                }

                            }
                            else
                            {
                                drawstr = dataele[j].Field_Text;
                            }

                            // The size is in pixels, matching the page coordinates used for every
                            // other element.
                            var font = new Font(dataele[j].Field_TextFont, dataele[j].Field_TextFontSize, dataele[j].Field_TextFontStyle, GraphicsUnit.Pixel);
                            // Text_Point returns the alignment offset inside the inner box, which
                            // is added to the box's top-left corner below.
                            Point text_point = Preview_Show.Text_Point(dataele[j].Field_Align, drawsize.Width - 1, drawsize.Height - 1, e.Graphics, drawstr, font);

                            DrawText.printDrawString(e.Graphics, drawstr, font, dataele[j].Field_ControlColor, new Rectangle(text_point.X + dataele[j].Region.Left + 3, text_point.Y + newpoint, drawsize.Width - 1, drawsize.Height - 1), dataele[j].Field_TextDirection, dataele[j].Text_Effect);// 保证不遮挡边框
                            font.Dispose();
                        }

                        // 画轮廓
                        Pen pen = new Pen(dataele[j].Field_LineColor, dataele[j].Field_LineThickness);
                        // BoxLine index 5 sets flags 0 to 3 on the element itself, so they stay
                        // set after this sheet. Flags 0 to 3 draw the bottom, top, left and right
                        // edges; 6 and 7 draw the two diagonals.
                        pen.DashStyle = dataele[j].Field_LineType;

                        // 画轮廓 方框勾选
                        if (dataele[j].Field_BoxLine[5])
                        {
                            // 画轮廓 方框全画
                            for (int k = 0; k < 4; k++) dataele[j].Field_BoxLine[k] = true;
                        }

                        // Border lines run along the edges of the inset box, so the fill drawn
                        // earlier does not cover them.
                        if (dataele[j].Field_BoxLine[0]) e.Graphics.DrawLine(pen, dataele[j].Region.Left + 3, newpoint + drawsize.Height, dataele[j].Region.Left + 3 + drawsize.Width, newpoint + drawsize.Height);
                        if (dataele[j].Field_BoxLine[1]) e.Graphics.DrawLine(pen, dataele[j].Region.Left + 3, newpoint, dataele[j].Region.Left + 3 + drawsize.Width, newpoint);
                        if (dataele[j].Field_BoxLine[2]) e.Graphics.DrawLine(pen, dataele[j].Region.Left + 3, newpoint, dataele[j].Region.Left + 3, newpoint + drawsize.Height);
                        if (dataele[j].Field_BoxLine[3]) e.Graphics.DrawLine(pen, dataele[j].Region.Left + 3 + drawsize.Width, newpoint, dataele[j].Region.Left + 3 + drawsize.Width, newpoint + drawsize.Height);
                        if (dataele[j].Field_BoxLine[6]) e.Graphics.DrawLine(pen, dataele[j].Region.Left + 3, newpoint, dataele[j].Region.Left + 3 + drawsize.Width - 1, newpoint + drawsize.Height - 1); // 斜线上顶点是基础平面点 不需要下移
                        if (dataele[j].Field_BoxLine[7]) e.Graphics.DrawLine(pen, dataele[j].Region.Left + 3 + drawsize.Width - 1, newpoint, dataele[j].Region.Left + 3, newpoint + drawsize.Height - 1);
                        pen.Dispose();
                    }
                }
            }


            // 绘制头部和底部
            Draw_NoDataPage(element, 1, pgcode, e);

            // Header and footer are drawn once per sheet, after the rows, with band 1 excluded.
            // The counters advance only after the sheet is fully drawn.
            page_num++;
            list_add++;
        }

        /// <summary>
        /// 绘制无数据页
        /// </summary>
        private static void Draw_NoDataPage(Definition.Page_Face element, int limit, string pgcode, PrintPageEventArgs e)
        {
            // Draws every element whose band differs from limit at its fixed position. No row is
            // current here, so field and calculated text is not drawn; their backgrounds and
            // borders still are.
            for (int j = 0; j < element.PageElements.Count; j++)
            {
                // Uses the same validity checks as the row loop in Print_DataPage.
                bool drawable = true;

                if (element.PageElements[j].ControlType == ControlType.Control_Field || element.PageElements[j].ControlType == ControlType.Coltrol_Calculate || element.PageElements[j].ControlType == ControlType.Control_TextBox)
                { 
                    if (string.IsNullOrEmpty(element.PageElements[j].Field_Text))
                    {
                        drawable = false;
                    }
                }

                if (element.PageElements[j].ControlType == ControlType.Control_Image)
                {
                    if (element.PageElements[j].Field_Img == null)
                    {
                        drawable = false;
                    }
                }

                // Print_DataPage passes 1 to leave out the per-row band; Print_NoDataPage passes
                // 4.
                if (drawable && element.PageElements[j].Band != limit)      // 不绘制数据部分
                {
                    Size drawsize = new Size(element.PageElements[j].Region.Width - 6, element.PageElements[j].Region.Height - 6);

                    int newpoint = 0;

                    // Each band maps to its own vertical origin. Elements of any other band keep
                    // newpoint 0 and draw at the top of the page.
                    if (element.PageElements[j].Band == 0) newpoint = element.PageElements[j].Region.Top - 13;
                    // The offset here is 59, where the row layout in Print_DataPage uses 60.
                    if (element.PageElements[j].Band == 1) newpoint = element.Band_Objects[0].Region.Bottom - 59 + (element.PageElements[j].Region.Top - element.Band_Objects[1].Region.Top);
                    // The footer origin reuses the body-end expression from the row-height
                    // calculation, plus the element's offset within band 2.
                    if (element.PageElements[j].Band == 2) newpoint = element.Band_Objects[2].Region.Bottom + 20 - 1 - element.Band_Objects[2].Region.Height - 126  + (element.PageElements[j].Region.Top - element.Band_Objects[2].Region.Top);

                    // 画背景
                    using (SolidBrush fill = new SolidBrush(element.PageElements[j].Field_BackColor)) e.Graphics.FillRectangle(fill, new Rectangle(element.PageElements[j].Region.Left + 3, newpoint, drawsize.Width, drawsize.Height));

                    // Image drawing matches the data-page branch: zoom 1 stretches, and any other
                    // value draws unscaled, cropped to the box.
                    if (element.PageElements[j].ControlType == ControlType.Control_Image)         // 图片
                    {
                        if (element.PageElements[j].Field_ImgZoom == 1)
                        {
                            e.Graphics.DrawImage(element.PageElements[j].Field_Img, element.PageElements[j].Region.Left + 3, newpoint, element.PageElements[j].Region.Width - 7, element.PageElements[j].Region.Height - 7);
                        }
                        else
                        {
                            Point img_point = Preview_Show.Image_Point(element.PageElements[j], element.PageElements[j].Region.Width - 7, element.PageElements[j].Region.Height - 7);
                            var bound = new Rectangle(img_point.X + element.PageElements[j].Region.Left + 3, img_point.Y + newpoint, element.PageElements[j].Region.Width - 7, element.PageElements[j].Region.Height - 7);
                            var rec = new Rectangle(0, 0, element.PageElements[j].Region.Width - 7, element.PageElements[j].Region.Height - 7);
                            e.Graphics.DrawImage(element.PageElements[j].Field_Img, bound, rec, GraphicsUnit.Pixel);
                        }
                    }
                    else if (element.PageElements[j].ControlType == ControlType.Control_Shap)             // 形状
                    {
                        //不是NET图标，使用自带的图标
                        //必须为正方体 否则会拉伸变形

                        int newsize = 1;
                        int px = 0;
                        int py = 0;

                        // Same square-fit calculation as the data-page shape branch.
                        if (element.PageElements[j].Region.Width > element.PageElements[j].Region.Height)
                        {
                            newsize = element.PageElements[j].Region.Height;
                            px = (element.PageElements[j].Region.Width - newsize) / 2;
                            py = 0;
                        }
                        else
                        {
                            newsize = element.PageElements[j].Region.Width;
                            px = 0;
                            py = (element.PageElements[j].Region.Height - newsize) / 2;
                        }
                        Bitmap bitmap = new Bitmap(newsize * 2, newsize * 2);
                        DrawText.DrawFontAwesome(bitmap, Definition.shaps_type[element.PageElements[j].Field_Shape], newsize - 3, element.PageElements[j].Field_ControlColor, new Point(px, py), false);
                        e.Graphics.DrawImage(bitmap, new Point(element.PageElements[j].Region.Left + 3, newpoint));
                        bitmap.Dispose();
                    }
                    else if ((element.PageElements[j].ControlType == ControlType.Control_Dimension || element.PageElements[j].ControlType == ControlType.Control_QrCode) && !element.PageElements[j].BarCode_Isdata)            // 条码
                    {
                        // Only fixed-text codes are rendered here, since there is no current row
                        // to read a data-bound value from.
                        Bitmap bm = new Bitmap(element.PageElements[j].Region.Width, element.PageElements[j].Region.Height);
                        Graphics g = Graphics.FromImage(bm);
                        Draw_Barcode(element.PageElements[j], element.PageElements[j].BarCode_Text, g, element.PageElements[j].ControlType);
                        Graphics g1 = Graphics.FromImage(bm);
                        g1.DrawImage(bm, 3, 3, element.PageElements[j].Region.Width - 7, element.PageElements[j].Region.Height - 7);
                        e.Graphics.DrawImage(bm, element.PageElements[j].Region.Left + 3, newpoint, element.PageElements[j].Region.Width - 7, element.PageElements[j].Region.Height - 7);
                        g1.Dispose(); g.Dispose(); bm.Dispose();
                    }
                    else if (element.PageElements[j].ControlType != ControlType.Control_Field && element.PageElements[j].ControlType != ControlType.Coltrol_Calculate)            // 标签
                    {
                        // Reached by text boxes, page-number elements and any other type not
                        // handled above.
                        string drawstr;

                        if (element.PageElements[j].ControlType == ControlType.Control_PgCode)       // 页码类型
                        {
                            // Same rule as on data pages: Pcode_Type 2 blanks the code, and any
                            // other type formats it through Conversion_Code.
                            drawstr = element.Pcode_Type == 2 ? "" : Conversion_Code(element.PageElements[j].Field_Text, int.Parse(pgcode).ToString());
                        }
                        else
                        {
                            drawstr = element.PageElements[j].Field_Text;
                        }

                        var font = new Font(element.PageElements[j].Field_TextFont, element.PageElements[j].Field_TextFontSize, element.PageElements[j].Field_TextFontStyle, GraphicsUnit.Pixel);
                        Point text_point = Preview_Show.Text_Point(element.PageElements[j].Field_Align, drawsize.Width - 1, drawsize.Height - 1, e.Graphics, drawstr, font);

                        DrawText.printDrawString(e.Graphics, drawstr, font, element.PageElements[j].Field_ControlColor, new Rectangle(text_point.X + element.PageElements[j].Region.Left + 3, text_point.Y + newpoint, drawsize.Width - 1, drawsize.Height - 1), element.PageElements[j].Field_TextDirection, element.PageElements[j].Text_Effect);// 保证不遮挡边框
                        font.Dispose();
                    }

                    // 画轮廓

                    Pen pen = new Pen(element.PageElements[j].Field_LineColor, element.PageElements[j].Field_LineThickness);
                    // As on data pages, BoxLine index 5 sets flags 0 to 3 permanently on the
                    // element.
                    pen.DashStyle = element.PageElements[j].Field_LineType;

                    // 画轮廓 方框勾选
                    if (element.PageElements[j].Field_BoxLine[5])
                    {
                        // 画轮廓 方框全画
                        for (int k = 0; k < 4; k++) element.PageElements[j].Field_BoxLine[k] = true;
                    }

                    if (element.PageElements[j].Field_BoxLine[0]) e.Graphics.DrawLine(pen, element.PageElements[j].Region.Left + 3, newpoint + drawsize.Height, element.PageElements[j].Region.Left + 3 + drawsize.Width, newpoint + drawsize.Height);
                    if (element.PageElements[j].Field_BoxLine[1]) e.Graphics.DrawLine(pen, element.PageElements[j].Region.Left + 3, newpoint, element.PageElements[j].Region.Left + 3 + drawsize.Width, newpoint);
                    if (element.PageElements[j].Field_BoxLine[2]) e.Graphics.DrawLine(pen, element.PageElements[j].Region.Left + 3, newpoint, element.PageElements[j].Region.Left + 3, newpoint + drawsize.Height);
                    if (element.PageElements[j].Field_BoxLine[3]) e.Graphics.DrawLine(pen, element.PageElements[j].Region.Left + 3 + drawsize.Width, newpoint, element.PageElements[j].Region.Left + 3 + drawsize.Width, newpoint + drawsize.Height);
                    if (element.PageElements[j].Field_BoxLine[6]) e.Graphics.DrawLine(pen, element.PageElements[j].Region.Left + 3, newpoint, element.PageElements[j].Region.Left + 3 + drawsize.Width - 1, newpoint + drawsize.Height - 1); // 斜线上顶点是基础平面点 不需要下移
                    if (element.PageElements[j].Field_BoxLine[7]) e.Graphics.DrawLine(pen, element.PageElements[j].Region.Left + 3 + drawsize.Width - 1, newpoint, element.PageElements[j].Region.Left + 3, newpoint + drawsize.Height - 1);
                    pen.Dispose();
                }
            }
        }

        #region 页码转换
        /// <summary>
        /// Formats a page code by exact match on the stored pattern text. For example, code "3"
        /// with the "Page 1 of 99" pattern and Altogether 5 gives "Page 3 of 5". Totals come from
        /// Altogether, so Calc_Page must have run.
        /// </summary>
        public static string Conversion_Code(string stype, string code)
        {
            string output = "";
            // The comparisons are exact and case-sensitive; a pattern with different spacing falls
            // through to the plain number.
            if (stype == "[PCODE\"[1] , [2] , [3] , ...\"]")
            {
                output = "[" + code + "]";
            }
            else if (stype == "[PCODE\"(1) , (2) , (3) , ...\"]")
            {
                output = "(" + code + ")";
            }
            else if (stype == "[PCODE\"-1- , -2- , -3- , ...\"]")
            {
                output = "-" + code + "-";
            }
            else if (stype == "[PCODE\"1 , 2 , 3 , ...\"]")
            {
                output = code.ToString();
            }
            else if (stype == "[PCODE\"-1 , -2 , -3 , ...\"]")
            {
                output = "-" + code;
            }
            else if (stype == "[PCODE\"1-99 , 2-99 , ...\"]")
            {
                // Appends the job's total sheet count, not a count per definition page.
                output = code + "-" + Altogether.ToString();
            }
            else if (stype == "[PCODE\"Page 1 of 99 , ...\"]")
            {
                output = "Page " + code + " of " + Altogether.ToString();
            }
            else if (stype == "[PCODE\"第1页 , 第2页 ...\"]")
            {
                output = "第 " + code + " 页";
            }
            else
            {
                // Unknown patterns print the bare code.
                output = code.ToString();
            }
            return output;
        } 
        #endregion

        #region 绘制条码
        /// <summary>
        /// Renders a code into a bitmap and draws it onto gCode, inset by 3 and shrunk by 7. Any
        /// type other than the two code types draws the blank starting bitmap.
        /// </summary>
        public static void Draw_Barcode(Definition.PageElement element, string text, Graphics gCode, ControlType _type)
        {
            // A blank placeholder; each code branch disposes it before replacing it.
            Bitmap bitmap = new Bitmap(element.Region.Width, element.Region.Height);
            if (_type == ControlType.Control_Dimension)
            {
                bitmap.Dispose();
                // Linear barcodes come from Barcode.DrawBarcode with no options, in the element's
                // colour.
                bitmap = Barcode.DrawBarcode(text, code_options.none, element.BarCode_Color);
            }
            else if (_type == ControlType.Control_QrCode)
            {
                int IconRegion_Size = 0;

                // The icon region is an optional numeric string; an empty value means no icon
                // size, and non-numeric text makes int.Parse throw.
                if (!string.IsNullOrEmpty(element.BarCode_IconRegion))
                {
                    IconRegion_Size = int.Parse(element.BarCode_IconRegion);
                }

                bitmap.Dispose();
                bitmap = Render_BarCode(element.Region.Width, element.Region.Height, text, element.BarCode_IconPath, IconRegion_Size, element.BarCode_Color);
            }
            // The rendered bitmap is scaled to fit, so its natural size does not need to match the
            // element.
            gCode.DrawImage(bitmap, 3, 3, element.Region.Width - 7, element.Region.Height - 7);  // 留出边框
            bitmap.Dispose();
        }

        /// <summary>
        /// Builds a QR code bitmap in the given colour on white, optionally with an icon loaded
        /// from a file path. _iconHeight is passed as the icon size argument of GetGraphic.
        /// </summary>
        public static Bitmap Render_BarCode(int _width, int _height, String _text, String _icon, int _iconHeight, Color color)
        {
            Bitmap bmp;

            // The level is fixed at "L", so the chain below always selects the lowest
            // error-correction level.
            string _level = "L";

            QRCodeGenerator.ECCLevel level = _level == "L" ? QRCodeGenerator.ECCLevel.L : _level == "M" ? QRCodeGenerator.ECCLevel.M : _level == "Q" ? QRCodeGenerator.ECCLevel.Q : QRCodeGenerator.ECCLevel.H;

            // Version -1 lets QRCoder choose the smallest version that fits the text; UTF-8 is not
            // forced.
            using (QRCodeGenerator QrGenerator = new QRCodeGenerator())
            using (QRCodeData QrCodeData = QrGenerator.CreateQrCode(_text, level, false, false, QRCodeGenerator.EciMode.Default, -1))
            using (QRCode QrCode = new QRCode(QrCodeData))
            {
                if (!String.IsNullOrEmpty(_icon))
                {
                    // The QR code is drawn at 20 pixels per module with a white background. The
                    // icon gets a 6-pixel border, and the quiet zone is kept; the icon file is
                    // released after.
                    using (Bitmap img = Image.FromFile(_icon) as Bitmap)
                        bmp = QrCode.GetGraphic(20, color, Color.White, img, _iconHeight, 6, true);
                }
                else
                {
                    // Same rendering as the icon branch, with no icon.
                    bmp = QrCode.GetGraphic(20, color, Color.White, null, 0, 6, true);
                }
            }
            // The caller owns the returned bitmap and must dispose it, as Draw_Barcode does.
            return bmp;
        }
        #endregion
    }
}
