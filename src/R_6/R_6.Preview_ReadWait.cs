/*
 * Shows a 310×80 wait dialog centred over the preview area, sets Definition.Preview_Wait to true
 * and keeps the dialog in the static waitForm.
 */
using solteLix;
using System.Drawing;
using System.Windows.Forms;

namespace R_6
{
	public class Preview_ReadWait
	{
        public static ConextDialog waitForm;
        /// <summary>
        /// 显示加载等待窗体
        /// </summary>
        public static void  Show()
        {
            Definition.Preview_Wait = true;
            waitForm = new ConextDialog();
            ConextLabel label = new ConextLabel();
            label.Put(waitForm.form_panel, "正在加载数据连接和报表文件数据，请等待 ......", new Point(25, 30));
            waitForm.Create(FormStartPosition.Manual, new Size(310, 80), new Point(Definition.PreviewPoint.X + (Definition.PreviewSize.Width - 310) / 2, Definition.PreviewPoint.Y + (Definition.PreviewSize.Height - 80) / 2), null, 1, true, false, 0.97, "FormDialog");
        }
    }
}
