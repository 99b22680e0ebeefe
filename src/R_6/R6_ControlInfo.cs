/*
 * Builds a 220-pixel-wide information panel on the left of the control settings box, then fills it
 * from the selected element of the current page. Initialize must run first, because the other two
 * methods write into the static image and labels it creates. Info_SelectControlType shows the
 * element's type name, its Id and its icon, and passes the control type to
 * R6_ControlValueBox.Set_ControlValue. Info_SelectControlPoint writes the element's size and
 * position into the labels and into four inputs on the value-box panel for that type. Both methods
 * read Definition.Pages[Definition.Pcurrent] and fall back to a blank display when that page has
 * no elements.
 */
using solteLix;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace R_6
{
    /// <summary>
    /// 控件信息框
    /// </summary>
    public class R6_ControlInfo
    {
        /// <summary>
        /// 图标
        /// </summary>
        public static PictureBoxEx control_image;

        /// <summary>
        /// 基础信息 - 标题信息
        /// </summary>
        public static ConextLabel basic_info;

        /// <summary>
        /// 基础信息 - 范围
        /// </summary>
        public static ConextLabel basic_area;

        /// <summary>
        /// 基础信息 - 位置
        /// </summary>
        public static ConextLabel basic_point;

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Initialize()
        {
            PanelEx controlInfo_Box = new PanelEx();
            controlInfo_Box.Dock = DockStyle.Left;
            controlInfo_Box.Width = 220;
            controlInfo_Box.BackColor = Color.Transparent;

            R6_DrawObject.Line(controlInfo_Box, DockStyle.Top);

            // The icon starts as the mouse resource. Info_SelectControlType swaps in the element's
            // icon and puts the mouse image back when the page is empty.
            control_image = new PictureBoxEx();
            control_image.Size = new Size(20, 20);
            control_image.Location = new Point(5, 5);
            control_image.Image = R_6.Resource.mouse;
            control_image.BackColor = Color.Transparent;

            controlInfo_Box.Controls.Add(control_image);

            // The value labels start with empty text. The title sits at x 28, and the range and
            // position values sit at x 50, to the right of their captions at x 10. The three rows
            // are at y 6, 25 and 43.
            basic_info = new ConextLabel();
            basic_info.foreColor = Color.FromArgb(125, 125, 125);
            basic_info.Put(controlInfo_Box, "", new Point(28, 6));

            basic_area = new ConextLabel();
            basic_area.foreColor = Color.FromArgb(125, 125, 125);
            basic_area.Put(controlInfo_Box, "", new Point(50, 25));

            basic_point = new ConextLabel();
            basic_point.foreColor = Color.FromArgb(125, 125, 125);
            basic_point.Put(controlInfo_Box, "", new Point(50, 43));

            // The caption labels stay local because their text never changes. Only the value
            // labels are kept in fields so they can be rewritten.
            ConextLabel areaLatter = new ConextLabel();
            areaLatter.foreColor = Color.FromArgb(125, 125, 125);
            areaLatter.Put(controlInfo_Box, "范围：", new Point(10, 25));

            ConextLabel pointLatter = new ConextLabel();
            pointLatter.foreColor = Color.FromArgb(125, 125, 125);
            pointLatter.Put(controlInfo_Box, "位置：", new Point(10, 43));

            ConextSpear infoSpear = new ConextSpear();
            infoSpear.Put(controlInfo_Box, 50, new Point(210, 8), Direction.Portait, "");

            basic_area = new ConextLabel();
            basic_area.foreColor = Color.FromArgb(125, 125, 125);
            basic_area.Put(controlInfo_Box, "", new Point(50, 25));

            basic_point = new ConextLabel();
            basic_point.foreColor = Color.FromArgb(125, 125, 125);
            basic_point.Put(controlInfo_Box, "", new Point(50, 43));

            ConextSpear infoSpear2 = new ConextSpear();
            infoSpear2.Put(controlInfo_Box, 50, new Point(210, 8), Direction.Portait, "");

            //加载到主框内
            R6_Initialize.controlSet_Box.Controls.Add(controlInfo_Box);
        }

        /// <summary>
        /// 控件类型
        /// </summary>
        public static void Info_SelectControlType()
        {
            // The element at Current_Num is read only when the current page has at least one
            // element.
            if (Definition.Pages[Definition.Pcurrent].PageElements.Count > 0)
            {
                // The Id is split on spaces, and its first two pieces are shown. An Id of "a b c"
                // shows as "TypeName - a b". An Id with no space leaves a single piece, so
                // idSplit[1] throws IndexOutOfRangeException.
                string[] idSplit = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].Id.Split(new char[] { ' ' });
                // ControlType cast to int indexes both Control_Str and element_icon, so both
                // arrays must follow the order of the ControlType values.
                basic_info.Word = (Definition.Control_Str[(int)Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].ControlType]) + " - " + idSplit[0] + " " + idSplit[1];
                control_image.Image = Definition.element_icon[(int)Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].ControlType];

                R6_ControlValueBox.Set_ControlValue(Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num].ControlType);
            }
            else
            {
                // On an empty page the title is cleared, the icon is reset and the value panels
                // are hidden.
                basic_info.Label.Text = null;
                control_image.Image = R_6.Resource.mouse;

                // The count is fixed at 8, so Controls_Set must hold at least eight panels.
                for (int i = 0; i < 8; i++)
                {
                    R6_ControlValueBox.Controls_Set[i].Visible = false;
                }
            }
        }

        /// <summary>
        /// 获取控件数据
        /// </summary>
        public static void Info_SelectControlPoint()
        {
            if (Definition.Pages[Definition.Pcurrent].PageElements.Count > 0)
            {
                Definition.PageElement element = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num];
                // For a Region 100 wide and 40 high at (30, 60), this gives "w - 100, h - 40" and
                // "x - 30, y - 60".
                basic_area.Word = "w - " + (element.Region.Width) + ", h - " + (element.Region.Height);
                basic_point.Word = "x - " + (element.Region.Left) + ", y - " + (element.Region.Top);

                // The panel is picked by the ControlType index. Its inputs communalInput_0 to
                // communalInput_3 receive width, height, left and top, in that order.
                // Controls[name] yields null when no child has that name, so every type's panel
                // needs all four inputs.
                R6_ControlValueBox.Controls_Set[(int)element.ControlType].Controls["communalInput_0"].Text = element.Region.Width.ToString();
                R6_ControlValueBox.Controls_Set[(int)element.ControlType].Controls["communalInput_1"].Text = element.Region.Height.ToString();
                R6_ControlValueBox.Controls_Set[(int)element.ControlType].Controls["communalInput_2"].Text = element.Region.Left.ToString();
                R6_ControlValueBox.Controls_Set[(int)element.ControlType].Controls["communalInput_3"].Text = element.Region.Top.ToString();
            }
            else
            {
                // Both value labels are set to null when the page has no elements.
                basic_area.Word = null;
                basic_point.Word = null;
            }
        }
    }
}
