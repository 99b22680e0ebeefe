using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using solteLix;
using Xunit;

namespace R6.Tests
{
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
            dialog.formObject.Shown += (s, e) => dialog.Form_Close();

            dialog.Create(FormStartPosition.Manual, new Size(200, 80), new Point(0, 0), (s, e) => closed = true, 0);

            Assert.True(closed);
            Assert.Equal("名称：", label.Word);
            Assert.Equal("12", dialog.form_panel.Controls["size_input"].Text);
            Assert.Equal(4, ((TextBox)dialog.form_panel.Controls["size_input"]).MaxLength);
        }

        [Fact]
        public void TabControlAddsSelectsAndDeletesTabsAndCallsItsHandlers()
        {
            Form form = new Form();
            ConextTabControl tabs = new ConextTabControl { tabCloseFlag = true };
            List<string> selected = new List<string>();
            tabs.AddItem("页 1");
            tabs.Put(form, new Size(600, 400), new Point(0, 0), (s, e) => selected.Add(((Control)s).Text), (s, e) => { }, (s, e) => { });
            tabs.AddControl(0, new Panel());

            tabs.NewItem("页 2");
            tabs.NewItem("页 3");
            Assert.Equal(3, tabs.getQuantity());
            Assert.Equal(2, tabs.selectIndex);

            tabs.setSelect(0);
            Assert.Equal(0, tabs.selectIndex);
            Assert.Equal(new[] { "页 2", "页 3", "页 1" }, selected);

            tabs.DeleteItem(1);
            Assert.Equal(2, tabs.getQuantity());
            tabs.DeleteItem(0);
            tabs.DeleteItem(0);
            Assert.Equal(1, tabs.getQuantity());
            tabs.TabControl_Return();
        }
    }
}
