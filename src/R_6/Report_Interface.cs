/*
 * Static entry point for showing a report preview, either embedded in a host control or in its own
 * window, and for searching and printing it. Each loader first resets shared report data with
 * Definition.Clear_Data. It then records the source (file, web service or socket) in Definition
 * flags and either hands a host control to Preview_Show.Put or builds a Preview_Initialize window.
 * Show_Window works as a latch: once a window preview starts, most embedded-mode methods return at
 * once. Navigation writes the zero-based Definition.Preview_Num, calls Preview_Initialize.ToPage,
 * and refreshes the page code panel or thumbnails only if they were created. Search results live
 * in Preview_Show.Search_Text, and search_num marks the current match.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Reflection.Emit;
using System.Xml.Serialization;
using System.Linq;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Data.Odbc;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Input;
using System.Windows.Threading;
using solteLix;

namespace R_6
{
    /// <summary>
    /// All members are static, so this state and the Definition state it drives are shared by every
    /// caller in the process.
    /// </summary>
    public class Report_Interface
    {
        /// <summary>
        /// 布林值，判定预览窗口是否以窗口方式显示.
        /// </summary>
        /// <remarks>预览显示类型.
        /// - true  窗口。
        /// - false 嵌入。
        /// </remarks>
        public static bool Show_Window;
        /// <summary>
        /// 布林值，判定页码面板以嵌入方式显示是否已显示.
        /// </summary>
        /// <remarks>页码面板显示.
        /// - true  已显示页码面板。
        /// - false 尚未显示页码面板。
        /// </remarks>
        public static bool Show_PageCode;
        /// <summary>
        /// 布林值，缩略图面板以嵌入方式显示是否已显示.
        /// </summary>
        /// <remarks>缩略图面板显示.
        /// - true  已显示缩略图面板。
        /// - false 尚未显示缩略图面板。
        /// </remarks>
        public static bool Preview_EmbeddedThumbnail;
        /// <summary>
        /// 预览搜寻窗口.
        /// </summary>
        /// <remarks>
        /// 预览窗口文字搜寻功能窗口.
        /// </remarks>
        public static bool Show_Search;
        /// <summary>
        /// 布林值，预览窗口脱机列印报表档案，预览功能不可执行.
        /// </summary>
        /// <remarks>预览窗口脱机列印报表档案显示.
        /// - true  预览窗口脱机列印报表档案，预览功能不可执行。
        /// - false 预览窗口可执行所有预览功能。
        /// </remarks>
        public static bool Print_OnlyFile;
        /// <summary>
        /// 预览窗口作物件
        /// </summary>
        /// <remarks>
        /// 预缩图预览.
        /// </remarks>
        public static Preview_Thumbnail preview_Thumbnail;
        /// <summary>
        /// 预览窗口作物件
        /// </summary>
        /// <remarks>
        /// 页面页码预览.
        /// </remarks>
        public static PanelEx Page_Code;
        /// <summary>
        /// Zero-based index into Preview_Show.Search_Text of the current match. Search_Text resets
        /// it to 0, Search_Target moves it, and Get_SearchNum reports it plus one.
        /// </summary>
        private static int search_num;
        /// <summary>
        /// 缩略图区域滑鼠按键.
        /// </summary>
        /// <remarks>缩略图区域滑鼠按键.</remarks>
        public static MouseButtonEventHandler Thumbnail_MouseDown;
        #region 报表预览建构
        /// <summary>
        /// 预览窗口初始化报表数据.
        /// </summary>
        /// <remarks>
        /// 用于报表预览窗口显示前的初始化，以嵌入预览方式使用，窗口预览方式无效.
        /// </remarks>
        public static void Perview_Initialize()
        {
            // Clear_Data runs before the Show_Window test, so calling this while a window preview
            // is open still resets the shared report data.
            Definition.Clear_Data();
            if (Show_Window) return;
            // Must run before Display_PageCode or Set_PageCodeFont, because both use Page_Code,
            // which stays null until this line creates it; each call builds a new 1000 by 20 panel
            // at the origin.
            Definition.Preview_Embedded = true;
            Page_Code = new PanelEx();
            Page_Code.Size = new Size(1000, 20);
            Page_Code.Location = new Point(0, 0);
            return;
        }
        /// <summary>
        /// 读取报表预览档案.
        /// </summary>
        /// <remarks>
        /// 预览档一及档案位置，预览档案将以Base64编码传输(可参阅R6_RvpGenerator.cs档)，被加密档案将先解密(可参阅DES.cs)，
        /// 再将档案内报表资料还原，报表资料架构一及传输方式皆与预览窗口所传递的相同，这样的设计大多是用于前后台程式的连接，
        /// 使用者可一传送资料，一传送档案，方式皆可选择，且档案加密传送与接收保护，资料得到很大保障，只要是第一次读取资料都会建立一个新的报表显示.
        /// </remarks>
        public static bool Load_ReportFile(Control control, string file, Point location, int type = 0)
        {
            // In window mode it returns false and leaves all shared state untouched, not even
            // clearing data.
            if (Show_Window) return false;
            Definition.Clear_Data();
            try
            {
                // Both network flags are cleared so the report comes from the local file, and
                // Preview_Num is reset so the first page is shown.
                Definition.WebService_Flag = false;
                Definition.Socket_Flag = false;
                Definition.Preview_Num = 0;
                // Progress type and location are stored on Preview_Show for the load progress
                // display that Put may show.
                Preview_Show.progress_type = type;
                Preview_Show.progress_point = location;
                // A failed load returns before Put, so nothing is added to the host control.
                if (!R6_Serializer.Embedded_LoadSerializer(file)) return false;
                // Put is inside the try, so any exception from loading or displaying yields false
                // instead of propagating.
                Preview_Show.Put(control);
            }
            catch { return false; }
            return true;
        }
        /// <summary>
        /// 透过Web Service 读取报表预览档案.
        /// </summary>
        /// <remarks>
        /// 预览档一及档案位置，档案将由Web Service端提取，之后将档案以Base64编码传输(可参阅R6_RvpGenerator.cs档)，被加密档案将先解密(可参阅DES.cs)，
        /// 再将档案内报表资料还原，报表资料架构一及传输方式皆与预览窗口所传递的相同，这样的设计大多是用于前后台程式的连接，使用者可一传送资料，一传送档案，
        /// 方式皆可选择，且档案加密传送与接收保护，资料得到很大保障，只要是第一次读取资料都会建立一个新的报表显示.
        /// </remarks>
        public static bool Load_WebServiceFile(Control control, string addr, string file, string key, Point location, int type = 0)
        {
            if (Show_Window) return false;
            Definition.Clear_Data();
            try
            {
                // The service is resolved before any flag is set; if it throws, only the
                // Clear_Data reset has happened and false is returned.
                R6_WebService.Get_Service(addr);
                Definition.WebService_Flag = true;
                Definition.Socket_Flag = false;
                Definition.WebService_File = file;
                Definition.WebService_Key = key;
                Preview_Show.progress_type = type;
                Preview_Show.progress_point = location;
            }
            catch { return false; }
            // A second try keeps setup failures apart from display failures: only a failure inside
            // Put may leave a progress form open, so only this catch closes it.
            try
            {
                Preview_Show.Put(control);
            }
            catch
            {
                // The progress form is closed only when Set_ShowLoadProgress turned progress on.
                if (Definition.Show_Progress)
                {
                    Preview_NetReport.preview_Progress.progressForm.Form_Close();
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// 透过Socket 读取报表预览档案.
        /// </summary>
        /// <remarks>
        /// 预览档一及档案位置，档案将由Socket Server端提取，之后将档案以Base64编码传输(可参阅R6_RvpGenerator.cs档)，被加密档案将先解密(可参阅DES.cs)，
        /// 再将档案内报表资料还原，报表资料架构一及传输方式皆与预览窗口所传递的相同，这样的设计大多是用于前后台程式的连接，使用者可一传送资料，一传送档案，
        /// 方式皆可选择，且档案加密传送与接收保护，资料得到很大保障，只要是第一次读取资料都会建立一个新的报表显示，Socket Client端不需要断开一直存在即可.
        /// </remarks>
        public static bool Load_SocketFile(Control control, string addr, string file, string key, Point location, int type = 0)
        {
            if (Show_Window) return false;
            Definition.Clear_Data();
            // An existing connection is reused; a new connect is tried only when Socket_LinkNow is
            // false, and a failed connect returns false before any flag changes.
            if (!Definition.Socket_LinkNow)
            {
                if (!R6_Socketcs.Connect_Server(addr))
                {
                    return false;
                }
            }
            try
            {
                Definition.WebService_Flag = false;
                Definition.Socket_Flag = true;
                Definition.Socket_Key = key;
                Definition.Socket_File = file;
                // Marking the link live lets later socket calls skip Connect_Server.
                Definition.Socket_LinkNow = true;
                Preview_Show.progress_type = type;
                Preview_Show.progress_point = location;
                Preview_Show.Put(control);
            }
            catch
            {
                if (Definition.Show_Progress)
                {
                    Preview_NetReport.preview_Progress.progressForm.Form_Close();
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// 取得报表总页数.
        /// </summary>
        /// <remarks>取得报表总页数.
        /// - 以窗口方式显示时返回 -1。
        /// - 其他情况返回报表页数。
        /// </remarks>
        public static int Get_PageCount()
        {
            // -1 tells window mode apart from an empty embedded report, which returns 0.
            if (Show_Window) return -1;
            return Preview_Show.report_pages.Count;
        }
        /// <summary>
        /// 取得目前所在报表页数.
        /// </summary>
        public static int Get_CurrentPage()
        {
            // Preview_Num is zero-based, so index 0 reports page 1; unlike most getters this one
            // is not gated by Show_Window.
            return Definition.Preview_Num + 1;
        }
        /// <summary>
        /// 预览窗口是否显示缩放功能按钮.
        /// </summary>
        /// <remarks>预览窗口是否显示缩放功能按钮.
        /// - true  预览窗口功能选单以及工具栏，显示缩放功能按钮。
        /// - false 预览窗口功能选单以及工具栏，不显示缩放功能按钮。
        /// </remarks>
        public static void Set_ScanilngMenu(bool show)
        {
            if (Show_Window) return;
            // Only the flag is stored; nothing is redrawn here.
            Definition.Preview_ScailngMenu = show;
        }
        /// <summary>
        /// 功能页件显示方式.
        /// </summary>
        /// <remarks>于指定控件中显示功能页件.</remarks>
        public static void Display_PageCode(Control control)
        {
            if (Show_Window) return;
            // Order matters: Show_PgCode fills Page_Code, Paging(0) lays out the labels from the
            // first page, and only then is the panel added to the host control.
            Definition.Preview_Embedded = true;
            Show_PageCode = true;
            Preview_Initialize.Show_PgCode(Page_Code);
            Preview_Initialize.Paging(0);
            control.Controls.Add(Page_Code);
        }
        /// <summary>
        /// 报表预览显示背景色.
        /// </summary>
        /// <remarks>
        /// 自定义预览区域的背景颜色.
        /// </remarks>
        public static void Set_PreviewPaperColor(Color color)
        {
            if (Show_Window) return;
            Definition.Preview_PaperColor = color;
        }
        /// <summary>
        /// 功能页件文字颜色.
        /// </summary>
        /// <remarks>自定义预览区域的功能页件文字颜色.</remarks>
        public static void Set_PageCodeTextColor(Color color)
        {
            if (Show_Window) return;
            Definition.PageCode_TextColor = color;
            // Recolors label indices 13 down to 0, so page_codeLabel must hold at least 14 labels.
            // Paging then redraws with the current page, but only when the panel is shown.
            for (int c = 13; c > -1; c--)
            {
                Preview_Initialize.page_codeLabel[c].ForeColor = color;
            }
            if (Show_PageCode)
            {
                Preview_Initialize.Paging(Definition.Preview_Num);
            }
        }
        /// <summary>
        /// 功能页件文字背景颜色.
        /// </summary>
        /// <remarks>自定义预览区域的功能页件文字背景颜色.</remarks>
        public static void Set_PageCodeTextBackColor(Color color)
        {
            if (Show_Window) return;
            Definition.PageCode_TextBackColor = color;
            // Same 14-label walk as the text color setter, applied to the label background.
            for (int c = 13; c > -1; c--)
            {
                Preview_Initialize.page_codeLabel[c].BackColor = color;
            }
            if (Show_PageCode)
            {
                Preview_Initialize.Paging(Definition.Preview_Num);
            }
        }
        /// <summary>
        /// 功能页件选取颜色.
        /// </summary>
        /// <remarks>自定义预览区域的功能页件选取颜色.</remarks>
        public static void Set_PageCodeSelectedColor(Color color)
        {
            if (Show_Window) return;
            // Unlike the two setters above, no label is recolored here; the stored value is left
            // for Paging, which this method calls only when the page code panel is shown.
            Definition.PageCode_SelectedColor = color;
            if (Show_PageCode)
            {
                Preview_Initialize.Paging(Definition.Preview_Num);
            }
        }
        /// <summary>
        /// 功能页件字型及高度.
        /// </summary>
        /// <remarks>自定义预览区域的功能页件字型及高度.</remarks>
        public static void Set_PageCodeFont(Font font, int height)
        {
            if (Show_Window) return;
            // Font and height are applied only to a panel already shown and are not stored in
            // Definition, so a call made before Display_PageCode has no effect.
            if (Show_PageCode)
            {
                // The outer Page_Code panel and the inner pg_code panel get the same height so the
                // labels fit.
                Page_Code.Height = height;
                Preview_Initialize.pg_code.Height = height;
                for (int c = 0; c < 14; c++)
                {
                    Preview_Initialize.page_codeLabel[c].Font = font;
                }
            }
        }
        /// <summary>
        /// 报表读取等待进度条.
        /// </summary>
        /// <remarks>当报表读取并显示时，会显示目前报表读取进度条，以预览窗口方式无效.</remarks>
        public static void Set_ShowLoadProgress(bool show = true)
        {
            if (Show_Window) return;
            // The stored flag is what the catch blocks in Load_WebServiceFile and Load_SocketFile
            // test before closing the progress form.
            Definition.Show_Progress = show;
        }
        /// <summary>
        /// 预览窗口报表下一页.
        /// </summary>
        /// <remarks>预览窗口报表下一页.</remarks>
        public static void Preview_PageNext()
        {
            if (Show_Window) return;
            // Preview_Num is moved first and ToPage then shows that index. The thumbnail strip
            // refreshes only if Set_Thumbnail created it, since preview_Thumbnail is null until
            // then.
            Definition.Preview_Num++;
            Preview_Initialize.ToPage();
            if (Preview_EmbeddedThumbnail)
            {
                preview_Thumbnail.Set_InterFaceThumbnail();
            }
        }
        /// <summary>
        /// 预览窗口报表上一页.
        /// </summary>
        /// <remarks>预览窗口报表上一页.</remarks>
        public static void Preview_PagePrior()
        {
            if (Show_Window) return;
            // Mirror of Preview_PageNext: the index is decremented, then the page and thumbnails
            // follow.
            Definition.Preview_Num--;
            Preview_Initialize.ToPage();
            if (Preview_EmbeddedThumbnail)
            {
                preview_Thumbnail.Set_InterFaceThumbnail();
            }
        }
        /// <summary>
        /// 预览窗口报表第一页.
        /// </summary>
        /// <remarks>预览窗口报表第一页.</remarks>
        public static void Preview_PageTop()
        {
            if (Show_Window) return;
            // Index 0 is the first page.
            Definition.Preview_Num = 0;
            Preview_Initialize.ToPage();
            if (Preview_EmbeddedThumbnail)
            {
                preview_Thumbnail.Set_InterFaceThumbnail();
            }
        }
        /// <summary>
        /// 预览窗口报表最后一页.
        /// </summary>
        /// <remarks>预览窗口报表最后一页.
        /// - 报表总页数-1，因为档案读写报表页是以档案内容0为开始记录.
        /// </remarks>
        public static void Preview_PageLast()
        {
            // For example, a 12-page report gives index 11; an empty report_pages gives -1. This
            // method has no Show_Window test.
            Definition.Preview_Num = Preview_Show.report_pages.Count - 1;
            Preview_Initialize.ToPage();
            if (Preview_EmbeddedThumbnail)
            {
                preview_Thumbnail.Set_InterFaceThumbnail();
            }
        }
        /// <summary>
        /// 报表缩略图预览显示.
        /// </summary>
        /// <remarks>报表缩略图预览显示.</remarks>
        public static void Set_Thumbnail(Control control)
        {
            if (Show_Window) return;
            // The flag gates every later thumbnail refresh and the thumbnail color setters; each
            // call builds a new Preview_Thumbnail and replaces the previous reference.
            Preview_EmbeddedThumbnail = true;
            preview_Thumbnail = new Preview_Thumbnail();
            preview_Thumbnail.InterFace_Show(control);
        }

        #region 缩略图点选预览跳页

        /// <summary>
        /// 预缩略图区域滑鼠按键.
        /// </summary>
        /// <remarks>预缩略图区域滑鼠按键.</remarks>
        public static void thumbnail_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Show_Window) return;
            // Forwards the click only when a caller has assigned Thumbnail_MouseDown; otherwise
            // the click is ignored.
            if (Thumbnail_MouseDown != null)
            {
                Thumbnail_MouseDown(sender, e);
            }
        }
        #endregion
        /// <summary>
        /// 预览窗口报表跳页.
        /// </summary>
        /// <remarks>预览窗口报表跳页.</remarks>
        public static void GoTo_Page(int num)
        {
            if (Show_Window) return;
            // num is one-based: GoTo_Page(5) sets Preview_Num to 4.
            Definition.Preview_Num = num - 1;
            Preview_Initialize.ToPage();
            if (Preview_EmbeddedThumbnail)
            {
                preview_Thumbnail.Set_InterFaceThumbnail();
            }
        }
        /// <summary>
        /// 预览窗口报表缩放比.
        /// </summary>
        /// <remarks>预览窗口报表缩放比.
        /// - type == -1，则以自定义缩放比例scaling显示，scaling小于10则默认为10，大于500则默认为500.
        /// - type != -1，报表显示缩放方式，type > 9，则type默认为9.
        /// </remarks>
        public static void Set_Scaling(int type, int scaling)
        {
            if (Show_Window) return;
            // Scaling -1 marks a custom percentage. For example, (-1, 5) stores 10 and (-1, 800)
            // stores 500, while (12, anything) stores mode 9 and ignores scaling. Other negative
            // types pass through unchanged.
            if (type == -1)
            {
                Definition.Scaling = -1;
                if (scaling < 10) scaling = 10;
                if (scaling > 500) scaling = 500;
                Definition.SetScaling_Value = scaling;
            }
            else
            {
                type = type > 9 ? 9 : type;
                Definition.Scaling = type;
            }
            // The scroll position is reset to the top left so the rescaled page is not shown at a
            // stale offset.
            Preview_Show.panel_preview.AutoScrollPosition = new Point(0, 0);
            if (Show_PageCode)
            {
                Preview_Initialize.Paging(Definition.Preview_Num);
                // Here the thumbnail refresh is nested inside the page code test, so thumbnails
                // are not refreshed when the page code panel is hidden.
                if (Preview_EmbeddedThumbnail)
                {
                    preview_Thumbnail.Set_InterFaceThumbnail();
                }
            }
            // panel_controls is sized from panel_preview: a 800 by 600 preview gives 782 by 601.
            Preview_Show.panel_controls.Height = Preview_Show.panel_preview.Height + 1;
            Preview_Show.panel_controls.Width = Preview_Show.panel_preview.Width - 18;
            // Redraws the current page with the new mode or percentage.
            Preview_Show.Display(Definition.Scaling, Definition.Preview_Num);
        }
        #region 窗口预览报表
        /// <summary>
        /// 读取档案并连结预览窗口报表.
        /// </summary>
        /// <remarks>
        /// 预览档一及档案位置，档案以Base64编码传输(可参阅R6_RvpGenerator.cs档)，被加密档案将先解密(可参阅DES.cs)，
        /// 再将档案内报表资料还原，报表资料架构一及传输方式皆与预览窗口所传递的相同，这样的设计大多是用于前后台程式的连接，
        /// 使用者可一传送资料，一传送档案，方式皆可选择，且档案加密传送与接收保护，资料得到很大保障，只要是第一次读取资料都会建立一个新的报表显示.
        /// </remarks>
        public static void Priview_Window(string file, Form form)
        {
            if (Show_Window) return;
            // The latch is set before loading, so a second call returns at once and most
            // embedded-mode methods become no-ops. Nothing in this method sets it back, even when
            // loading fails.
            Show_Window = true;
            Definition.Clear_Data();
            Definition.WebService_Flag = false;
            Definition.Socket_Flag = false;
            // All three page lists are emptied so no pages from an earlier report reach the new
            // window.
            Definition.Pages.Clear();
            Definition.Preview_Pages.Clear();
            Definition.Serializer_Pages.Clear();
            // The dialog is centered on the primary screen: 1920 by 1080 gives a top-left corner
            // of (805, 495).
            int width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            int height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            ConextDialog dialog = new ConextDialog();
            ConextLabel labelshow = new ConextLabel();
            labelshow.Put(dialog.form_panel, "正在读取报表数据，以及配置报表数据链接 . . .", new Point(30, 38));
            dialog.Create(FormStartPosition.Manual, new Size(310, 90), new Point((width - 310) / 2, (height - 90) / 2), null, 1, true, false, 0.97, "FormDialog");
            // DoEvents lets the dialog paint before the load blocks the UI thread.
            System.Windows.Forms.Application.DoEvents();
            // ReportChange_Flag is cleared only after a successful load.
            if (R6_Serializer.Embedded_LoadSerializer(file))
            {
                Definition.ReportChange_Flag = false;
                dialog.Form_Close();
            }
            else
            {
                // On failure the dialog closes and an error message is shown, but execution
                // continues and the window is still built.
                dialog.Form_Close();
                new ConextMessage().Show(new Point((width - 310) / 2, (height - 90) / 2), new Size(310, 90), new Point(10, 17), new Size(65, 65), Color.Salmon, "报表文件读取错误，请重新选择表文件。", new Point(75, 38), 1, 0);
            }
            // The title combines the file path with the current local time between pencil marks.
            Definition.Report_Name = "✎  " + file + "  ✎  -- " + DateTime.Now.ToString() + "  ✎";
            // The new Preview_Initialize is kept in R6_ToolBar.Preview, and Created builds the
            // window from the loaded state.
            R6_ToolBar.Preview = new Preview_Initialize();
            R6_ToolBar.Preview.Created();
        }
        /// <summary>
        /// 连结Web Service预览窗口报表.
        /// </summary>
        /// <remarks>
        /// 预览档一及档案地址，将档案内报表资料还原，报表资料架构一及传输方式皆与预览窗口所传递的相同，这样的设计大多是用于前后台程式的连接，
        /// 使用者可一传送资料，一传送档案，方式皆可选择，且档案加密传送与接收保护，资料得到很大保障，只要是第一次读取资料都会建立一个新的报表显示.
        /// </remarks>
        public static bool Priview_ServiceWindows(string addr, string file, string key)
        {
            if (Show_Window) return false;
            Show_Window = true;
            Definition.Clear_Data();
            // The network flags are set both here and again after Get_Service. A failed
            // Get_Service clears Show_Window again and returns false.
            Definition.WebService_Flag = true;
            Definition.Socket_Flag = false;
            Definition.WebService_File = file;
            Definition.WebService_Key = key;
            // Preview_Embedded is set even in window mode, and progress_type 0 selects the default
            // progress display.
            Definition.Preview_Embedded = true;
            Preview_Show.progress_type = 0;
            Definition.Pages.Clear();
            Definition.Preview_Pages.Clear();
            Definition.Serializer_Pages.Clear();
            try
            {
                R6_WebService.Get_Service(addr);
                Definition.WebService_Flag = true;
                Definition.Socket_Flag = false;
                Definition.WebService_File = file;
                Definition.WebService_Key = key;
            }
            catch { Show_Window = false; return false; }
            // The window is built only after the service address was resolved without an
            // exception.
            R6_ToolBar.Preview = new Preview_Initialize();
            R6_ToolBar.Preview.Created();
            return true;
        }
        /// <summary>
        /// 连结Socket预览窗口报表.
        /// </summary>
        /// <remarks>
        /// 预览档一及档案地址，将档案内报表资料还原，报表资料架构一及传输方式皆与预览窗口所传递的相同，这样的设计大多是用于前后台程式的连接，
        /// 使用者可一传送资料，一传送档案，方式皆可选择，且档案加密传送与接收保护，资料得到很大保障，只要是第一次读取资料都会建立一个新的报表显示，
        /// Socket Client端不需要断开一直存在即可.
        /// </remarks>
        public static bool Priview_SocketWindows(string addr, string file, string key)
        {
            if (Show_Window) return false;
            Show_Window = true;
            Definition.Clear_Data();
            // Same reset as the web service variant, without the network flags, which are set
            // after the connection succeeds.
            Definition.Preview_Embedded = true;
            Preview_Show.progress_type = 0;
            Definition.Pages.Clear();
            Definition.Preview_Pages.Clear();
            Definition.Serializer_Pages.Clear();
            if (!Definition.Socket_LinkNow)
            {
                if (!R6_Socketcs.Connect_Server(addr))
                {
                    // Show_Window is cleared again, so later calls are not refused.
                    Show_Window = false;
                    return false;
                }
            }
            try
            {
                // These assignments match Load_SocketFile, so the window fetches the file over the
                // open socket.
                Definition.WebService_Flag = false;
                Definition.Socket_Flag = true;
                Definition.Socket_Key = key;
                Definition.Socket_File = file;
                Definition.Socket_LinkNow = true;
            }
            catch { return false; }
            // The window is built only after a connection exists.
            R6_ToolBar.Preview = new Preview_Initialize();
            R6_ToolBar.Preview.Created();
            return true;
        }
        #endregion
        #endregion
        #region 预览背景及选取颜色
        /// <summary>
        /// 缩略图背景色.
        /// </summary>
        /// <remarks>缩略图背景色.</remarks>
        public static void Set_ThumbnailBackColor(System.Windows.Media.Color color)
        {
            // Before Set_Thumbnail the color is silently ignored. These setters take WPF media
            // colors, unlike the System.Drawing colors used by the page code setters.
            if (Preview_EmbeddedThumbnail)
            {
                Definition.Thumbnail_BackColor = color;
            }
        }
        /// <summary>
        /// 缩略图选取框颜色.
        /// </summary>
        /// <remarks>缩略图选取框颜色.</remarks>
        public static void Set_ThumbnailSelectBoxColor(System.Windows.Media.Color color)
        {
            if (Preview_EmbeddedThumbnail)
            {
                Definition.Thumbnail_SelectBoxColor = color;
            }
        }
        /// <summary>
        /// 缩略图选取图像颜色.
        /// </summary>
        /// <remarks>缩略图选取图像颜色.</remarks>
        public static void Set_ThumbnailSelectImageColor(System.Windows.Media.Color color)
        {
            if (Preview_EmbeddedThumbnail)
            {
                Definition.Thumbnail_SelectImageColor = color;
            }
        }
        #endregion
        #region 预览搜寻报表文字
        /// <summary>
        /// 报表文字搜寻窗口.
        /// </summary>
        /// <remarks>指定报表预览窗口搜寻报表文字窗口操作座标，当未指定时默认于滑鼠座标显示.</remarks>
        public static void Set_SearchLocation(Point point)
        {
            // A new Point is built from the coordinates, and the search window reads it from
            // Definition.
            Definition.Perview_SearchPoint = new Point(point.X, point.Y);
        }
        /// <summary>
        /// 显示报表文字搜寻窗口.
        /// </summary>
        /// <remarks>显示预览窗口报表文字搜寻窗口.</remarks>
        public static void Search_Window()
        {
            // Show_Search is never set back to false in this class, so only the first call here
            // opens a search window.
            if (!Show_Search)
            {
                Show_Search = true;
                new Preview_Search().Show();
            }
        }
        /// <summary>
        /// 搜寻报表文字.
        /// </summary>
        /// <remarks>搜寻报表文字，预览窗口显示搜寻到的文字.</remarks>
        public static void Search_Text(string text)
        {
            // Null or empty text returns at once and leaves the previous results in place.
            if (string.IsNullOrEmpty(text)) return;
            // Old matches are cleared first so results from earlier searches do not pile up in
            // Search_Text, and the position starts again at the first match.
            Search_Clear();
            search_num = 0;
            // Matches are gathered page by page in page order, so Search_Text[0] is on the
            // earliest page. string.Contains compares ordinally and is case-sensitive.
            for (int c = 0; c < Preview_Show.report_pages.Count; c++)
            {
                List<Preview_Show.Text_Content> search_text = Preview_Show.report_pages[c].page_Text.Where(s => s.control_Text.Contains(text)).ToList();
                for (int s = 0; s < search_text.Count; s++)
                {
                    Preview_Show.Search_Text.Add(search_text[s]);
                }
            }
            // With no matches nothing is redrawn and the current page stays.
            if (Preview_Show.Search_Text.Count > 0)
            {
                Preview_Search.Search();
                // The invalidate repaints the page area so the highlighted matches show.
                Preview_Show.panel_controls.Invalidate();
                // control_Page is written straight into Preview_Num, so it is a zero-based page
                // index; the preview jumps to the page of the first match.
                Definition.Preview_Num = Preview_Show.Search_Text[0].control_Page;
                Preview_Initialize.ToPage();
                if (Show_PageCode)
                {
                    Preview_Initialize.Paging(Definition.Preview_Num);
                    if (Preview_EmbeddedThumbnail)
                    {
                        preview_Thumbnail.Set_InterFaceThumbnail();
                    }
                }
            }
        }
        /// <summary>
        /// 搜寻报表文字上或下一个.
        /// </summary>
        /// <remarks>
        /// 搜寻报表文字上或下一个，例如：搜寻报表文字出现3处，显示第1处(搜寻资料选取颜色)，则Search_Target(1)，
        ///目标跳至搜寻第2处为选取，如Search_Target(0)，则目标再跳能至搜寻第1处，搜寻方向可参考以下.
        /// - Search_Target(0) = 上一个.
        /// - Search_Target(1) = 下一个.
        /// </remarks>
        public static void Search_Target(int type)
        {
            // With no matches the call does nothing.
            if (Preview_Show.Search_Text.Count > 0)
            {
                if (type == 0)
                {
                    // Position cannot move below 0: at search_num 0, Search_Target(0) returns
                    // without redrawing.
                    if (search_num - 1 < 0) return;
                    search_num--;
                }
                if (type == 1)
                {
                    // With 3 matches and search_num 2, Search_Target(1) returns because 3 > 2. A
                    // type other than 0 or 1 leaves search_num unchanged but still redraws the
                    // current match's page.
                    if (search_num + 1 > Preview_Show.Search_Text.Count - 1) return;
                    search_num++;
                }
                // The preview shows the page holding the selected match; the final invalidate
                // repaints the highlight.
                Definition.Preview_Num = Preview_Show.Search_Text[search_num].control_Page;
                Preview_Initialize.ToPage();
                if (Show_PageCode)
                {
                    Preview_Initialize.Paging(Definition.Preview_Num);
                    if (Preview_EmbeddedThumbnail)
                    {
                        preview_Thumbnail.Set_InterFaceThumbnail();
                    }
                }
                Preview_Show.panel_controls.Invalidate();
            }
        }
        /// <summary>
        /// 清除报表所有文字搜寻.
        /// </summary>
        /// <remarks>清除报表所有文字搜寻.</remarks>
        public static void Search_Clear()
        {
            // Clearing is delegated to Preview_Search, which also runs at the start of every
            // Search_Text.
            Preview_Search.Clear_Search();
        }
        /// <summary>
        /// 报表文字搜寻发现文字笔数.
        /// </summary>
        /// <remarks>报表文字搜寻发现文字笔数.</remarks>
        public static int Get_SearchCount()
        {
            return Preview_Show.Search_Text.Count;
        }
        /// <summary>
        /// 报表目前搜寻文字笔数.
        /// </summary>
        /// <remarks>报表目前搜寻文字笔数.</remarks>
        public static int Get_SearchNum()
        {
            // Returns 0 when there are no matches, otherwise the one-based position, so the first
            // match reports 1.
            if (Preview_Show.Search_Text.Count == 0) return 0;
            return search_num + 1;
        }
        #endregion
        #region Web Service 操作
        /// <summary>
        /// Web Service 档案联机测试.
        /// </summary>
        /// <remarks>所有使用Web Service都需先测试档案是否有正确建立连结，档案有建立连结返回True。
        /// 如返回False，请确认档案是否正确存放位置或档名等资料.</remarks>
        public static bool Check_WebService(string addr, string key)
        {
            try
            {
                R6_WebService.Get_Service(addr);
                // The reply must be exactly the string "True". Any other reply, or an exception
                // from resolving or calling the service, yields false.
                if (R6_WebService.Run_ServiceOption("Check_Link", new object[] { key }) != "True")
                {
                    return false;
                }
            }
            catch { return false; }
            return true;
        }
        #endregion
        #region Socket 操作
        /// <summary>
        /// Socket 测试连线
        /// </summary>
        public static bool Check_Socket(string addr, string key)
        {
            // Reuses the open connection when Socket_LinkNow is true, as the socket loaders do.
            if (!Definition.Socket_LinkNow)
            {
                if (!R6_Socketcs.Connect_Server(addr))
                {
                    return false;
                }
            }
            try
            {
                // The handshake text, the separator and the key are encrypted before sending.
                // Check is cleared before the send, and the loop blocks the calling thread until
                // the receiving side stores a non-empty reply in it, or for ten seconds at most.
                R6_Socketcs.Check = null;
                R6_Socketcs.Ws_Client.Send(StringEncrypt.Encrypt("USER_CONNECTION." + Definition.Separator + key));
                DateTime wait = DateTime.Now.AddSeconds(10);
                while (true)
                {
                    if (!string.IsNullOrEmpty(R6_Socketcs.Check)) break;
                    if (DateTime.Now > wait) return false;
                    System.Threading.Thread.Sleep(10);
                }
                // Only the reply "No_Link" is a refusal; any other non-empty reply counts as
                // success.
                if (R6_Socketcs.Check == "No_Link")
                {
                    return false;
                }
            }
            catch { return false; }
            return true;
        }
        #endregion
        #region 报表列印
        /// <summary>
        /// 报表列印预览窗口.
        /// </summary>
        /// <remarks>报表列印预览窗口.</remarks>
        public static void Print(Point point)
        {
            // In window mode the call does nothing.
            if (!Show_Window)
            {
                new Report_Print().Print(point);
            }
        }
        /// <summary>
        /// 档案报表列印(预览窗口不开启).
        /// </summary>
        /// <remarks>档案报表列印(预览窗口不开启).</remarks>
        public static void Print_Now(string file, string pcode, int copies, int scope)
        {
            // Print_OnlyFile stays true from loading to printing; per the field's remarks, this
            // disables the preview functions during that time.
            Print_OnlyFile = true;
            // The file is loaded into Definition.Preview_Pages and rendered. Page_Scope then takes
            // the range code with scope before copies, the reverse of this method's parameter
            // order, and Print_Pages sends the pages.
            Preview_LoadReport.Load_File(file);
            Preview_Show.Report_Generation(Definition.Preview_Pages);
            Report_Print rp = new Report_Print();
            rp.Page_Scope(pcode, scope, copies);
            Report_PrintPage.Print_Pages();
            Print_OnlyFile = false;
        }
        /// <summary>
        /// 档案报表列印(传输至Web Service列印).
        /// </summary>
        /// <remarks>指定档案报表列印，内含传输至Web Service列印或连线Socket Server列印，列印方式可选，请详列印档案，列印档案连线资料.</remarks>
        public static bool Print_NetNow(int link, string addr, string key, string file, string pcode, int copies, int scope)
        {
            Print_OnlyFile = true;
            // link 0 fetches through the web service and link 1 through the socket. Any other
            // value skips both and prints whatever Definition.Preview_Pages already holds.
            if (link == 0)
            {
                try
                {
                    R6_WebService.Get_Service(addr);
                    Preview_NetReport.Report_WebServiceGeneration(key, file);
                }
                catch
                {
                    // Each failure path clears Print_OnlyFile before returning false so preview
                    // functions are enabled again.
                    Print_OnlyFile = false;
                    return false;
                }
            }
            if (link == 1)
            {
                if (!Definition.Socket_LinkNow)
                {
                    if (!R6_Socketcs.Connect_Server(addr))
                    {
                        Print_OnlyFile = false;
                        return false;
                    }
                }
                // Socket flags are set as in Load_SocketFile before the pages are generated over
                // the link.
                Definition.WebService_Flag = false;
                Definition.Socket_Flag = true;
                Definition.Socket_Key = key;
                Definition.Socket_File = file;
                Definition.Socket_LinkNow = true;
                try
                {
                    Preview_NetReport.Report_SocketGeneration(key, file);
                }
                catch
                {
                    Print_OnlyFile = false;
                    return false;
                }
            }
            // After either fetch, printing follows the same path as Print_Now.
            Preview_Show.Report_Generation(Definition.Preview_Pages);
            Report_Print rp = new Report_Print();
            rp.Page_Scope(pcode, scope, copies);
            Report_PrintPage.Print_Pages();
            Print_OnlyFile = false;
            return true;
        }
        /// <summary>
        /// 取得系统安装印表机.
        /// </summary>
        /// <remarks>取得系统安装印表机.</remarks>
        public static List<string> Get_PrintName()
        {
            List<string> pn = new List<string>();
            // PrinterSettings.InstalledPrinters yields each installed printer name as a string.
            foreach (string pname in PrinterSettings.InstalledPrinters)
            {
                pn.Add(pname);
            }
            return pn;
        }
        /// <summary>
        /// 取得系统预设印表机.
        /// </summary>
        /// <remarks>取得系统预设印表机.</remarks>
        public static string Get_DefaultPrint()
        {
            // The name comes from the shared Definition.printDocument settings rather than a fresh
            // query.
            return Definition.printDocument.PrinterSettings.PrinterName;
        }
        /// <summary>
        /// winspool.drv imports; SetLastError keeps the Win32 error code available through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "OpenPrinter", SetLastError = true)]
        public static extern int OpenPrinter(string pPrinterName, ref IntPtr hPrinter, ref IntPtr pDefault);
        [DllImport("winspool.drv", EntryPoint = "DocumentProperties", SetLastError = true)]
        public static extern int DocumentProperties(IntPtr hWnd, IntPtr hPrinter, string pDeviceName, ref IntPtr pDevModeOutput, ref IntPtr pDevModeInput, int fMode);
        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        public static extern int ClosePrinter(IntPtr phPrinter);
        /// <summary>
        /// fMode value that makes DocumentProperties show the printer's properties dialog.
        /// </summary>
        private const int DM_PROMPT = 4;
        /// <summary>
        /// 印表机设定属性显示.
        /// </summary>
        /// <remarks>印表机设定属性显示，参数form为父控件(Form句柄，属性套用).</remarks>
        public static void Get_PrintAttribute(string print_name, Control form)
        {
            // A null or empty name returns before any printer is opened.
            if (string.IsNullOrEmpty(print_name)) return;
            IntPtr hPrinter = IntPtr.Zero;
            IntPtr modesOutput = IntPtr.Zero;
            IntPtr modesInput = IntPtr.Zero;
            IntPtr pDefault = IntPtr.Zero;
            OpenPrinter(print_name, ref hPrinter, ref pDefault);
            // Two-call pattern: with fMode 0, DocumentProperties returns the size in bytes that
            // its output buffer needs. That size is allocated, and the second call shows the
            // dialog owned by form.Handle.
            var sizeNeeded = DocumentProperties(form.Handle, hPrinter, print_name, ref modesOutput, ref modesInput, 0);
            modesOutput = Marshal.AllocHGlobal(sizeNeeded);
            DocumentProperties(form.Handle, hPrinter, print_name, ref modesOutput, ref modesInput, DM_PROMPT);
            // The printer handle is closed and the unmanaged buffer freed after the dialog
            // returns, so nothing allocated here outlives the call.
            ClosePrinter(hPrinter);
            Marshal.FreeHGlobal(modesOutput);
        }
        #endregion
    }
}
