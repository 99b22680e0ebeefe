/*
 * Exercises the designer's main window through the Ui helpers: toolbar groups, page list, mouse
 * work on the paper, keys, band resizing, context menus, clipboard, undo history, paper size and
 * saving. Every test shares the designer that DesignerFixture starts once, so each begins with
 * Ui.NewReport. Dialogs are answered by arming Ui.AnswerNextDialog or Ui.OnNextDialog before the
 * click that opens them. Results are read through Ui.Page, which is Definition.Pages at the index
 * Definition.Pcurrent, so a change of current page changes what later assertions see.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using R_6;
using Xunit;

namespace R6.Tests
{
    [Collection("Designer")]
    public class DesignerTests
    {
        [Fact]
        public void MenuLabelsSwitchTheToolbarGroups()
        {
            Assert.True(R6_Initialize.Form_Design.Visible);
            // Clicking a menu label is expected to show that label's toolbar group and hide the
            // others.
            Ui.Click(Ui.Find(R6_Initialize.Form_Design, c => c.Text == " 设计(D) "));
            Assert.True(R6_ToolBar.toolBar[2].Visible);
            Assert.False(R6_ToolBar.toolBar[0].Visible);
            Ui.Click(Ui.Find(R6_Initialize.Form_Design, c => c.Text == " 设置(F) "));
            Assert.True(R6_ToolBar.toolBar[0].Visible);
            Assert.False(R6_ToolBar.toolBar[2].Visible);
        }

        [Fact]
        public void NewReportAsksToSaveChangesAndCancelKeepsTheReport()
        {
            Ui.NewReport();
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            // Placing an element marks the report as changed, so FILE_NEW must ask before
            // clearing.
            Assert.True(Definition.ReportChange_Flag);

            // Cancel leaves the single element in place. The next answer discards the changes
            // without saving and empties the page.
            Ui.AnswerNextDialog("[ 取消 ]");
            Ui.ToolBar(0, "FILE_NEW");
            Assert.Single(Ui.Page.PageElements);

            Ui.AnswerNextDialog("[ 否 ]");
            Ui.ToolBar(0, "FILE_NEW");
            Assert.Empty(Ui.Page.PageElements);
        }

        [Fact]
        public void PagesAreAddedCopiedPastedMovedAndDeletedButNeverTheLast()
        {
            Ui.NewReport();
            Control info = R6_PageListManage.info;
            // A new page is appended and made current, so Pcurrent moves from 0 to 1.
            Ui.Click(info.Controls["PAGE_NEW"]);
            Assert.Equal(2, Definition.Pages.Count);
            Assert.Equal(1, Definition.Pcurrent);
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);

            // The copied page holds the one text box. Pasting adds a third page at index 2 that
            // holds it as well.
            Ui.Click(info.Controls["PAGE_COPY"]);
            Ui.Click(info.Controls["PAGE_PASTER"]);
            Assert.Equal(3, Definition.Pages.Count);
            Assert.Single(Definition.Pages[2].PageElements);

            string moved = Ui.Page.Id;
            // The page that was current keeps its Id and ends at index 1, so moving up also moves
            // the current index with the page.
            Ui.Click(info.Controls["PAGE_UP"]);
            Assert.Equal(moved, Definition.Pages[Definition.Pcurrent].Id);
            Assert.Equal(1, Definition.Pcurrent);

            for (int i = 0; i < 2; i++)
            {
                // Each delete asks for confirmation. After two deletes only one page is left, and
                // menu entry 3 is expected to be switched off.
                Ui.AnswerNextDialog("[ 是 ]");
                Ui.Click(info.Controls["PAGE_DELETE"]);
            }
            Assert.Single(Definition.Pages);
            Assert.False(R6_PageListManage.Menu_Item.menuEnable[3]);

            // A page with no elements is copied and pasted too.
            Ui.Click(info.Controls["PAGE_COPY"]);
            Ui.Click(info.Controls["PAGE_PASTER"]);
            Assert.Equal(2, Definition.Pages.Count);
            Assert.Empty(Ui.Page.PageElements);
        }

        [Fact]
        public void MouseOnThePaperPlacesSelectsMovesAndResizesElementsInsideTheirBand()
        {
            Ui.NewReport();
            // The pointer drops the chosen element kind on a page with no elements too.
            Ui.ToolBar(2, "DESIGN_TEXTBOX");
            // The pointer tool resets the chosen element kind to Coltrol_Null.
            Ui.ToolBar(2, "DESIGN_PONINTER");
            Assert.Equal(ControlType.Coltrol_Null, Definition.Select_Elements);
            Ui.ToolBar(2, "DESIGN_TEXTBOX");
            Assert.Equal(ControlType.Control_TextBox, Definition.Select_Elements);
            Ui.Mouse("OnMouseDown", 100, 200);
            Ui.Mouse("OnMouseUp", 100, 200);
            Ui.ToolBar(2, "DESIGN_PONINTER");
            Definition.PageElement text = Ui.Page.PageElements[0];
            Assert.Equal(1, text.Band);
            // A text box dropped at (100, 200) is expected in band 1 with a default size of 120 by
            // 30.
            Assert.Equal(new Rectangle(100, 200, 120, 30), text.Region);

            Ui.PlaceElement(ControlType.Control_Shap, 400, 10);
            Assert.Equal(0, Ui.Page.PageElements[1].Band);
            // A shape dropped at y 10 lands in band 0 and is pushed down to y 20. As the newest
            // element it becomes current, index 1.
            Assert.Equal(20, Ui.Page.PageElements[1].Region.Y);
            Assert.Equal(1, Ui.Page.Current_Num);

            // Select the text box and drag it; it stops 20 px above its band's bottom.
            Ui.Mouse("OnMouseDown", 110, 210);
            Assert.Equal(0, Ui.Page.Current_Num);
            Ui.Mouse("OnMouseMove", 160, 250);
            Ui.Mouse("OnMouseMove", 160, 900);
            Ui.Mouse("OnMouseUp", 160, 900);
            // The drag moved 160 - 110 = 50 px across, so x goes from 100 to 150. The drop at y
            // 900 is held at y 328, leaving the bottom at 358, 20 px above band 1's bottom at 378.
            Assert.Equal(new Rectangle(150, 328, 120, 30), text.Region);

            // The grip at the bottom-right corner resizes, down to 14 px at the least.
            Ui.Mouse("OnMouseDown", 267, 355);
            Ui.Mouse("OnMouseMove", 100, 100);
            Ui.Mouse("OnMouseUp", 100, 100);
            Assert.Equal(new Rectangle(150, 328, 14, 14), text.Region);

            // A page number is not placed in the body band.
            Ui.PlaceElement(ControlType.Control_PgCode, 300, 200);
            // The count stays 2 because the page number dropped in the body is refused.
            Assert.Equal(2, Ui.Page.PageElements.Count);
        }

        [Fact]
        public void KeysMoveResizeAndBringTheSelectedElementToTheTop()
        {
            Ui.NewReport();
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            Ui.PlaceElement(ControlType.Control_Shap, 300, 200);
            Form form = R6_Initialize.Form_Design;
            // The shape, placed last and still current, moves 1 px right from x 300 to 301.
            // Shift+Down then grows its 50 px height to 51.
            Ui.Raise(form, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.Right));
            Ui.Raise(form, "OnKeyDown", new KeyEventArgs(Keys.Shift | Keys.Down));
            Assert.Equal(new Rectangle(301, 200, 50, 51), Ui.Page.PageElements[1].Region);

            // Alt+T moves the current element to index 0, the top of the list.
            Ui.Raise(form, "OnKeyDown", new KeyEventArgs(Keys.Alt | Keys.T));
            Assert.Equal(ControlType.Control_Shap, Ui.Page.PageElements[0].ControlType);
        }

        [Fact]
        public void BandEdgeDragResizesTheBandButNotOverItsNeighbourOrItsElements()
        {
            Ui.NewReport();
            // A press at y 119 catches band 0's lower edge. Dragging it to y 100 leaves a height
            // of 100.
            Ui.Mouse("OnMouseDown", 300, 119);
            Ui.Mouse("OnMouseMove", 300, 100);
            Ui.Mouse("OnMouseUp", 300, 100);
            Assert.Equal(100, Ui.Page.Band_Objects[0].Region.Height);

            // The edge now sits at y 99. Dragging it down to 200 is expected to be refused,
            // leaving the height at 100.
            Ui.Mouse("OnMouseDown", 300, 99);
            Ui.Mouse("OnMouseMove", 300, 200);
            Ui.Mouse("OnMouseUp", 300, 200);
            Assert.Equal(100, Ui.Page.Band_Objects[0].Region.Height);

            Ui.PlaceElement(ControlType.Control_TextBox, 10, 300);
            // The text box placed at y 300 ends at 330. With band 1's top at 128 (428 - 300), a
            // height of 150 would end the band at 278 and cut the box off, so it is refused. A
            // height of 300 fits.
            Assert.False(R6_SetBandRect.Set_BandHeight(1, 150));
            Assert.True(R6_SetBandRect.Set_BandHeight(1, 300));
            Assert.Equal(428, Ui.Page.Band_Objects[1].Region.Bottom);
        }

        [Fact]
        public void RightClickChoosesTheBandForPasteAndShowsTheMenus()
        {
            Ui.NewReport();
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            Ui.Mouse("OnMouseDown", 110, 210, MouseButtons.Right);
            Assert.True(R6_InitializeAuxMenu.Control_Menu.Visible);
            // The menu is closed so that an open popup does not carry over into later steps or
            // tests.
            R6_InitializeAuxMenu.Control_Menu.Close();

            R6_Opertion.CopyElement();
            // A right-click at y 1200 falls in band 2, and Band_Flag records that band for the
            // next paste.
            Ui.Mouse("OnMouseDown", 300, 1200, MouseButtons.Right);
            Assert.Equal(2, Definition.Band_Flag);
            Assert.True(R6_InitializeAuxMenu.Band_Menu.Visible);
            R6_InitializeAuxMenu.Band_Menu.Close();
            R6_Opertion.PasterElement();
            Assert.Equal(2, Ui.Page.PageElements[1].Band);
        }

        [Fact]
        public void CopyCutPasteDeleteUndoRedoAndLayerOrder()
        {
            Ui.NewReport();
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            Ui.PlaceElement(ControlType.Control_Shap, 300, 200);
            string shape = Ui.Page.PageElements[1].Id;

            // Undo removes the shape just placed, and redo puts it back as the second element.
            R6_Opertion.Cancel_Record();
            Assert.Single(Ui.Page.PageElements);
            R6_Opertion.Redo_Record();
            Assert.Equal(2, Ui.Page.PageElements.Count);

            // Selecting index 1 makes the shape current, so each swap moves the shape: to the top,
            // one later, one earlier, then to the end.
            Ui.Page.Current_Num = 1;
            R6_Opertion.Swap_Top();
            Assert.Equal(shape, Ui.Page.PageElements[0].Id);
            R6_Opertion.Swap_Next();
            Assert.Equal(shape, Ui.Page.PageElements[1].Id);
            R6_Opertion.Swap_Before();
            Assert.Equal(shape, Ui.Page.PageElements[0].Id);
            R6_Opertion.Swap_Last();
            Assert.Equal(shape, Ui.Page.PageElements[1].Id);

            R6_Opertion.CutElement();
            Assert.Single(Ui.Page.PageElements);
            // Setting Band_Flag by hand chooses band 0 as the paste target, as a right-click there
            // would.
            Definition.Band_Flag = 0;
            // The cut shape is pasted back at the end of the list, in band 0.
            R6_Opertion.PasterElement();
            Assert.Equal(2, Ui.Page.PageElements.Count);
            Assert.Equal(ControlType.Control_Shap, Ui.Page.PageElements[1].ControlType);
            Assert.Equal(0, Ui.Page.PageElements[1].Band);

            R6_Opertion.Delete_Element();
            Assert.Single(Ui.Page.PageElements);
        }

        /// <summary>
        /// An edit after an undo, while another page has history of its own, is undone next.
        /// </summary>
        [Fact]
        public void UndoAfterANewEditOnTheSecondPageReturnsToTheStateBeforeIt()
        {
            Ui.NewReport();
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            Ui.PlaceElement(ControlType.Control_TextBox, 300, 200);
            Ui.Click(R6_PageListManage.info.Controls["PAGE_NEW"]);
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            Ui.PlaceElement(ControlType.Control_Shap, 300, 200);
            // Undo takes back the shape on the second page. Placing the image then gives two
            // elements again.
            R6_Opertion.Cancel_Record();
            Ui.PlaceElement(ControlType.Control_Image, 400, 300);
            Assert.Equal(2, Ui.Page.PageElements.Count);

            // This undo must remove the image and keep the text box. It must not bring back the
            // shape or reach into the first page's history.
            R6_Opertion.Cancel_Record();
            Assert.Equal(ControlType.Control_TextBox, Assert.Single(Ui.Page.PageElements).ControlType);
        }

        [Fact]
        public void PasteFromTheSqlAndTextMenusKeepsTheWordsApart()
        {
            Ui.NewReport();
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            // The clipboard text holds a CRLF line break. Both pastes below are expected to turn
            // it into a single space.
            Clipboard.SetText("SELECT name\r\nFROM goods");
            // The Sql and Text menus pick their paste entries by Tag 1. The text paste lands in
            // the text box strip's fontInput_3.
            R6_InitializeAuxMenu.Sql_Menu.Items.OfType<ToolStripMenuItem>().Single(i => (int)i.Tag == 1).PerformClick();
            Assert.Equal("SELECT name FROM goods", R6_PageListManage.data_Sql.Value);
            R6_InitializeAuxMenu.Text_Menu.Items.OfType<ToolStripMenuItem>().Single(i => (int)i.Tag == 1).PerformClick();
            Assert.Equal("SELECT name FROM goods", R6_ControlValueBox.Controls_Set[0].Controls["fontInput_3"].Text);
        }

        [Fact]
        public void CustomPaperSizeIsAppliedToThePage()
        {
            Ui.NewReport();
            Ui.OnNextDialog(form =>
            {
                // Inside the paper dialog, the Page_Menu entry with Tag 0 picks the custom paper.
                // Input_1 and Input_2 then take its two sides.
                R6_InitializeAuxMenu.Page_Menu.Items.OfType<ToolStripMenuItem>().Single(i => (int)i.Tag == 0).PerformClick();
                Ui.Find(form, c => c.Name == "Input_1").Text = "100";
                Ui.Find(form, c => c.Name == "Input_2").Text = "150";
                Ui.Click(Ui.Find(form, c => c.Text == "[      应用设置 ]"));
            });
            Ui.ToolBar(0, "FILE_SETPAPER");
            Assert.Equal(0, Ui.Page.Paper_Type);
            Assert.Equal(new[] { 100, 150 }, Ui.Page.Paper_Custom);
            // Custom paper is expected to be Paper_Type 0, to keep 100 and 150 as typed, and to
            // give a paper area of 378 by 706.
            Assert.Equal(new Size(378, 706), Ui.Page.Paper_Area);
        }

        [Fact]
        public void SavedReportOpensAgainWithItsPagesBandsAndElements()
        {
            Ui.NewReport();
            Ui.PlaceElement(ControlType.Control_TextBox, 100, 200);
            Definition.PageElement text = Ui.Page.PageElements[0];
            text.Field_Text = "合计";
            text.Field_TextFontStyle = FontStyle.Bold | FontStyle.Italic;
            text.Field_ControlColor = Color.FromArgb(12, 34, 56);
            text.Field_BoxLine[5] = true;
            text.Text_Effect = 1;
            Ui.Page.Link_Set.Link_Pasword = "pw";
            // Band 2 is set to 150 high so that the reload can show band heights are kept.
            R6_SetBandRect.Set_BandHeight(2, 150);
            Ui.Click(R6_PageListManage.info.Controls["PAGE_NEW"]);
            Ui.PlaceElement(ControlType.Control_Shap, 300, 10);
            Ui.Page.PageElements[0].Field_Shape = 7;

            string file = Path.Combine(Path.GetTempPath(), Definition.Get_Guid() + ".rpt");
            R6_Serializer.Save_Serializer(file);
            // The link password must not be written as plain text between XML tags. It must still
            // come back as "pw" after loading.
            Assert.DoesNotContain(">pw<", File.ReadAllText(file));
            // The report is cleared before loading, so every value checked afterwards comes from
            // the file.
            Ui.NewReport();
            Assert.True(R6_Serializer.Load_Serializer(file));

            Assert.Equal(2, Definition.Pages.Count);
            Definition.Page_Face first = Definition.Pages[0];
            Assert.Equal("pw", first.Link_Set.Link_Pasword);
            Assert.Equal(150, first.Band_Objects[2].Region.Height);
            Definition.PageElement loaded = first.PageElements[0];
            Assert.Equal("合计", loaded.Field_Text);
            Assert.Equal(new Rectangle(100, 200, 120, 30), loaded.Region);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, loaded.Field_TextFontStyle);
            Assert.Equal(Color.FromArgb(12, 34, 56).ToArgb(), loaded.Field_ControlColor.ToArgb());
            Assert.True(loaded.Field_BoxLine[5]);
            Assert.Equal(1, loaded.Text_Effect);
            Assert.Equal(7, Definition.Pages[1].PageElements[0].Field_Shape);
            // Loading a file that does not exist returns false and leaves the two loaded pages as
            // they were.
            Assert.False(R6_Serializer.Load_Serializer(file + ".missing"));
            Assert.Equal(2, Definition.Pages.Count);
        }
    }
}
