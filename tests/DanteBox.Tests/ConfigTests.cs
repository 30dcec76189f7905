using System;
using System.IO;
using System.Linq;
using Tiger.bas.Configuration;
using Xunit;

namespace DanteBox.Tests
{
    /// <summary>
    /// The settings of Config/setting.ini, as the panel reads them at its start and its settings dialog saves them.
    /// </summary>
    public class ConfigTests
    {
        [Fact]
        public void IsHaveDspReadBeforeAnyOtherSettingIsTheFilesValue()
        {
            // A fresh domain, as at the panel's start: nothing has touched BasicConfig yet.
            var domain = AppDomain.CreateDomain("start", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(ReadIsHaveDsp);
                Assert.True((bool)domain.GetData("IsHaveDsp"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void ReadIsHaveDsp()
        {
            AppDomain.CurrentDomain.SetData("IsHaveDsp", GlobalConfig.IsHaveDsp);
        }

        [Fact]
        public void SaveWithAValueThatDoesNotParseKeepsTheFileAndTheSettingsInUse()
        {
            var file = File.ReadAllText(BasicConfig.FilePath);
            var inUse = BasicConfig.Settings;
            var edited = inUse.ToDictionary(s => s.Key, s => s.Value);
            edited["IsHaveDsp"] = "yes";

            Assert.Throws<FormatException>(() => BasicConfig.Save(edited));

            Assert.Equal(file, File.ReadAllText(BasicConfig.FilePath));
            Assert.Same(inUse, BasicConfig.Settings);
            Assert.True(GlobalConfig.IsHaveDsp);
        }
    }
}
