/*
 * Holds the program's state in static fields that the designer, preview and mouse classes read and
 * write directly, so a change here is seen everywhere at once. Design pages live in Pages. Most
 * drawing and mouse code works on Pages[Pcurrent] and, within that page, on the element at
 * Current_Num. The Serializer_ classes mirror the page, band and element classes for report files,
 * with bitmaps and colours held as strings and enums as ints. Clear_Data returns everything to an
 * empty report with the default file name, and the helpers move images and compressed payloads to
 * and from Base64 text.
 */
using solteLix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;

namespace R_6
{
    /// <summary>
    /// The database kinds a page can be linked to; stored as an int in .rpt files.
    /// </summary>
    public enum LinkType { None = 0, SqlServer = 1, ACCESS = 2, SQLite = 3, MySQL = 4 }

    /// <summary>
    /// Element kinds, in the order that indexes Control_Str, element_icon and the property panels.
    /// Control_Text is another name for Control_TextBox.
    /// </summary>
    public enum ControlType
    {
        Control_TextBox = 0, Control_Text = 0, Control_Image = 1, Control_Shap = 2, Control_Field = 3,
        Control_PgCode = 4, Control_Dimension = 5, Control_QrCode = 6, Coltrol_Calculate = 7, Coltrol_Null = 8
    }

    /// <summary>
    /// The program's shared state: the design pages, the preview pages, settings and the helpers
    /// that turn images and server payloads into text and back.
    /// </summary>
    public static class Definition
    {
        #region 报表数据
        /// <summary>
        /// Pcurrent picks the page being designed. LinBox and the mouse handlers read
        /// Pages[Pcurrent] with no range check, so Pcurrent must name an existing page whenever
        /// they run.
        /// </summary>
        public static List<Page_Face> Pages = new List<Page_Face>();
        public static int Pcurrent = 0;
        /// <summary>
        /// File form of the pages; Clear_Data empties it together with Pages.
        /// </summary>
        public static List<Serializer_Page> Serializer_Pages = new List<Serializer_Page>();
        public static List<Page_Face> Preview_Pages = new List<Page_Face>();
        /// <summary>
        /// Clipboard holders for copy and paste, read together with CopyPage_flag and
        /// CopyElement_Flag.
        /// </summary>
        public static Page_Face Copy_Page = new Page_Face();
        public static PageElement Copy_Element = new PageElement();
        /// <summary>
        /// Undo snapshots of pages; Clear_Data empties them along with the pages.
        /// </summary>
        public static List<OptionRecord> option_Records = new List<OptionRecord>();
        public static List<Report_File> report_Files = new List<Report_File>();
        public static LinkType Plink = LinkType.None;
        #endregion

        #region 窗体与状态
        public static Point FormPoint;
        public static Size FormSize;
        public static Point PreviewPoint;
        public static Size PreviewSize;
        public static int Preview_Num = 0;
        public static int Scaling = 8;
        public static int SetScaling_Value = 100;
        /// <summary>
        /// While this is not Coltrol_Null, a left click in a band adds an element of this type
        /// instead of selecting or dragging.
        /// </summary>
        public static ControlType Select_Elements = ControlType.Coltrol_Null;
        /// <summary>
        /// Band index under the last mouse press: 0 header, 1 body, 2 footer.
        /// </summary>
        public static int Band_Flag = 0;
        public static string Report_Name;
        /// <summary>
        /// Set after a drag or a placement changes the page; Clear_Data clears it.
        /// </summary>
        public static bool ReportChange_Flag = false;
        /// <summary>
        /// While this or Socket_Flag is true, the mouse handlers ignore presses and show no resize
        /// cursors.
        /// </summary>
        public static bool WebService_Flag = false;
        public static bool Socket_Flag = false;
        public static bool Socket_LinkNow = false;
        public static string WebService_Key, WebService_File;
        public static string Socket_Key, Socket_File;
        public static bool Preview_Embedded = false;
        public static bool Show_Progress = true;
        public static bool Preview_ScailngMenu = true;
        public static bool FirstShowPreview = true;
        public static bool Preview_Wait = false;
        public static bool SetSearch = false;
        public static bool SetScaling = false;
        public static bool SetThumbnail = false;
        public static bool SetBorder = false;
        public static bool SetThick = false;
        public static bool Designer_Line = false;
        public static bool CopyElement_Flag = false;
        public static bool CopyPage_flag = false;
        public static bool Control_Menuflag = false;
        public static Point Perview_SearchPoint = Point.Empty;
        /// <summary>
        /// Shared font used by the band captions and the barcode placeholders. It lives for the
        /// whole run, so callers must not dispose it.
        /// </summary>
        public static Font SYSTEM_FONT = new Font("微软雅黑", 9, FontStyle.Regular);
        public static PrintDocument printDocument = new PrintDocument();
        #endregion

        #region 颜色
        public static Color Preview_PaperColor = Color.White;
        public static Color PageCode_TextColor = Color.FromArgb(95, 95, 95);
        public static Color PageCode_TextBackColor = Color.FromArgb(238, 238, 242);
        public static Color PageCode_SelectedColor = Color.FromArgb(162, 37, 13);

        /// <summary>
        /// The thumbnail colours are WPF colours. Their fields sit in this holder so Definition
        /// itself still loads where WPF is missing.
        /// </summary>
        private static class ThumbnailColors
        {
            public static System.Windows.Media.Color Back = System.Windows.Media.Color.FromRgb(238, 238, 242);
            public static System.Windows.Media.Color SelectBox = System.Windows.Media.Color.FromRgb(162, 37, 13);
            public static System.Windows.Media.Color SelectImage = System.Windows.Media.Color.FromRgb(229, 235, 255);
        }
        public static System.Windows.Media.Color Thumbnail_BackColor
        {
            get { return ThumbnailColors.Back; }
            set { ThumbnailColors.Back = value; }
        }
        public static System.Windows.Media.Color Thumbnail_SelectBoxColor
        {
            get { return ThumbnailColors.SelectBox; }
            set { ThumbnailColors.SelectBox = value; }
        }
        public static System.Windows.Media.Color Thumbnail_SelectImageColor
        {
            get { return ThumbnailColors.SelectImage; }
            set { ThumbnailColors.SelectImage = value; }
        }
        #endregion

        #region 常量
        /// <summary>
        /// Field separator of the web-service and socket messages.
        /// </summary>
        public static string Separator = "|#|";
        /// <summary>
        /// Paper names, their size in millimetres and in design pixels at 96 dpi; index 0 is
        /// custom paper and index 5 is A4.
        /// </summary>
        public static string[] Paper_Types = { "自定义", "A0", "A1", "A2", "A3", "A4", "A5", "A6", "B4", "B5", "Letter", "Legal" };
        /// <summary>
        /// Kept parallel with Paper_Types and Paper_Pixel, so entry i of each describes the same
        /// paper; the custom entry starts with the A4 values. Width and height are joined by the ×
        /// sign, not the letter x.
        /// </summary>
        public static string[] Paper_Size = { "210×297", "841×1189", "594×841", "420×594", "297×420", "210×297", "148×210", "105×148", "250×353", "176×250", "216×279", "216×356" };
        /// <summary>
        /// A4 is 210 × 297 mm: 210 * 96 / 25.4 = 793.7, rounded to 794, and 297 * 96 / 25.4 =
        /// 1122.5, rounded to 1123.
        /// </summary>
        public static string[] Paper_Pixel = { "794×1123", "3179×4494", "2245×3179", "1587×2245", "1123×1587", "794×1123", "559×794", "397×559", "945×1334", "665×945", "816×1056", "816×1344" };
        /// <summary>
        /// Zoom choices: 0-6 are percentages, 7 page width, 8 whole page, 9 two pages.
        /// </summary>
        public static string[] Scaling_Value = { "25", "50", "75", "100", "125", "150", "200", "页宽", "整页", "双页" };
        /// <summary>
        /// Indexed by ControlType. Its eight entries cover values 0 to 7, so Coltrol_Null (8) has
        /// no caption.
        /// </summary>
        public static string[] Control_Str = { "文本", "图像", "形状", "字段", "页码", "条码", "二维码", "运算" };
        /// <summary>
        /// Same order as Control_Str; barcode (5) and QR code (6) share one icon.
        /// </summary>
        public static Bitmap[] element_icon = { Resource.txtbox, Resource.img, Resource.shape, Resource.field, Resource.pagecode, Resource.code, Resource.code, Resource.func };
        /// <summary>
        /// LinBox indexes these 20 glyphs with PageElement.Field_Shape, so a shape number must stay
        /// within 0-19.
        /// </summary>
        public static ConextFontAwesome.Type[] shaps_type =
        {
            ConextFontAwesome.Type.Square, ConextFontAwesome.Type.SquareO, ConextFontAwesome.Type.Circle, ConextFontAwesome.Type.CircleO,
            ConextFontAwesome.Type.Star, ConextFontAwesome.Type.StarO, ConextFontAwesome.Type.Heart, ConextFontAwesome.Type.HeartO,
            ConextFontAwesome.Type.ArrowUp, ConextFontAwesome.Type.ArrowDown, ConextFontAwesome.Type.ArrowLeft, ConextFontAwesome.Type.ArrowRight,
            ConextFontAwesome.Type.Check, ConextFontAwesome.Type.Times, ConextFontAwesome.Type.Plus, ConextFontAwesome.Type.Minus,
            ConextFontAwesome.Type.Flag, ConextFontAwesome.Type.Bookmark, ConextFontAwesome.Type.Certificate, ConextFontAwesome.Type.Play
        };
        #endregion

        #region 方法
        /// <summary>
        /// Clears the report: its pages, history and server flags. The socket link, the embedded
        /// mode and the host's display settings stay as they are.
        /// </summary>
        public static void Clear_Data()
        {
            Pages.Clear();
            // Pages is now empty, so no page can be indexed until one is added.
            Pcurrent = 0;
            Preview_Pages.Clear();
            Serializer_Pages.Clear();
            option_Records.Clear();
            Preview_Num = 0;
            WebService_Flag = false;
            Socket_Flag = false;
            WebService_Key = WebService_File = Socket_Key = Socket_File = null;
            ReportChange_Flag = false;
            CopyElement_Flag = false;
            CopyPage_flag = false;
            // Fresh objects rather than null, so code reading the clipboard holders never meets
            // null.
            Copy_Page = new Page_Face();
            Copy_Element = new PageElement();
            Select_Elements = ControlType.Coltrol_Null;
            Band_Flag = 0;
            Plink = LinkType.None;
            // The new report's default file is Report.rpt beside the executable.
            Report_Name = Application.StartupPath + "\\Report.rpt";
        }

        /// <summary>
        /// Gives memory no longer referenced back before large loads.
        /// </summary>
        public static void ClearMemory()
        {
            // Finalizers run on their own thread. Waiting for them lets the next collection take
            // the memory their objects free.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        public static string Get_Guid()
        {
            // Format N gives 32 hex digits without hyphens; Place joins it with the current time
            // to make an element Id.
            return Guid.NewGuid().ToString("N");
        }

        public static string ImgToBase64String(Image img)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // PNG keeps transparency, and ToArray copies the whole stream whatever its
                // position.
                img.Save(stream, ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public static Bitmap Base64StringToImage(string base64)
        {
            // Image.FromStream needs its stream open for as long as the image lives. Copying into
            // a new Bitmap lets both the stream and the decoded image be disposed here. Bad Base64
            // throws FormatException.
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(base64)))
            using (Image image = Image.FromStream(stream))
                return new Bitmap(image);
        }

        public static void Base64StringToFile(string base64, string path)
        {
            // Writes the decoded bytes, replacing any existing file at path.
            File.WriteAllBytes(path, Convert.FromBase64String(base64));
        }

        /// <summary>
        /// Base64 of GZip-compressed UTF-8 text back to the text.
        /// </summary>
        public static string UnzipString(string s)
        {
            // When the using block ends, the GZipStream also disposes the MemoryStream it wraps.
            using (GZipStream zip = new GZipStream(new MemoryStream(Convert.FromBase64String(s)), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
                return reader.ReadToEnd();
        }
        #endregion

        #region 报表对象
        public class Link_Settings
        {
            public LinkType Link_Type = LinkType.None;
            public string Link_UserName, Link_Pasword, Link_ConnectionIP, Link_DataName, Link_Sql, Link_Key;
            /// <summary>
            /// 3306 is the usual MySQL port.
            /// </summary>
            public string MySQL_Port = "3306";
        }

        public class Data_TableName
        {
            public string tableName;
            public Data_TableName(string tableName)
            {
                this.tableName = tableName;
            }
        }

        public class Data_Field
        {
            public string Field_Name, Field_Type;
            public Data_Field(string name, string type)
            {
                Field_Name = name;
                Field_Type = type;
            }
        }

        /// <summary>
        /// One report page: paper, data link, three bands (header, body, footer) and elements.
        /// </summary>
        public class Page_Face
        {
            public string Id, Name;
            /// <summary>
            /// Index into Paper_Types; 5 is A4.
            /// </summary>
            public int Paper_Type = 5;
            public int Paper_Direction = 0;
            public Size Paper_Area;
            public int[] Paper_Margin = new int[4];
            /// <summary>
            /// Two values kept for custom paper, entry 0 of Paper_Types.
            /// </summary>
            public int[] Paper_Custom = new int[2];
            /// <summary>
            /// Index of the selected element in PageElements. The mouse handlers read
            /// PageElements[Current_Num] whenever the list is not empty, and Place sets it to the
            /// new last index.
            /// </summary>
            public int Current_Num = 0;
            public Link_Settings Link_Set = new Link_Settings();
            public List<Data_TableName> Data_TableNames = new List<Data_TableName>();
            public List<Data_Field> Data_Fields = new List<Data_Field>();
            public string TabName;
            public int Pcode_Type = 0;
            public int Record_Num = 0;
            public bool[] Record_Enable = new bool[2];
            /// <summary>
            /// Header, body and footer at indexes 0-2. The mouse code reads all three by index, so
            /// a page needs them before it gets mouse input.
            /// </summary>
            public List<BandObject> Band_Objects = new List<BandObject>();
            /// <summary>
            /// Mouse_Down takes the last element containing the point, so where elements overlap,
            /// the later one in this list is picked.
            /// </summary>
            public List<PageElement> PageElements = new List<PageElement>();
            /// <summary>
            /// dt and the two panels have no field in Serializer_Page, so they never become part of
            /// the file form.
            /// </summary>
            public DataTable dt;
            public Panel panel_Design;
            /// <summary>
            /// The mouse handlers set this panel's cursor and invalidate it after each change.
            /// </summary>
            public Panel panel_DesignArea;
        }

        public class PageElement
        {
            public Point Primxy;
            public string Id;
            /// <summary>
            /// Index into the page's Band_Objects: 0 header, 1 body, 2 footer.
            /// </summary>
            public int Band = 0;
            public Bitmap Control_Image;
            /// <summary>
            /// Uses the same design-area coordinates as the band regions. The mouse code keeps it
            /// inside its band and at least 20 px from the band's top and bottom.
            /// </summary>
            public Rectangle Region;
            public Point DraggingPoint;
            public ControlType ControlType;
            public Bitmap Field_Img;
            /// <summary>
            /// In LinBox, 1 stretches the picture to the box; any other value draws it unscaled and
            /// clipped.
            /// </summary>
            public int Field_ImgZoom = 0;
            public string Field_ImgPath;
            public string Field_Text;
            public string Field_TextFont = "微软雅黑";
            /// <summary>
            /// LinBox and PreviewDraw_Text build the font in pixel units, so 12 means a 12 px em,
            /// not 12 points.
            /// </summary>
            public int Field_TextFontSize = 12;
            public FontStyle Field_TextFontStyle = FontStyle.Regular;
            public int Field_TextDirection = 0;
            public int Field_Constraint = 99;
            public string Field_Statistical, Field_Calculate;
            /// <summary>
            /// Comma-separated words read by R6_DrawObject.Align, such as "Right,Bottom"; an empty
            /// value leaves the text at the top left.
            /// </summary>
            public string Field_Align = "";
            /// <summary>
            /// As LinBox reads them: 0 bottom, 1 top, 2 left, 3 right, 5 all four sides, and 6 and
            /// 7 the two diagonals.
            /// </summary>
            public bool[] Field_BoxLine = new bool[8];
            public Color Field_LineColor = Color.Black;
            public int Field_LineThickness = 1;
            public DashStyle Field_LineType = DashStyle.Solid;
            public int Field_Shape = 0;
            public bool BarCode_Isdata = false;
            public string BarCode_Text, BarCode_IconPath, BarCode_IconRegion;
            public Color BarCode_Color = Color.Black;
            public Color Field_ControlColor = Color.Black;
            /// <summary>
            /// LinBox fills the box with this colour first, so the default leaves whatever lies
            /// beneath visible.
            /// </summary>
            public Color Field_BackColor = Color.Transparent;
            public int Text_Effect = -1;

            /// <summary>
            /// Draws the last bitmap stored in Control_Image, stretched to Region; with none
            /// stored, the element shows nothing.
            /// </summary>
            public void OnPaint(PaintEventArgs e)
            {
                if (Control_Image != null) e.Graphics.DrawImage(Control_Image, Region);
            }
        }

        public class BandObject
        {
            public int Band;
            public Rectangle Region;
            public Bitmap BandImage;
            public Point DraggingPoint;

            /// <summary>
            /// Like PageElement.OnPaint: draws the stored band bitmap into Region, or nothing while
            /// none is set.
            /// </summary>
            public void OnPaint(PaintEventArgs e)
            {
                if (BandImage != null) e.Graphics.DrawImage(BandImage, Region);
            }
        }

        /// <summary>
        /// An undo snapshot of one page.
        /// </summary>
        public class OptionRecord
        {
            /// <summary>
            /// Ties the snapshot to the Page_Face with the same Id.
            /// </summary>
            public string Page_Id;
            public int Paper_Type, Paper_Direction, Current_Num, Pcode_Type;
            public Size Paper_Area;
            public int[] Paper_Margin, Paper_Custom;
            public List<BandObject> Band_Objects = new List<BandObject>();
            public List<PageElement> PageElements = new List<PageElement>();
        }

        /// <summary>
        /// A report offered by the report server.
        /// </summary>
        public class Report_File
        {
            public string file_shorthand { get; set; }
        }
        #endregion

        #region 报表文件格式
        public class Serializer_LinkSettings
        {
            /// <summary>
            /// LinkType stored as its number, from 0 for None to 4 for MySQL.
            /// </summary>
            public int Link_Type;
            public string Link_UserName, Link_Pasword, Link_ConnectionIP, Link_DataName, Link_Sql, Link_Key, MySQL_Port;
        }

        public class Serializer_DataTableName
        {
            public string tableName;
        }

        public class Serializer_DataField
        {
            public string Field_Name, Field_Type;
        }

        public class Serializer_BandObject
        {
            public int Band;
            public Rectangle Region;
            /// <summary>
            /// The band bitmap stored as text, the way the Serializer_ classes keep every image.
            /// </summary>
            public string BandImage;
            public Point DraggingPoint;
        }

        public class Serializer_Element
        {
            public Point Primxy;
            public string Id;
            public int Band;
            public string Control_Image;
            public Rectangle Region;
            public Point DraggingPoint;
            /// <summary>
            /// ControlType as an int; Control_Text and Control_TextBox both become 0.
            /// </summary>
            public int ControlType;
            public string Field_Img;
            public int Field_ImgZoom;
            public string Field_ImgPath, Field_Text, Field_TextFont;
            public int Field_TextFontSize;
            /// <summary>
            /// FontStyle and the colours below are kept as strings here, not as their enum and
            /// struct types.
            /// </summary>
            public string Field_TextFontStyle;
            public int Field_TextDirection, Field_Constraint;
            public string Field_Statistical, Field_Calculate, Field_Align;
            public bool[] Field_BoxLine = new bool[8];
            public string Field_LineColor;
            public int Field_LineThickness;
            /// <summary>
            /// DashStyle stays an enum, unlike the colours.
            /// </summary>
            public DashStyle Field_LineType;
            public int Field_Shape;
            public bool BarCode_Isdata;
            public string BarCode_Text, BarCode_IconPath, BarCode_Color, BarCode_IconRegion;
            public string Field_ControlColor, Field_BackColor;
            public int Text_Effect;
        }

        /// <summary>
        /// File form of Page_Face: the same fields minus the data table and the two panels, with
        /// each link, table, field, band and element in its Serializer_ form.
        /// </summary>
        public class Serializer_Page
        {
            public string Id, Name;
            public int Paper_Type, Paper_Direction;
            public Size Paper_Area;
            public int[] Paper_Margin, Paper_Custom;
            public int Current_Num;
            public Serializer_LinkSettings Link_Set = new Serializer_LinkSettings();
            public List<Serializer_DataTableName> Data_TableNames = new List<Serializer_DataTableName>();
            public List<Serializer_DataField> Data_Fields = new List<Serializer_DataField>();
            public string TabName;
            public int Pcode_Type, Record_Num;
            public bool[] Record_Enable = new bool[2];
            public List<Serializer_BandObject> Band_Objects = new List<Serializer_BandObject>();
            public List<Serializer_Element> PageElements = new List<Serializer_Element>();
        }
        #endregion
    }
}
