/*
 * Checks that FileService's typed Save and Read round-trip a queue and that Delete removes the
 * file, that monitor preferences survive Save_Monitor_Configurations and
 * Get_Monitor_Configurations, and that unreadable, missing or unwritable files give null or false
 * instead of throwing. xUnit builds a new instance for each test, so each test gets its own
 * temporary folder, and Dispose removes that folder with everything under it.
 */
using System.Collections.Generic;
using System.IO;
using VELNOLOR.Core.Models;
using VELNOLOR.Core.Services;
using Xunit;

namespace Core.Tests
{
    public class FileServiceTests : System.IDisposable
    {
        /// <summary>
        /// The "N" format gives the Guid as 32 hex digits with no hyphens, so the name is a single
        /// plain path segment.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "FileServiceTests_" + System.Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The check is needed because a test that fails early may never have created the
            // folder.
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        [Fact]
        public void SavedTypedQueueReadsBackInOrder_AndDeleteRemovesIt()
        {
            var service = new FileService();
            // Nothing creates this subfolder before Save, so the read-back only passes if Save
            // makes the folder itself.
            var folder = Path.Combine(_folder, "Temp");
            var queue = new Queue<FileDetail>();
            queue.Enqueue(new FileDetail { FileName = "a.adx", FileType = FileType.ADX, DateAsString = "1" });
            queue.Enqueue(new FileDetail { FileName = "b.cfg", FileType = FileType.CFG, DateAsString = "2" });

            service.Save(folder, "demo.json", queue);
            var read = service.Read<Queue<FileDetail>>(folder, "demo.json");

            Assert.Equal(2, read.Count);
            // Dequeue takes the first item off, so the following Peek sees the second item and
            // shows that insertion order is kept.
            Assert.Equal("a.adx", read.Dequeue().FileName);
            Assert.Equal(FileType.CFG, read.Peek().FileType);

            service.Delete(folder, "demo.json");
            // After Delete, reading the missing file is expected to give null, not an exception.
            Assert.Null(service.Read<Queue<FileDetail>>(folder, "demo.json"));
        }

        [Fact]
        public void MonitorPreferencesRoundTrip()
        {
            var service = new FileService();
            // Unlike the typed Save, the monitor save is given an existing folder, because it
            // fails into a missing one (see the last test).
            service.CreateDirIfNotExists(_folder);
            var file = Path.Combine(_folder, "Monitor_Prefs.mon");
            var prefs = new List<MonitorPreferencesModel>
            {
                new MonitorPreferencesModel { Name = "RAT", Record = true, GraphSelected = true, GraphName = "#FFFF0000" },
                new MonitorPreferencesModel { Name = "SAT", Custom = true },
            };

            Assert.True(service.Save_Monitor_Configurations(file, prefs));
            var read = service.Get_Monitor_Configurations(file);

            Assert.Equal(2, read.Count);
            // Custom was never set on the first entry, so it must come back false and not take the
            // second entry's value.
            Assert.True(read[0].Record && read[0].GraphSelected && !read[0].Custom);
            Assert.Equal("#FFFF0000", read[0].GraphName);
            Assert.True(read[1].Custom);
            Assert.Equal("SAT", read[1].Name);
        }

        [Fact]
        public void InvalidOrMissingFileGivesNull_AndSaveIntoMissingFolderFails()
        {
            var service = new FileService();
            service.CreateDirIfNotExists(_folder);
            var file = Path.Combine(_folder, "broken.mon");
            File.WriteAllText(file, "not a preferences file");

            Assert.Null(service.Get_Monitor_Configurations(file));
            // The same non-preference text fed to the generic Read also has to give null.
            Assert.Null(service.Read<List<FileDetail>>(_folder, "broken.mon"));
            Assert.Null(service.Get_Monitor_Configurations(Path.Combine(_folder, "none.mon")));
            // The "no" subfolder never exists, so even an empty list must fail to save and report
            // false.
            Assert.False(service.Save_Monitor_Configurations(Path.Combine(_folder, "no", "such.mon"), new List<MonitorPreferencesModel>()));
        }
    }
}
