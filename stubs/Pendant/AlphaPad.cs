// Stand-in for the pendant's keyboard dialog (DRAVEVIO.Robotics.Tps.Windows.Forms.AlphaPad), on System.Windows.Forms:
// a text box with OK and Cancel, which set DialogResult and close it; a Closing handler may cancel the close.
// Not the product's code.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    public class AlphaPad : Form
    {
        private readonly Label _title;
        private readonly TextBox _textBox;

        public AlphaPad()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(640, 160);
            _title = new Label();
            _title.Bounds = new Rectangle(10, 8, 620, 24);
            _title.Font = TpsFont.Font12b;
            _textBox = new TextBox();
            _textBox.Bounds = new Rectangle(10, 50, 620, 30);
            _textBox.Font = TpsFont.Font14;
            Controls.Add(_title);
            Controls.Add(_textBox);
            _AddButton(DialogResult.OK, 420);
            _AddButton(DialogResult.Cancel, 530);
        }//AlphaPad

        /// <summary>The edited text.</summary>
        public string SelectedText { get { return _textBox.Text; } set { _textBox.Text = value; } }

        /// <summary>Shows the pad over its owner and returns at once.</summary>
        public void ShowMe(Control owner)
        {
            Form ownerForm = owner.FindForm();
            Location = new Point(ownerForm.Left, ownerForm.Top + 120);
            Show(ownerForm);
            _textBox.Focus();
        }//ShowMe

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            _title.Text = Text;
        }//OnTextChanged

        private void _AddButton(DialogResult result, int left)
        {
            Button button = new Button();
            button.Bounds = new Rectangle(left, 110, 100, 40);
            button.Text = result.ToString();
            button.Click += delegate
            {
                DialogResult = result;
                Close();
            };
            Controls.Add(button);
        }//_AddButton
    }//AlphaPad
}
