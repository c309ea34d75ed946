/*
 * Checks a recent-files menu against a per-user registry key. Two added files appear newest first.
 * A second menu built on the same key after SaveToRegistry reads both back and passes the clicked
 * entry's file to its callback. RemoveFile(0) then drops the newest entry. The key is deleted
 * before and after, so each run starts with no entries.
 */
using System.Windows.Forms;
using Xunit;

namespace TORDAFEN.Tests
{
    public class MruStripMenuTests
    {
        [Fact]
        public void RecentProjectIsListedFirstSurvivesTheRegistryAndIsRemoved()
        {
            string key = @"Software\TORDAFEN.Tests\MRU";
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key, false);
            var recent = new ToolStripMenuItem();
            var menu = new MruStripMenu(recent, (n, f) => { }, key, true, 5);
            menu.AddFile("/tmp/a.ksx");
            menu.AddFile("/tmp/b.ksx");
            Assert.EndsWith("b.ksx", recent.DropDownItems[0].Text);
            menu.SaveToRegistry();

            var reread = new ToolStripMenuItem();
            string clicked = null;
            var menu2 = new MruStripMenu(reread, (n, f) => clicked = f, key, true, 5);
            Assert.Equal(2, reread.DropDownItems.Count);
            reread.DropDownItems[1].PerformClick();
            Assert.Equal("/tmp/a.ksx", clicked);

            menu2.RemoveFile(0);
            Assert.Single(reread.DropDownItems);
            Assert.EndsWith("a.ksx", reread.DropDownItems[0].Text);
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key, false);
        }
    }
}
