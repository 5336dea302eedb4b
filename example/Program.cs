using Windows.ApplicationModel.Background;
using Windows.Storage;

namespace Vine.BackgroundCacheCleanup.Example
{
    static class Program
    {
        // Does Windows' part: the app's data in the folder given, then one run of the task.
        static void Main(string[] args)
        {
            ApplicationData.Current = new ApplicationData(args[0]);
            BackgroundTaskInstance taskInstance = new BackgroundTaskInstance();
            new CacheCleanupTask().Run(taskInstance);
            taskInstance.Completed.Wait();
        }
    }
}
