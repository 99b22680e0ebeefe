using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using R_6;
using Xunit;

namespace R6.Tests
{
    /// <summary>
    /// Starts the designer once, as Program.Main does, for every test that needs the program's
    /// shared state.
    /// </summary>
    public class DesignerFixture
    {
        public DesignerFixture()
        {
            new R6_Initialize().Created();
        }
    }

    [CollectionDefinition("Designer")]
    public class DesignerCollection : ICollectionFixture<DesignerFixture>
    {
    }

    /// <summary>
    /// Raises the events a person's clicks and drags raise, and answers modal dialogs.
    /// </summary>
    public static class Ui
    {
        public static Definition.Page_Face Page => Definition.Pages[Definition.Pcurrent];

        public static void Raise(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        public static void Click(Control control)
        {
            Raise(control, "OnClick", EventArgs.Empty);
            Raise(control, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
        }

        public static void Mouse(string method, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            Raise(Page.panel_DesignArea, method, new MouseEventArgs(button, 1, x, y, 0));
        }

        public static Control Find(Control root, Func<Control, bool> match)
        {
            foreach (Control child in root.Controls)
            {
                if (match(child)) return child;
                Control found = Find(child, match);
                if (found != null) return found;
            }
            return null;
        }

        public static void ToolBar(int group, string name)
        {
            Click(R6_ToolBar.toolBar[group].Controls[name]);
        }

        /// <summary>
        /// Runs act on the next modal dialog that opens, once it is shown.
        /// </summary>
        public static void OnNextDialog(Action<Form> act)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (!form.Visible || !form.Modal) continue;
                    timer.Stop();
                    act(form);
                    return;
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Clicks the button with this text in the next dialog that opens.
        /// </summary>
        public static void AnswerNextDialog(string text)
        {
            OnNextDialog(form => Click(Find(form, c => c.Text == text)));
        }

        /// <summary>
        /// An empty one-page report with no pending changes and the selection tool chosen.
        /// </summary>
        public static void NewReport()
        {
            Definition.ReportChange_Flag = false;
            ToolBar(R6_Initialize.choose_Num, "FILE_NEW");
            Definition.Select_Elements = ControlType.Coltrol_Null;
        }

        /// <summary>
        /// Waits, pumping messages, until done() holds; fails after ten seconds.
        /// </summary>
        public static void WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public static void PlaceElement(ControlType type, int x, int y)
        {
            Definition.Select_Elements = type;
            Mouse("OnMouseDown", x, y);
            Mouse("OnMouseUp", x, y);
            Definition.Select_Elements = ControlType.Coltrol_Null;
        }
    }
}
