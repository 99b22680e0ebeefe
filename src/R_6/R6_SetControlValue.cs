/*
 * Loads the current page element's stored settings into the settings panel for its type. SetValue
 * picks that panel from R6_ControlValueBox.Controls_Set by the element's control type. It then
 * fills child controls looked up by name: alignment and font-style marks, font text, color box,
 * text direction, image options, shape choice and barcode fields, each group only for the types
 * that carry it. Set_CheckBox draws the label-based marks used by the alignment and font-style
 * groups. Each named child must exist on that panel, because every lookup result is cast or used
 * directly.
 */
using solteLix;

using System;
using System.Drawing;
using System.Windows.Forms;

namespace R_6
{
    public class R6_SetControlValue
    {
        /// <summary>
        /// Checked shows a tick in dark red, 3 pixels below point; unchecked shows a block glyph
        /// exactly at point in light gray. Both states take the same point, so a caller passes the
        /// unchecked position either way.
        /// </summary>
        private static void Set_CheckBox(Label obj, Point point, bool stat)
        {
            if (stat)
            {
                obj.Text = "✓";
                obj.Location = new Point(point.X, point.Y + 3);
                obj.ForeColor = Color.FromArgb(162, 37, 13);
            }
            else
            {
                obj.Text = "▄";
                obj.Location = point;
                obj.ForeColor = Color.FromArgb(213, 213, 213);
            }
        }
        public static void SetValue()
        {
            // Reads the element at Current_Num of the page at Pcurrent; both indices must be
            // valid.
            Definition.PageElement myElement = Definition.Pages[Definition.Pcurrent].PageElements[Definition.Pages[Definition.Pcurrent].Current_Num];
            // Controls_Set is indexed by the numeric control type, so each type has its own panel.
            Control.ControlCollection parentControl = R6_ControlValueBox.Controls_Set[(int)myElement.ControlType].Controls;

            if (myElement.ControlType == ControlType.Control_Text ||
                myElement.ControlType == ControlType.Control_Image ||
                myElement.ControlType == ControlType.Control_Field ||
                myElement.ControlType == ControlType.Control_PgCode ||
                myElement.ControlType == ControlType.Coltrol_Calculate)
            {
                // All six alignment marks are cleared first, then each keyword found in
                // Field_Align sets its own mark, so several marks can be checked at once.
                for (int i = 0; i < 6; i++)
                {
                    Set_CheckBox((Label)parentControl["alignment_" + i], new Point(R6_ControlValueBox.alignment_point[i], 6), false);
                }

                if (myElement.Field_Align.Contains("Left"))
                {
                    Set_CheckBox((Label)parentControl["alignment_0"], new Point(R6_ControlValueBox.alignment_point[0], 6), true);
                }

                if (myElement.Field_Align.Contains("Right"))
                {
                    Set_CheckBox((Label)parentControl["alignment_1"], new Point(R6_ControlValueBox.alignment_point[1], 6), true);
                }

                if (myElement.Field_Align.Contains("Top"))
                {
                    Set_CheckBox((Label)parentControl["alignment_2"], new Point(R6_ControlValueBox.alignment_point[2], 6), true);
                }

                if (myElement.Field_Align.Contains("Bottom"))
                {
                    Set_CheckBox((Label)parentControl["alignment_3"], new Point(R6_ControlValueBox.alignment_point[3], 6), true);
                }

                if (myElement.Field_Align.Contains("Middle"))
                {
                    Set_CheckBox((Label)parentControl["alignment_4"], new Point(R6_ControlValueBox.alignment_point[4], 6), true);
                }

                if (myElement.Field_Align.Contains("Vertical"))
                {
                    Set_CheckBox((Label)parentControl["alignment_5"], new Point(R6_ControlValueBox.alignment_point[5], 6), true);
                }
            }

            if (myElement.ControlType == ControlType.Control_Text ||
                myElement.ControlType == ControlType.Control_Field ||
                myElement.ControlType == ControlType.Control_PgCode ||
                myElement.ControlType == ControlType.Coltrol_Calculate)
            {
                parentControl["fontInput_0"].Text = myElement.Field_TextFont;
                parentControl["fontInput_1"].Text = myElement.Field_TextFontSize.ToString();

                // The x positions 300, 347 and 394 from 300 + i*47 must match the explicit points
                // used below when marking, or a checked mark lands at a different spot.
                for (int i = 0; i < 3; i++)
                {
                    Set_CheckBox((Label)parentControl["fonttype_" + i], new Point(300 + i * 47, 34), false);
                }

                // The style's ToString text is searched for each name, so a value whose text
                // contains both Bold and Italic marks both.
                if (myElement.Field_TextFontStyle.ToString().Contains("Bold"))
                {
                    Set_CheckBox((Label)parentControl["fonttype_0"], new Point(300, 34), true);
                }

                if (myElement.Field_TextFontStyle.ToString().Contains("Italic"))
                {
                    Set_CheckBox((Label)parentControl["fonttype_1"], new Point(300 + 47, 34), true);
                }

                if (myElement.Field_TextFontStyle.ToString().Contains("Underline"))
                {
                    Set_CheckBox((Label)parentControl["fonttype_2"], new Point(300 + 94, 34), true);
                }

                // The color box name carries the numeric type; for example, type value 3 looks up
                // colorbox_3.
                parentControl["colorbox_" + ((int)myElement.ControlType).ToString()].BackColor = myElement.Field_ControlColor;


                // Field_TextDirection 1 and 2 map to the two direction labels; any other value
                // shows the default first label.
                string _direction = "无";
                if (myElement.Field_TextDirection == 1)
                {
                    _direction = "左右";
                }
                else if (myElement.Field_TextDirection == 2)
                {
                    _direction = "右左";
                }
                parentControl["fontInput_2"].Text = _direction;
                parentControl["fontInput_3"].Text = myElement.Field_Text;
            }

            if (myElement.ControlType == ControlType.Control_Image)
            {
                // The two image options are both cleared, then Field_ImgZoom 0 picks the first and
                // any other value picks the second.
                for (int i = 0; i < 2; i++)
                {
                    R6_ControlValueBox.Pic_Check[i].Set(false);
                }

                if (myElement.Field_ImgZoom == 0)
                {
                    R6_ControlValueBox.Pic_Check[0].Set(true);
                }
                else
                {
                    R6_ControlValueBox.Pic_Check[1].Set(true);
                }

                parentControl["imageinput"].Text = myElement.Field_ImgPath;
            }

            // 图形控件
            if (myElement.ControlType == ControlType.Control_Shap)
            {
                // Field_Shape indexes the 20 shape checks, so it must lie between 0 and 19.
                for (int i = 0; i < 20; i++)
                {
                    R6_ControlValueBox.Shapebox_Check[i].Set(false);
                }

                R6_ControlValueBox.Shapebox_Check[myElement.Field_Shape].Set(true);
                parentControl["colorbox_" + ((int)myElement.ControlType).ToString()].BackColor = myElement.Field_ControlColor;
            }

            if (myElement.ControlType == ControlType.Control_Dimension || myElement.ControlType == ControlType.Control_QrCode)
            {
                // QrCode 功能
                if (myElement.ControlType == ControlType.Control_QrCode)
                {
                    // Only QR codes have the icon path and region inputs; both barcode kinds share
                    // the value and color inputs.
                    parentControl["CodeInput_Icon"].Text = myElement.BarCode_IconPath;
                    parentControl["CodeInput_Height"].Text = myElement.BarCode_IconRegion;
                }

                // The value box is made read-only when BarCode_Isdata is true.
                parentControl["CodeInput_Value"].Text = myElement.BarCode_Text;
                (parentControl["CodeInput_Value"] as TextBox).ReadOnly = myElement.BarCode_Isdata;
                // Barcode types take their swatch color from BarCode_Color, while the other types
                // use Field_ControlColor.
                parentControl["colorbox_" + ((int)myElement.ControlType).ToString()].BackColor = myElement.BarCode_Color;
            }
        }
    }
}
