// Stand-in for the pendant UI library's dialog and menus (DRAVEVIO.Robotics.Tps.Windows.Forms), on System.Windows.Forms:
// GTPUMasterDialog is a window of the pendant's 640x480 screen with a title, a MainPanel and a command bar that holds
// a button per Menu item (one with sub-items opens them as a list) and then the ActionItem and CancelItem.
// Not the product's code.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    public class MenuItem
    {
        private string _text;
        private bool _enabled = true;
        private Image _image;

        public MenuItem()
            : this(string.Empty)
        {
        }//MenuItem

        public MenuItem(string text)
        {
            _text = text;
            MenuItems = new MenuItemCollection();
        }//MenuItem

        public string Text { get { return _text; } set { _text = value; _OnChanged(); } }
        public bool Enabled { get { return _enabled; } set { _enabled = value; _OnChanged(); } }
        public Image Image { get { return _image; } set { _image = value; _OnChanged(); } }
        public bool Toggle { get; set; }
        public MenuItemCollection MenuItems { get; private set; }

        public event EventHandler Click;

        /// <summary>Raised when the text, the image or the enabled state changes.</summary>
        internal event EventHandler Changed;

        /// <summary>A press on the item: only an enabled item answers.</summary>
        public void PerformClick()
        {
            if (_enabled && Click != null)
                Click(this, EventArgs.Empty);
        }//PerformClick

        private void _OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }//_OnChanged
    }//MenuItem

    public class MenuItemCollection : Collection<MenuItem>
    {
        internal event EventHandler Changed;

        protected override void InsertItem(int index, MenuItem item)
        {
            base.InsertItem(index, item);
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }//InsertItem
    }//MenuItemCollection

    public class MainMenu
    {
        public MainMenu()
        {
            MenuItems = new MenuItemCollection();
        }//MainMenu

        public MenuItemCollection MenuItems { get; private set; }
    }//MainMenu

    public class GTPUMasterDialog : Form
    {
        private const int _titleHeight = 28;
        private const int _commandBarHeight = 44;
        private const int _buttonWidth = 106;

        private readonly PictureBox _icon;
        private readonly Label _title;
        private readonly Panel _mainPanel;
        private readonly Panel _commandBar;
        private readonly ToolTip _toolTip = new ToolTip();
        private MainMenu _menu;
        private bool _actionItemEnabled;
        private bool _cancelItemEnabled;

        public GTPUMasterDialog()
        {
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ClientSize = new Size(640, 480);

            _icon = new PictureBox();
            _icon.Bounds = new Rectangle(2, 2, 24, 24);
            _title = new Label();
            _title.Bounds = new Rectangle(30, 0, 610, _titleHeight);
            _title.Font = TpsFont.Font12b;
            _title.TextAlign = ContentAlignment.MiddleLeft;
            _mainPanel = new Panel();
            _mainPanel.Bounds = new Rectangle(0, _titleHeight, 640, 480 - _titleHeight - _commandBarHeight);
            _mainPanel.BackColor = Color.White;
            _commandBar = new Panel();
            _commandBar.Bounds = new Rectangle(0, 480 - _commandBarHeight, 640, _commandBarHeight);
            _commandBar.BackColor = Color.LightSteelBlue;
            Controls.AddRange(new Control[] { _icon, _title, _mainPanel, _commandBar });

            ActionItem = new MenuItem();
            ActionItem.Click += delegate (object sender, EventArgs e) { ActionItem_Click(sender, e); };
            CancelItem = new MenuItem();
            CancelItem.Click += delegate (object sender, EventArgs e) { CancelItem_Click(sender, e); };
        }//GTPUMasterDialog

        #region Properties
        public Panel MainPanel { get { return _mainPanel; } }

        public new MainMenu Menu
        {
            get { return _menu; }
            set
            {
                _menu = value;
                _menu.MenuItems.Changed += delegate { _BuildCommandBar(); };
                _BuildCommandBar();
            }
        }//Menu

        public MenuItem ActionItem { get; private set; }
        public MenuItem CancelItem { get; private set; }

        public bool ActionItemEnabled
        {
            get { return _actionItemEnabled; }
            set { _actionItemEnabled = value; _BuildCommandBar(); }
        }//ActionItemEnabled

        public bool CancelItemEnabled
        {
            get { return _cancelItemEnabled; }
            set { _cancelItemEnabled = value; _BuildCommandBar(); }
        }//CancelItemEnabled

        public new Image Icon
        {
            get { return _icon.Image; }
            set { _icon.Image = value; }
        }//Icon
        #endregion

        protected virtual void ActionItem_Click(object sender, EventArgs e)
        {
        }//ActionItem_Click

        protected virtual void CancelItem_Click(object sender, EventArgs e)
        {
        }//CancelItem_Click

        /// <summary>Shows the dialog over its owner and returns at once.</summary>
        public void ShowMe(Control owner)
        {
            Form ownerForm = owner.FindForm();
            Location = ownerForm.Location;
            Show(ownerForm);
        }//ShowMe

        public void CloseMe()
        {
            Close();
        }//CloseMe

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            _title.Text = Text;
        }//OnTextChanged

        #region Command bar
        /// <summary>Menu items from the left, then the action and cancel items at the right.</summary>
        private void _BuildCommandBar()
        {
            _commandBar.Controls.Clear();
            int left = 0;
            if (_menu != null)
            {
                foreach (MenuItem item in _menu.MenuItems)
                    _AddButton(item, left++);
            }//if
            int right = 640 / _buttonWidth - 1;
            if (_cancelItemEnabled)
                _AddButton(CancelItem, right--);
            if (_actionItemEnabled)
                _AddButton(ActionItem, right);
        }//_BuildCommandBar

        private void _AddButton(MenuItem item, int slot)
        {
            Button button = new Button();
            button.Bounds = new Rectangle(slot * _buttonWidth + 1, 2, _buttonWidth - 2, _commandBarHeight - 4);
            button.Tag = item;
            button.Click += _commandButton_Click;
            _commandBar.Controls.Add(button);
            item.Changed -= _menuItem_Changed;
            item.Changed += _menuItem_Changed;
            _ShowItem(button);
        }//_AddButton

        private void _ShowItem(Button button)
        {
            MenuItem item = (MenuItem)button.Tag;
            button.Text = item.Text;
            button.Image = item.Image;
            button.Enabled = item.Enabled;
            _toolTip.SetToolTip(button, (item.Image != null) ? item.Image.Tag as string : null);
        }//_ShowItem

        private void _menuItem_Changed(object sender, EventArgs e)
        {
            foreach (Button button in _commandBar.Controls)
            {
                if (button.Tag == sender)
                    _ShowItem(button);
            }//foreach
        }//_menuItem_Changed

        private void _commandButton_Click(object sender, EventArgs e)
        {
            try
            {
                Button button = (Button)sender;
                MenuItem item = (MenuItem)button.Tag;
                if (item.MenuItems.Count == 0)
                {
                    item.PerformClick();
                    return;
                }//if
                ContextMenuStrip list = new ContextMenuStrip();
                foreach (MenuItem sub in item.MenuItems)
                {
                    if (sub.Text == "-")
                    {
                        list.Items.Add(new ToolStripSeparator());
                        continue;
                    }//if
                    ToolStripMenuItem entry = new ToolStripMenuItem(sub.Text);
                    entry.Enabled = sub.Enabled;
                    entry.Tag = sub;
                    entry.Click += delegate (object s, EventArgs a) { ((MenuItem)((ToolStripItem)s).Tag).PerformClick(); };
                    list.Items.Add(entry);
                }//foreach
                list.Show(button, new Point(0, -list.PreferredSize.Height));
            }//try
            catch (Exception ee)
            {
                Dcl.ExceptionHelp.HandleException(this, "_commandButton_Click", ee);
            }//catch
        }//_commandButton_Click
        #endregion
    }//GTPUMasterDialog
}
