// Stand-in for the pendant's system settings (DRAVEVIO.Robotics.Tps.Settings): properties by section and name,
// kept in a settings file (setting TPS_SETTINGS_FILE, else ~/.tps/fpsettings.txt, one "section<TAB>name<TAB>value"
// a line) that StoreSettings writes and the next start reads. Not the product's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace DRAVEVIO.Robotics.Tps.Settings
{
    public enum UASViewLevelTypes { Visible }

    public class TpsFPSystemSettings
    {
        private readonly string _file;
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

        public TpsFPSystemSettings(string name)
        {
            _file = Environment.GetEnvironmentVariable("TPS_SETTINGS_FILE");
            if (string.IsNullOrEmpty(_file))
                _file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tps", "fpsettings.txt");
            if (!File.Exists(_file))
                return;
            foreach (string line in File.ReadAllLines(_file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3)
                    _properties[parts[0] + "\t" + parts[1]] = parts[2];
            }//foreach
        }//TpsFPSystemSettings

        /// <summary>The value, or string.Empty when unset.</summary>
        public string GetProperty(string section, string name)
        {
            string value;
            return _properties.TryGetValue(section + "\t" + name, out value) ? value : string.Empty;
        }//GetProperty

        public void SetProperty(string section, string name, string value)
        {
            _properties[section + "\t" + name] = value;
        }//SetProperty

        public void StoreSettings()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_file)));
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> property in _properties)
                lines.Add(property.Key + "\t" + property.Value);
            File.WriteAllLines(_file, lines.ToArray());
        }//StoreSettings
    }//TpsFPSystemSettings
}
