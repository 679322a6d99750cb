// Stand-in for the pendant UI library's message box (DRAVEVIO.Robotics.Tps.Windows.Forms.GTPUMessageBox), on
// System.Windows.Forms: it shows the message over its owner and returns at once; a button press closes it and
// calls the handler with the answer. Not the product's code.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    public class MessageBoxEventArgs : EventArgs
    {
        internal MessageBoxEventArgs(DialogResult dialogResult, object state)
        {
            DialogResult = dialogResult;
            State = state;
        }//MessageBoxEventArgs

        public DialogResult DialogResult { get; private set; }
        public object State { get; private set; }
    }//MessageBoxEventArgs

    public delegate void MessageBoxEventHandler(object sender, MessageBoxEventArgs e);

    public static class GTPUMessageBox
    {
        public static void Show(Control owner, MessageBoxEventHandler handler, string text, string caption, MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            Show(owner, handler, text, caption, (Image)null, buttons, null);
        }//Show

        public static void Show(Control owner, MessageBoxEventHandler handler, string text, string caption, Image icon, MessageBoxButtons buttons, object state)
        {
            Form ownerForm = owner.FindForm();
            Form box = new Form();
            box.FormBorderStyle = FormBorderStyle.FixedDialog;
            box.StartPosition = FormStartPosition.Manual;
            box.ClientSize = new Size(440, 200);
            box.Location = new Point(ownerForm.Left + 100, ownerForm.Top + 120);
            box.Text = caption;

            Label title = new Label();
            title.Bounds = new Rectangle(10, 8, 420, 24);
            title.Font = TpsFont.Font12b;
            title.Text = caption;
            Label message = new Label();
            message.Bounds = new Rectangle(10, 40, 420, 100);
            message.Font = TpsFont.Font12;
            message.Text = text;
            box.Controls.Add(title);
            box.Controls.Add(message);

            DialogResult[] answers = (buttons == MessageBoxButtons.YesNo)
                ? new DialogResult[] { DialogResult.Yes, DialogResult.No }
                : new DialogResult[] { DialogResult.OK };
            for (int i = 0; i < answers.Length; i++)
            {
                Button button = new Button();
                button.Bounds = new Rectangle(440 - (answers.Length - i) * 110, 152, 100, 40);
                button.Text = answers[i].ToString();
                DialogResult answer = answers[i];
                button.Click += delegate
                {
                    box.Close();
                    if (handler != null)
                        handler(owner, new MessageBoxEventArgs(answer, state));
                };
                box.Controls.Add(button);
            }//for
            box.Show(ownerForm);
        }//Show
    }//GTPUMessageBox
}
