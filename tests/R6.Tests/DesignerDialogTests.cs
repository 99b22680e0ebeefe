/*
 * Drives the designer's dialogs the way a person would. Each test starts with Ui.NewReport and
 * arms Ui.OnNextDialog with the clicks and typing for the dialog it expects. It then clicks the
 * toolbar button that opens that dialog: a modal dialog blocks the click until it closes, and the
 * armed timer fires inside the dialog's message loop. Controls are found by caption, name,
 * location or size, and results are read back from the current page's elements and bands. All
 * tests share one designer started by DesignerFixture, so each begins from a new report instead of
 * what an earlier test left.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using R_6;
using Xunit;

namespace R6.Tests
{
    /// <summary>
    /// The designer's element and attribute dialogs, answered as a person would.
    /// </summary>
    [Collection("Designer")]
    public class DesignerDialogTests
    {
        /// <summary>
        /// Returns a named input from the property strip that R6_ControlValueBox keeps for the
        /// given element kind, indexed by the enum's integer value.
        /// </summary>
        private static Control Strip(ControlType type, string name)
        {
            return R6_ControlValueBox.Controls_Set[(int)type].Controls[name];
        }

        [Fact]
        public void BarcodeDialogArmsPlacementOfABarcodeAndAQrCode()
        {
            Ui.NewReport();
            // The first caption is expected to produce a Control_Dimension element and the second
            // a Control_QrCode, in that order.
            foreach (string mode in new[] { "一维码", "二维码" })
            {
                // The answer is armed before the toolbar click because that click does not return
                // until the modal dialog closes.
                Ui.OnNextDialog(form =>
                {
                    Ui.Click(Ui.Find(form, c => c.Text == mode));
                    // The input has no caption to match, so it is found by its position inside the
                    // dialog.
                    Ui.Find(form, c => c is TextBox && c.Location == new Point(65, 35)).Text = "R6-0001";
                    Ui.Click(Ui.Find(form, c => c.Text == "[      应用设置 ]"));
                });
                Ui.ToolBar(2, "DESIGN_BARCODE");
                // The press moves down 100 px for every element already placed, so the first press
                // lands at y 150 and the second at y 250. The release stays at y 150.
                Ui.Mouse("OnMouseDown", 100, 150 + Ui.Page.PageElements.Count * 100);
                Ui.Mouse("OnMouseUp", 100, 150);
            }
            Assert.Equal(new[] { ControlType.Control_Dimension, ControlType.Control_QrCode }, Ui.Page.PageElements.Select(p => p.ControlType).ToArray());
            Assert.All(Ui.Page.PageElements, p => Assert.Equal("R6-0001", p.BarCode_Text));
        }

        [Fact]
        public void BarcodeTextThatCode128CannotHoldIsPlacedWithoutStoppingTheDesigner()
        {
            Ui.NewReport();
            Ui.OnNextDialog(form =>
            {
                Ui.Click(Ui.Find(form, c => c.Text == "一维码"));
                // Text that Code128 cannot encode must still leave an element with the text kept
                // as typed, and the designer must not stop.
                Ui.Find(form, c => c is TextBox && c.Location == new Point(65, 35)).Text = "合计";
                Ui.Click(Ui.Find(form, c => c.Text == "[      应用设置 ]"));
            });
            Ui.ToolBar(2, "DESIGN_BARCODE");
            Ui.Mouse("OnMouseDown", 100, 150);
            Ui.Mouse("OnMouseUp", 100, 150);
            Assert.Equal("合计", Assert.Single(Ui.Page.PageElements).BarCode_Text);
        }

        [Fact]
        public void InsertTableAddsAGridOfBorderedTextBoxesToTheBody()
        {
            Ui.NewReport();
            Ui.OnNextDialog(form =>
            {
                // The cell grid is the one control in the dialog with this size. Pressing at (40,
                // 20) inside it picks the table shape, which is expected to give six text boxes.
                Control grid = Ui.Find(form, c => c.Size == new Size(178, 142));
                Ui.Raise(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 40, 20, 0));
                Ui.Click(Ui.Find(form, c => c.Text == "[      应用设置 ]"));
            });
            Ui.ToolBar(1, "INSERT_TABLE");
            Assert.Equal(6, Ui.Page.PageElements.Count);
            // Each inserted cell is expected in band 1, the body, with border 0 switched on.
            Assert.All(Ui.Page.PageElements, p => Assert.True(p.Band == 1 && p.ControlType == ControlType.Control_TextBox && p.Field_BoxLine[0]));
        }

        [Fact]
        public void PropertyStripAppliesSizeTextStyleAndImage()
        {
            Ui.NewReport();
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            // A width of 5000 is expected to be cut back to the paper, giving x 0 and width 794
            // for an element dropped at x 100.
            Strip(ControlType.Control_TextBox, "communalInput_0").Text = "5000";
            Strip(ControlType.Control_TextBox, "fontInput_3").Text = "名称";
            // The first font-style toggle is expected to set Bold.
            Ui.Click(Strip(ControlType.Control_TextBox, "fonttype_0"));
            Ui.Click(Ui.Find(R6_ControlValueBox.Controls_Set[0], c => c.Text == "[      应用设置 ]"));
            Definition.PageElement text = Ui.Page.PageElements[0];
            Assert.Equal(new Rectangle(0, 200, 794, 30), text.Region);
            Assert.Equal("名称", text.Field_Text);
            Assert.Equal(FontStyle.Bold, text.Field_TextFontStyle);

            // An empty font size applies nothing.
            int size = text.Field_TextFontSize;
            Strip(ControlType.Control_TextBox, "fontInput_1").Text = "";
            // The width stays 794 although 50 is entered, so the empty font size stops the whole
            // strip from applying, not just the size.
            Strip(ControlType.Control_TextBox, "communalInput_0").Text = "50";
            Ui.Click(Ui.Find(R6_ControlValueBox.Controls_Set[0], c => c.Text == "[      应用设置 ]"));
            Assert.Equal(size, text.Field_TextFontSize);
            Assert.Equal(794, text.Region.Width);

            // A GUID name keeps the temporary image file from clashing with files of earlier runs.
            string png = Path.Combine(Path.GetTempPath(), Definition.Get_Guid() + ".png");
            new Bitmap(30, 20).Save(png);
            Ui.PlaceElement(ControlType.Control_Image, 100, 250);
            Strip(ControlType.Control_Image, "imageinput").Text = png;
            Ui.Click(Ui.Find(R6_ControlValueBox.Controls_Set[1], c => c.Text == "[      应用设置 ]"));
            // A width of 30 shows that the bitmap was read from the path typed into the image
            // strip.
            Assert.Equal(30, Ui.Page.PageElements[1].Field_Img.Width);
        }

        [Fact]
        public void BorderLineThicknessBandAndGuideLineSettings()
        {
            Ui.NewReport();
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            Definition.PageElement text = Ui.Page.PageElements[0];
            // Switches on border 5 of the selected element, which is the element just placed.
            R6_SetBorder.Set_LineBorder(5);
            Assert.True(text.Field_BoxLine[5]);

            Ui.ToolBar(2, "DESIGN_LINETHICK");
            // The thickness dialog is taken as the newest open form after the click returns, so it
            // does not block the way the dialogs handled through OnNextDialog do.
            Form thick = Application.OpenForms.Cast<Form>().Last();
            Ui.Click(Ui.Find(thick, c => c.Text == "3px"));
            Ui.Click(Ui.Find(thick, c => c.Text == "点线"));
            Ui.Click(Ui.Find(thick, c => c.Text == "[      应用设置 ]"));
            Assert.Equal(3, text.Field_LineThickness);
            Assert.Equal(System.Drawing.Drawing2D.DashStyle.Dot, text.Field_LineType);
            // Applying the thickness is expected to clear Definition.SetThick again.
            Assert.False(Definition.SetThick);

            Ui.OnNextDialog(form =>
            {
                // The band height is typed into the first text box of the dialog's first child
                // container.
                form.Controls[0].Controls.OfType<TextBox>().First().Text = "90";
                Ui.Click(Ui.Find(form, c => c.Text == "[      应用设置 ]"));
            });
            Ui.ToolBar(2, "DESIGN_BAND");
            Assert.Equal(90, Ui.Page.Band_Objects[0].Region.Height);

            // The guide-line flag is compared with its earlier value, not a fixed one, because it
            // lives in shared state that a new report is not shown to reset.
            bool lines = Definition.Designer_Line;
            Ui.ToolBar(2, "DESIGN_SHOWLINE");
            Assert.NotEqual(lines, Definition.Designer_Line);
        }

        [Fact]
        public void ColourBoxSetsTheBackgroundFromThePalette()
        {
            Ui.NewReport();
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            Ui.OnNextDialog(form =>
            {
                Ui.Click(Ui.Find(form, c => c.Text == "背景色"));
                // The swatch is picked by its place and its 16 px size, after the background tab
                // is chosen. The test expects it to be red.
                Ui.Click(Ui.Find(form, c => c.Location == new Point(20, 225) && c.Size == new Size(16, 16)));
                Ui.Click(Ui.Find(form, c => c.Text == "[      应用 ]"));
            });
            Ui.ToolBar(2, "DESIGN_SETCOLOR");
            Assert.Equal(Color.Red.ToArgb(), Ui.Page.PageElements[0].Field_BackColor.ToArgb());
        }

        [Fact]
        public void TextEffectAndBatchSizeApplyToTheElements()
        {
            Ui.NewReport();
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            Ui.PlaceElement(ControlType.Control_TextBox, 300, 200);
            Ui.OnNextDialog(form =>
            {
                Ui.Click(Ui.Find(form, c => c.Text == "倒影文字"));
                Ui.Click(Ui.Find(form, c => c.Text == "[      应用设置 ]"));
            });
            Ui.ToolBar(1, "TEXT_EFFECT");
            // Only the current element, the second one placed, is checked for effect 1.
            Assert.Equal(1, Ui.Page.PageElements[1].Text_Effect);

            Ui.OnNextDialog(form =>
            {
                // Picks the first entry of Definition.Control_Str as the kind of element to
                // resize. Both text boxes must then take 60 by 40.
                Ui.Click(Ui.Find(form, c => c.Text == Definition.Control_Str[0]));
                Ui.Find(form, c => c.Name == "communalInput_0").Text = "60";
                Ui.Find(form, c => c.Name == "communalInput_1").Text = "40";
                Ui.Click(Ui.Find(form, c => c.Text == "[      应用设置 ]"));
            });
            Ui.ToolBar(1, "SET_BATCH");
            Assert.All(Ui.Page.PageElements, p => Assert.Equal(new Size(60, 40), p.Region.Size));
        }

        [Fact]
        public void ClosingWithUnsavedChangesAsksToSave()
        {
            Ui.NewReport();
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            bool asked = false;
            // The flag is set inside the dialog handler, which runs during the modal loop before
            // the raised close event returns.
            Ui.OnNextDialog(form =>
            {
                asked = Ui.Find(form, c => c.Text == "报表内容已改变，是否保存当前报表 ？") != null;
                Ui.Click(Ui.Find(form, c => c.Text == "[ 否 ]"));
            });
            // Raising OnFormClosed directly runs the designer's close handling without shutting
            // down the form that later tests use.
            Ui.Raise(R6_Initialize.Form_Design, "OnFormClosed", new FormClosedEventArgs(CloseReason.UserClosing));
            Assert.True(asked);
        }
    }
}
