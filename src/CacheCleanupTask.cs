/*
 * Background task that empties the app's local cache when the vineCache folder holds too many
 * files, running at most once every 11 hours. Run starts RunAsync, wraps it in AgentTaskRunner so
 * its exceptions are swallowed, and waits for it against a 25-second limit.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.ApplicationModel.Background;
using Vine.BackgroundCacheCleanup.Models;
using Windows.Storage;
using Vine.BackgroundCacheCleanup.Framework;

namespace Vine.BackgroundCacheCleanup
{
  public sealed class CacheCleanupTask : IBackgroundTask
  {
    public async void Run(IBackgroundTaskInstance taskInstance)
    {
      BackgroundTaskDeferral deferral = taskInstance.GetDeferral();
      try
      {
        AgentTaskRunner runner = new AgentTaskRunner();
        runner.agentTask = this.RunAsync(taskInstance);
        // Returns after the cleanup finishes or 25 seconds pass, whichever comes first; the
        // cleanup is not cancelled on timeout.
        await Task.WhenAny(Task.Run(runner.RunAgent), Task.Delay(25000));
      }
      finally
      {
        // Completing the deferral in finally lets the system end the task even if waiting threw.
        deferral.Complete();
      }
    }

    private async Task RunAsync(IBackgroundTaskInstance taskInstance)
    {
      DateTime utcNow = DateTime.UtcNow;
      DateTime? clearedCache = ApplicationSettings.Current.LastTimeCacheCleared;
      // Example: last cleared at 08:00 UTC and now 19:30 gives 11.5 hours, so cleanup runs; a
      // missing timestamp also runs it.
      if (!clearedCache.HasValue || (utcNow - clearedCache.Value).TotalHours > 11.0)
      {
        try
        {
          StorageFolder folder = await FolderHelper.GetCachedVinesFolderAsync();
          if (folder != null)
          {
            IReadOnlyList<StorageFile> files = await folder.GetFilesAsync();
            // Needs 102 or more files, and ClearAsync then empties the whole LocalCache folder,
            // not only vineCache.
            if (files != null && files.Count > 101)
              await ApplicationData.Current.ClearAsync(ApplicationDataLocality.LocalCache);
          }
        }
        catch
        {
        }
        // Set even when the lookup or clearing threw, so a failed attempt still waits another 11
        // hours.
        ApplicationSettings.Current.LastTimeCacheCleared = DateTime.UtcNow;
      }
    }

    private sealed class AgentTaskRunner
    {
      public Task agentTask;

      internal async Task RunAgent()
      {
        try
        {
          await this.agentTask;
        }
        catch
        {
        }
      }
    }
  }
}
