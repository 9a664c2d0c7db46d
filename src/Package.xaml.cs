/*
 * Wraps one catalogue entry, given as a string dictionary, as a bindable item for the package
 * list. The dictionary constructor copies the required keys into properties, derives the plugin
 * flag, extension set and installed and updateable flags, and keeps the dictionary for later
 * GetKey and GetBoolF lookups. Most display properties are computed on read and the installed
 * setter raises nothing, so callers run sync after changing state.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.IO;
using System.ComponentModel;

namespace tcfpkgui
{
    public class Package : INotifyPropertyChanged
    {
        public string id { get; }
        public string cat_id { get; }
        public string name { get; set; }
        public string desc_long { get; set; }
        public string desc_short { get; set; }
        public string size { get; set; }
        public string desc_source { get { return GetKey("description_source", "источник: "); } }
        public string autoexec { get { return GetKey("autoexec"); } }
        public bool autoupdate { get; set; }
        public bool assoc_enter { get; set; }
        /// <summary>
        /// True only when installed and an assoc_enter key exists, whatever its value.
        /// </summary>
        public bool assoc_defined { get { return installed && extra.ContainsKey("assoc_enter"); } }
        
        public bool isPlugin { get; set; }
        public bool isExecutable { get { return installed && !isPlugin;  } }
        public bool installed
        {
            get { return _installed; }
            set { _installed = value; }
        }
        public string status { get {
                if (!installed) return "";
                return "installed";                
            }
        }

        private static readonly string[] pluginTypes = {"wlx", "wcx", "wfx", "wdx"};

        public bool updateable {
            get { return installed && _updateable; }
            set { _updateable = value; }
        }
        /// <summary>
        /// The package with id totalcmd is never offered for deletion.
        /// </summary>
        public bool deleteable { get { return installed && id != "totalcmd"; }
        }
        public string abs_exe_path
        {
            get
            {
                // Paths resolve against the parent of the current directory: a root entry with exe
                // a.exe gives ../a.exe, any other ../soft/<category>/<id>/a.exe. A missing exe key
                // throws KeyNotFoundException.
                if (cat_id == "root")
                    return Path.GetFullPath( Path.Combine("..", extra["exe"]));
                return Path.GetFullPath(Path.Combine("..", "soft", cat_id, id, extra["exe"]));
            }
        }

        public string desc_string
        {
            get
            {
                // OrderedDictionary keeps insertion order, so parts appear as source, lic, ver,
                // upd; only version 1.2 present gives "ver: 1.2 | id: <id>".
                var mapkeys = new OrderedDictionary()
                {
                    { "description_source", "source" },
                    { "description_lic", "lic" },
                    { "version", "ver" },
                    { "build_date", "upd" }
                };
                var l = mapkeys.Keys.Cast<string>().
                    Where(k => extra.ContainsKey(k)).
                    Select(k => String.Format("{0}: {1}", mapkeys[k], extra[k]));
                return String.Join(" | ", l.Concat(new[] {"id: " +id}));
            }
        }
        public ISet<string> extensions = new HashSet<string>();
        public ImageSource image {get {return IconStorage.GetIcon(id); }}
        Dictionary<string, string> extra;
        private bool _installed;
        private bool _updateable;

        public event PropertyChangedEventHandler PropertyChanged;
        public Package() { }

        /// <summary>
        /// Throws KeyNotFoundException when name, category, description or size is missing; AddPkg
        /// catches it and logs the id.
        /// </summary>
        public Package(string id, Dictionary<string, string> d)
        {
            this.id = id;
            extra = d;
            name = d["name"];
            cat_id = d["category"];
            desc_short = d["description"];
            size = d["size"] + "Мб";
            desc_long = desc_short;

            isPlugin = d.ContainsKey("type") && pluginTypes.Contains(d["type"]);

            string st;

            if (d.TryGetValue("description_long", out st))
            {
                // Turns the stored two-character sequence backslash-n into real line breaks.
                desc_long = st.Replace("\\n", "\n");
            }
            if (d.TryGetValue("assoc_enter", out st))
            {
                // Only the text before the first space is a comma list: "zip,rar /x" adds zip and
                // rar.
                extensions.UnionWith(st.Split(' ')[0].Split(','));
            }
            if (d.TryGetValue("assoc_f4", out st))
            {
                extensions.UnionWith(st.Split(' ')[0].Split(','));
            }

            // Both flags need the exact string true; any other value or a missing key gives false.
            _installed = d.ContainsKey("__installed") && d["__installed"] == "true";
            _updateable = d.ContainsKey("__updateable") && d["__updateable"] == "true";
            autoupdate = GetBoolF("autoupdate");
            assoc_enter = GetBoolF("_assoc_enter_on");
        }

        /// <summary>
        /// Leaves id, cat_id and extra unset, so GetKey, GetBoolF and properties built on them
        /// throw on this instance.
        /// </summary>
        public Package(string name,string description)
        {
            this.name = name;
            this.desc_short = description;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Re-announces the properties derived from installed and the association flag, since their
        /// setters raise no notification.
        /// </summary>
        public void sync()
        {
            OnPropertyChanged("status");
            OnPropertyChanged("updateable");
            OnPropertyChanged("assoc_defined");
            OnPropertyChanged("assoc_enter");
            OnPropertyChanged("installed");
            OnPropertyChanged("deleteable");
            OnPropertyChanged("isExecutable");

        }

        public string GetKey(string key, string prefix = "")
        {
            if (extra.ContainsKey(key)) return prefix + extra[key];
            return "";
        }
        /// <summary>
        /// Defaults to true: a missing key is true and only 0 or false give false, so "no" still
        /// counts as true.
        /// </summary>
        public bool GetBoolF(string key)
        {
            return !extra.ContainsKey(key) || (extra[key] != "0" && extra[key] != "false");
        }

    }
}
