// Stand-in for the robot controller (DRAVEVIO.Robotics.Dcl.Controller): the user's rights (UAS), the HOME
// variable and the storage devices, which are the folders of the controller root (see FileSystem).
// A right named in the setting TPS_UAS_DENIED (names separated by commas) is withheld; by default all are granted.
// Not the product's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace DRAVEVIO.Robotics.Dcl
{
    public enum StorageDeviceType { Removable, USB, RAMDisk, HardDrive, Network }

    public class StorageDeviceInfo
    {
        internal StorageDeviceInfo(string name, StorageDeviceType type, bool enabled)
        {
            Name = name;
            Type = type;
            Enabled = enabled;
        }//StorageDeviceInfo

        public string Name { get; private set; }
        public StorageDeviceType Type { get; private set; }
        public bool Enabled { get; private set; }
    }//StorageDeviceInfo

    public class Controller : IDisposable
    {
        /// <summary>A right that the controller grants the user.</summary>
        public sealed class Grant
        {
            internal Grant()
            {
            }//Grant
        }//Grant

        /// <summary>The grant of a right, or null where the user lacks it.</summary>
        public Grant CheckUASRights(string name)
        {
            string denied = Environment.GetEnvironmentVariable("TPS_UAS_DENIED") ?? string.Empty;
            foreach (string right in denied.Split(','))
            {
                if (right.Trim() == name)
                    return null;
            }//foreach
            return new Grant();
        }//CheckUASRights

        public void GetEnvVariable(string name, ref string value)
        {
            if (name != "HOME")
                throw new GeneralException(ReturnCodeRobAPI.NotFound, "No such variable: " + name, null);
            value = FileSystem.HomeDirectory;
        }//GetEnvVariable

        /// <summary>The device folders of the controller root; the type comes from the name.</summary>
        public List<StorageDeviceInfo> GetStorageDevices()
        {
            List<StorageDeviceInfo> devices = new List<StorageDeviceInfo>();
            string[] folders = Directory.GetDirectories(FileSystem.Root);
            Array.Sort(folders, StringComparer.Ordinal);
            foreach (string folder in folders)
            {
                string name = Path.GetFileName(folder);
                StorageDeviceType type = StorageDeviceType.Removable;
                if (name.StartsWith("usb"))
                    type = StorageDeviceType.USB;
                else if (name.StartsWith("hd"))
                    type = StorageDeviceType.HardDrive;
                else if (name.StartsWith("ram"))
                    type = StorageDeviceType.RAMDisk;
                else if (name.StartsWith("net"))
                    type = StorageDeviceType.Network;
                devices.Add(new StorageDeviceInfo(name, type, true));
            }//foreach
            return devices;
        }//GetStorageDevices

        public void Dispose()
        {
        }//Dispose
    }//Controller
}
