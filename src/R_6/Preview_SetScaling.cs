/*
 * Builds and runs a zoom dialog over the print preview, with ten preset check boxes, a three-digit
 * custom percentage box with up and down arrow buttons, and apply and cancel buttons. Show must
 * run first: it builds the controls, restores the last choice from Definition and opens
 * Form_Scaling beside Definition.PreviewPoint. Presets and the custom box are kept exclusive,
 * because picking a preset empties the box and typing or stepping clears every preset. On apply, a
 * filled box wins and sets Definition.Scaling to -1; otherwise the checked preset's index is
 * stored, and the preview is redrawn from page one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using solteLix;

namespace R_6
{
    public class Preview_SetScaling
    {
        /// <summary>
        /// Dialog host; all controls go on its form_panel and it is only created at the end of
        /// Show.
        /// </summary>
        public ConextDialog Form_Scaling = new ConextDialog();
        /// <summary> 缩放复选框显示。
        public ConextCheckBox[] checkBox = new ConextCheckBox[10];
        /// <summary> 用户输入控件标示实例。
        private ConextInputBox textBoxes = new ConextInputBox();

        /// <summary> 修改显示比例。
        public void Show()
        {
            Form_Scaling.form_panel.Controls.Add(new PictureBoxEx()
            {
                Size = new System.Drawing.Size(20, 20),
                Location = new System.Drawing.Point(10, 5),
                Image = Resource.zoom_flag,
                BackColor = Color.Transparent
            });
            new ConextLabel().Put(Form_Scaling.form_panel, "设置缩放比例 (10% - 500%)", new System.Drawing.Point(35, 6));
            // Digit-only input of at most three characters, so the box holds 0 to 999 and the 10
            // to 500 range is enforced on apply.
            textBoxes.inputMode = InputMode.Digital;
            textBoxes.Length = 3;
            textBoxes.FontColor = Color.SteelBlue;
            textBoxes.backColor = Color.WhiteSmoke;
            textBoxes.Put(Form_Scaling.form_panel, new Size(25, 22), new Point(270, 60));
            textBoxes.textBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
            new ConextLabel() { foreColor = Color.SteelBlue }.Put(Form_Scaling.form_panel, "%", new Point(293, 60));
            int width = 0, height = 35;
            for (int i = 0; i < 10; i++)
            {
                // Boxes 0 to 5 form the top row at y 35; box 6 restarts the column count, so boxes
                // 6 to 9 sit at y 60, each 60 pixels apart.
                if (i == 6) { width = 0; height = 60; }
                checkBox[i] = new ConextCheckBox()
                {
                    fontColor = Color.FromArgb(95, 95, 95),
                };
                // Only the first seven preset labels get a percent sign.
                string Str = i < 7 ? Definition.Scaling_Value[i] + "%" : Definition.Scaling_Value[i];
                checkBox[i].Put(Form_Scaling.form_panel, false, i, new Point(5 + width * 60, height), Str, Select_Click, 1);
                width++;
            }
            // Definition.Scaling of -1 marks a custom value, so the typed percentage is restored
            // instead of a checked box.
            if (Definition.Scaling != -1)
                checkBox[Definition.Scaling].Set(true);
            else
                textBoxes.Value = Definition.SetScaling_Value.ToString();

            string[] ButtonStr = { "[      应用设置 ]", "[      取消 ]" };
            Bitmap[] ButtonImg = { Resource.apply, Resource.Cancel_ };
            string[] SortStr = { "➚", "➘" };
            // Index i is each button's Tag: 0 is apply or step up, 1 is cancel or step down, which
            // the click handlers test.
            for (int i = 0; i < 2; i++)
            {
                Form_Scaling.form_panel.Controls.Add(new PictureBoxEx()
                {
                    Size = new System.Drawing.Size(20, 20),
                    Location = new System.Drawing.Point(197 + i * 95, 92),
                    Image = ButtonImg[i]
                });
                new ConextTextBtn()
                {
                    fontColor = Color.FromArgb(95, 95, 95),
                    MenuColor = Color.Black
                }.Put(Form_Scaling.form_panel, i, new Point(187 + i * 95, 92), ButtonStr[i], accept_Click, null, true, true);
                new ConextTextBtn()
                {
                    BackColor = Color.FromArgb(220, 220, 220)
                }.Put(Form_Scaling.form_panel, i, new Point(248 + i * 60, 60), SortStr[i], Button_Click,null,true,false);
            }

            Point TmpPoint = new Point(Definition.PreviewPoint.X + 115, Definition.PreviewPoint.Y + 95);
            Form_Scaling.Create(FormStartPosition.Manual, new Size(360, 116), TmpPoint, FormScaling_Close, 1, true, true, 0.97, "FormDialog");
        }

        /// <summary> 缩放关闭时。
        public static void FormScaling_Close(object sender, EventArgs e) { Definition.SetScaling = false; }

        /// <summary> 缩放比例(10%)~(500%)
        private void Select_Click(object sender, EventArgs e)
        {
            Control Ct = (Control)sender;
            for (int i = 0; i < 10; i++)
            {
                // Box 9 is refused when there are fewer than two report pages; the return comes
                // before any box changes.
                if ((int)Ct.Tag == 9)
                {
                    if (Preview_Show.report_pages.Count < 2)
                    {
                        checkBox[9].Enable = false;
                        return;
                    }
                }
                if ((int)Ct.Tag == i)
                    checkBox[i].Set(true);
                else
                    checkBox[i].Set(false);
            }
            // Picking a preset empties the custom box, so accept_Click then uses the checked box
            // and not a typed value. A refused preset leaves the typed value.
            textBoxes.Value = "";
        }

        private void Button_Click(object sender, EventArgs e)
        {
            Control Ct = (Control)sender;
            // An empty box counts as 100, so the first up press gives 101 and the first down press
            // 99.
            if (string.IsNullOrEmpty(textBoxes.Value)) textBoxes.Value = "100";
            for (int i = 0; i < 10; i++)
                checkBox[i].Set(false);
            int S;
            if ((int)Ct.Tag==0)
            {
                // Step up caps at 500 and lifts anything below 10 to 10, so "5" becomes 10 and
                // "500" stays 500.
                S = int.Parse(textBoxes.Value) + 1> 500 ? 500: int.Parse(textBoxes.Value) + 1;
                if (S < 10) S = 10;
                textBoxes.Value = S.ToString();
            }
            else
            {
                // Step down only floors at 10, so "10" stays 10.
                S = int.Parse(textBoxes.Value) - 1 < 10 ? 10 : int.Parse(textBoxes.Value) - 1;
                textBoxes.Value = S.ToString();
            }
        }

        /// <summary>
        /// Any key press in the box unchecks all presets, so the typed value is the one shown as
        /// active.
        /// </summary>
        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            for (int i = 0; i < 10; i++)
                checkBox[i].Set(false);
        }

        private void accept_Click(object sender, EventArgs e)
        {
            Control Ct = (Control)sender;
            if ((int)Ct.Tag == 0)
            {
                if (!string.IsNullOrEmpty(textBoxes.Value))
                {
                    // For a custom value, -1 in Scaling is what tells Display to use
                    // SetScaling_Value.
                    Definition.Scaling = -1;
                    if (int.Parse(textBoxes.Value) < 10) textBoxes.Value = "10";
                    if (int.Parse(textBoxes.Value) > 500) textBoxes.Value = "500";
                    Definition.SetScaling_Value = int.Parse(textBoxes.Value);
                }
                else
                {
                    // With the box empty, the first checked preset is taken; if none is checked,
                    // Scaling keeps its old value.
                    for (int i = 0; i < 10; i++)
                        if (checkBox[i]._Select)
                        {
                            Definition.Scaling = i;
                            break;
                        }
                }
                // Scrolls back to the top and page one before redrawing, so the new scale starts
                // from the first page.
                Preview_Show.panel_preview.AutoScrollPosition = new Point(0, 0);
                Preview_Initialize.pgNum.Value = "1";
                Preview_Initialize.ToPage();
                Preview_Show.panel_controls.Height = Preview_Show.panel_preview.Height + 1;
                Preview_Show.panel_controls.Width = Preview_Show.panel_preview.Width - 18;
                Preview_Show.Display(Definition.Scaling, Definition.Preview_Num);
                Preview_Initialize.pg_info.Word = Preview_Show.Get_Scaling();
                Preview_Show.Display_Info();
            }
            else
            {
                // Cancel closes the dialog without touching Definition.
                Form_Scaling.Form_Close();
            }
        }
    }
}
