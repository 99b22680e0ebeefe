/*
 * Builds and shows a print dialog where the user picks an installed printer, a page range (all,
 * odd, even or a typed list), a collation mode and a copy count, then turns those choices into a
 * flat list of page numbers and starts printing. Print must run first: it fills the printer list,
 * creates every control and the printer menu, and shows the dialog at the given point, and the
 * click handlers then work on the fields it created. When the print button is clicked,
 * accept_Click counts the report's pages with Get_Altogether and builds a range string if none was
 * typed. Page_Scope expands that string into the static page_PrintScope list, and accept_Click
 * checks that every entry lies in 1..count before calling Report_PrintPage.Print_Pages. Picking a
 * printer or accepting makes that printer the Windows default through winspool, and the properties
 * button opens the driver's document settings dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using solteLix;
using System.Data;
using System.Data.OleDb;
using Odbc = System.Data.Odbc;
using System.Runtime.InteropServices;

namespace R_6
{
    /// <summary>
    /// 实例化打印对话框
    /// </summary>
    public class Report_Print
    {
        /// <summary>
        /// Host dialog whose form_panel receives every control created in Print; accept_Click
        /// closes it on print or cancel.
        /// </summary>
        private ConextDialog Form_Print = new ConextDialog();
        /// <summary>
        /// Input_Printer shows the chosen printer name, Input_Scope holds the typed page list, and
        /// Input_Copies holds the copy count.
        /// </summary>
        private ConextInputBox Input_Printer, Input_Scope, Input_Copies;
        /// <summary>
        /// Range choices: index 0 all, 1 odd, 2 even. Each box's Tag is its index, which
        /// pscope_Click uses to keep exactly one selected.
        /// </summary>
        private ConextCheckBox[] checkBox = new ConextCheckBox[3];
        /// <summary>
        /// Collation choices: index 0 prints whole copies in turn, index 1 repeats each page;
        /// accept_Click maps this to Page_Scope's type argument.
        /// </summary>
        private ConextCheckBox[] ptcheckBox = new ConextCheckBox[2];
        /// <summary>
        /// Print (Tag 0) and cancel (Tag 1) buttons, both handled by accept_Click; the cancel
        /// button's label also anchors the range-error tooltip.
        /// </summary>
        private ConextTextBtn[] conextTextBtn = new ConextTextBtn[2];
        /// <summary>
        /// Static, so every instance shares one list; Initialize_Printer clears and refills it on
        /// each Print call.
        /// </summary>
        public static List<Printer_List> printers = new List<Printer_List>();

        /// <summary>
        /// Result of Page_Scope: the page numbers in print order, with one entry per printed sheet,
        /// so copies appear as repeats.
        /// </summary>
        public static List<int> page_PrintScope = new List<int>();
        /// <summary>
        /// Rebuilt on every Print call, replacing the menu from any earlier dialog.
        /// </summary>
        private static ContextMenuStrip printer_Menu;
        private static ToolStripMenuItem[] printer_Item;
        private static ToolTip ToolTips_Test = new ToolTip();



        /// <summary>
        /// Wraps one installed printer name; the menu item text is copied from printerName.
        /// </summary>
        public class Printer_List
        {
            public string printerName;
            public Printer_List(string _printer)
            {
                printerName = _printer;
            }
        }

        /// <summary>
        /// SetDefaultPrinter changes the Windows default printer for the current user, so the
        /// choice outlasts this dialog.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("winspool.drv", EntryPoint = "SetDefaultPrinter")]
        public static extern bool SetDefaultPrinter(String Name);

        /// <summary>
        /// OpenPrinter gives a printer handle, which PrinterAttrib_Click releases with
        /// ClosePrinter.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("winspool.drv", EntryPoint = "OpenPrinter", SetLastError = true)]
        public static extern int OpenPrinter(string pPrinterName, ref IntPtr hPrinter, ref IntPtr pDefault);

        /// <summary>
        /// Called with fMode 0, DocumentProperties returns the byte size needed for the DEVMODE
        /// buffer; called with DM_PROMPT, it shows the driver's property sheet.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("winspool.drv", EntryPoint = "DocumentProperties", SetLastError = true)]
        public static extern int DocumentProperties(
            IntPtr hWnd,
            IntPtr hPrinter,
            string pDeviceName,
            ref IntPtr pDevModeOutput,
            ref IntPtr pDevModeInput,
            int fMode);

        [System.Runtime.InteropServices.DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        public static extern int ClosePrinter(IntPtr phPrinter);

        /// <summary>
        /// Win32 flag telling DocumentProperties to show its dialog.
        /// </summary>
        private const int DM_PROMPT = 4;

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="point"></param>
        public void Print(Point point)
        {
            //设置初始打印机
            Initialize_Printer();

            //打印机菜单
            printer_Menu = new ContextMenuStrip();
            printer_Menu.ImageScalingSize = new Size(20, 20);
            printer_Menu.Font = Definition.SYSTEM_FONT;

            //打印机菜单项
            printer_Item = new ToolStripMenuItem[printers.Count];
            // One menu item per installed printer. Tag holds the index into printers, and the
            // click handler reads the item's Text.
            for (int i = 0; i < printers.Count; i++)
            {
                printer_Item[i] = new ToolStripMenuItem
                {
                    AutoSize = true,
                    Text = printers[i].printerName,
                    Image = Resource.print,
                    Tag = i
                };
                printer_Item[i].Click += printerMenu_Click;
                printer_Menu.Items.Add(printer_Item[i]);
            }

            //打印范围标题
            var title_Image = new Bitmap[3] { Resource.print, Resource.parea, Resource.printtype };
            var title_Title = new string[3] { "- 打印机选择", "- 打印范围选择", "- 打印方式" };
            var scope_Title = new string[3] { "全部", "单数页", "双数页" };
            // title_H gives the y positions of the three section headers; scope_W gives the x
            // positions of the three range boxes, which all sit on row y=108.
            int[] title_H = new int[3] { 15, 86, 171 };
            int[] scope_W = new int[3] { 35, 90, 155 };
            // Each pass adds one section icon and title plus one range box; only the first box
            // ("all") starts selected.
            for (int i = 0; i < 3; i++)
            {
                PictureBoxEx pictureBox = new PictureBoxEx();
                pictureBox.Size = new Size(20, 20);
                pictureBox.Location = new Point(10, title_H[i]);
                pictureBox.Image = title_Image[i];
                Form_Print.form_panel.Controls.Add(pictureBox);

                Label label = new Label();
                label.AutoSize = true;
                label.Location = new Point(35, title_H[i]);
                label.Font = Definition.SYSTEM_FONT;
                label.ForeColor = Color.FromArgb(95, 95, 95);
                label.Text = title_Title[i];
                Form_Print.form_panel.Controls.Add(label);

                bool select = (i == 0) ? true : false;
                checkBox[i] = new ConextCheckBox();
                checkBox[i].fontColor = Color.Black;
                checkBox[i].Put(Form_Print.form_panel, select, i, new Point(scope_W[i], 108), scope_Title[i], pscope_Click);
            }

            // Horizontal separators between the printer, range and mode sections.
            new ConextSpear().Put(Form_Print.form_panel, 380, new Point(5, 70), Direction.Landscape);
            new ConextSpear().Put(Form_Print.form_panel, 380, new Point(5, 158), Direction.Landscape);

            //范围层
            Input_Scope = new ConextInputBox();
            Input_Scope.inputMode = InputMode.Select;
            Input_Scope.FontColor = Color.Salmon;
            Input_Scope.backColor = Color.WhiteSmoke;
            Input_Scope.Put(Form_Print.form_panel, new Size(80, 22), new Point(302, 133));
            // KeyUp keeps the range boxes in step with whatever is typed.
            Input_Scope.textBox.KeyUp += TextBox_KeyUp;

            new ConextLabel().Put(Form_Print.form_panel, "输入页码或范围(','或'-'分隔。例如1-5或1,3,4 ...)：", new Point(35, 133));

            //选择层
            Input_Printer = new ConextInputBox();
            // Read-only, so the printer can only be changed through the menu.
            Input_Printer.ReadOnly = true;
            Input_Printer.FontColor = Color.Salmon;
            Input_Printer.backColor = Color.WhiteSmoke;
            Input_Printer.Put(Form_Print.form_panel, new Size(230, 22), new Point(20, 40));
            // Starts with the printer already set on the shared print document.
            Input_Printer.Value = Definition.printDocument.PrinterSettings.PrinterName;

            var menu_title = new string[2] { "[◢ 选择设备 ]", "[ 属性 ]" };
            // Button 0 opens the printer menu and button 1 opens the driver properties; they sit
            // at x 255 and 335.
            for (int i = 0; i < 2; i++)
            {
                ConextTextBtn conextTextBtn = new ConextTextBtn();
                conextTextBtn.fontColor = Color.Black;
                conextTextBtn.MenuColor = Color.Black;
                if (i == 0)
                    conextTextBtn.Put(Form_Print.form_panel, i, new Point(255 + i * 80, 40), menu_title[i], SelectPrinter_Click);
                if (i == 1)
                    conextTextBtn.Put(Form_Print.form_panel, i, new Point(255 + i * 80, 40), menu_title[i], PrinterAttrib_Click);
            }

            //下方页面层
            var ptscope = new string[2] { "逐份打印", "逐页打印" };
            var ptTitle = new string[2] { "[      打印报表 ]", "[      取消 ]" };
            var ptimage = new Bitmap[2] { Resource.apply, Resource.Cancel_ };
            // Each pass adds one collation box (the first one preselected) and one of the
            // print/cancel buttons. Both buttons go to accept_Click, which tells them apart by
            // Tag.
            for (int i = 0; i < 2; i++)
            {
                //方式
                bool select = (i == 0) ? true : false;
                ptcheckBox[i] = new ConextCheckBox();
                ptcheckBox[i].fontColor = Color.Black;
                ptcheckBox[i].Put(Form_Print.form_panel, select, i, new Point(135 + i * 75, 195), ptscope[i], ptype_Click);

                //完成按钮
                PictureBoxEx pictureBox = new PictureBoxEx();
                pictureBox.Size = new Size(20, 20);
                pictureBox.Location = new Point(230 + i * 95, 230);
                pictureBox.Image = ptimage[i];
                Form_Print.form_panel.Controls.Add(pictureBox);

                conextTextBtn[i] = new ConextTextBtn();
                conextTextBtn[i].fontColor = Color.FromArgb(95, 95, 95);
                conextTextBtn[i].MenuColor = Color.Black;
                conextTextBtn[i].Put(Form_Print.form_panel, i, new Point(220 + i * 95, 230), ptTitle[i], accept_Click);
            }

            //份数
            Input_Copies = new ConextInputBox();
            Input_Copies.inputMode = InputMode.Digital;
            Input_Copies.FontColor = Color.Salmon;
            Input_Copies.backColor = Color.WhiteSmoke;
            Input_Copies.Put(Form_Print.form_panel, new Size(40, 22), new Point(70, 195));
            // Defaults to one copy; accept_Click refuses an empty value or one below 1.
            Input_Copies.Value = "1";
            new ConextLabel().Put(Form_Print.form_panel, "份数：", new Point(35, 195));

            // Shows the dialog at the caller's point with a 390x255 client size.
            Form_Print.Create(FormStartPosition.Manual, new Size(390, 255), point, null, 0, true, true, 0.97, "FormDialog");
        }

        /// <summary>
        /// 输入判断是否取消单选(页码范围)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Typed text overrides the presets, so all three boxes are cleared; clearing the text
            // again reselects "all", so there is always a range source.
            if (!string.IsNullOrEmpty(Input_Scope.Value))
            {
                checkBox[0].Set(false);
                checkBox[1].Set(false);
                checkBox[2].Set(false);
            }
            else
                checkBox[0].Set(true);
        }

        private void SelectPrinter_Click(object sender, MouseEventArgs e)
        {
            // The sender is the button's Label; the menu opens 22 pixels below the label's
            // top-left corner.
            Label label = (Label)sender;
            printer_Menu.Show(label.PointToScreen(new Point(10, 22)));
        }

        private void printerMenu_Click(object sender, EventArgs e)
        {
            // The default printer changes as soon as an item is picked, not only when printing.
            ToolStripMenuItem printer = (ToolStripMenuItem)sender;
            Input_Printer.Value = printer.Text;
            SetDefaultPrinter(Input_Printer.Value);
        }

        /// <summary>
        /// 初始化打印机
        /// </summary>
        public void Initialize_Printer()
        {
            // Cleared first so that repeated Print calls do not duplicate entries.
            printers.Clear();
            foreach (string sInstalledPrinters in PrinterSettings.InstalledPrinters)
            {
                printers.Add(new Printer_List(sInstalledPrinters));
            }
        }

        //打印范围单选
        private void pscope_Click(object sender, MouseEventArgs e)
        {
            // The clicked box's Tag equals its index, so it becomes the only selected box. The
            // typed range is cleared so that the preset decides the pages.
            Control control = (Control)sender;
            for (int i = 0; i < 3; i++)
            {
                if (i == (int)control.Tag)
                    checkBox[i].Set(true);
                else
                    checkBox[i].Set(false);
            }
            Input_Scope.Value = "";
        }

        //打印方式单选
        private void ptype_Click(object sender, MouseEventArgs e)
        {
            Control control = (Control)sender;
            for (int i = 0; i < 2; i++)
            {
                // Same single-selection rule for the two collation boxes.
                if (i == (int)control.Tag)
                    ptcheckBox[i].Set(true);
                else
                    ptcheckBox[i].Set(false);
            }
        }


        private void accept_Click(object sender, EventArgs e)
        {
            Control btn = (Control)sender;
            // Tag 0 is print; any other Tag skips straight to closing, which acts as cancel.
            if ((int)btn.Tag == 0)
            {
                // With no copy count, or one below 1, the handler returns and the dialog stays
                // open.
                if (string.IsNullOrEmpty(Input_Copies.Value))
                    return;
                else if (int.Parse(Input_Copies.Value) < 1)
                    return;

                // Reapplies the displayed printer as default before counting and printing.
                SetDefaultPrinter(Input_Printer.Value);
                int count = Get_Altogether();

                // A preset range string is built only when nothing was typed. With count 5: all
                // gives "1-5", odd gives "1,3,5," and even gives "2,4,". The trailing comma is
                // dropped by RemoveEmptyEntries in Page_Scope.
                if (string.IsNullOrEmpty(Input_Scope.Value))
                {
                    if (checkBox[0]._Select)
                    {
                        Input_Scope.Value = "1-" + count.ToString();
                    }
                    else if (checkBox[1]._Select)
                    {
                        Input_Scope.Value = "";
                        for (int i = 1; i <= count; i++)
                        {
                            if (i % 2 != 0)
                                Input_Scope.Value += i.ToString() + ",";
                        }
                    }
                    else if (checkBox[2]._Select)
                    {
                        Input_Scope.Value = "";
                        for (int i = 1; i <= count; i++)
                        {
                            if (i % 2 == 0)
                                Input_Scope.Value += i.ToString() + ",";
                        }
                    }
                }

                // A one-page report always prints page 1, replacing any typed or preset range.
                if (count == 1)
                {
                    Input_Scope.Value = "1";
                }

                // type 0 prints by copy and type 1 prints by page, matching ptcheckBox indexes.
                int type = 0;
                if (ptcheckBox[1]._Select) type = 1;

                Page_Scope(Input_Scope.Value, type, int.Parse(Input_Copies.Value));

                bool scope;
                // An empty result, or any page outside 1..count, keeps the dialog open and shows a
                // tooltip on the cancel button for 2500 ms.
                if (page_PrintScope.Count < 1)
                    scope = false;
                else if (page_PrintScope.Max() > count || page_PrintScope.Min() < 1)
                    scope = false;
                else
                    scope = true;
                if (scope == false)
                {
                    TooltipTool.ShowTooltip(conextTextBtn[1].label, ToolTips_Test, "打印页码超出范围！检查输入打印页码格式、范围。", 2500);
                    return;
                }

                Report_PrintPage.Print_Pages();
            }

            // Reached after a successful print or on cancel.
            Form_Print.Form_Close();
        }

        /// <summary>
        /// 获得页码总数 Total
        /// </summary>
        /// <returns></returns>
        public int Get_Altogether()
        {
            // Pages with no link count as one. A linked page spans as many pages as its data rows
            // need at its rows-per-page capacity.
            int pages = 0;
            for (int i = 0; i < Definition.Preview_Pages.Count; i++)
            {
                if (Definition.Preview_Pages[i].Link_Set.Link_Type == LinkType.None)
                {
                    pages += 1;
                }
                else
                {
                    // Usable band height and page height come from the band regions at indexes 1,
                    // 2 and 0; integer division of these gives rows per page.
                    int _Preview_Band_Height = Definition.Preview_Pages[i].Band_Objects[1].Region.Height
                        - 42 - 5;

                    int _Page_Height = Definition.Preview_Pages[i].Band_Objects[2].Region.Bottom
                        + 20
                        - 1
                        - Definition.Preview_Pages[i].Band_Objects[2].Region.Height - 126
                        - (
                            Definition.Preview_Pages[i].Band_Objects[0].Region.Bottom
                            - 60
                        );

                    int _Preview_Element_Height = _Page_Height / _Preview_Band_Height;

                    // Both data calls run for each linked page before its dt row count is read
                    // below.
                    DataBase.Run_PreviewConfiguration(Definition.Preview_Pages[i]);


                    DataBase.Set_ElementDataTable(Definition.Preview_Pages[i]);

                    // Rounds up, so a partly filled last page still counts: 45 rows at 20 per page
                    // gives 3 pages, and 0 rows gives 0.
                    int count = (int)Math.Ceiling((double)Definition.Preview_Pages[i].dt.Rows.Count / (double)_Preview_Element_Height);

                    pages += count;
                }
            }

            return pages;
        }


        /// <summary>
        /// 获得页码范围
        /// </summary>
        /// <param name="pcode"></param>
        /// <param name="type"></param>
        /// <param name="copies"></param>
        public void Page_Scope(string pcode, int type, int copies)
        {
            // Parses comma-separated items. For "1-3,5", the item "1-3" is not an int, so it
            // splits into 1 and 3 and adds 1, 2, 3; then "5" is added.
            page_PrintScope.Clear();
            string[] data = pcode.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < data.Length; i++)
            {
                int intvalue;
                // A plain number is taken as is, including "-3", which parses to -3 and is later
                // rejected by accept_Click's minimum check.
                if (int.TryParse(data[i], out intvalue))
                {
                    page_PrintScope.Add(int.Parse(data[i]));
                }
                else
                {
                    string[] num = data[i].Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    // Only an a-b form with a < b expands. "3-3" and "5-2" add nothing, and
                    // "1-2-3" has three parts and is ignored.
                    if (num.Length == 2)
                    {
                        int.TryParse(num[0], out var a);
                        int.TryParse(num[1], out var b);
                        if (a != -1 && b != -1 && a < b)
                        {
                            for (int j = a; j <= b; j++)
                            {
                                page_PrintScope.Add(j);
                            }
                        }
                    }
                }
            }
            // Removes duplicates and sorts, so "3,1,3" becomes 1, 3.
            if (page_PrintScope.Count > 0)
                page_PrintScope = page_PrintScope.Distinct().ToList().OrderBy(x => x).ToList();
            // temp is a snapshot of the single-copy sequence that both modes repeat.
            List<int> temp = new List<int>();
            for (int i = 0; i < page_PrintScope.Count; i++)
            {
                temp.Add(page_PrintScope[i]);
            }

            // By copy appends the whole sequence copies-1 more times: pages 1,2 with 3 copies give
            // 1,2,1,2,1,2. By page rebuilds the list repeating each page: 1,1,1,2,2,2.
            if (type == 0)
            {
                for (int j = 0; j < copies - 1; j++)
                {
                    for (int i = 0; i < temp.Count; i++)
                    {
                        page_PrintScope.Add(temp[i]);
                    }
                }
            }
            else if (type == 1)
            {
                page_PrintScope.Clear();
                for (int i = 0; i < temp.Count; i++)
                {
                    for (int j = 0; j < copies; j++)
                    {
                        page_PrintScope.Add(temp[i]);
                    }
                }
            }
        }

        /// <summary>
        /// 显示对话框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrinterAttrib_Click(object sender, EventArgs e)
        {
            // Does nothing when no printer name is shown.
            string _PrinterName = Input_Printer.Value;
            if (_PrinterName != null && _PrinterName.Length > 0)
            {
                int Copies = 0;
                IntPtr pDevModeOutput = IntPtr.Zero;
                IntPtr pDevModeInput = IntPtr.Zero;
                IntPtr hPrinter = IntPtr.Zero;
                IntPtr pDefault = IntPtr.Zero;

                // The handle is opened first. The first DocumentProperties call's return value is
                // used as the buffer byte count, the buffer is allocated, and the second call
                // shows the driver dialog owned by this form.
                OpenPrinter(_PrinterName, ref hPrinter, ref pDefault);
                //figure out how much memory we need for the DevMode struct

                Copies = DocumentProperties(Form_Print.formObject.Handle, hPrinter, _PrinterName, ref pDevModeInput, ref pDevModeOutput, 0);

                pDevModeInput = Marshal.AllocHGlobal(Copies);

                DocumentProperties(Form_Print.formObject.Handle, hPrinter, _PrinterName, ref pDevModeInput, ref pDevModeOutput, DM_PROMPT);

                // The handle is closed and the buffer freed only after the dialog call returns.
                ClosePrinter(hPrinter);

                Marshal.FreeHGlobal(pDevModeInput);
            }
        }

    }
}
