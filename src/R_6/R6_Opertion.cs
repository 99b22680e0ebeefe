/*
 * Static editing operations for the report designer, all working on shared state in Definition:
 * the page list Pages, the current page index Pcurrent, and each page's PageElements list with its
 * selected index Current_Num. Most edits change the current page's elements, update the page's
 * tree through R6_PageListManage, refresh the info panels and toolbar, invalidate the design panel
 * and set ReportChange_Flag. Undo works through Record, which stores a snapshot of the page in the
 * shared option_Records list tagged with the page Id; the page's Record_Num is its cursor, which
 * Cancel_Record and Redo_Record move and Set_RecordValue restores from. Copy and paste of elements
 * and pages go through the buffers Definition.Copy_Element and Definition.Copy_Page, filled field
 * by field by Set_ObjValue. Callers redraw the old element unselected with
 * Set_ControlSelectState(0) before changing Current_Num and call it with 1 afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

namespace R_6
{
    /// <summary>
    /// Has no instance state; every member is static and reads or writes the shared fields in
    /// Definition.
    /// </summary>
    public class R6_Opertion
    {
        /// <summary>
        /// 新建报表
        /// </summary>
        public static void New_Report()
        {
            // Holds the result of the save prompt: -1 cancels, a positive value saves, and 0 falls
            // through to discarding the report.
            int RCode;
            //保存信息提示
            if (Definition.ReportChange_Flag)
            {
                // A 65 by 65 warning icon, drawn with the font-icon helper, shown on the left of
                // the prompt.
                Bitmap bitmap = new Bitmap(65, 65);
                solteLix.ConextDrawText drawText = new solteLix.ConextDrawText();
                drawText.DrawFontAwesome(bitmap, solteLix.ConextFontAwesome.Type.ExclamationTriangle, 65, Color.Salmon, new Point(), false);
                // Centres the 310 by 90 prompt on the main form: for a form at X 100 and 1000
                // wide, X = 100 + (1000 - 310) / 2 = 445, and Y is worked out the same way from
                // the height.
                RCode = new R6_MessageBox().Show(new Size(310, 90), new Point(Definition.FormPoint.X + ((Definition.FormSize.Width - 310) / 2), Definition.FormPoint.Y + ((Definition.FormSize.Height - 90) / 2)),
                    bitmap, new Point(10, 17), new Size(65, 65), "报表内容已改变，是否保存当前报表 ？", new Point(75, 35), Color.Black);
                // Cancel leaves the report exactly as it was.
                if (RCode == -1) return;
                // When the user chooses to save, the report is saved and the method returns
                // without clearing anything, so no new report is made in this call.
                if (RCode > 0)
                {
                    R6_Serializer.Save_Report();
                    return;
                }
            }
            //清除报表页
            for (int i = Definition.Pages.Count - 1; i > 0; i--)
            {
                Definition.Pcurrent = i;
                R6_PageListManage.Delete_reportPage(2);
            }
            //清除所有报表内的控件
            Delete_AllElement();
            //恢复报表页默认的设置
            Definition.Pages[Definition.Pcurrent].Paper_Type = 5;//A4
            // Index 5 is used in Paper_Pixel and Paper_Types as well, so those tables must stay in
            // line with the paper type numbering.
            Definition.Pages[Definition.Pcurrent].Paper_Direction = 0;//纵向
            // The paper size entry holds width and height joined by "×"; parsing fails with an
            // exception if either part is not a whole number.
            string[] p_type = Definition.Paper_Pixel[5].Split(new string[] { "×" }, StringSplitOptions.RemoveEmptyEntries);
            // The height is the paper's pixel height plus a fixed 13 + 126 = 139 pixels; the width
            // is used as given.
            Definition.Pages[Definition.Pcurrent].Paper_Area = new Size(
                int.Parse(p_type[0]),
                int.Parse(p_type[1]) + 13 + 126);
            // Runs before the page name is reset below, so the label is built from the page's old
            // name.
            R6_PageListManage.Paper_Attribute.Word = Definition.Pages[Definition.Pcurrent].Name + ", " + Definition.Paper_Types[5] + ",纵向";
            R6_PaperTypeBox.Set_Paper();
            Definition.Pages[Definition.Pcurrent].Name = "报表页 - 1";
            ((solteLix.TreeViewEx)R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()]).Nodes[0].Text = "报表页 - 1";
            // The tab label is padded with two spaces on each side, matching the labels that
            // PasterPage creates.
            R6_Initialize.conextTab.setLabelText(Definition.Pcurrent, "  报表页 - 1  ");
            R6_PageListManage.Set_Name.Value = "报表页 - 1";
            //加载报表页连接
            Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type = LinkType.None; //无连接
            Definition.Pages[Definition.Pcurrent].Link_Set.Link_UserName = null;//用户名
            Definition.Pages[Definition.Pcurrent].Link_Set.Link_Pasword = null;//密码
            Definition.Pages[Definition.Pcurrent].Link_Set.Link_ConnectionIP = null;
            Definition.Pages[Definition.Pcurrent].Link_Set.Link_DataName = null;//数据库名或文件名
            Definition.Pages[Definition.Pcurrent].Link_Set.Link_Sql = null;//SQL语句
            Definition.Pages[Definition.Pcurrent].Link_Set.Link_Key = null;
            Definition.Pages[Definition.Pcurrent].Link_Set.MySQL_Port = "3306";//MYSQL端口
                                                                               //清除选择的数据库表
            Definition.Pages[Definition.Pcurrent].Data_TableNames.Clear();
            Definition.Pages[Definition.Pcurrent].Data_Fields.Clear();
            Definition.Pages[Definition.Pcurrent].TabName = null;

            Definition.Pages[Definition.Pcurrent].Pcode_Type = 0;//一维码
            // Clears the undo history of every page, not only the current one, because
            // option_Records is shared by all pages.
            Definition.Pages[Definition.Pcurrent].Record_Num = 0;//恢复历史记录
            Definition.option_Records.Clear();
            Definition.WebService_Flag = false;//清除连接远程服务
            Definition.Socket_Flag = false;
            // Must come after Delete_AllElement, which sets the flag back to true.
            Definition.ReportChange_Flag = false;

            // A new report gets a default file path, Report.rpt in the application's startup
            // folder.
            Definition.Report_Name = Application.StartupPath + "\\Report.rpt";
            R6_Initialize.Title_Label.Text = "✎ REPORT-FILE ✎ " + Definition.Report_Name
                + "    ✎ CREAT-TIME ✎ " + DateTime.Now.ToString() + "  ✎";
            // Highlights the page's tree item in light blue; PasterPage uses a near-white colour
            // for the page it leaves.
            R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()].BackColor = Color.FromArgb(229, 235, 255);
            R6_PageListManage.Display_ListInfo();
            R6_ControlInfo.Info_SelectControlType();
            R6_ControlInfo.Info_SelectControlPoint();
        }
        /// <summary>
        /// 删除当前报表内所有控件
        /// </summary>
        public static void Delete_AllElement()
        {
            // The snapshot is taken before clearing, so undo can bring the removed elements back.
            Record();//增加历史记录信息
            // The tree items are removed before the page's element list is cleared.
            R6_PageListManage.DeleteAllItem();
            Definition.Pages[Definition.Pcurrent].PageElements.Clear();
            Definition.Pages[Definition.Pcurrent].panel_DesignArea.Invalidate();

            R6_ControlInfo.Info_SelectControlPoint();
            R6_ControlInfo.Info_SelectControlType();
            R6_ToolBar.Set_MenuState();
            (R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()] as solteLix.TreeViewEx).Focus();
            Definition.ReportChange_Flag = true;
        }
        /// <summary>
        /// 设置控件只选状态
        /// </summary>
        /// <param name="_select">显示选择状态</param>
        public static void Set_ControlSelectState(int _select)
        {
            // Page_Face is used as a shared object, so changes made through Element land on the
            // page in Pages.
            Definition.Page_Face Element = Definition.Pages[Definition.Pcurrent];
            // A page with no elements has nothing to draw.
            if (Element.PageElements.Count == 0) return;
            // Rebuilds the stored image of the element at Current_Num, passing LinBox the
            // element's size, the select value, its control type as an int and its index. Only
            // that one element's image changes.
            Element.PageElements[Element.Current_Num].Control_Image = R6_DrawObject.LinBox(
                Element.PageElements[Element.Current_Num].Region.Width,
                Element.PageElements[Element.Current_Num].Region.Height,
                _select,
                (int)(Element.PageElements[Element.Current_Num].ControlType),
                Element.Current_Num);
        }
        /// <summary>
        /// 清除所有带有数据的控件
        /// </summary>
        public static void Delete_AllDataElement()
        {
            Definition.Page_Face Element = Definition.Pages[Definition.Pcurrent];
            // An empty page returns with nothing changed and ReportChange_Flag left as it was.
            if (Element.PageElements.Count == 0) return;
            // Counts field, calculated and QR code elements only to decide whether to go on; the
            // removal loop below uses a different test, based on BarCode_Isdata.
            int num = 0;
            for (int i = 0; i < Element.PageElements.Count; i++)
            {
                if (Element.PageElements[i].ControlType == ControlType.Control_Field ||
                    Element.PageElements[i].ControlType == ControlType.Coltrol_Calculate ||
                    Element.PageElements[i].ControlType == ControlType.Control_QrCode)
                {
                    num++;
                }
            }
            if (num == 0) return;
            // The current element is drawn unselected before the list changes, because Current_Num
            // will move.
            Set_ControlSelectState(0);
            // Walks backwards, so removing an element does not shift the indexes still to be
            // visited.
            for (int i = Element.PageElements.Count - 1; i > -1; i--)
            {
                if (Element.PageElements[i].ControlType == ControlType.Control_Field ||
                    Element.PageElements[i].ControlType == ControlType.Coltrol_Calculate ||
                    Element.PageElements[i].BarCode_Isdata)
                {
                    string Id = Element.PageElements[i].Id;
                    int band = Element.PageElements[i].Band;
                    // Removes the element object found at index i.
                    Definition.Pages[Definition.Pcurrent].PageElements.Remove(Definition.Pages[Definition.Pcurrent].PageElements[i]);
                    // Keeps Current_Num in range after each removal by pointing it at the last
                    // element: with 3 elements and index 1 removed, the count is 2 and Current_Num
                    // becomes 1. It becomes -1 when the list empties.
                    Element.Current_Num = Definition.Pages[Definition.Pcurrent].PageElements.Count - 1;
                    // The tree item is found by the element's Id and band, which are read before
                    // the removal.
                    R6_PageListManage.DeleteItem(Id, band);
                }
            }
            //剩余项目
            if (Definition.Pages[Definition.Pcurrent].PageElements.Count > 0)
            {
                // Shows the last remaining element as selected, since Current_Num now points to
                // it.
                Set_ControlSelectState(1);
            }
            else
            {
                (R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()] as solteLix.TreeViewEx).Focus();
            }
            R6_ControlInfo.Info_SelectControlPoint();
            R6_ControlInfo.Info_SelectControlType();
            Element.panel_DesignArea.Invalidate();
            R6_ToolBar.Set_MenuState();
            // Unlike Delete_AllElement and Delete_Element, no undo snapshot is taken here.
            Definition.ReportChange_Flag = true;
        }
        /// <summary>
        /// 清除绑定数据的条码
        /// </summary>
        public static void Delete_DataElement()
        {
            // Same flow as Delete_AllDataElement, but it only removes elements with BarCode_Isdata
            // set.
            Definition.Page_Face Element = Definition.Pages[Definition.Pcurrent];
            if (Element.PageElements.Count == 0) return;
            int num = 0;
            for (int i = 0; i < Element.PageElements.Count; i++)
            {
                if (Element.PageElements[i].BarCode_Isdata) num++;
            }
            // With no data-bound bar codes the method returns before any redraw or flag change.
            if (num == 0) return;
            Set_ControlSelectState(0);
            // Walks backwards, so a removal does not shift the indexes still to be visited.
            for (int i = Element.PageElements.Count - 1; i > -1; i--)
            {
                if (Element.PageElements[i].BarCode_Isdata)
                {
                    string Id = Element.PageElements[i].Id;
                    int band = Element.PageElements[i].Band;
                    Definition.Pages[Definition.Pcurrent].PageElements.Remove(Definition.Pages[Definition.Pcurrent].PageElements[i]);
                    // Current_Num follows the end of the list, so it stays a valid index, or
                    // becomes -1 once the list is empty.
                    Element.Current_Num = Definition.Pages[Definition.Pcurrent].PageElements.Count - 1;
                    R6_PageListManage.DeleteItem(Id, band);
                }
            }
            //剩余项目
            if (Definition.Pages[Definition.Pcurrent].PageElements.Count > 0)
            {
                // The last element becomes the selected one.
                Set_ControlSelectState(1);
            }
            else
            {
                (R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()] as solteLix.TreeViewEx).Focus();
            }
            R6_ControlInfo.Info_SelectControlPoint();
            R6_ControlInfo.Info_SelectControlType();
            Element.panel_DesignArea.Invalidate();
            R6_ToolBar.Set_MenuState();
            Definition.ReportChange_Flag = true;
        }
        /// <summary>
        /// 清除数据值
        /// </summary>
        public static void Delete_FieldValue()
        {
            // Clears the text of field and calculated elements but keeps every element in the
            // list.
            Definition.Page_Face Element = Definition.Pages[Definition.Pcurrent];
            if (Element.PageElements.Count == 0) return;
            // The count also takes in QR code and dimension elements, so a page with only those
            // passes the check even though none of their text is cleared.
            int num = 0;
            for (int i = 0; i < Element.PageElements.Count; i++)
            {
                if (Element.PageElements[i].ControlType == ControlType.Control_Field ||
                    Element.PageElements[i].ControlType == ControlType.Coltrol_Calculate ||
                    Element.PageElements[i].ControlType == ControlType.Control_QrCode ||
                    Element.PageElements[i].ControlType == ControlType.Control_Dimension) num++;
            }
            if (num == 0) return;
            Set_ControlSelectState(0);
            // Each cleared element is made current in turn and redrawn unselected, so its stored
            // image no longer shows the old text.
            for (int i = Element.PageElements.Count - 1; i > -1; i--)
            {
                if (Element.PageElements[i].ControlType == ControlType.Control_Field ||
                    Element.PageElements[i].ControlType == ControlType.Coltrol_Calculate)
                {
                    // Only the text value is cleared; the element's font, layout and other
                    // settings stay.
                    Element.PageElements[i].Field_Text = null;
                    // Current_Num ends at the lowest index cleared, because the loop runs
                    // backwards; if nothing was cleared it keeps its earlier value.
                    Element.Current_Num = i;
                    Set_ControlSelectState(0);
                }
            }
            //剩余项目
            if (Definition.Pages[Definition.Pcurrent].PageElements.Count > 0)
            {
                // Marks the element at Current_Num as selected.
                Set_ControlSelectState(1);
                R6_ControlInfo.Info_SelectControlPoint();
                R6_ControlInfo.Info_SelectControlType();
            }
            else
            {
                (R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()] as solteLix.TreeViewEx).Focus();
            }
            Definition.Pages[Definition.Pcurrent].panel_DesignArea.Invalidate();
            // Runs after the elements are changed, so it works on the cleared text.
            R6_SetControlValue.SetValue();
            Definition.ReportChange_Flag = true;
        }
        /// <summary>
        /// 删除控件
        /// </summary>
        public static void Delete_Element()
        {
            // The snapshot is taken before the removal, so undo can restore the element.
            Record();//增加历史记录信息
            Definition.Page_Face Element = Definition.Pages[Definition.Pcurrent];
            // Id and band are read first because the tree item is found by them after the element
            // is gone. The page must have at least one element and a valid Current_Num.
            string Id = Element.PageElements[Element.Current_Num].Id;
            int band = Element.PageElements[Element.Current_Num].Band;
            Definition.Pages[Definition.Pcurrent].PageElements.Remove(Definition.Pages[Definition.Pcurrent].PageElements[Element.Current_Num]);

            // After a delete the last element in the list becomes current, not the one next to the
            // deleted element.
            Element.Current_Num = Definition.Pages[Definition.Pcurrent].PageElements.Count - 1;
            R6_PageListManage.DeleteItem(Id, band);
            if (Definition.Pages[Definition.Pcurrent].PageElements.Count > 0)
            {
                Set_ControlSelectState(1);
                // Brings the tree selection in line with the new current element.
                R6_PageListManage.SelectItem(
                    Element.PageElements[Element.Current_Num].Id,
                    Element.PageElements[Element.Current_Num].Band);
            }
            else
            {
                (R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()] as solteLix.TreeViewEx).Focus();
            }
            R6_ControlInfo.Info_SelectControlPoint();
            R6_ControlInfo.Info_SelectControlType();
            Element.panel_DesignArea.Invalidate();
            R6_ToolBar.Set_MenuState();
            Definition.ReportChange_Flag = true;
        }
        /// <summary>
        /// 拷贝控件
        /// </summary>
        public static void CopyElement()
        {
            // Copies the current element into the shared Copy_Element buffer, which must already
            // exist; later pastes copy from that buffer.
            int num = Definition.Pages[Definition.Pcurrent].Current_Num;
            // Set_ObjValue also sets the source element's Field_ImgZoom to 1.
            Set_ObjValue(Definition.Copy_Element, Definition.Pages[Definition.Pcurrent].PageElements[num]);
            //设置菜单使能
            R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 8, true);
            R6_InitializeAuxMenu.Band_Menu.Items[3].Enabled = true;
            R6_InitializeAuxMenu.Control_Menu.Items[2].Enabled = true;
            // PasterElement does nothing until this flag is set.
            Definition.CopyElement_Flag = true;
        }
        /// <summary>
        /// 粘贴控件
        /// </summary>
        public static void PasterElement()
        {
            // Nothing has been copied yet.
            if (!Definition.CopyElement_Flag) return;
            Definition.Page_Face Element = Definition.Pages[Definition.Pcurrent];
            // Data-bound elements (bar codes with data, calculated and field elements) are not
            // pasted onto a page that has no table name.
            if (string.IsNullOrEmpty(Element.TabName) &&
                (Definition.Copy_Element.BarCode_Isdata ||
                Definition.Copy_Element.ControlType == ControlType.Coltrol_Calculate ||
                Definition.Copy_Element.ControlType == ControlType.Control_Field)) return;
            int num = Element.PageElements.Count;
            // The paste is refused when the band's height minus 42 is under 14: a band 50 high
            // gives 8 and is refused, one 60 high gives 18 and is accepted.
            if (Element.Band_Objects[Definition.Band_Flag].Region.Height - 42 < 14)//14是最下端的空白高度
            {
                return;
            }
            // On an empty page a snapshot is also taken before the add, so undo can go back to the
            // page without the pasted element.
            if (num < 1)
            {
                Record();
            }
            if (Element.PageElements.Count > 0)
            {
                // Draws the old current element unselected before Current_Num moves to the new
                // one.
                Set_ControlSelectState(0);
            }
            // The list count is the index the new element gets from Add below.
            Element.Current_Num = num;
            Definition.PageElement p_Object = new Definition.PageElement();
            // A new element object is filled from the buffer, so later pastes do not share an
            // object with this one.
            Set_ObjValue(p_Object, Definition.Copy_Element);

            // The pasted size is clamped to the band: for a band 600 wide and 100 high and a copy
            // of 700 by 80, the width becomes 600 and the height min(100 - 42, 80) = 58.
            int eWidth = Element.Band_Objects[Definition.Band_Flag].Region.Width < p_Object.Region.Width ? Element.Band_Objects[Definition.Band_Flag].Region.Width : p_Object.Region.Width;
            int eHeight = Element.Band_Objects[Definition.Band_Flag].Region.Height - 42 < p_Object.Region.Height ? Element.Band_Objects[Definition.Band_Flag].Region.Height - 42 : p_Object.Region.Height;
            p_Object.Band = Definition.Band_Flag;
            // A new Id is made from the current time and a GUID, so the pasted element does not
            // take the copied element's Id.
            p_Object.Id = DateTime.Now.ToString() + " " + Definition.Get_Guid();
            // The paste is placed at the left edge, 20 pixels below the top of the selected band.
            p_Object.Region = new Rectangle(
                0,
                Element.Band_Objects[Definition.Band_Flag].Region.Top + 20,
                eWidth, eHeight);
            // Data-bound pastes lose their text and bar code values.
            if (p_Object.BarCode_Isdata ||
                p_Object.ControlType == ControlType.Coltrol_Calculate ||
                p_Object.ControlType == ControlType.Control_Field)
            {
                p_Object.BarCode_Text = null;
                p_Object.Field_Text = null;
            }
            Definition.Pages[Definition.Pcurrent].PageElements.Add(p_Object);

            Set_ControlSelectState(1);
            Definition.Pages[Definition.Pcurrent].panel_DesignArea.Invalidate();
            // The snapshot after the add lets redo bring the pasted element back after an undo.
            Record();//增加历史记录信息
            // The tree item is added with the band and control type of the buffer.
            R6_PageListManage.AddItem(Definition.Band_Flag, (int)Definition.Copy_Element.ControlType);

            R6_ControlValueBox.Set_ControlValue(Definition.Select_Elements);
            R6_ControlInfo.Info_SelectControlType();
            R6_ControlInfo.Info_SelectControlPoint();
            R6_SetControlValue.SetValue();
            R6_ToolBar.Set_MenuState();
            Definition.ReportChange_Flag = true;
        }
        /// <summary>
        /// 剪贴控件
        /// </summary>
        public static void CutElement()
        {
            // The copy has to come first, because Delete_Element removes the element at
            // Current_Num that the copy reads.
            CopyElement();
            Delete_Element();
        }
        /// <summary>
        /// 设置操作记录
        /// </summary>
        public static void Record()
        {
            // Builds an undo snapshot of the current page and puts it in the shared history at
            // this page's cursor.
            Definition.Page_Face Element = Definition.Pages[Definition.Pcurrent];
            // The record keeps paper settings, the selected index and Pcode_Type, but not the
            // page's name, connection or table.
            Definition.OptionRecord record = new Definition.OptionRecord
            {
                Page_Id = Element.Id,
                Paper_Type = Element.Paper_Type,
                Paper_Direction = Element.Paper_Direction,
                Paper_Area = Element.Paper_Area,
                Paper_Margin = Element.Paper_Margin,
                Paper_Custom = Element.Paper_Custom,
                Current_Num = Element.Current_Num,
                Pcode_Type = Element.Pcode_Type
            };
            // Three bands are always copied, so Band_Objects must hold at least three entries.
            for (int i = 0; i < 3; i++)
            {
                // New band objects are made, so later changes to the page's band objects do not
                // reach the record.
                Definition.BandObject bandObject = new Definition.BandObject
                {
                    Band = Element.Band_Objects[i].Band,
                    Region = Element.Band_Objects[i].Region,
                    BandImage = Element.Band_Objects[i].BandImage,
                    DraggingPoint = Element.Band_Objects[i].DraggingPoint
                };
                record.Band_Objects.Add(bandObject);
            }
            for (int i = 0; i < Element.PageElements.Count; i++)
            {
                // Each element is copied into a new object through Set_ObjValue.
                Definition.PageElement p_Object = new Definition.PageElement();
                Set_ObjValue(p_Object, Element.PageElements[i]);
                record.PageElements.Add(p_Object);
            }
            // OR holds this page's records in their order in the shared list.
            List<Definition.OptionRecord> OR = Definition.option_Records.Where(d => d.Page_Id == Element.Id).ToList();
            // r_count is the index of this page's last record, or 0 when it has none.
            int r_count = OR.Count - 1 < 0 ? 0 : OR.Count - 1;
            // When the cursor is on the last record (or there are none), the record is appended
            // and the cursor becomes its index: with 3 records and cursor 2, Record_Num becomes 3.
            // For the first record, 0 records and cursor 0 give Record_Num 0.
            if (Element.Record_Num == r_count)
            {
                Element.Record_Num = OR.Count;
                Definition.option_Records.Add(record);
            }
            else
            {
                // After an undo the cursor is behind the last record: with 5 records and cursor 1,
                // Record_Num becomes 2. The later records are kept, not removed.
                Element.Record_Num++;
                // option_Records holds every page's records, while Record_Num counts only this
                // page's, so the record goes in right after this page's record at the cursor.
                Definition.option_Records.Insert(Definition.option_Records.IndexOf(OR[Element.Record_Num - 1]) + 1, record);
            }
            R6_ToolBar.Set_MenuState();
            //菜单设置状态
            if (Definition.option_Records.Count > 1)
            {
                R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 10, true);
                R6_InitializeAuxMenu.Control_Menu.Items[5].Enabled = true;
            }
            // Saves the current enabled state of the undo and redo toolbar items into this page's
            // own flags.
            Element.Record_Enable[0] = R6_ToolBar.menu_Item[1].menuEnable[10];
            Element.Record_Enable[1] = R6_ToolBar.menu_Item[1].menuEnable[11];
        }
        /// <summary>
        /// 撤销记录
        /// </summary>
        public static void Cancel_Record()
        {
            // The page's tree is disabled while a record is restored and enabled again on both
            // paths.
            solteLix.TreeViewEx treeView1 = R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()] as solteLix.TreeViewEx;
            treeView1.Enabled = false;
            // Undo goes to the record before the cursor.
            int num = Definition.Pages[Definition.Pcurrent].Record_Num - 1;
            // Record 0 is never restored by undo: with Record_Num 1, num is 0 and undo is only
            // turned off, leaving the page and cursor as they are.
            if (num < 1)
            {
                R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 10, false);
                R6_InitializeAuxMenu.Control_Menu.Items[5].Enabled = false;
                Definition.Pages[Definition.Pcurrent].Record_Enable[0] = false;
                treeView1.Enabled = true;
                treeView1.Focus();
                treeView1.SelectedNode = treeView1.Nodes[0];
            }
            else
            {
                // After a successful undo both undo and redo are enabled, in the toolbar, the
                // control menu and the page's flags.
                R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 10, true);
                R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 11, true);
                R6_InitializeAuxMenu.Control_Menu.Items[5].Enabled = true;
                R6_InitializeAuxMenu.Control_Menu.Items[6].Enabled = true;
                Definition.Pages[Definition.Pcurrent].Record_Enable[0] = true;
                Definition.Pages[Definition.Pcurrent].Record_Enable[1] = true;
                Set_RecordValue(num);
                treeView1.Focus();
                treeView1.Enabled = true;
            }
        }
        /// <summary>
        /// 重做记录
        /// </summary>
        public static void Redo_Record()
        {
            solteLix.TreeViewEx treeView1 = R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()] as solteLix.TreeViewEx;
            treeView1.Enabled = false;
            // Redo goes to the record after the cursor.
            int num = Definition.Pages[Definition.Pcurrent].Record_Num + 1;

            // No redo past this page's last record: with 4 records and Record_Num 3, num 4 is
            // above 3, so redo is turned off and nothing is restored.
            if (num > Definition.option_Records.Where(d => d.Page_Id == Definition.Pages[Definition.Pcurrent].Id).Count() - 1)
            {
                R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 11, false);
                R6_InitializeAuxMenu.Control_Menu.Items[6].Enabled = false;
                Definition.Pages[Definition.Pcurrent].Record_Enable[1] = false;
                treeView1.Enabled = true;
                treeView1.Focus();
                treeView1.SelectedNode = treeView1.Nodes[0];
            }
            else
            {
                // After a redo both undo and redo are enabled.
                R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 10, true);
                R6_ToolBar.menu_Item[1].SetItemEnable(R6_ToolBar.toolBar[1], 11, true);
                R6_InitializeAuxMenu.Control_Menu.Items[5].Enabled = true;
                R6_InitializeAuxMenu.Control_Menu.Items[6].Enabled = true;
                Definition.Pages[Definition.Pcurrent].Record_Enable[0] = true;
                Definition.Pages[Definition.Pcurrent].Record_Enable[1] = true;
                Set_RecordValue(num);
                treeView1.Focus();
                treeView1.Enabled = true;
            }
        }
        /// <summary>
        /// 设置相应的操作记录值
        /// </summary>
        /// <param name="num">编号</param>
        private static void Set_RecordValue(int num)
        {
            // Moves the cursor first; num must be a valid index into this page's records.
            Definition.Pages[Definition.Pcurrent].Record_Num = num;
            List<Definition.OptionRecord> OR = Definition.option_Records.Where(d => d.Page_Id == Definition.Pages[Definition.Pcurrent].Id).ToList();
            Definition.Page_Face Element = Definition.Pages[Definition.Pcurrent];
            // Restores from the page's num-th record, counting only this page's records in the
            // shared list.
            Definition.OptionRecord record = OR[num];
            Element.Id = record.Page_Id;
            Element.Paper_Type = record.Paper_Type;
            Element.Paper_Direction = record.Paper_Direction;
            Element.Paper_Area = record.Paper_Area;
            Element.Paper_Margin = record.Paper_Margin;
            Element.Paper_Custom = record.Paper_Custom;
            Element.Current_Num = record.Current_Num;
            Element.Pcode_Type = record.Pcode_Type;
            // The bands are rebuilt as new objects, so editing the page afterwards does not change
            // the stored record.
            Element.Band_Objects.Clear();
            for (int i = 0; i < 3; i++)
            {
                Definition.BandObject bandObject = new Definition.BandObject
                {
                    Band = record.Band_Objects[i].Band,
                    Region = record.Band_Objects[i].Region,
                    BandImage = record.Band_Objects[i].BandImage,
                    DraggingPoint = record.Band_Objects[i].DraggingPoint
                };
                Element.Band_Objects.Add(bandObject);
            }
            // The elements are replaced with new copies of the record's elements, leaving the
            // record untouched.
            Element.PageElements.Clear();
            for (int i = 0; i < record.PageElements.Count; i++)
            {
                Definition.PageElement p_Object = new Definition.PageElement();
                Set_ObjValue(p_Object, record.PageElements[i]);
                Element.PageElements.Add(p_Object);
                // Every element but the last is drawn unselected, and the last is drawn selected.
                int select = (i < record.PageElements.Count - 1) ? 0 : 1;
                // Current_Num ends on the last element, which replaces the record's Current_Num
                // restored above whenever the record has elements.
                Element.Current_Num = i;
                Set_ControlSelectState(select);
            }
            // Reapplies the restored paper settings and rearranges the page's list items.
            R6_PaperTypeBox.Set_Paper();
            R6_PageListManage.Item_Angement();
        }
        /// <summary>
        /// 复制对象成员
        /// </summary>
        /// <param name="destination">目的地</param>
        /// <param name="source">源</param>
        public static void Set_ObjValue(Definition.PageElement destination, Definition.PageElement source)
        {
            // Copies the listed members one by one; any member not listed here is not copied.
            destination.Primxy = source.Primxy;
            destination.Id = source.Id;
            destination.Band = source.Band;
            destination.Control_Image = source.Control_Image;
            destination.Region = source.Region;
            destination.DraggingPoint = source.DraggingPoint;
            destination.ControlType = source.ControlType;
            destination.Field_Img = source.Field_Img;
            // The chained assignment sets Field_ImgZoom to 1 on both the source and the
            // destination, so copying changes the source as well.
            destination.Field_ImgZoom = source.Field_ImgZoom = 1;//固定大小为1
            destination.Field_ImgPath = source.Field_ImgPath;
            destination.Field_Text = source.Field_Text;
            destination.Field_TextFont = source.Field_TextFont;
            destination.Field_TextFontSize = source.Field_TextFontSize;
            destination.Field_TextFontStyle = source.Field_TextFontStyle;
            destination.Field_TextDirection = source.Field_TextDirection;
            destination.Field_Constraint = source.Field_Constraint;
            destination.Field_Statistical = source.Field_Statistical;
            destination.Field_Calculate = source.Field_Calculate;
            destination.Field_Align = source.Field_Align;
            destination.Field_BoxLine = source.Field_BoxLine;
            destination.Field_LineColor = source.Field_LineColor;
            destination.Field_LineThickness = source.Field_LineThickness;
            destination.Field_LineType = source.Field_LineType;
            destination.Field_Shape = source.Field_Shape;
            destination.BarCode_Isdata = source.BarCode_Isdata;
            destination.BarCode_Color = source.BarCode_Color;
            destination.BarCode_Text = source.BarCode_Text;
            destination.BarCode_IconPath = source.BarCode_IconPath;
            destination.BarCode_IconRegion = source.BarCode_IconRegion;
            destination.Field_ControlColor = source.Field_ControlColor;
            destination.Field_BackColor = source.Field_BackColor;
            destination.Text_Effect = source.Text_Effect;
        }
        /// <summary>
        /// 往前移动
        /// </summary>
        public static void Swap_Before()
        {
            // Moves the current element back to the nearest earlier element of the same band,
            // swapping the two in the list.
            Definition.Page_Face Element = Definition.Pages[Definition.Pcurrent];
            R6_PageListManage.SelectItem(Element.PageElements[Element.Current_Num].Id, Element.PageElements[Element.Current_Num].Band);
            Definition.PageElement swap = Element.PageElements[Element.Current_Num];
            int Element_band = Element.PageElements[Element.Current_Num].Band;
            // Finds the element's position by Id; the swap below writes at Current_Num, so both
            // must refer to the same position.
            int index = Element.PageElements.FindIndex(d => d.Id == swap.Id);
            // Elements of other bands are skipped: in [A band 0, B band 1, C band 0] with C
            // current, B is passed over and C trades places with A, giving [C, B, A] and
            // Current_Num 0.
            for (int i = index - 1; i > -1; i--)
            {
                if (Element.PageElements[i].Band == Element_band)
                {
                    Element.PageElements[Element.Current_Num] = Element.PageElements[i];
                    Element.PageElements[i] = swap;
                    // The element now at i is the moved one, so its index is i.
                    index = Element.PageElements.FindIndex(d => d.Id == Element.PageElements[i].Id);
                    Element.Current_Num = index;
                    R6_PageListManage.SwapNode(1);
                    break;
                }
            }
            // When no earlier element of the band exists, nothing moves, yet the panel is still
            // redrawn and the report marked changed.
            Element.panel_DesignArea.Invalidate();
            R6_PageListManage.SelectItem(Element.PageElements[Element.Current_Num].Id, Element.PageElements[Element.Current_Num].Band);
            R6_ToolBar.Set_MenuState();
            Definition.ReportChange_Flag = true;
        }
        /// <summary>
        /// 往后移动
        /// </summary>
        public static void Swap_Next()
        {
            // Moves the current element forward past the nearest later element of the same band.
            Definition.Page_Face Element = Definition.Pages[Definition.Pcurrent];
            R6_PageListManage.SelectItem(Element.PageElements[Element.Current_Num].Id, Element.PageElements[Element.Current_Num].Band);
            Definition.PageElement swap = Element.PageElements[Element.Current_Num];
            int Element_band = Element.PageElements[Element.Current_Num].Band;
            int index = Element.PageElements.FindIndex(d => d.Id == swap.Id);
            // Looks forward for the first element with the same band; elements of other bands are
            // skipped.
            for (int i = index + 1; i < Element.PageElements.Count; i++)
            {
                if (Element.PageElements[i].Band == Element_band)
                {
                    Element.PageElements[Element.Current_Num] = Element.PageElements[i];
                    Element.PageElements[i] = swap;
                    // The moved element now sits at i, which becomes the current index.
                    index = Element.PageElements.FindIndex(d => d.Id == Element.PageElements[i].Id);
                    Element.Current_Num = index;
                    R6_PageListManage.SwapNode(0);
                    break;
                }
            }
            // Redraws and marks the report changed even when no later element of the band exists.
            Element.panel_DesignArea.Invalidate();
            R6_PageListManage.SelectItem(Element.PageElements[Element.Current_Num].Id, Element.PageElements[Element.Current_Num].Band);
            R6_ToolBar.Set_MenuState();
            Definition.ReportChange_Flag = true;
        }
        /// <summary>
        /// 移动到顶部
        /// </summary>
        public static void Swap_Top()
        {
            // Moves the current element to the front of the list whatever its band, unlike
            // Swap_Before.
            Definition.Page_Face Element = Definition.Pages[Definition.Pcurrent];
            R6_PageListManage.SelectItem(Element.PageElements[Element.Current_Num].Id, Element.PageElements[Element.Current_Num].Band);
            Definition.PageElement swap = Element.PageElements[Element.Current_Num];
            // Removing and inserting shifts the elements that were before it one place back.
            Element.PageElements.RemoveAt(Element.Current_Num);
            Element.PageElements.Insert(0, swap);
            Element.Current_Num = 0;
            Element.panel_DesignArea.Invalidate();
            // Then mirrors the move in the page's tree.
            R6_PageListManage.SwapNode(3);
            R6_PageListManage.SelectItem(Element.PageElements[Element.Current_Num].Id, Element.PageElements[Element.Current_Num].Band);
            R6_ToolBar.Set_MenuState();
            Definition.ReportChange_Flag = true;
        }
        /// <summary>
        /// 移到底部
        /// </summary>
        public static void Swap_Last()
        {
            // Moves the current element to the end of the list whatever its band.
            Definition.Page_Face Element = Definition.Pages[Definition.Pcurrent];
            R6_PageListManage.SelectItem(Element.PageElements[Element.Current_Num].Id, Element.PageElements[Element.Current_Num].Band);
            Definition.PageElement swap = Element.PageElements[Element.Current_Num];
            Element.PageElements.RemoveAt(Element.Current_Num);
            Element.PageElements.Add(swap);
            // The element is now last, so Current_Num points to the end.
            Element.Current_Num = Element.PageElements.Count - 1;
            Element.panel_DesignArea.Invalidate();
            R6_PageListManage.SwapNode(4);
            R6_PageListManage.SelectItem(Element.PageElements[Element.Current_Num].Id, Element.PageElements[Element.Current_Num].Band);
            R6_ToolBar.Set_MenuState();
            Definition.ReportChange_Flag = true;
        }
        /// <summary>
        /// 复制页
        /// </summary>
        public static void CopyPage()
        {
            // The current element is drawn unselected before copying, so the copied images have no
            // selection, and it is reselected at the end.
            Set_ControlSelectState(0);
            Definition.Copy_Page.Paper_Type = Definition.Pages[Definition.Pcurrent].Paper_Type;
            Definition.Copy_Page.Paper_Direction = Definition.Pages[Definition.Pcurrent].Paper_Direction;
            Definition.Copy_Page.Paper_Area = Definition.Pages[Definition.Pcurrent].Paper_Area;
            Definition.Copy_Page.Paper_Margin = Definition.Pages[Definition.Pcurrent].Paper_Margin;
            Definition.Copy_Page.Paper_Custom = Definition.Pages[Definition.Pcurrent].Paper_Custom;
            // The copy starts with its own cursor and selection at 0, not the source page's.
            Definition.Copy_Page.Current_Num = 0;
            //复制页连接
            Definition.Copy_Page.Link_Set.Link_Type = Definition.Pages[Definition.Pcurrent].Link_Set.Link_Type;
            Definition.Copy_Page.Link_Set.Link_UserName = Definition.Pages[Definition.Pcurrent].Link_Set.Link_UserName;//用户名
            Definition.Copy_Page.Link_Set.Link_Pasword = Definition.Pages[Definition.Pcurrent].Link_Set.Link_Pasword;//密码
            Definition.Copy_Page.Link_Set.Link_ConnectionIP = Definition.Pages[Definition.Pcurrent].Link_Set.Link_ConnectionIP;
            Definition.Copy_Page.Link_Set.Link_DataName = Definition.Pages[Definition.Pcurrent].Link_Set.Link_DataName;//数据库名或文件名
            Definition.Copy_Page.Link_Set.Link_Sql = Definition.Pages[Definition.Pcurrent].Link_Set.Link_Sql;//SQL语句
            Definition.Copy_Page.Link_Set.Link_Key = Definition.Pages[Definition.Pcurrent].Link_Set.Link_Key;
            Definition.Copy_Page.Link_Set.MySQL_Port = Definition.Pages[Definition.Pcurrent].Link_Set.MySQL_Port;//MYSQL端口
            //复制数据源表
            Definition.Copy_Page.TabName = Definition.Pages[Definition.Pcurrent].TabName;
            Definition.Copy_Page.Pcode_Type = Definition.Pages[Definition.Pcurrent].Pcode_Type;
            Definition.Copy_Page.Record_Num = 0;
            // The undo and redo flags are copied, so the source page and every pasted page keep
            // their own.
            Definition.Copy_Page.Record_Enable = (bool[])Definition.Pages[Definition.Pcurrent].Record_Enable.Clone();
            // The buffer's bands are rebuilt as new objects numbered 0 to 2.
            Definition.Copy_Page.Band_Objects.Clear();
            for (int i = 0; i < 3; i++)
            {
                Definition.BandObject bandObject = new Definition.BandObject();
                bandObject.Band = i;
                bandObject.Region = Definition.Pages[Definition.Pcurrent].Band_Objects[i].Region;
                bandObject.BandImage = Definition.Pages[Definition.Pcurrent].Band_Objects[i].BandImage;
                bandObject.DraggingPoint = Definition.Pages[Definition.Pcurrent].Band_Objects[i].DraggingPoint;
                Definition.Copy_Page.Band_Objects.Add(bandObject);
            }
            // Previous buffer contents are cleared before the page's elements are copied in.
            Definition.Copy_Page.PageElements.Clear();
            for (int i = 0; i < Definition.Pages[Definition.Pcurrent].PageElements.Count; i++)
            {
                Definition.PageElement p_Object = new Definition.PageElement();
                Set_ObjValue(p_Object, Definition.Pages[Definition.Pcurrent].PageElements[i]);
                // New Ids are made here at copy time; PasterPage keeps them as they are.
                p_Object.Id = DateTime.Now.ToString() + " " + Definition.Get_Guid();
                Definition.Copy_Page.PageElements.Add(p_Object);
            }
            Set_ControlSelectState(1);
        }
        /// <summary>
        /// 粘贴页
        /// </summary>
        public static void PasterPage()
        {
            // Takes the highlight off the page that is being left.
            R6_PageListManage.Object_Box.Controls["MainItem_" + Definition.Pcurrent.ToString()].BackColor = Color.FromArgb(250, 250, 250);
            // Later code reads Pages[Pcurrent], so by then a page must exist at this index.
            Definition.Pcurrent = Definition.Pages.Count;
            R6_PageListManage.Add_reportPage();
            //1.添加新的设计报表页
            R6_Design setDesign = new R6_Design();
            setDesign.Created();
            setDesign.design_Area.Visible = false;
            setDesign.Add_NewPaperElement(setDesign.design_Area);
            // Tab labels count from 1: with pages 0 and 1 already there, Pcurrent is 2 and the
            // label reads "报表页 - 3".
            R6_Initialize.conextTab.NewItem("  报表页 - " + (Definition.Pcurrent + 1).ToString() + "  ");
            R6_Initialize.conextTab.AddControl(Definition.Pcurrent, setDesign.desing_Box);
            setDesign.design_Area.Visible = true;
            //2.复制ITEM信息
            Definition.Page_Face Element = Definition.Pages[Definition.Pcurrent];
            Element.Paper_Type = Definition.Copy_Page.Paper_Type;
            Element.Paper_Direction = Definition.Copy_Page.Paper_Direction;
            Element.Paper_Area = Definition.Copy_Page.Paper_Area;
            Element.Paper_Margin = Definition.Copy_Page.Paper_Margin;
            Element.Paper_Custom = Definition.Copy_Page.Paper_Custom;
            //加载报表页连接
            Element.Link_Set.Link_Type = Definition.Copy_Page.Link_Set.Link_Type;
            Element.Link_Set.Link_UserName = Definition.Copy_Page.Link_Set.Link_UserName;//用户名
            Element.Link_Set.Link_Pasword = Definition.Copy_Page.Link_Set.Link_Pasword;//密码
            Element.Link_Set.Link_ConnectionIP = Definition.Copy_Page.Link_Set.Link_ConnectionIP;
            Element.Link_Set.Link_DataName = Definition.Copy_Page.Link_Set.Link_DataName;//数据库名或文件名
            Element.Link_Set.Link_Sql = Definition.Copy_Page.Link_Set.Link_Sql;//SQL语句
            Element.Link_Set.Link_Key = Definition.Copy_Page.Link_Set.Link_Key;
            Element.Link_Set.MySQL_Port = Definition.Copy_Page.Link_Set.MySQL_Port;//MYSQL端口
            Element.TabName = Definition.Copy_Page.TabName;

            Element.Pcode_Type = Definition.Copy_Page.Pcode_Type;
            Element.Record_Num = 0;
            // The flags are copied, so the new page and the buffer keep separate arrays.
            Element.Record_Enable = (bool[])Definition.Copy_Page.Record_Enable.Clone();

            // Runs after the paper fields are set, so the new page takes the copied paper.
            R6_PaperTypeBox.Set_Paper();//设置纸张属性
            // The new page's existing band objects are filled in, so it must already have three
            // bands.
            for (int i = 0; i < 3; i++)
            {
                Element.Band_Objects[i].Band = i;
                Element.Band_Objects[i].Region = Definition.Copy_Page.Band_Objects[i].Region;
                Element.Band_Objects[i].BandImage = Definition.Copy_Page.Band_Objects[i].BandImage;
                Element.Band_Objects[i].DraggingPoint = Definition.Copy_Page.Band_Objects[i].DraggingPoint;
            }
            // The info control is disabled while tree items are added one by one, and enabled
            // again afterwards.
            R6_PageListManage.info.Enabled = false;
            for (int i = 0; i < Definition.Copy_Page.PageElements.Count; i++)
            {
                Definition.PageElement p_Object = new Definition.PageElement();
                Set_ObjValue(p_Object, Definition.Copy_Page.PageElements[i]);
                Element.PageElements.Add(p_Object);
                // Current_Num is set to each new element before AddItem is called for it.
                Element.Current_Num = i;
                R6_PageListManage.AddItem(
                    Definition.Copy_Page.PageElements[i].Band,
                    (int)(Definition.Copy_Page.PageElements[i].ControlType));
            }
            R6_PageListManage.info.Enabled = true;
            R6_PageListManage.Display_ListInfo();
            R6_ControlInfo.Info_SelectControlType();
            R6_ControlInfo.Info_SelectControlPoint();
            // Selects the last pasted element; a page pasted without elements returns early inside
            // the call.
            Set_ControlSelectState(1);
            Definition.ReportChange_Flag = true;
        }
    }
}
