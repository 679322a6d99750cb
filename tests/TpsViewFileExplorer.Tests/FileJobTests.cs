/*
 * Tests the panel's file jobs through PanelHost: new folder, rename, copy and move with paste,
 * delete, and the properties viewer. Each test seeds files, starts the panel at /hd0a/HOME/, and
 * acts through taps, menu presses and the pad. It answers each message box with Answer, whose
 * returned string the tests compare as caption and text joined by a bar. Results are checked both
 * in the listed names and on disk through Exists and Read.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;

namespace DRAVEVIO.Robotics.Tps.FileExplorer.Tests
{
    public class FileJobTests : IDisposable
    {
        /// <summary>
        /// Expected, caption included, for a taken name both when a folder is made and when an item
        /// is renamed.
        /// </summary>
        private const string Exists = "Folder|A file or folder with this name already exists.";

        private readonly PanelHost _host = new PanelHost();

        public void Dispose()
        {
            _host.Dispose();
        }

        /// <summary>
        /// Selects name in the current folder, copies it, opens folder and pastes there. The folder
        /// must be listed in the current folder for Open to find it.
        /// </summary>
        private void Copy(string name, string folder)
        {
            _host.Tap(name);
            _host.Press("Copy");
            _host.Open(folder);
            _host.Press("Paste");
        }

        [Fact]
        public void NewFolderTakesAGoodNameAndRefusesAnInvalidOrTakenOne()
        {
            _host.Start();
            _host.NewFolder.PerformClick();
            Assert.Equal("Enter the name of the new folder", _host.Dialog().Text);

            // Every invalid name gives an Invalid name box, after which the pad stays open for
            // another try: empty, a dot at either end, or a backslash, colon or bar.
            foreach (string invalid in new[] { "", ".a", "a.", "a\\b", "a:b", "a|b" })
            {
                _host.Pad(invalid);
                Assert.StartsWith("Invalid name|", _host.Answer("OK"));
                Assert.IsType<AlphaPad>(_host.Dialog());
            }
            // A good name closes the pad; nothing is seeded in this test, so HOME then lists only
            // Progs.
            _host.Pad("Progs");
            Assert.Null(_host.Dialog());
            Assert.Equal(new[] { "Progs" }, _host.Names);

            _host.NewFolder.PerformClick();
            // A taken name also leaves the pad open.
            _host.Pad("Progs");
            Assert.Equal(Exists, _host.Answer("OK"));
            Assert.IsType<AlphaPad>(_host.Dialog());
        }

        [Fact]
        public void RenameAsksBeforeAFileChangesItsExtensionAndRenamesFolders()
        {
            _host.File("/hd0a/HOME/a.mod");
            _host.File("/hd0a/HOME/c.mod");
            _host.Dir("/hd0a/HOME/D");
            _host.Start();

            _host.Tap("a.mod");
            _host.Press("Rename");
            // Renaming to a free name with the same extension asks nothing.
            _host.Pad("b.mod");
            Assert.Equal(new[] { "D", "b.mod", "c.mod" }, _host.Names);

            _host.Tap("c.mod");
            _host.Press("Rename");
            // A taken name gives the Exists box and keeps the pad, which the test closes with
            // Cancel.
            _host.Pad("b.mod");
            Assert.Equal(Exists, _host.Answer("OK"));
            PanelHost.Press(_host.Dialog(), "Cancel");

            _host.Tap("b.mod");
            _host.Press("Rename");
            // Changing the extension asks first. No brings the pad back with the old name b.mod
            // selected, and a second try answered Yes renames the file.
            _host.Pad("b.txt");
            Assert.StartsWith("Rename|If you change a file name extension", _host.Answer("No"));
            Assert.Equal("b.mod", ((AlphaPad)_host.Dialog()).SelectedText);
            _host.Pad("b.txt");
            _host.Answer("Yes");
            Assert.Equal(new[] { "D", "b.txt", "c.mod" }, _host.Names);

            _host.Tap("D");
            _host.Press("Rename");
            // Renaming a folder goes through without a prompt.
            _host.Pad("E");
            Assert.Equal(new[] { "E", "b.txt", "c.mod" }, _host.Names);
        }

        [Fact]
        public void CopiedFilePastesElsewhereAsACopyInItsOwnFolderAndAsksBeforeOverwriting()
        {
            _host.File("/hd0a/HOME/a.mod", "new");
            _host.File("/hd0a/HOME/Other/a.mod", "old");
            _host.Dir("/hd0a/HOME/Empty");
            _host.Start();

            Copy("a.mod", "Empty");
            // Pasting into another folder keeps the name.
            Assert.Equal(new[] { "a.mod" }, _host.Names);

            _host.Home.PerformClick();
            // The clipboard stays after a paste, so one Copy serves several pastes. Pasting twice
            // into a.mod's own folder makes "Copy of a.mod" and then "Copy of a (2).mod". The
            // expected order puts folders first and then names ignoring case, and since a space
            // sorts before a dot, the (2) copy comes first.
            _host.Press("Paste");
            _host.Press("Paste");
            Assert.Equal(new[] { "Empty", "Other", "a.mod", "Copy of a (2).mod", "Copy of a.mod" }, _host.Names);

            _host.Open("Other");
            _host.Press("Paste");
            // No leaves the old content; pressing Paste again and answering Yes replaces it.
            Assert.Equal("Overwrite file|The file a.mod already exists here. Overwrite it?", _host.Answer("No"));
            Assert.Equal("old", _host.Read("/hd0a/HOME/Other/a.mod"));
            _host.Press("Paste");
            _host.Answer("Yes");
            Assert.Equal("new", _host.Read("/hd0a/HOME/Other/a.mod"));
        }

        [Fact]
        public void CopiedFolderPastesWithAllItHoldsMergesOverItsNameButNotIntoItself()
        {
            _host.File("/hd0a/HOME/Src/a.mod", "new");
            _host.File("/hd0a/HOME/Src/Sub/b.mod");
            _host.File("/hd0a/HOME/Dst/Src/a.mod", "old");
            _host.File("/hd0a/HOME/Dst/Src/keep.mod");
            _host.Start();

            // Pasting Src onto a Dst that already holds Src asks once for the whole folder. Yes
            // merges: a.mod is replaced, keep.mod, which only the target had, stays, and Sub is
            // added.
            Copy("Src", "Dst");
            Assert.Equal("Overwrite folder|The folder Src already exists here. Overwrite it?", _host.Answer("Yes"));
            Assert.Equal("new", _host.Read("/hd0a/HOME/Dst/Src/a.mod"));
            Assert.True(_host.Exists("/hd0a/HOME/Dst/Src/keep.mod"));
            Assert.True(_host.Exists("/hd0a/HOME/Dst/Src/Sub/b.mod"));

            _host.Home.PerformClick();
            // In Src's own parent, the paste makes "Copy of Src" with its subfolders.
            _host.Press("Paste");
            Assert.True(_host.Exists("/hd0a/HOME/Copy of Src/Sub/b.mod"));

            _host.Open("Src");
            _host.Open("Sub");
            // Pasting into Src/Sub is refused with a message, and the list is unchanged.
            _host.Press("Paste");
            Assert.EndsWith("A folder cannot be pasted into itself or into one of its subfolders.", _host.Answer("OK"));
            Assert.Equal(new[] { "b.mod" }, _host.Names);
        }

        [Fact]
        public void SeveralSelectedItemsArePastedTogether()
        {
            _host.File("/hd0a/HOME/a.mod");
            _host.File("/hd0a/HOME/F/x.mod");
            _host.Dir("/hd0a/HOME/Dst");
            _host.Start();

            _host.Tap("F");
            // The second Tap, with true, adds a.mod to the selection, so one Paste takes both, the
            // folder with its contents.
            _host.Tap("a.mod", true);
            _host.Press("Copy");
            _host.Open("Dst");
            _host.Press("Paste");

            Assert.Equal(new[] { "F", "a.mod" }, _host.Names);
            Assert.True(_host.Exists("/hd0a/HOME/Dst/F/x.mod"));

            // Both are there now: each prompt's answer is for its own item.
            _host.File("/hd0a/HOME/a.mod", "new");
            _host.File("/hd0a/HOME/F/x.mod", "new");
            // The prompt for a.mod comes first, although F was tapped first. A file seeded without
            // content reads back "x", so No left the first copy of a.mod, while Yes put the new
            // x.mod into Dst/F.
            _host.Press("Paste");
            Assert.Equal("Overwrite file|The file a.mod already exists here. Overwrite it?", _host.Answer("No"));
            Assert.Equal("Overwrite folder|The folder F already exists here. Overwrite it?", _host.Answer("Yes"));
            Assert.Equal("x", _host.Read("/hd0a/HOME/Dst/a.mod"));
            Assert.Equal("new", _host.Read("/hd0a/HOME/Dst/F/x.mod"));
        }

        [Fact]
        public void MoveOnOneDeviceMovesAcrossDevicesCopiesAndRemovesAndAsksOverATakenName()
        {
            _host.File("/hd0a/HOME/a.mod");
            _host.File("/hd0a/HOME/F/x.mod");
            _host.File("/hd0a/HOME/b.mod", "new");
            _host.File("/hd0a/HOME/Dst/b.mod", "old");
            _host.Dir("/usb0");
            _host.Start();

            _host.Tap("a.mod");
            _host.Press("Move");
            _host.Open("Dst");
            _host.Press("Paste");
            // Within one device the file is moved, and it is the selected item in the target after
            // the paste.
            Assert.Equal(new[] { "a.mod" }, _host.Selected);
            Assert.False(_host.Exists("/hd0a/HOME/a.mod"));

            _host.Home.PerformClick();
            _host.Tap("F");
            _host.Press("Move");
            _host.Up.PerformClick();
            _host.Up.PerformClick();
            _host.Tap("usb0");
            // Pasting on another device copies the folder and then removes it from its old place.
            _host.Press("Paste");
            Assert.True(_host.Exists("/usb0/F/x.mod"));
            Assert.False(_host.Exists("/hd0a/HOME/F"));

            _host.Home.PerformClick();
            _host.Tap("b.mod");
            _host.Press("Move");
            _host.Open("Dst");
            _host.Press("Paste");
            // Yes overwrites the target and still removes the source.
            Assert.Equal("Overwrite file|The file b.mod already exists here. Overwrite it?", _host.Answer("Yes"));
            Assert.Equal("new", _host.Read("/hd0a/HOME/Dst/b.mod"));
            Assert.False(_host.Exists("/hd0a/HOME/b.mod"));
            Assert.Equal(new[] { "b.mod" }, _host.Selected);

            _host.File("/hd0a/HOME/c.mod", "new");
            _host.File("/hd0a/HOME/d.mod", "new");
            _host.File("/hd0a/HOME/Dst/c.mod", "old");
            _host.File("/hd0a/HOME/Dst/d.mod", "old");
            _host.Home.PerformClick();
            _host.Tap("c.mod");
            _host.Tap("d.mod", true);
            _host.Press("Move");
            _host.Open("Dst");
            _host.Press("Paste");
            // Both files are taken in Dst. The prompt for d.mod, selected last, comes first. No
            // keeps both d.mod files as they were, and Yes for c.mod moves it.
            Assert.Equal("Overwrite file|The file d.mod already exists here. Overwrite it?", _host.Answer("No"));
            _host.Answer("Yes");
            Assert.Equal("new", _host.Read("/hd0a/HOME/Dst/c.mod"));
            Assert.Equal("old", _host.Read("/hd0a/HOME/Dst/d.mod"));
            Assert.True(_host.Exists("/hd0a/HOME/d.mod"));
        }

        [Fact]
        public void DeleteAsksThenRemovesAFileAFolderOrSeveralAndNoKeepsThem()
        {
            _host.File("/hd0a/HOME/a.mod");
            _host.File("/hd0a/HOME/b.mod");
            _host.File("/hd0a/HOME/c.mod");
            _host.File("/hd0a/HOME/D/x.mod");
            _host.Start();

            _host.Tap("a.mod");
            _host.Press("Delete");
            // No keeps the file; Delete again, answered Yes, removes it.
            Assert.Equal("Warning|The file a.mod will be deleted. Continue?", _host.Answer("No"));
            Assert.True(_host.Exists("/hd0a/HOME/a.mod"));
            _host.Press("Delete");
            _host.Answer("Yes");

            _host.Tap("D");
            _host.Press("Delete");
            // A folder's prompt says it goes with all it holds, and Yes removes x.mod with it.
            Assert.StartsWith("Warning|The folder D and all it contains", _host.Answer("Yes"));

            _host.Tap("b.mod");
            _host.Tap("c.mod", true);
            _host.Press("Delete");
            // Two selected items get one prompt naming their count. Afterwards HOME is empty both
            // in the list and on disk, and Delete is disabled with nothing selected.
            Assert.Equal("Warning|The 2 selected items will be deleted. Continue?", _host.Answer("Yes"));
            Assert.Empty(_host.Names);
            Assert.Empty(Directory.GetFileSystemEntries(_host.Local("/hd0a/HOME")));
            Assert.False(_host.Command("Delete").Enabled);
        }

        [Fact]
        public void DeletingAFileRemovedMeanwhileSaysItIsLost()
        {
            _host.File("/hd0a/HOME/a.mod");
            _host.Start();
            _host.Tap("a.mod");
            // The file is removed on disk after being selected, so the panel still offers to
            // delete it. The confirmation is answered Yes, and a second box reports the failure.
            File.Delete(_host.Local("/hd0a/HOME/a.mod"));

            _host.Press("Delete");
            _host.Answer("Yes");

            Assert.Equal("Delete failed|The file could not be found.", _host.Answer("OK"));
        }

        [Fact]
        public void PropertiesOfAFileShowItsTypeLocationSizeAndDates()
        {
            // 1536 bytes must show as "1.5 KB", since 1536 / 1024 = 1.5; the location is the
            // containing folder with a trailing slash.
            _host.File("/hd0a/HOME/Mod/big.mod", new string('x', 1536));
            File.SetLastWriteTime(_host.Local("/hd0a/HOME/Mod/big.mod"), new DateTime(2024, 3, 5, 14, 7, 9));
            File.SetLastAccessTime(_host.Local("/hd0a/HOME/Mod/big.mod"), new DateTime(2023, 12, 25, 8, 0, 0));
            _host.Start();
            _host.Open("Mod");
            _host.Tap("big.mod");

            _host.Press("Properties");

            Form viewer = _host.Dialog();
            Assert.Equal("big.mod Properties", viewer.Text);
            // As the expected strings show, Texts joins the viewer's texts with bars. So each
            // Contains checks a run of them: the three labels, then their values, then the two
            // time labels and the two times set above, in long weekday form with a 24-hour clock.
            string texts = PanelHost.Texts(viewer);
            Assert.Contains("Type of file:|Location:|Size:|", texts);
            Assert.Contains("|.mod File|/hd0a/HOME/Mod/|1.5 KB|", texts);
            Assert.Contains("Modified:|Accessed:|Tuesday, March 5, 2024, 14:07:09|Monday, December 25, 2023, 08:00:00", texts);
            ((GTPUMasterDialog)viewer).CancelItem.PerformClick();
            // The viewer's CancelItem closes it, leaving no dialog.
            Assert.Null(_host.Dialog());
        }

        [Fact]
        public void PropertiesOfAFolderCountWhatItHoldsAndShowSizeAddsItAllUp()
        {
            _host.File("/hd0a/HOME/D/a", new string('x', 1000));
            _host.File("/hd0a/HOME/D/Sub/b", new string('x', 2000));
            _host.Dir("/hd0a/HOME/D/Sub2");
            _host.Start();
            _host.Tap("D");
            _host.Press("Properties");
            GTPUMasterDialog viewer = (GTPUMasterDialog)_host.Dialog();
            Assert.Contains("Folder|/hd0a/HOME/|", PanelHost.Texts(viewer));
            // Contains counts only D's direct children: the file a and the folders Sub and Sub2,
            // not b inside Sub. The size stays hidden until it is asked for.
            Assert.Contains("Contains:|1 Files, 2 Folders", PanelHost.Texts(viewer));
            Assert.DoesNotContain("Size:", PanelHost.Texts(viewer));

            // ActionItem asks first, in a box answered over the viewer. The size then adds up
            // everything below D: 1000 + 2000 = 3000 bytes, and 3000 / 1024 ≈ 2.93 KB.
            viewer.ActionItem.PerformClick();
            _host.Answer("Yes", viewer);

            Assert.Contains("Size:", PanelHost.Texts(viewer));
            Assert.Contains("|2.93 KB|", PanelHost.Texts(viewer));
        }

        [Fact]
        public void AfterShowSizeOfASubfolderNewFolderIsMadeInTheShownFolder()
        {
            _host.File("/hd0a/HOME/D/a");
            _host.Start();
            _host.Tap("D");
            _host.Press("Properties");
            GTPUMasterDialog viewer = (GTPUMasterDialog)_host.Dialog();
            // Showing the size of D must not move the panel into D, so New folder afterwards is
            // made in HOME, next to D.
            viewer.ActionItem.PerformClick();
            _host.Answer("Yes", viewer);
            viewer.CancelItem.PerformClick();

            _host.NewFolder.PerformClick();
            _host.Pad("New");

            Assert.True(_host.Exists("/hd0a/HOME/New"));
            Assert.Equal(new[] { "D", "New" }, _host.Names);
        }

        [Fact]
        public void AfterAFolderIsCopiedOverwritingAFileReplacesOnlyThatFile()
        {
            _host.File("/hd0a/HOME/F/x.mod");
            _host.Dir("/hd0a/HOME/Dst");
            _host.File("/hd0a/HOME/a.mod", "new");
            _host.File("/hd0a/HOME/Other/a.mod", "old");
            _host.Start();
            // A folder copy comes first, then a file copy over a taken name. Yes must replace only
            // Other/a.mod, and the folder copied earlier into Dst stays as it was.
            Copy("F", "Dst");
            _host.Home.PerformClick();

            Copy("a.mod", "Other");
            _host.Answer("Yes");

            Assert.Equal("new", _host.Read("/hd0a/HOME/Other/a.mod"));
            Assert.True(_host.Exists("/hd0a/HOME/Dst/F/x.mod"));
        }
    }
}
