using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace tcfpkgui
{
    /// <summary>
    /// Reads the package catalogue, an INI file in UTF-8, into the shared ViewModel.
    /// </summary>
    static class PackageIni
    {
        /// <summary>
        /// The categories of [_categories] are added first, in file order, then every section goes
        /// to AddPkg in file order. Lines before the first section make a section with an empty name.
        /// </summary>
        public static void Load(string path)
        {
            var sections = new List<KeyValuePair<string, Dictionary<string, string>>>();
            Dictionary<string, string> keys = null;
            foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == ';')
                    continue;
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    keys = new Dictionary<string, string>();
                    sections.Add(new KeyValuePair<string, Dictionary<string, string>>(line.Substring(1, line.Length - 2), keys));
                    continue;
                }
                if (keys == null)
                {
                    keys = new Dictionary<string, string>();
                    sections.Add(new KeyValuePair<string, Dictionary<string, string>>("", keys));
                }
                int eq = line.IndexOf('=');
                if (eq >= 0)
                    keys[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            ViewModel vm = ViewModel.GetInstance();
            foreach (var cat in sections.Where(s => s.Key == "_categories").SelectMany(s => s.Value))
                vm.AddCat(cat.Key, cat.Value);
            foreach (var s in sections)
                vm.AddPkg(s.Key, s.Value);
        }
    }
}
