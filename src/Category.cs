using System.Collections.Generic;
using System.Linq;

namespace tcfpkgui
{
    /// <summary>
    /// A category of packages. The ViewModel hands allpkgs its package list before it creates
    /// the built-in categories.
    /// </summary>
    public class Category
    {
        public static List<Package> allpkgs;
        public string id { get; }
        public string name { get; }
        public virtual List<Package> pkgs { get; }

        public Category(string id, string name)
        {
            this.id = id;
            this.name = name;
            pkgs = new List<Package>();
        }
    }

    /// <summary>
    /// Every package: the shared allpkgs itself, so packages added later are in it too.
    /// </summary>
    public class AllPackagesCategory : Category
    {
        public AllPackagesCategory() : base("_all", "Все пакеты") { }
        public override List<Package> pkgs { get { return allpkgs; } }
    }

    /// <summary>
    /// The packages of allpkgs that are installed at the moment it is read.
    /// </summary>
    public class InstalledCategory : Category
    {
        public InstalledCategory() : base("_installed", "Установленные") { }
        public override List<Package> pkgs { get { return allpkgs.Where(p => p.installed).ToList(); } }
    }
}
