// Stand-in for the pendant UI library's list (DRAVEVIO.Robotics.Tps.Windows.Forms.ListView), on the
// System.Windows.Forms list: each tap of an item makes it the SelectedItem and raises ItemActivate.
// Not the product's code.
using System;
using System.Collections;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    public class ListViewItem : System.Windows.Forms.ListViewItem
    {
        public ListViewItem(string text)
            : base(text)
        {
            Enabled = true;
        }//ListViewItem

        public bool Enabled { get; set; }
    }//ListViewItem

    public class ListViewItemCollection : IEnumerable
    {
        private readonly ListView _owner;
        private readonly System.Windows.Forms.ListView.ListViewItemCollection _items;

        internal ListViewItemCollection(ListView owner, System.Windows.Forms.ListView.ListViewItemCollection items)
        {
            _owner = owner;
            _items = items;
        }//ListViewItemCollection

        public int Count { get { return _items.Count; } }

        public int Capacity { get; set; }

        public ListViewItem this[int index] { get { return (ListViewItem)_items[index]; } }

        public void Add(ListViewItem item)
        {
            _items.Add(item);
        }//Add

        public void Clear()
        {
            _items.Clear();
            _owner.SelectedIndex = -1;
        }//Clear

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }//GetEnumerator
    }//ListViewItemCollection

    public class ListView : System.Windows.Forms.ListView
    {
        private readonly Forms.ListViewItemCollection _items;
        private ListViewItem _selectedItem;

        public ListView()
        {
            _items = new Forms.ListViewItemCollection(this, base.Items);
            FullRowSelect = true;
            HideSelection = false;
        }//ListView

        public new Forms.ListViewItemCollection Items { get { return _items; } }

        /// <summary>The item last tapped.</summary>
        public ListViewItem SelectedItem { get { return _selectedItem; } }

        /// <summary>The index of the item last tapped; set selects that item alone (-1: none).</summary>
        public int SelectedIndex
        {
            get { return (_selectedItem != null) ? _selectedItem.Index : -1; }
            set
            {
                _selectedItem = (value >= 0) ? _items[value] : null;
                foreach (ListViewItem item in _items)
                    item.Selected = (item == _selectedItem);
            }
        }//SelectedIndex

        public bool ShowNumberOfItems { get; set; }
        public bool ShowSelection { get; set; }

        /// <summary>Raised on each tap of an item.</summary>
        public new event EventHandler ItemActivate;

        /// <summary>A tap: the list has selected on the click (Ctrl+click adds to the selection); the item is activated.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            ListViewItem item = GetItemAt(e.X, e.Y) as ListViewItem;
            if (item == null)
                return;
            _selectedItem = item;
            if (ItemActivate != null)
                ItemActivate(this, EventArgs.Empty);
        }//OnMouseClick
    }//ListView
}
