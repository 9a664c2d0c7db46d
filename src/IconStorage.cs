using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace tcfpkgui
{
    static class IconStorage
    {
        private static readonly Dictionary<string, ImageSource> icons = new Dictionary<string, ImageSource>();

        /// <summary>
        /// Loads icons\id.png under the working directory once for each id. Null where there is
        /// no such file.
        /// </summary>
        public static ImageSource GetIcon(string id)
        {
            ImageSource icon;
            if (!icons.TryGetValue(id, out icon))
            {
                string path = Path.GetFullPath(Path.Combine("icons", id + ".png"));
                if (File.Exists(path))
                    icon = new BitmapImage(new Uri(path));
                icons[id] = icon;
            }
            return icon;
        }
    }
}
