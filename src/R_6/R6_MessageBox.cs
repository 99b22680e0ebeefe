/*
 * Asks a yes/no/cancel question in a dialog. Show adds the icon, the text and three buttons, each
 * carrying its answer, then opens the dialog and returns whatever answer is stored when it closes.
 * Clicking a button stores its answer and closes the dialog.
 */
using solteLix;
using System.Drawing;
using System.Windows.Forms;

namespace R_6
{
    /// <summary>
    /// A modal yes/no/cancel question. Show returns 1 for yes, 0 for no and -1 for cancel or
    /// when the box is closed.
    /// </summary>
    public class R6_MessageBox
    {
        private ConextDialog Form_Message = new ConextDialog();
        private int result = -1;

        public int Show(Size formSize, Point formLocation, Bitmap icon, Point iconLocation, Size iconSize, string text, Point textLocation, Color textColor)
        {
            Form_Message.form_panel.Controls.Add(new PictureBoxEx { Size = iconSize, Location = iconLocation, Image = icon, BackColor = Color.Transparent });
            new ConextLabel { foreColor = textColor }.Put(Form_Message.form_panel, text, textLocation);

            string[] buttonText = { "[ 是 ]", "[ 否 ]", "[ 取消 ]" };
            int[] answer = { 1, 0, -1 };
            for (int i = 0; i < 3; i++)
            {
                ConextTextBtn button = new ConextTextBtn { fontColor = Color.FromArgb(95, 95, 95), MenuColor = Color.Black };
                // Buttons sit 50 px apart, the first 165 px left of the right edge, so width 400
                // puts them at 235, 285 and 335. Answer_Click reads the answer back from the
                // clicked button's Tag.
                button.Put(Form_Message.form_panel, answer[i], new Point(formSize.Width - 165 + i * 50, formSize.Height - 25), buttonText[i], Answer_Click);
            }
            Form_Message.Create(FormStartPosition.Manual, formSize, formLocation, null, 0);
            return result;
        }

        private void Answer_Click(object sender, MouseEventArgs e)
        {
            result = (int)((Control)sender).Tag;
            Form_Message.Form_Close();
        }
    }
}
