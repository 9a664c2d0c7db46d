/*
 * Builds packages directly from key dictionaries and checks what each derives: the description
 * line, size text, extensions, flags, deletability and executable paths. Every dictionary starts
 * from the four required keys, and the last test removes them one at a time.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace tcfpkgui.Tests
{
    public class PackageTests
    {
        /// <summary>
        /// The required keys, and the given key/value pairs beside them.
        /// </summary>
        static Dictionary<string, string> Keys(params string[] kv)
        {
            var d = new Dictionary<string, string>
            {
                { "name", "Name" }, { "category", "arc" }, { "description", "Short" }, { "size", "12" }
            };
            // Arguments are read as key then value, so an even count is expected; a pair with a
            // default key replaces that default.
            for (int i = 0; i < kv.Length; i += 2)
                d[kv[i]] = kv[i + 1];
            return d;
        }

        static Package Make(string id, params string[] kv)
        {
            return new Package(id, Keys(kv));
        }

        [Fact]
        public void DescStringKeepsFieldOrderDropsAbsentKeysAndEndsWithId()
        {
            // Fields come out as source, ver, upd, then id, whatever order the keys were given in.
            Assert.Equal("source: site | ver: 1.2 | upd: 2020 | id: foo",
                Make("foo", "build_date", "2020", "version", "1.2", "description_source", "site").desc_string);
            Assert.Equal("id: foo", Make("foo").desc_string);
        }

        [Fact]
        public void AutoexecReadsItsOwnKey()
        {
            Assert.Equal("run.bat", Make("foo", "autoexec", "run.bat", "description_source", "site").autoexec);
        }

        [Fact]
        public void SizeDescriptionsAndExtensions()
        {
            // The C# literal holds a backslash and n, which desc_long turns into a line break.
            // Extensions come from the comma list before the space, so zip,rar x gives zip and
            // rar, and the duplicate zip from assoc_f4 appears once.
            var p = Make("foo", "description_long", "a\\nb", "assoc_enter", "zip,rar x", "assoc_f4", "txt,zip");
            Assert.Equal("12Мб", p.size);
            Assert.Equal("a\nb", p.desc_long);
            Assert.Equal(new HashSet<string> { "zip", "rar", "txt" }, p.extensions);
            Assert.Equal("Short", Make("foo").desc_long);
        }

        [Fact]
        public void InstalledOnlyForExactTrueAndBoolFlagsOffOnlyForZeroOrFalse()
        {
            Assert.True(Make("foo", "__installed", "true").installed);
            Assert.False(Make("foo", "__installed", "True").installed);
            Assert.True(Make("foo").autoupdate);
            // Only 0 or false turns a flag off; no still leaves autoupdate on, and it is on by
            // default.
            Assert.True(Make("foo", "autoupdate", "no").autoupdate);
            Assert.False(Make("foo", "autoupdate", "0").autoupdate);
            Assert.False(Make("foo", "_assoc_enter_on", "false").assoc_enter);
        }

        [Fact]
        public void PluginIsNotExecutableAndTotalcmdIsNeverDeleteable()
        {
            Assert.False(Make("foo", "__installed", "true", "type", "wlx").isExecutable);
            Assert.True(Make("foo", "__installed", "true", "type", "exe").isExecutable);
            Assert.False(Make("totalcmd", "__installed", "true").deleteable);
            Assert.True(Make("foo", "__installed", "true").deleteable);
        }

        [Fact]
        public void AbsExePathForRootAndOtherPackages()
        {
            // Paths hang off the parent of the working directory: root packages sit directly in
            // it, others under soft, then category, then id.
            string parent = Directory.GetParent(Directory.GetCurrentDirectory()).FullName;
            Assert.Equal(Path.Combine(parent, "tc.exe"), Make("totalcmd", "category", "root", "exe", "tc.exe").abs_exe_path);
            Assert.Equal(Path.Combine(parent, "soft", "arc", "foo", "a.exe"), Make("foo", "exe", "a.exe").abs_exe_path);
        }

        [Fact]
        public void MissingRequiredKeyThrows()
        {
            foreach (string key in new[] { "name", "category", "description", "size" })
            {
                var d = Keys();
                d.Remove(key);
                // Each of the four keys alone is required by the constructor.
                Assert.Throws<KeyNotFoundException>(() => new Package("foo", d));
            }
        }
    }
}
