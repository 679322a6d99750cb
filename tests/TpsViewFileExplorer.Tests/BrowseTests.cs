/*
 * Drives the file explorer panel through PanelHost in xUnit tests of browsing and of user rights.
 * Each test seeds files under device-named paths, starts the panel, then taps items and clicks
 * buttons, and checks the listed names, the path label and which commands are enabled. BrowseTests
 * seeds the same three files in its constructor and expects the panel to open at /hd0a/HOME/.
 * RightsTests builds its host inside each test, passing a right name and, in one case, a settings
 * line. xUnit makes a new instance for each test, so no host or seeded file is shared between
 * tests.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Controls;
using Xunit;
using ListView = DRAVEVIO.Robotics.Tps.Windows.Forms.ListView;

namespace DRAVEVIO.Robotics.Tps.FileExplorer.Tests
{
    public class BrowseTests : IDisposable
    {
        /// <summary>
        /// Disposed after each test in Dispose; Local turns a seeded path into the disk path behind
        /// it, as its use with Directory.Delete shows.
        /// </summary>
        private readonly PanelHost _host = new PanelHost();

        public BrowseTests()
        {
            // Two files under HOME and one on a second device give the lists the tests expect:
            // HOME shows the folder Mod and top.cfg, and the device list shows hd0a and usb0.
            _host.File("/hd0a/HOME/Mod/main.mod");
            _host.File("/hd0a/HOME/top.cfg");
            _host.File("/usb0/backup.prg");
        }

        public void Dispose()
        {
            _host.Dispose();
        }

        /// <summary>
        /// A folder takes two taps. The first only selects it, so the list stays the same and Copy
        /// and Properties become enabled. The second opens it, which leaves nothing selected and
        /// disables Copy again.
        /// </summary>
        [Fact]
        public void FirstTapOnAFolderSelectsItAndTheSecondOpensIt()
        {
            _host.Start();

            _host.Tap("Mod");
            Assert.Equal(new[] { "Mod", "top.cfg" }, _host.Names);
            Assert.True(_host.Command("Copy").Enabled);
            Assert.True(_host.Command("Properties").Enabled);

            _host.Tap("Mod");
            Assert.Equal(new[] { "main.mod" }, _host.Names);
            Assert.Equal("Path: /hd0a/HOME/Mod/", _host.PathLabel.Text);
            Assert.False(_host.Command("Copy").Enabled);
        }

        [Fact]
        public void UpListsTheParentAndAtADevicesRootTheDevices()
        {
            _host.Start();
            _host.Open("Mod");

            // Three Ups from Mod climb one level each: first to HOME, then to the device root
            // /hd0a/ listing HOME, then to the device list. There each device's type is shown, the
            // path label is hidden and New folder is disabled.
            _host.Up.PerformClick();
            Assert.Equal("Path: /hd0a/HOME/", _host.PathLabel.Text);
            _host.Up.PerformClick();
            Assert.Equal(new[] { "HOME" }, _host.Names);
            _host.Up.PerformClick();

            Assert.Equal(new[] { "hd0a", "usb0" }, _host.Names);
            Assert.Equal(new[] { "Hard drive", "Removable disk" }, _host.Types);
            Assert.False(_host.PathLabel.Visible);
            Assert.False(_host.NewFolder.Enabled);
        }

        [Fact]
        public void TappingAStorageDeviceOpensIt()
        {
            _host.Start();
            _host.Up.PerformClick();
            _host.Up.PerformClick();

            // Unlike a folder, a device opens on the first tap, and inside it New folder is
            // enabled again.
            _host.Tap("usb0");

            Assert.Equal(new[] { "backup.prg" }, _host.Names);
            Assert.Equal("Path: /usb0/", _host.PathLabel.Text);
            Assert.True(_host.NewFolder.Enabled);
        }

        [Fact]
        public void HomeGoesBackToHome()
        {
            _host.Start();
            _host.Up.PerformClick();
            _host.Up.PerformClick();
            _host.Tap("usb0");

            // Home goes back to /hd0a/HOME/ even from another device.
            _host.Home.PerformClick();

            Assert.Equal(new[] { "Mod", "top.cfg" }, _host.Names);
            Assert.Equal("Path: /hd0a/HOME/", _host.PathLabel.Text);
        }

        [Fact]
        public void RefreshShowsWhatChangedOutsideInTheFolderOrTheDeviceList()
        {
            _host.Start();
            _host.File("/hd0a/HOME/new.mod");
            // The refresh command sits on the panel's CancelItem. The file added after Start is
            // listed once it is clicked, and the same click on the device list picks up the new
            // /usb1.
            Assert.Equal("Refresh", _host.Panel.CancelItem.Text);

            _host.Panel.CancelItem.PerformClick();
            Assert.Equal(new[] { "Mod", "new.mod", "top.cfg" }, _host.Names);

            _host.Up.PerformClick();
            _host.Up.PerformClick();
            _host.Dir("/usb1");
            _host.Panel.CancelItem.PerformClick();
            Assert.Equal(new[] { "hd0a", "usb0", "usb1" }, _host.Names);
        }

        [Fact]
        public void ListAndDetailsButtonsSwitchTheViewAndFrameThePressedOne()
        {
            _host.Start();
            // The view buttons are the picture buttons that share the path label's parent, in
            // control order: index 0 switches to the list view and index 1 to details. Only the
            // pressed one gets a single-line border, and details is the starting view.
            TpsCtrlPicButtonEx[] buttons = _host.PathLabel.Parent.Controls.OfType<TpsCtrlPicButtonEx>().ToArray();
            Assert.Equal(View.Details, _host.List.View);
            Assert.Equal(BorderStyle.FixedSingle, buttons[1].BorderStyle);

            PanelHost.Click(buttons[0]);
            Assert.Equal(View.List, _host.List.View);
            Assert.Equal(new[] { BorderStyle.FixedSingle, BorderStyle.None }, buttons.Select(b => b.BorderStyle).ToArray());

            PanelHost.Click(buttons[1]);
            Assert.Equal(View.Details, _host.List.View);
            Assert.Equal(new[] { BorderStyle.None, BorderStyle.FixedSingle }, buttons.Select(b => b.BorderStyle).ToArray());
        }

        [Fact]
        public void ThePanelStartsWhereItWasLeftOrAtHomeWhereThatFolderIsGone()
        {
            _host.Start();
            _host.Open("Mod");
            // Restart reopens the panel in the folder it was left in; when it was left at the
            // device list, it comes back there.
            _host.Restart();
            Assert.Equal("Path: /hd0a/HOME/Mod/", _host.PathLabel.Text);
            Assert.Equal(new[] { "main.mod" }, _host.Names);

            _host.Up.PerformClick();
            _host.Up.PerformClick();
            _host.Up.PerformClick();
            _host.Restart();
            Assert.Equal(new[] { "hd0a", "usb0" }, _host.Names);

            _host.Tap("hd0a");
            _host.Open("HOME");
            _host.Open("Mod");
            // The callback deletes the remembered Mod folder on disk, so the panel must fall back
            // to HOME, which now holds only top.cfg.
            _host.Restart(() => System.IO.Directory.Delete(_host.Local("/hd0a/HOME/Mod"), true));
            Assert.Equal("Path: /hd0a/HOME/", _host.PathLabel.Text);
            Assert.Equal(new[] { "top.cfg" }, _host.Names);
        }
    }

    public class RightsTests : IDisposable
    {
        /// <summary>
        /// Each test assigns this before Start, and Dispose relies on that; a test that did not
        /// would fail in Dispose with a null reference.
        /// </summary>
        private PanelHost _host;

        public void Dispose()
        {
            _host.Dispose();
        }

        [Fact]
        public void WithoutReadRightOnlyTheAccessDeniedTextShows()
        {
            // Built with UAS_FTP_READ, the panel is expected to show a single label starting
            // "Access denied." and no list view.
            _host = new PanelHost("UAS_FTP_READ");
            _host.Start();

            Label text = _host.Panel.MainPanel.Controls.OfType<Label>().Single();
            Assert.StartsWith("Access denied.", text.Text);
            Assert.Empty(_host.Panel.MainPanel.Controls.OfType<ListView>());
        }

        [Fact]
        public void WithoutWriteRightTheChangingCommandsAreNotThere()
        {
            // With UAS_FTP_WRITE the menu keeps only two items. They are told apart by their image
            // tags, which the Resources stub sets to the image name.
            _host = new PanelHost("UAS_FTP_WRITE");
            _host.Start();

            Assert.Equal(2, _host.Panel.Menu.MenuItems.Count);
            Assert.Equal(new[] { "TpsOpenSaveUp.png", "TpsHome.png" }, _host.Panel.Menu.MenuItems.Select(i => i.Image.Tag));
        }

        [Fact]
        public void WithViewLevelVisibleTheyAreThereAndDenyButPropertiesWorks()
        {
            _host = new PanelHost("UAS_FTP_WRITE");
            // The line follows the settings file format (section, name and value split by tabs)
            // and sets level in UASViewLevel to Visible. The commands are then present, but each
            // changing one and New folder answers with an Access denied warning, a.mod stays, and
            // Properties still opens.
            _host.Settings("UASViewLevel\tlevel\tVisible");
            _host.File("/hd0a/HOME/a.mod");
            _host.Start();
            _host.Tap("a.mod");

            foreach (string command in new[] { "Copy", "Move", "Rename", "Delete" })
            {
                _host.Press(command);
                Assert.StartsWith("Warning|Access denied.", _host.Answer("OK"));
            }
            _host.NewFolder.PerformClick();
            Assert.StartsWith("Warning|Access denied.", _host.Answer("OK"));
            Assert.True(_host.Exists("/hd0a/HOME/a.mod"));

            _host.Press("Properties");
            Assert.Equal("a.mod Properties", _host.Dialog().Text);
        }
    }
}
