/*
 * Holds the package catalogue and the list currently shown. AddPkg and AddCat register packages
 * and categories by id; SelectCategory, SetFilter and ResetFilter replace pkglist with a fresh
 * list and raise a change for it, since the List announces nothing. One instance is created
 * statically and shares its package list with Category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace tcfpkgui
{
    /// <summary>
    /// Single shared instance. The constructor is private, so callers get it through GetInstance.
    /// </summary>
    class ViewModel: INotifyPropertyChanged
    {
        private static readonly ViewModel instance = new ViewModel();

        public static ViewModel GetInstance()
        {
            return instance;
        }
        /// <summary>
        /// Null until a window assigns it; AddPkg calls it unchecked when an entry fails.
        /// </summary>
        public static OnStringReceived log;
        public List<Package> pkglist { get; set; }
        public List<Category> catlist { get; set; }
        public bool uiEnabled { get; set; }

        private List<Package> allpkgs = new List<Package>();
        public Dictionary<string, Category> catdict = new Dictionary<string, Category>();
        private string selected_cat;
        private System.Threading.CancellationTokenSource cts;
        public Package GetPackage(string id)
        {
            return allpkgs.Find( p => p.id == id);
        }
        private ViewModel()
        {
            // Hands Category the same list object, so packages added later show through
            // Category.allpkgs.
            Category.allpkgs = allpkgs;
            catlist = new List<Category>();
            AddCat(new AllPackagesCategory());
            AddCat(new InstalledCategory());
            uiEnabled = true;
        }

        public Category AddCat(Category cat)
        {
            catlist.Add(cat);
            // A duplicate id makes Dictionary.Add throw ArgumentException.
            catdict.Add(cat.id, cat);

            return cat;
        }
        public Category AddCat(string id, string name)
        {

            Category ret = new Category(id, name);
            catlist.Add(ret);
            catdict.Add(id, ret);

            return ret;
        }

        public Package AddPkg(string id, Dictionary<string, string> dict)
        {
            // Empty ids and ids starting with an underscore are skipped and return null.
            if (id == null || id.Length == 0 || id[0] == '_') return null;
            try
            {
                Package pkg = new Package(id, dict);
                allpkgs.Add(pkg);
                // A package with an unregistered category stays searchable through allpkgs but
                // appears in no category list.
                if (catdict.TryGetValue(pkg.cat_id, out Category cat))
                {
                    cat.pkgs.Add(pkg);
                }
                return pkg;
            }
            catch (Exception) {
                log("Ошибка описания пакета: "+id);
            }
            return null;
        }

        public void SelectCategory(string id)
        {

            // ToList copies, so the shown list is separate from the category's own; an unknown id
            // throws KeyNotFoundException.
            pkglist = catdict[id].pkgs.ToList();
            OnPropertyChanged("pkglist");
        }
        public void SetFilter(string s){
            selected_cat = "";
            s = s.ToLower();
            List<Package> subres = new List<Package>();

            // Three passes rank results: name or id hits, then short description, then long
            // description or an extension equal to the whole query; Contains checks keep each
            // package once. Searching zip lists a package named 7-Zip before one only mentioning
            // zip in its description.
            foreach (Package p in allpkgs)
            {
                if (p.name.ToLower().Contains(s) || p.id.Contains(s))
                    subres.Add(p);
            }
            foreach (Package p in allpkgs)
            {
                if (!subres.Contains(p))
                    if (p.desc_short.ToLower().Contains(s))
                        subres.Add(p);
            }
            foreach (Package p in allpkgs)
            {
                if (!subres.Contains(p))
                    if (p.desc_long.ToLower().Contains(s) || p.extensions.Contains(s))
                        subres.Add(p);
            }
            pkglist = subres;
            OnPropertyChanged("pkglist");
        }
        public void ResetFilter()
        {
            SelectCategory("_all");
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
