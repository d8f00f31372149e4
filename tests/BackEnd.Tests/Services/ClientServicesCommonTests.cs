using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Privatia.BELLALIN.ClientServices.Common;
using Xunit;

namespace BackEnd.Tests.Services
{
    /// <summary>020's helpers as 009 uses them (JSON state files, process priority).</summary>
    [Collection("Logger.Instance")]
    public class ClientServicesCommonTests
    {
        public class RecordingPath { public string Path { get; set; } }

        [Fact]
        public void FileHelper_WritesOverTheFileAndReadsItBack_MissingFileThrows()
        {
            string file = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N") + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var folders = new List<string> { "/rec/a", "/rec/b" };

            FileHelper<IEnumerable<RecordingPath>>.WriteToJsonFile(file, folders.Select(f => new RecordingPath { Path = f }));
            FileHelper<IEnumerable<RecordingPath>>.WriteToJsonFile(file, folders.Take(1).Select(f => new RecordingPath { Path = f }));

            Assert.Equal(new[] { "/rec/a" }, FileHelper<IEnumerable<RecordingPath>>.ReadJsonFile(file).Select(p => p.Path));
            Assert.Throws<FileNotFoundException>(() => FileHelper<IEnumerable<RecordingPath>>.ReadJsonFile(file + ".missing"));
        }

        [Fact]
        public void SetProcessPriority_TakesANameInAnyCase_IgnoresAnUnknownName()
        {
            using (Process sleeper = Process.Start(new ProcessStartInfo("sleep", "30") { UseShellExecute = false }))
            {
                try
                {
                    ProcessConfigurationHelper.SetProcessPriority(sleeper, "belownormal");
                    sleeper.Refresh();
                    Assert.Equal(ProcessPriorityClass.BelowNormal, sleeper.PriorityClass);

                    ProcessConfigurationHelper.SetProcessPriority(sleeper, "Fastest");
                    sleeper.Refresh();
                    Assert.Equal(ProcessPriorityClass.BelowNormal, sleeper.PriorityClass);
                }
                finally
                {
                    sleeper.Kill();
                }
            }
        }
    }
}
