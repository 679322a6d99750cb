using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using ListView = DRAVEVIO.Robotics.Tps.Windows.Forms.ListView;
using ListViewItem = DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;

// WinForms under Mono wants one thread.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DRAVEVIO.Robotics.Tps.FileExplorer.Tests
{
    /// <summary>
    /// The panel started as the host example starts it, over a controller root and a settings file of its own,
    /// and the user's hands: list taps, command-bar items, message-box buttons and the AlphaPad.
    /// </summary>
    internal sealed class PanelHost : IDisposable
    {
        /// <summary>
        /// A fresh temp root for each host keeps tests from seeing each other's files. Dispose
        /// deletes it.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "tps-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// These environment variables are process-wide, so the newest host replaces them for the
        /// whole run. That only works with tests running one at a time.
        /// </summary>
        public PanelHost(string deniedRights = "")
        {
            Environment.SetEnvironmentVariable("TPS_CONTROLLER_ROOT", Path.Combine(_root, "controller"));
            Environment.SetEnvironmentVariable("TPS_SETTINGS_FILE", Path.Combine(_root, "settings.txt"));
            Environment.SetEnvironmentVariable("TPS_UAS_DENIED", deniedRights);
            // HOME exists before any file is written, so a test that adds no files still has a
            // folder to start in.
            Directory.CreateDirectory(Local("/hd0a/HOME"));
        }

        public TpsViewFileExplorer Panel { get; private set; }

        #region Controller storage
        public string Local(string path)
        {
            // Concatenated rather than combined: the path starts with '/', and Path.Combine would
            // drop the root for a rooted second part. "/hd0a/HOME" gives
            // "<root>/controller/hd0a/HOME".
            return Path.Combine(_root, "controller") + path;
        }

        public void File(string path, string text = "x")
        {
            // Missing parent folders are created, so "/hd0a/HOME/F/x.mod" also makes F. An
            // existing file is overwritten.
            Directory.CreateDirectory(Path.GetDirectoryName(Local(path)));
            System.IO.File.WriteAllText(Local(path), text);
        }

        public void Dir(string path)
        {
            Directory.CreateDirectory(Local(path));
        }

        public bool Exists(string path)
        {
            return System.IO.File.Exists(Local(path)) || Directory.Exists(Local(path));
        }

        public string Read(string path)
        {
            return System.IO.File.ReadAllText(Local(path));
        }

        public void Settings(string line)
        {
            // The settings stub reads this file only when it is constructed, so lines must be
            // added before Start.
            System.IO.File.AppendAllText(Path.Combine(_root, "settings.txt"), line + "\n");
        }
        #endregion

        #region Host
        public TpsViewFileExplorer Start()
        {
            // Built, installed, shown and activated in that order. Stop undoes these steps in
            // reverse.
            Panel = new TpsViewFileExplorer();
            ((ITacSetup)Panel).Install(null, null);
            Panel.Show();
            ((ITacActivation)Panel).Activate();
            return Panel;
        }

        /// <summary>Closes the panel as the host does and starts it again, after what happens meanwhile.</summary>
        public void Restart(Action meanwhile = null)
        {
            Stop();
            // Runs while no panel is open, so the change is only seen by the next start.
            if (meanwhile != null)
                meanwhile();
            Start();
        }

        private void Stop()
        {
            Panel.Close();
            ((ITacActivation)Panel).Deactivate();
            ((ITacSetup)Panel).Uninstall();
            Panel.Dispose();
        }

        public void Dispose()
        {
            // Skips Stop when no panel was started or one was already disposed.
            if (Panel != null && !Panel.IsDisposed)
                Stop();
            Directory.Delete(_root, true);
        }
        #endregion

        #region What the user sees
        public ListView List
        {
            // Single throws when the list is not there, as happens without the read right.
            get { return Panel.MainPanel.Controls.OfType<ListView>().Single(); }
        }

        public string[] Names
        {
            get { return List.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray(); }
        }

        public string[] Types
        {
            // SubItems[1] is the type column, for example "Hard drive" at the device list.
            get { return List.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray(); }
        }

        public string[] Selected
        {
            get { return List.Items.Cast<ListViewItem>().Where(i => i.Selected).Select(i => i.Text).ToArray(); }
        }

        public Label PathLabel
        {
            // The path label is the only label in the only Panel on MainPanel.
            get { return Panel.MainPanel.Controls.OfType<Panel>().Single().Controls.OfType<Label>().Single(); }
        }

        /// <summary>The texts of a form's labels, then of its MainPanel's, joined by '|'.</summary>
        public static string Texts(Form form)
        {
            // A master dialog keeps its labels in MainPanel. A message box keeps its caption and
            // text labels on the form itself.
            Control.ControlCollection controls = (form is GTPUMasterDialog) ? ((GTPUMasterDialog)form).MainPanel.Controls : form.Controls;
            // Hidden labels are left out, so a size that has not yet been shown does not appear.
            return string.Join("|", controls.OfType<Label>().Where(l => l.Visible).Select(l => l.Text));
        }

        /// <summary>The newest open window over the panel (or over another owner).</summary>
        public Form Dialog(Form owner = null)
        {
            // Gives null when nothing is open. Closed boxes are disposed, so they are skipped.
            return (owner ?? Panel).OwnedForms.LastOrDefault(f => !f.IsDisposed && f.Visible);
        }
        #endregion

        #region What the user does
        /// <summary>A tap on an item: the list selects it alone, or with Ctrl adds it to or takes it from the selection, then gets the click.</summary>
        public void Tap(string name, bool extend = false)
        {
            // The name must be listed, since a missing name gives index -1.
            ListViewItem item = List.Items[Array.IndexOf(Names, name)];
            if (extend)
                item.Selected = !item.Selected;
            else
                foreach (ListViewItem other in List.Items)
                    other.Selected = (other == item);
            // OnMouseClick is protected, so it is reached by reflection. The point lies 5 pixels
            // inside the item so the hit lands on it.
            Invoke(List, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, item.Bounds.X + 5, item.Bounds.Y + 5, 0));
        }

        public void Open(string name)
        {
            Tap(name);
            Tap(name);
        }

        /// <summary>An item of the command bar or of its Menu list, by its text.</summary>
        public MenuItem Command(string text)
        {
            // Searches the bar first, then one level of sub-items. First throws when no item has
            // that text.
            return Panel.Menu.MenuItems.Concat(Panel.Menu.MenuItems.SelectMany(i => i.MenuItems)).First(i => i.Text == text);
        }

        /// <summary>
        /// When the write right is denied the bar holds only Up and Home, so index 1 is then Home.
        /// </summary>
        public MenuItem NewFolder { get { return Panel.Menu.MenuItems[1]; } }
        /// <summary>
        /// Up and Home are always the last two items, whatever rights hide the others.
        /// </summary>
        public MenuItem Up { get { return Panel.Menu.MenuItems[Panel.Menu.MenuItems.Count - 2]; } }
        public MenuItem Home { get { return Panel.Menu.MenuItems[Panel.Menu.MenuItems.Count - 1]; } }

        public void Press(string command)
        {
            Command(command).PerformClick();
        }

        /// <summary>Presses a button of the newest message box and gives what it said.</summary>
        public string Answer(string button, Form owner = null)
        {
            Form box = Dialog(owner);
            // Read before the press, because the press closes the box.
            string said = Texts(box);
            Press(box, button);
            return said;
        }

        public static void Press(Form form, string button)
        {
            // The stub labels buttons with their DialogResult names, such as "Yes", "No" or "OK".
            form.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
        }

        /// <summary>Types a text into the open AlphaPad and presses OK.</summary>
        public void Pad(string text)
        {
            AlphaPad pad = (AlphaPad)Dialog();
            pad.SelectedText = text;
            Press(pad, "OK");
        }

        /// <summary>A click on a picture button of the panel's top bar.</summary>
        public static void Click(Control button)
        {
            Invoke(button, "OnClick", EventArgs.Empty);
        }

        private static void Invoke(Control control, string handler, EventArgs e)
        {
            control.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }
        #endregion
    }
}
