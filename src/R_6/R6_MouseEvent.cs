using System;
using System.Drawing;
using System.Windows.Forms;

namespace R_6
{
    /// <summary>
    /// The mouse on a page's paper: places the element chosen on the toolbar, selects, moves and
    /// resizes elements within their band, resizes bands by their edge, and opens the band or
    /// element menu on a right click. Nothing is changed while a server report is open.
    /// </summary>
    public class R6_MouseEvent
    {
        /// <summary>
        /// New element sizes, in ControlType order.
        /// </summary>
        private static readonly Size[] ElementSize =
        {
            new Size(120, 30), new Size(100, 80), new Size(50, 50), new Size(120, 30),
            new Size(120, 30), new Size(200, 70), new Size(90, 90), new Size(120, 30)
        };
        private enum DragMode { None, Move, Resize, Band }
        private DragMode mode = DragMode.None;
        private Point offset;
        private int dragBand;
        private bool changed;

        public void Mouse_Down(object sender, MouseEventArgs e)
        {
            if (Definition.WebService_Flag || Definition.Socket_Flag) return;
            Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];
            int band = page.Band_Objects.FindIndex(b => b.Region.Top <= e.Y && e.Y < b.Region.Bottom);
            int hit = page.PageElements.FindLastIndex(p => p.Region.Contains(e.Location));
            if (band >= 0) Definition.Band_Flag = band;
            if (e.Button == MouseButtons.Right)
            {
                if (hit >= 0)
                {
                    Select(page, hit);
                    R6_InitializeAuxMenu.Control_Menu.Show(Cursor.Position);
                }
                else if (band >= 0)
                    R6_InitializeAuxMenu.Band_Menu.Show(Cursor.Position);
                return;
            }
            if (e.Button != MouseButtons.Left) return;
            if (Definition.Select_Elements != ControlType.Coltrol_Null)
            {
                if (band >= 0) Place(page, band, e.Location);
                return;
            }
            dragBand = BandEdge(page, e.Y);
            if (dragBand >= 0)
            {
                mode = DragMode.Band;
                return;
            }
            if (hit < 0) return;
            Select(page, hit);
            Rectangle region = page.PageElements[hit].Region;
            mode = Grip(region, e.Location) ? DragMode.Resize : DragMode.Move;
            offset = new Point(e.X - region.X, e.Y - region.Y);
            page.PageElements[hit].DraggingPoint = e.Location;
        }

        public void Mouse_Move(object sender, MouseEventArgs e)
        {
            Definition.Page_Face page = Definition.Pages[Definition.Pcurrent];
            if (mode == DragMode.None)
            {
                if (Definition.Select_Elements == ControlType.Coltrol_Null && !(Definition.WebService_Flag || Definition.Socket_Flag))
                {
                    bool grip = page.PageElements.Count > 0 && Grip(page.PageElements[page.Current_Num].Region, e.Location);
                    page.panel_DesignArea.Cursor = BandEdge(page, e.Y) >= 0 ? Cursors.SizeNS : grip ? Cursors.SizeNWSE : Cursors.Default;
                }
                return;
            }
            if (mode == DragMode.Band)
            {
                Rectangle region = page.Band_Objects[dragBand].Region;
                changed |= R6_SetBandRect.Set_BandHeight(dragBand, dragBand == 2 ? region.Bottom - e.Y : e.Y - region.Top);
                page.panel_DesignArea.Invalidate();
                return;
            }
            Definition.PageElement element = page.PageElements[page.Current_Num];
            Rectangle bandRegion = page.Band_Objects[element.Band].Region;
            Rectangle r = element.Region;
            if (mode == DragMode.Move)
            {
                element.Region = InBand(bandRegion, new Point(e.X - offset.X, e.Y - offset.Y), r.Size);
            }
            else
            {
                int w = Math.Max(14, Math.Min(e.X - r.X, bandRegion.Width - r.X));
                int h = Math.Max(14, Math.Min(e.Y - r.Y, bandRegion.Bottom - 20 - r.Y));
                element.Region = new Rectangle(r.X, r.Y, w, h);
            }
            changed |= element.Region != r;
            R6_Opertion.Set_ControlSelectState(1);
            page.panel_DesignArea.Invalidate();
        }

        public void Mouse_Up(object sender, MouseEventArgs e)
        {
            if (mode != DragMode.None && changed)
            {
                R6_Opertion.Record();
                R6_ControlInfo.Info_SelectControlPoint();
                Definition.ReportChange_Flag = true;
            }
            mode = DragMode.None;
            changed = false;
        }

        /// <summary>
        /// The band whose movable edge lies within 3 px of y: the bottom of the header and body,
        /// the top of the footer. -1 when there is none.
        /// </summary>
        private static int BandEdge(Definition.Page_Face page, int y)
        {
            for (int i = 0; i < 3; i++)
            {
                Rectangle region = page.Band_Objects[i].Region;
                if (Math.Abs(y - (i == 2 ? region.Top : region.Bottom)) <= 3) return i;
            }
            return -1;
        }

        /// <summary>
        /// An element of this size at p, moved as little as needed to lie inside the band and
        /// 20 px clear of its top and bottom edges.
        /// </summary>
        private static Rectangle InBand(Rectangle band, Point p, Size size)
        {
            return new Rectangle(
                Math.Max(0, Math.Min(p.X, band.Width - size.Width)),
                Math.Max(band.Top + 20, Math.Min(p.Y, band.Bottom - 20 - size.Height)), size.Width, size.Height);
        }

        private static bool Grip(Rectangle region, Point p)
        {
            return region.Contains(p) && region.Right - p.X <= 8 && region.Bottom - p.Y <= 8;
        }

        /// <summary>
        /// Selecting the element's node in the page tree makes it the current element there.
        /// </summary>
        private static void Select(Definition.Page_Face page, int index)
        {
            R6_PageListManage.SelectItem(page.PageElements[index].Id, page.PageElements[index].Band);
        }

        /// <summary>
        /// Adds an element of the chosen type at p, kept inside the band; a page number is not
        /// placed in the body band.
        /// </summary>
        private static void Place(Definition.Page_Face page, int band, Point p)
        {
            ControlType type = Definition.Select_Elements;
            Rectangle region = page.Band_Objects[band].Region;
            if (type == ControlType.Control_PgCode && band == 1) return;
            int w = Math.Min(ElementSize[(int)type].Width, region.Width);
            int h = Math.Min(ElementSize[(int)type].Height, region.Height - 40);
            if (h < 14) return;
            // On an empty page a baseline record comes first, so undo can return to it.
            if (page.PageElements.Count < 1) R6_Opertion.Record();
            else R6_Opertion.Set_ControlSelectState(0);
            Definition.PageElement element = new Definition.PageElement
            {
                Id = DateTime.Now.ToString() + " " + Definition.Get_Guid(),
                Band = band,
                ControlType = type,
                Region = InBand(region, p, new Size(w, h))
            };
            if (type == ControlType.Control_Dimension || type == ControlType.Control_QrCode)
            {
                element.BarCode_Text = R6_BarCode.BarcodeText;
                element.BarCode_Isdata = R6_BarCode.Barcode_Isdata;
                element.BarCode_IconPath = R6_BarCode.BarcodeIcon;
                element.BarCode_IconRegion = R6_BarCode.BarcodeIcon_Height;
            }
            page.PageElements.Add(element);
            page.Current_Num = page.PageElements.Count - 1;
            R6_Opertion.Set_ControlSelectState(1);
            page.panel_DesignArea.Invalidate();
            R6_Opertion.Record();
            R6_PageListManage.AddItem(band, (int)type);
            R6_ControlValueBox.Set_ControlValue(type);
            R6_ControlInfo.Info_SelectControlType();
            R6_ControlInfo.Info_SelectControlPoint();
            R6_SetControlValue.SetValue();
            R6_ToolBar.Set_MenuState();
            Definition.ReportChange_Flag = true;
        }
    }
}
