/*
 * Lets the user set how the current page element computes its value: one aggregate (sum, count,
 * average, maximum, minimum) over a data field, or an arithmetic expression over numeric fields.
 * Show prefills two input boxes and five mutually exclusive check boxes from the element's
 * Field_Statistical, Field_Calculate and Field_Constraint, then opens the dialog. The two arrow
 * buttons open a shared field menu and record in Input_Flag which box asked. Picking an aggregate
 * clears the expression, and typing in the expression box clears the field box. On confirm,
 * ExpressionCheck validates the expression against the page's Data_Fields, the values are written
 * back, and a bracketed summary goes into an input of R6_ControlValueBox.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using solteLix;

namespace R_6
{
    public class R6_CalculateBox
    {
        private ConextDialog Form_Calculate = new ConextDialog();
        /// <summary>
        /// Index 0 holds the field name for an aggregate and index 1 the arithmetic expression. The
        /// array is public, so code outside this class can fill it.
        /// </summary>
        public ConextInputBox[] TextBoxes = new ConextInputBox[2];
        private ConextCheckBox[] CheckBox = new ConextCheckBox[5];
        private ConextTextBtn[] conextTextBtn = new ConextTextBtn[3];
        private string _select = "NUMBER";
        /// <summary>
        /// Tag of the arrow button clicked last: 0 for the field box row, 1 for the expression row.
        /// It is public so whatever handles the shared field menu can read it.
        /// </summary>
        public int Input_Flag = 0;
        private ToolTip ToolTips_Test = new ToolTip();
        /// <summary>
        /// The order matches the five check boxes and the stored Field_Constraint index: 0 SUM, 1
        /// NUMBER, 2 AVERAGE, 3 MAX, 4 MIN. Index 1 is also the fallback when no box is ticked.
        /// </summary>
        private static string[] Select_Operation = new string[] { "SUM", "NUMBER", "AVERAGE", "MAX", "MIN" };
        public void Show()
        {
            // All reads and writes below go to the element at page.Current_Num of the page at
            // Definition.Pcurrent.
            var page = Definition.Pages[Definition.Pcurrent];
            string[] che_name = new string[2] { "数据字段运算", "数据字段 四则混合运算 ( + ,- ,* ,/ ,( ) )" };
            for (int i = 0; i < 2; i++)
            {
                // Each pass draws one section: an icon and heading at y 7 or 100, and an arrow
                // button tagged 0 or 1 beside the input box of that section.
                var picstar = new PictureBoxEx
                {
                    Size = new Size(20, 20),
                    Location = new Point(10, 7 + i * 93),
                    Image = Resource.func,
                    BackColor = Color.Transparent
                };
                new ConextLabel().Put(Form_Calculate.form_panel, che_name[i], new Point(30, 7 + i * 93));
                Form_Calculate.form_panel.Controls.Add(picstar);
                var btn = new ConextTextBtn();
                btn.BackColor = Color.FromArgb(220, 220, 220);
                btn.Put(Form_Calculate.form_panel, i, new Point(295, 62 + i * 82), "◥", new MouseEventHandler(Expression_Click), null, true, false);
            }
            TextBoxes[0] = new ConextInputBox();
            // The field box cannot be typed into. Its text comes from the stored element or from
            // code outside this class.
            TextBoxes[0].ReadOnly = true;
            TextBoxes[0].FontColor = Color.Salmon;
            TextBoxes[0].backColor = Color.WhiteSmoke;
            TextBoxes[0].Value = page.PageElements[page.Current_Num].Field_Statistical;
            TextBoxes[0].Put(Form_Calculate.form_panel, new Size(230, 22), new Point(60, 60));
            TextBoxes[1] = new ConextInputBox();
            // Editing the expression empties the field box, so confirming afterwards takes the
            // expression branch.
            TextBoxes[1].textBox.TextChanged += (s, e) =>
            {
                TextBoxes[0].Value = "";
            };
            TextBoxes[1].FontColor = Color.Salmon;
            TextBoxes[1].backColor = Color.WhiteSmoke;
            TextBoxes[1].Value = page.PageElements[page.Current_Num].Field_Calculate;
            TextBoxes[1].Put(Form_Calculate.form_panel, new Size(266, 22), new Point(25, 143));

            var label = new ConextLabel();
            label.foreColor = Color.FromArgb(95, 95, 95);
            label.Put(Form_Calculate.form_panel, "字段：", new Point(20, 60));
            string[] select = new string[5] { "求和", "计数", "平均值", "最大值", "最小值" };
            // X offsets of the five check boxes, all on the row at y 32.
            int[] Lo_select = new int[5] { 20, 70, 120, 183, 246 };
            for (int j = 0; j < 5; j++)
            {
                CheckBox[j] = new ConextCheckBox();
                CheckBox[j].fontColor = Color.FromArgb(95, 95, 95);
                // Only the box whose index equals the stored Field_Constraint starts ticked. A
                // stored 99 (expression mode) matches none of them.
                if (j == page.PageElements[page.Current_Num].Field_Constraint)
                {
                    // The index j is passed as the control's tag, and Select_Calculate reads it
                    // back to know which box was clicked.
                    CheckBox[j].Put(Form_Calculate.form_panel, true, j, new Point(Lo_select[j], 32), select[j], new MouseEventHandler(Select_Calculate), 1);
                }
                else
                {
                    CheckBox[j].Put(Form_Calculate.form_panel, false, j, new Point(Lo_select[j], 32), select[j], new MouseEventHandler(Select_Calculate), 1);
                }
            }
            new ConextSpear().Put(Form_Calculate.form_panel, 320, new Point(5, 90), Direction.Landscape, "");
            new ConextSpear().Put(Form_Calculate.form_panel, 320, new Point(5, 173), Direction.Landscape, "");

            var label_1 = new ConextLabel();
            label_1.foreColor = Color.FromArgb(95, 95, 95);
            label_1.Put(Form_Calculate.form_panel, "示例：(数据表字段名 + 数字)*数据表字段名/数字 等 .", new Point(20, 120));
            string[] name = new string[] { "[      运算校验 ]", "[      确定 ]", "[      取消 ]" };
            Point[] Lo = new Point[] { new Point(90, 188), new Point(195, 188), new Point(260, 188) };
            Image[] images = new Image[] { Resource.check, Resource.apply, Resource.Cancel_ };
            for (int m = 0; m < 3; m++)
            {
                var picstar_1 = new PictureBoxEx
                {
                    Size = new Size(20, 20),
                    Location = new Point(Lo[m].X + 10, 188),
                    Image = images[m],
                };
                Form_Calculate.form_panel.Controls.Add(picstar_1);
                conextTextBtn[m] = new ConextTextBtn();
                conextTextBtn[m].fontColor = Color.FromArgb(95, 95, 95);
                conextTextBtn[m].MenuColor = Color.Black;
                conextTextBtn[m].Put(Form_Calculate.form_panel, m, Lo[m], name[m], new MouseEventHandler(AcceptSet_Click), null, true, true);
            }
            // The dialog opens only after every control is on form_panel. It is 330 by 215 and
            // placed relative to Definition.FormPoint and FormSize.
            Form_Calculate.Create(FormStartPosition.Manual, new Size(330, 215), new Point(Definition.FormPoint.X + 740, Definition.FormPoint.Y + Definition.FormSize.Height - 245), null, 0, true, true, 0.97, "FormDialog");
        }
        /// <summary>
        /// Makes the five check boxes act like radio buttons. Only the clicked one is set, and the
        /// others are cleared.
        /// </summary>
        private void Select_Calculate(object sender, EventArgs e)
        {
            Control tcontrol = (Control)sender;
            // Choosing an aggregate drops any expression, so the two modes are not both filled
            // from this path.
            TextBoxes[1].Value = null;
            for (int i = 0; i < 5; i++)
            {
                if (i == (int)tcontrol.Tag)
                {
                    CheckBox[i].Set(true);
                    // Maps the clicked tag to its operation name, for example tag 3 gives "MAX".
                    _select = Select_Operation[(int)tcontrol.Tag];
                }
                else
                    CheckBox[i].Set(false);
            }
        }
        /// <summary>
        /// The sender's tag picks the action: 0 is the check button, 1 is the OK button and 2 is
        /// the cancel button.
        /// </summary>
        private void AcceptSet_Click(object sender, EventArgs e)
        {
            Label label = (Label)sender;
            if ((int)label.Tag == 0)
            {
                if (!string.IsNullOrEmpty(TextBoxes[1].Value))
                {
                    // Only the tooltip shows the outcome here. Nothing is saved and the dialog
                    // stays open.
                    ExpressionCheck(TextBoxes[1].Value);
                }
            }
            else
            {
                if ((int)label.Tag == 1)
                {
                    // With both boxes empty, OK does nothing and the dialog stays open.
                    if (string.IsNullOrEmpty(TextBoxes[0].Value) && string.IsNullOrEmpty(TextBoxes[1].Value))
                    {
                        return;
                    }
                    if (!string.IsNullOrEmpty(TextBoxes[1].Value))
                    {
                        // A failing expression leaves the dialog open with the error tooltip
                        // already shown.
                        if (!ExpressionCheck(TextBoxes[1].Value))
                        {
                            return;
                        }
                    }
                    var page = Definition.Pages[Definition.Pcurrent];
                    page.PageElements[page.Current_Num].Field_Statistical = TextBoxes[0].Value;
                    page.PageElements[page.Current_Num].Field_Calculate = TextBoxes[1].Value;
                    // Starts at 1 (NUMBER) so that a stored index exists even if no check box is
                    // ticked.
                    int j = 1;
                    for (int i = 0; i < 5; i++)
                    {
                        if (CheckBox[i]._Select)
                        {
                            j = i;
                            break;
                        }
                    }
                    // Saves the ticked index. The expression branch below replaces it with 99.
                    page.PageElements[page.Current_Num].Field_Constraint = j;
                    if (!string.IsNullOrEmpty(TextBoxes[0].Value))
                    {
                        // The field mode wins when both boxes have text. For example, SUM on field
                        // amount writes [SUM"amount"].
                        R6_ControlValueBox.Controls_Set[7].Controls["fontInput_3"].Text = "[" + Select_Operation[j] + "\"" + TextBoxes[0].Value + "\"]";
                    }
                    else if(!string.IsNullOrEmpty(TextBoxes[1].Value))
                    {
                        // 99 marks expression mode, and the summary becomes [EXPRESSION"<text>"].
                        page.PageElements[page.Current_Num].Field_Constraint = 99;
                        R6_ControlValueBox.Controls_Set[7].Controls["fontInput_3"].Text = "[EXPRESSION\"" + TextBoxes[1].Value + "\"]";
                    }
                }
                // Reached after a successful save (tag 1) and for cancel (tag 2). Tag 0 never gets
                // here.
                Form_Calculate.Form_Close();
            }
        }
        /// <summary>
        /// The button's tag goes into Input_Flag before the shared DataField_Menu opens at the
        /// click point. This is how the menu's handler can tell which box it should fill.
        /// </summary>
        private void Expression_Click(object sender, MouseEventArgs e)
        {
            Control tcontrol = (Control)sender;
            Input_Flag=(int)tcontrol.Tag;
            R6_InitializeAuxMenu.DataField_Menu.Show(tcontrol.PointToScreen(e.Location));
        }
        /// <summary>
        /// Returns true without any check when the expression box is empty. Otherwise it checks
        /// every name in the expression, then the syntax, and shows a tooltip for the first problem
        /// it finds.
        /// </summary>
        private bool ExpressionCheck(string _expression)
        {
            if(!string.IsNullOrEmpty(TextBoxes[1].Value))
            {
                // Spaces are removed, and the text is split on the operators and parentheses. For
                // example, "(price + 2)*qty/4" gives the tokens price, 2, qty and 4.
                string[] tokens = _expression.Replace(" ", "").Split(new[] { '+', '-', '*', '/', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < tokens.Length; i++)
                {
                    // Tokens that read as plain numbers, such as 2 or 3.5, are skipped. Every
                    // other token must be a field name.
                    if (!System.Text.RegularExpressions.Regex.IsMatch(tokens[i], @"^[+-]?\d*[.]?\d*$"))
                    {
                        // The lookup compares with ==, so a name matches only with exactly the
                        // same case. The first field with that name is used.
                        var dataField = Definition.Pages[Definition.Pcurrent].Data_Fields.Where(f => f.Field_Name == tokens[i]).FirstOrDefault();
                        if (dataField == null)
                        {
                            TooltipTool.ShowTooltip(conextTextBtn[0].label, ToolTips_Test, "字段 \"" + tokens[i] + "\" 不存在！", 2000);
                            return false;
                        }
                        // The accepted type names depend on the page's link type. For any link
                        // type not listed below, the flag stays true and the type is not checked.
                        bool flag = true;
                        if (Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.SqlServer)
                        {
                            if (!dataField.Field_Type.Equals("int", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("decimal", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("float", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("smallint", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("bigint", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("tinyint", StringComparison.OrdinalIgnoreCase))
                            {
                                flag = false;
                            }
                        }
                        else if (Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.ACCESS)
                        {
                            // For ACCESS, only the provider type names DBTYPE_I4 and
                            // DBTYPE_NUMERIC count as numeric.
                            if (!dataField.Field_Type.Equals("DBTYPE_I4", StringComparison.OrdinalIgnoreCase) && !dataField.Field_Type.Equals("DBTYPE_NUMERIC", StringComparison.OrdinalIgnoreCase))
                            {
                                flag = false;
                            }
                        }
                        else if (Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.SQLite)
                        {
                            if (!dataField.Field_Type.Equals("integer", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("real", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("smallint", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("decimal", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("float", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("double", StringComparison.OrdinalIgnoreCase))
                            {
                                flag = false;
                            }
                        }
                        else if (Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type == LinkType.MySQL)
                        {
                            if (!dataField.Field_Type.Equals("INT", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("DECIMAL", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("FLOAT", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("SMALLINT", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("BIGINT", StringComparison.OrdinalIgnoreCase) &&
                                !dataField.Field_Type.Equals("TINYINT", StringComparison.OrdinalIgnoreCase))
                            {
                                flag = false;
                            }
                        }
                        // The first non-numeric field stops the check, and any later tokens are
                        // not looked at.
                        if (!flag) 
                        {
                            TooltipTool.ShowTooltip(conextTextBtn[0].label, ToolTips_Test, "字段 \"" + tokens[i] + "\" 必须为数字类型！", 2000);
                            return false;
                        }
                    }
                }
                // With each field read as 1, the parser refuses unbalanced parentheses and
                // operators that follow one another.
                try { new System.Data.DataTable().Compute(System.Text.RegularExpressions.Regex.Replace(_expression, @"[^+\-*/()\s.\d]+", "1"), null); }
                catch (System.Data.SyntaxErrorException)
                {
                    // Only a syntax error from Compute is reported as a badly formed expression.
                    TooltipTool.ShowTooltip(conextTextBtn[0].label, ToolTips_Test, "字段运算表达式格式错误！", 2000);
                    return false;
                }
                catch { }
                // Any other exception from Compute is caught above and also ends here, so such
                // expressions are reported as correct.
                TooltipTool.ShowTooltip(conextTextBtn[0].label, ToolTips_Test, "字段运算表达式正确！", 2000);
            }
            // Valid expressions, and an empty expression box, both return true.
            return true;
        }
    }
}
