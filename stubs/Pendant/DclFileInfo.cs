// Stand-in for the controller library's file infos (DRAVEVIO.Robotics.Dcl): what a listing of the
// controller's mass storage gives for each entry. Not the product's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace DRAVEVIO.Robotics.Dcl
{
    public enum FileType { File, Directory, Partition }

    public class DclFileInfo
    {
        internal DclFileInfo(string name, string path, FileSystemInfo info)
        {
            Name = name;
            Path = path;
            Type = (info is DirectoryInfo) ? FileType.Directory : FileType.File;
        }//DclFileInfo

        public string Name { get; private set; }

        /// <summary>The containing directory, as /device/dir/.../</summary>
        public string Path { get; private set; }

        public string FullName { get { return Path + Name; } }

        public FileType Type { get; private set; }
    }//DclFileInfo

    public class DclFileInfoEx : DclFileInfo
    {
        internal DclFileInfoEx(string name, string path, FileSystemInfo info)
            : base(name, path, info)
        {
            Extension = info.Extension;
            Size = (info is FileInfo) ? ((FileInfo)info).Length : 0;
            CreationTime = info.CreationTime;
            LastWriteTime = info.LastWriteTime;
            LastAccessTime = info.LastAccessTime;
            IsHidden = (info.Attributes & FileAttributes.Hidden) != 0;
        }//DclFileInfoEx

        public string Extension { get; private set; }
        public long Size { get; private set; }
        public DateTime CreationTime { get; private set; }
        public DateTime LastWriteTime { get; private set; }
        public DateTime LastAccessTime { get; private set; }
        public bool IsHidden { get; private set; }
    }//DclFileInfoEx

    public class DclFileInfoExCollection : IEnumerable
    {
        private readonly List<DclFileInfoEx> _items;

        public DclFileInfoExCollection(int capacity)
        {
            _items = new List<DclFileInfoEx>(capacity);
        }//DclFileInfoExCollection

        internal DclFileInfoExCollection(List<DclFileInfoEx> items)
        {
            _items = items;
        }//DclFileInfoExCollection

        public int Count { get { return _items.Count; } }

        public DclFileInfoEx this[int index] { get { return _items[index]; } }

        public object SyncRoot { get { return ((ICollection)_items).SyncRoot; } }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }//GetEnumerator

        /// <summary>Folders first, then files, each by name.</summary>
        public void SortDirFiles()
        {
            _items.Sort(delegate (DclFileInfoEx a, DclFileInfoEx b)
            {
                if (a.Type != b.Type)
                    return (a.Type == FileType.Directory) ? -1 : 1;
                return string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase);
            });
        }//SortDirFiles
    }//DclFileInfoExCollection
}
