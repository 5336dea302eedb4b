// Stands in for Windows: the background task host's side of a task run.
using System.Threading.Tasks;

namespace Windows.ApplicationModel.Background
{
    public interface IBackgroundTask
    {
        void Run(IBackgroundTaskInstance taskInstance);
    }

    public interface IBackgroundTaskInstance
    {
        BackgroundTaskDeferral GetDeferral();
    }

    public sealed class BackgroundTaskDeferral
    {
        private readonly TaskCompletionSource completed;

        internal BackgroundTaskDeferral(TaskCompletionSource completed)
        {
            this.completed = completed;
        }

        public void Complete()
        {
            completed.TrySetResult();
        }
    }

    // What the host hands to Run; the host waits on Completed until the task completes its deferral.
    public sealed class BackgroundTaskInstance : IBackgroundTaskInstance
    {
        private readonly TaskCompletionSource completed = new TaskCompletionSource();

        public Task Completed
        {
            get { return completed.Task; }
        }

        public BackgroundTaskDeferral GetDeferral()
        {
            return new BackgroundTaskDeferral(completed);
        }
    }
}
