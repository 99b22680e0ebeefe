/*
 * Builds two dialogs that edit the designer's current page. The barcode dialog offers four modes:
 * fixed-text bar code, fixed-text QR code, and the database-field versions of each. It previews
 * the result as the inputs change, and on apply it stores the choice in static fields and switches
 * the designer to placing a bar-code or QR element. The data-link dialog edits the current page's
 * connection settings, enabling only the inputs the chosen database kind uses. Applying it
 * rewrites Link_Set, deletes the page's data elements and reloads table names when a connection
 * opens. In both dialogs the check boxes act as a radio group keyed by each control's integer Tag,
 * and all buttons go through one Accept_Click that branches on that Tag.
 */
using QRCoder;
using solteLix;
using System;
using System.CodeDom.Compiler;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Web.Services.Description;
using System.Windows.Forms;
using static System.Windows.Forms.ListView;
using IODirectory = System.IO.Directory;

namespace R_6
{
    /// <summary>
    /// Builds the barcode dialog and keeps its result. The preview, check boxes and text boxes are
    /// static, so RenderQrCode and the icon helpers only work after Show has created them, and each
    /// later Show replaces them.
    /// </summary>
    public class R6_BarCode
    {
        ConextDialog Form_Barcode = new ConextDialog();
        /// <summary>
        /// Captions for code text, icon path, icon size and database field, matching TextBoxes by
        /// index; Check_Click greys or blackens them per mode.
        /// </summary>
        ConextLabel[] Input_Label = new ConextLabel[4];
        /// <summary>
        /// Mode boxes used as a radio group: 0 fixed-text bar code, 1 fixed-text QR code, 2 field
        /// bar code, 3 field QR code. The index is also the Tag that Check_Click reads back.
        /// </summary>
        static ConextCheckBox[] CheckBox = new ConextCheckBox[4];
        /// <summary>
        /// Index 0 is the code text, 1 the icon file path, 2 the icon size and 3 the field name,
        /// which stays read-only in every mode.
        /// </summary>
        public static ConextInputBox[] TextBoxes = new ConextInputBox[4];
        /// <summary>
        /// Bar codes are shown through Image and QR codes through BackgroundImage, so each drawing
        /// path clears the other.
        /// </summary>
        static PictureBoxEx Pic_BarCode;
        ConextTextBtn Open_Button;

        /// <summary>
        /// Results written by Accept_Click on apply. BarcodeType is the selected mode index 0 to 3,
        /// BarcodeText is the code text or the field name, and BarcodeIcon with BarcodeIcon_Height
        /// is the icon path and size, or both null.
        /// </summary>
        public static int BarcodeType = 1;
        public static string BarcodeText = null;
        public static string BarcodeIcon = null;
        public static string BarcodeIcon_Height = null;
        /// <summary>
        /// True for the field modes 2 and 3, false for the text modes 0 and 1.
        /// </summary>
        public static bool Barcode_Isdata = false;

        /// <summary>
        /// Set when Show starts and cleared again by the FormClosed handler.
        /// </summary>
        public static bool BarCode_Flag = false;
        public void Show()
        {
            BarCode_Flag = true;
            string[] labeltext = { "文字 维码设置", "数据库字段 维码设置" };
            string[] btnName = { "[      应用设置 ]", "[      取消 ]" };
            Bitmap[] btnIcon = { Resource.apply, Resource.Cancel_ };
            // Two passes place the two section headers with separators and the apply and cancel
            // buttons, which are wired to Accept_Click.
            for (int i = 0; i < 2; i++)
            {
                PictureBoxEx pic = new PictureBoxEx()
                {
                    Size = new Size(20, 20),
                    Location = new Point(15, 10 + i * 155),
                    Image = Resource.mcode,
                    BackColor = Color.Transparent
                };
                Form_Barcode.form_panel.Controls.Add(pic);
                new ConextLabel().Put(Form_Barcode.form_panel, labeltext[i], new Point(40, 11 + i * 155));
                new ConextSpear().Put(Form_Barcode.form_panel, 320, new Point(15, 155 + i * 100), Direction.Landscape, "");
                PictureBoxEx pic2 = new PictureBoxEx()
                {
                    Size = new Size(20, 20),
                    Location = new Point(190 + i * 95, 275),
                    Image = btnIcon[i]
                };

                Form_Barcode.form_panel.Controls.Add(pic2);

                ConextTextBtn btn2 = new ConextTextBtn() { fontColor = Color.FromArgb(95, 95, 95), MenuColor = Color.Black };
                // i is passed as the button index; Accept_Click treats Tag 0 as apply and anything
                // else as close only.
                btn2.Put(Form_Barcode.form_panel, i, new Point(180 + (i * 95), 275), btnName[i], new MouseEventHandler(Accept_Click), null, true, true);
            }

            string[] labelbtnName = { "一维码", "二维码", "字段一维码", "字段二维码" };
            Point[] labelbtnPoint = { new Point(225, 33), new Point(285, 33), new Point(25, 196), new Point(115, 196) };

            string[] labelText = { "码值：", "图标：", "图标高度：", "数据库字段：" };
            Point[] labelPoint = { new Point(25, 35), new Point(25, 60), new Point(245, 60), new Point(25, 225) };
            Point[] textPoint = { new Point(65, 35), new Point(65, 60), new Point(305, 60), new Point(100, 225) };
            // Column 0 is the width given to Put; for example, the icon-size box at index 2 is 30
            // pixels wide while the others are 150.
            int[,] textWidth = { { 150, 1024 }, { 150, 1024 }, { 30, 2 }, { 150, 1024 } };
            bool ToolTip_Flag = false;
            for (int i = 0; i < 4; i++)
            {
                TextBoxes[i] = new ConextInputBox() { FontColor = Color.Salmon, backColor = Color.WhiteSmoke };
                TextBoxes[i].Put(Form_Barcode.form_panel, new Size(textWidth[i, 0], 22), textPoint[i]);
                // Only index 1, the fixed-text QR box, is passed true for this Put flag.
                ToolTip_Flag = i == 1 ? true : false;

                CheckBox[i] = new ConextCheckBox() { fontColor = Color.FromArgb(95, 95, 95) };
                CheckBox[i].Put(Form_Barcode.form_panel, ToolTip_Flag, i, labelbtnPoint[i], labelbtnName[i], new MouseEventHandler(Check_Click), 1);
                Input_Label[i] = new ConextLabel();
                Input_Label[i].Put(Form_Barcode.form_panel, labelText[i], labelPoint[i]);
            }
            // Key-ups in the code text and icon-size boxes redraw the preview; the icon path
            // changes only through Open_Click.
            TextBoxes[0].textBox.KeyUp += new KeyEventHandler(Code_KeyUp);
            TextBoxes[2].textBox.KeyUp += new KeyEventHandler(Code_KeyUp);
            Input_Label[3].setColor = Color.FromArgb(95, 95, 95);
            // No handler unlocks this box, so the field name can only come from outside the typed
            // inputs.
            TextBoxes[3].ReadOnly = true;

            Open_Button = new ConextTextBtn();
            Open_Button.BackColor = Color.FromArgb(220, 220, 220);
            // Icon-only button that browses for the QR icon; Open_Click ignores it unless mode 1
            // is selected.
            Open_Button.Put(Form_Barcode.form_panel, 0, new Point(220, 58), null, new MouseEventHandler(Open_Click), Resource.open, true, false);
            Open_Button.label.AutoSize = false;
            Open_Button.label.Size = new Size(20, 20);

            ConextTextBtn textBtn = new ConextTextBtn();
            textBtn.BackColor = Color.FromArgb(220, 220, 220);
            // Small arrow button that opens the field menu through SelectField_Click.
            textBtn.Put(Form_Barcode.form_panel, 0, new Point(255, 225), "◥", new MouseEventHandler(SelectField_Click), null, true, false);

            Pic_BarCode = new PictureBoxEx()
            {
                Size = new Size(330, 70),
                Location = new Point(10, 85),
                BackgroundImageLayout = ImageLayout.Zoom,
                BackColor = Color.Transparent
            };
            Form_Barcode.form_panel.Controls.Add(Pic_BarCode);

            // The preview starts as an empty QR code; this must run after Pic_BarCode and
            // TextBoxes exist because RenderQrCode reads both.
            RenderQrCode("", Color.Black);
            // Attached before Create so that closing the form resets BarCode_Flag.
            Form_Barcode.formObject.FormClosed += new FormClosedEventHandler((s, e) =>
            {
                BarCode_Flag = false;
            });

            // Opens 485 pixels right of and 95 below Definition.FormPoint, at 350 by 300.
            Form_Barcode.Create(FormStartPosition.Manual, new Size(350, 300),
                 new Point(Definition.FormPoint.X + 485, Definition.FormPoint.Y + 95), null, 0, true, true, 0.97, "FormDialog");
        }
        /// <summary>
        /// Switches modes. It selects only the clicked box, then sets which inputs are editable and
        /// redraws the preview for the new mode.
        /// </summary>
        private void Check_Click(object sender, MouseEventArgs e)
        {
            Control control = (Control)sender;
            // When the current page has no table name, clicks on the field modes (Tag 2 or 3)
            // disable that box and return before the selection changes.
            if (String.IsNullOrEmpty(Definition.Pages[Definition.Pcurrent].TabName))
            {
                if ((int)control.Tag == 2 || (int)control.Tag == 3)
                {
                    CheckBox[(int)control.Tag].Enable = false;
                    return;
                }
            }
            for (int i = 0; i < 4; i++)
            {
                if ((int)control.Tag == i) CheckBox[i].Set(true); else CheckBox[i].Set(false);
            }
            // Text modes: the field box is emptied, and all three text inputs are unlocked before
            // bar-code mode locks the icon pair again.
            if (CheckBox[0]._Select || CheckBox[1]._Select)
            {
                Input_Label[3].setColor = Color.FromArgb(95, 95, 95);
                TextBoxes[3].Value = "";
                for (int i = 0; i < 3; i++)
                {
                    Input_Label[i].setColor = Color.Black;
                    TextBoxes[i].ReadOnly = false;
                }
                TextBoxes[0].textBox.Focus();
                if (CheckBox[0]._Select)
                {
                    // Bar codes take no icon, so the path and size are emptied and locked, and
                    // browsing is disabled below.
                    TextBoxes[1].Value = null;
                    TextBoxes[2].Value = null;
                    TextBoxes[1].ReadOnly = true;
                    TextBoxes[2].ReadOnly = true;

                    Input_Label[1].setColor = Color.FromArgb(95, 95, 95);
                    Input_Label[2].setColor = Color.FromArgb(95, 95, 95);

                    Bitmap bit = Barcode.DrawBarcode(TextBoxes[0].Value, code_options.none, Color.Black);
                    // A QR preview lies in BackgroundImage, so it is cleared under the bars.
                    Pic_BarCode.BackgroundImage = null;
                    Pic_BarCode.Image = bit;

                    Open_Button.setEnable = false;
                }
                if (CheckBox[1]._Select)
                {
                    Input_Label[1].setColor = Color.Black;
                    Input_Label[2].setColor = Color.Black;
                    TextBoxes[1].ReadOnly = false;
                    TextBoxes[2].ReadOnly = false;
                    // Redraws the same text as a QR code, picking up any icon path and size still
                    // in the boxes.
                    RenderQrCode(TextBoxes[0].Value, Color.Black);
                    Open_Button.setEnable = true;
                }
            }
            else if (CheckBox[2]._Select || CheckBox[3]._Select)
            {
                // Field modes: the three text inputs are emptied and locked, so Accept_Click later
                // falls back to the field name in TextBoxes[3].
                Open_Button.setEnable = false;
                Input_Label[3].setColor = Color.Black;
                for (int i = 0; i < 3; i++)
                {
                    Input_Label[i].setColor = Color.FromArgb(95, 95, 95);
                    TextBoxes[i].ReadOnly = true;
                    TextBoxes[i].Value = "";
                }

                TextBoxes[3].textBox.Focus();

                // Before a field is chosen the preview uses the placeholder Data_Field; for
                // example, field QR mode with an empty field box renders a QR code of Data_Field.
                string txt = string.IsNullOrEmpty(TextBoxes[3].Value) ? "Data_Field" : TextBoxes[3].Value;
                if (CheckBox[2]._Select)
                {
                    Bitmap bit1 = new Bitmap(Pic_BarCode.Width, Pic_BarCode.Height);
                    bit1 = Barcode.DrawBarcode(txt, code_options.none, Color.Black);
                    Pic_BarCode.BackgroundImage = null;
                    Pic_BarCode.Image = bit1;
                }
                if (CheckBox[3]._Select)
                {
                    RenderQrCode(txt, Color.Black);
                }
            }
        }
        /// <summary>
        /// Shows the field menu at the click point, but only when the page has a table name and a
        /// field mode is selected.
        /// </summary>
        private void SelectField_Click(object sender, MouseEventArgs e)
        {
            Label labBtn = (Label)sender;
            if (!String.IsNullOrEmpty(Definition.Pages[Definition.Pcurrent].TabName))
            {
                if (CheckBox[2]._Select || CheckBox[3]._Select)
                {
                    R6_InitializeAuxMenu.DataField_Menu.Show(labBtn.PointToScreen(e.Location));
                }
            }
        }
        /// <summary>
        /// Live preview while typing. QR mode redraws with the current icon settings; bar-code mode
        /// redraws only the bars.
        /// </summary>
        private void Code_KeyUp(object sender, KeyEventArgs e)
        {
            if (CheckBox[1]._Select)
            {
                RenderQrCode(TextBoxes[0].Value, Color.Black);
            }
            else if (CheckBox[0]._Select)
            {
                // Empty text leaves the previous bar image in place.
                if (!string.IsNullOrEmpty(TextBoxes[0].Value))
                {
                    Bitmap bit = Barcode.DrawBarcode(TextBoxes[0].Value, code_options.none, Color.Black);
                    Pic_BarCode.Image = bit;
                }
            }
        }
        /// <summary>
        /// Lets the user pick an icon image in QR mode only; a cancelled dialog changes nothing.
        /// </summary>
        private void Open_Click(object sender, EventArgs e)
        {
            if (CheckBox[1]._Select)
            {
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Filter = "图像文件(*.png;*.jpg;*.gif;*.bmp)|*.png;*.jpg;*.gif;*.bmp";
                fileDialog.RestoreDirectory = true;
                fileDialog.FilterIndex = 1;

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    TextBoxes[1].Value = fileDialog.FileName;
                    // Redrawn with the new path so the icon shows at once, sized by TextBoxes[2].
                    RenderQrCode(TextBoxes[0].Value, Color.Black);
                }
            }
        }

        /// <summary>
        /// Handles both bottom buttons through the sender Label's Tag. Tag 0 validates and
        /// publishes the result into the static fields, then arms element placement; any other Tag
        /// only closes.
        /// </summary>
        private void Accept_Click(object sender, EventArgs e)
        {
            Label labBtn = (Label)sender;
            if ((int)labBtn.Tag == 0)
            {
                // Apply is ignored, and the dialog stays open, when there is neither code text nor
                // a field. It is also ignored when an icon path has no height, when a field mode
                // is selected without a field, or when no mode is selected.
                if (string.IsNullOrEmpty(TextBoxes[0].Value) && string.IsNullOrEmpty(TextBoxes[3].Value)) return;
                if (!string.IsNullOrEmpty(TextBoxes[1].Value) && string.IsNullOrEmpty(TextBoxes[2].Value)) return;
                if ((CheckBox[2]._Select || CheckBox[3]._Select) && string.IsNullOrEmpty(TextBoxes[3].Value)) return;
                if (!CheckBox[0]._Select && !CheckBox[1]._Select && !CheckBox[2]._Select && !CheckBox[3]._Select) return;

                // The first selected box decides; since Check_Click keeps a single box selected,
                // this is the current mode. For example, box 2 gives BarcodeType 2 and
                // Barcode_Isdata true.
                for (int i = 0; i < 4; i++)
                {
                    if (CheckBox[i]._Select)
                    {
                        if (i == 0 || i == 1)
                        {
                            Barcode_Isdata = false;
                        }
                        else
                        {
                            Barcode_Isdata = true;
                        }
                        BarcodeType = i;
                        break;
                    }
                }

                // Typed text wins over the field name; the field modes empty the text box, so
                // there the field name is used.
                if (string.IsNullOrEmpty(TextBoxes[0].Value))
                {
                    BarcodeText = TextBoxes[3].Value;
                }
                else
                {
                    BarcodeText = TextBoxes[0].Value;
                }

                // The icon settings are kept only as a pair; after the earlier guard a path always
                // has a size here, and a size without a path is dropped.
                if (!string.IsNullOrEmpty(TextBoxes[1].Value) && !string.IsNullOrEmpty(TextBoxes[2].Value))
                {
                    BarcodeIcon_Height = TextBoxes[2].Value;
                    BarcodeIcon = TextBoxes[1].Value;
                }
                else
                {
                    BarcodeIcon_Height = null;
                    BarcodeIcon = null;
                }

                // Modes 0 and 2 select a bar-code element and 1 and 3 a QR element; the design
                // area cursor becomes the element icon at index 6, built with the arguments 5, 5.
                if (BarcodeType == 0 || BarcodeType == 2)
                {
                    Definition.Select_Elements = ControlType.Control_Dimension;
                }
                else
                {
                    Definition.Select_Elements = ControlType.Control_QrCode;
                }
                Definition.Pages[Definition.Pcurrent].panel_DesignArea.Cursor = ConextMouse.MouseCursor(Definition.element_icon[6], 5, 5);
            }
            // Cancel reaches this line directly; apply reaches it only after passing every guard.
            Form_Barcode.Form_Close();
        }

        /// <summary>
        /// Draws text as a QR code into the preview's BackgroundImage, adding the icon from
        /// TextBoxes[1] when it loads. It uses the static controls, so Show must have run first.
        /// </summary>
        public static void RenderQrCode(string _text, Color obj_color)
        {
            // Removes any bar-code Image so it does not cover the QR code drawn in the background.
            Pic_BarCode.Image = null;
            string errorCorrection = "L";
            // errorCorrection is fixed to L, so the chain always yields ECCLevel.L; the other
            // branches matter only if that string changes.
            QRCodeGenerator.ECCLevel eccLevel = (errorCorrection == "L" ? QRCodeGenerator.ECCLevel.L : (errorCorrection == "M" ? QRCodeGenerator.ECCLevel.M : (errorCorrection == "Q" ? QRCodeGenerator.ECCLevel.Q : QRCodeGenerator.ECCLevel.H)));
            using (QRCodeGenerator qrGenerator = new QRCodeGenerator())
            {
                // The arguments mean no forced UTF-8, no byte order mark, the default ECI mode,
                // and -1 so QRCoder chooses the smallest version that fits the text.
                using (QRCodeData qrCodeData = qrGenerator.CreateQrCode(_text, eccLevel, false, false, QRCodeGenerator.EciMode.Default, -1))
                {
                    using (QRCode qrCode = new QRCode(qrCodeData))
                    {
                        // Draws 20 pixels per module with a white background. The icon from
                        // TextBoxes[1] is drawn at the size from get_IconSize, with a border width
                        // of 6 and the quiet zone included. If the icon cannot be loaded it is
                        // null, and the code is drawn without one.
                        // The icon is released once the code is drawn.
                        using (Bitmap icon = GetIconBitmap(TextBoxes[1].Value))
                            Pic_BarCode.BackgroundImage = qrCode.GetGraphic(20, obj_color, System.Drawing.Color.White, icon, get_IconSize(), 6, true);
                        Pic_BarCode.Size = new Size(Pic_BarCode.Width, Pic_BarCode.Height);
                        // CenterImage applies to Image only; the QR code in BackgroundImage keeps
                        // the Zoom layout set in Show.
                        Pic_BarCode.SizeMode = PictureBoxSizeMode.CenterImage;
                    }
                }
            }
        }
        /// <summary>
        /// Parses the icon-size box for GetGraphic's icon size percentage argument. Anything Parse
        /// rejects, such as null, empty, abc or a number beyond Int32, gives 0, while 20 gives 20.
        /// </summary>
        private static int get_IconSize()
        {
            int result;
            try
            {
                result = Int32.Parse(TextBoxes[2].Value);
            }
            catch
            {
                result = 0;
            }
            return result;
        }
        /// <summary>
        /// Returns null for an empty path or a file Bitmap cannot load, so the caller draws without
        /// an icon; any bitmap returned is disposed by the caller.
        /// </summary>
        private static Bitmap GetIconBitmap(string _path)
        {
            Bitmap iconBitmap = null;
            if (_path.Length > 0)
            {
                try
                {
                    iconBitmap = new Bitmap(_path);
                }
                catch { }
            }
            return iconBitmap;
        }
    }

    /// <summary>
    /// Edits the current page's database link. Five radio boxes pick the database kind,
    /// Select_Check enables the inputs that kind uses, and Accept_Click saves, tests or cancels.
    /// </summary>
    public class R6_DataLink
    {
        ConextDialog Form_SetDataLink = new ConextDialog();
        /// <summary>
        /// Index 0 is the user name, 1 the password, 2 the address, 3 the database name and 4 the
        /// MySQL port; Labels share the same index.
        /// </summary>
        ConextInputBox[] TextBoxes = new ConextInputBox[5];
        /// <summary>
        /// Radio group in dataText order: 0 None, 1 SQL Server, 2 Access, 3 SQLite, 4 MySQL.
        /// Accept_Click maps the index back to LinkType.
        /// </summary>
        ConextCheckBox[] CheckBoxs = new ConextCheckBox[5];
        ConextLabel[] Labels = new ConextLabel[5];
        private readonly string[] dataText = { "None", "SQL Server", "Access", "SQLite", "MySQL" };
        ConextTextBtn conextBtnTest;
        ToolTip ToolTips_Test = new ToolTip();
        /// <summary>
        /// Builds the dialog from the current page's Link_Set. type 0 places it near the top of the
        /// main form; any other value anchors it from the main form's bottom edge.
        /// </summary>
        public void Show(int type)
        {
            PictureBoxEx pic = new PictureBoxEx()
            {
                Size = new Size(20, 20),
                Location = new Point(5, 5),
                Image = Resource.datapool,
                BackColor = Color.Transparent
            };
            Form_SetDataLink.form_panel.Controls.Add(pic);
            new ConextLabel().Put(Form_SetDataLink.form_panel, "设置当前页数据库 - 应用后将删除当前页数据组件！", new Point(25, 7));

            // X positions of the boxes; the first four share the row at y 31, and the MySQL box
            // wraps to y 55 under x 80.
            int[] labelPos = { 15, 80, 180, 260, 80 };
            int Pys = 31;
            for (int i = 0; i < 5; i++)
            {
                CheckBoxs[i] = new ConextCheckBox() { fontColor = Color.FromArgb(95, 95, 95) };
                Pys = i > 3 ? 55 : 31;
                CheckBoxs[i].Put(Form_SetDataLink.form_panel, false, i, new Point(labelPos[i], Pys), dataText[i], new MouseEventHandler(Check_Click), 1);
            }

            // Preselects the saved link type; a value outside these five leaves every box
            // unchecked, and Select_Check then changes nothing.
            if (Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.None) CheckBoxs[0].Set(true);

            else if (Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.SqlServer) CheckBoxs[1].Set(true);

            else if (Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.ACCESS) CheckBoxs[2].Set(true);

            else if (Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.SQLite) CheckBoxs[3].Set(true);

            else if (Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.MySQL) CheckBoxs[4].Set(true);

            new ConextSpear().Put(Form_SetDataLink.form_panel, 340, new Point(5, 80), Direction.Landscape, "");

            PictureBoxEx pic1 = new PictureBoxEx()
            {
                Size = new Size(20, 20),
                Location = new Point(15, 95),
                Image = Resource.data_set,
                BackColor = Color.Transparent
            };

            Form_SetDataLink.form_panel.Controls.Add(pic1);
            new ConextLabel().Put(Form_SetDataLink.form_panel, "数据库连接设置", new Point(35, 96));
            string[] labelText = { "       用户名：", "          密码：", "    链接地址：", "       数据库：", "MySQL端口：" };

            for (int i = 0; i < 5; i++)
            {
                TextBoxes[i] = new ConextInputBox() { SetName = "Input_" + i.ToString(), FontColor = Color.Salmon, backColor = Color.WhiteSmoke };
                if (i == 1)
                    TextBoxes[i].inputMode = InputMode.Pasword;

                if (i == 4)
                    TextBoxes[i].inputMode = InputMode.Digital;

                TextBoxes[i].Put(Form_SetDataLink.form_panel, new Size(230, 22), new Point(100, 120 + i * 27));

                Labels[i] = new ConextLabel();
                // Sets the initial caption colour before Put; Select_Check recolours the captions
                // again by mode.
                if (CheckBoxs[0]._Select)
                    Labels[i].setColor = Color.FromArgb(205, 205, 205);
                else if (CheckBoxs[1]._Select)
                    Labels[i].Label.ForeColor = Color.FromArgb(95, 95, 95);
                else
                {
                    if (i == 1 || i == 3)
                        Labels[i].Label.ForeColor = Color.FromArgb(95, 95, 95);
                    else
                        Labels[i].Label.ForeColor = Color.FromArgb(205, 205, 205);
                }

                Labels[i].Put(Form_SetDataLink.form_panel, labelText[i], new Point(20, 120 + i * 27));
            }

            // The stored values are loaded first, and Select_Check then blanks the inputs the mode
            // does not use, for example the user name for Access.
            TextBoxes[0].Value = Definition.Pages[Definition.Pcurrent].Link_Set.Link_UserName;
            TextBoxes[1].Value = Definition.Pages[Definition.Pcurrent].Link_Set.Link_Pasword;
            TextBoxes[2].Value = Definition.Pages[Definition.Pcurrent].Link_Set.Link_ConnectionIP;
            TextBoxes[3].Value = Definition.Pages[Definition.Pcurrent].Link_Set.Link_DataName;
            TextBoxes[4].Value = Definition.Pages[Definition.Pcurrent].Link_Set.MySQL_Port;

            new ConextSpear().Put(Form_SetDataLink.form_panel, 340, new Point(5, 260), Direction.Landscape, "");

            string[] btnName = { "[      应用设置 ]", "[      取消 ]" };
            Bitmap[] btnIcon = { Resource.apply, Resource.Cancel_ };
            for (int i = 0; i < 2; i++)
            {
                PictureBoxEx pic2 = new PictureBoxEx()
                {
                    Size = new Size(20, 20),
                    Location = new Point(185 + i * 95, 275),
                    Image = btnIcon[i]
                };

                Form_SetDataLink.form_panel.Controls.Add(pic2);

                ConextTextBtn btn2 = new ConextTextBtn() { fontColor = Color.FromArgb(95, 95, 95), MenuColor = Color.Black };
                btn2.Put(Form_SetDataLink.form_panel, i, new Point(175 + (i * 95), 275), btnName[i], new MouseEventHandler(Accept_Click), null, true, true);
            }
            PictureBoxEx pic3 = new PictureBoxEx()
            {
                Size = new Size(20, 20),
                Location = new Point(75, 275),
                Image = Resource.test
            };
            Form_SetDataLink.form_panel.Controls.Add(pic3);
            conextBtnTest = new ConextTextBtn() { fontColor = Color.FromArgb(95, 95, 95), MenuColor = Color.Black };
            // The connection test button uses Tag 2 in the same Accept_Click.
            conextBtnTest.Put(Form_SetDataLink.form_panel, 2, new Point(65, 275), "[      连接测试 ]", new MouseEventHandler(Accept_Click), null, true, true);

            Select_Check();

            Point point;
            if (type == 0)
            {
                point = new Point(Definition.FormPoint.X + 225, Definition.FormPoint.Y + 95);
            }
            else
            {
                // Places the dialog 35 pixels in from the main form's left edge and 565 pixels up
                // from its bottom.
                point = new Point(Definition.FormPoint.X + 35, Definition.FormPoint.Y + Definition.FormSize.Height - 565);
            }
            Form_SetDataLink.Create(FormStartPosition.Manual, new Size(350, 300),
                 point, null, 0, true, true, 0.97, "FormDialog");

        }


        /// <summary>
        /// Applies the selected kind to the inputs. Disabled inputs are emptied, so their stored
        /// values are lost if the dialog is applied.
        /// </summary>
        private void Select_Check()
        {
            if (CheckBoxs[0]._Select)
            {
                for (int i = 0; i < 5; i++)
                {
                    Labels[i].setColor = Color.FromArgb(205, 205, 205);
                    TextBoxes[i].Value = "";
                    TextBoxes[i].ReadOnly = true;
                    TextBoxes[i].SetEnable(false);
                }
            }
            else if (CheckBoxs[1]._Select)
            {
                // SQL Server uses user name, password, address and database; the port is cleared
                // and disabled.
                for (int i = 0; i < 4; i++)
                {
                    Labels[i].setColor = Color.FromArgb(95, 95, 95);
                    TextBoxes[i].ReadOnly = false;
                    TextBoxes[i].SetEnable(true);
                }
                Labels[4].setColor = Color.FromArgb(205, 205, 205);
                TextBoxes[4].Value = "";
                TextBoxes[4].ReadOnly = true;
                TextBoxes[4].SetEnable(false);
            }
            else if (CheckBoxs[2]._Select || CheckBoxs[3]._Select)
            {
                // Access and SQLite use only the password and database inputs, indices 1 and 3.
                Labels[0].setColor = Color.FromArgb(205, 205, 205);
                Labels[1].setColor = Color.FromArgb(95, 95, 95);
                Labels[2].setColor = Color.FromArgb(205, 205, 205);
                Labels[3].setColor = Color.FromArgb(95, 95, 95);
                Labels[4].setColor = Color.FromArgb(205, 205, 205);

                TextBoxes[0].Value = "";
                TextBoxes[0].ReadOnly = true;
                TextBoxes[0].SetEnable(false);
                TextBoxes[2].Value = "";
                TextBoxes[2].ReadOnly = true;
                TextBoxes[2].SetEnable(false);

                TextBoxes[1].ReadOnly = false;
                TextBoxes[1].SetEnable(true);
                TextBoxes[3].ReadOnly = false;
                TextBoxes[3].SetEnable(true);
                TextBoxes[4].Value = "";
                TextBoxes[4].ReadOnly = true;
                TextBoxes[4].SetEnable(false);
            }
            else if (CheckBoxs[4]._Select)
            {
                for (int i = 0; i < 5; i++)
                {
                    Labels[i].setColor = Color.FromArgb(95, 95, 95);
                    TextBoxes[i].ReadOnly = false;
                    TextBoxes[i].SetEnable(true);
                }
                // The other modes blank the port, so it is reloaded from the saved setting each
                // time MySQL is chosen.
                TextBoxes[4].Value = Definition.Pages[Definition.Pcurrent].Link_Set.MySQL_Port;

            }
        }
 
        /// <summary>
        /// Selects only the clicked box, using its Tag as the index, then refreshes the inputs for
        /// that kind.
        /// </summary>
        private void Check_Click(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            for (int i = 0; i < 5; i++)
            {
                if (i == (int)control.Tag) CheckBoxs[i].Set(true); else CheckBoxs[i].Set(false);
            }

            Select_Check();
        }

        /// <summary>
        /// Tag 1 closes, Tag 0 saves the link and reloads table data, and Tag 2 tries a connection
        /// and reports the result in a tooltip.
        /// </summary>
        private void Accept_Click(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            if ((int)control.Tag == 1)// 取消按钮
            {
                Form_SetDataLink.Form_Close();
            }
            if ((int)control.Tag == 0) //应用按钮
            {
                // Later checks overwrite earlier ones, but Check_Click keeps a single box
                // selected, so the result is that box's type.
                LinkType SQLite;
                SQLite = LinkType.None;
                if (CheckBoxs[1]._Select) SQLite = LinkType.SqlServer;
                if (CheckBoxs[2]._Select) SQLite = LinkType.ACCESS;
                if (CheckBoxs[3]._Select) SQLite = LinkType.SQLite;
                if (CheckBoxs[4]._Select) SQLite = LinkType.MySQL;

                // The page's table name and stored SQL are cleared with the new settings, so any
                // earlier table choice is dropped.
                Definition.Pages[Definition.Pcurrent].TabName = null;
                Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type = SQLite;
                Definition.Pages[Definition.Pcurrent].Link_Set.Link_UserName = TextBoxes[0].Value;
                Definition.Pages[Definition.Pcurrent].Link_Set.Link_Pasword = TextBoxes[1].Value;
                Definition.Pages[Definition.Pcurrent].Link_Set.Link_ConnectionIP = TextBoxes[2].Value;
                Definition.Pages[Definition.Pcurrent].Link_Set.Link_DataName = TextBoxes[3].Value;
                Definition.Pages[Definition.Pcurrent].Link_Set.Link_Sql = null;
                Definition.Pages[Definition.Pcurrent].Link_Set.MySQL_Port = TextBoxes[4].Value;
                // The page's data elements are deleted before the new link is tried, so they are
                // removed even when the connection fails.
                R6_Opertion.Delete_AllDataElement();
                if (SQLite != LinkType.None)
                {
                    // On success the table names are read and the connection closed again; the
                    // page list and data menu refresh only in that case.
                    if (DataBase.Initialize_DataLink(SQLite, TextBoxes[0].Value, TextBoxes[1].Value, TextBoxes[2].Value, TextBoxes[3].Value, "3306"))
                    {
                        DataBase.Get_TableName(Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type);
                        DataBase.Close_DataLink(Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type);
                        R6_PageListManage.Display_ListInfo();
                        R6_InitializeAuxMenu.Set_DataTabMenu();
                    }
                    // Menu item 3 is enabled for any type other than None, whether or not the
                    // connection opened.
                    R6_PageListManage.AttrMenu_Item.SetItemEnable(R6_PageListManage.attrinfo, 3, true);
                }
                else
                {
                    // With no database, the old link is closed and the page's table names and
                    // fields are emptied before the list refreshes.
                    DataBase.Close_DataLink(Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type);
                    Definition.Pages[Definition.Pcurrent].Data_TableNames.Clear();
                    Definition.Pages[Definition.Pcurrent].Data_Fields.Clear();
                    R6_PageListManage.Display_ListInfo();
                    R6_PageListManage.AttrMenu_Item.SetItemEnable(R6_PageListManage.attrinfo, 3, false);
                }
                R6_ToolBar.Set_MenuState();
                Form_SetDataLink.Form_Close();
            }
            else if ((int)control.Tag == 2)  // 连接测试
            {
                LinkType SQLite = LinkType.SQLite;
                if (CheckBoxs[1]._Select) SQLite = LinkType.SqlServer;
                if (CheckBoxs[2]._Select) SQLite = LinkType.ACCESS;
                if (CheckBoxs[4]._Select) SQLite = LinkType.MySQL;
                // The same inputs used on apply are tried here, and the outcome is shown as a
                // tooltip on the test button with a duration argument of 1800.
                if (DataBase.Initialize_DataLink(SQLite, TextBoxes[0].Value, TextBoxes[1].Value, TextBoxes[2].Value, TextBoxes[3].Value, "3306"))
                {
                    TooltipTool.ShowTooltip(conextBtnTest.label, ToolTips_Test, "数据库连接测试正常！", 1800);
                }
                else
                {
                    TooltipTool.ShowTooltip(conextBtnTest.label, ToolTips_Test, "数据库连接测试错误！", 1800);
                }
            }
        }
    }
}
