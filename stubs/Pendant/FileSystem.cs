// Stand-in for the controller's file system (DRAVEVIO.Robotics.Dcl.FileSystem). The controller's mass storage
// is a folder of this machine, the controller root (setting TPS_CONTROLLER_ROOT, else ~/.tps/controller),
// created with its system device hd0a and HOME if missing. Each folder in it is a storage device.
// Controller paths look like /hd0a/HOME/Mod/: device first, '/' separated. Not the product's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace DRAVEVIO.Robotics.Dcl
{
    public class FileSystem : IDisposable
    {
        #region Controller storage
        internal const string SystemDevice = "hd0a";
        internal const string HomeDirectory = "/" + SystemDevice + "/HOME/";

        /// <summary>The folder of this machine that holds the controller's storage devices.</summary>
        internal static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("TPS_CONTROLLER_ROOT");
                if (string.IsNullOrEmpty(root))
                    root = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tps", "controller");
                Directory.CreateDirectory(_ToLocal(root, HomeDirectory));
                return root;
            }
        }//Root

        private static string[] _Segments(string path)
        {
            return path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }//_Segments

        private static string _ToLocal(string root, string path)
        {
            string local = root;
            foreach (string segment in _Segments(path))
                local = System.IO.Path.Combine(local, segment);
            return local;
        }//_ToLocal

        private static string _ToLocal(string path)
        {
            return _ToLocal(Root, path);
        }//_ToLocal

        /// <summary>A path in the /device/dir/.../ form.</summary>
        private static string _Normalize(string path)
        {
            return "/" + string.Join("/", _Segments(path)) + "/";
        }//_Normalize
        #endregion

        private string _currentDirectory = HomeDirectory;

        /// <summary>Set: a device name or a path; get: /device/dir/.../</summary>
        public string CurrentDirectory
        {
            get { return _currentDirectory; }
            set { _currentDirectory = _Normalize(value); }
        }//CurrentDirectory

        public string SystemStorageDevice { get { return SystemDevice; } }

        /// <summary>To the parent directory; string.Empty when already at a device's root.</summary>
        public string MoveUp()
        {
            string[] segments = _Segments(_currentDirectory);
            if (segments.Length <= 1)
                return string.Empty;
            CurrentDirectory = string.Join("/", segments, 0, segments.Length - 1);
            return CurrentDirectory;
        }//MoveUp

        public bool DirectoryExists(string path)
        {
            return Directory.Exists(_ToLocal(path));
        }//DirectoryExists

        public bool FileInfoExist(string directory, string name)
        {
            return _Exists(directory + "/" + name);
        }//FileInfoExist

        #region Listing
        public void GetFiles(string filter, out DclFileInfoExCollection files)
        {
            files = new DclFileInfoExCollection(_List(filter, _currentDirectory));
        }//GetFiles

        public void GetFiles(string filter, out DclFileInfo[] files)
        {
            GetFiles(filter, _currentDirectory, out files);
        }//GetFiles

        public void GetFiles(string filter, string directory, out DclFileInfo[] files)
        {
            files = _List(filter, directory).ToArray();
        }//GetFiles

        /// <summary>Like the controller, a listing starts with the entries . and ..</summary>
        private static List<DclFileInfoEx> _List(string filter, string directory)
        {
            string path = _Normalize(directory);
            DirectoryInfo dir = new DirectoryInfo(_ToLocal(path));
            if (!dir.Exists)
                throw new GeneralException(ReturnCodeRobAPI.NotFound, "No such directory: " + path, null);
            List<DclFileInfoEx> list = new List<DclFileInfoEx>();
            list.Add(new DclFileInfoEx(".", path, dir));
            list.Add(new DclFileInfoEx("..", path, dir));
            foreach (FileSystemInfo info in dir.GetFileSystemInfos(filter == string.Empty ? "*" : filter))
                list.Add(new DclFileInfoEx(info.Name, path, info));
            return list;
        }//_List
        #endregion

        #region Changes
        public void CreateDirectory(string path)
        {
            _MustNotExist(path);
            _Do(delegate { Directory.CreateDirectory(_ToLocal(path)); });
        }//CreateDirectory

        public void RemoveFile(string path)
        {
            _MustExist(path);
            File.Delete(_ToLocal(path));
        }//RemoveFile

        /// <summary>Removes a directory with all it holds.</summary>
        public void RemoveDirectory(string path)
        {
            _MustExist(path);
            Directory.Delete(_ToLocal(path), true);
        }//RemoveDirectory

        /// <summary>Renames or moves a file or a directory.</summary>
        public void RenameFile(string oldPath, string newPath)
        {
            _MustExist(oldPath);
            _MustNotExist(newPath);
            if (Directory.Exists(_ToLocal(oldPath)))
                _Do(delegate { Directory.Move(_ToLocal(oldPath), _ToLocal(newPath)); });
            else
                _Do(delegate { File.Move(_ToLocal(oldPath), _ToLocal(newPath)); });
        }//RenameFile

        public void CopyFile(string source, string destination)
        {
            _MustExist(source);
            _MustNotExist(destination);
            _Do(delegate { File.Copy(_ToLocal(source), _ToLocal(destination)); });
        }//CopyFile

        public void SaveFile(string source, string destination)
        {
            CopyFile(source, destination);
        }//SaveFile

        /// <summary>Copies a directory with all it holds.</summary>
        public void CopyDirectory(string source, string destination)
        {
            _MustExist(source);
            _MustNotExist(destination);
            _Do(delegate { _CopyTree(new DirectoryInfo(_ToLocal(source)), _ToLocal(destination)); });
        }//CopyDirectory

        private static void _CopyTree(DirectoryInfo source, string destination)
        {
            Directory.CreateDirectory(destination);
            foreach (FileInfo file in source.GetFiles())
                file.CopyTo(System.IO.Path.Combine(destination, file.Name));
            foreach (DirectoryInfo dir in source.GetDirectories())
                _CopyTree(dir, System.IO.Path.Combine(destination, dir.Name));
        }//_CopyTree
        #endregion

        #region Errors
        private static bool _Exists(string path)
        {
            string local = _ToLocal(path);
            return File.Exists(local) || Directory.Exists(local);
        }//_Exists

        private static void _MustExist(string path)
        {
            if (!_Exists(path))
                throw new GeneralException(ReturnCodeRobAPI.NotFound, "No such file or directory: " + path, null);
        }//_MustExist

        private static void _MustNotExist(string path)
        {
            if (_Exists(path))
                throw new GeneralException(ReturnCodeRobAPI.ObjectExist, "The name is taken: " + path, null);
        }//_MustNotExist

        /// <summary>Runs a write; a full disk fails with VolFull.</summary>
        private static void _Do(Action write)
        {
            try
            {
                write();
            }//try
            catch (IOException e) when ((e.HResult & 0xFFFF) == 39 || (e.HResult & 0xFFFF) == 112)
            {
                throw new GeneralException(ReturnCodeRobAPI.VolFull, e.Message, e);
            }//catch
        }//_Do
        #endregion

        public void Dispose()
        {
        }//Dispose
    }//FileSystem
}
