/*
 * Each test builds a fresh app data folder, lays out a local cache around a vineCache folder of
 * empty files, optionally stores a last-cleared tick count, and runs CacheCleanupTask as the host
 * would. It then counts what is left under LocalCache and checks whether the stored time was reset
 * to now. The static ApplicationData.Current set by Run is what Entries and AssertRecordedNow read
 * afterwards.
 */
using System;
using System.IO;
using Windows.ApplicationModel.Background;
using Windows.Storage;
using Xunit;

namespace Vine.BackgroundCacheCleanup.Tests
{
    public class CacheCleanupTaskTests
    {
        const string Key = "LastTimeCacheCleared";
        string localCache;

        // Lays out the app's data with a file beside the cached videos folder, then runs the task as the host does.
        void Run(int? cachedVines, long? lastCleared)
        {
            // A new GUID folder per run keeps one test's cache and settings out of the next.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            ApplicationData.Current = new ApplicationData(folder);
            localCache = Path.Combine(folder, "LocalCache");
            Directory.CreateDirectory(localCache);
            // The file beside vineCache shows whether the task clears the whole local cache or
            // only the video folder.
            File.WriteAllText(Path.Combine(localCache, "beside"), "");
            if (cachedVines.HasValue)
            {
                Directory.CreateDirectory(Path.Combine(localCache, "vineCache"));
                for (int i = 0; i < cachedVines.Value; i++)
                    File.WriteAllText(Path.Combine(localCache, "vineCache", i.ToString()), "");
            }
            if (lastCleared.HasValue)
                ApplicationData.Current.LocalSettings.Values[Key] = lastCleared;
            BackgroundTaskInstance taskInstance = new BackgroundTaskInstance();
            new CacheCleanupTask().Run(taskInstance);
            // Fails the test if the task has not completed its deferral within 30 seconds.
            Assert.True(taskInstance.Completed.Wait(30000));
        }

        int Entries()
        {
            // Counts the beside file, the vineCache folder and its files: 101 videos give 1 + 1 +
            // 101 = 103.
            return Directory.GetFileSystemEntries(localCache, "*", SearchOption.AllDirectories).Length;
        }

        void AssertRecordedNow()
        {
            // Throws if the task never stored the key.
            long ticks = (long)ApplicationData.Current.LocalSettings.Values[Key];
            Assert.InRange(DateTime.UtcNow - new DateTime(ticks, DateTimeKind.Utc), TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void ClearsLocalCacheWhenOverCountAndNeverCleared()
        {
            Run(102, null);
            Assert.Equal(0, Entries());
            AssertRecordedNow();
        }

        [Fact]
        public void KeepsCacheAtCountButRecordsRun()
        {
            Run(101, null);
            // 101 cached files are left in place, yet the run time is still written.
            Assert.Equal(103, Entries());
            AssertRecordedNow();
        }

        [Fact]
        public void RecordsRunWithoutCachedVinesFolder()
        {
            Run(null, null);
            Assert.Equal(1, Entries());
            AssertRecordedNow();
        }

        [Theory]
        [InlineData(10, false)]
        [InlineData(12, true)]
        public void ClearsOnlyAfterElevenHours(int hoursAgo, bool cleared)
        {
            long lastCleared = DateTime.UtcNow.AddHours(-hoursAgo).Ticks;
            Run(102, lastCleared);
            // Ten hours ago keeps all 104 entries and the old value; twelve hours ago empties
            // LocalCache.
            Assert.Equal(cleared ? 0 : 104, Entries());
            if (cleared)
                AssertRecordedNow();
            else
                Assert.Equal(lastCleared, ApplicationData.Current.LocalSettings.Values[Key]);
        }
    }
}
