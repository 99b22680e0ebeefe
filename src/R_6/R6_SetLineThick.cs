/*
 * Builds and runs the line-style dialog for the current page's selected element,
 * PageElements[Current_Num]. It shows a row of four thickness boxes (1 to 4 px), a row of four
 * dash-style boxes, and an apply and a cancel button. Show must run first, because it fills
 * Thick_Check and Type_Check, which both click handlers and Accept_Click read. Each row behaves as
 * a radio group: its handler unchecks the other boxes, then the check box itself checks the
 * clicked one. Apply writes the checked values back to the element, marks the report as changed
 * and repaints the design area. Apply, cancel and Escape all close the dialog through
 * Form_SetThick.Form_Close.
 */
using solteLix;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace R_6
{
    /// <summary>
    /// Sets the thickness and dash style of the current element's border lines. Definition.SetThick
    /// is cleared however the window closes.
    /// </summary>
    public class R6_SetLineThick
    {
        /// <summary>
        /// Each Show call fills the same dialog panel, so one instance serves one opening of the
        /// dialog.
        /// </summary>
        public ConextDialog Form_SetThick = new ConextDialog();
        /// <summary>
        /// Index i stands for a thickness of i + 1 px; the box's Tag is also i, which lets
        /// Thick_Click tell the boxes apart.
        /// </summary>
        private ConextCheckBox[] Thick_Check = new ConextCheckBox[4];
        private ConextCheckBox[] Type_Check = new ConextCheckBox[4];
        /// <summary>
        /// Type_Check[i] maps to LineTypes[i], so the order of this array must match typeText in
        /// Show.
        /// </summary>
        private static readonly DashStyle[] LineTypes = { DashStyle.Solid, DashStyle.Dash, DashStyle.Dot, DashStyle.DashDot };

        public void Show()
        {
            // The element is read once here only to preset the boxes; Accept_Click indexes the
            // page again when it writes.
            Definition.PageElement element = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num];
            Form_SetThick.form_panel.Controls.Add(new PictureBoxEx { Size = new Size(20, 20), Location = new Point(5, 5), Image = Resource.thick, BackColor = Color.Transparent });
            new ConextLabel().Put(Form_SetThick.form_panel, "设置框线类型", new Point(28, 7));
            new ConextLabel { foreColor = Color.FromArgb(150, 150, 150) }.Put(Form_SetThick.form_panel, "线宽：", new Point(10, 35));
            new ConextLabel { foreColor = Color.FromArgb(150, 150, 150) }.Put(Form_SetThick.form_panel, "线型：", new Point(10, 60));
            string[] typeText = { "实线", "虚线", "点线", "点划线" };
            for (int i = 0; i < 4; i++)
            {
                Thick_Check[i] = new ConextCheckBox { fontColor = Color.FromArgb(95, 95, 95) };
                // A box starts checked when the stored thickness equals i + 1. For example, a
                // thickness of 3 checks the "3px" box at index 2. A thickness outside 1 to 4
                // leaves every box unchecked.
                Thick_Check[i].Put(Form_SetThick.form_panel, element.Field_LineThickness == i + 1, i, new Point(55 + i * 55, 33), (i + 1) + "px", Thick_Click, 1);
                Type_Check[i] = new ConextCheckBox { fontColor = Color.FromArgb(95, 95, 95) };
                // Mode 1 makes a click check the box after Type_Click has cleared the others.
                Type_Check[i].Put(Form_SetThick.form_panel, element.Field_LineType == LineTypes[i], i, new Point(55 + i * 55, 58), typeText[i], Type_Click, 1);
            }

            string[] buttonText = { "[      应用设置 ]", "[      取消 ]" };
            Bitmap[] buttonImage = { Resource.apply, Resource.Cancel_ };
            for (int i = 0; i < 2; i++)
            {
                Form_SetThick.form_panel.Controls.Add(new PictureBoxEx { Size = new Size(20, 20), Location = new Point(95 + i * 95, 90), Image = buttonImage[i] });
                ConextTextBtn button = new ConextTextBtn { fontColor = Color.FromArgb(95, 95, 95), MenuColor = Color.Black };
                button.Put(Form_SetThick.form_panel, i, new Point(85 + i * 95, 90), buttonText[i], Accept_Click, null, true, true);
            }
            // Character 27 is Escape, so the dialog can be closed from the keyboard without the
            // mouse.
            Form_SetThick.formObject.KeyPress += FormObject_KeyPress;
            // Form_Close is handed over as the close callback, which is how SetThick gets reset on
            // every route out of the dialog.
            Form_SetThick.Create(FormStartPosition.Manual, new Size(290, 118), new Point(Definition.FormPoint.X + 780, Definition.FormPoint.Y + 95), Form_Close, 1);
        }

        private void Thick_Click(object sender, MouseEventArgs e)
        {
            // This runs before the clicked box checks itself, so exactly the clicked box ends up
            // checked.
            for (int i = 0; i < 4; i++) if (i != (int)((Control)sender).Tag) Thick_Check[i].Set(false);
        }

        private void Type_Click(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < 4; i++) if (i != (int)((Control)sender).Tag) Type_Check[i].Set(false);
        }

        /// <summary>
        /// Tag 0 applies the checked thickness and line type, tag 1 only closes.
        /// </summary>
        private void Accept_Click(object sender, MouseEventArgs e)
        {
            if ((int)((Control)sender).Tag == 0)
            {
                Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];
                // If no box in a row is checked, that field keeps its old value. If two were ever
                // checked, the higher index wins, because it is written last.
                for (int i = 0; i < 4; i++)
                {
                    if (Thick_Check[i]._Select) page.PageElements[page.Current_Num].Field_LineThickness = i + 1;
                    if (Type_Check[i]._Select) page.PageElements[page.Current_Num].Field_LineType = LineTypes[i];
                }
                R6_Opertion.Set_ControlSelectState(1);
                page.panel_DesignArea.Invalidate();
                // Raising the change flag marks the report as changed.
                Definition.ReportChange_Flag = true;
            }
            Form_SetThick.Form_Close();
        }

        /// <summary>
        /// Static because it touches only shared state and needs no dialog instance.
        /// </summary>
        private static void Form_Close(object sender, EventArgs e)
        {
            Definition.SetThick = false;
        }

        private void FormObject_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27)
                Form_SetThick.Form_Close();
        }
    }
}
