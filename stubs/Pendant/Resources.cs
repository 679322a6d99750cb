// Stand-in for the pendant's resources (DRAVEVIO.Robotics.Tps.Resources): the texts come from the strings
// resource that ships with the calling panel's assembly; no art is shipped, so every image is a blank placeholder.
// Not the product's code.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace DRAVEVIO.Robotics.Tps.Resources
{
    public class TpsResourceManager
    {
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TpsResourceManager()
        {
            Assembly panel = Assembly.GetCallingAssembly();
            foreach (string name in panel.GetManifestResourceNames())
            {
                if (!name.EndsWith(".resources"))
                    continue;
                using (ResourceReader reader = new ResourceReader(panel.GetManifestResourceStream(name)))
                {
                    foreach (DictionaryEntry entry in reader)
                        _texts[(string)entry.Key] = entry.Value as string;
                }//using
            }//foreach
        }//TpsResourceManager

        /// <summary>The text of a key; a missing key gives the key itself.</summary>
        public string GetString(string key)
        {
            string text;
            return _texts.TryGetValue(key, out text) ? text : key;
        }//GetString

        /// <summary>A blank placeholder for the named image (24 or 32 pixels where the name says so, else 16).</summary>
        public Image GetImage(string name)
        {
            int size = name.Contains("24") ? 24 : name.Contains("32") ? 32 : 16;
            Bitmap image = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(image))
                g.Clear(Color.Gainsboro);
            image.Tag = name;
            return image;
        }//GetImage
    }//TpsResourceManager
}
