/*
 * Tests the file rules used for uploads and the trial count kept in the registry.
 * UploadFileManager saves uploads under a tmp folder beside the program's folder and shortens
 * names whose full save path would exceed the limit. The trial test writes and deletes the
 * TrialStart value directly, so each case sets its own start before asking LicenseCheck how many
 * days are left.
 */
using System;
using System.IO;
using Microsoft.Win32;
using SmaPri.Server;
using SmaPri.Server.Helper;
using SmaPri.Server.WebApi.Util;
using Xunit;

namespace SmaPri.Tests
{
    public class RuleTests : HostTest
    {
        private readonly UploadFileManager _manager = new UploadFileManager();

        [Fact]
        public void UploadsGoBesideTheProgramFolder()
        {
            string bin = Path.GetDirectoryName(typeof(Launcher).Assembly.Location);
            // For a program in <root>/bin, uploads for "job" are saved to <root>/tmp/job.
            Assert.Equal(Path.Combine(Path.GetDirectoryName(bin), "tmp", "job"), _manager.GetSavePath("job"));
        }

        [Fact]
        public void LongFileNamesAreCutToThePathLimitKeepingTheExtension()
        {
            Assert.False(_manager.IsSavePathOverLimit("a.txt"));
            Assert.Equal("a.txt", _manager.CutFileName("a.txt"));

            // This 305-character name is over the limit; cutting trims the body but keeps ".docx",
            // and a name with no extension is trimmed to fit as well.
            string name = new string('x', 300) + ".docx";
            Assert.True(_manager.IsSavePathOverLimit(name));
            string cut = _manager.CutFileName(name);
            Assert.EndsWith("x.docx", cut);
            Assert.False(_manager.IsSavePathOverLimit(cut));
            Assert.False(_manager.IsSavePathOverLimit(_manager.CutFileName(new string('x', 300))));

            // When the extension alone is too long to fit, cutting throws instead of returning a
            // name.
            Assert.Throws<ArgumentOutOfRangeException>(() => _manager.CutFileName("x." + new string('e', 300)));
        }

        [Fact]
        public void TrialDaysCountFromTheFirstRunAndEndAfterThirty()
        {
            try
            {
                // With no stored start, the first call records today as the start and reports all
                // 30 days.
                DeleteTrialStart();
                Assert.Equal(30, LicenseCheck.INSTANCE.getLastTrialDays());
                Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), (string)RegistryManager.GetValue("TrialStart", ""));

                // A start 29 days back leaves 1 day; at 30 days back the trial has ended and -1 is
                // returned, not 0, and a future or unreadable start also gives -1.
                SetTrialStart(DateTime.Today.AddDays(-29).ToString("yyyy-MM-dd"));
                Assert.Equal(1, LicenseCheck.INSTANCE.getLastTrialDays());
                SetTrialStart(DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"));
                Assert.Equal(-1, LicenseCheck.INSTANCE.getLastTrialDays());
                SetTrialStart(DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"));
                Assert.Equal(-1, LicenseCheck.INSTANCE.getLastTrialDays());
                SetTrialStart("not a date");
                Assert.Equal(-1, LicenseCheck.INSTANCE.getLastTrialDays());
            }
            finally
            {
                DeleteTrialStart();
            }
        }

        private static void SetTrialStart(string value)
        {
            RegistryManager.SetValue("TrialStart", value, RegistryValueKind.String);
        }

        private static void DeleteTrialStart()
        {
            // The value is removed directly from the machine hive, and a missing key or value is
            // ignored rather than raising an error.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Melnetra\PrintService", true))
            {
                if (key != null)
                {
                    key.DeleteValue("TrialStart", false);
                }
            }
        }
    }
}
