/*
 * Checks the panel's first view: files and folders are laid under the controller's HOME, the panel
 * is started as the host starts it, and its title, path and rows are compared.
 */
using System;
using Xunit;

namespace DRAVEVIO.Robotics.Tps.FileExplorer.Tests
{
    public class StartTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own temporary root,
        /// deleted in Dispose.
        /// </summary>
        private readonly PanelHost _host = new PanelHost();

        public void Dispose()
        {
            _host.Dispose();
        }

        [Fact]
        public void StartedByTheHostItListsHomeFoldersFirstWithTheirTypes()
        {
            _host.File("/hd0a/HOME/b.mod");
            _host.File("/hd0a/HOME/a.cfg");
            _host.File("/hd0a/HOME/notes");
            _host.Dir("/hd0a/HOME/Zeta");
            _host.Dir("/hd0a/HOME/Mod");

            _host.Start();

            Assert.Equal("FlexPendant Explorer", _host.Panel.Text);
            Assert.Equal("Path: /hd0a/HOME/", _host.PathLabel.Text);
            Assert.Equal(new[] { "Mod", "Zeta", "a.cfg", "b.mod", "notes" }, _host.Names);
            // The type column is the extension followed by " File", so notes, which has none,
            // shows " File".
            Assert.Equal(new[] { "Folder", "Folder", ".cfg File", ".mod File", " File" }, _host.Types);
        }
    }
}
