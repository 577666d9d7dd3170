using System;
using System.IO;

using BelroNo.Globals;

using Xunit;

namespace BelroNo.ApplicationEnvironment.Tests
{
    /// <summary>
    /// Reading the settings of the test host ("testhost"), whose working folder is the output
    /// folder. The tests of this class run one after another, as they share the working folder.
    /// </summary>
    public class SettingsAccessTests
    {
        private const string Config =
            "<configuration><appSettings><add key=\"Shared\" value=\"config\" />"
            + "<add key=\"OnlyConfig\" value=\"config\" /></appSettings></configuration>";

        private const string Json = "{ \"Shared\": \"json\", \"OnlyJson\": \"json\", \"Nested\": { \"A\": \"1\" } }";

        /// <summary>
        /// Writes the files before the first SettingsAccess, so that the program's own
        /// configuration reads testhost.dll.config too.
        /// </summary>
        public SettingsAccessTests()
        {
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "testhost.dll.config"), Config);
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json"), Json);
        }

        /// <summary>
        /// All three sources are read, and the first source found keeps a key's value.
        /// </summary>
        [Fact]
        public void CollectsTheSettingsOfAllSources()
        {
            SettingsAccess access = new SettingsAccess();

            Assert.Equal("Settings: app+testhost.dll.config+appsettings.json", access.Description);
            Assert.Equal("config", access.GetStringValue("Shared", "none"));
            Assert.Equal("config", access.Settings["OnlyConfig"]);
            Assert.Equal("json", access.GetStringValue("OnlyJson", "none"));
            Assert.Equal(new[] { "json" }, access.GetStringValues("OnlyJson", new[] { "none" }));
            Assert.Equal(new[] { "none" }, access.GetStringValues("Nested", new[] { "none" }));
            Assert.Equal(new[] { "none" }, access.GetStringValues("Missing", new[] { "none" }));
        }

        /// <summary>
        /// In a working folder other than the program's, [appname].exe.config stands in for a
        /// missing [appname].dll.config, and appsettings.json is read from there.
        /// </summary>
        [Fact]
        public void ReadsTheWorkingFolder()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(
                Path.Combine(folder, "testhost.exe.config"),
                "<configuration><appSettings><add key=\"OnlyExe\" value=\"exe\" /></appSettings></configuration>");
            File.WriteAllText(Path.Combine(folder, "appsettings.json"), "{ \"OnlyJson\": \"here\" }");
            string before = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(folder);
                SettingsAccess access = new SettingsAccess();

                Assert.EndsWith("+testhost.exe.config+appsettings.json", access.Description);
                Assert.Equal("exe", access.GetStringValue("OnlyExe", "none"));
                Assert.Equal("here", access.GetStringValue("OnlyJson", "none"));
            }
            finally
            {
                Directory.SetCurrentDirectory(before);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Properties and settings are read through the same interface.
        /// </summary>
        [Fact]
        public void ReadsBothThroughOneInterface()
        {
            IGetStringValue properties = new PropertyAccess(new Uri("http://localhost/"));
            IGetStringValue settings = new SettingsAccess();

            Assert.Equal("localhost", properties.GetStringValue("Host", "none"));
            Assert.Equal("config", settings.GetStringValue("Shared", "none"));
            Assert.Equal(new[] { "none" }, properties.GetStringValues("Missing", new[] { "none" }));
            Assert.Equal(new[] { "none" }, settings.GetStringValues("Missing", new[] { "none" }));
        }
    }
}
