/*
 * Builds a new fixed-size modal dialog on each call, with a prompt, a text box holding defaultText
 * and OK and Cancel buttons. It returns which button closed the dialog together with the text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FreeYouTubeToMp3Downloader
{
    /// <summary>
    /// Text is filled even when the dialog was cancelled, so check ReturnCode first.
    /// </summary>
    public class InputBoxResult
    {
        public DialogResult ReturnCode;
        public string Text;
    }

    /// <summary>
    /// A small modal dialog that asks for one line of text.
    /// </summary>
    public static class InputBox
    {
        public static InputBoxResult Show(string prompt, string title, string defaultText)
        {
            using (Form form = new Form())
            {
                Label lblPrompt = new Label();
                TextBox txtInput = new TextBox();
                Button btnOK = new Button();
                Button btnCancel = new Button();

                lblPrompt.Text = prompt;
                lblPrompt.SetBounds(9, 12, 372, 20);
                txtInput.Text = defaultText;
                txtInput.SetBounds(12, 36, 372, 20);
                btnOK.Text = "OK";
                btnOK.DialogResult = DialogResult.OK;
                btnOK.SetBounds(228, 70, 75, 23);
                btnCancel.Text = "Cancel";
                btnCancel.DialogResult = DialogResult.Cancel;
                btnCancel.SetBounds(309, 70, 75, 23);

                form.Text = title;
                form.ClientSize = new Size(396, 105);
                form.Controls.AddRange(new Control[] { lblPrompt, txtInput, btnOK, btnCancel });
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                // Enter presses OK and Esc presses Cancel; each button's DialogResult closes the
                // form and becomes ShowDialog's result.
                form.AcceptButton = btnOK;
                form.CancelButton = btnCancel;

                InputBoxResult result = new InputBoxResult();
                result.ReturnCode = form.ShowDialog();
                // Read after ShowDialog returns, before the using block disposes the form and its
                // controls.
                result.Text = txtInput.Text;
                return result;
            }
        }
    }
}
