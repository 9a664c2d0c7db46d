/*
 * Loads one catalogue into the shared ViewModel once, in the static constructor, then checks
 * categories, browsing and search against it. The filter and chosen category persist between
 * tests, so each test sets them itself before reading pkglist. Log lines from the load are kept
 * for the first test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace tcfpkgui.Tests
{
    /// <summary>
    /// The program's jobs on the one shared ViewModel, loaded once as the window loads it.
    /// </summary>
    public class CatalogueTests
    {
        /// <summary>
        /// The first test expects exactly one entry here, so nothing else may log.
        /// </summary>
        static readonly List<string> logged = new List<string>();
        static readonly ViewModel vm = ViewModel.GetInstance();

        static CatalogueTests()
        {
            string path = Path.GetTempFileName();
            // The catalogue holds a stray key before any section, a section lacking description,
            // comments, blank lines, a mid-file [_categories] with spaced keys, and a package
            // whose category misc is never declared.
            File.WriteAllText(path, string.Join("\n",
                "stray=1", "[ext]", "name=Ext", "category=arc", "description=Распаковщик", "size=1", "assoc_enter=zip x",
                "; comment", "", "[broken]", "name=Broken", "category=arc", "size=1",
                "[short]", "name=Short", "category=view", "description=Открывает ZIP", "size=1", "__installed=true",
                "[_categories]", "arc = Архиваторы", "view=Просмотр",
                "[zipper]", "name=Zipper", "category=arc", "description=Архиватор", "size=2", "__installed=true",
                "[lost]", "name=Lost", "category=misc", "description=Без категории", "size=1"));
            // The log must be set before Load so the message for the broken section is caught.
            ViewModel.log = s => logged.Add(s);
            PackageIni.Load(path);
            File.Delete(path);
        }

        static string[] Shown()
        {
            return vm.pkglist.Select(p => p.id).ToArray();
        }

        [Fact]
        public void StartLoadsCategoriesAndPackagesAndLogsAMalformedSection()
        {
            vm.ResetFilter();
            Assert.Equal(new[] { "_all", "_installed", "arc", "view" }, vm.catlist.Select(c => c.id));
            Assert.Equal("Архиваторы", vm.catdict["arc"].name);
            // Packages keep file order; the stray, broken and _categories sections are not shown.
            Assert.Equal(new[] { "ext", "short", "zipper", "lost" }, Shown());
            Assert.Equal(new[] { "Ошибка описания пакета: broken" }, logged);
        }

        [Fact]
        public void BrowseShowsTheChosenCategory()
        {
            vm.SelectCategory("arc");
            Assert.Equal(new[] { "ext", "zipper" }, Shown());
            vm.SelectCategory("_all");
            Assert.Equal(new[] { "ext", "short", "zipper", "lost" }, Shown());
            vm.SelectCategory("_installed");
            Assert.Equal(new[] { "short", "zipper" }, Shown());
            // The installed list is taken when SelectCategory runs, so clearing the flag
            // afterwards leaves lost in the shown list.
            vm.GetPackage("lost").installed = true;
            vm.SelectCategory("_installed");
            vm.GetPackage("lost").installed = false;
            Assert.Equal(new[] { "short", "zipper", "lost" }, Shown());
        }

        [Fact]
        public void SearchRanksNameThenShortThenLongDescriptionOrExtension()
        {
            vm.SetFilter("ZIP");
            // Matching ignores case: zipper matches by name, short by its short description, ext
            // by the zip extension of assoc_enter.
            Assert.Equal(new[] { "zipper", "short", "ext" }, Shown());
            vm.SetFilter("без");
            Assert.Equal(new[] { "lost" }, Shown());
            // Skipping the two built-in categories, lost is in no catalogue category, since misc
            // was never declared.
            Assert.DoesNotContain(vm.catlist.Skip(2), c => c.pkgs.Any(p => p.id == "lost"));
            vm.ResetFilter();
            Assert.Equal(new[] { "ext", "short", "zipper", "lost" }, Shown());
        }
    }
}
