using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TORDAFEN
{
    /// <summary>
    /// The most recently used project files, shown as numbered items under a menu item and kept
    /// under HKEY_CURRENT_USER\&lt;registryKeyName&gt; as the values File1, File2, ...
    /// </summary>
    public class MruStripMenu
    {
        /// <summary>
        /// Called with the index of the clicked entry and its file name.
        /// </summary>
        public delegate void ClickedHandler(int number, string filename);

        private readonly ToolStripMenuItem recentFileMenuItem;
        private readonly ClickedHandler clickedHandler;
        private readonly string registryKeyName;
        private readonly int maxEntries;
        private readonly List<string> files = new List<string>();

        public MruStripMenu(ToolStripMenuItem recentFileMenuItem, ClickedHandler clickedHandler, string registryKeyName, bool loadFromRegistry, int maxEntries)
        {
            this.recentFileMenuItem = recentFileMenuItem;
            this.clickedHandler = clickedHandler;
            this.registryKeyName = registryKeyName;
            this.maxEntries = maxEntries;
            if (loadFromRegistry)
            {
                LoadFromRegistry();
            }
            RebuildMenu();
        }

        /// <summary>
        /// Puts the file at the top of the list, removing an older entry of the same file and
        /// the entries beyond the maximum.
        /// </summary>
        public void AddFile(string filename)
        {
            string fullName = Path.GetFullPath(filename);
            files.RemoveAll(f => string.Equals(f, fullName, StringComparison.OrdinalIgnoreCase));
            files.Insert(0, fullName);
            if (files.Count > maxEntries)
            {
                files.RemoveRange(maxEntries, files.Count - maxEntries);
            }
            RebuildMenu();
        }

        public void RemoveFile(int number)
        {
            if (number >= 0 && number < files.Count)
            {
                files.RemoveAt(number);
                RebuildMenu();
            }
        }

        /// <summary>
        /// Moves the entry with the given index to the top of the list.
        /// </summary>
        public void SetFirstFile(int number)
        {
            if (number > 0 && number < files.Count)
            {
                string file = files[number];
                files.RemoveAt(number);
                files.Insert(0, file);
                RebuildMenu();
            }
        }

        public void SaveToRegistry()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKeyName);
            if (key == null)
            {
                return;
            }
            using (key)
            {
                foreach (string name in key.GetValueNames())
                {
                    key.DeleteValue(name, false);
                }
                for (int i = 0; i < files.Count; i++)
                {
                    key.SetValue("File" + (i + 1).ToString(), files[i]);
                }
            }
        }

        private void LoadFromRegistry()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKeyName);
            if (key == null)
            {
                return;
            }
            using (key)
            {
                for (int i = 1; i <= maxEntries; i++)
                {
                    string file = key.GetValue("File" + i.ToString()) as string;
                    if (!string.IsNullOrEmpty(file))
                    {
                        files.Add(file);
                    }
                }
            }
        }

        private void RebuildMenu()
        {
            recentFileMenuItem.DropDownItems.Clear();
            for (int i = 0; i < files.Count; i++)
            {
                int number = i;
                string file = files[i];
                ToolStripMenuItem item = new ToolStripMenuItem((i + 1).ToString() + " " + file);
                item.Click += delegate { clickedHandler(number, file); };
                recentFileMenuItem.DropDownItems.Add(item);
            }
        }
    }
}
