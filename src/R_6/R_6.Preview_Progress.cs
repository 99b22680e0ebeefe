/*
 * Builds a small 310×80 progress dialog holding a label and a progress bar, placed according to
 * Preview_Show.progress_type and Definition.FirstShowPreview. Callers set the label text and bar
 * state through the public fields after Show. Set_CenterScreen needs Show to have run first, since
 * it moves the form that Show created.
 */
using solteLix;
using System.Drawing;
using System.Windows.Forms;

namespace R_6
{
	public class Preview_Progress
	{
		public ConextDialog progressForm;
        
		public ProgressBar progressBar;
		public ConextLabel label;

		public void Show(Point location)
		{
			progressForm = new ConextDialog();
			label = new ConextLabel();
			label.foreColor = Color.Gray;
			label.Put(progressForm.form_panel, "", new Point(10, 15));
			progressBar = new ProgressBar();
			progressBar.Size = new Size(290, 15);
			progressBar.Location = new Point(10, 43);
			progressForm.form_panel.Controls.Add(progressBar);
			if (Preview_Show.progress_type == 0)
			{
				// Only the first type-0 dialog is centred on the screen by the form itself. The
				// flag is then cleared so later ones centre on the preview area.
				if (Definition.FirstShowPreview)
				{
					progressForm.Create(FormStartPosition.CenterScreen, new Size(310, 80), new Point(), null, 1, true, false, 0.97, "FormDialog");
					Definition.FirstShowPreview = false;
				}
				else
				{
					progressForm.Create(FormStartPosition.Manual, new Size(310, 80), new Point(Definition.PreviewPoint.X + (Definition.PreviewSize.Width - 310) / 2, Definition.PreviewPoint.Y + (Definition.PreviewSize.Height - 80) / 2), null, 1, true, false, 0.97, "FormDialog");
				}
			}
			else if (Preview_Show.progress_type == 1)
			{
				progressForm.Create(FormStartPosition.Manual, new Size(310, 80), new Point(Definition.FormPoint.X + (Definition.FormSize.Width - 310) / 2, Definition.FormPoint.Y + (Definition.FormSize.Height - 80) / 2), null, 1, true, false, 0.97, "FormDialog");
			}
			else if (Preview_Show.progress_type == 2)
            {
				progressForm.Create(FormStartPosition.Manual, new Size(310, 80), location, null, 1, true, false, 0.97, "FormDialog");
			}
			else
			{
				// Example: a 1920×1080 primary screen gives (805, 500).
				int W = Screen.PrimaryScreen.Bounds.Width;
				int H = Screen.PrimaryScreen.Bounds.Height;
				Point p = new Point((W - 310) / 2, (H - 80) / 2);
				progressForm.Create(FormStartPosition.Manual, new Size(310, 80), p, null, 1, true, false, 0.97, "FormDialog");
			}
		}
        public void Set_CenterScreen()
        {
			int W = Screen.PrimaryScreen.Bounds.Width;
			int H = Screen.PrimaryScreen.Bounds.Height;
			Point p = new Point((W - 310) / 2, (H - 80) / 2);
			progressForm.formObject.Location = p;
		}
	}
}
