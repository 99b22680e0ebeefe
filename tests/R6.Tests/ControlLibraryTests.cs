/*
 * Drives solteLix controls in a live WinForms designer: a dialog holding a label and an input box,
 * and ConextTabControl both on its own and as the designer's page tabs. The xUnit Designer
 * collection keeps these tests from running in parallel with others that share the designer's
 * static state, such as Definition.Pages and R6_Initialize.conextTab.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using R_6;
using solteLix;
using Xunit;

namespace R6.Tests
{
    [Collection("Designer")]
    public class ControlLibraryTests
    {
        [Fact]
        public void DialogHoldsALabelAndAnInputBoxAndCloses()
        {
            ConextDialog dialog = new ConextDialog();
            ConextLabel label = new ConextLabel { foreColor = Color.Gray };
            label.Put(dialog.form_panel, "名称：", new Point(10, 10));
            ConextInputBox input = new ConextInputBox { inputMode = InputMode.Digital, Length = 4, SetName = "size_input" };
            input.Value = "12";
            input.Put(dialog.form_panel, new Size(40, 22), new Point(60, 10));
            bool closed = false;
            // Closing from Shown lets Create return inside the test, since with mode 0 it blocks
            // until the form closes; the close handler then sets closed.
            dialog.formObject.Shown += (s, e) => dialog.Form_Close();

            dialog.Create(FormStartPosition.Manual, new Size(200, 80), new Point(0, 0), (s, e) => closed = true, 0);

            Assert.True(closed);
            Assert.Equal("名称：", label.Word);
            Assert.Equal("12", dialog.form_panel.Controls["size_input"].Text);
            // The box's Length becomes the TextBox's MaxLength.
            Assert.Equal(4, ((TextBox)dialog.form_panel.Controls["size_input"]).MaxLength);
        }

        /// <summary>
        /// A second tab control beside the designer's keeps its own tabs, and a swap of two other
        /// tabs leaves its selection where it was.
        /// </summary>
        [Fact]
        public void ASecondTabControlSwapsItsOwnTabsAndKeepsItsSelection()
        {
            Ui.NewReport();
            ConextTabControl other = new ConextTabControl();
            foreach (string name in new[] { "a", "b", "c" }) other.AddItem(name);
            Panel host = new Panel { Size = new Size(300, 200) };
            other.Put(host, new Size(300, 200), new Point(0, 0), (s, e) => { }, (s, e) => { }, (s, e) => { });
            other.setSelect(2);

            other.ItemSwap(0, 1);

            // Swapping tabs 0 and 1 leaves the selected tab 2 where it was.
            Assert.Equal(2, other.selectIndex);
            // Tab controls are named by position, so after the swap the one named Item_0 shows b.
            Assert.Equal("b", Ui.Find(host, c => c.Name == "Item_0").Text.Trim());
            Ui.Click(R6_PageListManage.info.Controls["PAGE_NEW"]);
            // A fresh report has one page tab, so 2 shows the designer's own tabs took the new
            // page and other did not.
            Assert.Equal(2, R6_Initialize.conextTab.getQuantity());
        }

        /// <summary>
        /// The designer's page tabs: its handlers select the page and delete it after asking.
        /// </summary>
        [Fact]
        public void TabControlAddsSelectsAndDeletesTabsAndCallsItsHandlers()
        {
            Ui.NewReport();
            ConextTabControl tabs = R6_Initialize.conextTab;
            Ui.Click(R6_PageListManage.info.Controls["PAGE_NEW"]);
            Ui.Click(R6_PageListManage.info.Controls["PAGE_NEW"]);
            Assert.Equal(3, tabs.getQuantity());
            // Each PAGE_NEW adds a tab and selects it, so the last of three is selected.
            Assert.Equal(2, tabs.selectIndex);

            tabs.setSelect(0);
            Assert.Equal(0, Definition.Pcurrent);

            // The delete asks first; this answers that prompt with its yes button.
            Ui.AnswerNextDialog("[ 是 ]");
            // The first child of the second tab in the Title strip is the button that deletes it.
            Ui.Click(Ui.Find(R6_Initialize.Form_Design, c => c.Name == "Item_1" && c.Parent.Name == "Title").Controls[0]);
            Assert.Equal(2, tabs.getQuantity());
            Assert.Equal(2, Definition.Pages.Count);
        }
    }
}
